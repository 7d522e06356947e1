/*
 * Animates the delete icon as a plant that opens and closes its mouth. A tap toggles between the
 * open and close Spine animations, and Update flips it automatically each time a timer runs out.
 * plantState follows the animation shown, while the open and close flags decide which timer check
 * runs. Taps do nothing while the current gender has no name.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class DeleteIconClick : MonoBehaviour {

    [SerializeField]
    public SkeletonAnimation DeleteIconSkelAnimation;

    /// <summary>
    /// Starts closed with open false, so Update begins in checkIdle.
    /// </summary>
    string plantState = PLANT_STATE_CLOSE;

    #region system  : FSM policy
    const string PLANT_STATE_OPEN = "open Mouth";
    const string PLANT_STATE_CLOSE = "Close mouth";
    #endregion

    public bool open = false;
    public bool close;

    float currentTime = 0f;
    public float timeToIdle = 5f;
    public float timeToOpen = 5f;

    public void OnDeleteButtonClick()
    {
		// A CharacterPlayer value other than 0 or 1 skips both name checks.
		if (GameInformation.CharacterPlayer == 0)
		{
			if (string.IsNullOrEmpty(GameInformation.MaleName))
			{
				return;
			}
		}
		else if (GameInformation.CharacterPlayer == 1)
		{
			if (string.IsNullOrEmpty(GameInformation.FemaleName))
			{
				return;
			}
		}

		SoundManager.Instance.PlaySFX("ButtonTap");

        if (plantState == PLANT_STATE_CLOSE)
        {
            DeleteIconSkelAnimation.AnimationName = PLANT_STATE_OPEN;
            plantState = PLANT_STATE_OPEN;
            open = true;
            close = false;
            // ResetTime always adds timeToIdle, so after a tap the next automatic flip comes
            // timeToIdle seconds later, whichever way it went.
            ResetTime();
            return;
        }
        if (plantState == PLANT_STATE_OPEN)
        {
            DeleteIconSkelAnimation.AnimationName = PLANT_STATE_CLOSE;
            plantState = PLANT_STATE_CLOSE;
            close = true;
            open = false;
            ResetTime();
            return;
        }
    }

    void Start()
    {
        // With the default of 5, the first automatic open comes five seconds after Start.
        currentTime = Time.time + timeToIdle;
    }

    /// <summary>
    /// open false runs the idle timer, and open true with close false runs the open timer; this
    /// code never sets both flags true.
    /// </summary>
    void Update()
    {
        if (!open)
        {
            checkIdle();
        }
        else if (!close)
        {
            checkOpen();
        }
    }

    void checkIdle()
    {
        if (Time.time > currentTime)
        {
            open = true;
            close = false;
            TriggerOpenAnim();
            // After an automatic open, the close waits timeToIdle; after an automatic close, the
            // next open waits timeToOpen.
            currentTime = Time.time + timeToIdle;
        }
    }

    void checkOpen()
    {
        if (Time.time > currentTime)
        {
            close = true;
            open = false;
            TriggerCloseAnim();
            currentTime = Time.time + timeToOpen;
        }
    }

    /// <summary>
    /// Changes only the animation and plantState, not the flags or timer, so Update keeps its
    /// current phase.
    /// </summary>
    public void TriggerOpenAnim()
    {
        DeleteIconSkelAnimation.AnimationName = PLANT_STATE_OPEN;
        plantState = PLANT_STATE_OPEN;
    }

    void TriggerCloseAnim()
    {
        DeleteIconSkelAnimation.AnimationName = PLANT_STATE_CLOSE;
        plantState = PLANT_STATE_CLOSE;
    }

    void ResetTime()
    {
        currentTime = Time.time + timeToIdle;
    }
}
