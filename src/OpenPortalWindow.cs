/*
 * Sends the local player toward the production scene when something enters this trigger, after
 * checking network ownership, tutorial completion and an equipped weapon. OpenProductionPortal is
 * static, so other code can start the same flow without a collider. For a Player-tagged object it
 * hides the lobby HUD. It then either asks for confirmation when the player is in a party, or
 * switches the target scene to PRODUCTION and shows the portal panel.
 */
using UnityEngine;

public class OpenPortalWindow : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        OpenProductionPortal(other.gameObject);
    }


    public static void OpenProductionPortal(GameObject other)
    {
        // Under a Photon connection, a Player-tagged object whose PhotonView belongs to another
        // client is ignored, so a remote avatar entering the trigger does not open the portal on
        // this machine.
        if (PhotonNetwork.connected == true && other.tag == "Player" && other.GetComponentInParent<PhotonView>() != null && other.GetComponentInParent<PhotonView>().isMine == false) return;

        if (!GameInformation.IsAccountTutorialDone) return;

        // With no weapon equipped the flow stops at an error panel, before the HUD is touched.
        if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.UNEQUIPPED)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            var yesnopanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            yesnopanel.InitializeMessage("You can't go to the world map with no weapon equipped!");
            return;
        }

        if (other.tag == "Player")
        {
            var hud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            hud.hudContainer.gameObject.SetActive(false);

            // A non-empty party ID sends the choice to the confirmation panel flagged with
            // IsPartyMine, and no scene change happens here.
            if (!string.IsNullOrEmpty(GameInformation.PartyID))
            {
                UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                var yesnopanel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;


                if (yesnopanel != null)
                {
                    yesnopanel.IsPartyMine = true;
                    yesnopanel.InitializeMessage(Localization.Localize("If you leave the lobby, you will leave the party.") + Localization.Localize("Are you sure you want to move?"));
                }

            }
            else
            {
                // 포탈 들어가기 전 바뀌는 씬 정보 변경 //
                GameInformation.ChangeToScene(GameInformation.EToScene.PRODUCTION);

                UIScreenManager.Instance.Show("PortalPanel");
                PortalWindow portalwindow = UIScreenManager.Instance.GetActiveScreen("PortalPanel") as PortalWindow;

                ChatUI.chatUi.hideChatUI = true;
                // If the first lookup finds no active PortalPanel, Show is called again and the
                // lookup repeated.
                if (portalwindow == null)
                {
                    UIScreenManager.Instance.Show("PortalPanel");
                    portalwindow = UIScreenManager.Instance.GetActiveScreen("PortalPanel") as PortalWindow;
                }
                portalwindow.transform.gameObject.SetActive(true);

            }

        }

    }
}
