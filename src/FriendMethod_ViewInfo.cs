/// <summary>
/// Opens the row player's details, as the lobby's player menu does.
/// </summary>
public class FriendMethod_ViewInfo : FriendMethod
{
	public override void Execute()
	{
		// Sets the chat to hide before the player details open.
		ChatUI.chatUi.hideChatUI = true;

		// The lobby HUD must be the active screen; otherwise the cast yields null and the next
		// line throws.
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		lobbyHUDScreen.otherPlayerInfoClicked = true;
		lobbyHUDScreen.otherPlayerPetClicked = true;
		// The pet fields take the row's ID and SEX entries; the load started below runs after all
		// these fields are set.
		lobbyHUDScreen.otherPlayerPetName = m_arrData[(int)FriendDataFunc.EData.ID];
		lobbyHUDScreen.otherPlayerPetGender = m_arrData[(int)FriendDataFunc.EData.SEX];
		lobbyHUDScreen.otherPlayerName = m_arrData[(int)FriendDataFunc.EData.NAME];
		CoroutineHandler.Instance.StartCoroutine(lobbyHUDScreen.LoadCompanionEquipmentData());
	}
}
