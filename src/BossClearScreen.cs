/*
 * Runs the boss-clear result screen: Show hides the chat and forest HUD, stops music, plays the
 * clear sound, clears remaining monsters and starts a timed coroutine. That coroutine waits in
 * real time and fills the player card. It ranks every player by damage dealt against the boss's
 * total HP, reveals the two reward slots in turn, then sends the game to the loading screen. Waits
 * use WaitForSecondsRealtime, so they advance even when Time.timeScale is zero; the scale is
 * restored to 1 before the scene change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System.Collections;

public class BossClearScreen : ActiveScreen {
	
	[SerializeField]
	GameObject PlayerDealList;
	[SerializeField]
	GameObject PlayerInfoContainer;
	[SerializeField]
	GameObject Slot1;
	[SerializeField]
	GameObject Slot2;
	List<int> tempDamgage = new List<int>();
    
	public override void Show(){
		
		ChatUI.chatUi.OpenChatBox = false;
		UIScreenManager.Instance.GetActiveScreen ("ForestHUDPanel").gameObject.SetActive(false);

		base.Show ();
		StartCoroutine (SetPlayerDeal ());
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlaySFX("StageCleared", false, 0.0f, 1.0f, -1.0f);
		BossGenerator.bossGenerator.Cleaning_All_Monster ();
	}

	/// <summary>
	/// Expects children 1, 2 and 3 of the container to hold the portrait Image, the name Text and
	/// the level Text.
	/// </summary>
	private void SetPlayerInfo(){
		PlayerInfoContainer.transform.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, GameInformation.CharacterPlayer.ToString());
		PlayerInfoContainer.transform.GetChild(1).GetComponent<Image>().color = Color.white;
		PlayerInfoContainer.transform.GetChild(2).GetComponent<Text>().text = GameInformation.FinalUsername;
		PlayerInfoContainer.transform.GetChild(3).GetComponent<Text>().text = GameInformation.PlayerLevel.ToString();
		PlayerInfoContainer.SetActive (true);
	}

	private IEnumerator SetPlayerDeal(){
		yield return new WaitForSecondsRealtime(2.5f);
		SetPlayerInfo ();
		Dictionary<string, int> User_DataList = new Dictionary<string, int>();
		for (int i = 0; i < BossGenerator.bossGenerator.damageDealt.Count; i++){
			// Each '+'-separated entry of currentBossRoom is matched by index to damageDealt and
			// keyed by its text before ':'. A repeated name, or fewer entries than damageDealt,
			// makes this throw and ends the coroutine.
			User_DataList.Add(GameInformation.currentBossRoom.Split('+').ToList()[i].Split(':')[0], BossGenerator.bossGenerator.damageDealt[i]);
		}
		// Descending by damage, so the highest damage fills the first row.
		var rank_desc = from pair in User_DataList
			orderby pair.Value descending
			select pair;
		for (int i = 0; i < rank_desc.Count(); i++) {
			int percent;
			var item = rank_desc.ElementAt (i);
			// Integer percent of total boss HP: 250 damage against 1000 HP gives 25, shown as
			// 250(25%).
			percent = Mathf.RoundToInt ((float)item.Value/(float)BossGenerator.bossGenerator.TotalMonsterBossHP*100);
			// Row i of PlayerDealList must exist for each ranked player.
			PlayerDealList.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = item.Key;
			PlayerDealList.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = item.Value + "(" + percent + "%)";
			PlayerDealList.transform.GetChild (i).gameObject.SetActive (true);
		}
		Slot1.SetActive(true);
		Slot1.transform.GetChild(1).GetComponent<Text>().text = (GameInformation.BossGetGold).ToString ();
		Slot1.transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Gold");
		yield return new WaitForSecondsRealtime(1.0f);
		Slot2.SetActive(true);
		Slot2.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
		Slot2.transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion, "ItemMall Gold Fragment Box");
		// The screen ends 7.5 seconds of real time after Show: 2.5, then 1, then 4 seconds.
		yield return new WaitForSecondsRealtime(4.0f);
        GameInformation.ToLobby = true;
        // Disconnects from Photon only when connected, clearing connectToJoinedLobby first.
        if (PhotonNetwork.connected) {
            GameInformation.connectToJoinedLobby = false;
            PhotonNetwork.Disconnect();
        }
        Time.timeScale = 1;
		Application.LoadLevel ("LoadingScreen");
    }
}
