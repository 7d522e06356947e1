/*
 * King Flamberg's skill-specific sprite scales and bullet spawn points, plus switching of its
 * sphere damage collider. The Damage sphere is turned off for skills and back on for the first
 * normal attack variant, and SetSkill runs the boss's own skill coroutine on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyControlEvent_StageBoss_KingFlamberg : EnemyControlEvent_StageBoss_Base 
{
	/// <summary>
	/// Unknown names, including the empty default, keep unit scale.
	/// </summary>
	public override Vector3 SpriteScale (string anim = "")
	{
		if (anim.Equals ("Skill1"))
			return new Vector3 (2f, 2f, 2f);
		else if (anim.Equals ("Skill2"))
			return new Vector3 (3f, 3f, 3f);
		else if (anim.Equals ("Skill3"))
			return new Vector3 (3f, 2.5f, 2f);

		return Vector3.one;
	}

	public override void EnemySkillAnim ()
	{
		m_pStageBoss.Damage.GetComponent<SphereCollider> ().enabled = false;
	}

	public override void EnemyAttackAnimRand0 ()
	{
		m_pStageBoss.Damage.GetComponent<SphereCollider> ().enabled = true;
	}

	/// <summary>
	/// With FlipX off, Skill1 puts bullet count 0 at x − 10 and count 1 at x − 20, 7 above the
	/// parent; Skill2 sits 6 to the side and 5 above; Skill3 sits straight above at 6; others spawn
	/// at y 0, skipping the base class's AirAttack and EndOfFrame checks.
	/// </summary>
	public override Vector3 InstantiateBulletPosition (string attackAnim = "", int count = 0)
	{
		if (attackAnim.Equals ("Skill1")) {
			float addX = (!m_pStageBoss.enemy.skeleton.FlipX) ? -10 : 10;
			return new Vector3 (transform.position.x + (addX * (count + 1)), m_pStageBoss.parentTransform.position.y + 7, transform.position.z);
		} else if (attackAnim.Equals ("Skill2")) {
			float addX = (!m_pStageBoss.enemy.skeleton.FlipX) ? -6 : 6;
			return new Vector3 (transform.position.x + (addX), m_pStageBoss.parentTransform.position.y + 5, transform.position.z);
		} else if (attackAnim.Equals ("Skill3")) {
			return new Vector3 (transform.position.x, m_pStageBoss.parentTransform.position.y + 6, transform.position.z);
		}

		return new Vector3 (transform.position.x, 0, transform.position.z);
	}

	public override IEnumerator CompleteAnim (string DoneAnim, bool idleAfterFlee, float divisor = 1, int skillRand = -1, string skillName = "")
	{
		yield return StartCoroutine(m_pStageBoss.CompleteAnimTimeScale (DoneAnim, divisor));
	}

	public override void SetSkill (string SkillAnim, float totNumAttack, List <float> frameAtk)
	{
		StartCoroutine (m_pStageBoss.SetSkill (SkillAnim, totNumAttack, frameAtk));
	}
}
