using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class EnemyControlEvent_Stage : EnemyControlEvent_Base {

    // Bounce And Zaxis 



    // Distance Variables

	// Monster states

	// Monster animations

    // Player

	// Enemy movement

	// When the sword or skill hits the enemy will do damage

	// Pet

    // Generate monster text

	// Generate clone damage for client 



	// Normal Attack

	// For tutorial

	// Temporary variable

	// Prevents skill overlapping

	// No splitting of the authority of Script A

    /*  Function
	 * RunFixedPushBackPlaying
	 * RunFixedSkeletonFlipX
	 * RunFixedTutorial
	 * RunFixedCheckCurHP
	 * RunFixedAnim
	*/

    public void RunFixedPushBackPlaying()
    {
        if (isPushBackPlaying)
        {
            // SinglePlayer Code
            if (!PhotonNetwork.connected && !enemyBounceGround.isPlaying) 
            {
                // To prevent the enemy from continuously shaking push backwards and the enemies stay steady
                if (base.transform.localPosition.x > 0 || base.transform.localPosition.y > 0)
                {
                    // When the child reaches its parent position, setting the parent position to the child position
                    // Then setting the child position back to zero
                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isPushBackPlaying = false;
                }
            }
            // Multiplayer Code
            else if (PhotonNetwork.connected && !enemyBounceGround.isPlaying && !isBouncing)
            {
                // To prevent the enemy from continuously shaking push backwards and the enemies stay steady
                if (base.transform.localPosition.x > 0 || base.transform.localPosition.y > 0)
                {
                    // When the child reaches its parent position, setting the parent position to the child position
                    // Then setting the child position back to zero
                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isPushBackPlaying = false;
                }
            }
        }
    }

    public void RunFixedSkeletonFlipX()
    {
        // SinglePlayer Code, or Multiplayer Code while not bouncing
        if ((!PhotonNetwork.connected && !enemyBounceGround.isPlaying) || (PhotonNetwork.connected && !enemyBounceGround.isPlaying && !isBouncing))
        {
            // Flip enemy animation
            if (base.transform.parent.localScale.x < 0)
            {
                // A negative parent scale is turned into a skeleton FlipX toggle plus a positive
                // scale. The visual facing stays the same, but the parent scale is kept
                // non-negative.
                if (enemy.Skeleton.FlipX)
                {
                    enemy.Skeleton.FlipX = false;
                }
                else
                {
                    enemy.Skeleton.FlipX = true;
                }
                base.transform.parent.localScale = new Vector3(Mathf.Abs(base.transform.parent.localScale.x), base.transform.parent.localScale.y,
                    base.transform.parent.localScale.z);

            }
        }
    }

   
    /// <summary>
    /// Tutorial-only. While the guide is open, the enemy is held idle. After the guide closes, it
    /// switches to walking once.
    /// </summary>
    public void RunFixedTutorial()
    {
        /* Code about Tutorial */
        if (!GameInformation.IsForestTutorialDones)
        {
            if (isGuideTutorialOpen)
            {
                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Idle;
                if (enemy.AnimationName.ToString() != "Idle")
                {
                    EnemyIdleAnim(false, false);
                }
            }
            else
            {
                // isGuideOk makes this a one-time switch, so later ticks don't keep resetting the
                // behaviour to WalkToPlayer.
                if (isCanMove && !isGuideOk)
                {
                    isCanMove = false;
                    isGuideOk = true;
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
                }
            }
        }
    }


	/// <summary>
	/// A return of false tells the caller to skip this tick. In single player that happens when the
	/// player's HP is 0 or less; in multiplayer it happens when nobody is alive.
	/// </summary>
	public bool RunFixedCheckCurHP()
	{
		// SinglePlayer Code
		if (!PhotonNetwork.connected)
		{
			// Enemy Die Event !! Repeat Check for sometime
			if (GameInformation.CurHp <= 0)
			{
				return false;
			}
		}
		// MultiPlayer Code
		else
		{
			// BugFix || No one alive. only idle animation
            if (!SomePlayerAlive())
            {
                if (enemy.AnimationName.ToString() != "Idle")
                {
                    EnemyIdleAnim(false, false);
                }
                return false;
            }
		}
		return true;
	}
        
    public void RunFixedAnim()
    {
        if (enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying)
        {
            if (!isSkillUsed && !isStun)
            {
                // MultiPlayer always acts; SinglePlayer prevents early action from enemy when player revive
                if (PhotonNetwork.connected || (!controllerScreen.IsDying && GeneratorParent.forestGenerator.isDelayReviveDone))
                {
                    // While the enemy is moving towards the player
                    if (enemyBehaviourEvent == EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer)
                    {
                        // Enemy will Move if Velocity is Zero, No Bouncing Movement
                        if (base.transform.parent.GetComponent<Rigidbody>().velocity == Vector3.zero)
                        {
                            // If enemy animation is not walking, then play walking animation
                            if (enemy.AnimationName.ToString() != "Walking")
                            {
                                EnemyWalkAnim();
                            }
                            // Find Enemy Distance temporary store
                            // Enemy will move towards the player, stop when it reaches a distance
                            if (FindClosestCharacter() != null)
                            {

                                // The tag must be longer than five characters, or Substring
                                // throws. Only the part after the first five characters selects
                                // the stop distance.
                                if (base.tag.Substring(5) == "ShortMelee")
                                {
                                    MoveEnemy(FindClosestCharacter(), 2, 0, string.Empty);

                                }
                                else if (base.tag.Substring(5) == "Melee")
                                {
                                    MoveEnemy(FindClosestCharacter(), 2.5f, 0, string.Empty);

                                }
                                else if (base.tag.Substring(5) == "LongMelee")
                                {
                                    MoveEnemy(FindClosestCharacter(), 4, 0, string.Empty);

                                }
                                else if (base.tag.Substring(5) == "ShortRange")
                                {
                                    MoveEnemy(FindClosestCharacter(), 5, 0, string.Empty);

                                }
                                else if (base.tag.Substring(5) == "LongRange")
                                {
                                    MoveEnemy(FindClosestCharacter(), 7, 0, string.Empty);

                                }
                                else if (base.tag.Substring(5) == "MinRange")
                                {
                                    // The Min and Max range types also record their stop distance
                                    // in rangeDistance1 for later distance checks.
                                    MoveEnemy(FindClosestCharacter(), 7, 0, string.Empty);
                                    rangeDistance1 = 7;
                                }
                                else if (base.tag.Substring(5) == "MaxRange")
                                {
                                    MoveEnemy(FindClosestCharacter(), 12, 4, string.Empty);
                                    rangeDistance1 = 12;
                                }
                            }
                        }
                    }
                    // Enemy flee animation
                    else if (enemyBehaviourEvent == EnemyControlEvent.EnemyBehaviourEvent.Flee)
                    {
                        // Glide backwards
                        if (tempPos - base.transform.parent.position.x < 0)
                        {
                            enemy.Skeleton.FlipX = false;

                            // The enemy needs approximately to stop backwards glide
                            if ((base.transform.parent.position.x <= (tempPos + 0.15f)) && (base.transform.parent.position.x >= (tempPos - 0.15f)))
                            {
                                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Idle;
                                if (enemy.AnimationName.ToString() != "Idle")
                                {
                                    EnemyIdleAnim(true, false);
                                }
                            }
                        }
                        // Glide forward
                        else
                        {
                            enemy.Skeleton.FlipX = true;

                            // The enemy needs approximately to stop forward glide
                            if ((base.transform.parent.position.x >= (tempPos - 0.15f)) && (base.transform.parent.position.x <= (tempPos + 0.15f)))
                            {
                                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Idle;
                                if (enemy.AnimationName.ToString() != "Idle")
                                {
                                    EnemyIdleAnim(true, false);
                                }
                            }
                        }
                        // Glide enemy animation towards the position
                        base.transform.parent.position = Vector3.MoveTowards(base.transform.parent.position, new Vector3(tempPos, base.transform.parent.position.y,
                            base.transform.parent.position.z), enemyMoveSpeed);
                    }
                }
                // The enemy will wait for the player
                else
                {
                    // The behaviour is kept at WalkToPlayer while the enemy idles. Once the player
                    // can act again, the enemy resumes walking without any other trigger.
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
                    if (enemy.AnimationName.ToString() != "Idle")
                    {
                        EnemyIdleAnim(false, false);
                    }
                }
            }
            else
            {
                // Player stun effect will shorten the enemy animation
                if (isStun)
                {
                    // A stun cuts the current animation short by going to idle. A Hit animation is
                    // left to finish.
                    if (enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Hit && enemy.AnimationName.ToString() != "Idle")
                    {
                        EnemyIdleAnim(false, false);
                    }
                }
                // If there is not dying or hit state then will do the attack or skill 
                if (enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying &&
                    enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Hit)
                {
                    // Once the skill or stun ends, the enemy falls back to walking. Dying and Hit
                    // states are kept.
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
                }
            }
        }
        // Bug fixed: When the enemy is stucked at dying position
        // Rendering needed
        else
        {
            if (!RendererExtensions.IsVisibleFrom(base.GetComponent<Renderer>(), Camera.main) &&
                enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying)
            {
                if (Mathf.Abs(base.transform.position.x - Camera.main.transform.position.x) >= 16)
                {
                    base.StopAllCoroutines();
                    enemyBounceGround.Stop();
                    base.transform.parent.position = new Vector3(base.transform.position.x, base.transform.position.y, base.transform.parent.position.z);
                    base.transform.parent.localPosition = new Vector3(base.transform.parent.localPosition.x, 0,
                        base.transform.parent.localPosition.z);
                    base.transform.localPosition = Vector3.zero;
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
                    if (enemy.AnimationName.ToString() != "Idle")
                    {
                        EnemyIdleAnim(false, false);
                    }
                }
            }
        }
    }



    /*  Function
	 * RunFixedParentTransform
	*/

    public void RunFixedParentTransform()
    {
        // The parent's z is matched to the player's parent every tick, so both stay on the same
        // depth plane for trigger contact.
        zAxis = PlayerControllerParent.GetController().transform.parent.position.z;
        parentTransform.position = new Vector3(parentTransform.position.x, parentTransform.position.y, zAxis);
    }



    /*  Function
	 * RunOnTriggerEnterSword
	 * 
	 * RunOnTriggerEnterSword_IsExit
	 * RunOnTriggerEnterSword_Tutorial
	 * RunOnTriggerEnterSword_IsDodgeDamage
	 * RunOnTriggerEnterSword_Freeze
	 * RunOnTriggerEnterSword_Poison
	 * RunOnTriggerEnterSword_Stun
	 * RunOnTriggerEnterSword_PlayerAttackCombo
	 *		RunOnTriggerEnterSword_Flip
	 *		RunOnTriggerEnterSword_AttackCombo
	 * RunOnTriggerEnterSword_ComboFourthdAttack
	 * RunOnTriggerEnterSword_HitEffect
	 * RunOnTriggerEnterSword_ForestGenerator
	 * 
	*/

    public void RunOnTriggerEnterSword(Collider col)
    {
        if(RunOnTriggerEnterSword_IsExit(col))
            return;

        // This is cleared only after every exit check has passed. A dodged or ignored hit
        // therefore leaves the swing able to land on a later trigger.
        isSwordWillDamage = false;

        RunOnTriggerEnterSword_Tutorial();

        // Hit Enemy reduce HP, Update
        RunOnTriggerEnterSword_RandomDistanceDone();

        // Freeze Fragment
        RunOnTriggerEnterSword_Freeze();

        // Poison Fragment, If freeze fragment done then poison fragment will not done
        RunOnTriggerEnterSword_Poison();

        // Stun Fragment, If freeze and poison fragment done then stun fragment will not done
        RunOnTriggerEnterSword_Stun();

        // Player Attack Combo Bounce, Freeze or Bounce Event
        RunOnTriggerEnterSword_PlayerAttackCombo(col);

        // The enemy will perform hit enemy animation
        RunOnTriggerEnterSword_ComboFourthdAttack(col);

        // Normal attack enemy effect
        RunOnTriggerEnterSword_HitEffect();

        // Sword Game Spec
        RunOnTriggerEnterSword_ForestGenerator();
    }


    /// <summary>
    /// Returns true when this trigger must not damage the enemy. The checks run in order, and the
    /// dodge roll comes last so that ignored hits consume no random roll and send no RPC.
    /// </summary>
    public bool RunOnTriggerEnterSword_IsExit(Collider col)
    {
        // Use Skill first and following by sword damage, not ok until skill animation done
        if (!isSwordWillDamage) return true;
        // Check if photon player is mine or not 
        if (PhotonNetwork.connected && !col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().isMine)
            return true;
        // If Enemy is already died then the damage number will not removed to reduce hp
        if (PhotonIsZeroEnemyHP())
            return true;
        // While the animation is hit then the sword damage will not continue damage
        if (!string.IsNullOrEmpty(enemy.AnimationName) && enemy.AnimationName.Equals("Hit3"))
        {
            // Hits are ignored only while Hit3 plays on the ground (both parent and child y at 0
            // or below) and track time is under 2.4. An airborne Hit3 can still be struck.
            if (base.transform.parent.localPosition.y <= 0 && base.transform.localPosition.y <= 0)
            {
                if (enemy.state.GetCurrent(0).TrackTime < 2.4f)
                    return true;
            }
        }
        // Dodge Damage Spec !!
        if (!RunOnTriggerEnterSword_IsDodgeDamage())
            return true;

        return false;
    }

    public void RunOnTriggerEnterSword_Tutorial()
    {
        /*Tutorial Code 1*/
        if (!GameInformation.IsForestTutorialDones)
        {
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutorialScreen != null)
            {
                // Code in order to run first attack tutorial
                if (GeneratorParent.forestGenerator.IsFirstAttackForest)
                {
                    GeneratorParent.forestGenerator.IsFirstAttackForest = false;

                    // For Auto Play Mode Bug. Should Turn off Forest Auto Play 
                    Forest_AutoPlay forestAutoPlayScript = GameObject.Find("AutoPlayOffButton").GetComponent<Forest_AutoPlay>();
                    if (forestAutoPlayScript != null)
                    {
                        forestAutoPlayScript.AutoPlayOff();
                    }

                    UIScreenManager.Instance.ForceHide("HandTutorialPanel");
                    UIScreenManager.Instance.Show("TutorialPanel");

                    // Set the tutorial dialogue counter
                    TutorialScreen tutorialScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
                    tutorialScreen.forestCounterDialogue = 0;
                }
                else
                {
                    // Code in order to stop the player from attacking and move to another hand tutorial
                    handTutorialScreen.canAttack = false;
                    UIScreenManager.Instance.ForceHide("HandTutorialPanel");
                    UIScreenManager.Instance.Show("TutorialPanel");

                    // Set the tutorial dialogue counter
                    TutorialScreen tutorialScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
                    tutorialScreen.forestCounterDialogue = 1;
                }
            }
        }
    }

    public bool RunOnTriggerEnterSword_IsDodgeDamage()
    {
        // The dodge roll below runs only when this roll is above the crit rate, so a roll inside
        // the crit rate always lands. The monster's events keep the roll for the hit's damage
        // (EnemyInfo.DelayNormalAttack reads it there).
        randomCrit = Random.Range(0f, 1f);
        m_pEnemyControlEvent.randomCrit = randomCrit;

        // Dodge Damage !!, Sometimes need
        if (randomCrit > (GameFormulas.Instance.PlayerCritRate(GameInformation.Dexterity, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.critRate)
            + GameInformation.PetAdditionalCritRateToPlayer))
        {
            // Hit Rate
            float playerRand = Random.Range(0.01f, 1f);

            // HP - Level
            int HpMpLv = this.m_pEnemyInfo.EnemyLevel - EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.requiredLevel;

            // Force HP
            float hitRatePercent = -1;
            // When the enemy level is at or below the weapon's required level, hitRatePercent
            // stays at -1. With non-negative hit rates the miss test below then can never pass, so
            // only enemies above the weapon level can dodge.
            if (HpMpLv > 0)
            {
                // Integer math runs first, then the float divide. For example, enemy level 10
                // against a weapon required level of 4 gives 6, then 5 * 6 = 30, and 30 / 100f =
                // 0.3. A gap of 16 gives exactly 0.8, and any larger gap is clamped to 0.8.
                hitRatePercent = 5 * HpMpLv / 100f; 			// Force Value						
                if (hitRatePercent > 0.8f)
                    hitRatePercent = 0.8f;   				// 80%
            }

            playerRand += EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.hitRate;
            playerRand += EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.hitRate;
            playerRand += EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.hitRate;
            playerRand += EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.hitRate;
            playerRand += EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.hitRate;

            // Miss Hit
            if (hitRatePercent - GameInformation.HitRate - GameInformation.PetAdditionalHitRateToPlayer >= playerRand)
            {
                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SlashMiss"); // Slash miss sound will be played
                EnemyDodgeDamage();

                // For client to avoid dodge damage
                if (PhotonNetwork.connected)
                {
                    base.transform.parent.GetComponent<PhotonView>().RPC("DodgeDamage", PhotonTargets.Others, base.transform.parent.GetComponent<PhotonView>().viewID);
                }

                // Returning false makes RunOnTriggerEnterSword_IsExit return true, so none of the
                // damage steps run. isSwordWillDamage is still true at that point, so the same
                // swing can hit again.
                return false;
            }
        }

        return true;
    }

    public void RunOnTriggerEnterSword_RandomDistanceDone()
    {
        // This frees this enemy's reserved attack distance in the shared list, so another enemy
        // can take it. The match uses exact float equality, so only the stored value itself is
        // removed.
        if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
        {
            GeneratorParent.forestGenerator.EnemyAttackDistanceList.Remove(distanceToPlayer);
            distanceToPlayer = 0f;
            isRandomDistanceDone = false;
        }
    }

    public void RunOnTriggerEnterSword_Freeze()
    {
        // This Freeze can be duplicated damage, 2,3,4,,,
        if (!isFreezeFragment)
        {
            // The freeze chance is the player bonus plus the pet bonus. Because the roll is
            // between 0.01 and 1, a sum of 0.2 freezes about 20% of the time, and a sum of 1 or
            // more always freezes.
            if (GameInformation.FreezeBonus > 0 || GameInformation.PetAdditionalFreezeToPlayer > 0)
            {
                float freezeTimeRandom = Random.Range(0.01f, 1f);
                if (freezeTimeRandom <= (GameInformation.FreezeBonus + GameInformation.PetAdditionalFreezeToPlayer))
                {
                    // Due to plays the freeze animation
                    base.StopAllCoroutines();
                    freezeEffect.SetActive(true);
                    freezeEffect.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "freeze";
                    base.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 0;

                    // Fragment
                    isFreezeFragment = true;
                }
            }
        }
    }

    public void RunOnTriggerEnterSword_Poison()
    {
        // The effects have a priority order: freeze, then poison, then stun. Any active earlier
        // effect blocks the later ones, so at most one new effect starts per hit.
        if (!isPoisonFragment && !isFreezeFragment)
        {
            if (GameInformation.PoisonBonus > 0 || GameInformation.PetAdditionalPoisonToPlayer > 0)
            {
                float poisonTimeRandom = Random.Range(0.01f, 1f);
                if (poisonTimeRandom <= GameInformation.PoisonBonus + GameInformation.PetAdditionalPoisonToPlayer)
                {
                    poisonEffect.SetActive(true);
                    // The poison duration is copied into EnemyInfo, which appears to handle the
                    // poison ticking.
                    m_pEnemyInfo.poisonDuration = poisonDuration;

                    // Fragment
                    isPoisonFragment = true;
                }
            }
        }
    }

    public void RunOnTriggerEnterSword_Stun()
    {
        // Stun is checked last, so it can only start when neither freeze nor poison is active.
        if (!isStunFragment && !isPoisonFragment && !isFreezeFragment)
        {
            if (GameInformation.StunBonus > 0 || GameInformation.PetAdditionalStunToPlayer > 0)
            {
                float stunTimeRandom = Random.Range(0.01f, 1f);
                if (stunTimeRandom <= (GameInformation.StunBonus + GameInformation.PetAdditionalStunToPlayer))
                {
                    stunEffect.SetActive(true);
                    stunEffect.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "stun";

                    // Fragment
                    isStunFragment = true;
                }
            }
        }
    }

    public void RunOnTriggerEnterSword_PlayerAttackCombo(Collider col)
    {
        /* TUTORIAL CODE */
        if (GameInformation.IsForestTutorialDones || GeneratorParent.forestGenerator.IsFirstAttackForest)
        {
            // Check to prevent skill hit the multiple times
            // Check to prevent skill with sword to hit the multiple times

            // If skill is zero value then it is not using skill. It is using sword.
            if (petUseSkillIgnoreBounce == null || (petUseSkillIgnoreBounce != null &&
                !petUseSkillIgnoreBounce.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName.Contains("Skill") ||
                petUseSkillIgnoreBounce.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName.Contains("End")))
            {
                RunOnTriggerEnterSword_Flip(col);
                RunOnTriggerEnterSword_AttackCombo();
            }
        }
    }

    /// <summary>
    /// Turns the enemy toward a player on its right by making the scale negative and toggling
    /// FlipX. When no bounce is playing, RunFixedSkeletonFlipX then turns the negative scale back
    /// into a FlipX toggle.
    /// </summary>
    public void RunOnTriggerEnterSword_Flip(Collider col)
    {
        if (base.transform.parent.position.x < col.GetComponent<MultiPlayerInfo>().player.transform.position.x)
        {
            if (base.transform.parent.localScale.x > 0)
            {
                // Reverse scale
                base.transform.parent.localScale = new Vector3(Mathf.Abs(base.transform.parent.localScale.x) * -1,
                    base.transform.parent.localScale.y, base.transform.parent.localScale.z);

                // Flip skeleton to face base on respective direction 
                if (enemy.Skeleton.FlipX)
                {
                    enemy.Skeleton.FlipX = false;
                }
                else
                {
                    enemy.Skeleton.FlipX = true;
                }
            }
        }
    }

    public void RunOnTriggerEnterSword_AttackCombo()
    {
        /* Sword With Skill Bounce Attack */
        if (isCanBounce && !isFreezeFragment)
        {
            // First Attack
            if (PlayerController.playerController.playerAttackCombo == PhotonControl.PlayerAttackCombo.FirstAttack)
            {
                // Prevents enemies bounce and stuck at lowest point
                if (base.transform.position.y < -1.9f)
                {
                    SwordBounceAttack(1, true);
                    if (PhotonNetwork.connected)
                    {
                        // To disable bounce
                        base.transform.parent.GetComponent<PhotonView>().RPC("SwordBounceAttack", PhotonTargets.Others, 1,
                            true, base.transform.parent.localScale, base.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
                else
                {
                    SwordBounceAttack(1, false);
                    if (PhotonNetwork.connected)
                    {
                        base.transform.parent.GetComponent<PhotonView>().RPC("SwordBounceAttack", PhotonTargets.Others, 1,
                             false, base.transform.parent.localScale, base.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
            }
            // Second Attack
            else if (PlayerController.playerController.playerAttackCombo == PhotonControl.PlayerAttackCombo.SecondAttack)
            {
                // Prevents enemies bounce and stuck at lowest point
                if (base.transform.position.y < -1.9f)
                {
                    SwordBounceAttack(2, true);
                    if (PhotonNetwork.connected)
                    {
                        // To disable bounce
                        base.transform.parent.GetComponent<PhotonView>().RPC("SwordBounceAttack", PhotonTargets.Others, 2,
                            true, base.transform.parent.localScale, base.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
                else
                {
                    SwordBounceAttack(2, false);
                    if (PhotonNetwork.connected)
                    {
                        base.transform.parent.GetComponent<PhotonView>().RPC("SwordBounceAttack", PhotonTargets.Others, 2,
                             false, base.transform.parent.localScale, base.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
            }
            // Third Attack
            else if (PlayerController.playerController.playerAttackCombo == PhotonControl.PlayerAttackCombo.ThirdAttack)
            {
                // Prevents enemies bounce and stuck at lowest point
                if (base.transform.position.y < -1.9f)
                {
                    SwordBounceAttack(3, true);
                    if (PhotonNetwork.connected)
                    {
                        // To disable bounce
                        base.transform.parent.GetComponent<PhotonView>().RPC("SwordBounceAttack", PhotonTargets.Others, 3,
                            true, base.transform.parent.localScale, base.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
                else
                {
                    SwordBounceAttack(3, false);
                    if (PhotonNetwork.connected)
                    {
                        base.transform.parent.GetComponent<PhotonView>().RPC("SwordBounceAttack", PhotonTargets.Others, 3,
                           false, base.transform.parent.localScale, base.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
            }
            // Fourth Attack
            else if (PlayerController.playerController.playerAttackCombo == PhotonControl.PlayerAttackCombo.FourthdAttack)
            {
                // Prevents enemies bounce and stuck at lowest point
                if (base.transform.position.y < -1.9f)
                {
                    SwordBounceAttack(4, true);
                    if (PhotonNetwork.connected)
                    {
                        // To disable bounce
                        base.transform.parent.GetComponent<PhotonView>().RPC("SwordBounceAttack", PhotonTargets.Others, 4,
                            true, base.transform.parent.localScale, base.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
                else
                {
                    SwordBounceAttack(4, false);
                    if (PhotonNetwork.connected)
                    {
                        base.transform.parent.GetComponent<PhotonView>().RPC("SwordBounceAttack", PhotonTargets.Others, 4,
                            false, base.transform.parent.localScale, base.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
            }
        }
        else
        {
            // Combo level 0 is still sent to other clients, so they stay in step when no bounce
            // applies.
            SwordBounceAttack(0, false);
            if (PhotonNetwork.connected)
            {
                base.transform.parent.GetComponent<PhotonView>().RPC("SwordBounceAttack", PhotonTargets.Others, 0, false,
                    base.transform.parent.localScale, base.transform.parent.GetComponent<PhotonView>().viewID);
            }
        }
    }

    public void RunOnTriggerEnterSword_ComboFourthdAttack(Collider col)
    {
        // Enemy hit animation when get damage
        if (isCanBounce && !isFreezeFragment)
        {
            // 75% chance (15/20), the fourth attack or a stun always plays the hit animation
            int fourthAttackChance = Random.Range(0, 20);
            if (fourthAttackChance > 4 || PlayerController.playerController.playerAttackCombo == PhotonControl.PlayerAttackCombo.FourthdAttack || isStunFragment)
            {
                int randomAnimationIndex = Random.Range(0, 2); // Hit Animations that being selected /2
                int randomHitEffectIndex = Random.Range(0, 5); // Hit Effects that being selected /5

                EnemyHitAnim("Player", "sword", col.transform.position.x, col.name, randomAnimationIndex, randomHitEffectIndex, PlayerController.playerController.playerAttackCombo.ToString());
                if (PhotonNetwork.connected)
                {
                    base.transform.parent.GetComponent<PhotonView>().RPC("EnemyHitAnim", PhotonTargets.Others, "Player", "sword", col.transform.position.x, col.name, randomAnimationIndex, randomHitEffectIndex, PlayerController.playerController.playerAttackCombo.ToString(), base.transform.parent.GetComponent<PhotonView>().viewID);
                }
            }
        }
    }

    public void RunOnTriggerEnterSword_HitEffect()
    {
        // Either 1 or 2, which selects "Hit Effect 1" or "Hit Effect 2".
        int randomHitEffect = Random.Range(1, 3);

        // Execute animation of HitEffect
        // Facing Left
        if (base.transform.position.x > PlayerController.playerController.transform.position.x)
        {
            // The parent name must have at least two characters. Both facing branches currently
            // use the same offsets.
            if (base.transform.parent.name.Substring(0, 2) == "Ar")    // Archer
                hitEffect.transform.localPosition = new Vector3(1.5f, 3.8f, hitEffect.transform.localPosition.z);
            else
                hitEffect.transform.localPosition = new Vector3(1.5f, hitEffect.transform.localPosition.y, hitEffect.transform.localPosition.z);
        }
        // Facing Right
        else
        {
            if (base.transform.parent.name.Substring(0, 2) == "Ar")    // Archer
                hitEffect.transform.localPosition = new Vector3(1.5f, 3.8f, hitEffect.transform.localPosition.z);
            else
                hitEffect.transform.localPosition = new Vector3(1.5f, hitEffect.transform.localPosition.y, hitEffect.transform.localPosition.z);
        }

        // Play the hit effect animation
        base.StartCoroutine(GeneratorParent.forestGenerator.CompleteHitAnimation(PlayerController.playerController.transform.parent.gameObject, base.gameObject,
            "Hit Effect " + randomHitEffect, hitEffect.gameObject));
        HitEffects1(randomHitEffect);
        if (PhotonNetwork.connected)
        {
            // A buffered RPC is replayed to players who join later, unlike the other RPCs here.
            base.transform.parent.GetComponent<PhotonView>().RPC("HitEffects1", PhotonTargets.OthersBuffered, (float)randomHitEffect, base.transform.parent.GetComponent<PhotonView>().viewID);
        }


        // Show damage text
        StartCoroutine(m_pEnemyInfo.DelayNormalAttack(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle",
            GameInformation.uiPrefabBundleVersion, "DamageText"), damageReference, spawnPointMonsterText));
    }

    public void RunOnTriggerEnterSword_ForestGenerator()
    {
        /* Generator Script Data */
        // Disable player skeleton animation for prevent animation tearing, This method is rendering animation only and not update animation
        PlayerController.playerController.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = false;
        GeneratorParent.forestGenerator.MpSliderChange();
        GeneratorParent.forestGenerator.doesAttack = true;
        GeneratorParent.forestGenerator.isDoSkillorNot = false;
    }



    /*  Function
	 * RunOnTriggerEnterSkill
	 * 
	 * RunOnTriggerEnterSkill_IsExit
	 * RunOnTriggerEnterSkill_Tutorial
	 * RunOnTriggerEnterSkill_RandomDistanceDone
	 * 
	*/

    public bool RunOnTriggerEnterSkill_IsExit(Collider col)
    {
        // Skill should only hit character after the skill animation is done
        if (!isSkillWillDamage || enemyBounceGround.IsPlaying("Charge"))
            return true;

        // Check if photon player is mine or not 
        if (PhotonNetwork.connected && !col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().isMine)
            return true;

        // If Enemy is already died then the damage number will not removed to reduce hp
        if (PhotonIsZeroEnemyHP())
            return true;

        return false;
    }

    public void RunOnTriggerEnterSkill_Tutorial()
    {
        /*Tutorial Code 2*/
        if (!GameInformation.IsForestTutorialDones)
        {
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutorialScreen != null)
            {
                // Code in order to stop the player from attacking and move to another hand tutorial
                handTutorialScreen.canSkill = false;
                GeneratorParent.forestGenerator.miniMap.SetActive(false);
                UIScreenManager.Instance.ForceHide("HandTutorialPanel");
                UIScreenManager.Instance.Show("TutorialPanel");

                // Set the tutorial dialogue counter
                TutorialScreen tutorialScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
                // Dialogue counters 0 and 1 come from sword hits and 2 from skill hits. Each
                // selects the next tutorial step.
                tutorialScreen.forestCounterDialogue = 2;
            }
        }
    }

    public void RunOnTriggerEnterSkill_RandomDistanceDone()
    {
        if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
        {
            GeneratorParent.forestGenerator.EnemyAttackDistanceList.Remove(distanceToPlayer);
            distanceToPlayer = 0f;
            isRandomDistanceDone = false;
        }
    }
}
