/// <summary>
/// Holds animation, state and effect names as string constants, grouped by bracketed prefixes such
/// as [Normal], [Battle] and [Attack], plus blacksmith effect names and the chaos gate castle
/// stages. Every member is a compile-time const except PRODUCTION_TYPE, a mutable static string
/// that starts empty. Values keep their own casing and spacing, so names that look alike are still
/// distinct strings.
/// </summary>
public class AnimationNames
{
    public const string SUCCESS_STRING = "Success";
    public const string FAILED_STRING = "Failed";
    /// <summary>
    /// Casing differs across entries, for example "start" here against "Success" above.
    /// </summary>
    public const string START_STRING = "start";
    public const string GOLD_GET_STRING = "gold get";
    public const string EXIT_STRING = "Exit";
    public const string ATTACK_STRING = "Attack";
    public const string CUT_IN_STRING = "Cut in";
    public const string ENTRANCE_STRING = "Entrance";
    public const string IDLE_STRING = "Idle";
    public const string WALKING_STRING = "Walking";
    public const string RUNNING_STRING = "Running";
    public const string HIT1_STRING = "Hit1";
    public const string HIT2_STRING = "Hit2";
    public const string LEVEL_UP_STRING = "level up";
    /// <summary>
    /// Differs from LEVEL_UP_STRING only by a hyphen in place of the space.
    /// </summary>
    public const string LEVEL_UP_DASH_STRING = "level-up";
    public const string BUY_STRING = "buy";
    public const string REWARD_STRING = "reward_animation";
    /// <summary>
    /// Four star names, numbered 0 to 3.
    /// </summary>
    public const string STAR0_STRING = "star_animation0";
    public const string STAR1_STRING = "star_animation1";
    public const string STAR2_STRING = "star_animation2";
    public const string STAR3_STRING = "star_animation3";
    public const string ANIMATION_STRING = "animation";
    public const string LOADING2_STRING = "loading2";
    public const string DIALOGUE_OTHER_STRING = "dialogue-other";
    public const string DIALOGUE_EXIT_STRING = "dialogue-exit";
    public const string NEXT_STRING = "next";
    public const string BARS_EXIT_STRING = "bars-exit";
    /// <summary>
    /// "Attack1" to "Attack3" are distinct from ATTACK_STRING's "Attack".
    /// </summary>
    public const string ENEMY_ATTACK1_STRING = "Attack1";
    public const string ENEMY_ATTACK2_STRING = "Attack2";
    public const string ENEMY_ATTACK3_STRING = "Attack3";
    public const string ENEMY_SKILL_STRING = "Skill";
    public const string ENEMY_DYING_STRING = "Dying";
    /// <summary>
    /// The value includes the "[Skills] 12." prefix, not only the skill name.
    /// </summary>
    public const string ENEMY_SWORD_CANNON_SKILL_STRING = "[Skills] 12.Sword Cannon";
    public const string ITEM_MALL_BUY_STRING = "item mall buy";
    /// <summary>
    /// Grade names differ only by their suffix: S2, S, A, B, C and D.
    /// </summary>
    public const string GRADE_S2_STRING = "grade animation_S2";
    public const string GRADE_S_STRING = "grade animation_S";
    public const string GRADE_A_STRING = "grade animation_A";
    public const string GRADE_B_STRING = "grade animation_B";
    public const string GRADE_C_STRING = "grade animation_C";
    public const string GRADE_D_STRING = "grade animation_D";

    
    public const string NORMAL_WALKING_STRING = "[Normal] Walking";

    /// <summary>
    /// The idle constants hold "Idle1", not plain "Idle".
    /// </summary>
    public const string NORMAL_IDLE_STRING        = "[Normal] Idle1";
	public const string NORMAL_CROUCH_STRING      = "[Normal] crouch";

    public const string BATTLE_ENTRANCE_STRING		= "[Battle] Entrance";
	public const string BATTLE_RUNNING_STRING       = "[Battle] Running";

    public const string BATTLE_BREAK_STRING         = "[Battle] Break";
    public const string BATTLE_IDLE_STRING          = "[Battle] Idle1";
	public const string BATTLE_CROUCH_IDLE_STRING   = "[Battle] Crouch Idle";
	public const string BATTLE_FALLING_DOWN_STRING  = "[Battle] Falling Down";

	public const string BATTLE_JUMP_STRING          = "[Battle] Jump";
	public const string BATTLE_JUMP2_STRING			= "[Battle] Jumpx2";

