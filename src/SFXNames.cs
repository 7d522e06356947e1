/*
 * Declares DIE and HIT string fields for each of the twenty enemies that have die and hit
 * constants in AudioNames, in the same order. Unlike those constants, these are mutable static
 * fields. Each starts as string.Empty and can be reassigned at run time, and callers read whatever
 * value is current when they access it, not a value copied in at compile time. The constructor is
 * empty and all state is static, so creating instances changes nothing.
 */
using UnityEngine;

public class SFXNames {

	public SFXNames()
	{
	}
	// Die
	public static string ARACHMITE_DIE = string.Empty;
	/// <summary>
	/// Fields come in pairs, DIE then HIT, for each enemy. The enemy part drops the inner
	/// underscores used in AudioNames; for example, BABYTROLL_DIE corresponds to
	/// DIE_BABY_TROLL_SFX.
	/// </summary>
	public static string ARACHMITE_HIT = string.Empty;
	public static string BABYTROLL_DIE = string.Empty;
	public static string BABYTROLL_HIT = string.Empty;
	public static string CHUNK_DIE = string.Empty;
	public static string CHUNK_HIT = string.Empty;
	public static  string CRYPTIDTRAPPER_DIE = string.Empty;
	public static  string CRYPTIDTRAPPER_HIT = string.Empty;
	public static  string DEVILTOAD_DIE = string.Empty;
	public static  string DEVILTOAD_HIT = string.Empty;
	public static  string ELDER_DIE = string.Empty;
	public static  string ELDER_HIT = string.Empty;
	public static  string GASHER_DIE = string.Empty;
	public static  string GASHER_HIT = string.Empty;
	public static  string GREMLIN_DIE = string.Empty;
	public static  string GREMLIN_HIT = string.Empty;
	public static  string MOTH_DIE = string.Empty;
	public static  string MOTH_HIT = string.Empty;
	public static  string NEKOBO_DIE = string.Empty;
	public static  string NEKOBO_HIT = string.Empty;
	public static  string SEEKER_DIE = string.Empty;
	public static  string SEEKER_HIT = string.Empty;
	public static  string SLUGOOM_DIE = string.Empty;
	public static  string SLUGOOM_HIT = string.Empty;
	public static  string SNAPPER_DIE = string.Empty;
	public static  string SNAPPER_HIT = string.Empty;
	public static  string SPIKEEYE_DIE = string.Empty;
	public static  string SPIKEEYE_HIT = string.Empty;
	public static  string STINGER_DIE = string.Empty;
	public static  string STINGER_HIT = string.Empty;
	public static  string STONEGOLEM_DIE = string.Empty;
	public static  string STONEGOLEM_HIT = string.Empty;
	public static  string VARMINT_DIE = string.Empty;
	public static  string VARMINT_HIT = string.Empty;
	public static  string VICIOUSHERB_DIE = string.Empty;
	public static  string VICIOUSHERB_HIT = string.Empty;
	public static  string WILDMOSS_DIE = string.Empty;
	public static  string WILDMOSS_HIT = string.Empty;
	public static  string WILLOW_DIE = string.Empty;
	public static  string WILLOW_HIT = string.Empty;

}
