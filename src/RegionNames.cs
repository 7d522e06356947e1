/*
 * Lists atlas region names that pair, index by index, with the arrays of the same name in
 * SlotNames and AttachmentNames. MeshChanger looks each name up whole with FindRegion, and the
 * folder-style prefix is part of that name. A name the atlas lacks leaves its attachment
 * unchanged. Every array here has the same length as its two counterparts.
 */
using UnityEngine;

public class RegionNames {


	/// <summary>
	/// Index 0 pairs slot "top" and attachment "Shirt A" with region "16 - top". Index 1 puts
	/// "Shirt B", in the same slot, on region "16 - top C".
	/// </summary>
	public string[] SHIRTMALE = new string[]{"Chopped parts/set/basic/16 - top", "Chopped parts/set/basic/16 - top C", "Chopped parts/set/basic/Shirt J", "Chopped parts/set/basic/3 - left upper arm", "Chopped parts/set/basic/Shirt I", "Chopped parts/set/basic/18 - right upper arm"};
	/// <summary>
	/// The seventh entry adds the breasts region for attachment "Shirt G" in slot "betty boob",
	/// which the male list does not have.
	/// </summary>
	public string[] SHIRTFEMALE = new string[]{"Chopped parts/set/basic/16 - top", "Chopped parts/set/basic/16 - top C", "Chopped parts/set/basic/Shirt J", "Chopped parts/set/basic/3 - left upper arm", "Chopped parts/set/basic/Shirt I", "Chopped parts/set/basic/18 - right upper arm", "Chopped parts/set/basic/breasts"};
	public string[] SHORTMALE = new string[]{"Chopped parts/set/basic/9 - left upper leg", "Chopped parts/set/basic/12 - right upper leg", "Chopped parts/set/basic/pelvis presley"};
	/// <summary>
	/// The four skirt regions pair with slots "brook skirt 1" to "brook skirt 4". The last three
	/// entries repeat the SHORTMALE regions.
	/// </summary>
	public string[] SHORTFEMALE = new string[]{"Chopped parts/set/basic/brook skirt 1", "Chopped parts/set/basic/brook skirt 2", "Chopped parts/set/basic/brook skirt 3", "Chopped parts/set/basic/brook skirt 4", "Chopped parts/set/basic/9 - left upper leg", "Chopped parts/set/basic/12 - right upper leg", "Chopped parts/set/basic/pelvis presley"};
	/// <summary>
	/// Indexes 1 and 2 share slot "left hand": "Gloves B" gets "1 - left hand" and "Gloves C" gets
	/// "1 - left hand openedRAW".
	/// </summary>
	public string[] GLOVES = new string[]{"Chopped parts/set/basic/4 - left lower arm", "Chopped parts/set/basic/1 - left hand", "Chopped parts/set/basic/1 - left hand openedRAW", "Chopped parts/set/basic/20 - right lower arm", "Chopped parts/set/basic/19 - right hand"};
	public string[] BOOTSMALE = new string[]{"Chopped parts/set/basic/7 - left lower leg", "Chopped parts/set/basic/8 - left foot", "Chopped parts/set/basic/11 - right lower leg + foot", "Chopped parts/set/basic/11 - right lower leg", "Chopped parts/set/basic/8 - left foot"};
	public string[] BOOTSFEMALE = new string[]{"Chopped parts/set/basic/7 - left lower leg + foot", "Chopped parts/set/basic/7 - left lower leg", "Chopped parts/set/basic/8 - left foot", "Chopped parts/set/basic/11 - right lower leg + foot", "Chopped parts/set/basic/11 - right lower leg", "Chopped parts/set/basic/8 - left foot"};
	/// <summary>
	/// Forms a single triple: slot "sword", attachment "sword" and this Zweihander region.
	/// </summary>
	public string[] SWORD = new string[]{"Chopped parts/weapons/Zweihander"};


