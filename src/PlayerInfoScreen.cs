/*
 * Back handling plays a tap sound, re-enables the lobby HUD container if that screen is active,
 * unhides chat, then runs the base back logic.
 */
using UnityEngine;

public class PlayerInfoScreen : ActiveScreen 
{
	
	public PlayerInfoScreen()
	{		

	}
	
	public override void Show()
	{
		base.Show();
	}
	
	public override void OnBack()
	{        
        SoundManager.Instance.PlaySFX("ButtonTap");
        
        LobbyHUDScreen _hudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if(_hudScreen != null)
        {
            _hudScreen.HudContainer.gameObject.SetActive(true);
        }


        ChatUI.chatUi.hideChatUI = false;
        base.OnBack();
	}
}
