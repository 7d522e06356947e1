using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a stage battle in the "Forest" scene. The stage type picks a ForestGenerator_Base
/// (normal forest or chaos gate) that runs the stage each frame; this component holds the scene
/// objects and does the shared work: loading, monster waves through EnemySpawn, HP/MP regeneration
/// and potions, combos, slow motion, revive, companions and the clear/game-over hand-off.
/// </summary>
public class ForestGenerator : GeneratorParent
{
	#region Types
	/// <summary>
	/// One handler per stage type, indexed 0 Forest, 1 None, 2 Boss, 3 ChaosGate.
	/// </summary>
	public delegate void DelForestTypeFunc(int _nValue);
	#endregion

	#region Constant
	private const string SKILL_BUNDLE_URL = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle";
	private const string ITEM_BUNDLE_URL = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle";
	private const string ANIMATION_BUNDLE_URL = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle";
	private const string MONSTER_SPAWN_URL = "MonsterSpawn/SpawnMonsterPerStage/midSpawn_Monster.php";
	private const string CHAOSGATE_MONSTER_SPAWN_URL = "MonsterSpawn/SpawnMonsterPerStage/midSpawn_ChaosGate_Monster.php";
	private const string RED_SCREEN_ANIMATION = "animation";
	#endregion

	#region Static
	/// <summary>
	/// True from the generator's creation until the loading screen is gone; pause is ignored
	/// meanwhile.
	/// </summary>
	public static bool isStartLoading;

	/// <summary>
	/// The party room of the last stage, kept by ForestGenerator_Base.
	/// </summary>
	public static string partyRoomName
	{
		get { return ForestGenerator_Base.partyRoomName; }
		set { ForestGenerator_Base.partyRoomName = value; }
	}

	/// <summary>
	/// Sorting order handed to the next party member's player, kept by ForestGenerator_Base.
	/// </summary>
	public static int Layout
	{
		get { return ForestGenerator_Base.Layout; }
		set { ForestGenerator_Base.Layout = value; }
	}
	#endregion

	#region Variable
	public GameObject Controllerjoystick;
	public GameObject m_objControllerPanel;
	public List<GameObject> AllEnemyPool = new List<GameObject>();
	public List<float> tempPlayerPositionZ = new List<float>();
	/// <summary>
	/// Monsters a stage boss has summoned.
	/// </summary>
	public List<GameObject> Summon = new List<GameObject>();
	public ForestStageClear m_pForestStageClear;
	public bool isDelayReviveDone;

	private ForestGenerator_Base m_pForestGeneratorBase;
	private GameObject objLoadingScreen;
	private bool enableEscape = true;
	private bool storyPlay;
	private float timeForLastMonsterSlowMo;
	private bool isLastMonster;
	private bool isClear;
	private int tempCurHp;
	private int tempCurMp;
	#endregion

	#region Stage Type
	/// <summary>
	/// Stage type of a StageAvailable number: chaos gate from GameManager.CHAOSGATE, boss stages from
	/// GameManager.FOREST, the world map stages below that, and "None" for no stage.
	/// </summary>
	public static string GetForestType(int _nStage)
	{
		if (_nStage >= GameManager.CHAOSGATE)
		{
			return "ChaosGate";
		}
		if (_nStage >= GameManager.FOREST)
		{
			return "Boss";
		}
		if (_nStage >= 0)
		{
			return "Forest";
		}
		return "None";
	}

	/// <summary>
	/// Server script, under DatabasePhp/, that returns a stage's monster spawn table.
	/// </summary>
	public static string SelectMonsterURL(int _nStage)
	{
		return GetForestType(_nStage).Equals("ChaosGate") ? CHAOSGATE_MONSTER_SPAWN_URL : MONSTER_SPAWN_URL;
	}

	/// <summary>
	/// Runs the handler of the current stage's type with _nValue.
	/// </summary>
	public void SelectForestTypeFunc(DelForestTypeFunc[] _arrDelFunc, int _nValue = 0)
	{
		switch (GetForestType(GameInformation.StageAvailable))
		{
			case "Forest":
				_arrDelFunc[0](_nValue);
				break;
			case "None":
				_arrDelFunc[1](_nValue);
				break;
			case "Boss":
				_arrDelFunc[2](_nValue);
				break;
			case "ChaosGate":
				_arrDelFunc[3](_nValue);
				break;
		}
	}
	#endregion

	#region Unity
	private void Awake()
	{
		isStartLoading = true;
		GeneratorParent.forestGenerator = this;
		m_pForestGeneratorBase = ForestGeneratorFactory.Create(this, GetForestType(GameInformation.StageAvailable));
	}

	private void Start()
	{
		m_pForestGeneratorBase.Init();
	}

	private void Update()
	{
		m_pForestGeneratorBase.Run();
	}
	#endregion

	#region Accessors
	public float GetClearTime() { return clearTime; }
	public void SetClearTime(float _fClearTime) { clearTime = _fClearTime; }
	public bool GetEnableEscape() { return enableEscape; }
	public void SetEnableEscape(bool _bEnableEscape) { enableEscape = _bEnableEscape; }
	public bool GetStoryPlay() { return storyPlay; }
	public void SetStoryPlay(bool _bStoryPlay) { storyPlay = _bStoryPlay; }
	public GameObject GetObjLoadingScreen() { return objLoadingScreen; }
	public void SetObjLoadingScreen(GameObject _objLoadingScreen) { objLoadingScreen = _objLoadingScreen; }
	public float GetTimeForLastMonsterSlowMo() { return timeForLastMonsterSlowMo; }
	public void SetTimeForLastMonsterSlowMo(float _fTime) { timeForLastMonsterSlowMo = _fTime; }
	public bool GetIsLastMonster() { return isLastMonster; }
	public void SetIsLastMonster(bool _bIsLastMonster) { isLastMonster = _bIsLastMonster; }

	/// <summary>
	/// The coroutine that finishes the loading screen, for ForestGenerator_Base to start.
	/// </summary>
	public Func<IEnumerator> GetLoadingScreen()
	{
		return LoadingScreen;
	}

	/// <summary>
	/// The coroutine that saves the potion counts used in the stage.
	/// </summary>
	public Func<IEnumerator> GetSavePotion()
	{
		return () => ServerFunction.Save.SavePotion();
	}
	#endregion

