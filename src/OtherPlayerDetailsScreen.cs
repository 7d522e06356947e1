/*
 * Fills a stats panel for another player. It reads the static fields of OtherPlayerGameStatsInfo
 * and the other player's weapon slot in EquipmentDataHandlerVer2, and derives some values through
 * GameFormulas. Show opens the panel over the active EquipmentPanel screen, raises the panel's
 * drawing order and rebinds that screen's details button to close this panel before writing the
 * labels. OnBackButton hides the panel and restores the button's original handler, so the two
 * methods work as a pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherPlayerDetailsScreen : ActiveScreen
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
	private Text CritDmgValue;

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
	private Text rturnDmgValue;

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

	public void OnCloseButtonClick()
	{
		this.OnBack();
	}

	public void InitializeValues()
	{
		this.hpValue.text = string.Empty + OtherPlayerGameStatsInfo.otherPlayerMaxHp;
		// The green bracketed bonus is skill HP plus the HP bonus fraction of the formula HP for
		// level and vitality, rounded. For example, 50 + 0.1 × 1000 gives "(150)". Mathf.Round
		// sends exact halves to the even integer.
		this.hpAddedValue.text = "(" + (int)Mathf.Round(OtherPlayerGameStatsInfo.otherPlayerSkillAdditionalHP + OtherPlayerGameStatsInfo.otherPlayerHpBonus * GameFormulas.Instance.PlayerHP(OtherPlayerGameStatsInfo.otherPlayerLevel, OtherPlayerGameStatsInfo.otherPlayerVitality, 0f)) + ")";
		this.hpAddedValue.color = Color.green;
		// Regen is flat skill regen plus a fraction of max HP, rounded. For example, 0 + 0.02 ×
		// 1500 shows "30/" followed by the localized interval text.
		this.hpRegenValue.text = string.Empty + (int)Mathf.Round(OtherPlayerGameStatsInfo.otherPlayerSkillAdditionalHPRegen + OtherPlayerGameStatsInfo.otherPlayerHpRegenBonus * (float)OtherPlayerGameStatsInfo.otherPlayerMaxHp) + "/" + Localization.Localize("3s");
		this.bonusGoldDropValue.text = "+" + OtherPlayerGameStatsInfo.otherPlayerGoldDropBonus * 100f + "%";
		this.mpValue.text = string.Empty + OtherPlayerGameStatsInfo.otherPlayerMaxMp;
		// The MP bonus scales only the formula MP for level and intelligence and adds no flat
		// skill term, so 0.2 × 400 gives "(80)".
		this.mpAddedValue.text = "(" + (int)Mathf.Round(GameFormulas.Instance.PlayerMP(OtherPlayerGameStatsInfo.otherPlayerLevel, OtherPlayerGameStatsInfo.otherPlayerIntelligence, 0f) * OtherPlayerGameStatsInfo.otherPlayerMpBonus) + ")";
		this.mpAddedValue.color = Color.green;
		this.mpRegenValue.text = string.Empty + (int)Mathf.Round(OtherPlayerGameStatsInfo.otherPlayerMpRegenBonus * (float)OtherPlayerGameStatsInfo.otherPlayerMaxMp) + "/" + Localization.Localize("3s");
		// The 0.## pattern drops trailing zeros, so 0.125 shows "+12.5%" and 0.1 shows "+10%".
		this.bonusExpValue.text = "+" + string.Format("{0:0.##}", OtherPlayerGameStatsInfo.otherPlayerExpBonus * 100f) + '%';
		this.atkValue.text = string.Empty + OtherPlayerGameStatsInfo.otherPlayerAttackMin + " - " + OtherPlayerGameStatsInfo.otherPlayerAttackMax;
		// Adds the weapon's base attack, the skill attack truncated toward zero by the int cast,
		// and the gemstone attack, with the same two bonuses added to both ends. A 20–30 weapon
		// with 5.7 skill attack and 4 gemstone attack gives "(29 - 39)".
		this.atkAddedValue.text = string.Concat(new string[]
		{
			"(",
			(EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.attackMinValue + (int)OtherPlayerGameStatsInfo.otherPlayerSkillAdditionalAttack + GameFormulas.Instance.WeaponGemstoneBonusAttack(EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData, 0)).ToString(),
			" - ",
			(EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.attackMaxValue + (int)OtherPlayerGameStatsInfo.otherPlayerSkillAdditionalAttack + GameFormulas.Instance.WeaponGemstoneBonusAttack(EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData, 0)).ToString(),
			")"
		});
		this.atkAddedValue.color = Color.green;
		this.inValue.text = string.Empty + OtherPlayerGameStatsInfo.otherPlayerIntelligence;
		// Critical damage is a multiplier, so 1.5 shows as "1.5x".
		this.CritDmgValue.text = string.Format("{0:0.##}", OtherPlayerGameStatsInfo.otherPlayerCriticalDamage) + 'x';
		this.skillBonusDmgValue.text = string.Format("{0:0.##}", OtherPlayerGameStatsInfo.otherPlayerSkillDamageBonus * 100f) + '%';
		this.strValue.text = string.Empty + OtherPlayerGameStatsInfo.otherPlayerStrength;
		this.atkSpdValue.text = string.Empty + OtherPlayerGameStatsInfo.otherPlayerAttackSpeed;
		// Crit rate is derived from dexterity and the weapon's own crit rate rather than read as a
		// stored stat.
		this.critRateValue.text = string.Format("{0:0.##}", GameFormulas.Instance.PlayerCritRate(OtherPlayerGameStatsInfo.otherPlayerDexterity, EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.critRate) * 100f) + '%';
		this.hitRateValue.text = string.Format("{0:0.##}", OtherPlayerGameStatsInfo.otherPlayerHitRate * 100f) + '%';
		this.defValue.text = string.Empty + OtherPlayerGameStatsInfo.otherPlayerDefense;
		this.dodgeRate.text = string.Format("{0:0.##}", OtherPlayerGameStatsInfo.otherPlayerDodge * 100f) + '%';
		this.rturnDmgValue.text = string.Empty + OtherPlayerGameStatsInfo.otherPlayerReturnDamage * 100f + "%";
		this.vitValue.text = string.Empty + OtherPlayerGameStatsInfo.otherPlayerVitality;
		this.armorPtsValue.text = string.Empty + OtherPlayerGameStatsInfo.otherPlayerArmorPoints;
		this.poisonValue.text = string.Format("{0:0.##}", OtherPlayerGameStatsInfo.otherPlayerPoisonBonus * 100f) + '%';
		this.freezeValue.text = string.Format("{0:0.##}", OtherPlayerGameStatsInfo.otherPlayerFreezeBonus * 100f) + '%';
		this.stunValue.text = string.Format("{0:0.##}", OtherPlayerGameStatsInfo.otherPlayerStunBonus * 100f) + '%';
	}

	public override void Show()
	{
		base.Show();
		// The cast result is used without a null check, so an EquipmentScreen must be active under
		// the name EquipmentPanel when this runs.
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		equipmentScreen.GetComponent<CanvasGroup>().interactable = true;
		// A Canvas with overrideSorting and order 2 makes the first child draw above content with
		// a lower sorting order.
		base.transform.GetChild(0).gameObject.AddComponent<Canvas>();
		base.transform.GetChild(0).gameObject.GetComponent<Canvas>().overrideSorting = true;
		base.transform.GetChild(0).gameObject.GetComponent<Canvas>().sortingOrder = 2;
		// RemoveAllListeners clears only the listeners added from code. The button is then bound
		// to OnBackButton, so pressing it again closes this panel.
		equipmentScreen.DetailsButton.onClick.RemoveAllListeners();
		equipmentScreen.DetailsButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBackButton));
		this.InitializeValues();
	}

	public void OnBackButton()
	{
		// Hides this panel first, then rebinds the button to the equipment screen's details
		// handler, undoing the rebinding made in Show.
		UIScreenManager.Instance.ForceHide("OtherPlayerDetailsPanel");
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		equipmentScreen.DetailsButton.onClick.RemoveAllListeners();
		equipmentScreen.DetailsButton.onClick.AddListener(new UnityEngine.Events.UnityAction(equipmentScreen.OnDetailsButtonClick));
	}
}
