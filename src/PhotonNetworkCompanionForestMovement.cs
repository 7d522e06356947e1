/*
 * Keeps a companion's local position, rotation, Spine animation name, flip and parent in step
 * across Photon clients. Nothing runs until the upgrade-equipment tutorial is done and Photon is
 * connected. The owner writes its state in OnPhotonSerializeView. Remote copies read it back,
 * apply animation, flip and parent at once, and store the position and rotation as targets. Update
 * then moves toward those targets. The RPC handlers resolve views by id before acting.
 */
using UnityEngine;

public class PhotonNetworkCompanionForestMovement : MonoBehaviour
{
    [SerializeField] string animationName;
    [SerializeField] Spine.Unity.SkeletonAnimation anim;
    [SerializeField] PhotonView pv;
    [SerializeField] GameObject companion;
    [SerializeField] int viewID;
    [SerializeField] string prevAnimation = string.Empty;
    [SerializeField] string currentParent;
    bool isFlip;
    bool lastIsFlip;
    bool isFirstLoad = true;
    [SerializeField] Vector3 realPosition = Vector3.one;
    [SerializeField] Quaternion realRotation = Quaternion.identity;

    void Awake()
    {
        // Components are cached only when the gate passes. Update and OnPhotonSerializeView check
        // the same gate before using them.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone || !PhotonNetwork.connected)
            return;

        companion = gameObject;
        anim = gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
        pv = gameObject.GetComponent<PhotonView>();
    }

    void Start()
    {

    }

    void Update()
    {
        if (!GameInformation.IsUpgradeEquipmentTutorialDone || !PhotonNetwork.connected)
            return;

        // FOR COMPANION
        if (pv.isMine)
        {
        }
        else
        {
            // When the x gap exceeds 10 units, the companion snaps to the received pose instead of
            // sliding across the scene.
            if (transform.localPosition.x > 10f || transform.localPosition.x < -10f)
            {
                transform.localPosition = realPosition;
                transform.localRotation = realRotation;
            }
            else
            {
                // At 60 fps the factor is about 0.083, so each frame closes roughly 8% of the
                // remaining gap.
                transform.localPosition = Vector3.Lerp(transform.localPosition, realPosition, Time.deltaTime * 5);
                transform.localRotation = Quaternion.Lerp(transform.localRotation, realRotation, Time.deltaTime * 5);
            }
        }
    }

    [PunRPC]
    public void CompanionDamageTextPhoton(int totalMonsterDamage, PhotonMessageInfo info)
    {
        // info.photonView is the view the RPC arrived on, so this resolves the receiving object
        // itself.
        GameObject enemyViewID = PhotonView.Find(info.photonView.viewID).gameObject;

        if (enemyViewID.GetComponent<Pet_ControlEvent>() != null)
        {
        }
    }

    [PunRPC]
    public void CompanionCompleteHitAnimationPhoton(int hitterViewID, int enemyViewID, string animName, int randIndEffect)
    {
        if (PhotonView.Find(enemyViewID).GetComponentInChildren<Pet_ControlEvent>() == null)
            return;
    }

    [PunRPC]
    public void CompanionCreateMonsterBullet(string outputName1, string attackAnim, int counter1, int enemyViewID, PhotonMessageInfo info)
    {
        Debug.Log("CompanionCreateMonsterBullet" + outputName1 + attackAnim + counter1 + enemyViewID + info.photonView.viewID);
        GameObject companion = PhotonView.Find(info.photonView.viewID).gameObject;

        if (companion.GetComponent<Pet_ControlEvent>() == null)
            return;

        GameObject enemy = PhotonView.Find(enemyViewID).gameObject;

        if (enemy == null)
            return;
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (!GameInformation.IsUpgradeEquipmentTutorialDone || !PhotonNetwork.connected)
            return;

        // The write order must match the read order below: position, rotation, animation name,
        // flip, then parent name.
        if (stream.isWriting)
        {
            // Write
            stream.SendNext(transform.localPosition);
            stream.SendNext(transform.localRotation);
            stream.SendNext(anim.AnimationName);

            // lastIsFlip remembers the flip value most recently sent.
            if (anim.skeleton.flipX)
            {
                stream.SendNext(true);
                lastIsFlip = true;
            }
            else if (!anim.skeleton.flipX)
            {
                stream.SendNext(false);
                lastIsFlip = false;
            }
            else
            {
                stream.SendNext(lastIsFlip);
            }

            // The string "no parent" tells readers to leave their own parent unchanged.
            if (transform.parent == null)
                stream.SendNext("no parent");
            else
                stream.SendNext(transform.parent.gameObject.name);
        }
        else
        {
            // Read
            realPosition = (Vector3)stream.ReceiveNext();
            realRotation = (Quaternion)stream.ReceiveNext();
            anim.AnimationName = stream.ReceiveNext().ToString();

            isFlip = (bool)stream.ReceiveNext();

            if (isFlip)
            {
                anim.skeleton.flipX = true;
            }
            else
            {
                anim.skeleton.flipX = false;
            }

            currentParent = (string)stream.ReceiveNext();
            if (!currentParent.Equals("no parent"))
            {
                // The parent is looked up by name with GameObject.Find, so it resolves to an
                // active object with that name on this client.
                gameObject.transform.parent = GameObject.Find(currentParent).transform;
            }
        }
    }
}
