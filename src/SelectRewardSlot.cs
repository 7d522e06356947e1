/*
 * Shows one selectable reward tile. Initialize fills it with an item ID, icon, localized label and
 * amount and binds its button; ResetSlot marks it empty. A click moves the reward screen's
 * highlight onto this tile and passes the tile to RewardSelectScreen.OnSlotClick, which later
 * reads SlotIndex, ItemID and SlotAmt.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectRewardSlot : MonoBehaviour
{
    /// <summary>
    /// ID for the evolution stones
    /// </summary>
    private enum Evolution_Stone_ID
    {
        FIGHTER_EVOLUTION_STONE_ID = 0,
        MAGE_EVOLUTION_STONE_ID = 10,
        ARCHER_EVOLUTION_STONE_ID = 11,
        ASSASSIN_EVOLUTION_STONE_ID = 12,
        SUPPORT_EVOLUTION_STONE_ID = 13,
        TANK_EVOLUTION_STONE_ID = 14,
    }

    /// <summary>
    /// A slot is EMPTY after ResetSlot and FULL after Initialize.
    /// </summary>
    public enum SlotsStatus
    {
        EMPTY,
        FULL,
        SIZE
    }

    [SerializeField]
    private SlotsStatus slotStatus;

    [SerializeField]
    private int slotIndex;

    [SerializeField]
    private int itemID;

    [SerializeField]
    private Image slotIcon;

    [SerializeField]
    private Text slotLabel;

    [SerializeField]
    private Text slotAmtLabel;

    /// <summary>
    /// Only Initialize sets this amount. ResetSlot leaves it, the labels and the icon untouched.
    /// </summary>
    private int slotAmt;

    private Button button;

    public SlotsStatus SlotStatus
    {
        get
        {
            return slotStatus;
        }
        set
        {
            slotStatus = value;
        }
    }

    public int SlotIndex
    {
        get
        {
            return slotIndex;
        }
        set
        {
            slotIndex = value;
        }
    }

    public int ItemID
    {
        get
        {
            return itemID;
        }
        set
        {
            itemID = value;
        }
    }

    public Image SlotIcon
    {
        get
        {
            return slotIcon;
        }
        set
        {
            slotIcon = value;
        }
    }

    public Text SlotAmtLabel
    {
        get
        {
            return slotAmtLabel;
        }
        set
        {
            slotAmtLabel = value;
        }
    }

    public Text SlotLabel
    {
        get
        {
            return slotLabel;
        }
        set
        {
            slotLabel = value;
        }
    }

    public int SlotAmt
    {
        get
        {
            return slotAmt;
        }
    }

    public void Initialize(int slotIndex, string ItemID_String, string ItemName, int slotAmt)
    {
        SlotStatus = SlotsStatus.FULL;
        button = this.transform.GetComponent<Button>();
        // Removing old listeners first keeps a single handler, even though PageSetting
        // reinitializes the same slot on every page turn.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnSlotClick);
        SlotIndex = slotIndex;
        SlotIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Net.DBURL + "AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, ItemName);
        string temp = Localization.Localize(ItemName);
        // Spaces become line breaks, so a three-word localized name prints on three lines.
        SlotLabel.text = temp.Replace(" ", "\n");
        // A non-numeric ID string leaves itemID at 0, because TryParse sets 0 on failure.
        int.TryParse(ItemID_String, out itemID);
        this.slotAmt = slotAmt;
        SlotAmtLabel.text = "X " + slotAmt;
    }

    public void OnSlotClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0, 1f, -1f);
        // This assumes RewardSelectPanel is active. The highlight is parented to this tile at its
        // local origin with sorting order 1 before the screen records the pick.
        RewardSelectScreen rewardScreen = (RewardSelectScreen)UIScreenManager.Instance.GetActiveScreen("RewardSelectPanel");
        rewardScreen.ChoiceAnimationPrefab.SetActive(true);
        rewardScreen.ChoiceAnimationPrefab.GetComponent<MeshRenderer>().sortingOrder = 1;
        rewardScreen.ChoiceAnimationPrefab.transform.SetParent(this.transform);
        rewardScreen.ChoiceAnimationPrefab.transform.localPosition = Vector3.zero;
        rewardScreen.OnSlotClick(this);
    }

    public void ResetSlot()
    {
        // The index and item ID drop to -1. The button listener stays bound until the next
        // Initialize.
        SlotStatus = SlotsStatus.EMPTY;
        SlotIndex = -1;
        ItemID = -1;
    }
}
