using UnityEngine;
using SimpleJSON;

/// <summary>
/// Game text by key. The keys are the English texts themselves; the text table of the current
/// language (a JSON object of key to text in the text bundle, named after the language) gives the
/// translation, and a key it does not hold is shown as it is.
/// </summary>
public class Localization
{
	private const string TEXT_BUNDLE_URL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/textbundle";
	private const int FONT_SIZE = 20;

	private static Localization _instance;

	public string currentLanguage = "English";

	private JSONNode m_pTextTable;
	private string m_strTableLanguage;
	private int m_nLoadedBundleCount = -1;

	public static Localization instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Localization();
			}
			return _instance;
		}
	}

	public static string Localize(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return key;
		}

		JSONNode table = instance.TextTable();
		if (table != null)
		{
			string text = table[key].Value;
			if (!string.IsNullOrEmpty(text))
			{
				return text;
			}
		}
		return key;
	}

	/// <summary>
	/// The font size of the labels that follow the language.
	/// </summary>
	public static int GetFontSize()
	{
		return FONT_SIZE + FontChanger.FONT_SIZE_ADDER;
	}

	/// <summary>
	/// The table of the current language, read once it has been downloaded; null while there is
	/// none.
	/// </summary>
	private JSONNode TextTable()
	{
		// The bundle is looked up again only after the language or the downloaded bundles change.
		int loadedBundleCount = AssetBundleLoader.Instance.dictAssetBundleRef.Count;
		if (m_strTableLanguage != currentLanguage || m_nLoadedBundleCount != loadedBundleCount)
		{
			m_pTextTable = AssetBundleLoader.Instance.GetAssetBundleSimpleJsonAsset(TEXT_BUNDLE_URL, GameInformation.textBundleVersion, currentLanguage);
			m_strTableLanguage = currentLanguage;
			m_nLoadedBundleCount = loadedBundleCount;
		}
		return m_pTextTable;
	}
}
