using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The game's global state for the whole app run: login and account, character stats, currency,
/// party and guild, tutorial flags, scene flow, asset-bundle versions and the current stage's
/// monster data. It persists across scene loads.
/// </summary>
public static class GameInformation
{
	#region Nested types
	/// <summary>
	/// The scene the loading screen goes to next; ChangeToScene sets the matching To~ flag.
	/// </summary>
	public enum EToScene
	{
		INTRO,
		LOBBY,
		WORLDMAP,
		FOREST,
		PRODUCTION
	}

	/// <summary>
	/// Starts as E_NONE until the player joins or creates a party.
	/// </summary>
	public enum E_PARTYMASTER
	{
		E_NONE,
		E_MASTER,
		E_NORMAL
	}

	/// <summary>
	/// LOAD asks the lobby loading to fetch the account's character status once; COMPLETE means
	/// nothing is pending.
	/// </summary>
	public enum EBitAccountLoading
	{
		COMPLETE,
		LOAD
	}

	/// <summary>
	/// Published as the "TeamState" player property (as int) in boss raid matching.
	/// </summary>
	public enum TeamState
	{
		NO,
		// The matching screen marks the master by its TeamState of 2 (BossRaidMatchingScreen.SetPlayerView).
		TeamMaster = 2
	}

	/// <summary>
	/// Same numbering as CharacterPlayer: 0 is the male swordsman, 1 the female.
	/// </summary>
	public enum CharacterID
	{
		SWORDSMAN_MALE,
		SWORDSMAN_FEMALE
	}

	/// <summary>
	/// Versions of the bundles that callers name by their bundle file; each one reads the version
	/// field of the same bundle, so both spellings always agree.
	/// </summary>
	public class BundleVersion
	{
		public int Arenabundle { get { return arenaBundleVersion; } }
		public int Eventbundle { get { return eventImageBundleVersion; } }
		public int Extrasskeletondataassetbundle { get { return extrasSkeletonDataAssetBundleVersion; } }
		public int Femalearmoritembundle { get { return femaleArmorItemBundleVersion; } }
		public int Femaleatlasassetbundle { get { return femaleAtlasAssetBundleVersion; } }
		public int IAPassetBundle { get { return IAPAssetBundleVersion; } }
		public int Itemmallbundle { get { return itemMallBundleVersion; } }
		public int Jsonassetbundle { get { return jsonBundleVersion; } }
		public int Loadingbundle { get { return loadingBundleVersion; } }
		public int Lobbybundle { get { return lobbyBundleVersion; } }
		public int Malearmoritembundle { get { return malearmoritemBundleVersion; } }
		public int Maleatlasassetbundle { get { return maleAtlasAssetBundleVersion; } }
		/// <summary>
		/// Version of the shared story bundle (AssetBundleLoader.StoryAssetBundleURL).
		/// </summary>
		public int StoryBundle;
		public int Swordatlasassetbundle { get { return swordAtlasAssetBundleVersion; } }
		public int Textbundle { get { return textBundleVersion; } }
	}
	#endregion

	#region Asset-bundle versions, URLs and paths
	public static readonly BundleVersion bundleVersion = new BundleVersion();

