/*
 * Holds another player's stats in static properties, so every instance and any other code share
 * one set of values. AdditionalBonuses and ReductionBonuses move bonus totals up or down by a text
 * key, and AddGemstoneBonus and SubtractGemstoneBonus do the same by a gem type id. Calling the
 * matching remove method with the same arguments returns a total to where it was. UpdateStatsInfo
 * then derives the final stats from the base values and bonus totals through GameFormulas, and
 * from the gear in EquipmentDataHandlerVer2's Other slots. Bonuses must therefore be applied
 * before it is called if they are to show in the results.
 */
using UnityEngine;

public class OtherPlayerGameStatsInfo : MonoBehaviour {

	/// <summary>
	/// 플레이어 인포를 그려보#자.
	/// </summary>

	public static int otherPlayerLevel = 0;

	/// <summary>
	/// Raised and lowered by the "DEF" key, and passed together with strength to the base defense
	/// formula.
	/// </summary>
	public static float otherPlayerDefenseBonus{ get; set; }

	/// <summary>
	/// Refilled to max HP by UpdateStatsInfo, except when that method is called with isLevelUp
	/// true.
	/// </summary>
	public static float otherPlayerCurHp{ get; set; }

	public static float otherPlayerMaxHp{ get; set; }

	public static float otherPlayerHpBonus{ get; set; }

	/// <summary>
	/// Reset to max MP on every UpdateStatsInfo call, whether or not it is a level-up.
	/// </summary>
	public static float otherPlayerCurMp{ get; set; }

	public static float otherPlayerMaxMp{ get; set; }

	public static float otherPlayerMpBonus{ get; set; }

	public static int otherPlayerBonusWeapon{ get; set; }

	public static int otherPlayerVitality{ get; set; }

	public static int otherPlayerIntelligence{ get; set; }

	public static float otherPlayerAgility{ get; set; }

	public static int otherPlayerDexterity{ get; set; }

	/// <summary>
	/// Dodge is changed directly by gem type 10 and is not recomputed by UpdateStatsInfo, so gem
	/// changes to it persist across updates.
	/// </summary>
	public static float otherPlayerDodge{ get; set; }

	public static int otherPlayerCritical{ get; set; }

	public static float otherPlayerCriticalDamage{ get; set; }

	public static int otherPlayerStrength{ get; set; }

	/// <summary>
	/// Base values are the inputs that the GameFormulas stat methods combine with the matching
	/// bonus totals below.
	/// </summary>
	public static int otherPlayerBaseVitality{ get; set; }

	public static int otherPlayerBaseIntelligence{ get; set; }

	public static float otherPlayerBaseAgility{ get; set; }

	public static int otherPlayerBaseDexterity{ get; set; }

	public static int otherPlayerBaseDodge{ get; set; }

	public static int otherPlayerBaseCriticalRate{ get; set; }

	public static float otherPlayerBaseCriticalDamage{ get; set; }

	public static int otherPlayerBaseStrength{ get; set; }

	/// <summary>
	/// Bonus totals accumulate from both key-based bonuses and gems. UpdateStatsInfo reads them but
	/// never resets them, so every add needs a matching subtract when its source is removed.
	/// </summary>
	public static int otherPlayerVitalityBonus{ get; set; }

	public static int otherPlayerIntelligenceBonus{ get; set; }

	public static float otherPlayerAgilityBonus{ get; set; }

	public static int otherPlayerDexterityBonus{ get; set; }

	public static float otherPlayerDodgeBonus{ get; set; }

	public static float otherPlayerCriticalRateBonus{ get; set; }

	public static float otherPlayerCriticalDamageBonus{ get; set; }

	public static int otherPlayerStrengthBonus{ get; set; }

	public static float otherPlayerHpRegenBonus{ get; set; }

	public static float otherPlayerMpRegenBonus{ get; set; }

	public static float otherPlayerGoldDropBonus{ get; set; }

	public static float otherPlayerExpBonus{ get; set; }

	public static float otherPlayerSkillDamageBonus{ get; set; }

