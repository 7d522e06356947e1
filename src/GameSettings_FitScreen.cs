/*
 * Once at start, scales the settings panel's width by screen aspect relative to 1280:800. For
 * example, 1280x720 turns width 1 into 1.11, and 1280x800 leaves it unchanged.
 */
using UnityEngine;

public class GameSettings_FitScreen : MonoBehaviour
{
	public GameObject panelGameSettings;
	
	private float oldObjectWidth;
	private float newObjectWidth;
	
	void Start ()
	{
		oldObjectWidth = panelGameSettings.transform.localScale.x;
		newObjectWidth = oldObjectWidth * 800 / 1280 * Screen.width / Screen.height;
		
		panelGameSettings.transform.localScale = new Vector3(newObjectWidth,
		                                                     panelGameSettings.transform.localScale.y,
		                                                     panelGameSettings.transform.localScale.z);
	}
}
