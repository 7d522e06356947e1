/*
 * Builds a player-versus-player battle scene and reports its result to the server. On Awake the
 * value of ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING picks the mode: solo spawns the two player
 * characters, the pet mode spawns each side's companions, and the group mode spawns both.
 * Characters come from asset-bundle prefabs and are dressed by coroutines that swap Spine
 * attachments through MeshPartsChanger. The atlas fields are filled for the opponent before its
 * equipment is applied. Start then links the two solo fighters as each other's enemy. When the
 * battle ends, UpdatePlayerReputationPoints posts the outcome, stores the returned reputation,
 * class and points, and shows the end panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class PVP_Generator : MonoBehaviour
{
    [SerializeField]
    private GameObject playerSpawner1;
    [SerializeField]
    private GameObject playerSpawner2;

    [SerializeField]
    private GameObject teamPlayerSpawner1;
    [SerializeField]
    private GameObject teamPlayerSpawner2;

    /// <summary>
    /// Last character spawned by InstantiatePlayer1 and InstantiatePlayer2. Start reads these only
    /// in solo mode, to pair the fighters.
    /// </summary>
    private GameObject tempPlayer1;
    private GameObject tempPlayer2;

	/// <summary>
	/// Atlases loaded by the setUpCharacter* helpers, one field per gender and part.
	/// ChangeEquipmentPlayer2 reads them right after loading, so each field holds whatever part was
	/// loaded last.
	/// </summary>
	private AtlasAsset shirtAtlasMale;
	private AtlasAsset shortAtlasMale;
	private AtlasAsset glovesAtlasMale;
	private AtlasAsset bootsAtlasMale;
	private AtlasAsset swordAtlasMale;

	private AtlasAsset shirtAtlasFemale;
	private AtlasAsset shortAtlasFemale;
	private AtlasAsset glovesAtlasFemale;
	private AtlasAsset bootsAtlasFemale;

    [SerializeField]
    private List<GameObject> companionSpawner1;
    [SerializeField]
    private List<GameObject> companionSpawner2;

    /// <summary>
    /// Every spawned unit for side 1 and side 2, pets and, in group mode, the player character too.
    /// Each unit is added as it appears.
    /// </summary>
    public List<GameObject> character1Enemy;
    public List<GameObject> character2Enemy;
    
    /// <summary>
    /// Number of units spawned per side. In group mode this includes the player character, so two
    /// pets plus the player gives 3.
    /// </summary>
    public int totalPetPlayer1;
    public int totalPetPlayer2;

    private GameObject objLoadingScreen;

    public bool isEndPanelShowed;

    /// <summary>
    /// Holds the class rank from before the server reply overwrites it. This lets the RANKUP event
    /// send both the old class and the new one.
    /// </summary>
    private string classRankHolder;
    void Awake()
    {
        character1Enemy = new List<GameObject>();
        character2Enemy = new List<GameObject>();

        // Solo shows its own HUD. The group mode reuses the pet HUD, then spawns pets before
        // players on each side.
        if(ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPHUDPanel")
        {

            UIScreenManager.Instance.Show("PVPHUDPanel");

            InstantiatePlayer1();
            InstantiatePlayer2();
        }
        else if(ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPPetHUDPanel")
        {

            UIScreenManager.Instance.Show("PVPPetHUDPanel");

            InitializePetPlayer1();
            InitializePetPlayer2();
        }
        else if(ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPGroupHUDPanel")
        {
            UIScreenManager.Instance.Show("PVPPetHUDPanel");

            InitializePetPlayer1();
            InitializePetPlayer2();

            InstantiatePlayer1();
            InstantiatePlayer2();
        }

        // The loading timer object may come over from the previous scene. The loading screen is
        // finished only when one named "Timer" is found.
        objLoadingScreen = GameObject.Find("Timer");

        if(objLoadingScreen != null)
        {
            StartCoroutine(LoadingScreen());
        }

    }

    /// <summary>
    /// Forces the loading bar to full and shows 100%, then removes the loader after half a second
    /// so the completed bar stays visible briefly.
    /// </summary>
    IEnumerator LoadingScreen()
    {
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = 1;
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = "Loading . . . 100%";
        yield return new WaitForSeconds(0.5f);
        Destroy(objLoadingScreen);
    }

    // Use this for initialization
    void Start()
    {



        SoundManager.Instance.PlayBGM("BGMArenaBattle");

        // Start runs after every Awake, so both players already exist here. Only solo fighters use
        // PVP_Controller.playerEnemy; the other modes rely on the character lists instead.
        if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPHUDPanel")
        {
            //Setting the enemy player for battle
            tempPlayer1.GetComponent<PVP_Controller>().playerEnemy = tempPlayer2;
            tempPlayer2.GetComponent<PVP_Controller>().playerEnemy = tempPlayer1;
        }
    }

    /// <summary>
    /// Escape toggles a quit confirmation. If the panel is absent it is shown and set up as a quit
    /// prompt; if present it is force-hidden. The LoadingScreen scene ignores the key.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!SceneManager.GetActiveScene().name.Equals("LoadingScreen"))
            {
                if (UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") == null)
                {
                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                    DynamicYesNoConfirmationScreen instance = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                    instance.IsQuit = true;
                    instance.InitializeMessage("Do you wish to exit the game?");
                }
                else
                {
                    UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
                }
            }
        }
    }

	/// <summary>
	/// Loads the named shirt atlas from the male or the female atlas bundle at the current bundle
	/// version. It stores the result in the matching gender field for ChangeEquipmentPlayer2. The
	/// short, gloves and boots helpers below follow the same pattern.
	/// </summary>
	private void setUpCharacterShirt(bool male, string shirtName)
    {
        if (male)
        {
            shirtAtlasMale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, shirtName);
        }
        else
        {
            shirtAtlasFemale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, shirtName);
        }
    }

	private void setUpCharacterShort(bool male, string shortName)
    {
        if (male)
        {
            shortAtlasMale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, shortName);
        }
        else
        {
            shortAtlasFemale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, shortName);
        }
    }

	private void setUpCharacterGloves(bool male, string GlovesName)
    {
        if (male)
        {
            glovesAtlasMale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, GlovesName);
        }
        else
        {
            glovesAtlasFemale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, GlovesName);
        }
    }

	private void setUpCharacterBoots(bool male, string BootsName)
    {
        if (male)
        {
            bootsAtlasMale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, BootsName);
        }
        else
        {
            bootsAtlasFemale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, BootsName);
        }
    }

	/// <summary>
	/// Only the male flag loads anything, into swordAtlasMale, because weapons come from a separate
	/// weapon bundle. The only caller passes true.
	/// </summary>
	private void setUpCharacterWeapon(bool male, string weaponName)
    {
        if (male)
        {
            swordAtlasMale = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, weaponName);
        }
    }

    //-------------------------INSTANTIATE PLAYERS------------------------------

    void InstantiatePlayer1()
    {
		// GameInformation.CharacterPlayer must be 0 (male) or 1 (female). Any other value leaves
		// this null, and the calls after the coroutine starts throw.
		GameObject instantiated = null;

		if (GameInformation.CharacterPlayer == 0)
        {
            // Solo mode uses the duel prefabs. Both other modes that reach this method use the
            // team prefabs, which carry PVP_PetController and PVP_PetInfo as the group branch
            // below expects.
            if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPHUDPanel")
            {
                instantiated = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "MalePlayer1"));
            }
            else
            {
                instantiated = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "TeamPlayerMale1"));
            }
        }
        else if (GameInformation.CharacterPlayer == 1)
        {
            if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPHUDPanel")
            {
                instantiated = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "FemalePlayer1"));
            }
            else
            {
                instantiated = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "TeamPlayerFemale1"));
            }
        }

        // The coroutine runs up to its first wait immediately and applies equipment on a later
        // frame. The character is therefore activated and positioned below before it is dressed.
        StartCoroutine(ChangeEquipmentPlayer1(instantiated));
        instantiated.SetActive(true);
        // Side 1 is mirrored, as its pets are, so it faces the opponent.
        instantiated.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;

        // In group mode the player joins side 1 as one more unit, parented to the team spawner at
        // its world position. OrigPosition records that spot for the pet controller.
        // CharacterIndex 4 sets it apart from pets, which take indices from 0 by slot order.
        if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPGroupHUDPanel")
        {
            character1Enemy.Add(instantiated);
            instantiated.transform.parent = teamPlayerSpawner1.transform;
            instantiated.transform.position = teamPlayerSpawner1.transform.position;          
            instantiated.GetComponent<PVP_PetController>().OrigPosition = instantiated.transform.position;
            instantiated.GetComponent<PVP_PetController>().isCharacterPlayer1 = true;
			instantiated.GetComponent<PVP_PetController>().isTeamBattlePlayer = true;
            instantiated.GetComponentInChildren<PVP_PetInfo>().CharacterIndex = 4;

            totalPetPlayer1++;
        }
        else
        {
            // Solo characters are not parented. They copy the spawner's local position as their
            // own, which matches world position only while both share the same parent space.
            instantiated.transform.localPosition = playerSpawner1.transform.localPosition;
            instantiated.GetComponent<PVP_Controller>().isCharacterPlayer1 = true;
        } 

        tempPlayer1 = instantiated;
        
    }

    /// <summary>
    /// Dresses the local player from the atlases already held in GameInformation. Each call names
    /// the slot, attachment and region for one part. The short wait first lets the freshly
    /// instantiated skeleton come up before its attachments are replaced.
    /// </summary>
    IEnumerator ChangeEquipmentPlayer1(GameObject player)
    {
        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
        SlotNames slotNames = new SlotNames();
        AttachmentNames attachmentNames = new AttachmentNames();
        RegionNames regionNames = new RegionNames();

        yield return new WaitForSeconds(0.0001f);
        if (GameInformation.CharacterPlayer == 0)
        {
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
        }
        else if (GameInformation.CharacterPlayer == 1)
        {
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);            
            // For the female branch the sword slot is set here and again below. The later call
            // runs last, so the slot ends up with GameInformation.SwordAtlas.
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SWORD, attachmentNames.SWORD, swordAtlasMale, regionNames.SWORD, this);
        }

        // Runs for both genders, putting the player's own sword atlas on the sword slot.
        meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
    }

	/// <summary>
	/// Mirrors InstantiatePlayer1 for the opponent. Gender comes from PVPDataHandler: 0 picks male
	/// prefabs and any other value picks female. Unlike side 1, the character is not flipped and is
	/// not activated here; ChangeEquipmentPlayer2 activates it once dressed.
	/// </summary>
	void InstantiatePlayer2()
    {

        GameObject instantiated = null;
        if (PVPDataHandler.Instance.OpponentPlayerGender == 0)
        {
            if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPHUDPanel")
            {
                instantiated = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "MalePlayer2"));
            }
            else
            {
                instantiated = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "TeamPlayerMale2"));
            }
        }
        else
        {
            if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPHUDPanel")
            {
                instantiated = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "FemalePlayer2"));
            }
            else
            {
                instantiated = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "TeamPlayerFemale2"));
            }
        }

        StartCoroutine(ChangeEquipmentPlayer2(instantiated));

        // Group placement as for side 1, except isCharacterPlayer1 keeps its default. Side 2 is
        // told apart that way.
        if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPGroupHUDPanel")
        {
            character2Enemy.Add(instantiated);
            instantiated.transform.parent = teamPlayerSpawner2.transform;
            instantiated.transform.position = teamPlayerSpawner2.transform.position;
            instantiated.GetComponent<PVP_PetController>().OrigPosition = instantiated.transform.position;
            instantiated.GetComponent<PVP_PetController>().isTeamBattlePlayer = true;
            instantiated.GetComponentInChildren<PVP_PetInfo>().CharacterIndex = 4;
            totalPetPlayer2++;
        }
        else
        {
            instantiated.transform.localPosition = playerSpawner2.transform.localPosition;
        }

        tempPlayer2 = instantiated;
    }

    /// <summary>
    /// Dresses the opponent from PVPDataHandler's equipment names. Each part name gets a "male" or
    /// "female" prefix to form the asset name, so "BasicShirt" becomes "maleBasicShirt". The
    /// helpers load that atlas into a field and the next ChangeEquipment call reads it. The helper
    /// order therefore has to stay before the apply calls.
    /// </summary>
    IEnumerator ChangeEquipmentPlayer2(GameObject player)
    {
        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
        SlotNames slotNames = new SlotNames();
        AttachmentNames attachmentNames = new AttachmentNames();
        RegionNames regionNames = new RegionNames();


        PVPDataHandler.Instance.OpponentWeaponName = "Training Sword";
        PVPDataHandler.Instance.OpponentShirtName = "BasicShirt";
        PVPDataHandler.Instance.OpponentShortName = "BasicShort";
        PVPDataHandler.Instance.OpponentGlovesName = "BasicGloves";
        PVPDataHandler.Instance.OpponentBootsName = "BasicBoots";

        if (PVPDataHandler.Instance.OpponentPlayerGender == 0)
        {

            setUpCharacterShirt(true, "male" + PVPDataHandler.Instance.OpponentShirtName);
            setUpCharacterShort(true, "male" + PVPDataHandler.Instance.OpponentShortName);
            setUpCharacterGloves(true, "male" + PVPDataHandler.Instance.OpponentGlovesName);
            setUpCharacterBoots(true, "male" + PVPDataHandler.Instance.OpponentBootsName);

            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, shirtAtlasMale, regionNames.SHIRTMALE, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SHORTMALE, attachmentNames.SHORTMALE, shortAtlasMale, regionNames.SHORTMALE, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.GLOVES, attachmentNames.GLOVES, glovesAtlasMale, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, bootsAtlasMale, regionNames.BOOTSMALE, this);
        }
        else
        {
            setUpCharacterShirt(false, "female" + PVPDataHandler.Instance.OpponentShirtName);
            setUpCharacterShort(false, "female" + PVPDataHandler.Instance.OpponentShortName);
            setUpCharacterGloves(false, "female" + PVPDataHandler.Instance.OpponentGlovesName);
            setUpCharacterBoots(false, "female" + PVPDataHandler.Instance.OpponentBootsName);

            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, shirtAtlasFemale, regionNames.SHIRTFEMALE, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, shortAtlasFemale, regionNames.SHORTFEMALE, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.GLOVES, attachmentNames.GLOVES, glovesAtlasFemale, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, bootsAtlasFemale, regionNames.BOOTSFEMALE, this);
        }

        // The weapon asset name is used without a gender prefix and always goes through the male
        // sword field, so both genders share one weapon lookup.
        setUpCharacterWeapon(true, PVPDataHandler.Instance.OpponentWeaponName);
        meshPartsChanger.ChangeEquipment(player.GetComponent<SkeletonAnimation>(), slotNames.SWORD, attachmentNames.SWORD, swordAtlasMale, regionNames.SWORD, this);

        // The opponent becomes visible only after every attachment has been swapped. Players never
        // see the default outfit.
        yield return new WaitForSeconds(0.0001f);
        player.SetActive(true);
    }

    //-------------------------INSTANTIATE COMPANIONS------------------------------

    void InitializePetPlayer1()
    {
        // Pet spawning runs as a coroutine so each pet is created on a separate frame after a very
        // short wait.
        StartCoroutine(InstantiatePetPlayer1());
    }

    IEnumerator InstantiatePetPlayer1()
    {
        int counter1 = 0;
        // One pet per equipped slot, in slot order. companionSpawner1 must hold at least as many
        // entries as there are slots, or the indexing below throws. An empty slot list spawns
        // nothing and leaves the counters unchanged.
        while (counter1 < PetPVPEquipmentDataHandler.Instance.PetEquipSlotList.Count)
        {
            // The prefab name is the pet's name with "PVP" appended.
            GameObject instantiated = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[counter1].PetItemData.petName + "PVP"));

            instantiated.transform.parent = companionSpawner1[counter1].transform;
            instantiated.transform.position = companionSpawner1[counter1].transform.position;
            // Side 1 pets are mirrored and flagged as player 1. CharacterIndex is the slot
            // position, so the third slot gets index 2.
            instantiated.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
            instantiated.GetComponent<PVP_PetController>().isCharacterPlayer1 = true;
            instantiated.GetComponent<PVP_PetController>().OrigPosition = instantiated.transform.position;
            instantiated.GetComponentInChildren<PVP_PetInfo>().CharacterName = PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[counter1].PetItemData.petName;
            
            instantiated.GetComponentInChildren<PVP_PetInfo>().CharacterIndex = counter1;

            // The count and the list grow together, one pet at a time. Code reading them during
            // spawning sees a partial side until the loop ends.
            totalPetPlayer1++;
            character1Enemy.Add(instantiated);
            yield return new WaitForSeconds(0.0001f);
            counter1++;
        }
    }

    void InitializePetPlayer2()
    {
        StartCoroutine(InstantiatePetPlayer2());
    }

    /// <summary>
    /// Same as side 1, but names come from PVPPetDataHandler.PetName and companionSpawner2 supplies
    /// positions. These pets are not flipped, and isCharacterPlayer1 keeps its default.
    /// </summary>
    IEnumerator InstantiatePetPlayer2()
    {
        int counter1 = 0;
        while (counter1 < PVPPetDataHandler.Instance.PetName.Count)
        {
            GameObject instantiated = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, PVPPetDataHandler.Instance.PetName[counter1] + "PVP"));
            instantiated.transform.parent = companionSpawner2[counter1].transform;
            instantiated.transform.position = companionSpawner2[counter1].transform.position;
            instantiated.GetComponent<PVP_PetController>().OrigPosition = instantiated.transform.position;
            instantiated.GetComponentInChildren<PVP_PetInfo>().CharacterName = PVPPetDataHandler.Instance.PetName[counter1];
            instantiated.GetComponentInChildren<PVP_PetInfo>().CharacterIndex = counter1;
            totalPetPlayer2++;
            character2Enemy.Add(instantiated);
            yield return new WaitForSeconds(0.0001f);
             counter1++;
        }
    }

    /// <summary>
    /// Reports a finished battle and applies the server's reply. A call with isPassed false
    /// restarts itself through StartCoroutine with isPassed true and ends. The real work then runs
    /// as a coroutine owned by this component even when the caller only iterated it. The update is
    /// skipped when DatabaseChecker has stopped internet or server connections.
    /// </summary>
    public IEnumerator UpdatePlayerReputationPoints(bool isWin, string battlemode, string curRep, string curClass, bool isPassed = false)
    {
        if (!isPassed)
        {
            StartCoroutine(UpdatePlayerReputationPoints(isWin, battlemode, curRep, curClass, true));
            yield break;
        }

        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }

       

        //==== if still not visible, show the loading window ====
        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") == null)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel");
        }

        // Outcome and mode are sent as words. A pet-HUD battle sends PETBATTLE, a group-HUD battle
        // sends TEAMBATTLE, and any other battlemode sends SOLO.
        string result = "LOSE";
        string mode = "SOLO";

        if (isWin)
        {
            result = "WIN";
        }

        if (battlemode == "PVPGroupHUDPanel")
        {
            mode = "TEAMBATTLE";
        }
        else if(battlemode == "PVPPetHUDPanel")
        {
            mode = "PETBATTLE";
        }

        //======= Section for passcode =======
        string passcode = timerLoadingScreen.key_val;
        // The request code is the MD5 of user id, character gender number and the key from
        // timerLoadingScreen joined as text. The server receives it as "codec" alongside the same
        // id and gender.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        //======= Link For Updating Player Reputation Points Data ========
        string update_Player_RepPoints_Url = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Reputation/SavePlayer_Reputation_and_Class.php";
        WWWForm update_Player_RepPoints_Form = new WWWForm();
        update_Player_RepPoints_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        update_Player_RepPoints_Form.AddField("chargen", GameInformation.CharacterPlayer);
        update_Player_RepPoints_Form.AddField("codec", code);

        update_Player_RepPoints_Form.AddField("curRep", curRep);
        update_Player_RepPoints_Form.AddField("curClass", curClass);
        update_Player_RepPoints_Form.AddField("result", result);
        update_Player_RepPoints_Form.AddField("mode", mode);


        // The WWW wrapper posts the form, and the coroutine waits on its Get before reading error
        // or text.
        WWW update_Player_RepPoints_post = new WWW(update_Player_RepPoints_Url, update_Player_RepPoints_Form);
        yield return update_Player_RepPoints_post.Get;


        // A failed request waits three seconds and starts a fresh attempt. There is no retry
        // limit, so a server that keeps failing keeps this retrying with the loading window open.
        if (update_Player_RepPoints_post.error != null)
        {
            yield return new WaitForSeconds(3f);
            StartCoroutine(UpdatePlayerReputationPoints(isWin, battlemode, curRep, curClass, true));
            yield break;
        }


        // A reply of exactly "1" changes nothing here. No data is stored and no end panel is
        // shown.
        if (update_Player_RepPoints_post.text == "1")
        {


        }
        // If Connected To The Server - Continue 
        else
        {
            // Saved before the reply overwrites PlayerClassRank, so the event below can report old
            // and new class.
            classRankHolder = GameInformation.PlayerClassRank;

            //Storing Player Data Variables
            string[] result1 = update_Player_RepPoints_post.text.Split(new[] { ',' });

            //==================== UPDATE REPUTATION, CLASS AND PVP POINTS =======================
            GameInformation.PlayerReputationPoints = result1[0];
            // The reply must be comma-separated with at least three fields: reputation, class rank
            // and PvP points, in that order. A shorter reply throws IndexOutOfRange. For example
            // "120,Silver,45" sets reputation "120", class "Silver" and points "45".
            GameInformation.PlayerClassRank = result1[1];
            GameInformation.PvpPoints = result1[2];

            // Closes the loading window through its own back action, if it is still up, before the
            // end panel opens.
            LoadingWindowScreen loadingScreenRef = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
            if (loadingScreenRef != null)
            {
                loadingScreenRef.OnBack();
            }

            //==================== SHOW =======================
            UIScreenManager.Instance.Show("PVPEndPanel");

            // The end panel is looked up right after Show; the banner depends on isWin.
            PVPEndScreen instance = UIScreenManager.Instance.GetActiveScreen("PVPEndPanel") as PVPEndScreen;
            if (isWin)
            {
                instance.ClearedBanner();
            }
            else
            {
                instance.UnclearedBanner();
            }

            // Broadcasts the result over the chat socket as a RANKUP event. The event carries
            // level, name, new reputation under "result", and old and new class, whether or not
            // the class changed.
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["charlevel"] = GameInformation.PlayerLevel.ToString();
            data["charname"] = GameInformation.FinalUsername;
            data["result"] = GameInformation.PlayerReputationPoints;
            data["oldclass"] = classRankHolder;
            data["newclass"] = GameInformation.PlayerClassRank;
            ChatUI.chatUi.socket.Emit("RANKUP", new JSONObject(data));
        }
    }

}
