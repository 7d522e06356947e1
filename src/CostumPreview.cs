using Spine.Unity;
using UnityEngine;

/// <summary>
/// Preview of one costume set in the costume store: shows the set, or only its shirt or pants,
/// over the base armor.
/// </summary>
public class CostumPreview : MonoBehaviour
{
	private const string BASE_COSTUM = "Armor1";

	public SkeletonAnimation preview;

	private string costumName = BASE_COSTUM;

	/// <summary>
	/// A one-piece costume (a dress) has no separate shirt and pants, so it is always shown whole.
	/// </summary>
	private bool isOnePiece;

	public void Init(string _costumName, bool _isOnePiece)
	{
		costumName = _costumName;
		isOnePiece = _isOnePiece;
		ChangeView(CostumStore.CType.Set);
	}

	public void ChangeView(CostumStore.CType _part)
	{
		string shirt = BASE_COSTUM;
		string pants = BASE_COSTUM;

		if (_part == CostumStore.CType.Set || isOnePiece)
		{
			shirt = costumName;
			pants = costumName;
		}
		else if (_part == CostumStore.CType.Shirt)
		{
			shirt = costumName;
		}
		else if (_part == CostumStore.CType.Pants)
		{
			pants = costumName;
		}
		else
		{
			return;
		}

		SkinMerge.SetSkin(preview, shirt, pants, false);
	}
}
