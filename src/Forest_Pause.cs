/*
 * Pauses the forest stage when the pause button is clicked. It flags the generator as paused,
 * swaps the button sprite to its hover look and opens the pause window. It then disables battle
 * input and freezes time; Forest_Resume reverses these steps.
 */
using UnityEngine;

public class Forest_Pause : MonoBehaviour
{
    public GameObject pause;
    public Sprite pauseHover;
    public GameObject pauseWindow;
    public GameObject anchorBattle;
    public GameObject anchorDpad;

    private GameObject player_;

    void OnClick()
    {
        if (this.gameObject == pause)
        {
            GeneratorParent.forestGenerator.ChatBtn.gameObject.SetActive(false);
            GeneratorParent.forestGenerator.IsPause = true;
            pause.GetComponent<VCButtonNgui>().upStateObject.GetComponent<SpriteRenderer>().sprite = pauseHover;
            pauseWindow.gameObject.SetActive(true);

                // The bound childCount - 1 skips the last child of anchorBattle, so that child's
                // collider keeps its state; children without a Collider are passed over.
                for (int i = 0; i < anchorBattle.transform.childCount - 1; i++)
                {
                    if (anchorBattle.transform.GetChild(i).GetComponent<Collider>())
                    {
                        anchorBattle.transform.GetChild(i).GetComponent<Collider>().enabled = false;
                    }
                }
                anchorDpad.SetActive(false);

            GeneratorParent.forestGenerator.AutoPlayButtonOff.GetComponent<UnityEngine.UI.Button>().enabled = false;
            GeneratorParent.forestGenerator.AutoPlayButtonOn.GetComponent<UnityEngine.UI.Button>().enabled = false;
            // Disabling its own collider stops a second pause click while already paused.
            pause.GetComponent<BoxCollider>().enabled = false;

            Time.timeScale = 0;
        }
    }
}
