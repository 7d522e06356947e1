/*
 * Fills one inventory slot's widgets for the blacksmith advance preview of an armor piece, a
 * weapon or a plain item. The single method looks up two screens through UIScreenManager: the
 * advance panel, which supplies the gem sockets and stats being previewed plus a bonus offset
 * picked by its isAdvance flag, and the inventory panel, which translates item names. Armor data
 * is checked first, then weapon data, then plain item data, so only the first non-null one is
 * drawn. Each branch maps the item grade to a star count and a background sprite name, loads
 * sprites from asset bundles, and then shows or fills labels on top of the state left by
 * InitializeDefaultSlot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class InventorySlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

	#region *** Force Inventory Slot ***
	/// <summary>
	/// Builds the slot in one pass with no return value. Apart from hiding the bonus name labels
	/// and the cancel label, it only switches objects on and writes text, so anything it does not
	/// touch keeps whatever state InitializeDefaultSlot and earlier setup left.
	/// </summary>
	public void InitializeForceInventorySlot()
	{
		// Runs before every other step, so the activations and label writes below are layered on
		// the default slot state rather than replaced by it.
		InitializeDefaultSlot();
		
		// These defaults, one star and the "NORMAL" background, stay in effect when an item's
		// grade matches none of the six grade checks below. addValue stays 0 when no advance
		// screen is found.
		int itemGradeSpriteSize = 1; // 매직, 레어, 에픽, 레전더리, 유물 검의 별 갯수.
		string backgroundColorFromItemGrade = "NORMAL" ; // 아이템의 등급마다 배경색이 다름. 희귀(보라색), 에픽(주황색), 레전더리 (붉은색).
		float addValue = 0f;

		// The as casts yield null when the returned screen is not of the expected type. A null
		// activeScreen turns off every gem socket row further down, and the name translation reads
		// inventoryPanel.
		BlacksmithAdvanceScreen activeScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
		InventorySystemScreen inventoryPanel = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			
		// addValue is only read when the stat labels are written, which also requires
		// activeScreen. isAdvance true gives 0.13 and false gives 0.3.
		if(activeScreen != null)
		{
			if(activeScreen.isAdvance)
			{
				addValue = 0.13f;
			}
			else
			{
				addValue = 0.3f;
			}
		}			
		
		// Armor wins over weapon and plain item. If armorItemData is set, weaponItemData and
		// itemData are ignored even when they are also set.
		if(armorItemData != null)	
		{
			// The gemstone slot count comes from the item held by the screen's UpgradeSlotItem,
			// not from armorItemData. The armor branch therefore reads activeScreen whenever that
			// screen is active, and otherwise shows no bonus rows.
			int gemstoneSlotMaxCount = activeScreen != null ? activeScreen.UpgradeSlotItem.ArmorItemData.maxGemstoneSlot : 0;

			// The base advance arrow is shown for every armor or weapon, whether or not any gem
			// socket row is shown.
			advanceArrowSpriteZero.gameObject.SetActive(true);
			
			// Grade maps to a star count and a background sprite name, for example FOURSTAR gives
			// 4 stars and the "RARE" background, and SIXSTAR gives 6 stars and "LEGENDARY".
			if(armorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
			{
				itemGradeSpriteSize = 1;
				backgroundColorFromItemGrade = "NORMAL";
			}
			else if(armorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
			{
				itemGradeSpriteSize = 2;
				backgroundColorFromItemGrade = "ENHANCED";
			}
			else if(armorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
			{
				itemGradeSpriteSize = 3;
				backgroundColorFromItemGrade = "MAGICAL";
			}
			else if(armorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
			{
				itemGradeSpriteSize = 4;
				backgroundColorFromItemGrade = "RARE";
			}
			else if(armorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
			{
				itemGradeSpriteSize = 5;
				backgroundColorFromItemGrade = "EPIC";
			}
			else if(armorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
			{
				itemGradeSpriteSize = 6;
				backgroundColorFromItemGrade = "LEGENDARY";
			}

			// 갑옷일경우 단하나의 stat 만 갖고있음			
			if(gemstoneSlotMaxCount ==1)
			{
				// With no armor container the socket rows are skipped, but the name, sprites,
				// stars and level labels below are still set.
				if(armorContainer != null)
				{				
					// A zero gemstone ID leaves that socket row in its default state. A nonzero ID
					// hides the bonus name, shows the stat value and shows that socket's advance
					// arrow.
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_One != 0)
					{
						armorBonusOneNameLabel.gameObject.SetActive(false);
						armorBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
				}
			}
			else if(gemstoneSlotMaxCount ==2)
			{
				// 보너스 부분 UI 세팅.
				if(armorContainer != null)
				{
					// Each larger count repeats the same per-socket test for one more socket. For
					// example, a count of 2 checks sockets one and two and leaves three to six
					// untouched.
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_One != 0)
					{
						armorBonusOneNameLabel.gameObject.SetActive(false);
						armorBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Two != 0)
					{
						armorBonusTwoNameLabel.gameObject.SetActive(false);
						armorBonusTwoStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteTwo.gameObject.SetActive(true);
					}
				}
			}
			else if(gemstoneSlotMaxCount ==3)
			{
				// 보너스 부분 UI 세팅.
				if(armorContainer != null)
				{
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_One != 0)	
					{
						armorBonusOneNameLabel.gameObject.SetActive(false);
						armorBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Two != 0)
					{
						armorBonusTwoNameLabel.gameObject.SetActive(false);
						armorBonusTwoStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteTwo.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Three != 0)
					{
						armorBonusThreeNameLabel.gameObject.SetActive(false);
						armorBonusThreeStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteThree.gameObject.SetActive(true);
					}
				}
			}
			else if(gemstoneSlotMaxCount ==4)
			{
				// 보너스 부분 UI 세팅.
				if(armorContainer != null)
				{	
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_One != 0)	
					{
						armorBonusOneNameLabel.gameObject.SetActive(false);
						armorBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Two != 0)
					{
						armorBonusTwoNameLabel.gameObject.SetActive(false);
						armorBonusTwoStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteTwo.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Three != 0)
					{
						armorBonusThreeNameLabel.gameObject.SetActive(false);
						armorBonusThreeStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteThree.gameObject.SetActive(true);
					}
					// Socket four is only examined when the count is four, five or six.
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Four != 0)
					{
						armorBonusFourNameLabel.gameObject.SetActive(false);
						armorBonusFourStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteFour.gameObject.SetActive(true);
					}
				}
			}
			else if(gemstoneSlotMaxCount ==5)
			{
				// 보너스 부분 UI 세팅.
				if(armorContainer != null)
				{	
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_One != 0)	
					{
						armorBonusOneNameLabel.gameObject.SetActive(false);
						armorBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Two != 0)
					{
						armorBonusTwoNameLabel.gameObject.SetActive(false);
						armorBonusTwoStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteTwo.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Three != 0)
					{
						armorBonusThreeNameLabel.gameObject.SetActive(false);
						armorBonusThreeStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteThree.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Four != 0)
					{
						armorBonusFourNameLabel.gameObject.SetActive(false);
						armorBonusFourStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteFour.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Five != 0)
					{
						armorBonusFiveNameLabel.gameObject.SetActive(false);
						armorBonusFiveStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteFive.gameObject.SetActive(true);
					}
				}
			}
			else if(gemstoneSlotMaxCount ==6)
			{
				// 보너스 부분 UI 세팅.
				if(armorContainer != null)
				{	
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_One != 0)	
					{
						armorBonusOneNameLabel.gameObject.SetActive(false);
						armorBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Two != 0)
					{
						armorBonusTwoNameLabel.gameObject.SetActive(false);
						armorBonusTwoStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteTwo.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Three != 0)
					{
						armorBonusThreeNameLabel.gameObject.SetActive(false);
						armorBonusThreeStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteThree.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Four != 0)
					{
						armorBonusFourNameLabel.gameObject.SetActive(false);
						armorBonusFourStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteFour.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Five != 0)
					{
						armorBonusFiveNameLabel.gameObject.SetActive(false);
						armorBonusFiveStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteFive.gameObject.SetActive(true);
					}
					// Socket six is only reached when the count is exactly six, the largest value
					// this chain handles.
					if(activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbID_Six != 0)
					{
						armorBonusSixNameLabel.gameObject.SetActive(false);
						armorBonusSixStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteSix.gameObject.SetActive(true);
					}
				}
			}

			
			// The displayed name is the raw item name passed through the inventory panel's
			// translation, and the label is switched on here.
			itemNameLabel.text = inventoryPanel.TranslateItemName(armorItemData.itemName);
			itemNameLabel.gameObject.SetActive(true);
						
			// The background sprite is looked up by the grade name chosen above, such as "EPIC",
			// in the inner background bundle, with the bundle version stored in GameInformation.
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://cdn.game-assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, backgroundColorFromItemGrade );
			itemCategorySprite.color = Color.white;

			// The image is enabled and tinted white so the loaded sprite shows with its own
			// colours.
			itemSprite.enabled = true;
			// CharacterPlayer 0 loads from the male armor bundle and any other value loads from
			// the female one. In both cases the sprite key is the item name.
			if(GameInformation.CharacterPlayer == 0)
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.game-assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, armorItemData.itemName);
			else
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.game-assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, armorItemData.itemName);

			itemSprite.color = Color.white;
			
			// Turns on the first itemGradeSpriteSize star objects, for example indices 0 to 2 for
			// three stars. The list must hold at least as many entries as the star count, up to
			// six. Stars past the count are not switched off here.
			for(int i=0;i<itemGradeSpriteSize;i++)
			{	
				itemGradeSpriteList[i].gameObject.SetActive(true);
			}
			
			// Shows the localized "Lvl." text, a space and the required level, for example "Lvl.
			// 12" when the localization returns the key unchanged.
			requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + armorItemData.requiredLevel.ToString();
			
			// An upgrade level of 7 shows "+7". A level of zero or below leaves the label's
			// existing text.
			if(armorItemData.itemUpgradeLevel > 0)
			{
				upgradeLevelLabel.text = "+"  + armorItemData.itemUpgradeLevel;
			}
	
			// Only the equipped case changes anything: the equipped label is shown and the cancel
			// label hidden. Other statuses keep the default labels.
			if(armorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
			{
				equippedLabel.gameObject.SetActive(true);
				cancelLabel.gameObject.SetActive(false);
			}
			
			if(armorContainer != null)
			{
				// The armor container is shown and its defence value written even when no advance
				// screen is active. Only the bonus stat text depends on activeScreen.
				armorContainer.gameObject.SetActive(true);
				armorDefValueLabel.text = armorItemData.defValue.ToString();
				// With the advance screen active, all six stat labels are written, including rows that stay hidden, and empty
				// sockets read their stored stat. The stored stat is scaled by 100, then addValue
				// and the unscaled stat are added. For example, a stat of 0.05 with addValue 0.3
				// gives 0.05 + (5 + 0.3) = 5.35, shown as "5.35%". F2 always prints two decimals.
				if(activeScreen != null)
				{
					armorBonusOneStatLabel.text = ( activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_One +  (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_One * 100f + addValue)).ToString("F2") + "%";
					armorBonusTwoStatLabel.text = (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Two +  (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Two * 100f + addValue)).ToString("F2") + "%";
					armorBonusThreeStatLabel.text = (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Three +  (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Three * 100f + addValue)).ToString("F2") + "%";
					armorBonusFourStatLabel.text = (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Four +  (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Four * 100f + addValue)).ToString("F2") + "%";
					armorBonusFiveStatLabel.text = (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Five +  (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Five * 100f + addValue)).ToString("F2") + "%";
					armorBonusSixStatLabel.text = (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Six +  (activeScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Six * 100f + addValue)).ToString("F2") + "%";
				}
			}
			
		} // weapon.
		
		else if(weaponItemData != null)
		{
			// The weapon branch takes its socket count and socket data from the weapon data of the
			// advance screen's upgrade slot item. It falls back to 0 sockets without that screen,
			// the same as the armor branch.
			int gemstoneSlotMaxCount = activeScreen != null ? activeScreen.UpgradeSlotItem.WeaponItemData.maxGemstoneSlot : 0;
			
			advanceArrowSpriteZero.gameObject.SetActive(true);
			
			// The weapon name is set and shown before the grade mapping, unlike the armor branch,
			// which sets it after the socket rows.
			itemNameLabel.text = inventoryPanel.TranslateItemName(weaponItemData.itemName);
			itemNameLabel.gameObject.SetActive(true);

			// Same grade mapping as armor, read from the WeaponItem grade enum: star counts 1 to 6
			// and the same background names.
			if(weaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
			{
				itemGradeSpriteSize = 1;
				backgroundColorFromItemGrade = "NORMAL";
			}
			else if(weaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
			{
				itemGradeSpriteSize = 2;
				backgroundColorFromItemGrade = "ENHANCED";
			}
			else if(weaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
			{
				itemGradeSpriteSize = 3;
				backgroundColorFromItemGrade = "MAGICAL";
			}
			else if(weaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
			{
				itemGradeSpriteSize = 4;
				backgroundColorFromItemGrade = "RARE";
			}
			else if(weaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
			{
				itemGradeSpriteSize = 5;
				backgroundColorFromItemGrade = "EPIC";
			}
			else if(weaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
			{
				itemGradeSpriteSize = 6;
				backgroundColorFromItemGrade = "LEGENDARY";
			}

				
			// Socket rows follow the armor pattern with the weapon bonus labels. The advance arrow
			// sprites are the same fields the armor branch uses.
			if(gemstoneSlotMaxCount ==1)
			{
				// 보너스 부분 UI 세팅.
			
				if(weaponContainer != null)
				{	
					// A nonzero ID on socket one swaps its name label for its stat label and shows
					// the first arrow. A zero ID leaves the row as it was.
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_One != 0)
					{
						weaponBonusOneNameLabel.gameObject.SetActive(false);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
				}
			}
			else if(gemstoneSlotMaxCount ==2)
			{
				// 보너스 부분 UI 세팅.
				if(weaponContainer != null)
				{	
					// For a count of 2, sockets one and two are each tested on their own, so
					// socket two can show while socket one stays in default.
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_One != 0)
					{
						weaponBonusOneNameLabel.gameObject.SetActive(false);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Two != 0)
					{
						weaponBonusTwoNameLabel.gameObject.SetActive(false);
						weaponBonusTwoStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteTwo.gameObject.SetActive(true);
					}
				}
			}
			else if(gemstoneSlotMaxCount ==3)
			{
				// 보너스 부분 UI 세팅.
				if(weaponContainer != null)
				{
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_One != 0)	
					{
						weaponBonusOneNameLabel.gameObject.SetActive(false);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Two!= 0)
					{
						weaponBonusTwoNameLabel.gameObject.SetActive(false);
						weaponBonusTwoStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteTwo.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Three!= 0)
					{
						weaponBonusThreeNameLabel.gameObject.SetActive(false);
						weaponBonusThreeStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteThree.gameObject.SetActive(true);
					}
				}
			}
			else if(gemstoneSlotMaxCount ==4)
			{
				// 보너스 부분 UI 세팅.
				if(weaponContainer != null)
				{
					// A count of 4 tests sockets one to four in order. Sockets five and six keep
					// their default state.
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_One != 0)	
					{
						weaponBonusOneNameLabel.gameObject.SetActive(false);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Two!= 0)
					{
						weaponBonusTwoNameLabel.gameObject.SetActive(false);
						weaponBonusTwoStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteTwo.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Three!= 0)
					{
						weaponBonusThreeNameLabel.gameObject.SetActive(false);
						weaponBonusThreeStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteThree.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Four!= 0)
					{
						weaponBonusFourNameLabel.gameObject.SetActive(false);
						weaponBonusFourStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteFour.gameObject.SetActive(true);
					}
				}
			}
			else if(gemstoneSlotMaxCount ==5)
			{
				// 보너스 부분 UI 세팅.
				if(weaponContainer != null)
				{
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_One != 0)	
					{
						weaponBonusOneNameLabel.gameObject.SetActive(false);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Two!= 0)
					{
						weaponBonusTwoNameLabel.gameObject.SetActive(false);
						weaponBonusTwoStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteTwo.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Three!= 0)
					{
						weaponBonusThreeNameLabel.gameObject.SetActive(false);
						weaponBonusThreeStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteThree.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Four!= 0)
					{
						weaponBonusFourNameLabel.gameObject.SetActive(false);
						weaponBonusFourStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteFour.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Five != 0)
					{
						weaponBonusFiveNameLabel.gameObject.SetActive(false);
						weaponBonusFiveStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteFive.gameObject.SetActive(true);
					}
				}
			}
			else if(gemstoneSlotMaxCount ==6)
			{
				// 보너스 부분 UI 세팅.
				if(weaponContainer != null)
				{
					// A count of 6 tests all six sockets. This is the only count that can reach
					// the sixth weapon row and arrow.
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_One != 0)	
					{
						weaponBonusOneNameLabel.gameObject.SetActive(false);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteOne.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Two!= 0)
					{
						weaponBonusTwoNameLabel.gameObject.SetActive(false);
						weaponBonusTwoStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteTwo.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Three!= 0)
					{
						weaponBonusThreeNameLabel.gameObject.SetActive(false);
						weaponBonusThreeStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteThree.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Four!= 0)
					{
						weaponBonusFourNameLabel.gameObject.SetActive(false);
						weaponBonusFourStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteFour.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Five != 0)
					{
						weaponBonusFiveNameLabel.gameObject.SetActive(false);
						weaponBonusFiveStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteFive.gameObject.SetActive(true);
					}
					if(activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbID_Six != 0)
					{
						weaponBonusSixNameLabel.gameObject.SetActive(false);
						weaponBonusSixStatLabel.gameObject.SetActive(true);
						advanceArrowSpriteSix.gameObject.SetActive(true);
					}
				}
			}
			
			itemNameLabel.text = inventoryPanel.TranslateItemName(weaponItemData.itemName);
			
			// Background sprite from the grade name, loaded from the same inner background bundle
			// and version as the armor branch.
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://cdn.game-assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, backgroundColorFromItemGrade );
			itemCategorySprite.color = Color.white;

			itemSprite.enabled = true;
			// Weapon art comes from one weapon bundle keyed by item name, with no split by
			// character as the armor sprites have.
			itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.game-assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, weaponItemData.itemName);
			itemSprite.color = Color.white;
			
			
			// Same star activation as armor. The star list must hold at least as many objects as
			// the grade's star count.
			for(int i=0;i<itemGradeSpriteSize;i++)
			{				
				itemGradeSpriteList[i].gameObject.SetActive(true);
			}
			
			// Required level label in the same "Lvl. N" form as armor.
			requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + weaponItemData.requiredLevel.ToString();
			
			if(weaponItemData.itemUpgradeLevel > 0)
			{
				upgradeLevelLabel.text = "+"  + weaponItemData.itemUpgradeLevel;
			}
			
			// An equipped weapon shows the equipped label and hides cancel. Any other status
			// leaves both labels unchanged.
			if(weaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
			{
				equippedLabel.gameObject.SetActive(true);
				cancelLabel.gameObject.SetActive(false);
			}
						
			if(weaponContainer != null)
			{
				weaponContainer.gameObject.SetActive(true);		 
				// Shows the attack range as minimum, a dash and maximum, for example 10 and 15
				// give "10-15".
				weaponAttackMinValueLabel.text = weaponItemData.attackMinValue.ToString() + "-" + weaponItemData.attackMaxValue.ToString();
				// The six weapon bonus stats use the same arithmetic and F2 formatting as the
				// armor rows. All six are written even when their rows stay hidden.
				if(activeScreen != null)
				{
					weaponBonusOneStatLabel.text = ( activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_One +  (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_One * 100f + addValue)).ToString("F2") + "%";
					weaponBonusTwoStatLabel.text = (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Two +  (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Two * 100f + addValue)).ToString("F2") + "%";
					weaponBonusThreeStatLabel.text = (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Three +  (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Three * 100f + addValue)).ToString("F2") + "%";
					weaponBonusFourStatLabel.text = (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Four +  (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Four * 100f + addValue)).ToString("F2") + "%";
					weaponBonusFiveStatLabel.text = (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Five +  (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Five * 100f + addValue)).ToString("F2") + "%";
					weaponBonusSixStatLabel.text = (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Six +  (activeScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Six * 100f + addValue)).ToString("F2") + "%";
				}
			}
		}
		else if(itemData != null)
		{
			// Plain items ignore the advance screen completely. They get no advance arrows, no
			// socket rows, no name label, no level labels and no equipped handling, only grade
			// art, the item sprite and a count.
			if(itemData.itemGrade == Item.ItemGrade.ONESTAR)
			{
				itemGradeSpriteSize = 1;
				backgroundColorFromItemGrade = "NORMAL";
			}
			else if(itemData.itemGrade == Item.ItemGrade.TWOSTAR)
			{
				itemGradeSpriteSize = 2;
				backgroundColorFromItemGrade = "ENHANCED";
			}
			else if(itemData.itemGrade == Item.ItemGrade.THREESTAR)
			{
				itemGradeSpriteSize = 3;
				backgroundColorFromItemGrade = "MAGICAL";
			}
			else if(itemData.itemGrade == Item.ItemGrade.FOURSTAR)
			{
				itemGradeSpriteSize = 4;
				backgroundColorFromItemGrade = "RARE";
			}
			else if(itemData.itemGrade == Item.ItemGrade.FIVESTAR)
			{
				itemGradeSpriteSize = 5;
				backgroundColorFromItemGrade = "EPIC";
			}
			else if(itemData.itemGrade == Item.ItemGrade.SIXSTAR)
			{
				itemGradeSpriteSize = 6;
				backgroundColorFromItemGrade = "LEGENDARY";
			}

			
			// Background chosen from the grade name, in the same way as for armor and weapons.
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://cdn.game-assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, backgroundColorFromItemGrade );
			itemCategorySprite.color = Color.white;
			
			itemSprite.enabled = true;
			// Item art comes from the item bundle, keyed by item name, with its own bundle
			// version.
			itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.game-assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, itemData.itemName);
			itemSprite.color = Color.white;
			
			// A count of 3 shows "3". A zero or negative count leaves the count label's existing
			// text.
			if(itemData.itemCount > 0)
			{
				itemCountLabel.text = itemData.itemCount.ToString();
			}			
		}
	}
	#endregion
}
