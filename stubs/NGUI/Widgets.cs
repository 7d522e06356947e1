// Stand-in for NGUI: the widgets the game holds (sprite, label, slider, panel, anchor); plain holders of what the code sets and reads, nothing is drawn.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
	/// <summary>How much of the sprite shows, 0 to 1.</summary>
	public float fillAmount = 1f;
}

public class UILabel : MonoBehaviour
{
	public Font font;
}

public class UISlider : MonoBehaviour
{
	/// <summary>The slider's position, 0 to 1.</summary>
	public float sliderValue = 1f;
}

public class UIPanel : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
}
