//
// Map Generator
//

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Runs the world map scene. It places party members on the shown map's stage slots or counts them
/// in left/right badges, it polls for dual logins, and it drives the loading screen that is found
/// at Awake.
/// </summary>
public class MapGenerator : MonoBehaviour
{
    /// <summary>
    /// Returns the object that Awake stored. It creates a new one only when nothing has been stored
    /// yet.
    /// </summary>
    public static MapGenerator Instance
    {
        get
        {
            if (instance == null) { instance = new MapGenerator(); }

            return instance;
        }
    }

    private static MapGenerator instance;

    /// <summary>
    /// Found by name in Awake. LoadingScreen fills its progress bar and then destroys it.
    /// </summary>
    GameObject objLoadingScreen;

    [SerializeField]
    GameObject panelMap;

    /// <summary>
    /// Indexed by stage % 15, so it needs 15 entries. Both RemovePartyMembersOnStageViaPlayerName
    /// and a stage ending in slot 14 reach index 14.
    /// </summary>
    [SerializeField]
    PartyMembersWorldMap[] partyMembersWorldMap;

    [SerializeField]
    Text leftPartyNumberText;

    [SerializeField]
    Text rightPartyNumberText;

    /// <summary>
    /// The comma-separated parts of the text downloaded by LoadBundleVersion.
    /// </summary>
    string[] BundleVersion;

    /// <summary>
    /// The timeSinceLevelLoad value of the last dual-login check. Update uses it to poll at most
    /// once per second.
    /// </summary>
    float dualLoginTimer = 0f;

    /// <summary>
    /// Counts party members on maps with a lower number than the shown one. It is shown in the left
    /// badge.
    /// </summary>
    [SerializeField]
    private int leftPartyNumber = 0;

    /// <summary>
    /// Counts party members on maps with a higher number than the shown one. It is shown in the
    /// right badge.
    /// </summary>
    [SerializeField]
    private int rightPartyNumber = 0;

    IEnumerator LoadBundleVersion()
    {
        string PatchVer_url = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/BundleVersions.php";

        WWW downloadVerPatch = new WWW(PatchVer_url);

        yield return downloadVerPatch.Get;

        if (downloadVerPatch.error != null)
        {
            Debug.Log(downloadVerPatch.error);

            // On an error, a fresh attempt starts at once with no delay and this instance ends. A
            // caller that yields on this coroutine therefore resumes after the first failure,
            // while the retry keeps running on its own.
            StartCoroutine(LoadBundleVersion());
            yield break;
        }

        BundleVersion = downloadVerPatch.text.Split(new char[] { ',' });

        // Lang ends on its first step, so this adds no wait.
        StartCoroutine(Lang());
    }

    IEnumerator Lang()
    {
        yield break;
    }