	public static int animationPrefabBundleVersion;
	public static int arenaBundleVersion;
	public static int audioBGMBundleVersion;
	public static int audioSFXBundleVersion;
	public static int backgroundBundleVersion;
	public static int barBundleVersion;
	public static int blacksmithBundleVersion;
	public static int bossBundleVersion;
	public static int bullet1SkeletonDataAssetnBundleVersion;
	public static int buttonBundleVersion;
	public static int ChaosGateBundleVersion;
	public static int characterBundleVersion;
	public static int charSelSkeletonDataAssetBundleVersion;
	public static int collectionBundleVersion;
	public static int companion1SkeletonDataAssetBundleVersion;
	public static int companionCutScene1SkeletonDataAssetBundleVersion;
	public static int companiondimBundleVersion;
	public static int companionHitEffect1SkeletonDataAssetBundleVersion;
	public static int currencyBundleVersion;
	public static int eventImageBundleVersion;
	public static int extrasBundleVersion;
	public static int extrasSkeletonDataAssetBundleVersion;
	public static int femaleArmorItemBundleVersion;
	public static int femaleAtlasAssetBundleVersion;
	public static int forestBundleVersion;
	public static int forestSkeletonDataAssetBundleVersion;
	public static int FriendBundleVersion;
	public static int GuildWarBundleVersion;
	public static int headerBundleVersion;
	public static int IAPAssetBundleVersion;
	public static int iconBundleVersion;
	public static int innerBackgroundBundleVersion;
	public static int IntroSceneBundleVersion;
	public static int inventoryBundleVersion;
	public static int itemItemBundleVersion;
	public static int itemMallBundleVersion;
	public static int jsonBundleVersion;
	public static int loadingBundleVersion;
	public static int lobbyBundleVersion;
	public static int lobbySkeletonDataAssetBundleVersion;
	public static int malearmoritemBundleVersion;
	public static int maleAtlasAssetBundleVersion;
	public static int mapAnimation1To8SkeletonDataAssetBundleVersion;
	public static int mapBossImageBundleVersion;
	public static int materialBundleVersion;
	public static int mineBundleVersion;
	public static int monster1SkeletonDataAssetBundleVersion;
	public static int monster2SkeletonDataAssetBundleVersion;
	public static int monster3SkeletonDataAssetBundleVersion;
	public static int monster4SkeletonDataAssetBundleVersion;
	public static int monster5SkeletonDataAssetBundleVersion;
	public static int monster6SkeletonDataAssetBundleVersion;
	public static int monster7SkeletonDataAssetBundleVersion;
	public static int monster8SkeletonDataAssetBundleVersion;
	public static int monster9SkeletonDataAssetBundleVersion;
	public static int monsterBossSkeletonDataAssetBundleVersion;
	public static int petIconBundleVersion;
	public static int petSkill1BundleVersion;
	public static int pvpBundleVersion;
	public static int skillsBundleVersion;
	public static int SpriteSheetBundleVersion;
	public static int SpriteSheetPrefabBundleVersion;
	public static int StageBossBundleVersion;
	public static int StageMapBundleVersion;
	public static int StageMonsterBundleVersion;
	public static int swordAtlasAssetBundleVersion;
	public static int textBundleVersion;
	public static int tutorialBundleVersion;
	public static int uiPrefabBundleVersion;
	public static int uiPrefabBundleVersion2;
	public static int weaponBundleVersion;
	public static int worldmapBundleVersion;
	/// <summary>
	/// Versions of the story bundles, indexed like AssetBundleLoader.StoryBundle(i).
	/// </summary>
	public static int[] storyBundleVersions = new int[0];

	// Several names for one bundle URL: each is the AssetBundleLoader constant of that bundle.
	public static string animationPrefabBundle = AssetBundleLoader.animationPrefabBundleURL;
	public static string animationPrefabBundleLocation = AssetBundleLoader.animationPrefabBundleURL;
	public static string animationPrefabBundleUrl = AssetBundleLoader.animationPrefabBundleURL;
	public static string animationPrefabBundleURL = AssetBundleLoader.animationPrefabBundleURL;
	public static string AnimationPrefabURL = AssetBundleLoader.animationPrefabBundleURL;
	public static string blacksmithBundleURL = AssetBundleLoader.blacksmithBundleURL;
	public static string ChaosGateBundlePath = AssetBundleLoader.ChaosGateBundleURL;
	public static string collectionBundleURL = AssetBundleLoader.collectionBundleURL;
	public static string currencyBundleLink = AssetBundleLoader.currencyBundleURL;
	public static string EXTRAS_PATH = AssetBundleLoader.extrasBundleURL;
	public static string FEMALEARMORITEM_PATH = AssetBundleLoader.femaleArmorItemBundleURL;
	public static string femaleArmorItemBundleLink = AssetBundleLoader.femaleArmorItemBundleURL;
	public static string forestSkeletonDataAssetBundle = AssetBundleLoader.forestSkeletonDataAssetBundleURL;
	public static string ForestSkeletonDataAssetBundleURL = AssetBundleLoader.forestSkeletonDataAssetBundleURL;
	public static string iconBundleLink = AssetBundleLoader.iconBundleURL;
	public static string INNERBACKGROUND_PATH = AssetBundleLoader.innerBackgroundBundleURL;
	public static string innerBackgroundBundleLink = AssetBundleLoader.innerBackgroundBundleURL;
	public static string itemItemBundleLink = AssetBundleLoader.itemItemBundleURL;
	public static string ItemItemBundleURL = AssetBundleLoader.itemItemBundleURL;
	public static string ITEMS_PATH = AssetBundleLoader.itemItemBundleURL;
	public static string lobbyAbName = AssetBundleLoader.lobbyBundleURL;
	public static string MALEARMORITEM_PATH = AssetBundleLoader.malearmoritemBundleURL;
	public static string maleArmorItemBundleLink = AssetBundleLoader.malearmoritemBundleURL;
	public static string MATERIAL_PATH = AssetBundleLoader.materialBundleURL;
	public static string materialBundleLink = AssetBundleLoader.materialBundleURL;
	public static string petIconBundleLink = AssetBundleLoader.petIconBundleURL;
	public static string SkillBundleURL = AssetBundleLoader.skillsBundleURL;
	public static string skillsBundle = AssetBundleLoader.skillsBundleURL;
	public static string textBundle = AssetBundleLoader.textBundleURL;
	public static string textBundleLocation = AssetBundleLoader.textBundleURL;
	public static string uiPrefabBundleLocation = AssetBundleLoader.uiPrefabBundleURL;
	public static string uiPrefabBundleUrl = AssetBundleLoader.uiPrefabBundleURL;
	public static string WEAPON_PATH = AssetBundleLoader.weaponBundleURL;
	public static string weaponBundleLink = AssetBundleLoader.weaponBundleURL;
	public static string worldmapBundlePath = AssetBundleLoader.worldmapBundleURL;
	public static string worldmapBundleURL = AssetBundleLoader.worldmapBundleURL;
	/// <summary>
	/// Map bundles are keyed as URL + name + "bundle" + version, e.g. ".../MapResource/bossbundle3".
	/// </summary>
	public static string mapBundleURL = ServerURL.SERVER_URL_MAP;
	public static string MapImageURL = ServerURL.SERVER_URL_MAP;
	public static string MapImageBundle = "bundle";

