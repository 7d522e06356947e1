/*
 * Plays the upgrade effect: one main Spine animation plus one card effect for each material, up to
 * ten. Start hides all eleven skeletons. AnimationUpdate starts a coroutine that clears the
 * animation names, waits one frame, then sets the names, plays the upgrade sound and shows the
 * effects. Other code reaches the component through the lazily resolved Get singleton.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class AccessoryNormalUpgradeAnimation : MonoBehaviour
{
    private static AccessoryNormalUpgradeAnimation instance;

    public SkeletonAnimation MainSkeletonAnimation;

    public SkeletonAnimation[] MaterialSkeletonAnimation = new SkeletonAnimation[10];

    /// <summary>
    /// Finds the component in the scene on first access. If none exists, it creates a new
    /// GameObject holding it and caches that for later calls.
    /// </summary>
    public static AccessoryNormalUpgradeAnimation Get
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType(typeof(AccessoryNormalUpgradeAnimation)) as AccessoryNormalUpgradeAnimation;
                if (instance == null)
                {
                    instance = new GameObject("AccessoryNormalUpgradeAnimation").AddComponent<AccessoryNormalUpgradeAnimation>();
                }
            }
            return instance;
        }
    }

    private void Start()
    {
        for (int i = 0; i < 10; i++)
        {
            MaterialSkeletonAnimation[i].AnimationName = null;
            MaterialSkeletonAnimation[i].gameObject.SetActive(value: false);
        }
        MainSkeletonAnimation.AnimationName = null;
        MainSkeletonAnimation.gameObject.SetActive(value: false);
    }

    /// <summary>
    /// MaterialCount must not exceed 10, the number of material effect slots.
    /// </summary>
    public void AnimationUpdate(int MaterialCount)
    {
        StartCoroutine(UpgradeAnimationStart(MaterialCount));
    }

    /// <summary>
    /// The names are cleared and one frame passes before they are set, so the later assignment is a
    /// change of name rather than a repeat of the previous one. Both animations are set to play
    /// once.
    /// </summary>
    private IEnumerator UpgradeAnimationStart(int MaterialCount)
    {
        for (int i = 0; i < MaterialCount; i++)
        {
            MaterialSkeletonAnimation[i].AnimationName = null;
        }
        MainSkeletonAnimation.AnimationName = null;
        yield return null;
        for (int j = 0; j < MaterialCount; j++)
        {
            MaterialSkeletonAnimation[j].AnimationName = "Card FX";
            MaterialSkeletonAnimation[j].loop = false;
            MaterialSkeletonAnimation[j].gameObject.SetActive(value: true);
        }
        SoundManager.Instance.PlaySFX("NormalUpgradeSound", false, 0f, 1f, -1f);
        MainSkeletonAnimation.AnimationName = "animation";
        MainSkeletonAnimation.loop = false;
        MainSkeletonAnimation.gameObject.SetActive(value: true);
    }
}
