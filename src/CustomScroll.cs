using UnityEngine;

/// <summary>
/// Has no behaviour; kept attached so scenes that reference it still load.
/// </summary>
public class CustomScroll : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
