/*
 * Swings this panel open around the Y axis: Start and each Show turn it edge-on at 90 degrees, and
 * PageAnim then turns it back to 0 over the given seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ExplanationView : MonoBehaviour {
	public Text TitleText;
	public Text ExpText;
	public Text StaminaText;
	public Text GoldText;
	public Image GoldImage;

	private void Start()
	{
		Quaternion qua = new Quaternion();
		qua.eulerAngles = new Vector3(0f, 90f, 0f);
		transform.rotation = qua;
	}

	public void Show() {
		StartCoroutine(PageAnim(2f));
	}

	IEnumerator PageAnim(float timeValue) {
		Quaternion qua = new Quaternion();
		Vector3 AnimVector3 = new Vector3(0f, 90f, 0f);
		qua.eulerAngles = AnimVector3;
		this.transform.rotation = qua;

		yield return null;

		float amount = 0;
		while (amount < timeValue) {
			amount += Time.deltaTime;
			
			// Lerping from the current angle with a growing t eases the turn. Once amount reaches
			// timeValue, t is at least 1 and Mathf.Lerp clamps it, so the panel ends at exactly 0.
			AnimVector3.y = Mathf.Lerp(AnimVector3.y, 0, amount / timeValue);
			qua.eulerAngles = AnimVector3;
			this.transform.rotation = qua;

			yield return amount;
		}
	}
}
