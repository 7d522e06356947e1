/*
 * Fetches a PvP opponent from the game server and stores the result for a later scene. Three
 * coroutines handle the companion, team battle and one-versus-one quickmatch modes. Each one posts
 * the player's id, character number and a codec value, then waits for the response. It retries on
 * a transport error and shows an error panel when the body is "err". Otherwise it splits the
 * delimited text into opponent, equipment, skill and pet data, writes it into the PVPDataHandler
 * and PVPPetDataHandler singletons, and loads the "ForestBoss" scene. AIvsAI fills in only
 * equipment and skills for an opponent id already chosen, and it does not change scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// A MonoBehaviour reached through the static PVPlayer field; its coroutines take a separate
/// MonoBehaviour argument, which they use to start their own retries.
/// </summary>
public class PlayerVersusPlayer : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it stays null until an instance has woken; if several instances exist, the
	/// one that woke last is kept.
	/// </summary>
	public static PlayerVersusPlayer PVPlayer = null;

	//OPPONENT STARTING POINT
	//BEG PVP DATA
	public string opponentPlayerName;//opponent your name
	public int opponentPlayerHp;
	public int opponentPlayerMp;
	public string opponentWeaponName;
	public int opponentPlayerLevel;
	public int opponentAverageArmorLevel;
	public int opponentPlayerDefense;
	public float opponentPlayerDefPerc;
	public int opponentPlayerVit;
	public int opponentPlayerInt;
	public int opponentPlayerStr;
	public int opponentPlayerMinAtk;
	public int opponentPlayerMaxAtk;
	public string[] opponentSkillName;
	public float[] opponentSkillMultiplier;
	//END SKILL ARRAY
	public string opponentShirtName;
	public string opponentShortName;
	public string opponentGlovesName;
	public string opponentBootsName;
	public int opponentGender;
	public int opponentHighestArmorEquippedGrade;
	public int opponentHighestArmorRequiredLevel;
	//END PVP DATA
	//OPPONENT PET DATA
	[Space(5f)]
	[Header("PLAYER2 PEt Name")]
	[SerializeField]
	private List<string> opponentPetName;

	/// <summary>
	/// Each opponent pet list is private but marked SerializeField, so Unity serializes it and
	/// shows it in the Inspector; the Space and Header attributes only change the Inspector layout,
	/// not the data.
	/// </summary>
	[Space(5f)]
	[Header("PLAYER2 PET STAR/GRADE")]
	[SerializeField]
	private List<int> opponentPetGrade;

    [Space(5f)]
    [Header("PLAYER2 HP")]
    [SerializeField]
	private List<int> opponentPetHP;

    [Space(5f)]
    [Header("PLAYER2 MIN ATK")]
    [SerializeField]
	private List<int> opponentPetMinAtk;

	[Space(5f)]
	[Header("PLAYER2 MAX ATK")]
	[SerializeField]
	private List<int> opponentPetMaxAtk;

	[Space(5f)]
	[Header("PLAYER2 LEVEL")]
	[SerializeField]
	private List<int> opponentPetLevel;

	[Space(5f)]
	[Header("PLAYER2 DEFENSE")]
	[SerializeField]
	private List<int> opponentPetDEF;

	//OPPONENT PET GETTERS AND SETTERS FOR ARRAY LIST
	public List<string> OpponentPetName{
		// Each getter hands back the stored List object itself, so a caller that adds to or clears
		// the returned list changes this component's field directly.
		get{return opponentPetName;}
		set{opponentPetName = value;}
	}

	public List<int> OpponentPetGrade{
		get{return opponentPetGrade;}
		set{opponentPetGrade = value;}
	}

	public List<int> OpponentPetHP{
		get{return opponentPetHP;}
		set{opponentPetHP = value;}
	}

	public List<int> OpponentPetMinAtk{
		get{return opponentPetMinAtk;}
		set{opponentPetMinAtk = value;}
	}

	public List<int> OpponentPetMaxAtk{
		get{return opponentPetMaxAtk;}
		set{opponentPetMaxAtk = value;}
	}

	public List<int> OpponentPetLevel{
		get{return opponentPetLevel;}
		set{opponentPetLevel = value;}
	}

	public List<int> OpponentPetDEF{
		get{return opponentPetDEF;}
		set{opponentPetDEF = value;}
	}

	void Awake()
	{
		// Plain assignment with no duplicate check, so a second instance silently replaces the
		// first as the static reference.
		PVPlayer = this;
	}

	/*-----------COMPANION 1V1 METHODS BEGIN-----------*/
	public IEnumerator CompanionVsCompanion_Quickmatch(MonoBehaviour monobeh)
	{
		string Quickmatch_url = "https://www.gameserver.example/DatabasePhp/PVP_Opponent_Data/CompanionVsCompanion/Quickmatch_CompanionVsCompanion.php";
		// The codec field is the result of GameInformation.Md5Sum over the user id, the character
		// number as text and timerLoadingScreen.key_val, joined in that order; changing the order
		// or the inputs changes the value the server receives.
		string codec = GameInformation.Md5Sum(System.String.Concat(GameInformation.UserIDRandNumber,GameInformation.CharacterPlayer.ToString(),timerLoadingScreen.key_val));

		// All three quickmatch requests send the same three fields, idnum, chargen and codec, and
		// differ only in the endpoint they post to.
		WWWForm Quickmatch_Form = new WWWForm();
		Quickmatch_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		Quickmatch_Form.AddField("chargen", GameInformation.CharacterPlayer);
		Quickmatch_Form.AddField("codec", codec);

		// WWW and WWWForm here are the SendLog types named by the using aliases at the top, not
		// Unity's own classes, so their behaviour comes from SendLog.
		WWW Invoke_Quickmatch_post = new WWW(Quickmatch_url, Quickmatch_Form);
		yield return Invoke_Quickmatch_post.Get;

		//CHECK IF CONNECTION DROPPED
		if (Invoke_Quickmatch_post.error != null) {
			// On a transport error the counter is raised and a fresh copy of this coroutine is
			// started on monobeh and awaited, so the retry repeats with no limit for as long as
			// the request keeps failing.
			GameInformation.DC_Counter++;
			yield return monobeh.StartCoroutine(CompanionVsCompanion_Quickmatch(monobeh));
		}
		//CHECK IF CB
		else if (Invoke_Quickmatch_post.text == "err") {			
			// A body of exactly "err" closes the second loading window, if it is open, before the
			// error panel appears, so the two panels are not left stacked.
			LoadingWindowScreen LoadingWindow2Screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if(LoadingWindow2Screen != null){
				LoadingWindow2Screen.OnBack();
			}

			// The panel is shown first and then fetched back with GetActiveScreen;
			// InitializeMessage relies on Show having made it the active screen under that same
			// name.
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen errorShow = ((UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel")) as DynamicErrorScreen);
			errorShow.InitializeMessage("Error Data Sync"); 
		}

		else 
		{
			// Sections are split on '*': section 0 holds the opponent's name, id, gender, level
			// and reputation separated by commas, and section 1 holds the pet block. For example
			// "Ann,42,1,30,500*..." gives name "Ann", id "42", gender 1 and level 30.
			string[] data = Invoke_Quickmatch_post.text.Split('*');

			//PLAYER DATA AND PET DATA
			string[] playerDataArr = data[0].Split(',');
			// The pet block is split on '+' into columns, and each column lists one value per pet
			// separated by commas. For example, if column 0 is "Wolf,Cat" and column 2 is "3,1",
			// the two pets get grades 3 and 1.
			string[] petDataArr = data[1].Split('+');
			string[] petNameArr = petDataArr[0].Split(',');
			string[] petGradeArr = petDataArr[2].Split(',');
			string[] petMinAtkArr = petDataArr[3].Split(',');
			string[] petMaxAtkArr = petDataArr[4].Split(',');
			string[] petHpArr = petDataArr[5].Split(',');
			string[] petDefArr = petDataArr[6].Split(',');
			string[] petCriticalArr = petDataArr[7].Split(',');
			string[] petLevelArr = petDataArr[8].Split(',');
			string[] petTypeArr = petDataArr[9].Split(',');
			// Skill time comes from column 12 of the pet block, so the block must have at least
			// thirteen '+'-separated columns or this indexing throws.
			string[] petSkillTimeArr = petDataArr[12].Split(',');

			// Reputation is stored as the raw string, while gender and level go through int.Parse,
			// which throws on text that is not a number.
			PVPDataHandler.Instance.OpponentPlayerName = playerDataArr[0];
			PVPDataHandler.Instance.OpponentPlayerId = playerDataArr[1];
			PVPDataHandler.Instance.OpponentPlayerGender = int.Parse(playerDataArr[2]); 
			PVPDataHandler.Instance.OpponentPlayerLevel = int.Parse(playerDataArr[3]);
			PVPDataHandler.Instance.OpponentPlayerReputationPoints = playerDataArr[4];

			// All eleven pet lists are replaced with new empty lists before filling, so pets from
			// an earlier opponent do not carry over into this match.
			PVPPetDataHandler.Instance.PetName = new List<string>();
			PVPPetDataHandler.Instance.PetGrade =new List<int>();
			PVPPetDataHandler.Instance.PetAtkMin = new List<int>();
			PVPPetDataHandler.Instance.PetAtkMax = new List<int>();
			PVPPetDataHandler.Instance.PetHp = new List<int>();
			PVPPetDataHandler.Instance.PetDef = new List<int>();
			PVPPetDataHandler.Instance.PetCritRate = new List<float>();
			PVPPetDataHandler.Instance.PetLevel = new List<int>();
			PVPPetDataHandler.Instance.PetType = new List<string>();
			PVPPetDataHandler.Instance.PetSkillTime = new List<float>();
			PVPPetDataHandler.Instance.PetSkillDamageMultiplier = new List<float>();
			// The pet count is the number of comma-separated names; every other column must have
			// at least that many entries, or the loop throws an index error partway and leaves the
			// lists partly filled.
			for(int x = 0; x < petDataArr[0].Split(',').Length;x++)
			{
                PVPPetDataHandler.Instance.PetName.Add(petNameArr[x]);
				PVPPetDataHandler.Instance.PetGrade.Add(int.Parse(petGradeArr[x]));
				PVPPetDataHandler.Instance.PetAtkMin.Add(int.Parse(petMinAtkArr[x]));
				PVPPetDataHandler.Instance.PetAtkMax.Add(int.Parse(petMaxAtkArr[x]));
				PVPPetDataHandler.Instance.PetHp.Add(int.Parse(petHpArr[x]));
				PVPPetDataHandler.Instance.PetDef.Add(int.Parse(petDefArr[x]));
				// float.Parse uses the invariant culture, so the server's decimal format is read
				// the same way on every device.
				PVPPetDataHandler.Instance.PetCritRate.Add(float.Parse(petCriticalArr[x], System.Globalization.CultureInfo.InvariantCulture));
				PVPPetDataHandler.Instance.PetLevel.Add(int.Parse(petLevelArr[x]));
				PVPPetDataHandler.Instance.PetType.Add(petTypeArr[x]);
				PVPPetDataHandler.Instance.PetSkillTime.Add(float.Parse(petSkillTimeArr[x], System.Globalization.CultureInfo.InvariantCulture));
			}

            // The scene is loaded only after every handler field has been set; an exception from
            // any parse above ends the coroutine before this line runs, so no scene change
            // happens.
            Application.LoadLevel("ForestBoss");
		}
	}
	/*-----------COMPANION 1V1 METHODS END-----------*/

	/*-----------TEAM BATTLE METHODS BEGIN-----------*/
	public IEnumerator TeamBattle_Quickmatch(MonoBehaviour monobeh)
	{
		string Quickmatch_url = "https://www.gameserver.example/DatabasePhp/PVP_Opponent_Data/TeamBattle/Quickmatch_TeamBattle.php";
		// The request setup, error retry and "err" handling match the companion quickmatch; only
		// the endpoint and the response layout differ.
		string codec = GameInformation.Md5Sum(System.String.Concat(GameInformation.UserIDRandNumber,GameInformation.CharacterPlayer.ToString(),timerLoadingScreen.key_val));

		WWWForm Quickmatch_Form = new WWWForm();
		Quickmatch_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		Quickmatch_Form.AddField("chargen", GameInformation.CharacterPlayer);
		Quickmatch_Form.AddField("codec", codec);

		WWW Invoke_Quickmatch_post = new WWW(Quickmatch_url, Quickmatch_Form);
		yield return Invoke_Quickmatch_post.Get;

		//CHECK IF CONNECTION DROPPED
		if (Invoke_Quickmatch_post.error != null) {
			GameInformation.DC_Counter++;
			// As in the companion mode, a failed request starts and awaits a fresh copy of this
			// coroutine, with the counter raised once for each failure.
			yield return monobeh.StartCoroutine(TeamBattle_Quickmatch(monobeh));
		}
		//CHECK IF CB
		else if (Invoke_Quickmatch_post.text == "err") {			
			LoadingWindowScreen LoadingWindow2Screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if(LoadingWindow2Screen != null){
				LoadingWindow2Screen.OnBack();
			}

			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen errorShow = ((UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel")) as DynamicErrorScreen);
			errorShow.InitializeMessage("Error Data Sync"); 
		}

		else 
		{
			// The response has seven '*' sections: 0 flags, 1 opponent identity, 2 and 3 two stat
			// lists, 4 the pet block, 5 equipment and 6 skills. Sections 4 to 6 are split further
			// on '+'.
			string[] data = Invoke_Quickmatch_post.text.Split('*');

			///PLAYER DATA AND PET DATA
			string[] msgArr = data[0].Split(',');
			string[] playerDataArr = data[1].Split(',');
			string[] playerStatDataArr = data[2].Split(',');
			string[] playerStatData2Arr = data[3].Split(',');
			string[] petDataArr = data[4].Split('+');
			string[] playerEquipDataArr = data[5].Split('+');
			string[] playerSkillDataArr = data[6].Split('+');

			string[] petNameArr = petDataArr[0].Split(',');
			string[] petGradeArr = petDataArr[2].Split(',');
			string[] petMinAtkArr = petDataArr[3].Split(',');
			string[] petMaxAtkArr = petDataArr[4].Split(',');
			string[] petHpArr = petDataArr[5].Split(',');
			string[] petDefArr = petDataArr[6].Split(',');
			string[] petCriticalArr = petDataArr[7].Split(',');
			string[] petLevelArr = petDataArr[8].Split(',');
			string[] petTypeArr = petDataArr[9].Split(',');
			string[] petSkillTimeArr = petDataArr[12].Split(',');

			string[] playerEquipmentName = playerEquipDataArr[0].Split(',');
			string[] playerEquipmentItemName = playerEquipDataArr[1].Split(',');

			// In the skill section, column 2 holds the cooldowns and column 3 holds the mana
			// costs, so the two reads below swap order compared with how the variables are
			// declared.
			string[] playerSkillNameArr = playerSkillDataArr[0].Split(',');
			string[] playerSkillDmgMultArr = playerSkillDataArr[1].Split(',');
			string[] playerSkillMpCostArr = playerSkillDataArr[3].Split(',');
			string[] playerSkillMpCooldownArr = playerSkillDataArr[2].Split(',');
			string[] playerSkillLastDmgMultArr = playerSkillDataArr[4].Split(',');

			PVPDataHandler.Instance.OpponentPlayerName = playerDataArr[0];
			PVPDataHandler.Instance.OpponentPlayerId = playerDataArr[1];
			PVPDataHandler.Instance.OpponentPlayerGender = int.Parse(playerDataArr[2]); 
			PVPDataHandler.Instance.OpponentPlayerLevel = int.Parse(playerDataArr[3]);
			PVPDataHandler.Instance.OpponentPlayerReputationPoints = playerDataArr[4];

			//PLAYER0 STAT AND CRIT DAMAGE/RATE
			int opponentPlayerStr = int.Parse(playerStatDataArr[0]);
            int opponentPlayerVit = int.Parse(playerStatDataArr[1]);
            int opponentPlayerInt = int.Parse(playerStatDataArr[2]);
			float opponentPlayerCritDamage = float.Parse(playerStatDataArr[5]);
            float opponentPlayerAdditionalPerc = float.Parse(playerStatData2Arr[0]);
            float opponentPlayerMpBonus = float.Parse(playerStatData2Arr[1]);
			float opponentPlayerAddDmg = float.Parse(playerStatData2Arr[2]);
			float opponentPlayerReductionPercentage = float.Parse(playerStatData2Arr[5]);
			int opponentPlayerMinAttack = int.Parse(playerStatData2Arr[8]);
			int opponentPlayerMaxAttack = int.Parse(playerStatData2Arr[9]);
			int opponentPlayerDefense = int.Parse(playerStatData2Arr[10]);

			//DEFAULT VALUE
			PVPDataHandler.Instance.OpponentWeaponName = "Training Sword";
			PVPDataHandler.Instance.OpponentShirtName = "BasicShirt";
			PVPDataHandler.Instance.OpponentShortName = "BasicShort";
			PVPDataHandler.Instance.OpponentGlovesName = "BasicGloves";
			PVPDataHandler.Instance.OpponentBootsName = "BasicBoots";
			//PLAYER0 EQUIPMENT DATA
			if(msgArr[0] == "1")
			{
				// Slot names are matched by index against the item names. An unknown slot label is
				// ignored, and if a slot appears twice, the later item wins.
				for(int x = 0; x < playerEquipmentName.Length;x++)
				{
					if(playerEquipmentName[x] == "WEAPON"){
						PVPDataHandler.Instance.OpponentWeaponName = playerEquipmentItemName[x];
					}
					else if(playerEquipmentName[x] == "SHIRT"){
						PVPDataHandler.Instance.OpponentShirtName = playerEquipmentItemName[x];
					}
					else if(playerEquipmentName[x] == "PANTS"){
						PVPDataHandler.Instance.OpponentShortName = playerEquipmentItemName[x];
					}
					else if(playerEquipmentName[x] == "GAUNTLET"){
						PVPDataHandler.Instance.OpponentGlovesName = playerEquipmentItemName[x];
					}
					else if(playerEquipmentName[x] == "SHOES"){
						PVPDataHandler.Instance.OpponentBootsName = playerEquipmentItemName[x];
					}
				}
			}
			//PLAYER0 SKILL DATA
			if(msgArr[1] == "1")
			{
				// Each skill array is sized from its own column but filled up to the count of
				// names. Every column must therefore have at least as many entries as there are
				// names.
				PVPDataHandler.Instance.PlayerSkillName = new string[playerSkillNameArr.Length];
				PVPDataHandler.Instance.PlayerSkillDamageMultiplier = new float[playerSkillDmgMultArr.Length];
				PVPDataHandler.Instance.PlayerSkillManaCost = new int[playerSkillMpCostArr.Length];
				PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown = new float[playerSkillMpCooldownArr.Length];
				PVPDataHandler.Instance.PlayerSkillLastDamageMultiplier = new float[playerSkillLastDmgMultArr.Length];

				for(int x = 0; x < playerSkillNameArr.Length;x++)
				{
					PVPDataHandler.Instance.PlayerSkillName[x] = playerSkillNameArr[x];
					PVPDataHandler.Instance.PlayerSkillDamageMultiplier[x] = float.Parse(playerSkillDmgMultArr[x]);
					PVPDataHandler.Instance.PlayerSkillManaCost[x] = int.Parse(playerSkillMpCostArr[x]);
					PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown[x] = float.Parse(playerSkillMpCooldownArr[x]);
					// An empty last-damage entry is skipped, so that element keeps the float
					// array's default of 0.
					if(!string.IsNullOrEmpty(playerSkillLastDmgMultArr[x]))
						PVPDataHandler.Instance.PlayerSkillLastDamageMultiplier[x] = float.Parse(playerSkillLastDmgMultArr[x]);
				}
			}

			//PET STUFF
			PVPPetDataHandler.Instance.PetName = new List<string>();
			PVPPetDataHandler.Instance.PetGrade =new List<int>();
			PVPPetDataHandler.Instance.PetAtkMin = new List<int>();
			PVPPetDataHandler.Instance.PetAtkMax = new List<int>();
			PVPPetDataHandler.Instance.PetHp = new List<int>();
			PVPPetDataHandler.Instance.PetDef = new List<int>();
			PVPPetDataHandler.Instance.PetCritRate = new List<float>();
			PVPPetDataHandler.Instance.PetLevel = new List<int>();
			PVPPetDataHandler.Instance.PetType = new List<string>();
			PVPPetDataHandler.Instance.PetSkillTime = new List<float>();
			PVPPetDataHandler.Instance.PetSkillDamageMultiplier = new List<float>();
			// This pet loop has the same layout and count rule as the companion mode. Its float
			// parses have no culture argument, so they follow the device's current culture.
			for(int x = 0; x < petDataArr[0].Split(',').Length;x++)
			{
                PVPPetDataHandler.Instance.PetName.Add(petNameArr[x]);
				PVPPetDataHandler.Instance.PetGrade.Add(int.Parse(petGradeArr[x]));
				PVPPetDataHandler.Instance.PetAtkMin.Add(int.Parse(petMinAtkArr[x]));
				PVPPetDataHandler.Instance.PetAtkMax.Add(int.Parse(petMaxAtkArr[x]));
				PVPPetDataHandler.Instance.PetHp.Add(int.Parse(petHpArr[x]));
				PVPPetDataHandler.Instance.PetDef.Add(int.Parse(petDefArr[x]));
				PVPPetDataHandler.Instance.PetCritRate.Add(float.Parse(petCriticalArr[x]));
				PVPPetDataHandler.Instance.PetLevel.Add(int.Parse(petLevelArr[x]));
				PVPPetDataHandler.Instance.PetType.Add(petTypeArr[x]);
				PVPPetDataHandler.Instance.PetSkillTime.Add(float.Parse(petSkillTimeArr[x]));
			}

			// Raw vit, int and str are each passed to GameFormulas with a bonus of 0, and the
			// results feed the HP, MP and attack formulas below.
			int player0VIT = GameFormulas.Instance.PlayerVit(opponentPlayerVit, 0);	
			int player0INT = GameFormulas.Instance.PlayerInt(opponentPlayerInt, 0);
			int player0STR = GameFormulas.Instance.PlayerStr(opponentPlayerStr, 0);
			// Base defense is built from the adjusted str value returned by PlayerStr, not from
			// the raw value sent by the server.
			float player0BaseDef = GameFormulas.Instance.PlayerBaseDefense(player0STR, 0.0f);

			//PLAYER0 RARE STAT BONUS
			PVPDataHandler.Instance.OpponentPlayerMaxHp = GameFormulas.Instance.PlayerHP(PVPDataHandler.Instance.OpponentPlayerLevel, player0VIT, opponentPlayerAdditionalPerc);
			PVPDataHandler.Instance.OpponentPlayerMaxMp = GameFormulas.Instance.PlayerMP(PVPDataHandler.Instance.OpponentPlayerLevel, player0INT, opponentPlayerMpBonus);
			PVPDataHandler.Instance.OpponentPlayerAttackMin = GameFormulas.Instance.PlayerMinATK(PVPDataHandler.Instance.OpponentPlayerLevel, player0STR, opponentPlayerMinAttack);	
			PVPDataHandler.Instance.OpponentPlayerAttackMax = GameFormulas.Instance.PlayerMaxATK(PVPDataHandler.Instance.OpponentPlayerLevel, player0STR, opponentPlayerMaxAttack);
			// Mathf.RoundToInt rounds halves to the nearest even number, so a base defense of 12.5
			// becomes 12 and 13.5 becomes 14 before it is added to the server's defense value.
			PVPDataHandler.Instance.OpponentPlayerDefense = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt(player0BaseDef), opponentPlayerDefense);
			// The defense percentage reads the OpponentPlayerDefense stored just above, so the two
			// assignments must stay in this order.
			PVPDataHandler.Instance.OpponentPlayerDefPercentage = GameFormulas.Instance.PlayerDefPercentageSameOrLowerLevel(PVPDataHandler.Instance.OpponentPlayerDefense, PVPDataHandler.Instance.OpponentPlayerLevel, 0.0f);
			PVPDataHandler.Instance.OpponentPlayerAdditionalDamage = opponentPlayerAddDmg;
			PVPDataHandler.Instance.OpponentPlayerCriticalDamage = GameFormulas.Instance.PlayerCritDamage(opponentPlayerCritDamage, opponentPlayerReductionPercentage);

            // The scene is reached only after the identity, equipment, skill, pet and stat data
            // have all been written.
            Application.LoadLevel("ForestBoss");
		}
	}
	/*-----------TEAM BATTLE METHODS END-----------*/

	/*-----------AI METHODS BEGIN-----------*/
	public IEnumerator AIvsAI(string opponentID, int opponentGen, MonoBehaviour monoBeh)
	{		
		string Opponent_SkillsAndEquipment_url = "https://www.gameserver.example/DatabasePhp/PVP_Opponent_Data/OneVsOne/Opponent_SkillsAndEquip.php";
		// The codec uses the same inputs as the quickmatch requests; the form also carries the
		// chosen opponent's id and opponentgen.
		string codec = GameInformation.Md5Sum(System.String.Concat(GameInformation.UserIDRandNumber,GameInformation.CharacterPlayer.ToString(),timerLoadingScreen.key_val));

		// Unlike the quickmatch coroutines, this request names a specific opponent, so it fetches
		// only that opponent's equipment and skills, not their identity or pets.
		WWWForm Opponent_SkillsAndEquipment_Form = new WWWForm();
		Opponent_SkillsAndEquipment_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		Opponent_SkillsAndEquipment_Form.AddField("chargen", GameInformation.CharacterPlayer);
		Opponent_SkillsAndEquipment_Form.AddField("opponentid", opponentID);
		Opponent_SkillsAndEquipment_Form.AddField("opponentgen", opponentGen);
		Opponent_SkillsAndEquipment_Form.AddField("codec", codec);

		WWW Invoke_OpponentSkillsAndEquipment_post = new WWW(Opponent_SkillsAndEquipment_url, Opponent_SkillsAndEquipment_Form);
		yield return Invoke_OpponentSkillsAndEquipment_post.Get;

		if(Invoke_OpponentSkillsAndEquipment_post.error != null){
			// On error it retries with the same arguments and waits, but unlike the quickmatch
			// methods it does not raise DC_Counter, and it has no "err" branch.
			yield return monoBeh.StartCoroutine(AIvsAI(opponentID, opponentGen, monoBeh));
		}
		else
		{
			// This response is split on '+' rather than '*': section 0 holds the two flags,
			// section 1 the equipment and section 2 the skills, and the latter two are split
			// further on ':'.
			string[] data = Invoke_OpponentSkillsAndEquipment_post.text.Split ('+');
			string[] msgArr = data[0].Split(',');
						
			// Gear defaults are written and OpponentHasSkills is cleared before the flags are
			// checked, so an opponent with neither flag set ends with basic gear and no skills.
			PVPDataHandler.Instance.OpponentWeaponName = "Training Sword";
			PVPDataHandler.Instance.OpponentShirtName = "BasicShirt";
			PVPDataHandler.Instance.OpponentShortName = "BasicShort";
			PVPDataHandler.Instance.OpponentGlovesName = "BasicGloves";
			PVPDataHandler.Instance.OpponentBootsName = "BasicBoots";
			PVPDataHandler.Instance.OpponentHasSkills = false;
			
			if(msgArr[0] == "1")
			{
				// Equipment is two ':'-separated lists, slot labels then item names. For example
				// "WEAPON,SHOES:Axe,Sandals" sets the weapon to Axe and the boots to Sandals.
				string[] equipDataArr = data[1].Split(':');
				string[] equipNameArr = equipDataArr[0].Split(',');
				string[] equipItemNameArr = equipDataArr[1].Split(',');
				
						
				for(int x = 0; x < equipNameArr.Length;x++)
				{
					if(equipNameArr[x] == "WEAPON"){
						PVPDataHandler.Instance.OpponentWeaponName = equipItemNameArr[x];
					}
					else if(equipNameArr[x] == "SHIRT"){
						PVPDataHandler.Instance.OpponentShirtName = equipItemNameArr[x];
					}
					else if(equipNameArr[x] == "PANTS"){
						PVPDataHandler.Instance.OpponentShortName = equipItemNameArr[x];
					}
					else if(equipNameArr[x] == "GAUNTLET"){
						PVPDataHandler.Instance.OpponentGlovesName = equipItemNameArr[x];
					}
					else if(equipNameArr[x] == "SHOES"){
						PVPDataHandler.Instance.OpponentBootsName = equipItemNameArr[x];
					}
				}
			}
			
			if(msgArr[1] == "1")
			{				
				string[] skillDataArr = data[2].Split(':');
				
				string[] SkillNameArr = skillDataArr[0].Split(','); 
				// The subtractions give indexes 1, 3, 2 and 4. The mana cost therefore comes from
				// column 3 and the cooldown from column 2, matching the team battle layout.
				string[] SkillDmgMultArr = skillDataArr[2-1].Split(',');
				string[] SkillMpCostArr = skillDataArr[4-1].Split(',');
				string[] SkillMpCooldownArr = skillDataArr[3-1].Split(',');
				string[] SkillLastDamageMultiArr = skillDataArr[5-1].Split(',');
								
				PVPDataHandler.Instance.PlayerSkillName = new string[SkillNameArr.Length];
				PVPDataHandler.Instance.PlayerSkillDamageMultiplier = new float[SkillDmgMultArr.Length];
				PVPDataHandler.Instance.PlayerSkillManaCost = new int[SkillMpCostArr.Length];
				PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown = new float[SkillMpCooldownArr.Length];
				PVPDataHandler.Instance.PlayerSkillLastDamageMultiplier = new float[SkillLastDamageMultiArr.Length];

				for(int x = 0; x < SkillNameArr.Length;x++)
				{
					PVPDataHandler.Instance.PlayerSkillName[x] = SkillNameArr[x];
					PVPDataHandler.Instance.PlayerSkillDamageMultiplier[x] = float.Parse(SkillDmgMultArr[x]);
					PVPDataHandler.Instance.PlayerSkillManaCost[x] = int.Parse(SkillMpCostArr[x]);
					PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown[x] = float.Parse(SkillMpCooldownArr[x]);
					if(!string.IsNullOrEmpty(SkillLastDamageMultiArr[x]))
						PVPDataHandler.Instance.PlayerSkillLastDamageMultiplier[x] = float.Parse(SkillLastDamageMultiArr[x]);
				}
				
				// The flag is set only after the loop finishes, so an exception while parsing
				// leaves it false even though some skill arrays may already be replaced.
				PVPDataHandler.Instance.OpponentHasSkills = true;
			}
		}
	}

	public IEnumerator AIvsAI_Quickmatch(MonoBehaviour monoBeh)
	{
		// DC_ctr counts the one-second waits in the polling loop below and is local to this call.
		int DC_ctr = 0;
		string Quickmatch_url = "https://www.gameserver.example/DatabasePhp/PVP_Opponent_Data/OneVsOne/Quickmatch_1v1.php";
		string codec = GameInformation.Md5Sum(System.String.Concat(GameInformation.UserIDRandNumber,GameInformation.CharacterPlayer.ToString(),timerLoadingScreen.key_val));

		WWWForm Quickmatch_Form = new WWWForm();
		Quickmatch_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		Quickmatch_Form.AddField("chargen", GameInformation.CharacterPlayer);
		Quickmatch_Form.AddField("codec", codec);

		WWW Invoke_Quickmatch_post = new WWW(Quickmatch_url, Quickmatch_Form);

		// The request is polled once a second until isDone is true, and then its Get value is
		// yielded before error and text are read.
		while(!Invoke_Quickmatch_post.isDone){
			yield return new WaitForSeconds(1);
			DC_ctr++;
		}
		//CHECK IF CONNECTION DROPPED
		yield return Invoke_Quickmatch_post.Get;
		if (Invoke_Quickmatch_post.error != null) {
			GameInformation.DC_Counter++;
			// As in the other quickmatch modes, a failure raises the counter and awaits a
			// recursive restart, with no retry limit.
			yield return monoBeh.StartCoroutine(AIvsAI_Quickmatch(monoBeh));
		}
		//CHECK IF CB
		else if (Invoke_Quickmatch_post.text == "err") {
			LoadingWindowScreen LoadingWindow2Screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if(LoadingWindow2Screen != null){
				LoadingWindow2Screen.OnBack();
			}

			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen errorShow = ((UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel")) as DynamicErrorScreen);
			errorShow.InitializeMessage("Error Data Sync");
		}
		else 
		{
			// The response has four '*' sections: flags, opponent stats, equipment as
			// "slots:items", and skills as ':'-separated columns.
			string[] data = Invoke_Quickmatch_post.text.Split('*');

			string[] msgArr = data[0].Split(',');
			string[] playerDataArr = data[1].Split(',');
			string[] equipDataArr = data[2].Split(':');
			string[] skillDataArr = data[3].Split(':');
			string[] equipNameArr = equipDataArr[0].Split(',');
			string[] equipItemNameArr = equipDataArr[1].Split(',');

			//INT ARRAY
			int PlayerWorldType = int.Parse(msgArr[0]);
			int playerhasSkills = int.Parse(msgArr[1]);


			/*INT PLAYER VALUES*/
			int opponentPlayerGender = int.Parse(playerDataArr[2]);
			int opponentPlayerLevel = int.Parse(playerDataArr[3]);
			// All opponent stats sit in one comma list: 0 to 4 identity, 5 to 7 raw str, vit and
			// int, 10 to 13 crit and bonuses, 16 damage reduction, and 19 to 21 attack min, attack
			// max and defense.
			int opponentRawPlayerStr = int.Parse(playerDataArr[5]);
			int opponentRawPlayerVit = int.Parse(playerDataArr[6]);
			int opponentRawPlayerInt = int.Parse(playerDataArr[7]);
			int opponentPlayerAtkMin = int.Parse(playerDataArr[19]);
			int opponentPlayerAtkMax = int.Parse(playerDataArr[20]);
			int opponentPlayerDefense = int.Parse(playerDataArr[21]);
			/*BASE DEF*/
			int PlayerBaseStr = GameFormulas.Instance.PlayerStr(opponentRawPlayerStr, 0);
			float playerBaseDef = GameFormulas.Instance.PlayerBaseDefense(PlayerBaseStr, 0.0f);
			int playerrawVit = GameFormulas.Instance.PlayerVit(opponentRawPlayerVit, 0);
			int playerrawInt = GameFormulas.Instance.PlayerInt(opponentRawPlayerInt, 0);


			//FLOAT ARRAY
			float opponentPlayerAddDmg = float.Parse(playerDataArr[13]);
			float opponentPlayerMpBonus = float.Parse(playerDataArr[12]);
			// Index 11 holds the HP bonus that is passed to PlayerHP as its third argument.
			float opponentPlayerHpBonus = float.Parse (playerDataArr[11]);
			float opponentPlayerDamageReductionPercentage = float.Parse(playerDataArr[16]);
			float opponentPlayerCritDamagePerc = float.Parse(playerDataArr[10]);


			PVPDataHandler.Instance.OpponentPlayerName = playerDataArr[0];
			PVPDataHandler.Instance.OpponentPlayerId = playerDataArr[1];
			PVPDataHandler.Instance.OpponentPlayerGender = opponentPlayerGender;
			PVPDataHandler.Instance.OpponentPlayerLevel = opponentPlayerLevel;
			PVPDataHandler.Instance.OpponentPlayerReputationPoints = playerDataArr[4];


			// Gear is reset and applied only when the world type is 1. For any other value, the
			// weapon and armour names already in PVPDataHandler from an earlier fight stay as they
			// are.
			if(PlayerWorldType == 1)
			{
				//WORLD TYPE 1
				PVPDataHandler.Instance.OpponentWeaponName = "Training Sword";
				PVPDataHandler.Instance.OpponentShirtName = "BasicShirt";
				PVPDataHandler.Instance.OpponentShortName = "BasicShort";
				PVPDataHandler.Instance.OpponentGlovesName = "BasicGloves";
				PVPDataHandler.Instance.OpponentBootsName = "BasicBoots";
				for(int x = 0; x < equipNameArr.Length;x++)
				{
					if(equipNameArr[x] == "WEAPON"){
						PVPDataHandler.Instance.OpponentWeaponName = equipItemNameArr[x];
					}
					else if(equipNameArr[x] == "SHIRT"){
						PVPDataHandler.Instance.OpponentShirtName = equipItemNameArr[x];
					}
					else if(equipNameArr[x] == "PANTS"){
						PVPDataHandler.Instance.OpponentShortName = equipItemNameArr[x];
					}
					else if(equipNameArr[x] == "GAUNTLET"){
						PVPDataHandler.Instance.OpponentGlovesName = equipItemNameArr[x];
					}
					else if(equipNameArr[x] == "SHOES"){
						PVPDataHandler.Instance.OpponentBootsName = equipItemNameArr[x];
					}
				}
			}

			if(playerhasSkills == 1)
			{
				//INTENT OF THE SKILLDATAARR = [0] SKILL NAME [1] SKILL_DMG_MULTIPLIER_ARR [2] SKILL COOLDOWN ARR [3] SKILL MP COST ARR [4] LAST DMG MULTIPLIER ARR
				string[] SkillName = skillDataArr[0].Split(','); 
				string[] SkillDmgMult = skillDataArr[2-1].Split(',');
				string[] SkillMpCost = skillDataArr[4-1].Split(',');
				string[] SkillMpCooldown = skillDataArr[3-1].Split(',');
				string[] SkillLastDamageMulti = skillDataArr[5-1].Split(',');

				// When playerhasSkills is not 1, these arrays are not touched and keep whatever
				// skills a previous fetch stored.
				PVPDataHandler.Instance.PlayerSkillName = new string[SkillName.Length];
				PVPDataHandler.Instance.PlayerSkillDamageMultiplier = new float[SkillDmgMult.Length];
				PVPDataHandler.Instance.PlayerSkillManaCost = new int[SkillMpCost.Length];
				PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown = new float[SkillMpCooldown.Length];
				PVPDataHandler.Instance.PlayerSkillLastDamageMultiplier = new float[SkillLastDamageMulti.Length];

				for(int x = 0; x < SkillName.Length;x++)
				{
					PVPDataHandler.Instance.PlayerSkillName[x] = SkillName[x];
					PVPDataHandler.Instance.PlayerSkillDamageMultiplier[x] = float.Parse(SkillDmgMult[x]);
					PVPDataHandler.Instance.PlayerSkillManaCost[x] = int.Parse(SkillMpCost[x]);
					PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown[x] = float.Parse(SkillMpCooldown[x]);
					// An empty last-damage entry leaves that element at the float default of 0.
					if(!string.IsNullOrEmpty(SkillLastDamageMulti[x]))
						PVPDataHandler.Instance.PlayerSkillLastDamageMultiplier[x] = float.Parse(SkillLastDamageMulti[x]);
				}
			}


			//RARE STATS
			PVPDataHandler.Instance.OpponentPlayerMaxHp = GameFormulas.Instance.PlayerHP(PVPDataHandler.Instance.OpponentPlayerLevel, playerrawVit, opponentPlayerHpBonus);
			PVPDataHandler.Instance.OpponentPlayerMaxMp = GameFormulas.Instance.PlayerMP(PVPDataHandler.Instance.OpponentPlayerLevel, playerrawInt, opponentPlayerMpBonus);
			PVPDataHandler.Instance.OpponentPlayerAttackMin = GameFormulas.Instance.PlayerMinATK(PVPDataHandler.Instance.OpponentPlayerLevel, PlayerBaseStr, opponentPlayerAtkMin);	
			PVPDataHandler.Instance.OpponentPlayerAttackMax = GameFormulas.Instance.PlayerMaxATK(PVPDataHandler.Instance.OpponentPlayerLevel, PlayerBaseStr, opponentPlayerAtkMax);
			// As in team battle, base defense is rounded half to even before it is combined, so
			// 7.5 becomes 8 and 6.5 becomes 6.
			PVPDataHandler.Instance.OpponentPlayerDefense = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt(playerBaseDef), opponentPlayerDefense);
			PVPDataHandler.Instance.OpponentPlayerDefPercentage = GameFormulas.Instance.PlayerDefPercentageSameOrLowerLevel(PVPDataHandler.Instance.OpponentPlayerDefense, PVPDataHandler.Instance.OpponentPlayerLevel, 0.0f);
			PVPDataHandler.Instance.OpponentPlayerAdditionalDamage = opponentPlayerAddDmg;
			PVPDataHandler.Instance.OpponentPlayerCriticalDamage = GameFormulas.Instance.PlayerCritDamage(opponentPlayerCritDamagePerc, opponentPlayerDamageReductionPercentage);

			// The scene is loaded only when every parse has succeeded, with the opponent data
			// already in the handler singletons.
			Application.LoadLevel("ForestBoss");
		}
	}
	/*-----------AI METHODS END-----------*/
}
