/*
 * On a click on the background object itself, hides the background, dialogue and label and turns
 * the back collider on again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DimBackground : MonoBehaviour
{
		public GameObject background, dialogue, label, back;
		public BoxCollider colback;

		void OnClick ()
		{
				if (gameObject == background) {
						background.gameObject.SetActive (false);
						dialogue.gameObject.SetActive (false);
						label.gameObject.SetActive (false);
						colback.enabled = true;

				}
		}
}
