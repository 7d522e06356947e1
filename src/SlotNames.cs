/*
 * Lists skeleton slot names, found with FindSlotIndex, one per index in step with the arrays of
 * the same name in AttachmentNames and RegionNames. A slot repeats when it holds more than one
 * attachment to re-point, as "top" does for "Shirt A" and "Shirt B". An unknown slot name makes
 * FindAttachment yield null, and MeshChanger then skips that entry.
 */
using UnityEngine;

public class SlotNames {



	public string[] SHIRTMALE = new string[]{"top", "top", "left upper arm2", "left upper arm", "right upper arm2", "right upper arm"};
	public string[] SHIRTFEMALE = new string[]{"top", "top", "left upper arm2", "left upper arm", "right upper arm2", "right upper arm", "betty boob"};
	public string[] SHORTMALE = new string[]{"left upper leg", "right upper leg", "pelvis presley"};
	public string[] SHORTFEMALE = new string[]{"brook skirt 1", "brook skirt 2", "brook skirt 3", "brook skirt 4", "left upper leg", "right upper leg", "pelvis presley"};
	/// <summary>
	/// "left hand" appears twice, once for "Gloves B" and once for "Gloves C".
	/// </summary>
	public string[] GLOVES = new string[]{"left lower arm", "left hand", "left hand", "right lower arm", "right hand"};
	/// <summary>
	/// Index 3 repeats "right lower leg" for a second boot attachment, "Boots D", after "Boots C"
	/// at index 2.
	/// </summary>
	public string[] BOOTSMALE = new string[]{"left lower leg", "left foot", "right lower leg", "right lower leg", "right foot"};
	public string[] BOOTSFEMALE = new string[]{"left lower leg", "left lower leg", "left foot", "right lower leg", "right lower leg", "right foot"};
	public string[] SWORD = new string[]{"sword"};

	/// <summary>
	/// Holds 24 slots in the same order as the female hair attachment and region lists.
	/// </summary>
	public readonly string[] female_hair_slot = new string[]{"hair_3 side", "Chopped parts/hair/hair_2 side", "hair_2 hair back", "hair_1 hair back1", "hair_1 hair back2", 
			"hair_1 hair back3", "hair_1 hair back4", "hair_1 hair back5", "Chopped parts/hair/hair_2 l_sideburn", 
			"Chopped parts/hair/hair_3 hair back1", "Chopped parts/hair/hair_3 hair back2", "Chopped parts/hair/hair_3 hair back3", "Chopped parts/hair/hair_3 hair back4",
			"hair_1 l_sideburn", "hair_3 r_sideburn", "hair_1 bangs1", "hair_1 bangs2", "hair_1 bangs3", "hair_2 r_sideburn", "hair_2 bangs2", 
			"hair_3 bangs2", "hair_3 bangs1", "hair_1 r_sideburn",
			"hair_3 l_sideburn"};

				/// <summary>
				/// Index 0 is the head slot for attachment "head"; male_Face_slot has no such
				/// entry.
				/// </summary>
				public readonly string[] female_Face_slot = new string[]{"23 - head base", 
			"l_eye", "l_eyebrow", "l_eyeclosed", "l_eyeball", "lips", "mouth",
			"r_eye", "r_eyebrow", "r_eyeclosed", "r_eyeball"};

			/// <summary>
			/// At indexes 0, 1, 3 and 4 the slot name differs from its attachment name; for
			/// example, slot "bangs3" holds "hair1_bangs3".
			/// </summary>
			public readonly string[] male_hair_slot = new string[]{"hair1_r_sideburn", "bangs3", 
			"hair2_top", "hair2_top_side", "l_sideburn", "hair1_bangs1", 
			"hair1_bangs2", "hair3_bangs1", "hair3_bangs3", "hair3_bangs2", 
			"hair2_hairback", "hair3_hairback", "hair1_hairside", "hair1_bangs4", "hair1_hairback", "hair2_hairback",
			"hair3_hairback", "hair1_hairside", "hair1_bangs4", "hair1_hairback", "hair3_hairside"};

			public readonly string[] male_Face_slot = new string[]{"l_eye", "l_eyebrow", "l_eyeclosed", "l_eyeball", "lips", "mouth",
			"r_eye", "r_eyebrow", "r_eyeclosed", "r_eyeball"};
}
