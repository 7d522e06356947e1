/*
 * Resumes the forest stage from the pause window. It clears IsPause, closes the window and
 * restores the button sprite. It re-enables the battle colliders, the d-pad, both auto-play
 * buttons and the pause button's collider, then sets timeScale back to 1.
 */
using UnityEngine;

public class Forest_Resume : MonoBehaviour
{
    public GameObject resumeButton;
    public GameObject pauseWindow;
    public GameObject pauseButton;
    public Sprite pause;
    public GameObject anchorBattle;
    public GameObject anchorDpad;

    void OnClick()
    {
        if (this.gameObject == resumeButton)
        {
            // The chat button comes back only while monsters remain to be killed; at 0 it stays
            // hidden.
            if (GameInformation.MonsterNeedToKill > 0)
            {
                GeneratorParent.forestGenerator.ChatBtn.gameObject.SetActive(true);
            }

                GeneratorParent.forestGenerator.IsPause = false;

            pauseWindow.gameObject.SetActive(false);
            pauseButton.GetComponent<VCButtonNgui>().upStateObject.GetComponent<SpriteRenderer>().sprite = pause;

                // Unlike the pause loop, this one covers every child, the last one included.
                for (int i = 0; i < anchorBattle.transform.childCount; i++)
                {
                    if (anchorBattle.transform.GetChild(i).GetComponent<Collider>())
                    {
                        anchorBattle.transform.GetChild(i).GetComponent<Collider>().enabled = true;
                    }
                }
                anchorDpad.SetActive(true);

            GeneratorParent.forestGenerator.AutoPlayButtonOff.GetComponent<UnityEngine.UI.Button>().enabled = true;
            GeneratorParent.forestGenerator.AutoPlayButtonOn.GetComponent<UnityEngine.UI.Button>().enabled = true;
            pauseButton.GetComponent<BoxCollider>().enabled = true;

            Time.timeScale = 1;
        }
    }
}
