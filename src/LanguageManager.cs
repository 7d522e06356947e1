/// <summary>
/// Constant labels for the asset-check and asset-loading messages, in English and Korean.
/// </summary>
public class LanguageManager
{
	public const string CheckinAssetEnglish = "Checking Assets";

	public const string CheckinAssetKorean = "";

	public const string LoadingMaleArmorAssetsEnglish = "Loading Male Armor Assets";

	public const string LoadingTextKorean = "";
}