	/// <summary>
	/// True while the title's asset download runs; a reconnect then restarts the download.
	/// </summary>
	public static bool AssetLoading;
	public static List<UnityEngine.Object> bossMapAsset = new List<UnityEngine.Object>();
	public static List<UnityEngine.Object> mapAsset = new List<UnityEngine.Object>();
	#endregion

	#region Server addresses
	/// <summary>
	/// Scheme and host; URLs append "/DatabasePhp/...".
	/// </summary>
	public static string MainDomainName = "https://www.gameserver.example";
	public static string ReviveURL = ServerURL.SERVER_URL + "Revive/";
	// The inventory loaders join Host + customer + Version + PlayerDataBase + folder + file.
	public static string Host = "https://www.gameserver.example/";
	public static string customer = "DatabasePhp/";
	public static string Version = string.Empty;
	public static string PlayerDataBase = "LoadPlayerData_SP/";
	public static string Player_Inventory = "Player_Inventory/";
	public static string Inventory = "renew_Inventory.php";
	public static string Player_Companion = "Player_Companion/";
	public static string Companion_Inventory = "renew_Companion_Inventory.php";
	#endregion

	#region Character appearance and atlases
	public static AtlasAsset BootsAtlas;
	public static AtlasAsset FaceAtlas;
	public static AtlasAsset GlovestAtlas;
	public static AtlasAsset HairAtlas;
	public static AtlasAsset ShirtAtlas;
	public static AtlasAsset ShortAtlas;
	public static AtlasAsset SwordAtlas;
	public static AtlasAsset OtherBootsAtlas;
	public static AtlasAsset OtherFaceAtlas;
	public static AtlasAsset OtherGlovestAtlas;
	public static AtlasAsset OtherHairAtlas;
	public static AtlasAsset OtherShirtAtlas;
	public static AtlasAsset OtherShortAtlas;
	public static AtlasAsset OtherSwordAtlas;

	// Character select shows both slots: index 0 is the male character, 1 the female.
	public static int[] CharSelAtk = new int[2];
	public static float[] CharSelCrit = new float[2];
	public static int[] CharSelDef = new int[2];
	public static int[] CharSelHp = new int[2];
	public static int[] CharSelMp = new int[2];

	public static int FemaleFace;
	public static int FemaleHair;
	public static string FemaleName;
	public static int FemalePlayerLevel;
	public static int MaleFace;
	public static int MaleHair;
	public static string MaleName;
	public static int MalePlayerLevel;
	public static int Gender;
	#endregion

	#region Companion bonuses
	public static int Companion_UnlockInventory_Count;
	public static float PetAdditionalArmorPointsToPlayer;
	public static float PetAdditionalAttackDamageToPlayer;
	public static float PetAdditionalAttackSpeedToPlayer;
	public static float PetAdditionalCritDamageToPlayer;
	public static float PetAdditionalCritRateToPlayer;
	public static float PetAdditionalDefToPlayer;
	public static float PetAdditionalDodgeRateToPlayer;
	public static float PetAdditionalFreezeToPlayer;
	public static float PetAdditionalHitRateToPlayer;
	public static float PetAdditionalHpRegenToPlayer;
	public static float PetAdditionalMpRegenToPlayer;
	public static float PetAdditionalPoisonToPlayer;
	public static float PetAdditionalReturnDamageToPlayer;
	public static float PetAdditionalSkillBonusDamageToPlayer;
	public static float PetAdditionalStunToPlayer;
	// Companion follow positions 1 to 4 use entries 0 to 3.
	public static float[] PetDistanceToPlayer = new float[4];
	public static float[] PetMovementDistance = new float[4];
	public static float[] PetMinusMovementDistance = new float[4];
	#endregion

