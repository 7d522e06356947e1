/*
 * Drives the guardian's Spine skeleton in the intro together with two effect skeletons, Skill_anim
 * and Disapper_anim. IntroSetAnimation sets the animation, looping and speed, stores that speed in
 * spineTimescale, and starts CompleteAnimTimeScale. That coroutine waits out the animation's
 * length divided by the speed and applies timed effects for particular animations; Dying ends the
 * intro and loads the lobby through the loading screen. The time field counts seconds since the
 * component started and gates some animation choices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class IntroGuardianAnimation : MonoBehaviour
{
    public GameObject Dust;

    private float time = 0;
    SkeletonAnimation ski_anim;
    public SkeletonAnimation Skill_anim, Disapper_anim;
    float spineTimescale;

    void Start()
    {
        ski_anim = GetComponent<SkeletonAnimation>();
    }

    void Update()
    {
        time += Time.deltaTime;
    }

    void GuadianSkillEffect(string anim)
    {
        // Monster is tested first, so a name containing both words uses the monster position; a
        // name with neither keeps the current position and speed.
        if (anim.Contains("Monster"))
        {
            Disapper_anim.gameObject.transform.parent.position = new Vector3(5.5f, -5.5f, 0f);
            Disapper_anim.timeScale = 1f;
        }
        else if (anim.Contains("Guardian"))
        {
            Disapper_anim.gameObject.transform.parent.position = new Vector3(-7.39f, -4.9f, 0f);
            Disapper_anim.timeScale = 1f;
        }

        Disapper_anim.transform.parent.gameObject.SetActive(true);
        Disapper_anim.AnimationName = anim;
        Disapper_anim.loop = true;

        // Loop is on, yet SkillEnd hides the effect after one animation length.
        StartCoroutine(SkillEnd(anim));
    }

    void HideSkill()
    {
        Skill_anim.gameObject.SetActive(false);
    }

    void IntroSetAnimation(string aniName)
    {
        if (string.IsNullOrEmpty(aniName)) return;

        if (Skill_anim != null)
        {
            if (aniName.Equals("Skill Cast New"))
            {
                Skill_anim.gameObject.SetActive(true);
                Skill_anim.AnimationName = "Sword Summon";
                Skill_anim.timeScale = 0.8f;
                StartCoroutine(SkillEnd2("Sword Summon", Skill_anim.timeScale));
            }

            // Only after 110 seconds: moves the sword effect down to y -8.2, keeping its x, and
            // plays the attack, which SkillEnd2 hides when it finishes.
            if (aniName.Equals("Run") && time >= 110)
            {
                Skill_anim.gameObject.transform.position
                    = new Vector3(Skill_anim.gameObject.transform.position.x, -8.2f, 0f);
                Skill_anim.AnimationName = "Sword Skill_attack";
                StartCoroutine(SkillEnd2("Sword Skill_attack", 1));
            }
        }

        // && binds tighter than ||, so Idle always loops, while Walking loops only after 21.7
        // seconds; before that, Walking takes the non-looping else branch.
        if (aniName.Equals("Idle") || aniName.Equals("Walking") && time >= 21.7)
        {
            ski_anim.loop = true;
            ski_anim.timeScale = 1;
            spineTimescale = 1;
        }
        else if (aniName.Contains("Vanishing"))
        {
            ski_anim.loop = false;
            spineTimescale = 0.38f;
            ski_anim.timeScale = 0.38f;
        }
        else
        {
            ski_anim.loop = false;
            spineTimescale = 1;
            ski_anim.timeScale = 1;
        }

        ski_anim.AnimationName = aniName;

        // spineTimescale is read as soon as the coroutine starts, so the value just set is the one
        // used.
        StartCoroutine(GuardianStateEnd(aniName));
    }

    IEnumerator GuardianStateEnd(string anim)
    {
        yield return StartCoroutine(CompleteAnimTimeScale(anim, spineTimescale));
    }

    IEnumerator CompleteAnimTimeScale(string DoneAnim, float divisor)
    {
        float time = 0.0f;
        while (true)
        {
            // The loop ends once elapsed time exceeds duration divided by divisor: a 2-second
            // animation at 0.38 waits about 5.26 seconds. Time only advances while the skeleton's
            // timeScale is non-zero, so a paused skeleton stalls the wait.
            if (GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim)
                .duration / divisor >= time)
            {
                if (ski_anim.timeScale != 0)
                {
                    time += Time.deltaTime;

                    // This is reached only if the scaled Vanishing duration is at least 23
                    // seconds.
                    if (DoneAnim.Contains("Vanishing") && time >= 23)
                    {
                        gameObject.SetActive(false);
                    }
                    if (DoneAnim.Contains("Receiving") && time >= 1)
                    {
                        // Slows playback after one second, but divisor is unchanged, so the length
                        // of the wait stays the same.
                        ski_anim.timeScale = 0.5f;
                    }
                    // Hit3 freezes the skeleton and exits early, skipping the Dying check and the
                    // timeScale reset at the end.
                    if (DoneAnim.Equals("Hit3") && time >= 1.1f)
                    {
                        Dust.SetActive(false);
                        ski_anim.timeScale = 0;
                        yield break;
                    }
                    // Hit-cinematic also exits early and leaves Dust looping.
                    if (DoneAnim.Contains("Hit-cinematic") && time >= 0.4f)
                    {
                        Dust.SetActive(true);
                        if (Dust.GetComponent<IntroSprite>() == null)
                            yield break;

                        Dust.GetComponent<IntroSprite>().AnimationLoop = true;

                        yield break;
                    }
                }
            }
            else
            {        
                break;
            }

            yield return null;
        }
        // The lobby flags are set before the loading scene is requested.
        if (DoneAnim.Equals("Dying"))
        {
            GameInformation.DoIntro = 1;

            GameInformation.ChangeToScene(GameInformation.EToScene.LOBBY);
            GameInformation.g_eAccountLoading = GameInformation.EBitAccountLoading.LOAD;
            Application.LoadLevel("LoadingScreen");
        }

        // Restores normal speed after an animation that ran to its end.
        ski_anim.timeScale = 1;
    }

    IEnumerator SkillEnd2(string anim, float divisor)
    {
        float time = 0.0f;
        while (true)
        {
            if (Skill_anim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(anim).duration / divisor >= time)
            {
                if (Skill_anim.timeScale != 0)
                {
                    time += Time.deltaTime;

                    if (anim.Contains("Sword Summon") && time >= 1.2f)
                    {
                        Skill_anim.timeScale = 1f;
                        // Resetting divisor shortens the remaining wait to the unscaled length: a
                        // 2-second summon at first waits up to 2.5 seconds, but after 1.2 seconds
                        // the limit becomes 2.
                        divisor = 1f;
                    }
                }
            }
            else
            {
                break;
            }

            yield return null;
        }

        if (anim.Contains("Sword Skill_attack"))
        {
            Skill_anim.gameObject.SetActive(false);
        }
    }

    IEnumerator SkillEnd(string anim)
    {
        // Waits one unscaled animation length in game time, then hides the effect's parent.
        yield return new WaitForSeconds(
            Disapper_anim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(anim).duration);

        Disapper_anim.transform.parent.gameObject.SetActive(false);
    }
}
