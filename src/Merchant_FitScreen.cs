/*
 * Once at start, sets the merchant panel's x scale from this object's own x scale times screen
 * aspect over 1280:800, keeping y and z.
 */
using UnityEngine;

public class Merchant_FitScreen : MonoBehaviour {

	public GameObject panelMerchant;
	
	private float oldObjectWidth;
	private float newObjectWidth;
	
	void Start ()
	{
		oldObjectWidth = transform.localScale.x;
		newObjectWidth = oldObjectWidth * 800 / 1280 * Screen.width / Screen.height;
		
		panelMerchant.transform.localScale = new Vector3(newObjectWidth,
		                                                 panelMerchant.transform.localScale.y,
		                                                 panelMerchant.transform.localScale.z);
	}
}
