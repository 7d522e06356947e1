/*
 * Declares an empty MonoBehaviour whose constructor does nothing.
 */
using UnityEngine;
using Spine.Unity;

public class PlayerCombat : MonoBehaviour
{
	

	public PlayerCombat ()
	{
	
	}
}
