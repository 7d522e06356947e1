/*
 * Keeps the lobby and battle chat macro strings in one static group and stores it in PlayerPrefs
 * as JSON. On Awake, a first run (the FirstStart int is not 1) fills the four slots of each list
 * from MacroFirstData's static defaults and saves them at once. Later runs load the saved JSON
 * instead, falling back to empty slots when nothing is stored or parsing fails. Other code edits
 * ChatingMacro in place and then calls Save to write it back.
 */
using UnityEngine;

[System.Serializable]
// 마크로 그룹
public struct ChatingMacroGroup
{
    public string[] LobbyMacro;
    public string[] BattleMacro;

    /// <summary>
    /// Allocates both arrays at iSize and puts an empty string in every slot, so no slot starts out
    /// null; the default of 4 matches the four fixed assignments in MacroString.Awake.
    /// </summary>
    public ChatingMacroGroup(int iSize = 4)
    {
        LobbyMacro = new string[iSize];
        BattleMacro = new string[iSize];

        for (int i = 0; i < iSize; i++)
        {
            LobbyMacro[i] = string.Empty;
            BattleMacro[i] = string.Empty;
        }
    }
}

// 마크로의 정보
public class MacroString : MonoBehaviour
{
    public enum CharStatus
    {
        LOBBY,
        BATTLE
    }

    /// <summary>
    /// Chooses which list, LobbyMacro or BattleMacro, the settings panel reads and writes; as a
    /// static it starts at LOBBY, the first enum value.
    /// </summary>
    public static CharStatus status;

    // 실제 마크로 리스트
    public static ChatingMacroGroup ChatingMacro;

    // 마크로 게임당 생성 갯수
    private readonly int ChatingCount = 4;


    /// <summary>
    /// The storage key is data_key followed by version, giving "macro_string1"; changing version
    /// moves to a new key, and the data under the old key is no longer read.
    /// </summary>
    private static readonly int version = 1;
    private static readonly string data_key = "macro_string"; 
    

    private void Awake()
    {
        ChatingMacro = new ChatingMacroGroup(ChatingCount);
        // GetInt returns 0 for a missing key, so a fresh install takes the first branch.
        int First = PlayerPrefs.GetInt("FirstStart");
        if (First != 1)
        {
            PlayerPrefs.SetInt("FirstStart", 1);
            ChatingMacro.LobbyMacro[0] = MacroFirstData.LobbyMacroOne;
            ChatingMacro.LobbyMacro[1] = MacroFirstData.LobbyMacroTwo;
            ChatingMacro.LobbyMacro[2] = MacroFirstData.LobbyMacroThree;
            ChatingMacro.LobbyMacro[3] = MacroFirstData.LobbyMacroFour;

            ChatingMacro.BattleMacro[0] = MacroFirstData.BattleMacroOne;
            ChatingMacro.BattleMacro[1] = MacroFirstData.BattleMacroTwo;
            ChatingMacro.BattleMacro[2] = MacroFirstData.BattleMacroThree;
            ChatingMacro.BattleMacro[3] = MacroFirstData.BattleMacroFour;
            // Saving right away means the next launch, which takes the else branch, finds these
            // defaults stored.
            Save();
        }
        else

        {
            ChatingMacro = GetData(data_key + version);
        }
    }

    // 데이터를 json으로 저장
    private static void SaveData(string key, object value)
    {
        string json = JsonUtility.ToJson(value);
        PlayerPrefs.SetString(key, json);
    }
    public static void Save()
    {
        SaveData(data_key + version, ChatingMacro);
    }

    // json 데이터를 가져오기.
    private ChatingMacroGroup GetData(string key)
    {
        ChatingMacroGroup datas = new ChatingMacroGroup(ChatingCount);
        try
        {
            var json = PlayerPrefs.GetString(key);
            // Throwing on an empty string sends the no-data case into the same catch as a JSON
            // parse error, so both end in four empty slots.
            if (json == string.Empty)
            {
                throw new System.Exception("No data", new System.Exception("PlayerPrefs.GetString == NoData"));
            }
            else
            {
                datas = JsonUtility.FromJson<ChatingMacroGroup>(json);
            }
        }
        catch (System.Exception e)
        {
            datas = new ChatingMacroGroup(ChatingCount);
        }
        return datas;
    }
}
