/// <summary>
/// Condition leaf that succeeds only when the unit controller's target search returns true.
/// </summary>
public class SearchTarget : Node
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
		if (_unitController.SearchTarget())
		{
			return true;
		}
		return false;
	}
}
