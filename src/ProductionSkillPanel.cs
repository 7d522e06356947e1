using UnityEngine;

/// <summary>
/// Empty behaviour; it holds no state or logic.
/// </summary>
public class ProductionSkillPanel : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
