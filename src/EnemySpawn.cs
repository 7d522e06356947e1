/*
 * Scene-wide enemy spawner. EnemySpawn is a static singleton that owns the shared effect pools and
 * the minimap prefab and camera, and it picks a stage-specific EnemySpawn_Base strategy in Start.
 * Subclasses implement placement and wave spawning. The base class supplies pooled entrance
 * animations, minimap icons and the FollowLayerManager that detect layers drive, all reaching
 * shared state through the m_pEnemySpawn back-reference set in Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine.UI;

public class EnemySpawn : MonoBehaviour {

	public static EnemySpawn enemySpawn;

	private int alternateSpawn;
	private int alternateSpawnCountLeft = 0;
	private int alternateSpawnCountRight = 0;

	public int position;

	public GameObject miniMapImage;

	private ExitGames.Client.Photon.Hashtable playerProps;
	public GameObject obj;

	private bool isTutorialForAttackingDone;

	//monster object pool
	public GameObject[] groundLand;
	public GameObject[] midAirLand;
	public GameObject[] airLand;

	public string entranceAnimName = "monster spawn";

	public List<GameObject> EntranceAnimPool;
	public List<GameObject> BounceAnimPool;
	public List<GameObject> SkillEffectAnimPool;
	public List<GameObject> HitEffect2AnimPool;
	public List<GameObject> damageTextAnimPool;
	public List<GameObject> monsterAnimPool;
	public List<GameObject> monsterBulletPool;
	public List<GameObject> petBulletPool;
	public List<GameObject> PetAnimPool;
	public List<GameObject> petHitEffectPool;
	public List<GameObject> PetCutscenePool;

	public GameObject miniMapCamera;

	public int nMonsterWaveCount = 0;

	//Layer detection count for each path
	public GameObject[] detectLayer = new GameObject[8];

	public EnemyInfo m_pEnemyInfo;

	public EnemySpawn_Base m_pEnemySpawn = null;

	void Awake(){
		// The singleton and monsterAnimPool are set in Awake, so they exist before any Start runs;
		// the other pools are created only in Start.
		monsterAnimPool = new List<GameObject> ();
		enemySpawn = this;
	}

	void Start () {
		playerProps = new ExitGames.Client.Photon.Hashtable ();

		EntranceAnimPool = new List<GameObject> ();
		BounceAnimPool = new List<GameObject> ();
		SkillEffectAnimPool = new List<GameObject> ();
		HitEffect2AnimPool = new List<GameObject> ();
		damageTextAnimPool = new List<GameObject> ();
		monsterBulletPool = new List<GameObject> ();
		petBulletPool = new List<GameObject> ();
		PetAnimPool = new List<GameObject> ();
		petHitEffectPool = new List<GameObject> ();
		PetCutscenePool = new List<GameObject> ();

		miniMapImage = AssetBundleLoader.Instance.GetAssetBundleUiPrefab (GameInformation.uiPrefabBundleLocation,
			GameInformation.uiPrefabBundleVersion, "EnemyMiniMapImage");

		miniMapCamera.SetActive (true); // enemies added to the minimap, make sure to activate it


		// Only the Forest and ChaosGate types attach a strategy; for any other type, m_pEnemySpawn
		// stays null.
		string strType = ForestGenerator.GetForestType (GameInformation.StageAvailable );
		if (strType.Equals ("Forest")) {
			m_pEnemySpawn = gameObject.AddComponent<EnemySpawn_Forest> ();
			m_pEnemySpawn.Init (this);
		} else if (strType.Equals ("ChaosGate")) {
			m_pEnemySpawn = gameObject.AddComponent<EnemySpawn_ChaosGate> ();
			m_pEnemySpawn.Init (this);
		}
	}

	public IEnumerator CheckMaxSpawnCount(int wavePos){
		m_pEnemySpawn.SpawnMonster (wavePos);
		yield return null;
	}
}

public abstract class EnemySpawn_Base : MonoBehaviour{

	public enum EFollowLayer{
		
		GD,
		MD,
		AR,
		ELSE,
		END,
	}


	public EnemySpawn m_pEnemySpawn;

	public FollowLayerManager m_pFollowLayerManager;

	/// <summary>
	/// Overrides must still store the owner and create the follow-layer manager, because the
	/// helpers below and EnemyDetectLayer use both.
	/// </summary>
	public virtual void Init(EnemySpawn _pEnemySpawn){

		m_pEnemySpawn = _pEnemySpawn;

		m_pFollowLayerManager = new FollowLayerManager ();
		m_pFollowLayerManager.Init ();
	}

	public abstract void Init();
	public abstract void InstantiateMonster (string monsterName, int posToPlayer);
	public abstract float GetMonsterPos(int posToPlayer);
	public abstract void SpawnMonster (int _nWaveCnt);

	public void SpawnMonster(string monsterName, int posToPlayer){
		LayerVisibleCamera (false);
		InstantiateMonster (monsterName, posToPlayer);
	}

	/// <summary>
	/// The argument is ignored, and position becomes 4 either way.
	/// </summary>
	public void LayerVisibleCamera(bool isIndicator = false){
		m_pEnemySpawn.position = 4;//it will always go to last index
	}

	public void InstantiateEntranceAnimation(GameObject obj)
	{
		// An empty pool grows by one newly loaded instance, so index 0 is always filled below.
		if (m_pEnemySpawn.EntranceAnimPool.Count <= 0) {
			m_pEnemySpawn.EntranceAnimPool.Add (Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleLocation,
				GameInformation.animationPrefabBundleVersion, "EntranceAnimation")));
		}

		// GetChild(0).parent is obj's own transform, so this parents the animation to obj and
		// requires obj to have at least one child.
		m_pEnemySpawn.EntranceAnimPool [0].transform.parent = obj.transform.GetChild (0).parent;
		m_pEnemySpawn.EntranceAnimPool [0].transform.position = new Vector3 (obj.transform.position.x, -3, obj.transform.position.z - 1);
		m_pEnemySpawn.EntranceAnimPool [0].transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
		m_pEnemySpawn.EntranceAnimPool [0].SetActive (true);
		// Clearing the name first makes setting the same name play the spawn animation again.
		m_pEnemySpawn.EntranceAnimPool [0].GetComponent<SkeletonAnimation> ().AnimationName = null;
		m_pEnemySpawn.EntranceAnimPool [0].GetComponent<SkeletonAnimation> ().AnimationName = m_pEnemySpawn.entranceAnimName;
		StartCoroutine (PoolEntranceAnimation (m_pEnemySpawn.EntranceAnimPool [0], m_pEnemySpawn.entranceAnimName)); 

		// The instance leaves the pool while it plays and returns when PoolEntranceAnimation
		// finishes.
		m_pEnemySpawn.EntranceAnimPool.RemoveAt (0);
	}

	public void AddMinimapEnemy()
	{
		// The icon tracks the first child of m_pEnemySpawn.obj, so obj must already point at the
		// monster being added.
		GameObject m_EnemymapImage = Instantiate (m_pEnemySpawn.miniMapImage, transform.position, Quaternion.identity) as GameObject;

		m_EnemymapImage.transform.parent = m_pEnemySpawn.miniMapCamera.transform;
		m_EnemymapImage.transform.localScale = new Vector3 (415.1419f, 840.0125f, 0);
		m_EnemymapImage.transform.localPosition = new Vector3 (0, 100, 2100);
		m_EnemymapImage.transform.localRotation = Quaternion.Euler (0, 0, 0);
		//intilize enemy to minimap location
		m_EnemymapImage.GetComponent<Forest_MiniMap> ().enemy = m_pEnemySpawn.obj.transform.GetChild (0).gameObject;

		//add the minimap enemy to forest
		MiniMap.Get.MiniMonster.Add(m_EnemymapImage);
	}

	public IEnumerator PoolEntranceAnimation(GameObject obj,string DoneAnim)
	{
		// Waits for the named animation's duration from the skeleton data, then unparents, hides
		// and re-pools the object.
		yield return new WaitForSeconds (obj.GetComponent<SkeletonAnimation> ().skeletonDataAsset.GetSkeletonData (true).FindAnimation (DoneAnim).duration);
		obj.transform.parent = null;
		obj.SetActive (false);
		m_pEnemySpawn.EntranceAnimPool.Add (obj);
	}

	public static float GetMonsterSpwanRandomPos(float _fValue)
	{
		// Float Random.Range includes both ends, so an input of 3 gives a value from -3 to 3.
		return Random.Range (-_fValue, _fValue);
	}
}
