/*
 * On click, shows the forest notice, but only when attached to BackButton itself.
 */
using UnityEngine;

public class Forest_BackToLobby : MonoBehaviour
{
	public GameObject BackButton;
	public GameObject forestNotice;
	
	public Forest_BackToLobby ()
	{
		
	}
	
	void OnClick ()
	{
		if(gameObject == BackButton)
		{
			forestNotice.gameObject.SetActive(true);
		}
	}
}
