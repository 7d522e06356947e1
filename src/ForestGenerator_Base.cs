/*
 * Wraps a ForestGenerator MonoBehaviour and forwards its per-stage state through properties, so
 * the story, chaos gate and forest variants read and write the same fields that the scene object
 * owns. The constructor resets that state for a new stage: static settings, potion IDs, the
 * loading object, the stage name, enemy lists and the story coroutine. Init then registers the
 * hit-effect pool, the stage-clear component, skill slots and the party room name. Run is the
 * per-frame step, and subclasses override UpdateEndTime, GameOver, SlowMotionWhenDying and
 * AddEventPoint to add their own end-of-stage handling.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Desc: Base class for Generator Story, Chaos Gate, Forest
/// </summary>
public class ForestGenerator_Base
{
	#region Constant
	/// <summary>
	/// 이펙트 갯수
	/// </summary>
	public readonly int HITEFFECT_COUNT = 10;

	/// <summary>
	/// 카오스 게이트 몬스터 스폰 시간
	/// </summary>
	public const float CHAOSGATE_MONSTERSPAWN_TIME = 1.0f;
	/// <summary>
	/// 카오스 게이트 최대 몬스터 수
	/// </summary>
	public const int CHAOSGATE_MAX_MONSTER = 30;
	#endregion
	#region Variable

	public static string partyRoomName;	

	#region Generic
	/// <summary>
	/// All properties below read and write through this reference. This class is not a
	/// MonoBehaviour, so every coroutine here and in subclasses is started on this generator, and
	/// its StopAllCoroutines cancels them.
	/// </summary>
	protected ForestGenerator m_pForestGenerator;			// forest 정보
	public UnityEngine.GameObject panelController { get { return m_pForestGenerator.panelController; } set { m_pForestGenerator.panelController = value; } }
	#endregion
	#region ForestGenerator
	/// <summary>
	/// 스테이지 이름
	/// </summary>
	public string stageName
	{
		get { return m_pForestGenerator.StageName; }
		set { m_pForestGenerator.StageName = value; }
	}
	/// <summary>
	/// Current spawn-position index; the chaos gate spawn loop steps it cyclically through the
	/// waves.
	/// </summary>
	public int wavePositionCount { get { return m_pForestGenerator.m_wavePositionCount; } set { m_pForestGenerator.m_wavePositionCount = value; } }
	public ForestStageClear m_pForestStageClear { get { return m_pForestGenerator.m_pForestStageClear ; } set { m_pForestGenerator.m_pForestStageClear = value; } }
	public bool enableEscape { get { return m_pForestGenerator.GetEnableEscape(); } set { m_pForestGenerator.SetEnableEscape(value); } }
	public bool entranceComplete { get { return m_pForestGenerator.entranceComplete; } set { m_pForestGenerator.entranceComplete = value; } }
	/// <summary>
	/// Seconds spent in the stage. UpdateEndTime adds Time.deltaTime to it, and it is truncated to
	/// int when stored as the clear time.
	/// </summary>
	public float clearTime { get { return m_pForestGenerator.GetClearTime(); } set { m_pForestGenerator.SetClearTime(value); } }
	public bool StoryPlay { get { return m_pForestGenerator.GetStoryPlay(); } set { m_pForestGenerator.SetStoryPlay(value); } }
	public List<float> tempPlayerPositionZ { get { return m_pForestGenerator.tempPlayerPositionZ; } set { m_pForestGenerator.tempPlayerPositionZ = value; } }
	public int Pot1_ID { get { return m_pForestGenerator.Pot1_ID; } set { m_pForestGenerator.Pot1_ID = value; } }
	public int Pot2_ID { get { return m_pForestGenerator.Pot2_ID; } set { m_pForestGenerator.Pot2_ID = value; } }
	/// <summary>
	/// 로딩 오브젝트
	/// </summary>
	public GameObject objLoadingScreen
	{
		get { return m_pForestGenerator.GetObjLoadingScreen(); }
		set { m_pForestGenerator.SetObjLoadingScreen(value); }
	}

	/// <summary>
	/// 몬스터 사망 리스트
	/// </summary>
	public List<string> enemyDiedList
	{
		get { return m_pForestGenerator.EnemyDiedList; }
		set { m_pForestGenerator.EnemyDiedList = value; }
	}
	/// <summary>
	/// 몬스터 리스트
	/// </summary>
	public List<GameObject> AllEnemyPool
	{
		get { return m_pForestGenerator.AllEnemyPool; }
		set { m_pForestGenerator.AllEnemyPool = value; }
	}
	/// <summary>
	/// 스테이지 타입
	/// </summary>
	public GameObject[] forestLayer
	{
		get { return m_pForestGenerator.forestLayer; }
		set { m_pForestGenerator.forestLayer = value; }
	}
	/// <summary>
	/// 컨트롤러
	/// </summary>
	public GameObject m_objControllerPanel
	{
		get { return m_pForestGenerator.m_objControllerPanel; }
		set { m_pForestGenerator.m_objControllerPanel = value; }
	}

	/// <summary>
	/// 스토리 타이머
	/// </summary>
	public float timeForLastMonsterSlowMo
	{
		get { return m_pForestGenerator.GetTimeForLastMonsterSlowMo(); }
		set { m_pForestGenerator.SetTimeForLastMonsterSlowMo(value); }
	}
	/// <summary>
	/// 마지막 몬스터를 죽이는지
	/// </summary>
	public bool isLastMonster
	{
		get { return m_pForestGenerator.GetIsLastMonster(); }
		set { m_pForestGenerator.SetIsLastMonster(value); }
	}

	/// <summary>
	/// Static, so its value survives between stages; the constructor sets it back to 3.
	/// </summary>
	public static int Layout = 3;

	#endregion
	#endregion
	#region CTOR
	/// <summary>
	/// 생성자
	/// </summary>
	/// <param name="_pForestGenerator">포레스트 생성기</param>
	public ForestGenerator_Base( ForestGenerator _pForestGenerator )
	{
		m_pForestGenerator = _pForestGenerator;

		// 투명도 Sorting
		UnityEngine.Rendering.GraphicsSettings.transparencySortMode = TransparencySortMode.Orthographic;

		Layout = 3;
		tempPlayerPositionZ = new List<float>();

		// Potion item IDs are captured once at stage start from the two equipped potion slots.
		Pot1_ID = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemID;
		Pot2_ID = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemID;

		ChatUI.chatUi.OpenChatBox = false;
		
		GeneratorParent.forestGenerator = m_pForestGenerator;
		GeneratorParent.forestGenerator.Controllerjoystick.SetActive(true);
		// Object.Destroy takes effect at the end of the frame, so each lambda returns the same
		// reference; after destruction Unity compares it equal to null.
		objLoadingScreen = GameObject.Find("Timer");
		objLoadingScreen = new System.Func<GameObject>(() =>
		                    {
			if (StoryManager.obj != null)
			{
				Object.Destroy(objLoadingScreen);
			}
			return objLoadingScreen;
		    })();

		// Whether or not the story loading object exists, the loading-screen coroutine always
		// starts. GetLoadingScreen returns a delegate, which is invoked here to produce the
		// IEnumerator.
		objLoadingScreen = new System.Func<GameObject>(() =>
		                    {
			if (StoryLoading.DestoryOBj != null)
			{
				Object.Destroy(objLoadingScreen);
				StoryLoading.m_Destroy = true;
			}
			m_pForestGenerator.StartCoroutine(m_pForestGenerator.GetLoadingScreen()());
			return objLoadingScreen;
		    })();

		// Keeps the device screen on for the whole battle.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		int available = GameInformation.StageAvailable;
		
		// The suffix cycles from 1 to 15. For example, StageAvailable 17 gives 17 % 15 = 2, plus
		// 1, so the stage name becomes mapName + " - 3".
		stageName = GameInformation.mapName + " - " + ((available % 15) + 1);
        
		GameInformation.UpdateCharacter_Playtime(false);

		// IsEndTime is cleared so a flag left over from the previous stage cannot make
		// UpdateEndTime end this one on its first frame.
		GameInformation.IsEndTime = false;
		GameInformation.InBattleArea = true;
        
		// Fresh collections for each stage, so kills and enemies from an earlier stage are not
		// counted.
		enemyDiedList = new List<string>();
		AllEnemyPool = new List<GameObject>();
        
		forestLayer = new GameObject[1];
		
		// The story generator is configured before its StoryStart coroutine begins.
		StoryUtility.StoryGenerator.Timing = 1;
		StoryUtility.StoryGenerator.Class = GameInformation.CharacterPlayer;
		m_pForestGenerator.StartCoroutine(StoryUtility.StoryGenerator.StoryStart());
	}
	#endregion
	#region Virtual Function
	/// <summary>
	/// 초기화
	/// </summary>
	public virtual void Init()
	{
		SavePlayerStat.isOnline = true;
		
		// Pre-creates 10 pooled hit-effect animations under the name "MemoryPool_HitEffects".
		MemoryPool<MemoryPool_HitEffects, Spine.Unity.SkeletonAnimation>.Instance.Create(HITEFFECT_COUNT, "MemoryPool_HitEffects");

		// Init
		m_pForestStageClear = m_pForestGenerator.gameObject.AddComponent<ForestStageClear>();
		// AddComponent attaches a new ForestStageClear on each call, so each Init adds one more
		// component.
		m_pForestGenerator.isDelayReviveDone = true;
		GameInformation.Character_Location = stageName;
		GameInformation.OnReplayButtonClick = false;

		// The party finish count restarts at zero for this stage.
		GameInformation.PartyTotalPlayerAfterFinishStage = 0;

		// 스킬 슬롯 초기화
		m_pForestGenerator.InitSkillSlot();
		// 펫 스킬 등록
		m_pForestGenerator.InitPetSkillSlot();

		// Records the Photon room name while in a room, otherwise an empty string.
		ForestGenerator.partyRoomName = ( ( PhotonNetwork.inRoom ) ? PhotonNetwork.room.Name : string.Empty );
	}

	/// <summary>
	/// 실행
	/// </summary>
	public virtual void Run()
	{
		// If IsCheckPhotonNetworkingPeer returns true for the current peer state, all updates are
		// skipped for this frame.
		if( m_pForestGenerator.IsCheckPhotonNetworkingPeer( PhotonNetwork.networkingPeer.State ) ) return;

		if( enableEscape )
			    m_pForestGenerator.InputExitForest();
		
		// Combat updates run only after the entrance finishes, in this order: pet skills, HP/MP,
		// potion slots, auto-potion, combo, timer, and last the clear check.
		if( entranceComplete )
		{
			// 펫 스킬 사용
			m_pForestGenerator.UpdatePetUseSkill();
			m_pForestGenerator.UpdateHPMP();
			m_pForestGenerator.UpdatePotionSlot();
			m_pForestGenerator.UpdateAutoPotion();
			m_pForestGenerator.UpdateAttackCombo();
			UpdateEndTime();
			m_pForestGenerator.IsClearForest();
		}
	}
	/// <summary>
	/// 스테이지 종료 시간
	/// </summary>
	public virtual void UpdateEndTime()
	{
		clearTime += Time.deltaTime;
	}
	/// <summary>
	/// 게임 오버
	/// </summary>
	public virtual void GameOver()
	{
		// Subclasses first show their own end panel and then call this, which starts the
		// potion-saving coroutine.
		m_pForestGenerator.StartCoroutine(m_pForestGenerator.GetSavePotion()());
	}
	/// <summary>
	/// 몬스터가 사망시 몇가지 조건만 성립하면 slomo 실행
	/// </summary>
	public virtual void SlowMotionWhenDying()
	{
	}

	/// <summary>
	///  승리 포인트를 끝에 더한다.
	/// </summary>
	/// <param name="_nPoint">최대 보급 지점 사이드 : 60 </param>
	public virtual void AddEventPoint(int _nPoint)
	{
	}
	#endregion
}
