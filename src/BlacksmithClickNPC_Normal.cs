/// <summary>
/// Handles a blacksmith click in the regular game: hides the lobby HUD and chat, plays the tap
/// sound, opens the panels and inventory, and hides a nested child of the back bar.
/// </summary>
public class BlacksmithClickNPC_Normal : BlacksmithClickNPC_Base
{
    public override void OnPointerClick()
    {
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        lobbyHUDScreen.HudContainer.gameObject.SetActive(false);

        ChatUI.chatUi.hideChatUI = true;

        SoundManager.Instance.PlaySFX("ButtonTap");

        Show();

        // Fetched after Show, which has just opened BackPanel.
        m_pBackScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
        m_pBackScreen.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

        InitInventory();
    }
}