	/*, 팔시온 레이크, 언리얼크라운을 위한 변수 추가 공격속도 */
	public static float otherPlayerAttackSpeed{ get; set; }
	/*, 팔시온 레이크, 언리얼크라운을 위한 변수 추가 되돌려주기 반사*/
	public static float otherPlayerReturnDamage{ get; set; }
	/*, 팔시온 레이크, 언리얼크라운을 위한 변수 추가 방어구방어력*/
	public static float otherPlayerArmorPoints{ get; set; }
	/*, 팔시온 레이크, 언리얼크라운을 위한 변수 추가 독피확률*/
	public static float otherPlayerPoisonBonus{ get; set; }
	/*, 팔시온 레이크, 언리얼크라운을 위한 변수 추가 빙결확률*/
	public static float otherPlayerFreezeBonus{ get; set; }
	/*, 팔시온 레이크, 언리얼크라운을 위한 변수 추가 기절확률*/
	public static float otherPlayerStunBonus{ get; set; }
	/*2016.06.21 추가 명중 추가*/
	public static float otherPlayerHitRate{ get; set; }

	/*2016.06.22 추가 추가 공격력*/
	public static float otherPlayerAdditionalDamage { get; set; }

	/*2016.06.22 추가 물리 저항력*/
	public static float otherPlayerPlayerDefensePercentageBonus { get; set; }

	/*2016.06.28 추가 스킬 추가 HP */
	public static float otherPlayerSkillAdditionalHP{ get; set; }

	//최소 공격력
	public static int otherPlayerAttackMin{ get; set; }

	//최대 공격력
	public static int otherPlayerAttackMax{ get; set; }

	/// <summary>
	/// Skill attack is truncated to an int before it is added to both attack bounds; for example,
	/// 12.9 adds 12.
	/// </summary>
	public static float otherPlayerSkillAdditionalAttack { get; set; }

	/*2016.06.22 추가 스킬 추가 HPRegen */
	public static float otherPlayerSkillAdditionalHPRegen { get; set; }

	/*2016.07.07 스킬 추가 방어력 */
	public static float otherPlayerSkillAdditionalDefense { get; set; }

	//총 방어력
	public static int otherPlayerDefense{ get; set; }

	public static string otherPlayerClassRank{ get; set; }

	/*2016.07.27 방어력 추가*/
	private void AccessoryDEF(AccessoryItem item, ref float value){
		for(int i = 0; i < item.SubOptions.Length; i++){
			if(item.SubOptions[i].OptionKinds == AccessoryItem.ItemOptions.DEF){
				value += item.SubOptions[i].Value;
			}
		}
	}

	/*2016.08.05 보석 추가*/
	public void AdditionalBonuses(string nameBonus, float valueBonus){
		// A null or empty name, or a value of zero or less, is ignored. A negative value therefore
		// cannot be used to subtract here; ReductionBonuses does that.
		if(string.IsNullOrEmpty(nameBonus) || valueBonus <= 0)
			return;
		
		// Each key moves one total, and a name matching no key is ignored. Integer stats take the
		// value truncated: "VIT" with 2.7 adds 2, and ReductionBonuses with 2.7 takes 2 back off,
		// so the pair balances.
		if(nameBonus == "ADD_DMG")
			otherPlayerAdditionalDamage += valueBonus;
		else if(nameBonus == "CRIT_DMG")
			otherPlayerCriticalDamageBonus += valueBonus;
		else if(nameBonus == "CRIT_RATE")
			otherPlayerCriticalRateBonus += valueBonus;
		else if(nameBonus == "HP")
			otherPlayerHpBonus += valueBonus;
		else if(nameBonus == "MP")
			otherPlayerMpBonus += valueBonus;
		else if(nameBonus == "VIT")
			otherPlayerVitalityBonus += (int)valueBonus;
		else if(nameBonus == "INT")
			otherPlayerIntelligenceBonus += (int)valueBonus;
		else if(nameBonus == "STR")
			otherPlayerStrengthBonus += (int)valueBonus;
		else if(nameBonus == "DEX")
			otherPlayerDexterityBonus += (int)valueBonus;
		else if(nameBonus == "AGI")
			otherPlayerAgilityBonus += (int)valueBonus;
		else if (nameBonus == "RED_DMG")
			otherPlayerPlayerDefensePercentageBonus += valueBonus;
		else if (nameBonus == "DEF") //20160727 구슬 방어력 추가
			otherPlayerDefenseBonus += valueBonus;
	}

