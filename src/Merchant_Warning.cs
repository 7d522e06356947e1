/*
 * Plays the OkAudio source and hides the warning when this script's own object is the OK button;
 * the audio object is found by name once in Start.
 */
using UnityEngine;

public class Merchant_Warning : MonoBehaviour {
    public GameObject OkButton;
    public GameObject warning;
    GameObject OkAudio;

	// Use this for initialization | 초기화
	void Start () {
       OkAudio = GameObject.Find("OkAudio");
    }

   void OnClick()
   {
       if (gameObject == OkButton)
       {
           OkAudio.GetComponent<AudioSource>().Play();

           warning.gameObject.SetActive(false);
       }
   }
}
