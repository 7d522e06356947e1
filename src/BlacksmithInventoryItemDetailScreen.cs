using System.Collections;

/// <summary>
/// The detail panel of a bag item tapped while the blacksmith's upgrade, advance or fusion panel waits for its main item
/// ("BlacksmithUpgradeInventoryItemDetailPanel" and "BlacksmithAdvanceInventoryItemDetailPanel", which InventorySlot shows). Its
/// select button hands the inventory's current slot to the open blacksmith panel (SubItemDetailScreen.LoadData) and closes it.
/// </summary>
public class BlacksmithInventoryItemDetailScreen : ActiveScreen
{
    public void OnSelectButtonClick()
    {
        StartCoroutine(Select());
    }

    private IEnumerator Select()
    {
        yield return StartCoroutine(GetComponentInChildren<SubItemDetailScreen>().LoadData());
        OnCloseButtonClick();
    }

    public void OnCloseButtonClick()
    {
        UIScreenManager.Instance.ForceHide(ScreenName);
    }
}
