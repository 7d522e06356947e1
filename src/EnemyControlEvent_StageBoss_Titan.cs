/*
 * Defines the Titan behaviour for the shared stage boss by switching the capsule and sphere
 * colliders on the boss's Damage object, which chooses which attack hitbox is live. StageBossRange
 * sets this object's tag from the closest target's x distance. EnemyAttackAnimRand reads that tag
 * and returns 2 for max range, otherwise a random 0 or 1. Attack 2 plays Attack3 locally, mirrors
 * it to other clients when this is the master client, waits for it to finish, and queues its
 * sound. Finishing an animation or an idle hit turns both hitboxes off.
 */
using System.Collections;
using UnityEngine;

public class EnemyControlEvent_StageBoss_Titan : EnemyControlEvent_StageBoss_Base
{
	public override void CompleteAnim_IdleHit()
	{
		m_pStageBoss.Damage.GetComponent<CapsuleCollider>().enabled = false;
		m_pStageBoss.Damage.GetComponent<SphereCollider>().enabled = false;
	}

	public override IEnumerator CompleteAnim(string DoneAnim, bool idleAfterFlee, float divisor = 1f, int skillRand = -1, string skillName = "")
	{
		// Waits for the boss's own time-scaled completion of the animation before disabling both
		// hitboxes.
		yield return StartCoroutine(m_pStageBoss.CompleteAnimTimeScale(DoneAnim, divisor));
		m_pStageBoss.Damage.GetComponent<CapsuleCollider>().enabled = false;
		m_pStageBoss.Damage.GetComponent<SphereCollider>().enabled = false;
	}

