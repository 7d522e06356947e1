/// <summary>
/// Holds the steps both blacksmith handlers share: Show opens the blacksmith and inventory panels
/// plus a back bar, and InitInventory then prepares the opened inventory screen. Subclasses
/// override OnPointerClick to run these in order.
/// </summary>
public class BlacksmithClickNPC_Base
{
    public BackScreen m_pBackScreen;

    public virtual void OnPointerClick()
    {

    }

    public void Show()
    {
        UIScreenManager.Instance.Show("BlacksmithPanel");
        UIScreenManager.Instance.Show("InventorySystemPanel");
        // One back closes both panels under the bar.
        ((BackScreen)UIScreenManager.Instance.Show("BackPanel")).Count = 2;
    }

    public void InitInventory()
    {
        InventorySystemScreen inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        if (InventoryDataHandler.Instance.FirstLoadMaterial == false)
        {
            // This class is not a MonoBehaviour, so the coroutine runs on CUtil. The load is
            // skipped once FirstLoadMaterial is true.
            Util.CUtil.Instance.StartCoroutine(inventorySystem.LoadMaterialInventoryData(null, null));
        }
        inventorySystem.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().enabled = false;
    }
}
