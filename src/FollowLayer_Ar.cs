/*
 * Parents an object whose name starts with "Ar" under child 2 of a scrolling layer. When spawning,
 * it also places the object.
 */
using UnityEngine;

public class FollowLayer_Ar : FollowLayer
{
    public override void Run(GameObject obj, int pos, string layerName, bool IsSpawn, bool IsIndicator = false, int posToPlayer = 0)
    {
        // Offline, or with no layer name, the layer is FirstLayer[pos]. Online, it is the first
        // layer whose name matches exactly.
        if (!PhotonNetwork.connected || string.IsNullOrEmpty(layerName))
            obj.transform.parent    = ScrollingScript.Instance.layer.FirstLayer[pos].transform.GetChild((int)FollowLayerManager.EFollowLayer.AR);
        else
        {
            obj.transform.parent = ScrollingScript.Instance.layer.FirstLayer.Find(x => x.name.Equals(layerName)).transform.GetChild((int) FollowLayerManager.EFollowLayer.AR);
        }
        if (IsSpawn)
        {
            // Spawned monsters take SelectMonsterPos for X, the new parent's Y, and the player's
            // parent Z plus 0.12. Indicators sit at local (2, 0, 0) instead.
            if (!IsIndicator)
                obj.transform.position = new Vector3(SelectMonsterPos(posToPlayer), obj.transform.parent.position.y, PlayerController.playerController.player.transform.parent.position.z + 0.12f);
            else
                obj.transform.localPosition = new Vector3(2f, 0f, 0f);
        }
    }
}
