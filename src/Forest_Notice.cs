/*
 * Handles the buttons of a notice that leaves the forest stage: yes unpauses, settles gold and
 * loads the LoadingScreen scene, no just hides the notice.
 */
using UnityEngine;

public class Forest_Notice : MonoBehaviour
{

    public GameObject yesButton;
    public GameObject NoButton;
    public GameObject forestNotice;

    void OnClick()
    {

        if (this.gameObject == yesButton)
        {
            GeneratorParent.forestGenerator.IsPause = false;

            // timeScale carries over scene loads in Unity, so it is reset to 1 before leaving.
            Time.timeScale = 1;
            GameInformation.ToLobby = true;
            ChatUI.isToLarge = true;
            ChatUI.chatUi.tabChannel = 1;
            // Subtract before zeroing: PlayerGold 500 with tempGold 120 ends at 380, and tempGold
            // then becomes 0.
            GameInformation.PlayerGold -= GeneratorParent.forestGenerator.tempGold;
            GeneratorParent.forestGenerator.tempGold = 0;
            Application.LoadLevel("LoadingScreen");
        }
        else if (this.gameObject == NoButton)
        {
            forestNotice.gameObject.SetActive(false);
        }
    }
}
