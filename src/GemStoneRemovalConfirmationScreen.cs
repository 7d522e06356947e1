using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// This class is responsible for handling the screen that lets player to confirm gemstone removal
/// </summary>
public class GemStoneRemovalConfirmationScreen : ActiveScreen
{
    int gemRequirement = 20;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// This method is called when player presses the yes button 
    /// </summary>
    public void OnYesButtonClick()
    {
        
        // Players with fewer than gemRequirement (20) premium gems get an error panel and the
        // removal coroutine never starts.
        if (GameInformation.PlayerGem < gemRequirement)
        {
            // The panel must be shown before it is looked up, since GetActiveScreen is asked for
            // it right after.
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dyes = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dyes.InitializeMessage("Not enough gems to remove gemstone");
        }
        else StartCoroutine(GemStoneRemoval());
        
    }

    /// <summary>
    /// This method is called when the back button is pressed
    /// </summary>
    public override void OnBack()
    {
        // Back restores the player view on the equipment screen, then force-hides this panel
        // rather than taking the base back path.
        EquipmentScreen eqScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        eqScreen.ShowPlayer();
        UIScreenManager.Instance.ForceHide("GemStoneRemovalConfirmationPanel");
    }

    /// <summary>
    /// This method is called when player presses no
    /// </summary>
    public void OnNoButtonClick()
    {
        // Unlike OnBack, No closes through the base back behaviour after restoring the player
        // view.
        EquipmentScreen eqScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        eqScreen.ShowPlayer();        
        base.OnBack();
    }

    /// <summary>
    /// This method reports the gemstone removal and refreshes the item detail window
    /// </summary>
    public IEnumerator GemStoneRemoval()
    {
        // No gems are deducted here; this only reports success and refreshes the item detail
        // window.
        UIScreenManager.Instance.Show("DynamicErrorPanel");
        DynamicErrorScreen dyes = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
        dyes.InitializeMessage("Gemstone removed successfully");
        // The detail window is refreshed so it reflects the item without its gemstone.
        ItemDetailWindowScreen eqScreen = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;
        eqScreen.SetUpWindow();
        yield return null;
    }
    

}
