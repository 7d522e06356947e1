/*
 * Sends achievement and tutorial-completion data to a web backend and collects achievements
 * waiting to be announced. The first instance becomes the static achievementNotification. Start
 * builds the code digest and stores the two request URLs that OLD_Notify and DoneTutorial post
 * with. Fetched entries are appended to GameInformation.AchievementsToNotify, and
 * isAlreadyAchievement is set to false. The remaining public methods start DropSystem or tutorial
 * coroutines on this component, so those coroutines run under this object's lifetime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class AchievementNotification : MonoBehaviour
{
    public static AchievementNotification achievementNotification;

    private string load__achievement_Url;

    private string DoneTutorial_url;

    private string code;

	public bool isSoldWeapon, isSoldArmor, isSoldCompanion, isSoldItem, isSoldMaterial, isSoldAccessory;

	public int countNotUseAutoPlay = 0;

	private void Awake()
	{
        // Only the first instance is kept; a later one leaves the static field unchanged but is
        // not destroyed.
        if(achievementNotification == null)
		{
            achievementNotification = this;
		}
	}

    /// <summary>
    /// On Setup for achievement notification system
    /// </summary>
    void Start()
    {
		// In these two scenes Start returns before code and the URLs are set, so they stay null
		// there.
		if( Application.loadedLevelName.Equals("CharacterSelect") || Application.loadedLevelName.Equals("ExtraScene") ){ return; }

        // The digest comes from GameInformation.Md5Sum over the user ID number, the character and
        // the loading-screen key concatenated in that order.
        code = GameInformation.Md5Sum(string.Concat(GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer.ToString(), timerLoadingScreen.key_val));

		load__achievement_Url = "https://www.game-backend.example/DatabasePhp/Achievement/Achievement_Notification.php";

        DoneTutorial_url = "https://www.game-backend.example/DatabasePhp/Tutorial/Update_TutorialDone.php";
        StartCoroutine(Notify());
    }

    public IEnumerator Notify()
    {
		yield break;
    }

	public IEnumerator renew_Notify()
	{
		string url = "https://www.game-backend.example/DatabasePhp/Achievement/renew_Achievement_Notification.php";

		WWWForm Achievement_Noti_Form = new WWWForm();
		Achievement_Noti_Form.AddField("uuid", GameInformation.UserUniqueID);

		WWWUtility www = new WWWUtility();
		// The callback returns null on success and an Exception otherwise. Parse errors are caught
		// and returned, not thrown. A retCode below 1, such as 0 or -1, returns before any entry
		// is added.
		yield return StartCoroutine(www.CreateWWW(url, Achievement_Noti_Form, ((string EchoData) => {
			try
			{
				JSONNode node = JSON.Parse(EchoData);

				int retCode = node["NotificationAchievement"]["retCode"].AsInt;
				if (retCode < 1)
				{
					return new Exception(www.ErrorString(retCode));
				}

				for (int i = 0; i < node["NotificationAchievement"]["Achievement"].Count; ++i)
				{
					// Each array element is stored as its JSON text through ToString().
					GameInformation.AchievementsToNotify.Add(node["NotificationAchievement"]["Achievement"][i].ToString());
				}


				GameInformation.isAlreadyAchievement = false;


				return null;
			}
			catch (System.Exception exc)
			{
				return exc;
			}
		}), false, true));
	}

	public IEnumerator OLD_Notify()
    {
        // Send Achievement Code
        WWWForm Achievement_Noti_Form = new WWWForm();
        Achievement_Noti_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Achievement_Noti_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Achievement_Noti_Form.AddField("codec", code);

        WWW load__achievement_post = new WWW(load__achievement_Url, Achievement_Noti_Form);
        // Waits on the request through its Get member before reading error or text.
        yield return load__achievement_post.Get;

        if (load__achievement_post.error != null)
        {
            if (!ErrorTimer.Get.IsDone) { ErrorTimer.Get.ErrorStart(10); }
            yield return StartCoroutine(Notify());
            yield break;
        }
        if (ErrorTimer.Get.IsDone) { ErrorTimer.Get.ErrorStop(); }

        if (string.IsNullOrEmpty(load__achievement_post.text)) { ErrorTimer.Get.ErrorStart(10); }

        if (load__achievement_post.text == "2")
        {
            // 실패
        }
        else if (load__achievement_post.text == "0")
        {
            //업적없음
            yield break;
        }
        else
        {
			// Any reply other than "2" or "0" is read as a '+'-separated list: "a+b" adds two
			// entries, and "a++b" also adds an empty string between them.
			string[] AchievementsToNotify = load__achievement_post.text.Split('+');
			GameInformation.AchievementsToNotify.AddRange(AchievementsToNotify);

			GameInformation.isAlreadyAchievement = false;
        }
    }

    /// <summary>
    /// Tutorial Listener
    /// </summary>
    public IEnumerator DoneTutorial(int tutorialID, bool isThisCalling = false)
    {
        // A direct call restarts itself on this component with isThisCalling true and ends at
        // once, so the caller never waits and the request belongs to this object.
        if (!isThisCalling)
        {
            StartCoroutine(DoneTutorial(tutorialID, true));
            yield break;
        }

        // Send Tutorial Code
        WWWForm DoneTutorial_From = new WWWForm();
        DoneTutorial_From.AddField("idnum", GameInformation.UserIDRandNumber);
        DoneTutorial_From.AddField("chargen", GameInformation.CharacterPlayer);
        DoneTutorial_From.AddField("codec", code);
        DoneTutorial_From.AddField("tutid", tutorialID);

        WWW DoneTutorial_post = new WWW(DoneTutorial_url, DoneTutorial_From);
        yield return DoneTutorial_post.Get;

        if (DoneTutorial_post.error != null)
        {
            // After a network error it waits until the network is reachable and the error interval has passed, then retries as a new coroutine.
            yield return new WaitForSeconds(10f);
            while (Application.internetReachability == NetworkReachability.NotReachable) { yield return new WaitForSeconds(10f); }
            StartCoroutine(DoneTutorial(tutorialID, true));
            yield break;
        }

        if (DoneTutorial_post.text == "2")// 실패
        {
            // 실패
        }
        else if (DoneTutorial_post.text == "0")// 현재 이 튜토리얼은 완료되지 않았다는 확인으로 바뀐다.
        {
        }
    }

    public void ReDropReward(int curstage, int soloPlay, int Pet3StarCount, int doesAttack, int doesUsedSkill, int stageRank, int runTime)
    {
        // The coroutine runs on this component, so it stops if this object is deactivated or
        // destroyed, whatever happens to the caller.
        StartCoroutine(DropSystem.Instance.DropItemServer(curstage, soloPlay, Pet3StarCount, doesAttack, doesUsedSkill, stageRank, runTime));
    }
    // 네트워크 문제 발생 시 데이터 재전송
    public void ReConAchievements(int curstage, int soloPlay, int isHpLess10, int Pet3StarCount, int doesAttack, int doesUsedSkill, int stageClearHPremaining, int stageRank, int runTime)
    {
        StartCoroutine(DropSystem.Instance.Update_Character_Stage_And_AchievementsCount_Data(curstage, soloPlay, isHpLess10, Pet3StarCount, doesAttack, doesUsedSkill, stageClearHPremaining, stageRank, runTime));
    }

    public void StartDoneTutorial(int tutorialID, bool isThisCalling = false)
    {
        // Entry point for callers that cannot start coroutines; passing false goes through
        // DoneTutorial's self-restart.
        StartCoroutine(DoneTutorial(tutorialID, isThisCalling));
    }
}
