/*
 * Plays the intro cutscene for the chosen player character. It enables the child whose index is
 * GameInformation.CharacterPlayer and switches that child's Spine animation according to elapsed
 * time. CharacterTimer runs every frame: it picks the animation for the current time window and
 * drives the Dust effect during the knockout. After the healing scene it deactivates the whole
 * object, which also ends the coroutine.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using UnityEngine.UI;

public class IntroCharacter : MonoBehaviour
{

    float time = 0;
    bool IntroDust = false;
    public GameObject Dust;
    GameObject IntroCharacterObject;
    SkeletonAnimation ski_anim;

    void Awake()
    {

    }

    void Start()
    {

        // Children must be ordered to match the character index; only the selected child is
        // activated here.
        IntroCharacterObject = transform.GetChild(GameInformation.CharacterPlayer).gameObject;

        IntroCharacterObject.SetActive(true);
        ski_anim = IntroCharacterObject.GetComponent<SkeletonAnimation>();
        ski_anim.loop = true;
        ski_anim.skeleton.FlipX = true;

        StartCoroutine(CharacterTimer());

    }

    private IEnumerator CharacterTimer()
    {
        // This local time restarts at zero when the coroutine starts; it is separate from the
        // class field of the same name.
        float time = 0;

        while (true)
        {
            time += Time.deltaTime;
            // Windows are tested in order, so where two overlap the earlier one wins: from 32.30
            // to 32.5 Running keeps playing, and Knocked out starts at 33.8, not 33.26. In gaps
            // such as 22 to 24.68 or 50.5 to 195.75 nothing is assigned, so the last animation
            // keeps playing.
            if (time >= 0 && time < 5.7f)
            {

                ski_anim.AnimationName = "[Story] Running";
            }
            else if (time >= 5.7f && time < 6.2f)
            {

                ski_anim.AnimationName = "[Story] Running Break";
            }
            else if (time >= 6.2f && time < 9)
            {
                // Character 0 plays crouch idle here and crouch idle2 from 9 seconds; other
                // characters keep crouch until Idle1 starts at 10.6.
                if (GameInformation.CharacterPlayer != 0)
                {
                    ski_anim.AnimationName = "[Storyl] crouch";
                }
                else
                {
                    ski_anim.AnimationName = "[Storyl] crouch idle";
                }
            }
            else if (time >= 9 && time < 10.6f)
            {
                if (GameInformation.CharacterPlayer == 0)
                {
                    ski_anim.AnimationName = "[Storyl] crouch idle2";
                }
            }
            else if (time >= 10.6f && time < 22)
            {

                ski_anim.AnimationName = "[Story] Idle1";

            }
            else if (time >= 24.68f && time < 28.4f)
            {
                ski_anim.AnimationName = "[Story] Walking Backwards";
            }
            else if (time >= 28.4f && time < 31.6f)
            {
                ski_anim.AnimationName = "[Story] Idle1";
            }
            else if (time >= 32.1f && time < 32.5f)
            {
                ski_anim.AnimationName = "[Story] Running";
            }
            else if (time >= 32.30f && time < 33.8f)
            {
                ski_anim.AnimationName = "[Story] Jumping Slash Skill";

                if (GameInformation.CharacterPlayer == 0)
                {
                    ski_anim.timeScale = 1.15f;
                }
                else if (GameInformation.CharacterPlayer == 1)
                {
                    ski_anim.timeScale = 1.5f;
                }
            }
            else if (time >= 33.26f && time < 42.0f)
            {
                // Dust is shown from about 34.19 seconds with looping on, then hidden for good
                // once 35.43 is reached; IntroDust stops it from being shown again.
                if (time >= 34.18851 && !IntroDust)
                {
                    Dust.SetActive(true);

                    // If Dust has no IntroSprite, the whole timeline coroutine ends here.
                    if (Dust.GetComponent<IntroSprite>() == null) yield break;

                    Dust.GetComponent<IntroSprite>().AnimationLoop = true;

                    if (time >= 35.43f)
                    {
                        IntroDust = true;
                        Dust.GetComponent<IntroSprite>().AnimationLoop = false;
                        Dust.SetActive(false);
                    }
                }

                // Resets the speed that was raised for the jumping slash.
                ski_anim.timeScale = 1f;
                ski_anim.AnimationName = "[Story] Knocked out";
            }
            else if (time >= 45.7f && time < 49.8f)
            {
                ski_anim.AnimationName = "[Story] Breathing3";
            }
            else if (time >= 49.8f && time < 50.5f)
            {
                ski_anim.AnimationName = "[Story] Knocked out";
            }
            else if (time >= 195.75f && time < 220.0f)
            {
                if (GameInformation.CharacterPlayer == 0)
                {
                    ski_anim.AnimationName = "[Story] Being Healed";
                    if (time >= 205.405f)
                    {
                        // Deactivating this object stops the coroutine, so the timeline ends here
                        // for characters 0 and 1.
                        gameObject.SetActive(false);
                    }
                }
                else if (GameInformation.CharacterPlayer == 1)
                {
                    ski_anim.AnimationName = "[Story] Being Healed2";
                    if (time >= 205.405f)
                        gameObject.SetActive(false);
                }
            }

            yield return null;
        }
    }
}
