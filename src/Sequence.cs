/// <summary>
/// Runs children in stack order and fails at the first child that fails, so an empty sequence
/// succeeds.
/// </summary>
public class Sequence : CompositeNode
{
	public override bool Action()
	{
		foreach (Node children in GetChildrens())
		{
			if (!children.Action())
			{
				return false;
			}
		}
		return true;
	}
}
