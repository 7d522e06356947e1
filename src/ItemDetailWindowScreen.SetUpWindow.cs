/*
 * Fills the item detail window for whatever the inventory's current slot holds: a weapon, an
 * armour piece, a material, a plain item or an accessory. SetUpWindow finds the inventory,
 * equipment and companion screens, clears the labels, then takes one branch by item kind. Weapon
 * and armour branches set the name and upgrade labels, call SetEnhancement for the blacksmith
 * button, build one gemstone panel per socket from inventory stone and fragment counts, choose
 * equip, unequip and sell buttons, and draw a comparison arrow against the equipped piece. A final
 * block picks the background and icon sprites. The shared fields advanceMultiplier,
 * enhancementBools and the three requirement flags are overwritten during the pass.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

//-----------------------------------------------
/// <summary>
/// ITEM DETAIL WINDOW: ITEM PANEL CLASS
/// </summary>
//-----------------------------------------------
public partial class ItemDetailWindowScreen : ActiveScreen
{
    #region METHODS
    /// <summary>
    /// What the enhancement button does for the weapon or armour shown (ShowEnhancement), and its label: an upgrade below the
    /// maximum upgrade level, else an advance up to three stars and a limit break above (the advance panel's own split).
    /// </summary>
    private void SetEnhancement(int upgradeLevel, int maxUpgradeLevel, int star)
    {
        // The label key comes from a nested conditional. For example, upgrade 4 of max 10 gives
        // UPGRADE_STRING whatever the star count. Upgrade 10 of max 10 at star 3 gives
        // ADVANCE_STRING, and at star 4 gives LIMIT_BREAK_STRING. The star test is applied only
        // after the item reaches its maximum upgrade level.
        string process = upgradeLevel < maxUpgradeLevel ? UPGRADE_STRING : star <= 3 ? ADVANCE_STRING : LIMIT_BREAK_STRING;
        // A fresh dictionary is built on every call, with exactly one of the three keys true, so
        // code that reads it sees only the process chosen here and no flag left over from an
        // earlier item.
        enhancementBools = new System.Collections.Generic.Dictionary<string, bool>
        {
            { UPGRADE_STRING, process == UPGRADE_STRING }, { ADVANCE_STRING, process == ADVANCE_STRING }, { LIMIT_BREAK_STRING, process == LIMIT_BREAK_STRING }
        };
        // The button text is the localized form of the same key that is marked true in the
        // dictionary, so the label and the flags cannot disagree.
        blacksmithProcessText.text = Localization.Localize(process);
    }

    //-----------------------------------------------
    /// <summary>
    /// SET UP WINDOW PANEL
    /// </summary>
    //-----------------------------------------------
    public void SetUpWindow()
    {
        //SET UP REFERENCE PANEL
        InventorySystemScreen _Inventory = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        // GetActiveScreen is paired with an "as" cast, so this is null when the equipment screen
        // is not active or is another type. The arrow code below tests it for null before reading
        // any equipment slot.
        EquipmentScreen _Equipment = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        // A non-null result means the window was opened while the companion detail screen is up.
        // That state is used twice: here, and again in the accessory branch before it shows the
        // sell button.
        CompanionDetailScreen _CompanionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
        //IF COMPANION DETAIL SCREEN IS ACTIVE, HIDE SELL/DISMANTLE BUTTON
        if(_CompanionDetailScreen != null)
        {
            // The item branches below also set this button. For weapons and armour the last call
            // wins, so an unequipped weapon or armour piece turns the button back on. Only the
            // accessory branch checks the companion screen itself.
            SellandDismantleButton.gameObject.SetActive(false);
        }

        // ResetText runs before any branch writes labels, so every label a branch sets below
        // replaces whatever ResetText left, and labels a branch skips keep the reset state.
        ResetText();

        //IF CURRENT SLOT IS WEAPON ITEM SLOT
        if (_Inventory.CurrentSlot.WeaponItemData != null)
        {
            //SET BASIC ITEM INFORMATION ACTIVE
            if (GameInformation.SceneName != "Forest")
            {
                // In the Forest scene SubGroup is not switched on here and keeps its earlier
                // state. In any other scene the basic item information group is shown.
                SubGroup.SetActive(true);
            }

            //SET GRADE COUNT TO DEFAULT 1
            int _GradeCount = 1;

            //SET INFORMATION ABOUT WEAPON ITEM DATA
            itemNameLabel.text = _Inventory.TranslateItemName(_Inventory.CurrentSlot.WeaponItemData.itemName);

            // The bracketed max label reads "(MAX)" in red once the upgrade level equals the
            // maximum. Otherwise it shows the maximum in white.
            if (_Inventory.CurrentSlot.WeaponItemData.itemUpgradeLevel == _Inventory.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel)
            {
                itemMaxUpgradeLabel.text = "(MAX)";
                itemMaxUpgradeLabel.color = Color.red;
            }
            else
            {
                // For example, a weapon at +3 with a maximum of 10 shows "(10)" in white.
                itemMaxUpgradeLabel.text = "(" + _Inventory.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel.ToString() + ")";
                itemMaxUpgradeLabel.color = Color.white;
            }

            // Turned on here for weapons because the material, item and accessory branches switch
            // this label off.
            itemMaxUpgradeLabel.gameObject.SetActive(true);
            // StarConversion turns the grade enum's name into a star count that SetEnhancement
            // compares against 3. SetEnhancement also rebuilds enhancementBools and the blacksmith
            // process label.
            SetEnhancement(_Inventory.CurrentSlot.WeaponItemData.itemUpgradeLevel, _Inventory.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel,
                GameFormulas.Instance.StarConversion(_Inventory.CurrentSlot.WeaponItemData.itemGrade.ToString()));

            // Every gemstone panel is cleared before the socket loop, because the loop only
            // switches parts on and never off. Without this, parts from the previously shown item
            // would stay visible.
            ResetGemStoneSlots();
            // These defaults survive only when the grade matches none of the six star cases in the
            // loop. Otherwise each socket overwrites them with its own requirements.
            var _GoldRequirement = 2000;
            var _MoonRequirement = 10;
            var _SunRequirement = 10;

            // The moon and sun totals are counted once here and shared by every locked socket
            // below. _Count becomes the number of grade icons to show.
            int MoonStoneCount = 0;
            int SunStoneCount = 0;
            int _Count = 0;

            //COUNT TOTAL MOON STONE
            for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
            {
                // Only slots in the FULL state whose material name equals MOON_STONE_STRING are
                // counted, and stacks add up. For example, two stacks of 6 and 7 give
                // MoonStoneCount 13. A missing stone leaves the count at 0.
                if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL &&
                    InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(MOON_STONE_STRING))
                {
                    // Stacks are summed, not counted, so the total is the number of stones held.
                    MoonStoneCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
                }
            }

            //COUNT TOTAL SUN STONE
            for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
            {
                // Same rule as the moon total, matched on SUN_STONE_STRING and summed across every
                // FULL stack.
                if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL &&
                    InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(SUN_STONE_STRING))
                {
                    // Like the moon total, this sum is shared by all sockets and is not reduced
                    // per socket.
                    SunStoneCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
                }
            }

            //LOOP THROUGH MAXIMUM GEMSTONE SLOT
            for (int i = 0; i < _Inventory.CurrentSlot.WeaponItemData.maxGemstoneSlot; i++)
            {
                //IF GRADE OF CURRENT ITEM IS ONESTAR
                if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
                {
                    // Requirements depend on the star grade and on the 1-based socket number. For
                    // example, the third socket of a one-star weapon asks for
                    // GetMoonRequirement(1, 3), GetSunRequirement(1, 3) and GetGoldRequirement(1,
                    // 3).
                    _MoonRequirement = GetMoonRequirement(1, i + 1);
                    _SunRequirement = GetSunRequirement(1, i + 1);
                    _GoldRequirement = GetGoldRequirement(1, i + 1);
                }

                //IF GRADE OF CURRENT ITEM IS TWOSTAR
                else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
                {
                    // Two-star grade: the same three lookups with grade 2 and the 1-based socket
                    // number.
                    _MoonRequirement = GetMoonRequirement(2, i + 1);
                    _SunRequirement = GetSunRequirement(2, i + 1);
                    _GoldRequirement = GetGoldRequirement(2, i + 1);
                }

                //IF GRADE OF CURRENT ITEM IS THREESTAR
                else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
                {
                    // Three-star grade: the same lookups with grade 3.
                    _MoonRequirement = GetMoonRequirement(3, i + 1);
                    _SunRequirement = GetSunRequirement(3, i + 1);
                    _GoldRequirement = GetGoldRequirement(3, i + 1);
                }

                //IF GRADE OF CURRENT ITEM IS FOURSTAR
                else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
                {
                    // Four-star grade: the same lookups with grade 4.
                    _MoonRequirement = GetMoonRequirement(4, i + 1);
                    _SunRequirement = GetSunRequirement(4, i + 1);
                    _GoldRequirement = GetGoldRequirement(4, i + 1);
                }

                //IF GRADE OF CURRENT ITEM IS FIVESTAR
                else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
                {
                    // Five-star grade: the same lookups with grade 5.
                    _MoonRequirement = GetMoonRequirement(5, i + 1);
                    _SunRequirement = GetSunRequirement(5, i + 1);
                    _GoldRequirement = GetGoldRequirement(5, i + 1);
                }

                //IF GRADE OF CURRENT ITEM IS SIXSTAR
                else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
                {
                    // Six-star grade: the same lookups with grade 6. A grade outside these six
                    // leaves the values from the previous socket, or the defaults on the first
                    // pass.
                    _MoonRequirement = GetMoonRequirement(6, i + 1);
                    _SunRequirement = GetSunRequirement(6, i + 1);
                    _GoldRequirement = GetGoldRequirement(6, i + 1);
                }

                //SET NEW GEMSTONE SLOT PANEL
                gemStoneSlots[i].GemSlotIndex = i;

                // Sockets 0 to 5 each have their own branch because the weapon stores socket data
                // in separate fields named One to Six. The loop bound maxGemstoneSlot decides how
                // many of these branches run.
                if (i == 0)
                {
                    // The panel is shown and given the socket's gemstone ID and upgrade count
                    // before the status decides which controls appear.
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.WeaponItemData.gemstoneID_One;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_One;

                    // Status "OPENED" means an empty unlocked socket, so only the add-gemstone
                    // button appears.
                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_One == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_One == "FULL")
                    {
                        // Status "FULL" means a gem is set. The panel shows its sprite, stat
                        // labels, the arrow, the upgrade button and the fragment requirement.
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

                        // advanceMultiplier is a shared field. It is overwritten by each FULL
                        // socket, so after the loop it holds the value of the last FULL socket
                        // processed.
                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.WeaponItemData.gemstoneName_One);

                        // The fragment material name is the first word of the gem name plus "
                        // Fragment". For example, "Amber Gem" becomes "Amber Fragment". The same
                        // string picks the sprite and is matched against inventory material names.
                        string _GemstoneName = _Inventory.CurrentSlot.WeaponItemData.gemstoneName_One.Split(' ')[0];
                        _GemstoneName += " Fragment";

                        // The gem sprite and the fragment sprite are both loaded from the material
                        // bundle under the fragment name, so both images show the fragment.
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        // The colour is set to opaque white after the sprite is assigned, so the
                        // image shows with no tint.
                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        // The stat label shows the attribute named by the socket's attribute ID,
                        // as returned by GetStatAttribute.
                        gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute
                            (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbID_One);
                        // The stored stat is a fraction shown as a percentage with two decimals.
                        // For example, 0.05 becomes "+5.00%".
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_One * 100).ToString("F2") + "%";
                        // The bonus label previews the stat after an upgrade by adding
                        // advanceMultiplier before scaling. For example, 0.05 plus 0.01 shows
                        // "6.00%", with no plus sign, unlike the current stat.
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_One + advanceMultiplier) * 100).ToString("F2") + "%";

                        // Fragments matching this gem are counted fresh for each FULL socket,
                        // because different gems need different fragments.
                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                // As with the stones, only FULL inventory slots with a matching
                                // name count, and stacks are summed.
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The fragment requirement grows with the socket's current upgrade count
                        // through GetFragmentValueV3.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_One);

                        // Shown as held over needed. For example, 13 held and 20 needed reads "[13
                        // / 20]".
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        // The held count is stored on the panel so its upgrade handler can read it
                        // without counting the inventory again.
                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        // A shortfall turns the label red. Enough fragments turns it white and
                        // enables the upgrade button. The button is only ever enabled here, so the
                        // reset before the loop is what leaves it disabled when fragments fall
                        // short.
                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }
                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        // Any status other than OPENED or FULL lands here, including LOCKED. The
                        // panel shows the unlock button with moon, sun and gold costs.
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // Gold shows only the cost, while the stones show held over needed. For
                        // example, 13 moon stones against 10 needed reads "13/10".
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        // isMoonStoneGood, isSunStoneGood and isGoldGood are class fields, not
                        // locals. They are rewritten by every socket that reaches this branch, so
                        // afterwards they hold the last such socket's result.
                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        // The sun check follows the same rule: red and false when short, white and
                        // true when enough are held.
                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        // Gold is compared with GameInformation.PlayerGold. An affordable cost is
                        // shown in yellow rather than white.
                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        // The unlock button is enabled only when all three costs are met. For
                        // example, 13 moon, 8 sun and enough gold against needs of 10, 10 and 2000
                        // leaves it disabled.
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }
                }

                // Socket 1 repeats the socket 0 layout using the weapon's "Two" fields, then adds
                // a locked check against the socket before it.
                if (i == 1)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.WeaponItemData.gemstoneID_Two;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Two;

                    // Status "OPENED" shows only the add button for an empty unlocked socket.
                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Two == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Two == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

                        // As in socket 0, this overwrites the shared advanceMultiplier.
                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.WeaponItemData.gemstoneName_Two);

                        // Fragment name: the first word of the gem name plus " Fragment", used for
                        // both sprites and the inventory match.
                        string _GemstoneName = _Inventory.CurrentSlot.WeaponItemData.gemstoneName_Two.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute
                            (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbID_Two);
                        // Percentages follow the socket 0 format: the stored fraction times 100,
                        // with two decimals.
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Two * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Two + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The requirement comes from socket 1's upgrade count, compared with the
                        // fragments held just counted.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Two);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        // Red label when short. Otherwise a white label and an enabled upgrade
                        // button.
                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }
                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        // The unlock panel uses the requirements computed for socket number 2 at
                        // the top of this iteration.
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        // The moon flag and colour are rewritten for this socket.
                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        // The gold check for this socket follows the socket 0 rule.
                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }

                    //LOCKED CHECK
                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_One == "LOCKED")
                    {
                        // Runs when socket 0's status is LOCKED, whatever this socket's own
                        // status. It covers the panel and replaces all three costs with "?" in
                        // white, so a socket's costs show only once the socket before it is no
                        // longer locked. This overrides the red and yellow colours set just above.
                        gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = "?";
                        gemStoneSlots[i].sunRequirementLabel.text = "?";
                        gemStoneSlots[i].moonRequirementLabel.text = "?";
                        gemStoneSlots[i].goldRequirementLabel.color = Color.white;
                        gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                        gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                    }
                }

                // Socket 2 uses the weapon's "Three" fields and checks socket 1 for the locked
                // overlay.
                if (i == 2)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.WeaponItemData.gemstoneID_Three;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Three;

                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Three == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Three == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

                        // advanceMultiplier is overwritten again if this socket is FULL.
                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.WeaponItemData.gemstoneName_Three);

                        // Same fragment naming rule: the first word of the gem name plus "
                        // Fragment".
                        string _GemstoneName = _Inventory.CurrentSlot.WeaponItemData.gemstoneName_Three.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute
                            (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbID_Three);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Three * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Three + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The requirement depends on this socket's own upgrade count.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Three);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        // The upgrade button is enabled only when the fragments held reach the
                        // requirement.
                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }

                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // The costs come from the lookups for socket number 3, and the stone
                        // counts are the shared totals.
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }

                    //LOCKED CHECK
                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Two == "LOCKED")
                    {
                        // Triggered by socket 1 being LOCKED. The overlay and "?" costs hide this
                        // socket's requirements.
                        gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = "?";
                        gemStoneSlots[i].sunRequirementLabel.text = "?";
                        gemStoneSlots[i].moonRequirementLabel.text = "?";
                        gemStoneSlots[i].goldRequirementLabel.color = Color.white;
                        gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                        gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                    }
                }

                // Socket 3 uses the weapon's "Four" fields and checks socket 2 for the overlay.
                if (i == 3)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.WeaponItemData.gemstoneID_Four;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Four;

                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Four == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Four == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
                        // The shared advanceMultiplier is replaced when this socket holds a gem.
                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.WeaponItemData.gemstoneName_Four);

                        // Fragment name for the sprites and the inventory count, built as in the
                        // earlier sockets.
                        string _GemstoneName = _Inventory.CurrentSlot.WeaponItemData.gemstoneName_Four.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute
                            (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbID_Four);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Four * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Four + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The fragment requirement comes from the "Four" upgrade value.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Four);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }
                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // Costs for socket number 4, compared with the shared moon and sun totals
                        // and the player's gold.
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }

                    //LOCKED CHECK
                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Three == "LOCKED")
                    {
                        // Triggered by socket 2 being LOCKED.
                        gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = "?";
                        gemStoneSlots[i].sunRequirementLabel.text = "?";
                        gemStoneSlots[i].moonRequirementLabel.text = "?";
                        gemStoneSlots[i].goldRequirementLabel.color = Color.white;
                        gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                        gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                    }
                }

                // Socket 4 uses the weapon's "Five" fields and checks socket 3 for the overlay.
                if (i == 4)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.WeaponItemData.gemstoneID_Five;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Five;

                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Five == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Five == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
                        // advanceMultiplier is overwritten if this socket is FULL.
                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.WeaponItemData.gemstoneName_Five);

                        string _GemstoneName = _Inventory.CurrentSlot.WeaponItemData.gemstoneName_Five.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute
                            (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbID_Five);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Five * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Five + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The requirement comes from the "Five" upgrade value.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Five);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }
                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // Costs for socket number 5.
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }

                    //LOCKED CHECK
                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Four == "LOCKED")
                    {
                        // Triggered by socket 3 being LOCKED.
                        gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = "?";
                        gemStoneSlots[i].sunRequirementLabel.text = "?";
                        gemStoneSlots[i].moonRequirementLabel.text = "?";
                        gemStoneSlots[i].goldRequirementLabel.color = Color.white;
                        gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                        gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                    }
                }

                // Socket 5 is the last index with a branch. It uses the "Six" fields and checks
                // socket 4 for the overlay.
                if (i == 5)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.WeaponItemData.gemstoneID_Six;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Six;

                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Six == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Six == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

                        // If this socket is FULL, its multiplier is the value left in the field
                        // after the loop.
                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.WeaponItemData.gemstoneName_Six);

                        string _GemstoneName = _Inventory.CurrentSlot.WeaponItemData.gemstoneName_Six.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute
                            (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbID_Six);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Six * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_Inventory.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Six + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The requirement comes from the "Six" upgrade value.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Six);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }
                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // Costs for socket number 6, computed at the top of this iteration.
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }

                    //LOCKED CHECK
                    if (_Inventory.CurrentSlot.WeaponItemData.gemstoneStatus_Five == "LOCKED")
                    {
                        // Triggered by socket 4 being LOCKED.
                        gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = "?";
                        gemStoneSlots[i].sunRequirementLabel.text = "?";
                        gemStoneSlots[i].moonRequirementLabel.text = "?";
                        gemStoneSlots[i].goldRequirementLabel.color = Color.white;
                        gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                        gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                    }
                }
            }

            // _Count turns the grade enum into the number of grade icons to switch on below, from
            // 1 for one star to 6 for six star. It stays 0 for any other grade, so no icon is
            // shown.
            if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
            {
                _Count = 1;
            }

            //IF GRADE IS TWOSTAR
            else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
            {
                _Count = 2;
            }

            //IF GRADE IS THREESTAR
            else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
            {
                _Count = 3;
            }

            //IF GRADE IS FOURSTAR
            else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
            {
                _Count = 4;
            }

            //IF GRADE IS FIVESTAR
            else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
            {
                _Count = 5;
            }

            //IF GRADE IS SIXSTAR
            else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
            {
                _Count = 6;
            }
            
            //IF ITEM EQUIPPED
            if (_Inventory.CurrentSlot.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
            {
                //UNEQUIP BUTTON ONLY WHEN NOT IN FOREST
                if (GameInformation.SceneName != "Forest")
                {
                    // An equipped weapon offers unequip only outside the Forest scene. Selling is
                    // hidden while the weapon is equipped, even outside the Forest.
                    unequipButton.gameObject.SetActive(true);
                }
                // An equipped weapon cannot be sold or dismantled from here, whatever scene is
                // active.
                SellandDismantleButton.gameObject.SetActive(false);

            }
            //IF ITEM SLOT UNEQUIPPED
            else if (_Inventory.CurrentSlot.WeaponItemData.itemStatus == WeaponItem.ItemStatus.UNEQUIPPED)
            {
                // An unequipped weapon offers both equip and sell or dismantle, and this overrides
                // the hide done when the companion screen is active.
                equipButton.gameObject.SetActive(true);
                SellandDismantleButton.gameObject.SetActive(true);
            }
            else
            {
                // Any other status also shows sell or dismantle but neither equip button.
                SellandDismantleButton.gameObject.SetActive(true);
            }

            //SET INFORMATION ON ITEM DESCRIPTION
            weaponLabelPanel.gameObject.SetActive(true);
            // The range shows min and max attack, each plus the gemstone attack bonus from
            // WeaponGemstoneBonusAttack. For example, 10 to 15 with a bonus of 3 shows "13~18".
            weaponBaseDmgValueLabel.text = (_Inventory.CurrentSlot.WeaponItemData.attackMinValue +
                GameFormulas.Instance.WeaponGemstoneBonusAttack(_Inventory.CurrentSlot.WeaponItemData, 0))
                + "~" + (_Inventory.CurrentSlot.WeaponItemData.attackMaxValue + 
                GameFormulas.Instance.WeaponGemstoneBonusAttack(_Inventory.CurrentSlot.WeaponItemData, 0)).ToString();
            weaponRequiredLvlValueLabel.text = _Inventory.CurrentSlot.WeaponItemData.requiredLevel.ToString();
            // The required level appears twice: as a bare number in the weapon panel, and with the
            // localized "Lvl." prefix in the header.
            itemRequiredLevelLabel.text = Localization.Localize("Lvl.") + " " + _Inventory.CurrentSlot.WeaponItemData.requiredLevel.ToString();

            // Between 1 and max minus 1 the label shows "+n" in white. At the maximum it shows a
            // localized "Max" in red. At level 0 below the maximum neither branch runs and the
            // label is left as it was.
            if (_Inventory.CurrentSlot.WeaponItemData.itemUpgradeLevel > 0 &&
                _Inventory.CurrentSlot.WeaponItemData.itemUpgradeLevel < _Inventory.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel)
            {
                itemUpgradeLevelLabel.text = "+" + _Inventory.CurrentSlot.WeaponItemData.itemUpgradeLevel.ToString();
                itemUpgradeLevelLabel.color = Color.white;
            }
            else if (_Inventory.CurrentSlot.WeaponItemData.itemUpgradeLevel == _Inventory.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel)
            {
                itemUpgradeLevelLabel.text = Localization.Localize("Max");
                itemUpgradeLevelLabel.color = Color.red;
            }

            //ACTIVATE LIST
            for (int i = 0; i < _Count; i++)
            {
                // Shows the first _Count grade icons. For example, a four-star weapon lights
                // gradeList 0 to 3.
                gradeList[i].gameObject.SetActive(true);
            }

            //ACTIVATE ARROW LIST
            for (int j = 0; j < _GradeCount; j++)
            {
                // _GradeCount is set to 1 and never changed in this method, so only arrow index 0
                // is handled. It starts visible and white before the comparison picks its sprite.
                weaponArrowList[j].gameObject.SetActive(true);
                weaponArrowList[j].color = Color.white;

                // The comparison needs the equipment screen to be open. Without it the arrow keeps
                // whatever sprite it already had.
                if (_Inventory.CurrentSlot.WeaponItemData != null && _Equipment != null)
                {
                    //IF WEAPON SLOT IS EQUIPPED
                    if (_Equipment.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && _Equipment.WeaponSlot.WeaponItemData != null)
                    {
                        // A weapon is compared with the equipped weapon by minimum attack only. A
                        // higher value shows the green arrow and a lower value shows the red
                        // arrow.
                        if(j == 0)
                        {
                            //IF ATTACK VALUE LARGER THAN CURRENT WEAPON EQUIPPED
                            if (_Inventory.CurrentSlot.WeaponItemData.attackMinValue > _Equipment.WeaponSlot.WeaponItemData.attackMinValue)
                            {
                                // Arrow sprites come from the extras bundle by name.
                                weaponArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                    ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
                            }

                            //IF ATTACK VALUE LESSER THAN CURRENT WEAPON EQUIPPED
                            else if(_Inventory.CurrentSlot.WeaponItemData.attackMinValue < _Equipment.WeaponSlot.WeaponItemData.attackMinValue)
                            {
                                weaponArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                    ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "RedArrow");
                            }

                            else
                            {
                                // Equal minimum attack hides the arrow by making it fully
                                // transparent instead of choosing a sprite.
                                weaponArrowList[j].color = Color.clear;
                            }
                            
                        }
                    }
                    else
                    {
                        // With no weapon equipped, any weapon counts as an improvement and shows
                        // the green arrow.
                        weaponArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
                    }

                }
            }
        }

        //IF CURRENT SLOT IS ARMOR ITEM DATA
        else if (_Inventory.CurrentSlot.ArmorItemData != null)
        {
            //SET BASIC ITEM INFORMATION ACTIVE
            if (GameInformation.SceneName != "Forest")
            {
                // Armour follows the weapon layout: SubGroup is shown outside the Forest scene.
                SubGroup.SetActive(true);
            }

            //SET GRADE COUNT TO DEFAULT 1
            int _GradeCount = 1;

            //SET INFORMATION ABOUT ARMOR ITEM DATA
            itemNameLabel.text = _Inventory.TranslateItemName(_Inventory.CurrentSlot.ArmorItemData.itemName);

            // The max label follows the same rule as for weapons: "(MAX)" in red at the cap,
            // otherwise the maximum in white.
            if (_Inventory.CurrentSlot.ArmorItemData.itemUpgradeLevel == _Inventory.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel)
            {
                itemMaxUpgradeLabel.text = "(MAX)";
                itemMaxUpgradeLabel.color = Color.red;
            }
            else
            {
                itemMaxUpgradeLabel.text = "(" + _Inventory.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel.ToString() + ")";
                itemMaxUpgradeLabel.color = Color.white;
            }

            itemMaxUpgradeLabel.gameObject.SetActive(true);
            // The blacksmith button is set up the same way as for weapons, from the armour's
            // levels and star count.
            SetEnhancement(_Inventory.CurrentSlot.ArmorItemData.itemUpgradeLevel, _Inventory.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel,
                GameFormulas.Instance.StarConversion(_Inventory.CurrentSlot.ArmorItemData.itemGrade.ToString()));

            // Socket panels are cleared before the armour socket loop, which only switches parts
            // on.
            ResetGemStoneSlots();
            // These defaults apply only if the armour's grade matches none of the six cases below.
            var _GoldRequirement = 2000;
            var _MoonRequirement = 10;
            var _SunRequirement = 10;

            int MoonStoneCount = 0;
            int SunStoneCount = 0;

            //COUNT TOTAL MOON STONE
            for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
            {
                // Moon stones are summed across FULL inventory slots, as for weapons.
                if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL &&
                    InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(MOON_STONE_STRING))
                {
                    MoonStoneCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
                }
            }

            //COUNT TOTAL SUN STONE
            for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
            {
                // Sun stones are summed the same way.
                if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL &&
                    InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(SUN_STONE_STRING))
                {
                    SunStoneCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
                }
            }

            //LOOP THROUGH MAXIMUM GEMSTONE SLOT
            for (int i = 0; i < _Inventory.CurrentSlot.ArmorItemData.maxGemstoneSlot; i++)
            {
                //IF GRADE OF CURRENT ITEM IS ONESTAR
                if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    // Requirements are looked up by star grade and 1-based socket number, as in
                    // the weapon loop.
                    _MoonRequirement = GetMoonRequirement(1, i + 1);
                    _SunRequirement = GetSunRequirement(1, i + 1);
                    _GoldRequirement = GetGoldRequirement(1, i + 1);
                }

                //IF GRADE OF CURRENT ITEM IS TWOSTAR
                else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    // Two-star armour uses grade 2 in the same three lookups.
                    _MoonRequirement = GetMoonRequirement(2, i + 1);
                    _SunRequirement = GetSunRequirement(2, i + 1);
                    _GoldRequirement = GetGoldRequirement(2, i + 1);
                }

                //IF GRADE OF CURRENT ITEM IS THREESTAR
                else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    // Three-star armour uses grade 3.
                    _MoonRequirement = GetMoonRequirement(3, i + 1);
                    _SunRequirement = GetSunRequirement(3, i + 1);
                    _GoldRequirement = GetGoldRequirement(3, i + 1);
                }

                //IF GRADE OF CURRENT ITEM IS FOURSTAR
                else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    // Four-star armour uses grade 4.
                    _MoonRequirement = GetMoonRequirement(4, i + 1);
                    _SunRequirement = GetSunRequirement(4, i + 1);
                    _GoldRequirement = GetGoldRequirement(4, i + 1);
                }

                //IF GRADE OF CURRENT ITEM IS FIVESTAR
                else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    // Five-star armour uses grade 5.
                    _MoonRequirement = GetMoonRequirement(5, i + 1);
                    _SunRequirement = GetSunRequirement(5, i + 1);
                    _GoldRequirement = GetGoldRequirement(5, i + 1);
                }

                //IF GRADE OF CURRENT ITEM IS SIXSTAR
                else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    // Six-star armour uses grade 6.
                    _MoonRequirement = GetMoonRequirement(6, i + 1);
                    _SunRequirement = GetSunRequirement(6, i + 1);
                    _GoldRequirement = GetGoldRequirement(6, i + 1);
                }

                //SET NEW GEMSTONE SLOT PANEL
                gemStoneSlots[i].GemSlotIndex = i;

                // Armour socket 0 reads the armour's "One" fields. Like the weapon's first socket,
                // it has no locked check because there is no socket before it.
                if (i == 0)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.ArmorItemData.gemstoneID_One;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_One;

                    // Status "OPENED" shows only the add button.
                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_One == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_One == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

                        // Armour sockets overwrite the same shared advanceMultiplier as weapon
                        // sockets.
                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.ArmorItemData.gemstoneName_One);

                        // The fragment name is built as for weapons, from the first word of the
                        // gem name.
                        string _GemstoneName = _Inventory.CurrentSlot.ArmorItemData.gemstoneName_One.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute
                            (_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbID_One);
                        // Shown as a percentage with two decimals, as for weapons.
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = 
                            "+" + (_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_One * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_One + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The requirement comes from this socket's upgrade count.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_One);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        // The upgrade button is enabled only when the fragments held meet the
                        // requirement.
                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }
                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // Locked or other sockets show unlock costs against the shared stone
                        // totals and the player's gold.
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }
                }

                // Armour socket 1 uses the "Two" fields. Its overlay depends on socket 0 being
                // LOCKED.
                if (i == 1)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.ArmorItemData.gemstoneID_Two;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Two;

                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Two == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Two == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

                        // The multiplier is overwritten if this socket is FULL.
                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.ArmorItemData.gemstoneName_Two);

                        string _GemstoneName = _Inventory.CurrentSlot.ArmorItemData.gemstoneName_Two.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute
                            (_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbID_Two);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Two * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = 
                            ((_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Two + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The requirement comes from the "Two" upgrade value.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Two);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }

                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // Costs for socket number 2.
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }

                    //LOCKED CHECK
                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_One == "LOCKED")
                    {
                        // The overlay and "?" costs show while armour socket 0 is LOCKED, whatever
                        // this socket's own status.
                        gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = "?";
                        gemStoneSlots[i].sunRequirementLabel.text = "?";
                        gemStoneSlots[i].moonRequirementLabel.text = "?";
                        gemStoneSlots[i].goldRequirementLabel.color = Color.white;
                        gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                        gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                    }
                }

                // Armour socket 2 uses the "Three" fields and checks socket 1.
                if (i == 2)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.ArmorItemData.gemstoneID_Three;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Three;

                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Three == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Three == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.ArmorItemData.gemstoneName_Three);

                        string _GemstoneName = _Inventory.CurrentSlot.ArmorItemData.gemstoneName_Three.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute
                            (_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbID_Three);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Three * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = 
                            ((_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Three + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The requirement comes from the "Three" upgrade value.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Three);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }

                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // Costs for socket number 3.
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }

                    //LOCKED CHECK
                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Two == "LOCKED")
                    {
                        // Triggered by armour socket 1 being LOCKED.
                        gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = "?";
                        gemStoneSlots[i].sunRequirementLabel.text = "?";
                        gemStoneSlots[i].moonRequirementLabel.text = "?";
                        gemStoneSlots[i].goldRequirementLabel.color = Color.white;
                        gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                        gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                    }
                }

                // Armour socket 3 uses the "Four" fields and checks socket 2.
                if (i == 3)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.ArmorItemData.gemstoneID_Four;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Four;

                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Four == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Four == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.ArmorItemData.gemstoneName_Four);

                        string _GemstoneName = _Inventory.CurrentSlot.ArmorItemData.gemstoneName_Four.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute
                            (_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbID_Four);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Four * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = 
                            ((_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Four + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The requirement comes from the "Four" upgrade value.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Four);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }

                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // Costs for socket number 4.
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }

                    //LOCKED CHECK
                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Three == "LOCKED")
                    {
                        // Triggered by armour socket 2 being LOCKED.
                        gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = "?";
                        gemStoneSlots[i].sunRequirementLabel.text = "?";
                        gemStoneSlots[i].moonRequirementLabel.text = "?";
                        gemStoneSlots[i].goldRequirementLabel.color = Color.white;
                        gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                        gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                    }
                }

                // Armour socket 4 uses the "Five" fields and checks socket 3.
                if (i == 4)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.ArmorItemData.gemstoneID_Five;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Five;

                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Five == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Five == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.ArmorItemData.gemstoneName_Five);

                        string _GemstoneName = _Inventory.CurrentSlot.ArmorItemData.gemstoneName_Five.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = 
                            GetStatAttribute(_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbID_Five);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Five * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = 
                            ((_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Five + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The requirement comes from the "Five" upgrade value.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Five);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }
                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // Costs for socket number 5.
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }

                    //LOCKED CHECK
                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Four == "LOCKED")
                    {
                        // Triggered by armour socket 3 being LOCKED.
                        gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = "?";
                        gemStoneSlots[i].sunRequirementLabel.text = "?";
                        gemStoneSlots[i].moonRequirementLabel.text = "?";
                        gemStoneSlots[i].goldRequirementLabel.color = Color.white;
                        gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                        gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                    }
                }

                // Armour socket 5 uses the "Six" fields and checks socket 4.
                if (i == 5)
                {
                    gemStoneSlots[i].gameObject.SetActive(true);
                    gemStoneSlots[i].GemStoneID = _Inventory.CurrentSlot.ArmorItemData.gemstoneID_Six;
                    gemStoneSlots[i].GemStoneUpgradeCount = _Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Six;

                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Six == "OPENED")
                    {
                        gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
                    }
                    else if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Six == "FULL")
                    {
                        gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

                        advanceMultiplier = GetMultiplier(_Inventory.CurrentSlot.ArmorItemData.gemstoneName_Six);

                        string _GemstoneName = _Inventory.CurrentSlot.ArmorItemData.gemstoneName_Six.Split(' ')[0];
                        _GemstoneName += " Fragment";
                        gemStoneSlots[i].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                            ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, _GemstoneName);

                        gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

                        gemStoneSlots[i].gemStoneStatLabel.text = 
                            GetStatAttribute(_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbID_Six);
                        gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Six * 100).ToString("F2") + "%";
                        gemStoneSlots[i].gemStoneStatBonusLabel.text = 
                            ((_Inventory.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Six + advanceMultiplier) * 100).ToString("F2") + "%";

                        int _TotalFragmentCount = 0;

                        //COUNT TOTAL FRAGMENT FROM INVENTORY
                        for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
                        {
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[k].InventorySlotState == InventorySlot.SlotState.FULL &&
                                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialName.Equals(_GemstoneName))
                            {
                                _TotalFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData.materialCount;
                            }
                        }

                        // The requirement comes from the "Six" upgrade value.
                        int _FragmentRequirement = GetFragmentValueV3(_Inventory.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Six);

                        gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + _TotalFragmentCount +
                            " / " + _FragmentRequirement + "]";

                        gemStoneSlots[i].GemStoneFragmentValue = _TotalFragmentCount;

                        if (_TotalFragmentCount < _FragmentRequirement)
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
                        }
                        else
                        {
                            gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;
                            gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
                        }
                    }
                    else
                    {
                        //SET INFORMATION ACTIVE
                        gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
                        gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
                        gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
                        // Costs for socket number 6.
                        gemStoneSlots[i].goldRequirementLabel.text = _GoldRequirement.ToString();
                        gemStoneSlots[i].sunRequirementLabel.text = SunStoneCount.ToString() + "/" + _SunRequirement.ToString();
                        gemStoneSlots[i].moonRequirementLabel.text = MoonStoneCount.ToString() + "/" + _MoonRequirement.ToString();

                        if (MoonStoneCount < _MoonRequirement)
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.red;
                            isMoonStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                            isMoonStoneGood = true;
                        }

                        if (SunStoneCount < _SunRequirement)
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.red;
                            isSunStoneGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                            isSunStoneGood = true;
                        }

                        if (GameInformation.PlayerGold < _GoldRequirement)
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.red;
                            isGoldGood = false;
                        }
                        else
                        {
                            gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
                            isGoldGood = true;
                        }

                        //REQUIREMENT CHECK
                        if (isSunStoneGood && isMoonStoneGood && isGoldGood)
                        {
                            gemStoneSlots[i].unlockButton.interactable = true;
                        }
                        else
                        {
                            gemStoneSlots[i].unlockButton.interactable = false;
                        }
                    }

                    //LOCKED CHECK
                    if (_Inventory.CurrentSlot.ArmorItemData.gemstoneStatus_Five == "LOCKED")
                    {
                        // Triggered by armour socket 4 being LOCKED.
                        gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
                        gemStoneSlots[i].goldRequirementLabel.text = "?";
                        gemStoneSlots[i].sunRequirementLabel.text = "?";
                        gemStoneSlots[i].moonRequirementLabel.text = "?";
                        gemStoneSlots[i].goldRequirementLabel.color = Color.white;
                        gemStoneSlots[i].moonRequirementLabel.color = Color.white;
                        gemStoneSlots[i].sunRequirementLabel.color = Color.white;
                    }
                }
            }

            //INT COL
            int col = 0;

            //IF GRADE IS ONESTAR
            if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                // col plays the role of the weapon's _Count: the number of grade icons, 1 to 6, or
                // 0 for an unlisted grade.
                col = 1;
            }

            //IF GRADE IS TWOSTAR
            else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                col = 2;
            }

            //IF GRADE IS THREESTAR
            else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                col = 3;
            }

            //IF GRADE IS FOURSTAR
            else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                col = 4;
            }

            //IF GRADE IS FIVESTAR
            else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                col = 5;
            }

            //IF GRADE IS SIXSTAR
            else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                col = 6;
            }

            //IF ITEM EQUIPPED
            if (_Inventory.CurrentSlot.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
            {
                // Unlike weapons, equipped armour shows unequip in every scene, including the
                // Forest. Selling stays hidden.
                unequipButton.gameObject.SetActive(true);
                SellandDismantleButton.gameObject.SetActive(false);
            }
            //IF ITEM SLOT UNEQUIPPED
            else if (_Inventory.CurrentSlot.ArmorItemData.itemStatus == ArmorItem.ItemStatus.UNEQUIPPED)
            {
                // Equip appears only when the armour's gender type matches the player character:
                // MAN with CharacterPlayer 0, or WOMAN with CharacterPlayer 1. Any other pairing
                // hides it.
                if(_Inventory.CurrentSlot.ArmorItemData.genderType == ArmorItem.GenderType.MAN &&
                    GameInformation.CharacterPlayer == 0)
                {
                    equipButton.gameObject.SetActive(true);
                }
                else if(_Inventory.CurrentSlot.ArmorItemData.genderType == ArmorItem.GenderType.WOMAN &&
                    GameInformation.CharacterPlayer == 1)
                {
                    equipButton.gameObject.SetActive(true);
                }
                else
                {
                    equipButton.gameObject.SetActive(false);
                }
                // Unequipped armour can be sold or dismantled whether or not the player can wear
                // it.
                SellandDismantleButton.gameObject.SetActive(true);
            }
            else
            {
                SellandDismantleButton.gameObject.SetActive(true);
            }

            //SET INFORMATION ON ITEM DESCRIPTION
            armorLabelPanel.gameObject.SetActive(true);
            // Defence shows the base value plus armorPointsGemstoneBonus. For example, 40 with a
            // bonus of 6 shows "46".
            armorDefValueLabel.text = (_Inventory.CurrentSlot.ArmorItemData.defValue + 
                GameFormulas.Instance.armorPointsGemstoneBonus(_Inventory.CurrentSlot.ArmorItemData,0 ))
                .ToString();
            armorRequiredLvlValueLabel.text = _Inventory.CurrentSlot.ArmorItemData.requiredLevel.ToString();
            // As for weapons, the header gets the localized "Lvl." prefix.
            itemRequiredLevelLabel.text = Localization.Localize("Lvl.") + " " + _Inventory.CurrentSlot.ArmorItemData.requiredLevel.ToString();

            // Same rule as weapons: "+n" in white between 1 and max minus 1, a red "Max" at the
            // cap, and nothing at level 0.
            if (_Inventory.CurrentSlot.ArmorItemData.itemUpgradeLevel > 0 &&
                _Inventory.CurrentSlot.ArmorItemData.itemUpgradeLevel < _Inventory.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel)
            {
                itemUpgradeLevelLabel.text = "+" + _Inventory.CurrentSlot.ArmorItemData.itemUpgradeLevel.ToString();
                itemUpgradeLevelLabel.color = Color.white;
            }
            else if (_Inventory.CurrentSlot.ArmorItemData.itemUpgradeLevel == _Inventory.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel)
            {
                itemUpgradeLevelLabel.text = Localization.Localize("Max");
                itemUpgradeLevelLabel.color = Color.red;
            }

            //ACTIVATE LIST
            for (int i = 0; i < col; i++)
            {
                // Lights the first col grade icons.
                gradeList[i].gameObject.SetActive(true);
            }

            //ACTIVATE ARROW LIST
            for (int j = 0; j < _GradeCount; j++)
            {
                // Unlike the weapon arrow, the armour arrow starts fully transparent and becomes
                // white only when a higher or lower defence is found, so equal defence leaves it
                // hidden.
                armorArrowList[j].gameObject.SetActive(true);
                armorArrowList[j].color = Color.clear;

                // Armour is compared with the equipped piece of the same type: shirt, pants,
                // gauntlet or shoes. Each type has its own block below.
                if (_Inventory.CurrentSlot.ArmorItemData != null && _Equipment != null)
                {
                    //IF SHIRT ITEM SLOT
                    if (_Inventory.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
                    {
                        //IF SHIRT ITEM SLOT IS EQUIPPED
                        if (_Equipment.ShirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && _Equipment.ShirtSlot.ShirtItemData != null)
                        {
                            // Only index 0 exists because _GradeCount is 1. Higher defence than
                            // the equipped shirt shows green and lower shows red.
                            if (j == 0)
                            {
                                //IF DEFENSE VALUE LARGER THAN CURRENT ARMOR EQUIPPED
                                if (_Inventory.CurrentSlot.ArmorItemData.defValue > _Equipment.ShirtSlot.ShirtItemData.defValue)
                                {
                                    armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                        ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
                                    armorArrowList[j].color = Color.white;
                                }

                                //IF DEFENSE VALUE LESSER THAN CURRENT ARMOR EQUIPPED
                                else if (_Inventory.CurrentSlot.ArmorItemData.defValue < _Equipment.ShirtSlot.ShirtItemData.defValue)
                                {
                                    armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                        ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "RedArrow");
                                    armorArrowList[j].color = Color.white;
                                }
                            }
                        }
                        else
                        {
                            // With no shirt equipped, only the green sprite is assigned. The
                            // colour set above is not changed in this path.
                            armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
                        }
                    }

                    //IF PANTS ITEM SLOT
                    if (_Inventory.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
                    {
                        //IF PANTS ITEM SLOT IS EQUIPPED
                        if (_Equipment.PantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && _Equipment.PantsSlot.PantsItemData != null)
                        {
                            // Pants follow the same defence comparison against the equipped pants.
                            if (j == 0)
                            {
                                //IF DEFENSE VALUE LARGER THAN CURRENT ARMOR EQUIPPED
                                if (_Inventory.CurrentSlot.ArmorItemData.defValue > _Equipment.PantsSlot.PantsItemData.defValue)
                                {
                                    armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                        ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
                                    armorArrowList[j].color = Color.white;
                                }

                                //IF DEFENSE VALUE LESSER THAN CURRENT ARMOR EQUIPPED
                                else if (_Inventory.CurrentSlot.ArmorItemData.defValue < _Equipment.PantsSlot.PantsItemData.defValue)
                                {
                                    armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                        ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "RedArrow");
                                    armorArrowList[j].color = Color.white;
                                }
                            }
                        }
                        else
                        {
                            // No pants equipped: only the green sprite is assigned.
                            armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
                        }
                    }

                    //IF GAUNTLET ITEM SLOT
                    if (_Inventory.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
                    {
                        //IF GAUNTLET ITEM SLOT IS EQUIPPED
                        if (_Equipment.GauntletSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && _Equipment.GauntletSlot.GauntletItemData != null)
                        {
                            // Gauntlets follow the same defence comparison against the equipped
                            // gauntlet.
                            if (j == 0)
                            {
                                //IF DEFENSE VALUE LARGER THAN CURRENT ARMOR EQUIPPED
                                if (_Inventory.CurrentSlot.ArmorItemData.defValue > _Equipment.GauntletSlot.GauntletItemData.defValue)
                                {
                                    armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                        ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
                                    armorArrowList[j].color = Color.white;
                                }

                                //IF DEFENSE VALUE LESSER THAN CURRENT ARMOR EQUIPPED
                                else if (_Inventory.CurrentSlot.ArmorItemData.defValue < _Equipment.GauntletSlot.GauntletItemData.defValue)
                                {
                                    armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                        ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "RedArrow");
                                    armorArrowList[j].color = Color.white;
                                }
                            }
                        }
                        else
                        {
                            // No gauntlet equipped: only the green sprite is assigned.
                            armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
                        }
                    }

                    //IF SHOES ITEM SLOT
                    if (_Inventory.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
                    {
                        //IF SHOES ITEM SLOT IS EQUIPPED
                        if (_Equipment.ShoesSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && _Equipment.ShoesSlot.ShoesItemData != null)
                        {
                            // Shoes follow the same defence comparison against the equipped shoes.
                            if (j == 0)
                            {
                                //IF DEFENSE VALUE LARGER THAN CURRENT ARMOR EQUIPPED
                                if (_Inventory.CurrentSlot.ArmorItemData.defValue > _Equipment.ShoesSlot.ShoesItemData.defValue)
                                {
                                    armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                        ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
                                    armorArrowList[j].color = Color.white;
                                }

                                //IF DEFENSE VALUE LESSER THAN CURRENT ARMOR EQUIPPED
                                else if (_Inventory.CurrentSlot.ArmorItemData.defValue < _Equipment.ShoesSlot.ShoesItemData.defValue)
                                {
                                    armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                        ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "RedArrow");
                                    armorArrowList[j].color = Color.white;
                                }
                            }
                        }
                        else
                        {
                            // No shoes equipped: only the green sprite is assigned.
                            armorArrowList[j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                                ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
                        }
                    }
                }
            }
        }

        //IF CURRENT SLOT IS MATERIAL ITEM DATA
        else if (_Inventory.CurrentSlot.MaterialItemData != null)
        {
            //SET INACTIVE COMMON INFO
            SubGroup.SetActive(false);

            //Reset GemStone Slots
            ResetGemStoneSlots();

            //SET COMMON INFO
            itemMaxUpgradeLabel.gameObject.SetActive(false);
            // Materials show a localized name, a stack count such as "x25", and a localized
            // description. SubGroup and the max label are hidden because materials have no upgrade
            // data.
            itemNameLabel.text = Localization.Localize(_Inventory.CurrentSlot.MaterialItemData.materialName);
            itemCountLabel.text = "x" + _Inventory.CurrentSlot.MaterialItemData.materialCount.ToString();
            itemsLabel.text = Localization.Localize(_Inventory.CurrentSlot.MaterialItemData.materialDescription);

            //IF MATERIAL ITEM TYPE IS CLAIMABLE
            if (_Inventory.CurrentSlot.MaterialItemData.materialType_ID == 21 ||
                _Inventory.CurrentSlot.MaterialItemData.materialType_ID == 44 ||
                _Inventory.CurrentSlot.MaterialItemData.materialType_ID == 45)
            {
                    // Materials with type ID 21, 44 or 45 get a claim button. Every other material
                    // type hides it.
                    claimButton.gameObject.SetActive(true);
            }
            else
            {
                claimButton.gameObject.SetActive(false);
            }

            // Purify and use are always hidden for materials.
            purifyButton.gameObject.SetActive(false);
            useButton.gameObject.SetActive(false);

            // The cast yields null unless the blacksmith material processing screen is active.
            MaterialProcessing _MaterialProcessing = UIScreenManager.Instance
                    .GetActiveScreen("BlacksmithMateriaProcessing") as MaterialProcessing;

            //if its in blacksmith disable the sell button
            if (_MaterialProcessing != null)
            {
                // While that screen is open, materials cannot be sold or dismantled from this
                // window. Otherwise the button is shown.
                SellandDismantleButton.gameObject.SetActive(false);
            }
            else
            {
                SellandDismantleButton.gameObject.SetActive(true);
            }
        }

        //if current slot is item data file
        else if(_Inventory.CurrentSlot.ItemData != null)
        {
            //SET INACTIVE COMMON INFO
            SubGroup.SetActive(false);

            //Reset GemStone Slots
            ResetGemStoneSlots();

            //SET COMMON INFO
            itemNameLabel.text = Localization.Localize(_Inventory.CurrentSlot.ItemData.itemName);
            // Plain items show a localized name, an "x" count and a localized description, with
            // the NORMAL background.
            itemCountLabel.text = "x" + _Inventory.CurrentSlot.ItemData.itemCount.ToString();
            itemsLabel.text = Localization.Localize(_Inventory.CurrentSlot.ItemData.ItemDescription);
            itemMaxUpgradeLabel.gameObject.SetActive(false);

            // The plain-item background is the NORMAL sprite from the inner background bundle,
            // whatever the item.
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                GameInformation.innerBackgroundBundleVersion, "NORMAL");
            itemCategorySprite.color = Color.white;

            //IF ITEM TYPE IS (Consumeable)
            if(_Inventory.CurrentSlot.ItemData.itemType == Item.ItemType.CONSUMEABLE)
            {
                //IF ITEM SLOT EQUIPPED
                if (_Inventory.CurrentSlot.ItemData.itemStatus == Item.ItemStatus.EQUIPPED)
                {
                    // Consumables offer unequip when equipped and equip when unequipped. Other
                    // item types set neither button here.
                    unequipButton.gameObject.SetActive(true);
                }
                //IF ITEM SLOT UNEQUIPPED
                else if (_Inventory.CurrentSlot.ItemData.itemStatus == Item.ItemStatus.UNEQUIPPED)
                {
                    equipButton.gameObject.SetActive(true);
                }

                //IF ITEM IS (Blessed Potion)
                if(_Inventory.CurrentSlot.ItemData.itemName.Equals("Blessed Potion(Gold)") || 
                    _Inventory.CurrentSlot.ItemData.itemName.Equals("Blessed Potion(Exp)"))
                {
                    // The two blessed potions, matched by exact name, are used rather than
                    // equipped. The use button replaces both equip buttons.
                    useButton.gameObject.SetActive(true);
                    unequipButton.gameObject.SetActive(false);
                    equipButton.gameObject.SetActive(false);
                }
                else
                {
                    // Any other consumable keeps the equip or unequip button chosen above, with
                    // use hidden.
                    useButton.gameObject.SetActive(false);
                }
            }
        }

        //if current slot is accessory item data file
        else if(_Inventory.CurrentSlot.AccessoryItemData != null)
        {
            //IF GAME SCENE NAME IS NOT (Forest)
            if (GameInformation.SceneName != "Forest")
            {
                // Accessories show SubGroup outside the Forest scene, like weapons and armour.
                SubGroup.SetActive(true);
            }

            AccessoryFabrication accessoryFabrication = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel")
                as AccessoryFabrication;

            //SET INACTIVE COMMON INFO
            claimButton.gameObject.SetActive(false);
            // Accessories never offer claim, purify or use.
            purifyButton.gameObject.SetActive(false);
            useButton.gameObject.SetActive(false);

            //IF ACCESSORY ITEM SLOT EQUIPPED
            if(_Inventory.CurrentSlot.AccessoryItemData.Status 
                == AccessoryItem.ItemStatus.EQUIPPED)
            {
                // Equipped accessories show unequip and hide selling.
                equipButton.gameObject.SetActive(false);
                unequipButton.gameObject.SetActive(true);
                SellandDismantleButton.gameObject.SetActive(false);
            }

            //IF ACCESSORY IEM SLOT UNEQUIPPED
            else if(_Inventory.CurrentSlot.AccessoryItemData.Status 
                == AccessoryItem.ItemStatus.UNEQUIPPED)
            {
                // Unequipped accessories show equip. Sell or dismantle is switched on only when
                // the companion detail screen is closed, so the hide at the top of the method
                // holds for accessories.
                equipButton.gameObject.SetActive(true);
                unequipButton.gameObject.SetActive(false);

                if (_CompanionDetailScreen == null)
                {
                    SellandDismantleButton.gameObject.SetActive(true);
                }
            }

            //NAME OF CURRENT ACCESSORY GRADE
            string _accessoryName = string.Empty;
            // The grade name picks the icon from the icon bundle and also provides the localized
            // tag after the item name. An unlisted grade leaves the name empty.
            switch (_Inventory.CurrentSlot.AccessoryItemData.Grade)
            {
                case AccessoryItem.AccessoryGrade.Normal:
                    _accessoryName = "Normal";
                    break;
                case AccessoryItem.AccessoryGrade.Rare:
                    _accessoryName = "Rare";
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    _accessoryName = "Unique";
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    _accessoryName = "Legendary";
                    break;
            }

            //SET IN CONFORMITY TO DIFFERENT ITEM SLOT
            ResetGemStoneSlots();
            // Accessories hide the bracketed max label. Their upgrade state is shown only by the
            // upgrade level label below.
            itemMaxUpgradeLabel.gameObject.SetActive(false);

            //SET ICON CATEGORY
            itemCategorySprite.color = Color.white;
            // The category sprite is the grade icon named above, not the background used for other
            // kinds.
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle",
                GameInformation.iconBundleVersion, _accessoryName);

            //ITEM NAME
            itemNameLabel.text = Localization.Localize(_Inventory.CurrentSlot.AccessoryItemData.ItemName)
                + "  [" + Localization.Localize(_accessoryName) + "]";
            
            //ITEM UPGRADE
            int _maxOption = 0;

            //MAX OPTION BASE ON GRADE
            switch (_Inventory.CurrentSlot.AccessoryItemData.Grade)
            {
                // The upgrade cap depends on grade: Normal 5, Rare 10, Unique 15, Legendary 20. An
                // unlisted grade leaves 0, so any level counts as max.
                case AccessoryItem.AccessoryGrade.Normal:
                    _maxOption = 5;
                    break;

                case AccessoryItem.AccessoryGrade.Rare:
                    _maxOption = 10;
                    break;

                case AccessoryItem.AccessoryGrade.Unique:
                    _maxOption = 15;
                    break;

                case AccessoryItem.AccessoryGrade.Legendary:
                    _maxOption = 20;
                    break;
            }

            //IF CURRENT ACCESSORY ARE MAX UPGRADE
            if (_Inventory.CurrentSlot.AccessoryItemData.ItemUpgradeLevel >= _maxOption)
            {
                // At or above the cap the label shows an unlocalized "Max". For example, a Rare
                // accessory at level 10 shows "Max", while level 7 shows "+7".
                itemUpgradeLevelLabel.text = "Max";
            }

            //IF ITEM UPGRADE LVL ARE LARGER THAAN 0
            else if (_Inventory.CurrentSlot.AccessoryItemData.ItemUpgradeLevel > 0)
            {
                itemUpgradeLevelLabel.text = string.Format("+{0}", _Inventory.CurrentSlot.AccessoryItemData.ItemUpgradeLevel);
            }

            else
            {
                // Level 0 below the cap clears the label.
                itemUpgradeLevelLabel.text = string.Empty;
            }

            //SET ITEM MAIN ICON
            itemIconSprite.color = new Color(1f, 1f, 1f, 1f);
            // The accessory icon is loaded from the item bundle by the accessory's item name.
            itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion,
                _Inventory.CurrentSlot.AccessoryItemData.ItemName);

            //ITEM DESCRIPTION
            itemsLabel.text = _Inventory.CurrentSlot.AccessoryItemData.MainOptionContents
                (_Inventory.CurrentSlot.AccessoryItemData.MainOption.OptionKinds,
                value: _Inventory.CurrentSlot.AccessoryItemData.MainOption.Value);

            //SET SUB OPTION
            AccessoryPanel.SetActive(true);
            // AccessoryPanel is assumed to have at least four children. Indices 0 to 2 are
            // sub-option rows and index 3 is the companion row used below.
            for (int i = 0; i < 3; i++)
            {
                // Any exception while filling a row, such as a null sub-option array, is caught,
                // and the catch hides that row instead of stopping the window setup.
                try
                {
                    //IF EQUIPABLE ITEM IN SUB OPTION ARE LARGER THAN LOOP ITERATION
                    if (i < _Inventory.CurrentSlot.AccessoryItemData.SubOptions.Length)
                    {
                        // A row is shown only when the accessory has a sub-option at that index.
                        // For example, two sub-options show rows 0 and 1 and hide row 2.
                        AccessoryPanel.transform.GetChild(i).gameObject.SetActive(true);
                        // The row's second child holds the text. Rich text is enabled so markup in
                        // the option text renders.
                        AccessoryPanel.transform.GetChild(i).GetChild(1).GetComponent<Text>().supportRichText = true;
                        AccessoryPanel.transform.GetChild(i).GetChild(1).GetComponent<Text>().text
                            = string.Format("{0}", _Inventory.CurrentSlot.AccessoryItemData.SubOptionContents
                            (_Inventory.CurrentSlot.AccessoryItemData.SubOptions[i].OptionKinds,
                            value: _Inventory.CurrentSlot.AccessoryItemData.SubOptions[i].Value));
                    }
                    else
                    {
                        // Indices past the end of SubOptions hide their row, so rows from a
                        // previous accessory do not stay visible.
                        AccessoryPanel.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }

                catch
                {
                    AccessoryPanel.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            //SET COMPANION 
            if (_Inventory.CurrentSlot.AccessoryItemData.AccessoryType <= 2)
            {
                // Accessory types up to 2 are not companion accessories. They hide the companion
                // row and clear the companion label.
                AccessoryPanel.transform.GetChild(3).gameObject.SetActive(false);
                CompanionTextLabel.text = string.Empty;
            }

            //IF COMPANION ACCESSORY
            else
            {
                // Types above 2 show the companion row with the localized "Companion Private" text
                // and the localized "Companion" label.
                AccessoryPanel.transform.GetChild(3).gameObject.SetActive(true);
                AccessoryPanel.transform.GetChild(3).GetComponentInChildren<Text>().text
                    = Localization.Localize("Companion Private");
                CompanionTextLabel.text = Localization.Localize("Companion");
            }

            //IF ACCESSORY SLOT EQUIPPED
            if (_Inventory.CurrentSlot.AccessoryItemData.Status
                == AccessoryItem.ItemStatus.EQUIPPED)
            {
                // The equip and unequip buttons are set a second time here. This pass also treats
                // status EMPTY like UNEQUIPPED and shows equip.
                unequipButton.gameObject.SetActive(true);
                equipButton.gameObject.SetActive(false);
            }

            //IF ACCESSORY SLOT UNEQUIPPED
            else if (_Inventory.CurrentSlot.AccessoryItemData.Status == 
                AccessoryItem.ItemStatus.UNEQUIPPED
                || _Inventory.CurrentSlot.AccessoryItemData.Status == AccessoryItem.ItemStatus.EMPTY)
            {
                equipButton.gameObject.SetActive(true);
                unequipButton.gameObject.SetActive(false);
            }
        }


        //IF CURRENT SLOT IS ITEM DATA FILE
        if(_Inventory.CurrentSlot.ItemData != null)
        {
            //SET INACTIVE COMMON INFO
            SubGroup.SetActive(false);

            // This check runs after the whole chain above, so for plain items it hides SubGroup
            // again and sets the icon from the item bundle by item name.
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                GameInformation.innerBackgroundBundleVersion, "NORMAL");
            itemCategorySprite.color = Color.white;

            // The plain-item icon is loaded by the item's name, so the name must match a sprite in
            // that bundle.
            itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                    GameInformation.itemItemBundleVersion,
                    _Inventory.CurrentSlot.ItemData.itemName);
            itemIconSprite.color = Color.white;
        }
        else
        {
            //NAME OF CURRENT GRADE
            string _gradeName = "NORMAL";

            //IF CURRENT SLOT IS WEAPON ITEM DATA
            if (_Inventory.CurrentSlot.WeaponItemData != null)
            {
                //IF CURRENT ITEMS GRADE IS ONESTAR
                if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
                {
                    //NORMAL - WHITE
                    _gradeName = "NORMAL";
                }

                //IF CURRENT ITEMS GRADE IS TWOSTAR
                else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
                {
                    //ENHANCED - GREEN
                    _gradeName = "ENHANCED";
                }

                //IF CURRENT ITEMS GRADE IS THREESTAR
                else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
                {
                    //MAGICAL - BLUE
                    _gradeName = "MAGICAL";
                }

                //IF CURRENT ITEMS GRADE IS FOURSTAR
                else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
                {
                    //RARE - PURPLE
                    _gradeName = "RARE";
                }

                //IF CURRENT ITEMS GRADE IS FIVESTAR
                else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
                {
                    //EPIC - GOLD
                    _gradeName = "EPIC";
                }

                //IF CURRENT ITEMS GRADE IS SIXSTAR
                else if (_Inventory.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
                {
                    //LEGENDARY - RAINBOW
                    _gradeName = "LEGENDARY";
                }

                // Weapon grades map to background names: one star NORMAL, two ENHANCED, three
                // MAGICAL, four RARE, five EPIC, six LEGENDARY. Any other grade keeps the NORMAL
                // default.
                itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                GameInformation.innerBackgroundBundleVersion, _gradeName);
                itemCategorySprite.color = Color.white;

                // The weapon icon comes from the weapon bundle under the weapon's item name.
                itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion,
                    _Inventory.CurrentSlot.WeaponItemData.itemName);
                itemIconSprite.color = Color.white;
            }

            //IF CURRENT SLOT IS ARMOR ITEM DATA
            else if (_Inventory.CurrentSlot.ArmorItemData != null)
            {
                //IF CURRENT ITEMS GRADE IS ONESTAR
                if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    //NORMAL - WHITE
                    _gradeName = "NORMAL";
                }

                //IF CURRENT ITEMS GRADE IS TWOSTAR
                else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    //ENHANCED - GREEN
                    _gradeName = "ENHANCED";
                }

                //IF CURRENT ITEMS GRADE IS THREESTAR
                else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    //MAGICAL - BLUE
                    _gradeName = "MAGICAL";
                }

                //IF CURRENT ITEMS GRADE IS FOURSTAR
                else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    //RARE - PURPLE
                    _gradeName = "RARE";
                }

                //IF CURRENT ITEMS GRADE IS FIVESTAR
                else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    //EPIC - GOLD
                    _gradeName = "EPIC";
                }

                //IF CURRENT ITEMS GRADE IS SIXSTAR
                else if (_Inventory.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    //LEGENDARY - RAINBOW
                    _gradeName = "LEGENDARY";
                }

                // Armour uses the same grade-to-background mapping as weapons.
                itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                GameInformation.innerBackgroundBundleVersion, _gradeName);
                itemCategorySprite.color = Color.white;

                // The armour icon bundle follows the player character: 0 uses the male armour
                // bundle and 1 the female one. Any other value leaves the icon unchanged.
                if (GameInformation.CharacterPlayer == 0)
                {
                    itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                        ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion,
                        _Inventory.CurrentSlot.ArmorItemData.itemName);
                    itemIconSprite.color = Color.white;
                }
                else if (GameInformation.CharacterPlayer == 1)
                {
                    // The female bundle is looked up by the same item name as the male one.
                    itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                        ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion,
                    _Inventory.CurrentSlot.ArmorItemData.itemName);
                    itemIconSprite.color = Color.white;
                }
            }

            //IF CURRENT SLOT IS MATERIAL ITEM DATA
            else if (_Inventory.CurrentSlot.MaterialItemData != null)
            {
                // Materials get the NORMAL background and an icon from the material bundle under
                // the material name. Accessories match none of these branches, so they keep the
                // sprites set in their own branch.
                itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                GameInformation.innerBackgroundBundleVersion, "NORMAL");
                itemCategorySprite.color = Color.white;

                itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion,
                    _Inventory.CurrentSlot.MaterialItemData.materialName);
                itemIconSprite.color = Color.white;
            }

        }
    }
    #endregion
}
