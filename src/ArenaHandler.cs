/*
 * Keeps the shared state for a Photon-based PvP arena and the helpers around it. ArenaHandler
 * holds the team lists, AI opponent data and role flags. It runs server requests as coroutines,
 * copies Photon player custom properties into ArenaStaticData slots, and maps ratings to tier
 * names. ArenaPlayerData snapshots the local player's stats, serializes them to JSON and publishes
 * them as Photon custom properties. ArenaStaticData is the global store both of them read and
 * write. SerializableDictionary and ArenaUIManager keep instantiated UI screens in a stack for
 * back navigation, and DataView finds or adds a Photon component on an object.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public static class ArenaHandler
{
  /// <summary>
  /// Wraps the private playerCountForWait field; ResetHandleData sets it back to 0.
  /// </summary>
  public static int PlayerCountForWait { get { return playerCountForWait; } set { playerCountForWait = value; } }

  public static AIPlayerData aiPlayerData;

  public static AIPlayerData[] enemyAiData;

  public static AIPlayerData[] aliasAiData;

  public static AIControlEvent_Arena aIControl;

  private static int iCount = 0;

  /// <summary>
  /// GetMaxPlayer and RandomTargetTransform branch on this value. At 0, GetMaxPlayer returns the
  /// larger count, and only at 1 does RandomTargetTransform pick a target.
  /// </summary>
  public static int isUser = 0;
  /// <summary>
  /// Sent unchanged to the server by ArenaWinResult.
  /// </summary>
  public static int judg = 1;
  public static bool isReMatch = false;
  public static bool isJoiner = false;
  public static bool isMaster = false;
  public static bool MatchingDone = false;
  /// <summary>
  /// GetAiData and GetEnemyPlayer read these lists, picking one by ArenaStaticData.m_eTeam.
  /// TeamListReset swaps in new lists instead of clearing them, so any reference kept elsewhere
  /// still holds the old players.
  /// </summary>
  public static System.Collections.Generic.List<PhotonPlayer> roomBluePlayer = new System.Collections.Generic.List<PhotonPlayer>();
  public static System.Collections.Generic.List<PhotonPlayer> roomRedPlayer = new System.Collections.Generic.List<PhotonPlayer>();
  private static int playerCountForWait = 0;
  public static UnityEngine.Transform playerTransform;
  /// <summary>
  /// The getter ignores the stored field. Each read picks a random player, overwrites
  /// playerTransform and returns it, or returns null unless isUser is 1. The setter only stores the
  /// value.
  /// </summary>
  public static UnityEngine.Transform PlayerTransform { get { return RandomTargetTransform(); } set { playerTransform = value; } }
  private static UnityEngine.Transform RandomTargetTransform()
  {
    if (isUser != 1) return null;
    int playerRandomIndex = 0;
    playerRandomIndex = (int)Well512.Next(0, ArenaGenerator.arenaGenerator.playerList.Count);
    // Moves an index equal to Count back to the last element, so a result at the upper bound of
    // Next still indexes the list.
    if (playerRandomIndex >= ArenaGenerator.arenaGenerator.playerList.Count)
    {
      playerRandomIndex--;
    }
    playerTransform = ArenaGenerator.arenaGenerator.playerList[playerRandomIndex].transform;
    return playerTransform;
  }
  public static bool EnemyDataLoad = false;
  /// <summary>
  /// Waits until the server's player-info request finishes.
  /// </summary>
  public static System.Collections.IEnumerator GetArenaInfo()
  {
    yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Arena.ArenaPlayerInfo());
    yield break;
  }

  /// <summary>
  /// Builds enemy AI data for each enemy team slot. If the passed array's length differs from the
  /// slot count, a new array is allocated, so the caller's array is not filled. Each entry is
  /// created, Init is called, then its AIInitData coroutine runs with the slot's ID and gender.
  /// SetAIProperties runs only after that coroutine has finished.
  /// </summary>
  public static System.Collections.IEnumerator AiDataSet(AIPlayerData[] data)
  {
    if (data.Length != ArenaStaticData.arenaEnemyTeamRandID.Length)
    {
      data = new AIPlayerData[ArenaStaticData.arenaEnemyTeamRandID.Length];
    }
    for (int i = 0; i < ArenaStaticData.arenaEnemyTeamRandID.Length; i++)
    {
      data[i] = new AIPlayerData();
      data[i].Init();
      yield return CoroutineHandler.Instance.StartCoroutine(data[i].AIInitData(ArenaStaticData.arenaEnemyTeamRandID[i], ArenaStaticData.arenaEnemyTeamChGen[i]));
      data[i].SetAIProperties();
    }
    // Published only after every slot has loaded, so readers keep the previous array until then.
    enemyAiData = data;
  }

  /// <summary>
  /// Same steps as the enemy version, but uses the ally slot IDs and genders and stores the result
  /// in aliasAiData.
  /// </summary>
  public static System.Collections.IEnumerator AiDataSetAlly(AIPlayerData[] data)
  {
    if (data.Length != ArenaStaticData.arenaAliasTeamRandID.Length)
    {
      data = new AIPlayerData[ArenaStaticData.arenaAliasTeamRandID.Length];
    }
    for (int i = 0; i < ArenaStaticData.arenaAliasTeamRandID.Length; i++)
    {
      data[i] = new AIPlayerData();
      data[i].Init();
      yield return CoroutineHandler.Instance.StartCoroutine(data[i].AIInitData(ArenaStaticData.arenaAliasTeamRandID[i], ArenaStaticData.arenaAliasTeamChGen[i]));
      data[i].SetAIProperties();
    }
    aliasAiData = data;
  }

  /// <summary>
  /// Single-opponent version, reading the 1v1 fields that SetEnemySlot(PhotonPlayer) fills, and
  /// storing the result in aiPlayerData.
  /// </summary>
  public static System.Collections.IEnumerator AiDataSet(AIPlayerData data)
  {
    data.Init();
    yield return CoroutineHandler.Instance.StartCoroutine(data.AIInitData(ArenaStaticData.arenaEnemyRandID, ArenaStaticData.arenaEnemyChGen));
    data.SetAIProperties();
    aiPlayerData = data;
  }

  /// <summary>
  /// Asks the server for random AI opponents and retries until usable IDs come back. Type 1
  /// (1cVS1c) is handled like 0 (1VS1). Type 2 (3VS3) becomes 3 when the own team holds a single
  /// player. Otherwise the request carries the IDs and genders of the teammates at index 1 and 2.
  /// </summary>
  public static System.Collections.IEnumerator GetAiData()
  {
    int type = GetArenaType();
    bool check = false;
    if (1 == type)
    {
      type = 0;
    }
    List<PhotonPlayer> myTeam = new System.Collections.Generic.List<PhotonPlayer>();
    switch (ArenaStaticData.m_eTeam)
    {
      case eTeam.Blue:
        myTeam = roomBluePlayer;
        break;
      case eTeam.Red:
        myTeam = roomRedPlayer;
        break;
    }
    if (2 == type)
    {
      // Example: a Blue team of three sends [id1, gender1, id2, gender2] taken from
      // roomBluePlayer[1] and [2]. A team of one becomes type 3 and sends an empty array.
      type = (myTeam.Count == 1) ? 3 : 2;
    }
    if (type == 2)
    {
      yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Arena.ArenaRandomAI(new int[4]
      {
        (int)myTeam[1].CustomProperties["PlayerID"],
        (int)myTeam[1].CustomProperties["Gender"],
        (int)myTeam[2].CustomProperties["PlayerID"],
        (int)myTeam[2].CustomProperties["Gender"]
      }));
    }
    else
    {
      yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Arena.ArenaRandomAI(new int[] { }));
    }
    if (ArenaStaticData.is3VS3)
    {
      // A 0 anywhere in the enemy slots, or in ally slots 1 or 2, counts as missing data. Ally
      // slot 0 is not checked.
      check = ArenaStaticData.arenaEnemyTeamRandID.Contains(0) || (ArenaStaticData.arenaAliasTeamRandID[1]).Equals(0) || (ArenaStaticData.arenaAliasTeamRandID[2]).Equals(0);
    }
    else
    {
      check = ArenaStaticData.arenaEnemyRandID == 0;
    }
    if (check)
    {
      DebugLogHandler.Log("AI 정보가 제대로 없음 다시 시도...");
      // Waits one second, then starts the whole request again recursively. Nothing limits the
      // number of retries.
      yield return new WaitForSeconds(1f);
      yield return CoroutineHandler.Instance.StartCoroutine(GetAiData());
    }
    yield break;
  }
  /// <summary>
  /// Returns 6 or 3 for 3VS3, and 2 or 1 otherwise. The larger number applies when isUser is 0.
  /// </summary>
  internal static int GetMaxPlayer()
  {
    if (ArenaStaticData.is3VS3)
    {
      if (isUser == 0)
      {
        return 6;
      }
      return 3;
    }
    else
    {
      if (isUser == 0)
      {
        return 2;
      }
      return 1;
    }
  }
  public static System.Collections.IEnumerator ArenaWinResult()
  {
    yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Arena.ArenaClear(judg));
    yield break;
  }

  /// <summary>
  /// Checks the mode flags in the order 1VS1, 1cVS1c, 3VS3, so the first set flag wins. Returns -1
  /// when none is set.
  /// </summary>
  public static int GetArenaType()
  {
    int index = -1;
    if (ArenaStaticData.is1VS1)
    {
      index = 0;
    }
    else if (ArenaStaticData.is1cVS1c)
    {
      index = 1;
    }
    else if (ArenaStaticData.is3VS3)
    {
      index = 2;
    }
    return index;
  }

  /// <summary>
  /// Checks 1cVS1c before 1VS1 and falls back to the 3VS3 name for anything else, including no flag
  /// set. GetRoomString, GetWin and GetDefeate use the same order and fallback.
  /// </summary>
  public static string GetMatchString()
  {
    string _matchTypeText = string.Empty;
    if (ArenaStaticData.is1cVS1c)
    {
      _matchTypeText = ArenaStaticData.Arena_Match_Name_1cVs;
    }
    else if (ArenaStaticData.is1VS1)
    {
      _matchTypeText = ArenaStaticData.Arena_Match_Name_1Vs;
    }
    else
    {
      _matchTypeText = ArenaStaticData.Arena_Match_Name_3Vs;
    }
    return _matchTypeText;
  }
  public static string GetRoomString()
  {
    string _matchTypeText = string.Empty;
    if (ArenaStaticData.is1cVS1c)
    {
      _matchTypeText = ArenaStaticData.Arena_Room_Name_1cVs;
    }
    else if (ArenaStaticData.is1VS1)
    {
      _matchTypeText = ArenaStaticData.Arena_Room_Name_1Vs;
    }
    else
    {
      _matchTypeText = ArenaStaticData.Arena_Room_Name_3Vs;
    }
    return _matchTypeText;
  }

  /// <summary>
  /// Chooses by m_eMatchKind rather than the is* flags, so the two must agree. Returns 0 for none
  /// or any kind not listed.
  /// </summary>
  public static int GetRating()
  {
    int dataValue = 0;
    switch (ArenaStaticData.m_eMatchKind)
    {
      case eMatchKind.is1vs1:
      case eMatchKind.is1vs1_Ai:
        dataValue = ArenaStaticData.ArenaRating1;
        break;
      case eMatchKind.is1vs1c:
      case eMatchKind.is1vs1c_Ai:
        dataValue = ArenaStaticData.ArenaRating1c;
        break;
      case eMatchKind.is3vs3:
      case eMatchKind.is3vs3_Ai:
      case eMatchKind.is3vs3_Solo:
        dataValue = ArenaStaticData.ArenaRating3;
        break;
    }
    return dataValue;
  }
  public static int GetWin()
  {
    int dataValue = 0;
    if (ArenaStaticData.is1cVS1c)
    {
      dataValue = ArenaStaticData.Arena1cWin;
    }
    else if (ArenaStaticData.is1VS1)
    {
      dataValue = ArenaStaticData.Arena1Win;
    }
    else
    {
      dataValue = ArenaStaticData.Arena3Win;
    }
    return dataValue;
  }
  public static int GetDefeate()
  {
    int dataValue = 0;
    if (ArenaStaticData.is1cVS1c)
    {
      dataValue = ArenaStaticData.Arena1cDefeate;
    }
    else if (ArenaStaticData.is1VS1)
    {
      dataValue = ArenaStaticData.Arena1Defeate;
    }
    else
    {
      dataValue = ArenaStaticData.Arena3Defeate;
    }
    return dataValue;
  }
  /// <summary>
  /// ISFORBUNDLE는 어드레서블 테스트용
  /// </summary>
  public static string GetTierText(int rating, bool isForBundle = false)
  {
    // Bands: below 1500 is bronze, 1500–1999 silver, 2000–2999 gold, 3000–4499 platinum, and 4500
    // or more diamond. The returned name depends only on the band. isForBundle picks the English
    // name instead of the Korean one.
    int nDefault = 0;
    int nMax = 0;
    string tierString = string.Empty;
    string tierStringENG = string.Empty;
    if (rating < 2000)
    {
      nDefault = 200;
      nMax = nDefault * 2;
      if (rating - 1500 < 0)
      {
        rating -= 1000;
        tierString = "브론즈";
        tierStringENG = "BRONZE";
      }
      else
      {
        rating -= 1500;
        tierString = "실버";
        tierStringENG = "SILVER";
      }
    }
    else if (rating < 3000)
    {
      nDefault = 400;
      nMax = nDefault * 2;//기본점수 가중치
      rating -= 2000;
      tierString = "골드";
      tierStringENG = "GOLD";
    }
    else if (rating >= 3000)
    {
      nDefault = 500;
      nMax = nDefault * 2;//기본점수 가중치
      if (rating - 4500 < 0)
      {
        rating -= 3000;
        tierString = "플레티넘";
        tierStringENG = "PLATINUM";
      }
      else
      {
        rating -= 4500;
        tierString = "다이아";
        tierStringENG = "DIAMOND";
      }
    }
    
    return isForBundle ? tierStringENG : tierString;
  }

  /// <summary>
  /// Uses the same bands as GetTierText. It subtracts the band's base, then splits what is left
  /// using nDefault and twice nDefault.
  /// </summary>
  public static string GetTierNumber(int rating)
  {
    string tierNumberString = string.Empty;
    int nDefault = 0;
    int nMax = 0;
    if (rating < 2000)
    {
      nDefault = 200;
      nMax = nDefault * 2;
      if (rating - 1500 < 0)
      {
        rating -= 1000;
      }
      else
      {
        rating -= 1500;
      }
    }
    else if (rating < 3000)
    {
      nDefault = 400;
      nMax = nDefault * 2;//기본점수 가중치
      rating -= 2000;
    }
    else if (rating >= 3000)
    {
      nDefault = 500;
      nMax = nDefault * 2;//기본점수 가중치
      if (rating - 4500 < 0)
      {
        rating -= 3000;
      }
      else
      {
        rating -= 4500;
      }
    }
    // Below nDefault gives "3", below nMax "2", otherwise "1". Example: 1700 is silver, and
    // 1700-1500=200 is not below 200 but is below 400, so "2". 2900 gives 900 against 400/800, so
    // "1". 3200 gives 200, below 500, so "3".
    tierNumberString = rating < nMax ? (rating < nDefault ? "3" : "2") : "1";
    return tierNumberString;
  }
  public static void ToArena()
  {
    // The info coroutine is started and not awaited; the disconnect and scene load follow straight
    // after it.
    CoroutineHandler.Instance.StartCoroutine(GetArenaInfo());
    GameInformation.ToLobby = false;
    GameInformation.SceneName = ArenaStaticData.Arena_Lobby_Scense;
    PhotonNetwork.Disconnect();
    SceneManager.LoadScene(ArenaStaticData.Arena_Lobby_Scense);
  }
  public static void ToLobby()
  {
    // Refreshes stats, shows chat again, clears the arena destination flags, then disconnects and
    // goes through the LoadingScreen scene.
    GameStatsInfo gsInfo = new GameStatsInfo();
    gsInfo.UpdateStatsInfo();
    ChattingManager.Get.gameObject.SetActive(true);
    ArenaStaticData.ToArenaField = false;
    ArenaStaticData.ToArenaLobby = false;
    GameInformation.ToLobby = true;
    PhotonNetwork.Disconnect();
    SceneManager.LoadScene("LoadingScreen");
  }
  public static void ToArenaMatch()
  {
    // Sets isReMatch before leaving, so the lobby scene can see that a rematch was asked for.
    isReMatch = true;
    ToArena();
  }
  /// <summary>
  /// Despite their names, bTeam gets the opposing team's players and rTeam the own team's. The
  /// method always returns null. Its effect is filling the enemy and ally slots.
  /// </summary>
  public static PhotonPlayer GetEnemyPlayer()
  {
    PhotonPlayer enemy = null;
    bool myTeam = PhotonNetwork.isMasterClient;
    PhotonPlayer[] bTeam = null;
    PhotonPlayer[] rTeam = null;
    switch (ArenaStaticData.m_eTeam)
    {
      case eTeam.Blue:
        {
          bTeam = roomRedPlayer.ToArray();
          rTeam = roomBluePlayer.ToArray();
        }
        break;
      case eTeam.Red:
        {
          bTeam = roomBluePlayer.ToArray();
          rTeam = roomRedPlayer.ToArray();
        }
        break;
    }
    SetEnemySlot(bTeam);
    SetAliasSlot(rTeam);
    return enemy;
  }
  public static void SetEnemySlot(PhotonPlayer enemyPlayer)
  {
    ArenaStaticData.arenaEnemyRandID = (int)enemyPlayer.CustomProperties["PlayerID"];
    ArenaStaticData.arenaEnemyName = enemyPlayer.NickName;
    ArenaStaticData.arenaEnemyLevel = (int)enemyPlayer.CustomProperties["PlayerLevel"];
    ArenaStaticData.arenaEnemyChGen = (int)enemyPlayer.CustomProperties["Gender"];
  }
  /// <summary>
  /// A one-player team goes into the 1v1 enemy fields. Otherwise players fill the three-slot team
  /// arrays index by index, so more than three players would throw.
  /// </summary>
  public static void SetEnemySlot(PhotonPlayer[] enemyPlayers)
  {
    int nCount = enemyPlayers.Length;

    if (nCount == 1)
    {
      SetEnemySlot(enemyPlayers[0]);
      return;
    }
    for (int i = 0; i < nCount; i++)
    {
      ArenaStaticData.arenaEnemyTeamRandID[i] = (int)enemyPlayers[i].CustomProperties["PlayerID"];
      ArenaStaticData.arenaEnemyTeamName[i] = enemyPlayers[i].NickName;
      ArenaStaticData.arenaEnemyTeamLevel[i] = (int)enemyPlayers[i].CustomProperties["PlayerLevel"];
      ArenaStaticData.arenaEnemyTeamChGen[i] = (int)enemyPlayers[i].CustomProperties["Gender"];
    }
  }
  /// <summary>
  /// Fills the ally slot arrays in list order, using the same keys as the enemy slots.
  /// </summary>
  public static void SetAliasSlot(PhotonPlayer[] aliasPlayer)
  {
    int nCount = aliasPlayer.Length;

    for (int i = 0; i < nCount; i++)
    {
      ArenaStaticData.arenaAliasTeamRandID[i] = (int)aliasPlayer[i].CustomProperties["PlayerID"];
      ArenaStaticData.arenaAliasTeamName[i] = aliasPlayer[i].NickName;
      ArenaStaticData.arenaAliasTeamLevel[i] = (int)aliasPlayer[i].CustomProperties["PlayerLevel"];
      ArenaStaticData.arenaAliasTeamChGen[i] = (int)aliasPlayer[i].CustomProperties["Gender"];
    }
  }
  /// <summary>
  /// Writes PlayerID, PlayerLevel and Gender straight into the local CustomProperties hashtable,
  /// instead of calling SetCustomProperties as SaveProperties does.
  /// </summary>
  public static void SetPlayerCustomProperties()
  {
    String[] keyArray = new string[3] { "PlayerID", "PlayerLevel", "Gender" };

    for (int i = 0; i < keyArray.Length; i++)
    {
      if (PhotonNetwork.player.CustomProperties.ContainsKey(keyArray[i]))
      {
        PhotonNetwork.player.CustomProperties.Remove(keyArray[i]);
      }
    }
    PhotonNetwork.player.CustomProperties[keyArray[0]] = GameInformation.UserIDRandNumber;
    PhotonNetwork.player.CustomProperties[keyArray[1]] = GameInformation.PlayerLevel;
    PhotonNetwork.player.CustomProperties[keyArray[2]] = GameInformation.CharacterPlayer;
  }
  public static void TeamListReset()
  {
    roomBluePlayer = new List<PhotonPlayer>();
    roomRedPlayer = new List<PhotonPlayer>();
  }
  /// <summary>
  /// Only these fields are reset. isReMatch, isJoiner, isMaster, judg and the AI arrays keep their
  /// values.
  /// </summary>
  public static void ResetHandleData()
  {
    isUser = 0;
    iCount = 0;
    PlayerCountForWait = 0;
    aiPlayerData = null;
    MatchingDone = false;
    TeamListReset();
  }
}
/// <summary>
/// Stat snapshot of a player, carried between clients as JSON under the "ArenaData" property.
/// </summary>
[Serializable]
public struct ArenaPlayerData
{
  public int Level;
  public float Def;
  public float MaxHp;
  public float Hp;
  public float MaxMp;
  public float Mp;
  public float AttackMin;
  public float AttackMax;
  public float HitRate;
  public float Dodge;
  public float CriticalRate;
  public float CriticalDamage;
  public float StunRate;
  public float FreezenRate;
  public float PoisonRate;
  public float SkillDamageBonus;
  public string Team2;
  public eTeam Team;
  public float AddSkillBonusDMG;
  public float AddCritRate;
  public SKILL[] EquipSkills;
  public PetItem[] petItem;
  public struct SKILL
  {
    public int Skill_Id;
    public int Skill_Level;
    public float SkillMultiplierUsed;
    /// <summary>
    /// The bool parameter is ignored. The constructor only sets every field to zero.
    /// </summary>
    public SKILL(bool fff = false)
    {
      this.Skill_Id = 0;
      this.Skill_Level = 0;
      this.SkillMultiplierUsed = 0.0f;
    }
  }
  /// <summary>
  /// Get serializes this static LocalData, not the instance it is called on. SaveProperties
  /// therefore publishes LocalData whichever instance calls it.
  /// </summary>
  public static ArenaPlayerData LocalData;
  public string Get { get { return CustomUtility.GetJsonSerializableString(LocalData); } }
  /// <summary>
  /// Ignores the current instance and returns a new struct parsed from the JSON.
  /// </summary>
  public ArenaPlayerData Converter(string data)
  {
    return JsonUtility.FromJson<ArenaPlayerData>(data);
  }
  /// <summary>
  /// Copies the current character's stats from GameInformation, starting Hp and Mp at their
  /// maximums. HitRate adds the equipment bonus. The crit rate is computed from Dexterity plus the
  /// weapon's crit and the bonus crit.
  /// </summary>
  public void SetProperties()
  {
    Level = GameInformation.PlayerLevel;
    MaxHp = GameInformation.MaxHp;
    Hp = GameInformation.MaxHp;
    MaxMp = GameInformation.MaxMp;
    Mp = GameInformation.MaxMp;
    AttackMin = GameInformation.AttackMin;
    AttackMax = GameInformation.AttackMax;
    Def = GameInformation.ArmorPoints;
    HitRate = GameInformation.HitRate + EquipmentDataHandlerVer2.Instance.GetItemHitRate();
    Dodge = GameInformation.Dodge;
    CriticalRate = GameFormulas.Instance.PlayerCritRate(GameInformation.Dexterity, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.critRate + GameInformation.CriticalRateBonus);
    CriticalDamage = GameInformation.CriticalDamage;
    StunRate = GameInformation.StunBonus + GameInformation.PetAdditionalStunToPlayer;
    FreezenRate = GameInformation.FreezeBonus + GameInformation.PetAdditionalFreezeToPlayer;
    PoisonRate = GameInformation.PoisonBonus + GameInformation.PetAdditionalPoisonToPlayer;
    SkillDamageBonus = GameInformation.SkillDamageBonus;
    Team2 = ArenaStaticData.MyTeamName;
    Team = ArenaStaticData.m_eTeam;
    AddSkillBonusDMG = GameInformation.PetAdditionalSkillBonusDamageToPlayer;
    AddCritRate = GameInformation.PetAdditionalCritRateToPlayer;

    int i = 0;
    // Sized to the equipped slot count and filled in slot order.
    EquipSkills = new SKILL[SkillsDataHandler.Instance.EquippedSkillsSlotList.Count];
    foreach (SkillsSlot skillItem in SkillsDataHandler.Instance.EquippedSkillsSlotList)
    {
      EquipSkills[i].Skill_Id = skillItem.SkillItemData.skillID;
      EquipSkills[i].Skill_Level = skillItem.SkillItemData.skillLevel;
      EquipSkills[i].SkillMultiplierUsed = skillItem.SkillItemData.currentSkillDamageMultiplier;
      i++;
    }
    i = 0;
    // Sized to every pet slot, but empty slots (itemID 0) are skipped without advancing i. Filled
    // pets end up packed at the front. Example: slots [A, empty, B] give [A, B, default].
    petItem = new PetItem[PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count];
    foreach (PetEquipmentSlot petitem in PetPVEEquipmentDataHandler.Instance.PetEquipSlotList)
    {
      if (petitem.PetItemData.itemID == 0)
        continue;
      petItem[i] = petitem.PetItemData;
      i++;
    }



  }
  public static ExitGames.Client.Photon.Hashtable playerProps;
  /// <summary>
  /// Builds a fresh table of view ID, name, gender, ID, Ready=false and LocalData's JSON, then
  /// sends it. Clear first empties the local table, which drops any keys not rebuilt here, such as
  /// PlayerLevel.
  /// </summary>
  public void SaveProperties()
  {
    playerProps = new ExitGames.Client.Photon.Hashtable();
    playerProps.Add("ViewID", GameInformation.MyPhotonView.viewID);
    playerProps.Add("PlayerName", GameInformation.FinalUsername);
    playerProps.Add("Gender", GameInformation.CharacterPlayer);
    playerProps.Add("PlayerID", GameInformation.UserIDRandNumber);
    playerProps.Add("Ready", false);
    playerProps.Add("ArenaData", Get);

    PhotonNetwork.player.CustomProperties.Clear();
    PhotonNetwork.player.SetCustomProperties(playerProps);
  }
}

public static class ArenaRankHandler
{

  private static float itime = 0.0f;
  public static System.Collections.IEnumerator GetArenaRankInfo()
  {
    // Waits until the server's own-ranking request finishes.
    yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Arena.ArenaMyRanking());
    yield break;
  }

  public enum R : int
  {
    RANK,
    ID,
    GENDER,
    NAME,
    POINT
  }
  /// <summary>
  /// The defaults ask for ranks 1 to 5 with isfriend 0. All three values go to the server
  /// unchanged.
  /// </summary>
  public static System.Collections.IEnumerator GetArenaTopRankInfo(int min = 1,int max = 5,int isfriend=0)
  {
    yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Arena.ArenaRanking(min, max, isfriend));
    yield break;
  }
}
/// <summary>
/// Global arena state shared by scenes and handlers, with no instance and no reset of its own.
/// </summary>
public static class ArenaStaticData
{
  public static readonly string Arena_Field_Scense = "ArenaField";
  public static readonly string Arena_Lobby_Scense = "ArenaLobby";
  public static readonly string Arena_Select_Screen = "ArenaSelectPanel";
  public static readonly string Arena_Lobby_Screen = "ArenaLobbyPanel";
  public static readonly string Arena_Matching_Screen = "MatchingPanel";
  public static readonly string Arena_Clear_Screen = "ArenaClearScreen";
  public static readonly string Arena_Match_Name_1Vs = "1 VS 1 개인전";
  public static readonly string Arena_Match_Name_1cVs = "1 VS 1 동료전";
  public static readonly string Arena_Match_Name_3Vs = "3 VS 3 비동료전";
  public static readonly string Arena_Room_Name_1Vs = "1VS1";
  public static readonly string Arena_Room_Name_1cVs = "1CVS1C";
  public static readonly string Arena_Room_Name_3Vs = "3VS3";

  public static string Arena_Field { get { return Arena_Field_Scense; } }
  public static string Arena_Lobby { get { return Arena_Lobby_Scense; } }

  public static readonly string Arena_BGM_1 = "Arena 1 - mmo";
  public static readonly string Arena_BGM_2 = "Arena 2 - mmo";

  public static readonly string Arena_Defeat_SFX = "Arena Defeat Sound";

  public static readonly string Arena_Clear_Win_Skel = "Arena Cleared Success_SkeletonData";
  public static readonly string Arena_Clear_Defeat_Skel = "Arena Clear Defeat_SkeletonData";

  public static readonly string Arena_Clear_Win_Anim = "stage cleared success";
  public static readonly string Arena_Clear_Defeat_Anim = "stage clear defeat";

  /// <summary>
  /// Each start position is paired with the flip flag below it for that side.
  /// </summary>
  public static readonly Vector3 g_LeftStart = new Vector3(-1506f, -17f, 10.9f);
  public static readonly bool g_LeftFlipX = true;
  public static readonly Vector3 g_RightStart = new Vector3(295.50f, -17f, 10.9f);
  public static readonly bool g_RightFlipX = false;

  public static readonly float ArenaSpawn1_x = -15.36f;
  public static readonly float ArenaSpawn2_x = 13.8f;
  public static readonly float atkAreaY = 0.8f;
  public static readonly float SizeMultiple = 1.3f;
  public static readonly string EnemyTag = "EnemyParent";
  public static readonly string Team2 = "RedTeam";
  public static readonly string Team1 = "BlueTeam";

  public static string Team1Channel = "Arena Channel Blue";
  public static string Team2Channel = "Arena Channel Green";
  public static string CenterChannel = "Arena Channel";

  /// <summary>
  /// Selects which team list counts as the own team in GetAiData and GetEnemyPlayer.
  /// </summary>
  public static eTeam m_eTeam = eTeam.none;
  public static int posIndex = -1;
  public static string MyTeamName = string.Empty;

  public static bool ToArenaLobby { get; set; }
  public static bool ToArenaField { get; set; }
  public static int ArenaMedal { get; set; }

  public static int ArenaRating1 { get; set; }
  public static int Arena1Win { get; set; }
  public static int Arena1Defeate { get; set; }
  public static int ArenaRating1c { get; set; }
  public static int Arena1cWin { get; set; }
  public static int Arena1cDefeate { get; set; }

  public static int ArenaRating3c { get; set; }
  public static int Arena3cWin { get; set; }
  public static int Arena3cDefeate { get; set; }
  public static int ArenaRating3 { get; set; }
  public static int Arena3Win { get; set; }
  public static int Arena3Defeate { get; set; }

  public static int arenaEnemyRandID { get; set; }
  public static string arenaEnemyName { get; set; }
  public static int arenaEnemyLevel { get; set; }
  public static int arenaEnemyChGen { get; set; }

  public static bool ArenaRankUpdate { get; set; }
  public static int ArenaMyRank { get; set; }
  public static int[] ArenaRank { get; set; }
  public static int[] ArenaRankPoint { get; set; }
  public static int[] ArenaRankID { get; set; }
  public static int[] ArenaRankGender { get; set; }
  public static string[] ArenaRankName { get; set; }
  #region matchdata
  public static List<TempPlayerData> g_Team_1 = new List<TempPlayerData>();
  public static List<TempPlayerData> g_Team_2 = new List<TempPlayerData>();
  #endregion
  #region RandID
  /// <summary>
  /// GetRating reads m_eMatchKind, while the other getters read the is* flags. All of them are set
  /// separately.
  /// </summary>
  public static eMatchKind m_eMatchKind = eMatchKind.none;
  public static bool is1VS1 = false;
  public static bool is1cVS1c = false;
  public static bool is3VS3 = false;
  public static bool is3cVS3c = false;
  /// <summary>
  /// Three slots per team, indexed by position in the room's team list.
  /// </summary>
  public static int[] arenaEnemyTeamRandID = new int[3];
  public static string[] arenaEnemyTeamName = new string[3];
  public static int[] arenaEnemyTeamLevel = new int[3];
  public static int[] arenaEnemyTeamChGen = new int[3];
  public static int[] arenaAliasTeamRandID = new int[3];
  public static string[] arenaAliasTeamName = new string[3];
  public static int[] arenaAliasTeamLevel = new int[3];
  public static int[] arenaAliasTeamChGen = new int[3];
  #endregion
  public static int CompanionCount = 0;
  public static int DumyCount = 0;
}
//싱글턴
public class Single<Tclass> : MonoBehaviour where Tclass : class
{
  private static Tclass instance;
  /// <summary>
  /// Lazily returns the first scene object of Tclass. If none exists, it creates a GameObject named
  /// after the type, adds the component and caches it.
  /// </summary>
  public static Tclass Get
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType(typeof(Tclass)) as Tclass;
        if (instance == null)
        {
          GameObject obj = new GameObject(typeof(Tclass).ToString());
          instance = obj.AddComponent(typeof(Tclass)) as Tclass;
        }
      }
      return instance;
    }
  }
}


/// <summary>
/// Pairs a name-to-GameObject pool with m_ActiveScreen, a list used as a stack of open screen names
/// for back navigation.
/// </summary>
[Serializable]
public class SerializableDictionary
{
  [SerializeField]
  private Dictionary<string, GameObject> UIPrefabPool = new Dictionary<string, GameObject>();

  [SerializeField]
  public List<string> m_ActiveScreen = new List<string>();

  /// <summary>
  /// Throws if the name was never added. When the stored object is null, for example after it was
  /// destroyed, the screen is loaded again from Resources "Arena/Prefabs/" plus the name under
  /// uiRoot, with "(Clone)" stripped.
  /// </summary>
  public GameObject this[string data]
  {
    get
    {
      if (UIPrefabPool[data] == null)
      {
        GameObject ss = GameObject.Instantiate(Resources.Load("Arena/Prefabs/" + data) as GameObject, ArenaUIManager.uiRoot);
        if (ss.name.Contains("(Clone)"))
          ss.name = ss.name.Replace("(Clone)", string.Empty);
        UIPrefabPool[data] = ss;
      }
      return UIPrefabPool[data];
    }
  }
  public string this[int data]
  {
    get
    {
      return m_ActiveScreen[data];
    }
  }
  /// <summary>
  /// A known name reactivates the stored object and ignores _obj. A new name activates and stores
  /// _obj. The name is pushed on the stack either way, so repeats can appear in it.
  /// </summary>
  public void Add(string _name, GameObject _obj)
  {
    if (UIPrefabPool.ContainsKey(_name))
    {
      UIPrefabPool[_name].gameObject.SetActive(true);
    }
    else
    {
      _obj.SetActive(true);
      UIPrefabPool.Add(_name, _obj);
    }
    m_ActiveScreen.Add(_name);
  }
  public void Remove(string _name)
  {
    // List.Remove drops only the first matching entry from the stack.
    UIPrefabPool.Remove(_name);
    m_ActiveScreen.Remove(_name);
  }
  public bool ContainsKey(string _name)
  {
    return UIPrefabPool.ContainsKey(_name);
  }
  /// <summary>
  /// Replaces both containers without destroying or hiding the screens they held.
  /// </summary>
  public void Clear()
  {
    UIPrefabPool = new Dictionary<string, GameObject>();
    m_ActiveScreen = new List<string>();
  }
  /// <summary>
  /// Hides the top screen, pops it, and shows the one below. An already empty stack throws on the
  /// first line, outside the try.
  /// </summary>
  public void OnBack()
  {
    UIPrefabPool[m_ActiveScreen[m_ActiveScreen.Count - 1]].gameObject.SetActive(false);
    m_ActiveScreen.RemoveAt(m_ActiveScreen.Count - 1);
    // Once the last screen is popped, index -1 throws here. The catch then empties the pool and
    // returns to the lobby through LoadingScreen, without the stats refresh or chat step of
    // ArenaHandler.ToLobby.
    try
    {
      UIPrefabPool[m_ActiveScreen[m_ActiveScreen.Count - 1]].gameObject.SetActive(true);
    }
    catch
    {
      Clear();
      ArenaStaticData.ToArenaField = false;
      ArenaStaticData.ToArenaLobby = false;
      GameInformation.ToLobby = true;
      PhotonNetwork.Disconnect();
      Application.LoadLevel("LoadingScreen");
    }
  }
}

public class ArenaUIManager : Single<ArenaUIManager>
{

  /// <summary>
  /// A separate static from Single's instance. It caches the UIRoot object.
  /// </summary>
  private static GameObject instance;
  public GameObject arenaHUD;
  private GameObject[] ResourceScreen;
  public Button Backbutton;
  public static Button g_Backbutton;
  [SerializeField]
  public SerializableDictionary S_Dictionary = new SerializableDictionary();
  /// <summary>
  /// Finds "UIRoot" by name, or creates an empty one if it is missing.
  /// </summary>
  public static Transform uiRoot
  {
    get
    {
      if (instance == null)
      {
        instance = GameObject.Find("UIRoot");
        if (instance == null) instance = new GameObject("UIRoot");
      }
      return instance.transform;
    }
  }
  private void Awake()
  {
    // Removes every listener already on the back button, then exposes the button statically.
    Backbutton.onClick.RemoveAllListeners();
    g_Backbutton = Backbutton;
  }
  // Use this for initialization
  void Start()
  {

    // Moves UIRoot to the scene root as first sibling, opens the select screen, hides the HUD and
    // connects to Photon with version "0.1".
    uiRoot.parent = null;
    uiRoot.SetAsFirstSibling();
    Show(ArenaStaticData.Arena_Select_Screen);
    HideHUD();
    PhotonNetwork.ConnectUsingSettings("0.1");

  }
  // Update is called once per frame
  void Update()
  {
    // Every frame spent disconnected starts another ConnectUsingSettings call.
    if (!PhotonNetwork.connected)
      PhotonNetwork.ConnectUsingSettings("0.1");

  }
  void FixedUpdate()
  {
  }
  /// <summary>
  /// Goes through the pool indexer, which may instantiate the screen again, then hides it. The
  /// active-screen stack is left unchanged.
  /// </summary>
  public bool OnBack(string _name)
  {
    if (S_Dictionary.ContainsKey(_name))
    {
      S_Dictionary[_name].SetActive(false);
      return true;
    }
    return false;
  }
  public void Show(string _name)
  {
    // Opens screens through UIScreenManager, not through S_Dictionary.
    UIScreenManager.Instance.Show(_name);
  }
  public void OnBackButtonClick()
  {
  }
  public void GotoLobby()
  {
    // The pool is emptied before the scene changes.
    S_Dictionary.Clear();
    ArenaHandler.ToLobby();
  }
  public void HideHUD()
  {
    arenaHUD.SetActive(false);
  }
  public void ShowHUD()
  {
    arenaHUD.SetActive(true);
  }
}

/// <summary>
/// Only an exception from the first lookup leads to AddView. AddView takes the object's PhotonView,
/// adds U to that GameObject, and returns null if this fails as well.
/// </summary>
public class DataView<U> where U : Photon.MonoBehaviour
{
  public static U GetView<T>(T obj)
  {
    try
    {
      U view = CustomUtility.GetComponent<U, T>(obj);
      return view;
    }
    catch
    {
      return AddView<T>(obj);
    }
  }
  private static U AddView<T>(T obj)
  {
    try
    {
      PhotonView view = CustomUtility.GetComponent<PhotonView, T>(obj);
      U status = view.gameObject.AddComponent<U>();
      return status;
    }
    catch
    {
      return null;
    }
  }
}
