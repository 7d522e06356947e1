/// <summary>
/// State of a CustomAI behaviour node.
/// </summary>
public enum BehaviorState
{
	None,
	Attack
}
