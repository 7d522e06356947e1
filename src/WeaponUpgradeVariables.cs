/*
 * Static lookup tables for weapon upgrades: success chance, attack bonus fraction and iron cost
 * per level, plus base and current/next attack values. The arrays are built from the named
 * constants, but their indexing differs. SUCCESS_RATE and REQUIRED_IRON hold 20 entries where
 * index 0 is the LVL1 value, while ATTACK_BONUS_PERCENTAGE holds 21 entries starting at LVL0. All
 * arrays and the attack ints are static and not readonly, so any code can overwrite them at
 * runtime and the change is seen everywhere.
 */
using UnityEngine;

public class WeaponUpgradeVariables {
	//////////////////////////// CONSTANTS //////////////////////////

	//UPGRADE VARIABLES
	public const float MAX_SUCCESS_RATE = 1f;
	public const float MIN_SUCCESS_RATE = 0f;
	/// <summary>
	/// Equal to MAX_SUCCESS_RATE; the SUCCESS_RATE array uses MAX_SUCCESS_RATE for its first five
	/// slots instead.
	/// </summary>
	public const float SUCCESS_RATE_LVL5_BELOW_STRING = 1f;
	public const float SUCCESS_RATE_LVL6_STRING = 0.70f;
	public const float SUCCESS_RATE_LVL7_STRING = 0.50f;
	public const float SUCCESS_RATE_LVL8_STRING = 0.25f;
	public const float SUCCESS_RATE_LVL9_STRING = 0.10f;
	public const float SUCCESS_RATE_LVL10_STRING = 0.05f;
	public const float SUCCESS_RATE_LVL11_STRING = 0.04f;
	public const float SUCCESS_RATE_LVL12_STRING = 0.03f;
	public const float SUCCESS_RATE_LVL13_STRING = 0.02f;
	public const float SUCCESS_RATE_LVL14_STRING = 0.01f;
	/// <summary>
	/// The rate drops sharply here, from 0.01 at LVL14 to 0.0006, a 0.06% chance.
	/// </summary>
	public const float SUCCESS_RATE_LVL15_STRING = 0.0006f;
	public const float SUCCESS_RATE_LVL16_STRING = 0.0005f;
	public const float SUCCESS_RATE_LVL17_STRING = 0.0004f;
	public const float SUCCESS_RATE_LVL18_STRING = 0.0003f;
	public const float SUCCESS_RATE_LVL19_STRING = 0.0002f;
	public const float SUCCESS_RATE_LVL20_STRING = 0.0001f;
	/// <summary>
	/// Indices 0 to 4 are the five 1.0 entries and index 5 is LVL6; for example, SUCCESS_RATE[7] is
	/// the LVL8 rate 0.25. Reading index 20 or above throws.
	/// </summary>
	public static float[] SUCCESS_RATE = {MAX_SUCCESS_RATE, MAX_SUCCESS_RATE, MAX_SUCCESS_RATE, MAX_SUCCESS_RATE, MAX_SUCCESS_RATE, SUCCESS_RATE_LVL6_STRING, SUCCESS_RATE_LVL7_STRING, SUCCESS_RATE_LVL8_STRING, SUCCESS_RATE_LVL9_STRING, SUCCESS_RATE_LVL10_STRING, SUCCESS_RATE_LVL11_STRING, SUCCESS_RATE_LVL12_STRING, SUCCESS_RATE_LVL13_STRING, SUCCESS_RATE_LVL14_STRING, SUCCESS_RATE_LVL15_STRING, SUCCESS_RATE_LVL16_STRING, SUCCESS_RATE_LVL17_STRING, SUCCESS_RATE_LVL18_STRING, SUCCESS_RATE_LVL19_STRING, SUCCESS_RATE_LVL20_STRING};

