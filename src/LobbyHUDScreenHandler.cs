/*
 * Chooses a lobby HUD behaviour when the object wakes and forwards linking, setup, running and
 * every button handler to it. Tutorial mode, as reported by the game manager, gets the tutorial
 * variant; otherwise the normal one is added. Either variant is attached as a component on this
 * same game object. Awake must run before any other call here, since it assigns the field they all
 * use.
 */
using UnityEngine;

public class LobbyHUDScreenHandler : MonoBehaviour {
	public LobbyHUDScreen_Base lobbyHUDScreen;
	
	public LobbyHUDScreenHandler() {
	}
	
	/// <summary>
	/// The choice is made once, so a later change in tutorial state does not swap variants.
	/// </summary>
	private void Awake() {
		if (Singleton<GameManager>.Instance.IsTutorial()) {
			this.lobbyHUDScreen = base.gameObject.AddComponent<LobbyHUDScreen_Tutorial>();
		} else {
			this.lobbyHUDScreen = base.gameObject.AddComponent<LobbyHUDScreen_Normal>();
		}
	}
	
	/// <summary>
	/// Passes the screen through unchanged; what linking does depends on the chosen variant.
	/// </summary>
	public void Link(LobbyHUDScreen _lobbyHUDScreen) {
		this.lobbyHUDScreen.Link(_lobbyHUDScreen);
	}
	
	public void Init() {
		this.lobbyHUDScreen.Init();
	}
	
	public void Run() {
		this.lobbyHUDScreen.Run();
	}
	
	public void CheckForHandTutorial() {
		this.lobbyHUDScreen.CheckForHandTutorial();
	}
	
	/// <summary>
	/// Each handler below only forwards to the chosen variant, so tutorial and normal button
	/// behaviour differ inside those classes.
	/// </summary>
	public void OnGuildButtonClick() {
		this.lobbyHUDScreen.OnGuildButtonClick();
	}
	
	public void OnInventoryClick() {
		this.lobbyHUDScreen.OnInventoryClick();
	}

	public void OnRankingButtonClick() {
		this.lobbyHUDScreen.OnRankingButtonClick();
	}

	public void OnSettingsButtonClick() {
		this.lobbyHUDScreen.OnSettingsButtonClick();
	}

	public void OnCompanionOrganizeButtonClick() {
		this.lobbyHUDScreen.OnCompanionOrganizeButtonClick();
	}

	public void OnCompanionButtonClick() {
		this.lobbyHUDScreen.OnCompanionButtonClick();
	}

	public void OnCollectionButtonClick() {
		this.lobbyHUDScreen.OnCollectionButtonClick();
	}

	public void OnItemMallButtonClick() {
		this.lobbyHUDScreen.OnItemMallButtonClick();
	}

	public void OnSkillsButtonClick() {
		this.lobbyHUDScreen.OnSkillsButtonClick();
	}

	public void OnGoldPlusButtonClick() {
		this.lobbyHUDScreen.OnGoldPlusButtonClick();
	}

	public void OnGemPlusButtonClick() {
		this.lobbyHUDScreen.OnGemPlusButtonClick();
	}

	public void OnStaminaPlusButtonClick() {
		this.lobbyHUDScreen.OnStaminaPlusButtonClick();
	}

	public void OnChatButtonClick() {
		this.lobbyHUDScreen.OnChatButtonClick();
	}
}