    IEnumerator LoadingScreen()
    {

        int mapNumber = 0;

        // With a party, the map comes from the stored stage. Without one, the stored stage is
        // first reset to the available stage. For example, stage 20 gives 20 / 15 + 1 = 2, and
        // stages 0 to 14 are map 1.
        if (GameInformation.partyMembersName.Count > 0)
        {
            mapNumber = (GameInformation.TempStageNumber / 15) + 1;
        }
        else
        {
            GameInformation.TempStageNumber = WorldMapUtility.GetAvailStage();
            mapNumber = (WorldMapUtility.GetAvailStage() / 15) + 1;
        }

        /* Stage Setup */
        WorldMapStage worldMap = panelMap.GetComponent<WorldMapStage>();
        // nClearStage is set first, then SpeedCheckStage, ResetStage and CheckSlider run in that
        // order on the same component.
        worldMap.nClearStage = WorldMapUtility.GetAvailStage();

        panelMap.GetComponent<WorldMapStage>().SpeedCheckStage(mapNumber, false);
        panelMap.GetComponent<WorldMapStage>().ResetStage();
            
        panelMap.GetComponent<WorldMapStage>().CheckSlider(mapNumber);

        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = 1.0f;
        // The bar is forced to full, and " 100%" is appended to the label's own name text.
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingTextName.text + " 100%";

        // Holds the full bar on screen for half a second before the rest of the loading steps run.
        yield return new WaitForSeconds(0.5f);

        // When updates are disregarded, the version list is never fetched. Otherwise the loading
        // screen stays until that coroutine ends.
        if (!GameInformation.DisregardUpdate)
        {
            yield return StartCoroutine(LoadBundleVersion());
        }

        Destroy(objLoadingScreen);

        // Party markers are placed only after the loading screen is gone, and only when a party ID
        // is set.
        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            CheckForPartyMembersOnStage();
        }

    }

    void Awake()
    {
        // Stored first so that Instance returns this scene object. The loading flow runs only if
        // an object named Timer exists.
        instance = this;

        objLoadingScreen = GameObject.Find("Timer");

        if (objLoadingScreen != null)
        {
            StartCoroutine(LoadingScreen());
        }

        SavePlayerStat.isOnline = true;
        GameInformation.ToWorldMap = false;

        GameInformation.UpdateCharacter_Playtime(false);
    }

    // Use this for initialization
    void Start()
    {
        SoundManager.Instance.PlayBGM("BGMWorldMap", true, -1f, 1f);

        // FindObjectsOfType returns active Text components only, so text that is inactive at this
        // point keeps its old font.
        Text[] texts = FindObjectsOfType<Text>();

        foreach (Text txt in texts)
        {
            txt.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://assets.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
            txt.fontStyle = FontStyle.Normal;
        }

        MemoryManager.Instance.UnloadUnusedAssets();
    }

    void Update()
    {
        // While the flag stays set, this branch runs every frame, showing the panel and setting
        // its message again each time.
        if (GameInformation.isDualLogin)
        {

            GameInformation.isDuplicateAccount = true;

            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);

            DynamicErrorScreen da = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;

            da.InitializeMessage("Duplicate login detected. \n Please restart again.");
        }
        else
        {
            // Example: with a timer of 3.0, the next check starts once timeSinceLevelLoad passes
            // 4.0, and the timer then takes that value.
            if (dualLoginTimer + 1.0f < Time.timeSinceLevelLoad)
            {
                dualLoginTimer = Time.timeSinceLevelLoad;

                // When no AccountLogin exists, the timer still advances, so no check runs until
                // the next second.
                if (AccountLogin.Instance != null)
                {
                    StartCoroutine(AccountLogin.Instance.CheckDualLogin());
                }

            }
        }
    }

    public void CheckForPartyMembersOnStage()
    {
        // Counters and badges are rebuilt from scratch. Both counts go to zero and both badges and
        // their parents are hidden before any member is placed again.
        leftPartyNumber = 0;
        rightPartyNumber = 0;

        leftPartyNumberText.gameObject.SetActive(false);
        leftPartyNumberText.transform.parent.gameObject.SetActive(false);

        rightPartyNumberText.transform.parent.gameObject.SetActive(false);
        rightPartyNumberText.gameObject.SetActive(false);

        // Runs over partyMembersName.Count, so the stage and gender lists must hold at least as
        // many entries as the name list.
        for (int i = 0; i < GameInformation.partyMembersName.Count; i++)
        {
            // A stage of "-1" is skipped. Any other value must parse as an integer, or
            // Convert.ToInt32 throws.
            if (GameInformation.partyWorldMapMembersCurrentStage[i] != "-1")
            {
                ShowPartyMembersOnStage(System.Convert.ToInt32(GameInformation.partyWorldMapMembersCurrentStage[i]), GameInformation.partyMembersGender[i], GameInformation.partyMembersName[i]);
            }
        }
    }

    public void ShowPartyMembersOnStage(int stage, string playerGender, string playerName)
    {
        // Example: stage 32 is map 32 / 15 + 1 = 3, and its slot is 32 % 15 = 2.
        int mapNum = (stage / 15) + 1;

        string actualMapName = GetMapName(mapNum);

        // GameInformation.mapName must equal the localized name exactly for the member to go into
        // a slot.
        if (actualMapName == GameInformation.mapName)
        {
            stage = stage % 15;

            partyMembersWorldMap[stage].AddPlayerToStage(playerGender, playerName);
        }
        else
        {
            // The shown map's number comes from localizing englishMapName. A member on a
            // higher-numbered map adds to the right count and one on a lower-numbered map adds to
            // the left. An equal number adds to neither.
            if (GetMapNumber(Localization.Localize(GameInformation.englishMapName)) < mapNum)
            {
                // The badge and its parent are switched on with the first count only.
                if (!rightPartyNumberText.gameObject.activeInHierarchy)
                {
                    rightPartyNumberText.transform.parent.gameObject.SetActive(true);
                    rightPartyNumberText.gameObject.SetActive(true);
                }

                rightPartyNumber++;
                rightPartyNumberText.text = rightPartyNumber.ToString();

            }
            else if (GetMapNumber(Localization.Localize(GameInformation.englishMapName)) > mapNum)
            {
                if (!leftPartyNumberText.gameObject.activeInHierarchy)
                {
                    leftPartyNumberText.transform.parent.gameObject.SetActive(true);
                    leftPartyNumberText.gameObject.SetActive(true);
                }

                leftPartyNumber++;
                leftPartyNumberText.text = leftPartyNumber.ToString();
            }
        }

    }

    /// <summary>
    /// Mirrors ShowPartyMembersOnStage for the same stage number. It clears the same slot, or
    /// lowers the same side's counter.
    /// </summary>
    public void RemovePartyMembersOnStage(int stage, string playerName)
    {
        int mapNum = (stage / 15) + 1;

        string actualMapName = GetMapName(mapNum);

        if (actualMapName == GameInformation.mapName)
        {
            stage = stage % 15;

            partyMembersWorldMap[stage].RemovePlayerFromStage(playerName);
        }
        else
        {
            if (GetMapNumber(Localization.Localize(GameInformation.englishMapName)) < mapNum)
            {
                // At zero or below, the badge and its parent are hidden; otherwise they stay
                // visible with the new count.
                rightPartyNumber--;
                rightPartyNumberText.text = rightPartyNumber.ToString();

                if (rightPartyNumber <= 0)
                {
                    rightPartyNumberText.gameObject.SetActive(false);
                    rightPartyNumberText.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    rightPartyNumberText.gameObject.SetActive(true);
                    rightPartyNumberText.transform.parent.gameObject.SetActive(true);

                    rightPartyNumberText.text = rightPartyNumber.ToString();
                }
            }
            else if (GetMapNumber(Localization.Localize(GameInformation.englishMapName)) > mapNum)
            {
                leftPartyNumber--;
                leftPartyNumberText.text = leftPartyNumber.ToString();

                if (leftPartyNumber <= 0)
                {
                    leftPartyNumberText.gameObject.SetActive(false);
                    leftPartyNumberText.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    leftPartyNumberText.gameObject.SetActive(true);
                    leftPartyNumberText.transform.parent.gameObject.SetActive(true);

                    leftPartyNumberText.text = leftPartyNumber.ToString();

                }
            }
        }
    }

    /// <summary>
    /// Removes a member by name alone: every one of the 15 slots on the shown map is checked, and
    /// the member is removed wherever listed.
    /// </summary>
    public void RemovePartyMembersOnStageViaPlayerName(string playerName)
    {
        for (int i = 0; i < 15; i++)
        {
            // Slots belong to the map currently shown.
            int mapNum = GetMapNumber(GameInformation.mapName);

            // The map number comes from the shown map's own name. The round trip matches only when
            // mapName equals a localized name exactly; otherwise the counter branch runs once on
            // each of the 15 passes.
            string actualMapName = GetMapName(mapNum);

            if (actualMapName == GameInformation.mapName)
            {
                i = i % 15;

                // The Contains check keeps RemovePlayerFromStage from running on slots that do not
                // list the player.
                if (partyMembersWorldMap[i].playerNameList.Contains(playerName))
                {
                    partyMembersWorldMap[i].RemovePlayerFromStage(playerName);
                }
            }
            else
            {
                if (GetMapNumber(Localization.Localize(GameInformation.englishMapName)) < mapNum)
                {
                    rightPartyNumber--;
                    rightPartyNumberText.text = rightPartyNumber.ToString();

                    if (rightPartyNumber <= 0)
                    {
                        rightPartyNumberText.gameObject.SetActive(false);
                        rightPartyNumberText.transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        rightPartyNumberText.gameObject.SetActive(true);
                        rightPartyNumberText.transform.parent.gameObject.SetActive(true);

                        rightPartyNumberText.text = rightPartyNumber.ToString();
                    }
                }
                else if (GetMapNumber(Localization.Localize(GameInformation.englishMapName)) > mapNum)
                {
                    leftPartyNumber--;
                    leftPartyNumberText.text = leftPartyNumber.ToString();

                    if (leftPartyNumber <= 0)
                    {
                        leftPartyNumberText.gameObject.SetActive(false);
                        leftPartyNumberText.transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        leftPartyNumberText.gameObject.SetActive(true);
                        leftPartyNumberText.transform.parent.gameObject.SetActive(true);

                        leftPartyNumberText.text = leftPartyNumber.ToString();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns map numbers 1 to 8 into localized names. Any other number, including the 0 that
    /// GetMapNumber returns, gives null.
    /// </summary>
    public string GetMapName(int mapNumber)
    {
        if (mapNumber == 1)
        {
            return Localization.Localize("Forbidden Forest");
        }
        else if (mapNumber == 2)
        {
            return Localization.Localize("Mountain Path");
        }
        else if (mapNumber == 3)
        {
            return Localization.Localize("Fiery Pit");
        }
        else if (mapNumber == 4)
        {
            return Localization.Localize("Ruins");
        }
        else if (mapNumber == 5)
        {
            return Localization.Localize("Crystal Cave");
        }
        else if (mapNumber == 6)
        {
            return Localization.Localize("Enchanted Forest");
        }
        else if (mapNumber == 7)
        {
            return Localization.Localize("Totem Island");
        }
        else if (mapNumber == 8)
        {
            return Localization.Localize("Dark Forest");
        }

        return null;
    }

    /// <summary>
    /// Matches by substring against each localized name in the order below, and the first hit wins.
    /// It returns 0 when nothing matches; mapName must not be null, since Contains is called on it.
    /// </summary>
    public int GetMapNumber(string mapName)
    {

        if (mapName.Contains(Localization.Localize("Forbidden Forest")))
        {
            return 1;
        }
        else if (mapName.Contains(Localization.Localize("Mountain Path")))
        {
            return 2;
        }
        else if (mapName.Contains(Localization.Localize("Fiery Pit")))
        {
            return 3;
        }
        else if (mapName.Contains(Localization.Localize("Ruins")))
        {
            return 4;
        }
        else if (mapName.Contains(Localization.Localize("Crystal Cave")))
        {
            return 5;
        }
        else if (mapName.Contains(Localization.Localize("Enchanted Forest")))
        {
            return 6;
        }
        else if (mapName.Contains(Localization.Localize("Totem Island")))
        {
            return 7;
        }
        else if (mapName.Contains(Localization.Localize("Dark Forest")))
        {
            return 8;
        }

        return 0;
    }

    public void RefreshPartyInWorldMap()
    {
        // Asks each stage slot to refresh its own lists.
        for (int i = 0; i < partyMembersWorldMap.Length; i++)
        {
            partyMembersWorldMap[i].RefreshLists();
        }
    }

    private void OnApplicationQuit()
    {
        // Leaves the party only when the member list exists and holds at least one entry. The
        // offline status update and the playtime update run either way.
        if (GameInformation.partyMembersName != null && GameInformation.partyMembersName.Count > 0)
        {
            PartyListener.Get.LeaveParty();
        }

        StartCoroutine(SavePlayerStat.UpdatePlayerStatusOffline());
        GameInformation.UpdateCharacter_Playtime(false);
    }
}