	#region Loading
	/// <summary>
	/// Fills the loading bar, removes the loading screen and starts the stage's countdown.
	/// </summary>
	private IEnumerator LoadingScreen()
	{
		// Started from Awake; the other scene objects are awake by the next frame.
		yield return null;

		if (objLoadingScreen != null)
		{
			timerLoadingScreen loading = objLoadingScreen.GetComponent<timerLoadingScreen>();
			if (loading != null)
			{
				loading.loadingSlider.value = 1f;
				loading.loadingText.text = loading.loadingTextName.text + " 100%";
			}
			yield return new WaitForSeconds(0.5f);
			Destroy(objLoadingScreen);
		}

		isStartLoading = false;
		GameInformation.tradeListing = string.Empty;
		UIScreenManager.Instance.ForceHide("LoadingWindowPanel3");
		UIScreenManager.Instance.Show("StartAnimationPanel");
	}

	/// <summary>
	/// Called by the countdown: the stage starts and, on a normal stage, the first wave comes.
	/// </summary>
	public void EntranceComplete()
	{
		entranceComplete = true;

		if (GetForestType(GameInformation.StageAvailable).Equals("Forest") && (!PhotonNetwork.connected || PhotonNetwork.isMasterClient))
		{
			MonsterSpawnWave(false);
		}
	}
	#endregion

	#region Per Frame
	/// <summary>
	/// True while connected but not in the room, when the frame is skipped.
	/// </summary>
	public bool IsCheckPhotonNetworkingPeer(ClientState _eState)
	{
		return PhotonNetwork.connected && _eState != ClientState.Joined;
	}

