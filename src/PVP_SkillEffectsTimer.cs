/*
 * Destroys a Spine effect object once the animation it started playing has run for its full
 * duration, or at once when the linked player's HP reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class PVP_SkillEffectsTimer : MonoBehaviour {

    public GameObject player;

    /// <summary>
    /// Set on the first frame with an animation name, so the timed destroy is started only once.
    /// </summary>
    bool isEntered;

    void Update() {
        if (GetComponent<SkeletonAnimation>().AnimationName != null && !isEntered) {
            isEntered = true;
            StartCoroutine(DestroyEffects());
        }
        // On the group HUD the HP is read from PVP_PetInfo's CharacterTempHp; on any other HUD it
        // comes from PVP_Info's PlayerTempHp.
        if(ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPGroupHUDPanel")
        {
            if(player != null && player.GetComponentInChildren<PVP_PetInfo>().CharacterTempHp <= 0)
            {
                DestroyWhenAwakeInForest();
            }
        }
        else
        {
            if(player != null && player.GetComponentInChildren<PVP_Info>().PlayerTempHp <= 0)
            {
                DestroyWhenAwakeInForest();
            }
        }
    }

    IEnumerator DestroyEffects() {
        // The wait time is the duration of the current animation, looked up by name in the
        // skeleton data.
        yield return new WaitForSeconds(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(GetComponent<SkeletonAnimation>().AnimationName).duration);
        Destroy(gameObject);
    }

    public void DestroyWhenAwakeInForest() {
        Destroy(gameObject);
    }
} 
