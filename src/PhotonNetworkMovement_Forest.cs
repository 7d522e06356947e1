/*
 * Keeps one networked player object in step between its owner and every other client in the
 * Forest, ForestBoss and BossRaid scenes. OnPhotonSerializeView writes the owner's position,
 * facing, HP, layer, name, heartbeat and facing direction. On the master client it also writes
 * monster progress and minimap monster positions. Remote copies read the same items back in the
 * same order. FixedUpdate eases each remote copy toward the received position, and Update uses the
 * heartbeat to tag a copy as live or stalled. The [PunRPC] methods carry one-off events:
 * equipment, animations, effects, HP bars, stage flow and party membership, which DataSet and
 * PartyData encode and decode as a text record.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;
using System.Linq;

public class PhotonNetworkMovement_Forest : Photon.MonoBehaviour {

    /// <summary>
    /// Base location of the asset bundles. PlayerSetEquipment and PlayerAnim append a bundle name
    /// to it and pass it with a version number to AssetBundleLoader.
    /// </summary>
    private const string ASSETBUNDLE_SERVER_URL = "https://assets.example/DatabasePhp/AssetBundles/NewVer3";

    /// <summary>
    /// Name received from the owner through the stream. HpFillAmount and MpFillAmount use it to
    /// find this player's slot in the party view, so it stays null until the first packet is read.
    /// </summary>
    public string playerName = null;
    /// <summary>
    /// Spine skeleton on the first child, taken in Awake. Its FlipX is sent by the owner and
    /// applied on remote copies.
    /// </summary>
    private SkeletonAnimation character;
    private string tempAnimationName = null;
    private string origAnimationName = null;

    private bool animationLoop;
    private float animationTimescale;

    /// <summary>
    /// Latest position received from the owner, with z kept at 0. FixedUpdate eases or snaps the
    /// remote copy toward it.
    /// </summary>
    private Vector3 realPosition = Vector3.zero;
    public Vector3 positionAtLastPacket = Vector3.zero;

    private string ErrorString = string.Empty;

    private string tempLayerName = string.Empty;
    private bool isChangePosition = false;
    private float num = -14.9f;

    public double currentTime = 0.0;
    public double currentPacketTime = 0.0;
    public double lastPacketTime = 0.0;
    public double timeToReachGoal = 0.0;

    
    //PlayerNetworkDatas
    public int characterType;
    /// <summary>
    /// Overwritten by the IsJumping RPC.
    /// </summary>
    public int totalJump;

    public float hpFillAmount;
    public float mpFillAmount;

    /// <summary>
    /// Facing direction sent by the owner in the Forest when a party exists. FixedUpdate on remote
    /// copies turns it into the icon's rotation.
    /// </summary>
    public int LookAt = (int)E_LOOKAT.LEFT;

    private float playerPosZ = 0.0f;

    /// <summary>
    /// Icon child of the skeleton child on remote copies, set in Start and rotated in FixedUpdate
    /// to match LookAt.
    /// </summary>
    private GameObject Iconobj;
    /// <summary>
    /// Scratch vector for the Forest easing step. Its z is set to 0 in Start and never written
    /// again, so Forest remote copies stay at local z 0.
    /// </summary>
    private Vector3 vLerpPos;
    /// <summary>
    /// False until the first HP value is read on a remote copy in the Forest. That first value
    /// decides whether to show the dying pose for a player who joined already dead.
    /// </summary>
    private bool firestLoad;
    /// <summary>
    /// Raw position read from the stream. Only its x and y are copied into realPosition.
    /// </summary>
    private Vector3 LocalPos;

    /// <summary>
    /// Awake runs before Start and before any packet, so the heartbeat baseline and layer name are
    /// ready when serialization begins.
    /// </summary>
    private void Awake()
    {
        firestLoad = false;
        // Baseline of -1 means the first counter received, which is never negative, counts as
        // progress in Update.
        tempConnectionCounter = -1;
        tempLayerName = string.Empty;

        // Every other part of this class reaches the player through child 0, so the prefab must
        // keep the skeleton there.
        character = transform.GetChild(0).GetComponent<SkeletonAnimation>();
    }

    // Use this for initialization
    void Start () {


        // Only copies owned by other clients are set up as puppets here. The local player keeps
        // its input and colliders.
        if (PhotonNetwork.connected && !photonView.isMine)
        {
            if (GameInformation.SceneName == "Forest")
            {
                // Spreads remote players apart in depth by 1.5 per other player in the room. For
                // example, with 3 players the collider center gets z (3 - 1) * 1.5 = 3.0.
                GetComponent<CharacterController>().center = new Vector3(GetComponent<CharacterController>().center.x,GetComponent<CharacterController>().center.y, (PhotonNetwork.room.PlayerCount - 1) * 1.5f);
                // The remote copy is driven only by network data, so its input/event component is
                // turned off.
                transform.GetChild(0).GetComponent<PlayerControlEvent>().enabled = false;
                transform.GetChild(0).GetComponent<PlayerController>().LayerName = tempLayerName;
            }

            // All capsule colliders on the skeleton child are turned off, so a remote copy does
            // not take part in local collisions.
            foreach (CapsuleCollider c in transform.GetChild(0).GetComponents<CapsuleCollider>())
            {
                c.enabled = false;
            }

            if (GameInformation.SceneName == "Forest")
            {
                // Registers the remote copy with the follow-layer manager under its current layer
                // name. FixedUpdate runs this again whenever the received layer changes.
                EnemySpawn.enemySpawn.m_pEnemySpawn.m_pFollowLayerManager.Run(gameObject, 0, tempLayerName, false);
            }

            if (GameInformation.SceneName == "Forest")
            {
                // Forest remote copies are flattened to local z 0, matching the z kept by the
                // easing in FixedUpdate.
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 0.0f);
            }
            Iconobj = transform.GetChild(0).GetChild(0).gameObject;

            vLerpPos.z = 0.0f;

            // In a party, each remote copy takes the current ForestGenerator.Layout as its sorting
            // order, and Layout then counts down without going below 0. For example, with Layout 3
            // the copies started in turn get 3, 2, 1, 0, 0.
            if (!string.IsNullOrEmpty(GameInformation.PartyID))
            {
                transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = ForestGenerator.Layout;
                if (ForestGenerator.Layout > 0)
                {
                    ForestGenerator.Layout--;
                }
            }
            else
            {
                transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 0;
            }
        }
        else if (PhotonNetwork.connected && photonView.isMine && !string.IsNullOrEmpty(GameInformation.PartyID))
        {
            // The local player in a party is drawn at sorting order 4, which is above the orders
            // handed to remote copies when Layout starts at 4 or less.
            transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 4;
        }

    
    }

    /// <summary>
    /// Photon calls this on the owner to write and on the others to read. Items are positional, so
    /// every SendNext below must have a ReceiveNext in the same order, under the same scene and
    /// party conditions, on the reading side.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        
        // Both writer and reader return early until the tutorial is done or while disconnected, so
        // no items are exchanged in that state.
        if (GameInformation.IsUpgradeEquipmentTutorialDone == false || PhotonNetwork.connected == false)
        {
            return;
        }

        // Writer order: local position, FlipX, current HP, layer name (Forest only), username,
        // heartbeat timer, facing or 0. The master client then adds its extra block.
        if(stream.isWriting) 
        {
			stream.SendNext(transform.localPosition);
            stream.SendNext(character.skeleton.FlipX);
            stream.SendNext(GameInformation.CurHp);
            if (GameInformation.SceneName == "Forest")
            {
                // The layer name is sent only in the Forest, and the reader reads it only in the
                // Forest, so the item counts stay aligned.
                stream.SendNext(transform.GetChild(0).GetComponent<PlayerController>().LayerName);
            }
            stream.SendNext(GameInformation.FinalUsername);
            // Heartbeat value that Update on the owner raises in steps of roughly 0.2 seconds.
            // Remote copies compare successive values to tell a live sender from a stalled one.
            stream.SendNext(tempConnectionTimer);

            // A placeholder 0 is sent when LookAt is not, so the reader can always consume exactly
            // one item at this position.
            if (GameInformation.SceneName == "Forest" && GameInformation.partyMembersName.Count > 0)
            {
                if (PhotonNetwork.connected)
                {
                    stream.SendNext(LookAt);
                }
                else
                {
                    stream.SendNext(0);
                }
            }
            else
            {
                stream.SendNext(0);
            }

            

            // Only the master client appends monster progress and minimap data. Readers detect
            // this block by whether the next item is non-null.
            if(PhotonNetwork.isMasterClient)
            {
                stream.SendNext(GameInformation.MonsterNeedToKill);

                if (GameInformation.SceneName == "Forest")
                {
                    stream.SendNext(GeneratorParent.forestGenerator.totalMonsterSpawn);
                    stream.SendNext(GameInformation.PartyTotalPlayerAfterFinishStage);
                    stream.SendNext(GeneratorParent.forestGenerator.entranceComplete);
                    stream.SendNext(EnemySpawn.enemySpawn.nMonsterWaveCount);
                    stream.SendNext(GeneratorParent.forestGenerator.m_wavePositionCount);
                }
                else
                {
                    stream.SendNext(BossGenerator.bossGenerator.entranceComplete);
                }

                // The monster count comes first so the reader knows how many position/rotation
                // pairs follow.
                stream.SendNext(MiniMap.Get.MiniMonster.Count);

                if (MiniMap.Get.MiniMonster.Count > 0)
                {
                    foreach(GameObject targetObject in MiniMap.Get.MiniMonster)
                    {
                        // A destroyed monster still takes a pair of zero position and identity
                        // rotation, which keeps the indexes aligned. RecvData treats exactly that
                        // pair as "inactive".
                        if(targetObject == null)
                        {
                            stream.SendNext(Vector3.zero);
                            stream.SendNext(Quaternion.identity);
                        }
                        else
                        {
                            // The z is fixed at 2100, and the local rotation is sent alongside.
                            stream.SendNext(new Vector3(targetObject.transform.position.x, targetObject.transform.position.y, 2100));
                            stream.SendNext(targetObject.transform.localRotation);
                        }
                        
                    }
                }
            }
        }
        else 
        {
            // Any failing read or cast inside this block is swallowed. Fields already assigned
            // keep their new values, and the rest of the packet is dropped for this frame.
            try
            {
                LocalPos = (Vector3)stream.ReceiveNext();
                // Converting through Vector2 drops the received z, so realPosition.z is always 0.
                realPosition = new Vector2(LocalPos.x, LocalPos.y);
                character.skeleton.FlipX = (bool)stream.ReceiveNext();

                if (GameInformation.SceneName == "Forest")
                {
                    // HP is read as a float into the Forest controller, or into the boss
                    // controller in ForestBoss/BossRaid. In any other scene the HP item is not
                    // read, and every later read shifts by one.
                    transform.GetChild(0).GetComponent<PlayerController>().playerHp = (float)stream.ReceiveNext();
                    if (!firestLoad)
                    {
                        // A player who joins while another member is already dead sees that member
                        // in the dying pose once, instead of standing.
                        if (transform.GetChild(0).GetComponent<PlayerController>().playerHp <= 0) //newly joined check
                        {
                            transform.GetChild(0).GetComponent<PlayerController>().player.state.SetAnimation(0, "[Battle] Dying", false);
                        }
                        firestLoad = true;
                    }

                    
                }
                else if (GameInformation.SceneName == "ForestBoss" || GameInformation.SceneName == "BossRaid")
                {
                    // Boss scenes keep HP on PlayerControllerBoss instead of PlayerController.
                    transform.GetChild(0).GetComponent<PlayerControllerBoss>().playerHp = (float)stream.ReceiveNext();
                }
                if(GameInformation.SceneName == "Forest")
                {
                    tempLayerName = (string)stream.ReceiveNext();
                }
                playerName = (string)stream.ReceiveNext();

                // The owner's heartbeat timer. Update compares it with tempConnectionCounter every
                // 1.5 seconds.
                connectionCounter = (float)stream.ReceiveNext();

                // These conditions must match the writer's. When they differ on the two clients,
                // the item is still consumed but LookAt is not updated.
                if (GameInformation.SceneName == "Forest" && GameInformation.partyMembersName.Count > 0)
                {
                    if (PhotonNetwork.connected)
                    {
                        LookAt = (int)stream.ReceiveNext();
                    }
                    else
                    {
                        stream.ReceiveNext();
                    }
                }
                else
                {
                    // Consumes the placeholder 0 that the writer sends outside a Forest party.
                    stream.ReceiveNext();
                }
                
                // The first item of the master-only block. A null value means no master data
                // follows in this packet.
                value = stream.ReceiveNext();
                if (value != null)
                {
                    GameInformation.MonsterNeedToKill = (int)value;

                    if (GameInformation.SceneName == "Forest")
                    {
                        GeneratorParent.forestGenerator.totalMonsterSpawn = (int)stream.ReceiveNext();
                        GameInformation.PartyTotalPlayerAfterFinishStage = (int)stream.ReceiveNext();
                        GeneratorParent.forestGenerator.entranceComplete = (bool)stream.ReceiveNext();
                        EnemySpawn.enemySpawn.nMonsterWaveCount = (int)stream.ReceiveNext();
                        GeneratorParent.forestGenerator.m_wavePositionCount = (int)stream.ReceiveNext();
                    }
                    else
                    {
                        BossGenerator.bossGenerator.entranceComplete = (bool)stream.ReceiveNext();
                    }

                    // Number of minimap monsters on the master. It is reconciled against the local
                    // list, which may be shorter or equal.
                    int MONSTER_MAX_NUM = (int)stream.ReceiveNext();

                    // A count of 0 means no monster pairs follow, so nothing else is read.
                    if (MONSTER_MAX_NUM != 0)
                    {
                        // When the local list is shorter, existing entries are updated first, then
                        // new entries are created for the remaining indexes. For example, local 3
                        // and master 5 updates indexes 0 to 2 and adds 3 and 4.
                        if (MiniMap.Get.MiniMonster.Count < MONSTER_MAX_NUM)
                        {
                            for (int i = 0; i < MiniMap.Get.MiniMonster.Count; i++)
                            {
                                RecvData(stream, i);
                            }

                            for (int i = MiniMap.Get.MiniMonster.Count; i < MONSTER_MAX_NUM; i++)
                            {
                                RecvData(stream, i, true);
                            }
                        }
                        else if (MONSTER_MAX_NUM == MiniMap.Get.MiniMonster.Count)
                        {
                            // Equal lengths update each entry in place.
                            for (int i = 0; i < MiniMap.Get.MiniMonster.Count; i++)
                            {
                                RecvData(stream, i);
                            }
                        }
                        else
                        {
                            // A local list longer than the master's is only logged. The monster
                            // pairs are left unread, which is harmless because they are the last
                            // items in the packet.
                            Debug.LogError("packetError");
                        }
                    }
                }
            }
            catch
            {

            }
        }
	}
    /// <summary>
    /// Reads one monster's position/rotation pair and applies it to the minimap list at index. With
    /// add set, it appends a new placeholder object instead of updating one.
    /// </summary>
    void RecvData(PhotonStream stream, int index, bool add = false)
    {
        // Both reads happen outside the try, so the stream advances past this monster's pair even
        // when applying it fails.
        Vector3 pos = (Vector3)stream.ReceiveNext();
        Quaternion rot = (Quaternion)stream.ReceiveNext();
        try
        {
            // Zero position with identity rotation is the writer's marker for a destroyed monster.
            if (pos == Vector3.zero && rot == Quaternion.identity)
            {
                // An entry is still appended and then hidden, which keeps later indexes matching
                // the master's list.
                if (add)
                {
                    GameObject addObj = new GameObject();
                    addObj.transform.position = pos;
                    addObj.transform.localRotation = rot;
                    MiniMap.Get.AddMonset(ref addObj);
                    // This relies on AddMonset placing the new object at index, which the append
                    // loop in OnPhotonSerializeView guarantees by walking indexes in order from
                    // the current count.
                    MiniMap.Get.MiniMonster[index].SetActive(false);
                }
                else
                {
                    MiniMap.Get.MiniMonster[index].SetActive(false);
                }
            }
            else
            {
                if (add)
                {
                    GameObject addObj = new GameObject();
                    addObj.transform.position = pos;
                    addObj.transform.localRotation = rot;
                    MiniMap.Get.AddMonset(ref addObj);
                }
                else
                {
                    // Guards against the list having shrunk in an earlier call within the same
                    // packet.
                    if (MiniMap.Get.MiniMonster.Count > index)
                    {
                        // A destroyed entry is removed, so the next entry slides into this index
                        // and takes this update. If that leaves index past the end, the update is
                        // skipped.
                        if (MiniMap.Get.MiniMonster[index] == null)
                        {
                            MiniMap.Get.MiniMonster.RemoveAt(index);
                            if (MiniMap.Get.MiniMonster.Count <= index)
                            {
                                return;
                            }
                        }

                        // The world position is applied first to take the master's x. Local y and
                        // z are then overridden with the fixed minimap values 62 and 2100.
                        MiniMap.Get.MiniMonster[index].transform.position = pos;
                        MiniMap.Get.MiniMonster[index].transform.localPosition = new Vector3(MiniMap.Get.MiniMonster[index].transform.localPosition.x, 62f, 2100f);
                        MiniMap.Get.MiniMonster[index].transform.localRotation = rot;
                    }
                }
            }
        }
        catch
        {
            Debug.LogError("packetError");
        }
    }
    
    /// <summary>
    /// Moves remote copies toward the last received position every physics step. The owner's copy
    /// is never moved here.
    /// </summary>
    private void FixedUpdate() {


        // Clearing z before the early return keeps realPosition flat, even if it changes while
        // disconnected.
        realPosition.z = 0f;
        if (GameInformation.IsUpgradeEquipmentTutorialDone == false || PhotonNetwork.connected == false)
        {
            return;
        }
        if (!photonView.isMine)
        {
            // Set by Update when a stalled player starts sending again. The copy jumps straight to
            // the received spot instead of sliding across the gap.
            if (isDisconnect)
            {
                isDisconnect = false;
                if (GameInformation.SceneName == "Forest")
                {
                    transform.localPosition = realPosition;
                }
                else
                {
                    transform.localPosition = realPosition;
                }
                
            }

            if (GameInformation.SceneName == "Forest")
            {
                if (Iconobj != null)
                {
					// The icon faces one way for LEFT and is turned around for any other LookAt
					// value.
					Iconobj.transform.localRotation = LookAt != (int)E_LOOKAT.LEFT ? Quaternion.Euler (new Vector3 (270f, 180f, 0f)) : Quaternion.Euler(new Vector3(90f, 0f, 0f));
                }
                // A new layer name from the network is applied to the controller and re-registered
                // with the follow-layer manager. isChangePosition is marked so that a later large
                // offset from the camera snaps the copy once.
                if (tempLayerName.Equals(transform.GetChild(0).GetComponent<PlayerController>().LayerName) == false)
                {
                    transform.GetChild(0).GetComponent<PlayerController>().LayerName = tempLayerName;
                    EnemySpawn.enemySpawn.m_pEnemySpawn.m_pFollowLayerManager.Run(gameObject, 0, tempLayerName, false);
                    isChangePosition = true;
                }
                // A copy that changed layer and is more than 100 units from the main camera on x
                // is snapped to realPosition instead of eased.
                Vector3 pos = transform.position;
                if (Mathf.Abs(pos.x - Camera.main.transform.position.x) > 100)
                {
                    if (isChangePosition)
                    {
                        isChangePosition = false;
                        transform.localPosition = realPosition;
                    }
                }
            }

            if (GameInformation.SceneName == "Forest")
            {
                // In FixedUpdate, Time.deltaTime gives the fixed step. With a step of 0.02, x
                // closes 21% of the remaining gap per step and y closes 38%, so vertical moves
                // settle faster than horizontal ones.
                vLerpPos.x = Mathf.Lerp(this.transform.localPosition.x, realPosition.x, Time.deltaTime * 10.5f);
                vLerpPos.y = Mathf.Lerp(this.transform.localPosition.y, realPosition.y, Time.deltaTime * 19f);
                transform.localPosition = vLerpPos;
            }
            else
            {
                // Outside the Forest, all axes are eased together. With a fixed step of 0.02, each
                // step covers 20% of the remaining distance.
                transform.localPosition = Vector3.Lerp(transform.localPosition, realPosition, Time.deltaTime * 10);
            }

            // Any copy still more than 100 units from its target on x is snapped instead of eased,
            // so it never slides across the map.
            if (Mathf.Abs(transform.localPosition.x - realPosition.x) > 100)
            {
                transform.localPosition = realPosition;
            }
        }

    }

    /// <summary>
    /// Holds the first master-only item between reading it and checking it for null in
    /// OnPhotonSerializeView.
    /// </summary>
    private object value;
    private bool isInteger = false;
    private bool isBoolean = false;

    /// <summary>
    /// Last heartbeat value received from the owner, on remote copies.
    /// </summary>
    private float connectionCounter = 0f;
    /// <summary>
    /// Heartbeat value seen at the previous 1.5-second check. Rising past it marks the sender as
    /// live.
    /// </summary>
    private float tempConnectionCounter = 0f;
    /// <summary>
    /// Seconds accumulated in Update on both owner and remote copies.
    /// </summary>
    private float connectionTimer = 0f;
    /// <summary>
    /// On the owner, this is the stepped heartbeat that gets sent. On remote copies it marks when
    /// the last 1.5-second check ran.
    /// </summary>
    private float tempConnectionTimer = 0f;
    /// <summary>
    /// Raised when a copy goes from not tagged Player to tagged Player. FixedUpdate consumes it to
    /// snap the position once.
    /// </summary>
    private bool isDisconnect = false;

    // Update is called once per frame
    void Update () {

        // Runs only while connected. The owner produces the heartbeat, and remote copies judge it.
        if (PhotonNetwork.connected)
        {
            if (photonView.isMine)
            {

                connectionTimer += Time.deltaTime;
                // The sent value jumps to the running timer each time it falls more than 0.2
                // seconds behind. For example, with 0.1-second frames it goes 0.3, 0.6, 0.9, so
                // receivers see it rise several times per 1.5-second window.
                if (tempConnectionTimer + 0.2f < connectionTimer)
                {
                    tempConnectionTimer = connectionTimer;
                }
                

                // The owner's object is turned off once no monsters remain to kill.
                // PartyStageClear sets that count to 0 for this purpose.
                if (GameInformation.MonsterNeedToKill <= 0)
                {
                    this.gameObject.SetActive(false);
                }
                
            }
            else
            {
                connectionTimer += Time.deltaTime;
                // Remote copies check the heartbeat every 1.5 seconds of their own time.
                if (tempConnectionTimer + 1.5f < connectionTimer)
                {
                    tempConnectionTimer = connectionTimer;
                    // A counter that rose since the last check means packets are arriving, so the
                    // skeleton child is tagged Player. For example, a counter at 4.2 against a
                    // baseline of 2.8 passes, and the baseline becomes 4.2.
                    if (connectionCounter > tempConnectionCounter)
                    {
                        // The position snap is requested only on the change back to Player, not on
                        // every live check.
                        if (!transform.GetChild(0).tag.Equals("Player"))
                        {
                            isDisconnect = true;
                            transform.GetChild(0).tag = "Player";
                        }

                        tempConnectionCounter = connectionCounter;
                    }
                    else
                    {
                        // No rise in 1.5 seconds means the sender is treated as stalled, and its
                        // skeleton child is untagged.
                        if (!transform.GetChild(0).tag.Equals("Untagged"))
                        {
                            transform.GetChild(0).tag = "Untagged";
                        }
                    }
                }
            }
        }
	}
    
    /// <summary>
    /// Places this object at a world position chosen by the sender.
    /// </summary>
    [PunRPC]
    public void PlayerStartPosition(Vector3 position)
    {
        this.transform.position = position;
    }

    /// <summary>
    /// Dresses the player whose PhotonView has Id. It loads atlases from the male bundle for gender
    /// 0 and from the female bundle for any other value, applies each to its slot, and stores the
    /// atlases on the scene's controller.
    /// </summary>
    [PunRPC]
    public void PlayerSetEquipment(string pants, string shirt,
             string gloves, string shoes, string sword, string hair, string face, int gender, int Id)
    {

        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
        SlotNames meshPartsChangerSlotNames = new SlotNames();
        AttachmentNames meshPartsChangerAttachmentNames = new AttachmentNames();
        RegionNames meshPartsChangerRegionNames = new RegionNames();

        AtlasAsset shortAtlas;
        AtlasAsset shirtAtlas;
        AtlasAsset glovesAtlas;
        AtlasAsset bootsAtlas;
        AtlasAsset swordAtlas;
        AtlasAsset hairAtlas;
        AtlasAsset faceAtlas;


        if (gender == 0)
        {
            // Each clothing, hair and face atlas is cloned with Instantiate, so later changes to
            // it do not touch the shared bundle asset.
            shirtAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, shirt));
            shortAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, pants));
            glovesAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, gloves));
            bootsAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, shoes));
            hairAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, hair));
            faceAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/maleatlasassetbundle", GameInformation.maleAtlasAssetBundleVersion, face));

            // Each ChangeEquipment call pairs one atlas with the slot, attachment and region names
            // for the matching body part and gender.
            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.SHORTMALE, meshPartsChangerAttachmentNames.SHORTMALE, shortAtlas, meshPartsChangerRegionNames.SHORTMALE, this);

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.SHIRTMALE, meshPartsChangerAttachmentNames.SHIRTMALE, shirtAtlas, meshPartsChangerRegionNames.SHIRTMALE, this);

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.GLOVES, meshPartsChangerAttachmentNames.GLOVES, glovesAtlas, meshPartsChangerRegionNames.GLOVES, this);

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.BOOTSMALE, meshPartsChangerAttachmentNames.BOOTSMALE, bootsAtlas, meshPartsChangerRegionNames.BOOTSMALE, this);

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.male_hair_slot, meshPartsChangerAttachmentNames.male_hair_attacgment, hairAtlas, meshPartsChangerRegionNames.male_hair_region, this);

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.male_Face_slot, meshPartsChangerAttachmentNames.male_Face_attachment, faceAtlas, meshPartsChangerRegionNames.male_Face_region, this);

        }
        else
        {
            shirtAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, shirt));
            shortAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, pants));
            glovesAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, gloves));
            bootsAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, shoes));
            hairAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, hair));
            faceAtlas = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/femaleatlasassetbundle", GameInformation.femaleAtlasAssetBundleVersion, face));

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.SHORTFEMALE, meshPartsChangerAttachmentNames.SHORTFEMALE, shortAtlas, meshPartsChangerRegionNames.SHORTFEMALE, this);

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.SHIRTFEMALE, meshPartsChangerAttachmentNames.SHIRTFEMALE, shirtAtlas, meshPartsChangerRegionNames.SHIRTFEMALE, this);

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.GLOVES, meshPartsChangerAttachmentNames.GLOVES, glovesAtlas, meshPartsChangerRegionNames.GLOVES, this);

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.BOOTSFEMALE, meshPartsChangerAttachmentNames.BOOTSFEMALE, bootsAtlas, meshPartsChangerRegionNames.BOOTSFEMALE, this);

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.female_hair_slot, meshPartsChangerAttachmentNames.female_hair_attacgment, hairAtlas, meshPartsChangerRegionNames.female_hair_region, this);

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
                , meshPartsChangerSlotNames.female_Face_slot, meshPartsChangerAttachmentNames.female_Face_attachment, faceAtlas, meshPartsChangerRegionNames.female_Face_region, this);
        }

        // The sword atlas comes from its own bundle and is the same for both genders. It is used
        // as returned, without cloning.
        swordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ASSETBUNDLE_SERVER_URL + "/swordatlasassetbundle", GameInformation.swordAtlasAssetBundleVersion, sword);
        meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>()
            , meshPartsChangerSlotNames.SWORD, meshPartsChangerAttachmentNames.SWORD, swordAtlas, meshPartsChangerRegionNames.SWORD, this);

        // The atlases are kept on the controller for the current scene. In any other scene they
        // are applied to the skeleton but not stored.
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().ShirtAtlas = shirtAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().ShortAtlas = shortAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().GlovestAtlas = glovesAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().BootsAtlas = bootsAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().SwordAtlas = swordAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().HairAtlas = hairAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().FaceAtlas = faceAtlas;
        }
        else if (GameInformation.SceneName == "ForestBoss" || GameInformation.SceneName == "BossRaid")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().ShirtAtlas = shirtAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().ShortAtlas = shortAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().GlovestAtlas = glovesAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().BootsAtlas = bootsAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().SwordAtlas = swordAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().HairAtlas = hairAtlas;
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().FaceAtlas = faceAtlas;
        }
    }

    /// <summary>
    /// In the Forest only, moves the player with Id to the given x and y at world z 0, and
    /// re-centers its skeleton child on the parent.
    /// </summary>
    [PunRPC]
    public void PlayerResetPosition(Vector3 position, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            // The z written here is replaced by 0 on the next line, so only the x and y of this
            // assignment last.
            PhotonView.Find(Id).transform.position = new Vector3(position.x, position.y, PhotonView.Find(Id).transform.position.z);
            PhotonView.Find(Id).transform.position = new Vector3(position.x, position.y, 0);
            PhotonView.Find(Id).transform.GetChild(0).localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Sets the scale of the player with Id.
    /// </summary>
    [PunRPC]
    public void PlayerLocalScale(Vector3 localScale, int Id)
    {
        PhotonView.Find(Id).transform.localScale = localScale;
    }

    /// <summary>
    /// Copies jump flags onto that player's Forest controller. totalJump and characterType are
    /// stored on this component, not on the target.
    /// </summary>
    [PunRPC]
    public void IsJumping(bool isPressJump, int totalJump, bool isJump, int characterType, int Id)
    {
        this.totalJump = totalJump;
        PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().isPressJump = isPressJump;
        PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().isJump = isJump;
        this.characterType = characterType;
    }
    /// <summary>
    /// Sets the revive animation name. The Forest keeps it on PlayerControlEvent, and other scenes
    /// keep it on PlayerControllerBoss.
    /// </summary>
    [PunRPC]
    public void PlayerRevive(string reviveName, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent>().Revive.AnimationName = reviveName;
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().Revive.AnimationName = reviveName;
        }
    }
    
    /// <summary>
    /// Spawns a skill effect through the scene's ControllerScreen, attached to the player with Id.
    /// </summary>
    [PunRPC]
    public void PlayerInstantiateSkillEffect(string skillName, bool isgrounded, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().instantiateSkillEffect(skillName, isgrounded, PhotonView.Find(Id).gameObject);

        }
        else
        {
            BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>().instantiateSkillEffect(skillName, isgrounded, PhotonView.Find(Id).gameObject);
        }
    }

    /// <summary>
    /// Plays a hit effect on the player with Id, using the controller type of the current scene.
    /// </summary>
    [PunRPC]
    public void PlayerInstantiateHitEffect(string skillName, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent>().instantiateHitEffect(skillName);
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().instantiateHitEffect(skillName);
        }
    }

    /// <summary>
    /// Shows the feedback for one hit on the player with Id. TakeDamage shows the number,
    /// AbsorbDamage and DodgeDamage show their own effect, and any other name does nothing.
    /// </summary>
    [PunRPC]
    public void PlayerInstantiateDamageText(int Id, string DamageTypeName, int takeDamage)
    {
        if(GameInformation.SceneName == "Forest") {
            if (DamageTypeName.Equals("TakeDamage"))
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent>().InstantiateDamageText(takeDamage);
            }
            else if (DamageTypeName.Equals("AbsorbDamage"))
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent>().PlayerAbsorbDamage();
            }
            else if (DamageTypeName.Equals("DodgeDamage"))
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent>().PlayerDodgeDamage();
            }
        }
        else
        {
            if (DamageTypeName.Equals("TakeDamage"))
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().InstantiateDamageText(takeDamage);
            }
            else if (DamageTypeName.Equals("AbsorbDamage"))
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().PlayerAbsorbDamage();
            }
            else if (DamageTypeName.Equals("DodgeDamage"))
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().PlayerDodgeDamage();
            }
        }
    }

    /// <summary>
    /// Starts the dying animation on the player with Id, in the Forest only.
    /// </summary>
    [PunRPC]
    public void PlayerDyingAnimation(bool isGrounded, int Id)
    {

            if (GameInformation.SceneName == "Forest")
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlEvent>().PlayerDyingAnimation(isGrounded);
            }
    
    }

    /// <summary>
    /// Plays an animation on the player with Id. In boss scenes the skeleton data is first swapped
    /// when the sender uses a different skeleton asset.
    /// </summary>
    [PunRPC]
    public void PlayerAnim(bool loop, string anim, float timeScale, string skeletonDataAssetName, int character, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            Debug.Log("PhotonNM_Forest : " + anim);
            PlayerController PC = PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>();

            // A controller whose skeleton is not ready yet ignores the animation instead of
            // failing.
            if (PC.player == null)
                return;

            PC.player.state.SetAnimation(0, anim, loop);
            PC.player.state.TimeScale = timeScale;
        }
        else if (GameInformation.SceneName == "ForestBoss" || GameInformation.SceneName == "BossRaid")
        {
            if (PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().player == null)
                return;
            // The skeleton is swapped only when its data asset name differs from the one the
            // sender uses.
            if (PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().player.skeletonDataAsset.name.Equals(skeletonDataAssetName) == false)
            {
                // Facing is saved before re-initializing, because Initialize rebuilds the
                // skeleton, and it is restored afterwards.
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().originalFlipX = PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().player.skeleton.FlipX;
                // The current track is cleared with an animation named "empty" before the data
                // asset changes.
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().player.state.SetAnimation(0, "empty", false);
                // Skeleton data is cached in skelData by name, so each asset is loaded from the
                // bundle only once per controller.
                if(PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().skelData.Find(x => x.name.Equals(skeletonDataAssetName)) == null)
                {
                    PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().tempSkelData = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(ASSETBUNDLE_SERVER_URL + "/characterskeleton", GameInformation.characterBundleVersion, skeletonDataAssetName));
                    // Instantiate gives the copy its source name plus the seven-character
                    // "(Clone)" suffix. Trimming those seven characters lets later lookups by
                    // skeletonDataAssetName find it.
                    PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().tempSkelData.name = PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().tempSkelData.name.Substring(0, PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().tempSkelData.name.Length - 7);
                    PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().skelData.Add(PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().tempSkelData);
                }

                // The cached or newly loaded data is assigned by name, then the skeleton is
                // rebuilt with it.
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().player.skeletonDataAsset = PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().skelData.Find(x => x.name.Equals(skeletonDataAssetName));
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().player.Initialize(true);
                // ChangeArmor is called after the rebuild with the sender's character value.
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().ChangeArmor(character);
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().player.skeleton.FlipX = PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().originalFlipX;
            }

            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().player.state.SetAnimation(0, anim, loop);
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().player.state.TimeScale = timeScale;
        }
    }

    /// <summary>
    /// Only the master client spawns monsters in the Forest. Other clients receive the call and
    /// ignore it.
    /// </summary>
    [PunRPC]
	public void EnemyInstantiateAnimation(string monsterName, int posToPlayer){

        if(PhotonNetwork.isMasterClient == false)
        {
            return;
        }

        if (GameInformation.SceneName == "Forest")
        {
            EnemySpawn.enemySpawn.m_pEnemySpawn.InstantiateMonster(monsterName, posToPlayer);
        }
    }

    [PunRPC]
    public void MonsterDying()
    {
        
            Debug.Log("MonsterDying");
    }

    /// <summary>
    /// Plays the entrance animation for the object whose PhotonView has Id, in the Forest only.
    /// </summary>
    [PunRPC]
    public void EnemyInstantiateEntranceAnimation(int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            EnemySpawn.enemySpawn.m_pEnemySpawn.InstantiateEntranceAnimation(PhotonView.Find(Id).gameObject);
        }
    }

    /// <summary>
    /// Advances the wave position counter on the Forest generator or the boss generator.
    /// </summary>
    [PunRPC]
    public void UpdatewavePositionCount()
    {
        if (GameInformation.SceneName == "Forest")
        {
            GeneratorParent.forestGenerator.UpdatewavePositionCount();
        }
        else
        {
            BossGenerator.bossGenerator.UpdatewavePositionCount();
        }
    }

    /// <summary>
    /// Runs the attack target search on the static controller for the scene, which is not
    /// necessarily the one that sent the call.
    /// </summary>
    [PunRPC]
    public void FindAllEnemySeenInCameraWhenAttack()
    {
        if (GameInformation.SceneName == "Forest")
        {
            PlayerController.playerController.FindAllEnemySeenInCameraWhenAttack();
        }
        else
        {
            PlayerControllerBoss.playerControllerBoss.FindAllEnemySeenInCameraWhenAttack();
        }
    }

    /// <summary>
    /// Plays a named sound effect on this client.
    /// </summary>
    [PunRPC]
    public void PlayerPlaySFX(string audioName)
    {
        SoundManager.Instance.PlaySFX(audioName);
    }

    /// <summary>
    /// Updates the HP bar in the Forest party view for the member whose name matches playerName.
    /// The party view is shown first, so the bar is visible.
    /// </summary>
    [PunRPC]
    public void HpFillAmount(float hpFillAmount)
    {
        if (GameInformation.SceneName == "Forest")
        {
            ForestHUDScreen hudscreen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
            if (hudscreen != null)
            {
                hudscreen.partyPopUp.GetComponent<PartyView>().gameObject.SetActive(true);
                // The slot is looked up by the name received through serialization. A player with
                // no matching slot gives Find a null result.
                hudscreen.partyPopUp.GetComponent<PartyView>().partySlots.Find(x => x.PlayerName.Equals(playerName)).HpFillAmount(hpFillAmount);
            }
        }
    }

    /// <summary>
    /// Same flow as HpFillAmount, for the MP bar.
    /// </summary>
    [PunRPC]
    public void MpFillAmount(float mpFillAmount)
    {
        if (GameInformation.SceneName == "Forest")
        {
            ForestHUDScreen hudscreen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
            if (hudscreen != null)
            {
                hudscreen.partyPopUp.GetComponent<PartyView>().gameObject.SetActive(true);
                hudscreen.partyPopUp.GetComponent<PartyView>().partySlots.Find(x => x.PlayerName.Equals(playerName)).MpFillAmount(mpFillAmount);
            }
        }
    }

    /// <summary>
    /// Passes damage dealt to the boss controller of the player with Id.
    /// </summary>
    [PunRPC]
    public void DamageDealt(int index, int damage, int Id)
    {
        PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().DamageDealt(index, damage);
    }

    /// <summary>
    /// Marks the boss as summoned and shows the boss info panel.
    /// </summary>
    [PunRPC]
    public void IsSummon()
    {
        BossGenerator.bossGenerator.isSummon = true;
        BossGenerator.bossGenerator.bossInfo.SetActive(true);

        
    }

    /// <summary>
    /// Sets the HP slider of every active team entry whose label text equals name. For example,
    /// curHp 30 with maxHp 120 sets the slider to 0.25.
    /// </summary>
    [PunRPC] 
    public void PlayerHpBoss(float curHp, float maxHp, string name)
    {
        for (int i = 0; i < BossGenerator.bossGenerator.teamInfo.transform.childCount; i++)
        {
            if (BossGenerator.bossGenerator.teamInfo.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                if (BossGenerator.bossGenerator.teamInfo.transform.GetChild(i).GetChild(0).GetComponent<UnityEngine.UI.Text>().text.Equals(name))
                {
                    BossGenerator.bossGenerator.teamInfo.transform.GetChild(i).GetChild(1).GetComponent<UnityEngine.UI.Slider>().value = curHp / maxHp;
                }
            }
        }
    }

    /// <summary>
    /// Restarts the stage through the active drop-system screen.
    /// </summary>
    [PunRPC]
    public void StageReStartRPC()
    {
        DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
        dropScreen.StageRestart();
    }

    /// <summary>
    /// partyTransData is set before returning to the lobby.
    /// </summary>
    [PunRPC]
    public void ReturnToLobbyRPC()
    {
        DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
        GameInformation.partyTransData = true;
        dropScreen.ReturnToLobby();
    }

    /// <summary>
    /// Stores the boss room string, closes the chat box and resets the Forest generator's objects
    /// before returning to the world map.
    /// </summary>
    [PunRPC]
    public void ReturnToWorldMapRPC(string strData)
    {
        GameInformation.currentBossRoom = strData;
        ChatUI.chatUi.OpenChatBox = false;
        GeneratorParent.forestGenerator.ResetObject();
        GeneratorParent.forestGenerator.OnClickReturnWorldMapAction();

    }

    /// <summary>
    /// Moves to the next stage through the active drop-system screen.
    /// </summary>
    [PunRPC]
    public void NextToStageRPC()
    {
        DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
        dropScreen.NextToStage();
    }

    /// <summary>
    /// Shows a party countdown number on the drop-system screen.
    /// </summary>
    [PunRPC]
    public void PartyCountDownTextRPC(int nCount)
    {
        DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
        dropScreen.PartyCountDownNumber(nCount);
    }

    /// <summary>
    /// Records the new party leader. The party ID is derived from the leader's name, so every
    /// client builds the same ID from the same name.
    /// </summary>
    [PunRPC]
    private void PartyMasterChangeRPC(int nMasterID, int nMasterViewID, string strMasterName)
    {
        GameInformation.partyMasterID = nMasterID;
        GameInformation.partyMasterViewID = nMasterViewID;
        GameInformation.partyMasterName = strMasterName;
        // For example, a leader named "Kai" gives the party ID "Kai_Party".
        GameInformation.PartyID = GameInformation.partyMasterName + "_Party";

        // Shows a localized notice naming the new leader and hides it after 5 seconds.
        TopNotificationManager.Instance.TopNotificationPanel.Initialize(string.Format(Localization.Localize("{0} became the party leader."), strMasterName));
        TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
        TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);


        PartyMemberDetailScreen view = UIScreenManager.Instance.GetActiveScreen("Partymanagement") as PartyMemberDetailScreen;

        // The member list is redrawn only if the party management screen is currently active.
        if(view != null)
        {
            view.DisplayPartyMembers();
        }
    }

    /// <summary>
    /// Shows any party text as a top notification for 5 seconds.
    /// </summary>
    [PunRPC]
    private void PartyMessage(string strMessage)
    {
        TopNotificationManager.Instance.TopNotificationPanel.Initialize(strMessage);
        TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
        TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
    }

    /// <summary>
    /// Ends the stage for this client. It marks party loading, zeroes the monster count, turns this
    /// object off, records the clear time and opens the clear panel.
    /// </summary>
    [PunRPC]
    public void PartyStageClear(int stageAvailable, int clearTime)
    {
        GameInformation.PartyLoading = true;
        // With MonsterNeedToKill at 0, Update would also turn the owner's object off. This method
        // does it directly.
        GameInformation.MonsterNeedToKill = 0;
        this.gameObject.SetActive(false);
        // The clear time is stored at the index given by stageAvailable.
        GameInformation.ClearTime[stageAvailable] = clearTime;
        StopAllCoroutines();
        UIScreenManager.Instance.Show("StageClearPanel", string.Empty, -1);
    }

    void OnDestroy()
    {
    }


    /// <summary>
    /// Removes a member by name from every parallel party list at the same index, so the lists keep
    /// lining up. An unknown name changes nothing.
    /// </summary>
    [PunRPC]
    public void ReleaseParty(string name)
    {
        // IndexOf finds the first match, so with duplicate names only the first member is removed.
        int tempIndex = GameInformation.partyMembersName.IndexOf(name);
        if (tempIndex != -1)
        {
            GameInformation.partyMembersName.RemoveAt(tempIndex);
            GameInformation.partyViewID.RemoveAt(tempIndex);
            GameInformation.partyMembersGender.RemoveAt(tempIndex);
            GameInformation.partyMembersLevel.RemoveAt(tempIndex);
            GameInformation.partyMembersHP.RemoveAt(tempIndex);
            GameInformation.partyMembersMP.RemoveAt(tempIndex);
            GameInformation.partyMembersID.RemoveAt(tempIndex);
            // The stage-availability array has a fixed length. Entries after the removed index
            // shift left by one and the last becomes 0. For example, [5, 7, 9, 4] with index 1
            // becomes [5, 9, 4, 0].
            for (int i = tempIndex; i < GameInformation.partyStageAvail.Length - 1; i++)
                GameInformation.partyStageAvail[i] = GameInformation.partyStageAvail[i + 1];
            GameInformation.partyStageAvail[GameInformation.partyStageAvail.Length - 1] = 0;

            // When the last member leaves, the party popup is hidden and the party ID, master
            // state and game properties are cleared. Otherwise the popup is refreshed.
            if (GameInformation.partyMembersName.Count < 1)
            {
                ForestHUDScreen hudscreen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
                if (hudscreen != null)
                {
                    hudscreen.partyPopUp.gameObject.SetActive(false);
                }
                GameInformation.PartyID = string.Empty;
                GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
                GameInfoProperties.SetProperties(null);
            }
            else
            {
                ForestHUDScreen hudscreen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
                if (hudscreen != null)
                {
                    hudscreen.partyPopUp.gameObject.SetActive(true);
                    hudscreen.partyPopUp.GetComponent<PartyView>().DataUpdate();
                }
            }
        }
    }

    /// <summary>
    /// Called by the party master to refresh its own party view and send the full party record to
    /// every other player in the room who is listed as a member.
    /// </summary>
    public void DataSet()
    {
        if (GameInformation.SceneName == "Forest")
        {
            ForestHUDScreen hudscreen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
            if (hudscreen != null)
            {
                hudscreen.partyPopUp.GetComponent<PartyView>().DataUpdate();
            }
        }

        string PartyData = string.Empty;
        // The first record describes the local player, with the master party index. Fields are
        // name, view ID, character, level, max HP, max MP, user ID and party index, separated by
        // commas.
        PartyData = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}", GameInformation.FinalUsername, GameInformation.MyPhotonView.viewID, GameInformation.CharacterPlayer, GameInformation.PlayerLevel, GameInformation.MaxHp, GameInformation.MaxMp, GameInformation.UserIDRandNumber,(int)E_PARTY_INDEX.E_PARTYINDEX_MASTER);

        int t = 0;
        for (t = 0; t < GameInformation.partyMembersName.Count; t++)
        {
            // Each member is appended after an "@" with party index t + 1. For example, three
            // members get indexes 1, 2 and 3 after the master's record.
            PartyData += string.Format("@{0},{1},{2},{3},{4},{5},{6},{7}", GameInformation.partyMembersName[t], GameInformation.partyViewID[t], GameInformation.partyMembersGender[t], GameInformation.partyMembersLevel[t], GameInformation.partyMembersHP[t], GameInformation.partyMembersMP[t], GameInformation.partyMembersID[t], (t + 1));
        }

        // The record goes only to players whose NickName appears in the member list. A name listed
        // twice would send it to that player twice.
        PhotonPlayer[] players = PhotonNetwork.otherPlayers;
        foreach (PhotonPlayer player in players)
        {
            GameInformation.partyMembersName.ForEach(names =>
            {
                if (player.NickName.Equals(names))
                {

                    photonView.RPC("PartyData", player, PartyData);
                }
            });
        }
    }

    /// <summary>
    /// Rebuilds this client's party lists from the text record sent by DataSet. All earlier party
    /// data is discarded first.
    /// </summary>
    [PunRPC]
    public void PartyData(string data)
    {
        GameInformation.partyMembersName = new List<string>();
        GameInformation.partyViewID = new List<int>();
        GameInformation.partyMembersGender = new List<string>();
        GameInformation.partyMembersLevel = new List<string>();
        GameInformation.partyMembersHP = new List<string>();
        GameInformation.partyMembersMP = new List<string>();
        GameInformation.partyMembersID = new List<int>();

        //Array[0] --> Master
        GameInformation.partyStageAvail = new int[GameInformation.PARTY_MEMBER_MAX];
        // Each "@"-separated record holds eight comma-separated fields, in the order DataSet
        // writes them.
        string[] Array = data.Split('@'); //name First
        GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NORMAL;
        // The master's user ID is field 6 and its view ID is field 1 of the first record.
        GameInformation.partyMasterID = int.Parse(Array[0].Split(',')[6]);
        GameInformation.partyMasterViewID = int.Parse(Array[0].Split(',')[1]);
        GameInformation.partyMasterName = Array[0].Split(',')[0];

        // The record naming the local player sets only MyPartyIndex from field 7. Every other
        // record, including the master's, is added to the member lists, so receivers see the
        // master as a member.
        for (int i = 0; i < Array.Length; ++i)
        {
            string[] separator = Array[i].Split(',');
            if (separator[0].Equals(GameInformation.FinalUsername))
            {
                GameInformation.MyPartyIndex = int.Parse(separator[7]);
            }
            else
            {
                GameInformation.partyMembersName.Add(separator[0]);
                GameInformation.partyViewID.Add(int.Parse(separator[1]));
                GameInformation.partyMembersGender.Add(separator[2]);
                GameInformation.partyMembersLevel.Add(separator[3]);
                GameInformation.partyMembersHP.Add(separator[4]);
                GameInformation.partyMembersMP.Add(separator[5]);
                GameInformation.partyMembersID.Add(int.Parse(separator[6]));
            }

        }

        // In the Forest, the party view is refreshed from the rebuilt lists.
        if (GameInformation.SceneName == "Forest")
        {
            ForestHUDScreen hudscreen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
            if (hudscreen != null)
            {
                hudscreen.partyPopUp.GetComponent<PartyView>().DataUpdate();
            }
        }

    }
}