	#region Combat stats and bonuses
	public static int BaseStrength;
	public static int BaseIntelligence;
	public static int BaseVitality;
	public static int BaseDexterity;
	public static float BaseAgility;
	public static float BaseCriticalDamage;
	public static int Strength;
	public static int Intelligence;
	public static int Vitality;
	public static int Dexterity;
	public static float Agility;
	public static float CriticalDamage;
	public static int StrengthBonus;
	public static int IntelligenceBonus;
	public static int VitalityBonus;
	public static int DexterityBonus;
	public static int AgilityBonus;

	public static float CurHp;
	public static float MaxHp;
	public static float CurMp;
	public static float MaxMp;
	public static int AttackMin;
	public static int AttackMax;
	public static int Defense;
	public static float ArmorPoints;
	/// <summary>
	/// Highest armour level, set nowhere; the defense formula for higher-level monsters reads it.
	/// </summary>
	public static int ArmorHighestLevel;

	// Bonus totals: added and removed by equipment, accessories, gemstones and the guild;
	// ResetStatBonus clears them.
	public static float AdditionalDamage;
	public static float CriticalDamageBonus;
	public static float CriticalRateBonus;
	public static float HpBonus;
	public static float MpBonus;
	public static float HpRegenBonus;
	public static float MpRegenBonus;
	public static float DefenseBonus;
	public static float PlayerDefensePercentageBonus;
	public static float AccessoryATK;
	public static float AccessoryDefenseBonus;
	public static float CostumeAtkBonus;
	public static float GuildATK;
	public static float GuildDefenseBonus;
	public static float SkillDamageBonus;
	public static float HitRate;
	public static float Dodge;
	public static float ReturnDamage;
	public static float GoldDropBonus;
	public static float ExpBonus;
	public static float StunBonus;
	public static float FreezeBonus;
	public static float PoisonBonus;
	public static int GuildBuff;

	public static float SkillAdditionalAttack;
	public static float SkillAdditionalDefense;
	public static float SkillAdditionalHP;
	public static float SkillAdditionalHPRegen;

	public static float StunDuration;
	public static float FreezeDuration;
	public static float FreezeEffect;
	public static float PoisonDuration;
	public static float PoisonEffectDamage;
	public static bool InabilityToAct;
	public static float PlayerAttackSpeed;
	public static float PlayerMovementSpeed;
	public static float PlayerMovementSpeedTimescale;
	public static float f_zAxis;
	#endregion

	#region Monsters, stages, waves and boss raid
	/// <summary>
	/// Stage numbers index the per-stage arrays: forest stages 0 to 134 and the chaos gate stage
	/// GameManager.CHAOSGATE.
	/// </summary>
	private const int STAGE_COUNT = GameManager.CHAOSGATE + 1;

	public static int StageAvailable;
	public static int TempStageNumber;
	public static int ChangeStageAvail;
	public static int StageStarAcount;
	public static int[] ClearTime = new int[STAGE_COUNT];
	public static int[] TargetTime = new int[STAGE_COUNT];
	public static int[] MaxCombo = new int[STAGE_COUNT];
	public static string[] StageStarCtr = new string[STAGE_COUNT];
	public static int[] ExperienceAdditional = new int[STAGE_COUNT];
	public static int Stage_All_MonsterCount;
	public static int SwordsmanCount;
	public static int TotalWave;
	public static bool LoadPartyStage;

	public static List<string> MonsterName = new List<string>();
	public static string[] MonsterNameSpawn;
	public static List<int> Monster_Level = new List<int>();
	public static List<int> Monster_HP = new List<int>();
	public static List<int> Monster_DEF = new List<int>();
	public static List<int> Monster_AttackMin = new List<int>();
	public static List<int> Monster_AttackMax = new List<int>();
	public static List<int> Monster_CritRate = new List<int>();
	public static List<int> Monster_CritDamage = new List<int>();
	public static List<float> Monster_MovementSpeed = new List<float>();
	public static List<float> Monster_MovementSpeedTimescale = new List<float>();
	public static List<float> Monster_AttackSpeedTimescale = new List<float>();
	public static List<float> Monster_StartDelay = new List<float>();
	public static List<float> Monster_MoveDelay = new List<float>();
	public static List<float> Monster_Attack1Coe = new List<float>();
	public static List<float> Monster_Attack2Coe = new List<float>();
	public static List<float> Monster_Attack3Coe = new List<float>();
	public static List<float> Monster_Attack4Coe = new List<float>();
	public static List<float> Monster_Skill1Coe = new List<float>();
	public static List<float> Monster_Attack1Freq = new List<float>();
	public static List<float> Monster_Attack2Freq = new List<float>();
	public static List<float> Monster_Attack3Freq = new List<float>();
	public static List<float> Monster_Attack4Freq = new List<float>();
	public static List<float> Monster_Skill1Freq = new List<float>();
	public static int[] MonsterEventPoints;
	public static int MonsterEventTotalPoints;
	public static int[] MonsterExperienceBonus;
	public static int MonsterTotalEXPBonus;
	public static int MonsterNeedToKill;
	public static int[] MonsterOfficialLastWave;
	public static int[,] MonsterOfficialSpawnCount;
	public static string[,] MonsterOfficialSpawnPosition;
	public static int MonsterTotal;
	public static int[] MonsterWaveCountEnd;

