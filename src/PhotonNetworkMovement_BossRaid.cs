/*
 * Drives one networked player in the boss raid, built on Photon PUN. The owning client streams its
 * position, facing, HP and, if it is master, the monster count and boss-entrance flag. Remote
 * copies read that stream into realPosition, and FixedUpdate eases them toward it. Most methods
 * are RPCs that find the target player by PhotonView id and forward the call to that player's
 * controller on its first child, or to scene singletons such as BossGenerator and the drop screen.
 * Equipment and animation RPCs pull atlas and skeleton assets from asset bundles and apply them to
 * the target's Spine skeleton.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class PhotonNetworkMovement_BossRaid : Photon.MonoBehaviour
{
	private const string MaleAtlasAssetBundleUrl = "https://assets.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle";
	private const string FemaleAtlasAssetBundleUrl = "https://assets.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle";
	private const string SwordAtlasAssetBundleUrl = "https://assets.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle";
	private const string ForestSkeletonDataAssetBundleUrl = "https://assets.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle";

	public string playerName;
	public  Vector3 positionAtLastPacket = Vector3.zero;

	/// <summary>
	/// Spine skeleton on the first child, fetched in Awake; serialization reads and writes its
	/// FlipX.
	/// </summary>
	SkeletonAnimation character;
	string tempAnimationName;
	string origAnimationName;
	bool animationLoop;
	float animationTimescale;

	/// <summary>
	/// Latest local position received from the owner. FixedUpdate moves remote copies toward it.
	/// </summary>
	Vector3 realPosition;
	string tempLayerName;
	bool isChangePosition;

	public double currentTime;
	public double currentPacketTime;
	public double lastPacketTime;
	public double timeToReachGoal;

	public int characterType;
	public int totalJump;
	public float hpFillAmount;
	public float mpFillAmount;
	private float playerPosZ;

	private GameObject Iconobj;

	public int LookAt;

	#region SkullEffect
	private float connectionCounter;
	private float tempConnectionCounter;

	private float connectionTimer;
	private float tempConnectionTimer;

	private bool isDisconnect;
	#endregion

	void Awake()
	{
		this.tempConnectionCounter = -1f;
		this.tempLayerName = string.Empty;
		// Assumes child 0 holds the SkeletonAnimation. OnPhotonSerializeView and the equipment and
		// animation RPCs all rely on the same child layout.
		this.character = this.transform.GetChild(0).GetComponent<SkeletonAnimation>();
	}

	// Use this for initialization
	void Start()
	{
		// Only remote copies in a connected session keep a handle to the icon object under the
		// skeleton child.
		if (PhotonNetwork.connected && !photonView.isMine)
		{
			Iconobj = this.transform.GetChild(0).GetChild(0).gameObject;
			floatZ = realPosition.z;
		}

		// GetComponentInChildren returns the first MeshRenderer, and reading materials gives this
		// renderer its own material instances. Raising each render queue by 1000 (for example 3000
		// to 4000) makes the character draw after objects left on the default queues.
		Material[] mats = GetComponentInChildren<MeshRenderer>().materials;
		for (int i = 0; i < mats.Length; i++)
		{
			mats[i].renderQueue += 1000;
		}
	}

	void FixedUpdate()
	{
		// No interpolation runs before the tutorial flag is set or while offline. The owner's own
		// copy is moved by its controller, not here.
		if (!GameInformation.IsUpgradeEquipmentTutorialDone)
			return;
		if (!PhotonNetwork.connected)
			return;
		if (!photonView.isMine)
		{
            if (isDisconnect)
            {
                isDisconnect = false;
                // Snaps straight to the target once, skipping the blend, when the disconnect flag
                // is set.
                this.transform.localPosition = realPosition;
            }

			// Inside FixedUpdate, Time.deltaTime is the fixed step. At 0.02 s this closes 14% of
			// the remaining gap each step, so remote players glide rather than jump between
			// packets.
			this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, realPosition, Time.deltaTime*7);

			// If the horizontal gap is over 100 units in either direction, the lerp is dropped and
			// the copy teleports. For example, x = 0 with a target of 150 gives -150, so it snaps.
			if (this.transform.localPosition.x - realPosition.x < -100 || this.transform.localPosition.x - realPosition.x > 100)
			{
				this.transform.localPosition = realPosition;
			}
		}
	}
	private float floatZ;
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (!GameInformation.IsUpgradeEquipmentTutorialDone)
			return;

		if (!PhotonNetwork.connected)
			return;

		// Reads must mirror writes exactly in type and order: position, FlipX, HP, then the two
		// master-only values.
		if (stream.isWriting)
		{
			stream.SendNext(transform.localPosition);
			stream.SendNext(this.character.skeleton.FlipX);
			stream.SendNext(GameInformation.CurHp);

			// Only the master client appends the monster count and entrance flag. Every client
			// therefore takes these shared values from the master's stream.
			if (PhotonNetwork.isMasterClient)
			{
				stream.SendNext(GameInformation.MonsterNeedToKill);
				stream.SendNext(BossGenerator.bossGenerator.entranceComplete);
			}
		}
		else
		{
			this.realPosition = (Vector3)stream.ReceiveNext();

			this.character.skeleton.FlipX = (bool)stream.ReceiveNext();
			// Received HP goes to the PlayerControllerBoss on the skeleton child, so that
			// component must exist on remote copies.
			this.transform.GetChild(0).GetComponent<PlayerControllerBoss>().playerHp = (float)stream.ReceiveNext();
			object checkMonsterCount = stream.ReceiveNext();
			// A null fourth item is treated as the sender not being master. The entrance flag is
			// read only when the count was present, which keeps the read order matched to what was
			// written.
			if (checkMonsterCount != null)
			{
				GameInformation.MonsterNeedToKill = (int)checkMonsterCount;
				BossGenerator.bossGenerator.entranceComplete = (bool)stream.ReceiveNext();
			}
		}
	}

	[PunRPC]
	public void PlayerStartPosition(Vector3 position)
    {
		transform.position = position;
    }

	[PunRPC]
    public void PlayerSetEquipment(string pants, string shirt, string gloves, string shoes, string sword, string hair, string face, int gender, int Id)
    {
        // Helper objects are created fresh on every call. Each ChangeEquipment call receives the
        // target's skeleton, the slot, attachment and region names, and the atlas, plus this
        // component.
        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
        SlotNames slotNames = new SlotNames();
        AttachmentNames attachmentNames = new AttachmentNames();
        RegionNames regionNames = new RegionNames();

        AtlasAsset tempshirt;
        AtlasAsset tempPants;
        AtlasAsset tempGloves;
        AtlasAsset tempBoots;
        AtlasAsset tempHair;
        AtlasAsset tempFace;
		// Gender 0 selects the male bundle and male slot names; any other value takes the female
		// branch.
		if(gender == 0)
        {
            tempshirt = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(MaleAtlasAssetBundleUrl,
				GameInformation.maleAtlasAssetBundleVersion, shirt);
            tempPants = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(MaleAtlasAssetBundleUrl,
				GameInformation.maleAtlasAssetBundleVersion, pants);
            tempGloves = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(MaleAtlasAssetBundleUrl,
				GameInformation.maleAtlasAssetBundleVersion, gloves);
            tempBoots = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(MaleAtlasAssetBundleUrl,
				GameInformation.maleAtlasAssetBundleVersion, shoes);
            // Hair and face atlases are passed through Instantiate, so each player gets its own
            // copy. Clothing atlases are used directly as the loader returns them.
            tempHair = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(MaleAtlasAssetBundleUrl,
				GameInformation.maleAtlasAssetBundleVersion, hair));
            tempFace = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(MaleAtlasAssetBundleUrl,
				GameInformation.maleAtlasAssetBundleVersion, face));
            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHORTMALE, attachmentNames.SHORTMALE,
                tempPants, regionNames.SHORTMALE, this);
            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHIRTMALE, attachmentNames.SHIRTMALE,
                tempshirt, regionNames.SHIRTMALE, this);
            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.GLOVES, attachmentNames.GLOVES,
                tempGloves, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.BOOTSMALE, attachmentNames.BOOTSMALE,
                tempBoots, regionNames.BOOTSMALE, this);
			meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.male_hair_slot, attachmentNames.male_hair_attacgment,
				tempHair, regionNames.male_hair_region, this);
			meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.male_Face_slot, attachmentNames.male_Face_attachment,
				tempFace, regionNames.male_Face_region, this);
        }
        else 
        {
            tempshirt = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(FemaleAtlasAssetBundleUrl,
				GameInformation.femaleAtlasAssetBundleVersion, shirt);
            tempPants = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(FemaleAtlasAssetBundleUrl,
				GameInformation.femaleAtlasAssetBundleVersion, pants);
            tempGloves = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(FemaleAtlasAssetBundleUrl,
				GameInformation.femaleAtlasAssetBundleVersion, gloves);
            tempBoots = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(FemaleAtlasAssetBundleUrl, 
				GameInformation.femaleAtlasAssetBundleVersion, shoes);
            tempHair = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(MaleAtlasAssetBundleUrl,
				GameInformation.maleAtlasAssetBundleVersion, hair));
            tempFace = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(MaleAtlasAssetBundleUrl,
				GameInformation.maleAtlasAssetBundleVersion, face));

            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE,
                tempPants, regionNames.SHORTFEMALE, this);
            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE,
                tempshirt, regionNames.SHIRTFEMALE, this);
            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.GLOVES, attachmentNames.GLOVES,
                tempGloves, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE,
                tempBoots, regionNames.BOOTSFEMALE, this);
			meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.female_hair_slot, attachmentNames.female_hair_attacgment,
				tempHair, regionNames.female_hair_region, this);
			meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.female_Face_slot, attachmentNames.female_Face_attachment,
				tempFace, regionNames.female_Face_region, this);
        }
        // The sword atlas comes from its own bundle regardless of gender.
        AtlasAsset tempsword = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(SwordAtlasAssetBundleUrl, 
			GameInformation.swordAtlasAssetBundleVersion, sword);
        meshPartsChanger.ChangeEquipment(PhotonView.Find(Id).transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SWORD, attachmentNames.SWORD,
            tempsword, regionNames.SWORD, this);
        // In the Forest scene the player object carries PlayerController; elsewhere it carries
        // PlayerControllerBoss. The chosen atlases are stored on whichever one this scene uses.
        if (GameInformation.SceneName == "Forest")
		{
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().ShirtAtlas = tempshirt;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().ShortAtlas = tempPants;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().GlovestAtlas = tempGloves;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().BootsAtlas = tempBoots;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().SwordAtlas = tempsword;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().HairAtlas = tempHair;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().FaceAtlas = tempFace;
		}
		else 
		{
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().ShirtAtlas = tempshirt;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().ShortAtlas = tempPants;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().GlovestAtlas = tempGloves;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().BootsAtlas = tempBoots;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().SwordAtlas = tempsword;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().HairAtlas = tempHair;
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().FaceAtlas = tempFace;
		}
    }

	[PunRPC]
    public void PlayerLocalScale(Vector3 localScale, int Id)
    {
		// Scale is applied to the player root found by id, not to this object, so one sender can
		// update any player's facing or size.
		PhotonView.Find(Id).transform.localScale = localScale;
    }

	[PunRPC]
    public void IsJumping(bool isPressJump, int totalJump, bool isJump, int characterType, int Id)
    {
        // The jump count and character type are kept on this component. The press and jump flags
        // go to the target's PlayerController, which must exist on that object.
        this.totalJump = totalJump;
        PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().isPressJump = isPressJump;
        PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerController>().isJump = isJump;
        this.characterType = characterType; 
    }

	[PunRPC]
	public void PlayerRevive(string reviveName, int Id)
	{
		PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().Revive.AnimationName = reviveName;
	}

	[PunRPC]
	public void PlayerInstantiateSkillEffect(string skillName, bool isgrounded, int Id)
	{
		Debug.Log("SkillName : " + skillName);
		// Hands the root of the player found by id to the controller screen, which spawns the
		// skill effect there.
		GameObject tempObject = PhotonView.Find(Id).gameObject.transform.gameObject;
		BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>().instantiateSkillEffect(skillName, true, tempObject);
	}
	[PunRPC]
	public void PlayerInstantiateHitEffect(string skillName, int Id)
	{
		PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().instantiateHitEffect(skillName);
	}
	[PunRPC]
	public void PlayerInstantiateDamageText(int Id, string DamageTypeName, int takeDamage)
	{
		// The damage kind is chosen by exact, case-sensitive string match. Any other name does
		// nothing.
		if (DamageTypeName.Equals("TakeDamage"))
		{
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().InstantiateDamageText(takeDamage);
		}
		else if (DamageTypeName.Equals("AbsorbDamage"))
		{
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().PlayerAbsorbDamage();
		}
		else if (DamageTypeName.Equals("DodgeDamage"))
		{
			PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().PlayerDodgeDamage();
		}
	}

	[PunRPC]
	public void PlayerAnim(bool loop, string anim, float timeScale, string skeletonDataAssetName, int character, int Id)
	{
        // Returns early when the target controller has no player skeleton yet, so animations that
        // arrive early are dropped rather than throwing.
        if(PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().player == null)
        {
            Debug.Log("플레이어 애니메이션 발동할 캐릭터가 없음");
            return;
        }
		PlayerControllerBoss playerControllerBoss = PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>();
		// A different skeleton data asset means swapping the whole rig. The current FlipX is
		// saved, and the track is cleared with "empty" before the swap.
		if (!playerControllerBoss.player.skeletonDataAsset.name.Equals(skeletonDataAssetName))
		{
			playerControllerBoss.originalFlipX = playerControllerBoss.player.skeleton.FlipX;
			playerControllerBoss.player.state.SetAnimation(0, "empty", false);

			// skelData acts as a per-controller cache keyed by asset name, so each asset is loaded
			// from the bundle and cloned only once.
			if (playerControllerBoss.skelData.Find(x => x.name.Equals(skeletonDataAssetName)) == null)
			{
				playerControllerBoss.tempSkelData = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(ForestSkeletonDataAssetBundleUrl,
					GameInformation.forestSkeletonDataAssetBundleVersion, skeletonDataAssetName));
				// Instantiate appends "(Clone)", which is seven characters. Trimming it turns
				// "Foo(Clone)" back into "Foo", so the Find calls can match the requested name.
				playerControllerBoss.tempSkelData.name = playerControllerBoss.tempSkelData.name.Substring(0, playerControllerBoss.tempSkelData.name.Length - 7);
				playerControllerBoss.skelData.Add(playerControllerBoss.tempSkelData);
			}

			playerControllerBoss.player.skeletonDataAsset = playerControllerBoss.skelData.Find(x => x.name.Equals(skeletonDataAssetName));
			// Initialize(true) rebuilds the skeleton from the new data. That resets attachments
			// and flip, so ChangeArmor and the saved FlipX are applied afterwards.
			playerControllerBoss.player.Initialize(true);
			playerControllerBoss.ChangeArmor(character);
			playerControllerBoss.player.skeleton.FlipX = playerControllerBoss.originalFlipX;
		}
		// Plays on track 0 whether or not the rig was swapped. The time scale applies to the whole
		// animation state.
		playerControllerBoss.player.state.SetAnimation(0, anim, loop);
		playerControllerBoss.player.state.TimeScale = timeScale;
	}

	[PunRPC]
	public void CompleteAnim(string AnimName, float timescale, int ID)
	{
		PhotonView.Find(ID).transform.GetChild(0).GetComponent<PlayerControllerBoss>().CompleteAnimation(AnimName, timescale);
	}

	[PunRPC]
	public void EnemyInstantiateAnimation(string monsterName, Vector2 posToPlayer)
	{
		// Only the master client spawns monsters, so each request produces one instance however
		// many clients receive the RPC.
		if (!PhotonNetwork.isMasterClient) { return; }
		BossGenerator.bossGenerator.InstantiateMonster(monsterName, posToPlayer);
	}

	[PunRPC]
	public void UpdatewavePositionCount()
	{
		BossGenerator.bossGenerator.UpdatewavePositionCount();
	}

	[PunRPC]
	public void FindAllEnemySeenInCameraWhenAttack()
	{
		// Goes through the static PlayerControllerBoss instance, not a player found by id, so the
		// scan runs on each receiving client's own controller.
		PlayerControllerBoss.playerControllerBoss.FindAllEnemySeenInCameraWhenAttack();
	}

	[PunRPC]
	public void PlayerPlaySFX(string audioName)
	{
		SoundManager.Instance.PlaySFX(audioName, false, 0f, 1f, -1f);
	}

	[PunRPC]
	public void DamageDealt(int index, int damage, int Id)
	{
		PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControllerBoss>().DamageDealt(index, damage);
	}

	[PunRPC]
	public void IsSummon()
	{
		BossGenerator.bossGenerator.isSummon = true;
		BossGenerator.bossGenerator.bossInfo.SetActive(true);
	}

	[PunRPC]
	public void PlayerHpBoss(float curHp, float maxHp, string name)
	{
		// Every active team row whose first child's label equals the name gets its HP slider set.
		// Duplicate names update every match, and for example 30 of 120 HP gives 0.25.
		for(int i = 0; i < BossGenerator.bossGenerator.teamInfo.transform.childCount; i++)
		{
			if(BossGenerator.bossGenerator.teamInfo.transform.GetChild(i).gameObject.activeInHierarchy && BossGenerator.bossGenerator.teamInfo.transform.GetChild(i).GetChild(0).GetComponent<Text>().text.Equals(name))
			{
				BossGenerator.bossGenerator.teamInfo.transform.GetChild(i).GetChild(1).GetComponent<Slider>().value = curHp / maxHp;
			}
		}
	}

	[PunRPC]
	public void StageReStartRPC()
	{
		// The cast with as yields null unless the active "DropSystemPanel" screen is a
		// DropSystemScreen. The panel must be open when this RPC and the three like it arrive.
		DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
		dropScreen.StageRestart();
	}
	[PunRPC]
	public void ReturnToLobbyRPC()
	{
		DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
		dropScreen.ReturnToLobby();
	}
	[PunRPC]
	public void ReturnToWorldMapRPC(string strData)
	{
		GameInformation.currentBossRoom = strData;
		ChatUI.chatUi.OpenChatBox = false;
		// Resets the forest generator's objects before its world-map return action runs.
		GeneratorParent.forestGenerator.ResetObject();
		GeneratorParent.forestGenerator.OnClickReturnWorldMapAction();
	}
	[PunRPC]
	public void NextToStageRPC()
	{
		DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
		dropScreen.NextToStage();
	}
	[PunRPC]
	public void PartyCountDownTextRPC(int nCount)
	{
		DropSystemScreen dropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
		dropScreen.PartyCountDownNumber(nCount);
	}
	[PunRPC]
	void PartyMasterChangeRPC(int nMasterID, int nMasterViewID, string strMasterName)
	{
		GameInformation.partyMasterID = nMasterID;
		GameInformation.partyMasterViewID = nMasterViewID;
		GameInformation.partyMasterName = strMasterName;
		PartyMemberDetailScreen partyMemberDetailScreen = UIScreenManager.Instance.GetActiveScreen("Partymanagement") as PartyMemberDetailScreen;

		// Party master data is stored globally in every case. The member list is redrawn only if
		// the party management screen is currently open.
		if(partyMemberDetailScreen != null)
		{
			partyMemberDetailScreen.DisplayPartyMembers();
		}
	}
	[PunRPC]
	void PartyMessage(string strMessage)
	{
		TopNotificationManager.Instance.TopNotificationPanel.Initialize(strMessage);
		TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
		// Shows the message, then schedules it to hide after 5 seconds.
		TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
	}

	private void OnDestroy() {
		// Only the Forest scene tracks player z positions, so only there is this player's entry
		// removed from the generator's list.
		if(GameInformation.SceneName == "Forest")
        {
            GeneratorParent.forestGenerator.tempPlayerPositionZ.Remove(playerPosZ);
        }
	}
}
