using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Title-scene asset download: reads the bundle version list from the server, then downloads the
/// game's asset bundles into AssetBundleLoader under address + version, showing the progress on
/// the title loader. A failed download waits for the connection error screen to start it again
/// (ReconAssetManager). Kept across scenes, as the login and character select read its key.
/// </summary>
public class AssetManager : MonoBehaviour
{
	private const string BUNDLE_VERSIONS_URL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/BundleVersions.php";

	private static AssetManager instance;

	/// <summary>
	/// Set once every bundle is in, so a later scene does not download them again.
	/// </summary>
	private static bool s_bLoaded;

	/// <summary>
	/// Editor test runs skip the account login for a generated test account.
	/// </summary>
	public bool isEditorTesting;

	/// <summary>
	/// Set while a failed download waits to be started again.
	/// </summary>
	public bool isReconAsset;

	/// <summary>
	/// The key the legacy account requests sign their codec with. The source does not hold its
	/// value.
	/// </summary>
	public string key_lock = string.Empty;

	/// <summary>
	/// The server's bundle version list, as BundleVersions.php sends it (comma-separated).
	/// </summary>
	public string[] BundleVersion;

	/// <summary>
	/// The title scene's objects that wait for the bundles (its LoadScene, which ends the download
	/// phase, and the character select, which reads the bundles as it wakes), off until the
	/// download ends.
	/// </summary>
	[SerializeField]
	private GameObject m_Downloaded;

