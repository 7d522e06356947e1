/*
 * Drives the crafting panel where life fragments are spent on evolution stones. Show runs Init,
 * which builds the request hash kept in code, and then Life_Data, which fetches fragment and stone
 * counts from the server and passes them to SetDataToSlotUI to fill each slot's text, slider and
 * colour. Crafting checks inventory space and the fragment threshold for purCode, then starts
 * Craft, which posts the request and, on a success or failure reply, plays the Spine result
 * animation. AnimationProcessing and OnAnimationBackgroundButtonClick share
 * isAlreadyPressAnimationBackground so SuccessFailedDelay runs once per craft, after which data is
 * reloaded and the effect objects are hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

using Spine.Unity;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class CraftingScreen : ActiveScreen
{
    [SerializeField]
    private SkeletonAnimation successFailed;

    [SerializeField]
    private CraftingSlot[] craftingSlots;

    [SerializeField]
    private Text[] craftingSlotTitles;

    [SerializeField]
    private Text[] craftingSlotStoneNums;

    [SerializeField]
    private Text craftingScreenTitle;

    [SerializeField]
    private Text craftingLifeFragmentContent;


    [SerializeField]
    private Image rand_stone_icon;

    [SerializeField]
    private GameObject noticeScreen;
    [SerializeField]
    private Text noticeScreenLabel;
    [SerializeField]
    private Image noticeScreenStoneImage;

    /// <summary>
    /// Reassigned in Start to child 0 of successFailed's parent, so the inspector value is replaced
    /// at runtime.
    /// </summary>
    [SerializeField]
    private SkeletonAnimation skeletonAnimation;

	/// <summary>
	/// MD5 hash built in Init and sent as "codec" by Craft and by the non-local branch of
	/// Life_Data, so Init must run before either.
	/// </summary>
	private string code;

    /// <summary>
    /// Fragments needed for a class-specific stone; compared in SetCraftingSlot and Crafting.
    /// </summary>
    private int req_lifeFrag_evo = 200;
    /// <summary>
    /// Fragments needed when purCode is "r" and for the "Random Evolution Stone" slot.
    /// </summary>
    private int req_lifeFrag_evo_rand = 80;

    /// <summary>
    /// Set by Craft to "Success" or "Failed" and read by SuccessFailedDelay to pick the closing
    /// animation.
    /// </summary>
    private string successFailedName;

    /// <summary>
    /// Guard so the result sequence closes once per craft: reset to false in Craft, set true by the
    /// first OnAnimationBackgroundButtonClick, whether that comes from a tap or from
    /// AnimationProcessing.
    /// </summary>
    private bool isAlreadyPressAnimationBackground = false;

    // Use this for initialization
    private void Start()
    {
        // Child 0 of the effect's parent is the same object SuccessFailedDelay later switches on
        // for the success glow.
        skeletonAnimation = successFailed.transform.parent.GetChild(0).GetComponent<SkeletonAnimation>();

        // Each object is switched on and straight off, so it has been active once and ends hidden
        // whatever its state in the scene.
        successFailed.transform.parent.gameObject.SetActive(true);
        successFailed.transform.parent.gameObject.SetActive(false);

        successFailed.gameObject.SetActive(true);
        successFailed.gameObject.SetActive(false);
    }

    public override void Show()
    {
        // Init must come before Life_Data because the non-local request sends code, which Init
        // computes.
        base.Show();
        Init();

        StartCoroutine(Life_Data());
    }

    private void Init()
    {
        // Gives the panel its own Canvas with overrideSorting and sortingOrder 3, so it draws
        // above canvases with a lower order and, with the GraphicRaycaster, still receives clicks.
        this.gameObject.AddComponent<Canvas>();
        this.gameObject.AddComponent<GraphicRaycaster>();
        this.gameObject.GetComponent<Canvas>().overrideSorting = true;
        this.gameObject.GetComponent<Canvas>().sortingOrder = 3;

        // The same inputs always give the same hash; it changes only when the user id, character
        // or key_val changes.
        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);

        rand_stone_icon.color = Color.gray;

        // Each title's current text is used as the localization key and is replaced by its
        // localized form.
        for(int i = 0; i < craftingSlotTitles.Length; i++)
        {
            craftingSlotTitles[i].text = Localization.Localize(craftingSlotTitles[i].text);
        }

        craftingScreenTitle.text = Localization.Localize(craftingScreenTitle.text);
        craftingLifeFragmentContent.text = Localization.Localize("Crafting_LifeFragment_Content");
    }

    /// <summary>
    /// Hides the panel directly through the screen manager, with no sound and no restoring of other
    /// screens.
    /// </summary>
    public override void OnBack()
    {
        UIScreenManager.Instance.ForceHide("CraftingPanel");
    }

    public void OnBackButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // Screens opened beneath this panel get their animations and player model back only if
        // they are currently active; otherwise the matching step is skipped.
        CollectionScreen collectionScreen = UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen;
        if(collectionScreen != null)
        {
            collectionScreen.EnableCompanion();
            collectionScreen.EnableBgAnimation();	
            collectionScreen.EnableSelectionAnim();	
        }

        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        if(equipmentScreen != null)
        {
            equipmentScreen.ShowPlayer();
        }
        OnBack();
    }

	/// <summary>
	/// Parallel arrays filled by Life_Data: Stone[i] is a stone name and Required[i] its required
	/// count, as strings.
	/// </summary>
	private string[] Stone;
	private string[] Required;

	/// <summary>
	/// All server values are kept as strings; Total_Current_LifeFrag must hold an integer because
	/// SetCraftingSlot and Crafting pass it to int.Parse.
	/// </summary>
	private string StonePurification_Level;
	private string Total_LifeFrag;
	private string Total_Current_LifeFrag;
	private string Fragment_Required;
	private string Fighter_MasteryLevel;
	private string Mage_MasteryLevel;
	private string Tank_MasteryLevel;
	private string Support_MasteryLevel;
	private string Assassin_MasteryLevel;
	private string Archer_MasteryLevel;
	private string Fighter_EvoCount;
	private string Mage_EvoCount;
	private string Tank_EvoCount;
	private string Support_EvoCount;
	private string Assassin_EvoCount;
	private string Archer_EvoCount;

    /// <summary>
    /// Reads only the fields set by Life_Data, so it is called at the end of both branches there
    /// once all values are assigned.
    /// </summary>
    private void SetDataToSlotUI()
    {
        for(int i = 0; i < craftingSlots.Length; i++)
        {
            SetCraftingSlot(i);
        }

        SetTextStoneNums();
    }

    /// <summary>
    /// Fixed index layout: 0 current fragments, then Fighter, Archer, Mage, Tank, Support and
    /// Assassin counts, so the array needs at least seven entries in that order.
    /// </summary>
    private void SetTextStoneNums()
    {
        craftingSlotStoneNums[0].text = Total_Current_LifeFrag;
        craftingSlotStoneNums[1].text = Fighter_EvoCount;
        craftingSlotStoneNums[2].text = Archer_EvoCount;
        craftingSlotStoneNums[3].text = Mage_EvoCount;
        craftingSlotStoneNums[4].text = Tank_EvoCount;
        craftingSlotStoneNums[5].text = Support_EvoCount;
        craftingSlotStoneNums[6].text = Assassin_EvoCount;
    }

    private void SetCraftingSlot(int index)
    {
        string slotStoneName = craftingSlots[index].stoneName;

        // Matched on the exact stone name set on the slot; a name with no case leaves that slot's
        // text, slider and colour unchanged.
        switch(slotStoneName)
        {
			case "Fighter Evolution Stone"	: 
				// Example: with 150 current fragments the text reads "150 / 200", the slider gets
				// 150/200f = 0.75 and the text turns red because 200 > 150; at 200 or more it
				// turns white.
				craftingSlots[index].lifeFragment.text = Total_Current_LifeFrag + " / " + req_lifeFrag_evo;
				// The divisor is the literal 200f, not req_lifeFrag_evo, so changing that field
				// alone does not change the slider scale.
				craftingSlots[index].slider.value = int.Parse(Total_Current_LifeFrag)/200f;

				if(req_lifeFrag_evo > int.Parse(Total_Current_LifeFrag))
				{
					craftingSlots[index].lifeFragment.color = Color.red;
				}
				else
				{
					craftingSlots[index].lifeFragment.color = Color.white;
				}

			break;
			case "Archer Evolution Stone"		: 
				craftingSlots[index].lifeFragment.text = Total_Current_LifeFrag + " / " + req_lifeFrag_evo;
				craftingSlots[index].slider.value = int.Parse(Total_Current_LifeFrag)/200f;

				if(req_lifeFrag_evo > int.Parse(Total_Current_LifeFrag))
				{
					craftingSlots[index].lifeFragment.color = Color.red;
				}
				else
				{
					craftingSlots[index].lifeFragment.color = Color.white;
				}

			break;
			case "Tank Evolution Stone"		: 
				craftingSlots[index].lifeFragment.text = Total_Current_LifeFrag + " / " + req_lifeFrag_evo;
				craftingSlots[index].slider.value = int.Parse(Total_Current_LifeFrag)/200f;

				if(req_lifeFrag_evo > int.Parse(Total_Current_LifeFrag))
				{
					craftingSlots[index].lifeFragment.color = Color.red;
				}
				else
				{
					craftingSlots[index].lifeFragment.color = Color.white;
				}

			break;
			case "Mage Evolution Stone"		: 
				craftingSlots[index].lifeFragment.text = Total_Current_LifeFrag + " / " + req_lifeFrag_evo;
				craftingSlots[index].slider.value = int.Parse(Total_Current_LifeFrag)/200f;

				if(req_lifeFrag_evo > int.Parse(Total_Current_LifeFrag))
				{
					craftingSlots[index].lifeFragment.color = Color.red;
				}
				else
				{
					craftingSlots[index].lifeFragment.color = Color.white;
				}

			break;
			case "Assassin Evolution Stone"	: 
				craftingSlots[index].lifeFragment.text = Total_Current_LifeFrag + " / " + req_lifeFrag_evo;
				craftingSlots[index].slider.value = int.Parse(Total_Current_LifeFrag)/200f;

				if(req_lifeFrag_evo > int.Parse(Total_Current_LifeFrag))
				{
					craftingSlots[index].lifeFragment.color = Color.red;
				}
				else
				{
					craftingSlots[index].lifeFragment.color = Color.white;
				}

			break;
			case "Support Evolution Stone"	: 
				craftingSlots[index].lifeFragment.text = Total_Current_LifeFrag + " / " + req_lifeFrag_evo;
				craftingSlots[index].slider.value = int.Parse(Total_Current_LifeFrag)/200f;

				if(req_lifeFrag_evo > int.Parse(Total_Current_LifeFrag))
				{
					craftingSlots[index].lifeFragment.color = Color.red;
				}
				else
				{
					craftingSlots[index].lifeFragment.color = Color.white;
				}

			break;
			case "Random Evolution Stone"	: 
				// Example: with 150 fragments this reads "150 / 80" in white and the slider gets
				// 150/80f = 1.875, which the Slider clamps to its maximum.
				craftingSlots[index].lifeFragment.text = Total_Current_LifeFrag + " / " + req_lifeFrag_evo_rand;
				craftingSlots[index].slider.value = int.Parse(Total_Current_LifeFrag)/80f;

				if(req_lifeFrag_evo_rand > int.Parse(Total_Current_LifeFrag))
				{
					craftingSlots[index].lifeFragment.color = Color.red;
				}
				else
				{
					craftingSlots[index].lifeFragment.color = Color.white;
				}

			break;
		}
	}

	/// <summary>
	/// Does nothing at all when the material inventory is full; purCode must be set beforehand
	/// because Equals is called on it.
	/// </summary>
	public void Crafting()
	{
        if(!InventoryDataHandler.Instance.InventoryFullCheck(InventoryDataHandler.InventoryType.MATERIAL))
        {
            // "r" uses the random-stone threshold of 80; every other code uses 200. Example: 100
            // fragments pass for "r" but show the error panel for any other code.
            if(purCode.Equals("r"))
            {
                if(int.Parse(Total_Current_LifeFrag) < req_lifeFrag_evo_rand)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);

                    DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;

                    errorScreen.InitializeMessage(Localization.Localize("You don't have enough the life fragments"));
                    return;
                }
            }
            else
            {
                if(int.Parse(Total_Current_LifeFrag) < req_lifeFrag_evo)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);

                    DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;

                    errorScreen.InitializeMessage(Localization.Localize("You don't have enough the life fragments"));
                    return;
                }
            }

		    // Reached only when the threshold check passes; the server reply decides the outcome.
		    StartCoroutine(Craft());
        }
	}

    public string purCode {get; set;}

	/// <summary>
	/// Posts a craft request and turns the reply into a result animation; other methods depend on
	/// the order here: inventory reload, then AnimationProcessing, then the obtained-stone notice.
	/// </summary>
	public IEnumerator Craft()
	{
		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);

		string CraftEvoStone_Url = "https://www.belretor.example/DatabasePhp/LoadPlayerData_SP/Life_Fragment/Craft2.php";

		// Sends the user id, character, purCode and the hash from Init.
		WWWForm CraftEvoStone_Form = new WWWForm ();
		CraftEvoStone_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
		CraftEvoStone_Form.AddField ("chargen", GameInformation.CharacterPlayer);
        CraftEvoStone_Form.AddField ("purCode", purCode);
		CraftEvoStone_Form.AddField ("codec", code);

        WWW CraftEvoStone_post = new WWW(CraftEvoStone_Url, CraftEvoStone_Form);
        yield return CraftEvoStone_post[0];

		UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");

		// On a transport error the stone data is reloaded and the coroutine ends with no
		// animation.
		if(CraftEvoStone_post.error != null) 
		{
			yield return StartCoroutine(Life_Data());
            yield break;
		}

        // Re-arms the guard so exactly one closing sequence can run for this craft.
        isAlreadyPressAnimationBackground = false;

        // Replies "4", "0xData", "1", "-1" and "3" fall into empty branches, so the coroutine ends
        // with the loading panel hidden, no animation and no data reload; "2" plays the failure
        // sequence and any other text counts as success.
        if (CraftEvoStone_post.text == ("4"))
		{
		}
        else if(CraftEvoStone_post.text == "0xData")
        {

        }
        else if(CraftEvoStone_post.text == "1")
        {
        }
        else if(CraftEvoStone_post.text == "-1")
        {
        }
        else if (CraftEvoStone_post.text == ("3"))
        {
		}
        else if (CraftEvoStone_post.text == ("2")) //failed
		{
            successFailedName = "Failed";
            successFailed.transform.parent.gameObject.SetActive(true);
            successFailed.gameObject.SetActive(true);
            successFailed.timeScale = 1f;
            // One frame passes between activating the skeleton and setting its animation name.
            yield return null;
            SoundManager.Instance.PlaySFX("StoneCraftFail");
            successFailed.AnimationName = "Enhancement light effects";

            yield return StartCoroutine(AnimationProcessing());
        }
		else //success
		{
            successFailedName = "Success";
            successFailed.transform.parent.gameObject.SetActive(true);
            successFailed.gameObject.SetActive(true);
            successFailed.timeScale = 1f;
            yield return null;
            SoundManager.Instance.PlaySFX("StoneCraftSuccess");	
            successFailed.AnimationName = "Enhancement light effects";

            CompanionEvolveScreen companionEvolveScreen = UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel") as CompanionEvolveScreen;

            // Reuses an InventorySystemScreen on this object, adding one the first time, to reload
            // material data before the animation finishes.
            InventorySystemScreen inventorySystemScreen = this.gameObject.GetComponent<InventorySystemScreen>();
            if(inventorySystemScreen == null)
            {
                inventorySystemScreen = this.gameObject.AddComponent(typeof(InventorySystemScreen)) as InventorySystemScreen;
            }

            yield return StartCoroutine(inventorySystemScreen.LoadMaterialInventoryData(this , timerLoadingScreen.key_val));

            // Clears the material stone of the evolve panel only if that panel was active when the
            // reply arrived.
            if(companionEvolveScreen != null)
            {
                companionEvolveScreen.ResetMaterialStone();
            }

            yield return StartCoroutine(AnimationProcessing());

            // AnimationProcessing has already started SuccessFailedDelay without waiting for it,
            // so the notice appears while the closing animation is still playing.
            yield return StartCoroutine(ShowNoticeForObtainedStone(CraftEvoStone_post.text));
		}
	}

    /// <summary>
    /// Shows the obtained-stone notice for single-letter replies; the whole method runs within one
    /// frame.
    /// </summary>
    private IEnumerator ShowNoticeForObtainedStone(string value)
    {
        var noticeString = string.Empty;
        switch(value)
        {
            case "a": noticeString = "Fighter Evolution Stone"; break;
            case "b": noticeString = "Assassin Evolution Stone"; break;
            case "c": noticeString = "Tank Evolution Stone"; break;
            case "d": noticeString = "Archer Evolution Stone"; break;
            case "e": noticeString = "Mage Evolution Stone"; break;
            case "f": noticeString = "Support Evolution Stone"; break;
            // Any reply other than "a" to "f", such as a longer success text, ends here with no
            // notice shown.
            default: yield break;
        }
        // Korean puts the stone name before a fixed suffix; every other language uses the English
        // sentence with the localized name.
        if(Localization.instance.currentLanguage == "Korean")
        {
            noticeScreenLabel.text = Localization.Localize(noticeString) + "을 획득했습니다.";
        }
        else
        { 
            noticeScreenLabel.text = "You have obtained " + Localization.Localize(noticeString);
        }
        // The sprite is looked up in the icon bundle by the untranslated stone name.
        noticeScreenStoneImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, noticeString);
        noticeScreen.SetActive(true);
    }

    private IEnumerator AnimationProcessing()
    {
        // Waits the full length of the "Enhancement light effects" animation, read from the
        // skeleton data.
        yield return new WaitForSeconds(successFailed.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);

        // If the player has already tapped the background, SuccessFailedDelay is running and is
        // not started again.
        if(!isAlreadyPressAnimationBackground)
        {
            OnAnimationBackgroundButtonClick();
        }
    }

    /// <summary>
    /// Plays the closing animation for the result, then refreshes inventory and fragment data and
    /// hides every effect object.
    /// </summary>
    private IEnumerator SuccessFailedDelay()
    {
        if (successFailedName.Equals("Success"))
        {
            // Clearing the glow's animation and waiting a frame before setting "success glow"
            // makes the glow start again from its beginning.
            successFailed.transform.parent.GetChild(0).gameObject.SetActive(true);
            skeletonAnimation.AnimationName = null;
            skeletonAnimation.timeScale = 1f;
            yield return null;
            skeletonAnimation.AnimationName = "success glow";
            // Success plays at four times speed, failure at twice speed.
            successFailed.timeScale = 4f;
            yield return null;
            successFailed.AnimationName = "success";
           
        }
        else if (successFailedName.Equals("Failed"))
        {
            successFailed.timeScale = 2f;
            yield return null;
            successFailed.AnimationName = "failed";
        }

        // Fixed half-second pause before the effects are hidden, whatever the animation length.
        yield return new WaitForSeconds(0.5f);

        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		// Cleared before the materials tab is refreshed, and cleared even when the inventory panel
		// is not active.
		InventoryDataHandler.Instance.FirstLoadMaterial = false;
        if(inventorySystemScreen != null)
        {
            StartCoroutine(inventorySystemScreen.InitializeMaterialsTab(false, false));
        }

        // Started without waiting, so the effect objects are hidden while the reload request is
        // still running.
        StartCoroutine(Life_Data());
        successFailed.AnimationName = null;
        successFailed.transform.parent.GetChild(0).gameObject.SetActive(false);
        successFailed.gameObject.SetActive(false);
        successFailed.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Bound to the background tap and also called by AnimationProcessing; the flag lets only the
    /// first call through per craft.
    /// </summary>
    public void OnAnimationBackgroundButtonClick()
    {
        if(!isAlreadyPressAnimationBackground)
        {
            isAlreadyPressAnimationBackground = true;
        }
        else
        {
            return;
        }

        StartCoroutine(SuccessFailedDelay());
    }

    /// <summary>
    /// Loads fragment, mastery and stone counts and then updates the slots; on failure it starts
    /// itself again and waits for that run, so it ends only after a successful load or a reply it
    /// stops on.
    /// </summary>
    public IEnumerator Life_Data()
	{
        // Two server formats: the local branch reads JSON, the other a delimited text reply.
        if(ReadOnlyValue.LocalServer)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);

		    string LifeData_Url = "https://www.belretor.example/DatabasePhp/LoadPlayerData_SP/Life_Fragment/renew_Data2.php";

		    WWWForm LifeData_Form = new WWWForm ();
		    LifeData_Form.AddField ("uuid", GameInformation.UserUniqueID);
		    LifeData_Form.AddField ("chnum", GameInformation.Gender);
            WWW LifeData_post = new WWW(LifeData_Url, LifeData_Form);
            yield return LifeData_post[0];

		    if(LifeData_post.error != null) 
		    {
			    // The loading panel stays shown through retries because ForceHide runs only after
			    // a valid reply.
			    yield return StartCoroutine(Life_Data());
                yield break;
		    }

            JSONNode node = JSON.Parse(LifeData_post.text);
		    // A negative retCode inside "data2" is handled like a transport error and triggers
		    // another load.
		    if(node["data2"]["retCode"].AsInt < 0)
		    {
			    yield return StartCoroutine(Life_Data());
                yield break;
		    }

		    UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");

            {
                JSONNode lifeData = node["data2"];
                
                // AsInt turns each value into an integer before ToString, so
                // Total_Current_LifeFrag always parses in SetCraftingSlot.
                StonePurification_Level = lifeData["Stone_Purification_SkillLevel"].AsInt.ToString();
                Total_LifeFrag = lifeData["Total_LifeFragment_Count"].AsInt.ToString();
                Total_Current_LifeFrag = lifeData["CurrentFrag"].AsInt.ToString();
                Fragment_Required = lifeData["Fragment_Required"].AsInt.ToString();
                Fighter_MasteryLevel = lifeData["FighterEvoStone_CraftMastery_Level"].AsInt.ToString();
                Mage_MasteryLevel = lifeData["MageEvoStone_CraftMastery_Level"].AsInt.ToString();
                Tank_MasteryLevel = lifeData["TankEvoStone_CraftMastery_Level"].AsInt.ToString();
                Support_MasteryLevel = lifeData["SupportEvoStone_CraftMastery_Level"].AsInt.ToString();
                Assassin_MasteryLevel = lifeData["AssassinEvoStone_CraftMastery_Level"].AsInt.ToString();
                Archer_MasteryLevel = lifeData["ArcherEvoStone_CraftMastery_Level"].AsInt.ToString();
                Fighter_EvoCount = lifeData["FighterEvoStone_Count"].AsInt.ToString();
                Mage_EvoCount = lifeData["MageEvoStone_Count"].AsInt.ToString();
                Tank_EvoCount = lifeData["TankEvoStone_Count"].AsInt.ToString();
                Support_EvoCount = lifeData["SupportEvoStone_Count"].AsInt.ToString();
                Assassin_EvoCount = lifeData["AssassinEvoStone_Count"].AsInt.ToString();
                Archer_EvoCount = lifeData["ArcherEvoStone_Count"].AsInt.ToString();

                // Both arrays take their size from the "EvoStone_Data" array, keeping Stone and
                // Required index-aligned.
                Stone = new string[lifeData["EvoStone_Data"].Count];
                Required = new string[lifeData["EvoStone_Data"].Count];
		        for(int i = 0; i < Stone.Length; i++)
		        {
                    Stone[i] = lifeData["EvoStone_Data"][i]["Equipment_Name"].ToString();
                    Required[i] = lifeData["EvoStone_Data"][i]["Required_Count"].AsInt.ToString();
		        }
            }

            SetDataToSlotUI();
        }
        else
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);

		    string LifeData_Url = "https://www.belretor.example/DatabasePhp/LoadPlayerData_SP/Life_Fragment/Data2.php";

		    WWWForm LifeData_Form = new WWWForm ();
		    // Sends the user id, character and the Init hash, unlike the local branch, which sends
		    // the unique id and gender.
		    LifeData_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
		    LifeData_Form.AddField ("chargen", GameInformation.CharacterPlayer);
		    LifeData_Form.AddField ("codec", code);

            WWW LifeData_post = new WWW(LifeData_Url, LifeData_Form);
            yield return LifeData_post[0];

		    if(LifeData_post.error != null) 
		    {
			    yield return StartCoroutine(Life_Data());
                yield break;
		    }

		    UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");

		    // Replies "2" and "0xData" end the load without touching any field or the slots.
		    if (LifeData_post.text == ("2"))
		    {

                yield break;
            }
            else if (LifeData_post.text == ("0xData"))
            {
			    yield break;
            }
            else
            {
			    // Expected form: "@"-separated fields, then "+", then a comma list of names, "#"
			    // and a comma list of counts. Example: "5@300@150@...+A,B#2,3" gives Stone
			    // ["A","B"] and Required ["2","3"].
			    string[] editText = LifeData_post.text.Split(new char[]{'+'});

			    // Index 0 is purification level, 1 total fragments, 2 current fragments and 3
			    // fragments required; at least sixteen fields are needed for the indexes below.
			    string[] server_Data = editText[0].Split(new char[]{'@'});
			    string[] material_Data = editText[1].Split(new char[]{'#'});

			    Stone = material_Data[0].Split(new char[]{','});
			    Required = material_Data[1].Split(new char[]{','});

			    StonePurification_Level = server_Data[0];
			    Total_LifeFrag = server_Data[1];
			    Total_Current_LifeFrag = server_Data[2];
			    Fragment_Required = server_Data[3];

			    // Mastery levels sit at indexes 4 to 9 in the order Fighter, Mage, Tank, Support,
			    // Assassin, Archer.
			    Fighter_MasteryLevel = server_Data[4];
			    Mage_MasteryLevel = server_Data[5];
			    Tank_MasteryLevel = server_Data[6];
			    Support_MasteryLevel = server_Data[7];
			    Assassin_MasteryLevel = server_Data[8];
			    Archer_MasteryLevel = server_Data[9];

			    // Stone counts at 10 to 15 use the same class order as the mastery levels, not the
			    // slot order used in SetTextStoneNums.
			    Fighter_EvoCount = server_Data[10];
			    Mage_EvoCount = server_Data[11];
			    Tank_EvoCount = server_Data[12];
			    Support_EvoCount = server_Data[13];
			    Assassin_EvoCount = server_Data[14];
			    Archer_EvoCount = server_Data[15];
		    }

            // Reached only after a parsed reply, so the slots always show values from the same
            // response.
            SetDataToSlotUI();
        }
	}
}
