// Stand-in for the game's PHP back end: the path table (every path the client calls, its root key and the fields its handler reads) and the stand-in's data.
namespace GameServerStandIn
{
	/// <summary>
	/// The table PathTable loads. "data" holds what a new character starts with, the bundle versions and the
	/// (empty) static game data; "fragments" holds answer parts several paths share; "paths" has one entry a
	/// path after /DatabasePhp/ (see PathEntry for the keys and Request for the template language). The comment
	/// before an entry names the client handler that reads the answer.
	/// </summary>
	static class GameServerPaths
	{
		public const string Json = """
{
  "data": {
    // What the server gives a new account: the male (slot 0) and female (slot 1) characters, named after the login's user name.
    "newCharacters": [
      { "name": "$req.emailusername", "gender": 0, "level": 1, "exp": 0, "gold": 0, "gem": 0, "sp": 0,
        "str": 0, "int": 0, "vit": 0, "dex": 0, "agi": 0, "critDmg": 0, "hair": 0, "face": 0,
        "stamina": 20, "maxStamina": 20, "staminaTimer": 0, "maxStaminaTimer": 300,
        "classRank": "", "reputation": 0, "pvpPoints": 0, "charstat": 1, "intro": 0, "tutorial": 0,
        "guild": "", "guildPosition": 0, "guildBuff": 0, "playtime": 0, "attendance": 1,
        "unlock": { "weapon": 20, "armor": 20, "accessory": 20, "consumable": 20, "material": 20, "companion": 20, "costume": 20 },
        "moveSpeed": 1, "moveTimescale": 1, "attackSpeed": 1, "chatCooldown": 0, "chatConstCooldown": 0,
        "costume": [ "0", "0", "0", "0" ], "bossTrials": 3 },
      { "name": "={req.emailusername}2", "gender": 1, "level": 1, "exp": 0, "gold": 0, "gem": 0, "sp": 0,
        "str": 0, "int": 0, "vit": 0, "dex": 0, "agi": 0, "critDmg": 0, "hair": 0, "face": 0,
        "stamina": 20, "maxStamina": 20, "staminaTimer": 0, "maxStaminaTimer": 300,
        "classRank": "", "reputation": 0, "pvpPoints": 0, "charstat": 1, "intro": 0, "tutorial": 0,
        "guild": "", "guildPosition": 0, "guildBuff": 0, "playtime": 0, "attendance": 1,
        "unlock": { "weapon": 20, "armor": 20, "accessory": 20, "consumable": 20, "material": 20, "companion": 20, "costume": 20 },
        "moveSpeed": 1, "moveTimescale": 1, "attackSpeed": 1, "chatCooldown": 0, "chatConstCooldown": 0,
        "costume": [ "0", "0", "0", "0" ], "bossTrials": 3 }
    ],
    // The channels the client lists (ChannelSelectScreen asks for 1 to 50), with the player counts the client reports.
    "channels": [ { "no": 1 }, { "no": 2 }, { "no": 3 }, { "no": 4 }, { "no": 5 }, { "no": 6 }, { "no": 7 }, { "no": 8 }, { "no": 9 }, { "no": 10 }, { "no": 11 }, { "no": 12 }, { "no": 13 }, { "no": 14 }, { "no": 15 }, { "no": 16 }, { "no": 17 }, { "no": 18 }, { "no": 19 }, { "no": 20 }, { "no": 21 }, { "no": 22 }, { "no": 23 }, { "no": 24 }, { "no": 25 }, { "no": 26 }, { "no": 27 }, { "no": 28 }, { "no": 29 }, { "no": 30 }, { "no": 31 }, { "no": 32 }, { "no": 33 }, { "no": 34 }, { "no": 35 }, { "no": 36 }, { "no": 37 }, { "no": 38 }, { "no": 39 }, { "no": 40 }, { "no": 41 }, { "no": 42 }, { "no": 43 }, { "no": 44 }, { "no": 45 }, { "no": 46 }, { "no": 47 }, { "no": 48 }, { "no": 49 }, { "no": 50 } ],
    // BundleVersions.php: the version of each bundle the client names (.../AssetBundles/NewVer3/<name>); the readers split the list and index none of it.
    "bundles": {
      "MapResource": 1, "animationprefabbundle": 1, "arenabundle": 1, "audiobgmbundle": 1, "audiosfxbundle": 1, "backgroundbundle": 1, "barbundle": 1,
      "blacksmithbundle": 1, "bossraid": 1, "bullet1skeletondataassetbundle": 1, "buttonbundle": 1, "chaosgatebundle": 1, "characterskeleton": 1,
      "charselskeletondataassetbundle": 1, "collectionbundle": 1, "comicbundle": 1, "companion1skeletondataassetbundle": 1,
      "companioncutscene1skeletondataassetbundle": 1, "companiondimbundle": 1, "companionhiteffect1skeletondataassetbundle": 1, "currencybundle": 1,
      "event": 1, "extrasbundle": 1, "extrasskeletondataassetbundle": 1, "femalearmoritembundle": 1, "femaleatlasassetbundle": 1, "forestbundle": 1,
      "forestskeletondataassetbundle": 1, "friendbundle": 1, "guildwarsbundle": 1, "headerbundle": 1, "iapassetbundle": 1, "iconbundle": 1,
      "innerbackgroundbundle": 1, "introbundle": 1, "inventorybundle": 1, "itemitembundle": 1, "itemmallbundle": 1, "jsonbundle": 1, "loadingbundle": 1,
      "lobbybundle": 1, "lobbyskeletondataassetbundle": 1, "malearmoritembundle": 1, "maleatlasassetbundle": 1, "map": 1,
      "mapanimation1to8skeletondataassetbundle": 1, "mapbossbundle": 1, "materialbundle": 1, "mine": 1, "monster1skeletondataassetbundle": 1,
      "monster2skeletondataassetbundle": 1, "monster3skeletondataassetbundle": 1, "monster4skeletondataassetbundle": 1, "monster5skeletondataassetbundle":
      1, "monster6skeletondataassetbundle": 1, "monster7skeletondataassetbundle": 1, "monster8skeletondataassetbundle": 1,
      "monster9skeletondataassetbundle": 1, "monsterbossskeletondataassetbundle": 1, "peticonbundle": 1, "petskill1bundle": 1, "pvpbundle": 1,
      "skillsbundle": 1, "spritesheet": 1, "spritesheetprefab": 1, "stagebossbundle": 1, "stagemapbundle": 1, "stagemonsterbundle": 1, "storybundle": 1,
      "swordatlasassetbundle": 1, "textbundle": 1, "tutorialbundle": 1, "uiprefabbundle": 1, "uiprefabbundle2": 1, "weaponbundle": 1, "worldmapbundle": 1 },
    // The static game data the client reads once a session (GameDictionary.gameData); the stand-in holds none of the game's tables.
    "gameData": { "EquipmentItem": [], "Companion_Collection": [], "Comapnion_Stat": [], "Companion_Detail": [], "Companion_EvolveHighGrade": [],
      "Companion_NavigationData": [], "Companion_Skills": [], "Companion_TypeData": [], "Stage_Drop": [], "AttendanceCompensation": [] },
    // The merchant's goods and prices (ServerFunction.15.cs InitializeMerchantData / token list): potions (bag items) and tokens (materials).
    "merchantPotions": [
      {"Item_User": "Player", "Equipment_Name": "Small HP Potion", "Description": "Small HP Potion", "Effect_Rate": 20, "Cooldown": 5, "Price": 100, "Primary_key": 1, "Item_Type": "CONSUMEABLE", "Effect_Type": "HPREGEN"},
      {"Item_User": "Player", "Equipment_Name": "Small MP Potion", "Description": "Small MP Potion", "Effect_Rate": 20, "Cooldown": 5, "Price": 100, "Primary_key": 2, "Item_Type": "CONSUMEABLE", "Effect_Type": "MPREGEN"},
      {"Item_User": "Player", "Equipment_Name": "Medium HP Potion", "Description": "Medium HP Potion", "Effect_Rate": 40, "Cooldown": 5, "Price": 300, "Primary_key": 3, "Item_Type": "CONSUMEABLE", "Effect_Type": "HPREGEN"},
      {"Item_User": "Player", "Equipment_Name": "Medium MP Potion", "Description": "Medium MP Potion", "Effect_Rate": 40, "Cooldown": 5, "Price": 300, "Primary_key": 4, "Item_Type": "CONSUMEABLE", "Effect_Type": "MPREGEN"},
      {"Item_User": "Player", "Equipment_Name": "Large HP Potion", "Description": "Large HP Potion", "Effect_Rate": 60, "Cooldown": 5, "Price": 600, "Primary_key": 5, "Item_Type": "CONSUMEABLE", "Effect_Type": "HPREGEN"},
      {"Item_User": "Player", "Equipment_Name": "Large MP Potion", "Description": "Large MP Potion", "Effect_Rate": 60, "Cooldown": 5, "Price": 600, "Primary_key": 6, "Item_Type": "CONSUMEABLE", "Effect_Type": "MPREGEN"} ],
    "merchantTokens": [
      {"Equipment_Name": "Bronze Level Up Token", "Description": "Bronze Level Up Token", "Price": 1000, "Equipment_ID": 301, "Material_TypeID": 3},
      {"Equipment_Name": "Bronze Rank Up Token", "Description": "Bronze Rank Up Token", "Price": 1000, "Equipment_ID": 302, "Material_TypeID": 3},
      {"Equipment_Name": "Silver Level Up Token", "Description": "Silver Level Up Token", "Price": 3000, "Equipment_ID": 303, "Material_TypeID": 3},
      {"Equipment_Name": "Silver Rank Up Token", "Description": "Silver Rank Up Token", "Price": 3000, "Equipment_ID": 304, "Material_TypeID": 3} ],
    // The skill table (renew_Skills_Info): active (Skill_Type 1) and passive (2) skills, with StatusField, the form field the skill
    // screen sends the skill's status in.
    "skills": [
      {"Skill_ID": 1, "Skill_Name": "Bash", "Skill_Type": 1, "Skill_Max_Level": 5, "Skill_Required_Level": 1, "Skill_Desc": "Bash", "StatusField": "bashStatus"},
      {"Skill_ID": 2, "Skill_Name": "Sword Impact", "Skill_Type": 1, "Skill_Max_Level": 5, "Skill_Required_Level": 1, "Skill_Desc": "Sword Impact", "StatusField": "sword_impact_Status"},
      {"Skill_ID": 6, "Skill_Name": "Charge", "Skill_Type": 1, "Skill_Max_Level": 5, "Skill_Required_Level": 3, "Skill_Desc": "Charge", "StatusField": "chargeStatus"},
      {"Skill_ID": 7, "Skill_Name": "Raging Force", "Skill_Type": 1, "Skill_Max_Level": 5, "Skill_Required_Level": 3, "Skill_Desc": "Raging Force", "StatusField": "raging_forceStatus"},
      {"Skill_ID": 18, "Skill_Name": "Madness", "Skill_Type": 1, "Skill_Max_Level": 5, "Skill_Required_Level": 5, "Skill_Desc": "Madness", "StatusField": "madnessStatus"},
      {"Skill_ID": 9, "Skill_Name": "Sword Cannon", "Skill_Type": 1, "Skill_Max_Level": 5, "Skill_Required_Level": 5, "Skill_Desc": "Sword Cannon", "StatusField": "sword_cannonStatus"},
      {"Skill_ID": 10, "Skill_Name": "Tornado Slash", "Skill_Type": 1, "Skill_Max_Level": 5, "Skill_Required_Level": 8, "Skill_Desc": "Tornado Slash", "StatusField": "tornado_slashStatus"},
      {"Skill_ID": 12, "Skill_Name": "Blade Rain", "Skill_Type": 1, "Skill_Max_Level": 5, "Skill_Required_Level": 8, "Skill_Desc": "Blade Rain", "StatusField": "blade_rainStatus"},
      {"Skill_ID": 16, "Skill_Name": "Fatal Slash", "Skill_Type": 1, "Skill_Max_Level": 5, "Skill_Required_Level": 12, "Skill_Desc": "Fatal Slash", "StatusField": "fatal_slashStatus"},
      {"Skill_ID": 15, "Skill_Name": "Unlimited Blades", "Skill_Type": 1, "Skill_Max_Level": 5, "Skill_Required_Level": 12, "Skill_Desc": "Unlimited Blades", "StatusField": "unlimited_bladesStatus"},
      {"Skill_ID": 8, "Skill_Name": "Physical Training", "Skill_Type": 2, "Skill_Max_Level": 5, "Skill_Required_Level": 1, "Skill_Desc": "Physical Training", "StatusField": "physical_trainingStatus"},
      {"Skill_ID": 11, "Skill_Name": "HP Recovery", "Skill_Type": 2, "Skill_Max_Level": 5, "Skill_Required_Level": 3, "Skill_Desc": "HP Recovery", "StatusField": "hp_recoveryStatus"},
      {"Skill_ID": 13, "Skill_Name": "Vitality Boost", "Skill_Type": 2, "Skill_Max_Level": 5, "Skill_Required_Level": 5, "Skill_Desc": "Vitality Boost", "StatusField": "vitality_boostStatus"},
      {"Skill_ID": 17, "Skill_Name": "Impenetrable Defense", "Skill_Type": 2, "Skill_Max_Level": 5, "Skill_Required_Level": 8, "Skill_Desc": "Impenetrable Defense", "StatusField": "impenetrable_defenseStatus"} ],
    // Each skill's stats by level (renew_Skills_Stats, renew_PassiveStatInfo; the production skills 101 to 108 too), the points a level costs.
    "skillStats": [
      {"Skill_ID": 1, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Damage_Multiplier": 1.6, "Skill_Cooldown": 8, "Skill_MP_Cost": 10, "Skill_Damage_Multiplier_LastHit": 2.0, "Skill_Effect_Chance": 0}, {"Skill_ID": 1, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Damage_Multiplier": 1.85, "Skill_Cooldown": 8, "Skill_MP_Cost": 12, "Skill_Damage_Multiplier_LastHit": 2.25, "Skill_Effect_Chance": 5}, {"Skill_ID": 1, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Damage_Multiplier": 2.1, "Skill_Cooldown": 8, "Skill_MP_Cost": 14, "Skill_Damage_Multiplier_LastHit": 2.5, "Skill_Effect_Chance": 10},
      {"Skill_ID": 1, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Damage_Multiplier": 2.35, "Skill_Cooldown": 8, "Skill_MP_Cost": 16, "Skill_Damage_Multiplier_LastHit": 2.75, "Skill_Effect_Chance": 15}, {"Skill_ID": 1, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Damage_Multiplier": 2.6, "Skill_Cooldown": 8, "Skill_MP_Cost": 18, "Skill_Damage_Multiplier_LastHit": 3.0, "Skill_Effect_Chance": 20}, {"Skill_ID": 1, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Damage_Multiplier": 2.85, "Skill_Cooldown": 8, "Skill_MP_Cost": 20, "Skill_Damage_Multiplier_LastHit": 3.25, "Skill_Effect_Chance": 25},
      {"Skill_ID": 2, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Damage_Multiplier": 1.7, "Skill_Cooldown": 8, "Skill_MP_Cost": 10, "Skill_Damage_Multiplier_LastHit": 2.0, "Skill_Effect_Chance": 0}, {"Skill_ID": 2, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Damage_Multiplier": 1.95, "Skill_Cooldown": 8, "Skill_MP_Cost": 12, "Skill_Damage_Multiplier_LastHit": 2.25, "Skill_Effect_Chance": 5}, {"Skill_ID": 2, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Damage_Multiplier": 2.2, "Skill_Cooldown": 8, "Skill_MP_Cost": 14, "Skill_Damage_Multiplier_LastHit": 2.5, "Skill_Effect_Chance": 10},
      {"Skill_ID": 2, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Damage_Multiplier": 2.45, "Skill_Cooldown": 8, "Skill_MP_Cost": 16, "Skill_Damage_Multiplier_LastHit": 2.75, "Skill_Effect_Chance": 15}, {"Skill_ID": 2, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Damage_Multiplier": 2.7, "Skill_Cooldown": 8, "Skill_MP_Cost": 18, "Skill_Damage_Multiplier_LastHit": 3.0, "Skill_Effect_Chance": 20}, {"Skill_ID": 2, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Damage_Multiplier": 2.95, "Skill_Cooldown": 8, "Skill_MP_Cost": 20, "Skill_Damage_Multiplier_LastHit": 3.25, "Skill_Effect_Chance": 25},
      {"Skill_ID": 6, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Damage_Multiplier": 1.6, "Skill_Cooldown": 8, "Skill_MP_Cost": 10, "Skill_Damage_Multiplier_LastHit": 2.0, "Skill_Effect_Chance": 0}, {"Skill_ID": 6, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Damage_Multiplier": 1.85, "Skill_Cooldown": 8, "Skill_MP_Cost": 12, "Skill_Damage_Multiplier_LastHit": 2.25, "Skill_Effect_Chance": 5}, {"Skill_ID": 6, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Damage_Multiplier": 2.1, "Skill_Cooldown": 8, "Skill_MP_Cost": 14, "Skill_Damage_Multiplier_LastHit": 2.5, "Skill_Effect_Chance": 10},
      {"Skill_ID": 6, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Damage_Multiplier": 2.35, "Skill_Cooldown": 8, "Skill_MP_Cost": 16, "Skill_Damage_Multiplier_LastHit": 2.75, "Skill_Effect_Chance": 15}, {"Skill_ID": 6, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Damage_Multiplier": 2.6, "Skill_Cooldown": 8, "Skill_MP_Cost": 18, "Skill_Damage_Multiplier_LastHit": 3.0, "Skill_Effect_Chance": 20}, {"Skill_ID": 6, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Damage_Multiplier": 2.85, "Skill_Cooldown": 8, "Skill_MP_Cost": 20, "Skill_Damage_Multiplier_LastHit": 3.25, "Skill_Effect_Chance": 25},
      {"Skill_ID": 7, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Damage_Multiplier": 1.7, "Skill_Cooldown": 8, "Skill_MP_Cost": 10, "Skill_Damage_Multiplier_LastHit": 2.0, "Skill_Effect_Chance": 0}, {"Skill_ID": 7, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Damage_Multiplier": 1.95, "Skill_Cooldown": 8, "Skill_MP_Cost": 12, "Skill_Damage_Multiplier_LastHit": 2.25, "Skill_Effect_Chance": 5}, {"Skill_ID": 7, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Damage_Multiplier": 2.2, "Skill_Cooldown": 8, "Skill_MP_Cost": 14, "Skill_Damage_Multiplier_LastHit": 2.5, "Skill_Effect_Chance": 10},
      {"Skill_ID": 7, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Damage_Multiplier": 2.45, "Skill_Cooldown": 8, "Skill_MP_Cost": 16, "Skill_Damage_Multiplier_LastHit": 2.75, "Skill_Effect_Chance": 15}, {"Skill_ID": 7, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Damage_Multiplier": 2.7, "Skill_Cooldown": 8, "Skill_MP_Cost": 18, "Skill_Damage_Multiplier_LastHit": 3.0, "Skill_Effect_Chance": 20}, {"Skill_ID": 7, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Damage_Multiplier": 2.95, "Skill_Cooldown": 8, "Skill_MP_Cost": 20, "Skill_Damage_Multiplier_LastHit": 3.25, "Skill_Effect_Chance": 25},
      {"Skill_ID": 18, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Damage_Multiplier": 1.8, "Skill_Cooldown": 8, "Skill_MP_Cost": 10, "Skill_Damage_Multiplier_LastHit": 2.0, "Skill_Effect_Chance": 0}, {"Skill_ID": 18, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Damage_Multiplier": 2.05, "Skill_Cooldown": 8, "Skill_MP_Cost": 12, "Skill_Damage_Multiplier_LastHit": 2.25, "Skill_Effect_Chance": 5}, {"Skill_ID": 18, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Damage_Multiplier": 2.3, "Skill_Cooldown": 8, "Skill_MP_Cost": 14, "Skill_Damage_Multiplier_LastHit": 2.5, "Skill_Effect_Chance": 10},
      {"Skill_ID": 18, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Damage_Multiplier": 2.55, "Skill_Cooldown": 8, "Skill_MP_Cost": 16, "Skill_Damage_Multiplier_LastHit": 2.75, "Skill_Effect_Chance": 15}, {"Skill_ID": 18, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Damage_Multiplier": 2.8, "Skill_Cooldown": 8, "Skill_MP_Cost": 18, "Skill_Damage_Multiplier_LastHit": 3.0, "Skill_Effect_Chance": 20}, {"Skill_ID": 18, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Damage_Multiplier": 3.05, "Skill_Cooldown": 8, "Skill_MP_Cost": 20, "Skill_Damage_Multiplier_LastHit": 3.25, "Skill_Effect_Chance": 25},
      {"Skill_ID": 9, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Damage_Multiplier": 1.9, "Skill_Cooldown": 8, "Skill_MP_Cost": 10, "Skill_Damage_Multiplier_LastHit": 2.0, "Skill_Effect_Chance": 0}, {"Skill_ID": 9, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Damage_Multiplier": 2.15, "Skill_Cooldown": 8, "Skill_MP_Cost": 12, "Skill_Damage_Multiplier_LastHit": 2.25, "Skill_Effect_Chance": 5}, {"Skill_ID": 9, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Damage_Multiplier": 2.4, "Skill_Cooldown": 8, "Skill_MP_Cost": 14, "Skill_Damage_Multiplier_LastHit": 2.5, "Skill_Effect_Chance": 10},
      {"Skill_ID": 9, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Damage_Multiplier": 2.65, "Skill_Cooldown": 8, "Skill_MP_Cost": 16, "Skill_Damage_Multiplier_LastHit": 2.75, "Skill_Effect_Chance": 15}, {"Skill_ID": 9, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Damage_Multiplier": 2.9, "Skill_Cooldown": 8, "Skill_MP_Cost": 18, "Skill_Damage_Multiplier_LastHit": 3.0, "Skill_Effect_Chance": 20}, {"Skill_ID": 9, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Damage_Multiplier": 3.15, "Skill_Cooldown": 8, "Skill_MP_Cost": 20, "Skill_Damage_Multiplier_LastHit": 3.25, "Skill_Effect_Chance": 25},
      {"Skill_ID": 10, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Damage_Multiplier": 1.5, "Skill_Cooldown": 8, "Skill_MP_Cost": 10, "Skill_Damage_Multiplier_LastHit": 2.0, "Skill_Effect_Chance": 0}, {"Skill_ID": 10, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Damage_Multiplier": 1.75, "Skill_Cooldown": 8, "Skill_MP_Cost": 12, "Skill_Damage_Multiplier_LastHit": 2.25, "Skill_Effect_Chance": 5}, {"Skill_ID": 10, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Damage_Multiplier": 2.0, "Skill_Cooldown": 8, "Skill_MP_Cost": 14, "Skill_Damage_Multiplier_LastHit": 2.5, "Skill_Effect_Chance": 10},
      {"Skill_ID": 10, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Damage_Multiplier": 2.25, "Skill_Cooldown": 8, "Skill_MP_Cost": 16, "Skill_Damage_Multiplier_LastHit": 2.75, "Skill_Effect_Chance": 15}, {"Skill_ID": 10, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Damage_Multiplier": 2.5, "Skill_Cooldown": 8, "Skill_MP_Cost": 18, "Skill_Damage_Multiplier_LastHit": 3.0, "Skill_Effect_Chance": 20}, {"Skill_ID": 10, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Damage_Multiplier": 2.75, "Skill_Cooldown": 8, "Skill_MP_Cost": 20, "Skill_Damage_Multiplier_LastHit": 3.25, "Skill_Effect_Chance": 25},
      {"Skill_ID": 12, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Damage_Multiplier": 1.7, "Skill_Cooldown": 8, "Skill_MP_Cost": 10, "Skill_Damage_Multiplier_LastHit": 2.0, "Skill_Effect_Chance": 0}, {"Skill_ID": 12, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Damage_Multiplier": 1.95, "Skill_Cooldown": 8, "Skill_MP_Cost": 12, "Skill_Damage_Multiplier_LastHit": 2.25, "Skill_Effect_Chance": 5}, {"Skill_ID": 12, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Damage_Multiplier": 2.2, "Skill_Cooldown": 8, "Skill_MP_Cost": 14, "Skill_Damage_Multiplier_LastHit": 2.5, "Skill_Effect_Chance": 10},
      {"Skill_ID": 12, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Damage_Multiplier": 2.45, "Skill_Cooldown": 8, "Skill_MP_Cost": 16, "Skill_Damage_Multiplier_LastHit": 2.75, "Skill_Effect_Chance": 15}, {"Skill_ID": 12, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Damage_Multiplier": 2.7, "Skill_Cooldown": 8, "Skill_MP_Cost": 18, "Skill_Damage_Multiplier_LastHit": 3.0, "Skill_Effect_Chance": 20}, {"Skill_ID": 12, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Damage_Multiplier": 2.95, "Skill_Cooldown": 8, "Skill_MP_Cost": 20, "Skill_Damage_Multiplier_LastHit": 3.25, "Skill_Effect_Chance": 25},
      {"Skill_ID": 16, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Damage_Multiplier": 1.6, "Skill_Cooldown": 8, "Skill_MP_Cost": 10, "Skill_Damage_Multiplier_LastHit": 2.0, "Skill_Effect_Chance": 0}, {"Skill_ID": 16, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Damage_Multiplier": 1.85, "Skill_Cooldown": 8, "Skill_MP_Cost": 12, "Skill_Damage_Multiplier_LastHit": 2.25, "Skill_Effect_Chance": 5}, {"Skill_ID": 16, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Damage_Multiplier": 2.1, "Skill_Cooldown": 8, "Skill_MP_Cost": 14, "Skill_Damage_Multiplier_LastHit": 2.5, "Skill_Effect_Chance": 10},
      {"Skill_ID": 16, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Damage_Multiplier": 2.35, "Skill_Cooldown": 8, "Skill_MP_Cost": 16, "Skill_Damage_Multiplier_LastHit": 2.75, "Skill_Effect_Chance": 15}, {"Skill_ID": 16, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Damage_Multiplier": 2.6, "Skill_Cooldown": 8, "Skill_MP_Cost": 18, "Skill_Damage_Multiplier_LastHit": 3.0, "Skill_Effect_Chance": 20}, {"Skill_ID": 16, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Damage_Multiplier": 2.85, "Skill_Cooldown": 8, "Skill_MP_Cost": 20, "Skill_Damage_Multiplier_LastHit": 3.25, "Skill_Effect_Chance": 25},
      {"Skill_ID": 15, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Damage_Multiplier": 1.5, "Skill_Cooldown": 8, "Skill_MP_Cost": 10, "Skill_Damage_Multiplier_LastHit": 2.0, "Skill_Effect_Chance": 0}, {"Skill_ID": 15, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Damage_Multiplier": 1.75, "Skill_Cooldown": 8, "Skill_MP_Cost": 12, "Skill_Damage_Multiplier_LastHit": 2.25, "Skill_Effect_Chance": 5}, {"Skill_ID": 15, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Damage_Multiplier": 2.0, "Skill_Cooldown": 8, "Skill_MP_Cost": 14, "Skill_Damage_Multiplier_LastHit": 2.5, "Skill_Effect_Chance": 10},
      {"Skill_ID": 15, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Damage_Multiplier": 2.25, "Skill_Cooldown": 8, "Skill_MP_Cost": 16, "Skill_Damage_Multiplier_LastHit": 2.75, "Skill_Effect_Chance": 15}, {"Skill_ID": 15, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Damage_Multiplier": 2.5, "Skill_Cooldown": 8, "Skill_MP_Cost": 18, "Skill_Damage_Multiplier_LastHit": 3.0, "Skill_Effect_Chance": 20}, {"Skill_ID": 15, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Damage_Multiplier": 2.75, "Skill_Cooldown": 8, "Skill_MP_Cost": 20, "Skill_Damage_Multiplier_LastHit": 3.25, "Skill_Effect_Chance": 25},
      {"Skill_ID": 8, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Passive_Effect_Value": 0, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 8, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Passive_Effect_Value": 5, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 8, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Passive_Effect_Value": 10, "Skill_Effect_Time_Interval": 5},
      {"Skill_ID": 8, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Passive_Effect_Value": 15, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 8, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Passive_Effect_Value": 20, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 8, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Passive_Effect_Value": 25, "Skill_Effect_Time_Interval": 5},
      {"Skill_ID": 11, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Passive_Effect_Value": 0, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 11, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Passive_Effect_Value": 5, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 11, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Passive_Effect_Value": 10, "Skill_Effect_Time_Interval": 5},
      {"Skill_ID": 11, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Passive_Effect_Value": 15, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 11, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Passive_Effect_Value": 20, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 11, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Passive_Effect_Value": 25, "Skill_Effect_Time_Interval": 5},
      {"Skill_ID": 13, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Passive_Effect_Value": 0, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 13, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Passive_Effect_Value": 5, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 13, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Passive_Effect_Value": 10, "Skill_Effect_Time_Interval": 5},
      {"Skill_ID": 13, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Passive_Effect_Value": 15, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 13, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Passive_Effect_Value": 20, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 13, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Passive_Effect_Value": 25, "Skill_Effect_Time_Interval": 5},
      {"Skill_ID": 17, "Skill_Level": 0, "Skill_SP_Cost": 1, "Skill_Passive_Effect_Value": 0, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 17, "Skill_Level": 1, "Skill_SP_Cost": 2, "Skill_Passive_Effect_Value": 5, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 17, "Skill_Level": 2, "Skill_SP_Cost": 3, "Skill_Passive_Effect_Value": 10, "Skill_Effect_Time_Interval": 5},
      {"Skill_ID": 17, "Skill_Level": 3, "Skill_SP_Cost": 4, "Skill_Passive_Effect_Value": 15, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 17, "Skill_Level": 4, "Skill_SP_Cost": 5, "Skill_Passive_Effect_Value": 20, "Skill_Effect_Time_Interval": 5}, {"Skill_ID": 17, "Skill_Level": 5, "Skill_SP_Cost": 6, "Skill_Passive_Effect_Value": 25, "Skill_Effect_Time_Interval": 5},
      {"Skill_ID": 101, "Skill_Level": 0, "Skill_SP": 1, "Skill_Effect": 0, "Skill_NextLevel_Effect": 5, "Skill_mine_num": 0}, {"Skill_ID": 101, "Skill_Level": 1, "Skill_SP": 2, "Skill_Effect": 5, "Skill_NextLevel_Effect": 10, "Skill_mine_num": 1}, {"Skill_ID": 101, "Skill_Level": 2, "Skill_SP": 3, "Skill_Effect": 10, "Skill_NextLevel_Effect": 15, "Skill_mine_num": 2},
      {"Skill_ID": 101, "Skill_Level": 3, "Skill_SP": 4, "Skill_Effect": 15, "Skill_NextLevel_Effect": 20, "Skill_mine_num": 3}, {"Skill_ID": 101, "Skill_Level": 4, "Skill_SP": 5, "Skill_Effect": 20, "Skill_NextLevel_Effect": 25, "Skill_mine_num": 4}, {"Skill_ID": 101, "Skill_Level": 5, "Skill_SP": 6, "Skill_Effect": 25, "Skill_NextLevel_Effect": 30, "Skill_mine_num": 5},
      {"Skill_ID": 102, "Skill_Level": 0, "Skill_SP": 1, "Skill_Effect": 0, "Skill_NextLevel_Effect": 5, "Skill_mine_num": 0}, {"Skill_ID": 102, "Skill_Level": 1, "Skill_SP": 2, "Skill_Effect": 5, "Skill_NextLevel_Effect": 10, "Skill_mine_num": 1}, {"Skill_ID": 102, "Skill_Level": 2, "Skill_SP": 3, "Skill_Effect": 10, "Skill_NextLevel_Effect": 15, "Skill_mine_num": 2},
      {"Skill_ID": 102, "Skill_Level": 3, "Skill_SP": 4, "Skill_Effect": 15, "Skill_NextLevel_Effect": 20, "Skill_mine_num": 3}, {"Skill_ID": 102, "Skill_Level": 4, "Skill_SP": 5, "Skill_Effect": 20, "Skill_NextLevel_Effect": 25, "Skill_mine_num": 4}, {"Skill_ID": 102, "Skill_Level": 5, "Skill_SP": 6, "Skill_Effect": 25, "Skill_NextLevel_Effect": 30, "Skill_mine_num": 5},
      {"Skill_ID": 103, "Skill_Level": 0, "Skill_SP": 1, "Skill_Effect": 0, "Skill_NextLevel_Effect": 5, "Skill_mine_num": 0}, {"Skill_ID": 103, "Skill_Level": 1, "Skill_SP": 2, "Skill_Effect": 5, "Skill_NextLevel_Effect": 10, "Skill_mine_num": 1}, {"Skill_ID": 103, "Skill_Level": 2, "Skill_SP": 3, "Skill_Effect": 10, "Skill_NextLevel_Effect": 15, "Skill_mine_num": 2},
      {"Skill_ID": 103, "Skill_Level": 3, "Skill_SP": 4, "Skill_Effect": 15, "Skill_NextLevel_Effect": 20, "Skill_mine_num": 3}, {"Skill_ID": 103, "Skill_Level": 4, "Skill_SP": 5, "Skill_Effect": 20, "Skill_NextLevel_Effect": 25, "Skill_mine_num": 4}, {"Skill_ID": 103, "Skill_Level": 5, "Skill_SP": 6, "Skill_Effect": 25, "Skill_NextLevel_Effect": 30, "Skill_mine_num": 5},
      {"Skill_ID": 104, "Skill_Level": 0, "Skill_SP": 1, "Skill_Effect": 0, "Skill_NextLevel_Effect": 5, "Skill_mine_num": 0}, {"Skill_ID": 104, "Skill_Level": 1, "Skill_SP": 2, "Skill_Effect": 5, "Skill_NextLevel_Effect": 10, "Skill_mine_num": 1}, {"Skill_ID": 104, "Skill_Level": 2, "Skill_SP": 3, "Skill_Effect": 10, "Skill_NextLevel_Effect": 15, "Skill_mine_num": 2},
      {"Skill_ID": 104, "Skill_Level": 3, "Skill_SP": 4, "Skill_Effect": 15, "Skill_NextLevel_Effect": 20, "Skill_mine_num": 3}, {"Skill_ID": 104, "Skill_Level": 4, "Skill_SP": 5, "Skill_Effect": 20, "Skill_NextLevel_Effect": 25, "Skill_mine_num": 4}, {"Skill_ID": 104, "Skill_Level": 5, "Skill_SP": 6, "Skill_Effect": 25, "Skill_NextLevel_Effect": 30, "Skill_mine_num": 5},
      {"Skill_ID": 105, "Skill_Level": 0, "Skill_SP": 1, "Skill_Effect": 0, "Skill_NextLevel_Effect": 5, "Skill_mine_num": 0}, {"Skill_ID": 105, "Skill_Level": 1, "Skill_SP": 2, "Skill_Effect": 5, "Skill_NextLevel_Effect": 10, "Skill_mine_num": 1}, {"Skill_ID": 105, "Skill_Level": 2, "Skill_SP": 3, "Skill_Effect": 10, "Skill_NextLevel_Effect": 15, "Skill_mine_num": 2},
      {"Skill_ID": 105, "Skill_Level": 3, "Skill_SP": 4, "Skill_Effect": 15, "Skill_NextLevel_Effect": 20, "Skill_mine_num": 3}, {"Skill_ID": 105, "Skill_Level": 4, "Skill_SP": 5, "Skill_Effect": 20, "Skill_NextLevel_Effect": 25, "Skill_mine_num": 4}, {"Skill_ID": 105, "Skill_Level": 5, "Skill_SP": 6, "Skill_Effect": 25, "Skill_NextLevel_Effect": 30, "Skill_mine_num": 5},
      {"Skill_ID": 106, "Skill_Level": 0, "Skill_SP": 1, "Skill_Effect": 0, "Skill_NextLevel_Effect": 5, "Skill_mine_num": 0}, {"Skill_ID": 106, "Skill_Level": 1, "Skill_SP": 2, "Skill_Effect": 5, "Skill_NextLevel_Effect": 10, "Skill_mine_num": 1}, {"Skill_ID": 106, "Skill_Level": 2, "Skill_SP": 3, "Skill_Effect": 10, "Skill_NextLevel_Effect": 15, "Skill_mine_num": 2},
      {"Skill_ID": 106, "Skill_Level": 3, "Skill_SP": 4, "Skill_Effect": 15, "Skill_NextLevel_Effect": 20, "Skill_mine_num": 3}, {"Skill_ID": 106, "Skill_Level": 4, "Skill_SP": 5, "Skill_Effect": 20, "Skill_NextLevel_Effect": 25, "Skill_mine_num": 4}, {"Skill_ID": 106, "Skill_Level": 5, "Skill_SP": 6, "Skill_Effect": 25, "Skill_NextLevel_Effect": 30, "Skill_mine_num": 5},
      {"Skill_ID": 107, "Skill_Level": 0, "Skill_SP": 1, "Skill_Effect": 0, "Skill_NextLevel_Effect": 5, "Skill_mine_num": 0}, {"Skill_ID": 107, "Skill_Level": 1, "Skill_SP": 2, "Skill_Effect": 5, "Skill_NextLevel_Effect": 10, "Skill_mine_num": 1}, {"Skill_ID": 107, "Skill_Level": 2, "Skill_SP": 3, "Skill_Effect": 10, "Skill_NextLevel_Effect": 15, "Skill_mine_num": 2},
      {"Skill_ID": 107, "Skill_Level": 3, "Skill_SP": 4, "Skill_Effect": 15, "Skill_NextLevel_Effect": 20, "Skill_mine_num": 3}, {"Skill_ID": 107, "Skill_Level": 4, "Skill_SP": 5, "Skill_Effect": 20, "Skill_NextLevel_Effect": 25, "Skill_mine_num": 4}, {"Skill_ID": 107, "Skill_Level": 5, "Skill_SP": 6, "Skill_Effect": 25, "Skill_NextLevel_Effect": 30, "Skill_mine_num": 5},
      {"Skill_ID": 108, "Skill_Level": 0, "Skill_SP": 1, "Skill_Effect": 0, "Skill_NextLevel_Effect": 5, "Skill_mine_num": 0}, {"Skill_ID": 108, "Skill_Level": 1, "Skill_SP": 2, "Skill_Effect": 5, "Skill_NextLevel_Effect": 10, "Skill_mine_num": 1}, {"Skill_ID": 108, "Skill_Level": 2, "Skill_SP": 3, "Skill_Effect": 10, "Skill_NextLevel_Effect": 15, "Skill_mine_num": 2},
      {"Skill_ID": 108, "Skill_Level": 3, "Skill_SP": 4, "Skill_Effect": 15, "Skill_NextLevel_Effect": 20, "Skill_mine_num": 3}, {"Skill_ID": 108, "Skill_Level": 4, "Skill_SP": 5, "Skill_Effect": 20, "Skill_NextLevel_Effect": 25, "Skill_mine_num": 4}, {"Skill_ID": 108, "Skill_Level": 5, "Skill_SP": 6, "Skill_Effect": 25, "Skill_NextLevel_Effect": 30, "Skill_mine_num": 5} ],
    // The in-app packs and costume products by product id ({ ID, PossBuyCount, CharacterBuyCount, Price, SpriteName, Items: [ { ItemName,
    // ItemType, ItemCount } ] }): the pack IAPManager names, and each costume CostumStore.GetProductID names.
    "iapPacks": {
      "legendsofastra.pack.03": {"ID": "legendsofastra.pack.03", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "Pack03", "Items": [{"ItemName": "Diamond", "ItemType": "gem", "ItemCount": 500}]},
      "legendsofastra.campus.male_set": {"ID": "legendsofastra.campus.male_set", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 22000, "SpriteName": "legendsofastra.campus.male_set", "Items": [{"ItemName": "legendsofastra.campus.male_set", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.campus.male_shirt": {"ID": "legendsofastra.campus.male_shirt", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.campus.male_shirt", "Items": [{"ItemName": "legendsofastra.campus.male_shirt", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.campus.male_pants": {"ID": "legendsofastra.campus.male_pants", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.campus.male_pants", "Items": [{"ItemName": "legendsofastra.campus.male_pants", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.campus.female_set": {"ID": "legendsofastra.campus.female_set", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 22000, "SpriteName": "legendsofastra.campus.female_set", "Items": [{"ItemName": "legendsofastra.campus.female_set", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.campus.female_shirt": {"ID": "legendsofastra.campus.female_shirt", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.campus.female_shirt", "Items": [{"ItemName": "legendsofastra.campus.female_shirt", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.campus.female_pants": {"ID": "legendsofastra.campus.female_pants", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.campus.female_pants", "Items": [{"ItemName": "legendsofastra.campus.female_pants", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok1.male_set": {"ID": "legendsofastra.hanbok1.male_set", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 22000, "SpriteName": "legendsofastra.hanbok1.male_set", "Items": [{"ItemName": "legendsofastra.hanbok1.male_set", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok1.male_shirt": {"ID": "legendsofastra.hanbok1.male_shirt", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.hanbok1.male_shirt", "Items": [{"ItemName": "legendsofastra.hanbok1.male_shirt", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok1.male_pants": {"ID": "legendsofastra.hanbok1.male_pants", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.hanbok1.male_pants", "Items": [{"ItemName": "legendsofastra.hanbok1.male_pants", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok1.female_set": {"ID": "legendsofastra.hanbok1.female_set", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 22000, "SpriteName": "legendsofastra.hanbok1.female_set", "Items": [{"ItemName": "legendsofastra.hanbok1.female_set", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok1.female_shirt": {"ID": "legendsofastra.hanbok1.female_shirt", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.hanbok1.female_shirt", "Items": [{"ItemName": "legendsofastra.hanbok1.female_shirt", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok1.female_pants": {"ID": "legendsofastra.hanbok1.female_pants", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.hanbok1.female_pants", "Items": [{"ItemName": "legendsofastra.hanbok1.female_pants", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok2.male_set": {"ID": "legendsofastra.hanbok2.male_set", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 22000, "SpriteName": "legendsofastra.hanbok2.male_set", "Items": [{"ItemName": "legendsofastra.hanbok2.male_set", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok2.male_shirt": {"ID": "legendsofastra.hanbok2.male_shirt", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.hanbok2.male_shirt", "Items": [{"ItemName": "legendsofastra.hanbok2.male_shirt", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok2.male_pants": {"ID": "legendsofastra.hanbok2.male_pants", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.hanbok2.male_pants", "Items": [{"ItemName": "legendsofastra.hanbok2.male_pants", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok2.female_set": {"ID": "legendsofastra.hanbok2.female_set", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 22000, "SpriteName": "legendsofastra.hanbok2.female_set", "Items": [{"ItemName": "legendsofastra.hanbok2.female_set", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok2.female_shirt": {"ID": "legendsofastra.hanbok2.female_shirt", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.hanbok2.female_shirt", "Items": [{"ItemName": "legendsofastra.hanbok2.female_shirt", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.hanbok2.female_pants": {"ID": "legendsofastra.hanbok2.female_pants", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.hanbok2.female_pants", "Items": [{"ItemName": "legendsofastra.hanbok2.female_pants", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.party.male_set": {"ID": "legendsofastra.party.male_set", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 22000, "SpriteName": "legendsofastra.party.male_set", "Items": [{"ItemName": "legendsofastra.party.male_set", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.party.male_shirt": {"ID": "legendsofastra.party.male_shirt", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.party.male_shirt", "Items": [{"ItemName": "legendsofastra.party.male_shirt", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.party.male_pants": {"ID": "legendsofastra.party.male_pants", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.party.male_pants", "Items": [{"ItemName": "legendsofastra.party.male_pants", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.party.female_set": {"ID": "legendsofastra.party.female_set", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 22000, "SpriteName": "legendsofastra.party.female_set", "Items": [{"ItemName": "legendsofastra.party.female_set", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.party.female_shirt": {"ID": "legendsofastra.party.female_shirt", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.party.female_shirt", "Items": [{"ItemName": "legendsofastra.party.female_shirt", "ItemType": "costumeset", "ItemCount": 1}]},
      "legendsofastra.party.female_pants": {"ID": "legendsofastra.party.female_pants", "PossBuyCount": 1, "CharacterBuyCount": 0, "Price": 11000, "SpriteName": "legendsofastra.party.female_pants", "Items": [{"ItemName": "legendsofastra.party.female_pants", "ItemType": "costumeset", "ItemCount": 1}]} },
    // The item mall's catalogue (renew_ItemMall_DataList rows: ItemMall_ID, ItemMall_TypeID 1 stamina, 2 gold, 5 companion (13 to 15,
    // the draws ItemMallConfirmPurchaseScreen animates), 6 gemstone, 7 consumable, 8 token; Title "count#name", Client_Icon, Currency_ID 1
    // gold, 2 diamonds, Amount, isBestValue, Description, Icon_BG) and what a purchase gives, times the count bought: Stamina, Gold,
    // Count of an Item (bag row) or Material, or the Companion of data.companions.
    "itemMall": [
      { "ItemMall_ID": 1, "ItemMall_TypeID": 1, "Title": "10#Stamina", "Client_Icon": "Stamina", "Currency_ID": 2, "Amount": 10, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Stamina": 10 },
      { "ItemMall_ID": 2, "ItemMall_TypeID": 2, "Title": "10000#Gold", "Client_Icon": "Gold", "Currency_ID": 2, "Amount": 50, "isBestValue": 1, "Description": "Description", "Icon_BG": "", "Gold": 10000 },
      { "ItemMall_ID": 13, "ItemMall_TypeID": 5, "Title": "1#Wolf", "Client_Icon": "Wolf", "Currency_ID": 2, "Amount": 100, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Companion": "Wolf" },
      { "ItemMall_ID": 14, "ItemMall_TypeID": 5, "Title": "1#Bear", "Client_Icon": "Bear", "Currency_ID": 2, "Amount": 200, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Companion": "Bear" },
      { "ItemMall_ID": 15, "ItemMall_TypeID": 5, "Title": "1#Fairy", "Client_Icon": "Fairy", "Currency_ID": 2, "Amount": 300, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Companion": "Fairy" },
      { "ItemMall_ID": 21, "ItemMall_TypeID": 6, "Title": "1#Ruby Stone", "Client_Icon": "Ruby Stone", "Currency_ID": 2, "Amount": 30, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "Ruby Stone", "Desc": "Ruby Stone", "Material_EquipmentID": 401, "Material_TypeID": 2, "Sell_Price": 10 } },
      { "ItemMall_ID": 22, "ItemMall_TypeID": 7, "Title": "5#Large HP Potion", "Client_Icon": "Large HP Potion", "Currency_ID": 1, "Amount": 2500, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 5,
        "Item": { "Item": "Large HP Potion", "Desc": "Large HP Potion", "Price": 600, "Effect_Rate": 60, "Max_Cooldown": 5, "Item_ID": 5, "Item_Type": "CONSUMEABLE", "Effect_Type": "HPREGEN" } },
      { "ItemMall_ID": 23, "ItemMall_TypeID": 7, "Title": "1#Blessed Potion(Gold)", "Client_Icon": "Blessed Potion(Gold)", "Currency_ID": 2, "Amount": 50, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Item": { "Item": "Blessed Potion(Gold)", "Desc": "Blessed Potion(Gold)", "Price": 0, "Effect_Rate": 0, "Max_Cooldown": 0, "Item_ID": 16, "Item_Type": "CONSUMEABLE", "Effect_Type": "SPECIAL" } },
      { "ItemMall_ID": 24, "ItemMall_TypeID": 7, "Title": "1#Blessed Potion(Exp)", "Client_Icon": "Blessed Potion(Exp)", "Currency_ID": 2, "Amount": 50, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Item": { "Item": "Blessed Potion(Exp)", "Desc": "Blessed Potion(Exp)", "Price": 0, "Effect_Rate": 0, "Max_Cooldown": 0, "Item_ID": 17, "Item_Type": "CONSUMEABLE", "Effect_Type": "SPECIAL" } },
      { "ItemMall_ID": 25, "ItemMall_TypeID": 7, "Title": "1#Gold Fragment Box", "Client_Icon": "ItemMall Gold Fragment Box", "Currency_ID": 2, "Amount": 80, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "Gold Fragment Box", "Desc": "Gold Fragment Box", "Material_EquipmentID": 324, "Material_TypeID": 4, "Sell_Price": 0 } },
      { "ItemMall_ID": 26, "ItemMall_TypeID": 7, "Title": "1#TreasureBox", "Client_Icon": "TreasureBox", "Currency_ID": 2, "Amount": 60, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "TreasureBox", "Desc": "TreasureBox", "Material_EquipmentID": 330, "Material_TypeID": 4, "Sell_Price": 0 } },
      { "ItemMall_ID": 30, "ItemMall_TypeID": 7, "Title": "#Inventory Expansion", "Client_Icon": "Bag", "Currency_ID": 2, "Amount": 100, "isBestValue": 0, "Description": "Description", "Icon_BG": "" },
      { "ItemMall_ID": 31, "ItemMall_TypeID": 8, "Title": "1#Gold Level Up Token", "Client_Icon": "Gold Level Up Token", "Currency_ID": 2, "Amount": 100, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "Gold Level Up Token", "Desc": "Gold Level Up Token", "Material_EquipmentID": 305, "Material_TypeID": 3, "Sell_Price": 0 } },
      { "ItemMall_ID": 32, "ItemMall_TypeID": 8, "Title": "1#Gold Rank Up Token", "Client_Icon": "Gold Rank Up Token", "Currency_ID": 2, "Amount": 100, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "Gold Rank Up Token", "Desc": "Gold Rank Up Token", "Material_EquipmentID": 306, "Material_TypeID": 3, "Sell_Price": 0 } } ],
    // The companions (the inventory row a new one starts as, with the collection's Pet_Name, Pet_Grade (stars), Value (stage),
    // Navigation and Pet_type; Companion_Kind 1 is a premium one, CompanionPremium's list).
    "companions": [
      { "Companion": "Wolf", "Grade": "ONESTAR", "CompanionType": "Fighter", "Level": 1, "AttackMin": 5, "AttackMax": 9, "HP": 100, "Defense": 3, "CritRate": 1,
        "Price": 100, "CompanionSkill": "Bite", "CompanionSkillCooldown": 10, "Companion_Skill_DamageMultiplier": 1.5, "StrengthenLevel": 0, "MaxStrengthenLevel": 5,
        "ReqExp": 100, "CurExp": 0, "Loyalty": 0, "CompanionMovementSpeed": 1, "MS_Timescale": 1, "ASPD_Timescale": 1, "Companion_Kind": 0,
        "Pet_Name": "Wolf", "Pet_Grade": 1, "Value": "1", "Navigation": "1", "Pet_type": "1" },
      { "Companion": "Bear", "Grade": "TWOSTAR", "CompanionType": "Tank", "Level": 1, "AttackMin": 4, "AttackMax": 7, "HP": 180, "Defense": 6, "CritRate": 1,
        "Price": 200, "CompanionSkill": "Roar", "CompanionSkillCooldown": 12, "Companion_Skill_DamageMultiplier": 1.2, "StrengthenLevel": 0, "MaxStrengthenLevel": 5,
        "ReqExp": 100, "CurExp": 0, "Loyalty": 0, "CompanionMovementSpeed": 1, "MS_Timescale": 1, "ASPD_Timescale": 1, "Companion_Kind": 0,
        "Pet_Name": "Bear", "Pet_Grade": 2, "Value": "2", "Navigation": "1", "Pet_type": "2" },
      { "Companion": "Fairy", "Grade": "THREESTAR", "CompanionType": "Support", "Level": 1, "AttackMin": 6, "AttackMax": 10, "HP": 90, "Defense": 2, "CritRate": 3,
        "Price": 300, "CompanionSkill": "Blessing", "CompanionSkillCooldown": 15, "Companion_Skill_DamageMultiplier": 1.0, "StrengthenLevel": 0, "MaxStrengthenLevel": 5,
        "ReqExp": 100, "CurExp": 0, "Loyalty": 0, "CompanionMovementSpeed": 1, "MS_Timescale": 1, "ASPD_Timescale": 1, "Companion_Kind": 1,
        "Pet_Name": "Fairy", "Pet_Grade": 3, "Value": "3", "Navigation": "1", "Pet_type": "3" } ],
    // What a box (a material, by its Material_EquipmentID) gives when opened (OpenItemBox): bag items and materials.
    "itemBoxes": {
      "330": { "Items": [ { "Item": "Large HP Potion", "Desc": "Large HP Potion", "Price": 600, "Count": 3, "Effect_Rate": 60, "Max_Cooldown": 5, "Item_ID": 5,
        "Item_Type": "CONSUMEABLE", "Effect_Type": "HPREGEN", "Status": "UNEQUIPPED" } ],
        "Materials": [ { "Material": "Moon Stone", "Desc": "Moon Stone", "Count": 2, "Material_EquipmentID": 501, "Material_TypeID": 1, "EquipmentSlot": 0, "Bonus_ID": 0,
          "Bonus_Rate": 0, "Sell_Price": 10 } ] } },
    // What a fragment box (Material_EquipmentID 317, 324 to 327) gives: life fragments (Frag), Sun Stones and Moon Stones.
    "fragmentBoxes": {
      "317": { "Frag": "Life Fragment", "FragCount": 5, "Sun": "Sun Stone", "SunCount": 1, "Moon": "Moon Stone", "MoonCount": 1 },
      "324": { "Frag": "Life Fragment", "FragCount": 20, "Sun": "Sun Stone", "SunCount": 3, "Moon": "Moon Stone", "MoonCount": 3 },
      "325": { "Frag": "Life Fragment", "FragCount": 10, "Sun": "Sun Stone", "SunCount": 2, "Moon": "Moon Stone", "MoonCount": 2 },
      "326": { "Frag": "Life Fragment", "FragCount": 10, "Sun": "Sun Stone", "SunCount": 1, "Moon": "Moon Stone", "MoonCount": 2 },
      "327": { "Frag": "Life Fragment", "FragCount": 10, "Sun": "Sun Stone", "SunCount": 2, "Moon": "Moon Stone", "MoonCount": 1 } },
    // The stones a fragment box gives, as bag materials.
    "stones": { "Sun Stone": { "Material": "Sun Stone", "Desc": "Sun Stone", "Material_EquipmentID": 502, "Material_TypeID": 1, "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 },
      "Moon Stone": { "Material": "Moon Stone", "Desc": "Moon Stone", "Material_EquipmentID": 501, "Material_TypeID": 1, "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 } },
    // The blessed potions (by item name): which buff (BlessedPotionInfo's VGold* / VExp*) and for how many seconds.
    "blessedPotions": { "Blessed Potion(Gold)": { "kind": "Gold", "seconds": 3600 }, "Blessed Potion(Exp)": { "kind": "Exp", "seconds": 3600 } },
    // What one upgrade level adds (Calculate_Upgraded_Equipment_Next_Stats): attack min and max, defence.
    "upgradeGain": { "attackMin": 3, "attackMax": 4, "defense": 2 },
    // The production skills (names as the jsonbundle's ProductionSkillData names them) by the key renew_skills_MakeEquipped answers them under.
    "productionSkills": { "Portion_Rebate": "Production Skill 101", "Potion_manufacturing": "Production Skill 102", "Function_Potion": "Production Skill 103",
      "Enhancement_Mastery": "Production Skill 104", "Discount": "Production Skill 105", "Fusion_Mastery": "Production Skill 106", "Mine": "Production Skill 107",
      "Get_Gold": "Production Skill 108" },
    "productionSkillIds": { "Portion_Rebate": 101, "Potion_manufacturing": 102, "Function_Potion": 103, "Enhancement_Mastery": 104, "Discount": 105,
      "Fusion_Mastery": 106, "Mine": 107, "Get_Gold": 108 },
    // Other players' market listings the store starts with (kind 5 materials, tab 7), as renew_Add_Item keeps a listing.
    "market": [
      { "MARKET_ID": 9001, "market": 1, "kind": 5, "type": 7, "seller": 900001, "sellerSlot": 0, "owner": "900001-0", "ITEM_NAME": "Moon Stone", "ITEM_STAR": 0,
        "GOLD_PRICE": 300, "DIA_PRICE": 0, "ITEM_EXPIRATION": 259200, "UPGRADE_LEVEL": 0, "ITEM_COUNT": 5, "INVENTORY_ID": 9001,
        "ItemData": { "Material": "Moon Stone", "Desc": "Moon Stone", "Count": 5, "Inventory_ID": 9001, "Material_EquipmentID": 501, "Material_TypeID": 1,
          "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 }, "GemstoneData": [] },
      { "MARKET_ID": 9002, "market": 1, "kind": 5, "type": 7, "seller": 900002, "sellerSlot": 0, "owner": "900002-0", "ITEM_NAME": "Sun Stone", "ITEM_STAR": 0,
        "GOLD_PRICE": 0, "DIA_PRICE": 20, "ITEM_EXPIRATION": 259200, "UPGRADE_LEVEL": 0, "ITEM_COUNT": 3, "INVENTORY_ID": 9002,
        "ItemData": { "Material": "Sun Stone", "Desc": "Sun Stone", "Count": 3, "Inventory_ID": 9002, "Material_EquipmentID": 502, "Material_TypeID": 1,
          "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 }, "GemstoneData": [] } ],
    // Where an inventory kind (1 weapon, 2 armour, 3 companion, 4 item, 5 material, as the market and gem pages number them) is
    // kept, its id field and the fields a market listing shows.
    "marketKinds": {
      "1": { "list": "weapons", "id": "InventoryID", "name": "Equipment_Name", "star": "Star_Grade", "upgrade": "Upgrade_Level", "gems": "weaponGems" },
      "2": { "list": "armors", "id": "InventoryID", "name": "Equipment_Name", "star": "Star_Grade", "upgrade": "Upgrade_Level", "gems": "armorGems" },
      "3": { "list": "companions", "id": "CompanionID", "name": "Companion", "star": "Grade", "upgrade": "StrengthenLevel" },
      "4": { "list": "items", "id": "Item_ID", "name": "Item", "count": "Count" },
      "5": { "list": "materials", "id": "Inventory_ID", "name": "Material", "count": "Count" } },
    // What the bag's sell and dismantle view (InventoryBundleSellScreen) sends, by inventoryType (1 weapon, 2 armour, 3 accessory): where it
    // is kept, its id field, its gems, and the fragment (a material) a dismantle gives.
    "sellKinds": {
      "1": { "list": "weapons", "id": "InventoryID", "gems": "weaponGems", "fragment": { "Material": "Weapon fragment", "Desc": "Weapon fragment",
        "Material_EquipmentID": 601, "Material_TypeID": 1, "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 5 } },
      "2": { "list": "armors", "id": "InventoryID", "gems": "armorGems", "fragment": { "Material": "Armor fragment", "Desc": "Armor fragment",
        "Material_EquipmentID": 602, "Material_TypeID": 1, "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 5 } },
      "3": { "list": "accessories", "id": "InventoryAccessoryID", "gems": "accessoryGems" } },
    // The market tab (TradeScreen.LoadTradeType) of a listing: by kind, and for armour by its EquipmentType.
    "marketCategories": { "1": 1, "1WEAPON": 1, "2SHIRT": 2, "2GAUNTLET": 3, "2PANTS": 4, "2SHOES": 5, "3": 6, "4": 7, "5": 7 },
    // The star grade names as numbers (the market list's ITEM_STAR is read with int.Parse).
    "starGrades": { "ONESTAR": 1, "TWOSTAR": 2, "THREESTAR": 3, "FOURSTAR": 4, "FIVESTAR": 5, "SIXSTAR": 6 },
    // The listing durations in seconds, by the duration number TradeConfirmationScreen sends (30 mins, 1 hour, 1, 2, 3 days).
    "marketDurations": [ 1800, 3600, 86400, 172800, 259200 ],
    // The gold fee of a listing by its duration number (TradeToScreen.OnDurationValueChange).
    "marketFees": [ 5000, 10000, 15000, 20000, 25000 ],
    // Market currency 1 gold, 2 diamonds: the listing's price field, the character's field and the code when it runs short.
    "currencyPrice": { "1": "GOLD_PRICE", "2": "DIA_PRICE" },
    "currencyWallet": { "1": "gold", "2": "gem" },
    "currencyLack": { "1": -16, "2": -17 }
  },

  "fragments": {
    // renew_Inventory and the saves that hand the root to WeaponSetting/ArmorSetting/AccessorySetting/ItemSetting/MaterialSetting/CostumeSetting.
    "inventory": {
      "Inventory": { "retCode": 1 },
      "Weapon_Inventory": { "retCode": 1, "WeaponInventoryData": { "$each": "$char.weapons" }, "WeaponGemstoneData": { "$each": "$char.weaponGems" } },
      "Armor_Inventory": { "retCode": 1, "ArmorInventoryData": { "$each": "$char.armors" }, "ArmorGemstoneData": { "$each": "$char.armorGems" } },
      "Accessory_Inventory": { "retCode": 1, "AccessoryInventoryData": { "$each": "$char.accessories" } },
      "Item_Inventory": { "retCode": 1, "Gold": "$char.gold", "Gem": "$char.gem", "Stamina": "$char.stamina", "ItemInventoryData": { "$each": "$char.items" } },
      "Material_Inventory": { "retCode": 1, "MaterialInventoryData": { "$each": "$char.materials" } },
      "ArmorCostumeInventory": { "retCode": 1, "CostumeInventoryData": { "$each": "$char.costumes" }, "CostumeInventoryBonusData": [] }
    },
    // ServerFunction.9.cs MonsterSpawn / ServerFunction.8.cs ChaosMonster: the 32 keys GetString flattens, from the stage's row of the
    // game's spawn table in $var.spawn (empty when it has none); Gold and Dia are the character's (InitializeData.InitMonsterInfo).
    "monsters": { "Monster_Name": "$var.spawn.Monster_Name|[]", "Monster_Level": "$var.spawn.Monster_Level|[]", "Monster_AttackMIN": "$var.spawn.Monster_AttackMIN|[]",
      "Monster_AttackMAX": "$var.spawn.Monster_AttackMAX|[]", "Monster_HP": "$var.spawn.Monster_HP|[]", "Monster_DEF": "$var.spawn.Monster_DEF|[]",
      "Monster_CritRate": "$var.spawn.Monster_CritRate|[]", "Monster_CritDamage": "$var.spawn.Monster_CritDamage|[]", "Monster_MovementSpeed": "$var.spawn.Monster_MovementSpeed|[]",
      "Delay1": "$var.spawn.Delay1|[]", "Delay2": "$var.spawn.Delay2|[]", "Wave_Info": "$var.spawn.Wave_Info|[]", "Etc": "$var.spawn.Etc|[]",
      "MS_TimeScale": "$var.spawn.MS_TimeScale|[]", "ASPD_TimeScale": "$var.spawn.ASPD_TimeScale|[]", "Postion": "$var.spawn.Postion|[]",
      "Event_Points": "$var.spawn.Event_Points|[]", "Bonus_Exp": "$var.spawn.Bonus_Exp|[]", "Gold": "$char.gold", "Dia": "$char.gem",
      "Last_Wave": "$var.spawn.Last_Wave|[]", "Attack1": "$var.spawn.Attack1|[]", "Attack2": "$var.spawn.Attack2|[]", "Attack3": "$var.spawn.Attack3|[]",
      "Attack4": "$var.spawn.Attack4|[]", "Monster_Skill": "$var.spawn.Monster_Skill|[]", "Attack_Frequency1": "$var.spawn.Attack_Frequency1|[]",
      "Attack_Frequency2": "$var.spawn.Attack_Frequency2|[]", "Attack_Frequency3": "$var.spawn.Attack_Frequency3|[]",
      "Attack_Frequency4": "$var.spawn.Attack_Frequency4|[]", "Skill_Frequency": "$var.spawn.Skill_Frequency|[]", "ToTal_Monster": "$var.spawn.ToTal_Monster|[]" },
    // A market listing as renewMarket.Item_List reads it, for a listing in $it (isOWNER 1 for the requester's own).
    "marketRow": { "MARKET_ID": "$it.MARKET_ID", "ITEM_NAME": "$it.ITEM_NAME", "ITEM_STAR": "$it.ITEM_STAR", "GOLD_PRICE": "$it.GOLD_PRICE",
      "DIA_PRICE": "$it.DIA_PRICE", "ITEM_EXPIRATION": "$it.ITEM_EXPIRATION", "UPGRADE_LEVEL": "$it.UPGRADE_LEVEL", "ITEM_COUNT": "$it.ITEM_COUNT",
      "isOWNER": "$eq:it.owner,var.me", "INVENTORY_ID": "$it.INVENTORY_ID", "type": "$it.type" },
    // The row the renew friend lists read (renewFriend.cs), for a stored character in $it.
    "friendRow": { "Player_Name": "$it.name", "Player_Level": "$it.level", "Player_ID": "$it.id", "Player_Chargen": "$it.slot",
      "Player_Active_Date": "$now", "PlayerStatus": "Online", "Channel": 1 },
    // A guild member row (ServerFunction.Guild.cs GetGuildPlayerData), for the requesting character.
    "member": { "Guild_Player_CharID": "$char.id", "Guild_Player_CharGen": "$char.slot", "Guild_PlayerCharacterName": "$char.name",
      "Guild_Player_Position": 8, "Guild_Attendance_Check": 0, "PlayerStatus": "Online", "Guild_Player_Active_Date": "$now",
      "Guild_Join_Check": 1, "Guild_Player_Level": "$char.level" }
  },

  "paths": [
    // ---------------- login and account ----------------
    // ServerFunction.2.3.cs renewLogin.IncreaseDualLoginCount
    { "path": "Login/renew_IncreaseDualLoginCount.php", "open": true, "do": [ { "op": "loginCount" } ],
      "json": { "IncreaseDualLoginCount": { "retCode": 1, "loginTemp": "$var.loginCount" } } },
    // ServerFunction.2.3.cs renewLogin.CheckLogin: uuID, GrandSword_Account_ID and encryptionKey read with ToString()/AsInt.
    { "path": "Login/renew_PlayerLogin.php", "open": true,
      "do": [ { "op": "login" },
              { "set": { "acc.emailusername": "$req.emailusername", "acc.acctype": "$req.acctype" } },
              { "unless": "$has:acc.emailAddress", "set": { "acc.emailAddress": "$req.emailaddress" } } ],
      "json": { "login": { "retCode": 1, "emailAddress": "$acc.emailAddress", "uuID": "$acc.uuid", "GrandSword_Account_ID": "$acc.id", "encryptionKey": "$acc.encryptionKey" } } },
    // WWWUtility.UUIDChange, UUIDManager: a new uuid for the account.
    { "path": "Login/ChangeUUID.php", "do": [ { "op": "newUuid" } ],
      "json": { "changeUUID": { "retCode": 1, "uuid": "$acc.uuid" } } },
    // AccountLogin.renew_LoadCharactersData: both characters for the character select.
    { "path": "Login/Characters_InitData/renew_Equipment.php",
      "json": { "Equipment": { "retCode": 1,
        "Login_Character_Style": { "Hair_Style": [ "$acc.chars.0.hair", "$acc.chars.1.hair" ], "Face_Style": [ "$acc.chars.0.face", "$acc.chars.1.face" ] },
        "Login_StatsAndInfo": { "$each": "$acc.chars", "item": { "Char_GENDER": "$it.slot", "Char_NAME": "$it.name", "Char_STR": "$it.str", "Char_INT": "$it.int",
          "Char_VIT": "$it.vit", "Char_DEX": "$it.dex", "Char_AGI": "$it.agi", "Char_CRITDMG": "$it.critDmg", "Char_LEVEL": "$it.level" } },
        "Login_EquippedItems": { "$each": "$acc.chars.*.weapons.*,acc.chars.*.armors.*", "where": { "Status": "EQUIPPED" },
          "item": { "Character": "$it.Character", "EquipmentType": "$it.EquipmentType", "Equipment_Name": "$it.Equipment_Name",
            "Attack_Min": "$it.Attack_Min|0", "Attack_Max": "$it.Attack_Max|0", "Defense": "$it.Defense|0" } },
        "Login_EquippedGemstones": [],
        "Login_EquippedCostume": [ "$acc.chars.0.costume.0", "$acc.chars.0.costume.1", "$acc.chars.0.costume.2", "$acc.chars.0.costume.3",
          "$acc.chars.1.costume.0", "$acc.chars.1.costume.1", "$acc.chars.1.costume.2", "$acc.chars.1.costume.3" ] } } },
    // Character_Button.IFunc_NewChangeCharacter: the chosen slot becomes the account's character.
    { "path": "InsertNewData/renew_ChangeCharacter.php", "do": [ { "set": { "acc.slot": "$req.ch_no" } } ],
      "json": { "changecharacter": { "retCode": 1, "Intro": "$char.intro", "chNo": "$acc.slot" } } },
    // LoadingFirst_Intro.ToIntroScene, timerLoadingScreen.AccountCharacterStatus: charstat 1 plays the intro once; guild fields only when in a guild;
    // the accessory and costume bag sizes and the tutorial step saved last.
    { "path": "InsertNewData/renew_LoadPlayerCharacterStatus.php", "then": [ { "set": { "char.charstat": 0 } } ],
      "json": { "loadCharacter": { "retCode": 1, "charstat": "$char.charstat", "guildName": "$char.guild?", "playerPosition": "$char.guildPosition",
        "guildBuffID": "$char.guildBuff", "chNo": "$char.slot", "Accessory": "$char.unlock.accessory", "Costume": "$char.unlock.costume",
        "tutorial": "$char.tutorial" } } },
    // LobbyHUDScreen_Normal/_Tutorial.GuildCheck: "status,reward,inGuild,guildName,position".
    { "path": "InsertNewData/LoadPlayerCharacterStatus.php", "text": "1,0,{has:char.guild},{char.guild},{char.guildPosition}" },
    // Character_Delete.renew_Delete_Player_Character: the slot starts over as a new, unnamed character.
    { "path": "DeleteCharacter/renew_DeleteChar.php", "slot": "chargen", "do": [ { "op": "resetCharacter" } ],
      "json": { "deleteChar": { "retCode": 1, "STR": "$char.str", "INT": "$char.int", "VIT": "$char.vit", "DEX": "$char.dex", "AGI": "$char.agi",
        "CRIT_DMG": "$char.critDmg", "PlayerLevel": "$char.level", "name": "$char.name" } } },
    // EmailSender.ErrorSend: logged, the answer is not read.
    { "path": "Error/GamePlayerErrorStatus.php", "open": true, "do": [ { "op": "log" } ], "text": "0" },
    // Character_Button.renew_startAnim, ChannelParent.ServerChannelSave: the player count of a channel; the answer is not read.
    { "path": "Channel/renew_Update_PlayerChannel.php", "open": true,
      "do": [ { "update": "store.channels", "match": { "no": "$req.channel_No" }, "with": { "count": "$req.channel_playercount" } } ], "text": "0" },
    // ChannelSelectScreen.ChannelLoad: "channel,players@..." for every channel.
    { "path": "Channel/PlayerChannel_Status.php", "text": { "$each": "$store.channels", "item": "{it.no},{it.count|0}", "sep": "@" } },
    // Character_Generator.Update_Plyer_Playtime: the answer is not read.
    { "path": "UpdatePlayerStatus/renew_UpdatePlayerTotalPlayTime.php", "do": [ { "add": { "char.playtime": "$req.addtime" } } ], "text": "yes" },
    // SettingsScreen, SavePlayerStat, Notice_Yes, PartyListener: the answer is not read.
    { "path": "UpdatePlayerStatus/renew_UpdatePlayerStatusOffline.php", "do": [ { "set": { "char.online": 0 } } ],
      "json": { "UpdatePlayerStatusOffline": { "retCode": 1 } } },
    // ChatUI.SetupConnection, BossRaidInfoScreen.CreateARoom (GET): the answer is not read.
    { "path": "UpdatePlayerStatus/UpdatePlayerCheckStatusOnline.php", "open": true, "text": "0" },
    // DailyRewardsScreen.renew_TotalAttendance (ReadOnlyValue.renew_GetTotalAttendanceURL).
    { "path": "Login/renew_GetTotalAttendance.php", "json": { "GetTotalAttendance": { "retCode": 1, "TotalAttendance": "$char.attendance" } } },

    // ---------------- character state ----------------
    // PlayerUpdateData.UpdatePlayerInformation: the client sends only which value changed; its handler reads retCode 0 as done.
    { "path": "UpdatePlayerData/renew_UpdatePlayerInformation.php", "json": { "updatePlayerInfo": { "retCode": 0 } } },
    // ServerFunction.renew_Character_Basic_Info (no caller reads more than retCode).
    { "path": "LoadPlayerData_SP/Player_Basic/renew_Character_Basic_Info.php", "other": [ "idnum", "chargen" ],
      "json": { "Character_Basic_Info": { "retCode": 1, "name": "$subject.name", "level": "$subject.level" } } },
    // AccountLogin/TutorialRewardScreen/LobbyPlayerScreen.Load_Info_and_Stats: 33 '+' fields.
    { "path": "LoadPlayerData_SP/Player_Equipment/Character_InfoAndStats.php",
      "text": "{char.str}+{char.int}+{char.vit}+{char.dex}+{char.agi}+{char.critDmg}+{char.level}+{char.classRank}+{char.gold}+{char.gem}+{char.sp}+{char.reputation}+{char.name}+{char.slot}+{char.exp}+{char.stamina}+{char.maxStamina}+{char.staminaTimer}+{char.maxStaminaTimer}+{char.unlock.weapon}+{char.unlock.armor}+{char.unlock.consumable}+{char.unlock.material}+{char.unlock.companion}+0++{char.moveSpeed}+{char.moveTimescale}+{char.attackSpeed}+{char.chatCooldown}+{char.chatConstCooldown}+{char.reputation}+0" },
    // ServerFunction.2.cs renew_EquipmentItemRest: idnum/chargen name another player, -1 the requester.
    { "path": "LoadPlayerData_SP/Player_Equipment/renew_Equipped_Items.php", "other": [ "idnum", "chargen" ],
      "json": { "Equipped_Items": { "retCode": 1,
        "EquippedItems": { "$each": "$subject.weapons,subject.armors", "where": { "Status": "EQUIPPED" } },
        "Character_Style": { "Hair_Style": "$subject.hair", "Face_Style": "$subject.face" },
        "Equipped_Gemstones": [] } } },
    // InventoryDataSave.InventorySave: "Item:id,id+ItemStatus:S,S+Type:T,T"; the root then goes to the inventory parsers.
    { "path": "UpdatePlayerData_SP/Player_Equipment/renew_Saving_Player_Equipment_Inventory_Real_Status.php",
      "do": [ { "op": "statusData", "ids": "Item", "types": "Type", "fields": { "Status": "ItemStatus" },
                "lists": { "Weapon": "weapons", "Armor": "armors", "Item": "items", "Amulet": "accessories", "Ring1": "accessories", "Ring2": "accessories" },
                "idFields": { "weapons": "InventoryID", "armors": "InventoryID", "items": "Item_ID", "accessories": "InventoryAccessoryID" } } ],
      "json": { "SavePlayerEquipmentRealStatus": { "retCode": 1 }, "$include": "inventory" } },
    // InventoryBundleSellScreen.Sell: the item (inventoryType, inventoryID; data.sellKinds) leaves the bag, with its gems, for its Sell_Price
    // in gold; -65 when the bag holds no such item or it is worn.
    { "path": "UpdatePlayerData_SP/Player_Equipment/renew_Sell_Item.php",
      "vars": { "kind": "$data.sellKinds.{req.inventoryType}", "item": "$char.{var.kind.list}[{var.kind.id}=req.inventoryID]" },
      "cases": [ { "unless": "$has:var.item", "json": { "sellItem": { "retCode": -65 } } },
                 { "when": "$eq:var.item.Status,EQUIPPED", "json": { "sellItem": { "retCode": -65 } } },
                 { "when": "$eq:var.item.Status,CEQUIPPED", "json": { "sellItem": { "retCode": -65 } } } ],
      "do": [ { "add": { "char.gold": "$var.item.Sell_Price|0" } },
              { "remove": "char.{var.kind.list}", "match": { "{var.kind.id}": "$req.inventoryID" } },
              { "remove": "char.{var.kind.gems}", "match": { "InventoryID": "$req.inventoryID" } } ],
      "json": { "sellItem": { "retCode": 1, "Gold": "$char.gold" } } },
    // InventoryBundleSellScreen.Dismantle: the weapon or armour leaves the bag, with its gems, for one of its fragment (data.sellKinds);
    // -65 when the bag holds no such item, it is worn, or it is not a weapon or armour.
    { "path": "UpdatePlayerData_SP/Player_Equipment/renew_Dismantle_Item.php",
      "vars": { "kind": "$data.sellKinds.{req.inventoryType}", "item": "$char.{var.kind.list}[{var.kind.id}=req.inventoryID]", "fragment": "$var.kind.fragment" },
      "cases": [ { "unless": "$has:var.item", "json": { "dismantleItem": { "retCode": -65 } } },
                 { "unless": "$has:var.fragment", "json": { "dismantleItem": { "retCode": -65 } } },
                 { "when": "$eq:var.item.Status,EQUIPPED", "json": { "dismantleItem": { "retCode": -65 } } } ],
      "do": [ { "remove": "char.{var.kind.list}", "match": { "{var.kind.id}": "$req.inventoryID" } },
              { "remove": "char.{var.kind.gems}", "match": { "InventoryID": "$req.inventoryID" } },
              { "when": "$has:char.materials[Material_EquipmentID=var.fragment.Material_EquipmentID]", "update": "char.materials",
                "match": { "Material_EquipmentID": "$var.fragment.Material_EquipmentID" }, "with": { "Count": "$sum:it.Count,1" } },
              { "unless": "$has:char.materials[Material_EquipmentID=var.fragment.Material_EquipmentID]", "set": { "var.fragment.Count": 1, "var.fragment.Inventory_ID": "$serial" } },
              { "unless": "$has:char.materials[Material_EquipmentID=var.fragment.Material_EquipmentID]", "push": "char.materials", "item": "$var.fragment" } ],
      "json": { "dismantleItem": { "retCode": 1, "Material": "$var.fragment.Material", "Count": 1 } } },
    // InventoryDataSave.InventoryCostumSave: "Armor:id+ArmorStatus:S"; the shirt and pants worn are the character select's costume.
    { "path": "UpdatePlayerData_SP/Player_Equipment/renew_Saving_Player_Equipment_Inventory_Status_Costume.php",
      "do": [ { "op": "statusData", "ids": "Armor", "list": "costumes", "idField": "ArmorID", "fields": { "Status": "ArmorStatus" } },
              { "set": { "char.costume": [ "$char.costumes[Status=EQUIPPED&ArmorEquipmentType=SHIRT].Armor|0",
                  "$char.costumes[Status=EQUIPPED&ArmorEquipmentType=PANTS].Armor|0", "$char.costume.2|0", "$char.costume.3|0" ] } } ],
      "json": { "SavePlayerCostumeItemEquipmentStatus": { "retCode": 1 } } },
    // ServerFunction.Inventory.Implementations.cs LoadInventoryData (GameInformation.Host + ... + Inventory).
    { "path": "LoadPlayerData_SP/Player_Inventory/renew_Inventory.php", "json": { "$include": "inventory" } },
    // InventorySlot.DisplayInventoryArmorStats / DisplayInventoryWeaponStats (slot counts from 1 in the tab's order): the stored stats;
    // empty fields leave the client's, and the bonus pair is empty (the stand-in keeps no bonus names).
    { "path": "LoadPlayer_V2/PlayerArmor/LoadPlayer_Armor_Stats_PerTouch.php", "vars": { "armor": "$char.armors.{sum:req.slot,-1}" },
      "text": "{var.armor.Defense},,,{var.armor.Current_Exp},{var.armor.Exp_Rate},{var.armor.Required_Exp},{var.armor.Max_Upgrade_Level},,0" },
    { "path": "LoadPlayer_V2/PlayerWeapon/LoadPlayer_Weapon_Stats_PerTouch.php", "vars": { "weapon": "$char.weapons.{sum:req.slot,-1}" },
      "text": "{var.weapon.Attack_Min},{var.weapon.Attack_Max},,,{var.weapon.Current_Exp},{var.weapon.Exp_Rate},{var.weapon.Required_Exp},{var.weapon.Max_Upgrade_Level},,0" },
    // InventorySlot.DisplayItemItemStats: "effect rate,cooldown" of the named item, "0" (no data) when none is held.
    { "path": "LoadPlayer_V2/PlayerItem/LoadPlayer_Item_AdditionalData_PerTouch.php", "vars": { "item": "$char.items[Item=req.item]" },
      "text": "0", "cases": [ { "when": "$has:var.item", "text": "{var.item.Effect_Rate|0},{var.item.Max_Cooldown|0}" } ] },
    // ServerFunction.Inventory.Implementations.cs LoadCompanionInventoryData (idnum/chnum name the player, another's too): the
    // companions, and the accessories they wear (Status CEQUIPPED, with CompanionID and InventoryAccessoryNum) in one group.
    { "path": "LoadPlayerData_SP/Player_Companion/renew_Companion_Inventory.php", "other": [ "idnum", "chnum" ],
      "json": { "Companion_Inventory": { "retCode": 1, "CompanionInventoryData": { "$each": "$subject.companions" },
        "CompanionAccessoryData": [ { "$each": "$subject.accessories", "where": { "Status": "CEQUIPPED" } } ] } } },
    // ServerFunction.LoadCompanionEquipmentData (idnum/chargen name the player): the PVE team in the order saved, the PVP team.
    { "path": "LoadPlayerData_SP/Player_Companion/renew_Companion_Equipment.php", "other": [ "idnum", "chargen" ],
      "json": { "Companion_Equipment": { "retCode": 1,
        "PVE": { "$each": "$subject.companions", "where": { "StatusPvM": "EQUIPPED" }, "sort": "teamIndex" },
        "PVP": { "$each": "$subject.companions", "where": { "StatusPvP": "EQUIPPED" } } } } },
    // renewSave.SavingCompanionStatus: the PVE team as "ids+team slots+positions"; the companions not named leave it.
    { "path": "UpdatePlayerData_SP/Player_Equipment/renew_Saving_Player_Companion_Inventory_Status.php",
      "do": [ { "update": "char.companions", "match": { "StatusPvM": "EQUIPPED" }, "with": { "StatusPvM": "UNEQUIPPED" } },
              { "op": "statusData", "ids": "0", "list": "companions", "idField": "CompanionID",
                "fields": { "StatusPvM": "=EQUIPPED", "teamIndex": "1", "Starting_Point": "2" } } ],
      "json": { "SavePlayerCompanionStatus": { "retCode": 1 } } },
    // renewSave.SaveCompanionAccessory: "Companion:id+Amulet:id+AmuletStatus:S+Ring1:id+Ring1Status:S+Ring2:id+Ring2Status:S" (an
    // empty id leaves that slot); CEQUIPPED puts the accessory on the companion, UNCEQUIPPED takes it off.
    { "path": "UpdatePlayerData_SP/Player_Equipment/renew_Saving_Player_Companion_Accessory_Status.php",
      "do": [ { "op": "statusData", "ids": "Amulet", "list": "accessories", "idField": "InventoryAccessoryID",
                "fields": { "Status": "AmuletStatus", "CompanionID": "Companion", "InventoryAccessoryNum": "=1" } },
              { "op": "statusData", "ids": "Ring1", "list": "accessories", "idField": "InventoryAccessoryID",
                "fields": { "Status": "Ring1Status", "CompanionID": "Companion", "InventoryAccessoryNum": "=2" } },
              { "op": "statusData", "ids": "Ring2", "list": "accessories", "idField": "InventoryAccessoryID",
                "fields": { "Status": "Ring2Status", "CompanionID": "Companion", "InventoryAccessoryNum": "=3" } } ],
      "json": { "SavePlayerCompanionAccessoryStatus": { "retCode": 1 } } },
    // WorldMapStartScreen/ChaosGateStartScreen.renew_CheckStamina: the stand-in keeps no stamina rule.
    { "path": "UpdatePlayerData_SP/Player_Stamina/renew_Character_UseStamina.php", "json": { "CharacterUseStamina": { "retCode": 1 } } },
    // ServerFunction.renew_StartSavePlayerStamina: the stamina the client has.
    { "path": "UpdatePlayerData_SP/Player_Stamina/renew_Save_Character_Stamina.php", "do": [ { "set": { "char.stamina": "$req.amount" } } ],
      "json": { "characterSaveStamina": { "retCode": 1 } } },
    // PhotonMine.renew_Use_Player_Potions
    { "path": "UpdatePlayerData_SP/Player_UsePotions/renew_Use_Potions.php", "json": { "UsePotion": { "retCode": 1 } } },
    // WorldMapInventoryScreen.renew_UpdatePotionStatus: the two potions taken to the stage.
    { "path": "WorldMap_/renew_Update_PotionStatus.php",
      "do": [ { "set": { "char.pot1": "$req.pot1id", "char.pot2": "$req.pot2id" } },
              { "update": "char.items", "match": { "Status": "EQUIPPED" }, "with": { "Status": "UNEQUIPPED" } },
              { "update": "char.items", "match": { "Item_ID": "$req.pot1id" }, "with": { "Status": "EQUIPPED" } },
              { "update": "char.items", "match": { "Item_ID": "$req.pot2id" }, "with": { "Status": "EQUIPPED" } } ],
      "json": { "BlessedPotionInfo": { "retCode": 1 } } },
    // renewSave.SavePotion: the item id and count left in each potion slot; the item inventory shows them EQUIPPED, a used-up one goes.
    { "path": "UpdatePlayerData_SP/Player_Items/renew_Save_Character_Potion.php",
      "do": [ { "set": { "char.pot1": "$req.slot1", "char.pot2": "$req.slot2" } },
              { "update": "char.items", "match": { "Status": "EQUIPPED" }, "with": { "Status": "UNEQUIPPED" } },
              { "update": "char.items", "match": { "Item_ID": "$req.slot1" }, "with": { "Count": "$req.countslot1", "Status": "EQUIPPED" } },
              { "update": "char.items", "match": { "Item_ID": "$req.slot2" }, "with": { "Count": "$req.countslot2", "Status": "EQUIPPED" } },
              { "remove": "char.items", "match": { "Count": 0 } } ],
      "json": { "characterSavePotion": { "retCode": 1 } } },
    // BlessedPotionManager.renew_InitData: the potion (item id) of each buff running and its seconds left (a buff not running has no
    // potion key, read as -1, and no time left).
    { "path": "LoadPlayerData_SP/Player_Buff/renew_BlessedPotionPlayerInfo.php",
      "vars": { "since": "$mul:clock,-1", "goldLeft": "$sum:char.buff.VGoldEnd,var.since", "expLeft": "$sum:char.buff.VExpEnd,var.since" },
      "json": { "BlessedPotionInfo": { "retCode": 1, "VGoldMatID": "$char.buff.VGoldMatID?", "VGoldTime": "$var.goldLeft",
        "VExpMatID": "$char.buff.VExpMatID?", "VExpTime": "$var.expLeft" } } },
    // BlessedPotionManager.renew_StartUsePotion: the potion (Item_ID) is used up, one of its stack, and its buff (data.blessedPotions)
    // runs for its seconds, on top of what is left of the same buff; -10 when no such potion is held.
    { "path": "LoadPlayerData_SP/Player_Buff/renew_UseBlessedPotion.php",
      "vars": { "potion": "$char.items[Item_ID=req.Item_ID]", "buff": "$data.blessedPotions.{var.potion.Item}" },
      "cases": [ { "unless": "$has:var.buff", "json": { "UsePotion": { "retCode": -10 } } } ],
      "do": [ { "when": "$lt:1,var.potion.Count", "update": "char.items", "match": { "Item_ID": "$req.Item_ID" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "unless": "$lt:1,var.potion.Count", "remove": "char.items", "match": { "Item_ID": "$req.Item_ID" } },
              { "unless": "$lt:clock,char.buff.V{var.buff.kind}End", "set": { "char.buff.V{var.buff.kind}End": "$clock" } },
              { "add": { "char.buff.V{var.buff.kind}End": "$var.buff.seconds" } },
              { "set": { "char.buff.V{var.buff.kind}MatID": "$req.Item_ID" } } ],
      "json": { "UsePotion": { "retCode": 1 } } },
    // LobbyPlayerClick.GetPlayerState: whether the touched player is a friend.
    { "path": "LoadPlayerData_SP/Other_Players/renew_Touch_Character.php",
      "json": { "touchCharacter": { "retCode": 1,
        "isFriend": { "$each": "$char.friends", "where": { "Player_ID": "$req.other_idnum", "Player_Chargen": "$req.other_chnum" }, "count": true },
        "AtParty": 0, "AtGuild": 0 } } },

    // ---------------- stage, drops, monsters, level ----------------
    // ServerFunction.9.cs DropPreview: the rows of the stage's loot table (store.stageLoot: Stage, Required_Sta, Required_Stardust, MapDesc,
    // Equipment_Name, StarGrade_ID, Inventory_Type_ID, Required_Level); none shipped.
    { "path": "Generate_Items/DropSystem/renew_DropPreview.php",
      "json": { "dropPreview": { "retCode": 1, "previewData": { "$each": "$store.stageLoot", "where": { "Stage": "$req.stage" } } } } },
    // ServerFunction.9.cs DropZone: nothing dropped; the open slots are the unlocked ones.
    { "path": "Generate_Items/DropSystem/renew_DropZone.php",
      "json": { "DropZone": { "retCode": 1, "dropCounterDisplay": 0, "StringClientDisplay": [],
        "ArmorOpenSlot": "$char.unlock.armor", "WeaponOpenSlot": "$char.unlock.weapon", "CompanionOpenSlot": "$char.unlock.companion", "ItemOpenSlot": "$char.unlock.consumable" } } },
    // ServerFunction.9.cs MonsterSpawn / ServerFunction.8.cs ChaosMonster: 32 keys the client flattens, from the stage's row (Stage, the
    // stage counted from 1, as asked) of the game's spawn table (store.monsterSpawn, rows of those keys; none shipped).
    { "path": "MonsterSpawn/SpawnMonsterPerStage/renew_midSpawn_Monster.php", "vars": { "spawn": "$store.monsterSpawn[Stage=req.stage]" },
      "json": { "monsterlist": { "retCode": 1, "$include": "monsters" } } },
    { "path": "MonsterSpawn/SpawnMonsterPerStage/renew_midSpawn_ChaosGate_Monster.php", "vars": { "spawn": "$store.monsterSpawn[Stage=req.stage]" },
      "json": { "chaosgate_monster": { "retCode": 1, "$include": "monsters" } } },
    // ServerFunction.9.cs StageClear: the exp and gold the client sends; no level-up rule (Player_Level stays, so no level-up is shown).
    { "path": "Achievement/Part2/renew_StageClear_Achievements.php",
      "do": [ { "set": { "char.exp": "$req.pxp", "char.gold": "$req.pgold", "char.stageAvail": "$req.stageAvail" } } ],
      "json": { "StageClear": { "retCode": 1, "Player_Level": "$char.level", "Player_Exp": "$char.exp", "Result_Gold": "$char.gold",
        "LevelUp_STR": "$char.str", "LevelUp_INT": "$char.int", "LevelUp_VIT": "$char.vit", "LevelUp_DEX": "$char.dex", "LevelUp_AGI": "$char.agi",
        "LevelUp_CRITDMG": "$char.critDmg", "LevelUp_SKILLPOINTS": "$char.sp", "Player_Skill_Point": "$char.sp" } } },
    // ServerFunction.9.cs PlayerLevelUP: the level and skill points the client sends; the stats stay as stored.
    { "path": "UpdatePlayerData_SP/Player_BasicInfo/renew_Player_Levelup.php",
      "do": [ { "set": { "char.level": "$req.curlevel", "char.sp": "$req.cursp" } } ],
      "json": { "Levelup_Stats": { "retCode": 1, "LevelUp_STR": "$char.str", "LevelUp_INT": "$char.int", "LevelUp_VIT": "$char.vit", "LevelUp_DEX": "$char.dex",
        "LevelUp_AGI": "$char.agi", "LevelUp_CRITDMG": "$char.critDmg", "LevelUp_SKILLPOINTS": "$char.sp" } } },
    // ServerFunction.9.cs Revive: the revive's price (the game's revive table, store.revivePrice; none shipped) taken, the gems left.
    { "path": "Revive/renew_Revive.php", "do": [ { "sub": { "char.gem": "$store.revivePrice|0" } } ],
      "json": { "Revive": { "retCode": 1, "Dia": "$char.gem" } } },
    // GuildGenerator.ReviveChar (GameInformation.ReviveURL + "Revive.php"): the gem count.
    { "path": "Revive/Revive.php", "text": "{char.gem}" },
    // ServerFunction.8.cs ChaosGateClear (also sent with 0 points on each lobby visit, LobbyHUDScreen_Normal): the character's best points.
    { "path": "ChaosGate/renew_ChaosGateClear.php", "do": [ { "when": "$lt:char.chaosPoint,req.point", "set": { "char.chaosPoint": "$req.point" } } ],
      "json": { "chaos_clear": { "retCode": 1, "LuLu": "false", "reward_info": [] } } },
    // ServerFunction.8.cs ChaosMyRanking / ChaosRanking
    { "path": "ChaosGate/renew_ChaosGateMyRanking.php",
      "json": { "chaos_my_ranking": { "retCode": 1, "myRank": { "Player_Name": "$char.name", "Rank": 0, "Point": "$char.chaosPoint|0", "Player_Level": "$char.level" } } } },
    { "path": "ChaosGate/renew_ChaosGateRanking.php",
      "json": { "chaos_ranking": { "retCode": 1, "ranking": { "$each": "$store.accounts.*.chars.*", "unless": { "name": "" },
        "item": { "Player_Name": "$it.name", "Rank": 0, "Point": "$it.chaosPoint|0", "Player_Level": "$it.level" } } } } },
    // BossRaidInfoScreen.GetBossInfo ("0@boss+recommended attack+recommended armour", from the game's raid boss table store.raidBoss; none
    // shipped) and LobbyHUDScreen_Normal.BossData (bossValue sent: "trials,best,reward").
    { "path": "BossRaid/BossRaidBestInfo.php", "text": "0@Spirit Reaver+{store.raidBoss.Recommended_Attack|0}+{store.raidBoss.Recommended_Armor|0}",
      "cases": [ { "when": "$has:req.bossValue", "text": "{char.bossTrials|0},{char.bossBest|0},{char.bossReward|0}" } ] },
    // BossGenerator.BossRaidEndBattle: "result,gold".
    { "path": "BossRaid/BossRaidEndBattle.php", "text": "{req.battleStatus},0" },
    // BossBattleReadyScreen.QueueReady/QueueStart, GameOverScreen.QueueReady: "1@room" matched (the room named by the player's value).
    { "path": "BossRaid/BossRaidReadyToMatch.php", "text": "1@{req.uniqueValue}" },
    { "path": "BossRaid/BossRaidStartToMatch.php", "text": "1@{req.uniqueValue}" },

    // ---------------- static data, story, tutorial, events ----------------
    // MapGenerator/ArenaGenerator.LoadBundleVersion: a comma list.
    { "path": "AssetBundles/NewVer3/BundleVersions.php", "open": true, "text": "{data.bundles.*}" },
    // GameDictionary.renew_LoadnewALLData
    { "path": "LoadPlayerData_SP/Game_StaticData/renew_GetGameCompDictionary.php",
      "json": { "getGameCompDictionary": { "retCode": 1, "gameData": "$data.gameData" } } },
    // StoryGenerator.StoryGet (JsonUtility Temp<StoryLine>): the lines of the game's story table (store.storyLines, rows of StoryLine's
    // fields; none shipped) for the stage area, number, timing and class asked.
    { "path": "StoryBoard/Load_Astra_Story.php", "open": true,
      "json": { "items": { "$each": "$store.storyLines", "where": { "m_StageArea": "$req.Area", "m_StageNumber": "$req.Number", "m_Timing": "$req.timing", "Class": "$req.class" } } } },
    // StoryGenerator.StoryChechk: the stories the table holds for the class (a row a line).
    { "path": "StoryBoard/renew_Check_Story.php", "open": true,
      "json": { "Check_Story": { "retCode": 1, "Check_Story": { "$each": "$store.storyLines", "where": { "Class": "$req.class" },
        "item": { "m_StageArea": "$it.m_StageArea", "m_StageNumber": "$it.m_StageNumber", "m_StageTiming": "$it.m_Timing" } } } } },
    // ServerFunction.renew_ClaimTutorialReward: the tutorial step, level and skill points the client sends.
    { "path": "Tutorial/renew_TutorialEnd_Reward_ver2.php",
      "do": [ { "set": { "char.tutorial": "$req.tutorialdone", "char.level": "$req.curlevel", "char.sp": "$req.cursp" } } ],
      "json": { "tutorialEndReward": { "retCode": 1 } } },
    // ServerFunction.renew_ClearALLTutorial
    { "path": "Tutorial/renew_Clear_All_Tutorial.php", "do": [ { "set": { "char.tutorialCleared": 1 } } ],
      "json": { "clearAllTutorial": { "retCode": 1 } } },
    // AchievementNotification.DoneTutorial: the tutorial step done (tutid) is kept; the answer is not read.
    { "path": "Tutorial/Update_TutorialDone.php", "open": true, "do": [ { "set": { "char.tutorial": "$req.tutid" } } ], "text": "0" },
    // EventServerFunction.Execute: no event rewards; the inventory as held.
    { "path": "Event/EventExecute.php", "json": { "$include": "inventory" } },

    // ---------------- achievements ----------------
    // AchievementsScreen / ServerFunction.3.cs: the character's achievements of the asked category (char.achievements, rows as
    // the list reader reads them plus "cat"; the stand-in ships no achievement table, so a new character has none).
    { "path": "Achievement/Version3/renew_Character_AchievementList.php",
      "json": { "CharacterAchievementList": { "retCode": 1, "AchievementList": { "$each": "$char.achievements", "where": { "cat": "$req.cat" } } } } },
    // AchievementsManager/AchievementsScreen/AchievementsData/ServerFunctions2.cs (legacy): "0" is no achievements.
    { "path": "Achievement/Version3/Character_AchievementList.php", "text": "0" },
    // A reached, unclaimed achievement pays its first reward when it is a currency (1 gold, 2 gems, 7 exp, 10 stamina) and is
    // cleared (state 2); -144 (not achieved) otherwise.
    { "path": "Achievement/Version3/renew_Character_ClaimAchievement.php", "vars": { "ach": "$char.achievements[AchievementID=req.achievementid]" },
      "cases": [ { "unless": "$has:var.ach", "json": { "ClaimCharacterAchievement": { "retCode": -144 } } },
                 { "when": "$lt:var.ach.Achievement_COUNTING_CURRENT,var.ach.AchievementRequiredCount", "json": { "ClaimCharacterAchievement": { "retCode": -144 } } },
                 { "when": "$eq:var.ach.AchievementState,2", "json": { "ClaimCharacterAchievement": { "retCode": -144 } } } ],
      "do": [ { "when": "$eq:var.ach.AchievementRewardType,1", "add": { "char.gold": "$var.ach.AchievementRewardValue" } },
              { "when": "$eq:var.ach.AchievementRewardType,2", "add": { "char.gem": "$var.ach.AchievementRewardValue" } },
              { "when": "$eq:var.ach.AchievementRewardType,7", "add": { "char.exp": "$var.ach.AchievementRewardValue" } },
              { "when": "$eq:var.ach.AchievementRewardType,10", "add": { "char.stamina": "$var.ach.AchievementRewardValue" } },
              { "update": "char.achievements", "match": { "AchievementID": "$req.achievementid" }, "with": { "AchievementState": 2 } } ],
      "json": { "ClaimCharacterAchievement": { "retCode": 1, "Gold": "$char.gold", "Gem": "$char.gem", "Exp": "$char.exp", "Sta": "$char.stamina" } } },
    { "path": "Achievement/renew_Claim_Achievement.php", "json": { "ClaimAchievement": { "retCode": 1, "Gold": "$char.gold", "Gem": "$char.gem" } } },
    { "path": "Achievement/Update_Character_Achievement/renew_Update_Character_Achievement.php",
      "json": { "UpdateCharacterAchievement": { "retCode": 1, "PlayerGold": "$char.gold" } } },
    // ItemDetailWindowScreen.2.cs renew_ClaimMaterial: the fragment box (material matinventid) is used up, one of its stack, and gives what
    // data.fragmentBoxes lists for it: life fragments and Sun and Moon Stones (-10 when the box is not held or is no fragment box).
    { "path": "Achievement/Version3/renew_Character_Claim_RandomFragReward.php",
      "vars": { "box": "$char.materials[Inventory_ID=req.matinventid]", "gives": "$data.fragmentBoxes.{var.box.Material_EquipmentID}" },
      "cases": [ { "unless": "$has:var.gives", "json": { "OpenRandomFragReward": { "retCode": -10 } } } ],
      "do": [ { "when": "$lt:1,var.box.Count", "update": "char.materials", "match": { "Inventory_ID": "$req.matinventid" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "unless": "$lt:1,var.box.Count", "remove": "char.materials", "match": { "Inventory_ID": "$req.matinventid" } },
              { "add": { "char.lifeFragment": "$var.gives.FragCount" } },
              { "set": { "var.sun": "$data.stones.{var.gives.Sun}", "var.moon": "$data.stones.{var.gives.Moon}" } },
              { "set": { "var.sun.Count": "$var.gives.SunCount", "var.sun.Inventory_ID": "$serial", "var.moon.Count": "$var.gives.MoonCount", "var.moon.Inventory_ID": "$serial" } },
              { "when": "$has:char.materials[Material=var.gives.Sun]", "update": "char.materials", "match": { "Material": "$var.gives.Sun" }, "with": { "Count": "$sum:it.Count,var.gives.SunCount" } },
              { "unless": "$has:char.materials[Material=var.gives.Sun]", "push": "char.materials", "item": "$var.sun" },
              { "when": "$has:char.materials[Material=var.gives.Moon]", "update": "char.materials", "match": { "Material": "$var.gives.Moon" }, "with": { "Count": "$sum:it.Count,var.gives.MoonCount" } },
              { "unless": "$has:char.materials[Material=var.gives.Moon]", "push": "char.materials", "item": "$var.moon" } ],
      "json": { "OpenRandomFragReward": { "retCode": 1, "Frag": "$var.gives.Frag", "FragCount": "$var.gives.FragCount", "Sun": "$var.gives.Sun",
        "SunCount": "$var.gives.SunCount", "Moon": "$var.gives.Moon", "MoonCount": "$var.gives.MoonCount" } } },
    // RewardSelectScreen.renew_GetSelectedReward: the stone and count the client chose.
    { "path": "Achievement/Version3/renew_Character_Claim_SelectFragReward.php",
      "json": { "OpenSelectFragReward": { "retCode": 1, "Frag": "$req.selstoneid", "FragCount": "$req.selstoncount" } } },

    // ---------------- arena and pvp ----------------
    // ServerFunctions2.cs ArenaPlayerInfo / ArenaPlayerClear / ArenaRanking / ArenaMyRanking / ArenaRandomAI
    { "path": "Arena/renew_ArenaPlayerInfo.php",
      "json": { "arena_playerInfo": { "retCode": 1, "Glory": "$char.arena.glory|0",
        "PersonBattle_Score": "$char.arena.score1|0", "PersonBattle_Victory": "$char.arena.win1|0", "PersonBattle_Defeat": "$char.arena.lose1|0",
        "CompanionBattle_Score": "$char.arena.score2|0", "CompanionBattle_Victory": "$char.arena.win2|0", "CompanionBattle_Defeat": "$char.arena.lose2|0",
        "OtherBattle_Score": "$char.arena.score3|0", "OtherBattle_Victory": "$char.arena.win3|0", "OtherBattle_Defeat": "$char.arena.lose3|0" } } },
    { "path": "Arena/renew_ArenaPlayerClear.php", "json": { "arenaClear": { "retCode": 1 } } },
    // The ranking numbers its list from 1 (the place ArenaLobbyScreen.RankingView shows; rank 0 is read as no entries).
    { "path": "Arena/renew_ArenaRanking.php",
      "json": { "arena_ranking": { "retCode": 1, "rankingList": { "$each": "$store.accounts.*.chars.*", "unless": { "name": "" },
        "item": { "Arena_Rank": "$var.index", "Player_CharID": "$it.id", "Player_CharGen": "$it.slot", "Player_Name": "$it.name", "Score": "$it.arena.score1|0" } } } } },
    { "path": "Arena/renew_ArenaMyRanking.php",
      "json": { "myRank": { "retCode": 1, "MyRankingList": [ { "Arena_Rank": 0, "Player_CharID": "$char.id", "Player_CharGen": "$char.slot",
        "Player_Name": "$char.name", "Score": "$char.arena.score1|0" } ] } } },
    // Opponents are the other players of this run.
    { "path": "Arena/renew_ArenaRandomAi.php",
      "json": { "arena_random_ai": { "retCode": 1, "random_ai": { "$each": "$players", "limit": 4,
        "item": { "Player_ID": "$it.id", "Player_Chargen": "$it.slot", "Player_Name": "$it.name", "PlayerLevel": "$it.level" } } } } },
    // AiVsAiScreen.FindOpponents: four opponents (the first four other players), "names+ids+genders+levels+reputations+STR+VIT+INT+DEX+AGI+
    // CRITDMG*bonus HP+MP+damage+..+..+crit damage+..+..+weapon attack min+max+armour defence" (lists of four); no bonuses kept.
    { "path": "PVP_Opponent_Data/OneVsOne/FourOpponent_1v1.php",
      "text": [ { "$each": "$players", "limit": 4, "item": "{it.name}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.id}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.slot}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.level}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.reputation|0}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.str}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.vit}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.int}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.dex}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.agi}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.critDmg}", "sep": "," }, "*", { "$each": "$players", "limit": 4, "item": "0", "sep": "," },
        "+", { "$each": "$players", "limit": 4, "item": "0", "sep": "," }, "+", { "$each": "$players", "limit": 4, "item": "0", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "0", "sep": "," }, "+", { "$each": "$players", "limit": 4, "item": "0", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "0", "sep": "," }, "+", { "$each": "$players", "limit": 4, "item": "0", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "0", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.weapons[Status=EQUIPPED].Attack_Min|0}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{it.weapons[Status=EQUIPPED].Attack_Max|0}", "sep": "," }, "+",
        { "$each": "$players", "limit": 4, "item": "{sum:it.armors[Status=EQUIPPED&EquipmentType=SHIRT].Defense|0,it.armors[Status=EQUIPPED&EquipmentType=GAUNTLET].Defense|0,it.armors[Status=EQUIPPED&EquipmentType=PANTS].Defense|0,it.armors[Status=EQUIPPED&EquipmentType=SHOES].Defense|0}", "sep": "," } ] },
    // TeamBattleScreen/CompanionBrawlScreen.FindOpponents: four other players with four companions in their PvP team (none: empty lists, read
    // as "no available battle"): "names+ids+genders+levels+reputations+STR+VIT+INT+DEX+AGI+CRITDMG" (lists of four), for the team battle
    // "*bonus HP+MP+damage+..+..+crit damage+..+..+weapon attack min+max+armour defence" (no bonuses kept), then "*" each one's four
    // companions: "owner ids+names+ids+grades (stars)+attack min+max+HP+defence+crit rate+level+type+..+..+skill cooldown+skill damage multiplier".
    { "path": "PVP_Opponent_Data/TeamBattle/FourOpponent_TeamBattle.php", "vars": { "teams": { "$each": "$players", "when": "$lt:3,count:it.companions[StatusPvP=EQUIPPED]", "limit": 4 } },
      "text": [ {"$each": "$var.teams", "item": "{it.name}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.id}", "sep": ","}, "+", {"$each": "$var.teams", "item": "{it.slot}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.level}", "sep": ","}, "+", {"$each": "$var.teams", "item": "{it.reputation|0}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.str}", "sep": ","}, "+", {"$each": "$var.teams", "item": "{it.vit}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.int}", "sep": ","}, "+", {"$each": "$var.teams", "item": "{it.dex}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.agi}", "sep": ","}, "+", {"$each": "$var.teams", "item": "{it.critDmg}", "sep": ","}, "*",
        {"$each": "$var.teams", "item": "0", "sep": ","}, "+", {"$each": "$var.teams", "item": "0", "sep": ","}, "+", {"$each": "$var.teams", "item": "0", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "0", "sep": ","}, "+", {"$each": "$var.teams", "item": "0", "sep": ","}, "+", {"$each": "$var.teams", "item": "0", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "0", "sep": ","}, "+", {"$each": "$var.teams", "item": "0", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.weapons[Status=EQUIPPED].Attack_Min|0}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.weapons[Status=EQUIPPED].Attack_Max|0}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{sum:it.armors[Status=EQUIPPED&EquipmentType=SHIRT].Defense|0,it.armors[Status=EQUIPPED&EquipmentType=GAUNTLET].Defense|0,it.armors[Status=EQUIPPED&EquipmentType=PANTS].Defense|0,it.armors[Status=EQUIPPED&EquipmentType=SHOES].Defense|0}", "sep": ","}, "*",
        {"$each": "$var.teams", "item": "{it.id},{it.id},{it.id},{it.id}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.Companion}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.CompanionID}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": {"$each": "$data.starGrades.{it.Grade}", "item": "{it}"}, "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.AttackMin|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.AttackMax|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.HP|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.Defense|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.CritRate|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.Level|1}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.CompanionType}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "0", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "0", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.CompanionSkillCooldown|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.Companion_Skill_DamageMultiplier|0}", "sep": ","}, "sep": ","} ] },
    { "path": "PVP_Opponent_Data/CompanionVsCompanion/FourOpponent_CompanionVsCompanion.php", "vars": { "teams": { "$each": "$players", "when": "$lt:3,count:it.companions[StatusPvP=EQUIPPED]", "limit": 4 } },
      "text": [ {"$each": "$var.teams", "item": "{it.name}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.id}", "sep": ","}, "+", {"$each": "$var.teams", "item": "{it.slot}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.level}", "sep": ","}, "+", {"$each": "$var.teams", "item": "{it.reputation|0}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.str}", "sep": ","}, "+", {"$each": "$var.teams", "item": "{it.vit}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.int}", "sep": ","}, "+", {"$each": "$var.teams", "item": "{it.dex}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": "{it.agi}", "sep": ","}, "+", {"$each": "$var.teams", "item": "{it.critDmg}", "sep": ","}, "*",
        {"$each": "$var.teams", "item": "{it.id},{it.id},{it.id},{it.id}", "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.Companion}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.CompanionID}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": {"$each": "$data.starGrades.{it.Grade}", "item": "{it}"}, "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.AttackMin|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.AttackMax|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.HP|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.Defense|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.CritRate|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.Level|1}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.CompanionType}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "0", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "0", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.CompanionSkillCooldown|0}", "sep": ","}, "sep": ","}, "+",
        {"$each": "$var.teams", "item": {"$each": "$it.companions[StatusPvP=EQUIPPED]", "item": "{it.Companion_Skill_DamageMultiplier|0}", "sep": ","}, "sep": ","} ] },
    // AIPlayerData.LoadSkills (arena AI): "flags+equipment+skills"; the stand-in holds no skill stats, so the flags say none ("0,0").
    { "path": "PVP_Opponent_Data/OneVsOne/Opponent_SkillsAndEquip.php", "text": "0,0" },
    // PVP_Generator.UpdatePlayerReputationPoints: "reputation,class,pvpPoints" as the client sends them.
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Reputation/SavePlayer_Reputation_and_Class.php",
      "do": [ { "set": { "char.reputation": "$req.curRep", "char.classRank": "$req.curClass" } } ],
      "text": "{char.reputation},{char.classRank},{char.pvpPoints}" },
    // ArenaScreen.LoadRank_WithinClass: the character's place among the characters of its class (req.class), by reputation.
    { "path": "LeaderBoard/PlayerRank_ClassGroup.php",
      "text": "{sum:count:store.accounts.*.chars[classRank=req.class&reputation>char.reputation],1}" },
    // SettingsScreen.GetReward: "0" is no points.
    { "path": "Leaderboard/Version2/Character_PointsAndReward.php", "text": "0" },

    // ---------------- inventory, blacksmith, crafting ----------------
    // BlacksmithUpgradeEquipmentScreen.Confirm_Upgrade_Equipment: "0err" reloads the tabs.
    { "path": "Generate_Items/Blacksmith/Generate_Equipment/Confirm_Upgrading_Equipment.php", "text": "0err" },
    // ServerFunction.2.2.cs ProcessStrengthen (BlacksmithUpgradeEquipmentScreen.ProcessUpgrade): the main item of inventoryType
    // (1 weapon, 2 armour) and up to five materials (0 none). The stand-in has no upgrade table: each material is one try that
    // fails at 0% for no gold (the item keeps its stats), and the materials are used up. disp_curGold and disp_price lead with
    // the value before the first try.
    { "path": "Generate_Items/Blacksmith/Generate_Equipment/Upgrade_Equipment_V2/new_Process_UpgradingEquipment.php",
      "vars": { "main": "$char.{data.marketKinds.{req.inventoryType}.list}[InventoryID=req.main]",
                "mats": { "$each": "$char.{data.marketKinds.{req.inventoryType}.list}[InventoryID=req.mat1],char.{data.marketKinds.{req.inventoryType}.list}[InventoryID=req.mat2],char.{data.marketKinds.{req.inventoryType}.list}[InventoryID=req.mat3],char.{data.marketKinds.{req.inventoryType}.list}[InventoryID=req.mat4],char.{data.marketKinds.{req.inventoryType}.list}[InventoryID=req.mat5]" } },
      "do": [ { "remove": "char.{data.marketKinds.{req.inventoryType}.list}", "match": { "InventoryID": "$req.mat1" } },
              { "remove": "char.{data.marketKinds.{req.inventoryType}.list}", "match": { "InventoryID": "$req.mat2" } },
              { "remove": "char.{data.marketKinds.{req.inventoryType}.list}", "match": { "InventoryID": "$req.mat3" } },
              { "remove": "char.{data.marketKinds.{req.inventoryType}.list}", "match": { "InventoryID": "$req.mat4" } },
              { "remove": "char.{data.marketKinds.{req.inventoryType}.list}", "match": { "InventoryID": "$req.mat5" } } ],
      "json": { "upgradEquipment": { "retCode": 1,
        "disp_chance": { "$each": "$var.mats", "item": 0 }, "disp_isOk": { "$each": "$var.mats", "item": 1 }, "SuccOrFail": { "$each": "$var.mats", "item": 1 },
        "disp_curGold": { "$each": "$var.main,var.mats", "item": "$char.gold" }, "disp_price": { "$each": "$var.main,var.mats", "item": 0 },
        "disp_base_atkmin": { "$each": "$var.mats", "item": "$var.main.Attack_Min|0" }, "disp_up_atkmin": { "$each": "$var.mats", "item": "$var.main.Attack_Min|0" },
        "disp_base_atkmax": { "$each": "$var.mats", "item": "$var.main.Attack_Max|0" }, "disp_up_atkmax": { "$each": "$var.mats", "item": "$var.main.Attack_Max|0" },
        "disp_base_def": { "$each": "$var.mats", "item": "$var.main.Defense|0" }, "disp_up_def": { "$each": "$var.mats", "item": "$var.main.Defense|0" } } } },
    // BlacksmithUpgradeConfirmScreen/BlacksmithUpgradeEquipmentScreen.Upgrade_Equipment_Level: the stats as sent (no upgrade formula).
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Upgrades/Calculate_Upgraded_Equipment.php", "open": true,
      "text": "{req.itemlevel},{req.curdef},{req.reqXP}",
      "cases": [ { "when": "$req.curatkmax", "text": "{req.itemlevel},{req.curatkmin},{req.curatkmax},{req.reqXP}" } ] },
    // UpgradeSlot/InventorySlot.DisplayNextStat: "atkmin,atkmax" or "def" one upgrade level on (data.upgradeGain).
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Upgrades/Calculate_Upgraded_Equipment_Next_Stats.php", "open": true,
      "text": "{sum:req.curdef,data.upgradeGain.defense}",
      "cases": [ { "when": "$req.curatkmax", "text": "{sum:req.curatkmin,data.upgradeGain.attackMin},{sum:req.curatkmax,data.upgradeGain.attackMax}" } ] },
    // AccessoryUpgrade / AccessoryEvolution / AccessoryGivingOptions / AccessoryFabrication / MaterialProcessing: no upgrade or crafting rules; gold as held.
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetAccessoryEventualityReinforce.php",
      "json": { "AccessoryEventualityReinforce": { "retCode": 1, "UpgradeLevel": 0, "Gold": "$char.gold" } } },
    // AccessoryUpgrade.UpgradeAccessory: accessory targetid reinforced with the accessories tid1..tid10 (empty none): the materials
    // are used up and, with no reinforce table, give no experience; the answer is the target as held.
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetAccessoryReinforce.php",
      "vars": { "target": "$char.accessories[InventoryAccessoryID=req.targetid]" },
      "do": [ { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.tid1" } },
              { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.tid2" } },
              { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.tid3" } },
              { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.tid4" } },
              { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.tid5" } },
              { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.tid6" } },
              { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.tid7" } },
              { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.tid8" } },
              { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.tid9" } },
              { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.tid10" } } ],
      "json": { "AccessoryReinforce": { "retCode": 1, "UpgradeLevel": "$var.target.UpgradeLevel|0", "Exp": "$var.target.Current_EXP|0",
        "Default_Amount": "$var.target.Default_Amount|0", "Gold": "$char.gold" } } },
    // AccessoryEvolution.renew_Evolution: accessory targetid goes up one grade (Rank, as the client shows it) at upgrade level 0; with
    // no evolution table its name and options stay as held.
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetAdvancementAccessory.php",
      "do": [ { "update": "char.accessories", "match": { "InventoryAccessoryID": "$req.targetid" }, "with": { "Rank": "$sum:it.Rank,1", "UpgradeLevel": 0, "Current_EXP": 0 } } ],
      "json": { "AdvancementAccessory": { "retCode": 1, "Gold": "$char.gold", "ItemName": "$char.accessories[InventoryAccessoryID=req.targetid].AccessoryName",
        "Accessory_Type": "$req.accessory_type", "ItemID": "$char.accessories[InventoryAccessoryID=req.targetid].Equipment_ID|0",
        "Rank": "$char.accessories[InventoryAccessoryID=req.targetid].Rank|0", "Option_Count": "$char.accessories[InventoryAccessoryID=req.targetid].Option_Count|0",
        "SubOption_Count": 0, "MainOption_Type": "$char.accessories[InventoryAccessoryID=req.targetid].Default_Type|0",
        "MainOption_Amount": "$char.accessories[InventoryAccessoryID=req.targetid].Default_Amount|0" } } },
    // AccessoryGivingOptions.renew_Option: one option scroll (the material whose Material_EquipmentID is optionscroll) is used and the
    // try count of accessory targetid goes up; with no option table its options stay as held.
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetGivingOptionsAccessories.php",
      "vars": { "scroll": "$char.materials[Material_EquipmentID=req.optionscroll]" },
      "do": [ { "when": "$lt:1,var.scroll.Count", "update": "char.materials", "match": { "Material_EquipmentID": "$req.optionscroll" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "unless": "$lt:1,var.scroll.Count", "remove": "char.materials", "match": { "Material_EquipmentID": "$req.optionscroll" } },
              { "update": "char.accessories", "match": { "InventoryAccessoryID": "$req.targetid" }, "with": { "Option_Count": "$sum:it.Option_Count,1" } } ],
      "json": { "GivingOptionsAccessories": { "retCode": 1, "Option_Count": "$char.accessories[InventoryAccessoryID=req.targetid].Option_Count|0", "Gold": "$char.gold" } } },
    // AccessoryFabrication.renew_MakingAccessory: count crafts of the rank's row of the game's crafting table (store.accessoryCrafts, none
    // shipped: { "rank", "gold" and "need" (of materialID_1..4) a craft, "made": the accessory rows the batch gives, the stand-in rolls
    // none }): -16 short of gold, -22 short of a material; the answer is what was made and what is left. With no row nothing is made.
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetMakingAccessories.php",
      "vars": { "row": "$store.accessoryCrafts[rank=req.rank]", "gold": "$mul:var.row.gold,req.count",
        "use1": "$mul:var.row.need.0,req.count,-1", "use2": "$mul:var.row.need.1,req.count,-1", "use3": "$mul:var.row.need.2,req.count,-1",
        "use4": "$mul:var.row.need.3,req.count,-1", "left1": "$sum:char.materials[Material_EquipmentID=req.materialID_1].Count,var.use1",
        "left2": "$sum:char.materials[Material_EquipmentID=req.materialID_2].Count,var.use2",
        "left3": "$sum:char.materials[Material_EquipmentID=req.materialID_3].Count,var.use3",
        "left4": "$sum:char.materials[Material_EquipmentID=req.materialID_4].Count,var.use4" },
      "cases": [ { "when": "$lt:char.gold,var.gold", "json": { "MakingAccessory": { "retCode": -16, "Gold": "$char.gold" } } },
                 { "when": "$lt:var.left1,0", "json": { "MakingAccessory": { "retCode": -22, "Gold": "$char.gold" } } },
                 { "when": "$lt:var.left2,0", "json": { "MakingAccessory": { "retCode": -22, "Gold": "$char.gold" } } },
                 { "when": "$lt:var.left3,0", "json": { "MakingAccessory": { "retCode": -22, "Gold": "$char.gold" } } },
                 { "when": "$lt:var.left4,0", "json": { "MakingAccessory": { "retCode": -22, "Gold": "$char.gold" } } } ],
      "do": [ { "sub": { "char.gold": "$var.gold" } },
              { "update": "char.materials", "match": { "Material_EquipmentID": "$req.materialID_1" }, "with": { "Count": "$var.left1" } },
              { "update": "char.materials", "match": { "Material_EquipmentID": "$req.materialID_2" }, "with": { "Count": "$var.left2" } },
              { "update": "char.materials", "match": { "Material_EquipmentID": "$req.materialID_3" }, "with": { "Count": "$var.left3" } },
              { "update": "char.materials", "match": { "Material_EquipmentID": "$req.materialID_4" }, "with": { "Count": "$var.left4" } },
              { "remove": "char.materials", "match": { "Count": 0 } },
              { "push": "char.accessories", "item": "$var.row.made|[]", "all": true } ],
      "json": { "MakingAccessory": { "retCode": 1, "ItemCount": "$count:var.row.made", "ItemName": "$var.row.made.*.AccessoryName", "ItemRank": "$var.row.made.*.Rank",
        "Material1_Count": "$char.materials[Material_EquipmentID=req.materialID_1].Count|0", "Material2_Count": "$char.materials[Material_EquipmentID=req.materialID_2].Count|0",
        "Material3_Count": "$char.materials[Material_EquipmentID=req.materialID_3].Count|0", "Material4_Count": "$char.materials[Material_EquipmentID=req.materialID_4].Count|0",
        "Gold": "$char.gold" } } },
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetMakingMaterial.php", "text": "0" },
    // ServerFunction.5.cs GenerateEndProductV2: item invenID of invenType (1 weapon, 2 armour) as held (no fusion table): its name,
    // required level, star count and stats (attack min and max, or defence).
    { "path": "Generate_Items/Blacksmith/StarGradeUpgrading/Fusion/renew_Stat_Preivew.php",
      "vars": { "item": "$char.{data.marketKinds.{req.invenType}.list}[InventoryID=req.invenID]" },
      "json": { "stat_preview": { "retCode": 1, "ID": "$req.invenID", "Equipment": "$var.item.Equipment_Name", "ReqLevel": "$var.item.Required_Level|0",
        "Star": "$data.starGrades.{var.item.Star_Grade}|0", "Stat1": "$var.item.Attack_Min|0", "Stat2": "$var.item.Attack_Max|0" } },
      "cases": [ { "when": "$eq:req.invenType,2", "json": { "stat_preview": { "retCode": 1, "ID": "$req.invenID", "Equipment": "$var.item.Equipment_Name",
        "ReqLevel": "$var.item.Required_Level|0", "Star": "$data.starGrades.{var.item.Star_Grade}|0", "Stat1": "$var.item.Defense|0", "Stat2": 0 } } } ] },
    // renewBlackSmith.AdvanceEquipemnt / LimitBreakEquipmeint / StartFusionAction: the stand-in has no recipes or fusion tables;
    // advancing is refused (-102, "insufficient requirements"), a limit break fails (-108, the item stays), a fusion leaves the item
    // as held (the client loads it again) and uses up one of each token and shield named (materials rankToken, levelToken, shield),
    // with the gold the character has.
    { "path": "Generate_Items/Blacksmith/StarGradeUpgrading/renew_Advancing_Equipment.php", "json": { "advancingEquipment": { "retCode": -102 } } },
    { "path": "Generate_Items/Blacksmith/StarGradeUpgrading/renew_LimitBreaking_Equipment.php", "json": { "limitBreakingEquipment": { "retCode": -108 } } },
    { "path": "Generate_Items/Blacksmith/StarGradeUpgrading/Fusion/renew_Fusion_Equipment.php",
      "vars": { "rank": "$char.materials[Inventory_ID=req.rankToken]", "level": "$char.materials[Inventory_ID=req.levelToken]",
                "shield": "$char.materials[Inventory_ID=req.shield]" },
      "do": [ { "when": "$lt:1,var.rank.Count", "update": "char.materials", "match": { "Inventory_ID": "$req.rankToken" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "unless": "$lt:1,var.rank.Count", "remove": "char.materials", "match": { "Inventory_ID": "$req.rankToken" } },
              { "when": "$lt:1,var.level.Count", "update": "char.materials", "match": { "Inventory_ID": "$req.levelToken" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "unless": "$lt:1,var.level.Count", "remove": "char.materials", "match": { "Inventory_ID": "$req.levelToken" } },
              { "when": "$lt:1,var.shield.Count", "update": "char.materials", "match": { "Inventory_ID": "$req.shield" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "unless": "$lt:1,var.shield.Count", "remove": "char.materials", "match": { "Inventory_ID": "$req.shield" } } ],
      "json": { "fusionEquipment": { "retCode": 1, "Gold": "$char.gold" } } },
    // renewGemston.cs (DynamicYesNoConfirmationScreen): a gem (material matid) goes into socket gemslot of the weapon (inventorytype 1) or
    // armour (2) itemid, one taken off its stack; -49 when no such gem is held. The answer carries the inventory (GemStoneDataSetting).
    { "path": "Material/renew_Insert_Gemstone.php",
      "vars": { "gem": "$char.materials[Inventory_ID=req.matid]" },
      "cases": [ { "unless": "$has:var.gem", "json": { "InsertGemstone": { "retCode": -49 } } } ],
      "do": [ { "when": "$lt:1,var.gem.Count", "update": "char.materials", "match": { "Inventory_ID": "$req.matid" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "unless": "$lt:1,var.gem.Count", "remove": "char.materials", "match": { "Inventory_ID": "$req.matid" } },
              { "set": { "var.gem.Count": 1 } },
              { "push": "char.{data.marketKinds.{req.inventorytype}.gems}", "key": "InventoryID,OnEquipment_Slot", "item": { "InventoryID": "$req.itemid",
                  "OnEquipment_Slot": "$req.gemslot", "Gemstone_InventoryID": "$req.matid", "Gemstone_Name": "$var.gem.Material", "Bonus_Name": "$var.gem.Bonus_ID",
                  "Bonus_Stat_Value": "$var.gem.Bonus_Rate", "Upgrade_Value": 0, "material": "$var.gem" } } ],
      "json": { "InsertGemstone": { "retCode": 1, "$include": "inventory" } } },
    // The gem (gem_inventoryID) comes out of the weapon (inventType 1) or armour (2) and back to the materials.
    { "path": "Material/renew_Remove_Gemstone.php",
      "vars": { "gem": "$char.{data.marketKinds.{req.inventType}.gems}[Gemstone_InventoryID=req.gem_inventoryID]" },
      "do": [ { "when": "$has:char.materials[Inventory_ID=var.gem.material.Inventory_ID]", "update": "char.materials",
                "match": { "Inventory_ID": "$var.gem.material.Inventory_ID" }, "with": { "Count": "$sum:it.Count,1" } },
              { "when": "$has:var.gem.material", "unless": "$has:char.materials[Inventory_ID=var.gem.material.Inventory_ID]", "push": "char.materials",
                "item": "$var.gem.material" },
              { "remove": "char.{data.marketKinds.{req.inventType}.gems}", "match": { "Gemstone_InventoryID": "$req.gem_inventoryID" } } ],
      "json": { "RemoveGemstone": { "retCode": 1 } } },
    // Socket "slot" of the item opens (its cost is the client's own reckoning); the gem upgrade has no tables: the gems stay as held.
    { "path": "Material/renew_Unlock_Equipment_GemstoneSlot.php",
      "do": [ { "update": "char.{data.marketKinds.{req.inventorytype}.list}", "match": { "InventoryID": "$req.itemid" }, "with": { "Current_Gemstone_Slot": "$req.slot" } } ],
      "json": { "UnlockGemstoneSlot": { "retCode": 1, "$include": "inventory" } } },
    { "path": "Material/renew_Upgrade_Gemstone.php", "json": { "UpgradeGemstone": { "retCode": 1, "$include": "inventory" } } },
    // renewGemston.cs Create_Gemstone
    { "path": "Material/renew_Create_Gemstone.php", "json": { "CreateGemstone": { "retCode": 1 } } },
    // ItemDetailWindowScreen.2.cs OpenItemBox: the box (material materialId) is used up, one of its stack, and what data.itemBoxes lists
    // for it goes to the bag (-10 when the box is not held or holds nothing); the item inventory (type 4) and the materials as left.
    { "path": "Generate_Items/ItemBox/OpenItemBox.php",
      "vars": { "box": "$char.materials[Inventory_ID=req.materialId]", "gives": "$data.itemBoxes.{var.box.Material_EquipmentID}" },
      "cases": [ { "unless": "$has:var.gives", "json": { "openItemBox": { "retCode": -10 } } } ],
      "do": [ { "when": "$lt:1,var.box.Count", "update": "char.materials", "match": { "Inventory_ID": "$req.materialId" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "unless": "$lt:1,var.box.Count", "remove": "char.materials", "match": { "Inventory_ID": "$req.materialId" } },
              { "each": "$var.gives.Items", "do": [
                  { "set": { "var.give": "$it" } },
                  { "when": "$has:char.items[Item_ID=var.give.Item_ID]", "update": "char.items", "match": { "Item_ID": "$var.give.Item_ID" }, "with": { "Count": "$sum:it.Count,var.give.Count" } },
                  { "unless": "$has:char.items[Item_ID=var.give.Item_ID]", "push": "char.items", "item": "$var.give" } ] },
              { "each": "$var.gives.Materials", "do": [
                  { "set": { "var.give": "$it" } },
                  { "when": "$has:char.materials[Material_EquipmentID=var.give.Material_EquipmentID]", "update": "char.materials",
                    "match": { "Material_EquipmentID": "$var.give.Material_EquipmentID" }, "with": { "Count": "$sum:it.Count,var.give.Count" } },
                  { "unless": "$has:char.materials[Material_EquipmentID=var.give.Material_EquipmentID]", "set": { "var.give.Inventory_ID": "$serial" } },
                  { "unless": "$has:char.materials[Material_EquipmentID=var.give.Material_EquipmentID]", "push": "char.materials", "item": "$var.give" } ] } ],
      "json": { "openItemBox": { "retCode": 1, "InventoryType": [ 4 ], "ItemData": { "$include": "inventory" },
        "Material_Inventory": { "retCode": 1, "MaterialInventoryData": { "$each": "$char.materials" } } } } },
    // ServerFunction.6.cs GetMaterialCount / ManuFacturingPotion: the held counts of what PotionManufactureScreen lists (Borage and
    // Thyme, the large HP and MP potions). Brewing without the counts it shows (20, 5, 1, 1) is refused (-52); the stand-in has no
    // potion table, so a brew with them fails (-53) and uses nothing.
    { "path": "PotionManufacturing/renew_PotionManufacture_GetMatCount.php",
      "json": { "PotionGetMatCount": { "retCode": 1, "Count_Mat1": "$char.materials[Material=Borage].Count|0", "Count_Mat2": "$char.materials[Material=Thyme].Count|0",
        "Count_Item1": "$char.items[Item=Large HP Potion].Count|0", "Count_Item2": "$char.items[Item=Large MP Potion].Count|0" } } },
    { "path": "PotionManufacturing/renew_PotionManufacture_Manufacturing.php",
      "vars": { "mat1": "$char.materials[Material=Borage].Count|0", "mat2": "$char.materials[Material=Thyme].Count|0",
                "item1": "$char.items[Item=Large HP Potion].Count|0", "item2": "$char.items[Item=Large MP Potion].Count|0" },
      "cases": [ { "when": "$lt:var.mat1,20", "json": { "MakePotion": { "retCode": -52 } } }, { "when": "$lt:var.mat2,5", "json": { "MakePotion": { "retCode": -52 } } },
                 { "when": "$lt:var.item1,1", "json": { "MakePotion": { "retCode": -52 } } }, { "when": "$lt:var.item2,1", "json": { "MakePotion": { "retCode": -52 } } } ],
      "json": { "MakePotion": { "retCode": -53 } } },
    // CraftingScreen.Life_Data / Craft (legacy: "0xData" is no data): the life fragments the character holds (lifeFragment) and its
    // evolution stones (the materials of the names the client shows); no mastery or recipe tables.
    { "path": "LoadPlayerData_SP/Life_Fragment/renew_Data2.php",
      "json": { "data2": { "retCode": 1, "Stone_Purification_SkillLevel": 0, "Total_LifeFragment_Count": "$char.lifeFragment|0", "CurrentFrag": "$char.lifeFragment|0",
        "Fragment_Required": 0, "FighterEvoStone_CraftMastery_Level": 0, "MageEvoStone_CraftMastery_Level": 0, "TankEvoStone_CraftMastery_Level": 0,
        "SupportEvoStone_CraftMastery_Level": 0, "AssassinEvoStone_CraftMastery_Level": 0, "ArcherEvoStone_CraftMastery_Level": 0,
        "FighterEvoStone_Count": "$char.materials[Material=Fighter Evolution Stone].Count|0", "MageEvoStone_Count": "$char.materials[Material=Mage Evolution Stone].Count|0",
        "TankEvoStone_Count": "$char.materials[Material=Tank Evolution Stone].Count|0", "SupportEvoStone_Count": "$char.materials[Material=Support Evolution Stone].Count|0",
        "AssassinEvoStone_Count": "$char.materials[Material=Assassin Evolution Stone].Count|0", "ArcherEvoStone_Count": "$char.materials[Material=Archer Evolution Stone].Count|0",
        "EvoStone_Data": [] } } },
    { "path": "LoadPlayerData_SP/Life_Fragment/Craft2.php", "text": "0xData" },
    // ProductionBase.renew_RandomMining: Data 0 is nothing found (no resource tables).
    { "path": "ItemData/renew_GetMiningResourceData.php", "json": { "GetMiningResource": { "retCode": 1, "Data": 0, "Mine_Cnt": "$char.mineCount|0" } } },
    { "path": "ItemData/renew_GetGatheringResourceData.php", "json": { "GetGatheringResource": { "retCode": 1, "Data": 0, "Mine_Cnt": "$char.mineCount|0" } } },
    // ProductionStart.renew_Levelcheck
    { "path": "ItemData/renew_GetLevel.php", "json": { "GetLevel": { "retCode": 1 } } },
    // CollectionScreen.renew_Collection / CollectionPremiumScreen.Collection: the companion catalogue (data.companions, kept in the store
    // as companionCatalog from the first list on), as comma lists of Pet_Name, Pet_Grade, Value, Navigation, Pet_type; no evolution requirements.
    { "path": "Collectibles/renew_Companion.php",
      "do": [ { "unless": "$has:store.companionCatalog", "set": { "store.companionCatalog": "$data.companions" } } ],
      "json": { "companion": { "retCode": 1, "Pet_Name": "={store.companionCatalog.*.Pet_Name}", "Pet_Grade": "={store.companionCatalog.*.Pet_Grade}",
        "Value": "={store.companionCatalog.*.Value}", "Navigation": "={store.companionCatalog.*.Navigation}", "Main": "", "Required": "", "Gemstone": "",
        "Required_EvoStone_Count": "0", "Stage": "", "Pet_type": "={store.companionCatalog.*.Pet_type}" } } },
    // "names+stars+stages" of the premium companions (Companion_Kind 1), a stage list each, "." between them.
    { "path": "Collectibles/CompanionPremium.php",
      "text": [ { "$each": "$data.companions[Companion_Kind=1]", "item": "{it.Pet_Name}", "sep": "," }, "+",
        { "$each": "$data.companions[Companion_Kind=1]", "item": "{it.Pet_Grade}", "sep": "," }, "+",
        { "$each": "$data.companions[Companion_Kind=1]", "item": "{it.Value}", "sep": "." } ] },
    // StageClearScreen/ChaosGateClearScreen companion exp and level-up (legacy): the stats as sent.
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_LevelUp/Companion_LevelUp/Update_CompanionExp.php", "text": "0" },
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_LevelUp/Companion_LevelUp/Calculate_Companion_Levelup.php",
      "text": "0,{req.petminatk},{req.petmaxatk},{req.pethp},{req.petdef},{req.petcritrate}" },
    { "path": "UpdatePlayerData_SP/Companion/Pet_Levelup.php", "text": "xps" },

    // ---------------- skills ----------------
    // renewSkill.cs Skill_Data: the skill's rows of the skill stats table (data.skillStats, kept in the store from the first use on: Skill_ID,
    // Skill_Level and the stat fields Skill_Data reads), its level's row first, then the higher levels'.
    { "path": "LoadPlayerData_SP/Player_Skills/renew_Skills_Stats.php",
      "do": [ { "unless": "$has:store.skillStats", "set": { "store.skillStats": "$data.skillStats" } } ], "json": { "SkillsStats": { "retCode": 1,
      "skillStatus": { "$each": "$store.skillStats[Skill_ID=req.id&Skill_Level=req.level],store.skillStats[Skill_ID=req.id&Skill_Level>req.level]" } } } },
    // renewSkill.ProductionSkill: each production skill's id (data.productionSkillIds) and the level saved under its name (data.productionSkills).
    { "path": "LoadPlayerData_SP/Player_Skills/renew_skills_MakeEquipped.php",
      "vars": { "p": "$data.productionSkills", "id": "$data.productionSkillIds" },
      "json": { "skillMakeEquipped": { "retCode": 1,
        "Portion_Rebate": { "Portion_Rebate_ID": "$var.id.Portion_Rebate", "Portion_Rebate": "$char.skillBase.{var.p.Portion_Rebate}.{var.p.Portion_Rebate}_Level|0" },
        "Potion_manufacturing": { "Potion_Manufacturing_ID": "$var.id.Potion_manufacturing",
          "Potion_Manufacturing": "$char.skillBase.{var.p.Potion_manufacturing}.{var.p.Potion_manufacturing}_Level|0" },
        "Function_Potion": { "Function_Potion_ID": "$var.id.Function_Potion", "Function_Potion": "$char.skillBase.{var.p.Function_Potion}.{var.p.Function_Potion}_Level|0" },
        "Discount": { "Discount_ID": "$var.id.Discount", "Discount": "$char.skillBase.{var.p.Discount}.{var.p.Discount}_Level|0" },
        "Enhancement_Mastery": { "Enhancement_Mastery_ID": "$var.id.Enhancement_Mastery",
          "Enhancement_Mastery": "$char.skillBase.{var.p.Enhancement_Mastery}.{var.p.Enhancement_Mastery}_Level|0" },
        "Fusion_Mastery": { "Fusion_Mastery_ID": "$var.id.Fusion_Mastery", "Fusion_Mastery": "$char.skillBase.{var.p.Fusion_Mastery}.{var.p.Fusion_Mastery}_Level|0" },
        "Mine": { "Mine_ID": "$var.id.Mine", "Mine": "$char.skillBase.{var.p.Mine}.{var.p.Mine}_Level|0" },
        "Get_Gold": { "Get_Gold_ID": "$var.id.Get_Gold", "Get_Gold": "$char.skillBase.{var.p.Get_Gold}.{var.p.Get_Gold}_Level|0" } } } },
    // renewSkill.PassiveSkillLevelUp: the passive skill's effect at its level (data.skillStats).
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/PassiveSkills/renew_PassiveStatInfo.php",
      "json": { "PassiveStat": { "retCode": 1, "Skill_Passive_Effect_Value": "$data.skillStats[Skill_ID=req.skill_ID&Skill_Level=req.skill_level].Skill_Passive_Effect_Value|0" } } },
    // ServerFunction.18.cs / SkillsDiscardScreen ProductionSkill (legacy): empty is no production skills.
    { "path": "LoadPlayerData_SP/Player_Skills/Skills_MakeEquipped.php", "text": "" },
    // SkillsSlot.Skill_Data (legacy): "0data" is no data.
    { "path": "LoadPlayerData_SP/Player_Skills/Skills_Stats.php", "text": "0data" },
    // SkillsScreen.Load_First_Skill_Display / SkillsSlot.Display_Additional_Skill_Info: the named skill's damage multiplier, cooldown, MP
    // and SP at its level, then at the next (data.skills, data.skillStats), no required skill name, 0.
    { "path": "LoadPlayer_V2/PlayerSkills/LoadPlayer_Skills_Information_PerTouch.php",
      "vars": { "id": "$data.skills[Skill_Name=req.name].Skill_ID", "next": "$sum:req.level,1",
                "cur": "$data.skillStats[Skill_ID={var.id}&Skill_Level={req.level}]", "after": "$data.skillStats[Skill_ID={var.id}&Skill_Level={var.next}]" },
      "text": "{var.cur.Skill_Damage_Multiplier|0},{var.cur.Skill_Cooldown|0},{var.cur.Skill_MP_Cost|0},{var.cur.Skill_SP_Cost|0},{var.after.Skill_Damage_Multiplier|0},{var.after.Skill_Cooldown|0},{var.after.Skill_MP_Cost|0},{var.after.Skill_SP_Cost|0},,0" },
    // SkillsScreen.UnEquip_Skill: the eight equipped slots as sent.
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/SavePlayer_Skills_UnEquip.php",
      "do": [ { "set": { "char.skillSlots": [
        { "name": "$req.skillnameEquippedslot1", "level": "$req.skillequippedlevelslot1", "slot": 0 },
        { "name": "$req.skillnameEquippedslot2", "level": "$req.skillequippedlevelslot2", "slot": 1 },
        { "name": "$req.skillnameEquippedslot3", "level": "$req.skillequippedlevelslot3", "slot": 2 },
        { "name": "$req.skillnameEquippedslot4", "level": "$req.skillequippedlevelslot4", "slot": 3 },
        { "name": "$req.skillnameEquippedslot5", "level": "$req.skillequippedlevelslot5", "slot": 4 },
        { "name": "$req.skillnameEquippedslot6", "level": "$req.skillequippedlevelslot6", "slot": 5 },
        { "name": "$req.skillnameEquippedslot7", "level": "$req.skillequippedlevelslot7", "slot": 6 },
        { "name": "$req.skillnameEquippedslot8", "level": "$req.skillequippedlevelslot8", "slot": 7 } ] } } ],
      "text": "0" },
    // SkillsScreen.Load_Player_Skills_Equipped (GET): 8 fields a slot (name, level, multipliers, cooldown, mp, effect, slot); "1" is none.
    { "path": "LoadPlayer_V2/PlayerSkills/LoadPlayer_Skills_Equipped.php",
      "text": { "$each": "$char.skillSlots", "unless": { "name": "" }, "item": "{it.name},{it.level|1},0,,0,0,,{it.slot},", "sep": "", "empty": "1" } },

    // renewSkill.Load_Init_Player_Skills_Info: the skill table (data.skills, kept in the store from the first load on), each skill's saved
    // status, level and SP by name, the eight equipped names and the skill points.
    { "path": "LoadPlayerData_SP/Player_Skills/renew_Skills_Info.php",
      "do": [ { "unless": "$has:store.skills", "set": { "store.skills": "$data.skills" } } ],
      "json": { "skillInfo": { "retCode": 1, "skillList": "$store.skills", "skillBaseData": "$char.skillBase?",
        "skillEquipped": [ "$char.skillSlots.0.name|", "$char.skillSlots.1.name|", "$char.skillSlots.2.name|", "$char.skillSlots.3.name|",
          "$char.skillSlots.4.name|", "$char.skillSlots.5.name|", "$char.skillSlots.6.name|", "$char.skillSlots.7.name|" ],
        "Player_Skill_Point": "$char.sp" } } },
    // renewSkill.YesLevelUpSkill / YesProductionLevelUpSkill: the skill's new level and status (a first level leaves it UNEQUIPPED, as
    // the skill screen shows it) and the skill points left, as sent; the points spent are kept for a reset. Points left below 0 or above
    // the character's, or a skill above the character's level, are refused (-1).
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/LevelUp_Skills/renew_SavePlayer_Skills_Level.php",
      "cases": [ { "when": "$lt:req.player_skill_ponts,0", "json": { "skillLevelUp": { "retCode": -1 } } },
                 { "when": "$lt:char.sp,req.player_skill_ponts", "json": { "skillLevelUp": { "retCode": -1 } } },
                 { "when": "$lt:char.level,store.skills[Skill_Name=req.skillname].Skill_Required_Level", "json": { "skillLevelUp": { "retCode": -1 } } } ],
      "do": [ { "add": { "char.spSpent": "$char.sp" } }, { "sub": { "char.spSpent": "$req.player_skill_ponts" } },
              { "set": { "char.sp": "$req.player_skill_ponts", "char.skillBase.{req.skillname}.{req.skillname}_Level": "$req.curskillLevel",
                         "char.skillBase.{req.skillname}.{req.skillname}_Status": "$req.skillstatus" } },
              { "when": "$eq:req.curskillLevel,1", "set": { "char.skillBase.{req.skillname}.{req.skillname}_Status": "UNEQUIPPED" } } ],
      "json": { "skillLevelUp": { "retCode": 1 } } },
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/LevelUp_Skills/renew_SavePlayer_MakeSkills_Level.php",
      "cases": [ { "when": "$lt:req.player_skill_ponts,0", "json": { "makeSkillLevelUp": { "retCode": -1 } } },
                 { "when": "$lt:char.sp,req.player_skill_ponts", "json": { "makeSkillLevelUp": { "retCode": -1 } } } ],
      "do": [ { "add": { "char.spSpent": "$char.sp" } }, { "sub": { "char.spSpent": "$req.player_skill_ponts" } },
              { "set": { "char.sp": "$req.player_skill_ponts", "char.skillBase.{req.skillname}.{req.skillname}_Level": "$req.curskillLevel",
                         "char.skillBase.{req.skillname}.{req.skillname}_Status": "$req.skillstatus" } },
              { "when": "$eq:req.curskillLevel,1", "set": { "char.skillBase.{req.skillname}.{req.skillname}_Status": "UNEQUIPPED" } } ],
      "json": { "makeSkillLevelUp": { "retCode": 1 } } },
    // renewSkill.ResetSkills: the diamonds sent are paid (-17 when short), the points spent come back, the skills start over.
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/renew_Reset_Skills.php",
      "cases": [ { "when": "$lt:char.gem,req.gem", "json": { "resetSkills": { "retCode": -17 } } } ],
      "do": [ { "sub": { "char.gem": "$req.gem" } }, { "add": { "char.sp": "$char.spSpent|0" } },
              { "set": { "char.spSpent": 0, "char.skillBase": {}, "char.skillSlots": [] } } ],
      "json": { "resetSkills": { "retCode": 1, "Gem": "$char.gem", "Player_Skill_Point": "$char.sp" } } },
    // renewSkill.UnEquip_Skill: the eight equipped slots, and each skill's status from its field (StatusField of store.skills).
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/renew_SavePlayer_Skills_UnEquip.php",
      "do": [ { "set": { "char.skillSlots": [
        { "name": "$req.skillnameEquippedslot1", "level": "$req.skillequippedlevelslot1", "slot": 0 },
        { "name": "$req.skillnameEquippedslot2", "level": "$req.skillequippedlevelslot2", "slot": 1 },
        { "name": "$req.skillnameEquippedslot3", "level": "$req.skillequippedlevelslot3", "slot": 2 },
        { "name": "$req.skillnameEquippedslot4", "level": "$req.skillequippedlevelslot4", "slot": 3 },
        { "name": "$req.skillnameEquippedslot5", "level": "$req.skillequippedlevelslot5", "slot": 4 },
        { "name": "$req.skillnameEquippedslot6", "level": "$req.skillequippedlevelslot6", "slot": 5 },
        { "name": "$req.skillnameEquippedslot7", "level": "$req.skillequippedlevelslot7", "slot": 6 },
        { "name": "$req.skillnameEquippedslot8", "level": "$req.skillequippedlevelslot8", "slot": 7 } ] } },
              { "each": "$store.skills", "do": [ { "when": "$has:req.{it.StatusField}",
                  "set": { "char.skillBase.{it.Skill_Name}.{it.Skill_Name}_Status": "$req.{it.StatusField}" } } ] } ],
      "json": { "skillUnEquip": { "retCode": 1 } } },

    // ---------------- mail ----------------
    // MailScreen.renew_loadMail / ServerFunction.3.2.cs LoadMail
    { "path": "Mail/renew_Mail_with_MartketItem.php", "json": { "withMarketItem": { "retCode": 1, "mailData": { "$each": "$char.mail" } } } },
    // renewMail.cs OpenMail
    { "path": "Mail/renew_Character_OpenMail.php",
      "do": [ { "update": "char.mail", "match": { "mail_ID": "$req.mail_id" }, "with": { "mail_isRead": 1 } } ],
      "json": { "openMail": { "retCode": 1 } } },
    // ServerFunction.3.2.cs DeleteMail reads the root "" (JSON.Parse(text, string.Empty, ...)).
    { "path": "Mail/renew_Character_RemoveMail.php", "do": [ { "remove": "char.mail", "match": { "mail_ID": "$req.mail_id" } } ],
      "json": { "": { "retCode": 1 } } },
    // renewMail.cs MailReceive: the claimed mail goes, its gold (reward type 1), diamonds (2) and stamina (10) to the character; -63 when
    // the mail is gone (already claimed). The client reads the currencies from every answer.
    { "path": "Mail/renew_Claim_Mail_Reward.php", "vars": { "mail": "$char.mail[mail_ID=req.mail_id]" },
      "cases": [ { "unless": "$has:var.mail", "json": { "mailReward": { "retCode": -63, "Gold": "$char.gold", "Gem": "$char.gem", "Sta": "$char.stamina" } } } ],
      "do": [ { "each": "$char.mail[mail_ID=req.mail_id]", "do": [
                { "when": "$eq:it.mail_reward1_Type,1", "add": { "char.gold": "$it.mail_reward1_Count" } }, { "when": "$eq:it.mail_reward1_Type,2", "add": { "char.gem": "$it.mail_reward1_Count" } }, { "when": "$eq:it.mail_reward1_Type,10", "add": { "char.stamina": "$it.mail_reward1_Count" } },
                { "when": "$eq:it.mail_reward2_Type,1", "add": { "char.gold": "$it.mail_reward2_Count" } }, { "when": "$eq:it.mail_reward2_Type,2", "add": { "char.gem": "$it.mail_reward2_Count" } }, { "when": "$eq:it.mail_reward2_Type,10", "add": { "char.stamina": "$it.mail_reward2_Count" } },
                { "when": "$eq:it.mail_reward3_Type,1", "add": { "char.gold": "$it.mail_reward3_Count" } }, { "when": "$eq:it.mail_reward3_Type,2", "add": { "char.gem": "$it.mail_reward3_Count" } }, { "when": "$eq:it.mail_reward3_Type,10", "add": { "char.stamina": "$it.mail_reward3_Count" } } ] },
              { "remove": "char.mail", "match": { "mail_ID": "$req.mail_id" } } ],
      "json": { "mailReward": { "retCode": 1, "Gold": "$char.gold", "Gem": "$char.gem", "Sta": "$char.stamina" } } },
    // ServerFunction.3.2.cs AllMailReceive: the rewards of every mail at once; the mails with rewards go (the notices, mail_type 1, stay).
    { "path": "Mail/renew_Claim_Get_AllReward.php",
      "do": [ { "each": "$char.mail", "do": [
                { "when": "$eq:it.mail_reward1_Type,1", "add": { "char.gold": "$it.mail_reward1_Count" } }, { "when": "$eq:it.mail_reward1_Type,2", "add": { "char.gem": "$it.mail_reward1_Count" } }, { "when": "$eq:it.mail_reward1_Type,10", "add": { "char.stamina": "$it.mail_reward1_Count" } },
                { "when": "$eq:it.mail_reward2_Type,1", "add": { "char.gold": "$it.mail_reward2_Count" } }, { "when": "$eq:it.mail_reward2_Type,2", "add": { "char.gem": "$it.mail_reward2_Count" } }, { "when": "$eq:it.mail_reward2_Type,10", "add": { "char.stamina": "$it.mail_reward2_Count" } },
                { "when": "$eq:it.mail_reward3_Type,1", "add": { "char.gold": "$it.mail_reward3_Count" } }, { "when": "$eq:it.mail_reward3_Type,2", "add": { "char.gem": "$it.mail_reward3_Count" } }, { "when": "$eq:it.mail_reward3_Type,10", "add": { "char.stamina": "$it.mail_reward3_Count" } } ] },
              { "remove": "char.mail", "match": { "mail_type": 0 } } ],
      "json": { "getAllReward": { "retCode": 1, "Gold": "$char.gold", "Gem": "$char.gem" } } },
    // CouponLobbyOptionScreen.CorLoadCoupon: a coupon of store.coupons ({ "number", "mail": the reward mail }, none shipped) is
    // used once an account and mails its reward; -139 used already, -140 no such coupon.
    { "path": "Mail/renew_Input_CouponNumber.php", "vars": { "coupon": "$store.coupons[number=req.couponNO]" },
      "cases": [ { "unless": "$has:var.coupon", "json": { "coupon": { "retCode": -140 } } },
                 { "when": "$has:acc.coupons[number=req.couponNO]", "json": { "coupon": { "retCode": -139 } } } ],
      "do": [ { "push": "acc.coupons", "item": { "number": "$req.couponNO" } }, { "push": "char.mail", "item": "$var.coupon.mail" } ],
      "json": { "coupon": { "retCode": 1 } } },

    // ---------------- shops ----------------
    // ItemMallScreen.InitializeItemMallData: the catalogue (data.itemMall, kept in the store from the first list on).
    { "path": "ItemMall_SP/Shop/renew_ItemMall_DataList.php",
      "do": [ { "unless": "$has:store.itemMall", "set": { "store.itemMall": "$data.itemMall" } } ],
      "json": { "itemMallDateList": { "retCode": 1, "dataList": { "$each": "$store.itemMall" } } } },
    // renew_shop.cs Buy: the catalogue row prodid, count times, for its Amount in its currency (Currency_ID 1 gold, 2 diamonds); -16 / -17
    // when short, -24 for another currency. What the row gives goes to the character (see data.itemMall). The client reads the
    // currencies from every answer.
    { "path": "ItemMall_SP/Shop/renew_ItemMall_Buy.php",
      "vars": { "row": "$store.itemMall[ItemMall_ID=req.prodid]", "wallet": "$data.currencyWallet.{var.row.Currency_ID}", "price": "$mul:var.row.Amount,req.count",
                "gives": "$mul:var.row.Count,req.count" },
      "cases": [ { "unless": "$has:var.row", "json": { "buyItem": { "retCode": -10, "gold": "$char.gold", "diamond": "$char.gem", "stamina": "$char.stamina" } } },
                 { "unless": "$has:var.wallet", "json": { "buyItem": { "retCode": -24, "gold": "$char.gold", "diamond": "$char.gem", "stamina": "$char.stamina" } } },
                 { "when": "$lt:char.{var.wallet},var.price",
                   "json": { "buyItem": { "retCode": "$data.currencyLack.{var.row.Currency_ID}", "gold": "$char.gold", "diamond": "$char.gem", "stamina": "$char.stamina" } } } ],
      "do": [ { "sub": { "char.{var.wallet}": "$var.price" } },
              { "add": { "char.stamina": "$mul:var.row.Stamina,req.count", "char.gold": "$mul:var.row.Gold,req.count" } },
              { "when": "$has:var.row.Item", "unless": "$has:char.items[Item_ID=var.row.Item.Item_ID]", "push": "char.items",
                "item": { "Item": "$var.row.Item.Item", "Desc": "$var.row.Item.Desc", "Price": "$var.row.Item.Price", "Count": 0, "Effect_Rate": "$var.row.Item.Effect_Rate",
                  "Max_Cooldown": "$var.row.Item.Max_Cooldown", "Item_ID": "$var.row.Item.Item_ID", "Item_Type": "$var.row.Item.Item_Type",
                  "Effect_Type": "$var.row.Item.Effect_Type", "Status": "UNEQUIPPED" } },
              { "when": "$has:var.row.Item", "update": "char.items", "match": { "Item_ID": "$var.row.Item.Item_ID" }, "with": { "Count": "$sum:it.Count,var.gives" } },
              { "when": "$has:var.row.Material", "unless": "$has:char.materials[Material_EquipmentID=var.row.Material.Material_EquipmentID]", "push": "char.materials",
                "item": { "Material": "$var.row.Material.Material", "Desc": "$var.row.Material.Desc", "Count": 0, "Inventory_ID": "$serial",
                  "Material_EquipmentID": "$var.row.Material.Material_EquipmentID", "Material_TypeID": "$var.row.Material.Material_TypeID", "EquipmentSlot": 0,
                  "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": "$var.row.Material.Sell_Price" } },
              { "when": "$has:var.row.Material", "update": "char.materials", "match": { "Material_EquipmentID": "$var.row.Material.Material_EquipmentID" },
                "with": { "Count": "$sum:it.Count,var.gives" } } ],
      "json": { "buyItem": { "retCode": 1, "gold": "$char.gold", "diamond": "$char.gem", "stamina": "$char.stamina" } } },
    // ServerFunction.15.cs BuyCompanion: the catalogue row prodID's companion (data.companions) joins the companions, for the row's diamonds;
    // -10 no such row, -17 short of diamonds, -40 the companion slots are full.
    { "path": "ItemMall_SP/Shop/renew_ItemMall_Buy_Companion.php",
      "vars": { "row": "$store.itemMall[ItemMall_ID=req.prodID]", "pet": "$data.companions[Companion={var.row.Companion}]" },
      "cases": [ { "unless": "$has:var.pet", "json": { "buyCompanion": { "retCode": -10 } } },
                 { "when": "$lt:char.gem,var.row.Amount", "json": { "buyCompanion": { "retCode": -17 } } },
                 { "unless": "$lt:count:char.companions,char.unlock.companion", "json": { "buyCompanion": { "retCode": -40 } } } ],
      "do": [ { "sub": { "char.gem": "$var.row.Amount" } },
              { "set": { "var.pet.CompanionID": "$serial", "var.pet.StatusPvM": "UNEQUIPPED", "var.pet.StatusPvP": "UNEQUIPPED" } },
              { "push": "char.companions", "item": "$var.pet" } ],
      "json": { "buyCompanion": { "retCode": 1, "dispName": "$var.pet.Companion", "dispGrade": "$var.pet.Pet_Grade", "Dia": "$char.gem",
        "name": "$var.pet.Companion", "grade": "$var.pet.Pet_Grade" } } },
    { "path": "ItemMall_SP/Shop/renew_ItemMall_GetCostumeStats.php", "json": { "getCostumeStats": { "retCode": 1 } } },
    // ServerFunctionDependence.cs renewIAP.LoadPackage: the in-app packs by product id (data.iapPacks, kept in the store from the first list on).
    { "path": "ItemMall_SP/Shop/renew_ItemMall_IAP_Pack.php",
      "do": [ { "unless": "$has:store.iapPacks", "set": { "store.iapPacks": "$data.iapPacks" } } ],
      "json": { "ItemMall_IAP_Pack": { "retCode": 1, "IAP_PackList": "$store.iapPacks" } } },
    // renew_Shop.Expand (InventoryExpansionScreen, opened by the catalogue's "Inventory Expansion" row): one more tab (a page of 16 slots,
    // 9 for companions) of the bag inventory (1 weapon, 2 armour, 3 accessory, 4 items and materials, 5 companion) for that row's price;
    // -10 when the catalogue has no such row, -17 (-16) short of diamonds (gold). The bag sizes and currencies as held.
    { "path": "ItemMall_SP/Shop/renew_ItemMall_ExpandInventory.php",
      "vars": { "row": "$store.itemMall[Title=#Inventory Expansion]", "wallet": "$data.currencyWallet.{var.row.Currency_ID}|gem", "price": "$var.row.Amount|0" },
      "cases": [ { "unless": "$has:var.row", "json": { "expandInventory": { "retCode": -10 } } },
                 { "when": "$lt:char.{var.wallet},var.price", "json": { "expandInventory": { "retCode": "$data.currencyLack.{var.row.Currency_ID}|-17" } } } ],
      "do": [ { "sub": { "char.{var.wallet}": "$var.price" } },
              { "when": "$eq:req.inventory,1", "add": { "char.unlock.weapon": 16 } },
              { "when": "$eq:req.inventory,2", "add": { "char.unlock.armor": 16 } },
              { "when": "$eq:req.inventory,3", "add": { "char.unlock.accessory": 16 } },
              { "when": "$eq:req.inventory,4", "add": { "char.unlock.consumable": 16, "char.unlock.material": 16 } },
              { "when": "$eq:req.inventory,5", "add": { "char.unlock.companion": 9 } } ],
      "json": { "expandInventory": { "retCode": 1, "Weapon": "$char.unlock.weapon", "Armor": "$char.unlock.armor", "Consumables": "$char.unlock.consumable",
        "Material": "$char.unlock.material", "Accessory": "$char.unlock.accessory", "Ally": "$char.unlock.companion", "Gold": "$char.gold", "Dia": "$char.gem" } } },
    // renewIAP.GoogleChechk: only an account that logged in with Google (acctype Gmail) may buy; -120 is "not a Google linked account".
    { "path": "ItemMall_SP/Shop/renew_ItemMall_IAP_Pack_Buy_Check.php", "json": { "IAP_Pack_Check": { "retCode": -120 } },
      "cases": [ { "when": "$eq:acc.acctype,Gmail", "json": { "IAP_Pack_Check": { "retCode": 1 } } } ] },
    // renewIAP.ServerPurchasePHP(2): the request is kept with the store's receipt; the stand-in verifies no receipt, so it pays nothing
    // out and refuses (0).
    { "path": "ItemMall_SP/Shop/renew_ItemMall_IAP_Pack_Pay.php",
      "do": [ { "push": "acc.iapPayRequests", "item": { "itemID": "$req.itemID", "productID": "$req.productID", "transactionID": "$req.transactionID" } } ],
      "json": { "ItemMall_IAP_Pack_PossibleBuy": { "retCode": 0 } } },
    // ServerFunction.15.cs InitializeMerchantData / token list: the merchant's goods (data.merchant*, kept in the store from the first list on).
    { "path": "Merchant/renew_Merchant_ItemList_Consumables.php",
      "do": [ { "unless": "$has:store.merchantPotions", "set": { "store.merchantPotions": "$data.merchantPotions" } } ],
      "json": { "potions": { "retCode": 1, "potions": { "$each": "$store.merchantPotions" } } } },
    { "path": "Merchant/renew_Merchant_ItemList_Token.php",
      "do": [ { "unless": "$has:store.merchantTokens", "set": { "store.merchantTokens": "$data.merchantTokens" } } ],
      "json": { "token": { "retCode": 1, "itemList": { "$each": "$store.merchantTokens" } } } },
    // BuyMaterials / BuyPotions: count of the good (by Equipment_ID / Primary_key) for its price times the count; -16 short of gold.
    { "path": "UpdatePlayerData_SP/Merchant/renew_Buy_Materials.php",
      "vars": { "good": "$store.merchantTokens[Equipment_ID=req.id]", "price": "$mul:var.good.Price,req.count" },
      "cases": [ { "unless": "$has:var.good", "json": { "buyMaterials": { "retCode": -10 } } },
                 { "when": "$lt:char.gold,var.price", "json": { "buyMaterials": { "retCode": -16 } } } ],
      "do": [ { "sub": { "char.gold": "$var.price" } },
              { "when": "$has:char.materials[Material_EquipmentID=req.id]", "update": "char.materials", "match": { "Material_EquipmentID": "$req.id" },
                "with": { "Count": "$sum:it.Count,req.count" } },
              { "unless": "$has:char.materials[Material_EquipmentID=req.id]", "push": "char.materials", "item": { "Material": "$var.good.Equipment_Name",
                  "Desc": "$var.good.Description", "Count": "$req.count", "Inventory_ID": "$serial", "Material_EquipmentID": "$req.id",
                  "Material_TypeID": "$var.good.Material_TypeID|0", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 0 } } ],
      "json": { "buyMaterials": { "retCode": 1, "Gold": "$char.gold" } } },
    { "path": "UpdatePlayerData_SP/Merchant/renew_Buy_Potions.php",
      "vars": { "good": "$store.merchantPotions[Primary_key=req.id]", "price": "$mul:var.good.Price,req.count" },
      "cases": [ { "unless": "$has:var.good", "json": { "buyPotions": { "retCode": -10 } } },
                 { "when": "$lt:char.gold,var.price", "json": { "buyPotions": { "retCode": -16 } } } ],
      "do": [ { "sub": { "char.gold": "$var.price" } },
              { "when": "$has:char.items[Item_ID=req.id]", "update": "char.items", "match": { "Item_ID": "$req.id" }, "with": { "Count": "$sum:it.Count,req.count" } },
              { "unless": "$has:char.items[Item_ID=req.id]", "push": "char.items", "item": { "Item": "$var.good.Equipment_Name", "Desc": "$var.good.Description",
                  "Price": "$var.good.Price", "Count": "$req.count", "Effect_Rate": "$var.good.Effect_Rate", "Max_Cooldown": "$var.good.Cooldown",
                  "Item_ID": "$req.id", "Item_Type": "$var.good.Item_Type", "Effect_Type": "$var.good.Effect_Type", "Status": "UNEQUIPPED" } } ],
      "json": { "buyPotions": { "retCode": 1, "Gold": "$char.gold" } } },

    // ---------------- trade ----------------
    // LobbyPlayerScreen / TradeInviter / TradeListener: a trade id for the pair.
    { "path": "Trade/renew_Accept_TradeItems.php", "json": { "acceptTradeItems": { "retCode": 1, "TradeID": "$serial" } } },
    // ServerFunction.renew_Cancel_Trade: the answer is not read.
    { "path": "Trade/renew_Cancel_TradeItem.php", "json": { "renew_Cancel_TradeItem": { "retCode": 1 } } },
    // TradeListener.renew_ProcessTrade: the gold the client holds, less what it gives; the other side gets it.
    { "path": "Trade/renew_Process_TradeItems.php", "other": [ "sub_idnum", "sub_chargen" ],
      "do": [ { "set": { "char.gold": "$req.gold|0" } }, { "sub": { "char.gold": "$req.trade_gold|0" } }, { "add": { "other.gold": "$req.trade_gold|0" } } ],
      "json": { "processTradeItems": { "retCode": 1, "Result": 1, "Main_Gold": "$char.gold", "Sub_Gold": "$other.gold|0" } } },

    // ---------------- market ----------------
    // renewMarket.Add_Item (TradeConfirmationScreen): the item (kind inventoryType) leaves the inventory, with its gems, for a listing at
    // the prices sent, for the gold fee of its duration; -65 when the inventory holds no such item, -16 short of the fee.
    { "path": "Market/renew_Add_Item.php",
      "vars": { "kind": "$data.marketKinds.{req.inventoryType}", "item": "$char.{var.kind.list}[{var.kind.id}=req.inventoryID]",
                "fee": "$data.marketFees.{req.dur_type}|0" },
      "cases": [ { "unless": "$has:var.item", "json": { "addItem": { "retCode": -65 } } },
                 { "when": "$lt:char.gold,var.fee", "json": { "addItem": { "retCode": -16 } } } ],
      "do": [ { "sub": { "char.gold": "$var.fee" } },
              { "push": "store.market", "item": { "MARKET_ID": "$serial", "market": "$req.market", "kind": "$req.inventoryType",
                  "type": "$data.marketCategories.{req.inventoryType}{var.item.EquipmentType}|0",
                  "seller": "$acc.id", "sellerSlot": "$char.slot", "owner": "={acc.id}-{char.slot}",
                  "ITEM_NAME": "$var.item.{var.kind.name}", "ITEM_STAR": "$data.starGrades.{var.item.{var.kind.star}}|0",
                  "GOLD_PRICE": "$req.priceG", "DIA_PRICE": "$req.priceD", "ITEM_EXPIRATION": "$data.marketDurations.{req.dur_type}|0",
                  "UPGRADE_LEVEL": "$var.item.{var.kind.upgrade}|0", "ITEM_COUNT": "$var.item.{var.kind.count}|1", "INVENTORY_ID": "$req.inventoryID",
                  "ItemData": "$var.item", "GemstoneData": { "$each": "$char.{var.kind.gems}[InventoryID=req.inventoryID]" } } },
              { "remove": "char.{var.kind.list}", "match": { "{var.kind.id}": "$req.inventoryID" } },
              { "remove": "char.{var.kind.gems}", "match": { "InventoryID": "$req.inventoryID" } } ],
      "json": { "addItem": { "retCode": 1, "Gold": "$char.gold" } } },
    // renewMarket.Item_List (TradeScreen.LoadTrade): the listings of a market, of one tab (inventoryType, 0 all); the other players'
    // listings of data.market join the store's on the first list.
    { "path": "Market/renew_Item_List.php", "vars": { "me": "={acc.id}-{char.slot}" },
      "do": [ { "unless": "$has:store.marketSeeded", "push": "store.market", "all": true, "item": "$data.market" }, { "set": { "store.marketSeeded": 1 } } ],
      "cases": [ { "when": "$req.inventoryType", "json": { "itemList": { "retCode": 1,
        "MarketList": { "$each": "$store.market", "where": { "market": "$req.market", "type": "$req.inventoryType" }, "item": { "$include": "marketRow" } } } } } ],
      "json": { "itemList": { "retCode": 1, "MarketList": { "$each": "$store.market", "where": { "market": "$req.market" }, "item": { "$include": "marketRow" } } } } },
    // renewMarket.Item_View: the listed item as its inventory answer sends it; -65 when the listing is gone.
    { "path": "Market/renew_Item_View.php", "vars": { "listing": "$store.market[MARKET_ID=req.marketID]" },
      "cases": [ { "unless": "$has:var.listing", "json": { "itemView": { "retCode": -65 } } } ],
      "json": { "itemView": { "retCode": 1, "InventoryType": "$var.listing.kind", "ItemData": "$var.listing.ItemData", "GemstoneData": "$var.listing.GemstoneData" } } },
    // renewMarket.Buy_Item: the price (currency 1 gold, 2 diamonds) goes from the buyer to the seller, the item and its gems to the buyer;
    // -10 in a currency the listing has no price in.
    { "path": "Market/renew_Buy_Item.php", "other": [ "$var.listing.seller", "$var.listing.sellerSlot" ],
      "vars": { "listing": "$store.market[MARKET_ID=req.marketID]", "kind": "$data.marketKinds.{var.listing.kind}",
                "price": "$var.listing.{data.currencyPrice.{req.currency}}|0", "wallet": "$char.{data.currencyWallet.{req.currency}}|0" },
      "cases": [ { "unless": "$has:var.listing", "json": { "buyItem": { "retCode": -65 } } },
                 { "when": "$lt:var.wallet,var.price", "json": { "buyItem": { "retCode": "$data.currencyLack.{req.currency}|-16" } } },
                 { "unless": "$var.price", "json": { "buyItem": { "retCode": -10 } } } ],
      "do": [ { "sub": { "char.{data.currencyWallet.{req.currency}}": "$var.price" } },
              { "add": { "other.{data.currencyWallet.{req.currency}}": "$var.price" } },
              { "push": "char.{var.kind.list}", "item": "$var.listing.ItemData" },
              { "push": "char.{var.kind.gems}", "all": true, "item": "$var.listing.GemstoneData" },
              { "remove": "store.market", "match": { "MARKET_ID": "$req.marketID" } } ],
      "json": { "buyItem": { "retCode": 1, "Gold": "$char.gold", "Gem": "$char.gem" } } },
    // renewMarket.Edit_Price (TradePriceChangeScreen): the gold (currency 1) or diamond (2) price of a listing.
    { "path": "Market/renew_Edit_Price.php", "vars": { "listing": "$store.market[MARKET_ID=req.marketID]" },
      "cases": [ { "unless": "$has:var.listing", "json": { "editPrice": { "retCode": -65 } } } ],
      "do": [ { "update": "store.market", "match": { "MARKET_ID": "$req.marketID" }, "with": { "{data.currencyPrice.{req.currency}}": "$req.price" } } ],
      "json": { "editPrice": { "retCode": 1 } } },

    // ---------------- friends ----------------
    // renewFriend.cs: recommended are the other players of this run; a friend request goes to the other player's request list.
    { "path": "Friends/renew_RecommendedFriends.php",
      "json": { "recommendedFriend": { "retCode": 1, "recommendedFriendList": { "$each": "$players", "item": { "$include": "friendRow" } } } } },
    { "path": "Friends/renew_PlayerFriendsList.php", "json": { "friendList": { "retCode": 1, "friendList": { "$each": "$char.friends" } } } },
    { "path": "Friends/renew_Players_FriendAddList.php", "json": { "addFriendList": { "retCode": 1, "friendList": { "$each": "$char.friendSent" } } } },
    { "path": "Friends/renew_Players_Players_FriendRequest.php",
      "json": { "friendRequest": { "retCode": 1, "requestFriendList": { "$each": "$char.friendRequests" } } } },
    { "path": "Friends/renew_AddFriends.php", "other": [ "friend_idnum", "friend_chargen" ],
      "do": [ { "push": "char.friendSent", "key": "Player_ID", "item": { "Player_Name": "$req.friendname", "Player_Level": "$other.level|1", "Player_ID": "$req.friend_idnum",
                  "Player_Chargen": "$req.friend_chargen", "Player_Active_Date": "$now", "PlayerStatus": "Online", "Channel": 1 } },
              { "push": "other.friendRequests", "key": "Player_ID", "item": { "Player_Name": "$char.name", "Player_Level": "$char.level", "Player_ID": "$char.id",
                  "Player_Chargen": "$char.slot", "Player_Active_Date": "$now", "PlayerStatus": "Online", "Channel": 1 } } ],
      "json": { "addFriend": { "retCode": 1 } } },
    // ServerFunction.10.cs FriendBlockList
    { "path": "LoadPlayerData_SP/Blocked_List/renew_BlockList_canUnblock.php",
      "json": { "blockListCanUnblock": { "retCode": 1, "blockInfo": { "$each": "$char.blocked" } } } },
    // InitializeData.InitializeFriendsData (legacy): "0" is none, else "count-names-levels-genders-days-hours-minutes" (time since last seen: 0).
    { "path": "Friends/PlayerFriends.php", "text": "0",
      "cases": [ { "when": "$has:char.friends", "text": [ "{count:char.friends}-{char.friends.*.Player_Name}-{char.friends.*.Player_Level}-{char.friends.*.Player_Chargen}-",
        { "$each": "$char.friends", "item": "0", "sep": "," }, "-", { "$each": "$char.friends", "item": "0", "sep": "," }, "-", { "$each": "$char.friends", "item": "0", "sep": "," } ] } ] },
    { "path": "Friends/Players_FriendRequest.php", "text": "0",
      "cases": [ { "when": "$has:char.friendRequests", "text": [ "{count:char.friendRequests}-{char.friendRequests.*.Player_Name}-{char.friendRequests.*.Player_Level}-{char.friendRequests.*.Player_Chargen}-",
        { "$each": "$char.friendRequests", "item": "0", "sep": "," }, "-", { "$each": "$char.friendRequests", "item": "0", "sep": "," }, "-", { "$each": "$char.friendRequests", "item": "0", "sep": "," } ] } ] },
    { "path": "Friends/RecommendedFriends.php", "text": "0",
      "cases": [ { "when": "$count:players", "text": [ "{count:players}-{players.name}-{players.level}-{players.slot}-",
        { "$each": "$players", "item": "0", "sep": "," }, "-", { "$each": "$players", "item": "0", "sep": "," }, "-", { "$each": "$players", "item": "0", "sep": "," } ] } ] },

    // renewFriend.AcceptFriends (FriendMethod_Accept): the requester and the player become friends; -84 when they are already.
    { "path": "Friends/renew_AcceptFriends.php", "other": [ "friend_idnum", "friend_chargen" ],
      "cases": [ { "when": "$has:char.friends[Player_ID=req.friend_idnum&Player_Chargen=req.friend_chargen]", "json": { "acceptFriend": { "retCode": -84 } } } ],
      "do": [ { "remove": "char.friendRequests", "match": { "Player_ID": "$req.friend_idnum", "Player_Chargen": "$req.friend_chargen" } },
              { "remove": "other.friendSent", "match": { "Player_ID": "$char.id", "Player_Chargen": "$char.slot" } },
              { "push": "char.friends", "key": "Player_ID,Player_Chargen", "item": { "Player_Name": "$req.getfriend", "Player_Level": "$other.level|1",
                  "Player_ID": "$req.friend_idnum", "Player_Chargen": "$req.friend_chargen", "Player_Active_Date": "$now", "PlayerStatus": "Online", "Channel": 1 } },
              { "push": "other.friends", "key": "Player_ID,Player_Chargen", "item": { "Player_Name": "$char.name", "Player_Level": "$char.level",
                  "Player_ID": "$char.id", "Player_Chargen": "$char.slot", "Player_Active_Date": "$now", "PlayerStatus": "Online", "Channel": 1 } } ],
      "json": { "acceptFriend": { "retCode": 1 } } },
    // renewFriend.RemoveFriend (delete, cancel, reject): the named player leaves every friend list of the player, and the player theirs.
    { "path": "Friends/renew_DeclineFriend.php", "otherName": "getfriend",
      "do": [ { "remove": "char.friends", "match": { "Player_Name": "$req.getfriend" } },
              { "remove": "char.friendRequests", "match": { "Player_Name": "$req.getfriend" } },
              { "remove": "char.friendSent", "match": { "Player_Name": "$req.getfriend" } },
              { "remove": "other.friends", "match": { "Player_Name": "$char.name" } },
              { "remove": "other.friendRequests", "match": { "Player_Name": "$char.name" } },
              { "remove": "other.friendSent", "match": { "Player_Name": "$char.name" } } ],
      "json": { "declineFriend": { "retCode": 1 } } },
    // renewFriend.SearchPlayer (FriendMethod_Search): the player of that name, or none.
    { "path": "Friends/renew_SearchPlayer.php", "otherName": "friendname",
      "cases": [ { "unless": "$has:other", "json": { "searchFriend": { "retCode": 1, "friendList": [] } } } ],
      "json": { "searchFriend": { "retCode": 1, "friendList": { "Player_Name": "$other.name", "Player_Level": "$other.level", "Player_ID": "$other.id",
        "Player_Chargen": "$other.slot", "Player_Active_Date": "$now", "PlayerStatus": "Online", "Channel": 1 } } } },
    // renewFriend.FriendBlockPlayer (DynamicYesNoConfirmationScreen): the touched player goes to the block list and out of the friends.
    { "path": "LoadPlayerData_SP/Blocked_List/renew_Block_Character.php", "other": [ "iblockid", "iblockgen" ],
      "do": [ { "push": "char.blocked", "key": "Blocked_ID,Blocked_CharGen", "item": { "Player_Name": "$other.name", "Player_Level": "$other.level",
                  "Blocked_ID": "$req.iblockid", "Blocked_CharGen": "$req.iblockgen" } },
              { "remove": "char.friends", "match": { "Player_ID": "$req.iblockid", "Player_Chargen": "$req.iblockgen" } },
              { "remove": "other.friends", "match": { "Player_ID": "$char.id", "Player_Chargen": "$char.slot" } } ],
      "json": { "blockCharacter": { "retCode": 1 } } },
    // renewFriend.UnBlock (FriendMethod_UnBan): the named player leaves the block list.
    { "path": "LoadPlayerData_SP/Blocked_List/renew_Unblock_Character.php",
      "do": [ { "remove": "char.blocked", "match": { "Player_Name": "$req.getfriend" } } ],
      "json": { "unblockCharacter": { "retCode": 1 } } },

    // ---------------- party ----------------
    // PartyMemberScreen/PartyMemberDetailScreen.LeaveParty: "1" has left.
    { "path": "Party/Leave_Party.php", "text": "1" },

    // ---------------- guild ----------------
    // ServerFunction.Guild.cs CreateGuildPHP: -94 the name is taken, -93 already in a guild; the maker is master (position 10).
    { "path": "Guild/Management/renew_Make_New_Guild.php",
      "cases": [ { "when": "$has:guild", "json": { "makeGuild": { "retCode": -94 } } },
                 { "when": "$has:char.guild", "json": { "makeGuild": { "retCode": -93 } } } ],
      "do": [ { "set": { "guild": { "Guild_Name": "$req.guild_Name", "Guild_Binary_Data": "$req.binaryData", "Guild_Image_Width": "$req.width",
                  "Guild_Image_Height": "$req.height", "Guild_Image_Format": "$req.format", "Join_Way": "$req.join_way", "Guild_Introduce": "$req.guild_introduce",
                  "Guild_Master_Name": "$char.name", "Guild_Gold": 0, "Guild_Score": 0, "Guild_Exp": 0, "Guild_Level": 1, "Guild_Buff_ID": 0,
                  "Guild_Total_Win": 0, "Guild_Total_Lost": 0, "Guild_Total_Tie": 0, "Yesterday_Attendance_Player": 0, "Today_Attendance_Player": 0,
                  "Wars_Status": 0, "members": [], "applicants": [], "notices": [], "alliances": [] } } },
              { "set": { "char.guild": "$req.guild_Name", "char.guildPosition": 10 } },
              { "push": "guild.members", "item": { "$include": "member" } },
              { "update": "guild.members", "match": { "Guild_Player_CharID": "$char.id", "Guild_Player_CharGen": "$char.slot" }, "with": { "Guild_Player_Position": 10 } } ],
      "json": { "makeGuild": { "retCode": 1 } } },
    // GuildScreenParent/GuildNewsScreen/GuildContentsScreen (raw text parsed again): the guild record.
    { "path": "Guild/Management/renew_Get_Guild_Information.php",
      "cases": [ { "unless": "$has:guild", "json": { "getGuildInfo": { "retCode": -1 } } } ],
      "json": { "getGuildInfo": { "retCode": 1, "guildInformation": { "Guild_Name": "$guild.Guild_Name", "Guild_Binary_Data": "$guild.Guild_Binary_Data",
        "Guild_Image_Width": "$guild.Guild_Image_Width", "Guild_Image_Height": "$guild.Guild_Image_Height", "Guild_Image_Format": "$guild.Guild_Image_Format",
        "Guild_Master_Name": "$guild.Guild_Master_Name", "Guild_Gold": "$guild.Guild_Gold", "Guild_Player": "$count:guild.members",
        "Guild_Score": "$guild.Guild_Score", "Guild_Exp": "$guild.Guild_Exp", "Guild_Total_Win": "$guild.Guild_Total_Win", "Guild_Total_Lost": "$guild.Guild_Total_Lost",
        "Guild_Total_Tie": "$guild.Guild_Total_Tie", "Guild_Introduce": "$guild.Guild_Introduce", "Guild_Buff_ID": "$guild.Guild_Buff_ID", "Guild_Level": "$guild.Guild_Level",
        "Join_Way": "$guild.Join_Way", "Yesterday_Attendance_Player": "$guild.Yesterday_Attendance_Player", "Today_Attendance_Player": "$guild.Today_Attendance_Player",
        "Wars_Status": "$guild.Wars_Status" }, "guildAllianceInformation": { "$each": "$guild.alliances", "item": "$it.Alliance_Name" } } } },
    { "path": "Guild/Management/renew_Get_Guild_PlayerList.php",
      "json": { "guildPlayerList": { "retCode": 1, "PlayerList": { "$each": "$guild.members" } } } },
    { "path": "Guild/Management/renew_Get_Guild_Limit_PlayerList.php",
      "json": { "getGuildLimit": { "retCode": 1, "Limit_PlayerLists": { "$each": "$guild.applicants" } } } },
    // ServerFunction.Guild.cs LoadRankingData: the guilds by score, highest first (the client asks for places 1 to 10).
    // ServerFunction.11.cs RandomGuildData (NoGuildScreen): every guild of this run.
    { "path": "Guild/Management/renew_Get_Ranking_Guild.php",
      "json": { "getRankingGuild": { "retCode": 1, "Rank": { "$each": "$guilds", "sort": "-Guild_Score", "limit": 10, "item": { "Guild_Name": "$it.Guild_Name", "Guild_Rank": "$var.index",
        "Guild_Master_Name": "$it.Guild_Master_Name", "Guild_Player": "$count:it.members", "Guild_Introduce": "$it.Guild_Introduce",
        "Guild_Image_Width": "$it.Guild_Image_Width", "Guild_Image_Height": "$it.Guild_Image_Height", "Guild_Image_Format": "$it.Guild_Image_Format" } } } } },
    { "path": "Guild/Management/renew_Random_Guild_List.php",
      "json": { "randomGuildList": { "retCode": 1, "randomGuildList": { "$each": "$guilds", "item": { "Guild_Name": "$it.Guild_Name", "Guild_Rank": 0,
        "Guild_Master_Name": "$it.Guild_Master_Name", "Guild_Player": "$count:it.members", "Guild_Introduce": "$it.Guild_Introduce", "Join_Way": "$it.Join_Way" } } } } },
    // ServerFunction.Guild.cs JoinGuild: -77 already in a guild, 2 joined (Join_Way 1, free), 3 applied (Join_Way 0).
    { "path": "Guild/Management/renew_Join_Guild_Player.php",
      "cases": [ { "when": "$has:char.guild", "json": { "joinGuild": { "retCode": -77 } } },
                 { "unless": "$has:guild", "json": { "joinGuild": { "retCode": -1 } } },
                 { "when": "$guild.Join_Way",
                   "do": [ { "push": "guild.members", "key": "Guild_Player_CharID,Guild_Player_CharGen", "item": { "$include": "member" } },
                           { "set": { "char.guild": "$req.guild_Name", "char.guildPosition": 8 } },
                           { "push": "guild.notices", "item": { "Notice_Date": "$now", "Notice_Subject": 2, "Notice_Value1": "$char.name", "Notice_Value2": "" } } ],
                   "json": { "joinGuild": { "retCode": 2 } } } ],
      "do": [ { "push": "guild.applicants", "key": "Guild_Player_CharID,Guild_Player_CharGen", "item": { "Guild_Player_CharID": "$char.id", "Guild_Player_CharGen": "$char.slot",
                "Guild_PlayerCharacterName": "$char.name", "Guild_PlayerLevel": "$char.level" } } ],
      "json": { "joinGuild": { "retCode": 3 } } },
    // ServerFunction.Guild.cs Accept_And_Refuse: guild_accept 1 takes the applicant in, 2 refuses.
    { "path": "Guild/Management/renew_Join_Limit_Accept_Guild_Player.php", "other": [ "guild_delayPlayerIdnum", "guild_delayPlayerChargen" ],
      "cases": [ { "when": "$has:other.guild", "do": [ { "remove": "guild.applicants", "match": { "Guild_Player_CharID": "$req.guild_delayPlayerIdnum" } } ],
                   "json": { "joinLimitGuild": { "retCode": -77 } } } ],
      "do": [ { "remove": "guild.applicants", "match": { "Guild_Player_CharID": "$req.guild_delayPlayerIdnum", "Guild_Player_CharGen": "$req.guild_delayPlayerChargen" } },
              { "when": "$eq:req.guild_accept,1", "push": "guild.members", "key": "Guild_Player_CharID,Guild_Player_CharGen", "item": { "Guild_Player_CharID": "$other.id",
                  "Guild_Player_CharGen": "$other.slot", "Guild_PlayerCharacterName": "$other.name", "Guild_Player_Position": 8, "Guild_Attendance_Check": 0,
                  "PlayerStatus": "Online", "Guild_Player_Active_Date": "$now", "Guild_Join_Check": 1, "Guild_Player_Level": "$other.level" } },
              { "when": "$eq:req.guild_accept,1", "set": { "other.guild": "$char.guild", "other.guildPosition": 8 } },
              { "when": "$eq:req.guild_accept,1", "push": "guild.notices", "item": { "Notice_Date": "$now", "Notice_Subject": 3, "Notice_Value1": "$other.name", "Notice_Value2": "" } } ],
      "json": { "joinLimitGuild": { "retCode": 1 } } },
    // ServerFunction.Guild.cs SetDelegationAndAppointment
    { "path": "Guild/Management/renew_Change_Guild_Position.php", "other": [ "guild_delayPlayerIdnum", "guild_delayPlayerChargen" ],
      "do": [ { "update": "guild.members", "match": { "Guild_Player_CharID": "$req.guild_delayPlayerIdnum", "Guild_Player_CharGen": "$req.guild_delayPlayerChargen" },
                "with": { "Guild_Player_Position": "$req.guild_Position" } },
              { "set": { "other.guildPosition": "$req.guild_Position" } } ],
      "json": { "changeGuildPosition": { "retCode": 1 } } },
    // ServerFunction.Guild.cs ExitPlayer
    { "path": "Guild/Management/renew_Forced_Withdrawal_Guild.php", "other": [ "guild_outPlayerIdnum", "guild_outPlayerChargen" ],
      "do": [ { "remove": "guild.members", "match": { "Guild_Player_CharID": "$req.guild_outPlayerIdnum", "Guild_Player_CharGen": "$req.guild_outPlayerChargen" } },
              { "set": { "other.guild": "", "other.guildPosition": 0 } },
              { "push": "guild.notices", "item": { "Notice_Date": "$now", "Notice_Subject": 5, "Notice_Value1": "$other.name", "Notice_Value2": "" } } ],
      "json": { "forcedWithdrawalGuild": { "retCode": 1 } } },
    // ServerFunction.11.cs GuildLeave
    { "path": "Guild/Management/renew_Out_Player_Guild.php",
      "do": [ { "remove": "guild.members", "match": { "Guild_Player_CharID": "$char.id", "Guild_Player_CharGen": "$char.slot" } },
              { "set": { "char.guild": "", "char.guildPosition": 0 } },
              { "when": "$has:guild", "push": "guild.notices", "item": { "Notice_Date": "$now", "Notice_Subject": 1, "Notice_Value1": "$char.name", "Notice_Value2": "" } } ],
      "json": { "outPlayerGuild": { "retCode": 1 } } },
    // ServerFunction.11.cs OnModifyData (success is 1 on the renew server).
    { "path": "Guild/Management/Modify_Guild_Information.php",
      "do": [ { "when": "$has:guild", "set": { "guild.Guild_Binary_Data": "$req.binaryData", "guild.Guild_Image_Width": "$req.width", "guild.Guild_Image_Height": "$req.height",
                "guild.Guild_Image_Format": "$req.format", "guild.Join_Way": "$req.join_way", "guild.Guild_Introduce": "$req.Guild_Introduce" } } ],
      "json": { "modifyGuild": { "retCode": 1 } } },
    // ServerFunction.Guild.cs NewsData
    { "path": "Guild/Management/renew_Load_New_Guild_Notice.php",
      "json": { "guildNotice": { "retCode": 1, "arrGuildNoticeLists": { "$each": "$guild.notices" } } } },
    // ServerFunction.11.cs GuildCompensation: the member's attendance is checked once (-99 when already checked); the stand-in
    // knows no reward amounts, so none are given.
    { "path": "Guild/Management/renew_Reward_Attendance_Guild.php",
      "cases": [ { "when": "$has:guild.members[Guild_Player_CharID=char.id&Guild_Player_CharGen=char.slot&Guild_Attendance_Check=1]",
                   "json": { "reward_attendance_guild": { "retCode": -99 } } } ],
      "do": [ { "update": "guild.members", "match": { "Guild_Player_CharID": "$char.id", "Guild_Player_CharGen": "$char.slot" }, "with": { "Guild_Attendance_Check": 1 } },
              { "when": "$has:guild", "add": { "guild.Today_Attendance_Player": 1 } } ],
      "json": { "reward_attendance_guild": { "retCode": 1 } } },
    // EquipmentScreen.LoadInfomation: the other player's equipped accessories.
    { "path": "Guild/PlayerInformation/renew_Search_Guild_Player.php", "other": [ "guild_playerIdnum", "guild_playerChargen" ],
      "json": { "searchGuildPlayer": { "retCode": 1, "inventoryAccessoryInfo": { "$each": "$other.accessories", "where": { "Status": "EQUIPPED" } } } } },
    // ServerFunction.11.cs LoadFundData / DonatePHP (guild_Gold is the guild's gold before, target_Gold the gift).
    { "path": "Guild/PublicGold/renew_Get_Guild_Have_Gold.php",
      "json": { "getGuildHaveGold": { "retCode": 1, "Donate_Gold": "$char.guildDonated|0", "Divide_Gold": "$guild.Divide_Gold|0" } } },
    { "path": "Guild/PublicGold/renew_Donate_Guild_Gold.php",
      "do": [ { "when": "$has:guild", "set": { "guild.Guild_Gold": "$req.guild_Gold" } },
              { "when": "$has:guild", "add": { "guild.Guild_Gold": "$req.target_Gold", "char.guildDonated": "$req.target_Gold" } },
              { "sub": { "char.gold": "$req.target_Gold" } } ],
      "json": { "donateGuildGold": { "retCode": 1 } } },
    // DistributionScreen / OLDGuild.Divide_Guild_Gold (legacy): "0" done; guild_Gold is what the guild keeps.
    { "path": "Guild/PublicGold/Divide_Guild_Gold.php",
      "do": [ { "when": "$has:guild", "set": { "guild.Guild_Gold": "$req.guild_Gold", "guild.Divide_Gold": "$req.target_Gold" } },
              { "when": "$has:guild", "push": "guild.notices", "item": { "Notice_Date": "$now", "Notice_Subject": 4, "Notice_Value1": "$req.target_Gold",
                "Notice_Value2": "$req.target_PlayerCount" } } ], "text": "0" },
    // renewGuild.cs / ServerFunction.Guild.cs alliances
    // GuildNewsScreen.AllianceData: the alliance requests other guilds sent to this one.
    { "path": "Guild/Alliance_Condition/renew_Request_Guild_Alliance.php",
      "json": { "requestGuildAlliance": { "retCode": 1, "Alliance_info": { "$each": "$guild.allianceRequests" } } } },
    // GuildDetailContent.OtherGuildAlliance: a request to the other guild; -91 already allied, -90 already requested, -92 four alliances.
    { "path": "Guild/Alliance_Condition/renew_Join_Guild_Alliance.php",
      "cases": [ { "when": "$has:guild.alliances[Alliance_Name=req.other_guild_Name]", "json": { "joinGuildAlliance": { "retCode": -91 } } },
                 { "when": "$has:store.guilds.{req.other_guild_Name}.allianceRequests[Alliance_Name=req.guild_Name]", "json": { "joinGuildAlliance": { "retCode": -90 } } },
                 { "when": "$lt:3,count:guild.alliances", "json": { "joinGuildAlliance": { "retCode": -92 } } } ],
      "do": [ { "when": "$has:store.guilds.{req.other_guild_Name}", "push": "store.guilds.{req.other_guild_Name}.allianceRequests",
                "item": { "Alliance_Name": "$req.guild_Name", "Alliance_Rank": "$guild.Guild_Rank|0" } } ],
      "json": { "joinGuildAlliance": { "retCode": 1 } } },
    // GuildAllianceSlot.ReleaseAlliance: both guilds drop the alliance.
    { "path": "Guild/Alliance_Condition/renew_Release_Guild_Alliance.php",
      "do": [ { "remove": "guild.alliances", "match": { "Alliance_Name": "$req.other_guild_Name" } },
              { "when": "$has:store.guilds.{req.other_guild_Name}", "remove": "store.guilds.{req.other_guild_Name}.alliances", "match": { "Alliance_Name": "$req.guild_Name" } } ],
      "json": { "releaseGuildAlliance": { "retCode": 1 } } },
    // renewGuild.Guild_Alliance: the request is answered; status 1 allies both guilds.
    { "path": "Guild/Alliance_Condition/renew_Accept_Guild_Alliance.php",
      "do": [ { "remove": "guild.allianceRequests", "match": { "Alliance_Name": "$req.other_guild_Name" } },
              { "when": "$eq:req.guild_Alliance_Status,1", "push": "guild.alliances", "key": "Alliance_Name", "item": { "Alliance_Name": "$req.other_guild_Name", "Alliance_Rank": 0 } },
              { "when": "$eq:req.guild_Alliance_Status,1", "push": "store.guilds.{req.other_guild_Name}.alliances", "key": "Alliance_Name",
                "item": { "Alliance_Name": "$req.guild_Name", "Alliance_Rank": 0 } } ],
      "json": { "acceptGuildAlliance": { "retCode": 1 } } }
  ]
}
""";
	}
}
