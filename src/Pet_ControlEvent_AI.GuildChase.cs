/*
 * Moves a pet toward a standing slot beside an enemy and triggers an attack once it stands there;
 * each call advances the chase by one step for one of three attack kinds. GuildChaseEnemy first
 * picks and clamps a target height. Then, for the chosen kind, it tests whether the pet's x lies
 * in a band at the attack distance on either side of the enemy's first child and whether its y is
 * near that height. On success it hands off to PetAttack. Otherwise it keeps a looping Running
 * animation (mirrored to other Photon clients), picks the left or right slot relative to the
 * player, and steps toward it with Vector3.MoveTowards. The counters totalNumberAttack1,
 * totalNumberAttack2 and totalNumberSkill switch between a narrow first-use band and a wider later
 * one.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System;

public partial class Pet_ControlEvent_AI : MonoBehaviour
{
    /// <summary>
    /// Does nothing when attackNumber is not 1, 2 or 3. targetEnemy must have at least one child:
    /// every branch reads x from child 0 and aims the attack at that child's GameObject, while the
    /// Guild Wars2 height comes from the enemy's own transform.
    /// </summary>
    private void GuildChaseEnemy(int attackNumber, GameObject targetEnemy)
    {
        // Height the pet heads for; the pet's y must be within 0.15 of it before it may attack.
        float YvalueForGuild=0;
        // In this scene the pet follows the enemy vertically.
        if(GameInformation.SceneName=="Guild Wars2"){
            YvalueForGuild=targetEnemy.transform.position.y;
        }
        else{
            // Elsewhere the pet keeps its current height. While that height is inside the clamp
            // range below, the height test passes at once and movement stays horizontal.
            YvalueForGuild=transform.position.y;
        }

        // Max then Min clamp the height into [-56, 8.1]. For example, an enemy at y = 12 gives 8.1
        // and one at y = -70 gives -56, so the pet is never sent beyond those heights.
        YvalueForGuild = Mathf.Max(YvalueForGuild, -56f);
        YvalueForGuild = Mathf.Min(YvalueForGuild, 8.1f);

        // All three attack kinds share one shape: a band test that attacks, or else an animation
        // update, a side choice and one movement step.
        if (attackNumber == 1)
        {
            // Before attack 1 has been used, the pet must stand within 0.15 of exactly
            // petAttack1Distance from the enemy on either side.
            if (totalNumberAttack1 == 0)
            {
                // This passes when x is within 0.15 of (target.x - distance) or of (target.x +
                // distance), and y is within 0.15 of the height the chase heads for. For example,
                // with petAttack1Distance = 3 and target.x = 10, x in [6.85, 7.15] or [12.85,
                // 13.15] attacks.
                if ((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petAttack1Distance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - petAttack1Distance + 0.15f
                    || transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petAttack1Distance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + petAttack1Distance - 0.15f)
                    && Mathf.Abs(transform.position.y - YvalueForGuild) <= 0.15f)
                {
                    // Attacking ends the chase for this call: no animation change or movement
                    // happens in the same call.
                    PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
                }
                else
                {
                    
                    // Running is restarted only when track 0 is empty or plays another animation.
                    // This keeps a looping Running from being reset on every call and means the
                    // RPC below fires only on a change.
                    if(pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        // Other clients are told to play the same looping Running on this pet's
                        // view; offline play skips the call.
                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                        }
                    }
                    // This check runs after the possible SetAnimation above, so the speed scale
                    // applies in the same call that starts running. TimeScale belongs to the whole
                    // AnimationState, so it scales every track.
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }
                    // Chooses the left slot (enemy x minus distance) or the right one (plus
                    // distance). The first clause takes the left slot whenever it lies at or right
                    // of the player parent's x minus petMinusMovementDistance. For example, with
                    // the player parent at x = 5, petMinusMovementDistance = 2, enemy child at x =
                    // 10 and distance 3, the left slot 7 is >= 3, so the pet goes left. The other
                    // two clauses apply only while the player is unflipped and petPositionIndex is
                    // 1 or 2; they add margin tests on x and y.
                    if (targetEnemy.transform.GetChild(0).position.x - petAttack1Distance >= PlayerControllerParent.GetController().transform.parent.position.x - petMinusMovementDistance 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.x - petAttack1Distance >= PlayerControllerParent.GetController().transform.parent.position.x + petMinusMovementDistance - petMovementDistance && targetEnemy.transform.GetChild(0).position.y - petAttack1Distance >= PlayerControllerParent.GetController().transform.parent.position.y - petMinusMovementDistance
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.y - petAttack1Distance >= PlayerControllerParent.GetController().transform.parent.position.y + petMinusMovementDistance - petMovementDistance)
                    {
                        // The pet is turned toward the slot's x before it moves.
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petAttack1Distance);
                        // MoveTowards shifts the pet in a straight line by at most
                        // petMovementSpeed per call and stops exactly on the slot, so a later
                        // call's 0.15 test matches on x. For example, from x = 0 toward a slot at
                        // 7 with speed 0.5, the pet reaches x = 0.5 here. Z is pinned to zAxis.
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - petAttack1Distance, YvalueForGuild, zAxis), petMovementSpeed);
                    }
                    else
                    {
                        // Right-hand slot, used whenever none of the left-side clauses held.
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petAttack1Distance);
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + petAttack1Distance, YvalueForGuild, zAxis), petMovementSpeed);
                    }

                }    
            }
            else
            {
                // Once attack 1 has been used at least once, the band is wider. On the left it
                // runs from distance + 0.15 to 3.85 units from the target. For example, with
                // distance 6 and target.x = 10, x in [3.85, 6.15] passes. The same height test as
                // the first check applies.
                if ((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petAttack1Distance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - 4f + 0.15f
                    || transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petAttack1Distance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + 4f - 0.15f)
                    && Mathf.Abs(transform.position.y - YvalueForGuild) <= 0.15f)
                {
                    // The right side mirrors the left: with distance 6 and enemy x = 10 it covers
                    // [13.85, 16.15]. If the distance is below 3.85, the two bounds of a side
                    // cross and that side's range is empty.
                    PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
                }
                else
                {
            

                    // Same Running restart and network mirror as the first-use path.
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
                    // This side test reads the inner band edge (enemy x minus 4) and uses
                    // petMinusMovementDistanceY in the y clauses. The pet still heads for the
                    // full-distance slot, which lies inside the band when petAttack1Distance is at
                    // least 3.85.
                    if (targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x - petMinusMovementDistance 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x + petMinusMovementDistance - petMovementDistance && targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y - petMinusMovementDistanceY 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y + petMinusMovementDistanceY - petMovementDistance)
                    {
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petAttack1Distance);
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - petAttack1Distance, YvalueForGuild, zAxis), petMovementSpeed);
                    }
                    else
                    {
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petAttack1Distance);
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + petAttack1Distance, YvalueForGuild, zAxis), petMovementSpeed);
                    }
                }
            }
        }
        else if (attackNumber == 2)
        {
            // Attack 2 follows the attack 1 logic with petAttack2Distance and totalNumberAttack2.
            if (totalNumberAttack2 == 0)
            {
                // Narrow first-use band: with petAttack2Distance = 5 and enemy x = 10, x in [4.85,
                // 5.15] or [14.85, 15.15] passes. The height must also be within 0.15.
                if ((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petAttack2Distance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - petAttack2Distance + 0.15f
                    || transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petAttack2Distance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + petAttack2Distance - 0.15f)
                    && Mathf.Abs(transform.position.y - YvalueForGuild) <= 0.15f)
                {
                    PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
                }
                else
                {


                    // Same Running restart and network mirror as attack 1.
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
                    // Side choice as for attack 1, except the y clauses use
                    // petMinusMovementDistanceY and the last clause also uses
                    // petMovementDistanceY.
                    if (targetEnemy.transform.GetChild(0).position.x - petAttack2Distance >= PlayerControllerParent.GetController().transform.parent.position.x - petMinusMovementDistance 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.x - petAttack2Distance >= PlayerControllerParent.GetController().transform.parent.position.x + petMinusMovementDistance - petMovementDistance && targetEnemy.transform.GetChild(0).position.y - petAttack2Distance >= PlayerControllerParent.GetController().transform.parent.position.y - petMinusMovementDistanceY 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.y - petAttack2Distance >= PlayerControllerParent.GetController().transform.parent.position.y + petMinusMovementDistanceY - petMovementDistanceY)
                    {
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petAttack2Distance);
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - petAttack2Distance, YvalueForGuild, 6.9f), petMovementSpeed);
                    }
                    else
                    {
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petAttack2Distance);
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + petAttack2Distance, YvalueForGuild, 6.9f), petMovementSpeed);
                    }
                }
            }
            else
            {
                // Wider later band for attack 2: with petAttack2Distance = 5 and enemy x = 10, it
                // covers [4.85, 6.15] on the left and [13.85, 15.15] on the right.
                if ((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petAttack2Distance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - 4f + 0.15f
                    || transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petAttack2Distance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + 4f - 0.15f)
                    && Mathf.Abs(transform.position.y - YvalueForGuild) <= 0.15f)
                {
                    PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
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
                    // The side test again reads the inner edge at 4 units. Its first y clause uses
                    // petMinusMovementDistance, while the last uses the Y variants.
                    if (targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x - petMinusMovementDistance 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x + petMinusMovementDistance - petMovementDistance && targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y - petMinusMovementDistance 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y + petMinusMovementDistanceY - petMovementDistanceY)
                    {
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petAttack2Distance);
                        // Later attack 2 steps pin z to zAxis, like the attack 1 paths.
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - petAttack2Distance, YvalueForGuild, zAxis), petMovementSpeed);
                    }
                    else
                    {
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petAttack2Distance);
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + petAttack2Distance, YvalueForGuild, zAxis), petMovementSpeed);
                    }
                }
            }
        }
        else if (attackNumber == 3)
        {
            // When isSkillBaseOnDistance is set, the skill always uses the narrow band at
            // petSkillDistance, however often it has been used. Otherwise the narrow band applies
            // only before the first use.
            if (totalNumberSkill == 0 || isSkillBaseOnDistance)
            {
                // Same test as the attack paths, using petSkillDistance.
                if ((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petSkillDistance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - petSkillDistance + 0.15f
                    || transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petSkillDistance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + petSkillDistance - 0.15f)
                    && Mathf.Abs(transform.position.y - YvalueForGuild) <= 0.15f)
                {
                    PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
                }
                else
                {


                    // Same Running restart and network mirror as the attack paths.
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
                    // Side choice as for attack 2, with petSkillDistance in place of the attack
                    // distance.
                    if (targetEnemy.transform.GetChild(0).position.x - petSkillDistance >= PlayerControllerParent.GetController().transform.parent.position.x - petMinusMovementDistance 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.x - petSkillDistance >= PlayerControllerParent.GetController().transform.parent.position.x + petMinusMovementDistance - petMovementDistance && targetEnemy.transform.GetChild(0).position.y - petSkillDistance >= PlayerControllerParent.GetController().transform.parent.position.y - petMinusMovementDistanceY 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.y - petSkillDistance >= PlayerControllerParent.GetController().transform.parent.position.y + petMinusMovementDistanceY - petMovementDistanceY)
                    {
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petSkillDistance);
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - petSkillDistance, YvalueForGuild, zAxis), petMovementSpeed);
                    }
                    else
                    {
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petSkillDistance);
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + petSkillDistance, YvalueForGuild, zAxis), petMovementSpeed);
                    }
                }
            }
            else
            {
                // Later skill uses accept the wider band between petSkillDistance and 4 units from
                // the enemy on either side. For example, petSkillDistance = 5 and enemy x = 10
                // allow [4.85, 6.15] or [13.85, 15.15].
                if ((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petSkillDistance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - 4f + 0.15f
                    || transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petSkillDistance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + 4f - 0.15f)
                    && Mathf.Abs(transform.position.y - YvalueForGuild) <= 0.15f)
                {
                    PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
                }
                else
                {


                    // Same Running restart and network mirror as the other paths.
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
                    // The side choice reads the inner edge at 4 units, as in the later attack
                    // paths.
                    if (targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x - petMinusMovementDistance 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x + petMinusMovementDistance - petMovementDistance && targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y - petMinusMovementDistanceY 
                        || PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 1 || petPositionIndex == 2) && targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y + petMinusMovementDistanceY - petMovementDistanceY)
                    {
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petSkillDistance);
                        // Movement here keeps the pet's current y rather than the chosen height,
                        // so these steps change only x, plus z toward zAxis.
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - petSkillDistance, transform.position.y, zAxis), petMovementSpeed);
                    }
                    else
                    {
                        // Right-hand skill slot, also at the pet's current height.
                        FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petSkillDistance);
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + petSkillDistance, transform.position.y, zAxis), petMovementSpeed);
                    }
                }
            }
        }
    }
}
