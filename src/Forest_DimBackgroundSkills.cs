/*
 * While the controller screen reports a skill in use, pins this object's z at 14 every frame; it
 * never restores z.
 */
using UnityEngine;

public class Forest_DimBackgroundSkills : MonoBehaviour 
{
	public Forest_DimBackgroundSkills ()
	{
		
	}
	// Update is called once per frame
	
	void Update () 
	{  
		if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().IsUseSkill)
		{
			this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, 14.0f);
		}
	}
}
