/*
 * Switches Kutum's two damage colliders per attack: the capsule for normal attacks and the sphere
 * for skills, with both off at start and after any completed animation. InitContainBoss also sets
 * rangeDistance2 to 5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyControlEvent_StageBoss_Kutum : EnemyControlEvent_StageBoss_Base 
{
	/// <summary>
	/// Both colliders are turned off only after the timing coroutine ends, so a hit stays possible
	/// for the whole animation.
	/// </summary>
	public override IEnumerator CompleteAnim (string DoneAnim, bool idleAfterFlee, float divisor = 1, int skillRand = -1, string skillName = "")
	{
		yield return StartCoroutine(m_pStageBoss.CompleteAnimTimeScale (DoneAnim, divisor));

		m_pStageBoss.Damage.GetComponent<CapsuleCollider> ().enabled = false;
		m_pStageBoss.Damage.GetComponent<SphereCollider> ().enabled = false;
	}

	public override void EnemyAttackAnimRand0 ()
	{
		m_pStageBoss.Damage.GetComponent<CapsuleCollider> ().enabled = true;
		m_pStageBoss.Damage.GetComponent<SphereCollider> ().enabled = false;
	}

	public override void EnemySkillAnim ()
	{
		m_pStageBoss.Damage.GetComponent<CapsuleCollider> ().enabled = false;
		m_pStageBoss.Damage.GetComponent<SphereCollider> ().enabled = true;
	}

	public override void InitContainBoss ()
	{
		m_pStageBoss.Damage.GetComponent<CapsuleCollider> ().enabled = false;
		m_pStageBoss.Damage.GetComponent<SphereCollider> ().enabled = false;
		m_pStageBoss.rangeDistance2 = 5f;
	}
}
