using UnityEngine;

/// <summary>
/// One package row of the level-up shop; ShopLevelUpScreen lists them and receives their clicks.
/// </summary>
public class LevelUpPackageLine : MonoBehaviour
{
}
