/*
 * Plays mining and two grass production effects for the local player and for each networked
 * player, using copies of one prefab from an asset bundle. A single component is reached through
 * the lazy Get property. Start loads the local copy, and Update keeps one extra copy per entry of
 * PhotonNetwork.playerList while the active scene is named "Mine". Callers run EffectStart and
 * EffectStop as coroutines for the local copy, and OtherEffectStart and OtherEffectStop with a
 * player index for the others. The start paths move a skeleton, clear its animation, wait one
 * frame, then set the animation name, enable it and set looping.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using PRODUCTION;
using Debug = UnityEngine.Debug;

public class ProductionEffectAnimation : MonoBehaviour
{
    /// <summary>
    /// Cached component returned by Get; stays null until Get first runs.
    /// </summary>
    static ProductionEffectAnimation instance;
    /// <summary>
    /// Lazy accessor. It returns the cached component, else the first one found in the loaded
    /// scenes, else a fresh one on a new GameObject, so callers always receive an instance.
    /// </summary>
    public static ProductionEffectAnimation Get
    {
        get
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // destroyed instance is also replaced here.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ProductionEffectAnimation)) as ProductionEffectAnimation;
                if (instance == null)
                {
                    GameObject obj = new GameObject("ProductionEffectAnimaion");
                    instance = obj.AddComponent<ProductionEffectAnimation>();
                }
            }
            return instance;

        }
    }

    /// <summary>
    /// Selects which of the three skeletons on an EffectAnimation a start or stop call touches.
    /// None matches no switch case, so passing it changes only the recorded kind.
    /// </summary>
    public enum EffectKinds
    {
        None,
        MINE,
        JUNGLE_IDLE,
        JUNGLE_CUT,
    }

    /// <summary>
    /// Last kind started for each other-player slot, kept index-aligned with
    /// m_OtherPlayerEffectAnimation. Update fills it with None whenever it rebuilds the slots.
    /// </summary>
    [HideInInspector]
    public List<EffectKinds> m_OtherEffectKinds = new List<EffectKinds>();
    /// <summary>
    /// One effect copy per entry of PhotonNetwork.playerList, addressed by the other argument of
    /// OtherEffectStart and OtherEffectStop.
    /// </summary>
    [HideInInspector]
    public List<EffectAnimation> m_OtherPlayerEffectAnimation = new List<EffectAnimation>();
    /// <summary>
    /// Sorting orders given to the other players' copies in InstantiateEffect. The cut layer is
    /// never assigned and keeps the int default of 0, so mine and idle copies get 1 and cut copies
    /// get 0.
    /// </summary>
    int MineEffectOtherLayer = 1;
    int JungleIdleEffectOtherLayer = 1;
    int JungleCuttOtherLayer;

    /// <summary>
    /// GameObjects created by InstantiateEffect, held so Update can destroy them all before
    /// rebuilding or when leaving the Mine scene. The local copy from Start is not in this list.
    /// </summary>
    List<GameObject> objs = new List<GameObject>();
    /// <summary>
    /// Builds the local player's copy. Until this runs, EffectAnimation is null and both local
    /// coroutines exit at once.
    /// </summary>
    void Start()
    {

        //making from AssetBundle
        GameObject pDepthFloor = AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/mine", GameInformation.mineBundleVersion, "ProductionEffect");
        GameObject go = Instantiate(pDepthFloor);

        if (go == null)
        {
            Debug.LogError("ProductionEffect Read Fail");
        }

        EffectAnimation = go.GetComponent<EffectAnimation>();

        // Starts each skeleton with no animation and no looping, then makes all three objects
        // active. Later calls then only toggle the component's enabled flag.
        EffectAnimation.Jungle_Idle_Skeleton.AnimationName = null;
        EffectAnimation.Jungle_Cut_Skeleton.AnimationName = null;
        EffectAnimation.Mine_Skeleton.AnimationName = null;

        EffectAnimation.Mine_Skeleton.loop = false;
        EffectAnimation.Jungle_Idle_Skeleton.loop = false;
        EffectAnimation.Jungle_Cut_Skeleton.loop = false;

        EffectAnimation.Mine_Skeleton.gameObject.SetActive(true);
        EffectAnimation.Jungle_Idle_Skeleton.gameObject.SetActive(true);
        EffectAnimation.Jungle_Cut_Skeleton.gameObject.SetActive(true);

    }

    [HideInInspector]
    public EffectAnimation EffectAnimation;
    [HideInInspector]
    public EffectKinds m_EffectKinds;
    /// <summary>
    /// Coroutine for the local copy: moves the chosen skeleton to pos and restarts its animation
    /// with the given looping. It records the kind even when g_bStopProceeding is set, and in that
    /// case nothing is shown.
    /// </summary>
    public IEnumerator EffectStart(EffectKinds effectKinds, bool Loop, Vector3 pos)
    {

        if (EffectAnimation == null) yield break;
        m_EffectKinds = effectKinds;
        if (!ProductionBase.g_bStopProceeding)
        {
            switch (effectKinds)
            {
                case EffectKinds.MINE:
                    EffectAnimation.Mine_Skeleton.transform.position = pos;
                    // Clearing the name and waiting a frame before setting it means a repeat
                    // request for a running effect sets the name from null rather than writing the
                    // same value again.
                    EffectAnimation.Mine_Skeleton.AnimationName = null;
                    EffectAnimation.Mine_Skeleton.timeScale = 1f;
                    // The restart spans two frames, so the caller must let the coroutine resume
                    // for the name to be set.
                    yield return null;
                    EffectAnimation.Mine_Skeleton.AnimationName = $"[Farming] rock effect";
                    EffectAnimation.Mine_Skeleton.enabled = true;
                    EffectAnimation.Mine_Skeleton.loop = Loop;
                    break;
                case EffectKinds.JUNGLE_IDLE:
                    EffectAnimation.Jungle_Idle_Skeleton.transform.position = pos;
                    EffectAnimation.Jungle_Idle_Skeleton.AnimationName = null;
                    EffectAnimation.Jungle_Idle_Skeleton.timeScale = 1f;
                    yield return null;
                    EffectAnimation.Jungle_Idle_Skeleton.AnimationName = $"[Grass] Idle";
                    EffectAnimation.Jungle_Idle_Skeleton.enabled = true;
                    EffectAnimation.Jungle_Idle_Skeleton.loop = Loop;
                    break;
                case EffectKinds.JUNGLE_CUT:
                    EffectAnimation.Jungle_Cut_Skeleton.transform.position = pos;
                    EffectAnimation.Jungle_Cut_Skeleton.AnimationName = null;
                    EffectAnimation.Jungle_Cut_Skeleton.timeScale = 1f;
                    yield return null;
                    EffectAnimation.Jungle_Cut_Skeleton.AnimationName = $"[Grass] cut";
                    EffectAnimation.Jungle_Cut_Skeleton.enabled = true;
                    EffectAnimation.Jungle_Cut_Skeleton.loop = Loop;
                    break;
            }
        }
    }
    /// <summary>
    /// Coroutine counterpart to EffectStart for the local copy. It clears the animation, disables
    /// the skeleton component and turns looping off, but leaves the object active; m_EffectKinds
    /// keeps its last value.
    /// </summary>
    public IEnumerator EffectStop(EffectKinds effectKinds)
    {

        if (EffectAnimation == null) yield break;
        // Like EffectStart, this does nothing while g_bStopProceeding is set, so a stop made
        // during that state leaves the effect running.
        if (!ProductionBase.g_bStopProceeding)
        {
            switch (effectKinds)
            {
                case EffectKinds.MINE:
                    EffectAnimation.Mine_Skeleton.AnimationName = null;
                    EffectAnimation.Mine_Skeleton.timeScale = 1f;
                    EffectAnimation.Mine_Skeleton.enabled = false;
                    EffectAnimation.Mine_Skeleton.loop = false;
                    break;
                case EffectKinds.JUNGLE_IDLE:
                    EffectAnimation.Jungle_Idle_Skeleton.AnimationName = null;
                    EffectAnimation.Jungle_Idle_Skeleton.timeScale = 1f;
                    EffectAnimation.Jungle_Idle_Skeleton.enabled = false;
                    EffectAnimation.Jungle_Idle_Skeleton.loop = false;
                    break;
                case EffectKinds.JUNGLE_CUT:
                    EffectAnimation.Jungle_Cut_Skeleton.AnimationName = null;
                    EffectAnimation.Jungle_Cut_Skeleton.timeScale = 1f;
                    EffectAnimation.Jungle_Cut_Skeleton.enabled = false;
                    EffectAnimation.Jungle_Cut_Skeleton.loop = false;
                    break;
            }
        }
    }

    static System.Action<EffectAnimation> dlt;
    /// <summary>
    /// Runs each frame. It hides other players' effects while more than one UI screen is loaded,
    /// resizes the per-player slots when the player count changes, and clears them outside the Mine
    /// scene.
    /// </summary>
    private void Update()
    {
        // Only the game objects are deactivated here. OtherEffectStart reactivates the object when
        // it next starts an effect, and refuses to start one while this screen condition holds.
        if (UIScreenManager.Instance.loadedScreens.Count > 1)
        {
            if (m_OtherPlayerEffectAnimation != null)
            {
                m_OtherPlayerEffectAnimation.ForEach((EffectAnimation effect) =>
                {
                    effect.Mine_Skeleton.gameObject.SetActive(false);
                    effect.Jungle_Idle_Skeleton.gameObject.SetActive(false);
                    effect.Jungle_Cut_Skeleton.gameObject.SetActive(false);

                });
            }
        }

        if (m_OtherPlayerEffectAnimation == null)
        {
            m_OtherPlayerEffectAnimation = new List<EffectAnimation>();
        }
        // A change in player count rebuilds every slot rather than adding or removing one, so all
        // running other-player effects are discarded. Example: going from 3 to 4 players destroys
        // the 3 copies and creates 4 new ones, each with kind None.
        if (PhotonNetwork.playerList.Length != m_OtherPlayerEffectAnimation.Count)
        {
            m_OtherEffectKinds.Clear();
            m_OtherPlayerEffectAnimation.Clear();
            // Old copies are destroyed before new ones are built, so objs only holds the
            // GameObjects of the current slots.
            for (int i = 0; i < objs.Count; i++)
            {
                Destroy(objs[i]);
            }
            objs.Clear();

            for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
            {
                m_OtherPlayerEffectAnimation.Add(InstantiateEffect());
                m_OtherEffectKinds.Add(EffectKinds.None);
            }

        }
        // Outside the scene named "Mine", both lists and all created copies are dropped. The local
        // copy from Start is untouched.
        if (SceneManager.GetActiveScene().name != "Mine")
        {
            m_OtherEffectKinds.Clear();
            m_OtherPlayerEffectAnimation.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                Destroy(objs[i]);
            }
            objs.Clear();
            return;
        }
    }

    /// <summary>
    /// Creates one other-player copy from the same bundle prefab as Start and records its
    /// GameObject in objs for later destruction. It resets the copy as Start does, then applies the
    /// layer fields as renderer sorting orders.
    /// </summary>
    EffectAnimation InstantiateEffect()
    {
        EffectAnimation OtherEffectAnimation = null;
        GameObject pDepthFloor = AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/mine", GameInformation.mineBundleVersion, "ProductionEffect");
        GameObject go = Instantiate(pDepthFloor);
        objs.Add(go);

        if (go == null)
        {
            Debug.LogError("ProductionEffect Read Fail");
        }

        OtherEffectAnimation = go.GetComponent<EffectAnimation>();

        OtherEffectAnimation.Jungle_Idle_Skeleton.AnimationName = null;
        OtherEffectAnimation.Jungle_Cut_Skeleton.AnimationName = null;
        OtherEffectAnimation.Mine_Skeleton.AnimationName = null;

        OtherEffectAnimation.Mine_Skeleton.loop = false;
        OtherEffectAnimation.Jungle_Idle_Skeleton.loop = false;
        OtherEffectAnimation.Jungle_Cut_Skeleton.loop = false;

        OtherEffectAnimation.Mine_Skeleton.gameObject.SetActive(true);
        OtherEffectAnimation.Jungle_Idle_Skeleton.gameObject.SetActive(true);
        OtherEffectAnimation.Jungle_Cut_Skeleton.gameObject.SetActive(true);


        OtherEffectAnimation.Mine_Skeleton.transform.GetComponent<MeshRenderer>().sortingOrder = MineEffectOtherLayer;
        OtherEffectAnimation.Jungle_Idle_Skeleton.transform.GetComponent<MeshRenderer>().sortingOrder = JungleIdleEffectOtherLayer;
        OtherEffectAnimation.Jungle_Cut_Skeleton.transform.GetComponent<MeshRenderer>().sortingOrder = JungleCuttOtherLayer;
        return OtherEffectAnimation;
    }

    /// <summary>
    /// Starts an effect on the copy for player slot other. Unlike EffectStart, it ignores
    /// g_bStopProceeding and also activates the skeleton's object, undoing the hiding done in
    /// Update.
    /// </summary>
    public IEnumerator OtherEffectStart(EffectKinds effectKinds, bool Loop, Vector3 pos, int other)
    {
        // Exits quietly if Update has not created that slot. For example, other = 3 with 3 players
        // exits, since only indexes 0 to 2 exist.
        if (m_OtherPlayerEffectAnimation.Count <= other)
        {
            yield break;
        }
        if (m_OtherPlayerEffectAnimation[other] == null) yield break;
        // No effect starts while more than one UI screen is loaded, matching Update, which hides
        // these copies in that state.
        if (UIScreenManager.Instance.loadedScreens.Count > 1)
        {
            yield break;
        }
        // m_OtherEffectKinds has the same length as the effect list, so the bound check above also
        // covers this write, which happens before any frame wait.
        m_OtherEffectKinds[other] = effectKinds;
        switch (effectKinds)
        {
            case EffectKinds.MINE:
                m_OtherPlayerEffectAnimation[other].Mine_Skeleton.transform.position = pos;
                m_OtherPlayerEffectAnimation[other].Mine_Skeleton.AnimationName = null;
                m_OtherPlayerEffectAnimation[other].Mine_Skeleton.timeScale = 1f;
                yield return null;
                m_OtherPlayerEffectAnimation[other].Mine_Skeleton.AnimationName = $"[Farming] rock effect";
                m_OtherPlayerEffectAnimation[other].Mine_Skeleton.gameObject.SetActive(true);
                m_OtherPlayerEffectAnimation[other].Mine_Skeleton.enabled = true;
                m_OtherPlayerEffectAnimation[other].Mine_Skeleton.loop = Loop;
                break;
            case EffectKinds.JUNGLE_IDLE:
                m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.transform.position = pos;
                m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.AnimationName = null;
                m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.timeScale = 1f;
                yield return null;
                m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.AnimationName = $"[Grass] Idle";
                m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.gameObject.SetActive(true);
                m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.enabled = true;
                m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.loop = Loop;
                break;
            case EffectKinds.JUNGLE_CUT:

                m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.transform.position = pos;
                m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.AnimationName = null;
                m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.timeScale = 1f;
                yield return null;
                m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.AnimationName = $"[Grass] cut";
                m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.gameObject.SetActive(true);
                m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.enabled = true;
                m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.loop = Loop;
                break;
        }
    }
    /// <summary>
    /// Stops the effect on slot other the same way EffectStop does for the local copy.
    /// m_OtherEffectKinds is not reset.
    /// </summary>
    public IEnumerator OtherEffectStop(EffectKinds effectKinds, int other)
    {
        // Unlike OtherEffectStart, this also accepts a null list, returning quietly for a missing
        // list, a missing slot or an empty slot.
        if (m_OtherPlayerEffectAnimation == null || other >= m_OtherPlayerEffectAnimation.Count || m_OtherPlayerEffectAnimation[other] == null) yield break;

        // Stops are skipped while g_bStopProceeding is set, though OtherEffectStart does not check
        // that flag.
        if (!ProductionBase.g_bStopProceeding)
        {
            switch (effectKinds)
            {
                case EffectKinds.MINE:
                    m_OtherPlayerEffectAnimation[other].Mine_Skeleton.AnimationName = null;
                    m_OtherPlayerEffectAnimation[other].Mine_Skeleton.timeScale = 1f;
                    m_OtherPlayerEffectAnimation[other].Mine_Skeleton.enabled = false;
                    m_OtherPlayerEffectAnimation[other].Mine_Skeleton.loop = false;
                    break;
                case EffectKinds.JUNGLE_IDLE:
                    m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.AnimationName = null;
                    m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.timeScale = 1f;
                    m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.enabled = false;
                    m_OtherPlayerEffectAnimation[other].Jungle_Idle_Skeleton.loop = false;
                    break;
                case EffectKinds.JUNGLE_CUT:
                    m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.AnimationName = null;
                    m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.timeScale = 1f;
                    m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.enabled = false;
                    m_OtherPlayerEffectAnimation[other].Jungle_Cut_Skeleton.loop = false;
                    break;
            }
        }
    }
}
