/*
 * Holds one pet's data as a Unity-serializable record: base stats beside their next-level values,
 * grade and separate PVE and PVP equip states, strengthen and experience values, movement and
 * attack ranges, and a large set of buff, debuff and duration values for the pet's skill. The
 * constructor copies every optional argument into the matching field and does nothing else. Up to
 * three accessory slots, an amulet and two rings, feed the option methods at the end.
 * GetOptionValue sums one option kind over all filled slots, and MaxHP, AttackMin, AttackMax,
 * Defense and the other getters add that sum to a base stat, either as a percentage or as a flat
 * amount, without changing the stored fields.
 */
using UnityEngine;

/// <summary>
/// Marking the class serializable lets Unity store it as a nested value inside other serialized
/// objects and show it in the inspector; its public fields are what gets stored.
/// </summary>
[System.Serializable]
public class PetItem {
	// Properties
	public string petName;					// Name of pet
	public int petPrice;					// Pet Price
	public int itemID;						// ID of this Pet(Should differ from other Pets)

	public string petSkillName;				// name of pet skill
	public float petSkillTime;				// Duration of pet skill

	/// <summary>
	/// Current stats sit next to their Next counterparts; no method here moves a Next value into
	/// the current one, and the option getters below read current or base fields, never the Next
	/// ones.
	/// </summary>
	public int petLevel;					// Level of pet
	public int petCurHP;					// Current HP of pet
	public int petMaxHP;					// Max HP of pet
	public int petNextMaxHP;				// Next lvup Max HP of pet
	public int petDefense;					// Defense of pet
	public int petNextDefense;				// Next lvup Defense of pet
	public int petAttackMin;				// Minimum Attack of pet
	public int petAttackMax;				// Maximum Attack of pet
	public int petNextAttackMin;			// Next lvup Minimum Attack of pet
	public int petNextAttackMax;			// Next lvup Maximum Attack of pet
	public int petLoyalty;					// Loyalty of pet

	public float petAttackSpeed;			// Attack Speed of Pet
	public float petNextAttackSpeed;		// Next LVUP of Attack Speed of Pet
	public float petCritRate;				// Critical Attack Rate of Pet
	public float petNextCritRate;			// Next LVUP Critical Attack Rate of Pet
	public float petCritDamageMultiplier;	// Critical Attack Damage Multiplier of Pet
	public float petNextCritDamageMultiplier;	// Next LVUP Critical Attack Damage Multiplier of Pet

	/// <summary>
	/// EMPTY is pinned to 0, so a grade field that was never assigned reads as EMPTY; ONESTAR
	/// through SIXSTAR follow as 1 through 6, and SIZE becomes 7, the count of members before it,
	/// usable as a loop or array bound.
	/// </summary>
	public enum PetGrade{
		EMPTY = 0,
		ONESTAR,
		TWOSTAR,
		THREESTAR,
		FOURSTAR,
		FIVESTAR,
		SIXSTAR,
		SIZE
	};
	public PetGrade petGrade;				// Grade of pet (ONESTAR ~ SIXSTAR)

	/// <summary>
	/// Is pet Equipped?
	/// </summary>
	public enum PetEquipStatusPVE{
		EMPTY = 0,		// Pet is Empty
		UNEQUIPPED,		// Pet isn't equipped
		EQUIPPED,		// Pet is equipped
		/// <summary>
		/// SIZE is 3 here, the count of the states before it.
		/// </summary>
		SIZE
	};

	/// <summary>
	/// PVE and PVP equip states live in two fields of distinct enum types, so a pet can be equipped
	/// in one mode and not the other; the members match by value, but the two types do not convert
	/// to each other implicitly.
	/// </summary>
	public PetEquipStatusPVE petEquipStatusPVE; // Equip status of pet (EMPTY ~ EQUIPPED)
	public PetEquipStatusPVP petEquipStatusPVP; // Equip status of pet (EMPTY ~ EQUIPPED)
	/// <summary>
	/// Is pet Equipped?
	/// </summary>
	public enum PetEquipStatusPVP{
		EMPTY = 0,		// Pet is Empty
		UNEQUIPPED,		// Pet isn't equipped
		EQUIPPED,		// Pet is equipped
		/// <summary>
		/// SIZE is 3, matching the PVE enum member for member.
		/// </summary>
		SIZE
	};

