/*
 * When the OK button is clicked, re-enables horizontal scrolling of the world map, hides the
 * warning and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Warning_Ok : MonoBehaviour {
    public GameObject OkButton;
	public GameObject anchorWarning;
	public GameObject OkAudio;
	public GameObject worldMapScrollView;

	void OnClick(){
		if (gameObject == OkButton) {
			worldMapScrollView.GetComponent<ScrollRect> ().horizontal = true;

			anchorWarning.gameObject.SetActive (false);
			OkAudio.GetComponent<AudioSource> ().Play ();
		}
	}

}
