/*
 * Supplies the default stage-boss behaviour that the per-boss subclasses override, all acting on
 * the EnemyControlEvent_StageBoss set through Link. Most hooks are empty; the rest start the
 * bullet sprite sheet with an empty name, return unit scale, choose a bullet spawn height, wait on
 * the boss's CompleteAnimTimeScale coroutine, or return fixed, random or passed-through values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class EnemyControlEvent_StageBoss_Base : MonoBehaviour 
{
	public EnemyControlEvent_StageBoss m_pStageBoss; 

	/// <summary>
	/// Must run before any member that reads m_pStageBoss, or that member throws.
	/// </summary>
	public void Link (EnemyControlEvent_StageBoss _pStageBoss) 
	{
		m_pStageBoss = _pStageBoss;
	} 

	public virtual void InstantiateBullet_SpriteSheet (SpriteSheetAnimation anim, float distance, EnemyBullet enemyBullet)
	{
		anim.StartAnim (distance, enemyBullet.bulletSpeed, string.Empty);
	}

	public virtual Vector3 SpriteScale (string anim = "")
	{
		return Vector3.one;
	}

	/// <summary>
	/// Bosses named in AirAttack fire from their own position, those in EndOfFrame from height 4.6,
	/// and all others from y 0; both arguments are ignored here.
	/// </summary>
	public virtual Vector3 InstantiateBulletPosition (string attackAnim = "", int count = 0)
	{
		if (m_pStageBoss.AirAttack.Contains (this.name)) {
			return new Vector3 (transform.position.x, transform.position.y, transform.position.z);
		} else if (m_pStageBoss.EndOfFrame.Contains (this.name)) {
			return new Vector3 (transform.position.x, 4.6f, transform.position.z);
		}
		return new Vector3 (transform.position.x, 0, transform.position.z);
	}

	public virtual void CompleteAnim_IdleHit ()
	{
	}

	/// <summary>
	/// Runs the boss's coroutine on this component and resumes only when it finishes.
	/// </summary>
	public virtual IEnumerator CompleteAnim (string DoneAnim, bool idleAfterFlee, float divisor = 1, int skillRand = -1, string skillName = "")
	{
		yield return StartCoroutine(m_pStageBoss.CompleteAnimTimeScale (DoneAnim, divisor));
	}

	public virtual void EnemyAttackAnimRand2 ()
	{
	}

	public virtual void EnemyAttackAnimRand1 ()
	{
	}

	public virtual void EnemyAttackAnimRand0 ()
	{
	}

	/// <summary>
	/// Ignores _nRand; integer Random.Range excludes 2, so the result is 0 or 1.
	/// </summary>
	public virtual int EnemyAttackAnimRand (int _nRand)
	{
		return Random.Range (0, 2);
	}

	public virtual void EnemySkillAnim ()
	{
	}

	public virtual int MoveEnemyRand (int _nRand)
	{
		return _nRand;
	}

	public virtual void InitContainBoss ()
	{
	}

	public virtual void StageBossRange ()
	{
	}

	public virtual void SetSkill (string SkillAnim, float totNumAttack, List <float> frameAtk)
	{
	}

	public virtual void Init ()
	{
	}

	public virtual void WalkToPlayer ()
	{
	}

	/// <summary>
	/// Returns 0 without invoking func.
	/// </summary>
	public virtual int FuncValue (System.Func<int> func)
	{
		return 0;
	}

	public virtual void ActionValue (System.Action action)
	{
	}

	public virtual void LinkValue ()
	{
	}

	public virtual void SetValue ()
	{
	}
}
