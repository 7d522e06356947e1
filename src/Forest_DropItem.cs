/*
 * Plays one of five random gold-move animations, mirrored half the time, on start or when MoveCoin
 * is called, and sets isStartGoldUp two seconds later.
 */
using UnityEngine;
using System.Collections;

public class Forest_DropItem : MonoBehaviour
{
	public GameObject gold;
	private bool isStartGoldUp;
	private GameObject goldPos;
	
	public Forest_DropItem ()
	{
		
	}
	
	void Start ()
	{
		goldPos = GameObject.Find("GoldEndPoint");
		StartCoroutine(StartToMove());
	}
	
	public void MoveCoin()
	{
		StartCoroutine(StartToMove());
	}
	
	IEnumerator StartToMove()
	{
		// The int Range max is exclusive: rand1 is 0 or 1, and rand2 is 1 to 5.
		int rand1 = Random.Range(0, 2);
		int rand2 = Random.Range(1, 6);
		
		if(rand1 == 0)
		{
			transform.parent.localScale = Vector3.one;
			GetComponent<Animation>().Play("GoldMove" + rand2);
		}
		else 
		{
			transform.parent.localScale = new Vector3(-1,1,1);
			GetComponent<Animation>().Play("GoldMove" + rand2);
		}
		
		yield return new WaitForSeconds(2.0f);
		
		isStartGoldUp = true;
	}
	
	void Update ()
	{

	}
}
