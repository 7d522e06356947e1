/*
 * Hands an enemy to the follow-layer manager when it enters a DetectLayer trigger. Offline, it
 * passes the index of the touched layer's parent in the scrolling layer list. Online, only the
 * master client acts: it passes the parent's name instead, stores that name on EnemyControlEvent,
 * and shifts the enemy sideways on the side layers.
 */
using UnityEngine;

public class EnemyDetectLayer : MonoBehaviour {

	private string LayerName = string.Empty;

	void OnTriggerEnter(Collider layer){
		if (layer.tag.Equals ("DetectLayer")) {
			if(!PhotonNetwork.connected){
				// Offline, LeftSide and RightSide are ignored, so only the other detect layers
				// start following.
				if(!layer.name.Equals("LeftSide") && !layer.name.Equals("RightSide")){
					EnemySpawn.enemySpawn.m_pEnemySpawn.m_pFollowLayerManager.Run (gameObject.transform.parent.gameObject, ScrollingScript.Instance.layer.FirstLayer.IndexOf (layer.transform.parent.gameObject), string.Empty, false, false, 0);
				}
			}
			else{
				if (PhotonNetwork.isMasterClient) {
					LayerName = layer.transform.parent.name;
					EnemySpawn.enemySpawn.m_pEnemySpawn.m_pFollowLayerManager.Run(gameObject.transform.parent.gameObject, 0, LayerName, false, false, 0);
					GetComponent<EnemyControlEvent>().LayerName = LayerName;
					if (layer.name.Equals("LeftSide")) {	
						Vector3 _pos = gameObject.transform.parent.localPosition;
						// Both side layers use the same 15.5 local-x threshold. LeftSide moves the
						// parent 124 units toward +x, and RightSide moves it 124 units toward -x.
						if (_pos.x > 15.5f) {
							gameObject.transform.parent.localPosition = new Vector3 (gameObject.transform.parent.localPosition.x + 124, gameObject.transform.parent.localPosition.y, gameObject.transform.parent.localPosition.z);	
						}
					} else if (layer.name.Equals("RightSide")) {
						Vector3 _pos = gameObject.transform.parent.localPosition;
						if (_pos.x > 15.5f) {
							gameObject.transform.parent.localPosition = new Vector3 (gameObject.transform.parent.localPosition.x - 124, gameObject.transform.parent.localPosition.y, gameObject.transform.parent.localPosition.z);	
						}
					}
				}
			}		
		}				
	}
}
