/*
 * Builds an arena opponent from another player's saved character. Init must run first, because
 * AIStatInfo is created only there and AIInitData writes to it straight away. AIInitData then runs
 * three requests one after another. The stats answer sets the attack range, HP, MP, defense and
 * critical values. The equipment callback adds weapon attack and armour defense on top of those
 * and stores item names and styles, and the skills answer adds one slot per equipped skill.
 * SetAIProperties copies the result into aiArenaData and InitAtlas turns the stored names into
 * atlases, so both belong after AIInitData has finished.
 */
using System.Collections;
using SimpleJSON;
using Spine.Unity;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Another player's character as an arena AI fights with it: the stats, equipment look and skills
/// loaded from the server (AIInitData), turned into arena data (SetAIProperties) and sprite
/// atlases (InitAtlas).
/// </summary>
public class AIPlayerData
{
	private const string INFO_AND_STATS_URL = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Equipment/Character_InfoAndStats.php";
	private const string SKILLS_AND_EQUIP_URL = "https://www.gameserver.example/DatabasePhp/PVP_Opponent_Data/OneVsOne/Opponent_SkillsAndEquip.php";
	private const string MALE_ATLAS_URL = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle";
	private const string FEMALE_ATLAS_URL = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle";
	private const string SWORD_ATLAS_URL = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle";

	/// <summary>
	/// Null until Init creates it; SetAIProperties fills it from AIStatInfo and the private fields
	/// below.
	/// </summary>
	public ArenaPlayerData aiArenaData;
	/// <summary>
	/// Created by Init; the three loaders write level, HP, MP, defense and the skill slot list into
	/// it.
	/// </summary>
	public OtherGameStatsInfo AIStatInfo;
	/// <summary>
	/// Place of this AI in its team (0 to 2 in 3 vs 3).
	/// </summary>
	public int aiDataIndex;

	/// <summary>
	/// Null until InitAtlas assigns them from the stored item names and styles.
	/// </summary>
	public AtlasAsset ShirtAtlas, ShortAtlas, GlovestAtlas, BootsAtlas, SwordAtlas, HairAtlas, FaceAtlas;

	/// <summary>
	/// Base attack range from LoadInfoAndStats; ReadEquippedItems then adds the weapon's range onto
	/// it, so the stats request must come before the equipment one.
	/// </summary>
	private int attackMin;
	private int attackMax;
	private float criticalDamage;
	private float criticalRate;
	/// <summary>
	/// Item names from the equipment answer; an empty string means that part was empty, and
	/// InitAtlas then falls back to a basic item.
	/// </summary>
	private string weaponName;
	private string shirtName;
	private string pantsName;
	private string glovesName;
	private string bootsName;
	/// <summary>
	/// Style numbers from the equipment answer, used to build the hair and face atlas names.
	/// </summary>
	private int hairStyle;
	private int faceStyle;

	/// <summary>
	/// Clears the data before a load.
	/// </summary>
	public void Init()
	{
		// Fresh objects drop the skill slots and stats of a previous opponent. The strings go back
		// to empty so that a part missing in the next load shows the basic look, not the last
		// opponent's item.
		AIStatInfo = new OtherGameStatsInfo();
		aiArenaData = new ArenaPlayerData();
		attackMin = attackMax = 0;
		criticalDamage = criticalRate = 0f;
		weaponName = shirtName = pantsName = glovesName = bootsName = string.Empty;
		hairStyle = faceStyle = 0;
	}

