/*
 * Holds one achievement's progress and its two rewards. When the reward button is clicked and the
 * achievement is complete, it sends a request to the game server for the current character.
 * Progress and reward values live in hidden serialized fields behind plain properties. The request
 * coroutine hashes the user id, the character and a key taken from timerLoadingScreen into a code,
 * posts that code in a form, and shows or closes the loading window around the wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using encode;

public class AchievementsData : MonoBehaviour
{
    /// <summary>
    /// Serialized but hidden, so the value stays stored with the component without appearing in the
    /// Inspector.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private bool complete;
    [HideInInspector]
    [SerializeField]
    private int count;
    [HideInInspector]
    [SerializeField]
    private int maxcount;

    [HideInInspector]
    [SerializeField]
    private int rewardid_1;

    [HideInInspector]
    [SerializeField]
    private int rewardid_2;

    [HideInInspector]
    [SerializeField]
    private int rewardvalue_1;

    [HideInInspector]
    [SerializeField]
    private int rewardvalue_2;

    public Image RewardItem_1;
    public Image RewardItem_2;
    public Text RewardButtonText;
    public Text TitleText;
    public Text DescriptionText;
    public Image ProgressBar;
    public Text ProgressBarLabel;

    [HideInInspector]
    public bool Complete
    {
        get
        {
            return complete;
        }
        set
        {
            complete = value;
        }
    }
    [HideInInspector]
    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
        }
    }

    [HideInInspector]
    public int MaxCount
    {
        get
        {
            return maxcount;
        }
        set
        {
            maxcount = value;
        }
    }
    [HideInInspector]
    public int RewardId_1
    {
        get
        {
            return rewardid_1;
        }
        set
        {
            rewardid_1 = value;
        }
    }
    [HideInInspector]
    public int RewardId_2
    {
        get
        {
            return rewardid_2;
        }
        set
        {
            rewardid_2 = value;
        }
    }
    [HideInInspector]
    public int RewardValue_1
    {
        get
        {
            return rewardvalue_1;
        }
        set
        {
            rewardvalue_1 = value;
        }
    }
    [HideInInspector]
    public int RewardValue_2
    {
        get
        {
            return rewardvalue_2;
        }
        set
        {
            rewardvalue_2 = value;
        }
    }

    /// <summary>
    /// Complete is derived from the counts only here. Count 5 with maxcount 5 gives true, and 4
    /// with 5 gives false. A maxcount of 0 or less gives true even when count is 0. Setting Count
    /// later does not update Complete.
    /// </summary>
    public AchievementsData(int _count, int _maxcount, int rewardid1, int rewardid2, int rewardvalue1, int rewaravalue2)
    {
        count = _count;
        maxcount = _maxcount;
        complete = count >= maxcount ? true : false;
        rewardid_1 = rewardid1;
        rewardid_2 = rewardid2;
        rewardvalue_1 = rewardvalue1;
        rewardvalue_2 = rewaravalue2;
    }

    public void OnRewardButtonClick()
    {
        // Nothing happens unless Complete is true, and each click while it is true starts a
        // separate request.
        if (complete == true)
        {
            StartCoroutine(RewardItem());
        }
    }

    private IEnumerator RewardItem()
    {
        string passcode = timerLoadingScreen.key_val;
        // The codec value is the MD5 of the user id, the character as text and the key, joined in
        // that order with no separator.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string Load_Reward_URL = "https://www.game-server.example/DatabasePhp/Achievement/Version3/Character_AchievementList.php";
        WWWForm Load_Reward_URL_Form = new WWWForm();
        Load_Reward_URL_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Load_Reward_URL_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Load_Reward_URL_Form.AddField("codec", code);
        WWW Load_Reward_post = new WWW(Load_Reward_URL, Load_Reward_URL_Form);
        // Resumes only once the request has finished, with either a response or an error.
        yield return Load_Reward_post;
        // On a network error it closes the loading window, if open, and stops; another click
        // sends the request again.
        if (Load_Reward_post.error != null)
        {
            LoadingWindowScreen failed = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (failed != null)
            {
                failed.OnBack();
            }
            yield break;
        }
        // Because the yield above already waited for the request, this loop shows the loading
        // window only if the request is somehow still not done.
        while (!Load_Reward_post.isDone)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            yield return Load_Reward_post;
        }
        // Closes the loading window, if it is still active.
        LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if (loading != null)
        {
            loading.OnBack();
        }
        // The response body is not read; the coroutine ends one frame later.
        yield return null;
    }
}
