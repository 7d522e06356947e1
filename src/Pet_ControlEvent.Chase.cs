/*
 * Moves a pet toward an attack slot beside an enemy or the player, starts its attacks, and picks
 * which enemy the fighter pet should go after. In ForestChaseEnemy and ChaseTarget, each call does
 * one of two things: it steps the pet by at most petMovementSpeed with Vector3.MoveTowards while
 * the looping Running animation plays, or it hands off to PetAttack once the pet stands in its
 * slot. FindEnemyForFighter scans EnemyPool and filters enemies by health, visibility and a zone
 * beside the player built from petMinusMovementDistance and petMovementDistance. It returns the
 * closest candidate and may set randomAttack and the shared forestGenerator.petUseSkill flag.
 * AttackNormal starts the attack coroutine, sound and animation, and mirrors animation changes to
 * other Photon clients through the PetAnim RPC.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;

public partial class Pet_ControlEvent : MonoBehaviour
{
	/// <summary>
	/// Handles one step toward the enemy for attack 1, attack 2 or attack 3 (the skill); any other
	/// number does nothing. Each attack has two modes. When its total number is zero (or, for the
	/// skill, isSkillBaseOnDistance is set), the pet must stand within 0.15 of exactly distance d
	/// to the left or right of the enemy. Otherwise it may attack anywhere in a band between d and
	/// a fixed 4 units from the enemy. Outside the allowed zone it runs toward enemyX - d or enemyX
	/// + d.
	/// </summary>
	private void ForestChaseEnemy(int attackNumber, GameObject targetEnemy)
	{
		// Positions are read from the first child, not from targetEnemy itself, so child 0 is what
		// the pet lines up with and what PetAttack receives.
		Transform enemy = targetEnemy.transform.GetChild(0);
		float enemyX = enemy.position.x;
		float playerX = PlayerControllerParent.GetController().transform.parent.position.x;
		bool flipX = PlayerControllerParent.GetController().player.skeleton.FlipX;
		// Outside "Guild Wars2" the pet keeps its own height and only x is chased; in that scene
		// it also moves toward the enemy's y. Only the exact-slot branch of attack 1 uses this
		// value; every other branch keeps the pet's current y.
		float targetY = (GameInformation.SceneName != "Guild Wars2") ? base.transform.position.y : enemy.position.y;
		bool isInAttackRange = false;
		// Slots 1 and 2 count as the left positions used in the side choice below.
		bool isLeftPetPosition = petPositionIndex == 1 || petPositionIndex == 2;
		if (attackNumber == 1)
		{
			if (totalNumberAttack1 == 0f)
			{
				if (GameInformation.SceneName == "Guild Wars2")
				{
					// In "Guild Wars2", the y must also be within 0.15 of the enemy's, the y the
					// chase below heads for, so being in range horizontally is not enough.
					isInAttackRange = CheckBool(new bool[2]
					{
						(base.transform.position.x >= enemyX - petAttack1Distance - 0.15f && base.transform.position.x <= enemyX - petAttack1Distance + 0.15f) ? true : ((base.transform.position.x <= enemyX + petAttack1Distance + 0.15f && base.transform.position.x >= enemyX + petAttack1Distance - 0.15f) ? true : false),
						base.transform.position.y >= enemy.position.y - 0.15f && base.transform.position.y <= enemy.position.y + 0.15f
					});
				}
				else
				{
					// Example: enemyX 10, petAttack1Distance 2: any x in 7.85..8.15 or
					// 11.85..12.15 counts as in range.
					isInAttackRange = CheckBool(new bool[1]
					{
						(base.transform.position.x >= enemyX - petAttack1Distance - 0.15f && base.transform.position.x <= enemyX - petAttack1Distance + 0.15f) ? true : ((base.transform.position.x <= enemyX + petAttack1Distance + 0.15f && base.transform.position.x >= enemyX + petAttack1Distance - 0.15f) ? true : false)
					});
				}
				if (isInAttackRange)
				{
					PetAttack(attackNumber, enemy.gameObject, false, false);
				}
				else
				{
					// Running is only restarted when it is not already the current animation, so
					// repeated calls don't reset the loop. The RPC passes the same true loop flag
					// that the local SetAnimation uses.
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
						// Speeds the run cycle up to petMovementSpeedTimeScale; AttackNormal sets
						// TimeScale back to 1 when an attack starts.
						pet.state.TimeScale = petMovementSpeedTimeScale;
					}
					bool isNegative = false;
					// Picks the left slot (enemyX - d) when that slot is at or to the right of
					// playerX - petMinusMovementDistance. When the player is not flipped and the
					// pet holds slot 1 or 2, it also picks the left slot when it is within the
					// wider limit playerX + petMinusMovementDistance - petMovementDistance. In
					// "Guild Wars2" the same test is applied to y as well. Example: enemyX 10, d
					// 2, playerX 5, petMinusMovementDistance 3: 8 >= 2, so the pet heads for x 8.
					isNegative = ((GameInformation.SceneName != "Guild Wars2") ? CheckBool(new bool[1]
					{
						enemyX - petAttack1Distance >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPosition != false && enemyX - petAttack1Distance >= playerX + petMinusMovementDistance - petMovementDistance)
					}) : CheckBool(new bool[2]
					{
						enemyX - petAttack1Distance >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPosition != false && enemyX - petAttack1Distance >= playerX + petMinusMovementDistance - petMovementDistance),
						enemy.position.y - petAttack1Distance >= PlayerControllerParent.GetController().transform.parent.position.y - petMinusMovementDistance || (!flipX && isLeftPetPosition != false && enemy.position.y - petAttack1Distance >= PlayerControllerParent.GetController().transform.parent.position.y + petMinusMovementDistance - petMovementDistance)
					}));
					if (isNegative)
					{
						FaceToDestination(enemyX - petAttack1Distance);
						// MoveTowards caps the step at petMovementSpeed per call with no
						// frame-time scaling, so the pet lands exactly on the slot instead of
						// overshooting it.
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX - petAttack1Distance, targetY, zAxis), petMovementSpeed);
					}
					else
					{
						FaceToDestination(enemyX + petAttack1Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX + petAttack1Distance, targetY, zAxis), petMovementSpeed);
					}
				}
			}
			else if (base.transform.position.x < enemyX - petAttack1Distance - 0.15f || base.transform.position.x > enemyX - 4f + 0.15f)
			{
				if (base.transform.position.x > enemyX + petAttack1Distance + 0.15f || base.transform.position.x < enemyX + 4f - 0.15f)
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
					// In band mode the side is chosen from enemyX - 4 rather than enemyX - d, but
					// the pet still runs to the slot at distance d.
					if (enemyX - 4f >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPosition != false && enemyX - 4f >= playerX + petMinusMovementDistance - petMovementDistance))
					{
						FaceToDestination(enemyX - petAttack1Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX - petAttack1Distance, base.transform.position.y, zAxis), petMovementSpeed);
					}
					else
					{
						FaceToDestination(enemyX + petAttack1Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX + petAttack1Distance, base.transform.position.y, zAxis), petMovementSpeed);
					}
				}
				else
				{
					PetAttack(attackNumber, enemy.gameObject, false, false);
				}
			}
			else
			{
				PetAttack(attackNumber, enemy.gameObject, false, false);
			}
		}
		else if (attackNumber == 2)
		{
			if (totalNumberAttack2 == 0f)
			{
				// Attack 2 has no scene-specific y test: the exact-slot check uses x only, and the
				// pet keeps its own y while running.
				if (base.transform.position.x < enemyX - petAttack2Distance - 0.15f || base.transform.position.x > enemyX - petAttack2Distance + 0.15f)
				{
					if (base.transform.position.x > enemyX + petAttack2Distance + 0.15f || base.transform.position.x < enemyX + petAttack2Distance - 0.15f)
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
						if (enemyX - petAttack2Distance >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPosition != false && enemyX - petAttack2Distance >= playerX + petMinusMovementDistance - petMovementDistance))
						{
							FaceToDestination(enemyX - petAttack2Distance);
							base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX - petAttack2Distance, base.transform.position.y, zAxis), petMovementSpeed);
						}
						else
						{
							FaceToDestination(enemyX + petAttack2Distance);
							base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX + petAttack2Distance, base.transform.position.y, zAxis), petMovementSpeed);
						}
					}
					else
					{
						PetAttack(attackNumber, enemy.gameObject, false, false);
					}
				}
				else
				{
					PetAttack(attackNumber, enemy.gameObject, false, false);
				}
			}
			else if (base.transform.position.x < enemyX - petAttack2Distance - 0.15f || base.transform.position.x > enemyX - 4f + 0.15f)
			{
				if (base.transform.position.x > enemyX + petAttack2Distance + 0.15f || base.transform.position.x < enemyX + 4f - 0.15f)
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
					if (enemyX - 4f >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPosition != false && enemyX - 4f >= playerX + petMinusMovementDistance - petMovementDistance))
					{
						FaceToDestination(enemyX - petAttack2Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX - petAttack2Distance, base.transform.position.y, zAxis), petMovementSpeed);
					}
					else
					{
						FaceToDestination(enemyX + petAttack2Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX + petAttack2Distance, base.transform.position.y, zAxis), petMovementSpeed);
					}
				}
				else
				{
					PetAttack(attackNumber, enemy.gameObject, false, false);
				}
			}
			else
			{
				PetAttack(attackNumber, enemy.gameObject, false, false);
			}
		}
		else if (attackNumber == 3)
		{
			// isSkillBaseOnDistance forces the exact-slot check for the skill even when
			// totalNumberSkill is nonzero.
			if (totalNumberSkill == 0f || isSkillBaseOnDistance)
			{
				if (base.transform.position.x < enemyX - petSkillDistance - 0.15f || base.transform.position.x > enemyX - petSkillDistance + 0.15f)
				{
					if (base.transform.position.x > enemyX + petSkillDistance + 0.15f || base.transform.position.x < enemyX + petSkillDistance - 0.15f)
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
						if (enemyX - petSkillDistance >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPosition != false && enemyX - petSkillDistance >= playerX + petMinusMovementDistance - petMovementDistance))
						{
							FaceToDestination(enemyX - petSkillDistance);
							base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX - petSkillDistance, base.transform.position.y, zAxis), petMovementSpeed);
						}
						else
						{
							FaceToDestination(enemyX + petSkillDistance);
							base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX + petSkillDistance, base.transform.position.y, zAxis), petMovementSpeed);
						}
					}
					else
					{
						PetAttack(attackNumber, enemy.gameObject, false, false);
					}
				}
				else
				{
					PetAttack(attackNumber, enemy.gameObject, false, false);
				}
			}
			else if (base.transform.position.x < enemyX - petSkillDistance - 0.15f || base.transform.position.x > enemyX - 4f + 0.15f)
			{
				if (base.transform.position.x > enemyX + petSkillDistance + 0.15f || base.transform.position.x < enemyX + 4f - 0.15f)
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
					if (enemyX - 4f >= playerX - petMinusMovementDistance || (!flipX && isLeftPetPosition != false && enemyX - 4f >= playerX + petMinusMovementDistance - petMovementDistance))
					{
						FaceToDestination(enemyX - petSkillDistance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX - petSkillDistance, base.transform.position.y, zAxis), petMovementSpeed);
					}
					else
					{
						FaceToDestination(enemyX + petSkillDistance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(enemyX + petSkillDistance, base.transform.position.y, zAxis), petMovementSpeed);
					}
				}
				else
				{
					PetAttack(attackNumber, enemy.gameObject, false, false);
				}
			}
			else
			{
				PetAttack(attackNumber, enemy.gameObject, false, false);
			}
		}
	}

	/// <summary>
	/// Moves the pet to petSkillDistance beside the player's parent transform and then uses the
	/// skill, with PetAttack(3, ..., true, true) targeting that parent object. The side is fixed by
	/// which side of the player the pet is already on. The pet faces its slot before the range
	/// check, so it turns even on the call that attacks.
	/// </summary>
	private void ChaseTarget()
	{
		float playerTransformX = PlayerControllerParent.GetController().player.transform.parent.position.x;
		float playerTransformY = PlayerControllerParent.GetController().player.transform.parent.position.y;
		if (base.transform.position.x < playerTransformX)
		{
			FaceToDestination(playerTransformX - petSkillDistance);
			// With totalNumberSkill at zero, the pet must be within 0.15 of playerX -
			// petSkillDistance. Otherwise any x from that point minus 0.15 up to the player
			// counts, since in this branch the pet is already left of the player. Example: playerX
			// 10, petSkillDistance 3: exact mode needs 6.85..7.15, while the other mode accepts
			// 6.85 up to just below 10.
			if (totalNumberSkill == 0f)
			{
				if (base.transform.position.x >= playerTransformX - petSkillDistance - 0.15f && base.transform.position.x <= playerTransformX - petSkillDistance + 0.15f)
				{
					PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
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
					base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(playerTransformX - petSkillDistance, base.transform.position.y, zAxis), petMovementSpeed);
				}
			}
			else if (base.transform.position.x >= playerTransformX - petSkillDistance - 0.15f)
			{
				PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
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
				base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(playerTransformX - petSkillDistance, base.transform.position.y, zAxis), petMovementSpeed);
			}
		}
		else
		{
			FaceToDestination(playerTransformX + petSkillDistance);
			// Mirror of the left case: exact mode needs x within 0.15 of playerX +
			// petSkillDistance, and the other mode accepts anything from the player up to that
			// point plus 0.15.
			if (totalNumberSkill == 0f)
			{
				if (base.transform.position.x >= playerTransformX + petSkillDistance - 0.15f && base.transform.position.x <= playerTransformX + petSkillDistance + 0.15f)
				{
					PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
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
					base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(playerTransformX + petSkillDistance, base.transform.position.y, zAxis), petMovementSpeed);
				}
			}
			else if (base.transform.position.x <= playerTransformX + petSkillDistance + 0.15f)
			{
				PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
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
				base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(playerTransformX + petSkillDistance, base.transform.position.y, zAxis), petMovementSpeed);
			}
		}
	}

	/// <summary>
	/// Starts attack 1, or attack 2 for any other attackNumber, including 3. The SetAttack
	/// coroutine only starts when the matching total number is above zero, but the sound, the
	/// one-shot animation and CompleteAnim run in every case.
	/// </summary>
	private void AttackNormal(int attackNumber, GameObject targetEnemy, bool isParent)
	{
		if (attackNumber == 1)
		{
			if (totalNumberAttack1 > 0f)
			{
				StartCoroutine(SetAttack("Attack1", totalNumberAttack1, frameForAttack1, targetEnemy, isParent, 0f));
			}
		}
		else if (totalNumberAttack2 > 0f)
		{
			StartCoroutine(SetAttack("Attack2", totalNumberAttack2, frameForAttack2, targetEnemy, isParent, 0f));
		}
		if (attackNumber == 1)
		{
			// Both name forms, with and without an underscore, are passed to PlaySFX.
			PlaySFX(OriginalName + "Attack1");
			PlaySFX(OriginalName + "_Attack1");
			pet.state.SetAnimation(0, "Attack1", false);
			// Resets the speed raised to petMovementSpeedTimeScale while running, so the attack
			// plays at normal speed.
			pet.state.TimeScale = 1f;
			if (PhotonNetwork.connected)
			{
				// The false flag matches the non-looping SetAnimation above, just as true does for
				// Running.
				GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Attack1", GetComponent<PhotonView>().viewID);
			}
			StartCoroutine(CompleteAnim("Attack1", 1f));
		}
		else
		{
			PlaySFX(OriginalName + "Attack2");
			PlaySFX(OriginalName + "_Attack2");
			pet.state.SetAnimation(0, "Attack2", false);
			pet.state.TimeScale = 1f;
			if (PhotonNetwork.connected)
			{
				GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Attack2", GetComponent<PhotonView>().viewID);
			}
			StartCoroutine(CompleteAnim("Attack2", 1f));
		}
	}

	/// <summary>
	/// Returns the world x of the pet's formation slot: the player's parent x plus an offset chosen
	/// from petPositionIndex and the player's FlipX. The offsets are computed in integer arithmetic
	/// and then become float. Slots 1 and 2 give 8 and 4 when flipped, or -6 and -3 when not. Other
	/// slots give -3 * (index - 2) when flipped and 4 * (index - 2) when not, so slot 3 gives -3 or
	/// 4 and slot 4 gives -6 or 8. Example: player x 10, slot 2, not flipped: 10 + (-3) = 7.
	/// </summary>
	private float PositionToDistance()
	{
		float movementDistance = 0f;
		if (petPositionIndex == 1 || petPositionIndex == 2)
		{
			movementDistance = 8 / petPositionIndex;
			if (!PlayerControllerParent.GetController().player.skeleton.FlipX)
			{
				movementDistance = -6 / petPositionIndex;
			}
			return PlayerControllerParent.GetController().player.transform.parent.position.x + movementDistance;
		}
		movementDistance = -3 * (petPositionIndex - 2);
		if (!PlayerControllerParent.GetController().player.skeleton.FlipX)
		{
			movementDistance = 4 * (petPositionIndex - 2);
		}
		return PlayerControllerParent.GetController().player.transform.parent.position.x + movementDistance;
	}

	/// <summary>
	/// Returns a fixed offset, not a position: 3 or -2 for slots 1 and 2, and 2 or -3 for other
	/// slots, taking the first value when the player's skeleton is flipped.
	/// </summary>
	private float DistanceForRunning()
	{
		float result = 0f;
		if (petPositionIndex == 1 || petPositionIndex == 2)
		{
			result = 3f;
			if (!PlayerControllerParent.GetController().player.skeleton.FlipX)
			{
				result = -2f;
			}
			return result;
		}
		result = 2f;
		if (!PlayerControllerParent.GetController().player.skeleton.FlipX)
		{
			result = -3f;
		}
		return result;
	}

	/// <summary>
	/// Picks the usable enemy in EnemyPool closest to the pet by squared distance, or returns null
	/// when none qualifies, including when the pool is empty. Enemies inside the zone beside the
	/// player are taken as they are. Enemies outside it are only taken when some attack can reach
	/// them, and in that case randomAttack is set for the choice.
	/// </summary>
	private GameObject FindEnemyForFighter()
	{
		List<GameObject> enemyPool = EnemyPool;
		GameObject result = null;
		float closestDistanceSquare = float.PositiveInfinity;
		Vector3 petPosition = base.transform.position;
		// One list is reused and cleared for each enemy so attack numbers from the previous enemy
		// don't carry over.
		List<int> resultListAttack = new List<int>();
		foreach (GameObject gameObjectEnemy in enemyPool)
		{
			resultListAttack.Clear();
			bool isEnemyHealthy = false;
			// Visibility is computed for every enemy but is only required outside "Guild Wars2".
			bool isEnemyRendererVisible = RendererExtensions.IsVisibleFrom(gameObjectEnemy.transform.GetChild(0).GetComponent<Renderer>(), Camera.main);
			if (GameInformation.SceneName == "Guild Wars2")
			{
				// In "Guild Wars2" health comes from Pet_Info on the pool object itself; elsewhere
				// it comes from EnemyInfo on child 0.
				if (gameObjectEnemy.transform.GetComponent<Pet_Info>().tempPetHp > 0f)
				{
					isEnemyHealthy = true;
				}
			}
			else if (gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f && isEnemyRendererVisible)
			{
				isEnemyHealthy = true;
			}
			if (!gameObjectEnemy.activeInHierarchy || !isEnemyHealthy)
			{
				continue;
			}
			float enemyX = gameObjectEnemy.transform.GetChild(0).position.x;
			float petX = base.transform.position.x;
			Vector3 offsetPosition = gameObjectEnemy.transform.GetChild(0).position - petPosition;
			bool flipX = PlayerControllerParent.GetController().player.skeleton.FlipX;
			bool petInArea;
			bool enemyInArea;
			// The zone sits on one side of the player. For a flipped player with slot 1 or 2, or
			// an unflipped player with slot 3 or 4, it is the open interval (playerX -
			// petMinusMovementDistance, that + petMovementDistance). Otherwise it is (playerX +
			// petMinusMovementDistance - petMovementDistance, playerX + petMinusMovementDistance).
			// Example: playerX 10, petMinusMovementDistance 2, petMovementDistance 6: the first
			// case gives 8..14 and the second 6..12, with the bounds excluded.
			if ((flipX && (petPositionIndex == 1 || petPositionIndex == 2)) || (!flipX && (petPositionIndex == 3 || petPositionIndex == 4)))
			{
				float petLeftPosition = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;
				petInArea = petLeftPosition + petMovementDistance > petX && petLeftPosition < petX;
				enemyInArea = petLeftPosition + petMovementDistance > enemyX && petLeftPosition < enemyX;
			}
			else
			{
				float petLeftPosition = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;
				petInArea = petLeftPosition - petMovementDistance < petX && petLeftPosition > petX;
				enemyInArea = petLeftPosition - petMovementDistance < enemyX && petLeftPosition > enemyX;
			}
			// The pet's own zone test does not depend on the enemy, so a pet outside its zone
			// skips every enemy and the call returns null.
			if (!petInArea)
			{
				continue;
			}
			// An enemy inside the zone is a candidate regardless of attack reach, and randomAttack
			// keeps whatever value it had.
			if (enemyInArea)
			{
				float distanceSquare = offsetPosition.sqrMagnitude;
				if (distanceSquare < closestDistanceSquare)
				{
					result = gameObjectEnemy;
					closestDistanceSquare = distanceSquare;
				}
				continue;
			}
			// Each reach test only checks the distance on the side the enemy is on: an enemy right
			// of the pet needs petX + d >= enemyX, otherwise petX - d <= enemyX must hold.
			// Example: petX 5, petAttack1Distance 3, enemy at 7.5: 8 >= 7.5, so attack 1 is added.
			if (totalNumberAttack1 > 0f && ((petX < enemyX) ? (petX + petAttack1Distance >= enemyX) : (petX - petAttack1Distance <= enemyX)))
			{
				resultListAttack.Add(1);
			}
			if (totalNumberAttack2 > 0f && ((petX < enemyX) ? (petX + petAttack2Distance >= enemyX) : (petX - petAttack2Distance <= enemyX)))
			{
				resultListAttack.Add(2);
			}
			// The skill also needs its cooldown at zero, no summon, the start cooldown spent and
			// the shared forestGenerator.petUseSkill flag clear. The flag is set as soon as one
			// enemy qualifies, even if that enemy is not the closest, so later enemies in this
			// scan cannot add the skill.
			if (totalNumberSkill > 0f && tempSkillCooldown == 0f && !isSummon && randomCooldownFromStart <= 0f && !GeneratorParent.forestGenerator.petUseSkill && ((petX < enemyX) ? (petX + petSkillDistance >= enemyX) : (petX - petSkillDistance <= enemyX)))
			{
				GeneratorParent.forestGenerator.petUseSkill = true;
				resultListAttack.Add(3);
			}
			if (resultListAttack.Count > 0)
			{
				float distanceSquare = offsetPosition.sqrMagnitude;
				if (distanceSquare < closestDistanceSquare)
				{
					// Random.Range with int arguments excludes the upper bound, so any index in
					// the list can be picked; if the skill is listed, it then overrides the random
					// pick.
					randomAttack = resultListAttack[UnityEngine.Random.Range(0, resultListAttack.Count)];
					if (resultListAttack.Contains(3))
					{
						randomAttack = 3;
					}
					result = gameObjectEnemy;
					closestDistanceSquare = distanceSquare;
				}
			}
		}
		// Returns the pick only if its child 0 is still active in the hierarchy, since the loop
		// only checked the pool object.
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			return result;
		}
		return null;
	}
}
