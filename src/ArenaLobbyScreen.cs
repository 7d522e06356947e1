/*
 * Drives the arena lobby screen. On Start it fills in the player's rating, record, tier and season
 * bar, builds the fixed reward table and opens the first ranking tab, which starts a server
 * request. Ranking requests run as coroutines through RankingRequest, which records which tab
 * asked. Update polls ArenaStaticData.ArenaRankUpdate; when a reply lands, it briefly sets current
 * to the requesting tab so RankingView fills that tab's slot array, then shows the panel only if
 * that tab is still selected. The top and friend lists are paged five entries at a time by
 * shifting the TMin/TMax and FMin/FMax windows, and Continue and FContinue stop paging once a page
 * comes back short.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class ArenaLobbyScreen : ActiveScreen
{
    private const string URL = "https://assets.example/DatabasePhp/AssetBundles/test/arenabundle";

    [Space(8)]
    public Text headerTxt;

    [Space(8)]
    [Header("Left Screen")]
    public Text leftPanelText;
    public GameObject rankingScroll;
    public GameObject rankingTabs;
    public GameObject maskot;
    int selectedTabIndex;
    /// <summary>
    /// Computed once when the component is constructed, from the static values at that moment. For
    /// example, ChangeStageAvail 40 and WorldMapNumber 3 give 40 - 2 * 15 = 10.
    /// </summary>
    private int totalStageOpen = GameInformation.ChangeStageAvail - (GameInformation.WorldMapNumber - 1) * 15;

    [Space(8)]
    [Header("Right Screen")]
    public Text rating;
    public Text ranking;
    public Text record;
    public Text winPer;
    public Text winStreak;
    public Text tierName; //TierIcon.cs참고
    public Image tierIcon;
    public Image seasonTimerBar;
    public Text seasonTimerLeft;
    public GameObject companionPlace;

    [Space(8)]
    [Header("Popup")]
    public GameObject rewardView;
    public GameObject rewardTabs;
    public GameObject rewardPanel;
    
    [Space(8)]
    [Header("Ranking")]
    public GameObject[] rankingSlot;
    public GameObject[] topRankingSlot;
    public GameObject[] friendRankingSlot;

    void Start()
    {
        // Ranking 정보 로드

        headerTxt.text = ArenaHandler.GetMatchString();
        SetLeftPanelText();
        SetStatusData();
        SetTierData();
        SetSeasonTimerBar();
        for (int i = 0; i < rankingSlot.Length; i++)
        {
            rankingSlot[i].SetActive(false);
        }
        // INIT must run before InitRankingTab, because it resets the paging windows and load flags
        // that the tab click then reads.
        Ranking(RankingState.INIT);
        InitRankingTab(); //Ranking 정보 로드가 마무리된 이후에 자동으로 RankingState.My 정보를 보여줌(OnClickRankingTab 내에 Ranking(RankingState.My) 실행)
        InitRewardView();
    }

    private enum Arrow { DOWN, UP };
    public enum RankingState { My, TOP, FRIEND, INIT };
    RankingState current, prev;
    /// <summary>
    /// Inclusive, 1-based rank windows for the top (T) and friend (F) lists. RankingView writes
    /// entry Min into slot index Min - 1.
    /// </summary>
    int TMin, TMax, FMin, FMax;
    /// <summary>
    /// RankingView sets these from the slots it fills, and ValueChanged pages only while they are
    /// true.
    /// </summary>
    bool Continue, FContinue;
    /// <summary>
    /// Set when a request is started, not when its reply arrives, so a tab is not requested twice.
    /// </summary>
    private bool isRankingLoad = false, isTopRankingLoad = false, isFriendRankingLoad = false;
    // The tab whose request the last ranking reply answered.
    private RankingState repliedState;
    private static float iTime;

    void Update()
    {
        // The reply coroutine raises this flag. It is cleared here after one view pass, so each
        // reply is drawn once.
        if (ArenaStaticData.ArenaRankUpdate)
        { //서버로부터 Ranking 정보를 받아 갱신되면 화면에 뿌려주기 시작함
            RankingState shown = current;
            // RankingView picks its slot array and window from current, so it is pointed at the
            // tab that asked, even if the user has since switched tabs.
            current = repliedState;
            ranking.text = ArenaStaticData.ArenaMyRank.ToString() + "위";
            RankingView();
            ArenaStaticData.ArenaRankUpdate = false;
            // If the user moved to another tab meanwhile, the answered tab's slots are filled but
            // its panel stays hidden, and the visible tab is restored.
            if (current != shown)
            {
                current = shown;
                return;
            }
            // Only the panel of the tab that made the request is shown, and only while that tab
            // is still selected.
            if (current == RankingState.My)
            {
                rankingSlot[0].transform.parent.gameObject.SetActive(true);
            }

            if (current == RankingState.TOP)
            {
                rankingScroll.SetActive(true);
            }

            if (current == RankingState.FRIEND)
            {
                friendRankingSlot[0].transform.parent.parent.parent.gameObject.SetActive(true);
                leftPanelText.gameObject.SetActive(false);
            }
            else if (leftPanelText.gameObject.GetActive())
            {
                leftPanelText.gameObject.SetActive(false);
            }
        }
    }

    private void InitRankingTab()
    {
        RankingState state = RankingState.My;
        // Players below level 30 start on the top list, and the personal tab button (child 0) is
        // made non-interactable.
        if(GameInformation.PlayerLevel < 30)
        {
            state = RankingState.TOP;
            current = RankingState.TOP;

            rankingTabs.transform.GetChild(0).GetComponent<Button>().interactable = false;
        }
        OnClickRankingTab((int)state);
    }

    private void SetLeftPanelText()
    {
        rankingScroll.SetActive(false);
        leftPanelText.gameObject.SetActive(true);
        rankingSlot[0].transform.parent.gameObject.SetActive(false);
        leftPanelText.text = "아레나 랭킹을 로드하고 있습니다...";
        companionPlace.SetActive(false);
        maskot.SetActive(false);
    }

    /*
     * 0 : 개인 랭킹
     * 1 : 전체 랭킹
     * 2 : 친구 랭킹
     */
    public void OnClickRankingTab(int index)
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        string _nonSelectedColor = "#A5A5A5FF";
        string _selectedColor = "#FFFFFFFF";

        string _bgNonSelectedSpriteName = "new_Off tab";
        string _bgSelectedSpriteName = "new_On Tab";

        Color _color;
        ColorUtility.TryParseHtmlString(_nonSelectedColor, out _color);

        // Every tab except the chosen one gets the off sprite and grey label. This relies on child
        // order matching the index values 0 = My, 1 = TOP, 2 = FRIEND.
        for (int i = 0; i < rankingTabs.transform.childCount; i++)
        {
            if (i != index)
            {
                rankingTabs.transform.GetChild(i).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URL, GameInformation.arenaBundleVersion, _bgNonSelectedSpriteName);
                rankingTabs.transform.GetChild(i).GetChild(0).GetComponent<Text>().color = _color;
            }
        }

        ColorUtility.TryParseHtmlString(_selectedColor, out _color);

        var myTabImage = rankingTabs.transform.GetChild(index).GetComponent<Image> ();
        var _bgSelectedSprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URL, GameInformation.arenaBundleVersion, _bgSelectedSpriteName);
        rankingTabs.transform.GetChild(index).GetComponent<Image>().sprite = _bgSelectedSprite;
        myTabImage.sprite = _bgSelectedSprite;
        rankingTabs.transform.GetChild(index).GetChild(0).GetComponent<Text>().color = _color;

        if (index == 1)
        {
            // Only the first visit requests data. Later visits just show the existing scroll,
            // because paging extends it through ValueChanged.
            if (!isTopRankingLoad)
            {
                isTopRankingLoad = true;
                Ranking((RankingState)index);
            }
            else
            {
                rankingScroll.SetActive(true);
            }
            
            rankingSlot[0].transform.parent.gameObject.SetActive(false);
            friendRankingSlot[0].transform.parent.parent.parent.gameObject.SetActive(false);

            // A normalized vertical position of 1 puts the list back at its top each time the tab
            // is opened.
            rankingScroll.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        }
        else if (index == 0)
        {
            // MyRanking requests only once. Once a request has started, revisiting the tab just
            // shows the panel, even before the reply arrives.
            if (isRankingLoad)
            {
                rankingSlot[0].transform.parent.gameObject.SetActive(true);
            }

            Ranking((RankingState)index);
            rankingScroll.SetActive(false);
            friendRankingSlot[0].transform.parent.parent.parent.gameObject.SetActive(false);
        }
        else if (index == 2)
        {
            // Same once-only request as the top tab. Later visits reveal the friend panel
            // directly.
            if (!isFriendRankingLoad)
            {
                isFriendRankingLoad = true;
                Ranking((RankingState)index);
            }
            else
            {
                friendRankingSlot[0].transform.parent.parent.parent.gameObject.SetActive(true);
            }

            rankingSlot[0].transform.parent.gameObject.SetActive(false);
            rankingScroll.SetActive(false);
        }
    }

    public void OnClickTabOnRewardView(int index)
    {
        // Tab 1 only shows a message popup and returns, so the tab styling and the visible panel
        // stay unchanged.
        if (index.Equals(1))
        {
            DynamicErrorScreen popUp = UIScreenManager.Instance.Show("DynamicErrorPanel") as DynamicErrorScreen;          
            popUp.InitializeMessage("아레나 시즌이 시작되면 공개 됩니다.");
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        string _nonSelectedColor = "#A5A5A5FF";
        string _selectedColor = "#FFFFFFFF";

        string _bgNonSelectedSpriteName = "new_Off tab";
        string _bgSelectedSpriteName = "new_On Tab";

        Color _color;
        ColorUtility.TryParseHtmlString(_nonSelectedColor, out _color);

        //reward View panel contain rewardTabs & rewardPannel
        var rewardViewPanel = rewardView.transform.GetChild(rewardView.transform.childCount - 1);

        for (int i = 0; i < rewardTabs.transform.childCount; i++)
        {
            if (i != index)
            {
                rewardTabs.transform.GetChild(i).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URL, GameInformation.arenaBundleVersion, _bgNonSelectedSpriteName);
                rewardTabs.transform.GetChild(i).GetChild(0).GetComponent<Text>().color = _color;
                rewardViewPanel.GetChild(i).gameObject.SetActive(false);
            }
        }

        ColorUtility.TryParseHtmlString(_selectedColor, out _color);

        var image = rewardTabs.transform.GetChild(index).GetComponent<Image>();
        var _bgSelectedSprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URL, GameInformation.arenaBundleVersion, _bgSelectedSpriteName);
        rewardTabs.transform.GetChild(index).GetComponent<Image>().sprite = _bgSelectedSprite;
        image.sprite = _bgSelectedSprite;
        rewardTabs.transform.GetChild(index).GetChild(0).GetComponent<Text>().color = _color;
        // Exactly one reward panel is active afterwards: the loop above turned off every other
        // index.
        rewardViewPanel.GetChild(index).gameObject.SetActive(true);
    }

    public void OnClickViewReward()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // Toggles the reward popup, which is hidden by InitRewardView at start.
        if (rewardView.activeSelf)
        {
            rewardView.SetActive(false);
        }
        else
        {
            rewardView.SetActive(true);
        }
    }

    public void OnClickShop()
    {
        //non avail
    }

    public void OnClickCompanionSetting()
    {
        //non avail
    }

    public void OnClickMatchingStart()
    {
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("ButtonTap");

        Single<ArenaUIManager>.Get.Show (ArenaStaticData.Arena_Matching_Screen);
    }

    private void SetStatusData()
    {
        rating.text = ArenaHandler.GetRating() + "점";
        ranking.text = "0";
        record.text = ArenaHandler.GetWin() + "승 " + ArenaHandler.GetDefeate() + "패";
        // This guard avoids dividing by zero when no matches are played. For example, 7 wins and 3
        // losses give 7 / 10 * 100 = 70, shown as 70%.
        if(ArenaHandler.GetWin() + ArenaHandler.GetDefeate() > 0)
        {
            winPer.text = Mathf.RoundToInt((float)ArenaHandler.GetWin() / (ArenaHandler.GetWin() + ArenaHandler.GetDefeate()) * 100) + "%";
        }
        else
        {
            winPer.text = "0%";
        }
        winStreak.text = "-준비 중입니다-";
    }

    private void SetTierData()
    {
        // The same tier text lookup, called with true, gives the sprite name inside the arena
        // bundle; called with false, it gives the display name, followed by the tier number.
        tierIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URL, GameInformation.arenaBundleVersion, ArenaHandler.GetTierText(ArenaHandler.GetRating(), true));
        tierName.text = ArenaHandler.GetTierText(ArenaHandler.GetRating(), false) + " " + ArenaHandler.GetTierNumber(ArenaHandler.GetRating());
    }

    private void SetSeasonTimerBar()
    {
        seasonTimerLeft.text = "베타테스트 기간입니다";
        seasonTimerBar.fillAmount = 1;
    }

    public void InitRewardView()
    {
        rewardView.SetActive(false);  
        OnClickTabOnRewardView(0);
        MakingSlot();
    }
    
    public void MakingSlot()
    {
        int[] _reward = new int[] { 600, 500, 400, 300, 250, 200, 150, 120, 100, 80, 70, 60, 50, 40, 30 };
        int count = 1;
        string[] _rank = new string[]{"다이아","플레티넘","골드","실버","브론즈"};

        // The 15 rows form 5 tiers of 3 sub-ranks. Row i takes tier _rank[i / 3] with suffix count
        // cycling 1, 2, 3. For example, i = 4 gives tier index 1 with suffix 2 and reward 250, and
        // i = 14 gives tier index 4, suffix 3, reward 30. rewardPanel needs at least 15 children.
        for(int i = 0; i < 15; i++)
        {
            if (count > 3)
                count = 1;

            rewardPanel.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = _rank[i / 3]+ count;
            rewardPanel.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = _reward[i].ToString();
            count++;
        }
    }

    public void OnClickBackButton()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        UIScreenManager.Instance.ForceHide (ArenaStaticData.Arena_Lobby_Screen);  

        Single<ArenaUIManager>.Get.Show(ArenaStaticData.Arena_Select_Screen);
    }

    public override void Show()
    {
        try
        {
            // Rebinds the shared back button to this screen. If the static button is not set yet,
            // the exception is logged and the screen is still shown.
            ArenaUIManager.g_Backbutton.onClick.RemoveAllListeners();
            ArenaUIManager.g_Backbutton.onClick.AddListener(delegate
            {
                OnBack();
            });
        }
        catch
        {
            Debug.Log("호출 순서가  빠르다/");         
        }
        base.Show();
    }

    public override void OnBack()
    {
        // Unlike Show, a failure while rebinding returns without calling base.OnBack.
        try
        {
            ArenaUIManager.g_Backbutton.onClick.RemoveAllListeners();
            ArenaUIManager.g_Backbutton.onClick.AddListener(delegate
            {
                OnBack();
            });
        }
        catch
        {
            return;
        }
        base.OnBack();
    }

    public void Ranking(RankingState index)
    {
        // Only stored here. Dispatch below picks the loader, and each loader sets current itself.
        prev = index;

        switch (index)
        {
            case RankingState.INIT:
                InitRanking();
                break;
            case RankingState.My:
                MyRanking();
                break;
            case RankingState.TOP:
                TopRanking();
                break;
            case RankingState.FRIEND:
                FriendRanking();
                break;

        }
    }

    /* For Initialize */
    public void InitRanking()
    {
        InitRankingParameter();
        current = RankingState.My;
        leftPanelText.gameObject.SetActive(true);
        leftPanelText.text = "아레나 랭킹을 로드하고 있습니다...";
    }
    /* For Initialize */
    public void InitRankingParameter()
    {
        //상위 랭킹 변수 초기화
        TMin = 1;
        // TMin = 1 and TMax = 5, and likewise for the friend window, so the first page holds ranks
        // 1 to 5.
        TMax = 5;

        //친구 랭킹 변수 초기화
        FMin = 1;
        FMax = 5;

        //이후 슬롯 생성 가능여부 초기화
        Continue = true;
        FContinue = true;
        isRankingLoad = false;
        isTopRankingLoad = false;
        isFriendRankingLoad = false;
    }

    public void MyRanking()
    {
        current = RankingState.My;
        // Requests once per INIT reset. The flag is set after the coroutine starts, and any later
        // call only updates current.
        if (!isRankingLoad)
        {
            leftPanelText.gameObject.SetActive(true);
            leftPanelText.text = "아레나 랭킹을 로드하고 있습니다...";
            StartCoroutine(RankingRequest(RankingState.My, ArenaRankHandler.GetArenaRankInfo()));
            isRankingLoad = true;
        }
    }
    public void TopRanking()
    {
        current = RankingState.TOP;
        // Pages are requested only while the window ends at or below 50. Pages 1-5 through 46-50
        // are fetched; scrolling to 51-55 or beyond sends no request.
        if (TMax <= 50)
        {
            TMin = Mathf.Max(TMin, 1);
            TMax = Mathf.Min(TMax, 50);
            leftPanelText.gameObject.SetActive(true);
            leftPanelText.text = "아레나 랭킹을 로드하고 있습니다...";
            StartCoroutine(RankingRequest(RankingState.TOP, ArenaRankHandler.GetArenaTopRankInfo(TMin, TMax, 0)));

        }
        // Once paging passes 50, TMax stays pinned at 55 however far ValueChanged pushes it.
        TMax = Mathf.Min(TMax, 55);
    }

    public void FriendRanking()
    {
        current = RankingState.FRIEND;
        // The friend list stops requesting past 30. FMax is then held at 35 by the clamp below,
        // and type 1 selects friend data in the same call the top list uses with 0.
        if (FMax <= 30)
        {
            FMin = Mathf.Max(FMin, 0);
            FMax = Mathf.Min(FMax, 30);
            leftPanelText.gameObject.SetActive(true);
            leftPanelText.text = "아레나 랭킹을 로드하고 있습니다...";
            StartCoroutine(RankingRequest(RankingState.FRIEND, ArenaRankHandler.GetArenaTopRankInfo(FMin, FMax, 1)));
        }
        FMax = Mathf.Min(FMax, 35);
    }

    // A request ends in the frame its reply raises ArenaRankUpdate, before the next Update reads it.
    private IEnumerator RankingRequest(RankingState state, IEnumerator request)
    {
        // Waits for the server call to finish, then records which tab the reply belongs to so the
        // next Update can route it.
        yield return StartCoroutine(request);
        repliedState = state;
    }

    /* For ranking slot load */
    public void RankingView()
    {
        // The reply is placed in ArenaStaticData's parallel arrays (rank, name, point, gender,
        // ID). Entry j of each array describes the same player.
        if (ArenaStaticData.ArenaRank != null) //랭킹정보 로딩이 완료되었다면
        {

            GameObject[] slot;
            int Min = 0;
            int Max = 5;
            // The My tab reads the same TMin/TMax window as the top list, but writes into
            // rankingSlot.
            if (current == RankingState.My)
            {
                slot = rankingSlot;
                Min = TMin;
                Max = TMax;
            }
            else if (current == RankingState.TOP)
            {
                slot = topRankingSlot;
                Min = TMin;
                Max = TMax;
            }
            else
            {
                slot = friendRankingSlot;
                Min = FMin;
                Max = FMax;
            }

            string[] _tierName = { "Gold Rank", "Silver Rank", "Bronze Rank", "Normal Rank" };
            string[] _tierFrame = { "Gold Frame", "Silver Frame", "Bronze Frame", "Normal Frame" };
            // top is the zero-based medal index of the first returned rank and rises by one per
            // slot. If the first rank is 1, slots get Gold, Silver, Bronze and Normal badges and
            // the fifth gets none. If the first rank is 3, only two slots get badges (Bronze,
            // Normal).
            int top = ArenaStaticData.ArenaRank[0] - 1;
            for (int i = Min - 1; i < Max; i++, top++)
            {
                // A first rank of 0 is treated as an empty reply: no badges, plain frames.
                if (top < 4 && ArenaStaticData.ArenaRank[0] != 0)
                {
                    slot[i].transform.GetChild(0).GetComponent<Image>().enabled = true;
                    slot[i].transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URL, GameInformation.arenaBundleVersion, _tierName[top]);
                    slot[i].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URL, GameInformation.arenaBundleVersion, _tierFrame[top]);
                }
                else
                {
                    slot[i].transform.GetChild(0).GetComponent<Image>().enabled = false;
                    slot[i].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URL, GameInformation.arenaBundleVersion, _tierFrame[3]);
                }
            }            

            for (int i = Min - 1; i < Max; i++) //5개 슬롯에 해당하는 사람의 id,rank,rating을 받아와서 slot 갱신해줘야함
            {
                Transform slotTr = slot[i].GetComponent<Transform>();
                // Reply entry j = i - (Min - 1) goes into slot i. For example, window 6-10 fills
                // slots 5..9 from entries 0..4. A reply shorter than the window leaves the
                // remaining slots cleared.
                if (ArenaStaticData.ArenaRank.Length > (i - (Min - 1)) && ArenaStaticData.ArenaRank[0] != 0)
                {
                    slotTr.GetComponentInChildren<Button>().onClick.AddListener(() => RankingInfo(slotTr.gameObject));
                    // Stores gender and ID as "gender.ID" in a child object's name. RankingInfo
                    // later splits it on '.' to identify the player.
                    slotTr.GetChild(3).GetChild(0).name = ArenaStaticData.ArenaRankGender[(i - (Min - 1))].ToString() + "." + ArenaStaticData.ArenaRankID[(i - (Min - 1))].ToString();
                    slotTr.GetChild(4).GetComponentInChildren<Image>().color = new Color(1,1,1,1);
                    slotTr.GetChild(4).GetComponentInChildren<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URL, GameInformation.arenaBundleVersion, ArenaHandler.GetTierText(ArenaStaticData.ArenaRankPoint[(i - (Min - 1))], true));
                    slotTr.GetChild(4).GetComponentInChildren<Text>().text = ArenaHandler.GetTierText(ArenaStaticData.ArenaRankPoint[(i - (Min - 1))], false) + " " + ArenaHandler.GetTierNumber(ArenaStaticData.ArenaRankPoint[(i - (Min - 1))]);
                    slotTr.GetChild(0).GetComponentInChildren<Text>().text = ArenaStaticData.ArenaRank[(i - (Min - 1))].ToString();
                    slotTr.GetChild(2).GetComponentInChildren<Text>().text = ArenaStaticData.ArenaRankName[(i - (Min - 1))];
                    slotTr.GetChild(1).GetComponentInChildren<Text>().text = ArenaStaticData.ArenaRankPoint[(i - (Min - 1))].ToString();
                    // Because this runs for every slot in order, the flag ends up reflecting the
                    // last slot: a full page keeps paging on, and a short one turns it off.
                    if (current == RankingState.TOP)
                        Continue = true;                                 //잘 들와 있으면 다음 슬롯을 만들 수 있게 true로 바꿔줌. 아니면 더 이상 슬롯을 만들 요소가 없는 상황임
                    else if (current == RankingState.FRIEND)
                        FContinue = true;
                    if (!slot[i].GetActive())//ActiveSelf
                        slot[i].SetActive(true);
                }
                else //만약 생성할 슬롯이 더 이상 없으면 
                {
                    // An empty slot is blanked and hidden, and its tier icon is made fully
                    // transparent.
                    slotTr.GetChild(4).GetComponentInChildren<Image>().color = new Color(1, 1, 1, 0);
                    slotTr.GetChild(4).GetComponentInChildren<Text>().text = string.Empty;
                    slotTr.GetChild(0).GetComponentInChildren<Text>().text = string.Empty;
                    slotTr.GetChild(2).GetComponentInChildren<Text>().text = string.Empty;
                    slotTr.GetChild(1).GetComponentInChildren<Text>().text = string.Empty;
                    if (current == RankingState.TOP)
                        Continue = false;               //더 이상 슬롯을 만들 수 없게 막음
                    else if (current == RankingState.FRIEND)
                        FContinue = false;
                    slot[i].SetActive(false);  //빈 슬롯은 false로해줌
                }
            }
        }
    }

    /* 이미지 슬라이드로 다음 화면 로딩시 역할 */
    public void ValueChanged(Vector2 value)
    {
        // Paging is checked only on the frame the pointer is released, not on every scroll delta.
        if (Input.GetMouseButtonUp(0))
        {
            if (rankingScroll.GetActive())
            { //그 전에 보고 있던 랭킹 리스트 상태에 따라서 배열요소를 바꿔줌
                // If this handler is wired to a ScrollRect's value-changed event, a y of 0 or less
                // means the list has reached its bottom. A visible top scroll pages the top list;
                // otherwise the friend list is paged.
                if (value.y <= 0 && Continue == true)
                {
                    // Both window ends move together, so each page stays five entries wide.
                    TMin += 5;
                    TMax += 5;
                    Ranking(RankingState.TOP);
                }
            }
            else
            {
                if (value.y <= 0 && FContinue == true)
                {
                    FMin += 5;
                    FMax += 5;
                    Ranking(RankingState.FRIEND);
                }
            }
        }
    }

    /* When ranking 'OK' Button clicked */
    public void RankingInfo(GameObject ButtonRoot)
    {
        SoundManager.Instance.PlaySFX("ButtonTap");//효과음 삽입

        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.CreateGetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        lobbyHUDScreen.otherPlayerInfoClicked = true;
        lobbyHUDScreen.otherPlayerPetClicked = true;
        // Splits the "gender.ID" name written by RankingView: part 1 is passed as the pet name and
        // part 0 as the gender.
        lobbyHUDScreen.otherPlayerPetName = ButtonRoot.transform.GetChild(3).GetChild(0).name.Split('.')[1];
        lobbyHUDScreen.otherPlayerPetGender = ButtonRoot.transform.GetChild(3).GetChild(0).name.Split('.')[0];
        lobbyHUDScreen.otherPlayerName = ButtonRoot.transform.GetChild(2).GetComponent<Text>().text;
        StartCoroutine(Window(lobbyHUDScreen));
    }

    public IEnumerator Window(LobbyHUDScreen lobbyHUDScreen)
    {
        // First loads the selected player's companion equipment, then the local player's own
        // inventory and equipment, each only if not loaded before.
        yield return StartCoroutine(ServerFunction.ServerLoadCompanionEquipmentData(null, lobbyHUDScreen.otherPlayerPetName, lobbyHUDScreen.otherPlayerPetGender,
                    lobbyHUDScreen.otherPlayerPetClicked, lobbyHUDScreen.otherPlayerInfoClicked));

        if (PetInventoryDataHandler.Instance.IsFirstLoadPetInventory == false)
        {
            yield return StartCoroutine(ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(), GameInformation.Gender.ToString()));
        }

        if (PetInventoryDataHandler.Instance.IsFirstEquipLoadPetInventory == false)
        {
            yield return StartCoroutine(ServerFunction.ServerLoadCompanionEquipmentData());
        }

        // Runs only after all loads above have finished.
        BackScreen BackPanel = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
        BackPanel.Count = 3;
    }
}
