/*
 * Fills the item information window for the slot the inventory screen has selected. It takes one
 * of five paths, chosen by which item data that slot holds: weapon, armor, material, generic item
 * or accessory. The weapon and armor paths reset the gemstone slot widgets and rebuild them. To do
 * so they add up moon stone, sun stone and fragment stacks from the material inventory and compare
 * them with costs that depend on grade and slot. They then fill stats, grade stars and arrows that
 * compare the item with the equipped gear. Whether the trade screen is open decides if the action
 * buttons may appear, and a final pass picks the background tier and icon sprite from asset
 * bundles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class TradeItemInfoScreen : ActiveScreen
{
	/// <summary>
	/// Takes no parameters and reads all its input from singletons: the screen manager, the
	/// inventory and equipment handlers and GameInformation. It must therefore run after the
	/// inventory screen's CurrentSlot points at the item to show. Most steps switch widgets on or
	/// set values, and only a few hide anything (ResetGemStoneSlots, dismantle, claim and the
	/// max-upgrade label), so widgets it turns on stay on until something hides them.
	/// advanceMultiplier and the moon, sun and gold flags are fields and keep the values from the
	/// last slot processed.
	/// </summary>
	public void SetUpWindow()
	{
		// Screens are looked up by panel name and cast with "as", so a panel of another type gives
		// null. The inventory screen is dereferenced below without a check, so its panel has to be
		// active whenever this runs.
		InventorySystemScreen _temp1 = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		EquipmentScreen _temp2 = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		// A non-null trade screen means the window is shown during a trade. Every later "_temp3 ==
		// null" guard then keeps the dismantle, equip, unequip, upgrade, unlock and claim buttons
		// from being shown or enabled.
		MyPlayerTradeScreen _temp3 = UIScreenManager.Instance.GetActiveScreen("MyPlayerTradePanel") as MyPlayerTradeScreen;

		// The trade button is shown whenever the trade panel is active, whatever kind of item the
		// slot holds.
		if (_temp3 != null)
		{
			tradeButton.gameObject.SetActive(true);
		}

		// Branches are tried in a fixed order: weapon, then armor, material, generic item and
		// accessory. Only the first non-null data object on the slot drives this part of the
		// window.
		if (_temp1.CurrentSlot.WeaponItemData != null)
		{
			// Number of comparison arrows drawn for a weapon. With the value 1, the arrow loop
			// near the end of this branch runs once, for index 0 only.
			int HowManyArrows = 1;
			
			// Weapon names go through the inventory handler's translation, while materials and
			// generic items use Localization.Localize instead.
			itemNameLabel.text = InventoryDataHandler.Instance.TranslateItemName(_temp1.CurrentSlot.WeaponItemData.itemName);
			
			// At the cap the label reads "(MAX)" in red. Below the cap it shows the cap, not the
			// current level: a max level of 15 gives "(15)" in white.
			if (_temp1.CurrentSlot.WeaponItemData.itemUpgradeLevel == _temp1.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel)
			{
				itemMaxUpgradeLabel.text = "(MAX)";
				itemMaxUpgradeLabel.color = Color.red;
			}
			else
			{
				itemMaxUpgradeLabel.text = "(" + _temp1.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel.ToString() + ")";
				itemMaxUpgradeLabel.color = Color.white;
			}
			
			// Dismantling is offered for weapons only outside a trade.
			if (_temp3 == null)
			{
				dismantleButton.gameObject.SetActive(true);
			}

			// The label is switched back on because the material and generic item paths hide it.
			itemMaxUpgradeLabel.gameObject.SetActive(true);
			// Runs before the gemstone loop. The loop only switches widgets on and sets values, so
			// anything it does not touch keeps the state left at this point.
			ResetGemStoneSlots();

			// Fallback costs. The loop replaces them for every slot when the grade is one of the
			// six star grades; for any other grade these three values are shown for all locked
			// slots.
			int itemGoldRequirement = 2000;
			int itemMoonRequirement = 10;
			int itemSunRequirement = 10;

			// Total moon stones owned. Each FULL material slot whose name equals MOON_STONE_STRING
			// adds its count, so split stacks add up: stacks of 7 and 5 give 12. Slots that are
			// not FULL are skipped before their MaterialItemData is read.
			int itemMoonCount = 0;
			for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
			{
				if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL)
				{
					if (InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(MOON_STONE_STRING))
					{
						itemMoonCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
					}
				}
			}

			// Same total for sun stones. Both totals are computed once here and shared by every
			// locked slot in the loop below.
			int itemSunCount = 0;
			for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
			{
				if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL)
				{
					if (InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(SUN_STONE_STRING))
					{
						itemSunCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
					}
				}
			}

			// One pass per gemstone slot the weapon has. gemStoneSlots must hold at least
			// maxGemstoneSlot entries. Only indexes 0 to 5 get content, so any index past 5 would
			// receive only its GemSlotIndex.
			for (int i = 0; i < _temp1.CurrentSlot.WeaponItemData.maxGemstoneSlot; i++)
			{
				// Costs depend on the star grade and the 1-based slot number: a TWOSTAR weapon at
				// i = 2 asks GetMoonRequirement(2, 3). They are recomputed on every pass, even for
				// slots that turn out OPENED or FULL and never show them.
				if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
				{
					itemMoonRequirement = GetMoonRequirement(1, (i+1));
					itemSunRequirement = GetSunRequirement(1, (i+1));
					itemGoldRequirement = GetGoldRequirement(1, (i+1));
				}
				else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
				{
					itemMoonRequirement = GetMoonRequirement(2, (i+1));
					itemSunRequirement = GetSunRequirement(2, (i+1));
					itemGoldRequirement = GetGoldRequirement(2, (i+1));
				}
				else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
				{
					itemMoonRequirement = GetMoonRequirement(3, (i+1));
					itemSunRequirement = GetSunRequirement(3, (i+1));
					itemGoldRequirement = GetGoldRequirement(3, (i+1));
				}
				else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
				{
					itemMoonRequirement = GetMoonRequirement(4, (i+1));
					itemSunRequirement = GetSunRequirement(4, (i+1));
					itemGoldRequirement = GetGoldRequirement(4, (i+1));
				}
				else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
				{
					itemMoonRequirement = GetMoonRequirement(5, (i+1));
					itemSunRequirement = GetSunRequirement(5, (i+1));
					itemGoldRequirement = GetGoldRequirement(5, (i+1));
				}
				else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
				{
					itemMoonRequirement = GetMoonRequirement(6, (i+1));
					itemSunRequirement = GetSunRequirement(6, (i+1));
					itemGoldRequirement = GetGoldRequirement(6, (i+1));
				}

				// The loop index is stored on every widget, including indexes past 5 that get no
				// other content.
				gemStoneSlots[i].GemSlotIndex = i;

				// Slot 0 reads the weapon's _One fields. Status strings are compared exactly.
				// "OPENED" shows only the add button, "FULL" shows the socketed gem, and any other
				// value, "LOCKED" or not, falls through to the unlock-cost view.
				if (i == 0)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					// ID and upgrade count are copied onto the widget whatever the status, so
					// empty and locked slots carry them too.
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.WeaponItemData.gemstoneID_One;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_One;
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_One == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_One == "FULL")
					{
						// A socketed gem shows its stat name, current value, an arrow, the value
						// after the arrow and the fragment requirement. The upgrade button itself
						// appears only outside a trade.
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

						// advanceMultiplier is a field and is overwritten by every FULL slot. Here
						// it is the amount added to the current stat to get the value shown after
						// the arrow.
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.WeaponItemData.gemstoneName_One);
						// The fragment name is the first space-separated word of the gem name
						// followed by " Fragment", so "Ruby Gem" becomes "Ruby Fragment", and a
						// name without spaces is used whole. The same string is the sprite asset
						// name and the material name counted below.
						string _tempName = _temp1.CurrentSlot.WeaponItemData.gemstoneName_One.Split(' ')[0];
						_tempName += " Fragment";

						// The gem image and the fragment image are both loaded from the material
						// bundle under the fragment name, so the socketed gem is drawn with its
						// fragment's sprite.
						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						// The tint is forced to white, so the sprite shows at full opacity
						// whatever color the widget had before.
						gemStoneSlots[i].gemStoneSprite.color = Color.white;

						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

						// GetStatAttribute turns the stored attribute ID into the text for the
						// stat label.
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbID_One);
						// Stats are stored as fractions and shown as percentages with two
						// decimals: 0.035 gives "+3.50%".
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_One * 100f).ToString("F2") + "%";
						// The value after the arrow is the stat plus advanceMultiplier, with no
						// leading plus: 0.035 + 0.01 gives "4.50%".
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_One + advanceMultiplier) * 100f).ToString("F2") + "%";

						// Counts the fragments of this gem's kind over every FULL material slot,
						// adding stacks the same way as the moon and sun totals. Each FULL gem
						// slot scans the whole material list again.
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// The fragment cost comes from the gem's current upgrade count, the same
						// value stored as GemStoneUpgradeCount at the top of this block.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_One);
						
						// Shown as "[owned / needed]": 3 owned against 5 needed reads "[3 / 5]".
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";

						// The owned total is kept on the widget, so anything that reads it later
						// sees the count from this call, not a live inventory figure.
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						// A shortfall turns the label red. With enough fragments the label goes
						// white and, outside a trade, the upgrade button becomes interactable.
						// This code only ever sets interactable to true, so in the shortfall case
						// the button keeps whatever state it had.
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// Every status other than OPENED and FULL ends here. It shows the unlock
						// cost with moon, sun and gold icons, and the unlock button appears only
						// outside a trade.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						// Gold shows the cost alone, while moon and sun show owned against needed:
						// 12 moon stones against a cost of 10 reads "12/10".
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						// Each resource is checked on its own. Its label turns red when short, and
						// the matching flag field records the result. Because the flags are
						// fields, after the loop they describe the last slot that reached this
						// branch.
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						// Sun stones use the same comparison as moon stones, against the sun total
						// counted before the loop.
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						// Gold is compared with GameInformation.PlayerGold. When there is enough,
						// the label turns yellow rather than the white used for stones.
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
				
						// The unlock button is interactable only when all three flags are true.
						// For example, moon 12/10, sun 10/10 and 1500 gold against 2000 leave it
						// disabled. In a trade the button is never shown, so its state is left
						// alone.
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
				}

				// Slot index 1 reads the _Two fields and is otherwise built like slot 0. From this
				// index on, each slot also gets a lock check against the slot before it.
				if (i == 1)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.WeaponItemData.gemstoneID_Two;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Two;
					// As for slot 0, "OPENED" shows only the add button and leaves the cost and
					// stat widgets in the state ResetGemStoneSlots left them.
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Two == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Two == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						
						// Fragment name and sprites come from gemstoneName_Two, so each socket can
						// show a different gem kind and count a different fragment.
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.WeaponItemData.gemstoneName_Two);
						string _tempName = _temp1.CurrentSlot.WeaponItemData.gemstoneName_Two.Split(' ')[0];
						_tempName += " Fragment";

						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;
						
						// The stat label, current value and value after the arrow use the _Two
						// attribute ID and stat. advanceMultiplier was just overwritten for this
						// gem.
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbID_Two);
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Two * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Two + advanceMultiplier) * 100f).ToString("F2") + "%";
						
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// gemstoneUpgradeValue_Two is the input to the fragment cost, so two
						// sockets with the same gem kind but different upgrade counts can need
						// different amounts.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Two);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";
						
						// Stored on this widget only, so each socket keeps the owned fragment
						// total for its own gem kind.
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// The unlock view uses the moon, sun and gold costs computed at the top of
						// this pass for slot number 2.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						// These checks overwrite the flag fields that slot 0 may already have set,
						// so only the latest locked slot's result remains in them.
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
					
					// Runs after the status branch and overrides what it wrote. When slot one's
					// _One status is exactly "LOCKED", this slot gets a dark overlay and its three
					// cost labels become "?". Costs therefore stay readable only on the first
					// locked slot of the chain.
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_One == "LOCKED")
					{
						gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = "?";
						gemStoneSlots[i].sunRequirementLabel.text = "?";
						gemStoneSlots[i].moonRequirementLabel.text = "?";
						
						// Colors go back to white so a red shortfall set above does not show
						// through the "?" text.
						gemStoneSlots[i].goldRequirementLabel.color = Color.white;
						gemStoneSlots[i].moonRequirementLabel.color = Color.white;
						gemStoneSlots[i].sunRequirementLabel.color = Color.white;
					}
				}

				// Slot index 2 reads the _Three fields. Its lock check looks at the _Two status of
				// the slot before it.
				if (i == 2)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.WeaponItemData.gemstoneID_Three;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Three;
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Three == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Three == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.WeaponItemData.gemstoneName_Three);
						// Fragment name for the third socket: the first word of gemstoneName_Three
						// followed by " Fragment".
						string _tempName = _temp1.CurrentSlot.WeaponItemData.gemstoneName_Three.Split(' ')[0];
						_tempName += " Fragment";
						
						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbID_Three);
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Three * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Three + advanceMultiplier) * 100f).ToString("F2") + "%";
						
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// Fragment cost for the third socket comes from
						// gemstoneUpgradeValue_Three.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Three);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";
						
						// Owned fragments for the third socket's gem kind, counted against the
						// same material list as the other sockets.
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// Unlock costs shown here are those of slot number 3 for this grade, set
						// at the start of the pass.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						
						// All three resources must be met for the third socket to be unlocked from
						// this view.
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
					
					// With statuses FULL, LOCKED, LOCKED, slot index 1 shows real costs while slot
					// index 2 shows "?", because the slot before it is LOCKED.
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Two == "LOCKED")
					{
						gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = "?";
						gemStoneSlots[i].sunRequirementLabel.text = "?";
						gemStoneSlots[i].moonRequirementLabel.text = "?";
						
						// Overwrites any red that the shortfall checks just above may have set on
						// these labels.
						gemStoneSlots[i].goldRequirementLabel.color = Color.white;
						gemStoneSlots[i].moonRequirementLabel.color = Color.white;
						gemStoneSlots[i].sunRequirementLabel.color = Color.white;
					}
				}

				// Slot index 3 reads the _Four fields. Its lock check looks at the _Three status.
				if (i == 3)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.WeaponItemData.gemstoneID_Four;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Four;
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Four == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Four == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.WeaponItemData.gemstoneName_Four);
						// The fourth socket's fragment name is built from gemstoneName_Four; the
						// sprites and the inventory count use the same string.
						string _tempName = _temp1.CurrentSlot.WeaponItemData.gemstoneName_Four.Split(' ')[0];
						_tempName += " Fragment";
						
						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbID_Four);
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Four * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Four + advanceMultiplier) * 100f).ToString("F2") + "%";
						
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// Fragment cost for the fourth socket is based on
						// gemstoneUpgradeValue_Four.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Four);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";
						
						// The fourth widget keeps its own owned fragment count.
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// Locked or unrecognised fourth sockets show the cost view for slot number
						// 4.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						
						// Unlock is enabled for the fourth socket only if moon, sun and gold all
						// suffice. Inside a trade the button is skipped.
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}

					// If the third socket is still "LOCKED", the fourth is dimmed and its costs
					// are replaced with "?".
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Three == "LOCKED")
					{
						gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = "?";
						gemStoneSlots[i].sunRequirementLabel.text = "?";
						gemStoneSlots[i].moonRequirementLabel.text = "?";
						
						gemStoneSlots[i].goldRequirementLabel.color = Color.white;
						gemStoneSlots[i].moonRequirementLabel.color = Color.white;
						gemStoneSlots[i].sunRequirementLabel.color = Color.white;
					}
				}

				// Slot index 4 reads the _Five fields. Its lock check looks at the _Four status.
				if (i == 4)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.WeaponItemData.gemstoneID_Five;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Five;
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Five == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Five == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						
						// The fifth socket's fragment name and sprite come from gemstoneName_Five.
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.WeaponItemData.gemstoneName_Five);
						string _tempName = _temp1.CurrentSlot.WeaponItemData.gemstoneName_Five.Split(' ')[0];
						_tempName += " Fragment";
						
						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbID_Five);
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Five * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Five + advanceMultiplier) * 100f).ToString("F2") + "%";
						
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// Fragment cost for the fifth socket is based on
						// gemstoneUpgradeValue_Five.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Five);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";
						
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// Shows the unlock cost view for slot number 5.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						// Gold for the fifth socket is checked against the same PlayerGold value
						// as every other socket, so each socket is judged alone and costs are not
						// summed across sockets.
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
					
					// The fifth socket is dimmed with "?" costs when the fourth is still "LOCKED".
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Four == "LOCKED")
					{
						gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = "?";
						gemStoneSlots[i].sunRequirementLabel.text = "?";
						gemStoneSlots[i].moonRequirementLabel.text = "?";
						
						gemStoneSlots[i].goldRequirementLabel.color = Color.white;
						gemStoneSlots[i].moonRequirementLabel.color = Color.white;
						gemStoneSlots[i].sunRequirementLabel.color = Color.white;
					}
				}

				// Slot index 5 reads the _Six fields and is the last index given content. Its lock
				// check looks at the _Five status.
				if (i == 5)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.WeaponItemData.gemstoneID_Six;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Six;
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Six == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Six == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.WeaponItemData.gemstoneName_Six);
						// The sixth socket's fragment name and sprite come from gemstoneName_Six.
						string _tempName = _temp1.CurrentSlot.WeaponItemData.gemstoneName_Six.Split(' ')[0];
						_tempName += " Fragment";
						
						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbID_Six);
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Six * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Six + advanceMultiplier) * 100f).ToString("F2") + "%";
						
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// Fragment cost for the sixth socket is based on gemstoneUpgradeValue_Six.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Six);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";
						
						// The sixth widget keeps its own owned fragment count.
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// Shows the unlock cost view for slot number 6, the highest slot number
						// passed to the requirement methods.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						
						// After this, the flag fields hold the result of whichever socket last
						// took the unlock view.
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
					
					// The sixth socket is dimmed with "?" costs when the fifth is still "LOCKED".
					if (_temp1.CurrentSlot.WeaponItemData.gemstoneStatus_Five == "LOCKED")
					{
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

			// Maps the star grade to a number of grade icons, from 1 for ONESTAR to 6 for SIXSTAR.
			// Any other grade leaves 0, and no star is switched on.
			int HowManyGrades = 0;
			if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
			{
				HowManyGrades = 1;
			}
			else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
			{
				HowManyGrades = 2;
			}
			else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
			{
				HowManyGrades = 3;
			}
			else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
			{
				HowManyGrades = 4;
			}
			else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
			{
				HowManyGrades = 5;
			}
			else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
			{
				HowManyGrades = 6;
			}

			// Equip or unequip is offered from the weapon's current status, and only outside a
			// trade. A status other than these two shows neither button.
			if (_temp1.CurrentSlot.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
			{
				if (_temp3 == null)
					unequipButton.gameObject.SetActive(true);
			}
			else if (_temp1.CurrentSlot.WeaponItemData.itemStatus == WeaponItem.ItemStatus.UNEQUIPPED)
			{
				if (_temp3 == null)
					equipButton.gameObject.SetActive(true);
			}
			
			// Switches on the weapon stats panel. The armor panel is not switched off here.
			weaponLabelPanel.gameObject.SetActive(true);
			// Both ends of the damage range get the same gemstone bonus: a min of 100, a max of
			// 150 and a bonus of 20 read "120~170".
			weaponBaseDmgValueLabel.text = 
				(_temp1.CurrentSlot.WeaponItemData.attackMinValue + 
					GameFormulas.Instance.WeaponGemstoneBonusAttack(_temp1.CurrentSlot.WeaponItemData, 0)).ToString() + 
					"~" + 
					(_temp1.CurrentSlot.WeaponItemData.attackMaxValue +
						GameFormulas.Instance.WeaponGemstoneBonusAttack(_temp1.CurrentSlot.WeaponItemData, 0)).ToString();
				
			weaponRequiredLvlValueLabel.text = _temp1.CurrentSlot.WeaponItemData.requiredLevel.ToString();
			// The level appears twice, as the bare number in the weapon panel and as the localized
			// "Lvl." prefix with the number in the header.
			itemRequiredLevelLabel.text = Localization.Localize("Lvl.") + " " +  _temp1.CurrentSlot.WeaponItemData.requiredLevel.ToString();
			
			// Levels strictly between 0 and the cap show "+n" in white, so 3 of 10 gives "+3". At
			// the cap the label shows the localized "Max" in red. At level 0 below the cap neither
			// branch runs, and the label keeps its previous text and color.
			if ((_temp1.CurrentSlot.WeaponItemData.itemUpgradeLevel > 0) && (_temp1.CurrentSlot.WeaponItemData.itemUpgradeLevel < _temp1.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel))
			{
				itemUpgradeLevelLabel.text = "+" + _temp1.CurrentSlot.WeaponItemData.itemUpgradeLevel.ToString();
				itemUpgradeLevelLabel.color = Color.white;
			}
			else if (_temp1.CurrentSlot.WeaponItemData.itemUpgradeLevel == _temp1.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel)
			{
				itemUpgradeLevelLabel.text = Localization.Localize("Max");
				itemUpgradeLevelLabel.color = Color.red;
			}
			
			// gradeList needs at least HowManyGrades entries. Stars past that count are not
			// touched here.
			for (int i = 0; i < HowManyGrades; i++)
			{
				gradeList[i].gameObject.SetActive(true);
			}
			
			// Each arrow is switched on and reset to white first, so an earlier transparent state
			// does not carry over before the comparison decides its look.
			for (int i = 0; i < HowManyArrows; i++)
			{
				weaponArrowList[i].gameObject.SetActive(true);
				weaponArrowList[i].color = Color.white;
				if (_temp1.CurrentSlot.WeaponItemData != null)
				{
					// The comparison runs only when a weapon is equipped and has data. Otherwise
					// the arrow stays visible in white with whatever sprite it last had.
					if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData != null)
					{
						if (i == 0)
						{
							// Only attackMinValue is compared, without gemstone bonus. A minimum
							// of 120 against an equipped 110 gives GreenArrow, a lower one
							// RedArrow, and equal values make the arrow transparent while it stays
							// active.
							if (_temp1.CurrentSlot.WeaponItemData.attackMinValue > EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMinValue)
							{
								weaponArrowList[i].sprite =
									AssetBundleLoader.Instance.GetAssetBundleSprite
									(GameInformation.EXTRAS_PATH,
										GameInformation.extrasBundleVersion,
										"GreenArrow");
							}
							else if (_temp1.CurrentSlot.WeaponItemData.attackMinValue < EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMinValue)
							{
								weaponArrowList[i].sprite =
									AssetBundleLoader.Instance.GetAssetBundleSprite
									(GameInformation.EXTRAS_PATH,
										GameInformation.extrasBundleVersion,
										"RedArrow");
							}
							else
							{
								weaponArrowList[i].color = Color.clear;
							}
						}
						else
						{
							// Reached only for arrow indexes above 0, which needs HowManyArrows
							// above 1. Such arrows are always green.
							weaponArrowList[i].sprite =
								AssetBundleLoader.Instance.GetAssetBundleSprite
								(GameInformation.EXTRAS_PATH,
									GameInformation.extrasBundleVersion,
									"GreenArrow");
						}
					}
				}
			}
		}
		else if (_temp1.CurrentSlot.ArmorItemData != null)
		{
			// The armor path follows the weapon path: the header, the gemstone sockets, the grade
			// stars and the upgrade label. It differs in the defense stat, in having no equip
			// buttons and in how the arrows are compared.
			itemNameLabel.text = InventoryDataHandler.Instance.TranslateItemName(_temp1.CurrentSlot.ArmorItemData.itemName);
			
			// Same "(MAX)" red or "(cap)" white rule as for weapons, using the armor's own cap.
			if (_temp1.CurrentSlot.ArmorItemData.itemUpgradeLevel == _temp1.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel)
			{
				itemMaxUpgradeLabel.text = "(MAX)";
				itemMaxUpgradeLabel.color = Color.red;
			}
			else
			{
				itemMaxUpgradeLabel.text = "(" + _temp1.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel.ToString() + ")";
				itemMaxUpgradeLabel.color = Color.white;
			}

			// Dismantle is offered for armor outside a trade, as for weapons.
			if (_temp3 == null)
			{
				dismantleButton.gameObject.SetActive(true);
			}
			
			// The label may have been hidden by an earlier material or generic item, so it is
			// switched back on.
			itemMaxUpgradeLabel.gameObject.SetActive(true);
			// Runs before any socket widget is switched on, for the same reason as in the weapon
			// path.
			ResetGemStoneSlots();

			// Same fallback costs as for weapons. They stay in use only when the armor grade
			// matches none of the six star grades.
			int itemGoldRequirement = 2000;
			int itemMoonRequirement = 10;
			int itemSunRequirement = 10;

			// Moon stones are counted from FULL material slots only, adding every matching stack.
			int itemMoonCount = 0;
			for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
			{
				if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL)
				{
					if (InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(MOON_STONE_STRING))
					{
						itemMoonCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
					}
				}
			}

			// Sun stones are counted the same way. Both totals are shared by all locked armor
			// sockets.
			int itemSunCount = 0;
			for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
			{
				if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL)
				{
					if (InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(SUN_STONE_STRING))
					{
						itemSunCount += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
					}
				}
			}

			// Armor sockets are built by the same rules as weapon sockets, reading ArmorItemData's
			// numbered fields and ArmorItem.ItemGrade instead.
			for (int i = 0; i < _temp1.CurrentSlot.ArmorItemData.maxGemstoneSlot; i++)
			{
				// Costs are looked up by armor grade and 1-based slot number: a THREESTAR armor at
				// i = 0 asks GetGoldRequirement(3, 1).
				if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
				{
					itemMoonRequirement = GetMoonRequirement(1, (i+1));
					itemSunRequirement = GetSunRequirement(1, (i+1));
					itemGoldRequirement = GetGoldRequirement(1, (i+1));
				}
				else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
				{
					itemMoonRequirement = GetMoonRequirement(2, (i+1));
					itemSunRequirement = GetSunRequirement(2, (i+1));
					itemGoldRequirement = GetGoldRequirement(2, (i+1));
				}
				else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
				{
					itemMoonRequirement = GetMoonRequirement(3, (i+1));
					itemSunRequirement = GetSunRequirement(3, (i+1));
					itemGoldRequirement = GetGoldRequirement(3, (i+1));
				}
				else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
				{
					itemMoonRequirement = GetMoonRequirement(4, (i+1));
					itemSunRequirement = GetSunRequirement(4, (i+1));
					itemGoldRequirement = GetGoldRequirement(4, (i+1));
				}
				else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
				{
					itemMoonRequirement = GetMoonRequirement(5, (i+1));
					itemSunRequirement = GetSunRequirement(5, (i+1));
					itemGoldRequirement = GetGoldRequirement(5, (i+1));
				}
				else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
				{
					itemMoonRequirement = GetMoonRequirement(6, (i+1));
					itemSunRequirement = GetSunRequirement(6, (i+1));
					itemGoldRequirement = GetGoldRequirement(6, (i+1));
				}

				// The index is stored on every armor socket widget, including any past index 5.
				gemStoneSlots[i].GemSlotIndex = i;

				// The first armor socket reads the _One fields and has no lock check, since no
				// slot comes before it.
				if (i == 0)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.ArmorItemData.gemstoneID_One;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_One;
					// "OPENED" shows only the add button, "FULL" the gem details, and any other
					// string the cost view.
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_One == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_One == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);

						// advanceMultiplier now holds the step for this armor gem and is
						// overwritten by the next FULL socket.
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.ArmorItemData.gemstoneName_One);
						// As for weapons, the first word of the gem name plus " Fragment" names
						// both the sprite and the counted material.
						string _tempName = _temp1.CurrentSlot.ArmorItemData.gemstoneName_One.Split(' ')[0];
						_tempName += " Fragment";

						// Both the socket image and the fragment image use the fragment sprite
						// from the material bundle.
						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;

						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;

						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbID_One);
						// Fractions are shown as two-decimal percentages: 0.12 gives "+12.00%",
						// and 0.12 + 0.03 after the arrow gives "15.00%".
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_One * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_One + advanceMultiplier) * 100f).ToString("F2") + "%";

						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// Fragment cost follows the armor gem's upgrade count in
						// gemstoneUpgradeValue_One.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_One);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";

						// The owned fragment total is kept on the armor widget.
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						// Enough fragments enable upgrading outside a trade. A shortfall only
						// turns the label red and does not change the button.
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// The unlock view for the first armor socket, using the costs for slot
						// number 1.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						// The gold label shows the bare cost, and moon and sun show
						// "owned/needed".
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						// Each of the three checks overwrites its flag field, so the flags track
						// the armor socket processed last.
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						// When enough gold is held, the gold label turns yellow.
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
				
						// Unlock is enabled only when all three resources suffice, and the button
						// is left alone during a trade.
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
				}

				// The second armor socket reads the _Two fields. Its lock check looks at the first
				// socket.
				if (i == 1)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.ArmorItemData.gemstoneID_Two;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Two;
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Two == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Two == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						
						// The second armor socket's gem name gives its own fragment kind.
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.ArmorItemData.gemstoneName_Two);
						string _tempName = _temp1.CurrentSlot.ArmorItemData.gemstoneName_Two.Split(' ')[0];
						_tempName += " Fragment";

						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbID_Two);
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Two * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Two + advanceMultiplier) * 100f).ToString("F2") + "%";
						
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// Fragment cost from gemstoneUpgradeValue_Two.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Two);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";
						
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// Cost view for slot number 2 of this armor grade.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
					
					// Applied after the status branch. If the first armor socket is exactly
					// "LOCKED", this one is dimmed and its costs read "?".
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_One == "LOCKED")
					{
						gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = "?";
						gemStoneSlots[i].sunRequirementLabel.text = "?";
						gemStoneSlots[i].moonRequirementLabel.text = "?";
						
						// Resets any red shortfall color under the "?" text.
						gemStoneSlots[i].goldRequirementLabel.color = Color.white;
						gemStoneSlots[i].moonRequirementLabel.color = Color.white;
						gemStoneSlots[i].sunRequirementLabel.color = Color.white;
					}
				}

				// The third armor socket reads the _Three fields. Its lock check looks at _Two.
				if (i == 2)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.ArmorItemData.gemstoneID_Three;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Three;
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Three == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Three == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.ArmorItemData.gemstoneName_Three);
						// Fragment name from gemstoneName_Three.
						string _tempName = _temp1.CurrentSlot.ArmorItemData.gemstoneName_Three.Split(' ')[0];
						_tempName += " Fragment";
						
						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbID_Three);
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Three * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Three + advanceMultiplier) * 100f).ToString("F2") + "%";
						
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// Fragment cost from gemstoneUpgradeValue_Three.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Three);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";
						
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// Cost view for slot number 3.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
					
					// The third armor socket is dimmed with "?" costs when the second is "LOCKED".
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Two == "LOCKED")
					{
						gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = "?";
						gemStoneSlots[i].sunRequirementLabel.text = "?";
						gemStoneSlots[i].moonRequirementLabel.text = "?";
						
						gemStoneSlots[i].goldRequirementLabel.color = Color.white;
						gemStoneSlots[i].moonRequirementLabel.color = Color.white;
						gemStoneSlots[i].sunRequirementLabel.color = Color.white;
					}
				}

				// The fourth armor socket reads the _Four fields. Its lock check looks at _Three.
				if (i == 3)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.ArmorItemData.gemstoneID_Four;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Four;
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Four == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Four == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.ArmorItemData.gemstoneName_Four);
						// Fragment name from gemstoneName_Four.
						string _tempName = _temp1.CurrentSlot.ArmorItemData.gemstoneName_Four.Split(' ')[0];
						_tempName += " Fragment";
						
						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbID_Four);
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Four * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Four + advanceMultiplier) * 100f).ToString("F2") + "%";
						
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// Fragment cost from gemstoneUpgradeValue_Four.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Four);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";
						
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// Cost view for slot number 4.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
					
					// The fourth armor socket is dimmed with "?" costs when the third is "LOCKED".
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Three == "LOCKED")
					{
						gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = "?";
						gemStoneSlots[i].sunRequirementLabel.text = "?";
						gemStoneSlots[i].moonRequirementLabel.text = "?";
						
						gemStoneSlots[i].goldRequirementLabel.color = Color.white;
						gemStoneSlots[i].moonRequirementLabel.color = Color.white;
						gemStoneSlots[i].sunRequirementLabel.color = Color.white;
					}
				}

				// The fifth armor socket reads the _Five fields. Its lock check looks at _Four.
				if (i == 4)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.ArmorItemData.gemstoneID_Five;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Five;
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Five == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Five == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.ArmorItemData.gemstoneName_Five);
						// Fragment name from gemstoneName_Five.
						string _tempName = _temp1.CurrentSlot.ArmorItemData.gemstoneName_Five.Split(' ')[0];
						_tempName += " Fragment";
						
						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbID_Five);
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Five * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Five + advanceMultiplier) * 100f).ToString("F2") + "%";
						
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// Fragment cost from gemstoneUpgradeValue_Five.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Five);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";
						
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// Cost view for slot number 5.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
					
					// The fifth armor socket is dimmed with "?" costs when the fourth is "LOCKED".
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Four == "LOCKED")
					{
						gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = "?";
						gemStoneSlots[i].sunRequirementLabel.text = "?";
						gemStoneSlots[i].moonRequirementLabel.text = "?";
						
						gemStoneSlots[i].goldRequirementLabel.color = Color.white;
						gemStoneSlots[i].moonRequirementLabel.color = Color.white;
						gemStoneSlots[i].sunRequirementLabel.color = Color.white;
					}
				}

				// The sixth armor socket reads the _Six fields and is the last index given
				// content. Its lock check looks at _Five.
				if (i == 5)
				{
					gemStoneSlots[i].gameObject.SetActive(true);
					gemStoneSlots[i].GemStoneID = _temp1.CurrentSlot.ArmorItemData.gemstoneID_Six;
					gemStoneSlots[i].GemStoneUpgradeCount = _temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Six;
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Six == "OPENED")
					{
						gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Six == "FULL")
					{
						gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(true);
						gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(true);
						if (_temp3 == null)
							gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(true);
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(true);
						
						advanceMultiplier = GetMultiplier(_temp1.CurrentSlot.ArmorItemData.gemstoneName_Six);
						// Fragment name from gemstoneName_Six.
						string _tempName = _temp1.CurrentSlot.ArmorItemData.gemstoneName_Six.Split(' ')[0];
						_tempName += " Fragment";
						
						gemStoneSlots[i].gemStoneSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneFragmentSprite.sprite =
							AssetBundleLoader.Instance.GetAssetBundleSprite
							(GameInformation.MATERIAL_PATH,
								GameInformation.materialBundleVersion,
								_tempName);
						gemStoneSlots[i].gemStoneFragmentSprite.color = Color.white;
						
						gemStoneSlots[i].gemStoneStatLabel.text = GetStatAttribute(_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbID_Six);
						gemStoneSlots[i].gemStoneCurrentStatLabel.text = "+" + (_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Six * 100f).ToString("F2") + "%";
						gemStoneSlots[i].gemStoneStatBonusLabel.text = ((_temp1.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Six + advanceMultiplier) * 100f).ToString("F2") + "%";
						
						int itemaFragmentCount = 0;
						for (int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
						{
							if (InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL)
							{
								if (InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(_tempName))
								{
									itemaFragmentCount += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
								}
							}
						}

						// Fragment cost from gemstoneUpgradeValue_Six.
						int itemaFragmentWantedCount = GetFragmentValueV3(_temp1.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Six);
						
						gemStoneSlots[i].upgradeGemstoneRequirementLabel.text = "[" + itemaFragmentCount.ToString() + " / " + itemaFragmentWantedCount.ToString() + "]";
						
						gemStoneSlots[i].GemStoneFragmentValue = itemaFragmentCount;
						
						if (itemaFragmentCount < itemaFragmentWantedCount)
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.red;
						}
						else
						{
							gemStoneSlots[i].upgradeGemstoneRequirementLabel.color = Color.white;

							if (_temp3 == null)
								gemStoneSlots[i].upgradeGemstoneButton.interactable = true;
						}
					}
					else
					{
						// Cost view for slot number 6.
						if (_temp3 == null)
							gemStoneSlots[i].unlockButton.gameObject.SetActive(true);
						gemStoneSlots[i].moonSprite.gameObject.SetActive(true);
						gemStoneSlots[i].sunSprite.gameObject.SetActive(true);
						gemStoneSlots[i].goldSprite.gameObject.SetActive(true);
						gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(true);
						gemStoneSlots[i].goldRequirementLabel.text = itemGoldRequirement.ToString();
						gemStoneSlots[i].sunRequirementLabel.text = itemSunCount.ToString() + "/" + itemSunRequirement.ToString();
						gemStoneSlots[i].moonRequirementLabel.text = itemMoonCount.ToString() + "/" + itemMoonRequirement.ToString();
						
						if (itemMoonCount < itemMoonRequirement)
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.red;
							isMoonStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].moonRequirementLabel.color = Color.white;
							isMoonStoneGood = true;
						}
						
						if (itemSunCount < itemSunRequirement)
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.red;
							isSunStoneGood = false;
						}
						else
						{
							gemStoneSlots[i].sunRequirementLabel.color = Color.white;
							isSunStoneGood = true;
						}
						
						if (GameInformation.PlayerGold < itemGoldRequirement)
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.red;
							isGoldGood = false;
						}
						else
						{
							gemStoneSlots[i].goldRequirementLabel.color = Color.yellow;
							isGoldGood = true;
						}
						
						// Unlock needs moon, sun and gold all met, as for every other socket.
						if (isSunStoneGood && isMoonStoneGood && isGoldGood)
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = true;
						}
						else
						{
							if (_temp3 == null)
								gemStoneSlots[i].unlockButton.interactable = false;
						}
					}
					
					// The sixth armor socket is dimmed with "?" costs when the fifth is "LOCKED".
					if (_temp1.CurrentSlot.ArmorItemData.gemstoneStatus_Five == "LOCKED")
					{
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
			
			// Same grade-to-star mapping as for weapons, 1 to 6 and 0 for any other grade.
			int HowManyGrades = 0;
			if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
			{
				HowManyGrades = 1;
			}
			else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
			{
				HowManyGrades = 2;
			}
			else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
			{
				HowManyGrades = 3;
			}
			else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
			{
				HowManyGrades = 4;
			}
			else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
			{
				HowManyGrades = 5;
			}
			else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
			{
				HowManyGrades = 6;
			}

			// Switches on the armor stats panel. The weapon panel is not switched off here.
			armorLabelPanel.gameObject.SetActive(true);
			// Defense adds armorPointsGemstoneBonus to defValue: 50 plus a bonus of 8 shows "58".
			armorDefValueLabel.text = (_temp1.CurrentSlot.ArmorItemData.defValue + GameFormulas.Instance.armorPointsGemstoneBonus(_temp1.CurrentSlot.ArmorItemData, 0)).ToString();
			armorRequiredLvlValueLabel.text = _temp1.CurrentSlot.ArmorItemData.requiredLevel.ToString();
			// The header gets the localized "Lvl." prefix, the panel the bare number.
			itemRequiredLevelLabel.text = Localization.Localize("Lvl.") + " " + _temp1.CurrentSlot.ArmorItemData.requiredLevel.ToString();
			
			// Same rule as for weapons: "+n" white between 0 and the cap, localized "Max" red at
			// the cap, and unchanged at level 0 below the cap.
			if ((_temp1.CurrentSlot.ArmorItemData.itemUpgradeLevel > 0) && (_temp1.CurrentSlot.ArmorItemData.itemUpgradeLevel < _temp1.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel))
			{
				itemUpgradeLevelLabel.text = "+" + _temp1.CurrentSlot.ArmorItemData.itemUpgradeLevel.ToString();
				itemUpgradeLevelLabel.color = Color.white;
			}
			else if (_temp1.CurrentSlot.ArmorItemData.itemUpgradeLevel == _temp1.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel)
			{
				itemUpgradeLevelLabel.text = Localization.Localize("Max");
				itemUpgradeLevelLabel.color = Color.red;
			}
			
			// Switches on one star per grade step. gradeList must be long enough for a SIXSTAR
			// item.
			for (int i = 0; i < HowManyGrades; i++)
			{
				gradeList[i].gameObject.SetActive(true);
			}

			// This loop covers every entry in armorArrowList, unlike the single weapon arrow. The
			// armor type picks the equipped slot to compare with: shirt, pants, shoes or gauntlet.
			// Any other armor type leaves every arrow active in white with its previous sprite.
			for (int i = 0; i < armorArrowList.Count; i++)
			{
				armorArrowList[i].gameObject.SetActive(true);
				armorArrowList[i].color = Color.white;

				if (_temp1.CurrentSlot.ArmorItemData != null)
				{
					if (_temp1.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
					{
						// With a shirt equipped, only arrow 0 is compared, and later arrows keep
						// their earlier sprite. With no shirt equipped every arrow turns green,
						// whereas the weapon path leaves its arrow unchanged.
						if (EquipmentDataHandlerVer2.Instance.ShirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData != null)
						{
							if (i == 0)
							{
								// defValue is compared without gemstone bonus. A value of 40
								// against an equipped 35 gives green, 30 gives red, and 35 makes
								// the arrow transparent.
								if (_temp1.CurrentSlot.ArmorItemData.defValue > EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.defValue)
								{
									armorArrowList[i].sprite =
										AssetBundleLoader.Instance.GetAssetBundleSprite
										(GameInformation.EXTRAS_PATH,
											GameInformation.extrasBundleVersion,
											"GreenArrow");
								}
								else if (_temp1.CurrentSlot.ArmorItemData.defValue < EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.defValue)
								{
									armorArrowList[i].sprite =
										AssetBundleLoader.Instance.GetAssetBundleSprite
										(GameInformation.EXTRAS_PATH,
											GameInformation.extrasBundleVersion,
											"RedArrow");
								}
								else
								{
									armorArrowList[i].color = Color.clear;
								}
							}
						}
						else
						{
							armorArrowList[i].sprite =
								AssetBundleLoader.Instance.GetAssetBundleSprite
								(GameInformation.EXTRAS_PATH,
									GameInformation.extrasBundleVersion,
									"GreenArrow");
						}

					}
					else if (_temp1.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
					{
						// Pants are compared with the equipped pants slot, with the same green,
						// red or transparent result for arrow 0 and all green when none is
						// equipped.
						if (EquipmentDataHandlerVer2.Instance.PantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData != null)
						{
							if (i == 0)
							{
								if (_temp1.CurrentSlot.ArmorItemData.defValue > EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.defValue)
								{
									armorArrowList[i].sprite =
										AssetBundleLoader.Instance.GetAssetBundleSprite
										(GameInformation.EXTRAS_PATH,
											GameInformation.extrasBundleVersion,
											"GreenArrow");
								}
								else if (_temp1.CurrentSlot.ArmorItemData.defValue < EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.defValue)
								{
									armorArrowList[i].sprite =
										AssetBundleLoader.Instance.GetAssetBundleSprite
										(GameInformation.EXTRAS_PATH,
											GameInformation.extrasBundleVersion,
											"RedArrow");
								}
								else
								{
									armorArrowList[i].color = Color.clear;
								}
							}
						}
						else
						{
							armorArrowList[i].sprite =
								AssetBundleLoader.Instance.GetAssetBundleSprite
								(GameInformation.EXTRAS_PATH,
									GameInformation.extrasBundleVersion,
									"GreenArrow");
						}

					}
					else if (_temp1.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
					{
						// Shoes are compared with the equipped shoes slot in the same way.
						if (EquipmentDataHandlerVer2.Instance.ShoesSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData != null)
						{
							if (i == 0)
							{
								if (_temp1.CurrentSlot.ArmorItemData.defValue > EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.defValue)
								{
									armorArrowList[i].sprite =
										AssetBundleLoader.Instance.GetAssetBundleSprite
										(GameInformation.EXTRAS_PATH,
											GameInformation.extrasBundleVersion,
											"GreenArrow");
								}
								else if (_temp1.CurrentSlot.ArmorItemData.defValue < EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.defValue)
								{
									armorArrowList[i].sprite =
										AssetBundleLoader.Instance.GetAssetBundleSprite
										(GameInformation.EXTRAS_PATH,
											GameInformation.extrasBundleVersion,
											"RedArrow");
								}
								else
								{
									armorArrowList[i].color = Color.clear;
								}
							}
						}
						else
						{
							armorArrowList[i].sprite =
								AssetBundleLoader.Instance.GetAssetBundleSprite
								(GameInformation.EXTRAS_PATH,
									GameInformation.extrasBundleVersion,
									"GreenArrow");
						}

					}
					else if (_temp1.CurrentSlot.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
					{
						// Gauntlets are compared with the equipped gauntlet slot in the same way.
						if (EquipmentDataHandlerVer2.Instance.GauntletSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED && EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData != null)
						{
							if (i == 0)
							{
								if (_temp1.CurrentSlot.ArmorItemData.defValue > EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.defValue)
								{
									armorArrowList[i].sprite =
										AssetBundleLoader.Instance.GetAssetBundleSprite
										(GameInformation.EXTRAS_PATH,
											GameInformation.extrasBundleVersion,
											"GreenArrow");
								}
								else if (_temp1.CurrentSlot.ArmorItemData.defValue < EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.defValue)
								{
									armorArrowList[i].sprite =
										AssetBundleLoader.Instance.GetAssetBundleSprite
										(GameInformation.EXTRAS_PATH,
											GameInformation.extrasBundleVersion,
											"RedArrow");
								}
								else
								{
									armorArrowList[i].color = Color.clear;
								}
							}
						}
						else
						{
							armorArrowList[i].sprite =
								AssetBundleLoader.Instance.GetAssetBundleSprite
								(GameInformation.EXTRAS_PATH,
									GameInformation.extrasBundleVersion,
									"GreenArrow");
						}

					}
				}
			}
		}
		else if (_temp1.CurrentSlot.MaterialItemData != null)
		{
			// Materials have no sockets, so the socket widgets are only reset and never rebuilt.
			ResetGemStoneSlots();
			
			if (_temp3 == null)
			{
				// Dismantle is switched off, and the claim button appears only for materialType_ID
				// 21. Both changes happen only outside a trade, so during a trade both buttons
				// keep their earlier state.
				dismantleButton.gameObject.SetActive(false);
				if (_temp1.CurrentSlot.MaterialItemData.materialType_ID == 21)
				{
					claimButton.gameObject.SetActive(true);
				}
				else
				{
					claimButton.gameObject.SetActive(false);
				}
			}

			// Materials have no upgrade cap, so the cap label is hidden.
			itemMaxUpgradeLabel.gameObject.SetActive(false);
			itemNameLabel.text = Localization.Localize(_temp1.CurrentSlot.MaterialItemData.materialName);
			// The stack count gets an "x" prefix: 25 reads "x25".
			itemCountLabel.text = "x" + _temp1.CurrentSlot.MaterialItemData.materialCount.ToString();
			itemsLabel.text = Localization.Localize(_temp1.CurrentSlot.MaterialItemData.materialDescription);
		}
		else if (_temp1.CurrentSlot.ItemData != null)
		{
			// Generic items also reset the sockets and show their name, count and description
			// through Localization.Localize.
			ResetGemStoneSlots();
			itemNameLabel.text = Localization.Localize(_temp1.CurrentSlot.ItemData.itemName);
			itemCountLabel.text = "x" + _temp1.CurrentSlot.ItemData.itemCount.ToString();
			itemsLabel.text = Localization.Localize(_temp1.CurrentSlot.ItemData.ItemDescription);
			
			itemMaxUpgradeLabel.gameObject.SetActive(false);

			if (_temp3 == null)
			{
				// Dismantle is switched off for generic items outside a trade.
				dismantleButton.gameObject.SetActive(false);
				// Only consumables can be equipped or unequipped from here, by their current
				// status, and only outside a trade.
				if (_temp1.CurrentSlot.ItemData.itemType == Item.ItemType.CONSUMEABLE)
				{
					if (_temp1.CurrentSlot.ItemData.itemStatus == Item.ItemStatus.EQUIPPED)
					{
						unequipButton.gameObject.SetActive(true);
					}
					else if (_temp1.CurrentSlot.ItemData.itemStatus == Item.ItemStatus.UNEQUIPPED)
					{
						equipButton.gameObject.SetActive(true);
					}
				}
			}

			// The background is set to NORMAL here and set again, the same way, in the icon pass
			// below.
			itemCategorySprite.sprite =
				AssetBundleLoader.Instance.GetAssetBundleSprite
				(GameInformation.INNERBACKGROUND_PATH,
					GameInformation.innerBackgroundBundleVersion,
					"NORMAL");
			itemCategorySprite.color = Color.white;
		}
		else if (_temp1.CurrentSlot.AccessoryItemData != null)
		{
			// Accessories only log their name. No label, button or sprite is filled for them, and
			// none of the icon pass branches below match an accessory.
			Debug.Log(_temp1.CurrentSlot.AccessoryItemData.ItemName);
		}

		// Icon pass. Here the generic item is checked first, while the section above checked
		// weapons first.
		if (_temp1.CurrentSlot.ItemData != null)
		{
			itemCategorySprite.sprite =
				AssetBundleLoader.Instance.GetAssetBundleSprite
				(GameInformation.INNERBACKGROUND_PATH,
					GameInformation.innerBackgroundBundleVersion,
					"NORMAL");
			itemCategorySprite.color = Color.white;
			// The icon is looked up in the items bundle under the untranslated itemName.
			itemIconSprite.sprite =
				AssetBundleLoader.Instance.GetAssetBundleSprite
				(GameInformation.ITEMS_PATH,
					GameInformation.itemItemBundleVersion,
					_temp1.CurrentSlot.ItemData.itemName);
			itemIconSprite.color = Color.white;
		}
		else
		{
			// The background tier starts at NORMAL and follows the grade: ONESTAR NORMAL, TWOSTAR
			// ENHANCED, THREESTAR MAGICAL, FOURSTAR RARE, FIVESTAR EPIC, SIXSTAR LEGENDARY. The
			// string is the sprite name in the inner background bundle.
			string _tempString = "NORMAL";
			if (_temp1.CurrentSlot.WeaponItemData != null)
			{
				if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
				{
					_tempString = "NORMAL";
				}
				else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
				{
					_tempString = "ENHANCED";
				}
				else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
				{
					_tempString = "MAGICAL";
				}
				else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
				{
					_tempString = "RARE";
				}
				else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
				{
					_tempString = "EPIC";
				}
				else if (_temp1.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
				{
					_tempString = "LEGENDARY";
				}
				itemCategorySprite.sprite =
					AssetBundleLoader.Instance.GetAssetBundleSprite
					(GameInformation.INNERBACKGROUND_PATH,
						GameInformation.innerBackgroundBundleVersion,
						_tempString);
				itemCategorySprite.color = Color.white;
				// Weapon icons are looked up under the raw itemName, not the translated name shown
				// in the header.
				itemIconSprite.sprite =
					AssetBundleLoader.Instance.GetAssetBundleSprite
					(GameInformation.WEAPON_PATH,
						GameInformation.weaponBundleVersion,
						_temp1.CurrentSlot.WeaponItemData.itemName);
				itemIconSprite.color = Color.white;
			}
			else if (_temp1.CurrentSlot.ArmorItemData != null)
			{
				// Armor uses the same grade-to-background mapping as weapons.
				if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
				{
					_tempString = "NORMAL";
				}
				else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
				{
					_tempString = "ENHANCED";
				}
				else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
				{
					_tempString = "MAGICAL";
				}
				else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
				{
					_tempString = "RARE";
				}
				else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
				{
					_tempString = "EPIC";
				}
				else if (_temp1.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
				{
					_tempString = "LEGENDARY";
				}
				itemCategorySprite.sprite =
					AssetBundleLoader.Instance.GetAssetBundleSprite
					(GameInformation.INNERBACKGROUND_PATH,
						GameInformation.innerBackgroundBundleVersion,
						_tempString);
				itemCategorySprite.color = Color.white;
				
				// Armor icons come from the male bundle when GameInformation.CharacterPlayer is 0
				// and from the female bundle when it is 1. Any other value leaves the icon sprite
				// and color as they were.
				if (GameInformation.CharacterPlayer == 0)
				{
					itemIconSprite.sprite =
						AssetBundleLoader.Instance.GetAssetBundleSprite
						(GameInformation.MALEARMORITEM_PATH,
							GameInformation.malearmoritemBundleVersion,
							_temp1.CurrentSlot.ArmorItemData.itemName);
					itemIconSprite.color = Color.white;
					
				}
				else if (GameInformation.CharacterPlayer == 1)
				{
					itemIconSprite.sprite =
						AssetBundleLoader.Instance.GetAssetBundleSprite
						(GameInformation.FEMALEARMORITEM_PATH,
							GameInformation.femaleArmorItemBundleVersion,
							_temp1.CurrentSlot.ArmorItemData.itemName);
					itemIconSprite.color = Color.white;
				}
			}
			else if (_temp1.CurrentSlot.MaterialItemData != null)
			{
				// Materials always use the NORMAL background. The icon asset is found by the raw
				// materialName, while the header shows the localized name.
				itemCategorySprite.sprite =
					AssetBundleLoader.Instance.GetAssetBundleSprite
					(GameInformation.INNERBACKGROUND_PATH,
						GameInformation.innerBackgroundBundleVersion,
						"NORMAL");
				itemCategorySprite.color = Color.white;
				itemIconSprite.sprite =
					AssetBundleLoader.Instance.GetAssetBundleSprite
					(GameInformation.MATERIAL_PATH,
						GameInformation.materialBundleVersion,
						_temp1.CurrentSlot.MaterialItemData.materialName);
				itemIconSprite.color = Color.white;
			}
		}
	}
}
