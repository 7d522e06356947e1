/*
 * Trigger handler for the merchant NPC. Entering shows the merchant arrow, switches the Spine
 * animation to Idle and plays the voice; staying shows the speech bubble with a font chosen by
 * language and a localized line; leaving hides the arrow and bubble, returns to Waiting and
 * disables the voice. When Photon is connected, colliders whose parent PhotonView is not the local
 * player's are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class MerchantCollides : MonoBehaviour
{

    public SkeletonAnimation Merchant;
    public AudioSource merchantVoice;
    public GameObject bubbleGameObject;
    public Text dialogueText;

    void OnTriggerEnter(Collider col)
    {
        // Offline the ownership check is skipped, so any collider triggers the merchant.
        if (PhotonNetwork.connected && !col.GetComponentInParent<PhotonView>().isMine)
        {
            return;
        }

        LobbyManager.Instance.ShowMerchantArrow();

        Merchant.AnimationName = "Idle";
        merchantVoice.enabled = true;
        merchantVoice.Play();
    }

    void OnTriggerStay(Collider col)
    {
        if (PhotonNetwork.connected && !col.GetComponentInParent<PhotonView>().isMine)
        {
            return;
        }

        // Runs on every physics step while the collider stays inside, so the font is fetched and
        // the line localized again each time.
        bubbleGameObject.gameObject.SetActive(true);

        if (Localization.instance.currentLanguage == "Korean")
        {
            dialogueText.font = AssetBundleLoader.Instance.GetAssetBundleFont(AssetBundleLoader.textBundleLink, GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
            dialogueText.fontStyle = FontStyle.Normal;
        }
        else
        {
            dialogueText.font = AssetBundleLoader.Instance.GetAssetBundleFont(AssetBundleLoader.textBundleLink, GameInformation.textBundleVersion, "ARIBLK");
            dialogueText.fontStyle = FontStyle.Normal;
        }

        dialogueText.text = Localization.Localize("Aren't you lacking in hp and mp?");
    }

    void OnTriggerExit(Collider col)
    {
        if (PhotonNetwork.connected && !col.GetComponentInParent<PhotonView>().isMine)
        {
            return;
        }

        LobbyManager.Instance.HideMerchantArrow();

        Merchant.AnimationName = "Waiting";
        // Disabling the AudioSource component also stops its playback.
        merchantVoice.enabled = false;
        bubbleGameObject.gameObject.SetActive(false);
    }


}
