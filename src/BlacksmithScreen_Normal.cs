/*
 * Provides the normal, non-tutorial variant of the blacksmith screen. Every override calls the
 * base unchanged except OnUpgradeEquipmentButtonClick.
 */
using UnityEngine;

public class BlacksmithScreen_Normal : BlacksmithScreen_Base
{
    public override void OnBackButtonRun()
    {
        base.OnBackButtonRun();
    }

    public override void OnClickWeaponMenu()
    {
        base.OnClickWeaponMenu();
    }

    public override void OnClickAccessoryMenu()
    {
        base.OnClickAccessoryMenu();
    }

    public override void OnCraftEvolutionStoneButtonClick()
    {
        base.OnCraftEvolutionStoneButtonClick();
    }

    public override void OnPotionManufactureButtonClick()
    {
        base.OnPotionManufactureButtonClick();
    }

    public override void OnBackMenu()
    {
        base.OnBackMenu();
    }

    /// <summary>
    /// Plays the tap sound, shows the upgrade panel and starts asset loading, then lets the base
    /// switch the inventory tab and menus. The manager looks this panel up after the call returns,
    /// so Show must happen here.
    /// </summary>
    public override void OnUpgradeEquipmentButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("BlacksmithUpgradeEquipmentPanel");
        StartCoroutine(AssetLoad.Get.LoadAll());
        base.OnUpgradeEquipmentButtonClick();
    }

    public override void OnAdvanceButtonClick()
    {
        base.OnAdvanceButtonClick();
    }

    public override void OnBlacksmithFusionClick()
    {
        base.OnBlacksmithFusionClick();
    }
}
