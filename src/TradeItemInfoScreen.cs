using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;
using Random = UnityEngine.Random;

public partial class TradeItemInfoScreen : ActiveScreen
{
    /// <summary>
    /// ResetGemStoneSlots walks indexes 0 to 5 of this array, so it must hold at least six slots.
    /// </summary>
    [SerializeField] private GemStoneSlot[] gemStoneSlots;

    /// <summary>
    /// Trade slot set in the inspector. OnTradeButtonClick fills the market's or the trade screen's
    /// slot instead, not this one.
    /// </summary>
    [SerializeField] private TradeSlot tradeSlot;
    
    [Space(10), Header("ITEM HEADER", order = 0), SerializeField] private Text itemNameLabel;
    [Space(10), Header("ITEM ICON, CATEGORY, AMOUNT", order = 1), SerializeField] private Image itemIconSprite;
    [SerializeField] private Image itemCategorySprite;
    [SerializeField] private Text itemCountLabel;
    [SerializeField] private List<Image> gradeList;
    [SerializeField] private Text itemRequiredLevelLabel;
    [SerializeField] private Text itemUpgradeLevelLabel;
    [SerializeField] private Text itemMaxUpgradeLabel;

    [Space(10), Header("ITEM DETAIL BUTTONS", order = 2), SerializeField] private Button useButton;
    public Button equipButton;
    [SerializeField] private Button unequipButton;
    [SerializeField] private Button closeButton;
    public Button dismantleButton;
    public Button sellButton;
    public Button claimButton;
    public Button tradeButton;
    public Button removeTradeButton;
    [Space(10), Header("ARMOR LABEL PANEL", order = 3), SerializeField] private GridLayoutGroup armorLabelPanel;
    [SerializeField] private GridLayoutGroup armorArrowContainer;
    [SerializeField] private List<Image> armorArrowList;
    [SerializeField] private Text armorDefValueLabel;
    [SerializeField] private Text armorRequiredLvlLabel;
    [SerializeField] private Text armorRequiredLvlValueLabel;

    [Space(10), Header("WEAPON LABEL PANEL", order = 4), SerializeField] private GridLayoutGroup weaponLabelPanel;
    [SerializeField] private GridLayoutGroup weaponArrowContainer;
    [SerializeField] private List<Image> weaponArrowList;
    [SerializeField] private Text weaponBaseDmgValueLabel;
    [SerializeField] private Text weaponRequiredLvlLabel;
    [SerializeField] private Text weaponRequiredLvlValueLabel;

    [Space(10), Header("ITEM LABEL PANEL", order = 5), SerializeField] private Text itemsLabel;
    
    private float advanceMultiplier;
    private bool isMoonStoneGood = false;
    private bool isSunStoneGood = false;
    private bool isGoldGood = false;
    private int gemstoneFragmentReqValue = 100;
    public const string MOON_STONE_STRING = "Moon Stone";
    public const string SUN_STONE_STRING = "Sun Stone";

    public override void Show()
    {
        base.Show();
    }
    
    public override void OnBack()
    {
        base.OnBack();
    }

    /// <summary>
    /// Closing goes through OnBack, so the close button and back navigation leave the screen the
    /// same way.
    /// </summary>
    public void OnCloseButtonClick ()
    {
        OnBack ();
    }

