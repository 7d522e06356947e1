/*
 * Handles clicks on the game-over panel. The same script sits on both buttons, and OnClick
 * compares its own GameObject with the BackToVillage and Revive references to choose an action.
 * Going back removes the run's gold and loads the Lobby scene. Reviving spends the number of gems
 * shown by numberGem and resumes the run.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
    public GameObject BackToVillage;
    public GameObject Revive;
    public GameObject numberGem;

    public GameOver()
    {
    }

    private void OnClick()
    {
        if ((UnityEngine.Object) base.gameObject == (UnityEngine.Object) this.BackToVillage)
        {
            GameInformation.CurMap = timerLoadingScreen.Stage[0];
            // Subtracting tempGold takes the run's gold out of the total: PlayerGold 500 with
            // tempGold 120 leaves 380. tempGold is then reset to 0 so it cannot be subtracted
            // twice.
            GameInformation.PlayerGold = GameInformation.PlayerGold - GeneratorParent.forestGenerator.tempGold;
            GeneratorParent.forestGenerator.tempGold = 0;
            UnityEngine.Application.LoadLevel("Lobby");
        }
        else
        {
            if ((UnityEngine.Object) base.gameObject != (UnityEngine.Object) this.Revive)
                return;
            // The revive cost is parsed from the label text on each click, and text that is not
            // numeric makes int.Parse throw. With 8 gems and a label of 10, the notice is shown,
            // HideTopNotification gets 5f, and no gems are spent.
            if (GameInformation.PlayerGem < int.Parse(this.numberGem.GetComponent<TextMesh>().text))
            {
                TopNotificationManager.Instance.TopNotificationPanel.Initialize("Not enough gems for revive.");
                TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
            }
            else
            {
                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("Revive");
                GameInformation.PlayerGem = GameInformation.PlayerGem - int.Parse(this.numberGem.GetComponent<TextMesh>().text);
                GeneratorParent.forestGenerator.Revive();
            }
        }
    }
}
