/*
 * Drives an enemy projectile in PVP. Depending on attackName and the matching direct flag, the
 * projectile is either placed on characterEnemy at Start and left there for its attack animation,
 * or moved toward characterEnemy each physics step until it is within 0.05 units on x and y. Both
 * paths end in DelayDestroyObject, which plays the matching end animation, clears the target's
 * PVP_PetInfo Hitter and destroys bullet. isDestroying ensures that teardown starts only once.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class PVP_EnemyBullet : MonoBehaviour {
	public GameObject bullet;
	public GameObject characterEnemy;
	public bool canMove;
	public string attackName;
	public bool isAttack1DirectToPlayer;
	public bool isAttack2DirectToPlayer;
	public bool isSkillDirectToPlayer;
	public float bulletSpeed;
	public bool isDestroying;
	private float diffPosition;
	private bool isColliderOn;
	// Use this for initialization
	void Start () {
		// The checks are separate ifs using substring matching, so a direct attack is placed on
		// the target with z reduced by 0.01. It then waits out its own animation in
		// CompleteAnimation.
		if (attackName.Contains("Attack1") && isAttack1DirectToPlayer) {
			transform.position = new Vector3 (characterEnemy.transform.position.x, 
				transform.position.y, characterEnemy.transform.position.z - 0.01f);
			StartCoroutine (CompleteAnimation (attackName));
		}
		if (attackName.Contains("Attack2") && isAttack2DirectToPlayer) {
			transform.position = new Vector3 (characterEnemy.transform.position.x, 
				transform.position.y, characterEnemy.transform.position.z - 0.01f);
			StartCoroutine (CompleteAnimation (attackName));
		}
		if (attackName.Contains("Skill") && isSkillDirectToPlayer) {
			transform.position = new Vector3 (characterEnemy.transform.position.x, 
				transform.position.y, characterEnemy.transform.position.z - 0.01f);
			StartCoroutine (CompleteAnimation (attackName));
		}
	}

	void FixedUpdate () {
		// These repeat Start's tests, so direct attacks never move here.
		if (attackName.Contains("Attack1") && isAttack1DirectToPlayer) {
			return;
		}
		if (attackName.Contains("Attack2") && isAttack2DirectToPlayer) {
			return;
		}
		if (attackName.Contains("Skill") && isSkillDirectToPlayer) {
			return;
		}
		// bulletSpeed is the maximum distance covered per fixed step, not per second.
		if (canMove) {
				// When the bullet is horizontally aligned (for example bullet x 2.03 and target x
				// 2), it moves only along y. Otherwise it heads straight for the target, offset by
				// -0.01 in z.
				if (bullet.transform.position.x >= characterEnemy.transform.position.x - 0.05f &&
				    bullet.transform.position.x <= characterEnemy.transform.position.x + 0.05f)
					bullet.transform.position = Vector3.MoveTowards (bullet.transform.position, 
						new Vector3 (bullet.transform.position.x, characterEnemy.transform.position.y, bullet.transform.position.z), bulletSpeed);
				else 
					bullet.transform.position = Vector3.MoveTowards (bullet.transform.position, (characterEnemy.transform.position - new Vector3(0, 0, 0.01f)), bulletSpeed);
				// A hit is any point inside a 0.1 by 0.1 box around the target.
				if (bullet.transform.position.x >= characterEnemy.transform.position.x - 0.05f && 
				    bullet.transform.position.x <= characterEnemy.transform.position.x + 0.05f && 
				    bullet.transform.position.y >= characterEnemy.transform.position.y - 0.05f && 
				    bullet.transform.position.y <= characterEnemy.transform.position.y  + 0.05f) {
					StartCoroutine (DestroyObject (attackName));
				}
		}
	}

	public IEnumerator DestroyObject(string animName, bool isPassed = false) {
		// The first call restarts itself as a nested coroutine with isPassed true. That nested run
		// sets canMove false before its first yield.
		if (!isPassed) {
			StartCoroutine (DestroyObject (animName, true));
			yield break;
		}
		//udah diperbaiki ini dikasih kondisi isDestroying biar ga hit yg kedua kalinya setelah player kena hit
		if (!isDestroying) {
			isDestroying = true;
			canMove = false;
			StartCoroutine (DelayDestroyObject (animName));
		}
		yield return new WaitForSeconds (0);
	}

	private IEnumerator DelayDestroyObject(string animName) {
		// Exact name matches only. Any other name skips the end animation and destroys the bullet
		// at once.
		if (animName.Equals ("Attack1")) {
			bullet.GetComponent<SkeletonAnimation>().AnimationName = "Attack1End";
			// The wait lasts as long as the end animation found in the skeleton data.
			yield return new WaitForSeconds(bullet.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData (true).FindAnimation ("Attack1End").duration);
		} else if (animName.Equals ("Attack2")) {
			bullet.GetComponent<SkeletonAnimation>().AnimationName = "Attack2End";
			yield return new WaitForSeconds(bullet.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData (true).FindAnimation ("Attack2End").duration);
		} else if (animName.Equals ("Skill")) {
			bullet.GetComponent<SkeletonAnimation>().AnimationName = "SkillEnd";
			yield return new WaitForSeconds(bullet.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData (true).FindAnimation ("SkillEnd").duration);
		}
		characterEnemy.GetComponentInChildren<PVP_PetInfo> ().Hitter = null;
		Destroy (bullet);
	}

	private IEnumerator CompleteAnimation(string AnimName) {
		// This reads this object's SkeletonAnimation and waits for the full attackName animation.
		yield return new WaitForSeconds(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData (true).FindAnimation (AnimName).duration);
		if (!isDestroying) {
			isDestroying = true;
			StartCoroutine (DelayDestroyObject (AnimName));
		}
	}
}
