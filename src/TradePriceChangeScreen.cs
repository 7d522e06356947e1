using UnityEngine;

public class TradePriceChangeScreen : ActiveScreen
{
}
