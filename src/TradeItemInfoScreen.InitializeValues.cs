/*
 * Fills the trade item info panel from one trade slot. It draws the first non-null payload it
 * finds, testing weapon, armor, generic item and material data in that order. For weapons and
 * armor it lights the grade stars, then walks each gemstone slot up to the item's slot count; a
 * slot shows an add button, the socketed gem's stat with its fragment upgrade cost, or the moon
 * stone, sun stone and gold cost to unlock it, with holdings summed from the material inventory.
 * It then fills the base stat, level and upgrade labels and an arrow comparing the item with what
 * the player has equipped. A second pass picks the background frame from the grade and the icon
 * from the matching asset bundle. Upgrade and unlock buttons are shown or enabled only while the
 * lookup for MyPlayerTradePanel yields no MyPlayerTradeScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class TradeItemInfoScreen : ActiveScreen
{
	/// <summary>
	/// Expects a non-null tradeSlot; it is stored in the tradeSlot field before any branch runs, so
	/// even the early returns leave it set. This method never deactivates the grade stars, the
	/// comparison arrows or the weapon and armor label panels it activates. Those objects stay on
	/// until other code turns them off, and only itemMaxUpgradeLabel is switched off here, in the
	/// generic item and material branches.
	/// </summary>
	public void InitializeValues(TradeSlot tradeSlot)
	{
		TradeScreen tradeScreen = UIScreenManager.Instance.GetActiveScreen("TradePanel") as TradeScreen;
		// The as cast yields null unless the lookup returns a MyPlayerTradeScreen. That null test
		// is the switch for read-only mode: every upgrade and unlock button below is shown,
		// enabled or disabled only while it is null. With MyPlayerTradePanel active, gem slots
		// still show their costs and labels but offer no upgrade or unlock action. The add button
		// on OPENED slots is the one action control that ignores this switch.
		MyPlayerTradeScreen myPlayerTradeScreen = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;
		// Runs before any branch, so the generic item and material branches, which never touch
		// gemStoneSlots, also start from a reset slot row.
		ResetGemStoneSlots();
		// Assigned before the payload checks, so the field holds this slot even when the method
		// returns early for a slot with no payload.
		this.tradeSlot = tradeSlot;
		// The four payloads are tested in a fixed order: weapon, then armor, then generic item,
		// then material. Only the first non-null one is drawn by this chain, so a slot is expected
		// to carry a single kind. The second pass near the end uses a different order.
		if (tradeSlot.WeaponItemData != null)
		{
			// The header uses the translated name, while the icon lookup in the second pass keys
			// the weapon bundle by the untranslated itemName.
			itemNameLabel.text = InventoryDataHandler.Instance.TranslateItemName(tradeSlot.WeaponItemData.itemName);
			// At the cap the header suffix reads (MAX) in red. Otherwise it shows the cap itself
			// in white whatever the current level: an item at +3 with a max of 10 reads (10).
			if (tradeSlot.WeaponItemData.itemUpgradeLevel == tradeSlot.WeaponItemData.itemMaxUpgradeLevel)
			{
				itemMaxUpgradeLabel.text = "(MAX)";
				itemMaxUpgradeLabel.color = Color.red;
			}
			else
			{
				itemMaxUpgradeLabel.text = "(" + tradeSlot.WeaponItemData.itemMaxUpgradeLevel + ")";
				itemMaxUpgradeLabel.color = Color.white;
			}
			// Activated for weapons because the generic item and material branches switch this
			// same label off.
			itemMaxUpgradeLabel.gameObject.SetActive(true);
			int starCount = 0;
			// The grade enum's name, such as THREESTAR, is passed as a string. The count
			// StarConversion returns decides how many gradeList entries are switched on, starting
			// at index 0. gradeList must hold at least that many entries or the indexer throws.
			starCount = GameFormulas.Instance.StarConversion(tradeSlot.WeaponItemData.itemGrade.ToString());
			int starIndex;
			for (starIndex = 0; starIndex < starCount; starIndex++)
			{
				gradeList[starIndex].gameObject.SetActive(true);
			}
			// ResetGemStoneSlots runs a second time here, after the stars are lit and before the
			// slot loop starts writing into gemStoneSlots.
			ResetGemStoneSlots();
			// These starting costs are what the slot loop shows only when the grade matches none
			// of the six handled values; ONESTAR through SIXSTAR overwrite all three on every
			// pass. Because they are assigned only inside the grade branches, an unmatched grade
			// keeps 2000 gold, 10 sun and 10 moon for every slot.
			int goldRequirement = 2000;
			int sunRequirement = 10;
			int moonRequirement = 10;
			// Sums materialCount over every FULL material slot whose name equals
			// MOON_STONE_STRING, so split stacks add up: stacks of 6 and 7 give 13. The &&
			// short-circuits, so MaterialItemData is never read on slots that are not FULL. No
			// matching slot leaves the total at 0, which fails any positive requirement.
			int moonStoneCount = 0;
			int moonIndex;
			for (moonIndex = 0; moonIndex < InventoryDataHandler.Instance.MaterialInventorySlot.Count; moonIndex++)
			{
				if (InventoryDataHandler.Instance.MaterialInventorySlot[moonIndex].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[moonIndex].MaterialItemData.materialName.Equals(MOON_STONE_STRING))
				{
					moonStoneCount += InventoryDataHandler.Instance.MaterialInventorySlot[moonIndex].MaterialItemData.materialCount;
				}
			}
			// Same summing rule for SUN_STONE_STRING. Both totals are taken once before the slot
			// loop because every locked slot compares the same holdings against its own
			// requirement.
			int sunStoneCount = 0;
			int sunIndex;
			for (sunIndex = 0; sunIndex < InventoryDataHandler.Instance.MaterialInventorySlot.Count; sunIndex++)
			{
				if (InventoryDataHandler.Instance.MaterialInventorySlot[sunIndex].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[sunIndex].MaterialItemData.materialName.Equals(SUN_STONE_STRING))
				{
					sunStoneCount += InventoryDataHandler.Instance.MaterialInventorySlot[sunIndex].MaterialItemData.materialCount;
				}
			}
			int slotIndex;
			// Visits indices 0 up to maxGemstoneSlot minus one, so gemStoneSlots must be at least
			// that long. Only indices 0 to 5 have a block below; a higher index would get its
			// GemSlotIndex set and nothing more. A maxGemstoneSlot of 0 or less skips the loop and
			// leaves every gem slot as the reset left it.
			for (slotIndex = 0; slotIndex < tradeSlot.WeaponItemData.maxGemstoneSlot; slotIndex++)
			{
				// Each grade passes its star number and the one-based slot number to the three
				// cost lookups. A THREESTAR weapon at slotIndex 2 asks GetMoonRequirement(3, 3),
				// and the same for sun and gold. The results are used only by the unlock branch of
				// the slot block that follows, and the branches for OPENED and FULL slots ignore
				// them.
				if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
				{
					moonRequirement = GetMoonRequirement(1, slotIndex + 1);
					sunRequirement = GetSunRequirement(1, slotIndex + 1);
					goldRequirement = GetGoldRequirement(1, slotIndex + 1);
				}
				else if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
				{
					moonRequirement = GetMoonRequirement(2, slotIndex + 1);
					sunRequirement = GetSunRequirement(2, slotIndex + 1);
					goldRequirement = GetGoldRequirement(2, slotIndex + 1);
				}
				else if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
				{
					moonRequirement = GetMoonRequirement(3, slotIndex + 1);
					sunRequirement = GetSunRequirement(3, slotIndex + 1);
					goldRequirement = GetGoldRequirement(3, slotIndex + 1);
				}
				else if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
				{
					moonRequirement = GetMoonRequirement(4, slotIndex + 1);
					sunRequirement = GetSunRequirement(4, slotIndex + 1);
					goldRequirement = GetGoldRequirement(4, slotIndex + 1);
				}
				else if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
				{
					moonRequirement = GetMoonRequirement(5, slotIndex + 1);
					sunRequirement = GetSunRequirement(5, slotIndex + 1);
					goldRequirement = GetGoldRequirement(5, slotIndex + 1);
				}
				else if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
				{
					moonRequirement = GetMoonRequirement(6, slotIndex + 1);
					sunRequirement = GetSunRequirement(6, slotIndex + 1);
					goldRequirement = GetGoldRequirement(6, slotIndex + 1);
				}
				// Every visited index writes its own position onto its widget, including any index
				// above 5 that no block below handles.
				gemStoneSlots[slotIndex].GemSlotIndex = slotIndex;
				// Index 0 reads the _One fields, and each later block reads the next suffix, up to
				// _Six for index 5. Slot 0 has no slot before it, so it carries no LOCKED overlay
				// check. The later blocks each look at the previous slot's status.
				if (slotIndex == 0)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					// The gem ID and upgrade count are copied onto the widget before the status is
					// tested, so OPENED, FULL and locked slots all carry them.
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.WeaponItemData.gemstoneID_One;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.WeaponItemData.gemstoneUpgradeValue_One;
					// Status strings are compared exactly and case-sensitively. OPENED means an
					// empty socket and shows only the add button; FULL means a gem is set. Any
					// other value, LOCKED included, falls into the unlock-cost branch at the end.
					if (tradeSlot.WeaponItemData.gemstoneStatus_One == "OPENED")
					{
						// The add button is activated even when myPlayerTradeScreen is non-null,
						// unlike the upgrade and unlock buttons.
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.WeaponItemData.gemstoneStatus_One == "FULL")
					{
						// A FULL slot shows the gem picture, the stat name, the current value, an
						// arrow sprite and the value after the next upgrade. The moon, sun and
						// gold cost widgets are not activated on this path.
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						// The upgrade button is shown only outside the read-only view. Its
						// interactable flag is set further down, and only when enough fragments
						// are held.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						// advanceMultiplier is a field, not a local, and every FULL slot
						// overwrites it. After the loop it holds the value for the last FULL slot
						// visited. Here it is added to the current stat to form the next-upgrade
						// figure.
						advanceMultiplier = GetMultiplier(tradeSlot.WeaponItemData.gemstoneName_One);
						// The fragment name is the gem name's first space-separated word plus "
						// Fragment": a gem named Ruby Gem needs Ruby Fragment. A name without
						// spaces is used whole. A null gemstoneName_One throws a
						// NullReferenceException at the Split call.
						string fragmentName = tradeSlot.WeaponItemData.gemstoneName_One.Split(' ')[0] + " Fragment";
						// Both the gem sprite and the fragment sprite load the fragment art from
						// the material bundle under the fragment name. Each colour is set to white
						// so the sprite shows untinted.
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						// GetStatAttribute turns the stored attribute ID into the stat name text.
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.WeaponItemData.gemstoneAttrbID_One);
						// Stats are stored as fractions and shown as percentages with two
						// decimals: 0.05 becomes +5.00%. The bonus label adds advanceMultiplier
						// before scaling, so 0.05 with 0.01 shows 6.00% without the leading plus.
						// ToString("F2") follows the current culture, so the decimal separator
						// depends on the device locale.
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.WeaponItemData.gemstoneAttrbStat_One * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.WeaponItemData.gemstoneAttrbStat_One + advanceMultiplier) * 100f).ToString("F2") + "%";
						// Fragments are summed with the same FULL-slot rule as the stones, but per
						// gem slot, because each socketed gem is matched against its own fragment
						// name.
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// GetFragmentValueV3 maps the gem's current upgrade count to the fragments
						// needed. The label reads [held / needed], for example [4 / 6].
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.WeaponItemData.gemstoneUpgradeValue_One);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						// Only the held count is stored on the widget as GemStoneFragmentValue;
						// the requirement stays in this local.
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						// Holding fewer than needed turns the label red and leaves the upgrade
						// button's interactable state as it was. Equal counts pass: 6 held against
						// 6 needed turns the label white and, outside the read-only view, enables
						// the button.
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// Reached for every status other than OPENED and FULL. The unlock button
						// is shown only outside the read-only view, while the sun, moon and gold
						// icons and labels are shown in both views.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						// Gold shows the bare requirement, while sun and moon show held/needed.
						// For example, 12 moon stones against a need of 15 reads 12/15 and turns
						// red in the next step.
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						// isMoonStoneGood, isSunStoneGood and isGoldGood are screen fields, not
						// locals. Every slot that reaches an unlock branch overwrites them, so
						// after this call they describe the last such slot only. Equal counts
						// pass: 10 held against 10 needed counts as enough.
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						// Same rule for sun stones, compared against the single sunStoneCount
						// total taken before the loop.
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						// Gold is checked against GameInformation.PlayerGold at the moment this
						// runs. Enough gold turns the label yellow, not the white used for the
						// stone labels, and too little turns it red. With 1500 gold against a 2000
						// requirement, the label is red and isGoldGood is false.
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						// Outside the read-only view the unlock button is set either way: enabled
						// when all three costs are met, disabled otherwise. This differs from the
						// upgrade button, which is only ever enabled here.
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
				}
				// Index 1 reads the _Two fields. After its own status branch, it is greyed out if
				// slot 0's status is LOCKED.
				if (slotIndex == 1)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					// The ID and upgrade count come from the _Two fields, matching the suffix of
					// the status tested just below.
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.WeaponItemData.gemstoneID_Two;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.WeaponItemData.gemstoneUpgradeValue_Two;
					if (tradeSlot.WeaponItemData.gemstoneStatus_Two == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.WeaponItemData.gemstoneStatus_Two == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						// Overwrites any advanceMultiplier left by slot 0, so the field keeps only
						// the latest FULL slot's value.
						advanceMultiplier = GetMultiplier(tradeSlot.WeaponItemData.gemstoneName_Two);
						// Built from the _Two gem's own name, so two sockets holding different
						// gems count different fragment stacks.
						string fragmentName = tradeSlot.WeaponItemData.gemstoneName_Two.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.WeaponItemData.gemstoneAttrbID_Two);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.WeaponItemData.gemstoneAttrbStat_Two * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.WeaponItemData.gemstoneAttrbStat_Two + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// The requirement follows this gem's own upgrade count, so two FULL
						// sockets at different upgrade counts can show different needs.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.WeaponItemData.gemstoneUpgradeValue_Two);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// For slot 1 the costs in scope are the grade lookups with slot number 2,
						// for example GetGoldRequirement(4, 2) on a FOURSTAR weapon.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						// Compared against the same moonStoneCount slot 0 used. Both slots show
						// the full total and do not share it out, so 20 moon stones satisfy two
						// slots that each need 15.
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
					// Runs after the status branch and overrides it. If slot 0 is still LOCKED,
					// slot 1 gets the black overlay and its three cost labels read ? in white,
					// hiding the real figures and any red warning. Only the previous slot's status
					// is tested, so this also applies when slot 1 itself is OPENED or FULL. The
					// unlock button's interactable flag set above is not changed here.
					if (tradeSlot.WeaponItemData.gemstoneStatus_One == "LOCKED")
					{
						gemStoneSlots[slotIndex].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].sunRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].moonRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
					}
				}
				// Index 2 reads the _Three fields and is greyed out when slot 1's status is
				// LOCKED.
				if (slotIndex == 2)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					// Taken from the _Three fields, whatever slot 1's status is.
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.WeaponItemData.gemstoneID_Three;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.WeaponItemData.gemstoneUpgradeValue_Three;
					if (tradeSlot.WeaponItemData.gemstoneStatus_Three == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.WeaponItemData.gemstoneStatus_Three == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						// advanceMultiplier now takes the _Three gem's value if this slot is FULL,
						// replacing any earlier slot's.
						advanceMultiplier = GetMultiplier(tradeSlot.WeaponItemData.gemstoneName_Three);
						string fragmentName = tradeSlot.WeaponItemData.gemstoneName_Three.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.WeaponItemData.gemstoneAttrbID_Three);
						// Same percentage rule with the _Three stat: a stored 0.125 shows +12.50%.
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.WeaponItemData.gemstoneAttrbStat_Three * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.WeaponItemData.gemstoneAttrbStat_Three + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// The requirement is keyed by gemstoneUpgradeValue_Three, the same value
						// copied onto the widget as GemStoneUpgradeCount above.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.WeaponItemData.gemstoneUpgradeValue_Three);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// Costs shown here came from the grade lookups with slot number 3; a
						// SIXSTAR weapon asked GetSunRequirement(6, 3).
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
					// Only the immediately preceding slot is tested: slot 2 looks at _Two, not
					// _One. If slot 0 is LOCKED and slot 1 is not, slot 2 is drawn normally while
					// slot 1 carries the overlay.
					if (tradeSlot.WeaponItemData.gemstoneStatus_Two == "LOCKED")
					{
						gemStoneSlots[slotIndex].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].sunRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].moonRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
					}
				}
				// Index 3 reads the _Four fields and is greyed out when slot 2's status is LOCKED.
				if (slotIndex == 3)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.WeaponItemData.gemstoneID_Four;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.WeaponItemData.gemstoneUpgradeValue_Four;
					// OPENED again shows only the add button. The grade costs computed for slot
					// number 4 go unused on this path.
					if (tradeSlot.WeaponItemData.gemstoneStatus_Four == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.WeaponItemData.gemstoneStatus_Four == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						advanceMultiplier = GetMultiplier(tradeSlot.WeaponItemData.gemstoneName_Four);
						// The first word of the _Four gem name picks the fragment stack counted
						// for this slot.
						string fragmentName = tradeSlot.WeaponItemData.gemstoneName_Four.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.WeaponItemData.gemstoneAttrbID_Four);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.WeaponItemData.gemstoneAttrbStat_Four * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.WeaponItemData.gemstoneAttrbStat_Four + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// Needs are compared per slot, so one fragment stack can appear sufficient
						// for two sockets holding the same kind of gem at once.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.WeaponItemData.gemstoneUpgradeValue_Four);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// A slot reaches this branch for any status other than OPENED and FULL,
						// with costs from the lookups for slot number 4.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						// The gold test repeats for each locked slot against the same PlayerGold.
						// A player with 5000 gold passes two slots that each need 3000, even
						// though the sum would exceed it.
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
					// Slot 3 is greyed out by slot 2's status; its ? labels replace the figures
					// written in the branch above.
					if (tradeSlot.WeaponItemData.gemstoneStatus_Three == "LOCKED")
					{
						gemStoneSlots[slotIndex].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].sunRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].moonRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
					}
				}
				// Index 4 reads the _Five fields and is greyed out when slot 3's status is LOCKED.
				if (slotIndex == 4)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.WeaponItemData.gemstoneID_Five;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.WeaponItemData.gemstoneUpgradeValue_Five;
					if (tradeSlot.WeaponItemData.gemstoneStatus_Five == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.WeaponItemData.gemstoneStatus_Five == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						advanceMultiplier = GetMultiplier(tradeSlot.WeaponItemData.gemstoneName_Five);
						// The _Five gem name supplies the fragment name for this slot.
						string fragmentName = tradeSlot.WeaponItemData.gemstoneName_Five.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.WeaponItemData.gemstoneAttrbID_Five);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.WeaponItemData.gemstoneAttrbStat_Five * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.WeaponItemData.gemstoneAttrbStat_Five + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// The _Five upgrade count drives the requirement shown in this slot's
						// [held / needed] label.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.WeaponItemData.gemstoneUpgradeValue_Five);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// Costs here come from the lookups with slot number 5.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
					// Slot 4's overlay depends on slot 3's _Four status.
					if (tradeSlot.WeaponItemData.gemstoneStatus_Four == "LOCKED")
					{
						gemStoneSlots[slotIndex].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].sunRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].moonRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
					}
				}
				// Index 5 is the last slot with a block; it reads the _Six fields and is greyed
				// out when slot 4's status is LOCKED.
				if (slotIndex == 5)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.WeaponItemData.gemstoneID_Six;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.WeaponItemData.gemstoneUpgradeValue_Six;
					if (tradeSlot.WeaponItemData.gemstoneStatus_Six == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.WeaponItemData.gemstoneStatus_Six == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						advanceMultiplier = GetMultiplier(tradeSlot.WeaponItemData.gemstoneName_Six);
						// The _Six gem name supplies this slot's fragment name. Any null gem name
						// on a FULL slot throws at the Split, stopping the method before the
						// labels after the loop are written.
						string fragmentName = tradeSlot.WeaponItemData.gemstoneName_Six.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.WeaponItemData.gemstoneAttrbID_Six);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.WeaponItemData.gemstoneAttrbStat_Six * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.WeaponItemData.gemstoneAttrbStat_Six + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// The _Six upgrade count drives this last slot's fragment requirement.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.WeaponItemData.gemstoneUpgradeValue_Six);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// Costs here come from the lookups with slot number 6, the largest slot
						// number the loop can pass.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						// Whichever slot reaches an unlock branch last, this one on a six-slot
						// item, decides the values left in the three screen-level flags.
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
					// Slot 5's overlay depends on slot 4's _Five status; no block checks _Six,
					// because no slot follows it.
					if (tradeSlot.WeaponItemData.gemstoneStatus_Five == "LOCKED")
					{
						gemStoneSlots[slotIndex].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].sunRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].moonRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
					}
				}
			}
			// The weapon stat panel is switched on here. The armor branch switches on
			// armorLabelPanel instead, and neither branch turns the other's panel off.
			weaponLabelPanel.gameObject.SetActive(true);
			// Damage shows as min~max, for example 120~150.
			weaponBaseDmgValueLabel.text = tradeSlot.WeaponItemData.attackMinValue + "~" + tradeSlot.WeaponItemData.attackMaxValue;
			// The weapon branch writes its required level into armorRequiredLvlValueLabel, the
			// same label the armor branch uses. It also writes the header as the localized Lvl.
			// text followed by the number.
			armorRequiredLvlValueLabel.text = tradeSlot.WeaponItemData.requiredLevel.ToString();
			itemRequiredLevelLabel.text = Localization.Localize("Lvl.") + " " + tradeSlot.WeaponItemData.requiredLevel;
			// Between 1 and one below the cap, the label shows +n in white: level 3 of 10 gives
			// +3. Exactly at the cap it shows the localized Max in red. Level 0 with a nonzero cap
			// matches neither case and leaves the label as it was, while a cap of 0 at level 0
			// takes the Max branch.
			if (tradeSlot.WeaponItemData.itemUpgradeLevel > 0 && tradeSlot.WeaponItemData.itemUpgradeLevel < tradeSlot.WeaponItemData.itemMaxUpgradeLevel)
			{
				itemUpgradeLevelLabel.text = "+" + tradeSlot.WeaponItemData.itemUpgradeLevel;
				itemUpgradeLevelLabel.color = Color.white;
			}
			else if (tradeSlot.WeaponItemData.itemUpgradeLevel == tradeSlot.WeaponItemData.itemMaxUpgradeLevel)
			{
				itemUpgradeLevelLabel.text = Localization.Localize("Max");
				itemUpgradeLevelLabel.color = Color.red;
			}
			// arrowCount fixes the comparison loop to a single pass at index 0, so weaponArrowList
			// needs at least one entry.
			int arrowCount = 1;
			InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			if (tradeSlot.WeaponItemData != null)
			{
				for (int arrowIndex = 0; arrowIndex < arrowCount; arrowIndex++)
				{
					// The arrow is made visible and white before any comparison. When the continue
					// below skips the comparison, the arrow stays visible with whatever sprite it
					// already had.
					weaponArrowList[arrowIndex].gameObject.SetActive(true);
					weaponArrowList[arrowIndex].color = Color.white;
					// A comparison needs an EQUIPPED weapon slot holding weapon data. With an
					// empty or unequipped slot, the pass moves on without choosing a sprite.
					if (tradeSlot.WeaponItemData == null || EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus != EquipmentSlot.SlotStatus.EQUIPPED || EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData == null)
					{
						continue;
					}
					if (arrowIndex == 0)
					{
						// Only attackMinValue is compared, not the maximum: a traded 130~140
						// against an equipped 120~200 shows the green arrow. Equal minimums make
						// the arrow transparent through Color.clear while its GameObject stays
						// active.
						if (tradeSlot.WeaponItemData.attackMinValue > EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMinValue)
						{
							weaponArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
						}
						else if (tradeSlot.WeaponItemData.attackMinValue < EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMinValue)
						{
							weaponArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "RedArrow");
						}
						else
						{
							weaponArrowList[arrowIndex].color = Color.clear;
						}
					}
					else
					{
						weaponArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
					}
				}
			}
		}
		else if (tradeSlot.ArmorItemData != null)
		{
			// The armor branch repeats the weapon steps using ArmorItemData and
			// ArmorItem.ItemGrade. A change to one branch's slot, cost or label rules needs the
			// matching change in the other.
			itemNameLabel.text = InventoryDataHandler.Instance.TranslateItemName(tradeSlot.ArmorItemData.itemName);
			// Same cap rule as for weapons: at the cap the suffix is a red (MAX), otherwise the
			// white cap number, such as (15) for a cap of 15.
			if (tradeSlot.ArmorItemData.itemUpgradeLevel == tradeSlot.ArmorItemData.itemMaxUpgradeLevel)
			{
				itemMaxUpgradeLabel.text = "(MAX)";
				itemMaxUpgradeLabel.color = Color.red;
			}
			else
			{
				itemMaxUpgradeLabel.text = "(" + tradeSlot.ArmorItemData.itemMaxUpgradeLevel + ")";
				itemMaxUpgradeLabel.color = Color.white;
			}
			itemMaxUpgradeLabel.gameObject.SetActive(true);
			int starCount = 0;
			// The armor grade's enum name is converted to a star count the same way as for
			// weapons, and gradeList must be long enough for it.
			starCount = GameFormulas.Instance.StarConversion(tradeSlot.ArmorItemData.itemGrade.ToString());
			int starIndex;
			for (starIndex = 0; starIndex < starCount; starIndex++)
			{
				gradeList[starIndex].gameObject.SetActive(true);
			}
			// As in the weapon branch, the gem slots are reset again here, after the stars are
			// lit.
			ResetGemStoneSlots();
			// Same fallback costs as for weapons; they survive only if the armor grade is none of
			// the six handled values.
			int goldRequirement = 2000;
			int sunRequirement = 10;
			int moonRequirement = 10;
			int moonStoneCount = 0;
			int moonIndex;
			// Moon and sun holdings are summed from the same material inventory as for weapons, so
			// the totals do not depend on the kind of item shown.
			for (moonIndex = 0; moonIndex < InventoryDataHandler.Instance.MaterialInventorySlot.Count; moonIndex++)
			{
				if (InventoryDataHandler.Instance.MaterialInventorySlot[moonIndex].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[moonIndex].MaterialItemData.materialName.Equals(MOON_STONE_STRING))
				{
					moonStoneCount += InventoryDataHandler.Instance.MaterialInventorySlot[moonIndex].MaterialItemData.materialCount;
				}
			}
			int sunStoneCount = 0;
			int sunIndex;
			for (sunIndex = 0; sunIndex < InventoryDataHandler.Instance.MaterialInventorySlot.Count; sunIndex++)
			{
				if (InventoryDataHandler.Instance.MaterialInventorySlot[sunIndex].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[sunIndex].MaterialItemData.materialName.Equals(SUN_STONE_STRING))
				{
					sunStoneCount += InventoryDataHandler.Instance.MaterialInventorySlot[sunIndex].MaterialItemData.materialCount;
				}
			}
			int slotIndex;
			// Walks the armor's maxGemstoneSlot sockets with the same limits: indices above 5 get
			// only GemSlotIndex, and gemStoneSlots must be long enough.
			for (slotIndex = 0; slotIndex < tradeSlot.ArmorItemData.maxGemstoneSlot; slotIndex++)
			{
				// Armor grades pass the same star numbers, 1 to 6, as weapon grades. A FIVESTAR
				// armor at slotIndex 0 asks GetGoldRequirement(5, 1).
				if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
				{
					moonRequirement = GetMoonRequirement(1, slotIndex + 1);
					sunRequirement = GetSunRequirement(1, slotIndex + 1);
					goldRequirement = GetGoldRequirement(1, slotIndex + 1);
				}
				else if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
				{
					moonRequirement = GetMoonRequirement(2, slotIndex + 1);
					sunRequirement = GetSunRequirement(2, slotIndex + 1);
					goldRequirement = GetGoldRequirement(2, slotIndex + 1);
				}
				else if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
				{
					moonRequirement = GetMoonRequirement(3, slotIndex + 1);
					sunRequirement = GetSunRequirement(3, slotIndex + 1);
					goldRequirement = GetGoldRequirement(3, slotIndex + 1);
				}
				else if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
				{
					moonRequirement = GetMoonRequirement(4, slotIndex + 1);
					sunRequirement = GetSunRequirement(4, slotIndex + 1);
					goldRequirement = GetGoldRequirement(4, slotIndex + 1);
				}
				else if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
				{
					moonRequirement = GetMoonRequirement(5, slotIndex + 1);
					sunRequirement = GetSunRequirement(5, slotIndex + 1);
					goldRequirement = GetGoldRequirement(5, slotIndex + 1);
				}
				else if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
				{
					moonRequirement = GetMoonRequirement(6, slotIndex + 1);
					sunRequirement = GetSunRequirement(6, slotIndex + 1);
					goldRequirement = GetGoldRequirement(6, slotIndex + 1);
				}
				gemStoneSlots[slotIndex].GemSlotIndex = slotIndex;
				// Armor slot 0 reads the _One fields and, like the weapon's first slot, has no
				// LOCKED overlay check.
				if (slotIndex == 0)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.ArmorItemData.gemstoneID_One;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.ArmorItemData.gemstoneUpgradeValue_One;
					// The same exact-match status rules apply: OPENED shows the add button, FULL
					// shows the gem, and anything else shows the unlock costs.
					if (tradeSlot.ArmorItemData.gemstoneStatus_One == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.ArmorItemData.gemstoneStatus_One == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						// Shares the advanceMultiplier field with the weapon path; each FULL armor
						// slot overwrites it in turn.
						advanceMultiplier = GetMultiplier(tradeSlot.ArmorItemData.gemstoneName_One);
						// Fragment naming matches the weapon rule: the gem name's first word plus
						// " Fragment".
						string fragmentName = tradeSlot.ArmorItemData.gemstoneName_One.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.ArmorItemData.gemstoneAttrbID_One);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.ArmorItemData.gemstoneAttrbStat_One * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.ArmorItemData.gemstoneAttrbStat_One + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// The armor gem's _One upgrade count picks the fragment requirement
						// through the same GetFragmentValueV3.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.ArmorItemData.gemstoneUpgradeValue_One);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// Armor unlock costs for slot 0 came from the lookups with slot number 1.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						// Enough gold gives a yellow label and too little a red one, the same as
						// for weapons.
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
				}
				// Armor slot 1 reads the _Two fields and is greyed out when _One is LOCKED.
				if (slotIndex == 1)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.ArmorItemData.gemstoneID_Two;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.ArmorItemData.gemstoneUpgradeValue_Two;
					if (tradeSlot.ArmorItemData.gemstoneStatus_Two == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.ArmorItemData.gemstoneStatus_Two == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						// Replaces any multiplier slot 0 set; only the last FULL armor slot's
						// value remains.
						advanceMultiplier = GetMultiplier(tradeSlot.ArmorItemData.gemstoneName_Two);
						string fragmentName = tradeSlot.ArmorItemData.gemstoneName_Two.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.ArmorItemData.gemstoneAttrbID_Two);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.ArmorItemData.gemstoneAttrbStat_Two * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.ArmorItemData.gemstoneAttrbStat_Two + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// Requirement for the _Two armor gem, shown as [held / needed] in the next
						// line.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.ArmorItemData.gemstoneUpgradeValue_Two);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// Costs here came from the lookups with slot number 2.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
					// With slot 0 still LOCKED, slot 1's cost labels read ? in white under the
					// black overlay, whatever slot 1's own status is.
					if (tradeSlot.ArmorItemData.gemstoneStatus_One == "LOCKED")
					{
						gemStoneSlots[slotIndex].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].sunRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].moonRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
					}
				}
				// Armor slot 2 reads the _Three fields and is greyed out when _Two is LOCKED.
				if (slotIndex == 2)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.ArmorItemData.gemstoneID_Three;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.ArmorItemData.gemstoneUpgradeValue_Three;
					if (tradeSlot.ArmorItemData.gemstoneStatus_Three == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.ArmorItemData.gemstoneStatus_Three == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						advanceMultiplier = GetMultiplier(tradeSlot.ArmorItemData.gemstoneName_Three);
						// The first word of the _Three gem name picks this slot's fragment stack.
						string fragmentName = tradeSlot.ArmorItemData.gemstoneName_Three.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.ArmorItemData.gemstoneAttrbID_Three);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.ArmorItemData.gemstoneAttrbStat_Three * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.ArmorItemData.gemstoneAttrbStat_Three + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// The _Three upgrade count sets this slot's fragment need.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.ArmorItemData.gemstoneUpgradeValue_Three);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// Costs here came from the lookups with slot number 3.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
					// Only slot 1's status is consulted here, not slot 0's.
					if (tradeSlot.ArmorItemData.gemstoneStatus_Two == "LOCKED")
					{
						gemStoneSlots[slotIndex].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].sunRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].moonRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
					}
				}
				// Armor slot 3 reads the _Four fields and is greyed out when _Three is LOCKED.
				if (slotIndex == 3)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.ArmorItemData.gemstoneID_Four;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.ArmorItemData.gemstoneUpgradeValue_Four;
					if (tradeSlot.ArmorItemData.gemstoneStatus_Four == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.ArmorItemData.gemstoneStatus_Four == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						advanceMultiplier = GetMultiplier(tradeSlot.ArmorItemData.gemstoneName_Four);
						// The _Four gem name yields this slot's fragment name.
						string fragmentName = tradeSlot.ArmorItemData.gemstoneName_Four.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.ArmorItemData.gemstoneAttrbID_Four);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.ArmorItemData.gemstoneAttrbStat_Four * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.ArmorItemData.gemstoneAttrbStat_Four + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// The _Four upgrade count sets this slot's fragment need.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.ArmorItemData.gemstoneUpgradeValue_Four);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// Costs here came from the lookups with slot number 4.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
					// Slot 3's overlay follows slot 2's _Three status.
					if (tradeSlot.ArmorItemData.gemstoneStatus_Three == "LOCKED")
					{
						gemStoneSlots[slotIndex].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].sunRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].moonRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
					}
				}
				// Armor slot 4 reads the _Five fields and is greyed out when _Four is LOCKED.
				if (slotIndex == 4)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.ArmorItemData.gemstoneID_Five;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.ArmorItemData.gemstoneUpgradeValue_Five;
					if (tradeSlot.ArmorItemData.gemstoneStatus_Five == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.ArmorItemData.gemstoneStatus_Five == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						advanceMultiplier = GetMultiplier(tradeSlot.ArmorItemData.gemstoneName_Five);
						// The _Five gem name yields this slot's fragment name.
						string fragmentName = tradeSlot.ArmorItemData.gemstoneName_Five.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.ArmorItemData.gemstoneAttrbID_Five);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.ArmorItemData.gemstoneAttrbStat_Five * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.ArmorItemData.gemstoneAttrbStat_Five + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// The _Five upgrade count sets this slot's fragment need.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.ArmorItemData.gemstoneUpgradeValue_Five);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// Costs here came from the lookups with slot number 5.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
					// Slot 4's overlay follows slot 3's _Four status.
					if (tradeSlot.ArmorItemData.gemstoneStatus_Four == "LOCKED")
					{
						gemStoneSlots[slotIndex].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].sunRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].moonRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
					}
				}
				// Armor slot 5 is the last handled index. It reads the _Six fields and is greyed
				// out when _Five is LOCKED.
				if (slotIndex == 5)
				{
					gemStoneSlots[slotIndex].gameObject.SetActive(true);
					gemStoneSlots[slotIndex].GemStoneID = tradeSlot.ArmorItemData.gemstoneID_Six;
					gemStoneSlots[slotIndex].GemStoneUpgradeCount = tradeSlot.ArmorItemData.gemstoneUpgradeValue_Six;
					if (tradeSlot.ArmorItemData.gemstoneStatus_Six == "OPENED")
					{
						gemStoneSlots[slotIndex].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (tradeSlot.ArmorItemData.gemstoneStatus_Six == "FULL")
					{
						gemStoneSlots[slotIndex].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						advanceMultiplier = GetMultiplier(tradeSlot.ArmorItemData.gemstoneName_Six);
						// The _Six gem name yields this slot's fragment name; a null name throws
						// here as in the other slots.
						string fragmentName = tradeSlot.ArmorItemData.gemstoneName_Six.Split(' ')[0] + " Fragment";
						gemStoneSlots[slotIndex].gemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
						gemStoneSlots[slotIndex].gemStoneFragmentSprite.color = Color.white;
						gemStoneSlots[slotIndex].gemStoneStatLabel.text = GetStatAttribute(tradeSlot.ArmorItemData.gemstoneAttrbID_Six);
						gemStoneSlots[slotIndex].gemStoneCurrentStatLabel.text = "+" + (tradeSlot.ArmorItemData.gemstoneAttrbStat_Six * 100f).ToString("F2") + "%";
						gemStoneSlots[slotIndex].gemStoneStatBonusLabel.text = ((tradeSlot.ArmorItemData.gemstoneAttrbStat_Six + advanceMultiplier) * 100f).ToString("F2") + "%";
						int fragmentCount = 0;
						for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
							{
								fragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
							}
						}
						// The _Six upgrade count sets this slot's fragment need.
						int fragmentRequirement = GetFragmentValueV3(tradeSlot.ArmorItemData.gemstoneUpgradeValue_Six);
						gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.text = "[" + fragmentCount + " / " + fragmentRequirement + "]";
						gemStoneSlots[slotIndex].GemStoneFragmentValue = fragmentCount;
						if (fragmentCount < fragmentRequirement)
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[slotIndex].upgradeGemstoneRequirementLabel.color = Color.white;
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].upgradeGemstoneButton.interactable = true;
							}
						}
					}
					else
					{
						// Costs here came from the lookups with slot number 6.
						if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.gameObject.SetActive(true);
						}
						gemStoneSlots[slotIndex].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = goldRequirement.ToString();
						gemStoneSlots[slotIndex].sunRequirementLabel.text = sunStoneCount + "/" + sunRequirement;
						gemStoneSlots[slotIndex].moonRequirementLabel.text = moonStoneCount + "/" + moonRequirement;
						if (moonStoneCount < moonRequirement)
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						if (sunStoneCount < sunRequirement)
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						if (GameInformation.PlayerGold < goldRequirement)
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (myPlayerTradeScreen == null)
							{
								gemStoneSlots[slotIndex].unlockButton.interactable = true;
							}
						}
						else if (myPlayerTradeScreen == null)
						{
							gemStoneSlots[slotIndex].unlockButton.interactable = false;
						}
					}
					// Slot 5's overlay follows slot 4's _Five status.
					if (tradeSlot.ArmorItemData.gemstoneStatus_Five == "LOCKED")
					{
						gemStoneSlots[slotIndex].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[slotIndex].goldRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].sunRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].moonRequirementLabel.text = "?";
						gemStoneSlots[slotIndex].goldRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].moonRequirementLabel.color = Color.white;
						gemStoneSlots[slotIndex].sunRequirementLabel.color = Color.white;
					}
				}
			}
			// The armor stat panel is switched on here, and the weapon panel is left untouched.
			armorLabelPanel.gameObject.SetActive(true);
			// Armor shows a single defence figure where weapons show a min~max range.
			armorDefValueLabel.text = tradeSlot.ArmorItemData.defValue.ToString();
			armorRequiredLvlValueLabel.text = tradeSlot.ArmorItemData.requiredLevel.ToString();
			itemRequiredLevelLabel.text = Localization.Localize("Lvl.") + " " + tradeSlot.ArmorItemData.requiredLevel;
			// Same upgrade label rules as for weapons: +n in white below the cap, a red localized
			// Max at the cap, and no change at level 0 with a nonzero cap.
			if (tradeSlot.ArmorItemData.itemUpgradeLevel > 0 && tradeSlot.ArmorItemData.itemUpgradeLevel < tradeSlot.ArmorItemData.itemMaxUpgradeLevel)
			{
				itemUpgradeLevelLabel.text = "+" + tradeSlot.ArmorItemData.itemUpgradeLevel;
				itemUpgradeLevelLabel.color = Color.white;
			}
			else if (tradeSlot.ArmorItemData.itemUpgradeLevel == tradeSlot.ArmorItemData.itemMaxUpgradeLevel)
			{
				itemUpgradeLevelLabel.text = Localization.Localize("Max");
				itemUpgradeLevelLabel.color = Color.red;
			}
			// As for weapons, a single pass at index 0, so armorArrowList needs at least one
			// entry.
			int arrowCount = 1;
			InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			if (tradeSlot.ArmorItemData != null)
			{
				for (int arrowIndex = 0; arrowIndex < arrowCount; arrowIndex++)
				{
					// Made visible and white first, so a pass that skips every comparison leaves
					// the arrow showing with its prior sprite.
					armorArrowList[arrowIndex].gameObject.SetActive(true);
					armorArrowList[arrowIndex].color = Color.white;
					if (tradeSlot.ArmorItemData == null)
					{
						continue;
					}
					// The comparison target depends on the armor type: SHIRT, PANTS, SHOES and
					// GAUNTLET each compare defValue with the equipped piece of the same type. Any
					// other type reaches the continue at the GAUNTLET test and keeps the arrow as
					// it was.
					if (tradeSlot.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
					{
						// With a matching piece equipped, higher defence shows the green arrow,
						// lower the red, and equal makes it transparent. A traded shirt with 45
						// defence against an equipped 40 shows green.
						if (EquipmentDataHandlerVer2.Instance.ShirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData != null)
						{
							if (arrowIndex == 0)
							{
								if (tradeSlot.ArmorItemData.defValue > EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.defValue)
								{
									armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
								}
								else if (tradeSlot.ArmorItemData.defValue < EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.defValue)
								{
									armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "RedArrow");
								}
								else
								{
									armorArrowList[arrowIndex].color = Color.clear;
								}
							}
						}
						else
						{
							// With no shirt equipped, the arrow is always green. The weapon branch
							// differs: with nothing equipped it leaves the arrow's sprite
							// unchanged.
							armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
						}
						// Ends the pass once the type has matched, so the later type tests are not
						// evaluated.
						continue;
					}
					if (tradeSlot.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
					{
						// The same three-way comparison runs against PantsSlot and its
						// PantsItemData.
						if (EquipmentDataHandlerVer2.Instance.PantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData != null)
						{
							if (arrowIndex == 0)
							{
								if (tradeSlot.ArmorItemData.defValue > EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.defValue)
								{
									armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
								}
								else if (tradeSlot.ArmorItemData.defValue < EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.defValue)
								{
									armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "RedArrow");
								}
								else
								{
									armorArrowList[arrowIndex].color = Color.clear;
								}
							}
						}
						else
						{
							// No pants equipped gives the green arrow.
							armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
						}
						continue;
					}
					if (tradeSlot.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
					{
						// The same three-way comparison runs against ShoesSlot and its
						// ShoesItemData.
						if (EquipmentDataHandlerVer2.Instance.ShoesSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData != null)
						{
							if (arrowIndex == 0)
							{
								if (tradeSlot.ArmorItemData.defValue > EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.defValue)
								{
									armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
								}
								else if (tradeSlot.ArmorItemData.defValue < EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.defValue)
								{
									armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "RedArrow");
								}
								else
								{
									armorArrowList[arrowIndex].color = Color.clear;
								}
							}
						}
						else
						{
							// No shoes equipped gives the green arrow.
							armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
						}
						continue;
					}
					// Any armor type outside the four handled ones stops here with no sprite
					// change.
					if (tradeSlot.ArmorItemData.itemType != ArmorItem.ItemType.GAUNTLET)
					{
						continue;
					}
					// The same three-way comparison runs against GauntletSlot and its
					// GauntletItemData; with nothing equipped the arrow turns green.
					if (EquipmentDataHandlerVer2.Instance.GauntletSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData != null)
					{
						if (arrowIndex == 0)
						{
							if (tradeSlot.ArmorItemData.defValue > EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.defValue)
							{
								armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
							}
							else if (tradeSlot.ArmorItemData.defValue < EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.defValue)
							{
								armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "RedArrow");
							}
							else
							{
								armorArrowList[arrowIndex].color = Color.clear;
							}
						}
					}
					else
					{
						armorArrowList[arrowIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "GreenArrow");
					}
				}
			}
		}
		else if (tradeSlot.ItemData != null)
		{
			// Generic items localize both the name and the description and show the stack count.
			// The upgrade cap label is hidden, so no stars, gem slots or arrows are drawn for
			// them.
			itemNameLabel.text = Localization.Localize(tradeSlot.ItemData.itemName);
			itemCountLabel.text = tradeSlot.ItemData.itemCount.ToString();
			itemsLabel.text = Localization.Localize(tradeSlot.ItemData.ItemDescription);
			itemMaxUpgradeLabel.gameObject.SetActive(false);
			// The NORMAL background is set here and again in the second pass, which also sets the
			// icon.
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "NORMAL");
			itemCategorySprite.color = Color.white;
		}
		else
		{
			// A slot with none of the four payloads returns here, after the reset and the
			// tradeSlot assignment but before any label is written.
			if (tradeSlot.MaterialItemData == null)
			{
				return;
			}
			// Materials are shown like generic items: a localized name and description, the stack
			// count, no cap label and a NORMAL background.
			itemNameLabel.text = Localization.Localize(tradeSlot.MaterialItemData.materialName);
			itemCountLabel.text = tradeSlot.MaterialItemData.materialCount.ToString();
			itemsLabel.text = Localization.Localize(tradeSlot.MaterialItemData.materialDescription);
			itemMaxUpgradeLabel.gameObject.SetActive(false);
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "NORMAL");
			itemCategorySprite.color = Color.white;
		}
		// The second pass sets the background frame and the icon. It tests ItemData first and
		// returns, whereas the first chain tested weapon and armor before ItemData. A slot
		// carrying both a generic item and equipment would therefore get equipment labels but the
		// item's icon.
		if (tradeSlot.ItemData != null)
		{
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "NORMAL");
			itemCategorySprite.color = Color.white;
			// The icon is keyed by the untranslated itemName in the item bundle, while the header
			// showed the localized name.
			itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, tradeSlot.ItemData.itemName);
			itemIconSprite.color = Color.white;
			return;
		}
		// categoryName starts as NORMAL, and a grade outside ONESTAR to SIXSTAR keeps that frame.
		string categoryName = "NORMAL";
		int gradeLevel = 0;
		if (tradeSlot.WeaponItemData != null)
		{
			// Grades map to background sprite names one to one: ONESTAR NORMAL, TWOSTAR ENHANCED,
			// THREESTAR MAGICAL, FOURSTAR RARE, FIVESTAR EPIC, SIXSTAR LEGENDARY.
			if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
			{
				categoryName = "NORMAL";
				gradeLevel = 1;
			}
			else if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
			{
				categoryName = "ENHANCED";
				gradeLevel = 2;
			}
			else if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
			{
				categoryName = "MAGICAL";
				gradeLevel = 3;
			}
			else if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
			{
				categoryName = "RARE";
				gradeLevel = 4;
			}
			else if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
			{
				categoryName = "EPIC";
				gradeLevel = 5;
			}
			else if (tradeSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
			{
				categoryName = "LEGENDARY";
				gradeLevel = 6;
			}
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, categoryName);
			itemCategorySprite.color = Color.white;
			// The weapon icon is looked up in the weapon bundle by the untranslated itemName.
			itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, tradeSlot.WeaponItemData.itemName);
			itemIconSprite.color = Color.white;
		}
		else if (tradeSlot.ArmorItemData != null)
		{
			// Armor uses the same grade-to-frame mapping as weapons, through ArmorItem.ItemGrade.
			if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
			{
				categoryName = "NORMAL";
				gradeLevel = 1;
			}
			else if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
			{
				categoryName = "ENHANCED";
				gradeLevel = 2;
			}
			else if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
			{
				categoryName = "MAGICAL";
				gradeLevel = 3;
			}
			else if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
			{
				categoryName = "RARE";
				gradeLevel = 4;
			}
			else if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
			{
				categoryName = "EPIC";
				gradeLevel = 5;
			}
			else if (tradeSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
			{
				categoryName = "LEGENDARY";
				gradeLevel = 6;
			}
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, categoryName);
			itemCategorySprite.color = Color.white;
			// Armor icons come from a male or a female bundle chosen by
			// GameInformation.CharacterPlayer: 0 picks the male one and 1 the female one. Any
			// other value leaves the icon sprite as it was, while the frame is still set.
			if (GameInformation.CharacterPlayer == 0)
			{
				itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, tradeSlot.ArmorItemData.itemName);
				itemIconSprite.color = Color.white;
			}
			else if (GameInformation.CharacterPlayer == 1)
			{
				itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, tradeSlot.ArmorItemData.itemName);
				itemIconSprite.color = Color.white;
			}
		}
		else
		{
			// Reached only when the first chain drew a material or returned; a null material
			// returns again without touching the icon.
			if (tradeSlot.MaterialItemData == null)
			{
				return;
			}
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "NORMAL");
			itemCategorySprite.color = Color.white;
			// The material icon comes from the material bundle keyed by materialName, the same
			// bundle the gem slots use for fragment art.
			itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, tradeSlot.MaterialItemData.materialName);
			itemIconSprite.color = Color.white;
		}
	}
}
