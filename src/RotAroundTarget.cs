/// <summary>
/// Leaf that asks the unit controller to rotate around its target and always succeeds.
/// </summary>
public class RotAroundTarget : Node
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
		_unitController.RotAroundTarget();
		return true;
	}
}
