/*
 * Parents an object whose name starts with "Md" under child 1 of a scrolling layer, the
 * EFollowLayer.MD index. When spawning, it also places the object.
 */
using UnityEngine;

public class FollowLayer_Md : FollowLayer
{
    public override void Run(GameObject obj, int pos, string layerName, bool IsSpawn, bool IsIndicator = false, int posToPlayer = 0)
    {
        // Offline, or with no layer name, FirstLayer[pos] is used. Online, the layer whose name
        // equals layerName is used.
        if (!PhotonNetwork.connected || string.IsNullOrEmpty(layerName))
        {
            obj.transform.parent                        = ScrollingScript.Instance.layer.FirstLayer[pos].transform.GetChild((int)FollowLayerManager.EFollowLayer.MD);
        }
        else
        {
            obj.transform.parent                        = ScrollingScript.Instance.layer.FirstLayer.Find(x => x.name.Equals(layerName)).transform.GetChild((int) FollowLayerManager.EFollowLayer.MD);
        }
        if (IsSpawn)
        {
            // Spawned monsters get SelectMonsterPos for X, the parent's Y and the player's parent
            // Z plus 0.12. Indicators are put at local (2, 0, 0).
            if (!IsIndicator)
                obj.transform.position = new Vector3(SelectMonsterPos(posToPlayer), obj.transform.parent.position.y, PlayerController.playerController.player.transform.parent.position.z + 0.12f);
            else
                obj.transform.localPosition = new Vector3(2f, 0f, 0f);
        }
    }
}
