/*
 * Moves a pet to a firing slot next to an enemy troop, or next to its own master, and calls
 * PetAttack once it stands there. GuildChaseEnemy picks a distance for attack 1, 2 or 3 and tests
 * whether the pet is already in the slot. If it is not, it starts the looping Running animation,
 * mirrors that to other clients over Photon, and steps toward the slot on the left or right of the
 * enemy's first child. ChaseTarget does the same with petSkillDistance around the master's parent,
 * and passes that parent to PetAttack as the target. Both methods take a single step of at most
 * petMovementSpeed, so they must be called again and again until the attack fires. The counters
 * totalNumberAttack1, totalNumberAttack2 and totalNumberSkill decide whether only the exact slot
 * counts as arrival, or a wider band does.
 */
using UnityEngine;
using Spine.Unity;

public partial class Pet_ControlEvent_Arena : MonoBehaviour {

    /// <summary>
    /// Takes one chase step toward targetEnemy for attackNumber 1, 2 or 3; any other number does
    /// nothing. Every enemy position is read from targetEnemy's first child, not from targetEnemy
    /// itself, so that child must exist.
    /// </summary>
    private void GuildChaseEnemy(int attackNumber, GameObject targetEnemy) {

        float yAxiTargetTroop;

        // The chase height is the enemy's y only in the Guild Wars2 scene. Elsewhere it is the
        // pet's own y, so the y test below passes at once unless the clamp moves that value.
        if(GameInformation.SceneName == "Guild Wars2") {
            yAxiTargetTroop = targetEnemy.transform.position.y;
        } else {
            yAxiTargetTroop = transform.position.y;
        }
        
        // Clamps the height to the range -56 to 8.1. An enemy at y = 10 gives 8.1, and a pet
        // outside Guild Wars2 standing at y = 9 is drawn down to 8.1 as it steps.
        if (yAxiTargetTroop < -56) {
            yAxiTargetTroop = -56;
        }

        if (yAxiTargetTroop > 8.1f) {
            yAxiTargetTroop = 8.1f;
        }

        
        if (attackNumber == 1) {
			// A count of 0 uses the exact slot tested below; any other count uses the wider band
			// in the else branch.
			if (totalNumberAttack1 == 0) {
				
				// The slot is the enemy's x minus or plus petAttack1Distance, with 0.15 of slack
				// on each side. With the enemy at x = 10 and a distance of 3, x from 6.85 to 7.15
				// passes on the left. On either side the y must also be within 0.15 of the
				// height the chase heads for.
				if((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petAttack1Distance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - petAttack1Distance + 0.15f
					||transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petAttack1Distance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + petAttack1Distance - 0.15f)
					&& Mathf.Abs(transform.position.y - yAxiTargetTroop) <= 0.15f) {

					// Once in the slot, this call only attacks and does not move the pet. The
					// target handed on is the enemy's first child, with both flags false.
					PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);

				} else {

					// The run is started only when track 0 is empty or holds another clip, so a
					// pet that is already running is not restarted from its first frame on every
					// call.
					if(pet.state.GetCurrent(0) == null || pet.AnimationName != "Running") {

						pet.state.SetAnimation(0, "Running", true);

                        // When connected to Photon, the change is sent to the other clients
                        // through the PetAnim RPC, with true, the clip name and this pet's view
                        // ID. Offline, only the local skeleton changes.
                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[] { true, "Running", GetComponent<PhotonView>().viewID });

					}

					// The time scale is set again on every step while the running clip is the
					// current one, not only on the step that starts it.
					if (pet.AnimationName.Equals("Running")) {
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}

					// Picks the left slot, at the enemy's x minus the distance, when that x is no
					// further left than the master parent's x minus petMinusMovementDistance. It
					// also picks the left slot when the master's skeleton is not flipped,
					// petPositionIndex is 1 or 2, and either of the later clauses holds; otherwise
					// it picks the right slot. Example: master at x = 0, petMinusMovementDistance
					// 2, enemy child at 5, distance 3. Then 2 >= -2, so the pet heads for x = 2.
					if(targetEnemy.transform.GetChild(0).position.x - petAttack1Distance >= MyMaster.transform.parent.position.x - petMinusMovementDistance
						||
              			!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.x - petAttack1Distance >= MyMaster.transform.parent.position.x + petMinusMovementDistance - petMovementDistance
						&& targetEnemy.transform.GetChild(0).position.y - petAttack1Distance >= MyMaster.transform.parent.position.y - petMinusMovementDistance
						||
              			!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.y - petAttack1Distance >= MyMaster.transform.parent.position.y + petMinusMovementDistance - petMovementDistance)
					{
						// FaceToDestination gets the same x that the step below heads for.
						FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petAttack1Distance);

						// MoveTowards never overshoots. From (2, 0) toward (5, 0) at speed 0.5 the
						// pet ends at (2.5, 0). Once it is within 0.5 it lands exactly on the
						// slot, which the arrival test then accepts on the next call.
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x - petAttack1Distance, yAxiTargetTroop, zAxis), petMovementSpeed);
					}
					else
					{
						FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petAttack1Distance);

						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x + petAttack1Distance, yAxiTargetTroop, zAxis), petMovementSpeed);
					}
				}

			} else {

				// For a repeat attack 1, any x in a band from petAttack1Distance in to 4 from the
				// enemy, with 0.15 of slack, counts on either side, together with the same y test.
				// With the enemy at x = 10 and a distance of 6, x from 3.85 to 6.15 or from 13.85
				// to 16.15 passes. When petAttack1Distance is below 3.7, the band holds no x.
				if((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petAttack1Distance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - 4f + 0.15f
					||transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petAttack1Distance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + 4f - 0.15f)
					&& Mathf.Abs(transform.position.y - yAxiTargetTroop) <= 0.15f) {

					PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);

				} else {

					if(pet.state.GetCurrent(0) == null || pet.AnimationName != "Running") {

						pet.state.SetAnimation(0, "Running", true);

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[] { true, "Running", GetComponent<PhotonView>().viewID });
                    }

					if (pet.AnimationName.Equals("Running")) {
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}

					// The side test measures from 4 in front of the enemy, not from
					// petAttack1Distance, and its y clauses use petMinusMovementDistanceY. The
					// step below still heads for the full-distance slot at the outer edge of the
					// band.
					if(targetEnemy.transform.GetChild(0).position.x - 4f >= MyMaster.transform.parent.position.x - petMinusMovementDistance
						||
						!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.x - 4f >= MyMaster.transform.parent.position.x + petMinusMovementDistance - petMovementDistance
						&& targetEnemy.transform.GetChild(0).position.y - 4f >= MyMaster.transform.parent.position.y - petMinusMovementDistanceY
						||
						!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.y - 4f >= MyMaster.transform.parent.position.y + petMinusMovementDistanceY - petMovementDistance) {
						FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petAttack1Distance);
						
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x - petAttack1Distance, yAxiTargetTroop, zAxis), petMovementSpeed);

					} else {
						FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petAttack1Distance);
						
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x + petAttack1Distance, yAxiTargetTroop, zAxis), petMovementSpeed);
					}
				}

			}

		} else if (attackNumber == 2) {
			// Attack 2 follows the same pattern as attack 1, using petAttack2Distance: the exact
			// slot on first use, and a band in to 4 on repeats.
			if (totalNumberAttack2 == 0) {

				// The slot lies at petAttack2Distance on either side, with 0.15 of slack in x and
				// the y test against the clamped height.
				if((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petAttack2Distance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - petAttack2Distance + 0.15f
					||transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petAttack2Distance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + petAttack2Distance - 0.15f)
					&& Mathf.Abs(transform.position.y - yAxiTargetTroop) <= 0.15f) {

					PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);

				} else {

					if(pet.state.GetCurrent(0) == null || pet.AnimationName != "Running") {

						pet.state.SetAnimation(0, "Running", true);

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[] { true, "Running", GetComponent<PhotonView>().viewID });
                    }

					if (pet.AnimationName.Equals("Running")) {
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}
					
					// This is the same side choice as for attack 1, measured from
					// petAttack2Distance; its y clauses use petMinusMovementDistanceY and
					// petMovementDistanceY.
					if(targetEnemy.transform.GetChild(0).position.x - petAttack2Distance >= MyMaster.transform.parent.position.x - petMinusMovementDistance 
						||
						!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.x - petAttack2Distance >= MyMaster.transform.parent.position.x + petMinusMovementDistance - petMovementDistance
						&& targetEnemy.transform.GetChild(0).position.y - petAttack2Distance >= MyMaster.transform.parent.position.y - petMinusMovementDistanceY
						||
						!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.y - petAttack2Distance >= MyMaster.transform.parent.position.y + petMinusMovementDistanceY - petMovementDistanceY) 
					{

						FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petAttack2Distance);

						// On this first-use path, the step's z is fixed at 6.9 on both sides
						// instead of zAxis.
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x - petAttack2Distance, yAxiTargetTroop, 6.9f), petMovementSpeed);

					} else {
						FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petAttack2Distance);

						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x + petAttack2Distance, yAxiTargetTroop, 6.9f), petMovementSpeed);
					}
				}
			} else {

				// This repeat band for attack 2 has the same shape as attack 1's, so it holds an x
				// only when petAttack2Distance is at least 3.7.
				if((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petAttack2Distance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - 4 + 0.15f
					||transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petAttack2Distance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + 4 - 0.15f)
					&& Mathf.Abs(transform.position.y - yAxiTargetTroop) <= 0.15f) {
					
					PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
					
				} else {
					
					if(pet.state.GetCurrent(0) == null || pet.AnimationName != "Running") {
						
						pet.state.SetAnimation(0, "Running", true);

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[] { true, "Running", GetComponent<PhotonView>().viewID });

                    }

					if (pet.AnimationName.Equals("Running")) {
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}
					
					// The side is chosen from 4 in front of the enemy. The step below still heads
					// for the slot at the full petAttack2Distance, with z back at zAxis.
					if(targetEnemy.transform.GetChild(0).position.x - 4f >= MyMaster.transform.parent.position.x - petMinusMovementDistance 
						||
						!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.x - 4f >= MyMaster.transform.parent.position.x + petMinusMovementDistance - petMovementDistance
						&& targetEnemy.transform.GetChild(0).position.y - 4f >= MyMaster.transform.parent.position.y - petMinusMovementDistance
						||
						!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.y - 4f >= MyMaster.transform.parent.position.y + petMinusMovementDistanceY - petMovementDistanceY) 
					{
						FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petAttack2Distance);

						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x - petAttack2Distance, yAxiTargetTroop, zAxis), petMovementSpeed);

					} else {
						FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petAttack2Distance);

						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x + petAttack2Distance, yAxiTargetTroop, zAxis), petMovementSpeed);
					}
				}
			}

		} else if (attackNumber == 3) {
			// The skill uses the exact slot on first use, and also whenever isSkillBaseOnDistance
			// is set, however many skills have been used before.
			if (totalNumberSkill == 0 || isSkillBaseOnDistance) {


				// Arrival needs x within 0.15 of petSkillDistance on either side, and y within
				// 0.15 of the clamped height.
				if((transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petSkillDistance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - petSkillDistance + 0.15f
					||transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petSkillDistance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + petSkillDistance - 0.15f)
					&& Mathf.Abs(transform.position.y - yAxiTargetTroop) <= 0.15f) {
					
					PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
					
				} else {
					
					if(pet.state.GetCurrent(0) == null || pet.AnimationName != "Running") {
						
						pet.state.SetAnimation(0, "Running", true);

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[] { true, "Running", GetComponent<PhotonView>().viewID });

                    }
					
					if (pet.AnimationName.Equals("Running")) {
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}
					
					// This is the same side choice as for the attacks, measured from
					// petSkillDistance, with y clauses on petMinusMovementDistanceY and
					// petMovementDistanceY.
					if(targetEnemy.transform.GetChild(0).position.x - petSkillDistance >= MyMaster.transform.parent.position.x - petMinusMovementDistance 
						||
						!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.x - petSkillDistance >= MyMaster.transform.parent.position.x + petMinusMovementDistance - petMovementDistance
						&& targetEnemy.transform.GetChild(0).position.y - petSkillDistance >= MyMaster.transform.parent.position.y - petMinusMovementDistanceY
						||
						!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.y - petSkillDistance >= MyMaster.transform.parent.position.y + petMinusMovementDistanceY - petMovementDistanceY) 
					{

						FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petSkillDistance);
						
						// The step moves both x and the clamped height, so a pet that is only off
						// in y still steps, even when its x already matches.
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x - petSkillDistance, yAxiTargetTroop, zAxis), petMovementSpeed);
						
					} else {
						FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petSkillDistance);
					
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x + petSkillDistance, yAxiTargetTroop, zAxis), petMovementSpeed);
					}
				}

			} else {


				// Band test for a repeat skill, from petSkillDistance in to 4. The chase below keeps
				// the pet's height, so only x is tested.
				if(transform.position.x >= targetEnemy.transform.GetChild(0).position.x - petSkillDistance - 0.15f && transform.position.x <= targetEnemy.transform.GetChild(0).position.x - 4f + 0.15f
					||transform.position.x <= targetEnemy.transform.GetChild(0).position.x + petSkillDistance + 0.15f && transform.position.x >= targetEnemy.transform.GetChild(0).position.x + 4f - 0.15f) {
					
					// With no y test here, the pet fires at any height once its x is in the band.
					// With the enemy at 10 and petSkillDistance 6, that band is 3.85 to 6.15 or
					// 13.85 to 16.15.
					PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
					
				} else {
					
					if(pet.state.GetCurrent(0) == null || pet.AnimationName != "Running") {
						
						pet.state.SetAnimation(0, "Running", true);

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[] { true, "Running", GetComponent<PhotonView>().viewID });

					}
					
					if (pet.AnimationName.Equals("Running")) {
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}
					
					// The side is chosen from 4 in front of the enemy, while the step heads for
					// the full petSkillDistance slot.
					if(targetEnemy.transform.GetChild(0).position.x - 4f >= MyMaster.transform.parent.position.x - petMinusMovementDistance 
						||
						!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.x - 4f >= MyMaster.transform.parent.position.x + petMinusMovementDistance - petMovementDistance
						&& targetEnemy.transform.GetChild(0).position.y - 4f >= MyMaster.transform.parent.position.y - petMinusMovementDistanceY
						||
						!MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX
						&& (petPositionIndex == 1 || petPositionIndex == 2)
						&& targetEnemy.transform.GetChild(0).position.y - 4f >= MyMaster.transform.parent.position.y + petMinusMovementDistanceY - petMovementDistanceY) 
					{
						FaceToDestination(targetEnemy.transform.GetChild(0).position.x - petSkillDistance);
						
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x - petSkillDistance, transform.position.y, zAxis), petMovementSpeed);
						
					} else {
						FaceToDestination(targetEnemy.transform.GetChild(0).position.x + petSkillDistance);
						
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetEnemy.transform.GetChild (0).position.x + petSkillDistance, transform.position.y, zAxis), petMovementSpeed);
					}
				}
			}
		}
    }

    /// <summary>
    /// Takes one step toward a point petSkillDistance from the master's parent, on the side the pet
    /// is already on. Once the pet is there, it fires the skill, attack 3, with the master's parent
    /// as target and both flags true. Only x changes; the pet keeps its y.
    /// </summary>
    private void ChaseTarget () {

		// The anchor is the parent of the object that holds the master's SkeletonAnimation.
		float posX = MyMaster.GetComponent<SkeletonAnimation> ().gameObject.transform.parent.position.x;
		float posY = MyMaster.GetComponent<SkeletonAnimation> ().gameObject.transform.parent.position.y;

		// A pet left of the master uses the left point; one at the same x or to its right uses the
		// right point. With the master at x = 0 and petSkillDistance 2, a pet at -5 heads for -2,
		// and one at 0 or 3 heads for 2.
		if (transform.position.x < posX) {

			// Facing is set on every call, before the arrival test, so the pet also turns on the
			// call that fires.
			FaceToDestination(posX - petSkillDistance);

			if (totalNumberSkill == 0) {
				// On first use, only x within 0.15 of the point counts: from -5 the pet steps
				// right until x lies in -2.15 to -1.85.
				if (transform.position.x >= posX - petSkillDistance - 0.15f && transform.position.x <= posX - petSkillDistance + 0.15f) {
			
					PetAttack (3, MyMaster.GetComponent<SkeletonAnimation> ().transform.parent.gameObject, true, true);

				} else {

					if (pet.state.GetCurrent (0) == null || pet.AnimationName != "Running") {

						pet.state.SetAnimation (0, "Running", true);

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[] { true, "Running", GetComponent<PhotonView>().viewID });

                    }

					if (pet.AnimationName.Equals ("Running")) {
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}

					// The step keeps the pet's own y and sets z to zAxis.
					transform.position = Vector3.MoveTowards(transform.position, new Vector3(posX - petSkillDistance, transform.position.y, zAxis), petMovementSpeed);

				}
			} else {
				// For a repeat skill, any x from the point minus 0.15 upward counts. Since this
				// branch runs only while x is below the master's, the accepted range is posX -
				// petSkillDistance - 0.15 up to just under posX; with the example numbers that is
				// -2.15 up to 0.
				if (transform.position.x >= posX - petSkillDistance - 0.15f) {
			
					PetAttack (3, MyMaster.GetComponent<SkeletonAnimation> ().transform.parent.gameObject, true, true);

				} else {

					if (pet.state.GetCurrent (0) == null || pet.AnimationName != "Running") {

						pet.state.SetAnimation (0, "Running", true);

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[] { true, "Running", GetComponent<PhotonView>().viewID });

                    }

					if (pet.AnimationName.Equals ("Running")) {
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}

					transform.position = Vector3.MoveTowards(transform.position, new Vector3(posX - petSkillDistance, transform.position.y, zAxis), petMovementSpeed);

				}
			}

		} else {

			// A pet standing exactly on the master's x takes this branch and faces right.
			FaceToDestination(posX + petSkillDistance);

			if (totalNumberSkill == 0) {
				// On first use on the right, x must lie within 0.15 of posX + petSkillDistance,
				// which is 1.85 to 2.15 in the example.
				if (transform.position.x >= posX + petSkillDistance - 0.15f && transform.position.x <= posX + petSkillDistance + 0.15f) {

					PetAttack (3, MyMaster.GetComponent<SkeletonAnimation> ().transform.parent.gameObject, true, true);

				} else {

					if (pet.state.GetCurrent (0) == null || pet.AnimationName != "Running") {

						pet.state.SetAnimation (0, "Running", true);

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[] { true, "Running", GetComponent<PhotonView>().viewID });

                    }

					if (pet.AnimationName.Equals ("Running")) {
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}

					// The step heads for the right point and keeps y, so only the x distance
					// shrinks.
					transform.position = Vector3.MoveTowards(transform.position, new Vector3(posX + petSkillDistance, transform.position.y, zAxis), petMovementSpeed);

				}
			} else {
				// This mirrors the left repeat test: any x from posX up to posX + petSkillDistance
				// + 0.15 fires, which is 0 to 2.15 in the example. A pet further right keeps
				// stepping left.
				if (transform.position.x <= posX + petSkillDistance + 0.15f) {

					PetAttack (3, MyMaster.GetComponent<SkeletonAnimation> ().transform.parent.gameObject, true, true);

				} else {

					if (pet.state.GetCurrent (0) == null || pet.AnimationName != "Running") {

						pet.state.SetAnimation (0, "Running", true);

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[] { true, "Running", GetComponent<PhotonView>().viewID });

                    }

					if (pet.AnimationName.Equals ("Running")) {
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}

					transform.position = Vector3.MoveTowards(transform.position, new Vector3(posX + petSkillDistance, transform.position.y, zAxis), petMovementSpeed);

				}
			}
		}
	}

}