	/// <summary>
	/// Bonus fractions rise by about 0.05 per level, reaching 1.0 at LVL20.
	/// </summary>
	public const float ATTACK_BONUS_PERCENTAGE_LVL0_STRING = 0f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL1_STRING = 0.10f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL2_STRING = 0.15f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL3_STRING = 0.19f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL4_STRING = 0.24f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL5_STRING = 0.29f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL6_STRING = 0.34f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL7_STRING = 0.38f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL8_STRING = 0.43f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL9_STRING = 0.48f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL10_STRING = 0.53f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL11_STRING = 0.57f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL12_STRING = 0.62f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL13_STRING = 0.67f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL14_STRING = 0.72f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL15_STRING = 0.76f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL16_STRING = 0.81f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL17_STRING = 0.86f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL18_STRING = 0.91f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL19_STRING = 0.95f;
	public const float ATTACK_BONUS_PERCENTAGE_LVL20_STRING = 1f;
	/// <summary>
	/// Indexed directly by level 0 to 20: ATTACK_BONUS_PERCENTAGE[8] is 0.43, one slot ahead of the
	/// matching SUCCESS_RATE index.
	/// </summary>
	public static float[] ATTACK_BONUS_PERCENTAGE = {ATTACK_BONUS_PERCENTAGE_LVL0_STRING, ATTACK_BONUS_PERCENTAGE_LVL1_STRING, ATTACK_BONUS_PERCENTAGE_LVL2_STRING, ATTACK_BONUS_PERCENTAGE_LVL3_STRING, ATTACK_BONUS_PERCENTAGE_LVL4_STRING, ATTACK_BONUS_PERCENTAGE_LVL5_STRING, ATTACK_BONUS_PERCENTAGE_LVL6_STRING, ATTACK_BONUS_PERCENTAGE_LVL7_STRING, ATTACK_BONUS_PERCENTAGE_LVL8_STRING, ATTACK_BONUS_PERCENTAGE_LVL9_STRING,ATTACK_BONUS_PERCENTAGE_LVL10_STRING, ATTACK_BONUS_PERCENTAGE_LVL11_STRING, ATTACK_BONUS_PERCENTAGE_LVL12_STRING, ATTACK_BONUS_PERCENTAGE_LVL13_STRING, ATTACK_BONUS_PERCENTAGE_LVL14_STRING, ATTACK_BONUS_PERCENTAGE_LVL15_STRING, ATTACK_BONUS_PERCENTAGE_LVL16_STRING, ATTACK_BONUS_PERCENTAGE_LVL17_STRING, ATTACK_BONUS_PERCENTAGE_LVL18_STRING, ATTACK_BONUS_PERCENTAGE_LVL19_STRING, ATTACK_BONUS_PERCENTAGE_LVL20_STRING};

	public const int REQUIRED_IRON_LVL1 = 5;
	public const int REQUIRED_IRON_LVL2 = 6;
	public const int REQUIRED_IRON_LVL3 = 7;
	public const int REQUIRED_IRON_LVL4 = 9;
	public const int REQUIRED_IRON_LVL5 = 11;
	public const int REQUIRED_IRON_LVL6 = 13;
	public const int REQUIRED_IRON_LVL7 = 15;
	public const int REQUIRED_IRON_LVL8 = 18;
	public const int REQUIRED_IRON_LVL9 = 21;
	public const int REQUIRED_IRON_LVL10 = 25;
	public const int REQUIRED_IRON_LVL11 = 29;
	public const int REQUIRED_IRON_LVL12 = 34;
	public const int REQUIRED_IRON_LVL13 = 40;
	public const int REQUIRED_IRON_LVL14 = 46;
	public const int REQUIRED_IRON_LVL15 = 53;
	public const int REQUIRED_IRON_LVL16 = 61;
	public const int REQUIRED_IRON_LVL17 = 71;
	public const int REQUIRED_IRON_LVL18 = 82;
	public const int REQUIRED_IRON_LVL19 = 95;
	public const int REQUIRED_IRON_LVL20 = 110;
	/// <summary>
	/// Index 0 is LVL1, so REQUIRED_IRON[7] is 18; summing indices 0 to 4 gives 5+6+7+9+11 = 38
	/// iron for levels 1 through 5.
	/// </summary>
	public static int[] REQUIRED_IRON = {REQUIRED_IRON_LVL1, REQUIRED_IRON_LVL2, REQUIRED_IRON_LVL3, REQUIRED_IRON_LVL4, REQUIRED_IRON_LVL5, REQUIRED_IRON_LVL6, REQUIRED_IRON_LVL7, REQUIRED_IRON_LVL8, REQUIRED_IRON_LVL9, REQUIRED_IRON_LVL10,
		REQUIRED_IRON_LVL11, REQUIRED_IRON_LVL12, REQUIRED_IRON_LVL13, REQUIRED_IRON_LVL14, REQUIRED_IRON_LVL15, REQUIRED_IRON_LVL16, REQUIRED_IRON_LVL17, REQUIRED_IRON_LVL18, REQUIRED_IRON_LVL19, REQUIRED_IRON_LVL20};

	/// <summary>
	/// Mutable statics starting at 40 and 43, not constants.
	/// </summary>
	public static int MIN_ATTACK_STRING = 40;
	public static int MAX_ATTACK_STRING = 43;

	/// <summary>
	/// Fixed key strings, one for each of the four CURRENT and NEXT attack fields below.
	/// </summary>
	public const string DATA_NEXT_MIN_ATTACK_STRING = "nextMinAttack";
	public const string DATA_NEXT_MAX_ATTACK_STRING = "nextMaxAttack";
	public const string DATA_CURRENT_MIN_ATTACK_STRING = "currMinAttack";
	public const string DATA_CURRENT_MAX_ATTACK_STRING = "currMaxAttack";

	/// <summary>
	/// These start at zero and hold whatever value was last assigned, shared across all users of
	/// the class.
	/// </summary>
	public static int CURRENT_MIN_ATTACK_STRING = 0;
	public static int CURRENT_MAX_ATTACK_STRING = 0;
	public static int NEXT_MIN_ATTACK_STRING = 0;
	public static int NEXT_MAX_ATTACK_STRING = 0;
}
