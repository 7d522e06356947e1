/*
 * Drives the HUD of the mining and gathering scene. In the "Mine" scene, Start wires the HP and MP
 * potion widgets from fixed child positions under PotionGroup, fills them from the two equipped
 * potion slots, starts the ambience, and runs SettingSword to choose the tool atlas and sprite
 * from the level of production skill 107. Every frame, Update counts down both potion cooldowns
 * and drives their overlay fill. HpPotionChecker and MpPotionChecker apply a potion, refresh the
 * slider, lower the count in both the equipment slot and the matching inventory slot, and restart
 * the server save. Static fields such as Jungle, tempatlas and MiningSpriteName are shared with
 * other scripts, and Jungle switches every cave-or-forest choice.
 */
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A scene component that is reached through the lazy static Get accessor rather than through an
/// inspector reference.
/// </summary>
public class ProductionManager : MonoBehaviour
{
    private static ProductionManager Instance;
    /// <summary>
    /// Returns the cached instance. If there is none, it searches the loaded scene, and if that
    /// also fails it creates a GameObject named "ProductionManager" carrying this component, so
    /// callers never receive null. OnDestroy clears the cache, so the next access searches or
    /// creates again.
    /// </summary>
    public static ProductionManager Get
    {
        get
        {
            if (Instance == null)
            {
                Instance = FindObjectOfType(typeof(ProductionManager)) as ProductionManager;
                if (Instance == null)
                {
                    var go = new GameObject();
                    go.name = "ProductionManager";
                    Instance = go.AddComponent<ProductionManager>();
                }
            }
            return Instance;
        }
    }
    public static bool Mining { get; set; }
    public static bool Collection { get; set; }

    /// <summary>
    /// Hp_UsedCount is incremented once for each successful HP potion use in HpPotionChecker.
    /// MpPotionChecker adjusts Mp_UsedCount once for each successful MP use.
    /// </summary>
    [HideInInspector]
    public int Mp_UsedCount = 0;
    [HideInInspector]
    public int Hp_UsedCount = 0;

    [SerializeField] public float MpConsumption;
    [SerializeField] public float HpConsumption;

    private readonly string MineText = "채굴 중";
    private readonly string CollectionText = "채집 중";
    /// <summary>
    /// These prefixes match the MiningSpriteName values that SettingSword builds: "pickax_" when
    /// Jungle is false and "sickle_" when it is true.
    /// </summary>
    public readonly string[] ProductionIcon = { "pickax_", "sickle_" };
    public readonly string[] MaterialImage = { "Iron Ore", "Mithril", "Orihalcon", "Meteorite", "Borage", "Thyme" };

    [SerializeField] public int MinimalMaterialAcquisition = 0; 
    [SerializeField] public int MaximumMaterialAcquisition;
    [Header("value")]
    [SerializeField] public float ProductionTime = 4f; 
    [SerializeField] public float DelayTime = 2f;

    public static bool m_bProducing = false;

    /// <summary>
    /// The first child of PotionGroup is the HP slot, the second is the MP slot, and the third
    /// holds the localized mode label. Start and the Set*PotionSlot methods read them by index.
    /// </summary>
    [Header("Poition")]
    public GameObject PotionGroup;
    /// <summary>
    /// These references are hidden in the inspector and filled in at runtime from PotionGroup's
    /// children, so their Image and Text fields stay unset until Start or
    /// SetHPPotionSlot/SetMPPotionSlot has run.
    /// </summary>
    [HideInInspector]
    public ProductionPOITION HpPotion;
    [HideInInspector]
    public ProductionPOITION MpPotion;

    public Transform ChildSprite;
    /// <summary>
    /// When false, the code picks cave ambience, the "Mining" label, the pickaxe atlas and pickax_
    /// sprites. When true, it picks forest ambience, "Gathering", the scythe atlas and sickle_
    /// sprites.
    /// </summary>
    public static bool Jungle = false;

    [Header("Button")]
    public UnityEngine.UI.Image BackButtonImage;

