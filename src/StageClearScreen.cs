/*
 * Runs the results screen shown after a stage clear. It reveals each statistic through a timed
 * chain of coroutines and then sends companion progress to the game server. Show resets the time
 * scale, fills the player panel and calls CheckExp, which fixes stageCount. From there
 * ClearTimeAnim, MaxComboAnim, Star, Rank, GoldGain, ExpSlider and MissionBackground each start
 * the next, so every step relies on the stageCount and StageRank left by earlier steps. Most data
 * is read from and written back to static GameInformation fields and the pet equipment and
 * inventory handlers, and the forest scene ends with item drops and a companion exp upload.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using UnityEngine.UI;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Holds state for one results display; the four-element arrays below are sized for four companion
/// slots.
/// </summary>
public class StageClearScreen : ActiveScreen {

	/// <summary>
	/// Comma-separated item IDs of equipped companions, built by hasCompanionEquip; it becomes
	/// "non" when no companion is equipped.
	/// </summary>
	private string CompanionInventoryIDs;
	/// <summary>
	/// Comma-separated current exp values, in the same order as CompanionInventoryIDs.
	/// </summary>
	private string CompanionInventoryCurExps;
	/// <summary>
	/// Payload posted by CompanionExperience: "ids+exps+" followed by one
	/// "id:oldLevel:newLevel:minAtk:maxHp:def:crit" record per levelled companion, with records
	/// joined by commas.
	/// </summary>
	private string CompanionDataExps;
	/// <summary>
	/// stageCount is the cleared stage index used for every per-stage array; countSpeed multiplies
	/// the clear-time counter; curLevel holds a companion's level before its level-ups;
	/// charLevelholder is the player level captured in Show.
	/// </summary>
	private int stageCount,countSpeed,curLevel,charLevelholder;
	/// <summary>
	/// Index of the first monster column shown in the four-row monster list, moved by the arrow
	/// buttons.
	/// </summary>
	int slotCounter;
	/// <summary>
	/// sliderValueCount is the exp bar's starting fill; time is the clear time counted up by
	/// Update.
	/// </summary>
	private float sliderValueCount,time;
	/// <summary>
	/// isClearTime lets Update run the clear-time counter and is cleared once the count reaches the
	/// recorded time.
	/// </summary>
	bool isClearTime,isReadyToSlide;
    public GameObject stageClearButtonContainer;
	[SerializeField] private SkeletonAnimation levelUp;
    public GameObject playerInformationContainer;
	[SerializeField] private Slider playerSlider;
	[SerializeField] private Button replayButton,returnWorldButton,nextStageButton,backToLobbyButton;
	[SerializeField] private Text clearTimeValue,maxComboValue,enemiesDefeatedValue,StageExpValue,BonusExpValue,TotalExpValue,goldLootValue,RPValue,StageName;
	[SerializeField] private GameObject rankSS,rankS,rankA,rankB,rankC,rankD;
	[SerializeField] private Image playerImage;
	[SerializeField] private Text playerName,playerLevel;
	[SerializeField] private GameObject arrowButton,monsterDetail,enemiesDefeatedLabel,bossDetail;
	/// <summary>
	/// Spawn names are compared after digits and hyphens are stripped, so entries must equal that
	/// stripped form exactly, case included, for the boss icon bundle to be chosen.
	/// </summary>
	private List<string> StageBossName=new List<string>{"Tren","Desto","Hell hound","Kutum","Salvathor","popoco","Titan","Reaper","King Flamberg"};

	/// <summary>
	/// Levels gained per equipped companion slot, indexed like PetEquipSlotList; a non-zero entry
	/// marks a level-up still to be reported, and the readers reset it to 0 once it is.
	/// </summary>
	int[] totalPetLevelUp = {0,0,0,0};
	/// <summary>
	/// Per-slot inventory index sent by UPDATE_EXP_COMPANION: 1-based, or -1 for an empty slot.
	/// </summary>
	int[] equipSlot_Slot_INDEX = {0,0,0,0};
	/// <summary>
	/// Per-slot equipped flags, cleared by UPDATE_EXP_COMPANION after the server answers "0".
	/// </summary>
	bool[] hasEquipCompanionSlot = {false,false,false,false};
	/// <summary>
	/// Per-slot current exp, sent alongside equipSlot_Slot_INDEX.
	/// </summary>
	int[] equipSlot_EXP = {0,0,0,0};
	/// <summary>
	/// Each button handler plays the tap sound from the pooled audio sources, then passes the
	/// action to the forest generator.
	/// </summary>
	public void OnReplayButtonClick()
	{
		MemoryPool<MemoryPool_Sound,AudioSource>.Instance.NewItem("ButtonTap");
		GeneratorParent.forestGenerator.OnReplayAction();
	}

	public void OnClickReturnVillageButton()
	{
		MemoryPool<MemoryPool_Sound,AudioSource>.Instance.NewItem("ButtonTap");
		GeneratorParent.forestGenerator.OnClickReturnVillageAction();
	}

	public void OnClickReturnWorldMapButton()
	{
		MemoryPool<MemoryPool_Sound,AudioSource>.Instance.NewItem("ButtonTap");
		// Closes the chat box before leaving so it does not stay open over the world map.
		ChatUI.chatUi.OpenChatBox = false;
		GeneratorParent.forestGenerator.OnClickReturnWorldMapAction();
	}

	public void OnClickNextStageButton()
	{
		MemoryPool<MemoryPool_Sound,AudioSource>.Instance.NewItem("ButtonTap");
		GeneratorParent.forestGenerator.OnClickNextStageAction();
	}

	/// <summary>
	/// Letter rank set by Rank and read by MissionBackground for achievement flags; the lowest tier
	/// leaves it at this initial value.
	/// </summary>
	string StageRank="D";
	public override void Show()
	{
		ChatUI.chatUi.OpenChatBox=false;

		base.Show ();
		// The reveal chain waits with scaled WaitForSeconds and Update counts with Time.deltaTime,
		// so at a time scale of zero neither would advance.
		Time.timeScale=1.0f;
		HidePhotonViewObj();
		playerName.text = GameInformation.FinalUsername;
		playerLevel.text = "LV. "+GameInformation.PlayerLevel.ToString();
		// The bar starts at current exp as a fraction of the exp required at the present level;
		// for example, 300 of 1200 gives 0.25.
		sliderValueCount = GameInformation.Expirience / GameInformation.RequiredExp[Singleton<GameManager>.Instance.GetPlayerLevel()];
		playerSlider.value = sliderValueCount;
		SoundManager.Instance.StopBGM ();
		MemoryPool<MemoryPool_Sound,AudioSource>.Instance.NewItem("StageCleared");
		// The closing reward sound uses real seconds, so it plays 17 seconds after the clear
		// jingle whatever the time scale.
		StartCoroutine (StageClearSFXEnd());

		// The boss scene hides the per-monster list, and ClearTimeAnim shows the damage table
		// instead.
		if (GameInformation.SceneName=="ForestBoss") {
			monsterDetail.SetActive(false);
		}
		// CheckExp must run before anything indexes by stageCount, because it sets stageCount and
		// starts the reveal chain.
		CheckExp ();
		// Captures the level before this clear's exp is applied, so PlayerLevelUp can send it
		// later.
		charLevelholder = GameInformation.PlayerLevel;

		// A nested Canvas with overrideSorting lets this screen set its own sort order of 0,
		// independent of its parent canvas.
		gameObject.AddComponent<Canvas> ();
		gameObject.GetComponent<Canvas> ().overrideSorting = true;
		gameObject.GetComponent<Canvas> ().sortingOrder = 0;
	}

	IEnumerator StageClearSFXEnd()
	{
		yield return new WaitForSecondsRealtime(17f);
		MemoryPool<MemoryPool_Sound,AudioSource>.Instance.NewItem("ClearRewardEnd",true);
	}

	// Update is called once per frame
	void Update () {
		// Counts the shown time up from 0 at countSpeed times real speed. Each frame rounds the
		// elapsed seconds up and formats them as hours, minutes and seconds through a DateTime
		// built from TimeSpan ticks, so 75.2 counted seconds shows "00:01:16". Once time reaches
		// the recorded clear time, counting stops and the label keeps the last value written.
		if (isClearTime) {
			time+=Time.deltaTime * (countSpeed);
			if (GameInformation.ClearTime[stageCount]>time) {
				// Holds whole seconds, rounded up.
				int minutes = Mathf.CeilToInt(time);
				System.TimeSpan t = System.TimeSpan.FromSeconds(minutes);
				string answer=new System.DateTime(t.Ticks).ToString("HH:mm:ss");
				clearTimeValue.text = answer;
			
			}
			else
			{
				isClearTime = false;
			}
		}
			
	}
		
	/// <summary>
	/// Advances the stage-progress counters only when the furthest unlocked stage is cleared. If
	/// StageAvailable equals ChangeStageAvail, both ChangeStageAvail and TempStageNumber rise by
	/// one; otherwise, if it equals TempStageNumber, only TempStageNumber rises. Replaying an
	/// earlier stage matches neither and changes nothing.
	/// </summary>
	public void CheckExp()
	{
		if (GameInformation.StageAvailable==GameInformation.ChangeStageAvail) {
			GameInformation.ChangeStageAvail++;
			GameInformation.TempStageNumber++;
		}
		else if(GameInformation.StageAvailable==GameInformation.TempStageNumber)
		{
			GameInformation.TempStageNumber++;
		}
		// stageCount is fixed here for the whole chain and stored under "currentStage" in
		// PlayerPrefs.
		stageCount=GameInformation.StageAvailable;
		PlayerPrefs.SetInt ("currentStage", stageCount);
		StartCoroutine (ClearTimeAnim());
	}

	/// <summary>
	/// Waits 1.55 scaled seconds so the clear-time row appears after the opening jingle starts.
	/// </summary>
	IEnumerator ClearTimeAnim()
	{
		yield return new WaitForSeconds (1.55f);
		// Scales the counter so long clears still count in a short span. Under 30 seconds the
		// speed is Mathf.RoundToInt(24.5), which rounds to the even 24. Otherwise it is 24.5 times
		// ClearTime/30, so a 60-second clear gives 49 and finishes counting in about 1.2 seconds.
		if (GameInformation.ClearTime[stageCount]<30) {
			countSpeed = Mathf.RoundToInt ((float) 24.5);
		} else {
			countSpeed = Mathf.RoundToInt ((float)(24.5* (GameInformation.ClearTime[stageCount]/30)));
		}

		// Forest stages take their title from the generator; other scenes use GameInformation.map.
		if (GameInformation.SceneName=="Forest") {
			StageName.text = GeneratorParent.forestGenerator.StageName;
		}else
		{
			StageName.text = GameInformation.map;
		}
		// The character portrait comes from the extras asset bundle at its recorded version, keyed
		// by the character number as text.
		playerImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",GameInformation.extrasBundleVersion,GameInformation.CharacterPlayer.ToString());
		playerImage.color = Color.white;
		StageName.gameObject.SetActive (true);
        playerInformationContainer.SetActive(true);
		enemiesDefeatedLabel.SetActive (true);
		// Reset before summing so the bonus reflects only this clear.
		GameInformation.MonsterTotalEXPBonus = 0;

		// Fills up to four rows of monsterDetail, one per column of MonsterOfficialSpawnCount. A
		// column's kills are the sum over all its rows, so counts of 2 and 1 give 3 kills. Each
		// row's children are fixed: 0 icon, 1 kills, 2 localized name, 3 event points, 4 exp.
		if (GameInformation.SceneName=="Forest") {
			arrowButton.SetActive(true);
			for (int i=0;i<4;i++) {
				// Columns beyond the array's width leave their row inactive.
				if (GameInformation.MonsterOfficialSpawnCount.GetLength(1)>i) {
					int dead=0;
					for (int a=0;a<GameInformation.MonsterOfficialSpawnCount.GetLength(0);a++) {
						dead+=GameInformation.MonsterOfficialSpawnCount[a,i];
					}
					// Digits and hyphens are stripped from the spawn name before matching bosses,
					// loading icons and localizing.
					bool isBoss = StageBossName.Contains(Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]",string.Empty));
					monsterDetail.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite =  (isBoss == false) ? 
						AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle",GameInformation.petIconBundleVersion,Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]",string.Empty)) : 
						AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle",GameInformation.StageBossBundleVersion,Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]",string.Empty));
					monsterDetail.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = dead.ToString();
					monsterDetail.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = Localization.Localize(Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]",string.Empty));
					monsterDetail.transform.GetChild(i).GetChild(3).GetComponent<Text>().text = "+"+(dead*GameInformation.MonsterEventPoints[i])+" Pts";
					monsterDetail.transform.GetChild(i).GetChild(3).GetComponent<Text>().color = Color.green;
					monsterDetail.transform.GetChild(i).GetChild(4).GetComponent<Text>().text = "" + (dead*GameInformation.MonsterExperienceBonus[i])+ " EXP";
					monsterDetail.transform.GetChild(i).GetChild(4).GetComponent<Text>().color = Color.green;
					monsterDetail.transform.GetChild(i).gameObject.SetActive (true);
					// Kills times the per-monster exp bonus; for example, 3 kills at 5 exp add 15.
					// MaxComboAnim adds the total to the bonus exp.
					GameInformation.MonsterTotalEXPBonus += (dead*GameInformation.MonsterExperienceBonus[i]);
				}
				}
			Debug.Log ("TotalExpBonus : " + GameInformation.MonsterTotalEXPBonus);
		}else{
			// In the boss scene, each player's share is their damage over the boss's total HP,
			// rounded to a whole percent; for example, 1200 of 4000 shows 30%.
			List<int> percentAge = new List<int> ();
			for (int k = 0; k < BossGenerator.bossGenerator.damageDealt.Count; k++) {
				int x = Mathf.RoundToInt ((float)BossGenerator.bossGenerator.damageDealt [k] / BossGenerator.bossGenerator.TotalMonsterBossHP * 100);
				percentAge.Add (x);
			}
			for(int i=0;i<percentAge.Count;i++){
				// Row i takes the second ':'-separated field of the i-th '+'-separated entry of
				// currentRoom. That string must list players in the same order as damageDealt and
				// hold at least as many entries.
				bossDetail.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = GameInformation.currentRoom.Split("+"[0]).ToList()[i].Split(":"[0])[1];
				bossDetail.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = percentAge[i]+"%";
				bossDetail.transform.GetChild(i).gameObject.SetActive (true);
			}
			bossDetail.SetActive (true);
			// Relabels the kills line to head the damage table.
			enemiesDefeatedLabel.GetComponent<Text> ().text = Localization.Localize ("Damage dealt:");
		}
		clearTimeValue.transform.parent.gameObject.SetActive (true);
		// The Update counter starts only now, after the delay and countSpeed are set.
		isClearTime = true;
		MaxComboAnim();
	}

	/// <summary>
	/// Shows combo, kills and exp, and keeps the best combo per stage in forest scenes only.
	/// </summary>
	void MaxComboAnim()
	{
		maxComboValue.transform.parent.gameObject.SetActive (true);
		if (GameInformation.SceneName=="Forest") {
			// Stores a new best when this run ties or beats the stored combo; the label shows the
			// stored best either way.
			if(GeneratorParent.forestGenerator.MaxCombo >= GameInformation.MaxCombo[stageCount])
			{
				GameInformation.MaxCombo[stageCount] = GeneratorParent.forestGenerator.MaxCombo;
				maxComboValue.text = GameInformation.MaxCombo[stageCount].ToString();
			}
			else
			{
				maxComboValue.text = GameInformation.MaxCombo[stageCount].ToString();
			}
		}
				
		enemiesDefeatedValue.transform.parent.gameObject.SetActive (true);
		enemiesDefeatedValue.text = GameInformation.MonsterTotal.ToString();
		StageExpValue.transform.parent.gameObject.SetActive (true);



		// Indexed by StageAvailable, which equals stageCount after CheckExp.
		StageExpValue.text =GameInformation.ExperienceAdditional[GameInformation.StageAvailable].ToString();

			BonusExpValue.transform.parent.gameObject.SetActive (true);
			// Bonus exp is the stage exp times the party multiplier for the final party size,
			// rounded, plus the monster kill bonus. For example, 200 stage exp at 0.1 with a
			// 15-exp kill bonus shows 35.
			BonusExpValue.text = "" + (Mathf.RoundToInt((GameInformation.ExperienceAdditional [GameInformation.StageAvailable]*GameInformation.PartyBonusExperience[GameInformation.PartyTotalPlayerAfterFinishStage]) )+GameInformation.MonsterTotalEXPBonus);
			BonusExpValue.color = Color.green;
			
		TotalExpValue.transform.parent.gameObject.SetActive (true);
		// The total is read back from the two labels, so both must hold plain integers; with the
		// figures above it shows 235.
		TotalExpValue.text ="" + (int.Parse (StageExpValue.text) + int.Parse (BonusExpValue.text));
		Star();
	}

	/// <summary>
	/// Awards stars only in solo play, outside a Photon room, and never lowers a stage's stored
	/// result. SS or S tier gives "3stars", A or B tier "2stars", and C tier "1star".
	/// StageStarAcount grows by the stars gained over the previous record; for example, going from
	/// "1star" to "3stars" adds 2.
	/// </summary>
	void Star()
	{
		if (!PhotonNetwork.inRoom) {
			// Tiers combine clear time against the target with remaining HP. Within the target,
			// the cut-offs are full HP, above 94%, 84%, 69% and 54%. Over the target, they drop to
			// 94%, 84% and 69% for the lower three tiers.
			if (GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp == GameInformation.MaxHp) {
				if (GameInformation.StageStarCtr [stageCount] != "3stars") GameInformation.StageStarAcount += 3 - StarsOf (GameInformation.StageStarCtr [stageCount]);
				GameInformation.StageStarCtr [stageCount] = "3stars";
			} else if (GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .94) {
				if (GameInformation.StageStarCtr [stageCount] != "3stars") GameInformation.StageStarAcount += 3 - StarsOf (GameInformation.StageStarCtr [stageCount]);
				GameInformation.StageStarCtr [stageCount] = "3stars";
			} else if ((GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .84) ||
				(GameInformation.ClearTime [stageCount] > GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .94)) {
				if (GameInformation.StageStarCtr [stageCount] != "2stars" && GameInformation.StageStarCtr [stageCount] != "3stars") {
					GameInformation.StageStarAcount += 2 - StarsOf (GameInformation.StageStarCtr [stageCount]);
					GameInformation.StageStarCtr [stageCount] = "2stars";
				}
			} else if ((GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .69) ||
				(GameInformation.ClearTime [stageCount] > GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .84)) {
				if (GameInformation.StageStarCtr [stageCount] != "2stars" && GameInformation.StageStarCtr [stageCount] != "3stars") {
					GameInformation.StageStarAcount += 2 - StarsOf (GameInformation.StageStarCtr [stageCount]);
					GameInformation.StageStarCtr [stageCount] = "2stars";
				}
			} else if ((GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .54) ||
				(GameInformation.ClearTime [stageCount] > GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .69)) {
				if (GameInformation.StageStarCtr [stageCount] != "1star" && GameInformation.StageStarCtr [stageCount] != "2stars" && GameInformation.StageStarCtr [stageCount] != "3stars") {
					GameInformation.StageStarCtr [stageCount] = "1star";
					GameInformation.StageStarAcount ++;
				}
			} else {
				// Below every tier, only an empty record is set to "0star", so earlier stars stay.
				if (string.IsNullOrEmpty (GameInformation.StageStarCtr [stageCount]))
					GameInformation.StageStarCtr [stageCount] = "0star";
			}
		}else{
			// In a room, only a null record is filled, and StageStarAcount is untouched.
			if (GameInformation.StageStarCtr [stageCount] == null)
				GameInformation.StageStarCtr [stageCount] = "0star";
		}
		StartCoroutine (Rank());
	}

	/// <summary>
	/// Returns the stars held by a stored record; null, empty, "0star" or any other text count as
	/// 0.
	/// </summary>
	private int StarsOf(string starCtr)
	{
		if (starCtr == "3stars") return 3;
		if (starCtr == "2stars") return 2;
		if (starCtr == "1star") return 1;
		return 0;
	}

	/// <summary>
	/// After 0.2 scaled seconds, activates the rank badge using the same tiers as Star, and the SS
	/// test compares HP truncated to whole numbers.
	/// </summary>
	IEnumerator Rank()
	{
		
		yield return new WaitForSeconds (0.2f);
		if (GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && (int)GameInformation.CurHp == (int)GameInformation.MaxHp) {
			rankSS.SetActive (true);	
			StageRank = "SS";
		} else if (GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .94) {
			rankS.SetActive (true);
			StageRank = "S";
		} else if ((GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .84) ||
		           (GameInformation.ClearTime [stageCount] > GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .94)) {
			rankA.SetActive (true);
			StageRank = "A";
		} else if ((GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .69) ||
		           (GameInformation.ClearTime [stageCount] > GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .84)) {
			rankB.SetActive (true);
			StageRank = "B";
		} else if ((GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .54) ||
		           (GameInformation.ClearTime [stageCount] > GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .69)) {
			rankC.SetActive (true);
			StageRank = "C";
		} else {
			rankD.SetActive (true);
		}
		StartCoroutine (GoldGain());
	}

	/// <summary>
	/// After 0.1 seconds, shows this run's looted gold (tempGold) plus a rank bonus of 250, 100,
	/// 85, 70, 55 or 0 from SS down to the lowest tier. For example, 420 looted at rank A shows
	/// 505.
	/// </summary>
	IEnumerator  GoldGain()
	{
		
		yield return new WaitForSeconds (0.1f);
		goldLootValue.transform.parent.gameObject.SetActive (true);
		int RankGold=0;
		if (GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && (int)GameInformation.CurHp == (int)GameInformation.MaxHp) {
			RankGold=250;
		} else if (GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .94) {
			RankGold=100;	
		} else if ((GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .84) ||
			(GameInformation.ClearTime [stageCount] > GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .94)) {
			RankGold=85;
		} else if ((GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .69) ||
			(GameInformation.ClearTime [stageCount] > GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .84)) {
			RankGold=70;
		} else if ((GameInformation.ClearTime [stageCount] <= GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .54) ||
			(GameInformation.ClearTime [stageCount] > GameInformation.TargetTime [stageCount] && GameInformation.CurHp > GameInformation.MaxHp * .69)) {
			RankGold=55;
		} else {
			RankGold=0;
		}
		goldLootValue.text = (GeneratorParent.forestGenerator.tempGold + RankGold).ToString();
		StartCoroutine (ExpSlider());
	}

	/// <summary>
	/// Reveals the exp bar in timed steps, sets isReadyToSlide, plays the bar sound, then hands off
	/// to MissionBackground.
	/// </summary>
	IEnumerator ExpSlider()
	{
		yield return new WaitForSeconds (0.5f);
		playerSlider.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.3f);

		isReadyToSlide = true;
		yield return new WaitForSeconds (0.01f);
		MemoryPool<MemoryPool_Sound,AudioSource>.Instance.NewItem("EXPBar");
		StartCoroutine (MissionBackground());
	}

	/// <summary>
	/// Fills the bar once for each level gained since pastLevel, at 0.015 per frame (about 67
	/// frames per full bar). At each full bar it resets to 0 and plays the level-up animation and
	/// sound. It then fills to the current exp fraction and stops exactly on it. Going from level 5
	/// to 7 runs two full fills, and with the default of 0 every level counts as gained.
	/// </summary>
	public IEnumerator CheckLeveUP(int pastLevel=0)
	{
		int diff = GameInformation.PlayerLevel - pastLevel;
		while (diff > 0) {
			playerSlider.value += 0.015f;
			if (playerSlider.value >= 1) {
				playerSlider.value = 0;
				levelUp.gameObject.SetActive (true);
				StartCoroutine (CompleteAnim ("animation"));
				MemoryPool<MemoryPool_Sound,AudioSource>.Instance.NewItem("LevelUp");
				StartCoroutine (LevelUpAnimation ());
			}
			else
			{
				// The bar is not full yet, so it waits a frame and keeps filling without counting
				// a level.
				yield return null;
				continue;
			}
			diff--;
			yield return null;
		}
		float tmpExpPer = GameInformation.Expirience/GameInformation.RequiredExp[Singleton<GameManager>.Instance.GetPlayerLevel()];
		while (playerSlider.value < tmpExpPer) {
			playerSlider.value += 0.015f;
			if (playerSlider.value >= tmpExpPer) {
				playerSlider.value = tmpExpPer;
			}
			yield return null;
		}
	}
	/// <summary>
	/// Updates the level label 0.7 seconds after a level-up, hides the animation and shows the bar
	/// again.
	/// </summary>
	IEnumerator LevelUpAnimation()
	{
		yield return new WaitForSeconds (0.7f);
		playerLevel.text = "LV. "+ GameInformation.PlayerLevel.ToString();
		playerSlider.gameObject.SetActive (true);
		levelUp.gameObject.SetActive (false);
		isReadyToSlide = true;
	}


	/// <summary>
	/// Reports each equipped companion's level-ups one request at a time. The previous level is the
	/// current level minus the levels gained, and the slot's counter is cleared after its request
	/// finishes. The loading panel opens only when slot 2 has a pending level-up, and any open one
	/// is closed at the end.
	/// </summary>
	IEnumerator isCompanionLevelUP()
	{
		yield return new WaitForSeconds (0);
		int ctr = 0;
		while(ctr<PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count)
		{
			if(totalPetLevelUp[ctr]!=0)
			{
				if(ctr==2)
					UIScreenManager.Instance.Show("LoadingWindowPanel2",string.Empty,-1);
				curLevel = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].PetItemData.petLevel - totalPetLevelUp[ctr];
				//Calculate Pet Levelups
				yield return StartCoroutine(LEVELUP_COMPANION_EQUIPPED(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].PetItemData.petName,PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].PetItemData.petAttackMin,PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].PetItemData.petAttackMax,PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].PetItemData.petMaxHP,PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].PetItemData.petDefense,PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].PetItemData.petCritRate,PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].SlotIndex,curLevel,PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].PetItemData.petGrade.ToString(),ctr,PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].PetItemData.petLevel,(int)PetInventoryDataHandler.Instance.PetInventorySlotList[PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ctr].SlotIndex].PetItemData.pveRequiredEXP));
				totalPetLevelUp[ctr] = 0;
			}
			ctr++;
		}
		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if(loadingWindowScreen!=null)
			loadingWindowScreen.OnBack();
	}

	/// <summary>
	/// Collects item IDs and current exp of every equipped companion in slot order. With none
	/// equipped, it marks "non" and sends nothing.
	/// </summary>
	IEnumerator hasCompanionEquip()
	{
		for(int i=0;i<PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count;i++)
		{
			if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED)
			{
				CompanionInventoryIDs += PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.itemID.ToString ()+",";
				CompanionInventoryCurExps +=PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.pveCurrentEXP.ToString () +",";
			}
		}
		if (string.IsNullOrEmpty (CompanionInventoryIDs)) {
			CompanionInventoryIDs = "non";
		} else {
			// Trailing commas are dropped before the lists are appended, for example as
			// "12,15+340,80+", ahead of the level-up records.
			CompanionInventoryIDs = CompanionInventoryIDs.Remove (CompanionInventoryIDs.Length - 1);
			CompanionInventoryCurExps = CompanionInventoryCurExps.Remove (CompanionInventoryCurExps.Length - 1);
			CompanionDataExps += CompanionInventoryIDs + '+'+CompanionInventoryCurExps +"+";
			yield return StartCoroutine (doesCompanionLevelup ());
		}
	}
	/// <summary>
	/// Appends one record per slot with a pending level-up and resets that slot's counter. For
	/// example, "12:4:5:30:500:20:0.05" is item 12 going from level 4 to 5. PetEquipSlotList may
	/// hold at most four entries, the length of totalPetLevelUp.
	/// </summary>
	IEnumerator doesCompanionLevelup()
	{
		bool isEquippedCompanionLevelup = false;
		for(int i=0;i<PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count;i++)
		{
			if(totalPetLevelUp[i]!=0)
			{
				isEquippedCompanionLevelup = true;
				curLevel = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petLevel - totalPetLevelUp[i];
				totalPetLevelUp[i] = 0;

				CompanionDataExps +=PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.itemID.ToString()+ ':' + curLevel.ToString() 
				+':'+PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petLevel+':'
				+ PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petAttackMin.ToString()+':'
				+ PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petMaxHP.ToString()+':'	
				+ PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petDefense.ToString()+':'	
				+ PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petCritRate.ToString()+',';


			}
		}
		if(isEquippedCompanionLevelup)
		{	
			// Trims only when a record was added, so the "+" ending the ids and exps part stays
			// otherwise; the payload is posted in both cases.
			CompanionDataExps = CompanionDataExps.Remove (CompanionDataExps.Length - 1);
		}
		yield return StartCoroutine(CompanionExperience(CompanionDataExps));
	}

	/// <summary>
	/// In the boss scene, waits five seconds, flags the lobby return, leaves the Photon room if
	/// connected and loads the loading screen. In the forest scene, hides the auto-play buttons,
	/// gathers achievement flags for the drop request, and runs the companion upload only after the
	/// drops finish.
	/// </summary>
	IEnumerator MissionBackground()
	{
		if (GameInformation.SceneName=="ForestBoss") {
			yield return new WaitForSeconds (5);
			GameInformation.ToLobby = true;
			if (PhotonNetwork.connected) {
				GameInformation.connectToJoinedLobby = false;
				PhotonNetwork.LeaveRoom();
			}
			Time.timeScale=1;
			Application.LoadLevel ("LoadingScreen");
		} else {
			GeneratorParent.forestGenerator.AutoPlayButtonOff.SetActive (false);
			GeneratorParent.forestGenerator.AutoPlayButtonOn.SetActive (false);

			int isSolo=0,Equip3StarPet=0;
			for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++) {
			
				if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED) {
					// isSolo becomes 1 as soon as any companion is equipped; Equip3StarPet counts
					// equipped companions of three stars or more.
					isSolo = 1;
					if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petGrade == PetItem.PetGrade.THREESTAR ||
						PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petGrade == PetItem.PetGrade.FOURSTAR ||
						PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petGrade == PetItem.PetGrade.FIVESTAR ||
						PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petGrade == PetItem.PetGrade.SIXSTAR) {
						Equip3StarPet++;
					}
				}
			}

			int isTrickster = 0, isBeast = 0, stageRank = 0;
			// These flags read StageRank, so Rank must already have run, which the chain ensures.
			if (!GeneratorParent.forestGenerator.doesAttack && StageRank == "A")
				isTrickster = 1;

			if (!GeneratorParent.forestGenerator.doesUseSkill) {
				if (StageRank == "A" || StageRank == "S" || StageRank == "SS") {
					isBeast = 1;
				}
			}

			// Counts this clear toward the no-auto-play achievement when auto play was never used.
			if (!GeneratorParent.forestGenerator.didUseAuto)
				AchievementNotification.achievementNotification.countNotUseAutoPlay++;



			if (StageRank == "SS")
				stageRank = 1;
			
			// The stage is sent 1-based, and the last argument is the recorded clear time.
			yield return StartCoroutine (DropSystem.Instance.DropItemServer (stageCount + 1, isSolo, Equip3StarPet, isTrickster, isBeast, stageRank, GameInformation.ClearTime[stageCount]));
			// The PvE team's share of the clear's exp.
			yield return StartCoroutine (hasCompanionEquip ());

		}
	}
	/// <summary>
	/// Plays the named Spine animation once and waits for its duration, taken from the skeleton
	/// data, then clears the animation and hides the object.
	/// </summary>
	IEnumerator CompleteAnim (string DoneAnim)
	{
		levelUp.AnimationName = DoneAnim;
		yield return new WaitForSeconds (levelUp.skeletonDataAsset.GetSkeletonData (true).FindAnimation (DoneAnim).duration);
		levelUp.AnimationName = null;
		levelUp.gameObject.SetActive (false);
	}

	/// <summary>
	/// Scrolls the monster list one column left and redraws the four rows. Row index is the column
	/// minus slotCounter, so with slotCounter at 1, columns 1 to 4 fill rows 0 to 3. Nothing
	/// happens at the first column.
	/// </summary>
	public void OnLeftArrowButtonClick()
	{
		if (slotCounter > 0) {
			slotCounter--;
			for (int i=slotCounter;i<4+slotCounter;i++) {
				if (GameInformation.MonsterOfficialSpawnCount.GetLength(1)>i) {
					int dead=0;
					for (int a=0;a<GameInformation.MonsterOfficialSpawnCount.GetLength(0);a++) {
						dead += GameInformation.MonsterOfficialSpawnCount [a, i];
					}
					string monsterName = Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]",string.Empty);
					bool isBoss = StageBossName.Contains(monsterName);
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(0).GetComponent<Image> ().sprite = (isBoss == false) ?
						AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle",GameInformation.petIconBundleVersion,monsterName) :
						AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle",GameInformation.StageBossBundleVersion,monsterName);
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(1).GetComponent<Text>().text = dead.ToString();
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(2).GetComponent<Text>().text = Localization.Localize(monsterName);
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(3).GetComponent<Text>().text = "+"+(dead*GameInformation.MonsterEventPoints[i])+" Pts";
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(4).GetComponent<Text>().text = "" + (dead*GameInformation.MonsterExperienceBonus[i])+ " EXP";
				}
			}	
		}
	}

	/// <summary>
	/// Scrolls one column right only when more than four monsters spawned and the last row has not
	/// yet reached the last name. With six names, slotCounter stops at 2, showing columns 2 to 5.
	/// </summary>
	public void OnRightArrowButtonClick()
	{
		if (slotCounter < GameInformation.MonsterNameSpawn.Length -4 && GameInformation.MonsterNameSpawn.Length >= 5) {
			slotCounter++;
			for (int i=slotCounter;i<4+slotCounter;i++) {
				if (GameInformation.MonsterOfficialSpawnCount.GetLength(1)>i) {
					int dead=0;
					for (int a=0;a<GameInformation.MonsterOfficialSpawnCount.GetLength(0);a++) {
						dead+=GameInformation.MonsterOfficialSpawnCount[a,i];
					}
					string monsterName = Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]",string.Empty);
					bool isBoss = StageBossName.Contains(monsterName);
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(0).GetComponent<Image> ().sprite = (isBoss == false) ?
						AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle",GameInformation.petIconBundleVersion,monsterName) :
						AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle",GameInformation.StageBossBundleVersion,monsterName);
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(1).GetComponent<Text>().text = dead.ToString();
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(2).GetComponent<Text>().text = Localization.Localize(monsterName);
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(3).GetComponent<Text>().text = "+"+(dead*GameInformation.MonsterEventPoints[i])+" Pts";
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(4).GetComponent<Text>().text = "" + (dead*GameInformation.MonsterExperienceBonus[i])+ " EXP";
				}
			}	
		}
	}

	/// <summary>
	/// Posts each companion slot's inventory index and current exp, with a check value hashed by
	/// MD5 from the user ID, character number and the key value from timerLoadingScreen. A network
	/// error restarts the whole request. "errno" and "3" close the loading panel and show an error,
	/// and "0" clears the per-slot arrays.
	/// </summary>
	IEnumerator UPDATE_EXP_COMPANION(bool[] isSlotEquip)
	{

		for (int k = 0; k < isSlotEquip.Length;k++) {
			if (isSlotEquip [k]) {
				equipSlot_Slot_INDEX [k] = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [k].SlotIndex+1; 
				equipSlot_EXP [k] = (int)PetInventoryDataHandler.Instance.PetInventorySlotList [PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [k].SlotIndex].PetItemData.pveCurrentEXP; 
			} else {
				equipSlot_Slot_INDEX [k] = -1;
			}
		}

		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);

		string UPDATE_COMPANION_CURRENT_EXP_URL ="https://www.gamestudio.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_LevelUp/Companion_LevelUp/Update_CompanionExp.php";
		WWWForm Update_CompanionEXP_Form = new WWWForm ();

		Update_CompanionEXP_Form.AddField ("idnum",GameInformation.UserIDRandNumber);
		Update_CompanionEXP_Form.AddField ("chargen",GameInformation.CharacterPlayer);
		Update_CompanionEXP_Form.AddField ("codec",code);

		Update_CompanionEXP_Form.AddField ("slot1",equipSlot_Slot_INDEX[0]);
		Update_CompanionEXP_Form.AddField ("expslot1",equipSlot_EXP[0]);

		Update_CompanionEXP_Form.AddField ("slot2",equipSlot_Slot_INDEX[1]);
		Update_CompanionEXP_Form.AddField ("expslot2",equipSlot_EXP[1]);

		Update_CompanionEXP_Form.AddField ("slot3",equipSlot_Slot_INDEX[2]);
		Update_CompanionEXP_Form.AddField ("expslot3",equipSlot_EXP[2]);

		Update_CompanionEXP_Form.AddField ("slot4",equipSlot_Slot_INDEX[3]);
		Update_CompanionEXP_Form.AddField ("expslot4",equipSlot_EXP[3]);


		WWW UPDATE_COMPANION_CURRENT_EXP_post = new WWW (UPDATE_COMPANION_CURRENT_EXP_URL,Update_CompanionEXP_Form);
		yield return UPDATE_COMPANION_CURRENT_EXP_post.Get;

		if (UPDATE_COMPANION_CURRENT_EXP_post.error != null) {
			yield return StartCoroutine (UPDATE_EXP_COMPANION (isSlotEquip));

		} else {
			if (UPDATE_COMPANION_CURRENT_EXP_post.text == "errno") {
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if(loadingWindowScreen!=null)
					loadingWindowScreen.OnBack();
				UIScreenManager.Instance.Show("DynamicErrorPanel",string.Empty,-1);
				DynamicErrorScreen dynamicErrorPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorPanel.InitializeMessage("Invalid Code");
			
			} else if (UPDATE_COMPANION_CURRENT_EXP_post.text == "3") {
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if(loadingWindowScreen!=null)
					loadingWindowScreen.OnBack();
				UIScreenManager.Instance.Show("DynamicErrorPanel",string.Empty,-1);
				DynamicErrorScreen dynamicErrorPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorPanel.InitializeMessage("Database Query Problem");
			
			}
			else if (UPDATE_COMPANION_CURRENT_EXP_post.text == "0") {
				for (int k = 0; k < isSlotEquip.Length;k++) {
					hasEquipCompanionSlot [k] = false;
					equipSlot_Slot_INDEX [k] = 0;
					equipSlot_EXP [k] = 0;
				}
			}
		}
	}


	/// <summary>
	/// Sends one companion's stats, its level before and after, and the required exp to the
	/// level-up endpoint; petslot is the inventory index plus one. A network error repeats the same
	/// request. A reply such as "0,35,48,620,22,0.06" overwrites that equip slot's stats in order:
	/// min attack, max attack, HP, defense, crit rate.
	/// </summary>
	IEnumerator LEVELUP_COMPANION_EQUIPPED(string PetName,int Pet_MINATK,int Pet_MAXATK,int Pet_HP,int Pet_DEF,float Pet_CRITRATE,int Pet_INVENTORY_SLOT,int Pet_CURLEVEL,string Pet_GRADE,int PET_EQUIPSLOT,int Pet_LEVELUP_LEVEL,int Pet_LEVELUP_REQUIRED_EXP)
	{

		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);

		string LEVELUP_COMPANION_URL ="https://www.gamestudio.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_LevelUp/Companion_LevelUp/Calculate_Companion_Levelup.php";
		WWWForm Levelup_Companion_Form = new WWWForm ();

		Levelup_Companion_Form.AddField ("idnum",GameInformation.UserIDRandNumber);
		Levelup_Companion_Form.AddField ("chargen",GameInformation.CharacterPlayer);
		Levelup_Companion_Form.AddField ("codec",code);

		Levelup_Companion_Form.AddField ("petname",PetName);
		Levelup_Companion_Form.AddField ("petminatk",Pet_MINATK);
		Levelup_Companion_Form.AddField ("petmaxatk",Pet_MAXATK);
		Levelup_Companion_Form.AddField ("pethp",Pet_HP);
		Levelup_Companion_Form.AddField ("petdef",Pet_DEF);
		Levelup_Companion_Form.AddField ("petcritrate",Pet_CRITRATE.ToString());
		Levelup_Companion_Form.AddField ("petslot",Pet_INVENTORY_SLOT+1);
		Levelup_Companion_Form.AddField ("petlevel",Pet_CURLEVEL);
		Levelup_Companion_Form.AddField ("petgrade",Pet_GRADE);

		Levelup_Companion_Form.AddField ("petlevelup",Pet_LEVELUP_LEVEL);
		Levelup_Companion_Form.AddField ("levelup_requiredEXP",Pet_LEVELUP_REQUIRED_EXP);


		WWW LEVELUP_COMPANION_post = new WWW (LEVELUP_COMPANION_URL,Levelup_Companion_Form);
		yield return LEVELUP_COMPANION_post.Get;

		if (LEVELUP_COMPANION_post.error != null) {
			yield return StartCoroutine (LEVELUP_COMPANION_EQUIPPED (PetName,Pet_MINATK,Pet_MAXATK,Pet_HP,Pet_DEF,Pet_CRITRATE,Pet_INVENTORY_SLOT,Pet_CURLEVEL,Pet_GRADE,PET_EQUIPSLOT,Pet_LEVELUP_LEVEL,Pet_LEVELUP_REQUIRED_EXP));
		} else {
			// "nopet" and "3" close the loading panel and show an error; any other reply whose
			// first field is not "0" is ignored.
			if (LEVELUP_COMPANION_post.text == "nopet") {
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if(loadingWindowScreen!=null)
					loadingWindowScreen.OnBack();
				UIScreenManager.Instance.Show("DynamicErrorPanel",string.Empty,-1);
				DynamicErrorScreen dynamicErrorPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorPanel.InitializeMessage("No Data");

			} else if (LEVELUP_COMPANION_post.text == "3") {
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if(loadingWindowScreen!=null)
					loadingWindowScreen.OnBack();
				UIScreenManager.Instance.Show("DynamicErrorPanel",string.Empty,-1);
				DynamicErrorScreen dynamicErrorPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorPanel.InitializeMessage("Database Query Problem");

			} else if (LEVELUP_COMPANION_post.text.Split (","[0])[0] == "0") {
				string[] Passed_Values = LEVELUP_COMPANION_post.text.Split (","[0]);				
				PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [PET_EQUIPSLOT].PetItemData.petAttackMin =int.Parse(Passed_Values [1]);
				PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [PET_EQUIPSLOT].PetItemData.petAttackMax =int.Parse(Passed_Values [2]);
				PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [PET_EQUIPSLOT].PetItemData.petMaxHP =int.Parse(Passed_Values [3]);
				PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [PET_EQUIPSLOT].PetItemData.petDefense =int.Parse(Passed_Values [4]);
				PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [PET_EQUIPSLOT].PetItemData.petCritRate =float.Parse(Passed_Values [5]);
				// The inventory entry copies the equip slot's level so both lists show the same
				// level.
				PetInventoryDataHandler.Instance.PetInventorySlotList [PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[PET_EQUIPSLOT].SlotIndex].PetItemData.petLevel=PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [PET_EQUIPSLOT].PetItemData.petLevel;

			}
		}

	}
		
	/// <summary>
	/// Sends the player level captured in Show, before this clear's exp, to the shared level-up
	/// routine.
	/// </summary>
	IEnumerator PlayerLevelUp()
	{
		yield return StartCoroutine (ServerFunction.Forest.PlayerLevelUP(charLevelholder));
	}

	/// <summary>
	/// Skips the upload while the database checker reports no internet or no server; otherwise
	/// posts the payload and repeats it on a network error.
	/// </summary>
	IEnumerator CompanionExperience(string CompanionData)
	{
		if(DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
		{
			yield break;
		}
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);
		string CompanionDataUpdate_Url ="https://www.gamestudio.example/DatabasePhp/UpdatePlayerData_SP/Companion/Pet_Levelup.php";
		WWWForm CompanionDataUpdate_Form = new WWWForm ();
		CompanionDataUpdate_Form.AddField ("idnum",GameInformation.UserIDRandNumber);
		CompanionDataUpdate_Form.AddField ("chargen",GameInformation.CharacterPlayer);
		CompanionDataUpdate_Form.AddField ("codec",code);
		CompanionDataUpdate_Form.AddField ("data",CompanionData);
		WWW CompanionDataUpdate_post = new WWW (CompanionDataUpdate_Url,CompanionDataUpdate_Form);
		yield return CompanionDataUpdate_post.Get;
		if (CompanionDataUpdate_post.error != null) {
			yield return StartCoroutine (CompanionExperience (CompanionData));
		}
		else {
			try
			{		
				// "1" and "3" show error panels, and "xps" changes nothing.
				if (CompanionDataUpdate_post.text =="1") {
					LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
					if(loadingWindowScreen!=null)
						loadingWindowScreen.OnBack();
					UIScreenManager.Instance.Show("DynamicErrorPanel",string.Empty,-1);
					DynamicErrorScreen dynamicErrorPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					dynamicErrorPanel.InitializeMessage("Input Error");
				}else if (CompanionDataUpdate_post.text =="3") {
					LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
					if(loadingWindowScreen!=null)
						loadingWindowScreen.OnBack();
					UIScreenManager.Instance.Show("DynamicErrorPanel",string.Empty,-1);
					DynamicErrorScreen dynamicErrorPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					dynamicErrorPanel.InitializeMessage("Data Error");
				} else if (!(CompanionDataUpdate_post.text == "xps")) {
					// Any other reply is six '+'-separated lists: ids, min attack, max attack, max
					// HP, defense, crit rate. Each list is comma-separated and aligned by index.
					string[] Data = CompanionDataUpdate_post.text.Split ('+');
					string[] Companion_Inventory_IDs = Data[0].Split (','); 
					string[] Companion_Inventory_MIN_ATK = Data[1].Split (',');
					string[] Companion_Inventory_MAX_ATK = Data[2].Split (',');
					string[] Companion_Inventory_MAX_HP = Data[3].Split (',');
					string[] Companion_Inventory_DEF = Data[4].Split (',');
					string[] Companion_Inventory_CRITRATE = Data[5].Split (',');

					for (int a = 0; a < Companion_Inventory_IDs.Length; a++) {
						// Each entry updates the equipped companion with that id. An id missing
						// from the equipped list or a malformed number throws inside the try, and
						// the error panel shows the exception message.
						PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find (x => x.PetItemData.itemID.Equals (int.Parse (Companion_Inventory_IDs [a]))).PetItemData.petAttackMin = int.Parse (Companion_Inventory_MIN_ATK [a]);
						PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find (x => x.PetItemData.itemID.Equals (int.Parse (Companion_Inventory_IDs [a]))).PetItemData.petAttackMax = int.Parse (Companion_Inventory_MAX_ATK [a]);
						PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find (x => x.PetItemData.itemID.Equals (int.Parse (Companion_Inventory_IDs [a]))).PetItemData.petMaxHP = int.Parse (Companion_Inventory_MAX_HP [a]);
						PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find (x => x.PetItemData.itemID.Equals (int.Parse (Companion_Inventory_IDs [a]))).PetItemData.petDefense = int.Parse (Companion_Inventory_DEF [a]);
						PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find (x => x.PetItemData.itemID.Equals (int.Parse (Companion_Inventory_IDs [a]))).PetItemData.petCritRate = float.Parse (Companion_Inventory_CRITRATE [a]);

					}

				}
			}catch(System.Exception ex)
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel",string.Empty,-1);
				DynamicErrorScreen dynamicErrorPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorPanel.InitializeMessage(ex.Message);
			}
		}
	}

	/// <summary>
	/// Hides networked objects instead of destroying them by disabling the first Renderer found on
	/// each PhotonView or its children. Every PhotonView object therefore needs one, or the loop
	/// throws.
	/// </summary>
	public void HidePhotonViewObj()
	{
		List<PhotonView> photonViewsToDestroy = new List<PhotonView>();
		photonViewsToDestroy = FindObjectsOfType<PhotonView>().ToList();
		foreach (PhotonView curPV in photonViewsToDestroy) {
			curPV.GetComponentInChildren<Renderer> ().enabled = false;
		}
	}
}
