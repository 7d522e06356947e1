/*
 * Drives a Spine-animated projectile for the companion collection preview. Start fixes it in the
 * direct Attack1 mode, places it at its anchor and schedules CompleteAnimation. In the other
 * modes, FixedUpdate would move it toward origPosition plus distance instead. Both paths end in
 * DelayDestroyObject, and the isDestroying guard makes the end animation and Destroy happen once.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class CompanionCollectionEnemyBullet : MonoBehaviour
{
    public GameObject enemy;
    public GameObject characterEnemy;
    public bool canMove;
    public float distance;
    public float origPosition;

    public string attackName;

    public bool isFromPet = false;
    public string PetDamageName = null;

    public bool isAttack1DirectToPlayer = false;
    public bool isAttack2DirectToPlayer = false;
    public bool isSkillDirectToPlayer = false;
    public float bulletSpeed = 0;

    /// <summary>
    /// Set when the end sequence begins; any later trigger from FixedUpdate or CompleteAnimation is
    /// then ignored.
    /// </summary>
    public bool isDestroying = false;

    // Use this for initialization
    void Start()
    {
        characterEnemy = this.gameObject;
        enemy = GameObject.Find("DummyEnemy");
        canMove = true;
        
        // These assignments override any Inspector values, so of the three branches below only the
        // Attack1 branch runs.
        isAttack1DirectToPlayer = true;
        bulletSpeed = 10;
        attackName = "Attack1";

        if (attackName.Contains("Attack1") && isAttack1DirectToPlayer)
        {
            if (characterEnemy == null)
            {
                // Keeps the current height, takes the anchor's x and sits 0.01 lower on z than the
                // anchor.
                transform.position = new Vector3(PlayerController.playerController.transform.position.x, transform.position.y, PlayerController.playerController.transform.position.z - 0.01f);
            }
            else
            {
                transform.position = new Vector3(characterEnemy.transform.position.x, transform.position.y, characterEnemy.transform.position.z - 0.01f);
            }
            StartCoroutine(CompleteAnimation(attackName));
        }
        if (attackName.Contains("Attack2") && isAttack2DirectToPlayer)
        {
            if (characterEnemy == null)
            {
                transform.position = new Vector3(PlayerController.playerController.transform.position.x, transform.position.y, PlayerController.playerController.transform.position.z - 0.01f);
            }
            else
            {
                transform.position = new Vector3(characterEnemy.transform.position.x, transform.position.y, characterEnemy.transform.position.z - 0.01f);
            }
            StartCoroutine(CompleteAnimation(attackName));
        }
        if (attackName.Contains("Skill") && isSkillDirectToPlayer)
        {
            if (characterEnemy == null)
            {
                transform.position = new Vector3(PlayerController.playerController.transform.position.x, transform.position.y, PlayerController.playerController.transform.position.z - 0.01f);
            }
            else
            {
                transform.position = new Vector3(characterEnemy.transform.position.x, transform.position.y, characterEnemy.transform.position.z - 0.01f);
            }
            StartCoroutine(CompleteAnimation(attackName));
        }

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Direct bullets play in place and end through CompleteAnimation, so they skip the
        // movement below.
        if(attackName.Contains("Attack1") && isAttack1DirectToPlayer)
        {
            return;
        }
        if (attackName.Contains("Attack2") && isAttack2DirectToPlayer)
        {
            return;
        }
        if (attackName.Contains("Skill") && isSkillDirectToPlayer)
        {
            return;
        }

        // Removes the bullet once the player's HP reaches zero.
        if (GameInformation.CurHp <= 0f)
        {
            Destroy(gameObject);
        }

        if (canMove)
        {
            // bulletSpeed is the largest step per physics tick; with 10, the bullet covers up to
            // 10 units each FixedUpdate.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(origPosition + distance, transform.position.y, transform.position.z), bulletSpeed);

            // The end check depends on direction. Example: origPosition 2 and distance -5 give a
            // target of -3, and the bullet ends once x is at or below -2.7.
            if (distance > 0)
            {
                if (transform.position.x >= origPosition + distance - 0.3f)
                {
                    StartCoroutine(DestroyObject(attackName));
                }
            }
            else
            {
                if (transform.position.x <= origPosition + distance + 0.3f)
                {
                    StartCoroutine(DestroyObject(attackName));
                }
            }
        }
    }

    /// <summary>
    /// Called every tick once the bullet is in range. The first call relaunches itself with
    /// isPassed true, and the isDestroying check there starts the delay at most once. Setting
    /// canMove to false stops FixedUpdate from calling it again.
    /// </summary>
    public IEnumerator DestroyObject(string animName, bool isPassed = false)
    {
        if(!isPassed)
        {
            StartCoroutine(DestroyObject(animName, true));
            yield break;
        }
        else
        {
            if (!isDestroying)
            {
                isDestroying = true;
                canMove = false;

                StartCoroutine(DelayDestroyObject(animName));
            }
        }

        yield return new WaitForSeconds(0f);
    }

    IEnumerator DelayDestroyObject(string animName)
    {
        // Detaching keeps the end animation from being moved or removed along with the former
        // parent.
        transform.parent = null;

        // Only Attack1, Attack2 and Skill have end animations; any other name is destroyed at
        // once.
        if (animName.Equals("Attack1"))
        {
            GetComponent<SkeletonAnimation>().AnimationName = "Attack1End";
            yield return new WaitForSeconds(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation("Attack1End").duration);
        }
        else if (animName.Equals("Attack2"))
        {
            GetComponent<SkeletonAnimation>().AnimationName = "Attack2End";
            yield return new WaitForSeconds(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation("Attack2End").duration);
        }
        else if (animName.Equals("Skill"))
        {
            GetComponent<SkeletonAnimation>().AnimationName = "SkillEnd";
            yield return new WaitForSeconds(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation("SkillEnd").duration);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Waits for one full play of the named animation, then starts the end sequence unless the
    /// movement path already did.
    /// </summary>
    IEnumerator CompleteAnimation(string AnimName)
    {
        yield return new WaitForSeconds(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(AnimName).duration);
        
        if (!isDestroying)
        {
            isDestroying = true;
            
            StartCoroutine(DelayDestroyObject(AnimName));
        }
    }
}
