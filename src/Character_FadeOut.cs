/*
 * Fades a white overlay out over one second when character select opens, then clears the
 * from-title flag and deactivates this object; the static field holds the most recently awakened
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Character_FadeOut : MonoBehaviour
{
	public static Character_FadeOut charFadeOut;
	[SerializeField] private Image whiteBackground;

	[SerializeField] private Camera mainCamera;

	private void Awake() { charFadeOut = this; }

	public void OpenCharSelect()
	{
		mainCamera.gameObject.SetActive(true);
		whiteBackground.CrossFadeAlpha(0, 1, false);
		StartCoroutine(DisableWhiteBackground());
	}

	public IEnumerator DisableWhiteBackground()
	{
		yield return new WaitForSeconds(1);
		GameInformation.isFromTitleScreen = false;

		gameObject.SetActive(false);
	}

	public void DisableObj() { gameObject.SetActive(false); }
}
