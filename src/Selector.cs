/// <summary>
/// Runs children in stack order and succeeds at the first child that succeeds.
/// </summary>
public class Selector : CompositeNode
{
	public override bool Action()
	{
		foreach (Node children in GetChildrens())
		{
			if (children.Action())
			{
				return true;
			}
		}
		return false;
	}
}
