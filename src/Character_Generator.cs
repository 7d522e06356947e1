/*
 * Runs the character-select screen: Awake translates every active UI Text and swaps its font, and
 * Start resets boss-team state, optionally builds both Spine characters, spawns a tap indicator
 * and starts the screen's music. SetUpCharacters loads all male and female equipment atlases from
 * asset bundles into the public fields. It then runs startInitialize, which instantiates both
 * characters under Swordsman, dresses them through MeshPartsChanger and SkinMerge, leaves only the
 * one at index GameInformation.SwordsmanCount visible through OffMesh, and fills the stat panel.
 * State is shared through static GameInformation and SkinMerge fields, and the static coroutine
 * Update_Plyer_Playtime posts added play time to the server.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections.Generic;

//This code is to make a 3D Sprite Avatar

public class Character_Generator : MonoBehaviour {

    /***********************/
    // Public & Serialized Variable
    /***********************/


    public static Character_Generator CharGen;
    public static int g_nCharacterLevel;

    [SerializeField]
    GameObject pet;
    /// <summary>
    /// Turned on in Start only when the screen was not reached from the title screen.
    /// </summary>
    [SerializeField]
    GameObject mainCamera;


    /***********************/
    // Private Variable
    /***********************/
    GameObject tapIndicator;
    

    /// <summary>
    /// Created once by InstantiateMalePlayer and reused on later calls; its SkeletonAnimation is
    /// also handed to CustomizingScreen as maleChar.
    /// </summary>
    GameObject maleSwordsman;
    /// <summary>
    /// Created once by InstantiateFemalePlayer and reused afterwards; its SkeletonAnimation is
    /// handed to CustomizingScreen as femaleChar.
    /// </summary>
    GameObject femaleSwordsman;


    /// <summary>
    /// Screen position of the latest touch that began this frame, turned into a world position for
    /// the tap indicator.
    /// </summary>
    Vector3 fingerPos;

    float dualLoginTimer;

    // MALE Character Atlas //

    public AtlasAsset shirtAtlasMale;
    /// <summary>
    /// Like the shirt atlas, these are replaced with bundle assets by SetUpCharacters, so Inspector
    /// values only last until that call; hair and face are loaded again by SetAtlas when
    /// SwordsmanCount is 0.
    /// </summary>
    public AtlasAsset shortAtlasMale;
    public AtlasAsset glovesAtlasMale;
    public AtlasAsset bootsAtlasMale;
    public AtlasAsset swordAtlasMale;
    public AtlasAsset hairAtlasMale;
    public AtlasAsset faceAtlasMale;

    // FEMALE Character Atlas //
    public AtlasAsset shirtAtlasFemale;
    /// <summary>
    /// Filled from the female atlas bundle by SetUpCharacters; hair and face are loaded again by
    /// SetAtlas when SwordsmanCount is 1.
    /// </summary>
    public AtlasAsset shortAtlasFemale;
    public AtlasAsset glovesAtlasFemale;
    public AtlasAsset bootsAtlasFemale;
    public AtlasAsset swordAtlasFemale;
    public AtlasAsset hairAtlasFemale;
    public AtlasAsset faceAtlasFemale;

    // SET UP OBJECT // 

    public GameObject statInfo;
    /// <summary>
    /// Text targets written by SwordsmanMale and SwordsmanFemale; the level text is cleared when
    /// the chosen slot has an empty name.
    /// </summary>
    public GameObject characterName;
    public GameObject characterLevel;

    /// <summary>
    /// Parent of both character instances. The male is parented first and the female second, so
    /// with no other children, index 0 is male and index 1 is female, which is the index OffMesh
    /// takes from SwordsmanCount.
    /// </summary>
    public GameObject Swordsman;
    /// <summary>
    /// Only ever activated here, by BlockAllButton.
    /// </summary>
    public GameObject blockButton;

    public GameObject startButton;

    public AudioSource source;
    public GameObject femaleTest;
    /***********************/
    // Private Method
    /***********************/

    private void Awake()
    {
        dualLoginTimer = Time.timeSinceLevelLoad;

        // Screen.sleepTimeout is a global setting, so the display stays awake after leaving this
        // scene as well.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // CRC checking and the 520-byte transfer unit are set together and only when CRC is off;
        // if it was already on, the transfer unit is left as it was.
        if (!PhotonNetwork.CrcCheckEnabled)
        {
            PhotonNetwork.CrcCheckEnabled = true;
            PhotonNetwork.networkingPeer.MaximumTransferUnit = 520;
        }

        // SwordsmanCount starts equal to CharacterPlayer; SetAtlas and OffMesh read it as 0 for
        // the male slot and 1 for the female slot.
        GameInformation.SwordsmanCount = GameInformation.CharacterPlayer;
        GameInformation.DestroyChat = false;

        // Other code reaches the screen through this static field, so the last instance to run
        // Awake is the one it refers to.
        CharGen = this;

        // CHANGE TEXT TO HANGUL //
        var texts = FindObjectsOfType<Text>();
        // FindObjectsOfType returns only active objects, so labels under inactive objects keep
        // their untranslated text.
        foreach(Text text in texts)
        {
            // Every colon is removed, the rest is looked up, and one colon is put back at the end.
            // For example, "Name:" becomes Localize("Name") + ":". The continue skips the period
            // handling below.
            if(text.text.Contains(":"))
            {
                text.text = text.text.Replace(":", string.Empty);
                text.text = Localization.Localize(text.text);
                text.text = text.text + ":";
                // Each label gets the same named font from the text bundle, fetched once per
                // label.
                text.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
                text.fontStyle = FontStyle.Normal;
                continue;
            }

            // Every period is removed before lookup and is not restored, so "Loading..." is looked
            // up as "Loading".
            if (text.text.Contains("."))
            {
                text.text = text.text.Replace(".", string.Empty);
            }
            text.text = Localization.Localize(text.text);
            text.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
            text.fontStyle = FontStyle.Normal;
        }

    }

    void Start()
    {
        // Boss-team state is cleared each time this screen starts.
        GameInformation.BossteamState = GameInformation.TeamState.NO;
        GameInformation.BossTeamString = string.Empty;
        GameInformation.BossTeamData = null;

        GameInformation.isLogout = false;

        // SetUpCharacters sets this flag back to false, so returning to the screen rebuilds the
        // characters only if other code sets it again.
        if (GameInformation.setUp_CharacterSelect)
            SetUpCharacters();

        if (!GameInformation.isFromTitleScreen)
        {
            // Without the title-screen transition, the fade-out object is turned off and the
            // camera is enabled directly.
            Character_FadeOut.charFadeOut.DisableObj();

            mainCamera.SetActive(true);
        }

        // TAP INDICATOR //
        tapIndicator = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "TapIndicator"));

        // Music is started only when a BGM object exists and its clip has a different name, so
        // re-entering while this track plays does not restart it; with no BGM object, nothing is
        // played here.
        if(SoundManager.Instance.GetBgmObject() != null)
        {
            if (SoundManager.Instance.GetBgmObject().GetComponent<AudioSource>().clip.name != "BGMStartCharacterScreen")
                SoundManager.Instance.PlayBGM("BGMStartCharacterScreen", true);
        }
    }

    void Update()
    {
        // In Unity the Android back button also arrives as Escape. It toggles the quit
        // confirmation: it opens the panel if none is shown and force-hides it otherwise, and it
        // is ignored in the "LoadingScreen" scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(!SceneManager.GetActiveScene().name.Equals("LoadingScreen"))
            {
                if (UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") == null)
                {
                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
                    // The panel is looked up again after Show, so that IsQuit is set before the
                    // message is filled in.
                    DynamicYesNoConfirmationScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                    screen.IsQuit = true;
                    screen.InitializeMessage("Do you wish to exit the game?", string.Empty);
                }
                else
                {
                    UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
                }
            }
        }

        // MOUSE INDICATOR //

        for (int i = 0; i < Input.touchCount; ++i)
        {
            // Every touch that began this frame moves the indicator, so when several touches start
            // together, the last one decides where it ends up.
            Touch touch = Input.GetTouch(i);

            if (touch.phase == TouchPhase.Began)
            {

                fingerPos = Input.GetTouch(i).position;

                // Assigning an unchanged AnimationName does not replay a Spine animation, so
                // clearing it first makes the tap animation restart on every tap.
                tapIndicator.GetComponent<SkeletonAnimation>().AnimationName = null;
                tapIndicator.GetComponent<SkeletonAnimation>().AnimationName = "animation";

                // Uses Camera.main, so a camera tagged MainCamera must exist. The touch position
                // has z = 0, so the indicator lands at the camera's own depth plane.
                tapIndicator.transform.position = Camera.main.ScreenToWorldPoint(fingerPos);
            }
        }
    }

    /// <summary>
    /// WaitForSeconds(0) resumes about one frame later, so track 0 is checked every frame. When the
    /// current animation has finished and is not a select animation, a new random idle is picked,
    /// which chains idles without touching select animations.
    /// </summary>
    IEnumerator AnimationLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(0);
            if (maleSwordsman.GetComponent<SkeletonAnimation>().state.GetCurrent(0).IsComplete && !maleSwordsman.GetComponent<SkeletonAnimation>().AnimationName.Contains("[Character Select] Select"))
                maleSwordsman.GetComponent<SkeletonAnimation>().AnimationName = "[Character Select] Idle" + UnityEngine.Random.Range(1, 5);
        }
        
    }

    /// <summary>
    /// The prefab is instantiated only on the first call. Every call then picks an idle, starts
    /// AnimationLoop, applies seven equipment atlases, sets the costume and parents the instance
    /// under Swordsman.
    /// </summary>
    void InstantiateMalePlayer(GameObject characterPlayer)
    {
        if(maleSwordsman == null)
        {
            maleSwordsman = Instantiate(characterPlayer);

            CustomizingScreen.Get.maleChar = maleSwordsman.GetComponent<SkeletonAnimation>();
        }

        // Integer Random.Range excludes its upper bound, so this picks Idle1 to Idle4, for example
        // "[Character Select] Idle3".
        maleSwordsman.GetComponent<SkeletonAnimation>().AnimationName = "[Character Select] Idle" + UnityEngine.Random.Range(1, 5);
        StartCoroutine(AnimationLoop());
        // Each ChangeEquipment call pairs a slot name, an attachment name, an atlas and a region
        // name taken from these name holders. The gloves and sword names are the same ones the
        // female character uses.
        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
        SlotNames slotNamesClass = new SlotNames();
        AttachmentNames attachmentNamesClass = new AttachmentNames();
        RegionNames regionNames = new RegionNames();
        meshPartsChanger.ChangeEquipment(maleSwordsman.GetComponent<SkeletonAnimation>(), 
                                        slotNamesClass.SHIRTMALE, 
                                        attachmentNamesClass.SHIRTMALE,
                                        shirtAtlasMale,
                                        regionNames.SHIRTMALE, this);


        meshPartsChanger.ChangeEquipment(maleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.SHORTMALE,
                                        attachmentNamesClass.SHORTMALE,
                                        shortAtlasMale,
                                        regionNames.SHORTMALE, this);

        meshPartsChanger.ChangeEquipment(maleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.GLOVES,
                                        attachmentNamesClass.GLOVES,
                                        glovesAtlasMale,
                                        regionNames.GLOVES, this);

        meshPartsChanger.ChangeEquipment(maleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.BOOTSMALE,
                                        attachmentNamesClass.BOOTSMALE,
                                        bootsAtlasMale,
                                        regionNames.BOOTSMALE, this);

        meshPartsChanger.ChangeEquipment(maleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.SWORD,
                                        attachmentNamesClass.SWORD,
                                        swordAtlasMale,
                                        regionNames.SWORD, this);
  

        meshPartsChanger.ChangeEquipment(maleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.male_hair_slot,
                                        attachmentNamesClass.male_hair_attacgment,
                                        hairAtlasMale,
                                        regionNames.male_hair_region, this);


        meshPartsChanger.ChangeEquipment(maleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.male_Face_slot,
                                        attachmentNamesClass.male_Face_attachment,
                                        faceAtlasMale,
                                        regionNames.male_Face_region, this);

        // The male costume uses entries 0 and 1 of CostumCharacterSelect, keeping only the text
        // before the first space. For example, "Armor3 x" gives "Armor3", and "Armor1" is used
        // when no list is loaded.
        SkinMerge.CostumPart1 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[0].Split(' ')[0] : "Armor1";
        SkinMerge.CostumPart2 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[1].Split(' ')[0] : "Armor1";
        // CostumPart1 and CostumPart2 are shared statics, so they are set immediately before each
        // SetSkin call for the character being dressed.
        SkinMerge.SetSkin(maleSwordsman.GetComponent<SkeletonAnimation>(), bData: true);

        // With worldPositionStays false, the instance keeps its local position, rotation and scale
        // relative to Swordsman.
        maleSwordsman.transform.SetParent(Swordsman.transform, false);
    }

    /// <summary>
    /// Same dressing as the male, but no idle animation or AnimationLoop is started, and the scale
    /// is forced to 80 by 80.
    /// </summary>
    void InstantiateFemalePlayer(GameObject characterPlayer)
    {
        if(femaleSwordsman == null)
        {
            femaleSwordsman = Instantiate(characterPlayer);
            CustomizingScreen.Get.femaleChar = femaleSwordsman.GetComponent<SkeletonAnimation>();
        }

        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
        SlotNames slotNamesClass = new SlotNames();
        AttachmentNames attachmentNamesClass = new AttachmentNames();
        RegionNames regionNames = new RegionNames();
        meshPartsChanger.ChangeEquipment(femaleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.SHIRTFEMALE,
                                        attachmentNamesClass.SHIRTFEMALE,
                                        shirtAtlasFemale,
                                        regionNames.SHIRTFEMALE, this);


        meshPartsChanger.ChangeEquipment(femaleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.SHORTFEMALE,
                                        attachmentNamesClass.SHORTFEMALE,
                                        shortAtlasFemale,
                                        regionNames.SHORTFEMALE, this);

        meshPartsChanger.ChangeEquipment(femaleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.GLOVES,
                                        attachmentNamesClass.GLOVES,
                                        glovesAtlasFemale,
                                        regionNames.GLOVES, this);

        meshPartsChanger.ChangeEquipment(femaleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.BOOTSFEMALE,
                                        attachmentNamesClass.BOOTSFEMALE,
                                        bootsAtlasFemale,
                                        regionNames.BOOTSFEMALE, this);

        meshPartsChanger.ChangeEquipment(femaleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.SWORD,
                                        attachmentNamesClass.SWORD,
                                        swordAtlasFemale,
                                        regionNames.SWORD, this);

        meshPartsChanger.ChangeEquipment(femaleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.female_hair_slot,
                                        attachmentNamesClass.female_hair_attacgment,
                                        hairAtlasFemale,
                                        regionNames.female_hair_region, this);

        meshPartsChanger.ChangeEquipment(femaleSwordsman.GetComponent<SkeletonAnimation>(),
                                        slotNamesClass.female_Face_slot,
                                        attachmentNamesClass.female_Face_attachment,
                                        faceAtlasFemale,
                                        regionNames.female_Face_region, this);

        // The female costume uses entries 4 and 5 of CostumCharacterSelect, with the same
        // first-word rule and the same "Armor1" fallback.
        SkinMerge.CostumPart1 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[4].Split(' ')[0] : "Armor1";
        SkinMerge.CostumPart2 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[5].Split(' ')[0] : "Armor1";
        SkinMerge.SetSkin(femaleSwordsman.GetComponent<SkeletonAnimation>(), bData: true);

        // Set before parenting; because positions are not kept in world space, this value becomes
        // the local scale under Swordsman.
        femaleSwordsman.transform.localScale = new Vector3(80, 80, 1);
        femaleSwordsman.transform.SetParent(Swordsman.transform, false);
    }

    /// <summary>
    /// Publishes the atlases of the selected gender into GameInformation. Hair and face are
    /// reloaded from the bundle with the current hair and face numbers and stored in both this
    /// class's field and GameInformation. Any SwordsmanCount other than 0 or 1 leaves everything
    /// unchanged.
    /// </summary>
    void SetAtlas()
    {
        if (GameInformation.SwordsmanCount == 0)
        {
            GameInformation.ShirtAtlas = shirtAtlasMale;
            GameInformation.ShortAtlas = shortAtlasMale;
            GameInformation.GlovestAtlas = glovesAtlasMale;
            GameInformation.BootsAtlas = bootsAtlasMale;
            GameInformation.SwordAtlas = swordAtlasMale;
            // The asset name is the prefix plus the stored number, so MaleHair 2 loads
            // "MaleNormalHair 2".
            GameInformation.HairAtlas = hairAtlasMale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, "MaleNormalHair " + GameInformation.MaleHair);
            GameInformation.FaceAtlas = faceAtlasMale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, "MaleNormalFace " + GameInformation.MaleFace);
        }
        else if (GameInformation.SwordsmanCount == 1)
        {
            GameInformation.ShirtAtlas = shirtAtlasFemale;
            GameInformation.ShortAtlas = shortAtlasFemale;
            GameInformation.GlovestAtlas = glovesAtlasFemale;
            GameInformation.BootsAtlas = bootsAtlasFemale;
            GameInformation.SwordAtlas = swordAtlasFemale;
            GameInformation.HairAtlas = hairAtlasFemale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, "FemaleNormalHair " + GameInformation.FemaleHair);
            GameInformation.FaceAtlas = faceAtlasFemale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, "FemaleNormalFace " + GameInformation.FemaleFace);
        }
    }

    /// <summary>
    /// The body has no yield before its end, so everything here runs at once inside the
    /// StartCoroutine call in SetUpCharacters. Both characters must exist before OffMesh, because
    /// OffMesh indexes Swordsman's children.
    /// </summary>
    IEnumerator startInitialize()
    {
        InstantiateMalePlayer(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "CharacterSwordsmanMale"));
        InstantiateFemalePlayer(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "CharacterSwordsmanFemale"));
        //NEED TO TURN OFF THE MESH OF BOTH CHARACTER FIRST //
        OffMesh();
        // The stat panel follows CharacterPlayer while OffMesh follows SwordsmanCount; Awake makes
        // the two equal.
        if (GameInformation.CharacterPlayer == 0)
            SwordsmanMale();
        else
            SwordsmanFemale();

        // Called after both instances have been handed to CustomizingScreen by the instantiate
        // methods.
        CustomizingScreen.Get.ViewSet();
        yield return null;
    }
    /***********************/
    // Public Method
    /***********************/


    //Set up the male and female player
    public void SetUpCharacters()
    {
        // MALE Character Atlas //

        shirtAtlasMale =    AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, AccountLogin.Instance.swordsmanMaleShirt);
        // Shirt, short, gloves and boots are named by AccountLogin. Sword atlases come from a
        // separate sword bundle, and hair and face names are built from a fixed prefix plus the
        // number chosen in GameInformation.
        shortAtlasMale =    AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, AccountLogin.Instance.swordsmanMaleShort);
        glovesAtlasMale =   AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, AccountLogin.Instance.swordsmanMaleGloves);
        bootsAtlasMale =    AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, AccountLogin.Instance.swordsmanMaleBoots);
        swordAtlasMale =    AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.swordAtlasAssetBundleVersion, AccountLogin.Instance.swordsmanMaleSword);
        hairAtlasMale =     AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, "MaleNormalHair " + GameInformation.MaleHair);
        faceAtlasMale =     AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, "MaleNormalFace " + GameInformation.MaleFace);


        shirtAtlasFemale =  AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, AccountLogin.Instance.swordsmanFemaleShirt);
        shortAtlasFemale =  AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, AccountLogin.Instance.swordsmanFemaleShort);
        glovesAtlasFemale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, AccountLogin.Instance.swordsmanFemaleGloves);
        bootsAtlasFemale =  AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, AccountLogin.Instance.swordsmanFemaleBoots);
        swordAtlasFemale =  AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.swordAtlasAssetBundleVersion, AccountLogin.Instance.swordsmanFemaleSword);
        hairAtlasFemale =   AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, "FemaleNormalHair " + GameInformation.FemaleHair);
        faceAtlasFemale =   AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameassets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, "FemaleNormalFace " + GameInformation.FemaleFace);


        // Started only after all fourteen atlas fields are loaded, because the instantiate methods
        // pass these fields to ChangeEquipment.
        StartCoroutine(startInitialize());

        // Cleared after the build, so Start skips SetUpCharacters next time unless the flag is set
        // again.
        GameInformation.setUp_CharacterSelect = false;
    }

    public void SwordsmanMale()
    {
        // Children 0 to 4 of statInfo must hold Text components in the order HP, MP, attack,
        // defence, crit, and the male slot reads index 0 of each array. "N0" adds group separators
        // (12345 becomes "12,345", depending on culture), and a crit of 0.1234 shows as "12.34%".
        statInfo.transform.GetChild(0).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.CharSelHp[0]); 
        statInfo.transform.GetChild(1).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.CharSelMp[0]);
        statInfo.transform.GetChild(2).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.CharSelAtk[0]);
        statInfo.transform.GetChild(3).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.CharSelDef[0]);
        statInfo.transform.GetChild(4).GetComponent<Text>().text = string.Format("{0:0.00}", GameInformation.CharSelCrit[0] * 100) + '%';
        characterName.GetComponent<Text>().text = GameInformation.MaleName;
        // An empty name marks an empty slot, so the level text is cleared and g_nPlayerLevel keeps
        // its previous value.
        if (GameInformation.MaleName != string.Empty)
        {
            characterLevel.GetComponent<Text>().text = Localization.Localize("Lv") + " " + GameInformation.MalePlayerLevel;
            // The level is turned into text and then parsed back into an int for the shared
            // g_nPlayerLevel.
            GameInformation.g_nPlayerLevel = Convert.ToInt32(GameInformation.MalePlayerLevel.ToString());
        }
        else
            characterLevel.GetComponent<Text>().text = null;
    }

    public void SwordsmanFemale()
    {
        // Same layout as SwordsmanMale, but it reads index 1 of each stat array for the female
        // slot.
        statInfo.transform.GetChild(0).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.CharSelHp[1]); 
        statInfo.transform.GetChild(1).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.CharSelMp[1]);
        statInfo.transform.GetChild(2).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.CharSelAtk[1]);
        statInfo.transform.GetChild(3).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.CharSelDef[1]);
        statInfo.transform.GetChild(4).GetComponent<Text>().text = string.Format("{0:0.00}", GameInformation.CharSelCrit[1] * 100) + '%';
        characterName.GetComponent<Text>().text = GameInformation.FemaleName;
        if (GameInformation.FemaleName != string.Empty)
        {
            // Only a named female slot updates the shared g_nPlayerLevel.
            characterLevel.GetComponent<Text>().text = Localization.Localize("Lv") + " " + GameInformation.FemalePlayerLevel;
            GameInformation.g_nPlayerLevel = Convert.ToInt32(GameInformation.FemalePlayerLevel.ToString());
        }
        else
            characterLevel.GetComponent<Text>().text = null;
    }

    public void BlockAllButton()
    {
        blockButton.SetActive(true);
    }

    /// <summary>
    /// Hides every character under Swordsman, refreshes the shared atlases, then shows and reskins
    /// only the child at SwordsmanCount. SwordsmanCount must therefore be smaller than Swordsman's
    /// child count, and every child needs a MeshRenderer and a SkeletonAnimation.
    /// </summary>
    public void OffMesh()
    {
        for (int i = 0; i < Swordsman.transform.childCount; i++)
            Swordsman.transform.GetChild(i).GetComponent<MeshRenderer>().enabled = false;

        // SetAtlas runs between hiding and showing, so GameInformation holds the atlases of the
        // character about to be shown.
        SetAtlas();
        Swordsman.transform.GetChild(GameInformation.SwordsmanCount).GetComponent<MeshRenderer>().enabled = true;
        if (GameInformation.SwordsmanCount == 1)
        {
            // The female slot reads costume entries 4 and 5, matching InstantiateFemalePlayer.
            SkinMerge.CostumPart1 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[4].Split(' ')[0] : "Armor1";
            SkinMerge.CostumPart2 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[5].Split(' ')[0] : "Armor1";
        }
        else
        {
            // Like the instantiate methods, both parts fall back to "Armor1" when no costume list
            // has been loaded.
            SkinMerge.CostumPart1 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[0].Split(' ')[0] : "Armor1";
            SkinMerge.CostumPart2 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[1].Split(' ')[0] : "Armor1";
        }

        // Only the visible character is reskinned, using the parts set just above.
        SkinMerge.SetSkin(Swordsman.transform.GetChild(GameInformation.SwordsmanCount).GetComponent<SkeletonAnimation>(), bData: true);
    }

    //Update the player`s playtime
    public static IEnumerator Update_Plyer_Playtime(int CharGen, int AddTime, MonoBehaviour mono)
    {
        // Two request forms are chosen by ReadOnlyValue.LocalServer. The local form posts uuid and
        // addtime through WWWUtility, and its callback returns null without reading the reply. The
        // other form posts idnum, chargen, addtime and a hash code, and acts on the reply.
        if (ReadOnlyValue.LocalServer)
        {
            string UpdatePlayTime_Url = "https://www.gameassets.example/DatabasePhp/UpdatePlayerStatus/renew_UpdatePlayerTotalPlayTime.php";
            WWWForm Update_PlayTime_Form = new WWWForm();
            Update_PlayTime_Form.AddField("uuid", GameInformation.UserUniqueID);
            Update_PlayTime_Form.AddField("addtime", AddTime);
            WWWUtility wwwUtility = new WWWUtility();
            yield return CoroutineHandler.Instance.StartCoroutine(wwwUtility.CreateWWW(UpdatePlayTime_Url, Update_PlayTime_Form, data =>
            {
                return null;
            }, false));
        }
        else
        {
            string passcode = AssetManager.Instance.key_lock;
            // The hash is the MD5 of UserIDRandNumber, then GameInformation.CharacterPlayer as
            // text, then key_lock, joined in that order.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string UpdatePlayTime_Url = "https://www.gameassets.example/DatabasePhp/UpdatePlayerStatus/UpdatePlayerTotalPlayTime.php";
            WWWForm Update_PlayTime_Form = new WWWForm();
            Update_PlayTime_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Update_PlayTime_Form.AddField("chargen", CharGen);
            Update_PlayTime_Form.AddField("addtime", AddTime);
            Update_PlayTime_Form.AddField("codec", code);

            WWW UpdatePlayTime_post = new WWW(UpdatePlayTime_Url, Update_PlayTime_Form);

            // Yielding the WWW object suspends the coroutine until the request has finished.
            yield return UpdatePlayTime_post;

            // A transport error is handled separately from the reply text checked below.
            if (UpdatePlayTime_post.error != null)
            {
                GameInformation.UpdateCharacter_Playtime(false);
                // On a request error the play-time flag is cleared and the same request is started
                // again with the same arguments after a 3 s pause, with no retry limit, so this
                // coroutine keeps going until the server answers.
                yield return new WaitForSeconds(3f);
                yield return CoroutineHandler.Instance.StartCoroutine(Update_Plyer_Playtime(CharGen, AddTime, mono));
            }
            else
            {
                // "errno" and "no" both report a server error, "yes" closes the loading window and
                // resets the play time, and any other reply text changes nothing.
                if (UpdatePlayTime_post.text == "errno")
                {
                    NetworkChecker.Instance.ErrorOnServer();
                }
                else if (UpdatePlayTime_post.text == "no")
                {
                    NetworkChecker.Instance.ErrorOnServer();
                }
                else if (UpdatePlayTime_post.text == "yes")
                {
                    LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (loadingWindow != null)
                        loadingWindow.OnBack();

                    // Only a "yes" reply zeroes the local play-time counter, so time counted so
                    // far is kept after any other outcome.
                    GameInformation.Player_PlayTime = 0;
                    Skip.SavePlayTime();
                }
            }
        }

    }
}