	/// <summary>
	/// The three accessory slots read by GetOptionValue; a null slot counts as empty and adds
	/// nothing to any option.
	/// </summary>
	[SerializeField]
	public AccessoryItem AmuletData;
	[SerializeField]
	public AccessoryItem Ring1Data;
	[SerializeField]
	public AccessoryItem Ring2Data;

	// 펫 강화 레벨
	public int petStrengthenLevel;	// 펫 강화 레벨

	/// <summary>
	/// Strengthen and experience values are only stored in this class; no method here raises a
	/// level or moves experience between these fields.
	/// </summary>
	public int petMaxStrengthenLevel;
	public float petAttackMultiplier;
	public float petHPMultiplier;
	public float petDefMultiplier;
	public float petAttackSpeedMultiplier;
	public float petCritRateMultiplier;
	public float petCritDamageUpgradeMultiplier;
	public float strengthenCurrentEXP;			// Current EXP of Strengthen Status
	public float strengthenRequiredEXP;		// Required EXP for next lvup of Strengthen Status
	public float strengthenEXPGiven;


	public float pveCurrentEXP;				// Current EXP of pet
	public float pveRequiredEXP;			// Required EXP for next lvup of pet

	// Pet Type
	public string petType;					// Name of pet type
	// Pet Character control
	public float petMovementSpeed;			// The movement speed while in battle
	public float petMovementSpeedTimeScale;	// Time scale of pet movement
	public float petAttackSpeedTimeScale;	// Time scale of pet attack speed
	public float petSkillDamageMultiplier;	// Skill damage multiplier

	/// <summary>
	/// Unlike the other numeric fields, the constructor defaults this one to 1, not 0, when no
	/// argument is given.
	/// </summary>
	public int petPositionIndex;

	public float petMovementDistance;		// Distance until pet should walks
	public float petAttack1Distance;		// Pet's attack distance
	public float petAttack2Distance;		// Pet's second attack distance
	public float petSkillDistance;			// Pet's skill distance

	public bool premiumCompanion;
	public float petDistanceToPlayer;
	public float petMinusMovementDistance;

	public float PetHpRequiredToPlayer;
	public float PetHpRegenRequiredToPlayer;
	public float PetMpRequiredToPlayer;
	public float PetMpRegenRequiredToPlayer;

	/// <summary>
	/// The Additional and Subtract fields hold effect amounts aimed at the player, companions or
	/// enemies; many have a matching field with the same name plus Duration further down.
	/// </summary>
	public float PetAdditionalHpToPlayer;
	public float PetAdditionalHpRegenToPlayer;
	public float PetAdditionalMpToPlayer;
	public float PetAdditionalMpRegenToPlayer;
	public float PetAdditionalAttackDamageToPlayer;
	public float PetAdditionalAttackSpeedToPlayer;
	public float PetAdditionalCritDamageToPlayer;
	public float PetAdditionalCritRateToPlayer;
	public float PetAdditionalSkillBonusDamageToPlayer;
	public float PetAdditionalHitRateToPlayer;
	public float PetAdditionalDefToPlayer;
	public float PetAdditionalDodgeRateToPlayer;
	public float PetAdditionalArmorPointsToPlayer;
	public float PetAdditionalReturnDamageToPlayer;
	public float PetAdditionalPoisonToPlayer;
	public float PetAdditionalStunToPlayer;
	public float PetAdditionalFreezeToPlayer;

	public float PetAdditionalHpToCompanion;
	public float PetAdditionalDefToCompanion;
	public float PetAdditionalCritRateToCompanion;
	public float PetAdditionalCritDamageToCompanion;
	public float PetAdditionalMovementSpeedToCompanion;
	public float PetAdditionalAttackSpeedToCompanion;

	public float PetSubtractHpToEnemy;
	public float PetSubtractDefToEnemy;
	public float PetSubtractCritRateToEnemy;
	public float PetSubtractCritDamageToEnemy;
	public float PetSubtractMovementSpeedToEnemy;
	public float PetSubtractAttackSpeedToEnemy;

