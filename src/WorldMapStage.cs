/*
 * Runs the world map screen. Start reads the cleared stage, sends party state, builds the star
 * banner, dresses and places the player character, and may replay a stage click; each frame,
 * Update handles the Escape quit dialog, tap effects and star thresholds. Map pages change through
 * the arrows or StageChange. A party master only broadcasts the change over Photon, and the page
 * changes locally when a change runs without that redirect. Every reload clears stars and sliders
 * and then SpeedCheckStage redraws the name, background layers, sliders, stage buttons, arrows and
 * player. isMapLoaded stays false while a reload runs. Clicking a gold stage loads its loot data
 * and opens the start panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using SocketIO;

using UnityEngine.SceneManagement;
using StoryUtility;


// ReSharper disable once CheckNamespace
public class WorldMapStage : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance. It is filled the first time the getter runs.
    /// </summary>
    private static WorldMapStage instance;

    public static bool m_bInit = false;

    public Text                 mapName;

    public GameObject stageSlider;

    public SkeletonAnimation        maleSwordsman;
    public SkeletonAnimation        femaleSwordsman;

    public GameObject               leftArrow;
    public GameObject               rightArrow;

    public GameObject               minimap;
    public GameObject               minimapArrow;

    public Text StarCountText;
    public Image ExclamationPoint;
    public Button StarButton;

    public GameObject stagePanel;

    /// <summary>
    /// Taken from the same GameObject in Awake. It supplies the five layer containers whose
    /// children become imageGroups.
    /// </summary>
    private WorldMapScrollScreen    worldMapScrollScreen;

    /// <summary>
    /// English map names that LocalizationLoad localizes into mapnames. Because that method uses
    /// Dictionary.Add, calling it a second time throws on the existing keys.
    /// </summary>
    private readonly string[]       st = {"Forbidden Forest", "Mountain Path", "Fiery Pit", "Ruins", "Crystal Cave", "Enchanted Forest",
                                          "Totem Island", "Dark Forest", "Flamberg's Tomb", "10 Stage", "11 Stage"};

    /// <summary>
    /// Star total that triggers the next reward threshold. Start sets it to NextStageStar[0], and
    /// UpdateStageStart moves it forward in alternating steps.
    /// </summary>
    public int NextStageStarNumber = 0;
    /// <summary>
    /// Alternating threshold steps. Starting at 22: 22 % 45 is not 0, so add 23 to get 45; 45 % 45
    /// is 0, so add 22 to get 67; then 90, 112, and so on.
    /// </summary>
    private readonly int[] NextStageStar ={ 22, 23 };
    private int rewordStarNumber = 0;

    /// <summary>
    /// One entry per child index of the layer containers. Awake assigns fields on the elements in
    /// place without creating them, which works only while ImageGroup is a value type.
    /// </summary>
    private ImageGroup[]            imageGroups = new ImageGroup[8]; // Layer 갯수만큼 할당

    private AssetBundle[]           assetBundles = new AssetBundle[3];

    List<UnityEngine.Object>        sprite1_4 = new List<UnityEngine.Object>();
    List<UnityEngine.Object>        sprite5_7 = new List<UnityEngine.Object>();
    List<UnityEngine.Object>        sprite9_12 = new List<UnityEngine.Object>();
    UnityEngine.Object[]            mapSprite = new UnityEngine.Object[20];


    /// <summary>
    /// Spine tap effect, instantiated in Start and moved to each new touch by UpdateTapIndicator.
    /// </summary>
    GameObject                      tapIndicator;
    Vector3                         fingerPos;

    /// <summary>
    /// Must not exceed the length of imageGroups, because SettingMapBackGroundImage indexes that
    /// array up to this count.
    /// </summary>
    const int                       ImageGroupsNum = 8;

    const int MAX_STAGE_LEVEL = 11;
    /// <summary>
    /// Number of stages on one map page. A global stage index is local + (mapNumber - 1) * 15, so
    /// local 4 on map 3 is 34.
    /// </summary>
    const int MAX_STAGE_NUM = 15;

    /// <summary>
    /// False while a map reload is in progress. StageChange and both arrow handlers return early
    /// while it is false, and SpeedCheckStage sets it back to true at the end.
    /// </summary>
    private bool isMapLoaded = true;
    /// <summary>
    /// One-based current map page. ChangeMapName rewrites it to 0 for numbers outside the name
    /// table.
    /// </summary>
    private int mapNumber = 1;

    /// <summary>
    /// Compared as int against GameInformation.CharacterPlayer to choose which skeleton to use.
    /// </summary>
    public enum EPlayerGender
    {
        MALE = 0,
        FEMALE = 1,
    };

    /// <summary>
    /// Maps each English name to its localized text. It stays empty until LocalizationLoad runs.
    /// </summary>
    public Dictionary<string, string> mapnames = new Dictionary<string, string>();

    /// <summary>
    /// Cleared-stage number from WorldMapUtility.GetAvailStage. Taken modulo 15, it picks the stage
    /// button where the player stands, for example 17 gives child 2.
    /// </summary>
    public int nClearStage;
    public WorldMapSelectScreen m_pStageSelect;
    /// <summary>
    /// Entry 0 is empty, so the index equals the map number (1 is Forbidden Forest).
    /// </summary>
    private string[] m_arrMapName = {
        string.Empty,
        "Forbidden Forest",
        "Mountain Path",
        "Fiery Pit",
        "Ruins",
        "Crystal Cave",
        "Enchanted Forest",
        "Totem Island",
        "Dark Forest",
        "Flamberg's Tomb",
        "10 Stage",
        "11 Stage",
    };

    /// <summary>
    /// Returns the scene's component if one exists. Otherwise it creates a new GameObject that
    /// carries a fresh component and caches it.
    /// </summary>
    public static WorldMapStage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(WorldMapStage)) as WorldMapStage;

                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = "instance";
                    instance = obj.AddComponent(typeof(WorldMapStage)) as WorldMapStage;
                }
            }
            return instance;
        }

    }

    /// <summary>
    /// Child i of each of the five layer containers becomes imageGroups[i]. Each container
    /// therefore needs at least eight children, or GetChild throws.
    /// </summary>
    private void Awake()
    {
        worldMapScrollScreen = gameObject.GetComponent<WorldMapScrollScreen>();

        for (var i = 0; i < imageGroups.Length; i++)
        {
            imageGroups[i].backLayer = worldMapScrollScreen.backLayer.transform.GetChild(i).GetComponent<Image>();
            imageGroups[i].thirdLayer = worldMapScrollScreen.thirdLayer.transform.GetChild(i).GetComponent<Image>();
            imageGroups[i].secondLayer = worldMapScrollScreen.secondLayer.transform.GetChild(i).GetComponent<Image>();
            imageGroups[i].firstLayer = worldMapScrollScreen.firstLayer.transform.GetChild(i).GetComponent<Image>();
            imageGroups[i].frontLayer = worldMapScrollScreen.frontLayer.transform.GetChild(i).GetComponent<Image>();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Both fields start at the first threshold. rewordStarNumber is updated later only by
        // UpdateStageStart.
        rewordStarNumber = NextStageStarNumber = NextStageStar[0];           // 첫번째 보상 받게 될 스타 갯수 
        // InitPartyMember may read this value again, but the rest of Start uses it for the
        // player's position and for the collection replay.
        nClearStage = WorldMapUtility.GetAvailStage();     // 캐릭이 클리어한 스테이지 번호
        InitPartyMember();
        InitWorldMapTotalStar();
        InitWorldMapStagePlayerPos();

        // The tap effect is created once here. UpdateTapIndicator only moves it and restarts its
        // animation.
        tapIndicator = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.animationPrefabBundleURL, GameInformation.animationPrefabBundleVersion, "TapIndicator"));

        // One-shot flag. It is cleared first, and after a one-second delay a click is replayed on
        // the button where the player stands.
        if (GameInformation.fromCollection)
        {
            GameInformation.fromCollection = false;
            GameObject stage = stagePanel.transform.GetChild(nClearStage % MAX_STAGE_NUM).gameObject;
            StartCoroutine(loadStageFromCollection(stage));
        }

        // The character is drawn above other renderers that stay at sorting order 0.
        InitPlayerSorintOrder();
        // This coroutine runs only for a solo player and keeps the character's visibility in step
        // with the map-select state.
        StartCoroutine(CorDenotePlayer());

    }

    private void Update()
    {
        // Nothing runs outside the WorldMap scene or while GameInformation.Entry is set. This
        // covers Escape handling, taps and star thresholds.
        if (GameInformation.SceneName != "WorldMap" || GameInformation.Entry) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!SceneManager.GetActiveScene().name.Equals("LoadingScreen"))
            {
                // Escape toggles the dialog: it opens the dialog if none is active and force-hides
                // it if one is.
                if (UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") == null)
                {
                    //Show message to check if quit or stay
                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);

                    var dynYesNoScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                    // Marks the dialog as the exit confirmation rather than a general yes/no
                    // prompt.
                    dynYesNoScreen.IsQuit = true;
                    dynYesNoScreen.InitializeMessage("Do you wish to exit the game?", string.Empty);
                }
                else
                {
                    UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
                }
            }
        }

        UpdateTapIndicator();
        UpdateStageStart();
    }

    /// <summary>
    /// When there are party members and Entry is set, this method loads the saved map, runs the
    /// start panel and returns before sending the socket message. With party members but no Entry,
    /// it stores the current page as the shared map number. A socket position message is sent
    /// whenever PartyID is set and the method did not return early.
    /// </summary>
    void InitPartyMember()
    {       
        if (GameInformation.partyMembersName.Count > 0)
        {
            nClearStage = WorldMapUtility.GetAvailStage();
            if (GameInformation.Entry)
            {
                // A stored 0 is treated as unset and becomes map 1.
                if (GameInformation.WorldMapNumber == 0) GameInformation.WorldMapNumber = 1;
                mapNumber = GameInformation.WorldMapNumber;
                SpeedCheckStage(mapNumber);
                
                WorldMapStartScreen screenStart = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;
                
                // Opens the start panel only if it is not already active, so the panel is not
                // shown twice.
                if (screenStart == null)
                {
                    UIScreenManager.Instance.Show("WorldMapStartPanel", string.Empty, -1);
                    screenStart = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;
                }

                screenStart.WorldMapStartFunction();
                return;
            }
            else
            {
                GameInformation.WorldMapNumber = mapNumber;
            }
        }

        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            // The payload carries the party ID, the name, the gender as a number, loc "0" and the
            // cleared stage number.
            Dictionary<string, string> playerPosAtSocket = new Dictionary<string, string>();
            playerPosAtSocket["partyid"] = GameInformation.PartyID;
            playerPosAtSocket["name"] = GameInformation.FinalUsername;
            playerPosAtSocket["gender"] = GameInformation.CharacterPlayer.ToString();
            playerPosAtSocket["loc"] = "0";
            playerPosAtSocket["stagenum"] = nClearStage.ToString();
            ChatUI.chatUi.socket.Emit("SEND_MYLOC_TOPARTY", new JSONObject(playerPosAtSocket));
        }
    }

    void InitWorldMapTotalStar()
    {
        // The banner is the last child of this object. Its child 1 is the star icon and its child
        // 2 is the exclamation mark.
        Transform startNoticeObject = transform.GetChild(transform.childCount - 1);

        startNoticeObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.collectionBundleURL, GameInformation.collectionBundleVersion, "Star banner2");
        startNoticeObject.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.collectionBundleURL, GameInformation.collectionBundleVersion, "star");
        ExclamationPoint = startNoticeObject.GetChild(2).GetComponent<Image>();
        ExclamationPoint.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.blacksmithBundleURL, GameInformation.blacksmithBundleVersion, "exclamation point");
        ExclamationPoint.gameObject.SetActive(false);
        ExclamationPoint.color = Color.red;
        StarButton = startNoticeObject.GetComponent<Button>();
        StarButton.onClick.AddListener(() => { StarRewordAction(); });
        StarCountText = startNoticeObject.GetComponentInChildren<Text>();
        // Shows progress toward the first threshold, for example "10 / 22".
        StarCountText.text = string.Format("{0} / {1}", GameInformation.StageStarAcount, NextStageStar[0]);

        // The banner starts non-interactive with its text and star icon hidden. UpdateStageStart
        // still rewrites the text.
        StarButton.enabled = false;
        StarCountText.enabled = false;
        StarButton.transform.Find("StarIcon").GetComponent<Image>().enabled = false;
    }

    /// <summary>
    /// Runs only for a solo player. It dresses the chosen Spine skeleton part by part from atlases
    /// stored in GameInformation, merges the skin and then places the character. CharacterPlayer
    /// values other than 0 or 1 leave both skeletons untouched.
    /// </summary>
    void InitWorldMapStagePlayerPos()
    {
        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
        SlotNames slotname = new SlotNames();
        AttachmentNames attachmentname = new AttachmentNames();
        RegionNames regionname = new RegionNames();

        if (GameInformation.partyMembersName.Count == 0)
        {
            switch (GameInformation.CharacterPlayer)
            {
                case (int)EPlayerGender.MALE:                    

                    maleSwordsman.gameObject.SetActive(true);                    
                    meshPartsChanger.ChangeEquipment(maleSwordsman, slotname.SHIRTMALE, attachmentname.SHIRTMALE, GameInformation.ShirtAtlas, regionname.SHIRTMALE, this);
                    meshPartsChanger.ChangeEquipment(maleSwordsman, slotname.SHORTMALE, attachmentname.SHORTMALE, GameInformation.ShortAtlas, regionname.SHORTMALE, this);
                    meshPartsChanger.ChangeEquipment(maleSwordsman, slotname.GLOVES, attachmentname.GLOVES, GameInformation.GlovestAtlas, regionname.GLOVES, this);
                    meshPartsChanger.ChangeEquipment(maleSwordsman, slotname.BOOTSMALE, attachmentname.BOOTSMALE, GameInformation.BootsAtlas, regionname.BOOTSMALE, this);
                    meshPartsChanger.ChangeEquipment(maleSwordsman, slotname.SWORD, attachmentname.SWORD, GameInformation.SwordAtlas, regionname.SWORD, this);

                    meshPartsChanger.ChangeEquipment(maleSwordsman, slotname.male_hair_slot, attachmentname.male_hair_attacgment, GameInformation.HairAtlas, regionname.male_hair_region, this);
                    meshPartsChanger.ChangeEquipment(maleSwordsman, slotname.male_Face_slot, attachmentname.male_Face_attachment, GameInformation.FaceAtlas, regionname.male_Face_region, this);

                    // Runs after every part is attached, so the merged skin includes all seven
                    // changes.
                    SkinMerge.SetSkin(maleSwordsman, bData: true);
                    UpdatePlayerPos();
                    
                    break;

                case (int)EPlayerGender.FEMALE:

                    femaleSwordsman.gameObject.SetActive(true);                    
                    meshPartsChanger.ChangeEquipment(femaleSwordsman, slotname.SHIRTFEMALE, attachmentname.SHIRTFEMALE, GameInformation.ShirtAtlas, regionname.SHIRTFEMALE, this);
                    meshPartsChanger.ChangeEquipment(femaleSwordsman, slotname.SHORTFEMALE, attachmentname.SHORTFEMALE, GameInformation.ShortAtlas, regionname.SHORTFEMALE, this);
                    meshPartsChanger.ChangeEquipment(femaleSwordsman, slotname.GLOVES, attachmentname.GLOVES, GameInformation.GlovestAtlas, regionname.GLOVES, this);
                    meshPartsChanger.ChangeEquipment(femaleSwordsman, slotname.BOOTSFEMALE, attachmentname.BOOTSFEMALE, GameInformation.BootsAtlas, regionname.BOOTSFEMALE, this);
                    meshPartsChanger.ChangeEquipment(femaleSwordsman, slotname.SWORD, attachmentname.SWORD, GameInformation.SwordAtlas, regionname.SWORD, this);

                    meshPartsChanger.ChangeEquipment(femaleSwordsman, slotname.female_hair_slot, attachmentname.female_hair_attacgment, GameInformation.HairAtlas, regionname.female_hair_region, this);
                    meshPartsChanger.ChangeEquipment(femaleSwordsman, slotname.female_Face_slot, attachmentname.female_Face_attachment, GameInformation.FaceAtlas, regionname.female_Face_region, this);

                    SkinMerge.SetSkin(femaleSwordsman, bData: true);
                    UpdatePlayerPos();                    
                    break;
            }
        }
    }

    /// <summary>
    /// Any CharacterPlayer value other than 0 or 1 leaves both sorting orders unchanged.
    /// </summary>
    void InitPlayerSorintOrder()
    {
        switch(GameInformation.CharacterPlayer)
        {
            case (int)EPlayerGender.MALE:
                maleSwordsman.gameObject.GetComponent<MeshRenderer>().sortingOrder = 1;
                break;
            case (int)EPlayerGender.FEMALE:
                femaleSwordsman.gameObject.GetComponent<MeshRenderer>().sortingOrder = 1;
                break;
        }
    }

    /// <summary>
    /// Each touch that begins this frame moves the effect to its world position. If several touches
    /// begin in the same frame, the last one wins.
    /// </summary>
    void UpdateTapIndicator()
    {

        for (var i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {

                fingerPos = Input.GetTouch(i).position;

                // Clearing the name first makes the next assignment a change, so the animation
                // restarts on every tap.
                tapIndicator.GetComponent<SkeletonAnimation>().AnimationName = null;
                tapIndicator.GetComponent<SkeletonAnimation>().AnimationName = "animation";
                tapIndicator.transform.position = Camera.main.ScreenToWorldPoint(fingerPos);
            }
        }
    }

    /// <summary>
    /// Advances at most one threshold per frame. If the star count jumps past several thresholds,
    /// the following frames catch up: 50 stars moves 22 to 45 in one frame, then 45 to 67 in the
    /// next.
    /// </summary>
    void UpdateStageStart()
    {
        if (GameInformation.StageStarAcount >= NextStageStarNumber)
        {
            rewordStarNumber = NextStageStarNumber;
            // The remainder test is what makes the steps alternate, as traced on NextStageStar.
            if (NextStageStarNumber % (NextStageStar[0] + NextStageStar[1]) == 0)
            {
                NextStageStarNumber += NextStageStar[0];
            }
            else
            {
                NextStageStarNumber += NextStageStar[1];
            }
            StarCountText.text = string.Format("{0} / {1}", GameInformation.StageStarAcount, NextStageStarNumber);
        }
    }

    /// <summary>
    /// Moves the character's parent under the stage button where the player stands and zeroes its
    /// local position. Unknown genders do nothing.
    /// </summary>
    void UpdatePlayerPos()
    {        
        SkeletonAnimation sk = null;

        switch (GameInformation.CharacterPlayer)
        {                
            case (int)EPlayerGender.MALE:
                sk = maleSwordsman;
                break;
            case (int)EPlayerGender.FEMALE:
                sk = femaleSwordsman;                
                break;
        }

        if (sk == null) return;       
        
        sk.transform.parent.SetParent(stagePanel.transform.GetChild(nClearStage % MAX_STAGE_NUM).transform);
        sk.transform.parent.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// The hand tutorial is layered on top of the start panel only while the equipment-upgrade
    /// tutorial is unfinished.
    /// </summary>
    void StartAction()
    {
        UIScreenManager.Instance.Show("WorldMapStartPanel", string.Empty, -1);

        //첫번째 튜토리얼 보이기
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            UIScreenManager.Instance.Show("HandTutorialPanel", string.Empty, -1);
            HandTutorialScreen screenHand = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            screenHand.WorldMapSecondPosition();
        }
    }

    void NoticeAction()
    {
        UIScreenManager.Instance.Show("WorldMapNoticePanel", string.Empty, -1);
    }

    /// <summary>
    /// Exits at once when there are party members. Otherwise, every frame it sets the character's
    /// visibility from m_bMapSelect alone, which overrides earlier SetActive calls such as those in
    /// ShowPlayer.
    /// </summary>
    IEnumerator CorDenotePlayer()
    {
        if (GameInformation.partyMembersName.Count != 0) yield break;

        while (true)
        {
            switch (GameInformation.CharacterPlayer)
            {
                case (int)EPlayerGender.MALE:
                    if (m_pStageSelect.m_bMapSelect) maleSwordsman.gameObject.SetActive(false);
                    else                             maleSwordsman.gameObject.SetActive(true);
                    break;
                case (int)EPlayerGender.FEMALE:
                    if (m_pStageSelect.m_bMapSelect) femaleSwordsman.gameObject.SetActive(false);
                    else                             femaleSwordsman.gameObject.SetActive(true);
                    break;
            }
            yield return null;
        }
    }


    /// <summary>
    /// The master sends MoveWorldMapStage to every client, itself included, and does no local work.
    /// A normal member does nothing. Passing fromRPC true skips both checks and applies the change.
    /// </summary>
    public void StageChange(int ChangeNumber, bool fromRPC = false)
    {
        if (!isMapLoaded) return;

        if (!fromRPC)
        {
            if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
            {
                GameInformation.MyPhotonView.RPC("MoveWorldMapStage", PhotonTargets.AllBuffered, ChangeNumber);
                return;
            }
            else if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL) return;
        }

        isMapLoaded = false;
        mapNumber = ChangeNumber;
        // The shared map number is written only while in a party.
        if (!string.IsNullOrEmpty(GameInformation.PartyID)) GameInformation.WorldMapNumber = mapNumber;

        // Stars and sliders are cleared before SpeedCheckStage redraws them for the new page.
        ResetStar();
        ResetStage();

        SpeedCheckStage(mapNumber);
    }

    /// <summary>
    /// This method does not check isMapLoaded; OnLeftArrowClick does that before calling it.
    /// </summary>
    public void WorldMapLeftMove()
    {
        if (mapNumber > 1)
        {
            isMapLoaded = false;
            mapNumber--;
            if (!string.IsNullOrEmpty(GameInformation.PartyID)) GameInformation.WorldMapNumber = mapNumber;
            
            ResetStar();
            ResetStage();

            SpeedCheckStage(mapNumber);
        }
    }

    public void WorldMapRightMove()
    {
        // Paging right stops at map 9 and paging left stops at map 1. isMapLoaded is cleared
        // only when a reload runs, and SpeedCheckStage sets it back.
        if (mapNumber < 9)
        {
            isMapLoaded = false;
            mapNumber++;
            if (!string.IsNullOrEmpty(GameInformation.PartyID)) GameInformation.WorldMapNumber = mapNumber;
            
            ResetStar();
            ResetStage();

            SpeedCheckStage(mapNumber);
        }
    }

    // 슬라이더 활성화
    public void CheckSlider(int mapNumber)
    {
        // Counts how many stages of this page are covered by TempStageNumber. For example, 20 on
        // map 2 gives 5, so sliders 0 to 4 fill. A result of zero or less fills none.
        int SliderNumber = GameInformation.TempStageNumber - (mapNumber - 1) * MAX_STAGE_NUM;
        for (var i = 0; i < SliderNumber; i++)
        {
            stageSlider.transform.GetChild(i).GetComponent<Slider>().value = 1;
            // Stops after index 13, so at most 14 sliders fill, matching ResetStage.
            if (i == 13) break;
        }
    }

    public void ResetStage()
    {
        // Clears the same 14 sliders that CheckSlider can fill.
        for (var i = 0; i < 14; i++) stageSlider.transform.GetChild(i).GetComponent<Slider>().value = 0;
    }

    public void ResetStar()
    {
        // Finds the stage container by the name "Stage" and hides child 1, the star image, on each
        // of the 15 buttons.
        GameObject parentStage = GameObject.Find("Stage");
        for (var i = 0; i < MAX_STAGE_NUM; i++) parentStage.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
    }


    IEnumerator loadStageFromCollection(GameObject stage)
    {
        // The one-second wait runs before the replayed click.
        yield return new WaitForSeconds(1f);
        OnStageClick(stage);
    }

    /// <summary>
    /// Takes a global stage index. It waits for the loot data, hides the loading window and then
    /// opens the start panel for that stage.
    /// </summary>
    public IEnumerator LoadPossibleLootData(int stage)
    {
        yield return StartCoroutine(InitializeData.Instance.InitializeWorldMapLootData(stage, this));
        Singleton<GameManager>.Instance.OffLoadingWindowScreen2();
        OnClickAction(stage);
    }

    public IEnumerator DownloadAndCacheImageAssets(int mapAssetBundleVersion, string name)
    {
        // Waits until Unity's cache system is ready before reading bundles.
        while (!Caching.ready)
            yield return null;

        // The bundle must already be registered under URL + name + "bundle" + version; a missing
        // key throws KeyNotFoundException.
        AssetBundle ab = AssetBundleLoader.Instance.dictAssetBundleRef[GameInformation.mapBundleURL + name + "bundle" + mapAssetBundleVersion.ToString()];
        string[] assetName = ab.GetAllAssetNames();
        for (int i = 0; i < assetName.Length; i++)
        {
            // Each asset is loaded as a Sprite and appended to the list that ChangeMapName last
            // created.
            GameInformation.mapAsset.Add(ab.LoadAsset(assetName[i], typeof(Sprite)));
        }      


        yield return null;
    }

    public void OnStageClick(GameObject stageObj)
    {
        // Normal party members cannot pick stages. Only the master or a solo player continues.
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL) return;

        SoundManager.Instance.PlaySFX("ButtonTap");

        if(!GameInformation.IsForestTutorialDones)
        {
            var handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

            if (handTutorialScreen != null)
            {
                handTutorialScreen.OnBack();
            }
        }

        // The number comes from the characters after the first five of the object's name, so a
        // name like Stage3 yields 3. A non-numeric suffix throws.
        int stageonclick = int.Parse(stageObj.name.Substring(5));
        // A gold sprite marks a stage that can be played. Any other sprite opens the notice panel
        // instead.
        if (stageObj.GetComponent<Image>().sprite.name.Equals("worldmap gold"))
        {
            if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
            {
                // The master broadcasts the click and skips the local loading path below.
                GameInformation.MyPhotonView.RPC("WorldMapStageClick", PhotonTargets.AllBuffered, stageonclick);
            }
            else
            {
                StoryGenerator.UserName = GameInformation.FinalUsername;
                StoryGenerator.Timing = (int)StoryGenerator.E_TIMING.E_BEFORESTORY;
                StoryGenerator.Area = mapNumber;
                StoryGenerator.Class = GameInformation.CharacterPlayer;
                // The story number is one more than the parsed button number.
                StoryGenerator.Number = stageonclick + 1;

                nClearStage = WorldMapUtility.GetAvailStage();
                
                OnStageStandby(stageonclick);
            }
        }
        else NoticeAction();
    }
    
    public void OnStageStandby(int nStageNumber)
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
        // Converts the button number to a global index, so button 4 on map 2 becomes 19.
        StartCoroutine(LoadPossibleLootData(nStageNumber + (mapNumber - 1) * MAX_STAGE_NUM));
    }

    public void OnLeftArrowClick()
    {
        // Ignores clicks until the current reload has finished.
        if (!isMapLoaded) return;

        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            GameInformation.MyPhotonView.RPC("MoveLeftWorldMap", PhotonTargets.AllBuffered);
            return;
        }
        else if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL) return;

        WorldMapLeftMove();
    }

    public void OnRightArrowClick()
    {
        if (!isMapLoaded) return;

        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            GameInformation.MyPhotonView.RPC("MoveRightWorldMap", PhotonTargets.AllBuffered);
            return;
        }
        else if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL) return;

        WorldMapRightMove();
    }

    void OnClickAction(int index)
    {
        // Stores the chosen global stage before the start panel opens.
        GameInformation.StageAvailable = index;
        StartAction();
    }

    /// <summary>
    /// Opens the error panel with a fixed message instead of granting a reward.
    /// </summary>
    void StarRewordAction()
    {
        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
        DynamicErrorScreen vPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
        vPanel.InitializeMessage("준비중입니다.");

    }

    void ChangeMapName(int _nMapNumber)
    {
        // The table has 12 entries, so maps 1 to 10 are kept and 11 or above becomes 0. This
        // overwrites the mapNumber field that later steps read.
        mapNumber = (_nMapNumber < m_arrMapName.Count() - 1) ? _nMapNumber : 0;

        // Fresh lists are created, so assets from the previous map are not carried over.
        GameInformation.mapAsset = new List<UnityEngine.Object>();
        GameInformation.bossMapAsset = new List<UnityEngine.Object>();
        
        // This localized text may be replaced by SettingMapName when mapnames holds this name.
        mapName.text = Localization.Localize(m_arrMapName[mapNumber]);
        GameInformation.englishMapName = m_arrMapName[mapNumber];
    }

    private void SettingMapName()
    {
        int mapNumber = this.mapNumber;
        // Uses the same one-based table as ChangeMapName. Map 11 and above have already been
        // turned into 0, the empty-name slot.
        GameInformation.englishMapName = m_arrMapName[mapNumber];

        if (mapnames.ContainsKey(GameInformation.englishMapName))
            mapName.text = mapnames[m_arrMapName[mapNumber]];

        // The map key is "Map" plus the number, for example "Map3".
        GameInformation.mapName = mapName.text;
        GameInformation.map = "Map" + mapNumber;
    }

    /// <summary>
    /// Every group receives the same five layer sprites for the current map.
    /// </summary>
    private void SettingMapBackGroundImage()
    {
        for (var i = 0; i < ImageGroupsNum; i++)
        {
            imageGroups[i].frontLayer.sprite = Singleton<MapManager>.Instance.GetLayerSprite(MapManager.ELayer.FRONT, mapNumber);
            imageGroups[i].firstLayer.sprite = Singleton<MapManager>.Instance.GetLayerSprite(MapManager.ELayer.FIRST, mapNumber);
            imageGroups[i].secondLayer.sprite = Singleton<MapManager>.Instance.GetLayerSprite(MapManager.ELayer.SECOND, mapNumber);
            imageGroups[i].thirdLayer.sprite = Singleton<MapManager>.Instance.GetLayerSprite(MapManager.ELayer.THIRD, mapNumber);
            imageGroups[i].backLayer.sprite = Singleton<MapManager>.Instance.GetLayerSprite(MapManager.ELayer.BACK, mapNumber);
        }
    }

    void ShowMapStars()
    {
        // For example, TempStageNumber 20 on map 2 gives 5. Because the test below is ">=",
        // buttons 0 to 5 turn gold and 6 to 14 turn gray.
        int ShowNumberStage = GameInformation.TempStageNumber - (mapNumber - 1) * MAX_STAGE_NUM;

        for (var i = 0; i < MAX_STAGE_NUM; i++)
        {
            stagePanel.transform.GetChild(i).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.worldmapBundleURL, GameInformation.worldmapBundleVersion, "worldmap gold");

            if (ShowNumberStage >= i) stagePanel.transform.GetChild(i).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.worldmapBundleURL, GameInformation.worldmapBundleVersion, "worldmap gold");
            else                      stagePanel.transform.GetChild(i).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.worldmapBundleURL, GameInformation.worldmapBundleVersion, "worldmap gray");
            stagePanel.transform.GetChild(i).GetComponent<Image>().color = Color.white;
            // Labels read "map - stage", for example "2 - 1" for the first button.
            stagePanel.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = mapNumber.ToString() + " - " + (i + 1).ToString();

            if (ShowNumberStage >= i)
            {
                // An empty star entry hides the star image. Otherwise the entry itself is used as
                // the sprite name. Gray buttons keep whatever star state ResetStar left.
                if (!string.IsNullOrEmpty(GameInformation.StageStarCtr[i + (mapNumber-1) * MAX_STAGE_NUM]))
                {
                    stagePanel.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    stagePanel.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.worldmapBundleURL, GameInformation.worldmapBundleVersion, GameInformation.StageStarCtr[i + (mapNumber - 1) * MAX_STAGE_NUM]);

                    switch (GameInformation.StageStarCtr[i + (mapNumber - 1) * MAX_STAGE_NUM])
                    {
                        case "3stars":
                            break;
                        case "2stars":
                            break;
                        case "1star":
                            break;
                        case "0star":
                            break;
                    }
                }
                else stagePanel.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    void ToggleArrow()
    {
        // 좌우 화살표 보여주기
        if (mapNumber == 1) leftArrow.SetActive(false);
        else leftArrow.SetActive(true);

        // The right arrow appears once this page's 15 stages are covered. Map 1 needs 15 and map 2
        // needs 30.
        if (GameInformation.TempStageNumber >= 15 * mapNumber) rightArrow.SetActive(true);
        else rightArrow.SetActive(false);
    }

    void ShowPlayer()
    {
        // The bounds are exclusive. On map 2 they are 16 and 30, so the character shows only for
        // cleared stages 17 to 29.
        int stagenumberMax = mapNumber * MAX_STAGE_NUM;
        int stagenumberMin = (mapNumber - 1) * MAX_STAGE_NUM + 1;

        if (stagenumberMin < nClearStage && nClearStage < stagenumberMax)
        {
            if (GameInformation.CharacterPlayer == 0) maleSwordsman.gameObject.SetActive(true);
            else if (GameInformation.CharacterPlayer == 1) femaleSwordsman.gameObject.SetActive(true);
        }
        else
        {
            if (GameInformation.CharacterPlayer == 0) maleSwordsman.gameObject.SetActive(false);
            else if (GameInformation.CharacterPlayer == 1) femaleSwordsman.gameObject.SetActive(false);
        }
    }

    public void LocalizationLoad()
    {
        // Each English name becomes a key whose value is its localized text.
        foreach (string s in st)
        {
            mapnames.Add(s, Localization.Localize(s));
        }
    }

    /// <summary>
    /// The order of calls matters. ChangeMapName must run first because it normalizes mapNumber and
    /// resets the asset lists. ResetStage clears the sliders before CheckSlider fills them.
    /// isMapLoaded is set only after the redraw, and only then are party positions refreshed, when
    /// Photon is connected and party members exist.
    /// </summary>
    public void SpeedCheckStage(int mapNumber, bool isFromMapGenerator = false)
    {
        ChangeMapName(mapNumber);
        SettingMapName();
        SettingMapBackGroundImage();

        ResetStage();
        CheckSlider(mapNumber);
        ShowMapStars();
        ToggleArrow();
        ShowPlayer();        

        isMapLoaded = true;
        if (PhotonNetwork.connected && GameInformation.partyMembersName.Count > 0)
        {
            MapGenerator.Instance.RefreshPartyInWorldMap();
            MapGenerator.Instance.CheckForPartyMembersOnStage();
        }
    }
}
