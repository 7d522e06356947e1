/*
 * Base for the per-type enemy finders. Every stat and flag it exposes is read from and written
 * straight to the pet's Pet_ControlEvent, so the controller sees changes at once. Init is the
 * entry point: it refreshes the enemy pool and checks whether the current target is still alive
 * and visible. Only when no target remains does it call the virtual Find, which subclasses
 * override with their own selection rule. The base Find returns null, so a plain FindEnemyFor
 * leaves the target empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class FindEnemyFor
{
    /// <summary>
    /// The controller every property forwards to, set once in the constructor; each accessor
    /// dereferences it, so a null controller throws on first property use.
    /// </summary>
    protected Pet_ControlEvent m_pPet_ControlEvent;

    /// <summary>
    /// Scratch values that Init fills from the current target; they only decide whether that target
    /// is kept.
    /// </summary>
    protected float enemyHp;
    protected bool IsVisibleFrom;

    public FindEnemyFor(Pet_ControlEvent _pPet_ControlEvent)
    {
        this.m_pPet_ControlEvent = _pPet_ControlEvent;
    }

    /// <summary>
    /// Pool stored on the controller; Init hands it the generator's enemy list, and the subclasses'
    /// Find methods iterate whatever it holds at that moment.
    /// </summary>
    protected List<GameObject> EnemyPool
    {
        get
        {
            return this.m_pPet_ControlEvent.GetEnemyPool();
        }
        set
        {
            this.m_pPet_ControlEvent.SetEnemyPool(value);
        }
    }
    /// <summary>
    /// Also stored on the controller; Init resets it for Archer and Mage pets only.
    /// </summary>
    protected bool isFindingRangeToAttack
    {
        get
        {
            return this.m_pPet_ControlEvent.GetIsFindingRangeToAttack();
        }
        set
        {
            this.m_pPet_ControlEvent.SetIsFindingRangeToAttack(value);
        }
    }

    /// <summary>
    /// Writing this property changes the controller's target directly, which is how Init publishes
    /// the result of Find.
    /// </summary>
    public GameObject targetEnemy
    {
        get
        {
            return this.m_pPet_ControlEvent.targetEnemy;
        }
        set
        {
            this.m_pPet_ControlEvent.targetEnemy = value;
        }
    }

    public string petTypeName
    {
        get
        {
            return this.m_pPet_ControlEvent.petTypeName;
        }
        set
        {
            this.m_pPet_ControlEvent.petTypeName = value;
        }
    }

    /// <summary>
    /// Find pairs index 1 or 2 with a flipped player skeleton, and 3 or 4 with an unflipped one, to
    /// choose which side of the player the zone lies on.
    /// </summary>
    public int petPositionIndex
    {
        get
        {
            return this.m_pPet_ControlEvent.petPositionIndex;
        }
        set
        {
            this.m_pPet_ControlEvent.petPositionIndex = value;
        }
    }

    /// <summary>
    /// Find requires this to be exactly 0 before the skill reach is checked; any positive leftover
    /// blocks it.
    /// </summary>
    public float tempSkillCooldown
    {
        get
        {
            return this.m_pPet_ControlEvent.tempSkillCooldown;
        }
        set
        {
            this.m_pPet_ControlEvent.tempSkillCooldown = value;
        }
    }

    /// <summary>
    /// Width of the zone along x that Find builds beside the player; petMinusMovementDistance below
    /// sets how far the zone's near edge sits from the player's parent x.
    /// </summary>
    public float petMovementDistance
    {
        get
        {
            return this.m_pPet_ControlEvent.petMovementDistance;
        }
        set
        {
            this.m_pPet_ControlEvent.petMovementDistance = value;
        }
    }

    public float petMinusMovementDistance
    {
        get
        {
            return this.m_pPet_ControlEvent.petMinusMovementDistance;
        }
        set
        {
            this.m_pPet_ControlEvent.petMinusMovementDistance = value;
        }
    }

    public bool isBackToPosition
    {
        get
        {
            return this.m_pPet_ControlEvent.isBackToPosition;
        }
        set
        {
            this.m_pPet_ControlEvent.isBackToPosition = value;
        }
    }

    public float petAttack1Distance
    {
        get
        {
            return this.m_pPet_ControlEvent.petAttack1Distance;
        }
        set
        {
            this.m_pPet_ControlEvent.petAttack1Distance = value;
        }
    }

    public float petAttack2Distance
    {
        get
        {
            return this.m_pPet_ControlEvent.petAttack2Distance;
        }
        set
        {
            this.m_pPet_ControlEvent.petAttack2Distance = value;
        }
    }

    public float petSkillDistance
    {
        get
        {
            return this.m_pPet_ControlEvent.petSkillDistance;
        }
        set
        {
            this.m_pPet_ControlEvent.petSkillDistance = value;
        }
    }

    public bool isSummon
    {
        get
        {
            return this.m_pPet_ControlEvent.isSummon;
        }
        set
        {
            this.m_pPet_ControlEvent.isSummon = value;
        }
    }

    /// <summary>
    /// Reach code left on the controller by Find: 1 or 2 for the two attacks, 3 for the skill,
    /// picked among the reaches that fit an out-of-zone enemy.
    /// </summary>
    public int randomAttack
    {
        get
        {
            return this.m_pPet_ControlEvent.randomAttack;
        }
        set
        {
            this.m_pPet_ControlEvent.randomAttack = value;
        }
    }

    /// <summary>
    /// These three totals gate each reach: Find only considers attack 1, attack 2 or the skill when
    /// its total is above zero.
    /// </summary>
    public float totalNumberAttack1
    {
        get
        {
            return this.m_pPet_ControlEvent.GetTotalNumberAttack1();
        }
        set
        {
            this.m_pPet_ControlEvent.SetTotalNumberAttack1(value);
        }
    }
    public float totalNumberAttack2
    {
        get
        {
            return this.m_pPet_ControlEvent.GetTotalNumberAttack2();
        }
        set
        {
            this.m_pPet_ControlEvent.SetTotalNumberAttack2(value);
        }
    }
    public float totalNumberSkill
    {
        get
        {
            return this.m_pPet_ControlEvent.GetTotalNumberSkill();
        }
        set
        {
            this.m_pPet_ControlEvent.SetTotalNumberSkill(value);
        }
    }

    /// <summary>
    /// Must be at or below zero before Find lets the skill be chosen.
    /// </summary>
    public float randomCooldownFromStart
    {
        get
        {
            return this.m_pPet_ControlEvent.GetRandomCooldownFromStart();
        }
        set
        {
            this.m_pPet_ControlEvent.SetRandomCooldownFromStart(value);
        }
    }

    public float PetAdditionalHpToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalHpToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalHpToPlayer = value;
        }
    }
    public float PetHpRequiredToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetHpRequiredToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetHpRequiredToPlayer = value;
        }
    }

    public float PetAdditionalHpRegenToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalHpRegenToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalHpRegenToPlayer = value;
        }
    }
    public float PetHpRegenRequiredToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetHpRegenRequiredToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetHpRegenRequiredToPlayer = value;
        }
    }

    public float PetAdditionalMpToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalMpToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalMpToPlayer = value;
        }
    }
    public float PetMpRequiredToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetMpRequiredToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetMpRequiredToPlayer = value;
        }
    }

    public float PetAdditionalMpRegenToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalMpRegenToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalMpRegenToPlayer = value;
        }
    }
    public float PetMpRegenRequiredToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetMpRegenRequiredToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetMpRegenRequiredToPlayer = value;
        }
    }

    public float PetAdditionalAttackDamageToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalAttackDamageToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalAttackDamageToPlayer = value;
        }
    }

    public float PetAdditionalAttackSpeedToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalAttackSpeedToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalAttackSpeedToPlayer = value;
        }
    }

    public float PetAdditionalCritDamageToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalCritDamageToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalCritDamageToPlayer = value;
        }
    }
    public float PetAdditionalCritRateToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalCritRateToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalCritRateToPlayer = value;
        }
    }

    public float PetAdditionalSkillBonusDamageToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalSkillBonusDamageToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalSkillBonusDamageToPlayer = value;
        }
    }

    public float PetAdditionalHitRateToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalHitRateToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalHitRateToPlayer = value;
        }
    }

    public float PetAdditionalDefToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalDefToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalDefToPlayer = value;
        }
    }
    public float PetAdditionalDodgeRateToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalDodgeRateToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalDodgeRateToPlayer = value;
        }
    }

    public float PetAdditionalArmorPointsToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalArmorPointsToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalArmorPointsToPlayer = value;
        }
    }
    public float PetAdditionalReturnDamageToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalReturnDamageToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalReturnDamageToPlayer = value;
        }
    }

    public float PetAdditionalPoisonToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalPoisonToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalPoisonToPlayer = value;
        }
    }
    public float PetAdditionalStunToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalStunToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalStunToPlayer = value;
        }
    }
    public float PetAdditionalFreezeToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalFreezeToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalFreezeToPlayer = value;
        }
    }

    public float PetAdditionalAbsorbDamageToPlayer
    {
        get
        {
            return this.m_pPet_ControlEvent.PetAdditionalAbsorbDamageToPlayer;
        }
        set
        {
            this.m_pPet_ControlEvent.PetAdditionalAbsorbDamageToPlayer = value;
        }
    }

    /// <summary>
    /// Call order matters here. The pool is refreshed first, then the current target is tested, and
    /// Find runs last, so it sees the fresh pool and runs only when the target was dropped or
    /// absent. Example: a target with tempEnemyHp 0 is cleared and replaced by Find's result, while
    /// one with 35 hp that the main camera sees is kept and Find is not called.
    /// </summary>
    public virtual void Init()
    {
        enemyHp = 0.0f;
        IsVisibleFrom = false;
        // Hands the generator's AllEnemyPool to the controller as the pool Find will scan.
        EnemyPool = GeneratorParent.forestGenerator.AllEnemyPool;
        if (targetEnemy != null)
        {
            // Hp and visibility are read from the target's first child, not its root, with
            // visibility taken from the IsVisibleFrom call on that child's renderer against
            // Camera.main.
            enemyHp = targetEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
            IsVisibleFrom = targetEnemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);
        }

        // Equals is called on the name, so a null petTypeName throws here; for the two ranged
        // types the range-search flag is reset on every Init.
        if (petTypeName.Equals("Archer") || petTypeName.Equals("Mage"))
        {
            isFindingRangeToAttack = false;
        }

        if (targetEnemy != null)
        {
            // Targets with hp at or below zero, or off camera, are dropped so Find picks a new
            // one; with no target this block is skipped and the scratch values stay 0 and false.
            if (enemyHp <= 0.0f || !IsVisibleFrom)
            {
                targetEnemy = null;
            }
        }

        // Keeps a surviving target; otherwise stores Find's result, which may be null when nothing
        // qualifies.
        targetEnemy = targetEnemy != null ? targetEnemy : Find();
    }

    /// <summary>
    /// Default with no selection rule; subclasses replace it, and Init reaches their version
    /// through the virtual call.
    /// </summary>
    public virtual GameObject Find()
    {
        return null;
    }
}
