/*
 * Behaviour for the Hell Hound boss and the hounds it summons, all drawn at 2.5 times scale.
 * Summoned hounds play their summon animation before joining the fight, and the boss's Skill2
 * spawns a new hound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyControlEvent_StageBoss_HellHound : EnemyControlEvent_StageBoss_Base 
{
	/// <summary>
	/// Only objects named exactly "hound" play the summon; the boss itself does nothing on Init.
	/// </summary>
	public override void Init ()
	{
		if (this.name.Equals ("hound")) {
			m_pStageBoss.enemy.AnimationName = "Summonning";
			StartCoroutine (HoundSummonning ());
		}
	}

	IEnumerator HoundSummonning ()
	{
		// Waits the length of the Summonning clip, then marks the entrance done and switches to
		// Idle.
		yield return new WaitForSeconds (m_pStageBoss.enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation("Summonning").duration);
		m_pStageBoss.isEntranceAnimDone = true;
		m_pStageBoss.enemy.AnimationName = "Idle";
	}

	public override Vector3 SpriteScale (string anim = "")
	{
		return new Vector3 (2.5f, 2.5f, 2.5f);
	}

	public override IEnumerator CompleteAnim (string DoneAnim, bool idleAfterFlee, float divisor = 1, int skillRand = -1, string skillName = "")
	{
		// Skill2 spawns a hound at the boss's position, records it in the generator's Summon list,
		// then waits the clip length divided by divisor, so a 3-second clip with divisor 2 waits
		// 1.5 seconds; other animations use the boss's timing coroutine.
		if (DoneAnim.Contains ("Skill2")) {
			GameObject tempGameObject = null;
			tempGameObject = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, "hound"),gameObject.transform.position, Quaternion.identity);
			GeneratorParent.forestGenerator.Summon.Add (tempGameObject);
			yield return new WaitForSeconds (m_pStageBoss.enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation (DoneAnim).duration / divisor);
		} else {
			yield return StartCoroutine(m_pStageBoss.CompleteAnimTimeScale (DoneAnim, divisor));
		}

	}
}
