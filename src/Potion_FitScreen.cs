/*
 * Once at start, resets the given panel's x scale to 1, keeping its y and z scale.
 */
using UnityEngine;

public class Potion_FitScreen : MonoBehaviour {

	public GameObject panelTitleScreen;

	void Start ()
	{

        panelTitleScreen.transform.localScale = new Vector3(1f,
		                                                    panelTitleScreen.transform.localScale.y,
		                                                    panelTitleScreen.transform.localScale.z);
		
	}
}
