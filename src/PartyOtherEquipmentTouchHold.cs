/*
 * Shows a press-and-hold detail popup for an item another player has equipped. When the scene is
 * "Lobby" and the lobby HUD reports other-player info as open, OnPointerDown fills the popup from
 * the EquipmentSlot on this same GameObject and arms two flags. Gear fills the name, attack or
 * armor, and gemstone labels; necklaces and rings fill the option labels through SetAccessoryText.
 * On the next frame, Update reveals equipmentDetailHold if any slot holds a nonzero item ID.
 * OnPointerUp clears the flags, so the following Update hides the popup. The isHold/isPassed pair
 * makes Update act once per press and once per release instead of every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Must sit on a GameObject that also carries an EquipmentSlot, because both Update and
/// OnPointerDown fetch it with GetComponent. Unity only delivers the pointer callbacks when an
/// EventSystem is present and this object receives raycasts.
/// </summary>
public class PartyOtherEquipmentTouchHold : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Root of the detail popup; every show and hide in this class is a SetActive call on it, and
    /// Update does nothing while it is unassigned.
    /// </summary>
    public GameObject equipmentDetailHold;

    /// <summary>
    /// Value labels receive text and visibility per item. The attack and armor caption labels are
    /// only switched off, by ResetOtherEquipmentInfo.
    /// </summary>
    [Space(10f)]
    [Header("OTHER EQUIPMENT LABELS")]
    [SerializeField] private Text otherEquipmentNameValueLabel = null;
    [SerializeField] private Text otherEquipmentAtkLabel = null;
    [SerializeField] private Text otherEquipmentAtkValueLabel = null;
    [SerializeField] private Text otherEquipmentArmorLabel = null;
    [SerializeField] private Text otherEquipmentArmorValueLabel = null;
    [SerializeField] private Text otherEquipmentGemFragOneValueLabel = null;
    [SerializeField] private Text otherEquipmentGemFragTwoValueLabel = null;
    [SerializeField] private Text otherEquipmentGemFragThreeValueLabel = null;
    [SerializeField] private Text otherEquipmentGemFragFourValueLabel = null;
    [SerializeField] private Text otherEquipmentGemFragFiveValueLabel = null;
    [SerializeField] private Text otherEquipmentGemFragSixValueLabel = null;

    // for v.2 accessory popup
    [SerializeField] private Text otherEquipmentMainOptionLabel = null;
    /// <summary>
    /// Sub-option labels 1 to 3 show SubOptions[0] to SubOptions[2]; SetAccessoryText empties and
    /// hides any label whose index is past the end of the array.
    /// </summary>
    [SerializeField] private Text otherEquipmentSubOptionLabel_1 = null;
    [SerializeField] private Text otherEquipmentSubOptionLabel_2 = null;
    [SerializeField] private Text otherEquipmentSubOptionLabel_3 = null;

    /// <summary>
    /// True from a Lobby press until the pointer is released; it selects which path Update takes.
    /// </summary>
    bool isHold = false;
    /// <summary>
    /// One-shot latch: false means Update still owes one show-or-hide pass for the current isHold
    /// state, and Update sets it true before doing that pass.
    /// </summary>
    bool isPassed = false;

    /// <summary>
    /// Applies popup visibility one frame after a press or release instead of inside the pointer
    /// handlers. With both flags false on the first frame, Update runs the release path once, so
    /// the popup starts hidden.
    /// </summary>
    void Update()
    {
        // Without a popup root there is nothing to toggle, and both latch branches dereference it.
        if (this.equipmentDetailHold == null) return;

        if (isHold)
        {
            // Setting the latch first means the slot checks below run once per press, even when no
            // branch matches and the popup stays as it was.
            if (!isPassed)
            {
                isPassed = true;
                // Looked up again on each press instead of cached, so it reflects whatever the
                // slot holds at that moment.
                EquipmentSlot equipmentSlot = base.gameObject.GetComponent<EquipmentSlot>();

                // A slot counts only when its data is non-null and its itemID is nonzero. Every
                // branch does the same thing, so the chain amounts to "show if any slot is
                // filled", and the order only decides which check short-circuits.
                if (equipmentSlot.WeaponItemData != null && equipmentSlot.WeaponItemData.itemID != 0)
                {
                    this.equipmentDetailHold.gameObject.SetActive(true);
                }
                else if (equipmentSlot.PantsItemData != null && equipmentSlot.PantsItemData.itemID != 0)
                {
                    this.equipmentDetailHold.gameObject.SetActive(true);
                }
                else if (equipmentSlot.ShirtItemData != null && equipmentSlot.ShirtItemData.itemID != 0)
                {
                    this.equipmentDetailHold.gameObject.SetActive(true);
                }
                else if (equipmentSlot.HelmItemData != null && equipmentSlot.HelmItemData.itemID != 0)
                {
                    this.equipmentDetailHold.gameObject.SetActive(true);
                }
                else if (equipmentSlot.ShoesItemData != null && equipmentSlot.ShoesItemData.itemID != 0)
                {
                    this.equipmentDetailHold.gameObject.SetActive(true);
                }
                else if (equipmentSlot.GauntletItemData != null && equipmentSlot.GauntletItemData.itemID != 0)
                {
                    this.equipmentDetailHold.gameObject.SetActive(true);
                }
                else if (equipmentSlot.NecklaceData != null && equipmentSlot.NecklaceData.ItemId != 0)
                {
                    this.equipmentDetailHold.gameObject.SetActive(true);
                }
                else if (equipmentSlot.Ring1Data != null && equipmentSlot.Ring1Data.ItemId != 0)
                {
                    this.equipmentDetailHold.gameObject.SetActive(true);
                }
                else if (equipmentSlot.Ring2Data != null && equipmentSlot.Ring2Data.ItemId != 0)
                {
                    this.equipmentDetailHold.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Release path, entered after OnPointerUp or on the first frame; the latch makes the
            // hide happen a single time until the next press or release resets it.
            if (!isPassed)
            {
                isPassed = true;
                // Hiding happens even if the press never showed the popup, which is harmless
                // because SetActive(false) on an inactive object changes nothing.
                this.equipmentDetailHold.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clearing both flags hands the hide to Update's else branch on the next frame. This also runs
    /// after presses that returned early, where it only repeats a hide.
    /// </summary>
    public void OnPointerUp(PointerEventData data)
    {
        this.isHold = false;
        this.isPassed = false;
    }

    /// <summary>
    /// Fills the popup labels immediately and arms the flags so the following Update decides
    /// visibility; text is written here, visibility mostly there.
    /// </summary>
    public void OnPointerDown(PointerEventData data)
    {
        // Screens are looked up by name on every press; the as casts give null whenever the
        // returned screen is not of the expected type.
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        MineHUDPanel minePanel = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;

        // In the Mine scene the press is ignored unless the mine panel reports other-player info
        // as open. When it is open, execution falls through to the Lobby test, which fails, so
        // nothing more happens there either.
        if (GameInformation.SceneName == "Mine" && minePanel.otherPlayerInfoClicked == false)
        {
            return;
        }

        // Only the Lobby scene with other-player info open arms the hold; presses in any other
        // scene or state leave the flags untouched.
        if (GameInformation.SceneName == "Lobby" && lobbyHUDScreen.otherPlayerInfoClicked == true)
        {
            // Arming here rather than in Update ties the reveal to this press. isPassed is reset
            // so Update runs its show pass once.
            this.isHold = true;
            this.isPassed = false;
            EquipmentSlot equipmentSlot = base.gameObject.GetComponent<EquipmentSlot>();
            // Labels are filled only while an EquipmentScreen is active. The flags above are armed
            // regardless, so Update can still reveal the popup showing whatever the labels last
            // held.
            if (equipmentScreen != null)
            {
                // Gear types are tried in a fixed order: weapon, shirt, pants, gauntlet, shoes,
                // helmet, then accessories. Only the first non-null one is shown. This order differs from
                // the one Update uses to decide visibility.
                if (equipmentSlot.WeaponItemData != null)
                {
                    // Hides the attack, armor and all six gem labels before filling, so lines left
                    // over from a previously viewed item do not linger; below, each gem label is
                    // re-enabled only when its ID is nonzero.
                    ResetOtherEquipmentInfo();
                    // Example: itemUpgradeLevel 7 gives the translated name followed by " +7". A
                    // level of 0 falls to the else branch, which adds the localized MAX suffix
                    // only when 0 also equals itemMaxUpgradeLevel.
                    if (equipmentSlot.WeaponItemData.itemUpgradeLevel != 0)
                    {
                        otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.WeaponItemData.itemName);
                        otherEquipmentNameValueLabel.text += " +" + equipmentSlot.WeaponItemData.itemUpgradeLevel.ToString();
                    }
                    else
                    {
                        if (equipmentSlot.WeaponItemData.itemUpgradeLevel == equipmentSlot.WeaponItemData.itemMaxUpgradeLevel)
                        {
                            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.WeaponItemData.itemName) + " " + Localization.Localize("MAX");
                        }
                        else
                        {
                            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.WeaponItemData.itemName);
                        }
                    }

                    // Shows the attack range as min-max. Example: attackMinValue 12 and
                    // attackMaxValue 18 give the localized ATK text plus " 12-18". The armor value
                    // label is hidden because weapons show attack instead.
                    otherEquipmentAtkValueLabel.text = Localization.Localize("ATK") + " " + equipmentSlot.WeaponItemData.attackMinValue.ToString() + "-" + equipmentSlot.WeaponItemData.attackMaxValue.ToString();
                    otherEquipmentAtkValueLabel.gameObject.SetActive(true);
                    otherEquipmentArmorValueLabel.gameObject.SetActive(false);

                    // Gem lines for the weapon are read from
                    // EquipmentDataHandlerVer2.Instance.OtherWeaponSlot, not from the local
                    // equipmentSlot that supplied the name and attack values.
                    if (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_One != 0)
                    {
                        // The stat is a fraction scaled to a percent with two decimals. Example:
                        // gemstoneAttrbStat_One 0.125 becomes 12.5, formatted "12.50", giving the
                        // localized attribute plus "+12.50%". The ID is first turned into a
                        // localization key by GetStatAttribute.
                        otherEquipmentGemFragOneValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_One.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_One * 100).ToString("F2") + "%";
                        otherEquipmentGemFragOneValueLabel.gameObject.SetActive(true);
                    }

                    // Gem slots two through six follow the same pattern as slot one; an ID of 0
                    // leaves that label hidden from the reset above.
                    if (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Two != 0)
                    {
                        otherEquipmentGemFragTwoValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Two.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_Two * 100).ToString("F2") + "%";
                        otherEquipmentGemFragTwoValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Three != 0)
                    {
                        otherEquipmentGemFragThreeValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Three.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_Three * 100).ToString("F2") + "%";
                        otherEquipmentGemFragThreeValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Four != 0)
                    {
                        otherEquipmentGemFragFourValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Four.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_Four * 100).ToString("F2") + "%";
                        otherEquipmentGemFragFourValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Five != 0)
                    {
                        otherEquipmentGemFragFiveValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Five.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_Five * 100).ToString("F2") + "%";
                        otherEquipmentGemFragFiveValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Six != 0)
                    {
                        otherEquipmentGemFragSixValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Six.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_Six * 100).ToString("F2") + "%";
                        otherEquipmentGemFragSixValueLabel.gameObject.SetActive(true);
                    }
                }
                else if (equipmentSlot.ShirtItemData != null)
                {
                    // Shirt branch, reached only when the weapon data is null. It mirrors the
                    // weapon branch, except that it shows armor points instead of attack.
                    ResetOtherEquipmentInfo();
                    if (equipmentSlot.ShirtItemData.itemUpgradeLevel != 0)
                    {
                        otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.ShirtItemData.itemName) + " +" + equipmentSlot.ShirtItemData.itemUpgradeLevel.ToString();
                    }
                    else
                    {
                        if (equipmentSlot.ShirtItemData.itemUpgradeLevel == equipmentSlot.ShirtItemData.itemMaxUpgradeLevel)
                        {
                            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.ShirtItemData.itemName) + " " + Localization.Localize("MAX");
                        }
                        else
                        {
                            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.ShirtItemData.itemName);
                        }
                    }

                    // Example: defValue 40 gives the localized ARMOR POINTS text plus " 40". The
                    // attack label is hidden and the armor label shown, the reverse of the weapon
                    // case.
                    otherEquipmentArmorValueLabel.text = Localization.Localize("ARMOR POINTS") + " " + equipmentSlot.ShirtItemData.defValue.ToString();
                    otherEquipmentAtkValueLabel.gameObject.SetActive(false);
                    otherEquipmentArmorValueLabel.gameObject.SetActive(true);

                    // The shirt's gem lines come from the handler's OtherShirtSlot; the six checks
                    // below differ only in which ID and stat pair they read.
                    if (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_One != 0)
                    {
                        otherEquipmentGemFragOneValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_One.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_One * 100).ToString("F2") + "%";
                        otherEquipmentGemFragOneValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Two != 0)
                    {
                        otherEquipmentGemFragTwoValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Two.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_Two * 100).ToString("F2") + "%";
                        otherEquipmentGemFragTwoValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Three != 0)
                    {
                        otherEquipmentGemFragThreeValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Three.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_Three * 100).ToString("F2") + "%";
                        otherEquipmentGemFragThreeValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Four != 0)
                    {
                        otherEquipmentGemFragFourValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Four.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_Four * 100).ToString("F2") + "%";
                        otherEquipmentGemFragFourValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Five != 0)
                    {
                        otherEquipmentGemFragFiveValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Five.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_Five * 100).ToString("F2") + "%";
                        otherEquipmentGemFragFiveValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Six != 0)
                    {
                        otherEquipmentGemFragSixValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Six.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_Six * 100).ToString("F2") + "%";
                        otherEquipmentGemFragSixValueLabel.gameObject.SetActive(true);
                    }
                }
                else if (equipmentSlot.PantsItemData != null)
                {
                    // Pants branch, reached when weapon and shirt data are both null; it uses the
                    // same name, armor and gem steps as the shirt.
                    ResetOtherEquipmentInfo();
                    if (equipmentSlot.PantsItemData.itemUpgradeLevel != 0)
                    {
                        otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.PantsItemData.itemName) + " +" + equipmentSlot.PantsItemData.itemUpgradeLevel.ToString();
                    }
                    else
                    {
                        if (equipmentSlot.PantsItemData.itemUpgradeLevel == equipmentSlot.PantsItemData.itemMaxUpgradeLevel)
                        {
                            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.PantsItemData.itemName) + " " + Localization.Localize("MAX");
                        }
                        else
                        {
                            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.PantsItemData.itemName);
                        }
                    }

                    // Armor line for pants is built exactly like the shirt's, from
                    // PantsItemData.defValue.
                    otherEquipmentArmorValueLabel.text = Localization.Localize("ARMOR POINTS") + " " + equipmentSlot.PantsItemData.defValue.ToString();
                    otherEquipmentAtkValueLabel.gameObject.SetActive(false);
                    otherEquipmentArmorValueLabel.gameObject.SetActive(true);

                    // Gem data for pants is read from the handler's OtherPantsSlot.
                    if (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_One != 0)
                    {
                        otherEquipmentGemFragOneValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_One.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_One * 100).ToString("F2") + "%";
                        otherEquipmentGemFragOneValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Two != 0)
                    {
                        otherEquipmentGemFragTwoValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Two.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_Two * 100).ToString("F2") + "%";
                        otherEquipmentGemFragTwoValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Three != 0)
                    {
                        otherEquipmentGemFragThreeValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Three.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_Three * 100).ToString("F2") + "%";
                        otherEquipmentGemFragThreeValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Four != 0)
                    {
                        otherEquipmentGemFragFourValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Four.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_Four * 100).ToString("F2") + "%";
                        otherEquipmentGemFragFourValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Five != 0)
                    {
                        otherEquipmentGemFragFiveValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Five.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_Five * 100).ToString("F2") + "%";
                        otherEquipmentGemFragFiveValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Six != 0)
                    {
                        otherEquipmentGemFragSixValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Six.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_Six * 100).ToString("F2") + "%";
                        otherEquipmentGemFragSixValueLabel.gameObject.SetActive(true);
                    }
                }
                else if (equipmentSlot.GauntletItemData != null)
                {
                    // Gauntlet branch, tried after weapon, shirt and pants are null; it uses the
                    // same name, armor and gem layout.
                    ResetOtherEquipmentInfo();
                    if (equipmentSlot.GauntletItemData.itemUpgradeLevel != 0)
                    {
                        otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.GauntletItemData.itemName) + " +" + equipmentSlot.GauntletItemData.itemUpgradeLevel.ToString();
                    }
                    else
                    {
                        if (equipmentSlot.GauntletItemData.itemUpgradeLevel == equipmentSlot.GauntletItemData.itemMaxUpgradeLevel)
                        {
                            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.GauntletItemData.itemName) + " " + Localization.Localize("MAX");
                        }
                        else
                        {
                            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.GauntletItemData.itemName);
                        }
                    }
                    // Gauntlet armor comes from GauntletItemData.defValue with the same "ARMOR
                    // POINTS N" format.
                    otherEquipmentArmorValueLabel.text = Localization.Localize("ARMOR POINTS") + " " + equipmentSlot.GauntletItemData.defValue.ToString();
                    otherEquipmentAtkValueLabel.gameObject.SetActive(false);
                    otherEquipmentArmorValueLabel.gameObject.SetActive(true);

                    // Gauntlet gem lines are read from the handler's OtherGauntletSlot.
                    if (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_One != 0)
                    {
                        otherEquipmentGemFragOneValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_One.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_One * 100).ToString("F2") + "%";
                        otherEquipmentGemFragOneValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Two != 0)
                    {
                        otherEquipmentGemFragTwoValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Two.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_Two * 100).ToString("F2") + "%";
                        otherEquipmentGemFragTwoValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Three != 0)
                    {
                        otherEquipmentGemFragThreeValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Three.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_Three * 100).ToString("F2") + "%";
                        otherEquipmentGemFragThreeValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Four != 0)
                    {
                        otherEquipmentGemFragFourValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Four.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_Four * 100).ToString("F2") + "%";
                        otherEquipmentGemFragFourValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Five != 0)
                    {
                        otherEquipmentGemFragFiveValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Five.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_Five * 100).ToString("F2") + "%";
                        otherEquipmentGemFragFiveValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Six != 0)
                    {
                        otherEquipmentGemFragSixValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Six.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_Six * 100).ToString("F2") + "%";
                        otherEquipmentGemFragSixValueLabel.gameObject.SetActive(true);
                    }
                }
                else if (equipmentSlot.ShoesItemData != null)
                {
                    // Shoes branch, the last armor piece with gem lines; it is reached only when
                    // all earlier gear data is null.
                    ResetOtherEquipmentInfo();
                    if (equipmentSlot.ShoesItemData.itemUpgradeLevel != 0)
                    {
                        otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.ShoesItemData.itemName) + " +" + equipmentSlot.ShoesItemData.itemUpgradeLevel.ToString();
                    }
                    else
                    {
                        if (equipmentSlot.ShoesItemData.itemUpgradeLevel == equipmentSlot.ShoesItemData.itemMaxUpgradeLevel)
                        {
                            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.ShoesItemData.itemName) + " " + Localization.Localize("MAX");
                        }
                        else
                        {
                            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.ShoesItemData.itemName);
                        }
                    }

                    // Shoes armor comes from ShoesItemData.defValue; the attack label is hidden as
                    // for the other armor pieces.
                    otherEquipmentArmorValueLabel.text = Localization.Localize("ARMOR POINTS") + " " + equipmentSlot.ShoesItemData.defValue.ToString();
                    otherEquipmentAtkValueLabel.gameObject.SetActive(false);
                    otherEquipmentArmorValueLabel.gameObject.SetActive(true);

                    // Shoes gem lines are read from the handler's OtherShoesSlot.
                    if (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_One != 0)
                    {
                        otherEquipmentGemFragOneValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_One.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_One * 100).ToString("F2") + "%";
                        otherEquipmentGemFragOneValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Two != 0)
                    {
                        otherEquipmentGemFragTwoValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Two.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_Two * 100).ToString("F2") + "%";
                        otherEquipmentGemFragTwoValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Three != 0)
                    {
                        otherEquipmentGemFragThreeValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Three.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_Three * 100).ToString("F2") + "%";
                        otherEquipmentGemFragThreeValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Four != 0)
                    {
                        otherEquipmentGemFragFourValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Four.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_Four * 100).ToString("F2") + "%";
                        otherEquipmentGemFragFourValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Five != 0)
                    {
                        otherEquipmentGemFragFiveValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Five.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_Five * 100).ToString("F2") + "%";
                        otherEquipmentGemFragFiveValueLabel.gameObject.SetActive(true);
                    }

                    if (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Six != 0)
                    {
                        otherEquipmentGemFragSixValueLabel.text = Localization.Localize(GetStatAttribute(EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Six.ToString())) + "+" + (EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_Six * 100).ToString("F2") + "%";
                        otherEquipmentGemFragSixValueLabel.gameObject.SetActive(true);
                    }
                }
                else if (equipmentSlot.HelmItemData != null)
                {
                    // Helmet branch: the reset leaves all six gem labels hidden, and no gem lines
                    // are written here, so a helmet shows only its name and armor.
                    ResetOtherEquipmentInfo();
                    // The name is written first and then extended in place. Example: upgrade level
                    // 3 gives the translated name followed by " +3"; level 0 gets " MAX" only when
                    // it equals itemMaxUpgradeLevel.
                    otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(equipmentSlot.HelmItemData.itemName);
                    if (equipmentSlot.HelmItemData.itemUpgradeLevel != 0)
                    {
                        otherEquipmentNameValueLabel.text += " +" + equipmentSlot.HelmItemData.itemUpgradeLevel.ToString();
                    }
                    else if (equipmentSlot.HelmItemData.itemUpgradeLevel == equipmentSlot.HelmItemData.itemMaxUpgradeLevel)
                    {
                        otherEquipmentNameValueLabel.text += " " + Localization.Localize("MAX");
                    }

                    // Example: defValue 25 gives the localized ARMOR POINTS text plus " 25"; the
                    // attack value label is hidden.
                    otherEquipmentArmorValueLabel.text = Localization.Localize("ARMOR POINTS") + " " + equipmentSlot.HelmItemData.defValue.ToString();
                    otherEquipmentAtkValueLabel.gameObject.SetActive(false);
                    otherEquipmentArmorValueLabel.gameObject.SetActive(true);
                }
                else if (equipmentSlot.NecklaceData != null && !string.IsNullOrEmpty(equipmentSlot.NecklaceData.ItemName))
                {
                    // Accessories show the popup right away instead of waiting for Update. An
                    // accessory counts only when its ItemName is non-empty, and no reset of the
                    // gear labels happens first.
                    this.equipmentDetailHold.gameObject.SetActive(true);
                    // Name, main option and sub-option text come from SetAccessoryText, which
                    // works the same for the necklace and both rings.
                    SetAccessoryText(equipmentSlot.NecklaceData);
                }
                else if (equipmentSlot.Ring1Data != null && !string.IsNullOrEmpty(equipmentSlot.Ring1Data.ItemName))
                {
                    // Ring1 is tried only when all gear slots and the necklace are empty, and
                    // Ring2 only after Ring1; an empty ItemName skips that ring.
                    this.equipmentDetailHold.gameObject.SetActive(true);
                    SetAccessoryText(equipmentSlot.Ring1Data);
                }
                else if (equipmentSlot.Ring2Data != null && !string.IsNullOrEmpty(equipmentSlot.Ring2Data.ItemName))
                {
                    this.equipmentDetailHold.gameObject.SetActive(true);
                    SetAccessoryText(equipmentSlot.Ring2Data);
                }
            }
        }
    }

    /// <summary>
    /// Writes one accessory's name and option lines. The upgrade cap is derived from the accessory
    /// grade instead of being read from item data as it is for gear.
    /// </summary>
    private void SetAccessoryText(AccessoryItem items)
    {
        // Stays 0 for any grade not listed in the switch below.
        int maxUpgradeLevel = 0;

        // Caps by grade: Normal 5, Rare 10, Unique 15, Legendary 20. Example: a Rare accessory
        // gets maxUpgradeLevel 10.
        switch (items.Grade)
        {
            case AccessoryItem.AccessoryGrade.Normal:
                maxUpgradeLevel = 5;
                break;
            case AccessoryItem.AccessoryGrade.Rare:
                maxUpgradeLevel = 10;
                break;
            case AccessoryItem.AccessoryGrade.Unique:
                maxUpgradeLevel = 15;
                break;
            case AccessoryItem.AccessoryGrade.Legendary:
                maxUpgradeLevel = 20;
                break;
        }

        // A nonzero level is shown as a "+N" suffix. Example: ItemUpgradeLevel 4 gives the
        // translated name followed by " +4"; the MAX comparison is only reached when the level is
        // 0.
        if (items.ItemUpgradeLevel != 0)
        {
            otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(items.ItemName) + " +" + items.ItemUpgradeLevel.ToString();
        }
        else
        {
            if (items.ItemUpgradeLevel == maxUpgradeLevel)
            {
                otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(items.ItemName) + " " + Localization.Localize("MAX");
            }
            else
            {
                otherEquipmentNameValueLabel.text = InventoryDataHandler.Instance.TranslateItemName(items.ItemName);
            }
        }

        // The main option line is always rewritten, with its text built by the accessory from the
        // option kind and value. This method does not change the label's visibility.
        otherEquipmentMainOptionLabel.text = items.MainOptionContents(items.MainOption.OptionKinds, items.MainOption.Value);

        // Each sub-option label is tied to a fixed array index. Example: a SubOptions array of
        // length 2 fills labels 1 and 2, and empties and hides label 3. Entries past the third are
        // not shown.
        if (items.SubOptions.Length >= 1)
        {
            otherEquipmentSubOptionLabel_1.text = items.SubOptionContents(items.SubOptions[0].OptionKinds, items.SubOptions[0].Value);
            otherEquipmentSubOptionLabel_1.gameObject.SetActive(true);
        }
        else
        {
            otherEquipmentSubOptionLabel_1.text = string.Empty;
            otherEquipmentSubOptionLabel_1.gameObject.SetActive(false);
        }

        // The second label needs at least two entries; otherwise it is emptied as well as hidden,
        // so stale text cannot reappear if something else activates it.
        if (items.SubOptions.Length >= 2)
        {
            otherEquipmentSubOptionLabel_2.text = items.SubOptionContents(items.SubOptions[1].OptionKinds, items.SubOptions[1].Value);
            otherEquipmentSubOptionLabel_2.gameObject.SetActive(true);
        }
        else
        {
            otherEquipmentSubOptionLabel_2.text = string.Empty;
            otherEquipmentSubOptionLabel_2.gameObject.SetActive(false);
        }

        // The third label is the last one; SubOptions[3] and beyond have no label.
        if (items.SubOptions.Length >= 3)
        {
            otherEquipmentSubOptionLabel_3.text = items.SubOptionContents(items.SubOptions[2].OptionKinds, items.SubOptions[2].Value);
            otherEquipmentSubOptionLabel_3.gameObject.SetActive(true);
        }
        else
        {
            otherEquipmentSubOptionLabel_3.text = string.Empty;
            otherEquipmentSubOptionLabel_3.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the attack and armor captions and values and all six gem labels. It does not touch the
    /// name or the accessory option labels, which their branches overwrite instead.
    /// </summary>
    private void ResetOtherEquipmentInfo()
    {
        // The caption labels are only ever turned off here; the gear branches re-enable just the
        // value label they fill.
        otherEquipmentAtkLabel.gameObject.SetActive(false);
        otherEquipmentAtkValueLabel.gameObject.SetActive(false);

        otherEquipmentArmorLabel.gameObject.SetActive(false);
        otherEquipmentArmorValueLabel.gameObject.SetActive(false);

        // All six gem labels are hidden so that an item with fewer gemstones shows only its own
        // lines.
        otherEquipmentGemFragOneValueLabel.gameObject.SetActive(false);
        otherEquipmentGemFragTwoValueLabel.gameObject.SetActive(false);
        otherEquipmentGemFragThreeValueLabel.gameObject.SetActive(false);
        otherEquipmentGemFragFourValueLabel.gameObject.SetActive(false);
        otherEquipmentGemFragFiveValueLabel.gameObject.SetActive(false);
        otherEquipmentGemFragSixValueLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps a gemstone attribute ID, passed as its decimal string, to a key that callers hand to
    /// Localization.Localize. Example: ID 9 is converted with ToString to "9" and maps to "ARMOR
    /// POINTS". The string match is exact, so forms such as "09" or " 9" reach the default.
    /// </summary>
    public string GetStatAttribute(string statNum)
    {
        string attribute;

        // Valid IDs run from "1" to "17"; callers only ask for IDs that are nonzero.
        switch (statNum)
        {
            case "1":
                attribute = "ATK";
                break;
            case "2":
                attribute = "HIT RATE";
                break;
            case "3":
                attribute = "CRIT RATE";
                break;
            case "4":
                attribute = "CRIT DMG";
                break;
            case "5":
                attribute = "SKILL BONUS DMG";
                break;
            case "6":
                attribute = "STUN CHANCE";
                break;
            case "7":
                attribute = "FREEZE AND DEF - 25";
                break;
            case "8":
                attribute = "POISON CHANCE";
                break;
            case "9":
                attribute = "ARMOR POINTS";
                break;
            case "10":
                attribute = "DODGE RATE";
                break;
            case "11":
                attribute = "MP";
                break;
            case "12":
                attribute = "MP REGEN";
                break;
            case "13":
                attribute = "BONUS GOLD DROP";
                break;
            case "14":
                attribute = "BONUS EXP";
                break;
            case "15":
                attribute = "HP";
                break;
            case "16":
                attribute = "HP REGEN";
                break;
            case "17":
                attribute = "RETURN DMG";
                break;
            // Unknown IDs yield string.Empty; the caller then shows just "+N.NN%" after whatever
            // Localize returns for that empty key.
            default:
                attribute = string.Empty;
                break;
        }

        // One value is returned for every input, so callers never receive null from this method.
        return attribute;
    }
}
