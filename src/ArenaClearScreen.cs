/*
 * Shows the arena result screen once a match ends. Awake records the win or loss and the medal and
 * rating values from before the result is sent. Start hides the forest HUD and the three panels,
 * then runs two coroutines side by side. One plays the win or defeat Spine animation and sound
 * and, after a fixed delay, fills in both sides and reveals the panels. The other polls arena data
 * until the medal count changes, then writes the medal, rating and rank texts with their changes.
 * The buttons reset the arena handler state before leaving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ArenaClearScreen : ActiveScreen
{
    [Space(10)]
    public Image sunMark;
    public Image resultMark;
    public Image resultText;
    public Image playerFace;
    public Text playerName, playerLevel;
    public Image enemyFace;
    public Text enemyName, enemyLevel;
    public GameObject enemyInfoPanel;
    public Text arenaRating;
    public Text arenaRank;
    /// <summary>
    /// Holds the rank fetched before the last rank refresh; InitText turns it into the rank change.
    /// </summary>
    int prevArenaRank;
    public Text medal;
    /// <summary>
    /// origMedal and origRating are the baseline values captured in Awake; InitText subtracts them
    /// from the refreshed values.
    /// </summary>
    int origMedal;
    int origRating;
    bool isWin;
    public Spine.Unity.SkeletonAnimation resultAnim;
    public Image resultPanel;

    public GameObject TopPanel;
    public GameObject LeftPanel;
    public GameObject RightPanel;


    GameStatsInfo gameStatsInfo = new GameStatsInfo();
    GameObject hudObject;

    private void Awake()
    {
        isWin = ArenaGenerator.arenaGenerator.CheckWin();

        if (!isWin)
        {
            // judg is 1 for a win and 0 for a loss.
            ArenaHandler.judg = 0;
        }
        else
        {
            ArenaHandler.judg = 1;
        }
        // Captured before ArenaWinResult starts, so these hold the pre-match values the later
        // deltas are measured against.
        origMedal = ArenaStaticData.ArenaMedal;
        origRating = ArenaHandler.GetRating();

        resultAnim = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();

        StartCoroutine(ArenaHandler.ArenaWinResult());
        
        Debug.Log("Awake");
    }

    private void Start()
    {
        ForestHUDScreen HUD = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
        if(HUD != null)        {
            hudObject = HUD.gameObject;
            hudObject.SetActive(false);
        }
        // Hides the second child of the top panel; the panels themselves are hidden on the next
        // line until the result animation has had time to play.
        TopPanel.transform.GetChild(1).gameObject.SetActive(false);

        AllSetHide(false);

        StartCoroutine(WaitForUpdateArenaInfo());

        InitImage();

        StartCoroutine(StartResultAnim());
    }

    IEnumerator StartResultAnim()
    {
        StartClearSound(isWin);
        // Picks the win or defeat skeleton asset from the arena bundle and gives the component its
        // own instance of it, then re-initializes the component so the new asset takes effect.
        resultAnim.skeletonDataAsset = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://cdn.example/DatabasePhp/AssetBundles/test/arenabundle",
          GameInformation.arenaBundleVersion,
          isWin ? ArenaStaticData.Arena_Clear_Win_Skel : ArenaStaticData.Arena_Clear_Defeat_Skel));
        resultAnim.Initialize(true);
        resultAnim.transform.localScale = new Vector2(115.56f, 101.25f);
        resultAnim.transform.localPosition = Vector3.zero;
        resultAnim.GetComponent<MeshRenderer>().sortingOrder = 1;

        StartCoroutine(AnimStart());

        // The panels and player info stay hidden for a fixed 4.2 seconds. This delay does not
        // depend on the animation's real length.
        yield return new WaitForSeconds(4.2f);

        InitPlayerInfo();
        InitEnemyInfo();

        AllSetHide(true);

        // Scrolls the left panel's list back to the top, which is 1 on the vertical normalized
        // scale.
        LeftPanel.transform.GetChild(2).GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }

    private void StartClearSound(bool Win)
    {
        if (Win)
        {
            SoundManager.Instance.PlaySFX("StageCleared", false ,0 , 1, -1);
        }
        else
        {
          // A win uses the sound manager's named clip, while a defeat loads its clip from the
          // arena bundle.
          AudioClip sfx = AssetBundleLoader.Instance.GetAssetBundleAudioClip("https://cdn.example/DatabasePhp/AssetBundles/test/arenabundle",
            GameInformation.arenaBundleVersion,
            ArenaStaticData.Arena_Defeat_SFX);
            SoundManager.Instance.PlaySFX(sfx, false, 0, 1);
        }
    }

    IEnumerator AnimStart()
    {
        resultAnim.AnimationState.SetAnimation(0, isWin ? ArenaStaticData.Arena_Clear_Win_Anim : ArenaStaticData.Arena_Clear_Defeat_Anim, false);
        // Waits for the length of the animation the component reports; on a defeat it then
        // switches to the looping variant, named with a " loop" suffix.
        yield return new WaitForSeconds(GetAnimLength());
        if (!isWin)
        {
            resultAnim.AnimationState.SetAnimation(0, ArenaStaticData.Arena_Clear_Defeat_Anim + " loop", true);
        }
    }

    private float GetAnimLength()
    {
        return resultAnim.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(resultAnim.AnimationName).duration;
    }

    public IEnumerator WaitForUpdateArenaInfo()
    {
        medal.enabled = false;
        arenaRating.enabled = false;

        // Repeats until the medal count differs from the Awake baseline, refreshing the arena info
        // and then the rank info each pass. The rank is saved between those two calls, so it keeps
        // the value from before the rank refresh.
        while(origMedal == ArenaStaticData.ArenaMedal)
        {
            yield return StartCoroutine(ArenaHandler.GetArenaInfo());
            prevArenaRank = ArenaStaticData.ArenaMyRank;
            yield return StartCoroutine(ArenaRankHandler.GetArenaRankInfo());
        }

        InitText();

        medal.enabled = true;
        arenaRating.enabled = true;

    }

    void Update()
    {

    }
    
    void InitImage()
    {
        sunMark.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/test/arenabundle",
          GameInformation.arenaBundleVersion,
          "Arena UI v2 black");
        sunMark.gameObject.SetActive(false);

        resultMark.gameObject.SetActive(false);
        resultText.gameObject.SetActive(false);

        resultPanel.enabled = false;
    }

    void InitText()
    {
        int medalChange = ArenaStaticData.ArenaMedal - origMedal;
        int ratingChange = ArenaHandler.GetRating() - origRating;

        // Negative changes already carry their minus sign, and anything else gets a "+". For
        // example, 100 medals becoming 120 shows "120(+20)", and no change shows "+0".
        medal.text = ArenaStaticData.ArenaMedal.ToString() + "(" + (medalChange < 0 ? medalChange.ToString() : "+" + medalChange) + ")";
        arenaRating.text = ArenaHandler.GetRating().ToString() + "(" + (ratingChange < 0 ? ratingChange.ToString() : "+" + ratingChange) + ")";
        // The sign is reversed so that a smaller rank number reads as a gain. For example, rank 10
        // becoming 7 gives 3 and shows "7(+3)", rank 7 becoming 10 shows "10(-3)", and no change
        // shows "-".
        prevArenaRank -= ArenaStaticData.ArenaMyRank;
        arenaRank.text = ArenaStaticData.ArenaMyRank.ToString() + "(" + (prevArenaRank == 0 ? "-" : (prevArenaRank <= 0 ? prevArenaRank.ToString() : "+" + prevArenaRank)) + ")";
    }

    void InitEnemyInfo()
    {
        if (ArenaStaticData.is3VS3)
        {
            // In 3v3, each enemy index picks its slot by child order and reads the same index from
            // the team gender, name and level arrays. Those arrays and the panel's children must
            // therefore be at least as long as the ID array.
            for (int i = 0; i < ArenaStaticData.arenaEnemyTeamRandID.Length; i++)
            {
                SetSlot(enemyInfoPanel.transform.GetChild(i));

                enemyFace.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                        "https://cdn.example/DatabasePhp/AssetBundles/test/arenabundle",
                        GameInformation.arenaBundleVersion,
                        ArenaStaticData.arenaEnemyTeamChGen[i] == 0 ? "smallMale" : "smallFemale");
                enemyName.text = ArenaStaticData.arenaEnemyTeamName[i];
                enemyLevel.text = "LV " + ArenaStaticData.arenaEnemyTeamLevel[i];

                enemyFace.gameObject.SetActive(true);
                enemyName.gameObject.SetActive(true);
                enemyLevel.gameObject.SetActive(true);
            }

        }
        else
        {
            SetSlot(enemyInfoPanel.transform.GetChild(0));
            // In the one-enemy case, only the first slot is used, and the second and third slots
            // are hidden.
            enemyInfoPanel.transform.GetChild(1).gameObject.SetActive(false);
            enemyInfoPanel.transform.GetChild(2).gameObject.SetActive(false);

            enemyFace.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                        "https://cdn.example/DatabasePhp/AssetBundles/test/arenabundle",
                        GameInformation.arenaBundleVersion,
                        ArenaStaticData.arenaEnemyChGen == 0 ? "smallMale" : "smallFemale");
            enemyName.text = ArenaStaticData.arenaEnemyName;
            enemyLevel.text = "LV " + ArenaStaticData.arenaEnemyLevel;

            enemyFace.gameObject.SetActive(true);
            enemyName.gameObject.SetActive(true);
            enemyLevel.gameObject.SetActive(true);
        }


    }
    void SetSlot(Transform enemySlot)
    {
        enemySlot.gameObject.SetActive(true);
        // Repoints the shared enemyFace, enemyName and enemyLevel fields at this slot's children 1
        // to 3. Callers must call this before writing the sprite and texts, or the writes land in
        // the previously selected slot.
        enemyFace = enemySlot.GetChild(1).GetComponent<Image>();
        enemyName = enemySlot.GetChild(2).GetComponent<Text>();
        enemyLevel = enemySlot.GetChild(3).GetComponent<Text>();
    }

    void InitPlayerInfo()
    {
        playerFace.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
            "https://cdn.example/DatabasePhp/AssetBundles/test/arenabundle",
            GameInformation.arenaBundleVersion,
            GameInformation.CharacterPlayer == 0 ? "bigMale" : "bigFemale");

        playerName.text = GameInformation.FinalUsername;
        playerLevel.text = "LV " + GameInformation.PlayerLevel.ToString();
        playerFace.gameObject.SetActive(true);
        playerName.gameObject.SetActive(true);
        playerLevel.gameObject.SetActive(true);
    }

    public void OnClickMain()
    {
        // Both navigation buttons reset the handler data and update the stats before moving to the
        // arena or the matching screen.
        ArenaHandler.ResetHandleData();
        gameStatsInfo.UpdateStatsInfo(false);

        ArenaHandler.ToArena();
    }

    public void OnClickRematching()
    {
        ArenaHandler.ResetHandleData();
        gameStatsInfo.UpdateStatsInfo(false);

        ArenaHandler.ToArenaMatch();
    }

    public void OnClickInfo()
    {
    }


    public override void Show()
    {
        base.Show();
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    public void AllSetHide(bool setOn)
    {
        TopPanel.SetActive(setOn);
        LeftPanel.SetActive(setOn);
        RightPanel.SetActive(setOn);
    }
}
