/*
 * End-of-match PvP screen that shows the result banner, the points gained or lost, and the
 * player's current rank points. Rematch sends the player back through the loading scene as a quick
 * match. The lobby button waits for achievement notifications to finish before loading the lobby.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PVPEndScreen : ActiveScreen {
	[SerializeField] GameObject clearedBanner;
	[SerializeField] GameObject unclearedBanner;
	[SerializeField] GameObject drawClearedBanner;
	[SerializeField] Text reputationPoints;
	[SerializeField] Text currentRankPoints;
	
	string pointsGiven;
	string rankPoints;
	int totalRankPoints;

	public override void Show () {
		base.Show ();
	}
	
	public override void OnBack () {
		base.OnBack ();
	}
	
	
	public void OnRematchButtonClick() {
		// All three PvP HUD variants take the same path; any other HUD name makes the button do
		// nothing.
		if(ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPHUDPanel") {
			SoundManager.Instance.PlaySFX("ButtonTap");
			GameInformation.ToBoss= true;
			PVPDataHandler.Instance.IsQuickMatch = true;
			// Both flags are set before LoadLevel, so they are already in place when the loading
			// scene starts.
			Application.LoadLevel("LoadingScreen");
		}
		else if(ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPPetHUDPanel") {
			SoundManager.Instance.PlaySFX("ButtonTap");
			GameInformation.ToBoss= true;
			PVPDataHandler.Instance.IsQuickMatch = true;
			Application.LoadLevel("LoadingScreen");
		}
		else if(ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPGroupHUDPanel") {
			SoundManager.Instance.PlaySFX("ButtonTap");
			GameInformation.ToBoss= true;
			PVPDataHandler.Instance.IsQuickMatch = true;
			Application.LoadLevel("LoadingScreen");
		}
	}
	
	public void OnBackToLobbyButtonClick() {
		StartCoroutine(this.BackToLobby());
	}
	
	IEnumerator BackToLobby() {
		UIScreenManager.Instance.Show("LoadingWindowPanel2");
		
		// Waits for the achievement notification coroutine to finish before leaving the scene.
		yield return StartCoroutine(AchievementNotification.achievementNotification.Notify());
		
		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
		
		// The loading window may already be gone, so it is closed only if still active.
		if(loadingWindowScreen != null) {
			loadingWindowScreen.OnBack();
		}
		
		Application.LoadLevel("Lobby");
	}
	
	public void ClearedBanner() {
		clearedBanner.SetActive(true);
		pointsGiven = GameInformation.PvpPoints;
		// With PvpPoints "15" this reads "+ 15"; the uncleared banner would show "- 15".
		reputationPoints.text = "+ " + pointsGiven;
		
		rankPoints = GameInformation.PlayerReputationPoints;
		currentRankPoints.text = rankPoints;
	}
	
	public void UnclearedBanner() {
		unclearedBanner.SetActive(true);
		pointsGiven = GameInformation.PvpPoints;
		reputationPoints.text = "- " + pointsGiven;
		
		rankPoints = GameInformation.PlayerReputationPoints;
		currentRankPoints.text = rankPoints;
	}
	
	public void DrawClearedBanner() {
		// A draw shows the points with a plus sign, the same as a win.
		pointsGiven = GameInformation.PvpPoints;
		reputationPoints.text = "+ " + pointsGiven;
		
		rankPoints = GameInformation.PlayerReputationPoints;
		currentRankPoints.text = rankPoints;
	}
}
