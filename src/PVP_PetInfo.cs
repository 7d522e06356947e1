/*
 * Holds the combat stats of one fighter in a PVP pet battle, either a pet or a team-battle player
 * on either side, and keeps its HUD widgets and hit reactions in step with those stats. Start
 * picks one of four stat sources from the controller's isCharacterPlayer1 and isTeamBattlePlayer
 * flags, draws level, portrait and grade pips, then pushes the first bar fills. OnTriggerEnter
 * takes hits from colliders under the Hitter object and rolls damage from the attacker's own
 * PVP_PetInfo. It subtracts that damage from current HP, redraws the HP bar and moves the
 * controller into a hit or dying state. Other code reads and writes the stats through the
 * properties and calls the bar methods to redraw after changing them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PVP_PetInfo : MonoBehaviour {

	/// <summary>
	/// The controller whose flags choose the data source and whose hit effects, damage text and
	/// behaviour state this class drives. Start dereferences it, so it must be assigned before
	/// Start runs.
	/// </summary>
	[SerializeField] private PVP_PetController character = null;
	/// <summary>
	/// Damage numbers still on screen, oldest first. DamageCounterStack prunes destroyed entries
	/// from this list and pushes the remaining ones upward.
	/// </summary>
	[SerializeField] private List<GameObject> damageCounterList = new List<GameObject>();

	/// <summary>
	/// Used in Start as the sprite name when loading a pet's portrait icon, so it must be set
	/// before Start for pet fighters.
	/// </summary>
	private string characterName;

	private int characterLevel;
	/// <summary>
	/// Values 0 to 3 select a pet's data entry and HUD widgets, and 4 routes the HP bar methods to
	/// the side's player bar. It must be set before Start, which indexes data lists and HUD arrays
	/// with it.
	/// </summary>
	private int characterIndex;
	/// <summary>
	/// characterHp is the maximum. characterTempHp is the current HP: it starts equal to the
	/// maximum and each hit subtracts from it.
	/// </summary>
	private int characterHp;
	private int characterTempHp;
	private int characterMp;
	private int characterTempMp;
	/// <summary>
	/// Full pet skill time and the current amount. The skill bar draws current divided by full, and
	/// the current value starts full.
	/// </summary>
	private float characterPetSkillTime;
	private float characterPetTempSkillTime;
	private List<float> characterManaCooldown;
	private int characterDef;
	private int characterAttackMin;
	private int characterAttackMax;
	private float characterAdditionalDamage;
	private float characterCriticalDamage;
	private float characterDexterity;
	private float characterCriticalRateBonus;
	/// <summary>
	/// Parallel per-skill arrays sharing one index. Start fills them only for team-battle players
	/// and leaves them null for pets.
	/// </summary>
	private string[] characterSkillName;
	private float[] characterSkillOriginalManaCooldown;
	private float[] characterSkillTempManaCooldown;
	private int[] characterSkillManaCost;
	private float[] characterSkillDamageMultiplier;
	private float[] characterSkillLastDamageMultiplier;
	private float playerAdditionalDamage;
	/// <summary>
	/// The attacking GameObject. Only trigger colliders parented under it count as hits, and its
	/// child PVP_PetInfo supplies attack range, level and crit stats. While it is null, every
	/// collision is ignored.
	/// </summary>
	private GameObject hitter;

	private PVPPetHUDScreen pvpPetHudScreen;
	/// <summary>
	/// Set by the first lethal hit, so the dying sequence runs once even if further hits arrive.
	/// </summary>
	private bool wasDead;

	public PVP_PetController Character {
		get { return character; }
		set { character = value; }
	}

	public string CharacterName {
		get { return characterName; }
		set { characterName = value; }
	}

	public int CharacterLevel {
		get { return characterLevel; }
		set { characterLevel = value; }
	}

	public int CharacterIndex {
		get { return characterIndex; }
		set { characterIndex = value; }
	}

	public int CharacterHp {
		get { return characterHp; }
		set { characterHp = value; }
	}

	public int CharacterTempHp {
		get { return characterTempHp; }
		set { characterTempHp = value; }
	}

	public int CharacterMp {
		get { return characterMp; }
		set { characterMp = value; }
	}

	public int CharacterTempMp {
		get { return characterTempMp; }
		set { characterTempMp = value; }
	}

	public float CharacterPetSkillTime {
		get { return characterPetSkillTime; }
		set { characterPetSkillTime = value; }
	}

	public float CharacterPetTempSkillTime {
		get { return characterPetTempSkillTime; }
		set { characterPetTempSkillTime = value; }
	}
	
	public List<float> CharacterManaCooldown {
		get { return characterManaCooldown; }
		set { characterManaCooldown = value; }
	}

	public int CharacterDef {
		get { return characterDef; }
		set { characterDef = value; }
	}

	public int CharacterAttackMin {
		get { return characterAttackMin; }
		set { characterAttackMin = value; }
	}

	public int CharacterAttackMax {
		get { return characterAttackMax; }
		set { characterAttackMax = value; }
	}

	public float CharacterAdditionalDamage {
		get { return characterAdditionalDamage; }
		set { characterAdditionalDamage = value; }
	}

	public float CharacterCriticalDamage {
		get { return characterCriticalDamage; }
		set { characterCriticalDamage = value; }
	}

	public float CharacterDexterity {
		get { return characterDexterity; }
		set { characterDexterity = value; }
	}

	public float CharacterCriticalRateBonus {
		get { return characterCriticalRateBonus; }
		set { characterCriticalRateBonus = value; }
	}

	public string[] CharacterSkillName {
		get { return characterSkillName; }
		set { characterSkillName = value; }
	}

	public float[] CharacterSkillOriginalManaCooldown {
		get { return characterSkillOriginalManaCooldown; }
		set { characterSkillOriginalManaCooldown = value; }
	}

	public float[] CharacterSkillTempManaCooldown {
		get { return characterSkillTempManaCooldown; }
		set { characterSkillTempManaCooldown = value; }
	}

	public int[] CharacterSkillManaCost {
		get { return characterSkillManaCost; }
		set { characterSkillManaCost = value; }
	}

	public float[] CharacterSkillDamageMultiplier {
		get { return characterSkillDamageMultiplier; }
		set { characterSkillDamageMultiplier = value; }
	}

	public float[] CharacterSkillLastDamageMultiplier {
		get { return characterSkillLastDamageMultiplier; }
		set { characterSkillLastDamageMultiplier = value; }
	}

	public float PlayerAdditionalDamage {
		get { return playerAdditionalDamage; }
		set { playerAdditionalDamage = value; }
	}

	public GameObject Hitter {
		get { return hitter; }
		set { hitter = value; }
	}

	private void Start() {
		// Every later write to bars, levels and images goes through this screen, so the panel of
		// that name must be the active screen when Start runs.
		pvpPetHudScreen = UIScreenManager.Instance.GetActiveScreen("PVPPetHUDPanel") as PVPPetHUDScreen;

		if (character.isTeamBattlePlayer) {
			if (character.GetComponent<PVP_PetController>().isCharacterPlayer1) {
					// Player 1 copies the first eight equipped skill slots, so the equipped list
					// needs at least eight entries. All cooldown counters start at zero.
					characterSkillName = new string[8];
					characterSkillOriginalManaCooldown = new float[characterSkillName.Length];
					characterSkillTempManaCooldown = new float[characterSkillName.Length];
					characterSkillManaCost = new int[characterSkillName.Length];
					characterSkillDamageMultiplier = new float[characterSkillName.Length];
					characterSkillLastDamageMultiplier = new float[characterSkillName.Length];

					for (int i = 0; i < characterSkillName.Length; i++) {
						characterSkillName[i] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName;
						characterSkillOriginalManaCooldown[i] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
						characterSkillTempManaCooldown[i] = 0;
						characterSkillManaCost[i] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillMPCost;
						characterSkillDamageMultiplier[i] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillDamageMultiplier;
						characterSkillLastDamageMultiplier[i] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillLastHitDamageMultiplier;
					}
			}
			else {
					// After these assignments the name, original cooldown, mana cost and both
					// multiplier fields refer to PVPDataHandler's own arrays, so writing an
					// element here changes the handler's data. Only the temp cooldown array is
					// local and zeroed.
					characterSkillName = new string[PVPDataHandler.Instance.PlayerSkillName.Length];
					characterSkillOriginalManaCooldown = new float[PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown.Length];
					characterSkillTempManaCooldown = new float[PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown.Length];
					characterSkillManaCost = new int[PVPDataHandler.Instance.PlayerSkillManaCost.Length];
					characterSkillDamageMultiplier = new float[PVPDataHandler.Instance.PlayerSkillDamageMultiplier.Length];
					characterSkillLastDamageMultiplier = new float[PVPDataHandler.Instance.PlayerSkillLastDamageMultiplier.Length];
					characterSkillName = PVPDataHandler.Instance.PlayerSkillName;
					characterSkillOriginalManaCooldown = PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown;

					for (int i = 0; i < characterSkillTempManaCooldown.Length; i++) {
						characterSkillTempManaCooldown[i] = 0;
					}

					characterSkillManaCost = PVPDataHandler.Instance.PlayerSkillManaCost;
					characterSkillDamageMultiplier = PVPDataHandler.Instance.PlayerSkillDamageMultiplier;
					characterSkillLastDamageMultiplier = PVPDataHandler.Instance.PlayerSkillLastDamageMultiplier;
			}
		}

		// Second pass: stats come from the local player's data, the equipped pet list, or the
		// opponent data held by PVPDataHandler and PVPPetDataHandler.
		if (character.GetComponent<PVP_PetController>().isCharacterPlayer1) {
			if (character.isTeamBattlePlayer) {
					// MaxHp is truncated to an int for the HP fields.
					characterHp = (int)GameInformation.MaxHp;
					characterTempHp = characterHp;
					characterDef = GameInformation.Defense;
					characterLevel = GameInformation.PlayerLevel;
					characterAttackMin = GameInformation.AttackMin;
					characterAttackMax = GameInformation.AttackMax;
					characterDexterity = GameInformation.Dexterity;
					characterCriticalRateBonus = GameInformation.CriticalRateBonus;

					pvpPetHudScreen.Player1Level.text = characterLevel.ToString();

					// The portrait is changed only for the values 0 and 1; any other value leaves
					// the sprite as it was.
					if(GameInformation.CharacterPlayer == 0) {
						//Male player
						pvpPetHudScreen.Player1Image[0].sprite = pvpPetHudScreen.pvpLogo[0];
					}
					else if (GameInformation.CharacterPlayer == 1) {
						//Female player
						pvpPetHudScreen.Player1Image[0].sprite = pvpPetHudScreen.pvpLogo[1];
					}
			}
			else {
					// Player 1's pet takes every stat from the equipped pet at slot
					// characterIndex, and its current skill time starts full.
					characterHp = PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petMaxHP;
					characterTempHp = characterHp;
					characterDef = PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petDefense;
					characterPetSkillTime = PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petSkillTime;
					characterPetTempSkillTime = characterPetSkillTime;
					characterLevel = PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petLevel;
					characterAttackMin = PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petAttackMin;
					characterAttackMax = PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petAttackMax;

					pvpPetHudScreen.Player1PetLevel[characterIndex].text = CharacterLevel.ToString();

					// Maps the star enum to a pip count, defaulting to 1 for any grade not listed.
					int petGrade = 1;

					if(PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petGrade == PetItem.PetGrade.ONESTAR) {
						petGrade = 1;
					}
					else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petGrade == PetItem.PetGrade.TWOSTAR) {
						petGrade = 2;
					} else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petGrade == PetItem.PetGrade.THREESTAR) {
						petGrade = 3;
					} else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petGrade == PetItem.PetGrade.FOURSTAR) {
						petGrade = 4;
					} else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petGrade == PetItem.PetGrade.FIVESTAR) {
						petGrade = 5;
					} else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[characterIndex].PetItemData.petGrade == PetItem.PetGrade.SIXSTAR) {
						petGrade = 6;
					}

					// Turns on the first petGrade children of the grade widget; for example
					// THREESTAR lights children 0, 1 and 2. SIXSTAR needs the widget to have at
					// least six children.
					for(int i = 0; i < petGrade; i++) {
						pvpPetHudScreen.Player1PetGrade[characterIndex].transform.GetChild(i).gameObject.SetActive(true);
					}

					// The icon is looked up by characterName in the pet icon bundle at the current
					// bundle version.
					pvpPetHudScreen.Player1PetImage[characterIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, characterName);
			}

			// First draw: current and maximum values are still equal here, so both bars start at a
			// fill of 1.
			ChangeSkillBarPlayer1();
			ChangeHpBarPlayer1();
		}
		else {
			if (character.isTeamBattlePlayer) {
					characterHp = PVPDataHandler.Instance.OpponentPlayerMaxHp;
					characterTempHp = characterHp;
					characterDef = PVPDataHandler.Instance.OpponentPlayerDefense;
					characterLevel = PVPDataHandler.Instance.OpponentPlayerLevel;
					characterAttackMin = PVPDataHandler.Instance.OpponentPlayerAttackMin;
					characterAttackMax = PVPDataHandler.Instance.OpponentPlayerAttackMax;
					characterDexterity = PVPDataHandler.Instance.OpponentPlayerDexterity;
					characterCriticalRateBonus = PVPDataHandler.Instance.OpponentPlayerCriticalRateBonus;

					pvpPetHudScreen.Player2Level.text = characterLevel.ToString();

					if (PVPDataHandler.Instance.OpponentPlayerGender == 0) {
						//Male player
						pvpPetHudScreen.Player2Image[0].sprite = pvpPetHudScreen.pvpLogo[0];
					}
					else if (PVPDataHandler.Instance.OpponentPlayerGender == 1) {
						//Female player
						pvpPetHudScreen.Player2Image[0].sprite = pvpPetHudScreen.pvpLogo[1];
					}
			}
			else {
					// The opponent's pet reads PVPPetDataHandler's parallel arrays at
					// characterIndex.
					characterHp = PVPPetDataHandler.Instance.PetHp[characterIndex];
					characterTempHp = characterHp;
					characterDef = PVPPetDataHandler.Instance.PetDef[characterIndex];
					characterPetSkillTime = PVPPetDataHandler.Instance.PetSkillTime[characterIndex];
					characterPetTempSkillTime = characterPetSkillTime;
					characterLevel = PVPPetDataHandler.Instance.PetLevel[characterIndex];
					characterAttackMin = PVPPetDataHandler.Instance.PetAtkMin[characterIndex];
					characterAttackMax = PVPPetDataHandler.Instance.PetAtkMax[characterIndex];

					pvpPetHudScreen.Player2PetLevel[characterIndex].text = characterLevel.ToString();

					// Here the pip count is taken directly from the stored numeric grade, with no
					// enum mapping.
					for (int i = 0; i < PVPPetDataHandler.Instance.PetGrade[characterIndex]; i++) {
						pvpPetHudScreen.Player2PetGrade[characterIndex].transform.GetChild(i).gameObject.SetActive(true);
					}

					pvpPetHudScreen.Player2PetImage[characterIndex].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, characterName);
			}

			ChangeSkillBarPlayer2();
			ChangeHpBarPlayer2();
		}
	}

	/// <summary>
	/// Sends current over full skill time to the bar of the pet in this slot; for example, 2.5 of
	/// 10 seconds gives 0.25. Index 4 and any other value match no branch, so nothing is drawn for
	/// team-battle players.
	/// </summary>
	public void ChangeSkillBarPlayer1() {
		if (characterIndex == 0) {
			pvpPetHudScreen.Player1Pet1SkillForeground(characterPetTempSkillTime / characterPetSkillTime);
		}
		else if (characterIndex == 1) {
			pvpPetHudScreen.Player1Pet2SkillForeground(characterPetTempSkillTime / characterPetSkillTime);
		}
		else if (characterIndex == 2) {
			pvpPetHudScreen.Player1Pet3SkillForeground(characterPetTempSkillTime / characterPetSkillTime);
		}
		else if (characterIndex == 3) {
			pvpPetHudScreen.Player1Pet4SkillForeground(characterPetTempSkillTime / characterPetSkillTime);
		}
	}

	/// <summary>
	/// Same mapping as ChangeSkillBarPlayer1, but it targets the second side's pet bars.
	/// </summary>
	public void ChangeSkillBarPlayer2() {
		if (characterIndex == 0) {
			pvpPetHudScreen.Player2Pet1SkillForeground(characterPetTempSkillTime / characterPetSkillTime);
		}
		else if (characterIndex == 1) {
			pvpPetHudScreen.Player2Pet2SkillForeground(characterPetTempSkillTime / characterPetSkillTime);
		}
		else if (characterIndex == 2) {
			pvpPetHudScreen.Player2Pet3SkillForeground(characterPetTempSkillTime / characterPetSkillTime);
		}
		else if (characterIndex == 3) {
			pvpPetHudScreen.Player2Pet4SkillForeground(characterPetTempSkillTime / characterPetSkillTime);
		}
	}

	/// <summary>
	/// The float cast avoids integer division: 75 of 300 HP gives 0.25 instead of 0. Slots 0 to 3
	/// are pet bars and 4 is the player bar; any other index draws nothing.
	/// </summary>
	public void ChangeHpBarPlayer1() {
		if (characterIndex == 0) {
			pvpPetHudScreen.Player1Pet1HpForeground((float)characterTempHp / characterHp);
		}
		else if (characterIndex == 1) {
			pvpPetHudScreen.Player1Pet2HpForeground((float)characterTempHp / characterHp);
		}
		else if (characterIndex == 2) {
			pvpPetHudScreen.Player1Pet3HpForeground((float)characterTempHp / characterHp);
		}
		else if (characterIndex == 3) {
			pvpPetHudScreen.Player1Pet4HpForeground((float)characterTempHp / characterHp);
		} else if (characterIndex == 4) {
			pvpPetHudScreen.Player1HpForeground((float)characterTempHp / characterHp);
		}
	}

	/// <summary>
	/// Mirror of ChangeHpBarPlayer1 for the second side's bars.
	/// </summary>
	public void ChangeHpBarPlayer2() {
		if (characterIndex == 0) {
			pvpPetHudScreen.Player2Pet1HpForeground((float)characterTempHp / characterHp);
		}
		else if (characterIndex == 1) {
			pvpPetHudScreen.Player2Pet2HpForeground((float)characterTempHp / characterHp);
		}
		else if (characterIndex == 2) {
			pvpPetHudScreen.Player2Pet3HpForeground((float)characterTempHp / characterHp);
		}
		else if (characterIndex == 3) {
			pvpPetHudScreen.Player2Pet4HpForeground((float)characterTempHp / characterHp);
		} else if (characterIndex == 4) {
			pvpPetHudScreen.Player2HpForeground((float)characterTempHp / characterHp);
		}
	}

	/// <summary>
	/// Two kinds of hit are handled, and both need the collider to sit under hitter: "sword"
	/// colliders take the basic-attack path and "skill" colliders take the skill path. Any other
	/// tag is ignored.
	/// </summary>
	private void OnTriggerEnter(Collider col) {

		if (hitter != null && col.transform.IsChildOf(hitter.transform) && col.tag == "sword") {

			// A bullet that lands is told to destroy itself, passing along its own attack name.
			if (col.GetComponent<PVP_EnemyBullet>() != null) {
				StartCoroutine(col.GetComponent<PVP_EnemyBullet>().DestroyObject(col.GetComponent<PVP_EnemyBullet>().attackName, false));
			}

			// Unity's integer Random.Range excludes the upper bound, so this picks "Hit Effect 1"
			// or "Hit Effect 2". The animation is cleared and set non-looping before the name is
			// assigned, so the effect plays once.
			int randomEffect = Random.Range(1, 3);
			character.hitEffects.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = null;
			character.hitEffects.GetComponent<Spine.Unity.SkeletonAnimation>().loop = false;
			character.hitEffects.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "Hit Effect " + randomEffect;

			// Team-battle players get a voice clip chosen by gender, where 0 means male as in
			// Start. Pets get a sound named after their GameObject.
			if (character.isTeamBattlePlayer) {
				if (character.isCharacterPlayer1) {
					if (GameInformation.CharacterPlayer == 0) {
						HitSfx(true);
					} else {
						HitSfx(false);
					}
				} else {
					if(PVPDataHandler.Instance.OpponentPlayerGender == 0) {
						HitSfx(true);
					}
					else {
						HitSfx(false);
					}
				}
			}
			else {
				// Removes digits, hyphens and whitespace from the object's name, drops the last
				// seven characters and prefixes "hit". The stripped name must be at least seven
				// characters long, or Substring throws.
				string varName = System.Text.RegularExpressions.Regex.Replace(character.name, @"[\d-]", string.Empty);
				varName = System.Text.RegularExpressions.Regex.Replace(varName, @"\s+", "");
				SoundManager.Instance.PlaySFX("hit"+varName.Substring(0, varName.Length - 7), false);
			}

			CameraShake.cameraShake.OrigPos("PVPCameraShake");

			// Spawns the damage number at damageTextPosition and registers it, so older numbers
			// move out of its way.
			GameObject damageText = Instantiate(character.damageText, transform.position, Quaternion.identity);
			damageText.transform.position = character.damageTextPosition.transform.position;
			DamageCounterStack (damageText);

			int totalDamage = 0;
			// Base damage is rolled from the attacker's range. Integer Random.Range returns min up
			// to max minus one, and returns min when the two are equal.
			int tmpDmg = Random.Range(hitter.GetComponentInChildren<PVP_PetInfo>().CharacterAttackMin, hitter.GetComponentInChildren<PVP_PetInfo>().CharacterAttackMax);

			if(character.isTeamBattlePlayer) {
				// Criticals are considered only when the target is a team-battle player. A hit is
				// critical when the uniform roll in 0..1 is at or below the attacker's
				// PlayerCritRate, which is built from dexterity and crit bonus.
				float random = Random.Range(0f, 1f);

				if(random <= GameFormulas.Instance.PlayerCritRate(hitter.GetComponentInChildren<PVP_PetInfo>().CharacterDexterity, hitter.GetComponentInChildren<PVP_PetInfo>().CharacterCriticalRateBonus)) {
					totalDamage = GameFormulas.Instance.PlayerTotalDamage(tmpDmg, characterDef, hitter.GetComponentInChildren<PVP_PetInfo>().CharacterLevel, CharacterLevel, true);
				}
				else {
					totalDamage = GameFormulas.Instance.PlayerTotalDamage(tmpDmg, characterDef, hitter.GetComponentInChildren<PVP_PetInfo>().CharacterLevel, CharacterLevel, false);
				}
			}
			else {
				totalDamage = GameFormulas.Instance.PlayerTotalDamage(tmpDmg, characterDef, hitter.GetComponentInChildren<PVP_PetInfo>().CharacterLevel, CharacterLevel, false);
			}

			// HP can drop below zero here. The bar is redrawn before the state change below.
			characterTempHp -= totalDamage;

			damageText.GetComponent<EnemyShowText>().DamageCounter.text = "" + totalDamage;

			if (character.GetComponent<PVP_PetController>().isCharacterPlayer1) {
				ChangeHpBarPlayer1();
			}
			else {
				ChangeHpBarPlayer2();
			}

			// A sword hit interrupts only a fighter that is not attacking: its coroutines stop and
			// it enters Hit. A fighter that is mid-attack keeps attacking while still losing HP.
			if (characterTempHp > 0) {

				if (!character.isAttacking) {
					character.StopAllCoroutines();
					character.characterBehaviourEvent = PVP_PetController.CharacterBehaviourEvent.Hit;
				}
			}
			else {
				// The first lethal hit disables the capsule collider so no further triggers
				// arrive, stops coroutines, clears the behaviour and starts dying. DyingAction
				// gets false for the player 1 side and true for the other side.
				if (!wasDead) {
					wasDead = true;
					transform.GetComponent<CapsuleCollider>().enabled = false;

					character.StopAllCoroutines();
					character.characterBehaviourEvent = PVP_PetController.CharacterBehaviourEvent.Clear;

					if (character.GetComponent<PVP_PetController>().isCharacterPlayer1) {
						character.DyingAction(false);
					}
					else {
						character.DyingAction(true);
					}
				}
			}
		}
		else if (hitter != null && col.transform.IsChildOf(hitter.transform) && col.tag == "skill") {

			// A skill hit cancels the target's own skill effect and attack flag, so unlike a sword
			// hit it always interrupts into Hit.
			if(character.tempSkillEffect != null) {
				Destroy(character.tempSkillEffect);
			}

			character.isAttacking = false;

			int randomEffect = Random.Range(1, 3);
			character.hitEffects.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = null;
			character.hitEffects.GetComponent<Spine.Unity.SkeletonAnimation>().loop = false;
			character.hitEffects.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "Hit Effect " + randomEffect;

			if (character.isTeamBattlePlayer) {
				if (character.isCharacterPlayer1) {
					if(GameInformation.CharacterPlayer == 0) {
						HitSfx(true);
					}
					else {
						HitSfx(false);
					}
				}
				else {
					if (PVPDataHandler.Instance.OpponentPlayerGender == 0) {
						HitSfx(true);
					}
					else {
						HitSfx(false);
					}
				}
			}
			else {
				string varName = System.Text.RegularExpressions.Regex.Replace(character.name, @"[\d-]", string.Empty);
				varName = System.Text.RegularExpressions.Regex.Replace(varName, @"\s+", "");
				SoundManager.Instance.PlaySFX("hit"+varName.Substring(0, varName.Length - 7), false);
			}

			CameraShake.cameraShake.OrigPos("PVPCameraShake");

			GameObject damageText = Instantiate(character.damageText, transform.position, Quaternion.identity);
			damageText.transform.position = character.damageTextPosition.transform.position;
			DamageCounterStack (damageText);


			int tmpDmg = Random.Range(hitter.GetComponentInChildren<PVP_PetInfo>().CharacterAttackMin, hitter.GetComponentInChildren<PVP_PetInfo>().CharacterAttackMax);

			// Skill damage uses TotalMonsterDamage with no crit roll, whatever kind of fighter is
			// hit.
			int totalDamage = GameFormulas.Instance.TotalMonsterDamage(tmpDmg, characterDef, hitter.GetComponentInChildren<PVP_PetInfo>().CharacterLevel, CharacterLevel);
			characterTempHp -= totalDamage;

			damageText.GetComponent<EnemyShowText>().DamageCounter.text = "" + totalDamage;

			if (character.GetComponent<PVP_PetController>().isCharacterPlayer1) {
				ChangeHpBarPlayer1();
			}
			else {
				ChangeHpBarPlayer2();
			}

			if (characterTempHp > 0) {
				character.StopAllCoroutines();
				character.characterBehaviourEvent = PVP_PetController.CharacterBehaviourEvent.Hit;
			}
			else {
				if (!wasDead) {
					wasDead = true;
					transform.GetComponent<CapsuleCollider>().enabled = false;

					character.StopAllCoroutines();
					character.characterBehaviourEvent = PVP_PetController.CharacterBehaviourEvent.Clear;

					if (character.GetComponent<PVP_PetController>().isCharacterPlayer1) {
						character.DyingAction(false);
					}
					else {
						character.DyingAction(true);
					}
				}
			}
		}
	}

	public void DamageCounterStack(GameObject obj) {
		//Check to see if any game objects are null
		for(int i = damageCounterList.Count - 1; i >= 0; i--) {
			if(damageCounterList[i] == null) {
				damageCounterList.RemoveAt(i);
			}
		}

		//Change the position coordinates
		if (damageCounterList.Count > 0) {
			// Only the newest counter is checked. If it sits less than 0.05 above the new one,
			// every counter moves up 0.1 and gets z 0. For example, newest at y 1.00 and new at
			// 1.00: 1.00 < 1.05, so all of them shift and the newest ends at 1.10. If the newest
			// is already at 1.10, nothing shifts.
			if (damageCounterList[damageCounterList.Count - 1].transform.localPosition.y < obj.transform.localPosition.y + 0.05f) {
				for (int i = 0; i < damageCounterList.Count; i++) {
					Vector3 tempCoords = damageCounterList[i].transform.localPosition;
					tempCoords.y += 0.1f;
					tempCoords.z = 0;
					damageCounterList[i].transform.localPosition = tempCoords;
				}
			}
		}

		// Appended last, so the next call compares against this counter.
		damageCounterList.Add(obj);
	}

	/// <summary>
	/// Picks one of three hit clips for the chosen voice, since integer Random.Range(0, 3) yields
	/// 0, 1 or 2.
	/// </summary>
	private void HitSfx(bool maleVoice) {
		int ran = Random.Range(0, 3);

		if (maleVoice) {
			if (ran == 0) {
				SoundManager.Instance.PlaySFX("MaleS_Hit01", false);
			}
			else if (ran == 1) {
				SoundManager.Instance.PlaySFX("MaleS_Hit02", false);
			}
			else if (ran == 2) {
				SoundManager.Instance.PlaySFX("MaleS_Hit03", false);
			}
		}
		else {
			if (ran == 0) {
				SoundManager.Instance.PlaySFX("FemaleS_Hit01", false);
			}
			else if (ran == 1) {
				SoundManager.Instance.PlaySFX("FemaleS_Hit02", false);
			}
			else if (ran == 2) {
				SoundManager.Instance.PlaySFX("FemaleS_Hit03", false);
			}
			else if (ran == 3) {
				SoundManager.Instance.PlaySFX("FemaleS_Hit04", false);
			}
		}
	}
	
}
