/*
 * Holds behavior tree components and, on Start, initializes and starts only the first one, so the
 * list needs at least one entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackBoard : MonoBehaviour
{
	public List<BT_base> btList = new List<BT_base>();

	private void Start()
	{
		btList[0].Init();
		btList[0].StartBT();
	}

	private void Update()
	{
	}
}
