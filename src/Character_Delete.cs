/*
 * Runs the character-deletion flow on the character select screen. A Spine animation alternates
 * between open and closed mouth on a timer. Clicking it while open shows a panel where the player
 * must type the character's name: a match leads to a second confirmation, a mismatch to an error
 * panel. Confirming again resets tutorial progress and starts a coroutine that posts the deletion
 * to one of two server endpoints. Both endpoints parse the returned base stats, rebuild that
 * slot's character-select summary, reset its name, gear and looks, and close the panel with the
 * mouth shut, sharing isOpen and timer with the animation loop.
 */
using SimpleJSON;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Character_Delete : MonoBehaviour
{
	[SerializeField] private SkeletonAnimation deleteAnimation;

	[SerializeField] private GameObject confirmationPanel, DeleteConfirmationAgainPanel, IDWrongPanel;

	[SerializeField] private SocketIO.SocketIOComponent socket;

	[SerializeField] private InputField m_inputField;

	[SerializeField] private Text InputFieldName, ConfirmName;

	/// <summary>
	/// Seconds spent in the current mouth state; every state change sets it back to 0, so each
	/// phase is timed from zero.
	/// </summary>
	private float timer;

	/// <summary>
	/// True while the open-mouth animation plays; a click opens the confirmation panel only in this
	/// state.
	/// </summary>
	private bool isOpen;
	/// <summary>
	/// Name shown by the character generator, captured in onOkClick for the comparison.
	/// </summary>
	private string CharName;

	/// <summary>
	/// Starts in the open phase with the timer at 0 and places the object at a fixed local
	/// position.
	/// </summary>
	private void Start()
	{
		isOpen = true;
		deleteAnimation.AnimationName = "open Mouth";
		transform.localPosition = new Vector3(515, -290, 0);
	}

	/// <summary>
	/// Cycles the mouth while the confirmation panel is hidden: open for 10 seconds, then closed
	/// for 5. While the panel is active the timer is not advanced, so it keeps its value.
	/// </summary>
	private void Update()
	{
		if (!confirmationPanel.activeInHierarchy)
		{
			if (isOpen)
			{
				// Because the switch sits in the else branch of the same threshold, the frame that
				// pushes the timer past 10 only adds time. The state flips on the next frame.
				// Example: 9.99 plus a 0.02 frame gives 10.01, and the following frame closes the
				// mouth and zeroes the timer.
				if (timer < 10)
					timer += Time.deltaTime;
				else if (timer >= 10)
				{
					isOpen = false;
					deleteAnimation.AnimationName = "Close mouth";
					timer = 0;
				}
			}
			else
			{
				if (timer < 5)
					timer += Time.deltaTime;
				else if (timer >= 5)
				{
					isOpen = true;
					deleteAnimation.AnimationName = "open Mouth";
					timer = 0;
				}
			}
		}
	}

	/// <summary>
	/// Ignores the click when the name for slot 0 or slot 1 is null or empty; any other slot value
	/// skips both checks.
	/// </summary>
	public void OnAnimationClick()
	{
		if (GameInformation.CharacterPlayer == 0)
		{
			if (string.IsNullOrEmpty(GameInformation.MaleName))
				return;
		}
		else if (GameInformation.CharacterPlayer == 1)
		{
			if (string.IsNullOrEmpty(GameInformation.FemaleName))
				return;
		}

		// A click on a closed mouth only opens it, so reaching the confirmation panel takes a
		// second click while it is open.
		if (!isOpen)
		{
			isOpen = true;
			deleteAnimation.AnimationName = "open Mouth";
		}
		else
		{
			confirmationPanel.SetActive(true);
		}

		SoundManager.Instance.PlaySFX("ButtonTap");

	}

	/// <summary>
	/// Final confirmation. It starts the deletion for the current slot and closes the mouth at
	/// once; the server response later closes the panel and resets the animation again.
	/// </summary>
	public void onAgainOkClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		confirmationPanel.gameObject.SetActive(false);

		// All tutorial flags and the player level are reset once the deletion is confirmed, so
		// cancelling on the second panel keeps them.
		GameInformation.IsLobbyFirstTutorialDone = false;
		GameInformation.IsForestTutorialDones = false;
		GameInformation.IsLobbySecondTutorialDone = false;
		GameInformation.IsUpgradeEquipmentTutorialDone = false;
		GameInformation.IsInventoryTutorialDone = false;
		GameInformation.IsCompanionEquipTutorialDone = false;
		GameInformation.IsCompanionStrengthenTutorialDone = false;
		GameInformation.isCompanionEvolveTutorialDone = false;
		GameInformation.IsSkillTutorialDone = false;
		GameInformation.IsAccountTutorialDone = false;
		GameInformation.g_nPlayerLevel = 0;

		// The coroutine runs on this component, so deactivating this object before the request
		// finishes stops it.
		StartCoroutine(Delete_Player_Character(GameInformation.CharacterPlayer));

		DeleteConfirmationAgainPanel.SetActive(false);

		deleteAnimation.AnimationName = "Close mouth";
		isOpen = false;
		timer = 0;
	}

	/// <summary>
	/// Goes back from the second confirmation to the name-entry panel without changing any state.
	/// </summary>
	public void onAgainCancelClick()
	{
		DeleteConfirmationAgainPanel.SetActive(false);
		confirmationPanel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Dismisses the wrong-name error and reopens the name-entry panel so the player can retype.
	/// </summary>
	public void onIDWrongOkClick()
	{
		IDWrongPanel.SetActive(false);
		confirmationPanel.gameObject.SetActive(true);
	}


	/// <summary>
	/// Closes the name-entry panel, clears the typed text and restarts the closed-mouth phase from
	/// 0 seconds.
	/// </summary>
	public void onCancelClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		m_inputField.Select();
		m_inputField.text = string.Empty;

		confirmationPanel.gameObject.SetActive(false);
		deleteAnimation.AnimationName = "Close mouth";
		isOpen = false;
		timer = 0;
	}

	/// <summary>
	/// Compares the generator's displayed name with the InputFieldName text rather than
	/// m_inputField itself, then routes to the second confirmation or to the error panel. The
	/// comparison is ordinal and case-sensitive, so "Hero" does not match "hero".
	/// </summary>
	public void onOkClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		// Cleared before the name check, so it is turned off whether or not the name matches.
		GameInformation.g_bTutorialStart = false;

		CharName = Character_Generator.CharGen.characterName.GetComponent<Text>().text;
		if (CharName.Equals(InputFieldName.text))
		{
			confirmationPanel.gameObject.SetActive(false);

			// Copies the typed text into the second panel before the field is emptied below.
			ConfirmName.text = m_inputField.text;
			DeleteConfirmationAgainPanel.SetActive(true);
		}
		else
		{
			confirmationPanel.gameObject.SetActive(false);
			IDWrongPanel.SetActive(true);
		}

		// Runs on both branches, so the field is blank whenever the name-entry panel is shown
		// again.
		m_inputField.Select();
		m_inputField.text = string.Empty;
	}

	/// <summary>
	/// Picks the request by ReadOnlyValue.LocalServer and waits for it. A caller yielding on this
	/// coroutine resumes only after the chosen request ends.
	/// </summary>
	public IEnumerator Delete_Player_Character(int CharacterType)
	{
		if (ReadOnlyValue.LocalServer)
		{
			yield return StartCoroutine(renew_Delete_Player_Character(CharacterType));
		}
		else
		{
			yield return StartCoroutine(OLD_Delete_Player_Character(CharacterType));
		}
		yield break;
	}

	/// <summary>
	/// Posts the user's unique ID and the slot, then reads a JSON reply whose deleteChar object
	/// carries the reset base stats and level. The callback returns null on success or the caught
	/// exception; WWWUtility decides how that value and the two trailing flags are used.
	/// </summary>
	public IEnumerator renew_Delete_Player_Character(int CharacterType)
	{
		yield return null;

		string DelChar_Url = "https://www.game.example/DatabasePhp/DeleteCharacter/renew_DeleteChar.php";

		WWWForm newInfoStats_Form = new WWWForm();
		newInfoStats_Form.AddField("uuid", GameInformation.UserUniqueID);
		newInfoStats_Form.AddField("chargen", CharacterType);

		WWWUtility wwwUtility = new WWWUtility();
		yield return StartCoroutine(wwwUtility.CreateWWW(
			DelChar_Url,
			newInfoStats_Form,
			EchoData =>
			{
				try
				{
					SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(EchoData);

					int deletechar_retCode = data["deleteChar"]["retCode"].AsInt;

					// Closes the secondary loading window only if it is the active screen; the
					// primary loading window is hidden further down.
					LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
					if (screen != null) screen.OnBack();

					GameInformation.BaseStrength = data["deleteChar"]["STR"].AsInt;
					GameInformation.BaseIntelligence = data["deleteChar"]["INT"].AsInt;
					GameInformation.BaseVitality = data["deleteChar"]["VIT"].AsInt;
					GameInformation.BaseDexterity = data["deleteChar"]["DEX"].AsInt;
					GameInformation.BaseAgility = data["deleteChar"]["AGI"].AsFloat;
					GameInformation.BaseCriticalDamage = data["deleteChar"]["CRIT_DMG"].AsFloat;

					GameInformation.PlayerLevel = data["deleteChar"]["PlayerLevel"].AsInt;

					// Derives display stats from the returned base values with zero bonuses, then
					// HP, MP, attack range and defense at the returned level.
					int playerStrength = GameFormulas.Instance.PlayerStr(GameInformation.BaseStrength, 0);
					int playerIntelligence = GameFormulas.Instance.PlayerInt(GameInformation.BaseIntelligence, 0);
					int playerVitality = GameFormulas.Instance.PlayerVit(GameInformation.BaseVitality, 0);
					int playerDexterity = GameFormulas.Instance.PlayerDex(GameInformation.BaseDexterity, 0);

					int playerHp = GameFormulas.Instance.PlayerHP(GameInformation.PlayerLevel, playerVitality, 0f);
					int playerMp = GameFormulas.Instance.PlayerMP(GameInformation.PlayerLevel, playerIntelligence, 0f);

					int playerMinAtk = GameFormulas.Instance.PlayerMinATK(GameInformation.PlayerLevel, playerStrength, 0);
					int playerMaxAtk = GameFormulas.Instance.PlayerMaxATK(GameInformation.PlayerLevel, playerStrength, 0);
					int playerDefense = GameFormulas.Instance.PlayerBaseDefense(playerStrength, 0f);
					int playerDef = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt((float)playerDefense), 0);

					// These arrays are indexed by slot, so CharacterType must be a valid index.
					// UnityEngine.Random.Range with integers excludes the upper bound: with min 10
					// and max 15 the stored attack is 10 to 14.
					GameInformation.CharSelAtk[CharacterType] = UnityEngine.Random.Range(playerMinAtk, playerMaxAtk);
					GameInformation.CharSelDef[CharacterType] = playerDef;
					GameInformation.CharSelHp[CharacterType] = playerHp;
					GameInformation.CharSelMp[CharacterType] = playerMp;
					GameInformation.CharSelCrit[CharacterType] = GameFormulas.Instance.PlayerCritRate(playerDexterity, 0f);

					// Slots 0 and 1 each get their name cleared, their level set from the reply,
					// starter equipment names and hair and face index 0. Any other value leaves
					// names and looks unchanged.
					if (CharacterType == 0)
					{
						GameInformation.MaleName = string.Empty;
						GameInformation.MalePlayerLevel = GameInformation.PlayerLevel;
						AccountLogin.Instance.swordsmanMaleShirt = "maleBasicShirt";
						AccountLogin.Instance.swordsmanMaleShort = "maleBasicShort";
						AccountLogin.Instance.swordsmanMaleGloves = "maleBasicGloves";
						AccountLogin.Instance.swordsmanMaleBoots = "maleBasicBoots";
						AccountLogin.Instance.swordsmanMaleSword = "Training Sword";
						GameInformation.MaleHair = 0;
						GameInformation.MaleFace = 0;
						CustomizingScreen.Get.m_MaleHairNumber = 0;
						CustomizingScreen.Get.m_MaleFaceNumber = 0;
					}
					else if (CharacterType == 1)
					{
						GameInformation.FemaleName = string.Empty;
						GameInformation.FemalePlayerLevel = GameInformation.PlayerLevel;
						AccountLogin.Instance.swordsmanFemaleShirt = "femaleBasicShirt";
						AccountLogin.Instance.swordsmanFemaleShort = "femaleBasicShort";
						AccountLogin.Instance.swordsmanFemaleGloves = "femaleBasicGloves";
						AccountLogin.Instance.swordsmanFemaleBoots = "femaleBasicBoots";
						AccountLogin.Instance.swordsmanFemaleSword = "Training Sword";
						GameInformation.FemaleHair = 0;
						GameInformation.FemaleFace = 0;
						CustomizingScreen.Get.m_FemaleFaceNumber = 0;
						CustomizingScreen.Get.m_FemaleHairNumber = 0;
					}

					// Each slot owns four consecutive entries in CostumCharacterSelect and the
					// first two are reset. Example: slot 1 writes indices 4 and 5.
					SkinMerge.CostumCharacterSelect[(CharacterType * 4)] = "Armor1";
					SkinMerge.CostumCharacterSelect[(CharacterType * 4) + 1] = "Armor1";

					// Rebuilds the character display from the reset data before hiding the loading
					// window and closing the panel.
					Character_Generator.CharGen.SetUpCharacters();
					UIScreenManager.Instance.ForceHide("LoadingWindowPanel");
					confirmationPanel.gameObject.SetActive(false);
					deleteAnimation.AnimationName = "Close mouth";
					isOpen = false;
					timer = 0;

					Dictionary<string, string> character = new Dictionary<string, string>();
					character["name"] = Character_Generator.CharGen.characterName.GetComponent<Text>().text;

					// Reinitialises and then refreshes the customizing screen after its hair and
					// face numbers were zeroed above.
					CustomizingScreen.Get.Initalized();
					CustomizingScreen.Get.ViewSet();
					return null;
				}
				catch (System.Exception e)
				{
					// Returns the exception instead of throwing, which leaves a malformed reply to
					// WWWUtility.
					return e;
				}
			}, false, true));
		yield break;
	}
	/// <summary>
	/// Posts the random user ID number, the slot and an MD5 digest, then reads a plain-text reply
	/// of fields separated by '+'.
	/// </summary>
	public IEnumerator OLD_Delete_Player_Character(int CharacterType)
	{
		yield return null;

		string DelChar_Url = "https://www.game.example/DatabasePhp/DeleteCharacter/DeleteChar.php";

		// The digest input is the ID, the slot digits and AssetManager's key_lock joined with no
		// separators. Example: ID "123" and slot 1 give "1231" followed by the key.
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + CharacterType.ToString() + AssetManager.Instance.key_lock);
		WWWForm InfoStats_Form = new WWWForm();
		InfoStats_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		InfoStats_Form.AddField("chargen", CharacterType);
		InfoStats_Form.AddField("codec", code);

		WWW load_infostats_post = new WWW(DelChar_Url, InfoStats_Form);

		// The loading window is shown before the wait, and the success path below hides it.
		UIScreenManager.Instance.Show("LoadingWindowPanel");
		yield return load_infostats_post;
		// On a transport error the whole request restarts through Delete_Player_Character, which
		// reads LocalServer again, and this coroutine waits for that run.
		if (load_infostats_post.error != null)
		{
            yield return StartCoroutine(Delete_Player_Character(CharacterType));
            yield break;
        }
		else
		{
			// Two fixed reply strings are passed to the network checker's server-error handler
			// instead of being parsed.
			if (load_infostats_post.text == "2")
			{
				NetworkChecker.Instance.ErrorOnServer();
			}
			else if (load_infostats_post.text == "0xData")
			{
				NetworkChecker.Instance.ErrorOnServer();
			}
			else
			{
				try
				{
					LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
					if (screen != null) screen.OnBack();

					// Fields 0 to 6 are strength, intelligence, vitality, dexterity, agility,
					// critical damage and level, in that order. Fewer than seven fields, or a
					// field that is not a number, throws and lands in the catch.
					string[] status_info = load_infostats_post.text.Split('+');

					GameInformation.BaseStrength = int.Parse(status_info[0]);
					GameInformation.BaseIntelligence = int.Parse(status_info[1]);
					GameInformation.BaseVitality = int.Parse(status_info[2]);
					GameInformation.BaseDexterity = int.Parse(status_info[3]);
					GameInformation.BaseAgility = float.Parse(status_info[4]);
					GameInformation.BaseCriticalDamage = float.Parse(status_info[5]);
					GameInformation.PlayerLevel = int.Parse(status_info[6]);

					int playerStrength = GameFormulas.Instance.PlayerStr(GameInformation.BaseStrength, 0);
					int playerInteligence = GameFormulas.Instance.PlayerInt(GameInformation.BaseIntelligence, 0);
					int playerVitality = GameFormulas.Instance.PlayerVit(GameInformation.BaseVitality, 0);
					int playerDexterity = GameFormulas.Instance.PlayerDex(GameInformation.BaseDexterity, 0);

					int playerHp = GameFormulas.Instance.PlayerHP(GameInformation.PlayerLevel, playerVitality, 0f);
					int playerMp = GameFormulas.Instance.PlayerMP(GameInformation.PlayerLevel, playerInteligence, 0f);

					int playerMinAtk = GameFormulas.Instance.PlayerMinATK(GameInformation.PlayerLevel, playerStrength, 0);
					int playerMaxAtk = GameFormulas.Instance.PlayerMaxATK(GameInformation.PlayerLevel, playerStrength, 0);
					int playerDefense = GameFormulas.Instance.PlayerBaseDefense(playerStrength, 0f);
					int playerDef = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt((float)playerDefense), 0);

					GameInformation.CharSelAtk[CharacterType] = UnityEngine.Random.Range(playerMinAtk, playerMaxAtk);
					GameInformation.CharSelDef[CharacterType] = playerDef;
					GameInformation.CharSelHp[CharacterType] = playerHp;
					GameInformation.CharSelMp[CharacterType] = playerMp;
					GameInformation.CharSelCrit[CharacterType] = GameFormulas.Instance.PlayerCritRate(playerDexterity, 0f);

					if (CharacterType == 0)
					{

						GameInformation.MaleName = string.Empty;

						GameInformation.MalePlayerLevel = GameInformation.PlayerLevel;

						AccountLogin.Instance.swordsmanMaleShirt = "maleBasicShirt";
						AccountLogin.Instance.swordsmanMaleShort = "maleBasicShort";
						AccountLogin.Instance.swordsmanMaleGloves = "maleBasicGloves";
						AccountLogin.Instance.swordsmanMaleBoots = "maleBasicBoots";
						AccountLogin.Instance.swordsmanMaleSword = "Training Sword";
						GameInformation.MaleHair = 0;
						GameInformation.MaleFace = 0;
						CustomizingScreen.Get.m_MaleHairNumber = 0;
						CustomizingScreen.Get.m_MaleFaceNumber = 0;
					}
					else if (CharacterType == 1)
					{
						GameInformation.FemaleName = string.Empty;

						GameInformation.FemalePlayerLevel = GameInformation.PlayerLevel;

						AccountLogin.Instance.swordsmanFemaleShirt = "femaleBasicShirt";
						AccountLogin.Instance.swordsmanFemaleShort = "femaleBasicShort";
						AccountLogin.Instance.swordsmanFemaleGloves = "femaleBasicGloves";
						AccountLogin.Instance.swordsmanFemaleBoots = "femaleBasicBoots";
						AccountLogin.Instance.swordsmanFemaleSword = "Training Sword";
						GameInformation.FemaleHair = 0;
						GameInformation.FemaleFace = 0;
						CustomizingScreen.Get.m_FemaleFaceNumber = 0;
						CustomizingScreen.Get.m_FemaleHairNumber = 0;
					}

					SkinMerge.CostumCharacterSelect[(CharacterType * 4)] = "Armor1";
					SkinMerge.CostumCharacterSelect[(CharacterType * 4) + 1] = "Armor1";

					// Unlike the JSON path, this one also turns auto-play off and calls ViewSet
					// without reinitialising the customizing screen first.
					GameInformation.isAutoPlay = false;


					Character_Generator.CharGen.SetUpCharacters();
					UIScreenManager.Instance.ForceHide("LoadingWindowPanel");
					confirmationPanel.gameObject.SetActive(false);

					deleteAnimation.AnimationName = "Close mouth";
					isOpen = false;
					timer = 0;

					Dictionary<string, string> character = new Dictionary<string, string>();
					character["name"] = Character_Generator.CharGen.characterName.GetComponent<Text>().text;

					CustomizingScreen.Get.ViewSet();
				}
				catch (System.Exception e)
				{
					// A failure here logs the message and starts the whole deletion again without
					// waiting for it.
					Debug.Log("Character_Delete " + e.Message);
                    StartCoroutine(Delete_Player_Character(CharacterType));
                    yield break;
                }
			}
		}
	}
}
