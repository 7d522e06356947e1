/*
 * Shows a Spine warning animation for exactly its own length. WarningOn activates the object, then
 * a coroutine waits for the duration of the "warning" animation and hides the object again.
 * Pressing Space also triggers it.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class Forest_Warning : MonoBehaviour
{
    #region variable
    [SerializeField] private SkeletonAnimation warningAnimation;
    #endregion

    #region method
    public void WarningOn()
    {
        // Activation must come first, since Unity cannot start a coroutine on an inactive object.
        this.gameObject.SetActive(true);
        this.StartCoroutine(WarningTimer("warning"));
    }

    #endregion

    #region Coroutine
    IEnumerator WarningTimer(string anim)
    {
        yield return new WaitForSeconds(this.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(anim).duration);
        this.gameObject.SetActive(false);
    }
    #endregion

    #region update
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            WarningOn();
        }
    }
    #endregion
}
