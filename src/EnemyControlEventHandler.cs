/*
 * Forwards an enemy's setup, update and trigger calls to a behaviour component picked by monster
 * type. InitAwake must run first, since it creates m_pCore and every other method calls through
 * m_pCore, which is null until then.
 */
using UnityEngine;

public class EnemyControlEventHandler : MonoBehaviour 
{
    public EnemyControlEvent_Base m_pCore = null;

    public void InitAwake( EnemyControlEvent _pEnemyControlEvent )
	{
        m_pCore = this.GetMonsterType( _pEnemyControlEvent );
		m_pCore.InitAwake( _pEnemyControlEvent );
	}

	public void InitOnEnable()
	{
        m_pCore.InitOnEnable();
	}

	public void Init( EnemyControlEvent _pEnemyControlEvent )
	{
		m_pCore.Init( _pEnemyControlEvent );
	}

	public void Run()
	{
		m_pCore.Run();
	}

	public void RunFixed()
	{
        m_pCore.RunFixed();
	}

    public void RunOnTriggerEnter(Collider col)
    {
        m_pCore.RunOnTriggerEnter(col);
    }

    public void RunOnTriggerExit(Collider col)
    {
        m_pCore.RunOnTriggerExit(col);
    }
	
	/// <summary>
	/// STAGE_BOSS adds EnemyControlEvent_StageBoss; NORMAL, END and any other value add
	/// EnemyControlEvent_Stage. Each call adds another component to the object.
	/// </summary>
	public EnemyControlEvent_Base GetMonsterType( EnemyControlEvent _pEnemyControlEvent )
	{
		switch( _pEnemyControlEvent.m_eMonsterType )
		{
            case EnemyControlEvent.EMonsterType.NORMAL: return this.gameObject.AddComponent< EnemyControlEvent_Stage >();
            case EnemyControlEvent.EMonsterType.STAGE_BOSS: return this.gameObject.AddComponent< EnemyControlEvent_StageBoss > ();
            case EnemyControlEvent.EMonsterType.END: return this.gameObject.AddComponent< EnemyControlEvent_Stage >();
			default: return this.gameObject.AddComponent< EnemyControlEvent_Stage >();
		}
	}
}
