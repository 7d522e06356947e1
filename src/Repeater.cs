/// <summary>
/// Decorator whose Action always returns false without evaluating its child.
/// </summary>
public class Repeater : DecoratorNode
{
	public override bool Action()
	{
		return false;
	}
}