	/// <summary>
	/// Not every effect above has a duration: PetAdditionalHpToPlayer, PetAdditionalMpToPlayer,
	/// PetAdditionalHpToCompanion and PetSubtractHpToEnemy have no Duration field.
	/// </summary>
	public float PetAdditionalHpRegenToPlayerDuration;
	public float PetAdditionalMpRegenToPlayerDuration;
	public float PetAdditionalAttackDamageToPlayerDuration;
	public float PetAdditionalAttackSpeedToPlayerDuration;
	public float PetAdditionalCritDamageToPlayerDuration;
	public float PetAdditionalCritRateToPlayerDuration;
	public float PetAdditionalSkillBonusDamageToPlayerDuration;
	public float PetAdditionalHitRateToPlayerDuration;
	public float PetAdditionalDefToPlayerDuration;
	public float PetAdditionalDodgeRateToPlayerDuration;
	public float PetAdditionalArmorPointsToPlayerDuration;
	public float PetAdditionalReturnDamageToPlayerDuration;
	public float PetAdditionalPoisonToPlayerDuration;
	public float PetAdditionalStunToPlayerDuration;
	public float PetAdditionalFreezeToPlayerDuration;

	public float PetAdditionalDefToCompanionDuration;
	public float PetAdditionalCritRateToCompanionDuration;
	public float PetAdditionalCritDamageToCompanionDuration;
	public float PetAdditionalMovementSpeedToCompanionDuration;
	public float PetAdditionalAttackSpeedToCompanionDuration;

	public float PetSubtractDefToEnemyDuration;
	public float PetSubtractCritRateToEnemyDuration;
	public float PetSubtractCritDamageToEnemyDuration;
	public float PetSubtractMovementSpeedToEnemyDuration;
	public float PetSubtractAttackSpeedToEnemyDuration;

	/// <summary>
	/// These six flags are only stored here, and the constructor defaults each of them to false.
	/// </summary>
	public bool skillBuffIncludeItself;
	public bool skillBuffIncludeCompanion;
	public bool skillBuffIncludePlayer;
	public bool skillDebuff;

	public bool isBulletSkillFollowPosition;// Boolean to check this pet skill is bullet-type and should Follow position
	public bool isSkillAOEOnAndOff;			// This skill is AOE but need to turn on/off for its children

	/// <summary>
	/// These three effects keep their Duration fields in the group that follows, not in the
	/// duration groups above.
	/// </summary>
	public float PetAdditionalAttackToCompanion;
	public float PetAdditionalReturnDamageToCompanion;
	public float PetSubtractAttackToEnemy;

	public float PetAdditionalAttackToCompanionDuration;
	public float PetAdditionalReturnDamageToCompanionDuration;
	public float PetSubtractAttackToEnemyDuration;

	public float PetAdditionalAbsorbDamageToPlayer;
	public float PetAdditionalAbsorbDamageToPlayerDuration;


	/// <summary>
	/// Lobby movement values are kept apart from petMovementSpeed and petMovementSpeedTimeScale,
	/// which are marked for battle.
	/// </summary>
	public float PetMovementSpeedLobby;
	public float PetMovementSpeedTimescaleLobby;

