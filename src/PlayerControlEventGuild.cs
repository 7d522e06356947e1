using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System;

public class PlayerControlEventGuild : MonoBehaviour {
	
	public enum PlayerBehaviourEvent {Attack, Walk, Jump, Hit, Dying, Idle, Clear}

	public static PlayerControlEventGuild playerControlEvent;
	public static PlayerControlEventGuild.PlayerBehaviourEvent playerBehaviourEvent;
	[HideInInspector]
	public SkeletonAnimation player;

	public SkeletonAnimation Revive;

	[SerializeField] SkeletonAnimation HitEffect;
	[SerializeField] GameObject playerTextPosition;
	[SerializeField] float speedCameraShake = 0;
	[SerializeField] float amountCameraShake = 0;

	public GameObject petFollowGround;
	public GameObject petFollowMidAir;
	public GameObject petFollowAir;

	void Awake()
	{
		player = transform.GetComponent<SkeletonAnimation>();

		#if PHOTON_MULTIPLAYER
		if(!PhotonNetwork.connected || (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine))
			playerControlEvent = this;
		#else
		playerControlEvent = this;
		#endif
	}

	private GameObject damageReference;

	private ControllerScreen controllerScreen;
	void Start()
	{
		#if PHOTON_MULTIPLAYER
		if(!PhotonNetwork.connected || (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine))
		{
		#endif

			controllerScreen = GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>();	
			playerBehaviourEvent = PlayerBehaviourEvent.Idle;
			this.damageReference = GameObject.FindWithTag("DamageReference");

		#if PHOTON_MULTIPLAYER
		}
		#endif

	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag.Equals("DamagePet"))
		{
			if (col.GetComponent<EnemyBulletDamage>() != null)
			{
				if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer)
				{
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer = false;
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuff();
				}
			}
			else
			{
				if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer)
				{
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer = false;
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuff();
				}
			}
		}
	}
	void OnTriggerExit(Collider col)
	{
		if (col.tag.Equals("DamagePet"))
		{
			if (col.GetComponent<EnemyBulletDamage>() != null)
			{
				if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer = true;
			}
			else
			{
				if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isPetWillBuffPlayer = true;
			}
		}
	}

	public void PlayerDodgeDamage()
	{
		GameObject temp;

		if(EnemySpawn.enemySpawn.damageTextAnimPool.Count > 0)
		{
			temp = EnemySpawn.enemySpawn.damageTextAnimPool[0];
			temp.SetActive(true);
			EnemySpawn.enemySpawn.damageTextAnimPool.RemoveAt(0);
		}
		else
		{
			temp = Instantiate
			(
				AssetBundleLoader.Instance.GetAssetBundleUiPrefab(url: "https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", version: GameInformation.uiPrefabBundleVersion, assetName: "DamageText"),
				transform.position,
				Quaternion.identity
			);
		}

		temp.GetComponent<EnemyShowText>().DamageCounter.color = Color.red;
		temp.transform.position = playerTextPosition.transform.position;
		temp.GetComponent<EnemyShowText>().DamagePlayAnim(45, 0);
		temp.GetComponent<EnemyShowText>().DamageCounter.text = "Miss";

		GeneratorParent.forestGenerator.MissX5Count++;
		if (GeneratorParent.forestGenerator.MissX5Count == 5)
		{
			GeneratorParent.forestGenerator.isMissX5Counter += 1;
			GeneratorParent.forestGenerator.MissX5Count = 0;
		}
	}

	public void PlayerAbsorbDamage()
	{
		GameObject temp;

		if (EnemySpawn.enemySpawn.damageTextAnimPool.Count > 0)
		{
			temp = EnemySpawn.enemySpawn.damageTextAnimPool[0];
			temp.SetActive(true);
			EnemySpawn.enemySpawn.damageTextAnimPool.RemoveAt(0);
		}
		else
		{
			temp = Instantiate
			(
				AssetBundleLoader.Instance.GetAssetBundleUiPrefab(url: "https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", version: GameInformation.uiPrefabBundleVersion, assetName: "DamageText"),
				transform.position,

				Quaternion.identity
			);
		}

		temp.GetComponent<EnemyShowText>().DamageCounter.color = Color.white;
		temp.transform.position = playerTextPosition.transform.position;
		temp.GetComponent<EnemyShowText>().DamagePlayAnim(50, 0);
		temp.GetComponent<EnemyShowText>().DamageCounter.text = "Absorb";
	}

	public void InstantiateDamageText(int totalEnemyDamage)
	{
		GameObject temp;

		if (EnemySpawn.enemySpawn.damageTextAnimPool.Count > 0)
		{
			temp = EnemySpawn.enemySpawn.damageTextAnimPool[0];
			temp.SetActive(true);
			EnemySpawn.enemySpawn.damageTextAnimPool.RemoveAt(0);
		}
		else
		{
			temp = Instantiate
			(
				AssetBundleLoader.Instance.GetAssetBundleUiPrefab(url: "https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", version: GameInformation.uiPrefabBundleVersion, assetName: "DamageText"),
				transform.position,
				Quaternion.identity
			);
		}

		temp.GetComponent<EnemyShowText>().DamageCounter.color = Color.red;
		temp.transform.position = playerTextPosition.transform.position;
		temp.GetComponent<EnemyShowText>().DamagePlayAnim(45, 0);
		temp.GetComponent<EnemyShowText>().DamageCounter.text = totalEnemyDamage.ToString();
	}

	public void PlayerTakeDamage(int totalEnemyDamage, bool isHitFront)
	{
		if (totalEnemyDamage <= 1)
			totalEnemyDamage = 1;

		if(!GameInformation.IsCompanionEquipTutorialDone)
			totalEnemyDamage = 1;
		
		if (!controllerScreen.IsUseSkill && !controllerScreen.IsUseSpecialCombo &&  PlayerController.playerController.controller.isGrounded)
		{
			playerBehaviourEvent = PlayerControlEventGuild.PlayerBehaviourEvent.Hit;
			PlayerController.playerController.velocity = Vector3.zero;
			PlayerController.playerController.isPressJump = false;
		}

		PlayerController.playerController.isHitPassed = false;
		controllerScreen.IsAerialAttack = false;		
		PlayerController.playerController.groundAttackCount = 1;

		instantiateHitEffect("Attack Splash");

		#if PHOTON_MULTIPLAYER
		if(PhotonNetwork.connected)
		{
			transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateHitEffect", PhotonTargets.Others, "Attack Splash", transform.parent.GetComponent<PhotonView>().viewID);
		}
		#endif

		GeneratorParent.forestGenerator.redScreen.AnimationName = "empty";
		GeneratorParent.forestGenerator.RedScreenAnim();

		InstantiateDamageText(totalEnemyDamage);

		#if PHOTON_MULTIPLAYER
		if(PhotonNetwork.connected)
		{
			transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID, "TakeDamage", totalEnemyDamage);
		}
		#endif

		GameInformation.CurHp -= totalEnemyDamage;

		#if PHOTON_MULTIPLAYER
		if(PhotonNetwork.connected)
		{
			PlayerController.playerController.playerHp = GameInformation.CurHp;
		}
		#endif

		GeneratorParent.forestGenerator.isNoTakenDamage = 0;
		GeneratorParent.forestGenerator.MissX5Count = 0;
		GeneratorParent.forestGenerator.HpSliderChange();

		if(GameInformation.CurHp > 0 && !controllerScreen.IsUseSkill && !controllerScreen.IsUseSpecialCombo && PlayerController.playerController.controller.isGrounded)
		{
			if (PlayerController.playerController.controller.isGrounded)
			{
				if (isHitFront)
				{
					StopAllCoroutines();

					PlayerController.playerController.player.state.TimeScale = 2;
					PlayerController.playerController.player.state.SetAnimation(0, "[Battle] Hit 1 BACKUP", false);
					#if PHOTON_MULTIPLAYER
					if(PhotonNetwork.connected)
					{	
						transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Hit 1 BACKUP", 2f, PlayerController.playerController.CharacterType + "BattleHit", GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
					}
					#endif

					StartCoroutine(CompleteHitAnim("[Battle] Hit 1 BACKUP", 3f));
				}
				else
				{
					StopAllCoroutines();
					
					if(PlayerController.playerController.player.skeletonDataAsset.name != PlayerController.playerController.CharacterType + "BattleHit")
					{
						PlayerController.playerController.originalFlipX = PlayerController.playerController.player.skeleton.FlipX;

						PlayerController.playerController.player.state.SetAnimation(0, "empty", false);

						if (PlayerController.playerController.skelData.Find(x => x.name.Equals(PlayerController.playerController.CharacterType + "BattleHit")) == null)
						{
							PlayerController.playerController.tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(url: "https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", version: GameInformation.forestSkeletonDataAssetBundleVersion, assetName: PlayerController.playerController.CharacterType + "BattleHit"));

							PlayerController.playerController.tempSkelData.name = PlayerController.playerController.tempSkelData.name.Substring(0, PlayerController.playerController.tempSkelData.name.Length - 7);

							PlayerController.playerController.skelData.Add(PlayerController.playerController.tempSkelData);
						}

						PlayerController.playerController.player.skeletonDataAsset = PlayerController.playerController.skelData.Find(x => x.name.Equals(PlayerController.playerController.CharacterType + "BattleHit"));
						PlayerController.playerController.player.Initialize(true);

						PlayerController.playerController.ChangeArmor(GameInformation.CharacterPlayer);

						PlayerController.playerController.player.skeleton.FlipX = PlayerController.playerController.originalFlipX;
					}

					PlayerController.playerController.player.state.TimeScale = 1.5f;
					PlayerController.playerController.player.state.SetAnimation(0, "[Battle] Hit 2 BACKUP", false);
					#if PHOTON_MULTIPLAYER
					if(PhotonNetwork.connected)
					{	
						transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Hit 2 BACKUP", 1.5f, PlayerController.playerController.CharacterType + "BattleHit", GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
					}
					#endif

					StartCoroutine(CompleteHitAnim("[Battle] Hit 2 BACKUP", 3f));
				}
			}
			else
			{
				PlayerController.playerController.gravity = 500;
				PlayerController.playerController.isHit3 = true;
				StopAllCoroutines();
				PlayerController.playerController.player.state.SetAnimation(0, "empty", false);
				PlayerController.playerController.player.state.TimeScale = 1f;
				PlayerController.playerController.player.state.SetAnimation(0, "[Battle] Hit 3", false);
				#if PHOTON_MULTIPLAYER
				if(PhotonNetwork.connected)
				{	
					transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Hit 3", 1f, PlayerController.playerController.CharacterType + "BattleHit", GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
				}
				#endif

				StartCoroutine(CompleteHitAnim("[Battle] Hit 3", 1f));
			}
			SoundManager.Instance.PlaySFX ((GameInformation.CharacterPlayer).ToString() + "_Damage", false, 0f, 1f, -1f);
		}
		else if(GameInformation.CurHp <= 0f)
		{
			SoundManager.Instance.PlaySFX((GameInformation.CharacterPlayer).ToString() + "_Die", false, 0f, 1f, -1f);

			controllerScreen.IsDying = true;
			GeneratorParent.forestGenerator.isDelayReviveDone = false;
			GetComponent<CapsuleCollider>().enabled = false;

			PlayerController.playerController.player.state.SetAnimation(0, "empty", false);
			PlayerController.playerController.player.state.TimeScale = 1f;
			PlayerController.playerController.player.state.SetAnimation(0, "[Battle] Dying", false);
			#if PHOTON_MULTIPLAYER
			if(PhotonNetwork.connected)
			{	
				transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Dying", 1f, PlayerController.playerController.CharacterType + "BattleDying", GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
			}
			#endif
			StartCoroutine(CompleteHitAnim("[Battle] Dying", 1f));

			Camera.main.transform.localPosition = new Vector3(0, 3.5f, 0);
			Camera.main.orthographicSize = 7.5f;
			if(GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0)
			{
				GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
				GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).gameObject.SetActive(false);
				EnemySpawn.enemySpawn.PetCutscenePool.Add(GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).gameObject);
				GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).parent = null;
			}

			for(int a = 0; a < GeneratorParent.forestGenerator.petForestEquipped.Count; a ++)
			{
				GeneratorParent.forestGenerator.petForestEquipped[a].GetComponent<Pet_ControlEvent>().PlayerDead();
			}

			if(isHitFront)
			{
				if(GetComponent<SkeletonAnimation>().skeleton.FlipX == true)
				{										
					transform.parent.localScale = new Vector3(Mathf.Abs(transform.parent.localScale.x) * -1, transform.parent.localScale.y, transform.parent.localScale.z);
					#if PHOTON_MULTIPLAYER
					if(PhotonNetwork.connected)
					{	
						transform.parent.GetComponent<PhotonView>().RPC("PlayerLocalScale", PhotonTargets.Others, transform.parent.localScale, transform.parent.GetComponent<PhotonView>().viewID);
					}
					#endif
					GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
				}
			}
			else
			{
				if(GetComponent<SkeletonAnimation>().skeleton.FlipX == false)
				{	
					transform.parent.localScale = new Vector3(Mathf.Abs(transform.parent.localScale.x) * -1, transform.parent.localScale.y, transform.parent.localScale.z);
					#if PHOTON_MULTIPLAYER
					if(PhotonNetwork.connected)
					{	
						transform.parent.GetComponent<PhotonView>().RPC("PlayerLocalScale", PhotonTargets.Others, transform.parent.localScale, transform.parent.GetComponent<PhotonView>().viewID);
					}
					#endif
					GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
				}
			}
			if (PlayerController.playerController.controller.isGrounded)
			{
				PlayerDyingAnimation(true);
				#if PHOTON_MULTIPLAYER
				if(PhotonNetwork.connected)
				{	
					transform.parent.GetComponent<PhotonView>().RPC("PlayerDyingAnimation", PhotonTargets.Others, true, transform.parent.GetComponent<PhotonView>().viewID);
				}
				#endif
			}
			else
			{
				PlayerDyingAnimation(false);
				#if PHOTON_MULTIPLAYER
				if(PhotonNetwork.connected)
				{	
					transform.parent.GetComponent<PhotonView>().RPC("PlayerDyingAnimation", PhotonTargets.Others, false, transform.parent.GetComponent<PhotonView>().viewID);
				}
				#endif
			}
			CameraShake.cameraShake.cameraShakeAnim.Stop();

			#if PHOTON_MULTIPLAYER
			if(!PhotonNetwork.connected)
			#endif
			{
				GeneratorParent.forestGenerator.SlowMotionWhenDying();
			}
		}
		else if(!PlayerController.playerController.controller.isGrounded && !GetComponent<Animation>().IsPlaying("PlayerHitAir"))
		{
			GetComponent<Animation>().Play("PlayerHitAir");
		}
	}


	public void PlayerDyingAnimation(bool isGrounded)
	{
		if(isGrounded)
		{
			if(!GetComponent<Animation>().IsPlaying("PlayerDyingGround"))
			{
				GetComponent<Animation>().Play("PlayerDyingGround");
			}
		}
		else
		{
			if(!GetComponent<Animation>().IsPlaying("PlayerDyingAir"))
			{
				GetComponent<Animation>().Play("PlayerDyingAir");
			}
		}
	}

	public void instantiateHitEffect(string skillName)
	{
		HitEffect.AnimationName = null;
		HitEffect.AnimationName = skillName;

	}

	private String BattleDying= "[Battle] Dying";
	public IEnumerator CompleteHitAnim(string DoneAnim, float divisor, float addTime = 0f)
	{
		yield return new WaitForSeconds((GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true)).FindAnimation(DoneAnim).duration / divisor + addTime);
		if(DoneAnim != "[Battle] Guard")
		{
			PlayerController.playerController.isHit3 = false;
			playerBehaviourEvent = PlayerBehaviourEvent.Idle;
			HitEffect.AnimationName = "Empty";

			if(GameInformation.isAutoPlay && !controllerScreen.IsUseCombo)
			{
				PlayerController.playerController.isReadyAttackAutoPlay = true;
				PlayerController.playerController.randomToAttackAgainAutoPlay = true;
			}

			if (DoneAnim == BattleDying)
			{
				GeneratorParent.forestGenerator.ChatBtn.gameObject.SetActive(false);

				GeneratorParent.forestGenerator.GameOver();

			}
			if (DoneAnim == "[Battle] Revive")
			{
				GetComponent<CapsuleCollider>().enabled = true;
				controllerScreen.IsDying = false;

				if(GameInformation.MonsterNeedToKill > 0)
				{
					GeneratorParent.forestGenerator.ChatBtn.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			PlayerController.playerController.isGuardCompleteAnim = true;
		}
	}

	public IEnumerator CompleteReviveAnim(string DoneAnim)
	{
		Revive.AnimationName = "Revive";

		#if PHOTON_MULTIPLAYER
		if(PhotonNetwork.connected)
		{
			transform.parent.GetComponent<PhotonView>().RPC("PlayerRevive", PhotonTargets.Others, "Revive", transform.parent.GetComponent<PhotonView>().viewID);
		}
		#endif

		yield return new WaitForSeconds((GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true)).FindAnimation(DoneAnim).duration);
		Revive.AnimationName = "empty";

		#if PHOTON_MULTIPLAYER
		if(PhotonNetwork.connected)
		{
			transform.parent.GetComponent<PhotonView>().RPC("PlayerRevive", PhotonTargets.Others, "empty", transform.parent.GetComponent<PhotonView>().viewID);
		}
		#endif
	}

	public int AutoPlayRandomAttack()
	{
		int random = UnityEngine.Random.Range(1, 11);

		List<int> availableSkillSlot = new List<int>();

		//random skill or normal attack
		if(random == 1)
		{
			for(int a = 0; a < 4; a ++)
			{
				if(SkillsDataHandler.Instance.EquippedSkillsSlotList[a].SkillSlotState == SkillsSlot.SlotState.FULL)
				{
					//skill not in cooldown anymore
					if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillSlotTimer[a] <= 0)
					{
						availableSkillSlot.Add(a);
					}
				}
			}

			if(availableSkillSlot.Count > 0)
			{
				int random1 = UnityEngine.Random.Range(0, availableSkillSlot.Count);
				return availableSkillSlot[random1];
			}
		}

		return 4;
	}

}
