/*
 * Runs a results popup that shows up to ten crafted accessories as face-down cards and reveals
 * them one by one or all at once. Before the popup is enabled, the caller must fill the static
 * accessoryDatas and ItemCount; only the first ItemCount entries are read. Awake caches the
 * per-slot outline and Spine components and builds a looping background animation. OnEnable resets
 * all ten slots and starts StartDelayTime, which fills the used slots, waits, and then calls
 * SetCard. SetCard starts an AnimGo for each card, and clicks are ignored until AnimGo sets
 * StartAnim. Each reveal ends in On_Select_Open, which picks a 1.5 s fade for rank at or above
 * UniqueNumber and a 0.2 s fade below it.
 */
using System.Collections;
using SimpleJSON;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class AccessorySuccess : MonoBehaviour
{
    /// <summary>
    /// Data for one result card; rank indexes OpenCard, so it must lie in 0..3, and name serves as
    /// both the item sprite key and the localization key.
    /// </summary>
    public struct AccessoryDatas
    {
        public int rank;

        public string name;

        public AccessoryDatas(int _rank, string _name)
        {
            rank = _rank;
            name = _name;
        }
    }

    /// <summary>
    /// Shared with the crafting screen; slot i of the popup always shows entry i.
    /// </summary>
    public static AccessoryDatas[] accessoryDatas = new AccessoryDatas[10];

    /// <summary>
    /// Must not exceed 10, since every per-slot array here has ten entries.
    /// </summary>
    public static int ItemCount;

    /// <summary>
    /// Ranks at or above this value take the slower reveal, with the special background and
    /// animation.
    /// </summary>
    [HideInInspector] public static int UniqueNumber = 2;

    /// <summary>
    /// A rank equal to this value also plays the legendary sound and shows LegendaryAnimations for
    /// that slot.
    /// </summary>
    [HideInInspector] public static int LegenderayNumber = 3;

    public Text OpenButtonText;

    public GameObject AnimGroup;

    /// <summary>
    /// Per-card opened flags, reallocated in SetCard with length ItemCount, so each round starts
    /// with every card closed.
    /// </summary>
    public bool[] Openbool;

    private Outline[] outlines = new Outline[10];

    private readonly Color outColor = new Color(0f, 0f, 0f, 1f);

    private readonly Color inColor = new Color(1f, 1f, 1f, 1f);

    [HideInInspector] public SkeletonAnimation[] animations = new SkeletonAnimation[10];

    public SkeletonAnimation[] UniqueAnimation = new SkeletonAnimation[10];

    [SerializeField] public SkeletonAnimation[] LegendaryAnimations = new SkeletonAnimation[10];

    private readonly string CloseCard = "BackgroundCard";

    /// <summary>
    /// Foreground sprite key per rank, for example rank 2 picks the third entry; a rank outside
    /// 0..3 throws when a card opens.
    /// </summary>
    private readonly string[] OpenCard = new string[4] { "NormalCard", "RareCard", "UniqueCard", "LegendaryCard" };

    private Vector2 OutLineSize = new Vector2(7f, 7f);

    private readonly Color OutLineColor = Color.red;

    public float OutLineAlpha_Max = 1f;

    public float OutLineAlpha_Min;

    /// <summary>
    /// Set per slot by AnimGo; OnOKButtonClick and AccessorySuccessSlot ignore input until it is
    /// true.
    /// </summary>
    public bool[] StartAnim = new bool[10];

    [SerializeField] public AccessorySuccessSlot[] accessorySlotList = new AccessorySuccessSlot[10];

    private bool soundPlay;

    /// <summary>
    /// Two-state button: false means the button opens all remaining cards, true means it closes the
    /// popup.
    /// </summary>
    private bool ALL_OPEN;

    /// <summary>
    /// Awake runs before the first OnEnable, so outlines and animations are already cached here.
    /// All ten slots are reset whatever ItemCount is, so every entry of UniqueAnimation,
    /// LegendaryAnimations and accessorySlotList must be assigned.
    /// </summary>
    private void OnEnable()
    {
        SoundManager.Instance.PlaySFX("CardStartAnim", false, 0f, 1f);
        for (int i = 0; i < 10; i++)
        {
            StartAnim[i] = false;
            animations[i].gameObject.SetActive(false);
            outlines[i].effectDistance = OutLineSize;
            outlines[i].effectColor = OutLineColor;
            outlines[i].enabled = false;
            // Cleared so that the later assignment of the same animation name in SetCard starts it
            // again.
            animations[i].AnimationName = null;
            animations[i].timeScale = 1f;
            UniqueAnimation[i].AnimationName = null;
            LegendaryAnimations[i].gameObject.SetActive(false);
            UniqueAnimation[i].gameObject.SetActive(false);
            accessorySlotList[i].Background.gameObject.SetActive(true);
            accessorySlotList[i].Background.color = inColor;
            accessorySlotList[i].Background.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Noraml_Rare");
            accessorySlotList[i].ItemImage.color = inColor;
            // Foreground and name stay fully transparent until a reveal fades them in.
            accessorySlotList[i].Forground.color = new Color(0f, 0f, 0f, 0f);
            accessorySlotList[i].Name.color = new Color(0f, 0f, 0f, 0f);
        }
        OpenButtonText.text = Localization.Localize("Open All");
        StartCoroutine(StartDelayTime(0.7f));
        soundPlay = false;
    }

    /// <summary>
    /// Child i of this transform and child i of AnimGroup are taken as slot i's outline and flip
    /// animation.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < 10; i++)
        {
            outlines[i] = base.transform.GetChild(i).GetComponent<Outline>();
            animations[i] = AnimGroup.transform.GetChild(i).GetComponent<SkeletonAnimation>();
        }
        base.gameObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion, "heaven nebula");
        // The background object is parented after the loop above, so it is appended behind the
        // first ten children and does not shift their indices.
        GameObject backgroundObject = new GameObject();
        backgroundObject.AddComponent<SkeletonAnimation>();
        backgroundObject.transform.SetParent(base.transform);
        SkeletonAnimation backgroundAnimation = backgroundObject.GetComponent<SkeletonAnimation>();
        // AddComponent<SkeletonAnimation> brings a MeshRenderer with it, which is why this lookup
        // finds one.
        backgroundObject.GetComponent<MeshRenderer>().sortingOrder = 1;
        backgroundObject.transform.localPosition = new Vector3(0f, -300f, 0f);
        backgroundObject.transform.localScale = new Vector2(100f, 100f);
        backgroundAnimation.skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasskeletondataassetbundle", GameInformation.extrasSkeletonDataAssetBundleVersion, "GachaBackgroundAngel");
        backgroundAnimation.loop = true;
        // The data asset has to be assigned before Initialize, so that the animation name set next
        // can be resolved.
        backgroundAnimation.Initialize(false);
        backgroundAnimation.AnimationName = "Angel bg";
        backgroundAnimation.timeScale = 2f;
        StartCoroutine(Centor());
    }

    private void OnDisable()
    {
        for (int i = 0; i < 10; i++)
        {
            animations[i].AnimationName = null;
            LegendaryAnimations[i].gameObject.SetActive(false);
        }
        soundPlay = false;
    }

    /// <summary>
    /// Starts the reveal round after the delay in StartDelayTime; each used card plays its flip
    /// animation at double speed while AnimGo runs.
    /// </summary>
    private void SetCard()
    {
        Openbool = new bool[ItemCount];
        for (int i = 0; i < 10; i++)
        {
            if (i < ItemCount)
            {
                accessorySlotList[i].Background.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Noraml_Rare");
                StartCoroutine(AnimGo(i));
                animations[i].gameObject.SetActive(true);
                animations[i].AnimationName = "animation";
                animations[i].timeScale = 2f;
                if (accessoryDatas[i].rank == LegenderayNumber)
                {
                    StartCoroutine(AnimGo(i));
                }
            }
        }
        // Shows again any slot object hidden in an earlier round that had fewer items.
        for (int j = 0; j < ItemCount; j++)
        {
            if (!base.transform.GetChild(j).gameObject.activeSelf)
            {
                base.transform.GetChild(j).gameObject.SetActive(value: true);
            }
        }
    }

    /// <summary>
    /// Does nothing until every card's AnimGo has finished. The first accepted press opens every
    /// closed card and relabels the button. For example, with ranks {0, 2, 1} and card 0 already
    /// open, card 1 goes through AutoOpen and card 2 through CardAnimation. The next press hides
    /// the popup.
    /// </summary>
    public void OnOKButtonClick()
    {
        for (int i = 0; i < ItemCount; i++)
        {
            if (!StartAnim[i])
            {
                return;
            }
        }
        if (!ALL_OPEN)
        {
            for (int j = 0; j < ItemCount; j++)
            {
                if (!Openbool[j])
                {
                    if (accessoryDatas[j].rank >= UniqueNumber)
                    {
                        StartCoroutine(AutoOpen(j));
                        // High-rank cards get their sound inside AutoOpen, so the normal sound
                        // below is skipped for them.
                        continue;
                    }
                    SoundManager.Instance.PlaySFX("Normal_RareAnimSound", false, 0f, 1f);
                    StartCoroutine(CardAnimation(j));
                }
            }
            ALL_OPEN = true;
            OpenButtonText.text = Localization.Localize("OK");
        }
        else
        {
            gameObject.SetActive(value: false);
            ALL_OPEN = false;
        }
    }

    /// <summary>
    /// Common end point for slot clicks, AutoOpen and the slot's Unique coroutine. It marks the
    /// card open right away while its fade is still running, then switches the button to its
    /// closing state once every flag is true.
    /// </summary>
    public void On_Select_Open(int inum)
    {
        accessorySlotList[inum].Background.gameObject.SetActive(value: true);
        accessorySlotList[inum].Name.color = Color.white;
        accessorySlotList[inum].ItemImage.color = Color.white;
        if (accessoryDatas[inum].rank >= UniqueNumber)
        {
            if (accessoryDatas[inum].rank == LegenderayNumber)
            {
                SoundManager.Instance.PlaySFX("LegendaryAnimSound", false, 0f, 1f);
                LegendaryAnimations[inum].gameObject.SetActive(value: true);
            }
            StartCoroutine(newCardAnim(inum));
        }
        else
        {
            SoundManager.Instance.PlaySFX("Normal_RareAnimSound", false, 0f, 1f);
            // Keeps the legendary effect hidden for low ranks.
            LegendaryAnimations[inum].gameObject.SetActive(value: false);
            StartCoroutine(CardAnimation(inum));
        }
        Openbool[inum] = true;
        foreach (bool isOpened in Openbool)
        {
            if (!isOpened)
            {
                return;
            }
        }
        ALL_OPEN = true;
        OpenButtonText.text = Localization.Localize("OK");
    }

    /// <summary>
    /// Timeline per card: after 1 s a high-rank card gets the special background sprite; after 2 s
    /// its unique animation appears and the card becomes clickable.
    /// </summary>
    private IEnumerator AnimGo(int inum)
    {
        yield return new WaitForSeconds(1f);
        if (accessoryDatas[inum].rank >= UniqueNumber)
        {
            accessorySlotList[inum].Background.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Unique_Legendary");
        }
        yield return new WaitForSeconds(1f);
        if (accessoryDatas[inum].rank >= UniqueNumber)
        {
            UniqueAnimation[inum].gameObject.SetActive(true);
        }
        StartAnim[inum] = true;
    }

    /// <summary>
    /// The flag is set before any wait, so slot presses for this card are rejected while the 1.667
    /// s animation plays.
    /// </summary>
    private IEnumerator AutoOpen(int inum)
    {
        Openbool[inum] = true;
        yield return null;
        accessorySlotList[inum].Background.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion, "BackgroundCard");
        yield return null;
        SoundManager.Instance.PlaySFX("ProductionCardStart2", false, 0f, 1f);
        UniqueAnimation[inum].gameObject.SetActive(true);
        UniqueAnimation[inum].AnimationName = "animation";
        UniqueAnimation[inum].timeScale = 1f;
        yield return new WaitForSeconds(1.667f);
        On_Select_Open(inum);
    }

    /// <summary>
    /// A linear 1.5 s crossfade that also fades the item image. The factor is nowTime / fTime; at
    /// 0.75 s it is 0.5, so the background is at half colour and alpha and the foreground is half
    /// visible. The last frame can overshoot 1, which is why exact end colours are set after the
    /// loop.
    /// </summary>
    private IEnumerator newCardAnim(int inum)
    {
        float fTime = 1.5f;
        float nowTime = 0f;
        accessorySlotList[inum].Forground.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion, OpenCard[accessoryDatas[inum].rank]);
        while (nowTime < fTime)
        {
            // Yielding a plain value resumes the loop on the next frame.
            yield return nowTime;
            nowTime += Time.deltaTime;
            float value = nowTime / fTime;
            accessorySlotList[inum].Background.color = new Color(1f - value, 1f - value, 1f - value, 1f - value);
            accessorySlotList[inum].Forground.color = new Color(value, value, value, value);
            accessorySlotList[inum].Name.color = new Color(value, value, value, value);
            accessorySlotList[inum].ItemImage.color = new Color(value, value, value, value);
        }
        Openbool[inum] = true;
        accessorySlotList[inum].Background.color = new Color(0f, 0f, 0f, 0f);
        accessorySlotList[inum].ItemImage.color = new Color(1f, 1f, 1f, 1f);
        accessorySlotList[inum].Forground.color = new Color(1f, 1f, 1f, 1f);
        accessorySlotList[inum].Name.color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Same crossfade in 0.2 s, but the item image is left as On_Select_Open set it.
    /// </summary>
    private IEnumerator CardAnimation(int inum)
    {
        float fTime = 0.2f;
        float nowTime = 0f;
        accessorySlotList[inum].Forground.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion, OpenCard[accessoryDatas[inum].rank]);
        while (nowTime < fTime)
        {
            yield return nowTime;
            nowTime += Time.deltaTime;
            float value = nowTime / fTime;
            accessorySlotList[inum].Background.color = new Color(1f - value, 1f - value, 1f - value, 1f - value);
            accessorySlotList[inum].Forground.color = new Color(value, value, value, value);
            accessorySlotList[inum].Name.color = new Color(value, value, value, value);
        }
        Openbool[inum] = true;
        accessorySlotList[inum].Background.color = new Color(0f, 0f, 0f, 0f);
        accessorySlotList[inum].Forground.color = new Color(1f, 1f, 1f, 1f);
        accessorySlotList[inum].Name.color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// While the popup is active, fades the slot outline's alpha to 0 and back to 1 in 1.5 s
    /// halves. Each step lerps from the current colour, so the change eases out and reaches its
    /// target when the factor hits 1.
    /// </summary>
    private IEnumerator OutLineAnimation(int inum)
    {
        float fTime = 1.5f;
        float nowTime = 0f;
        while (gameObject.activeSelf)
        {
            if (!gameObject.activeSelf)
            {
                yield break;
            }
            nowTime = 0f;
            while (nowTime < fTime)
            {
                nowTime += Time.deltaTime;
                outlines[inum].effectColor = Color.Lerp(outlines[inum].effectColor, new Color(outlines[inum].effectColor.r, outlines[inum].effectColor.g, outlines[inum].effectColor.b, 0f), nowTime / fTime);
                yield return null;
            }
            yield return null;
            nowTime = 0f;
            while (nowTime < fTime)
            {
                nowTime += Time.deltaTime;
                outlines[inum].effectColor = Color.Lerp(outlines[inum].effectColor, new Color(outlines[inum].effectColor.r, outlines[inum].effectColor.g, outlines[inum].effectColor.b, 1f), nowTime / fTime);
                yield return null;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Waits one frame and ends without other effect.
    /// </summary>
    private IEnumerator Centor()
    {
        yield return null;
    }

    /// <summary>
    /// Fills the used slots with their item sprite and localized name and holds their flip
    /// animation frozen. It hides every slot at or above ItemCount, waits the given time, then
    /// plays a sound and starts SetCard.
    /// </summary>
    private IEnumerator StartDelayTime(float time)
    {
        for (int i = 0; i < 10; i++)
        {
            if (i < ItemCount)
            {
                accessorySlotList[i].Forground.gameObject.SetActive(true);
                accessorySlotList[i].Background.gameObject.SetActive(true);
                accessorySlotList[i].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, accessoryDatas[i].name);
                accessorySlotList[i].Name.text = Localization.Localize(accessoryDatas[i].name);
                accessorySlotList[i].Background.transform.Rotate(new Vector3(0f, 0f, 0f));
                accessorySlotList[i].Background.color = new Color(1f, 1f, 1f, 1f);
                accessorySlotList[i].Background.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Noraml_Rare");
                animations[i].AnimationName = "animation";
                animations[i].gameObject.SetActive(true);
                animations[i].timeScale = 0f;
                animations[i].AnimationName = null;
                continue;
            }
            accessorySlotList[i].Background.gameObject.SetActive(value: false);
            animations[i].gameObject.SetActive(false);
            animations[i].AnimationName = null;
            base.transform.GetChild(i).gameObject.SetActive(value: false);
        }
        yield return new WaitForSeconds(time);
        SoundManager.Instance.PlaySFX("ProductionLigtingSound", false, 0f, 1f);
        SetCard();
    }
}