	public static bool bIsBossRaidInfoRoom;
	public static int BossGetGold;
	public static bool Bossinvite;
	/// <summary>
	/// Sent as "uniqueValue" when a boss raid battle ends; nothing in the tree sets it.
	/// </summary>
	public static string BossMatchedCode;
	public static TeamMainData BossTeamData;
	public static TeamState BossteamState = TeamState.NO;
	public static int BossTeamMemberState;
	/// <summary>
	/// "title,boss,count,member-member/leader+level+companions", companions joined by '@' as
	/// "icon,grade,upgrade"; built by SetBossString.
	/// </summary>
	public static string BossTeamString = string.Empty;
	public static List<TeamMemberData> teamMembers = new List<TeamMemberData>();
	public static string currentBossRoom = string.Empty;
	public static int nBossRaidCount;
	#endregion

	#region Currency, progression and inventory
	public static int PlayerLevel;
	public static int g_nPlayerLevel;
	public static int Expirience;
	/// <summary>
	/// Experience needed per level, indexed by level (GameManager caps the level at 150).
	/// </summary>
	public static float[] RequiredExp = new float[151];
	public static int PlayerGold;
	public static int PlayerGem;
	public static int PlayerStamina;
	public static int PlayerMaxStamina;
	public static int PlayerRequiredStamina;
	public static int PlayerStardust;
	public static int PlayerRequiredStardust;
	public static float CurrentStaminaTimer;
	public static int MaxStaminaTimer;
	public static string PlayerRank;
	public static string PlayerClassRank;
	public static string PlayerReputationPoints = "0";
	public static string CurrentReputationPoints;
	public static string CurrentReputationPointsCurrency;
	public static string PvpPoints;
	/// <summary>
	/// Seconds played since the server last took them; saved by Skip.SavePlayTime.
	/// </summary>
	public static int Player_PlayTime;
	public static int ProgressRate;
	public static int MailCounter;
	public static bool isMining;
	public static bool isAlreadyAchievement;
	public static List<string> AchievementsToNotify = new List<string>();

	public static int Weapon_UnlockInventory_Count;
	public static int Armor_UnlockInventory_Count;
	public static int Accessory_UnlockInventory_Count;
	public static int Consumables_UnlockInventory_Count;
	public static int Material_UnlockInventory_Count;
	public static int Costum_UnlockInventory_Count;

	public static int[] PurchaseGoldPrice = new int[0];
	public static int[] PurchaseGoldTotal = new int[0];
	public static float[] PurchaseGemPrice = new float[0];
	public static int[] PurchaseGemTotal = new int[0];

	public static string MerchantUiScreen = "MerchantPanel";
	public static string MerchantPurchaseUiScreen = "MerchantPurchasePanel";
	#endregion

	#region Party, guild, trade, friends and chat
	/// <summary>
	/// Party size, the player included.
	/// </summary>
	public const int PARTY_MEMBER_MAX = 5;

	public static E_PARTYMASTER ePartyMaster = E_PARTYMASTER.E_NONE;
	public static string PartyID;
	public static int partyMasterID;
	public static int partyMasterViewID;
	public static string partyMasterName;
	public static int nPartyCount;
	public static int MyPartyIndex;
	// The party member lists are parallel: one entry per other member, same index in each.
	public static List<string> partyMembersName = new List<string>();
	public static List<int> partyMembersID = new List<int>();
	public static List<int> partyViewID = new List<int>();
	public static List<int> partyMembersActID = new List<int>();
	public static List<string> partyMembersGender = new List<string>();
	public static List<string> partyMembersLevel = new List<string>();
	public static List<string> partyMembersHP = new List<string>();
	public static List<string> partyMembersMP = new List<string>();
	public static List<string> partyMyNumberCheck = new List<string>();
	public static int[] partyStageAvail = new int[PARTY_MEMBER_MAX];
	/// <summary>
	/// Each member's current world-map stage as text; "-1" means on no stage.
	/// </summary>
	public static string[] partyWorldMapMembersCurrentStage = new string[] { "-1", "-1", "-1", "-1", "-1" };
	/// <summary>
	/// Experience multiplier indexed by the number of players who finished the stage.
	/// </summary>
	public static float[] PartyBonusExperience = new float[PARTY_MEMBER_MAX + 1];
	public static int PartyTotalPlayerAfterFinishStage;
	public static bool partyTransData;
	public static bool Partyinvite;
	public static bool PartyLoading;
	public static bool canLoadParty;
	public static bool bLobbyToWorldWithParty;
	public static string EnterPartyWorldName;

