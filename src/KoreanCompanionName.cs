/*
 * Companion display names. Only the first four values are written in Hangul; the rest are in Latin
 * script.
 */
using UnityEngine;

public class KoreanCompanionName
{
	public const string TREANT_NAME_STRING = "트렌트";
	public const string NERISSA_NAME_STRING = "네리사";
	public const string SKELETON_PRINCE_NAME_STRING = "스켈렛톤 프린스";
	public const string FIRE_SERPENT_NAME_STRING = "파이어 서팬드";
	/// <summary>
	/// From here on, each value is the English name, for example "Big Hooves" and "Cave Orc".
	/// SLUGOOM_NAME_STRING is the only value that starts with a lowercase letter, and
	/// VERMINT_NAME_STRING holds "Varmint".
	/// </summary>
	public const string BIG_HOOVES_NAME_STRING = "Big Hooves";
	public const string CAVE_ORC_NAME_STRING = "Cave Orc";
	public const string PYROMANCER_NAME_STRING = "Pyromancer";
	public const string SABRETOOTH_NAME_STRING = "Sabretooth";
	public const string TRIBAL_WARRIOR_NAME_STRING = "Tribal Warrior";
	public const string WARLOCK_NAME_STRING = "Warlock";
	public const string BEAKED_SPEARMAN_NAME_STRING = "Beaked Spearman";
	public const string SEEKER_NAME_STRING = "Seeker";
	public const string SNAPPER_NAME_STRING = "Snapper";
	public const string NEKOBO_NAME_STRING = "Nekobo";
	public const string BABY_TROLL_NAME_STRING = "Baby Troll";
	public const string ARACHMITE_NAME_STRING = "Arachmite";
	public const string CHUNK_NAME_STRING = "Chunk";
	public const string VICIOUS_HERB_NAME_STRING = "Vicious Herb";
	public const string SLUGOOM_NAME_STRING = "slugoom";
	public const string GREMLIN_NAME_STRING = "Gremlin";
	public const string VERMINT_NAME_STRING = "Varmint";
}