    public static int ProductionCount = 0;

    [SerializeField] public RuntimeAnimatorController pickeax_controller;

    int LoadingTimer2 = 0;
    /// <summary>
    /// Holds the rounded current HP that HpSliderChange uses for the numeric label.
    /// </summary>
    int tempCurHp = 0;
    private float ColorTime = 1f;

    [SerializeField] public GameObject MpNotificationWindow;
    [HideInInspector]
    public Image MpNotificationImage;
    [HideInInspector]
    public Text MpNotificationText;
    int tempCurMp = 0;

    /// <summary>
    /// Counts the 0.2-second polls SettingSword makes while waiting for a Photon connection. It
    /// stops rising at 20 and is reset to 0 once connected.
    /// </summary>
    int m_iConnected = 0;

    /// <summary>
    /// Reset to null in Start. SettingSword then sets it to the atlas named by
    /// GameInformation.SwordAtlas before replacing SwordAtlas, so it holds the previously equipped
    /// sword atlas.
    /// </summary>
    public static AtlasAsset tempatlas = null;
    /// <summary>
    /// Tool sprite name chosen in SettingSword from the skill 107 level, for example "pickax_2" in
    /// the cave at level 3.
    /// </summary>
    public static string MiningSpriteName = null;

    #region Unity Functions
    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        // The notification window is only wired in the "Mine" scene, so MpNotificationImage and
        // MpNotificationText stay null everywhere else.
        if (GameInformation.SceneName != "Mine")
        {
            return;
        }
        MpNotificationImage = MpNotificationWindow.GetComponent<UnityEngine.UI.Image>();
        MpNotificationText = MpNotificationWindow.GetComponentInChildren<UnityEngine.UI.Text>();
        // Caches the window's Image and its first child Text, then hides the window until
        // something shows it.
        MpNotificationWindow.SetActive(false);
        ChatUI.chatUi.OpenChatBox = true;
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Start does all of its wiring only in the "Mine" scene. In other scenes the potion widget
        // references stay unset.
        if (GameInformation.SceneName != "Mine")
        {
            return;
        }

        PlayerControllerLobby.g_EffectPlaying = false;
        tempatlas = null;
        // Passing null skips the weapon material fade and WeaponChange, so this call only waits
        // for the connection, selects the atlas and sprite, and calls ProductionStart.SetImage.
        StartCoroutine(SettingSword(null));
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM(!Jungle ? "Cave_ambience" : "Forest_Ambience", true, -1f, 1f);

        // Inside each potion slot, child 0 is the icon, child 1 the count text and child 2 the
        // cooldown overlay. Reordering the hierarchy would bind the wrong components.
        var huds = PotionGroup.GetComponent<Transform>();
        HpPotion.PoitionImage = huds.GetChild(0).GetChild(0).GetComponent<Image>();
        HpPotion.PoitionText = huds.GetChild(0).GetChild(1).GetComponent<Text>();
        HpPotion.PoitionColldownImage = huds.GetChild(0).GetChild(2).GetComponent<Image>();
        // Turns off best-fit so the count always renders at a fixed size of 20.
        HpPotion.PoitionText.resizeTextForBestFit = false;
        HpPotion.PoitionText.fontSize = 20;

        MpPotion.PoitionImage = huds.GetChild(1).GetChild(0).GetComponent<Image>();
        MpPotion.PoitionText = huds.GetChild(1).GetChild(1).GetComponent<Text>();
        MpPotion.PoitionColldownImage = huds.GetChild(1).GetChild(2).GetComponent<Image>();
        MpPotion.PoitionText.resizeTextForBestFit = false;
        MpPotion.PoitionText.fontSize = 20;

