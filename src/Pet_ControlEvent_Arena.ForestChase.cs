/*
 * Drives one step of a pet's chase toward a target for attack 1, attack 2 or the skill (3), and
 * attacks once the pet is close enough. Each call reads the target's and the master's positions,
 * then tests range: x within the chosen attack distance and y within 0.15. If in range, it hands
 * off to PetAttack; if not, it makes sure the Running animation is playing, mirrors that to other
 * clients over Photon, and moves the pet at most petMovementSpeed toward a spot beside the enemy.
 * That spot is on the enemy's left or right side, chosen from the master's position and flip state
 * and pushed to the other side at minX or maxX.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Spine.Unity;

public partial class Pet_ControlEvent_Arena : MonoBehaviour
{
    /// <summary>
    /// Any attackNumber other than 1, 2 or 3 falls through every branch, so the call does nothing.
    /// The step is a fixed distance per call and is not scaled by frame time, so chase speed
    /// depends on how often this runs.
    /// </summary>
    void ForestChaseEnemy(int attackNumber, GameObject targetEnemy)
    {
        Transform enemy = null;
        // Targets not tagged AIPet, Pet or EnemyPet are measured through their first child, and
        // that child is also what PetAttack receives. Such a target with no children makes
        // GetChild(0) throw.
        if (targetEnemy.tag != "AIPet" && targetEnemy.tag != "Pet"
            && targetEnemy.tag != "EnemyPet")
        {
            enemy = targetEnemy.transform.GetChild(0);
        }
        else
        {
            enemy = targetEnemy.transform;
        }

        // Enemy x is the anchor for every range test and every destination below. The y is used
        // only for the 0.15 range test, and z only for the ArenaField destination.
        float _enemy;
        _enemy = enemy.position.x;

        float _enemyY;
        _enemyY = enemy.position.y;

        float _enemyZ;
        _enemyZ = enemy.position.z;

        // The master's parent x is the reference for choosing which side of the enemy to approach.
        // A pet left of the master tends to stay on the left.
        float _master;
        _master = MyMaster.transform.parent.position.x;

        float _masterY;
        _masterY = MyMaster.transform.parent.position.y;

        // The master skeleton's FlipX feeds the second half of every side test. Only an unflipped
        // master with the pet in slot 1 or 2 widens the left-side choice.
        bool _masterFlipX = MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX;
        bool _masterFlipY = MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipY;

        float _myY;
        // In ArenaField the destination takes the enemy's y and z, so the pet closes in on all
        // axes. Elsewhere it keeps its own y and z and the chase only changes x.
        _myY = GameInformation.SceneName == "ArenaField" ? _enemyY : transform.position.y;

        float _myZ;
        _myZ = GameInformation.SceneName == "ArenaField" ? _enemyZ : transform.position.z;

        bool isInAttackRange = false;
        // Position slots 1 and 2 count as left. This only matters in the side tests, together with
        // an unflipped master.
        bool isLeftPetPosition = petPositionIndex == 1 || petPositionIndex == 2;
        if (attackNumber == 1)
        {
            // The zero and non-zero branches differ only in the side test. Here it uses the attack
            // distance, while the non-zero branch uses a fixed 4.
            if (totalNumberAttack1 == 0)
            {
                if (GameInformation.SceneName == "Guild Wars2")
                {
                    // In Guild Wars2 the pet is in range anywhere within the attack distance on
                    // x, as long as its y is within 0.15 of the enemy's, so the spot 0.3 inside
                    // the distance that the chase heads for counts as in range.
                    isInAttackRange = CheckBool(new bool[] { Math.Abs(transform.position.x - _enemy) <= petAttack1Distance && Math.Abs(transform.position.y - _enemyY) <= 0.15f });
                }
                else
                {
                    isInAttackRange = CheckBool(new bool[] { Math.Abs(transform.position.x - _enemy) <= petAttack1Distance && Math.Abs(transform.position.y - _enemyY) <= 0.15f });
                }
                // Range is checked before any movement, so a pet already in range attacks on this
                // call without taking a step.
                if (isInAttackRange)
                {
                    // The false, false arguments are passed the same way in every branch of this
                    // method.
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }
                else
                {
                    // Running is started only when track 0 is empty or holds another animation, so
                    // a looping run is not restarted on every call.
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        // The RPC goes only to other clients and carries this view's id, so remote
                        // copies play the same animation. Offline, only the local skeleton
                        // changes.
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }
                    // The time scale is re-applied on every call while Running is current, so the
                    // run animation keeps pace with petMovementSpeedTimeScale even if it was
                    // changed elsewhere.
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }


                    // isNegative means the pet should approach from the enemy's lower-x side. It
                    // is true when the left attack spot, enemy minus distance, is at or past the
                    // master minus petMinusMovementDistance. The second term also allows it for a
                    // left-slot pet of an unflipped master. Example: master 0,
                    // petMinusMovementDistance 1, petMovementDistance 3, distance 2, enemy at 0
                    // gives -2. That fails the first threshold of -1 but passes the second
                    // threshold of -2, so only that pet goes left.
                    bool isNegative = false;
                    if (GameInformation.SceneName == "Guild Wars2")
                    {
                        isNegative = CheckBool(new bool[] { (_enemy - petAttack1Distance >= _master - petMinusMovementDistance)
                            || (!_masterFlipX && isLeftPetPosition && _enemy - petAttack1Distance >= _master + petMinusMovementDistance - petMovementDistance) });
                    }
                    else
                    {
                        isNegative = CheckBool(new bool[] { (_enemy - petAttack1Distance >= _master - petMinusMovementDistance)
                            || (!_masterFlipX && isLeftPetPosition && _enemy - petAttack1Distance >= _master + petMinusMovementDistance - petMovementDistance) });
                    }
                    if (isNegative)
                    {
                        // The left spot is used only while it is strictly above minX. Otherwise
                        // the pet goes to the right side so it never aims past the lower bound.
                        if (_enemy - petAttack1Distance > minX)
                        {
                            FaceToDestination(_enemy - petAttack1Distance);
                            // The pet faces the edge of the attack range but moves to a point 0.3
                            // inside it, so on arrival the x test passes with margin. Example:
                            // enemy 5, distance 2 means it faces 3 and heads for 3.3, which is 1.7
                            // from the enemy.
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petAttack1Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            // Fallback for when the left spot would be at or below minX. This
                            // mirrors the approach to enemy plus distance, 0.3 inside.
                            FaceToDestination(_enemy + petAttack1Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petAttack1Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                    else
                    {
                        // The right spot is used only while it is strictly below maxX. Otherwise
                        // the pet falls back to the left side.
                        if (_enemy + petAttack1Distance < maxX)
                        {
                            FaceToDestination(_enemy + petAttack1Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petAttack1Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy - petAttack1Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petAttack1Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                }
            }
            else
            {
                // Same range rule as the zero-count branch: x within petAttack1Distance and y
                // within 0.15.
                if ((Math.Abs(transform.position.x - _enemy) <= petAttack1Distance) && (Math.Abs(transform.position.y - _enemyY) <= 0.15f))
                {
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }
                else
                {
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }


                    // The side test subtracts a fixed 4 from the enemy's x, not the attack
                    // distance, so the threshold does not depend on petAttack1Distance. Example:
                    // enemy 6, master 0, petMinusMovementDistance 1 gives 2 >= -1, so the pet
                    // takes the left side.
                    if ((_enemy - 4 >= _master - petMinusMovementDistance)
                            || (!_masterFlipX && isLeftPetPosition && _enemy - 4 >= _master + petMinusMovementDistance - petMovementDistance))
                    {
                        // The minX and maxX fallback still uses petAttack1Distance, even though
                        // the side test above used 4.
                        if (_enemy - petAttack1Distance > minX)
                        {
                            FaceToDestination(_enemy - petAttack1Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petAttack1Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy + petAttack1Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petAttack1Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                    else
                    {
                        if (_enemy + petAttack1Distance < maxX)
                        {
                            FaceToDestination(_enemy + petAttack1Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petAttack1Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy - petAttack1Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petAttack1Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                }
            }
        }
        else if (attackNumber == 2)
        {
            // Attack 2 repeats attack 1's chase with petAttack2Distance for the range, the side
            // test and the destination.
            if (totalNumberAttack2 == 0)
            {
                // The attack 2 range test has no Guild Wars2 branch. Every scene uses x within
                // petAttack2Distance and y within 0.15.
                if ((Math.Abs(transform.position.x - _enemy) <= petAttack2Distance) && (Math.Abs(transform.position.y - _enemyY) <= 0.15f))
                {
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }
                else
                {
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }


                    // The left side is chosen when enemy minus petAttack2Distance reaches the
                    // master's threshold. The right spot is the fallback, bounded by maxX.
                    if ((_enemy - petAttack2Distance >= _master - petMinusMovementDistance)
                            || (!_masterFlipX && isLeftPetPosition && _enemy - petAttack2Distance >= _master + petMinusMovementDistance - petMovementDistance))
                    {
                        if (_enemy - petAttack2Distance > minX)
                        {
                            FaceToDestination(_enemy - petAttack2Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petAttack2Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy + petAttack2Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petAttack2Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                    else
                    {
                        if (_enemy + petAttack2Distance < maxX)
                        {
                            FaceToDestination(_enemy + petAttack2Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petAttack2Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy - petAttack2Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petAttack2Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                }
            }
            else
            {
                // With a non-zero totalNumberAttack2, the range rule matches the zero branch. Only
                // the side test below changes.
                if ((Math.Abs(transform.position.x - _enemy) <= petAttack2Distance) && (Math.Abs(transform.position.y - _enemyY) <= 0.15f))
                {
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }
                else
                {
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }


                    // As with attack 1, this branch decides the side using the enemy's x minus 4.
                    if ((_enemy - 4 >= _master - petMinusMovementDistance)
                            || (!_masterFlipX && isLeftPetPosition && _enemy - 4 >= _master + petMinusMovementDistance - petMovementDistance))
                    {
                        FaceToDestination(_enemy - petAttack2Distance);
                        if (_enemy - petAttack2Distance > minX)
                        {
                            FaceToDestination(_enemy - petAttack2Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petAttack2Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy + petAttack2Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petAttack2Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                    else
                    {
                        // The right spot at enemy plus petAttack2Distance is used only below maxX.
                        // Otherwise the pet mirrors to the left spot.
                        if (_enemy + petAttack2Distance < maxX)
                        {
                            FaceToDestination(_enemy + petAttack2Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petAttack2Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy - petAttack2Distance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petAttack2Distance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                }
            }
        }
        else if (attackNumber == 3)
        {
            // The skill takes the distance-based side test whenever isSkillBaseOnDistance is set,
            // even when totalNumberSkill is non-zero.
            if (totalNumberSkill == 0 || isSkillBaseOnDistance)
            {
                // The skill range is petSkillDistance on x and 0.15 on y, the same shape as the
                // attack tests.
                if ((Math.Abs(transform.position.x - _enemy) <= petSkillDistance) && (Math.Abs(transform.position.y - _enemyY) <= 0.15f))
                {
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }
                else
                {
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }


                    // The left-side choice uses enemy minus petSkillDistance against the master's
                    // threshold, and the movement target is 0.3 inside petSkillDistance.
                    if ((_enemy - petSkillDistance >= _master - petMinusMovementDistance)
                            || (!_masterFlipX && isLeftPetPosition && _enemy - petSkillDistance >= _master + petMinusMovementDistance - petMovementDistance))
                    {
                        if (_enemy - petSkillDistance > minX)
                        {
                            FaceToDestination(_enemy - petSkillDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petSkillDistance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy + petSkillDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petSkillDistance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                    else
                    {
                        if (_enemy + petSkillDistance < maxX)
                        {
                            FaceToDestination(_enemy + petSkillDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petSkillDistance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy - petSkillDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petSkillDistance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                }
            }
            else
            {
                // The skill is reached here only when totalNumberSkill is non-zero and
                // isSkillBaseOnDistance is false.
                if ((Math.Abs(transform.position.x - _enemy) <= petSkillDistance) && (Math.Abs(transform.position.y - _enemyY) <= 0.15f))
                {
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }
                else
                {
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }


                    // The side test uses the fixed 4 offset, and the spots still use
                    // petSkillDistance.
                    if ((_enemy - 4 >= _master - petMinusMovementDistance)
                            || (!_masterFlipX && isLeftPetPosition && _enemy - 4 >= _master + petMinusMovementDistance - petMovementDistance))
                    {
                        if (_enemy - petSkillDistance > minX)
                        {
                            FaceToDestination(_enemy - petSkillDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petSkillDistance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy + petSkillDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petSkillDistance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                    else
                    {
                        // The right spot at enemy plus petSkillDistance is used only below maxX.
                        // Otherwise the pet heads to the left spot.
                        if (_enemy + petSkillDistance < maxX)
                        {
                            FaceToDestination(_enemy + petSkillDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy + (petSkillDistance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                        else
                        {
                            FaceToDestination(_enemy - petSkillDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_enemy - (petSkillDistance - 0.3f), _myY, _myZ), petMovementSpeed);
                        }
                    }
                }
            }
        }
    }


}
