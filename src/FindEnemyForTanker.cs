/*
 * Chooses a target for a tanking pet in three stages, each limited to the horizontal band around
 * the player that the pet itself must also be inside. First it takes the target of the lowest-HP
 * visible ally among the forest generator's equipped pets. Then, while the player's HP is above
 * zero, an in-band enemy from the control event's GetFindClosetEnemy overrides that choice. Only
 * when both stages fail does the stored targetEnemy stay. The winner is returned if its first
 * child is active; no shared field is written and no cooldown is checked.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindEnemyForTanker:FindEnemyFor{
    public FindEnemyForTanker(Pet_ControlEvent _pPet_ControlEvent) : base(_pPet_ControlEvent) { }

    public override void Init() {
        base.Init();
    }

    public override GameObject Find() {
        GameObject _targetEnemy = null;
        float _closestHp = Mathf.Infinity;
        List<int> _disconfirmedEnemyList = new List<int>();

        List<GameObject> _petEquipped = GeneratorParent.forestGenerator.petForestEquipped;
        foreach (GameObject _pet in _petEquipped) {
            // The pet skips itself, so it never copies its own target.
            if(_pet != m_pPet_ControlEvent.gameObject) {
                // A first child without a Renderer counts as unseen instead of throwing.
                bool _bVisible = _pet.transform.GetChild(0).GetComponent<Renderer>() != null ? _pet.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main) : false;
                Pet_Info _pPet_Info = _pet.GetComponent<Pet_Info>();
                bool _isFlipX = PlayerControllerParent.GetController().player.skeleton.FlipX;
                // An ally qualifies only if it is alive, visible, lower in HP than the best so far
                // and already holding a target. _closestHp changes only when the band test passes.
                // So an ally at HP 30 whose target is out of band does not block an ally at HP 50
                // whose target is in band, in either order.
                if (_pPet_Info.tempPetHp > 0)
                    if (_bVisible && _pPet_Info.tempPetHp < _closestHp && _pet.GetComponent<Pet_ControlEvent>().targetEnemy != null) {
                        float _currentEnemyX = _pet.GetComponent<Pet_ControlEvent>().targetEnemy.transform.GetChild(0).position.x;
                        // The band choice matches the other finders. Flipped with petPositionIndex
                        // 1 or 2, or unflipped with 3 or 4, uses (playerX -
                        // petMinusMovementDistance, that + petMovementDistance). Any other case
                        // uses (playerX + petMinusMovementDistance - petMovementDistance, playerX
                        // + petMinusMovementDistance).
                        if (_isFlipX && (petPositionIndex == 1 || petPositionIndex == 2) || !_isFlipX && (petPositionIndex == 3 || petPositionIndex == 4)) {
                            float _minMovementDistance = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;
                            float _maxMovementDistance = _minMovementDistance + petMovementDistance;
                            if (_maxMovementDistance > m_pPet_ControlEvent.transform.position.x && _minMovementDistance < m_pPet_ControlEvent.transform.position.x) {
                                if (_maxMovementDistance > _currentEnemyX && _minMovementDistance < _currentEnemyX) {
                                    _targetEnemy = _pet.GetComponent<Pet_ControlEvent>().targetEnemy;
                                    _closestHp = _pPet_Info.tempPetHp;
                                }
                            }
                        } else {
                            float _minMovementDistance = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;
                            if (_minMovementDistance - petMovementDistance < m_pPet_ControlEvent.transform.position.x && _minMovementDistance > m_pPet_ControlEvent.transform.position.x) {
                                if (_minMovementDistance - petMovementDistance < _currentEnemyX && _minMovementDistance > _currentEnemyX) {
                                    _targetEnemy = _pet.GetComponent<Pet_ControlEvent>().targetEnemy;
                                    _closestHp = _pPet_Info.tempPetHp;
                                }
                            }
                        }
                    }
            }
        }        

        GameObject _findClosetEnemy = null;
        // A player at zero HP skips this stage, leaving the ally-based choice in place.
        if (GameInformation.CurHp > 0) {
            if (PlayerControllerParent.GetController().player.skeleton.FlipX && (petPositionIndex == 1 || petPositionIndex == 2) || !PlayerControllerParent.GetController().player.skeleton.FlipX && (petPositionIndex == 3 || petPositionIndex == 4)) {
                float _minMovementDistance = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;
                float _maxMovementDistance = _minMovementDistance + petMovementDistance;
                if (_maxMovementDistance > m_pPet_ControlEvent.transform.position.x && _minMovementDistance < m_pPet_ControlEvent.transform.position.x) {
                    // GetFindClosetEnemy is called only while the pet is in band. An in-band
                    // result replaces the ally choice, while a null or out-of-band result keeps
                    // it.
                    _findClosetEnemy = m_pPet_ControlEvent.GetFindClosetEnemy();
                    if (_findClosetEnemy != null) {
                        float _currentEnemyX = _findClosetEnemy.transform.GetChild(0).position.x;
                        if (_maxMovementDistance > _currentEnemyX && _minMovementDistance < _currentEnemyX) {
                            _targetEnemy = _findClosetEnemy;
                        }
                    }
                }
            } else {
                float _minMovementDistance = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;
                if (_minMovementDistance - petMovementDistance < m_pPet_ControlEvent.transform.position.x && _minMovementDistance > m_pPet_ControlEvent.transform.position.x) {
                    _findClosetEnemy = m_pPet_ControlEvent.GetFindClosetEnemy();

                    if (_findClosetEnemy != null) {
                        float _currentEnemyX = _findClosetEnemy.transform.GetChild(0).position.x;
                        if (_minMovementDistance - petMovementDistance < _findClosetEnemy.transform.GetChild(0).position.x && _minMovementDistance > _findClosetEnemy.transform.GetChild(0).position.x) {
                            _targetEnemy = _findClosetEnemy;
                        }
                    }
                }
            }
        }

        // The stored target is a fallback, used only when both stages found nothing and it still
        // lies in band; its HP and visibility are not checked here.
        if (_targetEnemy == null && targetEnemy != null) {   
            if (PlayerControllerParent.GetController().player.skeleton.FlipX && (petPositionIndex == 1 || petPositionIndex == 2) || !PlayerControllerParent.GetController().player.skeleton.FlipX && (petPositionIndex == 3 || petPositionIndex == 4)) {
                float _minMovementDistance = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;
                float _maxMovementDistance = _minMovementDistance + petMovementDistance;
                if (_maxMovementDistance > m_pPet_ControlEvent.transform.position.x && _minMovementDistance < m_pPet_ControlEvent.transform.position.x) {
                    if (_maxMovementDistance > targetEnemy.transform.GetChild(0).position.x && _minMovementDistance < targetEnemy.transform.GetChild(0).position.x) {
                        _targetEnemy = targetEnemy;
                    }
                }
            } else {
                float _minMovementDistance = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;
                if (_minMovementDistance - petMovementDistance < m_pPet_ControlEvent.transform.position.x && _minMovementDistance > m_pPet_ControlEvent.transform.position.x) {
                    if (_minMovementDistance - petMovementDistance < targetEnemy.transform.GetChild(0).position.x && _minMovementDistance > targetEnemy.transform.GetChild(0).position.x) {
                        _targetEnemy = targetEnemy;
                    }
                }
            }
        }

        // The active-first-child check applies to whichever stage won, so an inactive winner
        // yields null rather than falling back to an earlier choice.
        if (_targetEnemy != null && _targetEnemy.transform.GetChild(0).gameObject.activeInHierarchy) {
            return _targetEnemy;
        }

        return null;
    }
}
