/*
 * When a collider tagged "skill" enters, marks the first child of every object tagged EnemyParent
 * to take skill damage. The static field holds the instance that woke most recently.
 */
using UnityEngine;

public class SkillColliderTrigger : MonoBehaviour
{
    public static SkillColliderTrigger skillColliderTrigger;

    private void Awake()
    {
        skillColliderTrigger = this;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag.Equals("skill"))
        {
            FindAllEnemySeenInCamera();
        }
    }

    /// <summary>
    /// Uses BossControlEvent in the ForestBoss scene and EnemyControlEvent in Forest, and marks
    /// nothing in any other scene. Each enemy parent must have that component on child 0, or
    /// GetComponent returns null and the assignment throws.
    /// </summary>
    public void FindAllEnemySeenInCamera()
    {
        
        GameObject[] enemyList = GameObject.FindGameObjectsWithTag("EnemyParent");

        if (GameInformation.SceneName == "ForestBoss")
        {
            foreach (GameObject enemy in enemyList)
            {
                enemy.transform.GetChild(0).GetComponent<BossControlEvent>().isSkillWillDamage = true;
            }
        }
        else if (GameInformation.SceneName.Equals( "Forest" ))
        {
            foreach (GameObject enemy in enemyList)
            {
                enemy.transform.GetChild(0).GetComponent<EnemyControlEvent>().isSkillWillDamage = true;
            }
        }
    }
}