	/*2016.08.09 추가 보너스 뺴기*/
	public void ReductionBonuses(string nameBonus, float valueBonus){
		// Uses the same guard and key table as AdditionalBonuses, but subtracts. Calling it with
		// the name and value that were added restores the totals.
		if(string.IsNullOrEmpty(nameBonus) || valueBonus <= 0)
			return;
		
		if(nameBonus == "ADD_DMG")
			otherPlayerAdditionalDamage -= valueBonus;
		else if(nameBonus == "CRIT_DMG")
			otherPlayerCriticalDamageBonus -= valueBonus;
		else if(nameBonus == "CRIT_RATE")
			otherPlayerCriticalRateBonus -= valueBonus;
		else if(nameBonus == "HP")
			otherPlayerHpBonus -= valueBonus;
		else if(nameBonus == "MP")
			otherPlayerMpBonus -= valueBonus;
		else if(nameBonus == "VIT")
			otherPlayerVitalityBonus -= (int)valueBonus;
		else if(nameBonus == "INT")
			otherPlayerIntelligenceBonus -= (int)valueBonus;
		else if(nameBonus == "STR")
			otherPlayerStrengthBonus -= (int)valueBonus;
		else if(nameBonus == "DEX")
			otherPlayerDexterityBonus -= (int)valueBonus;
		else if(nameBonus == "AGI")
			otherPlayerAgilityBonus -= (int)valueBonus;
		else if(nameBonus == "RED_DMG")
			otherPlayerPlayerDefensePercentageBonus -= valueBonus;
		else if (nameBonus == "DEF") //20160727 구슬 방어력 추가
			otherPlayerDefenseBonus -= valueBonus;
	}

	/*2016.06.20 장착 보석 추가관련 */
	public void AddGemstoneBonus( int bonusTypeID, float bonusValue){
		// Type id 0, any id that matches no branch and any value of zero or less are ignored.
		if(bonusTypeID == 0 || bonusValue <= 0)
			return;
		
		/*힘보석*/
		if(bonusTypeID == 1){
		}
		/*명중보석*/
		else if(bonusTypeID == 2){
			otherPlayerHitRate += bonusValue;
		}
		/*공격력보석*/
		else if(bonusTypeID == 3){
		}
		/*치명타 대미지보석*/
		else if(bonusTypeID == 4){
			// Gem type 4 adds to the same total as the "CRIT_DMG" key; type 11 does the same with
			// "MP", and type 15 with "HP". Gems and keys therefore sum into one value.
			otherPlayerCriticalDamageBonus += bonusValue;
		}
		/*스킬 피해량 보석*/
		else if(bonusTypeID == 5){
			otherPlayerSkillDamageBonus += bonusValue;
		}
		/*기절 확률 보석*/
		else if(bonusTypeID == 6){
			otherPlayerStunBonus += bonusValue;
		}
		/*빙결 확률 보석*/
		else if(bonusTypeID == 7){
			otherPlayerFreezeBonus += bonusValue;
		}
		/*독 확률 보석*/
		else if(bonusTypeID == 8){
			otherPlayerPoisonBonus += bonusValue;
		}		
		/*체력 보석*/
		else if(bonusTypeID == 9){
		}
		/*회피율 보석*/
		else if(bonusTypeID == 10){
			otherPlayerDodge += bonusValue;
		}
		/*기본 마나 보석*/
		else if(bonusTypeID == 11){
			otherPlayerMpBonus += bonusValue;
		}
		/*마나 회복 보석*/
		else if( bonusTypeID == 12 ){
			otherPlayerMpRegenBonus += bonusValue;
		}
		/*돈 보상 증가 보석*/
		else if(bonusTypeID == 13){
			otherPlayerGoldDropBonus += bonusValue;
		}
		/*경험치 보상 증가 보석*/
		else if(bonusTypeID == 14){
			otherPlayerExpBonus += bonusValue;
		}
		/*기초 체력 보석*/
		else if(bonusTypeID == 15){
			otherPlayerHpBonus += bonusValue;
		}
		/*체력회복 보석*/
		else if(bonusTypeID == 16){
			otherPlayerHpRegenBonus += bonusValue;
		}
		/*반사 데미지 보석*/
		else if(bonusTypeID == 17){
			otherPlayerReturnDamage += bonusValue;
		}
	}

