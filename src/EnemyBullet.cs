/*
 * Drives one projectile or skill effect fired by a monster or a pet, from placement through travel
 * to removal. There are two placement modes. Ordinary bullets slide along x in FixedUpdate, from
 * origPosition toward origPosition + distance. "Direct" attacks are snapped onto their target by
 * CheckDirectAttack and then timed out by CompleteAnimationDelay. Both paths end in DestroyObject,
 * DisableAnim or DelayDestroyObject, which either deactivate the object or hand it to a scene
 * generator's pool, while isDestroying keeps removal from running twice. Nearly every branch keys
 * on GameInformation.SceneName and on substrings of attackName, and distance-based skills also
 * bring in a companion through PetSummon.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Behaviour for one bullet object. Start, Update and FixedUpdate read the public fields (enemy,
/// attackName, distance, origPosition, bulletSpeed and the flags) without setting them, so the
/// spawner must fill them before the object runs.
/// </summary>
public class EnemyBullet : MonoBehaviour
{
    /// <summary>
    /// Seconds before CorCheckBullet destroys an ordinary Forest bullet outright.
    /// </summary>
    private const float BULLET_LIFE = 3f;
    /// <summary>
    /// Filled only by DisableAnim for shooters whose name contains "popoco", and read by
    /// BossDelayObject.
    /// </summary>
    private SpriteSheetAnimation bulletsprite;
    /// <summary>
    /// The shooter. A timeScale of zero on its SkeletonAnimation freezes this bullet, and its
    /// components supply the monster type and the pet stats.
    /// </summary>
    public GameObject enemy;
    /// <summary>
    /// Target used by CheckDirectAttack; when null, the scene's local player singleton is used
    /// instead.
    /// </summary>
    public GameObject characterEnemy;
    /// <summary>
    /// Lets FixedUpdate move the bullet; it is cleared on arrival, by DestroyObject and by the
    /// "popoco" explosion.
    /// </summary>
    public bool canMove;
    /// <summary>
    /// Signed x offset of the travel end point from origPosition; its sign picks which arrival test
    /// FixedUpdate applies.
    /// </summary>
    public float distance;
    /// <summary>
    /// Starting x coordinate only, not a full position.
    /// </summary>
    public float origPosition;
    /// <summary>
    /// Matched by substring against "Attack1", "Attack2" and "Skill"; in CheckDirectAttack a name
    /// containing several of these takes every matching branch.
    /// </summary>
    public string attackName;
    /// <summary>
    /// Marks a pet's bullet, which takes the pet skill placement in CheckDirectAttack and is
    /// usually disabled rather than pooled on removal.
    /// </summary>
    public bool isFromPet;
    /// <summary>
    /// Compared with Equals, so it must not be null when FixedUpdate, CheckDirectAttack or
    /// DestroyObject reach those tests.
    /// </summary>
    public string PetDamageName;
    public int companionStar;
    /// <summary>
    /// When the flag matching attackName is set, Update and FixedUpdate leave the bullet still and
    /// CheckDirectAttack places it instead.
    /// </summary>
    public bool isAttack1DirectToPlayer;
    public bool isAttack2DirectToPlayer;
    public bool isSkillDirectToPlayer;
    /// <summary>
    /// Step length per FixedUpdate for Vector3.MoveTowards, in world units per step rather than per
    /// second.
    /// </summary>
    public float bulletSpeed;
    /// <summary>
    /// Set once removal has begun; DestroyObject and CompleteAnimationDelay skip their work while
    /// it is true.
    /// </summary>
    public bool isDestroying;
    /// <summary>
    /// Checked in this order, so skill 1 wins when both are set.
    /// </summary>
    public bool hasSkill1;
    public bool hasSkill2;
    /// <summary>
    /// Pet skills with this flag become children of characterEnemy and ride along with it.
    /// </summary>
    public bool isBulletSkillFollowPosition;
    /// <summary>
    /// When set, pet skills are placed at the absolute x in baseOnDistanceValue, and reaching the
    /// travel end brings in a companion.
    /// </summary>
    public bool isSkillBaseOnDistance;
    public float baseOnDistanceValue;
    /// <summary>
    /// A positive value replaces the animation length as the wait in CompleteAnimationDelay, and
    /// also makes DestroyObject ignore calls for non-pet bullets.
    /// </summary>
    public float baseOnDurationValue;
    /// <summary>
    /// Position that CheckDirectAttack saves for pet skills; Update reuses its z when it detaches a
    /// following skill.
    /// </summary>
    private Vector3 tempPosition;
    public float tempMinus;
    public float tempSpeed;

    private void Start()
    {
        // In Guild Wars2 the step is ten times larger, e.g. 0.05 becomes 0.5 per physics step.
        if (GameInformation.SceneName == "Guild Wars2")
        {
            this.bulletSpeed *= 10f;
        }
        // Tested after the multiplier, so a bullet whose own name contains "popoco" always ends at
        // 0.2, whatever the scene.
        if (base.name.Contains("popoco"))
        {
            this.bulletSpeed = 0.2f;
        }
        // Schedules the Forest lifetime check once, at spawn.
        base.StartCoroutine(this.CorCheckBullet());
    }

    private void Update()
    {
        // While the Forest pet cut-scene canvas has any child, the bullet is frozen.
        if (GameInformation.SceneName == "Forest" && GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0)
        {
            return;
        }
        // Freezes with the shooter: a skeleton timeScale of zero on enemy stops the bullet too.
        if (this.enemy != null && this.enemy.GetComponent<SkeletonAnimation>().timeScale == 0f)
        {
            return;
        }
        // Direct Attack1 and Attack2 bullets have nothing to do in Update.
        if (this.attackName.Contains("Attack1") && this.isAttack1DirectToPlayer)
        {
            return;
        }
        if (this.attackName.Contains("Attack2") && this.isAttack2DirectToPlayer)
        {
            return;
        }
        if (this.attackName.Contains("Skill") && this.isSkillDirectToPlayer)
        {
            // When a following skill is still parented to an object whose name contains "Player"
            // and the joystick reports Up, the skill is detached where it stands and its z is
            // restored from tempPosition. Pending coroutines such as CompleteAnimationDelay are
            // stopped, and removal is started directly. isDestroying is raised first so that later
            // DestroyObject calls do nothing.
            if (this.isBulletSkillFollowPosition && UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Up) && base.transform.parent != null && base.transform.parent.name.Contains("Player"))
            {
                base.transform.parent = null;
                base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, tempPosition.z);
                base.StopAllCoroutines();
                this.isDestroying = true;
                base.StartCoroutine(DelayDestroyObject(this.attackName));
            }
            // Direct skills never move by themselves, so nothing else runs for them.
            return;
        }
    }

    /// <summary>
    /// Moves ordinary bullets each physics step, checks their arrival, and pools them on player
    /// death in the boss and guild scenes.
    /// </summary>
    private void FixedUpdate()
    {
        // Runs before the pause checks, so a bullet from the "GdAlexia(Clone)" pet tracks
        // characterEnemy's local position every step even while frozen. It reads enemy.name before
        // any null check, so enemy must be set for every bullet.
        if (this.enemy.name == "GdAlexia(Clone)" && this.enemy.tag == "EnemyPet")
        {
            base.transform.localPosition = this.characterEnemy.transform.localPosition;
        }
        // Same freeze rules as Update.
        if (GameInformation.SceneName == "Forest" && GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0)
        {
            return;
        }
        if (this.enemy != null && this.enemy.GetComponent<SkeletonAnimation>().timeScale == 0f)
        {
            return;
        }
        // Direct attacks are positioned by CheckDirectAttack instead of travelling.
        if (this.attackName.Contains("Attack1") && this.isAttack1DirectToPlayer)
        {
            return;
        }
        if (this.attackName.Contains("Attack2") && this.isAttack2DirectToPlayer)
        {
            return;
        }
        if (this.attackName.Contains("Skill") && this.isSkillDirectToPlayer)
        {
            return;
        }
        // In ForestBoss, once CurHp is at or below zero, the bullet is moved to y -100,
        // deactivated with isDestroying cleared, and returned to a pool. Non-pet bullets go to
        // BossGenerator's monster pool and pet bullets to EnemySpawn's pet pool. Execution then
        // continues into the checks below.
        if (GameInformation.SceneName == "ForestBoss" && GameInformation.CurHp <= 0f)
        {
            base.gameObject.transform.position = new Vector3(0f, -100f, 0f);
            this.isDestroying = false;
            base.gameObject.SetActive(false);
            if (!this.isFromPet)
            {
                if (GameInformation.SceneName == "ForestBoss")
                {
                    BossGenerator.bossGenerator.monsterBulletPool.Add(base.gameObject);
                }
                else
                {
                    EnemySpawn.enemySpawn.monsterBulletPool.Add(base.gameObject);
                }
            }
            else
            {
                EnemySpawn.enemySpawn.petBulletPool.Add(base.gameObject);
            }
        }
        // In Guild Wars2 the bullet is deactivated and added to the guild pool once HP is at or
        // below zero.
        if (GameInformation.SceneName == "Guild Wars2" && GameInformation.CurHp <= 0f)
        {
            base.gameObject.SetActive(false);
            GuildGenerator.guildGenerator.monsterBulletPool.Add(base.gameObject);
        }

        // MoveTowards never passes its target, so x approaches origPosition + distance by at most
        // bulletSpeed per step and then stays there.
        if (this.canMove)
        {
            base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(this.origPosition + this.distance, base.transform.position.y, base.transform.position.z), this.bulletSpeed);
            // Arrival is tested with a 0.3 tolerance. Example: origPosition 2 and distance 5 give
            // a target of 7. With step 0.5 the bullet goes 2, 2.5 … 6.5, 7, and arrives at 7, the
            // first x not below 6.7.
            if (this.distance > 0f)
            {
                if (base.transform.position.x >= (this.origPosition + this.distance) - 0.3f)
                {
                    // Cleared first so the arrival handling runs only once.
                    this.canMove = false;
                    // A Hilera skill simply stops at its end point and stays active.
                    if (this.PetDamageName.Equals("Hilera") && this.attackName.Contains("Skill"))
                    {
                        return;
                    }
                    // Distance-based skills bring in "Huay Chivo" at the end point; monster
                    // bullets then go through DestroyObject and pet bullets through DisableAnim.
                    if (this.isSkillBaseOnDistance && this.attackName.Contains("Skill"))
                    {
                        if (this.isSkillBaseOnDistance && this.attackName.Contains("Skill"))
                        {
                            this.PetSummon("Huay Chivo");
                        }
                        if (!this.isFromPet)
                        {
                            DestroyObject(this.attackName, false);
                        }
                        else
                        {
                            DisableAnim();
                        }
                        return;
                    }
                    // Ordinary monster bullets are removed through DestroyObject. A stage boss's
                    // bullet is only deactivated or exploded through DisableAnim, and one whose
                    // name contains "King Flamberg" is left where it stopped.
                    if (!this.isFromPet)
                    {
                        if (this.enemy.GetComponent<EnemyControlEvent>().m_eMonsterType != EnemyControlEvent.EMonsterType.STAGE_BOSS)
                        {
                            DestroyObject(this.attackName, false);
                            return;
                        }
                        if (!base.name.Contains("King Flamberg"))
                        {
                            DisableAnim();
                            return;
                        }
                    }
                    else
                    {
                        DisableAnim();
                        return;
                    }
                }
            }
            else
            {
                // Mirror of the branch above for leftward travel, and for a distance of zero,
                // which arrives on the first step. Arrival comes once x is within 0.3 above the
                // target, e.g. origPosition 2 and distance -5 arrive at x ≤ -2.7. The same
                // outcomes follow, written as if/else instead of early returns.
                if (base.transform.position.x <= (this.origPosition + this.distance) + 0.3f)
                {
                    this.canMove = false;
                    if (this.PetDamageName.Equals("Hilera") && this.attackName.Contains("Skill"))
                    {
                        return;
                    }
                    if (this.isSkillBaseOnDistance && this.attackName.Contains("Skill"))
                    {
                        if (this.isSkillBaseOnDistance && this.attackName.Contains("Skill"))
                        {
                            this.PetSummon("Huay Chivo");
                        }
                        if (!this.isFromPet)
                        {
                            DestroyObject(this.attackName, false);
                        }
                        else
                        {
                            DisableAnim();
                        }
                    }
                    else if (!this.isFromPet)
                    {
                        if (this.enemy.GetComponent<EnemyControlEvent>().m_eMonsterType != EnemyControlEvent.EMonsterType.STAGE_BOSS)
                        {
                            DestroyObject(this.attackName, false);
                        }
                        else if (!base.name.Contains("King Flamberg"))
                        {
                            DisableAnim();
                        }
                    }
                    else
                    {
                        DisableAnim();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places a direct attack on its target and starts its timed removal; attackName, the direct
    /// flags and characterEnemy must be set first. Hilera's bullets are never placed here.
    /// </summary>
    public void CheckDirectAttack()
    {
        if (this.PetDamageName.Equals("Hilera"))
        {
            return;
        }
        // Outside ForestBoss only x and z follow the target and the bullet keeps its own height;
        // in ForestBoss y is copied too. z is offset by -0.01 from the target so the two do not
        // share exactly the same depth.
        if (this.attackName.Contains("Attack1") && this.isAttack1DirectToPlayer)
        {
            if (GameInformation.SceneName != "ForestBoss")
            {
                if (this.characterEnemy == null)
                {
                    base.transform.position = new Vector3(PlayerController.playerController.transform.position.x, base.transform.position.y, PlayerController.playerController.transform.position.z - 0.01f);
                }
                else
                {
                    base.transform.position = new Vector3(this.characterEnemy.transform.position.x, base.transform.position.y, this.characterEnemy.transform.position.z - 0.01f);
                }
            }
            else if (this.characterEnemy == null)
            {
                base.transform.position = new Vector3(PlayerControllerBoss.playerControllerBoss.transform.position.x, PlayerControllerBoss.playerControllerBoss.transform.position.y, PlayerControllerBoss.playerControllerBoss.transform.position.z - 0.01f);
            }
            else
            {
                base.transform.position = new Vector3(this.characterEnemy.transform.position.x, this.characterEnemy.transform.position.y, this.characterEnemy.transform.position.z - 0.01f);
            }
            // Unity cannot start a coroutine on an inactive object, so the timed removal is only
            // scheduled while the bullet is active.
            if (base.gameObject.activeSelf)
            {
                base.StartCoroutine(CompleteAnimationDelay(this.attackName));
            }
        }
        // Same placement for Attack2. A name matching both labels is placed twice and schedules
        // two timers, and isDestroying reduces these to one removal.
        if (this.attackName.Contains("Attack2") && this.isAttack2DirectToPlayer)
        {
            if (GameInformation.SceneName != "ForestBoss")
            {
                if (this.characterEnemy == null)
                {
                    base.transform.position = new Vector3(PlayerController.playerController.transform.position.x, base.transform.position.y, PlayerController.playerController.transform.position.z - 0.01f);
                }
                else
                {
                    base.transform.position = new Vector3(this.characterEnemy.transform.position.x, base.transform.position.y, this.characterEnemy.transform.position.z - 0.01f);
                }
            }
            else if (this.characterEnemy == null)
            {
                base.transform.position = new Vector3(PlayerControllerBoss.playerControllerBoss.transform.position.x, PlayerControllerBoss.playerControllerBoss.transform.position.y, PlayerControllerBoss.playerControllerBoss.transform.position.z - 0.01f);
            }
            else
            {
                base.transform.position = new Vector3(this.characterEnemy.transform.position.x, this.characterEnemy.transform.position.y, this.characterEnemy.transform.position.z - 0.01f);
            }
            if (base.gameObject.activeSelf)
            {
                base.StartCoroutine(CompleteAnimationDelay(this.attackName));
            }
        }
        // Skills split by owner: monster skills depend on hasSkill1 or hasSkill2, and pet skills
        // on isBulletSkillFollowPosition.
        if (this.attackName.Contains("Skill"))
        {
            if (!this.isFromPet)
            {
                if (this.isSkillDirectToPlayer)
                {
                    if (this.hasSkill1)
                    {
                        // Outside ForestBoss a monster skill is only repositioned here; the detach
                        // and timed removal below happen only in ForestBoss.
                        if (GameInformation.SceneName != "ForestBoss")
                        {
                            if (this.characterEnemy == null)
                            {
                                base.transform.position = new Vector3(PlayerController.playerController.transform.position.x, base.transform.position.y, PlayerController.playerController.transform.position.z - 0.01f);
                            }
                            else
                            {
                                base.transform.position = new Vector3(this.characterEnemy.transform.position.x, base.transform.position.y, this.characterEnemy.transform.position.z - 0.01f);
                            }
                        }
                        else
                        {
                            if (this.characterEnemy == null)
                            {
                                base.transform.position = new Vector3(PlayerControllerBoss.playerControllerBoss.transform.position.x, PlayerControllerBoss.playerControllerBoss.transform.position.y, PlayerControllerBoss.playerControllerBoss.transform.position.z - 0.01f);
                            }
                            else
                            {
                                base.transform.position = new Vector3(this.characterEnemy.transform.position.x, this.characterEnemy.transform.position.y, this.characterEnemy.transform.position.z - 0.01f);
                                // The local player is locked only when the shooter's BossInfo
                                // marks a boss, Photon is connected and characterEnemy's
                                // PhotonView belongs to this client. The lock goes through
                                // PlayerLockFromSkill, together with a reset of the
                                // ControllerScreen combo, attack and skill flags.
                                if (this.enemy.GetComponent<BossInfo>().isBoss && PhotonNetwork.connected && this.characterEnemy.transform.GetComponent<PhotonView>().isMine)
                                {
                                    PlayerControllerBoss.playerControllerBoss.isLockFromSkill = true;
                                    base.StartCoroutine(BossGenerator.bossGenerator.PlayerLockFromSkill(3.65f));
                                    BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>().IsUseCombo = false;
                                    BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>().IsCanAttack = true;
                                    BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>().IsUseSkill = false;
                                }
                            }
                            base.transform.parent = null;
                            base.StartCoroutine(CompleteAnimationDelay(this.attackName));
                        }
                    }
                    else if (this.hasSkill2)
                    {
                        // Skill 2 uses a +0.01 z offset instead of -0.01.
                        if (GameInformation.SceneName != "ForestBoss")
                        {
                            if (this.characterEnemy == null)
                            {
                                base.transform.position = new Vector3(PlayerController.playerController.transform.position.x, base.transform.position.y, PlayerController.playerController.transform.position.z + 0.01f);
                            }
                            else
                            {
                                base.transform.position = new Vector3(this.characterEnemy.transform.position.x, base.transform.position.y, this.characterEnemy.transform.position.z + 0.01f);
                            }
                        }
                        else
                        {
                            if (this.characterEnemy == null)
                            {
                                // With no characterEnemy in ForestBoss, the skill snaps to the
                                // player's parent transform rather than the player itself. The
                                // lock is then applied without the boss and ownership checks used
                                // for skill 1.
                                base.transform.position = new Vector3(PlayerControllerBoss.playerControllerBoss.transform.parent.position.x, PlayerControllerBoss.playerControllerBoss.transform.parent.position.y, PlayerControllerBoss.playerControllerBoss.transform.parent.position.z + 0.01f);
                                PlayerControllerBoss.playerControllerBoss.isLockFromSkill = true;
                                base.StartCoroutine(BossGenerator.bossGenerator.PlayerLockFromSkill(3.65f));
                                BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>().IsUseCombo = false;
                                BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>().IsCanAttack = true;
                                BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>().IsUseSkill = false;
                            }
                            else
                            {
                                base.transform.position = new Vector3(this.characterEnemy.transform.position.x, this.characterEnemy.transform.position.y, this.characterEnemy.transform.position.z + 0.01f);
                            }
                            base.transform.parent = null;
                            base.StartCoroutine(CompleteAnimationDelay(this.attackName));
                        }
                    }
                }
            }
            else
            {
                // Pet skills require characterEnemy to be set, since both branches read its
                // transform.
                if (this.isSkillDirectToPlayer)
                {
                    // Following skills become children of characterEnemy and copy its full
                    // position.
                    if (this.isBulletSkillFollowPosition)
                    {
                        base.transform.parent = this.characterEnemy.transform;
                        if (this.hasSkill1)
                        {
                            base.transform.position = new Vector3(this.characterEnemy.transform.position.x, this.characterEnemy.transform.position.y, this.characterEnemy.transform.position.z - 0.01f);
                        }
                        else if (this.hasSkill2)
                        {
                            base.transform.position = new Vector3(this.characterEnemy.transform.position.x, this.characterEnemy.transform.position.y, this.characterEnemy.transform.position.z + 0.01f);
                        }
                    }
                    else
                    {
                        // Non-following skills are detached. With isSkillBaseOnDistance, x comes
                        // from baseOnDistanceValue as an absolute coordinate rather than from the
                        // target.
                        base.transform.parent = null;
                        if (this.hasSkill1)
                        {
                            if (!this.isSkillBaseOnDistance)
                            {
                                base.transform.position = new Vector3(this.characterEnemy.transform.position.x, base.transform.position.y, this.characterEnemy.transform.position.z - 0.01f);
                            }
                            else
                            {
                                base.transform.position = new Vector3(this.baseOnDistanceValue, base.transform.position.y, this.characterEnemy.transform.position.z - 0.01f);
                            }
                        }
                        else if (this.hasSkill2)
                        {
                            if (!this.isSkillBaseOnDistance)
                            {
                                base.transform.position = new Vector3(this.characterEnemy.transform.position.x, base.transform.position.y, this.characterEnemy.transform.position.z + 0.01f);
                            }
                            else
                            {
                                base.transform.position = new Vector3(this.baseOnDistanceValue, base.transform.position.y, this.characterEnemy.transform.position.z + 0.01f);
                            }
                        }
                    }
                    // Timed removal for every direct pet skill, whether it follows or not.
                    base.StartCoroutine(CompleteAnimationDelay(this.attackName));
                }
                // Saved for every pet skill, direct or not, for Update's cancel path.
                this.tempPosition = base.transform.position;
            }
        }
    }

    /// <summary>
    /// Ends a bullet without pooling it. The test is on the shooter's name, so every bullet from a
    /// shooter whose name contains "popoco" plays the explosion coroutine instead of vanishing at
    /// once.
    /// </summary>
    public void DisableAnim()
    {
        if (!this.enemy.name.Contains("popoco"))
        {
            base.gameObject.SetActive(false);
        }
        else
        {
            this.bulletsprite = base.GetComponent<SpriteSheetAnimation>();
            base.StartCoroutine(BossDelayObject());
        }
    }

    /// <summary>
    /// Explosion sequence for "popoco" bullets. Collision checking is switched on while the sprite
    /// animation plays, and the sprite's bullet stops moving. The sprite's other coroutines are
    /// stopped so only this animation runs, and a pooled explosion sound is fetched. When the
    /// animation finishes, collision is switched off and the object is deactivated.
    /// </summary>
    private IEnumerator BossDelayObject()
    {
        this.bulletsprite.CheckCol = true;
        this.bulletsprite.bullet.canMove = false;
        this.bulletsprite.StopAllCoroutines();
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBosspopocoExplosion");
        yield return base.StartCoroutine(this.bulletsprite.PopocoSpriteAnimation(0x57));
        this.bulletsprite.CheckCol = false;
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts removal of the bullet. The default call with isPassed false re-enters itself once
    /// with true, so both forms do the same work.
    /// </summary>
    public void DestroyObject(string animName, bool isPassed = false)
    {
        if (!isPassed)
        {
            this.DestroyObject(animName, true);
        }
        else
        {
            // Calls are ignored for a monster bullet with a positive baseOnDurationValue, and for
            // any bullet whose removal has already begun.
            if ((!this.isFromPet && (this.baseOnDurationValue > 0f)) || this.isDestroying)
            {
                return;
            }
            // Flags are set before anything else, so a second call in the same frame returns at
            // the guard.
            this.canMove = false;
            this.isDestroying = true;
            base.transform.parent = null;
            // For a Malus skill, the owning companion is moved to the bullet's x while keeping its
            // own y and z. It is then told to play animName + "End" through the current scene's
            // control component, e.g. "Skill" becomes "SkillEnd".
            if (this.PetDamageName.Equals("Malus") && animName.Contains("Skill"))
            {
                base.GetComponent<PetDamage>().ParentCompanion.transform.position = new Vector3(base.transform.position.x, base.GetComponent<PetDamage>().ParentCompanion.transform.position.y, base.GetComponent<PetDamage>().ParentCompanion.transform.position.z);
                if (GameInformation.SceneName == "ForestBoss")
                {
                    base.GetComponent<PetDamage>().ParentCompanion.GetComponent<BossPetControlEvent>().CompleteAnimCallDelay(animName + "End");
                }
                else if (GameInformation.SceneName == "ArenaField")
                {
                    base.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().CompleteAnimCallDelay(animName + "End");
                }
                else
                {
                    base.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CompleteAnimCallDelay(animName + "End");
                }
            }
            // An inactive bullet cannot run the coroutine, so it is handled inline. isDestroying
            // is cleared for reuse, monster bullets go to the pool for the scene, and pet bullets
            // are just deactivated.
            if (base.gameObject.activeInHierarchy && base.gameObject.activeSelf)
            {
                base.StartCoroutine(DelayDestroyObject(animName));
            }
            else
            {
                this.isDestroying = false;
                if (!this.isFromPet)
                {
                    if (GameInformation.SceneName != "ForestBoss")
                    {
                        EnemySpawn.enemySpawn.monsterBulletPool.Add(base.gameObject);
                    }
                    else
                    {
                        BossGenerator.bossGenerator.monsterBulletPool.Add(base.gameObject);
                    }
                }
                else
                {
                    base.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Public entry that lets other components start the timed removal for a named animation.
    /// </summary>
    public void CompleteAnimation(string AnimName)
    {
        base.StartCoroutine(CompleteAnimationDelay(AnimName));
    }

    /// <summary>
    /// Brings a companion into play for distance-based skills. The object comes from a pool when a
    /// name matches; otherwise it comes from the asset bundle prefab petSummonName + "Forest", or
    /// from a network instance for Huay Chivo in ArenaField. It is then placed, given stats scaled
    /// from the shooting pet, renamed, and added to the scene's list of equipped pets. The shooter
    /// must carry Pet_Info and Pet_ControlEvent, or Pet_ControlEvent_Arena in ArenaField.
    /// </summary>
    public void PetSummon(string petSummonName)
    {
        GameObject summon;
        if (GameInformation.SceneName == "Guild Wars2")
        {
            // Pool entries are matched by stripping the first two and last seven characters of
            // their name, which undoes the "Gd" + name + "(Clone)" naming set below. For example,
            // "GdHuay Chivo(Clone)" has 19 characters and Substring(2, 10) gives "Huay Chivo". Any
            // pooled name shorter than nine characters makes Substring throw. A null from Find
            // reads as false through Unity's object-to-bool conversion.
            if (GuildGenerator.guildGenerator.monsterBulletPool.Count > 0 && GuildGenerator.guildGenerator.monsterBulletPool.Find((GameObject x) => x.name.Substring(2, x.name.Length - 9).Equals(petSummonName)))
            {
                summon = GuildGenerator.guildGenerator.monsterBulletPool.Find((GameObject x) => x.name.Substring(2, x.name.Length - 9).Equals(petSummonName));
                summon.gameObject.SetActive(true);
                // The same lookup is repeated to remove the reused entry, so the first matching
                // object leaves the list.
                GuildGenerator.guildGenerator.monsterBulletPool.Remove(GuildGenerator.guildGenerator.monsterBulletPool.Find((GameObject x) => x.name.Substring(2, x.name.Length - 9).Equals(petSummonName)));
            }
            else
            {
                // Fresh instances start at the owning companion's position and are repositioned
                // below.
                summon = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, petSummonName + "Forest"), base.GetComponent<PetDamage>().ParentCompanion.transform.position, Quaternion.identity);
            }
        }
        else if (GameInformation.SceneName == "ArenaField")
        {
            // No companion is brought in within ArenaField for shooters tagged "EnemyPet".
            if (this.enemy.tag == "EnemyPet")
            {
                return;
            }
            if (petSummonName != "Huay Chivo")
            {
                summon = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, petSummonName + "Forest"), PlayerControlEvent_Arena.playerControlEventArena.transform.position, Quaternion.identity);
            }
            else
            {
                // Huay Chivo is created through PhotonNetwork.Instantiate so that it exists for
                // every client in the room; other companions here are local objects.
                summon = PhotonNetwork.Instantiate("Huay ChivoArena", PlayerControlEvent_Arena.playerControlEventArena.transform.position, Quaternion.identity, 0);
            }
        }
        else if (EnemySpawn.enemySpawn.PetAnimPool.Count > 0 && EnemySpawn.enemySpawn.PetAnimPool.Find((GameObject x) => x.name.Substring(2, x.name.Length - 9).Equals(petSummonName)))
        {
            summon = EnemySpawn.enemySpawn.PetAnimPool.Find((GameObject x) => x.name.Substring(2, x.name.Length - 9).Equals(petSummonName));
            summon.gameObject.SetActive(true);
            EnemySpawn.enemySpawn.PetAnimPool.Remove(EnemySpawn.enemySpawn.PetAnimPool.Find((GameObject x) => x.name.Substring(2, x.name.Length - 9).Equals(petSummonName)));
        }
        else
        {
            summon = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, petSummonName + "Forest"), PlayerControlEvent.playerControlEvent.transform.position, Quaternion.identity);
        }
        // Setup for every scene except ArenaField, using Pet_ControlEvent.
        if (GameInformation.SceneName != "ArenaField")
        {
            // Marked as a summon, with a lifetime taken from the shooter's
            // PetAdditionalDefToCompanionDuration.
            summon.GetComponent<Pet_Info>().isSummon = true;
            summon.GetComponent<Pet_ControlEvent>().isSummon = true;
            summon.GetComponent<Pet_ControlEvent>().summonTime = this.enemy.GetComponent<Pet_ControlEvent>().PetAdditionalDefToCompanionDuration;
            // Placed three units beyond baseOnDistanceValue in the travel direction, at the
            // bullet's height and z + 0.01. For example, baseOnDistanceValue 4 gives x 7 for
            // rightward travel and 1 otherwise.
            if (this.distance > 0f)
            {
                summon.transform.position = new Vector3(this.baseOnDistanceValue + 3f, base.transform.position.y, base.transform.position.z + 0.01f);
            }
            else
            {
                summon.transform.position = new Vector3(this.baseOnDistanceValue - 3f, base.transform.position.y, base.transform.position.z + 0.01f);
            }
            string resultString = summon.name;
            resultString = Regex.Replace(resultString, @"[\d-]", string.Empty);
            resultString = Regex.Replace(resultString, @"\s+", string.Empty);
            // Movement, distance and index settings are copied from the shooter, except the attack
            // speed time scale, which is reset to 1.
            summon.GetComponent<Pet_ControlEvent>().OriginalName = petSummonName;
            summon.GetComponent<Pet_ControlEvent>().petEquippedIndex = this.enemy.GetComponent<Pet_ControlEvent>().petEquippedIndex;
            summon.GetComponent<Pet_ControlEvent>().petTypeName = this.enemy.GetComponent<Pet_ControlEvent>().petTypeName;
            summon.GetComponent<Pet_ControlEvent>().petPositionIndex = this.enemy.GetComponent<Pet_ControlEvent>().petPositionIndex;
            summon.GetComponent<Pet_ControlEvent>().petMovementDistance = this.enemy.GetComponent<Pet_ControlEvent>().petMovementDistance;
            summon.GetComponent<Pet_ControlEvent>().petAttack1Distance = this.enemy.GetComponent<Pet_ControlEvent>().petAttack1Distance;
            summon.GetComponent<Pet_ControlEvent>().petAttack2Distance = this.enemy.GetComponent<Pet_ControlEvent>().petAttack2Distance;
            summon.GetComponent<Pet_ControlEvent>().petSkillDistance = this.enemy.GetComponent<Pet_ControlEvent>().petSkillDistance;
            summon.GetComponent<Pet_ControlEvent>().petMovementSpeed = this.enemy.GetComponent<Pet_ControlEvent>().petMovementSpeed;
            summon.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale = this.enemy.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale;
            summon.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale = 1f;
            summon.GetComponent<Pet_ControlEvent>().petDistanceToPlayer = this.enemy.GetComponent<Pet_ControlEvent>().petDistanceToPlayer;
            // Renamed to the "Gd" + name + "(Clone)" form that the pool lookups above strip back
            // to petSummonName.
            summon.name = "Gd" + petSummonName + "(Clone)";
            // Stats are scaled by the shooter's companion multipliers. Here the cast applies to
            // origPetHp alone before multiplying, while defence and attack are truncated after
            // multiplying, e.g. a petAtkMin of 101 times 0.5 gives 50.
            summon.GetComponent<Pet_Info>().origPetHp = (int)this.enemy.GetComponent<Pet_Info>().origPetHp * this.enemy.GetComponent<Pet_ControlEvent>().PetAdditionalHpToCompanion;
            // Current HP starts full.
            summon.GetComponent<Pet_Info>().tempPetHp = summon.GetComponent<Pet_Info>().origPetHp;
            summon.GetComponent<Pet_Info>().petDef = (int)(this.enemy.GetComponent<Pet_Info>().petDef * this.enemy.GetComponent<Pet_ControlEvent>().PetAdditionalDefToCompanion);
            summon.GetComponent<Pet_Info>().petLevel = this.enemy.GetComponent<Pet_Info>().petLevel;
            summon.GetComponent<Pet_Info>().petStar = this.enemy.GetComponent<Pet_Info>().petStar;
            summon.GetComponent<Pet_Info>().petAtkMin = (int)(this.enemy.GetComponent<Pet_Info>().petAtkMin * this.enemy.GetComponent<Pet_ControlEvent>().PetAdditionalAttackToCompanion);
            summon.GetComponent<Pet_Info>().petAtkMax = (int)(this.enemy.GetComponent<Pet_Info>().petAtkMax * this.enemy.GetComponent<Pet_ControlEvent>().PetAdditionalAttackToCompanion);
            // A type badge prefab is placed under the summon's petType transform, at local origin
            // with unit scale. SupportBuff and SupportDeBuff share "SupportType", and other type
            // names get no badge.
            GameObject petTypeObject = null;
            if (this.enemy.GetComponent<Pet_ControlEvent>().petTypeName == "Archer")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ArcherType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            else if (this.enemy.GetComponent<Pet_ControlEvent>().petTypeName == "Assassin")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "AssassinType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            else if (this.enemy.GetComponent<Pet_ControlEvent>().petTypeName == "Fighter")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "FighterType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            else if (this.enemy.GetComponent<Pet_ControlEvent>().petTypeName == "Tanker")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "TankerType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            else if (this.enemy.GetComponent<Pet_ControlEvent>().petTypeName == "Mage")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "MageType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            else if (this.enemy.GetComponent<Pet_ControlEvent>().petTypeName == "SupportBuff" || this.enemy.GetComponent<Pet_ControlEvent>().petTypeName == "SupportDeBuff")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SupportType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            // In the guild war scene, the badge canvas is drawn with sortingOrder 1 when a badge
            // exists. The summon is then added to the equipped list of the current scene's
            // generator.
            if (GameInformation.SceneName == TestStaticData.GuildWar_SceneName)
            {
                if (petTypeObject != null)
                {
                    petTypeObject.GetComponent<Canvas>().sortingOrder = 1;
                }
                GuildGenerator.guildGenerator.petForestEquipped.Add(summon);
            }
            else if (GameInformation.SceneName == "ArenaField")
            {
                ArenaGenerator.arenaGenerator.petArenaEquipped.Add(summon);
            }
            else
            {
                GeneratorParent.forestGenerator.petForestEquipped.Add(summon);
            }
        }
        else if (GameInformation.SceneName == "ArenaField")
        {
            // ArenaField setup mirrors the block above using Pet_ControlEvent_Arena. IsAi is
            // copied only when the shooter's is true, and the tag is taken from the shooter.
            if (this.enemy.GetComponent<Pet_ControlEvent_Arena>().IsAi)
            {
                summon.GetComponent<Pet_ControlEvent_Arena>().IsAi = true;
            }
            summon.tag = this.enemy.tag;
            summon.GetComponent<Pet_Info>().isSummon = true;
            summon.GetComponent<Pet_ControlEvent_Arena>().isSummon = true;
            summon.GetComponent<Pet_ControlEvent_Arena>().summonTime = this.enemy.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalDefToCompanionDuration;
            if (this.distance > 0f)
            {
                summon.transform.position = new Vector3(this.baseOnDistanceValue + 3f, base.transform.position.y, base.transform.position.z + 0.01f);
            }
            else
            {
                summon.transform.position = new Vector3(this.baseOnDistanceValue - 3f, base.transform.position.y, base.transform.position.z + 0.01f);
            }
            string resultString = summon.name;
            // The summon gets a PhotonView_Arena component, which is initialised below with the
            // shooter's team, the Pet mode and the Alive state.
            summon.AddComponent<PhotonView_Arena>();
            resultString = Regex.Replace(resultString, @"[\d-]", string.Empty);
            resultString = Regex.Replace(resultString, @"\s+", string.Empty);
            summon.GetComponent<Pet_ControlEvent_Arena>().OriginalName = petSummonName;
            // Arena summons get a fixed PetSubtractHpToEnemy of 2.
            summon.GetComponent<Pet_ControlEvent_Arena>().PetSubtractHpToEnemy = 2f;
            summon.GetComponent<Pet_ControlEvent_Arena>().petEquippedIndex = this.enemy.GetComponent<Pet_ControlEvent_Arena>().petEquippedIndex;
            summon.GetComponent<Pet_ControlEvent_Arena>().petTypeName = this.enemy.GetComponent<Pet_ControlEvent_Arena>().petTypeName;
            summon.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex = this.enemy.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex;
            summon.GetComponent<Pet_ControlEvent_Arena>().petMovementDistance = this.enemy.GetComponent<Pet_ControlEvent_Arena>().petMovementDistance;
            summon.GetComponent<Pet_ControlEvent_Arena>().petAttack1Distance = this.enemy.GetComponent<Pet_ControlEvent_Arena>().petAttack1Distance;
            summon.GetComponent<Pet_ControlEvent_Arena>().petAttack2Distance = this.enemy.GetComponent<Pet_ControlEvent_Arena>().petAttack2Distance;
            summon.GetComponent<Pet_ControlEvent_Arena>().petSkillDistance = this.enemy.GetComponent<Pet_ControlEvent_Arena>().petSkillDistance;
            summon.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed = this.enemy.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed;
            summon.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeedTimeScale = this.enemy.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeedTimeScale;
            summon.GetComponent<Pet_ControlEvent_Arena>().petAttackSpeedTimeScale = 1f;
            summon.GetComponent<Pet_ControlEvent_Arena>().petDistanceToPlayer = this.enemy.GetComponent<Pet_ControlEvent_Arena>().petDistanceToPlayer;
            summon.name = "Gd" + petSummonName + "(Clone)";
            summon.GetComponent<Pet_Info>().origPetHp = (int)this.enemy.GetComponent<Pet_Info>().origPetHp * this.enemy.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalHpToCompanion;
            summon.GetComponent<Pet_Info>().tempPetHp = summon.GetComponent<Pet_Info>().origPetHp;
            summon.GetComponent<Pet_Info>().petDef = (int)(this.enemy.GetComponent<Pet_Info>().petDef * this.enemy.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalDefToCompanion);
            summon.GetComponent<Pet_Info>().petLevel = this.enemy.GetComponent<Pet_Info>().petLevel;
            summon.GetComponent<Pet_Info>().petStar = this.enemy.GetComponent<Pet_Info>().petStar;
            summon.GetComponent<Pet_Info>().petAtkMin = (int)(this.enemy.GetComponent<Pet_Info>().petAtkMin * this.enemy.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAttackToCompanion);
            summon.GetComponent<Pet_Info>().petAtkMax = (int)(this.enemy.GetComponent<Pet_Info>().petAtkMax * this.enemy.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAttackToCompanion);
            // The team comes from the shooter's PhotonView_Arena, so the shooter must carry one.
            eTeam team = this.enemy.GetComponent<PhotonView_Arena>().Team;
            PhotonView_Arena.Get(summon).Initializing(team, ePlayerMod.Pet, eState.Alive);
            // Same type-to-badge mapping as above, applied through Pet_ControlEvent_Arena.
            GameObject petTypeObject = null;
            if (this.enemy.GetComponent<Pet_ControlEvent_Arena>().petTypeName == "Archer")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ArcherType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            else if (this.enemy.GetComponent<Pet_ControlEvent_Arena>().petTypeName == "Assassin")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "AssassinType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            else if (this.enemy.GetComponent<Pet_ControlEvent_Arena>().petTypeName == "Fighter")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "FighterType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            else if (this.enemy.GetComponent<Pet_ControlEvent_Arena>().petTypeName == "Tanker")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "TankerType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            else if (this.enemy.GetComponent<Pet_ControlEvent_Arena>().petTypeName == "Mage")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "MageType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            else if (this.enemy.GetComponent<Pet_ControlEvent_Arena>().petTypeName == "SupportBuff" || this.enemy.GetComponent<Pet_ControlEvent_Arena>().petTypeName == "SupportDeBuff")
            {
                petTypeObject = Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SupportType"));
                petTypeObject.transform.parent = summon.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
                petTypeObject.transform.localPosition = Vector3.zero;
                petTypeObject.transform.localScale = Vector3.one;
            }
            // In ArenaField the summon ends up in the arena generator's equipped list.
            if (GameInformation.SceneName == TestStaticData.GuildWar_SceneName)
            {
                if (petTypeObject != null)
                {
                    petTypeObject.GetComponent<Canvas>().sortingOrder = 1;
                }
                GuildGenerator.guildGenerator.petForestEquipped.Add(summon);
            }
            else if (GameInformation.SceneName == "ArenaField")
            {
                ArenaGenerator.arenaGenerator.petArenaEquipped.Add(summon);
            }
            else
            {
                GeneratorParent.forestGenerator.petForestEquipped.Add(summon);
            }
        }
    }

    /// <summary>
    /// Gives Forest monster bullets a fixed lifetime. When the shooter has EnemyControlEvent and is
    /// not a stage boss, the object is destroyed outright, not pooled, BULLET_LIFE seconds after
    /// Start. Boss bullets and other scenes are left to the removal paths above. The coroutine ends
    /// after one frame.
    /// </summary>
    private IEnumerator CorCheckBullet()
    {
        if ((GameInformation.SceneName == "Forest") && (this.enemy.GetComponent<EnemyControlEvent>() != null))
        {
            if (this.enemy.GetComponent<EnemyControlEvent>().m_eMonsterType != EnemyControlEvent.EMonsterType.STAGE_BOSS)
            {
                Object.Destroy(base.gameObject, BULLET_LIFE);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Final step of removal. Outside ForestBoss the object is deactivated; in ForestBoss it is
    /// added to BossGenerator's monster pool without being deactivated here, for monster and pet
    /// bullets alike. isDestroying stays true afterwards.
    /// </summary>
    private IEnumerator DelayDestroyObject(string animName)
    {
        if (!this.isFromPet)
        {
            if (GameInformation.SceneName != "ForestBoss")
            {
                base.gameObject.SetActive(false);
            }
            else
            {
                BossGenerator.bossGenerator.monsterBulletPool.Add(base.gameObject);
            }
        }
        else if (GameInformation.SceneName != "ForestBoss")
        {
            base.gameObject.SetActive(false);
        }
        else
        {
            BossGenerator.bossGenerator.monsterBulletPool.Add(base.gameObject);
        }
        yield return null;
    }

    /// <summary>
    /// Waits for the attack to finish, then starts removal. The wait is baseOnDurationValue seconds
    /// when positive. Otherwise it is the length of the animation named AnimName in the bullet's
    /// Spine skeleton data, one frame if that data is missing, or no wait at all without a
    /// SkeletonAnimation. For example, a baseOnDurationValue of 1.5 removes the bullet 1.5 seconds
    /// after CheckDirectAttack.
    /// </summary>
    private IEnumerator CompleteAnimationDelay(string AnimName)
    {
        if (this.baseOnDurationValue > 0f)
        {
            yield return new WaitForSeconds(this.baseOnDurationValue);
        }
        else if (base.GetComponent<SkeletonAnimation>() != null)
        {
            if (base.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true) != null)
            {
                yield return new WaitForSeconds(base.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(AnimName).duration);
            }
            else
            {
                yield return null;
            }
        }
        // Skipped once removal has begun, so overlapping timers or a DestroyObject call during the
        // wait still lead to a single removal.
        if (!this.isDestroying)
        {
            this.isDestroying = true;
            base.transform.parent = null;
            base.StartCoroutine(DelayDestroyObject(AnimName));
        }
    }

}
