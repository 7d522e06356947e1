/*
 * Handles a click on the back button: plays the tap sound, hides the blacksmith panel, shows the
 * controller panel and clears the lobby's open-window flag.
 */
using UnityEngine;

public class Back : MonoBehaviour
{
		public GameObject back;
		public UIAnchor blacksmith;
		public UIAnchor controller;

		// Use this for initialization
		void Start ()
		{
		
		}

		void OnClick ()
		{
				if (gameObject == back) {
						SoundManager.Instance.PlaySFX ("ButtonTap");
						blacksmith.gameObject.SetActive (false);    
						controller.gameObject.SetActive (true);
			LobbyManager.Instance.IsOtherWindowOpen = false;
				}

		}
}
