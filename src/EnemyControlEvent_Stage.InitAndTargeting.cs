/*
 * Holds the stage-enemy part of a partial class: it mirrors state to and from a companion control
 * component, picks an attack tag from distances to pets and players, and drives Spine animations,
 * bullets, dying and bounce reactions. InitValue copies fields out of m_pEnemyControlEvent into
 * this instance and LinkValue writes them back, so a change made here reaches the other component
 * only once LinkValue runs. TitanRange measures x-axis gaps to the nearest pet and player to tag
 * the enemy as melee or max range. InstantiateBullet reuses a pooled sprite-sheet bullet or loads
 * a prefab, places it by enemy name and starts it. Dying and animation changes run locally and,
 * when Photon is connected, are repeated on the other clients by RPC.
 */
using System;
using System.Text.RegularExpressions;
using Spine;
using Spine.Unity;
using UnityEngine;

public partial class EnemyControlEvent_Stage : EnemyControlEvent_Base
{

	/// <summary>
	/// Pulls each listed field from m_pEnemyControlEvent, which must be assigned before the call
	/// because every line reads it. Some values are forced rather than copied: isEntranceAnimDone
	/// and the three will-damage flags become true, and ForestMonsterType and parentTransform are
	/// overwritten at the end, so their copied values do not survive.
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
		frameForAttack1 = m_pEnemyControlEvent.frameForAttack1;
		frameForAttack2 = m_pEnemyControlEvent.frameForAttack2;
		frameForSkill1 = m_pEnemyControlEvent.frameForSkill1;
		skillBounceSpeed = m_pEnemyControlEvent.skillBounceSpeed;
		isCanBounce = m_pEnemyControlEvent.isCanBounce;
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
		// Overwrites the value copied a few dozen lines above, so the enemy always leaves
		// InitValue as a Normal type.
		ForestMonsterType = eMonsterType.Normal;
		// Also replaces the copied parentTransform; the result depends on where this component
		// sits in the hierarchy, not on the companion.
		parentTransform = transform.parent;
	}

	/// <summary>
	/// The reverse of InitValue, field for field. isEntranceAnimDone and the three will-damage
	/// flags are written as true rather than from this instance. Reference fields such as Player,
	/// enemy and the effect objects end up pointing at the same objects on both components.
	/// </summary>
	public void LinkValue()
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
		m_pEnemyControlEvent.frameForAttack1 = frameForAttack1;
		m_pEnemyControlEvent.frameForAttack2 = frameForAttack2;
		m_pEnemyControlEvent.frameForSkill1 = frameForSkill1;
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

    public void TitanRange()
    {
        GameObject targetObj = null;

        GameObject Pet = null;
        GameObject PlayerObj = null;
        GameObject[] arrPet = null;
        GameObject[] arrPlayer = null;

        // Infinity is the "nothing found" sentinel: a distance that stays infinite means no pet,
        // or no living player, was seen.
        float PetDistance = float.PositiveInfinity;
        float PlayerDistance = float.PositiveInfinity;

        // An empty array means the pet loop below does not run and PetDistance stays infinite,
        // which selects the no-pet branch further down.
        arrPet = GameObject.FindGameObjectsWithTag("PetObject");
        // Pets are measured from their own position, players from their parent position; both
        // against this enemy's parent.
        Vector3 thisMonsterPos = this.transform.parent.position;

        // arrPlayer is filled only online; offline the single Player-tagged object is used
        // instead, so the online loop never sees a null array.
        if (PhotonNetwork.connected)
            arrPlayer = GameObject.FindGameObjectsWithTag("Player");

        foreach (var item_Pet in arrPet)
        {
            float tempPetDistance;
            Vector3 temp = item_Pet.transform.position;
            tempPetDistance = Mathf.Abs(temp.x - this.transform.parent.position.x);

            if (tempPetDistance < PetDistance)
            {
                Pet = item_Pet;
                PetDistance = tempPetDistance;
            }
        }

        // Online, players with hp at or below 0 are skipped. Distance here is the x-axis gap
        // between parent positions, as for pets.
        if (PhotonNetwork.connected)
        {
            foreach (var item_Player in arrPlayer)
            {
                if (item_Player.GetComponent<PlayerController>().playerHp <= 0)
                    continue;

                Vector3 v3TempPlayerDistance = item_Player.transform.parent.position - thisMonsterPos;
                float tempPlayerDistance = Mathf.Abs(v3TempPlayerDistance.x);

                if (tempPlayerDistance < PlayerDistance)
                {
                    PlayerObj = item_Player;
                    PlayerDistance = tempPlayerDistance;
                }
            }
        }

        else
        {
            // Offline path also reassigns the shared Player field. Against an infinite start the
            // comparison below always succeeds, so this player becomes PlayerObj.
            Player = GameObject.FindWithTag("Player");
            float tempPlayerDistance;
            Vector3 temp = Player.transform.parent.position;
            tempPlayerDistance = Mathf.Abs(temp.x - this.transform.parent.position.x);

            if (tempPlayerDistance < PlayerDistance)
            {
                PlayerObj = Player;
                PlayerDistance = tempPlayerDistance;
            }
        }

        if (PetDistance == Mathf.Infinity)
        {
            // Integer Random.Range excludes the upper bound, so this yields 0, 1 or 2; the "0 or
            // 1" checks below therefore hit two times in three.
            int randomTag = UnityEngine.Random.Range(0, 3);

            // No pet present: a player closer than rangeDistance2 always gives EnemyLongMelee,
            // without touching IsTagSwitch. Farther away, the tag is drawn at random, MaxRange two
            // times in three, but only while IsTagSwitch is false, so the random pick happens once
            // and then sticks.
            if (PlayerDistance < rangeDistance2) //안전거리 조정
            {
                //근접
                this.gameObject.tag = "EnemyLongMelee";
            }
            else
            {
                if (randomTag == 0 || randomTag == 1)
                {
                    if (IsTagSwitch == false)
                    {
                        this.gameObject.tag = "EnemyMaxRange";
                        IsTagSwitch = true;
                    }
                }
                else
                {
                    if (IsTagSwitch == false)
                    {
                        this.gameObject.tag = "EnemyLongMelee";
                        IsTagSwitch = true;
                    }
                }
            }
        }
        else
        {
            int randomTag = UnityEngine.Random.Range(0, 3);

            // Ties go to the player. If every online player has hp at or below 0, PlayerDistance
            // stays infinite and the pet is chosen.
            if (PlayerDistance <= PetDistance)
                targetObj = PlayerObj;
            else
                targetObj = Pet;

            // Uses the target's own x and the monster's parent x. Within rangeDistance2 the random
            // latch applies with LongMelee as the two-in-three case; e.g. a gap of 3 with
            // rangeDistance2 of 4 enters this branch.
            if (Mathf.Abs(targetObj.transform.position.x - thisMonsterPos.x) <= rangeDistance2)
            {
                //근접
                if (randomTag == 0 || randomTag == 1)
                {
                    if (IsTagSwitch == false)
                    {
                        this.gameObject.tag = "EnemyLongMelee";
                        IsTagSwitch = true;
                    }
                }
                else
                {
                    if (IsTagSwitch == false)
                    {
                        this.gameObject.tag = "EnemyMaxRange";
                        IsTagSwitch = true;
                    }
                }
            }
            else
            {
                // Out of range always forces EnemyMaxRange, ignoring and not setting IsTagSwitch,
                // so it can override an earlier latched LongMelee.
                this.gameObject.tag = "EnemyMaxRange";
            }
        }
    }

	/// <summary>
	/// Clears stun on this enemy and the shared GameInformation.StunDuration together, then hides
	/// the stun visual; stunEffect must be assigned.
	/// </summary>
	public void OffStunEffect()
	{
		isStunFragment = false;
		GameInformation.StunDuration = 0;
		stunDuration = 0;
		stunEffect.SetActive(false);
	}

	/// <summary>
	/// Caches the two candidates that SelectTargetChaosGate chooses between, so it must run before
	/// that method or the choice falls on whatever these fields held.
	/// </summary>
	public void SetChaosGateCastle(int _nValue)
	{
		m_pChaosGatePlayer = GameObject.FindWithTag("Player");
		m_pChaosGateCastle = GameObject.FindWithTag("Castle");
	}

	public void SelectTargetForest(int _nValue = 0)
	{
		// Forest stages always target the Player-tagged object found at call time.
		Player = GameObject.FindWithTag("Player");
	}

	public void SelectTargetChaosGate(int _nValue = 0)
	{
		// Range(0, 2) returns 0 or 1: 1 picks the castle and 0 the player, giving even odds.
		Player = UnityEngine.Random.Range(0, 2) % 2 != 0 ? m_pChaosGateCastle : m_pChaosGatePlayer;
	}
	// 몬스터 공격 애니메이션에서 Skill 분기처리 후에 딜레이 후 공격하기 위해 사용하는 변수

	public float SkillWaitTime(string aniName)
	{
		// Returns how long to wait after choosing a skill, as a share of that skill's animation
		// length: Skill1 and Skill3 wait half, Skill2 waits duration / 1.3 (a 2.6 s clip gives 2
		// s), and any other name waits 0. The animation must exist in the skeleton data for the
		// skill names.
		if (aniName.Equals("Skill1"))
		{
			return enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration / 2f;
		}
		else if (aniName.Equals("Skill2"))
		{
			return enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration / 1.3f;
		}
		else if (aniName.Equals("Skill3"))
		{
			return enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration / 2f;
		}
		else
		{
			return 0.0f;
		}
	}

	public void InstantiateBullet(string attackAnim)
	{
		// Strips digits and hyphens from the object name to form the bundle prefix, e.g.
		// "Slime-03" gives "Slime", and the prefab looked up is that prefix plus "BulletSprite".
		string assetBundleName = Regex.Replace(name, @"[\d-]", string.Empty);
		Debug.Log(assetBundleName);

		GameObject SkillDetail = null;
		SpriteSheetAnimation sprite = null;
        // The pool key is name_attackAnim; a hit reuses that pooled bullet object instead of
        // loading and instantiating a new one.
        sprite = SpriteAnimationPool.Find($"{name}_{attackAnim}");
        Debug.Log(sprite);

        if (sprite != null)
        {
            SkillDetail = sprite.gameObject;
        }
        else
            {
            // On a pool miss the prefab is looked up in the sprite-sheet bundle first and, if that
            // yields null, in the stage-monster bundle, then instantiated at the enemy's position.
            var prefabAssetBundle = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/spritesheetprefab", GameInformation.SpriteSheetPrefabBundleVersion, assetBundleName + "BulletSprite");
			prefabAssetBundle = prefabAssetBundle ?? AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/stagemonsterbundle", GameInformation.StageMonsterBundleVersion, assetBundleName + "BulletSprite");
			SkillDetail = (GameObject) Instantiate(prefabAssetBundle, gameObject.transform.position, Quaternion.identity);
		}
		// Neither pool nor bundles produced an object, so there is nothing to configure.
		if (SkillDetail == null)
		{
			return;
		}
		
		// Height depends on the name lists: AirAttack keeps the enemy's own y, EndOfFrame spawns
		// high at 4.6, popoco is shifted 1.5 left and down to -1, and every other enemy fires
		// along y 0.
		if (AirAttack.Contains(name))
		{
			SkillDetail.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		}
		else if (EndOfFrame.Contains(name))
		{
			SkillDetail.transform.position =
				new Vector3(transform.position.x, 4.6f, transform.position.z);
		}
		else if (name.Equals("popoco"))
		{
			SkillDetail.transform.position =
				new Vector3(transform.position.x - 1.5f, -1.0f, transform.position.z);
		}
		else
		{
			SkillDetail.transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
		}

		// The bullet object must carry an EnemyBullet. Gasha's Attack1 gets 0 for
		// baseOnDurationValue and its other attacks 0.83.
		EnemyBullet enemyBullet = SkillDetail.GetComponent<EnemyBullet>();
		enemyBullet.enemy = gameObject;
		enemyBullet.attackName = attackAnim;
		enemyBullet.isFromPet = false;
		enemyBullet.hasSkill1 = true;
		if (name.Equals("Gasha"))
		{
			enemyBullet.baseOnDurationValue = attackAnim.Equals("Attack1") ? 0f : 0.83f;
		}
		enemyBullet.CheckDirectAttack();
		// Travel distance follows facing: with rangeDistance1 of 5 it is +6 when FlipX is set and
		// -6 otherwise.
		enemyBullet.distance = enemy.skeleton.FlipX ? rangeDistance1 * 1.2f : -rangeDistance1 * 1.2f;
		enemyBullet.origPosition = transform.position.x;
		enemyBullet.canMove = true;
		// Only a freshly created sprite is registered in the pool, under the same key looked up
		// above, so the next call for this enemy and attack finds it.
		if (sprite == null)
		{
			sprite = SkillDetail.GetComponent<SpriteSheetAnimation>();
			SpriteAnimationPool.Add($"{name}_{attackAnim}", sprite);
		}
		else
		{
			sprite = SkillDetail.GetComponent<SpriteSheetAnimation>();
		}
		// EndOfFrame enemies get a custom end-of-frame flag, a 2.5 scale and a collider centre
		// lowered by 2, matching their high spawn point.
		if (EndOfFrame.Contains(name))
		{
			sprite.CustomEndOfFrame = true;
			sprite.LocalScale = new Vector3(2.5f, 2.5f, 1f);
			sprite.GetComponent<CapsuleCollider>().center = new Vector3(0f, -2f, 0f);
		}
		sprite.explosionEffect = false;
		sprite.SpriteName = $"{name}_{attackAnim}";
		sprite.Init();
		sprite.SetFlipX(enemy.skeleton.FlipX);
		// End x uses the same 1.2 factor as distance: at x 10 with rangeDistance1 of 5, FlipX
		// gives 16 and otherwise 4.
		float posX = (enemy.skeleton.FlipX) ? transform.position.x + rangeDistance1 * 1.2f : transform.position.x - rangeDistance1 * 1.2f;

		// Names containing "popo" get a uniform 2.5 scale and a centred collider and pass their
		// own name to StartAnim; all others pass string.Empty.
		if (name.Contains("popo"))
		{
			sprite.LocalScale = new Vector3(2.5f, 2.5f, 2.5f);
			sprite.GetComponent<CapsuleCollider>().center = new Vector3(0f, 0f, 0f);
			sprite.StartAnim(posX, enemyBullet.bulletSpeed, name);
		}
		else
		{
			sprite.StartAnim(posX, enemyBullet.bulletSpeed, string.Empty);
		}
	}

	/// <summary>
	/// Stops running coroutines, switches to Dying and plays a non-looping Dying clip here and,
	/// online, on the other clients. Cleanup via UpdateMonsterDying runs only if the skeleton
	/// really has a Dying animation, because EnemyAnim changes AnimationName only for animations it
	/// finds.
	/// </summary>
	public void EnemyDyingAnim()
	{
		string dyingAnim = "Dying";
		StopAllCoroutines();
		enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Dying;

		EnemyAnim(false, dyingAnim, 1f);
		if (PhotonNetwork.connected)
		{
			// Sent to Others only, so each client plays the animation once; the parent
			// PhotonView's viewID travels with the call.
			transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, false, dyingAnim, 1f, transform.parent.GetComponent<PhotonView>().viewID);
		}

		if (enemy.AnimationName.Equals(dyingAnim))
		{
			UpdateMonsterDying(transform.parent.GetComponent<PhotonView>().viewID);
			if (PhotonNetwork.connected)
			{
				transform.parent.GetComponent<PhotonView>().RPC("UpdateMonsterDying", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID, 1f);
			}
		}
	}

	/// <summary>
	/// Disables the collider so the corpse stops taking hits and drops it from the player's list of
	/// enemies in the field. When at most one kill remains, slow motion is triggered before
	/// SelectForestType receives the view id.
	/// </summary>
	public void UpdateMonsterDying(int nViewID)
	{
		GetComponent<CapsuleCollider>().enabled = false;
		PlayerController.playerController.allEnemyInField.Remove(transform.gameObject);
		if (GameInformation.MonsterNeedToKill <= 1)
		{
			GeneratorParent.forestGenerator.SlowMotionWhenDying();
		}
		int slowRandomNumber = UnityEngine.Random.Range(0, 5);
		SelectForestType(nViewID);
	}

	/// <summary>
	/// Loop and time scale are always applied, but the clip changes only if it exists. A missing
	/// Hit3 falls back to Hit2 without checking Hit2; any other missing name leaves the current
	/// clip playing with the new loop and time scale.
	/// </summary>
	public void EnemyAnim(bool loop, string anim, float timeScale)
	{
		enemy.loop = loop;
		Spine.Animation currentAni = enemy.state.Data.skeletonData.FindAnimation(anim);
		if (currentAni != null)
        {
        	enemy.AnimationName = anim;
        }
        else if (anim.Equals("Hit3"))
        {
        	anim = "Hit2";
        	enemy.AnimationName = anim;
        }
        enemy.state.TimeScale = timeScale;
	}
	
	/// <summary>
	/// Same as EnemyAnim plus stopping coroutines and entering the Dying state, whatever animation
	/// name is passed.
	/// </summary>
	public void PhotonEnemyAnim(bool loop, string anim, float timesSale)
	{
		StopAllCoroutines();
		enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Dying;
		EnemyAnim(loop, anim, timesSale);
	}

    public void setDefaultAfterDying()
    {
        // Puts the behaviour back to walking toward the player after a dying sequence.
        enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
    }

	/// <summary>
	/// Activates the effect if hidden, then sets "Empty" before the real name so that choosing the
	/// same effect as last time is still a change of animation. The float is appended as text, e.g.
	/// 2 gives "Hit Effect 2".
	/// </summary>
	public void HitEffects1(float randHitEffect)
	{
		if (!hitEffect.gameObject.activeInHierarchy)
		{
			hitEffect.gameObject.SetActive(true);
		}
		hitEffect.AnimationName = "Empty";
		hitEffect.loop = false;
		hitEffect.AnimationName = "Hit Effect " + randHitEffect;
	}

	/// <summary>
	/// Frees a pooled damage text, then fills the first empty slot with a white "Miss" at the
	/// monster text spawn point; the break keeps it to one text. If no slot is empty, nothing is
	/// shown.
	/// </summary>
	public void EnemyDodgeDamage()
	{
		MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();
		for (int i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
		{
			if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
			{
				MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(spawnPointMonsterText.transform.position, "Miss");
				MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].DamageCounter.color = Color.white;
				MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].DamagePlayAnim(30, 0);
				break;
			}
		}
	}

	// 공캐(검 사용) 새로운 점프 공격
	public void SwordBounceAttack(int attackCombo, bool isLowerPosition)
	{
		// Combo 0 plays a push-back clip and combo 1 a ground hit, each only if that clip is not
		// already playing. Before each clip the parent is moved to the child's world position and
		// the child zeroed, so the clip starts from where the enemy stands.
		if (attackCombo == 0)
        {
			if (!enemyBounceGround.IsPlaying("Push Back"))
            {
                transform.parent.position = transform.position;
                transform.localPosition = Vector3.zero;
				isPushBackPlaying = true;
				enemyBounceGround.AddClip(GeneratorParent.forestGenerator.pushBackBounceGround, "Push Back");
				enemyBounceGround.Play("Push Back");
            }
        }
        else if (attackCombo == 1)
        {
			if (!enemyBounceGround.IsPlaying("Normal Attack One Ground") && !enemyBounceGround.IsPlaying("Normal Attack One Air"))
            {
				// Speed and strength are reset for any combo-1 hit whose clips are idle, even when
				// the enemy is not low enough for the ground clip to start.
				skillBounceSpeed = 0.6f;
				strengthBounce = 0;
				if(isLowerPosition)
                {
					// Starts the ground clip when there is no current animation, when it is not
					// Hit3, or when a normal attack has already lifted the enemy.
					if (string.IsNullOrEmpty(enemy.AnimationName) || !enemy.AnimationName.Equals("Hit3") || isUpAlreadyByNormalAttack)
					{
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.normalAttackOneGround, "Normal Attack One Ground");
						enemyBounceGround.Play("Normal Attack One Ground");
					}
				}
            }
        }

        // On online non-master clients every non-boss enemy is flagged as bouncing, whatever the
        // combo and whether or not a clip started.
        if (!EnemyControlEvent.ForestBoss.Contains(name))
        {
            if (PhotonNetwork.connected)
            {
                if (!PhotonNetwork.isMasterClient)
                {
                    isBouncing = true;
                }
            }
        }
	}
}