	/// <summary>
	/// Mirrors AddGemstoneBonus with the same guard and id table. Removing a gem with its type and
	/// value undoes its addition.
	/// </summary>
	public void SubtractGemstoneBonus( int bonusTypeID, float bonusValue){
		if(bonusTypeID == 0 || bonusValue <= 0)
			return;

		/*힘보석*/
		if (bonusTypeID == 1) {
		} 
		/*명중보석*/
		else if (bonusTypeID == 2) {
			otherPlayerHitRate -= bonusValue;
		}
		/*공격력보석*/
		else if (bonusTypeID == 3) {
		}
		/*치명타 대미지보석*/
		else if (bonusTypeID == 4) {
			otherPlayerCriticalDamageBonus -= bonusValue;
		}
		/*스킬 피해량 보석*/
		else if (bonusTypeID == 5) {
			otherPlayerSkillDamageBonus -= bonusValue;
		}
		/*기절 확률 보석*/
		else if (bonusTypeID == 6) {
			otherPlayerStunBonus -= bonusValue;
		}
		/*빙결 확률 보석*/
		else if (bonusTypeID == 7) {
			otherPlayerFreezeBonus -= bonusValue;
		}
		/*독 확률 보석*/
		else if (bonusTypeID == 8) {
			otherPlayerPoisonBonus -= bonusValue;
		}
		/*체력 보석*/
		else if (bonusTypeID == 9) {
		}
		/*회피율 보석*/
		else if (bonusTypeID == 10) {
			otherPlayerDodge -= bonusValue;
		}
		/*기본 마나 보석*/
		else if (bonusTypeID == 11) {
			otherPlayerMpBonus -= bonusValue;
		}
		/*마나 회복 보석*/
		else if (bonusTypeID == 12) {
			otherPlayerMpRegenBonus -= bonusValue;
		}
		/*돈 보상 증가 보석*/
		else if (bonusTypeID == 13) {
			otherPlayerGoldDropBonus -= bonusValue;
		}
		/*경험치 보상 증가 보석*/
		else if (bonusTypeID == 14) {
			otherPlayerExpBonus -= bonusValue;
		}
		/*기초 체력 보석*/
		else if (bonusTypeID == 15) {
			otherPlayerHpBonus -= bonusValue;
		}
		/*체력회복 보석*/
		else if (bonusTypeID == 16) {
			otherPlayerHpRegenBonus -= bonusValue;
		}
		/*반사 데미지 보석*/
		else if (bonusTypeID == 17) {
			otherPlayerReturnDamage -= bonusValue;
		}
	}

