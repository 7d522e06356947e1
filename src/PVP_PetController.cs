/*
 * Drives one pet in a PvP battle as a per-frame state machine over CharacterBehaviourEvent. After
 * a short entrance, the pet picks a random opposing pet from a shared pool on the scene's
 * PVP_Generator. It then walks to that pet (or stays put when ranged), plays an attack or skill
 * clip on its Spine skeleton, walks home and idles for a countdown before attacking again. Clip
 * durations drive the flow: coroutines wait for the current clip to end, then return the target to
 * the pool and set the next state. DyingAction keeps the generator's live-pet counts and ends the
 * match when a side reaches zero, while Update hands the result to the generator when the battle
 * timer ends first.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Spine.Unity;

public class PVP_PetController : MonoBehaviour {
	
	public SkeletonAnimation skillEffect;
	/// <summary>
	/// Home point that BackAction walks to. Arrival is tested by exact equality, which holds
	/// because Vector3.MoveTowards lands exactly on its target once it is within one step.
	/// </summary>
	public Vector3 OrigPosition;
	public GameObject tempSkillEffect;
	public GameObject hitEffects;
	/// <summary>
	/// Current target. While it is set, it has been taken out of the generator's pool, so no other
	/// pet drawing from that pool can pick it. It is put back (if still alive) and nulled when a
	/// strike clip completes or this pet dies.
	/// </summary>
	public GameObject characterEnemy;

	public GameObject damageText;
	public GameObject damageTextPosition;

    /// <summary>
    /// States read by Update each frame. Entrance and Clear have no handler there, so they hold the
    /// pet still until a coroutine or another state change moves it on. Attack only means "choose a
    /// target"; the actual strike starts from WalkingAction.
    /// </summary>
    public enum CharacterBehaviourEvent
    {
		Attack,
		Walk,
		Jump,
		Hit,
		Idle,
		Entrance,
		Back,
		Clear
    }

	private SkeletonAnimation character;
	/// <summary>
	/// Drawn per target. For team-battle pets it is an integer 0–4, and values below 2 let
	/// WalkingAction try a skill. For other pets it is set to 1, which selects the normal or ranged
	/// attack branch.
	/// </summary>
	private float randomChanceOfAttack;
	/// <summary>
	/// Combo step 0–4. Each new target with a roll of 2–4 advances it 1→2→3→4→1, and 0 also goes to
	/// 1. AttackAction plays a random combo clip for steps 1–3 and Combo 4 for step 4, and
	/// AttackBasicComboTimer sets it back to 1.
	/// </summary>
	private int normalAttackValue;
	/// <summary>
	/// Passed straight in as the MoveTowards step, so it is a distance per frame, not scaled by
	/// Time.deltaTime. Vertical-only corrections use twice this value.
	/// </summary>
	[SerializeField] private float movementSpeed; 
	/// <summary>
	/// Horizontal stand-off from the target when striking. Zero marks a ranged pet: it attacks from
	/// where it stands with RangeAttackAction and, after the clip, rests in place instead of
	/// walking back.
	/// </summary>
	[SerializeField] private float distance;
	/// <summary>
	/// Rest time after returning home or after a ranged strike. It is copied into tempTimeToAttack,
	/// which Update counts down to zero before switching to Attack.
	/// </summary>
	[SerializeField]private float timeToAttack;
	[SerializeField]private float tempTimeToAttack;

	public bool isUseSkill;
	/// <summary>
	/// True from the moment a strike or skill starts until CompleteAnimation finishes it; while it
	/// is set, WalkingAction ignores the target.
	/// </summary>
	public bool isAttacking;
	/// <summary>
	/// These two flags record where the pet was headed, so CompleteAnimation can resume that
	/// movement after a hit clip interrupts it.
	/// </summary>
	public bool isWalkingToTarget;
	public bool isWalkingToBase;

	/// <summary>
	/// Name of the last skill chosen by SkillAction. It builds the "[Skill] " clip names and
	/// doubles as the sound effect key.
	/// </summary>
	public string skillName;

	/// <summary>
	/// When set, shots after the first in SetAttack use the clip name with the shot number
	/// appended.
	/// </summary>
	[SerializeField]private bool attack1Different;
	[SerializeField]private bool attack2Different;
	[SerializeField]private bool skillDifferent;

	/// <summary>
	/// Loop bound for SetAttack: shots are spawned for counters from 1 up to below this value, so 3
	/// gives two shots.
	/// </summary>
	[SerializeField]private float totalNumberAttack1;
	[SerializeField]private float totalNumberAttack2;
	[SerializeField]private float totalNumberSkill;

	/// <summary>
	/// Per-shot waits in seconds for SetAttack, each measured from the previous shot. Entry i is
	/// waited before shot i+1, so the list needs at least one entry per shot.
	/// </summary>
	[SerializeField]private List<float> frameForAttack1;
	[SerializeField]private List<float> frameForAttack2;
	[SerializeField]private List<float> frameForSkill;

	/// <summary>
	/// Object name with digits, hyphens and whitespace removed in Start. Its prefix, minus the last
	/// seven characters, keys this pet's attack and dying sounds.
	/// </summary>
	private string OriginalName;

	/// <summary>
	/// Side of the pet. It picks the pool targets are drawn from (character2Enemy for side 1), the
	/// skill bar to refresh, the voice source and the facing restored at home.
	/// </summary>
	public bool isCharacterPlayer1;

	/// <summary>
	/// Guards the game-over hand-off in Update, so this pet starts it at most once.
	/// </summary>
	private bool isEndPanelPassed;

	/// <summary>
	/// Selects the clip set: "[Battle] …" and "[Attack] Basic Combo …" clips with a skill roll, or
	/// the plain Idle/Walking/Attack1/Attack2 set with per-pet sounds.
	/// </summary>
	public bool isTeamBattlePlayer;

	private GameObject pvpGenerator;

	public CharacterBehaviourEvent characterBehaviourEvent;

	void Awake () {

		// The pet's own Spine skeleton; every clip, facing flip and duration lookup goes through
		// it.
		character = GetComponent<SkeletonAnimation> ();

		// Entrance has no Update handler, so the pet stands still until EntranceAnimation switches
		// it to Attack after 1.3 seconds.
		characterBehaviourEvent = CharacterBehaviourEvent.Entrance;
		StartCoroutine (EntranceAnimation ());
	}

	void Start()
    {
		// Shared battle object holding both target pools, the live-pet counts and the end-panel
		// flag. It is found by name, so a scene with no object named PvpGenerator leaves this null
		// and later GetComponent calls on it throw.
		pvpGenerator = GameObject.Find("PvpGenerator");

		// Example: the name "Fox Pet-2" becomes "Fox Pet", then "FoxPet".
		OriginalName = Regex.Replace(name, @"[\d-]", string.Empty);
		OriginalName = Regex.Replace(OriginalName, @"\s", string.Empty);
	}

	IEnumerator EntranceAnimation()
    {
		yield return new WaitForSeconds (1.3f);

		characterBehaviourEvent = CharacterBehaviourEvent.Attack;

	}

	// Update is called once per frame
	void Update () {

		// Fetched every frame. A pet at zero HP or below does nothing further here: no state
		// change and no timers.
		if (GetComponentInChildren<PVP_PetInfo>().CharacterTempHp <= 0)
			return;

		// Once the battle timer reports game over, every pet only idles. Only a side-1 pet that
		// finds the end panel unshown reports the result, and it sets isEndPanelShowed first so no
		// other pet repeats the report.
		if (PVP_BattleTimer.Instance.IsGamerOver)
		{
			if (!pvpGenerator.GetComponent<PVP_Generator>().isEndPanelShowed && !isEndPanelPassed && isCharacterPlayer1)
            {
				isEndPanelPassed = true;

				// Ties count for side 1: with 3 pets left on each side, true is passed as the win
				// flag.
				if (pvpGenerator.GetComponent<PVP_Generator>().totalPetPlayer1 >= pvpGenerator.GetComponent<PVP_Generator>().totalPetPlayer2)
                {
					pvpGenerator.GetComponent<PVP_Generator>().isEndPanelShowed = true;
					// The generator's coroutine is started on this component, so it runs only
					// while this pet's object is alive and active.
					StartCoroutine(pvpGenerator.GetComponent<PVP_Generator>().UpdatePlayerReputationPoints(true, ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING, GameInformation .PlayerReputationPoints, GameInformation.PlayerClassRank, false));

				}
                else
                {
					pvpGenerator.GetComponent<PVP_Generator>().isEndPanelShowed = true;
					StartCoroutine(pvpGenerator.GetComponent<PVP_Generator>().UpdatePlayerReputationPoints(false, ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING, GameInformation.PlayerReputationPoints, GameInformation.PlayerClassRank, false));

				}
			}

			IdleAction();

			return;
		}

		if (characterBehaviourEvent == CharacterBehaviourEvent.Idle)
		{
			IdleAction ();
		}
        else
        {
			// Attack state only chooses a target; with one already held, it does nothing this
			// frame.
			if (characterBehaviourEvent == CharacterBehaviourEvent.Attack)
			{
				//if character is not yet set for attack
				if (characterEnemy == null)
				{
					// Target choice: a random pet is removed from the other side's pool and marked
					// with this pet as its Hitter. With an empty pool the pet idles in Attack
					// state and retries the choice next frame.
					if (isCharacterPlayer1)
					{
						if (pvpGenerator.GetComponent<PVP_Generator>().character2Enemy.Count > 0)
						{
							var randomIndex = UnityEngine.Random.Range(0, pvpGenerator.GetComponent<PVP_Generator>().character2Enemy.Count);
							characterEnemy = pvpGenerator.GetComponent<PVP_Generator>().character2Enemy[randomIndex];
							pvpGenerator.GetComponent<PVP_Generator>().character2Enemy.RemoveAt(randomIndex);

							characterEnemy.GetComponentInChildren<PVP_PetInfo>().Hitter = gameObject;

							if (isTeamBattlePlayer)
							{
								// With int bounds, Random.Range returns 0–4. Rolls of 2–4 (60%)
								// advance the combo step and send WalkingAction to the
								// normal-attack branch; rolls of 0–1 (40%) let it look for a
								// usable skill.
								randomChanceOfAttack = UnityEngine.Random.Range(0, 5);

								if (randomChanceOfAttack > 1)
								{
									if (normalAttackValue != 4)
										normalAttackValue++;
									else
										normalAttackValue = 1;
								}
							}
							else
							{
								// A full skill charge is reset to zero here. Either way the roll
								// becomes 1, the normal-attack value for non-team pets.
								if (GetComponentInChildren<PVP_PetInfo>().CharacterPetTempSkillTime == GetComponentInChildren<PVP_PetInfo>().CharacterPetSkillTime)
								{
									GetComponentInChildren<PVP_PetInfo>().CharacterPetTempSkillTime = 0;

									randomChanceOfAttack = 1;
								}
								else
								{
									randomChanceOfAttack = 1;
								}
							}
				
							// Ranged pets (distance 0) never set isWalkingToTarget, so a hit clip
							// will not send them back to Walk through that flag.
							if (distance != 0)
							{
								isWalkingToTarget = true;
							}

							// Walk runs WalkingAction every frame until it starts a strike and
							// switches to Clear.
							characterBehaviourEvent = CharacterBehaviourEvent.Walk;
						}
						else
						{
							IdleAction();
						}
					}
					else
					{
						// Mirror of the side-1 branch, using character1Enemy, the pool of side-1
						// pets.
						if (pvpGenerator.GetComponent<PVP_Generator>().character1Enemy.Count > 0)
						{
							var randomIndex = UnityEngine.Random.Range(0, pvpGenerator.GetComponent<PVP_Generator>().character1Enemy.Count);
							characterEnemy = pvpGenerator.GetComponent<PVP_Generator>().character1Enemy[randomIndex];
							pvpGenerator.GetComponent<PVP_Generator>().character1Enemy.RemoveAt(randomIndex);
							characterEnemy.GetComponentInChildren<PVP_PetInfo>().Hitter = gameObject;

							if (isTeamBattlePlayer)
							{
								randomChanceOfAttack = UnityEngine.Random.Range(0, 5);

								if (randomChanceOfAttack > 1)
								{
									if (normalAttackValue != 4)
										normalAttackValue++;
									else
										normalAttackValue = 1;
								}
							}
							else
							{
								if (GetComponentInChildren<PVP_PetInfo>().CharacterPetTempSkillTime == GetComponentInChildren<PVP_PetInfo>().CharacterPetSkillTime)
								{
									GetComponentInChildren<PVP_PetInfo>().CharacterPetTempSkillTime = 0;

									randomChanceOfAttack = 1;
								}
								else
								{
									randomChanceOfAttack = 1;
								}
							}

							if (distance != 0)
							{
								isWalkingToTarget = true;
							}

							characterBehaviourEvent = CharacterBehaviourEvent.Walk;
						}
						else
						{
							IdleAction();
						}
					}
				}
			}
			else
			{
				if (characterBehaviourEvent == CharacterBehaviourEvent.Walk)
				{
					WalkingAction();
				}
                else
                {
					if (characterBehaviourEvent == CharacterBehaviourEvent.Back)
					{
						BackAction();
					}
					else
					{
						if (characterBehaviourEvent == CharacterBehaviourEvent.Hit)
						{
							// A Hit state is answered once: the clip starts and the state becomes
							// Clear, so later frames don't restart it. CompleteAnimation picks the
							// next state when the clip ends.
							if (isTeamBattlePlayer)
							{
								HitAction(0);
								characterBehaviourEvent = CharacterBehaviourEvent.Clear;
							}
							else
							{
								// Int Random.Range(1, 3) yields 1 or 2, selecting clip "Hit1" or
								// "Hit2".
								var hit = UnityEngine.Random.Range(1, 3);
								HitAction(hit);
								characterBehaviourEvent = CharacterBehaviourEvent.Clear;
							}
						}
					}
				}
			}
		}

		// Rest countdown, run after the state dispatch. It is clamped at zero so the equality test
		// fires, and it only runs while positive, so Attack is set once per countdown. Example:
		// 2.0 with 0.5-second frames reaches 0 on the fourth frame.
		if (tempTimeToAttack > 0)
		{
			tempTimeToAttack -= Time.deltaTime;

			if (tempTimeToAttack < 0)
				tempTimeToAttack = 0;

			if (tempTimeToAttack == 0)
			{
				characterBehaviourEvent = CharacterBehaviourEvent.Attack;
			}
		}

		// Skill charge: it adds frame time up to CharacterPetSkillTime and refreshes the owning
		// side's skill bar each frame. Overshoot is clamped so the full-charge equality test in
		// target choice can match.
		if (GetComponentInChildren<PVP_PetInfo>().CharacterPetTempSkillTime < GetComponentInChildren<PVP_PetInfo>().CharacterPetSkillTime)
		{
			GetComponentInChildren<PVP_PetInfo>().CharacterPetTempSkillTime += Time.deltaTime;

			if (isCharacterPlayer1)
				GetComponentInChildren<PVP_PetInfo>().ChangeSkillBarPlayer1();
			else
				GetComponentInChildren<PVP_PetInfo>().ChangeSkillBarPlayer2();

			if (GetComponentInChildren<PVP_PetInfo>().CharacterPetTempSkillTime >= GetComponentInChildren<PVP_PetInfo>().CharacterPetSkillTime)
			{
				GetComponentInChildren<PVP_PetInfo>().CharacterPetTempSkillTime = GetComponentInChildren<PVP_PetInfo>().CharacterPetSkillTime;
			}
		}
	}

    /// <summary>
    /// Starts the idle clip only when track 0 is empty or holds a different clip, so calling this
    /// every frame does not restart it. timeScale returns to 1 because combo strikes run at 1.5.
    /// The team idle loops; the plain "Idle" clip plays once.
    /// </summary>
    public void IdleAction()
    {
        if (isTeamBattlePlayer)
        {
			if (character.state.GetCurrent(0) == null || character.AnimationName != "[Battle] Idle1")
			{
				character.timeScale = 1;
				character.state.SetAnimation(0, "[Battle] Idle1", true);
			}
        }
		else
        {
			if (character.state.GetCurrent(0) == null || character.AnimationName != "Idle")
			{
				character.timeScale = 1;
				character.state.SetAnimation(0, "Idle", false);
			}
		}
	}

	/// <summary>
	/// Called each frame in Walk state and needs characterEnemy set. It faces the target, then
	/// either starts a strike when in range or steps toward the stand-off point. Arrival in every
	/// branch means being within distance + 0.1 horizontally on the pet's side of the target and
	/// within 0.1 vertically.
	/// </summary>
	public void WalkingAction()
    {
		CharacterFaceToEnemy();

		if (isTeamBattlePlayer == true)
		{
			// Team pet with a skill roll of 0 or 1.
			if (randomChanceOfAttack < 2 && !isAttacking)
			{
				//face left
				if (transform.position.x > characterEnemy.transform.position.x)
				{
					// Pet is to the right of its target. Example: with target x 2 and distance
					// 1.5, arrival needs x ≤ 3.6 and y within 0.1 of the target's.
					if (transform.position.x <= (characterEnemy.transform.position.x + distance + .1f) && (transform.position.y >= characterEnemy.transform.position.y - 0.1f && transform.position.y <= characterEnemy.transform.position.y + 0.1f))
					{
						// A skill is usable when it has a non-empty name, its cooldown is exactly
						// zero and its mana cost is no more than current MP. The loop bound is the
						// cooldown array's length, so the name and cost arrays must be at least
						// that long.
						List<int> usableSkills = new List<int>();

						for (int i = 0; i < GetComponentInChildren<PVP_PetInfo>().CharacterSkillTempManaCooldown.Length; i++)
						{
							if (!string.IsNullOrEmpty(GetComponentInChildren<PVP_PetInfo>().CharacterSkillName[i]) &&
								GetComponentInChildren<PVP_PetInfo>().CharacterSkillTempManaCooldown[i] == 0 && GetComponentInChildren<PVP_PetInfo>().CharacterSkillManaCost[i] <= GetComponentInChildren<PVP_PetInfo>().CharacterTempMp)
							{
								usableSkills.Add(i);
							}
						}

						// The pet's z is set 0.01 below the target's before striking. With any
						// usable skill, one is picked at random. Otherwise a normal strike runs,
						// with the combo step raised to at least 1 so AttackAction has a clip to
						// play.
						if (usableSkills.Count > 0)
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, characterEnemy.transform.position.z - .01f);
							characterBehaviourEvent = CharacterBehaviourEvent.Clear;
							isWalkingToTarget = false;
							isAttacking = true;
							isUseSkill = true;

							var randomSkill = UnityEngine.Random.Range(0, usableSkills.Count);
							SkillAction(usableSkills[randomSkill]);
						}
						else
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, characterEnemy.transform.position.z - .01f);
							characterBehaviourEvent = CharacterBehaviourEvent.Clear;
							isWalkingToTarget = false;
							isAttacking = true;

							if (normalAttackValue == 0)
							{
								normalAttackValue = 1;
							}

							AttackAction();
						}

					}
					else
					{
						// Out of range. If x is already close enough, only y is corrected, at
						// twice the step. Otherwise the pet steps toward target + (distance, 0,
						// -0.01), the point distance to the target's right.
						WalkingAnimation();

						if (transform.position.x <= characterEnemy.transform.position.x + distance)
						{
							transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, characterEnemy.transform.position.y, transform.position.z), movementSpeed * 2);
						}
						else
						{
							transform.position = Vector3.MoveTowards(transform.position, characterEnemy.transform.position - new Vector3(-distance, 0, .01f), movementSpeed);
						}
					}
				}
				else
				{
					// face right
					if (transform.position.x >= characterEnemy.transform.position.x - distance - .1f && (transform.position.y >= characterEnemy.transform.position.y - 0.1f && transform.position.y <= characterEnemy.transform.position.y + 0.1f))
					{
						List<int> usableSkills = new List<int>();

						for (int i = 0; i < GetComponentInChildren<PVP_PetInfo>().CharacterSkillTempManaCooldown.Length; i++)
						{
							if (!string.IsNullOrEmpty(GetComponentInChildren<PVP_PetInfo>().CharacterSkillName[i]) &&
								GetComponentInChildren<PVP_PetInfo>().CharacterSkillTempManaCooldown[i] == 0 && GetComponentInChildren<PVP_PetInfo>().CharacterSkillManaCost[i] <= GetComponentInChildren<PVP_PetInfo>().CharacterTempMp)
							{
								usableSkills.Add(i);
							}
						}

						if (usableSkills.Count > 0)
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, characterEnemy.transform.position.z - .01f);
							characterBehaviourEvent = CharacterBehaviourEvent.Clear;
							isWalkingToTarget = false;
							isAttacking = true;
							isUseSkill = true;

							var randomSkill = UnityEngine.Random.Range(0, usableSkills.Count);
							SkillAction(usableSkills[randomSkill]);
						}
						else
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, characterEnemy.transform.position.z - .01f);
							characterBehaviourEvent = CharacterBehaviourEvent.Clear;
							isWalkingToTarget = false;
							isAttacking = true;

							if (normalAttackValue == 0)
							{
								normalAttackValue = 1;
							}

							AttackAction();
						}
					}
					else
					{
						WalkingAnimation();

						// Mirror for a pet left of its target: the stand-off point is target −
						// (distance, 0, 0.01).
						if (transform.position.x >= characterEnemy.transform.position.x - distance)
						{
							transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, characterEnemy.transform.position.y, transform.position.z), movementSpeed * 2);
						}
						else
						{
							transform.position = Vector3.MoveTowards(transform.position, characterEnemy.transform.position - new Vector3(distance, 0, .01f), movementSpeed);
						}
					}
				}
			}
			else
			{
				// Team pet with a normal-attack roll: the same approach without the skill check.
				// AttackAction uses the combo step advanced at target choice.
				if (!isAttacking)
				{
					//face left
					if (transform.position.x > characterEnemy.transform.position.x)
					{
						if (transform.position.x <= (characterEnemy.transform.position.x + distance + .1f) && (transform.position.y >= characterEnemy.transform.position.y - 0.1f && transform.position.y <= characterEnemy.transform.position.y + 0.1f))
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, characterEnemy.transform.position.z - .01f);
							characterBehaviourEvent = CharacterBehaviourEvent.Clear;
							isWalkingToTarget = false;
							isAttacking = true;

							AttackAction();
						}
						else
						{
							WalkingAnimation();

							if (transform.position.x <= characterEnemy.transform.position.x + distance)
							{
								transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, characterEnemy.transform.position.y, transform.position.z), movementSpeed * 2);
							}
							else
							{
								transform.position = Vector3.MoveTowards(transform.position, characterEnemy.transform.position - new Vector3(-distance, 0, .01f), movementSpeed);
							}
						}
					}
					else
					{
						// face right
						if (transform.position.x >= characterEnemy.transform.position.x - distance - .1f && (transform.position.y >= characterEnemy.transform.position.y - 0.1f && transform.position.y <= characterEnemy.transform.position.y + 0.1f))
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, characterEnemy.transform.position.z - .01f);
							characterBehaviourEvent = CharacterBehaviourEvent.Clear;
							isWalkingToTarget = false;
							isAttacking = true;

							AttackAction();
						}
						else
						{
							WalkingAnimation();

							if (transform.position.x >= characterEnemy.transform.position.x - distance)
							{
								transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, characterEnemy.transform.position.y, transform.position.z), movementSpeed * 2);
							}
							else
							{
								transform.position = Vector3.MoveTowards(transform.position, characterEnemy.transform.position - new Vector3(distance, 0, .01f), movementSpeed);
							}
						}
					}
				}
			}
		}
		else
		{
			//Skill
			if (randomChanceOfAttack <= .35f)
			{
				// Non-team pet with a roll at or below 0.35: when it is on the target's right and
				// within distance, the skill charge is reset to zero.
				if (transform.position.x > characterEnemy.transform.position.x)
				{
					if (transform.position.x <= characterEnemy.transform.position.x + distance)
					{
						GetComponentInChildren<PVP_PetInfo>().CharacterPetTempSkillTime = 0;
					}
				}
			}
			else
			{
				// Ranged pet: it strikes at once from its current spot, with no range check; only
				// CharacterFaceToEnemy turns it.
				if (distance == 0)
				{
					if (!isAttacking)
					{
						characterBehaviourEvent = CharacterBehaviourEvent.Clear;
						isAttacking = true;
						RangeAttackAction();
					}
				}
				else
				{
					//face left
					if (!isAttacking)
					{
						// Melee non-team pet: same approach and arrival test as the team branches.
						if (transform.position.x > characterEnemy.transform.position.x)
						{
							if (transform.position.x <= (characterEnemy.transform.position.x + distance + .1f) && (transform.position.y >= characterEnemy.transform.position.y - 0.1f && transform.position.y <= characterEnemy.transform.position.y + 0.1f))
							{
								transform.position = new Vector3(transform.position.x, transform.position.y, characterEnemy.transform.position.z - .01f);
								characterBehaviourEvent = CharacterBehaviourEvent.Clear;
								isAttacking = true;
								isWalkingToTarget = false;
								AttackAction();
							}
							else
							{
								WalkingAnimation();

								if (transform.position.x <= characterEnemy.transform.position.x + distance)
								{
									transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, characterEnemy.transform.position.y, transform.position.z), movementSpeed * 2);
								}
								else
								{
									transform.position = Vector3.MoveTowards(transform.position, characterEnemy.transform.position - new Vector3(-distance, 0, .01f), movementSpeed);
								}
							}
						}
						else
						{
							// face right
							if (transform.position.x >= characterEnemy.transform.position.x - distance - .1f && (transform.position.y >= characterEnemy.transform.position.y - 0.1f && transform.position.y <= characterEnemy.transform.position.y + 0.1f))
							{
								transform.position = new Vector3(transform.position.x, transform.position.y, characterEnemy.transform.position.z - .01f);
								characterBehaviourEvent = CharacterBehaviourEvent.Clear;
								isAttacking = true;
								isWalkingToTarget = false;
								AttackAction();
							}
							else
							{
								WalkingAnimation();

								if (transform.position.x >= characterEnemy.transform.position.x - distance)
								{
									transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, characterEnemy.transform.position.y, transform.position.z), movementSpeed * 2);
								}
								else
								{
									transform.position = Vector3.MoveTowards(transform.position, characterEnemy.transform.position - new Vector3(distance, 0, .01f), movementSpeed);
								}
							}
						}
					}
				}
			}
		}
    }

    /// <summary>
    /// Walks home each frame in Back state. On arrival it idles and restores its side's default
    /// facing (side 1 flipped, side 2 not). It then starts the rest countdown that Update turns
    /// into Attack.
    /// </summary>
    void BackAction()
    {
		CharacterFaceToOrigPosition();

		if (transform.position == OrigPosition)
        {
			IdleAction();

			//flipx it back to player 1
			if (isCharacterPlayer1)
			{
				character.skeleton.FlipX = true;
			}
			else
			{
				character.skeleton.FlipX = false;
			}

			isWalkingToBase = false;
			tempTimeToAttack = timeToAttack;
			characterBehaviourEvent = CharacterBehaviourEvent.Idle;
		}
		else
        {
			WalkingAnimation();
			transform.position = Vector3.MoveTowards(transform.position, OrigPosition, movementSpeed);

		}
	}

    /// <summary>
    /// Same start-once guard as IdleAction; neither walking clip is set to loop.
    /// </summary>
    void WalkingAnimation()
    {
        if (isTeamBattlePlayer)
        {
			if (character.state.GetCurrent(0) == null || character.AnimationName != "[Battle] Running")
			{
				character.timeScale = 1;
				character.state.SetAnimation(0, "[Battle] Running", false);
			}
		}
        else
        {
			if (character.state.GetCurrent(0) == null || character.AnimationName != "Walking")
			{
				character.timeScale = 1;
				character.state.SetAnimation(0, "Walking", false);
			}
		}
	}

	/// <summary>
	/// hit 0 plays the team-battle hit clip; 1 or 2 play "Hit1" or "Hit2". The clip replaces
	/// whatever is on track 0, but any CompleteAnimation already waiting on an earlier clip keeps
	/// running on its own timer.
	/// </summary>
	public void HitAction(int hit = 0)
    {
        if (hit == 0)
        {
			character.timeScale = 1;
			character.state.SetAnimation(0, "[Battle] Hit 1 BACKUP", false);
			StartCoroutine(CompleteAnimation("[Battle] Hit 1 BACKUP"));
		}
        else
        {
			character.timeScale = 1;
			character.state.SetAnimation(0, "Hit" + hit, false);
			StartCoroutine(CompleteAnimation("Hit" + hit));
		}
    }

    /// <summary>
    /// Starts the melee strike clip; CompleteAnimation later releases the target and sends the pet
    /// home. Team pets play at timeScale 1.5 with a matching divisor of 1.5, so a 3-second clip is
    /// treated as done after 2 seconds. If the chosen clip is already current, nothing starts.
    /// </summary>
    void AttackAction()
    {

        if (isTeamBattlePlayer)
        {
			if (normalAttackValue == 1 || normalAttackValue == 2 || normalAttackValue == 3)
			{
				// Steps 1–3 don't decide the clip: one of combos 1–3 is picked at random (Range(0,
				// 3) gives 0–2). Only these steps play a voice line.
				var attackIndex = UnityEngine.Random.Range(0, 3);

				if (attackIndex == 0)
				{
					if (character.state.GetCurrent(0) == null || character.AnimationName != "[Attack] Basic Combo 1")
					{
						character.timeScale = 1.5f;
						character.state.SetAnimation(0, "[Attack] Basic Combo 1", false);

						StartCoroutine(AttackBasicComboTimer("[Attack] Basic Combo 1"));
						StartCoroutine(CompleteAnimation("[Attack] Basic Combo 1", 1.5f));
					}
				}
				else
				{
					if (attackIndex == 1)
					{
						if (character.state.GetCurrent(0) == null || character.AnimationName != "[Attack] Basic Combo 2")
						{
							character.timeScale = 1.5f;
							character.state.SetAnimation(0, "[Attack] Basic Combo 2", false);

							StartCoroutine(AttackBasicComboTimer("[Attack] Basic Combo 2"));
							StartCoroutine(CompleteAnimation("[Attack] Basic Combo 2", 1.5f));
						}
					}
					else
					{
						if (attackIndex == 2)
						{
							if (character.state.GetCurrent(0) == null || character.AnimationName != "[Attack] Basic Combo 3")
							{
								character.timeScale = 1.5f;
								character.state.SetAnimation(0, "[Attack] Basic Combo 3", false);

								StartCoroutine(AttackBasicComboTimer("[Attack] Basic Combo 3"));
								StartCoroutine(CompleteAnimation("[Attack] Basic Combo 3", 1.5f));
							}
						}
					}
				}

				if (isCharacterPlayer1)
				{

					// Voice follows the pet's owner: side 1 uses the local player's
					// CharacterPlayer value, side 2 the opponent's gender, and 0 selects the male
					// set.
					if (GameInformation.CharacterPlayer == 0)
                    {
						NormalAttackSfx(true);
					}
                    else
                    {
						NormalAttackSfx(false);
					}
				}
				else
                {
					if (PVPDataHandler.Instance.OpponentPlayerGender == 0)
					{
						NormalAttackSfx(true);
					}
					else
					{
						NormalAttackSfx(false);
					}
				}
			}
			else
            {
				if (normalAttackValue == 4)
				{
					if (character.state.GetCurrent(0) == null || character.AnimationName != "[Attack] Basic Combo 4")
					{
						character.timeScale = 1.5f;
						character.state.SetAnimation(0, "[Attack] Basic Combo 4", false);

						StartCoroutine(AttackBasicComboTimer("[Attack] Basic Combo 4"));
						StartCoroutine(CompleteAnimation("[Attack] Basic Combo 4", 1.5f));
					}
				}
			}
        }
        else
		{
			// Non-team pets play Attack1 or Attack2 at even odds, each with a per-pet sound named
			// by the OriginalName prefix plus the clip name.
			var rand = UnityEngine.Random.Range(0, 2);

			if (rand == 0)
			{
				if (character.state.GetCurrent(0) == null || character.AnimationName != "Attack1")
				{
					character.timeScale = 1;
					character.state.SetAnimation(0, "Attack1", false);
					StartCoroutine(CompleteAnimation("Attack1"));

					SoundManager.Instance.PlaySFX(OriginalName.Substring(0, OriginalName.Length - 7) + "Attack1", false, 0, 1, -1);

				}
			}
			else
			{
				if (rand == 1)
				{
					if (character.state.GetCurrent(0) == null || character.AnimationName != "Attack2")
					{
						character.timeScale = 1;
						character.state.SetAnimation(0, "Attack2", false);
						StartCoroutine(CompleteAnimation("Attack2"));

						SoundManager.Instance.PlaySFX(OriginalName.Substring(0, OriginalName.Length - 7) + "Attack2", false, 0, 1, -1);
					}
				}
			}
		}
	}

    /// <summary>
    /// Waits the clip's duration divided by 1.5, plus 0.7 seconds, then sets the combo step back to
    /// 1. For example, a 1.5-second clip resets it after 1.7 seconds.
    /// </summary>
    IEnumerator AttackBasicComboTimer(string DoneAnim= "")
    {
		yield return new WaitForSeconds(character.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / 1.5f + .7f);

		normalAttackValue = 1;
	}

    /// <summary>
    /// Ranged strike for non-team pets. It plays Attack1 or Attack2 and starts SetAttack with the
    /// matching shot count and delays, so projectiles spawn during the clip.
    /// </summary>
    void RangeAttackAction()
	{

		if (isTeamBattlePlayer)
		{

		}
		else
		{
			var rand = UnityEngine.Random.Range(0, 2);
			if (rand == 0)
			{
				if (character.state.GetCurrent(0) == null || character.AnimationName != "Attack1")
				{
					character.timeScale = 1;
					character.state.SetAnimation(0, "Attack1", false);
					StartCoroutine(SetAttack("Attack1", totalNumberAttack1, frameForAttack1));
					StartCoroutine(CompleteAnimation("Attack1"));
				}

			}
			else
			{
				if (rand == 1)
				{
					if (character.state.GetCurrent(0) == null || character.AnimationName != "Attack2")
					{
						character.timeScale = 1;
						character.state.SetAnimation(0, "Attack2", false);
						StartCoroutine(SetAttack("Attack2", totalNumberAttack2, frameForAttack2));
						StartCoroutine(CompleteAnimation("Attack2"));
					}

				}
			}
		}

	}

    /// <summary>
    /// Spends the skill's mana, restarts its cooldown from the original value and plays the skill
    /// on both the pet and a cloned effect. The clone sits under the pet at local z -0.05 and is
    /// mirrored by a 180° Y rotation when the pet's skeleton is flipped. Its SkillEffectsTimer is
    /// swapped for a PVP_SkillEffectsTimer pointing back at this pet.
    /// </summary>
    void SkillAction(int index)
    {
			GetComponentInChildren<PVP_PetInfo>().CharacterTempMp -= GetComponentInChildren<PVP_PetInfo>().CharacterSkillManaCost[index];
			GetComponentInChildren<PVP_PetInfo>().CharacterSkillTempManaCooldown[index] = GetComponentInChildren<PVP_PetInfo>().CharacterSkillOriginalManaCooldown[index];
			skillName = GetComponentInChildren<PVP_PetInfo>().CharacterSkillName[index];

			GameObject skillEffectClone = (GameObject)Instantiate(skillEffect.gameObject, transform.position, Quaternion.identity);
			tempSkillEffect = skillEffectClone;
			Destroy(skillEffectClone.GetComponent<SkillEffectsTimer>());
			skillEffectClone.AddComponent<PVP_SkillEffectsTimer>();
			skillEffectClone.GetComponent<PVP_SkillEffectsTimer>().player = gameObject;

			skillEffectClone.transform.parent = transform;
			skillEffectClone.transform.localScale = Vector3.one;
			skillEffectClone.transform.localPosition = new Vector3(skillEffectClone.transform.localPosition.x, skillEffectClone.transform.localPosition.y, -.05f);

			if (character.GetComponent<SkeletonAnimation>().skeleton.FlipX == true)
			{
				skillEffectClone.transform.localRotation = Quaternion.Euler(0, 180, 0);
			}

			// Effect and pet clips share the "[Skill] " + name convention, so both skeletons must
			// define that clip.
			skillEffectClone.GetComponent<SkeletonAnimation>().AnimationName = "[Skill] " + skillName;
			skillEffectClone.GetComponent<MeshRenderer>().enabled = true;
			character.timeScale = 1;
			character.state.SetAnimation(0, "[Skill] " + GetComponentInChildren<PVP_PetInfo>().CharacterSkillName[index], false);
			StartCoroutine(CompleteAnimation("[Skill] " + GetComponentInChildren<PVP_PetInfo>().CharacterSkillName[index]));

			if (isCharacterPlayer1)
            {
                if (GameInformation.CharacterPlayer == 0)
                {
					skillSfx(true);
				}
                else
                {
					skillSfx(false);
				}

			}
			else
            {
                if (PVPDataHandler.Instance.OpponentPlayerGender == 0)
                {
					skillSfx(true);
				}
                else
                {
					skillSfx(false);
				}
			}

			// After the voice line, the skill name itself is played as a sound key.
			SoundManager.Instance.PlaySFX(skillName, false, 0, 1, -1);



	}

    /// <summary>
    /// Plays the dying clip once; the name check makes repeat calls do nothing. player1Win decides
    /// which side's live count drops (true decrements side 2). When a count reaches zero with no
    /// end panel flagged yet, the panel is requested, the timer is set to game over and the method
    /// returns before the pool cleanup. While the count stays above zero, the object is destroyed
    /// after its dying clip.
    /// </summary>
    public void DyingAction(bool player1Win)
    {
		if (character.state.GetCurrent(0) == null || (character.AnimationName != "Dying" &&
			character.AnimationName != "[Battle] Dying"))
		{
			character.timeScale = 1;

            if (isTeamBattlePlayer)
            {
				character.state.SetAnimation(0, "[Battle] Dying", false);
			}
            else
            {
				character.state.SetAnimation(0, "Dying", false);

				SoundManager.Instance.PlaySFX(OriginalName.Substring(0, OriginalName.Length - 7) + "Dying", false, 0, 1, -1);
			}

			if (player1Win)
			{
				pvpGenerator.GetComponent<PVP_Generator>().totalPetPlayer2--;

				if (pvpGenerator.GetComponent<PVP_Generator>().totalPetPlayer2 == 0)
				{
					if (!pvpGenerator.GetComponent<PVP_Generator>().isEndPanelShowed)
					{
						pvpGenerator.GetComponent<PVP_Generator>().isEndPanelShowed = true;
					
						// The screen check keeps a second end panel from opening over an active
						// one.
						if (UIScreenManager.Instance.GetActiveScreen("PVPEndPanel") == null)
						{
                            if (isTeamBattlePlayer)
							{
								StartCoroutine(ShowEndPanel("[Battle] Dying", player1Win));
							}
							else
							{
								StartCoroutine(ShowEndPanel("Dying", player1Win));
							}
						}

						// Setting game over sends every pet's Update into its idle branch from the
						// next frame.
						PVP_BattleTimer.Instance.IsGamerOver = true;

						return;
					}
				}
				else
				{
					if (pvpGenerator.GetComponent<PVP_Generator>().totalPetPlayer2 != 0)
					{
                        if (isTeamBattlePlayer)
                        {
							StartCoroutine(DestroyGameObject("[Battle] Dying"));
						}
                        else
                        {
							StartCoroutine(DestroyGameObject("Dying"));
						}
					}
				}
			}
			else
			{
				pvpGenerator.GetComponent<PVP_Generator>().totalPetPlayer1--;

				if (pvpGenerator.GetComponent<PVP_Generator>().totalPetPlayer1 == 0)
				{
					if (!pvpGenerator.GetComponent<PVP_Generator>().isEndPanelShowed)
					{
						pvpGenerator.GetComponent<PVP_Generator>().isEndPanelShowed = true;
						
						if (UIScreenManager.Instance.GetActiveScreen("PVPEndPanel") == null)
						{
							if (isTeamBattlePlayer)
							{
								StartCoroutine(ShowEndPanel("[Battle] Dying", player1Win));
							}
							else
							{
								StartCoroutine(ShowEndPanel("Dying", player1Win));
							}
						}

						PVP_BattleTimer.Instance.IsGamerOver = true;

						return;
					}
				}
				else
				{
					if (pvpGenerator.GetComponent<PVP_Generator>().totalPetPlayer1 != 0)
					{
                        if (isTeamBattlePlayer)
						{
							StartCoroutine(DestroyGameObject("[Battle] Dying"));
						}
                        else
                        {
							StartCoroutine(DestroyGameObject("Dying"));
						}
					}
				}
			}

			// character holds this same component, so this tests this pet's own side. A living
			// target goes back to the opposing pool, and the pet removes itself from its own
			// side's pool so no opponent picks it.
			if (character.GetComponent<PVP_PetController>().isCharacterPlayer1 == true)
			{
				if (characterEnemy != null && characterEnemy.GetComponentInChildren<PVP_PetInfo>().CharacterTempHp > 0)
				{
					pvpGenerator.GetComponent<PVP_Generator>().character2Enemy.Add(characterEnemy);
				}

				if (pvpGenerator.GetComponent<PVP_Generator>().character1Enemy.Contains(gameObject))
				{
					pvpGenerator.GetComponent<PVP_Generator>().character1Enemy.Remove(gameObject);
				}
			}
			else
			{
				if (characterEnemy != null && characterEnemy.GetComponentInChildren<PVP_PetInfo>().CharacterTempHp > 0)
				{
					pvpGenerator.GetComponent<PVP_Generator>().character1Enemy.Add(characterEnemy);
				}

				if (pvpGenerator.GetComponent<PVP_Generator>().character2Enemy.Contains(gameObject))
				{
					pvpGenerator.GetComponent<PVP_Generator>().character2Enemy.Remove(gameObject);
				}
			}

			characterEnemy = null;

		}
	}

	/// <summary>
	/// Destroys the pet once its dying clip has played in full.
	/// </summary>
	IEnumerator DestroyGameObject(string DoneAnim)
    {
		yield return new WaitForSeconds(character.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration);

		Destroy(gameObject);
	}

    /// <summary>
    /// Waits until 0.5 seconds before the dying clip ends, starts the generator's reputation update
    /// with the match result, then destroys this pet.
    /// </summary>
    IEnumerator ShowEndPanel(string DoneAnim, bool player1win)
    {
		yield return new WaitForSeconds(character.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration - .5f);

		StartCoroutine(pvpGenerator.GetComponent<PVP_Generator>().UpdatePlayerReputationPoints(player1win, ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING, GameInformation.PlayerReputationPoints, GameInformation.PlayerClassRank, false));

		Destroy(gameObject);
	}

    /// <summary>
    /// Spawns projectiles for a ranged clip: counters run from 1 to below totNumAttack, each after
    /// its own wait from frameAtk. The prefab name is built from the object name with digits and
    /// hyphens removed (whitespace kept, unlike OriginalName), minus seven characters, plus
    /// "BulletLobby", and the prefab is loaded from an asset bundle.
    /// </summary>
    IEnumerator SetAttack(string attackAnim, float totNumAttack, List<float> frameAtk)
    {
        for (int counter1 = 1; counter1 < totNumAttack; counter1++)
        {
            yield return new WaitForSeconds(frameAtk[counter1 - 1]);

            string outputName1 = Regex.Replace(name, @"[\d-]", string.Empty);

            outputName1 = outputName1.Substring(0, outputName1.Length - 7);

            GameObject bullet = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, outputName1 + "BulletLobby"), gameObject.transform.position, Quaternion.identity);

            bullet.transform.parent = transform;
            bullet.transform.localPosition = new Vector3(bullet.transform.localPosition.x, bullet.transform.localPosition.y, -.1f);
            bullet.transform.localScale = Vector3.one;

            // The first shot, or every shot when the matching Different flag is off, uses the clip
            // name as is. Later shots append the counter, so "Attack1" becomes "Attack12" for shot
            // 2.
            if (attackAnim.Contains("Attack1"))
            {
                if (counter1 == 1 || attack1Different == false)
                {
                    bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                }
                else
                {
                    bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter1;
                }
            }
            else
            {
                if (attackAnim.Contains("Attack2"))
                {
                    if (counter1 == 1 || attack2Different == false)
                    {
                        bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    }
                    else
                    {
                        bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter1;
                    }
                }
                else
                {
                    if (attackAnim.Contains("Skill"))
                    {
                        if (counter1 == 1 || skillDifferent == false)
                        {
                            bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                        }
                        else
                        {
                            bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter1;
                        }
                    }
                }
            }

            // The projectile gets the current target and clip name and faces the same way as the
            // pet; canMove is set only after all of that is assigned.
            bullet.GetComponentInChildren<PVP_EnemyBullet>().characterEnemy = characterEnemy;
            bullet.GetComponentInChildren<PVP_EnemyBullet>().attackName = attackAnim;

            if (character.skeleton.FlipX == true)
            {
                bullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
            }
            else
                bullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;


            bullet.GetComponentInChildren<PVP_EnemyBullet>().canMove = true;
        }
    }

    /// <summary>
    /// Runs after a clip's duration, divided by divisor for sped-up clips, and picks the next
    /// state. Names containing "Attack" or "Skill" (such as "[Attack] Basic Combo 2" or "[Skill]
    /// X") finish a strike only while a target is held, and hit clips resume the interrupted
    /// movement. Any other name, or a strike clip with no target held, changes nothing.
    /// </summary>
    public IEnumerator CompleteAnimation(string DoneAnim, float divisor = 1)
    {
        yield return new WaitForSeconds(character.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor);

        if ((DoneAnim.Contains("Attack") || DoneAnim.Contains("Skill")) && characterEnemy != null)
        {
			if (isCharacterPlayer1 == true)
			{
				// characterEnemy is still set here; a pet that died during the clip has already
				// released it.
				if (characterEnemy.GetComponentInChildren<PVP_PetInfo>().CharacterTempHp > 0)
				{
					pvpGenerator.GetComponent<PVP_Generator>().character2Enemy.Add(characterEnemy);
				}
					

				// Only melee strikes clear the target's Hitter; a ranged attacker stays recorded
				// on it.
				if (distance != 0)
					characterEnemy.GetComponentInChildren<PVP_PetInfo>().Hitter = null;
			}
			else
			{
				if (characterEnemy.GetComponentInChildren<PVP_PetInfo>().CharacterTempHp > 0)
				{
					pvpGenerator.GetComponent<PVP_Generator>().character1Enemy.Add(characterEnemy);
				}

				if (distance != 0)
					characterEnemy.GetComponentInChildren<PVP_PetInfo>().Hitter = null;
			}

			// isAttacking is cleared only here, so WalkingAction stays blocked until the strike
			// clip completes.
			isAttacking = false;
			characterEnemy = null;

            // Ranged pets rest in place for timeToAttack; melee pets walk home and start the rest
            // in BackAction.
            if (distance == 0)
            {
				tempTimeToAttack = timeToAttack;
				characterBehaviourEvent = CharacterBehaviourEvent.Idle;
			}
			else
			{
				isWalkingToBase = true;
				characterBehaviourEvent = CharacterBehaviourEvent.Back;
			}

		}
		else
        {
            // After a hit the pet resumes walking to its target or home. Otherwise it attacks
            // again if the rest countdown is done (Attack to choose a target, or Walk if one is
            // still held), and keeps idling if it is not.
            if (DoneAnim.Contains("Hit"))
            {
                if (isWalkingToTarget)
                {
					characterBehaviourEvent = CharacterBehaviourEvent.Walk;
				}
                else
                {
                    if (isWalkingToBase)
                    {
						characterBehaviourEvent = CharacterBehaviourEvent.Back;
					}
                    else
                    {
                        if (tempTimeToAttack <= 0)
                        {
                            if (characterEnemy == null)
                            {
								characterBehaviourEvent = CharacterBehaviourEvent.Attack;

							}
                            else
                            {
								characterBehaviourEvent = CharacterBehaviourEvent.Walk;
							}
						}
						else
						{
							characterBehaviourEvent = CharacterBehaviourEvent.Idle;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets FlipX false when the target is to the left and true when it is to the right; equal x
	/// keeps the current facing. Needs characterEnemy set.
	/// </summary>
	private void CharacterFaceToEnemy()
    {
        if (transform.position.x > characterEnemy.transform.position.x)
        {
			character.skeleton.FlipX = false;
		}
        else
        {
            if (transform.position.x < characterEnemy.transform.position.x)
            {
				character.skeleton.FlipX = true;
			}
		}
	}

	/// <summary>
	/// Same facing rule, applied toward OrigPosition while walking home.
	/// </summary>
	private void CharacterFaceToOrigPosition()
	{
		if (transform.position.x > OrigPosition.x)
		{
			character.skeleton.FlipX = false;
		}
		else
		{
			if (transform.position.x < OrigPosition.x)
			{
				character.skeleton.FlipX = true;
			}
		}
	}

	/// <summary>
	/// Picks one of four attack voice clips at equal odds for the given voice.
	/// </summary>
	private void NormalAttackSfx(bool maleVoice)
    {
        if (maleVoice)
        {
			int soundSelect = UnityEngine.Random.Range(0, 4);

			if (soundSelect == 0)
			{
				SoundManager.Instance.PlaySFX("MaleS_Attack01", false, 0, 1, -1);
			}
			else
			{
				if (soundSelect == 1)
				{
					SoundManager.Instance.PlaySFX("MaleS_Attack02", false, 0, 1, -1);
				}
				else
				{
					if (soundSelect == 2)
					{
						SoundManager.Instance.PlaySFX("MaleS_Attack03", false, 0, 1, -1);
					}
					else
					{
						SoundManager.Instance.PlaySFX("MaleS_Attack04", false, 0, 1, -1);
					}
				}
			}
		}
        else
        {
			int soundSelect = UnityEngine.Random.Range(0, 4);

			if (soundSelect == 0)
			{
				SoundManager.Instance.PlaySFX("FemaleS_Attack01", false, 0, 1, -1);
			}
			else
			{
				if (soundSelect == 1)
				{
					SoundManager.Instance.PlaySFX("FemaleS_Attack02", false, 0, 1, -1);
				}
				else
				{
					if (soundSelect == 2)
					{
						SoundManager.Instance.PlaySFX("FemaleS_Attack03", false, 0, 1, -1);
					}
					else
					{
						SoundManager.Instance.PlaySFX("FemaleS_Attack04", false, 0, 1, -1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks one of six skill voice clips at equal odds; the roll is drawn before the voice branch.
	/// </summary>
	private void skillSfx(bool maleVoice)
	{
		int soundSelect = UnityEngine.Random.Range(0, 6);

		if (maleVoice)
		{
			if (soundSelect == 0)
			{
				SoundManager.Instance.PlaySFX("MaleS_Battle01", false, 0, 1, -1);
			}
			else
			{
				if (soundSelect == 1)
				{
					SoundManager.Instance.PlaySFX("MaleS_Battle02", false, 0, 1, -1);
				}
				else
				{
					if (soundSelect == 2)
					{
						SoundManager.Instance.PlaySFX("MaleS_Battle03", false, 0, 1, -1);
					}
					else
					{
						if (soundSelect == 3)
						{
							SoundManager.Instance.PlaySFX("MaleS_Battle04", false, 0, 1, -1);
						}
						else
						{
							if (soundSelect == 4)
							{
								SoundManager.Instance.PlaySFX("MaleS_Battle05", false, 0, 1, -1);
							}
							else
							{
								SoundManager.Instance.PlaySFX("MaleS_Battle06", false, 0, 1, -1);
							}
						}
					}
				}
			}
		}
		else
		{
			if (soundSelect == 0)
			{
				SoundManager.Instance.PlaySFX("FemaleS_Battle01", false, 0, 1, -1);
			}
			else
			{
				if (soundSelect == 1)
				{
					SoundManager.Instance.PlaySFX("FemaleS_Battle02", false, 0, 1, -1);
				}
				else
				{
					if (soundSelect == 2)
					{
						SoundManager.Instance.PlaySFX("FemaleS_Battle03", false, 0, 1, -1);
					}
					else
					{
						if (soundSelect == 3)
						{
							SoundManager.Instance.PlaySFX("FemaleS_Battle04", false, 0, 1, -1);
						}
						else
						{
							if (soundSelect == 4)
							{
								SoundManager.Instance.PlaySFX("FemaleS_Battle05", false, 0, 1, -1);
							}
							else
							{
								SoundManager.Instance.PlaySFX("FemaleS_Battle06", false, 0, 1, -1);
							}
						}
					}
				}
			}
		}
	}
}