	public override void EnemyAttackAnimRand2()
	{
		m_pStageBoss.EnemyAnim(false, "Attack3", m_pStageBoss.enemyAttackSpeedTimescale);
		// Attack3 uses the capsule hitbox, while attacks 0 and 1 use the sphere.
		m_pStageBoss.Damage.GetComponent<CapsuleCollider>().enabled = true;
		m_pStageBoss.Damage.GetComponent<SphereCollider>().enabled = false;
		// Only the master client sends the RPC, so each client replays the animation once and the
		// view ID tells them which boss plays it.
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
		{
			transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, false, "Attack3", m_pStageBoss.enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID);
		}
		StartCoroutine(m_pStageBoss.CompleteAnim("Attack3", false, 1f, -1, string.Empty));
		// The sound key is built as "StageBoss" + OriginalName + "Attack3" and plays after the
		// enemy's configured Attack3 delay.
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + m_pStageBoss.OriginalName + "Attack3", false, m_pStageBoss.m_pEnemyInfo.Sound_Attack3Delay, 1f);
	}

	public override void EnemyAttackAnimRand1()
	{
		m_pStageBoss.Damage.GetComponent<CapsuleCollider>().enabled = false;
		m_pStageBoss.Damage.GetComponent<SphereCollider>().enabled = true;
	}

	public override void EnemyAttackAnimRand0()
	{
		m_pStageBoss.Damage.GetComponent<CapsuleCollider>().enabled = false;
		m_pStageBoss.Damage.GetComponent<SphereCollider>().enabled = true;
	}

	public override int EnemyAttackAnimRand(int _nRand)
	{
		// Clearing the flag lets the next StageBossRange call retag once more.
		m_pStageBoss.IsTagSwitch = false;
		if (base.gameObject.tag == "EnemyMaxRange")
		{
			return 2;
		}
		// The integer Random.Range excludes its upper bound, so this yields 0 or 1.
		return Random.Range(0, 2);
	}

	public override void WalkToPlayer()
	{
		StageBossRange();
	}

	/// <summary>
	/// Sets this object's tag to "EnemyLongMelee" or "EnemyMaxRange". Pets, networked players and
	/// an offline player are all measured by x distance.
	/// </summary>
	public override void StageBossRange()
	{
		GameObject closestPet = null;
		GameObject closest = null;
		GameObject closestTarget = null;
		GameObject[] arrPetObject = null;
		GameObject[] arrTarget = null;
		float distanceClosestPet = float.PositiveInfinity;
		float distanceClosest = float.PositiveInfinity;
		arrPetObject = GameObject.FindGameObjectsWithTag("PetObject");
		Vector3 position = base.transform.parent.position;
		// Online, every object tagged Player is a candidate. Offline, the single Player is looked
		// up and stored on the boss.
		if (PhotonNetwork.connected)
		{
			arrTarget = GameObject.FindGameObjectsWithTag("Player");
		}
		foreach (GameObject petobj in arrPetObject)
		{
			float curDistance = Mathf.Abs(petobj.transform.position.x - base.transform.parent.position.x);
			if (!(curDistance < distanceClosestPet))
			{
				continue;
			}
			closestPet = petobj;
			distanceClosestPet = curDistance;
		}
		if (PhotonNetwork.connected)
		{
			for (int j = 0; j < arrTarget.Length; j++)
			{
				// Dead players are skipped, so they can never be the closest target.
				if (arrTarget[j].GetComponent<PlayerController>().playerHp <= 0f)
				{
					continue;
				}
				Vector3 diff = arrTarget[j].transform.parent.position - position;
				float curDistance = Mathf.Abs(diff.x);
				if (curDistance < distanceClosest)
				{
					closestTarget = arrTarget[j];
					distanceClosest = curDistance;
				}
			}
		}
		else
		{
			m_pStageBoss.Player = GameObject.FindWithTag("Player");
			float curDistance = Mathf.Abs(m_pStageBoss.Player.transform.parent.position.x - base.transform.parent.position.x);
			if (curDistance < distanceClosest)
			{
				closestTarget = m_pStageBoss.Player;
				distanceClosest = curDistance;
			}
		}
		// With no pet, a target inside rangeDistance2 always gives long melee. Otherwise the tag
		// is max range two times in three and long melee one time in three, each applied only if
		// IsTagSwitch is still false.
		if (distanceClosestPet == float.PositiveInfinity)
		{
			int rand = Random.Range(0, 3);
			if (distanceClosest < m_pStageBoss.rangeDistance2)
			{
				base.gameObject.tag = "EnemyLongMelee";
			}
			else if (rand == 0 || rand == 1)
			{
				if (!m_pStageBoss.IsTagSwitch)
				{
					base.gameObject.tag = "EnemyMaxRange";
					m_pStageBoss.IsTagSwitch = true;
				}
			}
			else if (!m_pStageBoss.IsTagSwitch)
			{
				base.gameObject.tag = "EnemyLongMelee";
				m_pStageBoss.IsTagSwitch = true;
			}
			return;
		}
		// With a pet present, a closest object within rangeDistance2 gives long melee two times in
		// three and max range one time in three, both gated by IsTagSwitch. Beyond that range the
		// tag is always max range. For example, with a range of 5, a pet at 3 and a player at 8,
		// the pet is closest and melee is possible.
		int randWithPet = Random.Range(0, 3);
		// A tie goes to the player.
		if (distanceClosest <= distanceClosestPet)
		{
			closest = closestTarget;
		}
		else
		{
			closest = closestPet;
		}
		if (Mathf.Abs(closest.transform.position.x - position.x) <= m_pStageBoss.rangeDistance2)
		{
			if (randWithPet == 0 || randWithPet == 1)
			{
				if (!m_pStageBoss.IsTagSwitch)
				{
					base.gameObject.tag = "EnemyLongMelee";
					m_pStageBoss.IsTagSwitch = true;
				}
			}
			else if (!m_pStageBoss.IsTagSwitch)
			{
				base.gameObject.tag = "EnemyMaxRange";
				m_pStageBoss.IsTagSwitch = true;
			}
		}
		else
		{
			base.gameObject.tag = "EnemyMaxRange";
		}
	}

	public override void InitContainBoss()
	{
		m_pStageBoss.Damage.GetComponent<CapsuleCollider>().enabled = false;
		m_pStageBoss.Damage.GetComponent<SphereCollider>().enabled = false;
		// Both hitboxes start off, and 5 becomes the x distance used for the melee checks in
		// StageBossRange.
		m_pStageBoss.rangeDistance2 = 5f;
	}
}
