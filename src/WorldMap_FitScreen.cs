/*
 * Holds two panel slots; Start is empty, so nothing is rescaled.
 */
using UnityEngine;

public class WorldMap_FitScreen : MonoBehaviour
{
	public GameObject[] panel = new GameObject[2];
	
	private float oldObjectWidth;
	private float newObjectWidth;
	
	void Start ()
	{
	}
}
