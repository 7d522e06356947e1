/*
 * Plays one story scene and then leaves it. Start records the current story from StoryGenerator in
 * the player save data and drops the matching pending entry. It then initialises StoryFrame, swaps
 * in the story BGM and starts StoryUpdate. Every 0.05 s that coroutine applies the current line's
 * sprites, focus colours and sizes, starts each side's animation once and ticks the frame, while
 * Update advances those animations every frame until End is set. In the Forest scene it waits for
 * the story end or Skip, then shows the clear panel and unloads Story. Otherwise it preloads
 * Forest and switches to it, either with a fade or directly when Skip is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using StoryUtility;
using static CustomUtility;
using System;
using UnityEngine.SceneManagement;

public class StoryManager : MonoBehaviour
{
    /// <summary>
    /// Awake assigns the cached instance; the getter falls back to FindObjectOfType only while it
    /// is still null.
    /// </summary>
    private static StoryManager instance;
    public StoryUtility.StoryFrame m_StoryFrame = new StoryUtility.StoryFrame();

    public static StoryManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<StoryManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Per-side animation state that PlayAnim chooses from a line's AnimKinds code: 0 gives None, 1
    /// Move, 2 CharacterTilt and 3 CameraTilt. Any other code leaves the previous state unchanged.
    /// </summary>
    enum anim
    {
        None,
        Move,
        CharacterTilt,
        CameraTilt,
    }

    /// <summary>
    /// LeftTick and RightTick read these each frame and set them back to None when an animation
    /// finishes.
    /// </summary>
    private anim m_LeftAnim;
    private anim m_RightAnim;

    [Header("String")]
    public Text NameText;
    public Text ContentsText;


    [Header("Sprite")]
    public Image LeftCharacter;
    public Image RightCharacter;

    /// <summary>
    /// Set when StoryFrame reports the end, or at once in the Forest scene. While it is true Update
    /// stops ticking animations, and ToForest stops waiting. Fade_Anim_MoveScene clears it again so
    /// that its activation block runs only once.
    /// </summary>
    [HideInInspector()]
    public bool End;

    /// <summary>
    /// These guards make ResetData start each side's animation only once; they stay set until
    /// ResetBool clears them.
    /// </summary>
    private bool L_AnimPlay;
    private bool R_AnimPlay;
    private bool L_Size;
    private bool R_Size;

    /// <summary>
    /// Once an SFX has played this flag is set, and StoryUpdate plays no further line SFX.
    /// </summary>
    public bool FirstSound;

    /// <summary>
    /// When true, ToClear stops waiting for the story end, and ToForest takes the scene change
    /// without a fade.
    /// </summary>
    public bool Skip;

    /// <summary>
    /// BGM volume in effect before the story BGM overrides it; both scene-move paths restore it.
    /// </summary>
    private float BGMSoundVolume;

    public Image FadeImage;
    private Color FadeColot;

    /// <summary>
    /// Parent of the fade image. It survives scene loads so the overlay stays up while Forest
    /// loads, and No_anim_MoveScene destroys it.
    /// </summary>
    public static GameObject obj;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        obj = FadeImage.transform.parent.gameObject;
        DontDestroyOnLoad(obj);


        // A save with no story history has a null list, so the list is created before the add.
        if (PlayerSaveData.playerSaveData.isStoryPlaying == null)
        {
            PlayerSaveData.playerSaveData.isStoryPlaying = new List<StoryPlaying>();
        }


        // An entry for the current story is appended on every Start, with no check for an equal
        // entry already in the list.
        StoryPlaying storyPlaying = new StoryPlaying();
        storyPlaying.area = StoryGenerator.Area;
        storyPlaying.number = StoryGenerator.Number;
        storyPlaying.timing = StoryGenerator.Timing;
        storyPlaying.classJob = StoryGenerator.Class;

        PlayerSaveData.playerSaveData.isStoryPlaying.Add(storyPlaying);


        if (StoryData.StoryPlayings != null)
        {
            // FindIndex returns only the first entry matching all four keys, so at most one
            // pending entry is removed.
            int playingIndex = StoryData.StoryPlayings.FindIndex(x => x.area == StoryGenerator.Area && x.number == StoryGenerator.Number && x.timing == StoryGenerator.Timing && x.classJob == StoryGenerator.Class);

            if (playingIndex > -1)
            {
                StoryData.StoryPlayings.RemoveAt(playingIndex);
            }
        }

        // The save runs after both lists have been updated, so the added and removed entries are
        // stored together.
        CustomUtility.Save("PlayerSaveData", PlayerSaveData.playerSaveData);


        // Init reports failure by returning an Exception instead of throwing. On failure the
        // message is only logged and no coroutine starts, so End stays false and the BGM is left
        // unchanged.
        Exception ex = m_StoryFrame.Init(NameText, ContentsText);

        if(ex != null)
        {
            UnityEngine.Debug.Log(ex.Message);
        }
        else
        {
            SoundManager.Instance.StopBGM();

            StoryFrame.SoundData soundData = m_StoryFrame.BGMSound;

            // The volume is read before the story BGM overrides it. If the clip name is empty, the
            // old BGM is stopped, nothing new plays and the volume stays as it was.
            BGMSoundVolume = SoundManager.Instance.BGMVolume;
            if (!string.IsNullOrEmpty(soundData.SoundClipName))
            {
                SoundManager.Instance.BGMVolume = m_StoryFrame.BGMSound.SoundVolume;
                SoundManager.Instance.PlayBGM(m_StoryFrame.BGMSound.SoundClipName, true, -1f, m_StoryFrame.BGMSound.SoundPitch);
            }

            // In Forest, End is set at once, so Update never runs the side animations in this
            // case. ToClear then waits on StoryEnd or Skip instead.
            if (SceneManager.GetActiveScene().name == "Forest")
            {
                End = true;
                StartCoroutine(ToClear());
            }
            else
            {
                StartCoroutine(ToForest());

            }

            StartCoroutine(StoryUpdate());
        }

        // These are cached after the coroutines start. CameraTilt and CharacterTilt use them from
        // Update, which first runs after Start returns.
        L_rt = LeftCharacter.GetComponent<RectTransform>();
        R_rt = RightCharacter.GetComponent<RectTransform>();

        Root_rt = Singleton<StoryLayerImage>.Instance.transform.GetChild(0).GetComponent<RectTransform>();
    }

    IEnumerator StoryUpdate()
    {
        while (!m_StoryFrame.StoryEnd)
        {
            // The name "No Image" hides that side by clearing its sprite and making the Image
            // transparent.
            if (StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].L_SpriteName.Equals("No Image"))
            {
                LeftCharacter.sprite = null;
                LeftCharacter.color = Color.clear;
            }
            else
            {
                // GetSprite returns null on any failure, and the Image is set to white either way.
                LeftCharacter.sprite = GetSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/storybundle", StoryGenerator.storyLines[m_StoryFrame.Index].L_SpriteName);
                LeftCharacter.color = Color.white;
            }

            if (StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].R_SpriteName.Equals("No Image"))
            {
                RightCharacter.sprite = null;
                RightCharacter.color = Color.clear;
            }
            else
            {
                RightCharacter.sprite = GetSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/storybundle", StoryGenerator.storyLines[m_StoryFrame.Index].R_SpriteName);
                RightCharacter.color = Color.white;
            }


            // An m_Focus of 0 focuses the left side and any other value the right. The focused
            // side is white at twice the line's size, and the other side is FocusOutcolor at 1.8
            // times. For a size of 200×300, that gives 400×600 focused and 360×540 unfocused.
            if (StoryGenerator.storyLines[m_StoryFrame.Index].m_Focus == 0)
            {
                if (LeftCharacter.sprite != null)
                {
                    LeftCharacter.color = Color.white;
                    LeftCharacter.rectTransform.sizeDelta = 
                        new Vector2(StoryGenerator.storyLines[m_StoryFrame.Index].L_SizeX, 
                        StoryGenerator.storyLines[m_StoryFrame.Index].L_SizeY) * 2;
                }
                

                if (RightCharacter.sprite != null)
                {
                    RightCharacter.color = ReadOnlyValue.FocusOutcolor;
                    RightCharacter.rectTransform.sizeDelta = 
                        new Vector2(StoryGenerator.storyLines[m_StoryFrame.Index].R_SizeX, 
                        StoryGenerator.storyLines[m_StoryFrame.Index].R_SizeY) * 1.8f;
                }

            }
            else
            {
                if (LeftCharacter.sprite != null)
                {
                    LeftCharacter.color = ReadOnlyValue.FocusOutcolor;
                    LeftCharacter.rectTransform.sizeDelta =
                        new Vector2(StoryGenerator.storyLines[m_StoryFrame.Index].L_SizeX,
                        StoryGenerator.storyLines[m_StoryFrame.Index].L_SizeY) * 1.8f;
                }

                if (RightCharacter.sprite != null)
                {
                    RightCharacter.color = Color.white;
                    RightCharacter.rectTransform.sizeDelta =
                        new Vector2(StoryGenerator.storyLines[m_StoryFrame.Index].R_SizeX,
                        StoryGenerator.storyLines[m_StoryFrame.Index].R_SizeY) * 2;
                }
            }

            // ResetData reads the line at the current Index, so it runs before Tick.
            ResetData();
            Exception ex = m_StoryFrame.Tick();

            // Tick also signals state through a returned Exception. The two messages listed are
            // treated as normal flow, and any other message is logged as an error. SFX is
            // considered only when Tick returns null.
            if (ex != null)
            {
                switch (ex.Message)
                {
                    case "스토리가 끝났습니다.":
                    case "다음 라인이 이어집니다.":
                        break;
                    default:
                        UnityEngine.Debug.LogError(ex.Message);
                        break;
                }
            }
            else
            {
                if (!FirstSound)
                {
                    StoryFrame.SoundData soundData = m_StoryFrame.SFXSound;

                   
                    if (!string.IsNullOrEmpty(soundData.SoundClipName))
                    {

                        // The line's m_SFX_URLNumber chooses both the asset bundle and its version
                        // for the sound.
                        SoundManager.Instance.PlaySFX(m_StoryFrame.SFXSound.SoundClipName, 
                            AssetBundleLoader.StoryBundle(m_StoryFrame.nowLine.m_SFX_URLNumber), 
                            GameInformation.StoryBundleVerion(m_StoryFrame.nowLine.m_SFX_URLNumber), false, 0, m_StoryFrame.SFXSound.SoundPitch);
                        FirstSound = true;
                    }
                }
            }

            // One iteration runs every 0.05 s of scaled time, about 20 a second, and sprites and
            // sizes are set again each time.
            yield return new WaitForSeconds(0.05f);
        }

        // This releases ToForest's wait and stops Update's animation ticks.
        End = true;

    }


    /// <summary>
    /// Returns null for an empty url or name, a missing sprite or any exception thrown while
    /// loading. The missing-sprite case is thrown and caught here so it shares the message and
    /// stack-trace logging.
    /// </summary>
    Sprite GetSprite(string url, string name)
    {
        if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(name))
        {
            return null;
        }

        try
        {
            Sprite sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(url, GetURLversion(url), name);
            if (sprite == null)
            {
                throw new Exception(string.Format("No Image : {0}", name));
            }

            return sprite;
        }
        catch (Exception EX)
        {
            UnityEngine.Debug.LogError(EX.Message);
            UnityEngine.Debug.LogError(EX.StackTrace);
            return null;
        }
    }

    IEnumerator ToClear()
    {
        // Polls once per frame; either the story ending or Skip ends the wait.
        while (!m_StoryFrame.StoryEnd && !Skip)
        {
            yield return null;
        }

        GeneratorParent.forestGenerator.Clear();

        UIScreenManager.Instance.Show("StageClearPanel", string.Empty);

        // The Story scene is unloaded last, after the forest generator is cleared and the clear
        // panel is shown.
        yield return SceneManager.UnloadSceneAsync("Story");
    }

    IEnumerator ToForest()
    {
        // If either connection flag is set, the coroutine exits without loading Forest, and the
        // story ends in place.
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }

        ImageBundleManager.Instance.Reset();

        InitializeData.Instance.isAlreadyLoad = false;

        GameInformation.CurMap = "Battle";

        GameInformation.SceneName = "Forest";

        yield return new WaitForSeconds(1f);

        GameInformation.SceneName = "Forest";
        // With activation held off, the async load pauses at progress 0.9 until
        // Fade_Anim_MoveScene sets allowSceneActivation.
        AsyncOperation operation = SceneManager.LoadSceneAsync(GameInformation.SceneName);
        operation.allowSceneActivation = false;

        while (!End)
        {
            yield return null;
        }

        // Skip is read only after End is set, which is when the story has finished.
        if (Skip)
        {
            yield return StartCoroutine(No_anim_MoveScene());
        }
        else
        {
            yield return StartCoroutine(Fade_Anim_MoveScene(operation));
        }
    }

    /// <summary>
    /// The BGM volume is restored between two StopBGM calls, and the persistent fade object is
    /// destroyed before LoadingScreen is loaded.
    /// </summary>
    IEnumerator No_anim_MoveScene()
    {
        if (SoundManager.Instance != null)
        {
            // 오디오매니저 인스턴스가 없을 수 있음
            SoundManager.Instance.StopBGM();
            SoundManager.Instance.BGMVolume = BGMSoundVolume;
            SoundManager.Instance.StopBGM();
        }

        yield return SceneManager.UnloadSceneAsync("Forest");

        Destroy(obj);
        obj = null;

        GameInformation.ChangeToScene(GameInformation.EToScene.FOREST);
        SceneManager.LoadScene("LoadingScreen");

        FadeImage.color = Color.clear;
    }


    /// <summary>
    /// Fades the overlay alpha from 0 to 1 over one second of frame time; at 0.25 s elapsed the
    /// alpha is 0.25. It then waits on the held Forest load and activates it once.
    /// </summary>
    IEnumerator Fade_Anim_MoveScene(AsyncOperation operation)
    {
        FadeColot = new Color(0, 0, 0, 0);

        SoundManager.Instance.StopBGM();
        SoundManager.Instance.BGMVolume = BGMSoundVolume;
        SoundManager.Instance.StopBGM();
        
        timerLoadingScreen_Tutorial.SetTutorialValue(timerLoadingScreen_Tutorial.EToScene.FOREST);

        float elapsed = 0f;
        float fadeDuration = 1f;

        while (elapsed < fadeDuration)
        {
            elapsed = elapsed + Time.deltaTime;
            FadeColot.a = elapsed / fadeDuration;
            FadeImage.color = FadeColot;
            yield return null;
        }
        FadeColot.a = 1f;
        FadeImage.color = FadeColot;
        yield return null;

        while (!operation.isDone)
        {
            // The alpha is already 1 after the fade, so this Lerp keeps it at 1.
            FadeColot.a = Mathf.Lerp(FadeColot.a, 1, operation.progress);
            FadeImage.color = FadeColot;

            // A load held back from activation stops at progress 0.9, so this is the point where
            // the scene is ready. Monster spawn details are loaded before activation, and End is
            // cleared so this block cannot run again.
            if (operation.progress >= 0.9f && End)
            {
                FadeColot.a = 1;
                FadeImage.color = FadeColot;

                yield return StartCoroutine(InitializeData.Instance.LoadSpawnMonsterDetails(GameInformation.StageAvailable, this));
                InitializeData.Instance.isAlreadyLoad = false;

                GameInformation.ToForest = true;
                operation.allowSceneActivation = true;
                End = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Maps each of four known bundle URLs to its own version field. Any other url falls back to
    /// the story bundle version for the current area, and this class passes only the story bundle
    /// URL.
    /// </summary>
    private int GetURLversion(string url)
    {
        switch (url)
        {
            case "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle": return GameInformation.extrasBundleVersion;
            case "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle": return GameInformation.iconBundleVersion;
            case "https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle": return GameInformation.uiPrefabBundleVersion;
            case "https://assets.example/DatabasePhp/AssetBundles/NewVer3/storybundle": return GameInformation.bundleVersion.StoryBundle;
        }

        return GameInformation.StoryBundleVerion(StoryUtility.StoryGenerator.Area);
    }


    /// <summary>
    /// Starts each side's animation for the current line only while its guard is clear, then sets
    /// the guard.
    /// </summary>
    private void ResetData()
    {
        if (!L_AnimPlay)
        {
            PlayAnim(StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].L_AnimKinds, true);
            L_AnimPlay = true;
        }
        if (!R_AnimPlay)
        {
            PlayAnim(StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].R_AnimKinds, false);
            R_AnimPlay = true;
        }
    }


    /// <summary>
    /// Places a side from the line's position, scaling Y by 2 on the right and by 1.8 on the left,
    /// and then doubles the size. For example, an L_PosY of 100 becomes 180.
    /// </summary>
    private void SetRectTransform(bool left)
    {
        RectTransform target = (left) ? LeftCharacter.GetComponent<RectTransform>() : RightCharacter.GetComponent<RectTransform>();
        target.anchoredPosition = (!left) ? new Vector2(StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].R_PosX,
            StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].R_PosY * 2) :
            new Vector2(StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].L_PosX,
            StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].L_PosY * 1.8f);

        target.sizeDelta = (!left) ? new Vector2(StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].R_SizeX,
            StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].R_SizeY) :
            new Vector2(StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].L_SizeX,
            StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].L_SizeY);
        target.sizeDelta *= 2;
    }

    /// <summary>
    /// Sets the side's focus colour, then picks its animation state. Here the right side counts as
    /// focused only when m_Focus is exactly 1, and Move also puts the side 326 units off centre.
    /// </summary>
    private void PlayAnim(int AnimKinds, bool left)
    {
        if (left)
        {
            if (LeftCharacter.sprite != null)
            {
                LeftCharacter.color = (StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].m_Focus == 0) ? Color.white : ReadOnlyValue.FocusOutcolor;
            }
        }
        else
        {
            if (RightCharacter.sprite != null)
            {
                RightCharacter.color = (StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].m_Focus == 1) ? Color.white : ReadOnlyValue.FocusOutcolor;
            }
        }

        RectTransform rt = null;
        rt = (!left) ? RightCharacter.GetComponent<RectTransform>() : LeftCharacter.GetComponent<RectTransform>();

        switch (AnimKinds)
        {
            //아무 액션도 없음
            case 0:
                if (left)
                {
                    m_LeftAnim = anim.None;
                }
                else
                {
                    m_RightAnim = anim.None;
                }
                break;
            //옆에서 찾아옴
            case 1:
                if (left)
                {
                    rt.anchoredPosition = new Vector2(-326f, 0);
                    m_LeftAnim = anim.Move;
                }
                else
                {
                    rt.anchoredPosition = new Vector2(326f, 0);
                    m_RightAnim = anim.Move;
                }
                break;
            //캐릭터자체 유동적인 움직임
            case 2:
                if (left)
                {
                    m_LeftAnim = anim.CharacterTilt;
                }
                else
                {
                    m_RightAnim = anim.CharacterTilt;
                }
                break;
            //카메라 흔들림
            case 3:
                if (left)
                {
                    m_LeftAnim = anim.CameraTilt;
                }
                else
                {
                    m_RightAnim = anim.CameraTilt;
                }
                break;
        }
    }


    /// <summary>
    /// Lerps from the current position toward zero with t equal to the elapsed time over AnimValue,
    /// so the motion eases out before it snaps to zero. If AnimValue is 0 or less, the loop is
    /// skipped and the side jumps to zero.
    /// </summary>
    IEnumerator MoveToAnim(bool left)
    {
        RectTransform rt = ((!left) ? RightCharacter : LeftCharacter).GetComponent<RectTransform>();

        rt.anchoredPosition = (!left) ? new Vector2(326f, 0) : new Vector2(-326f, 0);

        float value = (!left) ? StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].R_AnimValue : StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].L_AnimValue;
        float amount = 0f;

        while (amount < value)
        {
            amount += Time.deltaTime;

            rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, Vector2.zero, amount / value);

            yield return null;
        }

        rt.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Fades a side in from clear. The target is FocusOutcolor for the side that m_Focus names and
    /// white for the other side, with the same eased Lerp and final snap as MoveToAnim.
    /// </summary>
    IEnumerator FadeToAnim(bool left)
    {
        Color outColor = new Color();
        Image img = (!left) ? RightCharacter : LeftCharacter;

        if (left)
        { 
            outColor = (StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].m_Focus == 0) ? ReadOnlyValue.FocusOutcolor : Color.white;
        }
        else
        {
            outColor = (StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].m_Focus == 1) ? ReadOnlyValue.FocusOutcolor : Color.white;
        }

        img.color = Color.clear;
        float value = (!left) ? StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].R_AnimValue : StoryUtility.StoryGenerator.storyLines[m_StoryFrame.Index].L_AnimValue;
        float amount = 0f;

        while (amount < value)
        {
            amount += Time.deltaTime;
            img.color = Color.Lerp(img.color, outColor, amount / value);
            yield return null;
        }
        img.color = outColor;
    }
    /// <summary>
    /// Clears the per-side guards, so the next ResetData call starts both sides' animations for the
    /// current line again.
    /// </summary>
    public void ResetBool()
    {
        R_AnimPlay = L_AnimPlay = R_Size = L_Size = false;
    }

    /// <summary>
    /// The state seen on the previous frame; a difference triggers the change checks.
    /// </summary>
    anim oldLeftAnim;
    anim oldRightAnim;
    /// <summary>
    /// Seconds the current animation has run, compared with the line's AnimValue as its duration.
    /// </summary>
    float LeftAmount;
    float RightAmount;

    /// <summary>
    /// Interval between tilt shakes. At 0.018 and about 0.0167 s per frame, the accumulator first
    /// reaches it on the third frame, so a shake happens every third frame. Amount grows only on
    /// shake frames, so an AnimValue of 0.5 lasts about 30 shakes, or roughly 1.5 s.
    /// </summary>
    public float TiltLate = 0.018f;
    float L_TiltValue;
    float R_TiltValue;

    RectTransform L_rt;
    RectTransform R_rt;

    RectTransform Root_rt;

    /// <summary>
    /// Animations advance only while End is false.
    /// </summary>
    void Update()
    {
        if (!End)
        {
            LeftTick();
            RightTick();
        }
     }

    private void LeftTick()
    {
        LeftAnimChangeCheck();

        switch (m_LeftAnim)
        {
            case anim.Move:
                RectTransform rt = LeftCharacter.GetComponent<RectTransform>();
                float value = StoryGenerator.storyLines[m_StoryFrame.Index].L_AnimValue;

                if (LeftAmount < value)
                {
                    LeftAmount += Time.deltaTime;

                    // Moves linearly from −326 to 0. With an AnimValue of 0.5, the x position is
                    // −163 after 0.25 s.
                    rt.anchoredPosition = Vector2.Lerp(new Vector2(-326f, 0), Vector2.zero, LeftAmount / value);
                }
                else
                {
                    rt.anchoredPosition = Vector2.zero;
                    m_LeftAnim = anim.None;
                    LeftAmount = 0;
                }
                break;
            case anim.CameraTilt:

                if (TiltLate <= L_TiltValue)
                {
                    L_TiltValue = 0;

                    CameraTilt(ref m_LeftAnim, ref LeftAmount, StoryGenerator.storyLines[m_StoryFrame.Index].L_AnimValue);
                    break;
                }

                L_TiltValue += Time.deltaTime;

                break;
            case anim.CharacterTilt:
                if (TiltLate <= L_TiltValue)
                {
                    L_TiltValue = 0;
                    CharacterTilt(ref m_LeftAnim, ref L_rt, ref LeftAmount, StoryGenerator.storyLines[m_StoryFrame.Index].L_AnimValue);
                    break;
                }

                L_TiltValue += Time.deltaTime;
                break;
        }
    }

    /// <summary>
    /// 애니메이션 변수가 바꼈을 경우 사용
    /// </summary>
    private void LeftAnimChangeCheck()
    {
        // Only a change of state resets the elapsed amount and position. Entering the same state
        // again while it still runs keeps the old amount. The manager's own RectTransform is also
        // recentred here.
        if (oldLeftAnim != m_LeftAnim)
        {
            LeftAmount = 0;
            RectTransform rt = LeftCharacter.GetComponent<RectTransform>();

            if (m_LeftAnim == anim.Move)
            {
                rt.anchoredPosition = new Vector2(-326f, 0);
            }
            else
            {
                rt.anchoredPosition = Vector2.zero;
            }

            rt = Instance.gameObject.GetComponent<RectTransform>();
            rt.localPosition = Vector2.zero;
        }

        oldLeftAnim = m_LeftAnim;
    }

    private void RightTick()
    {
        RightAnimChangeCheck();
        switch (m_RightAnim)
        {
            case anim.Move:
                RectTransform rt = RightCharacter.GetComponent<RectTransform>();
                float value = StoryGenerator.storyLines[m_StoryFrame.Index].R_AnimValue;

                if (RightAmount < value)
                {
                    RightAmount += Time.deltaTime;

                    // Moves linearly from +326 to 0 over the line's R_AnimValue.
                    rt.anchoredPosition = Vector2.Lerp(new Vector2(326f, 0), Vector2.zero, RightAmount / value);
                }
                else
                {
                    rt.anchoredPosition = Vector2.zero;
                    m_RightAnim = anim.None;
                    RightAmount = 0;
                }
                break;
            case anim.CameraTilt:

                if (TiltLate <= R_TiltValue)
                {
                    R_TiltValue = 0;

                    CameraTilt(ref m_RightAnim, ref RightAmount, StoryGenerator.storyLines[m_StoryFrame.Index].R_AnimValue);
                    break;
                }

                R_TiltValue += Time.deltaTime;

                break;
            case anim.CharacterTilt:
                if (TiltLate <= R_TiltValue)
                {
                    R_TiltValue = 0;
                    CharacterTilt(ref m_RightAnim, ref R_rt, ref RightAmount, StoryGenerator.storyLines[m_StoryFrame.Index].R_AnimValue);
                    break;
                }

                R_TiltValue += Time.deltaTime;
                break;
        }
    }

    /// <summary>
    /// Flips R_rt between (2,2) and (−2,−2) and copies the result to both characters and the root,
    /// so they all shake together. The source is always R_rt, whichever side calls. When the time
    /// runs out, all three return to zero and the state goes back to None.
    /// </summary>
    private void CameraTilt(ref anim m_anim, ref float Amount, float Value)
    {
        if (Amount < Value)
        {
            Amount += Time.deltaTime;

            Vector3 pos = R_rt.anchoredPosition;

            pos.x = (pos.x > 0) ? -2 : 2;
            pos.y = pos.x;

            R_rt.anchoredPosition = pos;
            L_rt.anchoredPosition = Root_rt.anchoredPosition = R_rt.anchoredPosition;
        }
        else
        {
            m_anim = anim.None;
            R_rt.anchoredPosition = Vector2.zero;
            L_rt.anchoredPosition = Root_rt.anchoredPosition = R_rt.anchoredPosition;
            Amount = 0;
        }
    }

    /// <summary>
    /// The same ±2 shake as CameraTilt, applied only to the given side's RectTransform.
    /// </summary>
    private void CharacterTilt(ref anim m_anim, ref RectTransform rt, ref float Amount, float Value)
    {
        if (Amount < Value)
        {
            Amount += Time.deltaTime;

            Vector3 pos = rt.anchoredPosition;

            pos.x = (pos.x > 0) ? -2 : 2;
            pos.y = pos.x;

            rt.anchoredPosition = pos;
        }
        else
        {
            m_anim = anim.None;
            rt.anchoredPosition = Vector2.zero;
            Amount = 0;
        }
    }

    private void RightAnimChangeCheck()
    {
        if (oldRightAnim != m_RightAnim)
        {
            RightAmount = 0;
            RectTransform rt = RightCharacter.GetComponent<RectTransform>();

            // In the Move case, RightTick's Move branch overwrites this −326 start in the same
            // frame by lerping from +326 whenever R_AnimValue is above 0.
            if (m_RightAnim == anim.Move)
            {
                rt.anchoredPosition = new Vector2(-326f, 0);
            }
            else
            {
                rt.anchoredPosition = Vector2.zero;
            }

            rt = Instance.gameObject.GetComponent<RectTransform>();
            rt.localPosition = Vector2.zero;
        }

        oldRightAnim = m_RightAnim;
    }
}
