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
    [SerializeField] private GemStoneSlot[] gemStoneSlots;

    [SerializeField] private TradeSlot tradeSlot;
    
    /// <summary>
    /// The Header order value only orders the decorators on this one field. It does not change the
    /// field order.
    /// </summary>
    [Space(10), Header("ITEM HEADER", order = 0), SerializeField] private Text itemNameLabel;
    [Space(10), Header("ITEM ICON, CATEGORY, AMOUNT", order = 1), SerializeField] private Image itemIconSprite;
    [SerializeField] private Image itemCategorySprite;
    [SerializeField] private Text itemCountLabel;
    [SerializeField] private List<Image> gradeList;
    [SerializeField] private Text itemRequiredLevelLabel;
    [SerializeField] private Text itemUpgradeLevelLabel;
    [SerializeField] private Text itemMaxUpgradeLabel;

    [Space(10), Header("ITEM DETAIL BUTTONS", order = 2), SerializeField] private Button useButton;
    /// <summary>
    /// Unity serializes public fields without SerializeField, so these buttons are set in the
    /// Inspector. Other scripts can also reach them.
    /// </summary>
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
    /// <summary>
    /// This field is private and not marked SerializeField, so the Inspector cannot override it. It
    /// starts at 100 on every instance unless code assigns it.
    /// </summary>
    private int gemstoneFragmentReqValue = 100;
    /// <summary>
    /// Public const strings are copied into any calling code when it compiles. After changing the
    /// text, recompile that code too.
    /// </summary>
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
    /// Routes through OnBack so the close button and back navigation share one path. Any change to
    /// OnBack also changes what closing does.
    /// </summary>
    public void OnCloseButtonClick ()
    {
        OnBack ();
    }
}
