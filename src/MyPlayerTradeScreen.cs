using UnityEngine;

public class MyPlayerTradeScreen : ActiveScreen
{
}
