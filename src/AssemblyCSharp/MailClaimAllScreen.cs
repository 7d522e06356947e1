/*
 * Fills a set of reward slots from a list of Mail rewards, and can post the player's identity to
 * the server. AssemblyCSharp.MailClaimAllScreen is empty; MailClaimAllScreen1 does the work. Start
 * builds rewards for SetMailInfo, which shows one child of rewardContent per reward, hides the
 * rest and passes each slot's parts to LoadSpriteIconToContainerV2. That method picks the bundle
 * and sprite from the numeric reward type, fills the text and stars, and sets a category flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

namespace AssemblyCSharp
{
	public class MailClaimAllScreen 
	{
		public MailClaimAllScreen ()
		{
		}
	}
}

public class MailClaimAllScreen1 : ActiveScreen
{
	/// <summary>
	/// Parent of the reward slots. Each child needs children at indexes 0 (icon Image), 2 (value
	/// Text), 3 (Text) and 4 (star holder), and the child count caps how many rewards show.
	/// </summary>
	[SerializeField]
	private GameObject rewardContent;
	[SerializeField]
	private Scrollbar scrollBar;

	//------------------icon name constant string----------------------------
	public const string GOLD_ICON_STRING = "Gold";
	/// <summary>
	/// Sprite names for fixed icons: Gold for type 1, Gem for type 2, EXP Icon for type 7 and
	/// StaminaIcon for type 10.
	/// </summary>
	public const string GEM_ICON_STRING = "Gem";
	public const string COMPANION_ICON_STRING = "CompanionIcon";
	public const string EXP_ICON_STRING = "EXP Icon";
	public const string STAMINA_ICON_STRING = "StaminaIcon";
	public const string BASIC_HP_POTION_ICON_STRING = "BasicHPPotion";
	public const string BASIC_MP_POTION_ICON_STRING = "BasicMPPotion";

	//-----------------------------------------------------------------------
	
	//------------------Mail Icons String--------------------------------
	public const string MAIL_ICON_PATH_STRING = "NewUI/MailIcons/";
	public const string MAIL_REWARD_STRING = "Mail Rewards";
	public const string ANNOUNCEMENT_STRING = "Announcement";
	//-----------------------------------------------------------------------




	public bool isLoadWeapon = false;
	/// <summary>
	/// These flags and isLoadWeapon are set true by LoadSpriteIconToContainerV2 for each category
	/// it shows and are never cleared in this class, so after SetMailInfo they mark the categories
	/// seen at least once. Stamina also sets isLoadCurrencies.
	/// </summary>
	public bool isLoadArmor = false;
	public bool isLoadItem = false;
	public bool isLoadMaterial = false;
	public bool isLoadCompanion = false;
	public bool isLoadCurrencies = false;
	public bool isLoadExp = false;
	// Use this for initialization
	void Start () 
	{
		// Each Mail starts as zeros and empty strings, and only the five reward fields that
		// SetMailInfo reads are then set. The type must parse as an integer.
		Mail itemMail = new Mail(0,0,"","",0,"","","",0,"","","","",0,0);
		itemMail.mailRewardType = "2";
		itemMail.mailRewardValue = "1200";
		itemMail.mailRewardName = "GEM";
		itemMail.mailRewardReqLevel = "";
		itemMail.mailRewardStar = "";
		List<Mail> mailRewardList = new List<Mail>();
		mailRewardList.Add(itemMail);

		Mail armorMail = new Mail(0,0,"","",0,"","","",0,"","","","",0,0);
		armorMail.mailRewardType = "3";
		armorMail.mailRewardValue = "2";
		armorMail.mailRewardName = "Agni";
		armorMail.mailRewardReqLevel = "";
		// Type 3 takes the pet icon branch, which turns on five star children for this value, so
		// the slot's star holder needs at least five.
		armorMail.mailRewardStar = "5";
		mailRewardList.Add(armorMail);

		Mail materialMail = new Mail(0,0,"","",0,"","","",0,"","","","",0,0);
		materialMail.mailRewardType = "4";
		materialMail.mailRewardValue = "20";
		materialMail.mailRewardName = "Basic HP Potion";
		materialMail.mailRewardReqLevel = "";
		materialMail.mailRewardStar = "";
		mailRewardList.Add(materialMail);

		SetMailInfo(mailRewardList);

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void OnConfirmButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}

	//----------------------Coroutine-----------------------------------

	IEnumerator ClaimAllAvailableMail()
	{
		// codec is GameInformation.Md5Sum of the user id, the character number as text and
		// timerLoadingScreen.key_val, joined with no separator.
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string Claim_All_Mail_URL = "https://www.game-server.example/DatabasePhp/";
		WWWForm Claim_All_Mail_URL_Form = new WWWForm();
		Claim_All_Mail_URL_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		Claim_All_Mail_URL_Form.AddField("chargen", GameInformation.CharacterPlayer);
		Claim_All_Mail_URL_Form.AddField("codec", code);

		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
		
		WWW Claim_All_Mail_post = new WWW(Claim_All_Mail_URL, Claim_All_Mail_URL_Form);
		
		yield return Claim_All_Mail_post.Get;
		
		// On error it restarts itself after a pause and waits for the retry. Each retry calls Show
		// again for the loading panel.
		if (Claim_All_Mail_post.error != null) 
		{
			yield return new WaitForSeconds(3f);
			yield return StartCoroutine(ClaimAllAvailableMail());
		}
		else
		{
			// On success, the loading panel and ObtainPanel close after a one-second pause. The as
			// casts and null checks skip any panel that GetActiveScreen does not return, and the
			// response body is not read.
			yield return new WaitForSeconds(1f);
			LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if(loadingWindowScreen != null)
			{
				loadingWindowScreen.OnBack();
			}
			ObtainScreen obtainScreen  = UIScreenManager.Instance.GetActiveScreen("ObtainPanel") as ObtainScreen;
			if(obtainScreen != null)
			{
				obtainScreen.OnBack();
			}

		}
	}
	//------------------------------------------------------------------

	private void SetMailInfo(List<Mail> mailRewards)
	{
		// i <= Count-1 is the same as i < Count. With three rewards and five children, children 0
		// to 2 are filled and 3 and 4 are hidden; an empty list hides every child.
		for(int i = 0; i < rewardContent.transform.childCount; i++)
		{
			if(i <= mailRewards.Count-1)
			{
				
				rewardContent.transform.GetChild(i).gameObject.SetActive(true);
				rewardContent.transform.GetChild(i).GetChild(0).GetComponent<Image>();
				// int.Parse throws FormatException on an empty or non-numeric type. A type outside
				// 1 to 10 keeps the old icon, with its stars hidden.
				LoadSpriteIconToContainerV2(int.Parse(mailRewards[i].mailRewardType), rewardContent.transform.GetChild(i).GetChild(0).GetComponent<Image>(),
				                            mailRewards[i].mailRewardName, mailRewards[i].mailRewardValue, rewardContent.transform.GetChild(i).GetChild(2).GetComponent<Text>(),
				                            rewardContent.transform.GetChild(i).GetChild(3).GetComponent<Text>(), rewardContent.transform.GetChild(i).GetChild(4).gameObject,
				                            mailRewards[i].mailRewardReqLevel, mailRewards[i].mailRewardStar);
				// This overwrites what LoadSpriteIconToContainerV2 wrote: a type 4 reward of 20
				// becomes x20 there and 20 here. Types 7 to 10 get their text only from this line.
				rewardContent.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = mailRewards[i].mailRewardValue;
				
			}
			else
			{
				
				rewardContent.transform.GetChild(i).gameObject.SetActive(false);
			}
			
		}
	}

	/// <summary>
	/// Types 1 and 2 use fixed currency sprites. Types 3 to 6 look up rewardName in the pet, item,
	/// weapon or armor bundle, 7 and 10 use fixed icon sprites, and 8 and 9 look up rewardName in
	/// the material bundle. Only 1 to 6 write the text, with an x prefix from type 3 on.
	/// </summary>
	public void LoadSpriteIconToContainerV2(int rewardType, Image rewardIcon, string rewardName, string rewardValue, Text rewardValueContainer, Text rewardReqlevel, GameObject rewardStarObj, string rewardReqLevelValue, string rewardStar)
	{
		Debug.Log(rewardName);
		// Stars are cleared first so a reused slot keeps none from an earlier reward; only types
		// 3, 5 and 6 show any.
		for(int i = 0; i < rewardStarObj.transform.childCount;i++){
			rewardStarObj.transform.GetChild(i).gameObject.SetActive(false);
		}
		if(rewardType == 1)
		{ 
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.currencyBundleURL, GameInformation.currencyBundleVersion, GOLD_ICON_STRING);
			rewardValueContainer.GetComponent<Text>().text = rewardValue;
			isLoadCurrencies = true;
			rewardValueContainer.gameObject.SetActive(true);
		}
		else if(rewardType == 2)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.currencyBundleURL, GameInformation.currencyBundleVersion, GEM_ICON_STRING);
			rewardValueContainer.GetComponent<Text>().text = rewardValue;
			isLoadCurrencies = true;
			rewardValueContainer.gameObject.SetActive(true);
		}
		else if(rewardType == 3)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.petIconBundleURL, GameInformation.petIconBundleVersion, rewardName);
			rewardValueContainer.GetComponent<Text>().text = "x"+rewardValue;
			isLoadCompanion = true;

			// A star value of "5" turns on children 0 to 4. An empty star string throws
			// FormatException, and a count above the holder's child count fails in GetChild.
			for(int i = 0; i < int.Parse(rewardStar); i++){
				rewardStarObj.transform.GetChild(i).gameObject.SetActive(true);
			}

		}
		else if(rewardType == 4)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.itemItemBundleURL, GameInformation.itemItemBundleVersion, rewardName);
			rewardValueContainer.GetComponent<Text>().text = "x"+rewardValue;
			rewardValueContainer.gameObject.SetActive(true);
			isLoadItem = true;
		}
		else if(rewardType == 5)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.weaponBundleURL, GameInformation.weaponBundleVersion, rewardName);
			rewardValueContainer.GetComponent<Text>().text = "x"+rewardValue;
			isLoadWeapon = true;

			for(int i = 0; i < int.Parse(rewardStar); i++){
				rewardStarObj.transform.GetChild(i).gameObject.SetActive(true);
			}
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
			isLoadArmor = true;

			for(int i = 0; i < int.Parse(rewardStar); i++){
				rewardStarObj.transform.GetChild(i).gameObject.SetActive(true);
			}
		}
		else if(rewardType == 7)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.iconBundleURL, GameInformation.iconBundleVersion, EXP_ICON_STRING);
			isLoadExp = true;
			rewardValueContainer.gameObject.SetActive(true);
		}
		else if(rewardType == 8 || rewardType == 9)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.materialBundleURL, GameInformation.materialBundleVersion, rewardName);
			isLoadMaterial = true;
			rewardValueContainer.gameObject.SetActive(true);
		}
		else if(rewardType == 10)
		{
			rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.iconBundleURL, GameInformation.iconBundleVersion, STAMINA_ICON_STRING);
			isLoadCurrencies = true;
			rewardValueContainer.gameObject.SetActive(true);
		}
	}

	IEnumerator FadeWindow()
	{
		CanvasGroup cg = GetComponent<CanvasGroup>();
		StartCoroutine(DoFade(cg));
		yield return new WaitForSeconds(2f);
		OnBack();
	}
	IEnumerator DoFade(CanvasGroup cg)
	{
		while (cg.alpha > 0) 
		{
			// Alpha drops by half the frame time per step, so a fade from 1 lasts about two
			// seconds if each wait spans one frame. FadeWindow's two-second wait matches that.
			cg.alpha -= Time.deltaTime/2;
			yield return new WaitForSeconds (0.01f);
		}
		cg.interactable = false;
		yield return new WaitForSeconds (0.01f);
	}
}
