using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The loading screen of the LoadingScreen scene (the "Timer" object). It holds the bar, texts and
/// images; timerLoadingScreenFactory gives it its behaviour (m_pCore), which picks the LoadingFirst
/// handler of the scene to load and loads it once the bar is full. The object may be kept into the
/// next scene, whose generator finishes the bar and destroys it.
/// </summary>
public class timerLoadingScreen : MonoBehaviour
{
	public enum EAccountStatusStage { LOBBY, FOREST }

	/// <summary>
	/// GameInformation.CurMap for each EAccountStatusStage: the town, or a battle area.
	/// </summary>
	public static readonly string[] Stage = { "Lobby", "Battle" };

	/// <summary>
	/// The key the legacy requests sign their codec with. The source does not hold its value.
	/// </summary>
	public static string key_val = string.Empty;

	/// <summary>
	/// Set for the first lobby load after the character select (or the intro), until the lobby has
	/// used it.
	/// </summary>
	public static bool FromCharSelToLobby;

	/// <summary>
	/// The sword atlas to load again once the mine has been left.
	/// </summary>
	public static string swordName = string.Empty;

	public Image loadingPanel;
	public Image loadingImage;
	public Slider loadingSlider;
	public Text loadingText;
	public Text loadingTipsMessage;
	public Text downloadingDescription;
	public Text loadingTextName;
	public GameObject staminaTimer;
	public GameObject playerUi;
	public GameObject mainCamera;
	public GameObject forestWorld;
	public Image BGLoadingImage;
	public Image Tips;
	public GameObject Newloading;

	[HideInInspector]
	public string passcode;

	/// <summary>
	/// The fake progress of the bar, 0 to 1.
	/// </summary>
	[HideInInspector]
	public float loadingG;

	[System.NonSerialized]
	public timerLoadingScreen_Base m_pCore;

	private void Start()
	{
		passcode = key_val;

		if (GameInformation.g_eAccountLoading == GameInformation.EBitAccountLoading.LOAD && GameInformation.ToLobby)
		{
			FromCharSelToLobby = true;
		}

		m_pCore = timerLoadingScreenFactory.Create(this);
		m_pCore.Init(this);
	}

	private void Update()
	{
		if (m_pCore != null)
		{
			m_pCore.Run();
		}
	}

	/// <summary>
	/// Loads the chosen character's status once on entering the game (after the character select
	/// or the intro): its info and stats (level, stats, currencies, stamina, bag sizes...) read as
	/// TutorialRewardScreen reads them, what it wears, then its guild, guild position and buff, the accessory and
	/// costume bag sizes, the furthest stage and the tutorial step it has reached.
	/// </summary>
	public IEnumerator AccountCharacterStatus()
	{
		WWWForm infoForm = new WWWForm();
		infoForm.AddField("idnum", GameInformation.UserIDRandNumber);
		infoForm.AddField("chargen", GameInformation.CharacterPlayer);
		infoForm.AddField("codec", GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode));
		WWW infoPost = new WWW(ReadOnlyValue.LoadPlayerData_EquipSP_InfoAndStatsURL, infoForm);
		yield return infoPost;
		if (infoPost.error != null)
		{
			yield return StartCoroutine(AccountCharacterStatus());
			yield break;
		}
		if (infoPost.text == "2" || infoPost.text == "0xData")
		{
			NetworkChecker.Instance.ErrorOnServer();
		}
		else
		{
			TutorialRewardScreen.ReadInfoAndStats(infoPost.text.Split('+'));
		}
		// What the character wears (AccountLogin.Char_Equipment: the equipment and costume slots); the stats are worked out again with it.
		yield return StartCoroutine(AccountLogin.Instance.Char_Equipment(GameInformation.CharacterPlayer));
		new GameStatsInfo().UpdateStatsInfo(false);

		if (!ReadOnlyValue.LocalServer)
		{
			yield break;
		}

		string url = "https://game-server.example/DatabasePhp/InsertNewData/renew_LoadPlayerCharacterStatus.php";

		WWWForm form = new WWWForm();
		form.AddField("uuid", GameInformation.UserUniqueID);
		WWWUtility web = new WWWUtility();
		yield return StartCoroutine(web.CreateWWW(url, form, (string EchoData) =>
		{
			try
			{
				SimpleJSON.JSONNode N = SimpleJSON.JSON.Parse(EchoData);
				if (N["loadCharacter"]["retCode"].AsInt < 0)
				{
					return new System.Exception(web.ErrorString(N["loadCharacter"]["retCode"].AsInt));
				}
				GameInformation.GuildMemeberApply = false;
				if (N["loadCharacter"]["guildName"] != null)
				{
					GameInformation.GuildNames = N["loadCharacter"]["guildName"].Value;
					GameInformation.GuildPoition = N["loadCharacter"]["playerPosition"].AsInt;
					GameInformation.GuildBuff = N["loadCharacter"]["guildBuffID"].AsInt;
				}
				GameInformation.Accessory_UnlockInventory_Count = N["loadCharacter"]["Accessory"].AsInt;
				GameInformation.Costum_UnlockInventory_Count = N["loadCharacter"]["Costume"].AsInt;
				// The furthest stage reached, as the stage clear saves it (stageAvail).
				GameInformation.ChangeStageAvail = N["loadCharacter"]["stageAvail"].AsInt;
				// The tutorial step the server keeps (ClaimTutorialReward, DoneTutorial): the steps
				// before it are done; past the skill step the account tutorial is done too, as
				// TutorialRewardScreen has it.
				TestForTutorial.TutorialState = (eTutorialState)N["loadCharacter"]["tutorial"].AsInt;
				TestForTutorial.Instance.SetTutorialState();
				GameInformation.IsAccountTutorialDone = GameInformation.IsSkillTutorialDone;
				return null;
			}
			catch (System.Exception e)
			{
				return e;
			}
		}, false, true));
		// The running events (EventManager: the attendance event opens when the day's rewards close).
		yield return StartCoroutine(EventServerFunction.Load());
	}
}
