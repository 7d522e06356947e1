/*
 * Plays a Spine clip on the start panel, chosen by scene, then waits that clip's length before
 * hiding "StartAnimationPanel". Show picks one coroutine: in ForestBoss, a flagged boss spawn
 * plays the warning clip and otherwise the countdown plays; the arena field and all other scenes
 * play the countdown. Each coroutine reads the clip duration from the skeleton data, waits that
 * long, then tells the matching generator that the entrance is done or enables its joystick.
 */
using System.Collections;
using UnityEngine;

public class StartAnimationScreen : ActiveScreen {

    [SerializeField]
    private Spine.Unity.SkeletonAnimation start;

    //기본 NORMAL START
    private const string BATTLE_START_COUNTDOWN = "Battle Start Count Down";

    public override void Show() {
        base.Show();
       
        //기존 스토리 매니저 지워준다
        if (StoryManager.obj)
        {
            Destroy(StoryManager.obj);
        }

        //보스레이드
        if (GameInformation.SceneName.Equals("ForestBoss"))
        {
            //보스 등장이 있다면
            if (BossGenerator.bossGenerator.BIsBossSpawn)
            {
                StartCoroutine(Warning_Animation());
            }
            else
            {
                StartCoroutine(StartAnimation_BossRaid());
            }
        }
        //아레나 필드
        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            start.AnimationName = BATTLE_START_COUNTDOWN;
            // Only the arena branch reinitializes the skeleton after setting the clip name; the
            // other paths only assign AnimationName.
            start.Initialize(true);
            StartCoroutine(StartAnimation_ArenaField());
        }
        //그외 등급던 Excavation Normal
        else
        {
            //파티던전
            if (!string.IsNullOrEmpty(GameInformation.PartyID))
            {
                // In party dungeons the countdown's sorting order is raised to 5, so it draws
                // above renderers with lower orders.
                start.GetComponent<MeshRenderer>().sortingOrder = 5;
            }

            StartCoroutine(StartAnimation_Normal());
        }
    }

    private IEnumerator StartAnimation_Normal() {
        string BATTLE_START_COUNTDOWN = StartAnimationScreen.BATTLE_START_COUNTDOWN;

        start.AnimationName = BATTLE_START_COUNTDOWN;

        // 오토 플레이 버튼 on/off
        GeneratorParent.forestGenerator.AutoPlayButtonOn.SetActive(!GameInformation.isAutoPlay);    //숲 오토플레이 On Btn
        GeneratorParent.forestGenerator.AutoPlayButtonOff.SetActive(GameInformation.isAutoPlay);    //숲 오토플레이Off Btn
        // The wait equals the countdown clip length, so a 3-second clip delays the entrance call
        // by 3 seconds.
        yield return new WaitForSeconds(start.skeletonDataAsset.GetSkeletonData(true).FindAnimation(BATTLE_START_COUNTDOWN).duration);
        GeneratorParent.forestGenerator.EntranceComplete();
        // The joystick is enabled only after the countdown ends, so the player cannot move during
        // it.
        GeneratorParent.forestGenerator.Controllerjoystick.SetActive(true);
        UIScreenManager.Instance.ForceHide("StartAnimationPanel");
    }

    private IEnumerator StartAnimation_BossRaid()
    {
        string BATTLE_START_COUNTDOWN = StartAnimationScreen.BATTLE_START_COUNTDOWN;

        start.AnimationName = BATTLE_START_COUNTDOWN;

        yield return new WaitForSeconds(start.skeletonDataAsset.GetSkeletonData(true).FindAnimation(BATTLE_START_COUNTDOWN).duration);
        BossGenerator.bossGenerator.EntranceComplete();
        UIScreenManager.Instance.ForceHide("StartAnimationPanel");
    }

    private IEnumerator StartAnimation_ArenaField()
    {
        // The arena clip was already set and initialized in Show, so this only waits out its
        // duration.
        yield return new WaitForSeconds(start.skeletonDataAsset.GetSkeletonData(true).FindAnimation(BATTLE_START_COUNTDOWN).duration);
        ArenaGenerator.arenaGenerator.Controllerjoystick.SetActive(true);
        UIScreenManager.Instance.ForceHide("StartAnimationPanel");
    }

    private IEnumerator Warning_Animation()
    {
        // Flags the boss generator as being in a cut scene before the warning clip starts.
        BossGenerator.bossGenerator.IsCutScene = true;
        string WARNING_ANIMATION = "Warning 01a";
        start.AnimationName = WARNING_ANIMATION;

        yield return new WaitForSeconds(start.skeletonDataAsset.GetSkeletonData(true).FindAnimation(WARNING_ANIMATION).duration);
        UIScreenManager.Instance.ForceHide("StartAnimationPanel");
    }
}
