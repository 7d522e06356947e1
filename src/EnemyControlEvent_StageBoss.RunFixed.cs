/*
 * Runs the stage boss's per-fixed-step update. A chain of early returns first checks map, pause,
 * stun or freeze, time scale and cutscene state, and waits for the entrance. It then finishes
 * bounce and push-back motion by easing the parent transform down to local height zero and moving
 * any child offset into the parent. Next it turns a negative parent scale into a skeleton flip,
 * handles tutorial guidance and checks whether the boss or the players are dead. Only an offline
 * game or the master client runs the walk and flee state machine; other clients just align depth.
 * Every path that reaches the end aligns the parent's z with the player controller's parent.
 */
using UnityEngine;
using Photon;
using Spine.Unity;

public partial class EnemyControlEvent_StageBoss : EnemyControlEvent_Base
{
	public override void RunFixed()
	{
		if (GameInformation.CurMap != "Battle")
		{
			return;
		}

		if (GeneratorParent.forestGenerator.IsPause)
		{
			return;
		}

		// Any child under the pet cutscene canvas, a zero time scale, or a stun or freeze fragment
		// halts the whole update, including target selection.
		if (isStunFragment || isFreezeFragment || Time.timeScale == 0.0f || GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0)
		{
			return;
		}

		else if (GeneratorParent.forestGenerator.isLoadingOn)
		{
			// Loading only zeroes the skeleton's time scale; it does not return, so the rest of
			// the update still runs.
			enemy.timeScale = 0.0f;
		}

		// Target selection runs every step, even before the entrance is done.
		SelectAttackTarget();

		// The entrance counts as done once IsVisibleFrom reports the renderer as not visible from
		// the main camera, or once the boss is hit; until then nothing below runs.
		if (!isEntranceAnimDone)
		{
			if (!GetComponent<Renderer>().IsVisibleFrom(Camera.main))
			{
				isEntranceAnimDone = true;
			}
			else if (enemyBehaviourEvent == EnemyControlEvent.EnemyBehaviourEvent.Hit)
			{
				isEntranceAnimDone = true;
			}
		}

		if (!isEntranceAnimDone)
		{
			return;
		}

		if (isSkillBouncePlaying)
		{
			// The grounding test: offline, the bounce animation must have stopped; online,
			// isBouncing must also be false. The same test gates the second-bounce, push-back and
			// flip blocks below.
			if ((!PhotonNetwork.connected && !enemyBounceGround.isPlaying) || (PhotonNetwork.connected && !enemyBounceGround.isPlaying && !isBouncing))
			{
				// Only a positive x or y child offset is moved into the parent, so the parent
				// carries the world position before it is eased down.
				if (transform.localPosition.x > 0.0f || transform.localPosition.y > 0.0f)
				{
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
				}

				// This eases only y toward zero, by skillBounceSpeed per step: with y at 1.0 and a
				// speed of 0.25, it lands after four steps.
				transform.parent.localPosition = Vector3.MoveTowards(transform.parent.localPosition, new Vector3(transform.parent.localPosition.x, 
					0.0f, transform.parent.localPosition.z), skillBounceSpeed);
				
				// On landing, strengthBounce values 1 to 4 each add and play their own
				// second-bounce clip and start the second bounce. Any other value just ends the
				// bounce.
				if (transform.parent.localPosition.y <= 0.0f)
				{
					if (strengthBounce == 1)
					{
						isSecondBounceIsPlaying = true;

						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.secondEasyBounce, "Second Easy Bounce");
						enemyBounceGround.Play("Second Easy Bounce");
					}
					else if (strengthBounce == 2)
					{
						isSecondBounceIsPlaying = true;

						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.secondNormalBounce, "Second Normal Bounce");
						enemyBounceGround.Play("Second Normal Bounce");
					}
					else if (strengthBounce == 3)
					{
						isSecondBounceIsPlaying = true;

						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.secondMediumBounce, "Second Medium Bounce");
						enemyBounceGround.Play("Second Medium Bounce");
					}
					else if (strengthBounce == 4)
					{
						isSecondBounceIsPlaying = true;

						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.secondHardBounce, "Second Hard Bounce");
						enemyBounceGround.Play("Second Hard Bounce");
					}

