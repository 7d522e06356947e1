/*
 * Runs the character customizing screen, where arrow buttons cycle hair and face styles for the
 * gender chosen by GameInformation.CharacterPlayer (0 male, otherwise female). An arrow press
 * wraps the style index within 0 to 2. Initalized then refreshes the labels and writes the index
 * back to GameInformation, and MeshChange swaps the matching skeleton attachments using a region
 * from that gender's atlas asset bundle. Start shows the screen only when the current gender has
 * no name yet, and otherwise loads the saved styles and hides it. Awake sets the static instance
 * and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class CustomizingScreen : ActiveScreen {

    /// <summary>
    /// 커스터마이징 화면 싱글톤 인스턴스
    /// </summary>

    static CustomizingScreen instance;

    public SkeletonAnimation maleChar;

    public SkeletonAnimation femaleChar;

    MeshPartsChanger meshPartsChanger = new MeshPartsChanger();

    SlotNames slotNames = new SlotNames();
    AttachmentNames attachmentNames = new AttachmentNames();
    RegionNames regionNames = new RegionNames();

    [HideInInspector]
    public int Gender;

    [Header("Hair")]
    [Space(10f)]
    public Text m_HairLabel;
    public Button m_HairLaftButton;
    public Button m_HairRightButton;

    /// <summary>
    /// Style indices stay within 0 to 2 through Plus and Minus; labels show index plus one, so 0
    /// reads as "Basic Hair 1".
    /// </summary>
    [HideInInspector]
    public int m_FemaleHairNumber;
    [HideInInspector]
    public int m_MaleHairNumber;

    [Header("Face")]
    [Space(10f)]
    public Text m_FaceLabel;
    public Button m_FaceLaftButton;
    public Button m_FaceRightButton;

    [HideInInspector]
    public int m_FemaleFaceNumber;
    [HideInInspector]
    public int m_MaleFaceNumber;

    /// <summary>
    /// 커스터마이징 화면 오브젝트 얻어오기
    /// </summary>
    public static CustomizingScreen Get
    {
        // Tries the cached instance, then a scene search, then a new GameObject with the component
        // added, so callers get an instance even when none was set up.
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CustomizingScreen>();

                if (instance == null)
                {
                    GameObject go = new GameObject("CustomizeingScreen");
                    instance = go.AddComponent<CustomizingScreen>();
                }
            }
            return instance;
        }
    }

    public enum ArrowDirection
    {
        Left,
        Right
    }

    void Awake()
    {
        // Assigned here, before any Start, so Get returns this object without searching the scene.
        instance = this;

        // Each lambda binds a button to a fixed direction, so both arrows share one handler per
        // feature.
        m_HairLaftButton.onClick.AddListener(() =>
        {
            OnHiarChange(ArrowDirection.Left);
        });

        m_HairRightButton.onClick.AddListener(() =>
        {
            OnHiarChange(ArrowDirection.Right);
        });

        m_FaceLaftButton.onClick.AddListener(() =>
        {
            OnFaceChange(ArrowDirection.Left);
        });

        m_FaceRightButton.onClick.AddListener(() =>
        {
            OnFaceChange(ArrowDirection.Right);
        });
    }

    // Use this for initialization
    void Start()
    {

        // A stored name means the character already exists, so its saved styles are loaded and the
        // screen stays hidden; without a name, the screen is shown for creation.
        if (GameInformation.CharacterPlayer == 1)
        {
            if (!string.IsNullOrEmpty(GameInformation.FemaleName))
            {
                m_FemaleHairNumber = GameInformation.FemaleHair;
                m_FemaleFaceNumber = GameInformation.FemaleFace;

                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }            
        }
        else
        {
            if (!string.IsNullOrEmpty(GameInformation.MaleName))
            {
                m_MaleHairNumber = GameInformation.MaleHair;
                m_MaleFaceNumber = GameInformation.MaleFace;

                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }

        // Requires the parent to carry a Canvas.
        transform.parent.GetComponent<Canvas>().sortingOrder = 0;

        // Runs even when the screen is hidden, to set the labels and write the loaded indices
        // back.
        Initalized();
    }

    public override void Show()
    {
        // All four indices go back to 0 before Initalized, so the current gender's saved styles in
        // GameInformation become 0 as well.
        m_FemaleHairNumber = 0;
        m_MaleHairNumber = 0;

        m_FemaleFaceNumber = 0;
        m_MaleFaceNumber = 0;

        Initalized();

        base.Show();
    }

    /// <summary>
    /// Writes only the current gender's two indices to GameInformation; the other gender's stored
    /// values are left alone.
    /// </summary>
    public void Initalized()
    {
        m_HairLabel.text = string.Format(Localization.Localize("Basic Hair {0}"),
            (GameInformation.CharacterPlayer == 0) ? m_MaleHairNumber + 1 : m_FemaleHairNumber + 1);
        m_FaceLabel.text = string.Format(Localization.Localize("Basic Face {0}"),
            (GameInformation.CharacterPlayer == 0) ? m_MaleFaceNumber + 1 : m_FemaleFaceNumber + 1);

        if(GameInformation.CharacterPlayer == 0)
        {
            GameInformation.MaleHair = m_MaleHairNumber;
            GameInformation.MaleFace = m_MaleFaceNumber;
        }
        else
        {
            GameInformation.FemaleHair = m_FemaleHairNumber;
            GameInformation.FemaleFace = m_FemaleFaceNumber;
        }
    }

    /// <summary>
    /// Order matters: the index changes first, Initalized stores it, and then the atlas asset is
    /// named from the new index, e.g. male index 2 gives "MaleNormalHair 2".
    /// </summary>
    public void OnHiarChange(ArrowDirection arrowDirection)
    {
        switch(arrowDirection)
        {
            case ArrowDirection.Left:
                {
                    if (GameInformation.CharacterPlayer == 0)
                    {
                        m_MaleHairNumber = Minus(m_MaleHairNumber);
                    }
                    else
                    {
                        m_FemaleHairNumber = Minus(m_FemaleHairNumber);
                    }
                }
                break;
            case ArrowDirection.Right:
                {
                    if (GameInformation.CharacterPlayer == 0)
                    {
                        m_MaleHairNumber = Plus(m_MaleHairNumber);
                    }
                    else
                    {
                        m_FemaleHairNumber = Plus(m_FemaleHairNumber);
                    }
                }
                break;
        }

        Initalized();

        if (GameInformation.CharacterPlayer == 0)
        {   
            MeshChange(maleChar, slotNames.male_hair_slot, attachmentNames. male_hair_attacgment, regionNames.male_hair_region,
                AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, "MaleNormalHair " + m_MaleHairNumber));                
        }
        else
        {
            MeshChange(femaleChar, slotNames.female_hair_slot, attachmentNames.female_hair_attacgment, regionNames.female_hair_region,
                AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, "FemaleNormalHair " + m_FemaleHairNumber));                
        }
    }


    public void OnFaceChange(ArrowDirection arrowDirection)
    {
        switch (arrowDirection)
        {
            case ArrowDirection.Left:
                {
                    if (GameInformation.CharacterPlayer == 0)
                    {
                        m_MaleFaceNumber = Minus(m_MaleFaceNumber);
                    }
                    else
                    {
                        m_FemaleFaceNumber = Minus(m_FemaleFaceNumber);
                    }
                }
                break;

            case ArrowDirection.Right:
                {
                    if (GameInformation.CharacterPlayer == 0)
                    {
                        m_MaleFaceNumber = Plus(m_MaleFaceNumber);
                    }
                    else
                    {
                        m_FemaleFaceNumber = Plus(m_FemaleFaceNumber);
                    }
                }
                break;
        }

        Initalized();

        if (GameInformation.CharacterPlayer == 0)
        {
            MeshChange(maleChar, slotNames.male_Face_slot, attachmentNames.male_Face_attachment, regionNames.male_Face_region,
                AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, "MaleNormalFace " + m_MaleFaceNumber));
        }
        else
        {
            MeshChange(femaleChar, slotNames.female_Face_slot, attachmentNames.female_Face_attachment, regionNames.female_Face_region,
                AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, "FemaleNormalFace " + m_FemaleFaceNumber));
        }
    }

    /// <summary>
    /// Uses a fresh MeshPartsChanger on each call and passes this screen as the last argument to
    /// ChangeEquipment.
    /// </summary>
    void MeshChange(SkeletonAnimation Character, string[] slots, string[] attach, string[] region, AtlasAsset atlasAsset)
    {
        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();

        meshPartsChanger.ChangeEquipment(Character, slots, attach, atlasAsset, region, this);
    }

    /// <summary>
    /// Wraps downward within 0 to 2: 0 becomes 2 and 2 becomes 1; a value above 2 just decreases by
    /// one.
    /// </summary>
    int Minus(int number)
    {
        if ((number - 1) < 0) {
            number = 2;
        }   
        else
            --number;

        return number;
    }

    /// <summary>
    /// Wraps upward within 0 to 2: 2 becomes 0 and 0 becomes 1; a negative value just increases by
    /// one.
    /// </summary>
    int Plus(int number)
    {
        if ((number + 1) > 2)
        {
            number = 0;
        }
        else
            ++number;

        return number;
    }

    /// <summary>
    /// Applies the same name-based visibility rule as Start, but writes the current indices into
    /// GameInformation instead of reading them.
    /// </summary>
    public void ViewSet()
    {
        if (GameInformation.CharacterPlayer == 1)
        {
            if (!string.IsNullOrEmpty(GameInformation.FemaleName))
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }

            GameInformation.FemaleHair = m_FemaleHairNumber;
            GameInformation.FemaleFace = m_FemaleFaceNumber;
            
        }
        else
        {
            if (!string.IsNullOrEmpty(GameInformation.MaleName))
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }

            GameInformation.MaleHair = m_MaleHairNumber;
            GameInformation.MaleFace = m_MaleFaceNumber;
        }
    }

    public void HideCustomScreen()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clearing instance makes the next Get search for or create a new screen.
    /// </summary>
    void OnDestroy()
    {
        base.OnDestroy();

        maleChar = null;
        femaleChar = null;

        instance = null;
    }
}
