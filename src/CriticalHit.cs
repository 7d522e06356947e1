/*
 * Plays the critical-hit popup: a slide-right clip that chains into a slide-up clip, which fades
 * the image out and then deactivates the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CriticalHit : MonoBehaviour
{
	public IEnumerator CriticalSlideRight()
	{
		base.GetComponent<Animation>().AddClip(GeneratorParent.forestGenerator.criticalHitSlideToRight, "criticalHitSlideToRight");
		base.GetComponent<Animation>().Play("criticalHitSlideToRight");
		yield return new WaitForSeconds(base.GetComponent<Animation>()["criticalHitSlideToRight"].length);
		base.StartCoroutine(this.CriticalSlideUp());
		yield break;
	}

	public IEnumerator CriticalSlideUp()
	{
		base.GetComponent<Animation>().AddClip(GeneratorParent.forestGenerator.criticalHitSlideToUp, "criticalHitSlideToUp");
		base.GetComponent<Animation>().Play("criticalHitSlideToUp");
		yield return new WaitForSeconds(0.2f);
		base.GetComponent<Image>().CrossFadeAlpha(0.6f, 0.15f, false);
		yield return new WaitForSeconds(0.15f);
		base.GetComponent<Image>().CrossFadeAlpha(0f, 0.15f, false);
		// The final wait covers what is left of the clip after the earlier waits; a 1.0 s clip
		// gives 0.62 s here before deactivation.
		yield return new WaitForSeconds(base.GetComponent<Animation>()["criticalHitSlideToUp"].length - 0.38f);
		base.gameObject.SetActive(false);
		yield break;
	}

	public void CallingCritSlideRight()
	{
		base.StartCoroutine(this.CriticalSlideRight());
	}

	public void CallingCritSlideUp()
	{
		// Stopping coroutines first keeps a running slide-right from starting a second slide-up.
		base.StopAllCoroutines();
		base.StartCoroutine(this.CriticalSlideUp());
	}
}