	/// <summary>
	/// Recomputes the derived stats from base values, bonus totals and the gear in the Other
	/// equipment slots. The steps depend on order: strength, intelligence and vitality are computed
	/// first because attack, MP and HP use them.
	/// </summary>
	public void UpdateStatsInfo(bool isLevelUp = false){
		otherPlayerStrength	= GameFormulas.Instance.PlayerStr(otherPlayerBaseStrength, otherPlayerStrengthBonus); 

		otherPlayerIntelligence = GameFormulas.Instance.PlayerInt(otherPlayerBaseIntelligence, otherPlayerIntelligenceBonus); 

		otherPlayerVitality = GameFormulas.Instance.PlayerVit(otherPlayerBaseVitality, otherPlayerVitalityBonus); 

		otherPlayerDexterity = GameFormulas.Instance.PlayerDex(otherPlayerBaseDexterity, otherPlayerDexterityBonus);

		otherPlayerAgility = GameFormulas.Instance.PlayerAgi(otherPlayerBaseAgility, otherPlayerAgilityBonus); 

		otherPlayerCriticalDamage = GameFormulas.Instance.PlayerCritDamage(otherPlayerBaseCriticalDamage, otherPlayerCriticalDamageBonus); 

		// Skill HP is added on top of the formula's result.
		otherPlayerMaxHp = GameFormulas.Instance.PlayerHP(otherPlayerLevel, otherPlayerVitality, otherPlayerHpBonus);

		otherPlayerMaxHp += otherPlayerSkillAdditionalHP;

		// With isLevelUp true, current HP is kept: 80 of 100 stays 80 when max HP rises to 120.
		// Otherwise current HP becomes 120.
		if(!isLevelUp)
			otherPlayerCurHp = otherPlayerMaxHp;

		otherPlayerMaxMp = GameFormulas.Instance.PlayerMP(otherPlayerLevel, otherPlayerIntelligence, otherPlayerMpBonus); 

		otherPlayerCurMp = otherPlayerMaxMp;

		// The attack bounds come from level, strength and the min and max values of the weapon in
		// OtherWeaponSlot.
		otherPlayerAttackMin = GameFormulas.Instance.PlayerMinATK(otherPlayerLevel,
			otherPlayerStrength,EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.attackMinValue); 

		otherPlayerAttackMax = GameFormulas.Instance.PlayerMaxATK(otherPlayerLevel,
			otherPlayerStrength,EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.attackMaxValue); 

		otherPlayerAttackMax += (int)otherPlayerSkillAdditionalAttack;

		otherPlayerAttackMin += (int)otherPlayerSkillAdditionalAttack;

		// The weapon's gem attack bonus is added to both bounds.
		otherPlayerAttackMax += GameFormulas.Instance.WeaponGemstoneBonusAttack(
			EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData, 0);

		otherPlayerAttackMin += GameFormulas.Instance.WeaponGemstoneBonusAttack(
			EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData, 0);

		// Base defense stays a float here and is rounded when the totals are computed below; for
		// example, 10.6 becomes 11.
		float tmpBaseDefense = GameFormulas.Instance.PlayerBaseDefense(otherPlayerStrength,
			otherPlayerDefenseBonus); //기본 방어력

		// The armor total sums five slots. Shirt, pants, gauntlet and helm add their gem armor
		// bonus, while shoes add only their defValue.
		otherPlayerArmorPoints = GameFormulas.Instance.PlayerTotalArmorDef(
			//윗옷 방어력
			EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.defValue +
			GameFormulas.Instance.armorPointsGemstoneBonus
			(EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData, 0),
			//아래옷 방어력
			EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.defValue +
			GameFormulas.Instance.armorPointsGemstoneBonus
			(EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData, 0),
			//장갑 방어력
			EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.defValue +
			GameFormulas.Instance.armorPointsGemstoneBonus
			(EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData, 0),
			//신발 방어력 
			EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.defValue,
			//헬멧 방어력					//보석방어력
			EquipmentDataHandlerVer2.Instance.OtherHelmSlot.HelmItemData.defValue +
			GameFormulas.Instance.armorPointsGemstoneBonus
			(EquipmentDataHandlerVer2.Instance.OtherHelmSlot.HelmItemData, 0)


		);

		// Armor points are truncated rather than rounded, so 45.9 counts as 45.
		otherPlayerDefense = GameFormulas.Instance.PlayerTotalDefense(
			Mathf.RoundToInt(tmpBaseDefense),
			(int)otherPlayerArmorPoints
		); //총 합 방어력

		otherPlayerDefense += (int)otherPlayerSkillAdditionalDefense;

		/* 팔시온레이크, 언리얼크라운을 위한 총 방어력 기입*/
		otherPlayerArmorPoints += otherPlayerArmorPoints * (GameInformation.AccessoryDefenseBonus);
		// The total is taken again from armor points scaled by
		// GameInformation.AccessoryDefenseBonus, and this is the defense value that remains. For
		// example, 100 armor with a bonus of 0.2 becomes 120, and otherPlayerArmorPoints keeps the
		// scaled value.
		otherPlayerDefense = GameFormulas.Instance.PlayerTotalDefense(
			Mathf.RoundToInt(tmpBaseDefense),
			(int)otherPlayerArmorPoints
		); //총 합 방어력
		otherPlayerDefense += (int)otherPlayerSkillAdditionalDefense;//기본방어력 + 방어구 방어력 보석 포함 + 스킬 추가 방어력

	}

}