	public static string GuildNames = string.Empty;
	public static int GuildPoition;
	public static bool GuildMemeberApply;
	public static bool GuildLoading;
	/// <summary>The members a guild holds (GuildRankingSlot shows the same 50).</summary>
	public static int g_GuildMemberMaxCount = 50;

	public static bool Tradeinvite;
	public static bool isTradingActive;
	public static string TradeID;
	public static string tradeListing = string.Empty;
	public static int traderType;
	public static int otherTraderGender;
	public static int otherTraderID;
	public static string otherTraderName;
	public static int otherTraderViewID;
	public static List<string> otherPlayerListing = new List<string>();
	public static List<string> otherPlayerListingName = new List<string>();
	public static List<string> friendPlayersList = new List<string>();
	public static List<string> blockedPlayersList = new List<string>();

	public static bool isChatOn;
	public static bool DestroyChat;
	public static int FullChattingView;
	public static bool isChat_RepPoints_Ready;
	public static float Chat_RepPoints_ConstCooldown;
	public static float Chat_RepPoints_CurrentCooldown;
	#endregion

	#region Network, channels, rooms and account
	public static string UserUniqueID;
	public static int UserIDRandNumber;
	public static string FinalUsername;
	public static string EmailAdress;
	public static string emailID;
	/// <summary>
	/// The selected character slot: 0 male, 1 female.
	/// </summary>
	public static int CharacterPlayer;
	public static bool alreadyLogin;
	public static int loginCount;
	public static bool isDualLogin;
	public static bool isDuplicateAccount;
	public static bool isLogout;
	public static bool isCharSelect;
	public static bool isExitSelect;
	public static bool setUp_CharacterSelect;
	public static EBitAccountLoading g_eAccountLoading = EBitAccountLoading.COMPLETE;
	public static bool IsAccountTutorialDone;
	public static bool IsTutorialDisconnect;
	public static bool isConnectedToSocket;
	/// <summary>
	/// Skips the bundle version check of the world map and arena loading.
	/// </summary>
	public static bool DisregardUpdate;
	public static List<string> phpLogString = new List<string>();

	public static PhotonView MyPhotonView;
	/// <summary>
	/// View ID of the local player's PhotonView (MyPhotonView); 0 while it does not exist.
	/// </summary>
	public static int playerViewID
	{
		get { return MyPhotonView != null ? MyPhotonView.viewID : 0; }
	}
	public static string channelToConnect = "Channel1";
	public static string prevToChannel = string.Empty;
	public static string currentChannel = string.Empty;
	public static string currentRoom = string.Empty;
	public static int ChannelNumber;
	/// <summary>
	/// Channel thresholds: [0] busy (above it the channel is Complex), [1] full (channel rooms
	/// hold 100 players).
	/// </summary>
	public static int[] ChannelPlayerCount = new int[] { 50, 100 };
	public static bool hasConnectedToAChannel;
	public static bool connectToJoinedLobby;
	public static int totalFailedJoinRoom;
	public static int DC_Counter;
	/// <summary>
	/// Failed requests in a row before the server error is shown.
	/// </summary>
	public static int NetworkErrorDuration = 5;

	/// <summary>
	/// The battle info values by stat, filled by SetUserStateValue.
	/// </summary>
	public static Dictionary<StateInfo.StateName, object> UserStateData = new Dictionary<StateInfo.StateName, object>();
	#endregion

	#region Tutorial flags and settings
	public static bool IsLobbyFirstTutorialDone;
	public static bool IsLobbySecondTutorialDone;
	public static bool IsForestTutorialDones;
	public static bool IsForestTutorialRewardsDone;
	public static bool IsUpgradeEquipmentTutorialDone;
	public static bool IsInventoryTutorialDone;
	public static bool IsCompanionEquipTutorialDone;
	public static bool IsCompanionStrengthenTutorialDone;
	public static bool isCompanionEvolveTutorialDone;
	public static bool IsSkillTutorialDone;
	public static bool g_bTutorialStart;
	public static bool isPlaycontinueTutorial;
	/// <summary>
	/// Added to the tutorial reward step claimed at the end of the tutorial.
	/// </summary>
	public static int IsTutorialSkip;
	public static bool IsAgreementDone;
	public static bool isAlreadyOpenCafe;
	public static bool IsEventImageShow;
	public static int DoIntro;
	public static bool isDoneIntro;
	public static bool isFromTitleScreen = true;
	public static bool isFromGameSettings;
	public static bool fromCollection;
	public static bool OnReplayButtonClick;
	public static bool isAutoPlay;
	public static bool isAutoRepeat;
	public static bool IsEndTime;

