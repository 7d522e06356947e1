/*
 * A lazily created singleton. Its only method, EnemyTest, accepts stage, spawn and monster
 * parameters and has an empty body.
 */
using UnityEngine;

public class EnemyStageData
{
    private static EnemyStageData _instance;

    private EnemyStageData()
    {
        _instance = this;
    }

    public static EnemyStageData Instance
    {
        get
        {
            if (_instance == null)
                _instance = new EnemyStageData();
            return _instance;
        }
    }

    public void EnemyTest(int stageLevel = 0, int spawnCount = 0, int monsterType = 0, int monsterTypeCount = 0) { }
}