	public PetItem(	string petName = "",int petPrice = 0, int itemID = 0, string petSkillName = "", int petSkillTime = 0,
	               int petLevel = 0, int petCurHP = 0, int petMaxHP = 0, int petNextMaxHP = 0, int petDefense = 0, int petNextDefense = 0,
	               int petAttackMin = 0, int petAttackMax = 0, int petNextAttackMin = 0, int petNextAttackMax = 0, int petLoyalty = 0,
	               float petAttackSpeed = 0, float petNextAttackSpeed = 0, float petCritRate = 0, float petNextCritRate = 0, float petCritDamageMultiplier = 0, float petNextCritDamageMultiplier = 0,
	               PetGrade petGrade = PetGrade.EMPTY, PetEquipStatusPVE petEquipStatusPVE = PetEquipStatusPVE.UNEQUIPPED, PetEquipStatusPVP petEquipStatusPVP = PetEquipStatusPVP.UNEQUIPPED,
				    int petStrengthenLevel = 0, int petMaxStrengthenLevel = 0, float petAttackMultiplier = 0, float petHPMultiplier = 0, float petDefMultiplier = 0, float petAttackSpeedMultiplier = 0, float petCritRateMultiplier = 0, float petCritDamageUpgradeMultiplier = 0, float strengthenCurrentEXP = 0, float strengthenRequiredEXP = 0, float strengthenEXPGiven = 0,
					float pveCurrentEXP = 0, float pveRequiredEXP = 0,
					string petType = "", float petMovementSpeed = 0, float petMovementSpeedTimeScale = 0, float petAttackSpeedTimeScale = 0, float petSkillDamageMultiplier = 0,
			   		int petPositionIndex = 1, float petMovementDistance = 0, float petAttack1Distance = 0, float petAttack2Distance = 0, float petSkillDistance = 0,
                    bool premiumCompanion = false, float petDistanceToPlayer = 0, float petMinusMovementDistance = 0, float PetHpRequiredToPlayer = 0, float PetHpRegenRequiredToPlayer = 0, float PetMpRequiredToPlayer = 0, float PetMpRegenRequiredToPlayer = 0,
			   		float PetAdditionalHpToPlayer = 0, float PetAdditionalHpRegenToPlayer = 0, float PetAdditionalMpToPlayer = 0, float PetAdditionalMpRegenToPlayer = 0, float PetAdditionalAttackDamageToPlayer = 0,
			   		float PetAdditionalAttackSpeedToPlayer = 0, float PetAdditionalCritDamageToPlayer = 0, float PetAdditionalCritRateToPlayer = 0, float PetAdditionalSkillBonusDamageToPlayer = 0, float PetAdditionalHitRateToPlayer = 0, float PetAdditionalDefToPlayer = 0,
			   		float PetAdditionalDodgeRateToPlayer = 0, float PetAdditionalArmorPointsToPlayer = 0, float PetAdditionalReturnDamageToPlayer = 0, float PetAdditionalPoisonToPlayer = 0, float PetAdditionalStunToPlayer = 0, float PetAdditionalFreezeToPlayer = 0,
			   		float PetAdditionalHpToCompanion = 0, float PetAdditionalDefToCompanion = 0, float PetAdditionalCritRateToCompanion = 0, float PetAdditionalCritDamageToCompanion = 0, float PetAdditionalMovementSpeedToCompanion = 0,
			   		float PetAdditionalAttackSpeedToCompanion = 0, float PetSubtractHpToEnemy = 0, float PetSubtractDefToEnemy = 0, float PetSubtractCritRateToEnemy = 0, float PetSubtractCritDamageToEnemy = 0, float PetSubtractMovementSpeedToEnemy = 0, float PetSubtractAttackSpeedToEnemy = 0,
			   		float PetAdditionalHpRegenToPlayerDuration = 0, float PetAdditionalMpRegenToPlayerDuration = 0, float PetAdditionalAttackDamageToPlayerDuration = 0, float PetAdditionalAttackSpeedToPlayerDuration = 0, float PetAdditionalCritDamageToPlayerDuration = 0,
			   		float PetAdditionalCritRateToPlayerDuration = 0, float PetAdditionalSkillBonusDamageToPlayerDuration = 0, float PetAdditionalHitRateToPlayerDuration = 0, float PetAdditionalDefToPlayerDuration = 0, float PetAdditionalDodgeRateToPlayerDuration = 0,
			   		float PetAdditionalArmorPointsToPlayerDuration = 0, float PetAdditionalReturnDamageToPlayerDuration = 0, float PetAdditionalPoisonToPlayerDuration = 0, float PetAdditionalStunToPlayerDuration = 0, float PetAdditionalFreezeToPlayerDuration = 0,
			   		float PetAdditionalDefToCompanionDuration = 0, float PetAdditionalCritRateToCompanionDuration = 0, float PetAdditionalCritDamageToCompanionDuration = 0, float PetAdditionalMovementSpeedToCompanionDuration = 0, float PetAdditionalAttackSpeedToCompanionDuration = 0,
			   		float PetSubtractDefToEnemyDuration = 0, float PetSubtractCritRateToEnemyDurationDuration = 0, float PetSubtractCritDamageToEnemyDuration = 0, float PetSubtractMovementSpeedToEnemyDuration = 0, float PetSubtractAttackSpeedToEnemyDuration = 0,

			   		bool skillBuffIncludeItself = false, bool skillBuffIncludeCompanion = false, bool skillBuffIncludePlayer = false, bool skillDebuff = false, bool isBulletSkillFollowPosition = false, bool isSkillAOEOnAndOff = false,

			   		float PetAdditionalAttackToCompanion = 0, float PetAdditionalReturnDamageToCompanion = 0, float PetSubtractAttackToEnemy = 0,
			   		float PetAdditionalAttackToCompanionDuration = 0, float PetAdditionalReturnDamageToCompanionDuration = 0, float PetSubtractAttackToEnemyDuration = 0,
			   		float PetAdditionalAbsorbDamageToPlayer = 0, float PetAdditionalAbsorbDamageToPlayerDuration = 0, float PetMovementSpeedLobby = 0, float PetMovementSpeedTimescaleLobby = 0
		){
		// Every parameter is optional and defaults to zero, an empty string, false, EMPTY grade or
		// UNEQUIPPED states, with petPositionIndex as the one exception at 1. Positional calls
		// bind by order, so inserting or reordering parameters in this list can shift the later
		// arguments of positional callers.
		this.petName = petName;		// Name of pet
		this.petPrice = petPrice;	// Pet Price
		this.itemID = itemID;
		this.petSkillName = petSkillName;		// Name of pet skill
		// petSkillTime arrives as an int parameter and widens to the float field, so this
		// constructor can only set whole-number durations.
		this.petSkillTime = petSkillTime;		// Duration of pet skill

		this.petLevel = petLevel;				// Level of pet
		this.petCurHP = petCurHP;				// Current HP of pet
		this.petMaxHP = petMaxHP;				// Max HP of pet
		this.petNextMaxHP = petNextMaxHP;		// Next LVup HP of pet
		this.petDefense = petDefense;			// Defense of pet
		this.petNextDefense = petNextDefense;	// Next lvup Defense of pet
		this.petAttackMin = petAttackMin;		// Minimum Attack of pet
		this.petAttackMax = petAttackMax;		// Maximum Attack of pet
		this.petNextAttackMin = petNextAttackMin;	// Next LVup Minimum Attack of pet
		this.petNextAttackMax = petNextAttackMax;	// Next LVup Maximum Attack of pet
		this.petLoyalty = petLoyalty;			// Loyalty of pet

		this.petAttackSpeed = petAttackSpeed;	// Attack Speed of pet
		this.petNextAttackSpeed = petNextAttackSpeed;	// Next LVup Attack Speed of pet
		this.petCritRate = petCritRate;			// Critical Attack Rate of pet
		this.petNextCritRate = petNextCritRate;	// Next LVup Critical Attack Rate of pet
		this.petCritDamageMultiplier = petCritDamageMultiplier;		// Critical Damage Multiplier of pet
		this.petNextCritDamageMultiplier = petNextCritDamageMultiplier;	// Next LVup Critical Damage Multiplier of pet

		// Pet enum
		this.petGrade = petGrade;					// Grade(Star) of Pet	(One~ Six)
		// New pets start UNEQUIPPED in both modes, not EMPTY, so EMPTY only appears through an
		// explicit argument or a field left at its default value.
		this.petEquipStatusPVE = petEquipStatusPVE;			// Equip Status of Pet	(Unequipped / Equipped)
		this.petEquipStatusPVP = petEquipStatusPVP;			// Equip Status of Pet	(Unequipped / Equipped)

		this.petStrengthenLevel = petStrengthenLevel;
		this.petMaxStrengthenLevel = petMaxStrengthenLevel;
		this.petAttackMultiplier = petAttackMultiplier;
		this.petHPMultiplier = petHPMultiplier;
		this.petDefMultiplier = petDefMultiplier;
		this.petAttackSpeedMultiplier = petAttackSpeedMultiplier;
		this.petCritRateMultiplier = petCritRateMultiplier;
		this.petCritDamageUpgradeMultiplier = petCritDamageUpgradeMultiplier;
		this.strengthenCurrentEXP = strengthenCurrentEXP;
		this.strengthenRequiredEXP = strengthenRequiredEXP;
		this.strengthenEXPGiven = strengthenEXPGiven;

		this.pveCurrentEXP = pveCurrentEXP;
		this.pveRequiredEXP = pveRequiredEXP;

		this.petType = petType;						// Type of Pet
		this.petMovementSpeed = petMovementSpeed;			// Movement speed of pet while following Player in Battle
		this.petMovementSpeedTimeScale = petMovementSpeedTimeScale;
		this.petAttackSpeedTimeScale = petAttackSpeedTimeScale;
		this.petSkillDamageMultiplier = petSkillDamageMultiplier;

		this.petPositionIndex = petPositionIndex;

		this.petMovementDistance = petMovementDistance;		// Distance until pet should walks
		this.petAttack1Distance = petAttack1Distance;		// Pet's attack distance
		this.petAttack2Distance = petAttack2Distance;		// Pet's second attack distance
		this.petSkillDistance = petSkillDistance;		// Pet's skill distance

		this.premiumCompanion = premiumCompanion;

		this.petDistanceToPlayer = petDistanceToPlayer;
		this.petMinusMovementDistance = petMinusMovementDistance;

		this.PetHpRequiredToPlayer = PetHpRequiredToPlayer;
		this.PetHpRegenRequiredToPlayer = PetHpRegenRequiredToPlayer;
		this.PetMpRequiredToPlayer = PetMpRequiredToPlayer;
		this.PetMpRegenRequiredToPlayer = PetMpRegenRequiredToPlayer;

		this.PetAdditionalHpToPlayer = PetAdditionalHpToPlayer;
		this.PetAdditionalHpRegenToPlayer = PetAdditionalHpRegenToPlayer;
		this.PetAdditionalMpToPlayer = PetAdditionalMpToPlayer;
		this.PetAdditionalMpRegenToPlayer = PetAdditionalMpRegenToPlayer;
		this.PetAdditionalAttackDamageToPlayer = PetAdditionalAttackDamageToPlayer;
		this.PetAdditionalAttackSpeedToPlayer = PetAdditionalAttackSpeedToPlayer;
		this.PetAdditionalCritDamageToPlayer = PetAdditionalCritDamageToPlayer;
		this.PetAdditionalCritRateToPlayer = PetAdditionalCritRateToPlayer;
		this.PetAdditionalSkillBonusDamageToPlayer = PetAdditionalSkillBonusDamageToPlayer;
		this.PetAdditionalHitRateToPlayer = PetAdditionalHitRateToPlayer;
		this.PetAdditionalDefToPlayer = PetAdditionalDefToPlayer;
		this.PetAdditionalDodgeRateToPlayer = PetAdditionalDodgeRateToPlayer;
		this.PetAdditionalArmorPointsToPlayer = PetAdditionalArmorPointsToPlayer;
		this.PetAdditionalReturnDamageToPlayer = PetAdditionalReturnDamageToPlayer;
		this.PetAdditionalPoisonToPlayer = PetAdditionalPoisonToPlayer;
		this.PetAdditionalStunToPlayer = PetAdditionalStunToPlayer;
		this.PetAdditionalFreezeToPlayer = PetAdditionalFreezeToPlayer;

		this.PetAdditionalHpToCompanion = PetAdditionalHpToCompanion;
		this.PetAdditionalDefToCompanion = PetAdditionalDefToCompanion;
		this.PetAdditionalCritRateToCompanion = PetAdditionalCritRateToCompanion;
		this.PetAdditionalCritDamageToCompanion = PetAdditionalCritDamageToCompanion;
		this.PetAdditionalMovementSpeedToCompanion = PetAdditionalMovementSpeedToCompanion;
		this.PetAdditionalAttackSpeedToCompanion = PetAdditionalAttackSpeedToCompanion;

		this.PetSubtractHpToEnemy = PetSubtractHpToEnemy;
		this.PetSubtractDefToEnemy = PetSubtractDefToEnemy;
		this.PetSubtractCritRateToEnemy = PetSubtractCritRateToEnemy;
		this.PetSubtractCritDamageToEnemy = PetSubtractCritDamageToEnemy;
		this.PetSubtractMovementSpeedToEnemy = PetSubtractMovementSpeedToEnemy;
		this.PetSubtractAttackSpeedToEnemy = PetSubtractAttackSpeedToEnemy;

		this.PetAdditionalHpRegenToPlayerDuration = PetAdditionalHpRegenToPlayerDuration;
		this.PetAdditionalMpRegenToPlayerDuration = PetAdditionalMpRegenToPlayerDuration;
		this.PetAdditionalAttackDamageToPlayerDuration = PetAdditionalAttackDamageToPlayerDuration;
		this.PetAdditionalAttackSpeedToPlayerDuration = PetAdditionalAttackSpeedToPlayerDuration;
		this.PetAdditionalCritDamageToPlayerDuration = PetAdditionalCritDamageToPlayerDuration;
		this.PetAdditionalCritRateToPlayerDuration = PetAdditionalCritRateToPlayerDuration;
		this.PetAdditionalSkillBonusDamageToPlayerDuration = PetAdditionalSkillBonusDamageToPlayerDuration;
		this.PetAdditionalHitRateToPlayerDuration = PetAdditionalHitRateToPlayerDuration;
		this.PetAdditionalDefToPlayerDuration = PetAdditionalDefToPlayerDuration;
		this.PetAdditionalDodgeRateToPlayerDuration = PetAdditionalDodgeRateToPlayerDuration;
		this.PetAdditionalArmorPointsToPlayerDuration = PetAdditionalArmorPointsToPlayerDuration;
		this.PetAdditionalReturnDamageToPlayerDuration = PetAdditionalReturnDamageToPlayerDuration;
		this.PetAdditionalPoisonToPlayerDuration = PetAdditionalPoisonToPlayerDuration;
		this.PetAdditionalStunToPlayerDuration = PetAdditionalStunToPlayerDuration;
		this.PetAdditionalFreezeToPlayerDuration = PetAdditionalFreezeToPlayerDuration;

		this.PetAdditionalDefToCompanionDuration = PetAdditionalDefToCompanionDuration;
		this.PetAdditionalCritRateToCompanionDuration = PetAdditionalCritRateToCompanionDuration;
		this.PetAdditionalCritDamageToCompanionDuration = PetAdditionalCritDamageToCompanionDuration;
		this.PetAdditionalMovementSpeedToCompanionDuration = PetAdditionalMovementSpeedToCompanionDuration;
		this.PetAdditionalAttackSpeedToCompanionDuration = PetAdditionalAttackSpeedToCompanionDuration;

		this.PetSubtractDefToEnemyDuration = PetSubtractDefToEnemyDuration;
		this.PetSubtractCritRateToEnemyDuration = PetSubtractCritRateToEnemyDurationDuration;
		this.PetSubtractCritDamageToEnemyDuration = PetSubtractCritDamageToEnemyDuration;
		this.PetSubtractMovementSpeedToEnemyDuration = PetSubtractMovementSpeedToEnemyDuration;
		this.PetSubtractAttackSpeedToEnemyDuration = PetSubtractAttackSpeedToEnemyDuration;

		this.skillBuffIncludeItself = skillBuffIncludeItself;
		this.skillBuffIncludeCompanion = skillBuffIncludeCompanion;
		this.skillBuffIncludePlayer = skillBuffIncludePlayer;
		this.skillDebuff = skillDebuff;

		this.isBulletSkillFollowPosition = isBulletSkillFollowPosition;
		this.isSkillAOEOnAndOff = isSkillAOEOnAndOff;

		this.PetAdditionalAttackToCompanion = PetAdditionalAttackToCompanion;
		this.PetAdditionalReturnDamageToCompanion = PetAdditionalReturnDamageToCompanion;
		this.PetSubtractAttackToEnemy = PetSubtractAttackToEnemy;

		this.PetAdditionalAttackToCompanionDuration = PetAdditionalAttackToCompanionDuration;
		this.PetAdditionalReturnDamageToCompanionDuration = PetAdditionalReturnDamageToCompanionDuration;
		this.PetSubtractAttackToEnemyDuration = PetSubtractAttackToEnemyDuration;

		this.PetAdditionalAbsorbDamageToPlayer = PetAdditionalAbsorbDamageToPlayer;
		this.PetAdditionalAbsorbDamageToPlayerDuration = PetAdditionalAbsorbDamageToPlayerDuration;

		this.PetMovementSpeedLobby = PetMovementSpeedLobby;
		this.PetMovementSpeedTimescaleLobby = PetMovementSpeedTimescaleLobby;
	}

