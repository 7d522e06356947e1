/*
 * Strategy for background scrolling that is chosen per stage. The factory returns the Forest or
 * ChaosGate strategy from the current stage's forest type, and null for anything else.
 * ScrollingScript calls Init once in Start and Run every frame.
 */
using UnityEngine;

/*
    --------------------------------------------------------
    ------------------ 포레스트 타입 ------------------------
    DEFINE_FORESTSTAGE_TYPE_FORREST,
    DEFINE_FORESTSTAGE_TYPE_ELITMONSTER,
    DEFINE_FORESTSTAGE_TYPE_BOSS,
    DEFINE_FORESTSTAGE_TYPE_CHAOSGATE	
*/

public abstract class ScrollingScript_Method
{
	// 호출전 게임오브젝트 자원이 ScrollingScriopt에 전부 적용되어있는상태여야함
	public abstract void Init();
	/// <summary>
	/// ScrollingScript.Update ignores the result.
	/// </summary>
	public abstract bool Run();

	public static ScrollingScript_Method GetScrollingScriptType()
	{
		string type = ForestGenerator.GetForestType(GameInformation.StageAvailable);

		switch (type)
		{
			case "Forest":
				return new ScrollingScript_Forest();
			case "None":
				break;
			case "Boss":
				break;
			case "ChaosGate":
				return new ScrollingScript_ChaosGate();
			default:
				break;
		}

		return null;
	}
}
