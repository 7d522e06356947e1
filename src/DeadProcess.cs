/// <summary>
/// Leaf that tells the unit controller to run its death handling and always succeeds.
/// </summary>
public class DeadProcess : Node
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
		_unitController.DeadPrcoess();
		return true;
	}
}
