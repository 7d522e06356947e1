/// <summary>
/// Leaf that asks the unit controller to move toward its target and always succeeds.
/// </summary>
public class MoveForTarget : Node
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
		_unitController.MoveForTarget();
		return true;
	}
}
