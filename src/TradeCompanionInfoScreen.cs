using UnityEngine;

public class TradeCompanionInfoScreen : ActiveScreen
{
}
