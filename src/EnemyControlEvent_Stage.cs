/*
 * Controls a stage enemy for its owning EnemyControlEvent. InitAwake and Init set up the skeleton,
 * the screen controller, the debuff arrays and the per-forest-type delegate tables. Run and
 * RunFixed then call a fixed sequence of helpers each frame unless their exit checks return true,
 * and trigger hits are routed by collider tag. MoveEnemy walks the enemy's parent transform toward
 * an x slot near a destination and records that slot in the forest generator's shared
 * EnemyAttackDistanceList so other enemies see it as taken. It then starts an attack or skill
 * coroutine from a random roll that boss-name lists can force to attack. FacePlayer and
 * FaceToDestination set the skeleton's FlipX from relative x positions, inverted when the parent's
 * x scale is not positive.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using Animation = UnityEngine.Animation;
using UnityEngine;

public partial class EnemyControlEvent_Stage : EnemyControlEvent_Base
{
	/// <summary>
	/// Target-selection delegates indexed by forest type, filled by InitDelTargetType and handed to
	/// SelectForestTypeFunc on each fixed step while Player is null; slots 1 and 2 do nothing.
	/// </summary>
	public ForestGenerator.DelForestTypeFunc[] m_arrDelTarget = new ForestGenerator.DelForestTypeFunc[4];

	public EnemyControlEvent m_pEnemyControlEvent;

	public float tempSkillCooldown_one;

	public float tempSkillCooldown_two;

	public float tempSkillCooldown_three;

	public float totalNumberAttack1;

	public float totalNumberAttack2;

	public float totalNumberSkill1;

	private readonly List<string> AttackSoloBoss = new List<string>
	{
		"Kutum",
		"Salvathor",
		"popoco",
		"King Flamberg"
	};

	/// <summary>
	/// Enemies whose GameObject name is in this list always get roll 0 (attack) in MoveEnemy, never
	/// a skill.
	/// </summary>
	private readonly List<string> NotSkillBoss = new List<string>
	{
		"Tren",
		"Titan"
	};

	/// <summary>
	/// Names in this list are forced to attack once UseSkill_One is false.
	/// </summary>
	private readonly List<string> OneSkillBoss = new List<string>
	{
		"Kutum",
		"Salvathor",
		"popoco",
		"Reaper"
	};

	/// <summary>
	/// Names in this list are forced to attack only when both UseSkill_One and UseSkill_Two are
	/// false.
	/// </summary>
	private readonly List<string> TwoSkillBoss = new List<string>
	{
		"Desto",
		"Hell hound"
	};

	/// <summary>
	/// Names in this list are forced to attack only when all three UseSkill flags are false.
	/// </summary>
	private readonly List<string> ThreeSkillBoss = new List<string>
	{
		"King Flamberg"
	};

	private readonly List<string> AttackSolo = new List<string>
	{
		"GoldenStinger",
		"Amantia",
		"Naga",
		"Salvathor",
		"Kutum",
		"popoco",
		"King Flamberg",
		"Hell hound",
		"hound"
	};

	private readonly List<string> AirAttack = new List<string>
	{
		"Anura"
	};

	private readonly List<string> EndOfFrame = new List<string>
	{
		"Aegrus"
	};

	public List<float> frameForAttack1;

	public List<float> frameForAttack2;

	public List<float> frameForSkill1;

	public float skillBounceSpeed;

	/// <summary>
	/// Read by MoveEnemy together with the skill-boss lists; clearing these flags makes those
	/// bosses fall back to the attack roll.
	/// </summary>
	public bool UseSkill_One = true;

	public bool UseSkill_Two = true;

	public bool UseSkill_Three = true;

	public bool boolCount = true;

	public bool isCanBounce;

	public Transform parentTransform;

	public float zAxis;

	public int strengthBounce;

	/// <summary>
	/// Holds two kinds of value: in the MinRange/MaxRange branches it is a random offset from the
	/// destination, while in the other branches it is set to the absolute x of the slot that was
	/// claimed.
	/// </summary>
	public float distanceToPlayer;

	public bool hasBounceSmoke;

	public int smokeAnimCount;

	/// <summary>
	/// Set only when a ranged enemy's rolled distance was not already in the shared list; until
	/// then MoveEnemy re-rolls on every call and the enemy idles.
	/// </summary>
	public bool isRandomDistanceDone;

	public bool IsTagSwitch;

	public float KutanSkilltime;

	public bool returnEnemy;

	public bool isEntranceAnimDone;

	public bool isUpAlreadyByNormalAttack;

	public GameObject objMissText;

	public eMonsterType ForestMonsterType;

	public EnemyControlEvent.EnemyBehaviourEvent enemyBehaviourEvent;

	public SpriteSheetAnimation f_anim;

	public ControllerScreen controllerScreen;

	public string InitialName;

	public SkeletonAnimation enemy;

	public SkeletonAnimation hitEffect;

	public GameObject poisonEffect;

	public GameObject freezeEffect;

	public GameObject stunEffect;

	public GameObject bounceAnim;

	public GameObject hitEffectObj;

	public GameObject hitEffect2Obj2;

	public GameObject Player;

	public GameObject m_pChaosGatePlayer;

	public GameObject m_pChaosGateCastle;

	/// <summary>
	/// Largest gap between destination and enemy seen while a ranged enemy backs off toward its
	/// slot; the attack or skill starts on the first step where the gap does not grow.
	/// </summary>
	public float tempPosition;

	public float rangeDistance1;

	public float rangeDistance2;

	/// <summary>
	/// Maximum distance the parent moves per MoveEnemy call, passed as the step to
	/// Vector3.MoveTowards.
	/// </summary>
	public float enemyMoveSpeed;

	/// <summary>
	/// Playback speed for the Walking animation, sent both locally and over RPC.
	/// </summary>
	public float enemyMoveSpeedTimescale;

	public float enemyAttackSpeedTimescale;

	public float tempPos;

	public float rangeToFlee;

	public bool isPetWillDamage = true;

	public bool isSwordWillDamage;

	public bool isSkillWillDamage;

	public bool willIgnoreBounce;

	public GameObject petUseSkillIgnoreBounce;

	public GameObject spawnPointMonsterText;

	public GameObject spawnPointDropItem;

	public GameObject damageReference;

	public bool isSkillUsed;

	public bool isStun;

	public bool isSkillBouncePlaying;

	public bool isSecondBounceIsPlaying;

	public bool isPushBackPlaying;

	public bool isBouncing;

	public float isBouncingTimer;

	public float randomCrit;

	public string OriginalName;

	public bool isGuideTutorialOpen;

	public bool isCanMove;

	public bool isGuideOk;

	public float defaultSound = 3f;

	public float poisonDuration;

	public float stunDuration;

	public float freezeDuration;

	public bool isPoisonFragment;

	public bool isStunFragment;

	public bool isFreezeFragment;

	/// <summary>
	/// Each of these twelve arrays is sized 4 in InitAwake; the six amount arrays pair with the six
	/// matching Duration arrays.
	/// </summary>
	public float[] tempPetSubtractAttackToEnemy;

	public float[] tempPetSubtractDefToEnemy;

	public float[] tempPetSubtractCritRateToEnemy;

	public float[] tempPetSubtractCritDamageToEnemy;

	public float[] tempPetSubtractMovementSpeedToEnemy;

	public float[] tempPetSubtractAttackSpeedToEnemy;

	public float[] tempPetSubtractAttackToEnemyDuration;

	public float[] tempPetSubtractDefToEnemyDuration;

	public float[] tempPetSubtractCritRateToEnemyDuration;

	public float[] tempPetSubtractCritDamageToEnemyDuration;

	public float[] tempPetSubtractMovementSpeedToEnemyDuration;

	public float[] tempPetSubtractAttackSpeedToEnemyDuration;

	public string LayerName;

	public EnemyInfo m_pEnemyInfo;

	public GameObject popocoRightControl;

	public GameObject Damage;

	public Animation enemyBounceGround;

	public override void InitAwake(EnemyControlEvent _pEnemyControlEvent)
	{
		m_pEnemyControlEvent = _pEnemyControlEvent;
		// One assignment stores the same SkeletonAnimation in this object's enemy field and in the
		// owner's enemy field.
		m_pEnemyControlEvent.enemy = (enemy = base.gameObject.GetComponent<SkeletonAnimation>());
		InitValue();
		controllerScreen = GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>();
		tempPetSubtractAttackToEnemy = new float[4];
		tempPetSubtractDefToEnemy = new float[4];
		tempPetSubtractCritRateToEnemy = new float[4];
		tempPetSubtractCritDamageToEnemy = new float[4];
		tempPetSubtractMovementSpeedToEnemy = new float[4];
		tempPetSubtractAttackSpeedToEnemy = new float[4];
		tempPetSubtractAttackToEnemyDuration = new float[4];
		tempPetSubtractDefToEnemyDuration = new float[4];
		tempPetSubtractCritRateToEnemyDuration = new float[4];
		tempPetSubtractCritDamageToEnemyDuration = new float[4];
		tempPetSubtractMovementSpeedToEnemyDuration = new float[4];
		tempPetSubtractAttackSpeedToEnemyDuration = new float[4];
		// Battle-only setup: on other maps the behaviour state, status durations, hit-effect
		// placement and EnemyInfo stay unset.
		if (GameInformation.CurMap == "Battle")
		{
			enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
			damageReference = GameObject.FindWithTag("DamageReference");
			isSkillWillDamage = true;
			poisonDuration = GameInformation.PoisonDuration;
			stunDuration = GameInformation.StunDuration;
			freezeDuration = GameInformation.FreezeDuration;
			// The hit effect is moved under the enemy's parent and placed at a fixed local offset
			// of (1.5, 1, 0) with unit scale.
			hitEffect.transform.SetParent(base.transform.parent);
			hitEffect.transform.localScale = Vector3.one;
			hitEffect.transform.localPosition = new Vector3(1.5f, 1f, 0f);
			m_pEnemyInfo = GetComponent<EnemyInfo>();
			m_pEnemyInfo.InitSoundDelay(base.gameObject.name);
			LinkValue();
		}
	}

	/// <summary>
	/// On the Battle map, re-enabling resets behaviour to WalkToPlayer, so an enemy that was in any
	/// other state starts by walking again.
	/// </summary>
	public override void InitOnEnable()
	{
		if (GameInformation.CurMap == "Battle")
		{
			enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
		}
	}

	/// <summary>
	/// Sets the owner and values first, then registers the forest-type delegates and fills the
	/// target delegate table used by SelectAttackTarget.
	/// </summary>
	public override void Init(EnemyControlEvent _pEnemyControlEvent)
	{
		m_pEnemyControlEvent = _pEnemyControlEvent;
		InitValue();
		InitDelForestType();
		InitDelTargetType();
	}

	/// <summary>
	/// When RunCheckExit returns true no helper runs for that frame; otherwise all six run in this
	/// order.
	/// </summary>
	public override void Run()
	{
		if (!RunCheckExit())
		{
			RunPhoton();
			RunForegroundHP();
			RunPhotonBounceAnim();
			RunPetForestEquipped();
			RunStun();
			RunFreeze();
		}
	}

	/// <summary>
	/// Target selection runs first, before the movement, skill and animation steps that follow it
	/// in the same fixed step.
	/// </summary>
	public override void RunFixed()
	{
		if (!RunFixedCheckExit())
		{
			SelectAttackTarget();
			RunFixedLoadingOn();
			RunFixedEntranceAnimDone();
			RunFixedSkillBouncePlaying();
			RunFixedSecondBounceIsPlaying();
			RunFixedPushBackPlaying();
			RunFixedSkeletonFlipX();
			RunFixedTutorial();
			RunFixedUseSkill();
			RunFixedPhotonParentTransform();
			RunFixedAnim();
			RunFixedParentTransform();
		}
	}

	/// <summary>
	/// No hit is routed once the enemy's HP is zero; tags other than the three below are ignored.
	/// </summary>
	public override void RunOnTriggerEnter(Collider col)
	{
		if (!IsZeroEnemyHP())
		{
			switch (col.tag)
			{
			case "sword":
				RunOnTriggerEnterSword(col);
				break;
			case "skill":
				RunOnTriggerEnterSkill(col);
				break;
			case "DamagePet":
				RunOnTriggerEnterDamagePet(col);
				break;
			}
		}
	}

	public override void RunOnTriggerExit(Collider col)
	{
		// Leaving any trigger re-arms all three damage flags at once, whatever collider left.
		isSwordWillDamage = (isSkillWillDamage = (isPetWillDamage = true));
	}

	/// <summary>
	/// Builds a four-entry table for SelectForestTypeFunc in which only index 3 does work, calling
	/// SetChaosGateCastle; the other three entries are empty.
	/// </summary>
	private void InitDelForestType()
	{
		ForestGenerator.DelForestTypeFunc[] arrDelForestType = new ForestGenerator.DelForestTypeFunc[4];
		arrDelForestType[0] = delegate
		{
		};
		arrDelForestType[1] = delegate
		{
		};
		arrDelForestType[2] = delegate
		{
		};
		arrDelForestType[3] = SetChaosGateCastle;
		GeneratorParent.forestGenerator.SelectForestTypeFunc(arrDelForestType);
	}

	private void InitDelTargetType()
	{
		// Index 0 selects a forest target and index 3 a chaos-gate target; the empty slots leave
		// Player unchanged.
		m_arrDelTarget[0] = SelectTargetForest;
		m_arrDelTarget[1] = delegate
		{
		};
		m_arrDelTarget[2] = delegate
		{
		};
		m_arrDelTarget[3] = SelectTargetChaosGate;
	}

	private void SelectAttackTarget()
	{
		// Repeats on every fixed step until some delegate sets Player.
		if (Player == null)
		{
			GeneratorParent.forestGenerator.SelectForestTypeFunc(m_arrDelTarget);
		}
	}

	/// <summary>
	/// Plays Idle locally and, when connected as master client, sends the same animation by RPC to
	/// the other clients with the parent's PhotonView id; AfterAttack also starts CompleteAnim,
	/// passing IdleAfterFlee through.
	/// </summary>
	private void EnemyIdleAnim(bool AfterAttack, bool IdleAfterFlee)
	{
		EnemyAnim(true, "Idle", 1f);
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
		{
			base.transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, true, "Idle", 1f, base.transform.parent.GetComponent<PhotonView>().viewID);
		}
		if (AfterAttack)
		{
			StartCoroutine(CompleteAnim("Idle", IdleAfterFlee));
		}
	}

	/// <summary>
	/// Same local-plus-RPC pattern as EnemyIdleAnim, using enemyMoveSpeedTimescale as the animation
	/// speed.
	/// </summary>
	private void EnemyWalkAnim()
	{
		EnemyAnim(true, "Walking", enemyMoveSpeedTimescale);
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
		{
			base.transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, true, "Walking", enemyMoveSpeedTimescale, base.transform.parent.GetComponent<PhotonView>().viewID);
		}
	}

	/// <summary>
	/// Starts MonsterDying timed to the length of the skeleton's Dying animation; only the Forest
	/// case passes true and nViewID, and any other forest type starts nothing.
	/// </summary>
	private void SelectForestType(int nViewID)
	{
		switch (ForestGenerator.GetForestType(GameInformation.StageAvailable))
		{
		case "Forest":
			StartCoroutine(GeneratorParent.forestGenerator.MonsterDying(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Dying").duration, base.gameObject, true, nViewID));
			break;
		case "ChaosGate":
			StartCoroutine(GeneratorParent.forestGenerator.MonsterDying(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Dying").duration, base.gameObject));
			break;
		}
	}

	/// <summary>
	/// Called repeatedly, one MoveTowards step per call. It first picks attack or skill, then
	/// branches on which side of the destination the parent stands on and on whether the tag marks
	/// a ranged enemy. Ranged enemies roll a unique offset; others take the first free slot at
	/// distance, distance+0.2 or distance+0.4 from the destination, or flee when all three are
	/// taken.
	/// </summary>
	private void MoveEnemy(GameObject destination, float distance, float additionalDistance = 0f, string anim = "")
	{
		// Sorting order is reset to 0 on every call.
		enemy.gameObject.GetComponent<MeshRenderer>().sortingOrder = 0;
		// Integer Random.Range excludes the upper bound, so rand is 0 (attack) or 1 (skill).
		int rand = Random.Range(0, 2);
		// The checks below can only force rand to 0, so a forced attack cannot be undone by a
		// later check.
		if (NotSkillBoss.Contains(base.name) || ForestMonsterType == eMonsterType.Ignorance)
		{
			rand = 0;
		}
		if (OneSkillBoss.Contains(base.name) && !UseSkill_One)
		{
			rand = 0;
		}
		if (TwoSkillBoss.Contains(base.name) && !UseSkill_One && !UseSkill_Two)
		{
			rand = 0;
		}
		if (ThreeSkillBoss.Contains(base.name) && !UseSkill_One && !UseSkill_Two && !UseSkill_Three)
		{
			rand = 0;
		}
		if (ForestMonsterType == eMonsterType.Ignorance)
		{
			rand = 0;
		}
		if (base.name.Equals("popoco"))
		{
			rand = 0;
		}
		// Parent left of the destination: slots lie at destination.x minus the distance. The final
		// else block mirrors this for the right side with the distance added.
		if (base.transform.parent.position.x - destination.transform.position.x < 0f)
		{
			// Substring(5) requires a tag of at least five characters and compares the remainder
			// with MinRange/MaxRange.
			if (base.tag.Substring(5).Equals("MinRange") || base.tag.Substring(5).Equals("MaxRange"))
			{
				if (!isRandomDistanceDone)
				{
					// Rolls between distance-additionalDistance and distance+1, rounded to one
					// decimal. Example: distance 3, additionalDistance 1, roll 3.27 → 32.7 → 33 →
					// 3.3, so values repeat exactly and Contains can detect a clash.
					distanceToPlayer = (float)Mathf.RoundToInt(Random.Range(distance - additionalDistance, distance + 1f) * 10f) / 10f;
					// A unique roll is claimed in the shared list; a clash leaves
					// isRandomDistanceDone false, so the next call rolls again while the enemy
					// idles.
					if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
					{
						isRandomDistanceDone = true;
						GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(distanceToPlayer);
					}
					else if (enemy.AnimationName != "Idle")
					{
						EnemyIdleAnim(false, false);
					}
				}
				else if (distanceToPlayer != 0f)
				{
					FaceToDestination(base.transform.parent.position.x, destination.transform.position.x - distanceToPlayer);
					base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(destination.transform.position.x - distanceToPlayer, base.transform.parent.position.y, base.transform.parent.position.z), enemyMoveSpeed);
					// Parent is past its slot and moving back. Example: destination 10, offset 3,
					// slot 7, enemy at 8: gap 2 beats tempPosition 0 and is stored; the roll fires
					// on the first step where the gap does not exceed the stored value.
					if (base.transform.parent.position.x > destination.transform.position.x - distanceToPlayer)
					{
						if (destination.transform.position.x - base.transform.parent.position.x > tempPosition)
						{
							tempPosition = destination.transform.position.x - base.transform.parent.position.x;
						}
						else if (rand == 0)
						{
							enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
							StartCoroutine(EnemyAttackAnim(destination));
						}
						else if (rand == 1)
						{
							enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
							StartCoroutine(EnemySkillAnim(destination));
						}
					}
					else if (Mathf.Round(base.transform.parent.position.x * 100f) / 100f == Mathf.Round((destination.transform.position.x - distanceToPlayer) * 100f) / 100f)
					{
						if (rand == 0)
						{
							enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
							StartCoroutine(EnemyAttackAnim(destination));
						}
						else if (rand == 1)
						{
							enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
							StartCoroutine(EnemySkillAnim(destination));
						}
					}
				}
			}
			else if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance) && GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.2f) && GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.4f))
			{
				// Flee animation starts only if Walking is not already playing; 0 is passed from
				// the left side and 1 from the right.
				if (enemy.AnimationName != "Walking")
				{
					EnemyFleeAnim(0);
				}
				enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Flee;
			}
			else if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance))
			{
				base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(destination.transform.position.x - distance, base.transform.parent.position.y, base.transform.parent.position.z), enemyMoveSpeed);
				// Approaching from the left, so arrival is at or beyond the slot. Example:
				// destination 10, distance 1.5, slot 8.5; enemy at 8.497 rounds to 8.50 ≥ 8.50 and
				// claims 8.5.
				if (Mathf.Round(base.transform.parent.position.x * 100f) / 100f >= Mathf.Round((destination.transform.position.x - distance) * 100f) / 100f)
				{
					GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x - distance);
					distanceToPlayer = destination.transform.position.x - distance;
					if (rand == 0)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
						StartCoroutine(EnemyAttackAnim(destination));
					}
					else if (rand == 1)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
						StartCoroutine(EnemySkillAnim(destination));
					}
				}
				else
				{
					// Facing is updated only while the enemy has not yet arrived.
					FaceToDestination(base.transform.parent.position.x, destination.transform.position.x - distance);
				}
			}
			else if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.2f))
			{
				base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(destination.transform.position.x - distance - 0.2f, base.transform.parent.position.y, base.transform.parent.position.z), enemyMoveSpeed);
				if (Mathf.Round(base.transform.parent.position.x * 100f) / 100f >= Mathf.Round((destination.transform.position.x - distance - 0.2f) * 100f) / 100f)
				{
					GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x - distance - 0.2f);
					distanceToPlayer = destination.transform.position.x - distance - 0.2f;
					if (rand == 0)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
						StartCoroutine(EnemyAttackAnim(destination));
					}
					else if (rand == 1)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
						StartCoroutine(EnemySkillAnim(destination));
					}
				}
				else
				{
					FaceToDestination(base.transform.parent.position.x, destination.transform.position.x - distance - 0.2f);
				}
			}
			else if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.4f))
			{
				base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(destination.transform.position.x - distance - 0.4f, base.transform.parent.position.y, base.transform.parent.position.z), enemyMoveSpeed);
				if (Mathf.Round(base.transform.parent.position.x * 100f) / 100f >= Mathf.Round((destination.transform.position.x - distance - 0.4f) * 100f) / 100f)
				{
					GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x - distance - 0.4f);
					distanceToPlayer = destination.transform.position.x - distance - 0.4f;
					if (rand == 0)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
						StartCoroutine(EnemyAttackAnim(destination));
					}
					else if (rand == 1)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
						StartCoroutine(EnemySkillAnim(destination));
					}
				}
				else
				{
					FaceToDestination(base.transform.parent.position.x, destination.transform.position.x - distance - 0.4f);
				}
			}
		}
		else if (base.tag.Substring(5).Equals("MinRange") || base.tag.Substring(5).Equals("MaxRange"))
		{
			if (!isRandomDistanceDone)
			{
				distanceToPlayer = (float)Mathf.RoundToInt(Random.Range(distance - additionalDistance, distance + 1f) * 10f) / 10f;
				if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
				{
					isRandomDistanceDone = true;
					GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(distanceToPlayer);
				}
				else if (enemy.AnimationName != "Idle")
				{
					EnemyIdleAnim(false, false);
				}
			}
			else if (distanceToPlayer != 0f)
			{
				FaceToDestination(base.transform.parent.position.x, destination.transform.position.x + distanceToPlayer);
				base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(destination.transform.position.x + distanceToPlayer, base.transform.parent.position.y, base.transform.parent.position.z), enemyMoveSpeed);
				// Mirror of the left side: the slot is beyond the parent toward the destination,
				// and the widening-gap rule with tempPosition decides when to attack.
				if (destination.transform.position.x + distanceToPlayer > base.transform.parent.position.x)
				{
					if (base.transform.parent.position.x - destination.transform.position.x > tempPosition)
					{
						tempPosition = base.transform.parent.position.x - destination.transform.position.x;
					}
					else if (rand == 0)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
						StartCoroutine(EnemyAttackAnim(destination));
					}
					else if (rand == 1)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
						StartCoroutine(EnemySkillAnim(destination));
					}
				}
				else if (Mathf.Round(base.transform.parent.position.x * 100f) / 100f == Mathf.Round((destination.transform.position.x + distanceToPlayer) * 100f) / 100f)
				{
					if (rand == 0)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
						StartCoroutine(EnemyAttackAnim(destination));
					}
					else if (rand == 1)
					{
						enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
						StartCoroutine(EnemySkillAnim(destination));
					}
				}
			}
		}
		else if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance) && GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.2f) && GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.4f))
		{
			if (enemy.AnimationName != "Walking")
			{
				EnemyFleeAnim(1);
			}
			enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Flee;
		}
		else if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance))
		{
			base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(destination.transform.position.x + distance, base.transform.parent.position.y, base.transform.parent.position.z), enemyMoveSpeed);
			// Approaching from the right, so arrival is at or below the slot's x after rounding to
			// hundredths.
			if (Mathf.Round(base.transform.parent.position.x * 100f) / 100f <= Mathf.Round((destination.transform.position.x + distance) * 100f) / 100f)
			{
				GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x + distance);
				distanceToPlayer = destination.transform.position.x + distance;
				if (rand == 0)
				{
					enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
					StartCoroutine(EnemyAttackAnim(destination));
				}
				else if (rand == 1)
				{
					enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
					StartCoroutine(EnemySkillAnim(destination));
				}
			}
			else
			{
				FaceToDestination(base.transform.parent.position.x, destination.transform.position.x + distance);
			}
		}
		else if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.2f))
		{
			base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(destination.transform.position.x + distance + 0.2f, base.transform.parent.position.y, base.transform.parent.position.z), enemyMoveSpeed);
			if (Mathf.Round(base.transform.parent.position.x * 100f) / 100f <= Mathf.Round((destination.transform.position.x + distance + 0.2f) * 100f) / 100f)
			{
				GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x + distance + 0.2f);
				distanceToPlayer = destination.transform.position.x + distance + 0.2f;
				if (rand == 0)
				{
					enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
					StartCoroutine(EnemyAttackAnim(destination));
				}
				else if (rand == 1)
				{
					enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
					StartCoroutine(EnemySkillAnim(destination));
				}
			}
			else
			{
				FaceToDestination(base.transform.parent.position.x, destination.transform.position.x + distance + 0.2f);
			}
		}
		else if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.4f))
		{
			base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(destination.transform.position.x + distance + 0.4f, base.transform.parent.position.y, base.transform.parent.position.z), enemyMoveSpeed);
			if (Mathf.Round(base.transform.parent.position.x * 100f) / 100f <= Mathf.Round((destination.transform.position.x + distance + 0.4f) * 100f) / 100f)
			{
				GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x + distance + 0.4f);
				distanceToPlayer = destination.transform.position.x + distance + 0.4f;
				if (rand == 0)
				{
					enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
					StartCoroutine(EnemyAttackAnim(destination));
				}
				else if (rand == 1)
				{
					enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
					StartCoroutine(EnemySkillAnim(destination));
				}
			}
			else
			{
				FaceToDestination(base.transform.parent.position.x, destination.transform.position.x + distance + 0.4f);
			}
		}
	}

	/// <summary>
	/// Compares this transform's x, not the parent's, with the destination. With a positive parent
	/// x scale, FlipX is true when the enemy is left of the destination; a zero or negative scale
	/// inverts the result.
	/// </summary>
	private void FacePlayer(GameObject destination)
	{
		if (base.transform.parent.localScale.x > 0f)
		{
			if (base.transform.position.x - destination.transform.position.x < 0f)
			{
				enemy.skeleton.FlipX = true;
			}
			else
			{
				enemy.skeleton.FlipX = false;
			}
		}
		else if (base.transform.position.x - destination.transform.position.x < 0f)
		{
			enemy.skeleton.FlipX = false;
		}
		else
		{
			enemy.skeleton.FlipX = true;
		}
	}

	/// <summary>
	/// Same rule as FacePlayer but takes precomputed x values, so callers can face a slot offset
	/// from the destination rather than the destination itself.
	/// </summary>
	private void FaceToDestination(float monsterPos, float destinationPos)
	{
		if (base.transform.parent.localScale.x > 0f)
		{
			if (monsterPos < destinationPos)
			{
				enemy.skeleton.FlipX = true;
			}
			else
			{
				enemy.skeleton.FlipX = false;
			}
		}
		else if (monsterPos < destinationPos)
		{
			enemy.skeleton.FlipX = false;
		}
		else
		{
			enemy.skeleton.FlipX = true;
		}
	}
}
