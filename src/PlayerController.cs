/*
 * Drives one player character in a side-scrolling battle scene, using a Spine skeleton for
 * animation, a character controller for motion and Photon for networking. Awake and Start set up
 * state for the offline or locally owned copy: timed pet-buff slots, the camera manager and
 * armour. Every copy first plays Idle1, and remote copies then disable the component. Update ticks
 * buff expiry, the combo reset window and the auto-play pause. FixedUpdate applies gravity, reads
 * joystick input or auto-play targeting, and chooses animations, mirroring each change to other
 * clients with a PlayerAnim RPC. Ground attacks cycle through four steps via AttackPressGround and
 * ComboTimer, and ComboTimer calls back into AttackPressGround when a press is queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public class PlayerController : PhotonControl
{
	public float ThrAttackTime = 19f;

	/// <summary>
	/// Evaluated when the component instance is created: 0.75 when GameInformation.CharacterPlayer
	/// is 0 and 0.93 for any other value; a later change to CharacterPlayer does not update it.
	/// </summary>
	public float FirstAttackSeconds = ((GameInformation.CharacterPlayer != 0) ? 0.93f : 0.75f);

	/// <summary>
	/// Set in Start only on the offline or locally owned instance, so it refers to the most
	/// recently started local player; ComboTimer and FixedUpdate send RPCs through its parent
	/// PhotonView.
	/// </summary>
	public static PlayerController playerController;

	private MeshRenderer mesh;

	/// <summary>
	/// Added to every copy in Awake, but linked and initialised only on the local copy in Start,
	/// and run from FixedUpdate on every physics step.
	/// </summary>
	private PlayerController_CameraManager m_pCameraManager;

	/// <summary>
	/// Fade progress from 0 to 1, used by SlowCombackColor as the green and blue tint channels.
	/// </summary>
	private float tmpColorValue;

	/// <summary>
	/// Seconds since the last ground attack step: Update adds Time.deltaTime and each
	/// AttackPressGround branch sets it back to 0.
	/// </summary>
	private float fTimer;

	/// <summary>
	/// Rolled with the integer overload Random.Range(3, 6), so it is 3, 4 or 5 units. It is
	/// re-rolled on every physics step while the shockwave skill is active.
	/// </summary>
	private int randRangeForShockwave;

	/// <summary>
	/// Accumulates in Update while isBattling is set. That part of Update runs before the ownership
	/// check, so it counts on any copy whose Update runs.
	/// </summary>
	public float onBattleTimer;

	/// <summary>
	/// Update writes this into the parent's local z every frame; Start resets it to 0.
	/// </summary>
	public float zAxis;

	/// <summary>
	/// Time since the parent last moved at least one unit in x. Update adds to it while isStanding
	/// is false, and FixedUpdate sets isStanding once it reaches 0.3 s.
	/// </summary>
	public float onStandingTimer;

	public int AreaDamageTimer;

	/// <summary>
	/// The child holding MultiPlayerInfo. CompleteAttackAnim widens its CapsuleCollider for the
	/// first combo swing, and the collider is enabled on the second swing.
	/// </summary>
	public GameObject NormalAttackObj;

	private ForestHUDScreen ForestHUDScreen;

	/// <summary>
	/// The step (1 to 4) the next AttackPressGround call will play. Writes go straight to
	/// groundAttackCount, so setting it skips or restarts the combo.
	/// </summary>
	public int GroundAttackCount
	{
		get
		{
			return groundAttackCount;
		}
		set
		{
			groundAttackCount = value;
		}
	}

	private void Awake()
	{
		// Needs a MultiPlayerInfo on this object or a child; without one, reading .gameObject on
		// the null result throws.
		NormalAttackObj = GetComponentInChildren<MultiPlayerInfo>().gameObject;
		m_pCameraManager = base.gameObject.AddComponent<PlayerController_CameraManager>();
		mesh = GetComponent<MeshRenderer>();
		// True when offline or when this client owns the parent PhotonView; remote copies do not
		// allocate the buff arrays here.
		if (!PhotonNetwork.connected || (PhotonNetwork.connected && base.transform.parent.GetComponent<PhotonView>().isMine))
		{
			// For every stat that Update ticks, a four-slot value array pairs with a duration
			// array of the same index. Update counts the durations down and, when one runs out,
			// subtracts that slot's value from the matching GameInformation total. Absorb damage
			// uses a single value and a single timer instead of slots.
			tempPetAdditionalHpRegenToPlayer = new float[4];
			tempPetAdditionalMpToPlayer = new float[4];
			tempPetAdditionalMpRegenToPlayer = new float[4];
			tempPetAdditionalAttackDamageToPlayer = new float[4];
			tempPetAdditionalAttackSpeedToPlayer = new float[4];
			tempPetAdditionalCritDamageToPlayer = new float[4];
			tempPetAdditionalCritRateToPlayer = new float[4];
			tempPetAdditionalSkillBonusDamageToPlayer = new float[4];
			tempPetAdditionalHitRateToPlayer = new float[4];
			tempPetAdditionalDefToPlayer = new float[4];
			tempPetAdditionalDodgeRateToPlayer = new float[4];
			tempPetAdditionalArmorPointsToPlayer = new float[4];
			tempPetAdditionalReturnDamageToPlayer = new float[4];
			tempPetAdditionalPoisonToPlayer = new float[4];
			tempPetAdditionalStunToPlayer = new float[4];
			tempPetAdditionalFreezeToPlayer = new float[4];
			tempPetAdditionalAbsorbDamageToPlayer = 0f;
			absorbDamageCompanion = null;
			tempPetAdditionalHpRegenToPlayerDuration = new float[4];
			tempPetAdditionalMpRegenToPlayerDuration = new float[4];
			tempPetAdditionalAttackDamageToPlayerDuration = new float[4];
			tempPetAdditionalAttackSpeedToPlayerDuration = new float[4];
			tempPetAdditionalCritDamageToPlayerDuration = new float[4];
			tempPetAdditionalCritRateToPlayerDuration = new float[4];
			tempPetAdditionalSkillBonusDamageToPlayerDuration = new float[4];
			tempPetAdditionalHitRateToPlayerDuration = new float[4];
			tempPetAdditionalDefToPlayerDuration = new float[4];
			tempPetAdditionalDodgeRateToPlayerDuration = new float[4];
			tempPetAdditionalArmorPointsToPlayerDuration = new float[4];
			tempPetAdditionalReturnDamageToPlayerDuration = new float[4];
			tempPetAdditionalPoisonToPlayerDuration = new float[4];
			tempPetAdditionalStunToPlayerDuration = new float[4];
			tempPetAdditionalFreezeToPlayerDuration = new float[4];
			tempPetAdditionalAbsorbDamageToPlayerDuration = 0f;
		}
	}

	private void Start()
	{
		nowPositionX = 0f;
		onBattleTimer = 0f;
		onStandingTimer = 0f;
		tmpColorValue = 0f;
		zAxis = 0f;
		randomToAttackAgainAutoPlay = true;
		// Only the owning client broadcasts its equipment atlas names; OthersBuffered keeps the
		// call for players who join later. The second-last argument is 0 for CharacterPlayer 0 and
		// 1 for any other value.
		if (PhotonNetwork.connected && base.transform.parent.GetComponent<PhotonView>().isMine)
		{
			// playerHp is copied from GameInformation.CurHp only on an online owning client;
			// offline it is not set here.
			playerHp = GameInformation.CurHp;
			if (GameInformation.CharacterPlayer == 0)
			{
				base.transform.parent.GetComponent<PhotonView>().RPC("PlayerSetEquipment", PhotonTargets.OthersBuffered, GameInformation.ShortAtlas.name, GameInformation.ShirtAtlas.name, GameInformation.GlovestAtlas.name, GameInformation.BootsAtlas.name, GameInformation.SwordAtlas.name, GameInformation.HairAtlas.name, GameInformation.FaceAtlas.name, 0, base.transform.parent.GetComponent<PhotonView>().viewID);
			}
			else
			{
				base.transform.parent.GetComponent<PhotonView>().RPC("PlayerSetEquipment", PhotonTargets.OthersBuffered, GameInformation.ShortAtlas.name, GameInformation.ShirtAtlas.name, GameInformation.GlovestAtlas.name, GameInformation.BootsAtlas.name, GameInformation.SwordAtlas.name, GameInformation.HairAtlas.name, GameInformation.FaceAtlas.name, 1, base.transform.parent.GetComponent<PhotonView>().viewID);
			}
		}
		// player must be assigned before ChangeFlipX, which writes to player.skeleton. That call
		// also needs a PhotonNetworkMovement_Forest on the parent and playerIcon set, on remote
		// copies as well.
		player = GetComponent<SkeletonAnimation>();
		ChangeFlipX(true);
		if (!PhotonNetwork.connected || (PhotonNetwork.connected && base.transform.parent.GetComponent<PhotonView>().isMine))
		{
			// The input screen, camera and armour are set up only on the local copy; remote copies
			// leave controllerScreen unassigned here.
			controllerScreen = GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>();
			m_pCameraManager.Link(cameraParent, player);
			m_pCameraManager.Init();
			base.GetComponent<MeshRenderer>().sortingOrder = 0;
			// originalFlipX is read right after ChangeFlipX(true), so it holds true. With the
			// calls that follow, the local character ends Start facing right (FlipX true), and
			// playerController points at this instance.
			originalFlipX = player.skeleton.FlipX;
			player.state.SetAnimation(0, "empty", false);
			ChangeArmor(GameInformation.CharacterPlayer);
			ChangeFlipX(originalFlipX);
			playerController = this;
			ChangeFlipX(true);
		}
		// Every copy begins on the looping "[Battle] Idle1" at normal speed, whatever its
		// ownership.
		player.AnimationName = "empty";
		player.state.SetAnimation(0, "[Battle] Idle1", true);
		player.state.TimeScale = 1f;
		player.timeScale = 1f;
		// The owner sends its starting animation as a buffered RPC: Idle1 while CurHp is above 0
		// and "[Battle] Dying" otherwise, so late joiners see the matching state.
		if (PhotonNetwork.connected && base.transform.parent.GetComponent<PhotonView>().isMine && GameInformation.CurHp > 0f)
		{
			base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.OthersBuffered, true, "[Battle] Idle1", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
		}
		else if (PhotonNetwork.connected && base.transform.parent.GetComponent<PhotonView>().isMine && GameInformation.CurHp <= 0f)
		{
			base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.OthersBuffered, true, "[Battle] Dying", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
		}
		// Remote copies disable this component once set up, so Unity stops calling their Update
		// and FixedUpdate.
		if (PhotonNetwork.connected && !base.transform.parent.GetComponent<PhotonView>().isMine)
		{
			base.enabled = false;
		}
	}

	private void Update()
	{
		// While the behaviour event is Clear, the mesh is drawn at sorting order 0 again.
		if (PlayerControlEvent.playerBehaviourEvent == PlayerControlEvent.PlayerBehaviourEvent.Clear)
		{
			mesh.sortingOrder = 0;
		}
		if (isBattling)
		{
			onBattleTimer += Time.deltaTime;
			// A new OnBattlingPlayer coroutine is started on PlayerControlEvent every frame while
			// isBattling stays true.
			StartCoroutine(PlayerControlEvent.playerControlEvent.OnBattlingPlayer(true));
		}
		// Everything below runs for the offline or owning copy only.
		if (PhotonNetwork.connected && !base.transform.parent.GetComponent<PhotonView>().isMine)
		{
			return;
		}
		// Ticks the combo window opened by AttackPressGround; see ComboResetTimer.
		ComboResetTimer();
		if (!isStanding)
		{
			onStandingTimer += Time.deltaTime;
		}
		// On death, the pet totals in GameInformation and the absorb buff are zeroed, and the
		// duration arrays are replaced by zero-filled ones. The expiry loop below then finds no
		// running timer and subtracts nothing more.
		if (GameInformation.CurHp <= 0f)
		{
			GameInformation.PetAdditionalHpRegenToPlayer = 0f;
			GameInformation.PetAdditionalMpRegenToPlayer = 0f;
			GameInformation.PetAdditionalAttackDamageToPlayer = 0f;
			GameInformation.PetAdditionalAttackSpeedToPlayer = 0f;
			GameInformation.PetAdditionalCritDamageToPlayer = 0f;
			GameInformation.PetAdditionalCritRateToPlayer = 0f;
			GameInformation.PetAdditionalSkillBonusDamageToPlayer = 0f;
			GameInformation.PetAdditionalHitRateToPlayer = 0f;
			GameInformation.PetAdditionalDefToPlayer = 0f;
			GameInformation.PetAdditionalDodgeRateToPlayer = 0f;
			GameInformation.PetAdditionalArmorPointsToPlayer = 0f;
			GameInformation.PetAdditionalReturnDamageToPlayer = 0f;
			GameInformation.PetAdditionalPoisonToPlayer = 0f;
			GameInformation.PetAdditionalStunToPlayer = 0f;
			GameInformation.PetAdditionalFreezeToPlayer = 0f;
			tempPetAdditionalAbsorbDamageToPlayer = 0f;
			absorbDamageCompanion = null;
			tempPetAdditionalHpRegenToPlayerDuration = new float[4];
			tempPetAdditionalMpRegenToPlayerDuration = new float[4];
			tempPetAdditionalAttackDamageToPlayerDuration = new float[4];
			tempPetAdditionalAttackSpeedToPlayerDuration = new float[4];
			tempPetAdditionalCritDamageToPlayerDuration = new float[4];
			tempPetAdditionalCritRateToPlayerDuration = new float[4];
			tempPetAdditionalSkillBonusDamageToPlayerDuration = new float[4];
			tempPetAdditionalHitRateToPlayerDuration = new float[4];
			tempPetAdditionalDefToPlayerDuration = new float[4];
			tempPetAdditionalDodgeRateToPlayerDuration = new float[4];
			tempPetAdditionalArmorPointsToPlayerDuration = new float[4];
			tempPetAdditionalReturnDamageToPlayerDuration = new float[4];
			tempPetAdditionalPoisonToPlayerDuration = new float[4];
			tempPetAdditionalStunToPlayerDuration = new float[4];
			tempPetAdditionalFreezeToPlayerDuration = new float[4];
			tempPetAdditionalAbsorbDamageToPlayerDuration = 0f;
		}
		// Expiry loop over the four buff slots. A timer is only touched while it is above 0; on
		// the frame it reaches 0 or below, the slot's value is taken off the global total and
		// cleared. Example: a slot adds 5 attack damage for 3 s; after about 3 s the duration goes
		// slightly negative, PetAdditionalAttackDamageToPlayer drops by 5 and the slot value
		// becomes 0.
		for (int i = 0; i < 4; i++)
		{
			if (tempPetAdditionalHpRegenToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalHpRegenToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalHpRegenToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalHpRegenToPlayer -= tempPetAdditionalHpRegenToPlayer[i];
					tempPetAdditionalHpRegenToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalMpRegenToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalMpRegenToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalMpRegenToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalMpRegenToPlayer -= tempPetAdditionalMpRegenToPlayer[i];
					tempPetAdditionalMpRegenToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalAttackDamageToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalAttackDamageToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalAttackDamageToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalAttackDamageToPlayer -= tempPetAdditionalAttackDamageToPlayer[i];
					tempPetAdditionalAttackDamageToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalAttackSpeedToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalAttackSpeedToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalAttackSpeedToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalAttackSpeedToPlayer -= tempPetAdditionalAttackSpeedToPlayer[i];
					tempPetAdditionalAttackSpeedToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalCritDamageToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalCritDamageToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalCritDamageToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalCritDamageToPlayer -= tempPetAdditionalCritDamageToPlayer[i];
					tempPetAdditionalCritDamageToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalCritRateToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalCritRateToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalCritRateToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalCritRateToPlayer -= tempPetAdditionalCritRateToPlayer[i];
					tempPetAdditionalCritRateToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalSkillBonusDamageToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalSkillBonusDamageToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalSkillBonusDamageToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalSkillBonusDamageToPlayer -= tempPetAdditionalSkillBonusDamageToPlayer[i];
					tempPetAdditionalSkillBonusDamageToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalHitRateToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalHitRateToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalHitRateToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalHitRateToPlayer -= tempPetAdditionalHitRateToPlayer[i];
					tempPetAdditionalHitRateToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalDefToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalDefToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalDefToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalDefToPlayer -= tempPetAdditionalDefToPlayer[i];
					tempPetAdditionalDefToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalDodgeRateToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalDodgeRateToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalDodgeRateToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalDodgeRateToPlayer -= tempPetAdditionalDodgeRateToPlayer[i];
					tempPetAdditionalDodgeRateToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalArmorPointsToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalArmorPointsToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalArmorPointsToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalArmorPointsToPlayer -= tempPetAdditionalArmorPointsToPlayer[i];
					tempPetAdditionalArmorPointsToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalReturnDamageToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalReturnDamageToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalReturnDamageToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalReturnDamageToPlayer -= tempPetAdditionalReturnDamageToPlayer[i];
					tempPetAdditionalReturnDamageToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalPoisonToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalPoisonToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalPoisonToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalPoisonToPlayer -= tempPetAdditionalPoisonToPlayer[i];
					tempPetAdditionalPoisonToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalStunToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalStunToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalStunToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalStunToPlayer -= tempPetAdditionalStunToPlayer[i];
					tempPetAdditionalStunToPlayer[i] = 0f;
				}
			}
			if (tempPetAdditionalFreezeToPlayerDuration[i] > 0f)
			{
				tempPetAdditionalFreezeToPlayerDuration[i] -= Time.deltaTime;
				if (tempPetAdditionalFreezeToPlayerDuration[i] <= 0f)
				{
					GameInformation.PetAdditionalFreezeToPlayer -= tempPetAdditionalFreezeToPlayer[i];
					tempPetAdditionalFreezeToPlayer[i] = 0f;
				}
			}
			// This sits inside the slot loop, but the single absorb timer is ticked only on the
			// first slot, so it runs at the same rate as the per-slot timers.
			if (i == 0 && tempPetAdditionalAbsorbDamageToPlayerDuration > 0f)
			{
				tempPetAdditionalAbsorbDamageToPlayerDuration -= Time.deltaTime;
				if (tempPetAdditionalAbsorbDamageToPlayerDuration <= 0f)
				{
					tempPetAdditionalAbsorbDamageToPlayer = 0f;
					absorbDamageCompanion = null;
				}
			}
		}
		// Auto-play pause timer, set by FixedUpdate. The clamp to exactly 0 matters: the equality
		// test that allows a new auto-play decision would never match a negative overshoot. Once
		// the timer is 0, this block is skipped.
		if (randomAttackTimerAutoPlay > 0f)
		{
			randomAttackTimerAutoPlay -= Time.deltaTime;
			if (randomAttackTimerAutoPlay < 0f)
			{
				randomAttackTimerAutoPlay = 0f;
			}
			if (randomAttackTimerAutoPlay == 0f)
			{
				randomToAttackAgainAutoPlay = true;
			}
		}
		fTimer += Time.deltaTime;
		// Both branches write the same vector, so the parent's local z is forced to zAxis every
		// frame, online or offline.
		if (base.transform.parent.localPosition.z != 0f && PhotonNetwork.connected)
		{
			base.transform.parent.localPosition = new Vector3(base.transform.parent.localPosition.x, base.transform.parent.localPosition.y, zAxis);
		}
		else
		{
			base.transform.parent.localPosition = new Vector3(base.transform.parent.localPosition.x, base.transform.parent.localPosition.y, zAxis);
		}
	}

	private void FixedUpdate()
	{
		// The value of FlipX that means facing right; auto-play compares the skeleton against it
		// when running toward a target.
		bool isFacingRight = true;
		// Keeps the icon at local z 0 on every copy; this runs before the ownership return.
		playerIcon.transform.localPosition = new Vector3(playerIcon.transform.localPosition.x, playerIcon.transform.localPosition.y, 0f);
		if (PhotonNetwork.connected && !base.transform.parent.GetComponent<PhotonView>().isMine)
		{
			return;
		}
		// Nothing moves while the game is paused inside a battle area.
		if (GameInformation.InBattleArea && GeneratorParent.forestGenerator.IsPause)
		{
			return;
		}
		// While the animation is frozen (TimeScale 0) or a pet cut scene is showing, the step
		// continues only if TimeScale is 0, the game is not paused and the player is in a party;
		// playback is then restored to 1. In solo play, or during a cut scene with a running
		// animation, the step ends here.
		if (player.state.TimeScale == 0f || GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0)
		{
			if (!(player.state.TimeScale == 0f) || GeneratorParent.forestGenerator.IsPause || string.IsNullOrEmpty(GameInformation.PartyID))
			{
				return;
			}
			player.state.TimeScale = 1f;
		}
		// While the forest tutorial is unfinished and its guide is open, the character is held in
		// Idle1 and no input or physics runs.
		if (!GameInformation.IsForestTutorialDones && isGuideTutorialOpen)
		{
			if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Idle1"))
			{
				player.state.SetAnimation(0, "[Battle] Idle1", 0f, true);
				player.state.TimeScale = 1f;
				if (PhotonNetwork.connected)
				{
					base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Idle1", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
			return;
		}
		// Runs before input handling, so in a cleared Forest stage any non-idle animation is
		// replaced at the start of each step.
		EndAnimation();
		// Loading freezes the skeleton. The next step without loading sets TimeScale back to 1,
		// which also undoes any other zero TimeScale that reaches this point.
		if (GeneratorParent.forestGenerator.isLoadingOn)
		{
			player.state.TimeScale = 0f;
		}
		if (!GeneratorParent.forestGenerator.isLoadingOn && player.state.TimeScale == 0f)
		{
			DebugLogHandler.Log("타임 스케일 1로 돌려짐");
			player.state.TimeScale = 1f;
		}
		// Physics and movement are applied only here. During an aerial attack, or a skill that
		// blocks attacks, CheckIfPlayerIsGrounded is skipped, so the character hangs in place and
		// gravity does not build.
		if (controllerScreen != null && !controllerScreen.IsAerialAttack && (!controllerScreen.IsUseSkill || controllerScreen.IsSkillCanAttack) && controllerScreen.IsReadyToLand)
		{
			CheckIfPlayerIsGrounded();
		}
		// Fetched on first use; CheckIfPlayerIsGrounded reads its Left and Right to choose the air
		// gravity.
		if (dpadController == null)
		{
			dpadController = VCDPadBase.GetInstance("dpad");
		}
		if (PhotonNetwork.connected && !base.transform.parent.GetComponent<PhotonView>().isMine)
		{
			return;
		}
		// Once the character leaves the ground, camera following is switched on; this method never
		// switches it off.
		if (!controller.isGrounded && !isCameraFollowPlayer)
		{
			isCameraFollowPlayer = true;
		}
		// Re-enables the SkeletonAnimation for any behaviour event other than the enum's zero
		// value.
		if (PlayerControlEvent.playerBehaviourEvent != 0 && !GetComponent<SkeletonAnimation>().enabled)
		{
			GetComponent<SkeletonAnimation>().enabled = true;
		}
		// Standing detection. Example: nowPositionX is 0 and the parent reaches x 1.2; the anchor
		// moves to 1.2, isStanding clears and the timer restarts. Update then adds frame time, and
		// after 0.3 s without another one-unit move isStanding is set again.
		if (Mathf.Abs(nowPositionX - base.transform.parent.localPosition.x) >= 1f)
		{
			nowPositionX = base.transform.parent.localPosition.x;
			isStanding = false;
			onStandingTimer = 0f;
		}
		if (onStandingTimer >= 0.3f)
		{
			isStanding = true;
		}
		m_pCameraManager.Run();
		// Normal control needs the entrance sequence finished, and either no skill in use or a
		// skill that allows attacking while the main camera sits at local x 0. Otherwise the hit-3
		// recovery branch further down is checked instead.
		if (GeneratorParent.forestGenerator.entranceComplete && ((controllerScreen != null && !controllerScreen.IsUseSkill) || (controllerScreen.IsSkillCanAttack && Camera.main.transform.localPosition.x == 0f)))
		{
			// Input and auto-play are ignored while the character is being hit or is dying.
			if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit && controllerScreen != null && !controllerScreen.IsDying)
			{
				// Manual control: auto-play is off, the behaviour event is not Clear, and either
				// the event is non-zero or the auto-play ready flag is set.
				if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Clear && (PlayerControlEvent.playerBehaviourEvent != 0 || isReadyAttackAutoPlay) && !GameInformation.isAutoPlay)
				{
					PlayerFace();
					// Right steers while no jump press is pending. On the ground without Up held,
					// the running loop is started once and mirrored, and its speed follows
					// PlayerMovementSpeedTimescale. The movement is 10 × PlayerMovementSpeed; at
					// speed 1.2 that is 12, which CheckIfPlayerIsGrounded scales by 0.02 to 0.24
					// units on the next step.
					if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Right) && !isPressJump)
					{
						if (controller.isGrounded && !UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Up))
						{
							if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Running"))
							{
								player.state.SetAnimation(0, "[Battle] Running", 0f, true);
								if (PhotonNetwork.connected)
								{
									base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Running", GameInformation.PlayerMovementSpeedTimescale, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
								}
							}
							if (player.AnimationName.Equals("[Battle] Running"))
							{
								player.state.TimeScale = GameInformation.PlayerMovementSpeedTimescale;
							}
							if (isPlayerCanMoveRight)
							{
								RightPress(10f * GameInformation.PlayerMovementSpeed);
							}
						}
						else
						{
							// In the air, or with Up held, horizontal input still steers and also
							// arms the special combo once, through a 0.4 s SpecialCombo coroutine.
							if (!controllerScreen.IsCanAttackSpecialCombo)
							{
								controllerScreen.IsCanAttackSpecialCombo = true;
								StartCoroutine(controllerScreen.SpecialCombo(0.4f, false));
							}
							if (isPlayerCanMoveRight)
							{
								RightPress(10f * GameInformation.PlayerMovementSpeed);
							}
						}
					}
					else if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Left) && !isPressJump)
					{
						// Mirror of the right-hand branch, using isPlayerCanMoveLeft and
						// LeftPress.
						if (controller.isGrounded && !UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Up))
						{
							if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Running"))
							{
								player.state.SetAnimation(0, "[Battle] Running", 0f, true);
								if (PhotonNetwork.connected)
								{
									base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Running", GameInformation.PlayerMovementSpeedTimescale, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
								}
							}
							if (player.AnimationName.Equals("[Battle] Running"))
							{
								player.state.TimeScale = GameInformation.PlayerMovementSpeedTimescale;
							}
							if (isPlayerCanMoveLeft)
							{
								LeftPress(10f * GameInformation.PlayerMovementSpeed);
							}
						}
						else
						{
							if (!controllerScreen.IsCanAttackSpecialCombo)
							{
								controllerScreen.IsCanAttackSpecialCombo = true;
								StartCoroutine(controllerScreen.SpecialCombo(0.4f, false));
							}
							if (isPlayerCanMoveLeft)
							{
								LeftPress(10f * GameInformation.PlayerMovementSpeed);
							}
						}
					}
					else if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Down) && !isPressJump)
					{
						// Down on the ground returns to idle; in the air it raises gravity for a
						// fast drop (see DownPress).
						DownPress();
					}
					else if (!isPressJump && (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Idle1")))
					{
						// With no direction held, a grounded character idles. In the air "[Battle]
						// Jump" is played unless an animation containing that text is already on,
						// which also covers "[Battle] Jumpx2".
						if (controller.isGrounded)
						{
							player.loop = true;
							player.state.SetAnimation(0, "[Battle] Idle1", 0f, true);
							player.state.TimeScale = 1f;
							if (PhotonNetwork.connected)
							{
								base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Idle1", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
							}
						}
						else if (!player.AnimationName.Contains("[Battle] Jump"))
						{
							player.state.SetAnimation(0, "[Battle] Jump", false);
							player.state.TimeScale = 1f;
							if (PhotonNetwork.connected)
							{
								base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Jump", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
							}
						}
					}
					// Up counts while held on the on-screen joystick, but only as a fresh key
					// press on the keyboard arrow.
					if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Up) || Input.GetKeyDown(KeyCode.UpArrow))
					{
						if (controller.isGrounded)
						{
							if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Jump") || !isPressJump)
							{
								player.state.SetAnimation(0, "[Battle] Jump", 0f, false);
								player.state.TimeScale = 1f;
								if (PhotonNetwork.connected)
								{
									base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Jump", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
								}
							}
							// First jump: isPressJump blocks repeats until UpPress runs after
							// delayJump with an upward push of 125, and totalJump 1 marks one jump
							// used. If an attack comes first, StopAllCoroutines in
							// AttackPressGround cancels this pending UpPress.
							if (!isPressJump)
							{
								isPressJump = true;
								isJump = false;
								totalJump = 1f;
								if (PhotonNetwork.connected)
								{
									base.transform.parent.GetComponent<PhotonView>().RPC("IsJumping", PhotonTargets.Others, false, 1, false, GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
								}
								tempPlayerPosY = base.transform.parent.position.y;
								controllerScreen.IsUseSpecialCombo = false;
								StartCoroutine(UpPress(delayJump, 125f, GameInformation.CharacterPlayer));
							}
						}
						else if (isJump)
						{
							// Second jump, allowed once isJump was set by releasing Up in the air.
							// Gravity resets to 10 and totalJump becomes 2, which keeps air
							// gravity at 2. isJump is consumed, and UpPress with no delay and no
							// upward push only resets velocity.y to 19.
							gravity = 10f;
							totalJump = 2f;
							if (PhotonNetwork.connected)
							{
								base.transform.parent.GetComponent<PhotonView>().RPC("IsJumping", PhotonTargets.Others, false, 2, true, GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
							}
							isJump = false;
							if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Jumpx2"))
							{
								player.state.SetAnimation(0, "[Battle] Jumpx2", 0f, true);
								player.state.TimeScale = 1f;
								if (PhotonNetwork.connected)
								{
									base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Jumpx2", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
								}
							}
							StartCoroutine(UpPress(0f, 0f, GameInformation.CharacterPlayer));
						}
					}
					else if (!controller.isGrounded && totalJump == 1f)
					{
						// isJump is set only after Up is released while airborne from the first
						// jump, so holding Up does not fire the double jump at once.
						isJump = true;
					}
				}
				else if (PlayerControlEvent.playerBehaviourEvent != 0 || isReadyAttackAutoPlay)
				{
					// Reached when auto-play is on or the event is Clear, with a non-zero event or
					// the ready flag. A first jump in progress also arms the double jump here.
					if (totalJump == 1f)
					{
						isJump = true;
					}
					if (controller.isGrounded && !isPressJump)
					{
						if (!GameInformation.isAutoPlay && (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Idle1")))
						{
							player.state.SetAnimation(0, "[Battle] Idle1", 0f, true);
							player.state.TimeScale = 1f;
							if (PhotonNetwork.connected)
							{
								base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Idle1", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
							}
						}
						// With enemies present, auto-play either picks a target or takes a short
						// pause.
						if (allEnemyInField.Count > 0)
						{
							if (closestEnemyToPlayer == null && randomAttackTimerAutoPlay <= 0f)
							{
								randomToAttackAgainAutoPlay = true;
							}
							// Decision roll. Example: a roll of 0.95 with idleAutoPlay true gives
							// a 0.5 s pause with no target. Update counts the timer down to 0 and
							// allows a new roll, and because idleAutoPlay is now false that roll
							// always targets the nearest enemy. After a targeting roll, about one
							// roll in ten pauses, and two pauses never come in a row.
							if (GameInformation.isAutoPlay && randomToAttackAgainAutoPlay)
							{
								randomToAttackAgainAutoPlay = false;
								randomValueAttackAutoPlay = UnityEngine.Random.Range(0f, 1f);
								if (0.9f <= randomValueAttackAutoPlay && idleAutoPlay)
								{
									idleAutoPlay = false;
									randomAttackTimerAutoPlay = 0.5f;
									closestEnemyToPlayer = null;
								}
								else
								{
									idleAutoPlay = true;
									closestEnemyToPlayer = AutoPlayClosestEnemy();
								}
							}
							// Without a target, auto-play first switches to the running loop; on
							// later steps it faces right (PlayerFaceToEnemy with no target) and
							// moves right.
							if (closestEnemyToPlayer == null && !(player.AnimationName == "[Battle] Idle1"))
							{
								if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Running"))
								{
									player.state.SetAnimation(0, "[Battle] Running", 0f, true);
									player.state.TimeScale = 1f;
									if (PhotonNetwork.connected)
									{
										base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Running", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
									}
								}
								else
								{
									PlayerFaceToEnemy();
									RightPress(10f * GameInformation.PlayerMovementSpeed);
								}
							}
							else if (!GameInformation.isAutoPlay && (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Idle1")))
							{
								player.state.SetAnimation(0, "[Battle] Idle1", 0f, true);
								player.state.TimeScale = 1f;
								if (PhotonNetwork.connected)
								{
									base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Idle1", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
								}
							}
						}
						else
						{
							// No enemies left: during Clear the character turns right, the target
							// is dropped and the character idles.
							if (PlayerControlEvent.playerBehaviourEvent == PlayerControlEvent.PlayerBehaviourEvent.Clear)
							{
								ChangeFlipX(true);
							}
							closestEnemyToPlayer = null;
							if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Idle1"))
							{
								player.state.SetAnimation(0, "[Battle] Idle1", 0f, true);
								player.state.TimeScale = 1f;
								if (PhotonNetwork.connected)
								{
									base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Idle1", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
								}
							}
						}
						// Chases and attacks the living target chosen above.
						if (GameInformation.isAutoPlay && closestEnemyToPlayer != null && PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Clear && PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit && controllerScreen != null && !controllerScreen.IsDying)
						{
							PlayerFaceToEnemy();
							// On the step that starts the running loop, the move is LeftPress;
							// later steps go through the reach check below and move by facing.
							if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Running"))
							{
								player.state.SetAnimation(0, "[Battle] Running", 0f, true);
								if (PhotonNetwork.connected)
								{
									base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Running", GameInformation.PlayerMovementSpeedTimescale, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
								}
								if (player.AnimationName.Equals("[Battle] Running"))
								{
									player.state.TimeScale = GameInformation.PlayerMovementSpeedTimescale;
								}
								LeftPress(10f * GameInformation.PlayerMovementSpeed);
							}
							else
							{
								// Reach in world x units is 3.3, or 6.3 when the target's name
								// contains "Salvathor". Example: player at x 10 and target at 13
								// gives a gap of 3 ≤ 3.3, so it attacks; with the target at 14 it
								// keeps running.
								float attackReach = 3.3f;
								if (closestEnemyToPlayer.name.Contains("Salvathor"))
								{
									attackReach = 6.3f;
								}
								if (Mathf.Abs(base.transform.parent.position.x - closestEnemyToPlayer.transform.position.x) <= attackReach)
								{
									// An attack starts only when no combo is queued; ComboTimer
									// chains the later steps itself.
									if (!controllerScreen.IsUseCombo)
									{
										PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Attack;
										isReadyAttackAutoPlay = false;
										// Marks visible living enemies for sword damage here and,
										// on a non-master client, asks the other clients to run
										// the same marking.
										FindAllEnemySeenInCameraWhenAttack();
										if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
										{
											playerController.transform.parent.GetComponent<PhotonView>().RPC("FindAllEnemySeenInCameraWhenAttack", PhotonTargets.Others);
										}
										PlayerFaceToEnemy();
										// Index 4 means the basic ground combo, and it is forced
										// until the forest tutorial is done; other indices pick
										// the skill button at SkillAnim[index].
										int attackIndex = PlayerControlEvent.playerControlEvent.AutoPlayRandomAttack();
										if (!GameInformation.IsForestTutorialDones)
										{
											attackIndex = 4;
										}
										if (attackIndex == 4)
										{
											// A target already at 0 HP is replaced, and the state
											// goes back to Walk, ready to decide again.
											if (closestEnemyToPlayer.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f)
											{
												AttackPressGround();
											}
											else
											{
												closestEnemyToPlayer = AutoPlayClosestEnemy();
												PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Walk;
												isReadyAttackAutoPlay = true;
											}
										}
										else
										{
											// Skill attack: the equipped skill whose name matches
											// the sprite on the chosen skill button is cast if MP
											// covers its cost; otherwise a basic ground attack is
											// made. If no equipped skill matches the sprite,
											// nothing is done this step.
											List<SkillsItem> equippedSkills = new List<SkillsItem>();
											for (int k = 0; k < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; k++)
											{
												if (SkillsDataHandler.Instance.EquippedSkillsSlotList[k].SkillSlotState == SkillsSlot.SlotState.FULL)
												{
													equippedSkills.Add(SkillsDataHandler.Instance.EquippedSkillsSlotList[k].SkillItemData);
												}
											}
											for (int l = 0; l < equippedSkills.Count; l++)
											{
												if (!(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillAnim[attackIndex].GetComponent<UnityEngine.UI.Image>().sprite.name == equippedSkills[l].skillName))
												{
													continue;
												}
												if (closestEnemyToPlayer.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f)
												{
													int skillMPCost = equippedSkills[l].currentSkillMPCost;
													if (GameInformation.CurMp >= skillMPCost)
													{
														GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().DoSkill(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillAnim[attackIndex].GetComponent<UnityEngine.UI.Image>().sprite.name, attackIndex);
													}
													else
													{
														AttackPressGround();
													}
												}
												else
												{
													closestEnemyToPlayer = AutoPlayClosestEnemy();
													PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Walk;
													isReadyAttackAutoPlay = true;
												}
											}
										}
									}
								}
								else
								{
									// Out of reach: keeps the running loop and moves in the facing
									// direction, which is right when FlipX is true.
									if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Running"))
									{
										if (player.AnimationName == null)
										{
											player.AnimationName = "empty";
										}
										player.state.SetAnimation(0, "[Battle] Running", 0f, true);
										if (PhotonNetwork.connected)
										{
											base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Running", GameInformation.PlayerMovementSpeedTimescale, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
										}
									}
									if (player.AnimationName.Equals("[Battle] Running"))
									{
										player.state.TimeScale = GameInformation.PlayerMovementSpeedTimescale;
									}
									if (player.skeleton.FlipX == isFacingRight)
									{
										RightPress(10f * GameInformation.PlayerMovementSpeed);
									}
									else
									{
										LeftPress(10f * GameInformation.PlayerMovementSpeed);
									}
								}
							}
						}
						else if (PlayerControlEvent.playerBehaviourEvent == PlayerControlEvent.PlayerBehaviourEvent.Hit && !isHitPassed && controllerScreen != null && !controllerScreen.IsDying && controllerScreen.IsUseSkill)
						{
							isHitPassed = true;
							controllerScreen.IsUseSkill = false;
							foreach (GameObject frozenEnemy in enemySetTimeScaleForSkill)
							{
								frozenEnemy.transform.GetChild(0).GetComponent<SkeletonAnimation>().timeScale = 1f;
								frozenEnemy.transform.GetChild(0).GetComponent<EnemyControlEvent>().isSkillUsed = false;
								controllerScreen.SetAnimationSpeed(frozenEnemy, 1f);
							}
							enemySetTimeScaleForSkill.Clear();
						}
					}
				}
			}
			else if (!controllerScreen.IsDying && isHit3)
			{
				// isHit3 is cleared first so the recovery runs once. PlayerControlEvent's
				// coroutines are stopped before CompleteHitAnim is started for the recovery
				// animation.
				isHit3 = false;
				if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Hit 3 Recover"))
				{
					player.state.SetAnimation(0, "[Battle] Hit 3 Recover", 0f, false);
					player.state.TimeScale = 1f;
					if (PhotonNetwork.connected)
					{
						base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Hit 3 Recover", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
					}
				}
				PlayerControlEvent.playerControlEvent.StopAllCoroutines();
				StartCoroutine(PlayerControlEvent.playerControlEvent.CompleteHitAnim("[Battle] Hit 3 Recover", 1f, 0f));
			}
		}
		// Charge skill: the player is placed at origPosX plus the charge object's local x plus 1,
		// mirrored by facing, and only when ChaosGateWall allows movement in that direction.
		// Example: origPosX 5 and charge x 2 give x 8 facing right, or 5 + 3 × -1 = 2 facing left.
		if (controllerScreen.IsChargeUse && !controllerScreen.IsSkillCanAttack)
		{
			if (player.skeleton.FlipX)
			{
				if (ChaosGateWall.isRightSkillMove)
				{
					base.transform.parent.localPosition = new Vector3(origPosX + chargeObject.transform.localPosition.x + 1f, base.transform.parent.localPosition.y, base.transform.parent.localPosition.z);
				}
			}
			else if (ChaosGateWall.isLeftSkillMove)
			{
				base.transform.parent.localPosition = new Vector3(origPosX + (chargeObject.transform.localPosition.x + 1f) * -1f, base.transform.parent.localPosition.y, base.transform.parent.localPosition.z);
			}
		}
		if (!controllerScreen.IsShockwaveUse)
		{
			return;
		}
		// Shockwave: on each step the player moves at most 0.25 units toward a point 3 to 5 units
		// from the nearest visible enemy, on the player's own side of it. Example: player at 20,
		// enemy at 10, roll 4: the goal is 14 and this step ends at 19.75. The roll repeats every
		// step, so the goal shifts between steps.
		closestEnemyToPlayer = FindClosestEnemy();
		if (!(closestEnemyToPlayer == null))
		{
			randRangeForShockwave = UnityEngine.Random.Range(3, 6);
			if (base.transform.parent.position.x > closestEnemyToPlayer.transform.position.x)
			{
				base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(closestEnemyToPlayer.transform.position.x + (float)randRangeForShockwave, base.transform.parent.position.y, base.transform.parent.position.z), 0.25f);
			}
			else
			{
				base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(closestEnemyToPlayer.transform.position.x - (float)randRangeForShockwave, base.transform.parent.position.y, base.transform.parent.position.z), 0.25f);
			}
		}
	}

	private void OnDestroy()
	{
		// Online, the main camera is first unparented if it hangs under cameraParent, so
		// destroying cameraParent and its children does not take the camera with it. Offline,
		// cameraParent is left in place.
		if (PhotonNetwork.connected)
		{
			if (Camera.main != null && Camera.main.transform.parent != null && Camera.main.transform.parent.gameObject == cameraParent)
			{
				Camera.main.transform.parent = null;
			}
			UnityEngine.Object.DestroyImmediate(cameraParent);
		}
	}

	private IEnumerator SlowCombackColor()
	{
		// Advances the fade by one frame and ends. The tint is (1, v, v, 1), so red stays full
		// while green and blue climb from 0 to 1, moving from red toward untinted. At 1 the value
		// goes back to 0 for the next fade, so a full fade needs the coroutine started on each
		// frame.
		tmpColorValue += Time.deltaTime;
		if (tmpColorValue >= 1f)
		{
			tmpColorValue = 1f;
		}
		GetComponentInParent<SkeletonAnimation>().Skeleton.SetColor(new Color(1f, tmpColorValue, tmpColorValue, 1f));
		if (tmpColorValue >= 1f)
		{
			tmpColorValue = 0f;
		}
		yield break;
	}

	public void RightPress(double movementSpeed)
	{
		// Replaces the whole movement vector, clearing its y, unless IsMovePress blocks motion;
		// the double speed is cast to float.
		if (IsMovePress())
		{
			movement = Vector3.right * (float)movementSpeed;
		}
	}

	public void LeftPress(double movementSpeed)
	{
		if (IsMovePress())
		{
			movement = Vector3.left * (float)movementSpeed;
		}
	}

	public void DownPress()
	{
		if (controller.isGrounded)
		{
			if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Idle1"))
			{
				player.state.SetAnimation(0, "[Battle] Idle1", 0f, true);
				player.state.TimeScale = 1f;
				if (PhotonNetwork.connected)
				{
					base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Idle1", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
		}
		else
		{
			// Fast drop: each airborne step takes gravity × 0.02 + 0.3 off velocity.y, which is
			// 3.3 at 150 against 0.5 at 10. CheckIfPlayerIsGrounded keeps this value only while
			// the character already falls faster than 0.1 per step (it then grows by 2) or a
			// special combo is active; otherwise it overwrites it with 2 or 5 before use.
			gravity = 150f;
		}
	}

	public IEnumerator UpPress(float delay, float upSpeed, int characterType)
	{
		// After the delay, the pending press is cleared and the jump sound plays even when no push
		// follows. The push sets velocity.y to 19 and movement.y to upSpeed. With 125 and the
		// default gravity of -9.81, CheckIfPlayerIsGrounded then moves the character up about (125
		// + 19 - 9.81) × 0.02 ≈ 2.68 units on the first step. The push is skipped while the event
		// is Hit, except for character 0 on an online non-master client.
		yield return new WaitForSeconds(delay);
		isPressJump = false;
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(GameInformation.CharacterPlayer + "_Jump");
		if (characterType == 0)
		{
			bool isMasterOrOffline = !PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient);
			if (!isMasterOrOffline)
			{
				velocity = controller.velocity;
				velocity.y = 19f;
				movement = Vector3.up * upSpeed;
				isPressJump = false;
				isCameraFollowPlayer = true;
				yield break;
			}
			if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit)
			{
				velocity = controller.velocity;
				velocity.y = 19f;
				movement = Vector3.up * upSpeed;
				isPressJump = false;
				isCameraFollowPlayer = true;
			}
			yield break;
		}
		if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit)
		{
			velocity = controller.velocity;
			velocity.y = 19f;
			movement = Vector3.up * upSpeed;
			isPressJump = false;
			isCameraFollowPlayer = true;
		}
	}

	public bool IsMovePress()
	{
		bool result = true;
		string forestType = ForestGenerator.GetForestType(GameInformation.StageAvailable);
		// Horizontal input is refused only in the "ChaosGate" forest type, and only while
		// ChaosGateWall.g_bMoveWall is set.
		if (forestType != null && forestType == "ChaosGate" && ChaosGateWall.g_bMoveWall)
		{
			result = false;
		}
		return result;
	}

	private float GetAttackComboFrame(int AttackCount)
	{
		// Per-step timing factor, with separate values for character 0 and the others on steps 1
		// to 3, and 0 for step 4 or any other count. AttackPressGround multiplies it by half of
		// Application.targetFrameRate.
		switch (AttackCount)
		{
		case 1:
			if (GameInformation.CharacterPlayer.Equals(0))
			{
				return 0.019f;
			}
			return 0.02f;
		case 2:
			if (GameInformation.CharacterPlayer.Equals(0))
			{
				return 0.016f;
			}
			return 0.016f;
		case 3:
			if (!GameInformation.CharacterPlayer.Equals(0))
			{
				return 0.015f;
			}
			return 0.018f;
		default:
			return 0f;
		}
	}

	private IEnumerator CompleteAttackAnim(string Attackanim)
	{
		float time = 0f;
		// Widens and shifts the attack collider for as long as the named animation lasts, adding
		// frame time until it passes the animation's duration, then restores radius 0.26 at the
		// centre. The wait uses frame time and ignores the skeleton's TimeScale.
		NormalAttackObj.GetComponent<CapsuleCollider>().radius = 0.4f;
		NormalAttackObj.GetComponent<CapsuleCollider>().center = new Vector3(-0.1f, 0f, 0f);
		while (GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(Attackanim).duration >= time)
		{
			time += Time.deltaTime;
			yield return null;
		}
		NormalAttackObj.GetComponent<CapsuleCollider>().radius = 0.26f;
		NormalAttackObj.GetComponent<CapsuleCollider>().center = new Vector3(0f, 0f, 0f);
		yield break;
	}

	public override void AttackPressGround()
	{
		int viewID = GetComponentInParent<PhotonView>().viewID;
		// StopAllCoroutines ends every coroutine started on this component, including an earlier
		// ComboTimer, AerialTimer, a pending UpPress and CompleteAttackAnim, so each step starts
		// with fresh timers.
		StopAllCoroutines();
		isPressJump = false;
		// Duration of this step's ComboTimer. Example: targetFrameRate 60, character 0, step 1
		// gives 60 × 0.5 × 0.019 = 0.57 s; with a 0.5 s "Basic Combo 1" animation, the reset
		// window set below is 0.5 × 0.57 × 1.5 ≈ 0.43 s.
		float comboStepTime = (float)Application.targetFrameRate * 0.5f * GetAttackComboFrame(groundAttackCount);
		// Steps 1 to 3 each play the swing sound, advance the counter, record the stage and start
		// ComboTimer. Manual play adds a final wait (0.175 s, 0.475 s, 0) before the behaviour
		// event returns to Idle; auto-play leaves the event alone.
		if (groundAttackCount == 1)
		{
			SetPlayerAttackSFX(groundAttackCount);
			groundAttackCount++;
			playerAttackCombo = PlayerAttackCombo.FirstAttack;
			if (GameInformation.isAutoPlay)
			{
				StartCoroutine(ComboTimer(comboStepTime));
			}
			else
			{
				StartCoroutine(ComboTimer(comboStepTime, 0.175f));
			}
			// A mix of 0 cuts straight into the swing without blending.
			SkeletonChange(SkeletonNames.AnimType.Attack, "[Attack] Basic Combo 1", false, 1f, 0f);
			// Reset window = animation duration × comboStepTime × 1.5. If no further input arrives before it
			// expires, ComboResetTimer sets the count back to 1.
			groundAttactResetTimer = player.SkeletonDataAsset.GetSkeletonData(true).FindAnimation("[Attack] Basic Combo 1").duration * comboStepTime * 1.5f;
			StartCoroutine(CompleteAttackAnim("[Attack] Basic Combo 1"));
			if (PhotonNetwork.connected)
			{
				base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 1", 1.5f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
			}
			fTimer = 0f;
		}
		else if (groundAttackCount == 2)
		{
			// The attack collider is switched on from the second swing onward.
			NormalAttackObj.GetComponent<CapsuleCollider>().enabled = true;
			SetPlayerAttackSFX(groundAttackCount);
			groundAttackCount++;
			playerAttackCombo = PlayerAttackCombo.SecondAttack;
			if (GameInformation.isAutoPlay)
			{
				StartCoroutine(ComboTimer(comboStepTime));
			}
			else
			{
				StartCoroutine(ComboTimer(comboStepTime, 0.475f));
			}
			SkeletonChange(SkeletonNames.AnimType.Attack, "[Attack] Basic Combo 2", false, 1f, 0f);
			groundAttactResetTimer = player.SkeletonDataAsset.GetSkeletonData(true).FindAnimation("[Attack] Basic Combo 2").duration * comboStepTime * 1.5f;
			if (PhotonNetwork.connected)
			{
				base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 2", 1.5f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
			}
			fTimer = 0f;
		}
		else if (groundAttackCount == 3)
		{
			SetPlayerAttackSFX(groundAttackCount);
			groundAttackCount++;
			playerAttackCombo = PlayerAttackCombo.ThirdAttack;
			if (GameInformation.isAutoPlay)
			{
				StartCoroutine(ComboTimer(comboStepTime));
			}
			else
			{
				StartCoroutine(ComboTimer(comboStepTime, 0f));
			}
			SkeletonChange(SkeletonNames.AnimType.Attack, "[Attack] Basic Combo 3", false, 1f, 0f);
			groundAttactResetTimer = player.SkeletonDataAsset.GetSkeletonData(true).FindAnimation("[Attack] Basic Combo 3").duration * comboStepTime * 1.5f;
			if (PhotonNetwork.connected)
			{
				base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 3", 1.5f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
			}
			fTimer = 0f;
		}
		else if (groundAttackCount == 4)
		{
			SetPlayerAttackSFX(groundAttackCount);
			// Finisher: the counter wraps to 1, and both the reset window and ComboTimer use a
			// fixed 1.05 s regardless of frame rate. FourthdAttack is set before ComboTimer
			// starts, so no lunge is applied, and the camera shakes 0.4 s in.
			groundAttackCount = 1;
			groundAttactResetTimer = 1.05f;
			playerAttackCombo = PlayerAttackCombo.FourthdAttack;
			StartCoroutine(CameraShakeTImer(0.4f));
			StartCoroutine(ComboTimer(1.05f));
			SkeletonChange(SkeletonNames.AnimType.Attack, "[Attack] Basic Combo 4", false, 1f, 0f);
			player.state.TimeScale = 1f;
			if (PhotonNetwork.connected)
			{
				base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 4", 1.5f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
			}
			fTimer = 0f;
		}
	}

	public override void AttackPressAir()
	{
		// Three-step air combo. The sound is picked from the step before it advances, so step 3
		// draws from the 7–9 range. Each step sets IsAerialAttack, which stops FixedUpdate from
		// running CheckIfPlayerIsGrounded, and AerialTimer clears it 0.5 s later. Landing resets
		// airAttackCount to 1.
		SetPlayerAttackSFX(airAttackCount);
		if (airAttackCount == 1)
		{
			airAttackCount++;
			controllerScreen.IsAerialAttack = true;
			StartCoroutine(AerialTimer(0.5f));
			if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Attack] Aerial Attack 1"))
			{
				SkeletonChange(SkeletonNames.AnimType.Attack, "[Attack] Aerial Attack 1", false, 1.1306f);
				if (PhotonNetwork.connected)
				{
					base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Aerial Attack 1", 1.1306f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
		}
		else if (airAttackCount == 2)
		{
			airAttackCount++;
			controllerScreen.IsAerialAttack = true;
			StartCoroutine(AerialTimer(0.5f));
			if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Attack] Aerial Attack 2"))
			{
				SkeletonChange(SkeletonNames.AnimType.Attack, "[Attack] Aerial Attack 2", false, 1.1334f);
				if (PhotonNetwork.connected)
				{
					base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Aerial Attack 2", 1.1334f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
		}
		else if (airAttackCount == 3)
		{
			airAttackCount = 1;
			controllerScreen.IsAerialAttack = true;
			StartCoroutine(AerialTimer(0.5f));
			if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Attack] Aerial Attack 3"))
			{
				SkeletonChange(SkeletonNames.AnimType.Attack, "[Attack] Aerial Attack 3", false, 1.1334f);
				if (PhotonNetwork.connected)
				{
					base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Aerial Attack 3", 1.1334f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
			controllerScreen.AirAttackPlaying = true;
		}
	}

	public override void FindAllEnemySeenInCameraWhenAttack()
	{
		// Objects tagged "EnemyParent" carry the enemy on their first child. That child is flagged
		// for sword damage when its parent is active, the enemy has HP left and its renderer is
		// visible from the main camera.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("EnemyParent");
		foreach (GameObject go in gos)
		{
			if (go.activeInHierarchy && go.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f && RendererExtensions.IsVisibleFrom(go.transform.GetChild(0).GetComponent<Renderer>(), Camera.main))
			{
				go.transform.GetChild(0).GetComponent<EnemyControlEvent>().isSwordWillDamage = true;
			}
		}
	}

	public override void FindAllEnemySeenInCameraForSkill()
	{
		// Freezes every living enemy visible to the main camera for a skill: its skeleton
		// timescale goes to 0, it is flagged isSkillUsed, and a playing ground-bounce animation is
		// stopped too. The parent object is stored in enemySetTimeScaleForSkill so that
		// FixedUpdate's hit branch can restore it.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("EnemyParent");
		foreach (GameObject go in gos)
		{
			if (RendererExtensions.IsVisibleFrom(go.transform.GetChild(0).GetComponent<Renderer>(), Camera.main) && go.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f)
			{
				go.transform.GetChild(0).GetComponent<SkeletonAnimation>().timeScale = 0f;
				go.transform.GetChild(0).GetComponent<EnemyControlEvent>().isSkillUsed = true;
				if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.isPlaying)
				{
					controllerScreen.SetAnimationSpeed(go, 0f);
				}
				enemySetTimeScaleForSkill.Add(go);
			}
		}
	}

	public override void ChangeArmor(int character)
	{
		// Character 0 uses the male slot, attachment and region names and character 1 the female
		// ones; any other value changes nothing. When this instance's ShirtAtlas is null, every
		// part comes from the GameInformation atlases; otherwise every part comes from the
		// instance's own atlas fields, so those fields are expected to be filled together.
		MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
		SlotNames slotNames = new SlotNames();
		AttachmentNames attachmentNames = new AttachmentNames();
		RegionNames regionNames = new RegionNames();
		if (character == 0)
		{
			if (ShirtAtlas == null)
			{
				meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.male_hair_slot, attachmentNames.male_hair_attacgment, GameInformation.HairAtlas, regionNames.male_hair_region, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.male_Face_slot, attachmentNames.male_Face_attachment, GameInformation.FaceAtlas, regionNames.male_Face_region, this);
			}
			else
			{
				meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, ShirtAtlas, regionNames.SHIRTMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.SHORTMALE, attachmentNames.SHORTMALE, ShortAtlas, regionNames.SHORTMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GlovestAtlas, regionNames.GLOVES, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, BootsAtlas, regionNames.BOOTSMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, SwordAtlas, regionNames.SWORD, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.male_hair_slot, attachmentNames.male_hair_attacgment, HairAtlas, regionNames.male_hair_region, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.male_Face_slot, attachmentNames.male_Face_attachment, FaceAtlas, regionNames.male_Face_region, this);
			}
		}
		else
		{
			if (character != 1)
			{
				return;
			}
			if (ShirtAtlas == null)
			{
				meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.female_hair_slot, attachmentNames.female_hair_attacgment, GameInformation.HairAtlas, regionNames.female_hair_region, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.female_Face_slot, attachmentNames.female_Face_attachment, GameInformation.FaceAtlas, regionNames.female_Face_region, this);
			}
			else
			{
				meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, ShirtAtlas, regionNames.SHIRTFEMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, ShortAtlas, regionNames.SHORTFEMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GlovestAtlas, regionNames.GLOVES, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, BootsAtlas, regionNames.BOOTSFEMALE, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, SwordAtlas, regionNames.SWORD, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.female_hair_slot, attachmentNames.female_hair_attacgment, HairAtlas, regionNames.female_hair_region, this);
				meshPartsChanger.ChangeEquipment(player, slotNames.female_Face_slot, attachmentNames.female_Face_attachment, FaceAtlas, regionNames.female_Face_region, this);
			}
		}
	}

	/// <summary>
	/// Empty override, so calls through the base type do nothing for this controller.
	/// </summary>
	public override void SetAttack(float resettime, float timeScale, string BasicComboAnimationName, string AttackName)
	{
	}

	private IEnumerator CameraShakeTImer(float time)
	{
		yield return new WaitForSeconds(time);
		// The finishing-combo shake is skipped if a pet cut scene is on screen when the delay
		// ends.
		if (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount == 0)
		{
			CameraShake.cameraShake.OrigPos("LastAttackCombo");
		}
		yield break;
	}

	private void InitCamera()
	{
		// Parents the main camera under cameraParent, 3.5 units up, and puts the player parent at
		// local x -2. It then detaches cameraParent into world space at y -1, z 0.
		Camera.main.transform.parent = cameraParent.transform;
		Camera.main.transform.localPosition = new Vector3(0f, 3.5f, 0f);
		base.transform.parent.localPosition = new Vector3(-2f, base.transform.parent.localPosition.y, base.transform.parent.localPosition.z);
		cameraParent.transform.parent = null;
		cameraParent.transform.position = new Vector3(cameraParent.transform.position.x, -1f, 0f);
	}

	private void TestCamera()
	{
		bool isFacingRight = true;
		// Eases the camera parent toward a point 5 units ahead in the facing direction, with a
		// lerp factor of twice the frame time.
		if (player.skeleton.FlipX == isFacingRight)
		{
			cameraParent.transform.position = Vector3.Lerp(cameraParent.transform.position, new Vector3(base.transform.position.x + 5f, cameraParent.transform.position.y, cameraParent.transform.position.z), Time.deltaTime * 2f);
		}
		else
		{
			cameraParent.transform.position = Vector3.Lerp(cameraParent.transform.position, new Vector3(base.transform.position.x - 5f, cameraParent.transform.position.y, cameraParent.transform.position.z), Time.deltaTime * 2f);
		}
	}

	private void SkeletonChange(SkeletonNames.AnimType animType, string animationName, bool looping, float timeScale, float mix = 0.2f)
	{
		// Only the offline or owning copy changes its own skeleton here. The default blend is 0.2
		// s, and the whole animation state's TimeScale is overwritten, which affects every track.
		if (!PhotonNetwork.connected || base.transform.parent.GetComponent<PhotonView>().isMine)
		{
			player.state.SetAnimation(0, animationName, mix, looping);
			player.state.TimeScale = timeScale;
		}
	}

	private void PlayerFace()
	{
		// Right wins when both directions read true; with no horizontal input the facing is kept.
		if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Right))
		{
			ChangeFlipX(true);
		}
		else if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Left))
		{
			ChangeFlipX(false);
		}
	}

	private void ChangeFlipX(bool flipX)
	{
		player.skeleton.FlipX = flipX;
		ChangeLookAtByFlipX(flipX);
	}

	private void ChangeLookAtByFlipX(bool flipX)
	{
		// Keeps the network movement component's LookAt (1 when FlipX is true, 2 otherwise) and
		// the map icon's rotation in step with the skeleton's facing.
		if (flipX)
		{
			base.transform.parent.GetComponent<PhotonNetworkMovement_Forest>().LookAt = 1;
			playerIcon.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		}
		else
		{
			base.transform.parent.GetComponent<PhotonNetworkMovement_Forest>().LookAt = 2;
			playerIcon.transform.localRotation = Quaternion.Euler(270f, 180f, 0f);
		}
	}

	private void PlayerFaceToEnemy()
	{
		// With no target the character faces right; an enemy at exactly the same x leaves the
		// facing unchanged.
		if (closestEnemyToPlayer == null)
		{
			ChangeFlipX(true);
		}
		else if (base.transform.parent.position.x > closestEnemyToPlayer.transform.position.x)
		{
			ChangeFlipX(false);
		}
		else if (base.transform.parent.position.x < closestEnemyToPlayer.transform.position.x)
		{
			ChangeFlipX(true);
		}
	}

	public void PlayerAnim(bool loop, string anim, float timeScale)
	{
		// Applies an animation by name only when it differs from the current one, so repeated
		// calls do not restart it. The timeScale set here is the component's, not state.TimeScale.
		if (!(GetComponent<SkeletonAnimation>().AnimationName == anim))
		{
			GetComponent<SkeletonAnimation>().loop = loop;
			GetComponent<SkeletonAnimation>().AnimationName = anim;
			GetComponent<SkeletonAnimation>().timeScale = timeScale;
		}
	}

	private void SetPlayerAttackSFX(int nGroundAttackCount, string strName = "")
	{
		// Random.Range with integers excludes the upper bound, so step 3 picks sound 7–9, step 4
		// picks 10–12 and any other step picks 1–6. Except on step 4, this character's sounds 1 to
		// 9 are stopped first so swings do not overlap, while the finisher's sound plays over
		// them. The clip name is CharacterPlayer, "_Attack_", the number and strName, for example
		// "0_Attack_5"; audioName keeps the last one.
		int random = 1;
		switch (nGroundAttackCount)
		{
		case 3:
			random = UnityEngine.Random.Range(7, 10);
			break;
		case 4:
			random = UnityEngine.Random.Range(10, 13);
			break;
		default:
			random = UnityEngine.Random.Range(1, 7);
			break;
		}
		if (nGroundAttackCount == 2)
		{
			nGroundAttackCount = 1;
		}
		if (nGroundAttackCount != 4)
		{
			for (int i = 1; i < 10; i++)
			{
				SoundManager.Instance.StopSFX(GameInformation.CharacterPlayer + "_Attack_" + i);
			}
		}
		audioName = GameInformation.CharacterPlayer + "_Attack_" + random + strName;
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(GameInformation.CharacterPlayer + "_Attack_" + random + strName);
	}

	public void PlaySFX(string audioName)
	{
		// Plays the sound locally and, on the owning client, asks the other clients by RPC to play
		// the same sound.
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(audioName);
		if (PhotonNetwork.connected && base.transform.parent.GetComponent<PhotonView>().isMine)
		{
			base.transform.parent.GetComponent<PhotonView>().RPC("PlayerPlaySFX", PhotonTargets.Others, audioName);
		}
	}

	private void ComboResetTimer()
	{
		// Three-state tick run from Update. Example at 60 fps with a 0.43 s window: about 26
		// frames count down, the overshooting frame leaves a small negative value that the next
		// frame clamps to 0, and from then on every frame sets the counter back to 1 until
		// AttackPressGround opens a new window.
		if (groundAttactResetTimer > 0f)
		{
			groundAttactResetTimer -= Time.deltaTime;
		}
		else if (groundAttactResetTimer < 0f)
		{
			groundAttactResetTimer = 0f;
		}
		else if (groundAttactResetTimer == 0f)
		{
			groundAttackCount = 1;
		}
	}

	public IEnumerator ComboTimer(float firstTime = 0f, float secondTime = 0f)
	{
		// StartCoroutine runs this body up to its first yield at once, so the lunge check sees the
		// stage AttackPressGround has just set. Steps 1 to 3 lunge at twice walking speed in the
		// facing direction. CheckIfPlayerIsGrounded scales movement by 0.02 each step, so the push
		// fades unless it is renewed.
		if (playerAttackCombo != PlayerAttackCombo.FourthdAttack)
		{
			int lungeMultiplier = 2;
			if (groundAttackCount == 4)
			{
				lungeMultiplier = 2;
			}
			if (player.skeleton.FlipX)
			{
				RightPress(10f * GameInformation.PlayerMovementSpeed * (float)lungeMultiplier);
			}
			else
			{
				LeftPress(10f * GameInformation.PlayerMovementSpeed * (float)lungeMultiplier);
			}
		}
		// Timeline: after 75% of firstTime the hit or miss sound plays; the remaining 25% is the
		// window in which a queued press (IsUseCombo) chains the next step. Example: firstTime
		// 0.57 s puts the sound at about 0.43 s and the chain check 0.14 s later.
		yield return new WaitForSeconds(firstTime * 0.75f);
		if (FindClosestEnemyHitSlashEffect())
		{
			MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SlashHitEffect");
			MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SlashMiss");
		}
		else
		{
			MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SlashMiss");
		}
		// groundAttackCount has already advanced, so any value other than 1 means step 1, 2 or 3
		// just played. Input is then locked and earlier presses are discarded, so only presses in
		// the final quarter count. After the finisher (count 1) nothing is locked, but IsUseCombo
		// is cleared at the end, so the chain stops.
		if (groundAttackCount != 1)
		{
			controllerScreen.IsCanAttack = false;
			controllerScreen.IsUseCombo = false;
		}
		yield return new WaitForSeconds(firstTime * 0.25f);
		if (groundAttackCount == 1)
		{
			controllerScreen.IsUseCombo = false;
		}
		controllerScreen.IsCanAttack = true;
		// Chaining calls AttackPressGround, whose StopAllCoroutines also ends this coroutine, so
		// it does not resume after its next wait.
		if (controllerScreen.IsUseCombo)
		{
			PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Attack;
			FindAllEnemySeenInCameraWhenAttack();
			if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
			{
				playerController.transform.parent.GetComponent<PhotonView>().RPC("FindAllEnemySeenInCameraWhenAttack", PhotonTargets.Others);
			}
			AttackPressGround();
		}
		// With auto-play on and no chain, FixedUpdate may choose the next action.
		if (GameInformation.isAutoPlay && !controllerScreen.IsUseCombo)
		{
			isReadyAttackAutoPlay = true;
			randomToAttackAgainAutoPlay = true;
		}
		// In manual play, the behaviour event returns to Idle after the extra wait passed in by
		// AttackPressGround.
		yield return new WaitForSeconds(secondTime);
		if (!GameInformation.isAutoPlay)
		{
			PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Idle;
		}
	}

	private IEnumerator AerialTimer(float time)
	{
		// After the wait, clearing IsAerialAttack lets FixedUpdate apply gravity again. The
		// falling animation is started and mirrored unless it is already playing, and the
		// behaviour event returns to Idle.
		yield return new WaitForSeconds(time);
		controllerScreen.IsAerialAttack = false;
		if (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Falling Down"))
		{
			player.state.SetAnimation(0, "[Battle] Falling Down", false);
			player.state.TimeScale = 1f;
			if (PhotonNetwork.connected)
			{
				base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Falling Down", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
			}
		}
		PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Idle;
		yield break;
	}

	public bool FindClosestEnemyHitSlashEffect()
	{
		// Returns true at the first enemy that is in front of the character, within 5.9 units in
		// x, alive and visible to the main camera; distances are not compared. Example: player at
		// x 0 facing right (FlipX true): an enemy at 4 counts, one at -4 or at 6 does not.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("EnemyParent");
		foreach (GameObject go in gos)
		{
			if (go.transform.childCount <= 0)
			{
				continue;
			}
			if (player.skeleton.FlipX)
			{
				if (Mathf.Abs(base.transform.parent.position.x - go.transform.GetChild(0).position.x) > 5.9f || !(base.transform.parent.position.x < go.transform.GetChild(0).position.x) || !(go.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f) || !RendererExtensions.IsVisibleFrom(go.transform.GetChild(0).GetComponent<Renderer>(), Camera.main))
				{
					continue;
				}
				return true;
			}
			else if (!(Mathf.Abs(base.transform.parent.position.x - go.transform.GetChild(0).position.x) > 5.9f) && base.transform.parent.position.x > go.transform.GetChild(0).position.x && go.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f && RendererExtensions.IsVisibleFrom(go.transform.GetChild(0).GetComponent<Renderer>(), Camera.main))
			{
				return true;
			}
		}
		return false;
	}

	public GameObject FindClosestEnemy()
	{
		// Picks the nearest enemy child by squared 3D distance, which orders the same as true
		// distance, and only then checks that it is active, alive and visible. If that nearest one
		// fails the checks, null is returned even when a farther enemy would pass. The result is
		// the enemy child, whereas AutoPlayClosestEnemy returns an allEnemyInField entry whose
		// first child holds EnemyInfo.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("EnemyParent");
		GameObject closestEnemy = null;
		float distance = float.PositiveInfinity;
		Vector3 position = base.transform.parent.position;
		foreach (GameObject go in gos)
		{
			if (!(go.transform.childCount <= 0))
			{
				Vector3 diff = go.transform.GetChild(0).position - position;
				float curDistance = diff.sqrMagnitude;
				if (curDistance < distance)
				{
					closestEnemy = go.transform.GetChild(0).gameObject;
					distance = curDistance;
				}
			}
		}
		if (closestEnemy && closestEnemy.activeInHierarchy && closestEnemy.GetComponent<EnemyInfo>().tempEnemyHp > 0f && RendererExtensions.IsVisibleFrom(closestEnemy.GetComponent<Renderer>(), Camera.main))
		{
			return closestEnemy;
		}
		return null;
	}

	private GameObject AutoPlayClosestEnemy()
	{
		// Finds the nearest active, living entry of allEnemyInField by squared distance, skipping
		// any whose viewport x is 1 or more, that is, at or past the right edge of the main camera
		// view. Entries off the left edge stay eligible: a viewport x of 1.2 is skipped, while
		// -0.3 is kept. The result is accepted when its first child has EnemyInfo with HP left, or
		// is named "GdIndicator".
		GameObject closest = null;
		Vector3 position = base.transform.parent.position;
		float minDistance = float.PositiveInfinity;
		for (int i = 0; i < allEnemyInField.Count; i++)
		{
			if (!(allEnemyInField[i] != null) || !allEnemyInField[i].GetActive())
			{
				continue;
			}
			Vector3 viewportPoint = Camera.main.WorldToViewportPoint(allEnemyInField[i].transform.position);
			if (!allEnemyInField[i].activeInHierarchy || !(allEnemyInField[i].transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f))
			{
				continue;
			}
			Vector3 diff = allEnemyInField[i].transform.position - position;
			float curDistance = diff.sqrMagnitude;
			if (!(curDistance >= minDistance) && !(1f - viewportPoint.x <= 0f))
			{
				closest = allEnemyInField[i];
				minDistance = curDistance;
			}
		}
		if ((closest != null && closest.transform.GetChild(0).GetComponent<EnemyInfo>() != null && closest.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f) || (closest != null && closest.transform.GetChild(0).gameObject.name == "GdIndicator"))
		{
			return closest;
		}
		return null;
	}

	private void CheckIfPlayerIsGrounded()
	{
		// Integrates each step with a fixed factor of 0.02: vertical velocity and
		// Physics.gravity.y are added to movement, and the sum is scaled and passed to
		// controller.Move. The scaling is stored back into movement, so horizontal input shrinks
		// fiftyfold each step unless RightPress or LeftPress renews it.
		movement.y += velocity.y;
		movement += new Vector3(0f, Physics.gravity.y);
		movement *= 0.02f;
		controller.Move(movement);
		// Floor clamp: below local y -0.2 the parent snaps to y 0 and vertical motion is cleared.
		if (base.transform.parent.localPosition.y < -0.2f)
		{
			gravity = 10f;
			velocity = Vector3.zero;
			movement.y = -0.02f;
			base.transform.parent.localPosition = new Vector3(base.transform.parent.localPosition.x, 0f, base.transform.parent.localPosition.z);
		}
		// On the ground, the jump count resets (unless a jump press is still pending), the special
		// combo ends, the air combo restarts at step 1 and gravity returns to 10.
		if (controller.isGrounded)
		{
			if (!isPressJump)
			{
				if (totalJump != 0f)
				{
					totalJump = 0f;
				}
				if (controllerScreen.IsUseSpecialCombo)
				{
					controllerScreen.IsUseSpecialCombo = false;
				}
			}
			airAttackCount = 1;
			gravity = 10f;
			velocity = Vector3.zero;
		}
		else
		{
			// In the air, unless a special combo keeps gravity as it is: falling faster than 0.1
			// per step adds 2 each step, double jumps and air without steering use 2, and steering
			// with the d-pad uses 5. velocity.y then loses gravity × 0.02 + 0.3; at gravity 2 that
			// is 0.34 per step, so a jump starting at 19 rises for about 56 steps.
			if (!controllerScreen.IsUseSpecialCombo)
			{
				if (movement.y < -0.1f)
				{
					gravity += 2f;
				}
				else if (totalJump == 2f)
				{
					gravity = 2f;
				}
				else if (dpadController != null && (dpadController.Left || dpadController.Right))
				{
					gravity = 5f;
				}
				else
				{
					gravity = 2f;
				}
			}
			velocity.y -= gravity * 0.02f + 0.3f;
		}
	}

	private void EndAnimation()
	{
		// Only the "Forest" stage type has an end-of-stage rule. Once MonsterNeedToKill reaches 0
		// or below, the offline or owning copy is forced into Idle1 and the change is mirrored to
		// other clients.
		switch (ForestGenerator.GetForestType(GameInformation.StageAvailable))
		{
		case "Forest":
			if ((GameInformation.MonsterNeedToKill <= 0 && (!PhotonNetwork.connected || (PhotonNetwork.connected && base.transform.parent.GetComponent<PhotonView>().isMine))) && (player.state.GetCurrent(0) == null || !(player.AnimationName == "[Battle] Idle1")))
			{
				player.state.SetAnimation(0, "[Battle] Idle1", 0f, true);
				player.state.TimeScale = 1f;
				if (PhotonNetwork.connected)
				{
					base.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Idle1", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, base.transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
			break;
		}
	}
}
