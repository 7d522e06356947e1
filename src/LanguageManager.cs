// Token: 0x0200042D RID: 1069
public class LanguageManager
{
	// Token: 0x04000ED4 RID: 3796
	public const string CheckinAssetEnglish = "Checking Assets";

	// Token: 0x04000ED5 RID: 3797
	public const string CheckinAssetKorean = "";

	// Token: 0x04000ED6 RID: 3798
	public const string LoadingMaleArmorAssetsEnglish = "Loading Male Armor Assets";

	// Token: 0x04000ED7 RID: 3799
	public const string LoadingTextKorean = "";
}
