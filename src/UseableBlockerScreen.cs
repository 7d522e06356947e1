/*
 * ActiveScreen subclass whose Start and Update methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseableBlockerScreen : ActiveScreen
{
	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
