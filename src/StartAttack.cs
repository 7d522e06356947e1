/*
 * Leaf that tells the unit controller to start attacking and always succeeds.
 */
using System;

public class StartAttack : Node
{
	private UnitController _unitController;

	public UnitController unitController
	{
		set
		{
			_unitController = value;
		}
	}

	public override bool Action()
	{
		_unitController.StartAttack();
		return true;
	}
}
