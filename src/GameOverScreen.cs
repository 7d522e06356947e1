/*
 * Game-over panel offering revival or a return to the village. In the arena field scene, revival
 * is free and handled by the arena generator. Elsewhere it costs the gem amount written in the
 * reviveAmount label and calls the forest or boss generator. Returning to the village leaves any
 * Photon room, posts a boss-raid queue request with addOrDelete 1 in the boss scene, subtracts the
 * run's tempGold and loads the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class GameOverScreen : ActiveScreen
{
	#region Members
	[SerializeField]
	private Text reviveAmount;
	private bool isReviveClicked = false;
	#endregion Members

	#region Properties
	public Text ReviveAmount
	{
		get { return this.reviveAmount; }
		set { this.reviveAmount = value; }
	}
	#endregion Properties

	#region Methods
	public override void Show()
	{
		base.Show();
		// In the arena the panel's canvas is raised to sorting order 5, two child objects are
		// hidden, and the arena controls and chat are hidden.
		if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense)) {
			transform.parent.GetComponent<Canvas> ().sortingOrder = 5;
			transform.GetChild (2).GetChild (1).gameObject.SetActive(false);
			transform.GetChild (2).GetChild (2).gameObject.SetActive(false);
			ArenaGenerator.arenaGenerator.panelController.transform.GetChild (0).gameObject.SetActive (false);
			ArenaGenerator.arenaGenerator.Controllerjoystick.SetActive (false);
			ChatUI.chatUi.hideChatUI = true;
		}
	}

	public void OnBackToVillageClick()
	{
		if (GameInformation.SceneName == "ForestBoss") {
			StartCoroutine (QueueReady (1));
		}
		if (PhotonNetwork.connected) {
			GameInformation.connectToJoinedLobby = false;
			PhotonNetwork.LeaveRoom ();
		}
		GameInformation.CurMap = timerLoadingScreen.Stage [0];
		if (GameInformation.SceneName == "Forest") {
            GeneratorParent.forestGenerator.IsPause = false;
		}
		Time.timeScale = 1.0f;
		GameInformation.ToLobby = true;
		ChatUI.isToLarge = true;
		ChatUI.chatUi.tabChannel = 1;
		if (GameInformation.SceneName == "Forest") {
            // Gold picked up during the forest run is held in tempGold; it is taken back from the
            // player's total, so leaving from game over keeps none of it.
            GameInformation.PlayerGold -= GeneratorParent.forestGenerator.tempGold;
            GeneratorParent.forestGenerator.tempGold = 0;
		}

		Application.LoadLevel("LoadingScreen");
		ChatUI.chatUi.OpenChatBox = false;
	}

	public void OnReviveClick()
	{
		// The sorting order raised for the arena is reset on every click, including repeated ones.
		transform.parent.GetComponent<Canvas> ().sortingOrder = 0;
		// isReviveClicked is only ever set to true, so one screen instance revives at most once
		// and gems are charged only once.
		if (this.isReviveClicked)
		{
			return;
		}

		if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
		{
			MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("Revive");
			this.isReviveClicked = true;
			ArenaGenerator.arenaGenerator.Revive();
			return;
		}

		// The label text must parse as an integer, or int.Parse throws; with too few gems an error
		// panel is shown and nothing is spent.
		if (GameInformation.PlayerGem < int.Parse(this.reviveAmount.text))
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage ("다이아가 부족하여 부활할 수 없습니다.");
            dynamicErrorScreen.Revive = true;
			return;
		}

		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("Revive");
		this.isReviveClicked = true;
		GameInformation.PlayerGem -= int.Parse(this.reviveAmount.text);
        if (GameInformation.SceneName == "Forest") {
		    GeneratorParent.forestGenerator.Revive();
        } else {
            BossGenerator.bossGenerator.Revive();
        }
	}

	IEnumerator QueueReady(int addOrDelete) {
		string passcode = timerLoadingScreen.key_val;
		// codec is the Md5Sum of the user ID number, the character and the loading screen's key
		// string, concatenated in that order.
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		
		
		string QueueReady_Url = "https://www.gamestudio.example/DatabasePhp/BossRaid/BossRaidReadyToMatch.php";
		
		//Form Data
		WWWForm QueueStart_Form = new WWWForm();
		QueueStart_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
		QueueStart_Form.AddField ("chargen", GameInformation.CharacterPlayer);
		QueueStart_Form.AddField ("codec", code);
		QueueStart_Form.AddField ("uniqueValue", GameInformation.playerViewID+":"+GameInformation.FinalUsername+":"+GameInformation.PlayerLevel+":"+GameInformation.CharacterPlayer+"+");
		QueueStart_Form.AddField ("addOrDelete", addOrDelete);
		WWW QueueReady_post = new WWW(QueueReady_Url, QueueStart_Form);
		
		yield return QueueReady_post.Get;
		
		// On a request error, the same request is started again and awaited; this repeats until a
		// request succeeds.
		if(QueueReady_post.error!=null)
		{
			yield return StartCoroutine(QueueReady(addOrDelete));
		}
		else
		{
			if(QueueReady_post.text.Split('@')[0]=="0")
			{
				yield break;
			}
		}
	}
	#endregion Methods
}
