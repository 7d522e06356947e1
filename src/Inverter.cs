/// <summary>
/// Decorator that succeeds exactly when its child fails, and the reverse.
/// </summary>
public class Inverter : DecoratorNode
{
	public override bool Action()
	{
		return !GetChildAction();
	}
}