	#region ====== Pet Item Option ======

	/// <summary>
	/// Sums the value of every option entry whose kind matches, across the amulet and both rings,
	/// counting each slot's main option and each of its sub options. A null slot, or a null or
	/// empty SubOptions array, adds nothing; several matching entries in one item are all added;
	/// with no match the result is 0. For example, an amulet main HP of 5 plus ring sub options HP
	/// 3 and HP 2 gives 10.
	/// </summary>
	public float GetOptionValue(AccessoryItem.ItemOptions option){
		float value = 0;
		
		if( AmuletData != null ){
			if(AmuletData.MainOption.OptionKinds == option)
				value += AmuletData.MainOption.Value;
			
			// The null check comes before the loop so a slot without sub options is skipped rather
			// than indexed.
			if(AmuletData.SubOptions != null && AmuletData.SubOptions.Length > 0){
				for(int i = 0; i < AmuletData.SubOptions.Length; i++){
					if(AmuletData.SubOptions[i].OptionKinds == option)
						value += AmuletData.SubOptions[i].Value;
				}
			}
		}
		
		if( Ring1Data != null ){
			if(Ring1Data.MainOption.OptionKinds == option)
				value += Ring1Data.MainOption.Value;
			
			if(Ring1Data.SubOptions != null && Ring1Data.SubOptions.Length > 0){
				for(int i = 0; i < Ring1Data.SubOptions.Length; i++){
					if(Ring1Data.SubOptions[i].OptionKinds == option)
						value += Ring1Data.SubOptions[i].Value;
				}
			}
		}
		
		// Slots are summed in a fixed order, amulet, then Ring1, then Ring2; since this is plain
		// addition, the order does not change the total beyond float rounding.
		if( Ring2Data != null ){
			if(Ring2Data.MainOption.OptionKinds == option)
				value += Ring2Data.MainOption.Value;
			
			if(Ring2Data.SubOptions != null && Ring2Data.SubOptions.Length > 0){
				for(int i = 0; i < Ring2Data.SubOptions.Length; i++){
					if(Ring2Data.SubOptions[i].OptionKinds == option)
						value += Ring2Data.SubOptions[i].Value;
				}
			}
		}
		
		return value;
	}

