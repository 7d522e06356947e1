/*
 * Runs the accessory evolution panel, which promotes a fully upgraded accessory to the next grade.
 * A player puts an accessory in the slot through ItemSet, or through DeleySetting, which waits
 * until Start has reset the panel. Update keeps the gold cost label in step with the slotted
 * grade, and the evolve button opens a confirmation dialog. Evolut then runs one of two server
 * flows, chosen by ReadOnlyValue.LocalServer: a JSON reply (renew_Evolution) or a comma-separated
 * text reply (OLD_Evolution). On success both flows play EvolutingAnmation, rewrite the stored
 * AccessoryItem object in place, clear the slot, refresh currency labels and the inventory tab,
 * and show NoticeScreen. The instance flag evolut_ing and the static AnimLoading keep requests
 * from overlapping and block back navigation during the effect.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;


/// <summary>
/// Panel component built on AccessoryParent. It holds at most one slotted accessory in item_data,
/// and every flow reads and clears that one field.
/// </summary>
public class AccessoryEvolution : AccessoryParent
{
    public UnityEngine.UI.Image ItemImage;
	public UnityEngine.UI.Image NextItemImage;
	public UnityEngine.UI.Text RankText;
	public UnityEngine.UI.Text ItemUpgradeCountText;
	public UnityEngine.UI.Image ItemBackrgoundImage;
	/// <summary>
	/// Accessory now in the slot, or null when the slot is empty. The evolve coroutines read it
	/// again after each yield, so it has to stay the same while a request is running.
	/// </summary>
	private AccessoryItem item_data;
	
	[Header("NOTICE")]
	public GameObject NoticeScreen;
	public UnityEngine.UI.Image NoticeItemImage;
	public UnityEngine.UI.Image NoticeItemBackgroun;
	public UnityEngine.UI.Text NoticeContents;

	[Header("View")]
	public UnityEngine.UI.Text AccessoryTypeText;
	public UnityEngine.UI.Text GoldText;
	public SkeletonAnimation EvolutionAnim;
	public SkeletonAnimation SuccessEvolutionAnim;

	[Header("ExplanationText")]
	public Text ExplanationText;
	public Text ExplanationText_2;

	public Image SuccessBackgroundImage;
	/// <summary>
	/// Set to true only at the end of Start and set back to false in OnBack. DeleySetting polls it
	/// before it fills the slot.
	/// </summary>
	bool InitStart;
	/// <summary>
	/// Cached loading screen. OLD_Evolution shows a new loading panel while polling only when this
	/// is null, and both flows close whatever loading panel is active after the reply.
	/// </summary>
	LoadingWindowScreen loadingWindow;
	/// <summary>
	/// Set to false when the evolution effect starts and to true when its timed waits finish.
	/// </summary>
	bool AnimationEnd;
	/// <summary>
	/// Static, so it is shared by every instance of this panel. It is true during the timed part of
	/// EvolutingAnmation, which makes a second animation call and OnBack return at once.
	/// </summary>
	public static bool AnimLoading;

	private void Start()
	{
		// Localizes the first explanation line, then wraps a fixed phrase in a red color tag. The
		// Replace only matches when the localized output contains that exact phrase; in other
		// languages the text stays uncolored.
		string strTemp = Localization.Localize("Upgrade Ornaments that have reached their maximum (max) can be evolution.").Replace("강화 최대치(max)", "<color=#FF0000FF>강화 최대치(max)</color>");
		// Adds a line break after a second fixed phrase, under the same exact-match rule as the
		// coloring above.
		strTemp = strTemp.Replace("도달한 장신구는 ", "도달한 장신구는\n");
		ExplanationText.text = strTemp;
		// Second explanation line, with its own fixed phrase colored red when that phrase appears
		// in the localized text.
		ExplanationText_2.text = Localization.Localize("(However, you can get a unit grade promotion two a month.)").Replace("월 2회", "<color=#FF0000FF>월 2회</color>");
		// Places the panel at a fixed local position (-317, -36, -200) each time Start runs.
		GetComponent<RectTransform>().localPosition = new Vector3(-317f, -36f, -200f);
		// Treats child index 1 as the back button, so reordering this object's children changes
		// which transform gets positioned.
		SettingLocation.BackButtonlocation(transform.GetChild(1).GetComponent<RectTransform>());


		// Starts with an empty slot. Setting the color to clear hides the Image, and clearing the
		// sprite drops any previous icon.
		ItemBackrgoundImage.color = Color.clear;
		ItemBackrgoundImage.sprite = null;
		ItemUpgradeCountText.text = string.Empty;
		ItemImage.sprite = null;
		ItemImage.color = Color.clear;
		NoticeScreen.SetActive(false);
		AccessoryTypeText.gameObject.SetActive(false);
		InventoryUpdate();
		// Clears the Spine animation name and hides the effect object, so nothing plays until
		// EvolutingAnmation turns it on.
		EvolutionAnim.AnimationName = null;
		EvolutionAnim.gameObject.SetActive(false);
		AnimationEnd = false;
		AnimLoading = false;
		evolut_ing = false;
		// Set last, so that a waiting DeleySetting fills the slot only after every reset above has
		// run. Filling it earlier would let Start wipe the new slot.
		InitStart = true;

	}


	private void Update()
	{

		// Runs every frame. An empty slot, or an item with no name, clears the cost label.
		if (item_data != null && !string.IsNullOrEmpty(item_data.ItemName))
		{
			// Applies the selected state to the slotted item's InventoryID again on every frame
			// while the slot is filled.
			SelectItemUpdate(item_data.InventoryID);

			// Fixed gold cost by current grade, formatted with thousands separators: Normal shows
			// "50,000", Rare "1,000,000" and Unique "3,000,000". Legendary and any other grade
			// fall to the default case and show nothing, which matches the evolve button refusing
			// Legendary.
			switch (item_data.Grade)
			{
				case AccessoryItem.AccessoryGrade.Normal:
					GoldText.text = 50000.ToString("###,###");
					break;
				case AccessoryItem.AccessoryGrade.Rare:
					GoldText.text = 1000000.ToString("###,###");
					break;
				case AccessoryItem.AccessoryGrade.Unique:
					GoldText.text = 3000000.ToString("###,###");
					break;
				default:
					GoldText.text = string.Empty;
					break;
			}

		}
		else
		{
			GoldText.text = string.Empty;
		}
	}

	/// <summary>
	/// Fills the slot with an accessory. It rejects items below their upgrade cap, treats a second
	/// tap on the same item as removal, and otherwise sets the icon, background, level text, type
	/// label and next-grade label, then marks the item selected.
	/// </summary>
	public void ItemSet(AccessoryItem item)
	{
		// A cap of 0 is treated as unset and is filled in on the passed object itself: Normal 5,
		// Rare 10, Unique 15, Legendary 20. A grade outside these four keeps 0.
		if (item.itemMaxUpgradeLevel == 0)
		{
			switch (item.Grade)
			{
				case AccessoryItem.AccessoryGrade.Normal:
					item.itemMaxUpgradeLevel = 5;
					break;
				case AccessoryItem.AccessoryGrade.Rare:
					item.itemMaxUpgradeLevel = 10;
					break;
				case AccessoryItem.AccessoryGrade.Unique:
					item.itemMaxUpgradeLevel = 15;
					break;
				case AccessoryItem.AccessoryGrade.Legendary:
					item.itemMaxUpgradeLevel = 20;
					break;
			}
		}

		// Only accessories at or above their cap can evolve. For example, a Rare item at level 7
		// with cap 10 shows the error and returns, leaving the slot as it was.
		if (item.ItemUpgradeLevel < item.itemMaxUpgradeLevel)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			errorScreen.InitializeRichMessage("Upgrade is not Max.");
			return;
		}

		// An occupied slot is cleared through BackEvent first. If the same InventoryID is passed
		// again, the slot stays empty, so tapping a slotted item toggles it off. A different item
		// replaces the old one.
		if (item_data != null)
		{
			BackEvent();
			if (item.InventoryID == item_data.InventoryID)
			{
				item_data = null;
				return;
			}
			else
			{
				item_data = null;
			}
		}

		ItemImage.color = Color.white;
		// Icon sprite is looked up by the item's name in the item asset bundle.
		ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, item.ItemName);


        if (item_data != null && item_data.Status == AccessoryItem.ItemStatus.SELECT)
		{
			item_data.Status = AccessoryItem.ItemStatus.EMPTY;
		}




		ItemBackrgoundImage.color = Color.white;

		string imageName = string.Empty;

		// Background frame name follows the current grade.
		switch (item.Grade)
		{
			case AccessoryItem.AccessoryGrade.Normal:
				imageName = "Normal";
				break;
			case AccessoryItem.AccessoryGrade.Rare:
				imageName = "Rare";
				break;
			case AccessoryItem.AccessoryGrade.Unique:
				imageName = "Unique";
				break;
		}

		ItemBackrgoundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, imageName);

		// Level label shows the localized "max" at or above the cap and "+N" for levels above 1.
		// Level 1 or below shows nothing.
		if (item.ItemUpgradeLevel >= item.itemMaxUpgradeLevel)
		{
			ItemUpgradeCountText.text = Localization.Localize("max");
		}
		else if (item.ItemUpgradeLevel > 1)
		{
			ItemUpgradeCountText.text = string.Format("+{0}", item.ItemUpgradeLevel);
		}
		else
		{
			ItemUpgradeCountText.text = string.Empty;
		}

		// Assigned only after the checks pass, so a rejected item never becomes item_data.
		item_data = item;

		// The type label is shown only for AccessoryType values of 3 and above.
		if (item_data.AccessoryType >= 3)
		{
			AccessoryTypeText.gameObject.SetActive(true);
		}
		else
		{
			AccessoryTypeText.gameObject.SetActive(false);
		}

		// Shows the grade the item will reach and its color: Normal becomes a white "Rare", Rare a
		// yellow "Unique", Unique a red "Legendary". Legendary also shows "Legendary" in red.
		switch (item.Grade)
		{
			case AccessoryItem.AccessoryGrade.Normal:
				RankText.text = Localization.Localize("Rare");
				RankText.color = Color.white;
				break;
			case AccessoryItem.AccessoryGrade.Rare:
				RankText.text = Localization.Localize("Unique");
				RankText.color = Color.yellow;
				break;
			case AccessoryItem.AccessoryGrade.Unique:
				RankText.text = Localization.Localize("Legendary");
				RankText.color = Color.red;
				break;
			case AccessoryItem.AccessoryGrade.Legendary:
				RankText.text = Localization.Localize("Legendary");
				RankText.color = Color.red;
				break;
		}

		// Marks the newly slotted item as selected, using its InventoryID.
		if (item_data != null && !string.IsNullOrEmpty(item_data.ItemName))
		{
			SelectItemUpdate(item_data.InventoryID);
		}

	}

	/// <summary>
	/// Coroutine for callers that may hand over an item before Start has run. It yields one frame
	/// at a time while InitStart is false, so it waits without end if that flag is never set, and
	/// then calls ItemSet.
	/// </summary>
	public IEnumerator DeleySetting(AccessoryItem slot)
	{
		while (!InitStart)
		{
			yield return null;
		}
		ItemSet(slot);
	}


	/// <summary>
	/// Evolve button handler. It checks the slot, then only opens a confirmation dialog; the
	/// confirmation screen is flagged with IsEvolution, and the request itself starts only through
	/// Evolut.
	/// </summary>
	public void OnEvolutionButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false);

		// An empty slot or a null name shows the register message. An empty name string passes
		// this check.
		if (item_data == null || item_data.ItemName == null)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			errorScreen.InitializeMessage("Register equipment.");
			return;
		}
		else if (item_data.Grade == AccessoryItem.AccessoryGrade.Legendary)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			errorScreen.InitializeMessage("Legendary ornaments can not be upgraded.");
			return;
		}

		UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
		DynamicYesNoConfirmationScreen confirmScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;

		confirmScreen.IsEvolution = true;
		string contents = Localization.Localize("Do you want to evolve the 0 item?");
		// Replaces every "0" character in the localized template with the localized item name, so
		// a translation that contains other zeros would have those replaced as well.
		contents = contents.Replace("0", Localization.Localize(item_data.ItemName));
		confirmScreen.MessageLabel.text = contents;



	}

	/// <summary>
	/// Tapping the slot empties it: BackEvent clears the visuals and selection, and the reference
	/// is then dropped.
	/// </summary>
	public void OnItemSlotClick()
	{
		if (item_data != null)
		{
			BackEvent();
			item_data = null;
		}
	}

	/* 진화(강화) 시작시 애니메이션에 대한 설정 */
	public IEnumerator EvolutingAnmation()
	{
		string imageName = string.Empty;

		// Static guard. If any instance is already animating, this call ends at once without
		// touching the visuals.
		if (AnimLoading == true)
			yield break;

		switch (item_data.Grade)
		{
			case AccessoryItem.AccessoryGrade.Normal:
				imageName = "Normal";
				break;
			case AccessoryItem.AccessoryGrade.Rare:
				imageName = "Rare";
				break;
			case AccessoryItem.AccessoryGrade.Unique:
				imageName = "Unique";
				break;
		}

		// Success backdrop sprite uses the pre-evolution grade name.
		SuccessBackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, imageName);
		AnimLoading = true;
		/* 애니메이션 코드 */
		AnimationEnd = false;
		// The name is cleared and one frame passes before the effect name is set, so the later
		// assignment is a real change and the animation starts from the beginning even when it ran
		// before.
		EvolutionAnim.AnimationName = null;
		yield return null;
		EvolutionAnim.gameObject.SetActive(true);

		// Change animation on the first track.
		EvolutionAnim.AnimationName = "effect animation";

		// Raises the effect's renderer to sorting order 3 so it draws in that layer.
		EvolutionAnim.GetComponent<MeshRenderer>().sortingOrder = 3;
		yield return new WaitForSeconds(0.5f);
		SoundManager.Instance.PlaySFX("EvolutionSound", false);
		yield return new WaitForSeconds(1.0f);

		AnimationEnd = true;
		// Releasing the static flag here unblocks OnBack and later animation calls.
		AnimLoading = false;
	}

	/// <summary>
	/// Per-instance guard that is true while a request is in progress. Every exit path of both
	/// flows resets it, and Evolut_ing exposes it read-only.
	/// </summary>
	bool evolut_ing;
	public bool Evolut_ing { get { return evolut_ing; } }


	/// <summary>
	/// Entry point for the evolution request. It yields until the chosen flow finishes, so a caller
	/// waiting on it resumes after the notice is shown or an error has been handled.
	/// </summary>
	public IEnumerator Evolut()
	{
            if( ReadOnlyValue.LocalServer )
                yield return StartCoroutine(renew_Evolution());
            else
                yield return StartCoroutine(OLD_Evolution());
     }

    /* 악세서리 승급 요청 */
    IEnumerator renew_Evolution()
    {
        // A second call during a request returns without sending anything.
        if (evolut_ing)
            yield break;


        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
            evolut_ing = true;

            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            
            string Blacksmith_Url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/renew_GetAdvancementAccessory.php";
            WWWForm Blacksmith_From = new WWWForm();

            // The JSON flow identifies the player by uuid and the target accessory by InventoryID
            // and AccessoryType.
            Blacksmith_From.AddField("uuid", GameInformation.UserUniqueID);
            Blacksmith_From.AddField("targetid", item_data.InventoryID);
            Blacksmith_From.AddField("accessory_type", item_data.AccessoryType);


            WWWUtility wwwUtility = new WWWUtility();
            string ErrorString = "";
            SimpleJSON.JSONNode node = null;

            {
                // CreateWWW calls back with the response text, which is parsed as JSON. The
                // retCode under AdvancementAccessory is turned into an error string by
                // wwwUtility.ErrorString. The callback returns the exception when parsing fails,
                // after clearing evolut_ing, and returns null on success.
                yield return StartCoroutine(wwwUtility.CreateWWW(Blacksmith_Url, Blacksmith_From,
                    (EchoData) =>
                    {
                        try
                        {
                            node = SimpleJSON.JSON.Parse(EchoData);
                            int retCode = node["AdvancementAccessory"]["retCode"].AsInt;
                            ErrorString = wwwUtility.ErrorString(retCode);
                        }
                        catch (System.Exception ex)
                        {
                            evolut_ing = false;
                            return ex;
                        }
                        return null;
                    },false,true));
            }



            // The loading panel is closed after the reply, before any error or result is shown.
            loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindow != null)
                loadingWindow.OnBack();


            // A non-empty error string shows it as a rich message and releases the guard. Nothing
            // on the item is changed in that case.
            if (!string.IsNullOrEmpty(ErrorString))
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeRichMessage(ErrorString);
                evolut_ing = false;
                yield break;
            }


            // The effect plays before the result is applied, so the slot and item data change only
            // after about 1.5 s.
            yield return StartCoroutine(EvolutingAnmation());

            // Gold comes straight from the server reply rather than being subtracted locally.
            GameInformation.PlayerGold = node["AdvancementAccessory"]["Gold"].AsInt;
            NoticeItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion,
                node["AdvancementAccessory"]["ItemName"].ToString());

            AccessoryItem.AccessoryGrade NextGrade = AccessoryItem.AccessoryGrade.None;

            // The next grade is one step up from the current grade, and the notice background uses
            // that grade's frame. Legendary maps to itself.
            switch (item_data.Grade)
            {
                case AccessoryItem.AccessoryGrade.Normal:
                    NextGrade = AccessoryItem.AccessoryGrade.Rare;
                    NoticeItemBackgroun.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Rare");
                    break;
                case AccessoryItem.AccessoryGrade.Rare:
                    NextGrade = AccessoryItem.AccessoryGrade.Unique;
                    NoticeItemBackgroun.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Unique");
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    NextGrade = AccessoryItem.AccessoryGrade.Legendary;
                    NoticeItemBackgroun.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Legendary");
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    NextGrade = AccessoryItem.AccessoryGrade.Legendary;
                    NoticeItemBackgroun.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Legendary");
                    break;
            }

            string Before = string.Empty;
            string After = string.Empty;
            string _First_Color = string.Empty;
            string _Second_Color = string.Empty;

            // Color tags for the notice. The first colors the old grade and the second the new
            // one, so Normal to Rare becomes "<color=#00FFFFFF>[Normal]</color>" followed by
            // "<color=#F1FF00FF>[Rare]</color>", with the grade names localized.
            switch (item_data.Grade)
            {
                case AccessoryItem.AccessoryGrade.Normal:
                    _First_Color = "<color=#00FFFFFF>";
                    _Second_Color = "<color=#F1FF00FF>";
                    break;
                case AccessoryItem.AccessoryGrade.Rare:
                    _First_Color = "<color=#F1FF00FF>";
                    _Second_Color = "<color=#F100FFFF>";
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    _First_Color = "<color=#F100FFFF>";
                    _Second_Color = "<color=#FF0000FF>";
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    _First_Color = "<color=#FF0000FF>";
                    _Second_Color = "<color=#FF0000FF>";
                    break;
            }

            Before = _First_Color + "[" + Localization.Localize(item_data.Grade.ToString()) + "]</color>";
            After = _Second_Color + "[" + Localization.Localize(NextGrade.ToString()) + "]</color>";

            // Looks up the stored accessory by InventoryID in the inventory list. If it is not
            // there, EquipmentAccessory searches the player's equipped slots and then the
            // companion's slots.
            AccessoryItem newOptionData = InventoryDataHandler.Instance.AccessoryItemsSlot.Find(x => x.InventoryID == item_data.InventoryID);

            if (newOptionData == null)
            {
                newOptionData = EquipmentAccessory();
            }

            if (newOptionData != null)
            {
                SimpleJSON.JSONNode itemoption = node["AdvancementAccessory"];

                // Passes each old main and sub option to AccessoryBonuses with false, using a
                // fresh GameStatsInfo.
                GameStatsInfo stat = new GameStatsInfo();
                stat.AccessoryBonuses(newOptionData.MainOption.OptionKinds, newOptionData.MainOption.Value, false);
                for (int i = 0; i < newOptionData.SubOptions.Length; i++)
                {
                    stat.AccessoryBonuses(newOptionData.SubOptions[i].OptionKinds, newOptionData.SubOptions[i].Value, false);
                }

                // Fields are overwritten on the existing object, so every list or slot holding
                // this same reference sees the evolved data.
                newOptionData.AccessoryType = itemoption["Accessory_Type"].AsInt;
                newOptionData.ItemName = itemoption["ItemName"].ToString();
                newOptionData.ItemId = itemoption["ItemID"].AsInt;
                // The server rank is offset by one from the enum: a Rank of 1 is stored as enum
                // value 2.
                newOptionData.Grade = (AccessoryItem.AccessoryGrade)(itemoption["Rank"].AsInt + 1);
                newOptionData.UpgradeTryCount = itemoption["Option_Count"].AsInt;
                // The sub-option array is rebuilt at the server's count and filled by the loop
                // below. Its length comes only from SubOption_Count.
                newOptionData.SubOptions = new AccessoryItem.AccessoryOption[itemoption["SubOption_Count"].AsInt];
                newOptionData.MainOption = new AccessoryItem.AccessoryOption(itemoption["MainOption_Type"].AsInt, itemoption["MainOption_Amount"].AsInt, itemoption["Accessory_Type"].AsInt, true);
                // Level and experience restart at zero, so the evolved item is upgraded again from
                // the start up to its new cap.
                newOptionData.ItemUpgradeLevel = 0;
                newOptionData.ItemUpgradeExp = 0;

                // New cap by target grade, matching the defaults ItemSet fills in: Rare 10, Unique
                // 15, Legendary 20.
                switch (NextGrade)
                {
                    case AccessoryItem.AccessoryGrade.Rare:
                        newOptionData.itemMaxUpgradeLevel = 10;
                        break;
                    case AccessoryItem.AccessoryGrade.Unique:
                        newOptionData.itemMaxUpgradeLevel = 15;
                        break;
                    case AccessoryItem.AccessoryGrade.Legendary:
                        newOptionData.itemMaxUpgradeLevel = 20;
                        break;
                }


                for (int i = 0; i < newOptionData.SubOptions.Length; i++)
                {
                    // Sub-option keys are numbered from 1. For example, a SubOption_Count of 3
                    // reads Option1_Type and Option1_Amount through Option3_Type and
                    // Option3_Amount.
                    string OpCountType = string.Format("Option{0}_Type", i + 1);
                    string OpMulti = string.Format("Option{0}_Amount", i + 1);
                    newOptionData.SubOptions[i] = new AccessoryItem.AccessoryOption(itemoption[OpCountType].AsInt, itemoption[OpMulti].AsInt, itemoption["Accessory_Type"].AsInt, false);
                }

            }


            // Rich text must be on for the color tags in Before and After to render instead of
            // showing as raw text.
            NoticeContents.supportRichText = true;
            NoticeContents.text = string.Format(Localization.Localize("Item {0} has been promoted to grade {1}."), Before, After);
            // Unselects the item while its InventoryID is still reachable; item_data is dropped
            // just below.
            SelectItemUnUpdate(item_data.InventoryID);
            ItemImage.sprite = null;
            if (item_data != null)
            {
                if (item_data.Status == AccessoryItem.ItemStatus.SELECT)
                {
                    item_data.Status = AccessoryItem.ItemStatus.EMPTY;
                }
                item_data = null;
            }

            ItemBackrgoundImage.sprite = null;
            ItemBackrgoundImage.color = Color.clear;
            ItemImage.sprite = null;
            ItemImage.color = Color.clear;
            ItemUpgradeCountText.text = string.Empty;
            AccessoryTypeText.gameObject.SetActive(false);

            // Gold changed, so the HUD and back-panel currency labels are refreshed if those
            // screens are active.
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
            if (lobbyHUDScreen != null)
            {
                lobbyHUDScreen.InitializeHUDLabels();
            }
            if (backScreen != null)
            {
                backScreen.InitializePlayerCurrency();
            }

            InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

            EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

            // When the equipment panel is not open, the Image on the inventory screen's first
            // child is disabled.
            if (equipmentScreen == null)
            {
                inventorySystemScreen.transform.GetChild(0).GetComponent<Image>().enabled = false;
            }

            // Cleared before the accessory tab is rebuilt by InitializeAccessoryTab.
            InventoryDataHandler.Instance.FirstLoadAccessory = false;

            StartCoroutine(inventorySystemScreen.InitializeAccessoryTab());
            SoundManager.Instance.PlaySFX("SuccessTing", false);
            // The result notice appears only after data, labels and the inventory refresh have
            // started.
            NoticeScreen.SetActive(true);

            evolut_ing = false;

        }


    }





    /* 악세서리 승급 요청 */
    IEnumerator OLD_Evolution()
    {
        if (evolut_ing)
            yield break;


        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
            evolut_ing = true;

            string passcode = timerLoadingScreen.key_val;
            // The request code is GameInformation.Md5Sum of the player number, the character value
            // and the loading-screen key, joined in that order, and is sent as "codec".
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string Evolut_Url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/GetAdvancementAccessory.php";

            WWWForm Accessory_From = new WWWForm();
            Accessory_From.AddField("idnum", GameInformation.UserIDRandNumber);
            Accessory_From.AddField("chargen", GameInformation.CharacterPlayer);
            Accessory_From.AddField("codec", code);
            Accessory_From.AddField("targetid", item_data.InventoryID);
            Accessory_From.AddField("accessory_type", item_data.AccessoryType);


            WWW wwwMaterial = new WWW(Evolut_Url, Accessory_From);
            yield return wwwMaterial.Get;


            // Polls until the request completes, opening and caching a loading panel the first
            // time it is needed.
            while (!wwwMaterial.isDone)
            {
                if (loadingWindow == null)
                {
                    UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
                    loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                }
                yield return wwwMaterial;
            }

            // On a network error, ErrorStart(10f) is called when ErrorTimer.Get.IsDone is false.
            // The guard is then cleared so the recursive Evolut call can run, and that call picks
            // a flow again and resends. The retry repeats for as long as errors continue.
            if (wwwMaterial.error != null)
            {
                if (!ErrorTimer.Get.IsDone)
                    ErrorTimer.Get.ErrorStart(10f);

                evolut_ing = false;
                yield return StartCoroutine(Evolut());
                yield break;
            }
            else
            {
                // A successful reply calls ErrorStop when ErrorTimer.Get.IsDone is true.
                if (ErrorTimer.Get.IsDone)
                    ErrorTimer.Get.ErrorStop();
            }

            loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindow != null)
                loadingWindow.OnBack();


            // Whole-reply tokens: "fail", "0", "1" and "-1" each map to an error message. "fail"
            // and "0" return at once. "1" and "-1" fall through to the guard reset at the end.
            if (wwwMaterial.text == "fail")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage("You have already used all of the upgrades.");
                evolut_ing = false;
                yield break;
            }
            else if (wwwMaterial.text == "0")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeRichMessage("The accessory Upgrade Level is not MAX.");
                evolut_ing = false;
                yield break;
            }
            else if (wwwMaterial.text == "1")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage("Insufficient gold.");
            }
            else if (wwwMaterial.text == "-1")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage("Server Connect Error");
            }
            else
            {

                yield return StartCoroutine(EvolutingAnmation());

                // A reply of exactly "<br />" is reported as E_0004, but only after the effect has
                // played.
                bool NullError = wwwMaterial.text.Equals("<br />");
                // Payload layout used below and by OLD_EquipmentAccessory: type, name, id, rank,
                // try count, sub-option count, main type, main amount, then type/amount pairs,
                // with gold as the last field. With two sub-options that is fields 0–7, pairs at
                // 8–11 and gold at 12.
                string[] datas = wwwMaterial.text.Split(',');
                string newAccessoryName = datas.Length > 1 ? datas[1] : string.Empty;
                if (NullError == true)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen errorScreen = null;
                    errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    errorScreen.InitializeMessage("ErrorCode : E_0004");

                    evolut_ing = false;
                    yield break;
                }

                NoticeItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, newAccessoryName);

                AccessoryItem.AccessoryGrade NextGrade = AccessoryItem.AccessoryGrade.None;

                switch (item_data.Grade)
                {
                    case AccessoryItem.AccessoryGrade.Normal:
                        NextGrade = AccessoryItem.AccessoryGrade.Rare;
                        NoticeItemBackgroun.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Rare");
                        break;
                    case AccessoryItem.AccessoryGrade.Rare:
                        NextGrade = AccessoryItem.AccessoryGrade.Unique;
                        NoticeItemBackgroun.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Unique");
                        break;
                    case AccessoryItem.AccessoryGrade.Unique:
                        NextGrade = AccessoryItem.AccessoryGrade.Legendary;
                        NoticeItemBackgroun.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Legendary");
                        break;
                    case AccessoryItem.AccessoryGrade.Legendary:
                        NextGrade = AccessoryItem.AccessoryGrade.Legendary;
                        NoticeItemBackgroun.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Legendary");
                        break;
                }


                string _First_Color = "";
                string _Second_Color = "";

                string Before = string.Empty;
                string After = string.Empty;

                switch (item_data.Grade)
                {
                    case AccessoryItem.AccessoryGrade.Normal:
                        _First_Color = "<color=#00FFFFFF>";
                        _Second_Color = "<color=#F1FF00FF>";
                        break;
                    case AccessoryItem.AccessoryGrade.Rare:
                        _First_Color = "<color=#F1FF00FF>";
                        _Second_Color = "<color=#F100FFFF>";
                        break;
                    case AccessoryItem.AccessoryGrade.Unique:
                        _First_Color = "<color=#F100FFFF>";
                        _Second_Color = "<color=#FF0000FF>";
                        break;
                    case AccessoryItem.AccessoryGrade.Legendary:
                        _First_Color = "<color=#FF0000FF>";
                        _Second_Color = "<color=#FF0000FF>";
                        break;
                }

                Before = _First_Color + "[" + Localization.Localize(item_data.Grade.ToString()) + "]</color>";
                After = _Second_Color + "[" + Localization.Localize(NextGrade.ToString()) + "]</color>";

                // When the item is found in the inventory list, this flow leaves its fields
                // unchanged. Only an equipped copy is rewritten from datas, through
                // OLD_EquipmentAccessory.
                AccessoryItem newOptionData = InventoryDataHandler.Instance.AccessoryItemsSlot.Find(x => x.InventoryID == item_data.InventoryID);

                if (newOptionData == null)
                {
                    OLD_EquipmentAccessory(datas, NextGrade);
                }

                NoticeContents.supportRichText = true;
                NoticeContents.text = string.Format(Localization.Localize("Item {0} has been promoted to grade {1}."), Before, After);
                SelectItemUnUpdate(item_data.InventoryID);
                ItemImage.sprite = null;
                if (item_data != null)
                {
                    if (item_data.Status == AccessoryItem.ItemStatus.SELECT)
                    {
                        item_data.Status = AccessoryItem.ItemStatus.EMPTY;
                    }
                    item_data = null;
                }

                ItemBackrgoundImage.sprite = null;
                ItemBackrgoundImage.color = Color.clear;
                ItemImage.sprite = null;
                ItemImage.color = Color.clear;
                ItemUpgradeCountText.text = string.Empty;
                AccessoryTypeText.gameObject.SetActive(false);

                // Gold is parsed from the last comma field, so int.Parse throws if that field is
                // not an integer.
                GameInformation.PlayerGold = int.Parse(wwwMaterial.text.Split(',')[wwwMaterial.text.Split(',').Length - 1]);
                LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
                if (lobbyHUDScreen != null)
                {
                    lobbyHUDScreen.InitializeHUDLabels();
                }
                if (backScreen != null)
                {
                    backScreen.InitializePlayerCurrency();
                }

                InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

                EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

                if (equipmentScreen == null)
                {
                    inventorySystemScreen.transform.GetChild(0).GetComponent<Image>().enabled = false;
                }

                InventoryDataHandler.Instance.FirstLoadAccessory = false;

                StartCoroutine(inventorySystemScreen.InitializeAccessoryTab());
                SoundManager.Instance.PlaySFX("SuccessTing", false);
                NoticeScreen.SetActive(true);

            }

            // Reached after success and after the "1" and "-1" replies, which have no early return
            // of their own.
            evolut_ing = false;
        }

    }

    /// <summary>
    /// Closes the panel. It is ignored while the static animation flag is set, and otherwise clears
    /// the slot before deciding where to return.
    /// </summary>
    public override void OnBack()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false);


        if (AnimLoading == true)
            return;

        BackEvent();
        item_data = null;

        // When the equipment panel is open, control passes to ConvenienceEvolutionBack and returns
        // early, so base.OnBack is not called and InitStart stays true.
        if (UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") != null)
        {
            ConvenienceEvolutionBack();
            return;
        }

        CompanionDetailScreen companionDetail = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;

        // Returning to a companion's detail view shows its spawner again and refreshes its
        // accessories through ChangeAccessory.
        if (companionDetail != null)
        {
            companionDetail.PetSpawner.gameObject.SetActive(true);
            companionDetail.ChangeAccessory();
        }

        EquipmentScreen equipmentDetail = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        if(equipmentDetail != null)
        {
            equipmentDetail.SpawnPlayer.gameObject.SetActive(true);
        }

        // Cleared so that a later DeleySetting waits until Start sets it again.
        InitStart = false;

        base.OnBack();

        // After the base close, the blacksmith panel is switched from its main menu to its
        // accessory menu.
        BlacksmithScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;
        blacksmithScreen.mainMenu.SetActive(false);
        blacksmithScreen.accessoryMenu.SetActive(true);
    }

	/// <summary>
	/// Clears the slot visuals and the list selection, and releases the item's status. It leaves
	/// item_data set; every caller clears or replaces it afterwards.
	/// </summary>
	private void BackEvent()
	{
		AccessoryTypeText.gameObject.SetActive(false);

		if (item_data != null && !string.IsNullOrEmpty(item_data.ItemName))
		{
			SelectItemUnUpdate(item_data.InventoryID);
		}
		ItemBackrgoundImage.sprite = null;
		ItemBackrgoundImage.color = Color.clear;
		ItemImage.sprite = null;
		ItemImage.color = Color.clear;
		ItemUpgradeCountText.text = string.Empty;
		// Equipped items keep the EQUIPPED status. Any other status, including SELECT, is reset to
		// EMPTY.
		if (item_data != null && item_data.Status != AccessoryItem.ItemStatus.EQUIPPED)
		{
			item_data.Status = AccessoryItem.ItemStatus.EMPTY;
		}
	}

    /// <summary>
    /// Finds the equipped copy of the slotted item and overwrites it from the comma fields of the
    /// old reply. The fields are read by fixed index, as laid out where the reply is split.
    /// </summary>
    void OLD_EquipmentAccessory(string[] datas, AccessoryItem.AccessoryGrade NextGrade)
    {
        AccessoryItem EquipmentAccessoryItem = null;

        // A player slot matches when both ItemId and AccessoryType equal the slotted item's
        // values. Necklace is checked first, then ring 1, then ring 2.
        if (EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.ItemId == item_data.ItemId && EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.AccessoryType == item_data.AccessoryType)
        {
            EquipmentAccessoryItem = EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData;
        }
        else if (EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.ItemId == item_data.ItemId && EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.AccessoryType == item_data.AccessoryType)
        {
            EquipmentAccessoryItem = EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data;
        }
        else if (EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.ItemId == item_data.ItemId && EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.AccessoryType == item_data.AccessoryType)
        {
            EquipmentAccessoryItem = EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data;
        }
        else
        {
            CompanionDetailScreen companionDetail = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;

            // Falls back to the companion shown in the detail panel, finding its inventory slot by
            // pet itemID and slot index. Companion slots are matched on ItemId only.
            PetInventorySlot newPetodata = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData.itemID == companionDetail.PetDetailSlot.PetItemData.itemID && x.SlotIndex == companionDetail.PetDetailSlot.SlotIndex);
            if ((newPetodata.AmuletData != null && newPetodata.AmuletData.ItemId == item_data.ItemId) || (newPetodata.PetItemData.AmuletData != null && newPetodata.PetItemData.AmuletData.ItemId == item_data.ItemId))
            {
                // Whichever of the slot's copy or PetItemData's copy matches is assigned to the
                // other, so both point to the same object before it is rewritten.
                if (newPetodata.AmuletData != null && newPetodata.AmuletData.ItemId == item_data.ItemId)
                {
                    EquipmentAccessoryItem = newPetodata.AmuletData;
                    newPetodata.PetItemData.AmuletData = EquipmentAccessoryItem;
                }
                else
                {
                    EquipmentAccessoryItem = newPetodata.PetItemData.AmuletData;
                    newPetodata.AmuletData = EquipmentAccessoryItem;
                }
            }
            else if ((newPetodata.Ring1Data != null && newPetodata.Ring1Data.ItemId == item_data.ItemId) || (newPetodata.PetItemData.Ring1Data != null && newPetodata.PetItemData.Ring1Data.ItemId == item_data.ItemId))
            {
                if (newPetodata.Ring1Data != null && newPetodata.Ring1Data.ItemId == item_data.ItemId)
                {
                    EquipmentAccessoryItem = newPetodata.Ring1Data;
                    newPetodata.PetItemData.Ring1Data = EquipmentAccessoryItem;
                }
                else
                {
                    EquipmentAccessoryItem = newPetodata.PetItemData.Ring1Data;
                    newPetodata.Ring1Data = EquipmentAccessoryItem;
                }
            }
            else if ((newPetodata.Ring2Data != null && newPetodata.Ring2Data.ItemId == item_data.ItemId) || (newPetodata.PetItemData.Ring2Data != null && newPetodata.PetItemData.Ring2Data.ItemId == item_data.ItemId))
            {
                if (newPetodata.Ring2Data != null && newPetodata.Ring2Data.ItemId == item_data.ItemId)
                {
                    EquipmentAccessoryItem = newPetodata.Ring2Data;
                    newPetodata.PetItemData.Ring2Data = EquipmentAccessoryItem;
                }
                else
                {
                    EquipmentAccessoryItem = newPetodata.PetItemData.Ring2Data;
                    newPetodata.Ring2Data = EquipmentAccessoryItem;
                }
            }
        }

        if (EquipmentAccessoryItem != null)
        {
            GameStatsInfo stat = new GameStatsInfo();
            stat.AccessoryBonuses(EquipmentAccessoryItem.MainOption.OptionKinds, EquipmentAccessoryItem.MainOption.Value, false);
            for (int i = 0; i < EquipmentAccessoryItem.SubOptions.Length; i++)
            {
                stat.AccessoryBonuses(EquipmentAccessoryItem.SubOptions[i].OptionKinds, EquipmentAccessoryItem.SubOptions[i].Value, false);
            }

            EquipmentAccessoryItem.AccessoryType = int.Parse(datas[0]);
            EquipmentAccessoryItem.ItemName = datas[1];
            EquipmentAccessoryItem.ItemId = int.Parse(datas[2]);
            // The rank field is offset by one, as in the JSON flow: rank 0 is stored as enum value
            // 1.
            EquipmentAccessoryItem.Grade = (AccessoryItem.AccessoryGrade)(int.Parse(datas[3]) + 1);
            EquipmentAccessoryItem.UpgradeTryCount = int.Parse(datas[4]);
            EquipmentAccessoryItem.SubOptions = new AccessoryItem.AccessoryOption[int.Parse(datas[5])];
            EquipmentAccessoryItem.MainOption = new AccessoryItem.AccessoryOption(int.Parse(datas[6]), int.Parse(datas[7]), int.Parse(datas[0]), true);
            EquipmentAccessoryItem.ItemUpgradeLevel = 0;
            EquipmentAccessoryItem.ItemUpgradeExp = 0;

            switch (NextGrade)
            {
                case AccessoryItem.AccessoryGrade.Rare:
                    EquipmentAccessoryItem.itemMaxUpgradeLevel = 10;
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    EquipmentAccessoryItem.itemMaxUpgradeLevel = 15;
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    EquipmentAccessoryItem.itemMaxUpgradeLevel = 20;
                    break;
            }

            // Sub-option pairs start right after the main option fields. For i = 0 it reads fields
            // 8 and 9, for i = 1 fields 10 and 11, and so on, two fields per option.
            int dataIndex = 8;
            for (int i = 0; i < EquipmentAccessoryItem.SubOptions.Length; i++)
            {
                EquipmentAccessoryItem.SubOptions[i] = new AccessoryItem.AccessoryOption(int.Parse(datas[dataIndex]), int.Parse(datas[dataIndex + 1]), int.Parse(datas[0]), false);
                dataIndex += 2;
            }
        }
    }

	/// <summary>
	/// Same lookup as OLD_EquipmentAccessory, but it returns the matching object, or null when
	/// nothing matches, so the JSON flow can apply its own rewrite.
	/// </summary>
	AccessoryItem EquipmentAccessory()
	{
		AccessoryItem EquipmentAccessoryItem = null;

		// Player slots are checked in the order necklace, ring 1, ring 2, each requiring both
		// ItemId and AccessoryType to match.
		if (EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.ItemId == item_data.ItemId && EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.AccessoryType == item_data.AccessoryType)
		{
			EquipmentAccessoryItem = EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData;
		}
		else if (EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.ItemId == item_data.ItemId && EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.AccessoryType == item_data.AccessoryType)
		{
			EquipmentAccessoryItem = EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data;
		}
		else if (EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.ItemId == item_data.ItemId && EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.AccessoryType == item_data.AccessoryType)
		{
			EquipmentAccessoryItem = EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data;
		}
		else
		{
			CompanionDetailScreen companionDetail = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;

			// The companion search uses the detail panel's pet and slot index and matches on
			// ItemId only.
			PetInventorySlot newPetodata = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData.itemID == companionDetail.PetDetailSlot.PetItemData.itemID && x.SlotIndex == companionDetail.PetDetailSlot.SlotIndex);
			if ((newPetodata.AmuletData != null && newPetodata.AmuletData.ItemId == item_data.ItemId) || (newPetodata.PetItemData.AmuletData != null && newPetodata.PetItemData.AmuletData.ItemId == item_data.ItemId))
			{
				// The matching copy is assigned to the other holder, so both slot and pet data
				// hold the same reference and the caller's in-place rewrite reaches both.
				if (newPetodata.AmuletData != null && newPetodata.AmuletData.ItemId == item_data.ItemId)
				{
					EquipmentAccessoryItem = newPetodata.AmuletData;
					newPetodata.PetItemData.AmuletData = EquipmentAccessoryItem;
				}
				else
				{
					EquipmentAccessoryItem = newPetodata.PetItemData.AmuletData;
					newPetodata.AmuletData = EquipmentAccessoryItem;
				}
			}
			else if ((newPetodata.Ring1Data != null && newPetodata.Ring1Data.ItemId == item_data.ItemId) || (newPetodata.PetItemData.Ring1Data != null && newPetodata.PetItemData.Ring1Data.ItemId == item_data.ItemId))
			{
				if (newPetodata.Ring1Data != null && newPetodata.Ring1Data.ItemId == item_data.ItemId)
				{
					EquipmentAccessoryItem = newPetodata.Ring1Data;
					newPetodata.PetItemData.Ring1Data = EquipmentAccessoryItem;
				}
				else
				{
					EquipmentAccessoryItem = newPetodata.PetItemData.Ring1Data;
					newPetodata.Ring1Data = EquipmentAccessoryItem;
				}
			}
			else if ((newPetodata.Ring2Data != null && newPetodata.Ring2Data.ItemId == item_data.ItemId) || (newPetodata.PetItemData.Ring2Data != null && newPetodata.PetItemData.Ring2Data.ItemId == item_data.ItemId))
			{
				if (newPetodata.Ring2Data != null && newPetodata.Ring2Data.ItemId == item_data.ItemId)
				{
					EquipmentAccessoryItem = newPetodata.Ring2Data;
					newPetodata.PetItemData.Ring2Data = EquipmentAccessoryItem;
				}
				else
				{
					EquipmentAccessoryItem = newPetodata.PetItemData.Ring2Data;
					newPetodata.Ring2Data = EquipmentAccessoryItem;
				}
			}
		}

		return EquipmentAccessoryItem;
	}

	/// <summary>
	/// Return path used when the equipment panel is open. It brings the equipment screen's spawn
	/// back and force-hides this evolution panel.
	/// </summary>
	public void ConvenienceEvolutionBack()
	{
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		equipmentScreen.ShowSpawn();
		UIScreenManager.Instance.ForceHide("BlacksmithAccessoryEvolution");
	}

	/// <summary>
	/// The hardware back button runs the base handler first and then OnBack, so OnBack's animation
	/// guard and early returns still apply.
	/// </summary>
	public override void OnBackButtonRun()
	{
		base.OnBackButtonRun();
		OnBack();
	}

}
