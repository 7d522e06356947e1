/*
 * Shows one mail message and lets the player claim its rewards or delete it. Start builds passcode
 * and code from the player's id, character and key, then starts RefreshWindow. InitializeMessage
 * stores the MailReward with its id and type, then fills the title, expiry label and body
 * according to MailType, loading up to three MailClaimSlot entries for reward mails. The claim and
 * delete buttons disable all three buttons and hand ServerFunction.Mail coroutines to
 * CoroutineHandler, using the stored values; delete also fades the delete notice before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class MailAnnouncementScreen : ActiveScreen
{
		//----------------------Containers-----------------------
	[SerializeField]
	private ScrollRect mailScrollView;
	[SerializeField]
	private GameObject MailTitle;
	[SerializeField]
	private GameObject MailDescription;
	[SerializeField]
	private GameObject DeleteNoticeContainer;
	[SerializeField]
	private GameObject ClaimNoticeContainer;
	[SerializeField]
	private GameObject MailRewardIcon1;
	[SerializeField]
	private GameObject MailRewardValue1;
	[SerializeField]
	private GameObject MailRewardIcon2;
	[SerializeField]
	private GameObject MailRewardValue2;
	[SerializeField]
	private GameObject MailRewardIcon3;
	[SerializeField]
	private GameObject MailRewardValue3;
	/// <summary>
	/// InitializeMessage shows or hides these containers by the number of non-empty reward types:
	/// one, two or all three.
	/// </summary>
	[SerializeField]
	private GameObject MailRewardContainer1;
	[SerializeField]
	private GameObject MailRewardContainer2;
	[SerializeField]
	private GameObject MailRewardContainer3;
	[SerializeField]
	private GameObject ClaimRewardsButton;
	[SerializeField]
	private GameObject DeleteButton;
	[SerializeField]
	private GameObject CloseButton;
	[SerializeField]
	private GameObject MailHeaderLabel;
	[SerializeField]
	private GameObject MailDurationLabel;
	[SerializeField]
	private GameObject MessageArea;
	[SerializeField]
	private GameObject RewardsArea;
	//-------------------------------------------------------------

	[SerializeField]
	private int mailID;
	/// <summary>
	/// This field and mailID above are serialized, but InitializeMessage overwrites them from the
	/// MailReward; the claim and delete calls send these values.
	/// </summary>
	[SerializeField]
	private int mailType;

	/// <summary>
	/// Slot i shows reward i. InitializeMessage indexes up to the non-empty reward count, so the
	/// array needs at least that many entries.
	/// </summary>
	[SerializeField]
	private MailClaimSlot[] mailClaimSlots;
	//------------------icon name constant string----------------------------
	public const string GOLD_ICON_STRING = "Gold";
	public const string GEM_ICON_STRING = "Gem";
	public const string COMPANION_ICON_STRING = "CompanionIcon";
	public const string BASIC_HP_POTION_ICON_STRING = "BasicHPPotion";
	public const string BASIC_MP_POTION_ICON_STRING = "BasicMPPotion";
	//-----------------------------------------------------------------------

	//------------------Mail Icons String--------------------------------
	public const string MAIL_ICON_PATH_STRING = "NewUI/MailIcons/";
	public const string EXP_ICON_STRING = "EXP Icon";
	public const string STAMINA_ICON_STRING = "StaminaIcon";
	//-----------------------------------------------------------------------

	//----------Mail Type Text--------------------
	public const string MAIL_REWARD_STRING = "Mail Rewards";
	public const string ANNOUNCEMENT_STRING = "Announcement";
	public const string TRADE_STRING = "Notice";
	//--------------------------------------------

	string passcode;
	string code;

	/// <summary>
	/// Stays null until InitializeMessage runs; the claim passes it to MailReceive.
	/// </summary>
	MailReward mailRewardReceiver;

	int totalRewardCount;

	void Start () 
	{
		passcode = timerLoadingScreen.key_val;
		code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		StartCoroutine(RefreshWindow());
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	//--------------------------------------On---Button--------------------------------------------

	public void OnClaimRewardsButtonClick()
	{
		// All three buttons are disabled before the request, so another tap cannot start a second
		// claim or delete while it runs. Nothing in this class enables them again.
		ClaimRewardsButton.GetComponent<Button>().interactable = false;
		CloseButton.GetComponent<Button>().interactable = false;
		DeleteButton.GetComponent<Button>().interactable = false;
		SoundManager.Instance.PlaySFX("ButtonTap");
		StartCoroutine(ClaimMailReward(mailID, mailType));
	
	}

	//---------------------------------------------------------------------------------------------

	//---------------------------------Function---Coroutine----------------------------------------

	IEnumerator ClaimMailReward(int mail_id, int mailType)
	{
		// MailReceive runs on CoroutineHandler, while this wrapper runs on the screen and waits
		// for it to finish.
		yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Mail.MailReceive(mail_id, mailType, mailRewardReceiver));
	}
	IEnumerator LoadObtainedItems()
	{
		yield return new WaitForSeconds(1f);

	}
	//-----------------------------------------------------------------------------------
	public void OnCloseButtonClick()
	{
		OnBack();
	}
	public void OnConfirmButtonClick()
	{
		OnBack();
	}
	public void OnDeleteButtonClick()
	{
		ClaimRewardsButton.GetComponent<Button>().interactable = false;
		CloseButton.GetComponent<Button>().interactable = false;
		DeleteButton.GetComponent<Button>().interactable = false;
		// FadeWindow resets the notice's CanvasGroup alpha to 1, fades it out and calls OnBack
		// after two seconds, so DeleteNoticeContainer needs a CanvasGroup.
		StartCoroutine(FadeWindow(DeleteNoticeContainer.GetComponent<CanvasGroup>()));
		// On CoroutineHandler, as the claim, so the delete outlives this screen's close.
		CoroutineHandler.Instance.StartCoroutine(ServerFunction.Mail.DeleteMail(mailID));
	}
	/// <summary>
	/// Fills the screen for one mail and stores the id, type and reward that the buttons use. The
	/// expiry label is written for every type. The body and reward slots depend on MailType: 1 is
	/// an announcement, 6 is a notice split on ':' and '*', and 5 or any other type is a reward
	/// mail.
	/// </summary>
	public void InitializeMessage(MailReward reward)
	{
		mailRewardReceiver = reward;
		MailTitle.GetComponent<Text>().text = reward.MailTitle;
		mailID = reward.MailID;
		mailType = reward.MailType;

		// Convert.ToDateTime parses with the current culture and throws FormatException on text it
		// cannot read. An end date already past gives a negative span.
		TimeSpan timeTillExpire = Convert.ToDateTime(reward.MailEndDate) - System.DateTime.Now;

		// For 2 days, 5 hours and 30 minutes left, the label reads "2d 5h 30m" followed directly
		// by the localized phrase, with no space before it. An expired mail shows negative parts,
		// such as -1d -12h for a day and a half past.
		MailDurationLabel.GetComponent<Text>().text = timeTillExpire.Days.ToString() + "d " + timeTillExpire.Hours.ToString() + "h " + timeTillExpire.Minutes.ToString()+("m") + Localization.Localize("left before expiration");
		// Announcements hide the claim button, the expiry label and the reward area, and show the
		// content as it is.
		if(reward.MailType == 1 )
		{
			ClaimRewardsButton.SetActive(false);
			MailDurationLabel.SetActive(false);
			RewardsArea.SetActive(false);
			MailHeaderLabel.GetComponent<Text>().text = Localization.Localize(ANNOUNCEMENT_STRING);
			MailDescription.GetComponent<Text>().text = reward.MailContent;
		}
		else if(reward.MailType == 5)
		{
			MailHeaderLabel.GetComponent<Text>().text = Localization.Localize(MAIL_REWARD_STRING);
			// The content needs a second '.'-separated part with at least six space-separated
			// tokens. For "A. b c d e f", the part " b c d e f" splits with an empty first token,
			// so levelPart is the localized "b" and the requirement parts are "cdef". The
			// description still shows the raw content.
			var splitString1 = reward.MailContent.Split('.');
			var storePart = Localization.Localize(splitString1[0]);
			var levelPart = Localization.Localize(splitString1[1].Split(' ')[1]);
			var requirementPart1 = splitString1[1].Split(' ')[2]+splitString1[1].Split(' ')[3]+splitString1[1].Split(' ')[4]+splitString1[1].Split(' ')[5];
			var requirementPart2 = splitString1[1].Split(' ')[2]+splitString1[1].Split(' ')[3]+splitString1[1].Split(' ')[4]+splitString1[1].Split(' ')[5];
			MailDescription.GetComponent<Text>().text = reward.MailContent;
			ClaimRewardsButton.SetActive(true);

			// Slots are filled by position, so the non-empty types must come first. For types
			// {"2", "", "4"}, the count is 2 and slots 0 and 1 take entries 0 and 1.
			totalRewardCount = 0;
			for(int i = 0; i < reward.RewardTypesArray.Length; i++)
			{
				if(!string.IsNullOrEmpty(reward.RewardTypesArray[i]))
				{
					totalRewardCount++;
				}

			}
			// A count of 0 or above 3 leaves the containers as they were.
			if(totalRewardCount == 1)
			{
				MailRewardContainer1.SetActive(true);
				MailRewardContainer2.SetActive(false);
				MailRewardContainer3.SetActive(false);

			}
			else if(totalRewardCount == 2)
			{
				MailRewardContainer1.SetActive(true);
				MailRewardContainer2.SetActive(true);
				MailRewardContainer3.SetActive(false);
				
			}
			else if(totalRewardCount == 3)
			{

				MailRewardContainer1.SetActive(true);
				MailRewardContainer2.SetActive(true);
				MailRewardContainer3.SetActive(true);
				
			}
			for(int i = 0; i < totalRewardCount; i++)
			{
				// Each slot is reset, then given a new Mail holding the five reward fields at
				// index i of the parallel arrays, which must all reach that index.
				mailClaimSlots[i].InitializeDefaultSlot();

				Mail rewardMail = new Mail(0,0,"","",0,"","","",0,"","","","",0,0);
				rewardMail.mailRewardType = reward.RewardTypesArray[i];
				rewardMail.mailRewardName = reward.RewardNamesArray[i];
				rewardMail.mailRewardStar = reward.RewardStarArray[i];
				rewardMail.mailRewardValue = reward.RewardValuesArray[i];
				rewardMail.mailRewardReqLevel = reward.RewardReqLevelArray[i];
				mailClaimSlots[i].InitializeMailReward(rewardMail);
			}
		}
		else if(reward.MailType == 6)
		{

			ClaimRewardsButton.SetActive(false);
			MailDurationLabel.SetActive(false);
			RewardsArea.SetActive(false);
			MailHeaderLabel.GetComponent<Text>().text = Localization.Localize(TRADE_STRING);

			Debug.Log(reward.MailContent);
			// test2 : content1*content2*content3
			var splitString1 = reward.MailContent.Split(':');
			var durationPart = Localization.Localize(splitString1[0] + ":\n\n");
			var levelPart = string.Empty;
			var splitString2 = splitString1[1].Split('*');
			var noticePart = string.Empty;
			for(int i = 0; i < splitString2.Length; i++)
			{
				noticePart += splitString2[i]+ "\n";
			}

			MailDescription.GetComponent<Text>().text = durationPart + levelPart + noticePart;

		}
		else
		{
			// Any type other than 1, 5 and 6 is handled like type 5, but its content is shown
			// without splitting.
			MailDescription.GetComponent<Text>().text = reward.MailContent;
			MailHeaderLabel.GetComponent<Text>().text = Localization.Localize(MAIL_REWARD_STRING);
			ClaimRewardsButton.SetActive(true);

			totalRewardCount = 0;
			for(int i = 0; i < reward.RewardTypesArray.Length; i++)
			{
				if(!string.IsNullOrEmpty(reward.RewardTypesArray[i]))
				{
					totalRewardCount++;
				}
				
			}
			if(totalRewardCount == 1)
			{
				MailRewardContainer1.SetActive(true);
				MailRewardContainer2.SetActive(false);
				MailRewardContainer3.SetActive(false);
				
			}
			else if(totalRewardCount == 2)
			{
				MailRewardContainer1.SetActive(true);
				MailRewardContainer2.SetActive(true);
				MailRewardContainer3.SetActive(false);
				
			}
			else if(totalRewardCount == 3)
			{
				
				MailRewardContainer1.SetActive(true);
				MailRewardContainer2.SetActive(true);
				MailRewardContainer3.SetActive(true);
				
			}
			for(int i = 0; i < totalRewardCount; i++)
			{
				mailClaimSlots[i].InitializeDefaultSlot();
				
				Mail rewardMail = new Mail(0,0,"","",0,"","","",0,"","","","",0,0);
				rewardMail.mailRewardType = reward.RewardTypesArray[i];
				rewardMail.mailRewardName = reward.RewardNamesArray[i];
				rewardMail.mailRewardStar = reward.RewardStarArray[i];
				rewardMail.mailRewardValue = reward.RewardValuesArray[i];
				rewardMail.mailRewardReqLevel = reward.RewardReqLevelArray[i];
				mailClaimSlots[i].InitializeMailReward(rewardMail);
			}
		}
	}
	/// <summary>
	/// Sets fixed sprites for types 1 to 5: all from the icon bundle except the potion sprites for
	/// 4 and 5, which come from the item bundle. Other types leave the sprite unchanged, and no
	/// reward name is used.
	/// </summary>
	public void LoadSpriteIconToContainer(int rewardType, Image rewardIcon)
	{
		if(rewardType == 1)
		{ 
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.iconBundleURL, GameInformation.iconBundleVersion, GOLD_ICON_STRING);
			
		}
		else if(rewardType == 2)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.iconBundleURL, GameInformation.iconBundleVersion, GEM_ICON_STRING);
		}
		else if(rewardType == 3)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.iconBundleURL, GameInformation.iconBundleVersion, COMPANION_ICON_STRING);
		}
		else if(rewardType == 4)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.itemItemBundleURL, GameInformation.itemItemBundleVersion, BASIC_HP_POTION_ICON_STRING);
		}
		else if(rewardType == 5)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.itemItemBundleURL, GameInformation.itemItemBundleVersion, BASIC_MP_POTION_ICON_STRING);
		}
	}

	/// <summary>
	/// Uses the same type-to-bundle mapping as the V2 loader in MailClaimAllScreen1, but without
	/// stars, flags or visibility changes. Types 1 and 2 write the bare value, 3 to 6 prefix x, and
	/// 7 to 10 leave the text alone.
	/// </summary>
	public void LoadSpriteIconToContainerV2(int rewardType, Image rewardIcon, string rewardName, string rewardValue, GameObject rewardValueContainer)
	{

		if(rewardType == 1)
		{ 
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.currencyBundleURL, GameInformation.currencyBundleVersion, GOLD_ICON_STRING);
			rewardValueContainer.GetComponent<Text>().text = rewardValue;
		}
		else if(rewardType == 2)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.currencyBundleURL, GameInformation.currencyBundleVersion, GEM_ICON_STRING);
			rewardValueContainer.GetComponent<Text>().text = rewardValue;
		}
		else if(rewardType == 3)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.petIconBundleURL, GameInformation.petIconBundleVersion, rewardName);
			rewardValueContainer.GetComponent<Text>().text = "x"+rewardValue;
		}
		else if(rewardType == 4)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.itemItemBundleURL, GameInformation.itemItemBundleVersion, rewardName);
			rewardValueContainer.GetComponent<Text>().text = "x"+rewardValue;
		}
		else if(rewardType == 5)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.weaponBundleURL, GameInformation.weaponBundleVersion, rewardName);
			rewardValueContainer.GetComponent<Text>().text = "x"+rewardValue;
		}
		else if(rewardType == 6)
		{
			if (GameInformation.CharacterPlayer == 0)
			{

				rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.maleArmorItemBundleURL, GameInformation.malearmoritemBundleVersion, rewardName);
			}
			else
			{

				rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.femaleArmorItemBundleURL, GameInformation.femaleArmorItemBundleVersion, rewardName);
			}
			rewardValueContainer.GetComponent<Text>().text = "x"+rewardValue;
		}
		else if(rewardType == 7)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.iconBundleURL, GameInformation.iconBundleVersion, EXP_ICON_STRING);
		}
		else if(rewardType == 8 || rewardType == 9)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.materialBundleURL, GameInformation.materialBundleVersion, rewardName);
		}
		else if(rewardType == 10)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.iconBundleURL, GameInformation.iconBundleVersion, STAMINA_ICON_STRING);
		}
	}

	/// <summary>
	/// Posts the mail id and new state with the same identity fields and digest as the other
	/// requests. On error it restarts itself at once, with no pause, and waits on the retry; each
	/// attempt shows the loading panel again.
	/// </summary>
	IEnumerator UpdateMailState(int mailID,int mailState)
	{
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string Update_Mail_State_URL = "https://www.game-server.example/DatabasePhp/";
		WWWForm Update_Mail_State_URL_Form = new WWWForm();
		Update_Mail_State_URL_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		Update_Mail_State_URL_Form.AddField("chargen", GameInformation.CharacterPlayer);
		Update_Mail_State_URL_Form.AddField("codec", code);
		Update_Mail_State_URL_Form.AddField("mailstate", mailState);
		Update_Mail_State_URL_Form.AddField("mailid", mailID);
		
		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
		
		WWW Update_Achievement_State_post = new WWW(Update_Mail_State_URL, Update_Mail_State_URL_Form);
		
		yield return Update_Achievement_State_post.Get;
		
		if (Update_Achievement_State_post.error != null) 
		{
			yield return StartCoroutine(UpdateMailState(mailID, mailState));
		}


	}

	IEnumerator RefreshWindow()
	{
		yield return null;
	}
	IEnumerator FadeWindow(CanvasGroup cg)
	{
		// Alpha is reset to 1 so the notice appears fully before it fades.
		cg.alpha = 1;
		StartCoroutine(DoFade(cg));
		yield return new WaitForSeconds(2f);
		OnBack();
	}
	IEnumerator DoFade(CanvasGroup cg)
	{
		while (cg.alpha > 0) 
		{
			// Alpha falls by half the frame time per step, so a fade from 1 lasts about two
			// seconds while each 0.005-second wait spans one frame. That matches FadeWindow's
			// two-second wait.
			cg.alpha -= Time.deltaTime/2;
			yield return new WaitForSeconds (0.005f);
		}
		cg.interactable = false;
		yield return new WaitForSeconds (0.005f);
	}
}
