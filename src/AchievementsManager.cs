/*
 * Drives an achievements screen that opens with two bars filling over animTime seconds, then lets
 * the player pick one of four categories from a selection window to show that category's view. At
 * the same time LoadData posts the player's id, character and a hashed code to the server, splits
 * the reply into parallel comma lists and rebuilds the public achievements list from them. The
 * category buttons stay inert until BarAnim finishes, because Start strips their listeners and
 * only BarAnim's end attaches them. OpenAchievementWindow and OnQuitView_OnBack switch between the
 * selection window and the views, and OnBack restores the lobby HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class AchievementsManager: ActiveScreen  {

    [SerializeField]
    private BarImage TopBar, BottomBar;

    [SerializeField]
    private Text TitleText;

    /// <summary>
    /// Length of the bar fill animation in seconds; BarAnim divides elapsed time by it, so at 1
    /// second the top bar is at 0.5.
    /// </summary>
    private float animTime = 2f;
    private GameObject AchievementSelectWindow;

    [SerializeField]
	private GameObject CaptainAnim;//캡틴 고릴라 스프라이트
    /// <summary>
    /// Rebuilt from scratch on each successful LoadData; entries are added one per frame, so code
    /// reading it mid-load sees a partial list.
    /// </summary>
    public List<Achievement> achievements = new List<Achievement>();

    /// <summary>
    /// Its length of 4 also sets how many view children Start collects and how many buttons get
    /// listeners.
    /// </summary>
    private Button[] AchievementButtons = new Button[4];

    private List<GameObject> AchievementView = new List<GameObject>();

    private int CompletionCount;
    private bool ComleteAnimation;

    // Use this for initialization
    void Start () {

        // Sets the drag threshold to half a centimetre in pixels: dpi / 2.54 is pixels per cm, so
        // at 320 dpi this is 0.5 * 125.98 ≈ 62.99, truncated to 62.
        EventSystem.current.pixelDragThreshold = (int)(0.5f * Screen.dpi / 2.54f);

        // Relies on child order: child 0 is the selection window and children 1 to 4 are the
        // category views, matched by index to the buttons.
        AchievementSelectWindow = transform.GetChild(0).gameObject;

        //중간선택창
        AchievementSelectWindow.SetActive(true);


        for (int a = 0; a < AchievementButtons.Length; a++)
        {
            GameObject AchievementView_ = transform.GetChild(a + 1).gameObject;
            AchievementView.Add(AchievementView_);
            
            AchievementView[a].SetActive(false);
            // The selection window's child 1 must hold the four buttons in the same order as the
            // views.
            AchievementButtons[a] = AchievementSelectWindow.transform.GetChild(1).GetChild(a).GetComponent<Button>();
            // Listeners are cleared so a tap does nothing until BarAnim attaches the handlers
            // after the bars finish.
            AchievementButtons[a].onClick.RemoveAllListeners();
        }

        //캡틴고릴라
        CaptainAnim.SetActive(false);

        TopBar.SetFillAmount(0);
        BottomBar.SetFillAmount(0);

        // Both coroutines run side by side, so the data can still be loading after the buttons
        // become usable.
        StartCoroutine(BarAnim());
        StartCoroutine(LoadData(1, false));
    }

    IEnumerator BarAnim()
    {
        // Clears listeners again, so the buttons stay inert for the whole animation even if it is
        // restarted.
        ButtonEventRemoveALL();

        float nowTime = 0;
        while (animTime > nowTime)
        {
            nowTime += Time.deltaTime;
            float fillValue = nowTime / animTime;

            TopBar.SetFillAmount(fillValue);
            // The bottom bar fills at half rate, reaching about 0.5 when the top bar reaches 1.
            BottomBar.SetFillAmount(fillValue*0.5f);
            yield return null;
        }
        //Bar고정(끝)
        BottomBar.SetFillAmount(0.5f);
        // Handlers are attached through a helper so each closure captures its own index; capturing
        // the loop variable a directly would leave every button reading its final value, 4.
        for (int a = 0; a < AchievementButtons.Length; a++)
        {
            LambdaExpression(a);
        }
    }
    
	//08.18추가
	IEnumerator LoadData(int category, bool isUnachievedTab = false)
    {
        //비밀번호코드 md5방식 적용
        string passcode = timerLoadingScreen.key_val;
        // The codec field is GameInformation.Md5Sum over the user id, character number and
        // loading-screen key joined as one string, sent alongside the id and character.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        //캐릭터업적
		string Load_Achievements_URL = "https://www.gamestudio.example/DatabasePhp/Achievement/Version3/Character_AchievementList.php";

        WWWForm Load_Achievements_URL_Form = new WWWForm();
        //unique id serial number
        Load_Achievements_URL_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        //character serial number
        Load_Achievements_URL_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Load_Achievements_URL_Form.AddField("codec", code);

        //업적카테고리 변수 추가
        Load_Achievements_URL_Form.AddField("cat", category);

        WWW Load_Achievements_post = new WWW(Load_Achievements_URL, Load_Achievements_URL_Form);
        // Suspends until the WWW request completes; error and text are only read after this.
        yield return Load_Achievements_post;

        //최초 넘버 1번을 가져오지 못하면, 다시 가져오
        if (Load_Achievements_post.error != null)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            // On a network error the loading panel is shown and the same category is requested
            // again; this coroutine waits for that nested load to finish before it ends.
            yield return StartCoroutine(LoadData(category));
        }
        else
        {
            //업적이 없으면 리턴
            if (Load_Achievements_post.text == "0")
            {
                // The reply "0" means no achievements; the loading panel is closed and the method
                // returns before the list is cleared or isAlreadyAchievement is set.
                LoadingWindowScreen emptyLoadingScreen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
                if (null != emptyLoadingScreen)
                    emptyLoadingScreen.OnBack ();
                yield break;
            }

            //데이터화
            Dictionary<string, List<string>> AchievementData = new Dictionary<string, List<string>>();

            // The reply is 22 sections split on '|', each a comma list indexed by achievement
            // position; for "1,2|A,B|..." entry 0 has ID 1 and name A.
            string[] GetAchievementData = Load_Achievements_post.text.Split('|');


            // The number of achievements comes from section 0; every other section needs at least
            // that many entries or the indexing below throws.
            string[] AchievementID = GetAchievementData[0].Split(',');
            string[] AchievementName = GetAchievementData[1].Split(',');
            string[] AchievementDescription = GetAchievementData[2].Split(',');

            string[] Achievement_COUNTING_CURRENT = GetAchievementData[3].Split(',');
            string[] AchievementRequiredCount = GetAchievementData[4].Split(',');
            string[] AchievementState = GetAchievementData[5].Split(',');

            string[] AchievementType = GetAchievementData[6].Split(',');

            string[] AchievementRewardType = GetAchievementData[7].Split(',');
            string[] AchievementEquipmentReward = GetAchievementData[8].Split(',');
            string[] AchievementRewardValue = GetAchievementData[9].Split(',');
            string[] AchievementEquipmentStar = GetAchievementData[10].Split(',');
            string[] AchievementEquipmentReqLevel = GetAchievementData[11].Split(',');

            string[] AchievementRewardType2 = GetAchievementData[12].Split(',');
            string[] AchievementEquipmentReward2 = GetAchievementData[13].Split(',');
            string[] AchievementRewardValue2 = GetAchievementData[14].Split(',');
            string[] AchievementEquipmentStar2 = GetAchievementData[15].Split(',');
            string[] AchievementEquipmentReqLevel2 = GetAchievementData[16].Split(',');

            string[] AchievementRewardType3 = GetAchievementData[17].Split(',');
            string[] AchievementEquipmentReward3 = GetAchievementData[18].Split(',');
            string[] AchievementRewardValue3 = GetAchievementData[19].Split(',');
            string[] AchievementEquipmentStar3 = GetAchievementData[20].Split(',');
            string[] AchievementEquipmentReqLevel3 = GetAchievementData[21].Split(',');

			//08.18추가
			if (isUnachievedTab) // 업적 달성 한 목록은 뜨지 않는다
			{
				// innerCounter indexes the filtered list, which can be shorter than the reply;
				// with current counts 3,5,0 and required 5,5,2, entries 0 and 2 are kept at list
				// positions 0 and 1.
				int innerCounter = 0;
				achievements.Clear();
				
				for (int counter = 0; counter < AchievementID.Length; counter++){
					// Yields one frame per entry, spreading the parsing across frames.
					yield return null;

					//숫자 카운트가 전체 갯수가 아니면
					if (int.Parse(Achievement_COUNTING_CURRENT[counter]) < int.Parse(AchievementRequiredCount[counter])) {
						
						//데이터를 넣을 클래스를 초기화
						achievements.Add(
							new Achievement(
								0,
								"", "", "", "", "", "", "", "", "", "",
								"", "", "", "", "", "", "",
								0, 0, 0, 0, 0, 0, 0, 0
							)
						);

						// The new entry is always the last one added, so innerCounter equals its
						// index.
						achievements[innerCounter].achievementID = int.Parse(AchievementID[counter]);

						achievements[innerCounter].achievementName = Localization.Localize(AchievementName[counter]);
						achievements[innerCounter].achievementDescription = Localization.Localize(AchievementDescription[counter]);

						achievements[innerCounter].achievementType = int.Parse(AchievementType[counter]);

						achievements[innerCounter].achievementRewardValue = AchievementRewardValue[counter];
						achievements[innerCounter].achievementRewardType = AchievementRewardType[counter];
						achievements[innerCounter].achievementRewardName = AchievementEquipmentReward[counter];

						// Star and required level are only copied when present, leaving the
						// constructor's empty string otherwise.
						if (!string.IsNullOrEmpty(AchievementEquipmentStar[counter]) && AchievementEquipmentStar[counter] != "") {
							achievements[innerCounter].achievementRewardStar = AchievementEquipmentStar[counter];
						}

						if (!string.IsNullOrEmpty(AchievementEquipmentReqLevel[counter]) && AchievementEquipmentReqLevel[counter] != "") {
							achievements[innerCounter].achievementRewardReqLevel = AchievementEquipmentReqLevel[counter];
						}

						achievements[innerCounter].achievementRewardValue2 = AchievementRewardValue2[counter];
						achievements[innerCounter].achievementRewardType2 = AchievementRewardType2[counter];
						achievements[innerCounter].achievementRewardName2 = AchievementEquipmentReward2[counter];

						if (!string.IsNullOrEmpty(AchievementEquipmentStar2[counter]) && AchievementEquipmentStar2[counter] != "") {
							achievements[innerCounter].achievementRewardStar2 = AchievementEquipmentStar2[counter];
						}

						if (!string.IsNullOrEmpty(AchievementEquipmentReqLevel2[counter]) && AchievementEquipmentReqLevel2[counter] != "") {
							achievements[innerCounter].achievementRewardReqLevel2 = AchievementEquipmentReqLevel2[counter];
						}

						achievements[innerCounter].achievementRewardValue3 = AchievementRewardValue3[counter];
						achievements[innerCounter].achievementRewardType3 = AchievementRewardType3[counter];
						achievements[innerCounter].achievementRewardName3 = AchievementEquipmentReward3[counter];

						if (!string.IsNullOrEmpty(AchievementEquipmentStar3[counter]) && AchievementEquipmentStar3[counter] != "") {
							achievements[innerCounter].achievementRewardStar3 = AchievementEquipmentStar3[counter];
						}

						if (!string.IsNullOrEmpty(AchievementEquipmentReqLevel3[counter]) && AchievementEquipmentReqLevel3[counter] != "") {
							achievements[innerCounter].achievementRewardReqLevel3 = AchievementEquipmentReqLevel3[counter];
						}

						// Both current and total progress take the server count here; no clamping
						// is done in this branch.
						achievements[innerCounter].achievementCurProgress = int.Parse(Achievement_COUNTING_CURRENT[counter]);
						achievements[innerCounter].achievementTotalProgress = int.Parse(Achievement_COUNTING_CURRENT[counter]);
						achievements[innerCounter].achievementMaxProgress = int.Parse(AchievementRequiredCount[counter]);
						achievements[innerCounter].achievementState = int.Parse(AchievementState[counter]);

						innerCounter++;
					}
						
				}

			}
			else // 모든 업적 데이터를 가져온다
			{
                // In this branch the list index equals the reply index, since every entry is
                // added.
                achievements.Clear();

				for (int counter = 0; counter < AchievementID.Length; counter++)
				{
					yield return null;
					//데이터를 넣을 클래스를 초기화
					achievements.Add(
						new Achievement(
							0,
							"", "", "", "", "", "", "", "", "", "",
							"", "", "", "", "", "", "",
							0, 0, 0, 0, 0, 0, 0, 0
						)
					);

					achievements[counter].achievementID = int.Parse(AchievementID[counter]);
					achievements[counter].achievementName = Localization.Localize(AchievementName[counter]);
					achievements[counter].achievementDescription = Localization.Localize(AchievementDescription[counter]);

					achievements[counter].achievementType = int.Parse(AchievementType[counter]);

					achievements[counter].achievementRewardValue = AchievementRewardValue[counter];
					achievements[counter].achievementRewardType = AchievementRewardType[counter];
					achievements[counter].achievementRewardName = AchievementEquipmentReward[counter];

					if (!string.IsNullOrEmpty(AchievementEquipmentStar[counter]) && AchievementEquipmentStar[counter] != "")
					{
						achievements[counter].achievementRewardStar = AchievementEquipmentStar[counter];
					}

					if (!string.IsNullOrEmpty(AchievementEquipmentReqLevel[counter]) && AchievementEquipmentReqLevel[counter] != "")
					{
						achievements[counter].achievementRewardReqLevel = AchievementEquipmentReqLevel[counter];
					}

					achievements[counter].achievementRewardValue2 = AchievementRewardValue2[counter];
					achievements[counter].achievementRewardType2 = AchievementRewardType2[counter];
					achievements[counter].achievementRewardName2 = AchievementEquipmentReward2[counter];

					if (!string.IsNullOrEmpty(AchievementEquipmentStar2[counter]) && AchievementEquipmentStar2[counter] != "")
					{
						achievements[counter].achievementRewardStar2 = AchievementEquipmentStar2[counter];
					}

					if (!string.IsNullOrEmpty(AchievementEquipmentReqLevel2[counter]) && AchievementEquipmentReqLevel2[counter] != "")
					{
						achievements[counter].achievementRewardReqLevel2 = AchievementEquipmentReqLevel2[counter];
					}

					achievements[counter].achievementRewardValue3 = AchievementRewardValue3[counter];
					achievements[counter].achievementRewardType3 = AchievementRewardType3[counter];
					achievements[counter].achievementRewardName3 = AchievementEquipmentReward3[counter];

					if (!string.IsNullOrEmpty(AchievementEquipmentStar3[counter]) && AchievementEquipmentStar3[counter] != "")
					{
						achievements[counter].achievementRewardStar3 = AchievementEquipmentStar3[counter];
					}

					if (!string.IsNullOrEmpty(AchievementEquipmentReqLevel3[counter]) && AchievementEquipmentReqLevel3[counter] != "")
					{
						achievements[counter].achievementRewardReqLevel3 = AchievementEquipmentReqLevel3[counter];
					}

					achievements[counter].achievementCurProgress = int.Parse(Achievement_COUNTING_CURRENT[counter]);
					achievements[counter].achievementTotalProgress = int.Parse(Achievement_COUNTING_CURRENT[counter]);
					achievements[counter].achievementMaxProgress = int.Parse(AchievementRequiredCount[counter]);

                    //디비에 현재 보유한 업적의 내용이 수치를 초과하여있는 경우
                    if (achievements[counter].achievementCurProgress > achievements[counter].achievementMaxProgress)
                    {
                        achievements[counter].achievementCurProgress = achievements[counter].achievementMaxProgress;
                    }

					achievements[counter].achievementState = int.Parse(AchievementState[counter]);
                    //업적 달성 했는데 보상을 아직 받지 않았을 때
                    if ( achievements[counter].achievementState == 0 && achievements[counter].achievementCurProgress >= achievements[counter].achievementMaxProgress )
                        achievements[counter].achievementState = 1;
                }
			}

            // After a successful parse the loading panel and any open obtain panel are closed.
            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if (null != loadingWindowScreen)
                loadingWindowScreen.OnBack ();

			ObtainScreen obtainScreen = UIScreenManager.Instance.GetActiveScreen ("ObtainPanel") as ObtainScreen;

			if (obtainScreen != null) {
				obtainScreen.OnBack();
			}

			//09.17추가
			GameInformation.isAlreadyAchievement = true;
        }

        yield break;
    }

    void LambdaExpression(int iCnt)
    {
        // Each click opens the view whose index matches the button's position.
        AchievementButtons[iCnt].onClick.AddListener(() => OpenAchievementWindow(iCnt));
    }

    private void ButtonEventRemoveALL()
    {
        for (int a = 0; a < AchievementButtons.Length; a++)
        {
            AchievementButtons[a].onClick.RemoveAllListeners();
        }
    }
    //업적 해당하는 카테고리만 스크립트 활성화화
    void OpenAchievementWindow(int inum)
    {
        // Only the first category also shows the captain animation; OnQuitView_OnBack hides it
        // again.
        if (inum == 0)
            CaptainAnim.SetActive(true);

        //다른 업적 종류는 비활성화
        AchievementView.ForEach(obj => obj.SetActive(false));

        AchievementView[inum].SetActive(true);
        // The selection window is hidden while a category view is open and shown again by
        // OnQuitView_OnBack.
        AchievementSelectWindow.SetActive(false);
    }

    public override void OnBack()
    {
        // The base screen handling runs first, then the lobby HUD is brought back.
        base.OnBack();
        LobbyHUDScreen LobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        
        // If the lobby HUD panel is not active it is shown and looked up again before use.
        if (LobbyHUD == null)
        {
            UIScreenManager.Instance.Show("LobbyHUDPanel");
            LobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        }

        // The HUD container is only made visible when the lobby's show-HUD toggle is on.
        if (LobbyHUD.showHUDToggle.isOn)
            LobbyHUD.HudContainer.gameObject.SetActive(true);
        else
            LobbyHUD.hudContainer.gameObject.SetActive(false);

    }

    /// <summary>
    /// Returns from a category view to the selection window, undoing OpenAchievementWindow.
    /// </summary>
    public void OnQuitView_OnBack()
    {
        CaptainAnim.SetActive(false);

        AchievementView.ForEach(obj => obj.SetActive(false));
        AchievementSelectWindow.SetActive(true);
    }

    public void OnCompletionCount()
    {
        if (CompletionCount >= 15)
        {
            //15/15
        }

    }
}
