/*
 * Waits for a pet's Dying or Exit Spine animation to finish, then hides the pet, and also destroys
 * it after Exit. FixedUpdate polls the HP bar fill and the current animation name, then starts
 * CompleteAnim, which waits on CompleteAnimTimeScale before changing the object.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 完成動畫挑選器
/// </summary>
public class TempPetCompleteAnimation : MonoBehaviour {
    SkeletonAnimation pet;
    private float Hp;
    private bool IsExit;
    void Awake() {
        pet = gameObject.GetComponent<Pet_ControlEvent_Arena>().pet;
        Hp = gameObject.GetComponent<Pet_Info>().foregroundHp.GetComponent<Image>().fillAmount;
        IsExit = false;
    }
    void FixedUpdate() {
        Hp = gameObject.GetComponent<Pet_Info>().foregroundHp.GetComponent<Image>().fillAmount;
        if(Hp <= 0.0f) {
            StartCoroutine(CompleteAnim("Dying", 1f));
        }
        if(gameObject.GetComponent<SkeletonAnimation>().AnimationName == "Exit" && !IsExit) {
            // IsExit is set before the coroutine starts, so the Exit wait begins only once while
            // the Exit animation keeps playing.
            IsExit = true;
            StartCoroutine(CompleteAnim("Exit", 1f));
        }
    }
    //依據不同情況可設置要讀取的動畫
    IEnumerator CompleteAnim(string DoneAnim ,float divisor = 1.0f) {
        // Yielding the nested coroutine holds back deactivation until the timing loop ends.
        yield return StartCoroutine(CompleteAnimTimeScale(DoneAnim, divisor));
        if(DoneAnim == "Dying") {
            //死亡動畫後要進行做消失的動作
            gameObject.SetActive(false);
        }
        if(DoneAnim == "Exit") {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

    }
    //依據timeScale判斷要存取動畫的時間長(player正常使用)
    IEnumerator CompleteAnimTimeScale(string DoneAnim, float divisor = 1.0f) {
        float time = 0.0f;
        // Time adds up only while the pet's timeScale is nonzero, so a pause lengthens the wait;
        // for a 2 s animation with divisor 1, the loop runs until time passes 2 s.
        while(gameObject.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor >= time) {
            if(pet.timeScale != 0.0f) {
                time = time + Time.deltaTime;
            }
            yield return null;
        }
    }
}
