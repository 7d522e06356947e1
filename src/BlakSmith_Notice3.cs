/*
 * Counts the shared static fadetimer down per frame, clamps it at zero, and then keeps notice3
 * hidden.
 */
using UnityEngine;

public class BlakSmith_Notice3 : MonoBehaviour
{

	public GameObject notice3;
	public static float fadetimer;

	void Start ()
	{
	}


	void Update ()
	{
		if (fadetimer > 0) {
			fadetimer = fadetimer - Time.deltaTime;
		}
		if (fadetimer < 0) {
			fadetimer = 0;
		}
		if (fadetimer == 0) {
			notice3.gameObject.SetActive (false);
		}
	}
}
