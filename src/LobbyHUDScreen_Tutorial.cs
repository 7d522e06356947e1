/*
 * Drives the lobby heads-up display during the tutorial. Each frame it regenerates HP and MP on
 * fixed timers, gates the lobby buttons by which tutorial steps are finished, and reopens the
 * hand-pointer overlay on the next unfinished step. Tutorial progress lives in static
 * GameInformation flags, so every handler reads that shared state, and the order in which steps
 * are checked decides which overlay appears. Panels that need data load it through coroutines and
 * set flags such as toCollection and toLoadCompanion, which LoadCompanionDetailInventoryData later
 * reads to choose the panels to open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class LobbyHUDScreen_Tutorial : LobbyHUDScreen_Base {

    public LobbyHUDScreen_Tutorial() {
    }

    public override void Init()
	{
        base.Init();

        // 친구초대
        Singleton<FriendData>.Instance.AllDownload();

		GameInformation.g_bTutorialStart = true;
		// The three chaos gate loads start as separate coroutines and are not awaited, so Init
		// returns at once and they can finish in any order.
		StartCoroutine(Singleton<ChaosGateData>.Instance.Cor_LoadChaosGatePoint());
		StartCoroutine(Singleton<ChaosGateData>.Instance.Cor_LoadChaosGateMyRanking());
		StartCoroutine(Singleton<ChaosGateData>.Instance.Cor_LoadChaosGateTotalRanking());
    }

	public override void Run() {
		base.Run ();
		// Regeneration is skipped entirely while isFromDropScreen is set, so the timers are
		// neither counted down nor reset.
		if (!isFromDropScreen) {
			//==================================== Player Regen HP
			if (GameInformation.CurHp < GameInformation.MaxHp) {
				// hpAddTimer counts down by frame time. Each time it reaches zero, one regen tick
				// is applied and the timer resets to 3 seconds. Because this sits inside the
				// below-max check, the timer pauses while HP is full and resumes from where it
				// stopped.
				if (hpAddTimer > 0)
					hpAddTimer -= Time.deltaTime;
				else if (hpAddTimer <= 0) {
					// One tick adds the Vitality formula result, plus HpRegenBonus as a fraction
					// of MaxHp, plus a flat skill bonus. Example: MaxHp 1000, formula result 5,
					// bonus 0.01 and skill bonus 2 gives 5 + 10 + 2 = 17 HP per tick.
					GameInformation.CurHp += GameFormulas.Instance.PlayerHpRegen (GameInformation.Vitality) + GameInformation.HpRegenBonus * GameInformation.MaxHp + GameInformation.SkillAdditionalHPRegen;
					hpAddTimer = 3;			
					// Clamped after adding, so an overshoot is cut back: 990 + 17 becomes 1000,
					// not 1007.
					if (GameInformation.CurHp > GameInformation.MaxHp)
						GameInformation.CurHp = GameInformation.MaxHp;
					// When connected through Photon, the networked player controller receives the
					// new HP value as well; MP gets no such sync in this method.
					if (PhotonNetwork.connected) {
						PlayerController.playerController.playerHp = GameInformation.CurHp;
					}
					InitializeHPSlider ();
				}

				// Pet regen runs on its own 1-second timer alongside the 3-second one, and only
				// while the pet bonus is positive.
				if (GameInformation.PetAdditionalHpRegenToPlayer > 0) {
					if (hpBuffAddTimer > 0)
						hpBuffAddTimer -= Time.deltaTime;
					else if (hpBuffAddTimer <= 0) {
						// Values up to 1 are read as a fraction of MaxHp and larger ones as a flat
						// amount. With MaxHp 1000, 0.05 adds 50 HP while 20 adds 20 HP, and
						// exactly 1 fills the bar in one tick.
						if (GameInformation.PetAdditionalHpRegenToPlayer <= 1)
							GameInformation.CurHp += GameInformation.PetAdditionalHpRegenToPlayer * GameInformation.MaxHp;
						else
							GameInformation.CurHp += GameInformation.PetAdditionalHpRegenToPlayer;
						hpBuffAddTimer = 1;			
						if (GameInformation.CurHp > GameInformation.MaxHp)
							GameInformation.CurHp = GameInformation.MaxHp;
						if (PhotonNetwork.connected) {
							PlayerController.playerController.playerHp = GameInformation.CurHp;
						}
						InitializeHPSlider ();
					}
				}
			}

			//===================================== Player Regen MP
			if (GameInformation.CurMp < GameInformation.MaxMp) {
				// Same timer scheme as HP: one tick every 3 seconds while MP is below max.
				if (mpAddTimer > 0)
					mpAddTimer -= Time.deltaTime;
				else if (mpAddTimer <= 0) {
					// An MP tick adds the Intelligence formula result plus MpRegenBonus as a
					// fraction of MaxMp, with no skill term. Example: MaxMp 500, formula 4 and
					// bonus 0.02 gives 4 + 10 = 14.
					GameInformation.CurMp += GameFormulas.Instance.PlayerMpRegen (GameInformation.Intelligence) + GameInformation.MpRegenBonus * GameInformation.MaxMp;
					mpAddTimer = 3;
					if (GameInformation.CurMp > GameInformation.MaxMp)
						GameInformation.CurMp = GameInformation.MaxMp;
					InitializeMPSlider ();
				}

				if (GameInformation.PetAdditionalMpRegenToPlayer > 0) {
					if (mpBuffAddTimer > 0)
						mpBuffAddTimer -= Time.deltaTime;
					else if (mpBuffAddTimer <= 0) {
						// Same fraction-or-flat rule as the pet HP bonus: with MaxMp 500, 0.1 adds
						// 50 while 15 adds 15.
						if (GameInformation.PetAdditionalMpRegenToPlayer <= 1)
							GameInformation.CurMp += GameInformation.PetAdditionalMpRegenToPlayer * GameInformation.MaxMp;
						else
							GameInformation.CurMp += GameInformation.PetAdditionalMpRegenToPlayer;
						mpBuffAddTimer = 1;			
						if (GameInformation.CurMp > GameInformation.MaxMp)
							GameInformation.CurMp = GameInformation.MaxMp;
						InitializeMPSlider ();
					}
				}
			}
		}
	}

    public override void OnItemMallButtonClick() {
        // When FullChat returns true, the click stops before any sound or panel change.
        if (FullChat()) {
            return;
        }
        // The shop opens only when the chat UI is shown or already marked hidden; otherwise the
        // click does nothing.
        if (ChatUI.isShow || ChatUI.chatUi.hideChatUI) {
            SoundManager.Instance.PlaySFX("ButtonTap");
            // The HUD container is hidden and chat is marked hidden before the shop opens, and
            // BackPanel is shown after ShopWelcomePanel.
            hudContainer.gameObject.SetActive(false);
            ChatUI.chatUi.hideChatUI = true;
            UIScreenManager.Instance.Show("ShopWelcomePanel");

            UIScreenManager.Instance.Show("BackPanel");
        }
    }

    public override void OnGuildButtonClick() {
        // The base handler runs before the FullChat check, so it runs even when the click is then
        // dropped.
        base.OnGuildButtonClick();

        if (FullChat()) {
            return;
        }
		ChatUI.chatUi.hideChatUI = true;
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Check for if there is a guild application.
		if (GameInformation.GuildMemeberApply) {
			// With a pending member application, guild state is reloaded from the server and
			// GuildCheck itself picks the panel. Otherwise the cached GuildNames decides, with
			// null or empty meaning no guild.
			StartCoroutine(GuildCheck());
		}
		else {
			if (!string.IsNullOrEmpty(GameInformation.GuildNames)) {
				UIScreenManager.Instance.Show("GuildPanel",
					GameInformation.lobbyAbName,
					GameInformation.lobbyBundleVersion);
			} else {
				UIScreenManager.Instance.Show("NoGuildPanel",
					GameInformation.lobbyAbName,
					GameInformation.lobbyBundleVersion);
			}
		}
    }

    public override void OnRankingButtonClick() {
        if (FullChat()) {
            return;
        }
        // Same chat-state gate as the shop; the leaderboard opens through ShowRanking.
        if (ChatUI.isShow || ChatUI.chatUi.hideChatUI) {
            SoundManager.Instance.PlaySFX("ButtonTap");
            hudContainer.gameObject.SetActive(false);
            ChatUI.chatUi.hideChatUI = true;
            StartCoroutine(ShowRanking());
        }
    }

    public override void OnCollectionButtonClick() {
        if (FullChat()) {
            return;
        }
        if (ChatUI.isShow || ChatUI.chatUi.hideChatUI) {
            SoundManager.Instance.PlaySFX("Collection");
            // toCollection is read and cleared by LoadCompanionDetailInventoryData, which then
            // opens CollectionPanel instead of the companion detail panels.
            toCollection = true;
            hudContainer.gameObject.SetActive(false);
            // Needs an object tagged Player that carries PlayerControllerLobby in the scene.
            PlayerControllerLobby tempPlayerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControllerLobby>();
            tempPlayerController.isPlayerSkillPreviewOpen = true;
            ChatUI.chatUi.hideChatUI = true;

            // Once the pet inventory has been loaded, the collection opens at once. Before that, a
            // loading window is shown and LoadCompanionInventoryData is started with true.
            if (PetInventoryDataHandler.Instance.IsFirstLoadPetInventory) {
                UIScreenManager.Instance.Show("CollectionPanel");
            } else {
                UIScreenManager.Instance.Show("LoadingWindowPanel");
                StartCoroutine(LoadCompanionInventoryData(true));
            }
        }
    }

    public override void OnInventoryClick() {
        // Inventory stays closed until the first lobby tutorial is done. It is also closed while
        // the inventory tutorial is done but companion equip is not. Example: lobby-first true,
        // inventory true and companion equip false returns; all three true opens it.
        if (!GameInformation.IsLobbyFirstTutorialDone) {
            return;
        } else if (GameInformation.IsCompanionEquipTutorialDone == false && GameInformation.IsInventoryTutorialDone != false) {
            return;
        }

        base.OnInventoryClick();

        // The panels open in a coroutine so that the hand overlay can be placed one frame after
        // them.
        StartCoroutine(ShowInventoryPanel());
    }

    public override void CheckForHandTutorial () {
		base.OnGuildButtonClick();
		bool IsTutorialStarted = false;
		if (IsTutorialStarted != false) {
			CheckForHandTutorial2();
			return;
		} else {
			// An open event panel gets its own Canvas with override sorting at order 4, plus a
			// GraphicRaycaster so that it still receives clicks as a nested canvas. The settings
			// confirmation uses order 5, so it draws above this.
			EventScreen EventPanel = UIScreenManager.Instance.GetActiveScreen("EventPanel") as EventScreen;
			if (EventPanel != null) {
				EventPanel.gameObject.AddComponent<Canvas> ();
				EventPanel.gameObject.AddComponent<GraphicRaycaster> ();
				EventPanel.GetComponent<Canvas> ().overrideSorting = true;
				EventPanel.GetComponent<Canvas> ().sortingOrder = 4;
			}
			#region NEW TUTORIAL STAGES

			// The else-if chain takes the first match in this order: disconnect recovery, forest,
			// second lobby, equipment upgrade, inventory, companion equip, companion evolve,
			// account. Each step's condition requires the previous step to be done, so the chain
			// produces at most one overlay per call.
			if (GameInformation.IsTutorialDisconnect) {
				// A tutorial disconnect clears every tutorial on the server and returns before
				// isPlaycontinueTutorial is set at the end.
				StartCoroutine(ClearAllTutorial());
				return;
			}
			else if (!GameInformation.IsForestTutorialDones &&
			    GameInformation.IsLobbyFirstTutorialDone == true && 
				GameInformation.ChangeStageAvail == 0) {
                // TutorialPanel is looked up before the hand panel is shown. The arrow and the
                // layer changes happen only when no TutorialPanel is active.
                TutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
                UIScreenManager.Instance.Show("HandTutorialPanel");
                HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (tutScreen == null) {
                    // The arrow prefab is parented next to the lobby generator, keeping its prefab
                    // local transform, then moved to z -30. Tutorial_IF later finds it by its
                    // clone name and destroys it.
                    GameObject arrowPanel = Instantiate(Resources.Load("Prefab/UI/ArrowTutorialPanel")) as GameObject;
                    arrowPanel.transform.SetParent(LobbyGenerator.Instance.transform.parent, false);
                    arrowPanel.transform.localPosition = new Vector3(arrowPanel.transform.localPosition.x, arrowPanel.transform.localPosition.y, -30);
                    // SetController runs now and again 0.35 seconds later through Invoke. Invoke
                    // looks the method up by its name string, so renaming SetController breaks the
                    // delayed call.
                    SetController();
                    Invoke("SetController", 0.35f);
                    LobbyHUDScreen hudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    hudScreen.HudContainer.gameObject.SetActive(true);
                    handTutScreen.ChangePlayerLobbyOrderLayer();
                    handTutScreen.ChangePortalLobbyOrderLayer();
                }
			}
            else if (!GameInformation.IsLobbySecondTutorialDone  && 
				GameInformation.IsForestTutorialRewardsDone == true && !GameInformation.isPlaycontinueTutorial) {
                // This step is skipped once isPlaycontinueTutorial is true. Because this method
                // sets that flag at its end, TutorialPanel shows here only on a call made before
                // any earlier call has set it.
                UIScreenManager.Instance.Show("TutorialPanel");
            }
            else if (!GameInformation.IsUpgradeEquipmentTutorialDone  && GameInformation.IsLobbySecondTutorialDone) {
                // The blacksmith pointer is placed only when no hand panel is active, so an
                // existing hand overlay is left as it is.
                HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (handTutScreen == null) {
                    UIScreenManager.Instance.Show("HandTutorialPanel");
                    HandTutorialScreen ntHandTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                    hudContainer.gameObject.SetActive(true);
                    ntHandTutScreen.LobbyUpgradeBlacksmithFirstPosition();
                    LobbyHUDScreen hudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    hudScreen.HudContainer.gameObject.SetActive(true);
                }
            }
            else if (!GameInformation.IsInventoryTutorialDone  && GameInformation.IsUpgradeEquipmentTutorialDone) {
                // Same pattern as the upgrade step, but pointing at the inventory position.
                HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (handTutScreen == null) {
                    UIScreenManager.Instance.Show("HandTutorialPanel");
                    HandTutorialScreen ntHandTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                    hudContainer.gameObject.SetActive(true);
                    ntHandTutScreen.LobbyInventoryFirstPosition();
                    LobbyHUDScreen hudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    hudScreen.HudContainer.gameObject.SetActive(true);
                }
            }
            else if (!GameInformation.IsCompanionEquipTutorialDone  && GameInformation.IsInventoryTutorialDone) {
                // The companion steps show the hand panel whenever they are reached, but position
                // it only when no TutorialPanel is active.
                TutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
                UIScreenManager.Instance.Show("HandTutorialPanel");
                HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (tutScreen == null) {
                    handTutScreen.CompanionFirstPosition();
                }
            }
            else if (!GameInformation.isCompanionEvolveTutorialDone  && GameInformation.IsCompanionEquipTutorialDone) {
                TutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
                UIScreenManager.Instance.Show("HandTutorialPanel");
                HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (tutScreen == null) {
                    handTutScreen.CompanionStrengthenFirstPosition();
                }        
            }
            else if (!GameInformation.IsAccountTutorialDone  && GameInformation.isCompanionEvolveTutorialDone) {
                // The account step uses TutorialPanel instead of a hand pointer.
                UIScreenManager.Instance.Show("TutorialPanel");
            }

            // This check runs after the chain whatever its outcome. While the upgrade step is
            // current, the hand panel is shown again and flagged isUpgradeTutorialStarting, even
            // when the chain branch found a hand panel already active.
            if (GameInformation.IsLobbySecondTutorialDone && !GameInformation.IsUpgradeEquipmentTutorialDone) {
                UIScreenManager.Instance.Show("HandTutorialPanel");
                HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                hudContainer.gameObject.SetActive(true);
                handTutScreen.LobbyUpgradeBlacksmithFirstPosition();
                handTutScreen.isUpgradeTutorialStarting = true;
            }

			#endregion
		}

		// Every path that reaches this line sets the flag, which turns off the second lobby branch
		// on later calls.
		GameInformation.isPlaycontinueTutorial = true;
    }

    public override void OnSettingsButtonClick() {
        base.OnSettingsButtonClick();

        if (!GameInformation.IsAccountTutorialDone) {
			// Until the account tutorial is done, Settings shows a yes/no dialog flagged
			// IsTutorial instead of the settings panel.
			UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
			DynamicYesNoConfirmationScreen confirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
			// The dialog gets a GraphicRaycaster, and its Canvas is sorted at order 5, above the
			// event panel's 4, so it draws on top and receives clicks.
			confirmationScreen.gameObject.AddComponent<GraphicRaycaster>();
			confirmationScreen.GetComponent<Canvas>().overrideSorting = true;
			confirmationScreen.GetComponent<Canvas>().sortingOrder = 5;
			confirmationScreen.IsTutorial = true;
			// The message is the two localized quit lines joined by a newline, passed with an
			// empty second argument.
			string messageOne = Localization.Localize(TutorialQuitLine_1);
			messageOne += "\n";
			messageOne += Localization.Localize(TutorialQuitLine_2);
			confirmationScreen.InitializeMessage(messageOne, "");
        } else {
            hudContainer.gameObject.SetActive(false);
            UIScreenManager.Instance.Show("SettingsPanel");
        }
    }

    public override void OnCompanionOrganizeButtonClick() {
        // Passes only when the first lobby, equipment upgrade, inventory and companion equip
        // tutorials are all done. Checked case by case, any one of those four still false returns
        // here.
        if (!GameInformation.IsLobbyFirstTutorialDone || 
			!GameInformation.IsUpgradeEquipmentTutorialDone || 
			(GameInformation.IsUpgradeEquipmentTutorialDone && !GameInformation.IsInventoryTutorialDone) || 
			(GameInformation.IsInventoryTutorialDone && !GameInformation.IsCompanionEquipTutorialDone)) {
			return;
		}
		// While the evolve tutorial is pending, the active hand overlay is closed first, and
		// ShowCompanionOrganizeInventory shows it again at the organize position.
		if (!GameInformation.isCompanionEvolveTutorialDone) {
			HandTutorialScreen handScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			handScreen.OnBack();
		}
        base.OnCompanionOrganizeButtonClick();

        StartCoroutine(ShowCompanionOrganizeInventory());
    }

    public override void OnSkillsButtonClick() {
        base.OnSkillsButtonClick();
        // A pending skill tutorial's hand overlay is closed, if one is present, before the level
        // check.
        if (!GameInformation.IsSkillTutorialDone) {
            HandTutorialScreen handScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handScreen != null)
                handScreen.OnBack();
        }

		// Level 1 gets a localized error instead of the skills screen. Level 2 and above hides the
		// HUD and chat, then opens skills.
		if (GameInformation.PlayerLevel > 1) {
        	hudContainer.gameObject.SetActive(false);
	        ChatUI.chatUi.hideChatUI = true;
	        StartCoroutine(ShowSkills());
		} else { 
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			errorScreen.InitializeMessage(Localization.Localize("Only players level 2 and above can use this feature."));
		}
    }

    /// <summary>
    /// Runs the same step chain as CheckForHandTutorial, with these differences: the second lobby
    /// step ignores isPlaycontinueTutorial, and the forest step calls SetController once without
    /// the delayed Invoke. In addition, isPlaycontinueTutorial is not set and the event panel
    /// canvas is not adjusted.
    /// </summary>
    public void CheckForHandTutorial2()
    {
        Debug.Log("현재 테스트 튜토리얼!");
        #region NEW TUTORIAL STAGES
        // As in CheckForHandTutorial, a tutorial disconnect clears all tutorials on the server and
        // skips the rest.
        if (GameInformation.IsTutorialDisconnect)
        {
            StartCoroutine(ClearAllTutorial());
            return;
        }
        else if (!GameInformation.IsForestTutorialDones &&
            GameInformation.IsLobbyFirstTutorialDone == true &&
            GameInformation.ChangeStageAvail == 0)
        {
            TutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (tutScreen == null)
            {
                GameObject arrowPanel = Instantiate(Resources.Load("Prefab/UI/ArrowTutorialPanel")) as GameObject;
                arrowPanel.transform.SetParent(LobbyGenerator.Instance.transform.parent, false);
                arrowPanel.transform.localPosition = new Vector3(arrowPanel.transform.localPosition.x, arrowPanel.transform.localPosition.y, -30);
                SetController();
                LobbyHUDScreen hudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                hudScreen.HudContainer.gameObject.SetActive(true);
                handTutScreen.ChangePlayerLobbyOrderLayer();
                handTutScreen.ChangePortalLobbyOrderLayer();
            }
        }
        else if (!GameInformation.IsLobbySecondTutorialDone &&
            GameInformation.IsForestTutorialRewardsDone == true)
        {
            UIScreenManager.Instance.Show("TutorialPanel");
        }
        else if (!GameInformation.IsUpgradeEquipmentTutorialDone && GameInformation.IsLobbySecondTutorialDone)
        {
            HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutScreen == null)
            {
                UIScreenManager.Instance.Show("HandTutorialPanel");
                HandTutorialScreen ntHandTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                hudContainer.gameObject.SetActive(true);
                ntHandTutScreen.LobbyUpgradeBlacksmithFirstPosition();

                LobbyHUDScreen hudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                hudScreen.HudContainer.gameObject.SetActive(true);
            }
        }
        else if (!GameInformation.IsInventoryTutorialDone && GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutScreen == null)
            {
                UIScreenManager.Instance.Show("HandTutorialPanel");
                HandTutorialScreen ntHandTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                hudContainer.gameObject.SetActive(true);
                ntHandTutScreen.LobbyInventoryFirstPosition();

                LobbyHUDScreen hudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                hudScreen.HudContainer.gameObject.SetActive(true);
            }
        }
        else if (GameInformation.IsInventoryTutorialDone == true && !GameInformation.IsCompanionEquipTutorialDone)
        {
            TutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (tutScreen == null)
            {
                handTutScreen.CompanionFirstPosition();
            }
        }
        else if (!GameInformation.isCompanionEvolveTutorialDone && GameInformation.IsCompanionEquipTutorialDone)
        {
            TutorialScreen tutScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (tutScreen == null)
            {
                handTutScreen.CompanionStrengthenFirstPosition();
            }
        }
        else if (!GameInformation.IsAccountTutorialDone && GameInformation.isCompanionEvolveTutorialDone)
        {
            UIScreenManager.Instance.Show("TutorialPanel");
        }

        // As in CheckForHandTutorial, the upgrade step is shown again after the chain, whichever
        // branch ran.
        if (GameInformation.IsLobbySecondTutorialDone && !GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            hudContainer.gameObject.SetActive(true);
            handTutScreen.LobbyUpgradeBlacksmithFirstPosition();
            handTutScreen.isUpgradeTutorialStarting = true;
        }

        #endregion
    }

    /// <summary>
    /// Undoes the tutorial lobby setup once the server has cleared all tutorials, then opens
    /// TutorialPanel whether or not the lobby HUD was active.
    /// </summary>
    void Tutorial_IF() {
        // Only when this object has a GraphicRaycaster is its canvas override sorting turned off
        // and the raycaster destroyed immediately, within this frame.
        if (GetComponent<GraphicRaycaster>()) {
            GetComponent<Canvas>().overrideSorting = false;
            DestroyImmediate(GetComponent<GraphicRaycaster>());
        }

		LobbyHUDScreen hudLobbyPanel = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		ForestHUDScreen hudForestPanel = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
		// Scene cleanup runs only while LobbyHUDPanel is active. The portal and player render
		// orders go back to 0, and the forest-step arrow is destroyed by its clone name.
		if (hudLobbyPanel != null) {
			MeshRenderer portal = GameObject.Find("Portal SkeletonData").GetComponent<MeshRenderer>();
			portal.sortingOrder = 0;
			GameObject tutArrow = GameObject.Find("ArrowTutorialPanel(Clone)");
			if (tutArrow != null) {
				DestroyImmediate(tutArrow);
			}
			MeshRenderer player = GameObject.FindWithTag("Player").GetComponent<MeshRenderer>();
			if (player != null) {
				player.sortingOrder = 0;
			}
			// OnBack on m_pLobbyHUDScreen runs before TutorialPanel is shown.
			m_pLobbyHUDScreen.OnBack();
		} 
		UIScreenManager.Instance.Show("TutorialPanel");
    }

    protected override IEnumerator ShowCompanionInventory() {
		// The base inventory display finishes first. Then, while companion equip is pending, the
		// hand overlay is placed at the organize, strengthen and evolve position.
		yield return StartCoroutine(ShowBaseCompanionInventory());
		if (!GameInformation.IsCompanionEquipTutorialDone) {
			UIScreenManager.Instance.Show("HandTutorialPanel");
			HandTutorialScreen ntHandTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			ntHandTutScreen.CompanionOrganizeAndStrengthAndEvolvePosition();
		}
    }

	protected override IEnumerator ShowSkills() {
		// Same pattern for skills: the base screen first, then the second skill pointer while the
		// skill tutorial is pending.
		yield return StartCoroutine(ShowBaseSkills());
		if (!GameInformation.IsSkillTutorialDone) {
			UIScreenManager.Instance.Show("HandTutorialPanel");
			HandTutorialScreen ntHandTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			ntHandTutScreen.SkillTutorialSecondPosition();
		}
    }

	private IEnumerator ClearAllTutorial() {
		// Whatever string the callback receives, it only runs Tutorial_IF.
		yield return StartCoroutine(ServerFunction.ClearAllTutorial(delegate(string x) {
			Tutorial_IF();
		}));
	}

	public IEnumerator ShowInventoryPanel() {
        // Any hand overlay is closed before the panels open, so it can be placed again above them.
        if (!GameInformation.IsInventoryTutorialDone) {
            HandTutorialScreen handScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handScreen != null) {
                handScreen.OnBack();
            }
        }
        UIScreenManager.Instance.Show("InventorySystemPanel");
        UIScreenManager.Instance.Show("EquipmentPanel");
        // One back closes both panels under the bar.
        ((BackScreen)UIScreenManager.Instance.Show("BackPanel")).Count = 2;
        // Waits one frame after showing the panels, then places the hand pointer at
        // LobbyFirstPosition.
        yield return null;
        if (!GameInformation.IsInventoryTutorialDone) {
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handtuto = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            handtuto.LobbyFirstPosition();
        }
    }

    public IEnumerator LoadCompanionDetailInventoryData(bool isFirstLoad = false, bool isOnPVPBattle = false) {
        // Loads the clicked player's companions by name and gender, or else this player's own by
        // user number and character.
        if (otherPlayerPetClicked) {
            yield return StartCoroutine(ServerFunction.Inventory.LoadCompanionInventoryData(otherPlayerPetName, otherPlayerPetGender));
        } else {
			yield return StartCoroutine(ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(), GameInformation.CharacterPlayer.ToString()));
        }
        // The loading window is closed only if one is active.
        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
        if (loadingWindowScreen != null) {
            loadingWindowScreen.OnBack();
        }
        // Marks the pet inventory as loaded, so later openings of the organize and collection
        // screens skip the reload.
        PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = true;
        // Panel choice: toCollection, cleared here, opens the collection. Otherwise, outside PVP,
        // the detail, inventory and back panels open. In PVP, toLoadCompanion starts loading the
        // equipped PVP companions; without it, the PVP equip panels open.
        if (toCollection) {
            toCollection = false;
            UIScreenManager.Instance.Show("CollectionPanel");
		} else if (isOnPVPBattle != true) {
			UIScreenManager.Instance.Show("CompanionDetailPanel");
			UIScreenManager.Instance.Show("CompanionInventoryPanel");
			UIScreenManager.Instance.Show("BackPanel");
		} else {
			if (toLoadCompanion) {
				StartCoroutine(Load_Player_Companion_Equipped_PVP(false));
			} else {
				UIScreenManager.Instance.Show("BackPVPCompanionPanel");
				UIScreenManager.Instance.Show("CompanionPVPEquipPanel");
				UIScreenManager.Instance.Show("CompanionInventoryPanel");
			}
		}
    }

    private IEnumerator ShowCompanionOrganizeInventory() {
		toLoadCompanion = true;
        // Selling a companion clears the loaded flag so the inventory reloads, and it also clears
        // the sold notice.
        if (AchievementNotification.achievementNotification.isSoldCompanion) {
            PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
            AchievementNotification.achievementNotification.isSoldCompanion = false;
        }
        // Cached data is shown directly only for this player's own companions; viewing another
        // player's pet always reloads.
        if (PetInventoryDataHandler.Instance.IsFirstLoadPetInventory && !otherPlayerPetClicked) {
            UIScreenManager.Instance.Show("CompanionDetailPanel");
            UIScreenManager.Instance.Show("CompanionInventoryPanel");
            UIScreenManager.Instance.Show("BackPanel");
        } else {
            UIScreenManager.Instance.Show("LoadingWindowPanel");
            yield return StartCoroutine(LoadCompanionDetailInventoryData(true));
        }
        // After either path, the hand overlay is placed for the evolve tutorial, with a null check
        // on the panel.
        if (!GameInformation.isCompanionEvolveTutorialDone) {
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen ntHandTutScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (ntHandTutScreen != null)
                ntHandTutScreen.CompanionOrganizeAndStrengthAndEvolvePosition();
        }
    }

	private IEnumerator GuildCheck() {
		// Does nothing while another character load is in progress. CharLoading is set for this
		// request and cleared once a response or error arrives.
		if (GameInformation.CharLoading) {
		}
		else {
			// Sends the request only while neither the internet nor the server connection is
			// flagged as stopped.
			if (!DatabaseChecker.Instance.IsStopConnectingToInternet && !DatabaseChecker.Instance.IsStopConnectingToServer) {
				GameInformation.CharLoading = true;
				if (!DatabaseChecker.Instance.IsStopConnectingToInternet && !DatabaseChecker.Instance.IsStopConnectingToServer) {
					string _key_value = timerLoadingScreen.key_val;
					// The codec field is the MD5 of the user number, character and key_val,
					// concatenated as strings in that order.
					code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber.ToString() + GameInformation.CharacterPlayer.ToString() + _key_value);
					string url = "https://www.gameserver.example/DatabasePhp/InsertNewData/LoadPlayerCharacterStatus.php";
					WWWForm form = new WWWForm();
					form.AddField ("idnum", GameInformation.UserIDRandNumber);
					form.AddField ("chargen", GameInformation.CharacterPlayer);
					form.AddField ("codec", code);
					WWW www = new WWW(url, form);
					// Waits for the POST response before reading error or text.
					yield return www.Get;
					GameInformation.CharLoading = false;
					// On a transport error, GuildCheck starts itself again as a new coroutine and
					// this run ends.
					if (www.error != null) {
						StartCoroutine(GuildCheck());
					}
					else {
						// Responses "0" and "2" both go to the server error handler; anything else
						// is split on commas.
						if (www.text == "0") {
							NetworkChecker.Instance.ErrorOnServer();
						}
						else if (www.text == "2") {
							NetworkChecker.Instance.ErrorOnServer();
						}
						else {
							// Field 2 picks the outcome. "1" stores the guild name from field 3
							// and the position from field 4, then opens GuildPanel. "0" or an
							// empty field clears the name, opens NoGuildPanel and zeroes two prefs
							// keyed by character, such as "3AttendanceButton" for character 3. Any
							// other value opens no panel.
							string[] filter = www.text.Split(",".ToCharArray());
							int pageCount = int.Parse(filter[1]);
							if (!string.IsNullOrEmpty(filter[2])) {
								if (filter[2] == "1") {
									GameInformation.GuildNames = filter[3];
									GameInformation.GuildPoition = int.Parse(filter[4]);
									UIScreenManager.Instance.Show("GuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);

								}
								else if (filter[2] == "0") {
									GameInformation.GuildNames = "";
									UIScreenManager.Instance.Show("NoGuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);
									int pID1 = GameInformation.CharacterPlayer;
									PlayerPrefs.SetInt (pID1.ToString() + "AttendanceButton", 0);
									int pID2 = GameInformation.CharacterPlayer;
									PlayerPrefs.SetInt (pID2.ToString() + "First attendance", 0);
								}
							}
							else {
								GameInformation.GuildNames = "";
								UIScreenManager.Instance.Show("NoGuildPanel", GameInformation.lobbyAbName, GameInformation.lobbyBundleVersion);
								int pID1 = GameInformation.CharacterPlayer;
								PlayerPrefs.SetInt (pID1.ToString() + "AttendanceButton", 0);
								int pID2 = GameInformation.CharacterPlayer;
								PlayerPrefs.SetInt (pID2.ToString() + "First attendance", 0);
							}
						}
					}
				}
			}
		}
	}

    private IEnumerator ShowRanking() {
        // Shows the leaderboard, then yields one frame so that it runs as a coroutine.
        UIScreenManager.Instance.Show("LeaderboardPanel");
		yield return null;
    }

	/// <summary>
	/// Returns the base enumerator from an ordinary method, so the overriding iterator can start it
	/// with StartCoroutine without a base call inside its own iterator body.
	/// </summary>
	private IEnumerator ShowBaseCompanionInventory() {
		return base.ShowCompanionInventory();
	}

	private IEnumerator ShowBaseSkills() {
		return base.ShowSkills();
	}
}
