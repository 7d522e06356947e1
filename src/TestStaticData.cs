/*
 * Static data shared across scenes for team play: the local team, channel names per team, the
 * guild scene name, spawn points with their facing, per-team player lists, and the two counters
 * that PhotonStaticData sends over the network.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TestStaticData
{
    public enum eTeam
    {
        none,
        blue,
        Green
    }
    public static eTeam m_eTeam;

    public static string Team1Channel = "Guild Wars Channel Blue";
    public static string Team2Channel = "Guild Wars Channel Green";
    public static string CenterChannel = "Guild Wars Channel";

    public static string GuildWar_SceneName = "Guild Wars2";


    /// <summary>
    /// The left spawn faces with FlipX true and the right spawn with FlipX false.
    /// </summary>
    public static readonly Vector3 g_LeftStart = new Vector3(-1506f, -17f, 10.9f);
    public static readonly bool g_LeftFlipX = true;

    public static readonly Vector3 g_RightStart = new Vector3(295.5f, -17f, 10.9f);
    public static readonly bool g_RightFlipX = false;


    public static List<TempPlayerData> g_Team_1 = new List<TempPlayerData>();
    public static List<TempPlayerData> g_Team_2 = new List<TempPlayerData>();


    public static int CompanionCount;
    public static int DumyCount;
}


public class TempPlayerData
{
    public string NickName;
    public float Hp;
    public float Mp;

    public float MaxHp;
    public float MaxMp;

    public int Level;
   

    /// <summary>
    /// The argument order is name, hp, maxhp, mp, maxmp, level, unlike the field order, so callers
    /// must pass each maximum right after its current value.
    /// </summary>
    public TempPlayerData(string nick_name, float hp, float maxhp, float mp, float maxmp, int level)
    {
        NickName = nick_name;
        Hp = hp;
        Mp = mp;

        Level = level;

        MaxHp = maxhp;
        MaxMp = maxmp;

        
    }
}
