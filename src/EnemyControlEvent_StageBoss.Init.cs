/*
 * Copies enemy state between this stage-boss component and the linked m_pEnemyControlEvent,
 * classifies the boss and its skill set, fills per-forest-type delegate tables, and drives idle,
 * walk and dying behaviour. InitValue pulls every mirrored field from the linked event into this
 * object, and LinkValue pushes the same set back, so changes made here to value fields stay local
 * until LinkValue runs. InitForestMonsterType has to run before InitContainsBoss, because the
 * skill flags depend on the ForestMonsterType it sets. Animation changes play locally and, on a
 * connected master client, are also sent to other clients by RPC through the parent's PhotonView.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using AnimationState = Spine.AnimationState;

public partial class EnemyControlEvent_StageBoss : EnemyControlEvent_Base
{
	/// <summary>
	/// Runs on leaving any collider, since the collider passed in is not checked, and re-arms all
	/// three damage flags so the next sword, skill or pet hit can land again.
	/// </summary>
	public override void RunOnTriggerExit(Collider col)
	{
		isSwordWillDamage = true;
		isSkillWillDamage = true;
		isPetWillDamage = true;
	}

	/// <summary>
	/// Pulls the mirrored state from the linked control event into this component, field by field
	/// in the same order LinkValue writes it back, so a field added to one method must also be
	/// added to the other to stay in sync.
	/// </summary>
	public void InitValue()
    {
	    tempSkillCooldown_one = m_pEnemyControlEvent.tempSkillCooldown_one;
	    tempSkillCooldown_two = m_pEnemyControlEvent.tempSkillCooldown_two;
	    tempSkillCooldown_three = m_pEnemyControlEvent.tempSkillCooldown_three;
	    UseSkill_One = m_pEnemyControlEvent.UseSkill_One;
	    UseSkill_Two = m_pEnemyControlEvent.UseSkill_Two;
	    UseSkill_Three = m_pEnemyControlEvent.UseSkill_Three;
	    totalNumberAttack1 = m_pEnemyControlEvent.totalNumberAttack1;
	    totalNumberAttack2 = m_pEnemyControlEvent.totalNumberAttack2;
	    totalNumberSkill1 = m_pEnemyControlEvent.totalNumberSkill1;
	    totalNumberSkill2 = m_pEnemyControlEvent.totalNumberSkill2;
	    totalNumberSkill3 = m_pEnemyControlEvent.totalNumberSkill3;
	    frameForAttack1 = m_pEnemyControlEvent.frameForAttack1;
	    frameForAttack2 = m_pEnemyControlEvent.frameForAttack2;
	    frameForSkill1 = m_pEnemyControlEvent.frameForSkill1;
	    frameForSkill2 = m_pEnemyControlEvent.frameForSkill2;
	    frameForSkill3 = m_pEnemyControlEvent.frameForSkill3;
	    skillBounceSpeed = m_pEnemyControlEvent.skillBounceSpeed;
	    isCanBounce = m_pEnemyControlEvent.isCanBounce;
	    // The delegate array is taken by reference, so InitDelTargetType later fills the same
	    // array the linked event holds rather than a copy.
	    m_arrDelTarget = m_pEnemyControlEvent.m_arrDelTarget;
	    parentTransform = m_pEnemyControlEvent.parentTransform;
	    zAxis = m_pEnemyControlEvent.zAxis;
	    strengthBounce = m_pEnemyControlEvent.strengthBounce;
	    distanceToPlayer = m_pEnemyControlEvent.distanceToPlayer;
	    hasBounceSmoke = m_pEnemyControlEvent.hasBounceSmoke;
	    smokeAnimCount = m_pEnemyControlEvent.smokeAnimCount;
	    isRandomDistanceDone = m_pEnemyControlEvent.isRandomDistanceDone;
	    IsTagSwitch = m_pEnemyControlEvent.IsTagSwitch;
	    KutanSkilltime = m_pEnemyControlEvent.KutanSkilltime;
	    returnEnemy = m_pEnemyControlEvent.returnEnemy;
	    // Not copied: the entrance animation is always treated as finished here, whatever the
	    // linked event held.
	    isEntranceAnimDone = true;
	    boolCount = m_pEnemyControlEvent.boolCount;
	    isUpAlreadyByNormalAttack = m_pEnemyControlEvent.isUpAlreadyByNormalAttack;
	    objMissText = m_pEnemyControlEvent.objMissText;
	    ForestMonsterType = m_pEnemyControlEvent.ForestMonsterType;
	    enemyBehaviourEvent = m_pEnemyControlEvent.enemyBehaviourEvent;
	    f_anim = m_pEnemyControlEvent.f_anim;
	    controllerScreen = m_pEnemyControlEvent.controllerScreen;
	    InitialName = m_pEnemyControlEvent.InitialName;
	    enemy = m_pEnemyControlEvent.enemy;
	    hitEffect = m_pEnemyControlEvent.hitEffect;
	    poisonEffect = m_pEnemyControlEvent.poisonEffect;
	    freezeEffect = m_pEnemyControlEvent.freezeEffect;
	    stunEffect = m_pEnemyControlEvent.stunEffect;
	    bounceAnim = m_pEnemyControlEvent.bounceAnim;
	    hitEffectObj = m_pEnemyControlEvent.hitEffectObj;
	    hitEffect2Obj2 = m_pEnemyControlEvent.hitEffect2Obj2;
	    Player = m_pEnemyControlEvent.Player;
	    m_pChaosGatePlayer = m_pEnemyControlEvent.m_pChaosGatePlayer;
	    m_pChaosGateCastle = m_pEnemyControlEvent.m_pChaosGateCastle;
	    tempPosition = m_pEnemyControlEvent.tempPosition;
	    rangeDistance1 = m_pEnemyControlEvent.rangeDistance1;
	    rangeDistance2 = m_pEnemyControlEvent.rangeDistance2;
	    enemyMoveSpeed = m_pEnemyControlEvent.enemyMoveSpeed;
	    enemyMoveSpeedTimescale = m_pEnemyControlEvent.enemyMoveSpeedTimescale;
	    enemyAttackSpeedTimescale = m_pEnemyControlEvent.enemyAttackSpeedTimescale;
	    tempPos = m_pEnemyControlEvent.tempPos;
	    rangeToFlee = m_pEnemyControlEvent.rangeToFlee;
	    // The damage flags are always reset to true instead of copied, so a hit that was blocked
	    // on the linked event is allowed again after this call.
	    isSwordWillDamage = true;
	    isSkillWillDamage = true;
	    isPetWillDamage = true;
	    willIgnoreBounce = m_pEnemyControlEvent.willIgnoreBounce;
	    petUseSkillIgnoreBounce = m_pEnemyControlEvent.petUseSkillIgnoreBounce;
	    spawnPointMonsterText = m_pEnemyControlEvent.spawnPointMonsterText;
	    spawnPointDropItem = m_pEnemyControlEvent.spawnPointDropItem;
	    damageReference = m_pEnemyControlEvent.damageReference;
	    isSkillUsed = m_pEnemyControlEvent.isSkillUsed;
	    isStun = m_pEnemyControlEvent.isStun;
	    isSkillBouncePlaying = m_pEnemyControlEvent.isSkillBouncePlaying;
	    isSecondBounceIsPlaying = m_pEnemyControlEvent.isSecondBounceIsPlaying;
	    isPushBackPlaying = m_pEnemyControlEvent.isPushBackPlaying;
	    isBouncing = m_pEnemyControlEvent.isBouncing;
	    isBouncingTimer = m_pEnemyControlEvent.isBouncingTimer;
	    randomCrit = m_pEnemyControlEvent.randomCrit;
	    OriginalName = m_pEnemyControlEvent.OriginalName;
	    isGuideTutorialOpen = m_pEnemyControlEvent.isGuideTutorialOpen;
	    isCanMove = m_pEnemyControlEvent.isCanMove;
	    isGuideOk = m_pEnemyControlEvent.isGuideOk;
	    poisonDuration = m_pEnemyControlEvent.poisonDuration;
	    stunDuration = m_pEnemyControlEvent.stunDuration;
	    freezeDuration = m_pEnemyControlEvent.freezeDuration;
	    isPoisonFragment = m_pEnemyControlEvent.isPoisonFragment;
	    isStunFragment = m_pEnemyControlEvent.isStunFragment;
	    isFreezeFragment = m_pEnemyControlEvent.isFreezeFragment;
	    tempPetSubtractAttackToEnemy = m_pEnemyControlEvent.tempPetSubtractAttackToEnemy;
	    tempPetSubtractDefToEnemy = m_pEnemyControlEvent.tempPetSubtractDefToEnemy;
	    tempPetSubtractCritRateToEnemy = m_pEnemyControlEvent.tempPetSubtractCritRateToEnemy;
	    tempPetSubtractCritDamageToEnemy = m_pEnemyControlEvent.tempPetSubtractCritDamageToEnemy;
	    tempPetSubtractMovementSpeedToEnemy = m_pEnemyControlEvent.tempPetSubtractMovementSpeedToEnemy;
	    tempPetSubtractAttackSpeedToEnemy = m_pEnemyControlEvent.tempPetSubtractAttackSpeedToEnemy;
	    tempPetSubtractAttackToEnemyDuration = m_pEnemyControlEvent.tempPetSubtractAttackToEnemyDuration;
	    tempPetSubtractDefToEnemyDuration = m_pEnemyControlEvent.tempPetSubtractDefToEnemyDuration;
	    tempPetSubtractCritRateToEnemyDuration = m_pEnemyControlEvent.tempPetSubtractCritRateToEnemyDuration;
	    tempPetSubtractCritDamageToEnemyDuration = m_pEnemyControlEvent.tempPetSubtractCritDamageToEnemyDuration;
	    tempPetSubtractMovementSpeedToEnemyDuration = m_pEnemyControlEvent.tempPetSubtractMovementSpeedToEnemyDuration;
	    tempPetSubtractAttackSpeedToEnemyDuration = m_pEnemyControlEvent.tempPetSubtractAttackSpeedToEnemyDuration;
	    LayerName = m_pEnemyControlEvent.LayerName;
	    m_pEnemyInfo = m_pEnemyControlEvent.m_pEnemyInfo;
	    popocoRightControl = m_pEnemyControlEvent.popocoRightControl;
	    Damage = m_pEnemyControlEvent.Damage;
	    HitEffect = m_pEnemyControlEvent.HitEffect;
	    enemyBounceGround = m_pEnemyControlEvent.enemyBounceGround;
    }

    /// <summary>
    /// Reverse of InitValue: writes this component's copies back into the linked event so code that
    /// reads the linked event sees what the boss changed. The same forced values as InitValue are
    /// applied, so the linked event's entrance and damage flags always end true after this call.
    /// </summary>
    private void LinkValue()
    {
	    m_pEnemyControlEvent.tempSkillCooldown_one = tempSkillCooldown_one;
	    m_pEnemyControlEvent.tempSkillCooldown_two = tempSkillCooldown_two;
	    m_pEnemyControlEvent.tempSkillCooldown_three = tempSkillCooldown_three;
	    m_pEnemyControlEvent.UseSkill_One = UseSkill_One;
	    m_pEnemyControlEvent.UseSkill_Two = UseSkill_Two;
	    m_pEnemyControlEvent.UseSkill_Three = UseSkill_Three;
	    m_pEnemyControlEvent.totalNumberAttack1 = totalNumberAttack1;
	    m_pEnemyControlEvent.totalNumberAttack2 = totalNumberAttack2;
	    m_pEnemyControlEvent.totalNumberSkill1 = totalNumberSkill1;
	    m_pEnemyControlEvent.totalNumberSkill2 = totalNumberSkill2;
	    m_pEnemyControlEvent.totalNumberSkill3 = totalNumberSkill3;
	    m_pEnemyControlEvent.frameForAttack1 = frameForAttack1;
	    m_pEnemyControlEvent.frameForAttack2 = frameForAttack2;
	    m_pEnemyControlEvent.frameForSkill1 = frameForSkill1;
	    m_pEnemyControlEvent.frameForSkill2 = frameForSkill2;
	    m_pEnemyControlEvent.frameForSkill3 = frameForSkill3;
	    m_pEnemyControlEvent.skillBounceSpeed = skillBounceSpeed;
	    m_pEnemyControlEvent.isCanBounce = isCanBounce;
	    m_pEnemyControlEvent.m_arrDelTarget = m_arrDelTarget;
	    m_pEnemyControlEvent.parentTransform = parentTransform;
	    m_pEnemyControlEvent.zAxis = zAxis;
	    m_pEnemyControlEvent.strengthBounce = strengthBounce;
	    m_pEnemyControlEvent.distanceToPlayer = distanceToPlayer;
	    m_pEnemyControlEvent.hasBounceSmoke = hasBounceSmoke;
	    m_pEnemyControlEvent.smokeAnimCount = smokeAnimCount;
	    m_pEnemyControlEvent.isRandomDistanceDone = isRandomDistanceDone;
	    m_pEnemyControlEvent.IsTagSwitch = IsTagSwitch;
	    m_pEnemyControlEvent.KutanSkilltime = KutanSkilltime;
	    m_pEnemyControlEvent.returnEnemy = returnEnemy;
	    m_pEnemyControlEvent.isEntranceAnimDone = true;
	    m_pEnemyControlEvent.boolCount = boolCount;
	    m_pEnemyControlEvent.isUpAlreadyByNormalAttack = isUpAlreadyByNormalAttack;
	    m_pEnemyControlEvent.objMissText = objMissText;
	    m_pEnemyControlEvent.ForestMonsterType = ForestMonsterType;
	    m_pEnemyControlEvent.enemyBehaviourEvent = enemyBehaviourEvent;
	    m_pEnemyControlEvent.f_anim = f_anim;
	    m_pEnemyControlEvent.controllerScreen = controllerScreen;
	    m_pEnemyControlEvent.InitialName = InitialName;
	    m_pEnemyControlEvent.enemy = enemy;
	    m_pEnemyControlEvent.hitEffect = hitEffect;
	    m_pEnemyControlEvent.poisonEffect = poisonEffect;
	    m_pEnemyControlEvent.freezeEffect = freezeEffect;
	    m_pEnemyControlEvent.stunEffect = stunEffect;
	    m_pEnemyControlEvent.bounceAnim = bounceAnim;
	    m_pEnemyControlEvent.hitEffectObj = hitEffectObj;
	    m_pEnemyControlEvent.hitEffect2Obj2 = hitEffect2Obj2;
	    m_pEnemyControlEvent.Player = Player;
	    m_pEnemyControlEvent.m_pChaosGatePlayer = m_pChaosGatePlayer;
	    m_pEnemyControlEvent.m_pChaosGateCastle = m_pChaosGateCastle;
	    m_pEnemyControlEvent.tempPosition = tempPosition;
	    m_pEnemyControlEvent.rangeDistance1 = rangeDistance1;
	    m_pEnemyControlEvent.rangeDistance2 = rangeDistance2;
	    m_pEnemyControlEvent.enemyMoveSpeed = enemyMoveSpeed;
	    m_pEnemyControlEvent.enemyMoveSpeedTimescale = enemyMoveSpeedTimescale;
	    m_pEnemyControlEvent.enemyAttackSpeedTimescale = enemyAttackSpeedTimescale;
	    m_pEnemyControlEvent.tempPos = tempPos;
	    m_pEnemyControlEvent.rangeToFlee = rangeToFlee;
	    m_pEnemyControlEvent.isSwordWillDamage = true;
	    m_pEnemyControlEvent.isSkillWillDamage = true;
	    m_pEnemyControlEvent.isPetWillDamage = true;
	    m_pEnemyControlEvent.willIgnoreBounce = willIgnoreBounce;
	    m_pEnemyControlEvent.petUseSkillIgnoreBounce = petUseSkillIgnoreBounce;
	    m_pEnemyControlEvent.spawnPointMonsterText = spawnPointMonsterText;
	    m_pEnemyControlEvent.spawnPointDropItem = spawnPointDropItem;
	    m_pEnemyControlEvent.damageReference = damageReference;
	    m_pEnemyControlEvent.isSkillUsed = isSkillUsed;
	    m_pEnemyControlEvent.isStun = isStun;
	    m_pEnemyControlEvent.isSkillBouncePlaying = isSkillBouncePlaying;
	    m_pEnemyControlEvent.isSecondBounceIsPlaying = isSecondBounceIsPlaying;
	    m_pEnemyControlEvent.isPushBackPlaying = isPushBackPlaying;
	    m_pEnemyControlEvent.isBouncing = isBouncing;
	    m_pEnemyControlEvent.isBouncingTimer = isBouncingTimer;
	    m_pEnemyControlEvent.randomCrit = randomCrit;
	    m_pEnemyControlEvent.OriginalName = OriginalName;
	    m_pEnemyControlEvent.isGuideTutorialOpen = isGuideTutorialOpen;
	    m_pEnemyControlEvent.isCanMove = isCanMove;
	    m_pEnemyControlEvent.isGuideOk = isGuideOk;
	    m_pEnemyControlEvent.poisonDuration = poisonDuration;
	    m_pEnemyControlEvent.stunDuration = stunDuration;
	    m_pEnemyControlEvent.freezeDuration = freezeDuration;
	    m_pEnemyControlEvent.isPoisonFragment = isPoisonFragment;
	    m_pEnemyControlEvent.isStunFragment = isStunFragment;
	    m_pEnemyControlEvent.isFreezeFragment = isFreezeFragment;
	    m_pEnemyControlEvent.tempPetSubtractAttackToEnemy = tempPetSubtractAttackToEnemy;
	    m_pEnemyControlEvent.tempPetSubtractDefToEnemy = tempPetSubtractDefToEnemy;
	    m_pEnemyControlEvent.tempPetSubtractCritRateToEnemy = tempPetSubtractCritRateToEnemy;
	    m_pEnemyControlEvent.tempPetSubtractCritDamageToEnemy = tempPetSubtractCritDamageToEnemy;
	    m_pEnemyControlEvent.tempPetSubtractMovementSpeedToEnemy = tempPetSubtractMovementSpeedToEnemy;
	    m_pEnemyControlEvent.tempPetSubtractAttackSpeedToEnemy = tempPetSubtractAttackSpeedToEnemy;
	    m_pEnemyControlEvent.tempPetSubtractAttackToEnemyDuration = tempPetSubtractAttackToEnemyDuration;
	    m_pEnemyControlEvent.tempPetSubtractDefToEnemyDuration = tempPetSubtractDefToEnemyDuration;
	    m_pEnemyControlEvent.tempPetSubtractCritRateToEnemyDuration = tempPetSubtractCritRateToEnemyDuration;
	    m_pEnemyControlEvent.tempPetSubtractCritDamageToEnemyDuration = tempPetSubtractCritDamageToEnemyDuration;
	    m_pEnemyControlEvent.tempPetSubtractMovementSpeedToEnemyDuration = tempPetSubtractMovementSpeedToEnemyDuration;
	    m_pEnemyControlEvent.tempPetSubtractAttackSpeedToEnemyDuration = tempPetSubtractAttackSpeedToEnemyDuration;
	    m_pEnemyControlEvent.LayerName = LayerName;
	    m_pEnemyControlEvent.m_pEnemyInfo = m_pEnemyInfo;
	    m_pEnemyControlEvent.popocoRightControl = popocoRightControl;
	    m_pEnemyControlEvent.Damage = Damage;
	    m_pEnemyControlEvent.HitEffect = HitEffect;
	    m_pEnemyControlEvent.enemyBounceGround = enemyBounceGround;
    }

    private void InitForestMonsterType()
	{
		// Membership is tested on the exact object name, so a name not in the ForestBoss list,
		// including one with any extra suffix, is classified as Normal.
		if (EnemyControlEvent.ForestBoss.Contains(name))
			ForestMonsterType = eMonsterType.Boss;
		else
			ForestMonsterType = eMonsterType.Normal;

		// The parent transform is cached here; the animation RPCs in this file look the PhotonView
		// up on the parent directly.
		parentTransform = transform.parent;
	}

	private void InitContainsBoss()
	{
		// Clears all skills for normal monsters and listed skill-less bosses, but the chain below
		// still runs, so a name that also appears in a skill list gets those skills back; for
		// example, a Normal monster named in TwoSkillBoss ends with skills one and two enabled.
		if (ForestMonsterType == eMonsterType.Normal || NotSkillBoss.Contains(name))
		{
			UseSkill_One = false;
			UseSkill_Two = false;
			UseSkill_Three = false;
		}

		// The lists are tested in order and the first match wins, so a name in both OneSkillBoss
		// and ThreeSkillBoss gets one skill; a name in none keeps the flags it already had,
		// whether cleared above or copied in by InitValue.
		if (OneSkillBoss.Contains(name))
		{
			UseSkill_One = true;
			UseSkill_Two = false;
			UseSkill_Three = false;
		}
		else if (TwoSkillBoss.Contains(name))
		{
			UseSkill_One = true;
			UseSkill_Two = true;
			UseSkill_Three = false;
		}
		else if (ThreeSkillBoss.Contains(name))
		{
			UseSkill_One = true;
			UseSkill_Two = true;
			UseSkill_Three = true;
		}

		// Called only after the three flags are settled, so the handler's core sees the final
		// skill set.
		m_pStageBossHandler.GetCore().InitContainBoss();
	}

	/// <summary>
	/// The table has four slots; only slot 3 does work (setting up the chaos gate castle), and the
	/// other three are empty lambdas so that any slot can be invoked without a null check.
	/// </summary>
	private void InitDelForestType()
	{
		var arrDelFunc = new ForestGenerator.DelForestTypeFunc[4];
		arrDelFunc[0] = n => { };
		arrDelFunc[1] = n => { };
		arrDelFunc[2] = n => { };
		arrDelFunc[3] = SetChaosGateCastle;

		// Hands the table and the argument 0 to the forest generator's selector.
		GeneratorParent.forestGenerator.SelectForestTypeFunc(arrDelFunc, 0);
	}

	private void InitDelTargetType()
	{
		// The array must already exist with at least four slots, since this only assigns into it.
		// Slot 0 picks a forest target, slot 3 a chaos gate target, and slots 1 and 2 are no-ops,
		// matching the slot layout used in InitDelForestType.
		m_arrDelTarget[0] = SelectTargetForest;
		m_arrDelTarget[1] = n => { };
		m_arrDelTarget[2] = n => { };
		m_arrDelTarget[3] = SelectTargetChaosGate;
	}

	private void SelectAttackTarget()
	{
		// A target is chosen only while Player is null, so once a target is set it is kept and
		// this call does nothing.
		if (Player == null)
			GeneratorParent.forestGenerator.SelectForestTypeFunc(m_arrDelTarget, 0);
	}

	private void EnemyIdleAnim(bool AfterAttack, bool IdleAfterFlee)
	{
		// The animation is played locally first, so the master and single-player games change
		// state whether or not the network is up.
		EnemyAnim(true, "Idle", 1f);

		// Only a connected master client broadcasts, so other clients play it without sending it
		// on again; the parent's view ID is passed so receivers can tell which enemy to animate.
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
		{
			transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others,
				true, "Idle", 1f, transform.parent.GetComponent<PhotonView>().viewID);
		}

		// Only after an attack is a coroutine started to wait for the idle animation to complete,
		// with IdleAfterFlee passed through and a timescale of 1.
		if (AfterAttack)
			StartCoroutine(CompleteAnim("Idle", IdleAfterFlee, 1f, -1, "EnemyAnim_StageBoss"));
	}

	private void EnemyWalkAnim()
	{
		// The walk animation runs at enemyMoveSpeedTimescale rather than 1, so its playback speed
		// follows the same scale as the movement speed; the RPC sends the same value so remote
		// clients match.
		EnemyAnim(true, "Walking", enemyMoveSpeedTimescale);

		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
		{
			transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others,
				true, "Walking", enemyMoveSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID);
		}
	}

	/// <summary>
	/// Dying cleanup depends on the current stage's forest type, looked up from
	/// GameInformation.StageAvailable; a type string not listed below falls through the switch and
	/// does nothing.
	/// </summary>
	private void SelectForestType(int nViewID)
	{
		switch (ForestGenerator.GetForestType(GameInformation.StageAvailable))
		{
			case "Forest":
				// In Forest stages the object named "hound" skips the dying coroutine; every other
				// monster is removed by the generator after a wait.
				if (gameObject.name != "hound")
					StartCoroutine(GeneratorParent.forestGenerator.MonsterDying(
						enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Dying").duration,
						gameObject, true, nViewID));
				break;
			// None and Boss stages do no dying cleanup here.
			case "None":
			case "Boss":
				break;
			// Chaos gate stages use the shorter MonsterDying call, without the flag or view ID,
			// and do not make the hound exception, so every monster is handled the same way.
			case "ChaosGate":
				StartCoroutine(GeneratorParent.forestGenerator.MonsterDying(
					enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Dying").duration,
					gameObject));
				break;
		}
	}
}
