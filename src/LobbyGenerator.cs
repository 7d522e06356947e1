using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lobby scene set-up: the town's music, the play-time start, the companions that walk with the player, the stamina
/// timer canvas, and the lobby side of leaving a party.
/// </summary>
public class LobbyGenerator : MonoBehaviour
{
	private const string EVENT_CLOSE_DATE_KEY = "EventCloseDate";

	private static LobbyGenerator instance;

	/// <summary>
	/// Time.realtimeSinceStartup when the character entered the lobby from the character select;
	/// the play time saved on leaving counts from it.
	/// </summary>
	public static float StartTimeLobby;

	public GameObject staminaCanvas;

	/// <summary>
	/// The summoned lobby companions, by equip slot.
	/// </summary>
	public List<GameObject> petLobbyEquipped = new List<GameObject>();

	public bool isFromCharSelToLobby;
	public bool isPlayerSkillDemoOpen;

	public static LobbyGenerator Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
		// The town is no battle area (a stage or the arena sets it as it starts).
		GameInformation.InBattleArea = false;

		isFromCharSelToLobby = timerLoadingScreen.FromCharSelToLobby;
		if (isFromCharSelToLobby)
		{
			StartTimeLobby = Time.realtimeSinceStartup;
		}

		// The event picture stays closed for the rest of the day it was closed on.
		if (PlayerPrefs.GetString(EVENT_CLOSE_DATE_KEY, string.Empty) == System.DateTime.Now.ToString("yyyy-MM-dd"))
		{
			GameInformation.IsEventImageShow = false;
		}
	}

	/// <summary>
	/// Entering from the character select after the tutorial, the day's attendance opens with the
	/// event picture over it (PlayerSpawner_Photon keeps the chat closed for them); the picture
	/// hides the stamina timer until it closes (EventScreen.OnBackButtonClick), and closing the
	/// attendance opens the attendance event (EventManager).
	/// </summary>
	private void Start()
	{
		// The town's music, which the screens that go back to the town restart (GuildScreenController.OnBack, ArenaScreen).
		SoundManager.Instance.PlayBGM(AudioNames.BGM_LOBBY, true);
		if (isFromCharSelToLobby && GameInformation.isCompanionEvolveTutorialDone && GameInformation.IsEventImageShow)
		{
			UIScreenManager.Instance.Show("DailyRewardsPanel");
			staminaCanvas.SetActive(false);
			UIScreenManager.Instance.Show("EventPanel");
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// "Do not show again today" on the event picture.
	/// </summary>
	public void CallCloseMessage()
	{
		PlayerPrefs.SetString(EVENT_CLOSE_DATE_KEY, System.DateTime.Now.ToString("yyyy-MM-dd"));
		GameInformation.IsEventImageShow = false;
	}

	/// <summary>
	/// Summons the companion equipped in slot index next to the player, replacing the one summoned
	/// there before.
	/// </summary>
	public void PetSummon(string petName, float movementSpeed, float movementSpeedTimescale, int itemID, int index)
	{
		while (petLobbyEquipped.Count <= index)
		{
			petLobbyEquipped.Add(null);
		}
		if (petLobbyEquipped[index] != null)
		{
			Destroy(petLobbyEquipped[index]);
		}

		GameObject pet;
		if (PhotonNetwork.connected)
		{
			pet = PhotonNetwork.Instantiate(petName, transform.position, Quaternion.identity, 0);
		}
		else
		{
			pet = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.AnimationPrefabURL, GameInformation.animationPrefabBundleVersion, petName), transform.position, Quaternion.identity);
		}

		Pet_LobbyControlEvent control = pet.GetComponent<Pet_LobbyControlEvent>();
		if (control != null)
		{
			control.InitialName = petName;
			control.movementSpeed = movementSpeed;
			control.movementSpeedTimescale = movementSpeedTimescale;
			control.PetItemID = itemID;
		}

		petLobbyEquipped[index] = pet;
	}

	/// <summary>
	/// Leaves the party on the server, then tells the members and clears the party here.
	/// </summary>
	public IEnumerator LeaveParty(string partyID, string playerName)
	{
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + "" + GameInformation.CharacterPlayer.ToString() + passcode);

		WWWForm form = new WWWForm();
		form.AddField("idnum", GameInformation.UserIDRandNumber);
		form.AddField("chargen", GameInformation.CharacterPlayer);
		form.AddField("codec", code);
		form.AddField("partyid", partyID);

		WWW post = new WWW("https://www.gameserver.example/DatabasePhp/Party/Leave_Party.php", form);
		yield return post;

		if (post.error != null)
		{
			Debug.Log("Leave_Party: " + post.error);
		}

		if (PartyListener.Get != null)
		{
			PartyListener.Get.LeaveParty();
		}
	}
}
