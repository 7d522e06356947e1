/*
 * Lazily created ScriptableObject singleton holding four base monster stats: HP, defence, and
 * minimum and maximum damage. They are plain get/set properties that start at 0 until something
 * assigns them.
 */
using UnityEngine;

public class MonsterPerStageDataHandler : ScriptableObject
{
    private static MonsterPerStageDataHandler instance;

    private int  baseHP;
    private int  baseDef;
    private int  baseDamageMin;
    private int  baseDamageMax;

    /// <summary>
    /// Construction stores the new object as the instance, and the getter calls
    /// ScriptableObject.CreateInstance only when no instance is stored.
    /// </summary>
    private MonsterPerStageDataHandler() { instance = this; }

    public static MonsterPerStageDataHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ScriptableObject.CreateInstance(typeof(MonsterPerStageDataHandler)) as MonsterPerStageDataHandler;
            }

            return instance;
        }
    }

    public int BaseHP
    {
        get { return baseHP; }
        set { baseHP = value; }
    }

    public int BaseDef
    {
        get { return baseDef; }
        set { baseDef = value; }
    }

    public int BaseDamageMin
    {
        get { return baseDamageMin; }
        set { baseDamageMin = value; }
    }

    public int BaseDamageMax
    {
        get { return baseDamageMax; }
        set { baseDamageMax = value; }
    }
}
