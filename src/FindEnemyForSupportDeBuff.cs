/*
 * Picks a target for a debuffing pet: the nearest live enemy, measured from the pet itself, whose
 * first child lies inside the same horizontal band around the player that the pet is in. A nonzero
 * cooldown returns null. A scan runs only when the inherited targetEnemy is null, so with a stored
 * target the method returns null whatever the stored enemyHp and IsVisibleFrom say. Nothing is
 * written into the shared fields; the result is only returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindEnemyForSupportDeBuff:FindEnemyFor{
    public FindEnemyForSupportDeBuff(Pet_ControlEvent _pPet_ControlEvent) : base(_pPet_ControlEvent) { }

    public override void Init() {
        base.Init();
    }

    public override GameObject Find() {
        if (tempSkillCooldown != 0) {
            return null;
        }
        // enemyHp and IsVisibleFrom are read as stored, not refreshed here.
        if (targetEnemy != null) {
            if (enemyHp <= 0 || !IsVisibleFrom) {
                return null;
            }
        }
        if (targetEnemy == null) {
            List<GameObject> _Enemy = EnemyPool;
            GameObject _targetEnemy = null;
            float _closestDistance = Mathf.Infinity;
            Vector3 _trans = m_pPet_ControlEvent.transform.position;
            float _distanceSquared;

            List<int> _disconfirmedEnemyList = new List<int>();

            foreach (GameObject _currentEnemy in _Enemy) {
                bool _EnemyHp = false;
                // Liveness follows the same rule as the buff finder: Pet_Info HP in that scene,
                // otherwise EnemyInfo HP on the first child plus camera visibility.
                bool _bVisible = _currentEnemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);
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
                if (_currentEnemy.activeInHierarchy)
                if (_EnemyHp) {
                    Vector3 _directionToTarget = _currentEnemy.transform.GetChild(0).position - _trans;
                    bool _isFlipX = PlayerControllerParent.GetController().player.skeleton.FlipX;
                    // && binds tighter than ||, so this is true when the player is flipped and
                    // petPositionIndex is 1 or 2, or unflipped with 3 or 4. The band then starts
                    // at playerX minus petMinusMovementDistance and spans petMovementDistance. For
                    // example, playerX 10, petMinusMovementDistance 2 and petMovementDistance 6
                    // give (8, 14).
                    if (_isFlipX && (petPositionIndex == 1 || petPositionIndex == 2) || !_isFlipX && (petPositionIndex == 3 || petPositionIndex == 4)) {
                        float _minMovementDistance = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;
                        float _maxMovementDistance = _minMovementDistance + petMovementDistance;
                        // Both the pet and the enemy must lie strictly inside the band, so a pet
                        // standing outside it picks nothing at all.
                        if (_maxMovementDistance > m_pPet_ControlEvent.transform.position.x && _minMovementDistance < m_pPet_ControlEvent.transform.position.x) {
                            if (_maxMovementDistance > _currentEnemy.transform.GetChild(0).position.x && _minMovementDistance < _currentEnemy.transform.GetChild(0).position.x) {
                                _distanceSquared = _directionToTarget.sqrMagnitude;
                                if (_distanceSquared < _closestDistance) {
                                    _targetEnemy = _currentEnemy;
                                    _closestDistance = _distanceSquared;
                                }
                            }
                        }
                    } else {
                        // The mirrored band ends at playerX plus petMinusMovementDistance and
                        // starts petMovementDistance before that; the same numbers give (6, 12).
                        float _reverseMinMovementDistance = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;
                        if (_reverseMinMovementDistance - petMovementDistance < m_pPet_ControlEvent.transform.position.x && _reverseMinMovementDistance > m_pPet_ControlEvent.transform.position.x) {
                            if (_reverseMinMovementDistance - petMovementDistance < _currentEnemy.transform.GetChild(0).position.x && _reverseMinMovementDistance > _currentEnemy.transform.GetChild(0).position.x) {
                                _distanceSquared = _directionToTarget.sqrMagnitude;
                                if (_distanceSquared < _closestDistance) {
                                    _targetEnemy = _currentEnemy;
                                    _closestDistance = _distanceSquared;
                                }
                            }
                        }
                    }
                }
            }

            // The nearest qualifying enemy is returned only if its first child is active.
            if (_targetEnemy != null && _targetEnemy.transform.GetChild(0).gameObject.activeInHierarchy) {
                return _targetEnemy;
            }
        }
        return null;
    }
}
