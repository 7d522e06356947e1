/*
 * Handles the local player's reactions to combat: taking damage, showing pooled floating damage,
 * miss and absorb text, and playing hit, dying and revive animations. It also arms and fires pet
 * buffs on trigger contact. Awake and Start act only for an offline player, or a networked player
 * whose parent PhotonView is owned here, so the static instance and the pools belong to that
 * player. PlayerTakeDamage drives most of the flow: it adjusts the damage, updates shared state on
 * PlayerController and GeneratorParent, then starts CompleteHitAnim, which waits out the animation
 * and resets state. When Photon is connected, each visible change is sent to the other clients by
 * RPC on the parent's PhotonView.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Animation = UnityEngine.Animation;

public class PlayerControlEvent : MonoBehaviour {

	/// <summary>
	/// Static handle to the locally controlled instance, set in Awake for the object that passes
	/// the ownership check.
	/// </summary>
	public static PlayerControlEvent playerControlEvent;

	/// <summary>
	/// Shared behaviour state. Here it is set to Hit when a grounded stagger lands, and back to
	/// Idle in Start and when a non-guard hit animation finishes.
	/// </summary>
	public static PlayerBehaviourEvent playerBehaviourEvent;
	
	public enum PlayerBehaviourEvent
	{
		Attack,
		Walk,
		Jump,
		Hit,
		Dying,
		Idle,
		Clear
	}

	// Hit Effect
	[SerializeField]
	SkeletonAnimation HitEffect;
	[SerializeField]
	GameObject playerTextPosition;
	
	[SerializeField]
	float speedCameraShake;
	[SerializeField]
	float amountCameraShake;
	
	public SkeletonAnimation Revive;
	public GameObject petFollowGround;
	public GameObject petFollowMidAir;
	public GameObject petFollowAir;
	GameObject damageReference;
	
	/// <summary>
	/// CompleteHitAnim compares against this to call GameOver, so it must match the name passed in
	/// the dying branch of PlayerTakeDamage.
	/// </summary>
	private string BattleDying = "[Battle] Dying";
	
	private ControllerScreen controllerScreen;
	
	/// <summary>
	/// When true, the next grounded stagger plays a Hit 3 variant instead of the normal hit, and
	/// clears this flag; this class only ever clears it.
	/// </summary>
	public bool FallDownCount {get; set;}

	void Awake() {
		// Offline, or online with the parent's PhotonView owned by this client. With Photon
		// connected, the parent must carry a PhotonView for this check to run.
		if (!PhotonNetwork.connected || PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine )
			playerControlEvent = this;
	}
	// Use this for initialization
	void Start () {
		if (!PhotonNetwork.connected || PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
		{
			// PlayerTakeDamage and the completion coroutines read controllerScreen, so they rely
			// on this Start having run on the owning instance with GeneratorParent.forestGenerator
			// already set.
			controllerScreen = GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>();

			playerBehaviourEvent = PlayerBehaviourEvent.Idle;

			damageReference = GameObject.FindWithTag("DamageReference");

			// Both pools are created with 10 entries. The text methods below place text in the
			// first null slot of m_pCheckDamageText.
			MemoryPool_DamageText _DamageText = MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance;
			_DamageText.Create ( 10, "MemoryPool_DamageText");


			MemoryPool_Sound _Sound = MemoryPool<MemoryPool_Sound , AudioSource>.Instance;
			_Sound.Create ( 10, "MemoryPool_Sound" );
		}
	}

	/// <summary>
	/// A DamagePet collider is either a bullet with EnemyBulletDamage, whose bullet leads back to
	/// the PetDamage, or the PetDamage object itself. Both routes reach the owning companion's
	/// Pet_ControlEvent.
	/// </summary>
	void OnTriggerEnter(Collider col) {
		if ( col.tag.Equals("DamagePet"))
		{
			if ( col.GetComponent<EnemyBulletDamage>()!=null)
			{
					// A pending buff is used up once: isPetWillBuffPlayer is cleared before
					// CheckBuff, so entering again does nothing until OnTriggerExit arms it again.
					if(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer)
					{
						col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer = false;
						col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuff();
					}
			}
			else if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer)
			{
				col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer = false;
				col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuff();
			}
		}
	}
	
	/// <summary>
	/// On leaving the area, a companion whose isSkillAOEOnAndOff is true arms the buff again, so
	/// the next entry applies it.
	/// </summary>
	void OnTriggerExit(Collider col) {
		if ( col.tag.Equals("DamagePet"))
		{
			if ( col.GetComponent<EnemyBulletDamage>()!=null)
			{
				if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
				{
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer = true;
				}
			}
			else if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
			{
				col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer = true;
			}

		}

	}

	/// <summary>
	/// Reclaims whatever RemoveItem frees, then puts a Miss text at the player's text anchor in the
	/// first empty slot. If no slot is empty, nothing is shown.
	/// </summary>
	public void PlayerDodgeDamage()
	{
		MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.RemoveItem();
		
		for(int i=0; i< MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
		{
			
			if(MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
			{
				MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.NewItem ( playerTextPosition.transform.position, "Miss");
				break;
			}
		}
	}

	/// <summary>
	/// Same free-slot search as PlayerDodgeDamage, with an Absorb label that is also styled and
	/// animated.
	/// </summary>
	public void PlayerAbsorbDamage()
	{
		MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.RemoveItem();

		for(int i=0; i< MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
		{
			
			if(MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
			{
				MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.NewItem ( playerTextPosition.transform.position, "Absorb");
				// Uses the same index i in m_arrTarget, so the two pool arrays must line up slot
				// for slot. The text is made white, snapped to the anchor and played with
				// DamagePlayAnim(50, 0).
				MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_arrTarget[i].DamageCounter.color = Color.white;
				MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_arrTarget[i].transform.position = playerTextPosition.transform.position;

				MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_arrTarget[i].DamagePlayAnim( 50, 0);

				break;
			}
		}
	}

	/// <summary>
	/// Same free-slot search, but NewItem gets the numeric damage instead of a label.
	/// </summary>
	public void InstantiateDamageText(int totalEnemyDamage)
	{
		MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.RemoveItem();
		for(int i=0; i< MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
		{
			
			if(MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
			{
				MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText , EnemyShowText>.Instance.NewItem ( playerTextPosition.transform.position, totalEnemyDamage);

				break;
			}
		}
	}
	
	/// <summary>
	/// Applies one hit to the local player. isHitFront chooses the hit animation and, on death,
	/// which way the body ends up facing.
	/// </summary>
	public void PlayerTakeDamage(int totalEnemyDamage, bool isHitFront) 
	{
		// Damage is raised to at least 1, so 0 or -5 become 1.
		if (totalEnemyDamage <= 1) {
			totalEnemyDamage = 1;
		}

		// Until the companion equip tutorial is done, damage is forced to 1, or to 0 once HP is at
		// or below 20% of max. Example: with MaxHp 500 the threshold is 100, so at CurHp 101 a hit
		// takes 1 and later hits take 0.
		if (!GameInformation.IsCompanionEquipTutorialDone) {
			if (GameInformation.CurHp <= GameInformation.MaxHp * 0.2f) {
				totalEnemyDamage = 0;
			} else {
				totalEnemyDamage = 1;
			}
		}

		// A stagger happens only on the ground and outside skills and special combos. It zeroes
		// movement and cancels a pending jump.
		if (!controllerScreen.IsUseSkill && !controllerScreen.IsUseSpecialCombo && PlayerController.playerController.controller.isGrounded) {
			playerBehaviourEvent = PlayerBehaviourEvent.Hit;
			PlayerController.playerController.velocity = Vector3.zero;
			PlayerController.playerController.isPressJump = false;
		}
		
		// These resets run on every hit, whether the player staggers or not.
		PlayerController.playerController.isHitPassed = false;
		controllerScreen.IsAerialAttack = false;
		PlayerController.playerController.groundAttackCount = 1;

		// instantiate hit effect
		instantiateHitEffect("Attack Splash");
		// Other clients replay the splash on the copy identified by this view id.
		if(PhotonNetwork.connected)
			transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateHitEffect" , PhotonTargets.Others , "Attack Splash" , transform.parent.GetComponent<PhotonView>().viewID);
		
		GeneratorParent.forestGenerator.redScreen.AnimationName = "empty";
		GeneratorParent.forestGenerator.RedScreenAnim();
		
		// instantiate damage text
		InstantiateDamageText(totalEnemyDamage);
		if(PhotonNetwork.connected)
			transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText" , PhotonTargets.Others , transform.parent.GetComponent<PhotonView>().viewID , "TakeDamage" , totalEnemyDamage);
		
		// taken damage
		GameInformation.CurHp -= totalEnemyDamage;
		
		// Only networked games copy HP into the controller's playerHp.
		if(PhotonNetwork.connected)
			PlayerController.playerController.playerHp = GameInformation.CurHp;
		
		// reset
		GeneratorParent.forestGenerator.isNoTakenDamage = 0;
		GeneratorParent.forestGenerator.MissX5Count = 0;
		
		GeneratorParent.forestGenerator.HpSliderChange();
		
		// Alive and able to stagger: play a hit animation. HP at 0 or below: run the death
		// sequence. Alive but unable to stagger: only the air hit clip may play.
		if(GameInformation.CurHp > 0 && !controllerScreen.IsUseSkill && !controllerScreen.IsUseSpecialCombo && PlayerController.playerController.controller.isGrounded)
		{
				if(PlayerController.playerController.controller.isGrounded == true)
				{
					if (isHitFront) 
					{
						// Cancels any pending CompleteHitAnim from an earlier hit, so its reset to
						// Idle cannot cut this hit short. It also stops every other coroutine
						// running on this component.
						StopAllCoroutines();
						// Front hit: Hit 3 after a fall-down, otherwise Hit 1 BACKUP, both at
						// TimeScale 2.
						if ( FallDownCount)
						{
							FallDownCount = false;
							PlayerController.playerController.player.state.TimeScale = 2f;
							PlayerController.playerController.player.state.SetAnimation(0, "[Battle] Hit 3", false);
							
							// Remote clients get the same animation, speed, skeleton name and
							// character, keyed by this view id.
							if(PhotonNetwork.connected)
								transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim" , PhotonTargets.Others , false , 
									                                                "[Battle] Hit 3" , 
									                                                2f , SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle) , 
									                                                GameInformation.CharacterPlayer , transform.parent.GetComponent<PhotonView>().viewID );
							
							// The wait is duration / 3 + 0. Example: a 1.2 s clip at TimeScale 2
							// plays for 0.6 s, but the reset to Idle comes after 0.4 s.
							StartCoroutine(CompleteHitAnim("[Battle] Hit 3", 3f , 0f));
						}
						else
						{

							PlayerController.playerController.player.state.TimeScale = 2f;
							PlayerController.playerController.player.state.SetAnimation(0, 
							                                                            "[Battle] Hit 1 BACKUP", false);
		
							if(PhotonNetwork.connected)
								transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim" , PhotonTargets.Others , false , 
								                                                "[Battle] Hit 1 BACKUP", 
								                                                2f , SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle) , 
								                                                GameInformation.CharacterPlayer , transform.parent.GetComponent<PhotonView>().viewID );

							StartCoroutine(CompleteHitAnim(  "[Battle] Hit 1 BACKUP", 3f , 0f));
						}
					}
					else
					{
						StopAllCoroutines();
						// Back hit: Hit 3 Recover after a fall-down, otherwise Hit 2 BACKUP at
						// TimeScale 1.5.
						if ( FallDownCount)
						{
							FallDownCount = false;
							PlayerController.playerController.player.state.TimeScale = 2f;
							PlayerController.playerController.player.state.SetAnimation(0, "[Battle] Hit 3 Recover", false);
							
							if(PhotonNetwork.connected)
								transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim" , PhotonTargets.Others , false , 
									                                                "[Battle] Hit 3 Recover" , 
									                                                2f , SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle) , 
									                                                GameInformation.CharacterPlayer , transform.parent.GetComponent<PhotonView>().viewID );
							
							StartCoroutine(CompleteHitAnim("[Battle] Hit 3 Recover", 3f , 0f));
						}
						else
						{
							PlayerController.playerController.player.state.TimeScale = 1.5f;
							PlayerController.playerController.player.state.SetAnimation(0, 
							                                                            "[Battle] Hit 2 BACKUP", false);

							if(PhotonNetwork.connected)
								transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim" , PhotonTargets.Others , false , 
								                                                "[Battle] Hit 2 BACKUP" , 
								                                                1.5f , SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle) , 
								                                                GameInformation.CharacterPlayer , transform.parent.GetComponent<PhotonView>().viewID );
													
							StartCoroutine(CompleteHitAnim( "[Battle] Hit 2 BACKUP", 3f , 0f));
						}
					}
				}
				else
				{
					PlayerController.playerController.gravity = 500f;
					PlayerController.playerController.isHit3 = true;
					
					StopAllCoroutines();
					PlayerController.playerController.player.state.TimeScale = 1f;
					PlayerController.playerController.player.state.SetAnimation(0, "[Battle] Hit 3", false);
					
					if(PhotonNetwork.connected)
						transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim" , PhotonTargets.Others , false , 
							                                                "[Battle] Hit 3" , 
							                                                1f , SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle) , 
							                                                GameInformation.CharacterPlayer , transform.parent.GetComponent<PhotonView>().viewID );
					
					StartCoroutine(CompleteHitAnim( "[Battle] Hit 3", 1f , 0f));
				}

				// Puts the player into battle, or restarts the battle timer if already battling.
				// The coroutine completes in its first step.
				StartCoroutine ( OnBattlingPlayer(false) );
				// The sound clip name is the character enum's text plus _Damage.
				MemoryPool<MemoryPool_Sound , AudioSource>.Instance.NewItem (GameInformation.CharacterPlayer.ToString()+"_Damage");

		}else if(GameInformation.CurHp <= 0){

				// Death flags dying, holds revive until GeneratorParent clears the delay, and
				// turns off the capsule collider. The collider stays off until a Revive animation
				// completes through CompleteHitAnim.
				MemoryPool<MemoryPool_Sound , AudioSource>.Instance.NewItem (GameInformation.CharacterPlayer.ToString()+"_Die");

				controllerScreen.IsDying = true;
				
				GeneratorParent.forestGenerator.isDelayReviveDone = false;
			
				GetComponent<CapsuleCollider>().enabled = false;
				
				PlayerController.playerController.player.state.TimeScale = 1f;
				PlayerController.playerController.player.state.SetAnimation(0, "[Battle] Dying", false);

				// OthersBuffered also delivers the dying animation to clients that join later,
				// unlike the other animation RPCs here.
				if(PhotonNetwork.connected)
					transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim" , PhotonTargets.OthersBuffered , false , 
								"[Battle] Dying" , 1f , 
								SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle) , 
								GameInformation.CharacterPlayer , transform.parent.GetComponent<PhotonView>().viewID );
				
				// A divisor of 1 waits the full Dying clip. After that, CompleteHitAnim matches
				// BattleDying and calls GameOver.
				StartCoroutine(CompleteHitAnim( "[Battle] Dying", 1f , 0f));

				// The main camera moves to a fixed offset and zoom for the death view.
				Camera.main.transform.localPosition = new Vector3(0, 3.5f, 0f);
				Camera.main.orthographicSize = 7.5f;
			
			// If a pet cutscene is showing, its first child is hidden, handed back to EnemySpawn's
			// PetCutscenePool and detached from the canvas.
			if (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0)
			{
				GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
				GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).gameObject.SetActive(false);
				EnemySpawn.enemySpawn.PetCutscenePool.Add (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).gameObject);
				GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).parent = null;
			}

			// Each equipped forest pet is told the player died.
			for (int i = 0; i < GeneratorParent.forestGenerator.petForestEquipped.Count; i++) {
				GeneratorParent.forestGenerator.petForestEquipped [i].GetComponent<Pet_ControlEvent>().PlayerDead();
			}

				// Turns the body toward the hit: a front hit ends with FlipX false and a back hit
				// with FlipX true. Whenever FlipX changes, the parent's x scale is made negative
				// and sent to the other clients.
				if (isHitFront) {
				if (GetComponent<SkeletonAnimation>().skeleton.FlipX == true) {
					transform.parent.localScale = new Vector3 (Mathf.Abs (transform.parent.localScale.x) * -1, transform.parent.localScale.y, transform.parent.localScale.z);
					if (PhotonNetwork.connected)
						transform.parent.GetComponent<PhotonView> ().RPC ("PlayerLocalScale", PhotonTargets.Others, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
					
					GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
				}
				} else {
				if (GetComponent<SkeletonAnimation>().skeleton.FlipX == false) {
					transform.parent.localScale = new Vector3 (Mathf.Abs (transform.parent.localScale.x) * -1, transform.parent.localScale.y, transform.parent.localScale.z);
					if (PhotonNetwork.connected)
						transform.parent.GetComponent<PhotonView> ().RPC ("PlayerLocalScale", PhotonTargets.Others, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
					
					GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
				}
				}

				// Only the grounded case has a clip in PlayerDyingAnimation. The false call plays
				// nothing locally but is still sent to remote clients.
				if (PlayerController.playerController.controller.isGrounded) {
				PlayerDyingAnimation(true);
				
				if (PhotonNetwork.connected)
					transform.parent.GetComponent<PhotonView>().RPC("PlayerDyingAnimation" , PhotonTargets.Others , true , transform.parent.GetComponent<PhotonView>().viewID);
				} else {
				PlayerDyingAnimation(false);
				
				if (PhotonNetwork.connected)
					transform.parent.GetComponent<PhotonView>().RPC("PlayerDyingAnimation" , PhotonTargets.Others , false , transform.parent.GetComponent<PhotonView>().viewID);
				}
				
				// Stops the camera shake animation before the death sequence continues.
				CameraShake.cameraShake.cameraShakeAnim.Stop();

				// Offline only: hides the forest HUD and starts the slow motion.
				if (!PhotonNetwork.connected) {
					UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel").gameObject.SetActive(false);
					GeneratorParent.forestGenerator.SlowMotionWhenDying();
				}
		} else {
			// An airborne hit that cannot stagger plays PlayerHitAir on the legacy Animation
			// component, unless that clip is already playing.
			if(!PlayerController.playerController.controller.isGrounded && GetComponent<Animation>().IsPlaying("PlayerHitAir") == false)
				GetComponent<Animation>().Play("PlayerHitAir");
		}
	}

	/// <summary>
	/// Finishes in a single step, so it behaves like a plain method. The first call enters battle
	/// with the timer at 0. Later calls with fromUpdate false restart the timer, and a call with
	/// fromUpdate true ends battle once onBattleTimer reaches 3.
	/// </summary>
	public IEnumerator OnBattlingPlayer(bool fromUpdate = false)
	{
		if (!PlayerController.playerController.isBattling) {
			PlayerController.playerController.isBattling = true;
			PlayerController.playerController.onBattleTimer = 0;
		} else {				
			if (fromUpdate) {
				if (PlayerController.playerController.onBattleTimer >= 3f) {
					PlayerController.playerController.isBattling = false;
				}
			} else {
				PlayerController.playerController.onBattleTimer = 0;
			}
		}
		yield break;
	}

	public void PlayerDyingAnimation(bool isGrounded)
	{
		if(isGrounded)
		{
			if(GetComponent<Animation>().IsPlaying("PlayerDyingGround")==false)
				GetComponent<Animation>().Play("PlayerDyingGround");
		}
	}
	
	public void instantiateHitEffect(string skillName)
	{
		// Clearing the name first means assigning the same skill name again still counts as a
		// change, so a repeated hit effect replays.
		HitEffect.AnimationName = null;
		HitEffect.AnimationName = skillName;
	}
	
	/// <summary>
	/// Waits the named clip's duration divided by divisor, plus addTime; the name must exist in
	/// this skeleton's data. Guard only sets isGuardCompleteAnim. Any other name clears isHit3,
	/// returns to Idle, blanks the hit effect and may re-arm auto-play attacks. Dying then ends the
	/// game, and Revive turns the collider back on and clears IsDying.
	/// </summary>
	public IEnumerator CompleteHitAnim(string DoneAnim, float divisor , float addTime = 0f)
	{
		yield return new WaitForSeconds(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor + addTime);

		if (DoneAnim != "[Battle] Guard")
		{
			PlayerController.playerController.isHit3 = false;
			
			playerBehaviourEvent = PlayerBehaviourEvent.Idle;
			
			HitEffect.AnimationName = "Empty";
			
			if(GameInformation.isAutoPlay && !controllerScreen.IsUseCombo)
			{
				PlayerController.playerController.isReadyAttackAutoPlay = true;
				PlayerController.playerController.randomToAttackAgainAutoPlay = true;
			}
		
			if(DoneAnim == BattleDying)
			{
				GeneratorParent.forestGenerator.GameOver();
			}

			// For Dying State
			if (DoneAnim == "[Battle] Revive")
			{
				GetComponent<CapsuleCollider>().enabled = true;
				controllerScreen.IsDying = false;
			}
		}
		else
		{
			PlayerController.playerController.isGuardCompleteAnim = true;
		}
	}

	/// <summary>
	/// Performs the same reset as CompleteHitAnim, but at once and without changing
	/// playerBehaviourEvent.
	/// </summary>
	public IEnumerator CompleteRecoverHitAnim()
	{
		PlayerController.playerController.isHit3 = false;

		HitEffect.AnimationName = "Empty";
		
		if (GameInformation.isAutoPlay && !controllerScreen.IsUseCombo) {
			PlayerController.playerController.isReadyAttackAutoPlay = true;
			PlayerController.playerController.randomToAttackAgainAutoPlay = true;
		}
		yield break;
	}

	/// <summary>
	/// Shows the revive effect locally and on other clients for the length of DoneAnim, taken from
	/// this player's skeleton, then sets it back to empty.
	/// </summary>
	public IEnumerator CompleteReviveAnim(string DoneAnim)
	{
		Revive.AnimationName = "Revive";
		
		if(PhotonNetwork.connected)
			transform.parent.GetComponent<PhotonView>().RPC("PlayerRevive" , PhotonTargets.Others , "Revive" , transform.parent.GetComponent<PhotonView>().viewID);

		yield return new WaitForSeconds(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration);
				
		
		Revive.AnimationName = "empty";
		
		if(PhotonNetwork.connected)
			transform.parent.GetComponent<PhotonView>().RPC("PlayerRevive" , PhotonTargets.Others , "empty" , transform.parent.GetComponent<PhotonView>().viewID);
	}

	/// <summary>
	/// Chooses the auto-play action. Range(1, 11) yields 1 to 10, so a roll of 1 (one time in ten)
	/// picks a random ready skill slot from 0 to 3, meaning a slot that is FULL with its timer at
	/// or below 0. On any other roll, or when no slot is ready, it returns 4.
	/// </summary>
	public int AutoPlayRandomAttack()
	{

		int randNumber = UnityEngine.Random.Range(1, 11);

		List<int> SkillReady = new List<int>();

		// 10% Activate Random Skill
		if(randNumber == 1)
		{
			for(int i=0; i<4; i++)
			{
				if(SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillSlotState == SkillsSlot.SlotState.FULL &&
				   GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillSlotTimer[i] <= 0)
				{
					SkillReady.Add ( i );
				}
			}

			if(SkillReady.Count > 0 )
			{
				int rand = UnityEngine.Random.Range(0, SkillReady.Count);
				
				return SkillReady[rand];
			}

		}

		return 4;
	}

}
