/*
 * Drives one companion pet beside the player: it wanders near the player, picks an enemy, closes
 * the vertical gap, plays attack or skill animations that spawn pooled projectiles, and applies
 * timed buffs and debuffs. Unity callbacks carry control: Awake and Start set up per-slot buff
 * arrays and scale the configured ranges, FixedUpdate runs the behaviour state machine through
 * FixedGuildUpdate, and Update counts down buff durations and the summon timer. An attack moves
 * the state from Clear to Attack and starts SetAttack coroutines that call InstantiateBullet on
 * each hit frame. CompleteAnim then waits out the animation and returns the pet to Clear.
 * Scene-wide state lives in TestGeneratorParent (equipped pets, the petUseSkill lock),
 * GameInformation (player stats and buff totals) and the player controller. When Photon is
 * connected, Update and FixedUpdate work only on the owning instance, which mirrors animations,
 * sounds, bullets and enemy stat changes to other clients by RPC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on the companion root next to Pet_Info, a SkeletonAnimation, a CapsuleCollider, a
/// MeshRenderer and, when online, a PhotonView; the GetComponent calls throughout assume all of
/// these are present.
/// </summary>
public class Pet_ControlEvent_Guild : MonoBehaviour
{
	/// <summary>
	/// Behaviour state: FixedGuildUpdate acts only while it is Clear, Update returns early on
	/// Dying, and CompleteAnim turns Attack and Hit back into Clear once their animation has played
	/// out.
	/// </summary>
	private Pet_ControlEvent_Guild.PetBehaviourEvent petBehaviourEvent;

	/// <summary>
	/// Base of the pet's sound names, such as "&lt;name&gt;Skill" and "&lt;name&gt;_Die", and the
	/// key for the per-pet special cases Slugoom, FireSerpent, Treant and Malus.
	/// </summary>
	[HideInInspector]
	public string OriginalName;

	[HideInInspector]
	public string InitialName;

	/// <summary>
	/// The value "SupportBuff" keeps FixedGuildUpdate from engaging targets and keeps PetAttack
	/// from falling back to AttackNormal.
	/// </summary>
	[HideInInspector]
	public string petTypeName;

	/// <summary>
	/// This companion's slot among the equipped ones. It indexes the four-slot buff arrays here, on
	/// other companions and on the player controller, so it must stay within 0 to 3.
	/// </summary>
	[HideInInspector]
	public int petEquippedIndex;

	/// <summary>
	/// Indices 1 and 2 put the pet's wander point on the opposite side of the player from the other
	/// indices.
	/// </summary>
	[HideInInspector]
	public int petPositionIndex;

	/// <summary>
	/// Configured in raw units and multiplied by ten in Start; tempPetDistanceToPlayer keeps the
	/// same scaled value.
	/// </summary>
	[HideInInspector]
	public float petDistanceToPlayer;

	[HideInInspector]
	public float tempPetDistanceToPlayer;

	/// <summary>
	/// Leash and wander range. Start multiplies it by 12, and FixedGuildUpdate runs the pet back to
	/// the player once the x gap exceeds twice this value, so a raw 5 becomes 60 and the leash
	/// trips past 120 units.
	/// </summary>
	[HideInInspector]
	public float petMovementDistance;

	/// <summary>
	/// Scaled by ten in Start. RandomXAxis_Distance subtracts it from petMovementDistance to set
	/// the far edge of the wander band.
	/// </summary>
	[HideInInspector]
	public float petMinusMovementDistance;

	/// <summary>
	/// Scaled by ten in Start. The larger of the two attack ranges bounds the search radius in
	/// EnemyChecking, and each one sets the travel distance given to bullets of its attack.
	/// </summary>
	[HideInInspector]
	public float petAttack1Distance;

	[HideInInspector]
	public float petAttack2Distance;

	/// <summary>
	/// Scaled by five in Start (ten times 0.5), so a raw 4 becomes 20. It sets the travel distance
	/// of skill bullets and the offset used by distance-based skills.
	/// </summary>
	[HideInInspector]
	public float petSkillDistance;

	/// <summary>
	/// Scaled by eight in Start and passed straight to Vector3.MoveTowards as the step, so it is
	/// the distance covered per FixedUpdate, not per second. Companion speed buffs multiply it and
	/// Update divides it back.
	/// </summary>
	[HideInInspector]
	public float petMovementSpeed;

	/// <summary>
	/// Spine time scale applied while Running plays; speed buffs scale it together with
	/// petMovementSpeed, so a faster pet also animates faster.
	/// </summary>
	[HideInInspector]
	public float petMovementSpeedTimeScale;

	/// <summary>
	/// Quickens normal attacks: SetAttack divides each hit delay by it, so a value of 2 halves the
	/// wait between hits.
	/// </summary>
	[HideInInspector]
	public float petAttackSpeedTimeScale;

	/// <summary>
	/// Start copies the scaled horizontal values into these, so the vertical range checks begin
	/// with the same numbers.
	/// </summary>
	[HideInInspector]
	public float petMovementDistanceY;

	[HideInInspector]
	public float petMinusMovementDistanceY;

	/// <summary>
	/// Companion buffs currently on this pet, one entry per caster slot (the caster's
	/// petEquippedIndex). Update reads the value to undo the buff when the matching duration runs
	/// out.
	/// </summary>
	[HideInInspector]
	public float[] tempPetAdditionalAttackToCompanion;

	[HideInInspector]
	public float[] tempPetAdditionalDefToCompanion;

	[HideInInspector]
	public float[] tempPetAdditionalCritRateToCompanion;

	[HideInInspector]
	public float[] tempPetAdditionalCritDamageToCompanion;

	[HideInInspector]
	public float[] tempPetAdditionalReturnDamageToCompanion;

	[HideInInspector]
	public float[] tempPetAdditionalMovementSpeedToCompanion;

	[HideInInspector]
	public float[] tempPetAdditionalAttackSpeedToCompanion;

	/// <summary>
	/// Player-side effects of this pet's skill, consumed by CheckBuff. HP and MP amounts up to 1
	/// are fractions of the maximum and larger ones are flat points; the *Required* values are the
	/// HP or MP fraction the player must be at or below for that heal or regen to apply.
	/// </summary>
	[HideInInspector]
	public float PetHpRequiredToPlayer, PetHpRegenRequiredToPlayer, PetMpRequiredToPlayer, PetMpRegenRequiredToPlayer, PetAdditionalHpToPlayer, PetAdditionalHpRegenToPlayer, PetAdditionalMpToPlayer, PetAdditionalMpRegenToPlayer,
		PetAdditionalAttackDamageToPlayer, PetAdditionalAttackSpeedToPlayer, PetAdditionalCritDamageToPlayer, PetAdditionalCritRateToPlayer, PetAdditionalSkillBonusDamageToPlayer, PetAdditionalHitRateToPlayer, PetAdditionalDefToPlayer,
		PetAdditionalDodgeRateToPlayer, PetAdditionalArmorPointsToPlayer, PetAdditionalReturnDamageToPlayer, PetAdditionalPoisonToPlayer, PetAdditionalStunToPlayer, PetAdditionalFreezeToPlayer, PetAdditionalAbsorbDamageToPlayer;

	/// <summary>
	/// Effects CheckBuffForCompanion puts on a buffed companion. Attack and defence values up to 9
	/// act as fractions of the current stat and larger ones as flat points; speed values are always
	/// fractions.
	/// </summary>
	[HideInInspector]
	public float PetAdditionalHpToCompanion, PetAdditionalAttackToCompanion, PetAdditionalDefToCompanion, PetAdditionalCritRateToCompanion, PetAdditionalCritDamageToCompanion, PetAdditionalReturnDamageToCompanion,
		PetAdditionalMovementSpeedToCompanion, PetAdditionalAttackSpeedToCompanion;

	/// <summary>
	/// Effects CheckDebuff puts on an enemy. Attack and defence use the same up-to-9-is-a-fraction
	/// rule, and the speed values are always fractions.
	/// </summary>
	[HideInInspector]
	public float PetSubtractHpToEnemy, PetSubtractAttackToEnemy, PetSubtractDefToEnemy, PetSubtractCritRateToEnemy, PetSubtractCritDamageToEnemy, PetSubtractMovementSpeedToEnemy, PetSubtractAttackSpeedToEnemy;

	/// <summary>
	/// Seconds each player buff lasts; CheckBuff copies them into the player controller's per-slot
	/// duration arrays. The absorb duration is also sent to remote copies by Start's RPC and
	/// becomes the looping time of Alexia's skill bullet.
	/// </summary>
	[HideInInspector]
	public float PetAdditionalHpRegenToPlayerDuration, PetAdditionalMpRegenToPlayerDuration, PetAdditionalAttackDamageToPlayerDuration, PetAdditionalAttackSpeedToPlayerDuration, PetAdditionalCritDamageToPlayerDuration, PetAdditionalCritRateToPlayerDuration,
		PetAdditionalSkillBonusDamageToPlayerDuration, PetAdditionalHitRateToPlayerDuration, PetAdditionalDefToPlayerDuration, PetAdditionalDodgeRateToPlayerDuration, PetAdditionalArmorPointsToPlayerDuration, PetAdditionalReturnDamageToPlayerDuration,
		PetAdditionalPoisonToPlayerDuration, PetAdditionalStunToPlayerDuration, PetAdditionalFreezeToPlayerDuration, PetAdditionalAbsorbDamageToPlayerDuration;

	/// <summary>
	/// Seconds each companion buff lasts, written by CheckBuffForCompanion next to the value it
	/// applies.
	/// </summary>
	[HideInInspector]
	public float PetAdditionalHpToCompanionDuration, PetAdditionalAttackToCompanionDuration, PetAdditionalDefToCompanionDuration, PetAdditionalCritRateToCompanionDuration, PetAdditionalCritDamageToCompanionDuration,
		PetAdditionalMovementSpeedToCompanionDuration, PetAdditionalAttackSpeedToCompanionDuration;

	/// <summary>
	/// Seconds each enemy debuff lasts, written by CheckDebuff into the enemy's per-slot arrays.
	/// </summary>
	[HideInInspector]
	public float PetSubtractHpToEnemyDuration, PetSubtractAttackToEnemyDuration, PetSubtractDefToEnemyDuration, PetSubtractCritRateToEnemyDuration, PetSubtractCritDamageToEnemyDuration, PetAdditionalReturnDamageToCompanionDuration,
		PetSubtractMovementSpeedToEnemyDuration, PetSubtractAttackSpeedToEnemyDuration;

	/// <summary>
	/// Remaining seconds per caster slot for the buffs held in the matching value arrays. Update
	/// counts them down and reverts the stat when one crosses zero.
	/// </summary>
	[HideInInspector]
	public float[] tempPetAdditionalAttackToCompanionDuration;

	[HideInInspector]
	public float[] tempPetAdditionalDefToCompanionDuration;

	[HideInInspector]
	public float[] tempPetAdditionalCritRateToCompanionDuration;

	[HideInInspector]
	public float[] tempPetAdditionalCritDamageToCompanionDuration;

	[HideInInspector]
	public float[] tempPetAdditionalReturnDamageToCompanionDuration;

	[HideInInspector]
	public float[] tempPetAdditionalMovementSpeedToCompanionDuration;

	[HideInInspector]
	public float[] tempPetAdditionalAttackSpeedToCompanionDuration;

	/// <summary>
	/// Spine animation of the pet's body. Its state and time scale carry every Idle, Running,
	/// Attack, Skill, Hit, Dying and Exit animation, and FaceEnemy flips its skeleton.
	/// </summary>
	public SkeletonAnimation pet;

	/// <summary>
	/// Premium companions take the first skill branch in PetAttack. PetTakeDamage ignores hits on
	/// them while their own cutscene is the first child of the cutscene canvas.
	/// </summary>
	public bool premiumCompanion;

	/// <summary>
	/// Spine hit flash that HitEffectsDelay replays as "Hit Effect 1" or "Hit Effect 2".
	/// </summary>
	public SkeletonAnimation hitEffect;

	public GameObject hitEffect2Obj2;

	/// <summary>
	/// Anchor whose world position is where this pet's damage numbers appear.
	/// </summary>
	[SerializeField]
	private GameObject spawnPointMonsterText;

	public GameObject farthestEnemy;

	/// <summary>
	/// Start looks for this object's parent to find the sibling canvas whose sorting order it
	/// raises.
	/// </summary>
	public GameObject petType;

	/// <summary>
	/// Full skill cooldown in seconds. PetAttack copies it into tempSkillCooldown, which
	/// FixedGuildUpdate counts down to exactly zero.
	/// </summary>
	public float origSkillCooldown;

	public float tempSkillCooldown;

	/// <summary>
	/// Seconds, from 1 to 7, that must pass after spawning before ChooseAttackNumber may pick the
	/// skill.
	/// </summary>
	private float randomCooldownFromStart;

	private ControllerScreen controllerScreen;

	/// <summary>
	/// Chosen action for the current target: 0 means none yet, 1 or 2 a normal attack, and 3 the
	/// skill. CompleteAnim resets it to 0.
	/// </summary>
	public int randomAttack;

	/// <summary>
	/// Idle-or-wander choice: 1 idles for one Idle cycle, 2 runs to a random point.
	/// </summary>
	private int randomStandby;

	/// <summary>
	/// Wander destination x. It stays fixed while isRandomFlee is set, so RandomXAxis_Distance
	/// returns the same point until the flag is cleared.
	/// </summary>
	private float randomFlee;

	/// <summary>
	/// isRandomStandby latches one idle-or-wander decision until CompleteAnim or the leash branch
	/// clears it; isRandomFlee latches the wander x.
	/// </summary>
	public bool isRandomStandby, isRandomFlee;

	private int randomStandbyY;

	private float randomFleeY;

	public bool isRandomStandbyY, isRandomFleeY;

	/// <summary>
	/// When one of these is set, hit 2 onward of that attack uses a numbered animation such as
	/// "Attack12"; otherwise every hit reuses the base name.
	/// </summary>
	[SerializeField]
	private bool attack1Different, attack2Different, skillDifferent;

	/// <summary>
	/// Number of hits per attack. SetAttack fires one bullet per hit, and a value of 0 means that
	/// attack spawns none.
	/// </summary>
	[SerializeField]
	private float totalNumberAttack1, totalNumberAttack2, totalNumberSkill;

	/// <summary>
	/// Per-hit delays in seconds. SetAttack reads them by index counter - 1, so each list needs at
	/// least as many entries as its hit count.
	/// </summary>
	[SerializeField]
	private List<float> frameForAttack1;

	[SerializeField]
	private List<float> frameForAttack2;

	[SerializeField]
	private List<float> frameForSkill;

	/// <summary>
	/// Seconds after the skill starts at which SetLastHitForSkill moves Slugoom beside its target;
	/// 0 skips that step.
	/// </summary>
	[SerializeField]
	private float frameForLastHitSkill;

	[SerializeField]
	private float cutsceneDelay;

	private bool isBackToPosition;

	private bool isBackToPositionDone;

	private bool isPlayerFlip;

	private float playerOrigPosition;

	private float timeForBackToPosition;

	public GameObject closestEnemy;

	/// <summary>
	/// Current enemy root. EnemyChecking fills it and drops it once its HP reaches zero, and
	/// CompleteAnim clears it after every finished action; attacks aim at its first child.
	/// </summary>
	public GameObject targetEnemy, targetEnemyForArcher;

	private bool isFindingRangeToAttack;

	private bool isFindingRangeToAttackMoveRight;

	private bool isFindingRangeToAttackDone;

	/// <summary>
	/// Bullet selection for InstantiateBullet: hasSkill1 and disRegardSkill1 decide whether the
	/// first bullet spawns, and hasSkill2 adds a second bullet to skill hits.
	/// </summary>
	public bool disRegardSkill1, hasSkill1, hasSkill2, willIgnoreBounce;

	/// <summary>
	/// Arm flags indexed by caster slot. FindAllAllies sets them, OnTriggerEnter clears one and
	/// applies that caster's buff, so each arming yields one application; OnTriggerExit re-arms
	/// them for on-and-off area skills.
	/// </summary>
	public bool[] isPetWillBuffCompanion;

	/// <summary>
	/// Skill switches read by PetAttack, InstantiateBullet and the trigger handlers: whom the skill
	/// buffs, whether it debuffs the target, whether skill bullets spawn on each recipient, whether
	/// the area re-arms on exit, and whether skill hits are placed by distance from the pet.
	/// </summary>
	public bool isPetWillBuffPlayer, skillBuffIncludeItself, skillBuffIncludeCompanion, skillBuffIncludePlayer, skillDebuff, isBulletSkillFollowPosition, isSkillAOEOnAndOff, isSkillBaseOnDistance;

	/// <summary>
	/// Remaining seconds for a summoned pet. Update counts it down and calls PetExitAnim when it
	/// reaches zero; zero or less means no timer is running.
	/// </summary>
	public float summonTime;

	/// <summary>
	/// Summons never pick the skill, react to hits only while their timer runs, return to Clear
	/// after Exit, and are left alone by PlayerDead.
	/// </summary>
	public bool isSummon;

	/// <summary>
	/// Raised by TreantSkill once its delay has passed.
	/// </summary>
	public bool isTreantWillMove;

	public string LayerName;

	/// <summary>
	/// Cached in Start. It holds the attack and defence stats that buffs change and that
	/// DamageReflect reads.
	/// </summary>
	private Pet_Info pet_Info;

	private float yAxis;

	private string targetTag = string.Empty;

	/// <summary>
	/// Destination of the current wander run, with x clamped to the character bounds.
	/// </summary>
	private float xAxisvalue, yAxisvalue;

	/// <summary>
	/// True while a wander run is in progress; while it is set, FixedGuildUpdate moves toward
	/// xAxisvalue and yAxisvalue each step.
	/// </summary>
	private bool run;

	public GameObject cutSceneAnimation;

	private float treanOrigPosition;

	/// <summary>
	/// Stack of inactive damage-text objects. GetObject pops one or creates one, and OnOffCheck
	/// pushes it back once it deactivates.
	/// </summary>
	public Stack<GameObject> m_TextPool = new Stack<GameObject>();

	/// <summary>
	/// Lets other components read or set the behaviour state directly, with none of the side
	/// effects, such as stopping coroutines, that the methods here attach to a state change.
	/// </summary>
	public Pet_ControlEvent_Guild.PetBehaviourEvent m_PetBehaviourEvent
	{
		get
		{
			return this.petBehaviourEvent;
		}
		set
		{
			this.petBehaviourEvent = value;
		}
	}

	/// <summary>
	/// Starts in Clear. Only the local owner, or any instance when offline, allocates the four-slot
	/// buff arrays and a random start delay; the other copies keep the arrays null, which the
	/// trigger handlers test to skip buff handling.
	/// </summary>
	private void Awake()
	{
		this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Clear;
		if (!PhotonNetwork.connected || (PhotonNetwork.connected && base.transform.GetComponent<PhotonView>().isMine))
		{
			this.tempPetAdditionalAttackToCompanion = new float[4];
			this.tempPetAdditionalDefToCompanion = new float[4];
			this.tempPetAdditionalCritRateToCompanion = new float[4];
			this.tempPetAdditionalCritDamageToCompanion = new float[4];
			this.tempPetAdditionalReturnDamageToCompanion = new float[4];
			this.tempPetAdditionalMovementSpeedToCompanion = new float[4];
			this.tempPetAdditionalAttackSpeedToCompanion = new float[4];

			this.tempPetAdditionalAttackToCompanionDuration = new float[4];
			this.tempPetAdditionalDefToCompanionDuration = new float[4];
			this.tempPetAdditionalCritRateToCompanionDuration = new float[4];
			this.tempPetAdditionalCritDamageToCompanionDuration = new float[4];
			this.tempPetAdditionalReturnDamageToCompanionDuration = new float[4];
			this.tempPetAdditionalMovementSpeedToCompanionDuration = new float[4];
			this.tempPetAdditionalAttackSpeedToCompanionDuration = new float[4];

			this.isPetWillBuffCompanion = new bool[4];
			// The integer overload of Random.Range excludes its upper bound, so this gives a whole
			// number of seconds from 1 to 7.
			this.randomCooldownFromStart = UnityEngine.Random.Range(1, 8);
		}
	}

	/// <summary>
	/// Caches references, raises the sibling canvas, converts the configured ranges to world units,
	/// shares them with remote copies, and attaches the division marker.
	/// </summary>
	private void Start()
	{
		this.pet_Info = base.GetComponent<Pet_Info>();
		this.targetTag = "EnemyPlayer";
		// ControllerScreen is reached through TestGeneratorParent's panel controller, so both must
		// exist when the pet spawns.
		this.controllerScreen = TestGeneratorParent.GetClass().panelController.GetComponent<ControllerScreen>();
		this.tempPetDistanceToPlayer = this.petDistanceToPlayer;
		// The sibling canvas may be named "Canvas" or "Canvas (1)"; whichever exists gets sorting
		// order 1.
		if (this.petType.transform.parent.Find("Canvas") == null)
		{
			this.petType.transform.parent.Find("Canvas (1)").GetComponent<Canvas>().sortingOrder = 1;
		}
		else
		{
			this.petType.transform.parent.Find("Canvas").GetComponent<Canvas>().sortingOrder = 1;
		}
		this.targetEnemy = null;
		// Ranges are authored in small units and scaled here. For example, a raw distance of 3
		// becomes 30, movement 5 becomes 60 (times 12), minus 2 becomes 20, attack 4 becomes 40,
		// skill 2 becomes 10 (times 5) and speed 0.5 becomes 4 (times 8).
		float scale = 10f;
		this.petDistanceToPlayer *= scale;
		this.tempPetDistanceToPlayer *= scale;
		this.petMovementDistance *= scale + 2f;
		this.petMinusMovementDistance *= scale;
		this.petAttack1Distance *= scale;
		this.petAttack2Distance *= scale;
		this.petSkillDistance *= scale * 0.5f;
		this.petMovementSpeed *= scale * 0.8f;
		// Vertical range values start out equal to the scaled horizontal ones.
		this.petMovementDistanceY = this.petMovementDistance;
		this.petMinusMovementDistanceY = this.petMinusMovementDistance;
		// The owner sends its scaled ranges and absorb duration with OthersBuffered, so clients
		// that join later still receive them.
		if (PhotonNetwork.connected && base.GetComponent<PhotonView>().isMine)
		{
			base.GetComponent<PhotonView>().RPC("InstantiatePetData", PhotonTargets.OthersBuffered, new object[]
			{
				this.petDistanceToPlayer,
				this.tempPetDistanceToPlayer,
				this.petMovementDistance,
				this.petMinusMovementDistance,
				this.petAttack1Distance,
				this.petAttack2Distance,
				this.petSkillDistance,
				this.PetAdditionalAbsorbDamageToPlayerDuration,
				base.GetComponent<PhotonView>().viewID
			});
		}
		// Creates the division marker from the animation asset bundle and parents it to this pet.
		GameObject division = UnityEngine.Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "CompanionDivision"));
		division.transform.SetParent(base.gameObject.transform);
		// Seekers in the guild-war scene are moved to a team start point; pets that are not
		// Seekers get a half-size marker.
		if (base.gameObject.name.Contains("Seeker"))
		{
			if (GameInformation.SceneName == TestStaticData.GuildWar_SceneName)
			{
				this.InitializePosition();
			}
			else
			{
				division.transform.localPosition = new Vector2(0.2f, 0.2f);
			}
		}
		else
		{
			division.transform.localScale = new Vector2(0.5f, 0.5f);
		}
		// In the guild-war scene the pet itself is placed by channel; anywhere else the marker is
		// set just below the pet's origin.
		if (GameInformation.SceneName == TestStaticData.GuildWar_SceneName)
		{
			this.InitializePosition();
		}
		else
		{
			division.transform.localPosition = new Vector3(0f, -0.2f, 0f);
		}
	}

	/// <summary>
	/// Chooses the spawn side from the channel being joined and the one just left. Joining Team1
	/// from the lobby starts on the left and from the centre on the right, Team2 is the mirror, and
	/// entering the centre starts on the side of the team channel just left. Any other pair leaves
	/// the position as it is.
	/// </summary>
	public void InitializePosition()
	{
		if (GameInformation.channelToConnect.Equals(TestStaticData.Team1Channel))
		{
			if (GameInformation.prevToChannel.Equals("Lobby"))
			{
				base.gameObject.transform.position = TestStaticData.g_LeftStart;
			}
			else if (GameInformation.prevToChannel.Equals(TestStaticData.CenterChannel))
			{
				base.gameObject.transform.position = TestStaticData.g_RightStart;
			}
		}
		else if (GameInformation.channelToConnect.Equals(TestStaticData.Team2Channel))
		{
			if (GameInformation.prevToChannel.Equals("Lobby"))
			{
				base.gameObject.transform.position = TestStaticData.g_RightStart;
			}
			else if (GameInformation.prevToChannel.Equals(TestStaticData.CenterChannel))
			{
				base.gameObject.transform.position = TestStaticData.g_LeftStart;
			}
		}
		else if (GameInformation.channelToConnect.Equals(TestStaticData.CenterChannel))
		{
			if (GameInformation.prevToChannel.Equals(TestStaticData.Team1Channel))
			{
				base.gameObject.transform.position = TestStaticData.g_LeftStart;
			}
			else if (GameInformation.prevToChannel.Equals(TestStaticData.Team2Channel))
			{
				base.gameObject.transform.position = TestStaticData.g_RightStart;
			}
		}
	}

	/// <summary>
	/// Stores the values exactly as given, with no tenfold scaling, so they must already be in the
	/// world units that Start produces.
	/// </summary>
	public void InstantiatePetData(float petDistanceToPlayer, float tempPetDistanceToPlayer, float petMovementDistance, float petMinusMovementDistance, float petAttack1Distance, float petAttack2Distance, float petSkillDistance, float PetAdditionalAbsorbDamageToPlayerDuration)
	{
		this.petDistanceToPlayer = petDistanceToPlayer;
		this.tempPetDistanceToPlayer = tempPetDistanceToPlayer;
		this.petMovementDistance = petMovementDistance;
		this.petMinusMovementDistance = petMinusMovementDistance;
		this.petAttack1Distance = petAttack1Distance;
		this.petAttack2Distance = petAttack2Distance;
		this.petSkillDistance = petSkillDistance;
		this.PetAdditionalAbsorbDamageToPlayerDuration = PetAdditionalAbsorbDamageToPlayerDuration;
	}

	/// <summary>
	/// Applies a pending companion buff when a skill object of a companion touches this pet. The
	/// caster is reached through PetDamage.ParentCompanion, either through an EnemyBulletDamage
	/// wrapper's bullet or directly. The null check skips instances whose Awake did not allocate
	/// the flag array.
	/// </summary>
	private void OnTriggerEnter(Collider col)
	{
		if (col.tag.Equals("DamagePet") && this.isPetWillBuffCompanion != null)
		{
			if (col.GetComponent<EnemyBulletDamage>() != null)
			{
				// Buff for another companion: it applies only if the caster includes companions,
				// is not this pet, and has armed this pet's flag for its slot. Clearing the flag
				// before applying stops further contacts from stacking the buff until it is armed
				// again.
				if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeCompanion && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex != this.petEquippedIndex && this.isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex])
				{
					this.isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = false;
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(base.gameObject);
				}
				// Same one-shot rule for a caster buffing itself, where the caster's slot equals
				// this pet's.
				if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeItself && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex == this.petEquippedIndex && this.isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex])
				{
					this.isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = false;
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(base.gameObject);
				}
			}
			else
			{
				// Skill objects without an EnemyBulletDamage wrapper carry PetDamage themselves,
				// and the same two rules repeat for them.
				if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeCompanion && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex != this.petEquippedIndex && this.isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex])
				{
					this.isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = false;
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(base.gameObject);
				}
				if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeItself && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex == this.petEquippedIndex && this.isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex])
				{
					this.isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = false;
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(base.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Re-arms buff flags when the caster's area skill is of the on-and-off kind, so leaving and
	/// entering again applies the buff anew. Flags for other skills stay spent until FindAllAllies
	/// arms them on the next cast.
	/// </summary>
	private void OnTriggerExit(Collider col)
	{
		if (col.tag.Equals("DamagePet") && this.isPetWillBuffCompanion != null)
		{
			if (col.GetComponent<EnemyBulletDamage>() != null)
			{
				if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeCompanion && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex != this.petEquippedIndex && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
				{
					this.isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = true;
				}
				// For a caster that buffs itself, the flag is re-armed and the buff applied again
				// right away.
				if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeItself && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex == this.petEquippedIndex && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
				{
					this.isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = true;
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(base.gameObject);
				}
			}
			else
			{
				// In this path both the companion case and the self case re-arm the flag and
				// reapply the buff at once.
				if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeCompanion && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex != this.petEquippedIndex && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
				{
					this.isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = true;
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(base.gameObject);
				}
				if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeItself && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex == this.petEquippedIndex && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
				{
					this.isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = true;
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(base.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Per-frame timers for the owning instance: the start-up skill delay, the summon lifetime, and
	/// each caster slot's companion buffs, which are undone when their time runs out. Nothing runs
	/// while the player is dead or this pet is Dying.
	/// </summary>
	private void Update()
	{
		if (GameInformation.CurHp <= 0f || this.petBehaviourEvent == Pet_ControlEvent_Guild.PetBehaviourEvent.Dying)
		{
			return;
		}
		if (PhotonNetwork.connected && !base.transform.GetComponent<PhotonView>().isMine)
		{
			return;
		}
		// Counts down the start-up delay that ChooseAttackNumber checks. It may end slightly below
		// 0, which still counts as expired.
		if (this.randomCooldownFromStart > 0f)
		{
			this.randomCooldownFromStart -= Time.deltaTime;
		}
		// Summon expiry: crossing zero calls PetExitAnim once, which sets Dying and so stops
		// Update on later frames.
		if (this.summonTime > 0f)
		{
			this.summonTime -= Time.deltaTime;
			if (this.summonTime <= 0f)
			{
				this.PetExitAnim();
			}
		}
		// Timers for slots at or above the current equipped count are left untouched on this
		// frame.
		for (int i = 0; i < 4; i++)
		{
			if (TestGeneratorParent.GetClass().petForestEquipped.Count > i)
			{
				if (this.tempPetAdditionalAttackToCompanionDuration[i] > 0f)
				{
					this.tempPetAdditionalAttackToCompanionDuration[i] -= Time.deltaTime;
					if (this.tempPetAdditionalAttackToCompanionDuration[i] <= 0f)
					{
						// Reverts an attack buff the way CheckBuffForCompanion applies one. A
						// value up to 9 multiplied the stat by (1 + value), so dividing by that
						// restores it: 100 buffed by 0.5 to 150 returns to 100. A larger value was
						// added as flat points, so it is subtracted.
						if (this.tempPetAdditionalAttackToCompanion[i] <= 9f)
						{
							this.pet_Info.petAtkMin = (int)(this.pet_Info.petAtkMin / (this.tempPetAdditionalAttackToCompanion[i] + 1f));
							this.pet_Info.petAtkMax = (int)(this.pet_Info.petAtkMax / (this.tempPetAdditionalAttackToCompanion[i] + 1f));
						}
						else
						{
							this.pet_Info.petAtkMin -= (int)this.tempPetAdditionalAttackToCompanion[i];
							this.pet_Info.petAtkMax -= (int)this.tempPetAdditionalAttackToCompanion[i];
						}
						this.tempPetAdditionalAttackToCompanion[i] = 0f;
					}
				}
				if (this.tempPetAdditionalDefToCompanionDuration[i] > 0f)
				{
					this.tempPetAdditionalDefToCompanionDuration[i] -= Time.deltaTime;
					if (this.tempPetAdditionalDefToCompanionDuration[i] <= 0f)
					{
						// Defence follows the same fraction-or-flat rule as attack.
						if (this.tempPetAdditionalDefToCompanion[i] <= 9f)
						{
							this.pet_Info.petDef = (int)(this.pet_Info.petDef / (this.tempPetAdditionalDefToCompanion[i] + 1f));
						}
						else
						{
							this.pet_Info.petDef -= (int)this.tempPetAdditionalDefToCompanion[i];
						}
						this.tempPetAdditionalDefToCompanion[i] = 0f;
					}
				}
				// Return damage changes no stat here, so expiry only clears the stored value.
				if (this.tempPetAdditionalReturnDamageToCompanionDuration[i] > 0f)
				{
					this.tempPetAdditionalReturnDamageToCompanionDuration[i] -= Time.deltaTime;
					if (this.tempPetAdditionalReturnDamageToCompanionDuration[i] <= 0f)
					{
						this.tempPetAdditionalReturnDamageToCompanion[i] = 0f;
					}
				}
				// A speed buff multiplied both the move step and the Running time scale by (1 +
				// value); for example, 0.25 turns 4 into 5, and dividing 5 by 1.25 gives 4 again.
				if (this.tempPetAdditionalMovementSpeedToCompanionDuration[i] > 0f)
				{
					this.tempPetAdditionalMovementSpeedToCompanionDuration[i] -= Time.deltaTime;
					if (this.tempPetAdditionalMovementSpeedToCompanionDuration[i] <= 0f)
					{
						// Restores speed by dividing out the multiplier.
						this.petMovementSpeed = this.petMovementSpeed / (this.tempPetAdditionalMovementSpeedToCompanion[i] + 1f);
						this.petMovementSpeedTimeScale = this.petMovementSpeedTimeScale / (this.tempPetAdditionalMovementSpeedToCompanion[i] + 1f);
						this.tempPetAdditionalMovementSpeedToCompanion[i] = 0f;
					}
				}
				// Attack speed expiry divides the attack time scale by (1 + value) and clears the
				// slot.
				if (this.tempPetAdditionalAttackSpeedToCompanionDuration[i] > 0f)
				{
					this.tempPetAdditionalAttackSpeedToCompanionDuration[i] -= Time.deltaTime;
					if (this.tempPetAdditionalAttackSpeedToCompanionDuration[i] <= 0f)
					{
						this.petAttackSpeedTimeScale = (int)(this.petAttackSpeedTimeScale / (this.tempPetAdditionalAttackSpeedToCompanion[i] + 1f));
						this.tempPetAdditionalAttackSpeedToCompanion[i] = 0f;
					}
				}
			}
		}
	}

	/// <summary>
	/// Physics-rate entry point. It stops when there is no player controller, the game is paused,
	/// or the player or this pet has no HP; it records the player's parent y, and lets only the
	/// owner run the behaviour.
	/// </summary>
	private void FixedUpdate()
	{
		if (PlayerControllerParent.GetController() == null)
		{
			return;
		}
		if (TestGeneratorParent.GetClass().IsPause || GameInformation.CurHp <= 0f || base.GetComponent<Pet_Info>().tempPetHp <= 0f)
		{
			return;
		}
		this.yAxis = PlayerControllerParent.GetController().transform.parent.position.y;
		if (PhotonNetwork.connected && !base.transform.GetComponent<PhotonView>().isMine)
		{
			return;
		}
		this.FixedGuildUpdate();
	}

	/// <summary>
	/// Runs the behaviour while the pet is Clear. In order of priority it runs back to the player
	/// when too far away, engages the current target, or idles and wanders near the player. Attack,
	/// Hit and Dying are left to the animation coroutines.
	/// </summary>
	private void FixedGuildUpdate()
	{
		// The cooldown ticks in every state. Any overshoot below zero is pinned to exactly 0 on
		// the next step, because ChooseAttackNumber and PetAttack test for equality with 0: 0.01
		// left with a 0.02 step gives -0.01, then 0.
		if (this.tempSkillCooldown > 0f)
		{
			this.tempSkillCooldown -= Time.deltaTime;
		}
		else if (this.tempSkillCooldown < 0f)
		{
			this.tempSkillCooldown = 0f;
		}
		if (this.petBehaviourEvent == Pet_ControlEvent_Guild.PetBehaviourEvent.Clear)
		{
			// Refreshes targetEnemy before a branch is chosen.
			this.EnemyChecking();
			// Leash: past twice the movement range the pet drops its wander choice and runs
			// straight at the player.
			if (Mathf.Abs(Mathf.Abs(base.transform.position.x) - Mathf.Abs(PlayerControllerParent.GetController().transform.position.x)) > this.petMovementDistance * 2f)
			{
				this.xAxisvalue = base.transform.position.x;
				this.xAxisvalue = base.transform.position.y;
				this.isRandomStandby = false;
				this.FaceToDestination(PlayerControllerParent.GetController().transform.position.x);
				// Running is set only when it is not already playing, so it does not restart every
				// step; the same guard precedes each looping animation change below.
				if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
				{
					this.pet.state.SetAnimation(0, "Running", true);
					if (PhotonNetwork.connected)
					{
						// Looping animations are mirrored with a true flag and one-shot ones with
						// false, together with this pet's view id.
						base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
						{
							true,
							"Running",
							base.GetComponent<PhotonView>().viewID
						});
					}
				}
				// MoveTowards advances at most petMovementSpeed units per FixedUpdate and never
				// overshoots the player's position.
				base.transform.position = Vector3.MoveTowards(base.transform.position, PlayerControllerParent.GetController().transform.position, this.petMovementSpeed);
				if (base.transform.position.x >= PlayerControllerParent.GetController().transform.position.x - 0.015 && base.transform.position.x <= PlayerControllerParent.GetController().transform.position.y + 0.15f)
				{
					this.isRandomFlee = false;
					this.xAxisvalue = 0f;
					this.randomStandby = 1;
					base.StartCoroutine(this.CompleteAnim("Idle", 1f));
				}
			}
			else if (this.targetEnemy != null && !this.petTypeName.Equals("SupportBuff"))
			{
				this.xAxisvalue = base.transform.position.x;
				this.xAxisvalue = base.transform.position.y;
				this.isBackToPosition = false;
				if (this.randomAttack == 0)
				{
					this.randomAttack = this.ChooseAttackNumber();
				}
				// While the pet is more than 5 units from the target vertically, it moves only
				// along y toward the target's height. Once within 5 it attacks from where it
				// stands, aiming at the target's first child.
				if (Mathf.Abs(Mathf.Abs(base.transform.position.y) - Mathf.Abs(this.targetEnemy.transform.position.y)) > 5f)
				{
					if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
					{
						this.pet.state.SetAnimation(0, "Running", true);
						if (PhotonNetwork.connected)
						{
							base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
							{
								true,
								"Running",
								base.GetComponent<PhotonView>().viewID
							});
						}
					}
					base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(base.transform.position.x, this.targetEnemy.transform.position.y, base.transform.position.z), this.petMovementSpeed);
				}
				else
				{
					this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
					this.PetAttack(this.randomAttack, this.targetEnemy.transform.GetChild(0).gameObject, false, false);
				}
				this.run = false;
			}
			else if (!this.isRandomStandby)
			{
				this.isRandomStandby = true;
				this.randomStandby = UnityEngine.Random.Range(1, 3);
				if (this.randomStandby == 1)
				{
					base.StartCoroutine(this.CompleteAnim("Idle", 1f));
				}
				if (this.randomStandby == 1)
				{
					if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Idle")
					{
						this.pet.state.SetAnimation(0, "Idle", true);
						this.pet.state.TimeScale = 1f;
						if (PhotonNetwork.connected)
						{
							base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
							{
								true,
								"Idle",
								base.GetComponent<PhotonView>().viewID
							});
						}
					}
					this.run = false;
				}
				else
				{
					if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
					{
						this.pet.state.SetAnimation(0, "Running", true);
						if (PhotonNetwork.connected)
						{
							base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
							{
								true,
								"Running",
								base.GetComponent<PhotonView>().viewID
							});
						}
					}
					// The run animation speed follows petMovementSpeedTimeScale, so speed buffs
					// also quicken it.
					if (this.pet.AnimationName.Equals("Running"))
					{
						this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
					}
					this.xAxisvalue = 0f;
					this.yAxisvalue = 0f;
					// The wander target is a random x on the chosen side of the player, clamped to
					// the character x bounds, and a random y between the character y bounds.
					this.xAxisvalue = this.RandomXAxis_Distance();
					this.yAxisvalue = this.RandomYAxis_Distance();
					this.xAxisvalue = Mathf.Clamp(this.xAxisvalue, PlayerControlWars.Char_Min_X, PlayerControlWars.Char_Max_X);
					this.run = true;
				}
			}
			else if (this.run)
			{
				// Runs toward the wander point each step while run is set.
				this.FaceToDestination(this.xAxisvalue);
				base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(this.xAxisvalue, this.yAxisvalue, base.transform.position.z), this.petMovementSpeed);
				if (base.transform.position.x >= this.xAxisvalue - 0.015 && base.transform.position.x <= this.xAxisvalue + 0.15f)
				{
					this.isRandomFlee = false;
					this.xAxisvalue = 0f;
					this.randomStandby = 1;
					base.StartCoroutine(this.CompleteAnim("Idle", 1f));
				}
			}
		}
	}

	/// <summary>
	/// Keeps targetEnemy valid. HP is read from Pet_Info for companions and from
	/// PhotonNetworkMovement_Guild.m_HP otherwise; a target at zero HP is dropped and EnemuData is
	/// asked to reload. When no target is held, a new one is requested from EnemuData.
	/// </summary>
	private void EnemyChecking()
	{
		float targetHp = 0f;
		if (this.targetEnemy != null)
		{
			if (this.targetEnemy.transform.GetComponent<Pet_Info>() == null)
			{
				targetHp = this.targetEnemy.transform.GetComponent<PhotonNetworkMovement_Guild>().m_HP;
			}
			else
			{
				targetHp = this.targetEnemy.transform.GetComponent<Pet_Info>().tempPetHp;
			}
		}
		if (this.targetEnemy != null && targetHp <= 0f)
		{
			this.targetEnemy = null;
			EnemuData.g_enemuData.ReLoad();
		}
		if (this.targetEnemy == null)
		{
			// The search radius is the larger attack range; ranges of 40 and 25 search within 40
			// of this pet.
			this.targetEnemy = EnemuData.g_enemuData.GetEnemy(base.transform.position, Mathf.Max(new float[]
			{
				this.petAttack1Distance,
				this.petAttack2Distance
			}));
		}
	}

	/// <summary>
	/// Picks the wander x once per run and returns the latched value afterwards. The side depends
	/// on player flip and position index, with indices 1 and 2 taking the side opposite the others.
	/// For a flipped player at 100 with scaled movement 60 and minus 5, index 1 draws from 150 to
	/// 155.
	/// </summary>
	private float RandomXAxis_Distance()
	{
		if (PlayerControllerParent.GetController().player.skeleton.FlipX)
		{
			if (!this.isRandomFlee)
			{
				this.isRandomFlee = true;
				if (this.petPositionIndex == 1 || this.petPositionIndex == 2)
				{
					this.randomFlee = UnityEngine.Random.Range(PlayerControllerParent.GetController().transform.parent.position.x + 50f, PlayerControllerParent.GetController().transform.parent.position.x + this.petMovementDistance - this.petMinusMovementDistance);
				}
				else
				{
					this.randomFlee = UnityEngine.Random.Range(PlayerControllerParent.GetController().transform.parent.position.x - 50f, PlayerControllerParent.GetController().transform.parent.position.x - this.petMovementDistance + this.petMinusMovementDistance);
				}
			}
		}
		else if (!this.isRandomFlee)
		{
			this.isRandomFlee = true;
			if (this.petPositionIndex == 1 || this.petPositionIndex == 2)
			{
				this.randomFlee = UnityEngine.Random.Range(PlayerControllerParent.GetController().transform.parent.position.x - 50f, PlayerControllerParent.GetController().transform.parent.position.x - this.petMovementDistance + this.petMinusMovementDistance);
			}
			else
			{
				this.randomFlee = UnityEngine.Random.Range(PlayerControllerParent.GetController().transform.parent.position.x + 50f, PlayerControllerParent.GetController().transform.parent.position.x + this.petMovementDistance - this.petMinusMovementDistance);
			}
		}
		return this.randomFlee;
	}

	/// <summary>
	/// Random height between the character's vertical bounds.
	/// </summary>
	private float RandomYAxis_Distance()
	{
		return UnityEngine.Random.Range(PlayerControlWars.Char_Max_Y, PlayerControlWars.Char_Min_Y);
	}

	/// <summary>
	/// Chooses the skill on a roll of at most 0.2 out of a 0.01 to 1 range, about 19%. The skill
	/// also needs the cooldown at exactly 0, a pet that is not a summon, an expired start delay,
	/// and the shared petUseSkill lock free; choosing it takes the lock. Otherwise integer
	/// Random.Range(1, 3) returns attack 1 or 2.
	/// </summary>
	private int ChooseAttackNumber()
	{
		float chance = UnityEngine.Random.Range(0.01f, 1f);
		if (chance <= 0.2f && this.tempSkillCooldown == 0f && !this.isSummon && this.randomCooldownFromStart <= 0f && !TestGeneratorParent.GetClass().petUseSkill)
		{
			TestGeneratorParent.GetClass().petUseSkill = true;
			return 3;
		}
		int result = UnityEngine.Random.Range(1, 3);
		return result;
	}

	private bool CheckBool(bool[] _bool)
	{
		foreach (bool value in _bool)
		{
			if (!value)
			{
				return false;
			}
		}
		return true;
	}

	private void ChaseEnemy(int attackNumber, GameObject targetEnemy)
	{
		this.GuildChaseEnemy(attackNumber, targetEnemy);
	}

	private void GuildChaseEnemy(int attackNumber, GameObject targetEnemy)
	{
		float targetY = targetEnemy.transform.position.y;
		targetY = Mathf.Max(targetY, -56f);
		targetY = Mathf.Min(targetY, 8.1f);
		bool inRange = (base.transform.position.x >= targetEnemy.transform.GetChild(0).position.x - this.petAttack1Distance - 0.15f && base.transform.position.x <= targetEnemy.transform.GetChild(0).position.x - this.petAttack1Distance + 0.15f) || (base.transform.position.x <= targetEnemy.transform.GetChild(0).position.x + this.petAttack1Distance + 0.15f && base.transform.position.x >= targetEnemy.transform.GetChild(0).position.x + this.petAttack1Distance - 0.15f && base.transform.position.y >= targetEnemy.transform.GetChild(0).position.y - 0.15f && base.transform.position.y <= targetEnemy.transform.GetChild(0).position.y - 0.15f) || (base.transform.position.y <= targetEnemy.transform.GetChild(0).position.y + 0.15f && base.transform.position.y >= targetEnemy.transform.GetChild(0).position.y + 0.15f);
		if (attackNumber == 1)
		{
			if (this.totalNumberAttack1 == 0f)
			{
				if (inRange)
				{
					this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
					this.PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
				}
				else
				{
					if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
					{
						this.pet.state.SetAnimation(0, "Running", true);
						if (PhotonNetwork.connected)
						{
							base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
							{
								true,
								"Running",
								base.GetComponent<PhotonView>().viewID
							});
						}
					}
					if (this.pet.AnimationName.Equals("Running"))
					{
						this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
					}
					if (targetEnemy.transform.GetChild(0).position.x - this.petAttack1Distance >= PlayerControllerParent.GetController().transform.parent.position.x - this.petMinusMovementDistance || (!PlayerControllerParent.GetController().player.skeleton.FlipX && (this.petPositionIndex == 1 || this.petPositionIndex == 2) && ((targetEnemy.transform.GetChild(0).position.x - this.petAttack1Distance >= PlayerControllerParent.GetController().transform.parent.position.x + this.petMinusMovementDistance - this.petMovementDistance && targetEnemy.transform.GetChild(0).position.y >= PlayerControllerParent.GetController().transform.parent.position.y - this.petMinusMovementDistance) || targetEnemy.transform.GetChild(0).position.y >= PlayerControllerParent.GetController().transform.parent.position.y + this.petMinusMovementDistance - this.petMovementDistance)))
					{
						this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x - this.petAttack1Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - this.petAttack1Distance, targetY, base.transform.position.z), this.petMovementSpeed);
					}
					else
					{
						this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x + this.petAttack1Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + this.petAttack1Distance, targetY, base.transform.position.z), this.petMovementSpeed);
					}
				}
			}
			else
			{
				// The band on either side of the target, at the height the chase below heads for.
				if (((base.transform.position.x >= targetEnemy.transform.GetChild(0).position.x - this.petAttack1Distance - 0.15f && base.transform.position.x <= targetEnemy.transform.GetChild(0).position.x - 4f + 0.15f) || (base.transform.position.x <= targetEnemy.transform.GetChild(0).position.x + this.petAttack1Distance + 0.15f && base.transform.position.x >= targetEnemy.transform.GetChild(0).position.x + 4f - 0.15f)) && Mathf.Abs(base.transform.position.y - targetY) <= 0.15f)
				{
					this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
					this.PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
				}
				else
				{
					if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
					{
						this.pet.state.SetAnimation(0, "Running", true);
						if (PhotonNetwork.connected)
						{
							base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
							{
								true,
								"Running",
								base.GetComponent<PhotonView>().viewID
							});
						}
					}
					if (this.pet.AnimationName.Equals("Running"))
					{
						this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
					}
					if (targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x - this.petMinusMovementDistance || (!PlayerControllerParent.GetController().player.skeleton.FlipX && (this.petPositionIndex == 1 || this.petPositionIndex == 2) && ((targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x + this.petMinusMovementDistance - this.petMovementDistance && targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y - this.petMinusMovementDistanceY) || targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y + this.petMinusMovementDistanceY - this.petMovementDistance)))
					{
						this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x - this.petAttack1Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - this.petAttack1Distance, targetY, base.transform.position.z), this.petMovementSpeed);
					}
					else
					{
						this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x + this.petAttack1Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + this.petAttack1Distance, targetY, base.transform.position.z), this.petMovementSpeed);
					}
				}
			}
		}
		else if (attackNumber == 2)
		{
			if (this.totalNumberAttack2 == 0f)
			{
				if (inRange)
				{
					this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
					this.PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
				}
				else
				{
					if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
					{
						this.pet.state.SetAnimation(0, "Running", true);
						if (PhotonNetwork.connected)
						{
							base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
							{
								true,
								"Running",
								base.GetComponent<PhotonView>().viewID
							});
						}
					}
					if (this.pet.AnimationName.Equals("Running"))
					{
						this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
					}
					if (targetEnemy.transform.GetChild(0).position.x - this.petAttack2Distance >= PlayerControllerParent.GetController().transform.parent.position.x - this.petMinusMovementDistance || (!PlayerControllerParent.GetController().player.skeleton.FlipX && (this.petPositionIndex == 1 || this.petPositionIndex == 2) && ((targetEnemy.transform.GetChild(0).position.x - this.petAttack2Distance >= PlayerControllerParent.GetController().transform.parent.position.x + this.petMinusMovementDistance - this.petMovementDistance && targetEnemy.transform.GetChild(0).position.y >= PlayerControllerParent.GetController().transform.parent.position.y - this.petMinusMovementDistanceY) || targetEnemy.transform.GetChild(0).position.y >= PlayerControllerParent.GetController().transform.parent.position.y + this.petMinusMovementDistanceY - this.petMovementDistanceY)))
					{
						this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x - this.petAttack2Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - this.petAttack2Distance, targetY, base.transform.position.z), this.petMovementSpeed);
					}
					else
					{
						this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x + this.petAttack2Distance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + this.petAttack2Distance, targetY, base.transform.position.z), this.petMovementSpeed);
					}
				}
			}
			else if (inRange)
			{
				this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
				this.PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
			}
			else
			{
				if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
				{
					this.pet.state.SetAnimation(0, "Running", true);
					if (PhotonNetwork.connected)
					{
						base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
						{
							true,
							"Running",
							base.GetComponent<PhotonView>().viewID
						});
					}
				}
				if (this.pet.AnimationName.Equals("Running"))
				{
					this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
				}
				if (targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x - this.petMinusMovementDistance || (!PlayerControllerParent.GetController().player.skeleton.FlipX && (this.petPositionIndex == 1 || this.petPositionIndex == 2) && ((targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x + this.petMinusMovementDistance - this.petMovementDistance && targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y - this.petMinusMovementDistance) || targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y + this.petMinusMovementDistanceY - this.petMovementDistanceY)))
				{
					this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x - this.petAttack2Distance);
					base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - this.petAttack2Distance, targetY, base.transform.position.z), this.petMovementSpeed);
				}
				else
				{
					this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x + this.petAttack2Distance);
					base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + this.petAttack2Distance, targetY, base.transform.position.z), this.petMovementSpeed);
				}
			}
		}
		else if (attackNumber == 3)
		{
			if (this.totalNumberSkill == 0f || this.isSkillBaseOnDistance)
			{
				if (inRange)
				{
					this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
					this.PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
				}
				else
				{
					if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
					{
						this.pet.state.SetAnimation(0, "Running", true);
						if (PhotonNetwork.connected)
						{
							base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
							{
								true,
								"Running",
								base.GetComponent<PhotonView>().viewID
							});
						}
					}
					if (this.pet.AnimationName.Equals("Running"))
					{
						this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
					}
					if (targetEnemy.transform.GetChild(0).position.x - this.petSkillDistance >= PlayerControllerParent.GetController().transform.parent.position.x - this.petMinusMovementDistance || (!PlayerControllerParent.GetController().player.skeleton.FlipX && (this.petPositionIndex == 1 || this.petPositionIndex == 2) && ((targetEnemy.transform.GetChild(0).position.x - this.petSkillDistance >= PlayerControllerParent.GetController().transform.parent.position.x + this.petMinusMovementDistance - this.petMovementDistance && targetEnemy.transform.GetChild(0).position.y - this.petSkillDistance >= PlayerControllerParent.GetController().transform.parent.position.y - this.petMinusMovementDistanceY) || targetEnemy.transform.GetChild(0).position.y - this.petSkillDistance >= PlayerControllerParent.GetController().transform.parent.position.y + this.petMinusMovementDistanceY - this.petMovementDistanceY)))
					{
						this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x - this.petSkillDistance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - this.petSkillDistance, targetY, base.transform.position.z), this.petMovementSpeed);
					}
					else
					{
						this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x + this.petSkillDistance);
						base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + this.petSkillDistance, targetY, base.transform.position.z), this.petMovementSpeed);
					}
				}
			}
			else if (inRange)
			{
				this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
				this.PetAttack(attackNumber, targetEnemy.transform.GetChild(0).gameObject, false, false);
			}
			else
			{
				if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
				{
					this.pet.state.SetAnimation(0, "Running", true);
					if (PhotonNetwork.connected)
					{
						base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
						{
							true,
							"Running",
							base.GetComponent<PhotonView>().viewID
						});
					}
				}
				if (this.pet.AnimationName.Equals("Running"))
				{
					this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
				}
				if (targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x - this.petMinusMovementDistance || (!PlayerControllerParent.GetController().player.skeleton.FlipX && (this.petPositionIndex == 1 || this.petPositionIndex == 2) && ((targetEnemy.transform.GetChild(0).position.x - 4f >= PlayerControllerParent.GetController().transform.parent.position.x + this.petMinusMovementDistance - this.petMovementDistance && targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y - this.petMinusMovementDistanceY) || targetEnemy.transform.GetChild(0).position.y - 4f >= PlayerControllerParent.GetController().transform.parent.position.y + this.petMinusMovementDistanceY - this.petMovementDistanceY)))
				{
					this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x - this.petSkillDistance);
					base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x - this.petSkillDistance, base.transform.position.y, base.transform.position.z), this.petMovementSpeed);
				}
				else
				{
					this.FaceToDestination(targetEnemy.transform.GetChild(0).position.x + this.petSkillDistance);
					base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(targetEnemy.transform.GetChild(0).position.x + this.petSkillDistance, base.transform.position.y, base.transform.position.z), this.petMovementSpeed);
				}
			}
		}
	}

	private void ChaseTarget()
	{
		if (base.transform.position.x < PlayerControllerParent.GetController().player.transform.parent.position.x)
		{
			this.FaceToDestination(PlayerControllerParent.GetController().player.transform.parent.position.x - this.petSkillDistance);
			if (this.totalNumberSkill == 0f)
			{
				if (base.transform.position.x >= PlayerControllerParent.GetController().player.transform.parent.position.x - this.petSkillDistance - 0.15f && base.transform.position.x <= PlayerControllerParent.GetController().player.transform.parent.position.x - this.petSkillDistance + 0.15f)
				{
					this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
					this.PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
				}
				else
				{
					if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
					{
						this.pet.state.SetAnimation(0, "Running", true);
						if (PhotonNetwork.connected)
						{
							base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
							{
								true,
								"Running",
								base.GetComponent<PhotonView>().viewID
							});
						}
					}
					if (this.pet.AnimationName.Equals("Running"))
					{
						this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
					}
					base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(PlayerControllerParent.GetController().player.transform.parent.position.x - this.petSkillDistance, base.transform.position.y, base.transform.position.z), this.petMovementSpeed);
				}
			}
			else if (base.transform.position.x >= PlayerControllerParent.GetController().player.transform.parent.position.x - this.petSkillDistance - 0.15f)
			{
				this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
				this.PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
			}
			else
			{
				if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
				{
					this.pet.state.SetAnimation(0, "Running", true);
					if (PhotonNetwork.connected)
					{
						base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
						{
							true,
							"Running",
							base.GetComponent<PhotonView>().viewID
						});
					}
				}
				if (this.pet.AnimationName.Equals("Running"))
				{
					this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
				}
				base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(PlayerControllerParent.GetController().player.transform.parent.position.x - this.petSkillDistance, base.transform.position.y, base.transform.position.z), this.petMovementSpeed);
			}
		}
		else
		{
			this.FaceToDestination(PlayerControllerParent.GetController().player.transform.parent.position.x + this.petSkillDistance);
			if (this.totalNumberSkill == 0f)
			{
				if (base.transform.position.x >= PlayerControllerParent.GetController().player.transform.parent.position.x + this.petSkillDistance - 0.15f && base.transform.position.x <= PlayerControllerParent.GetController().player.transform.parent.position.x + this.petSkillDistance + 0.15f)
				{
					this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
					this.PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
				}
				else
				{
					if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
					{
						this.pet.state.SetAnimation(0, "Running", true);
						if (PhotonNetwork.connected)
						{
							base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
							{
								true,
								"Running",
								base.GetComponent<PhotonView>().viewID
							});
						}
					}
					if (this.pet.AnimationName.Equals("Running"))
					{
						this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
					}
					base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(PlayerControllerParent.GetController().player.transform.parent.position.x + this.petSkillDistance, base.transform.position.y, base.transform.position.z), this.petMovementSpeed);
				}
			}
			else if (base.transform.position.x <= PlayerControllerParent.GetController().player.transform.parent.position.x + this.petSkillDistance + 0.15f)
			{
				this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Attack;
				this.PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
			}
			else
			{
				if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Running")
				{
					this.pet.state.SetAnimation(0, "Running", true);
					if (PhotonNetwork.connected)
					{
						base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
						{
							true,
							"Running",
							base.GetComponent<PhotonView>().viewID
						});
					}
				}
				if (this.pet.AnimationName.Equals("Running"))
				{
					this.pet.state.TimeScale = this.petMovementSpeedTimeScale;
				}
				base.transform.position = Vector3.MoveTowards(base.transform.position, new Vector3(PlayerControllerParent.GetController().player.transform.parent.position.x + this.petSkillDistance, base.transform.position.y, base.transform.position.z), this.petMovementSpeed);
			}
		}
	}

	/// <summary>
	/// Starts the chosen action. A 3 with the cooldown at exactly 0 casts the skill: it arms buff
	/// flags when the skill buffs anyone, restarts the cooldown, plays the skill sound, starts the
	/// bullet coroutines, plays Skill and schedules its completion. Any other number, including a 3
	/// whose skill is still cooling down, becomes a normal attack unless the pet is SupportBuff.
	/// </summary>
	public void PetAttack(int attackNumber, GameObject targetEnemy, bool isParent, bool isPlayerTarget = false)
	{
		// Facing is set first so that the flip InstantiateBullet reads for bullet direction
		// matches the target's side.
		this.FaceEnemy(targetEnemy);
		if (attackNumber == 3 && this.tempSkillCooldown == 0f)
		{
			// The premium branch also plays the "_Skill" sound name and always schedules
			// CompleteAnim; the standard branch adds the Treant and Malus cases.
			if (this.premiumCompanion)
			{
				if (this.skillBuffIncludeItself || this.skillBuffIncludeCompanion || this.skillBuffIncludePlayer)
				{
					this.FindAllAllies();
				}
				// Restarting the cooldown keeps tempSkillCooldown above 0, so ChooseAttackNumber
				// cannot pick the skill again until FixedGuildUpdate counts it back to 0.
				this.tempSkillCooldown = this.origSkillCooldown;
				this.PlaySFX(this.OriginalName + "Skill");
				this.PlaySFX(this.OriginalName + "_Skill");
				// With no skill hits configured, the cast only plays the animation and the sound.
				if (this.totalNumberSkill > 0f)
				{
					// Slugoom is handled apart: its collider goes off, and SetAttack moves the pet
					// onto the target at each hit instead of spawning bullets.
					if (!this.OriginalName.Equals("Slugoom"))
					{
						// Follow-position skills spawn a bullet series on each recipient: the pet
						// itself, every other equipped companion with HP left, the player, and the
						// target when the skill debuffs and the target is not the player.
						if (this.isBulletSkillFollowPosition)
						{
							if (this.skillBuffIncludeItself)
							{
								base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, base.gameObject, true, 0f));
							}
							if (this.skillBuffIncludeCompanion)
							{
								for (int i = 0; i < TestGeneratorParent.GetClass().petForestEquipped.Count; i++)
								{
									if (TestGeneratorParent.GetClass().petForestEquipped[i].GetComponent<Pet_Info>().tempPetHp > 0f && TestGeneratorParent.GetClass().petForestEquipped[i].GetComponent<Pet_ControlEvent>().petEquippedIndex != this.petEquippedIndex)
									{
										base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, TestGeneratorParent.GetClass().petForestEquipped[i], true, 0f));
									}
								}
							}
							if (this.skillBuffIncludePlayer)
							{
								base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, 0f));
							}
							if (this.skillDebuff && !isPlayerTarget)
							{
								base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, targetEnemy, isParent, 0f));
							}
						}
						else if (!this.isSkillBaseOnDistance)
						{
							base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, targetEnemy, isParent, 0f));
						}
						else if (base.transform.position.x > targetEnemy.transform.position.x)
						{
							base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, targetEnemy, isParent, base.transform.position.x - this.petSkillDistance));
						}
						else
						{
							base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, targetEnemy, isParent, base.transform.position.x + this.petSkillDistance));
						}
						// FireSerpent's collider stays off during its skill, and CompleteAnim
						// turns it back on.
						if (this.OriginalName.Equals("FireSerpent"))
						{
							base.GetComponent<CapsuleCollider>().enabled = false;
						}
					}
					else
					{
						base.GetComponent<CapsuleCollider>().enabled = false;
						base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, targetEnemy, isParent, 0f));
						// Optional repositioning beside the target at the configured time.
						if (this.frameForLastHitSkill > 0f)
						{
							base.StartCoroutine(this.SetLastHitForSkill(this.frameForLastHitSkill, targetEnemy));
						}
					}
				}
				this.pet.state.SetAnimation(0, "Skill", false);
				this.pet.state.TimeScale = 1f;
				if (PhotonNetwork.connected)
				{
					base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
					{
						false,
						"Skill",
						base.GetComponent<PhotonView>().viewID
					});
				}
				// Completion is timed on the Skill animation's length; it returns the pet to Clear
				// and releases the petUseSkill lock.
				base.StartCoroutine(this.CompleteAnim("Skill", 1f));
			}
			else
			{
				// Standard skills arm buff flags and restart the cooldown the same way as the
				// premium branch.
				if (this.skillBuffIncludeItself || this.skillBuffIncludeCompanion || this.skillBuffIncludePlayer)
				{
					this.FindAllAllies();
				}
				this.tempSkillCooldown = this.origSkillCooldown;
				this.PlaySFX(this.OriginalName + "Skill");
				if (this.totalNumberSkill > 0f)
				{
					if (!this.OriginalName.Equals("Slugoom"))
					{
						if (this.isBulletSkillFollowPosition)
						{
							if (this.skillBuffIncludeItself)
							{
								base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, base.gameObject, true, 0f));
							}
							if (this.skillBuffIncludeCompanion)
							{
								for (int j = 0; j < TestGeneratorParent.GetClass().petForestEquipped.Count; j++)
								{
									if (TestGeneratorParent.GetClass().petForestEquipped[j].GetComponent<Pet_Info>().tempPetHp > 0f && TestGeneratorParent.GetClass().petForestEquipped[j].GetComponent<Pet_ControlEvent>().petEquippedIndex != this.petEquippedIndex)
									{
										base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, TestGeneratorParent.GetClass().petForestEquipped[j], true, 0f));
									}
								}
							}
							if (this.skillBuffIncludePlayer)
							{
								base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, 0f));
							}
							if (this.skillDebuff && !isPlayerTarget)
							{
								base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, targetEnemy, isParent, 0f));
							}
						}
						else if (!this.isSkillBaseOnDistance)
						{
							base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, targetEnemy, isParent, 0f));
						}
						else if (base.transform.position.x > targetEnemy.transform.position.x)
						{
							base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, targetEnemy, isParent, base.transform.position.x - this.petSkillDistance));
						}
						else
						{
							base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, targetEnemy, isParent, base.transform.position.x + this.petSkillDistance));
						}
						if (this.OriginalName.Equals("FireSerpent"))
						{
							base.GetComponent<CapsuleCollider>().enabled = false;
						}
					}
					else
					{
						base.GetComponent<CapsuleCollider>().enabled = false;
						base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, targetEnemy, isParent, 0f));
						if (this.frameForLastHitSkill > 0f)
						{
							base.StartCoroutine(this.SetLastHitForSkill(this.frameForLastHitSkill, targetEnemy));
						}
					}
				}
				// Treant records its starting x, and after TreantSkill's delay it raises
				// isTreantWillMove.
				if (this.OriginalName.Equals("Treant"))
				{
					this.treanOrigPosition = base.transform.position.x;
					base.StartCoroutine(this.TreantSkill());
				}
				this.pet.state.SetAnimation(0, "Skill", false);
				this.pet.state.TimeScale = 1f;
				if (PhotonNetwork.connected)
				{
					base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
					{
						false,
						"Skill",
						base.GetComponent<PhotonView>().viewID
					});
				}
				// Malus gets no timed completion here; CompleteAnimCallDelay is the method in this
				// class that plays SkillEnd and then completes a named animation.
				if (!this.OriginalName.Equals("Malus"))
				{
					base.StartCoroutine(this.CompleteAnim("Skill", 1f));
				}
			}
		}
		else if (!this.petTypeName.Equals("SupportBuff"))
		{
			this.AttackNormal(attackNumber, targetEnemy, isParent);
		}
	}

	/// <summary>
	/// Plays a normal attack: 1 is Attack1 and any other number is Attack2. Bullets are scheduled
	/// only when that attack has hits configured. The animation, both sound name forms and a
	/// one-shot RPC always play, and CompleteAnim returns the pet to Clear after the animation's
	/// length.
	/// </summary>
	private void AttackNormal(int attackNumber, GameObject targetEnemy, bool isParent)
	{
		if (attackNumber == 1)
		{
			if (this.totalNumberAttack1 > 0f)
			{
				base.StartCoroutine(this.SetAttack("Attack1", this.totalNumberAttack1, this.frameForAttack1, targetEnemy, isParent, 0f));
			}
		}
		else if (this.totalNumberAttack2 > 0f)
		{
			base.StartCoroutine(this.SetAttack("Attack2", this.totalNumberAttack2, this.frameForAttack2, targetEnemy, isParent, 0f));
		}
		if (attackNumber == 1)
		{
			this.PlaySFX(this.OriginalName + "Attack1");
			this.PlaySFX(this.OriginalName + "_Attack1");
			this.pet.state.SetAnimation(0, "Attack1", false);
			this.pet.state.TimeScale = 1f;
			if (PhotonNetwork.connected)
			{
				base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
				{
					false,
					"Attack1",
					base.GetComponent<PhotonView>().viewID
				});
			}
			base.StartCoroutine(this.CompleteAnim("Attack1", 1f));
		}
		else
		{
			this.PlaySFX(this.OriginalName + "Attack2");
			this.PlaySFX(this.OriginalName + "_Attack2");
			this.pet.state.SetAnimation(0, "Attack2", false);
			this.pet.state.TimeScale = 1f;
			if (PhotonNetwork.connected)
			{
				base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
				{
					false,
					"Attack2",
					base.GetComponent<PhotonView>().viewID
				});
			}
			base.StartCoroutine(this.CompleteAnim("Attack2", 1f));
		}
	}

	/// <summary>
	/// Applies this pet's player buffs. Heals depend on the player being low; every other nonzero
	/// stat is added to the running total in GameInformation and recorded, with its duration, in
	/// the player controller's arrays at this pet's slot.
	/// </summary>
	public void CheckBuff()
	{
		// Example: with required 0.5, MaxHp 1000 and CurHp 400 the heal applies; an amount of 0.2
		// heals 200 to reach 600, while an amount of 150 heals 150. The result is capped at MaxHp.
		if (this.PetAdditionalHpToPlayer > 0f && this.PetHpRequiredToPlayer * GameInformation.MaxHp >= GameInformation.CurHp)
		{
			if (this.PetAdditionalHpToPlayer <= 1f)
			{
				GameInformation.CurHp += this.PetAdditionalHpToPlayer * GameInformation.MaxHp;
			}
			else
			{
				GameInformation.CurHp += this.PetAdditionalHpToPlayer;
			}
			if (GameInformation.CurHp > GameInformation.MaxHp)
			{
				GameInformation.CurHp = GameInformation.MaxHp;
			}
			// Online, the controller's own HP copy is updated too, before the HP bar refreshes.
			if (PhotonNetwork.connected)
			{
				PlayerControllerParent.GetController().playerHp = GameInformation.CurHp;
			}
			TestGeneratorParent.GetClass().HpSliderChange();
		}
		// Regen depends on the same low-HP test as the heal and is added to the global total; the
		// slot entries hold this pet's amount and duration.
		if (this.PetAdditionalHpRegenToPlayer > 0f && this.PetHpRegenRequiredToPlayer * GameInformation.MaxHp >= GameInformation.CurHp)
		{
			GameInformation.PetAdditionalHpRegenToPlayer += this.PetAdditionalHpRegenToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalHpRegenToPlayer[this.petEquippedIndex] = this.PetAdditionalHpRegenToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalHpRegenToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalHpRegenToPlayerDuration;
		}
		// Mana follows the same rules as health: a fraction of MaxMp up to 1, flat above that, and
		// capped at MaxMp.
		if (this.PetAdditionalMpToPlayer > 0f && this.PetMpRequiredToPlayer * GameInformation.MaxMp >= GameInformation.CurMp)
		{
			if (this.PetAdditionalMpToPlayer <= 1f)
			{
				GameInformation.CurMp += this.PetAdditionalMpToPlayer * GameInformation.MaxMp;
			}
			else
			{
				GameInformation.CurMp += this.PetAdditionalMpToPlayer;
			}
			if (GameInformation.CurMp > GameInformation.MaxMp)
			{
				GameInformation.CurMp = GameInformation.MaxMp;
			}
			TestGeneratorParent.GetClass().MpSliderChange();
		}
		if (this.PetAdditionalMpRegenToPlayer > 0f && this.PetMpRegenRequiredToPlayer * GameInformation.MaxMp >= GameInformation.CurMp)
		{
			GameInformation.PetAdditionalMpRegenToPlayer += this.PetAdditionalMpRegenToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalMpRegenToPlayer[this.petEquippedIndex] = this.PetAdditionalMpRegenToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalMpRegenToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalMpRegenToPlayerDuration;
		}
		// The remaining player buffs apply whenever they are nonzero, negative values included,
		// with no HP or MP condition.
		if (this.PetAdditionalAttackDamageToPlayer != 0f)
		{
			GameInformation.PetAdditionalAttackDamageToPlayer += this.PetAdditionalAttackDamageToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalAttackDamageToPlayer[this.petEquippedIndex] = this.PetAdditionalAttackDamageToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalAttackDamageToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalAttackDamageToPlayerDuration;
		}
		if (this.PetAdditionalAttackSpeedToPlayer != 0f)
		{
			GameInformation.PetAdditionalAttackSpeedToPlayer += this.PetAdditionalAttackSpeedToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalAttackSpeedToPlayer[this.petEquippedIndex] = this.PetAdditionalAttackSpeedToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalAttackSpeedToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalAttackSpeedToPlayerDuration;
		}
		if (this.PetAdditionalCritDamageToPlayer != 0f)
		{
			GameInformation.PetAdditionalCritDamageToPlayer += this.PetAdditionalCritDamageToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalCritDamageToPlayer[this.petEquippedIndex] = this.PetAdditionalCritDamageToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalCritDamageToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalCritDamageToPlayerDuration;
		}
		if (this.PetAdditionalCritRateToPlayer != 0f)
		{
			GameInformation.PetAdditionalCritRateToPlayer += this.PetAdditionalCritRateToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalCritRateToPlayer[this.petEquippedIndex] = this.PetAdditionalCritRateToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalCritRateToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalCritRateToPlayerDuration;
		}
		if (this.PetAdditionalSkillBonusDamageToPlayer != 0f)
		{
			GameInformation.PetAdditionalSkillBonusDamageToPlayer += this.PetAdditionalSkillBonusDamageToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalSkillBonusDamageToPlayer[this.petEquippedIndex] = this.PetAdditionalSkillBonusDamageToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalSkillBonusDamageToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalSkillBonusDamageToPlayerDuration;
		}
		if (this.PetAdditionalHitRateToPlayer != 0f)
		{
			GameInformation.PetAdditionalHitRateToPlayer += this.PetAdditionalHitRateToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalHitRateToPlayer[this.petEquippedIndex] = this.PetAdditionalHitRateToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalHitRateToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalHitRateToPlayerDuration;
		}
		if (this.PetAdditionalDefToPlayer != 0f)
		{
			GameInformation.PetAdditionalDefToPlayer += this.PetAdditionalDefToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalDefToPlayer[this.petEquippedIndex] = this.PetAdditionalDefToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalDefToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalDefToPlayerDuration;
		}
		if (this.PetAdditionalDodgeRateToPlayer != 0f)
		{
			GameInformation.PetAdditionalDodgeRateToPlayer += this.PetAdditionalDodgeRateToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalDodgeRateToPlayer[this.petEquippedIndex] = this.PetAdditionalDodgeRateToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalDodgeRateToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalDodgeRateToPlayerDuration;
		}
		if (this.PetAdditionalArmorPointsToPlayer != 0f)
		{
			GameInformation.PetAdditionalArmorPointsToPlayer += this.PetAdditionalArmorPointsToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalArmorPointsToPlayer[this.petEquippedIndex] = this.PetAdditionalArmorPointsToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalArmorPointsToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalArmorPointsToPlayerDuration;
		}
		if (this.PetAdditionalReturnDamageToPlayer != 0f)
		{
			GameInformation.PetAdditionalReturnDamageToPlayer += this.PetAdditionalReturnDamageToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalReturnDamageToPlayer[this.petEquippedIndex] = this.PetAdditionalReturnDamageToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalReturnDamageToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalReturnDamageToPlayerDuration;
		}
		if (this.PetAdditionalPoisonToPlayer != 0f)
		{
			GameInformation.PetAdditionalPoisonToPlayer += this.PetAdditionalPoisonToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalPoisonToPlayer[this.petEquippedIndex] = this.PetAdditionalPoisonToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalPoisonToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalPoisonToPlayerDuration;
		}
		if (this.PetAdditionalStunToPlayer != 0f)
		{
			GameInformation.PetAdditionalStunToPlayer += this.PetAdditionalStunToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalStunToPlayer[this.petEquippedIndex] = this.PetAdditionalStunToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalStunToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalStunToPlayerDuration;
		}
		if (this.PetAdditionalFreezeToPlayer != 0f)
		{
			GameInformation.PetAdditionalFreezeToPlayer += this.PetAdditionalFreezeToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalFreezeToPlayer[this.petEquippedIndex] = this.PetAdditionalFreezeToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalFreezeToPlayerDuration[this.petEquippedIndex] = this.PetAdditionalFreezeToPlayerDuration;
		}
		// Damage absorption is not stored per slot: the player controller keeps one absorbing
		// companion, so the latest pet to call this replaces any earlier one.
		if (this.PetAdditionalAbsorbDamageToPlayer != 0f)
		{
			PlayerControllerParent.GetController().absorbDamageCompanion = base.gameObject;
			PlayerControllerParent.GetController().tempPetAdditionalAbsorbDamageToPlayer = this.PetAdditionalAbsorbDamageToPlayer;
			PlayerControllerParent.GetController().tempPetAdditionalAbsorbDamageToPlayerDuration = this.PetAdditionalAbsorbDamageToPlayerDuration;
		}
	}

	/// <summary>
	/// Applies this pet's companion buffs to petBuffed and records each timed value and its
	/// duration in petBuffed's Pet_ControlEvent under this caster's slot.
	/// </summary>
	public void CheckBuffForCompanion(GameObject petBuffed)
	{
		// HP heals at once and is capped at the original HP. A value up to 1 is a fraction of it,
		// so 0.3 of 500 adds 150; larger values add flat points. No timed record is kept.
		if (this.PetAdditionalHpToCompanion != 0f)
		{
			if (this.PetAdditionalHpToCompanion <= 1f)
			{
				petBuffed.GetComponent<Pet_Info>().tempPetHp += this.PetAdditionalHpToCompanion * petBuffed.GetComponent<Pet_Info>().origPetHp;
			}
			else
			{
				petBuffed.GetComponent<Pet_Info>().tempPetHp += this.PetAdditionalHpToCompanion;
			}
			if (petBuffed.GetComponent<Pet_Info>().tempPetHp >= petBuffed.GetComponent<Pet_Info>().origPetHp)
			{
				petBuffed.GetComponent<Pet_Info>().tempPetHp = petBuffed.GetComponent<Pet_Info>().origPetHp;
			}
		}
		// Attack up to 9 scales the current min and max by the value, rounded: 0.2 on 50-80 adds
		// 10 and 16, giving 60-96. Larger values add flat points to both.
		if (this.PetAdditionalAttackToCompanion != 0f)
		{
			if (this.PetAdditionalAttackToCompanion <= 9f)
			{
				petBuffed.GetComponent<Pet_Info>().petAtkMin += Mathf.RoundToInt(this.PetAdditionalAttackToCompanion * petBuffed.GetComponent<Pet_Info>().petAtkMin);
				petBuffed.GetComponent<Pet_Info>().petAtkMax += Mathf.RoundToInt(this.PetAdditionalAttackToCompanion * petBuffed.GetComponent<Pet_Info>().petAtkMax);
			}
			else
			{
				petBuffed.GetComponent<Pet_Info>().petAtkMin += (int)this.PetAdditionalAttackToCompanion;
				petBuffed.GetComponent<Pet_Info>().petAtkMax += (int)this.PetAdditionalAttackToCompanion;
			}
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackToCompanion[this.petEquippedIndex] = this.PetAdditionalAttackToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackToCompanionDuration[this.petEquippedIndex] = this.PetAdditionalAttackToCompanionDuration;
		}
		if (this.PetAdditionalDefToCompanion != 0f)
		{
			if (this.PetAdditionalDefToCompanion <= 9f)
			{
				petBuffed.GetComponent<Pet_Info>().petDef += Mathf.RoundToInt(this.PetAdditionalDefToCompanion * petBuffed.GetComponent<Pet_Info>().petDef);
			}
			else
			{
				petBuffed.GetComponent<Pet_Info>().petDef += (int)this.PetAdditionalDefToCompanion;
			}
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalDefToCompanion[this.petEquippedIndex] = this.PetAdditionalDefToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalDefToCompanionDuration[this.petEquippedIndex] = this.PetAdditionalDefToCompanionDuration;
		}
		// Return damage only records the value and duration; no stat changes here.
		if (this.PetAdditionalReturnDamageToCompanion != 0f)
		{
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanion[this.petEquippedIndex] = this.PetAdditionalReturnDamageToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanionDuration[this.petEquippedIndex] = this.PetAdditionalReturnDamageToCompanionDuration;
		}
		// Speed buffs scale both the move step and the Running time scale by (1 + value).
		if (this.PetAdditionalMovementSpeedToCompanion != 0f)
		{
			petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeed += this.PetAdditionalMovementSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeed;
			petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale += this.PetAdditionalMovementSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalMovementSpeedToCompanion[this.petEquippedIndex] = this.PetAdditionalMovementSpeedToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalMovementSpeedToCompanionDuration[this.petEquippedIndex] = this.PetAdditionalMovementSpeedToCompanionDuration;
		}
		if (this.PetAdditionalAttackSpeedToCompanion != 0f)
		{
			petBuffed.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale += this.PetAdditionalAttackSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackSpeedToCompanion[this.petEquippedIndex] = this.PetAdditionalAttackSpeedToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackSpeedToCompanionDuration[this.petEquippedIndex] = this.PetAdditionalAttackSpeedToCompanionDuration;
		}
	}

	/// <summary>
	/// Applies this pet's enemy debuffs to monsterDebuffed and records them in its
	/// EnemyControlEvent under this caster's slot. When online, every changed field is broadcast
	/// through the PhotonView on the enemy's parent with OthersBuffered, so clients that join later
	/// get the same values.
	/// </summary>
	public void CheckDebuff(GameObject monsterDebuffed)
	{
		if (this.PetSubtractAttackToEnemy != 0f)
		{
			// Example: a base attack of 80 with 0.25 loses 20 and drops to 60; a value of 12
			// subtracts 12 flat.
			if (this.PetSubtractAttackToEnemy <= 9f)
			{
				monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack -= Mathf.RoundToInt(this.PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack);
				monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack -= Mathf.RoundToInt(this.PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack);
			}
			else
			{
				monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack -= (int)this.PetSubtractAttackToEnemy;
				monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack -= (int)this.PetSubtractAttackToEnemy;
			}
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemy[this.petEquippedIndex] = (int)this.PetSubtractAttackToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemyDuration[this.petEquippedIndex] = this.PetSubtractAttackToEnemyDuration;
			// Online, the new stat values and the whole slot arrays go to the enemy's parent
			// PhotonView as buffered RPCs.
			if (PhotonNetwork.connected)
			{
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempBaseEnemyAttack", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack
				});
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempMaxEnemyAttack", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack
				});
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackToEnemy", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemy
				});
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackToEnemyDuration", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemyDuration
				});
			}
		}
		if (this.PetSubtractDefToEnemy != 0f)
		{
			if (this.PetSubtractDefToEnemy <= 9f)
			{
				monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF -= Mathf.RoundToInt(this.PetSubtractDefToEnemy * monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF);
			}
			else
			{
				monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF -= (int)this.PetSubtractDefToEnemy;
			}
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemy[this.petEquippedIndex] = (int)this.PetSubtractDefToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemyDuration[this.petEquippedIndex] = this.PetSubtractDefToEnemyDuration;
			if (PhotonNetwork.connected)
			{
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempEnemyDEF", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF
				});
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractDefToEnemy", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemy
				});
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractDefToEnemyDuration", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemyDuration
				});
			}
		}
		// Speed debuffs cut both the move speed and its time scale by the fraction, so 0.3 leaves
		// 70%.
		if (this.PetSubtractMovementSpeedToEnemy != 0f)
		{
			monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeed -= this.PetSubtractMovementSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeed;
			monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale -= this.PetSubtractMovementSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale;
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemy[this.petEquippedIndex] = this.PetSubtractMovementSpeedToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemyDuration[this.petEquippedIndex] = this.PetSubtractMovementSpeedToEnemyDuration;
			if (PhotonNetwork.connected)
			{
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("EnemyMoveSpeed", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeed
				});
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("EnemyMoveSpeedTimescale", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale
				});
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractMovementSpeedToEnemy", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemy
				});
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractMovementSpeedToEnemyDuration", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemyDuration
				});
			}
		}
		// The attack speed debuff lowers only the enemy's attack time scale.
		if (this.PetSubtractAttackSpeedToEnemy != 0f)
		{
			monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale -= this.PetSubtractAttackSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale;
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemy[this.petEquippedIndex] = this.PetSubtractAttackSpeedToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemyDuration[this.petEquippedIndex] = this.PetSubtractAttackSpeedToEnemyDuration;
			if (PhotonNetwork.connected)
			{
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("EnemyAttackSpeedTimescale", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale
				});
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackSpeedToEnemy", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemy
				});
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackSpeedToEnemyDuration", PhotonTargets.OthersBuffered, new object[]
				{
					monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemyDuration
				});
			}
		}
	}

	private IEnumerator PetCutScene(GameObject destination, bool isParent)
	{
		TestGeneratorParent.GetClass().isPetDoingSkill = true;
		if (this.cutSceneAnimation == null)
		{
			if (EnemySpawn.enemySpawn.PetCutscenePool.Count > 0 && EnemySpawn.enemySpawn.PetCutscenePool.Find((GameObject x) => x.name.Equals(this.OriginalName)) != null)
			{
				this.cutSceneAnimation = EnemySpawn.enemySpawn.PetCutscenePool.Find((GameObject x) => x.name.Equals(this.OriginalName));
				this.cutSceneAnimation.gameObject.SetActive(true);
				EnemySpawn.enemySpawn.PetCutscenePool.Remove(EnemySpawn.enemySpawn.PetCutscenePool.Find((GameObject x) => x.name.Equals(this.OriginalName)));
			}
			else
			{
				this.cutSceneAnimation = UnityEngine.Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, this.OriginalName + "CutScene"));
			}
			this.cutSceneAnimation.name = this.OriginalName;
		}
		else
		{
			this.cutSceneAnimation.SetActive(true);
			this.cutSceneAnimation.transform.GetChild(0).gameObject.SetActive(true);
		}
		this.cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().Initialize(false);
		this.cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
		this.PlaySFX("CutSceneSFX");
		CameraShake.cameraShake.cameraShakeAnim.Stop();
		base.StartCoroutine(TestGeneratorParent.GetClass().DestroyObj(this.cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>(), this.cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName, this.cutsceneDelay, false));
		this.cutSceneAnimation.GetComponent<RectTransform>().SetParent(TestGeneratorParent.GetClass().petCutSceneCanvas.transform, false);
		this.cutSceneAnimation.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		this.cutSceneAnimation.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		this.cutSceneAnimation.GetComponent<RectTransform>().localPosition = Vector3.zero;
		Camera.main.orthographicSize = 4.5f;
		Camera.main.transform.localPosition = new Vector3(0f, 3.5f, Camera.main.transform.localPosition.z);
		PlayerControllerParent.GetController().cameraParentOrigPos = PlayerControllerParent.GetController().cameraParent.transform.position;
		if (this.pet.skeleton.FlipX)
		{
			this.cutSceneAnimation.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
			PlayerControllerParent.GetController().cameraParent.transform.position = new Vector3(base.transform.position.x + 4f, -3.2f, PlayerControllerParent.GetController().cameraParent.transform.position.z);
		}
		else
		{
			this.cutSceneAnimation.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			PlayerControllerParent.GetController().cameraParent.transform.position = new Vector3(base.transform.position.x - 4f, -3.2f, PlayerControllerParent.GetController().cameraParent.transform.position.z);
		}
		this.cutSceneAnimation.transform.SetSiblingIndex(0);
		yield return base.StartCoroutine(this.PetCutSceneIgnoreTimeScale());
		base.GetComponent<MeshRenderer>().sortingOrder = 2;
		if (this.totalNumberSkill > 0f)
		{
			if (this.isBulletSkillFollowPosition)
			{
				if (this.skillBuffIncludeItself)
				{
					base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, base.gameObject, true, 0f));
				}
				if (this.skillBuffIncludeCompanion)
				{
					for (int ie = 0; ie < TestGeneratorParent.GetClass().petForestEquipped.Count; ie++)
					{
						if (TestGeneratorParent.GetClass().petForestEquipped[ie].GetComponent<Pet_Info>().tempPetHp > 0f && TestGeneratorParent.GetClass().petForestEquipped[ie].GetComponent<Pet_ControlEvent>().petEquippedIndex != this.petEquippedIndex)
						{
							base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, TestGeneratorParent.GetClass().petForestEquipped[ie], true, 0f));
						}
					}
				}
				if (this.skillBuffIncludePlayer || this.skillDebuff)
				{
					base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, destination, isParent, 0f));
				}
			}
			else if (!this.isSkillBaseOnDistance)
			{
				base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, destination, isParent, 0f));
			}
			else if (base.transform.position.x > destination.transform.position.x)
			{
				base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, destination, isParent, base.transform.position.x - this.petSkillDistance));
			}
			else
			{
				base.StartCoroutine(this.SetAttack("Skill", this.totalNumberSkill, this.frameForSkill, destination, isParent, base.transform.position.x + this.petSkillDistance));
			}
			if (this.OriginalName.Equals("FireSerpent"))
			{
				base.GetComponent<CapsuleCollider>().enabled = false;
			}
		}
		this.pet.state.SetAnimation(0, "Skill", false);
		this.PlaySFX(this.OriginalName + "_Skill");
		Debug.Log(SoundManager.Instance.SFXVolume);
		this.PlaySFX(this.OriginalName + "Skill");
		this.pet.state.TimeScale = 1f;
		if (PhotonNetwork.connected)
		{
			base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
			{
				false,
				"Skill",
				base.GetComponent<PhotonView>().viewID
			});
		}
		base.StartCoroutine(this.CompleteAnim("Skill", 1f));
		yield return new WaitForSeconds(this.cutsceneDelay - 0.05f);
		base.GetComponent<MeshRenderer>().sortingOrder = 0;
		Camera.main.orthographicSize = 7.5f;
		PlayerControllerParent.GetController().cameraParent.transform.position = PlayerControllerParent.GetController().cameraParentOrigPos;
		yield break;
	}

	private IEnumerator PetCutSceneIgnoreTimeScale()
	{
		while (TestGeneratorParent.GetClass().petCutSceneCanvas.transform.childCount > 0 && TestGeneratorParent.GetClass().petCutSceneCanvas.transform.GetChild(0).GetChild(0).gameObject.activeInHierarchy)
		{
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// After frameAtk seconds, places this pet one attack-1 range from destination on the side
	/// given by destination's skeleton flip, and matches the pet's own flip. With destination at
	/// 50, range 40 and flip set, the pet goes to 10. destination must carry a SkeletonAnimation.
	/// </summary>
	private IEnumerator SetLastHitForSkill(float frameAtk, GameObject destination)
	{
		yield return new WaitForSeconds(frameAtk);
		if (destination.GetComponent<SkeletonAnimation>().skeleton.FlipX)
		{
			base.transform.position = new Vector3(destination.transform.position.x - this.petAttack1Distance, base.transform.position.y, base.transform.position.z);
			this.pet.skeleton.FlipX = true;
		}
		else
		{
			base.transform.position = new Vector3(destination.transform.position.x + this.petAttack1Distance, base.transform.position.y, base.transform.position.z);
			this.pet.skeleton.FlipX = false;
		}
		yield break;
	}

	/// <summary>
	/// Fires one hit per configured count: counter runs from 1 while it is at most totNumAttack,
	/// waiting frameAtk[counter - 1] before each hit. Normal attacks divide the wait by
	/// petAttackSpeedTimeScale, so 0.5 s at time scale 1.25 waits 0.4 s; skills use the raw times.
	/// </summary>
	private IEnumerator SetAttack(string attackAnim, float totNumAttack, List<float> frameAtk, GameObject destination, bool isParent, float baseOnDistance = 0f)
	{
		int counter = 1;
		while (counter <= totNumAttack)
		{
			if (!attackAnim.Contains("Skill"))
			{
				yield return new WaitForSeconds(frameAtk[counter - 1] * (1f / this.petAttackSpeedTimeScale));
			}
			else
			{
				yield return new WaitForSeconds(frameAtk[counter - 1]);
			}
			// Slugoom's hits move the pet to destination's x instead of spawning a bullet.
			if (this.OriginalName.Equals("Slugoom"))
			{
				base.transform.position = new Vector3(destination.transform.position.x, base.transform.position.y, base.transform.position.z);
			}
			else
			{
				this.InstantiateBullet(attackAnim, destination, counter, baseOnDistance);
				// Remote copies receive each hit by RPC. isParent selects whether the view id
				// comes from destination itself or from the nearest PhotonView found by
				// GetComponentInParent.
				if (PhotonNetwork.connected)
				{
					if (isParent)
					{
						base.GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, new object[]
						{
							attackAnim,
							destination.GetComponent<PhotonView>().viewID,
							counter,
							isParent,
							baseOnDistance,
							base.GetComponent<PhotonView>().viewID
						});
					}
					else
					{
						base.GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, new object[]
						{
							attackAnim,
							destination.GetComponentInParent<PhotonView>().viewID,
							counter,
							isParent,
							baseOnDistance,
							base.GetComponent<PhotonView>().viewID
						});
					}
				}
			}
			counter++;
		}
		yield break;
	}

	/// <summary>
	/// Spawns up to two projectiles for one hit, taken from GuildGenerator's pool or built from the
	/// asset bundle, and configures them from this pet's state. The first spawns when hasSkill1 is
	/// set without disRegardSkill1, or when disRegardSkill1 is set and the hit is not a skill. The
	/// second spawns only for skill hits of a pet with hasSkill2.
	/// </summary>
	public void InstantiateBullet(string attackAnim, GameObject destination, int counter, float baseOnDistance = 0f)
	{
		if ((this.hasSkill1 && !this.disRegardSkill1) || (this.disRegardSkill1 && !attackAnim.Contains("Skill")))
		{
			// The bullet name is this object's name without its first 2 and last 7 characters,
			// with digits, hyphens and whitespace then removed: "P_Foo 2(Clone)" gives "Foo 2" and
			// then "Foo". The object name must be at least 9 characters long.
			string rawName = this.name.Substring(2, this.name.Length - 9);
			string bulletName = Regex.Replace(rawName, "[\\d-]", string.Empty);
			bulletName = Regex.Replace(bulletName, "\\s", string.Empty);
			GameObject bullet;
			// A pooled bullet matches when its name minus the last 7 characters equals
			// "<name>BulletForest", as with "FooBulletForest(Clone)". The first match is
			// reactivated and taken out of the pool.
			if (GuildGenerator.guildGenerator.monsterBulletPool.Count > 0 && GuildGenerator.guildGenerator.monsterBulletPool.Find((GameObject x) => x.name.Substring(0, x.name.Length - 7).Equals(bulletName + "BulletForest")) != null)
			{
				bullet = GuildGenerator.guildGenerator.monsterBulletPool.Find((GameObject x) => x.name.Substring(0, x.name.Length - 7).Equals(bulletName + "BulletForest"));
				bullet.gameObject.SetActive(true);
				GuildGenerator.guildGenerator.monsterBulletPool.Remove(GuildGenerator.guildGenerator.monsterBulletPool.Find((GameObject x) => x.name.Substring(0, x.name.Length - 7).Equals(bulletName + "BulletForest")));
			}
			else
			{
				bullet = UnityEngine.Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, bulletName + "BulletForest"), base.gameObject.transform.position, Quaternion.identity);
			}
			// Order 2 draws the bullet above the pet, whose renderer CompleteAnim keeps at 1.
			bullet.GetComponent<MeshRenderer>().sortingOrder = 2;
			bullet.transform.localScale = new Vector3(15f, 15f, 15f);
			bullet.GetComponent<EnemyBullet>().PetDamageName = bulletName;
			// Copying the pet's tag and setting ParentCompanion let hit handling tell which side
			// fired and find the caster, as OnTriggerEnter does to apply companion buffs.
			bullet.tag = base.tag;
			bullet.GetComponent<PetDamage>().ParentCompanion = base.gameObject;
			bullet.GetComponent<EnemyBullet>().isFromPet = true;
			// The bullet is parented to the pet and starts at its position, offset slightly on z.
			bullet.transform.parent = base.transform;
			bullet.transform.localPosition = new Vector3(0f, 0f, -0.1f);
			// These are reset on every spawn because a pooled bullet may still hold the values of
			// its previous use.
			bullet.GetComponent<EnemyBullet>().hasSkill1 = false;
			bullet.GetComponent<EnemyBullet>().hasSkill2 = false;
			bullet.GetComponent<EnemyBullet>().baseOnDurationValue = 0f;
			if (attackAnim.Contains("Attack1"))
			{
				bullet.GetComponent<SkeletonAnimation>().loop = false;
				// Hit 1, or any hit when per-hit animations are off, uses the base name; otherwise
				// the counter is appended, so hit 3 plays "Attack13".
				if (counter == 1 || !this.attack1Different)
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim;
				}
				else
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
				}
				// The sign of the travel distance follows facing. FaceToDestination sets FlipX
				// when the destination lies at larger x, so a flipped pet sends bullets toward
				// positive x.
				if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX)
				{
					bullet.GetComponent<EnemyBullet>().distance = this.petAttack1Distance;
				}
				else
				{
					bullet.GetComponent<EnemyBullet>().distance = -this.petAttack1Distance;
				}
				// Hilera's normal-attack bullets use a fixed speed of 0.5.
				if (bulletName.Equals("Hilera"))
				{
					bullet.GetComponent<EnemyBullet>().bulletSpeed = 0.5f;
				}
			}
			else if (attackAnim.Contains("Attack2"))
			{
				bullet.GetComponent<SkeletonAnimation>().loop = false;
				if (counter == 1 || !this.attack2Different)
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim;
				}
				else
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
				}
				if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX)
				{
					bullet.GetComponent<EnemyBullet>().distance = this.petAttack2Distance;
				}
				else
				{
					bullet.GetComponent<EnemyBullet>().distance = -this.petAttack2Distance;
				}
				if (bulletName.Equals("Hilera"))
				{
					bullet.GetComponent<EnemyBullet>().bulletSpeed = 0.5f;
				}
			}
			else if (attackAnim.Contains("Skill"))
			{
				bullet.GetComponent<SkeletonAnimation>().loop = false;
				// Hillary's skill bullet loops for 12 seconds; Alexia's loops for the
				// absorb-damage duration that Start shares with remote copies.
				if (bulletName.Equals("Hillary"))
				{
					bullet.GetComponent<SkeletonAnimation>().loop = true;
					bullet.GetComponent<EnemyBullet>().baseOnDurationValue = 12f;
				}
				else if (bulletName.Equals("Alexia"))
				{
					bullet.GetComponent<SkeletonAnimation>().loop = true;
					bullet.GetComponent<EnemyBullet>().baseOnDurationValue = this.PetAdditionalAbsorbDamageToPlayerDuration;
				}
				if (counter == 1 || !this.skillDifferent)
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim;
				}
				else
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
				}
				if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX)
				{
					bullet.GetComponent<EnemyBullet>().distance = this.petSkillDistance;
				}
				else
				{
					bullet.GetComponent<EnemyBullet>().distance = -this.petSkillDistance;
				}
				bullet.GetComponent<EnemyBullet>().hasSkill1 = true;
				bullet.GetComponent<EnemyBullet>().isBulletSkillFollowPosition = this.isBulletSkillFollowPosition;
				// FireSerpent jumps to the target's x at each skill hit.
				if (this.OriginalName.Equals("FireSerpent"))
				{
					base.transform.position = new Vector3(destination.transform.position.x, base.transform.position.y, base.transform.position.z);
				}
				else if (bulletName.Equals("Hilera"))
				{
					// Hilera's skill bullet moves at 0.2 and is told which animation to complete.
					bullet.GetComponent<EnemyBullet>().bulletSpeed = 0.2f;
					bullet.GetComponent<EnemyBullet>().CompleteAnimation(bullet.GetComponent<SkeletonAnimation>().AnimationName);
				}
			}
			bullet.GetComponent<EnemyBullet>().enemy = base.gameObject;
			bullet.GetComponent<EnemyBullet>().characterEnemy = destination;
			bullet.GetComponent<EnemyBullet>().isSkillBaseOnDistance = this.isSkillBaseOnDistance;
			// Distance-based hits step one unit further per hit in the facing direction: a base of
			// 40 on a flipped pet gives 40, 41 and 42 for hits 1 to 3, and 40, 39 and 38
			// otherwise.
			if (this.isSkillBaseOnDistance)
			{
				if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX)
				{
					bullet.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance + counter - 1f;
				}
				else
				{
					bullet.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance - counter + 1f;
				}
			}
			bullet.GetComponent<EnemyBullet>().CheckDirectAttack();
			if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX)
			{
				bullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
			}
			else
			{
				bullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
			}
			// Records the pet's x at firing time, and only after that lets the bullet move.
			bullet.GetComponent<EnemyBullet>().origPosition = base.transform.position.x;
			bullet.GetComponent<EnemyBullet>().canMove = true;
		}
		// Second projectile for skill hits. It uses the same pooling as the first, but at unit
		// scale, with a "Skill2" animation on the first hit, hasSkill2 set, and the base distance
		// without per-hit stepping.
		if (this.hasSkill2 && attackAnim.Contains("Skill"))
		{
			string rawName = this.name.Substring(2, this.name.Length - 9);
			// Digits, hyphens and whitespace are stripped as for the first bullet, so both use the
			// same "<name>BulletForest" prefab.
			string bulletName = Regex.Replace(rawName, "[\\d-]", string.Empty);
			bulletName = Regex.Replace(bulletName, "\\s", string.Empty);
			GameObject bullet;
			if (GuildGenerator.guildGenerator.monsterBulletPool.Count > 0 && GuildGenerator.guildGenerator.monsterBulletPool.Find((GameObject x) => x.name.Substring(0, x.name.Length - 7).Equals(bulletName + "BulletForest")) != null)
			{
				bullet = GuildGenerator.guildGenerator.monsterBulletPool.Find((GameObject x) => x.name.Substring(0, x.name.Length - 7).Equals(bulletName + "BulletForest"));
				bullet.gameObject.SetActive(true);
				GuildGenerator.guildGenerator.monsterBulletPool.Remove(GuildGenerator.guildGenerator.monsterBulletPool.Find((GameObject x) => x.name.Substring(0, x.name.Length - 7).Equals(bulletName + "BulletForest")));
			}
			else
			{
				bullet = UnityEngine.Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, bulletName + "BulletForest"), base.gameObject.transform.position, Quaternion.identity);
			}
			bullet.GetComponent<MeshRenderer>().sortingOrder = 2;
			bullet.GetComponent<EnemyBullet>().PetDamageName = bulletName;
			bullet.tag = base.tag;
			bullet.GetComponent<PetDamage>().ParentCompanion = base.gameObject;
			bullet.GetComponent<EnemyBullet>().isFromPet = true;
			bullet.transform.parent = base.transform;
			bullet.transform.localScale = Vector3.one;
			bullet.transform.localPosition = new Vector3(0f, 0f, -0.1f);
			bullet.GetComponent<EnemyBullet>().hasSkill1 = false;
			bullet.GetComponent<EnemyBullet>().hasSkill2 = false;
			bullet.GetComponent<EnemyBullet>().baseOnDurationValue = 0f;
			if (attackAnim.Contains("Attack1"))
			{
				bullet.GetComponent<SkeletonAnimation>().loop = false;
				if (counter == 1 || !this.attack1Different)
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim;
				}
				else
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
				}
				if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX)
				{
					bullet.GetComponent<EnemyBullet>().distance = this.petAttack1Distance;
				}
				else
				{
					bullet.GetComponent<EnemyBullet>().distance = -this.petAttack1Distance;
				}
			}
			else if (attackAnim.Contains("Attack2"))
			{
				bullet.GetComponent<SkeletonAnimation>().loop = false;
				if (counter == 1 || !this.attack2Different)
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim;
				}
				else
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
				}
				if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX)
				{
					bullet.GetComponent<EnemyBullet>().distance = this.petAttack2Distance;
				}
				else
				{
					bullet.GetComponent<EnemyBullet>().distance = -this.petAttack2Distance;
				}
			}
			else if (attackAnim.Contains("Skill"))
			{
				bullet.GetComponent<SkeletonAnimation>().loop = false;
				if (bulletName.Equals("Hillary"))
				{
					bullet.GetComponent<SkeletonAnimation>().loop = true;
					bullet.GetComponent<EnemyBullet>().baseOnDurationValue = 12f;
				}
				else if (bulletName.Equals("Alexia"))
				{
					bullet.GetComponent<SkeletonAnimation>().loop = true;
					bullet.GetComponent<EnemyBullet>().baseOnDurationValue = this.PetAdditionalAbsorbDamageToPlayerDuration;
				}
				if (counter == 1 || !this.skillDifferent)
				{
					// "Skill" + 2 forms "Skill2", which the second bullet plays on hit 1 or
					// whenever per-hit skill animations are off.
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + 2;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim + 2;
				}
				else
				{
					bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
					bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
				}
				if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX)
				{
					bullet.GetComponent<EnemyBullet>().distance = this.petSkillDistance;
				}
				else
				{
					bullet.GetComponent<EnemyBullet>().distance = -this.petSkillDistance;
				}
				bullet.GetComponent<EnemyBullet>().hasSkill2 = true;
				bullet.GetComponent<EnemyBullet>().isBulletSkillFollowPosition = this.isBulletSkillFollowPosition;
			}
			bullet.GetComponent<EnemyBullet>().enemy = base.gameObject;
			bullet.GetComponent<EnemyBullet>().characterEnemy = destination;
			bullet.GetComponent<EnemyBullet>().isSkillBaseOnDistance = this.isSkillBaseOnDistance;
			if (this.isSkillBaseOnDistance)
			{
				bullet.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance;
			}
			bullet.GetComponent<EnemyBullet>().CheckDirectAttack();
			if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX)
			{
				bullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
			}
			else
			{
				bullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
			}
			bullet.GetComponent<EnemyBullet>().origPosition = base.transform.position.x;
			bullet.GetComponent<EnemyBullet>().canMove = true;
		}
	}

	/// <summary>
	/// Plays SkillEnd once and mirrors it. It then schedules a completion timed on the animation
	/// named by DoneAnim, and that name decides the state CompleteAnim restores.
	/// </summary>
	public void CompleteAnimCallDelay(string DoneAnim)
	{
		this.pet.state.SetAnimation(0, "SkillEnd", false);
		this.pet.state.TimeScale = 1f;
		if (PhotonNetwork.connected)
		{
			base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
			{
				false,
				"SkillEnd",
				base.GetComponent<PhotonView>().viewID
			});
		}
		base.StartCoroutine(this.CompleteAnim(DoneAnim, 1f));
	}

	/// <summary>
	/// Finishes an action after its animation. It waits for DoneAnim's length, restores the
	/// renderer order to 1, clears the idle-or-wander latch, releases the petUseSkill lock, forgets
	/// the chosen attack and target, and sets the next state from the first three letters of the
	/// name. DoneAnim needs at least 3 characters.
	/// </summary>
	private IEnumerator CompleteAnim(string DoneAnim, float divisor = 1f)
	{
		TestGeneratorParent.GetClass().isPetDoingSkill = true;
		yield return base.StartCoroutine(this.CompleteAnimTimeScale(DoneAnim, divisor));
		if (base.GetComponent<MeshRenderer>().sortingOrder != 1)
		{
			base.GetComponent<MeshRenderer>().sortingOrder = 1;
		}
		// Clearing isRandomStandby lets FixedGuildUpdate make a new idle-or-wander choice on its
		// next Clear step.
		this.isRandomStandby = false;
		this.randomStandby = 0;
		// Any "Ski..." animation, or any other end while the skill is still chosen (a hit on the
		// way to the target), releases the shared petUseSkill lock taken in ChooseAttackNumber,
		// letting another companion cast.
		if (DoneAnim.Substring(0, 3).Equals("Ski") || this.randomAttack == 3)
		{
			TestGeneratorParent.GetClass().petUseSkill = false;
		}
		this.randomAttack = 0;
		this.targetEnemy = null;
		// The prefixes "Hit", "Att" and "Ski" return the pet to Clear and re-enable FireSerpent's
		// collider. Dying and Exit deactivate the object, and a summon is also reset to Clear.
		if (DoneAnim.Substring(0, 3).Equals("Hit") || DoneAnim.Substring(0, 3).Equals("Att") || DoneAnim.Substring(0, 3).Equals("Ski"))
		{
			if (this.OriginalName.Equals("FireSerpent"))
			{
				base.GetComponent<CapsuleCollider>().enabled = true;
			}
			this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Clear;
		}
		else if (DoneAnim == "Dying" || DoneAnim == "Exit")
		{
			base.gameObject.SetActive(false);
			if (this.isSummon)
			{
				this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Clear;
			}
		}
		// Only a finished "Skill" clears the scene's isPetDoingSkill flag and the per-pet skill
		// kill counters.
		if (DoneAnim == "Skill")
		{
			TestGeneratorParent.GetClass().isPetDoingSkill = false;
			TestGeneratorParent.GetClass().pet1Skillkill = 0;
			TestGeneratorParent.GetClass().pet2Skillkill = 0;
			TestGeneratorParent.GetClass().pet3Skillkill = 0;
			TestGeneratorParent.GetClass().pet4Skillkill = 0;
		}
		yield break;
	}

	/// <summary>
	/// Waits while the accumulated time is at most the animation's duration divided by divisor.
	/// Time is added only while the pet's Spine time scale is nonzero, so a frozen pet does not
	/// finish early. A 1.2 s animation with divisor 1 ends on the first frame after 1.2 s has built
	/// up. The skeleton data must contain an animation named DoneAnim.
	/// </summary>
	private IEnumerator CompleteAnimTimeScale(string DoneAnim, float divisor = 1f)
	{
		float time = 0f;
		while (base.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor >= time)
		{
			if (this.pet.timeScale != 0f)
			{
				time += Time.deltaTime;
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// This pet's damage numbers are white, at size 30 and height 0.
	/// </summary>
	public void InstantiateDamageText(int totalEnemyDamage)
	{
		this.StartText(Color.white, this.spawnPointMonsterText.transform.position, 30, 0, totalEnemyDamage);
	}

	/// <summary>
	/// Applies incoming damage. A premium pet whose cutscene is the canvas's first child takes
	/// none. Outside a skill animation the pet switches to Hit and stops all its coroutines;
	/// summons react this way only while their timer runs. HP then drops, the number and a random
	/// hit effect show locally and by RPC, and the pet either dies or plays Hit1 or Hit2 and
	/// updates its HP bar.
	/// </summary>
	public void PetTakeDamage(GameObject enemy, int totalEnemyDamage)
	{
		if (this.premiumCompanion && TestGeneratorParent.GetClass().petCutSceneCanvas.transform.childCount > 0 && TestGeneratorParent.GetClass().petCutSceneCanvas.transform.GetChild(0).name.Equals(this.OriginalName))
		{
			return;
		}
		// Zero or negative damage also becomes 1, so a hit always shows a number rather than
		// "Miss".
		if (totalEnemyDamage <= 1)
		{
			totalEnemyDamage = 1;
		}
		// A hit never interrupts a skill animation, but its damage still lands.
		if (!this.pet.AnimationName.Contains("Skill"))
		{
			if (!this.isSummon)
			{
				this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Hit;
				// StopAllCoroutines cancels pending SetAttack hits and the CompleteAnim of the
				// interrupted action, so the Hit completion started below is what returns the pet
				// to Clear.
				base.StopAllCoroutines();
			}
			else if (this.summonTime > 0f)
			{
				this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Hit;
				base.StopAllCoroutines();
			}
		}
		base.GetComponent<Pet_Info>().tempPetHp -= totalEnemyDamage;
		TestGeneratorParent.GetClass().isPetNoTakenDamage = 0;
		this.InstantiateDamageText(totalEnemyDamage);
		if (PhotonNetwork.connected)
		{
			base.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, new object[]
			{
				totalEnemyDamage,
				base.GetComponent<PhotonView>().viewID
			});
		}
		// Integer Random.Range(1, 3) picks hit effect 1 or 2.
		int hitEffectIndex = UnityEngine.Random.Range(1, 3);
		base.StartCoroutine(TestGeneratorParent.GetClass().CompleteHitAnimation(enemy, base.gameObject, "Hit Effect " + hitEffectIndex, this.hitEffect.gameObject, false));
		base.StartCoroutine(this.HitEffectsDelay(hitEffectIndex));
		if (PhotonNetwork.connected)
		{
			base.GetComponent<PhotonView>().RPC("HitEffectsDelay", PhotonTargets.Others, new object[]
			{
				hitEffectIndex,
				base.GetComponent<PhotonView>().viewID
			});
		}
		if (base.GetComponent<Pet_Info>().tempPetHp <= 0f)
		{
			// A pet dying while its skill is chosen releases the shared skill lock at once, rather
			// than after the Dying animation.
			if (this.randomAttack == 3)
			{
				TestGeneratorParent.GetClass().petUseSkill = false;
			}
			this.ChangeForegroundHp(0f, true);
			if (PhotonNetwork.connected)
			{
				base.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, new object[]
				{
					0f,
					true,
					base.GetComponent<PhotonView>().viewID
				});
			}
			this.PetDyingAnim();
		}
		else
		{
			if (!this.pet.AnimationName.Contains("Skill"))
			{
				// Integer Random.Range(0, 2) chooses Hit1 or Hit2; CompleteAnim then returns the
				// pet to Clear after it.
				int hitAnim = UnityEngine.Random.Range(0, 2);
				if (hitAnim == 0)
				{
					this.pet.state.SetAnimation(0, "Hit1", false);
					this.pet.state.TimeScale = 1f;
					if (PhotonNetwork.connected)
					{
						base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
						{
							false,
							"Hit1",
							base.GetComponent<PhotonView>().viewID
						});
					}
					base.StartCoroutine(this.CompleteAnim("Hit1", 1f));
				}
				else
				{
					this.pet.state.SetAnimation(0, "Hit2", false);
					this.pet.state.TimeScale = 1f;
					if (PhotonNetwork.connected)
					{
						base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
						{
							false,
							"Hit2",
							base.GetComponent<PhotonView>().viewID
						});
					}
					base.StartCoroutine(this.CompleteAnim("Hit2", 1f));
				}
				this.PlaySFX(this.OriginalName + "_Damage");
			}
			// The HP bar fill is current HP over original HP, so 300 of 1200 gives 0.25;
			// SliderHpOff receives the same ratio.
			double hpRatio = base.GetComponent<Pet_Info>().tempPetHp / base.GetComponent<Pet_Info>().origPetHp;
			this.ChangeForegroundHp((float)hpRatio, true);
			if (PhotonNetwork.connected)
			{
				base.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, new object[]
				{
					(float)hpRatio,
					true,
					base.GetComponent<PhotonView>().viewID
				});
			}
			base.StartCoroutine(base.GetComponent<Pet_Info>().SliderHpOff((float)hpRatio, 2f));
		}
	}

	/// <summary>
	/// The fill is set only when the bar is shown; active toggles the bar's parent object.
	/// </summary>
	public void ChangeForegroundHp(float fillAmount, bool active)
	{
		if (active)
		{
			base.GetComponent<Pet_Info>().foregroundHp.GetComponent<Image>().fillAmount = fillAmount;
		}
		base.GetComponent<Pet_Info>().foregroundHp.transform.parent.gameObject.SetActive(active);
	}

	/// <summary>
	/// Returns part of a hit to its source when the roll exceeds 0.15 on a 0.01 to 1 range, about
	/// 86% of the time. The amount is the reflection bonus plus the incoming damage minus this
	/// pet's rounded defence: bonus 10, hit 50 and defence 20 + 5 give 35. Forest aims at an
	/// EnemyInfo enemy, otherwise at another companion's Pet_ControlEvent.
	/// </summary>
	public void DamageReflect(GameObject enemy, int totalEnemyDamage, bool Forest = true)
	{
		float chance = UnityEngine.Random.Range(0.01f, 1f);
		if (chance > 0.15f)
		{
			int damage = Mathf.RoundToInt(this.pet_Info.DamageReflection + (totalEnemyDamage - Mathf.RoundToInt(this.pet_Info.petDef + this.pet_Info.Defence)));
			if (Forest)
			{
				enemy.GetComponent<EnemyInfo>().EnemyTakeDamage(damage, 1, 0);
				enemy.GetComponent<EnemyInfo>().InstantiateDamageText(damage, "ReturnDamage");
			}
			else
			{
				enemy.GetComponent<Pet_ControlEvent>().PetTakeDamage(enemy, damage);
				enemy.GetComponent<Pet_ControlEvent>().InstantiateDamageText(damage);
			}
		}
	}

	/// <summary>
	/// Starts death. It starts SliderHpOff with 0 and 2, disables the collider, and sets Dying,
	/// which stops Update and leaves FixedGuildUpdate idle. It then removes the pet from the
	/// equipped list, plays Dying, and leaves CompleteAnim to deactivate the object afterwards.
	/// </summary>
	public void PetDyingAnim()
	{
		base.StartCoroutine(base.GetComponent<Pet_Info>().SliderHpOff(0f, 2f));
		base.GetComponent<CapsuleCollider>().enabled = false;
		this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Dying;
		// Removal from petForestEquipped keeps the skill loops over equipped pets from reaching
		// this one.
		TestGeneratorParent.GetClass().petForestEquipped.Remove(base.gameObject);
		this.pet.state.SetAnimation(0, "Dying", false);
		this.pet.state.TimeScale = 1f;
		if (PhotonNetwork.connected)
		{
			base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
			{
				false,
				"Dying",
				base.GetComponent<PhotonView>().viewID
			});
		}
		base.StartCoroutine(this.CompleteAnim("Dying", 1f));
		this.PlaySFX(this.OriginalName + "_Die");
	}

	/// <summary>
	/// Same teardown as PetDyingAnim, used when summonTime runs out, with the Exit animation and no
	/// death sound.
	/// </summary>
	public void PetExitAnim()
	{
		base.StartCoroutine(base.GetComponent<Pet_Info>().SliderHpOff(0f, 2f));
		base.GetComponent<CapsuleCollider>().enabled = false;
		this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Dying;
		TestGeneratorParent.GetClass().petForestEquipped.Remove(base.gameObject);
		this.pet.state.SetAnimation(0, "Exit", false);
		this.pet.state.TimeScale = 1f;
		if (PhotonNetwork.connected)
		{
			base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
			{
				false,
				"Exit",
				base.GetComponent<PhotonView>().viewID
			});
		}
		base.StartCoroutine(this.CompleteAnim("Exit", 1f));
	}

	/// <summary>
	/// One frame later, shows the hit flash, reactivating it if needed. It restarts the flash by
	/// switching to "Empty" first, so the next assignment changes the name even when the same
	/// effect played last.
	/// </summary>
	public IEnumerator HitEffectsDelay(int randHitEffect)
	{
		yield return null;
		if (!this.hitEffect.gameObject.activeInHierarchy)
		{
			this.hitEffect.gameObject.SetActive(true);
			this.hitEffect.enabled = true;
			this.hitEffect.GetComponent<MeshRenderer>().enabled = true;
		}
		this.hitEffect.AnimationName = "Empty";
		this.hitEffect.loop = false;
		this.hitEffect.AnimationName = "Hit Effect " + randHitEffect;
		yield break;
	}

	/// <summary>
	/// Waits a fixed 1.533333 s after the Treant's skill starts, then raises isTreantWillMove.
	/// </summary>
	private IEnumerator TreantSkill()
	{
		yield return new WaitForSeconds(1.533333f);
		this.isTreantWillMove = true;
		yield break;
	}

	/// <summary>
	/// Arms buff flags before a buffing skill lands. It sets this pet's own slot on itself when it
	/// buffs itself, this pet's slot on every other equipped companion when it buffs companions,
	/// and isPetWillBuffPlayer when it buffs the player. This class's OnTriggerEnter consumes such
	/// a flag once when the skill object touches the pet.
	/// </summary>
	public void FindAllAllies()
	{
		for (int i = 0; i < TestGeneratorParent.GetClass().petForestEquipped.Count; i++)
		{
			if (TestGeneratorParent.GetClass().petForestEquipped[i].GetComponent<Pet_ControlEvent>().petEquippedIndex == this.petEquippedIndex)
			{
				if (this.skillBuffIncludeItself)
				{
					this.isPetWillBuffCompanion[this.petEquippedIndex] = true;
				}
			}
			else if (this.skillBuffIncludeCompanion)
			{
				TestGeneratorParent.GetClass().petForestEquipped[i].GetComponent<Pet_ControlEvent>().isPetWillBuffCompanion[this.petEquippedIndex] = true;
			}
		}
		if (this.skillBuffIncludePlayer)
		{
			this.isPetWillBuffPlayer = true;
		}
	}

	/// <summary>
	/// FlipX true faces larger x; an equal x keeps the current facing.
	/// </summary>
	private void FaceToDestination(float destination)
	{
		if (base.transform.position.x > destination)
		{
			base.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
		}
		else if (base.transform.position.x < destination)
		{
			base.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
		}
	}

	/// <summary>
	/// Same convention based on the target's position, except that an equal x faces smaller x.
	/// </summary>
	private void FaceEnemy(GameObject destination)
	{
		if (base.transform.position.x < destination.transform.position.x)
		{
			this.pet.skeleton.FlipX = true;
		}
		else
		{
			this.pet.skeleton.FlipX = false;
		}
	}

	/// <summary>
	/// Resets pets that are not summons to Clear and Idle, cancelling any running attacks and
	/// completions; summons keep running.
	/// </summary>
	public void PlayerDead()
	{
		if (!this.isSummon)
		{
			base.StopAllCoroutines();
			this.petBehaviourEvent = Pet_ControlEvent_Guild.PetBehaviourEvent.Clear;
			if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Idle")
			{
				this.pet.state.SetAnimation(0, "Idle", true);
				this.pet.state.TimeScale = 1f;
				if (PhotonNetwork.connected)
				{
					base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
					{
						true,
						"Idle",
						base.GetComponent<PhotonView>().viewID
					});
				}
			}
		}
	}

	/// <summary>
	/// Plays the clip locally and asks other clients to play the same name.
	/// </summary>
	public void PlaySFX(string audioName)
	{
		SoundManager.Instance.PlaySFX(audioName, false, 0f, 1f, -1f);
		if (PhotonNetwork.connected)
		{
			base.GetComponent<PhotonView>().RPC("PetPlaySFX", PhotonTargets.Others, new object[]
			{
				audioName
			});
		}
	}

	/// <summary>
	/// Shows a pooled damage number at vPos, with 0 shown as "Miss". OnOffCheck returns the object
	/// to the pool once it deactivates itself.
	/// </summary>
	public void StartText(Color color, Vector3 vPos, int maxSize, int height, int totalEnemyDamage)
	{
		GameObject damageText = this.GetObject(-1);
		if (damageText == null)
		{
			return;
		}
		damageText.gameObject.SetActive(true);
		damageText.GetComponent<Canvas>().sortingOrder = 3;
		damageText.GetComponent<EnemyShowText>().DamageCounter.color = color;
		damageText.GetComponent<EnemyShowText>().transform.position = vPos;
		damageText.GetComponent<EnemyShowText>().DamagePlayAnim(maxSize, height);
		if (totalEnemyDamage == 0)
		{
			damageText.GetComponent<EnemyShowText>().DamageCounter.text = "Miss";
		}
		else
		{
			damageText.GetComponent<EnemyShowText>().DamageCounter.text = totalEnemyDamage.ToString();
		}
		base.StartCoroutine(this.OnOffCheck(damageText));
	}

	/// <summary>
	/// Pops a pooled text, first creating one through Add when the pool is empty.
	/// </summary>
	private GameObject GetObject(int index = -1)
	{
		if (this.m_TextPool.Count == 0)
		{
			this.Add(null);
		}
		return this.m_TextPool.Pop();
	}

	/// <summary>
	/// Creates a DamageText from the UI bundle when obj is null and makes sure it has an
	/// EnemyShowText. It parents the text under the shared ParentDamage object, found by name or
	/// created once and cached on GuildGenerator, and stores it inactive at unit scale.
	/// </summary>
	public void Add(GameObject obj = null)
	{
		if (obj == null)
		{
			obj = UnityEngine.Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", GameInformation.uiPrefabBundleVersion, "DamageText"));
		}
		if (obj.GetComponent<EnemyShowText>() == null)
		{
			Debug.Log("No DamageTextComponent");
			obj.AddComponent<EnemyShowText>();
		}
		if (GuildGenerator.guildGenerator.parentDamage == null)
		{
			GuildGenerator.guildGenerator.parentDamage = GameObject.Find("ParentDamage");
			if (GuildGenerator.guildGenerator.parentDamage == null)
			{
				GuildGenerator.guildGenerator.parentDamage = new GameObject("ParentDamage");
			}
		}
		obj.transform.SetParent(GuildGenerator.guildGenerator.parentDamage.transform);
		obj.SetActive(false);
		obj.transform.localScale = Vector3.one;
		this.m_TextPool.Push(obj);
	}

	/// <summary>
	/// Polls each frame until the text turns itself off, then pushes it back for reuse.
	/// </summary>
	private IEnumerator OnOffCheck(GameObject obj)
	{
		while (obj.activeSelf)
		{
			yield return null;
		}
		this.m_TextPool.Push(obj);
		yield break;
	}

	/// <summary>
	/// Attack and Hit last until CompleteAnim ends them, Dying stops Update, and Clear is the only
	/// state in which FixedGuildUpdate acts.
	/// </summary>
	public enum PetBehaviourEvent
	{
		Attack,
		Hit,
		Dying,
		Clear
	}
}
