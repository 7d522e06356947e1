/*
 * Base for nodes with several children, kept on a stack so iteration visits the last-added child
 * first.
 */
using System.Collections.Generic;

public abstract class CompositeNode : Node
{
	private Stack<Node> childrens = new Stack<Node>();

	public void AddChild(Node node)
	{
		childrens.Push(node);
	}

	public Stack<Node> GetChildrens()
	{
		return childrens;
	}
}