	public static bool AutoHPPotionIsOn;
	public static float AutoHPPotionValue = 0.5f;
	public static bool AutoMPPotionIsOn;
	public static float AutoMPPotionValue = 0.5f;
	public static float BackgroundMusic = 1f;
	public static float SoundEffects = 1f;
	#endregion

	#region Scene flow and maps
	/// <summary>
	/// The scene being entered; the first scene is the title.
	/// </summary>
	public static string SceneName = "TitleScreenVersion2";
	public static string CurMap = string.Empty;
	public static string Character_Location;
	public static string map;
	public static string mapName;
	public static string englishMapName;
	public static int WorldMapNumber;
	public static bool ToIntro;
	public static bool ToLobby;
	public static bool ToWorldMap;
	public static bool ToForest;
	public static bool ToProduction;
	public static bool ToBoss;
	public static bool ToGuildWar;
	public static bool ProducionChannel;
	public static bool InBattleArea;
	public static bool BattleLoading;
	public static bool CharLoading;
	public static bool TapLoading;
	public static bool Entry;
	public static bool EntryImpossible;
	public static bool WaitEntry;
	// Loading tips: LoadingCount lists the tip numbers ("tips n" sprite), LoadingDescription holds
	// each tip's text key by number.
	public static List<int> LoadingCount = new List<int>();
	public static List<string> LoadingDescription = new List<string>();
	#endregion

	#region Methods
	/// <summary>
	/// Creates the monster info lists, empty, before a stage's spawn data is added to them.
	/// </summary>
	public static void Awake()
	{
		MonsterName = new List<string>();
		Monster_Level = new List<int>();
		Monster_HP = new List<int>();
		Monster_DEF = new List<int>();
		Monster_AttackMin = new List<int>();
		Monster_AttackMax = new List<int>();
		Monster_CritRate = new List<int>();
		Monster_CritDamage = new List<int>();
		Monster_MovementSpeed = new List<float>();
		Monster_MovementSpeedTimescale = new List<float>();
		Monster_AttackSpeedTimescale = new List<float>();
		Monster_StartDelay = new List<float>();
		Monster_MoveDelay = new List<float>();
		Monster_Attack1Coe = new List<float>();
		Monster_Attack2Coe = new List<float>();
		Monster_Attack3Coe = new List<float>();
		Monster_Attack4Coe = new List<float>();
		Monster_Skill1Coe = new List<float>();
		Monster_Attack1Freq = new List<float>();
		Monster_Attack2Freq = new List<float>();
		Monster_Attack3Freq = new List<float>();
		Monster_Attack4Freq = new List<float>();
		Monster_Skill1Freq = new List<float>();
	}

	/// <summary>
	/// Starts a stage's monster info from empty: the lists, and the counts that the spawn data
	/// loading adds to (InitializeData).
	/// </summary>
	public static void InitMonsterInfoList()
	{
		Awake();
		MonsterNeedToKill = 0;
		MonsterTotal = 0;
		TotalWave = 0;
	}

