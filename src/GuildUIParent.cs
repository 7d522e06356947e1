using UnityEngine;

/// <summary>
/// Holds no logic of its own beyond ActiveScreen.
/// </summary>
public class GuildUIParent : ActiveScreen
{

	// Update is called once per frame
	void Update () {
	
	}
}