	/// <summary>
	/// Each of the 24 regions is its attachment name with the hair folder prefixed. The order
	/// matches AttachmentNames.female_hair_attacgment, not the 17-entry female_hair_attacgment2.
	/// </summary>
	public readonly string[] female_hair_region = new string[]{"Chopped parts/hair/hair_3 side", "Chopped parts/hair/hair_2 side", "Chopped parts/hair/hair_2 hair back", "Chopped parts/hair/hair_1 hair back1", "Chopped parts/hair/hair_1 hair back2", 
			"Chopped parts/hair/hair_1 hair back3", "Chopped parts/hair/hair_1 hair back4", "Chopped parts/hair/hair_1 hair back5", "Chopped parts/hair/hair_2 l_sideburn", 
			"Chopped parts/hair/hair_3 hair back1", "Chopped parts/hair/hair_3 hair back2", "Chopped parts/hair/hair_3 hair back3", "Chopped parts/hair/hair_3 hair back4",
			"Chopped parts/hair/hair_1 l_sideburn", "Chopped parts/hair/hair_3 r_sideburn", "Chopped parts/hair/hair_1 bangs1", "Chopped parts/hair/hair_1 bangs2", "Chopped parts/hair/hair_1 bangs3", "Chopped parts/hair/hair_2 r_sideburn", "Chopped parts/hair/hair_2 bangs2", 
			"Chopped parts/hair/hair_3 bangs2", "Chopped parts/hair/hair_3 bangs1", "Chopped parts/hair/hair_1 r_sideburn",
			"Chopped parts/hair/hair_3 l_sideburn"};

				/// <summary>
				/// Index 0 pairs attachment "head" in slot "23 - head base" with the head base
				/// region. The other ten entries match male_Face_region.
				/// </summary>
				public readonly string[] female_Face_region = new string[]{"Chopped parts/face/23 - head base", 
			"Chopped parts/face/l_eye", "Chopped parts/face/l_eyebrow", "Chopped parts/face/l_eyeclosed", "Chopped parts/face/l_eyeball", "Chopped parts/face/lips", "Chopped parts/face/mouth",
			"Chopped parts/face/r_eye", "Chopped parts/face/r_eyebrow", "Chopped parts/face/r_eyeclosed", "Chopped parts/face/r_eyeball"};

			/// <summary>
			/// Index 3 maps attachment "Hair2_Side" in slot "hair2_top_side" to region
			/// "hair2_top_side". At every other index, the region name is the attachment name with
			/// the folder prefixed.
			/// </summary>
			public readonly string[] male_hair_region = new string[]{"Chopped parts/hair/hair1_rsideburn", "Chopped parts/hair/hair1_bangs3", 
			"Chopped parts/hair/hair2_top", "Chopped parts/hair/hair2_top_side", "Chopped parts/hair/hair1_lsideburn", "Chopped parts/hair/hair1_bangs1", 
			"Chopped parts/hair/hair1_bangs2", "Chopped parts/hair/hair3_bangs1", "Chopped parts/hair/hair3_bangs3", "Chopped parts/hair/hair3_bangs2", 
			"Chopped parts/hair/hair2_hairback", "Chopped parts/hair/hair3_hairback", "Chopped parts/hair/hair1_hairside", "Chopped parts/hair/hair1_bangs4", "Chopped parts/hair/hair1_hairback", "Chopped parts/hair/hair2_hairback",
			"Chopped parts/hair/hair3_hairback", "Chopped parts/hair/hair1_hairside", "Chopped parts/hair/hair1_bangs4", "Chopped parts/hair/hair1_hairback", "Chopped parts/hair/hair3_hairside"};

			public readonly string[] male_Face_region = new string[]{"Chopped parts/face/l_eye", "Chopped parts/face/l_eyebrow", "Chopped parts/face/l_eyeclosed", "Chopped parts/face/l_eyeball", "Chopped parts/face/lips", "Chopped parts/face/mouth",
			"Chopped parts/face/r_eye", "Chopped parts/face/r_eyebrow", "Chopped parts/face/r_eyeclosed", "Chopped parts/face/r_eyeball"};
}
