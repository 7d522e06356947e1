/*
 * Once at start, scales the title panel's width by screen aspect relative to 1280:720, keeping y
 * and z; for example, 1280x800 turns x scale 1 into 0.9.
 */
using UnityEngine;

public class TitleScreen_FitScreen : MonoBehaviour
{
	public GameObject panelTitleScreen;
	
	private float oldObjectWidth;
	private float newObjectWidth;
	
	void Start ()
	{
		oldObjectWidth = panelTitleScreen.transform.localScale.x;
		newObjectWidth = oldObjectWidth * 720 / 1280 * Screen.width / Screen.height;
		
		panelTitleScreen.transform.localScale = new Vector3(newObjectWidth,
		                                                    panelTitleScreen.transform.localScale.y,
		                                                    panelTitleScreen.transform.localScale.z);
		
	}
}
