/*
 * Base for nodes that wrap a single child, set through SetChild and evaluated through
 * GetChildAction.
 */
using System;

public abstract class DecoratorNode : Node
{
	private Node children;

	public void SetChild(Node node)
	{
		children = node;
	}

	public bool GetChildAction()
	{
		return children.Action();
	}
}
