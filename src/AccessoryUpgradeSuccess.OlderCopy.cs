/*
 * Shows the result of an accessory upgrade each time the panel is enabled, reading static fields
 * that the caller sets beforehand: item name, grade, success flag and upgrade text. OnEnable
 * colors the name by grade and shows the two option rows only on success. The back button either
 * just hides the panel or runs OnBack, chosen by InventorySystemScreen.m_AccesoryBackLevel, and
 * OnBack may open a yes/no panel asking to put the ornament on again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessoryUpgradeSuccess : AccessoryParent
{
    public Text SuccessText;
    public GameObject Image;
    public Sprite Background;
    public Text NameText;
    public Text UpgradeText;
    public Text OptionText;
    public Text OptionText2;
    public GameObject optionGameObject;
    public GameObject optionGameObject2;
    public SimpleTransition ModalTransition;
    /// <summary>
    /// These statics must be set before the panel is enabled, since OnEnable reads them only then.
    /// </summary>
    public static string ItemName;
    public static bool SUCCESS;
    public static string UpgradeNumberText;

    public static string m_Contents;
    public static AccessoryItem.AccessoryGrade Rank;

    void OnEnable()
    {
        NameText.text = ItemName;
        // A grade outside the four cases leaves this default color, which is fully transparent.
        Color color = new Color();
        switch (Rank)
        {
            case AccessoryItem.AccessoryGrade.Normal:
                color = Color.green;
                break;
            case AccessoryItem.AccessoryGrade.Rare:
                color = Color.blue;
                break;
            case AccessoryItem.AccessoryGrade.Unique:
                color = Color.red;
                break;
            case AccessoryItem.AccessoryGrade.Legendary:
                color = Color.magenta;
                break;
        }
        NameText.color = color;
        if (SUCCESS)
        {
            SuccessText.text = Localization.Localize("*Upgrade Succeed*");
            SuccessText.color = Color.green;
            optionGameObject.SetActive(true);
            optionGameObject2.SetActive(true);
        }
        else
        {
            SuccessText.text = Localization.Localize("*Upgrade Failed*");
            SuccessText.color = Color.red;
            optionGameObject.SetActive(false);
            optionGameObject2.SetActive(false);
        }
        UpgradeText.text = UpgradeNumberText;        
    }

    public override void OnBack()
    {
        base.OnBack();
        // Base handling runs first; the confirmation panel opens only when the second back-level
        // flag is false.
        if (InventorySystemScreen.m_AccesoryBackLevel[1] == false)
        {
            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", "Close", -1);
            DynamicYesNoConfirmationScreen panel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
            InventoryDataHandler.Instance.FirstLoadAccessory = false;
            panel.IsUpgradeEquipmentSuccess = true;
            panel.InitializeMessage("To use the enhanced signature option,\n please put on the ornament again.", string.Empty);
        }
    }

    public override void OnBackButtonRun()
    {
        base.OnBackButtonRun();
        // With the first flag set, the panel is simply hidden and OnBack's confirmation is
        // skipped.
        if (InventorySystemScreen.m_AccesoryBackLevel[0])
        {
            gameObject.SetActive(false);
        }
        else
        {
            OnBack();
        }
    }
}
