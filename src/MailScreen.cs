/*
 * Drives the in-game mail window. It fetches the player's mail from the backend, turns each reply
 * into Mail records and sorts them into message, gold/gem and item lists. It then shows one list
 * ten slots at a time on the child objects of mailTab. LoadMail picks one of two fetch paths; both
 * clear the old lists, rebuild mailsArray for unread counting, then draw whichever tab flag is
 * set. Tab, page and button handlers all redraw through SetMailInfoV2, which hides every slot via
 * ResetMail before filling the current page, while opening, claiming and deleting are handed to
 * server and panel coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class MailScreen : ActiveScreen
{
	#region VARIABLESf
	[Space(10f)]
	[Header("PLAYER CURRENCIES")]
	[SerializeField]
	public Text playerGoldValueLabel;
	[SerializeField]
	public Text playerGemValueLabel;
	[SerializeField]
	public Text playerStaminaValueLabel;
	[Space(10f)]
	[Header("WINDOWS")]
	[SerializeField]
	private Image mailWindow;
	[SerializeField]
	private Image goldWindow;
	[SerializeField]
	private Image gemWindow;
	private Sprite announcementSprite;
	private Sprite mailRewardSprite;
	[SerializeField]
	private GameObject DeleteAllMailButton;
	[SerializeField]
	private GameObject ClaimAllButton;
	[SerializeField]
	private GameObject ItemButton;
	[SerializeField]
	private GameObject GoldButton;
	[SerializeField]
	private GameObject messageButton;
	[SerializeField]
	public Text noMailNotice;
	[SerializeField]
	public GameObject mailInfoContainer;
	/// <summary>
	/// Read once when the object is created and appended to the user id and character before
	/// hashing in OLD_LoadMail; the hash goes out as the "codec" form field.
	/// </summary>
	private string passcode = timerLoadingScreen.key_val;

	// Mails
	public List<Mail> mails = new List<Mail>();

	[SerializeField]
	public GameObject mailTab;

	[SerializeField]
	public GameObject navigationLabel;

	[SerializeField]
	public GameObject merchantAnimation;

	[SerializeField]
	public ScrollRect mailScrollView;

	/// <summary>
	/// Per-slot components addressed by the same slot index as the children of mailTab, so slot n
	/// of the page fills mailRewards[n] and reads child n.
	/// </summary>
	[SerializeField]
	public MailReward[] mailRewards;

	[SerializeField]
	public int totalMailCount = 0;

	public bool bIsItemTabOpen = false;
	public bool bIsGoldTabOpen = false;
	public bool bisMessageTabOpen = false;

	/// <summary>
	/// Set by Show; the first load that finds at least one mail plays the "Mail" sound and clears
	/// it, so reloads in the same session stay silent.
	/// </summary>
	public bool isFirstOpen;

	/// <summary>
	/// Snapshot of the last fetched mails; CheckForOpenedMail counts unread entries in it, and the
	/// open methods write read state back into it by MailInnerIndex.
	/// </summary>
	public Mail[] mailsArray;

	/// <summary>
	/// All fetched mails cut into pages of ten by splitList; tab drawing reads the three per-tab
	/// lists below instead.
	/// </summary>
	public List<List<Mail>> mailMasterList = new List<List<Mail>>();
	public List<Mail> mailItemList = new List<Mail>();
	public List<Mail> mailGoldList = new List<Mail>();
	public List<Mail> mailMessageList = new List<Mail>();

	/// <summary>
	/// Zero-based page shown in the open tab; SetMailInfoV2 starts at index 10 * currentChunk.
	/// </summary>
	[SerializeField]
	public int currentChunk;

	/// <summary>
	/// Highest page the next button may reach, computed as tab count / 10 with integer division,
	/// e.g. 23 mails give 2.
	/// </summary>
	[SerializeField]
	public int maxChunk;

	/// <summary>
	/// Page before the last prev/next step, restored when the step goes out of range.
	/// </summary>
	[SerializeField]
	public int prevChunk;
	#endregion

	/// <summary>
	/// Hash built per old-path request from the user id, character and passcode.
	/// </summary>
	private string code;

	/// <summary>
	/// Chooses the fetch path by ReadOnlyValue.LocalServer and waits for it to finish, so callers
	/// that yield on LoadMail resume after the tab is redrawn.
	/// </summary>
	public IEnumerator LoadMail()
	{
		if (ReadOnlyValue.LocalServer)
		{
			//LOCAL SERVER
			yield return StartCoroutine(renew_loadMail());
		}
		else
		{
			//SANDBOX SERVER
			yield return StartCoroutine(OLD_LoadMail());
		}

	}


	/// <summary>
	/// JSON fetch path: posts the user id, expands each server mail into one record per reward
	/// slot, sorts the records into the three tab lists and redraws the open tab.
	/// </summary>
	private IEnumerator renew_loadMail()
	{
		// The tab lists are cleared here and not by ResetMail, so every reload starts them empty
		// before they are refilled.
		ResetMail();
		mailMessageList.Clear();
		mailGoldList.Clear();
		mailItemList.Clear();
		string Load_Mail_URL = "https://www.game-backend.example/DatabasePhp/Mail/renew_Mail_with_MartketItem.php";
		WWWForm Load_Mail_Form = new WWWForm();

		Load_Mail_Form.AddField("uuid", GameInformation.UserUniqueID);
		WWWUtility wc = new WWWUtility();

		// Stays null unless the callback parses a success reply, which is how the code after the
		// request tells a failed fetch from an empty one.
		System.Collections.Generic.List<Mail> mailsGroup = null;
		yield return StartCoroutine(
			wc.CreateWWW(Load_Mail_URL, Load_Mail_Form, EchoString => {
				// The callback returns an Exception for a retCode below 1 or any parse error, and
				// null on success.
				try
				{
					SimpleJSON.JSONNode n = SimpleJSON.JSON.Parse(EchoString);
					int retCode = (int)n["withMarketItem"]["retCode"];
					if (retCode < 1)
					{
						string errorString = wc.ErrorString(retCode);
						return new Exception(errorString);
					}

					noMailNotice.gameObject.SetActive(false);
					mailsGroup = new List<Mail>();
						
					// Each element of withMarketItem.mailData is one server mail; i becomes
					// mailInnerIndex for all records built from it.
					for (int i = 0; i < n["withMarketItem"]["mailData"].Count; i++)
					{
						SimpleJSON.JSONNode mailData = n["withMarketItem"]["mailData"][i];

						// Reward slots 1 to 3 are read by name; a slot whose Type key is missing
						// is skipped, so a mail with two rewards yields two records sharing one id
						// and inner index.
						for (int j = 1; j < 4; ++j)
						{
							string s_rewardX_Type = String.Format("mail_reward{0}_Type", j);      //mail_reward1_Type,2,3
							string s_rewardX_Item = String.Format("mail_reward{0}_Item", j);      //mail_reward1_Item,2,3
							string s_rewardX_Count = String.Format("mail_reward{0}_Count", j);      //mail_reward1_Count,2,3
							string s_rewardX_ItemGrade = String.Format("mail_reward{0}_ItemGrade", j);      //mail_reward1_ItemGrade,2,3
							string s_rewardX_ReqLevel = String.Format("mail_reward{0}_ReqLevel", j);      //mail_reward1_ReqLevel,2,3
							if (mailData[s_rewardX_Type] != null)
							{
								Mail mail = new Mail(0, 0, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0);

								mail.mailInnerIndex = i;
								mail.mailID = mailData["mail_ID"].AsInt;
								mail.mailTitle = mailData["mail_subjectTitle"].ToString();
								mail.mailDescription = mailData["mail_messageDescription"].ToString();
								mail.mailType = mailData["mail_type"].AsInt;
								mail.mailRewardType = mailData[s_rewardX_Type].ToString();
								mail.mailRewardName = mailData[s_rewardX_Item].ToString();
								mail.mailState = mailData["mail_isRead"].AsInt;
								mail.mailRewardValue = mailData[s_rewardX_Count].ToString();
								// Keeps only the part before the first space, e.g. "2024-05-01
								// 12:00:00" becomes "2024-05-01", which SetMailRewardsTab later
								// parses as a date.
								mail.mailEndDates = mailData["mail_expiration"].ToString().Split(' ')[0];
								mail.mailRewardStar = mailData[s_rewardX_ItemGrade].ToString();
								mail.mailRewardReqLevel = mailData[s_rewardX_ReqLevel].ToString();

								mailsGroup.Add(mail);

								// Announcements (mailType 1) go to the message tab; otherwise a
								// reward type of 1 or 2 goes to the gold tab and anything else to
								// the item tab.
								if (mail.mailType == 1)
								{
									mailMessageList.Add(mail);
								}
								else
								{
									if (int.Parse(mail.mailRewardType) == 1 || int.Parse(mail.mailRewardType) == 2)
									{
										mailGoldList.Add(mail);
									}
									else
									{
										mailItemList.Add(mail);
									}
								}
							}
						}
					}

					return null;
				}
				catch (Exception ex)
				{
					return ex;
				}
			}, false, true));

		// Skipped when the request failed, so the previous mailsArray and mailMasterList stay in
		// place while the tab lists stay empty.
		if (mailsGroup != null)
		{
			mailsArray = mailsGroup.ToArray();
			CheckForOpenedMail();
			if (mailsGroup.Count >= 1)
			{
				if (isFirstOpen)
				{
					SoundManager.Instance.StopSFX("Mail");
					SoundManager.Instance.PlaySFX("Mail", false, 0f, 1f, -1f);
					isFirstOpen = false;
				}
			}
			mailMasterList = MailScreen.splitList(mailsGroup, 10);
		}

		// The tab flags are checked in order item, gold, then message, which is also the fallback
		// when no flag is set; maxChunk follows the chosen list.
		if (bIsItemTabOpen)
		{
			maxChunk = mailItemList.Count / 10;
			SetMailInfoV2(mailTab, mailItemList);
		}
		else if (bIsGoldTabOpen)
		{
			maxChunk = mailGoldList.Count / 10;
			SetMailInfoV2(mailTab, mailGoldList);
		}
		else
		{
			maxChunk = mailMessageList.Count / 10;
			SetMailInfoV2(mailTab, mailMessageList);
		}

		// Puts the scroll content back to a fixed starting offset after the redraw.
		mailScrollView.GetComponent<ScrollRect>().content.transform.localPosition = new Vector3(0f, 160f, 0f);

	}

	//OLD SERVER
	private IEnumerator OLD_LoadMail()
	{
		ResetMail();
		mailMessageList.Clear();
		mailGoldList.Clear();
		mailItemList.Clear();
		code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string Load_Mail_URL = "https://www.game-backend.example/DatabasePhp/Mail/Mail_with_MartketItem.php";
		WWWForm Load_Mail_Form = new WWWForm();

		Load_Mail_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		Load_Mail_Form.AddField("chargen", GameInformation.CharacterPlayer);
		Load_Mail_Form.AddField("codec", code);
		// Shows a loading panel that is force-hidden after a full parse and otherwise closed
		// through the OnBack call at the end.
		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);

		WWW Load_Mail_post = new WWW(Load_Mail_URL, Load_Mail_Form);
		yield return Load_Mail_post.Get;

		// On a transport error it waits three seconds and restarts the whole LoadMail, then stops
		// this run so two parses never overlap.
		if (Load_Mail_post.error != null)
		{
			yield return new WaitForSeconds(3f);
			yield return StartCoroutine(LoadMail());
			yield break;
		}

		// The reply "0" shows the no-mail notice, "2" changes nothing, and an empty reply clears
		// only mailMasterList.
		if (Load_Mail_post.text == "0")/*no mails*/
		{
			noMailNotice.gameObject.SetActive(true);
		}
		else if (Load_Mail_post.text == "2")
		{

		}
		else if (string.IsNullOrEmpty(Load_Mail_post.text))
		{
			mailMasterList.Clear();
		}
		else
		{
			noMailNotice.gameObject.SetActive(false);
			Debug.Log("Load_Mail_post.text : " + Load_Mail_post.text);
			// The reply is eleven '@'-separated fields in a fixed order, each a comma list with
			// one entry per mail; e.g. ids "7,9" with types "0,1" describe mail 7 as a reward mail
			// and mail 9 as an announcement. Fields with fewer entries than the id list cause an
			// index error below.
			string[] GetMailData = Load_Mail_post.text.Split('@');
			int[] MAIL_ID = new int[GetMailData[0].Split(',').Length];
			MAIL_ID = Array.ConvertAll(GetMailData[0].Split(','), int.Parse);
			string[] MAIL_SUBJECT_TITLE = GetMailData[1].Split(',');
			string[] MAIL_MESSAGE_DESCRIPTION = GetMailData[2].Split(',');
			int[] MAIL_TYPE = new int[GetMailData[3].Split(',').Length]; /* 0 = Mail, 1 = Announcement */
			MAIL_TYPE = Array.ConvertAll(GetMailData[3].Split(','), int.Parse);
			string[] MAIL_REWARD_TYPE = GetMailData[4].Split(',');
			string[] MAIL_REWARD_ITEM = GetMailData[5].Split(',');
			string[] MAIL_REWARD_STAR = GetMailData[6].Split(',');
			string[] MAIL_REWARD_QUANTITY = GetMailData[7].Split(',');
			string[] MAIL_EXPIRATION = GetMailData[8].Split(',');
			string[] MAIL_REWARD_REQ_LEVEL = GetMailData[9].Split(',');
			int[] MAIL_STATE = new int[GetMailData[10].Split(',').Length]; /* 0 = Unread, 1 = Read, 2 = Claimed */
			MAIL_STATE = Array.ConvertAll(GetMailData[10].Split(','), int.Parse);

			mails = new List<Mail>();
			totalMailCount = 0;

			// Builds one record per id, reading every field array at the same position i.
			for (int i = 0; i < MAIL_ID.Length; i++)
			{
				Mail mail = new Mail(0, 0, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0);

				mail.mailInnerIndex = i;
				mail.mailID = MAIL_ID[i];
				mail.mailTitle = MAIL_SUBJECT_TITLE[i];
				mail.mailDescription = MAIL_MESSAGE_DESCRIPTION[i];
				mail.mailType = MAIL_TYPE[i];
				mail.mailRewardType = MAIL_REWARD_TYPE[i];
				mail.mailRewardName = MAIL_REWARD_ITEM[i];
				mail.mailState = MAIL_STATE[i];
				mail.mailRewardValue = MAIL_REWARD_QUANTITY[i];
				mail.mailEndDates = MAIL_EXPIRATION[i].Split(' ')[0];
				mail.mailRewardStar = MAIL_REWARD_STAR[i];
				mail.mailRewardReqLevel = MAIL_REWARD_REQ_LEVEL[i];
				mails.Add(mail);

				totalMailCount++;
			}

			mailsArray = mails.ToArray();
			CheckForOpenedMail();

			Debug.Log(mails.Count);

			if (mails.Count >= 1)
			{
				if (isFirstOpen)
				{
					SoundManager.Instance.StopSFX("Mail");
					SoundManager.Instance.PlaySFX("Mail", false, 0f, 1f, -1f);
					isFirstOpen = false;
				}
			}

			// Each flag ends true only if a mail carried that reward code and the matching handler
			// reports its first load already done; any flag still false triggers a load below.
			bool companion = false;
			bool item = false;
			bool weapon = false;
			bool armor = false;
			bool material = false;
			bool accessory = false;

			for (int i = 0; i < mails.Count; i++)
			{
				try
				{
					if (mails[i].mailType == 1)
					{
						mailMessageList.Add(mails[i]);
					}
					else
					{
						// Only the first '+'-separated code decides gold versus item, e.g. "1+5"
						// lands in the gold tab even though it also holds a weapon.
						if (int.Parse(mails[i].mailRewardType.Split('+')[0]) == 1 || int.Parse(mails[i].mailRewardType.Split('+')[0]) == 2)
						{
							mailGoldList.Add(mails[i]);
						}
						else
						{
							//Item Logic
							//Item Types Companion:3,Item:4,Weapon:5,Equipment_Armor:6,Equipment_MagicMaterials:8,Material:7

							string[] mailDataTypeObject = mails[i].mailRewardType.Split('+');
							// Every code in the '+' list is checked, so a mail with "4+6" reads
							// both the item and armor load flags.
							foreach (string typeObject in mailDataTypeObject)
							{
								int nItemType = 0;

								if (int.TryParse(typeObject, out nItemType))
								{
									switch (nItemType)
									{
										case 3:
											companion = PetInventoryDataHandler.Instance.IsFirstLoadPetInventory;
											break;
										case 4:
											item = InventoryDataHandler.Instance.FirstLoadItem;
											break;
										case 5:
											weapon = InventoryDataHandler.Instance.FirstLoadWeapon;
											break;
										case 6:
											armor = InventoryDataHandler.Instance.FirstLoadArmor;
											break;
										case 7:
											material = InventoryDataHandler.Instance.FirstLoadMaterial;
											break;
										case 8:
											accessory = InventoryDataHandler.Instance.FirstLoadAccessory;
											break;
										case 11:
											item = InventoryDataHandler.Instance.FirstLoadItem;
											break;
									}
								}
							}

							mailItemList.Add(mails[i]);
						}
					}
				}
				catch
				{

				}
			}

			// These loads run one after another, and each sets its first-load flag to true, so the
			// next fetch skips it as long as the flag stays set.
			if (!companion)
			{
				yield return StartCoroutine(ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(), GameInformation.CharacterPlayer.ToString(), false, null));
				PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = true;
			}

			if (!item)
			{
				yield return StartCoroutine(ServerFunction.Inventory.LoadItemInventoryData());
				InventoryDataHandler.Instance.FirstLoadItem = true;
			}

			if (!weapon)
			{
				yield return StartCoroutine(ServerFunction.Inventory.LoadWeaponInventoryData());
				InventoryDataHandler.Instance.FirstLoadWeapon = true;
			}

			if (!armor)
			{
				yield return StartCoroutine(ServerFunction.Inventory.LoadArmorInventoryData());
				InventoryDataHandler.Instance.FirstLoadArmor = true;
			}

			if (!material)
			{
				yield return StartCoroutine(ServerFunction.Inventory.LoadMaterialInventoryData());
				InventoryDataHandler.Instance.FirstLoadMaterial = true;
			}

			if (!accessory)
			{
				yield return StartCoroutine(ServerFunction.Inventory.LoadAccessoryData());
				InventoryDataHandler.Instance.FirstLoadAccessory = true;
			}

			// Chunks are built after the inventory loads so the redraw below runs with inventories
			// ready for name translation.
			mailMasterList = MailScreen.splitList(mails, 10);

			if (bIsItemTabOpen)
			{
				maxChunk = mailItemList.Count / 10;
				SetMailInfoV2(mailTab, mailItemList);
			}
			else if (bIsGoldTabOpen)
			{
				maxChunk = mailGoldList.Count / 10;
				SetMailInfoV2(mailTab, mailGoldList);
			}
			else
			{
				maxChunk = mailMessageList.Count / 10;
				SetMailInfoV2(mailTab, mailMessageList);
			}

			mailScrollView.GetComponent<ScrollRect>().content.transform.localPosition = new Vector3(0f, 160f, 0f);
			UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
		}
		// Closes the loading panel if it is still active, which covers the "0", "2" and empty
		// replies that skip the ForceHide above.
		LoadingWindowScreen localLoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (localLoadingScreen != null)
		{
			localLoadingScreen.OnBack();
		}
	}

	#region METHODS
	/// <summary>
	/// Draws page currentChunk of mailList: slot i shows entry i + 10 * currentChunk and it stops
	/// at the first slot past the list end, leaving the rest hidden. E.g. 23 mails on page 2 fill
	/// slots 0 to 2 with entries 20 to 22.
	/// </summary>
	public void SetMailInfoV2(GameObject mailTab, List<Mail> mailList)
	{
		// Hides and clears every slot first, so slots from a longer previous page never stay
		// visible.
		ResetMail();

		for (int i = 0; i < mailTab.transform.childCount; i++)
		{
			if (i + (10 * currentChunk) > mailList.Count - 1)
			{
				return;
			}
			SetMailRewardsTab(mailTab, i, mailList[i + (10 * currentChunk)]);
		}
	}

	/// <summary>
	/// Fills one slot from one Mail: title, shortened description, expiry text, icon and reward
	/// label, and copies the mail's data into the slot's MailReward so later button handlers can
	/// read it.
	/// </summary>
	private void SetMailRewardsTab(GameObject mailTab, int nRewardsIndex, Mail listMail)
	{
		mailRewards[nRewardsIndex].gameObject.SetActive(true);

		//Mailing Content
		mailRewards[nRewardsIndex].MailTitleValueLabel.text = Localization.Localize(listMail.mailTitle);
		mailRewards[nRewardsIndex].MailDescriptionValueLabel.text = Localization.Localize(Truncate(listMail.mailDescription, 120));
		mailRewards[nRewardsIndex].OpenButton.gameObject.SetActive(true);
		// Only the date part is kept, so the span is counted from the current time to midnight of
		// that date; e.g. 2 days 5 hours left shows days and hours, under one day shows hours
		// only.
		TimeSpan endDate = Convert.ToDateTime(listMail.mailEndDates) - DateTime.Now;
		if (endDate.Days > 0)
		{
			mailRewards[nRewardsIndex].MailExpirationValueLabel.text = Localization.Localize("left before expiration") + " " + endDate.Days + Localization.Localize("Days") + endDate.Hours + Localization.Localize("Hours");
		}
		else
		{
			mailRewards[nRewardsIndex].MailExpirationValueLabel.text = Localization.Localize("left before expiration") + endDate.Hours + Localization.Localize("Hours");
		}

		mailRewards[nRewardsIndex].CharacterSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
			 GameInformation.extrasBundleVersion, "1");

		//Mail Info
		var sName = listMail.mailRewardName.Split('+');
		var sRwd = listMail.mailRewardValue.Split('+');
		var sData = listMail.mailRewardType.Split('+');
		var sStar = listMail.mailRewardStar.Split('+');
		var sReqLevel = listMail.mailRewardReqLevel.Split('+');

		MailReward mailReward = mailTab.transform.GetChild(nRewardsIndex).transform.GetComponent<MailReward>();

		mailReward.RewardTypesArray = sData;
		mailReward.RewardValuesArray = sRwd;
		mailReward.RewardNamesArray = sName;
		mailReward.RewardReqLevelArray = sReqLevel;
		mailReward.RewardStarArray = sStar;
		mailReward.MailID = listMail.mailID;
		mailReward.MailTitle = listMail.mailTitle;
		mailReward.MailContent = listMail.mailDescription;
		mailReward.MailType = listMail.mailType;
		mailReward.MailStartDate = listMail.mailStartDates;
		mailReward.MailEndDate = listMail.mailEndDates;
		mailReward.MailState = listMail.mailState;
		mailReward.MailInnerIndex = listMail.mailInnerIndex;

		// Must run after the MailReward fields are set, because the sprite choice reads MailType,
		// MailState and the reward arrays from it.
		mailRewards[nRewardsIndex].itemSprite.sprite = SetSpriteMailType(mailReward);

		string mailDescrptn = string.Empty;
		// Pulls the amount and currency out of English purchase text, e.g. "... for 100 Gold
		// successfully." gives "100 Gold", split into reward "100" and currency "Gold"; a match
		// with no space throws at the second split.
		string getMiddleResult = GetMiddleString(mailReward.MailContent, "for ", " successfully");
		string reward = string.Empty;
		string currency = string.Empty;
		if (getMiddleResult != null)
		{
			reward = getMiddleResult.Split(' ')[0];
			currency = getMiddleResult.Split(' ')[1];
		}
		string itemName = string.Empty;

		//Translate Mail

		if (listMail.mailTitle.Equals("Item Purchase"))
		{
			if (mailReward.RewardTypesArray[0].Equals("5") || mailReward.RewardTypesArray[0].Equals("6"))
			{
				itemName = InventoryDataHandler.Instance.TranslateItemName(listMail.mailRewardName);
			}
			else
			{
				itemName = Localization.Localize(listMail.mailRewardName);
			}

			mailDescrptn = string.Format(Localization.Localize("You have purchased ({0}) for {1} {2} successfully."), itemName, reward, Localization.Localize(currency));
			mailDescrptn = mailDescrptn + " " + Localization.Localize("Item purchased can be claimed from this mail.");
			mailRewards[nRewardsIndex].MailDescriptionValueLabel.text = Truncate(mailDescrptn, 120);
		}
		else if (listMail.mailTitle.Equals("Item listed has been purchased"))
		{
			// Adding ';' after each ". " splits the text into sentences; sentence 1 supplies the
			// price and the bracketed item name, sentence 2 the place of purchase, so at least
			// three sentences are required.
			mailDescrptn = mailReward.MailContent.Replace(". ", ". ;");
			getMiddleResult = GetMiddleString(mailDescrptn.Split(';')[1], "for ", ". ");
			string currencyType = GetMiddleString(mailDescrptn.Split(';')[2], "purchased in ", ". ");
			itemName = GetMiddleString(mailDescrptn.Split(';')[1], "(", ")");
			itemName = InventoryDataHandler.Instance.TranslateItemName(itemName);
			reward = getMiddleResult.Split(' ')[0];
			currency = getMiddleResult.Split(' ')[1];
			// Only names containing Latin letters are run through Localize; other names are used
			// as TranslateItemName returned them.
			if (CheckEnglish(itemName))
				itemName = Localization.Localize(itemName);
			mailDescrptn = Localization.Localize("The item you listed for trade has been purchased.") + " ";

			mailDescrptn = mailDescrptn + string.Format(Localization.Localize("({0}) has been purchased for {1} {2}."), itemName, reward, Localization.Localize(currency)) + " ";

			mailDescrptn = mailDescrptn + string.Format(Localization.Localize("Your item was purchased in {0}."), currencyType) + " "; //Your item was purchased in {0}.

			mailDescrptn = mailDescrptn + Localization.Localize("Purchase amount can be claimed from this mail.") + " ";

			mailRewards[nRewardsIndex].MailDescriptionValueLabel.text = Truncate(mailDescrptn, 120);
		}

		//Reward Icon/Item Name
		if (mailReward.RewardTypesArray[0].Equals("11"))
		{
			mailRewards[nRewardsIndex].MailRewardItemLabel.text = Localization.Localize(mailReward.RewardNamesArray[0]) + " " + Localization.Localize("Box");
		}
		else if (mailReward.RewardTypesArray[0].Equals("5") || mailReward.RewardTypesArray[0].Equals("6"))//TranslateName
		{
			mailRewards[nRewardsIndex].MailRewardItemLabel.text = InventoryDataHandler.Instance.TranslateItemName(mailReward.RewardNamesArray[0]);
		}
		else if (mailReward.RewardTypesArray[0].Equals("1"))
		{
			mailRewards[nRewardsIndex].MailRewardItemLabel.text = Localization.Localize("Gold");
		}
		else if (mailReward.RewardTypesArray[0].Equals("2"))
		{
			mailRewards[nRewardsIndex].MailRewardItemLabel.text = Localization.Localize("Diamond");
		}
		else if (mailReward.RewardTypesArray[0].Equals("10"))
		{
			mailRewards[nRewardsIndex].MailRewardItemLabel.text = Localization.Localize("Stamina");
		}
		else
		{
			mailRewards[nRewardsIndex].MailRewardItemLabel.text = mailReward.MailType == 1 ? string.Empty : Localization.Localize(mailReward.RewardNamesArray[0]);
		}
	}

	/// <summary>
	/// Returns the slot icon: announcements get a closed scroll while unread (state 0) and an open
	/// one otherwise; reward mail picks a bundle and sprite by the first reward code, using the
	/// reward name as the sprite key for most item kinds.
	/// </summary>
	public Sprite SetSpriteMailType(MailReward mailData)
	{
		//Mail Type 0 = Mail 1 = Announcement 
		if (mailData.MailType == 1)
		{
			if (mailData.MailState == 0) //0 = unread, 1 = read
			{
				announcementSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/iconbundle",
					GameInformation.iconBundleVersion, "close scroll icon"); // close scroll
			}
			else
			{
				announcementSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/iconbundle",
					GameInformation.iconBundleVersion, "open scroll icon"); //open scroll
			}
			return announcementSprite;
		}
		else
		{
			// int.Parse throws if the first reward code is not numeric.
			switch (int.Parse(mailData.RewardTypesArray[0]))
			{
				case 1: //GOLD
					mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/currencybundle",
						GameInformation.currencyBundleVersion, "Gold");
					break;
				case 2: //GEMS
					mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/currencybundle",
						GameInformation.currencyBundleVersion, "Gem");
					break;
				case 3: //COMPANION
					mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle",
						GameInformation.petIconBundleVersion, mailData.RewardNamesArray[0]);
					break;
				case 4: //ITEM
					mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", 
						GameInformation.itemItemBundleVersion, mailData.RewardNamesArray[0]);
					break;
				case 5: //WEAPON
					mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle",
						GameInformation.weaponBundleVersion, mailData.RewardNamesArray[0]);
					break;
				case 6: //EQUIPMENT ARMOR
					// Armor icons come from one of two bundles chosen by whether CharacterPlayer
					// is 0.
					if (GameInformation.CharacterPlayer == 0)
					{
						mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", 
							GameInformation.malearmoritemBundleVersion, mailData.RewardNamesArray[0]);
					}
					else
					{
						mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle",
							GameInformation.femaleArmorItemBundleVersion, mailData.RewardNamesArray[0]);
					}
					break;
				case 7: //MATERIAL
					mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/materialbundle",
						GameInformation.materialBundleVersion, mailData.RewardNamesArray[0]);
					break;
				case 8: //EQUIPMENT MAGIC MAT
					mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/materialbundle",
						GameInformation.materialBundleVersion, mailData.RewardNamesArray[0]);
					break;
				case 9: //EXP
					mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/iconbundle",
						GameInformation.iconBundleVersion, "EXP Icon");
					break;
				case 10: //STAMINA
					mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle",
						GameInformation.itemMallBundleVersion, "Key 02a");
					break;
				case 11: //ITEM2
					mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/materialbundle",
						GameInformation.materialBundleVersion, "Gold Fragment Box");
					break;
				case 12: //OLD SUMMON TICKET
					if (GameInformation.CharacterPlayer == 0)
					{
						mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", 
							GameInformation.malearmoritemBundleVersion, mailData.RewardNamesArray[0]);
					}
					else
					{
						mailRewardSprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle",
							GameInformation.femaleArmorItemBundleVersion, mailData.RewardNamesArray[0]);
					}
					break;
			}
			return mailRewardSprite;
		}
	}

	/// <summary>
	/// Splits into consecutive pages of at most nSize, e.g. 23 mails give pages of 10, 10 and 3; an
	/// empty list gives no pages. Each page is a new list holding the same Mail references.
	/// </summary>
	public static List<List<Mail>> splitList(List<Mail> locations, int nSize = 10)
	{
		List<List<Mail>> list = new List<List<Mail>>();
		for (int i = 0; i < locations.Count; i += nSize)
		{
			list.Add(locations.GetRange(i, Math.Min(nSize, locations.Count - i)));
		}
		return list;
	}

	/// <summary>
	/// Removes every '*' before measuring, then keeps the first maxChars characters and appends
	/// "..." only when the text was longer.
	/// </summary>
	public static string Truncate(string value, int maxChars = 25)
	{
		value = value.Replace("*", string.Empty);
		return value.Length <= maxChars ? value : value.Substring(0, maxChars) + "...";
	}

	/// <summary>
	/// Returns the text between the first begin and the next end after it, the rest of the string
	/// if end is missing, and null when str is empty or begin is not found; e.g. ("a (Sword) b",
	/// "(", ")") gives "Sword".
	/// </summary>
	public static string GetMiddleString(string str, string begin, string end)
	{
		if (string.IsNullOrEmpty(str))
			return null;
		string result = null;

		if (str.IndexOf(begin) > -1)
		{
			str = str.Substring(str.IndexOf(begin) + begin.Length);

			if (str.IndexOf(end) > -1)
				result = str.Substring(0, str.IndexOf(end));
			else
				result = str;
		}

		return result;
	}

	//Check for English Letters
	public static bool CheckEnglish(string letter = null)
	{
		if (string.IsNullOrEmpty(letter))
			return false;
		bool result = true;
		Regex rgx = new Regex("[a-zA-Z]");
		bool check = rgx.IsMatch(letter);

		if (!check)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Refreshes the three currency labels from GameInformation, stamina shown as current/max.
	/// </summary>
	public void InitializePlayerCurrency()
	{
		playerGoldValueLabel.text = GameInformation.PlayerGold.ToString();
		playerGemValueLabel.text = GameInformation.PlayerGem.ToString();
		playerStaminaValueLabel.text = GameInformation.PlayerStamina.ToString() + "/"
			+ GameInformation.PlayerMaxStamina.ToString();
	}

	public void HideAllWindow()
	{
	}

	public void ShowStaminaWindow()
	{
		HideAllWindow();
		// Activates mailWindow; the gold and gem windows stay as they were.
		mailWindow.gameObject.SetActive(true);
	}

	public void ShowGoldWindow()
	{
		HideAllWindow();
		goldWindow.gameObject.SetActive(true);
	}

	public void ShowGemWindow()
	{
		HideAllWindow();
		gemWindow.gameObject.SetActive(true);
	}

	public void HideMerchant()
	{
		merchantAnimation.SetActive(false);
	}

	public void ShowMerchant()
	{
		merchantAnimation.SetActive(true);
	}

	#endregion
	#region INHERITED METHODS



	/// <summary>
	/// Opens the screen: refreshes currencies, layers the merchant animation above other renderers
	/// in the Mine scene, selects the item tab and starts the mail load. isFirstOpen is set after
	/// the load starts, while the load methods above read it only after their network wait.
	/// </summary>
	public override void Show()
	{
		base.Show();
		InitializePlayerCurrency();
		ShowStaminaWindow();
		SkeletonAnimation myAnimator = merchantAnimation.transform.GetComponent<SkeletonAnimation>();
		if (GameInformation.SceneName == "Mine")
		{
			merchantAnimation.transform.GetComponent<MeshRenderer>().sortingOrder = 2;
		}
		else
		{
			merchantAnimation.transform.GetComponent<MeshRenderer>().sortingOrder = 0;
		}
		myAnimator.skeleton.flipX = true;


		bIsItemTabOpen = true;
		ItemButton.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",
			GameInformation.buttonBundleVersion, "mail button blue");
		ItemButton.GetComponentInChildren<Text>().color = Color.white;
		StartCoroutine(ServerFunction.Mail.LoadMail(this));
		isFirstOpen = true;
	}

	/// <summary>
	/// Before closing, restores the scene HUD: in the lobby it shows the HUD, unhides chat when its
	/// toggle is off and reopens the in-game guild panel if flagged; in the mine it only restores
	/// chat.
	/// </summary>
	public override void OnBack()
	{
		if (GameInformation.SceneName == "Lobby")
		{
			LobbyHUDScreen localLobbyScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
			if (localLobbyScreen != null)
			{
				localLobbyScreen.HudContainer.gameObject.SetActive(true);
				if (!localLobbyScreen.ChatToggleButton.isOn)
				{
					ChatUI.chatUi.hideChatUI = false;
				}
			}
			NoGuildScreen localNoguildScreen = UIScreenManager.Instance.GetActiveScreen("NoGuildPanel") as NoGuildScreen;
			if (localNoguildScreen != null && localNoguildScreen.m_bNoInGameGuildPanel)
				localNoguildScreen.NoInGameGuildPanel.SetActive(true);
		}
		else if (GameInformation.SceneName == "Mine")
		{
			MineHUDPanel localMineScreen = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
			if (localMineScreen != null)
			{
				if (!localMineScreen.ChatToggleButton.isOn)
				{
					ChatUI.chatUi.hideChatUI = false;
				}
			}
		}
		base.OnBack();
	}
	#endregion
	#region CLEAR DATA
	/// <summary>
	/// Hides and clears every slot and empties mails; the tab lists and page counters are left
	/// alone.
	/// </summary>
	public void ResetMail()
	{
		for (int i = 0; i < mailTab.transform.childCount; i++)
		{
			mailTab.transform.GetChild(i).gameObject.SetActive(false);
			mailTab.transform.GetChild(i).GetComponent<MailReward>().ResetLabels();
		}

		mails.Clear();
	}

	/// <summary>
	/// Like InitializePlayerCurrency but writes "0" for stamina.
	/// </summary>
	public void initializeCurrencies()
	{
		playerGoldValueLabel.text = GameInformation.PlayerGold.ToString();
		playerGemValueLabel.text = GameInformation.PlayerGem.ToString();
		playerStaminaValueLabel.text = "0";
	}

	/// <summary>
	/// Hides slots without resetting their labels and returns paging to the first page.
	/// </summary>
	public void ClearMail()
	{
		for (int i = 0; i < mailTab.transform.childCount; i++)
		{
			mailTab.transform.GetChild(i).gameObject.SetActive(false);
		}

		mails.Clear();
		currentChunk = 0;
		maxChunk = 0;
		prevChunk = 0;
	}
	#endregion
	#region OTHER METHODS
	/// <summary>
	/// Jumps the list to the top and turns inertia off for 0.05 s so leftover scroll speed is
	/// dropped before scrolling works again.
	/// </summary>
	private IEnumerator RefreshWindow()
	{
		mailScrollView.verticalNormalizedPosition = 1f;
		mailScrollView.inertia = false;
		yield return new WaitForSeconds(0.05f);
		mailScrollView.inertia = true;

	}
	#endregion

	#region CLICK METHODS
	/// <summary>
	/// If the guild screen's event object at index 1 is active, its slot animation is turned back
	/// on before this screen closes.
	/// </summary>
	public void OnBackButtonClick()
	{
		GuildScreenController localGuildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		if (localGuildScreen != null)
		{
			if (localGuildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf)
			{
				localGuildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(true);
			}
		}
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		OnBack();
	}

	/// <summary>
	/// Item tab: clears all tab flags and button looks, restarts at page 0, highlights this button,
	/// draws the item list and labels every active slot button "Receive".
	/// </summary>
	public void OnItemButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		resetTab();
		resetTabImage();
		resetFontColor();

		currentChunk = 0;
		maxChunk = mailItemList.Count / 10;

		bIsItemTabOpen = true;
		ItemButton.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",
			GameInformation.buttonBundleVersion, "mail button blue");
		ItemButton.GetComponentInChildren<Text>().color = Color.white;
		SetMailInfoV2(mailTab, mailItemList);

		foreach (Button btn in mailTab.GetComponentsInChildren<Button>())
		{
			btn.GetComponentInChildren<Text>().text = Localization.Localize("Receive");
		}
	}

	public void OnGoldButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		resetTab();
		resetTabImage();
		resetFontColor();
		currentChunk = 0;
		maxChunk = mailGoldList.Count / 10;
		bIsGoldTabOpen = true;
		GoldButton.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",
			GameInformation.buttonBundleVersion, "mail button blue");
		GoldButton.GetComponentInChildren<Text>().color = Color.white;

		// The buttons are gathered before the redraw, so only buttons active at that moment are
		// relabeled.
		Button[] btns = mailTab.GetComponentsInChildren<Button>();
		SetMailInfoV2(mailTab, mailGoldList);
		for (int i = 0; i < btns.Length; i++)
		{
			btns[i].GetComponentInChildren<Text>().text = Localization.Localize("Receive");
		}
	}

	/// <summary>
	/// Message tab: same steps as the item tab, but slot buttons are labeled "Delete".
	/// </summary>
	public void OnMessageButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		resetTab();
		resetTabImage();
		resetFontColor();
		currentChunk = 0;
		maxChunk = mailMessageList.Count / 10;
		bisMessageTabOpen = true;
		messageButton.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",
			GameInformation.buttonBundleVersion, "mail button blue");
		messageButton.GetComponentInChildren<Text>().color = Color.white;
		SetMailInfoV2(mailTab, mailMessageList);

		foreach (Button btn in mailTab.GetComponentsInChildren<Button>())
		{
			btn.GetComponentInChildren<Text>().text = Localization.Localize("Delete");
		}
	}

	public void OnDeleteAllMailButton()
	{

	}

	/// <summary>
	/// Refreshes the unread counter, then opens the yes/no panel set up to delete this mail id and
	/// runs its DeleteMail coroutine on this object.
	/// </summary>
	public void OnDeleteButtonClick(MailReward reward)
	{
		CheckForOpenedMail();

		UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);

		DynamicYesNoConfirmationScreen localYesNoScreen = UIScreenManager.Instance.GetActiveScreen(
			"DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
		localYesNoScreen.IsDeleteMail = true;
		localYesNoScreen.InitializeMailID(reward.MailID, 0);
		localYesNoScreen.InitializeMessage("Are you sure to delete this mail?", string.Empty);
		StartCoroutine(localYesNoScreen.DeleteMail());
	}

	/// <summary>
	/// Opens the obtain panel and copies over the reward kind only for gold, gem and companion;
	/// other kinds leave the panel's own value.
	/// </summary>
	public void OnClaimButtonClick(MailReward reward)
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

		UnityEngine.Debug.Log("OnClaimButtonClick()");
		UIScreenManager.Instance.Show("ObtainMailPanel", string.Empty, -1);

		ObtainScreenMail localObtainScreen = UIScreenManager.Instance.GetActiveScreen("ObtainMailPanel") as ObtainScreenMail;

		if (reward.RewardTypeEnum == MailReward.RewardType.GOLD)
		{
			localObtainScreen.RewardTypeEnum = ObtainScreenMail.RewardType.GOLD;
		}
		else if (reward.RewardTypeEnum == MailReward.RewardType.GEM)
		{
			localObtainScreen.RewardTypeEnum = ObtainScreenMail.RewardType.GEM;
		}
		else if (reward.RewardTypeEnum == MailReward.RewardType.COMPANION)
		{
			localObtainScreen.RewardTypeEnum = ObtainScreenMail.RewardType.COMPANION;
		}
		localObtainScreen.InitializeIcon();
		localObtainScreen.InitializeMessage(reward.Amount);
	}
	/// <summary>
	/// Steps back one page and redraws the open tab; from page 0 the step is undone via prevChunk.
	/// The label shows the page 1-based.
	/// </summary>
	public void onPrevButtonClick()
	{
		prevChunk = currentChunk;
		currentChunk--;

		if (currentChunk >= 0)
		{
			if (bIsItemTabOpen)
			{
				SetMailInfoV2(mailTab, mailItemList);
			}
			else if (bIsGoldTabOpen)
			{
				SetMailInfoV2(mailTab, mailGoldList);
			}
			else
			{
				SetMailInfoV2(mailTab, mailMessageList);
			}
			StartCoroutine(RefreshWindow());
			navigationLabel.GetComponent<Text>().text = (currentChunk + 1).ToString();
		}
		else
		{
			currentChunk = prevChunk;
		}

	}

	/// <summary>
	/// Steps forward one page up to maxChunk; e.g. with maxChunk 2 a press on page 2 is reverted.
	/// Redraws and scrolls to top on success.
	/// </summary>
	public void onNextButtonClick()
	{
		prevChunk = currentChunk;
		currentChunk++;
		if (currentChunk <= maxChunk)
		{
			if (bIsItemTabOpen)
			{
				SetMailInfoV2(mailTab, mailItemList);
			}
			else if (bIsGoldTabOpen)
			{
				SetMailInfoV2(mailTab, mailGoldList);
			}
			else
			{
				SetMailInfoV2(mailTab, mailMessageList);
			}
			StartCoroutine(RefreshWindow());
			navigationLabel.GetComponent<Text>().text = (currentChunk + 1).ToString();
		}
		else
		{
			currentChunk = prevChunk;
		}

	}

	/// <summary>
	/// Checks the full flag of the inventory for each recognized reward code in turn; when the flag
	/// ends true, an error panel is shown and the mail is not opened.
	/// </summary>
	public void OnOpenButtonClick(MailReward reward)
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		//Item Logic
		//Item Types Companion:3,Item:4,Weapon:5,Equipment_Armor:6,Equipment_MagicMaterials:8,Material:7

		bool isEnoughInvSpace = false;

		foreach (string typeObject in reward.RewardTypesArray)
		{
			int nItemType = 0;

			if (int.TryParse(typeObject, out nItemType))
			{
				switch (nItemType)
				{
					case 3:
						isEnoughInvSpace = PetInventoryDataHandler.Instance.isInventoryFull;
						break;
					case 4:
						isEnoughInvSpace = InventoryDataHandler.Instance.isItemInventoryFull;
						break;
					case 5:
						isEnoughInvSpace = InventoryDataHandler.Instance.isWeaponInventoryFull;
						break;
					case 6:
						isEnoughInvSpace = InventoryDataHandler.Instance.isArmorInventoryFull;
						break;
					case 7:
						isEnoughInvSpace = InventoryDataHandler.Instance.isMaterialInventoryFull;
						break;
					case 8:
						isEnoughInvSpace = InventoryDataHandler.Instance.isAccessoryInventoryFull;
						break;
					case 11:
						isEnoughInvSpace = InventoryDataHandler.Instance.isItemInventoryFull;
						break;
				}
			}
		}
		if (isEnoughInvSpace)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen localErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			localErrorScreen.InitializeMessage("Inventory slots are full!");
			return;
		}
		StartCoroutine(OpenMail(reward));
	}

	/// <summary>
	/// Waits on the server open call, run on CoroutineHandler rather than on this screen.
	/// </summary>
	public IEnumerator OpenMail(int char_mailID, int mail_type)
	{
		yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Mail.OpenMail(char_mailID, mail_type));
	}
	/// <summary>
	/// Claim-all: does nothing with no gold or item mail, stops at the first reward code whose
	/// inventory reports full, otherwise starts the server claim and clears the inventory
	/// first-load flags so the next inventory load fetches fresh data.
	/// </summary>
	public void OnClaimAllButton()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		bool isEnoughInvSpace = false;

		if (mailGoldList.Count + mailItemList.Count == 0)
		{
			return;
		}

		foreach (Mail mail in mailItemList)
		{
			string[] mailInfoDataType = mail.mailRewardType.Split('+');
			foreach (string typeObject in mailInfoDataType)
			{
				int nItemType = 0;

				if (int.TryParse(typeObject, out nItemType))
				{
					switch (nItemType)
					{
						case 3:
							isEnoughInvSpace = PetInventoryDataHandler.Instance.isInventoryFull;
							break;
						case 4:
							isEnoughInvSpace = InventoryDataHandler.Instance.isItemInventoryFull;
							break;
						case 5:
							isEnoughInvSpace = InventoryDataHandler.Instance.isWeaponInventoryFull;
							break;
						case 6:
							isEnoughInvSpace = InventoryDataHandler.Instance.isArmorInventoryFull;
							break;
						case 7:
							isEnoughInvSpace = InventoryDataHandler.Instance.isMaterialInventoryFull;
							break;
						case 8:
							isEnoughInvSpace = InventoryDataHandler.Instance.isAccessoryInventoryFull;
							break;
						case 11:
							isEnoughInvSpace = InventoryDataHandler.Instance.isItemInventoryFull;
							break;
					}

					if (isEnoughInvSpace)
					{
						UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
						DynamicErrorScreen localErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
						localErrorScreen.InitializeMessage("Inventory slots are full!");
						return;
					}
				}
			}
		}

		CoroutineHandler.Instance.StartCoroutine(ServerFunction.Mail.AllMailReceive());
		InventoryAllFirstLoadTrue();
	}

	public IEnumerator AllMail()
	{
		yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Mail.AllMailReceive());
	}

	/// <summary>
	/// Applies new gold and gem totals to the labels and GameInformation, refreshes the lobby HUD,
	/// then lists gold mails followed by item mails in the claim panel before ClearMail resets the
	/// page.
	/// </summary>
	public void allMail(int gold, int gem)
	{
		playerGoldValueLabel.text = gold.ToString();
		playerGemValueLabel.text = gem.ToString();
		GameInformation.PlayerGold = gold;
		GameInformation.PlayerGem = gem;

		LobbyHUDScreen localLobbyScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		// Assumes the lobby HUD screen is active; a null result would throw here.
		localLobbyScreen.InitializePlayerInfoHUD();

		//Show Mail Claim
		UIScreenManager.Instance.Show("MailClaimScrollPanel", string.Empty, -1);
		MailClaimScreen localMailClaimScreen = UIScreenManager.Instance.GetActiveScreen("MailClaimScrollPanel") as MailClaimScreen;
		List<Mail> mails = new List<Mail>();
		mails.AddRange(mailGoldList);
		mails.AddRange(mailItemList);

		localMailClaimScreen.RewardsScrollPanelInitialize(mails);

		ClearMail();
	}

	/// <summary>
	/// Starts one open request per mail without waiting for any of them and marks each read locally
	/// right away.
	/// </summary>
	public void OpenAllMail(List<Mail> mailData)
	{
		for (int i = 0; i < mailData.Count; i++)
		{
			StartCoroutine(ServerFunction.Mail.OpenMail(mailData[i].mailID, mailData[i].mailType));
			mailData[i].mailState = 1;
		}
	}

	/// <summary>
	/// Opens an unread mail and waits for the server, marks it read in the slot and in mailsArray,
	/// updates the unread counter, then claims its reward; already read mail goes straight to the
	/// claim.
	/// </summary>
	public IEnumerator OpenMail(MailReward reward)
	{
		if (reward.MailState == 0)
		{
			yield return StartCoroutine(ServerFunction.Mail.OpenMail(reward.MailID, reward.MailType));
			reward.MailState = 1;
			mailsArray[reward.MailInnerIndex].mailState = 1;
		}

		CheckForOpenedMail();
		yield return StartCoroutine(ClaimMailReward(reward.MailID, reward.MailType, reward));
	}

	/// <summary>
	/// Same steps as OpenMail(reward) without waiting, so the open request and the claim are
	/// started together.
	/// </summary>
	public void ExecuteOpenMail(MailReward reward)
	{
		Debug.Log("reward.MailState : " + reward.MailState);
		if (reward.MailState == 0)
		{
			StartCoroutine(ServerFunction.Mail.OpenMail(reward.MailID, reward.MailType));
			reward.MailState = 1;
			mailsArray[reward.MailInnerIndex].mailState = 1;
		}

		CheckForOpenedMail();
		StartCoroutine(ClaimMailReward(reward.MailID, reward.MailType, reward));
	}

	private IEnumerator ClaimMailReward(int mail_id, int mailType, MailReward reward)
	{
		yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Mail.MailReceive(mail_id, mailType, reward));
	}

	/// <summary>
	/// Counts entries with state 0 in mailsArray and sets GameInformation.MailCounter to 0 only
	/// when none remain; a non-zero count leaves the counter unchanged.
	/// </summary>
	public void CheckForOpenedMail()
	{
		int mailCount = 0;

		if (mailsArray == null)
			return;


		for (int i = 0; i < mailsArray.Length; i++)
		{
			if (mailsArray[i].mailState == 0)
				mailCount = mailCount + 1;

		}

		if (mailCount == 0)
		{
			GameInformation.MailCounter = 0;
		}
	}

	/// <summary>
	/// With a slot, true if any of its reward codes is 12, 13, 14 or 15; without one, the whole
	/// type string must equal one of those codes, so "12+1" returns false.
	/// </summary>
	public bool CheckForSummonTicketMail(Mail mail, MailReward reward = null)
	{
		if (reward != null)
		{
			if (Array.Exists(reward.RewardTypesArray, x => x.Equals("12")) || Array.Exists(reward.RewardTypesArray, x => x.Equals("13"))
				|| Array.Exists(reward.RewardTypesArray, x => x.Equals("14")) || Array.Exists(reward.RewardTypesArray, x => x.Equals("15")))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			if (mail.mailRewardType == "12" || mail.mailRewardType == "13" || mail.mailRewardType == "14" || mail.mailRewardType == "15")
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// The plus buttons act only when the lobby HUD is active; they hide the merchant and pass the
	/// click to the lobby handler.
	/// </summary>
	public void OnGoldPlusButtonClick()
	{
		LobbyHUDScreen localLobbyScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (localLobbyScreen != null)
		{
			HideMerchant();
			localLobbyScreen.OnGoldPlusButtonClick();
		}
	}

	public void OnGemPlusButtonClick()
	{
		LobbyHUDScreen localLobbyScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (localLobbyScreen != null)
		{
			HideMerchant();
			localLobbyScreen.OnGemPlusButtonClick();
		}
	}

	public void OnStaminaPlusButtonClick()
	{
		LobbyHUDScreen localLobbyScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (localLobbyScreen != null)
		{
			HideMerchant();
			localLobbyScreen.OnStaminaPlusButtonClick();
		}
	}

	public void OnMailButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
	}

	public void OnSettingsButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		UIScreenManager.Instance.Show("SettingsPanel", string.Empty, -1);
	}

	public void OnGoldTabButtonClick(Image image)
	{

	}

	public void OnGemTabButtonClick(Image image)
	{

	}

	public void OnCompanionTabButtonClick(Image image)
	{

	}

	public void OnConsumableTabButtonClick(Image image)
	{

	}

	public void OnAnnouncementTabButtonClick(Image image)
	{

	}
	#endregion

	#region OTHER_SERVER_CALLS
	/// <summary>
	/// Sets seven inventory first-load flags to false, so the next inventory loads that check them
	/// fetch again.
	/// </summary>
	public void InventoryAllFirstLoadTrue()
	{
		InventoryDataHandler.Instance.FirstLoadWeapon = false;
		InventoryDataHandler.Instance.FirstLoadArmor = false;
		InventoryDataHandler.Instance.FirstLoadAccessory = false;
		InventoryDataHandler.Instance.FirstLoadItem = false;
		InventoryDataHandler.Instance.FirstLoadMaterial = false;
		InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
		InventoryDataHandler.Instance.FirstLoadJewel = false;
	}
	#endregion

	#region MY METHODS
	private void SetAnnouncementMailUI()
	{
		ClaimAllButton.SetActive(false);
		DeleteAllMailButton.SetActive(true);
	}

	private void SetRewardMailUI()
	{
		ClaimAllButton.SetActive(true);
		DeleteAllMailButton.SetActive(false);
	}

	/// <summary>
	/// Clears all three tab flags; tab clicks call this before setting their own.
	/// </summary>
	private void resetTab()
	{
		bIsItemTabOpen = false;
		bIsGoldTabOpen = false;
		bisMessageTabOpen = false;
	}

	/// <summary>
	/// Greys all three tab buttons so the click handler can highlight just the chosen one.
	/// </summary>
	private void resetTabImage()
	{
		ItemButton.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",
			GameInformation.buttonBundleVersion, "mail button grey");
		GoldButton.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",
			GameInformation.buttonBundleVersion, "mail button grey");
		messageButton.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle",
			GameInformation.buttonBundleVersion, "mail button grey");
	}

	private void resetFontColor()
	{
		ItemButton.GetComponentInChildren<Text>().color = Color.gray;
		GoldButton.GetComponentInChildren<Text>().color = Color.gray;
		messageButton.GetComponentInChildren<Text>().color = Color.gray;
	}
	#endregion
}
