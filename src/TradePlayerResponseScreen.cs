using UnityEngine;

public class TradePlayerResponseScreen : ActiveScreen
{
}
