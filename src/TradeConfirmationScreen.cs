using UnityEngine;

public class TradeConfirmationScreen : ActiveScreen
{
}
