/*
 * Shows a panel holding two serialized item icons and backgrounds; Show, OnBack and the close
 * button only pass through to ActiveScreen's base behavior.
 */
using UnityEngine;
using UnityEngine.UI; //For Image() UI

public class DynamicObtainScreen : ActiveScreen
{
    [SerializeField]
    private Image icon1itemBackground;
    [SerializeField]
    private Image itemIcon1;
    [SerializeField]
    private Image icon2itemBackground;
    [SerializeField]
    private Image itemIcon2;

    public override void Show()
    {
        base.Show();
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    public void OnCloseButtonClick()
    {
        OnBack();
    }
}
