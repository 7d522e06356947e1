/*
 * Plays pooled sprite-sheet effects that either slide from a start position to an end position or
 * follow a target. SpriteSheetStaticPool.CreateSpriteSheet takes an idle SpriteSheet from its
 * shared list or makes a new one, copies in positions, callbacks and disable checks, and calls
 * Show to reset the counters and start playback. Update then advances one sprite every
 * SpriteChangeFrame updates and deactivates the object once playback ends, which is what lets
 * GetSheet reuse it. A reused sheet with a different name is reloaded through LocalInitialized
 * when Show runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Sprite-sheet player that builds its own renderer, trigger collider and rigidbody in Awake; its
/// isPlaying flag drives both playback and self-deactivation.
/// </summary>
public class SpriteSheet : MonoBehaviour
{
    public Transform LookAt = null;
    SpriteRenderer RenderTarget;
    public BoxCollider boxCollider;
    public Sprite[] spriteImages = null;
    public Action Initialized;
    public Action LocalInitialized;
    /// <summary>
    /// Each call overwrites isPlaying, so the last function in the array decides whether playback
    /// continues.
    /// </summary>
    public Func<bool>[] disableFunction;
    /// <summary>
    /// Number of Update calls each sprite stays on screen.
    /// </summary>
    public int SpriteChangeFrame;
    public Vector3 vStartPos;
    public Vector3 vEndPos;
    float moveSpeed;
    int nowSpriteIndex;
    int nowFrame;
    bool isPlaying;
    bool moving;
    string spriteName;

    public bool Moving { get { return moving; } set { moving = value; } }
    public string SpriteName { get { return spriteName; } }
    public int NowSpriteIndex { get { return nowSpriteIndex; } }
    public int NowFrame { get { return nowFrame; } }
    public bool IsPlaying
    {
        get
        {
            // Reading this property runs every disable function as a side effect, so GetSheet's
            // idle check can stop a sheet whose last function now returns false.
            if (disableFunction != null) Array.ForEach(disableFunction,(x)=> isPlaying = x());
            return isPlaying;
        }
    }

    void Awake()
    {
        RenderTarget = gameObject.AddComponent<SpriteRenderer>();

        boxCollider = gameObject.AddComponent<BoxCollider>();
        boxCollider.size = new Vector3(3f, 3f, 20f);
        var rigid = gameObject.AddComponent<Rigidbody>();


        boxCollider.isTrigger = true;
        // The XOR clears FreezePositionX from the all-freeze mask, so movement along X is the only
        // thing left unfrozen.
        rigid.constraints = RigidbodyConstraints.FreezeAll ^ RigidbodyConstraints.FreezePositionX;
        rigid.useGravity = false;
    }
   
    public SpriteSheet Show(int sortingOrder)
    {
        transform.position = vStartPos;
        nowFrame = 0;
        nowSpriteIndex = 0;
        RenderTarget.sortingOrder = sortingOrder;
        // LocalInitialized runs first so that a sheet swapped by the pool loads its sprites before
        // the step below and playback use them.
        if (LocalInitialized != null) LocalInitialized();
        var distance = vEndPos.x - vStartPos.x;
        // Distance per update, spread over one step per sprite: start x 0, end x 10 and 5 sprites
        // give 2, so with SpriteChangeFrame 1 the five updates before playback ends reach x 10
        // when the two positions differ only in x.
        moveSpeed = spriteImages == null ? 0f : Mathf.Abs(distance/ spriteImages.Length);
        
        if (spriteImages != null && spriteImages.Length > 0) RenderTarget.sprite = spriteImages[0];
        isPlaying = true;
        // A supplied Initialized callback replaces DefaultInitialized, so SpriteChangeFrame keeps
        // its previous value unless the callback sets it.
        if (Initialized != null) Initialized();
        else DefaultInitialized();

        if (disableFunction != null) StartCoroutine(DisableFunctionCheck());
        return this;
    }
    void Update()
    {
        // Once playback stops, the object hides itself on the next update, and an inactive object
        // is what the pool treats as free.
        if (!isPlaying)
        {
            gameObject.SetActive(false);
            return;
        }

        if (spriteImages == null) return;

        nowFrame++;
        // MoveTowards moves at most moveSpeed per update and does not overshoot vEndPos; a
        // non-moving sheet instead snaps to LookAt each update.
        if (Moving) transform.position = Vector3.MoveTowards(transform.position, vEndPos, moveSpeed);
        else if (LookAt != null) transform.position = LookAt.position;


        if (nowFrame >= SpriteChangeFrame)
        {
            nowSpriteIndex++;
            // Running past the last sprite ends playback instead of looping, and the counters are
            // reset for the next Show.
            if (nowSpriteIndex >= spriteImages.Length)
            {
                nowSpriteIndex = 0;
                nowFrame = 0;
                isPlaying = false;
                return;
            }
            RenderTarget.sprite = spriteImages[nowSpriteIndex];
            nowFrame = 0;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("player") || other.CompareTag("Pet"))
        {
            StopCoroutine("DisableFunctionCheck");
            isPlaying = false;
            gameObject.SetActive(false);
        }
    }
    void DefaultInitialized()
    {
        SpriteChangeFrame = 1;
    }

    IEnumerator DisableFunctionCheck()
    {
        while (gameObject.activeSelf)
        {
            Array.ForEach(disableFunction, (x) => isPlaying = x());
            yield return null;
        }
    }
    public void Init(string SpriteSheetName)
    {
        var array = AssetBundleLoader.Instance.GetAssetBundleSpriteArray("https://assets.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/spritesheet",
            GameInformation.SpriteSheetBundleVersion, SpriteSheetName);
        // A failed or empty lookup is only logged; the name and the null or empty array are still
        // stored, and Update does nothing while the array is null.
        if (array == null || array.Length < 1)
        {
            Debug.LogError("No Sprite Sheet");
        }
        spriteName = SpriteSheetName;
        spriteImages = array;
    }
    
    public List<Type> LocalComponenet;
    /// <summary>
    /// Keeps the extra components in line with the given types. The first call, or any call made
    /// while the list is empty, adds every type. Later calls destroy one instance of each tracked
    /// type that is no longer listed and add only the new ones.
    /// </summary>
    public void AddComponent(Type[] Componenets)
    {
        if (this.LocalComponenet != null && this.LocalComponenet.Count > 0)
        {
            LocalComponenet.ForEach(x =>
            {
                if (Array.FindIndex(Componenets, b => b == x) == -1)
                {
                    Component.Destroy(GetComponent(x));
                }
            });
            LocalComponenet.RemoveAll(x => Array.FindIndex(Componenets, b => b == x) == -1);
            List<Type> pList = null;
            Array.ForEach(Componenets, (type) =>
            {
                if (!LocalComponenet.Contains(type))
                {
                    if (pList == null) pList = new List<Type>();
                    pList.Add(type);
                }
            });
            if (pList != null)
            {
                pList.ForEach(x => { gameObject.AddComponent(x); });
                this.LocalComponenet.AddRange(pList);
            }
        }
        else
        {
            Array.ForEach(Componenets, x => gameObject.AddComponent(x));

            this.LocalComponenet = new List<Type>();
            this.LocalComponenet.AddRange(Componenets);
        }
    }
}




public static class SpriteSheetStaticPool
{
    public static List<SpriteSheet> SpriteSheet;
    static GameObject SpriteParent;

    /// <summary>
    /// Moving overload: the sheet slides from startPos toward EndPos while it plays, and any given
    /// components are synced onto it before Show.
    /// </summary>
    public static SpriteSheet CreateSpriteSheet
        (string SpriteSheetName, int sortingOrder,
        Vector3 startPos, Vector3 EndPos, Action initialized = null, Func<bool>[] disableFunction = null, Type[] components = null)
    {
        if (SpriteParent == null) SpriteParent = new GameObject("Sprite Effect Pool");
        if (SpriteSheet == null) SpriteSheet = new List<SpriteSheet>();

        var spriteSheet = GetSheet(SpriteSheetName);
        spriteSheet.transform.SetParent(SpriteParent.transform);

        spriteSheet.vStartPos = startPos;
        spriteSheet.vEndPos = EndPos;
        spriteSheet.Initialized = initialized;
        spriteSheet.disableFunction = disableFunction;
        spriteSheet.Moving = true;

        if (components != null)
        {
            // The sheet tracks these components, adding missing ones and removing stale ones.
            spriteSheet.AddComponent(components);
        }

        return spriteSheet.Show(sortingOrder);
    }

    /// <summary>
    /// Stationary overload: both positions are zeroed and Moving is off, so each update places the
    /// sheet at lookAt when one is given.
    /// </summary>
    public static SpriteSheet CreateSpriteSheet
        (string SpriteSheetName, int sortingOrder,
        Action initialized = null, Func<bool>[] disableFunction = null, Transform lookAt = null)
    {
        if (SpriteParent == null) SpriteParent = new GameObject("Sprite Effect Pool");
        if (SpriteSheet == null) SpriteSheet = new List<global::SpriteSheet>();

        var spriteSheet = GetSheet(SpriteSheetName);
        spriteSheet.transform.SetParent(SpriteParent.transform);

        spriteSheet.vStartPos = Vector3.zero;
        spriteSheet.vEndPos = Vector3.zero;
        spriteSheet.Initialized = initialized;
        spriteSheet.disableFunction = disableFunction;
        spriteSheet.LookAt = lookAt;
        spriteSheet.Moving = false;

        return spriteSheet.Show(sortingOrder);
    }

    private static SpriteSheet GetSheet(string SpriteSheetName)
    {
        global::SpriteSheet spriteSheet = null;
        // Takes the first sheet that is inactive or whose IsPlaying check, which also runs its
        // disable functions, reports it as stopped.
        SpriteSheet.ForEach((sheet) =>
        {
            // Only the first idle sheet found is activated and taken; return only leaves the lambda.
            if (spriteSheet == null && (!sheet.gameObject.activeSelf || !sheet.IsPlaying))
            {
                sheet.gameObject.SetActive(true);
                spriteSheet = sheet;
                sheet.LocalInitialized = null;
                if(!spriteSheet.SpriteName.Equals(SpriteSheetName))
                {
                    // A reused sheet with a different name reloads its sprites and stored name at Show.
                    sheet.LocalInitialized = () =>
                    {
                        sheet.Init(SpriteSheetName);
                        sheet.LocalInitialized = null;
                    };
                }
                return;
            }
        });
        // With no idle sheet, a new object is named after the current list size, for example
        // SpriteSheet_3 when three exist. Awake runs inside AddComponent, so its renderer exists
        // before Show, and its sprites load at once without LocalInitialized.
        if (spriteSheet == null)
        {
            var tempObj = new GameObject(
                string.Format("SpriteSheet_{0}", SpriteSheet.Count)
                );
            spriteSheet = tempObj.AddComponent<global::SpriteSheet>();
            spriteSheet.Init(SpriteSheetName);
            SpriteSheet.Add(spriteSheet);
        }

        return spriteSheet;
    }
}
