/*
 * Drives a guard's speech bubble from trigger contact. On entry the guard switches to "Idle",
 * picks a font for the current language and shows a localized line. On exit it switches to
 * "Trigger - Dialogue" and hides the bubble.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Guard_Collides : MonoBehaviour {
	public SkeletonAnimation Guard;
	public GameObject bubbleGameObject;
	public Text dialogueText;

	private void OnTriggerEnter(Collider col) {
		// While connected, only a collider under a PhotonView owned by this client reacts; the
		// collider must have a PhotonView in its parents or isMine throws. Offline, any collider
		// reacts.
		if (PhotonNetwork.connected && !col.GetComponentInParent<PhotonView>().isMine) {
			return;
		}
		Guard.AnimationName = "Idle";

		// Korean text gets a CJK font from the text bundle, and every other language gets a
		// different font.
		if (Localization.instance.currentLanguage == "Korean") {
			dialogueText.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
			dialogueText.fontStyle = FontStyle.Normal;
		} else {
			dialogueText.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "ARIBLK");
			dialogueText.fontStyle = FontStyle.Normal;
		}
		dialogueText.text = Localization.Localize("I need your help.");
		this.bubbleGameObject.gameObject.SetActive(true);
	}

	private void OnTriggerExit(Collider col) {
		if (PhotonNetwork.connected && !col.GetComponentInParent<PhotonView>().isMine) {
			return;
		}
		Guard.AnimationName = "Trigger - Dialogue";
		this.bubbleGameObject.gameObject.SetActive(false);
	}
}
