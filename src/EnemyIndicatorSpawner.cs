/*
 * When the local player enters this trigger, spends one frame per step unregistering the enemy,
 * spawning a new wave, and destroying its minimap icon and then itself.
 */
using UnityEngine;
using System.Collections;

public class EnemyIndicatorSpawner : MonoBehaviour {

	public GameObject minimapImage;

	void OnTriggerEnter(Collider col){		
		if (col.tag.Equals ("Player")) {

			if (PhotonNetwork.connected) {
				// Online, the sequence runs only when the colliding player's PhotonView is the
				// local one.
				if (!col.transform.parent.GetComponent<PhotonView> ().isMine) {
					return;
				}
			}

			StartCoroutine(IndicatorAction());
		}		
	}

	private IEnumerator IndicatorAction(){

		yield return null;

		PlayerController.playerController.allEnemyInField.Remove (transform.gameObject);

		yield return null;

		GeneratorParent.forestGenerator.MonsterSpawnWave (false);

		yield return null;

		Destroy (minimapImage);

		yield return null;

		Destroy (gameObject);
	}
}