	public static AssetManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<AssetManager>();
				if (instance == null)
				{
					instance = new GameObject("AssetManager").AddComponent<AssetManager>();
				}
			}
			return instance;
		}
	}

	private void Awake()
	{
		if (instance != null && instance != this)
		{
			// The title loaded again (a logout): the bundles are in already.
			if (s_bLoaded)
			{
				Downloaded(m_Downloaded);
			}
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		if (!s_bLoaded)
		{
			StartCoroutine(CorLoadAssets());
		}
		else
		{
			Downloaded(m_Downloaded);
		}
	}

	/// <summary>
	/// Starts the download again after a connection error.
	/// </summary>
	public void ReconAssetManager()
	{
		StopAllCoroutines();
		StartCoroutine(CorLoadAssets());
	}

	private IEnumerator CorLoadAssets()
	{
		GameInformation.AssetLoading = true;
		isReconAsset = false;

		WWW versions = new WWW(BUNDLE_VERSIONS_URL);
		yield return versions;
		if (versions.error != null)
		{
			Debug.Log("BundleVersions: " + versions.error);
			isReconAsset = true;
			yield break;
		}
		BundleVersion = versions.text.Split(',');

		KeyValuePair<string, int>[] bundles = Bundles();
		Dictionary<string, AssetBundle> loaded = AssetBundleLoader.Instance.dictAssetBundleRef;
		for (int i = 0; i < bundles.Length; i++)
		{
			string key = bundles[i].Key + bundles[i].Value;
			if (!loaded.ContainsKey(key))
			{
				WWW download = WWW.LoadFromCacheOrDownload(bundles[i].Key, bundles[i].Value);
				yield return download;
				if (download.error != null)
				{
					Debug.Log(bundles[i].Key + ": " + download.error);
					isReconAsset = true;
					yield break;
				}
				loaded[key] = download.assetBundle;
			}

			if (TitleScreenLoader.TSLoader != null)
			{
				TitleScreenLoader.TSLoader.totalNumLoad = 100f * (i + 1) / bundles.Length;
			}
		}

		s_bLoaded = true;
		GameInformation.AssetLoading = false;
		Downloaded(m_Downloaded);
	}

	/// <summary>
	/// Ends the title's download phase: the title is the scene LoadScene loads for.
	/// </summary>
	private static void Downloaded(GameObject waiting)
	{
		if (waiting != null)
		{
			GameInformation.SceneName = "TitleScreenVersion2";
			waiting.SetActive(true);
		}
	}

	/// <summary>
	/// Every bundle the game reads, with the version it is read at.
	/// </summary>
	private static KeyValuePair<string, int>[] Bundles()
	{
		return new KeyValuePair<string, int>[]
		{
			Bundle(AssetBundleLoader.arenaBundleURL, GameInformation.arenaBundleVersion),
			Bundle(AssetBundleLoader.backgroundBundleURL, GameInformation.backgroundBundleVersion),
			Bundle(AssetBundleLoader.barBundleURL, GameInformation.barBundleVersion),
			Bundle(AssetBundleLoader.blacksmithBundleURL, GameInformation.blacksmithBundleVersion),
			Bundle(AssetBundleLoader.buttonBundleURL, GameInformation.buttonBundleVersion),
			Bundle(AssetBundleLoader.collectionBundleURL, GameInformation.collectionBundleVersion),
			Bundle(AssetBundleLoader.companiondimBundleURL, GameInformation.companiondimBundleVersion),
			Bundle(AssetBundleLoader.currencyBundleURL, GameInformation.currencyBundleVersion),
			Bundle(AssetBundleLoader.extrasBundleURL, GameInformation.extrasBundleVersion),
			Bundle(AssetBundleLoader.femaleArmorItemBundleURL, GameInformation.femaleArmorItemBundleVersion),
			Bundle(AssetBundleLoader.forestBundleURL, GameInformation.forestBundleVersion),
			Bundle(AssetBundleLoader.headerBundleURL, GameInformation.headerBundleVersion),
			Bundle(AssetBundleLoader.iconBundleURL, GameInformation.iconBundleVersion),
			Bundle(AssetBundleLoader.innerBackgroundBundleURL, GameInformation.innerBackgroundBundleVersion),
			Bundle(AssetBundleLoader.inventoryBundleURL, GameInformation.inventoryBundleVersion),
			Bundle(AssetBundleLoader.itemItemBundleURL, GameInformation.itemItemBundleVersion),
			Bundle(AssetBundleLoader.itemMallBundleURL, GameInformation.itemMallBundleVersion),
			Bundle(AssetBundleLoader.loadingBundleUrl, GameInformation.loadingBundleVersion),
			Bundle(AssetBundleLoader.lobbyBundleURL, GameInformation.lobbyBundleVersion),
			Bundle(AssetBundleLoader.malearmoritemBundleURL, GameInformation.malearmoritemBundleVersion),
			Bundle(AssetBundleLoader.petIconBundleURL, GameInformation.petIconBundleVersion),
			Bundle(AssetBundleLoader.petSkill1BundleURL, GameInformation.petSkill1BundleVersion),
			Bundle(AssetBundleLoader.pvpBundleURL, GameInformation.pvpBundleVersion),
			Bundle(AssetBundleLoader.skillsBundleURL, GameInformation.skillsBundleVersion),
			Bundle(AssetBundleLoader.tutorialBundleURL, GameInformation.tutorialBundleVersion),
			Bundle(AssetBundleLoader.uiPrefabBundleURL, GameInformation.uiPrefabBundleVersion),
			Bundle(AssetBundleLoader.uiPrefabBundleURL2, GameInformation.uiPrefabBundleVersion2),
			Bundle(AssetBundleLoader.weaponBundleURL, GameInformation.weaponBundleVersion),
			Bundle(AssetBundleLoader.worldmapBundleURL, GameInformation.worldmapBundleVersion),
			Bundle(AssetBundleLoader.materialBundleURL, GameInformation.materialBundleVersion),
			Bundle(AssetBundleLoader.animationPrefabBundleURL, GameInformation.animationPrefabBundleVersion),
			Bundle(AssetBundleLoader.charSelSkeletonDataAssetBundleURL, GameInformation.charSelSkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.lobbySkeletonDataAssetBundleURL, GameInformation.lobbySkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.forestSkeletonDataAssetBundleURL, GameInformation.forestSkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.companion1SkeletonDataAssetBundleURL, GameInformation.companion1SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.monster1SkeletonDataAssetBundleURL, GameInformation.monster1SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.monster2SkeletonDataAssetBundleURL, GameInformation.monster2SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.monster3SkeletonDataAssetBundleURL, GameInformation.monster3SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.monster4SkeletonDataAssetBundleURL, GameInformation.monster4SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.monster5SkeletonDataAssetBundleURL, GameInformation.monster5SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.monster6SkeletonDataAssetBundleURL, GameInformation.monster6SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.monster7SkeletonDataAssetBundleURL, GameInformation.monster7SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.monster8SkeletonDataAssetBundleURL, GameInformation.monster8SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.monster9SkeletonDataAssetBundleURL, GameInformation.monster9SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.monsterBossSkeletonDataAssetBundleURL, GameInformation.monsterBossSkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.bullet1SkeletonDataAssetBundleURL, GameInformation.bullet1SkeletonDataAssetnBundleVersion),
			Bundle(AssetBundleLoader.extrasSkeletonDataAssetBundleURL, GameInformation.extrasSkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.companionHitEffect1SkeletonDataAssetBundleURL, GameInformation.companionHitEffect1SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.companionCutScene1SkeletonDataAssetBundleURL, GameInformation.companionCutScene1SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.mapAnimation1To8SkeletonDataAssetBundleURL, GameInformation.mapAnimation1To8SkeletonDataAssetBundleVersion),
			Bundle(AssetBundleLoader.audioBGMBundleURL, GameInformation.audioBGMBundleVersion),
			Bundle(AssetBundleLoader.audioSFXBundleURL, GameInformation.audioSFXBundleVersion),
			Bundle(AssetBundleLoader.femaleAtlasAssetBundleURL, GameInformation.femaleAtlasAssetBundleVersion),
			Bundle(AssetBundleLoader.maleAtlasAssetBundleURL, GameInformation.maleAtlasAssetBundleVersion),
			Bundle(AssetBundleLoader.swordAtlasAssetBundleURL, GameInformation.swordAtlasAssetBundleVersion),
			Bundle(AssetBundleLoader.eventImageBundleURL, GameInformation.eventImageBundleVersion),
			Bundle(AssetBundleLoader.mineBundleURL, GameInformation.mineBundleVersion),
			Bundle(AssetBundleLoader.GuildWarsBundleURL, GameInformation.GuildWarBundleVersion),
			Bundle(GameInformation.MapImageURL + "boss" + GameInformation.MapImageBundle, GameInformation.mapBossImageBundleVersion),
			Bundle(AssetBundleLoader.JsonBundleURL, GameInformation.jsonBundleVersion),
			Bundle(AssetBundleLoader.textBundleURL, GameInformation.textBundleVersion),
			Bundle(AssetBundleLoader.characterAssetBundleURL, GameInformation.characterBundleVersion),
			Bundle(AssetBundleLoader.bossAssetBundleURL, GameInformation.bossBundleVersion),
			Bundle(AssetBundleLoader.mapBossImageBundleURL, GameInformation.mapBossImageBundleVersion),
			Bundle(AssetBundleLoader.SpriteSheetBundleURL, GameInformation.SpriteSheetBundleVersion),
			Bundle(AssetBundleLoader.ChaosGateBundleURL, GameInformation.ChaosGateBundleVersion),
			Bundle(AssetBundleLoader.FriendBundleURL, GameInformation.FriendBundleVersion),
			Bundle(AssetBundleLoader.SpriteSheetPrefabBundleURL, GameInformation.SpriteSheetPrefabBundleVersion),
			Bundle(AssetBundleLoader.IAPAssetBundleURL, GameInformation.IAPAssetBundleVersion),
			Bundle(AssetBundleLoader.StageBossURL, GameInformation.StageBossBundleVersion),
			Bundle(AssetBundleLoader.IntroSceneURL, GameInformation.IntroSceneBundleVersion),
			Bundle(AssetBundleLoader.StageMapURL, GameInformation.StageMapBundleVersion),
			Bundle(AssetBundleLoader.StageMonsterURL, GameInformation.StageMonsterBundleVersion),
		};
	}

	private static KeyValuePair<string, int> Bundle(string url, int version)
	{
		return new KeyValuePair<string, int>(url, version);
	}
}
