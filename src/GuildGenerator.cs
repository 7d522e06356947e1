/*
 * Runs the boss battle scene. Awake publishes the single instance and finishes the loading bar,
 * and Start clears the object pools, loads the boss map sprites and the skill icons. Every frame,
 * Update checks for a duplicate login, toggles the quit dialog on Escape, adds timed HP and MP
 * regeneration, counts potion cooldowns down and drinks potions automatically. Monsters are
 * created by InstantiateMonster and sent back to monsterAnimPool by MonsterDying, which also
 * counts kills and disconnects once none remain. Revive charges the server, resets the player and
 * plays the revive animation, and PetSummon copies pet stats and accessory options onto a new pet.
 * When Photon is connected, most state changes are mirrored to other clients by RPC, and player
 * and stage state is read from and written to the static GameInformation fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Spine;
using Spine.Unity;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Overrides the base class's slider, hit-animation, type-badge and cleanup hooks, and publishes
/// itself through the static guildGenerator field so other scripts can reach it.
/// </summary>
public class GuildGenerator : GeneratorParent {
	/// <summary>
	/// Set in Awake. If several instances exist, the last one to wake is the one stored here.
	/// </summary>
	public static GuildGenerator guildGenerator;
	/// <summary>
	/// Background layers for the boss map. LoadMap gives layer i the i-th matching map sprite and
	/// sets its color to white, so the sprite is drawn with no tint.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private Image[] bossMapLayers;
	#region Object Pool Guild
	/// <summary>
	/// Reusable object pools. Start replaces every list with a new empty one, so anything added
	/// before Start runs is dropped from these lists.
	/// </summary>
	[HideInInspector]
	public List<GameObject> EntranceAnimPool;
	[HideInInspector]
	public List<GameObject> BounceAnimPool;
	[HideInInspector]
	public List<GameObject> SkillEffectAnimPool;
	[HideInInspector]
	public List<GameObject> HitEffect2AnimPool;
	[HideInInspector]
	public List<GameObject> damageTextAnimPool;
	/// <summary>
	/// Holds deactivated monster roots that MonsterDying returns. InstantiateMonster reuses them
	/// only when Photon is not connected.
	/// </summary>
	[HideInInspector]
	public List<GameObject> monsterAnimPool;
	[HideInInspector]
	public List<GameObject> monsterBulletPool;
	[HideInInspector]
	public List<GameObject> petBulletPool;
	[HideInInspector]
	public List<GameObject> PetAnimPool;
	[HideInInspector]
	public List<GameObject> petHitEffectPool;
	[HideInInspector]
	public List<GameObject> PetCutscenePool;
	#endregion
	[HideInInspector]
	public List<int> damageDealt = new List<int>();
	[HideInInspector]
	public int TotalMonsterBossHP;
    public GameObject teamInfo;
    public GameObject bossInfo;
    private GameObject objLoadingScreen;
	/// <summary>
	/// Set to true in Start and again by PlayerReviveDelay one second after a revive begins.
	/// Nothing in this class sets it back to false.
	/// </summary>
	[HideInInspector]
	public bool isDelayReviveDone = false;
	/// <summary>
	/// When true, MonsterDying counts a kill only for monsters whose BossInfo.isBoss is set, and it
	/// skips the spawn-indicator step.
	/// </summary>
	[HideInInspector]
	public bool isSummon = false;
    /// <summary>
    /// An empty scene-root GameObject created in Awake.
    /// </summary>
    public GameObject parentDamage;
	/// <summary>
	/// Counts 0.2-second polls in SettingSword and stops rising at 20, which is about four seconds
	/// of real time.
	/// </summary>
	private int m_iConnected = 0;
	/// <summary>
	/// Records Time.timeSinceLevelLoad at the last duplicate-login check, so Update starts a check
	/// at most about once a second.
	/// </summary>
	private float dualLoginTimer = 0f;
	/// <summary>
	/// Shared with InstantiateMonster, so after each call it holds the last monster spawned.
	/// </summary>
	private GameObject obj;

	/// <summary>
	/// Awake runs before any Start, so other scripts can use guildGenerator in their own Start
	/// methods.
	/// </summary>
	private void Awake() {
		parentDamage = new GameObject();
		guildGenerator = this;
		// Looks up the loading-screen object by its scene name. If nothing is named "Timer", the
		// loading-bar update is skipped.
		objLoadingScreen = GameObject.Find("Timer");
		if(objLoadingScreen != null) {
			StartCoroutine(LoadingScreen());
		}
	}

	/// <summary>
	/// StartCoroutine runs this method at once up to the first yield, so the bar and the text show
	/// 100% during Awake. After 0.5 seconds of scaled time, it clears the scene-transition flag and
	/// the trade listing and destroys the loading object.
	/// </summary>
	private IEnumerator LoadingScreen() {
		objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = 1;
		// The label becomes the text of loadingTextName followed by " 100%".
		objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingTextName.text + " 100%";
		yield return new WaitForSeconds(0.5f);
		if(timerLoadingScreen.FromCharSelToLobby) {
			timerLoadingScreen.FromCharSelToLobby = false;
		}
		GameInformation.tradeListing = string.Empty;
		Destroy(objLoadingScreen);
	}

	// Use this for initialization
	private void Start() {
		// Replaces every pool with a new empty list before anything can take from or add to them.
		EntranceAnimPool = new List<GameObject>();
		BounceAnimPool = new List<GameObject>();
		SkillEffectAnimPool = new List<GameObject>();
		HitEffect2AnimPool = new List<GameObject>();
		damageTextAnimPool = new List<GameObject>();
		monsterAnimPool = new List<GameObject>();
		monsterBulletPool = new List<GameObject>();
		petBulletPool = new List<GameObject>();
		PetAnimPool = new List<GameObject>();
		petHitEffectPool = new List<GameObject>();
		PetCutscenePool = new List<GameObject>();

		// Turns on the first grandchild of the control panel before the panel itself, so the panel
		// opens with that child already visible.
		panelController.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
		panelController.SetActive(true);
		Destroy(objLoadingScreen);
		// LoadMap runs as a coroutine, so the map sprites are assigned after Start returns, once
		// the bundle assets have been read.
		StartCoroutine(LoadMap());
		UIScreenManager.Instance.ForceHide("LoadingWindowPanel3");//Hide Loading Wheel
		// Reads exactly four equipped skill slots, so EquippedSkillsSlotList and SkillAnim must
		// each have at least four entries. A slot whose status is not EQUIPPED keeps the icon it
		// already has.
		for(int i = 0; i < 4; i++) {
			if(SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED) {
				panelController.GetComponent<GuildControlScreen>().SkillAnim[i].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.SkillBundleURL, GameInformation.skillsBundleVersion, SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName);
			}
		}
		isDelayReviveDone = true;
		// The start animation is shown only to the master client of a connected room. Offline play
		// and other clients skip it.
		if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
			UIScreenManager.Instance.Show("StartAnimationPanel"); // Start Animation Showing
		}
		// Because the loading wheel is shown again on the last line, it stays visible after Start
		// even though it was force-hidden earlier.
		m_iConnected = 0;
		UIScreenManager.Instance.Show("LoadingWindowPanel3");//Load Wheel Show
	}

	/// <summary>
	/// Polls every 0.2 seconds of real time, so a timeScale of 0 does not stall it, and it does not
	/// stop until a connection exists. After 20 polls, m_iConnected stays at 20 and each further
	/// poll writes a log line. Once connected, it sets the Photon player name and calls
	/// GameInfoProperties.SetProperties. If Photon is already connected, it does this without
	/// waiting.
	/// </summary>
	public IEnumerator SettingSword() {
		while(!PhotonNetwork.connected) {
			if(m_iConnected >= 20) {
				Debug.Log("SettingSword::PhotonConnected");
			} else {
				m_iConnected++;
			}
			yield return new WaitForSecondsRealtime(0.2f);
		}
		m_iConnected = 0;
		if(PhotonNetwork.connected) {
			PhotonNetwork.playerName = GameInformation.FinalUsername;
			GameInfoProperties.SetProperties();
		}
	}

	// Update is called once per frame
	private void Update() {

		// The duplicate-login check and the Escape handling come before the early return below, so
		// they still run while the client is connected but not yet Joined. Regeneration, potion
		// cooldowns and auto potions run only when offline or once Joined.
		if(!GameInformation.isDualLogin) {
			// For example, after a check at 5.0 seconds the next one starts once
			// timeSinceLevelLoad passes 6.0. That clock is scaled time, so checks stop while
			// timeScale is 0 under the quit dialog.
			if(dualLoginTimer + 1.00f < Time.timeSinceLevelLoad) {
				dualLoginTimer = Time.timeSinceLevelLoad;
				StartCoroutine(AccountLogin.Instance.CheckDualLogin());
			}
		} else {
			// Runs on every frame while the duplicate flag is set: it pauses play, closes the
			// chat, hides the controls and joystick, and shows the error panel again with its
			// message.
			isPause = true;
			ChatHUDPanel.Get.ChattingViewStatus = 3;
			ChatHUDPanel.Get.OnChatButtonClick(false);
			panelController.transform.GetChild(0).gameObject.SetActive(false);
			forestGenerator.Controllerjoystick.SetActive(false);
			GameInformation.isDuplicateAccount = true;
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen dynamicError = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicError.InitializeMessage("Duplicate login detected. \n Please restart again.");
		}

		// Escape toggles a quit confirmation. The first press freezes time and hides the controls,
		// and a press while the dialog is open hides it and restores time and controls. The key is
		// ignored in the LoadingScreen scene.
		if(Input.GetKeyDown(KeyCode.Escape)) { //Android & PC Back
			if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("LoadingScreen")) {
				if(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") == null) {
					Time.timeScale = 0;
					isPause = true;
					panelController.transform.GetChild(0).gameObject.SetActive(false);
					forestGenerator.Controllerjoystick.SetActive(false);
					UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
					DynamicYesNoConfirmationScreen yesNoConfirmation = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
					yesNoConfirmation.IsQuit = true;
					yesNoConfirmation.InitializeMessage("Do you wish to exit the game?", string.Empty);
				} else {
					UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
					Time.timeScale = 1;
					isPause = false;
					panelController.transform.GetChild(0).gameObject.SetActive(true);
					forestGenerator.Controllerjoystick.SetActive(true);
				}
			}
		}

		if(PhotonNetwork.connected) {
			// While connected, nothing past this point runs in any frame where the client is not
			// in the Joined state.
			if(PhotonNetwork.networkingPeer.State != ClientState.Joined) {
				return;
			}
		}

		// Regeneration happens only while the player is alive and at least one monster is still
		// left to kill.
		if(GameInformation.CurHp > 0f && GameInformation.MonsterNeedToKill > 0) {
			if(GameInformation.CurHp < GameInformation.MaxHp) {
				// Base HP regeneration ticks every 3 seconds. Each tick adds the Vitality formula,
				// plus HpRegenBonus as a fraction of MaxHp, plus a flat skill bonus. With MaxHp
				// 1000, bonus 0.02, formula 5 and skill 3, that is +28, clamped to MaxHp. The
				// timer only counts down while HP is below maximum.
				if(hpAddTimer > 0) {
					hpAddTimer -= Time.deltaTime;
				} else if(hpAddTimer <= 0) {
					GameInformation.CurHp += GameFormulas.Instance.PlayerHpRegen(GameInformation.Vitality) + GameInformation.HpRegenBonus * GameInformation.MaxHp + GameInformation.SkillAdditionalHPRegen;
					hpAddTimer = 3;

					if(GameInformation.CurHp > GameInformation.MaxHp) {
						GameInformation.CurHp = GameInformation.MaxHp;
					}
					HpSliderChange();
				}

				// Pet HP regeneration ticks every second. A value of 1 or less is a fraction of
				// MaxHp, so 0.05 with MaxHp 1000 adds 50. A value above 1 is a flat amount, so 30
				// adds 30.
				if(GameInformation.PetAdditionalHpRegenToPlayer > 0) {
					if(hpBuffAddTimer > 0) {
						hpBuffAddTimer -= Time.deltaTime;
					} else if(hpBuffAddTimer <= 0) {

						//multiplier is 1, it is for pet info
						if(GameInformation.PetAdditionalHpRegenToPlayer <= 1) {
							GameInformation.CurHp += GameInformation.PetAdditionalHpRegenToPlayer * GameInformation.MaxHp;
						} else {
							GameInformation.CurHp += GameInformation.PetAdditionalHpRegenToPlayer;
						}
						hpBuffAddTimer = 1f;

						if(GameInformation.CurHp > GameInformation.MaxHp) {
							GameInformation.CurHp = GameInformation.MaxHp;
						}
						HpSliderChange();
					}
				}
			}

			// Base MP regeneration also ticks every 3 seconds: the Intelligence formula plus
			// MpRegenBonus as a fraction of MaxMp, clamped to MaxMp. Unlike HP, it has no flat
			// skill term.
			if(GameInformation.CurMp < GameInformation.MaxMp) {
				if(mpAddTimer > 0) {
					mpAddTimer -= Time.deltaTime;
				} else if(mpAddTimer <= 0) {
					GameInformation.CurMp += GameFormulas.Instance.PlayerMpRegen(GameInformation.Intelligence) + GameInformation.MpRegenBonus * GameInformation.MaxMp;
					mpAddTimer = 3;

					if(GameInformation.CurMp > GameInformation.MaxMp) {
						GameInformation.CurMp = GameInformation.MaxMp;
					}
					MpSliderChange();
				}

				// Works the same way as pet HP regeneration: 1 or less is a fraction of MaxMp,
				// above 1 is a flat amount, and it ticks every second.
				if(GameInformation.PetAdditionalMpRegenToPlayer > 0) {
					if(mpBuffAddTimer > 0) {
						mpBuffAddTimer -= Time.deltaTime;
					} else if(mpBuffAddTimer <= 0) {
						//multiplier is 1, it is for pet info
						if(GameInformation.PetAdditionalMpRegenToPlayer <= 1) {
							GameInformation.CurMp += GameInformation.PetAdditionalMpRegenToPlayer * GameInformation.MaxMp;
						} else {
							GameInformation.CurMp += GameInformation.PetAdditionalMpRegenToPlayer;
						}

						mpBuffAddTimer = 1f;

						if(GameInformation.CurMp > GameInformation.MaxMp) {
							GameInformation.CurMp = GameInformation.MaxMp;
						}
						MpSliderChange();
					}
				}
			}
		}

		///POTION REFRESH TIME
		if(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown > 0f) {
			// Cooldowns fall at three times game time, so an itemMaxCooldown of 30 clears in 10
			// seconds. The overlay shows the fraction still remaining, for example 15/30 fills
			// half. Because it uses deltaTime, the countdown stops while timeScale is 0.
			if(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown > 0f) {
				EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown -= Time.deltaTime * 3;
				if(!panelController.GetComponent<GuildControlScreen>().PotionCooldown1.gameObject.activeInHierarchy) {
					panelController.GetComponent<GuildControlScreen>().PotionCooldown1.gameObject.SetActive(true);
				}
				panelController.GetComponent<GuildControlScreen>().PotionCooldown1.fillAmount = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown / EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemMaxCooldown;
			}
			// Clamping to exactly 0 matters because the potion checkers drink only when the
			// cooldown equals 0f, and the overlay is hidden only on that exact value.
			if(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown < 0f) {
				EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown = 0f;
			}
			if(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown == 0f && panelController.GetComponent<GuildControlScreen>().PotionCooldown1.gameObject.activeInHierarchy) {
				panelController.GetComponent<GuildControlScreen>().PotionCooldown1.gameObject.SetActive(false);
			}
		}
		//POTION REFRESH TIME
		if(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown > 0f) {
			// Slot two uses the same threefold countdown, clamp and overlay steps as slot one.
			if(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown > 0f) {
				EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown -= Time.deltaTime * 3;
				if(!panelController.GetComponent<GuildControlScreen>().PotionCooldown2.gameObject.activeInHierarchy) {
					panelController.GetComponent<GuildControlScreen>().PotionCooldown2.gameObject.SetActive(true);
				}
				panelController.GetComponent<GuildControlScreen>().PotionCooldown2.fillAmount = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown / EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemMaxCooldown;
			}
			if(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown < 0f) {
				EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown = 0f;
			}
			if(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown == 0f && panelController.GetComponent<GuildControlScreen>().PotionCooldown2.gameObject.activeInHierarchy) {
				panelController.GetComponent<GuildControlScreen>().PotionCooldown2.gameObject.SetActive(false);
			}
		}

		// Icons are loaded lazily whenever a slot has an item name but no sprite. When a stack
		// runs out, the potion checkers empty both the name and the sprite, so no reload happens
		// afterwards.
		if(!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName) && panelController.GetComponent<GuildControlScreen>().PotionImage1.sprite == null) {
			panelController.GetComponent<GuildControlScreen>().PotionImage1.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.ItemItemBundleURL, GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
		}
		if(!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName) && panelController.GetComponent<GuildControlScreen>().PotionImage2.sprite == null) {
			panelController.GetComponent<GuildControlScreen>().PotionImage2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.ItemItemBundleURL, GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
		}
		//POTION USE CHECKER
		///AUTO USE POTION
		//CHECKER-1
		if(GameInformation.AutoHPPotionIsOn) {
			if((GameInformation.AutoHPPotionValue * 0.9f) >= GameInformation.CurHp / GameInformation.MaxHp) {
				if(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Large HP Potion") {
					HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne, 250);
				} else if(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Medium HP Potion") {
					HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne, 100);
				} else if(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Small HP Potion") {
					HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne, 50);
				}
			}
		}
		//CHECKER-2
		if(GameInformation.AutoMPPotionIsOn) {
			// The MP version checks only slot two, with the same 90% scaling, and passes flat
			// amounts of 120, 55 or 25.
			if((GameInformation.AutoMPPotionValue * 0.9f) >= GameInformation.CurMp / GameInformation.MaxMp) {
				if(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Large MP Potion") {
					MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 120);
				} else if(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Medium MP Potion") {
					MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 55);
				} else if(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Small MP Potion") {
					MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 25);
				}
			}
		}
	}

	/// <summary>
	/// Adds a class badge under the pet's Pet_ControlEvent.petType object, at local position (2.1,
	/// -1.1) and half scale. SupportBuff and SupportDeBuff share one prefab. Any other type name
	/// creates nothing, and the sorting-order step is skipped.
	/// </summary>
	public override void ShowType(string petItemType, GameObject go) {
		GameObject obj = null;
		if(petItemType == "Archer") {
			obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.AnimationPrefabURL, GameInformation.animationPrefabBundleVersion, "ArcherType"));
			obj.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
			obj.transform.localPosition = new Vector3(2.1f, -1.1f);
			obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		} else if(petItemType == "Assassin") {
			obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.AnimationPrefabURL, GameInformation.animationPrefabBundleVersion, "AssassinType"));
			obj.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
			obj.transform.localPosition = new Vector3(2.1f, -1.1f);
			obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		} else if(petItemType == "Fighter") {
			obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.AnimationPrefabURL, GameInformation.animationPrefabBundleVersion, "FighterType"));
			obj.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
			obj.transform.localPosition = new Vector3(2.1f, -1.1f);
			obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		} else if(petItemType == "Tanker") {
			obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.AnimationPrefabURL, GameInformation.animationPrefabBundleVersion, "TankerType"));
			obj.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
			obj.transform.localPosition = new Vector3(2.1f, -1.1f);
			obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		} else if(petItemType == "Mage") {
			obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.AnimationPrefabURL, GameInformation.animationPrefabBundleVersion, "MageType"));
			obj.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
			obj.transform.localPosition = new Vector3(2.1f, -1.1f);
			obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		} else if(petItemType == "SupportBuff" || petItemType == "SupportDeBuff") {
			obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.AnimationPrefabURL, GameInformation.animationPrefabBundleVersion, "SupportType"));
			obj.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
			obj.transform.localPosition = new Vector3(2.1f, -1.1f);
			obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}

		if(obj != null) {
			// The badge prefab must carry a Canvas. Its sortingOrder is set to 1 for every badge.
			obj.GetComponent<Canvas>().sortingOrder = 1;
		}
	}

	//MISC SECTION --- START
	public void EntranceComplete() {
		// Sets the entrance-finished flag to true.
		entranceComplete = true;
	}

	/// <summary>
	/// Does nothing when the player is dead or already at full HP, and drinks only when the slot's
	/// cooldown is exactly 0. A drink adds the given amount, clamps it to MaxHp, refreshes the
	/// guild HUD and sliders, syncs playerHp when connected, restarts the cooldown, spends one
	/// potion and copies the new count into the inventory slot with the same itemID. Any
	/// PotEquipSlot other than 1 updates slot two's UI.
	/// </summary>
	public void HpPotionChecker(int PotEquipSlot, PotionSlot potSlot, float hpPercentage, bool isOnClick = false) {
		if(GameInformation.CurHp <= 0f || GameInformation.CurHp == GameInformation.MaxHp) {
			return;
		}

		if(potSlot.ItemData.itemCooldown == 0f) {
			SoundManager.Instance.PlaySFX("UsePotion");
			GameInformation.CurHp += hpPercentage;
			if(GameInformation.CurHp > GameInformation.MaxHp) {
				GameInformation.CurHp = GameInformation.MaxHp;
			}

			GuildHUDScreen guildHUD = UIScreenManager.Instance.GetActiveScreen("GuildHUDPanel") as GuildHUDScreen;
			if(guildHUD != null) {
				guildHUD.PlayerUpdate();
			}

			if(PhotonNetwork.connected) {
				// The networked HP is written through PlayerControlWars.playerController, so that
				// controller must exist whenever Photon is connected.
				PlayerControlWars.playerController.playerHp = GameInformation.CurHp;
			}

			HpSliderChange();
			// Restarting the cooldown turns on Update's threefold countdown, so the next drink
			// becomes possible after itemMaxCooldown / 3 seconds.
			potSlot.ItemData.itemCooldown = potSlot.ItemData.itemMaxCooldown;
			potSlot.ItemData.itemCount--;
			// Writes the reduced count back to the inventory entry that has the same itemID, so
			// the inventory and the equipped slot stay in step.
			InventoryDataHandler.Instance.ItemInventorySlot.Find(x => x.ItemData.itemID.Equals(potSlot.ItemData.itemID)).ItemData.itemCount = potSlot.ItemData.itemCount;
			if(PotEquipSlot == 1) {
				if(potSlot.ItemData.itemCount <= 0) {
					panelController.GetComponent<GuildControlScreen>().PotionImage1.sprite = null;
					panelController.GetComponent<GuildControlScreen>().Potion1Value.text = "0";
					panelController.GetComponent<GuildControlScreen>().PotionImage1.gameObject.SetActive(false);
					// An emptied slot gets a new EMPTY item with a blank name. Update then sees no
					// name and does not reload the icon, and clearing FirstLoadItem marks the
					// inventory data as changed.
					potSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0, 0, 0.00f, 0.00f, 0);
					potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
					InventoryDataHandler.Instance.FirstLoadItem = false;
				} else {
					panelController.GetComponent<GuildControlScreen>().Potion1Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
				}
			} else if(potSlot.ItemData.itemCount <= 0) {
				panelController.GetComponent<GuildControlScreen>().PotionImage2.sprite = null;
				panelController.GetComponent<GuildControlScreen>().Potion2Value.text = "0";
				panelController.GetComponent<GuildControlScreen>().PotionImage2.gameObject.SetActive(false);
				potSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0, 0, 0.00f, 0.00f, 0);
				potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
				InventoryDataHandler.Instance.FirstLoadItem = false;
			} else {
				panelController.GetComponent<GuildControlScreen>().Potion2Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
			}
		}
	}

	/// <summary>
	/// Follows HpPotionChecker, but the early return tests for death through CurHp and for a full
	/// pool through MP. It adds MP clamped to MaxMp, refreshes only the MP slider, and does not
	/// sync anything over the network.
	/// </summary>
	public void MpPotionChecker(int PotEquipSlot, PotionSlot potSlot, float mpPercentage, bool isOnClick = false) {
		if(GameInformation.CurHp <= 0f || GameInformation.CurMp == GameInformation.MaxMp) {
			return;
		}

		if(potSlot.ItemData.itemCooldown == 0f) {
			SoundManager.Instance.PlaySFX("UsePotion");
			GameInformation.CurMp += mpPercentage;
			if(GameInformation.CurMp > GameInformation.MaxMp) {
				GameInformation.CurMp = GameInformation.MaxMp;
			}

			MpSliderChange();
			potSlot.ItemData.itemCooldown = potSlot.ItemData.itemMaxCooldown;
			potSlot.ItemData.itemCount--;
			InventoryDataHandler.Instance.ItemInventorySlot.Find(x => x.ItemData.itemID.Equals(potSlot.ItemData.itemID)).ItemData.itemCount = potSlot.ItemData.itemCount;
			if(PotEquipSlot == 1) {
				if(potSlot.ItemData.itemCount <= 0) {
					panelController.GetComponent<GuildControlScreen>().PotionImage1.sprite = null;
					panelController.GetComponent<GuildControlScreen>().Potion1Value.text = "0";
					panelController.GetComponent<GuildControlScreen>().PotionImage1.gameObject.SetActive(false);
					potSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0, 0, 0.00f, 0.00f, 0);
					potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
					InventoryDataHandler.Instance.FirstLoadItem = false;
				} else {
					panelController.GetComponent<GuildControlScreen>().Potion1Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
				}
			} else if(potSlot.ItemData.itemCount <= 0) {
				panelController.GetComponent<GuildControlScreen>().PotionImage2.sprite = null;
				panelController.GetComponent<GuildControlScreen>().Potion2Value.text = "0";
				panelController.GetComponent<GuildControlScreen>().PotionImage2.gameObject.SetActive(false);
				potSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0, 0, 0.00f, 0.00f, 0);
				potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
				InventoryDataHandler.Instance.FirstLoadItem = false;
			} else {
				panelController.GetComponent<GuildControlScreen>().Potion2Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
			}
		}
	}

	/// <summary>
	/// Only waits the given number of seconds of scaled time, so a caller that yields on it is
	/// delayed by that amount.
	/// </summary>
	public IEnumerator PlayerLockFromSkill(float timer) {
		yield return new WaitForSeconds(timer);
	}

	//SLIDER SECTION ---START
	int tempCurHp = 0;
	/// <summary>
	/// Updates the forest HUD, and does nothing when that panel is not the active screen. The label
	/// shows HP rounded to an integer, shows MaxHp when the rounded value is above it (CurHp 999.7
	/// with MaxHp 999 shows "999"), and shows "0" at or below zero. The fill is CurHp/MaxHp with no
	/// clamp.
	/// </summary>
	public override void HpSliderChange() {
        ForestHUDScreen forestHUD = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;

        if (forestHUD == null) {
            return;
        }

        tempCurHp = Mathf.RoundToInt(GameInformation.CurHp);
         
        if (tempCurHp > GameInformation.MaxHp) {
            forestHUD.HpNumerator.text = GameInformation.MaxHp.ToString();
		} else if(GameInformation.CurHp > 0) {
			forestHUD.HpNumerator.text = tempCurHp.ToString();
		} else {
			forestHUD.HpNumerator.text = "0";
		}
		forestHUD.HpSlider.fillAmount = GameInformation.CurHp / GameInformation.MaxHp;
	}

    int tempCurMp = 0;
	public override void MpSliderChange() {
        ForestHUDScreen forestHUD = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;

        if (forestHUD == null) {
            return;
        }
        
		// Uses the same labelling rules as the HP slider: round, cap the label at MaxMp, show "0"
		// when empty, and fill with CurMp/MaxMp.
		tempCurMp = Mathf.RoundToInt(GameInformation.CurMp);
		if(tempCurMp > GameInformation.MaxMp) {
			forestHUD.MpNumerator.text = GameInformation.MaxMp.ToString();
		} else if(GameInformation.CurMp > 0) {
			forestHUD.MpNumerator.text = tempCurMp.ToString();
		} else {
			forestHUD.MpNumerator.text = "0";
		}
		forestHUD.MpSlider.fillAmount = GameInformation.CurMp / GameInformation.MaxMp;
	}
	//SLIDER SECTION ---END

	public IEnumerator PlayerReviveDelay(bool isPassed = false) {
		// When called without an argument, it also starts a nested copy with isPassed set to true.
		// Both copies wait one second of scaled time and then set isDelayReviveDone.
		if(!isPassed) {
			StartCoroutine(PlayerReviveDelay(true));
		}

		yield return new WaitForSeconds(1f);

		isDelayReviveDone = true;
	}

	public void ShowEndScreen() {
		// Hides the control panel and the boss and team info panels, then shows the stage-clear
		// panel after 2.5 seconds of scaled time.
		panelController.SetActive(false);
		bossInfo.SetActive(false);
		teamInfo.SetActive(false);
		StartCoroutine(ShowStageClear());
	}

	public IEnumerator ShowStageClear() {
		yield return new WaitForSeconds(2.5f);
		UIScreenManager.Instance.Show("StageClearPanel");
	}

	/// <summary>
	/// Asks the server to charge for a revive. The codec field is an MD5 over the user ID, the
	/// character number and the loading-screen key, sent together with idnum and chargen. On a
	/// transport error, it starts itself again and waits for that attempt, with no delay or limit.
	/// </summary>
	private IEnumerator ReviveChar() {
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

		string Rev_Url = GameInformation.ReviveURL + "Revive.php";
		WWWForm Rev_Form = new WWWForm();
		Rev_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		Rev_Form.AddField("chargen", GameInformation.CharacterPlayer);
		Rev_Form.AddField("codec", code);
		WWW Rev_post = new WWW(Rev_Url, Rev_Form);
		yield return Rev_post.Get;
		if(Rev_post.error != null) {
			yield return StartCoroutine(ReviveChar());
		} else {
			// The replies "ce" and "rb" leave everything unchanged. "-1" shows a message, waits
			// three seconds and loads the LoadingScreen scene with ToLobby set. Any other reply is
			// parsed as the new gem total, so int.Parse throws on text that is not an integer.
			if(Rev_post.text == "ce") {

			} else if(Rev_post.text == "-1") {
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				errorScreen.InitializeMessage(Localization.Localize("You will be move to lobby because you dont have enough Diamond to perform a revive in 3 seconds"));
				yield return new WaitForSeconds(3f);
				GameInformation.ToLobby = true;
				Application.LoadLevel("LoadingScreen");
			}else if (Rev_post.text == "rb") {

			} else {
                GameInformation.PlayerGem = int.Parse(Rev_post.text);
			}
		}
	}

	/// <summary>
	/// Starts the server charge without waiting for it, so the local revive always goes ahead
	/// straight away and the lobby redirect in ReviveChar can arrive later.
	/// </summary>
	public void Revive() {
        ForestHUDScreen forestHUD = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;

		StartCoroutine(ReviveChar());

		Vector3 tempPlayerLocalScale = PlayerControllerBoss.playerControllerBoss.transform.parent.localScale;
		// A negative x-scale on the player root is made positive and sent to the other clients.
		// FlipX on the skeleton is toggled at the same time, so the on-screen facing is not left
		// as a plain mirror of the old one.
		if(tempPlayerLocalScale.x < 0) {
			PlayerControllerBoss.playerControllerBoss.transform.parent.localScale = new Vector3(Mathf.Abs(PlayerControllerBoss.playerControllerBoss.transform.parent.localScale.x), PlayerControllerBoss.playerControllerBoss.transform.parent.localScale.y, PlayerControllerBoss.playerControllerBoss.transform.parent.localScale.z);
			if(PhotonNetwork.connected) {
				PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("PlayerLocalScale", PhotonTargets.Others, PlayerControllerBoss.playerControllerBoss.transform.parent.localScale, PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().viewID);
			}

			if(PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX) {
				PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX = false;
			} else {
				PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX = true;
			}
		}

		StartCoroutine(PlayerReviveDelay());

		// Switches to the BattleDying skeleton only when it is not already in use. The asset is
		// loaded from the bundle at most once per controller and cached in skelData. Instantiate
		// adds the seven-character "(Clone)" suffix, and trimming it lets the cached name match
		// the Find lookups.
		if(!PlayerControllerBoss.playerControllerBoss.player.skeletonDataAsset.name.Equals(PlayerControllerBoss.playerControllerBoss.CharacterType + "BattleDying")) {
			PlayerControllerBoss.playerControllerBoss.originalFlipX = PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX;
			PlayerControllerBoss.playerControllerBoss.player.state.SetAnimation(0, "empty", false);
			if(PlayerControllerBoss.playerControllerBoss.skelData.Find(x => x.name.Equals(PlayerControllerBoss.playerControllerBoss.CharacterType + "BattleDying")) == null) {
				PlayerControllerBoss.playerControllerBoss.tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GameInformation.ForestSkeletonDataAssetBundleURL, GameInformation.forestSkeletonDataAssetBundleVersion, PlayerControllerBoss.playerControllerBoss.CharacterType + "BattleDying"));
				PlayerControllerBoss.playerControllerBoss.tempSkelData.name = PlayerControllerBoss.playerControllerBoss.tempSkelData.name.Substring(0, PlayerControllerBoss.playerControllerBoss.tempSkelData.name.Length - 7);
				PlayerControllerBoss.playerControllerBoss.skelData.Add(PlayerControllerBoss.playerControllerBoss.tempSkelData);
			}
			PlayerControllerBoss.playerControllerBoss.player.skeletonDataAsset = PlayerControllerBoss.playerControllerBoss.skelData.Find(x => x.name.Equals(PlayerControllerBoss.playerControllerBoss.CharacterType + "BattleDying"));
			PlayerControllerBoss.playerControllerBoss.player.Initialize(true);
			PlayerControllerBoss.playerControllerBoss.ChangeArmor(GameInformation.CharacterPlayer);
			// Initialize rebuilds the skeleton and ChangeArmor reapplies the equipment, and after
			// that the facing saved before the swap is restored.
			PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX = PlayerControllerBoss.playerControllerBoss.originalFlipX;
		}

		// Resets the animation time scale to 1 before the revive animation, so a slowed or frozen
		// death pose does not carry over. The same animation, skeleton and character are sent to
		// the other clients.
		PlayerControllerBoss.playerControllerBoss.player.state.TimeScale = 1;
		PlayerControllerBoss.playerControllerBoss.player.state.SetAnimation(0, "[Battle] Revive", false);
		if(PhotonNetwork.connected) {
			PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Revive", 1f, PlayerControllerBoss.playerControllerBoss.CharacterType + "BattleDying", GameInformation.CharacterPlayer, PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().viewID);
		}
		StartCoroutine(PlayerControllerBoss.playerControllerBoss.CompleteAnimation("[Battle] Revive", 1f));
		StartCoroutine(PlayerControllerBoss.playerControllerBoss.CompleteReviveAnim("[Battle] Revive"));

		// HP and MP are refilled right away, not when the server replies.
		GameInformation.CurHp = GameInformation.MaxHp;
		GameInformation.CurMp = GameInformation.MaxMp;

		if(PhotonNetwork.connected) {
			PlayerControllerBoss.playerControllerBoss.playerHp = GameInformation.CurHp;
		}

		HpSliderChange();
		MpSliderChange();

        // When the forest HUD is the active screen, it shows the gem count held locally at
        // this moment, which may be from before the server reply arrives.
        if (forestHUD != null) {
            forestHUD.GemValue.text = GameInformation.PlayerGem.ToString();
        }

		// Closes the game-over panel last, after the HUD already shows full HP and MP.
		UIScreenManager.Instance.ForceHide("GameOverPanel");
	}

	/// <summary>
	/// Only boss targets get an effect; when isForEnemy is false, nothing happens. The effect comes
	/// from the front of the pool or is created new. It is parented to the character only long
	/// enough to apply the local offset, then detached in place and scaled to 20.
	/// </summary>
	public void InstantiateHitEffects2(GameObject character, Vector3 position, bool flipX, bool isForEnemy) {
		if (isForEnemy) {
			//Boss
			if (HitEffect2AnimPool.Count > 0) {
				character.GetComponent<BossControlEvent>().hitEffect2Obj2 = HitEffect2AnimPool[0];
				character.GetComponent<BossControlEvent>().hitEffect2Obj2.gameObject.SetActive(true);
				character.GetComponent<BossControlEvent>().hitEffect2Obj2.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = null;
				HitEffect2AnimPool.RemoveAt(0);
			} else {
				character.GetComponent<BossControlEvent>().hitEffect2Obj2 = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.AnimationPrefabURL, GameInformation.animationPrefabBundleVersion, "HitEffects2"), character.gameObject.transform.position, Quaternion.identity);
				character.GetComponent<BossControlEvent>().hitEffect2Obj2.GetComponent<HitEffectsTimer>().fromHitEffect2 = true;
			}

			character.GetComponent<BossControlEvent>().hitEffect2Obj2.transform.parent = character.transform;
			character.GetComponent<BossControlEvent>().hitEffect2Obj2.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "Hit Effects 1";
			character.GetComponent<BossControlEvent>().hitEffect2Obj2.GetComponent<HitEffectsTimer>().HitEffect2Anim("Hit Effects 1");
			character.GetComponent<BossControlEvent>().hitEffect2Obj2.transform.localPosition = position;
			character.GetComponent<BossControlEvent>().hitEffect2Obj2.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = flipX;
			character.GetComponent<BossControlEvent>().hitEffect2Obj2.transform.parent = null;
			character.GetComponent<BossControlEvent>().hitEffect2Obj2.transform.localScale = new Vector3(20f, 20f, 20f);
		}
	}

	/// <summary>
	/// The first call starts a detached copy and returns at once, so a caller that yields on it
	/// does not wait. The copy waits the named animation's length minus 0.42 seconds, so a
	/// 1.0-second animation waits 0.58 seconds.
	/// </summary>
	public override IEnumerator CompleteHitAnimation(GameObject hitter, GameObject enemy, string animName, GameObject hitEffect, bool isPassed = false) {
		if (!isPassed) {
			StartCoroutine(CompleteHitAnimation(hitter, enemy, animName, hitEffect, true));
			yield break;
		}

		if (hitEffect.activeInHierarchy && hitEffect.GetComponent<HitEffectsTimer>() != null) {
			hitEffect.GetComponent<HitEffectsTimer>().HitEffect2Anim("Hit Effect 1");
		}
		yield return new WaitForSeconds(hitEffect.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(animName).duration - 0.42f);
		if (enemy != null) {
			// A second effect is added only when the enemy has a PlayerControlWars in its
			// children. It sits 0.8 lower and 0.1 nearer in z than the first effect, is flipped
			// when the enemy is to the right of the hitter, and is mirrored to other clients
			// through the enemy parent's PhotonView.
			if(enemy.GetComponentInChildren<PlayerControlWars>() != null) {
				Vector3 tempEnemyPosition = enemy.transform.position;
				if (tempEnemyPosition.x > hitter.transform.position.x) {
					InstantiateHitEffects2(enemy, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), true, true);
					if(PhotonNetwork.connected) {
						enemy.transform.parent.GetComponent<PhotonView>().RPC("InstantiateHitEffects2", PhotonTargets.Others, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), true, true, enemy.transform.parent.GetComponent<PhotonView>().viewID);
					}
				} else {
					InstantiateHitEffects2(enemy, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), false, true);
					if(PhotonNetwork.connected) {
						enemy.transform.parent.GetComponent<PhotonView>().RPC("InstantiateHitEffects2", PhotonTargets.Others, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), false, true, enemy.transform.parent.GetComponent<PhotonView>().viewID);
					}
				}
			}
		}
	}

	#region Monster Section
	/// <summary>
	/// Advances the wave index. Other clients also run this through the RPC of the same name.
	/// </summary>
	public void UpdatewavePositionCount() {
		m_wavePositionCount++;
	}

	/// <summary>
	/// Calling this with false just calls it again with true, so both calls take the same path. The
	/// master client's call is buffered, so players who join later replay every increment.
	/// </summary>
	public void MonsterSpawnWave(bool isDoneSpawn = false) {
		if(!isDoneSpawn) {
			MonsterSpawnWave(true);
			return;
		}
		StartCoroutine(CheckMaxSpawnCount(m_wavePositionCount));
		UpdatewavePositionCount();
		if (PhotonNetwork.connected) {
			if (PhotonNetwork.isMasterClient) {
                PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("UpdatewavePositionCount", PhotonTargets.OthersBuffered);
            }
		}
	}

	public IEnumerator CheckMaxSpawnCount(int wavePos) {
		yield break;
	}

	/// <summary>
	/// Spawns locally first, then sends a buffered RPC so the other clients and later joiners play
	/// the entrance animation.
	/// </summary>
	public void SpawnMonster(string monsterName, int posToPlayer) {
		InstantiateMonster(monsterName, posToPlayer);
		if(PhotonNetwork.connected) {
			PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("EnemyInstantiateAnimation", PhotonTargets.OthersBuffered, monsterName, posToPlayer);
		}
	}
	#endregion

	/// <summary>
	/// When connected, the monster is a room scene object placed at y 100. Offline, a pooled
	/// monster is reused if its name minus the last seven characters equals monsterName; otherwise
	/// the bundle prefab monsterName+"Boss" is instantiated.
	/// </summary>
	public void InstantiateMonster(string monsterName, int posToPlayer) {
		obj = null;

		if(PhotonNetwork.connected) {
            obj = PhotonNetwork.InstantiateSceneObject(monsterName + "Boss", new Vector3(0.00f, 100.00f, 0.00f), Quaternion.identity, 0, null);
		} else if(monsterAnimPool.Count > 0 && monsterAnimPool.Find(x => x.name.Substring(0, x.name.Length - 7).Equals(monsterName)) != null) {
			obj = monsterAnimPool.Find(x => x.name.Substring(0, x.name.Length - 7).Equals(monsterName));
			monsterAnimPool.Remove(obj);
        } else {
			obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.AnimationPrefabURL, GameInformation.animationPrefabBundleVersion, monsterName + "Boss"));
		}

		string tempName = obj.name;
		// Digits, hyphens and whitespace are stripped, then the last seven characters are removed.
		// "Golem Boss-2(Clone)" becomes "GolemBoss(Clone)" and then "GolemBoss".
		tempName = Regex.Replace(tempName, "[\\d-]", string.Empty);
		tempName = Regex.Replace(tempName, "\\s", string.Empty);
		obj.transform.GetChild(0).GetComponent<BossControlEvent>().OriginalName = tempName.Substring(0, tempName.Length - 7);
		// Adds InitialName as a prefix to the object name. MonsterDying removes exactly two
		// characters from the front when pooling, which matches this prefix when InitialName is
		// two characters long.
		obj.name = obj.transform.GetChild(0).GetComponent<BossControlEvent>().InitialName + obj.name;
		if(PhotonNetwork.connected) {
            obj.GetComponent<PhotonView>().RPC("MonsterName", PhotonTargets.OthersBuffered, (obj.name), (obj.GetComponent<PhotonView>().viewID));
		}
		StartCoroutine(obj.transform.GetChild(0).GetComponent<BossControlEvent>().EntranceAnimationTimer());
		// Places the monster at x 750 with a random y from 72 to 185 and z equal to y minus 200.
		// For example, y 100 gives z -100.
		float tempVal = UnityEngine.Random.Range(72f, 185f);
		obj.transform.localPosition = new Vector3(750f, tempVal, tempVal - 200f);
		obj.gameObject.SetActive(true);
		// The root's first child must carry both BossInfo and BossControlEvent. Hit points and the
		// defaults are reset after activation, so a pooled monster starts fresh.
		obj.transform.GetChild(0).GetComponent<BossInfo>().EnemyHitPoints();
		obj.transform.GetChild(0).GetComponent<BossControlEvent>().setDefaultAfterDying();
	}

	public IEnumerator MonsterDying(float timeAnim, GameObject monster, bool isNotEnteredCoroutine) {
		// When called with true, it starts a detached copy with false and ends at once. For a
		// timeAnim of 2 seconds, the kill is counted after 0.4 seconds and the body is pooled 1.6
		// seconds after that, plus any time spent waiting on MonsterSpawnIndicator.
		if(isNotEnteredCoroutine) {
			StartCoroutine(MonsterDying(timeAnim, monster, false));
		} else {
			yield return new WaitForSeconds(timeAnim * 0.20f);

            // Kills are counted only offline or on the master client, so each death lowers
            // MonsterNeedToKill and totalMonsterSpawn once in a room.
            if (!PhotonNetwork.connected || PhotonNetwork.connected && PhotonNetwork.isMasterClient)
            {
                if (!isSummon || monster.GetComponent<BossInfo>().isBoss)
                {
						GameInformation.MonsterNeedToKill--;
					totalMonsterSpawn--;

					if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
					{
						// When the last required kill is counted, the master records the party
						// size for the results screen.
						if (GameInformation.MonsterNeedToKill <= 0)
						{
							GameInformation.PartyTotalPlayerAfterFinishStage = GameInformation.partyMembersName.Count;
						}
					}
				}
            }

            // Only a connected master client outside summon mode checks for the next wave, and
            // only while kills remain. Offline, this step is skipped.
            if (!isSummon && PhotonNetwork.connected && PhotonNetwork.isMasterClient)
            {
					if (GameInformation.MonsterNeedToKill > 0)
						yield return StartCoroutine(MonsterSpawnIndicator());
			}

			yield return new WaitForSeconds(timeAnim * 0.80f);

			if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
					// Removes the buffered RPCs of the dead monster's PhotonView, so later joiners
					// do not replay its spawn and name messages.
					PhotonNetwork.RemoveRPCs(monster.transform.parent.GetComponent<PhotonView>());
			}
			//Kill Monster
			if(monster != null) {
				// The dead monster is reset for reuse: its root is deactivated, its name prefix
				// removed, and it is detached, moved to y -100 and added to monsterAnimPool.
				monster.transform.parent.gameObject.SetActive(false);
				monster.transform.parent.name = monster.transform.parent.name.Substring(2);
				monster.transform.parent.parent = null;
				monster.transform.parent.position = new Vector3(0, -100, 0);
				monsterAnimPool.Add(monster.transform.parent.gameObject);
			}
			// Waits one frame after pooling. Then, if connected and no kills remain, it leaves the
			// room with connectToJoinedLobby set to false.
			yield return null;
            if (PhotonNetwork.connected && GameInformation.MonsterNeedToKill <= 0)
            {
                GameInformation.connectToJoinedLobby = false;
                PhotonNetwork.Disconnect();
            }
        }
	}

	public IEnumerator MonsterSpawnIndicator() {
		// Acts only when no spawned monsters remain. It then waits a frame, starts the spawn-count
		// check for the current wave, and, outside summon mode, advances the wave and buffers the
		// same advance for other clients.
		if(totalMonsterSpawn == 0) {
			yield return null;
			StartCoroutine(CheckMaxSpawnCount(m_wavePositionCount));
			if(!isSummon) {
				UpdatewavePositionCount();
				if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
                    PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("UpdatewavePositionCount", PhotonTargets.OthersBuffered);
                }
            }
		}
	}

	//PET SECTION ---START	
	public void PetSummon(PetItem petItem, int index) {
		// A connected client creates the pet with PhotonNetwork.Instantiate, so this client owns
		// it; offline, the pet comes from the bundle. Its OriginalName is petName with digits,
		// hyphens and whitespace removed, so "Fire Fox-2" becomes "FireFox".
		GameObject tempOBj;

		if(PhotonNetwork.connected) {
			tempOBj = PhotonNetwork.Instantiate(petItem.petName + "Forest", transform.position, Quaternion.identity, 0);
		} else {
			tempOBj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.AnimationPrefabURL, GameInformation.animationPrefabBundleVersion, petItem.petName + "Forest"), transform.position, Quaternion.identity);

		}
		string tempName = petItem.petName;
		tempName = Regex.Replace(tempName, "[\\d-]", string.Empty);
		tempName = Regex.Replace(tempName, "\\s", string.Empty);
		tempOBj.GetComponent<Pet_ControlEvent>().OriginalName = tempName;
		tempOBj.GetComponent<Pet_ControlEvent>().origSkillCooldown = petItem.petSkillTime;
		tempOBj.GetComponent<Pet_ControlEvent>().petEquippedIndex = index;
		tempOBj.GetComponent<Pet_ControlEvent>().petTypeName = petItem.petType;
		tempOBj.GetComponent<Pet_ControlEvent>().petPositionIndex = petItem.petPositionIndex;
		tempOBj.GetComponent<Pet_ControlEvent>().petMovementDistance = petItem.petMovementDistance;
		tempOBj.GetComponent<Pet_ControlEvent>().petAttack1Distance = petItem.petAttack1Distance;
		tempOBj.GetComponent<Pet_ControlEvent>().petAttack2Distance = petItem.petAttack2Distance;
		tempOBj.GetComponent<Pet_ControlEvent>().petSkillDistance = petItem.petSkillDistance;
		tempOBj.GetComponent<Pet_ControlEvent>().petMovementSpeed = petItem.petMovementSpeed;
		tempOBj.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale = petItem.petMovementSpeedTimeScale;
		tempOBj.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale = petItem.petAttackSpeedTimeScale;
		tempOBj.GetComponent<Pet_ControlEvent>().premiumCompanion = petItem.premiumCompanion;
		tempOBj.GetComponent<Pet_ControlEvent>().petDistanceToPlayer = petItem.petDistanceToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetHpRequiredToPlayer = petItem.PetHpRequiredToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetHpRegenRequiredToPlayer = petItem.PetHpRegenRequiredToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetMpRequiredToPlayer = petItem.PetMpRequiredToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetMpRegenRequiredToPlayer = petItem.PetMpRegenRequiredToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalHpToPlayer = petItem.PetAdditionalHpToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalHpRegenToPlayer = petItem.PetAdditionalHpRegenToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalMpToPlayer = petItem.PetAdditionalMpToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalMpRegenToPlayer = petItem.PetAdditionalMpRegenToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalAttackDamageToPlayer = petItem.PetAdditionalAttackDamageToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalAttackSpeedToPlayer = petItem.PetAdditionalAttackSpeedToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalCritDamageToPlayer = petItem.PetAdditionalCritDamageToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalCritRateToPlayer = petItem.PetAdditionalCritRateToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalSkillBonusDamageToPlayer = petItem.PetAdditionalSkillBonusDamageToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalHitRateToPlayer = petItem.PetAdditionalHitRateToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalDefToPlayer = petItem.PetAdditionalDefToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalDodgeRateToPlayer = petItem.PetAdditionalDodgeRateToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalArmorPointsToPlayer = petItem.PetAdditionalArmorPointsToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalReturnDamageToPlayer = petItem.PetAdditionalReturnDamageToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalPoisonToPlayer = petItem.PetAdditionalPoisonToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalStunToPlayer = petItem.PetAdditionalStunToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalFreezeToPlayer = petItem.PetAdditionalFreezeToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalAbsorbDamageToPlayer = petItem.PetAdditionalAbsorbDamageToPlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalHpToCompanion = petItem.PetAdditionalHpToCompanion;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalDefToCompanion = petItem.PetAdditionalDefToCompanion;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalCritRateToCompanion = petItem.PetAdditionalCritRateToCompanion;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalCritDamageToCompanion = petItem.PetAdditionalCritDamageToCompanion;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalMovementSpeedToCompanion = petItem.PetAdditionalMovementSpeedToCompanion;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalAttackSpeedToCompanion = petItem.PetAdditionalAttackSpeedToCompanion;
		// The enemy HP reduction is taken from petSkillDamageMultiplier. Every other stat is
		// copied from the field of the same name.
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy = petItem.petSkillDamageMultiplier;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractDefToEnemy = petItem.PetSubtractDefToEnemy;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractCritRateToEnemy = petItem.PetSubtractCritRateToEnemy;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractCritDamageToEnemy = petItem.PetSubtractCritDamageToEnemy;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractMovementSpeedToEnemy = petItem.PetSubtractMovementSpeedToEnemy;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractAttackSpeedToEnemy = petItem.PetSubtractAttackSpeedToEnemy;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalHpRegenToPlayerDuration = petItem.PetAdditionalHpRegenToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalMpRegenToPlayerDuration = petItem.PetAdditionalMpRegenToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalAttackDamageToPlayerDuration = petItem.PetAdditionalAttackDamageToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalAttackSpeedToPlayerDuration = petItem.PetAdditionalAttackSpeedToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalCritDamageToPlayerDuration = petItem.PetAdditionalCritDamageToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalCritRateToPlayerDuration = petItem.PetAdditionalCritRateToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalSkillBonusDamageToPlayerDuration = petItem.PetAdditionalSkillBonusDamageToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalHitRateToPlayerDuration = petItem.PetAdditionalHitRateToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalDefToPlayerDuration = petItem.PetAdditionalDefToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalDodgeRateToPlayerDuration = petItem.PetAdditionalDodgeRateToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalArmorPointsToPlayerDuration = petItem.PetAdditionalArmorPointsToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalReturnDamageToPlayerDuration = petItem.PetAdditionalReturnDamageToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalPoisonToPlayerDuration = petItem.PetAdditionalPoisonToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalStunToPlayerDuration = petItem.PetAdditionalStunToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalFreezeToPlayerDuration = petItem.PetAdditionalFreezeToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalAbsorbDamageToPlayerDuration = petItem.PetAdditionalAbsorbDamageToPlayerDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalDefToCompanionDuration = petItem.PetAdditionalDefToCompanionDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalCritRateToCompanionDuration = petItem.PetAdditionalCritRateToCompanionDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalCritDamageToCompanionDuration = petItem.PetAdditionalCritDamageToCompanionDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalMovementSpeedToCompanionDuration = petItem.PetAdditionalMovementSpeedToCompanionDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalAttackSpeedToCompanionDuration = petItem.PetAdditionalAttackSpeedToCompanionDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractDefToEnemyDuration = petItem.PetSubtractDefToEnemyDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractCritRateToEnemyDuration = petItem.PetSubtractCritRateToEnemyDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractCritDamageToEnemyDuration = petItem.PetSubtractCritDamageToEnemyDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractMovementSpeedToEnemyDuration = petItem.PetSubtractMovementSpeedToEnemyDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractAttackSpeedToEnemyDuration = petItem.PetSubtractAttackSpeedToEnemyDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().skillBuffIncludeItself = petItem.skillBuffIncludeItself;
		tempOBj.GetComponent<Pet_ControlEvent>().skillBuffIncludeCompanion = petItem.skillBuffIncludeCompanion;
		tempOBj.GetComponent<Pet_ControlEvent>().skillBuffIncludePlayer = petItem.skillBuffIncludePlayer;
		tempOBj.GetComponent<Pet_ControlEvent>().skillDebuff = petItem.skillDebuff;
		tempOBj.GetComponent<Pet_ControlEvent>().isBulletSkillFollowPosition = petItem.isBulletSkillFollowPosition;
		tempOBj.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff = petItem.isSkillAOEOnAndOff;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalAttackToCompanion = petItem.PetAdditionalAttackToCompanion;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalReturnDamageToCompanion = petItem.PetAdditionalReturnDamageToCompanion;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractAttackToEnemy = petItem.PetSubtractAttackToEnemy;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalAttackToCompanionDuration = petItem.PetAdditionalAttackToCompanionDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetAdditionalReturnDamageToCompanionDuration = petItem.PetAdditionalReturnDamageToCompanionDuration;
		tempOBj.GetComponent<Pet_ControlEvent>().PetSubtractAttackToEnemyDuration = petItem.PetSubtractAttackToEnemyDuration;

		//APPLIED PET STATS in Option
		Pet_Info tempPetInfo = tempOBj.GetComponent<Pet_Info>();
		// Each accessory (amulet, ring 1, ring 2) counts only when its data exists and has a
		// non-empty ItemName. Its main option is applied first, then each sub option in order.
		// Percent options stack on values already raised.
		if(petItem.AmuletData != null) {
			if(!string.IsNullOrEmpty(petItem.AmuletData.ItemName)) {
				OptionApply(tempPetInfo, petItem.AmuletData.MainOption);
				for(int i = 0; i < petItem.AmuletData.SubOptions.Length; i++) {
					OptionApply(tempPetInfo, petItem.AmuletData.SubOptions[i]);
				}
			}
		}

		if (petItem.Ring1Data != null) {
			if(!string.IsNullOrEmpty(petItem.Ring1Data.ItemName)) {
				OptionApply(tempPetInfo, petItem.Ring1Data.MainOption);
				for(int i = 0; i < petItem.Ring1Data.SubOptions.Length; i++) {
					OptionApply(tempPetInfo, petItem.Ring1Data.SubOptions[i]);
				}
			}
		}

		if(petItem.Ring2Data != null) {
			if(!string.IsNullOrEmpty(petItem.Ring2Data.ItemName)) {
				OptionApply(tempPetInfo, petItem.Ring2Data.MainOption);
				for(int i = 0; i < petItem.Ring2Data.SubOptions.Length; i++) {
					OptionApply(tempPetInfo, petItem.Ring2Data.SubOptions[i]);
				}
			}
		}

		// Adds the type badge locally and sends a buffered RPC so the other clients and later
		// joiners show it as well.
		ShowType(petItem.petType, tempOBj);
		if(PhotonNetwork.connected) { 
			tempOBj.GetComponent<PhotonView>().RPC("ShowType", PhotonTargets.OthersBuffered, petItem.petType, tempOBj.GetComponent<PhotonView>().viewID);
		}
		petForestEquipped.Add(tempOBj);
		// Places the pet at y -2.30, with x taken from this object's parent and z from the
		// parent's z plus 0.005, so this object must have a parent.
		tempOBj.transform.position = new Vector3(gameObject.transform.parent.position.x, -2.30f, gameObject.transform.parent.position.z + 0.005f);
	}
	//PET SECTION ---END
	//MISC SECTION --- END

	public void OptionApply(Pet_Info info, AccessoryItem.AccessoryOption option) {
		// HP and ATK grow by a percentage of their current value. Two +10% HP options take 1000 to
		// 1100 and then to 1210, and ATK 57 with +10% gains RoundToInt(5.7) = 6. The other listed
		// options are flat additions, and any option kind not listed is ignored.
		switch (option.OptionKinds) {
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

	public void GameOver() {
		// Resets the channel and location to the lobby, disconnects Photon if connected, and loads
		// the LoadingScreen scene.
		GameInformation.channelToConnect = "Channel1";
		GameInformation.Character_Location = "Lobby";
		GameInformation.ToLobby = true;
		if(PhotonNetwork.connected) {
			PhotonNetwork.Disconnect();
		}

		Application.LoadLevel("LoadingScreen");
		// These static fields survive the scene load, so the value set after the load request is
		// still in place when the next scene starts.
		GameInformation.ChannelNumber = 0;
	}

	#region Map and Asset section
	private IEnumerator LoadMap() {
		// Waits until the boss sprites have been added to GameInformation.bossMapAsset before
		// picking layers from them.
		yield return StartCoroutine(DownloadAndCacheImageAssets(GameInformation.mapBossImageBundleVersion, "boss"));
		UnityEngine.Object[] map = new UnityEngine.Object[20];
		// Keeps assets whose names begin with "BossMap1", in bundle order. Every name must have at
		// least eight characters for Substring, and there must be at least as many matches as
		// layers. The 20-element array above is replaced by ToArray.
		map = GameInformation.bossMapAsset.FindAll(x => x.name.Substring(0, 8).Equals("BossMap1")).ToArray();
		for(int i = 0; i < bossMapLayers.Length; i++) {
			bossMapLayers[i].sprite = map[i] as Sprite;
			bossMapLayers[i].color = Color.white;
		}
	}

	public IEnumerator DownloadAndCacheImageAssets(int mapAssetBundleVersion, string name) {
		// Waits for Unity's cache system to be ready before using any bundle.
		while(!Caching.ready) {
			yield return null;
		}

		// Reads a bundle that is already loaded, keyed by MapImageURL, the name, MapImageBundle
		// and the version joined together; name "boss" with version 3 uses
		// MapImageURL+"boss"+MapImageBundle+"3". A missing key makes the dictionary throw.
		AssetBundle myLoadedAssetBundle = AssetBundleLoader.Instance.dictAssetBundleRef[GameInformation.MapImageURL + name + GameInformation.MapImageBundle + mapAssetBundleVersion];
		string[] assetName = myLoadedAssetBundle.GetAllAssetNames();
		for(int i = 0; i < assetName.Length; i++) {
			// Loads every asset as a Sprite and appends it to bossMapAsset. The list is not
			// cleared, so each run adds to it again.
			GameInformation.bossMapAsset.Add(myLoadedAssetBundle.LoadAsset(assetName[i], typeof(Sprite)));
		}
		yield return null;
	}
	#endregion

	public override IEnumerator DestroyObj(SkeletonAnimation anim, string animName, float cutsceneDelay, bool isPassed = false) {
		// The first call starts a detached copy and returns. The copy waits the named animation's
		// length, hides the animation, and shows the parent's second child for cutsceneDelay
		// seconds.
		if(!isPassed) {
			StartCoroutine(DestroyObj(anim, animName, cutsceneDelay, true));
			yield break;
		}
		yield return new WaitForSeconds(anim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(animName).duration);
		if(anim != null) {
			anim.gameObject.SetActive(false);
			anim.transform.parent.GetChild(1).gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(cutsceneDelay);
		// Both null checks matter because the animation can be destroyed during either wait. The
		// cutscene root is hidden, detached and added to EnemySpawn's PetCutscenePool, not to this
		// object's list of the same name.
		if(anim != null) {
			anim.transform.parent.GetChild(1).gameObject.SetActive(false);
			anim.transform.parent.gameObject.SetActive(false);
			anim.transform.parent.parent = null;

			EnemySpawn.enemySpawn.PetCutscenePool.Add(anim.transform.parent.gameObject);
		}
	}
}
