using UnityEngine.UI;

/// <summary>
/// The five scrolling layer images of one world map page.
/// </summary>
public struct ImageGroup
{
	public Image backLayer;
	public Image thirdLayer;
	public Image secondLayer;
	public Image firstLayer;
	public Image frontLayer;
}
