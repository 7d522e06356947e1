/*
 * Fills a panel of text fields with the player's current stats, formatting each as a whole number,
 * a percentage with up to two decimals, or a multiplier. Show hands the equipment screen's Details
 * button to this panel and then fills the values. OnCloseButtonClick hides the panel and gives the
 * button its own handler back, so the two calls must come in pairs. InitializeValues reads only
 * GameInformation, GameFormulas and the weapon slot, and it can run again at any time to refresh
 * the text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's own stats, opened from the equipment panel's Details button. The values come from
/// GameInformation and the equipped weapon; screens that change equipment call InitializeValues
/// again while it is open.
/// </summary>
public class PlayerDetailsScreen : ActiveScreen
{
	[Space(10f)]
	[Header("PLAYER INFORMATION ROW ONE")]
	[SerializeField]
	private Text hpValue;

	[SerializeField]
	private Text hpAddedValue;

	[SerializeField]
	private Text hpRegenValue;

	[SerializeField]
	private Text bonusGoldDropValue;

	[SerializeField]
	private Text mpValue;

	[SerializeField]
	private Text mpAddedValue;

	[SerializeField]
	private Text mpRegenValue;

	[SerializeField]
	private Text bonusExpValue;

	[Space(10f)]
	[Header("PLAYER INFORMATION ROW TWO")]
	[SerializeField]
	private Text atkValue;

	[SerializeField]
	private Text atkAddedValue;

	[SerializeField]
	private Text inValue;

	[SerializeField]
	private Text critDmgValue;

	[SerializeField]
	private Text skillBonusDmgValue;

	[SerializeField]
	private Text strValue;

	[SerializeField]
	private Text atkSpdValue;

	[SerializeField]
	private Text critRateValue;

	[SerializeField]
	private Text hitRateValue;

	[Space(10f)]
	[Header("PLAYER INFORMATION ROW THREE")]
	[SerializeField]
	private Text defValue;

	[SerializeField]
	private Text dodgeRate;

	[SerializeField]
	private Text returnDmgValue;

	[SerializeField]
	private Text vitValue;

	[SerializeField]
	private Text armorPtsValue;

	[Space(10f)]
	[Header("PLAYER INFORMATION ROW FOUR")]
	[SerializeField]
	private Text poisonValue;

	[SerializeField]
	private Text freezeValue;

	[SerializeField]
	private Text stunValue;

	public override void Show()
	{
		base.Show();

		// While this panel is open the Details button closes it; OnCloseButtonClick gives the
		// button back to the equipment screen.
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		if (equipmentScreen != null)
		{
			// Clearing the listeners first leaves the close handler as the only one, so the
			// button's own handler does not also run on the same click.
			equipmentScreen.DetailsButton.onClick.RemoveAllListeners();
			equipmentScreen.DetailsButton.onClick.AddListener(OnCloseButtonClick);
		}

		InitializeValues();
	}

	public void OnCloseButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		UIScreenManager.Instance.ForceHide("PlayerDetailsPanel");

		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		if (equipmentScreen != null)
		{
			// Without this reset, the Details button would keep calling the close handler after
			// the panel is hidden.
			equipmentScreen.DetailsButton.onClick.RemoveAllListeners();
			equipmentScreen.DetailsButton.onClick.AddListener(equipmentScreen.OnDetailsButtonClick);
		}
	}

	/// <summary>
	/// The bracketed green values are the bonus parts, laid out as on the other player's detail
	/// screen.
	/// </summary>
	public void InitializeValues()
	{
		hpValue.text = string.Empty + GameInformation.MaxHp;
		// The bonus is the flat skill HP plus HpBonus times the base HP formula. For example, with
		// SkillAdditionalHP 50, HpBonus 0.1 and a base of 400, the result is 50 + 40 = 90, shown
		// as "(90)".
		hpAddedValue.text = "(" + (int)Mathf.Round(GameInformation.SkillAdditionalHP + GameInformation.HpBonus * GameFormulas.Instance.PlayerHP(GameInformation.PlayerLevel, GameInformation.Vitality, 0f)) + ")";
		hpAddedValue.color = Color.green;
		// Regen is the flat skill regen plus an HpRegenBonus share of MaxHp. For example, 5 + 0.02
		// × 1000 gives "25/" followed by the localized interval label.
		hpRegenValue.text = string.Empty + (int)Mathf.Round(GameInformation.SkillAdditionalHPRegen + GameInformation.HpRegenBonus * GameInformation.MaxHp) + "/" + Localization.Localize("3s");
		// The format "{0:0.##}" drops trailing zeros, so 0.15 becomes "+15%" and 0.1234 becomes
		// "+12.34%".
		bonusGoldDropValue.text = "+" + string.Format("{0:0.##}", GameInformation.GoldDropBonus * 100f) + "%";
		mpValue.text = string.Empty + GameInformation.MaxMp;
		// Unlike HP, the MP bonus has no flat skill part, only MpBonus times the base MP formula.
		mpAddedValue.text = "(" + (int)Mathf.Round(GameFormulas.Instance.PlayerMP(GameInformation.PlayerLevel, GameInformation.Intelligence, 0f) * GameInformation.MpBonus) + ")";
		mpAddedValue.color = Color.green;
		mpRegenValue.text = string.Empty + (int)Mathf.Round(GameInformation.MpRegenBonus * GameInformation.MaxMp) + "/" + Localization.Localize("3s");
		bonusExpValue.text = "+" + string.Format("{0:0.##}", GameInformation.ExpBonus * 100f) + "%";

		atkValue.text = string.Empty + GameInformation.AttackMin + " - " + GameInformation.AttackMax;

		// An empty slot leaves weapon null, so the attack and crit rows fall back to values that
		// use no weapon.
		WeaponItem weapon = EquipmentDataHandlerVer2.Instance.WeaponSlot != null ? EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData : null;
		float weaponCritRate = 0f;
		if (weapon != null)
		{
			int gemstoneAttack = GameFormulas.Instance.WeaponGemstoneBonusAttack(weapon, 0);
			// Skill and gemstone attack are added to both ends of the weapon's range. For example,
			// a 10–20 weapon with skill 5 and gemstone 3 shows "(18 - 28)". SkillAdditionalAttack
			// is truncated by the int cast, not rounded.
			atkAddedValue.text = "(" + (weapon.attackMinValue + (int)GameInformation.SkillAdditionalAttack + gemstoneAttack) + " - " + (weapon.attackMaxValue + (int)GameInformation.SkillAdditionalAttack + gemstoneAttack) + ")";
			weaponCritRate = weapon.critRate;
		}
		else
		{
			// With no weapon, only the skill attack is shown, as a single number instead of a
			// range.
			atkAddedValue.text = "(" + (int)GameInformation.SkillAdditionalAttack + ")";
		}
		atkAddedValue.color = Color.green;

		inValue.text = string.Empty + GameInformation.Intelligence;
		critDmgValue.text = string.Format("{0:0.##}", GameInformation.CriticalDamage) + "x";
		skillBonusDmgValue.text = string.Format("{0:0.##}", GameInformation.SkillDamageBonus * 100f) + "%";
		strValue.text = string.Empty + GameInformation.Strength;
		atkSpdValue.text = string.Empty + GameInformation.PlayerAttackSpeed;
		// Crit rate is worked out here from Dexterity and the weapon's crit rate, which is 0 when
		// no weapon is equipped.
		critRateValue.text = string.Format("{0:0.##}", GameFormulas.Instance.PlayerCritRate(GameInformation.Dexterity, weaponCritRate) * 100f) + "%";
		hitRateValue.text = string.Format("{0:0.##}", GameInformation.HitRate * 100f) + "%";

		defValue.text = string.Empty + GameInformation.Defense;
		dodgeRate.text = string.Format("{0:0.##}", GameInformation.Dodge * 100f) + "%";
		returnDmgValue.text = string.Format("{0:0.##}", GameInformation.ReturnDamage * 100f) + "%";
		vitValue.text = string.Empty + GameInformation.Vitality;
		armorPtsValue.text = string.Empty + GameInformation.ArmorPoints;

		poisonValue.text = string.Format("{0:0.##}", GameInformation.PoisonBonus * 100f) + "%";
		freezeValue.text = string.Format("{0:0.##}", GameInformation.FreezeBonus * 100f) + "%";
		stunValue.text = string.Format("{0:0.##}", GameInformation.StunBonus * 100f) + "%";
	}
}
