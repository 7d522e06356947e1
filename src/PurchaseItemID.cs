/// <summary>
/// Item mall slot IDs (ItemMall_ID) of the products bought one at a time.
/// </summary>
public enum PurchaseItemID
{
	OneHrTurbo = 16,
	TwoHrTurbo = 17,
	EightHrTurbo = 18,
	EnhanceIncreaseSmall = 19,
	EnhanceIncreaseLarge = 20,
	EnhanceIncreaseGiant = 21
}