        // The icon sprite is loaded and shown only when the slot holds a named item. Otherwise the
        // image keeps its prefab state.
        if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName))
        {
            HpPotion.PoitionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
            HpPotion.PoitionImage.color = Color.white;
            HpPotion.PoitionImage.gameObject.SetActive(true);
        }

        // A count of zero or less shows an empty label instead of "0". For example, 3 shows "3"
        // and 0 shows nothing.
        HpPotion.PoitionText.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount <= 0 ? string.Empty : 
            EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();

        if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName))
        {
            MpPotion.PoitionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
            MpPotion.PoitionImage.color = Color.white;
            MpPotion.PoitionImage.gameObject.SetActive(true);
        }

        MpPotion.PoitionText.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount <= 0 ? string.Empty :
            EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();

        // The third child of PotionGroup shows the localized mode name, chosen by Jungle.
        huds.GetChild(2).GetComponent<Text>().text = Localization.Localize(!Jungle ? "Mining" : "Gathering");
    }

    // Update is called once per frame
    private void Update()
    {
        //Cooldown
        //HP
        if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown > 0)
        {
            // The cooldown is shared data on the equipped slot's ItemData, so HpPotionChecker
            // reads the same value that this loop counts down.
            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown > 0)
            {
                // The cooldown drops by three units per second. For example, an itemMaxCooldown of
                // 6 runs out in about 2 seconds.
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown -= Time.deltaTime * 3f;

                // The first frame after a use activates the overlay and reloads the icon sprite.
                // Later frames only update the fill.
                if (!HpPotion.PoitionColldownImage.gameObject.activeInHierarchy)
                {
                    HpPotion.PoitionColldownImage.gameObject.SetActive(true);

                    HpPotion.PoitionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", 
                        GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
                }
                // The fill is remaining divided by maximum. For example, 3 left of 6 gives 0.5.
                HpPotion.PoitionColldownImage.fillAmount = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown / EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemMaxCooldown;
            }
            // Clamping to exactly 0 matters: the check below hides the overlay only at 0.0, and
            // both checkers allow a use only when the cooldown equals 0.
            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown < 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown = 0;
            }

            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown == 0.0f &&
                HpPotion.PoitionColldownImage.gameObject.activeInHierarchy)
            {
                HpPotion.PoitionColldownImage.gameObject.SetActive(false);
            }
        }
        //MP
        if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown > 0)
        {
            // This is the same countdown as the HP slot, applied to slot two and the MP widget.
            if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown > 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown -= Time.deltaTime * 3f;
                if (!MpPotion.PoitionColldownImage.gameObject.activeInHierarchy)
                {
                    MpPotion.PoitionColldownImage.gameObject.SetActive(true);

                    MpPotion.PoitionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                        GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
                }
                MpPotion.PoitionColldownImage.fillAmount = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown / EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemMaxCooldown;
            }
            if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown < 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown = 0;
            }

            if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown == 0.0f
                && MpPotion.PoitionColldownImage.gameObject.activeInHierarchy)
            {
                MpPotion.PoitionColldownImage.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region Potion
    /// <summary>
    /// The guards run in order. Nothing happens when the player is dead or HP is full. An empty
    /// slot only triggers a save. While the cooldown is above 0 the call does nothing. The amount
    /// is added directly to CurHp, and PotEquipSlot only selects which widget gets refreshed.
    /// </summary>
    public void HpPotionChecker(int PotEquipSlot, float hpPercentage, bool isOnClick = false)
    {
        var potSlot = EquipmentDataHandlerVer2.Instance.PotionSlotOne;

        if (GameInformation.CurHp <= 0)
        {
            return;
        }
        if (GameInformation.CurHp == GameInformation.MaxHp)
        {
            return;
        }
        if (potSlot.ItemData.itemCount <= 0)
        {
            StartCoroutine(SavePotion());
            return;
        }
        if (potSlot.ItemData.itemCooldown == 0)
        {
            SoundManager.Instance.PlaySFX("UsePotion");
        }


        if (potSlot.ItemData.itemCooldown == 0)
        {
            // The amount is added and then capped at MaxHp. For example, CurHp 90 plus 30 with
            // MaxHp 100 gives 120, which is capped to 100.
            GameInformation.CurHp += hpPercentage;
            if (GameInformation.CurHp > GameInformation.MaxHp)
            {
                GameInformation.CurHp = GameInformation.MaxHp;
            }
            // The networked player controller's HP is mirrored only while Photon is connected.
            if (PhotonNetwork.connected)
            {
                PlayerController.playerController.playerHp = GameInformation.CurHp;
            }
            Hp_UsedCount++;

            HpSliderChange();

            // Restarting the cooldown at its maximum is what makes Update show the overlay and
            // block further uses until it returns to 0.
            potSlot.ItemData.itemCooldown = potSlot.ItemData.itemMaxCooldown;



            potSlot.ItemData.itemCount--;

            // The inventory slot with the same itemID is kept at the same count. This requires
            // that slot to exist, because Find returns null otherwise.
            InventoryDataHandler.Instance.ItemInventorySlot.Find(x => x.ItemData.itemID == potSlot.ItemData.itemID).ItemData.itemCount = potSlot.ItemData.itemCount;

            // A value of 1 refreshes the HP widget and any other value refreshes the MP widget.
            // When the count reaches 0, the widget is cleared to "0", the slot is marked EMPTY and
            // FirstLoadItem is reset.
            if (PotEquipSlot == 1)
            {
                if (potSlot.ItemData.itemCount <= 0)
                {
                    HpPotion.PoitionImage.sprite = null;
                    HpPotion.PoitionText.text = "0";
                    HpPotion.PoitionImage.gameObject.SetActive(false);
                    potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
                    InventoryDataHandler.Instance.FirstLoadItem = false;
                }
                else
                {
                    HpPotion.PoitionText.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
                }
            }
            else
            {
                if (potSlot.ItemData.itemCount <= 0)
                {
                    MpPotion.PoitionImage.sprite = null;
                    MpPotion.PoitionText.text = "0";
                    MpPotion.PoitionImage.gameObject.SetActive(false);
                    potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
                    InventoryDataHandler.Instance.FirstLoadItem = false;
                }
                else
                {
                    MpPotion.PoitionText.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
                }
            }

            // StopCoroutine with a string only stops coroutines that were started with that
            // string. It cancels a pending named save before starting a fresh one, but not saves
            // started through the IEnumerator overload.
            StopCoroutine("SavePotion");
            StartCoroutine("SavePotion");
        }
    }
    /// <summary>
    /// Follows the same flow as HpPotionChecker, but against slot two, CurMp and MaxMp. It still
    /// returns when CurHp is 0 or below, so a dead player cannot drink MP either. It does not
    /// mirror MP to the network player controller.
    /// </summary>
    public void MpPotionChecker(int PotEquipSlot, float mpPercentage, bool isOnClick = false)
    {
        var potSlot = EquipmentDataHandlerVer2.Instance.PotionSlotTwo;

        if (GameInformation.CurHp <= 0)
        {
            return;
        }
        if (GameInformation.CurMp == GameInformation.MaxMp)
        {
            return;
        }
        if (potSlot.ItemData.itemCount <= 0)
        {
            StartCoroutine(SavePotion());
            return;
        }

        if (potSlot.ItemData.itemCooldown == 0)
        {
            SoundManager.Instance.PlaySFX("UsePotion");
        }

        if (potSlot.ItemData.itemCooldown == 0)
        {
            // The amount is added and then capped at MaxMp, in the same way as the HP path.
            GameInformation.CurMp += mpPercentage;
            if (GameInformation.CurMp > GameInformation.MaxMp)
            {
                GameInformation.CurMp = GameInformation.MaxMp;
            }
            Mp_UsedCount--;

            MpSliderChange();

            potSlot.ItemData.itemCooldown = potSlot.ItemData.itemMaxCooldown;


            potSlot.ItemData.itemCount--;

            InventoryDataHandler.Instance.ItemInventorySlot.Find(x => x.ItemData.itemID == potSlot.ItemData.itemID).ItemData.itemCount = potSlot.ItemData.itemCount;

            if (PotEquipSlot == 1)
            {
                if (potSlot.ItemData.itemCount <= 0)
                {
                    HpPotion.PoitionImage.sprite = null;
                    HpPotion.PoitionText.text = "0";
                    HpPotion.PoitionImage.gameObject.SetActive(false);
                    potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
                    InventoryDataHandler.Instance.FirstLoadItem = false;
                }
                else
                {
                    HpPotion.PoitionText.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
                }
            }
            else
            {
                if (potSlot.ItemData.itemCount <= 0)
                {
                    MpPotion.PoitionImage.sprite = null;
                    MpPotion.PoitionText.text = "0";
                    MpPotion.PoitionImage.gameObject.SetActive(false);
                    potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
                    InventoryDataHandler.Instance.FirstLoadItem = false;
                }
                else
                {
                    MpPotion.PoitionText.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
                }
            }

            StopCoroutine("SavePotion");
            StartCoroutine("SavePotion");
        }
    }

    /// <summary>
    /// Runs the server save routine as a nested coroutine on this component, so it can be started
    /// and stopped by name from the checkers.
    /// </summary>
    public IEnumerator SavePotion()
    {
        yield return StartCoroutine(ServerFunction.Save.SavePotion());
    }
    #endregion

    #region Slider
    /// <summary>
    /// Returns silently unless the active "MinePanel" screen is a MineHUDPanel. The label shows the
    /// rounded HP, capped at MaxHp, or "0" when HP is zero or less. For example, CurHp 45.6 of 100
    /// shows "46" and a fill of 0.456.
    /// </summary>
    public void HpSliderChange()
    {
        var UI = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
        if (UI == null)
        {
            return;
        }
        tempCurHp = Mathf.RoundToInt(GameInformation.CurHp);

        if (tempCurHp > GameInformation.MaxHp)
        {
            UI.HpNumerator.text = GameInformation.MaxHp.ToString();
        }
        else if (GameInformation.CurHp > 0)
        {
            UI.HpNumerator.text = tempCurHp.ToString();
        }
        else
        {
            UI.HpNumerator.text = "0";
        }

        // The fill uses the unrounded value, so it can differ slightly from the rounded number in
        // the label.
        UI.HpSlider.fillAmount = GameInformation.CurHp / GameInformation.MaxHp;
    }
    /// <summary>
    /// Mirrors HpSliderChange for MP: a rounded label capped at MaxMp, "0" when MP is zero or less,
    /// and a fill of CurMp divided by MaxMp.
    /// </summary>
    public void MpSliderChange()
    {
        var UI = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
        if (UI == null)
        {
            return;
        }
        tempCurMp = Mathf.RoundToInt(GameInformation.CurMp);

        if (tempCurMp > GameInformation.MaxMp)
        {
            UI.MpNumerator.text = GameInformation.MaxMp.ToString();
        }
        else if (GameInformation.CurMp > 0)
        {
            UI.MpNumerator.text = tempCurMp.ToString();
        }
        else
        {
            UI.MpNumerator.text = "0";
        }

        UI.MpSlider.fillAmount = GameInformation.CurMp / GameInformation.MaxMp;
    }
    #endregion

    #region Util

    /// <summary>
    /// Fully refreshes both potion widgets from the equipped slots. A null ItemData or an empty
    /// name hides the icon, makes it transparent and shows "0". Otherwise it loads the sprite and
    /// shows the count, including "0", whereas Start leaves a zero count blank.
    /// </summary>
    public void PotionUpdate()
    {
        if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData == null || string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName))
        {
            HpPotion.PoitionImage.gameObject.SetActive(false);
            HpPotion.PoitionImage.color = new Color(0, 0, 0, 0);
            HpPotion.PoitionText.text = "0";
        }
        else
        {
            HpPotion.PoitionImage.gameObject.SetActive(true);
            HpPotion.PoitionImage.color = new Color(1, 1, 1, 1);
            HpPotion.PoitionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
            HpPotion.PoitionText.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
        }

        if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData == null || string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName))
        {
            MpPotion.PoitionImage.gameObject.SetActive(false);
            MpPotion.PoitionImage.color = new Color(0, 0, 0, 0);
            MpPotion.PoitionText.text = "0";
        }
        else
        {
            MpPotion.PoitionImage.gameObject.SetActive(true);
            MpPotion.PoitionImage.color = new Color(1, 1, 1, 1);
            MpPotion.PoitionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
            MpPotion.PoitionText.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
        }
    }

    /// <summary>
    /// Resolves the MP widget references from PotionGroup's second child and refreshes them. Unlike
    /// PotionUpdate, an empty slot keeps its icon state and only its count text is rewritten.
    /// </summary>
    public void SetMPPotionSlot()
    {
        MpPotion.PoitionImage = PotionGroup.transform.GetChild(1).GetChild(0).GetComponent<Image>();
        MpPotion.PoitionText = PotionGroup.transform.GetChild(1).GetChild(1).GetComponent<Text>();
        MpPotion.PoitionColldownImage = PotionGroup.transform.GetChild(1).GetChild(2).GetComponent<Image>();

        if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName))
        {
            MpPotion.PoitionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
            MpPotion.PoitionImage.color = Color.white;
            MpPotion.PoitionImage.gameObject.SetActive(true);
        }
        MpPotion.PoitionText.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
    }

    /// <summary>
    /// Does the same as SetMPPotionSlot for the HP widget, under PotionGroup's first child.
    /// </summary>
    public void SetHPPotionSlot()
    {
        HpPotion.PoitionImage = PotionGroup.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        HpPotion.PoitionText = PotionGroup.transform.GetChild(0).GetChild(1).GetComponent<Text>();
        HpPotion.PoitionColldownImage = PotionGroup.transform.GetChild(0).GetChild(2).GetComponent<Image>();

        if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName))
        {
            HpPotion.PoitionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
            HpPotion.PoitionImage.color = Color.white;
            HpPotion.PoitionImage.gameObject.SetActive(true);
        }
        HpPotion.PoitionText.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
    }

    /// <summary>
    /// Polls every 0.2 real-time seconds until Photon connects, with no limit. After 20 polls it
    /// logs on each further poll. When a skeleton is passed, the weapon material's "_Black" colour
    /// is faded in before the atlas swap and cleared afterwards.
    /// </summary>
    public IEnumerator SettingSword(SkeletonAnimation players)
    {
        while (!PhotonNetwork.connected)
        {
            if (m_iConnected >= 20)
            {
                Debug.Log("SettingSword::PhotonConnected");
            }
            else
            {
                ++m_iConnected;
            }
            yield return new WaitForSecondsRealtime(0.2f);
        }
        m_iConnected = 0;

        if (players != null)
        {
            Material mat = null;
            if (players != null)
            {
                // The weapon material is found by its main texture name, "swordsman_weapon".
                mat = Array.Find((players as SkeletonAnimation).GetComponent<MeshRenderer>().materials, x => x.mainTexture.name == "swordsman_weapon");
                mat.SetColor("_Black", Color.white);
            }

            mat.SetColor("_Black", Color.white);
            float time = 0;
            Color nowColor = Color.white;
            yield return time;

            // Over 1.5 seconds, red and green rise from 0 to 1 and blue rises to 1.3. For example,
            // at 0.75 seconds the colour is (0.5, 0.5, 0.65).
            while (time < 1.5f)
            {
                time += Time.deltaTime;

                nowColor.r = time / 1.5f;
                nowColor.g = time / 1.5f;
                if (nowColor.b > 0)
                {
                    nowColor.b = (time / 1.5f) * 1.3f;
                }
                else
                {
                    nowColor.b = 0;
                }

                mat.SetColor("_Black", nowColor);
                yield return time;
            }
            mat.SetColor("_Black", Color.white);
        }

        if (PhotonNetwork.connected)
        {
            PhotonNetwork.playerName = GameInformation.FinalUsername;

            // Saves the atlas named by the current SwordAtlas before SwordAtlas is replaced below.
            tempatlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle",
                GameInformation.swordAtlasAssetBundleVersion, GameInformation.SwordAtlas.name);

            // The atlas name is the tool base plus the skill 107 level, with level 0 treated as 1.
            // For example, the cave at level 3 gives "swordsman_Atlas_pickaxe3".
            string atlasName = !Jungle ? "swordsman_Atlas_pickaxe" : "swordsman_Atlas_scythe";

            if (SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 107).SkillItemData.skillLevel == 0)
            {
                atlasName += "1";
            }
            else
            {
                atlasName += SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 107).SkillItemData.skillLevel;
            }

            if (Jungle)
            {
                GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle",
                GameInformation.swordAtlasAssetBundleVersion, atlasName);
            }
            else
            {
                GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle",
                GameInformation.swordAtlasAssetBundleVersion, atlasName);
            }

            // Publishes the chosen atlas name as the "PlayerSword" player property.
            GameInfoProperties.SetProperties(() => GameInfoProperties.playerProps["PlayerSword"] = GameInformation.SwordAtlas.name);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Cave sprites use level minus one (pickax_0 to pickax_4) and jungle sprites use the level
        // (sickle_1 to sickle_5). Levels 0 and 1 share the first sprite. Any level outside 0 to 5
        // leaves MiningSpriteName unchanged.
        switch (SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 107).SkillItemData.skillLevel)
        {
            case 0:
            case 1:
                MiningSpriteName = !Jungle ? "pickax_0" : "sickle_1";
                break;
            case 2:
                MiningSpriteName = !Jungle ? "pickax_1" : "sickle_2";
                break;
            case 3:
                MiningSpriteName = !Jungle ? "pickax_2" : "sickle_3";
                break;
            case 4:
                MiningSpriteName = !Jungle ? "pickax_3" : "sickle_4";
                break;
            case 5:
                MiningSpriteName = !Jungle ? "pickax_4" : "sickle_5";
                break;
        }

        // Runs only after MiningSpriteName has been set above.
        ProductionStart.SetImage();

        if (players != null)
        {
            // Applies the new atlas to the skeleton's sword slot, then sets "_Black" to
            // Color.clear, which ends the fade.
            WeaponChange(players);
            Array.Find((players as SkeletonAnimation).GetComponent<MeshRenderer>().materials, x => x.mainTexture.name == "swordsman_weapon").SetColor("_Black", Color.clear);
        }
    }

    /// <summary>
    /// Runs the same colour ramp as SettingSword, but over 3 seconds, and finishes with "_Black"
    /// set to Color.clear. For example, at 1.5 seconds the colour is (0.5, 0.5, 0.65).
    /// </summary>
    IEnumerator OutColor(Material mat, float fTime)
    {
        mat.SetColor("_Black", Color.white);
        float time = 0;
        Color nowColor = Color.white;
        while (time < 3f)
        {
            time += Time.deltaTime;

            nowColor.r = time / 3f;
            nowColor.g = time / 3f;
            if (nowColor.b > 0)
            {
                nowColor.b = (time / 3f) * 1.3f;
            }
            else
            {
                nowColor.b = 0;
            }

            mat.SetColor("_Black", nowColor);
            yield return time;
        }
        mat.SetColor("_Black", Color.clear);
    }

    /// <summary>
    /// Uses MeshPartsChanger to replace the SWORD slot's attachment with the SWORD region from
    /// GameInformation.SwordAtlas. SettingSword sets that atlas before calling this.
    /// </summary>
    public void WeaponChange(SkeletonAnimation players)
    {
        var meshPartsChanger = new MeshPartsChanger();
        var slotNames = new SlotNames();
        var attachmentNames = new AttachmentNames();
        var regionName = new RegionNames();

        meshPartsChanger.ChangeEquipment(players, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionName.SWORD, this);
    }
    #endregion

    /// <summary>
    /// Clears the static cache so that Get does not hand out this destroyed component and instead
    /// searches the scene or creates a new one.
    /// </summary>
    private void OnDestroy()
    {
        Instance = null;
    }
}
