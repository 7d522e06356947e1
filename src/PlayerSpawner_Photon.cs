/*
 * Spawns and dresses the local player's character for whichever scene GameInformation.SceneName
 * names. Awake acts only in Forest: it builds a local-only copy through TruePlayerSpawner, or a
 * networked one through SpawnMultiplayer when the upgrade tutorial is done and a party exists.
 * OnJoinedRoom, the PUN callback, triggers SpawnMultiplayer for the other scenes. Both spawn paths
 * pick a male prefab when CharacterPlayer is 0 and a female one otherwise, then place it and put
 * the equipment atlases on the child SkeletonAnimation through MeshPartsChanger before merging the
 * skin. They then move the camera to it, publish its PhotonView and object to GameInformation and
 * PartyHandler, and summon equipped pets through SpawnPet. Start saves the camera's position and
 * scale in Lobby and Mine so RemoveCameraFromPlayer can restore them before a respawn.
 */
using Photon;
using System;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Unity calls Awake and Start on this component and PUN calls OnJoinedRoom; the public spawn
/// methods can also be called directly.
/// </summary>
public class PlayerSpawner_Photon : Photon.MonoBehaviour
{
    public const string GAME_VERSION = "0.1";

    public TextAsset skeletonJson;

    public TextAsset atlasText;

    public Material[] materialPropertySources;

    public TextAsset femaleSkeletonJson;

    public TextAsset femaleAtlasText;

    public Material[] femaleMaterialPropertySources;

    private AtlasAsset runtimeAtlasAsset;

    private SkeletonDataAsset runtimeSkeletonDataAsset;

    private SkeletonAnimation runtimeSkeletonAnimation;
    /// <summary>
    /// World position of the main camera, saved by Start in Lobby and Mine only; in any other scene
    /// it keeps its default of Vector3.zero when RemoveCameraFromPlayer writes it back.
    /// </summary>
    private Vector3 prevCameraPos;
    /// <summary>
    /// Local scale of the main camera, saved alongside prevCameraPos and restored with it.
    /// </summary>
    private Vector3 prevCameraScale;

    /// <summary>
    /// Male character created by SpawnMultiplayer; TruePlayerSpawner declares a local variable of
    /// the same name, which hides this field there, so that method never writes it.
    /// </summary>
    private GameObject obj;

    /// <summary>
    /// Female character created by SpawnMultiplayer; as with obj, TruePlayerSpawner hides it with a
    /// local variable of the same name.
    /// </summary>
    private GameObject obj1;

    public Transform playerPrefab;

    private Transform newPlayer;

    /// <summary>
    /// Runs once the client is in a Photon room. When ToBoss is false, the scene is checked in
    /// turn: Lobby and Mine throw away the player's earlier network state and respawn, Forest
    /// spawns only while monsters remain, and ForestBoss always spawns. The Guild Wars2 and arena
    /// checks are separate ifs that run even when ToBoss is true.
    /// </summary>
    void OnJoinedRoom()
    {
        if (!GameInformation.ToBoss)
        {
            if(GameInformation.SceneName == "Lobby" || GameInformation.SceneName == "Mine")
            {
                // Clears this player's buffered RPCs from the room so players who join later do
                // not replay calls meant for objects that are about to be destroyed.
                PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
                // The camera goes back under CameraParent before the old objects are destroyed; if
                // it were still a child of the old character, destroying that character would
                // destroy the camera with it.
                RemoveCameraFromPlayer();
                PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
                SpawnMultiplayer();
            }
            else if (GameInformation.SceneName == "Forest")
            {
                // At zero or fewer monsters left to kill, no character is spawned here in Forest.
                if(GameInformation.MonsterNeedToKill > 0)
                {
                    SpawnMultiplayer();
                }
            }
            else if (GameInformation.SceneName == "ForestBoss")
            {
                SpawnMultiplayer();
            }
        }

        if (GameInformation.SceneName == "Guild Wars2")
        {
            // Unlike Lobby and Mine, this path does not restore the camera, so the camera keeps
            // whatever parent and pose it has.
            PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
            PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
            SpawnMultiplayer();
            // The as cast yields null when no active screen has that name or it is not a
            // LoadingWindowScreen, so the Hide call is simply skipped.
            LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") as LoadingWindowScreen;
            if (loadingWindow != null)
            {
                loadingWindow.Hide();
            }
        }

        // The arena scene name comes from ArenaStaticData, and this path runs the same clear,
        // spawn and hide-loader steps as Guild Wars2.
        if(GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
            PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
            SpawnMultiplayer();
            LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") as LoadingWindowScreen;
            if (loadingWindow != null)
            {
                loadingWindow.Hide();
            }
        }
    }

