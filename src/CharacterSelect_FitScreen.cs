/*
 * Once at start, sets the character-select panel's y scale from the screen's aspect ratio, keeping
 * x and z.
 */
using UnityEngine;

public class CharacterSelect_FitScreen : MonoBehaviour
{
	public GameObject panelCharacterSelect;

	private double tempHeight;

	private float newObjectHeight;
	
	void Start ()
	{
		// The double cast avoids integer division; 1280x800 gives 1.6 * 0.625 = 1.0.
		tempHeight = 1.6f * ((double) Screen.height / Screen.width);
		newObjectHeight = (float) tempHeight;

		panelCharacterSelect.transform.localScale = new Vector3(panelCharacterSelect.transform.localScale.x, 
		                                                        newObjectHeight,
		                                                        panelCharacterSelect.transform.localScale.z);
		
	}
}
