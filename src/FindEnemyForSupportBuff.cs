/*
 * Picks a target for a buffing pet. When the skill is off cooldown, it takes the live enemy
 * nearest the player's parent transform. It keeps that enemy only if at least one player effect on
 * this pet is switched on, and the HP and MP effects also need their threshold met. The chosen
 * enemy goes into the inherited targetEnemy, enemyHp and IsVisibleFrom fields. A kept target
 * clears isBackToPosition and triggers the control event's GetChaseTarget before being returned,
 * and every other path returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindEnemyForSupportBuff:FindEnemyFor{
    public FindEnemyForSupportBuff(Pet_ControlEvent _pPet_ControlEvent) : base(_pPet_ControlEvent) { }

    public override GameObject Find() {
        // Any nonzero cooldown skips the whole search, so this method starts no chase while the
        // skill recharges.
        if (tempSkillCooldown != 0) {
            return null;
        }

        List<GameObject> _Enemy = EnemyPool;
        GameObject _targetEnemy = null;
        float _closestDistance = Mathf.Infinity;
        // Distances are measured from the player's parent transform, not from the pet, so the pick
        // is the enemy closest to the player.
        Vector3 _trans = PlayerControllerParent.GetController().player.transform.parent.position;

        foreach (GameObject _currentEnemy in _Enemy) {
            bool _EnemyHp = false;
            bool _bVisible = _currentEnemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);
            // In this scene liveness comes from Pet_Info on the root and visibility is not
            // required. Elsewhere the first child's EnemyInfo HP must be above zero and its
            // renderer must be seen by the main camera.
            if (GameInformation.SceneName == "Guild Wars2") {
                if (_currentEnemy.transform.GetComponent<Pet_Info>().tempPetHp > 0) {
                    _EnemyHp = true;
                }
            } else {
                if (_currentEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0) {
                    if (_bVisible) {
                        _EnemyHp = true;
                    }
                }
            }
            // The two unbraced ifs nest, so a candidate needs both an active root and the liveness
            // flag. Squared magnitudes are compared to avoid square roots, and on a tie the
            // earlier pool entry wins.
            if (_currentEnemy.activeInHierarchy)
            if (_EnemyHp) {
                Vector3 _directionToTarget = _currentEnemy.transform.GetChild(0).position - _trans;
                float _dSqrToTarget = _directionToTarget.sqrMagnitude;
                if (_dSqrToTarget < _closestDistance) {
                    _targetEnemy = _currentEnemy;
                    _closestDistance = _dSqrToTarget;
                }
            }
        }

        int _countAdditionalEffect = 0;
        if (_targetEnemy != null && _targetEnemy.transform.GetChild(0).gameObject.activeInHierarchy) {
            // HP and MP effects count only when the player is at or below the required fraction of
            // the maximum. With PetHpRequiredToPlayer 0.5, MaxHp 1000 and CurHp 400, 500 >= 400
            // counts, while CurHp 600 does not. The other effects count whenever they are nonzero.
            if (PetAdditionalHpToPlayer != 0 && ((PetHpRequiredToPlayer * GameInformation.MaxHp) >= GameInformation.CurHp)) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalHpRegenToPlayer != 0 && ((PetHpRegenRequiredToPlayer * GameInformation.MaxHp) >= GameInformation.CurHp)) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalMpToPlayer != 0 && ((PetMpRequiredToPlayer * GameInformation.MaxMp) >= GameInformation.CurMp)) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalMpRegenToPlayer != 0 && ((PetMpRegenRequiredToPlayer * GameInformation.MaxMp) >= GameInformation.CurMp)) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalAttackDamageToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalAttackSpeedToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalCritDamageToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalCritRateToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalSkillBonusDamageToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalHitRateToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalDefToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalDodgeRateToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalArmorPointsToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalReturnDamageToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalPoisonToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalStunToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalFreezeToPlayer != 0) {
                _countAdditionalEffect++;
            }
            if (PetAdditionalAbsorbDamageToPlayer != 0) {
                _countAdditionalEffect++;
            }
            // Only whether the count is above zero matters. A pet with no effect switched on
            // returns null and leaves targetEnemy untouched.
            if (_countAdditionalEffect > 0) {
                targetEnemy = _targetEnemy;
                if (targetEnemy != null) {
                    // HP and visibility are read again from the first child and stored in the
                    // shared fields, and a dead or unseen enemy is dropped before the chase
                    // starts.
                    enemyHp = targetEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                    IsVisibleFrom = targetEnemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);
                    if (enemyHp <= 0 || !IsVisibleFrom) {
                        targetEnemy = null;
                    }
                }
                if (targetEnemy != null) {
                    isBackToPosition = false;
                    m_pPet_ControlEvent.GetChaseTarget();
                }
                return targetEnemy;
            }
        }
        return null;
    }
}
