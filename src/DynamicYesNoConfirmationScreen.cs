using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Shared yes/no pop-up. The caller sets one Is* flag (and the data it needs) before showing the
/// message; Yes carries out the action that flag names, No only closes, and either answer clears
/// the flags. A caller that wires its own listener sets bIsCustomYesButton or bIsCustomNoButton, and
/// that button then leaves the pop-up to the caller.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class DynamicYesNoConfirmationScreen : ActiveScreen
{
	private const string IAP_ASSET_BUNDLE_URL = "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle";

	private enum EAnswer { NONE, YES, NO }

	public Text MessageLabel;

	public bool bIsCustomYesButton;
	public bool bIsCustomNoButton;

	public bool IsQuit;
	public bool IsTutorial;
	public bool IsOpenGold;
	public bool IsOpenDiamond;
	public bool IsOpenStamina;
	public bool IsBuyShield;
	public bool IsUseStardustWorldMapStart;
	public bool IsChannelChange;
	public bool IsPartyChannel;
	public bool IsPartyMine;
	public bool IsPartyLeave;
	public bool IsBossLeave;
	public bool IsBlockPlayer;
	public bool IsDeleteMail;
	public bool IsDeleteListing;
	public bool IsGuildAllianceRelease;
	public bool IsCrafting;
	public bool IsMaterialProcessing;
	public bool IsAccessoryProduction;
	public bool IsEvolution;
	public bool IsUpgradeLevelIgnore;
	public bool IsNoShieldUpgrade;
	public bool IsUseShieldToUpgradeAccessory;
	public bool IsUniqueMaterial;
	public bool IsAutoAccessory_in_Unique;
	public bool IsForShieldAdvance;
	public bool IsForShieldEvolution;
	public bool IsUnlockGemstone;
	public bool IsRemoveGemstone;
	public bool IsUpgradeGemstone;
	public bool IsAddGemstone;
	public bool IsFromAddSelect;

	public int ChannelNumber;

	// The gem slots the question is about, set by the caller.
	[NonSerialized]
	public GemStoneSlot gemStoneSlot;
	[NonSerialized]
	public AddGemStoneSlot addGemStoneSlot;

	/// <summary>
	/// The accessory offered as an upgrade material and its inventory slot (IsUniqueMaterial).
	/// </summary>
	public static AccessoryItem m_items;
	public static int m_slot;

	/// <summary>
	/// The accessories offered to the automatic enrollment (IsAutoAccessory_in_Unique).
	/// </summary>
	public List<AccessoryItem> uniqueAccessory = new List<AccessoryItem>();

	private int m_nMailID;
	private int m_nMailType;

	private bool m_bPartyMemberFire;
	private bool m_bPartyMemberAssign;
	private int m_nPartyMemberIndex;

	private EAnswer m_eAnswer = EAnswer.NONE;

	public void InitializeMessage(string message, string message2 = "")
	{
		m_eAnswer = EAnswer.NONE;
		string messageText = Localization.Localize(message);
		if (!string.IsNullOrEmpty(message2))
		{
			messageText += "\n" + Localization.Localize(message2);
		}
		MessageLabel.text = messageText;
	}

	public void InitializeMailID(int mailID, int mailType)
	{
		m_nMailID = mailID;
		m_nMailType = mailType;
	}

	public void InitializeGemStoneValues(GemStoneSlot _gemStoneSlot)
	{
		gemStoneSlot = _gemStoneSlot;
	}

	public void InitializeAddGemStoneValues(AddGemStoneSlot _addGemStoneSlot)
	{
		addGemStoneSlot = _addGemStoneSlot;
	}

	/// <summary>
	/// Asks to remove the party member at nIndex; Yes sends them out of the party.
	/// </summary>
	public void PartyMemberFire(int nIndex)
	{
		m_bPartyMemberFire = true;
		m_nPartyMemberIndex = nIndex;
		InitializeMessage(string.Format(Localization.Localize("Do you want to remove {0} from the party?"), PartyMemberName(nIndex)));
	}

	/// <summary>
	/// Asks to hand the party leadership to the member at nIndex; Yes hands it over.
	/// </summary>
	public void PartyMemberAssign(int nIndex)
	{
		m_bPartyMemberAssign = true;
		m_nPartyMemberIndex = nIndex;
		InitializeMessage(string.Format(Localization.Localize("Do you want to make {0} the party master?"), PartyMemberName(nIndex)));
	}

	private string PartyMemberName(int nIndex)
	{
		return nIndex >= 0 && nIndex < GameInformation.partyMembersName.Count ? GameInformation.partyMembersName[nIndex] : string.Empty;
	}

	public void ResetBooleans()
	{
		bIsCustomYesButton = bIsCustomNoButton = false;
		IsQuit = IsTutorial = IsOpenGold = IsOpenDiamond = IsOpenStamina = IsBuyShield = false;
		IsUseStardustWorldMapStart = IsChannelChange = IsPartyChannel = IsPartyMine = IsPartyLeave = false;
		IsBossLeave = IsBlockPlayer = IsDeleteMail = IsDeleteListing = IsGuildAllianceRelease = false;
		IsCrafting = IsMaterialProcessing = IsAccessoryProduction = IsEvolution = false;
		IsUpgradeLevelIgnore = IsNoShieldUpgrade = IsUseShieldToUpgradeAccessory = IsUniqueMaterial = IsAutoAccessory_in_Unique = false;
		IsForShieldAdvance = IsForShieldEvolution = false;
		IsUnlockGemstone = IsRemoveGemstone = IsUpgradeGemstone = IsAddGemstone = IsFromAddSelect = false;
		m_bPartyMemberFire = m_bPartyMemberAssign = false;
	}

	public void OnYesButtonClick()
	{
		if (bIsCustomYesButton)
		{
			return;
		}

		SoundManager.Instance.PlaySFX("ButtonTap");
		m_eAnswer = EAnswer.YES;

		// The gem requests read this pop-up's slots and close it themselves when they succeed.
		if (IsUnlockGemstone)
		{
			CoroutineHandler.Instance.StartCoroutine(ServerFunction.gemStone.Unlock_GemstoneSlot());
			return;
		}
		if (IsRemoveGemstone)
		{
			CoroutineHandler.Instance.StartCoroutine(ServerFunction.gemStone.Remove_Gemstone(gemStoneSlot));
			return;
		}
		if (IsUpgradeGemstone)
		{
			CoroutineHandler.Instance.StartCoroutine(ServerFunction.gemStone.Upgrade_Gemstone());
			return;
		}
		if (IsAddGemstone)
		{
			CoroutineHandler.Instance.StartCoroutine(ServerFunction.gemStone.Insert_Gemstone(addGemStoneSlot, null));
			return;
		}

		// The rest close the pop-up first, so a screen they open is not closed with it.
		List<Action> actions = YesActions();
		Close();
		foreach (Action action in actions)
		{
			action();
		}
	}

	public void OnNoButtonClick()
	{
		if (bIsCustomNoButton)
		{
			return;
		}

		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}

	/// <summary>
	/// Back is a No: a pending question is answered no, a paused tutorial resumes, and the pop-up
	/// closes.
	/// </summary>
	public override void OnBack()
	{
		if (m_eAnswer == EAnswer.NONE)
		{
			m_eAnswer = EAnswer.NO;
		}

		if (IsGuildAllianceRelease)
		{
			GuildAllianceSlot.ReleaseAllanceYes = 2;
		}

		if (IsTutorial)
		{
			ResumeTutorial();
		}

		// The gem questions hid the player model of the equipment screen.
		if (IsUnlockGemstone || IsRemoveGemstone || (IsUpgradeGemstone && !IsFromAddSelect))
		{
			EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
			if (equipmentScreen != null)
			{
				equipmentScreen.ShowPlayer();
			}
		}

		Close();
	}

	private void Close()
	{
		ResetBooleans();
		UIScreenManager.Instance.ForceHide(ScreenName);
	}

	/// <summary>
	/// The Yes action of each flag that is set, gathered before the flags are cleared.
	/// </summary>
	private List<Action> YesActions()
	{
		List<Action> actions = new List<Action>();

		if (IsQuit)
		{
			actions.Add(() => Application.Quit());
		}
		if (IsTutorial)
		{
			actions.Add(SkipTutorial);
		}
		if (IsOpenGold)
		{
			actions.Add(() => OpenItemMall(1));
		}
		if (IsOpenDiamond)
		{
			actions.Add(() => OpenItemMall(2));
		}
		if (IsOpenStamina)
		{
			actions.Add(() => OpenItemMall(-1));
		}
		if (IsBuyShield)
		{
			actions.Add(OpenShieldMall);
		}
		if (IsUseStardustWorldMapStart)
		{
			actions.Add(StartWithStardust);
		}
		if (IsChannelChange)
		{
			int channelNumber = ChannelNumber;
			actions.Add(() => ChangeChannel(channelNumber));
		}
		if (IsPartyChannel)
		{
			actions.Add(() =>
			{
				PartyListener.Get.LeaveParty();
				UIScreenManager.Instance.Show("ChannelSelectPanel");
			});
		}
		if (IsPartyMine)
		{
			actions.Add(() =>
			{
				PartyListener.Get.LeaveParty();
				GameInformation.ChangeToScene(GameInformation.EToScene.PRODUCTION);
				UIScreenManager.Instance.Show("PortalPanel");
			});
		}
		if (IsPartyLeave)
		{
			actions.Add(() => PartyListener.Get.LeaveParty());
		}
		if (IsBossLeave)
		{
			actions.Add(() =>
			{
				BossRaidMatchingScreen bossRaidMatching = UIScreenManager.Instance.GetActiveScreen<BossRaidMatchingScreen>();
				if (bossRaidMatching != null)
				{
					bossRaidMatching.OnBackEvent();
				}
			});
		}
		if (IsBlockPlayer)
		{
			LobbyPlayerScreen lobbyPlayer = UIScreenManager.Instance.GetActiveScreen<LobbyPlayerScreen>();
			if (lobbyPlayer != null)
			{
				string playerName = lobbyPlayer.PlayerName;
				actions.Add(() =>
				{
					CoroutineHandler.Instance.StartCoroutine(ServerFunction.Friend.FriendBlockPlayer(playerName));
					UIScreenManager.Instance.ForceHide(lobbyPlayer.ScreenName);
				});
			}
		}
		if (IsDeleteListing)
		{
			actions.Add(DeleteListing);
		}
		if (IsGuildAllianceRelease)
		{
			actions.Add(() => GuildAllianceSlot.ReleaseAllanceYes = 1);
		}
		if (IsCrafting)
		{
			actions.Add(() =>
			{
				CraftingScreen crafting = UIScreenManager.Instance.GetActiveScreen<CraftingScreen>();
				if (crafting != null)
				{
					crafting.Crafting();
				}
			});
		}
		if (IsMaterialProcessing)
		{
			actions.Add(() =>
			{
				MaterialProcessing processing = UIScreenManager.Instance.GetActiveScreen<MaterialProcessing>();
				if (processing != null)
				{
					processing.StartCoroutine(processing.MakingMaterial());
				}
			});
		}
		if (IsAccessoryProduction)
		{
			actions.Add(() =>
			{
				AccessoryFabrication fabrication = UIScreenManager.Instance.GetActiveScreen<AccessoryFabrication>();
				if (fabrication != null)
				{
					fabrication.OnCreateButtonClick();
				}
			});
		}
		if (IsEvolution)
		{
			actions.Add(() =>
			{
				AccessoryEvolution evolution = UIScreenManager.Instance.GetActiveScreen<AccessoryEvolution>();
				if (evolution != null)
				{
					evolution.StartCoroutine(evolution.Evolut());
				}
			});
		}
		if (IsUpgradeLevelIgnore || IsNoShieldUpgrade || IsUseShieldToUpgradeAccessory || IsUniqueMaterial || IsAutoAccessory_in_Unique)
		{
			AccessoryUpgrade upgrade = UIScreenManager.Instance.GetActiveScreen<AccessoryUpgrade>();
			if (upgrade != null)
			{
				actions.Add(AccessoryUpgradeAction(upgrade));
			}
		}
		if (IsForShieldAdvance || IsForShieldEvolution)
		{
			ActiveScreen screen = IsForShieldAdvance ? UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") : UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel");
			bool isAdvance = IsForShieldAdvance;
			actions.Add(() => UseShield(screen, isAdvance));
		}
		if (m_bPartyMemberFire || m_bPartyMemberAssign)
		{
			string memberName = PartyMemberName(m_nPartyMemberIndex);
			string rpcName = m_bPartyMemberFire ? "OutParty" : "PartyMasterAssignmentRPC";
			actions.Add(() =>
			{
				PhotonPlayer member = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(memberName));
				if (member != null)
				{
					GameInformation.MyPhotonView.RPC(rpcName, member);
				}
			});
		}

		return actions;
	}

	private Action AccessoryUpgradeAction(AccessoryUpgrade upgrade)
	{
		if (IsUpgradeLevelIgnore)
		{
			return () => upgrade.StartCoroutine(upgrade.UpgradeAccessory());
		}
		if (IsNoShieldUpgrade)
		{
			return () => upgrade.StartCoroutine(upgrade.UltimateUpgradeAccessory());
		}
		if (IsUseShieldToUpgradeAccessory)
		{
			return upgrade.SetShield;
		}
		if (IsUniqueMaterial)
		{
			AccessoryItem item = m_items;
			int slot = m_slot;
			// The same steps the upgrade screen takes for a material that needs no question.
			return () =>
			{
				if (item != null && upgrade.SubItemSet(item))
				{
					AccessoryUpgrade.subitem = true;
					upgrade.CheckerAccesory.Add(slot);
					upgrade.NoCheckerAccesory.Remove(upgrade.NoCheckerAccesory.Find(x => x == slot));
					item.Status = AccessoryItem.ItemStatus.SELECT;
				}
			};
		}
		List<AccessoryItem> accessories = new List<AccessoryItem>(uniqueAccessory);
		return () =>
		{
			foreach (AccessoryItem item in accessories)
			{
				if (upgrade.SubItemSet(item))
				{
					AccessoryUpgrade.subitem = true;
					upgrade.CheckerAccesory.Add(item.SlotIndex);
					upgrade.NoCheckerAccesory.Remove(upgrade.NoCheckerAccesory.Find(x => x == item.SlotIndex));
					item.Status = AccessoryItem.ItemStatus.SELECT;
				}
			}
		};
	}

	/// <summary>
	/// Puts one shield into the shield requirement slot of the advance or companion evolve screen.
	/// </summary>
	private void UseShield(ActiveScreen screen, bool isAdvance)
	{
		if (screen == null)
		{
			return;
		}
		foreach (RequirementItemLoader loader in screen.GetComponentsInChildren<RequirementItemLoader>(true))
		{
			if (!loader.gameObject.name.Contains("Shield") || loader.isFull)
			{
				continue;
			}
			if (isAdvance)
			{
				loader.SetOnShield();
			}
			loader.isFull = true;
			return;
		}
	}

	private void OpenItemMall(int resourcesOrderBy)
	{
		ChatUI.chatUi.hideChatUI = true;
		ItemMallScreen itemMall = UIScreenManager.Instance.Show("ItemMallPanel", IAP_ASSET_BUNDLE_URL, GameInformation.IAPAssetBundleVersion) as ItemMallScreen;
		if (itemMall == null)
		{
			return;
		}
		itemMall.resourcesTabContainer.SetActive(true);
		itemMall.isResourcesClick = true;
		if (resourcesOrderBy >= 0)
		{
			itemMall.resourcesOrderBy = resourcesOrderBy;
		}
	}

	private void OpenShieldMall()
	{
		ChatUI.chatUi.hideChatUI = true;
		ItemMallScreen itemMall = UIScreenManager.Instance.Show("ItemMallPanel", IAP_ASSET_BUNDLE_URL, GameInformation.IAPAssetBundleVersion) as ItemMallScreen;
		if (itemMall != null)
		{
			itemMall.StartCoroutine(itemMall.ShieldITab());
		}
	}

	/// <summary>
	/// Starts the stage with stardust covering the missing stamina: a nonzero stamina value selects
	/// the stardust spend.
	/// </summary>
	private void StartWithStardust()
	{
		WorldMapStartScreen worldMapStart = UIScreenManager.Instance.GetActiveScreen<WorldMapStartScreen>();
		if (worldMapStart != null)
		{
			worldMapStart.stamina = GameInformation.PlayerRequiredStamina - GameInformation.PlayerStamina;
			worldMapStart.StartChecking();
			return;
		}
		ChaosGateStartScreen chaosGateStart = UIScreenManager.Instance.GetActiveScreen<ChaosGateStartScreen>();
		if (chaosGateStart != null)
		{
			chaosGateStart.stamina = GameInformation.PlayerRequiredStamina - GameInformation.PlayerStamina;
			chaosGateStart.StartChecking();
		}
	}

	private void DeleteListing()
	{
		GameInformation.tradeListing = string.Empty;
		GameInformation.isTradingActive = false;
		if (LobbyGenerator.Instance != null)
		{
			foreach (GameObject pet in LobbyGenerator.Instance.petLobbyEquipped)
			{
				if (pet != null)
				{
					pet.SetActive(true);
				}
			}
		}
		OtherPlayerTradeEditScreen tradeEdit = UIScreenManager.Instance.GetActiveScreen<OtherPlayerTradeEditScreen>();
		if (tradeEdit != null)
		{
			tradeEdit.OnBack();
		}
	}

	/// <summary>
	/// Skipping the tutorial goes back to the lobby, which clears every tutorial on the server
	/// (GameInformation.IsTutorialDisconnect).
	/// </summary>
	private void SkipTutorial()
	{
		Time.timeScale = 1f;
		GameInformation.IsTutorialDisconnect = true;
		GameInformation.ChangeToScene(GameInformation.EToScene.LOBBY);
		PhotonNetwork.Disconnect();
		SceneManager.LoadScene("LoadingScreen");
	}

	/// <summary>
	/// Undoes the pause a tutorial stage made before asking.
	/// </summary>
	private void ResumeTutorial()
	{
		Time.timeScale = 1f;
		if (GeneratorParent.forestGenerator != null)
		{
			GeneratorParent.forestGenerator.IsPause = false;
			GeneratorParent.forestGenerator.panelController.transform.GetChild(0).gameObject.SetActive(true);
			GeneratorParent.forestGenerator.Controllerjoystick.SetActive(true);
			GeneratorParent.forestGenerator.AutoPlayButtonOff.GetComponent<Button>().enabled = true;
			GeneratorParent.forestGenerator.AutoPlayButtonOn.GetComponent<Button>().enabled = true;
		}
	}

	/// <summary>
	/// Moves to the channel last asked for (or reconnects the current one) through the loading
	/// screen.
	/// </summary>
	public void ChangeChannel()
	{
		ChangeChannel(ChannelNumber);
	}

	private void ChangeChannel(int channelNumber)
	{
		if (channelNumber > 0)
		{
			GameInformation.prevToChannel = GameInformation.channelToConnect;
			GameInformation.channelToConnect = (GameInformation.SceneName == "Mine" ? "MineChannel" : "Channel") + channelNumber;
			GameInformation.ChannelNumber = channelNumber;
		}
		if (GameInformation.SceneName == "Mine")
		{
			GameInformation.ChangeToScene(GameInformation.EToScene.PRODUCTION);
		}
		else
		{
			GameInformation.ChangeToScene(GameInformation.EToScene.LOBBY);
		}
		PhotonNetwork.Disconnect();
		SceneManager.LoadScene("LoadingScreen");
	}

	/// <summary>
	/// Waits for the answer to the delete question; a Yes deletes the mail set by InitializeMailID.
	/// </summary>
	public IEnumerator DeleteMail()
	{
		while (m_eAnswer == EAnswer.NONE)
		{
			yield return null;
		}

		if (m_eAnswer == EAnswer.YES)
		{
			yield return ServerFunction.Mail.DeleteMail(m_nMailID);
		}
	}

	/// <summary>
	/// Reloads the weapon and armor inventories after a gem change, so the equipment shows it.
	/// </summary>
	public IEnumerator EquipInitData()
	{
		InventoryDataHandler.Instance.FirstLoadWeapon = false;
		InventoryDataHandler.Instance.FirstLoadArmor = false;
		yield return ServerFunction.Inventory.LoadWeaponInventoryData();
		yield return ServerFunction.Inventory.LoadArmorInventoryData();
	}

	/// <summary>
	/// Applies the item data a gem request returned to the weapon (inventoryType 1) or armor (2)
	/// inventory, and points the current slot at the updated item.
	/// </summary>
	public void GemStoneDataSetting(JSONNode data, InventorySlot currentSlot, int processType, int inventoryType)
	{
		if (data == null || currentSlot == null)
		{
			return;
		}

		if (inventoryType == 1 && currentSlot.WeaponItemData != null)
		{
			int itemID = currentSlot.WeaponItemData.itemID;
			ServerFunction.Inventory.WeaponSetting(data, false);
			InventorySlot slot = InventoryDataHandler.Instance.WeaponInventorySlot.Find(x => x.WeaponItemData != null && x.WeaponItemData.itemID == itemID);
			if (slot != null)
			{
				currentSlot.WeaponItemData = slot.WeaponItemData;
			}
		}
		else if (inventoryType == 2 && currentSlot.ArmorItemData != null)
		{
			int itemID = currentSlot.ArmorItemData.itemID;
			ServerFunction.Inventory.ArmorSetting(data, false);
			InventorySlot slot = InventoryDataHandler.Instance.ArmorInventorySlot.Find(x => x.ArmorItemData != null && x.ArmorItemData.itemID == itemID);
			if (slot != null)
			{
				currentSlot.ArmorItemData = slot.ArmorItemData;
			}
		}
	}
}
