/*
 * Shows the rewards of a claimed mail in a popup and, where it can, the rewards of many mails in a
 * scrolling list. InitializeData fills three fixed slots, either from the matching Mail in the
 * open MailScreen tab or from the parallel arrays of a MailReward. Each filled slot then goes
 * through MailSlotSetting, which refreshes the lobby EXP slider or clears inventory first-load
 * flags according to the reward type. Confirming waits for the mail list to reload from the server
 * before leaving the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MailClaimScreen : ActiveScreen
{
	[SerializeField] private GameObject rewardContainer1;
	[SerializeField] private GameObject rewardContainer2;
	[SerializeField] private GameObject rewardContainer3;
	[SerializeField] private Image rewardIcon1;
	[SerializeField] private Image rewardIcon2;
	[SerializeField] private Image rewardIcon3;
	[SerializeField] private Text rewardLabel1;
	[SerializeField] private Text rewardLabel2;
	[SerializeField] private Text rewardLabel3;
	/// <summary>
	/// The gold, gem, EXP and stamina constants are passed as sprite names to the bundle loader for
	/// reward types whose icon does not depend on rewardName.
	/// </summary>
	public const string GOLD_ICON_STRING = "Gold";
	public const string GEM_ICON_STRING = "Gem";
	public const string COMPANION_ICON_STRING = "CompanionIcon";
	public const string EXP_ICON_STRING = "EXP Icon";
	public const string STAMINA_ICON_STRING = "StaminaIcon";
	public const string MAIL_REWARD_STRING = "Mail Rewards";
	public const string ANNOUNCEMENT_STRING = "Announcement";
	private bool isLoadWeapon;
	private bool isLoadArmor;
	private bool isLoadItem;
	private bool isLoadMaterial;
	private bool isLoadCompanion;
	private bool isLoadCurrencies;
	private bool isLoadExp;
	private bool isLoadAccessory;

	private bool isSummonTicket;

	/// <summary>
	/// Indexed as 0, 1 and 2 by InitializeData, so the inspector must assign at least three slots.
	/// </summary>
	[SerializeField] MailClaimSlot[] mailClaimSlots;

	/// <summary>
	/// Prefab cloned once per reward row in RewardsScrollPanelInitialize.
	/// </summary>
	[SerializeField] MailClaimSlot RewardsScrollContainer;
	[SerializeField] GameObject ScrollListTab;

	/// <summary>
	/// Adds one row for each mail, plus one for each non-null otherReward1 and otherReward2. For
	/// example, two mails where only the first has otherReward1 give three rows, and 3 is logged.
	/// </summary>
	public void RewardsScrollPanelInitialize(List<Mail> mailData)
	{
		Transform trParent = ScrollListTab.GetComponent<Transform>();
		int count = 0;
		for (int i = 0; i < mailData.Count; i++)
		{
			MailClaimSlot slot = Instantiate(RewardsScrollContainer);
			slot.gameObject.transform.SetParent(trParent);
			// SetParent keeps the world scale by default, so the local scale is reset to one to
			// match the parent's layout.
			slot.gameObject.transform.localScale = new Vector2(1, 1);
			slot.InitializeDefaultSlot();
			slot.InitializeMailReward(mailData[i]);
			count += 1;
			if (mailData[i].otherReward1 != null)
			{
				slot = Instantiate(RewardsScrollContainer);
				slot.gameObject.transform.SetParent(trParent);
				slot.gameObject.transform.localScale = new Vector2(1, 1);
				slot.InitializeDefaultSlot();
				slot.InitializeMailReward(mailData[i].otherReward1);
				count += 1;
			}
			if (mailData[i].otherReward2 != null)
			{
				slot = Instantiate(RewardsScrollContainer);
				slot.gameObject.transform.SetParent(trParent);
				slot.gameObject.transform.localScale = new Vector2(1, 1);
				slot.InitializeDefaultSlot();
				slot.InitializeMailReward(mailData[i].otherReward2);
				count += 1;
			}
		}

		Debug.Log(count);
	}

	/// <summary>
	/// Runs the MailScreen path when a MailScreen is active and returns at its end. The array path
	/// runs only when no MailScreen is active.
	/// </summary>
	public void InitializeData(MailReward reward)
	{
		// Counts entries that are neither null nor empty, despite the variable's name.
		var emptyRewardCount = 0;
		isSummonTicket = false;
		int i;
		for (i = 0; i < reward.RewardTypesArray.Length; i++)
		{
			if (!string.IsNullOrEmpty(reward.RewardTypesArray[i]))
				emptyRewardCount++;
		}

		// Only the first reward type is checked. The flag is reset above on every call, so an
		// earlier summon-ticket mail does not carry over.
		if (reward.RewardTypesArray[0] == "12" ||
			reward.RewardTypesArray[0] == "13" ||
			reward.RewardTypesArray[0] == "14" ||
			reward.RewardTypesArray[0] == "15")
		{
			isSummonTicket = true;
		}

		if (isSummonTicket)
			InventoryDataHandler.Instance.LoadSummonTicketData();

		MailScreen mailScreen = UIScreenManager.Instance.GetActiveScreen<MailScreen>();
		if (mailScreen != null)
		{
			// If neither the item tab nor the gold tab is open, mail stays null and no slot is
			// changed before returning.
			Mail mail = null;
			if (mailScreen.bIsItemTabOpen)
			{
				mail = mailScreen.mailItemList.Find(x => x.mailInnerIndex == reward.MailInnerIndex);
			}
			else if (mailScreen.bIsGoldTabOpen)
			{
				mail = mailScreen.mailGoldList.Find(x => x.mailInnerIndex == reward.MailInnerIndex);
			}
			else if (mailScreen.bisMessageTabOpen)
			{
			}

			if (mail != null)
			{
				mailClaimSlots[0].gameObject.SetActive(true);
				// Slot 0 is always shown. Slots 1 and 2 follow the presence of the extra rewards,
				// and MailSlotSetting ignores null mails, so hidden slots are not filled.
				mailClaimSlots[1].gameObject.SetActive(mail.otherReward1 == null ? false : true);
				mailClaimSlots[2].gameObject.SetActive(mail.otherReward2 == null ? false : true);
				MailSlotSetting(0, mail);
				MailSlotSetting(1, mail.otherReward1);
				MailSlotSetting(2, mail.otherReward2);
			}

			return;
		}

		mailClaimSlots[0].gameObject.SetActive(0 < emptyRewardCount ? true : false);
		mailClaimSlots[1].gameObject.SetActive(1 < emptyRewardCount ? true : false);
		mailClaimSlots[2].gameObject.SetActive(2 < emptyRewardCount ? true : false);
		// Assumes the non-empty types sit at the front of the arrays and number no more than the
		// slot array's length, since i indexes both directly.
		for (i = 0; i < emptyRewardCount; i++)
		{
			mailClaimSlots[i].InitializeDefaultSlot();
			// A blank Mail is used only to carry one array entry into the slot. The item ID is
			// shared by every entry.
			Mail tempMail = new Mail(0, 0, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0);
			tempMail.mailRewardType = reward.RewardTypesArray[i];
			tempMail.mailRewardName = reward.RewardNamesArray[i];
			tempMail.mailRewardStar = reward.RewardStarArray[i];
			tempMail.mailRewardValue = reward.RewardValuesArray[i];
			tempMail.mailRewardReqLevel = reward.RewardReqLevelArray[i];
			tempMail.mailRewardItemID = reward.RewardItemID;
			mailClaimSlots[i].InitializeMailReward(tempMail);
			MailSlotSetting(i, tempMail);
		}
	}

	private void MailSlotSetting(int number, Mail mail)
	{
		if (mail == null)
			return;

		LobbyHUDScreen lobbyScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		mailClaimSlots[number].InitializeDefaultSlot();
		mailClaimSlots[number].InitializeMailReward(mail);
		// int.Parse throws a FormatException if the type string is not numeric. Types 1, 2, 9 and
		// 10 refresh the lobby EXP slider only when the lobby screen was found. Other listed types
		// clear a first-load flag, with 7 and 11 both clearing the material flag, and unlisted
		// types do nothing.
		switch (int.Parse(mail.mailRewardType))
		{
			case 1:
			case 2:
				if (lobbyScreen != null)
					lobbyScreen.InitializeEXPSlider();
				break;
			case 3:
				PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
				break;
			case 4:
				InventoryDataHandler.Instance.FirstLoadItem = false;
				break;
			case 5:
				InventoryDataHandler.Instance.FirstLoadWeapon = false;
				break;
			case 6:
				InventoryDataHandler.Instance.FirstLoadArmor = false;
				break;
			case 7:
				InventoryDataHandler.Instance.FirstLoadMaterial = false;
				break;
			case 8:
				InventoryDataHandler.Instance.FirstLoadAccessory = false;
				break;
			case 9:
			case 10:
				if (lobbyScreen != null)
					lobbyScreen.InitializeEXPSlider();
				break;
			case 11:
				InventoryDataHandler.Instance.FirstLoadMaterial = false;
				break;
			case 12:
				InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
				break;
		}
	}

	/// <summary>
	/// Picks a bundle and sprite by the numeric type. Types 1, 2 and 10 use a fixed sprite name,
	/// while types 3 to 7 and 11 use rewardName. Types 1 and 2 show the value as is, and 3 to 6 and
	/// 11 prefix it with "x", so 5 becomes "x5". Types 7 to 10 leave the label unchanged, and any
	/// type outside 1 to 11 changes nothing.
	/// </summary>
	public void LoadSpriteIconToContainerV2(int rewardType, Image rewardIcon, string rewardName, string rewardValue, Text rewardValueContainer)
	{
		if (rewardType == 1)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, GOLD_ICON_STRING);
			rewardValueContainer.GetComponent<Text>().text = rewardValue;
			isLoadCurrencies = true;
		}
		else if (rewardType == 2)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, GEM_ICON_STRING);
			rewardValueContainer.GetComponent<Text>().text = rewardValue;
			isLoadCurrencies = true;
		}
		else if (rewardType == 3)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, rewardName);
			rewardValueContainer.GetComponent<Text>().text = "x" + rewardValue;
			isLoadCompanion = true;
		}
		else if (rewardType == 4)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, rewardName);
			rewardValueContainer.GetComponent<Text>().text = "x" + rewardValue;
			isLoadItem = true;
		}
		else if (rewardType == 5)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, rewardName);
			rewardValueContainer.GetComponent<Text>().text = "x" + rewardValue;
			isLoadWeapon = true;
		}
		else if (rewardType == 6)
		{
			// Character 0 uses the male armor bundle, and any other value uses the female bundle.
			if (GameInformation.CharacterPlayer == 0)
			{
				rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, rewardName);
			}
			else
			{
				rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, rewardName);
			}
			rewardValueContainer.GetComponent<Text>().text = "x" + rewardValue;
			isLoadArmor = true;
		}
		else if (rewardType == 7)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, rewardName);
			isLoadMaterial = true;
		}
		else if (rewardType == 8 ||
			rewardType == 9)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, EXP_ICON_STRING);
			isLoadExp = true;
		}
		else if (rewardType == 10)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, STAMINA_ICON_STRING);
			isLoadCurrencies = true;
		}
		else if (rewardType == 11)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, rewardName);
			rewardValueContainer.GetComponent<Text>().text = "x" + rewardValue;
			isLoadItem = true;
		}
	}

	public void OnConfirmClickButton()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		// Work continues in a coroutine so the screen can wait for the server reload.
		StartCoroutine(ReloadMail());
	}

	private IEnumerator ReloadMail()
	{
		MailScreen mailScreen = UIScreenManager.Instance.GetActiveScreen("MailPanel") as MailScreen;
		// Yielding on the nested coroutine means OnBack runs only after LoadMail finishes, so the
		// mail list is refreshed before the popup closes.
		yield return StartCoroutine(ServerFunction.Mail.LoadMail(mailScreen));
		OnBack();
	}
}
