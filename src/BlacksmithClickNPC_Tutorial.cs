/*
 * Handles a blacksmith click during the tutorial. It runs only when chat allows touching objects
 * and the first lobby tutorial is done, then opens the panels like the normal path and moves the
 * hand-pointer tutorial on to its next blacksmith step.
 */
using UnityEngine;

public class BlacksmithClickNPC_Tutorial : BlacksmithClickNPC_Base
{
    public override void OnPointerClick()
    {
        // If either check fails, the click does nothing: no sound and no panel change.
        if (ChatUI.chatUi.isAbleToTouchObject == false || GameInformation.IsLobbyFirstTutorialDone == false)
        {
            return;
        }

        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        lobbyHUDScreen.HudContainer.gameObject.SetActive(false);

        ChatUI.chatUi.hideChatUI = true;

        SoundManager.Instance.PlaySFX("ButtonTap");

        Show();
        
        // Unlike the normal path, this path leaves the back bar's child visible.
        InitBlacksmith();
        InitInventory();
    }

    private void InitBlacksmith()
    {
        BlacksmithScreen blacksmith = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;

        HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
        handTutorialScreen.ResetBlackSmithOrderLayer();
        handTutorialScreen.OnBack();
        handTutorialScreen.LobbyUpgradeBlacksmithSecondPosition();
    }
}
