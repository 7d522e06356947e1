/*
 * Display names of HP and MP potions, five tiers each, kept as string constants.
 */
using UnityEngine;

public class ItemNames : MonoBehaviour
{
	public const string SMALL_HP_POTION = "Small HP Potion";
	public const string MEDIUM_HP_POTION = "Medium HP Potion";
	public const string LARGE_HP_POTION = "Large HP Potion";
	public const string SUPER_HP_POTION = "Superlative Potion(HP)";
	/// <summary>
	/// The Artisans tier uses mixed-case constant names, unlike the other tiers.
	/// </summary>
	public const string Artisans_HP_Potion = "Artisans Potion(HP)";

	public const string SMALL_MP_POTION = "Small MP Potion";
	public const string MEDIUM_MP_POTION = "Medium MP Potion";
	public const string LARGE_MP_POTION = "Large MP Potion";
	public const string SUPER_MP_POTION = "Superlative Potion(MP)";
	public const string Artisans_MP_Potion = "Artisans Potion(MP)";
}
