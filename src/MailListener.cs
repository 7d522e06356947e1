/*
 * Each frame, checks GameInformation.MailCounter against zero and switches the Spine skeleton on
 * this GameObject between "mailnew" and "mail". The last choice is tracked in currentAnim, so a
 * switch starts only on change.
 */
using UnityEngine;
using System.Collections;

public class MailListener : MonoBehaviour
{
	[SerializeField]
	private GameObject MailIcon;
	[SerializeField]
	private Sprite mailIconNoNotif;
	[SerializeField]
	private Sprite mailIconWNotif;
	[SerializeField]
	private int numOfNotifs;

	[SerializeField]
	private string currentAnim = "mail";
	void Start()
	{
		
		
	}

	void  Update () 
	{
		
		
		if ( GameInformation.MailCounter != 0 )
		{
			if ( currentAnim != "mailnew")
				StartCoroutine( changeAnim("mailnew"));
		}
		else
		{
			if ( currentAnim != "mail")
				StartCoroutine( changeAnim("mail"));
		}
		
		
	}

	IEnumerator changeAnim( string animName)
	{
		
		// This runs before the first yield, so it takes effect inside StartCoroutine, and the next
		// Update starts no second switch.
		currentAnim = animName;
		gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = animName; 
		 
		yield return null; 

	}

}
