/*
 * Runs a pet's per-physics-tick AI: while the player is moving outside battle it runs beside them,
 * and otherwise EnemyChecking picks or drops a target before the pet chases it, returns to its
 * slot beside the player, stands or wanders, or paces a band near the player. Most movement is
 * spread over many ticks, so booleans such as isRandomFlee, isBackToPosition and
 * isFindingRangeToAttackDone latch a goal until the pet arrives and then clear it. Every animation
 * change goes to the local Spine state and, when Photon is connected, to other clients by the
 * "PetAnim" RPC. The "Guild Wars2" scene reads hit points from Pet_Info, adds vertical wandering
 * and uses its own chase routine.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public partial class Pet_ControlEvent_AI : MonoBehaviour {


	/// <summary>
	/// Unity calls this at the fixed physics rate, so each MoveTowards step below is a distance per
	/// fixed tick. Only the Clear and ChaseEnemy behaviour states move the pet here, but zAxis is
	/// refreshed at the end on every tick that passes CheckUpdates.
	/// </summary>
	void FixedUpdate ()
	{
		// When CheckUpdates returns false the whole tick is skipped, including the zAxis refresh
		// at the end.
		if(!CheckUpdates())
		{
			return;
		}


		// The coroutine is started by name, and a new run starts on every tick while the player is
		// battling with no target. When the condition fails the attack-timer flag is cleared right
		// away.
		if(playerControlParent.isBattling && targetEnemy == null) {
			StartCoroutine("TimerForQuestionMark");
		} else {
			isOnAttackTimer = false;
		}


		//Standby
		if (petBehaviourEvent == PetBehaviourEvent.Clear)
		{


			// While the player moves with no battle, targeting is skipped and the wander latches
			// are cleared, so a fresh standby choice is made once the player stops.
			if(isPlayerMoveAndNoBt)
			{
				isRandomStandby = false;
				isRandomFlee = false;
				isRandomFleeY = false;
				isRandomStandbyY = false;
				// The looping animation is set only when nothing is playing or a different one is,
				// so "Running" is not restarted on every tick, and remote clients get one RPC per
				// change.
				if(pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
				{
					pet.state.SetAnimation(0, "Running", true);

					if(PhotonNetwork.connected)
					{
						thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Running",thisPhotonView.viewID);
					}
				}

				if(pet.AnimationName.Equals("Running"))
				{
					pet.state.TimeScale = petMovementSpeedTimeScale;
				} 
				FaceToDestination(PositionToDistance()+DistanceForRunning());
				Vector3 destinationFollowRight = new Vector3 (PositionToDistance()+DistanceForRunning(), yAxis, zAxis);
				Vector3 destinationFollowLeft = new Vector3 (PositionToDistance()-DistanceForRunning(), yAxis, zAxis);
				// Going by PositionToDistance() as P and DistanceForRunning() as D, a pet inside
				// [P-D, P+D] while the player's skeleton is flipped steps toward P+D at the
				// current randomSpeed. For example, P = 10 and D = 2 give a band of [8, 12] and a
				// goal of 12.
				if(transform.position.x <= PositionToDistance()+DistanceForRunning() && transform.position.x >= PositionToDistance()-DistanceForRunning() && playerControlParent.player.skeleton.FlipX)
				{
					transform.position = Vector3.MoveTowards(transform.position, destinationFollowRight, randomSpeed);
				}else
				if(transform.position.x >= PositionToDistance()+DistanceForRunning() && transform.position.x <= PositionToDistance()-DistanceForRunning() && !playerControlParent.player.skeleton.FlipX)
				{
					transform.position = Vector3.MoveTowards(transform.position, destinationFollowRight, randomSpeed);
				}else
				{
                    // Outside the band, randomSpeed is set to 0.3 and a new random x in [P-D, P+D]
                    // is drawn on every such tick. The value stays in randomSpeed, so later
                    // in-band steps also move 0.3 per tick.
                    randomSpeed = 0.3f;
					destinationVectorX = Random.Range (PositionToDistance () - DistanceForRunning (), PositionToDistance () + DistanceForRunning ());
					transform.position = Vector3.MoveTowards (transform.position, new Vector3 (destinationVectorX, yAxis, zAxis), randomSpeed);
				}
			}else
			{
				if(isTreantWillMove)
				{
					isTreantWillMove = false;
				}
				// Targeting runs before any movement choice, so the branches below see the target,
				// and for Archer and Mage the cleared isFindingRangeToAttack, as EnemyChecking
				// left them this tick.
				EnemyChecking();

						// Leaving the band-pacing mode clears its direction latch, so the next
						// time pacing starts it chooses a direction from scratch.
						if(!isFindingRangeToAttack)
						{
							isFindingRangeToAttackDone = false;
							if(targetEnemy != null && !petTypeName.Equals("SupportBuff"))
							{
									isBackToPosition = false;
							  //ChaseEnemy;
									if(randomAttack == 0)
									{
									    // Zero means no attack is chosen, so one attack number is
									    // kept for the whole chase instead of rolling on every
									    // tick.
									    randomAttack = ChooseAttackNumber();
									}
									ChaseEnemy(randomAttack,targetEnemy);
							}else
							if((petTypeName.Equals("SupportBuff") && targetEnemy == null ) || !petTypeName.Equals("SupportBuff"))
							{
								// The first value uses the offset kept from the previous tick; it
								// is worked out again below once the offset has been updated for
								// the player's current facing.
								float destinationPetPosition;
								destinationPetPosition = PlayerControllerParent.GetController ().player.transform.parent.position.x + tempPetDistanceToPlayer;
								// The pet heads back to its slot when it is off camera or still
								// has a return underway, and isBackToPosition keeps it going even
								// after it is visible again.
								if (!thisPet_Renderer.IsVisibleFrom (Camera.main) || isBackToPosition || isPlayerMoveAndNoBt) {

									isRandomStandby = false;
									isRandomFlee = false;
									isRandomFleeY = false;
									isRandomStandbyY = false;
									//Player on event 
									if(!thisPet_Renderer.IsVisibleFrom (Camera.main))
									{
										// Leaving the camera view starts a return that lasts until
										// the pet is within 0.15 of its slot.
										isBackToPosition = true;
									}

									FaceToDestination (destinationPetPosition);
									FaceToDestinationY (destinationPetPosition*0.5f);
									if (pet.state.GetCurrent (0) == null || pet.AnimationName != "Running") {
										pet.state.SetAnimation (0, "Running", true);

										if (PhotonNetwork.connected) {
											thisPhotonView.RPC ("PetAnim", PhotonTargets.Others, true, "Running", thisPhotonView.viewID);
										}
									}
									if (pet.AnimationName.Equals ("Running")) {
										pet.state.TimeScale = petMovementSpeedTimeScale;
									}
									
										// The slot sits petDistanceToPlayer on the side the player
										// faces: flipped gives +petDistanceToPlayer, otherwise the
										// negative. With the player at x = 10 and a distance of 3,
										// the slot is 13 or 7.
										if (PlayerControllerParent.GetController ().player.skeleton.FlipX) {
											tempPetDistanceToPlayer = petDistanceToPlayer;
										} else {
											tempPetDistanceToPlayer = petDistanceToPlayer * -1;
										}
										destinationPetPosition = PlayerControllerParent.GetController ().player.transform.parent.position.x + tempPetDistanceToPlayer;

										// More than 19.5 units from the player, the pet moves 1
										// unit per tick instead of petMovementSpeed so it can
										// catch up.
										if (Mathf.Abs (transform.position.x - PlayerControllerParent.GetController ().player.transform.parent.position.x) > 19.50f) {
											transform.position = Vector3.MoveTowards (transform.position, new Vector3 (destinationPetPosition, yAxis, zAxis), 1);
										} else {
											transform.position = Vector3.MoveTowards (transform.position, new Vector3 (destinationPetPosition, yAxis, zAxis), petMovementSpeed);
										}
										// Arrival is a ±0.15 window; with a slot at 13 any x in
										// [12.85, 13.15] ends the return.
										if(this.transform.position.x >= destinationPetPosition - 0.15f)
										{
											if(this.transform.position.x <= destinationPetPosition + 0.15f)
											{
												isBackToPosition = false;
											}
										}

								} else {
									//True Standby
									if (!isRandomStandby) {
										isRandomStandby = true;
										// The int overload of Random.Range excludes its upper
										// bound, so randomStandby is 1 or 2 and each is equally
										// likely.
										randomStandby = Random.Range (1, 3);
										if (randomStandby == 1) {
											StartCoroutine (CompleteAnim ("Idle", 1));
										}
									}

									//1 is SW stands straight, 2 is pet walks for a bit
									if (randomStandby == 1) {
										// Idle plays at time scale 1, while Running uses
										// petMovementSpeedTimeScale, so switching back to Idle
										// must reset the scale.
										if (pet.state.GetCurrent (0) == null || pet.AnimationName != "Idle") {
											pet.state.SetAnimation (0, "Idle", true);

											pet.state.TimeScale = 1;

											if (PhotonNetwork.connected) {
												thisPhotonView.RPC ("PetAnim", PhotonTargets.Others, true, "Idle", thisPhotonView.viewID);
											}
										}

									} else {
										if (pet.state.GetCurrent (0) == null || pet.AnimationName != "Running") {
											pet.state.SetAnimation (0, "Running", true);

											if (PhotonNetwork.connected) {
												thisPhotonView.RPC ("PetAnim", PhotonTargets.Others, true, "Running", thisPhotonView.viewID);
											}
										}

										if (pet.AnimationName.Equals ("Running")) {
											pet.state.TimeScale = petMovementSpeedTimeScale;
										}

										// In this scene the pet wanders in both x and y, with both
										// goals kept by the *_Distance helpers until they are
										// cleared. The two facing branches below run the same
										// steps; facing only changes which side
										// RandomXAxis_Distance picks.
										if (GameInformation.SceneName == "Guild Wars2") {

											float destination = RandomXAxis_Distance ();
											float yAxisRandom = RandomYAxis_Distance ();
                                            // The random y goal is clamped to [-56, 8.1], so the
                                            // pet never wanders outside that vertical range in
                                            // this scene.
                                            yAxisRandom = Mathf.Max(yAxisRandom, -56f);
                                            yAxisRandom = Mathf.Min(yAxisRandom, 8.1f);
											if (PlayerControllerParent.GetController ().player.skeleton.FlipX) {

												FaceToDestination (destination);
												transform.position = Vector3.MoveTowards (transform.position, new Vector3 (destination, yAxisRandom, zAxis), 
													petMovementSpeed);

												// Arrival uses an uneven window of 0.015 below to
												// 0.15 above the goal. Only the x latch is cleared
												// here, so the y goal stays until the return-to-slot
												// branch clears isRandomFleeY.
												if(this.transform.position.x >= destination - 0.015)
												{
													if(this.transform.position.x <= destination + 0.15f)
													{
														isRandomFlee = false;
														destination = 0;
														randomStandby = 1;
														StartCoroutine (CompleteAnim ("Idle", 1));
													}
												}
											} else {

												FaceToDestination (destination);
												transform.position = Vector3.MoveTowards (transform.position, new Vector3 (destination, yAxisRandom, zAxis), 
													petMovementSpeed);

												if(this.transform.position.x >= destination - 0.015)
												{
													if(this.transform.position.x <= destination + 0.15f)
													{
														isRandomFlee = false;
														destination = 0;
														randomStandby = 1;
														StartCoroutine (CompleteAnim ("Idle", 1));
													}
												}
											}
										} else {
											// In other scenes the wander is horizontal only, and
											// RandomXAxis handles choosing, moving and arriving.
											RandomXAxis();
									       }
									    }

                          }
						}
						} else
						{
							// This branch paces the pet back and forth inside a band next to the
							// player while isFindingRangeToAttack is set.
							if(pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
							{
								pet.state.SetAnimation(0, "Running", true);

								if(PhotonNetwork.connected)
								{
									thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Running",thisPhotonView.viewID);
								}
							}

							if(pet.AnimationName.Equals("Running"))
							{
								pet.state.TimeScale = petMovementSpeedTimeScale;
							}

						// With the player's parent x as P, the band is
						// [P-petMinusMovementDistance,
						// P-petMinusMovementDistance+petMovementDistance] when the flipped player
						// has slot 1 or 2, or the unflipped player has slot 3 or 4. Otherwise it
						// is the mirror band below.
						if((PlayerControllerParent.GetController ().player.skeleton.FlipX && (petPositionIndex == 1 || petPositionIndex == 2)) || (!PlayerControllerParent.GetController ().player.skeleton.FlipX && (petPositionIndex == 3 || petPositionIndex == 4)))
						{
							// Direction is chosen once per leg. With P = 10, minus 2 and movement
							// 6 the band is [8, 14]; a pet at 8.5 passes 9 >= 8.5 and heads right,
							// a pet at 13.96 passes 13 <= 13.96 and heads left, and a pet at 11
							// keeps its previous direction.
							if(!isFindingRangeToAttackDone)
							{
								isFindingRangeToAttackDone = true;
								if(PlayerControllerParent.GetController ().player.transform.parent.position.x - petMinusMovementDistance+1 >= transform.position.x)
								{
									
									isFindingRangeToAttackMoveRight = true;
								}
								if(PlayerControllerParent.GetController ().player.transform.parent.position.x - petMinusMovementDistance + petMovementDistance-1 <= transform.position.x)
								{
									isFindingRangeToAttackMoveRight = false;
								}
							}

							// Reaching within 0.05 of either end clears the latch, so the next
							// tick chooses the direction again and the pet turns around.
							if(isFindingRangeToAttackMoveRight)
							{
								FaceToDestination(PlayerControllerParent.GetController ().player.transform.parent.position.x - petMinusMovementDistance + petMovementDistance);
								transform.position = Vector3.MoveTowards(transform.position, new Vector3 (PlayerControllerParent.GetController ().player.transform.parent.position.x - petMinusMovementDistance + petMovementDistance, yAxis, zAxis), petMovementSpeed);
								if(this.transform.position.x >= PlayerControllerParent.GetController ().player.transform.parent.position.x - petMinusMovementDistance + petMovementDistance-0.05f)
								{
									isFindingRangeToAttackDone = false;
								}
							}else
							{
								FaceToDestination(PlayerControllerParent.GetController ().player.transform.parent.position.x - petMinusMovementDistance);
								transform.position = Vector3.MoveTowards(transform.position, new Vector3 (PlayerControllerParent.GetController ().player.transform.parent.position.x - petMinusMovementDistance, yAxis, zAxis), petMovementSpeed);
								if(this.transform.position.x <= PlayerControllerParent.GetController ().player.transform.parent.position.x - petMinusMovementDistance+0.05f)
								{
									isFindingRangeToAttackDone = false;
								}
							}
						
				
						}else
						{
							// Mirror band [P+minus-movement, P+minus]. With P = 10, minus 2 and
							// movement 6 it is [6, 12]; x >= 11 turns the pet left and x <= 7
							// turns it right.
							if(!isFindingRangeToAttackDone)
							{
								isFindingRangeToAttackDone = true;
								if(PlayerControllerParent.GetController ().player.transform.parent.position.x+petMinusMovementDistance-1 <= transform.position.x)
									{
										isFindingRangeToAttackMoveRight = false;
									}

									if(PlayerControllerParent.GetController ().player.transform.parent.position.x+petMinusMovementDistance - petMovementDistance+1 >= transform.position.x)
									{
										isFindingRangeToAttackMoveRight = true;
									}
								}
								// As above, coming within 0.05 of the chosen end clears the latch
								// and the direction is chosen again on the next tick.
								if(isFindingRangeToAttackMoveRight)
								{
									FaceToDestination(PlayerControllerParent.GetController ().player.transform.parent.position.x+petMinusMovementDistance);
									transform.position = Vector3.MoveTowards(transform.position, new Vector3 (PlayerControllerParent.GetController ().player.transform.parent.position.x + petMinusMovementDistance, yAxis, zAxis), petMovementSpeed);
									if(this.transform.position.x >= PlayerControllerParent.GetController ().player.transform.parent.position.x + petMinusMovementDistance-0.05f)
									{
										isFindingRangeToAttackDone = false;
									}
								}else
								{
									FaceToDestination(PlayerControllerParent.GetController ().player.transform.parent.position.x+petMinusMovementDistance - petMovementDistance);
									transform.position = Vector3.MoveTowards(transform.position, new Vector3 (PlayerControllerParent.GetController ().player.transform.parent.position.x + petMinusMovementDistance - petMovementDistance, yAxis, zAxis), petMovementSpeed);
							if(this.transform.position.x <= PlayerControllerParent.GetController ().player.transform.parent.position.x + petMinusMovementDistance - petMovementDistance+0.05f)
									{
										isFindingRangeToAttackDone = false;
									}
								}
						}
					}


			}
		}else if(petBehaviourEvent == PetBehaviourEvent.ChaseEnemy)
		{
			// A buff support pet faces the player's parent object instead of an enemy while in
			// this state.
			if(petTypeName.Equals("SupportBuff"))
			{
				FaceEnemy(PlayerControllerParent.GetController ().player.transform.parent.gameObject);
			}
		
				// The treant step moves 0.5 per tick toward a point 2.5 skill distances away but
				// stops once it has covered about one distance. With origin 0 and distance 2, it
				// heads for 5 and stops at x >= 1.8.
				if(isTreantWillMove)
				{
					if(pet.skeleton.FlipX)
					{
						transform.position = Vector3.MoveTowards(transform.position,new Vector3 (treanOrigPosition+(petSkillDistance*2.5f), yAxis, zAxis), 0.5f);
						if(this.transform.position.x >= treanOrigPosition+petSkillDistance-0.2f)
						{
							isTreantWillMove = false;
						}
				     }else
					{
						// This branch runs only when the skeleton is not flipped, so setting FlipX
						// to false keeps it as it is.
						pet.skeleton.FlipX = false;
						transform.position = Vector3.MoveTowards(transform.position,new Vector3 (treanOrigPosition-(petSkillDistance*2.5f), yAxis, zAxis), 0.5f);
							if(this.transform.position.x <= treanOrigPosition-petSkillDistance+0.2f)
							{
							isTreantWillMove = false;
							}
						}
				    }
		}
		// Depth follows the controller's parent, and it is set after movement, so the MoveTowards
		// calls on this tick used the previous tick's zAxis.
		zAxis = PlayerControllerParent.GetController ().transform.parent.position.z;

	}

	/// <summary>
	/// Keeps targetEnemy current: it refreshes the enemy pool, reads the current target's hit
	/// points and visibility, drops a dead or off-screen target, and then finds a new one by pet
	/// type. Support types follow their own cooldown-gated rules at the end.
	/// </summary>
	void EnemyChecking()
    {
        float CurrentSlimHp;
        bool EnemyIsVisible;
        // The pool is read again from the forest generator on every call.
        EnemyPool = GeneratorParent.forestGenerator.AllEnemyPool;

        if (targetEnemy != null)
        {
            // In this scene targets carry Pet_Info on their root and are always treated as
            // visible; elsewhere the data and renderer sit on child 0, and visibility is tested
            // against the main camera.
            if (GameInformation.SceneName == "Guild Wars2")
            {
                CurrentSlimHp = targetEnemy.transform.GetComponent<Pet_Info>().tempPetHp;
                EnemyIsVisible = true;
            }
            else
            {
                CurrentSlimHp = targetEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                Renderer Enemy_Renderer;
                Enemy_Renderer = targetEnemy.transform.GetChild(0).GetComponent<Renderer>();
                EnemyIsVisible = Enemy_Renderer.IsVisibleFrom(Camera.main);
            }
        }
        else
        {
            // With no target, the values are 0 hit points and not visible, so any check that uses
            // them counts the target as gone.
            CurrentSlimHp = 0;
            EnemyIsVisible = false;
        }

        // Archer and Mage never keep band-pacing mode, so FixedUpdate always leaves its pacing
        // branch for them.
        if (petTypeName.Equals("Archer") || petTypeName.Equals("Mage"))
        {
            isFindingRangeToAttack = false;
        }

        if (targetEnemy != null)
        {
            // This check runs for every pet type, so a support pet's held target is already
            // cleared here if it died or left view.
            if (CurrentSlimHp <= 0 || !EnemyIsVisible)
            {
                targetEnemy = null;
            }
        }

        if (targetEnemy == null)
        {
            // Only Fighter, Assassin, Tanker, Archer and Mage search in this chain; other types
            // keep a null target here.
            if (petTypeName.Equals("Fighter"))
            {
            targetEnemy = FindEnemyForFighter();
            }else
            if(petTypeName.Equals("Assassin"))
            {
                targetEnemy = FindEnemyForAssassin();
            }
            else
            if (petTypeName.Equals("Tanker"))
            {
                targetEnemy = FindEnemyForTanker();
            }else
            if (petTypeName.Equals("Archer") || petTypeName.Equals("Mage"))
            {
                targetEnemy = FindEnemyForArcherMage();
            }
        }

        if (petTypeName.Equals("SupportBuff"))
        {
			// Buff support pets target only while tempSkillCooldown is exactly 0, and any target
			// is dropped while the cooldown runs.
			if(tempSkillCooldown == 0)
			{
	            GameObject previousTarget = targetEnemy;
	            targetEnemy = FindEnemyForSupport();

	            if (targetEnemy != null && targetEnemy == previousTarget)
	            {
	                // These hp and visibility values belong to the target held before the search,
	                // so they are applied only when the search returns that same target.
	                if (CurrentSlimHp <= 0 || !EnemyIsVisible)
	                {
	                    targetEnemy = null;
	                }
	            }
	            if (targetEnemy != null)
	            {
	                isBackToPosition = false;
	                // Finding a target cancels any return to the player's slot and starts
	                // ChaseTarget in the same tick.
	                ChaseTarget();
	            }
			}else
			{
				if (targetEnemy != null)
	            {
					targetEnemy = null;

	            }
			}
        }
		else if(petTypeName.Equals("SupportDeBuff"))
		{
			// The debuff support pet searches as a Fighter does, but only when the cooldown is 0;
			// while it cools down its target is kept.
			if(tempSkillCooldown == 0)
			{
				if(targetEnemy != null)
				{
					if (CurrentSlimHp <= 0 || !EnemyIsVisible)
		            {
		                targetEnemy = null;
		            }
				}

				if(targetEnemy == null)
				{
					targetEnemy = FindEnemyForFighter();
				}
			}

		}
    }

	/// <summary>
	/// Picks a horizontal wander goal once, latched by isRandomFlee, then steps toward it each tick
	/// at petMovementSpeed until it lands in the same uneven arrival window used above.
	/// </summary>
	void RandomXAxis()
	{
		if (PlayerControllerParent.GetController ().player.skeleton.FlipX) {
			if (!isRandomFlee) {
				isRandomFlee = true;
				// With the controller's parent x as P, flipped and slot 1 or 2, the range runs
				// from P+1 to P+petMovementDistance-petMinusMovementDistance; with P = 10,
				// movement 6 and minus 2 that is [11, 14]. Other slots use the mirror range below
				// P.
				if (petPositionIndex == 1 || petPositionIndex == 2) {
					randomFlee = Random.Range (PlayerControllerParent.GetController ().transform.parent.position.x+1, 
						PlayerControllerParent.GetController ().transform.parent.position.x + petMovementDistance 
						- petMinusMovementDistance);
				} else {
					randomFlee = Random.Range (PlayerControllerParent.GetController ().transform.parent.position.x-1, 
						PlayerControllerParent.GetController ().transform.parent.position.x - petMovementDistance 
						+ petMinusMovementDistance);
				}
			}
			FaceToDestination (randomFlee);
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (randomFlee, yAxis, zAxis), petMovementSpeed);
			// On arrival the latch is cleared and randomStandby becomes 1, so the next tick
			// switches to the Idle standby path.
			if (this.transform.position.x >= randomFlee - 0.015f) {
				if (this.transform.position.x <= randomFlee + 0.15f) {
					isRandomFlee = false;
					randomFlee = 0;
					randomStandby = 1;
					StartCoroutine (CompleteAnim ("Idle", 1));
				}
			}
		} else {
			if (!isRandomFlee) {
				isRandomFlee = true;
				if (petPositionIndex == 1 || petPositionIndex == 2) {
					randomFlee = Random.Range (
						PlayerControllerParent.GetController ().transform.parent.position.x-1, 
						PlayerControllerParent.GetController ().transform.parent.position.x-petMovementDistance+petMinusMovementDistance);
				} else {
					randomFlee = Random.Range (
						PlayerControllerParent.GetController ().transform.parent.position.x+1, 
						PlayerControllerParent.GetController ().transform.parent.position.x+petMovementDistance-petMinusMovementDistance);
				}
			}
			FaceToDestination (randomFlee);
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (randomFlee, yAxis, zAxis), petMovementSpeed);
			if (this.transform.position.x >= randomFlee - 0.015) {
				if (this.transform.position.x <= randomFlee + 0.15f) {
					isRandomFlee = false;
					randomFlee = 0;
					randomStandby = 1;
					StartCoroutine (CompleteAnim ("Idle", 1));
				}
			}
		}
	}
	
	/// <summary>
	/// Vertical version of RandomXAxis that moves only y and keeps x. It does nothing outside the
	/// "Guild Wars2" scene.
	/// </summary>
	void RandomYAxis ()
	{
		if (GameInformation.SceneName != "Guild Wars2") {
			return;
		}
			
		// The side is chosen by comparing the controller's own y with the pet's, while the range
		// bounds come from the controller's parent y.
		if (PlayerControllerParent.GetController ().transform.position.y > this.transform.position.y) {
			if (!isRandomFleeY) {
				isRandomFleeY = true;
				if (petPositionIndex == 1 || petPositionIndex == 2) {
					randomFleeY = Random.Range (
					PlayerControllerParent.GetController ().transform.parent.position.y + 1, 
					PlayerControllerParent.GetController ().transform.parent.position.y + petMovementDistanceY 
						- petMinusMovementDistanceY);
				} else {
					randomFleeY = Random.Range (
					PlayerControllerParent.GetController ().transform.parent.position.y - 1, 
					PlayerControllerParent.GetController ().transform.parent.position.y - petMovementDistanceY 
						+ petMinusMovementDistanceY);
				}
			}
			FaceToDestinationY (randomFleeY);
			// On arrival only the y latch clears, and randomStandbyY, not randomStandby, is set to
			// 1.
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (transform.position.x, randomFleeY, zAxis), petMovementSpeed);
			if (this.transform.position.y >= randomFleeY - 0.015) {
				if (this.transform.position.y <= randomFleeY + 0.15f) {
					isRandomFleeY = false;
					randomFleeY = 0;
					randomStandbyY = 1;
					StartCoroutine (CompleteAnim ("Idle", 1));
				}
			}
		} else {
			if (!isRandomFleeY) {
				isRandomFleeY = true;
				if (petPositionIndex == 1 || petPositionIndex == 2) {
					randomFleeY = Random.Range (
					PlayerControllerParent.GetController ().transform.parent.position.y - 1, 
					PlayerControllerParent.GetController ().transform.parent.position.y - petMovementDistanceY 
						+ petMinusMovementDistanceY);
				} else {
					randomFleeY = Random.Range (
					PlayerControllerParent.GetController ().transform.parent.position.y + 1, 
					PlayerControllerParent.GetController ().transform.parent.position.y + petMovementDistanceY 
						- petMinusMovementDistanceY);
				}
			}
			FaceToDestinationY (randomFleeY);
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (transform.position.x, randomFleeY, zAxis), petMovementSpeed);
			if (this.transform.position.y >= randomFleeY - 0.015) {
				if (this.transform.position.y <= randomFleeY + 0.15f) {
					isRandomFleeY = false;
					randomFleeY = 0;
					randomStandbyY = 1;
					StartCoroutine (CompleteAnim ("Idle", 1));
				}
			}
		}
	}
	/// <summary>
	/// Same latched x goal choice as RandomXAxis, but it only returns the goal; the caller moves
	/// the pet and clears isRandomFlee when it arrives.
	/// </summary>
	float RandomXAxis_Distance()
	{
		if (PlayerControllerParent.GetController ().player.skeleton.FlipX) {
			if (!isRandomFlee) {
				isRandomFlee = true;
				if (petPositionIndex == 1 || petPositionIndex == 2) {
					randomFlee = Random.Range (PlayerControllerParent.GetController ().transform.parent.position.x+1, 
						PlayerControllerParent.GetController ().transform.parent.position.x + petMovementDistance 
						- petMinusMovementDistance);
				} else {
					randomFlee = Random.Range (PlayerControllerParent.GetController ().transform.parent.position.x-1, 
						PlayerControllerParent.GetController ().transform.parent.position.x - petMovementDistance 
						+ petMinusMovementDistance);
				}
			}
			return randomFlee;
		} else {
			if (!isRandomFlee) {
				isRandomFlee = true;
				if (petPositionIndex == 1 || petPositionIndex == 2) {
					randomFlee = Random.Range (
						PlayerControllerParent.GetController ().transform.parent.position.x-1, 
						PlayerControllerParent.GetController ().transform.parent.position.x-petMovementDistance+petMinusMovementDistance);
				} else {
					randomFlee = Random.Range (
						PlayerControllerParent.GetController ().transform.parent.position.x+1, 
						PlayerControllerParent.GetController ().transform.parent.position.x+petMovementDistance-petMinusMovementDistance);
				}
			}
			return randomFlee;
		}
	}

	/// <summary>
	/// Same latched y goal choice as RandomYAxis, without the scene check and without movement. The
	/// goal stays fixed until isRandomFleeY is cleared.
	/// </summary>
	float RandomYAxis_Distance ()
	{
		if (PlayerControllerParent.GetController ().transform.position.y > this.transform.position.y) {
			if (!isRandomFleeY) {
				isRandomFleeY = true;
				if (petPositionIndex == 1 || petPositionIndex == 2) {
					randomFleeY = Random.Range (
						PlayerControllerParent.GetController ().transform.parent.position.y + 1, 
						PlayerControllerParent.GetController ().transform.parent.position.y + petMovementDistanceY 
						- petMinusMovementDistanceY);
				} else {
					randomFleeY = Random.Range (
						PlayerControllerParent.GetController ().transform.parent.position.y - 1, 
						PlayerControllerParent.GetController ().transform.parent.position.y - petMovementDistanceY 
						+ petMinusMovementDistanceY);
				}
			}
			return randomFleeY;
		} else {
			if (!isRandomFleeY) {
				isRandomFleeY = true;
				if (petPositionIndex == 1 || petPositionIndex == 2) {
					randomFleeY = Random.Range (
						PlayerControllerParent.GetController ().transform.parent.position.y - 1, 
						PlayerControllerParent.GetController ().transform.parent.position.y - petMovementDistanceY 
						+ petMinusMovementDistanceY);
				} else {
					randomFleeY = Random.Range (
						PlayerControllerParent.GetController ().transform.parent.position.y + 1, 
						PlayerControllerParent.GetController ().transform.parent.position.y + petMovementDistanceY 
						- petMinusMovementDistanceY);
				}
			}
			return randomFleeY;
		}
	}

	/// <summary>
	/// Returns 3 for the skill or 1 or 2 for a normal attack. FixedUpdate stores the result in
	/// randomAttack and calls this only while randomAttack is 0.
	/// </summary>
	int ChooseAttackNumber()
    {
        {
			// The roll lies in [0.01, 1], so the 0.2 threshold passes about 19 percent of the
			// time, and only when the cooldown is 0, the pet is not a summon and its start
			// cooldown has run out.
			float tempRan = Random.Range(0.01f, 1f);
			if(tempRan <= 0.2f && tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0 && !GeneratorParent.forestGenerator.petUseSkill)
			{
				// The skill flag sits on the shared forest generator, so once one pet claims it,
				// this method gives no other pet a 3; nothing here clears it.
				GeneratorParent.forestGenerator.petUseSkill = true;
				return 3;
			}else
			{
            // The int Range excludes 3, so a normal attack is 1 or 2.
            int ran = Random.Range(1, 3);
            return ran;
			}
        }

    }

	//bool[], contrast isETDone[]
    bool CheckBool(params bool[] _bool)
    {
        // Returns true only when all arguments are true; with no arguments it returns true, and a
        // null array passed in explicitly throws in the foreach.
        foreach (var thisbool in _bool)
        {
            if (!thisbool)
            {
                return false;
            }
        }
        return true;
    }

	/// <summary>
	/// The targetEnemy parameter hides the field of the same name, so inside this method it means
	/// the argument. The work goes to a routine picked by scene name.
	/// </summary>
	void ChaseEnemy(int attackNumber,GameObject targetEnemy)
	{
		float targetY;
		if (GameInformation.SceneName == "Guild Wars2") {
			targetY = targetEnemy.transform.GetChild (0).position.y;
		} else {
			targetY = this.transform.position.y;
		}

		if(GameInformation.SceneName == "Guild Wars2")
		{
			GuildChaseEnemy(attackNumber, targetEnemy);
		}else
		{
			ForestChaseEnemy(attackNumber,targetEnemy);
		}


	}
}
