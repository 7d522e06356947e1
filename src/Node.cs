/// <summary>
/// Base of every behavior tree node: Action runs the node and returns whether it succeeded.
/// </summary>
public abstract class Node
{
	public abstract bool Action();
}
