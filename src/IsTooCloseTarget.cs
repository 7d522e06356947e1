/// <summary>
/// Condition leaf that succeeds when the unit controller reports its target is too close.
/// </summary>
public class IsTooCloseTarget : Node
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
		if (_unitController.IsTooCloseTarget())
		{
			return true;
		}
		return false;
	}
}
