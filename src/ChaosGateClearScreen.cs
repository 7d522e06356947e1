/*
 * Runs the results screen shown after a stage clear. Show fills the player header and starts
 * ClearTimeAnim; that coroutine sets isClearTime, and Update turns the flag into GoldGain, which
 * starts ExpSlider, which starts MissionBackground. MissionBackground builds a companion
 * experience string through hasCompanionEquip and doesCompanionLevelup, and CompanionExperience
 * posts that string and writes the returned stats into PetItemData. Star grades the clear from
 * time and HP and keeps the best rating seen for each stage. The buttons either hand off to
 * forestGenerator actions or open inventory and shop panels, and opening a panel stops the
 * countdown. The network coroutines retry by restarting themselves after a transport error.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Each reveal step is a coroutine or method that starts the next one, so the order of the chain
/// decides when each result row appears. Per-stage values are read through stageCount, which Show
/// fixes before the chain starts.
/// </summary>
public class ChaosGateClearScreen : ActiveScreen {
	
	public GameObject stageClearButtonContainer;
	public GameObject playerInformationContainer;
	public Button replayButton;
	public Button returnWorldButton;
	public Button backToLobbyButton;
	
	public Text clearTimeValue;
	public Text maxComboValue;
	public Text enemiesDefeatedValue;
	
	public Text StageExpValue;
	public Text BonusExpValue;
	public Text TotalExpValue;
	public Text goldLootValue;
	public Text RPValue;
	public Text StageName;
	
	public Slider playerSlider;
	public Image playerImage;
	public Text playerName;
	public Text playerLevel;
	
	public GameObject arrowButton;
	public GameObject monsterDetail;
	public GameObject enemiesDefeatedLabel;
	
	public GameObject newItem;
	public GameObject newSkill;
	public GameObject newCompanion;
	
	/// <summary>
	/// These strings are shared by the companion coroutines: hasCompanionEquip fills the ID and EXP
	/// lists, doesCompanionLevelup appends level-up entries to CompanionDataExps, and
	/// CompanionExperience sends the result as the data field.
	/// </summary>
	private string CompanionInventoryIDs = "";
	private string CompanionInventoryCurExps = "";
	private string CompanionDataExps = "";
	
	/// <summary>
	/// Index into the per-stage arrays ClearTime, TargetTime, MaxCombo and StageStarCtr, copied
	/// from StageAvailable in Show.
	/// </summary>
	int stageCount;
	/// <summary>
	/// Set in ClearTimeAnim from the clear time, e.g. a 60 second clear gives RoundToInt(24.5 × 2)
	/// = 49.
	/// </summary>
	int countSpeed;
	/// <summary>
	/// Companion level before this clear's gains, worked out per slot in doesCompanionLevelup.
	/// </summary>
	int curLevel;
	/// <summary>
	/// Index of the first monster type shown in the four-slot monster panel, moved by the arrow
	/// buttons.
	/// </summary>
	int slotCounter;

	/// <summary>
	/// All three arrays have four entries, one per companion equip slot, matching the four slot/exp
	/// pairs that UPDATE_EXP_COMPANION posts.
	/// </summary>
	int[] totalPetLevelUp								= new int[4];
	/// <summary>
	/// Holds a 1-based inventory slot for an equipped slot, or -1 when the slot is empty.
	/// </summary>
	int[] equipSlot_Slot_INDEX							= new int[4];
	int[] equipSlot_EXP									= new int[4];
	
	/// <summary>
	/// Set to false for every slot when the EXP update reply is "0".
	/// </summary>
	bool[] hasEquipCompanionSlot						= new bool[4];

	/// <summary>
	/// Experience fraction shown on playerSlider.
	/// </summary>
	float sliderValueCount;

	float time;
	/// <summary>
	/// Each panel button puts this back to MAX_TIMER and hides countdownLabel.
	/// </summary>
	float countdownTimer								= MAX_TIMER;
	const float MAX_TIMER								= 10f;
	
	/// <summary>
	/// Handoff flag: ClearTimeAnim sets it at its end and Update consumes it to start GoldGain.
	/// </summary>
	bool isClearTime;
	/// <summary>
	/// Set by ExpSlider once the bar has been shown.
	/// </summary>
	bool isReadyToSlide;
	bool isTimerActive;
	
	public Text countdownLabel;
	/// <summary>
	/// Cleared when the item or companion inventory is opened from this screen.
	/// </summary>
	bool isItemNew;
	bool isCompanionNew;

	/// <summary>
	/// Hides the item, companion and skill "new" markers; each panel button calls this last.
	/// </summary>
	private void CloseNewAnimation()
	{
		newItem.gameObject.SetActive(false);
		newCompanion.gameObject.SetActive(false);
		newSkill.gameObject.SetActive(false);
	}
	/// <summary>
	/// Plays the tap sound from the sound pool, then lets forestGenerator handle the replay.
	/// </summary>
	public void OnReplayButtonClick(){
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("ButtonTap"); //buttontap audio
		GeneratorParent.forestGenerator.OnReplayAction();

	}
	public void OnClickReturnVillageButton(){
		
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("ButtonTap"); //buttontap audio
		GeneratorParent.forestGenerator.OnClickReturnVillageAction();
	}
	
	public void OnClickReturnWorldMapButton(){
		
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("ButtonTap"); //buttontap audio
		// The chat box is closed before handing off to the world map action.
		ChatUI.chatUi.OpenChatBox = false;
		GeneratorParent.forestGenerator.OnClickReturnWorldMapAction();
	}
	public void OnClickNextStageButton(){
		
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("ButtonTap"); //buttontap audio

		GeneratorParent.forestGenerator.OnClickNextStageAction();
	}
	/// <summary>
	/// Does nothing while in a Photon room. Otherwise it shows the loading window, stops the
	/// countdown and asks a LobbyHUDScreen to open the inventory.
	/// </summary>
	public void OnClickItemInventoryButton()
	{
		if (PhotonNetwork.inRoom) { return; }

		SoundManager.Instance.PlaySFX("ButtonTap");
		UIScreenManager.Instance.Show("LoadingWindowPanel2",string.Empty, -1);
		
		isTimerActive = false;
		countdownTimer = MAX_TIMER;
		countdownLabel.gameObject.SetActive(false);
		isItemNew = false;
		// A recorded weapon or accessory sale clears that category's first-load flag. The sale
		// flag is reset too, so this happens once per sale.
		if(AchievementNotification.achievementNotification.isSoldWeapon){
			InventoryDataHandler.Instance.FirstLoadWeapon = false;
			AchievementNotification.achievementNotification.isSoldWeapon = false;
		}
		
		if(AchievementNotification.achievementNotification.isSoldAccessory){
			InventoryDataHandler.Instance.FirstLoadAccessory = false;
			AchievementNotification.achievementNotification.isSoldAccessory = false;
		}
		CloseNewAnimation();

		// Every click adds a new LobbyHUDScreen component to this object, and its coroutine runs
		// on this screen's MonoBehaviour.
		LobbyHUDScreen LHS = gameObject.AddComponent(typeof(LobbyHUDScreen)) as LobbyHUDScreen;
		StartCoroutine(LHS.ShowInventoryPanel());
	}
	
	public void OnClickSkillInventoryButton()
	{
		// Blocked until the forest tutorial is done and while in a Photon room.
		if (!GameInformation.IsForestTutorialDones)
		    return;

		if (PhotonNetwork.inRoom) { return; }

		SoundManager.Instance.PlaySFX("ButtonTap");
		UIScreenManager.Instance.Show("LoadingWindowPanel2",string.Empty, -1);
		
		isTimerActive = false;
		countdownTimer = MAX_TIMER;
		countdownLabel.gameObject.SetActive(false);
		GeneratorParent.forestGenerator.isNewSkill = false;
		
		// The first open loads skill data through LobbyHUDScreen and sets
		// IsFirstLoadSkillsInventory. Later opens show SkillsPanel directly.
		if(!SkillsDataHandler.Instance.IsFirstLoadSkillsInventory){
			LobbyHUDScreen LHS = gameObject.AddComponent(typeof(LobbyHUDScreen)) as LobbyHUDScreen;
			StartCoroutine(LHS.Load_Init_Player_Skills_Info());
			SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = true;
		}
		else{
		    UIScreenManager.Instance.Show("SkillsPanel", string.Empty, -1);
		}
		CloseNewAnimation();
	}
	
	public void OnClickCompanionInventory()
	{
		if (!GameInformation.IsForestTutorialDones)
		    return;

		if (PhotonNetwork.inRoom) { return; }

		SoundManager.Instance.PlaySFX("ButtonTap");
		UIScreenManager.Instance.Show("LoadingWindowPanel2",string.Empty, -1);
		
		isTimerActive = false;
		countdownTimer = MAX_TIMER;
		countdownLabel.gameObject.SetActive(false);
		isCompanionNew = false;

		// When the pet inventory has not been loaded, LobbyHUDScreen loads and shows it. Otherwise
		// the equip, inventory and back panels are shown directly.
		if (!PetInventoryDataHandler.Instance.IsFirstLoadPetInventory)
		{
			LobbyHUDScreen LHS = gameObject.AddComponent(typeof(LobbyHUDScreen)) as LobbyHUDScreen;
			StartCoroutine(LHS.ShowCompanionInventory());
		}
		else
		{
			UIScreenManager.Instance.Show("CompanionPVEEquipPanel", string.Empty, -1);
			UIScreenManager.Instance.Show("CompanionInventoryPanel", string.Empty, -1);
			UIScreenManager.Instance.Show("BackPanel", string.Empty, -1);
		}
		CloseNewAnimation();
	}
	
	/// <summary>
	/// Opens the shop panels directly, without the loading window the inventory buttons use.
	/// </summary>
	public void OnClickItemMall()
	{
		if (!GameInformation.IsForestTutorialDones)
		    return;

		if (PhotonNetwork.inRoom) { return; }

		SoundManager.Instance.PlaySFX("ButtonTap");
		UIScreenManager.Instance.Show("ShopWelcomePanel", string.Empty, -1);
		UIScreenManager.Instance.Show("BackPanel", string.Empty, -1);
		
		isTimerActive = false;
		countdownTimer = MAX_TIMER;
		countdownLabel.gameObject.SetActive(false);
		CloseNewAnimation();
	}

	/// <summary>
	/// Prepares the header and starts the reveal chain with ClearTimeAnim.
	/// </summary>
	public override void Show(){
		
		ChatUI.chatUi.OpenChatBox = false;
		
		base.Show();
		// WaitForSeconds uses scaled time, so restoring timeScale to 1 keeps the reveal coroutines
		// from stalling or speeding up if gameplay changed it.
		Time.timeScale = 1f;

		playerName.text = GameInformation.FinalUsername;
		playerLevel.text = "LV. "+GameInformation.PlayerLevel;
		// Current experience over the requirement for the GameManager level, so the bar stays
		// within 0 to 1 while experience is below that requirement.
		sliderValueCount  = (GameInformation.Expirience/GameInformation.RequiredExp[Singleton<GameManager>.Instance.GetPlayerLevel()]);
		playerSlider.value = sliderValueCount;
				
		SoundManager.Instance.StopBGM();
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageCleared");
		// A Canvas with overrideSorting lets this screen set its own sorting order apart from its
		// parent canvas.
		gameObject.AddComponent<Canvas>();
		gameObject.GetComponent<Canvas>().overrideSorting = true;
		gameObject.GetComponent<Canvas>().sortingOrder = 0;
		// Captured here so every later per-stage lookup uses the same stage.
		stageCount = GameInformation.StageAvailable;
		StartCoroutine(ClearTimeAnim());
	}

	/// <summary>
	/// Polls the handoff flag. It is reset before GoldGain starts, so each set starts exactly one
	/// coroutine.
	/// </summary>
	void Update(){
		 
		if(isClearTime){
		  isClearTime  = false;
		  StartCoroutine(GoldGain());
		}

	}
	
	/// <summary>
	/// After a 1.55 second delay, picks the count speed, the stage name and the portrait, and in
	/// Forest fills the monster panel and totals the monster EXP bonus.
	/// </summary>
	IEnumerator ClearTimeAnim(){
		
		
		yield return new WaitForSeconds( 1.55f );
		// Clears under 30 seconds use RoundToInt(24.5), which rounds half to even and gives 24.
		// Longer clears scale with the time, e.g. 90 seconds gives 24.5 × 3 = 73.5, which rounds
		// to 74.
		if(GameInformation.ClearTime[stageCount]<30){
		   countSpeed= Mathf.RoundToInt(24.5f) ;
		}else{
		   countSpeed= Mathf.RoundToInt(24.5f * (GameInformation.ClearTime[stageCount]/30)) ;
		}

		// Forest takes its stage name from the generator, while other scenes show
		// GameInformation.map.
		if(GameInformation.SceneName == "Forest"){
		    StageName.text = GeneratorParent.forestGenerator.StageName;
		}else{
		    StageName.text = GameInformation.map;
		}

		// The portrait sprite is looked up in the extras bundle by the character name and the
		// bundle version.
		playerImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, GameInformation.CharacterPlayer.ToString());
		playerImage.color = Color.white;
		StageName.gameObject.SetActive(true);
		playerInformationContainer.SetActive(true);
		enemiesDefeatedLabel.SetActive(true);
		
		// Reset before summing so the bonus only reflects this clear.
		GameInformation.MonsterTotalEXPBonus = 0;
		if(GameInformation.SceneName == "Forest"){
			
			arrowButton.SetActive(true);
			
            // Only the first four monster types are drawn here. GetLength(1) is the number of
            // types, and each type's kills are summed down dimension 0. For example, rows {2,1}
            // and {3,0} give 5 for type 0 and 1 for type 1.
            for (int i = 0; i < 4; i++) 
			{
				if (GameInformation.MonsterOfficialSpawnCount.GetLength(1) > i)
				{
					int temporarySpawnCount = 0;
					for (int j = 0; j < GameInformation.MonsterOfficialSpawnCount.GetLength(0); j++)
					{
						temporarySpawnCount = temporarySpawnCount + GameInformation.MonsterOfficialSpawnCount[j,i];
					}
					// Removing digits and hyphens from the spawn name gives the icon and
					// localization key, e.g. "Slime-02" becomes "Slime".
					monsterDetail.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]", string.Empty));
					monsterDetail.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = temporarySpawnCount.ToString();
					monsterDetail.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = Localization.Localize(Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]", string.Empty));;
					// Points and EXP are kill count times the per-type values, e.g. 5 kills at 20
					// points show "+100 Pts".
					monsterDetail.transform.GetChild(i).GetChild(3).GetComponent<Text>().text = "+" + (temporarySpawnCount * GameInformation.MonsterEventPoints[i]) + " Pts";
					monsterDetail.transform.GetChild(i).GetChild(3).GetComponent<Text>().color = Color.green;
					monsterDetail.transform.GetChild(i).GetChild(4).GetComponent<Text>().text = "" + (temporarySpawnCount * GameInformation.MonsterExperienceBonus[i]) + " EXP";
					monsterDetail.transform.GetChild(i).GetChild(4).GetComponent<Text>().color = Color.green;
					monsterDetail.transform.GetChild(i).gameObject.SetActive(true);
					
					// The total only covers the types drawn in this loop, so types reached through
					// the arrows never add to it.
					GameInformation.MonsterTotalEXPBonus += (temporarySpawnCount * GameInformation.MonsterExperienceBonus[i]);
				}
            }
			
			Debug.Log("TotalExpBonus : " + GameInformation.MonsterTotalEXPBonus);
		}
		clearTimeValue.transform.parent.gameObject.SetActive(true);
		// Update picks this flag up on the next frame and continues with GoldGain.
		isClearTime  = true;
	}
	
	/// <summary>
	/// In Forest, the stored stage combo is replaced when this run's combo is equal or higher, so
	/// it keeps the best combo. The stage, bonus and total EXP rows are then shown and Star grades
	/// the clear.
	/// </summary>
	void MaxComboAnim(){
		
		maxComboValue.transform.parent.gameObject.SetActive(true);
		
		if(GameInformation.SceneName == "Forest"){
		  if (GeneratorParent.forestGenerator.MaxCombo >= GameInformation.MaxCombo[stageCount]){
		  GameInformation.MaxCombo[stageCount] = GeneratorParent.forestGenerator.MaxCombo;
		    maxComboValue.text = GameInformation.MaxCombo[stageCount].ToString();
		  }else{
		    maxComboValue.text = GameInformation.MaxCombo[stageCount].ToString();
		  }
		}
		
		enemiesDefeatedValue.transform.parent.gameObject.SetActive(true);
		enemiesDefeatedValue.text = GameInformation.MonsterTotal.ToString();
		
		StageExpValue.transform.parent.gameObject.SetActive(true);
		
		StageExpValue.text = GameInformation.ExperienceAdditional[GameInformation.StageAvailable].ToString();
		
		BonusExpValue.transform.parent.gameObject.SetActive(true);
		// Bonus equals the rounded stage EXP times the party bonus for the party size, plus the
		// monster bonus. For example, 200 × 0.1 gives 20, and with a monster bonus of 30 the row
		// shows 50.
		BonusExpValue.text = "" + (Mathf.RoundToInt(GameInformation.ExperienceAdditional[GameInformation.StageAvailable]*GameInformation.PartyBonusExperience[GameInformation.PartyTotalPlayerAfterFinishStage])+GameInformation.MonsterTotalEXPBonus);
		BonusExpValue.color = Color.green;
		
		TotalExpValue.transform.parent.gameObject.SetActive(true);
		// The total is rebuilt by parsing the two labels (200 + 50 = 250 in the example above), so
		// both labels must hold plain integers.
		TotalExpValue.text = ""+(int.Parse(StageExpValue.text)+int.Parse(BonusExpValue.text));
		Star();
	}
	
	/// <summary>
	/// Outside a room, the clear is graded by time against TargetTime and remaining HP. Within
	/// time, full HP or over 94% earns 3 stars, over 84% or 69% earns 2 and over 54% earns 1. Over
	/// time, the thresholds shift up a band: over 94% or 84% earns 2 and over 69% earns 1. A stored
	/// rating is never lowered. StageStarAcount grows by the difference, e.g. a stored "1star"
	/// raised to 3 stars adds 2.
	/// </summary>
	void Star(){
		
		if(!PhotonNetwork.inRoom){
				if(GameInformation.ClearTime[stageCount]<=GameInformation.TargetTime[stageCount] && GameInformation.CurHp == GameInformation.MaxHp ){
			
				   if(GameInformation.StageStarCtr[stageCount] != "3stars") GameInformation.StageStarAcount += 3 - StarsOf(GameInformation.StageStarCtr[stageCount]);
				   GameInformation.StageStarCtr[stageCount] = "3stars" ;
				   
				}else if(GameInformation.ClearTime[stageCount]<=GameInformation.TargetTime[stageCount] && (GameInformation.CurHp > (0.94*GameInformation.MaxHp) )){
			
				   if(GameInformation.StageStarCtr[stageCount] != "3stars") GameInformation.StageStarAcount += 3 - StarsOf(GameInformation.StageStarCtr[stageCount]);
				   GameInformation.StageStarCtr[stageCount] = "3stars" ;
				   
				}else if((GameInformation.ClearTime[stageCount]<=GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.84*GameInformation.MaxHp))
									 ||(GameInformation.ClearTime[stageCount]>GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.94*GameInformation.MaxHp))){
									 
				   if(GameInformation.StageStarCtr[stageCount] != "2stars" && GameInformation.StageStarCtr[stageCount] != "3stars"){
					   GameInformation.StageStarAcount += 2 - StarsOf(GameInformation.StageStarCtr[stageCount]);
				       GameInformation.StageStarCtr[stageCount] = "2stars" ;
				   }else{ }
				   
				}else if((GameInformation.ClearTime[stageCount]<=GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.69*GameInformation.MaxHp))
									 ||(GameInformation.ClearTime[stageCount]>GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.84*GameInformation.MaxHp))){
									 
				   if(GameInformation.StageStarCtr[stageCount] != "2stars" && GameInformation.StageStarCtr[stageCount] != "3stars"){
					   GameInformation.StageStarAcount += 2 - StarsOf(GameInformation.StageStarCtr[stageCount]);
				       GameInformation.StageStarCtr[stageCount] = "2stars" ;
				   }else{ }
				   
				}else if((GameInformation.ClearTime[stageCount]<=GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.54*GameInformation.MaxHp))
									 ||(GameInformation.ClearTime[stageCount]>GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.69*GameInformation.MaxHp))){
									 
				   if(GameInformation.StageStarCtr[stageCount] != "1star" && GameInformation.StageStarCtr[stageCount] != "2stars" && GameInformation.StageStarCtr[stageCount] != "3stars"){
					  GameInformation.StageStarCtr[stageCount] = "1star" ;
					  GameInformation.StageStarAcount += 1;
				   }else{ }
				
				}else if(string.IsNullOrEmpty(GameInformation.StageStarCtr[stageCount])){
				     GameInformation.StageStarCtr[stageCount] = "0star" ;
				}else{ }
			} else {
				// Inside a room, no grade is earned, and only a null entry is filled so the stage
				// has a value.
				if(GameInformation.StageStarCtr[stageCount] == null) { 
					GameInformation.StageStarCtr[stageCount] = "0star";
				}
			}
				 
		
	}

	/// <summary>
	/// Turns a stored rating into a count. Null, empty, "0star" or any other text counts as 0.
	/// </summary>
	private int StarsOf(string starCtr)
	{
		if (starCtr == "3stars") return 3;
		if (starCtr == "2stars") return 2;
		if (starCtr == "1star") return 1;
		return 0;
	}
	
	/// <summary>
	/// After 0.1 seconds, shows the run's gold plus a rank bonus chosen with the same time and HP
	/// bands as Star. For example, 320 gold at the 85 bonus shows 405. Only the label is set here.
	/// </summary>
	IEnumerator GoldGain(){
		
		yield return new WaitForSeconds( 0.1f );
		goldLootValue.transform.parent.gameObject.SetActive(true);
		
		int RankGold = 0;
		
		// The full-HP test compares truncated integer HP values, unlike the ratio tests below.
		if(GameInformation.ClearTime[stageCount]<=GameInformation.TargetTime[stageCount] && (int)GameInformation.CurHp == (int)GameInformation.MaxHp ){
			
				    RankGold = 250;
				}else if(GameInformation.ClearTime[stageCount]<=GameInformation.TargetTime[stageCount] && (GameInformation.CurHp > (0.94*GameInformation.MaxHp)) ){
			
				    RankGold = 100;//3stars
				   
                }else if((GameInformation.ClearTime[stageCount]<=GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.84*GameInformation.MaxHp))
									 ||(GameInformation.ClearTime[stageCount]>GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.94*GameInformation.MaxHp))){
									 
				    RankGold = 85;//2star
				   
				}else if((GameInformation.ClearTime[stageCount]<=GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.69*GameInformation.MaxHp))
									 ||(GameInformation.ClearTime[stageCount]>GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.84*GameInformation.MaxHp))){
									
				    RankGold = 70;//2star
				   
				}else if((GameInformation.ClearTime[stageCount]<=GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.54*GameInformation.MaxHp))
									 ||(GameInformation.ClearTime[stageCount]>GameInformation.TargetTime[stageCount] && GameInformation.CurHp > (0.69*GameInformation.MaxHp))){
				
				    RankGold = 55;//1star
              }else{
				    RankGold = 0;
				 }
				 
		goldLootValue.text = (GeneratorParent.forestGenerator.tempGold+RankGold).ToString();
		
		StartCoroutine(ExpSlider());
	}
	
	/// <summary>
	/// Shows the bar after 0.5 seconds, marks it ready after another 0.3 seconds, plays the EXP bar
	/// sound, and then moves on to the companion step.
	/// </summary>
	IEnumerator ExpSlider(){
		
		yield return new WaitForSeconds( 0.5f );
		playerSlider.gameObject.SetActive(true);
		yield return new WaitForSeconds( 0.3f );
		isReadyToSlide = true;
		

			
		yield return new WaitForSeconds(0.01f);
		
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("EXPBar");
		
		
		StartCoroutine(MissionBackground());
	}
	
	/// <summary>
	/// Gathers the IDs and current PvE EXP of equipped companions as comma lists and drops the
	/// trailing commas. It then appends "ids+exps+" to CompanionDataExps, e.g. "11,27+40,90+", and
	/// waits for doesCompanionLevelup.
	/// </summary>
	IEnumerator hasCompanionEquip(){
		  int petEquipSlotCount = 0;
		  for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++){ 
			    
					
					if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED) {
						
						CompanionInventoryIDs += PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.itemID.ToString () + ',';
						CompanionInventoryCurExps += PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.pveCurrentEXP.ToString () + ',';
						
					}
		  }
		  
		  // With no companion equipped, the ID list becomes "non" and no request is sent.
		  if( string.IsNullOrEmpty( CompanionInventoryIDs ) )
				CompanionInventoryIDs = "non";
			else {
				CompanionInventoryIDs = CompanionInventoryIDs.Remove( CompanionInventoryIDs.Length-1 , 1 );
				CompanionInventoryCurExps = CompanionInventoryCurExps.Remove( CompanionInventoryCurExps.Length-1, 1 );
				
				CompanionDataExps = CompanionDataExps + CompanionInventoryIDs + '+' + CompanionInventoryCurExps + '+';
				yield return StartCoroutine( doesCompanionLevelup() );
			}
	}
	
	/// <summary>
	/// For each slot with a nonzero gain in totalPetLevelUp, appends
	/// "id:oldLevel:newLevel:attackMin:maxHP:defense:critRate,". The gain is then zeroed so the
	/// entry is sent only once. The slot list must not exceed the four entries of totalPetLevelUp.
	/// </summary>
	IEnumerator doesCompanionLevelup(){
		bool isEquippedCompanionLevelup = false;
		for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++){ 
		
				if (totalPetLevelUp [i] != 0) {
					
						isEquippedCompanionLevelup = true;
						// The old level is the current level minus the gain, e.g. level 7 after a
						// gain of 2 gives 5.
						curLevel = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petLevel - totalPetLevelUp[i];
						totalPetLevelUp[i] = 0;
						
						CompanionDataExps = CompanionDataExps + PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.itemID.ToString () + ':'
						+ curLevel.ToString () + ':'
						+ PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petLevel.ToString () + ':'
						+ PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petAttackMin.ToString () + ':'
						+ PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petMaxHP.ToString () + ':'
						+ PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petDefense.ToString () + ':'
						+ PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petCritRate.ToString () + ',';
					
				}
		}
		// The trailing comma is removed only when an entry was added. Otherwise the data still
		// ends with the '+' that hasCompanionEquip wrote.
		if(isEquippedCompanionLevelup){ CompanionDataExps = CompanionDataExps.Remove( CompanionDataExps.Length-1 , 1 ); }
		yield return StartCoroutine( CompanionExperience(CompanionDataExps) );
		
	  }
	
	/// <summary>
	/// Hides both auto-play buttons and checks whether any companion is equipped, counting those
	/// graded three stars or higher. It then waits for the companion experience upload.
	/// </summary>
	IEnumerator MissionBackground(){
		 
		 GeneratorParent.forestGenerator.AutoPlayButtonOff.SetActive(false);
		 GeneratorParent.forestGenerator.AutoPlayButtonOn.SetActive(false);
		 
		 int isSolo = 0;
		 int Equip3StarPet = 0;
		 for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++){ 
			
				if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED) {
					isSolo = 1;
					
					if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petGrade == PetItem.PetGrade.THREESTAR || PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petGrade == PetItem.PetGrade.FOURSTAR ||
						PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petGrade == PetItem.PetGrade.FIVESTAR || PetPVEEquipmentDataHandler.Instance.PetEquipSlotList [i].PetItemData.petGrade == PetItem.PetGrade.SIXSTAR) {
						Equip3StarPet++;
					}
					
				}
		 }

		 int isTrickster = 0;
		 int isBeast = 0;

		 // The PvE team's share of the clear's exp.
		 yield return StartCoroutine(hasCompanionEquip());
	}
	
	/// <summary>
	/// Moves the monster window one type to the left and redraws it, with slot i − slotCounter
	/// showing type i. For example, going from 2 to 1 draws types 1 to 4 in slots 0 to 3. Colors
	/// and the EXP bonus total are not touched.
	/// </summary>
	public void OnLeftArrowButtonClick()
	{
		if (slotCounter > 0)
		{
			slotCounter--;
			for (int i = slotCounter; i < 4 + slotCounter; i++) 
			{
				// A slot whose type index is past the count array is skipped and keeps its
				// previous content.
				if (GameInformation.MonsterOfficialSpawnCount.GetLength(1) > i)
				{
					int temporarySpawnCount = 0;
					for (int j = 0; j < GameInformation.MonsterOfficialSpawnCount.GetLength(0); j++)
					{
						temporarySpawnCount = temporarySpawnCount + GameInformation.MonsterOfficialSpawnCount[j,i];
					}
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]", string.Empty));
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(1).GetComponent<Text>().text = temporarySpawnCount.ToString();
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(2).GetComponent<Text>().text = Localization.Localize(Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]", string.Empty));
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(3).GetComponent<Text>().text = "+" + (temporarySpawnCount * GameInformation.MonsterEventPoints[i]) + " Pts";
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(4).GetComponent<Text>().text = "" + (temporarySpawnCount * GameInformation.MonsterExperienceBonus[i]) + " EXP";
				}
			}
		}
	}
	
	/// <summary>
	/// Moves right only when there are more than four monster names and the window is not at the
	/// end. For example, six names allow slotCounter from 0 to 2.
	/// </summary>
	public void OnRightArrowButtonClick()
	{
		if (slotCounter < GameInformation.MonsterNameSpawn.Length - 4 && GameInformation.MonsterNameSpawn.Length > 4)
		{
			slotCounter++;
			for (int i = slotCounter; i < 4 + slotCounter; i++) 
			{
				if (GameInformation.MonsterOfficialSpawnCount.GetLength(1) > i)
				{
					int temporarySpawnCount = 0;
					for (int j = 0; j < GameInformation.MonsterOfficialSpawnCount.GetLength(0); j++)
					{
						temporarySpawnCount = temporarySpawnCount + GameInformation.MonsterOfficialSpawnCount[j,i];
					}
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]", string.Empty));
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(1).GetComponent<Text>().text = temporarySpawnCount.ToString();
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(2).GetComponent<Text>().text = Localization.Localize(Regex.Replace(GameInformation.MonsterNameSpawn[i], "[\\d-]", string.Empty));
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(3).GetComponent<Text>().text = "+" + (temporarySpawnCount * GameInformation.MonsterEventPoints[i]) + " Pts";
					monsterDetail.transform.GetChild(i-slotCounter).GetChild(4).GetComponent<Text>().text = "" + (temporarySpawnCount * GameInformation.MonsterExperienceBonus[i]) + " EXP";
				}
			}
		}
	}
	 
	//For Player data //
	IEnumerator UPDATE_EXP_COMPANION(bool[] isSlotEquip) {
			
			// An equipped slot k stores its inventory slot as a 1-based index, with its EXP read
			// from the inventory entry at that slot. An unequipped slot stores -1 and keeps
			// whatever EXP value was there before. isSlotEquip must not be longer than the
			// four-entry arrays.
			for(int k = 0; k < isSlotEquip.Length ; k++){ 
				if(isSlotEquip[k]){
					equipSlot_Slot_INDEX[k] = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[k].SlotIndex+1;
					equipSlot_EXP[k] = (int)PetInventoryDataHandler.Instance.PetInventorySlotList[PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[k].SlotIndex].PetItemData.pveCurrentEXP;
				}else{
					equipSlot_Slot_INDEX[k] = -1;
				}
			}
			
			// The codec field is the MD5 sum of the user ID, character and key_val joined in that
			// order. The other requests in this class build it the same way.
			string passcode	= timerLoadingScreen.key_val;
			
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () +passcode);
			
			string UPDATE_COMPANION_CURRENT_EXP_URL = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_LevelUp/Companion_LevelUp/Update_CompanionExp.php";

			WWWForm Update_CompanionEXP_Form = new WWWForm ();
			Update_CompanionEXP_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
			Update_CompanionEXP_Form.AddField ("chargen", GameInformation.CharacterPlayer);
			Update_CompanionEXP_Form.AddField ("codec", code);
			Update_CompanionEXP_Form.AddField ("slot1", equipSlot_Slot_INDEX [0]);
			Update_CompanionEXP_Form.AddField ("expslot1", equipSlot_EXP [0]);
			Update_CompanionEXP_Form.AddField ("slot2", equipSlot_Slot_INDEX [1]);
			Update_CompanionEXP_Form.AddField ("expslot2", equipSlot_EXP [1]);
			Update_CompanionEXP_Form.AddField ("slot3", equipSlot_Slot_INDEX [2]);
			Update_CompanionEXP_Form.AddField ("expslot3", equipSlot_EXP [2]);
			Update_CompanionEXP_Form.AddField ("slot4", equipSlot_Slot_INDEX [3]);         
	        Update_CompanionEXP_Form.AddField("expslot4", equipSlot_EXP[3]);
			

			WWW UPDATE_COMPANION_CURRENT_EXP_post = new WWW (UPDATE_COMPANION_CURRENT_EXP_URL, Update_CompanionEXP_Form);
			yield return UPDATE_COMPANION_CURRENT_EXP_post.Get;

			// On a transport error the same request is started again with the same input. A reply
			// of "errno" or "3" closes the loading window and shows an error message. A reply of
			// "0" clears all slot state.
			if (UPDATE_COMPANION_CURRENT_EXP_post.error != null) {
				yield return StartCoroutine( UPDATE_EXP_COMPANION(isSlotEquip) );
			} else {
				if(UPDATE_COMPANION_CURRENT_EXP_post.text == "errno"){
					LoadingWindowScreen LWS = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		            if(LWS != null) LWS.OnBack();
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
		            DynamicErrorScreen UIErrorLogin = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			        UIErrorLogin.InitializeMessage("Invalid Code");
				}else if(UPDATE_COMPANION_CURRENT_EXP_post.text == "3"){
					LoadingWindowScreen LWS = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		            if(LWS != null) LWS.OnBack();
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
		            DynamicErrorScreen UIErrorLogin = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			        UIErrorLogin.InitializeMessage("Database Query Problem");
				}else{
                    if(UPDATE_COMPANION_CURRENT_EXP_post.text == "0"){
						
						for(int k = 0; k < isSlotEquip.Length ; k++){ 
							hasEquipCompanionSlot[k] = false;
							equipSlot_Slot_INDEX[k] = 0;
							equipSlot_EXP[k] = 0;
						}
					}
				}
			}
		}
	 
	//for equipped companion level up checker //
	IEnumerator LEVELUP_COMPANION_EQUIPPED(string PetName, int Pet_MINATK, int Pet_MAXATK, int Pet_HP, int Pet_DEF, float Pet_CRITRATE, int Pet_INVENTORY_SLOT, int Pet_CURLEVEL, string Pet_GRADE, int PET_EQUIPSLOT, int Pet_LEVELUP_LEVEL, int Pet_LEVELUP_REQUIRED_EXP) {
		
		// Posts one companion's stats for a level-up, with the inventory slot sent 1-based. A
		// reply such as "0,12,18,240,9,0.05" gives min attack, max attack, HP, defense and crit
		// rate, which are stored in equip slot PET_EQUIPSLOT.
		string passcode	= timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () +passcode);
		
		string LEVELUP_COMPANION_URL = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_LevelUp/Companion_LevelUp/Calculate_Companion_Levelup.php";

		WWWForm Levelup_Companion_Form = new WWWForm ();		
		Levelup_Companion_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
		Levelup_Companion_Form.AddField ("chargen", GameInformation.CharacterPlayer);
		Levelup_Companion_Form.AddField ("codec", code );

		Levelup_Companion_Form.AddField ("petname", PetName);
		Levelup_Companion_Form.AddField ("petminatk", Pet_MINATK);
		Levelup_Companion_Form.AddField ("petmaxatk", Pet_MAXATK);
		Levelup_Companion_Form.AddField ("pethp", Pet_HP);
		Levelup_Companion_Form.AddField ("petdef", Pet_DEF);
		Levelup_Companion_Form.AddField ("petcritrate", Pet_CRITRATE.ToString());
		Levelup_Companion_Form.AddField ("petslot", Pet_INVENTORY_SLOT+1);
		Levelup_Companion_Form.AddField ("petlevel", Pet_CURLEVEL);
		Levelup_Companion_Form.AddField ("petgrade", Pet_GRADE);
		Levelup_Companion_Form.AddField ("petlevelup", Pet_LEVELUP_LEVEL);
        Levelup_Companion_Form.AddField ("levelup_requiredEXP", Pet_LEVELUP_REQUIRED_EXP);
		
		WWW LEVELUP_COMPANION_post = new WWW (LEVELUP_COMPANION_URL, Levelup_Companion_Form);
		yield return LEVELUP_COMPANION_post.Get;

		// A transport error restarts the request with the same arguments. "nopet" and "3" show
		// error panels.
		if (LEVELUP_COMPANION_post.error != null) {
			yield return StartCoroutine( LEVELUP_COMPANION_EQUIPPED(PetName, Pet_MINATK, Pet_MAXATK, Pet_HP, Pet_DEF, Pet_CRITRATE , Pet_INVENTORY_SLOT, Pet_CURLEVEL, Pet_GRADE, PET_EQUIPSLOT, Pet_LEVELUP_LEVEL, Pet_LEVELUP_REQUIRED_EXP) );
		} else {
			if(LEVELUP_COMPANION_post.text == "nopet"){
				LoadingWindowScreen LWS = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		        if(LWS != null) LWS.OnBack();
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
		        DynamicErrorScreen UIErrorLogin = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			    UIErrorLogin.InitializeMessage("No Data");
			}else if(LEVELUP_COMPANION_post.text == "3"){
				LoadingWindowScreen LWS = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		        if(LWS != null) LWS.OnBack();
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
		        DynamicErrorScreen UIErrorLogin = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			    UIErrorLogin.InitializeMessage("Database Query Problem");
			}else{
				if(LEVELUP_COMPANION_post.text.Split(',')[0] == "0"){
					string[] PetStats_Data = 
					LEVELUP_COMPANION_post.text.Split (',');
					
					PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[PET_EQUIPSLOT].PetItemData.petAttackMin = int.Parse (PetStats_Data[1]);
					PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[PET_EQUIPSLOT].PetItemData.petAttackMax = int.Parse (PetStats_Data[2]);
					PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[PET_EQUIPSLOT].PetItemData.petMaxHP = int.Parse (PetStats_Data[3]);
					PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[PET_EQUIPSLOT].PetItemData.petDefense = int.Parse (PetStats_Data[4]);
					PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[PET_EQUIPSLOT].PetItemData.petCritRate = float.Parse (PetStats_Data[5]);
					// The inventory entry takes its level from the equip slot so the two lists
					// agree.
					PetInventoryDataHandler.Instance.PetInventorySlotList[PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[PET_EQUIPSLOT].SlotIndex].PetItemData.petLevel = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[PET_EQUIPSLOT].PetItemData.petLevel;
				}
			}

		}
	}
	
	/// <summary>
	/// Returns at once when DatabaseChecker reports that connecting has been stopped. Otherwise it
	/// posts the companion string and handles the reply.
	/// </summary>
	IEnumerator CompanionExperience(string CompanionData){
		
		if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer == true) { yield break; }
		string passcode	= timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () +passcode);
		
		string CompanionDataUpdate_Url = "https://www.game-server.example/DatabasePhp/UpdatePlayerData_SP/Companion/Pet_Levelup.php";
		WWWForm CompanionDataUpdate_Form = new WWWForm ();
		CompanionDataUpdate_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
		CompanionDataUpdate_Form.AddField ("chargen", GameInformation.CharacterPlayer);
		CompanionDataUpdate_Form.AddField ("codec", code);
		CompanionDataUpdate_Form.AddField ("data", CompanionData);
 		WWW CompanionDataUpdate_post = new WWW (CompanionDataUpdate_Url, CompanionDataUpdate_Form);
		yield return CompanionDataUpdate_post.Get;
		// A transport error posts the same data again and waits for that attempt.
		if(CompanionDataUpdate_post.error != null){
			yield return StartCoroutine( CompanionExperience(CompanionData) ); //Re-loop
		}else{
			try{
				 if(CompanionDataUpdate_post.text == "1"){ 
					 
					 //Input Error
					LoadingWindowScreen LWS = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
					if(LWS != null) LWS.OnBack();
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen UIErrorLogin = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					UIErrorLogin.InitializeMessage("Input Error");
					
				 }else if(CompanionDataUpdate_post.text == "3"){ 
					 //Data Error
					LoadingWindowScreen LWS = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
					if(LWS != null) LWS.OnBack();
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen UIErrorLogin = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					UIErrorLogin.InitializeMessage("Data Error");
					
				 }else{ //not error
					  
					// A reply of "xps" changes nothing.
					if(CompanionDataUpdate_post.text == "xps"){
					}else{
					  // Any other reply is six '+'-separated comma lists: IDs, then values for
					  // petAttackMin, petAttackMax, petMaxHP, petDefense and petCritRate, where
					  // position k in each list belongs to ID k. For example,
					  // "11,27+12,15+18,20+240,300+9,11+0.05,0.07" gives ID 11 the stats 12, 18,
					  // 240, 9 and 0.05.
					  string[] Result_PetItems = 
					  CompanionDataUpdate_post.text.Split ('+');
					  
					  string[] Companion_Inventory_IDs = 
					  Result_PetItems[0].Split (',');
					  
					  string[] Companion_MaxAttacks = 
					  Result_PetItems[1].Split (',');
					  
					  string[] Companion_MaxAttackss = 
					  Result_PetItems[2].Split (',');
					  
					  
					  string[] Companion_HitPoints = 
					  Result_PetItems[3].Split (',');
					  
					  string[] Companion_DefenseCtrs = 
					  Result_PetItems[4].Split (',');
				
					  string[] Companion_CritRateStats = 
					  Result_PetItems[5].Split (',');
					  
					  int counter = 0;
					  
					  while(counter < Companion_Inventory_IDs.Length){
						
						 // Each stat finds the equip slot by item ID again. An ID missing from the
						 // list makes Find return null, and the resulting exception goes to the
						 // catch below.
						 PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(x => x.PetItemData.itemID.Equals( int.Parse(Companion_Inventory_IDs[counter])))
						 .PetItemData.petAttackMin = int.Parse( Companion_MaxAttacks[counter] );
						 
						 PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(x => x.PetItemData.itemID.Equals( int.Parse(Companion_Inventory_IDs[counter])))
						 .PetItemData.petAttackMax = int.Parse( Companion_MaxAttackss[counter] );
						 
						 PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(x => x.PetItemData.itemID.Equals( int.Parse(Companion_Inventory_IDs[counter])))
						 .PetItemData.petMaxHP = int.Parse( Companion_HitPoints[counter] );
						 
						 PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(x => x.PetItemData.itemID.Equals( int.Parse(Companion_Inventory_IDs[counter])))
						 .PetItemData.petDefense = int.Parse( Companion_DefenseCtrs[counter] );
						 
						 PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(x => x.PetItemData.itemID.Equals( int.Parse(Companion_Inventory_IDs[counter])))
						 .PetItemData.petCritRate = float.Parse( Companion_CritRateStats[counter] );
						 
						 counter++;
                        }
					}
				 }
				
			}catch(Exception e){
				 // Any parse, index or lookup failure while applying the reply shows the exception
				 // message on the error panel.
				 UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
				 DynamicErrorScreen UIErrorLogin = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				 UIErrorLogin.InitializeMessage(e.Message);
			}
			
		}
		
	}
}