					// The skill bounce flag and smokeAnimCount are cleared on every landing,
					// whatever the strength.
					isSkillBouncePlaying = false;
					smokeAnimCount = 0;
				}

				// While the grounding test holds, the master client sends IsBouncing to the other
				// clients on every step of the descent, with the parent's view id.
				if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
				{
					transform.parent.GetComponent<PhotonView>().RPC("IsBouncing", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
			// An active skill bounce cancels push-back.
			if (isPushBackPlaying)
			{
				isPushBackPlaying = false;
			}
		}

		// The second bounce descends the same way, but nothing follows it. A skill bounce that is
		// active again takes precedence and ends it.
		if (isSecondBounceIsPlaying)
		{
			if ((!PhotonNetwork.connected && !enemyBounceGround.isPlaying) || (PhotonNetwork.connected && !enemyBounceGround.isPlaying && !isBouncing))
			{
				if (transform.localPosition.x > 0.0f || transform.localPosition.y > 0.0f)
				{
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
				}

				transform.parent.localPosition = Vector3.MoveTowards(transform.parent.localPosition, new Vector3(transform.parent.localPosition.x, 
					0.0f, transform.parent.localPosition.z), skillBounceSpeed);
				
				if (transform.parent.localPosition.y <= 0.0f)
				{
					isSecondBounceIsPlaying = false;
				}
			}
			if (isSkillBouncePlaying)
			{
				isSecondBounceIsPlaying = false;
			}
			if (isPushBackPlaying)
			{
				isPushBackPlaying = false;
			}
		}

		// Push-back ends only when a positive child offset is moved into the parent. With no such
		// offset, the flag stays set.
		if (isPushBackPlaying)
		{
			if ((!PhotonNetwork.connected && !enemyBounceGround.isPlaying) || (PhotonNetwork.connected && !enemyBounceGround.isPlaying && !isBouncing))
			{
				if (transform.localPosition.x > 0.0f || transform.localPosition.y > 0.0f)
				{
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isPushBackPlaying = false;
				}
			}
		}

		if ((!PhotonNetwork.connected && !enemyBounceGround.isPlaying) || (PhotonNetwork.connected && !enemyBounceGround.isPlaying && !isBouncing))
		{
			// A negative parent x scale becomes a toggle of the skeleton flip, and the scale is
			// made positive. This runs only while grounded, so a bounce in progress keeps its
			// scale.
			if (transform.parent.localScale.x < 0.0f)
			{
				if (enemy.skeleton.FlipX)
				{
					enemy.skeleton.FlipX = false;
				}
				else
				{
					enemy.skeleton.FlipX = true;
				}

				transform.parent.localScale = new Vector3(Mathf.Abs(transform.parent.localScale.x), transform.parent.localScale.y, 
					transform.parent.localScale.z);
			}
		}

		// During the tutorial, an open guide forces Idle and stops the update. The first step that
		// allows movement starts walking once; isGuideOk keeps it from repeating.
		if (!GameInformation.IsForestTutorialDones)
		{
			if (isGuideTutorialOpen)
			{
				enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Idle;
				if (enemy.AnimationName != "Idle")
				{
					EnemyIdleAnim(false, false);
				}
				return;
			}
			else if (isCanMove && !isGuideOk)
			{
				isCanMove = false;
				isGuideOk = true;
				enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
			}
		}

		// Stun lasts only while the controller screen reports that a skill is in use.
		if (!controllerScreen.IsUseSkill)
		{
			isStun = false;
		}

		// Boss death turns off the stun effect and stops. Offline, player death stops the update.
		// Online, with no living player, the boss idles and stops.
		if (m_pEnemyInfo.tempEnemyHp <= 0.0f)
		{
			OffStunEffect();
			return;
		}
		else if (!PhotonNetwork.connected && GameInformation.CurHp <= 0.0f)
		{
			return;
		}
		else if (PhotonNetwork.connected && !SomePlayerAlive())
		{
			if (enemy.AnimationName != "Idle")
			{
				EnemyIdleAnim(false, false);
			}
			return;
		}
		// Non-master clients do not run the behaviour below. They only align depth and return.
		if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
		{
			zAxis = PlayerControllerParent.GetController().transform.parent.position.z;
			parentTransform.position = new Vector3(parentTransform.position.x, parentTransform.position.y, zAxis);
			return;
		}

		if (enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying)
		{
			if (!isSkillUsed && !isStun)
			{
				// Online always goes on. Offline, the player must not be dying and the delayed
				// revive must be done; otherwise the else below sets WalkToPlayer with an idle
				// pose, so walking resumes once both hold.
				if (PhotonNetwork.connected || (!controllerScreen.IsDying && GeneratorParent.forestGenerator.isDelayReviveDone))
				{
					if (enemyBehaviourEvent == EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer)
					{
						// Walking moves on only while the parent rigidbody is at rest, so physics
						// motion delays it.
						if (transform.parent.GetComponent<Rigidbody>().velocity == Vector3.zero)
						{
							if (enemy.AnimationName != "Walking")
							{
								EnemyWalkAnim();
							}

							m_pStageBossHandler.GetCore().StageBossRange();
							if(FindClosestCharacter() != null)
							{
								// The tag must have at least five characters, or Substring throws.
								// The rest of the tag sets the stop distance: ShortMelee 2, Melee
								// 2.5, LongMelee 4, ShortRange 5, LongRange and MinRange 7, and
								// MaxRange 12 with a third argument of 4. MinRange and MaxRange
								// also record rangeDistance1.
								if (tag.Substring(5).Equals("ShortMelee"))
								{
									MoveEnemy(FindClosestCharacter(), 2.0f, 0.0f, string.Empty);
								}
								else if (tag.Substring(5).Equals("Melee"))
								{
									MoveEnemy(FindClosestCharacter(), 2.5f, 0.0f, string.Empty);
								}
								else if (tag.Substring(5).Equals("LongMelee"))
								{
									MoveEnemy(FindClosestCharacter(), 4.0f, 0.0f, string.Empty);
								}
								else if (tag.Substring(5).Equals("ShortRange"))
								{
									MoveEnemy(FindClosestCharacter(), 5.0f, 0.0f, string.Empty);
								}
								else if (tag.Substring(5).Equals("LongRange"))
								{
									MoveEnemy(FindClosestCharacter(), 7.0f, 0.0f, string.Empty);
								}
								else if (tag.Substring(5).Equals("MinRange"))
								{
									MoveEnemy(FindClosestCharacter(), 7.0f, 0.0f, string.Empty);
									rangeDistance1 = 7.0f;
								}
								else if (tag.Substring(5).Equals("MaxRange"))
								{
									MoveEnemy(FindClosestCharacter(), 12.0f, 4.0f, string.Empty);
									rangeDistance1 = 12.0f;
								}
							}
						}
					}
					else if (enemyBehaviourEvent == EnemyControlEvent.EnemyBehaviourEvent.Flee)
					{
						// Fleeing sets the flip from the side tempPos is on. Within 0.15 of
						// tempPos the boss switches to Idle: with tempPos at 3.0 and x at 2.9, it
						// idles.
						if (tempPos - transform.parent.position.x < 0.0f)
						{
							enemy.skeleton.FlipX = false;
							if (transform.parent.position.x <= tempPos + 0.15f)
							{
								if (transform.parent.position.x >= tempPos - 0.15f)
								{
									enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Idle;
									if (enemy.AnimationName != "Idle")
									{
										EnemyIdleAnim(true, false);
									}
								}
							}
						}
						else
						{
							enemy.skeleton.FlipX = true;
							if (transform.parent.position.x >= tempPos - 0.15f)
							{
								if (transform.parent.position.x <= tempPos + 0.15f)
								{
									enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Idle;
									if (enemy.AnimationName != "Idle")
									{
										EnemyIdleAnim(true, false);
									}
								}
							}
						}
						
						// Only x moves toward tempPos, by enemyMoveSpeed per step; the move is
						// still applied on the step that switches to Idle.
						transform.parent.position = Vector3.MoveTowards(transform.parent.position, 
							new Vector3(tempPos, transform.parent.position.y, transform.parent.position.z), enemyMoveSpeed);
					}
				}
				else
				{
					enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
					if (enemy.AnimationName != "Idle")
					{
						EnemyIdleAnim(false, false);
					}
				}
			}
			else
			{
				// While a skill is used or the boss is stunned, a stun shows the idle pose unless
				// the boss is being hit. The state is then reset to WalkToPlayer unless Hit, so
				// walking resumes afterwards.
				if (isStun)
				{
					if (enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Hit)
					{
						if (enemy.AnimationName != "Idle")
						{
							EnemyIdleAnim(false, false);
						}
					}
				}
				
				if (enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying)
				{
					if (enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Hit)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
					}
				}
			}
		}
		else
		{
			if (!GetComponent<Renderer>().IsVisibleFrom(Camera.main) && enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying)
			{
				if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) >= 16.0f)
				{
					StopAllCoroutines();
					transform.parent.position = new Vector3(transform.position.x, transform.position.y, transform.parent.position.z);
					transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, 0.0f, transform.parent.localPosition.z);
					transform.localPosition = Vector3.zero;
					enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
					if (enemy.AnimationName != "Idle")
					{
						EnemyIdleAnim(false, false);
					}
				}
			}
		}

		// Depth follows the player controller's parent, so the boss stays on the player's z plane.
		zAxis = PlayerControllerParent.GetController().transform.parent.position.z;
		if (parentTransform)
		{
			parentTransform.position = new Vector3(parentTransform.position.x, parentTransform.position.y, zAxis);
		}
	}
}
