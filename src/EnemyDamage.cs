/*
 * Resolves hits between an enemy's or pet's damage area and the colliders that touch it, using
 * Unity trigger callbacks on a serialized owner object. OnTriggerEnter handles one-off hits, and
 * OnTriggerStay handles lingering area damage from a "Hell hound" owner. Each player hit rolls a
 * dodge from equipment level, agility and bonuses, then damage, return damage, pet absorption and
 * a facing-based call to the player's damage handler. Pets roll their own percentage dodge and
 * reflection. In the "ForestBoss" scene a separate branch also lets a pet's area damage enemies,
 * with a target list filling on enter and emptying on exit so each collider is hit once per
 * contact.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class EnemyDamage : MonoBehaviour
{
    /// <summary>
    /// Owner of this damage area. Its components supply the attacker's stats: EnemyInfo and
    /// EnemyControlEvent in normal scenes, BossInfo for boss attacks, and Pet_Info and
    /// BossPetControlEvent when the owner is a pet hitting an enemy.
    /// </summary>
    [SerializeField]
    private GameObject enemy;

    /// <summary>
    /// Boss stats read by the ForestBoss player and pet branches for dodge level and attack range.
    /// </summary>
    private BossInfo cBossData;
    /// <summary>
    /// Boss controller whose nAttackNumber is passed on to the player's damage handler when
    /// cBossData.isBoss is true.
    /// </summary>
    private BossControlEvent cBossControl;
    private bool damage;

    /// <summary>
    /// Static, so a single value is shared by every EnemyDamage instance. The normal player path
    /// reads it to force a fall-down once it reaches 2.5.
    /// </summary>
    public static float timer;
    /// <summary>
    /// Attack number handed to PlayerControllerBoss.PlayerTakeDamage. It is reset to 0 at each
    /// trigger entry, so non-boss attackers always pass 0.
    /// </summary>
    private int nAttackIndex;

    /// <summary>
    /// Colliders already hit during the current contact in the ForestBoss scene. Entries are added
    /// on a hit and removed in OnTriggerExit, or the whole list is replaced when "OffCollider"
    /// enters.
    /// </summary>
    private List<GameObject> target = new List<GameObject>();

    /// <summary>
    /// Counts KnockDown collider entries while the owner plays a Skill1 animation. An Attack1 entry
    /// resets it, and a non-player entry resets it once it has reached 4.
    /// </summary>
    private int FallDownCount = 0;
    private int count;

    public GameObject Enemy
    {

        get
        {

            return enemy;

        }

        set
        {

            enemy = value;

        }

    }

    // Use this for initialization
    private void Start()
    {

    }

    // Deal damage via area of effect

    private void OnTriggerStay(Collider col)
    {
        // Only owners whose name contains "Hell hound" deal lingering damage. Any other owner does
        // nothing here, though OnTriggerExit still resets the stay counters.
        if (enemy.name.Contains("Hell hound"))
        {
            // Take damage from enemy

            if (col.tag.Equals("Player"))
            {
                // Unity calls OnTriggerStay once per physics step while the colliders overlap, so
                // this counter measures overlap in steps and damage lands on every 60th call: 60,
                // 120, 180 and so on.
                col.GetComponent<PlayerController>().AreaDamageTimer++;

                if (col.GetComponent<PlayerController>().AreaDamageTimer % 60 == 0 &&
                    col.GetComponent<PlayerController>().AreaDamageTimer != 0)
                {
                    // The return comes after the increment, so the counter still advances for a
                    // remote player's collider, but only the owning client rolls and applies the
                    // damage.
                    if (PhotonNetwork.connected && !col.transform.parent.GetComponent<PhotonView>().isMine)
                        return;
                    var nRandNumber = Random.Range(0.0f, 1.0f);
                    // The player level used for dodging is the rounded average of the required
                    // levels of the four equipped pieces. For example, 10, 12, 14 and 16 sum to
                    // 52, and 52 / 4 gives 13.
                    var playerLevel = Mathf.RoundToInt((EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.requiredLevel +
                                                       EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData
                                                           .requiredLevel +
                                                       EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData
                                                           .requiredLevel +
                                                       EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.requiredLevel) /
                                                      4f);
                    // A positive difference means the enemy outranks the player's gear and lowers
                    // the agility-based dodge chance below.
                    var levelDifference = enemy.GetComponent<EnemyInfo>().EnemyLevel - playerLevel;
                    var flDodgeValue = -1f;

                    if (levelDifference > 0)
                    {
                        // The difference is multiplied as an int and then divided as a float: 5 *
                        // 4 gives 20, and 20 / 100f gives 0.20. The cap on the next lines limits
                        // the penalty to 0.75, which a difference of 15 or more already reaches.
                        flDodgeValue = 5 * levelDifference / 100f;

                        if (flDodgeValue > 0.75f)
                            flDodgeValue = 0.75f;
                        // If the penalty exceeds the agility dodge, the term becomes -1 rather
                        // than a small negative. That takes a full 1 off the threshold, so a dodge
                        // then needs Dodge plus the pet bonus to reach at least the roll plus 1.
                        if (flDodgeValue > GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility))
                            flDodgeValue = -1;
                        else
                            flDodgeValue = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility) - flDodgeValue;
                    }
                    else
                    {
                        flDodgeValue = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility);
                    }

                    // The roll is uniform in 0 to 1 and compared against the summed chance. For
                    // example, an agility term of 0.10, Dodge of 0.05 and a pet bonus of 0.05 give
                    // 0.20, so rolls up to 0.20 dodge.
                    if (nRandNumber <= flDodgeValue + GameInformation.Dodge + GameInformation.PetAdditionalDodgeRateToPlayer)
                    {
                        // Shows the dodge locally. The RPC below carries the view id, the text
                        // kind and a 0 amount so the other clients show the same text.
                        PlayerControlEvent.playerControlEvent.PlayerDodgeDamage();

                        if (PhotonNetwork.connected)
                        {
                            PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().RPC(
                                "PlayerInstantiateDamageText",
                                PhotonTargets.Others,
                                PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().viewID,
                                "DodgeDamage", 0);
                        }
                    }
                    else
                    {
                        // Raw attack is drawn from the owner's current attack range. The defense
                        // passed below is the player's Defense raised by the pet's defense
                        // fraction, truncated to int.
                        var nEnemyRandDmg =
                            Random.Range(enemy.GetComponent<EnemyInfo>().tempBaseEnemyAttack,
                                enemy.GetComponent<EnemyInfo>().tempMaxEnemyAttack);
                        var nDamage = GameFormulas.Instance.TotalMonsterDamage(nEnemyRandDmg,
                            GameInformation.Defense + (int)(GameInformation.Defense * GameInformation.PetAdditionalDefToPlayer),
                            enemy.GetComponent<EnemyInfo>().EnemyLevel,
                            GameInformation.PlayerLevel);

                        // Return damage to enemy
                        if (GameInformation.ReturnDamage > 0 || GameInformation.PetAdditionalReturnDamageToPlayer > 0)
                        {
                            // Return damage triggers on 15 percent of hits, when the roll is 0.15
                            // or less, and only if either return fraction is positive.
                            var fRandNumber = Random.Range(0f, 1f);
                            if (fRandNumber <= 0.15f)
                            {
                                // Uses nDamage before any pet absorption. For example, 0.10 + 0.05
                                // times 40 truncates to 6, and a result of 0 or less is raised to
                                // 1 so a successful return always deals something.
                                var finalDamage = (int)((GameInformation.ReturnDamage + GameInformation.PetAdditionalReturnDamageToPlayer) * nDamage);

                                if (finalDamage <= 0)
                                    finalDamage = 1;

                                enemy.GetComponent<EnemyInfo>().ReturnDamage(finalDamage);
                            }
                        }

                        // With an absorbing companion, a fraction of the hit moves from the player
                        // to the pet. The absorb text and RPC fire even when the truncated share
                        // is 0.
                        if (PlayerController.playerController.absorbDamageCompanion != null)
                        {
                            var petDamage = 0;

                            // Truncating cast. For example, 0.3 times 40 moves 12 to the pet and
                            // leaves the player 28; if the fraction times the damage is below 1,
                            // the pet takes nothing.
                            petDamage = (int)(PlayerController.playerController.tempPetAdditionalAbsorbDamageToPlayer * nDamage);
                            nDamage -= petDamage;

                            PlayerControlEvent.playerControlEvent.PlayerAbsorbDamage();


                            if (PhotonNetwork.connected)
                            {
                                PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().RPC(
                                    "PlayerInstantiateDamageText",
                                    PhotonTargets.Others,
                                    PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().viewID,
                                    "AbsorbDamage", 0);
                            }

                            PlayerController.playerController.absorbDamageCompanion.GetComponent<Pet_ControlEvent>().PetTakeDamage(enemy, petDamage);
                        }




                        // Whatever absorption leaves is applied only if positive, so a fully
                        // absorbed hit skips the player call.
                        if (nDamage > 0)
                        {
                            var rotation = enemy.transform.parent.position;

                            // Compares the owner's parent x with the player's parent x. The flag
                            // passed to PlayerTakeDamage is true when the owner is at or right of
                            // the player and FlipX is set, or left of the player and FlipX is
                            // clear; otherwise it is false.
                            if (rotation.x >= col.transform.parent.position.x)
                            {
                                if (col.gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                                    PlayerControlEvent.playerControlEvent.PlayerTakeDamage(nDamage, true);
                                else
                                    PlayerControlEvent.playerControlEvent.PlayerTakeDamage(nDamage, false);
                            }
                            else
                            {
                                if (col.gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                                    PlayerControlEvent.playerControlEvent.PlayerTakeDamage(nDamage, false);
                                else
                                    PlayerControlEvent.playerControlEvent.PlayerTakeDamage(nDamage, true);
                            }
                        }
                    }
                }
            }
            else if (col.tag.Substring(0, 3).Equals("Pet") && !col.tag.Equals("PetDamage"))
            {
                // Pets use the same every-60th-call rhythm through their own counter, but this
                // branch has no Photon ownership check.
                col.GetComponent<Pet_ControlEvent>().AreaDamageTimer++;

                if (col.GetComponent<Pet_ControlEvent>().AreaDamageTimer % 60 == 0 &&
                    col.GetComponent<Pet_ControlEvent>().AreaDamageTimer != 0)
                {
                    // Pet defense is the base value plus the rounded Defence stat.
                    var nPetDef = col.gameObject.GetComponent<Pet_Info>().petDef +
                                  Mathf.RoundToInt(col.gameObject.GetComponent<Pet_Info>().Defence);
                    var nRandDmg = Random.Range(enemy.GetComponent<EnemyInfo>().tempBaseEnemyAttack,
                        enemy.GetComponent<EnemyInfo>().tempMaxEnemyAttack);
                    // The roll starts at 0.01, not 0. Dodge is a percentage, so a Dodge of 20
                    // makes rolls below 0.20 count as a dodge, and the pet then shows a zero
                    // damage text.
                    var nRandNumber = Random.Range(0.01f, 1.0f);
                    var flPetDodge = col.gameObject.GetComponent<Pet_Info>().Dodge;

                    if (flPetDodge * 0.01f <= nRandNumber)
                    {
                        // Reflection is also stored as a percentage. It is added to the equipped
                        // companion's return fraction, looked up by petEquippedIndex.
                        var flPetDamageReflection = col.gameObject.GetComponent<Pet_Info>().DamageReflection * 0.01f;
                        var flPetReturnDamage = col.gameObject.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanion[col.gameObject.GetComponent<Pet_ControlEvent>().petEquippedIndex];

                        if (flPetReturnDamage > 0 || flPetDamageReflection > 0)
                        {
                            // Unlike the player path, this has no 15 percent roll and reflects raw
                            // attack minus pet defense. For example, 0.15 times (50 - 20)
                            // truncates to 4, and any result of 0 or less becomes 1.
                            var finalDamage = (int)((flPetReturnDamage + flPetDamageReflection) * (nRandDmg - nPetDef));
                            if (finalDamage <= 0)
                                finalDamage = 1;
                            enemy.GetComponent<EnemyInfo>().ReturnDamage(finalDamage);
                        }

                        // Update damage towards enemy

                        col.gameObject.GetComponent<Pet_ControlEvent>().PetTakeDamage(enemy, GameFormulas.Instance.TotalMonsterDamage(nRandDmg, nPetDef, enemy.GetComponent<EnemyInfo>().EnemyLevel, col.gameObject.GetComponent<Pet_Info>().petLevel));

                        // End
                    }
                    else
                    {
                        // A zero amount is how a dodge is shown for the pet.
                        col.gameObject.GetComponent<Pet_ControlEvent>().InstantiateDamageText(0);
                    }
                }
            }
        }
    }

    // Called on trigger enter to deal damage to whatever entered the hit area.
    private void OnTriggerEnter(Collider col)
    {
        // Cleared on every entry so only a boss hit in this call carries an attack number.
        nAttackIndex = 0;

        // Once the count reaches 4, the next non-player collider to enter restarts it from 0.
        if (!col.tag.Equals("Player") && FallDownCount == 4)
        {
            FallDownCount = 0;
        }
        // Counting happens only while the owner's skeleton plays a Skill1 animation, so KnockDown
        // entries during other animations leave the count unchanged except for Attack1 below.
        if (col.name.Contains("KnockDown") && enemy.GetComponent<EnemyControlEvent>().enemy.AnimationName.Contains("Skill1"))
        {
            FallDownCount++;
            Debug.Log(FallDownCount);
        }

        if (col.name.Contains("KnockDown") && enemy.GetComponent<EnemyControlEvent>().enemy.AnimationName.Contains("Attack1"))
        {
            FallDownCount = 0;
        }

        // The boss scene uses its own hit rules and always returns at the end of this block, so
        // the normal player and pet paths below never run there.
        if (GameInformation.SceneName == "ForestBoss")
        {
            if (col.tag.Equals("Player"))
            {
                // The ownership check runs before the target check, so on a non-owning client the
                // collider is never recorded.
                if (PhotonNetwork.connected && !col.transform.parent.GetComponent<PhotonView>().isMine)
                    return;

                // Blocks repeat hits on the same player until OnTriggerExit removes it or
                // "OffCollider" clears the list.
                if (target.Contains(col.gameObject))
                    return;

                // A pet-owned area does not hurt players.
                if (enemy.tag.Equals("PetObject"))
                    return;

                target.Add(col.gameObject);

                var nRandNumber = Random.Range(0.0f, 1.0f);
                var playerLevel = Mathf.RoundToInt((EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.requiredLevel +
                                                    EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData
                                                        .requiredLevel +
                                                    EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData
                                                        .requiredLevel +
                                                    EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.requiredLevel) /
                                                   4f);
                // The dodge uses the level from cBossData, while the damage call below reads
                // EnemyLevel from the owner's BossInfo component.
                var levelDifference = cBossData.EnemyLevel - playerLevel;
                var flDodgeValue = -1f;

                if (levelDifference > 0)
                {
                    flDodgeValue = 5 * levelDifference / 100f;
                    if (flDodgeValue > 0.75f)
                        flDodgeValue = 0.75f;
                    if (flDodgeValue > GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility))
                        flDodgeValue = -1;
                    else
                        flDodgeValue = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility) - flDodgeValue;
                }
                else
                {
                    flDodgeValue = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility);
                }

                // As in the other two player paths, the boss scene keeps the agility-based dodge
                // term. For example, a level difference of 4 gives 0.20; with an agility dodge of
                // 0.30 the term becomes 0.10, and Dodge and the pet bonus are added to that.
                if (nRandNumber <= flDodgeValue + GameInformation.Dodge + GameInformation.PetAdditionalDodgeRateToPlayer)
                {
                    PlayerControllerBoss.playerControllerBoss.PlayerDodgeDamage();

                    if (PhotonNetwork.connected)
                    {
                        PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC(
                            "PlayerInstantiateDamageText",
                            PhotonTargets.Others,
                            PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().viewID,
                            "DodgeDamage", 0);
                    }
                }
                else
                {
                    // There is no absorb step in the boss path; only return damage and the hit
                    // itself apply.
                    var nEnemyRandDmg =
                        Random.Range(cBossData.tempBaseEnemyAttack, cBossData.tempMaxEnemyAttack);
                    var nDamage = GameFormulas.Instance.TotalMonsterDamage(
                        (int)nEnemyRandDmg,
                        GameInformation.Defense + (int)(GameInformation.Defense * GameInformation.PetAdditionalDefToPlayer),
                        enemy.GetComponent<BossInfo>().EnemyLevel,
                        GameInformation.PlayerLevel);

                    // Return damage to enemy
                    if (GameInformation.ReturnDamage > 0 || GameInformation.PetAdditionalReturnDamageToPlayer > 0)
                    {
                        var fRandNumber = Random.Range(0f, 1f);
                        if (fRandNumber <= 0.15f)
                        {
                            var finalDamage = (int)((GameInformation.ReturnDamage + GameInformation.PetAdditionalReturnDamageToPlayer) * nDamage);
                            if (finalDamage <= 0)
                                finalDamage = 1;
                            enemy.GetComponent<BossInfo>().ReturnDamage(finalDamage);
                        }
                    }

                    // Passes the boss's current attack number on to the player's handler; other
                    // boss-scene attackers keep 0.
                    if (cBossData.isBoss == true)
                    {
                        nAttackIndex = cBossControl.nAttackNumber;
                    }

                    if (nDamage > 0)
                    {
                        var rotation = enemy.transform.parent.position;

                        // Same facing rule as the normal path, plus a trailing side value: -1 when
                        // the owner is at or right of the player, 1 when it is left.
                        if (rotation.x >= col.transform.parent.position.x)
                        {
                            if (col.gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                                PlayerControllerBoss.playerControllerBoss.PlayerTakeDamage(nDamage, true, nAttackIndex, -1);
                            else
                                PlayerControllerBoss.playerControllerBoss.PlayerTakeDamage(nDamage, false, nAttackIndex, -1);
                        }
                        else
                        {
                            if (col.gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                                PlayerControllerBoss.playerControllerBoss.PlayerTakeDamage(nDamage, false, nAttackIndex, 1);
                            else
                                PlayerControllerBoss.playerControllerBoss.PlayerTakeDamage(nDamage, true, nAttackIndex, 1);
                        }
                    }
                }
            }
            else if (col.tag.Equals("PetObject"))
            {
                // A pet in the boss scene being hit by the boss's area. The same ownership and
                // duplicate guards apply.
                if (PhotonNetwork.connected && !col.transform.parent.GetComponent<PhotonView>().isMine)
                    return;

                if (target.Contains(col.gameObject))
                    return;

                // Stops a pet's own area, which shares the PetObject tag, from hitting pets.
                if (enemy.tag == col.tag)
                    return;

                target.Add(col.gameObject);

                var nPetDef = col.gameObject.GetComponent<Pet_Info>().petDef;
                // Pet defense here is petDef alone, without the Defence stat used in normal
                // scenes.
                var nRandDmg = Random.Range(cBossData.tempBaseEnemyAttack, cBossData.tempMaxEnemyAttack);

                // Return damage to enemy

                if (col.gameObject.GetComponent<BossPetControlEvent>().tempPetAdditionalReturnDamageToCompanion[col.gameObject.GetComponent<BossPetControlEvent>().petEquippedIndex] > 0)
                {
                    // Returns a fraction of the raw attack, not reduced by defense, on every hit
                    // with no chance roll. For example, 0.2 times 30 gives 6, with a floor of 1.
                    var finalDamage = (int)(col.gameObject.GetComponent<BossPetControlEvent>().tempPetAdditionalReturnDamageToCompanion[col.gameObject.GetComponent<BossPetControlEvent>().petEquippedIndex] * nRandDmg);
                    if (finalDamage <= 0)
                        finalDamage = 1;
                    enemy.GetComponent<BossInfo>().ReturnDamage(finalDamage);
                }
                // End

                // Update damage towards enemy

                col.gameObject.GetComponent<BossPetControlEvent>().PetTakeDamage(enemy, GameFormulas.Instance.TotalMonsterDamage((int)nRandDmg, nPetDef, enemy.GetComponent<BossInfo>().EnemyLevel, col.gameObject.GetComponent<Pet_Info>().petLevel));

                // End
            }
            // Deal damage to enemy

            else if (col.transform.parent != null && col.transform.parent.tag.Equals("EnemyParent") && enemy.transform.parent.tag != col.transform.parent.tag)
            {
                // Here the owner is a pet and the collider belongs to an enemy under a parent
                // tagged EnemyParent. While networked, an enemy already at 0 HP or less is
                // ignored.
                if (PhotonNetwork.connected && col.GetComponent<BossInfo>().tempEnemyHp <= 0)
                    return;

                if (col.GetComponent<EnemyBulletDamage>() != null)
                {
                    // && binds tighter than ||, so there are three alternative cases. The bullet
                    // is destroyed when its current Skill animation is not direct-to-player and
                    // its PetDamageName is neither "Ariel" nor "Hilera", or when Attack1 or
                    // Attack2 plays with its matching direct flag off.
                    if (col.GetComponent<EnemyBulletDamage>().bullet.isSkillDirectToPlayer == false && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Ariel")
                        && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Hilera")
                        || col.GetComponent<EnemyBulletDamage>().bullet.isAttack1DirectToPlayer == false && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack1")
                        || col.GetComponent<EnemyBulletDamage>().bullet.isAttack2DirectToPlayer == false && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack2"))
                        col.GetComponent<EnemyBulletDamage>().bullet.DestroyObject(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName,false);
                }

                // The bullet clean-up above runs on every client, but the damage below only runs
                // where the enemy's view is owned.
                if (PhotonNetwork.connected && !col.transform.parent.GetComponent<PhotonView>().isMine)
                    return;

                if (target.Contains(col.gameObject))
                    return;

                target.Add(col.gameObject);

                // Colliders whose name contains "Skill" are skill hits: they skip the miss roll
                // and hit effect and instead may apply a debuff and the skill damage formula.
                if (!col.name.Contains("Skill"))
                {
                    // A miss, rolled from pet star and enemy level, plays the enemy's dodge and
                    // ends the hit, but the collider stays in target.
                    if (GameFormulas.Instance.MissChanceDamagePetToMonster(enemy.GetComponent<Pet_Info>().petStar, col.GetComponent<BossInfo>().EnemyLevel))
                    {
                        col.GetComponent<BossControlEvent>().EnemyDodgeDamage();
                        return;
                    }
                }
                else
                {
                    // Follows the bullet back to the companion that fired it and checks the debuff
                    // against this area's own object.
                    if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillDebuff)
                        col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckDebuff(gameObject);
                }

                if (!col.name.Contains("Skill"))
                {
                    // The integer overload excludes the maximum, so this picks "Hit Effect 1" or
                    // "Hit Effect 2".
                    var hitEffect = Random.Range(1, 3);

                    StartCoroutine(BossGenerator.bossGenerator.CompleteHitAnimation(enemy.gameObject, col.gameObject, "Hit Effect " + hitEffect, col.GetComponent<BossControlEvent>().hitEffect.gameObject, false));

                    // Places the hit effect on the side facing this area: x of -0.4 when this area
                    // is to the right of the enemy, 0.4 otherwise, keeping y and z.
                    if (transform.position.x > col.transform.position.x)
                        col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition = new Vector3(-0.4f, col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition.y, col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition.z);
                    else
                        col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition = new Vector3(0.4f, col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition.y, col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition.z);

                    col.GetComponent<BossControlEvent>().HitEffects1(hitEffect);
                }

                if (col.name.Contains("Skill"))
                {
                    // Skill hits deal damage only when the pet has a nonzero bonus; with 0 they
                    // still pass the guards above but change no HP.
                    if (enemy.GetComponent<BossPetControlEvent>().PetSubtractHpToEnemy != 0)
                    {
                        var nRandPetDmg = Random.Range(enemy.GetComponent<Pet_Info>().petAtkMin,
                            enemy.GetComponent<Pet_Info>().petAtkMax);
                        // Boosts the raw roll by the rounded bonus fraction. For example, 100 with
                        // 0.25 becomes 125 before defense and levels are applied.
                        nRandPetDmg += Mathf.RoundToInt(nRandPetDmg * enemy.GetComponent<BossPetControlEvent>().PetSubtractHpToEnemy);
                        var nDamage = GameFormulas.Instance.PetTotalDamage(nRandPetDmg,
                            col.GetComponent<BossInfo>().tempEnemyDEF,
                            enemy.GetComponent<Pet_Info>().petLevel,
                            col.GetComponent<BossInfo>().EnemyLevel);

                        // Every landed pet hit deals at least 1, even against high defense.
                        if (nDamage <= 1)
                            nDamage = 1;

                        col.GetComponent<BossControlEvent>().MonsterTextDelay(nDamage, false);
                        // Skill hits report kind 4 with the companion's equipped index; normal
                        // hits below report kind 3 and index 0.
                        col.GetComponent<BossInfo>().EnemyTakeDamage(nDamage, 4, enemy.GetComponent<BossPetControlEvent>().petEquippedIndex);
                    }
                }
                else
                {
                    var nRandPetDmg = Random.Range(enemy.GetComponent<Pet_Info>().petAtkMin,
                        enemy.GetComponent<Pet_Info>().petAtkMax);
                    var nDamage = GameFormulas.Instance.PetTotalDamage(nRandPetDmg,
                        col.GetComponent<BossInfo>().tempEnemyDEF,
                        enemy.GetComponent<Pet_Info>().petLevel,
                        col.GetComponent<BossInfo>().EnemyLevel);

                    if (nDamage <= 1)
                        nDamage = 1;

                    col.GetComponent<BossControlEvent>().MonsterTextDelay(nDamage, false);
                    col.GetComponent<BossInfo>().EnemyTakeDamage(nDamage, 3, 0);
                }
            }
            else if (col.name.Equals("OffCollider"))
            {
                // Replaces the list, so every collider can be hit again without first leaving the
                // area. This is only reached when none of the branches above matched.
                target = new List<GameObject>();
                return;
            }
            return;
        }
        // Take damage from enemy

        if (col.tag.Equals("Player"))
        {
            // Normal scenes hit the player once per entry rather than on a timer.
            Debug.Log(FallDownCount);

            if (PhotonNetwork.connected && !col.transform.parent.GetComponent<PhotonView>().isMine)
                return;

            var nRandNumber = Random.Range(0.0f, 1.0f);
            // Same gear-level dodge as the stay path: the rounded average of four required levels
            // against the owner's EnemyLevel, with a penalty of 5 percent per level capped at
            // 0.75.
            var playerLevel = Mathf.RoundToInt((EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.requiredLevel +
                                                EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData
                                                    .requiredLevel +
                                                EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData
                                                    .requiredLevel +
                                                EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.requiredLevel) /
                                               4f);
            var levelDifference = enemy.GetComponent<EnemyInfo>().EnemyLevel - playerLevel;
            var flDodgeValue = -1f;

            if (levelDifference > 0)
            {
                flDodgeValue = 5 * levelDifference / 100f;

                if (flDodgeValue > 0.75f)
                    flDodgeValue = 0.75f;
                if (flDodgeValue > GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility))
                    flDodgeValue = -1;
                else
                    flDodgeValue = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility) - flDodgeValue;
            }
            else
            {
                flDodgeValue = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility);
            }

            if (nRandNumber <= flDodgeValue + GameInformation.Dodge + GameInformation.PetAdditionalDodgeRateToPlayer)
            {
                PlayerControlEvent.playerControlEvent.PlayerDodgeDamage();

                if (PhotonNetwork.connected)
                {
                    PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().RPC(
                        "PlayerInstantiateDamageText",
                        PhotonTargets.Others,
                        PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().viewID,
                        "DodgeDamage", 0);
                }
            }
            else
            {
                var nEnemyRandDmg =
                    Random.Range(enemy.GetComponent<EnemyInfo>().tempBaseEnemyAttack,
                        enemy.GetComponent<EnemyInfo>().tempMaxEnemyAttack);
                var nDamage = GameFormulas.Instance.TotalMonsterDamage(nEnemyRandDmg,
                    GameInformation.Defense + (int)(GameInformation.Defense * GameInformation.PetAdditionalDefToPlayer),
                    enemy.GetComponent<EnemyInfo>().EnemyLevel,
                    GameInformation.PlayerLevel);

                // Return damage to enemy
                if (GameInformation.ReturnDamage > 0 || GameInformation.PetAdditionalReturnDamageToPlayer > 0)
                {
                    var fRandNumber = Random.Range(0f, 1f);
                    if (fRandNumber <= 0.15f)
                    {
                        // Based on nDamage before absorption, with a floor of 1, as in the stay
                        // path.
                        var finalDamage = (int)((GameInformation.ReturnDamage + GameInformation.PetAdditionalReturnDamageToPlayer) * nDamage);

                        if (finalDamage <= 0)
                            finalDamage = 1;

                        enemy.GetComponent<EnemyInfo>().ReturnDamage(finalDamage);
                    }
                }

                if (PlayerController.playerController.absorbDamageCompanion != null)
                {
                    var petDamage = 0;

                    // Truncating cast, as in the stay path: 0.3 times 40 moves 12 to the pet and
                    // leaves 28.
                    petDamage = (int)(PlayerController.playerController.tempPetAdditionalAbsorbDamageToPlayer * nDamage);
                    nDamage -= petDamage;

                    PlayerControlEvent.playerControlEvent.PlayerAbsorbDamage();


                    if (PhotonNetwork.connected)
                    {
                        PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().RPC(
                            "PlayerInstantiateDamageText",
                            PhotonTargets.Others,
                            PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().viewID,
                            "AbsorbDamage", 0);
                    }
                    PlayerController.playerController.absorbDamageCompanion.GetComponent<Pet_ControlEvent>().PetTakeDamage(enemy, petDamage);
                }


                if (nDamage > 0)
                {
                    // Forces a fall-down for a Tren, Desto or Titan owner playing Attack2 or a
                    // Salvathor owner playing Skill1. Each name test pairs only with its own
                    // animation test.
                    if (enemy.name.Contains("Tren") && enemy.GetComponent<EnemyControlEvent>().enemy.AnimationName.Equals("Attack2") || enemy.name.Contains("Desto") && enemy.GetComponent<EnemyControlEvent>().enemy.AnimationName.Equals("Attack2") || enemy.name.Contains("Titan") && enemy.GetComponent<EnemyControlEvent>().enemy.AnimationName.Equals("Attack2") || enemy.name.Contains("Salvathor") && enemy.GetComponent<EnemyControlEvent>().enemy.AnimationName.Equals("Skill1"))
                    {
                        col.GetComponent<PlayerControlEvent>().FallDownCount = true;
                    }

                    Debug.Log(timer);

                    // Independent of the animation check, so reaching 2.5 forces a fall-down for
                    // any owner.
                    if (timer >= 2.5f)
                    {
                        col.GetComponent<PlayerControlEvent>().FallDownCount = true;
                    }

                    var rotation = enemy.transform.parent.position;

                    // Same facing rule as the stay path; no attack number is passed in normal
                    // scenes.
                    if (rotation.x >= col.transform.parent.position.x)
                    {
                        if (col.gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                            PlayerControlEvent.playerControlEvent.PlayerTakeDamage(nDamage, true);
                        else
                            PlayerControlEvent.playerControlEvent.PlayerTakeDamage(nDamage, false);
                    }
                    else
                    {
                        if (col.gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                            PlayerControlEvent.playerControlEvent.PlayerTakeDamage(nDamage, false);
                        else
                            PlayerControlEvent.playerControlEvent.PlayerTakeDamage(nDamage, true);
                    }
                }
            }
        }
        else if (col.tag.Substring(0, 3).Equals("Pet") && !col.tag.Equals("PetDamage"))
        {
            // Same pet defense, percentage dodge and uncapped reflection as the stay path, applied
            // once on entry.
            var nPetDef = col.gameObject.GetComponent<Pet_Info>().petDef +
                          Mathf.RoundToInt(col.gameObject.GetComponent<Pet_Info>().Defence);
            var nRandDmg = Random.Range(enemy.GetComponent<EnemyInfo>().tempBaseEnemyAttack,
                enemy.GetComponent<EnemyInfo>().tempMaxEnemyAttack);
            var nRandNumber = Random.Range(0.01f, 1.0f);
            var flPetDodge = col.gameObject.GetComponent<Pet_Info>().Dodge;

            if (flPetDodge * 0.01f <= nRandNumber)
            {
                var flPetDamageReflection = col.gameObject.GetComponent<Pet_Info>().DamageReflection * 0.01f;
                var flPetReturnDamage = col.gameObject.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanion[col.gameObject.GetComponent<Pet_ControlEvent>().petEquippedIndex];

                if (flPetReturnDamage > 0 || flPetDamageReflection > 0)
                {
                    // For example, 0.1 + 0.05 times (45 - 15) gives 4.5, truncated to 4; a result
                    // of 0 or less becomes 1.
                    var finalDamage = (int)((flPetReturnDamage + flPetDamageReflection) * (nRandDmg - nPetDef));
                    if (finalDamage <= 0)
                        finalDamage = 1;
                    enemy.GetComponent<EnemyInfo>().ReturnDamage(finalDamage);
                }

                // Update damage towards enemy

                col.gameObject.GetComponent<Pet_ControlEvent>().PetTakeDamage(enemy, GameFormulas.Instance.TotalMonsterDamage(nRandDmg, nPetDef, enemy.GetComponent<EnemyInfo>().EnemyLevel, col.gameObject.GetComponent<Pet_Info>().petLevel));

                // End
            }
            else
            {
                col.gameObject.GetComponent<Pet_ControlEvent>().InstantiateDamageText(0);
            }
        }
    }

    // Called on trigger exit of action

    public void OnTriggerExit(Collider col)
    {
        // Removing the collider lets it be hit again the next time it enters.
        if (GameInformation.SceneName == "ForestBoss")
        {
            if (target.Contains(col.gameObject))
                target.Remove(col.gameObject);
        }

        // Resetting to 0 means a collider that leaves and returns needs another full 60 stay calls
        // before its next area hit; this runs for any owner, not only "Hell hound".
        if (col.tag.Equals("Player"))
        {
            col.GetComponent<PlayerController>().AreaDamageTimer = 0;
        }
        else if (col.tag.Substring(0, 3).Equals("Pet") && !col.tag.Equals("PetDamage"))
        {
            col.GetComponent<Pet_ControlEvent>().AreaDamageTimer = 0;
        }
    }
}