    /// <summary>
    /// Offers the bag's current item: into the first empty item slot of a direct trade, whose other trader is told of it, or into
    /// the market's register slot, where an item or material first takes its count (TradeItemCounterScreen). An equipped item is
    /// refused; an item already offered (its bag slot, of its kind, in a trade slot) is not offered again.
    /// </summary>
    public void OnTradeButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen("TradeToPanel") as TradeToScreen;
        MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;
        InventorySlot current = inventoryScreen.CurrentSlot;
        // Only weapons, armor and items carry an equipped status. A material never fails this
        // check.
        if ((current.WeaponItemData != null && current.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
            || (current.ArmorItemData != null && current.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
            || (current.ItemData != null && current.ItemData.itemStatus == Item.ItemStatus.EQUIPPED))
        {
            // The error panel is shown before it is looked up, so GetActiveScreen can return it
            // and take the message.
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage("Cannot trade equipped item");
            return;
        }
        // This screen closes before any branch below, so it is gone even when nothing ends up
        // offered.
        OnBack();
        // In the market, items and materials skip the slot fill here. The counter panel takes
        // over, so only weapons and armor reach the market path below.
        if (tradeToScreen != null && (current.ItemData != null || current.MaterialItemData != null))
        {
            UIScreenManager.Instance.Show("TradeItemCounterPanel");
            return;
        }
        // The market uses its single register slot. A direct trade takes the first EMPTY slot, and
        // when all slots are FULL this gives null and the method stops.
        TradeSlot slot = tradeToScreen != null ? tradeToScreen.TradeSlot : Array.Find(myPlayerTradeScreen.TradeSlots, s => s.TradeSlotState == TradeSlot.SlotState.EMPTY);
        // Bag indexes repeat across tabs, so a match needs the same slot index and the same kind
        // of data. A material matches a FULL slot with that index whose weapon, armor and item
        // fields are all null.
        bool offered = tradeToScreen == null && Array.Exists(myPlayerTradeScreen.TradeSlots, s => s.TradeSlotState == TradeSlot.SlotState.FULL
            && s.SlotIndex == current.SlotIndex && (s.WeaponItemData != null) == (current.WeaponItemData != null)
            && (s.ArmorItemData != null) == (current.ArmorItemData != null) && (s.ItemData != null) == (current.ItemData != null));
        if (slot == null || offered)
        {
            return;
        }
        // Any earlier contents of the slot are cleared first. In the market this replaces what the
        // register slot held.
        slot.ResetData();
        slot.TradeSlotState = TradeSlot.SlotState.FULL;
        slot.SlotIndex = current.SlotIndex;
        // Each field is set from the bag slot through ObjectCloner.Clone, or set to null, so the
        // slot carries the same kind of data as the bag slot.
        slot.WeaponItemData = current.WeaponItemData != null ? ObjectCloner.Clone(current.WeaponItemData) : null;
        slot.ArmorItemData = current.ArmorItemData != null ? ObjectCloner.Clone(current.ArmorItemData) : null;
        slot.ItemData = current.ItemData != null ? ObjectCloner.Clone(current.ItemData) : null;
        slot.MaterialItemData = current.MaterialItemData != null ? ObjectCloner.Clone(current.MaterialItemData) : null;
        slot.InitializeDefaultTradeSlot();
        slot.InitializeTradeSlot();
        if (tradeToScreen != null)
        {
            tradeToScreen.ResetItemText();
            // Only a weapon or armor gets here, because items and materials returned at the
            // counter-panel branch. Anything that is not a weapon is therefore read as armor.
            tradeToScreen.SetItemNameLabel(inventoryScreen.TranslateItemName(current.WeaponItemData != null ? current.WeaponItemData.itemName : current.ArmorItemData.itemName));
            tradeToScreen.SetItemStatsLabel(slot);
            tradeToScreen.SetItemStats(string.Empty);
            tradeToScreen.SetSlotCountLabel(slot);
            tradeToScreen.SetSlotCount(string.Empty);
            tradeToScreen.SetItemTextTransform(slot);
            tradeToScreen.SelectedPanel();
        }
        else
        {
            // Kind codes sent to the other trader: weapon 1, armor 2, item 4, material 5. For
            // example, an armor slot sends 2. A material sends 5 because the first three fields
            // are null. Code 3 is never produced here.
            int kind = slot.WeaponItemData != null ? 1 : slot.ArmorItemData != null ? 2 : slot.ItemData != null ? 4 : 5;
            // The ?? chain picks the same field that the kind code was chosen from. JsonUtility
            // then serializes that object as the payload.
            object data = (object)slot.WeaponItemData ?? (object)slot.ArmorItemData ?? (object)slot.ItemData ?? slot.MaterialItemData;
            // The slot's position in TradeSlots goes with the payload, which tells the other
            // trader which of the slots the offer was placed in.
            PhotonNetworkMovement.SendToTrader("PlayerTradeItem", Array.IndexOf(myPlayerTradeScreen.TradeSlots, slot), kind, JsonUtility.ToJson(data));
        }
        // The bag marks what is now in the trade.
        inventoryScreen.StartCoroutine(current.WeaponItemData != null ? inventoryScreen.InitializeWeaponTab() : current.ArmorItemData != null
            ? inventoryScreen.InitializeArmorTab() : current.ItemData != null ? inventoryScreen.InitializeItemTab() : inventoryScreen.InitializeMaterialsTab());
    }

    /// <summary>
    /// Hides the six gem slots and all of their parts, as ItemDetailWindowScreen does, so the
    /// refresh that follows turns on only what applies.
    /// </summary>
    public void ResetGemStoneSlots()
    {
        // The count is fixed at six rather than taken from gemStoneSlots.Length.
        for (int i = 0; i < 6; i++)
        {
            GemStoneSlot slot = gemStoneSlots[i];
            slot.gameObject.SetActive(false);
            // Every listed part must be assigned, since each is dereferenced at the SetActive call
            // below.
            Component[] parts = { slot.addGemstoneButton, slot.gemStoneInfoButton, slot.removeButton, slot.unlockButton,
                slot.moonSprite, slot.sunSprite, slot.goldSprite, slot.moonRequirementLabel, slot.sunRequirementLabel,
                slot.goldRequirementLabel, slot.gemStoneSprite, slot.gemStoneStatLabel, slot.gemStoneFragmentSprite,
                slot.gemStoneCurrentStatLabel, slot.gemStoneArrowSprite, slot.gemStoneStatBonusLabel,
                slot.upgradeGemstoneButton, slot.upgradeGemstoneRequirementLabel, slot.blackOverlaySprite };
            foreach (Component part in parts)
            {
                part.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unlock costs of a gem socket, looked up as ItemDetailWindowScreen does: the first row whose
    /// grade (as text) and one-based socket match; no match gives 0.
    /// </summary>
    private int GetUnlockRequirement(string[] column, int equipmentGrade, int slot)
    {
        // UnlockGemstoneStarGrade, UnlockGemstoneEquipmentSlot and the cost column are parallel
        // arrays read by the same index i. The grade is compared as text, so grade 3 matches a row
        // whose star grade is "3".
        for (int i = 0; i < InventoryDataHandler.Instance.UnlockGemstoneStarGrade.Length; i++)
        {
            if (InventoryDataHandler.Instance.UnlockGemstoneStarGrade[i] == equipmentGrade.ToString()
                && InventoryDataHandler.Instance.UnlockGemstoneEquipmentSlot[i] == slot)
            {
                // The first matching row wins, so a later duplicate row is ignored. A non-numeric
                // cell makes int.Parse throw.
                return int.Parse(column[i]);
            }
        }
        return 0;
    }

    public int GetMoonRequirement(int equipmentGrade, int slot)
    {
        return GetUnlockRequirement(InventoryDataHandler.Instance.UnlockGemstoneMoonstoneRequired, equipmentGrade, slot);
    }

    public int GetSunRequirement(int equipmentGrade, int slot)
    {
        return GetUnlockRequirement(InventoryDataHandler.Instance.UnlockGemstoneSunstoneRequired, equipmentGrade, slot);
    }

    public int GetGoldRequirement(int equipmentGrade, int slot)
    {
        return GetUnlockRequirement(InventoryDataHandler.Instance.UnlockGemstoneGoldRequired, equipmentGrade, slot);
    }

    /// <summary>
    /// Upgrade increment of the gemstone with this exact name; 0f for an unknown name.
    /// </summary>
    public float GetMultiplier(string gemstone)
    {
        for (int i = 0; i < InventoryDataHandler.Instance.AvailableGemStones.Length; i++)
        {
            if (InventoryDataHandler.Instance.AvailableGemStones[i] == gemstone)
            {
                // The increment column is parallel to AvailableGemStones. On a duplicate name the
                // first row wins, and a cell that is not a float makes float.Parse throw.
                return float.Parse(InventoryDataHandler.Instance.AvailableGemStoneUpgradeIncrement[i]);
            }
        }
        return 0f;
    }

    /// <summary>
    /// Fragments needed for the next gem upgrade: the base value plus 3.9 per upgrade done,
    /// rounded at each step, as ItemDetailWindowScreen counts it.
    /// </summary>
    public int GetFragmentValueV3(int upgradeCount)
    {
        // Only the first entry of the fragment table is used as the base.
        float fragRequired = float.Parse(InventoryDataHandler.Instance.CreateAndInsertGemstoneFragRequired[0]);
        for (int i = 0; i < upgradeCount; i++)
        {
            // The running value is rounded before 3.9 is added. With a base of 100 and two
            // upgrades: 100 + 3.9 = 103.9, which rounds to 104. Then 104 + 3.9 = 107.9, which
            // rounds to 108, so each step adds 4. A count of 0 or less returns the rounded base.
            fragRequired = Mathf.RoundToInt(fragRequired) + 3.9f;
        }
        return Mathf.RoundToInt(fragRequired);
    }

    /// <summary>
    /// The order here defines the stat index. Index 1 is "ATK" and index 17 is "RETURN DMG". These
    /// English keys are passed to Localization.Localize.
    /// </summary>
    private static readonly string[] STAT_ATTRIBUTES = { "ATK", "HIT RATE", "CRIT RATE", "CRIT DMG", "SKILL BONUS DMG",
        "STUN CHANCE", "FREEZE CHANCE", "POISON CHANCE", "ARMOR POINTS", "DODGE RATE", "MP", "MP REGEN",
        "BONUS GOLD DROP", "BONUS EXP", "HP", "HP REGEN", "RETURN DMG" };

    /// <summary>
    /// Localized label of a gem stat index from 1 to 17; any other index gives an empty string.
    /// </summary>
    public string GetStatAttribute(int statNum)
    {
        // The bound comes from the array length of 17, so 0, negative numbers and 18 or more give
        // an empty string.
        if (statNum < 1 || statNum > STAT_ATTRIBUTES.Length)
        {
            return string.Empty;
        }
        return Localization.Localize(STAT_ATTRIBUTES[statNum - 1]);
    }
}
