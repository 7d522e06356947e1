/*
 * Once at start, sets the pop-up panel's x scale from this object's own x scale times screen
 * aspect over 1280:800, keeping y and z.
 */
using UnityEngine;

public class PopUp_FitScreen : MonoBehaviour {

	public GameObject panelPopUp;
	
	private float oldObjectWidth;
	private float newObjectWidth;
	
	void Start ()
	{
		oldObjectWidth = transform.localScale.x;
        newObjectWidth = oldObjectWidth * 800 / 1280 * Screen.width / Screen.height;
		
		panelPopUp.transform.localScale = new Vector3(newObjectWidth,
		                                              panelPopUp.transform.localScale.y,
		                                              panelPopUp.transform.localScale.z);
	}
}
