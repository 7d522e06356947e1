/*
 * Lets arrow keys step through a set of atlases and reapply face parts on a Spine skeleton from
 * the chosen atlas. Start caches the SkeletonAnimation on the same GameObject. Update moves a
 * clamped index on each Right or Left arrow press and passes the selected atlas, together with
 * female face slot, attachment and region names held by SlotNames, AttachmentNames and
 * RegionNames, to MeshPartsChanger.ChangeEquipment. The index and the cached animation are the
 * only state kept between frames.
 */
using UnityEngine;
using Spine.Unity;


public class TestHair : MonoBehaviour
{
    /// <summary>
    /// Atlases to cycle through, assigned in the Inspector; iCount indexes into it, so it needs at
    /// least one entry before an arrow key is pressed.
    /// </summary>
    public AtlasAsset[] m_Hair;


    /// <summary>
    /// Index of the current atlas in m_Hair; an int field defaults to 0, so the first atlas is
    /// selected until a key moves it.
    /// </summary>
    private int iCount;

    /// <summary>
    /// Set in Start, so it is null until Start has run on this component.
    /// </summary>
    private SkeletonAnimation anim;

    /// <summary>
    /// Kept as a field so every key press reuses the same changer instance.
    /// </summary>
    MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
    /// <summary>
    /// Name tables read at the ChangeEquipment call; the female face entries are used from these
    /// objects rather than from the arrays declared below.
    /// </summary>
    SlotNames slotNames = new SlotNames();
    AttachmentNames attachmentNames = new AttachmentNames();
    RegionNames regionNames = new RegionNames();


    //hair
    //Male
    public readonly string[] male_hair_slot = { "hair1_r_sideburn", "bangs3", "hair2_top", "l_sideburn", "hair1_bangs1", "hair1_bangs2",
                                                                "hair3_bangs1", "hair3_bangs3", "hair3_bangs2", "hair2_hairback", "hair3_hairback", "hair1_hairside", "hair1_bangs4",
                                                                "hair1_hairback", "hair2_hairback", "hair3_hairback", "hair1_hairside", "hair1_bangs4", "hair1_hairback", "hair3_hairside"};

    /// <summary>
    /// Entries here line up by position with male_hair_slot and male_hair_region.
    /// </summary>
    public readonly string[] male_hair_attacgment = { "hair1_rsideburn", "hair1_bangs3" , "hair2_top" , "hair1_lsideburn", "hair1_bangs1", "hair1_bangs2" ,
                                                                    "hair3_bangs1", "hair3_bangs3", "hair3_bangs2" , "hair2_hairback" , "hair3_hairback" , "hair1_hairside" , "hair1_bangs4" , "hair1_hairback" ,
                                                                    "hair2_hairback" , "hair3_hairback" , "hair1_hairside" , "hair1_bangs4" , "hair1_hairback" ,"hair3_hairside"  };

    /// <summary>
    /// Region paths are the atlas-side names, each under a folder prefix.
    /// </summary>
    public readonly string[] male_hair_region = { "Chopped parts/hair/hair1_rsideburn", "Chopped parts/hair/hair1_bangs3",  "Chopped parts/hair/hair2_top" , "Chopped parts/hair/hair1_lsideburn", "Chopped parts/hair/hair1_bangs1",
                                                                "Chopped parts/hair/hair1_bangs2", "Chopped parts/hair/hair3_bangs1","Chopped parts/hair/hair3_bangs3",
                                                                "Chopped parts/hair/hair3_bangs2" , "Chopped parts/hair/hair2_hairback", "Chopped parts/hair/hair3_hairback", "Chopped parts/hair/hair1_hairside",
                                                                "Chopped parts/hair/hair1_bangs4" , "Chopped parts/hair/hair1_hairback", "Chopped parts/hair/hair2_hairback", "Chopped parts/hair/hair3_hairback",
                                                                "Chopped parts/hair/hair1_hairside" , "Chopped parts/hair/hair1_bangs4" ,"Chopped parts/hair/hair1_hairback", "Chopped parts/hair/hair3_hairside" };
    //Face
    public readonly string[] male_Face_slot = { "l_eye", "l_eyebrow", "l_eyeclosed", "l_eyeball", "lips", "mouth", "r_eye", "r_eyebrow", "r_eyeclosed", "r_eyeball" };
    /// <summary>
    /// Lines up by position with male_Face_slot and male_face_region.
    /// </summary>
    public readonly string[] male_face_attacgment = { "l_eye", "l_eyebrow", "l_eyeclosed", "l_eyeball", "lips", "mouth", "r_eye", "r_eyebrow", "r_eyeclosed", "r_eyeball" };
    public readonly string[] male_face_region = { "Chopped parts/face/l_eye",  "Chopped parts/face/l_eyebrow", "Chopped parts/face/l_eyeclosed", "Chopped parts/face/l_eyeball", "Chopped parts/face/lips", "Chopped parts/face/mouth",
                                                               "Chopped parts/face/r_eye", "Chopped parts/face/r_eyebrow","Chopped parts/face/r_eyeclosed", "Chopped parts/face/r_eyeball", };
    //Female
    //hair
    public readonly string[] female_hair_slot = { "hair_1 hair back", "Chopped parts/hair/hair_2 side", "hair_2 hair back", "Chopped parts/hair/hair_2 l_sideburn", "hair_3 hair back","hair_3 side",
                                                                    "hair_1 l_sideburn", "hair_3 r_sideburn", "hair_1 bangs1", "hair_1 bangs2" , "hair_1 bangs3" , "hair_2 r_sideburn" , "hair_2 bangs2" , "hair_3 bangs2" ,
                                                                    "hair_3 bangs1" , "hair_1 r_sideburn" , "hair_3 l_sideburn" };