	/// <summary>
	/// The back key asks whether to quit the game, or closes that question.
	/// </summary>
	public void InputExitForest()
	{
		if (!Input.GetKeyDown(KeyCode.Escape) || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("LoadingScreen"))
		{
			return;
		}

		if (UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") == null)
		{
			Time.timeScale = 0;
			isPause = true;
			panelController.transform.GetChild(0).gameObject.SetActive(false);
			Controllerjoystick.SetActive(false);
			UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
			DynamicYesNoConfirmationScreen yesNoConfirmation = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
			yesNoConfirmation.IsQuit = true;
			yesNoConfirmation.InitializeMessage("Do you wish to exit the game?", string.Empty);
		}
		else
		{
			UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
			Time.timeScale = 1;
			isPause = false;
			panelController.transform.GetChild(0).gameObject.SetActive(true);
			Controllerjoystick.SetActive(true);
		}
	}

	/// <summary>
	/// After a companion's skill, other companions wait 4 seconds before using theirs.
	/// </summary>
	public void UpdatePetUseSkill()
	{
		if (petUseSkill)
		{
			if (petUseSkillTimer > 0)
			{
				petUseSkillTimer -= Time.deltaTime;
				if (petUseSkillTimer <= 0)
				{
					petUseSkill = false;
				}
			}
		}
		else if (petUseSkillTimer != 4f)
		{
			petUseSkillTimer = 4f;
		}
	}

	/// <summary>
	/// HP and MP regenerate every 3 seconds, and companion bonuses every second, while the player is
	/// alive and monsters are left.
	/// </summary>
	public void UpdateHPMP()
	{
		if (GameInformation.CurHp <= 0 || GameInformation.MonsterNeedToKill <= 0)
		{
			return;
		}

		if (GameInformation.CurHp < GameInformation.MaxHp)
		{
			if (hpAddTimer > 0)
			{
				hpAddTimer -= Time.deltaTime;
			}
			else
			{
				GameInformation.CurHp += GameFormulas.Instance.PlayerHpRegen(GameInformation.Vitality) + GameInformation.HpRegenBonus * GameInformation.MaxHp + GameInformation.SkillAdditionalHPRegen;
				hpAddTimer = 3f;
				ClampHp();
			}

			if (GameInformation.PetAdditionalHpRegenToPlayer > 0)
			{
				if (hpBuffAddTimer > 0)
				{
					hpBuffAddTimer -= Time.deltaTime;
				}
				else
				{
					// Up to 1 is a share of MaxHp, above 1 a number of points.
					GameInformation.CurHp += GameInformation.PetAdditionalHpRegenToPlayer <= 1 ? GameInformation.PetAdditionalHpRegenToPlayer * GameInformation.MaxHp : GameInformation.PetAdditionalHpRegenToPlayer;
					hpBuffAddTimer = 1f;
					ClampHp();
				}
			}
		}

		if (GameInformation.CurMp < GameInformation.MaxMp)
		{
			if (mpAddTimer > 0)
			{
				mpAddTimer -= Time.deltaTime;
			}
			else
			{
				GameInformation.CurMp += GameFormulas.Instance.PlayerMpRegen(GameInformation.Intelligence) + GameInformation.MpRegenBonus * GameInformation.MaxMp;
				mpAddTimer = 3f;
				ClampMp();
			}

			if (GameInformation.PetAdditionalMpRegenToPlayer > 0)
			{
				if (mpBuffAddTimer > 0)
				{
					mpBuffAddTimer -= Time.deltaTime;
				}
				else
				{
					GameInformation.CurMp += GameInformation.PetAdditionalMpRegenToPlayer <= 1 ? GameInformation.PetAdditionalMpRegenToPlayer * GameInformation.MaxMp : GameInformation.PetAdditionalMpRegenToPlayer;
					mpBuffAddTimer = 1f;
					ClampMp();
				}
			}
		}
	}

	private void ClampHp()
	{
		if (GameInformation.CurHp > GameInformation.MaxHp)
		{
			GameInformation.CurHp = GameInformation.MaxHp;
		}
		if (PhotonNetwork.connected && PlayerController.playerController != null)
		{
			PlayerController.playerController.playerHp = GameInformation.CurHp;
		}
		HpSliderChange();
	}

	private void ClampMp()
	{
		if (GameInformation.CurMp > GameInformation.MaxMp)
		{
			GameInformation.CurMp = GameInformation.MaxMp;
		}
		MpSliderChange();
	}

	/// <summary>
	/// Runs the potion cooldowns (three times real time) and loads the potion icons.
	/// </summary>
	public void UpdatePotionSlot()
	{
		ControllerScreen controllerScreen = panelController.GetComponent<ControllerScreen>();
		UpdatePotionCooldown(EquipmentDataHandlerVer2.Instance.PotionSlotOne, controllerScreen.PotionCooldown1);
		UpdatePotionCooldown(EquipmentDataHandlerVer2.Instance.PotionSlotTwo, controllerScreen.PotionCooldown2);

		if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName) && controllerScreen.PotionImage1.sprite == null)
		{
			controllerScreen.PotionImage1.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ITEM_BUNDLE_URL, GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
		}
		if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName) && controllerScreen.PotionImage2.sprite == null)
		{
			controllerScreen.PotionImage2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ITEM_BUNDLE_URL, GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
		}
	}

	private void UpdatePotionCooldown(PotionSlot _potionSlot, Image _cooldownImage)
	{
		if (_potionSlot.ItemData.itemCooldown <= 0f)
		{
			return;
		}

		_potionSlot.ItemData.itemCooldown -= Time.deltaTime * 3;
		if (!_cooldownImage.gameObject.activeInHierarchy)
		{
			_cooldownImage.gameObject.SetActive(true);
		}
		_cooldownImage.fillAmount = _potionSlot.ItemData.itemCooldown / _potionSlot.ItemData.itemMaxCooldown;

		// The checkers use a potion only at exactly 0.
		if (_potionSlot.ItemData.itemCooldown <= 0f)
		{
			_potionSlot.ItemData.itemCooldown = 0f;
			_cooldownImage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// With auto potion on, a potion is used once HP or MP falls to 90% of the set ratio.
	/// </summary>
	public void UpdateAutoPotion()
	{
		if (GameInformation.AutoHPPotionIsOn && GameInformation.AutoHPPotionValue * 0.9f >= GameInformation.CurHp / GameInformation.MaxHp)
		{
			PotionSlot potionSlot = EquipmentDataHandlerVer2.Instance.PotionSlotOne;
			if (potionSlot.ItemData.itemName == "Large HP Potion")
			{
				HpPotionChecker(1, potionSlot, 250);
			}
			else if (potionSlot.ItemData.itemName == "Medium HP Potion")
			{
				HpPotionChecker(1, potionSlot, 100);
			}
			else if (potionSlot.ItemData.itemName == "Small HP Potion")
			{
				HpPotionChecker(1, potionSlot, 50);
			}
		}

		if (GameInformation.AutoMPPotionIsOn && GameInformation.AutoMPPotionValue * 0.9f >= GameInformation.CurMp / GameInformation.MaxMp)
		{
			PotionSlot potionSlot = EquipmentDataHandlerVer2.Instance.PotionSlotTwo;
			if (potionSlot.ItemData.itemName == "Large MP Potion")
			{
				MpPotionChecker(2, potionSlot, 120);
			}
			else if (potionSlot.ItemData.itemName == "Medium MP Potion")
			{
				MpPotionChecker(2, potionSlot, 55);
			}
			else if (potionSlot.ItemData.itemName == "Small MP Potion")
			{
				MpPotionChecker(2, potionSlot, 25);
			}
		}
	}

	/// <summary>
	/// The combo drops back to 0 when no hit lands within its window.
	/// </summary>
	public void UpdateAttackCombo()
	{
		if (AttackComboTimer <= 0f)
		{
			return;
		}

		AttackComboTimer -= Time.deltaTime;
		if (AttackComboTimer <= 0f)
		{
			AttackComboTimer = 0f;
			AttackCombo = 0;
		}
	}

	/// <summary>
	/// Once every monster is dead and the last one's slow motion is over, the stage is cleared
	/// (GameInformation.IsEndTime), once.
	/// </summary>
	public void IsClearForest()
	{
		if (isClear || isLastMonster || GameInformation.MonsterNeedToKill > 0 || GameInformation.CurHp <= 0)
		{
			return;
		}

		isClear = true;
		GameInformation.IsEndTime = true;
	}
	#endregion

	#region Potion
	/// <summary>
	/// Drinks the HP potion of slot PotEquipSlot (1 or 2), adding hpPercentage points, when its
	/// cooldown is over.
	/// </summary>
	public void HpPotionChecker(int PotEquipSlot, PotionSlot potSlot, float hpPercentage, bool isOnClick = false)
	{
		if (GameInformation.CurHp <= 0 || GameInformation.CurHp == GameInformation.MaxHp || GameInformation.MonsterNeedToKill <= 0)
		{
			return;
		}
		if (potSlot.ItemData.itemCooldown != 0f)
		{
			return;
		}

		SoundManager.Instance.PlaySFX("UsePotion");
		GameInformation.CurHp += hpPercentage;
		Hp_UsedCount++;
		ClampHp();
		UsePotion(PotEquipSlot, potSlot);
	}

	/// <summary>
	/// Drinks the MP potion of slot PotEquipSlot, adding mpPercentage points.
	/// </summary>
	public void MpPotionChecker(int PotEquipSlot, PotionSlot potSlot, float mpPercentage, bool isOnClick = false)
	{
		if (GameInformation.CurHp <= 0 || GameInformation.CurMp == GameInformation.MaxMp || GameInformation.MonsterNeedToKill <= 0)
		{
			return;
		}
		if (potSlot.ItemData.itemCooldown != 0f)
		{
			return;
		}

		SoundManager.Instance.PlaySFX("UsePotion");
		GameInformation.CurMp += mpPercentage;
		Mp_UsedCount++;
		ClampMp();
		UsePotion(PotEquipSlot, potSlot);
	}

	/// <summary>
	/// Starts the cooldown and spends one potion; an emptied slot becomes an EMPTY item.
	/// </summary>
	private void UsePotion(int _nPotEquipSlot, PotionSlot _potSlot)
	{
		_potSlot.ItemData.itemCooldown = _potSlot.ItemData.itemMaxCooldown;
		_potSlot.ItemData.itemCount--;
		InventoryDataHandler.Instance.ItemInventorySlot.Find(x => x.ItemData.itemID.Equals(_potSlot.ItemData.itemID)).ItemData.itemCount = _potSlot.ItemData.itemCount;

		ControllerScreen controllerScreen = panelController.GetComponent<ControllerScreen>();
		Image potionImage = _nPotEquipSlot == 1 ? controllerScreen.PotionImage1 : controllerScreen.PotionImage2;
		Text potionValue = _nPotEquipSlot == 1 ? controllerScreen.Potion1Value : controllerScreen.Potion2Value;

		if (_potSlot.ItemData.itemCount <= 0)
		{
			potionImage.sprite = null;
			potionValue.text = "0";
			potionImage.gameObject.SetActive(false);
			_potSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0, 0, 0.00f, 0.00f, 0);
			_potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
			InventoryDataHandler.Instance.FirstLoadItem = false;
		}
		else
		{
			potionValue.text = _potSlot.ItemData.itemCount.ToString();
		}
	}
	#endregion

	#region HUD
	public override void HpSliderChange()
	{
		ForestHUDScreen forestHUD = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
		if (forestHUD == null)
		{
			return;
		}

		tempCurHp = Mathf.RoundToInt(GameInformation.CurHp);
		if (tempCurHp > GameInformation.MaxHp)
		{
			forestHUD.HpNumerator.text = GameInformation.MaxHp.ToString();
		}
		else if (GameInformation.CurHp > 0)
		{
			forestHUD.HpNumerator.text = tempCurHp.ToString();
		}
		else
		{
			forestHUD.HpNumerator.text = "0";
		}
		forestHUD.HpSlider.fillAmount = GameInformation.CurHp / GameInformation.MaxHp;

		// Party members see this player's HP bar.
		if (PhotonNetwork.connected && PlayerController.playerController != null)
		{
			PhotonView view = PlayerController.playerController.transform.parent.GetComponent<PhotonView>();
			if (view.isMine)
			{
				view.RPC("HpFillAmount", PhotonTargets.OthersBuffered, forestHUD.HpSlider.fillAmount);
			}
		}
	}

	public override void MpSliderChange()
	{
		ForestHUDScreen forestHUD = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
		if (forestHUD == null)
		{
			return;
		}

		tempCurMp = Mathf.RoundToInt(GameInformation.CurMp);
		if (tempCurMp > GameInformation.MaxMp)
		{
			forestHUD.MpNumerator.text = GameInformation.MaxMp.ToString();
		}
		else if (GameInformation.CurMp > 0)
		{
			forestHUD.MpNumerator.text = tempCurMp.ToString();
		}
		else
		{
			forestHUD.MpNumerator.text = "0";
		}
		forestHUD.MpSlider.fillAmount = GameInformation.CurMp / GameInformation.MaxMp;

		if (PhotonNetwork.connected && PlayerController.playerController != null)
		{
			PhotonView view = PlayerController.playerController.transform.parent.GetComponent<PhotonView>();
			if (view.isMine)
			{
				view.RPC("MpFillAmount", PhotonTargets.OthersBuffered, forestHUD.MpSlider.fillAmount);
			}
		}
	}

	/// <summary>
	/// Shows the equipped skills on the controller's four skill buttons; slot i+4 stands in for an
	/// empty slot i.
	/// </summary>
	public void InitSkillSlot()
	{
		ControllerScreen controllerScreen = panelController.GetComponent<ControllerScreen>();
		for (int i = 0; i < 4; i++)
		{
			SkillsItem skillItem = null;
			if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
			{
				skillItem = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData;
			}
			else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
			{
				skillItem = SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData;
			}

			if (skillItem != null)
			{
				controllerScreen.SkillAnim[i].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(SKILL_BUNDLE_URL, GameInformation.skillsBundleVersion, skillItem.skillName);
			}
		}
	}

	/// <summary>
	/// Brings the equipped companions into the stage.
	/// </summary>
	public void InitPetSkillSlot()
	{
		for (int i = 0; i < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
		{
			if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
			{
				PetSummon(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData, i);
			}
		}
	}

	public void TotalAttackCombo()
	{
		UIScreenManager.Instance.Show("ComboPanel");
		ComboScreen comboScreen = UIScreenManager.Instance.GetActiveScreen("ComboPanel") as ComboScreen;
		comboScreen.Combo.text = AttackCombo.ToString();

		// One more every 50 hits, for the combo achievement.
		if (AttackCombo % 50 == 0)
		{
			combo20Counter += 1;
		}
		if (maxCombo < AttackCombo)
		{
			maxCombo = AttackCombo;
		}

		comboScreen.ComboBackground.CrossFadeAlpha(1f, 0, false);
		comboScreen.Combo.CrossFadeAlpha(1f, 0, false);
		comboScreen.ComboBackground.CrossFadeAlpha(0f, 1.5f, false);
		comboScreen.Combo.CrossFadeAlpha(0f, 1.5f, false);
	}

	/// <summary>
	/// Slides a critical hit banner in; the banner shown before is pushed up.
	/// </summary>
	public void CriticalAnimation()
	{
		GameObject critObj;
		if (criticalHitCanvas.transform.childCount == 0 || criticalHitCanvas.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			critObj = Instantiate(criticalHit);
			critObj.transform.SetParent(criticalHitCanvas.transform);
			critObj.transform.SetAsFirstSibling();
		}
		else
		{
			critObj = criticalHitCanvas.transform.GetChild(0).gameObject;
		}

		critObj.transform.localPosition = new Vector3(critObj.transform.localPosition.x, critObj.transform.localPosition.y, 0);
		critObj.GetComponent<RectTransform>().localScale = Vector3.one;
		critObj.SetActive(true);
		critObj.GetComponent<CriticalHit>().CallingCritSlideRight();
		critObj.GetComponent<Image>().CrossFadeAlpha(1f, 0, false);

		Transform lastBanner = criticalHitCanvas.transform.GetChild(criticalHitCanvas.transform.childCount - 1);
		if (lastBanner.gameObject.activeInHierarchy && lastBanner.gameObject != critObj && lastBanner.GetComponent<Animation>().IsPlaying("criticalHitSlideToUp") == false)
		{
			lastBanner.GetComponent<CriticalHit>().CallingCritSlideUp();
		}
		critObj.transform.SetAsLastSibling();
	}

	/// <summary>
	/// Flashes the red screen; the caller resets its animation first so it plays again.
	/// </summary>
	public void RedScreenAnim()
	{
		if (redScreen != null)
		{
			redScreen.AnimationName = RED_SCREEN_ANIMATION;
		}
	}

	/// <summary>
	/// Shows a killed monster's event points above it.
	/// </summary>
	public IEnumerator DisplayBonusPoints(GameObject monster, bool isPassed = false)
	{
		EnemyInfo enemyInfo = monster != null ? monster.GetComponent<EnemyInfo>() : null;
		if (enemyInfo == null || enemyInfo.EventPoints <= 0)
		{
			yield break;
		}

		yield return null;
		enemyInfo.InstantiateDamageText(enemyInfo.EventPoints, "NormalColor");
	}
	#endregion

	#region Monster
	public void UpdatewavePositionCount()
	{
		m_wavePositionCount++;
	}

	/// <summary>
	/// Spawns the next wave of the stage's spawn table through EnemySpawn. The master sends the wave
	/// count on, buffered, so late joiners count the same.
	/// </summary>
	public void MonsterSpawnWave(bool isDoneSpawn = false)
	{
		if (!isDoneSpawn)
		{
			MonsterSpawnWave(true);
			return;
		}
		if (m_wavePositionCount >= GameInformation.MonsterOfficialSpawnCount.GetLength(0))
		{
			return;
		}

		StartCoroutine(EnemySpawn.enemySpawn.CheckMaxSpawnCount(m_wavePositionCount));
		UpdatewavePositionCount();
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
		{
			PlayerController.playerController.transform.parent.GetComponent<PhotonView>().RPC("UpdatewavePositionCount", PhotonTargets.OthersBuffered);
		}
	}

	/// <summary>
	/// A monster's death: after a fifth of its dying animation the kill is counted (by the master or
	/// offline), its event points go to the stage and, on a normal stage, the next wave comes once
	/// the wave is down; at the end of the animation the monster goes back to EnemySpawn's pool.
	/// </summary>
	public IEnumerator MonsterDying(float timeAnim, GameObject monster, bool isNotEnteredCoroutine = false, int nViewID = 0)
	{
		if (isNotEnteredCoroutine)
		{
			StartCoroutine(MonsterDying(timeAnim, monster, false, nViewID));
			yield break;
		}

		yield return new WaitForSeconds(timeAnim * 0.20f);

		bool isCounting = !PhotonNetwork.connected || PhotonNetwork.isMasterClient;
		if (isCounting)
		{
			GameInformation.MonsterNeedToKill--;
			totalMonsterSpawn--;
			if (PhotonNetwork.connected && GameInformation.MonsterNeedToKill <= 0)
			{
				GameInformation.PartyTotalPlayerAfterFinishStage = GameInformation.partyMembersName.Count;
			}
		}

		if (monster != null)
		{
			AllEnemyPool.Remove(monster.transform.parent.gameObject);
			EnemyControlEvent enemyControlEvent = monster.GetComponent<EnemyControlEvent>();
			if (enemyControlEvent != null)
			{
				enemyDiedList.Add(enemyControlEvent.OriginalName);
			}
			EnemyInfo enemyInfo = monster.GetComponent<EnemyInfo>();
			if (enemyInfo != null)
			{
				m_pForestGeneratorBase.AddEventPoint(enemyInfo.EventPoints);
			}
		}

		if (isCounting && GetForestType(GameInformation.StageAvailable).Equals("Forest") && GameInformation.MonsterNeedToKill > 0 && totalMonsterSpawn <= 0)
		{
			MonsterSpawnWave(false);
		}

		yield return new WaitForSeconds(timeAnim * 0.80f);

		if (monster == null)
		{
			yield break;
		}

		GameObject monsterRoot = monster.transform.parent.gameObject;
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
		{
			PhotonNetwork.RemoveRPCs(monsterRoot.GetComponent<PhotonView>());
		}

		// The layer prefix added at spawn is taken off, so the pool finds the monster by name.
		EnemyControlEvent controlEvent = monster.GetComponent<EnemyControlEvent>();
		if (controlEvent != null && monsterRoot.name.StartsWith(controlEvent.InitialName))
		{
			monsterRoot.name = monsterRoot.name.Substring(controlEvent.InitialName.Length);
		}
		monsterRoot.SetActive(false);
		monsterRoot.transform.parent = null;
		monsterRoot.transform.position = new Vector3(0, -100, 0);
		EnemySpawn.enemySpawn.monsterAnimPool.Add(monsterRoot);
	}

	/// <summary>
	/// Slows time down at the last kill or the player's death (see ForestGenerator_Base).
	/// </summary>
	public void SlowMotionWhenDying()
	{
		m_pForestGeneratorBase.SlowMotionWhenDying();
	}

	/// <summary>
	/// Holds the slow motion for timeForLastMonsterSlowMo seconds of real time, then restores time.
	/// </summary>
	public IEnumerator Cor_LastMonster()
	{
		yield return new WaitForSecondsRealtime(timeForLastMonsterSlowMo);
		Time.timeScale = 1f;
		isLastMonster = false;
	}
	#endregion

	#region End Of Stage
	public void GameOver()
	{
		m_pForestGeneratorBase.GameOver();
	}

	/// <summary>
	/// Stops the play on the field when it ends early (the chaos gate castle fell): spawning and
	/// updates stop and the controls go away.
	/// </summary>
	public void ClearGame()
	{
		StopAllCoroutines();
		entranceComplete = false;
		enableEscape = false;
		Controllerjoystick.SetActive(false);
	}

	/// <summary>
	/// Ends the stage after its closing story: the generator's coroutines stop and time runs
	/// normally again.
	/// </summary>
	public void Clear()
	{
		StopAllCoroutines();
		storyPlay = false;
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Forgets the stage's wave tables, so the next stage loads its own.
	/// </summary>
	public void ResetObject()
	{
		GameInformation.MonsterWaveCountEnd = null;
		GameInformation.MonsterNameSpawn = null;
		GameInformation.MonsterOfficialSpawnCount = null;
	}

	public void OnReplayAction()
	{
		m_pForestStageClear.OnReplayAction();
	}

	public void OnClickReturnVillageAction()
	{
		m_pForestStageClear.OnClickReturnVillageAction();
	}

	public void OnClickReturnWorldMapAction()
	{
		m_pForestStageClear.OnClickReturnWorldMapAction();
	}

	public void OnClickNextStageAction()
	{
		m_pForestStageClear.OnClickNextStageAction();
	}

	/// <summary>
	/// Brings the dead player back with full HP and MP; the server takes the revive's price.
	/// </summary>
	public void Revive()
	{
		StartCoroutine(ServerFunction.Forest.Revive());

		PlayerController playerController = PlayerController.playerController;
		Transform playerRoot = playerController.transform.parent;
		PhotonView playerView = playerRoot.GetComponent<PhotonView>();

		// A mirrored player is turned back, keeping the way the character faces.
		if (playerRoot.localScale.x < 0)
		{
			playerRoot.localScale = new Vector3(Mathf.Abs(playerRoot.localScale.x), playerRoot.localScale.y, playerRoot.localScale.z);
			if (PhotonNetwork.connected)
			{
				playerView.RPC("PlayerLocalScale", PhotonTargets.Others, playerRoot.localScale, playerView.viewID);
			}
			playerController.player.skeleton.FlipX = !playerController.player.skeleton.FlipX;
		}

		StartCoroutine(PlayerReviveDelay());

		Time.timeScale = 1f;
		isLastMonster = false;
		playerController.player.state.TimeScale = 1f;
		playerController.player.state.SetAnimation(0, "[Battle] Revive", false);
		if (PhotonNetwork.connected)
		{
			playerView.RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Revive", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, playerView.viewID);
		}
		PlayerControlEvent playerControlEvent = playerController.player.GetComponent<PlayerControlEvent>();
		StartCoroutine(playerControlEvent.CompleteHitAnim("[Battle] Revive", 1f));

		GameInformation.CurHp = GameInformation.MaxHp;
		GameInformation.CurMp = GameInformation.MaxMp;
		if (PhotonNetwork.connected)
		{
			playerController.playerHp = GameInformation.CurHp;
		}

		ForestHUDScreen forestHUD = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
		if (forestHUD != null)
		{
			forestHUD.gameObject.SetActive(true);
			forestHUD.GemValue.text = GameInformation.PlayerGem.ToString();
		}
		HpSliderChange();
		MpSliderChange();

		UIScreenManager.Instance.ForceHide("GameOverPanel");
	}

	private IEnumerator PlayerReviveDelay()
	{
		yield return new WaitForSeconds(1f);
		isDelayReviveDone = true;
	}
	#endregion

	#region Effects
	public void InstantiateHitEffects2(GameObject character, Vector3 position, bool flipX, bool isForEnemy)
	{
		MemoryPool<MemoryPool_HitEffects, SkeletonAnimation>.Instance.NewItem(character, position, flipX);
	}

	public override IEnumerator CompleteHitAnimation(GameObject hitter, GameObject enemy, string animName, GameObject hitEffect, bool isPassed = false)
	{
		if (!isPassed)
		{
			StartCoroutine(CompleteHitAnimation(hitter, enemy, animName, hitEffect, true));
			yield break;
		}

		if (hitEffect.activeInHierarchy && hitEffect.GetComponent<HitEffectsTimer>() != null)
		{
			hitEffect.GetComponent<HitEffectsTimer>().HitEffect2Anim("Hit Effect 1");
		}

		// The second effect starts 0.42 seconds before the first ends.
		yield return new WaitForSeconds(hitEffect.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(animName).duration - 0.42f);

		if (enemy == null)
		{
			yield break;
		}

		bool isForEnemy = enemy.GetComponent<EnemyControlEvent>() != null;
		if (!isForEnemy && enemy.GetComponent<Pet_ControlEvent>() == null)
		{
			yield break;
		}

		bool flipX = enemy.transform.position.x > hitter.transform.position.x;
		Vector3 position = new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f);
		InstantiateHitEffects2(enemy, position, flipX, isForEnemy);
		if (PhotonNetwork.connected)
		{
			PhotonView view = isForEnemy ? enemy.transform.parent.GetComponent<PhotonView>() : enemy.GetComponent<PhotonView>();
			view.RPC("InstantiateHitEffects2", PhotonTargets.Others, position, flipX, isForEnemy, view.viewID);
		}
	}

	/// <summary>
	/// Plays a companion cut-in, shows its follow-up for cutsceneDelay seconds, then returns it to
	/// EnemySpawn's cut-in pool.
	/// </summary>
	public override IEnumerator DestroyObj(SkeletonAnimation anim, string animName, float cutsceneDelay, bool isPassed = false)
	{
		if (!isPassed)
		{
			StartCoroutine(DestroyObj(anim, animName, cutsceneDelay, true));
			yield break;
		}

		yield return new WaitForSeconds(anim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(animName).duration);
		if (anim != null)
		{
			anim.gameObject.SetActive(false);
			anim.transform.parent.GetChild(1).gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(cutsceneDelay);
		if (anim != null)
		{
			anim.transform.parent.GetChild(1).gameObject.SetActive(false);
			anim.transform.parent.gameObject.SetActive(false);
			anim.transform.parent.parent = null;
			EnemySpawn.enemySpawn.PetCutscenePool.Add(anim.transform.parent.gameObject);
		}
	}

	/// <summary>
	/// Puts the companion type badge (Archer, Assassin, ...) on a companion.
	/// </summary>
	public override void ShowType(string petItemType, GameObject go)
	{
		string typeName = null;
		switch (petItemType)
		{
			case "Archer":
			case "Assassin":
			case "Fighter":
			case "Tanker":
			case "Mage":
				typeName = petItemType + "Type";
				break;
			case "SupportBuff":
			case "SupportDeBuff":
				typeName = "SupportType";
				break;
		}
		if (typeName == null)
		{
			return;
		}

		GameObject badge = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(ANIMATION_BUNDLE_URL, GameInformation.animationPrefabBundleVersion, typeName));
		badge.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
		badge.transform.localPosition = new Vector3(2.1f, -1.1f, 0f);
		badge.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		badge.GetComponent<Canvas>().sortingOrder = 1;
	}
	#endregion

	#region Companion
	/// <summary>
	/// Brings one equipped companion into the stage beside the player, with its item's stats and
	/// its accessories' options.
	/// </summary>
	private void PetSummon(PetItem petItem, int index)
	{
		Vector3 position = PlayerController.playerController != null ? PlayerController.playerController.transform.parent.position : transform.position;
		GameObject tempOBj;
		if (PhotonNetwork.connected)
		{
			tempOBj = PhotonNetwork.Instantiate(petItem.petName + "Forest", position, Quaternion.identity, 0);
		}
		else
		{
			tempOBj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(ANIMATION_BUNDLE_URL, GameInformation.animationPrefabBundleVersion, petItem.petName + "Forest"), position, Quaternion.identity);
		}

		string tempName = petItem.petName;
		tempName = Regex.Replace(tempName, "[\\d-]", string.Empty);
		tempName = Regex.Replace(tempName, "\\s", string.Empty);

		Pet_ControlEvent pet = tempOBj.GetComponent<Pet_ControlEvent>();
		pet.OriginalName = tempName;
		pet.origSkillCooldown = petItem.petSkillTime;
		pet.petEquippedIndex = index;
		pet.petTypeName = petItem.petType;
		pet.petPositionIndex = petItem.petPositionIndex;
		pet.petMovementDistance = petItem.petMovementDistance;
		pet.petAttack1Distance = petItem.petAttack1Distance;
		pet.petAttack2Distance = petItem.petAttack2Distance;
		pet.petSkillDistance = petItem.petSkillDistance;
		pet.petMovementSpeed = petItem.petMovementSpeed;
		pet.petMovementSpeedTimeScale = petItem.petMovementSpeedTimeScale;
		pet.petAttackSpeedTimeScale = petItem.petAttackSpeedTimeScale;
		pet.premiumCompanion = petItem.premiumCompanion;
		pet.petDistanceToPlayer = petItem.petDistanceToPlayer;
		pet.PetHpRequiredToPlayer = petItem.PetHpRequiredToPlayer;
		pet.PetHpRegenRequiredToPlayer = petItem.PetHpRegenRequiredToPlayer;
		pet.PetMpRequiredToPlayer = petItem.PetMpRequiredToPlayer;
		pet.PetMpRegenRequiredToPlayer = petItem.PetMpRegenRequiredToPlayer;
		pet.PetAdditionalHpToPlayer = petItem.PetAdditionalHpToPlayer;
		pet.PetAdditionalHpRegenToPlayer = petItem.PetAdditionalHpRegenToPlayer;
		pet.PetAdditionalMpToPlayer = petItem.PetAdditionalMpToPlayer;
		pet.PetAdditionalMpRegenToPlayer = petItem.PetAdditionalMpRegenToPlayer;
		pet.PetAdditionalAttackDamageToPlayer = petItem.PetAdditionalAttackDamageToPlayer;
		pet.PetAdditionalAttackSpeedToPlayer = petItem.PetAdditionalAttackSpeedToPlayer;
		pet.PetAdditionalCritDamageToPlayer = petItem.PetAdditionalCritDamageToPlayer;
		pet.PetAdditionalCritRateToPlayer = petItem.PetAdditionalCritRateToPlayer;
		pet.PetAdditionalSkillBonusDamageToPlayer = petItem.PetAdditionalSkillBonusDamageToPlayer;
		pet.PetAdditionalHitRateToPlayer = petItem.PetAdditionalHitRateToPlayer;
		pet.PetAdditionalDefToPlayer = petItem.PetAdditionalDefToPlayer;
		pet.PetAdditionalDodgeRateToPlayer = petItem.PetAdditionalDodgeRateToPlayer;
		pet.PetAdditionalArmorPointsToPlayer = petItem.PetAdditionalArmorPointsToPlayer;
		pet.PetAdditionalReturnDamageToPlayer = petItem.PetAdditionalReturnDamageToPlayer;
		pet.PetAdditionalPoisonToPlayer = petItem.PetAdditionalPoisonToPlayer;
		pet.PetAdditionalStunToPlayer = petItem.PetAdditionalStunToPlayer;
		pet.PetAdditionalFreezeToPlayer = petItem.PetAdditionalFreezeToPlayer;
		pet.PetAdditionalAbsorbDamageToPlayer = petItem.PetAdditionalAbsorbDamageToPlayer;
		pet.PetAdditionalHpToCompanion = petItem.PetAdditionalHpToCompanion;
		pet.PetAdditionalDefToCompanion = petItem.PetAdditionalDefToCompanion;
		pet.PetAdditionalCritRateToCompanion = petItem.PetAdditionalCritRateToCompanion;
		pet.PetAdditionalCritDamageToCompanion = petItem.PetAdditionalCritDamageToCompanion;
		pet.PetAdditionalMovementSpeedToCompanion = petItem.PetAdditionalMovementSpeedToCompanion;
		pet.PetAdditionalAttackSpeedToCompanion = petItem.PetAdditionalAttackSpeedToCompanion;
		pet.PetSubtractHpToEnemy = petItem.petSkillDamageMultiplier;
		pet.PetSubtractDefToEnemy = petItem.PetSubtractDefToEnemy;
		pet.PetSubtractCritRateToEnemy = petItem.PetSubtractCritRateToEnemy;
		pet.PetSubtractCritDamageToEnemy = petItem.PetSubtractCritDamageToEnemy;
		pet.PetSubtractMovementSpeedToEnemy = petItem.PetSubtractMovementSpeedToEnemy;
		pet.PetSubtractAttackSpeedToEnemy = petItem.PetSubtractAttackSpeedToEnemy;
		pet.PetAdditionalHpRegenToPlayerDuration = petItem.PetAdditionalHpRegenToPlayerDuration;
		pet.PetAdditionalMpRegenToPlayerDuration = petItem.PetAdditionalMpRegenToPlayerDuration;
		pet.PetAdditionalAttackDamageToPlayerDuration = petItem.PetAdditionalAttackDamageToPlayerDuration;
		pet.PetAdditionalAttackSpeedToPlayerDuration = petItem.PetAdditionalAttackSpeedToPlayerDuration;
		pet.PetAdditionalCritDamageToPlayerDuration = petItem.PetAdditionalCritDamageToPlayerDuration;
		pet.PetAdditionalCritRateToPlayerDuration = petItem.PetAdditionalCritRateToPlayerDuration;
		pet.PetAdditionalSkillBonusDamageToPlayerDuration = petItem.PetAdditionalSkillBonusDamageToPlayerDuration;
		pet.PetAdditionalHitRateToPlayerDuration = petItem.PetAdditionalHitRateToPlayerDuration;
		pet.PetAdditionalDefToPlayerDuration = petItem.PetAdditionalDefToPlayerDuration;
		pet.PetAdditionalDodgeRateToPlayerDuration = petItem.PetAdditionalDodgeRateToPlayerDuration;
		pet.PetAdditionalArmorPointsToPlayerDuration = petItem.PetAdditionalArmorPointsToPlayerDuration;
		pet.PetAdditionalReturnDamageToPlayerDuration = petItem.PetAdditionalReturnDamageToPlayerDuration;
		pet.PetAdditionalPoisonToPlayerDuration = petItem.PetAdditionalPoisonToPlayerDuration;
		pet.PetAdditionalStunToPlayerDuration = petItem.PetAdditionalStunToPlayerDuration;
		pet.PetAdditionalFreezeToPlayerDuration = petItem.PetAdditionalFreezeToPlayerDuration;
		pet.PetAdditionalAbsorbDamageToPlayerDuration = petItem.PetAdditionalAbsorbDamageToPlayerDuration;
		pet.PetAdditionalDefToCompanionDuration = petItem.PetAdditionalDefToCompanionDuration;
		pet.PetAdditionalCritRateToCompanionDuration = petItem.PetAdditionalCritRateToCompanionDuration;
		pet.PetAdditionalCritDamageToCompanionDuration = petItem.PetAdditionalCritDamageToCompanionDuration;
		pet.PetAdditionalMovementSpeedToCompanionDuration = petItem.PetAdditionalMovementSpeedToCompanionDuration;
		pet.PetAdditionalAttackSpeedToCompanionDuration = petItem.PetAdditionalAttackSpeedToCompanionDuration;
		pet.PetSubtractDefToEnemyDuration = petItem.PetSubtractDefToEnemyDuration;
		pet.PetSubtractCritRateToEnemyDuration = petItem.PetSubtractCritRateToEnemyDuration;
		pet.PetSubtractCritDamageToEnemyDuration = petItem.PetSubtractCritDamageToEnemyDuration;
		pet.PetSubtractMovementSpeedToEnemyDuration = petItem.PetSubtractMovementSpeedToEnemyDuration;
		pet.PetSubtractAttackSpeedToEnemyDuration = petItem.PetSubtractAttackSpeedToEnemyDuration;
		pet.skillBuffIncludeItself = petItem.skillBuffIncludeItself;
		pet.skillBuffIncludeCompanion = petItem.skillBuffIncludeCompanion;
		pet.skillBuffIncludePlayer = petItem.skillBuffIncludePlayer;
		pet.skillDebuff = petItem.skillDebuff;
		pet.isBulletSkillFollowPosition = petItem.isBulletSkillFollowPosition;
		pet.isSkillAOEOnAndOff = petItem.isSkillAOEOnAndOff;
		pet.PetAdditionalAttackToCompanion = petItem.PetAdditionalAttackToCompanion;
		pet.PetAdditionalReturnDamageToCompanion = petItem.PetAdditionalReturnDamageToCompanion;
		pet.PetSubtractAttackToEnemy = petItem.PetSubtractAttackToEnemy;
		pet.PetAdditionalAttackToCompanionDuration = petItem.PetAdditionalAttackToCompanionDuration;
		pet.PetAdditionalReturnDamageToCompanionDuration = petItem.PetAdditionalReturnDamageToCompanionDuration;
		pet.PetSubtractAttackToEnemyDuration = petItem.PetSubtractAttackToEnemyDuration;

		Pet_Info tempPetInfo = tempOBj.GetComponent<Pet_Info>();
		ApplyAccessory(tempPetInfo, petItem.AmuletData);
		ApplyAccessory(tempPetInfo, petItem.Ring1Data);
		ApplyAccessory(tempPetInfo, petItem.Ring2Data);

		ShowType(petItem.petType, tempOBj);
		if (PhotonNetwork.connected)
		{
			tempOBj.GetComponent<PhotonView>().RPC("ShowType", PhotonTargets.OthersBuffered, petItem.petType, tempOBj.GetComponent<PhotonView>().viewID);
		}
		petForestEquipped.Add(tempOBj);
		tempOBj.transform.position = new Vector3(position.x, -2.30f, position.z + 0.005f);
	}

	private void ApplyAccessory(Pet_Info info, AccessoryItem accessory)
	{
		if (accessory == null || string.IsNullOrEmpty(accessory.ItemName))
		{
			return;
		}

		OptionApply(info, accessory.MainOption);
		for (int i = 0; i < accessory.SubOptions.Length; i++)
		{
			OptionApply(info, accessory.SubOptions[i]);
		}
	}

	/// <summary>
	/// HP and attack options add a percentage of the current value; the others add their value.
	/// </summary>
	private void OptionApply(Pet_Info info, AccessoryItem.AccessoryOption option)
	{
		switch (option.OptionKinds)
		{
			case AccessoryItem.ItemOptions.HP:
				info.tempPetHp += (info.tempPetHp * 0.01f) * option.Value;
				break;
			case AccessoryItem.ItemOptions.ATK:
				info.petAtkMin += Mathf.RoundToInt((info.petAtkMin * 0.01f) * option.Value);
				info.petAtkMax += Mathf.RoundToInt((info.petAtkMax * 0.01f) * option.Value);
				break;
			case AccessoryItem.ItemOptions.DEF:
				info.Defence += option.Value;
				break;
			case AccessoryItem.ItemOptions.Critical:
				info.CriticalRate += option.Value;
				break;
			case AccessoryItem.ItemOptions.CriticalATK:
				info.CriticalDamage += option.Value;
				break;
			case AccessoryItem.ItemOptions.SkillATK:
				info.SkillDamage += option.Value;
				break;
			case AccessoryItem.ItemOptions.HitRate:
				info.HitRate += option.Value;
				break;
			case AccessoryItem.ItemOptions.Dodge:
				info.Dodge += option.Value;
				break;
			case AccessoryItem.ItemOptions.DamageReflex:
				info.DamageReflection += option.Value;
				break;
		}
	}
	#endregion
}
