/*
 * Base for the enemy behaviours driven by EnemyControlEventHandler; every hook is an empty virtual
 * method, so a subclass overrides only the ones it needs.
 */
using UnityEngine;

public class EnemyControlEvent_Base : MonoBehaviour
{
	public virtual void InitAwake( EnemyControlEvent _pEnemyControlEvent )
	{
	}

	public virtual void InitOnEnable()
	{
	}

	public virtual void Init( EnemyControlEvent _pEnemyControlEvent )
	{
	}

	public virtual void Run()
	{
	}

	public virtual void RunFixed()
	{
	}

    public virtual void RunOnTriggerEnter(Collider col)
    {
    }

    public virtual void RunOnTriggerExit(Collider col)
    {
    }
}
