/*
 * Handles a crafting slot's craft button: it plays a tap sound, writes the purchase code into the
 * active crafting panel, then opens a yes/no confirmation flagged as crafting, whose message names
 * the localized stone.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftingSlot : MonoBehaviour
{
    public Text lifeFragment;
    public Slider slider;
    public Button createButton;
    public string stoneName;

    public void OnCraftButtonClick(string purCode)
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // crafting panel screen을 참조
        CraftingScreen screen = UIScreenManager.Instance.GetActiveScreen("CraftingPanel") as CraftingScreen;

        //참조한 screen 안에 있는 purchase code 변수를 원하는 purchase code로 변경
        screen.purCode = purCode;
        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
        // The panel is fetched only after Show, so that it is already active when GetActiveScreen
        // looks it up.
        DynamicYesNoConfirmationScreen dynamicScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
        dynamicScreen.IsCrafting = true;

        // Korean gets a Korean sentence; every other language gets English.
        if (Localization.instance.currentLanguage == "Korean")
        {
            dynamicScreen.InitializeMessage(Localization.Localize(stoneName) + "를 제작하시겠습니까?");
        }
        else
        {
            dynamicScreen.InitializeMessage("Are you sure you want to create a " + Localization.Localize(stoneName) + "?");
        }
    }
}
