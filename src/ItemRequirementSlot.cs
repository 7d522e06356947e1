/*
 * UI slot whose Go button sends the player to where a required item can be obtained.
 * OnGoButtonClick stores the clicked slot and starts NavigateAction. If a fusion or advance screen
 * is open together with the inventory, NavigateAction first resets and reloads the material
 * inventory. It then branches on the label or the slot's navigationType into dungeon travel, the
 * forge, the merchant, the item mall or a lobby panel. The merchant route continues in
 * ShowMerchant, which loads merchant data before opening the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ItemRequirementSlot : MonoBehaviour {

	public Text navigationLabel;
	public Button navigationGoButton;
	/// <summary>
	/// Hidden in the Inspector because Awake fills it from the button's first child.
	/// </summary>
	[HideInInspector]public Text navigationGoButtonLabel;
	/// <summary>
	/// Compared with ItemNavigationType values cast to int to choose the branch in NavigateAction.
	/// </summary>
	public int navigationType = 0; 
	public int navigationStage = 0;

	private ItemRequirementSlot itemRequirementSlot;

	public Image ItemIcon;


	void Awake()
	{
		// Requires the Go button's first child to carry a Text component.
		navigationGoButtonLabel = navigationGoButton.transform.GetChild(0).GetComponent<Text>();
	}

	public void OnGoButtonClick(ItemRequirementSlot itemRequirementSlot)
	{
		// The branch choice reads navigationType from this stored slot, while navigationLabel and
		// navigationStage come from this instance.
		this.itemRequirementSlot = itemRequirementSlot;
		StartCoroutine(NavigateAction());


	}
	/// <summary>
	/// Each GetActiveScreen result is null unless that panel is open, and later branches
	/// dereference requirementNavScreen without a check.
	/// </summary>
	public IEnumerator NavigateAction()
	{

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
		BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
		BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
		InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

		// If both the fusion and advance screens are open, the fusion reset wins.
		if(blacksmithFusionScreen != null && inventoryScreen != null )
		{
			InventoryDataHandler.Instance.InitializeMaterialTab();
			InventoryDataHandler.Instance.FirstLoadMaterial = false;
			inventoryScreen.IsFusionActive = false;
			blacksmithFusionScreen.InventorySlotItem.gameObject.GetComponent<Canvas>().enabled = false;
			// Navigation waits until the material inventory has finished reloading.
			yield return StartCoroutine(inventoryScreen.LoadMaterialInventoryData());
		}
		else if(blacksmithAdvanceScreen != null && inventoryScreen != null )
		{
			InventoryDataHandler.Instance.InitializeMaterialTab();
			InventoryDataHandler.Instance.FirstLoadMaterial = false;
			inventoryScreen.IsAdvanceActive = false;
			yield return StartCoroutine(inventoryScreen.LoadMaterialInventoryData());
		}

		// A label containing the localized "Evolution Stone" overrides every navigationType
		// branch.
		if(navigationLabel.text.Contains(Localization.Localize("Evolution Stone")))
		{
			NavScreenSupport.Instance.NavigateActionEvolution();
		}
		else if(itemRequirementSlot.navigationType == (int)ItemNavigationType.NAV_DUNGEON)
		{
			if(navigationStage < 0)
			{
				yield break;
			}

			// The stage must already be unlocked. For example, stage 5 with ChangeStageAvail 7 is
			// allowed and stores TempStageNumber 4, the zero-based index.
			if(navigationStage <= GameInformation.ChangeStageAvail)
			{
				GameInformation.Character_Location = "World Map";
				ChatUI.chatUi.gameObject.SetActive(false);
				GameInformation.ToWorldMap = true;
				GameInformation.TempStageNumber = navigationStage - 1;

				// These flags are all set before the LoadingScreen scene is requested.
				GameInformation.fromCollection = true;

				Application.LoadLevel("LoadingScreen");
			}
			else
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("Your haven't unlocked the dungeon required yet");
			}
		}
		else if(itemRequirementSlot.navigationType == (int)ItemNavigationType.NAV_FORGE)
		{
			UIScreenManager.Instance.AllBack();
			CloseNavScreen();
			UIScreenManager.Instance.Show("BlacksmithPanel");
			UIScreenManager.Instance.Show("InventorySystemPanel");
			UIScreenManager.Instance.Show("BackPanel");
		}
		else if(itemRequirementSlot.navigationType == (int)ItemNavigationType.NAV_MERCHANT)
		{
			// Nothing happens while either connectivity flag reports a stop.
			if(DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
			{
				yield break;
			}

			UIScreenManager.Instance.Show("LoadingWindowPanel2");
			SoundManager.Instance.PlaySFX("ButtonTap");
			// Not awaited: NavigateAction finishes while ShowMerchant keeps loading data.
			StartCoroutine(ShowMerchant());
			
		}
		else if(itemRequirementSlot.navigationType == (int)ItemNavigationType.NAV_ITEMMALL)
		{
			int addNavType = 0; 
			// The title and the fusion context are read before the back calls close those screens.
			string itemTitle = requirementNavScreen.requirementNameLabel.text;
			if(blacksmithFusionScreen != null)
			{
				addNavType = 1;
			}
			
			UIScreenManager.Instance.AllBack();
			requirementNavScreen.OnBack();

			// In the lobby the HUD's own item-mall handler is used; elsewhere the shop panels are
			// shown directly and chat is hidden.
			if(GameInformation.SceneName == "Lobby")
			{
				lobbyHUDScreen.OnItemMallButtonClick();
			}
			else
			{
				ChatUI.chatUi.hideChatUI = true;
				UIScreenManager.Instance.Show("ShopWelcomePanel");
				UIScreenManager.Instance.Show("BackPanel");
			}

			if(addNavType == 1)
			{
				ShowItemMallToken(itemTitle);
			}
		}
		else if(itemRequirementSlot.navigationType == (int)ItemNavigationType.NAV_CHAOSGATE)
		{
			UIScreenManager.Instance.AllBack();
		}
		else if(itemRequirementSlot.navigationType == (int)ItemNavigationType.NAV_INVENTORY)
		{
			UIScreenManager.Instance.AllBack();
			requirementNavScreen.OnBack();
			if(lobbyHUDScreen != null)
			{
				lobbyHUDScreen.OnInventoryClick();
			}
		}
		else if(itemRequirementSlot.navigationType == (int)ItemNavigationType.NAV_SKILL)
		{
			UIScreenManager.Instance.AllBack();
			requirementNavScreen.OnBack();
			if(lobbyHUDScreen != null)
			{
				lobbyHUDScreen.OnSkillsButtonClick();
			}
		}
		else if(itemRequirementSlot.navigationType == (int)ItemNavigationType.NAV_ARENA)
		{
			UIScreenManager.Instance.AllBack();
			requirementNavScreen.OnBack();
			if(lobbyHUDScreen != null)
			{
				lobbyHUDScreen.OnArenaButtonClick();
			}
		}
		else if(itemRequirementSlot.navigationType == (int)ItemNavigationType.NAV_FRIENDS)
		{
			UIScreenManager.Instance.AllBack();
			requirementNavScreen.OnBack();
			if(lobbyHUDScreen != null)
			{
				lobbyHUDScreen.OnFriendButtonClick();
			}
		}
		else if(itemRequirementSlot.navigationType == (int)ItemNavigationType.NAV_EVOLVING)
		{
		}


	}


	private IEnumerator ShowMerchant()
	{
		InitializeData.Instance.MerchantShopMainButtonState = InitializeData.NPCMerchantShopMainButtonState.Consumables;

		// The merchant data load is awaited, with this component passed as the coroutine host, and
		// only then is the loading window closed.
		yield return StartCoroutine(InitializeData.Instance.InitializeMerchantData(this));

		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if(loadingWindowScreen!=null)
		{
			loadingWindowScreen.OnBack();
		}

		int addNavType = 0;
		BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
		if(blacksmithFusionScreen != null)
		{
			blacksmithFusionScreen.InventorySlotItem.gameObject.GetComponent<Canvas>().enabled = false;
			addNavType = 1;
		}


		// In the Forest scene open screens are kept, so the merchant opens on top of them.
		if(GameInformation.SceneName != "Forest")
		{
			UIScreenManager.Instance.AllBack();
		}
		
		UIScreenManager.Instance.Show("MerchantPanel");
		UIScreenManager.Instance.Show("BackPanel");

		if(addNavType == 1)
		{
			MerchantScreen merchantScreen = UIScreenManager.Instance.GetActiveScreen("MerchantPanel") as MerchantScreen;
			
			// Polls once per frame until the merchant panel becomes active, then opens its
			// materials tab.
			while(merchantScreen == null)
			{
				yield return null;
				merchantScreen = UIScreenManager.Instance.GetActiveScreen("MerchantPanel") as MerchantScreen;
			}
			merchantScreen.OnMaterialsClick();
		}
	}


	private void ShowItemMallToken(string title)
	{
		Delegater.Instance.StartCoroutine(Delegater.Instance.ShowItemMallToken(title));
	}
	
	public void CloseNavScreen()
	{
		// Used by the forge branch after AllBack to close the requirement navigation panel.
		RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
		requirementNavScreen.OnBack();
	}
}
