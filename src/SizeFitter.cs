/*
 * Sets the panel's Y scale once at start so that content laid out for 16:9 fits the current
 * screen.
 */
using UnityEngine;

public class SizeFitter : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    private const float BASE_WIDTH = 1920;
    private const float BASE_HEIGHT =  1080;
    private float aspect = 1.7777778f;

    // Use this for initialization
    void Start()
    {
        // scaleY replaces the old Y outright: 1920x1080 gives 1.0, while 2400x1080 gives 1.7777778
        // * 0.45 = 0.8.
        double temp = (aspect * ((double)Screen.height / Screen.width));
        float scaleY = (float)temp;
        panel.transform.localScale = new Vector3(panel.transform.localScale.x, scaleY, panel.transform.localScale.z);
    }

    void Update()
    {
    }
}