	/// <summary>
	/// Loads the character _nRandID of class _nChGen: its stats, then its equipped items, then its
	/// skills.
	/// </summary>
	public IEnumerator AIInitData(int _nRandID, int _nChGen)
	{
		// Set before any request because InitAtlas reads it to choose between the male and female
		// bundles (0 is male).
		AIStatInfo.CharacterPlayer = _nChGen;

		// Each step waits for the previous one, because the equipment callback adds to the attack
		// and defense that the stats step has just set.
		yield return CoroutineHandler.Instance.StartCoroutine(LoadInfoAndStats(_nRandID, _nChGen));
		yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.EquipmentItemRest(ReadEquippedItems, _nRandID, _nChGen, false));
		yield return CoroutineHandler.Instance.StartCoroutine(LoadSkills(_nRandID, _nChGen));
	}

	private IEnumerator LoadInfoAndStats(int _nRandID, int _nChGen)
	{
		// The codec field is an MD5 of the id, the class and timerLoadingScreen.key_val joined as
		// strings; for id 123 and class 1 the input starts with "1231".
		string code = GameInformation.Md5Sum(_nRandID.ToString() + _nChGen.ToString() + timerLoadingScreen.key_val);
		WWWForm form = new WWWForm();
		form.AddField("idnum", _nRandID);
		form.AddField("chargen", _nChGen);
		form.AddField("codec", code);
		WWW post = new WWW(INFO_AND_STATS_URL, form);
		yield return post.Get;

		// A transport error restarts the whole request and waits for it, with no retry limit, so
		// this coroutine ends only once an answer arrives.
		if (post.error != null)
		{
			yield return CoroutineHandler.Instance.StartCoroutine(LoadInfoAndStats(_nRandID, _nChGen));
			yield break;
		}
		// These two answers are reported as a server error, and the stats stay at the zeros set by
		// Init.
		if (post.text == "2" || post.text == "0xData")
		{
			NetworkChecker.Instance.ErrorOnServer();
			yield break;
		}

		// STR+INT+VIT+DEX+AGI+CRITDMG+LEVEL+...
		string[] stats = post.text.Split('+');
		// For the answer "12+7+9+6+4+150+20" this reads strength 12, intelligence 7, vitality 9,
		// dexterity 6, critical value 150 and level 20; a non-numeric field makes the parse throw.
		int strength = int.Parse(stats[0]);
		int intelligence = int.Parse(stats[1]);
		int vitality = int.Parse(stats[2]);
		int dexterity = int.Parse(stats[3]);
		criticalDamage = GameFormulas.Instance.PlayerCritDamage(float.Parse(stats[5]), 0f);
		AIStatInfo.PlayerLevel = int.Parse(stats[6]);

		// HP and MP start full, because the current values are set equal to the maximum.
		AIStatInfo.MaxHp = AIStatInfo.CurHp = GameFormulas.Instance.PlayerHP(AIStatInfo.PlayerLevel, vitality, 0f);
		AIStatInfo.MaxMp = AIStatInfo.CurMp = GameFormulas.Instance.PlayerMP(AIStatInfo.PlayerLevel, intelligence, 0f);
		// This is only the base defense; ReadEquippedItems later replaces it with the total
		// including armour.
		AIStatInfo.Defense = GameFormulas.Instance.PlayerBaseDefense(strength, 0f);
		criticalRate = GameFormulas.Instance.PlayerCritRate(dexterity, 0f);
		attackMin = GameFormulas.Instance.PlayerMinATK(AIStatInfo.PlayerLevel, strength, 0);
		attackMax = GameFormulas.Instance.PlayerMaxATK(AIStatInfo.PlayerLevel, strength, 0);
	}

	/// <summary>
	/// Adds the equipment's attack and defense and keeps the item names and styles for InitAtlas.
	/// </summary>
	private void ReadEquippedItems(string _strEchoData)
	{
		// Item types other than the five handled below are skipped and add nothing.
		JSONNode data = JSON.Parse(_strEchoData)["Equipped_Items"];
		JSONNode items = data["EquippedItems"];
		int armorDefense = 0;
		for (int i = 0; i < items.Count; i++)
		{
			JSONNode item = items[i];
			string itemName = item["Equipment_Name"].Value;
			// When two items share a type, the later one's name wins but both add their attack or
			// defense.
			switch (item["EquipmentType"].Value)
			{
				case "WEAPON":
					weaponName = itemName;
					attackMin += item["Attack_Min"].AsInt;
					attackMax += item["Attack_Max"].AsInt;
					break;
				case "SHIRT":
					shirtName = itemName;
					armorDefense += item["Defense"].AsInt;
					break;
				case "PANTS":
					pantsName = itemName;
					armorDefense += item["Defense"].AsInt;
					break;
				case "GAUNTLET":
					glovesName = itemName;
					armorDefense += item["Defense"].AsInt;
					break;
				case "SHOES":
					bootsName = itemName;
					armorDefense += item["Defense"].AsInt;
					break;
			}
		}
		// Example: a shirt with Defense 5 and shoes with Defense 3 give armorDefense 8, which
		// PlayerTotalDefense combines with the base defense from the stats step.
		AIStatInfo.Defense = GameFormulas.Instance.PlayerTotalDefense(AIStatInfo.Defense, armorDefense);
		hairStyle = data["Character_Style"]["Hair_Style"].AsInt;
		faceStyle = data["Character_Style"]["Face_Style"].AsInt;
	}

	/// <summary>
	/// Reads the character's equipped skills; each becomes an equipped skill slot.
	/// </summary>
	private IEnumerator LoadSkills(int _nRandID, int _nChGen)
	{
		// Unlike the stats request, this one is signed with the local player's id and class and
		// names the opponent in opponentid and opponentgen.
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);
		WWWForm form = new WWWForm();
		form.AddField("idnum", GameInformation.UserIDRandNumber);
		form.AddField("chargen", GameInformation.CharacterPlayer);
		form.AddField("opponentid", _nRandID);
		form.AddField("opponentgen", _nChGen);
		form.AddField("codec", code);
		WWW post = new WWW(SKILLS_AND_EQUIP_URL, form);
		yield return post.Get;

		if (post.error != null)
		{
			yield return CoroutineHandler.Instance.StartCoroutine(LoadSkills(_nRandID, _nChGen));
			yield break;
		}

		// flags+equipment+skills; the skill section is names:multipliers:cooldowns:mp costs:last
		// hit multipliers.
		string[] sections = post.text.Split('+');
		string[] flags = sections[0].Split(',');
		// The second flag must be "1" and the answer needs at least three sections; otherwise the
		// AI keeps no skills and the coroutine ends without a message.
		if (flags.Length < 2 || flags[1] != "1" || sections.Length < 3)
		{
			yield break;
		}

		string[] skillData = sections[2].Split(':');
		string[] names = skillData[0].Split(',');
		string[] damageMultipliers = skillData[1].Split(',');
		string[] cooldowns = skillData[2].Split(',');
		string[] mpCosts = skillData[3].Split(',');
		string[] lastDamageMultipliers = skillData[4].Split(',');
		// The five lists are read by the same index, so each must have at least as many entries as
		// there are names or the lookup throws.
		for (int i = 0; i < names.Length; i++)
		{
			// Example: a last-hit section ",0.5" splits into an empty entry and "0.5", so the
			// first skill gets multiplier 0 and the second 0.5; the loop index becomes the equip
			// slot index.
			SkillsItem skillItem = new SkillsItem(skillName: names[i],
				currentSkillCooldown: float.Parse(cooldowns[i]),
				currentSkillMPCost: int.Parse(mpCosts[i]),
				currentSkillDamageMultiplier: float.Parse(damageMultipliers[i]),
				currentSkillLastHitDamageMultiplier: string.IsNullOrEmpty(lastDamageMultipliers[i]) ? 0f : float.Parse(lastDamageMultipliers[i]),
				skillStatus: SkillsItem.SkillStatus.EQUIPPED,
				skillEquipSlotIndex: i);
			// Each skill gets a new GameObject named after it, carrying the SkillsSlot component
			// that holds the item data.
			SkillsSlot slot = new GameObject(names[i]).AddComponent<SkillsSlot>();
			slot.InitializeSkillItemData(skillItem);
			AIStatInfo.EquippedSkillsSlotList.Add(slot);
		}
	}

	/// <summary>
	/// Fills the arena data other players read for this AI (attack, defense, HP, MP, skills).
	/// </summary>
	public void SetAIProperties()
	{
		aiArenaData.Level = AIStatInfo.PlayerLevel;
		// The arena copy also starts at full HP and MP.
		aiArenaData.MaxHp = aiArenaData.Hp = AIStatInfo.MaxHp;
		aiArenaData.MaxMp = aiArenaData.Mp = AIStatInfo.MaxMp;
		aiArenaData.AttackMin = attackMin;
		aiArenaData.AttackMax = attackMax;
		aiArenaData.Def = AIStatInfo.Defense;
		aiArenaData.Dodge = AIStatInfo.Dodge;
		aiArenaData.CriticalRate = criticalRate;
		aiArenaData.CriticalDamage = criticalDamage;

		// Sized to the skill slots loaded; with no skills the array is empty rather than null.
		aiArenaData.EquipSkills = new ArenaPlayerData.SKILL[AIStatInfo.EquippedSkillsSlotList.Count];
		for (int i = 0; i < AIStatInfo.EquippedSkillsSlotList.Count; i++)
		{
			aiArenaData.EquipSkills[i].Skill_Id = AIStatInfo.EquippedSkillsSlotList[i].SkillItemData.skillID;
			aiArenaData.EquipSkills[i].Skill_Level = AIStatInfo.EquippedSkillsSlotList[i].SkillItemData.skillLevel;
			aiArenaData.EquipSkills[i].SkillMultiplierUsed = AIStatInfo.EquippedSkillsSlotList[i].SkillItemData.currentSkillDamageMultiplier;
		}
	}

	/// <summary>
	/// Loads the sprite atlases of the character's look; an empty equipment slot shows the basic item.
	/// </summary>
	public void InitAtlas()
	{
		// Class 0 uses the male bundle, version and prefix; any other value uses the female ones.
		bool isMale = AIStatInfo.CharacterPlayer == 0;
		string url = isMale ? MALE_ATLAS_URL : FEMALE_ATLAS_URL;
		int version = isMale ? GameInformation.bundleVersion.Maleatlasassetbundle : GameInformation.bundleVersion.Femaleatlasassetbundle;
		string prefix = isMale ? "male" : "female";

		// The sword atlas comes from its own bundle for both classes; no weapon falls back to the
		// training sword.
		SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(SWORD_ATLAS_URL, GameInformation.bundleVersion.Swordatlasassetbundle, string.IsNullOrEmpty(weaponName) ? "Training Sword" : weaponName);
		ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, string.IsNullOrEmpty(shirtName) ? prefix + "BasicShirt" : shirtName);
		ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, string.IsNullOrEmpty(pantsName) ? prefix + "BasicShort" : pantsName);
		GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, string.IsNullOrEmpty(glovesName) ? prefix + "BasicGloves" : glovesName);
		BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, string.IsNullOrEmpty(bootsName) ? prefix + "BasicBoots" : bootsName);
		// For male hair style 3 the atlas name is "MaleNormalHair 3"; the face name is built the
		// same way from faceStyle.
		HairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, string.Format(isMale ? "MaleNormalHair {0}" : "FemaleNormalHair {0}", hairStyle));
		FaceAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, string.Format(isMale ? "MaleNormalFace {0}" : "FemaleNormalFace {0}", faceStyle));
	}
}