    /// <summary>
    /// Awake has already run by now, so a Forest character spawned from Awake took this transform's
    /// old z; only later spawns from this position use the z of 0 set here.
    /// </summary>
    void Start()
    {
        if (GameInformation.SceneName == "Lobby" || GameInformation.SceneName == "Mine")
        {
            // Snapshot used by RemoveCameraFromPlayer when OnJoinedRoom respawns the player in
            // Lobby or Mine.
            prevCameraPos = Camera.main.transform.position;
            prevCameraScale = Camera.main.transform.localScale;
        }
        else if (GameInformation.SceneName.Equals("Forest"))
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
    }

    /// <summary>
    /// Builds the character with Unity's own Instantiate from a prefab held by AssetBundleLoader,
    /// so unlike SpawnMultiplayer it is not network-instantiated. It applies five equipment layers
    /// and no hair or face layers. If no scene branch matches, obj or obj1 stays null and the later
    /// transform access throws.
    /// </summary>
    public void TruePlayerSpawner()
    {
        MeshPartsChanger mmc = new MeshPartsChanger();
        SlotNames slotNames = new SlotNames();
        AttachmentNames attachmentNames = new AttachmentNames();
        RegionNames regionNames = new RegionNames();
        // CharacterPlayer 0 chooses the male prefabs and slot names; any other value takes the
        // female branch.
        if (GameInformation.CharacterPlayer == 0)
        {
            GameObject obj = null;

            if (GameInformation.SceneName == "Lobby")
            {
                obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerMaleLobby"), transform.position, Quaternion.identity) as GameObject;
            }
            else if (GameInformation.SceneName == "Forest")
            {
                obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerMaleForest"), transform.position, Quaternion.identity) as GameObject;
            }
            else if (GameInformation.SceneName == "Mine")
            {
                obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerMaleMine"), transform.position, Quaternion.identity) as GameObject;
            }
            else if (GameInformation.SceneName == "Guild Wars2")
            {
                // Guild Wars2 reuses the Forest prefab here, while SpawnMultiplayer has a
                // dedicated guild resource.
                obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerMaleForest"), transform.position, Quaternion.identity) as GameObject;
            }
            else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            {
                Debug.Log("AreanaField1");
                // The arena prefab comes from a separate bundle whose version is read from
                // arenaBundleVersion, not from animationPrefabBundleVersion.
                obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/test/arenabundle", GameInformation.arenaBundleVersion, "PlayerMaleArena"), transform.position, Quaternion.identity) as GameObject;
            }

            // Coming from character select with the upgrade tutorial finished, the character takes
            // the spawner's local x; in every other case it is placed at x 25.5. The flag is
            // cleared only in Forest, so after a Forest spawn later spawns fall to the 25.5
            // branch, while in Lobby the flag stays set.
            if (timerLoadingScreen.FromCharSelToLobby && GameInformation.IsUpgradeEquipmentTutorialDone)
            {
                obj.transform.localPosition = new Vector3(transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
                if (GameInformation.SceneName == "Forest")
                {
                    timerLoadingScreen.FromCharSelToLobby = false;
                }
            }
            else
                obj.transform.localPosition = new Vector3(25.5f, obj.transform.localPosition.y, obj.transform.localPosition.z);

            if (GameInformation.CharacterPlayer == 0)
            {
                // Each call passes the SkeletonAnimation on the character's first child, the slot,
                // attachment and region names for one piece, the atlas GameInformation holds for
                // that piece, and this component. SkinMerge.SetSkin is called once, after all five
                // pieces are applied.
                mmc.ChangeEquipment(obj.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
                mmc.ChangeEquipment(obj.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
                mmc.ChangeEquipment(obj.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                mmc.ChangeEquipment(obj.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
                mmc.ChangeEquipment(obj.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
                SkinMerge.SetSkin(obj.transform.GetChild(0).GetComponent<SkeletonAnimation>());
            }
            // The camera follows the character's x only and keeps its own y and z.
            Camera.main.transform.position = new Vector3(obj.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
            // GetComponent returns null when the prefab has no PhotonView, and that null is then
            // stored in MyPhotonView.
            GameInformation.MyPhotonView = obj.GetComponent<PhotonView>();
            PartyHandler.SetObj(obj);
        }
        else
        {
            GameObject obj1 = null;
            if (GameInformation.SceneName == "Lobby")
            {
                obj1 = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerFemaleLobby"), transform.position, Quaternion.identity) as GameObject;
            }
            else if (GameInformation.SceneName == "Forest")
            {
                obj1 = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerFemaleForest"), transform.position, Quaternion.identity) as GameObject;
            }
            else if (GameInformation.SceneName == "Mine")
            {
                obj1 = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerFemaleMine"), transform.position, Quaternion.identity) as GameObject;
            }
            else if (GameInformation.SceneName == "Guild Wars2")
            {
                obj1 = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerFemaleForest"), transform.position, Quaternion.identity) as GameObject;
            }
            else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            {
                Debug.Log("AreanaField1");
                obj1 = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/test/arenabundle", GameInformation.arenaBundleVersion, "PlayerFemaleArena"), transform.position, Quaternion.identity) as GameObject;
            }

            // The female branch dresses the character before placing it, which is the reverse of
            // the male branch; it uses the female shirt, short and boots names and the shared
            // glove and sword names.
            mmc.ChangeEquipment(obj1.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
            mmc.ChangeEquipment(obj1.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
            mmc.ChangeEquipment(obj1.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            mmc.ChangeEquipment(obj1.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
            mmc.ChangeEquipment(obj1.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            SkinMerge.SetSkin(obj1.transform.GetChild(0).GetComponent<SkeletonAnimation>());

            if (timerLoadingScreen.FromCharSelToLobby && GameInformation.IsUpgradeEquipmentTutorialDone)
            {
                obj1.transform.localPosition = new Vector3(transform.localPosition.x, obj1.transform.localPosition.y, obj1.transform.localPosition.z);
                if (GameInformation.SceneName == "Forest")
                    timerLoadingScreen.FromCharSelToLobby = false;
            }
            else
                obj1.transform.localPosition = new Vector3(25.5f, obj1.transform.localPosition.y, obj1.transform.localPosition.z);

            Camera.main.transform.position = new Vector3(obj1.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
            GameInformation.MyPhotonView = obj1.GetComponent<PhotonView>();
            PartyHandler.SetObj(obj1);
        }

        // Runs for both genders; the hand-tutorial check happens only when the lobby HUD is the
        // active screen.
        LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (lobbyHud != null)
        {
            lobbyHud.CheckForHandTutorial();
        }
        
        SpawnPet();
    }


    /// <summary>
    /// Goes through PetEquipSlotList and, for each slot whose status is EQUIPPED, asks the current
    /// scene's generator to summon that pet. Forest and Mine summon none here. Lobby passes a
    /// running count of equipped pets, while the boss, guild and arena paths pass the slot index.
    /// For example, with slots [empty, equipped, equipped], Lobby passes 0 and 1 and the others
    /// pass 1 and 2.
    /// </summary>
    void SpawnPet()
    {
        if (GameInformation.SceneName == "Lobby")
        {
            int counter = 0;
            for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
            {
                if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
                {
                    // Lobby summons by name with lobby movement speed, speed timescale and item
                    // id, while the other generators take the whole PetItemData.
                    LobbyGenerator.Instance.PetSummon(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petName,
                    PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.PetMovementSpeedLobby,
                    PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.PetMovementSpeedTimescaleLobby,
                            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.itemID,
                                counter);
                    counter += 1;
                }
            }
        }
        else if (GameInformation.SceneName == "ForestBoss")
        {
            for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
            {
                if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
                {
                    BossGenerator.bossGenerator.PetSummon(
                    PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData,
                    i);
                }
            }
        }
        else if (GameInformation.SceneName == "Guild Wars2")
        {
            for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
            {
                if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
                {
                    GuildGenerator.guildGenerator.PetSummon(
                    PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData,
                    i);
                }
            }
        }
        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            // This unbraced if covers the whole for loop, so pets are summoned only in COMPETITIVE
            // arenas.
            if (ArenaHandler.GetArenaType() == (int)ArenaTypes.COMPETITIVE)
                for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
            {
                if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
                {
                    // The arena generator takes two extra arguments, which are passed here as 0
                    // and null.
                    ArenaGenerator.arenaGenerator.PetSummon(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData, i, 0, null);
                }
            }
        }
    }

    /// <summary>
    /// Creates the character with PhotonNetwork.Instantiate using a resource name built from gender
    /// and scene, then dresses it with seven layers, including hair and face. It then sets player
    /// properties, opens tutorial or HUD panels, configures chat, summons pets and sets
    /// GuildLoading. An early return on a null character or on an exception in the female branch
    /// skips all of these later steps.
    /// </summary>
    public void SpawnMultiplayer()
    {
        // Resumes PUN's dispatch of incoming network messages before any network instantiation in
        // this method.
        PhotonNetwork.isMessageQueueRunning = true;
        MeshPartsChanger mmc = new MeshPartsChanger();
        SlotNames slotNames = new SlotNames();
        AttachmentNames attachmentNames = new AttachmentNames();
        RegionNames regionNames = new RegionNames();

        // Guild teams share the spawner's y and z and start at the field's two ends, blue at x -1650
        // (the left) and red at x 360.
        Vector3 blueTeamPos = new Vector3(-1650f, transform.position.y, transform.position.z);
        Vector3 redTeamPos = new Vector3(360, transform.position.y, transform.position.z);

        // Arena spawn x values come from ArenaStaticData, with the spawner's y and z forced to 0.
        Vector3 arenaBluePos = new Vector3(ArenaStaticData.ArenaSpawn1_x, transform.position.y, 0);
        Vector3 arenaRedPos  = new Vector3(ArenaStaticData.ArenaSpawn2_x, transform.position.y, 0);

        PhotonNetwork.playerName = GameInformation.FinalUsername;
        // Drawn once per call; float Random.Range includes both ends, so the lobby x lies in
        // [1.47, 22], e.g. 10.3 puts the character at local (10.3, y, z).
        float newX = UnityEngine.Random.Range(1.47f, 22f);
        if (GameInformation.CharacterPlayer == 0)
        {
            if (GameInformation.SceneName == "Lobby")
            {
                GameInformation.PartyLoading = false;
                obj = PhotonNetwork.Instantiate("PlayerMaleLobby", transform.position, Quaternion.identity, 0);
                // With the upgrade tutorial done and the player coming from character select, the
                // character lands at the random newX.
                if (timerLoadingScreen.FromCharSelToLobby && GameInformation.IsUpgradeEquipmentTutorialDone)
                {
                    if (GameInformation.IsForestTutorialDones && !GameInformation.IsUpgradeEquipmentTutorialDone)
                    {
                        obj.transform.localPosition = new Vector3(25f, obj.transform.localPosition.y, obj.transform.localPosition.z);
                    }
                    else
                        obj.transform.localPosition = new Vector3(newX, obj.transform.localPosition.y, obj.transform.localPosition.z);

                    if (GameInformation.SceneName == "Forest")
                    {
                        timerLoadingScreen.FromCharSelToLobby = false;
                    }
                }
                else if (GameInformation.IsForestTutorialDones && !GameInformation.IsUpgradeEquipmentTutorialDone)
                {
                    obj.transform.localPosition = new Vector3(25f, obj.transform.localPosition.y, obj.transform.localPosition.z);
                }
                else
                    obj.transform.localPosition = new Vector3(newX, obj.transform.localPosition.y, obj.transform.localPosition.z);
            }
            else if (GameInformation.SceneName == "Forest")
            {
                obj = PhotonNetwork.Instantiate("PlayerMaleForest", transform.position, Quaternion.identity, 0);
            }
            else if (GameInformation.SceneName == "ForestBoss")
            {
                obj = PhotonNetwork.Instantiate("PlayerMaleForestBoss", transform.position, Quaternion.identity, 0);
            }
            else if (GameInformation.SceneName == "Mine")
            {
                obj = PhotonNetwork.Instantiate("PlayerMaleMine", transform.position, Quaternion.identity, 0);
            }
            else if (GameInformation.SceneName == "Guild Wars2")
            {
                // Only eTeam.blue selects the blue start; any other team value spawns at the red
                // position.
                if (TestStaticData.m_eTeam == TestStaticData.eTeam.blue)
                    obj = PhotonNetwork.Instantiate("PlayerMaleGuild", blueTeamPos, Quaternion.identity, 0);
                else
                    obj = PhotonNetwork.Instantiate("PlayerMaleGuild", redTeamPos, Quaternion.identity, 0);

                // FirstLoad is set on the guild movement component right after the character is
                // created.
                obj.GetComponent<PhotonNetworkMovement_Guild>().FirstLoad = true;
            }
            else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            {

               Vector3 spawnPoint = Vector3.zero;
                // A team that is neither Blue nor Red leaves spawnPoint at Vector3.zero.
                switch (ArenaStaticData.m_eTeam)
                {
                    case eTeam.Blue:
                        spawnPoint = arenaBluePos;
                        break;
                    case eTeam.Red:
                        spawnPoint = arenaRedPos;
                        break;
                }
                // posIndex 1 lifts the point 3 units and posIndex 2 lowers it 3 units; 0 or any
                // other value leaves it as is. For example, Blue with spawner y 2 and posIndex 1
                // gives (ArenaSpawn1_x, 5, 0).
                switch (ArenaStaticData.posIndex)
                {
                    case 0:           
                        break;
                    case 1:
                        spawnPoint += new Vector3(0, 3, 0);
                        break;
                    case 2:
                        spawnPoint -= new Vector3(0, 3, 0);
                        break;
                }

                obj = PhotonNetwork.Instantiate("PlayerMaleArena", spawnPoint, Quaternion.identity, 0);
            }

            // Also returns when no scene branch matched, skipping the dressing, properties,
            // panels, chat setup and pets below.
            if(obj == null)
            {
                return;
            }

            // The SkeletonAnimation is looked up once here and shared by all seven ChangeEquipment
            // calls and SetSkin.
            var skeletonAnimation = obj.transform.GetChild(0).GetComponent<SkeletonAnimation>();
            mmc.ChangeEquipment(skeletonAnimation, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
            mmc.ChangeEquipment(skeletonAnimation, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
            mmc.ChangeEquipment(skeletonAnimation, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            mmc.ChangeEquipment(skeletonAnimation, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
            mmc.ChangeEquipment(skeletonAnimation, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);

            // Hair and face layers are applied only on the networked path, using the male slot,
            // attachment and region names.
            mmc.ChangeEquipment(skeletonAnimation, slotNames.male_hair_slot, attachmentNames.male_hair_attacgment, GameInformation.HairAtlas, regionNames.male_hair_region, this);
            mmc.ChangeEquipment(skeletonAnimation, slotNames.male_Face_slot, attachmentNames.male_Face_attachment, GameInformation.FaceAtlas, regionNames.male_Face_region, this);
            SkinMerge.SetSkin(skeletonAnimation);

            if (GameInformation.SceneName == "ForestBoss")
            {
                // Boss spawns get a random x in [55, 220] and y in [72, 185], and z is set to y
                // minus 200, so z falls in [-128, -15]; for example y 100 gives z -100.
                float newXBoss = UnityEngine.Random.Range(55f, 220f);
                float newZBoss = UnityEngine.Random.Range(72f, 185f);
                obj.transform.localPosition = new Vector3(newXBoss, newZBoss, newZBoss - 200);
                // FlipX mirrors the skeleton horizontally, so boss-scene characters start facing
                // the other way.
                obj.transform.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
            }

            if (GameInformation.SceneName != "ForestBoss")
            {
                Camera.main.transform.position = new Vector3(obj.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }
            else
            {
                // In the boss scene the camera follows both x and y, then each local axis is
                // raised to at least 260 and 146. A camera with no parent placed at (100, 90)
                // therefore ends at (260, 146).
                Camera.main.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, Camera.main.transform.position.z);
                if (Camera.main.transform.localPosition.x < 260f)
                {
                    Camera.main.transform.localPosition = new Vector3(260f, Camera.main.transform.localPosition.y, Camera.main.transform.localPosition.z);
                }
                if (Camera.main.transform.localPosition.y < 146f)
                {
                    Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x, 146f, Camera.main.transform.localPosition.z);
                }
            }
            if (!obj.transform.GetComponent<PhotonView>().isMine)
            {
                if(GameInformation.SceneName == "Lobby" || GameInformation.SceneName == "Mine")
                {
                    obj.transform.GetChild(0).GetComponent<PlayerControllerLobby>().enabled = true;
                }
            }
            // Recorded after placement and camera setup so other code reads the fully dressed
            // networked character.
            GameInformation.MyPhotonView = obj.GetComponent<PhotonView>();
            PartyHandler.SetObj(obj);
        }
        else
        {
            // Any exception thrown while creating or placing the female character is logged by
            // message only, and the method returns before dressing, properties, panels and pets.
            try
            {
                if (GameInformation.SceneName == "Lobby")
                {
                    // In Lobby the joystick is turned on only once GameInformation reports the
                    // tutorial as done.
                    if(GameInformation.TutorialDone())   
                        UGUIjoystick.Enable();

                    obj1 = PhotonNetwork.Instantiate("PlayerFemaleLobby", transform.position, Quaternion.identity, 0);
                    if (timerLoadingScreen.FromCharSelToLobby && GameInformation.IsUpgradeEquipmentTutorialDone)
                    {
                        if (GameInformation.IsForestTutorialDones && !GameInformation.IsUpgradeEquipmentTutorialDone)
                        {
                            obj1.transform.localPosition = new Vector3(25f, obj1.transform.localPosition.y, obj1.transform.localPosition.z);
                        }
                        else
                            obj1.transform.localPosition = new Vector3(newX, obj1.transform.localPosition.y, obj1.transform.localPosition.z);
                        if (GameInformation.SceneName == "Forest")
                        {
                            timerLoadingScreen.FromCharSelToLobby = false;
                        }
                    }
                    else if (GameInformation.IsForestTutorialDones && !GameInformation.IsUpgradeEquipmentTutorialDone)
                    {
                        obj1.transform.localPosition = new Vector3(25f, obj1.transform.localPosition.y, obj1.transform.localPosition.z);
                    }
                    else
                        obj1.transform.localPosition = new Vector3(newX, obj1.transform.localPosition.y, obj1.transform.localPosition.z);
                }
                else if (GameInformation.SceneName == "Forest")
                {
                    obj1 = PhotonNetwork.Instantiate("PlayerFemaleForest", transform.position, Quaternion.identity, 0);
                }
                else if (GameInformation.SceneName == "ForestBoss")
                {
                    obj1 = PhotonNetwork.Instantiate("PlayerFemaleForestBoss", transform.position, Quaternion.identity, 0);
                }
                else if (GameInformation.SceneName == "Mine")
                {
                    // Unlike the male Mine branch, the female Mine character gets the same x
                    // placement rules as Lobby.
                    obj1 = PhotonNetwork.Instantiate("PlayerFemaleMine", transform.position, Quaternion.identity, 0);
                    if (timerLoadingScreen.FromCharSelToLobby && GameInformation.IsUpgradeEquipmentTutorialDone)
                    {
                        if (GameInformation.IsForestTutorialDones && !GameInformation.IsUpgradeEquipmentTutorialDone)
                        {
                            obj1.transform.localPosition = new Vector3(25f, obj1.transform.localPosition.y, obj1.transform.localPosition.z);
                        }
                        else
                            obj1.transform.localPosition = new Vector3(newX, obj1.transform.localPosition.y, obj1.transform.localPosition.z);
                        if (GameInformation.SceneName == "Forest")
                        {
                            timerLoadingScreen.FromCharSelToLobby = false;
                        }
                    }
                    else if (GameInformation.IsForestTutorialDones && !GameInformation.IsUpgradeEquipmentTutorialDone)
                    {
                        obj1.transform.localPosition = new Vector3(25f, obj1.transform.localPosition.y, obj1.transform.localPosition.z);
                    }
                    else
                        obj1.transform.localPosition = new Vector3(newX, obj1.transform.localPosition.y, obj1.transform.localPosition.z);
                }
                else if (GameInformation.SceneName == "Guild Wars2")
                {
                    if (TestStaticData.m_eTeam == TestStaticData.eTeam.blue)
                        obj1 = PhotonNetwork.Instantiate("PlayerFemaleGuild", blueTeamPos, Quaternion.identity, 0);
                    else
                        obj1 = PhotonNetwork.Instantiate("PlayerFemaleGuild", redTeamPos, Quaternion.identity, 0);

                    // FirstLoad is set right after creation, matching the male guild branch.
                    obj1.GetComponent<PhotonNetworkMovement_Guild>().FirstLoad = true;

                }
                else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
                {
                    Debug.Log("PlayerFemaleArena");
                    Vector3 spawnPoint = Vector3.zero;
                    switch (ArenaStaticData.m_eTeam)
                    {
                        case eTeam.Blue:
                            spawnPoint = arenaBluePos;
                            break;
                        case eTeam.Red:
                            spawnPoint = arenaRedPos;
                            break;
                    }
                    switch (ArenaStaticData.posIndex)
                    {
                        case 0:
                            break;
                        case 1:
                            spawnPoint += new Vector3(0, 3, 0);
                            break;
                        case 2:
                            spawnPoint -= new Vector3(0, 3, 0);
                            break;
                    }

                    obj1 = PhotonNetwork.Instantiate("PlayerFemaleArena", spawnPoint, Quaternion.identity, 0);
                }

            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return;
            }

          
            // Covers a scene with no matching branch, returning before any dressing.
            if(obj1 == null)
            {
                return;
            }

            var skeletonAnimation = obj1.transform.GetChild(0).GetComponent<SkeletonAnimation>(); 
            mmc.ChangeEquipment(skeletonAnimation, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
            mmc.ChangeEquipment(skeletonAnimation, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
            mmc.ChangeEquipment(skeletonAnimation, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            mmc.ChangeEquipment(skeletonAnimation, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
            mmc.ChangeEquipment(skeletonAnimation, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            // Female hair and face layers use the female slot, attachment and region names.
            mmc.ChangeEquipment(skeletonAnimation, slotNames.female_hair_slot, attachmentNames.female_hair_attacgment, GameInformation.HairAtlas, regionNames.female_hair_region, this);
            mmc.ChangeEquipment(skeletonAnimation, slotNames.female_Face_slot, attachmentNames.female_Face_attachment, GameInformation.FaceAtlas, regionNames.female_Face_region, this);
            SkinMerge.SetSkin(skeletonAnimation);

            if (GameInformation.SceneName == "ForestBoss")
            {
                float newXBoss = UnityEngine.Random.Range(55f, 220f);
                float newZBoss = UnityEngine.Random.Range(72f, 185f);
                obj1.transform.localPosition = new Vector3(newXBoss, newZBoss, newZBoss - 200);
                obj1.transform.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
            }
            if (GameInformation.SceneName != "ForestBoss")
            {
                Camera.main.transform.position = new Vector3(obj1.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }
            else
            {
                Camera.main.transform.position = new Vector3(obj1.transform.position.x, obj1.transform.position.y, Camera.main.transform.position.z);
                if (Camera.main.transform.localPosition.x < 260f)
                {
                    Camera.main.transform.localPosition = new Vector3(260f, Camera.main.transform.localPosition.y, Camera.main.transform.localPosition.z);
                }
                if (Camera.main.transform.localPosition.y < 146f)
                {
                    Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x, 146f, Camera.main.transform.localPosition.z);
                }
            }
            if (!obj1.transform.GetComponent<PhotonView>().isMine)
            {
                if (GameInformation.SceneName == "Lobby" || GameInformation.SceneName == "Mine")
                {
                    obj1.transform.GetChild(0).GetComponent<PlayerControllerLobby>().enabled = true;
                }
            }
            GameInformation.MyPhotonView = obj1.GetComponent<PhotonView>();

            PartyHandler.SetObj(obj1);
        }


        //TUTORIAL
        if (!GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            // Outside the arena the game-wide properties are set with a null argument; in the
            // arena the local arena player data is set and then saved, in that order.
            GameInfoProperties.SetProperties(null);
        }
        else
        {
            ArenaPlayerData.LocalData.SetProperties();
            ArenaPlayerData.LocalData.SaveProperties();
        }

        // The tutorial checks form one chain: an unfinished first lobby tutorial opens
        // TutorialPanel and keeps the HUD container on so the chat box stays visible.
        if(!GameInformation.IsLobbyFirstTutorialDone)
        {
            UIScreenManager.Instance.Show("TutorialPanel");
            LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            //do not close chat box
            lobbyHud.HudContainer.gameObject.SetActive(true);

        }
        else if (!GameInformation.IsLobbySecondTutorialDone && !GameInformation.IsForestTutorialRewardsDone && GameInformation.IsForestTutorialDones)
        {
            LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            lobbyHud.HudContainer.gameObject.SetActive(false);
            UIScreenManager.Instance.Show("TutorialRewardPanel");
        }
        else if(GameInformation.SceneName == "Lobby")
        {
            // Chat opens only when the lobby HUD is showing and neither tutorial panel is active;
            // when the companion-evolve, event-image and from-character-select conditions all
            // hold, nothing is done.
            LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            if (lobbyHud != null && lobbyHud.HudContainer.gameObject.activeInHierarchy)
            {
                if (GameInformation.isCompanionEvolveTutorialDone && GameInformation.IsEventImageShow && LobbyGenerator.Instance.isFromCharSelToLobby)
                {

                }
                else
                if (UIScreenManager.Instance.GetActiveScreen("TutorialPanel") == null && UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") == null)
                {
                    ChatUI.chatUi.hideChatUI = false;
                    ChatUI.chatUi.OpenChatBox = true;
                }
            }
        }
        else if(GameInformation.SceneName == "Mine")
        {
            // MinePanel is shown only if it is not already the active screen, so it is not shown
            // twice.
            MineHUDPanel minePanel = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
            if (minePanel == null)
            {
                UIScreenManager.Instance.Show("MinePanel");
            }

        }

        // Independent of the chain above, so the hand-tutorial check can run after any of those
        // branches.
        if (!GameInformation.IsAccountTutorialDone)
        {
            LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            if (lobbyHud != null)
            {
                lobbyHud.CheckForHandTutorial();
            }
            
        }

        // Chat is set to its larger form on the Party tab, then pets are summoned, and
        // GuildLoading is set last.
        ChatUI.isToLarge = true;
        ChatUI.chatUi.tabChannel = (int)ChatUI.ChatChannel.Party;
        SpawnPet();
        GameInformation.GuildLoading = true;
    }

    /// <summary>
    /// Acts only in Forest. Before the upgrade tutorial is done, the character is always the local
    /// copy; afterwards, a non-empty party list gives a networked spawn and an empty one gives the
    /// local copy. All other scenes wait for OnJoinedRoom.
    /// </summary>
    protected virtual void Awake()
    {

        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            if (GameInformation.SceneName == "Forest")
            {
                TruePlayerSpawner();
            }
        }
        else
        {
            if (GameInformation.SceneName == "Forest")
            {
                if(GameInformation.partyMembersName.Count > 0)
                {
                    SpawnMultiplayer();
                }
                else
                {
                    TruePlayerSpawner();
                }
            }
        }
    }
    /// <summary>
    /// Requires an active object named CameraParent in the scene; GameObject.Find returns null
    /// otherwise, and reading .transform then throws.
    /// </summary>
    public void RemoveCameraFromPlayer()
    {
        Transform newParentCamera = GameObject.Find("CameraParent").transform;
        // SetParent with true keeps the camera's world pose, and the parent assignment that
        // follows does the same; the saved position and scale from Start then overwrite that pose.
        Camera.main.transform.SetParent(newParentCamera.transform, true);
        Camera.main.transform.parent = newParentCamera.transform;
        Camera.main.transform.position = prevCameraPos;
        Camera.main.transform.localScale = prevCameraScale;
        // An orthographic size of 6 is half the view height, so the camera shows 12 world units
        // top to bottom.
        Camera.main.orthographicSize = 6;
    }

}
