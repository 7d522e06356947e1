/*
 * Keeps one networked arena character in step between its owner and every other client through
 * Photon. Start splits the object into a local or remote role: remote copies get enemy tagging,
 * colliders and an HP bar, while the owned copy registers with the arena generator.
 * OnPhotonSerializeView streams look, HP, costume, name, a heartbeat timer, skill id, death flag
 * and team/state/mode, with reads in exactly the order of the writes. Update advances that
 * heartbeat on the owner and watches it on remote copies. The many PunRPC methods find their
 * target by view id through PhotonView.Find and forward the call to the controller, UI or spawner
 * that handles it.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Expects its first child to carry the SkeletonAnimation, PlayerController_Arena,
/// PlayerControlEvent_Arena, tag, colliders and MeshRenderer that nearly every method reaches
/// through transform.GetChild(0).
/// </summary>
public class PhotonNetworkMovement_Arena : Photon.MonoBehaviour
{
    /// <summary>
    /// Filled on remote copies from the stream with the owner's FinalUsername.
    /// </summary>
    public string playerName;

    /// <summary>
    /// Cached in Awake from the first child; its FlipX is written and read on every serialization.
    /// </summary>
    SkeletonAnimation character;

    Vector3 realPosition;

    string tempLayerName;

    /// <summary>
    /// Overwritten by the IsJumping RPC.
    /// </summary>
    public int characterType = 0;
    /// <summary>
    /// Overwritten by the IsJumping RPC along with characterType.
    /// </summary>
    public int totalJump;

    /// <summary>
    /// HP bar shown only on remote copies; HpFillAmount drives the Image on its first child.
    /// </summary>
    public GameObject hpObject;

    public int LookAt;

    /// <summary>
    /// The owner copies this from ArenaStaticData in Start; SetTeam overwrites it without touching
    /// the PhotonView_Arena team.
    /// </summary>
    public eTeam m_eTeam;

    #region Flag Variables

    /// <summary>
    /// Sent to other clients on every write; they receive it as enemySkillId.
    /// </summary>
    [HideInInspector]
    public int mySkillId = 0;

    public int enemySkillId = 0;

    /// <summary>
    /// Last heartbeat value received from the owner, which sends its tempConnectionTimer.
    /// </summary>
    private float connectionCounter;

    /// <summary>
    /// Heartbeat value seen at the previous 1.5 second check on a remote copy; Awake starts it at
    /// -1, so the first received value of zero or more counts as an advance.
    /// </summary>
    private float tempConnectionCounter;

    string ErrorString = string.Empty;

    /// <summary>
    /// Seconds accumulated by Update on this client while connected.
    /// </summary>
    float connectionTimer;
    /// <summary>
    /// Value of connectionTimer at the last tick: every 0.2 s on the owner and every 1.5 s on
    /// remote copies.
    /// </summary>
    float tempConnectionTimer;

    #endregion

    /// <summary>
    /// Set by the remote heartbeat check in Update.
    /// </summary>
    bool isDisconnect = false;

    private float floatZ;

    Vector3 vLerpPos;

    object value;
    bool isInteger;
    bool isBoolean;

    /// <summary>
    /// Death flag received from the owner's ArenaGenerator.isDied.
    /// </summary>
    bool tempDie;

    /// <summary>
    /// Stays false until the first stream read in the field scene, so the dying animation on join
    /// is played at most once.
    /// </summary>
    bool firestLoad;

    #region MonoBehaviour

    void Awake()
    {
        // Resets the per-object state before Start and before any stream data arrives.
        firestLoad = false;
        tempConnectionCounter = -1;
        tempLayerName = string.Empty;
        // The skeleton must exist on child 0 at Awake time, because OnPhotonSerializeView
        // dereferences it without a check.
        character = transform.GetChild(0).GetComponent<SkeletonAnimation>();

    }


    void Start()
    {
        // Remote copies of other players' characters take this branch; the owner's copy takes the
        // next one.
        if (PhotonNetwork.connected && !photonView.isMine)
        {
            //remote client
            if (!ArenaStaticData.is3VS3 || ArenaHandler.isUser == 0)
                transform.GetChild(0).transform.tag = ArenaStaticData.EnemyTag;

            // Offsets the collider centre in depth by the room size: with 3 players in the room
            // the z centre becomes (3 - 1) * 1.5 = 3.0, while x and y are kept.
            GetComponent<CharacterController>().center = new Vector3(GetComponent<CharacterController>().center.x, GetComponent<CharacterController>().center.y, (PhotonNetwork.room.PlayerCount - 1) * 1.5f);
            transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().HPBarInit();
            // Input handling is turned off on remote copies so only the owner drives this
            // character.
            transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().enabled = false;

            // Copies whatever layer name has been received by now, which is still the empty string
            // from Awake if no stream packet has arrived yet.
            transform.GetChild(0).GetComponent<PlayerController_Arena>().LayerName = tempLayerName;

            hpObject.SetActive(true);

            // Non-enemy remote players lose their capsule colliders, while enemies get a
            // PlayerCollider_Arena and join the generator's enemy pool so they can be hit.
            if (!transform.GetChild(0).transform.tag.Equals(ArenaStaticData.EnemyTag))
            {
                foreach (CapsuleCollider c in transform.GetChild(0).GetComponents<CapsuleCollider>())
                {
                    c.enabled = false;
                }
            }
            else
            {

                transform.root.gameObject.AddComponent<PlayerCollider_Arena>();
                ArenaGenerator.arenaGenerator.AllEnemyPool.Add(transform.root.gameObject);
            }

            // Stores the starting depth for the remote copy.
            floatZ = realPosition.z;
            vLerpPos.z = transform.localPosition.z;

        }
        else if (PhotonNetwork.connected && photonView.isMine)
        {
            //local client           

            hpObject.SetActive(false);

            // In a party the owner's renderer is raised to sorting order 4.
            if (!string.IsNullOrEmpty(GameInformation.PartyID))
            {
                transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 4;
            }
            // Only the owned copy is added to the generator's player list.
            ArenaGenerator.arenaGenerator.playerList.Add(transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>());

            m_eTeam = ArenaStaticData.m_eTeam;
            // Also pushes the team into PhotonView_Arena, which OnPhotonSerializeView then streams
            // to the others.
            PhotonView_Arena.Get(this).Team = m_eTeam;
        }

    }

    void Update()
    {
        if (PhotonNetwork.connected)
        {
            if (photonView.isMine)
            {
                // The owner advances a timer and ticks tempConnectionTimer every 0.2 s; that value
                // is what OnPhotonSerializeView sends as the heartbeat.
                connectionTimer += Time.deltaTime;
                if (tempConnectionTimer + 0.2f < connectionTimer)
                {
                    tempConnectionTimer = connectionTimer;
                }
            }
            else
            {
                connectionTimer += Time.deltaTime;
                // Remote copies check the heartbeat every 1.5 s of their own time.
                if (tempConnectionTimer + 1.5f < connectionTimer)
                {
                    tempConnectionTimer = connectionTimer;
                    // An advance since the last check also sets isDisconnect and remembers the new
                    // value; either branch leaves child 0 tagged EnemyParent.
                    if (connectionCounter > tempConnectionCounter)
                    {
                        if (!transform.GetChild(0).tag.Equals("EnemyParent"))
                        {
                            isDisconnect = true;
                            transform.GetChild(0).tag = "EnemyParent";
                        }
                        tempConnectionCounter = connectionCounter;
                    }
                    else
                    {
                        if (!transform.GetChild(0).tag.Equals("EnemyParent"))
                        {
                            transform.GetChild(0).tag = "EnemyParent";
                        }
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {

    }


    #endregion

    /// <summary>
    /// The read side must consume values in the same order and count as the write side, and both
    /// sides must agree on the scene checks, or every later ReceiveNext cast gets the wrong value.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(character.skeleton.FlipX);
            // Receivers unbox this as float, so the sent value must be boxed as a float or the
            // cast throws.
            stream.SendNext(GameInformation.CurHp);
            stream.SendNext(SkinMerge.CostumPart1);
            stream.SendNext(SkinMerge.CostumPart2);
            if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            {
                // Sent only in the field scene, and read under the same scene check below.
                stream.SendNext(transform.GetChild(0).GetComponent<PlayerController_Arena>().LayerName);
            }
            stream.SendNext(GameInformation.FinalUsername);
            stream.SendNext(tempConnectionTimer);
            stream.SendNext(mySkillId);
            stream.SendNext(ArenaGenerator.arenaGenerator.isDied);
            stream.SendNext(PhotonView_Arena.Get(this).Team);
            stream.SendNext(PhotonView_Arena.Get(this).State);
            stream.SendNext(PhotonView_Arena.Get(this).PlayMode);
        }
        else
        {
            character.skeleton.FlipX = (bool)stream.ReceiveNext();
            if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            {
                PlayerController_Arena remoteController = transform.GetChild(0).GetComponent<PlayerController_Arena>();
                // In the field scene HP and both costume parts go onto the remote controller.
                remoteController.playerHp = (float)stream.ReceiveNext();
                if (!firestLoad)
                {
                    // On the first packet, a player who already has zero or less HP is shown the
                    // dying animation at once.
                    if (remoteController.playerHp <= 0f)
                    {
                        remoteController.player.state.SetAnimation(0, "[Battle] Dying", false);
                    }
                    firestLoad = true;
                }
                remoteController.CostumPart1 = (string)stream.ReceiveNext();
                remoteController.CostumPart2 = (string)stream.ReceiveNext();
            }
            else
            {
                // Outside the field scene the HP and two costume values are read and thrown away
                // so that the rest of the order still lines up.
                stream.ReceiveNext();
                stream.ReceiveNext();
                stream.ReceiveNext();
            }
            if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            {
                tempLayerName = (string)stream.ReceiveNext();
            }
            playerName = (string)stream.ReceiveNext();
            // Stores the owner's timer; Update compares it with tempConnectionCounter.
            connectionCounter = (float)stream.ReceiveNext();
            enemySkillId = (int)stream.ReceiveNext();
            tempDie = (bool)stream.ReceiveNext();
            // These three casts must match the types the owner writes from its own
            // PhotonView_Arena.
            PhotonView_Arena.Get(this).Team = (eTeam)stream.ReceiveNext();
            PhotonView_Arena.Get(this).State = (eState)stream.ReceiveNext();
            PhotonView_Arena.Get(this).PlayMode = (ePlayerMod)stream.ReceiveNext();
        }
    }

    #region RPC_Functions

    [PunRPC]
    public void PlayerStartPosition(Vector3 position)
    {
        transform.position = position;
    }

    [PunRPC]
    public void PlayerSetEquipment(string pants, string shirt, string gloves, string shoes, string sword, string hair, string face, int gender, int Id)
    {
        // Builds each armour piece for the target view: atlases come from the male bundle when
        // gender is 0 and from the female bundle for any other value, then each one is applied to
        // its slot, attachment and region.
        MeshPartsChanger changer = new MeshPartsChanger();
        SlotNames slot = new SlotNames();
        AttachmentNames attachment = new AttachmentNames();
        RegionNames region = new RegionNames();
        AtlasAsset shortAtlas, shirtAtlas, glovesAtlas, bootsAtlas, swordAtlas, hairAtlas, faceAtlas;

        if (gender == 0)
        {
            shirtAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, shirt));
            shortAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, pants));
            glovesAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, gloves));
            bootsAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, shoes));
            hairAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, hair));
            faceAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, face));

            // Each ChangeEquipment targets the skeleton of the character found by Id, not
            // necessarily this object.
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.SHORTMALE, attachment.SHORTMALE, shortAtlas, region.SHORTMALE, this);
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.SHIRTMALE, attachment.SHIRTMALE, shirtAtlas, region.SHIRTMALE, this);
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.GLOVES, attachment.GLOVES, glovesAtlas, region.GLOVES, this);
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.BOOTSMALE, attachment.BOOTSMALE, bootsAtlas, region.BOOTSMALE, this);
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.male_hair_slot, attachment.male_hair_attacgment, hairAtlas, region.male_hair_region, this);
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.male_Face_slot, attachment.male_Face_attachment, faceAtlas, region.male_Face_region, this);
        }
        else
        {
            shirtAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, shirt));
            shortAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, pants));
            glovesAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, gloves));
            bootsAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, shoes));
            hairAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, hair));
            faceAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, face));

            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.SHORTFEMALE, attachment.SHORTFEMALE, shortAtlas, region.SHORTFEMALE, this);
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.SHIRTFEMALE, attachment.SHIRTFEMALE, shirtAtlas, region.SHIRTFEMALE, this);
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.GLOVES, attachment.GLOVES, glovesAtlas, region.GLOVES, this);
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.BOOTSFEMALE, attachment.BOOTSFEMALE, bootsAtlas, region.BOOTSFEMALE, this);
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.female_hair_slot, attachment.female_hair_attacgment, hairAtlas, region.female_hair_region, this);
            changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.female_Face_slot, attachment.female_Face_attachment, faceAtlas, region.female_Face_region, this);
        }

        // Merges the costume skin after the six body parts and before the sword, using the
        // CostumPart values that this client received through OnPhotonSerializeView.
        SkinMerge.SetSkin(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().CostumPart1, PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().CostumPart2, true);
        // The sword comes from its own bundle and is shared by both genders.
        swordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.swordAtlasAssetBundleVersion, sword);
        changer.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slot.SWORD, attachment.SWORD, swordAtlas, region.SWORD, this);

        // The chosen atlases are stored on the target controller only in the field scene.
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().ShirtAtlas = shirtAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().ShortAtlas = shortAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().GlovestAtlas = glovesAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().BootsAtlas = bootsAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().SwordAtlas = swordAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().HairAtlas = hairAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().FaceAtlas = faceAtlas;
        }
    }

    [PunRPC]
    public void PlayerResetPosition(Vector3 position, int Id)
    {
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            // Keeps the current depth of the target and moves only x and y; its child is then
            // snapped back to the parent origin.
            PhotonView.Find(Id).transform.position = new Vector3(position.x, position.y, PhotonView.Find(Id).transform.position.z);
            PhotonView.Find(Id).transform.GetChild(0).localPosition = Vector3.zero;
        }
    }

    [PunRPC]
    public void PlayerLocalScale(Vector3 localScale, int Id)
    {
        PhotonView.Find(Id).transform.localScale = localScale;
    }

    [PunRPC]
    public void IsJumping(bool isPressJump, int totalJump, bool isJump, int characterType, int Id)
    {
        // The jump counter and character type are stored on this component, while the two jump
        // flags go to the target's controller.
        this.totalJump = totalJump;

        PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().isPressJump = isPressJump;
        PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>().isJump = isJump;

        this.characterType = characterType;
    }

    [PunRPC]
    public void PlayerInstantiateSkillEffect(string skillName, bool isgrounded, int Id)
    {
        // The skill effect is created by the panel controller on the target object; isgrounded
        // does not take part.
        ArenaGenerator.arenaGenerator.panelController.GetComponent<ControllerScreenArena>().instantiateSkillEffect(skillName, PhotonView.Find(Id).gameObject);
    }

    [PunRPC]
    public void PlayerInstantiateHitEffect(string skillName, int Id)
    {
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().instantiateHitEffect(skillName);
        }
    }

    [PunRPC]
    public void PlayerInstantiateDamageText(int Id, string DamageTypeName, int takeDamage)
    {
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            // Any DamageTypeName other than these three strings is ignored.
            if (DamageTypeName.Equals("TakeDamage"))
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().InstantiateDamageText(takeDamage);
            }
            else if (DamageTypeName.Equals("AbsorbDamage"))
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().PlayerAbsorbDamage();
            }
            else if (DamageTypeName.Equals("DodgeDamage"))
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().PlayerDodgeDamage();
            }
        }
    }

    [PunRPC]
    public void PlayerDyingAnimation(bool isGrounded, int Id)
    {
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().PlayerDyingAnimation(isGrounded);
        }
    }

    [PunRPC]
    public void PlayerAnim(bool loop, string anim, float timeScale, string skeletonDataAssetName, int character, int Id)
    {
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            print("PhotonNM_Arena : " + anim);
            PlayerController_Arena tempPlayerController = PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController_Arena>();

            // Nothing happens if the target has no skeleton yet.
            if ((tempPlayerController.player == null))
                return;

            // The skeleton data is swapped only when the requested asset name differs from the
            // current one; otherwise the animation is just played.
            if (!tempPlayerController.player.skeletonDataAsset.name.Equals(skeletonDataAssetName))
            {
                tempPlayerController.originalFlipX = tempPlayerController.player.skeleton.FlipX;
                tempPlayerController.player.state.SetAnimation(0, "empty", false);
                // Loaded skeleton data is cached in skelData and looked up by name, so each asset
                // is fetched from the bundle only once per controller.
                if (tempPlayerController.skelData.Find(x => x.name.Equals(skeletonDataAssetName)) == null)
                {
                    tempPlayerController.tempSkelData = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, skeletonDataAssetName));
                    // Drops the last 7 characters of the loaded asset name so that the name equals
                    // skeletonDataAssetName and the Find calls match; for a 20-character name the
                    // first 13 remain.
                    tempPlayerController.tempSkelData.name = tempPlayerController.tempSkelData.name.Substring(0, tempPlayerController.tempSkelData.name.Length - 7);

                    tempPlayerController.skelData.Add(tempPlayerController.tempSkelData);
                }
                tempPlayerController.player.skeletonDataAsset = tempPlayerController.skelData.Find(x => x.name.Equals(skeletonDataAssetName));
                tempPlayerController.player.AnimationName = "empty";
                // Re-initialising rebuilds the skeleton, so armour is reapplied and the FlipX
                // saved before the swap is restored afterwards.
                tempPlayerController.player.Initialize(true);
                tempPlayerController.ChangeArmor(character);
                tempPlayerController.player.skeleton.FlipX = tempPlayerController.originalFlipX;
            }

            tempPlayerController.player.state.SetAnimation(0, anim, loop);
            // Time scale applies to the whole animation state, not just to this track.
            tempPlayerController.player.state.TimeScale = timeScale;
        }
    }

    [PunRPC]
    public void EnemyInstantiateAnimation(string monsterName, int posToPlayer)
    {
        // Only the master client spawns monsters, so one call reaching everyone creates a single
        // copy.
        if (!PhotonNetwork.isMasterClient)
            return;
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            EnemySpawn.enemySpawn.m_pEnemySpawn.InstantiateMonster(monsterName, posToPlayer);
        }
    }

    [PunRPC]
    public void EnemyInstantiateEntranceAnimation(int Id)
    {
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            EnemySpawn.enemySpawn.m_pEnemySpawn.InstantiateEntranceAnimation(PhotonView.Find(Id).gameObject);
        }
    }

    [PunRPC]
    public void UpdatewavePositionCount()
    {
        // The field scene updates the forest generator; any other scene updates the boss
        // generator.
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            GeneratorParent.forestGenerator.UpdatewavePositionCount();
        }
        else
        {
            BossGenerator.bossGenerator.UpdatewavePositionCount();
        }
    }

    [PunRPC]
    public void FindAllEnemySeenInCameraWhenAttack()
    {
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            PlayerController_Arena.playerControllerArena.FindAllEnemySeenInCameraWhenAttack();
        }
    }

    [PunRPC]
    public void PlayerPlaySFX(string audioName)
    {
        SoundManager.Instance.PlaySFX(audioName);
    }

    [PunRPC]
    public void HpFillAmount(int id, float hpFillAmount)
    {
        // The owner's own HP bar stays hidden, so only remote copies apply the value; fillAmount
        // is held in the 0 to 1 range.
        if (photonView.GetComponent<PhotonView>().isMine)
            return;
        hpObject.transform.GetChild(0).GetComponent<Image>().fillAmount = hpFillAmount;
    }

    [PunRPC]
    public void MpFillAmount(float mpFillAmount)
    {
    }

    #region Skill RPC Functions

    [PunRPC]
    public void DamageDealt(int index, int damage, int Id)
    {
    }

    [PunRPC]
    public void StageReStartRPC()
    {
        // These four RPCs forward to the DropSystemPanel when it is the active screen.
        DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
        dropScreen.StageRestart();
    }

    [PunRPC]
    public void ReturnToLobbyRPC()
    {
        DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
        dropScreen.ReturnToLobby();
    }

    [PunRPC]
    public void NextToStageRPC()
    {
        DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
        dropScreen.NextToStage();
    }

    [PunRPC]
    public void PartyCountDownTextRPC(int nCount)
    {
        DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
        dropScreen.PartyCountDownNumber(nCount);
    }

    [PunRPC]
    void PartyMasterChangeRPC(int nMasterID, int nMasterViewID, string strMasterName)
    {
        // The new party master is stored globally; the member list is redrawn only when the
        // Partymanagement screen is the active one.
        GameInformation.partyMasterID = nMasterID;
        GameInformation.partyMasterViewID = nMasterViewID;
        GameInformation.partyMasterName = strMasterName;

        PartyMemberDetailScreen screen = UIScreenManager.Instance.GetActiveScreen("Partymanagement") as PartyMemberDetailScreen;
        if (screen != null)
        {
            screen.DisplayPartyMembers();
        }
    }

    [PunRPC]
    void PartyMessage(string strMessage)
    {
        TopNotificationManager.Instance.TopNotificationPanel.Initialize(strMessage);
        TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
        // The notification hides itself after 5 seconds.
        TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5.0f);
    }

    [PunRPC]
    public void PartyStageClear(int stageAvailable, int clearTime)
    {
        // Clears the kill target and deactivates this object before recording the time.
        GameInformation.MonsterNeedToKill = 0;

        gameObject.SetActive(false);
        // The clear time is written only for an index inside the array: with a ClearTime length of
        // 10, stageAvailable 10 or -1 is skipped.
        if (GameInformation.ClearTime != null && stageAvailable >= 0 && stageAvailable < GameInformation.ClearTime.Length)
        {
            GameInformation.ClearTime[stageAvailable] = clearTime;
        }

        StopAllCoroutines();
        UIScreenManager.Instance.Show("StageClearPanel");
    }
    #endregion

    void OnDestroy()
    {
    }

    [PunRPC]
    public void ReleaseParty(string name)
    {
    }
    [PunRPC]
    public void PlayerDisconnected()
    {
        // Sets a flag on the arena generator and does nothing else here.
        ArenaGenerator.arenaGenerator.meIsDisconnect = true;
    }

    [PunRPC]
    public void SetTeam(eTeam team)
    {
        m_eTeam = team;
    }

    [PunRPC]
    public void WaitForPlayerDone()
    {
        // Sets the generator flag that lets the match move on to the field.
        ArenaGenerator.arenaGenerator.GoToField = true;
    }
    #endregion
}
