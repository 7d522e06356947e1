/*
 * On Start, sets the Text on this GameObject to the font named TextFontName from the text bundle;
 * without a Text it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontAsset : MonoBehaviour
{
    private Text text;
    public string TextFontName = "NotoSansCJKkr-Black";
	void Start ()
	{
        text = transform.GetComponent<Text>();
		if (text != null)
		{
			text.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://assets.example/DatabasePhp/AssetBundles/NewVer3/textbundle", (int)GameInformation.textBundleVersion, TextFontName);
		}
	}
}
