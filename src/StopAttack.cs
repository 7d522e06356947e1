/// <summary>
/// Leaf that tells the unit controller to stop attacking and always succeeds.
/// </summary>
public class StopAttack : Node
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
		_unitController.StopAttack();
		return true;
	}
}
