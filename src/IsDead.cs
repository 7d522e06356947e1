/// <summary>
/// Condition leaf that succeeds when the unit controller reports the unit as dead.
/// </summary>
public class IsDead : Node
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
		if (_unitController.IsDead())
		{
			return true;
		}
		return false;
	}
}
