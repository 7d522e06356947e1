using UnityEngine;

/// <summary>
/// Loading behaviour of the tutorial. It keeps which scene the tutorial is heading for, set by the
/// tutorial's exits before they load the LoadingScreen scene.
/// </summary>
public class timerLoadingScreen_Tutorial : timerLoadingScreen_Base
{
	public enum EToScene { LOBBY, WORLDMAP, FOREST, END }

	/// <summary>
	/// One flag per EToScene; the scene the tutorial goes to next is the one set.
	/// </summary>
	public static bool[] g_arrToScene = new bool[(int)EToScene.END];

	public static void SetTutorialValue(EToScene _eToScene)
	{
		for (int i = 0; i < g_arrToScene.Length; i++)
		{
			g_arrToScene[i] = false;
		}
		g_arrToScene[(int)_eToScene] = true;
	}
}
