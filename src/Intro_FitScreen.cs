/*
 * Once at start, widens the intro-skip panel by screen aspect relative to 1280:800, keeping y and
 * z; for example, x scale 1 becomes 1.11 at 1280x720.
 */
using UnityEngine;

public class Intro_FitScreen : MonoBehaviour
{
	public GameObject panelIntroSkip;
	
	private float oldObjectWidth;
	private float newObjectWidth;
	
	void Start ()
	{
		oldObjectWidth = panelIntroSkip.transform.localScale.x;
		newObjectWidth = oldObjectWidth * 800 / 1280 * Screen.width / Screen.height;
		
		panelIntroSkip.transform.localScale = new Vector3(newObjectWidth,
		                                                  panelIntroSkip.transform.localScale.y,
		                                                  panelIntroSkip.transform.localScale.z);
	}
}
