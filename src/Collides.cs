/*
 * Reacts to a collider entering or leaving this trigger. On enter, the blacksmith switches to a
 * breathing idle, his voice plays and a speech bubble shows localized text in a font chosen by
 * language. On exit, he returns to the forging animation, his voice is disabled and the bubble is
 * hidden. When connected, only the local player's own object sets off either reaction.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class Collides : MonoBehaviour
{
		private float blacksmithVolume;
		public SkeletonAnimation Blacksmith;
		public AudioSource blacksmithVoice;

		public GameObject bubbleGameObject;
		public Text dialogueText;

		void OnTriggerEnter (Collider col)
		{
			// GetComponentInParent searches the collider and its parents for a PhotonView. Objects
			// owned by other clients return early here.
			if(PhotonNetwork.connected && !col.GetComponentInParent<PhotonView>().isMine)
			{
				return;
			}

				Blacksmith.AnimationName = "Idle - Breathing";
				blacksmithVoice.enabled = true;
				blacksmithVoice.Play ();


				bubbleGameObject.gameObject.SetActive (true);
				// The font is picked by comparing the exact language string. Every language other
				// than Korean gets the second font.
				if (Localization.instance.currentLanguage == "Korean") {					
					dialogueText.font = AssetBundleLoader.Instance.GetAssetBundleFont ("https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");		
					dialogueText.fontStyle = FontStyle.Normal;
				}
				else {
					dialogueText.font = AssetBundleLoader.Instance.GetAssetBundleFont ("https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "ARIBLK");
					dialogueText.fontStyle = FontStyle.Normal;
				}

				dialogueText.text = Localization.Localize ("If you want stronger equipment, come see me");
		}

		void OnTriggerExit (Collider col)
		{
			if(PhotonNetwork.connected && !col.GetComponentInParent<PhotonView>().isMine)
			{
				return;
			}
				Blacksmith.AnimationName = "Idle - Forging 1";
				blacksmithVoice.enabled = false;

				bubbleGameObject.gameObject.SetActive (false);
		}
}
