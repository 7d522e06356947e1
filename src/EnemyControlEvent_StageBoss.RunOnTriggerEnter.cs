/*
 * Handles a trigger collision against the stage boss and turns it into a hit from one of three
 * sources, chosen by the collider's tag: the player's sword, a player skill, or a pet attack (a
 * pet body or a pet bullet). Each branch runs the same steps in order: gate on a per-source "will
 * damage" flag, network ownership and hit-recovery state, then roll miss or dodge and status
 * effects, turn the enemy to face the attacker, play bounce and hit animations, and apply or
 * schedule damage. In a Photon session the owning client makes every random roll locally and then
 * replays the visible results on the other clients through RPCs carrying this enemy's viewID, so
 * the other clients never repeat the rolls. The method also updates shared forest-generator state:
 * the attack-distance list, the combo counters, the MP slider and the tutorial panels.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public partial class EnemyControlEvent_StageBoss : EnemyControlEvent_Base {

	#region Damaging the enemy by trigger
	/// <summary>
	/// Entry point for trigger hits on this enemy. Any tag other than "sword", "skill" or
	/// "DamagePet" falls through all branches and does nothing.
	/// </summary>
	public override void RunOnTriggerEnter(Collider col){

		#region Checking the enemy's dead state

		// A dead enemy takes no more hits from any source, and a stun effect still showing is
		// turned off.
		if( m_pEnemyInfo.tempEnemyHp <= 0 ){
			OffStunEffect();
			return;
		}
		#endregion Checking the enemy's dead state

		#region Damaging the enemy by sword attack
		// Sword branch. The damage number is not computed here; it is handed to
		// m_pEnemyInfo.DelayNormalAttack at the end of the branch.
		if( col.tag.Equals("sword") ){

			// One sword hit per arming of isSwordWillDamage. The flag is cleared before any roll,
			// so a miss or an early return still uses up the swing.
			if( isSwordWillDamage == true ){

				// Online, only the client that owns the striking player's PhotonView handles the
				// hit. The other clients learn about it only through the RPCs sent below.
				if( PhotonNetwork.connected == true )
				{
					if(!col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().isMine )
					{
						return;
					}
				}

				if(PhotonNetwork.connected == true)
				{
					if(m_pEnemyInfo.tempEnemyHp <= 0)
					{
						return;
					}
				}

				isSwordWillDamage = false;

				HandTutorialScreen tutorial0HandTutorial;
				Forest_AutoPlay autoPlayButton;
				TutorialScreen tutorialScreen;
				TutorialScreen tutorialScreen1;
							
				// First sword contact during the forest tutorial swaps the hand-tutorial panel for
				// the dialogue panel. The dialogue index is 0 if IsFirstAttackForest was still
				// set, which also turns auto-play off. Otherwise the index is 1 and canAttack is
				// cleared on the hand tutorial.
				if(GameInformation.IsForestTutorialDones == false){
					tutorial0HandTutorial = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
					if(tutorial0HandTutorial != null){
						if(GeneratorParent.forestGenerator.IsFirstAttackForest == true){
							GeneratorParent.forestGenerator.IsFirstAttackForest = false;
							autoPlayButton = GameObject.Find ("AutoPlayOffButton").GetComponent<Forest_AutoPlay>();
							if(autoPlayButton != null){
								autoPlayButton.AutoPlayOff();
							}
							UIScreenManager.Instance.ForceHide("HandTutorialPanel");
							UIScreenManager.Instance.Show("TutorialPanel");
							tutorialScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
							tutorialScreen.forestCounterDialogue = 0;
						}
						else{
							tutorial0HandTutorial.canAttack = false;
							UIScreenManager.Instance.ForceHide("HandTutorialPanel");
							UIScreenManager.Instance.Show("TutorialPanel");
							tutorialScreen1 = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
							tutorialScreen1.forestCounterDialogue = 1;
						}
					}
				}

				// randomCrit is stored in a field. The miss roll below runs only when this value
				// is above the crit rate (player dexterity and weapon crit plus the pet bonus), so
				// a critical sword hit can never miss.
				randomCrit = Random.Range(0.0f, 1.0f);
				if(randomCrit > GameFormulas.Instance.PlayerCritRate(GameInformation.Dexterity,EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.critRate) + GameInformation.PetAdditionalCritRateToPlayer){
					float missChancePlayer = Random.Range(0.01f, 1f);
					// levelModifier stays -1 unless the enemy's level is above the weapon's
					// required level. Above that level it grows by 5% per level and is capped at
					// 0.8. Example: a gap of 10 gives 50/100f = 0.5, and a gap of 20 gives 1.0,
					// which is capped to 0.8.
					int tempLevelDifference = m_pEnemyInfo.EnemyLevel - EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.requiredLevel;
					float levelModifier = -1;
					
					if(tempLevelDifference > 0){
						levelModifier = 5 * tempLevelDifference / 100f;
						
						if(levelModifier > 0.8f){
							levelModifier = 0.8f;
						}
					}
					
					// The miss roll, uniform from 0.01 to 1, is raised by the hit rate of each of
					// the five equipped pieces. A higher total makes a miss less likely.
					missChancePlayer += EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.hitRate;
					missChancePlayer += EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.hitRate;
					missChancePlayer += EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.hitRate;
					missChancePlayer += EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.hitRate;
					missChancePlayer += EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.hitRate;
					
					// The hit misses when levelModifier minus the player and pet hit rates is at
					// least the raised roll. Example: modifier 0.5 and hit rates 0.1 give 0.4; a
					// roll of 0.3 plus 0.05 gear gives 0.35, which is a miss. With the -1 default
					// the hit cannot miss unless the gear hit rates are negative.
					if( (levelModifier - GameInformation.HitRate - GameInformation.PetAdditionalHitRateToPlayer) >= missChancePlayer ){
						// On a miss the slash-miss sound plays and the enemy dodges, the dodge is
						// mirrored to the other clients, and the method returns before any damage
						// or effect.
						MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SlashMiss");
						
						EnemyDodgeDamage();
						if(PhotonNetwork.connected == true)
						{
							PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
							photonView.RPC("DodgeDamage",PhotonTargets.Others,photonView.viewID);	
						}
						return;
					}
				}

				// While the enemy is grounded (parent and local y both at or below 0) and still
				// within the first 2.4 s of its "Hit3" track, sword hits are ignored. The swing
				// flag has already been spent at this point.
				if(string.IsNullOrEmpty(enemy.AnimationName) == false && enemy.AnimationName.Equals("Hit3")){
					if(this.transform.parent.localPosition.y <= 0 && this.transform.localPosition.y <= 0 && enemy.state.GetCurrent(0).TrackTime < 2.4f){
						return;
					}
				}

				// Releases this enemy's reserved attack distance from the shared list. Zeroing the
				// distance and clearing isRandomDistanceDone forces a fresh pick later. The skill
				// and pet branches do the same.
				if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer)){
					GeneratorParent.forestGenerator.EnemyAttackDistanceList.Remove(distanceToPlayer);
					distanceToPlayer = 0;
					isRandomDistanceDone = false;
				}

				// At most one new status lands per hit, in priority order freeze, poison, stun. A
				// status that is set, or already active, blocks the ones after it. Each chance is
				// a roll from 0.01 to 1 checked against player bonus plus pet bonus; for example,
				// a total of 0.15 succeeds about 15% of the time.
				if(isFreezeFragment == false){	
					#region Freeze Damage
					if(GameInformation.FreezeBonus > 0.0 || GameInformation.PetAdditionalFreezeToPlayer > 0.0){
						float tempFreezeBonus	= Random.Range(0.01f, 1.0f);
						if(tempFreezeBonus <= (GameInformation.FreezeBonus + GameInformation.PetAdditionalFreezeToPlayer)){
							// Freezing stops every coroutine on this component, including a
							// pending DelayNormalAttack started by an earlier hit. It also pauses
							// the skeleton by setting its timeScale to 0.
							StopAllCoroutines();
							freezeEffect.SetActive(true);
							freezeEffect.GetComponent<SkeletonAnimation>().AnimationName = "freeze";
							GetComponent<SkeletonAnimation>().timeScale = 0.0f;
							isFreezeFragment = true;
						}
					}
					#endregion	
				}
				
				if(isPoisonFragment == false && isFreezeFragment == false){
					#region Poison Damage
					if(GameInformation.PoisonBonus > 0.0 || GameInformation.PetAdditionalPoisonToPlayer > 0.0){
						float tempPoisonBonus	= Random.Range(0.01f, 1.0f);
						if(tempPoisonBonus <= (GameInformation.PoisonBonus + GameInformation.PetAdditionalPoisonToPlayer)){				
							poisonEffect.SetActive(true);
							// Copies this component's poisonDuration into the enemy info, where
							// the poison effect's duration is kept.
							m_pEnemyInfo.poisonDuration = poisonDuration;
							isPoisonFragment = true;
						}
					}
					#endregion
				}
				
				if(isStunFragment == false && isPoisonFragment == false && isFreezeFragment == false){
					#region Stun Damage
					if(GameInformation.StunBonus > 0.0 || GameInformation.PetAdditionalStunToPlayer > 0.0){
						float tempStunBonus		= Random.Range(0.01f, 1.0f);
						if(tempStunBonus <= (GameInformation.StunBonus + GameInformation.PetAdditionalStunToPlayer)){	
							stunEffect.SetActive(true);
							stunEffect.GetComponent<SkeletonAnimation>().AnimationName = "stun";
							isStunFragment = true;
						}
					}
					#endregion
				}

				// The turn-to-face and bounce reaction is skipped during the tutorial once the
				// first tutorial attack has been used.
				if(GameInformation.IsForestTutorialDones == true || GeneratorParent.forestGenerator.IsFirstAttackForest == true){
					// Because && binds tighter than ||, the reaction runs when no ignore-bounce
					// pet is recorded, or when its animation is not a "Skill" one, or when its
					// animation contains "End". This keeps the enemy still while a pet skill that
					// ignores bounce is playing.
					if(petUseSkillIgnoreBounce == null || (petUseSkillIgnoreBounce != null && !petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill") || petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("End") ) ){
						#region Flip Enemy where facing the player
						// Only one direction is handled: when the player is to the right and the
						// parent still has positive x scale, the scale is made negative and the
						// skeleton's FlipX is toggled. A parent that already has negative scale is
						// left as it is.
						if(this.transform.parent.position.x < col.GetComponent<MultiPlayerInfo>().player.transform.position.x){
							if(this.transform.parent.localScale.x > 0){
								this.transform.parent.localScale = new Vector3(Mathf.Abs(this.transform.parent.localScale.x) * -1, this.transform.parent.localScale.y, this.transform.parent.localScale.z);
								if(enemy.skeleton.FlipX == true){
									enemy.skeleton.FlipX = false;
								}
								else{
									enemy.skeleton.FlipX = true;
								}
							}
						}
						#endregion
						
						#region Bounce Attack
						// The combo stage (1 to 4) picks the bounce animation. The second argument
						// is true when the enemy's world y is below -1.9. The RPC also sends the
						// parent's localScale so that remote copies face the same way.
						if(isCanBounce == true && isFreezeFragment == false){
							if(PlayerController.playerController.playerAttackCombo == PhotonControl.PlayerAttackCombo.FirstAttack){
								if(this.transform.position.y < (-1.9f)){
									SwordBounceAttack(1, true);
									if(PhotonNetwork.connected == true)
									{
										PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();								
										photonView.RPC("SwordBounceAttack",PhotonTargets.Others, 1, true, transform.parent.localScale, photonView.viewID );
									}
								}
								else{
									SwordBounceAttack(1, false);
									if(PhotonNetwork.connected == true)
									{
										PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();								
										photonView.RPC("SwordBounceAttack",PhotonTargets.Others, 1, false, transform.parent.localScale, photonView.viewID);
									}
								}
							}
							else if(PlayerController.playerController.playerAttackCombo == PhotonControl.PlayerAttackCombo.SecondAttack){
								if(this.transform.position.y < (-1.9f)){
									SwordBounceAttack(2, true);
									if(PhotonNetwork.connected == true)
									{
										PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
										photonView.RPC("SwordBounceAttack",PhotonTargets.Others, 2, true, transform.parent.localScale, photonView.viewID);
									}
								}
								else{
									SwordBounceAttack(2, false);
									if(PhotonNetwork.connected == true)
									{
										PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();								
										photonView.RPC("SwordBounceAttack",PhotonTargets.Others, 2, false, transform.parent.localScale, photonView.viewID);
									}
								}
							}
							else if(PlayerController.playerController.playerAttackCombo == PhotonControl.PlayerAttackCombo.ThirdAttack){
								if(this.transform.position.y < (-1.9f)){
									SwordBounceAttack(3, true);
									if(PhotonNetwork.connected == true)
									{
										PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
										photonView.RPC("SwordBounceAttack",PhotonTargets.Others, 3, true, transform.parent.localScale, photonView.viewID);
									}
								}
								else{
									SwordBounceAttack(3, false);
									if(PhotonNetwork.connected == true)
									{
										PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();		
										photonView.RPC("SwordBounceAttack",PhotonTargets.Others, 3, false, transform.parent.localScale, photonView.viewID);
									}
								}
							}
							else if(PlayerController.playerController.playerAttackCombo == PhotonControl.PlayerAttackCombo.FourthdAttack){
								if(this.transform.position.y < (-1.9f)){
									SwordBounceAttack(4, true);
									if(PhotonNetwork.connected == true)
									{
										PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
										photonView.RPC("SwordBounceAttack",PhotonTargets.Others, 4, true, transform.parent.localScale, photonView.viewID);
									}
								}
								else{
									SwordBounceAttack(4, false);
									if(PhotonNetwork.connected == true)
									{
										PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
										photonView.RPC("SwordBounceAttack",PhotonTargets.Others, 4, false, transform.parent.localScale, photonView.viewID);
									}
								}
							}
						}
						else{
							// A frozen enemy, or one that cannot bounce, gets stage 0 and no
							// grounded flag.
							SwordBounceAttack(0, false);
							if(PhotonNetwork.connected == true)
							{
								PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
								photonView.RPC("SwordBounceAttack",PhotonTargets.Others,0, false, transform.parent.localScale, photonView.viewID );
							}
						}
						#endregion
					}
				}

				#region Random Animation what the effect
				// The hit animation is rolled only when a bounce is possible. Random.Range(0,20)
				// returns 0 to 19, so "> 4" succeeds 15 times in 20. The fourth combo hit or an
				// active stun forces it.
				int tempRandEffect = 0;			
				if(isCanBounce == true && isFreezeFragment == false){
					tempRandEffect = Random.Range(0,20);
					if(tempRandEffect > 4 || PlayerController.playerController.playerAttackCombo == PhotonControl.PlayerAttackCombo.FourthdAttack || isStunFragment == true){
						// One roll picks between two animation names (0 or 1) and another picks
						// one of five hit variants (0 to 4). The same values go to the other
						// clients, so every client shows the same animation.
						int tempRandAnimName = Random.Range(0,2);
						int tempRand = Random.Range(0,5);
						
						EnemyHitAnim("Player","sword", col.transform.position.x, col.name, tempRandAnimName, tempRand, PlayerController.playerController.playerAttackCombo.ToString());
						if(PhotonNetwork.connected == true)
						{
							PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
							photonView.RPC("EnemyHitAnim",PhotonTargets.Others, "Player", "sword", col.transform.position.x, col.name, tempRandAnimName, tempRand, PlayerController.playerController.playerAttackCombo.ToString(), photonView.viewID);	
						}
					}
				}
				#endregion

				// Integer Random.Range excludes its maximum, so this value is 1 or 2. It picks
				// "Hit Effect 1" or "Hit Effect 2" and is also passed to HitEffects1.
				int tempRandEffect1	= Random.Range(1, 3);

				if(transform.position.x > PlayerController.playerController.transform.position.x){
					// The placement depends only on the parent name's prefix; both x-side branches
					// are the same. Names starting with "Ar" get a fixed offset, and the rest sit
					// at x 2.0, one unit above the collider. The parent name must be at least two
					// characters for Substring.
					if(this.transform.parent.name.Substring(0, 2).Equals("Ar")){
						hitEffect.transform.localPosition = new Vector3((1.5f), (3.8f), hitEffect.transform.localPosition.z);
					}
					else
					{
						hitEffect.transform.localPosition = new Vector3((2.0f), (col.transform.position.y + 1.0f), hitEffect.transform.localPosition.z);
					}
				}			
				else{
					if(this.transform.parent.name.Substring(0, 2).Equals("Ar")){
						hitEffect.transform.localPosition = new Vector3((1.5f), (3.8f), hitEffect.transform.localPosition.z);
					}
					else{
						hitEffect.transform.localPosition = new Vector3((2.0f), (col.transform.position.y + 1.0f), hitEffect.transform.localPosition.z);
					}
				}

				StartCoroutine(GeneratorParent.forestGenerator.CompleteHitAnimation(PlayerController.playerController.transform.parent.gameObject, this.gameObject, "Hit Effect " + tempRandEffect1, hitEffect.gameObject, false));

				HitEffects1(tempRandEffect1);

				// The effect index is sent as a float. OthersBuffered keeps the RPC on the server
				// so that players who join later also receive it.
				float tempDmg	= tempRandEffect1;
				if(PhotonNetwork.connected == true)
				{
					PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
					photonView.RPC("HitEffects1",PhotonTargets.OthersBuffered, tempDmg, photonView.viewID);	
				}

				GeneratorParent.forestGenerator.MpSliderChange();
				// Disables the local player's SkeletonAnimation component. The code that turns it
				// back on is outside this method.
				PlayerController.playerController.gameObject.GetComponent<SkeletonAnimation>().enabled = false;
				// Sword damage is computed and shown by this coroutine. It is started on this
				// component, so any StopAllCoroutines in this class that runs before it finishes
				// will cancel it.
				StartCoroutine(m_pEnemyInfo.DelayNormalAttack(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", GameInformation.uiPrefabBundleVersion, "DamageText"), damageReference, spawnPointMonsterText, false));
				GeneratorParent.forestGenerator.doesAttack = true;
				GeneratorParent.forestGenerator.isDoSkillorNot = false;
			}
		}
		#endregion Damage by sword attack
		#region Damaging the enemy by skill
		else if(col.tag.Equals("skill")){

			// Skill branch. It is ignored while the ground-bounce animation is playing "Charge".
			// Unlike the sword flag, isSkillWillDamage is not cleared here, so a skill collider
			// can hit on every trigger entry.
			if( isSkillWillDamage == true && !enemyBounceGround.IsPlaying("Charge")){

				if( PhotonNetwork.connected == true )
				{
					if(!col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().isMine )
					{
						return;
					}
				}

				if(PhotonNetwork.connected == true)
				{
					if(m_pEnemyInfo.tempEnemyHp <= 0)
					{
						return;
					}
				}

				HandTutorialScreen tutorial1HandTutorial;
				TutorialScreen tutorialScreen;

				// The first skill hit in the forest tutorial clears canSkill, hides the minimap
				// and opens dialogue index 2.
				if(GameInformation.IsForestTutorialDones == false){
					tutorial1HandTutorial = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
					if(tutorial1HandTutorial != null){

						tutorial1HandTutorial.canSkill = false;
						GeneratorParent.forestGenerator.miniMap.SetActive(false);
						UIScreenManager.Instance.ForceHide("HandTutorialPanel");
						UIScreenManager.Instance.Show("TutorialPanel");
						tutorialScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
						tutorialScreen.forestCounterDialogue = 2;
					}
				}

				if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer)){
					GeneratorParent.forestGenerator.EnemyAttackDistanceList.Remove(distanceToPlayer);
					distanceToPlayer = 0;
					isRandomDistanceDone = false;
				}
				
				bool isRecoveringFromHit = false;
				// This uses the same Hit3 grounded-recovery test as the sword branch, but reads
				// this object's SkeletonAnimation and never applies to "Raging Force". A non-boss
				// enemy that is not recovering has its pending coroutines stopped, which cancels
				// any scheduled sword damage.
				if(string.IsNullOrEmpty(GetComponent<SkeletonAnimation>().AnimationName) == false && GetComponent<SkeletonAnimation>().AnimationName.Equals("Hit3")){
					if((this.transform.parent.localPosition.y <= 0 && this.transform.localPosition.y <= 0 && GetComponent<SkeletonAnimation>().state.GetCurrent(0).TrackTime < 2.4f) && GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed != "Raging Force"){
						isRecoveringFromHit = true;
					}
				}

				if(isRecoveringFromHit == false && ForestMonsterType != eMonsterType.Boss){
					StopAllCoroutines();
				}

				// A skill hit ends an active freeze or stun by zeroing its remaining duration.
				if(isFreezeFragment == true){
					freezeDuration	= 0.0f;
				}
				
				if(isStunFragment == true){
					stunDuration	= 0.0f;
				}

				#region Skill hit effect
				MultiPlayerInfo tempPlayerInfo = col.GetComponent<MultiPlayerInfo>();
				// The hit effect is placed only when the collider reports a player. The bool is
				// true when the enemy is to the player's right. The else branch passes the local
				// player's root object, while its RPC sends the colliding player's viewID.
				if(tempPlayerInfo.player != null){
					if(transform.position.x > tempPlayerInfo.player.transform.parent.position.x){
						InstantiateSkillHitEffect(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, true, tempPlayerInfo.player.transform.parent.gameObject);
						if(PhotonNetwork.connected == true)
						{
							PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
							photonView.RPC("InstantiateSkillHitEffect",PhotonTargets.Others, GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, true, tempPlayerInfo.player.transform.parent.GetComponent<PhotonView>().viewID, photonView.viewID);	
						}
					}			
					else{
						InstantiateSkillHitEffect(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, false, PlayerController.playerController.transform.parent.gameObject);		
						if(PhotonNetwork.connected == true)
						{
							PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
							photonView.RPC("InstantiateSkillHitEffect",PhotonTargets.Others, GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, false, tempPlayerInfo.player.transform.parent.GetComponent<PhotonView>().viewID, photonView.viewID);	
						}
					}
				}
				#endregion

				#region AntiStunHit
				// Repeats the recovery test on the enemy skeleton. When it is true, the flip,
				// bounce and hit animation are skipped, but the combo count and the damage below
				// still apply.
				bool isAntiStunHit = false;
				if(string.IsNullOrEmpty(enemy.AnimationName) == false && enemy.AnimationName.Equals("Hit3")){
					if(this.transform.parent.localPosition.y <= 0 && this.transform.localPosition.y <= 0 && enemy.state.GetCurrent(0).TrackTime < 2.4f && GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed != "Raging Force"){
						isAntiStunHit = true;
					}
				}
				#endregion

				if(isAntiStunHit == false){
					#region Flip Enemy where facing the player
					if(tempPlayerInfo.player != null){
						if(this.transform.parent.position.x < tempPlayerInfo.player.transform.position.x){
							if(this.transform.parent.localScale.x > 0){
								this.transform.parent.localScale = new Vector3(Mathf.Abs(this.transform.parent.localScale.x) * -1, this.transform.parent.localScale.y, this.transform.parent.localScale.z);
								if(enemy.skeleton.FlipX == true){
									enemy.skeleton.FlipX = false;
								}
								else{
									enemy.skeleton.FlipX = true;
								}
							}
						}
					}
					#endregion

					#region Bounce Attack
					// The SkillBounceAttack arguments are: skill name, collider name, can bounce,
					// grounded (world y below -1.9), and the attacking player. The RPC replaces
					// the player with their viewID and adds the parent scale.
					if(isCanBounce == true){
						if(this.transform.position.y < (-1.9f)){
							SkillBounceAttack(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, true, true, col.GetComponent<MultiPlayerInfo>().player);
							if(PhotonNetwork.connected == true)
							{
								PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();	
								photonView.RPC("SkillBounceAttack",PhotonTargets.Others, GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, true, true, transform.parent.localScale, col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().viewID, transform.parent.GetComponent<PhotonView>().viewID);	
							}
							
						}
						else{
							SkillBounceAttack(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, true, false, col.GetComponent<MultiPlayerInfo>().player);
							if(PhotonNetwork.connected == true)
							{
								PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();	
								photonView.RPC("SkillBounceAttack",PhotonTargets.Others, GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, true, false, transform.parent.localScale, col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().viewID, transform.parent.GetComponent<PhotonView>().viewID);	
							}
						}
					}
					else{
						SkillBounceAttack(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, false, false, col.GetComponent<MultiPlayerInfo>().player);

						if(PhotonNetwork.connected == true)
						{
							PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
							photonView.RPC("SkillBounceAttack",PhotonTargets.Others, GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, false, false, transform.parent.localScale, col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().viewID, transform.parent.GetComponent<PhotonView>().viewID);	
						}
					}
					#endregion

					int tempRand 			= Random.Range(0, 2);	
					int tempRandHitEffect	= Random.Range(0, 5);
					string value			= string.Empty;
					// The local call passes an empty combo string, while the RPC sends the current
					// combo name to the other clients.
					EnemyHitAnim("Player","skill", col.transform.position.x, col.name, tempRand, tempRandHitEffect, value);

					if(PhotonNetwork.connected == true)
					{
						PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
						photonView.RPC("EnemyHitAnim",PhotonTargets.Others, "Player","skill", col.transform.position.x, col.name, tempRand, tempRandHitEffect, PlayerController.playerController.playerAttackCombo.ToString(), photonView.viewID);	
					}
				}

				// Every skill hit that gets this far adds one to the combo and resets its timer to
				// 1.5. This happens even when a recovering enemy skipped the hit animation.
				GeneratorParent.forestGenerator.AttackComboTimer	= 1.5f;
				GeneratorParent.forestGenerator.AttackCombo += 1;
				GeneratorParent.forestGenerator.TotalAttackCombo();	

				GeneratorParent.forestGenerator.MpSliderChange();

				#region Finalizing the Damage
				// Integer Random.Range excludes AttackMax, so the roll runs from AttackMin to
				// AttackMax - 1; if the two are equal, it returns AttackMin. The base damage is
				// then reduced by enemy defense and levels, and scaled by the skill multiplier in
				// use.
				int tempRandomize 		= Random.Range(GameInformation.AttackMin, GameInformation.AttackMax);
				int tempTotalDamage1 	= GameFormulas.Instance.PlayerTotalDamage(tempRandomize, m_pEnemyInfo.tempEnemyDEF, GameInformation.PlayerLevel, m_pEnemyInfo.EnemyLevel, false);
				int tempTotalDamage	= GameFormulas.Instance.SkillDamage(tempTotalDamage1, controllerScreen.SkillMultiplierUsed);
				
				
				// Adds the player skill bonus (truncated) and the pet skill bonus (rounded).
				// Example: 100 with bonuses 0.2 and 0.05 gives 100 + 20 + 5 = 125. The result is
				// then raised to at least 1.
				tempTotalDamage += (int)(tempTotalDamage * GameInformation.SkillDamageBonus) + Mathf.RoundToInt(GameInformation.PetAdditionalSkillBonusDamageToPlayer * tempTotalDamage);
				
				if(tempTotalDamage <= 1){
					tempTotalDamage	= 1;				
				}
				
				MonsterTextDelay(tempTotalDamage,true,false,false);
				
				// The second argument differs by source: skill hits pass 2, and the pet branches
				// below pass 3 or 4.
				m_pEnemyInfo.EnemyTakeDamage(tempTotalDamage,2,0);

				GeneratorParent.forestGenerator.doesUseSkill = true;
				
				#endregion Finalizing the Damage
			}
		}
		#endregion Damage by skill
		#region Damaging the enemy by pet attack
		else if(col.tag.Equals("DamagePet")){

			// Pet branch. The dead-enemy check is repeated only when online.
			if(PhotonNetwork.connected == true)
			{
				if(m_pEnemyInfo.tempEnemyHp <= 0)
				{
					return;
				}
			}

			// Finds the attacking pet's info. A bullet collider carries EnemyBulletDamage and
			// reaches the pet through its bullet's PetDamage. Otherwise the collider itself
			// carries PetDamage. The following code assumes one of these two paths exists.
			Pet_Info tempPetInfo = null;
			
			if(col.GetComponent<EnemyBulletDamage>() != null){
				tempPetInfo = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>();
			}
			else{
				tempPetInfo = col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>();
			}
			
			// A level-based miss applies to armed, non-skill pet hits. The level gap is raised to
			// at least 1 and worth 5% per level. It is floored at 0.2 when the enemy is lower than
			// the player, and capped at 0.8 otherwise. Example: 5 levels above gives 0.25; with
			// HitRate 10, a roll of 0.15 or less misses.
			if(isPetWillDamage == true && !col.name.Contains("Skill")){
				int levelDifference = m_pEnemyInfo.EnemyLevel - GameInformation.PlayerLevel;
				if(levelDifference <= 0){
					levelDifference = 1;
				}
				float levelModifier = levelDifference * 5 * 0.01f;

				float missChancePlayer = Random.Range(0.01f, 1f) + (tempPetInfo.HitRate * 0.01f);

				if(m_pEnemyInfo.EnemyLevel < GameInformation.PlayerLevel){
					if(levelModifier < 0.2f){
						levelModifier = 0.2f;
					}
				}
				else{
					if(levelModifier > 0.8f){
						levelModifier = 0.8f;
					}
				}
				
				if(levelModifier >= missChancePlayer){		
					// The miss shows a zero damage number and returns. It happens before the owner
					// check, so every client shows it, and isPetWillDamage is not consumed.
					MonsterTextDelay(0);	
					return;
				}
			}

			bool tempCrit = false;
			float tempRandCrit = Random.Range(0.01f, 1f);
			// CriticalRate is a percentage; for example, 25 becomes 0.25, which succeeds on about
			// a quarter of rolls. Only the bullet non-skill damage path below uses tempCrit.
			if( tempPetInfo.CriticalRate / 100f >= tempRandCrit){
				tempCrit = true;
			}

			#region Remove Bullet
			// A pet bullet is destroyed on contact when its current animation is a Skill, Attack1
			// or Attack2 stage that is not flagged as going straight to the player. Skill bullets
			// from two named pets are excluded. This runs before the ownership check, so every
			// client removes the bullet.
			if(isPetWillDamage == true){
				if(col.GetComponent<EnemyBulletDamage>() != null){
					if(!col.GetComponent<EnemyBulletDamage>().bullet.isSkillDirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Ariel") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Hilera") ||
					    !col.GetComponent<EnemyBulletDamage>().bullet.isAttack1DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack1") ||
					    !col.GetComponent<EnemyBulletDamage>().bullet.isAttack2DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack2")){
					
						col.GetComponent<EnemyBulletDamage>().bullet.DestroyObject(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName, false);
					}
				}
			}
			#endregion
			
			if(isPetWillDamage == true){

				#region Debuff Skill

				#region Check Pet Owner
				// From here on, only the client that owns the pet's companion PhotonView applies
				// effects and damage.
				if(col.GetComponent<EnemyBulletDamage>() != null){
					if(PhotonNetwork.connected == true){
						if(!col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<PhotonView>().isMine)
						{
							return;
						}
					}
				}
				else{
					if(PhotonNetwork.connected == true){
						if(!col.GetComponent<PetDamage>().ParentCompanion.GetComponent<PhotonView>().isMine)
						{
							return;
						}
					}
				}
				#endregion
				
				// Consumes the pet hit. Every early return below that should not use up the hit
				// sets the flag back to true first, starting with the Hit3 recovery check.
				isPetWillDamage = false;
				#region If Enemy Recover Hit
				if(string.IsNullOrEmpty(enemy.AnimationName) == false && enemy.AnimationName.Equals("Hit3")){
					if(this.transform.parent.localPosition.y <= 0 && this.transform.localPosition.y <= 0 && GetComponent<SkeletonAnimation>().state.GetCurrent(0).TrackTime < 2.4f){
						isPetWillDamage = true;
						return;
					}
				}
				#endregion
				
				
				if(col.name.Contains("Skill") == false)
				{
					#region Pet Miss	
					if(col.GetComponent<EnemyBulletDamage>() != null){
						// A non-skill pet hit can be dodged, based on the pet's star rating and
						// the enemy's level. The dodge is mirrored to the other clients, and the
						// hit stays available.
						if(GameFormulas.Instance.MissChanceDamagePetToMonster(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petStar, m_pEnemyInfo.EnemyLevel)){
							EnemyDodgeDamage();
							if(PhotonNetwork.connected == true)
							{
								PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
								photonView.RPC("DodgeDamage",PhotonTargets.Others,photonView.viewID);	
							}
							isPetWillDamage = true;
							return;
						}
					}
					else{
						if(GameFormulas.Instance.MissChanceDamagePetToMonster(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petStar, m_pEnemyInfo.EnemyLevel)){
							EnemyDodgeDamage();
							if(PhotonNetwork.connected == true)
							{
								PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
								photonView.RPC("DodgeDamage",PhotonTargets.Others,photonView.viewID);	
							}
							isPetWillDamage = true;
							return;
						}
					}
					#endregion
				}
				else{
					#region Pet Debuff
					if(col.GetComponent<EnemyBulletDamage>() != null){
						// Skill hits from a pet that has skillDebuff set apply their debuff before
						// any damage check, so the debuff lands even if the checks below return
						// early.
						if(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillDebuff == true){
							col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckDebuff(this.gameObject);	
						}
					}
					else{
						if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillDebuff == true){
							col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckDebuff(this.gameObject);	
						}
					}
					#endregion Pet Debuff
				}
				
				if(col.GetComponent<EnemyBulletDamage>() != null){
					// Support-buff pets, and pet skills with PetSubtractHpToEnemy of 0, deal no
					// damage. The flag is restored and the method returns.
					if(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petTypeName.Equals("SupportBuff")){
						isPetWillDamage = true;
						return;
					}
					else if(col.name.Contains("Skill")) {
						if(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy == 0){
							isPetWillDamage = true;
							return;
						}
					}
				}
				else{
					if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petTypeName.Equals("SupportBuff")){
						isPetWillDamage = true;
						return;
					}
					else if(col.name.Contains("Skill")) {
						if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy == 0){
							isPetWillDamage = true;
							return;
						}
					}
				}
				#endregion
			
				#region Flip Enemy where facing the player
				// Records which pet skill is ignoring bounce. A skill whose pet has
				// willIgnoreBounce is stored. Any other skill hit clears the record, unless the
				// stored object is an "Agni" still in a "Skill" animation. The bounce gates in
				// this method read this record.
				if(col.GetComponent<EnemyBulletDamage>() != null){
					if(col.name.Contains("Skill")){
						if(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().willIgnoreBounce == true){
							petUseSkillIgnoreBounce = col.GetComponent<EnemyBulletDamage>().bullet.gameObject;
						}
						else if(petUseSkillIgnoreBounce != null){
							if(!petUseSkillIgnoreBounce.name.Contains("Agni") || 
							   (petUseSkillIgnoreBounce.name.Contains("Agni") && !petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill"))){
								petUseSkillIgnoreBounce = null;
							}
						}
					}
				}
				else{
					if(col.name.Contains("Skill")){
						if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().willIgnoreBounce == true){
							petUseSkillIgnoreBounce = col.GetComponent<PetDamage>().ParentCompanion;
						}
						else if(petUseSkillIgnoreBounce != null){
							if(!petUseSkillIgnoreBounce.name.Contains("Agni") || 
							   (petUseSkillIgnoreBounce.name.Contains("Agni") && !petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill"))){
								petUseSkillIgnoreBounce = null;
							}
						}
					}
				}
				
				// This path runs for skill hits that have a matching hit-effect prefab. The prefab
				// name is the collider name without its last five characters plus "HitEffect"; for
				// example, "FooSkill" becomes "FooHitEffect".
				if(col.name.Contains("Skill") && AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, col.name.Substring(0, col.name.Length - 5) + "HitEffect") != null){
					// The camera shakes only offline or on the master client, and only if a shake
					// is not already playing.
					if(PhotonNetwork.connected == false || (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true)){
						if( CameraShake.cameraShake.cameraShakeAnim.isPlaying == false){
							CameraShake.cameraShake.OrigPos("PetHitEffect");
						}
					}
					#region Set the effect
					InstantiatePetHitEffect(col.name, col.transform.position.x,null);
					if(PhotonNetwork.connected == true)
					{
						PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
						photonView.RPC("InstantiatePetHitEffect",PhotonTargets.Others, col.name, col.transform.position.x, photonView.viewID );	
					}
					#endregion
					
					#region Flip Enemy where facing the player
					
					float tempPos = 0;
					
					if(col.GetComponent<EnemyBulletDamage>() != null){
						tempPos = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.transform.position.x;
					}
					else{
						tempPos = col.GetComponent<PetDamage>().ParentCompanion.transform.position.x;
					}
					
					// Turns the enemy toward the pet's companion rather than toward the player. As
					// in the other branches, only the positive-to-negative scale case is handled.
					if(transform.position.x < tempPos){
						if(this.transform.parent.localScale.x > 0){
							this.transform.parent.localScale = new Vector3(Mathf.Abs(this.transform.parent.localScale.x) * -1, this.transform.parent.localScale.y, this.transform.parent.localScale.z);
							if(enemy.skeleton.FlipX == true){
								enemy.skeleton.FlipX = false;
							}
							else{
								enemy.skeleton.FlipX = true;
							}
						}
					}
					#endregion
					
					if(petUseSkillIgnoreBounce == null || (petUseSkillIgnoreBounce != null && !petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill") || petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("End")) ){
						#region Bounce Attack
						if(isCanBounce == true){
							
							if(this.transform.position.y < (-1.9f)){
								// The PetBounceAttack arguments are: collider name, can bounce,
								// and grounded (world y below -1.9).
								PetBounceAttack(col.name, true, true);
								if(PhotonNetwork.connected == true)
								{
									PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();								
									photonView.RPC("PetBounceAttack",PhotonTargets.Others, col.name, true, true, transform.parent.localScale, photonView.viewID);
								}
							}
							else{
								PetBounceAttack(col.name, true, false);
								if(PhotonNetwork.connected == true)
								{
									PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
									photonView.RPC("PetBounceAttack",PhotonTargets.Others, col.name, true, false, transform.parent.localScale, photonView.viewID);
								}
							}
						}
						else{
							PetBounceAttack(col.name, false, false);
							if(PhotonNetwork.connected == true)
							{
								PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
								photonView.RPC("PetBounceAttack",PhotonTargets.Others, col.name, false, false, transform.parent.localScale, photonView.viewID);
							}
						}
						#endregion
					}
					
					int tempRandColor = Random.Range(0, 2);
					int tempRandColor1 = Random.Range(0, 5);
					
					// Four named pets report the hit type "DamagePet", and all others report
					// "skill". The local call sends an empty combo string, while the RPC sends the
					// current combo.
					if(col.name.Contains("Mia") || col.name.Contains("Agni") || col.name.Contains("Lucy") || col.name.Contains("Hillary")){
						EnemyHitAnim("Pet", "DamagePet", col.transform.position.x, col.name, tempRandColor, tempRandColor1, string.Empty);
						
						if(PhotonNetwork.connected == true)
						{
							PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
							photonView.RPC("EnemyHitAnim",PhotonTargets.Others, "Pet", "DamagePet", col.transform.position.x, col.name, tempRandColor, tempRandColor1, PlayerController.playerController.playerAttackCombo.ToString(), photonView.viewID);
						}
					}
					else{
						EnemyHitAnim("Pet", "skill", col.transform.position.x, col.name, tempRandColor, tempRandColor1, string.Empty);
						
						if(PhotonNetwork.connected == true)
						{
							PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
							photonView.RPC("EnemyHitAnim",PhotonTargets.Others, "Pet", "skill", col.transform.position.x, col.name, tempRandColor, tempRandColor1, PlayerController.playerController.playerAttackCombo.ToString(), photonView.viewID);	
						}
					}
				}
				else{
					// This path covers non-skill hits and skill hits without a hit-effect prefab.
					// It runs the same facing and bounce reaction, without the camera shake or the
					// pet hit effect.
					if(petUseSkillIgnoreBounce == null || (petUseSkillIgnoreBounce != null && !petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill") || petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("End")) ){
						#region Flip Enemy where facing the player
						float tempPos = 0;
						
						if(col.GetComponent<EnemyBulletDamage>() != null){
							tempPos = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.transform.position.x;
						}
						else{
							tempPos = col.GetComponent<PetDamage>().ParentCompanion.transform.position.x;
						}
						
						if(transform.position.x < tempPos){
							if(this.transform.parent.localScale.x > 0){
								this.transform.parent.localScale = new Vector3(Mathf.Abs(this.transform.parent.localScale.x) * -1, this.transform.parent.localScale.y, this.transform.parent.localScale.z);
								if(enemy.skeleton.FlipX == true){
									enemy.skeleton.FlipX = false;
								}
								else{
									enemy.skeleton.FlipX = true;
								}
							}
						}
						#endregion
						
						#region Bounce attack
						if(isCanBounce == true){
							if(this.transform.position.y < (-1.9f)){
								PetBounceAttack(col.name, true, true);
								if(PhotonNetwork.connected == true)
								{
									PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();								
									photonView.RPC("PetBounceAttack",PhotonTargets.Others, col.name, true, true, transform.parent.localScale, photonView.viewID );
								}
							}
							else{
								PetBounceAttack(col.name, true, false);
								if(PhotonNetwork.connected == true)
								{
									PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
									photonView.RPC("PetBounceAttack",PhotonTargets.Others, col.name, true, false, transform.parent.localScale, photonView.viewID );
								}
							}
						}
						else{
							PetBounceAttack(col.name, false, false);
							if(PhotonNetwork.connected == true)
							{
								PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();								
								photonView.RPC("PetBounceAttack",PhotonTargets.Others, col.name, false, false, transform.parent.localScale, photonView.viewID);
							}
						}
						#endregion
					}
					
					int tempRandAnim = Random.Range(0, 2);
					// The hit animation plays on a coin flip (0 or 1), and always for skill
					// colliders.
					if(tempRandAnim == 0 || col.name.Contains("Skill")){
						int tempRandColor 		= Random.Range(0, 2);
						int tempRandColor1 	= Random.Range(0, 5);
						
						EnemyHitAnim("Pet", "DamagePet", col.transform.position.x, col.name, tempRandColor, tempRandColor1, string.Empty);
						
						if(PhotonNetwork.connected == true)
						{
							PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
							photonView.RPC("EnemyHitAnim",PhotonTargets.Others, "Pet", "DamagePet", col.transform.position.x, col.name, tempRandColor, tempRandColor1, PlayerController.playerController.playerAttackCombo.ToString(), photonView.viewID );	
						}
					}				
				}
				#endregion
				
				if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer)){
					GeneratorParent.forestGenerator.EnemyAttackDistanceList.Remove(distanceToPlayer);
					distanceToPlayer = 0;
					isRandomDistanceDone = false;
				}
				
				// Non-skill pet hits also play the generic hit effect. The CompleteHitAnimation
				// coroutine is given the player's root object. Apart from the "Ar" case, the
				// effect keeps its current y and uses x 1.5.
				if(col.name.Contains("Skill") == false){
					int tempRandEffect1	= Random.Range(1, 3);
					StartCoroutine(GeneratorParent.forestGenerator.CompleteHitAnimation(PlayerController.playerController.transform.parent.gameObject, this.gameObject, "Hit Effect " + tempRandEffect1, hitEffect.gameObject, false));
					
					if(transform.position.x > PlayerController.playerController.transform.position.x){
						if(this.transform.parent.name.Substring(0, 2).Equals("Ar")){
							hitEffect.transform.localPosition = new Vector3((1.5f), (3.8f), hitEffect.transform.localPosition.z);
						}
						else{
							hitEffect.transform.localPosition = new Vector3((1.5f), (hitEffect.transform.localPosition.y), hitEffect.transform.localPosition.z);
						}
					}			
					else{
						if(this.transform.parent.name.Substring(0, 2).Equals("Ar")){
							hitEffect.transform.localPosition = new Vector3((1.5f), (3.8f), hitEffect.transform.localPosition.z);
						}
						else{
							hitEffect.transform.localPosition = new Vector3((1.5f), (hitEffect.transform.localPosition.y), hitEffect.transform.localPosition.z);
						}
					}				
					HitEffects1(tempRandEffect1);
					
					float tempDmg	= tempRandEffect1;
					if(PhotonNetwork.connected == true)
					{
						PhotonView photonView = this.transform.parent.GetComponent<PhotonView>();
						photonView.RPC("HitEffects1",PhotonTargets.OthersBuffered, tempDmg, photonView.viewID);	
					}
				}
				
				if(col.GetComponent<EnemyBulletDamage>() != null){
					if(col.name.Contains("Skill")){
						if(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy != 0){
							// Bullet skill damage scales the attack roll (maximum excluded) by
							// PetSubtractHpToEnemy before defense. Example: roll 40 with 0.5 gives
							// 40 + 20 = 60.
							int tempDamage 		= Random.Range(	col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMin, col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMax);
							int realDamage		= GameFormulas.Instance.PetTotalDamage(tempDamage + Mathf.RoundToInt(tempDamage * col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy), m_pEnemyInfo.tempEnemyDEF, col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petLevel, m_pEnemyInfo.EnemyLevel);
							
							if(realDamage <= 1){
								realDamage = 1;
							}

							// This path always applies 1 + CriticalDamage%, whatever tempCrit is,
							// and always marks the damage text as critical. The minimum of 1 is
							// applied before this scaling.
							realDamage = Mathf.RoundToInt(realDamage * (1.0f + tempPetInfo.CriticalDamage * 0.01f));
							
							MonsterTextDelay((int)realDamage,false,false,true);
							
							m_pEnemyInfo.EnemyTakeDamage(realDamage,4,col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex);
						}
					}
					else{
						int tempDamage 		= Random.Range( col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMin ,  col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMax);
						int realDamage 		= GameFormulas.Instance.PetTotalDamage(tempDamage, m_pEnemyInfo.tempEnemyDEF, col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petLevel, m_pEnemyInfo.EnemyLevel);

						// A critical non-skill bullet hit multiplies damage by 1.25 +
						// CriticalDamage%. Example: 80 with CriticalDamage 20 gives 80 × 1.45 =
						// 116. The minimum of 1 is applied afterwards.
						if (tempCrit)
							realDamage = Mathf.RoundToInt(realDamage * (1.25f + tempPetInfo.CriticalDamage * 0.01f));

						if(realDamage <= 1){
							realDamage = 1;
						}
						
						
						
						MonsterTextDelay(realDamage,false,false, tempCrit);
						
						m_pEnemyInfo.EnemyTakeDamage(realDamage,3,0);
					}
				}
				else{
					if(col.name.Contains("Skill")){
						if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy != 0){
							int tempMultiplier		= 1;
							
							bool test = false;
							// Pet hits without a bullet use their own coin flip, not tempCrit. The
							// flip sets test, which is passed as the last flag of
							// MonsterTextDelay. tempMultiplier is 1 in both outcomes, so the
							// damage is not changed.
							if(Random.Range(0.0f, 1.0f) > 0.5f){
								tempMultiplier = 1;
								test = true;
							}
							
							int tempDamage 		= Random.Range( col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMin ,  col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMax);
							int realDamage 		= GameFormulas.Instance.PetTotalDamage( tempDamage + Mathf.RoundToInt(tempDamage * col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy), m_pEnemyInfo.tempEnemyDEF, col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petLevel, m_pEnemyInfo.EnemyLevel) * tempMultiplier;
							
							if(realDamage <= 1){
								realDamage = 1;
							}
							MonsterTextDelay(realDamage,false,false,test);
							
							// Skill damage from a pet without a bullet is reported with code 4 and
							// the pet's equipped index, the same as bullet skills.
							m_pEnemyInfo.EnemyTakeDamage(realDamage,4,col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex);
						}
					}
					else{
						int tempMultiplier		= 1;
						
						bool test = false;
						if(Random.Range(0.0f, 1.0f) > 0.5f){
							tempMultiplier = 1;
							test = true;
						}
						
						int tempDamage 		= Random.Range( col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMin ,  col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMax);
						int realDamage 		= GameFormulas.Instance.PetTotalDamage(tempDamage, m_pEnemyInfo.tempEnemyDEF, col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petLevel, m_pEnemyInfo.EnemyLevel) * tempMultiplier;
						
						if(realDamage <= 1){
							realDamage = 1;
						}
						MonsterTextDelay(realDamage,false,false, test);
						
						// Normal pet damage uses code 3 with index 0, the same values as the
						// bullet non-skill path.
						m_pEnemyInfo.EnemyTakeDamage(realDamage,3,0);
					}
				}
			}						
		}
		#endregion Damage by pet attack
	}
	#endregion Damaging the enemy by trigger
}
