/*
 * Clicking the dim background itself loads the WorldMap scene by name.
 */
using UnityEngine; 

public class Mission_Background : MonoBehaviour {
    public GameObject dimBackground;

    void OnClick()
    {
        if (gameObject == dimBackground)
        {
            Application.LoadLevel("WorldMap");
        }
    }
}
