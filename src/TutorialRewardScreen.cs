/*
 * Runs the tutorial reward popup and the reload of player data when it is confirmed. Show picks
 * two reward sprites and labels from the static tutorial-progress flags in GameInformation, hides
 * both card slots, then SlotEffectAnimation reveals slot 1 after 0.2 s and slot 2 after 0.7 s with
 * a Spine card effect. The OK button starts Load_Info_and_Stats, which posts to the server, passes
 * the '+'-split reply to ReadInfoAndStats to fill GameInformation, refreshes the lobby HUD, closes
 * open screens and opens the next tutorial step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Spine;
using Spine.Unity;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;
using Animation = UnityEngine.Animation;

public class TutorialRewardScreen : ActiveScreen
{
	[SerializeField]
	private UnityEngine.UI.Image slot1Image;
	[SerializeField]
	private UnityEngine.UI.Text slot1Text;
	[SerializeField]
	private UnityEngine.UI.Image slot2Image;
	[SerializeField]
	private UnityEngine.UI.Text slot2Text;
	[SerializeField]
	private UnityEngine.UI.Text Description;

	public override void Show()
	{
		base.Show();

		slot1Image.color = Color.white;
		slot2Image.color = Color.white;
		// Both slots start hidden so the reveal coroutine can turn them on one at a time; child
		// 5's skeleton alpha is set to 0 so its effect stays invisible until ChangeAlpha sets it
		// back to 1.
		slot1Image.transform.parent.gameObject.SetActive(false);
		slot1Image.transform.parent.GetChild(0).gameObject.SetActive(false);
		slot1Image.transform.parent.GetChild(5).gameObject.GetComponent<SkeletonAnimation>().skeleton.A = 0;
		slot2Image.transform.parent.gameObject.SetActive(false);
		slot2Image.transform.parent.GetChild(0).gameObject.SetActive(false);
		slot2Image.transform.parent.GetChild(5).gameObject.GetComponent<SkeletonAnimation>().skeleton.A = 0;         
		
		Debug.Log(System.Reflection.MethodBase.GetCurrentMethod());
		// Random.Range with int arguments excludes the maximum, so this is 0 or 1 and the sound
		// played is "Congratulation0" or "Congratulation1".
		int randomLevel = Random.Range(0,2);

		// The branches are tested in order and only the first match fills the slots; if no flag
		// pair matches, the slots keep whatever sprites and texts they already had. Only this
		// first branch claims a reward from the server, with tutorial number 3.
		if(GameInformation.IsForestTutorialDones && !GameInformation.IsInventoryTutorialDone)
		{
			Debug.Log("첫번째 보상");
			slot1Image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamehost.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, "gold3");
			slot1Text.text = "50000";
			slot2Image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamehost.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, "Large HP Potion");
			slot2Text.text = "25";
			SoundManager.Instance.PlaySFX("Congratulation" + randomLevel);
			// The coroutine is started on the instance the screen manager registers as active
			// under "TutorialRewardPanel"; if the lookup returns null, no claim is made.
			TutorialRewardScreen tutorialRewardScreen = UIScreenManager.Instance.GetActiveScreen("TutorialRewardPanel") as TutorialRewardScreen;
			if(tutorialRewardScreen != null)
			{
				StartCoroutine(tutorialRewardScreen.ClaimTutorialReward(3));
			}
		}
		else if(GameInformation.IsInventoryTutorialDone && !GameInformation.IsCompanionEquipTutorialDone)
		{
			Debug.Log("두번째 보상");
			slot1Image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamehost.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, "Baby Troll");
			slot1Text.text = "+2";
			slot2Image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamehost.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, "Baby Troll");
			slot2Text.text = "";
			SoundManager.Instance.PlaySFX("Congratulation" + randomLevel);
		}
		else if(GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone)
		{
			Debug.Log("세번째 보상");
			slot1Image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamehost.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, "Baby Troll");
			slot1Text.text = "Max";
			slot2Image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamehost.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "EXP Icon");
			slot2Text.text = "300";
			SoundManager.Instance.PlaySFX("Congratulation" + randomLevel);
		}
		else if(GameInformation.isCompanionEvolveTutorialDone && !GameInformation.IsAccountTutorialDone)
		{
			Debug.Log("튜토리얼완료");
			//카드 뒷면 이미지로 변경
			slot1Image.transform.parent.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamehost.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "MAGICAL");
			slot1Image.transform.parent.GetChild(4).GetChild(0).gameObject.SetActive(true);
			slot1Image.transform.parent.GetChild(4).GetChild(1).gameObject.SetActive(true);
			slot1Image.transform.parent.GetChild(4).GetChild(2).gameObject.SetActive(true);
			slot1Image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamehost.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, "Broadsword");
			slot1Text.text = "Lv.10";
			slot2Image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamehost.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "EXP Icon");
			slot2Text.text = "500";

			LobbyHUDScreen screen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
			if(screen != null)
			{
				screen.settingsButton.transform.GetChild(0).gameObject.SetActive(false);
			}
		}

		// This sound and the font reset run for every branch, including the case where no branch
		// matched.
		SoundManager.Instance.PlaySFX("RewardsSound");
		// DescriptionEffect adds 2 per call, so resetting to 26 here makes each showing start from
		// the same size.
		Description.fontSize = 26;

        StartCoroutine(SlotEffectAnimation());
	}
	
	void DescriptionEffect()
	{
		Description.fontSize += 2;
	}

    /// <summary>
    /// Timing: slot 1 appears 0.2 s after Show and slot 2 0.5 s later, at 0.7 s.
    /// </summary>
    IEnumerator SlotEffectAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        CancelDescriptionEffect();

        yield return new WaitForSeconds(0.5f);
        SlotEffect();
    }

    void SlotEffectFunction(SkeletonAnimation skeletonAnimation)
    {
        // Assigning AnimationName starts the "Card FX" animation; the alpha is restored 0.1 s
        // later, so the first frames stay invisible.
        skeletonAnimation.AnimationName = "Card FX";
        skeletonAnimation.timeScale = 1;
        StartCoroutine(ChangeAlpha(skeletonAnimation));
    }

	void CancelDescriptionEffect()
	{
		// The slot's parent must be activated first because Show deactivated it, and its Animation
		// component sits on that parent.
		slot1Image.transform.parent.gameObject.SetActive(true);      
		SlotEffectFunction(slot1Image.transform.parent.GetChild(5).gameObject.GetComponent<SkeletonAnimation>());
		slot1Image.transform.parent.gameObject.GetComponent<Animation>().Play();
		SoundManager.Instance.PlaySFX("Tang");
	}
    
    IEnumerator ChangeAlpha(SkeletonAnimation skeletonAnimation)
    {
        yield return new WaitForSeconds(0.1f);
        skeletonAnimation.skeleton.A = 1;
    }
    
    void SlotEffect()
	{
		slot2Image.transform.parent.gameObject.SetActive(true);
		slot2Image.transform.parent.gameObject.GetComponent<Animation>().Play();
		SlotEffectFunction(slot2Image.transform.parent.GetChild(5).gameObject.GetComponent<SkeletonAnimation>());
		SoundManager.Instance.PlaySFX("Tang");
	}
	
	
	
	public void OnOkButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap",false,0f,1,-1);		
		InventoryDataHandler.Instance.FirstLoadMaterial = false;
		StartCoroutine(Load_Info_and_Stats());
	}
	
	public IEnumerator ClaimTutorialReward(int nTutorial)
	{
		// Wrapping the server coroutine lets another screen run the claim through StartCoroutine
		// on this MonoBehaviour.
		yield return StartCoroutine(ServerFunction.ClaimTutorialReward(nTutorial,null));
	}
	
	public IEnumerator Load_Info_and_Stats()
	{
		
		// If either connection-stop flag is set, the method returns without posting anything, so
		// the HUD is not refreshed and no tutorial screen opens.
		if(DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer){
			yield break;
		}
		// The MD5 of the user id, the character number and a fixed suffix is sent as the "codec"
		// field next to the same two values.
		string code = GameInformation.Md5Sum( GameInformation.UserIDRandNumber.ToString() + GameInformation.CharacterPlayer.ToString() + "SHARED_SECRET_PLACEHOLDER");
		
		string load__infostats_Url = "https://www.gamehost.example/DatabasePhp/LoadPlayerData_SP/Player_Equipment/Character_InfoAndStats.php";
		WWWForm InfoStats_Form = new WWWForm();
		InfoStats_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		InfoStats_Form.AddField("chargen", GameInformation.CharacterPlayer);
		InfoStats_Form.AddField("codec", code);
		WWW load_infostats_post = new WWW(load__infostats_Url,InfoStats_Form);
		yield return load_infostats_post.Get;
		if( load_infostats_post.error != null)
		{
			// On a network error the method waits 3 s and runs itself again, nesting one call per
			// retry until a reply arrives.
			yield return new WaitForSeconds(3f);
			yield return StartCoroutine(Load_Info_and_Stats());
		}
		else if(load_infostats_post.text == "2")
		{
			NetworkChecker.Instance.ErrorOnServer();
		}
		else if(load_infostats_post.text == "0xData")
		{
			NetworkChecker.Instance.ErrorOnServer();
		}
		else
		{
			string[] dividestats = load_infostats_post.text.Split('+');
			ReadInfoAndStats(dividestats);
			
			
			LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
			lobbyHUDScreen.InitializePlayerInfoHUD();
			lobbyHUDScreen.HudContainer.gameObject.SetActive(true);

			UIScreenManager.Instance.AllBack();

			// The next step depends on the flags after parsing. Inventory done but companion equip
			// not done shows the hand tutorial, and it is positioned only when no TutorialPanel is
			// active. Otherwise, strengthen not done opens TutorialPanel and clears the
			// pet-inventory first-load flag.
			if(!GameInformation.IsCompanionEquipTutorialDone && GameInformation.IsInventoryTutorialDone)
			{
				TutorialScreen tutorialScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
				UIScreenManager.Instance.Show("HandTutorialPanel", string.Empty, -1);
				HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
				
				if(tutorialScreen == null)
				{
					handTutorialScreen.CompanionFirstPosition();
				}
				
			}else if(!GameInformation.IsCompanionStrengthenTutorialDone)
			{
				UIScreenManager.Instance.Show("TutorialPanel", string.Empty, -1);
				PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
			}
			else if(GameInformation.IsCompanionStrengthenTutorialDone && !GameInformation.IsSkillTutorialDone)
			{
				UIScreenManager.Instance.Show("TutorialPanel", string.Empty, -1);
			}
			else if(GameInformation.IsSkillTutorialDone)
			{
				// Once the skill tutorial is done the account tutorial is marked complete, the
				// first-load flags are cleared and the joystick is enabled.
				GameInformation.IsAccountTutorialDone = true;
				StartCoroutine(AchievementNotification.achievementNotification.DoneTutorial(10, false));

				InventoryDataHandler.Instance.FirstLoadWeapon = false;
				InventoryDataHandler.Instance.FirstLoadItem = false;
				UGUIjoystick.Enable();
			}

            lobbyHUDScreen.ChannelText.transform.parent.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Reads the '+' fields of Character_InfoAndStats.php (stats, level, currencies, stamina, bag sizes...) into
	/// GameInformation and works out the stats from them; the loading screen reads them so on entering the game too.
	/// </summary>
	public static void ReadInfoAndStats(string[] dividestats)
	{
		// Positions are fixed: fields 12 and 13 are not read, and at least 33 fields are needed
		// when field 31 is non-empty. int.Parse and float.Parse throw on malformed text and use
		// the current culture.
		GameInformation.BaseStrength = int.Parse(dividestats[0]);
		GameInformation.BaseIntelligence = int.Parse(dividestats[1]);
		GameInformation.BaseVitality = int.Parse(dividestats[2]);
		GameInformation.BaseDexterity = int.Parse(dividestats[3]);
		GameInformation.BaseAgility = float.Parse(dividestats[4]);

		GameInformation.BaseCriticalDamage = float.Parse(dividestats[5]);

		GameInformation.PlayerLevel = int.Parse(dividestats[6]);

		GameInformation.PlayerClassRank = dividestats[7];

		// An empty gold field leaves the previous PlayerGold unchanged instead of zeroing it.
		if(! string.IsNullOrEmpty(dividestats[8]))
			GameInformation.PlayerGold =  int.Parse(dividestats[8]);
		
		GameInformation.PlayerGem = int.Parse(dividestats[9]);

		SkillsDataHandler.Instance.PlayerAvailableSP = int.Parse(dividestats[10]);
		
		GameInformation.PlayerReputationPoints = dividestats[11];
		
		GameInformation.Expirience =  int.Parse(dividestats[14]);
		
		GameInformation.PlayerStamina = int.Parse(dividestats[15]);
		GameInformation.PlayerMaxStamina = int.Parse(dividestats[16]);
		
		GameInformation.CurrentStaminaTimer = int.Parse(dividestats[17]);
		
		GameInformation.MaxStaminaTimer = int.Parse(dividestats[18]);
		
		GameInformation.Weapon_UnlockInventory_Count =  int.Parse(dividestats[19]);
		
		GameInformation.Armor_UnlockInventory_Count = int.Parse(dividestats[20]);
		
		GameInformation.Consumables_UnlockInventory_Count = int.Parse(dividestats[21]);
		
		GameInformation.Material_UnlockInventory_Count = int.Parse(dividestats[22]);
		
		GameInformation.Companion_UnlockInventory_Count = int.Parse(dividestats[23]);
		
		// Only the value 1 sets the flag; any other number leaves IsEventImageShow as it was, and
		// it is never reset to false here.
		if(int.Parse(dividestats[24]) == 1)
		{
			GameInformation.IsEventImageShow = true;
		}
		if(! string.IsNullOrEmpty(dividestats[25]))
		{
			GameInformation.PartyID = dividestats[25];
		}

		GameInformation.PlayerMovementSpeed = float.Parse(dividestats[26]);
		GameInformation.PlayerMovementSpeedTimescale = float.Parse(dividestats[27]);
		GameInformation.PlayerAttackSpeed = float.Parse(dividestats[28]);
		GameInformation.Chat_RepPoints_CurrentCooldown = float.Parse(dividestats[29]);
		GameInformation.Chat_RepPoints_ConstCooldown = float.Parse(dividestats[30]);
		// When field 31 is empty, both reputation values become "0" and field 32 is not read.
		if(string.IsNullOrEmpty(dividestats[31])){
			GameInformation.CurrentReputationPoints = "0";
			GameInformation.CurrentReputationPointsCurrency = "0";
		}else{
			GameInformation.CurrentReputationPoints = dividestats[31];
			GameInformation.CurrentReputationPointsCurrency = dividestats[32];
		}
		
		// The cooldown counts as ready when it is used up or still at its full length. For
		// example, with a constant of 60, a current value of 0 becomes 60 and ready, 60 stays 60
		// and ready, and 30 is not ready.
		if(GameInformation.Chat_RepPoints_CurrentCooldown <= 0 ||
		   GameInformation.Chat_RepPoints_CurrentCooldown == GameInformation.Chat_RepPoints_ConstCooldown)
		{
			GameInformation.Chat_RepPoints_CurrentCooldown = GameInformation.Chat_RepPoints_ConstCooldown;
			GameInformation.isChat_RepPoints_Ready = true;
		}else{
			GameInformation.isChat_RepPoints_Ready = false;
		}
		
		// The derived stats are recomputed from the base values stored above, so this must run
		// after all the fields are assigned.
		GameStatsInfo pGameStatsInfo = new GameStatsInfo();
		pGameStatsInfo.UpdateStatsInfo(false);
	}
}
