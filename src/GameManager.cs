/*
 * Game-wide singleton with a level cap, a shared click cooldown, and helpers that close loading
 * panels and check tutorial progress. ClickCoolTime sets the static g_fClickCoolTime and counts it
 * down using the conditional waitThenCallback coroutine, and GetPlayerLevel builds on IsLevelUp.
 */
using UnityEngine;
using System.Collections;

public class GameManager : Singleton<GameManager>
{
    private const int MAX_LEVEL = 150;

    public const int FOREST = 1000;
    public const int CHAOSGATE = 3000;

    public enum ESceneFromTo
    {
        CHAOSGATE_LOBBY,
        END
    }

    #region 클릭 방지용
    public const float CLICK_COOLTIME = 0.1f;
    /// <summary>
    /// Remaining cooldown in seconds, shared by all callers; 0 means no cooldown is running.
    /// </summary>
    public static float g_fClickCoolTime = 0;
    public void ClickCoolTime(float _fCoolTime = -1)
    {
        // A value of -1 (the default) selects CLICK_COOLTIME, and the argument is ignored while a
        // cooldown is running. Each call still starts another coroutine, and all of them subtract
        // from the same static.
        if (g_fClickCoolTime == 0) g_fClickCoolTime = _fCoolTime != -1 ? _fCoolTime : CLICK_COOLTIME;
        StartCoroutine(waitThenCallback(0.05f, () =>
            {
                // Subtracts one frame's deltaTime per 0.05 s tick rather than 0.05 itself, so at
                // 60 fps a 0.1 cooldown drops about 0.017 per tick and lasts about six ticks.
                g_fClickCoolTime = g_fClickCoolTime > 0 ? g_fClickCoolTime - Time.deltaTime : g_fClickCoolTime = CLICK_COOLTIME;
            }, () =>
                {
                    // Checked before each wait; once the value reaches 0 or below it is set to
                    // exactly 0, which ends the loop and lets the next ClickCoolTime start a fresh
                    // cooldown.
                    if (g_fClickCoolTime > 0) return true;
                    else
                    {
                        g_fClickCoolTime = 0;
                        return false;
                    }
                }));
    }
    #endregion

    public IEnumerator waitThenCallback(float time, System.Action callback)
    {
        while (true)
        {
            yield return new WaitForSeconds(time);
            callback();
        }
    }
    public IEnumerator waitThenCallback(float time, System.Action callback, System.Func<bool> Breakcallback)
    {
        // The condition is tested before the first wait, so if it is already false the callback
        // never runs.
        while (Breakcallback())
        {
            yield return new WaitForSeconds(time);
            callback();
        }
    }
    /// <summary>
    /// 로딩창 닫기
    /// </summary>
    public void OffLoadingWindowScreen2()
    {
        LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen; //Not Open Windows : NULL
        if (loadingWindow != null)
        {
            loadingWindow.OnBack();
        }
    }
    /// <summary>
    /// 로딩창 닫기
    /// </summary>
    public void OffLoadingWindowScreen1()
    {
        LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen; //Not Open Windows : NULL
        if (loadingWindow != null)
        {
            loadingWindow.OnBack();
        }
    }

    /// <summary>
    /// 튜토리얼 여부 확인
    /// </summary>
    public bool IsTutorial()
    {
        bool ret;

        // True while any of the ten tutorial flags is still false.
        if (GameInformation.IsLobbyFirstTutorialDone == false ||
            GameInformation.IsForestTutorialDones == false ||
            GameInformation.IsLobbySecondTutorialDone == false ||
            GameInformation.IsUpgradeEquipmentTutorialDone == false ||
            GameInformation.IsInventoryTutorialDone == false ||
            GameInformation.IsCompanionEquipTutorialDone == false ||
            GameInformation.IsCompanionStrengthenTutorialDone == false ||
	        GameInformation.isCompanionEvolveTutorialDone == false ||
            GameInformation.IsSkillTutorialDone == false ||
            GameInformation.IsAccountTutorialDone == false) ret = true;
        else ret = false;

        return ret;
    }

    /// <summary>
    /// 레벨업을 할 수 있는지 확인
    /// </summary>
    public bool IsLevelUp()
    {
        // False only at exactly MAX_LEVEL (150); a level above 150 still counts as able to level
        // up.
        var nRet = GameInformation.PlayerLevel == MAX_LEVEL ? 0 : 1;
        return (nRet != 0);
    }

    public int GetPlayerLevel()
    {
        // Example: level 40 returns 40, and level 150 returns 149.
        return IsLevelUp() ? GameInformation.PlayerLevel : MAX_LEVEL - 1;
    }
}
