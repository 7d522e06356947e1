/*
 * Drives the normal lobby HUD: it fills the player's labels, bars and potion slots from the shared
 * GameInformation and EquipmentDataHandlerVer2 state, and turns each HUD button into a panel
 * change through UIScreenManager. Most click handlers first check two things: that the full chat
 * view is closed, and that chat is either shown or already flagged hidden. They then hide the HUD
 * container, set ChatUI.chatUi.hideChatUI and show one or more named panels. Server work runs as
 * coroutines on this component. These coroutines post a form signed with an MD5 code of user id,
 * character and a session passcode, and they parse comma-separated replies. The static
 * g_ePrevScreen holds how deep the companion screens have been opened, so the custom back button
 * can unwind them one level per press.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Photon;
using System.IO;
using System;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Lobby HUD variant that adds regeneration, guild and boss lookups, companion loading and the
/// lobby button handlers on top of LobbyHUDScreen_Base.
/// </summary>
public class LobbyHUDScreen_Normal : LobbyHUDScreen_Base
{
	/// <summary>
	/// Position and size handed to BackButton.Create for the companion back button, in the parent
	/// transform's units.
	/// </summary>
	public const int	BACKBUTTON_POSX		= -564;
	public const int	BACKBUTTON_POSY		= 316;
	public const int	BACKBUTTON_WIDTH	= 100;
	public const int	BACKBUTTON_HEIGHT	= 66;
	
	/// <summary>
	/// Companion screen depth: EMPTY is the top level, MAIN one step in, EQUIP one step further.
	/// END has no case in the back-button switch, so a press while it is set does nothing there.
	/// </summary>
	public enum EPrevScreen	{ EMPTY, MAIN, EQUIP, END }
	/// <summary>
	/// Static, so every instance and the back-button delegate share one value; Init resets it to
	/// EMPTY.
	/// </summary>
	public static EPrevScreen	g_ePrevScreen;
	public BackButton			m_pBackButton;
	
	public override void Init()
	{
		// Base setup runs first so its state exists before this class resets the depth flag and
		// starts its own loads.
		base.Init();
		g_ePrevScreen		= EPrevScreen.EMPTY;
		
		// Starts the friend download and three chaos gate loads. The coroutines are independent
		// and are not awaited, so they may finish in any order.
		Singleton<FriendData>		.Instance.AllDownload();
		StartCoroutine( Singleton<ChaosGateData>.Instance.Cor_LoadChaosGatePoint() );
		StartCoroutine( Singleton<ChaosGateData>.Instance.Cor_LoadChaosGateMyRanking() );
		StartCoroutine( Singleton<ChaosGateData>.Instance.Cor_LoadChaosGateTotalRanking() );
	}
	
    /// <summary>
    /// Fills the EXP bar with the ratio of current experience to the amount needed at the player's
    /// level. The label then shows that ratio as a percentage with four decimals. Example: a fill
    /// of 0.123456 times 1000000 is 123456, rounded and divided by 10000 gives 12.3456, shown as
    /// "EXP : 12.3456 %".
    /// </summary>
    public virtual void InitializeEXPSlider()
    {
        EXPBar.fillAmount = GameInformation.Expirience / GameInformation.RequiredExp[Singleton<GameManager>.Instance.GetPlayerLevel()];
        expPercentage.text = "EXP : " + ((Mathf.Round(EXPBar.fillAmount * 1000000f) / 10000f)).ToString() + " %";
    }
	
	/// <summary>
	/// Adds a BackButton component parented under the companion detail screen. Both screens are
	/// looked up once here and captured by the click delegate, so they must stay the same active
	/// instances while the button exists.
	/// </summary>
	private void CreateCompanionBackButton()
	{
		CompanionDetailScreen	companion_detail	= UIScreenManager.Instance.GetActiveScreen( "CompanionDetailPanel" ) as CompanionDetailScreen;
		CompanionInventoryScreen	companion_slot_info	= UIScreenManager.Instance.GetActiveScreen( "CompanionInventoryPanel" ) as CompanionInventoryScreen;
		
		m_pBackButton		= this.gameObject.AddComponent<BackButton>();
		
		var	back_btn	= m_pBackButton.Create( BACKBUTTON_POSX, BACKBUTTON_POSY, BACKBUTTON_WIDTH, BACKBUTTON_HEIGHT, delegate()
		{
			// Each press steps one level back. EQUIP returns to MAIN, MAIN returns to EMPTY, and
			// EMPTY leaves through BackToPrevScreen with a count of 3.
			switch ( g_ePrevScreen )
			{
			case EPrevScreen.EMPTY:
				{
					m_pBackButton.BackToPrevScreen( 3, false );
				}
				break;
				
			case EPrevScreen.MAIN:
				{
					// The flag is lowered before BackToPrevScreen is called, so the next press
					// takes the EMPTY path.
					LobbyHUDScreen_Normal.g_ePrevScreen	= EPrevScreen.EMPTY;
					m_pBackButton.BackToPrevScreen( 4, true );
					
					companion_slot_info			.gameObject.SetActive( true );
					// Child indices address fixed objects in the detail screen hierarchy. Hiding
					// child 0 and showing child 4 depends on that prefab keeping this layout.
					companion_detail.transform	.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive( false );
					
					companion_detail.transform  .GetChild(0).GetChild(0).GetChild(4).gameObject.SetActive( true );
				}
				break;
				
			case EPrevScreen.EQUIP:
				{
					LobbyHUDScreen_Normal.g_ePrevScreen	= EPrevScreen.MAIN;
					// Going back from the equip view reopens the organize view and clears the item
					// checker selection in the inventory system panel.
					m_pBackButton.BackToPrevScreen( 5, true );
					companion_detail	.OnEquipOrganizeButtonClick();
					
					InventorySystemScreen	system	= UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
					system.ResetItemCheckerGroup();
				}
				break;
			}
		}, companion_detail.transform );
		
		// A second listener adds only the tap sound, separately from the navigation delegate
		// passed to Create.
		back_btn.GetComponent<Button>().onClick.AddListener( () => 
		{
			SoundManager.Instance.PlaySFX("ButtonTap");
		});
	}
	
	/// <summary>
	/// Sends the party boss raid RPC through the local player's Photon view, unless the full chat
	/// view is open.
	/// </summary>
	private void PartyBossRaid()
	{
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		
		GameInformation.MyPhotonView.transform.GetComponent<PhotonNetworkMovement>().PartyBossRaidRPC();
    }

    /// <summary>
    /// Regenerates HP and MP with separate countdown timers. Each timer loses Time.deltaTime per
    /// call and applies its regen once it reaches zero or below. The base regen resets to 3 seconds
    /// and the pet bonus to 1 second. Nothing regenerates while isFromDropScreen is set, and each
    /// stat is only touched while it is below its maximum.
    /// </summary>
    void DeleteRun()
	{
        if (!isFromDropScreen)
        {
            if (GameInformation.CurHp < GameInformation.MaxHp)
            {
                if (hpAddTimer > 0f)
                {
                    hpAddTimer -= Time.deltaTime;
                }
                else if (hpAddTimer <= 0f)
                {
                    // Base HP regen is the formula from Vitality, plus HpRegenBonus as a fraction
                    // of MaxHp, plus a flat skill bonus. Example: formula 10, bonus 0.02, MaxHp
                    // 1000 and skill 5 add 10 + 20 + 5 = 35.
                    GameInformation.CurHp += GameFormulas.Instance.PlayerHpRegen(GameInformation.Vitality) + (GameInformation.HpRegenBonus * GameInformation.MaxHp) + GameInformation.SkillAdditionalHPRegen;
                    hpAddTimer = 3f;

                    // Clamped after adding, so an overshoot never leaves CurHp above MaxHp.
                    if (GameInformation.CurHp > GameInformation.MaxHp)
                    {
                        GameInformation.CurHp = GameInformation.MaxHp;
                    }

                    if (PhotonNetwork.connected)
                    {
                        // When online, the networked player controller gets the same HP value so
                        // it matches the local one.
                        PlayerController.playerController.playerHp = GameInformation.CurHp;
                    }

                    InitializeHPSlider();
                }
                
                if (GameInformation.PetAdditionalHpRegenToPlayer > 0f)
                {
                    if (hpBuffAddTimer > 0f)
                    {
                        hpBuffAddTimer -= Time.deltaTime;
                    }
                    else if (hpBuffAddTimer <= 0f)
                    {
                        // A pet bonus of 1 or less is read as a fraction of MaxHp, and a larger
                        // one as flat HP. Example: 0.05 with MaxHp 1000 adds 50, while 30 adds 30.
                        if (GameInformation.PetAdditionalHpRegenToPlayer <= 1f)
                        {
                            GameInformation.CurHp += GameInformation.PetAdditionalHpRegenToPlayer * GameInformation.MaxHp;
                        }
                        else
                        {
                            GameInformation.CurHp += GameInformation.PetAdditionalHpRegenToPlayer;
                        }
                        hpBuffAddTimer = 1f;

                        if (GameInformation.CurHp > GameInformation.MaxHp)
                        {
                            GameInformation.CurHp = GameInformation.MaxHp;
                        }

                        if (PhotonNetwork.connected)
                        {
                            PlayerController.playerController.playerHp = GameInformation.CurHp;
                        }

                        InitializeHPSlider();
                    }
                }
            }

            if (GameInformation.CurMp < GameInformation.MaxMp)
            {
                if (mpAddTimer > 0f)
                {
                    mpAddTimer -= Time.deltaTime;
                }
                else if (mpAddTimer <= 0f)
                {
                    // MP regen follows the HP pattern but uses Intelligence and MpRegenBonus, with
                    // no skill term and no sync to the player controller.
                    GameInformation.CurMp += GameFormulas.Instance.PlayerMpRegen(GameInformation.Intelligence) + (GameInformation.MpRegenBonus * GameInformation.MaxMp);
                    mpAddTimer = 3f;

                    if (GameInformation.CurMp > GameInformation.MaxMp)
                    {
                        GameInformation.CurMp = GameInformation.MaxMp;
                    }

                    InitializeMPSlider();
                }

                if (GameInformation.PetAdditionalMpRegenToPlayer > 0f)
                {
                    if (mpBuffAddTimer > 0f)
                    {
                        mpBuffAddTimer -= Time.deltaTime;
                    }
                    else if (mpBuffAddTimer <= 0f)
                    {
                        // Same fraction-or-flat rule as the HP pet bonus: values up to 1 scale by
                        // MaxMp.
                        if (GameInformation.PetAdditionalMpRegenToPlayer <= 1f)
                        {
                            GameInformation.CurMp += GameInformation.PetAdditionalMpRegenToPlayer * GameInformation.MaxMp;
                        }
                        else
                        {
                            GameInformation.CurMp += GameInformation.PetAdditionalMpRegenToPlayer;
                        }
                        mpBuffAddTimer = 1f;

                        if (GameInformation.CurMp > GameInformation.MaxMp)
                        {
                            GameInformation.CurMp = GameInformation.MaxMp;
                        }

                        InitializeMPSlider();
                    }
                }
            }
        }

        // Runs even when regen is skipped. Whenever Photon reports no connection, a new connect is
        // started with the fixed version string.
        if (!PhotonNetwork.connected)
        {            
            PhotonNetwork.ConnectUsingSettings("0.1");
        }        
    }
	
	/// <summary>
	/// Flags that a companion load is pending and shows the loading window, then waits for the
	/// detail inventory load. If a companion was just sold, both flags are cleared first, so the
	/// inventory is fetched from the server again instead of reused.
	/// </summary>
	IEnumerator ShowCompanionOrganizeInventory()
    {
        toLoadCompanion = true;

        if (AchievementNotification.achievementNotification.isSoldCompanion)
        {
            PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
            AchievementNotification.achievementNotification.isSoldCompanion = false;
        }

        UIScreenManager.Instance.Show("LoadingWindowPanel");
        yield return StartCoroutine(LoadCompanionDetailInventoryData(true));
    }

    IEnumerator GuildCheck()
    {
        // CharLoading is set before the connectivity check, so it stays set even when the
        // coroutine leaves early.
        GameInformation.CharLoading = true;
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }

        string passcode = timerLoadingScreen.key_val;
        // Signs the request with an MD5 of user id, character and the passcode held by
        // timerLoadingScreen. The result is stored in the shared code field.
        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber.ToString() + GameInformation.CharacterPlayer.ToString() + passcode);
        string LoadPlayerCharacterStatusURL = "https://www.gameserver.example/DatabasePhp/InsertNewData/LoadPlayerCharacterStatus.php";

        WWWForm LoadPlayerCharacterStatusForm = new WWWForm();
        LoadPlayerCharacterStatusForm.AddField("idnum", GameInformation.UserIDRandNumber);
        LoadPlayerCharacterStatusForm.AddField("chargen", GameInformation.CharacterPlayer);
        LoadPlayerCharacterStatusForm.AddField("codec", code);
        WWW LoadPlayerCharacterStatusPost = new WWW(LoadPlayerCharacterStatusURL, LoadPlayerCharacterStatusForm);
        yield return LoadPlayerCharacterStatusPost.Get;
        if (LoadPlayerCharacterStatusPost.error != null)
        {
            // On a transport error a fresh copy of this coroutine is started and this one ends.
            // Retries repeat with no limit or delay until a request gets through.
            StartCoroutine(GuildCheck());
        }
        else
        {
            // The replies "0" and "2" are both treated as server errors; every other reply is
            // parsed as a comma-separated record.
            if (LoadPlayerCharacterStatusPost.text == "0")
            {
                NetworkChecker.Instance.ErrorOnServer();
            }
            else if (LoadPlayerCharacterStatusPost.text == "2")
            {
                NetworkChecker.Instance.ErrorOnServer();
            }
            else
            {
                string[] infoSplit = LoadPlayerCharacterStatusPost.text.Split(',');
                // Field 1 must be an integer, or int.Parse throws a FormatException and ends the
                // coroutine.
                int checkReward = int.Parse(infoSplit[1]);

                if (!string.IsNullOrEmpty(infoSplit[2]))
                {
                    // Field 2 is the guild flag. "1" stores the guild name from field 3 and the
                    // position from field 4, then opens the guild panel. Any value other than "1",
                    // "0" or empty opens no panel at all.
                    if (infoSplit[2] == "1")
                    {
                        GameInformation.GuildNames = infoSplit[3];
                        GameInformation.GuildPoition = int.Parse(infoSplit[4]);
                        UIScreenManager.Instance.Show("GuildPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
                    }
                    else if (infoSplit[2] == "0")
                    {
                        GameInformation.GuildNames = string.Empty;
                        UIScreenManager.Instance.Show("NoGuildPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
                        // Leaving or having no guild resets the two per-character attendance
                        // PlayerPrefs keys to 0.
                        PlayerPrefs.SetInt(GameInformation.CharacterPlayer.ToString() + "AttendanceButton", 0);
                        PlayerPrefs.SetInt(GameInformation.CharacterPlayer.ToString() + "First attendance", 0);
                    }
                }
                else
                {
                    GameInformation.GuildNames = string.Empty;
                    UIScreenManager.Instance.Show("NoGuildPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
                    PlayerPrefs.SetInt(GameInformation.CharacterPlayer.ToString() + "AttendanceButton", 0);
                    PlayerPrefs.SetInt(GameInformation.CharacterPlayer.ToString() + "First attendance", 0);
                }
            }

            if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
            {
                yield break;
            }
        }
    }
	
	/// <summary>
	/// Opens the leaderboard panel, then waits one frame.
	/// </summary>
	IEnumerator ShowRanking()
    {
		UIScreenManager.Instance.Show("LeaderboardPanel");
        yield return null;
    }
	
	IEnumerator ShowFriends()
	{
		// Sets the friends screen to the My Friends tab before the list panel opens. After one
		// frame it closes the loading window that OnFriendButtonClick showed.
		InitializeData.Instance.FriendsMainButtonState = InitializeData.PlayerFriendsMainButtonState.MyFriends;
		yield return null;
		
		LoadingWindowScreen	loading	= UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
		if ( loading != null )
			loading.OnBack();
		UIScreenManager.Instance.Show("FriendListPanel");
	}
	
	/// <summary>
	/// Fetches boss raid info with the same signed form plus a bossValue of 0. On a transport error
	/// it waits on a fresh retry of itself before finishing. On success it reads the first three
	/// comma-separated fields and opens the boss raid info panel from its asset bundle.
	/// </summary>
	IEnumerator BossData()
    {
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string Boss_Data_URL = "https://www.gameserver.example/DatabasePhp/BossRaid/BossRaidBestInfo.php";
        WWWForm Boss_Data_Form = new WWWForm();
        Boss_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Boss_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Boss_Data_Form.AddField("codec", code);
        Boss_Data_Form.AddField("bossValue", 0);
        WWW Boss_Data_post = new WWW(Boss_Data_URL, Boss_Data_Form);
        yield return Boss_Data_post.Get;
        if (Boss_Data_post.error != null)
        {
            yield return StartCoroutine(BossData());
        }
        else
        {
            string remainedTrial = null;
            string bestDamageRecord = null;
            string rewardCounter = null;
            // A reply with fewer than three fields makes this indexing throw
            // IndexOutOfRangeException.
            remainedTrial = Boss_Data_post.text.Split(',')[0];
            bestDamageRecord = Boss_Data_post.text.Split(',')[1];
            rewardCounter = Boss_Data_post.text.Split(',')[2];

            UIScreenManager.Instance.Show("BossRaidInfoPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/bossraid", GameInformation.bossBundleVersion);
        }
    }

    /// <summary>
    /// Swaps the mail and collection icons between their static images and their Spine animations.
    /// True shows the images and false shows the animations. Nothing changes while the full chat is
    /// open or the chat view status is 2.
    /// </summary>
    public void changeMailAndCollection( bool bIsLoadingScreen )
	{
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		if ( ChatHUDPanel.Get.ChattingViewStatus == 2 ) return;
		
		
        mailImage					.SetActive( bIsLoadingScreen );
        mailSpine					.SetActive( !bIsLoadingScreen );

        collectionImage				.SetActive( bIsLoadingScreen );
        collectionSpine				.SetActive( !bIsLoadingScreen );
    }
	
	public void InitializeHUDLabels()
    {
		// Reuses an existing Outline, so repeated calls do not stack more outline components on
		// the name label.
		Outline	outline	= playerNameLabel.gameObject.GetComponent<Outline>();
		if(outline == null) 
		{
			outline	= playerNameLabel.gameObject.AddComponent<Outline>(); // or Shadow
		}
		outline.effectColor		= Color.black;
		outline.effectDistance	= new Vector2(2f,2f);
		
		playerLevelLabel.text	= GameInformation.PlayerLevel.ToString();
		playerNameLabel.text	= GameInformation.FinalUsername;
        
		goldValueLabel.text		= GameInformation.PlayerGold	.ToString();
		gemValueLabel.text		= GameInformation.PlayerGem		.ToString();
		
		// Shows stamina as current over maximum, for example 45 and 60 as "45/60".
		staminaValueLabel.text	= GameInformation.PlayerStamina.ToString() + "/" + GameInformation.PlayerMaxStamina.ToString();
    }

	/// <summary>
	/// Rebuilds both potion slots from EquipmentDataHandlerVer2. Icons are blanked first so an
	/// empty slot shows nothing. An equipped slot copies status, index and item, and loads its icon
	/// by item name from the item asset bundle. Any other status leaves that slot's label and data
	/// as they were.
	/// </summary>
	public void InitializePotionSlots()
	{
		potionSlotOne.PotionIconSprite		.sprite	= null;
        potionSlotOne.PotionIconSprite		.color	= Color.clear;
        potionSlotTwo.PotionIconSprite		.sprite	= null;
        potionSlotTwo.PotionIconSprite		.color	= Color.clear;

		if( EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus == PotionSlot.SlotStatus.EMPTY )
        {
			potionSlotOne.PotionAmountLabel	.text				= string.Empty;
            potionSlotOne.PotionSlotStatus						= EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus;
            potionSlotOne.SlotIndex								= EquipmentDataHandlerVer2.Instance.PotionSlotOne.SlotIndex;
		}
        else if( EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED )
        {
			// The count label is "x" followed by the item count, so 3 potions show as "x3".
			potionSlotOne.PotionAmountLabel	.text				= "x" + EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
			potionSlotOne.PotionSlotStatus						= EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus;
			potionSlotOne.SlotIndex								= EquipmentDataHandlerVer2.Instance.PotionSlotOne.SlotIndex;
			potionSlotOne.ItemData								= EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData;
			potionSlotOne.PotionIconSprite.sprite				=
                AssetBundleLoader.Instance.GetAssetBundleSprite(
					"https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
					GameInformation.itemItemBundleVersion, 
					potionSlotOne.ItemData.itemName);
		}

		if( EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus == PotionSlot.SlotStatus.EMPTY )
        {
			potionSlotTwo.PotionAmountLabel	.text				= string.Empty;
            potionSlotTwo.PotionSlotStatus						= EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus;
            potionSlotTwo.SlotIndex								= EquipmentDataHandlerVer2.Instance.PotionSlotTwo.SlotIndex;
        }
        else if( EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED )
        {
			potionSlotTwo.PotionAmountLabel	.text				= "x" + EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
			potionSlotTwo.PotionSlotStatus						= EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus;
			potionSlotTwo.SlotIndex								= EquipmentDataHandlerVer2.Instance.PotionSlotTwo.SlotIndex;
			potionSlotTwo.ItemData								= EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData;
			potionSlotTwo.PotionIconSprite.sprite				=
                AssetBundleLoader.Instance.GetAssetBundleSprite(
					"https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
					GameInformation.itemItemBundleVersion, 
					potionSlotTwo.ItemData.itemName);
		}

		// Cooldown overlays always restart empty, whatever the slot state.
		potionSlotOne.PotionCooldownSprite					.fillAmount = 0f;
		potionSlotTwo.PotionCooldownSprite					.fillAmount = 0f;
	}

	/// <summary>
	/// Refreshes the whole player panel in one call: labels, HP, MP and EXP bars, then potion
	/// slots.
	/// </summary>
	public void InitializePlayerInfoHUD()
    {
        InitializeHUDLabels();
        InitializeHPSlider();
        InitializeMPSlider();
        InitializeEXPSlider();
        InitializePotionSlots();
    }

    public void BaseShow()
    {
        m_pLobbyHUDScreen.Show();
    }

	/// <summary>
	/// Loads the pet inventory on first use with the PVP flag set. Once it is loaded, the three PVP
	/// companion panels open directly.
	/// </summary>
	public void For_PVP_Companion()
	{
		if ( !PetInventoryDataHandler.Instance.IsFirstLoadPetInventory)
	    {
			StartCoroutine( LoadCompanionInventoryData(true, true) );
		}
	    else
	    {
			UIScreenManager.Instance.Show("BackPVPCompanionPanel");
			UIScreenManager.Instance.Show("CompanionPVPEquipPanel" );
			UIScreenManager.Instance.Show("CompanionInventoryPanel" );
	    }
	}
	
	/// <summary>
	/// A pending companion load comes first. Otherwise the dynamic PVP HUD name picks the brawl
	/// panel or the team battle panel.
	/// </summary>
	public void ForArenaScreen()
    {
		if ( toLoadCompanion )
		{
			StartCoroutine( Load_Player_Companion_Equipped_PVP( true ) );
		}
		else if ( ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPPetHUDPanel" )
		{
			UIScreenManager.Instance.Show("CompanionBrawlPanel");
		}
		else
		{
			UIScreenManager.Instance.Show("TeamBattlePanel");
		}
    }
	
	/// <summary>
	/// Loads a companion inventory, then shows the matching panels. Another player's clicked pet is
	/// loaded by that pet's name and gender. The player's own pets are loaded by user id and
	/// character, but only when not yet loaded. Either way the loaded flag is then set and the
	/// loading window is closed.
	/// </summary>
	public IEnumerator LoadCompanionDetailInventoryData( bool isFirstLoad = false, bool isOnPVPBattle = false )
    {
        if (otherPlayerPetClicked)
        {
            yield return StartCoroutine( ServerFunction.Inventory.LoadCompanionInventoryData(otherPlayerPetName, otherPlayerPetGender, false, null));
        }
        else if (PetInventoryDataHandler.Instance.IsFirstLoadPetInventory == false)
        {
            yield return StartCoroutine(ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(), GameInformation.CharacterPlayer.ToString(), false, null));
        }

		Singleton<GameManager>.Instance.OffLoadingWindowScreen1();

		PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = true;

		// Outside PVP it opens detail, inventory and back panels. It hides the back panel's own
		// button, because CreateCompanionBackButton adds a separate one with depth-aware behavior.
		if (isOnPVPBattle == false)
		{
			UIScreenManager.Instance.Show("CompanionDetailPanel");
			UIScreenManager.Instance.Show("CompanionInventoryPanel");
			UIScreenManager.Instance.Show("BackPanel");
            BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
            backScreen.BackButton.SetActive(false);

			CreateCompanionBackButton();
        }
        else if ( toLoadCompanion )
        {
            StartCoroutine( Load_Player_Companion_Equipped_PVP( false ) );
        }
        else
        {
            UIScreenManager.Instance.Show("BackPVPCompanionPanel");
            UIScreenManager.Instance.Show("CompanionPVPEquipPanel"   );
            UIScreenManager.Instance.Show("CompanionInventoryPanel"  );
        }
    }

    /// <summary>
    /// Opens the inventory panels right away, without waiting, then loads weapon data from the
    /// server. When the connectivity checks fail, the panels stay open and no load happens.
    /// </summary>
    public IEnumerator LoadWeaponInventoryData()
    {
        StartCoroutine(ShowInventoryPanel());

        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {

            yield break;
        }

        yield return StartCoroutine(ServerFunction.Inventory.LoadWeaponInventoryData());
    }

    /// <summary>
    /// Opens the inventory system and equipment panels and then the back panel, and yields one
    /// frame. The cast assumes Show returns the BackScreen instance for BackPanel.
    /// </summary>
    public IEnumerator ShowInventoryPanel()
    {
        UIScreenManager.Instance.Show("InventorySystemPanel");
        UIScreenManager.Instance.Show("EquipmentPanel");
        // One back closes both panels under the bar.
        ((BackScreen)UIScreenManager.Instance.Show("BackPanel")).Count = 2;
        yield return null;
    }

	/// <summary>
	/// After the base handling, this shows the dynamic error panel with a fixed localized message
	/// instead of opening a guild screen.
	/// </summary>
	public override void OnGuildButtonClick()
    {
		base.OnGuildButtonClick();
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen	error	= UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			error.InitializeMessage( Localization.Localize("준비중입니다.") );
    }

    public override void OnInventoryClick()
    {
        base.OnInventoryClick();
        StartCoroutine(ShowInventoryPanel());
    }

    public override void OnRankingButtonClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		// Proceeds only when chat is shown or already flagged hidden; the same guard appears in
		// several handlers below.
		if ( !ChatUI.isShow && !ChatUI.chatUi.hideChatUI ) return;
		
		SoundManager.Instance.PlaySFX("ButtonTap");
        hudContainer.gameObject.SetActive(false);
		ChatUI.chatUi.hideChatUI	= true;
        StartCoroutine(ShowRanking());
	}

    public override void OnItemMallButtonClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		if ( !ChatUI.isShow && !ChatUI.chatUi.hideChatUI ) return;
		
		SoundManager.Instance.PlaySFX("ButtonTap");
        hudContainer.gameObject.SetActive(false);
		ChatUI.chatUi.hideChatUI	= true;
        UIScreenManager.Instance.Show("ShopWelcomePanel");
		UIScreenManager.Instance.Show("BackPanel");
    }

    /// <summary>
    /// Skills need a level above 1, so level 1 gets the error message and level 2 and up open the
    /// skills screen.
    /// </summary>
    public override void OnSkillsButtonClick()
    {
        base.OnSkillsButtonClick();
        
        if (GameInformation.PlayerLevel > 1)
        {
            hudContainer.gameObject.SetActive(false);
            ChatUI.chatUi.hideChatUI = true;
            StartCoroutine( ShowSkills() );
        }
        else
        {
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen	dynamic_error	= UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamic_error.InitializeMessage( Localization.Localize("Only players level 2 and above can use this feature.") );
        }
    }

    public override void OnCompanionOrganizeButtonClick()
    {
		base.OnCompanionOrganizeButtonClick();
        StartCoroutine( ShowCompanionOrganizeInventory() );
    }

    /// <summary>
    /// Marks the collection as opening, hides the HUD and sets the lobby player's skill preview
    /// flag. The collection panel opens directly if the pet inventory is loaded; otherwise a load
    /// with the loading window comes first.
    /// </summary>
    public override void OnCollectionButtonClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		if ( !ChatUI.isShow && !ChatUI.chatUi.hideChatUI ) return;
		
		SoundManager.Instance.PlaySFX("Collection");
		
		toCollection	= true;
        hudContainer.gameObject.SetActive(false);
	    
		// Needs exactly the object tagged Player to carry PlayerControllerLobby, or reading p
		// throws.
		PlayerControllerLobby	p = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControllerLobby>();
		p.isPlayerSkillPreviewOpen	= true;
        ChatUI.chatUi.hideChatUI	= true;
        
        if ( PetInventoryDataHandler.Instance.IsFirstLoadPetInventory)
        {
			UIScreenManager.Instance.Show("CollectionPanel");
        }
        else
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel");
            StartCoroutine( LoadCompanionInventoryData(true, false) );
        }
    }

    public override void OnSettingsButtonClick()
    {
        base.OnSettingsButtonClick();
        hudContainer.gameObject.SetActive(false);
		UIScreenManager.Instance.Show("SettingsPanel");
    }

    /// <summary>
    /// The chat is hidden exactly when the toggle is on.
    /// </summary>
    public override void OnChatButtonClick()
    {
		SoundManager.Instance.PlaySFX("ButtonTap");
		
		if(chatToggleButton.isOn)
        {
			ChatUI.chatUi.hideChatUI = true;
		}
        else
        {
			ChatUI.chatUi.hideChatUI = false;
		}
	}
	
	public override void OnGoldPlusButtonClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("ItemMallPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
        ItemMallScreen	item_mall								= UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
        item_mall.resourcesTabContainer.SetActive( true );
        item_mall.isResourcesClick								= true;
        // Order 1 opens the resources tab on gold; the gem handler below uses 2.
        item_mall.resourcesOrderBy								= 1; //For Gold
        ChatUI.chatUi.hideChatUI								= true;	
	}
	
	public override void OnGemPlusButtonClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("ItemMallPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
        ItemMallScreen	item_mall								= UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
        item_mall.resourcesTabContainer.SetActive				( true );
        item_mall.isResourcesClick								= true;
        item_mall.resourcesOrderBy								= 2; //For Gem
        ChatUI.chatUi.hideChatUI								= true;	
	}
	
	/// <summary>
	/// Stamina opens the same resources tab but sets no resourcesOrderBy, so the screen keeps the
	/// ordering it already had.
	/// </summary>
	public override void OnStaminaPlusButtonClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("ItemMallPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
        ItemMallScreen	item_mall								= UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
        item_mall.resourcesTabContainer.SetActive				( true );
        item_mall.isResourcesClick								= true;
        ChatUI.chatUi.hideChatUI								= true;	
	}
	
	public void OnChannelSelectClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		// While in a party, asks for confirmation first, with the party-channel flag set and two
		// localized lines joined. Outside a party the channel list opens directly. The tap sound
		// plays in both cases.
		if(!string.IsNullOrEmpty(GameInformation.PartyID))
        {
			UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
			DynamicYesNoConfirmationScreen	dynamic_yes_no_confirmation	= UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
			if ( dynamic_yes_no_confirmation != null )
			{
				dynamic_yes_no_confirmation.IsPartyChannel = true;
				dynamic_yes_no_confirmation.InitializeMessage( Localization.Localize( "If you leave the lobby, you will leave the party." ) + Localization.Localize( "Are you sure you want to move?" ), string.Empty );
			}
		}
        else
        {
    		UIScreenManager.Instance.Show("ChannelSelectPanel");
		}
        SoundManager.Instance.PlaySFX("ButtonTap");
    }
	
	/// <summary>
	/// Leaving for the arena needs an equipped weapon. It hides lobby chat, leaves any party and
	/// records the arena lobby as the current scene before loading it. The synchronous LoadScene
	/// takes effect on the next frame, so the Photon disconnect after it still runs in this call.
	/// </summary>
	public void OnArenaButtonClick()
    {
		System.GC.Collect();
		if ( EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY )
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen	dynamic_error				= UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamic_error.InitializeMessage( "You can't go to the arena with no weapon equipped!" );
			return;
		}
		
		ChattingManager.Get.gameObject.SetActive(false);
		if(!string.IsNullOrEmpty(GameInformation.PartyID))
        {
			
			PartyListener.Get.LeaveParty();
		}
		GameInformation.ToLobby = false;
		GameInformation.SceneName = ArenaStaticData.Arena_Lobby_Scense;
		UnityEngine.SceneManagement.SceneManager.LoadScene(ArenaStaticData.Arena_Lobby_Scense);
		PhotonNetwork.Disconnect();
	}
	
	public void OnTradingButtonClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		
		SoundManager.Instance.PlaySFX("ButtonTap");
		ChatUI.chatUi.hideChatUI = true;
        hudContainer.gameObject.SetActive(false);
		
		
        // A non-empty trade listing opens the edit view instead of the plain trade panel.
        if(!string.IsNullOrEmpty(GameInformation.tradeListing))
        {
			UIScreenManager.Instance.Show("OtherPlayerTradeEditPanel");
        }
        else
        {
            UIScreenManager.Instance.Show("OtherPlayerTradePanel");
        }
		UIScreenManager.Instance.Show("BackPanel");
	}
	
	public void OnMailButtonClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		
		SoundManager.Instance.PlaySFX("ButtonTap");
        hudContainer.gameObject.SetActive(false);
		ChatUI.chatUi.hideChatUI = true;
        
		
		UIScreenManager.Instance.Show("MailPanel");
	}
	
	public void OnDailyRewardsButtonClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		if ( !ChatUI.isShow && !ChatUI.chatUi.hideChatUI ) return;
		
		SoundManager.Instance.PlaySFX("ButtonTap");
        hudContainer.gameObject.SetActive(false);
		ChatUI.chatUi.hideChatUI = true;
        UIScreenManager.Instance.Show("DailyRewardsPanel");
	}
	
	/// <summary>
	/// Unlike the other panel handlers, this sets hideChatUI to false and leaves the HUD container
	/// active.
	/// </summary>
	public void OnAchievementsButtonCick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		if ( !ChatUI.isShow && !ChatUI.chatUi.hideChatUI ) return;
		
		SoundManager.Instance.PlaySFX("ButtonTap");
		ChatUI.chatUi.hideChatUI = false;
        UIScreenManager.Instance.Show("AchievementsPanel");
    }
	
	public void OnFriendButtonClick()
    {
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		if ( !ChatUI.isShow && !ChatUI.chatUi.hideChatUI ) return;
		
		// The loading window shown here is closed by ShowFriends one frame later.
		SoundManager.Instance.PlaySFX("ButtonTap");
		ChatUI.chatUi.hideChatUI = true;
		UIScreenManager.Instance.Show("LoadingWindowPanel");

		StartCoroutine( ShowFriends() );
	}
	
	/// <summary>
	/// Inverts the chat toggle. Setting Toggle.isOn raises its onValueChanged event, so this acts
	/// like a user toggle.
	/// </summary>
	public void ForceChatButtonClick()
	{
		if(chatToggleButton.isOn)
        {
			chatToggleButton.isOn = false;
		}
        else
        {
			chatToggleButton.isOn = true;
		}
	}
	
	/// <summary>
	/// Opens the boss raid info panel straight from its asset bundle.
	/// </summary>
	public void OnBossRaidButtonClick()
	{
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		if ( !ChatUI.isShow && !ChatUI.chatUi.hideChatUI ) return;
		
		SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("BossRaidInfoPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/bossraid",GameInformation.bossBundleVersion );
	}
	
	public void OnShowHUDToggleClick()
	{
		if ( LobbyHUDScreen_Normal.FullChat() ) return;
		// The tap sound plays before the chat guard, so it sounds even when the toggle change is
		// then ignored.
		SoundManager.Instance.PlaySFX("ButtonTap");
		
		if ( !ChatUI.isShow && !ChatUI.chatUi.hideChatUI ) return;
		
		// Sets the HUD container's active state to match the toggle.
		if(showHUDToggle.isOn)
        {
			hudContainer.gameObject.SetActive(true);
		}
        else
        {
			hudContainer.gameObject.SetActive(false);
		}
	}
}
