/*
 * Moves a pet toward an enemy until it stands at the right distance for the chosen attack, then
 * hands off to PetAttack. Each call reads the enemy (the target's first child), the player's x and
 * facing, then either attacks or starts the looping Running animation, mirrors it to other clients
 * through Photon and moves the pet at most petMovementSpeed with Vector3.MoveTowards, so reaching
 * the enemy takes repeated calls. Attack numbers 1, 2 and 3 use petAttack1Distance,
 * petAttack2Distance and petSkillDistance; any other number does nothing. The counters
 * totalNumberAttack1, totalNumberAttack2 and totalNumberSkill, and the isSkillBaseOnDistance flag,
 * decide between an exact-distance check and a band that starts 4 units from the enemy. Only the
 * "Guild Wars2" scene also aligns the pet's y with the enemy, and only in the first attack's
 * exact-distance path.
 */
using UnityEngine;

public partial class Pet_ControlEvent_AI : MonoBehaviour
{
    /// <summary>
    /// The result is the pet's new position, facing and animation, not a return value. targetEnemy
    /// must have at least one child, because every distance is read from child 0.
    /// </summary>
    void ForestChaseEnemy(int attackNumber, GameObject targetEnemy)
    {
        // Positions come from the first child rather than from targetEnemy itself, so every
        // distance below is measured to that child.
        var enemy = targetEnemy.transform.GetChild(0);
        float targetPetX = enemy.position.x;
        // The player's x is read from the parent of the controller's transform; it anchors the
        // choice of side in every branch.
        float playerX = PlayerControllerParent.GetController().transform.parent.position.x;
        // The looser side test below applies only while this is false.
        bool flipX = PlayerControllerParent.GetController().player.skeleton.FlipX;
        // Outside Guild Wars2 the pet keeps its own y, so movement there is purely horizontal.
        float targetPetY = GameInformation.SceneName == "Guild Wars2" ? enemy.position.y : this.transform.position.y;
        bool AttackSituation = false;
        // Slots 1 and 2 count as left positions; any other index uses only the first half of each
        // side test.
        bool isLeftPetPositon = this.petPositionIndex == 1 || this.petPositionIndex == 2;
        //Attack
        if (attackNumber == 1)
        {
            // With the counter at zero the pet must be within 0.15 of exactly petAttack1Distance
            // from the enemy, on either side: for distance 3 and enemy x 10 that is 6.85 to 7.15
            // or 12.85 to 13.15. Otherwise any x from 4 units out to the distance, with 0.15 slack
            // at each end, qualifies: for distance 6 that is 3.85 to 6.15 or 13.85 to 16.15. No x
            // qualifies once the distance is below 3.7.
            if (totalNumberAttack1 == 0)
            {
                //Check conditional for Attack 1
                if (GameInformation.SceneName == "Guild Wars2")
                {
                    // In Guild Wars2 the x test and a matching y test, built the same way around
                    // the enemy's y, are both passed to CheckBool, which decides the result.
                    AttackSituation = this.CheckBool(
                            (this.transform.position.x >= targetPetX - petAttack1Distance - .15f && this.transform.position.x <= targetPetX - petAttack1Distance + .15f) || (this.transform.position.x <= targetPetX + petAttack1Distance + .15f && this.transform.position.x >= targetPetX + petAttack1Distance - .15f),
                            (this.transform.position.y >= enemy.position.y - petAttack1Distance - .15f && this.transform.position.y <= enemy.position.y - petAttack1Distance + .15f) || (this.transform.position.y <= enemy.position.y + petAttack1Distance + .15f && this.transform.position.y >= enemy.position.y + petAttack1Distance - .15f)
                        );
                } else
                {
                    // Other scenes pass only the x test to CheckBool.
                    AttackSituation = this.CheckBool(
                            (this.transform.position.x >= targetPetX - petAttack1Distance - .15f && this.transform.position.x <= targetPetX - petAttack1Distance + .15f) || (this.transform.position.x <= targetPetX + petAttack1Distance + .15f && this.transform.position.x >= targetPetX + petAttack1Distance - .15f)
                        );
                }
                //Check conditional
                if (AttackSituation == true)
                {
                    //Attack
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }   
                else
                {
                    //If Pet Current Animation is not Run => Run
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        // Running is set to loop (third argument true). This block runs only when
                        // nothing is playing on track 0 or another animation is current, so a
                        // running pet is not restarted on every call.
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            // Tells the other clients to play the same looping animation for this
                            // pet's view. The call is skipped while Photon is not connected.
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }

                    //If Pet Animation is Running then setTimeScale petMovementSpeedTimeScale
                    if (pet.AnimationName.Equals("Running"))
                    {
                        // Speeds up the run cycle by petMovementSpeedTimeScale, and only while
                        // Running is the current animation.
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }

                    //Change Position for This Object
                    bool isNegative = false;
                    if (GameInformation.SceneName == "Guild Wars2")
                    {
                        // The left slot (enemy x minus the distance) wins if it is no more than
                        // petMinusMovementDistance left of the player. It also wins when the
                        // player is not flipped, the pet is in a left slot and the slot reaches
                        // playerX + petMinusMovementDistance - petMovementDistance. Example: enemy
                        // 10, distance 3, player 8, petMinusMovementDistance 1 gives 7 >= 7, so
                        // the pet goes left. In Guild Wars2 the same test on y is also passed to
                        // CheckBool.
                        isNegative = CheckBool(
                            targetPetX - petAttack1Distance >= playerX - this.petMinusMovementDistance ||  (!flipX && isLeftPetPositon != false && targetPetX - petAttack1Distance >= playerX + petMinusMovementDistance - this.petMovementDistance), 
                            enemy.position.y - petAttack1Distance >= PlayerControllerParent.GetController().transform.parent.position.y - this.petMinusMovementDistance || (!flipX && isLeftPetPositon != false && enemy.position.y - petAttack1Distance >= PlayerControllerParent.GetController().transform.parent.position.y + petMinusMovementDistance - this.petMovementDistance)
                        );
                    } else
                    {
                        isNegative = CheckBool(
                            targetPetX - petAttack1Distance >= playerX - this.petMinusMovementDistance || (!flipX && isLeftPetPositon != false && targetPetX - petAttack1Distance >= playerX + petMinusMovementDistance - this.petMovementDistance)
                        );
                    }
                    // true sends the pet to the enemy's lower-x side; false sends it to the
                    // higher-x side.
                    if (isNegative)
                    {
                        // The slot's x goes to FaceToDestination before the move, so facing
                        // updates even on the step that arrives.
                        FaceToDestination(targetPetX - petAttack1Distance);

                        // MoveTowards moves at most petMovementSpeed per call and never
                        // overshoots, so the pet stops exactly on the slot. Example: from x 2 at
                        // speed 0.5 toward 7, the pet ends at 2.5. The step is not scaled by frame
                        // time here.
                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX - petAttack1Distance, targetPetY, zAxis), petMovementSpeed);
                    }

                    else
                    {
                        FaceToDestination(targetPetX + petAttack1Distance);

                        // The right slot uses enemy x plus the distance. y still follows
                        // targetPetY, so in Guild Wars2 the pet also closes in vertically.
                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX + petAttack1Distance, targetPetY, zAxis), petMovementSpeed);
                    }
                }
            }

            else
            {
                //Check conditional for Attack 1
                if ((this.transform.position.x >= targetPetX - petAttack1Distance - .15f && this.transform.position.x <= targetPetX - 4f + .15f) || (this.transform.position.x <= targetPetX + petAttack1Distance + .15f && this.transform.position.x >= targetPetX + 4f - .15f))
                {
                    //Attack
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }

                else
                {
                    //If Pet Current Animation is not Run => Run
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        // Same run start as the exact-distance path: Running is looped only when
                        // it is not already current, then mirrored over Photon.
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }

                    //If Pet Animation is Running then setTimeScale petMovementSpeedTimeScale
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }

                    //Change Position for This Object
                    if (targetPetX - 4f >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPositon != false && targetPetX - 4f >= playerX + petMinusMovementDistance - petMovementDistance))
                    {
                        // In this mode the side test compares the band's inner edge (enemy x minus
                        // 4) against the player, but the pet still walks to the outer edge at the
                        // full petAttack1Distance.
                        FaceToDestination(targetPetX - petAttack1Distance);

                        // The pet keeps its own y in banded mode, even in Guild Wars2, so only x
                        // changes.
                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX - petAttack1Distance, this.transform.position.y, zAxis), petMovementSpeed);
                    }

                    else
                    {
                        FaceToDestination(targetPetX + petAttack1Distance);

                        // The higher-x destination lies inside the band whenever the band is
                        // non-empty, so the range check on a later call reaches PetAttack.
                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX + petAttack1Distance, this.transform.position.y, zAxis), petMovementSpeed);
                    }
                }
            }
        }

        else if (attackNumber == 2)
        {
            // Attack 2 repeats attack 1's logic with petAttack2Distance and totalNumberAttack2,
            // but has no Guild Wars2 variant: its range test and movement look at x only.
            if (totalNumberAttack2 == 0)
            {
                //Check conditional for Attack 2
                if ((this.transform.position.x >= targetPetX - petAttack2Distance - .15f && this.transform.position.x <= targetPetX - petAttack2Distance + .15f) || (this.transform.position.x <= targetPetX + petAttack2Distance + .15f && this.transform.position.x >= targetPetX + petAttack2Distance - .15f))
                {
                    //Attack Attack
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }

                else
                {
                    //If Pet Current Animation is not Run => Run
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        // Running is looped only if it is not already current, so repeated calls
                        // do not restart it.
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }

                    //If Pet Animation is Running then setTimeScale petMovementSpeedTimeScale
                    if (pet.AnimationName.Equals("Running"))
                    {
                        // The time scale is applied only while Running is current.
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }

                    //Change Position for This Object
                    if (targetPetX - petAttack2Distance >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPositon != false && targetPetX - petAttack2Distance >= playerX + petMinusMovementDistance - petMovementDistance))
                    {
                        // The lower-x side is chosen by the same player-relative test as attack 1,
                        // using petAttack2Distance.
                        FaceToDestination(targetPetX - petAttack2Distance);

                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX - petAttack2Distance, this.transform.position.y, zAxis), petMovementSpeed);
                    }

                    else
                    {
                        FaceToDestination(targetPetX + petAttack2Distance);

                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX + petAttack2Distance, this.transform.position.y, zAxis), petMovementSpeed);
                    }
                }
            }

            else
            {
                //Check conditional for Attack 2
                if ((this.transform.position.x >= targetPetX - petAttack2Distance - .15f && this.transform.position.x <= targetPetX - 4f + .15f) || (this.transform.position.x <= targetPetX + petAttack2Distance + .15f && this.transform.position.x >= targetPetX + 4f - .15f))
                {
                    //Attack Attack
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }

                else
                {
                    //If Pet Current Animation is not Run => Run
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        // In banded mode for attack 2, any x from 4 units out to
                        // petAttack2Distance (with 0.15 slack) triggers PetAttack; otherwise the
                        // run starts here.
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }

                    //If Pet Animation is Running then setTimeScale petMovementSpeedTimeScale
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }

                    //Change Position for This Object
                    if (targetPetX - 4f >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPositon != false && targetPetX - 4f >= playerX + petMinusMovementDistance - petMovementDistance))
                    {
                        // The side is chosen from the inner edge at enemy x minus 4, but the
                        // destination is at the full petAttack2Distance.
                        FaceToDestination(targetPetX - petAttack2Distance);

                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX - petAttack2Distance, this.transform.position.y, zAxis), petMovementSpeed);
                    }

                    else
                    {
                        FaceToDestination(targetPetX + petAttack2Distance);

                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX + petAttack2Distance, this.transform.position.y, zAxis), petMovementSpeed);
                    }
                }
            }
        }

        else if (attackNumber == 3)
        {
            // The skill uses exact-distance mode when totalNumberSkill is zero or
            // isSkillBaseOnDistance is set, so the flag forces the exact petSkillDistance check
            // whatever the counter holds.
            if (totalNumberSkill == 0 || isSkillBaseOnDistance == true)
            {
                //Check conditional for Skill
                if ((this.transform.position.x >= targetPetX - petSkillDistance - .15f && this.transform.position.x <= targetPetX - petSkillDistance + .15f) || (this.transform.position.x <= targetPetX + petSkillDistance + .15f && this.transform.position.x >= targetPetX + petSkillDistance - .15f))
                {
                    //Attack
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }

                else
                {
                    //If Pet Current Animation is not Run => Run
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }

                    //If Pet Animation is Running then setTimeScale petMovementSpeedTimeScale
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }

                    //Change Position for This Object
                    if (targetPetX - petSkillDistance >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPositon != false && targetPetX - petSkillDistance >= playerX + petMinusMovementDistance - petMovementDistance))
                    {
                        // The pet moves toward the side that passed the player-relative test, at
                        // petSkillDistance, and keeps its y.
                        FaceToDestination(targetPetX - petSkillDistance);

                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX - petSkillDistance, this.transform.position.y, zAxis), petMovementSpeed);
                    }

                    else
                    {
                        FaceToDestination(targetPetX + petSkillDistance);

                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX + petSkillDistance, this.transform.position.y, zAxis), petMovementSpeed);
                    }
                }
            }

            else
            {
                //Check conditional for Skill
                if ((this.transform.position.x >= targetPetX - petSkillDistance - .15f && this.transform.position.x <= targetPetX - 4f + .15f) || (this.transform.position.x <= targetPetX + petSkillDistance + .15f && this.transform.position.x >= targetPetX + 4f - .15f))
                {
                    //Attack
                    PetAttack(attackNumber, enemy.gameObject, false, false);
                }

                else
                {
                    //If Pet Current Animation is not Run => Run
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        // Banded mode is reached only with a nonzero skill counter and
                        // isSkillBaseOnDistance false; x from 4 units out to petSkillDistance
                        // counts as in range.
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }

                    //If Pet Animation is Running then setTimeScale petMovementSpeedTimeScale
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }

                    //Change Position for This Object
                    if (targetPetX - 4f >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPositon != false && targetPetX - 4f >= playerX + petMinusMovementDistance - petMovementDistance))
                    {
                        // As in the other banded paths, the side test uses enemy x minus 4 while
                        // the destination uses the full petSkillDistance.
                        FaceToDestination(targetPetX - petSkillDistance);

                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX - petSkillDistance, this.transform.position.y, zAxis), petMovementSpeed);
                    }

                    else
                    {
                        FaceToDestination(targetPetX + petSkillDistance);

                        // An attackNumber outside 1 to 3 matches no branch and leaves the pet's
                        // position and animation unchanged.
                        this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPetX + petSkillDistance, this.transform.position.y, zAxis), petMovementSpeed);
                    }
                }
            }
        }
    }
}