    /// <summary>
    /// Lines up by position with female_hair_slot and female_hair_region.
    /// </summary>
    public readonly string[] female_hair_attacgment = {"hair_1 hair back", "hair_2 side", "hair_2 hair back", "hair_2 l_sideburn", "hair_3 hair back","hair_3 side",
                                                                    "hair_1 l_sideburn", "hair_3 r_sideburn", "hair_1 bangs1", "hair_1 bangs2" , "hair_1 bangs3" , "hair_2 r_sideburn" , "hair_2 bangs2" , "hair_3 bangs2" ,
                                                                    "hair_3 bangs1" , "hair_1 r_sideburn" , "hair_3 l_sideburn" };

    public readonly string[] female_hair_region = { "Chopped parts/hair/hair_1 hair back",  "Chopped parts/hair/hair_2 side","Chopped parts/hair/hair_2 hair back", "Chopped parts/hair/hair_2 l_sideburn", "Chopped parts/hair/hair_3 hair back",
                                                                "Chopped parts/hair/hair_3 side", "Chopped parts/hair/hair_1 l_sideburn" ,"Chopped parts/hair/hair_3 r_sideburn", "Chopped parts/hair/hair_1 bangs1", "Chopped parts/hair/hair_1 bangs2", "Chopped parts/hair/hair_1 bangs3",
                                                               "Chopped parts/hair/hair_2 r_sideburn", "Chopped parts/hair/hair_2 bangs2", "Chopped parts/hair/hair_3 bangs2", "Chopped parts/hair/hair_3 bangs1", "Chopped parts/hair/hair_1 r_sideburn","Chopped parts/hair/hair_3 l_sideburn"};

    //face
    public readonly string[] female_Face_slot = { "23 - head base", "l_eye", "l_eyebrow", "l_eyeclosed", "l_eyeball", "lips", "mouth", "r_eye", "r_eyebrow", "r_eyeclosed", "r_eyeball" };
    /// <summary>
    /// Lines up by position with female_Face_slot and female_face_region; the first entry pairs the
    /// head slot with a "head" attachment.
    /// </summary>
    public readonly string[] female_face_attacgment = { "head", "l_eye", "l_eyebrow", "l_eyeclosed", "l_eyeball", "lips", "mouth", "r_eye", "r_eyebrow", "r_eyeclosed", "r_eyeball" };
    public readonly string[] female_face_region = { "Chopped parts/face/23 - head base", "Chopped parts/face/l_eye", "Chopped parts/face/l_eyebrow", "Chopped parts/face/l_eyeclosed", "Chopped parts/face/l_eyeball", "Chopped parts/face/lips", "Chopped parts/face/mouth",
                                                               "Chopped parts/face/r_eye", "Chopped parts/face/r_eyebrow","Chopped parts/face/r_eyeclosed", "Chopped parts/face/r_eyeball", };
    // Use this for initialization
    void Start()
    {

        // Needs a SkeletonAnimation on the same GameObject for the later ChangeEquipment calls.
        anim = GetComponent<SkeletonAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        // The atlas is reapplied only in a frame where an arrow key went down, not while it is
        // held.
        if (Input.GetKeyDown(KeyCode.RightArrow) == true || Input.GetKeyDown(KeyCode.LeftArrow) == true)
        {
            // If both arrows go down in the same frame, Right is checked first and Left is
            // ignored.
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                iCount += 1;
                // Both clamps run after the step, keeping iCount in 0 to m_Hair.Length - 1.
                if (iCount < 0)
                {
                    iCount = 0;
                }
                // With three atlases and iCount at 2, Right gives 3, which is set back to 2, so
                // the last atlas stays selected.
                if (iCount >= m_Hair.Length)
                {
                    iCount = m_Hair.Length -1;
                }
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                // At iCount 0, Left gives -1, which the next check resets to 0.
                iCount -= 1;
                if (iCount < 0)
                {
                    iCount = 0;
                }
                // Only reachable if m_Hair has shrunk since the index was last set.
                if (iCount >= m_Hair.Length)
                {
                    iCount = m_Hair.Length - 1;
                }
            }

            // Runs even when the clamp left iCount unchanged, so pressing past either end
            // reapplies the same atlas. Passes this component as the last argument to
            // ChangeEquipment.
            meshPartsChanger.ChangeEquipment(anim, slotNames.female_Face_slot, attachmentNames.female_Face_attachment, m_Hair[iCount], regionNames.female_Face_region, this);
        }
    }
}
