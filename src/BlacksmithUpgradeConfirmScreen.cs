/*
 * Shows the weapon or armor chosen for upgrading, with its name, upgrade level, EXP percentage and
 * stats, and on confirm refreshes the inventory and closes. InitializeData keeps the live
 * UpgradeSlot, mirrors it into visualUpgradeSlot and fills the labels; calling Show after it
 * blanks everything again through InitializeDefaultWindow. Upgrade_Equipment_Level posts the
 * item's current stats to a server endpoint, writes the comma-separated reply back into the live
 * item, and redraws the EXP bar and level; EquipmentLevelUpBeforeAnimEnd drives it after a
 * level-up. The confirm button is shared state: it is disabled on reset and re-enabled by
 * AnimateExperience or UpdateEquipmentAtEnd.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Blacksmith upgrade confirm screen. It's a child of ActiveScreen
/// </summary>
public class BlacksmithUpgradeConfirmScreen : ActiveScreen
{
    [Space(10)]
    [Header("ITEM ICON")]
    [SerializeField] Text itemName;

    [Space(10)]
    [Header("EXPERIENCE")]
    [SerializeField] Text itemUpgradeLevelOnEXPLabel;
    [SerializeField] Text itemEXPLabel;
    [SerializeField] Slider itemEXPSlider;
    /// <summary>
    /// Seconds that Upgrade_Equipment_Level waits before retrying a failed request.
    /// </summary>
    private const float MAX_TIMER = 2;
    /// <summary>
    /// EXP pool consumed level by level. EquipmentLevelUpBeforeAnimEnd subtracts each level's
    /// requiredExp from it and keeps the remainder.
    /// </summary>
    private float maxCurrentExp;

    [Space(10)]
    [Header("DYNAMIC WINDOWS")]
    [SerializeField] GridLayoutGroup weaponLabelWindow;
    [SerializeField] GridLayoutGroup armorLabelWindow;

    [Space(10)]
    [Header("WEAPON DETAILS")]
    [SerializeField] Text weaponBaseDamageValueLabel;
    [SerializeField] Text weaponMaxDamageValueLabel;

    [Space(10)]
    [Header("ARMOR DETAILS")]
    [SerializeField] Text armorDefValueLabel;

    [Space(10)]
    [Header("CONFIRM BUTTON")]
    [SerializeField] Button confirmButton;

    // ITEM
    [SerializeField] UpgradeSlot visualUpgradeSlot;

    /// <summary>
    /// The slot passed to InitializeData. Its item data is what the server reply overwrites, while
    /// visualUpgradeSlot only displays.
    /// </summary>
    UpgradeSlot upgradeSlot;

    void Update()
    {
    }

    /// <summary>
    /// Spends one level's worth of EXP from maxCurrentExp, for example 250 minus a requiredExp of
    /// 200 leaves 50. It then resets the item's currentExp to 0 and waits for the server to return
    /// the next level's stats. Only one branch runs: weapons send 0 for defense, and armor sends 0
    /// for both attack values.
    /// </summary>
    public IEnumerator EquipmentLevelUpBeforeAnimEnd()
    {
        if (upgradeSlot.WeaponItemData != null)
        {
            float newExpToGive = maxCurrentExp - upgradeSlot.WeaponItemData.requiredExp;
            maxCurrentExp = newExpToGive;
            upgradeSlot.WeaponItemData.currentExp = 0;
            yield return StartCoroutine(Upgrade_Equipment_Level(0,
                                                                upgradeSlot.WeaponItemData.attackMinValue,
                                                                upgradeSlot.WeaponItemData.attackMaxValue,
                                                                upgradeSlot.WeaponItemData.requiredExp,
                                                                upgradeSlot.WeaponItemData.itemUpgradeLevel,
                                                                upgradeSlot.WeaponItemData.itemGrade.ToString(),
                                                                "Weapon"));
        }
        else if (upgradeSlot.ArmorItemData != null)
        {
            float newExpToGive = maxCurrentExp - upgradeSlot.ArmorItemData.requiredExp;
            maxCurrentExp = newExpToGive;
            upgradeSlot.ArmorItemData.currentExp = 0;
            yield return StartCoroutine(Upgrade_Equipment_Level(upgradeSlot.ArmorItemData.defValue,
                                                                0,
                                                                0,
                                                                upgradeSlot.ArmorItemData.requiredExp,
                                                                upgradeSlot.ArmorItemData.itemUpgradeLevel,
                                                                upgradeSlot.ArmorItemData.itemGrade.ToString(),
                                                                "Armor"));
        }

    }

    /// <summary>
    /// After a brief wait, turns the confirm button back on. Upgrade_Equipment_Level calls it once
    /// the item reaches its max upgrade level.
    /// </summary>
    public IEnumerator UpdateEquipmentAtEnd()
    {
        yield return new WaitForSeconds(0.01f);
        if (upgradeSlot.WeaponItemData != null)
        {
        }
        else if (upgradeSlot.ArmorItemData != null)
        {
            if (upgradeSlot.ArmorItemData.currentExp >= upgradeSlot.ArmorItemData.requiredExp)
            {
            }
        }

        confirmButton.interactable = true;
    }

    /// <summary>
    /// Method that is called when this screen is shown
    /// </summary>
    public override void Show()
    {
        base.Show();

        // Every showing starts blank with the confirm button off, so InitializeData must be called
        // after Show for its values to stay visible.
        InitializeDefaultWindow();
    }

    /// <summary>
    /// Method gets called when this screen is going back
    /// </summary>
    public override void OnBack()
    {
        base.OnBack();
    }

    public void OnConfirmButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // The upgrade finishes in a coroutine so ConfirmUpgrade can wait, and yield on the
        // inventory reload, before closing.
        StartCoroutine(ConfirmUpgrade());
    }

    /// <summary>
    /// Method to initialize default data in display
    /// </summary>
    public void InitializeDefaultWindow()
    {
        // Stays off until AnimateExperience or UpdateEquipmentAtEnd enables it, so confirm cannot
        // be pressed against a half-filled window.
        confirmButton.interactable = false;

        itemName.text = string.Empty;

        itemUpgradeLevelOnEXPLabel.text = string.Empty;

        itemEXPLabel.text = string.Empty;
        itemEXPSlider.value = 0;

        // DYNAMIC AREAS
        weaponLabelWindow.gameObject.SetActive(false);
        // Both stat windows start hidden, and InitializeData turns on only the one matching the
        // item type.
        armorLabelWindow.gameObject.SetActive(false);
    }
    /// <summary>
    /// Method to initialize data in display
    /// </summary>
    /// <param name="upgradeSlot"></param>
    /// <param name="materialSlotList"></param>
    public void InitializeData(UpgradeSlot upgradeSlot, List<MaterialSlot> materialSlotList)
    {
        // INITIALIZE ITEM
        this.upgradeSlot = upgradeSlot;

        // Called for every item, before the type check, so the visual slot is prepared even when
        // neither branch runs.
        visualUpgradeSlot.InitializeDefaultSlot();
        if (upgradeSlot.WeaponItemData != null)
        {
            // INITIALIZE VISUAL SLOT ITEM
            visualUpgradeSlot.ResetData();
            visualUpgradeSlot.SlotIndex = upgradeSlot.SlotIndex;
            visualUpgradeSlot.UpgradeSlotState = upgradeSlot.UpgradeSlotState;
            // Given the value returned by ObjectCloner.Clone rather than the live item.
            // Upgrade_Equipment_Level therefore assigns the new itemUpgradeLevel onto it
            // explicitly.
            visualUpgradeSlot.WeaponItemData = ObjectCloner.Clone<WeaponItem>(upgradeSlot.WeaponItemData);

            // The plus label appears only above level 0. For example, level 3 shows "+3" and level
            // 0 shows nothing.
            if (upgradeSlot.WeaponItemData.itemUpgradeLevel > 0)
            {
                itemUpgradeLevelOnEXPLabel.text = "+" + upgradeSlot.WeaponItemData.itemUpgradeLevel.ToString();
            }
            else
            {
                itemUpgradeLevelOnEXPLabel.text = string.Empty;
            }

            // INITIALIZE SLIDER, TYPE AND ICON
            itemName.text = upgradeSlot.WeaponItemData.itemName;

            // Cast to float before dividing, so 50 of 200 EXP gives 0.25 instead of integer 0. The
            // label rounds that to "25%".
            itemEXPSlider.value = (float)upgradeSlot.WeaponItemData.currentExp / upgradeSlot.WeaponItemData.requiredExp;
            itemEXPLabel.text = (Mathf.RoundToInt(itemEXPSlider.value * 100)) + "%";

            // DYNAMIC WINDOW
            weaponLabelWindow.gameObject.SetActive(true);

            // INITIALIZE DETAILS
            weaponBaseDamageValueLabel.text = upgradeSlot.WeaponItemData.attackMinValue.ToString() + "-" + upgradeSlot.WeaponItemData.attackMaxValue.ToString();

            // INITIALIZE VISUAL SLOT ITEM
            visualUpgradeSlot.InitializeUpgradeSlot();
        }
        else if (upgradeSlot.ArmorItemData != null)
        {
            // INITIALIZE VISUAL SLOT ITEM
            visualUpgradeSlot.ResetData();
            visualUpgradeSlot.SlotIndex = upgradeSlot.SlotIndex;
            visualUpgradeSlot.UpgradeSlotState = upgradeSlot.UpgradeSlotState;
            visualUpgradeSlot.ArmorItemData = ObjectCloner.Clone<ArmorItem>(upgradeSlot.ArmorItemData);

            if (upgradeSlot.ArmorItemData.itemUpgradeLevel > 0)
            {
                itemUpgradeLevelOnEXPLabel.text = "+" + upgradeSlot.ArmorItemData.itemUpgradeLevel.ToString();
            }
            else
            {
                itemUpgradeLevelOnEXPLabel.text = string.Empty;
            }

            // INITIALIZE SLIDER, TYPE AND ICON
            itemName.text = upgradeSlot.ArmorItemData.itemName;

            itemEXPSlider.value = (float)upgradeSlot.ArmorItemData.currentExp / upgradeSlot.ArmorItemData.requiredExp;
            itemEXPLabel.text = (Mathf.RoundToInt(itemEXPSlider.value * 100)) + "%";

            // DYNAMIC WINDOW
            armorLabelWindow.gameObject.SetActive(true);

            // INITIALIZE DETAILS
            armorDefValueLabel.text = upgradeSlot.ArmorItemData.defValue.ToString();

            // INITIALIZE VISUAL SLOT ITEM
            visualUpgradeSlot.InitializeUpgradeSlot();
        }        
        // Runs on every call, so the confirm button turns on even if the slot held neither a
        // weapon nor an armor.
        StartCoroutine(AnimateExperience());
    }

    public IEnumerator AnimateExperience()
    {
        yield return new WaitForSeconds(0.001f);

        confirmButton.interactable = true;
    }

    public IEnumerator ConfirmUpgrade()
    {
        yield return new WaitForSeconds(0.1f);

        // Both screens are looked up by panel name. The upgrade screen's window is reset before
        // the inventory reload.
        BlacksmithUpgradeEquipmentScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        blacksmithScreen.InitializeDefaultWindow();

        // Only the open tab is reloaded, with armor checked first. Its FirstLoad flag in
        // InventoryDataHandler is cleared before the reload starts, and if neither tab is open
        // nothing reloads.
        if (inventoryScreen.IsArmorTabOpen)
        {
            InventoryDataHandler.Instance.FirstLoadArmor = false;
            yield return StartCoroutine(inventoryScreen.InitializeArmorTab(false));
        }
        else if (inventoryScreen.IsWeaponTabOpen)
        {
            InventoryDataHandler.Instance.FirstLoadWeapon = false;
            yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(false));
        }

        // OnBack runs only after the reload coroutine finishes, because that coroutine is yielded
        // on above.
        OnBack();
    }

    public IEnumerator Upgrade_Equipment_Level(int curdef, int atkmin, int atkmax, int reqXP, int itemlevel, string grade, string EquipType)
    {
        string upgrade_equipment_level_calculation_Url = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Upgrades/Calculate_Upgraded_Equipment.php";

        WWWForm Upgrade_Equipment_Level_Form = new WWWForm();

        Upgrade_Equipment_Level_Form.AddField("curdef", curdef);
        Upgrade_Equipment_Level_Form.AddField("curatkmin", atkmin);
        Upgrade_Equipment_Level_Form.AddField("curatkmax", atkmax);
        Upgrade_Equipment_Level_Form.AddField("reqXP", reqXP);
        Upgrade_Equipment_Level_Form.AddField("EquipType", EquipType);
        Upgrade_Equipment_Level_Form.AddField("itemlevel", itemlevel);
        Upgrade_Equipment_Level_Form.AddField("grade", grade);

        // Sent with a WWWForm as a POST, and the coroutine pauses on the yield below until the
        // response or an error arrives.
        WWW upgrade_equipment_level_calculation_post = new WWW(upgrade_equipment_level_calculation_Url, Upgrade_Equipment_Level_Form);

        yield return upgrade_equipment_level_calculation_post;

        // On any error it waits MAX_TIMER seconds and calls itself with the same arguments, so it
        // keeps retrying until a request succeeds. The caller's yield covers the whole chain.
        if (upgrade_equipment_level_calculation_post.error != null)
        {
            yield return new WaitForSeconds(MAX_TIMER);
            yield return StartCoroutine(Upgrade_Equipment_Level(curdef, atkmin, atkmax, reqXP, itemlevel, grade, EquipType));
        }
        else
        {
            // The reply is comma-separated integers. For a weapon it holds upgrade level, min
            // attack, max attack and required EXP, for example "3,10,15,200". For armor it holds
            // upgrade level, defense and required EXP.
            string[] GetUpgradedStats = upgrade_equipment_level_calculation_post.text.Split(new char[] { ',' });
            // ITEM
            if (upgradeSlot.WeaponItemData != null)
            {
                upgradeSlot.WeaponItemData.itemUpgradeLevel = int.Parse(GetUpgradedStats[0]);
                upgradeSlot.WeaponItemData.attackMinValue = int.Parse(GetUpgradedStats[1]);
                upgradeSlot.WeaponItemData.attackMaxValue = int.Parse(GetUpgradedStats[2]);
                upgradeSlot.WeaponItemData.requiredExp = int.Parse(GetUpgradedStats[3]);

                // Recomputed against the new requiredExp. When EquipmentLevelUpBeforeAnimEnd has
                // zeroed currentExp, this reads "0%".
                itemEXPSlider.value = (float)upgradeSlot.WeaponItemData.currentExp / upgradeSlot.WeaponItemData.requiredExp;
                itemEXPLabel.text = (Mathf.RoundToInt(itemEXPSlider.value * 100)) + "%";

                // Unlike in InitializeData, the plus sign is shown here even at level 0.
                itemUpgradeLevelOnEXPLabel.text = "+" + upgradeSlot.WeaponItemData.itemUpgradeLevel;

                visualUpgradeSlot.WeaponItemData.itemUpgradeLevel = upgradeSlot.WeaponItemData.itemUpgradeLevel;

                visualUpgradeSlot.InitializeUpgradeSlot();

                // Only reaching the max upgrade level triggers UpdateEquipmentAtEnd, which is the
                // path that re-enables confirm here.
                if (upgradeSlot.WeaponItemData.itemUpgradeLevel >= upgradeSlot.WeaponItemData.itemMaxUpgradeLevel)
                {
                    yield return StartCoroutine(UpdateEquipmentAtEnd());
                }
            }
            else if (upgradeSlot.ArmorItemData != null)
            {
                upgradeSlot.ArmorItemData.itemUpgradeLevel = int.Parse(GetUpgradedStats[0]);
                // Armor replies carry three fields, so index 2 here is required EXP rather than
                // max attack.
                upgradeSlot.ArmorItemData.defValue = int.Parse(GetUpgradedStats[1]);
                upgradeSlot.ArmorItemData.requiredExp = int.Parse(GetUpgradedStats[2]);

                itemEXPSlider.value = (float)upgradeSlot.ArmorItemData.currentExp / upgradeSlot.ArmorItemData.requiredExp;
                itemEXPLabel.text = (Mathf.RoundToInt(itemEXPSlider.value * 100)) + "%";

                itemUpgradeLevelOnEXPLabel.text = "+" + upgradeSlot.ArmorItemData.itemUpgradeLevel;

                visualUpgradeSlot.ArmorItemData.itemUpgradeLevel = upgradeSlot.ArmorItemData.itemUpgradeLevel;

                visualUpgradeSlot.InitializeUpgradeSlot();

                if (upgradeSlot.ArmorItemData.itemUpgradeLevel >= upgradeSlot.ArmorItemData.itemMaxUpgradeLevel)
                {
                    yield return StartCoroutine(UpdateEquipmentAtEnd());
                }
            }
        }
    }
}
