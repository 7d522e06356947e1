/*
 * Holds Spine attachment names, grouped by equipment piece and by hair or face part. Each array
 * lines up index by index with the array of the same name in SlotNames and RegionNames. Together
 * they form slot, attachment and region triples, which is the shape of the three parallel arrays
 * that MeshPartsChanger.ChangeEquipment reads.
 */
using UnityEngine;

public class AttachmentNames {

	/// <summary>
	/// Entry i names an attachment in the Armor1 skin, in the slot at SlotNames.SHIRTMALE[i]. For
	/// example, index 2, "Shirt C", sits in slot "left upper arm2" and is given region "Shirt J".
	/// </summary>
	public string[] SHIRTMALE = new string[]{"Shirt A", "Shirt B", "Shirt C", "Shirt D", "Shirt E", "Shirt F"};
	public string[] SHIRTFEMALE = new string[]{"Shirt A", "Shirt B", "Shirt C", "Shirt D", "Shirt E", "Shirt F", "Shirt G"};
	public string[] SHORTMALE = new string[]{"Short A", "Short B", "Short C"};
	public string[] SHORTFEMALE = new string[]{"Skirt A", "Skirt B", "Skirt C", "Skirt D", "Skirt E", "Skirt F", "Skirt G"};
	/// <summary>
	/// "Gloves B" and "Gloves C" share the "left hand" slot, so that slot name appears twice in
	/// SlotNames.GLOVES and each attachment is re-pointed on its own.
	/// </summary>
	public string[] GLOVES = new string[]{"Gloves A", "Gloves B", "Gloves C", "Gloves D", "Gloves E"};
	public string[] BOOTSMALE = new string[]{"Boots A", "Boots B", "Boots C", "Boots D", "Boots E"};
	public string[] BOOTSFEMALE = new string[]{"Boots A", "Boots B", "Boots C", "Boots D", "Boots E", "Boots F"};
	public string[] SWORD = new string[]{"sword"};


	/// <summary>
	/// Holds 24 entries, the same count as RegionNames.female_hair_region and
	/// SlotNames.female_hair_slot, in the same order.
	/// </summary>
	public readonly string[] female_hair_attacgment = new string[]{"hair_3 side", "hair_2 side", "hair_2 hair back", "hair_1 hair back1", "hair_1 hair back2", 
		"hair_1 hair back3", "hair_1 hair back4", "hair_1 hair back5", "hair_2 l_sideburn", "hair_3 hair back1", "hair_3 hair back2", "hair_3 hair back3", "hair_3 hair back4",
		"hair_1 l_sideburn", "hair_3 r_sideburn", "hair_1 bangs1", "hair_1 bangs2", "hair_1 bangs3", "hair_2 r_sideburn", "hair_2 bangs2", "hair_3 bangs2", "hair_3 bangs1", "hair_1 r_sideburn",
		"hair_3 l_sideburn"};

	/// <summary>
	/// Holds 17 entries: "hair_1 hair back" and "hair_3 hair back" appear whole here, where the
	/// list above has numbered back pieces.
	/// </summary>
	public readonly string[] female_hair_attacgment2 = new string[]{"hair_1 hair back", "hair_2 side", "hair_2 hair back",
		"hair_2 l_sideburn", "hair_3 hair back", "hair_3 side",
		"hair_1 l_sideburn", "hair_3 r_sideburn", "hair_1 bangs1", "hair_1 bangs2", "hair_1 bangs3", "hair_2 r_sideburn", "hair_2 bangs2", "hair_3 bangs2", "hair_3 bangs1", "hair_1 r_sideburn",
		"hair_3 l_sideburn"};

	public readonly string[] female_Face_attachment = new string[]{"head", "l_eye", "l_eyebrow", "l_eyeclosed", "l_eyeball", "lips", "mouth",
		"r_eye", "r_eyebrow", "r_eyeclosed", "r_eyeball"};

	/// <summary>
	/// Several names repeat, for example "hair2_hairback" at index 10 and 15. The matching slot and
	/// region arrays repeat them at the same positions, so a repeat sets the same region again.
	/// </summary>
	public readonly string[] male_hair_attacgment = new string[]{"hair1_rsideburn", "hair1_bangs3", "hair2_top", "Hair2_Side", "hair1_lsideburn", "hair1_bangs1", 
		"hair1_bangs2", "hair3_bangs1", "hair3_bangs3", "hair3_bangs2", "hair2_hairback", "hair3_hairback", "hair1_hairside", "hair1_bangs4", "hair1_hairback", "hair2_hairback",
		"hair3_hairback", "hair1_hairside", "hair1_bangs4", "hair1_hairback", "hair3_hairside"};

	/// <summary>
	/// Holds ten entries, with no "head" entry as the female list has at index 0.
	/// </summary>
	public readonly string[] male_Face_attachment = new string[]{"l_eye", "l_eyebrow", "l_eyeclosed", "l_eyeball", "lips", "mouth",
		"r_eye", "r_eyebrow", "r_eyeclosed", "r_eyeball"};
}
