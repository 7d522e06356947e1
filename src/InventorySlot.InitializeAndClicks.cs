/*
 * Fills one inventory slot's visuals from the item record it holds, and handles taps on it.
 * InitializeInventorySlot checks armour, weapon, generic item, material and accessory data in that
 * order, and draws only the first record that is not null: a grade background and an item icon
 * from AssetBundleLoader, grade stars, level, upgrade or count labels, the equipped marker and,
 * when the slot has a stat container, the stat lines. A tap is handled on release: PointerDown2
 * applies the click cooldown, the tutorial gating, the blocking panels and a one-time material
 * load, then hands off to LoadData. LoadData then feeds the item to an open blacksmith panel,
 * opens a trade window or opens the matching detail panel. SlotClickCount and its two companions
 * build a filling bar over the slot that opens the reinforce panel once it is full.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;


public partial class InventorySlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {     

    /// <summary>
    /// Draws the slot from whichever of the five data fields is set, checked in a fixed order, so a
    /// slot holding armour never shows its weapon, item, material or accessory data. With every
    /// field null, only the default reset runs.
    /// </summary>
    public void InitializeInventorySlot()
    {
        // Runs before anything is drawn. The grade stars and bonus labels below are only ever
        // switched on, never off, so clearing what the slot showed before is left to this call.
        InitializeDefaultSlot();

        // These defaults stay in effect when a grade matches no branch, and for materials, which
        // never set them: one star and the "NORMAL" background.
        int itemGradeListCount = 1;

        string bgColor = "NORMAL";

        if (armorItemData != null)
        {
            // Star count N shows N stars, picks a background key and reveals N-1 bonus rows. For
            // example, FOURSTAR gives 4 stars, "RARE" and bonus rows one to three.
            if (armorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                itemGradeListCount = 1;
                bgColor = "NORMAL";
            }
            else if (armorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                itemGradeListCount = 2;
                bgColor = "ENHANCED";
                // Slots without a stat container skip the bonus-row toggling, and later the stat
                // text, but still get their icon, stars and labels.
                if (armorContainer != null)
                {
                    armorBonusOneNameLabel.gameObject.SetActive(true);
                    armorBonusOneStatLabel.gameObject.SetActive(true);
                }
            }
            else if (armorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                itemGradeListCount = 3;
                bgColor = "MAGICAL";
                if (armorContainer != null)
                {
                    armorBonusOneNameLabel.gameObject.SetActive(true);
                    armorBonusOneStatLabel.gameObject.SetActive(true);
                    armorBonusTwoNameLabel.gameObject.SetActive(true);
                    armorBonusTwoStatLabel.gameObject.SetActive(true);
                }
            }
            else if (armorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                itemGradeListCount = 4;
                bgColor = "RARE";
                if (armorContainer != null)
                {
                    armorBonusOneNameLabel.gameObject.SetActive(true);
                    armorBonusOneStatLabel.gameObject.SetActive(true);
                    armorBonusTwoNameLabel.gameObject.SetActive(true);
                    armorBonusTwoStatLabel.gameObject.SetActive(true);
                    armorBonusThreeNameLabel.gameObject.SetActive(true);
                    armorBonusThreeStatLabel.gameObject.SetActive(true);
                }
            }
            else if (armorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                itemGradeListCount = 5;
                bgColor = "EPIC";
                if (armorContainer != null)
                {
                    armorBonusOneNameLabel.gameObject.SetActive(true);
                    armorBonusOneStatLabel.gameObject.SetActive(true);
                    armorBonusTwoNameLabel.gameObject.SetActive(true);
                    armorBonusTwoStatLabel.gameObject.SetActive(true);
                    armorBonusThreeNameLabel.gameObject.SetActive(true);
                    armorBonusThreeStatLabel.gameObject.SetActive(true);
                    armorBonusFourNameLabel.gameObject.SetActive(true);
                    armorBonusFourStatLabel.gameObject.SetActive(true);
                }
            }
            else if (armorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                itemGradeListCount = 6;
                bgColor = "LEGENDARY";
                if (armorContainer != null)
                {
                    armorBonusOneNameLabel.gameObject.SetActive(true);
                    armorBonusOneStatLabel.gameObject.SetActive(true);
                    armorBonusTwoNameLabel.gameObject.SetActive(true);
                    armorBonusTwoStatLabel.gameObject.SetActive(true);
                    armorBonusThreeNameLabel.gameObject.SetActive(true);
                    armorBonusThreeStatLabel.gameObject.SetActive(true);
                    armorBonusFourNameLabel.gameObject.SetActive(true);
                    armorBonusFourStatLabel.gameObject.SetActive(true);
                    armorBonusFiveNameLabel.gameObject.SetActive(true);
                    armorBonusFiveStatLabel.gameObject.SetActive(true);
                }
            }

            // The background sprite is looked up by the grade key in the versioned background
            // bundle. The white colour clears any tint left on the image.
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, bgColor);
            itemCategorySprite.color = Color.white;

            // logic for sprite mesh
            itemSprite.enabled = true;

            // Character 0 takes its armour icon from the male bundle, and any other value from the
            // female bundle. Either way the sprite is found by itemName.
            if (GameInformation.CharacterPlayer == 0)
            {
                itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, armorItemData.itemName);
            }
            else
            {
                itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, armorItemData.itemName);
            }

            itemSprite.color = Color.white;

            // Activates the first N grade sprites, so the list must hold at least as many entries
            // as the highest grade (six for SIXSTAR).
            for (int c = 0; c < itemGradeListCount; c++)
            {
                itemGradeSpriteList[c].gameObject.SetActive(true);
            }
           
			// Required level 30 shows as the localized "Lvl." followed by " 30".
			requiredLevelLabel.text = Localization.Localize("Lvl.")+" "+armorItemData.requiredLevel.ToString();
            
            // An upgrade level of zero shows no upgrade label at all.
            if (armorItemData.itemUpgradeLevel > 0)
            {
                InitializeUpgradeLevelLabel(armorItemData.itemUpgradeLevel);
            }

            // Equipped items swap in the equipped label and hide the cancel label. Unequipped
            // items leave both as the reset left them.
            if (armorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
            {
                equippedLabel.gameObject.SetActive(true);
                cancelLabel.gameObject.SetActive(false);
            }

            if (armorContainer != null)
            {
                armorContainer.gameObject.SetActive(true);
                // All five bonus rows get text whatever the grade; only the rows switched on above
                // are visible. Names have underscores turned into spaces before localizing, and a
                // stat of 0.125 is written as "+ 12.50%".
                armorDefValueLabel.text = armorItemData.defValue.ToString();
                armorBonusOneNameLabel.text = Localization.Localize(armorItemData.bonusOneName.Replace("_", " "));
                armorBonusOneStatLabel.text = "+ " + (armorItemData.bonusOneStat * 100).ToString("F2") + "%";
                armorBonusTwoNameLabel.text = Localization.Localize(armorItemData.bonusTwoName.Replace("_", " "));
                armorBonusTwoStatLabel.text = "+ " + (armorItemData.bonusTwoStat * 100).ToString("F2") + "%";
                armorBonusThreeNameLabel.text = Localization.Localize(armorItemData.bonusThreeName.Replace("_", " "));
                armorBonusThreeStatLabel.text = "+ " + (armorItemData.bonusThreeStat * 100).ToString("F2") + "%";
                armorBonusFourNameLabel.text = Localization.Localize(armorItemData.bonusFourName.Replace("_", " "));
                armorBonusFourStatLabel.text = "+ " + (armorItemData.bonusFourStat * 100).ToString("F2") + "%";
                armorBonusFiveNameLabel.text = Localization.Localize(armorItemData.bonusFiveName.Replace("_", " "));
                armorBonusFiveStatLabel.text = "+ " + (armorItemData.bonusFiveStat * 100).ToString("F2") + "%";
            }

        }

        else if (weaponItemData != null)
        {
			// Weapons use the same grade-to-stars, background and bonus-row mapping as armour.
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
			{
				itemGradeListCount = 1;
                bgColor = "NORMAL";
			}
			else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
			{
				itemGradeListCount = 2;
                bgColor = "ENHANCED";
                if (weaponContainer != null)
                {
                    weaponBonusOneNameLabel.gameObject.SetActive(true);
                    weaponBonusOneStatLabel.gameObject.SetActive(true);
                }
			}

			else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
			{
				itemGradeListCount = 3;
                bgColor = "MAGICAL";
                if (weaponContainer != null)
                {
                    weaponBonusOneNameLabel.gameObject.SetActive(true);
                    weaponBonusOneStatLabel.gameObject.SetActive(true);
                    weaponBonusTwoNameLabel.gameObject.SetActive(true);
                    weaponBonusTwoStatLabel.gameObject.SetActive(true);
                }
			}
			else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
			{
				itemGradeListCount = 4;
                bgColor = "RARE";
                if (weaponContainer != null)
                {
                    weaponBonusOneNameLabel.gameObject.SetActive(true);
                    weaponBonusOneStatLabel.gameObject.SetActive(true);
                    weaponBonusTwoNameLabel.gameObject.SetActive(true);
                    weaponBonusTwoStatLabel.gameObject.SetActive(true);
                    weaponBonusThreeNameLabel.gameObject.SetActive(true);
                    weaponBonusThreeStatLabel.gameObject.SetActive(true);
                }
			}

			else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
			{
				itemGradeListCount = 5;
                bgColor = "EPIC";
                if (weaponContainer != null)
                {
                    weaponBonusOneNameLabel.gameObject.SetActive(true);
                    weaponBonusOneStatLabel.gameObject.SetActive(true);
                    weaponBonusTwoNameLabel.gameObject.SetActive(true);
                    weaponBonusTwoStatLabel.gameObject.SetActive(true);
                    weaponBonusThreeNameLabel.gameObject.SetActive(true);
                    weaponBonusThreeStatLabel.gameObject.SetActive(true);
                    weaponBonusFourNameLabel.gameObject.SetActive(true);
                    weaponBonusFourStatLabel.gameObject.SetActive(true);
                }
			}

			else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
			{
				itemGradeListCount = 6;
                bgColor = "LEGENDARY";
                if (weaponContainer != null)
                {
                    weaponBonusOneNameLabel.gameObject.SetActive(true);
                    weaponBonusOneStatLabel.gameObject.SetActive(true);
                    weaponBonusTwoNameLabel.gameObject.SetActive(true);
                    weaponBonusTwoStatLabel.gameObject.SetActive(true);
                    weaponBonusThreeNameLabel.gameObject.SetActive(true);
                    weaponBonusThreeStatLabel.gameObject.SetActive(true);
                    weaponBonusFourNameLabel.gameObject.SetActive(true);
                    weaponBonusFourStatLabel.gameObject.SetActive(true);
                    weaponBonusFiveNameLabel.gameObject.SetActive(true);
                    weaponBonusFiveStatLabel.gameObject.SetActive(true);
                }
			}
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, bgColor);
            itemCategorySprite.color = Color.white;

			// logic for sprite mesh
            itemSprite.enabled = true;
            // Unlike armour, weapon icons come from one bundle whatever the character.
            itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, weaponItemData.itemName);
            itemSprite.color = Color.white;

			for (int c = 0; c < itemGradeListCount; c++)
			{					
				itemGradeSpriteList[c].gameObject.SetActive(true);
			}

			requiredLevelLabel.text = Localization.Localize("Lvl.")+" "+weaponItemData.requiredLevel.ToString();

			if (weaponItemData.itemUpgradeLevel > 0)
			{
				InitializeUpgradeLevelLabel(weaponItemData.itemUpgradeLevel);
			}
				
			if (weaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
			{
				equippedLabel.gameObject.SetActive(true);
				cancelLabel.gameObject.SetActive(false);
			}

            if (weaponContainer != null)
            {
                weaponContainer.gameObject.SetActive(true);
                // This label holds the whole attack range, min then max: 12 and 18 show as
                // "12-18".
                weaponAttackMinValueLabel.text = weaponItemData.attackMinValue.ToString() + "-" + weaponItemData.attackMaxValue.ToString();
                weaponBonusOneNameLabel.text = Localization.Localize(weaponItemData.bonusOneName.Replace("_", " "));
                weaponBonusOneStatLabel.text = "+ " + (weaponItemData.bonusOneStat * 100).ToString("F2") + "%";
                weaponBonusTwoNameLabel.text = Localization.Localize(weaponItemData.bonusTwoName.Replace("_", " "));
                weaponBonusTwoStatLabel.text = "+ " + (weaponItemData.bonusTwoStat * 100).ToString("F2") + "%";
                weaponBonusThreeNameLabel.text = Localization.Localize(weaponItemData.bonusThreeName.Replace("_", " "));
                weaponBonusThreeStatLabel.text = "+ " + (weaponItemData.bonusThreeStat * 100).ToString("F2") + "%";
                weaponBonusFourNameLabel.text = Localization.Localize(weaponItemData.bonusFourName.Replace("_", " "));
                weaponBonusFourStatLabel.text = "+ " + (weaponItemData.bonusFourStat * 100).ToString("F2") + "%";
                weaponBonusFiveNameLabel.text = Localization.Localize(weaponItemData.bonusFiveName.Replace("_", " "));
                weaponBonusFiveStatLabel.text = "+ " + (weaponItemData.bonusFiveStat * 100).ToString("F2") + "%";
            }
        }
		  
		else if (itemData != null)
		{         
			// Generic items get a grade background, but this branch shows no grade stars, level
			// label or equipped marker. Their count label appears only when the count is above
			// zero.
			if (itemData.itemGrade == Item.ItemGrade.ONESTAR)
			{
				itemGradeListCount = 1;
                bgColor = "NORMAL";
			}
			else if (itemData.itemGrade == Item.ItemGrade.TWOSTAR)
			{
				itemGradeListCount = 2;
                bgColor = "ENHANCED";
			}

			else if (itemData.itemGrade == Item.ItemGrade.THREESTAR)
			{
				itemGradeListCount = 3;
                bgColor = "MAGICAL";
			}
			else if (itemData.itemGrade == Item.ItemGrade.FOURSTAR)
			{
				itemGradeListCount = 4;
                bgColor = "RARE";
			}

			else if (itemData.itemGrade == Item.ItemGrade.FIVESTAR)
			{
				itemGradeListCount = 5;
                bgColor = "EPIC";
			}

			else if (itemData.itemGrade == Item.ItemGrade.SIXSTAR)
			{
				itemGradeListCount = 6;
                bgColor = "LEGENDARY";
			}
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, bgColor);
            itemCategorySprite.color = Color.white;

			// logic for sprite mesh
            itemSprite.enabled = true;
            itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, itemData.itemName);
            itemSprite.color = Color.white;

			if (itemData.itemCount > 0)
			{
				InitializeItemCountLabel(itemData.itemCount);
			}
				 
		}
        else if (materialItemData != null)
        {
            // Materials always use the "NORMAL" background and show no stars. Their icon is found
            // by materialName, and the count label appears only for counts above zero.
            bgColor = "NORMAL";
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, bgColor);
            itemCategorySprite.color = Color.white;

            // logic for sprite mesh
            itemSprite.enabled = true;
            itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, materialItemData.materialName);
            itemSprite.color = Color.white;

            if (materialItemData.materialCount > 0)
            {
                InitializeItemCountLabel(materialItemData.materialCount);
            }
        }
        else if (accessoryData != null)
        {
            // logic for border
            switch (accessoryData.Grade)
            {
                // Accessory grades use their own mixed-case keys, looked up in the icon bundle
                // instead of the background bundle. A grade matching no case leaves the default
                // "NORMAL" key. This branch sets no grade stars.
                case AccessoryItem.AccessoryGrade.Normal:

                    itemGradeListCount = 1;
                    bgColor = "Normal";


                    break;

                case AccessoryItem.AccessoryGrade.Rare:

                    itemGradeListCount = 2;
                    bgColor = "Rare";

                    break;

                case AccessoryItem.AccessoryGrade.Unique:
                    itemGradeListCount = 3;
                    bgColor = "Unique";
                    break;

                case AccessoryItem.AccessoryGrade.Legendary:

                    itemGradeListCount = 4;
                    bgColor = "Legendary";


                    break;
            }
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, bgColor);
            itemCategorySprite.color = Color.white;
            // logic for sprite mesh
            itemSprite.enabled = true;
            if (GameInformation.CharacterPlayer == 0)
            {
                itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, accessoryData.ItemName);
            }
            else
            {
                itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, accessoryData.ItemName);
            }
            itemSprite.color = Color.white;
            // As with weapons and armour, the upgrade label appears only above level zero, and the
            // equipped marker replaces the cancel label.
            if (accessoryData.ItemUpgradeLevel > 0)
            {
                InitializeUpgradeLevelLabel(accessoryData.ItemUpgradeLevel);
            }

            if (accessoryData.Status == AccessoryItem.ItemStatus.EQUIPPED)
            {
                equippedLabel.gameObject.SetActive(true);
                cancelLabel.gameObject.SetActive(false);
            }
        }
	
	}

	/// <summary>
	/// Required by IPointerDownHandler but empty, so pressing alone does nothing; all tap handling
	/// starts on release.
	/// </summary>
	public void OnPointerDown(PointerEventData data)
	{
	}

	/// <summary>
	/// Runs the tap as a coroutine so it can wait for the material and gem loads before opening any
	/// panel.
	/// </summary>
	public void OnPointerUp(PointerEventData data)
	{
        StartCoroutine(PointerDown2(data));
	}

    /// <summary>
    /// Starts a press-and-fill bar over the slot that opens the reinforce panel once full. It
    /// returns without building anything when the slot is locked, when a materials, items or jewels
    /// tab is open, when the reinforce panel is already showing, or when the equipment screen is
    /// missing or its SpawnPlayer object is inactive.
    /// </summary>
    private void SlotClickCount()
    {
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        InventorySlotConvenience tabEquipment = UIScreenManager.Instance.GetActiveScreen("ReinforcePanel") as InventorySlotConvenience;
        InventorySystemScreen materialTab = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        if (slotState == SlotState.LOCKED || materialTab.IsMaterialsTabOpen || materialTab.IsItemsTabOpen || materialTab.IsJewelsTabOpen)
            return;
        if (tabEquipment != null)
            return;
        if (equipmentScreen == null)
            return;
        if (!equipmentScreen.SpawnPlayer.GetActive())
            return;

        // The bar is a new child of this slot, 100 by 30, raised 20 units above the slot's centre.
        // It is kept in CountBar so SlotClickCountEnd can destroy it.
        CountBar = new GameObject();
        CountBar.AddComponent<Image>();
        CountBar.transform.SetParent(transform);
        CountBar.transform.localPosition = new Vector3(0,20,0);
        CountBar.transform.localScale = Vector3.one;
        CountBar.GetComponent<RectTransform>().sizeDelta = new Vector2(100,30);
        // Its own Canvas with overrideSorting and order 1 draws the bar above the slot's other
        // graphics. The GraphicRaycaster lets that nested canvas receive pointer events.
        CountBar.AddComponent<Canvas>();
        CountBar.AddComponent<GraphicRaycaster>();
        CountBar.GetComponent<Canvas>().overrideSorting = true;
        CountBar.GetComponent<Canvas>().sortingOrder = 1;
        CountImage = CountBar.GetComponent<Image>();
        CountImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/barbundle",GameInformation.barBundleVersion, "achievementprogressbar");
        // Uses horizontal fill starting at zero, so the fillAmount steps below grow the bar from
        // one side.
        CountImage.type = Image.Type.Filled;
        CountImage.fillMethod = Image.FillMethod.Horizontal;
        CountImage.fillAmount = 0;
        // The first tick comes after 0.1 s and then repeats every 0.005 s. At 0.01 per tick the
        // bar needs about 100 ticks to fill.
        InvokeRepeating("SlotClickCountStart",0.1f,0.005f);
    }
    private void SlotClickCountStart()
    {
        // Each tick adds 0.01. Once the fill reaches 1, the reinforce panel is shown and handed
        // this slot, and the repeat is cancelled. The bar itself stays until SlotClickCountEnd
        // destroys it.
        CountImage.fillAmount += 0.01f;
        if (CountImage.fillAmount >= 1)
        {
            UIScreenManager.Instance.Show("ReinforcePanel");
            InventorySlotConvenience tabEquipment = UIScreenManager.Instance.GetActiveScreen("ReinforcePanel") as InventorySlotConvenience;
            tabEquipment.Initiallize(this);
            CancelInvoke("SlotClickCountStart");   
        }

    }
    /// <summary>
    /// Stops the fill ticks and destroys the bar. Both fields are nulled, so a later SlotClickCount
    /// starts from a fresh bar.
    /// </summary>
    private void SlotClickCountEnd()
    {
        CancelInvoke("SlotClickCountStart");   
        CountImage = null;
        Destroy(CountBar);
        CountBar = null;
    }


    /// <summary>
    /// Gates a released tap, then starts LoadData. The cooldown check comes first: any non-zero
    /// cooldown drops the tap before the tutorial or panel checks run.
    /// </summary>
    public IEnumerator PointerDown2(PointerEventData data)
    {
        if (GameManager.g_fClickCoolTime != 0)
            yield break;
        // Called before every other check, so it takes effect even when a later check ends the
        // tap.
        Singleton<GameManager>.Instance.ClickCoolTime(-1);
        // While the upgrade tutorial is unfinished and its hand panel is open, only the objects
        // named Slot1 and Slot2 react, and only once weapon selection is allowed.
        if(!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
           
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

            if (handTutorialScreen != null)
            {
                if (gameObject.name.ToString() == "Slot1" || gameObject.name.ToString() == "Slot2")
                {
                    if (handTutorialScreen.canSelectWeapons)
                    {
                        if (gameObject.name.ToString() == "Slot1")
                        {
                            // The first Slot1 tap marks both the first and second weapon as
                            // selected. A later Slot1 tap stops here while selected2ndweapon stays
                            // true.
                            if (!handTutorialScreen.selected1stweapon)
                            {
                                handTutorialScreen.selected1stweapon = true;
                                handTutorialScreen.selected2ndweapon = true;
                            }
                            else
                            {
                                if (handTutorialScreen.selected2ndweapon)
                                    yield break;
                            }
                        }
                        else if (gameObject.name.ToString() == "Slot2")
                        {
                            // Slot2 counts only after Slot1 was chosen; it then marks the second
                            // weapon and readies the enhance step.
                            if (handTutorialScreen.selected1stweapon)
                            {
                                handTutorialScreen.selected2ndweapon = true;
                                handTutorialScreen.isReadyforEnhance = true;
                            }
                            else
                            {
                                yield break;
                            }
                        }

                    }
                    else
                    {
                        yield break;
                    }
                }
                else
                {
                    yield break;
                }
            }        
        }
        // This block runs whenever the tutorial is unfinished, even if the hand panel was absent
        // above. A null handTutorialScreen skips the next call.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
        {

            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutorialScreen != null)
                handTutorialScreen.LobbyUpgradeBlacksmithFourthPosition();
        }      

        // An open loading window or advance confirmation swallows the tap.
        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
        {
            yield break;
        }
      
        if (UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvanceConfirmPanel") != null)
        {
            yield break;
        }

        // The material inventory loads once, before the first detail panel opens. The fusion flag
        // tells that load whether the fusion panel is open, and only the fusion case sets
        // FirstLoadMaterial here.
        if (!InventoryDataHandler.Instance.FirstLoadMaterial)
        {
            InventorySystemScreen materialTab = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			BlacksmithFusionScreen fusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
			if (fusionScreen != null)
			{
				// This path needs the inventory system panel to be open, since materialTab is
				// written to in both branches.
				materialTab.IsFusionActive =true;

				InventoryDataHandler.Instance.FirstLoadMaterial=true;
			}
			
			else 
				materialTab.IsFusionActive = false;
			// Waits for the whole material load before the flag is checked again.
			yield return StartCoroutine (materialTab.LoadMaterialInventoryData ());
        }
        // If the flag is still false after the load, the tap ends after the empty OnPointerDown,
        // and no detail panel opens for it.
        if (!InventoryDataHandler.Instance.FirstLoadMaterial)
        {
            OnPointerDown(data);
            yield break;
        }

        // LoadData is started but not awaited, so PointerDown2 finishes at once while the details
        // load.
        StartCoroutine(LoadData());
    }

    /// <summary>
    /// Puts this slot's weapon or armour in the first empty material slot of the open upgrade panel, or in the advance panel's
    /// recipe slot, when the panel's main item (of the same kind, another one) is in; a worn one is left out (the tap takes nothing, as
    /// the bag's bundle sale does). False when there is no such slot.
    /// </summary>
    private bool TakeAsMaterial()
    {
        // The upgrade panel wins when both blacksmith panels are open; with neither open there is
        // no main item and the method returns false.
        BlacksmithUpgradeEquipmentScreen upgradeScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithAdvanceScreen advanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        UpgradeSlot main = upgradeScreen != null ? upgradeScreen.UpgradeSlotItem : advanceScreen != null ? advanceScreen.UpgradeSlotItem : null;
        if (main == null || main.UpgradeSlotState != UpgradeSlot.SlotState.FULL)
            return false;
        // The upgrade panel gives its first empty material slot. The advance panel always gives
        // its single recipe slot, whatever that slot holds, so a new tap replaces its contents.
        MaterialSlot material = upgradeScreen != null ? upgradeScreen.MaterialSlotList.Find(m => m.MaterialSlotState == MaterialSlot.SlotState.EMPTY) : advanceScreen.MaterialSlotItem;
        // A material must match the main item's kind but be a different item. Example: a main
        // weapon with itemID 7 accepts a weapon with itemID 9, but rejects the weapon with itemID
        // 7 and any armour.
        bool sameKind = weaponItemData != null ? main.WeaponItemData != null && main.WeaponItemData.itemID != weaponItemData.itemID
            : armorItemData != null && main.ArmorItemData != null && main.ArmorItemData.itemID != armorItemData.itemID;
        bool worn = weaponItemData != null ? weaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED : armorItemData != null && armorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED;
        // The tap is taken without adding anything when this bag slot already fills one of the
        // upgrade panel's material slots, which keeps one bag slot from being added twice. The
        // same happens when a matching item is worn.
        if ((upgradeScreen != null && upgradeScreen.MaterialSlotList.Exists(m => m.MaterialSlotState == MaterialSlot.SlotState.FULL && m.SlotIndex == SlotIndex)) || (sameKind && worn))
            return true;
        // With no empty slot or no match, the method returns false and LoadData goes on to the
        // normal detail windows.
        if (material == null || !sameKind)
            return false;
        // The material slot stores what ObjectCloner.Clone returns rather than this slot's own
        // data reference. Only the field for this slot's kind is set; the other is cleared to
        // null.
        material.WeaponItemData = weaponItemData != null ? ObjectCloner.Clone(weaponItemData) : null;
        material.ArmorItemData = armorItemData != null ? ObjectCloner.Clone(armorItemData) : null;
        // SlotIndex links the material back to this bag slot; the duplicate check above reads it.
        material.SlotIndex = SlotIndex;
        material.MaterialSlotState = MaterialSlot.SlotState.FULL;
        material.InitializeMaterialSlotSprite();
        return true;
    }

    /// <summary>
    /// Makes this slot the inventory screen's current slot and opens its details: weapon and
    /// armour stats, and an item's effect data, are fetched first by their Display coroutines,
    /// which then pick the detail panel; other kinds open the item detail window at once.
    /// </summary>
    private IEnumerator LoadData()
    {
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        // Empty and locked slots, or a closed inventory screen, open nothing.
        if (inventoryScreen == null || slotState == SlotState.EMPTY || slotState == SlotState.LOCKED)
            yield break;

        // Set before any panel opens, since the detail, trade and blacksmith panels opened below
        // are reached from this slot through the inventory screen.
        inventoryScreen.CurrentSlot = this;
        // The item detail window and the gem screens read the gem tables.
        if (!InventoryDataHandler.Instance.FirstLoadJewel)
            yield return StartCoroutine(InventoryDataHandler.Instance.LoadGemstoneData());

        // The fusion panel takes its main item through the advance panel's detail panel (BlacksmithFusionScreen.Back closes it);
        // the upgrade and advance panels take their materials straight from the bag once their main item is in.
        BlacksmithFusionScreen fusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        // Fires only while the fusion panel has no main item and this slot holds a weapon or
        // armour. A filled fusion panel falls through to the material and detail handling below.
        if (fusionScreen != null && fusionScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.EMPTY && (weaponItemData != null || armorItemData != null))
        {
            UIScreenManager.Instance.Show("BlacksmithAdvanceInventoryItemDetailPanel");
            yield break;
        }
        if (TakeAsMaterial())
            yield break;
        // During a trade (the player's own side, or the market's register panel) the bag's item window is the trade's, with its trade button.
        if (UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") != null || UIScreenManager.Instance.GetActiveScreen("TradeToPanel") != null)
        {
            UIScreenManager.Instance.Show("TradeItemInfoPanel");
            (UIScreenManager.Instance.GetActiveScreen("TradeItemInfoPanel") as TradeItemInfoScreen).SetUpWindow();
            yield break;
        }

        // Weapon, armour and generic items each go through their own stats coroutine, checked in
        // the same order as InitializeInventorySlot. Materials and accessories fall through to the
        // plain item detail window.
        if (weaponItemData != null)
            yield return StartCoroutine(DisplayInventoryWeaponStats());
        else if (armorItemData != null)
            yield return StartCoroutine(DisplayInventoryArmorStats());
        else if (itemData != null)
            yield return StartCoroutine(DisplayItemItemStats(inventoryScreen, itemData.itemName));
        else
            inventoryScreen.ShowItemDetailWindow();
    }
}
