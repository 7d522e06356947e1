/*
 * Places any object whose name prefix is not one of the other three placers' prefixes under child
 * 0 of a scrolling layer, the same child FollowLayer_Gd uses.
 */
using UnityEngine;

public class FollowLayer_Else : FollowLayer
{
    public override void Run(GameObject obj, int pos, string layerName, bool IsSpawn, bool IsIndicator = false, int posToPlayer = 0)
    {
        // Offline, or with no layer name, the layer is chosen by index pos. Online, it is found by
        // exact name in FirstLayer.
        if (!PhotonNetwork.connected || string.IsNullOrEmpty(layerName))
        {
            obj.transform.parent                        = ScrollingScript.Instance.layer.FirstLayer[pos].transform.GetChild(0);
        }
        else
        {
            obj.transform.parent                        = ScrollingScript.Instance.layer.FirstLayer.Find(x => x.name.Equals(layerName)).transform.GetChild(0);
        }
        if (IsSpawn)
        {
            // World placement uses SelectMonsterPos for X, the parent's Y and the player's parent
            // Z plus 0.12. Indicators instead sit at local (2, 0, 0).
            if (!IsIndicator)
                obj.transform.position = new Vector3(SelectMonsterPos(posToPlayer), obj.transform.parent.position.y, PlayerController.playerController.player.transform.parent.position.z + 0.12f);
            else
                obj.transform.localPosition = new Vector3(2f, 0f, 0f);
        }
    }
}
