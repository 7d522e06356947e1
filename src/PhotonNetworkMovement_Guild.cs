using Spine.Unity;
using UnityEngine;

/// <summary>
/// Network part of a player character in the guild war: the owner sends its position, facing,
/// team and combat stats (HP, level, attack, defense, dodge), which the other clients read when
/// their fighters hit it; damage taken by the owner's character is applied here.
/// </summary>
public class PhotonNetworkMovement_Guild : Photon.MonoBehaviour
{
	private const float LERP_SPEED = 10f;
	private const float KNOCKBACK_DISTANCE = 0.5f;

	/// <summary>
	/// Set by the spawner on the new character: it is placed facing its team's side once.
	/// </summary>
	public bool FirstLoad;
	public TestStaticData.eTeam LocalTeam;
	public float m_HP;
	public int m_Level;
	public int m_AttackMin;
	public int m_AttackMax;
	public int m_Def;
	public float m_Dodge;

	private SkeletonAnimation character;
	private Vector3 realPosition;
	private bool realFlipX;

	private void Awake()
	{
		character = transform.GetChild(0).GetComponent<SkeletonAnimation>();
		realPosition = transform.localPosition;
	}

	private void Update()
	{
		if (!IsMine())
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, realPosition, Time.deltaTime * LERP_SPEED);
			character.skeleton.FlipX = realFlipX;
			return;
		}

		if (FirstLoad)
		{
			FirstLoad = false;
			character.skeleton.FlipX = LocalTeamIsLeft() ? TestStaticData.g_LeftFlipX : TestStaticData.g_RightFlipX;
		}

		LocalTeam = TestStaticData.m_eTeam;
		m_HP = GameInformation.CurHp;
		m_Level = GameInformation.PlayerLevel;
		m_AttackMin = GameInformation.AttackMin;
		m_AttackMax = GameInformation.AttackMax;
		m_Def = GameInformation.Defense;
		m_Dodge = GameInformation.Dodge;
	}

	private bool IsMine()
	{
		return !PhotonNetwork.connected || photonView.isMine;
	}

	/// <summary>
	/// The blue team starts on the left.
	/// </summary>
	private static bool LocalTeamIsLeft()
	{
		return TestStaticData.m_eTeam == TestStaticData.eTeam.blue;
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(transform.localPosition);
			stream.SendNext(character.skeleton.FlipX);
			stream.SendNext((int)LocalTeam);
			stream.SendNext(m_HP);
			stream.SendNext(m_Level);
			stream.SendNext(m_AttackMin);
			stream.SendNext(m_AttackMax);
			stream.SendNext(m_Def);
			stream.SendNext(m_Dodge);
		}
		else
		{
			realPosition = (Vector3)stream.ReceiveNext();
			realFlipX = (bool)stream.ReceiveNext();
			LocalTeam = (TestStaticData.eTeam)(int)stream.ReceiveNext();
			m_HP = (float)stream.ReceiveNext();
			m_Level = (int)stream.ReceiveNext();
			m_AttackMin = (int)stream.ReceiveNext();
			m_AttackMax = (int)stream.ReceiveNext();
			m_Def = (int)stream.ReceiveNext();
			m_Dodge = (float)stream.ReceiveNext();
		}
	}

	/// <summary>
	/// The owner's gear on the other clients' copy of its character (PlayerControlWars.Start): each part from its gender's
	/// atlas bundle on the skeleton, and kept on the copy's controller.
	/// </summary>
	[PunRPC]
	public void PlayerSetEquipment(string pants, string shirt, string gloves, string shoes, string sword, string hair, string face, int gender, int Id)
	{
		MeshPartsChanger changer = new MeshPartsChanger();
		SlotNames slot = new SlotNames();
		AttachmentNames attachment = new AttachmentNames();
		RegionNames region = new RegionNames();
		PlayerControlWars fighter = PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlWars>();
		string url = gender == 0 ? AssetBundleLoader.maleAtlasAssetBundleURL : AssetBundleLoader.femaleAtlasAssetBundleURL;
		int version = gender == 0 ? GameInformation.maleAtlasAssetBundleVersion : GameInformation.femaleAtlasAssetBundleVersion;

		fighter.ShortAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, pants));
		fighter.ShirtAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, shirt));
		fighter.GlovestAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, gloves));
		fighter.BootsAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, shoes));
		fighter.HairAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, hair));
		fighter.FaceAtlas = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(url, version, face));
		fighter.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(AssetBundleLoader.swordAtlasAssetBundleURL, GameInformation.swordAtlasAssetBundleVersion, sword);

		SkeletonAnimation skeleton = fighter.GetComponent<SkeletonAnimation>();
		if (gender == 0)
		{
			changer.ChangeEquipment(skeleton, slot.SHORTMALE, attachment.SHORTMALE, fighter.ShortAtlas, region.SHORTMALE, this);
			changer.ChangeEquipment(skeleton, slot.SHIRTMALE, attachment.SHIRTMALE, fighter.ShirtAtlas, region.SHIRTMALE, this);
			changer.ChangeEquipment(skeleton, slot.BOOTSMALE, attachment.BOOTSMALE, fighter.BootsAtlas, region.BOOTSMALE, this);
			changer.ChangeEquipment(skeleton, slot.male_hair_slot, attachment.male_hair_attacgment, fighter.HairAtlas, region.male_hair_region, this);
			changer.ChangeEquipment(skeleton, slot.male_Face_slot, attachment.male_Face_attachment, fighter.FaceAtlas, region.male_Face_region, this);
		}
		else
		{
			changer.ChangeEquipment(skeleton, slot.SHORTFEMALE, attachment.SHORTFEMALE, fighter.ShortAtlas, region.SHORTFEMALE, this);
			changer.ChangeEquipment(skeleton, slot.SHIRTFEMALE, attachment.SHIRTFEMALE, fighter.ShirtAtlas, region.SHIRTFEMALE, this);
			changer.ChangeEquipment(skeleton, slot.BOOTSFEMALE, attachment.BOOTSFEMALE, fighter.BootsAtlas, region.BOOTSFEMALE, this);
			changer.ChangeEquipment(skeleton, slot.female_hair_slot, attachment.female_hair_attacgment, fighter.HairAtlas, region.female_hair_region, this);
			changer.ChangeEquipment(skeleton, slot.female_Face_slot, attachment.female_Face_attachment, fighter.FaceAtlas, region.female_Face_region, this);
		}
		changer.ChangeEquipment(skeleton, slot.GLOVES, attachment.GLOVES, fighter.GlovestAtlas, region.GLOVES, this);
		changer.ChangeEquipment(skeleton, slot.SWORD, attachment.SWORD, fighter.SwordAtlas, region.SWORD, this);
	}

	/// <summary>
	/// The owner's animation on the other clients' copy of its character (PlayerControlWars's moves and combo,
	/// GuildControlScreen's skills).
	/// </summary>
	[PunRPC]
	public void PlayerAnim(bool loop, string anim, float timeScale, string skeletonDataAssetName, int character, int Id)
	{
		PlayerControlWars fighter = PhotonView.Find(Id).transform.GetChild(0).GetComponent<PlayerControlWars>();
		if (fighter.player == null)
			return;

		fighter.player.state.SetAnimation(0, anim, loop);
		fighter.player.state.TimeScale = timeScale;
	}

	/// <summary>
	/// Applies a hit to the owner's character: 0 is a miss; otherwise HP drops (not below 0) and
	/// the character is pushed away from the attacker, to the right when _bIsRight.
	/// </summary>
	public void PlayerTakeDamage(int _nDamage, bool _bIsRight)
	{
		GuildWarsPlayerEvent playerEvent = GetComponentInChildren<GuildWarsPlayerEvent>();
		if (_nDamage <= 0)
		{
			playerEvent.PlayerDodgeDamage();
			return;
		}

		GameInformation.CurHp = Mathf.Max(0f, GameInformation.CurHp - _nDamage);
		m_HP = GameInformation.CurHp;
		if (PlayerControlWars.playerController != null)
		{
			PlayerControlWars.playerController.playerHp = GameInformation.CurHp;
		}

		playerEvent.InstantiateDamageText(_nDamage);
		playerEvent.instantiateHitEffect("Attack Splash");
		transform.position += new Vector3(_bIsRight ? KNOCKBACK_DISTANCE : -KNOCKBACK_DISTANCE, 0f, 0f);

		GuildHUDScreen guildHUD = UIScreenManager.Instance.GetActiveScreen("GuildHUDPanel") as GuildHUDScreen;
		if (guildHUD != null)
		{
			guildHUD.PlayerUpdate();
		}
	}
}
