/*
 * Blocks the player at a map edge. While a collider tagged LeftSideLock or RightSideLock stays in
 * this trigger, movement in that direction is disabled and the collider's grandparent is pinned
 * tempAdd units from this object. Leaving the trigger restores movement.
 */
using UnityEngine;

public class Forest_LockMap : MonoBehaviour
{
	[SerializeField]
	private float tempAdd = 8.1f;
	
	public Forest_LockMap ()
	{
		
	}
	
	void OnTriggerStay(Collider col)
	{
		if(col.tag.Equals("LeftSideLock"))
		{
			PlayerController.playerController.isPlayerCanMoveLeft = false;
			// With the lock at x 20 and tempAdd 8.1, the grandparent is held at x 11.9; the right
			// side gives 28.1.
			col.transform.parent.parent.position = new Vector3(gameObject.transform.position.x - tempAdd,
			                                                       col.transform.parent.parent.position.y,
			                                                       col.transform.parent.parent.position.z);
		}
		else if(col.tag.Equals("RightSideLock"))
		{
			PlayerController.playerController.isPlayerCanMoveRight = false;
			
			col.transform.parent.parent.position = new Vector3(gameObject.transform.position.x + tempAdd,
			                                                       col.transform.parent.parent.position.y,
			                                                       col.transform.parent.parent.position.z);
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.tag.Equals("LeftSideLock"))
		{
			PlayerController.playerController.isPlayerCanMoveLeft = true;
		}
		else if(col.tag.Equals("RightSideLock"))
		{
			PlayerController.playerController.isPlayerCanMoveRight = true;
		}
	}
}