	/// <summary>
	/// Treats the summed HP option as a whole-number percentage: the sum is rounded first, and the
	/// resulting bonus is rounded again. With petMaxHP 1000 and HP options summing to 12.6, the
	/// option rounds to 13, the bonus is 1000 * 0.01 * 13 = 130, and the method returns 1130 while
	/// petMaxHP stays 1000.
	/// </summary>
	public int MaxHP(){
		int optionValue = Mathf.RoundToInt( GetOptionValue( AccessoryItem.ItemOptions.HP ) );
		return petMaxHP + Mathf.RoundToInt( petMaxHP * 0.01f * optionValue );
	}
	
	/// <summary>
	/// Uses the same rounded ATK percentage as AttackMin, applied to the upper bound; with
	/// petAttackMax 80 and ATK options summing to 10, the bonus is 8 and the result 88. Each of the
	/// two methods calls GetOptionValue on its own, so a min and max pair reflects the accessories
	/// at the moment each one is called.
	/// </summary>
	public int AttackMax(){
		int optionValue = Mathf.RoundToInt( GetOptionValue( AccessoryItem.ItemOptions.ATK ) );
		return petAttackMax + Mathf.RoundToInt( petAttackMax * 0.01f * optionValue );
	}
	
	/// <summary>
	/// With petAttackMin 47 and ATK options summing to 10, 47 * 0.01 * 10 = 4.7 rounds to 5 and the
	/// result is 52. Small bases can lose the bonus to rounding: base 4 with ATK 10 gives 0.4,
	/// which rounds to 0.
	/// </summary>
	public int AttackMin(){
		int optionValue = Mathf.RoundToInt( GetOptionValue( AccessoryItem.ItemOptions.ATK ) );
		return petAttackMin + Mathf.RoundToInt( petAttackMin * 0.01f * optionValue );
	}
	
