/*
 * Wraps an EnemyInfo with Init, Run and InitSoundDelay hooks that do nothing here. GetEnemyInfo
 * picks the subclass from the monster type on that object's EnemyControlEvent.
 */
using System;
using UnityEngine;

public class EnemyInfo_Base
{
    public EnemyInfo m_pEnemyInfo;

    public EnemyInfo_Base(EnemyInfo _pEnemyInfo)
    {
        m_pEnemyInfo = _pEnemyInfo;
    }

    public virtual void Init() { }

    public virtual void Run() { }

    public virtual void InitSoundDelay(string _strName) { }

    /// <summary>
    /// NORMAL yields EnemyInfo_Stage and STAGE_BOSS yields EnemyInfo_StageBoss. Any other type
    /// falls through to the throw.
    /// </summary>
    public static EnemyInfo_Base GetEnemyInfo(EnemyInfo _pEnemyInfo)
    {
        switch (_pEnemyInfo.GetComponent<EnemyControlEvent>().m_eMonsterType)
        {
            case EnemyControlEvent.EMonsterType.NORMAL:
                return new EnemyInfo_Stage(_pEnemyInfo);
            case EnemyControlEvent.EMonsterType.STAGE_BOSS:
                return new EnemyInfo_StageBoss(_pEnemyInfo);
        }

        throw new Exception("_pEnemyInfo<EnemyControlEvent> is NULL");
    }
}
