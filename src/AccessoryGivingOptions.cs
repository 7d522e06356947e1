/*
 * Runs a screen that rerolls the three sub-options of a Unique or Legendary accessory by spending
 * a matching option scroll and gold. ItemDataSetting selects the accessory, looks up its scroll in
 * the material inventory, and shows the current options and the price. OnEnrollment or
 * OnReclamation then start OptionLoad, which sends the request through renew_Option (JSON reply)
 * or OLD_Option (comma-separated reply), depending on ReadOnlyValue.LocalServer. Either path plays
 * OptionLoading's animation and waits on the static slider flag. It then shows the new options,
 * takes one scroll off the local count, recomputes the price and refreshes gold on the HUD.
 * Optioning blocks reselection, back navigation and a second request while one runs, and a
 * ScrollID of 0 means no usable scroll is held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AccessoryGivingOptions : AccessoryParent
{
    public bool GivingOptionsScroll = false;
    public bool ItemSelectComplete;

    /// <summary>
    /// The accessory now selected. It is set only for Unique or Legendary grades and is set back to
    /// null by RemoveOption. Update, OnBack and the request coroutines all read it, so it must be
    /// non-null while a request runs.
    /// </summary>
    public AccessoryItem ItemData;
    /// <summary>
    /// Read only by ScrollDataSetting, which takes the scroll ID from this field rather than from
    /// its argument.
    /// </summary>
    public MaterialItem ScrollItemData;
    public Image ItemImage;
    public Text ItemUpgradeCount;
    public Image ScrollImage;
    public Image ItemBackgroundImage;
    public GameObject OptionHelpBox;
    public Text GoldText;
    public Text UpgradeText;
    public Text ScrollText;
    public Text AccssoryTypeText;
    /// <summary>
    /// Three text lines that hold the accessory's sub-options. Every loop that fills them indexes 0
    /// to 2, so the array must hold at least three entries.
    /// </summary>
    public Text[] OptionContents = new Text[3];
    public SkeletonAnimation GivingOptionAnim;

    /// <summary>
    /// Each option line gets a bullet prefix. For example, a sub-option text "ATK +5" becomes "●
    /// ATK +5".
    /// </summary>
    readonly string ItemContentsFormat = "● {0}";
    /// <summary>
    /// Becomes true only at the end of Start and false again in OnBack. DeleySetting waits on it so
    /// that a selection is not wiped by Start's clearing of the texts.
    /// </summary>
    bool InitStart;
    /// <summary>
    /// Goes false when OptionLoading starts and true again about 2.2 seconds later (one frame, then
    /// 0.3 s, 1.4 s and 0.5 s). OnEnrollment and OnReclamation refuse to start while it is false.
    /// </summary>
    bool Loading = true;
    /// <summary>
    /// True only when the matching scroll was found in the material inventory. It decides whether
    /// the scroll icon is drawn white or with ReadOnlyValue.Outcolor.
    /// </summary>
    bool ItemOn;
    /// <summary>
    /// The material ID of the scroll a request will spend. A value of 0 is the "none usable" marker
    /// that OnReclamation and OptionLoad check before sending anything.
    /// </summary>
    int ScrollID;

    /// <summary>
    /// Kept between frames so that the polling loop in OLD_Option shows the loading window only
    /// once and can close it later.
    /// </summary>
    LoadingWindowScreen loadingWindowScreenCheck;
    /// <summary>
    /// Holds the last error panel shown by the request code, so OLD_Option can close it before
    /// handling a new reply.
    /// </summary>
    DynamicErrorScreen error;
    public Image LoadingSliderBar;
    public Image LoadingSliderBarBG;
    /// <summary>
    /// Busy flag for a request in flight. OptionLoad sets it, and every finishing branch of the
    /// request coroutines clears it. While it is true, OnBack and ItemDataSetting return at once.
    /// </summary>
    bool Optioning;

    public bool dasdsasadsad = true;

    /// <summary>
    /// This flag is static, so all instances share it. OptionLoading sets it false for the first
    /// 1.7 seconds of the effect, and the request coroutines wait on it before showing results.
    /// </summary>
    static bool slider = true;

    /// <summary>
    /// The back button runs the base handler first and then this class's own OnBack.
    /// </summary>
    public override void OnBackButtonRun()
    {
        base.OnBackButtonRun();
        OnBack();
    }


    private void Start()
    {
        // Places the panel at a fixed local position each time it starts.
        GetComponent<RectTransform>().localPosition = new Vector3(-316f, -36f, -200f);

        // Child 1 of this panel is handed to SettingLocation as the back button's rect.
        SettingLocation.BackButtonlocation(transform.GetChild(1).GetComponent<RectTransform>());

        OptionHelpBox.SetActive(false);

        UpgradeText.text = string.Empty;
        ScrollText.text = string.Empty;

        // InventoryUpdate runs once here and again on every frame in Update.
        InventoryUpdate();

        LoadingSliderBar.gameObject.SetActive(false);
        LoadingSliderBarBG.gameObject.SetActive(false);
        AccssoryTypeText.gameObject.SetActive(false);

        // Clearing the animation name before activating the object keeps the effect from playing
        // on open. OptionLoading sets the name to "animation" only when a request starts.
        GivingOptionAnim.AnimationName = null;
        GivingOptionAnim.gameObject.SetActive(true);

        Loading = true;
        Optioning = false;

        // This clears exactly three lines and turns on rich text, because option strings may carry
        // markup.
        for (var i = 0; i < 3; i++)
        {
            OptionContents[i].supportRichText = true;
            OptionContents[i].text = string.Empty;
        }

        ItemOn = false;
        // Set last, so DeleySetting only proceeds after every reset above has run.
        InitStart = true;
    }

    private void Update()
    {
        // This runs every frame so the inventory view follows changes made by requests. The
        // selected item is then marked again so its highlight survives the refresh.
        InventoryUpdate();

        if (ItemData != null)
        {
            if (!string.IsNullOrEmpty(ItemData.ItemName))
            {
                SelectItemUpdate(ItemData.InventoryID);
            }
        }
    }

    public override void OnBack()
    {
        // Leaving is refused while a request runs, because the coroutine still writes to ItemData
        // and to this screen's texts.
        if (Optioning) return;

        if (ItemData != null)
        {
            if (!string.IsNullOrEmpty(ItemData.ItemName))
            {
                // The selected slot's highlight is removed before the screen closes.
                SelectItemUnUpdate(ItemData.InventoryID);
            }
        }

        InventorySystemScreen.m_bMessagePopupWindow = false;

        // When the equipment panel is open, closing only restores that panel's spawn and
        // force-hides this screen. The lobby and blacksmith panels are not reopened.
        if (UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") != null)
        {
            ConvenienceOptionBack();
            return;
        }

        var equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        if (equipmentScreen != null)
        {
            equipmentScreen.SpawnPlayer.gameObject.SetActive(true);
        }

        // When this screen sits over the companion detail panel, that panel's pet model is shown
        // again and its accessory view refreshed. Otherwise this screen is deactivated and the
        // blacksmith flow is rebuilt, ending on its accessory menu.
        base.OnBack();

        var companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;

        if (companionDetailScreen != null)
        {
            companionDetailScreen.PetSpawner.gameObject.SetActive(true);
            companionDetailScreen.ChangeAccessory();
        }
        else
        {
            gameObject.transform.gameObject.SetActive(false);

            UIScreenManager.Instance.Show("LobbyHUDPanel");
            UIScreenManager.Instance.Show("BlacksmithPanel");
            UIScreenManager.Instance.Show("InventorySystemPanel");
            UIScreenManager.Instance.Show("BackPanel");

            var inventorysystemscreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

            // Turns off the image on the inventory panel's first child after it is shown again.
            // The request coroutines do the same when no equipment panel is open.
            inventorysystemscreen.transform.GetChild(0).GetComponent<Image>().enabled = false;

            var blacksmithscreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;

            blacksmithscreen.OnClickAccessoryMenu();

            if (ItemData != null)
            {
                // Equipped items keep their status; any other selected item has its status reset
                // to EMPTY.
                if (ItemData.Status != AccessoryItem.ItemStatus.EQUIPPED)
                {
                    ItemData.Status = AccessoryItem.ItemStatus.EMPTY;
                }
            }

            InventoryUpdate();
        }

        // The grade frame and type label are cleared, and InitStart is reset so a later
        // DeleySetting waits for the next Start.
        ItemBackgroundImage.sprite = null;
        ItemBackgroundImage.color = Color.clear;

        AccssoryTypeText.gameObject.SetActive(false);

        InitStart = false;
    }

    /// <summary>
    /// Starts the animation and the request together, but only while no effect is running (slider)
    /// and its cooldown has finished (Loading). OptionLoad still checks Optioning and ScrollID
    /// itself.
    /// </summary>
    public void OnEnrollment()
    {
        if (slider && Loading)
        {
            StartCoroutine(OptionLoading(0.5f));
            StartCoroutine(OptionLoad());
        }
    }

    /// <summary>
    /// Checks the input before starting only the request; the request coroutine starts the
    /// animation itself on success. If ItemData is null, reading ItemName throws and the catch
    /// shows the same "Register equipment." message as an empty name.
    /// </summary>
    public void OnReclamation()
    {
        try
        {
            if (string.IsNullOrEmpty(ItemData.ItemName))
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                var dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("Register equipment.");
            }
            else if (ScrollID == 0)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                var dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("No option conversion scrolling found for the machine.");
            }
            else if (slider && Loading)
            {
                StartCoroutine(OptionLoad());
            }
        }
        catch
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            var dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Register equipment.");
        }
    }

    public void OnHelpBoxClick()
    {
        OptionHelpBox.SetActive(true);
    }

    public void OnItemClick()
    {
        ItemImage.color = Color.clear;
        ItemImage.sprite = null;

        RemoveOption();
    }

    public void OnScrollClick()
    {
    }

    /// <summary>
    /// Selects an accessory for rerolling and fills the whole panel from it. Picking the item that
    /// is already selected clears the selection through OnItemClick instead. The previous item's
    /// highlight is removed before the new one is taken.
    /// </summary>
    public void ItemDataSetting(AccessoryItem slot)
    {
        if (Optioning) return;

        if (ItemData != null)
        {
            if (ItemData.InventoryID == slot.InventoryID)
            {
                OnItemClick();
                return;
            }
        }

        if (ItemData != null)
        {
            if (!string.IsNullOrEmpty(ItemData.ItemName))
            {
                SelectItemUnUpdate(ItemData.InventoryID);
            }
        }

        // Only Unique and Legendary accessories pass this check; any other grade gets an error
        // panel and leaves the current selection unchanged.
        if (slot.Grade == AccessoryItem.AccessoryGrade.Unique || slot.Grade == AccessoryItem.AccessoryGrade.Legendary)
        {
            // Sets the upgrade cap on the slot object itself, so the change is visible wherever
            // the same AccessoryItem is shared. For example, Unique gets 15 and Legendary 20.
            switch (slot.Grade)
            {
                case AccessoryItem.AccessoryGrade.Normal:
                    slot.itemMaxUpgradeLevel = 5;
                    break;
                case AccessoryItem.AccessoryGrade.Rare:
                    slot.itemMaxUpgradeLevel = 10;
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    slot.itemMaxUpgradeLevel = 15;
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    slot.itemMaxUpgradeLevel = 20;
                    break;
            }

            ItemImage.color = Color.white;
            ItemData = slot;
            ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, slot.ItemName);

            // Upgrade label example: with level 15 on a Unique (cap 15) it shows the localized
            // "max"; with level 7 it shows "+7"; with 0 it is blank.
            if (slot.ItemUpgradeLevel >= slot.itemMaxUpgradeLevel)
            {
                UpgradeText.text = Localization.Localize("max");
            }
            else if (slot.ItemUpgradeLevel > 0)
            {
                UpgradeText.text = string.Format("+{0}", slot.ItemUpgradeLevel);
            }
            else
            {
                UpgradeText.text = string.Empty;
            }

            // The type label shows only for AccessoryType 3 and 4.
            if (slot.AccessoryType >= 3)
            {
                AccssoryTypeText.gameObject.SetActive(true);
            }
            else
            {
                AccssoryTypeText.gameObject.SetActive(false);
            }

            var scrollName = string.Empty;
            var scroll_id = 0;
            // Types 1 and 3 need scroll 564, and types 2 and 4 need scroll 565. Any other type
            // leaves scroll_id at 0, so no material is found and the catch below runs.
            switch (slot.AccessoryType)
            {
                case 1:
                case 3:
                    scroll_id = 564;
                    break;
                case 2:
                case 4:
                    scroll_id = 565;
                    break;
            }

            ItemBackgroundImage.color = Color.white;
            switch (slot.Grade)
            {
                case AccessoryItem.AccessoryGrade.Unique:
                    ItemBackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Unique");
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    ItemBackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Legendary");                    
                    break;
            }

            // ItemOn is reset first, so it becomes true only if the lookup below completes without
            // throwing.
            ItemOn = false;
            try
            {
                // List.Find returns null when no material has this ID, so reading MaterialItemData
                // throws and control jumps to the catch. That makes a missing scroll show "0 / 1"
                // in red and sets ScrollID to 0.
                scrollName = InventoryDataHandler.Instance.MaterialInventorySlot.Find(x => x.MaterialItemData.material_EquipmentID == scroll_id).MaterialItemData.materialName;
                var count = InventoryDataHandler.Instance.MaterialInventorySlot.Find(x => x.MaterialItemData.material_EquipmentID == scroll_id).MaterialItemData.materialCount;

                // ScrollCountUpdate can still set ScrollID to 0 when the stack exists but its
                // count is 0. In that case ItemOn is true but no request will be allowed.
                ScrollCountUpdate(scroll_id);

                ItemOn = true;
                ScrollID = scroll_id;
            }
            catch
            {
                // With no scroll in the inventory, the icon name is chosen from the accessory type
                // so the needed scroll can still be shown greyed out.
                if (slot.AccessoryType == 1 || slot.AccessoryType == 3)
                {
                    scrollName = "RingOptionScroll";
                }
                else if (slot.AccessoryType == 2 || slot.AccessoryType == 4)
                {
                    scrollName = "AmuletOptionScroll";
                }

                ScrollText.text = string.Format("{0} / {1}", 0, 1);
                ScrollText.color = Color.red;

                ScrollID = 0;
            }
            
            // The scroll icon is hidden only when the accessory type matched none of the four
            // known types.
            if (!string.IsNullOrEmpty(scrollName))
            {
                ScrollImage.color = ItemOn ? Color.white : ReadOnlyValue.Outcolor;
                ScrollImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, scrollName);
            }
            else
            {
                ScrollImage.color = Color.clear;
            }
                    
            // The price is based on the next attempt: (UpgradeTryCount + 1) × 50,000, capped at
            // 500,000 once 10 tries are reached. The level of the production skill with ID 104
            // takes 4% off per level. For example, with 2 tries and skill level 5: 150,000 − 5 ×
            // 0.04 × 150,000 = 120,000, shown as "120,000". Find throws if skill 104 is missing
            // from the list.
            if (ItemData.UpgradeTryCount >= 10)
            {
                var price = 500000;
                var productionSkillslot = SkillsDataHandler.Instance.ProductionSkillsSlotList;

                var level = productionSkillslot.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;

                var finalCost = Mathf.RoundToInt(price - (level * 4 * 0.01f * price));

                // The "###,###" format prints a cost of 0 as an empty string.
                GoldText.text = (finalCost).ToString("###,###");
            }
            else
            {
                var price = (ItemData.UpgradeTryCount + 1) * 50000;
                var productionSkillslot = SkillsDataHandler.Instance.ProductionSkillsSlotList;
                var level = productionSkillslot.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;

                var finalCost = Mathf.RoundToInt(price - (level * 4 * 0.01f * price));
                GoldText.text = (finalCost).ToString("###,###");
            }

            // Fills up to three option lines from the item's SubOptions and blanks any line past
            // the end of that array.
            for (var i = 0; i < 3; i++)
            {
                if (i < slot.SubOptions.Length)
                {
                    OptionContents[i].text = string.Format(ItemContentsFormat, ItemData.SubOptionContents(ItemData.SubOptions[i].OptionKinds, ItemData.SubOptions[i].Value, false));
                }
                else
                {
                    OptionContents[i].text = string.Empty;
                }
            }            
        }
        else
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            var screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            screen.InitializeRichMessage("Option grant is only possible with unique rank or higher.");
        }
    }

    /// <summary>
    /// Use this as a coroutine to select an item right after the panel opens. It waits frame by
    /// frame until Start has finished its resets, then calls ItemDataSetting.
    /// </summary>
    public IEnumerator DeleySetting(AccessoryItem slot)
    {
        while (!InitStart)
        {
            yield return null;
        }

        ItemDataSetting(slot);
    }

    /// <summary>
    /// Shows how many of the scroll are held against the 1 needed and sets ScrollID only when at
    /// least one is held. For example, a count of 3 shows "3 / 1" in green and keeps the ID; a
    /// count of 0 shows "0 / 1" in red and sets ScrollID to 0. Find throws if the material is
    /// absent, so callers must know it exists.
    /// </summary>
    void ScrollCountUpdate(int scroll_id)
    {
        var count = InventoryDataHandler.Instance.MaterialInventorySlot.Find(x => x.MaterialItemData.material_EquipmentID == scroll_id).MaterialItemData.materialCount;

        if (count > 0)
        {
            ScrollText.text = string.Format("{0} / {1}", count, 1);
            ScrollText.color = Color.green;
            ScrollID = scroll_id;
        }
        else
        {
            ScrollText.text = string.Format("{0} / {1}", 0, 1);
            ScrollText.color = Color.red;
            ScrollID = 0;
        }
    }

    /// <summary>
    /// Sets the scroll icon from slot, but ScrollID comes from ScrollItemData, so that field must
    /// be set before this is called.
    /// </summary>
    public void ScrollDataSetting(MaterialItem slot)
    {
        ScrollImage.color = Color.white;
        ScrollImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, slot.materialName);
        ScrollID = ScrollItemData.material_EquipmentID;
    }

    /// <summary>
    /// Clears every part of the selection: texts, type label, scroll icon, grade frame, ScrollID
    /// and ItemData. The highlight is removed before ItemData is cleared, because
    /// SelectItemUnUpdate needs its InventoryID. Last, it starts a rebuild of the accessory tab
    /// with FirstLoadAccessory set to false.
    /// </summary>
    public void RemoveOption()
    {
        GoldText.text = string.Empty;
        UpgradeText.text = string.Empty;
        ScrollText.text = string.Empty;
        AccssoryTypeText.gameObject.SetActive(false);

        for (var i = 0; i < OptionContents.Length; i++)
        {
            OptionContents[i].text = string.Empty;
        }

        ItemUpgradeCount.text = string.Empty;

        if (ItemData != null)
        {
            if (!string.IsNullOrEmpty(ItemData.ItemName))
            {
                SelectItemUnUpdate(ItemData.InventoryID);
            }
        }

        ScrollImage.sprite = null;
        ScrollImage.color = Color.clear;

        ScrollID = 0;
        ItemData = null;

        ItemBackgroundImage.sprite = null;
        ItemBackgroundImage.color = Color.clear;

        InventoryDataHandler.Instance.FirstLoadAccessory = false;
        StartCoroutine(inventorySystem.InitializeAccessoryTab());
    }

    /// <summary>
    /// Entry point for a reroll request. It returns at once if one is already running, and
    /// otherwise holds Optioning until the chosen request path clears it.
    /// </summary>
    IEnumerator OptionLoad()
    {
        if (Optioning) yield break;

        Optioning = true;

        // With no usable scroll, the error panel is reused if it is already open, any loading
        // window is closed, and the busy flag is released.
        if (ScrollID == 0)
        {
            if (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") == null)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
            }

            error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            error.InitializeMessage("No option conversion scrolling found for the machine.");

            if (loadingWindowScreenCheck != null)
            {
                loadingWindowScreenCheck.OnBack();
            }

            Optioning = false;
            yield break;
        }

        // ReadOnlyValue.LocalServer chooses the request path. The JSON path identifies the player
        // by uuid; the other path sends a form with an MD5 code.
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_Option());
        }
        else
        {
            yield return StartCoroutine(OLD_Option());
        }
    }

    /// <summary>
    /// Sends the reroll request and reads a JSON reply under "GivingOptionsAccessories". A nonzero
    /// retCode is turned into ErrorString by WWWUtility. On success the screen and local data are
    /// updated from the reply's Option_Count, Gold and, for equipped items, Option1–3 type and
    /// amount.
    /// </summary>
    IEnumerator renew_Option()
    {
        string url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/renew_GetGivingOptionsAccessories.php";
        WWWForm form = new WWWForm();

        WWWUtility wwwUtility = new WWWUtility();

        form.AddField("uuid", GameInformation.UserUniqueID);
        form.AddField("targetid", ItemData.InventoryID);
        form.AddField("accessory_type", ItemData.AccessoryType);
        form.AddField("optionscroll", ScrollID);

        string ErrorString = string.Empty;
        SimpleJSON.JSONNode node = null;
        // The callback returns null on success or the parse exception, so WWWUtility receives
        // parse failures. If parsing fails, ErrorString stays empty and the success branch runs
        // with node possibly null.
        yield return StartCoroutine(wwwUtility.CreateWWW(url, form, (EchoData) => {
            try
            {
                node = SimpleJSON.JSON.Parse(EchoData);
                var retCode = node["GivingOptionsAccessories"]["retCode"].AsInt;
                ErrorString = wwwUtility.ErrorString(retCode);
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }, false, true));
        if(!string.IsNullOrEmpty(ErrorString))
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            var screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            screen.InitializeRichMessage(ErrorString);

            Optioning = false;
        }
        else
        {
            // The animation starts only after the server has accepted the request, so failed
            // attempts play no effect.
            StartCoroutine(OptionLoading(0.5f));

            var inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

            var equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
            
            if (equipmentScreen == null)
            {
                inventorySystemScreen.transform.GetChild(0).GetComponent<Image>().enabled = false;
            }

            // FirstLoadAccessory is cleared before the accessory tab is rebuilt from the new data.
            InventoryDataHandler.Instance.FirstLoadAccessory = false;
            
            StartCoroutine(inventorySystemScreen.InitializeAccessoryTab());
            
            // Waits until OptionLoading sets slider back to true (about 1.7 seconds), so the new
            // options appear when the effect ends.
            while (!slider)
            {
                yield return null;
            }

            // An item still found in the inventory list is redrawn from that refreshed entry. If
            // it is not found, EquipmentAccessory writes the new options from the reply into the
            // equipped slot or pet slot that holds it.
            var newOptionData = InventoryDataHandler.Instance.AccessoryItemsSlot.Find(x => x.InventoryID == ItemData.InventoryID);
            if (newOptionData != null)
            {
                for (var i = 0; i < 3; i++)
                {
                    OptionContents[i].supportRichText = true;
                    OptionContents[i].text = i < newOptionData.SubOptions.Length ? string.Format(ItemContentsFormat, newOptionData.SubOptionContents(newOptionData.SubOptions[i].OptionKinds, newOptionData.SubOptions[i].Value, false)) : string.Empty;
                }
            }
            else
            {
                EquipmentAccessory(null, node);
            }


            // The scroll count is cut locally by one to match what the server spent.
            // ScrollCountUpdate then sets ScrollID to 0 if that was the last scroll, which blocks
            // the next request.
            InventoryDataHandler.Instance.MaterialInventorySlot.Find(x => x.MaterialItemData.material_EquipmentID == ScrollID).MaterialItemData.materialCount -= 1;
            InventoryDataHandler.Instance.FirstLoadMaterial = false;

            ScrollCountUpdate(ScrollID);

            ItemData.UpgradeTryCount = node["GivingOptionsAccessories"]["Option_Count"].AsInt;
            // The price shown after a reroll uses the returned count directly: Option_Count ×
            // 50,000, or 500,000 from 10 on, less 4% per level of skill 104. For example, a count
            // of 3 with skill level 0 shows "150,000".
            var totalprice = ItemData.UpgradeTryCount < 10 ? ItemData.UpgradeTryCount * 50000 : 500000;

            var productionSkillslot = SkillsDataHandler.Instance.ProductionSkillsSlotList;

            var level = productionSkillslot.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
            var pirce = Mathf.RoundToInt(totalprice - (level * 4 * 0.01f * totalprice));
            GoldText.text = pirce.ToString("###,###");

            // Gold is taken from the server's value, not computed locally. The HUD of the current
            // scene (Lobby, otherwise the mine panel) and the back panel then redraw it.
            GameInformation.PlayerGold = node["GivingOptionsAccessories"]["Gold"].AsInt;

            var isLobby = SceneManager.GetActiveScene().name == "Lobby";
            var screen = isLobby ? UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") : UIScreenManager.Instance.GetActiveScreen("MinePanel");
            var hudPanel = isLobby? screen as LobbyHUDScreen : screen as MineHUDPanel;           
            hudPanel.InitializeHUDLabels();

            var backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
            backScreen.InitializePlayerCurrency();

            Optioning = false;
            yield break;
        }
    }

    /// <summary>
    /// Sends the reroll request as a form signed with an MD5 of the ID number, character number and
    /// the timer screen's key, and reads a plain-text reply. "0" and "2" are error codes; any other
    /// reply is split on commas. In that list, field 2 is the new try count, fields 3–8 are three
    /// type/amount pairs, and field 9 is gold.
    /// </summary>
    IEnumerator OLD_Option()
    {
        var passcode = timerLoadingScreen.key_val;
        var code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        var Accessory_Option_Url = "https://www.game-server.example/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/GetGivingOptionsAccessories.php";

        var AccessoryOption = new WWWForm();
        AccessoryOption.AddField("idnum", GameInformation.UserIDRandNumber);
        AccessoryOption.AddField("chargen", GameInformation.CharacterPlayer);
        AccessoryOption.AddField("codec", code);
        AccessoryOption.AddField("targetid", ItemData.InventoryID);
        AccessoryOption.AddField("accessory_type", ItemData.AccessoryType);
        AccessoryOption.AddField("optionscroll", ScrollID);

        var AccessoryUpgradeData = new WWW(Accessory_Option_Url, AccessoryOption);

        // Polls the request once per frame, showing the loading window if it is not yet open and
        // the effect is not playing.
        while (!AccessoryUpgradeData.isDone)
        {
            if (slider)
            {
                loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

                if (loadingWindowScreenCheck == null)
                {
                    UIScreenManager.Instance.Show("LoadingWindowPanel2");
                    loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                }
            }

            yield return null;
        }

        // On a connection error, the error timer starts with 10 if it is not already running, and
        // the loading window is kept up. The busy flag is then released so the nested OptionLoad
        // can send the whole request again; this repeats until a request succeeds.
        if (AccessoryUpgradeData.error != null) //Other Connection Error Check
        {
            if (!ErrorTimer.Get.IsDone)
            {
                ErrorTimer.Get.ErrorStart(10);
            }
           
            if (slider)
            {
                loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

                if (loadingWindowScreenCheck == null)
                {
                    UIScreenManager.Instance.Show("LoadingWindowPanel2");
                    loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                }
            }

            Optioning = false;
            yield return StartCoroutine(OptionLoad());
            yield break;
        }
        else
        {
            // A successful reply stops the error timer left running by an earlier failed attempt.
            if (ErrorTimer.Get.IsDone)
            {
                ErrorTimer.Get.ErrorStop();
            }
        }

        // Any loading window or earlier error panel is closed before the reply is handled.
        if (loadingWindowScreenCheck != null)
        {
            loadingWindowScreenCheck.OnBack();
        }

        if (error != null)
        {
            error.OnBack();
        }

        switch (AccessoryUpgradeData.text)
        {
            // Reply "0" shows the no-scroll error, and reply "2" shows the not-enough-gold error.
            // Both raise the error canvas to sorting order 6 in the Forest scene, release the busy
            // flag and end without changing data.
            case "0":
                {
                    if (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") == null)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                    }

                    error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    error.InitializeMessage("No option conversion scrolling found for the machine.");

                    if (GameInformation.SceneName == "Forest")
                    {
                        error.gameObject.GetComponent<Canvas>().sortingOrder = 6;
                    }

                    if (loadingWindowScreenCheck != null)
                    {
                        loadingWindowScreenCheck.OnBack();
                    }

                    Optioning = false;
                    yield break;
                }
            case "2":
                {
                    if (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") == null)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                    }

                    error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    error.InitializeMessage("Your current gold is insufficient.");

                    if (GameInformation.SceneName == "Forest")
                    {
                        error.gameObject.GetComponent<Canvas>().sortingOrder = 6;
                    }

                    Optioning = false;
                    yield break;
                }
        }

        string[] datas = AccessoryUpgradeData.text.Split(',');

        // The animation starts before the reply's error check, so it plays even when
        // EchoErrorCheck stops the coroutine below.
        StartCoroutine(OptionLoading(0.5f));

        // When EchoErrorCheck reports the reply as an error, the coroutine exits here without
        // updating data or clearing Optioning.
        if (ErrorCheck.EchoErrorCheck("E_0006", datas))
        {
            yield break;
        }
        {
            // If no equipment panel is open, the inventory panel's first-child image is turned
            // off. The accessory tab is then rebuilt with FirstLoadAccessory cleared so it
            // reflects the server's new options.
            var inventorysystemscreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

            var equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;


            if (equipmentScreen == null)
            {
                inventorysystemscreen.transform.GetChild(0).GetComponent<Image>().enabled = false;
            }


            InventoryDataHandler.Instance.FirstLoadAccessory = false;

            StartCoroutine(inventorysystemscreen.InitializeAccessoryTab());
        }        

        // Waits for the effect's first 1.7 seconds to end before redrawing the options.
        while (!slider)
        {
            yield return null;
        }

        // An item still in the inventory list is redrawn from its refreshed entry; otherwise the
        // comma-separated pairs are passed to EquipmentAccessory for the equipped copy.
        var newOptionData = InventoryDataHandler.Instance.AccessoryItemsSlot.Find(x => x.InventoryID == ItemData.InventoryID);

        if (newOptionData != null)
        {
            for (var i = 0; i < 3; i++)
            {
                if (i < newOptionData.SubOptions.Length)
                {
                    OptionContents[i].supportRichText = true;
                    OptionContents[i].text = string.Format(ItemContentsFormat, newOptionData.SubOptionContents(newOptionData.SubOptions[i].OptionKinds, newOptionData.SubOptions[i].Value, false));
                }
                else
                {
                    OptionContents[i].text = string.Empty;
                }
            }
        }
        else
        {           
            EquipmentAccessory(datas, null);
        }


        InventoryDataHandler.Instance.MaterialInventorySlot.Find(x => x.MaterialItemData.material_EquipmentID == ScrollID).MaterialItemData.materialCount -= 1;
        InventoryDataHandler.Instance.FirstLoadMaterial = false;        
        
        ScrollCountUpdate(ScrollID);
        
        // The price for the next try uses the returned count: for 10 or more it is 500,000;
        // otherwise count × 50,000. Either is less 4% per level of skill 104. For example, a count
        // of 4 at skill level 10 gives 200,000 − 80,000 = 120,000.
        ItemData.UpgradeTryCount = int.Parse(datas[2]);

        if (ItemData.UpgradeTryCount >= 10)
        {
            var price = 500000;
            var productionSkillslot = SkillsDataHandler.Instance.ProductionSkillsSlotList;

            var level = productionSkillslot.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
            var pirce = Mathf.RoundToInt(price - (level * 4 * 0.01f * price));
            GoldText.text = (pirce).ToString("###,###");
        }
        else
        {
            var price = ItemData.UpgradeTryCount * 50000;
            var productionSkillslot = SkillsDataHandler.Instance.ProductionSkillsSlotList;
            var level = productionSkillslot.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;

            var pirce = Mathf.RoundToInt(price - (level * 4 * 0.01f * price));
            GoldText.text = (pirce).ToString("###,###");
        }

        // Gold comes from field 9 of the reply. Only the Mine and Lobby scenes have their HUD
        // refreshed, while the back panel's currency is refreshed in every scene.
        GameInformation.PlayerGold = int.Parse(datas[9]);

        var backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
        var scene = SceneManager.GetActiveScene();
        if (scene.name == "Mine")
        {
            var mineHUDPanel = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
            mineHUDPanel.InitializeHUDLabels();
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "Lobby")
            {
                var lobbyHUDPanel = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                lobbyHUDPanel.InitializeHUDLabels();
            }
        }
        backScreen.InitializePlayerCurrency();

        Optioning = false;
    }

    /// <summary>
    /// Plays the reroll effect on a fixed timeline. The sliderTime argument is not read. The first
    /// null yield lets the cleared animation name apply before it is set again, so the effect
    /// restarts from the beginning. The sound plays after 0.3 s, slider is released 1.4 s later,
    /// and Loading is released 0.5 s after that.
    /// </summary>
    IEnumerator OptionLoading(float sliderTime)
    {
        slider = false;
        Loading = false;
        GivingOptionAnim.AnimationName = null;
        yield return null;
        GivingOptionAnim.gameObject.SetActive(true);
        GivingOptionAnim.AnimationName = "animation";
        GivingOptionAnim.loop = false;
        // The effect renders at sorting order 3, or 6 in the Forest scene, which matches the error
        // canvas order used there.
        GivingOptionAnim.GetComponent<MeshRenderer>().sortingOrder = 3;
        if (GameInformation.SceneName == "Forest")
        {
            GivingOptionAnim.GetComponent<MeshRenderer>().sortingOrder = 6;
        }

        yield return new WaitForSeconds(0.3f);

        SoundManager.Instance.PlaySFX("UpgradeAndGivingOption");

        yield return new WaitForSeconds(1.4f);

        slider = true;

        GivingOptionAnim.gameObject.SetActive(false);
        GivingOptionAnim.AnimationName = null;

        yield return new WaitForSeconds(0.5f);

        Loading = true;
    }

    /// <summary>
    /// Writes the three new sub-options into the copy of the accessory held by an equipped slot or
    /// a pet slot. It is used when the refreshed inventory no longer holds the item. Values come
    /// from the JSON node on the LocalServer path and from the comma-separated fields otherwise, so
    /// the caller must pass the argument that matches that flag.
    /// </summary>
    void EquipmentAccessory(string[] datas, SimpleJSON.JSONNode node)
    {
        var type1 = 0;
        var amount1 = 0f;
        var type2 = 0;
        var amount2 = 0f;
        var type3 = 0;
        var amount3 = 0f;

        if (ReadOnlyValue.LocalServer)
        {
            type1 = node["GivingOptionsAccessories"]["Option1_Type"].AsInt;
            type2 = node["GivingOptionsAccessories"]["Option2_Type"].AsInt;
            type3 = node["GivingOptionsAccessories"]["Option3_Type"].AsInt;

            amount1 = node["GivingOptionsAccessories"]["Option1_Amount"].AsFloat;
            amount2 = node["GivingOptionsAccessories"]["Option2_Amount"].AsFloat;
            amount3 = node["GivingOptionsAccessories"]["Option3_Amount"].AsFloat;
        }
        else
        {
            type1 = int.Parse(datas[3]);
            amount1 = float.Parse(datas[4]);
            type2 = int.Parse(datas[5]);
            amount2 = float.Parse(datas[6]);
            type3 = int.Parse(datas[7]);
            amount3 = float.Parse(datas[8]);
        }

        // The player's necklace, ring 1 and ring 2 are tried in that order. A slot matches when
        // both ItemId and AccessoryType match. For the matching slot, the old options' bonuses are
        // removed (false), the three options are replaced, and the new bonuses are applied (true),
        // so the player's stats follow the change.
        if (EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.ItemId == ItemData.ItemId && EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.AccessoryType == ItemData.AccessoryType)
        {
            var gameStats = new GameStatsInfo();

            for (var i = 0; i < EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions.Length; i++)
            {
                gameStats.AccessoryBonuses(EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions[i].OptionKinds, EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions[i].Value, false);
            }

            // This writes indexes 0–2 directly, so the slot's SubOptions array must hold at least
            // three entries.
            EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions[0] = new AccessoryItem.AccessoryOption(type1, amount1, EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.AccessoryType, false);
            EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions[1] = new AccessoryItem.AccessoryOption(type2, amount2, EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.AccessoryType, false);
            EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions[2] = new AccessoryItem.AccessoryOption(type3, amount3, EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.AccessoryType, false);

            for (var i = 0; i < EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions.Length; i++)
            {
                gameStats.AccessoryBonuses(EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions[i].OptionKinds, EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions[i].Value, true);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.ItemId == ItemData.ItemId && EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.AccessoryType == ItemData.AccessoryType)
        {
            var gameStats = new GameStatsInfo();

            for (var i = 0; i < EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions.Length; i++)
            {
                gameStats.AccessoryBonuses(EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions[i].OptionKinds, EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions[i].Value, false);
            }

            EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions[0] = new AccessoryItem.AccessoryOption(type1, amount1, EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.AccessoryType, false);
            EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions[1] = new AccessoryItem.AccessoryOption(type2, amount2, EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.AccessoryType, false);
            EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions[2] = new AccessoryItem.AccessoryOption(type3, amount3, EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.AccessoryType, false);

            for (var i = 0; i < EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions.Length; i++)
            {
                gameStats.AccessoryBonuses(EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions[i].OptionKinds, EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions[i].Value, true);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.ItemId == ItemData.ItemId && EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.AccessoryType == ItemData.AccessoryType)
        {
            var gameStats = new GameStatsInfo();

            for (var i = 0; i < EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions.Length; i++)
            {
                gameStats.AccessoryBonuses(EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions[i].OptionKinds, EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions[i].Value, false);
            }

            EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions[0] = new AccessoryItem.AccessoryOption(type1, amount1, EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.AccessoryType, false);
            EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions[1] = new AccessoryItem.AccessoryOption(type2, amount2, EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.AccessoryType, false);
            EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions[2] = new AccessoryItem.AccessoryOption(type3, amount3, EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.AccessoryType, false);

            for (var i = 0; i < EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions.Length; i++)
            {
                gameStats.AccessoryBonuses(EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions[i].OptionKinds, EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions[i].Value, true);
            }
        }
        else
        {
            // If no player slot matches, the item is looked for on the pet shown in the companion
            // detail panel. This assumes that panel is open; otherwise companionDetail is null and
            // the lookup throws. Amulet, ring 1 and ring 2 are checked in turn. No stat bonuses
            // are changed on this path.
            var companionDetail = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
            var inventorypetSlot = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData.itemID == companionDetail.PetDetailSlot.PetItemData.itemID && x.SlotIndex == companionDetail.PetDetailSlot.SlotIndex);

            if ((inventorypetSlot.AmuletData != null && inventorypetSlot.AmuletData.ItemId == ItemData.ItemId) || (inventorypetSlot.PetItemData.AmuletData != null && inventorypetSlot.PetItemData.AmuletData.ItemId == ItemData.ItemId))
            {
                // The pet slot and its PetItemData each hold an accessory reference. Whichever one
                // matches ItemId is updated, and the other is then pointed at the same object so
                // the two copies agree.
                if (inventorypetSlot.PetItemData.AmuletData != null && inventorypetSlot.PetItemData.AmuletData.ItemId == ItemData.ItemId)
                {
                    inventorypetSlot.PetItemData.AmuletData.SubOptions[0] = new AccessoryItem.AccessoryOption(type1, amount1, inventorypetSlot.PetItemData.AmuletData.AccessoryType, false);
                    inventorypetSlot.PetItemData.AmuletData.SubOptions[1] = new AccessoryItem.AccessoryOption(type2, amount2, inventorypetSlot.PetItemData.AmuletData.AccessoryType, false);
                    inventorypetSlot.PetItemData.AmuletData.SubOptions[2] = new AccessoryItem.AccessoryOption(type3, amount3, inventorypetSlot.PetItemData.AmuletData.AccessoryType, false);

                    inventorypetSlot.AmuletData = inventorypetSlot.PetItemData.AmuletData;
                }
                else
                {
                    inventorypetSlot.AmuletData.SubOptions[0] = new AccessoryItem.AccessoryOption(type1, amount1, inventorypetSlot.AmuletData.AccessoryType, false);
                    inventorypetSlot.AmuletData.SubOptions[1] = new AccessoryItem.AccessoryOption(type2, amount2, inventorypetSlot.AmuletData.AccessoryType, false);
                    inventorypetSlot.AmuletData.SubOptions[2] = new AccessoryItem.AccessoryOption(type3, amount3, inventorypetSlot.AmuletData.AccessoryType, false);

                    inventorypetSlot.PetItemData.AmuletData = inventorypetSlot.AmuletData;
                }
            }
            else if ((inventorypetSlot.Ring1Data != null && inventorypetSlot.Ring1Data.ItemId == ItemData.ItemId) || (inventorypetSlot.PetItemData.Ring1Data != null && inventorypetSlot.PetItemData.Ring1Data.ItemId == ItemData.ItemId))
            {
                if (inventorypetSlot.PetItemData.Ring1Data != null && inventorypetSlot.PetItemData.Ring1Data.ItemId == ItemData.ItemId)
                {
                    inventorypetSlot.PetItemData.Ring1Data.SubOptions[0] = new AccessoryItem.AccessoryOption(type1, amount1, inventorypetSlot.PetItemData.Ring1Data.AccessoryType, false);
                    inventorypetSlot.PetItemData.Ring1Data.SubOptions[1] = new AccessoryItem.AccessoryOption(type2, amount2, inventorypetSlot.PetItemData.Ring1Data.AccessoryType, false);
                    inventorypetSlot.PetItemData.Ring1Data.SubOptions[2] = new AccessoryItem.AccessoryOption(type3, amount3, inventorypetSlot.PetItemData.Ring1Data.AccessoryType, false);

                    inventorypetSlot.Ring1Data = inventorypetSlot.PetItemData.Ring1Data;
                }
                else
                {
                    inventorypetSlot.Ring1Data.SubOptions[0] = new AccessoryItem.AccessoryOption(type1, amount1, inventorypetSlot.Ring1Data.AccessoryType, false);
                    inventorypetSlot.Ring1Data.SubOptions[1] = new AccessoryItem.AccessoryOption(type2, amount2, inventorypetSlot.Ring1Data.AccessoryType, false);
                    inventorypetSlot.Ring1Data.SubOptions[2] = new AccessoryItem.AccessoryOption(type3, amount3, inventorypetSlot.Ring1Data.AccessoryType, false);

                    inventorypetSlot.PetItemData.Ring1Data = inventorypetSlot.Ring1Data;
                }
            }
            else if ((inventorypetSlot.Ring2Data != null && inventorypetSlot.Ring2Data.ItemId == ItemData.ItemId) || (inventorypetSlot.PetItemData.Ring2Data != null && inventorypetSlot.PetItemData.Ring2Data.ItemId == ItemData.ItemId))
            {
                if (inventorypetSlot.PetItemData.Ring2Data != null && inventorypetSlot.PetItemData.Ring2Data.ItemId == ItemData.ItemId)
                {
                    inventorypetSlot.PetItemData.Ring2Data.SubOptions[0] = new AccessoryItem.AccessoryOption(type1, amount1, inventorypetSlot.PetItemData.Ring2Data.AccessoryType, false);
                    inventorypetSlot.PetItemData.Ring2Data.SubOptions[1] = new AccessoryItem.AccessoryOption(type2, amount2, inventorypetSlot.PetItemData.Ring2Data.AccessoryType, false);
                    inventorypetSlot.PetItemData.Ring2Data.SubOptions[2] = new AccessoryItem.AccessoryOption(type3, amount3, inventorypetSlot.PetItemData.Ring2Data.AccessoryType, false);

                    inventorypetSlot.Ring2Data = inventorypetSlot.PetItemData.Ring2Data;
                }
                else
                {
                    inventorypetSlot.Ring2Data.SubOptions[0] = new AccessoryItem.AccessoryOption(type1, amount1, inventorypetSlot.Ring2Data.AccessoryType, false);
                    inventorypetSlot.Ring2Data.SubOptions[1] = new AccessoryItem.AccessoryOption(type2, amount2, inventorypetSlot.Ring2Data.AccessoryType, false);
                    inventorypetSlot.Ring2Data.SubOptions[2] = new AccessoryItem.AccessoryOption(type3, amount3, inventorypetSlot.Ring2Data.AccessoryType, false);

                    inventorypetSlot.PetItemData.Ring2Data = inventorypetSlot.Ring2Data;
                }
            }            
        }

        // The option lines are redrawn from ItemData's own SubOptions, not from the slot just
        // updated, so they match the new roll only when ItemData and that slot share one object.
        for (var i = 0; i < 3; i++)
        {
            if (i < ItemData.SubOptions.Length)
            {
                OptionContents[i].supportRichText = true;
                OptionContents[i].text = string.Format(ItemContentsFormat, ItemData.SubOptionContents(ItemData.SubOptions[i].OptionKinds, ItemData.SubOptions[i].Value, false));
            }
            else
            {
                OptionContents[i].text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Used by OnBack when the equipment panel is open. It assumes that panel is active, makes it
    /// show its spawn again, and force-hides this screen.
    /// </summary>
    public void ConvenienceOptionBack()
    {
        var equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        equipmentScreen.ShowSpawn();

        UIScreenManager.Instance.ForceHide("BlacksmithAccessoryGivingOptions");
    }
}
