/*
 * Records which layer this object is on when its trigger enters a collider tagged DetectLayer,
 * taking the name from that collider's parent. Start caches the scene's controller screen (Forest
 * or arena), and OnTriggerEnter ignores contacts while that screen's charge is in use. A pet
 * passes the name to its pet control component. A player hands its parent to the follow-layer
 * manager and, when it owns the Photon view, copies the name to PlayerController.
 */
using UnityEngine;

public class PlayerDetectLayer : MonoBehaviour
{
    ControllerScreen controllerScreen;
    ControllerScreenArena controllerScreen_Arena;

    string LayerName = string.Empty;

    void Start()
    {
        if (GameInformation.SceneName == "Forest")
        {
            controllerScreen = GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>();
        }
        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            controllerScreen_Arena = ArenaGenerator.arenaGenerator.panelController.GetComponent<ControllerScreenArena>();
        }
    }

    /// <summary>
    /// Online, only the locally owned object checks the charge; remote copies pass straight on.
    /// Offline, the charge check always applies.
    /// </summary>
    void OnTriggerEnter(Collider layer)
    {
        if (PhotonNetwork.connected)
        {
            if (GetComponentInParent<PhotonView>().isMine)
            {
                if (controllerScreen != null && controllerScreen.IsChargeUse)
                {
                    return;
                }
                if (controllerScreen_Arena != null && controllerScreen_Arena.IsChargeUse)
                {
                    return;
                }
            }
        }
        else
        {
            if (controllerScreen != null && controllerScreen.IsChargeUse)
            {
                return;
            }
            if (controllerScreen_Arena != null && controllerScreen_Arena.IsChargeUse)
            {
                return;
            }
        }
        if (layer.tag == "DetectLayer")
        {
            if (tag.Equals("Pet"))
            {
                // Side colliders are skipped, and pets update only while connected.
                if (!layer.name.Equals("LeftSide") && !layer.name.Equals("RightSide") && PhotonNetwork.connected)
                {
                    LayerName = layer.transform.parent.name;

                    // Which pet component gets the name depends on the screen Start cached, so
                    // outside Forest and the arena nothing is set.
                    if (controllerScreen != null)
                    {
                        if (GetComponent<PhotonView>().isMine)
                            GetComponent<Pet_ControlEvent>().LayerName = LayerName;
                    }
                    else if (controllerScreen_Arena != null)
                    {
                        if (GetComponent<PhotonView>().isMine)
                            GetComponent<Pet_ControlEvent_Arena>().LayerName = LayerName;
                    }
                }
            }
            else
            {
                if (!layer.name.Equals("LeftSide") && !layer.name.Equals("RightSide"))
                {
                    // Offline, LayerName keeps its last value (initially empty), but the
                    // follow-layer run below still happens.
                    if (PhotonNetwork.connected)
                        LayerName = layer.transform.parent.name;

                    // The layer index is the position of the collider's parent in the FirstLayer
                    // list.
                    EnemySpawn.enemySpawn.m_pEnemySpawn.m_pFollowLayerManager.Run(transform.parent.gameObject, ScrollingScript.Instance.layer.FirstLayer.IndexOf(layer.transform.parent.gameObject), LayerName, false, false, 0);

                    if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
                    {
                        GetComponent<PlayerController>().LayerName = LayerName;
                    }
                }
            }
        }
    }
}
