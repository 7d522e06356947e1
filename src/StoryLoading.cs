/*
 * Drives a loading screen: Awake hides the child canvas and the slider, and Start sets up a random
 * tip image with its matching localized text, a Spine loading animation and a background, then
 * deactivates the whole object. While the object is active, Update slides the animation to follow
 * the last recorded progress Value, and it destroys the object once the static m_Destroy flag is
 * set; OnDestroy clears the cached instance.
 */
using UnityEngine;
using UnityEngine.UI;


public class StoryLoading : MonoBehaviour
{
    static StoryLoading instance;

    public static GameObject DestoryOBj;
    [HideInInspector]
    public GameObject LoadingCanvas;
    public Slider LoadingSlider;
    public Text LoadingText;
    public Image loadingImage;
    public Image loadingTabImage;
    public Text loadingTipsMessage;
    public GameObject Newloading;
    public float Value;

    public static bool m_Destroy;

    /// <summary>
    /// Caches the first StoryLoading found in the scene; OnDestroy clears the cache so a later call
    /// searches again.
    /// </summary>
    public static StoryLoading Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(StoryLoading)) as StoryLoading;
            }

            return instance;
        }
    }

    /// <summary>
    /// Value is refreshed from the slider only when this property is read or set, so Update sees
    /// progress only as fresh as the last access; the setter records the outgoing slider's value
    /// before replacing it.
    /// </summary>
    public Slider g_Slider
    {
        get
        {
            Value = LoadingSlider.value;
            return LoadingSlider;
        }

        set
        {
            Value = LoadingSlider.value;
            LoadingSlider = value;
        }
    }

    void Awake()
    {
        LoadingCanvas = transform.GetChild(0).gameObject;

        LoadingCanvas.SetActive(false);

        DestoryOBj = gameObject;

        LoadingSlider.gameObject.SetActive(false);
    }

    void Start()
    {
        // One random index picks both the tip image and its description, so the two always match.
        var randLoadingdNum = Random.Range(0, GameInformation.LoadingCount.Count);

        loadingImage.sprite =
            AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/loadingbundle",
                GameInformation.bundleVersion.Loadingbundle,
                $"tips {GameInformation.LoadingCount[randLoadingdNum]}");
        loadingImage.color = Color.white;

        loadingTipsMessage.text = Localization.Localize(GameInformation.LoadingDescription[GameInformation.LoadingCount[randLoadingdNum]]);

        LoadingText.text = $"{Localization.Localize("Loading")} 0%";

        Newloading.GetComponent<Spine.Unity.SkeletonAnimation>().SkeletonDataAsset =
            AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/loadingbundle",
                GameInformation.loadingBundleVersion,
                "Loading tips_SkeletonData");

        Newloading.transform.localPosition = new Vector3(-640, -162, 0);
        Newloading.GetComponent<MeshRenderer>().sortingOrder = 10;

        loadingTabImage.sprite =
            AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/loadingbundle",
                GameInformation.bundleVersion.Loadingbundle,
                "BGLoading");

        gameObject.SetActive(false);
    }

    void Update()
    {
        // A Value of 0 puts the target x at -640, 0.5 at 0 and 1 at 640; MoveTowards then moves
        // the animation at most 2560 units per second toward it.
        var newloaddingPos = new Vector3(-640 + (1280 * Value), -162, 0);

        Newloading.transform.localPosition = Vector3.MoveTowards(Newloading.transform.localPosition, newloaddingPos, 2560f * Time.deltaTime);

        if (m_Destroy)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        instance = null;
        System.GC.Collect();
    }
}