	/// <summary>
	/// Unlike HP and ATK, the DEF option is added as a flat amount rounded to the nearest int, not
	/// as a percentage: base 50 with DEF options summing to 7.4 returns 57.
	/// </summary>
	public int Defense(){
		return petDefense + Mathf.RoundToInt( GetOptionValue( AccessoryItem.ItemOptions.DEF ) );
	}
	
	/// <summary>
	/// Plain float addition with no rounding, so fractional option values carry through;
	/// petCritRate itself is not changed.
	/// </summary>
	public float CritRate(){
		return petCritRate + GetOptionValue( AccessoryItem.ItemOptions.Critical );
	}
	
	/// <summary>
	/// Adds the summed CriticalATK options as a flat, unrounded amount to the stored upgrade
	/// multiplier.
	/// </summary>
	public float CritDamage(){
		return petCritDamageUpgradeMultiplier + GetOptionValue( AccessoryItem.ItemOptions.CriticalATK);
	}
	
	/// <summary>
	/// HitRate, SkillDamage, Dodge and ReturnDamage have no base stat on the pet, so each returns
	/// only the accessory sum for its option kind, and a pet with no accessories gets 0.
	/// </summary>
	public float HitRate(){
		return 0 + GetOptionValue( AccessoryItem.ItemOptions.HitRate);
	}
	
	/// <summary>
	/// Returns the raw SkillATK sum, with no percentage scaling or rounding.
	/// </summary>
	public float SkillDamage(){
		return 0 + GetOptionValue( AccessoryItem.ItemOptions.SkillATK);
	}
	
	/// <summary>
	/// Returns the raw Dodge sum; with all three slots null this is 0.
	/// </summary>
	public float Dodge(){
		return 0 + GetOptionValue( AccessoryItem.ItemOptions.Dodge);
	}
	
	/// <summary>
	/// Reads the DamageReflex option kind and returns 0 when no slot carries it.
	/// </summary>
	public float ReturnDamage(){
		return 0 + GetOptionValue( AccessoryItem.ItemOptions.DamageReflex);
	}
	
	#endregion
}
