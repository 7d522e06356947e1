/*
 * Screen holding level-up package lines; its button click handler has an empty body.
 */
using SHOP;
using System.Collections.Generic;

public class ShopLevelUpScreen : ActiveScreen
{
    public List<LevelUpPackageLine> packageLines = new List<LevelUpPackageLine>();

    public void OnButtonClick(LevelUpPackageLine packageLine)
    {
    }
}
