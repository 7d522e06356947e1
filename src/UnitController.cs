using UnityEngine;


public class UnitController : MonoBehaviour
{
    public enum UnitStates
    {
        IDLE,
        ATTACK,
        HIT,
        CHASE,
        DEAD
    }

    public UnitStates unitStates;
    public bool isDead;
    public bool isAttack;
    public bool isRun;

    public Transform target;
    public float unitMovementSpeed;
    public float attackDistance;

    public BT_Normal bT_Normal;


    /// <summary>
    /// Resets the flags and fixes speed and range, overriding any inspector values.
    /// </summary>
    public void Init()
    {
        isDead = false;
        isAttack = false;
        isRun = false;

        unitMovementSpeed = 0.7f;
        attackDistance = 5f;
        
    }

    

    /// <summary>
    /// Moves at most unitMovementSpeed per call, not scaled by time. Stops once within
    /// attackDistance. target must be set.
    /// </summary>
    public void MoveForTarget()
    {
        Debug.Log("MoveForTarget()");
        if(Vector3.Distance(transform.position, target.position) > attackDistance)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, unitMovementSpeed);
        }
    }

    /// <summary>
    /// Falls back to the first object tagged Player. Returns true whenever it doesn't throw.
    /// </summary>
    public bool SearchTarget()
    {
        Debug.Log("SearchTarget()");
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;

            return true;
        }

        else if(target != null)
            return true;

        return false;

    }

}
