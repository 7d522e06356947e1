/*
 * Opens the shop's welcome screen, loads any inventory data not yet loaded behind a loading
 * window, and sends the player to the item mall's resources or miscellaneous tab. Show starts
 * LoadData when at least one of five first-load flags is false, and in the Forest scene it raises
 * two sprites' sorting order. The tab buttons show ItemMallPanel, set its tabs and
 * isResourcesClick, and hide this screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopWelcomeScreen : ActiveScreen
{
    public override void Show()
    {
        base.Show();

        if(InventoryDataHandler.Instance.FirstLoadMaterial== false || InventoryDataHandler.Instance.FirstLoadItem == false
            || InventoryDataHandler.Instance.FirstLoadArmorCostume == false || InventoryDataHandler.Instance.FirstLoadAccessory == false
            || PetInventoryDataHandler.Instance.IsFirstLoadPetInventory == false)
        {
            StartCoroutine(LoadData());
        }

            //Forest에 SortingOrder 변경 (이펙트 구름 때문에 적용시킨것)
            if (SceneManager.GetActiveScene().name == "Forest")
            {
                // A missing child makes Find or GetComponentInChildren give null; the exception is
                // logged as a warning so Show still finishes.
                try
                {
                    transform.GetChild(0).Find("ResourcesSprite").GetComponentInChildren<MeshRenderer>().sortingOrder = 6;
                    transform.GetChild(0).Find("MiscellanousSprite").GetComponentInChildren<MeshRenderer>().sortingOrder = 6;
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning(e.Message);
                }
            }
    }

    IEnumerator LoadData()
    {
        LoadingWindowScreen loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") as LoadingWindowScreen;
        // Opens the loading window only if it is not already showing.
        if (loadingWindowScreenCheck == null)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel3");
        }


        // Each loader runs only if its flag is still false, and yield return StartCoroutine waits
        // for it to finish, so the five loads run one after another in this order.
        if (InventoryDataHandler.Instance.FirstLoadArmorCostume == false)
        {
            yield return StartCoroutine(InventoryDataHandler.Instance.LoadArmorCostumeInventoryData());
        }
        if (InventoryDataHandler.Instance.FirstLoadMaterial == false)
        {
            yield return StartCoroutine(InventoryDataHandler.Instance.LoadMaterialInventoryData());
        }
        if (InventoryDataHandler.Instance.FirstLoadItem == false)
        {
            yield return StartCoroutine(InventoryDataHandler.Instance.LoadItemInventoryData());
        }
        if (InventoryDataHandler.Instance.FirstLoadAccessory == false)
        {
            yield return StartCoroutine(InventoryDataHandler.Instance.LoadAccessoryData());
        }
        if (PetInventoryDataHandler.Instance.IsFirstLoadPetInventory == false)
        {
            yield return StartCoroutine(PetInventoryDataHandler.Instance.LoadCompanionInventoryData());
        }

        // Both loading windows are closed once loading ends, including LoadingWindowPanel2, which
        // this coroutine never opened; each is closed only if active.
        loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if (loadingWindowScreenCheck != null)
        {
            loadingWindowScreenCheck.OnBack();
        }

        loadingWindowScreenCheck = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") as LoadingWindowScreen;
        if (loadingWindowScreenCheck != null)
        {
            loadingWindowScreenCheck.OnBack();
        }
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    public void OnResourcesButtonClick()
    {
        // The mall panel is shown from its asset bundle before being looked up, so GetActiveScreen
        // can find it.
        UIScreenManager.Instance.Show("ItemMallPanel", "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
        ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
        itemMallScreen.resourcesTabContainer.SetActive(true);
        itemMallScreen.miscellaneousTabContainer.SetActive(false);
        // isResourcesClick records which tab button opened the mall: true here, and false from the
        // miscellaneous button.
        itemMallScreen.isResourcesClick = true;
        UIScreenManager.Instance.ForceHide("ShopWelcomePanel");
        UIScreenManager.Instance.ForceHide("BackPanel");
    }
    public void OnMiscellaneousButtonClick()
    {
        UIScreenManager.Instance.Show("ItemMallPanel", "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
        ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
        itemMallScreen.miscellaneousTabContainer.SetActive(true);
        itemMallScreen.isResourcesClick = false;
        UIScreenManager.Instance.ForceHide("ShopWelcomePanel");
        AccessoryUpgrade accessoryUpgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade;
        // The back panel stays up while the blacksmith accessory upgrade screen is active and is
        // hidden otherwise.
        if (accessoryUpgrade == null)
        {
            UIScreenManager.Instance.ForceHide("BackPanel");
        }
    }
}
