/*
 * Controls a pooled hit, skill or bounce effect. On Start it detaches from its parent shortly
 * after spawning if the skill in use is Charge. BounceSmokeAnim waits for the named Spine
 * animation's length, then parks the object at y 100, deactivates it and adds it to the pool that
 * matches its source flag, using the boss generator's pools in the ForestBoss scene and the enemy
 * spawner's pools otherwise.
 */
using UnityEngine;
using System.Collections;

public class HitEffectsTimer : MonoBehaviour
{
    public GameObject player;
    public bool fromBounce = false;
    public bool fromSkill = false;
    public bool fromHitEffect2 = false;
    public bool ispassed = false;

    private void Start()
    {
        // The null check keeps scenes without a forest generator from reaching panelController.
        if( GeneratorParent.forestGenerator != null )
        {
            if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Charge")
            {
                StartCoroutine(SetParentToNull());
            }
        }
    }

    private IEnumerator SetParentToNull()
    {
        // The effect stays attached to its parent for 0.06 seconds before it is detached.
        yield return new WaitForSeconds(0.06f);
        transform.parent = null;
    }

    private IEnumerator CompleteSkillHitAnimation(string animName)
    {
        yield return new WaitForSeconds(GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(animName).duration);
        // The flags are checked in the order fromHitEffect2, fromSkill, fromBounce, and the first
        // one that is true picks the pool; with none set, the object is only deactivated and never
        // pooled.
        if (fromHitEffect2)
        {
            transform.position = new Vector3(0, 100, 0);
            gameObject.SetActive(false);
            // Marks the object as returned to the pool; HitEffect2Anim sets this back to false.
            ispassed = true;
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.HitEffect2AnimPool.Add(gameObject);
            }
            else
            {
                EnemySpawn.enemySpawn.HitEffect2AnimPool.Add(gameObject);
            }
        }
        else if (fromSkill)
        {
            transform.position = new Vector3(0, 100, 0);
            // Only the skill branch clears the parent before pooling.
            transform.parent = null;
            gameObject.SetActive(false);
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.SkillEffectAnimPool.Add(gameObject);
            }
            else
            {
                EnemySpawn.enemySpawn.SkillEffectAnimPool.Add(gameObject);
            }
        }
        else if (fromBounce)
        {
            transform.position = new Vector3(0, 100, 0);
            gameObject.SetActive(false);
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.BounceAnimPool.Add(gameObject);
            }
            else
            {
                EnemySpawn.enemySpawn.BounceAnimPool.Add(gameObject);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void BounceSmokeAnim(string animName)
    {
        StartCoroutine(CompleteSkillHitAnimation(animName));
    }

    /// <summary>
    /// Only resets ispassed; it starts no coroutine and ignores animName.
    /// </summary>
    public void HitEffect2Anim(string animName)
    {
        ispassed = false;
    }
}
