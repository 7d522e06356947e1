/*
 * Runs the guild battle's combat controls: the attack button, four skill slots and two potion
 * slots, and keeps their cooldown displays in step with the shared skill data. Click handlers
 * check shared game flags first. DoSkill then spends mana, starts the player's Spine skill
 * animation and effect object, and starts coroutines whose timed waits later restore the attack
 * flags and return the player to idle. Cooldowns are tracked twice: as each equipped skill's
 * skillCountdownTimer, and per on-screen slot in skillSlotTimer/skillOrigSlotTimer, and Update
 * drains both. With more than four skills equipped, list entries i and i+4 act as primary and
 * backup on one slot, and DoSkill and Update swap the slot icon between them. Start must run
 * first, since it builds the skill-name table, fills the potion slots, counts equipped skills and
 * zeroes every countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class GuildControlScreen : MonoBehaviour
{
	/// <summary>
	/// One Animation per on-screen slot, indexed 0 to 3. Its Image sprite name is read as the
	/// slot's current skill name, and its Button is turned off while the icon is being swapped.
	/// </summary>
	[Header("Skill")]
	[SerializeField]
	private Animation[] skillAnim;

	[SerializeField]
	private GameObject dimSkillCanvas;

	[SerializeField]
	private Animation skillSlideAnim;

	/// <summary>
	/// Fill images and texts indexed by slot 0 to 3, in step with skillSlotTimer. Update shows them
	/// while a slot is cooling down and hides them once the slot timer drops below zero.
	/// </summary>
	[SerializeField]
	private Image[] skillCooldown;

	[SerializeField]
	private Text[] skillCooldownText;

	/// <summary>
	/// Indexed by position in the equipped skill list, not by slot. DoSkill and Update use list
	/// indices here (up to i + 4 when backups exist), so this array needs an entry for every list
	/// position.
	/// </summary>
	[SerializeField]
	private GameObject[] SkillCoolReset;

	[Header("Potion")]
	[SerializeField]
	private Image potionImage1;

	[SerializeField]
	private Image potionCooldown1;

	[SerializeField]
	private Text potion1Value;

	[SerializeField]
	private Image potionImage2;

	[SerializeField]
	private Image potionCooldown2;

	[SerializeField]
	private Text potion2Value;

	/// <summary>
	/// Set by DoSkill and cleared by skillTimer or by OnAttackClick. While true, a new skill can
	/// start only once isSkillCanAttack is true again.
	/// </summary>
	private bool isUseSkill;

	private bool isUseSpecialCombo;

	private bool isDying;

	/// <summary>
	/// Remaining cooldown seconds per on-screen slot, four entries for the four slot handlers. 0
	/// means idle. Update uses -1 to mean "hide the overlay next frame".
	/// </summary>
	private float[] skillSlotTimer = new float[4];

	/// <summary>
	/// Full cooldown per slot, used as the divisor for the fill ratio: with 10 here and 4 left in
	/// skillSlotTimer, the overlay fill is 0.4.
	/// </summary>
	private float[] skillOrigSlotTimer = new float[4];

	private float skillMultiplierUsed;

	/// <summary>
	/// Counted once in Start from entries whose status is EQUIPPED. A value above four turns on the
	/// primary/backup slot swapping in DoSkill.
	/// </summary>
	private int totalSkillEquipped;

	private string skillNameUsed;

	/// <summary>
	/// The most recent skill effect object. skillTimer unparents it so it stays in place while the
	/// player moves, and Update rotates it during the Sword Impact window.
	/// </summary>
	private GameObject skillEffectsSpawned;

	private GameObject swordCannon;

	/// <summary>
	/// Set when a normal attack starts through OnAttackClick. While true, it blocks further clicks
	/// there and keeps skillTimer from putting the player back to idle.
	/// </summary>
	private bool isUseCombo;

	private bool isCanAttack;

	private bool isCanNormalAttackDuringSkill;

	private bool isCanAttackSpecialCombo;

	private bool isReadyToLand;

	private bool isSkillCanAttack;

	private bool isAerialAttack;

	private bool isChargeUse;

	private bool isChargeGoingRight;

	private bool isShockwaveUse;

	/// <summary>
	/// True only during the window that SwordImpactDelay opens, from 0.2667 s to 0.9667 s after the
	/// cast. Update slides the player forward during it.
	/// </summary>
	public bool isReadySwordImpact;

	private bool isReadySpecialCombo;

	public float swordImpactLessDistance;

	public float tempSpeed;

	[SerializeField]
	private Button autoRepeat;

	/// <summary>
	/// The last attack sound name played, kept so SetPlayerAttackSFX can stop it before the next
	/// hit.
	/// </summary>
	private string audioName;

	[SerializeField]
	private float tempTimeScale;

	public float tempTimer;

	public float tempSpeed1;

	public float tempSpeed2;

	public float gravity;

	/// <summary>
	/// Start places these two rows at strSkillName[0] and [1], so the table is indexed by
	/// GameInformation.CharacterPlayer, and DoSkill picks one of the two names at random.
	/// </summary>
	private string[] strMaleSkillName = new string[2] { "Bash", "Sword Impact" };

	private string[] strFemaleSkillName = new string[2] { "Bash", "Raging Force" };

	private string[][] strSkillName = new string[2][];

	public Animation[] SkillAnim
	{
		get
		{
			return skillAnim;
		}
		set
		{
			skillAnim = value;
		}
	}

	public Animation SkillSlideAnim
	{
		get
		{
			return skillSlideAnim;
		}
		set
		{
			skillSlideAnim = value;
		}
	}

	public Image PotionImage1
	{
		get
		{
			return potionImage1;
		}
		set
		{
			potionImage1 = value;
		}
	}

	public Image PotionCooldown1
	{
		get
		{
			return potionCooldown1;
		}
		set
		{
			potionCooldown1 = value;
		}
	}

	public Text Potion1Value
	{
		get
		{
			return potion1Value;
		}
		set
		{
			potion1Value = value;
		}
	}

	public Image PotionImage2
	{
		get
		{
			return potionImage2;
		}
		set
		{
			potionImage2 = value;
		}
	}

	public Image PotionCooldown2
	{
		get
		{
			return potionCooldown2;
		}
		set
		{
			potionCooldown2 = value;
		}
	}

	public Text Potion2Value
	{
		get
		{
			return potion2Value;
		}
		set
		{
			potion2Value = value;
		}
	}

	public bool IsUseSkill
	{
		get
		{
			return isUseSkill;
		}
		set
		{
			isUseSkill = value;
		}
	}

	public bool IsUseSpecialCombo
	{
		get
		{
			return isUseSpecialCombo;
		}
		set
		{
			isUseSpecialCombo = value;
		}
	}

	public bool IsDying
	{
		get
		{
			return isDying;
		}
		set
		{
			isDying = value;
		}
	}

	/// <summary>
	/// The getter hands back the array itself, so any writes a caller makes go straight into the
	/// values Update counts down.
	/// </summary>
	public float[] SkillSlotTimer
	{
		get
		{
			return skillSlotTimer;
		}
		set
		{
			skillSlotTimer = value;
		}
	}

	public float[] SkillOrigSlotTimer
	{
		get
		{
			return skillOrigSlotTimer;
		}
		set
		{
			skillOrigSlotTimer = value;
		}
	}

	public float SkillMultiplierUsed
	{
		get
		{
			return skillMultiplierUsed;
		}
		set
		{
			skillMultiplierUsed = value;
		}
	}

	public string SkillNameUsed
	{
		get
		{
			return skillNameUsed;
		}
		set
		{
			skillNameUsed = value;
		}
	}

	public GameObject SkillEffectsSpawned
	{
		get
		{
			return skillEffectsSpawned;
		}
		set
		{
			skillEffectsSpawned = value;
		}
	}

	public bool IsUseCombo
	{
		get
		{
			return isUseCombo;
		}
		set
		{
			isUseCombo = value;
		}
	}

	public bool IsCanAttack
	{
		get
		{
			return isCanAttack;
		}
		set
		{
			isCanAttack = value;
		}
	}

	public bool IsCanNormalAttackDuringSkill
	{
		get
		{
			return isCanNormalAttackDuringSkill;
		}
		set
		{
			isCanNormalAttackDuringSkill = value;
		}
	}

	public bool IsCanAttackSpecialCombo
	{
		get
		{
			return isCanAttackSpecialCombo;
		}
		set
		{
			isCanAttackSpecialCombo = value;
		}
	}

	public bool IsReadyToLand
	{
		get
		{
			return isReadyToLand;
		}
		set
		{
			isReadyToLand = value;
		}
	}

	public bool IsSkillCanAttack
	{
		get
		{
			return isSkillCanAttack;
		}
		set
		{
			isSkillCanAttack = value;
		}
	}

	public bool IsAerialAttack
	{
		get
		{
			return isAerialAttack;
		}
		set
		{
			isAerialAttack = value;
		}
	}

	public bool IsChargeUse
	{
		get
		{
			return isChargeUse;
		}
		set
		{
			isChargeUse = value;
		}
	}

	public bool IsChargeGoingRight
	{
		get
		{
			return isChargeGoingRight;
		}
		set
		{
			isChargeGoingRight = value;
		}
	}

	public bool IsShockwaveUse
	{
		get
		{
			return isShockwaveUse;
		}
		set
		{
			isShockwaveUse = value;
		}
	}

	private void Start()
	{
		// FindObjectsOfType returns only active objects, so texts that are inactive at Start are
		// not localized or refonted.
		Text[] sceneTexts = UnityEngine.Object.FindObjectsOfType<Text>();
		strSkillName[0] = strMaleSkillName;
		strSkillName[1] = strFemaleSkillName;
		// Each text is localized, and every one gets the same bundle font, whichever branch it
		// takes.
		foreach (Text text in sceneTexts)
		{
			// Colons are stripped before the lookup and one is put back at the end: "Attack:"
			// becomes Localize("Attack") + ":". A text like "A:B" becomes Localize("AB") + ":".
			if (text.text.Contains(":"))
			{
				text.text = text.text.Replace(":", string.Empty);
				text.text = Localization.Localize(text.text);
				text.text = text.text + ":";
				text.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://assets.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
				text.fontStyle = FontStyle.Normal;
			}
			else
			{
				text.text = Localization.Localize(text.text);
				text.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://assets.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
				text.fontStyle = FontStyle.Normal;
			}
		}
		// The player starts able to attack and land, so the first attack click goes through
		// without waiting on any skill.
		isCanAttack = true;
		IsReadyToLand = true;
		// A slot with an empty item name keeps its default look. OnPotionSlot1Click/2Click
		// auto-equip one later.
		if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName))
		{
			SetHPPotionSlot();
		}
		if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName))
		{
			SetMPPotionSlot();
		}
		// Only EQUIPPED entries count. A list of eight with six equipped gives 6, which turns on
		// slot swapping in DoSkill.
		for (int j = 0; j < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; j++)
		{
			if (SkillsDataHandler.Instance.EquippedSkillsSlotList[j].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
			{
				totalSkillEquipped++;
			}
		}
		// Auto repeat needs stamina for two runs: with 5 required and 9 held, 9 < 10 and the
		// button is turned off.
		if (GameInformation.PlayerStamina < GameInformation.PlayerRequiredStamina * 2)
		{
			autoRepeat.interactable = false;
		}
		// Countdowns are set to exactly 0, not below it. Update plays the cool-reset animation
		// only for values under zero, so nothing plays at scene start.
		for (int k = 0; k < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; k++)
		{
			SkillsDataHandler.Instance.EquippedSkillsSlotList[k].SkillItemData.skillCountdownTimer = 0f;
		}
	}

	private void SetMPPotionSlot()
	{
		// The icon sprite is looked up by the equipped item's name, tinted white and shown. The
		// text shows the item count as it is when this runs.
		potionImage2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
		potionImage2.color = Color.white;
		potionImage2.gameObject.SetActive(true);
		potion2Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
	}

	private void SetHPPotionSlot()
	{
		// Same as SetMPPotionSlot, but for potion slot one.
		potionImage1.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
		potionImage1.color = Color.white;
		potionImage1.gameObject.SetActive(true);
		potion1Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
	}

	/// <summary>
	/// The caller turns the slot's Button off first. The sprite changes only after clip "Skill1"
	/// ends, and the button comes back on only after "Skill2" ends, so the slot can't be clicked
	/// mid-swap. The new sprite is loaded by skill name, which lets the slot click handlers read
	/// that name back from the sprite.
	/// </summary>
	private IEnumerator ChangeSkillImage(Animation anim, int slotIndex, int EquippedIndex)
	{
		anim.Play("Skill1");
		yield return new WaitForSeconds(anim["Skill1"].length);
		skillAnim[slotIndex].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, SkillsDataHandler.Instance.EquippedSkillsSlotList[EquippedIndex].SkillItemData.skillName);
		anim.Play("Skill2");
		yield return new WaitForSeconds(anim["Skill2"].length);
		skillAnim[slotIndex].GetComponent<Button>().enabled = true;
	}

	public void OnAttackClick()
	{
		// Any child under the pet cut-scene canvas means a cut scene is showing, and attacks are
		// ignored until it clears.
		if (GuildGenerator.guildGenerator.petCutSceneCanvas.transform.childCount > 0)
		{
			return;
		}
		if (GameInformation.InabilityToAct)
		{
			return;
		}
		// A normal attack needs the entrance to have finished, no skill running (or one that
		// allows normal attacks), no hit reaction, no death, no attack already in progress and
		// auto play off.
		if (GuildGenerator.guildGenerator.entranceComplete && (!isUseSkill || isCanNormalAttackDuringSkill) && PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit && !isDying && !isUseCombo && !GameInformation.isAutoPlay)
		{
			isUseCombo = true;
			// Attacking during a skill that allows it cancels the skill state, so skillTimer will
			// no longer return the player to idle on its own.
			if (isUseSkill)
			{
				isUseSkill = false;
				PlayerControlWars.playerController.isHit3 = false;
				isChargeUse = false;
			}
			// isCanAttack gates only the ground attack itself. isUseCombo was already set above,
			// so a blocked attack still counts as in progress.
			if (isCanAttack)
			{
				PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Attack;
				PlayerControlWars.playerController.isPressJump = false;
				PlayerControlWars.playerController.AttackPressGround();
			}
		}
	}

	/// <summary>
	/// Plays one step of the four-hit ground combo. The sound uses the count before it advances,
	/// then the count moves on and the matching SetAttack runs. It yields once only so it can be
	/// started as a coroutine.
	/// </summary>
	public IEnumerator BaseAttackAnim()
	{
		SetPlayerAttackSFX(PlayerControlWars.playerController.groundAttackCount);
		switch (PlayerControlWars.playerController.groundAttackCount)
		{
		case 1:
			PlayerControlWars.playerController.playerAttackCombo = PhotonControl.PlayerAttackCombo.FirstAttack;
			break;
		case 2:
			PlayerControlWars.playerController.playerAttackCombo = PhotonControl.PlayerAttackCombo.SecondAttack;
			break;
		case 3:
			PlayerControlWars.playerController.playerAttackCombo = PhotonControl.PlayerAttackCombo.ThirdAttack;
			break;
		case 4:
			PlayerControlWars.playerController.playerAttackCombo = PhotonControl.PlayerAttackCombo.FourthdAttack;
			break;
		}
		// The count cycles 1, 2, 3, 4, 1. A count outside 1 to 4 leaves playerAttackCombo
		// unchanged but is still incremented.
		PlayerControlWars.playerController.groundAttackCount = ((PlayerControlWars.playerController.groundAttackCount != 4) ? (++PlayerControlWars.playerController.groundAttackCount) : 1);
		// The steps differ in their first SetAttack argument (0.6, 0.7, 0.8, 1.05) and in the
		// animation name: steps 1 and 2 share "BasicCombo12", and steps 3 and 4 share
		// "BasicCombo34".
		switch (PlayerControlWars.playerController.playerAttackCombo)
		{
		case PhotonControl.PlayerAttackCombo.FirstAttack:
			PlayerControlWars.playerController.SetAttack(0.6f, 1.5f, "BasicCombo12", "[Attack] Basic Combo 1");
			break;
		case PhotonControl.PlayerAttackCombo.SecondAttack:
			PlayerControlWars.playerController.SetAttack(0.7f, 1.5f, "BasicCombo12", "[Attack] Basic Combo 2");
			break;
		case PhotonControl.PlayerAttackCombo.ThirdAttack:
			PlayerControlWars.playerController.SetAttack(0.8f, 1.5f, "BasicCombo34", "[Attack] Basic Combo 3");
			break;
		case PhotonControl.PlayerAttackCombo.FourthdAttack:
			PlayerControlWars.playerController.SetAttack(1.05f, 1.5f, "BasicCombo34", "[Attack] Basic Combo 4");
			break;
		}
		yield return null;
	}

	/// <summary>
	/// Hits 1 and 2 share one sound, since 2 is mapped to 1. For character 0 on hit 3 the name is
	/// "0_Attack3".
	/// </summary>
	private void SetPlayerAttackSFX(int nGroundAttackCount, string strName = "")
	{
		if (nGroundAttackCount == 2)
		{
			nGroundAttackCount = 1;
		}
		// Any hit but the fourth stops the previous attack sound first. The fourth hit's sound
		// plays over whatever is still sounding.
		if (nGroundAttackCount != 4)
		{
			SoundManager.Instance.StopSFX(audioName);
		}
		SoundManager.Instance.PlaySFX(GameInformation.CharacterPlayer.ToString() + "_Attack" + nGroundAttackCount + strName);
		audioName = GameInformation.CharacterPlayer.ToString() + "_Attack" + nGroundAttackCount + strName;
	}

	/// <summary>
	/// Called without isPassed, it restarts itself as a new coroutine of this component and ends at
	/// once, so the timed wait always runs here. After time seconds it clears
	/// isCanAttackSpecialCombo.
	/// </summary>
	public IEnumerator SpecialCombo(float time, bool isPassed = false)
	{
		if (!isPassed)
		{
			StartCoroutine(SpecialCombo(time, isPassed: true));
			yield break;
		}
		yield return new WaitForSeconds(time);
		isCanAttackSpecialCombo = false;
	}

	/// <summary>
	/// The four slot handlers differ only in the index. Each passes the slot sprite's name as the
	/// skill name, so DoSkill finds a skill only when the sprite is named exactly after it.
	/// </summary>
	public void OnSkillSlot1Click()
	{
		if (GameInformation.InabilityToAct)
		{
			return;
		}
		// A skill starts only if the player isn't in a hit reaction or dying, any running skill
		// has reached its attack window, and this slot's cooldown is at zero or below.
		if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit && !isDying && (!isUseSkill || isSkillCanAttack) && skillSlotTimer[0] <= 0f)
		{
			DoSkill(skillAnim[0].GetComponent<Image>().sprite.name, 0);
		}
	}

	public void OnSkillSlot2Click()
	{
		if (GameInformation.InabilityToAct)
		{
			return;
		}
		if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit && !isDying && (!isUseSkill || isSkillCanAttack) && skillSlotTimer[1] <= 0f)
		{
			DoSkill(skillAnim[1].GetComponent<Image>().sprite.name, 1);
		}
	}

	public void OnSkillSlot3Click()
	{
		if (GameInformation.InabilityToAct)
		{
			return;
		}
		if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit && !isDying && (!isUseSkill || isSkillCanAttack) && skillSlotTimer[2] <= 0f)
		{
			DoSkill(skillAnim[2].GetComponent<Image>().sprite.name, 2);
		}
	}

	public void OnSkillSlot4Click()
	{
		if (GameInformation.InabilityToAct)
		{
			return;
		}
		if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit && !isDying && (!isUseSkill || isSkillCanAttack) && skillSlotTimer[3] <= 0f)
		{
			DoSkill(skillAnim[3].GetComponent<Image>().sprite.name, 3);
		}
	}

	/// <summary>
	/// Known potion names heal fixed amounts (250, 100 or 50), and the artisan potion heals 20% of
	/// max HP: with MaxHp 1000, that is 200. Any other non-empty name does nothing.
	/// </summary>
	public void OnPotionSlot1Click()
	{
		if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Large HP Potion")
		{
			GuildGenerator.guildGenerator.HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne, 250f, isOnClick: true);
		}
		else if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Medium HP Potion")
		{
			GuildGenerator.guildGenerator.HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne, 100f, isOnClick: true);
		}
		else if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Small HP Potion")
		{
			GuildGenerator.guildGenerator.HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne, 50f, isOnClick: true);
		}
		else if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Artisans Potion(HP)")
		{
			GuildGenerator.guildGenerator.HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne, GameInformation.MaxHp * 0.2f, isOnClick: true);
		}
		else if (string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName))
		{
			// An empty slot is filled from the inventory instead of being used on this click.
			SetHPPotion();
		}
	}

	/// <summary>
	/// Same as slot one for MP: fixed amounts per named potion, or 20% of MaxMp for the artisan
	/// potion. An empty slot auto-equips from the inventory.
	/// </summary>
	public void OnPotionSlot2Click()
	{
		if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Large MP Potion")
		{
			GuildGenerator.guildGenerator.MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 120f, isOnClick: true);
		}
		else if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Medium MP Potion")
		{
			GuildGenerator.guildGenerator.MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 55f, isOnClick: true);
		}
		else if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Small MP Potion")
		{
			GuildGenerator.guildGenerator.MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 55f, isOnClick: true);
		}
		else if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Artisans Potion(MP)")
		{
			GuildGenerator.guildGenerator.MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo, GameInformation.MaxMp * 0.2f, isOnClick: true);
		}
		else if (string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName))
		{
			SetMPPotion();
		}
	}

	/// <summary>
	/// Starts a skill by name from the slot at index. The first equipped-list entry with that name
	/// supplies the MP cost, damage multiplier and cooldown. The skill is blocked if a pet cut
	/// scene is showing or mana is short. Otherwise it sets the skill flags, starts the animation,
	/// effect, timers and sounds, and finally sets the cooldowns for both the list entry and the
	/// slot.
	/// </summary>
	public void DoSkill(string skillName, int index)
	{
		if (GuildGenerator.guildGenerator.petCutSceneCanvas.transform.childCount > 0)
		{
			return;
		}
		// Only the first entry whose name matches is used, since both outcomes below end with
		// break. A name that matches no entry does nothing.
		for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
		{
			if (skillName == SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName)
			{
				int currentSkillMPCost = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillMPCost;
				// With 30 MP and a cost of 40, the player gets a notice that hides after 5 seconds
				// and a "NoMana" shake, unless that shake is already playing. No mana is spent.
				if (GameInformation.CurMp < currentSkillMPCost)
				{
					TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("Not enough Mana."));
					TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
					TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
					if (!CameraShake.cameraShake.cameraShakeAnim.IsPlaying("NoMana"))
					{
						StartCoroutine(CameraSkillShakeTimer("NoMana"));
					}
					break;
				}
				// isSkillCanAttack goes false so neither another skill nor a normal attack can cut
				// in until skillTimer reopens the window.
				GuildGenerator.guildGenerator.isDoSkillorNot = true;
				isSkillCanAttack = false;
				isUseSkill = true;
				// The cost is taken before any effect starts. With 100 MP and a cost of 40, 60 is
				// left, and the HUD and MP slider are refreshed right away.
				GameInformation.CurMp -= currentSkillMPCost;
				GuildHUDScreen guildHUDScreen = UIScreenManager.Instance.GetActiveScreen("GuildHUDPanel") as GuildHUDScreen;
				guildHUDScreen.PlayerUpdate();
				GuildGenerator.guildGenerator.MpSliderChange();
				PlayerControlWars.playerController.isPressJump = false;
				PlayerControlWars.playerController.FindAllEnemySeenInCameraForSkill();
				// Destroyed pets compare equal to null in Unity, so this drops them, along with
				// entries named "null", before the skill runs.
				GuildGenerator.guildGenerator.petForestEquipped.RemoveAll((GameObject x) => x == null || x.name == "null");
				skillNameUsed = skillName;
				GuildGenerator.guildGenerator.currentSkill = skillNameUsed;
				skillMultiplierUsed = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillDamageMultiplier;
				// The animation name is set to "empty" and the time scale to 1 before track 0 gets
				// the non-looping "[Skill] name" clip.
				PlayerControlWars.playerController.player.AnimationName = "empty";
				PlayerControlWars.playerController.player.state.TimeScale = 1f;
				PlayerControlWars.playerController.player.state.SetAnimation(0, "[Skill] " + skillName, loop: false);
				if (PhotonNetwork.connected)
				{
					// Other clients get the same skill animation name, the character type plus
					// skill name, the character index and this player's view ID.
					PlayerControlWars.playerController.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Skill] " + skillName, 1f, PlayerControlWars.playerController.CharacterType + skillName, GameInformation.CharacterPlayer, PlayerControlWars.playerController.transform.parent.GetComponent<PhotonView>().viewID);
				}
				instantiateSkillEffect(skillName, PlayerControlWars.playerController.controller.isGrounded, PlayerControlWars.playerController.transform.parent.gameObject);
				// Normal attacks stay blocked during the skill until the matching skillTimer case
				// sets this back to true.
				isCanNormalAttackDuringSkill = false;
				// Each case starts its own skillTimer with a tail delay as the second argument. A
				// name with no case here starts no skillTimer, so the flags set above stay as they
				// are.
				switch (skillName)
				{
				case "Bash":
					StartCoroutine(CameraSkillShakeTimer("Bash"));
					StartCoroutine(skillTimer(0f, 0.2f, skillName));
					// Random.Range with int bounds excludes the upper bound, so this picks index 0
					// or 1. Character 0 then plays "0_Bash" or "0_Sword Impact".
					SetSFX(strSkillName[GameInformation.CharacterPlayer][UnityEngine.Random.Range(0, 2)]);
					break;
				case "Charge":
					// A grounded Charge adds a 1.134 s tail before going idle, and an airborne one
					// adds none.
					if (PlayerControlWars.playerController.controller.isGrounded)
					{
						StartCoroutine(skillTimer(0f, 1.134f, skillName));
					}
					else
					{
						StartCoroutine(skillTimer(0f, 0f, skillName));
					}
					SetSFX(strSkillName[GameInformation.CharacterPlayer][UnityEngine.Random.Range(0, 2)]);
					break;
				case "Blade Rain":
					StartCoroutine(CameraSkillShakeTimer("EnergyBurst"));
					StartCoroutine(skillTimer(0f, 0.6146f, skillName));
					SetSFX(skillName);
					break;
				case "Fatal Slash":
					StartCoroutine(SkillSlideAnimation(skillName));
					StartCoroutine(CameraSkillShakeTimer("FatalSlash"));
					StartCoroutine(skillTimer(0f, 0.467f, skillName));
					SetSFX(skillName);
					break;
				case "Madness":
					StartCoroutine(SkillSlideAnimation(skillName));
					StartCoroutine(CameraSkillShakeTimer("Madness"));
					StartCoroutine(skillTimer(0f, 0.387f, skillName));
					SetSFX(skillName);
					break;
				case "Raging Force":
					StartCoroutine(CameraSkillShakeTimer("RagingForce"));
					StartCoroutine(skillTimer(0f, 0.567f, skillName));
					SetSFX(skillName);
					break;
				case "Tornado Slash":
					StartCoroutine(CameraSkillShakeTimer("Shockwave"));
					StartCoroutine(skillTimer(0f, 0.567f, skillName));
					if (GameInformation.CharacterPlayer == 0)
					{
						SetSFX(skillName);
					}
					else
					{
						SetSFX(skillName);
					}
					break;
				case "Sword Cannon":
					if (PlayerControlWars.playerController.controller.isGrounded)
					{
						StartCoroutine(CameraSkillShakeTimer("SwordCannon"));
						StartCoroutine(skillTimer(0f, 0.2993f, skillName));
					}
					else
					{
						StartCoroutine(skillTimer(0f, 0f, skillName));
					}
					SetSFX(skillName);
					break;
				case "Sword Impact":
					StartCoroutine(CameraSkillShakeTimer("SwordImpact"));
					StartCoroutine(skillTimer(0f, 0.413f, skillName));
					// SwordImpactDelay opens the short window in which Update pushes the player
					// forward.
					StartCoroutine(SwordImpactDelay());
					if (GameInformation.CharacterPlayer == 1)
					{
						// Character 1 plays "1_Bash" or "1_Raging Force" at random. Other
						// characters play their own "_Sword Impact" sound.
						SetSFX(strSkillName[GameInformation.CharacterPlayer][UnityEngine.Random.Range(0, 2)]);
					}
					else
					{
						SetSFX(skillName);
					}
					break;
				case "Unlimited Blades":
					StartCoroutine(SkillSlideAnimation(skillName));
					StartCoroutine(CameraSkillShakeTimer("UnlimitedBlades"));
					StartCoroutine(skillTimer(0f, 0.367f, skillName));
					SetSFX(skillName);
					break;
				}
				StartCoroutine(SetTimeScaleBounceAnimation(skillName));
				// This plays the sound under the bare skill name, on top of any character-prefixed
				// sound played in the switch.
				SoundManager.Instance.PlaySFX(skillName);
				// With slot indices 0 to 3 from the click handlers, the second test holds whenever
				// more than four skills are equipped. Entries i and i+4 are then a primary/backup
				// pair on one slot.
				if (totalSkillEquipped > 4 && index < totalSkillEquipped)
				{
					// i > 3 means a backup skill was used. swapsToPrimary becomes 1 only if its primary (i-4)
					// is equipped, and then the slot switches back to it and shows that primary's
					// remaining cooldown.
					if (i > 3)
					{
						// The skill used here is a backup. Its own countdown always starts. If its
						// primary is equipped, the slot swaps back to the primary and shows the
						// primary's remaining time; otherwise it shows this skill's fresh
						// cooldown.
						int swapsToPrimary = 0;
						if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i - 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
						{
							swapsToPrimary = 1;
							skillAnim[index].GetComponent<Button>().enabled = false;
							// With swapsToPrimary at 1, i - 4 * swapsToPrimary picks the primary:
							// backup entry 6 maps to primary entry 2.
							StartCoroutine(ChangeSkillImage(skillAnim[index], index, i - 4 * swapsToPrimary));
							SkillCoolReset[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", GameInformation.forestSkeletonDataAssetBundleVersion, "SkillCoolResetBlue");
						}
						else
						{
							SkillCoolReset[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", GameInformation.forestSkeletonDataAssetBundleVersion, "SkillCoolResetBlue");
						}
						SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
						skillSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i - 4 * swapsToPrimary].SkillItemData.skillCountdownTimer;
						skillOrigSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i - 4 * swapsToPrimary].SkillItemData.currentSkillCooldown;
					}
					else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
					{
						skillAnim[index].GetComponent<Button>().enabled = false;
						StartCoroutine(ChangeSkillImage(skillAnim[index], index, i + 4));
						SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
						skillSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillCountdownTimer;
						skillOrigSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.currentSkillCooldown;
						SkillCoolReset[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", GameInformation.forestSkeletonDataAssetBundleVersion, "SkillCoolResetBlue");
					}
					else
					{
						// No backup is equipped for this primary, so the slot simply shows this
						// skill's full cooldown.
						SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
						skillSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
						skillOrigSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
						SkillCoolReset[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", GameInformation.forestSkeletonDataAssetBundleVersion, "SkillCoolResetBlue");
					}
				}
				else
				{
					// With four or fewer skills there is no swapping. The overlay starts full, and
					// slot and entry both count down from the skill's cooldown.
					skillCooldown[index].fillAmount = 1f;
					SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
					skillSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
					skillOrigSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
					SkillCoolReset[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", GameInformation.forestSkeletonDataAssetBundleVersion, "SkillCoolResetBlue");
				}
				break;
			}
		}
	}

	/// <summary>
	/// Runs the timed phases of the skill named. Each case waits, then reopens the attack windows
	/// and unparents the effect so it no longer follows the player. Every case then waits
	/// secondTime. The player returns to idle only if no normal attack has started. Unknown names
	/// skip straight to the secondTime wait.
	/// </summary>
	public IEnumerator skillTimer(float firstTime = 0f, float secondTime = 0f, string skillName = "")
	{
		switch (skillName)
		{
		case "Bash":
			// A Bash from DoSkill lasts 0.933 + 0.296 + 0.2 = 1.429 s until the idle check, and
			// attacks reopen after 0.933 s.
			yield return new WaitForSeconds(0.933f);
			isCanNormalAttackDuringSkill = true;
			isSkillCanAttack = true;
			if (skillEffectsSpawned != null)
			{
				skillEffectsSpawned.transform.parent = null;
			}
			yield return new WaitForSeconds(0.296f);
			break;
		case "Charge":
			// The starting x is stored before the dash so the player controller can measure the
			// charge from it.
			PlayerControlWars.playerController.origPosX = PlayerControlWars.playerController.player.transform.parent.localPosition.x;
			yield return new WaitForSeconds(0.366f);
			isChargeUse = true;
			PlayerControlWars.playerController.chargeObject.GetComponent<Animation>().Play("ChargeMovement");
			// The ternary comes out as FlipX itself: a flipped skeleton charges right.
			isChargeGoingRight = ((!PlayerControlWars.playerController.player.skeleton.FlipX) ? false : true);
			yield return new WaitForSeconds(0.533f);
			if (skillEffectsSpawned != null)
			{
				skillEffectsSpawned.transform.parent = null;
			}
			isSkillCanAttack = true;
			isCanNormalAttackDuringSkill = true;
			break;
		case "Blade Rain":
			yield return new WaitForSeconds(2.8f);
			isSkillCanAttack = true;
			isCanNormalAttackDuringSkill = true;
			if (skillEffectsSpawned != null)
			{
				skillEffectsSpawned.transform.parent = null;
			}
			yield return new WaitForSeconds(0.03f);
			break;
		case "Fatal Slash":
			yield return new WaitForSeconds(3.33f);
			isSkillCanAttack = true;
			isCanNormalAttackDuringSkill = true;
			if (skillEffectsSpawned != null)
			{
				skillEffectsSpawned.transform.parent = null;
			}
			yield return new WaitForSeconds(0.87f);
			break;
		case "Madness":
			// Madness reopens isCanAttack here instead of the normal-attack-during-skill flag.
			yield return new WaitForSeconds(4.38f);
			isSkillCanAttack = true;
			isCanAttack = true;
			if (skillEffectsSpawned != null)
			{
				skillEffectsSpawned.transform.parent = null;
			}
			break;
		case "Raging Force":
			yield return new WaitForSeconds(1.46f);
			isSkillCanAttack = true;
			isCanNormalAttackDuringSkill = true;
			if (skillEffectsSpawned != null)
			{
				skillEffectsSpawned.transform.parent = null;
			}
			yield return new WaitForSeconds(0.14f);
			break;
		case "Tornado Slash":
			// isShockwaveUse is true from 0.966 s to 2.6666 s into the skill, and attacks reopen
			// at 3.0 s.
			yield return new WaitForSeconds(0.966f);
			isShockwaveUse = true;
			yield return new WaitForSeconds(1.7006f);
			isShockwaveUse = false;
			yield return new WaitForSeconds(0.3334f);
			isSkillCanAttack = true;
			isCanNormalAttackDuringSkill = true;
			if (skillEffectsSpawned != null)
			{
				skillEffectsSpawned.transform.parent = null;
			}
			yield return new WaitForSeconds(0.2f);
			break;
		case "Sword Cannon":
			yield return new WaitForSeconds(1.833f);
			yield return new WaitForSeconds(0.1003f);
			isSkillCanAttack = true;
			isCanNormalAttackDuringSkill = true;
			if (skillEffectsSpawned != null)
			{
				skillEffectsSpawned.transform.parent = null;
			}
			break;
		case "Sword Impact":
			yield return new WaitForSeconds(1.23f);
			isSkillCanAttack = true;
			isCanNormalAttackDuringSkill = true;
			if (skillEffectsSpawned != null)
			{
				skillEffectsSpawned.transform.parent = null;
			}
			yield return new WaitForSeconds(0.02f);
			break;
		case "Unlimited Blades":
			yield return new WaitForSeconds(1.9f);
			// WaitForSeconds runs on scaled time, so at a scale of 0.36 this 0.1 s wait takes
			// about 0.28 real seconds before normal speed comes back.
			Time.timeScale = 0.36f;
			yield return new WaitForSeconds(0.1f);
			Time.timeScale = 1f;
			yield return new WaitForSeconds(0.5f);
			isSkillCanAttack = true;
			isCanNormalAttackDuringSkill = true;
			if (skillEffectsSpawned != null)
			{
				skillEffectsSpawned.transform.parent = null;
			}
			yield return new WaitForSeconds(0.3f);
			break;
		}
		yield return new WaitForSeconds(secondTime);
		// If the player started a normal attack during the skill, isUseCombo is true here and the
		// attack keeps control. The skill flags are then left for that path to handle.
		if (isSkillCanAttack && !isUseCombo)
		{
			isUseSkill = false;
			// In the boss scene the boss player controller is set to idle. Elsewhere the shared
			// behaviour state and hit flag are reset.
			if (GameInformation.SceneName == "ForestBoss")
			{
				PlayerControllerBoss.playerControllerBoss.playerBehaviourEvent = PlayerControllerBoss.PlayerBehaviourEvent.Idle;
			}
			else
			{
				PlayerControlWars.playerController.isHit3 = false;
				PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Idle;
			}
			isChargeUse = false;
		}
		// Under auto play the controller is told it may choose and start its next attack.
		if (GameInformation.isAutoPlay)
		{
			PlayerControlWars.playerController.isReadyAttackAutoPlay = true;
			PlayerControlWars.playerController.randomToAttackAgainAutoPlay = true;
		}
		// Outside the boss scene the generator's skill markers and per-skill kill count are
		// cleared once the skill ends.
		if (GameInformation.SceneName != "ForestBoss")
		{
			GuildGenerator.guildGenerator.isDoSkillorNot = false;
			GuildGenerator.guildGenerator.monsDiedUsedSkill = 0;
			GuildGenerator.guildGenerator.currentSkill = null;
		}
	}

	/// <summary>
	/// Picks the first inventory slot, in list order, holding an HP regen item with at least one in
	/// stock. It moves that item into potion slot one, marks both as equipped, then refreshes the
	/// slot display. If there is no such item, nothing changes.
	/// </summary>
	private void SetHPPotion()
	{
		for (int i = 0; i < InventoryDataHandler.Instance.ItemInventorySlot.Count; i++)
		{
			if (InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.effectType == Item.EffectType.HPREGEN && InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemCount > 0)
			{
				EquipmentDataHandlerVer2.Instance.PotionSlotOne.SlotIndex = InventoryDataHandler.Instance.ItemInventorySlot[i].SlotIndex;
				EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus = PotionSlot.SlotStatus.EQUIPPED;
				InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
				EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData = InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData;
				SoundManager.Instance.PlaySFX("SkillEquip");
				SetHPPotionSlot();
				break;
			}
		}
	}

	private void SetMPPotion()
	{
		for (int i = 0; i < InventoryDataHandler.Instance.ItemInventorySlot.Count; i++)
		{
			if (InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.effectType == Item.EffectType.MPREGEN && InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemCount > 0)
			{
				EquipmentDataHandlerVer2.Instance.PotionSlotTwo.SlotIndex = InventoryDataHandler.Instance.ItemInventorySlot[i].SlotIndex;
				EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus = PotionSlot.SlotStatus.EQUIPPED;
				InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
				EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData = InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData;
				SoundManager.Instance.PlaySFX("SkillEquip");
				SetMPPotionSlot();
				break;
			}
		}
	}

	/// <summary>
	/// Shows the dim canvas and a cut-scene skeleton for 1.016 s. Unlimited Blades and Fatal Slash
	/// use the "1" cut scenes, and other skills use the "2" cut scenes, picked per character 0 or
	/// 1. Any other character index keeps whatever skeleton was set before.
	/// </summary>
	private IEnumerator SkillSlideAnimation(string skillName)
	{
		dimSkillCanvas.SetActive(true);
		if (skillName == "Unlimited Blades" || skillName == "Fatal Slash")
		{
			skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = null;
			if (GameInformation.CharacterPlayer == 0)
			{
				skillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", GameInformation.forestSkeletonDataAssetBundleVersion, "Male1CutScene");
				skillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(overwrite: false);
				skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "male1";
			}
			else if (GameInformation.CharacterPlayer == 1)
			{
				skillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", GameInformation.forestSkeletonDataAssetBundleVersion, "Female1CutScene");
				skillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(overwrite: false);
				skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "female1";
			}
		}
		else
		{
			skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = null;
			if (GameInformation.CharacterPlayer == 0)
			{
				skillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", GameInformation.forestSkeletonDataAssetBundleVersion, "Male2CutScene");
				skillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(overwrite: false);
				skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "male2";
			}
			else if (GameInformation.CharacterPlayer == 1)
			{
				skillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", GameInformation.forestSkeletonDataAssetBundleVersion, "Female2CutScene");
				skillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(overwrite: false);
				skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "female2";
			}
		}
		// The cut-scene skeleton is flipped against the camera's x scale: a negative camera scale
		// leaves it unflipped.
		if (Camera.main.transform.localScale.x < 0f)
		{
			skillSlideAnim.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
		}
		else
		{
			skillSlideAnim.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
		}
		// The clip from the generator is added under the name "SkillSlideAnim1" on each call and
		// then played by that name.
		skillSlideAnim.AddClip(GuildGenerator.guildGenerator.male1, "SkillSlideAnim1");
		skillSlideAnim.Play("SkillSlideAnim1");
		yield return new WaitForSeconds(1.016f);
		dimSkillCanvas.SetActive(false);
	}

	/// <summary>
	/// The sound name is the character index, an underscore and the skill name: character 1 using
	/// "Madness" plays "1_Madness".
	/// </summary>
	private void SetSFX(string skillName)
	{
		SoundManager.Instance.PlaySFX(GameInformation.CharacterPlayer + "_" + skillName);
	}

	/// <summary>
	/// Makes a new effect object from the prefab named skillName + " Skill", parents it to player
	/// at local position (0, 0, -1) with unit scale, and starts its "[Skill] name" animation. Sword
	/// Cannon also spawns a separate, unparented cannon object. Both face the way player's first
	/// child skeleton faces.
	/// </summary>
	public void instantiateSkillEffect(string skillName, bool isgrounded, GameObject player)
	{
		skillEffectsSpawned = null;
		if (skillEffectsSpawned == null)
		{
			// The reference is cleared just before, so every call makes a new instance and this
			// field points at the newest one.
			skillEffectsSpawned = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, skillName + " Skill"), player.transform.position, Quaternion.identity);
			skillEffectsSpawned.name = skillName + " Skill";
		}
		skillEffectsSpawned.SetActive(true);
		skillEffectsSpawned.GetComponent<MeshRenderer>().sortingOrder = 4;
		skillEffectsSpawned.transform.parent = player.transform;
		skillEffectsSpawned.transform.localScale = Vector3.one;
		skillEffectsSpawned.transform.localPosition = new Vector3(0f, 0f, -1f);
		skillEffectsSpawned.GetComponent<SkeletonAnimation>().AnimationName = null;
		// The cannon stays unparented, so it stays where it was placed instead of following the
		// player. It sits at the player's x and y with z fixed at 10.8.
		if (skillName == "Sword Cannon")
		{
			swordCannon = null;
			if (swordCannon == null)
			{
				swordCannon = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordCannon"), player.transform.position, Quaternion.identity);
				swordCannon.name = "SwordCannon";
			}
			// When networked, both cannon colliders record the player's first child so hits can be
			// credited to this player.
			if (PhotonNetwork.connected)
			{
				swordCannon.GetComponent<SkillEffectsTimer>().collider1.GetComponent<MultiPlayerInfo>().player = player.transform.GetChild(0).gameObject;
				swordCannon.GetComponent<SkillEffectsTimer>().collider2.GetComponent<MultiPlayerInfo>().player = player.transform.GetChild(0).gameObject;
			}
			swordCannon.gameObject.SetActive(true);
			swordCannon.GetComponent<SkeletonAnimation>().AnimationName = null;
			swordCannon.GetComponent<SkeletonAnimation>().AnimationName = "[Skills] Sword Cannon";
			swordCannon.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skills] Sword Cannon");
			swordCannon.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, 10.8f);
			// A flipped player skeleton turns the object 180 degrees about y. Otherwise it faces
			// the default way.
			if (player.transform.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.FlipX)
			{
				swordCannon.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			}
			else
			{
				swordCannon.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			}
		}
		skillEffectsSpawned.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skill] " + skillName);
		skillEffectsSpawned.GetComponent<SkeletonAnimation>().AnimationName = "[Skill] " + skillName;
		if (player.transform.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.FlipX)
		{
			skillEffectsSpawned.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}
		else
		{
			skillEffectsSpawned.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}
	}

	private IEnumerator CameraSkillShakeTimer(string skillName = "")
	{
		yield return new WaitForSeconds(0f);
	}

	private IEnumerator SetTimeScaleBounceAnimation(string skillName)
	{
		switch (skillName)
		{
		case "Bash":
			yield return new WaitForSeconds(0.5f);
			break;
		case "Charge":
			yield return new WaitForSeconds(0.366f);
			break;
		case "Blade Rain":
			yield return new WaitForSeconds(0.5f);
			break;
		case "Fatal Slash":
			yield return new WaitForSeconds(1.866f);
			break;
		case "Madness":
			yield return new WaitForSeconds(1.33f);
			break;
		case "Raging Force":
			yield return new WaitForSeconds(0.733f);
			break;
		case "Tornado Slash":
			yield return new WaitForSeconds(0.833f);
			break;
		case "Sword Cannon":
			yield return new WaitForSeconds(1.066f);
			break;
		case "Sword Impact":
			yield return new WaitForSeconds(0.23f);
			break;
		case "Unlimited Blades":
			yield return new WaitForSeconds(0.6f);
			break;
		}
	}

	/// <summary>
	/// go must have a first child with an EnemyControlEvent. Only the first clip, in the fixed
	/// order below, that enemyBounceGround is playing gets the new speed. If none of these names is
	/// playing, nothing changes.
	/// </summary>
	public void SetAnimationSpeed(GameObject go, float speedAnim)
	{
		if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash Last"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash Last"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash Last Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash Last Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge Last"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge Last"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge Last Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge Last Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Energy Burst"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Energy Burst Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Energy Burst Last"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst Last"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Energy Burst Last Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst Last Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Fatal Slash"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Fatal Slash Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Fatal Slash Last"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash Last"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Fatal Slash Last Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash Last Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Madness"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Madness Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Madness Last"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness Last"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Madness Last Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness Last Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Raging Force"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Raging Force Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Raging Force Last"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force Last"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Raging Force Last Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force Last Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Shockwave"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Shockwave Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Shockwave Last"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave Last"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Shockwave Last Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave Last Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Cannon"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Cannon Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Cannon Last"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon Last"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Cannon Last Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon Last Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Impact"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Impact Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Impact Last"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact Last"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Impact Last Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact Last Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Unlimited Blades"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Unlimited Blades Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Unlimited Blades Last"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades Last"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Unlimited Blades Last Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades Last Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack One Ground"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack One Ground"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack One Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack One Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Two Ground"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Two Ground"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Two Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Two Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Three Ground"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Three Ground"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Three Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Three Air"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Four Ground"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Four Ground"].speed = speedAnim;
		}
		else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Four Air"))
		{
			go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Four Air"].speed = speedAnim;
		}
	}

	private void Update()
	{
		// Pausing inside the battle area freezes every cooldown and the forward movement below.
		if (GameInformation.InBattleArea && GuildGenerator.guildGenerator.IsPause)
		{
			return;
		}
		// These countdowns are per equipped-list entry and run even for skills not shown on any
		// slot.
		for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
		{
			if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer > 0f)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer -= Time.deltaTime;
				continue;
			}
			// A countdown is clamped and celebrated only on the frame after it goes negative. With
			// 0.01 s left and a 0.016 s frame, it reaches -0.006, and the next frame sets it to 0
			// and plays the reset animation once. Exactly 0 triggers nothing.
			if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer < 0f)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = 0f;
				StartCoroutine(PlaySkillCoolResetAnimation(i));
				SoundManager.Instance.PlaySFX("SkillCoolResetSFX");
			}
		}
		for (int j = 0; j < skillSlotTimer.Length; j++)
		{
			if (skillSlotTimer[j] > 0f)
			{
				skillSlotTimer[j] -= Time.deltaTime;
				// The fill is the remaining share: 2.5 s left of a 10 s cooldown gives 0.25.
				skillCooldown[j].fillAmount = skillSlotTimer[j] / skillOrigSlotTimer[j];
				// Shown to one decimal: 3.46 displays as "3.5".
				skillCooldownText[j].text = $"{skillSlotTimer[j]:0.0}";
				if (!skillCooldownText[j].gameObject.activeInHierarchy)
				{
					skillCooldownText[j].gameObject.SetActive(true);
					skillCooldown[j].gameObject.SetActive(true);
				}
				// Reads entries 0 to 7, so while any slot is cooling down the equipped list must
				// hold at least eight entries. If the skill shown on this slot has an equipped
				// partner (k+4 or k-4) whose countdown is done, the slot switches to the partner,
				// becomes usable at once and drops its cooldown.
				for (int k = 0; k < 8; k++)
				{
					if (k < 4)
					{
						if (SkillsDataHandler.Instance.EquippedSkillsSlotList[k].SkillItemData.skillName == skillAnim[j].GetComponent<Image>().sprite.name && SkillsDataHandler.Instance.EquippedSkillsSlotList[k + 4].SkillItemData.skillCountdownTimer <= 0f && SkillsDataHandler.Instance.EquippedSkillsSlotList[k + 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
						{
							if (skillAnim[j].GetComponent<Button>().enabled)
							{
								skillAnim[j].GetComponent<Button>().enabled = false;
							}
							skillAnim[j].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, SkillsDataHandler.Instance.EquippedSkillsSlotList[k + 4].SkillItemData.skillName);
							skillAnim[j].GetComponent<Button>().enabled = true;
							skillSlotTimer[j] = 0f;
							skillOrigSlotTimer[j] = 0f;
						}
					}
					else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[k].SkillItemData.skillName == skillAnim[j].GetComponent<Image>().sprite.name && SkillsDataHandler.Instance.EquippedSkillsSlotList[k - 4].SkillItemData.skillCountdownTimer <= 0f && SkillsDataHandler.Instance.EquippedSkillsSlotList[k - 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
					{
						if (skillAnim[j].GetComponent<Button>().enabled)
						{
							skillAnim[j].GetComponent<Button>().enabled = false;
						}
						skillAnim[j].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, SkillsDataHandler.Instance.EquippedSkillsSlotList[k - 4].SkillItemData.skillName);
						skillAnim[j].GetComponent<Button>().enabled = true;
						skillSlotTimer[j] = 0f;
						skillOrigSlotTimer[j] = 0f;
					}
				}
				// After a swap the timer is exactly 0. Setting -1 makes the next frame's
				// else-branch hide the overlay and text, then settle the timer at 0.
				if (skillSlotTimer[j] == 0f)
				{
					skillSlotTimer[j] = -1f;
				}
			}
			else
			{
				// Timers at exactly 0 are idle and skipped. A timer that ran below zero hides the
				// overlay once and is reset to 0.
				if (!(skillSlotTimer[j] < 0f))
				{
					continue;
				}
				skillSlotTimer[j] = 0f;
				skillCooldown[j].gameObject.SetActive(false);
				skillCooldownText[j].gameObject.SetActive(false);
			}
		}
		// During the Sword Impact window, and only while monsters remain, the player root moves
		// 0.2 units per frame toward the facing side. The target is always 2 units away, so
		// MoveTowards moves the full 0.2, without deltaTime scaling. The effect is turned to match
		// the facing.
		if (isReadySwordImpact && GameInformation.MonsterNeedToKill > 0)
		{
			if (PlayerControlWars.playerController.player.skeleton.FlipX)
			{
				skillEffectsSpawned.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
				PlayerControlWars.playerController.player.transform.parent.position = Vector3.MoveTowards(PlayerControlWars.playerController.player.transform.parent.position, PlayerControlWars.playerController.player.transform.parent.position + new Vector3(2f, 0f, 0f), 0.2f);
			}
			else
			{
				skillEffectsSpawned.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
				PlayerControlWars.playerController.player.transform.parent.position = Vector3.MoveTowards(PlayerControlWars.playerController.player.transform.parent.position, PlayerControlWars.playerController.player.transform.parent.position - new Vector3(2f, 0f, 0f), 0.2f);
			}
		}
		// The same push at 0.15 units per frame. It stops early as soon as the character
		// controller reports grounded.
		if (isReadySpecialCombo)
		{
			if (PlayerControlWars.playerController.player.skeleton.FlipX)
			{
				PlayerControlWars.playerController.player.transform.parent.position = Vector3.MoveTowards(PlayerControlWars.playerController.player.transform.parent.position, PlayerControlWars.playerController.player.transform.parent.position + new Vector3(2f, 0f, 0f), 0.15f);
			}
			else
			{
				PlayerControlWars.playerController.player.transform.parent.position = Vector3.MoveTowards(PlayerControlWars.playerController.player.transform.parent.position, PlayerControlWars.playerController.player.transform.parent.position - new Vector3(2f, 0f, 0f), 0.15f);
			}
			if (PlayerControlWars.playerController.controller.isGrounded)
			{
				isReadySpecialCombo = false;
			}
		}
	}

	/// <summary>
	/// Opens the Sword Impact push 0.2667 s after the cast and closes it 0.7 s later.
	/// </summary>
	private IEnumerator SwordImpactDelay()
	{
		yield return new WaitForSeconds(0.2667f);
		isReadySwordImpact = true;
		yield return new WaitForSeconds(0.7f);
		isReadySwordImpact = false;
	}

	/// <summary>
	/// Opens the special-combo push 0.1333 s after starting, closes it 0.2666 s later and then
	/// allows landing again.
	/// </summary>
	private IEnumerator SpecialComboDelay()
	{
		yield return new WaitForSeconds(0.1333f);
		isReadySpecialCombo = true;
		yield return new WaitForSeconds(0.2666f);
		isReadySpecialCombo = false;
		isReadyToLand = true;
	}

	/// <summary>
	/// nIndex is an equipped-list index. Initialize(true) reloads the skeleton, picking up the data
	/// asset DoSkill assigned. The burst plays on track 0 without looping, shows for 0.4 s and is
	/// then hidden.
	/// </summary>
	private IEnumerator PlaySkillCoolResetAnimation(int nIndex)
	{
		if (!(base.gameObject == null))
		{
			SkillCoolReset[nIndex].GetComponent<SkeletonAnimation>().Initialize(overwrite: true);
			SkillCoolReset[nIndex].GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", loop: false);
			SkillCoolReset[nIndex].GetComponent<SkeletonAnimation>().AnimationName = "animation";
			SkillCoolReset[nIndex].GetComponent<MeshRenderer>().sortingOrder = 1;
			SkillCoolReset[nIndex].SetActive(true);
			yield return new WaitForSeconds(0.4f);
			SkillCoolReset[nIndex].SetActive(false);
		}
	}
}
