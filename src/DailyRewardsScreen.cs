/*
 * Displays a daily attendance reward screen. Each slot gets its reward icon and localized name
 * from the attendance reward table, and every slot up to the current attendance position is marked
 * as checked. The position comes from the static attendCheckNum. When it is still -1 on Show, the
 * screen fetches the total attendance from a server through one of two request paths, reduces it
 * to a zero-based index within a 28-day cycle, and then refreshes the check marks. A repeating
 * SlowUpdate keeps chat hidden and hides the screen while an event panel is active, until back is
 * pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DailyRewardsScreen : ActiveScreen
{
    #region Unity Functions
    /// <summary>
    /// Slot i shows reward table entry i and is checked when i is at or below attendCheckNum.
    /// </summary>
    [SerializeField] private DailyRewardsSlot[] dailyRewardsSlot;
    private int selectedTabIndex;
    /// <summary>
    /// Zero-based position in the 28-day cycle, where -1 means not loaded yet. Being static, it
    /// keeps its value across instances, so a later Show skips the server request.
    /// </summary>
    public static int attendCheckNum = -1;
    /// <summary>
    /// Set by OnBack and cleared nowhere in this class, so after back is pressed SlowUpdate no
    /// longer changes chat or this object's active state.
    /// </summary>
    private bool isClickedBack = false;
    /// <summary>
    /// Assigned outside this class; when true, the slot at attendCheckNum plays the stamp animation
    /// instead of showing a static check.
    /// </summary>
    public static bool isReceivedToday;
    /// <summary>
    /// The stamp animation plays only while this is false. It starts true, and only the fetch path
    /// in Show clears it, so a Show with an already loaded attendCheckNum shows plain checks.
    /// </summary>
    bool PlayeringTodayAnim = true;
    /// <summary>
    /// One-shot callback: OnBack invokes it and then clears it.
    /// </summary>
    public static UnityAction onBackAction;
    private void Start()
    {
        // Runs SlowUpdate at once and then every 0.1 seconds; it is looked up by name, so renaming
        // the method silently stops it.
        InvokeRepeating("SlowUpdate", 0, 0.1f);
    }

    private void SlowUpdate()
    {
        if (!isClickedBack)
        {
            if(!ChatUI.chatUi.hideChatUI)
            {
                ChatUI.chatUi.hideChatUI = true;
            }
            // While the EventPanel screen is active this screen's object is hidden, and it is
            // shown again once that panel is gone.
            var eventScreen = UIScreenManager.Instance.GetActiveScreen("EventPanel") as EventScreen;
            if (eventScreen != null)
            {
                if (gameObject.activeSelf)
                    gameObject.SetActive(false);
            }
            else
            {
                if (!gameObject.activeSelf)
                    gameObject.SetActive(true);
            }
        }
    }
    #endregion

    #region Public Overrides Functions
    public override void Show()
    {
        base.Show();
        // A known index lets Init draw everything at once. Otherwise the sprites, which do not
        // depend on attendance, are drawn now and the checks follow when the request finishes.
        if (attendCheckNum != -1)
        {
            Init();
        }
        else
        {
            // Clearing this lets SetActiveCheckList play today's stamp once the fetched count
            // arrives.
            PlayeringTodayAnim = false;
            StartCoroutine(GetTotalAttendance());
            SetRewardSpriteList();
        }
    }

    public override void OnBack()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // Must be set before leaving so the next SlowUpdate tick does not hide chat again or
        // reactivate this object.
        isClickedBack = true;
        var LobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (LobbyHUDScreen != null)
        {
            LobbyHUDScreen.HudContainer.gameObject.SetActive(true);
            // Chat is un-hidden only when the lobby's chat toggle is not on.
            if (!LobbyHUDScreen.ChatToggleButton.isOn)
            {
                ChatUI.chatUi.hideChatUI = false;
            }
        }

        base.OnBack();

        // Clearing the callback after calling it means a later OnBack runs nothing unless it is
        // assigned again.
        if (onBackAction != null)
        {
            onBackAction();
            onBackAction = null;
        }
    }
    #endregion

    #region Button Events
    /// <summary>
    /// Redraws sprites and checks from the current static state, so it gives the same result
    /// whichever button is pressed.
    /// </summary>
    public void OnClickWeekButton(Button button)
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        SetRewardSpriteList();
        SetActiveCheckList();
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Redraws both the reward sprites and the check marks from the current attendCheckNum.
    /// </summary>
    void Init()
    {
        int totalDay = Mathf.CeilToInt(attendCheckNum / 7);
        SetRewardSpriteList();
        SetActiveCheckList();
    }

    void SetRewardSpriteList()
    {
        for (int index = 0; index < dailyRewardsSlot.Length; index++)
        {
            // Stops at the shorter of the slot array and the reward list, so extra slots keep
            // whatever they showed before.
            if (index >= GameDictionary.Instance.attendanceCompInfoList.Count)
                break;
            int itemType = GameDictionary.Instance.attendanceCompInfoList[index].Reward_Type;
            int itemStar = GameDictionary.Instance.attendanceCompInfoList[index].StarGrade_ID;
            int itemCount = GameDictionary.Instance.attendanceCompInfoList[index].Quantity;
            int equipID = GameDictionary.Instance.attendanceCompInfoList[index].Equipment_ID;

            // An Equipment_ID of 0 marks a non-equipment reward whose name comes from Reward_Type:
            // 1 is Gold, 2 Diamonds and 10 Stamina. Any other type passes an empty name.
            if (equipID == 0)
            {
                string rewardName = string.Empty;
                switch (itemType)
                {
                    case 1:
                        rewardName = "Gold";
                        break;
                    case 2:
                        rewardName = "Diamonds";
                        break;
                    case 10:
                        rewardName = "Stamina";
                        break;
                }
                SetRewardSprite(index, itemType, rewardName, itemStar, itemCount);
            }
            else
            {
                // Find returns the first entry with a matching ID, or null; with no match this
                // slot is left untouched.
                DictionaryEquipmentInfo equipmentInfo = GameDictionary.Instance.equipmentInfoList.Find(
                  delegate (DictionaryEquipmentInfo x)
                  {
                      return x.Equipment_ID == equipID;
                  }
                );
                if (equipmentInfo != null)
                {
                    string itemName = equipmentInfo.Equipment_Name;
                    int itemId = equipmentInfo.Equipment_ID;
                    SetRewardSprite(index, itemType, itemName, itemStar, itemCount, itemId);
                }
            }
        }
    }

    /// <summary>
    /// Picks the icon sprite by reward type. Types 3 to 8 load the sprite named itemName, while the
    /// other listed types load a fixed sprite name. A type outside 1 to 15 keeps the slot's
    /// previous sprite, but its name text is still replaced.
    /// </summary>
    void SetRewardSprite(int index, int itemType, string itemName, int itemStar, int itemCount, int itemID = -1)
    {
        int[] potionIDArray = InventoryDataHandler.Instance.PotionIDArray;
        bool isFragment = false;
        string grade = "NORMAL";
        switch (itemType)
        {
            case 1:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.currencyBundleURL, GameInformation.currencyBundleVersion, "Gold");
                break;
            case 2:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.currencyBundleURL, GameInformation.currencyBundleVersion, "Gem");
                break;
            case 3:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.petIconBundleURL, GameInformation.petIconBundleVersion, itemName);
                grade = GetStarEquivalent(itemStar);
                break;
            case 4:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, itemName);
                break;
            case 5:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, itemName);
                grade = GetStarEquivalent(itemStar);
                break;
            case 6:
                // A CharacterPlayer value of 0 selects the male armor bundle; any other value
                // selects the female one.
                if (GameInformation.CharacterPlayer == 0)
                {
                    dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.MaleArmorItemBundle, GameInformation.malearmoritemBundleVersion, itemName);
                }
                else
                {
                    dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.FemaleArmorItemBundle, GameInformation.femaleArmorItemBundleVersion, itemName);
                }
                grade = GetStarEquivalent(itemStar);
                break;
            case 7:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.materialBundleURL, GameInformation.materialBundleVersion, itemName);
                break;
            case 8:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.materialBundleURL, GameInformation.materialBundleVersion, itemName);
                break;
            case 9:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.iconBundleURL, GameInformation.iconBundleVersion, "EXP Icon");
                break;
            case 10:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.ItemMallBundle, GameInformation.itemMallBundleVersion, "Key 02a");
                break;
            case 11:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.materialBundleURL, GameInformation.materialBundleVersion, "Gold Fragment Box");
                // Fragment rewards get a localized "Box" suffix, so itemName "Gold" becomes
                // Localize("Gold") + " " + Localize("Box").
                isFragment = true;
                break;
            case 12:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.iconBundleURL, GameInformation.iconBundleVersion, "open scroll icon");
                break;
            case 13:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.materialBundleURL, GameInformation.materialBundleVersion, "ReinforeCharm");
                break;
            case 14:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.materialBundleURL, GameInformation.materialBundleVersion, "RingOptionScroll");
                break;
            case 15:
                dailyRewardsSlot[index].ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.materialBundleURL, GameInformation.materialBundleVersion, "AmuletOptionScroll");
                break;
        }

        if (!isFragment)
        {
            dailyRewardsSlot[index].ItemName.text = Localization.Localize(itemName);
        }
        else
        {
            dailyRewardsSlot[index].ItemName.text = Localization.Localize(itemName) + " " + Localization.Localize("Box");
        }
    }

    /// <summary>
    /// Maps star grades 1 to 6 to a grade label; 0, negatives and anything above 6 fall back to
    /// "NORMAL". For example, 4 returns "RARE".
    /// </summary>
    string GetStarEquivalent(int starGrade)
    {
        string grade = string.Empty;
        switch (starGrade)
        {
            case 1:
                grade = "NORMAL";
                break;
            case 2:
                grade = "ENHANCED";
                break;
            case 3:
                grade = "MAGICAL";
                break;
            case 4:
                grade = "RARE";
                break;
            case 5:
                grade = "EPIC";
                break;
            case 6:
                grade = "LEGENDARY";
                break;
            default:
                grade = "NORMAL";
                break;
        }

        return grade;
    }

    /// <summary>
    /// For example, with attendCheckNum 3 slots 0 to 3 get check objects and the rest are hidden;
    /// slot 3 animates only if isReceivedToday is true and PlayeringTodayAnim is false. With -1, no
    /// slot is checked.
    /// </summary>
    void SetActiveCheckList()
    {
        for (int index = 0; index < dailyRewardsSlot.Length; index++)
        {
            if (attendCheckNum >= index)
            {
                if (attendCheckNum == index && isReceivedToday && !PlayeringTodayAnim)
                {
                    dailyRewardsSlot[index].CheckImage.SetActive(false);
                    dailyRewardsSlot[index].SpineObject.SetActive(true);
                    // Starts at 2.6 because the coroutine shrinks it by 0.2 per frame for 10
                    // frames, ending at 0.6, the same scale as a static check below.
                    dailyRewardsSlot[index].SpineObject.transform.localScale = new Vector3(2.6f, 2.6f, 0f);
                    StartCoroutine(TodayRewardsAnimation(index));
                }
                else
                {
                    dailyRewardsSlot[index].CheckImage.SetActive(true);
                    dailyRewardsSlot[index].CheckImage.transform.localScale = new Vector3(0.6f, 0.6f, 0);
                    dailyRewardsSlot[index].SpineObject.SetActive(false);
                }
                dailyRewardsSlot[index].CheckObject.SetActive(true);
            }
            else
            {
                dailyRewardsSlot[index].CheckObject.SetActive(false);
            }
        }
    }

    private IEnumerator TodayRewardsAnimation(int nIndex)
    {
        // The clone, not the slot's own object, carries the smoke animation: it is parented under
        // the check object, centered, enlarged and drawn at sorting order 1.
        GameObject go = Instantiate(dailyRewardsSlot[nIndex].SpineObject);
        go.transform.SetParent(dailyRewardsSlot[nIndex].CheckObject.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = new Vector3(50f, 50f, 0);
        go.GetComponent<MeshRenderer>().sortingOrder = 1;
        SkeletonAnimation SmokeData = go.GetComponent<SkeletonAnimation>();

        // A Canvas with override sorting is added if missing, so the stamp image draws with its
        // own sorting order of 1.
        if (dailyRewardsSlot[nIndex].SpineObject.GetComponent<Canvas>() == null)
            dailyRewardsSlot[nIndex].SpineObject.AddComponent<Canvas>();
        dailyRewardsSlot[nIndex].SpineObject.GetComponent<Canvas>().overrideSorting = true;
        dailyRewardsSlot[nIndex].SpineObject.GetComponent<Canvas>().sortingOrder = 1;
        // Reuses an existing Image or adds one, then gives it the stamp sprite.
        Image StampEffect = dailyRewardsSlot[nIndex].SpineObject.GetComponent<Image>();
        if (StampEffect == null)
            StampEffect = dailyRewardsSlot[nIndex].SpineObject.AddComponent<Image>();
        StampEffect.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.iconBundleURL, GameInformation.iconBundleVersion, "Marking");

        // Ten frames of shrinking; override sorting is reasserted each frame in case something
        // clears it mid-animation.
        for (int i = 0; i < 10; i++)
        {
            if (!dailyRewardsSlot[nIndex].SpineObject.GetComponent<Canvas>().overrideSorting)
                dailyRewardsSlot[nIndex].SpineObject.GetComponent<Canvas>().overrideSorting = true;
            dailyRewardsSlot[nIndex].SpineObject.transform.localScale -= new Vector3(0.2f, 0.2f, 0f);
            yield return null;
        }

        // The sound and smoke start only after the stamp has finished shrinking.
        SoundManager.Instance.PlaySFX("AttendanceReward");

        // Plays the smoke animation once at normal speed on the clone.
        SetSkeletonAnimation(SmokeData, "Smoke reveal animation_SkeletonData", false, "animation", false, 1);
    }

    /// <summary>
    /// The skeleton data asset is assigned before Initialize so the animation name and settings
    /// apply to the newly loaded data.
    /// </summary>
    static void SetSkeletonAnimation(SkeletonAnimation aData, string strSkeletonName, bool bLoop, string strAnimationNames, bool bInitialize, int nTimeScale)
    {
        aData.skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(AssetBundleURLAddress.lobbySkeletonDataAssetBundleURL, GameInformation.lobbySkeletonDataAssetBundleVersion, strSkeletonName);
        aData.loop = bLoop;
        aData.AnimationName = strAnimationNames;
        aData.Initialize(bInitialize);
        aData.timeScale = nTimeScale;
    }

    /// <summary>
    /// Both request paths end by writing attendCheckNum and refreshing the checks.
    /// </summary>
    IEnumerator GetTotalAttendance()
    {
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_TotalAttendance());
        }
        else
        {
            yield return StartCoroutine(OLD_TotalAttendance());
        }
    }

    IEnumerator renew_TotalAttendance()
    {
        string url = ReadOnlyValue.renew_GetTotalAttendanceURL;

        WWWForm form = new WWWForm();

        // The request identifies the player only by the unique user ID.
        form.AddField("uuid", GameInformation.UserUniqueID );

        WWWUtility www = new WWWUtility();

        // The callback reports failure by returning the caught exception instead of throwing it,
        // and returns null on success.
        yield return StartCoroutine(www.CreateWWW(url, form, (string EchoData) =>
        {
            try
            {
                var root = SimpleJSON.JSON.Parse(EchoData);

                int retCode = (int)root["GetTotalAttendance"]["retCode"];



                // A return code below 1 is treated as failure: its message from ErrorString is
                // thrown and then returned by the catch.
                if (retCode < 1)
                {
                    string msg = www.ErrorString(retCode);
                    throw new Exception(msg);
                }

                int Accumulative_Day = (int)root["GetTotalAttendance"]["TotalAttendance"];
                // For example, 30 days gives (30 - 1) % 28 = 1, the second slot, and 29 days wraps
                // to 0. A total of 0 gives -1, so no slot is checked.
                attendCheckNum = (Accumulative_Day - 1) % 28;


                // Only the checks are refreshed here, since Show already drew the sprites on this
                // path.
                SetActiveCheckList();

            }
            catch (Exception error)
            {
                return error;
            }

            return null;

        }));
    }


    /// <summary>
    /// 이 밑으로는 웹 출석부 관련 내용들
    /// </summary>


    IEnumerator OLD_TotalAttendance()
    {
        // Final check sum.
        string loadCode = "@";
        string url = "https://www.game-assets.example/DatabasePhp/Login/GetTotalAttendance.php";
        // The form carries an MD5 checksum of the user number, the character index and a fixed
        // suffix as "codec".
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + loadCode);


        WWWForm form = new WWWForm();
        form.AddField("idnum", GameInformation.UserIDRandNumber);
        form.AddField("chargen", GameInformation.CharacterPlayer);
        form.AddField("codec", code);

        WWW www = new WWW(url, form);
        yield return www;
        // On a network error it waits 3 seconds and restarts through GetTotalAttendance, which
        // chooses the request path again. No retry count is kept, so it repeats until a request
        // succeeds.
        if (www.error != null)
        {
            yield return new WaitForSeconds(3f);
            yield return StartCoroutine(GetTotalAttendance());
            yield break;
        }
        else
        {
            int attendanceNum = 0;
            // A response that is not an integer leaves attendCheckNum and the screen unchanged.
            if (int.TryParse(www.text, out attendanceNum))
            {
                attendCheckNum = (attendanceNum - 1) % 28;
                // Init redraws both sprites and checks, unlike the other path, which refreshes
                // only the checks.
                Init();
            }
        }
    }
    #endregion
}
