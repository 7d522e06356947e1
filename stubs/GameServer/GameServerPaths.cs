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
    // What the server gives a new account: the male (slot 0) and female (slot 1) characters, not yet named (the character select's
    // name panel names them), with a level-1 character's base stats (GameFormulas makes HP, MP, defence and the critical multiplier of them)
    // and the Training Sword a new character is shown with (AccountLogin), equipped, with a second one in the bag, which the blacksmith
    // lesson of the tutorial takes as the upgrade's material (InventorySlot: the bag's second slot; the worn one's upgrade leaves it below
    // its last level, so the upgrade panel, which closes on a weapon at its last level, stays for the lesson's guide); and the first skill (Bash) on its
    // skill bar's first slot, which the first stage's tutorial asks the player to use (TutorialScreen: its second line); and a Small MP Potion
    // in the item bag, not yet taken to a stage, which the tutorial's first world map visit has the player equip from the stage start panel's
    // potion list (HandTutorialScreen.WorldMapPosionTutorial: "Equip the MP Potion").
    "newCharacters": [
      { "name": "", "gender": 0, "level": 1, "exp": 0, "gold": 0, "gem": 0, "sp": 0,
        "str": 10, "int": 10, "vit": 10, "dex": 10, "agi": 10, "critDmg": 1.5, "hair": 0, "face": 0,
        "stamina": 20, "maxStamina": 20, "staminaTimer": 0, "maxStaminaTimer": 300,
        "classRank": "", "reputation": 0, "pvpPoints": 0, "charstat": 1, "intro": 0, "tutorial": 0,
        "guild": "", "guildPosition": 0, "guildBuff": 0, "playtime": 0, "attendance": 1,
        "unlock": { "weapon": 20, "armor": 20, "accessory": 20, "consumable": 20, "material": 20, "companion": 20, "costume": 20 },
        "moveSpeed": 1, "moveTimescale": 1, "attackSpeed": 1, "chatCooldown": 0, "chatConstCooldown": 0,
        "costume": [ "0", "0", "0", "0" ], "bossTrials": 3,
        "skillBase": { "Bash": { "Bash_Level": 1, "Bash_Status": "EQUIPPED" } }, "skillSlots": [ { "name": "Bash", "level": 1, "slot": 0 } ],
        "weapons": [ { "InventoryID": "$serial", "Equipment_Name": "Training Sword", "EquipmentType": "WEAPON", "Star_Grade": "ONESTAR", "Status": "EQUIPPED",
          "Required_Level": 1, "Upgrade_Level": 0, "Max_Upgrade_Level": 2, "Max_Gemstone_Slot": 1, "Attack_Min": 5, "Attack_Max": 8, "Sell_Price": 50 },
          { "InventoryID": "$serial", "Equipment_Name": "Training Sword", "EquipmentType": "WEAPON", "Star_Grade": "ONESTAR", "Status": "UNEQUIPPED",
          "Required_Level": 1, "Upgrade_Level": 0, "Max_Upgrade_Level": 1, "Max_Gemstone_Slot": 1, "Attack_Min": 5, "Attack_Max": 8, "Sell_Price": 50 } ],
        "items": [ { "Item_ID": 100002, "Item": "Small MP Potion", "Desc": "Small MP Potion", "Price": 100, "Count": 3, "Effect_Rate": 20, "Max_Cooldown": 5,
          "Item_Type": "CONSUMEABLE", "Effect_Type": "MPREGEN", "Status": "UNEQUIPPED" } ] },
      { "name": "", "gender": 1, "level": 1, "exp": 0, "gold": 0, "gem": 0, "sp": 0,
        "str": 10, "int": 10, "vit": 10, "dex": 10, "agi": 10, "critDmg": 1.5, "hair": 0, "face": 0,
        "stamina": 20, "maxStamina": 20, "staminaTimer": 0, "maxStaminaTimer": 300,
        "classRank": "", "reputation": 0, "pvpPoints": 0, "charstat": 1, "intro": 0, "tutorial": 0,
        "guild": "", "guildPosition": 0, "guildBuff": 0, "playtime": 0, "attendance": 1,
        "unlock": { "weapon": 20, "armor": 20, "accessory": 20, "consumable": 20, "material": 20, "companion": 20, "costume": 20 },
        "moveSpeed": 1, "moveTimescale": 1, "attackSpeed": 1, "chatCooldown": 0, "chatConstCooldown": 0,
        "costume": [ "0", "0", "0", "0" ], "bossTrials": 3,
        "skillBase": { "Bash": { "Bash_Level": 1, "Bash_Status": "EQUIPPED" } }, "skillSlots": [ { "name": "Bash", "level": 1, "slot": 0 } ],
        "weapons": [ { "InventoryID": "$serial", "Equipment_Name": "Training Sword", "EquipmentType": "WEAPON", "Star_Grade": "ONESTAR", "Status": "EQUIPPED",
          "Required_Level": 1, "Upgrade_Level": 0, "Max_Upgrade_Level": 2, "Max_Gemstone_Slot": 1, "Attack_Min": 5, "Attack_Max": 8, "Sell_Price": 50 },
          { "InventoryID": "$serial", "Equipment_Name": "Training Sword", "EquipmentType": "WEAPON", "Star_Grade": "ONESTAR", "Status": "UNEQUIPPED",
          "Required_Level": 1, "Upgrade_Level": 0, "Max_Upgrade_Level": 1, "Max_Gemstone_Slot": 1, "Attack_Min": 5, "Attack_Max": 8, "Sell_Price": 50 } ],
        "items": [ { "Item_ID": 100002, "Item": "Small MP Potion", "Desc": "Small MP Potion", "Price": 100, "Count": 3, "Effect_Rate": 20, "Max_Cooldown": 5,
          "Item_Type": "CONSUMEABLE", "Effect_Type": "MPREGEN", "Status": "UNEQUIPPED" } ] }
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
    // The static game data the client reads once a session (GameDictionary.gameData): the companions the item mall sells (data.companions)
    // as the collection's info panel reads them: their equipment rows (Inventory_Type_ID 3), collection entries, stats from a new one's to
    // its fifth level-up's (data.companionLevelUp; Companion_Type_ID as GetEvolutionStoneNameFromType numbers the types) and skills.
    "gameData": { "EquipmentItem": [
        { "Equipment_ID": 801, "Equipment_Name": "Wolf", "Inventory_Type_ID": 3, "Sell_Price": 50, "Character_ID": 0, "Equipment_Type_ID": 0, "Required_Level": 1 },
        { "Equipment_ID": 802, "Equipment_Name": "Bear", "Inventory_Type_ID": 3, "Sell_Price": 100, "Character_ID": 0, "Equipment_Type_ID": 0, "Required_Level": 1 },
        { "Equipment_ID": 803, "Equipment_Name": "Fairy", "Inventory_Type_ID": 3, "Sell_Price": 150, "Character_ID": 0, "Equipment_Type_ID": 0, "Required_Level": 1 } ],
      "Companion_Collection": [ { "Equipment_CompanionID": 801, "StarGrade_ID": 1 }, { "Equipment_CompanionID": 802, "StarGrade_ID": 2 }, { "Equipment_CompanionID": 803, "StarGrade_ID": 3 } ],
      "Comapnion_Stat": [
        { "Companion_ID": 801, "Companion_Grade_ID": 1, "Attack_Min_Min": 5, "Attack_Min_Max": 15, "HP_Min": 100, "HP_Max": 175, "DEF_Min": 3, "DEF_Max": 8,
          "CRIT_Rate_Min": 1, "CRIT_Rate_Max": 1, "MaxStrengthen_UpgradeLevel": 5, "Companion_Type_ID": 5 },
        { "Companion_ID": 802, "Companion_Grade_ID": 2, "Attack_Min_Min": 4, "Attack_Min_Max": 14, "HP_Min": 180, "HP_Max": 255, "DEF_Min": 6, "DEF_Max": 11,
          "CRIT_Rate_Min": 1, "CRIT_Rate_Max": 1, "MaxStrengthen_UpgradeLevel": 5, "Companion_Type_ID": 2 },
        { "Companion_ID": 803, "Companion_Grade_ID": 3, "Attack_Min_Min": 6, "Attack_Min_Max": 16, "HP_Min": 90, "HP_Max": 165, "DEF_Min": 2, "DEF_Max": 7,
          "CRIT_Rate_Min": 3, "CRIT_Rate_Max": 3, "MaxStrengthen_UpgradeLevel": 5, "Companion_Type_ID": 4 } ],
      "Companion_Detail": [ { "Companion_ID": 801, "Companion_Skill_ID": 1 }, { "Companion_ID": 802, "Companion_Skill_ID": 2 }, { "Companion_ID": 803, "Companion_Skill_ID": 3 } ],
      "Companion_EvolveHighGrade": [ { "Pet_Evolve_ID": 802, "Pet_Evolve_Grade": 2, "Pet_Evolve_ReqPetID": 801, "Pet_Evolve_ReqPet_Grade": 1 },
        { "Pet_Evolve_ID": 803, "Pet_Evolve_Grade": 3, "Pet_Evolve_ReqPetID": 802, "Pet_Evolve_ReqPet_Grade": 2 } ], "Companion_NavigationData": [],
      "Companion_Skills": [ { "Skill_ID": 1, "Skill_Name": "Bite", "Skill_Desc": "Bite" }, { "Skill_ID": 2, "Skill_Name": "Roar", "Skill_Desc": "Roar" },
        { "Skill_ID": 3, "Skill_Name": "Blessing", "Skill_Desc": "Blessing" } ],
      "Companion_TypeData": [], "Stage_Drop": [],
      // The daily rewards by day (Reward_Type 1 gold, 2 diamonds, 10 stamina; no equipment).
      "AttendanceCompensation": [ { "Reward_Type": 1, "Equipment_ID": 0, "StarGrade_ID": 0, "Quantity": 1000 }, { "Reward_Type": 10, "Equipment_ID": 0, "StarGrade_ID": 0, "Quantity": 10 },
        { "Reward_Type": 1, "Equipment_ID": 0, "StarGrade_ID": 0, "Quantity": 2000 }, { "Reward_Type": 2, "Equipment_ID": 0, "StarGrade_ID": 0, "Quantity": 5 },
        { "Reward_Type": 1, "Equipment_ID": 0, "StarGrade_ID": 0, "Quantity": 3000 }, { "Reward_Type": 10, "Equipment_ID": 0, "StarGrade_ID": 0, "Quantity": 20 },
        { "Reward_Type": 2, "Equipment_ID": 0, "StarGrade_ID": 0, "Quantity": 10 } ],
      // The exp a level needs to reach the next (GameInformation.RequiredExp, by level; index 0 unused, the last level 150).
      "ExpTable": [ 0, 30, 60, 100, 150, 210, 280, 360, 450, 550, 660, 780, 910, 1050, 1200, 1360, 1530, 1710, 1900, 2100, 2310 ] },

    // ---------------- battle, progression and rewards: the game's tables ----------------
    // Other players of the game (a character each, in its gender's slot, the other slot unnamed): the opponents the PvP boards offer
    // (four with a PvP team of four companions), the names the rankings list; the store starts with them.
    "accounts": [
      { "uuid": 800000001, "id": 900001, "emailid": "player1", "encryptionKey": "", "slot": 0, "chars": [ { "id": 900001, "slot": 0, "name": "Arden", "gender": 0, "level": 8, "exp": 0, "gold": 5000, "gem": 50, "sp": 0, "str": 16, "int": 8, "vit": 16, "dex": 8, "agi": 8, "critDmg": 0,
        "hair": 0, "face": 0, "stamina": 20, "maxStamina": 20, "classRank": "Bronze", "reputation": 120, "pvpPoints": 0, "charstat": 0, "intro": 1, "tutorial": 1, "guild": "",
        "costume": [ "0", "0", "0", "0" ], "chaosPoint": 40, "arena": { "score1": 35, "win1": 7, "lose1": 2 },
        "weapons": [ { "InventoryID": 9000001, "Equipment_Name": "Iron Sword", "EquipmentType": "WEAPON", "Star_Grade": "TWOSTAR", "Status": "EQUIPPED", "Attack_Min": 24, "Attack_Max": 34 } ],
        "companions": [ { "CompanionID": 9000010, "Companion": "Big Hooves", "Grade": "TWOSTAR", "CompanionType": "Tanker", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 6, "AttackMin": 12, "AttackMax": 18, "HP": 220, "Defense": 12, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000011, "Companion": "Cave Orc", "Grade": "ONESTAR", "CompanionType": "Fighter", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 5, "AttackMin": 14, "AttackMax": 22, "HP": 160, "Defense": 8, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000012, "Companion": "Sabretooth", "Grade": "ONESTAR", "CompanionType": "Assassin", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 5, "AttackMin": 16, "AttackMax": 24, "HP": 120, "Defense": 5, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000013, "Companion": "Warlock", "Grade": "ONESTAR", "CompanionType": "Fighter", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 4, "AttackMin": 15, "AttackMax": 21, "HP": 110, "Defense": 4, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 } ] } ] },
      { "uuid": 800000002, "id": 900002, "emailid": "player2", "encryptionKey": "", "slot": 1, "chars": [ { "id": 900002, "slot": 0, "name": "" },
        { "id": 900002, "slot": 1, "name": "Brina", "gender": 1, "level": 6, "exp": 0, "gold": 5000, "gem": 50, "sp": 0, "str": 12, "int": 6, "vit": 12, "dex": 6, "agi": 6, "critDmg": 0,
        "hair": 0, "face": 0, "stamina": 20, "maxStamina": 20, "classRank": "Bronze", "reputation": 80, "pvpPoints": 0, "charstat": 0, "intro": 1, "tutorial": 1, "guild": "",
        "costume": [ "0", "0", "0", "0" ], "chaosPoint": 25, "arena": { "score1": 20, "win1": 4, "lose1": 2 },
        "weapons": [ { "InventoryID": 9000002, "Equipment_Name": "Iron Sword", "EquipmentType": "WEAPON", "Star_Grade": "TWOSTAR", "Status": "EQUIPPED", "Attack_Min": 18, "Attack_Max": 26 } ],
        "companions": [ { "CompanionID": 9000020, "Companion": "Seeker", "Grade": "ONESTAR", "CompanionType": "Assassin", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 4, "AttackMin": 12, "AttackMax": 18, "HP": 100, "Defense": 4, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000021, "Companion": "Snapper", "Grade": "ONESTAR", "CompanionType": "Tanker", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 4, "AttackMin": 8, "AttackMax": 12, "HP": 180, "Defense": 10, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000022, "Companion": "Nekobo", "Grade": "ONESTAR", "CompanionType": "Fighter", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 3, "AttackMin": 10, "AttackMax": 15, "HP": 120, "Defense": 6, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000023, "Companion": "Gremlin", "Grade": "ONESTAR", "CompanionType": "Fighter", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 3, "AttackMin": 9, "AttackMax": 14, "HP": 110, "Defense": 5, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 } ] } ] },
      { "uuid": 800000003, "id": 900003, "emailid": "player3", "encryptionKey": "", "slot": 0, "chars": [ { "id": 900003, "slot": 0, "name": "Tamsin", "gender": 0, "level": 5, "exp": 0, "gold": 5000, "gem": 50, "sp": 0, "str": 10, "int": 5, "vit": 10, "dex": 5, "agi": 5, "critDmg": 0,
        "hair": 0, "face": 0, "stamina": 20, "maxStamina": 20, "classRank": "Bronze", "reputation": 60, "pvpPoints": 0, "charstat": 0, "intro": 1, "tutorial": 1, "guild": "",
        "costume": [ "0", "0", "0", "0" ], "chaosPoint": 12, "arena": { "score1": 15, "win1": 3, "lose1": 2 },
        "weapons": [ { "InventoryID": 9000003, "Equipment_Name": "Iron Sword", "EquipmentType": "WEAPON", "Star_Grade": "TWOSTAR", "Status": "EQUIPPED", "Attack_Min": 14, "Attack_Max": 20 } ],
        "companions": [ { "CompanionID": 9000030, "Companion": "Baby Troll", "Grade": "ONESTAR", "CompanionType": "Tanker", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 3, "AttackMin": 7, "AttackMax": 11, "HP": 170, "Defense": 9, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000031, "Companion": "Arachmite", "Grade": "ONESTAR", "CompanionType": "Assassin", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 3, "AttackMin": 10, "AttackMax": 16, "HP": 90, "Defense": 3, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000032, "Companion": "Chunk", "Grade": "ONESTAR", "CompanionType": "Tanker", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 3, "AttackMin": 6, "AttackMax": 10, "HP": 190, "Defense": 11, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000033, "Companion": "Varmint", "Grade": "ONESTAR", "CompanionType": "Fighter", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 3, "AttackMin": 9, "AttackMax": 13, "HP": 105, "Defense": 5, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 } ] } ] },
      { "uuid": 800000004, "id": 900004, "emailid": "player4", "encryptionKey": "", "slot": 1, "chars": [ { "id": 900004, "slot": 0, "name": "" },
        { "id": 900004, "slot": 1, "name": "Della", "gender": 1, "level": 10, "exp": 0, "gold": 5000, "gem": 50, "sp": 0, "str": 20, "int": 10, "vit": 20, "dex": 10, "agi": 10, "critDmg": 0,
        "hair": 0, "face": 0, "stamina": 20, "maxStamina": 20, "classRank": "Silver", "reputation": 160, "pvpPoints": 0, "charstat": 0, "intro": 1, "tutorial": 1, "guild": "",
        "costume": [ "0", "0", "0", "0" ], "chaosPoint": 60, "arena": { "score1": 50, "win1": 10, "lose1": 2 },
        "weapons": [ { "InventoryID": 9000004, "Equipment_Name": "Iron Sword", "EquipmentType": "WEAPON", "Star_Grade": "TWOSTAR", "Status": "EQUIPPED", "Attack_Min": 30, "Attack_Max": 42 } ],
        "companions": [ { "CompanionID": 9000040, "Companion": "Pyromancer", "Grade": "THREESTAR", "CompanionType": "Fighter", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 8, "AttackMin": 22, "AttackMax": 30, "HP": 200, "Defense": 9, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000041, "Companion": "Tribal Warrior", "Grade": "TWOSTAR", "CompanionType": "Fighter", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 7, "AttackMin": 18, "AttackMax": 26, "HP": 210, "Defense": 10, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000042, "Companion": "Beaked Spearman", "Grade": "ONESTAR", "CompanionType": "Assassin", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 6, "AttackMin": 17, "AttackMax": 25, "HP": 140, "Defense": 6, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 },
          { "CompanionID": 9000043, "Companion": "Vicious Herb", "Grade": "ONESTAR", "CompanionType": "Tanker", "StatusPvM": "UNEQUIPPED", "StatusPvP": "EQUIPPED", "Level": 6, "AttackMin": 10, "AttackMax": 15, "HP": 240, "Defense": 14, "CritRate": 5, "CompanionSkillCooldown": 8, "Companion_Skill_DamageMultiplier": 2 } ] } ] } ],
    // A character's PlayerStatus in the friend lists, by its "online" flag (set when it is played, cleared at the logout).
    "presence": [ "Offline", "Online" ],
    // The achievements (renew_Character_AchievementList.php): each counts the character field "counter" names up to its required
    // count; AchievementType is the Go button's destination (16 the arena), the reward type 1 gold, 2 diamonds, 7 exp, 10 stamina.
    "achievements": [
      { "cat": 1, "AchievementID": 1, "AchievementName": "Growing Up", "AchievementDescription": "Reach level 2", "AchievementType": 1, "Progress_Count": 1,
        "counter": "level", "AchievementRequiredCount": 2, "AchievementState": 0, "AchievementRewardType": "1", "AchievementRewardValue": "500" },
      { "cat": 1, "AchievementID": 2, "AchievementName": "Forest Walker", "AchievementDescription": "Clear 3 stages", "AchievementType": 1, "Progress_Count": 1,
        "counter": "stageAvail", "AchievementRequiredCount": 3, "AchievementState": 0, "AchievementRewardType": "2", "AchievementRewardValue": "10" },
      { "cat": 1, "AchievementID": 3, "AchievementName": "Veteran", "AchievementDescription": "Reach level 5", "AchievementType": 1, "Progress_Count": 1,
        "counter": "level", "AchievementRequiredCount": 5, "AchievementState": 0, "AchievementRewardType": "10", "AchievementRewardValue": "20" },
      { "cat": 2, "AchievementID": 4, "AchievementName": "Duelist", "AchievementDescription": "Win a 1 vs 1 battle", "AchievementType": 16, "Progress_Count": 16,
        "counter": "pvp.SOLO.WIN", "AchievementRequiredCount": 1, "AchievementState": 0, "AchievementRewardType": "1", "AchievementRewardValue": "1000" },
      { "cat": 2, "AchievementID": 5, "AchievementName": "Gatecrasher", "AchievementDescription": "Score 50 points in the Chaos Gate", "AchievementType": 1, "Progress_Count": 1,
        "counter": "chaosPoint", "AchievementRequiredCount": 50, "AchievementState": 0, "AchievementRewardType": "7", "AchievementRewardValue": "100" } ],
    // The coupons (renew_Input_CouponNumber.php): the number typed, upper case, and the mail its reward comes in (reward type 1 gold,
    // 2 diamonds, 10 stamina).
    "coupons": [
      { "number": "WELCOME2024", "mail": { "mail_ID": 0, "mail_type": 0, "mail_isRead": 0, "mail_subjectTitle": "Coupon", "mail_messageDescription": "Welcome to the forest!", "mail_expiration": "2099-12-31 00:00:00",
        "mail_reward1_Type": 1, "mail_reward1_Item": "Gold", "mail_reward1_Count": 5000, "mail_reward2_Type": 2, "mail_reward2_Item": "Diamonds", "mail_reward2_Count": 2000 } },
      { "number": "STAMINA10", "mail": { "mail_ID": 0, "mail_type": 0, "mail_isRead": 0, "mail_subjectTitle": "Coupon", "mail_messageDescription": "Stamina for the road.", "mail_expiration": "2099-12-31 00:00:00",
        "mail_reward1_Type": 10, "mail_reward1_Item": "Stamina", "mail_reward1_Count": 10 } } ],
    // The stage monsters by the name the spawn rows give (the prefab the start registers under that name, and its display name):
    // level, attack, hit points, defence, crit, speed, event points and the exp each one gives; the attack and skill coefficients,
    // frequencies and delays left out are the spawn answer's defaults.
    "monsters": {
      "Slime": { "Monster_Level": 1, "Monster_AttackMIN": 3, "Monster_AttackMAX": 5, "Monster_HP": 20, "Monster_DEF": 0, "Monster_CritRate": 0, "Monster_CritDamage": 0, "Monster_MovementSpeed": 1, "Event_Points": 1, "Bonus_Exp": 5 },
      "Mushroom": { "Monster_Level": 2, "Monster_AttackMIN": 4, "Monster_AttackMAX": 7, "Monster_HP": 30, "Monster_DEF": 1, "Monster_CritRate": 0, "Monster_CritDamage": 0, "Monster_MovementSpeed": 1, "Event_Points": 2, "Bonus_Exp": 8 },
      "Boar": { "Monster_Level": 4, "Monster_AttackMIN": 6, "Monster_AttackMAX": 10, "Monster_HP": 45, "Monster_DEF": 2, "Monster_CritRate": 5, "Monster_CritDamage": 120, "Monster_MovementSpeed": 1.5, "Event_Points": 3, "Bonus_Exp": 12 },
      "Goblin": { "Monster_Level": 6, "Monster_AttackMIN": 9, "Monster_AttackMAX": 14, "Monster_HP": 70, "Monster_DEF": 4, "Monster_CritRate": 5, "Monster_CritDamage": 130, "Monster_MovementSpeed": 1.2, "Event_Points": 5, "Bonus_Exp": 18 } },
    // The spawn table (renew_midSpawn_Monster / _ChaosGate_Monster): a stage's row by its number counted from 1 (the first area's 15
    // stages, the first being the tutorial's; 3001 and 3002 the Chaos Gate's first stages, the boss raid's Ready button starts 3000): the
    // kinds, each wave's count of each kind ("wave+wave", a count a kind), each kind's positions ("wave/wave", a position a
    // monster; the Chaos Gate places its monsters itself and reads one a wave), the wave-count ends and the number of monsters in all.
    "monsterSpawn": [
      { "Stage": 1, "Monster_Name": [ "Slime" ], "Wave_Info": "2+3", "Postion": [ "5,8/6,9,12" ], "Etc": "1", "ToTal_Monster": 5 },
      { "Stage": 2, "Monster_Name": [ "Slime", "Mushroom" ], "Wave_Info": "3,0+2,2", "Postion": [ "5,8,11/6,9", "/7,10" ], "Etc": "1", "ToTal_Monster": 7 },
      { "Stage": 3, "Monster_Name": [ "Slime", "Mushroom" ], "Wave_Info": "2,1+1,3", "Postion": [ "5,8/6", "11/7,10,13" ], "Etc": "1", "ToTal_Monster": 7 },
      { "Stage": 4, "Monster_Name": [ "Mushroom", "Boar" ], "Wave_Info": "3,0+1,2", "Postion": [ "5,8,11/6", "/9,12" ], "Etc": "1", "ToTal_Monster": 6 },
      { "Stage": 5, "Monster_Name": [ "Mushroom", "Boar" ], "Wave_Info": "2,1+2,2", "Postion": [ "5,8/6,9", "11/7,10" ], "Etc": "1", "ToTal_Monster": 7 },
      { "Stage": 6, "Monster_Name": [ "Slime", "Boar" ], "Wave_Info": "2,2+0,3", "Postion": [ "5,8/", "6,9/7,10,13" ], "Etc": "1", "ToTal_Monster": 7 },
      { "Stage": 7, "Monster_Name": [ "Boar" ], "Wave_Info": "3+4", "Postion": [ "5,8,11/6,9,12,15" ], "Etc": "1", "ToTal_Monster": 7 },
      { "Stage": 8, "Monster_Name": [ "Boar", "Goblin" ], "Wave_Info": "3,0+2,1", "Postion": [ "5,8,11/6,9", "/12" ], "Etc": "1", "ToTal_Monster": 6 },
      { "Stage": 9, "Monster_Name": [ "Boar", "Goblin" ], "Wave_Info": "2,1+2,2", "Postion": [ "5,8/6,9", "11/7,10" ], "Etc": "1", "ToTal_Monster": 7 },
      { "Stage": 10, "Monster_Name": [ "Mushroom", "Goblin" ], "Wave_Info": "3,1+0,3", "Postion": [ "5,8,11/", "13/6,9,12" ], "Etc": "1", "ToTal_Monster": 7 },
      { "Stage": 11, "Monster_Name": [ "Goblin" ], "Wave_Info": "2+3", "Postion": [ "5,8/6,9,12" ], "Etc": "1", "ToTal_Monster": 5 },
      { "Stage": 12, "Monster_Name": [ "Slime", "Goblin" ], "Wave_Info": "4,0+0,3", "Postion": [ "5,7,9,11/", "/6,9,12" ], "Etc": "1", "ToTal_Monster": 7 },
      { "Stage": 13, "Monster_Name": [ "Boar", "Goblin" ], "Wave_Info": "2,2+1,3", "Postion": [ "5,8/6", "6,9/7,10,13" ], "Etc": "1", "ToTal_Monster": 8 },
      { "Stage": 14, "Monster_Name": [ "Mushroom", "Boar", "Goblin" ], "Wave_Info": "2,1,0+0,2,2", "Postion": [ "5,8/", "11/6,9", "/7,10" ], "Etc": "1", "ToTal_Monster": 7 },
      { "Stage": 15, "Monster_Name": [ "Boar", "Goblin" ], "Wave_Info": "3,1+1,4", "Postion": [ "5,8,11/6", "13/7,10,12,15" ], "Etc": "1", "ToTal_Monster": 9 },
      { "Stage": 3001, "Monster_Name": [ "Slime", "Boar" ], "Wave_Info": "3,2+2,3+5,0", "Postion": [ "5/6/7", "8/9/10" ], "Etc": "1", "ToTal_Monster": 15 },
      { "Stage": 3002, "Monster_Name": [ "Boar", "Goblin" ], "Wave_Info": "3,2+2,3+0,5", "Postion": [ "5/6/7", "8/9/10" ], "Etc": "1", "ToTal_Monster": 15 } ],
    // The stages by number counted from 1: the stamina (and stardust) a start takes, the loot preview's description, and the exp
    // a clear gives (the clear screen's stage exp; its monsters' Bonus_Exp is added to it).
    "stages": [
      { "Stage": 1, "Required_Sta": 5, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 30 },
      { "Stage": 2, "Required_Sta": 5, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 41 },
      { "Stage": 3, "Required_Sta": 5, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 47 },
      { "Stage": 4, "Required_Sta": 6, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 56 },
      { "Stage": 5, "Required_Sta": 6, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 68 },
      { "Stage": 6, "Required_Sta": 6, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 70 },
      { "Stage": 7, "Required_Sta": 7, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 84 },
      { "Stage": 8, "Required_Sta": 7, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 78 },
      { "Stage": 9, "Required_Sta": 7, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 102 },
      { "Stage": 10, "Required_Sta": 8, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 96 },
      { "Stage": 11, "Required_Sta": 8, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 90 },
      { "Stage": 12, "Required_Sta": 8, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 74 },
      { "Stage": 13, "Required_Sta": 9, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 108 },
      { "Stage": 14, "Required_Sta": 9, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 112 },
      { "Stage": 15, "Required_Sta": 10, "Required_Stardust": 0, "MapDesc": "Forbidden Forest", "Exp": 126 },
      // The Chaos Gate's stage (3000 counted from 0, which its start previews and sends): the stamina its start takes.
      { "Stage": 3001, "Required_Sta": 5, "Required_Stardust": 0, "MapDesc": "Chaos Gate" } ],
    // The clear panel's rank gold (StageClearScreen.GoldGain): the first row a clear reaches, by its time (the request's clearTime) within
    // the target time (Late 0; the client's GameInformation.TargetTime, which nothing sets, is 0) or over it (Late 1), and its hit points
    // left (CurrentHP) above HP times the most (maxHP), or all of them (HP 1). None reached: 0.
    "rankGold": { "targetTime": 0, "rows": [ { "Late": 0, "HP": 1, "Gold": 250 }, { "Late": 0, "HP": 0.94, "Gold": 100 }, { "Late": 0, "HP": 0.84, "Gold": 85 },
      { "Late": 0, "HP": 0.69, "Gold": 70 }, { "Late": 0, "HP": 0.54, "Gold": 55 }, { "Late": 1, "HP": 0.94, "Gold": 85 }, { "Late": 1, "HP": 0.84, "Gold": 70 },
      { "Late": 1, "HP": 0.69, "Gold": 55 } ] },
    // The tutorial's companion (TutorialRewardScreen's Baby Troll), and the strengthen levels of those its rewards give by step.
    "tutorialCompanion": { "Companion": "Baby Troll", "Grade": "ONESTAR", "CompanionType": "Tanker", "StatusPvM": "UNEQUIPPED", "StatusPvP": "UNEQUIPPED",
      "Level": 1, "AttackMin": 4, "AttackMax": 7, "HP": 150, "Defense": 6, "CritRate": 1, "Price": 100, "CompanionSkill": "Smash", "CompanionSkillCooldown": 10,
      "Companion_Skill_DamageMultiplier": 1.2, "MaxStrengthenLevel": 5, "ReqExp": 100, "CurExp": 0, "Loyalty": 0, "CompanionMovementSpeed": 1,
      "MS_Timescale": 1, "ASPD_Timescale": 1, "Companion_Kind": 0, "CurStrengthenExp": 0, "ReqStrengthenExp": 100, "StrengthenExpRate": 50 },
    "tutorialCompanions": { "6": [ 2, 0 ], "7": [ 5 ] },
    // A stage's loot (the preview lists it, a clear drops it into the bag): DropTypeItem 1 weapon, 2 armour (for the character's
    // gender), 4 consumable, 5 material, with the bag row's fields.
    "stageLoot": [
      { "Stage": 1, "Equipment_Name": "Small HP Potion", "StarGrade_ID": "1", "Inventory_Type_ID": "4", "Required_Level": "1", "Count": 2 },
      // The gem fragments and sands, at the stages the gem tables' StageDrop names (RequirementNavScreen's stage navigation).
      { "Stage": 3, "Equipment_Name": "Ruby Fragment", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 100, "Material_EquipmentID": 611, "Material_TypeID": 3 },
      { "Stage": 4, "Equipment_Name": "Unrefined Sand", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 10, "Material_EquipmentID": 621, "Material_TypeID": 3 },
      { "Stage": 6, "Equipment_Name": "Sapphire Fragment", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 20, "Material_EquipmentID": 612, "Material_TypeID": 3 },
      { "Stage": 7, "Equipment_Name": "Greater Sand", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 5, "Material_EquipmentID": 622, "Material_TypeID": 3 },
      { "Stage": 9, "Equipment_Name": "Emerald Fragment", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 20, "Material_EquipmentID": 613, "Material_TypeID": 3 },
      { "Stage": 12, "Equipment_Name": "Illustrious Sand", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 5, "Material_EquipmentID": 623, "Material_TypeID": 3 },
      { "Stage": 2, "Equipment_Name": "Training Sword", "StarGrade_ID": "1", "Inventory_Type_ID": "1", "Required_Level": "1", "EquipmentType": "WEAPON", "Star_Grade": "ONESTAR", "Attack_Min": 8, "Attack_Max": 12, "Max_Upgrade_Level": 1, "Max_Gemstone_Slot": 1, "Sell_Price": 50 },
      { "Stage": 2, "Equipment_Name": "Stardust", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 1 },
      // The first stage's equipment, a sword and shoes: the bag lesson of the tutorial (TutorialScreen: "Spirits drop coins, equipment...")
      // equips a weapon and an armour piece the bag holds unworn (ItemDetailWindowScreen: the equip button is an unworn one's).
      { "Stage": 1, "Equipment_Name": "Training Sword", "StarGrade_ID": "1", "Inventory_Type_ID": "1", "Required_Level": "1", "EquipmentType": "WEAPON", "Star_Grade": "ONESTAR", "Attack_Min": 8, "Attack_Max": 12, "Max_Upgrade_Level": 1, "Max_Gemstone_Slot": 1, "Sell_Price": 50 },
      { "Stage": 1, "Equipment_Name": "Leather Shoes", "StarGrade_ID": "1", "Inventory_Type_ID": "2", "Required_Level": "1", "EquipmentType": "SHOES", "Star_Grade": "ONESTAR", "Defense": 3, "Max_Upgrade_Level": 5, "Max_Gemstone_Slot": 1, "Sell_Price": 40 },
      { "Stage": 2, "Equipment_Name": "Leather Shirt", "StarGrade_ID": "1", "Inventory_Type_ID": "2", "Required_Level": "1", "EquipmentType": "SHIRT", "Star_Grade": "ONESTAR", "Defense": 5, "Max_Upgrade_Level": 5, "Max_Gemstone_Slot": 1, "Sell_Price": 60 },
      { "Stage": 3, "Equipment_Name": "Small MP Potion", "StarGrade_ID": "1", "Inventory_Type_ID": "4", "Required_Level": "1", "Count": 2 },
      { "Stage": 4, "Equipment_Name": "Stardust", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 2 },
      { "Stage": 5, "Equipment_Name": "Iron Sword", "StarGrade_ID": "2", "Inventory_Type_ID": "1", "Required_Level": "3", "EquipmentType": "WEAPON", "Star_Grade": "TWOSTAR", "Attack_Min": 14, "Attack_Max": 20, "Max_Upgrade_Level": 5, "Max_Gemstone_Slot": 1, "Sell_Price": 120 },
      { "Stage": 6, "Equipment_Name": "Small HP Potion", "StarGrade_ID": "1", "Inventory_Type_ID": "4", "Required_Level": "1", "Count": 3 },
      { "Stage": 7, "Equipment_Name": "Stardust", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 2 },
      { "Stage": 8, "Equipment_Name": "Small MP Potion", "StarGrade_ID": "1", "Inventory_Type_ID": "4", "Required_Level": "1", "Count": 3 },
      { "Stage": 9, "Equipment_Name": "Stardust", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 3 },
      { "Stage": 10, "Equipment_Name": "Steel Sword", "StarGrade_ID": "2", "Inventory_Type_ID": "1", "Required_Level": "6", "EquipmentType": "WEAPON", "Star_Grade": "TWOSTAR", "Attack_Min": 20, "Attack_Max": 28, "Max_Upgrade_Level": 7, "Max_Gemstone_Slot": 2, "Sell_Price": 200 },
      { "Stage": 11, "Equipment_Name": "Small HP Potion", "StarGrade_ID": "1", "Inventory_Type_ID": "4", "Required_Level": "1", "Count": 4 },
      { "Stage": 12, "Equipment_Name": "Stardust", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 3 },
      { "Stage": 13, "Equipment_Name": "Small MP Potion", "StarGrade_ID": "1", "Inventory_Type_ID": "4", "Required_Level": "1", "Count": 4 },
      { "Stage": 14, "Equipment_Name": "Stardust", "StarGrade_ID": "1", "Inventory_Type_ID": "5", "Required_Level": "1", "Count": 4 },
      { "Stage": 15, "Equipment_Name": "Knight Sword", "StarGrade_ID": "3", "Inventory_Type_ID": "1", "Required_Level": "10", "EquipmentType": "WEAPON", "Star_Grade": "THREESTAR", "Attack_Min": 30, "Attack_Max": 42, "Max_Upgrade_Level": 10, "Max_Gemstone_Slot": 2, "Sell_Price": 400 } ],
    // The later areas (WorldMapStage: nine areas of 15 stages; Portal_Normal keeps the stage reached below 135): area a's stage n has the
    // first area's stage n's stage, spawn and loot rows (PathTable.Load), at Stage n + 15 (a - 1) with Area a, "times" multiplied by a
    // and "plus" raised by a - 1. Its monsters are the first area's (the start registers those; the stage bosses EnemySpawn_Forest names
    // have no prefab there), their level, attack, hit points, defence and exp a times the table's (the "monsters" answer).
    "areas": { "count": 9, "stages": 15, "times": [ "Exp" ], "plus": [ "Required_Sta" ] },
    // The gems a revive in a stage costs (renew_Revive.php; the game over panel shows it).
    "revivePrice": 10,
    // The Chaos Gate's run (renew_ChaosGateClear.php): the rewards by the wave reached (each row whose Wave, counted from 1, the run
    // reached: Reward_No the clear panel's icon, ChaosGateData.ERewardType 1 life fragments, 2 gold, 8 diamonds; EquipmentName, Quantity and
    // the character field it adds to), the exp each wave reached gives the PvE team, and the wave from which the Lulu may come.
    "chaosGate": { "waveExp": 15, "luluWave": 2, "lulu": [ "false", "true" ], "rewards": [
      { "Wave": 1, "Reward_No": 2, "EquipmentName": "Gold", "Quantity": 500, "field": "gold" },
      { "Wave": 2, "Reward_No": 8, "EquipmentName": "Dia", "Quantity": 10, "field": "gem" },
      { "Wave": 3, "Reward_No": 1, "EquipmentName": "Life Fragment", "Quantity": 5, "field": "lifeFragment" } ] },
    // What a companion's level-up adds (Pet_Levelup.php).
    "companionLevelUp": { "ReqExp": 20, "Attack": 2, "HP": 15, "Defense": 1 },
    // What a level-up adds to the character (renew_StageClear_Achievements.php).
    "levelUp": { "str": 2, "int": 1, "vit": 2, "dex": 1, "agi": 1, "sp": 1 },
    // The boss raid's boss (BossRaidBestInfo.php).
    "raidBoss": { "Recommended_Attack": 320, "Recommended_Armor": 150 },
    // The story table (StoryGenerator: StoryLine's fields): told before the second stage (area 1, stage 2, timing 0), for each class.
    "storyLines": [
      { "m_StageArea": 1, "m_StageNumber": 2, "m_Timing": 0, "Class": 0, "StoryIndex": 0, "L_SpriteName": "No Image", "R_SpriteName": "No Image", "m_FoucsName": "Guide", "m_Focus": 0, "m_StoryString": "Stay close, [플레이어 이름]. The forest is awake.", "m_BGMSound": "", "m_SFXSound": "" },
      { "m_StageArea": 1, "m_StageNumber": 2, "m_Timing": 0, "Class": 0, "StoryIndex": 1, "L_SpriteName": "No Image", "R_SpriteName": "No Image", "m_FoucsName": "Guide", "m_Focus": 0, "m_StoryString": "Mushrooms now. Strike before they reach you.", "m_BGMSound": "", "m_SFXSound": "" },
      { "m_StageArea": 1, "m_StageNumber": 2, "m_Timing": 0, "Class": 1, "StoryIndex": 0, "L_SpriteName": "No Image", "R_SpriteName": "No Image", "m_FoucsName": "Guide", "m_Focus": 0, "m_StoryString": "Stay close, [플레이어 이름]. The forest is awake.", "m_BGMSound": "", "m_SFXSound": "" },
      { "m_StageArea": 1, "m_StageNumber": 2, "m_Timing": 0, "Class": 1, "StoryIndex": 1, "L_SpriteName": "No Image", "R_SpriteName": "No Image", "m_FoucsName": "Guide", "m_Focus": 0, "m_StoryString": "Mushrooms now. Strike before they reach you.", "m_BGMSound": "", "m_SFXSound": "" } ],
    // The merchant's goods and prices (ServerFunction.RenewShop.cs InitializeMerchantData / token list): potions (bag items) and tokens (materials).
    "merchantPotions": [
      {"Item_User": "Player", "Equipment_Name": "Small HP Potion", "Description": "Small HP Potion", "Effect_Rate": 20, "Cooldown": 5, "Price": 100, "Primary_key": 1, "Item_Type": "CONSUMEABLE", "Effect_Type": "HPREGEN"},
      {"Item_User": "Player", "Equipment_Name": "Small MP Potion", "Description": "Small MP Potion", "Effect_Rate": 20, "Cooldown": 5, "Price": 100, "Primary_key": 2, "Item_Type": "CONSUMEABLE", "Effect_Type": "MPREGEN"},
      {"Item_User": "Player", "Equipment_Name": "Medium HP Potion", "Description": "Medium HP Potion", "Effect_Rate": 40, "Cooldown": 5, "Price": 300, "Primary_key": 3, "Item_Type": "CONSUMEABLE", "Effect_Type": "HPREGEN"},
      {"Item_User": "Player", "Equipment_Name": "Medium MP Potion", "Description": "Medium MP Potion", "Effect_Rate": 40, "Cooldown": 5, "Price": 300, "Primary_key": 4, "Item_Type": "CONSUMEABLE", "Effect_Type": "MPREGEN"},
      {"Item_User": "Player", "Equipment_Name": "Large HP Potion", "Description": "Large HP Potion", "Effect_Rate": 60, "Cooldown": 5, "Price": 600, "Primary_key": 5, "Item_Type": "CONSUMEABLE", "Effect_Type": "HPREGEN"},
      {"Item_User": "Player", "Equipment_Name": "Large MP Potion", "Description": "Large MP Potion", "Effect_Rate": 60, "Cooldown": 5, "Price": 600, "Primary_key": 6, "Item_Type": "CONSUMEABLE", "Effect_Type": "MPREGEN"} ],
    "merchantTokens": [
      {"Equipment_Name": "Bronze Level Up Token", "Description": "Bronze Level Up Token", "Price": 1000, "Equipment_ID": 301, "Material_TypeID": 22},
      {"Equipment_Name": "Bronze Rank Up Token", "Description": "Bronze Rank Up Token", "Price": 1000, "Equipment_ID": 302, "Material_TypeID": 25},
      {"Equipment_Name": "Silver Level Up Token", "Description": "Silver Level Up Token", "Price": 3000, "Equipment_ID": 303, "Material_TypeID": 23},
      {"Equipment_Name": "Silver Rank Up Token", "Description": "Silver Rank Up Token", "Price": 3000, "Equipment_ID": 304, "Material_TypeID": 26} ],
    // The stones a gem socket opens with (renew_Unlock_Equipment_GemstoneSlot), in the merchant's material list after the tokens.
    "merchantStones": [
      {"Equipment_Name": "Moon Stone", "Description": "Moon Stone", "Price": 500, "Equipment_ID": 700, "Material_TypeID": 3},
      {"Equipment_Name": "Sun Stone", "Description": "Sun Stone", "Price": 1500, "Equipment_ID": 701, "Material_TypeID": 3} ],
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
      // The diamond products (an id holding "gem": the item mall's Diamonds tab).
      "legendsofastra.gem.100": {"ID": "legendsofastra.gem.100", "PossBuyCount": 999, "CharacterBuyCount": 0, "Price": 1200, "SpriteName": "Gem100", "Items": [{"ItemName": "Diamond", "ItemType": "gem", "ItemCount": 100}]},
      "legendsofastra.gem.550": {"ID": "legendsofastra.gem.550", "PossBuyCount": 999, "CharacterBuyCount": 0, "Price": 5900, "SpriteName": "Gem550", "Items": [{"ItemName": "Diamond", "ItemType": "gem", "ItemCount": 550}]},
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
        "Material": { "Material": "Gold Fragment Box", "Desc": "Gold Fragment Box", "Material_EquipmentID": 324, "Material_TypeID": 44, "Sell_Price": 0 } },
      { "ItemMall_ID": 26, "ItemMall_TypeID": 7, "Title": "1#TreasureBox", "Client_Icon": "TreasureBox", "Currency_ID": 2, "Amount": 60, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "TreasureBox", "Desc": "TreasureBox", "Material_EquipmentID": 330, "Material_TypeID": 44, "Sell_Price": 0 } },
      { "ItemMall_ID": 30, "ItemMall_TypeID": 7, "Title": "#Inventory Expansion", "Client_Icon": "Bag", "Currency_ID": 2, "Amount": 100, "isBestValue": 0, "Description": "Description", "Icon_BG": "" },
      { "ItemMall_ID": 31, "ItemMall_TypeID": 8, "Title": "1#Gold Level Up Token", "Client_Icon": "Gold Level Up Token", "Currency_ID": 2, "Amount": 100, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "Gold Level Up Token", "Desc": "Gold Level Up Token", "Material_EquipmentID": 305, "Material_TypeID": 3, "Sell_Price": 0 } },
      { "ItemMall_ID": 32, "ItemMall_TypeID": 8, "Title": "1#Gold Rank Up Token", "Client_Icon": "Gold Rank Up Token", "Currency_ID": 2, "Amount": 100, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "Gold Rank Up Token", "Desc": "Gold Rank Up Token", "Material_EquipmentID": 306, "Material_TypeID": 3, "Sell_Price": 0 } },
      { "ItemMall_ID": 33, "ItemMall_TypeID": 7, "Title": "1#RingOptionScroll", "Client_Icon": "RingOptionScroll", "Currency_ID": 2, "Amount": 100, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "RingOptionScroll", "Desc": "RingOptionScroll", "Material_EquipmentID": 564, "Material_TypeID": 30, "Sell_Price": 0 } },
      { "ItemMall_ID": 34, "ItemMall_TypeID": 7, "Title": "1#AmuletOptionScroll", "Client_Icon": "AmuletOptionScroll", "Currency_ID": 2, "Amount": 100, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "AmuletOptionScroll", "Desc": "AmuletOptionScroll", "Material_EquipmentID": 565, "Material_TypeID": 30, "Sell_Price": 0 } },
      { "ItemMall_ID": 35, "ItemMall_TypeID": 7, "Title": "1#Legendary Accessory Box", "Client_Icon": "Legendary Accessory Box", "Currency_ID": 2, "Amount": 300, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "Legendary Accessory Box", "Desc": "Legendary Accessory Box", "Material_EquipmentID": 331, "Material_TypeID": 21, "Sell_Price": 0 } },
      { "ItemMall_ID": 36, "ItemMall_TypeID": 8, "Title": "1#ReinforeCharm", "Client_Icon": "ReinforeCharm", "Currency_ID": 2, "Amount": 100, "isBestValue": 0, "Description": "Description", "Icon_BG": "", "Count": 1,
        "Material": { "Material": "ReinforeCharm", "Desc": "ReinforeCharm", "Material_EquipmentID": 563, "Material_TypeID": 3, "Sell_Price": 0 } } ],
    // The companions (the inventory row a new one starts as, with the collection's Pet_Name, Pet_Grade (stars), Value (stage),
    // Navigation and Pet_type; Companion_Kind 1 is a premium one, CompanionPremium's list; one with Evolve_From is evolved from two of
    // that one with Evolve_Stone_Count of Evolve_Stone, dropped at stage Evolve_Stage (the collection shows those above two stars);
    // a material companion gives its StrengthenExpRate to the one it strengthens, which goes up a level at each ReqStrengthenExp).
    "companions": [
      { "Companion": "Wolf", "Grade": "ONESTAR", "CompanionType": "Fighter", "Level": 1, "AttackMin": 5, "AttackMax": 9, "HP": 100, "Defense": 3, "CritRate": 1,
        "Price": 100, "CompanionSkill": "Bite", "CompanionSkillCooldown": 10, "Companion_Skill_DamageMultiplier": 1.5, "StrengthenLevel": 0, "MaxStrengthenLevel": 5,
        "ReqExp": 100, "CurExp": 0, "Loyalty": 0, "CompanionMovementSpeed": 1, "MS_Timescale": 1, "ASPD_Timescale": 1, "Companion_Kind": 0,
        "CurStrengthenExp": 0, "ReqStrengthenExp": 100, "StrengthenExpRate": 60, "Pet_Name": "Wolf", "Pet_Grade": 1, "Value": "1", "Navigation": "1", "Pet_type": "1" },
      { "Companion": "Bear", "Grade": "TWOSTAR", "CompanionType": "Tank", "Level": 1, "AttackMin": 4, "AttackMax": 7, "HP": 180, "Defense": 6, "CritRate": 1,
        "Price": 200, "CompanionSkill": "Roar", "CompanionSkillCooldown": 12, "Companion_Skill_DamageMultiplier": 1.2, "StrengthenLevel": 0, "MaxStrengthenLevel": 5,
        "ReqExp": 100, "CurExp": 0, "Loyalty": 0, "CompanionMovementSpeed": 1, "MS_Timescale": 1, "ASPD_Timescale": 1, "Companion_Kind": 0,
        "CurStrengthenExp": 0, "ReqStrengthenExp": 100, "StrengthenExpRate": 80, "Pet_Name": "Bear", "Pet_Grade": 2, "Value": "2", "Navigation": "1", "Pet_type": "2",
        "Evolve_From": "Wolf", "Evolve_Stone": "Tank Evolution Stone", "Evolve_Stone_Count": 1, "Evolve_Stage": "2" },
      { "Companion": "Fairy", "Grade": "THREESTAR", "CompanionType": "Support", "Level": 1, "AttackMin": 6, "AttackMax": 10, "HP": 90, "Defense": 2, "CritRate": 3,
        "Price": 300, "CompanionSkill": "Blessing", "CompanionSkillCooldown": 15, "Companion_Skill_DamageMultiplier": 1.0, "StrengthenLevel": 0, "MaxStrengthenLevel": 5,
        "ReqExp": 100, "CurExp": 0, "Loyalty": 0, "CompanionMovementSpeed": 1, "MS_Timescale": 1, "ASPD_Timescale": 1, "Companion_Kind": 1,
        "CurStrengthenExp": 0, "ReqStrengthenExp": 100, "StrengthenExpRate": 100, "Pet_Name": "Fairy", "Pet_Grade": 3, "Value": "3", "Navigation": "1", "Pet_type": "3",
        "Evolve_From": "Bear", "Evolve_Stone": "Support Evolution Stone", "Evolve_Stone_Count": 10, "Evolve_Stage": "3" } ],
    // What a box (a material, by its Material_EquipmentID) gives when opened (OpenItemBox): bag items, materials and accessories (a
    // character's ring, Accessory_Type 1, and a companion's ring and necklace, 3 and 4; box 331 a legendary ring, Rank 3, which the
    // ultimate upgrade takes).
    "itemBoxes": {
      "330": { "Items": [ { "Item": "Large HP Potion", "Desc": "Large HP Potion", "Price": 600, "Count": 3, "Effect_Rate": 60, "Max_Cooldown": 5, "Item_ID": 5,
        "Item_Type": "CONSUMEABLE", "Effect_Type": "HPREGEN", "Status": "UNEQUIPPED" } ],
        "Materials": [ { "Material": "Moon Stone", "Desc": "Moon Stone", "Count": 2, "Material_EquipmentID": 700, "Material_TypeID": 1, "EquipmentSlot": 0, "Bonus_ID": 0,
          "Bonus_Rate": 0, "Sell_Price": 10 } ],
        "Accessories": [ { "Equipment_ID": 1, "AccessoryName": "Copper Ring", "Accessory_Type": 1, "Rank": 0, "Default_Type": 1, "Default_Amount": 5, "Accessory_SellPrice": 500 },
          { "Equipment_ID": 11, "AccessoryName": "Companion Ring", "Accessory_Type": 3, "Rank": 0, "Default_Type": 1, "Default_Amount": 5, "Accessory_SellPrice": 500 },
          { "Equipment_ID": 12, "AccessoryName": "Companion Necklace", "Accessory_Type": 4, "Rank": 0, "Default_Type": 2, "Default_Amount": 5, "Accessory_SellPrice": 500 } ] },
      "331": { "Accessories": [ { "Equipment_ID": 7, "AccessoryName": "Platinum Ring", "Accessory_Type": 1, "Rank": 3, "Default_Type": 1, "Default_Amount": 40, "Accessory_SellPrice": 5000 } ] } },
    // What a fragment box (Material_EquipmentID 317, 324 to 327) gives: life fragments (Frag), Sun Stones and Moon Stones.
    "fragmentBoxes": {
      "317": { "Frag": "Life Fragment", "FragCount": 5, "Sun": "Sun Stone", "SunCount": 1, "Moon": "Moon Stone", "MoonCount": 1 },
      "324": { "Frag": "Life Fragment", "FragCount": 20, "Sun": "Sun Stone", "SunCount": 3, "Moon": "Moon Stone", "MoonCount": 3 },
      "325": { "Frag": "Life Fragment", "FragCount": 10, "Sun": "Sun Stone", "SunCount": 2, "Moon": "Moon Stone", "MoonCount": 2 },
      "326": { "Frag": "Life Fragment", "FragCount": 10, "Sun": "Sun Stone", "SunCount": 1, "Moon": "Moon Stone", "MoonCount": 2 },
      "327": { "Frag": "Life Fragment", "FragCount": 10, "Sun": "Sun Stone", "SunCount": 2, "Moon": "Moon Stone", "MoonCount": 1 } },
    // The stones a fragment box gives, as bag materials.
    "stones": { "Sun Stone": { "Material": "Sun Stone", "Desc": "Sun Stone", "Material_EquipmentID": 701, "Material_TypeID": 1, "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 },
      "Moon Stone": { "Material": "Moon Stone", "Desc": "Moon Stone", "Material_EquipmentID": 700, "Material_TypeID": 1, "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 } },
    // The blessed potions (by item name): which buff (BlessedPotionInfo's VGold* / VExp*) and for how many seconds.
    "blessedPotions": { "Blessed Potion(Gold)": { "kind": "Gold", "seconds": 3600 }, "Blessed Potion(Exp)": { "kind": "Exp", "seconds": 3600 } },
    // What a running buff adds to a stage clear's gold or exp (BlessedPotionManager.BLESSED_GOLD_POTION_INC / BLESSED_EXP_POTION_INC).
    "blessedPotionBonus": 0.5,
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
        "ItemData": { "Material": "Moon Stone", "Desc": "Moon Stone", "Count": 5, "Inventory_ID": 9001, "Material_EquipmentID": 700, "Material_TypeID": 1,
          "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 }, "GemstoneData": [] },
      { "MARKET_ID": 9002, "market": 1, "kind": 5, "type": 7, "seller": 900002, "sellerSlot": 0, "owner": "900002-0", "ITEM_NAME": "Sun Stone", "ITEM_STAR": 0,
        "GOLD_PRICE": 0, "DIA_PRICE": 20, "ITEM_EXPIRATION": 259200, "UPGRADE_LEVEL": 0, "ITEM_COUNT": 3, "INVENTORY_ID": 9002,
        "ItemData": { "Material": "Sun Stone", "Desc": "Sun Stone", "Count": 3, "Inventory_ID": 9002, "Material_EquipmentID": 701, "Material_TypeID": 1,
          "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 }, "GemstoneData": [] } ],
    // Where an inventory kind (1 weapon, 2 armour, 3 companion, 4 item, 5 material, as the market and gem pages number them) is
    // kept, its id field and the fields a market listing shows.
    "marketKinds": {
      "1": { "list": "weapons", "id": "InventoryID", "name": "Equipment_Name", "star": "Star_Grade", "upgrade": "Upgrade_Level", "gems": "weaponGems" },
      "2": { "list": "armors", "id": "InventoryID", "name": "Equipment_Name", "star": "Star_Grade", "upgrade": "Upgrade_Level", "gems": "armorGems" },
      "3": { "list": "companions", "id": "CompanionID", "name": "Companion", "star": "Grade", "upgrade": "StrengthenLevel" },
      "4": { "list": "items", "id": "Item_ID", "name": "Item", "count": "Count" },
      "5": { "list": "materials", "id": "Inventory_ID", "name": "Material", "count": "Count" } },
    // What the bag's sell and dismantle view (InventoryBundleSellScreen) sends, by inventoryType (1 weapon, 2 armour, 3 accessory, 5 material):
    // where it is kept, its id field, its price field (a material's is a piece's: its stack is sold), its gems, and the fragment (a material) a
    // dismantle gives.
    "sellKinds": {
      "1": { "list": "weapons", "id": "InventoryID", "price": "Sell_Price", "gems": "weaponGems", "fragment": { "Material": "Weapon fragment", "Desc": "Weapon fragment",
        "Material_EquipmentID": 601, "Material_TypeID": 1, "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 5 } },
      "2": { "list": "armors", "id": "InventoryID", "price": "Sell_Price", "gems": "armorGems", "fragment": { "Material": "Armor fragment", "Desc": "Armor fragment",
        "Material_EquipmentID": 602, "Material_TypeID": 1, "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 5 } },
      "3": { "list": "accessories", "id": "InventoryAccessoryID", "price": "Accessory_SellPrice", "gems": "accessoryGems" },
      "5": { "list": "materials", "id": "Inventory_ID", "price": "Sell_Price" } },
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
    "currencyLack": { "1": -16, "2": -17 },
    // The running events (EventManager.SetEventData rows: Type 1 is the attendance event, Info.Date its days, Reward one row a day:
    // RewardType 1 gold, 2 diamonds, 10 stamina, as the mail rewards count them).
    "attendanceEvents": [
      { "Id": 1, "Type": 1, "Info": { "Date": 7 }, "Reward": [
        { "RewardName": "Gold", "RewardType": 1, "RewardEquipmentID": 0, "RewardStarGrade": 0, "Quantity": 1000 },
        { "RewardName": "Stamina", "RewardType": 10, "RewardEquipmentID": 0, "RewardStarGrade": 0, "Quantity": 10 },
        { "RewardName": "Gold", "RewardType": 1, "RewardEquipmentID": 0, "RewardStarGrade": 0, "Quantity": 2000 },
        { "RewardName": "Diamonds", "RewardType": 2, "RewardEquipmentID": 0, "RewardStarGrade": 0, "Quantity": 10 },
        { "RewardName": "Gold", "RewardType": 1, "RewardEquipmentID": 0, "RewardStarGrade": 0, "Quantity": 3000 },
        { "RewardName": "Stamina", "RewardType": 10, "RewardEquipmentID": 0, "RewardStarGrade": 0, "Quantity": 20 },
        { "RewardName": "Diamonds", "RewardType": 2, "RewardEquipmentID": 0, "RewardStarGrade": 0, "Quantity": 30 } ] } ],
    // The guild buffs by the guild gold each needs (the client's GuildData, GuildBuff): a guild has every buff its gold reaches.
    "GuildBuff": { "1": { "NeedGuildGold": 10000 }, "2": { "NeedGuildGold": 30000 }, "3": { "NeedGuildGold": 60000 }, "4": { "NeedGuildGold": 100000 },
      "5": { "NeedGuildGold": 150000 } },
    // PvP: the reputation a fight's result gives (WIN) or takes (LOSE), and the classes by the reputation they need, lowest first (the
    // client's tier names: Normal, Bronze, Silver, Gold).
    "pvpReputation": { "WIN": 10, "LOSE": 5 },
    "pvpClasses": [ { "class": "Normal", "reputation": 0 }, { "class": "Bronze", "reputation": 50 }, { "class": "Silver", "reputation": 150 },
      { "class": "Gold", "reputation": 300 } ],
    // What a guild member's attendance gives for each member who checked in the day before (renew_Reward_Attendance_Guild).
    "guildAttendanceReward": { "Guild_Score": 10, "Player_Stamina": 2, "Player_Gold": 500 },
    // The guilds other players founded when a run starts, and their members' accounts (GameServer puts them in the store).
    "guildSeed": {
      "accounts": [
        { "uuid": 600000001, "id": 900011, "emailid": "seed-aldren", "slot": 0, "chars": [
          { "id": 900011, "slot": 0, "name": "Aldren", "gender": 0, "level": 24, "exp": 0, "gold": 52000, "gem": 40, "str": 30, "int": 12, "vit": 26, "dex": 18, "agi": 15,
            "critDmg": 0, "hair": 1, "face": 2, "classRank": "Gold", "reputation": 340, "pvpPoints": 120, "guild": "Silver Lions", "guildPosition": 10, "weapons": [], "armors": [] },
          { "id": 900011, "slot": 1, "name": "Brisa", "gender": 1, "level": 17, "exp": 0, "gold": 18000, "gem": 10, "str": 14, "int": 22, "vit": 16, "dex": 20, "agi": 19,
            "critDmg": 0, "hair": 3, "face": 1, "classRank": "Silver", "reputation": 150, "pvpPoints": 60, "guild": "Silver Lions", "guildPosition": 8, "weapons": [], "armors": [] } ] },
        { "uuid": 600000002, "id": 900012, "emailid": "seed-corvin", "slot": 0, "chars": [
          { "id": 900012, "slot": 0, "name": "Corvin", "gender": 0, "level": 31, "exp": 0, "gold": 91000, "gem": 75, "str": 41, "int": 15, "vit": 33, "dex": 24, "agi": 20,
            "critDmg": 0, "hair": 2, "face": 0, "classRank": "Gold", "reputation": 520, "pvpPoints": 210, "guild": "Night Owls", "guildPosition": 10, "weapons": [], "armors": [] },
          { "id": 900012, "slot": 1, "name": "Delia", "gender": 1, "level": 12, "exp": 0, "gold": 7000, "gem": 5, "str": 10, "int": 16, "vit": 12, "dex": 14, "agi": 13,
            "critDmg": 0, "hair": 0, "face": 3, "classRank": "Bronze", "reputation": 80, "pvpPoints": 20, "guild": "Dawn Riders", "guildPosition": 10, "weapons": [], "armors": [] } ] }
      ],
      "guilds": {
        "Silver Lions": { "Guild_Name": "Silver Lions", "Guild_Binary_Data": "1", "Guild_Image_Width": 256, "Guild_Image_Height": 256, "Guild_Image_Format": 5,
          "Join_Way": 1, "Guild_Introduce": "Everyone is welcome.", "Guild_Master_Name": "Aldren", "Guild_Gold": 120000, "Guild_Score": 1200, "Guild_Exp": 0,
          "Guild_Level": 3, "Guild_Total_Win": 6, "Guild_Total_Lost": 2, "Guild_Total_Tie": 1, "Yesterday_Attendance_Player": 2,
          "Today_Attendance_Player": 0, "Wars_Status": 0, "applicants": [], "notices": [], "alliances": [], "allianceRequests": [], "members": [
            { "Guild_Player_CharID": 900011, "Guild_Player_CharGen": 0, "Guild_PlayerCharacterName": "Aldren", "Guild_Player_Position": 10, "Guild_Attendance_Check": 0,
              "PlayerStatus": "Offline", "Guild_Player_Active_Date": "2026-01-01 10:00:00", "Guild_Join_Check": 1, "Guild_Player_Level": 24 },
            { "Guild_Player_CharID": 900011, "Guild_Player_CharGen": 1, "Guild_PlayerCharacterName": "Brisa", "Guild_Player_Position": 8, "Guild_Attendance_Check": 0,
              "PlayerStatus": "Offline", "Guild_Player_Active_Date": "2026-01-01 10:00:00", "Guild_Join_Check": 1, "Guild_Player_Level": 17 } ] },
        "Night Owls": { "Guild_Name": "Night Owls", "Guild_Binary_Data": "3", "Guild_Image_Width": 256, "Guild_Image_Height": 256, "Guild_Image_Format": 5,
          "Join_Way": 0, "Guild_Introduce": "Level 20 and up, please apply.", "Guild_Master_Name": "Corvin", "Guild_Gold": 80000, "Guild_Score": 800, "Guild_Exp": 0,
          "Guild_Level": 2, "Guild_Total_Win": 3, "Guild_Total_Lost": 3, "Guild_Total_Tie": 0, "Yesterday_Attendance_Player": 1,
          "Today_Attendance_Player": 0, "Wars_Status": 0, "applicants": [], "notices": [], "alliances": [], "allianceRequests": [], "members": [
            { "Guild_Player_CharID": 900012, "Guild_Player_CharGen": 0, "Guild_PlayerCharacterName": "Corvin", "Guild_Player_Position": 10, "Guild_Attendance_Check": 0,
              "PlayerStatus": "Offline", "Guild_Player_Active_Date": "2026-01-01 10:00:00", "Guild_Join_Check": 1, "Guild_Player_Level": 31 } ] },
        "Dawn Riders": { "Guild_Name": "Dawn Riders", "Guild_Binary_Data": "5", "Guild_Image_Width": 256, "Guild_Image_Height": 256, "Guild_Image_Format": 5,
          "Join_Way": 1, "Guild_Introduce": "A small guild for new players.", "Guild_Master_Name": "Delia", "Guild_Gold": 5000, "Guild_Score": 300, "Guild_Exp": 0,
          "Guild_Level": 1, "Guild_Total_Win": 0, "Guild_Total_Lost": 1, "Guild_Total_Tie": 0, "Yesterday_Attendance_Player": 1,
          "Today_Attendance_Player": 0, "Wars_Status": 0, "applicants": [], "notices": [], "alliances": [], "allianceRequests": [], "members": [
            { "Guild_Player_CharID": 900012, "Guild_Player_CharGen": 1, "Guild_PlayerCharacterName": "Delia", "Guild_Player_Position": 10, "Guild_Attendance_Check": 0,
              "PlayerStatus": "Offline", "Guild_Player_Active_Date": "2026-01-01 10:00:00", "Guild_Join_Check": 1, "Guild_Player_Level": 12 } ] }
      }
    },
    // The blacksmith's tables. An upgrade try's chance in percent by how many star grades the main item is above the material
    // (GameFormulas.EquipmentChanceUpgradePercentage shows the same), and by the main item's upgrade level the gold a try costs and
    // what a success adds to the attack (min and max) or the defence.
    "upgradeChance": [ 100, 50, 25, 15, 10, 5 ],
    "upgradeTable": [
      { "gold": 1000, "atk": 2, "def": 1 }, { "gold": 2000, "atk": 2, "def": 1 }, { "gold": 3000, "atk": 2, "def": 1 }, { "gold": 4000, "atk": 3, "def": 2 },
      { "gold": 5000, "atk": 3, "def": 2 }, { "gold": 6000, "atk": 3, "def": 2 }, { "gold": 7000, "atk": 4, "def": 3 }, { "gold": 8000, "atk": 4, "def": 3 },
      { "gold": 9000, "atk": 4, "def": 3 }, { "gold": 10000, "atk": 5, "def": 4 }, { "gold": 11000, "atk": 5, "def": 4 }, { "gold": 12000, "atk": 5, "def": 4 },
      { "gold": 13000, "atk": 6, "def": 5 }, { "gold": 14000, "atk": 6, "def": 5 }, { "gold": 15000, "atk": 6, "def": 5 }, { "gold": 16000, "atk": 7, "def": 6 },
      { "gold": 17000, "atk": 7, "def": 6 }, { "gold": 18000, "atk": 7, "def": 6 }, { "gold": 19000, "atk": 8, "def": 7 }, { "gold": 20000, "atk": 8, "def": 7 } ],
    // Advancing and limit breaking by star grade: the next grade, the gold by inventory kind (1 weapon, 2 armour: the advance panel's
    // costs) and the chance in percent.
    "starTable": {
      "ONESTAR": { "next": "TWOSTAR", "gold": { "1": 5000, "2": 5000 }, "chance": 100 },
      "TWOSTAR": { "next": "THREESTAR", "gold": { "1": 10000, "2": 5000 }, "chance": 100 },
      "THREESTAR": { "next": "FOURSTAR", "gold": { "1": 15000, "2": 5000 }, "chance": 100 },
      "FOURSTAR": { "next": "FIVESTAR", "gold": { "1": 20000, "2": 5000 }, "chance": 50 },
      "FIVESTAR": { "next": "SIXSTAR", "gold": { "1": 30000, "2": 5000 }, "chance": 30 } },
    // Fusion by star grade: its gold and what each token adds to the attack (min and max) or the defence.
    "fusionTable": {
      "ONESTAR": { "gold": 300, "atk": 4, "def": 2 }, "TWOSTAR": { "gold": 500, "atk": 6, "def": 3 }, "THREESTAR": { "gold": 1000, "atk": 8, "def": 4 },
      "FOURSTAR": { "gold": 2000, "atk": 10, "def": 5 }, "FIVESTAR": { "gold": 4000, "atk": 12, "def": 6 } },
    // Accessory reinforcing by rank (0 normal to 3 legendary): the experience an accessory used up gives, the experience a level
    // takes and the maximum level (AccessoryUpgrade's ReadOnlyValue.AccessoryEXP, AccessoryMaxEXP over the levels, the grade caps);
    // the main option's gain by the level reached from (ReadOnlyValue.AccessoryStat) and the ultimate upgrade's chance in percent by level
    // (ReadOnlyValue.AccessoryPercentage, the panel's).
    "accessoryReinforce": { "exp": [ 100, 300, 2000, 10000 ], "levelExp": [ 500, 3000, 10000, 10000 ], "maxLevel": [ 5, 10, 15, 20 ],
      "stat": [ 10, 10, 10, 10, 15, 15, 15, 15, 20, 30, 30, 40, 50, 60, 70, 80, 90, 100, 120, 150 ],
      "ultimateChance": [ 60, 50, 45, 40, 35, 30, 25, 20, 15, 10, 8, 5, 3, 1, 0.6, 0.3, 0.2, 0.1, 0.05, 0.02 ] },
    // The gold of evolving an accessory by its rank (AccessoryEvolution's panel), and of giving options by the tries made before
    // (AccessoryGivingOptions' price).
    "accessoryEvolutionGold": [ 50000, 1000000, 3000000 ],
    "accessoryOptionGold": [ 50000, 100000, 150000, 200000, 250000, 300000, 350000, 400000, 450000, 500000 ],
    // The sub options an option scroll gives (AccessoryItem.CharSubOption ids: 2 critical, 3 critical damage, 1 hit rate, 8 gold and
    // 9 experience bonus, 10 dodge): the amount from min, span values up.
    "accessoryOptions": [ { "type": 2, "min": 1, "span": 5 }, { "type": 3, "min": 5, "span": 10 }, { "type": 1, "min": 1, "span": 5 },
      { "type": 8, "min": 5, "span": 10 }, { "type": 9, "min": 5, "span": 10 }, { "type": 10, "min": 1, "span": 3 } ],
    // Accessory crafting by rank (AccessoryFabrication's 0 normal, 1 rare, 2 unique): the gold a craft (ReadOnlyValue.GoldSell), the
    // materials a craft of its four (the order of the panel's AccessoryFabricationData) and the accessories a craft makes one of.
    "accessoryCrafts": [
      { "gold": 3000, "need": [ 1, 1, 1, 0 ], "made": [
        { "Equipment_ID": 1, "AccessoryName": "Copper Ring", "Accessory_Type": 1, "Rank": 0, "Default_Type": 1, "Default_Amount": 5, "Accessory_SellPrice": 500 },
        { "Equipment_ID": 2, "AccessoryName": "Copper Necklace", "Accessory_Type": 2, "Rank": 0, "Default_Type": 2, "Default_Amount": 5, "Accessory_SellPrice": 500 } ] },
      { "gold": 5000, "need": [ 2, 2, 2, 1 ], "made": [
        { "Equipment_ID": 3, "AccessoryName": "Silver Ring", "Accessory_Type": 1, "Rank": 1, "Default_Type": 1, "Default_Amount": 10, "Accessory_SellPrice": 1000 },
        { "Equipment_ID": 4, "AccessoryName": "Silver Necklace", "Accessory_Type": 2, "Rank": 1, "Default_Type": 2, "Default_Amount": 10, "Accessory_SellPrice": 1000 } ] },
      { "gold": 8000, "need": [ 3, 3, 3, 2 ], "made": [
        { "Equipment_ID": 5, "AccessoryName": "Gold Ring", "Accessory_Type": 1, "Rank": 2, "Default_Type": 1, "Default_Amount": 20, "Accessory_SellPrice": 2000 },
        { "Equipment_ID": 6, "AccessoryName": "Gold Necklace", "Accessory_Type": 2, "Rank": 2, "Default_Type": 2, "Default_Amount": 20, "Accessory_SellPrice": 2000 } ] } ],
    // Material processing by the ore's Material_EquipmentID (MaterialProcessing's three buttons): the ore a processed one takes.
    "materialProcessing": { "357": { "need": 100, "made": 363 }, "358": { "need": 100, "made": 364 }, "359": { "need": 100, "made": 365 } },
    // The materials the blacksmith, the mine and crafting give, by Material_EquipmentID, as the client names them (ProductionBase's
    // finds, MaterialProcessing's and CraftingScreen's results).
    "materialRows": {
      "357": { "Material": "Iron Ore", "Material_EquipmentID": 357, "Material_TypeID": 1, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 1 },
      "358": { "Material": "Mithril", "Material_EquipmentID": 358, "Material_TypeID": 1, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 1 },
      "359": { "Material": "Orihalcon", "Material_EquipmentID": 359, "Material_TypeID": 1, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 1 },
      "360": { "Material": "Meteorite", "Material_EquipmentID": 360, "Material_TypeID": 1, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 1 },
      "361": { "Material": "Borage", "Material_EquipmentID": 361, "Material_TypeID": 2, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 1 },
      "362": { "Material": "Thyme", "Material_EquipmentID": 362, "Material_TypeID": 2, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 1 },
      "363": { "Material": "Unique Iron Ore", "Material_EquipmentID": 363, "Material_TypeID": 1, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 },
      "364": { "Material": "Unique Mithril", "Material_EquipmentID": 364, "Material_TypeID": 1, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 },
      "365": { "Material": "Unique orihalcon", "Material_EquipmentID": 365, "Material_TypeID": 1, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 },
      "500": { "Material": "Fighter Evolution Stone", "Material_EquipmentID": 500, "Material_TypeID": 20, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 },
      "501": { "Material": "Assassin Evolution Stone", "Material_EquipmentID": 501, "Material_TypeID": 20, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 },
      "502": { "Material": "Tank Evolution Stone", "Material_EquipmentID": 502, "Material_TypeID": 20, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 },
      "503": { "Material": "Archer Evolution Stone", "Material_EquipmentID": 503, "Material_TypeID": 20, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 },
      "504": { "Material": "Mage Evolution Stone", "Material_EquipmentID": 504, "Material_TypeID": 20, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 },
      "505": { "Material": "Support Evolution Stone", "Material_EquipmentID": 505, "Material_TypeID": 20, "Desc": "", "EquipmentSlot": 0, "Bonus_ID": 0, "Bonus_Rate": 0, "Sell_Price": 10 } },
    // What a mine find (and a jungle gathering) is, each entry as likely (0 nothing; ProductionBase's ids), and the life fragments a
    // find gives.
    "miningDrops": { "mine": [ 357, 357, 357, 358, 358, 359, 360, 0, 0, 0 ], "jungle": [ 361, 361, 361, 362, 362, 0 ], "lifeFragment": 5 },
    // Potion making (PotionManufactureScreen's counts and gold): Borage and Thyme a brew, and what a brew gives, each entry as likely
    // (the potions by item id as ServerFunction.BlackSmithPotionsAndUpgrade.cs names them; an empty one is a failure).
    "potionRecipe": { "Borage": 20, "Thyme": 5, "gold": 20000, "results": [
      { "Item_ID": 14, "Item": "Superlative Potion(HP)", "Count": 1, "Status": "UNEQUIPPED" }, { "Item_ID": 15, "Item": "Superlative Potion(MP)", "Count": 1, "Status": "UNEQUIPPED" },
      { "Item_ID": 16, "Item": "Blessed Potion(Gold)", "Count": 1, "Status": "UNEQUIPPED" }, { "Item_ID": 17, "Item": "Blessed Potion(Exp)", "Count": 1, "Status": "UNEQUIPPED" }, {} ] },
    // Evolution stone crafting (CraftingScreen: 200 life fragments a stone of a code, 80 a random one; the codes' stones as its
    // notice names them, by Material_EquipmentID) and its chance in percent.
    // The gems (bonus types as GameStatsInfo.AddGemstoneBonus reads them; a gem's fragment is its first word and " Fragment", as
    // AddGemstoneSelectScreen names it), the sands gems are made with (SandSelectionScreen's, with the count a gem takes), the
    // fragments a gem takes by equipment level (4 more a level the gem has, ItemDetailWindowScreen.GetFragmentValueV3), what opening
    // a socket takes by star grade and socket (gold, moon and sun stones) and the diamonds taking a gem out costs, times one more than
    // its socket (20 for the first: ItemDetailWindowScreen.OnRemoveGemstoneButtonClick's prompt).
    "gemstones": [
      { "Gemstone": "Ruby Gemstone", "ID": 601, "Type": 1, "Stat": 0.05, "Increment": 0.01, "Desc": "Attack", "Fragment": "Ruby Fragment", "FragmentID": 611,
        "Navigation": "1", "StageDrop": "3" },
      { "Gemstone": "Sapphire Gemstone", "ID": 602, "Type": 4, "Stat": 0.05, "Increment": 0.01, "Desc": "Critical damage", "Fragment": "Sapphire Fragment",
        "FragmentID": 612, "Navigation": "1", "StageDrop": "6" },
      { "Gemstone": "Emerald Gemstone", "ID": 603, "Type": 5, "Stat": 0.05, "Increment": 0.01, "Desc": "Skill damage", "Fragment": "Emerald Fragment",
        "FragmentID": 613, "Navigation": "1", "StageDrop": "9" } ],
    "gemSands": [ { "Material": "Unrefined Sand", "Material_EquipmentID": 621, "need": 10, "Desc": "", "Navigation": "1", "StageDrop": "4" },
      { "Material": "Greater Sand", "Material_EquipmentID": 622, "need": 10, "Desc": "", "Navigation": "1", "StageDrop": "7" },
      { "Material": "Illustrious Sand", "Material_EquipmentID": 623, "need": 10, "Desc": "", "Navigation": "1", "StageDrop": "12" } ],
    "gemFragments": [ { "level": 1, "fragments": 100 } ],
    "gemSockets": [
      { "star": 1, "slot": 1, "gold": 1000, "moon": 1, "sun": 0 }, { "star": 1, "slot": 2, "gold": 2000, "moon": 2, "sun": 1 }, { "star": 1, "slot": 3, "gold": 3000, "moon": 3, "sun": 2 }, { "star": 1, "slot": 4, "gold": 4000, "moon": 4, "sun": 3 }, { "star": 1, "slot": 5, "gold": 5000, "moon": 5, "sun": 4 }, { "star": 1, "slot": 6, "gold": 6000, "moon": 6, "sun": 5 },
      { "star": 2, "slot": 1, "gold": 2000, "moon": 1, "sun": 0 }, { "star": 2, "slot": 2, "gold": 4000, "moon": 2, "sun": 1 }, { "star": 2, "slot": 3, "gold": 6000, "moon": 3, "sun": 2 }, { "star": 2, "slot": 4, "gold": 8000, "moon": 4, "sun": 3 }, { "star": 2, "slot": 5, "gold": 10000, "moon": 5, "sun": 4 }, { "star": 2, "slot": 6, "gold": 12000, "moon": 6, "sun": 5 },
      { "star": 3, "slot": 1, "gold": 3000, "moon": 1, "sun": 0 }, { "star": 3, "slot": 2, "gold": 6000, "moon": 2, "sun": 1 }, { "star": 3, "slot": 3, "gold": 9000, "moon": 3, "sun": 2 }, { "star": 3, "slot": 4, "gold": 12000, "moon": 4, "sun": 3 }, { "star": 3, "slot": 5, "gold": 15000, "moon": 5, "sun": 4 }, { "star": 3, "slot": 6, "gold": 18000, "moon": 6, "sun": 5 },
      { "star": 4, "slot": 1, "gold": 4000, "moon": 1, "sun": 0 }, { "star": 4, "slot": 2, "gold": 8000, "moon": 2, "sun": 1 }, { "star": 4, "slot": 3, "gold": 12000, "moon": 3, "sun": 2 }, { "star": 4, "slot": 4, "gold": 16000, "moon": 4, "sun": 3 }, { "star": 4, "slot": 5, "gold": 20000, "moon": 5, "sun": 4 }, { "star": 4, "slot": 6, "gold": 24000, "moon": 6, "sun": 5 },
      { "star": 5, "slot": 1, "gold": 5000, "moon": 1, "sun": 0 }, { "star": 5, "slot": 2, "gold": 10000, "moon": 2, "sun": 1 }, { "star": 5, "slot": 3, "gold": 15000, "moon": 3, "sun": 2 }, { "star": 5, "slot": 4, "gold": 20000, "moon": 4, "sun": 3 }, { "star": 5, "slot": 5, "gold": 25000, "moon": 5, "sun": 4 }, { "star": 5, "slot": 6, "gold": 30000, "moon": 6, "sun": 5 },
      { "star": 6, "slot": 1, "gold": 6000, "moon": 1, "sun": 0 }, { "star": 6, "slot": 2, "gold": 12000, "moon": 2, "sun": 1 }, { "star": 6, "slot": 3, "gold": 18000, "moon": 3, "sun": 2 }, { "star": 6, "slot": 4, "gold": 24000, "moon": 4, "sun": 3 }, { "star": 6, "slot": 5, "gold": 30000, "moon": 5, "sun": 4 }, { "star": 6, "slot": 6, "gold": 36000, "moon": 6, "sun": 5 } ],
    "gemRemoveCost": 10,
    "evoStoneCraft": { "cost": { "a": 200, "b": 200, "c": 200, "d": 200, "e": 200, "f": 200, "r": 80 }, "codes": [ "a", "b", "c", "d", "e", "f" ],
      "stones": { "a": 500, "b": 501, "c": 502, "d": 503, "e": 504, "f": 505 }, "chance": 90 },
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
    // ServerFunction.ErrorsAndForest.cs MonsterSpawn / ServerFunction.BlackSmithPotionsChaosGateAndErrors.cs ChaosMonster: the 32 keys GetString flattens, from the stage's row of the
    // game's spawn table in $var.spawn (empty when it has none), each kind's values from the monster table (its level, attack, hit
    // points, defence and exp times the row's Area, 1 when it has none); Gold and Dia are the character's (InitializeData.InitMonsterInfo).
    "monsters": { "Monster_Name": "$var.spawn.Monster_Name|[]",
      "Monster_Level": { "$each": "$var.spawn.Monster_Name", "item": "$mul:data.monsters.{it}.Monster_Level,var.spawn.Area|1" }, "Monster_AttackMIN": { "$each": "$var.spawn.Monster_Name", "item": "$mul:data.monsters.{it}.Monster_AttackMIN,var.spawn.Area|1" }, "Monster_AttackMAX": { "$each": "$var.spawn.Monster_Name", "item": "$mul:data.monsters.{it}.Monster_AttackMAX,var.spawn.Area|1" },
      "Monster_HP": { "$each": "$var.spawn.Monster_Name", "item": "$mul:data.monsters.{it}.Monster_HP,var.spawn.Area|1" }, "Monster_DEF": { "$each": "$var.spawn.Monster_Name", "item": "$mul:data.monsters.{it}.Monster_DEF,var.spawn.Area|1" }, "Monster_CritRate": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Monster_CritRate" },
      "Monster_CritDamage": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Monster_CritDamage" }, "Monster_MovementSpeed": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Monster_MovementSpeed" }, "Delay1": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Delay1|1" },
      "Delay2": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Delay2|1" }, "Wave_Info": "$var.spawn.Wave_Info|[]", "Etc": "$var.spawn.Etc|[]", "MS_TimeScale": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.MS_TimeScale|1" },
      "ASPD_TimeScale": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.ASPD_TimeScale|1" }, "Postion": "$var.spawn.Postion|[]", "Event_Points": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Event_Points" },
      "Bonus_Exp": { "$each": "$var.spawn.Monster_Name", "item": "$mul:data.monsters.{it}.Bonus_Exp,var.spawn.Area|1" }, "Gold": "$char.gold", "Dia": "$char.gem", "Last_Wave": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Last_Wave|0" },
      "Attack1": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Attack1|1" }, "Attack2": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Attack2|1" }, "Attack3": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Attack3|1" },
      "Attack4": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Attack4|1" }, "Monster_Skill": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Monster_Skill|1" }, "Attack_Frequency1": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Attack_Frequency1|1" },
      "Attack_Frequency2": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Attack_Frequency2|0" }, "Attack_Frequency3": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Attack_Frequency3|0" }, "Attack_Frequency4": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Attack_Frequency4|0" },
      "Skill_Frequency": { "$each": "$var.spawn.Monster_Name", "item": "$data.monsters.{it}.Skill_Frequency|0" }, "ToTal_Monster": "$var.spawn.ToTal_Monster|[]" },
    // A market listing as renewMarket.Item_List reads it, for a listing in $it (isOWNER 1 for the requester's own).
    "marketRow": { "MARKET_ID": "$it.MARKET_ID", "ITEM_NAME": "$it.ITEM_NAME", "ITEM_STAR": "$it.ITEM_STAR", "GOLD_PRICE": "$it.GOLD_PRICE",
      "DIA_PRICE": "$it.DIA_PRICE", "ITEM_EXPIRATION": "$it.ITEM_EXPIRATION", "UPGRADE_LEVEL": "$it.UPGRADE_LEVEL", "ITEM_COUNT": "$it.ITEM_COUNT",
      "isOWNER": "$eq:it.owner,var.me", "INVENTORY_ID": "$it.INVENTORY_ID", "type": "$it.type" },
    // The row the renew friend lists read (renewFriend.cs), for a stored character in $it.
    "friendRow": { "Player_Name": "$it.name", "Player_Level": "$it.level", "Player_ID": "$it.id", "Player_Chargen": "$it.slot",
      "Player_Active_Date": "$now", "PlayerStatus": "$data.presence.{it.online|0}", "Channel": "$it.online|0" },
    // A stored friend row (in $it) with its character's present state (channel 0, "not connected", when offline).
    "storedFriendRow": { "Player_Name": "$it.Player_Name", "Player_Level": "$it.Player_Level", "Player_ID": "$it.Player_ID", "Player_Chargen": "$it.Player_Chargen",
      "Player_Active_Date": "$it.Player_Active_Date", "PlayerStatus": "$data.presence.{store.accounts[id=it.Player_ID].chars[slot=it.Player_Chargen].online|0}",
      "Channel": "$mul:it.Channel|1,store.accounts[id=it.Player_ID].chars[slot=it.Player_Chargen].online|0" },
    // A guild member row (ServerFunction.Guild.cs GetGuildPlayerData), for the requesting character.
    "member": { "Guild_Player_CharID": "$char.id", "Guild_Player_CharGen": "$char.slot", "Guild_PlayerCharacterName": "$char.name",
      "Guild_Player_Position": 8, "Guild_Attendance_Check": 0, "PlayerStatus": "Online", "Guild_Player_Active_Date": "$now",
      "Guild_Join_Check": 1, "Guild_Player_Level": "$char.level" }
  },

  "paths": [
    // ---------------- login and account ----------------
    // ServerFunction.Login.cs renewLogin.IncreaseDualLoginCount
    { "path": "Login/renew_IncreaseDualLoginCount.php", "open": true, "do": [ { "op": "loginCount" } ],
      "json": { "IncreaseDualLoginCount": { "retCode": 1, "loginTemp": "$var.loginCount" } } },
    // ServerFunction.Login.cs renewLogin.CheckLogin: uuID, GrandSword_Account_ID and encryptionKey read with ToString()/AsInt.
    { "path": "Login/renew_PlayerLogin.php", "open": true,
      "do": [ { "op": "login" },
              { "set": { "acc.emailusername": "$req.emailusername", "acc.acctype": "$req.acctype" } },
              { "unless": "$has:acc.emailAddress", "set": { "acc.emailAddress": "$req.emailaddress" } } ],
      "json": { "login": { "retCode": 1, "emailAddress": "$acc.emailAddress", "uuID": "$acc.uuid", "GrandSword_Account_ID": "$acc.id", "encryptionKey": "$acc.encryptionKey" } } },
    // WWWUtility.UUIDChange, UUIDManager: a new uuid for the account.
    { "path": "Login/ChangeUUID.php", "do": [ { "op": "newUuid" } ],
      "json": { "changeUUID": { "retCode": 1, "uuid": "$acc.uuid" } } },
    // AccountLogin.renew_LoadCharactersData: both characters for the character select; an equipped item's Character is the slot of the
    // character whose list holds it.
    { "path": "Login/Characters_InitData/renew_Equipment.php",
      "json": { "Equipment": { "retCode": 1,
        "Login_Character_Style": { "Hair_Style": [ "$acc.chars.0.hair", "$acc.chars.1.hair" ], "Face_Style": [ "$acc.chars.0.face", "$acc.chars.1.face" ] },
        "Login_StatsAndInfo": { "$each": "$acc.chars", "item": { "Char_GENDER": "$it.slot", "Char_NAME": "$it.name", "Char_STR": "$it.str", "Char_INT": "$it.int",
          "Char_VIT": "$it.vit", "Char_DEX": "$it.dex", "Char_AGI": "$it.agi", "Char_CRITDMG": "$it.critDmg", "Char_LEVEL": "$it.level" } },
        "Login_EquippedItems": { "$each": "$acc.chars.*.weapons.*,acc.chars.*.armors.*", "where": { "Status": "EQUIPPED" },
          "item": { "Character": "$it.^.^.slot", "EquipmentType": "$it.EquipmentType", "Equipment_Name": "$it.Equipment_Name",
            "Attack_Min": "$it.Attack_Min|0", "Attack_Max": "$it.Attack_Max|0", "Defense": "$it.Defense|0" } },
        "Login_EquippedGemstones": [],
        "Login_EquippedCostume": [ "$acc.chars.0.costume.0", "$acc.chars.0.costume.1", "$acc.chars.0.costume.2", "$acc.chars.0.costume.3",
          "$acc.chars.1.costume.0", "$acc.chars.1.costume.1", "$acc.chars.1.costume.2", "$acc.chars.1.costume.3" ] } } },
    // Character_Button.IFunc_NewChangeCharacter: the chosen slot becomes the account's character, now online.
    { "path": "InsertNewData/renew_ChangeCharacter.php", "do": [ { "set": { "acc.slot": "$req.ch_no" } }, { "set": { "char.online": 1 } } ],
      "json": { "changecharacter": { "retCode": 1, "Intro": "$char.intro", "chNo": "$acc.slot" } } },
    // LoadingFirst_Intro.ToIntroScene, timerLoadingScreen.AccountCharacterStatus: charstat 1 is a character that loads (the loading screen
    // goes on to the intro, which a level-1 character plays on each start); guild fields only when in a guild;
    // the accessory and costume bag sizes, the furthest stage reached (the stage clear's stageAvail) and the tutorial step saved last;
    // the guild's buffs are those its gold reaches.
    { "path": "InsertNewData/renew_LoadPlayerCharacterStatus.php",
      "vars": { "buff": { "$each": "$data.GuildBuff.*", "when": "$lt:it.NeedGuildGold,{sum:guild.Guild_Gold,1}", "count": true } },
      "json": { "loadCharacter": { "retCode": 1, "charstat": "$char.charstat", "guildName": "$char.guild?", "playerPosition": "$char.guildPosition",
        "guildBuffID": "$var.buff", "chNo": "$char.slot", "Accessory": "$char.unlock.accessory", "Costume": "$char.unlock.costume",
        "stageAvail": "$char.stageAvail|0", "tutorial": "$char.tutorial" } } },
    // LobbyHUDScreen_Normal/_Tutorial.GuildCheck: "status,reward,inGuild,guildName,position".
    { "path": "InsertNewData/LoadPlayerCharacterStatus.php", "text": "1,0,{has:char.guild},{char.guild},{char.guildPosition}" },
    // UserNamePanel.CreateCharacter: the slot's character takes the typed name and the hair and face chosen; a name that a character
    // holds already is refused (NicknameOverlap).
    { "path": "InsertNewData/renew_CreateCharacter.php", "slot": "chargen",
      "cases": [ { "when": "$has:store.accounts.*.chars[name=req.name]", "json": { "createCharacter": { "retCode": -19 } } } ],
      "do": [ { "set": { "char.name": "$req.name", "char.hair": "$req.hair", "char.face": "$req.face" } } ],
      "json": { "createCharacter": { "retCode": 1 } } },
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
    // DailyRewardsScreen.renew_TotalAttendance (ReadOnlyValue.renew_GetTotalAttendanceURL): the first ask of a day is that day's
    // attendance (a new character's first day is counted already), paid by the day's row of the attendance rewards.
    { "path": "Login/renew_GetTotalAttendance.php",
      "do": [ { "unless": "$eq:char.attendDay,today", "when": "$has:char.attendDay", "add": { "char.attendance": 1 } },
              { "unless": "$eq:char.attendDay,today", "set": { "var.pay": "$data.gameData.AttendanceCompensation.{sum:char.attendance,-1}", "char.attendDay": "$today" } },
              { "when": "$eq:var.pay.Reward_Type,1", "add": { "char.gold": "$var.pay.Quantity" } }, { "when": "$eq:var.pay.Reward_Type,2", "add": { "char.gem": "$var.pay.Quantity" } },
              { "when": "$eq:var.pay.Reward_Type,10", "add": { "char.stamina": "$var.pay.Quantity" } } ],
      "json": { "GetTotalAttendance": { "retCode": 1, "TotalAttendance": "$char.attendance" } } },

    // ---------------- character state ----------------
    // PlayerUpdateData.UpdatePlayerInformation: the client sends only which value changed; its handler reads retCode 0 as done.
    { "path": "UpdatePlayerData/renew_UpdatePlayerInformation.php", "json": { "updatePlayerInfo": { "retCode": 0 } } },
    // ServerFunction.renew_Character_Basic_Info (no caller reads more than retCode).
    { "path": "LoadPlayerData_SP/Player_Basic/renew_Character_Basic_Info.php", "other": [ "idnum", "chargen" ],
      "json": { "Character_Basic_Info": { "retCode": 1, "name": "$subject.name", "level": "$subject.level" } } },
    // AccountLogin/TutorialRewardScreen/LobbyPlayerScreen.Load_Info_and_Stats: 33 '+' fields.
    { "path": "LoadPlayerData_SP/Player_Equipment/Character_InfoAndStats.php",
      "text": "{char.str}+{char.int}+{char.vit}+{char.dex}+{char.agi}+{char.critDmg}+{char.level}+{char.classRank}+{char.gold}+{char.gem}+{char.sp}+{char.reputation}+{char.name}+{char.slot}+{char.exp}+{char.stamina}+{char.maxStamina}+{char.staminaTimer}+{char.maxStaminaTimer}+{char.unlock.weapon}+{char.unlock.armor}+{char.unlock.consumable}+{char.unlock.material}+{char.unlock.companion}+{has:data.attendanceEvents}++{char.moveSpeed}+{char.moveTimescale}+{char.attackSpeed}+{char.chatCooldown}+{char.chatConstCooldown}+{char.reputation}+0" },
    // ServerFunction.EquippedItems.cs EquipmentItemRest: idnum/chargen name another player, -1 the requester.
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
    // InventoryBundleSellScreen.Sell: the item (inventoryType, inventoryID; data.sellKinds) leaves the bag, with its gems, for its price
    // in gold (times its count: a material's stack); -65 when the bag holds no such item or it is worn.
    { "path": "UpdatePlayerData_SP/Player_Equipment/renew_Sell_Item.php",
      "vars": { "kind": "$data.sellKinds.{req.inventoryType}", "item": "$char.{var.kind.list}[{var.kind.id}=req.inventoryID]" },
      "cases": [ { "unless": "$has:var.item", "json": { "sellItem": { "retCode": -65 } } },
                 { "when": "$eq:var.item.Status,EQUIPPED", "json": { "sellItem": { "retCode": -65 } } },
                 { "when": "$eq:var.item.Status,CEQUIPPED", "json": { "sellItem": { "retCode": -65 } } } ],
      "do": [ { "add": { "char.gold": "$mul:var.item.{var.kind.price}|0,var.item.Count|1" } },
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
    // CompanionPVPEquipScreen.SaveTeam: the PVP team's companion ids; the companions not named leave it.
    { "path": "UpdatePlayerData_SP/Player_Equipment/renew_Saving_Player_Companion_PVP_Status.php",
      "do": [ { "update": "char.companions", "match": { "StatusPvP": "EQUIPPED" }, "with": { "StatusPvP": "UNEQUIPPED" } },
              { "op": "statusData", "ids": "0", "list": "companions", "idField": "CompanionID", "fields": { "StatusPvP": "=EQUIPPED" } } ],
      "json": { "SavePlayerCompanionPVPStatus": { "retCode": 1 } } },
    // renewSave.SaveCompanionAccessory: "Companion:id+Amulet:id+AmuletStatus:S+Ring1:id+Ring1Status:S+Ring2:id+Ring2Status:S" (an
    // empty id leaves that slot); CEQUIPPED puts the accessory on the companion, and the one it wore in that place comes off
    // (the client sends only the new one); UNCEQUIPPED takes it off.
    { "path": "UpdatePlayerData_SP/Player_Equipment/renew_Saving_Player_Companion_Accessory_Status.php",
      "do": [ { "op": "statusData", "ids": "Amulet", "list": "accessories", "idField": "InventoryAccessoryID",
                "fields": { "Status": "AmuletStatus", "CompanionID": "Companion", "InventoryAccessoryNum": "=1" },
                "place": "Status,CompanionID,InventoryAccessoryNum", "vacate": { "Status": "=UNEQUIPPED" } },
              { "op": "statusData", "ids": "Ring1", "list": "accessories", "idField": "InventoryAccessoryID",
                "fields": { "Status": "Ring1Status", "CompanionID": "Companion", "InventoryAccessoryNum": "=2" },
                "place": "Status,CompanionID,InventoryAccessoryNum", "vacate": { "Status": "=UNEQUIPPED" } },
              { "op": "statusData", "ids": "Ring2", "list": "accessories", "idField": "InventoryAccessoryID",
                "fields": { "Status": "Ring2Status", "CompanionID": "Companion", "InventoryAccessoryNum": "=3" },
                "place": "Status,CompanionID,InventoryAccessoryNum", "vacate": { "Status": "=UNEQUIPPED" } } ],
      "json": { "SavePlayerCompanionAccessoryStatus": { "retCode": 1 } } },
    // Save_Instance.StrengthenCompanion (CompanionStrengthenScreen): the companion main takes the strengthen exp of the material
    // companions (ids joined by ","), which leave; -28 ("Upgrade is already at its highest.") when it is at its last level.
    { "path": "UpdatePlayerData_SP/Player_Companion/renew_Companion_Strengthen.php", "vars": { "main": "$char.companions[CompanionID=req.main]" },
      "cases": [ { "unless": "$lt:var.main.StrengthenLevel,var.main.MaxStrengthenLevel", "json": { "CompanionStrengthen": { "retCode": -28 } } } ],
      "do": [ { "op": "strengthenCompanion" } ],
      "json": { "CompanionStrengthen": { "retCode": 1 } } },
    // Save_Instance.EvolveCompanion (CompanionEvolveScreen): the companion main and the material, the same companion, become the
    // data.companions row evolved from it, for that row's Evolve_Stone_Count of its Evolve_Stone (stone, the one the player chose); -62
    // ("Please choose Evolution Stone.") without it, -22 when no row evolves the companion or the material is another.
    { "path": "UpdatePlayerData_SP/Player_Companion/renew_Companion_Evolve.php",
      "vars": { "main": "$char.companions[CompanionID=req.main]", "mat": "$char.companions[CompanionID=req.material]",
        "row": "$data.companions[Evolve_From={var.main.Companion}]", "held": "$char.materials[Material=req.stone].Count|0" },
      "cases": [ { "unless": "$mul:{has:var.main},{has:var.row},{eq:var.mat.Companion,var.main.Companion}", "json": { "CompanionEvolve": { "retCode": -22 } } },
                 { "unless": "$eq:req.stone,var.row.Evolve_Stone", "json": { "CompanionEvolve": { "retCode": -62 } } },
                 { "when": "$lt:var.held,var.row.Evolve_Stone_Count", "json": { "CompanionEvolve": { "retCode": -62 } } } ],
      "do": [ { "update": "char.materials", "match": { "Material": "$req.stone" }, "with": { "Count": "$sum:it.Count,{mul:var.row.Evolve_Stone_Count,-1}" } },
              { "remove": "char.materials", "match": { "Material": "$req.stone", "Count": 0 } },
              { "remove": "char.companions", "match": { "CompanionID": "$req.main" } },
              { "remove": "char.companions", "match": { "CompanionID": "$req.material" } },
              { "set": { "var.row.CompanionID": "$serial", "var.row.StatusPvM": "UNEQUIPPED", "var.row.StatusPvP": "UNEQUIPPED" } },
              { "push": "char.companions", "item": "$var.row" } ],
      "json": { "CompanionEvolve": { "retCode": 1 } } },
    // WorldMapStartScreen/ChaosGateStartScreen.renew_CheckStamina (stage counted from 0): use 0 takes the stage's stamina (the Chaos
    // Gate's too, its row 3001) (-45 when short); else the stamina left goes and
    // "use" is the shortfall paid in Stardust (-46 when short).
    { "path": "UpdatePlayerData_SP/Player_Stamina/renew_Character_UseStamina.php",
      "vars": { "need": "$data.stages[Stage={sum:req.stage,1}].Required_Sta|0", "dust": "$char.materials[Material=Stardust].Count|0", "dustLeft": "$sum:var.dust,-{req.use}" },
      "cases": [ { "when": "$eq:req.use,0", "unless": "$lt:char.stamina,var.need", "do": [ { "sub": { "char.stamina": "$var.need" } } ] },
                 { "when": "$eq:req.use,0", "json": { "CharacterUseStamina": { "retCode": -45 } } },
                 { "when": "$lt:var.dust,req.use", "json": { "CharacterUseStamina": { "retCode": -46 } } } ],
      "do": [ { "set": { "char.stamina": 0 } }, { "update": "char.materials", "match": { "Material": "Stardust" }, "with": { "Count": "$var.dustLeft" } },
              { "remove": "char.materials", "match": { "Count": 0 } } ],
      "json": { "CharacterUseStamina": { "retCode": 1 } } },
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
    // LobbyPlayerClick.GetPlayerState: whether the touched player is a friend, and its guild as LobbyPlayerScreen reads it (0 in none,
    // 1 in another, 2 in the player's own, 3 the player in none). Parties are the chat server's: none is kept here.
    { "path": "LoadPlayerData_SP/Other_Players/renew_Touch_Character.php", "other": [ "other_idnum", "other_chnum" ],
      "vars": { "mine": "$has:char.guild", "noGuild": "$mul:{sum:var.mine,-1},-3", "joined": "$mul:var.mine,{has:other.guild},{sum:{eq:char.guild,other.guild},1}" },
      "json": { "touchCharacter": { "retCode": 1,
        "isFriend": { "$each": "$char.friends", "where": { "Player_ID": "$req.other_idnum", "Player_Chargen": "$req.other_chnum" }, "count": true },
        "AtParty": 0, "AtGuild": "$sum:var.noGuild,var.joined" } } },

    // ---------------- stage, drops, monsters, level ----------------
    // ServerFunction.ErrorsAndForest.cs DropPreview (the stage counted from 1): the stage's loot rows with its stamina, stardust, description and exp
    // (read from the first row); a stage with no loot (the Chaos Gate's) answers its own row.
    { "path": "Generate_Items/DropSystem/renew_DropPreview.php", "vars": { "stage": "$data.stages[Stage=req.stage]" },
      "json": { "dropPreview": { "retCode": 1, "previewData": { "$each": "$data.stageLoot[Stage=req.stage],data.stages[Stage=req.stage]",
        "when": "$eq:{has:it.Equipment_Name},{has:data.stageLoot[Stage=req.stage]}",
        "item": { "Stage": "$req.stage", "Required_Sta": "$var.stage.Required_Sta|0", "Required_Stardust": "$var.stage.Required_Stardust|0", "MapDesc": "$var.stage.MapDesc|", "Exp": "$var.stage.Exp|0",
          "Equipment_Name": "$it.Equipment_Name?", "StarGrade_ID": "$it.StarGrade_ID?", "Inventory_Type_ID": "$it.Inventory_Type_ID?", "Required_Level": "$it.Required_Level?" } } } } },
    // ServerFunction.ErrorsAndForest.cs DropZone (the stage counted from 1): the stage's loot goes into the bag (a weapon or armour a new row, a consumable
    // or material onto its stack) and is listed; the open slots are the unlocked ones.
    { "path": "Generate_Items/DropSystem/renew_DropZone.php",
      "do": [ { "each": "$data.stageLoot[Stage=req.stage]", "do": [ { "set": { "var.drop": "$it" } },
                { "when": "$eq:it.Inventory_Type_ID,1", "push": "char.weapons", "item": { "InventoryID": "$serial", "Equipment_Name": "$it.Equipment_Name",
                    "EquipmentType": "$it.EquipmentType", "Star_Grade": "$it.Star_Grade", "Required_Level": "$it.Required_Level", "Attack_Min": "$it.Attack_Min",
                    "Attack_Max": "$it.Attack_Max", "Sell_Price": "$it.Sell_Price", "Upgrade_Level": 0, "Max_Upgrade_Level": "$it.Max_Upgrade_Level?", "Max_Gemstone_Slot": "$it.Max_Gemstone_Slot?", "Status": "UNEQUIPPED", "Character_ID": "$char.slot" } },
                { "when": "$eq:it.Inventory_Type_ID,2", "push": "char.armors", "item": { "InventoryID": "$serial", "Equipment_Name": "$it.Equipment_Name",
                    "EquipmentType": "$it.EquipmentType", "Star_Grade": "$it.Star_Grade", "Required_Level": "$it.Required_Level", "Defense": "$it.Defense",
                    "Sell_Price": "$it.Sell_Price", "Upgrade_Level": 0, "Max_Upgrade_Level": "$it.Max_Upgrade_Level", "Max_Gemstone_Slot": "$it.Max_Gemstone_Slot", "Status": "UNEQUIPPED",
                    "Character_ID": "$sum:char.gender,1" } },
                { "when": "$has:char.items[Item=var.drop.Equipment_Name]", "unless": "$eq:it.Inventory_Type_ID,5", "update": "char.items",
                  "match": { "Item": "$var.drop.Equipment_Name" }, "with": { "Count": "$sum:it.Count,var.drop.Count" } },
                { "unless": "$has:char.items[Item=var.drop.Equipment_Name]", "when": "$eq:it.Inventory_Type_ID,4", "push": "char.items",
                  "item": { "Item_ID": "$serial", "Item": "$it.Equipment_Name", "Count": "$it.Count", "Status": "UNEQUIPPED" } },
                { "when": "$has:char.materials[Material=var.drop.Equipment_Name]", "unless": "$eq:it.Inventory_Type_ID,4", "update": "char.materials",
                  "match": { "Material": "$var.drop.Equipment_Name" }, "with": { "Count": "$sum:it.Count,var.drop.Count" } },
                { "unless": "$has:char.materials[Material=var.drop.Equipment_Name]", "when": "$eq:it.Inventory_Type_ID,5", "push": "char.materials",
                  "item": { "Inventory_ID": "$serial", "Material": "$it.Equipment_Name", "Count": "$it.Count",
                    "Material_EquipmentID": "$it.Material_EquipmentID?", "Material_TypeID": "$it.Material_TypeID?" } } ] } ],
      "json": { "DropZone": { "retCode": 1, "dropCounterDisplay": "$count:data.stageLoot[Stage=req.stage]",
        "StringClientDisplay": { "$each": "$data.stageLoot[Stage=req.stage]", "item": { "ItemName": "$it.Equipment_Name", "DropTypeItem": "$it.Inventory_Type_ID",
          "ItemStarGradeID": "$it.StarGrade_ID", "ItemRequiredLevel": "$it.Required_Level", "ItemCount": "$it.Count|1" } },
        "ArmorOpenSlot": "$char.unlock.armor", "WeaponOpenSlot": "$char.unlock.weapon", "CompanionOpenSlot": "$char.unlock.companion", "ItemOpenSlot": "$char.unlock.consumable" } } },
    // ServerFunction.ErrorsAndForest.cs MonsterSpawn / ServerFunction.BlackSmithPotionsChaosGateAndErrors.cs ChaosMonster: 32 keys the client flattens, from the stage's row (Stage, the
    // stage counted from 1, as asked) of the game's spawn table.
    { "path": "MonsterSpawn/SpawnMonsterPerStage/renew_midSpawn_Monster.php", "vars": { "spawn": "$data.monsterSpawn[Stage=req.stage]" },
      "json": { "monsterlist": { "retCode": 1, "$include": "monsters" } } },
    // The Chaos Gate's spawn opens a run (chaosRun), whose clear is rewarded once.
    { "path": "MonsterSpawn/SpawnMonsterPerStage/renew_midSpawn_ChaosGate_Monster.php", "vars": { "spawn": "$data.monsterSpawn[Stage=req.stage]" },
      "do": [ { "set": { "char.chaosRun": 1 } } ],
      "json": { "chaosgate_monster": { "retCode": 1, "$include": "monsters" } } },
    // ServerFunction.ErrorsAndForest.cs StageClear (stagenum counted from 1): the stage's exp added with its monsters' Bonus_Exp (each kind's count over
    // its spawn row's waves, as StageClearScreen's total counts it); the gold the client holds (pgold, the run's coins in it) and the clear
    // panel's rank gold (data.rankGold) the character's gold; the exp and the rank gold each with the blessed potion's bonus while its buff
    // runs; a level gained for each full step of
    // the exp table (the exp then counts from the new level, and the level-up's stats and skill points are added); the furthest stage
    // reached kept.
    { "path": "Achievement/Part2/renew_StageClear_Achievements.php", "vars": { "stage": "$data.stages[Stage=req.stagenum]",
        "spawn": "$data.monsterSpawn[Stage=req.stagenum]", "bonus": { "$each": "$var.spawn.Monster_Name", "item": "$mul:data.monsters.{it}.Bonus_Exp,var.spawn.Area|1" },
        "rank": { "$each": "$data.rankGold.rows", "when": "$mul:{eq:it.Late,{lt:data.rankGold.targetTime,req.clearTime}},{lt:{mul:req.maxHP,it.HP},{sum:req.CurrentHP,{eq:it.HP,1}}}",
          "item": "$it.Gold", "limit": 1 },
        "gold": "$floor:{mul:var.rank.0|0,{sum:1,{mul:{lt:clock,char.buff.VGoldEnd|0},data.blessedPotionBonus}}}" },
      "do": [ { "op": "waveSum", "waves": "$var.spawn.Wave_Info", "values": "$var.bonus", "var": "monsterExp" },
              { "set": { "var.exp": "$floor:{mul:{sum:var.stage.Exp|0,var.monsterExp},{sum:1,{mul:{lt:clock,char.buff.VExpEnd|0},data.blessedPotionBonus}}}" } },
              { "add": { "char.exp": "$var.exp" }, "set": { "char.gold": "$sum:req.pgold,var.gold", "char.lastClearExp": "$var.stage.Exp|0" } },
              { "unless": "$lt:req.stageAvail,char.stageAvail", "set": { "char.stageAvail": "$req.stageAvail" } },
              { "each": "$data.gameData.ExpTable", "do": [
              { "when": "$has:data.gameData.ExpTable.{char.level}", "unless": "$lt:char.exp,data.gameData.ExpTable.{char.level}", "set": { "var.up": 1 }, "sub": { "char.exp": "$data.gameData.ExpTable.{char.level}" } },
              { "when": "$var.up", "set": { "var.up": 0 }, "add": { "char.level": 1, "char.str": "$data.levelUp.str", "char.int": "$data.levelUp.int", "char.vit": "$data.levelUp.vit",
                "char.dex": "$data.levelUp.dex", "char.agi": "$data.levelUp.agi", "char.sp": "$data.levelUp.sp" } } ] } ],
      "json": { "StageClear": { "retCode": 1, "Player_Level": "$char.level", "Player_Exp": "$char.exp", "Result_Gold": "$char.gold",
        "LevelUp_STR": "$char.str", "LevelUp_INT": "$char.int", "LevelUp_VIT": "$char.vit", "LevelUp_DEX": "$char.dex", "LevelUp_AGI": "$char.agi",
        "LevelUp_CRITDMG": "$char.critDmg", "LevelUp_SKILLPOINTS": "$char.sp", "Player_Skill_Point": "$char.sp" } } },
    // ServerFunction.ErrorsAndForest.cs PlayerLevelUP: the level and skill points the client sends; the stats stay as stored.
    { "path": "UpdatePlayerData_SP/Player_BasicInfo/renew_Player_Levelup.php",
      "do": [ { "set": { "char.level": "$req.curlevel", "char.sp": "$req.cursp" } } ],
      "json": { "Levelup_Stats": { "retCode": 1, "LevelUp_STR": "$char.str", "LevelUp_INT": "$char.int", "LevelUp_VIT": "$char.vit", "LevelUp_DEX": "$char.dex",
        "LevelUp_AGI": "$char.agi", "LevelUp_CRITDMG": "$char.critDmg", "LevelUp_SKILLPOINTS": "$char.sp" } } },
    // ServerFunction.ErrorsAndForest.cs Revive: the revive's price taken, the gems left; -17 (gems short) when the character has fewer.
    { "path": "Revive/renew_Revive.php", "cases": [ { "when": "$lt:char.gem,data.revivePrice", "json": { "Revive": { "retCode": -17 } } } ],
      "do": [ { "sub": { "char.gem": "$data.revivePrice" } } ],
      "json": { "Revive": { "retCode": 1, "Dia": "$char.gem" } } },
    // GuildGenerator.ReviveChar (GameInformation.ReviveURL + "Revive.php"): the gem count.
    { "path": "Revive/Revive.php", "text": "{char.gem}" },
    // ServerFunction.BlackSmithPotionsChaosGateAndErrors.cs ChaosGateClear (also sent on each lobby visit, LobbyHUDScreen_Normal, with the last run's points and wave): the
    // character's best points. The clear of an open run (chaosRun) gives the rewards of data.chaosGate for the wave reached (each row
    // whose Wave it reached) and the PvE team's exp of the waves (lastClearExp, which Pet_Levelup gives); LuLu from the Lulu's wave on.
    { "path": "ChaosGate/renew_ChaosGateClear.php", "vars": { "run": "$char.chaosRun|0", "next": "$sum:req.wave|0,1" },
      "do": [ { "when": "$lt:char.chaosPoint,req.point", "set": { "char.chaosPoint": "$req.point" } },
              { "when": "$var.run", "set": { "char.chaosRun": 0, "char.lastClearExp": "$mul:req.wave|0,data.chaosGate.waveExp" } },
              { "when": "$var.run", "each": "$data.chaosGate.rewards", "do": [ { "when": "$lt:it.Wave,var.next", "add": { "char.{it.field}": "$it.Quantity" } } ] } ],
      "json": { "chaos_clear": { "retCode": 1, "LuLu": "$data.chaosGate.lulu.{lt:data.chaosGate.luluWave,var.next}",
        "reward_info": { "$each": "$data.chaosGate.rewards", "when": "$mul:var.run,{lt:it.Wave,var.next}",
          "item": { "Reward_No": "$it.Reward_No", "EquipmentName": "$it.EquipmentName", "Quantity": "$it.Quantity" } } } } },
    // ServerFunction.BlackSmithPotionsChaosGateAndErrors.cs ChaosMyRanking / ChaosRanking: the places by best points, from 1.
    { "path": "ChaosGate/renew_ChaosGateMyRanking.php",
      "json": { "chaos_my_ranking": { "retCode": 1, "myRank": { "Player_Name": "$char.name", "Rank": "$sum:count:store.accounts.*.chars[chaosPoint>char.chaosPoint],1", "Point": "$char.chaosPoint|0", "Player_Level": "$char.level" } } } },
    { "path": "ChaosGate/renew_ChaosGateRanking.php",
      "json": { "chaos_ranking": { "retCode": 1, "ranking": { "$each": "$store.accounts.*.chars.*", "unless": { "name": "" }, "sort": "-chaosPoint",
        "item": { "Player_Name": "$it.name", "Rank": "$var.index", "Point": "$it.chaosPoint|0", "Player_Level": "$it.level" } } } } },
    // BossRaidInfoScreen.GetBossInfo ("0@boss+recommended attack+recommended armour", from the game's raid boss table) and
    // LobbyHUDScreen_Normal.BossData (bossValue sent: "trials,best,reward").
    { "path": "BossRaid/BossRaidBestInfo.php", "text": "0@Spirit Reaver+{data.raidBoss.Recommended_Attack}+{data.raidBoss.Recommended_Armor}",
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
    // StoryGenerator.StoryGet (JsonUtility Temp<StoryLine>): the lines of the game's story table (rows of StoryLine's fields) for the
    // stage area, number, timing and class asked.
    { "path": "StoryBoard/Load_Astra_Story.php", "open": true,
      "json": { "items": { "$each": "$data.storyLines", "where": { "m_StageArea": "$req.Area", "m_StageNumber": "$req.Number", "m_Timing": "$req.timing", "Class": "$req.class" } } } },
    // StoryGenerator.StoryChechk: the stories the table holds for the class (a row a line).
    { "path": "StoryBoard/renew_Check_Story.php", "open": true,
      "json": { "Check_Story": { "retCode": 1, "Check_Story": { "$each": "$data.storyLines", "where": { "Class": "$req.class" },
        "item": { "m_StageArea": "$it.m_StageArea", "m_StageNumber": "$it.m_StageNumber", "m_StageTiming": "$it.m_Timing" } } } } },
    // ServerFunction.renew_ClaimTutorialReward: the tutorial step, level and skill points the client sends, and the reward that
    // TutorialRewardScreen.Show shows for the step: after the forest (3) 50000 gold and 25 Large HP Potions, after the bag (6) two
    // Baby Trolls, one strengthened to +2 (companion rows as the companion inventory reads them), after the companion lesson (7) a Baby
    // Troll at its last strengthen level ("Max") and 300 EXP, at the end (10) a Broadsword of Lv.10 and 500 EXP.
    { "path": "Tutorial/renew_TutorialEnd_Reward_ver2.php",
      "do": [ { "set": { "char.tutorial": "$req.tutorialdone", "char.level": "$req.curlevel", "char.sp": "$req.cursp" } },
              { "when": "$eq:req.tutorialdone,3", "add": { "char.gold": 50000 } },
              { "when": "$eq:req.tutorialdone,3", "unless": "$has:char.items[Item=Large HP Potion]", "push": "char.items", "item": { "Item": "Large HP Potion",
                  "Desc": "", "Price": 0, "Count": 0, "Effect_Rate": 0, "Max_Cooldown": 0, "Item_ID": "$serial", "Item_Type": "CONSUMEABLE",
                  "Effect_Type": "HPREGEN", "Status": "UNEQUIPPED" } },
              { "when": "$eq:req.tutorialdone,3", "update": "char.items", "match": { "Item": "Large HP Potion" }, "with": { "Count": "$sum:it.Count,25" } },
              // After the bag (6) and the companion lesson (7) the tutorial's Baby Trolls at their strengthen levels; after the
              // companion lesson also 300 EXP.
              { "when": "$eq:req.tutorialdone,7", "add": { "char.exp": 300 } },
              { "each": "$data.tutorialCompanions.{req.tutorialdone}", "do": [ { "set": { "var.c": "$data.tutorialCompanion" } },
                  { "set": { "var.c.CompanionID": "$serial", "var.c.StrengthenLevel": "$it" } }, { "push": "char.companions", "item": "$var.c" } ] },
              { "when": "$eq:req.tutorialdone,10", "add": { "char.exp": 500 } },
              { "when": "$eq:req.tutorialdone,10", "push": "char.weapons", "item": { "InventoryID": "$serial", "Equipment_Name": "Broadsword",
                  "EquipmentType": "WEAPON", "Character": "$char.slot", "Status": "UNEQUIPPED", "Required_Level": 10, "Upgrade_Level": 0,
                  "Star_Grade": "THREESTAR", "Attack_Min": 30, "Attack_Max": 42, "Max_Upgrade_Level": 10, "Sell_Price": 400, "Max_Gemstone_Slot": 2 } } ],
      "json": { "tutorialEndReward": { "retCode": 1 } } },
    // ServerFunction.renew_ClearALLTutorial: the ten tutorial steps done (the step the loading screen reads back).
    { "path": "Tutorial/renew_Clear_All_Tutorial.php", "do": [ { "set": { "char.tutorial": 10 } } ],
      "json": { "clearAllTutorial": { "retCode": 1 } } },
    // AchievementNotification.DoneTutorial: the tutorial step done (tutid) is kept; a step once reached is not taken back (each
    // upgrade sends step 5 again); the answer is not read.
    { "path": "Tutorial/Update_TutorialDone.php", "open": true, "do": [ { "when": "$lt:char.tutorial,req.tutid", "set": { "char.tutorial": "$req.tutid" } } ], "text": "0" },
    // EventServerFunction.Load: the events (data.attendanceEvents) and the character's count of days and whether today is checked.
    { "path": "Event/EventList.php",
      "json": { "EventList": { "retCode": 1, "Info": { "$each": "$data.attendanceEvents" }, "User": { "$each": "$data.attendanceEvents", "item": { "Id": "$it.Id",
        "UserInfo": { "Count": "$char.eventAttendance.{it.Id}.Count|0", "TodayAttendence": "$eq:char.eventAttendance.{it.Id}.Day,today" } } } } } },
    // EventServerFunction.Execute (OpenAttendenceEventScreen): today's check of the attendance event; the day's reward is mailed
    // (-58 no such event or every day taken, -57 already checked today); Count is the days checked.
    { "path": "Event/EventExecute.php",
      "vars": { "count": "$char.eventAttendance.{req.EventID}.Count|0", "reward": "$data.attendanceEvents[Id=req.EventID].Reward.{var.count}" },
      "cases": [ { "unless": "$has:var.reward", "json": { "Inventory": { "retCode": -58 } } },
                 { "when": "$eq:char.eventAttendance.{req.EventID}.Day,today", "json": { "Inventory": { "retCode": -57 } } } ],
      "do": [ { "set": { "char.eventAttendance.{req.EventID}": { "Count": "$sum:var.count,1", "Day": "$today" } } },
              { "push": "char.mail", "item": { "mail_ID": "$serial", "mail_subjectTitle": "Attendance Event", "mail_messageDescription": "=Day {sum:var.count,1} of the attendance event.",
                "mail_type": 0, "mail_isRead": 0, "mail_expiration": "2099-12-31 00:00:00", "mail_reward1_Type": "$var.reward.RewardType",
                "mail_reward1_Item": "$var.reward.RewardName", "mail_reward1_Count": "$var.reward.Quantity", "mail_reward1_ItemGrade": "$var.reward.RewardStarGrade",
                "mail_reward1_ReqLevel": 0 } } ],
      "json": { "$include": "inventory", "Count": "$char.eventAttendance.{req.EventID}.Count" } },

    // ---------------- achievements ----------------
    // AchievementsScreen / ServerFunction.AtlasAndAchievement.cs: the character's achievements of the asked category (char.achievements, rows as
    // the list reader reads them plus "cat"): the game's achievements the character has not had yet are added, and each one's count
    // is read again from the character field its "counter" names.
    { "path": "Achievement/Version3/renew_Character_AchievementList.php",
      "do": [ { "each": "$data.achievements", "do": [ { "set": { "var.a": "$it" } },
                { "unless": "$has:char.achievements[AchievementID=var.a.AchievementID]", "push": "char.achievements", "item": "$var.a" },
                { "update": "char.achievements", "match": { "AchievementID": "$var.a.AchievementID" },
                  "with": { "Achievement_COUNTING_CURRENT": "$char.{var.a.counter}|0" } } ] } ],
      "json": { "CharacterAchievementList": { "retCode": 1, "AchievementList": { "$each": "$char.achievements", "where": { "cat": "$req.cat" } } } } },
    // AchievementsManager/AchievementsScreen/AchievementsData/ServerFunction.AchievementAndArena.cs (legacy): "0" is no achievements.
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
    // ItemDetailWindowScreen.ClaimAndEquip.cs renew_ClaimMaterial: the fragment box (material matinventid) is used up, one of its stack, and gives what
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
    // ServerFunction.AchievementAndArena.cs ArenaPlayerInfo / ArenaPlayerClear / ArenaRanking / ArenaMyRanking / ArenaRandomAI
    { "path": "Arena/renew_ArenaPlayerInfo.php",
      "json": { "arena_playerInfo": { "retCode": 1, "Glory": "$char.arena.glory|0",
        "PersonBattle_Score": "$char.arena.score1|0", "PersonBattle_Victory": "$char.arena.win1|0", "PersonBattle_Defeat": "$char.arena.lose1|0",
        "CompanionBattle_Score": "$char.arena.score2|0", "CompanionBattle_Victory": "$char.arena.win2|0", "CompanionBattle_Defeat": "$char.arena.lose2|0",
        "OtherBattle_Score": "$char.arena.score3|0", "OtherBattle_Victory": "$char.arena.win3|0", "OtherBattle_Defeat": "$char.arena.lose3|0" } } },
    // ArenaHandler.ArenaClear: the match's result (judg 1 won, 0 lost) counted in the arena of its type (0 1 vs 1, 1 companions, 2 the
    // other), a win worth 10 points; every match ends with medals (Glory: a win 10, a loss 1), which the result screen waits to see change
    // (ArenaClearScreen.WaitForUpdateArenaInfo).
    { "path": "Arena/renew_ArenaPlayerClear.php", "vars": { "t": "$sum:req.type,1" },
      "do": [ { "when": "$eq:req.judg,1", "add": { "char.arena.score{var.t}": 10, "char.arena.win{var.t}": 1, "char.arena.glory": 10 } },
              { "unless": "$eq:req.judg,1", "add": { "char.arena.lose{var.t}": 1, "char.arena.glory": 1 } } ],
      "json": { "arenaClear": { "retCode": 1 } } },
    // The ranking numbers its list from 1 by score (the place ArenaLobbyScreen.RankingView shows; rank 0 is read as no entries); the
    // character's own place is one more than the characters that score more.
    { "path": "Arena/renew_ArenaRanking.php",
      "json": { "arena_ranking": { "retCode": 1, "rankingList": { "$each": "$store.accounts.*.chars.*", "unless": { "name": "" }, "sort": "-arena.score1",
        "item": { "Arena_Rank": "$var.index", "Player_CharID": "$it.id", "Player_CharGen": "$it.slot", "Player_Name": "$it.name", "Score": "$it.arena.score1|0" } } } } },
    { "path": "Arena/renew_ArenaMyRanking.php",
      "vars": { "above": { "$each": "$store.accounts.*.chars.*", "unless": { "name": "" }, "when": "$lt:char.arena.score1|0,it.arena.score1|0", "count": true } },
      "json": { "myRank": { "retCode": 1, "MyRankingList": [ { "Arena_Rank": "$sum:var.above,1", "Player_CharID": "$char.id", "Player_CharGen": "$char.slot",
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
    // PVP_Generator.UpdatePlayerReputationPoints: the fight's result (WIN/LOSE) counted by its mode (SOLO, TEAMBATTLE, PETBATTLE), the
    // reputation it gives or takes (pvpReputation, not below 0) and the class the reputation reaches (pvpClasses), a win worth 10 PvP
    // points: "reputation,class,reputation given or taken" (PVPEndScreen shows the last as "+ n" or "- n").
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Reputation/SavePlayer_Reputation_and_Class.php",
      "vars": { "points": "$data.pvpReputation.{req.result}", "before": "$char.reputation|0" },
      "do": [ { "when": "$eq:req.result,WIN", "add": { "char.reputation": "$var.points" } },
              { "when": "$eq:req.result,LOSE", "sub": { "char.reputation": "$var.points" } },
              { "when": "$lt:char.reputation,0", "set": { "char.reputation": 0 } },
              { "when": "$eq:req.result,WIN", "set": { "var.change": "$sum:char.reputation,{mul:var.before,-1}" } },
              { "when": "$eq:req.result,LOSE", "set": { "var.change": "$sum:var.before,{mul:char.reputation,-1}" } },
              { "each": "$data.pvpClasses", "do": [ { "unless": "$lt:char.reputation,it.reputation", "set": { "char.classRank": "$it.class" } } ] },
              { "add": { "char.pvp.{req.mode}.{req.result}": 1 } },
              { "when": "$eq:req.result,WIN", "add": { "char.pvpPoints": 10 } } ],
      "text": "{char.reputation},{char.classRank},{var.change}" },
    // ArenaScreen.LoadRank_WithinClass: the character's place among the characters of its class (req.class), by reputation.
    { "path": "LeaderBoard/PlayerRank_ClassGroup.php",
      "text": "{sum:count:store.accounts.*.chars[classRank=req.class&reputation>char.reputation],1}" },
    // SettingsScreen.GetReward: "0" is no points.
    { "path": "Leaderboard/Version2/Character_PointsAndReward.php", "text": "0" },

    // ---------------- inventory, blacksmith, crafting ----------------
    // BlacksmithUpgradeEquipmentScreen.Confirm_Upgrade_Equipment: "0err" reloads the tabs.
    { "path": "Generate_Items/Blacksmith/Generate_Equipment/Confirm_Upgrading_Equipment.php", "text": "0err" },
    // ServerFunction.RenewBlackSmithUpgrade.cs ProcessStrengthen (BlacksmithUpgradeEquipmentScreen.ProcessUpgrade): the main item of inventoryType
    // (1 weapon, 2 armour) and up to five materials (0 none), one try each in order: the try costs its level's gold (upgradeTable),
    // less 4 % a level of the character's Enhancement Mastery (production skill 104), rounded as the upgrade panel shows it, and
    // succeeds at the chance upgradeChance gives for the star grades the main item is above the material; a success raises the
    // level and the stats by the row's gains. A try is refused (disp_isOk 0) short of gold and (2) at the maximum level; the
    // materials of the tries made are used up. disp_curGold leads with the gold before the first try, disp_price with the first try's
    // table price, and each try adds the gold left and the table price of the try after it (BlacksmithUpgradeEquipmentScreen takes the
    // skill's share off to show it); -16 when the first try's gold is not held, -18 when the main item is not.
    { "path": "Generate_Items/Blacksmith/Generate_Equipment/Upgrade_Equipment_V2/new_Process_UpgradingEquipment.php",
      "vars": { "list": "$data.marketKinds.{req.inventoryType}.list", "main": "$char.{var.list}[InventoryID=req.main]",
                "mats": { "$each": "$char.{var.list}[InventoryID=req.mat1],char.{var.list}[InventoryID=req.mat2],char.{var.list}[InventoryID=req.mat3],char.{var.list}[InventoryID=req.mat4],char.{var.list}[InventoryID=req.mat5]" },
                "level": "$var.main.Upgrade_Level|0", "star": "$data.starGrades.{var.main.Star_Grade}|0", "gold": "$char.gold|0",
                "mastery": "$char.skillBase.{data.productionSkills.Enhancement_Mastery}.{data.productionSkills.Enhancement_Mastery}_Level|0",
                "cost": "$floor:{sum:data.upgradeTable.{var.level}.gold|0,{mul:data.upgradeTable.{var.level}.gold|0,var.mastery,-0.04},0.5}",
                "atkMin": "$var.main.Attack_Min|0", "atkMax": "$var.main.Attack_Max|0", "def": "$var.main.Defense|0" },
      "cases": [ { "unless": "$has:var.main", "json": { "upgradEquipment": { "retCode": -18 } } },
                 { "when": "$lt:var.gold,var.cost", "json": { "upgradEquipment": { "retCode": -16 } } } ],
      "do": [ { "set": { "var.chance": [], "var.isOk": [], "var.succ": [], "var.curGold": [ "$var.gold" ], "var.price": [ "$data.upgradeTable.{var.level}.gold|0" ], "var.baseMin": [], "var.upMin": [],
                "var.baseMax": [], "var.upMax": [], "var.baseDef": [], "var.upDef": [] } },
              { "each": "$var.mats", "do": [
                { "set": { "var.matId": "$it.InventoryID", "var.matStar": "$mul:data.starGrades.{it.Star_Grade},-1", "var.row": "$data.upgradeTable.{var.level}",
                    "var.ok": 1, "var.win": 0 } },
                { "set": { "var.gap": "$sum:var.star,var.matStar", "var.cost": "$floor:{sum:var.row.gold,{mul:var.row.gold,var.mastery,-0.04},0.5}" } },
                { "when": "$lt:var.gap,0", "set": { "var.gap": 0 } },
                { "set": { "var.odds": "$data.upgradeChance.{var.gap}|0" } },
                { "when": "$lt:var.gold,var.cost", "set": { "var.ok": 0 } },
                { "unless": "$lt:var.level,var.main.Max_Upgrade_Level", "set": { "var.ok": 2 } },
                { "push": "var.baseMin", "item": "$var.atkMin" }, { "push": "var.baseMax", "item": "$var.atkMax" }, { "push": "var.baseDef", "item": "$var.def" },
                { "when": "$eq:var.ok,1", "set": { "var.win": "$lt:{rand:100},var.odds" }, "sub": { "var.gold": "$var.cost" },
                  "remove": "char.{var.list}", "match": { "InventoryID": "$var.matId" } },
                { "when": "$var.win", "add": { "var.level": 1, "var.atkMin": "$var.row.atk", "var.atkMax": "$var.row.atk", "var.def": "$var.row.def" } },
                { "push": "var.chance", "item": "$mul:var.odds,0.01" }, { "push": "var.isOk", "item": "$var.ok" }, { "push": "var.succ", "item": "$eq:var.win,0" },
                { "push": "var.curGold", "item": "$var.gold" }, { "push": "var.price", "item": "$data.upgradeTable.{var.level}.gold|0" },
                { "push": "var.upMin", "item": "$var.atkMin" }, { "push": "var.upMax", "item": "$var.atkMax" }, { "push": "var.upDef", "item": "$var.def" } ] },
              { "set": { "char.gold": "$var.gold" } },
              { "when": "$eq:req.inventoryType,1", "update": "char.{var.list}", "match": { "InventoryID": "$req.main" },
                "with": { "Upgrade_Level": "$var.level", "Attack_Min": "$var.atkMin", "Attack_Max": "$var.atkMax" } },
              { "when": "$eq:req.inventoryType,2", "update": "char.{var.list}", "match": { "InventoryID": "$req.main" },
                "with": { "Upgrade_Level": "$var.level", "Defense": "$var.def" } } ],
      "json": { "upgradEquipment": { "retCode": 1, "disp_chance": "$var.chance", "disp_isOk": "$var.isOk", "SuccOrFail": "$var.succ",
        "disp_curGold": "$var.curGold", "disp_price": "$var.price", "disp_base_atkmin": "$var.baseMin", "disp_up_atkmin": "$var.upMin",
        "disp_base_atkmax": "$var.baseMax", "disp_up_atkmax": "$var.upMax", "disp_base_def": "$var.baseDef", "disp_up_def": "$var.upDef" } } },
    // BlacksmithUpgradeConfirmScreen/BlacksmithUpgradeEquipmentScreen.Upgrade_Equipment_Level: the stats as sent (no upgrade formula).
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Upgrades/Calculate_Upgraded_Equipment.php", "open": true,
      "text": "{req.itemlevel},{req.curdef},{req.reqXP}",
      "cases": [ { "when": "$req.curatkmax", "text": "{req.itemlevel},{req.curatkmin},{req.curatkmax},{req.reqXP}" } ] },
    // UpgradeSlot/InventorySlot.DisplayNextStat: "atkmin,atkmax" or "def" after a success at the item's upgrade level itemlevel (the
    // upgradeTable row the upgrade adds).
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_Upgrades/Calculate_Upgraded_Equipment_Next_Stats.php", "open": true,
      "vars": { "row": "$data.upgradeTable.{req.itemlevel}" },
      "text": "{sum:req.curdef,var.row.def|0}",
      "cases": [ { "when": "$eq:req.EquipType,Weapon", "text": "{sum:req.curatkmin,var.row.atk|0},{sum:req.curatkmax,var.row.atk|0}" } ] },
    // AccessoryUpgrade.UltimateUpgradeAccessory: the legendary accessory targetid (-32 another rank, -25 at level 20) tries its next
    // level with one reinforce charm (the material ReinforceCharmID, -20 when not held) and a shield (ShieldID, 0 none) at
    // accessoryReinforce's ultimate chance; a success adds the level's stat gain, a failure (-33) from level 10 on destroys the
    // accessory (-34) unless a shield was used.
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetAccessoryEventualityReinforce.php",
      "vars": { "target": "$char.accessories[InventoryAccessoryID=req.targetid]", "level": "$var.target.UpgradeLevel|0",
                "shield": "$has:char.materials[Material_EquipmentID=req.ShieldID]", "code": -33 },
      "cases": [ { "unless": "$eq:var.target.Rank,3", "json": { "AccessoryEventualityReinforce": { "retCode": -32 } } },
                 { "unless": "$lt:var.level,20", "json": { "AccessoryEventualityReinforce": { "retCode": -25 } } },
                 { "unless": "$has:char.materials[Material_EquipmentID=req.ReinforceCharmID]", "json": { "AccessoryEventualityReinforce": { "retCode": -20 } } } ],
      "do": [ { "update": "char.materials", "match": { "Material_EquipmentID": "$req.ReinforceCharmID" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "when": "$var.shield", "update": "char.materials", "match": { "Material_EquipmentID": "$req.ShieldID" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "remove": "char.materials", "match": { "Count": 0 } },
              { "when": "$lt:{rand:10000},{mul:data.accessoryReinforce.ultimateChance.{var.level},100}", "set": { "var.code": 1 },
                "update": "char.accessories", "match": { "InventoryAccessoryID": "$req.targetid" },
                "with": { "UpgradeLevel": "$sum:var.level,1", "Default_Amount": "$sum:it.Default_Amount,data.accessoryReinforce.stat.{var.level}" } },
              { "when": "$eq:var.code,-33", "unless": "$sum:var.shield,{lt:var.level,10}", "set": { "var.code": -34 } },
              { "when": "$eq:var.code,-34", "remove": "char.accessories", "match": { "InventoryAccessoryID": "$req.targetid" } } ],
      "json": { "AccessoryEventualityReinforce": { "retCode": "$var.code", "UpgradeLevel": "$char.accessories[InventoryAccessoryID=req.targetid].UpgradeLevel|0", "Gold": "$char.gold" } } },
    // AccessoryUpgrade.UpgradeAccessory: accessory targetid reinforced with the accessories tid1..tid10 (empty none), which are used
    // up: each gives accessoryReinforce's experience for its rank, and every level's experience (by the target's rank) raises the
    // level, up to the rank's maximum, and the main option by the level's stat gain. -10 for a target not held.
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetAccessoryReinforce.php",
      "vars": { "target": "$char.accessories[InventoryAccessoryID=req.targetid]",
                "mats": { "$each": "$char.accessories[InventoryAccessoryID=req.tid1],char.accessories[InventoryAccessoryID=req.tid2],char.accessories[InventoryAccessoryID=req.tid3],char.accessories[InventoryAccessoryID=req.tid4],char.accessories[InventoryAccessoryID=req.tid5],char.accessories[InventoryAccessoryID=req.tid6],char.accessories[InventoryAccessoryID=req.tid7],char.accessories[InventoryAccessoryID=req.tid8],char.accessories[InventoryAccessoryID=req.tid9],char.accessories[InventoryAccessoryID=req.tid10]" },
                "level": "$var.target.UpgradeLevel|0", "exp": "$var.target.Current_EXP|0", "amount": "$var.target.Default_Amount|0",
                "need": "$data.accessoryReinforce.levelExp.{var.target.Rank|0}", "max": "$data.accessoryReinforce.maxLevel.{var.target.Rank|0}" },
      "cases": [ { "unless": "$has:var.target", "json": { "AccessoryReinforce": { "retCode": -10 } } } ],
      "do": [ { "each": "$var.mats", "do": [ { "set": { "var.matId": "$it.InventoryAccessoryID" }, "add": { "var.exp": "$data.accessoryReinforce.exp.{it.Rank|0}" } },
                { "remove": "char.accessories", "match": { "InventoryAccessoryID": "$var.matId" } } ] },
              { "each": "$data.accessoryReinforce.stat", "do": [ { "when": "$lt:var.level,var.max", "unless": "$lt:var.exp,var.need",
                "add": { "var.amount": "$data.accessoryReinforce.stat.{var.level}", "var.exp": "$mul:var.need,-1", "var.level": 1 } } ] },
              { "update": "char.accessories", "match": { "InventoryAccessoryID": "$req.targetid" },
                "with": { "UpgradeLevel": "$var.level", "Current_EXP": "$var.exp", "Default_Amount": "$var.amount" } } ],
      "json": { "AccessoryReinforce": { "retCode": 1, "UpgradeLevel": "$var.level", "Exp": "$var.exp", "Default_Amount": "$var.amount", "Gold": "$char.gold" } } },
    // AccessoryEvolution.renew_Evolution: accessory targetid, at its rank's maximum level (-25 below, -32 at legendary), goes up one
    // rank (Rank, as the client shows it) at level 0 for accessoryEvolutionGold of its rank (-16 short), becoming the accessory of its
    // kind that accessoryCrafts makes at that rank, where there is one.
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetAdvancementAccessory.php",
      "vars": { "target": "$char.accessories[InventoryAccessoryID=req.targetid]", "price": "$data.accessoryEvolutionGold.{var.target.Rank|0}|0",
                "next": "$data.accessoryCrafts.{sum:var.target.Rank,1}.made[Accessory_Type=var.target.Accessory_Type]" },
      "cases": [ { "unless": "$lt:var.target.Rank,3", "json": { "AdvancementAccessory": { "retCode": -32 } } },
                 { "when": "$lt:var.target.UpgradeLevel,data.accessoryReinforce.maxLevel.{var.target.Rank|0}", "json": { "AdvancementAccessory": { "retCode": -25 } } },
                 { "when": "$lt:char.gold,var.price", "json": { "AdvancementAccessory": { "retCode": -16 } } } ],
      "do": [ { "sub": { "char.gold": "$var.price" } },
              { "update": "char.accessories", "match": { "InventoryAccessoryID": "$req.targetid" }, "with": { "Rank": "$sum:it.Rank,1", "UpgradeLevel": 0, "Current_EXP": 0 } },
              { "when": "$has:var.next", "update": "char.accessories", "match": { "InventoryAccessoryID": "$req.targetid" },
                "with": { "AccessoryName": "$var.next.AccessoryName", "Equipment_ID": "$var.next.Equipment_ID", "Accessory_SellPrice": "$var.next.Accessory_SellPrice" } } ],
      "json": { "AdvancementAccessory": { "retCode": 1, "Gold": "$char.gold", "ItemName": "$char.accessories[InventoryAccessoryID=req.targetid].AccessoryName",
        "Accessory_Type": "$req.accessory_type", "ItemID": "$char.accessories[InventoryAccessoryID=req.targetid].Equipment_ID|0",
        "Rank": "$char.accessories[InventoryAccessoryID=req.targetid].Rank|0", "Option_Count": "$char.accessories[InventoryAccessoryID=req.targetid].Option_Count|0",
        "SubOption_Count": "$char.accessories[InventoryAccessoryID=req.targetid].SubOption_Count|0", "MainOption_Type": "$char.accessories[InventoryAccessoryID=req.targetid].Default_Type|0",
        "MainOption_Amount": "$char.accessories[InventoryAccessoryID=req.targetid].Default_Amount|0" } } },
    // AccessoryGivingOptions.renew_Option: one option scroll (the material whose Material_EquipmentID is optionscroll, -35 when not held)
    // gives the unique or legendary (-32 below) accessory targetid as many new sub options as its rank, each a row of accessoryOptions
    // with an amount in its range, for accessoryOptionGold by the tries made before (500000 from the tenth; -16 short).
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetGivingOptionsAccessories.php",
      "vars": { "target": "$char.accessories[InventoryAccessoryID=req.targetid]", "price": "$data.accessoryOptionGold.{var.target.Option_Count|0}|500000" },
      "cases": [ { "unless": "$lt:1,var.target.Rank", "json": { "GivingOptionsAccessories": { "retCode": -32 } } },
                 { "unless": "$has:char.materials[Material_EquipmentID=req.optionscroll]", "json": { "GivingOptionsAccessories": { "retCode": -35 } } },
                 { "when": "$lt:char.gold,var.price", "json": { "GivingOptionsAccessories": { "retCode": -16 } } } ],
      "do": [ { "sub": { "char.gold": "$var.price" } },
              { "update": "char.materials", "match": { "Material_EquipmentID": "$req.optionscroll" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "remove": "char.materials", "match": { "Count": 0 } },
              { "set": { "var.o1": "$data.accessoryOptions.{rand:6}", "var.o2": "$data.accessoryOptions.{rand:6}", "var.o3": "$data.accessoryOptions.{rand:6}" } },
              { "update": "char.accessories", "match": { "InventoryAccessoryID": "$req.targetid" }, "with": { "Option_Count": "$sum:it.Option_Count,1",
                  "SubOption_Count": "$it.Rank", "Option1_Type": "$var.o1.type", "Option1_Amount": "$sum:var.o1.min,{rand:{var.o1.span}}",
                  "Option2_Type": "$var.o2.type", "Option2_Amount": "$sum:var.o2.min,{rand:{var.o2.span}}",
                  "Option3_Type": "$var.o3.type", "Option3_Amount": "$sum:var.o3.min,{rand:{var.o3.span}}" } },
              { "set": { "var.done": "$char.accessories[InventoryAccessoryID=req.targetid]" } } ],
      "json": { "GivingOptionsAccessories": { "retCode": 1, "Option_Count": "$var.done.Option_Count", "Gold": "$char.gold",
        "Option1_Type": "$var.done.Option1_Type", "Option2_Type": "$var.done.Option2_Type", "Option3_Type": "$var.done.Option3_Type",
        "Option1_Amount": "$var.done.Option1_Amount", "Option2_Amount": "$var.done.Option2_Amount", "Option3_Amount": "$var.done.Option3_Amount" } } },
    // AccessoryFabrication.renew_MakingAccessory: count crafts of the rank's row of accessoryCrafts: its gold and materials (need, of
    // materialID_1..4, as the crafting panel's data file lists them) a craft, each craft making one of the row's accessories at
    // random. -16 short of gold, -22 of a material; the answer is what was made and what is left.
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetMakingAccessories.php",
      "vars": { "row": "$data.accessoryCrafts.{req.rank}", "gold": "$mul:var.row.gold,req.count",
        "use1": "$mul:var.row.need.0,req.count,-1", "use2": "$mul:var.row.need.1,req.count,-1", "use3": "$mul:var.row.need.2,req.count,-1",
        "use4": "$mul:var.row.need.3,req.count,-1", "left1": "$sum:char.materials[Material_EquipmentID=req.materialID_1].Count,var.use1",
        "left2": "$sum:char.materials[Material_EquipmentID=req.materialID_2].Count,var.use2",
        "left3": "$sum:char.materials[Material_EquipmentID=req.materialID_3].Count,var.use3",
        "left4": "$sum:char.materials[Material_EquipmentID=req.materialID_4].Count,var.use4" },
      "cases": [ { "unless": "$has:var.row", "json": { "MakingAccessory": { "retCode": -20, "Gold": "$char.gold" } } },
                 { "when": "$lt:char.gold,var.gold", "json": { "MakingAccessory": { "retCode": -16, "Gold": "$char.gold" } } },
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
              { "set": { "var.made": [] } },
              { "each": "$data.accessoryReinforce.stat", "do": [ { "when": "$lt:{count:var.made},req.count",
                  "set": { "var.pick": "$var.row.made.{rand:{count:var.row.made}}", "var.pick.InventoryAccessoryID": "$serial" } },
                { "when": "$lt:{count:var.made},req.count", "push": "var.made", "item": "$var.pick" } ] },
              { "push": "char.accessories", "item": "$var.made", "all": true } ],
      "json": { "MakingAccessory": { "retCode": 1, "ItemCount": "$count:var.made", "ItemName": "$var.made.*.AccessoryName", "ItemRank": "$var.made.*.Rank",
        "Material1_Count": "$char.materials[Material_EquipmentID=req.materialID_1].Count|0", "Material2_Count": "$char.materials[Material_EquipmentID=req.materialID_2].Count|0",
        "Material3_Count": "$char.materials[Material_EquipmentID=req.materialID_3].Count|0", "Material4_Count": "$char.materials[Material_EquipmentID=req.materialID_4].Count|0",
        "Gold": "$char.gold" } } },
    // MaterialProcessing.renew_MakingMaterial: count times materialProcessing's amount of the ore materialid makes one of its processed
    // material; the answer carries the materials (-36 short, nothing made).
    { "path": "Generate_Items/Blacksmith/MakingAccessories/renew_GetMakingMaterial.php",
      "vars": { "row": "$data.materialProcessing.{req.materialid}", "use": "$mul:var.row.need,req.count",
                "left": "$sum:char.materials[Material_EquipmentID=req.materialid].Count,{mul:var.use,-1}" },
      "cases": [ { "unless": "$has:var.row", "json": { "MakingMaterial": { "retCode": -36 } } },
                 { "when": "$lt:var.left,0", "json": { "MakingMaterial": { "retCode": -36 } } } ],
      "do": [ { "update": "char.materials", "match": { "Material_EquipmentID": "$req.materialid" }, "with": { "Count": "$var.left" } },
              { "remove": "char.materials", "match": { "Count": 0 } },
              { "when": "$has:char.materials[Material_EquipmentID=var.row.made]", "update": "char.materials",
                "match": { "Material_EquipmentID": "$var.row.made" }, "with": { "Count": "$sum:it.Count,req.count" } },
              { "unless": "$has:char.materials[Material_EquipmentID=var.row.made]", "set": { "var.made": "$data.materialRows.{var.row.made}",
                  "var.made.Count": "$req.count", "var.made.Inventory_ID": "$serial" } },
              { "when": "$has:var.made", "push": "char.materials", "item": "$var.made" } ],
      "json": { "MakingMaterial": { "retCode": 1, "Material_Inventory": { "retCode": 1, "MaterialInventoryData": { "$each": "$char.materials" } } } } },
    // ServerFunction.RenewBlackSmithLimitBreakAndFusion.cs GenerateEndProductV2: what fusing item invenID of invenType (1 weapon, 2 armour) with a rank up token (star 1)
    // and a level up token (level 1) makes, by fusionTable's row of its star grade: the next grade (starTable) and 10 more required
    // levels, each token adding the row's gains to the stats (attack min and max, or defence). -18 for an item not held.
    { "path": "Generate_Items/Blacksmith/StarGradeUpgrading/Fusion/renew_Stat_Preivew.php",
      "vars": { "item": "$char.{data.marketKinds.{req.invenType}.list}[InventoryID=req.invenID]", "row": "$data.fusionTable.{var.item.Star_Grade}",
                "steps": "$sum:req.star,req.level" },
      "cases": [ { "unless": "$has:var.item", "json": { "stat_preview": { "retCode": -18 } } } ],
      "do": [ { "set": { "var.grade": "$var.item.Star_Grade", "var.gain": "$mul:var.steps,var.row.atk", "var.defGain": "$mul:var.steps,var.row.def",
                "var.reqLevel": "$sum:var.item.Required_Level,{mul:req.level,10}" } },
              { "when": "$eq:req.star,1", "set": { "var.grade": "$data.starTable.{var.item.Star_Grade}.next" } },
              { "set": { "var.stat1": "$sum:var.item.Attack_Min,var.gain", "var.stat2": "$sum:var.item.Attack_Max,var.gain" } },
              { "when": "$eq:req.invenType,2", "set": { "var.stat1": "$sum:var.item.Defense,var.defGain", "var.stat2": 0 } } ],
      "json": { "stat_preview": { "retCode": 1, "ID": "$req.invenID", "Equipment": "$var.item.Equipment_Name", "ReqLevel": "$var.reqLevel",
        "Star": "$data.starGrades.{var.grade}|0", "Stat1": "$var.stat1", "Stat2": "$var.stat2" } } },
    // renewBlackSmith.AdvanceEquipemnt / LimitBreakEquipmeint: item main_inventoryID of inventType (1 weapon, 2 armour), at its maximum
    // upgrade level, goes to the next star grade of starTable for the row's gold (by inventType; a weapon's less 4 % a level of the
    // character's Enhancement Mastery, production skill 104, as the advance panel shows it, an armour's flat), using up the recipe
    // (recipe_inventoryID: another item of the same kind, of the same grade or higher). Advancing (one to three stars) always takes; a
    // limit break (four and five stars) takes at the row's chance, else fails (-108): the item stays, the gold is spent and the recipe
    // too, unless a shield (isShield 1: a material named Shield, one used) keeps it. -102 short of a requirement, -16 of gold.
    { "path": "Generate_Items/Blacksmith/StarGradeUpgrading/renew_Advancing_Equipment.php",
      "vars": { "list": "$data.marketKinds.{req.inventType}.list", "main": "$char.{var.list}[InventoryID=req.main_inventoryID]",
                "recipe": "$char.{var.list}[InventoryID=req.recipe_inventoryID]", "row": "$data.starTable.{var.main.Star_Grade}",
                "gold": "$data.starTable.{var.main.Star_Grade}.gold.{req.inventType}|0",
                "mastery": "$char.skillBase.{data.productionSkills.Enhancement_Mastery}.{data.productionSkills.Enhancement_Mastery}_Level|0",
                "price": "$floor:{sum:var.gold,{mul:var.gold,var.mastery,{eq:req.inventType,1},-0.04},0.5}",
                "refused": "$sum:{lt:var.main.Upgrade_Level,var.main.Max_Upgrade_Level},{lt:data.starGrades.{var.recipe.Star_Grade},data.starGrades.{var.main.Star_Grade}},{eq:req.recipe_inventoryID,req.main_inventoryID},{eq:{has:var.row.next},0}" },
      "cases": [ { "when": "$var.refused", "json": { "advancingEquipment": { "retCode": -102 } } },
                 { "when": "$lt:char.gold,var.price", "json": { "advancingEquipment": { "retCode": -16 } } } ],
      "do": [ { "sub": { "char.gold": "$var.price" } }, { "remove": "char.{var.list}", "match": { "InventoryID": "$req.recipe_inventoryID" } },
              { "update": "char.{var.list}", "match": { "InventoryID": "$req.main_inventoryID" }, "with": { "Star_Grade": "$var.row.next" } } ],
      "json": { "advancingEquipment": { "retCode": 1, "Gold": "$char.gold" } } },
    { "path": "Generate_Items/Blacksmith/StarGradeUpgrading/renew_LimitBreaking_Equipment.php",
      "vars": { "list": "$data.marketKinds.{req.inventType}.list", "main": "$char.{var.list}[InventoryID=req.main_inventoryID]",
                "recipe": "$char.{var.list}[InventoryID=req.recipe_inventoryID]", "row": "$data.starTable.{var.main.Star_Grade}",
                "gold": "$data.starTable.{var.main.Star_Grade}.gold.{req.inventType}|0",
                "mastery": "$char.skillBase.{data.productionSkills.Enhancement_Mastery}.{data.productionSkills.Enhancement_Mastery}_Level|0",
                "price": "$floor:{sum:var.gold,{mul:var.gold,var.mastery,{eq:req.inventType,1},-0.04},0.5}",
                "refused": "$sum:{lt:var.main.Upgrade_Level,var.main.Max_Upgrade_Level},{lt:data.starGrades.{var.recipe.Star_Grade},data.starGrades.{var.main.Star_Grade}},{eq:req.recipe_inventoryID,req.main_inventoryID},{eq:{has:var.row.next},0}" },
      "cases": [ { "when": "$var.refused", "json": { "limitBreakingEquipment": { "retCode": -102 } } },
                 { "when": "$eq:req.isShield,1", "unless": "$has:char.materials[Material=Shield]", "json": { "limitBreakingEquipment": { "retCode": -102 } } },
                 { "when": "$lt:char.gold,var.price", "json": { "limitBreakingEquipment": { "retCode": -16 } } } ],
      "do": [ { "set": { "var.win": "$lt:{rand:100},var.row.chance", "var.code": -108 } }, { "sub": { "char.gold": "$var.price" } },
              { "when": "$eq:req.isShield,1", "update": "char.materials", "match": { "Material": "Shield" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "remove": "char.materials", "match": { "Count": 0 } },
              { "when": "$var.win", "set": { "var.code": 1 }, "update": "char.{var.list}", "match": { "InventoryID": "$req.main_inventoryID" },
                "with": { "Star_Grade": "$var.row.next" } },
              { "unless": "$sum:var.win,{eq:req.isShield,1}", "remove": "char.{var.list}", "match": { "InventoryID": "$req.recipe_inventoryID" } },
              { "when": "$var.win", "remove": "char.{var.list}", "match": { "InventoryID": "$req.recipe_inventoryID" } } ],
      "json": { "limitBreakingEquipment": { "retCode": "$var.code", "Gold": "$char.gold" } } },
    // renewBlackSmith.StartFusionAction: the fusion the preview shows (above), for fusionTable's gold; the tokens the flags name
    // (materials rankToken, levelToken) and the shield (shield, 0 none) are used up, one each. -18 for an item not held, -22 for a
    // token not held or none named, -16 short of gold.
    { "path": "Generate_Items/Blacksmith/StarGradeUpgrading/Fusion/renew_Fusion_Equipment.php",
      "vars": { "list": "$data.marketKinds.{req.invenType}.list", "item": "$char.{var.list}[InventoryID=req.invenID]", "row": "$data.fusionTable.{var.item.Star_Grade}",
                "steps": "$sum:req.star,req.level", "rank": "$char.materials[Inventory_ID=req.rankToken]", "level": "$char.materials[Inventory_ID=req.levelToken]" },
      "cases": [ { "unless": "$has:var.item", "json": { "fusionEquipment": { "retCode": -18 } } },
                 { "unless": "$var.steps", "json": { "fusionEquipment": { "retCode": -22 } } },
                 { "when": "$eq:req.star,1", "unless": "$has:var.rank", "json": { "fusionEquipment": { "retCode": -22 } } },
                 { "when": "$eq:req.level,1", "unless": "$has:var.level", "json": { "fusionEquipment": { "retCode": -22 } } },
                 { "when": "$lt:char.gold,var.row.gold", "json": { "fusionEquipment": { "retCode": -16 } } } ],
      "do": [ { "set": { "var.grade": "$var.item.Star_Grade", "var.gain": "$mul:var.steps,var.row.atk", "var.defGain": "$mul:var.steps,var.row.def",
                "var.reqLevel": "$sum:var.item.Required_Level,{mul:req.level,10}" } },
              { "when": "$eq:req.star,1", "set": { "var.grade": "$data.starTable.{var.item.Star_Grade}.next" } },
              { "sub": { "char.gold": "$var.row.gold" } },
              { "update": "char.{var.list}", "match": { "InventoryID": "$req.invenID" }, "with": { "Star_Grade": "$var.grade", "Required_Level": "$var.reqLevel" } },
              { "when": "$eq:req.invenType,1", "update": "char.{var.list}", "match": { "InventoryID": "$req.invenID" },
                "with": { "Attack_Min": "$sum:it.Attack_Min,var.gain", "Attack_Max": "$sum:it.Attack_Max,var.gain" } },
              { "when": "$eq:req.invenType,2", "update": "char.{var.list}", "match": { "InventoryID": "$req.invenID" }, "with": { "Defense": "$sum:it.Defense,var.defGain" } },
              { "when": "$eq:req.star,1", "update": "char.materials", "match": { "Inventory_ID": "$req.rankToken" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "when": "$eq:req.level,1", "update": "char.materials", "match": { "Inventory_ID": "$req.levelToken" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "update": "char.materials", "match": { "Inventory_ID": "$req.shield" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "remove": "char.materials", "match": { "Count": 0 } } ],
      "json": { "fusionEquipment": { "retCode": 1, "Gold": "$char.gold" } } },
    // InventoryDataHandler.LoadGemstoneData: the gem tables the gem screens list, as the parallel columns the handler keeps: the
    // gems (gemstones), the sands that make them (gemSands), the fragments a gem takes by equipment level (gemFragments) and what
    // opening a socket takes by star grade and socket (gemSockets).
    { "path": "Material/renew_Gemstone_Data.php",
      "json": { "GemstoneData": { "retCode": 1, "Gemstone": "$data.gemstones.*.Gemstone", "Gemstone_ID": "$data.gemstones.*.ID",
        "Gemstone_Type": "$data.gemstones.*.Type", "Stat_Value": "$data.gemstones.*.Stat", "Upgrade_Increment": "$data.gemstones.*.Increment",
        "Description": "$data.gemstones.*.Desc", "Fragment": "$data.gemstones.*.Fragment", "Fragment_ID": "$data.gemstones.*.FragmentID",
        "Fragment_Navigation": "$data.gemstones.*.Navigation", "Fragment_StageDrop": "$data.gemstones.*.StageDrop",
        "Sand": "$data.gemSands.*.Material", "Sand_ID": "$data.gemSands.*.Material_EquipmentID", "Sand_Description": "$data.gemSands.*.Desc",
        "Sand_Navigation": "$data.gemSands.*.Navigation", "Sand_StageDrop": "$data.gemSands.*.StageDrop",
        "Required_Level": "$data.gemFragments.*.level", "Fragment_Required": "$data.gemFragments.*.fragments",
        "Unlock_StarGrade": "$data.gemSockets.*.star", "Unlock_Slot": "$data.gemSockets.*.slot", "Unlock_Gold": "$data.gemSockets.*.gold",
        "Unlock_Moonstone": "$data.gemSockets.*.moon", "Unlock_Sunstone": "$data.gemSockets.*.sun" } } },
    // renewGemston.cs Insert_Gemstone (DynamicYesNoConfirmationScreen): the gem matid (gemstones' ID) made from gemFragments' first
    // row of its fragments (the material frageqid; -49 short) goes into socket gemslot of the weapon (inventorytype 1) or armour (2)
    // itemid. The answer carries the inventory (GemStoneDataSetting).
    { "path": "Material/renew_Insert_Gemstone.php",
      "vars": { "gem": "$data.gemstones[ID=req.matid]", "need": "$data.gemFragments.0.fragments",
                "left": "$sum:char.materials[Material_EquipmentID=req.frageqid].Count,{mul:var.need,-1}" },
      "cases": [ { "unless": "$has:var.gem", "json": { "InsertGemstone": { "retCode": -49 } } },
                 { "unless": "$eq:req.frageqid,var.gem.FragmentID", "json": { "InsertGemstone": { "retCode": -49 } } },
                 { "when": "$lt:var.left,0", "json": { "InsertGemstone": { "retCode": -49 } } } ],
      "do": [ { "update": "char.materials", "match": { "Material_EquipmentID": "$req.frageqid" }, "with": { "Count": "$var.left" } },
              { "remove": "char.materials", "match": { "Count": 0 } },
              { "set": { "var.id": "$serial" } },
              { "push": "char.{data.marketKinds.{req.inventorytype}.gems}", "key": "InventoryID,OnEquipment_Slot", "item": { "InventoryID": "$req.itemid",
                  "OnEquipment_Slot": "$req.gemslot", "Gemstone_InventoryID": "$var.id", "Gemstone_Name": "$var.gem.Gemstone", "Bonus_Name": "$var.gem.Type",
                  "Bonus_Stat_Value": "$var.gem.Stat", "Upgrade_Value": 0, "material": { "Material": "$var.gem.Gemstone", "Material_EquipmentID": "$var.gem.ID",
                    "Inventory_ID": "$var.id", "Count": 1, "Material_TypeID": 3, "Desc": "$var.gem.Desc", "EquipmentSlot": 0, "Bonus_ID": "$var.gem.Type",
                    "Bonus_Rate": "$var.gem.Stat", "Sell_Price": 10 } } } ],
      "json": { "InsertGemstone": { "retCode": 1, "$include": "inventory" } } },
    // The gem (gem_inventoryID) comes out of the weapon (inventType 1) or armour (2) and back to the materials, for gemRemoveCost
    // diamonds times one more than its socket (-17 short).
    { "path": "Material/renew_Remove_Gemstone.php",
      "vars": { "gem": "$char.{data.marketKinds.{req.inventType}.gems}[Gemstone_InventoryID=req.gem_inventoryID]",
                "cost": "$mul:data.gemRemoveCost,{sum:var.gem.OnEquipment_Slot,1}" },
      "cases": [ { "when": "$lt:char.gem,var.cost", "json": { "RemoveGemstone": { "retCode": -17 } } } ],
      "do": [ { "when": "$has:var.gem", "sub": { "char.gem": "$var.cost" } },
              { "when": "$has:char.materials[Material_EquipmentID=var.gem.material.Material_EquipmentID]", "update": "char.materials",
                "match": { "Material_EquipmentID": "$var.gem.material.Material_EquipmentID" }, "with": { "Count": "$sum:it.Count,1" } },
              { "when": "$has:var.gem.material", "unless": "$has:char.materials[Material_EquipmentID=var.gem.material.Material_EquipmentID]", "push": "char.materials",
                "item": "$var.gem.material" },
              { "remove": "char.{data.marketKinds.{req.inventType}.gems}", "match": { "Gemstone_InventoryID": "$req.gem_inventoryID" } } ],
      "json": { "RemoveGemstone": { "retCode": 1, "Gem": "$char.gem" } } },
    // Socket "slot" of the item opens for what gemSockets' row of its star grade and socket takes: gold (-16 short) and moon and
    // sun stones (-47 short).
    { "path": "Material/renew_Unlock_Equipment_GemstoneSlot.php",
      "vars": { "item": "$char.{data.marketKinds.{req.inventorytype}.list}[InventoryID=req.itemid]",
                "row": "$data.gemSockets[star={data.starGrades.{var.item.Star_Grade}}&slot=req.slot]",
                "moon": "$sum:char.materials[Material=Moon Stone].Count,{mul:var.row.moon,-1}", "sun": "$sum:char.materials[Material=Sun Stone].Count,{mul:var.row.sun,-1}" },
      "cases": [ { "unless": "$has:var.row", "json": { "UnlockGemstoneSlot": { "retCode": -47 } } },
                 { "when": "$lt:var.moon,0", "json": { "UnlockGemstoneSlot": { "retCode": -47 } } }, { "when": "$lt:var.sun,0", "json": { "UnlockGemstoneSlot": { "retCode": -47 } } },
                 { "when": "$lt:char.gold,var.row.gold", "json": { "UnlockGemstoneSlot": { "retCode": -16 } } } ],
      "do": [ { "sub": { "char.gold": "$var.row.gold" } },
              { "update": "char.materials", "match": { "Material": "Moon Stone" }, "with": { "Count": "$var.moon" } },
              { "update": "char.materials", "match": { "Material": "Sun Stone" }, "with": { "Count": "$var.sun" } },
              { "remove": "char.materials", "match": { "Count": 0 } },
              { "update": "char.{data.marketKinds.{req.inventorytype}.list}", "match": { "InventoryID": "$req.itemid" }, "with": { "Current_Gemstone_Slot": "$req.slot" } } ],
      "json": { "UnlockGemstoneSlot": { "retCode": 1, "$include": "inventory" } } },
    // The socket gem matid (Gemstone_InventoryID) of the item goes up a level, its bonus by its gem's increment, for its fragments
    // (gemFragments' first row and 4 a level it has; -49 short).
    { "path": "Material/renew_Upgrade_Gemstone.php",
      "vars": { "socket": "$char.{data.marketKinds.{req.inventorytype}.gems}[Gemstone_InventoryID=req.matid]", "gem": "$data.gemstones[Gemstone=var.socket.Gemstone_Name]",
                "left": "$sum:char.materials[Material_EquipmentID=var.gem.FragmentID].Count,{mul:data.gemFragments.0.fragments,-1},{mul:var.socket.Upgrade_Value,-4}" },
      "cases": [ { "unless": "$has:var.gem", "json": { "UpgradeGemstone": { "retCode": -49 } } }, { "when": "$lt:var.left,0", "json": { "UpgradeGemstone": { "retCode": -49 } } } ],
      "do": [ { "update": "char.materials", "match": { "Material_EquipmentID": "$var.gem.FragmentID" }, "with": { "Count": "$var.left" } },
              { "remove": "char.materials", "match": { "Count": 0 } },
              { "update": "char.{data.marketKinds.{req.inventorytype}.gems}", "match": { "Gemstone_InventoryID": "$req.matid" },
                "with": { "Upgrade_Value": "$sum:it.Upgrade_Value,1", "Bonus_Stat_Value": "$sum:it.Bonus_Stat_Value,var.gem.Increment" } } ],
      "json": { "UpgradeGemstone": { "retCode": 1, "$include": "inventory" } } },
    // renewGemston.cs Create_Gemstone: a gem of the fragments fragID (gemFragments' first row of them) and the sand sandID (its row's
    // count; -67 short of either), into the materials.
    { "path": "Material/renew_Create_Gemstone.php",
      "vars": { "gem": "$data.gemstones[FragmentID=req.fragID]",
                "left": "$sum:char.materials[Material_EquipmentID=req.fragID].Count,{mul:data.gemFragments.0.fragments,-1}",
                "sand": "$sum:char.materials[Material_EquipmentID=req.sandID].Count,{mul:data.gemSands[Material_EquipmentID=req.sandID].need,-1}" },
      "cases": [ { "unless": "$has:var.gem", "json": { "CreateGemstone": { "retCode": -67 } } }, { "when": "$lt:var.left,0", "json": { "CreateGemstone": { "retCode": -67 } } },
                 { "unless": "$has:data.gemSands[Material_EquipmentID=req.sandID]", "json": { "CreateGemstone": { "retCode": -67 } } },
                 { "when": "$lt:var.sand,0", "json": { "CreateGemstone": { "retCode": -67 } } } ],
      "do": [ { "update": "char.materials", "match": { "Material_EquipmentID": "$req.fragID" }, "with": { "Count": "$var.left" } },
              { "update": "char.materials", "match": { "Material_EquipmentID": "$req.sandID" }, "with": { "Count": "$var.sand" } },
              { "remove": "char.materials", "match": { "Count": 0 } },
              { "set": { "var.held": "$has:char.materials[Material_EquipmentID=var.gem.ID]" } },
              { "when": "$var.held", "update": "char.materials", "match": { "Material_EquipmentID": "$var.gem.ID" }, "with": { "Count": "$sum:it.Count,1" } },
              { "unless": "$var.held", "push": "char.materials", "item": { "Material": "$var.gem.Gemstone", "Material_EquipmentID": "$var.gem.ID", "Inventory_ID": "$serial",
                  "Count": 1, "Material_TypeID": 3, "Desc": "$var.gem.Desc", "EquipmentSlot": 0, "Bonus_ID": "$var.gem.Type", "Bonus_Rate": "$var.gem.Stat", "Sell_Price": 10 } } ],
      "json": { "CreateGemstone": { "retCode": 1 } } },
    // ItemDetailWindowScreen.ClaimAndEquip.cs OpenClaimItemBox: the box (material materialId) is used up, one of its stack, and what data.itemBoxes lists
    // for it goes to the bag (-10 when the box is not held or holds nothing); the item and accessory inventories (types 4, 6) and the
    // materials as left.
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
                  { "unless": "$has:char.materials[Material_EquipmentID=var.give.Material_EquipmentID]", "push": "char.materials", "item": "$var.give" } ] },
              { "each": "$var.gives.Accessories", "do": [ { "set": { "var.give": "$it" } }, { "set": { "var.give.InventoryAccessoryID": "$serial" } },
                  { "push": "char.accessories", "item": "$var.give" } ] } ],
      "json": { "openItemBox": { "retCode": 1, "InventoryType": [ 4, 6 ], "ItemData": { "$include": "inventory" },
        "Material_Inventory": { "retCode": 1, "MaterialInventoryData": { "$each": "$char.materials" } } } } },
    // ServerFunction.BlackSmithPotionsAndUpgrade.cs GetMaterialCount / ManuFacturingPotion: the held counts of what PotionManufactureScreen lists (Borage and
    // Thyme, the large HP and MP potions). A brew takes potionRecipe's materials and potions (-52 short) and, when it takes (one of
    // potionRecipe's results at random, 0 a failure: -53), its gold (-16 short) and gives the potion (Potion: its item id).
    { "path": "PotionManufacturing/renew_PotionManufacture_GetMatCount.php",
      "json": { "PotionGetMatCount": { "retCode": 1, "Count_Mat1": "$char.materials[Material=Borage].Count|0", "Count_Mat2": "$char.materials[Material=Thyme].Count|0",
        "Count_Item1": "$char.items[Item=Large HP Potion].Count|0", "Count_Item2": "$char.items[Item=Large MP Potion].Count|0" } } },
    { "path": "PotionManufacturing/renew_PotionManufacture_Manufacturing.php",
      "vars": { "mat1": "$char.materials[Material=Borage].Count|0", "mat2": "$char.materials[Material=Thyme].Count|0",
                "item1": "$char.items[Item=Large HP Potion].Count|0", "item2": "$char.items[Item=Large MP Potion].Count|0",
                "potion": "$data.potionRecipe.results.{rand:{count:data.potionRecipe.results}}", "code": -53 },
      "cases": [ { "when": "$lt:var.mat1,data.potionRecipe.Borage", "json": { "MakePotion": { "retCode": -52 } } },
                 { "when": "$lt:var.mat2,data.potionRecipe.Thyme", "json": { "MakePotion": { "retCode": -52 } } },
                 { "when": "$lt:var.item1,1", "json": { "MakePotion": { "retCode": -52 } } }, { "when": "$lt:var.item2,1", "json": { "MakePotion": { "retCode": -52 } } },
                 { "when": "$lt:char.gold,data.potionRecipe.gold", "json": { "MakePotion": { "retCode": -16 } } } ],
      "do": [ { "update": "char.materials", "match": { "Material": "Borage" }, "with": { "Count": "$sum:it.Count,{mul:data.potionRecipe.Borage,-1}" } },
              { "update": "char.materials", "match": { "Material": "Thyme" }, "with": { "Count": "$sum:it.Count,{mul:data.potionRecipe.Thyme,-1}" } },
              { "remove": "char.materials", "match": { "Count": 0 } },
              { "update": "char.items", "match": { "Item": "Large HP Potion" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "update": "char.items", "match": { "Item": "Large MP Potion" }, "with": { "Count": "$sum:it.Count,-1" } },
              { "remove": "char.items", "match": { "Count": 0 } },
              { "when": "$var.potion.Item_ID", "set": { "var.code": 1 }, "sub": { "char.gold": "$data.potionRecipe.gold" } },
              { "when": "$has:char.items[Item_ID=var.potion.Item_ID]", "update": "char.items", "match": { "Item_ID": "$var.potion.Item_ID" }, "with": { "Count": "$sum:it.Count,1" } },
              { "when": "$var.potion.Item_ID", "unless": "$has:char.items[Item_ID=var.potion.Item_ID]", "push": "char.items", "item": "$var.potion" } ],
      "json": { "MakePotion": { "retCode": "$var.code", "Potion": "$var.potion.Item_ID|0" } } },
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
    // CraftingScreen.Craft: the evolution stone of purCode (a to f, as the crafting slots send it; r a random one) from the life
    // fragments evoStoneCraft's cost takes; it takes at its chance and answers the stone's code, else "2" (the fragments spent).
    // "3" when the fragments are short, "-1" for an unknown code.
    { "path": "LoadPlayerData_SP/Life_Fragment/Craft2.php",
      "vars": { "code": "$req.purCode", "cost": "$data.evoStoneCraft.cost.{req.purCode}|0", "answer": 2 },
      "cases": [ { "unless": "$var.cost", "text": "-1" }, { "when": "$lt:char.lifeFragment,var.cost", "text": "3" } ],
      "do": [ { "when": "$eq:req.purCode,r", "set": { "var.code": "$data.evoStoneCraft.codes.{rand:6}" } }, { "sub": { "char.lifeFragment": "$var.cost" } },
              { "when": "$lt:{rand:100},data.evoStoneCraft.chance", "set": { "var.answer": "$var.code", "var.m": "$data.materialRows.{data.evoStoneCraft.stones.{var.code}}" } },
              { "when": "$has:var.m", "set": { "var.held": "$has:char.materials[Material_EquipmentID=var.m.Material_EquipmentID]" } },
              { "when": "$var.held", "update": "char.materials", "match": { "Material_EquipmentID": "$var.m.Material_EquipmentID" }, "with": { "Count": "$sum:it.Count,1" } },
              { "when": "$has:var.m", "unless": "$var.held", "set": { "var.m.Inventory_ID": "$serial", "var.m.Count": 1 }, "push": "char.materials", "item": "$var.m" } ],
      "text": "{var.answer}" },
    // ProductionBase.renew_RandomMining: a find of the mine (gathering in the jungle) from miningDrops at random (0 nothing found):
    // one of that material (materialRows) and miningDrops' life fragments (lifeFragment, which crafting takes); Mine_Cnt counts the
    // finds.
    { "path": "ItemData/renew_GetMiningResourceData.php", "vars": { "drop": "$data.miningDrops.mine.{rand:{count:data.miningDrops.mine}}" },
      "do": [ { "when": "$var.drop", "add": { "char.mineCount": 1, "char.lifeFragment": "$data.miningDrops.lifeFragment" },
                "set": { "var.m": "$data.materialRows.{var.drop}", "var.held": "$has:char.materials[Material_EquipmentID=var.drop]" } },
              { "when": "$var.held", "update": "char.materials", "match": { "Material_EquipmentID": "$var.drop" }, "with": { "Count": "$sum:it.Count,1" } },
              { "when": "$var.drop", "unless": "$var.held", "set": { "var.m.Inventory_ID": "$serial", "var.m.Count": 1 }, "push": "char.materials", "item": "$var.m" } ],
      "json": { "GetMiningResource": { "retCode": 1, "Data": "$var.drop", "Mine_Cnt": "$char.mineCount|0" } } },
    { "path": "ItemData/renew_GetGatheringResourceData.php", "vars": { "drop": "$data.miningDrops.jungle.{rand:{count:data.miningDrops.jungle}}" },
      "do": [ { "when": "$var.drop", "add": { "char.mineCount": 1, "char.lifeFragment": "$data.miningDrops.lifeFragment" },
                "set": { "var.m": "$data.materialRows.{var.drop}", "var.held": "$has:char.materials[Material_EquipmentID=var.drop]" } },
              { "when": "$var.held", "update": "char.materials", "match": { "Material_EquipmentID": "$var.drop" }, "with": { "Count": "$sum:it.Count,1" } },
              { "when": "$var.drop", "unless": "$var.held", "set": { "var.m.Inventory_ID": "$serial", "var.m.Count": 1 }, "push": "char.materials", "item": "$var.m" } ],
      "json": { "GetGatheringResource": { "retCode": 1, "Data": "$var.drop", "Mine_Cnt": "$char.mineCount|0" } } },
    // ProductionStart.renew_Levelcheck: the mine and the jungle ask level 10 (0 refuses).
    { "path": "ItemData/renew_GetLevel.php", "cases": [ { "when": "$lt:req.playerlevel,10", "json": { "GetLevel": { "retCode": 0 } } } ],
      "json": { "GetLevel": { "retCode": 1 } } },
    // CollectionScreen.renew_Collection / CollectionPremiumScreen.Collection: the companion catalogue (data.companions, kept in the store
    // as companionCatalog from the first list on), as comma lists of Pet_Name, Pet_Grade, Value, Navigation, Pet_type, and what those above two stars evolve from (Main, Required,
    // Gemstone, Required_EvoStone_Count, Stage).
    { "path": "Collectibles/renew_Companion.php",
      "do": [ { "unless": "$has:store.companionCatalog", "set": { "store.companionCatalog": "$data.companions" } } ],
      "json": { "companion": { "retCode": 1, "Pet_Name": "={store.companionCatalog.*.Pet_Name}", "Pet_Grade": "={store.companionCatalog.*.Pet_Grade}",
        "Value": "={store.companionCatalog.*.Value}", "Navigation": "={store.companionCatalog.*.Navigation}", "Main": "={store.companionCatalog[Pet_Grade>2].Pet_Name}",
        "Required": "={store.companionCatalog[Pet_Grade>2].Evolve_From}", "Gemstone": "={store.companionCatalog[Pet_Grade>2].Evolve_Stone}",
        "Required_EvoStone_Count": "={store.companionCatalog[Pet_Grade>2].Evolve_Stone_Count}", "Stage": "={store.companionCatalog[Pet_Grade>2].Evolve_Stage}", "Pet_type": "={store.companionCatalog.*.Pet_type}" } } },
    // "names+stars+stages" of the premium companions (Companion_Kind 1), a stage list each, "." between them.
    { "path": "Collectibles/CompanionPremium.php",
      "text": [ { "$each": "$data.companions[Companion_Kind=1]", "item": "{it.Pet_Name}", "sep": "," }, "+",
        { "$each": "$data.companions[Companion_Kind=1]", "item": "{it.Pet_Grade}", "sep": "," }, "+",
        { "$each": "$data.companions[Companion_Kind=1]", "item": "{it.Value}", "sep": "." } ] },
    // StageClearScreen/ChaosGateClearScreen companion exp and level-up (legacy): the stats as sent.
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_LevelUp/Companion_LevelUp/Update_CompanionExp.php", "text": "0" },
    { "path": "SavePlayerData_V2/SavePlayer_V2.1/Player_LevelUp/Companion_LevelUp/Calculate_Companion_Levelup.php",
      "text": "0,{req.petminatk},{req.petmaxatk},{req.pethp},{req.petdef},{req.petcritrate}" },
    // StageClearScreen.CompanionExperience ("ids+current exps+" of the PvE team, then "id:old level:..." for levels the client counted):
    // each companion of the PvE team gets the last clear's exp; at its ReqExp it gains a level (its ReqExp, attack, hit points and
    // defence grow by the companion level-up row). "ids+attack min+max+HP+defence+crit rate" of the team, "xps" when it has none.
    { "path": "UpdatePlayerData_SP/Companion/Pet_Levelup.php",
      "do": [ { "each": "$char.companions[StatusPvM=EQUIPPED]", "do": [ { "set": { "var.c": "$it" } },
                { "update": "char.companions", "match": { "CompanionID": "$var.c.CompanionID" }, "with": { "CurExp": "$sum:it.CurExp,char.lastClearExp" } },
                { "when": "$has:char.companions[CompanionID=var.c.CompanionID&ReqExp>0&CurExp>{sum:var.c.ReqExp,-1}]", "update": "char.companions", "match": { "CompanionID": "$var.c.CompanionID" },
                  "with": { "CurExp": "$sum:it.CurExp,-{it.ReqExp}", "Level": "$sum:it.Level,1", "ReqExp": "$sum:it.ReqExp,data.companionLevelUp.ReqExp",
                    "AttackMin": "$sum:it.AttackMin,data.companionLevelUp.Attack", "AttackMax": "$sum:it.AttackMax,data.companionLevelUp.Attack",
                    "HP": "$sum:it.HP,data.companionLevelUp.HP", "Defense": "$sum:it.Defense,data.companionLevelUp.Defense" } } ] } ],
      "text": [ { "$each": "$char.companions[StatusPvM=EQUIPPED]", "item": "{it.CompanionID}", "sep": "," }, "+",
        { "$each": "$char.companions[StatusPvM=EQUIPPED]", "item": "{it.AttackMin}", "sep": "," }, "+",
        { "$each": "$char.companions[StatusPvM=EQUIPPED]", "item": "{it.AttackMax}", "sep": "," }, "+",
        { "$each": "$char.companions[StatusPvM=EQUIPPED]", "item": "{it.HP}", "sep": "," }, "+",
        { "$each": "$char.companions[StatusPvM=EQUIPPED]", "item": "{it.Defense}", "sep": "," }, "+",
        { "$each": "$char.companions[StatusPvM=EQUIPPED]", "item": "{it.CritRate}", "sep": "," } ],
      "cases": [ { "unless": "$has:char.companions[StatusPvM=EQUIPPED]", "text": "xps" } ] },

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
    // ServerFunction.OLDSkillLevelUpsAndStory.cs / SkillsDiscardScreen ProductionSkill (legacy): empty is no production skills.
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
    // status, level and SP by name (a skill not learned yet is AVAILABLE from its required level on, so the skill screen loads its
    // first level's cost), the eight equipped names and the skill points.
    { "path": "LoadPlayerData_SP/Player_Skills/renew_Skills_Info.php",
      "do": [ { "unless": "$has:store.skills", "set": { "store.skills": "$data.skills" } },
              { "each": "$store.skills", "do": [ { "unless": "$lt:char.level,it.Skill_Required_Level", "when": "$eq:char.skillBase.{it.Skill_Name}.{it.Skill_Name}_Level|0,0",
                  "set": { "char.skillBase.{it.Skill_Name}.{it.Skill_Name}_Status": "AVAILABLE" } } ] } ],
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
    // MailScreen.renew_loadMail / ServerFunction.RenewMailLoadAndDelete.cs LoadMail
    { "path": "Mail/renew_Mail_with_MartketItem.php", "json": { "withMarketItem": { "retCode": 1, "mailData": { "$each": "$char.mail" } } } },
    // renewMail.cs OpenMail
    { "path": "Mail/renew_Character_OpenMail.php",
      "do": [ { "update": "char.mail", "match": { "mail_ID": "$req.mail_id" }, "with": { "mail_isRead": 1 } } ],
      "json": { "openMail": { "retCode": 1 } } },
    // ServerFunction.RenewMailLoadAndDelete.cs DeleteMail reads the root "" (JSON.Parse(text, string.Empty, ...)).
    { "path": "Mail/renew_Character_RemoveMail.php", "do": [ { "remove": "char.mail", "match": { "mail_ID": "$req.mail_id" } } ],
      "json": { "": { "retCode": 1 } } },
    // renewMail.cs MailReceive: the claimed mail goes, its gold (reward type 1), diamonds (2) and stamina (10) to the character; -63 when
    // the mail is gone (already claimed). The client reads the currencies only from an answer of 1.
    { "path": "Mail/renew_Claim_Mail_Reward.php", "vars": { "mail": "$char.mail[mail_ID=req.mail_id]" },
      "cases": [ { "unless": "$has:var.mail", "json": { "mailReward": { "retCode": -63, "Gold": "$char.gold", "Gem": "$char.gem", "Sta": "$char.stamina" } } } ],
      "do": [ { "each": "$char.mail[mail_ID=req.mail_id]", "do": [
                { "when": "$eq:it.mail_reward1_Type,1", "add": { "char.gold": "$it.mail_reward1_Count" } }, { "when": "$eq:it.mail_reward1_Type,2", "add": { "char.gem": "$it.mail_reward1_Count" } }, { "when": "$eq:it.mail_reward1_Type,10", "add": { "char.stamina": "$it.mail_reward1_Count" } },
                { "when": "$eq:it.mail_reward2_Type,1", "add": { "char.gold": "$it.mail_reward2_Count" } }, { "when": "$eq:it.mail_reward2_Type,2", "add": { "char.gem": "$it.mail_reward2_Count" } }, { "when": "$eq:it.mail_reward2_Type,10", "add": { "char.stamina": "$it.mail_reward2_Count" } },
                { "when": "$eq:it.mail_reward3_Type,1", "add": { "char.gold": "$it.mail_reward3_Count" } }, { "when": "$eq:it.mail_reward3_Type,2", "add": { "char.gem": "$it.mail_reward3_Count" } }, { "when": "$eq:it.mail_reward3_Type,10", "add": { "char.stamina": "$it.mail_reward3_Count" } } ] },
              { "remove": "char.mail", "match": { "mail_ID": "$req.mail_id" } } ],
      "json": { "mailReward": { "retCode": 1, "Gold": "$char.gold", "Gem": "$char.gem", "Sta": "$char.stamina" } } },
    // ServerFunction.RenewMailLoadAndDelete.cs AllMailReceive: the rewards of every mail at once; the mails with rewards go (the notices, mail_type 1, stay).
    { "path": "Mail/renew_Claim_Get_AllReward.php",
      "do": [ { "each": "$char.mail", "do": [
                { "when": "$eq:it.mail_reward1_Type,1", "add": { "char.gold": "$it.mail_reward1_Count" } }, { "when": "$eq:it.mail_reward1_Type,2", "add": { "char.gem": "$it.mail_reward1_Count" } }, { "when": "$eq:it.mail_reward1_Type,10", "add": { "char.stamina": "$it.mail_reward1_Count" } },
                { "when": "$eq:it.mail_reward2_Type,1", "add": { "char.gold": "$it.mail_reward2_Count" } }, { "when": "$eq:it.mail_reward2_Type,2", "add": { "char.gem": "$it.mail_reward2_Count" } }, { "when": "$eq:it.mail_reward2_Type,10", "add": { "char.stamina": "$it.mail_reward2_Count" } },
                { "when": "$eq:it.mail_reward3_Type,1", "add": { "char.gold": "$it.mail_reward3_Count" } }, { "when": "$eq:it.mail_reward3_Type,2", "add": { "char.gem": "$it.mail_reward3_Count" } }, { "when": "$eq:it.mail_reward3_Type,10", "add": { "char.stamina": "$it.mail_reward3_Count" } } ] },
              { "remove": "char.mail", "match": { "mail_type": 0 } } ],
      "json": { "getAllReward": { "retCode": 1, "Gold": "$char.gold", "Gem": "$char.gem" } } },
    // CouponLobbyOptionScreen.CorLoadCoupon: a coupon of the coupon table is used once an account and mails its reward (a mail of its
    // own id); -139 used already, -140 no such coupon.
    { "path": "Mail/renew_Input_CouponNumber.php", "vars": { "coupon": "$data.coupons[number=req.couponNO]" },
      "cases": [ { "unless": "$has:var.coupon", "json": { "coupon": { "retCode": -140 } } },
                 { "when": "$has:acc.coupons[number=req.couponNO]", "json": { "coupon": { "retCode": -139 } } } ],
      "do": [ { "push": "acc.coupons", "item": { "number": "$req.couponNO" } }, { "push": "char.mail", "item": "$var.coupon.mail" },
              { "update": "char.mail", "match": { "mail_ID": 0 }, "with": { "mail_ID": "$serial" } } ],
      "json": { "coupon": { "retCode": 1 } } },

    // ---------------- shops ----------------
    // ItemMallScreen.InitializeItemMallData: the catalogue (data.itemMall, kept in the store from the first list on).
    { "path": "ItemMall_SP/Shop/renew_ItemMall_DataList.php",
      "do": [ { "unless": "$has:store.itemMall", "set": { "store.itemMall": "$data.itemMall" } } ],
      "json": { "itemMallDateList": { "retCode": 1, "dataList": { "$each": "$store.itemMall" } } } },
    // renew_shop.cs Buy: the catalogue row prodid, count times, for its Amount in its currency (Currency_ID 1 gold, 2 diamonds); -16 / -17
    // when short, -24 for another currency. What the row gives goes to the character (see data.itemMall). The client reads the
    // currencies only from an answer it takes as bought (1, -41, -42).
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
    // ServerFunction.RenewShop.cs BuyCompanion: the catalogue row prodID's companion (data.companions) joins the companions, for the row's diamonds;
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
    // ServerFunction.RenewShop.cs InitializeMerchantData / token list: the merchant's goods (data.merchant*, kept in the store from the first list on).
    { "path": "Merchant/renew_Merchant_ItemList_Consumables.php",
      "do": [ { "unless": "$has:store.merchantPotions", "set": { "store.merchantPotions": "$data.merchantPotions" } } ],
      "json": { "potions": { "retCode": 1, "potions": { "$each": "$store.merchantPotions" } } } },
    { "path": "Merchant/renew_Merchant_ItemList_Token.php",
      "do": [ { "unless": "$has:store.merchantTokens", "set": { "store.merchantTokens": { "$each": "$data.merchantTokens,data.merchantStones" } } } ],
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
    // TradeListener.renew_ProcessTrade: the gold the client holds, less what it gives; the other side gets it, and the items it offers.
    { "path": "Trade/renew_Process_TradeItems.php", "other": [ "sub_idnum", "sub_chargen" ],
      "do": [ { "set": { "char.gold": "$req.gold|0" } }, { "sub": { "char.gold": "$req.trade_gold|0" } }, { "add": { "other.gold": "$req.trade_gold|0" } },
              { "op": "tradeItems" } ],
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
    { "path": "Friends/renew_PlayerFriendsList.php", "json": { "friendList": { "retCode": 1, "friendList": { "$each": "$char.friends", "item": { "$include": "storedFriendRow" } } } } },
    { "path": "Friends/renew_Players_FriendAddList.php", "json": { "addFriendList": { "retCode": 1, "friendList": { "$each": "$char.friendSent", "item": { "$include": "storedFriendRow" } } } } },
    { "path": "Friends/renew_Players_Players_FriendRequest.php",
      "json": { "friendRequest": { "retCode": 1, "requestFriendList": { "$each": "$char.friendRequests", "item": { "$include": "storedFriendRow" } } } } },
    // -84 when they are friends already, -83 when the player has asked already.
    { "path": "Friends/renew_AddFriends.php", "other": [ "friend_idnum", "friend_chargen" ],
      "cases": [ { "when": "$has:char.friends[Player_ID=req.friend_idnum&Player_Chargen=req.friend_chargen]", "json": { "addFriend": { "retCode": -84 } } },
                 { "when": "$has:char.friendSent[Player_ID=req.friend_idnum&Player_Chargen=req.friend_chargen]", "json": { "addFriend": { "retCode": -83 } } } ],
      "do": [ { "push": "char.friendSent", "key": "Player_ID", "item": { "Player_Name": "$req.friendname", "Player_Level": "$other.level|1", "Player_ID": "$req.friend_idnum",
                  "Player_Chargen": "$req.friend_chargen", "Player_Active_Date": "$now", "PlayerStatus": "Online", "Channel": 1 } },
              { "push": "other.friendRequests", "key": "Player_ID", "item": { "Player_Name": "$char.name", "Player_Level": "$char.level", "Player_ID": "$char.id",
                  "Player_Chargen": "$char.slot", "Player_Active_Date": "$now", "PlayerStatus": "Online", "Channel": 1 } } ],
      "json": { "addFriend": { "retCode": 1 } } },
    // ServerFunction.OLDForestAndFriendBlocking.cs FriendBlockList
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

    // renewFriend.AcceptFriends (FriendMethod_Accept): the requester and the player become friends, and neither's request to the other is
    // left (the player's own too, when both had asked); -84 when they are already.
    { "path": "Friends/renew_AcceptFriends.php", "other": [ "friend_idnum", "friend_chargen" ],
      "cases": [ { "when": "$has:char.friends[Player_ID=req.friend_idnum&Player_Chargen=req.friend_chargen]", "json": { "acceptFriend": { "retCode": -84 } } } ],
      "do": [ { "remove": "char.friendRequests", "match": { "Player_ID": "$req.friend_idnum", "Player_Chargen": "$req.friend_chargen" } },
              { "remove": "other.friendSent", "match": { "Player_ID": "$char.id", "Player_Chargen": "$char.slot" } },
              { "remove": "char.friendSent", "match": { "Player_ID": "$req.friend_idnum", "Player_Chargen": "$req.friend_chargen" } },
              { "remove": "other.friendRequests", "match": { "Player_ID": "$char.id", "Player_Chargen": "$char.slot" } },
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
        "Player_Chargen": "$other.slot", "Player_Active_Date": "$now", "PlayerStatus": "$data.presence.{other.online|0}", "Channel": "$other.online|0" } } } },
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
    // ServerFunction.Guild.cs CreateGuildPHP: -10 no name, -94 the name is taken, -93 already in a guild; the maker is master (position 10).
    { "path": "Guild/Management/renew_Make_New_Guild.php",
      "cases": [ { "unless": "$has:req.guild_Name", "json": { "makeGuild": { "retCode": -10 } } },
                 { "when": "$has:guild", "json": { "makeGuild": { "retCode": -94 } } },
                 { "when": "$has:char.guild", "json": { "makeGuild": { "retCode": -93 } } } ],
      "do": [ { "set": { "guild": { "Guild_Name": "$req.guild_Name", "Guild_Binary_Data": "$req.binaryData", "Guild_Image_Width": "$req.width",
                  "Guild_Image_Height": "$req.height", "Guild_Image_Format": "$req.format", "Join_Way": "$req.join_way", "Guild_Introduce": "$req.guild_introduce",
                  "Guild_Master_Name": "$char.name", "Guild_Gold": 0, "Guild_Score": 0, "Guild_Exp": 0, "Guild_Level": 1,
                  "Guild_Total_Win": 0, "Guild_Total_Lost": 0, "Guild_Total_Tie": 0, "Yesterday_Attendance_Player": 0, "Today_Attendance_Player": 0,
                  "Wars_Status": 0, "members": [], "applicants": [], "notices": [], "alliances": [], "allianceRequests": [] } } },
              { "set": { "char.guild": "$req.guild_Name", "char.guildPosition": 10 } },
              { "push": "guild.members", "item": { "$include": "member" } },
              { "update": "guild.members", "match": { "Guild_Player_CharID": "$char.id", "Guild_Player_CharGen": "$char.slot" }, "with": { "Guild_Player_Position": 10 } } ],
      "json": { "makeGuild": { "retCode": 1 } } },
    // GuildScreenParent/GuildNewsScreen/GuildContentsScreen (raw text parsed again): the guild record.
    // Guild_Rank: its place among the guilds by score; Guild_Buff_ID: the buffs its gold reaches.
    { "path": "Guild/Management/renew_Get_Guild_Information.php",
      "cases": [ { "unless": "$has:guild", "json": { "getGuildInfo": { "retCode": -1 } } } ],
      "vars": { "above": { "$each": "$guilds", "when": "$lt:guild.Guild_Score,it.Guild_Score", "count": true },
        "buff": { "$each": "$data.GuildBuff.*", "when": "$lt:it.NeedGuildGold,{sum:guild.Guild_Gold,1}", "count": true } },
      "json": { "getGuildInfo": { "retCode": 1, "guildInformation": { "Guild_Name": "$guild.Guild_Name", "Guild_Binary_Data": "$guild.Guild_Binary_Data",
        "Guild_Image_Width": "$guild.Guild_Image_Width", "Guild_Image_Height": "$guild.Guild_Image_Height", "Guild_Image_Format": "$guild.Guild_Image_Format",
        "Guild_Master_Name": "$guild.Guild_Master_Name", "Guild_Gold": "$guild.Guild_Gold", "Guild_Player": "$count:guild.members",
        "Guild_Score": "$guild.Guild_Score", "Guild_Exp": "$guild.Guild_Exp", "Guild_Total_Win": "$guild.Guild_Total_Win", "Guild_Total_Lost": "$guild.Guild_Total_Lost",
        "Guild_Total_Tie": "$guild.Guild_Total_Tie", "Guild_Introduce": "$guild.Guild_Introduce", "Guild_Buff_ID": "$var.buff", "Guild_Level": "$guild.Guild_Level",
        "Join_Way": "$guild.Join_Way", "Yesterday_Attendance_Player": "$guild.Yesterday_Attendance_Player", "Today_Attendance_Player": "$guild.Today_Attendance_Player",
        "Wars_Status": "$guild.Wars_Status", "Guild_Rank": "$sum:1,var.above" }, "guildAllianceInformation": { "$each": "$guild.alliances", "item": "$it.Alliance_Name" } } } },
    { "path": "Guild/Management/renew_Get_Guild_PlayerList.php",
      "json": { "guildPlayerList": { "retCode": 1, "PlayerList": { "$each": "$guild.members" } } } },
    { "path": "Guild/Management/renew_Get_Guild_Limit_PlayerList.php",
      "json": { "getGuildLimit": { "retCode": 1, "Limit_PlayerLists": { "$each": "$guild.applicants" } } } },
    // ServerFunction.Guild.cs LoadRankingData: the guilds by score, highest first (the client asks for places 1 to 10).
    // ServerFunction.GuildManagementAndAlliance.cs RandomGuildData (NoGuildScreen): every guild of this run, with its place by score.
    { "path": "Guild/Management/renew_Get_Ranking_Guild.php",
      "json": { "getRankingGuild": { "retCode": 1, "Rank": { "$each": "$guilds", "sort": "-Guild_Score", "limit": 10, "item": { "Guild_Name": "$it.Guild_Name", "Guild_Rank": "$var.index",
        "Guild_Master_Name": "$it.Guild_Master_Name", "Guild_Player": "$count:it.members", "Guild_Introduce": "$it.Guild_Introduce",
        "Guild_Binary_Data": "$it.Guild_Binary_Data", "Guild_Image_Width": "$it.Guild_Image_Width", "Guild_Image_Height": "$it.Guild_Image_Height", "Guild_Image_Format": "$it.Guild_Image_Format" } } } } },
    { "path": "Guild/Management/renew_Random_Guild_List.php",
      "json": { "randomGuildList": { "retCode": 1, "randomGuildList": { "$each": "$guilds", "item": { "Guild_Name": "$it.Guild_Name", "Guild_Rank": "$sum:count:store.guilds[Guild_Score>it.Guild_Score],1",
        "Guild_Master_Name": "$it.Guild_Master_Name", "Guild_Player": "$count:it.members", "Guild_Introduce": "$it.Guild_Introduce", "Join_Way": "$it.Join_Way",
        "Guild_Binary_Data": "$it.Guild_Binary_Data", "Guild_Image_Width": "$it.Guild_Image_Width", "Guild_Image_Height": "$it.Guild_Image_Height",
        "Guild_Image_Format": "$it.Guild_Image_Format" } } } } },
    // ServerFunction.Guild.cs JoinGuild: -77 already in a guild, -78 already applied, 2 joined (Join_Way 1, free), 3 applied (Join_Way 0).
    { "path": "Guild/Management/renew_Join_Guild_Player.php",
      "cases": [ { "when": "$has:char.guild", "json": { "joinGuild": { "retCode": -77 } } },
                 { "unless": "$has:guild", "json": { "joinGuild": { "retCode": -1 } } },
                 { "when": "$has:guild.applicants[Guild_Player_CharID=char.id&Guild_Player_CharGen=char.slot]", "json": { "joinGuild": { "retCode": -78 } } },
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
    // ServerFunction.Guild.cs SetDelegationAndAppointment: handing over the master (10) makes the old master a member (8).
    { "path": "Guild/Management/renew_Change_Guild_Position.php", "other": [ "guild_delayPlayerIdnum", "guild_delayPlayerChargen" ],
      "do": [ { "when": "$eq:req.guild_Position,10", "update": "guild.members", "match": { "Guild_Player_CharID": "$char.id", "Guild_Player_CharGen": "$char.slot" },
                "with": { "Guild_Player_Position": 8 } },
              { "when": "$eq:req.guild_Position,10", "set": { "char.guildPosition": 8, "guild.Guild_Master_Name": "$other.name" } }, { "update": "guild.members", "match": { "Guild_Player_CharID": "$req.guild_delayPlayerIdnum", "Guild_Player_CharGen": "$req.guild_delayPlayerChargen" },
                "with": { "Guild_Player_Position": "$req.guild_Position" } },
              { "set": { "other.guildPosition": "$req.guild_Position" } } ],
      "json": { "changeGuildPosition": { "retCode": 1 } } },
    // ServerFunction.Guild.cs ExitPlayer
    { "path": "Guild/Management/renew_Forced_Withdrawal_Guild.php", "other": [ "guild_outPlayerIdnum", "guild_outPlayerChargen" ],
      "do": [ { "remove": "guild.members", "match": { "Guild_Player_CharID": "$req.guild_outPlayerIdnum", "Guild_Player_CharGen": "$req.guild_outPlayerChargen" } },
              { "set": { "other.guild": "", "other.guildPosition": 0, "other.guildDonated": 0 } },
              { "push": "guild.notices", "item": { "Notice_Date": "$now", "Notice_Subject": 5, "Notice_Value1": "$other.name", "Notice_Value2": "" } } ],
      "json": { "forcedWithdrawalGuild": { "retCode": 1 } } },
    // ServerFunction.GuildManagementAndAlliance.cs GuildLeave
    { "path": "Guild/Management/renew_Out_Player_Guild.php",
      "do": [ { "remove": "guild.members", "match": { "Guild_Player_CharID": "$char.id", "Guild_Player_CharGen": "$char.slot" } },
              { "set": { "char.guild": "", "char.guildPosition": 0, "char.guildDonated": 0 } },
              { "when": "$has:guild", "push": "guild.notices", "item": { "Notice_Date": "$now", "Notice_Subject": 1, "Notice_Value1": "$char.name", "Notice_Value2": "" } } ],
      "json": { "outPlayerGuild": { "retCode": 1 } } },
    // ServerFunction.GuildManagementAndAlliance.cs OnModifyData (success is 1 on the renew server).
    { "path": "Guild/Management/Modify_Guild_Information.php",
      "do": [ { "when": "$has:guild", "set": { "guild.Guild_Binary_Data": "$req.binaryData", "guild.Guild_Image_Width": "$req.width", "guild.Guild_Image_Height": "$req.height",
                "guild.Guild_Image_Format": "$req.format", "guild.Join_Way": "$req.join_way", "guild.Guild_Introduce": "$req.Guild_Introduce" } } ],
      "json": { "modifyGuild": { "retCode": 1 } } },
    // ServerFunction.Guild.cs NewsData
    { "path": "Guild/Management/renew_Load_New_Guild_Notice.php",
      "json": { "guildNotice": { "retCode": 1, "arrGuildNoticeLists": { "$each": "$guild.notices" } } } },
    // ServerFunction.GuildManagementAndAlliance.cs GuildCompensation: the member's attendance is checked once (-99 when already checked); the reward
    // (data guildAttendanceReward, for each member who checked in yesterday) raises the guild's score and the member's stamina and gold.
    { "path": "Guild/Management/renew_Reward_Attendance_Guild.php",
      "vars": { "score": "$mul:data.guildAttendanceReward.Guild_Score,guild.Yesterday_Attendance_Player",
        "stamina": "$mul:data.guildAttendanceReward.Player_Stamina,guild.Yesterday_Attendance_Player",
        "gold": "$mul:data.guildAttendanceReward.Player_Gold,guild.Yesterday_Attendance_Player" },
      "cases": [ { "unless": "$has:guild", "json": { "reward_attendance_guild": { "retCode": -1 } } }, { "when": "$has:guild.members[Guild_Player_CharID=char.id&Guild_Player_CharGen=char.slot&Guild_Attendance_Check=1]",
                   "json": { "reward_attendance_guild": { "retCode": -99 } } } ],
      "do": [ { "update": "guild.members", "match": { "Guild_Player_CharID": "$char.id", "Guild_Player_CharGen": "$char.slot" }, "with": { "Guild_Attendance_Check": 1 } },
              { "add": { "guild.Today_Attendance_Player": 1, "guild.Guild_Score": "$var.score", "char.stamina": "$var.stamina", "char.gold": "$var.gold" } } ],
      "json": { "reward_attendance_guild": { "retCode": 1, "Guild_Score": "$var.score", "Player_Stamina": "$var.stamina", "Player_Gold": "$var.gold" } } },
    // EquipmentScreen.LoadInfomation: the other player's equipped accessories.
    { "path": "Guild/PlayerInformation/renew_Search_Guild_Player.php", "other": [ "guild_playerIdnum", "guild_playerChargen" ],
      "json": { "searchGuildPlayer": { "retCode": 1, "inventoryAccessoryInfo": { "$each": "$other.accessories", "where": { "Status": "EQUIPPED" } } } } },
    // ServerFunction.GuildManagementAndAlliance.cs LoadFundData / DonatePHP (guild_Gold is the guild's gold before, target_Gold the gift); Donate_Gold is what
    // the character gave its present guild (leaving or an exile clears it).
    { "path": "Guild/PublicGold/renew_Get_Guild_Have_Gold.php",
      "json": { "getGuildHaveGold": { "retCode": 1, "Donate_Gold": "$char.guildDonated|0", "Divide_Gold": "$guild.Divide_Gold|0" } } },
    { "path": "Guild/PublicGold/renew_Donate_Guild_Gold.php",
      "cases": [ { "when": "$lt:char.gold,req.target_Gold", "json": { "donateGuildGold": { "retCode": -16 } } } ],
      "do": [ { "when": "$has:guild", "set": { "guild.Guild_Gold": "$req.guild_Gold" } },
              { "when": "$has:guild", "add": { "guild.Guild_Gold": "$req.target_Gold", "char.guildDonated": "$req.target_Gold" } },
              { "sub": { "char.gold": "$req.target_Gold" } } ],
      "json": { "donateGuildGold": { "retCode": 1 } } },
    // DistributionScreen / OLDGuild.Divide_Guild_Gold (legacy): "0" done, "3" the fund is short; guild_Gold is what the guild keeps,
    // and every member is paid target_Gold; the notice keeps the total shared and the members (NewsSlot reads them so).
    { "path": "Guild/PublicGold/Divide_Guild_Gold.php",
      "vars": { "paid": "$mul:req.target_Gold,req.target_PlayerCount" },
      "cases": [ { "when": "$lt:guild.Guild_Gold,var.paid", "text": "3" } ],
      "do": [ { "each": "$store.accounts.*.chars.*", "do": [ { "when": "$eq:it.guild,char.guild", "add": { "it.gold": "$req.target_Gold" } } ] }, { "when": "$has:guild", "set": { "guild.Guild_Gold": "$req.guild_Gold", "guild.Divide_Gold": "$req.target_Gold" } },
              { "when": "$has:guild", "push": "guild.notices", "item": { "Notice_Date": "$now", "Notice_Subject": 4, "Notice_Value1": "$var.paid",
                "Notice_Value2": "$req.target_PlayerCount" } } ], "text": "0" },
    // renewGuild.cs / ServerFunction.Guild.cs alliances
    // GuildNewsScreen.AllianceData: the alliance requests other guilds sent to this one.
    { "path": "Guild/Alliance_Condition/renew_Request_Guild_Alliance.php",
      "json": { "requestGuildAlliance": { "retCode": 1, "Alliance_info": { "$each": "$guild.allianceRequests" } } } },
    // GuildDetailContent.OtherGuildAlliance: a request to the other guild, with the asking guild's place by score (as Guild_Rank);
    // -91 already allied, -90 already requested, -92 four alliances.
    { "path": "Guild/Alliance_Condition/renew_Join_Guild_Alliance.php",
      "vars": { "above": { "$each": "$guilds", "when": "$lt:guild.Guild_Score,it.Guild_Score", "count": true } },
      "cases": [ { "when": "$has:guild.alliances[Alliance_Name=req.other_guild_Name]", "json": { "joinGuildAlliance": { "retCode": -91 } } },
                 { "when": "$has:store.guilds.{req.other_guild_Name}.allianceRequests[Alliance_Name=req.guild_Name]", "json": { "joinGuildAlliance": { "retCode": -90 } } },
                 { "when": "$lt:3,count:guild.alliances", "json": { "joinGuildAlliance": { "retCode": -92 } } } ],
      "do": [ { "when": "$has:store.guilds.{req.other_guild_Name}", "push": "store.guilds.{req.other_guild_Name}.allianceRequests",
                "item": { "Alliance_Name": "$req.guild_Name", "Alliance_Rank": "$sum:1,var.above" } } ],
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