	public const string BATTLE_GUARD_STRING			= "[Battle] Guard";
	public const string BATTLE_GUARD_HIT_STRING		= "[Battle] Guard Hit";
	public const string BATTLE_GUARD_IDLE_STRING    = "[Battle] Guard Idle";
	public const string BATTLE_DYING_STRING         = "[Battle] Dying";

    public const string ATTACK_BASIC_COMBO1_STRING		= "[Attack] Basic Combo 1";
	public const string ATTACK_BASIC_COMBO2_STRING		= "[Attack] Basic Combo 2";
	public const string ATTACK_BASIC_COMBO3_STRING		= "[Attack] Basic Combo 3";
	public const string ATTACK_BASIC_COMBO4_STRING		= "[Attack] Basic Combo 4";
	public const string ATTACK_BASIC_COMBO5_STRING		= "[Attack] Basic Combo 5";
	public const string ATTACK_AERIAL1_STRING			= "[Attack] Aerial Attack 1";
	public const string ATTACK_AERIAL2_STRING			= "[Attack] Aerial Attack 2";
	public const string ATTACK_AERIAL3_STRING			= "[Attack] Aerial Attack 3";

    public const string BATTLE_HIT1_BACKUP_STRING       = "[Battle] Hit 1 BACKUP";
	public const string BATTLE_HIT2_BACKUP_STRING       = "[Battle] Hit 2 BACKUP";
	public const string BATTLE_HIT3_RECOVER_STRING      = "[Battle] Hit 3 Recover";
	public const string BATTLE_HIT3_STRING              = "[Battle] Hit 3";
 
    public const string BLACKSMITH_ADVANCING_LIGHT_EFFECT_STRING = "advancing light effect animation";
    public const string BLACKSMITH_ADVANCING_OVERLAY_LIGHT_STRING = "overlay light";
    /// <summary>
    /// Lowercase "success" is a different string from SUCCESS_STRING's "Success".
    /// </summary>
    public const string BLACKSMITH_ADVANCING_SUCCESS_STRING = "success";
    public const string BLACKSMITH_UPGRADING_START_STRING = "particles";
    public const string BLACKSMITH_UPGRADING_PROCESSING_STRING = "upgrade";
    /// <summary>
    /// Same value as BLACKSMITH_ADVANCING_OVERLAY_LIGHT_STRING, so both stages refer to one
    /// "overlay light" name.
    /// </summary>
    public const string BLACKSMITH_UPGRADING_FINISH_STRING = "overlay light";
    public const string BLACKSMITH_UPGRADING_ENHANCEMENT_LIGHT_EFFECT_STRING = "Enhancement light effects";



    /// <summary>
    /// Each PRODUCTION_ value starts with a space, so it reads as a suffix: "X" + PRODUCTION_MINING
    /// gives "X mining".
    /// </summary>
    public const string PRODUCTION_IDLE = " Idle";
    public const string PRODUCTION_WALKING = " Walking";
    public const string PRODUCTION_MINING = " mining";
    public const string PRODUCTION_FARMING = " farming";
    public const string PRODUCTION_SITTING = " sitting";
    public const string PRODUCTION_STANDING = " standing";
    /// <summary>
    /// Unlike every other member this is a writable static field starting as string.Empty, and its
    /// value is shared by all code that reads it.
    /// </summary>
    public static string PRODUCTION_TYPE = string.Empty;

    /// <summary>
    /// The letters [a] to [k] order eleven stages; the numbers fall from 100 to 0 by 20, with a
    /// span name between each pair, such as [b]100-80 between [a]100 and [c]80.
    /// </summary>
    public const string CHAOSGATE_CASTLE_100 = "[a]100";
    public const string CHAOSGATE_CASTLE_100_80 = "[b]100-80";
    public const string CHAOSGATE_CASTLE_80 = "[c]80";
    public const string CHAOSGATE_CASTLE_80_60 = "[d]80-60";
    public const string CHAOSGATE_CASTLE_60 = "[e]60";
    public const string CHAOSGATE_CASTLE_60_40 = "[f]60-40";
    public const string CHAOSGATE_CASTLE_40 = "[g]40";
    public const string CHAOSGATE_CASTLE_40_20 = "[h]40-20";
    public const string CHAOSGATE_CASTLE_20 = "[i]20";
    public const string CHAOSGATE_CASTLE_20_0 = "[j]20-0";
    public const string CHAOSGATE_CASTLE_0 = "[k]0";
}