	/// <summary>
	/// Hex MD5 of the UTF-8 text, lower case as PHP's md5() gives it; the request signature
	/// ("codec").
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hashBytes;
		using (MD5 md5 = MD5.Create())
		{
			hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt));
		}

		StringBuilder hashString = new StringBuilder(hashBytes.Length * 2);
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString.Append(hashBytes[i].ToString("x2"));
		}
		return hashString.ToString();
	}

	/// <summary>
	/// Sets the loading screen's destination: the flag of _eToScene on and the flags the loading handler
	/// ranks after it (LoadingFirstHandler: intro, lobby, world map, forest, production) off, and the
	/// intro's (no loader clears it); a lobby or world map ranked before it that the caller chose stays
	/// first, and a lobby, or a forest and not the world map, that the caller chose stays in place of the world
	/// map (ForestStageClear: the village, the replay and the next stage).
	/// </summary>
	public static void ChangeToScene(EToScene _eToScene)
	{
		bool chosen = (ToLobby || (ToForest && !ToWorldMap)) && _eToScene == EToScene.WORLDMAP;
		ToIntro = _eToScene == EToScene.INTRO;
		ToLobby = (ToLobby && _eToScene > EToScene.LOBBY) || _eToScene == EToScene.LOBBY;
		ToWorldMap = (ToWorldMap && _eToScene > EToScene.WORLDMAP) || (_eToScene == EToScene.WORLDMAP && !chosen);
		ToForest = (ToForest && _eToScene > EToScene.FOREST) || _eToScene == EToScene.FOREST || (ToForest && chosen);
		ToProduction = _eToScene == EToScene.PRODUCTION;
	}

	/// <summary>
	/// Smooth below the busy threshold, Complex up to the full one, Full from there.
	/// </summary>
	public static ChannelState GetChannelState(int playerCount)
	{
		if (playerCount < ChannelPlayerCount[0])
		{
			return ChannelState.Smooth;
		}
		if (playerCount < ChannelPlayerCount[1])
		{
			return ChannelState.Complex;
		}
		return ChannelState.Full;
	}

	/// <summary>
	/// Clears the bonus totals that equipment, accessories, gemstones and the guild add to, before
	/// a character's equipment is loaded again.
	/// </summary>
	public static void ResetStatBonus()
	{
		StrengthBonus = 0;
		IntelligenceBonus = 0;
		VitalityBonus = 0;
		DexterityBonus = 0;
		AgilityBonus = 0;
		AdditionalDamage = 0;
		CriticalDamageBonus = 0;
		CriticalRateBonus = 0;
		HpBonus = 0;
		MpBonus = 0;
		HpRegenBonus = 0;
		MpRegenBonus = 0;
		DefenseBonus = 0;
		PlayerDefensePercentageBonus = 0;
		AccessoryATK = 0;
		AccessoryDefenseBonus = 0;
		CostumeAtkBonus = 0;
		GuildATK = 0;
		GuildDefenseBonus = 0;
		SkillDamageBonus = 0;
		HitRate = 0;
		Dodge = 0;
		ReturnDamage = 0;
		GoldDropBonus = 0;
		ExpBonus = 0;
		StunBonus = 0;
		FreezeBonus = 0;
		PoisonBonus = 0;
	}

	/// <summary>
	/// Builds the team master's BossTeamString from BossTeamData, teamMembers and the equipped
	/// companions; bossType is the boss dropdown value (BossRaidInfoScreen.BossType).
	/// </summary>
	public static void SetBossString(int bossType)
	{
		List<string> memberNames = new List<string>();
		for (int i = 0; i < teamMembers.Count; i++)
		{
			memberNames.Add(teamMembers[i].Name);
		}

		List<string> companions = new List<string>();
		foreach (PetEquipmentSlot slot in PetPVEEquipmentDataHandler.Instance.PetEquipSlotList)
		{
			if (slot != null && slot.PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED)
			{
				companions.Add(string.Format("{0},{1},{2}", slot.PetItemData.petName, (int)slot.PetItemData.petGrade, slot.PetItemData.petStrengthenLevel));
			}
		}

		BossTeamString = string.Format("{0},{1},{2},{3}/{4}+{5}+{6}",
			BossTeamData.TitleName,
			(BossRaidInfoScreen.BossType)bossType,
			teamMembers.Count,
			string.Join("-", memberNames.ToArray()),
			FinalUsername,
			PlayerLevel,
			string.Join("@", companions.ToArray()));
	}

	/// <summary>
	/// Fills UserStateData with the current value of each stat; a StateInfo.StateName is read from
	/// the member of this class with the same name.
	/// </summary>
	public static void SetUserStateValue()
	{
		foreach (StateInfo.StateName state in System.Enum.GetValues(typeof(StateInfo.StateName)))
		{
			System.Reflection.FieldInfo field = typeof(GameInformation).GetField(state.ToString());
			UserStateData[state] = field != null ? field.GetValue(null) : 0;
		}
	}

	/// <summary>
	/// Version of story bundle i (AssetBundleLoader.StoryBundle(i)); 0 for a bundle with no entry.
	/// </summary>
	public static int StoryBundleVerion(int i)
	{
		return i >= 0 && i < storyBundleVersions.Length ? storyBundleVersions[i] : 0;
	}

	/// <summary>
	/// True once every tutorial is done (the opposite of GameManager.IsTutorial).
	/// </summary>
	public static bool TutorialDone()
	{
		return !Singleton<GameManager>.Instance.IsTutorial();
	}

	private static bool playTimeCounting;
	private static float playTimeStart;

	/// <summary>
	/// Adds the whole seconds played since the last call to Player_PlayTime and saves it, so the
	/// next login sends it to the server. bEnd (on quit) stops the count until the next call.
	/// </summary>
	public static void UpdateCharacter_Playtime(bool bEnd = false)
	{
		float now = Time.realtimeSinceStartup;
		if (playTimeCounting)
		{
			int seconds = (int)(now - playTimeStart);
			Player_PlayTime += seconds;
			playTimeStart += seconds;
		}
		else
		{
			playTimeStart = now;
		}
		playTimeCounting = !bEnd;
		Skip.SavePlayTime();
	}
	#endregion
}
