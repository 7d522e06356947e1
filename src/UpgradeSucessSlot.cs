/*
 * Holds references to the UI pieces of one upgrade-result slot: category and item images, grade
 * icons, level labels, and separate weapon and armor stat labels with arrow images. The private
 * serialized fields are exposed through plain get/set properties. ResetValues hides the grade
 * icons so the slot can be refilled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeSucessSlot : MonoBehaviour {

	[SerializeField] Image itemCategorySprite;
	[SerializeField] Image itemSprite;
	/// <summary>
	/// Grade icon images; ResetValues hides the first six, so the list needs at least six entries.
	/// </summary>
	[SerializeField] List<Image> itemGradeSpriteList;
	[SerializeField] Text requiredLevelLabel;
	[SerializeField] Text upgradeLevelLabel;

	/**
	 * Advance Stat Conatainers
	 */
	[Space(10)]
	[Header("ADVANCE WEAPON SLOT STATS")]
	public GridLayoutGroup weaponContainer;
	/// <summary>
	/// Weapon and armor labels are public fields set directly, unlike the wrapped fields above.
	/// </summary>
	public Text weaponAttackMinValueLabel;
	public Text weaponAttackMaxValueLabel;
	public Text weaponBonusOneNameLabel ;
	public Text weaponBonusOneStatLabel;
	public Text weaponBonusTwoNameLabel ;
	public Text weaponBonusTwoStatLabel;
	public Text weaponBonusThreeNameLabel ;
	public Text weaponBonusThreeStatLabel;
	public Text weaponBonusFourNameLabel ;
	public Text weaponBonusFourStatLabel;
	public Text weaponBonusFiveNameLabel ;
	public Text weaponBonusFiveStatLabel;
	public Text weaponBonusSixNameLabel ;
	public Text weaponBonusSixStatLabel;

	[Space(10)]
	[Header("ADVANCE ARMOR SLOT STATS")]
	public GridLayoutGroup armorContainer;
	public Text armorDefValueLabel;
	public Text armorBonusOneNameLabel ;
	public Text armorBonusOneStatLabel;
	public Text armorBonusTwoNameLabel ;
	public Text armorBonusTwoStatLabel;
	public Text armorBonusThreeNameLabel ;
	public Text armorBonusThreeStatLabel;
	public Text armorBonusFourNameLabel ;
	public Text armorBonusFourStatLabel;
	public Text armorBonusFiveNameLabel ;
	public Text armorBonusFiveStatLabel;
	public Text armorBonusSixNameLabel ;
	public Text armorBonusSixStatLabel;
	
	public Image advanceArrowSpriteZero;
	public Image advanceArrowSpriteOne;
	public Image advanceArrowSpriteTwo;
	public Image advanceArrowSpriteThree;
	public Image advanceArrowSpriteFour;
	public Image advanceArrowSpriteFive;
	public Image advanceArrowSpriteSix;

	/// <summary>
	/// Setters only replace the stored reference; they do not change what is shown on screen.
	/// </summary>
	public Image ItemCategorySprite {
		get {
			return itemCategorySprite;
		}
		set {
			itemCategorySprite = value;
		}
	}

	public Image ItemSprite {
		get {
			return itemSprite;
		}
		set {
			itemSprite = value;
		}
	}

	public List<Image> ItemGradeSpriteList {
		get {
			return itemGradeSpriteList;
		}
		set {
			itemGradeSpriteList = value;
		}
	}

	public Text RequiredLevelLabel {
		get {
			return requiredLevelLabel;
		}
		set {
			requiredLevelLabel = value;
		}
	}

	public Text UpgradeLevelLabel {
		get {
			return upgradeLevelLabel;
		}
		set {
			upgradeLevelLabel = value;
		}
	}

	public void ResetValues(){
		// Fixed count of six: a shorter list throws ArgumentOutOfRangeException, and entries past
		// index 5 stay as they were.
		for(int i =0; i < 6; i++){
			itemGradeSpriteList[i].gameObject.SetActive (false);
		}
	}

}
