/*
 * Parks a skill effect at y 100, detaches it and deactivates it. DestroyWhenAwakeInForest also
 * returns it to the boss, arena or regular spawner pool, picked by scene name, while
 * HitEffect2Anim hides it after the named animation's duration without pooling it. Outside
 * ForestBoss, Update forces the pool return once the player's HP reaches zero.
 */
using UnityEngine;
using System.Collections;

public class SkillEffectsTimer : MonoBehaviour
{
	public GameObject collider1, collider2;

	/// Returns the effect to its pool once it has stopped

	public void DestroyWhenAwakeInForest()
	{
		transform.position = new Vector3( 0, 100, 0);
		transform.parent = null;
		gameObject.SetActive(false);
		if( GameInformation.SceneName.Equals("ForestBoss") )
		{
			BossGenerator.bossGenerator.SkillEffectAnimPool.Add( gameObject );
		}
		else if(GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field))
		{
			ArenaGenerator.arenaGenerator.SkillEffectAnimPool.Add( gameObject );
		}
		else
		{
			EnemySpawn.enemySpawn.SkillEffectAnimPool.Add( gameObject );
		}
	}



	private IEnumerator CompleteSkillHitAnimation(string animName)
	{
		yield return new WaitForSeconds( GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(animName).duration );
		transform.position = new Vector3( 0, 100, 0);
		transform.parent = null;
		// Unlike DestroyWhenAwakeInForest, this adds the object to no pool.
		gameObject.SetActive(false);

	}

	public void HitEffect2Anim(string animName)
	{
		StartCoroutine(CompleteSkillHitAnimation(animName));
	}

	/// To handle events before effect stops

	void Update()
	{
		if(GameInformation.SceneName.Equals("ForestBoss"))
		{
			return;
		}

        // The object is deactivated in the same call, so Unity stops calling Update and it is
        // added to the pool only once.
        if (GameInformation.CurHp <= 0)
        {
            DestroyWhenAwakeInForest();
        }


	}


}
