using UnityEngine;
using UnityEngine.UI;

public class TradeChatScreen : ActiveScreen
{
    public Button closeChatButton;

    public override void Show()
    {
        base.Show();
    }

    public override void OnBack()
    {
        LobbyHUDScreen activeScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        // Inverts the lobby HUD's chat toggle, so the toggle's own change handling runs whichever
        // state it was in.
        if (!activeScreen.ChatToggleButton.isOn) 
        {
            activeScreen.ChatToggleButton.isOn = true;
        }
        else
        {
            activeScreen.ChatToggleButton.isOn = false;
        }

        OtherPlayerTradeReceiverScreen otherTradeScreen = UIScreenManager.Instance.GetActiveScreen("OtherPlayerTradeReceieverPanel") as OtherPlayerTradeReceiverScreen;
        // The trade receiver panel may not be active, so its chat button is shown again only when
        // it is.
        if (otherTradeScreen != null)
        {
            otherTradeScreen.chatButton.gameObject.SetActive(true);
        }

        base.OnBack();
    }

    public void OnCloseTradeChatButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // Plays the tap sound, then takes the same path as a back action.
        OnBack();
    }
}
