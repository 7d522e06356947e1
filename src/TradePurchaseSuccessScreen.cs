/// <summary>
/// Tells the buyer that a market purchase went through ("TradePurchaseSuccessPanel"); shown by
/// ServerFunction.Market.Buy_Item once the purchase is answered.
/// </summary>
public class TradePurchaseSuccessScreen : ActiveScreen
{
	public void OnOkayButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}
}
