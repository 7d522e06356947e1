/*
 * Screen with no behavior of its own; Show and OnBack defer to ActiveScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiscItemConfirmScreen : ActiveScreen
{
    public MiscItemConfirmScreen()
    {
    }

    public override void Show()
    {
        base.Show();
    }

    public override void OnBack()
    {
        base.OnBack();
    }
}
