/*
 * Runs the arena screen where the player picks one of four opponents. Show fills the player's
 * currency and rank labels, then starts InitializeEnemies, which covers the screen with the
 * loading panel and runs FindOpponents. FindOpponents posts to the server, parses the reply into
 * parallel per-opponent arrays, derives combat stats through GameFormulas, and writes the four
 * opponent slots. It then sets isLoadingEnemyData, which tells InitializeEnemies that the fetch
 * succeeded. A challenge button later copies one slot's labels into the enemy* fields and that
 * index's array values into PVPDataHandler, then opens the confirm panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class AiVsAiScreen : ActiveScreen
{
	/// <summary>
	/// Request token sent as the "codec" form field. Show sets it from username, level and getcode,
	/// and FindOpponents overwrites it from user id, character and getcode before its own post, so
	/// GetPlayersInfo sends whichever value was set last.
	/// </summary>
	public string codec;

    #region Attributes
    [Space(10), Header("PLAYER PROFILE")]

    [SerializeField]
    private Text playerClassValueLabel;

    [SerializeField]
    private Text playerRankValueLabel;

    [SerializeField]
    private Text playerReputationPointsValueLabel;

    [Space(10), Header("PLAYER CURRENCIES")]

    [SerializeField]
    private Text goldValueLabel;

    [SerializeField]
    private Text gemValueLabel;

    [SerializeField]
    private Text arenaPointsValueLabel;

    [Space(10), Header("FIRST ENEMY PROFILE")]

    [SerializeField]
    private Text enemyOneName;

    [SerializeField]
    private Text enemyOneRankValueLabel;

    [SerializeField]
    private Text enemyOneLevelValue;

    [SerializeField]
    private Text enemyOneAttackValue;

    [SerializeField]
    private Text enemyOneDefValueLabel;

    /// <summary>
    /// Serialized, but every successful fetch overwrites it with the gender the server reports for
    /// slot one; 0 selects pvpLogo[0] and any other value selects pvpLogo[1].
    /// </summary>
    [SerializeField]
    private int enemyOneGender;

    [Space(10), Header("SECOND ENEMY PROFILE")]

    [SerializeField]
    private Text enemyTwoName;

    [SerializeField]
    private Text enemyTwoRankValueLabel;

    [SerializeField]
    private Text enemyTwoLevelValue;

    [SerializeField]
    private Text enemyTwoAttackValue;

    [SerializeField]
    private Text enemyTwoDefValueLabel;

    [SerializeField]
    private int enemyTwoGender;

    [Space(10), Header("THIRD ENEMY PROFILE")]

    [SerializeField]
    private Text enemyThreeName;

    [SerializeField]
    private Text enemyThreeRankValueLabel;

    [SerializeField]
    private Text enemyThreeLevelValue;

    [SerializeField]
    private Text enemyThreeAttackValue;

    [SerializeField]
    private Text enemyThreeDefValueLabel;

    [SerializeField]
    private int enemyThreeGender;

    [Space(10), Header("FOURTH ENEMY PROFILE")]

    [SerializeField]
    private Text enemyFourName;

    [SerializeField]
    private Text enemyFourRankValueLabel;

    [SerializeField]
    private Text enemyFourLevelValue;

    [SerializeField]
    private Text enemyFourAttackValue;

    [SerializeField]
    private Text enemyFourDefValueLabel;

    [SerializeField]
    private int enemyFourGender;

    [Space(10), Header("ARENA PASSES")]

    [SerializeField]
    private Text arenaPassNumeratorLabel;
    
    /// <summary>
    /// These enemy* fields hold the opponent chosen by the last challenge button. They are copied
    /// as text from the slot labels, so they match what the player saw, not the raw server values.
    /// </summary>
    private string enemyName;

    private string enemyRank;

    private string enemyLevel;

    private string enemyAttack;

    private string enemyDef;

    private int enemyGender;

    /// <summary>
    /// Hand-off flag between FindOpponents, which sets it true only after all four slots are
    /// filled, and InitializeEnemies, which reads it to tell success from failure and then resets
    /// it to false.
    /// </summary>
    private bool isLoadingEnemyData;

    #endregion

    #region Get-Set methods
    public string EnemyName { get { return enemyName; } }

    public string EnemyRank { get { return enemyRank; } }

    public string EnemyLevel { get { return enemyLevel; } }

    public string EnemyAttack { get { return enemyAttack; } }

    public string EnemyDef { get { return enemyDef; } }

    public int EnemyGender { get { return enemyGender; } }
    #endregion

    /// <summary>
    /// Coroutine run from Show and from Refresh. It opens the loading panel only if one is not
    /// already active, so repeated refreshes do not stack panels.
    /// </summary>
    private IEnumerator InitializeEnemies()
    {
        if(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
        }

        // The fetch runs only while the flag is false, which is the normal state between loads.
        // Yielding on the nested coroutine makes this method wait until the reply is parsed.
        if (!isLoadingEnemyData)
        {
            yield return StartCoroutine(FindOpponents());
        }

        // A false flag after the fetch means FindOpponents failed. Its error paths have already
        // closed the loading panel and shown the error panel, so nothing is left to do here.
        if (!isLoadingEnemyData)
        {
            yield break;
        }

        LoadingWindowScreen ActiveLoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if(ActiveLoadingScreen != null)
        {
            ActiveLoadingScreen.OnBack();
        }

        // Reset so the next Show or Refresh fetches again; with the flag left true, the fetch step
        // would be skipped.
        isLoadingEnemyData = false;
    }

    /// <summary>
    /// Copies slot one's displayed values into the fields behind the Enemy* properties. It reads
    /// label text, so it must run after a fetch has filled the labels. The other three methods do
    /// the same for their slots.
    /// </summary>
    private void InitializeEnemyOne()
    {
        enemyName = enemyOneName.text;
        enemyLevel = enemyOneLevelValue.text;
        enemyRank = enemyOneRankValueLabel.text;
        enemyAttack = enemyOneAttackValue.text;
        enemyDef = enemyOneDefValueLabel.text;
        enemyGender = enemyOneGender;
    }

    private void InitializeEnemyTwo()
    {
        enemyName = enemyTwoName.text;
        enemyLevel = enemyTwoLevelValue.text;
        enemyRank = enemyTwoRankValueLabel.text;
        enemyAttack = enemyTwoAttackValue.text;
        enemyDef = enemyTwoDefValueLabel.text;
        enemyGender = enemyTwoGender;
    }

    private void InitializeEnemyThree()
    {
        enemyName = enemyThreeName.text;
        enemyLevel = enemyThreeLevelValue.text;
        enemyRank = enemyThreeRankValueLabel.text;
        enemyAttack = enemyThreeAttackValue.text;
        enemyDef = enemyThreeDefValueLabel.text;
        enemyGender = enemyThreeGender;
    }

    private void InitializeEnemyFour()
    {
        enemyName = enemyFourName.text;
        enemyLevel = enemyFourLevelValue.text;
        enemyRank = enemyFourRankValueLabel.text;
        enemyAttack = enemyFourAttackValue.text;
        enemyDef = enemyFourDefValueLabel.text;
        enemyGender = enemyFourGender;
    }

    #region AiVsAi server data refactoring

    /// <summary>
    /// Copies the opponent at the given index (0 to 3, matching the slot order used in
    /// FindOpponents) from the parsed arrays into PVPDataHandler. It needs a successful
    /// FindOpponents first, because the arrays are null before that.
    /// </summary>
    private void InitializePVPData(int index)
	{
		PVPDataHandler.Instance.OpponentPlayerName = Opponent_Name [index];
		PVPDataHandler.Instance.OpponentPlayerId = Opponent_ID[index];
		PVPDataHandler.Instance.OpponentPlayerMaxHp = OPPONENT_HP[index];
		PVPDataHandler.Instance.OpponentPlayerMaxMp = OPPONENT_MP[index];
		// Gender and level are still strings in the parsed arrays, so they are parsed here; the
		// other stats were already converted and derived in FindOpponents.
		PVPDataHandler.Instance.OpponentPlayerGender = int.Parse(Opponent_Gender[index]);
		PVPDataHandler.Instance.OpponentPlayerLevel = int.Parse(Opponent_Level[index]);
		PVPDataHandler.Instance.OpponentPlayerReputationPoints = Opponent_RepPoints[index];
		PVPDataHandler.Instance.OpponentPlayerAttackMin = OPPONENT_ATKMIN[index];
		PVPDataHandler.Instance.OpponentPlayerAttackMax = OPPONENT_ATKMAX[index];
		PVPDataHandler.Instance.OpponentPlayerDefense = OPPONENT_DEF[index];
		// Reads defense and level back from PVPDataHandler, so it must stay after both are
		// assigned above; moving it earlier would use the previous opponent's values.
		PVPDataHandler.Instance.OpponentPlayerDefPercentage = GameFormulas.Instance.PlayerDefPercentageSameOrLowerLevel(PVPDataHandler.Instance.OpponentPlayerDefense, PVPDataHandler.Instance.OpponentPlayerLevel,0f);
		PVPDataHandler.Instance.OpponentPlayerAdditionalDamage = OPPONENT_BONUS_DMG[index];
		PVPDataHandler.Instance.OpponentPlayerCriticalDamage = OPPONENT_CRITDMG[index];
	}

	private void InitializePlayerCurrencies()
	{
		goldValueLabel.text = GameInformation.PlayerGold.ToString();
		gemValueLabel.text = GameInformation.PlayerGem.ToString();
		// No arena point source is read here, so the label always shows a fixed placeholder.
		arenaPointsValueLabel.text = "N/A";
	}

	private void InitializePlayerRankingDetails()
	{
		playerClassValueLabel.text = GameInformation.PlayerClassRank;
		playerRankValueLabel.text = GameInformation.PlayerRank;
		playerReputationPointsValueLabel.text = GameInformation.PlayerReputationPoints;
	}

	#endregion

    /// <summary>
    /// Two avatar sprites: index 0 is used when an opponent's gender is 0, index 1 for any other
    /// value.
    /// </summary>
    [SerializeField]
    private Sprite[] pvpLogo;

    /// <summary>
    /// One avatar image per opponent slot, indexed 0 to 3 in the same order as the slot labels.
    /// </summary>
    [SerializeField]
    private Image[] enemyAvatarContainer;

    #region Override methods
    public override void Show()
    {
			// Closes any loading panel left open by the previous screen before this one is shown.
			LoadingWindowScreen ActiveLoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if (ActiveLoadingScreen != null)
			{
				ActiveLoadingScreen.OnBack();
			}

			InitializePlayerCurrencies();
			InitializePlayerRankingDetails();
			// getcode is set by a field initializer when the component is created, so it is
			// available here. FindOpponents replaces this value before its own request.
			codec = GameInformation.Md5Sum(GameInformation.FinalUsername + GameInformation.PlayerLevel.ToString() + getcode);
			base.Show();
			// Started after base.Show so that the loading panel opened by InitializeEnemies
			// appears over this screen.
			StartCoroutine(InitializeEnemies());
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    #endregion


	#region Button events
    public void OnChallengeOneButtonClick()
    {
			SoundManager.Instance.PlaySFX("ButtonTap", false);
			// Sets the enemy fields and PVPDataHandler before showing the confirm panel, so the
			// panel sees this opponent when it opens. The other three handlers differ only in slot
			// and index.
			InitializeEnemyOne();
			InitializePVPData(0);
			UIScreenManager.Instance.Show("AiVsAiConfirmPanel");
    }

    public void OnChallengeTwoButtonClick()
    {
			SoundManager.Instance.PlaySFX("ButtonTap", false);
			InitializeEnemyTwo();
			InitializePVPData(1);
			UIScreenManager.Instance.Show("AiVsAiConfirmPanel");
    }

    public void OnChallengeThreeButtonClick()
    {
			SoundManager.Instance.PlaySFX("ButtonTap", false);
			InitializeEnemyThree();
			InitializePVPData(2);
			UIScreenManager.Instance.Show("AiVsAiConfirmPanel");
    }

    public void OnChallengeFourButtonClick()
    {
			SoundManager.Instance.PlaySFX("ButtonTap", false);
			InitializeEnemyFour();
			InitializePVPData(3);
			UIScreenManager.Instance.Show("AiVsAiConfirmPanel");
    }

    public void OnRefreshButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false);
        // Runs the full load again: loading panel, new server request, and new slot values. It
        // does not check whether an earlier load is still in progress.
        StartCoroutine(InitializeEnemies());
    }

    public void OnRewardsButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false);
    }

    public void OnBackButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap",false);
        OnBack();
    }

    public void OnGoldPlusButtonClick()
    {
    }

    public void OnGemPlusButtonClick()
    {
    }

    public void OnArenaPointsPlusButtonClick()
    {
    }

    public void OnMailButtonClick()
    {
    }

    public void OnSettingsButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false);
        UIScreenManager.Instance.Show("SettingsPanel");
    }
	#endregion

	/// <summary>
	/// Copied once from timerLoadingScreen.key_val when the component is created; later changes to
	/// key_val are not picked up.
	/// </summary>
	public string getcode = timerLoadingScreen.key_val;
    /// <summary>
    /// Coroutine that requests opponent rows with level, username and codec and fills the four
    /// slots from a flat comma-separated reply. A network error ends it silently, with no error
    /// panel and the loading panel left open.
    /// </summary>
    public IEnumerator GetPlayersInfo()
    {
        string RandomPlayers_url = "https://www.game-backend.example/DatabasePhp/Random%20Player%20Pvp/Execute_Random_Player_AIvsAI.php";

        WWWForm AIvsAI_Form = new WWWForm();

        AIvsAI_Form.AddField("getlevel", GameInformation.PlayerLevel);
        AIvsAI_Form.AddField("getname", GameInformation.FinalUsername);
		AIvsAI_Form.AddField("codec", codec);

        WWW Invoke_PlayersInfo_post = new WWW(RandomPlayers_url, AIvsAI_Form);

        yield return Invoke_PlayersInfo_post;

        if (Invoke_PlayersInfo_post.error != null)
        {
            yield break;
        }
        else
        {
            string[] ArrayResultData;

            // A successful reply has five fields per opponent in slot order: name, rank,
            // "level-gender", attack, defense, which is 20 fields in all. For example, field 2
            // "7-1" gives level "7" and gender 1.
            ArrayResultData = Invoke_PlayersInfo_post.text.Split(',');

            // The replies "1" and "2" are status codes, not data; anything else is parsed as
            // opponent rows. A reply with fewer than 20 fields throws IndexOutOfRangeException
            // here.
            if (Invoke_PlayersInfo_post.text != "2" && Invoke_PlayersInfo_post.text != "1")
            {
                    enemyOneName.text = ArrayResultData[0];
                    enemyOneRankValueLabel.text = ArrayResultData[1];
                    enemyOneLevelValue.text = ArrayResultData[2].Split('-')[0];
                    enemyOneAttackValue.text = ArrayResultData[3];
                    enemyOneDefValueLabel.text = ArrayResultData[4];
                    // Gender is the part after the dash in the level field; a field without a dash
                    // makes index [1] throw.
                    enemyOneGender = int.Parse(ArrayResultData[2].Split('-')[1]);

                    if(enemyOneGender == 0)
                    {
                        enemyAvatarContainer[0].sprite = pvpLogo[0];
                    }
                    else
                    {
                        enemyAvatarContainer[0].sprite = pvpLogo[1];
                    }

                    enemyTwoName.text = ArrayResultData[5];
                    enemyTwoRankValueLabel.text = ArrayResultData[6];
                    enemyTwoLevelValue.text = ArrayResultData[7].Split('-')[0];
                    enemyTwoAttackValue.text = ArrayResultData[8];
                    enemyTwoDefValueLabel.text = ArrayResultData[9];
                    enemyTwoGender = int.Parse(ArrayResultData[7].Split('-')[1]);

                     if(enemyTwoGender == 0)
                    {
                        enemyAvatarContainer[1].sprite = pvpLogo[0];
                    }
                    else
                    {
                        enemyAvatarContainer[1].sprite = pvpLogo[1];
                    }

                    enemyThreeName.text = ArrayResultData[10];
                    enemyThreeRankValueLabel.text = ArrayResultData[11];
                    enemyThreeLevelValue.text = ArrayResultData[12].Split('-')[0];
                    enemyThreeAttackValue.text = ArrayResultData[13];
                    enemyThreeDefValueLabel.text = ArrayResultData[14];
                    enemyThreeGender = int.Parse(ArrayResultData[12].Split('-')[1]);

                     if(enemyThreeGender == 0)
                    {
                        enemyAvatarContainer[2].sprite = pvpLogo[0];
                    }
                    else
                    {
                        enemyAvatarContainer[2].sprite = pvpLogo[1];
                    }

                    enemyFourName.text = ArrayResultData[15];
                    enemyFourRankValueLabel.text = ArrayResultData[16];
                    enemyFourLevelValue.text = ArrayResultData[17].Split('-')[0];
                    enemyFourAttackValue.text = ArrayResultData[18];
                    enemyFourDefValueLabel.text = ArrayResultData[19];
                    enemyFourGender = int.Parse(ArrayResultData[17].Split('-')[1]);

                     if(enemyFourGender == 0)
                    {
                        enemyAvatarContainer[3].sprite = pvpLogo[0];
                    }
                    else
                    {
                        enemyAvatarContainer[3].sprite = pvpLogo[1];
                    }

                    // Success is only flagged here; closing the loading panel is left to
                    // InitializeEnemies.
                    isLoadingEnemyData = true;
            }
            else
            {
                // "2" reports a database query failure and "1" reports out-of-range server data.
                // In both cases the loading panel is closed first, so the error panel is not
                // hidden behind it.
                if(Invoke_PlayersInfo_post.text == "2")
                {
                    LoadingWindowScreen ActiveLoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (ActiveLoadingScreen != null)
                    {
                        ActiveLoadingScreen.OnBack();
                    }
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen ActiveDynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    ActiveDynamicErrorScreen.InitializeMessage("Database Query Problem");
                    yield break;
                    
                }
                else
                {
                    LoadingWindowScreen ActiveLoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (ActiveLoadingScreen != null)
                    {
                        ActiveLoadingScreen.OnBack();
                    }
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen ActiveDynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    ActiveDynamicErrorScreen.InitializeMessage("Server Data out of Range.");
                    yield break;
                }
                
            }
            

        }
    }

    #region 1v1 AiVsAi
    /// <summary>
    /// OpponentsData holds the '*'-separated sections of the FindOpponents reply; BasicData and
    /// BonusData are sections 0 and 1, each split into '+'-separated fields.
    /// </summary>
    private string[] OpponentsData, BasicData, BonusData;

    /// <summary>
    /// Raw per-opponent strings. Each array comes from splitting one field on ',', so element i of
    /// every array belongs to opponent i.
    /// </summary>
    private string[] Opponent_Name, Opponent_ID, Opponent_Gender, Opponent_Level, Opponent_RepPoints, Opponent_Base_STR,Opponent_Base_VIT, Opponent_BASE_INT, Opponent_BASE_CRITDMG, Opponent_BONUS_HP, Opponent_BONUS_MP, Opponent_BONUS_PLUSDMG, Opponent_BONUS_CRITDMG;
    private string[] Opponent_WEAPON_ATKMIN, Opponent_WEAPON_ATKMAX, Opponent_ARMOR_TOTALDEF;

    /// <summary>
    /// Derived per-opponent stats, indexed like the raw arrays; InitializePVPData reads the chosen
    /// index from these.
    /// </summary>
    int[] OPPONENT_STR, OPPONENT_ATKMIN, OPPONENT_ATKMAX, OPPONENT_DEF, OPPONENT_VIT, OPPONENT_HP, OPPONENT_INT, OPPONENT_MP;
    float[] OPPONENT_BASE_DEF, OPPONENT_CRITDMG, OPPONENT_BONUS_DMG;

    /// <summary>
    /// Coroutine that fetches the opponent data, derives their stats and fills all four slots. It
    /// ends with isLoadingEnemyData true on success; on any failure it shows the error panel and
    /// leaves the flag false.
    /// </summary>
    public IEnumerator FindOpponents()
    {
        string FindPlayer_url = "https://www.game-backend.example/DatabasePhp/PVP_Opponent_Data/OneVsOne/FourOpponent_1v1.php";


		// The user id and character sent below are the same values hashed here, so the codec
		// matches this request's fields.
		codec = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + getcode);


        WWWForm FindPlayer_Form = new WWWForm();

        FindPlayer_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        FindPlayer_Form.AddField("chargen", GameInformation.CharacterPlayer);
		FindPlayer_Form.AddField("codec", codec);

        WWW Invoke_OpponentInfo_post = new WWW(FindPlayer_url, FindPlayer_Form);

        yield return Invoke_OpponentInfo_post;

        // On a network error, the loading panel is closed before the error panel opens, and the
        // request's error text is shown as the message.
        if (Invoke_OpponentInfo_post.error != null)
        {
            LoadingWindowScreen ActiveLoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (ActiveLoadingScreen != null)
            {
                ActiveLoadingScreen.OnBack();
            }
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen ActiveDynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            ActiveDynamicErrorScreen.InitializeMessage(Invoke_OpponentInfo_post.error);
            yield break;
        }
        else
        {
            // Any parse or index failure below, such as too few sections, fields or opponents, or
            // a non-numeric value, lands in the catch, and its exception message is shown in the
            // error panel.
            try
            {
                // Reply layout is section*section, where each section is field+field+... and each
                // field is a comma list with one value per opponent. For example, "A,B,C,D+..."
                // gives Opponent_Name = [A,B,C,D].
                OpponentsData = new string[Invoke_OpponentInfo_post.text.Split('*').Length];
                OpponentsData = Invoke_OpponentInfo_post.text.Split('*');

                BasicData = new string[OpponentsData[0].Split('+').Length];
                BonusData = new string[OpponentsData[1].Split('+').Length];

                BasicData = OpponentsData[0].Split('+');
                BonusData = OpponentsData[1].Split('+');

                // Basic section fields by index: 0 name, 1 id, 2 gender, 3 level, 4 reputation
                // points, 5 base strength, 6 base vitality, 7 base intelligence, 10 base crit
                // damage. Indices 8 and 9 are not read.
                Opponent_Name = new string[BasicData[0].Split(',').Length];
                Opponent_ID = new string[BasicData[1].Split(',').Length];
                Opponent_Gender = new string[BasicData[2].Split(',').Length];
                Opponent_Level = new string[BasicData[3].Split(',').Length];
                Opponent_RepPoints = new string[BasicData[4].Split(',').Length];
                Opponent_Base_STR = new string[BasicData[5].Split(',').Length];
                Opponent_Base_VIT = new string[BasicData[6].Split(',').Length];
                Opponent_BASE_INT = new string[BasicData[7].Split(',').Length];
                Opponent_BASE_CRITDMG = new string[BasicData[10].Split(',').Length];

                // Bonus section fields by index: 0 HP bonus, 1 MP bonus, 2 flat damage bonus, 5
                // crit damage bonus, 8 weapon min attack, 9 weapon max attack, 10 armor defense.
                // The other indices are not read.
                Opponent_BONUS_HP = new string[BonusData[0].Split(',').Length];
                Opponent_BONUS_MP = new string[BonusData[1].Split(',').Length];
                Opponent_BONUS_PLUSDMG = new string[BonusData[2].Split(',').Length];
                Opponent_BONUS_CRITDMG = new string[BonusData[5].Split(',').Length];
                Opponent_WEAPON_ATKMIN = new string[BonusData[8].Split(',').Length];
                Opponent_WEAPON_ATKMAX = new string[BonusData[9].Split(',').Length];
                Opponent_ARMOR_TOTALDEF = new string[BonusData[10].Split(',').Length];

                Opponent_Name = BasicData[0].Split(',');
                Opponent_ID = BasicData[1].Split(',');
                Opponent_Gender = BasicData[2].Split(',');
                Opponent_Level = BasicData[3].Split(',');
                Opponent_RepPoints = BasicData[4].Split(',');
                Opponent_Base_STR = BasicData[5].Split(',');
                Opponent_Base_VIT = BasicData[6].Split(',');
                Opponent_BASE_INT = BasicData[7].Split(',');
                Opponent_BASE_CRITDMG = BasicData[10].Split(',');

                Opponent_BONUS_HP = BonusData[0].Split(',');
                Opponent_BONUS_MP = BonusData[1].Split(',');
                Opponent_BONUS_PLUSDMG = BonusData[2].Split(',');
                Opponent_BONUS_CRITDMG = BonusData[5].Split(',');
                Opponent_WEAPON_ATKMIN = BonusData[8].Split(',');
                Opponent_WEAPON_ATKMAX = BonusData[9].Split(',');
                Opponent_ARMOR_TOTALDEF = BonusData[10].Split(',');

                // The derived arrays are sized from the strength count, so every other raw list
                // must have at least that many entries, or the loop throws.
                OPPONENT_STR = new int[Opponent_Base_STR.Length];
                OPPONENT_VIT = new int[Opponent_Base_STR.Length];
                OPPONENT_ATKMIN = new int[Opponent_Base_STR.Length];
                OPPONENT_ATKMAX = new int[Opponent_Base_STR.Length];
                OPPONENT_BASE_DEF = new float[Opponent_Base_STR.Length];
                OPPONENT_DEF = new int[Opponent_Base_STR.Length];
                OPPONENT_HP = new int[Opponent_Base_STR.Length];
                OPPONENT_INT = new int[Opponent_Base_STR.Length];
                OPPONENT_MP = new int[Opponent_Base_STR.Length];
                OPPONENT_BONUS_DMG = new float[Opponent_BONUS_PLUSDMG.Length];
                OPPONENT_CRITDMG = new float[Opponent_BASE_CRITDMG.Length];

                // Derives each opponent's stats: strength feeds min and max attack and base
                // defense; vitality and intelligence feed HP and MP together with level and the
                // bonus values.
                for (int i = 0; i < Opponent_Base_STR.Length; i++)
                {
                    OPPONENT_STR[i] = GameFormulas.Instance.PlayerStr(int.Parse(Opponent_Base_STR[i]), 0);
                    OPPONENT_ATKMIN[i] = GameFormulas.Instance.PlayerMinATK(int.Parse(Opponent_Level[i]), OPPONENT_STR[i], int.Parse(Opponent_WEAPON_ATKMIN[i]));
                    OPPONENT_ATKMAX[i] = GameFormulas.Instance.PlayerMaxATK(int.Parse(Opponent_Level[i]), OPPONENT_STR[i], int.Parse(Opponent_WEAPON_ATKMAX[i]));
                    OPPONENT_BASE_DEF[i] = GameFormulas.Instance.PlayerBaseDefense(OPPONENT_STR[i], 0);
                    // Base defense is a float and is rounded by Mathf.RoundToInt before armor is
                    // added, so 12.5 becomes 12 and 13.5 becomes 14, because halves round to the
                    // even number.
                    OPPONENT_DEF[i] = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt(OPPONENT_BASE_DEF[i]), int.Parse(Opponent_ARMOR_TOTALDEF[i]));
                    OPPONENT_VIT[i] = GameFormulas.Instance.PlayerVit(int.Parse(Opponent_Base_VIT[i]), 0);
                    OPPONENT_HP[i] = GameFormulas.Instance.PlayerHP(int.Parse(Opponent_Level[i]), OPPONENT_VIT[i], float.Parse(Opponent_BONUS_HP[i]));
                    OPPONENT_INT[i] = GameFormulas.Instance.PlayerInt(int.Parse(Opponent_BASE_INT[i]), 0);
                    OPPONENT_MP[i] = GameFormulas.Instance.PlayerMP(int.Parse(Opponent_Level[i]), OPPONENT_INT[i], float.Parse(Opponent_BONUS_MP[i]));
                    OPPONENT_BONUS_DMG[i] = float.Parse(Opponent_BONUS_PLUSDMG[i]);
                    OPPONENT_CRITDMG[i] = GameFormulas.Instance.PlayerCritDamage(float.Parse(Opponent_BASE_CRITDMG[i]), float.Parse(Opponent_BONUS_CRITDMG[i]));
                }

                // Slots read indices 0 to 3 directly, so a reply with fewer than four opponents
                // throws here and falls to the catch. Extra opponents are parsed but not shown.
                enemyOneName.text = Opponent_Name[0];
                // The rank label shows reputation points in this flow, unlike GetPlayersInfo,
                // which uses a separate rank field.
                enemyOneRankValueLabel.text = Opponent_RepPoints[0];
                enemyOneLevelValue.text = Opponent_Level[0];
                // Attack is shown as a range, for example min 120 and max 150 give "120 - 150".
                enemyOneAttackValue.text = OPPONENT_ATKMIN[0].ToString() + " - " + OPPONENT_ATKMAX[0].ToString();
                enemyOneDefValueLabel.text = OPPONENT_DEF[0].ToString();
                enemyOneGender = int.Parse(Opponent_Gender[0]);

                if(enemyOneGender == 0)
                {
                    enemyAvatarContainer[0].sprite = pvpLogo[0];
                }
                else
                {
                    enemyAvatarContainer[0].sprite = pvpLogo[1];
                }

                enemyTwoName.text = Opponent_Name[1];
                enemyTwoRankValueLabel.text = Opponent_RepPoints[1];
                enemyTwoLevelValue.text = Opponent_Level[1];
                enemyTwoAttackValue.text = OPPONENT_ATKMIN[1].ToString() + " - " + OPPONENT_ATKMAX[1].ToString();
                enemyTwoDefValueLabel.text = OPPONENT_DEF[1].ToString();
                enemyTwoGender = int.Parse(Opponent_Gender[1]);

                if(enemyTwoGender == 0)
                {
                    enemyAvatarContainer[1].sprite = pvpLogo[0];
                }
                else
                {
                    enemyAvatarContainer[1].sprite = pvpLogo[1];
                }

                enemyThreeName.text = Opponent_Name[2];
                enemyThreeRankValueLabel.text = Opponent_RepPoints[2];
                enemyThreeLevelValue.text = Opponent_Level[2];
                enemyThreeAttackValue.text = OPPONENT_ATKMIN[2].ToString() + " - " + OPPONENT_ATKMAX[2].ToString();
                enemyThreeDefValueLabel.text = OPPONENT_DEF[2].ToString();
                enemyThreeGender = int.Parse(Opponent_Gender[2]);

                if(enemyThreeGender == 0)
                {
                    enemyAvatarContainer[2].sprite = pvpLogo[0];
                }
                else
                {
                    enemyAvatarContainer[2].sprite = pvpLogo[1];
                }

                enemyFourName.text = Opponent_Name[3];
                enemyFourRankValueLabel.text = Opponent_RepPoints[3];
                enemyFourLevelValue.text = Opponent_Level[3];
                enemyFourAttackValue.text = OPPONENT_ATKMIN[3].ToString() + " - " + OPPONENT_ATKMAX[3].ToString();
                enemyFourDefValueLabel.text = OPPONENT_DEF[3].ToString();
                enemyFourGender = int.Parse(Opponent_Gender[3]);

                if(enemyFourGender == 0)
                {
                    enemyAvatarContainer[3].sprite = pvpLogo[0];
                }
                else
                {
                    enemyAvatarContainer[3].sprite = pvpLogo[1];
                }

                // Set only after all four slots are filled, so InitializeEnemies treats a partial
                // fill as a failure.
                isLoadingEnemyData = true;
            }
            catch (Exception ex)
            {
                // Closes the loading panel before showing the error panel, so the exception
                // message is visible to the player.
                LoadingWindowScreen ActiveLoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (ActiveLoadingScreen != null)
                {
                    ActiveLoadingScreen.OnBack();
                }
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen ActiveDynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                ActiveDynamicErrorScreen.InitializeMessage(ex.Message);
                yield break;
            }

        }
    }

    #endregion
}
