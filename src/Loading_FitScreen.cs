/*
 * Once at start, sets the loading panel's y scale to 1.6 times height over width, for example 0.9
 * at 1920x1080.
 */
using UnityEngine;

public class Loading_FitScreen : MonoBehaviour
{
	public GameObject panelLoading;
	
	private double tempHeight;
	
	private float newObjectHeight;
	
	void Start ()
	{
        // The double cast avoids integer division down to 0.
        tempHeight = 1.6f * ((double)Screen.height / Screen.width);


        newObjectHeight = (float) tempHeight;
		
		panelLoading.transform.localScale = new Vector3(panelLoading.transform.localScale.x, 
		                                                newObjectHeight,
		                                                panelLoading.transform.localScale.z);
		
	}
}
