/*
 * Holds fixed, user-facing error messages as string constants for inventory, companion, material
 * and gold shortages.
 */
using UnityEngine;

public class DynamicErrorNames
{

	/// <summary>
	/// The first seven messages are in English, and some state a threshold of 4 free spaces in the
	/// text itself.
	/// </summary>
	public const string LESS_THAN_FOUR_SPACES_INVENTORY = "Insufficient inventory space.";
	public const string LESS_THAN_FOUR_SPACES_COMPANION = "Your companion inventory has less than 4 spaces left. Please free up space to make room for new companions.";
	public const string LESS_THAN_FOUR_SPACES_INVENTORY_AND_COMPANION = "Your companion and equipment inventory has less than 4 spaces left. Please free up space to make room for new companions.";
	/// <summary>
	/// Unlike the space-threshold messages above, these two say that rewards cannot be received at
	/// all.
	/// </summary>
	public const string NO_SPACE_INVENTORY = "Inventory is full. Rewards cannot be received.";
	public const string NO_SPACE_COMPANION = "Companion Inventory is full. Reward Companion cannot be received.";
	public const string INSUFFICIENT_MATERIAL = "Insufficient material.";
	public const string INSUFFICIENT_GOLD = "Insufficient gold.";
    /// <summary>
    /// The remaining seven are Korean-language messages, one for each bag type in the constant
    /// names.
    /// </summary>
    public const string NO_SPACE_WEAPON_INVENTORY = "무기구 가방에 공간이 부족합니다.";
    public const string NO_SPACE_ARMOR_INVENTORY = "방어구 가방에 공간이 부족합니다.";
    public const string NO_SPACE_CONSUMABLE_INVENTORY = "아이템 가방에 공간이 부족합니다.";
    public const string NO_SPACE_MARTERIAL_INVENTORY = "재료 가방에 공간이 부족합니다.";
    public const string NO_SPACE_COMPANION_INVENTORY = "동료 가방에 공간이 부족합니다.";
    public const string NO_SPACE_ACCESSORY_INVENTORY = "장신구 가방에 공간이 부족합니다.";
    public const string NO_SPACE_COSTUM_INVENTORY = "코스튬 가방에 공간이 부족합니다.";
}
