/*
 * Drives a team-battle lobby screen: on Show it fills the player's currency and rank labels, then
 * asks the server for four opponents and shows each one's name, level, rank, gender logo, attack,
 * defense and four companion icons with star grades. The parsed response lives in parallel arrays
 * indexed by opponent, plus flat companion arrays holding four entries per opponent in row order.
 * When a challenge button is pressed, the chosen row's displayed values and companion stats are
 * copied into the PVPDataHandler and PVPPetDataHandler singletons before the confirm panel opens.
 * So a challenge only works after FindTeamBattleOpponents has filled the arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;
using UnityEngine.UI;
using System;
using System.Linq;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class TeamBattleScreen : ActiveScreen {

    [Space(10)]
    [Header("PLAYER PROFILE")]
    [SerializeField]
    private Text classValueLabel;

    [SerializeField]
    private Text rankValueLabel;

    [SerializeField]
    private Text reputationValueLabel;

	/// <summary>
	/// Full query string built in Show from RandomPlayers_url and read only by GetPlayersInfo.
	/// </summary>
	private string Get_RandomPlayers;

    /// <summary>
    /// Shared hash field that is overwritten before each request: Show builds it from username and
    /// level, and FindTeamBattleOpponents rebuilds it from UserIDRandNumber and CharacterPlayer.
    /// </summary>
    public string codec;

	/// <summary>
	/// Base query endpoint. Show appends the getlevel, getname and codec parameters to it.
	/// </summary>
	private string RandomPlayers_url = "https://www.gamebackend.example/DatabasePhp/Random%20Player%20Pvp/Execute_Random_Player_TeamBattle.php?";

    [Space(10)]
    [Header("PLAYER CURRENCIES")]
    [SerializeField]
    private Text goldValueLabel;

    [SerializeField]
    private Text gemValueLabel;

    [SerializeField]
    private Text arenaPointsValueLabel;

    [SerializeField]
    private Sprite[] pvpLogo;

	/// <summary>
	/// One entry per opponent row in the inspector. Every loop that fills opponents runs over this
	/// count, so the server arrays must hold at least this many opponents.
	/// </summary>
	[SerializeField]
	private List<gradeRowData> enemyPetRow;

	/// <summary>
	/// Snapshot of the chosen opponent, filled only by OnChallengeButtonClick from the row's label
	/// texts.
	/// </summary>
	private string enemyName;
	private int enemyLevel;
	private int enemyRank;
	private List<Sprite> enemyPetIcons = new List<Sprite>();
	private List<int> enemyPetGradeCountList = new List<int>();
	private int enemyGender;
    
    /// <summary>
    /// Raw comma-split values from the PLAYERS and WEAPONS sections of the response. Entry i
    /// belongs to opponent row i.
    /// </summary>
    private string[] OPPONENT_NAME;
    private string[] OPPONENT_ID;
    private string[] OPPONENT_GENDER;
    private string[] OPPONENT_LEVEL;
    private string[] OPPONENT_REPOINTS;
    private string[] OPPONENT_BASE_STR;
    private string[] OPPONENT_BASE_VIT;
    private string[] OPPONENT_BASE_INT;
    private string[] OPPONENT_BASE_CRITDMG;
    private string[] HP_BONUS;
    private string[] MP_BONUS;
    private string[] PLUSDMG_BONUS;
    private string[] CRITDMG_BONUS;
    private string[] WEAPON_ATKMIN;
    private string[] WEAPON_ATKMAX;
    private string[] TOTAL_ARMOR_DEF;
    /// <summary>
    /// Flat companion columns from the COMPANIONS section. The code assumes four consecutive
    /// entries per opponent, so opponent n owns indices n*4 to n*4+3.
    /// </summary>
    private string[] COMPANION_CHARACTER_ID;
    private string[] COMPANION_NAME;
    private string[] COMPANION_ID;
    private string[] COMPANION_GRADE;
    private string[] COMPANION_ATKMIN;
    private string[] COMPANION_ATKMAX;
    private string[] COMPANION_HP;
    private string[] COMPANION_DEF;
    private string[] COMPANION_CRITRATE;
    private string[] COMPANION_LEVEL;
    private string[] COMPANION_TYPE;
    private string[] COMPANION_SKILL_COOLDOWN;
    private string[] COMPANION_SKILL_DMGMULTIPLIER;

    /// <summary>
    /// Stats derived in FindTeamBattleOpponents through GameFormulas. Each is indexed by opponent,
    /// like the string arrays.
    /// </summary>
    private int[] OPPONENT_STR;
    private int[] OPPONENT_ATKMIN;
    private int[] OPPONENT_ATKMAX;
    private float[] OPPONENT_BASE_DEF;
    private int[] OPPONENT_DEF;
    private int[] OPPONENT_VIT;
    private int[] OPPONENT_HP;
    private int[] OPPONENT_INT;
    private int[] OPPONENT_MP;
    private float[] OPPONENT_CRITDMG;
    private float[] OPPONENT_BONUS_DMG;

    /// <summary>
    /// Read once when the component is created, so a later change to timerLoadingScreen.key_val
    /// does not reach this field.
    /// </summary>
    public string getcode = timerLoadingScreen.key_val;

    #region Properties

	public string EnemyName {
		get { return enemyName; }
	}

	public int EnemyLevel {
		get { return enemyLevel; }
	}

	public int EnemyRank {
		get { return enemyRank; }
	}

	/// <summary>
	/// Returns the live list, so a caller sees it cleared and refilled on the next challenge.
	/// </summary>
	public List<Sprite> EnemyPetIcons {
		get { return enemyPetIcons; }
	}

	public List<int> EnemyPetGradeCountList {
		get { return enemyPetGradeCountList; }
	}

	public int EnemyGender {
		get { return enemyGender; }
	}

    #endregion

    #region Events

    public void OnGoldPlusButtonClick() {
    }

    public void OnGemPlusButtonClick() {
    }

    public void OnArenaPointsPlusButtonClick() {
    }

    public void OnMailButtonClick() {
    }

    public void OnSettingsButtonClick() {
        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("SettingsPanel");
    }

    public void OnBackButtonClick() {
        SoundManager.Instance.PlaySFX("ButtonTap");
        OnBack();
    }

    /// <summary>
    /// Fetches a new set of opponents and replaces every row's contents.
    /// </summary>
    public void OnRefreshButtonClick() {
		SoundManager.Instance.PlaySFX("ButtonTap");
        StartCoroutine(InitializeEnemies());
    }

	public void OnSetupTeamButtonClick() {
		UIScreenManager.Instance.Show("LoadingWindowPanel2");
		SoundManager.Instance.PlaySFX("ButtonTap");
		var lobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		lobbyHUD.For_PVP_Companion();
	}

	/// <summary>
	/// Opens the confirm panel for opponent row index, but only when exactly four or more PVP
	/// companion slots are EQUIPPED; otherwise it shows an error and changes nothing. Label texts
	/// are parsed back with int.Parse, so a non-numeric level or rank label throws here.
	/// </summary>
	public void OnChallengeButtonClick(int index) {

		int petCounter = 0;
		for (int i = 0; i < PetPVPEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
		{
			if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
			{
				petCounter++;
			}
		}

		if(petCounter < 4){
			SoundManager.Instance.PlaySFX("Restrict");
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			var dynamicMesssageError = (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen);
			dynamicMesssageError.InitializeMessage("Player must equip 4 Companions.");
		}else{
			SoundManager.Instance.PlaySFX("ButtonTap");
			enemyPetGradeCountList.Clear();
			enemyPetIcons.Clear();
			enemyName = enemyPetRow[index].enemyNameLabel.text;
			enemyLevel = int.Parse(enemyPetRow[index].enemyLevelLabel.text);
			enemyRank = int.Parse(enemyPetRow[index].enemyRankLabel.text);
			// FindTeamBattleOpponents clears this list and adds one value per refresh, so element
			// 0 is that opponent's gender.
			enemyGender = (enemyPetRow[index].enemyGenderValue)[0];
			enemyPetIcons.Add(enemyPetRow[index].enemyPetIconSpriteList[0].sprite);
			enemyPetIcons.Add(enemyPetRow[index].enemyPetIconSpriteList[1].sprite);
			enemyPetIcons.Add(enemyPetRow[index].enemyPetIconSpriteList[2].sprite);
			enemyPetIcons.Add(enemyPetRow[index].enemyPetIconSpriteList[3].sprite);

			// Counts lit stars per companion by walking children from index 5 downward until one
			// is inactive. Example: grade 3 lit children 5, 4 and 3, so child 2 breaks the loop
			// with count 3. If no star is lit, count stays 1.
			int count = 1;
			for (int j = 0; j < enemyPetRow[index].enemyPetGradeContainerList.Count; j++)  {
				for (int i = 0; i < enemyPetRow[index].enemyPetGradeContainerList [j].transform.childCount; i++) {
					if (enemyPetRow [index].enemyPetGradeContainerList [j].transform.GetChild (5 - i).gameObject.activeSelf) {
						count = i + 1;
					} else {
						break;
					}
				}
				enemyPetGradeCountList.Add (count);
				count = 1;
			}

			// Takes this opponent's four companion IDs. Example: index 2 reads COMPANION_ID[8] to
			// [11], and the loop stops early if the array is shorter.
			var opponents_ids = new List<int>();
			for (int i = index*4; i < COMPANION_ID.Length; i++) {
				if (i <= ((index*4) + 3)) {
					opponents_ids.Add(int.Parse(COMPANION_ID[i]));	
				} else {
					break;	
				}
			} 
			InitializePVPData (index, opponents_ids.ToArray());
			UIScreenManager.Instance.Show("TeamBattleConfirmPanel");
		}
	}
	
    /// <summary>
    /// Hides every star in every row so the next fill starts from zero stars.
    /// </summary>
    public void ResetAllPetGrade() {
		for (int i = 0; i < enemyPetRow.Count; i++) {
			for (int j = 0; j < enemyPetRow[i].enemyPetGradeContainerList.Count; j++) {
				for (int k = 0; k < enemyPetRow [i].enemyPetGradeContainerList [j].transform.childCount; k++) {
					enemyPetRow[i].enemyPetGradeContainerList[j].transform.GetChild(k).gameObject.SetActive(false);
				}
			}
		}
    }

    #endregion

    #region Public API

    /// <summary>
    /// Shows the loading panel, then waits for the fetch, which is what closes that panel again.
    /// </summary>
    public IEnumerator InitializeEnemies() {

		UIScreenManager.Instance.Show("LoadingWindowPanel2");
		yield return StartCoroutine(FindTeamBattleOpponents());

    }

    #endregion

    #region Class Implementations

    private void InitializePlayerCurrencies() {
        goldValueLabel.text = GameInformation.PlayerGold.ToString();
        gemValueLabel.text = GameInformation.PlayerGem.ToString();
        // Arena points are always shown as the fixed text "N/A".
        arenaPointsValueLabel.text = "N/A";
    }

    private void InitializePlayerRankingDetails() {
        classValueLabel.text = GameInformation.PlayerClassRank;
        rankValueLabel.text = GameInformation.PlayerRank;
        reputationValueLabel.text = GameInformation.PlayerReputationPoints;
    }

	/// <summary>
	/// Copies one opponent's stored stats into PVPDataHandler. The defense percentage is computed
	/// here from the stored defense and level. Then every companion row whose ID is in
	/// Opponent_Companion_ID is collected into PVPPetDataHandler, in response order rather than the
	/// order of the given IDs.
	/// </summary>
	private void InitializePVPData(int index, int[] Opponent_Companion_ID){

        PVPDataHandler.Instance.OpponentPlayerName = OPPONENT_NAME[index];
        PVPDataHandler.Instance.OpponentPlayerId = OPPONENT_ID[index];
        PVPDataHandler.Instance.OpponentPlayerMaxHp = OPPONENT_HP[index];
        PVPDataHandler.Instance.OpponentPlayerMaxMp = OPPONENT_MP[index];
        PVPDataHandler.Instance.OpponentPlayerGender = int.Parse(OPPONENT_GENDER[index]);
        PVPDataHandler.Instance.OpponentPlayerLevel = int.Parse(OPPONENT_LEVEL[index]);
        PVPDataHandler.Instance.OpponentPlayerReputationPoints = OPPONENT_REPOINTS[index];
        PVPDataHandler.Instance.OpponentPlayerAttackMin = OPPONENT_ATKMIN[index];
        PVPDataHandler.Instance.OpponentPlayerAttackMax = OPPONENT_ATKMAX[index];
        PVPDataHandler.Instance.OpponentPlayerDefense = OPPONENT_DEF[index];
        PVPDataHandler.Instance.OpponentPlayerDefPercentage = GameFormulas.Instance.PlayerDefPercentageSameOrLowerLevel(
            PVPDataHandler.Instance.OpponentPlayerDefense,
            PVPDataHandler.Instance.OpponentPlayerLevel, 0f);
        PVPDataHandler.Instance.OpponentPlayerAdditionalDamage = OPPONENT_BONUS_DMG[index];
        PVPDataHandler.Instance.OpponentPlayerCriticalDamage = OPPONENT_CRITDMG[index];

		// Fresh lists replace the old ones, so any reference taken earlier to the previous lists
		// keeps the previous opponent's data.
		PVPPetDataHandler.Instance.PetName = new List<string>();
		PVPPetDataHandler.Instance.PetGrade = new List<int>();
		PVPPetDataHandler.Instance.PetAtkMin = new List<int>();
		PVPPetDataHandler.Instance.PetAtkMax = new List<int>();
		PVPPetDataHandler.Instance.PetHp = new List<int>();
        PVPPetDataHandler.Instance.PetDef = new List<int>();
        PVPPetDataHandler.Instance.PetCritRate = new List<float>();
        PVPPetDataHandler.Instance.PetLevel = new List<int>();
        PVPPetDataHandler.Instance.PetType = new List<string>();
		PVPPetDataHandler.Instance.PetSkillTime = new List<float>();
		PVPPetDataHandler.Instance.PetSkillDamageMultiplier = new List<float>();

		for (int i = 0; i < COMPANION_CHARACTER_ID.Length; i++) {
			for (int j = 0; j < Opponent_Companion_ID.Length; j++) {
				if ((int.Parse (COMPANION_ID [i])) == Opponent_Companion_ID[j]) {
					PVPPetDataHandler.Instance.PetName.Add (COMPANION_NAME [i]);
					PVPPetDataHandler.Instance.PetGrade.Add (int.Parse (COMPANION_GRADE [i]));
					PVPPetDataHandler.Instance.PetAtkMin.Add (int.Parse (COMPANION_ATKMIN [i]));
					PVPPetDataHandler.Instance.PetAtkMax.Add (int.Parse (COMPANION_ATKMAX [i]));
					PVPPetDataHandler.Instance.PetHp.Add (int.Parse (COMPANION_HP [i]));
					PVPPetDataHandler.Instance.PetDef.Add (int.Parse (COMPANION_DEF [i]));
					PVPPetDataHandler.Instance.PetCritRate.Add (float.Parse (COMPANION_CRITRATE [i]));
					PVPPetDataHandler.Instance.PetLevel.Add (int.Parse (COMPANION_LEVEL [i]));
					PVPPetDataHandler.Instance.PetType.Add (COMPANION_TYPE [i]);
					PVPPetDataHandler.Instance.PetSkillTime.Add(float.Parse (COMPANION_SKILL_COOLDOWN [i]));
					PVPPetDataHandler.Instance.PetSkillDamageMultiplier.Add(float.Parse (COMPANION_SKILL_DMGMULTIPLIER [i]));
					// Stops after the first matching ID, so a companion row is added at most once
					// even if the ID appears twice in Opponent_Companion_ID.
					break;
				}
			}
		}
	}

    public override void Show() {
        base.Show();
		// Closes a loading panel left open, for example by OnSetupTeamButtonClick, before the
		// screen fills itself.
		LoadingWindowScreen loading = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen);
		if (loading != null) {
			loading.OnBack ();
		}
        InitializePlayerCurrencies();
        InitializePlayerRankingDetails();
		// Must be computed before the URL below. InitializeEnemies later overwrites codec, but the
		// URL string keeps this value.
		codec = GameInformation.Md5Sum(GameInformation.FinalUsername + GameInformation.PlayerLevel.ToString() + getcode);
		base.Show();
		// The username is URL-escaped so characters such as spaces or ampersands cannot break the
		// query string.
		Get_RandomPlayers = RandomPlayers_url + "getlevel=" + GameInformation.PlayerLevel.ToString() + "&getname=" + WWW.EscapeURL(GameInformation.FinalUsername) +"&codec="+ codec;
		StartCoroutine(InitializeEnemies());
    }

    public override void OnBack() {
        base.OnBack();
    }
    #endregion

	/// <summary>
	/// Alternative fill from a flat comma-separated reply with 13 fields per row: name, rank,
	/// "level-gender", attack, defense, four icon names and four grade words. The replies "0", "1"
	/// and "2" or a network error leave the rows as cleared by ResetAllPetGrade.
	/// </summary>
	public IEnumerator GetPlayersInfo() {

		ResetAllPetGrade ();
        WWW Invoke_PlayersInfo_post = new WWW(Get_RandomPlayers);
        yield return Invoke_PlayersInfo_post;
        if (Invoke_PlayersInfo_post.error != null) {
            yield break;
        } else {
            string[] list = Invoke_PlayersInfo_post.text.Split(',');

            if (Invoke_PlayersInfo_post.text == "1") {
                yield break;
            } else if (Invoke_PlayersInfo_post.text == "0") {
                yield break;
            }
            else if (Invoke_PlayersInfo_post.text == "2")
            {
                yield break;
            }
            	else {
				int counter = 0;
			for (int j = 0; j < enemyPetRow.Count; j++) {
				enemyPetRow[j].enemyNameLabel.text = list [counter];
				enemyPetRow[j].enemyRankLabel.text = list [1 + counter];
				// The third field packs level and gender as "level-gender". Example: "12-1" gives
				// level 12 and gender 1.
				enemyPetRow[j].enemyLevelLabel.text = list[2 + counter].Split('-')[0];

                if (list[2 + counter].Split('-')[1] == "0")
                {
					// Appends without clearing. OnChallengeButtonClick reads only element 0.
					enemyPetRow[j].enemyGenderValue.Add(int.Parse(list[2 + counter].Split('-')[1]));
					enemyPetRow[j].enemyLogo.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "0");
                    
                }
                else
                {
					enemyPetRow[j].enemyGenderValue.Add(int.Parse(list[2 + counter].Split('-')[1]));
					enemyPetRow[j].enemyLogo.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "1");
                }
				enemyPetRow[j].enemyAttackLabel.text = list [3 + counter];
				enemyPetRow[j].enemyDefenseLabel.text = list [4 + counter];

				enemyPetRow [j].enemyPetIconSpriteList [0].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion , list [5 + counter]);
				enemyPetRow [j].enemyPetIconSpriteList [1].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion , list [6 + counter]);
				enemyPetRow [j].enemyPetIconSpriteList [2].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion , list [7 + counter]);
				enemyPetRow [j].enemyPetIconSpriteList [3].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion , list [8 + counter]);


				int xx = 0;
				for (int w = 9 + counter; w < (9 + counter + 4); w++) {
					// Lights stars from child 5 downward. Example: "THREESTAR" converts to 3, so
					// children 5, 4 and 3 are activated.
					for (int i = 5; i > 5 - StarConversion (list [w]); i--) {
						enemyPetRow [j].enemyPetGradeContainerList [xx].transform.GetChild (i).gameObject.SetActive (true);
					}
					xx++;
				}

				// Advances to the next row's 13 fields. Row 1 starts at list[13], and its grade
				// words sit at list[22] to list[25].
				counter+=13;
			}

			}
        }
	}

	/// <summary>
	/// Maps grade words to star counts 1 to 6. Any unrecognised text, including empty text, counts
	/// as one star.
	/// </summary>
	private int StarConversion(string petNameGrade) {
		if (petNameGrade == "ONESTAR") {
			return 1;
		} else if (petNameGrade == "TWOSTAR") {
			return 2;
		} else if (petNameGrade == "THREESTAR") {
			return 3;
		} else if (petNameGrade == "FOURSTAR") {
			return 4;
		} else if (petNameGrade == "FIVESTAR") {
			return 5;
		} else if (petNameGrade == "SIXSTAR") {
			return 6;
		} else {
			return 1;
		}
	}

	#region TeamBattle FindOpponent
	/// <summary>
	/// Posts idnum, chargen and codec, then parses a reply of three '*'-separated sections:
	/// PLAYERS, WEAPONS and COMPANIONS. Each section holds '+'-separated fields, and each field is
	/// a comma list with one value per opponent or per companion. Stats are then derived and the
	/// rows filled. Any parse or index failure inside the try is caught and its stack trace shown.
	/// </summary>
	public IEnumerator FindTeamBattleOpponents() {
		
		string FindTeamBattle_url = "https://www.gamebackend.example/DatabasePhp/PVP_Opponent_Data/TeamBattle/FourOpponent_TeamBattle.php";

        codec = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + getcode);
        
        WWWForm FindTeamBattle_Form = new WWWForm();
		FindTeamBattle_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		FindTeamBattle_Form.AddField("chargen", GameInformation.CharacterPlayer);
		FindTeamBattle_Form.AddField("codec", codec);
		WWW Invoke_OpponentInfo_post = new WWW(FindTeamBattle_url, FindTeamBattle_Form); 
		yield return Invoke_OpponentInfo_post.Get;
		// On a transport error the loading panel is closed here, because the later close inside
		// the try is never reached.
		if (Invoke_OpponentInfo_post.error != null) {
			LoadingWindowScreen errorLoading = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen);
			if (errorLoading != null) {
				errorLoading.OnBack ();
			}
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			(UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen).InitializeMessage(Invoke_OpponentInfo_post.error);
			yield break;
		}
		try {
			// Closes the loading panel as soon as a reply arrives, whatever the parsed outcome.
			LoadingWindowScreen loading = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen);
			if (loading != null) {
				loading.OnBack ();
			}
			if (Invoke_OpponentInfo_post.text == "err") {
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				var dynamicMesssageError = (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen);
                dynamicMesssageError.InitializeMessage("Error Data Sync");
            yield break;
			} else {
				string[] data_db;
				string[] PLAYERS;
				string[] WEAPONS;
				string[] COMPANIONS;


				data_db = Invoke_OpponentInfo_post.text.Split('*');

				// Only the first three sections are read. A reply with fewer than three throws
				// IndexOutOfRangeException, which the catch below reports.
				PLAYERS = data_db [0].Split ('+');
				WEAPONS = data_db [1].Split ('+');
				COMPANIONS = data_db [2].Split ('+');


				// The trailing numbers give the field position inside the section. Positions not
				// listed, such as PLAYERS 8 and 9, are skipped.
				OPPONENT_NAME = new string[PLAYERS[0].Split(',').Length];
				OPPONENT_NAME = PLAYERS[0].Split(',');							//0

				// An empty first name is treated as "no opponents", and the screen keeps its
				// previous rows.
				if (string.IsNullOrEmpty(OPPONENT_NAME[0])) {
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					var dynamicMesssageError = (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen);
					dynamicMesssageError.InitializeMessage("No Available PvP Battle. Player with companion equipped in pvp is 3 only or less.");
					yield break;
				}

				OPPONENT_ID = new string[PLAYERS[1].Split(',').Length];
				OPPONENT_ID = PLAYERS[1].Split(',');							//1
				OPPONENT_GENDER = new string[PLAYERS[2].Split(',').Length];
				OPPONENT_GENDER = PLAYERS[2].Split(',');						//2

				OPPONENT_LEVEL = new string[PLAYERS[3].Split(',').Length];
				OPPONENT_LEVEL = PLAYERS[3].Split(',');							//3
				OPPONENT_REPOINTS = new string[PLAYERS[4].Split(',').Length];
				OPPONENT_REPOINTS = PLAYERS[4].Split(',');						//4

				OPPONENT_BASE_STR = new string[PLAYERS[5].Split(',').Length];
				OPPONENT_BASE_STR = PLAYERS[5].Split(',');						//5
				OPPONENT_BASE_VIT = new string[PLAYERS[6].Split(',').Length];
				OPPONENT_BASE_VIT = PLAYERS[6].Split(',');						//6
				OPPONENT_BASE_INT = new string[PLAYERS[7].Split(',').Length];
				OPPONENT_BASE_INT = PLAYERS[7].Split(',');						//7
				OPPONENT_BASE_CRITDMG = new string[PLAYERS[10].Split(',').Length];
				OPPONENT_BASE_CRITDMG = PLAYERS[10].Split(',');					//10

				
				HP_BONUS = new string[WEAPONS[0].Split(',').Length];
				HP_BONUS = WEAPONS[0].Split(',');								//0
				MP_BONUS = new string[WEAPONS[1].Split(',').Length];
				MP_BONUS = WEAPONS[1].Split(',');								//1

				PLUSDMG_BONUS = new string[WEAPONS[2].Split(',').Length];
				PLUSDMG_BONUS = WEAPONS[2].Split(',');							//2
				CRITDMG_BONUS = new string[WEAPONS[5].Split(',').Length];
				CRITDMG_BONUS = WEAPONS[5].Split(',');							//5

				WEAPON_ATKMIN = new string[WEAPONS[8].Split(',').Length];
				WEAPON_ATKMIN = WEAPONS[8].Split(',');							//8
				WEAPON_ATKMAX = new string[WEAPONS[9].Split(',').Length];
				WEAPON_ATKMAX = WEAPONS[9].Split(',');							//9

				TOTAL_ARMOR_DEF = new string[WEAPONS[10].Split(',').Length];
				TOTAL_ARMOR_DEF = WEAPONS[10].Split(',');						//10


				COMPANION_CHARACTER_ID = new string[COMPANIONS[0].Split(',').Length];
				COMPANION_CHARACTER_ID = COMPANIONS[0].Split(',');				//0
				COMPANION_NAME = new string[COMPANIONS[1].Split(',').Length];
				COMPANION_NAME = COMPANIONS[1].Split(',');						//1
				COMPANION_ID = new string[COMPANIONS[2].Split(',').Length];
				COMPANION_ID = COMPANIONS[2].Split(',');						//2
				COMPANION_GRADE = new string[COMPANIONS[3].Split(',').Length];
				COMPANION_GRADE = COMPANIONS[3].Split(',');						//3
				COMPANION_ATKMIN = new string[COMPANIONS[4].Split(',').Length];
				COMPANION_ATKMIN = COMPANIONS[4].Split(',');					//4
				COMPANION_ATKMAX = new string[COMPANIONS[5].Split(',').Length];
				COMPANION_ATKMAX = COMPANIONS[5].Split(',');					//5
				COMPANION_HP = new string[COMPANIONS[6].Split(',').Length];
				COMPANION_HP = COMPANIONS[6].Split(',');						//6
				COMPANION_DEF = new string[COMPANIONS[7].Split(',').Length];
				COMPANION_DEF = COMPANIONS[7].Split(',');						//7
				COMPANION_CRITRATE = new string[COMPANIONS[8].Split(',').Length];
				COMPANION_CRITRATE = COMPANIONS[8].Split(',');					//8
				COMPANION_LEVEL = new string[COMPANIONS[9].Split(',').Length];
				COMPANION_LEVEL = COMPANIONS[9].Split(',');						//9
				COMPANION_TYPE = new string[COMPANIONS[10].Split(',').Length];
				COMPANION_TYPE = COMPANIONS[10].Split(',');						//10
				COMPANION_SKILL_COOLDOWN = new string[COMPANIONS[13].Split(',').Length];
				COMPANION_SKILL_COOLDOWN = COMPANIONS[13].Split(',');			//13
				COMPANION_SKILL_DMGMULTIPLIER = new string[COMPANIONS[14].Split(',').Length];
				COMPANION_SKILL_DMGMULTIPLIER = COMPANIONS[14].Split(',');		//14


				//Opponent Stats Computation

				OPPONENT_STR = new int[OPPONENT_BASE_STR.Length];
				OPPONENT_ATKMIN = new int[OPPONENT_BASE_STR.Length];
				OPPONENT_ATKMAX = new int[OPPONENT_BASE_STR.Length];

				OPPONENT_BASE_DEF = new float[OPPONENT_BASE_STR.Length];
				OPPONENT_DEF = new int[OPPONENT_BASE_STR.Length];

				OPPONENT_VIT = new int[OPPONENT_BASE_STR.Length];
				OPPONENT_HP = new int[OPPONENT_BASE_STR.Length];

				OPPONENT_INT = new int[OPPONENT_BASE_STR.Length];
				OPPONENT_MP = new int[OPPONENT_BASE_STR.Length];

				OPPONENT_BONUS_DMG = new float[HP_BONUS.Length];
				OPPONENT_CRITDMG = new float[OPPONENT_BASE_CRITDMG.Length];

				// Fills each row from opponent i. If the server returned fewer opponents than
				// there are rows, indexing throws and the catch shows the error.
				for (int i = 0; i < enemyPetRow.Count; i++) {
					enemyPetRow [i].enemyNameLabel.text = OPPONENT_NAME [i];
					enemyPetRow [i].enemyRankLabel.text = OPPONENT_REPOINTS [i];
					enemyPetRow [i].enemyLevelLabel.text = OPPONENT_LEVEL [i];
					enemyPetRow [i].enemyGenderValue.Clear();
                    if (OPPONENT_GENDER[i] == "0")
                    {
						enemyPetRow [i].enemyGenderValue.Add(int.Parse(OPPONENT_GENDER [i]));
						enemyPetRow [i].enemyLogo.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "0");
                        
                    }
                    else
                    {
						enemyPetRow [i].enemyGenderValue.Add(int.Parse(OPPONENT_GENDER [i]));
						enemyPetRow [i].enemyLogo.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "1");

                    }

					// STR, VIT and INT are derived with a zero bonus. Attack bounds come from
					// level, derived STR and the weapon's min and max attack.
					OPPONENT_STR [i] = GameFormulas.Instance.PlayerStr(int.Parse(OPPONENT_BASE_STR [i]), 0);
					OPPONENT_ATKMIN [i] = GameFormulas.Instance.PlayerMinATK(int.Parse(OPPONENT_LEVEL [i]), OPPONENT_STR [i], int.Parse(WEAPON_ATKMIN [i]));
					OPPONENT_ATKMAX [i] = GameFormulas.Instance.PlayerMinATK(int.Parse(OPPONENT_LEVEL [i]), OPPONENT_STR [i], int.Parse(WEAPON_ATKMAX [i]));

					OPPONENT_BASE_DEF [i] = GameFormulas.Instance.PlayerBaseDefense(OPPONENT_STR [i], 0f);
					// Base defense is rounded to an int before being combined with total armor
					// defense.
					OPPONENT_DEF [i] = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt(OPPONENT_BASE_DEF [i]), int.Parse(TOTAL_ARMOR_DEF [i]));

					OPPONENT_VIT [i] = GameFormulas.Instance.PlayerVit(int.Parse(OPPONENT_BASE_VIT [i]), 0);
					OPPONENT_HP [i] = GameFormulas.Instance.PlayerHP(int.Parse(OPPONENT_LEVEL [i]), OPPONENT_VIT [i], float.Parse(HP_BONUS [i]));

					OPPONENT_INT [i] = GameFormulas.Instance.PlayerInt(int.Parse(OPPONENT_BASE_INT [i]), 0);
					OPPONENT_MP [i] = GameFormulas.Instance.PlayerMP(int.Parse(OPPONENT_LEVEL [i]), OPPONENT_INT [i], float.Parse(MP_BONUS [i]));

					OPPONENT_BONUS_DMG [i] = float.Parse(PLUSDMG_BONUS [i]);
					OPPONENT_CRITDMG [i] = GameFormulas.Instance.PlayerCritDamage(float.Parse(OPPONENT_BASE_CRITDMG [i]), float.Parse(CRITDMG_BONUS [i]));

					// The label shows one random roll in the attack range. Unity's integer
					// Random.Range excludes the maximum and returns the minimum when both are
					// equal.
					enemyPetRow [i].enemyAttackLabel.text = UnityEngine.Random.Range(OPPONENT_ATKMIN[i], OPPONENT_ATKMAX[i]).ToString();
					enemyPetRow [i].enemyDefenseLabel.text = OPPONENT_DEF[i].ToString();
				}

				ResetAllPetGrade ();
				// Walks the flat companion arrays in row order, so row i, slot j reads entry i*4+j
				// when each row has four slots. Example: row 1, slot 2 reads entry 6, matching the
				// slicing in OnChallengeButtonClick.
				int cId = 0;

				for (int i = 0; i < enemyPetRow.Count; i++) {
					for (int j = 0; j < enemyPetRow[i].enemyPetIconSpriteList.Count; j++) {
						enemyPetRow [i].enemyPetIconSpriteList [j].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion , COMPANION_NAME [cId]);
						// The grade arrives here as a number, not a word. Example: "4" lights
						// children 5, 4, 3 and 2.
						for (int k = 5; k > 5 - int.Parse (COMPANION_GRADE [cId]); k--) {
							enemyPetRow[i].enemyPetGradeContainerList[j].transform.GetChild(k).gameObject.SetActive(true);
						}
						cId++;
					}
				}
			}
		} catch (Exception ex) {
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			var dynamicMesssageError = (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen);
			dynamicMesssageError.InitializeMessage(ex.StackTrace);
		}
	}
	#endregion

    /// <summary>
    /// Inspector-serialised references for one opponent row. Each grade container needs at least
    /// six star children, because star indices go up to child 5, and there are four icon images
    /// matching the four grade containers.
    /// </summary>
    [Serializable]
    private struct gradeRowData
    {
		public Text enemyNameLabel;
		public Text enemyLevelLabel;
		public Text enemyRankLabel;
		public Text enemyAttackLabel;
		public Text enemyDefenseLabel;
		public Image enemyLogo;
		public List<Image> enemyPetGradeContainerList;
		public List<int> enemyGenderValue;
		public List<Image> enemyPetIconSpriteList;
    }
}
