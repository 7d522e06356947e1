/*
 * A unit that chases the object tagged Player and moves between idle, attack and dead through
 * boolean flags plus the UnitStates enum. Init sets a speed of 0.7 and an attack distance of 5.
 * SearchTarget fills target once, MoveForTarget steps toward it until within attackDistance, and
 * RotAroundTarget circles it. StartAttack, StopAttack and DeadPrcoess keep the flags and
 * unitStates in step.
 */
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


    public void Init()
    {
        isDead = false;
        isAttack = false;
        isRun = false;

        unitMovementSpeed = 0.7f;
        attackDistance = 5f;
        
    }

    

    public void MoveForTarget()
    {
        Debug.Log("MoveForTarget()");
        // Each call moves a fixed unitMovementSpeed with no frame time, so the pace depends on how
        // often this is called. Movement stops once the distance is at most attackDistance.
        if(Vector3.Distance(transform.position, target.position) > attackDistance)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, unitMovementSpeed);
        }
    }

    public bool SearchTarget()
    {
        Debug.Log("SearchTarget()");
        // The tag lookup runs only while target is null. If no object has the Player tag, the
        // lookup yields null and reading .transform throws.
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;

            return true;
        }

        else if(target != null)
            return true;

        return false;

    }

    public bool IsDead()
    {
        return isDead;
    }

    /// <summary>
    /// True when the target is closer than attackDistance, where MoveForTarget stops.
    /// </summary>
    public bool IsTooCloseTarget()
    {
        return target != null && Vector3.Distance(transform.position, target.position) < attackDistance;
    }

    /// <summary>
    /// Circles the target in the XY plane, at most unitMovementSpeed per call like MoveForTarget.
    /// </summary>
    public void RotAroundTarget()
    {
        Vector3 offset = transform.position - target.position;
        float radius = new Vector2(offset.x, offset.y).magnitude;
        if (radius <= 0f)
            return;
        // The angle in radians equals arc length over radius, so each call travels an arc of
        // unitMovementSpeed. Example: speed 0.7 at radius 5 turns 0.14 rad counterclockwise in XY,
        // keeping the z offset.
        float angle = unitMovementSpeed / radius;
        float cos = (float)System.Math.Cos(angle), sin = (float)System.Math.Sin(angle);
        transform.position = target.position + new Vector3(offset.x * cos - offset.y * sin, offset.x * sin + offset.y * cos, offset.z);
    }

    public void StartAttack()
    {
        isAttack = true;
        isRun = false;
        unitStates = UnitStates.ATTACK;
    }

    /// <summary>
    /// Leaves isRun unchanged.
    /// </summary>
    public void StopAttack()
    {
        isAttack = false;
        unitStates = UnitStates.IDLE;
    }

    /// <summary>
    /// Clears the attack and run flags so a dead unit reports neither.
    /// </summary>
    public void DeadPrcoess()
    {
        isDead = true;
        isAttack = false;
        isRun = false;
        unitStates = UnitStates.DEAD;
    }

}
