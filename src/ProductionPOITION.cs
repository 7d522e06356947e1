using UnityEngine.UI;

/// <summary>
/// One potion button of the production HUD: icon, count and cooldown overlay.
/// </summary>
[System.Serializable]
public struct ProductionPOITION
{
	public Image PoitionImage;
	public Text PoitionText;
	public Image PoitionColldownImage;
}
