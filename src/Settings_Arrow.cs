/*
 * Cycles the quality label between Low, Normal and High when the left or right arrow is clicked.
 * Both arrows share this script and tell themselves apart by comparing their own GameObject.
 */
using UnityEngine;

public class Settings_Arrow : MonoBehaviour
{
    /// <summary>
    /// count is static, so both arrows share one value between 1 and 3, and it keeps that value
    /// across scene loads for the life of the app.
    /// </summary>
    private static int count = 1;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject qualityLabel;

    public Settings_Arrow()
    {
    }

    private void Start()
    {
    }

    private void OnClick()
    {
        if (base.gameObject == this.leftArrow)
        {
            // Going left from 1 gives 0, which wraps to 3 (High). Going right from 3 gives 4,
            // which wraps to 1 (Low).
            Settings_Arrow.count = Settings_Arrow.count - 1;
            if (Settings_Arrow.count == 0)
                Settings_Arrow.count = 3;
            this.QualityLabel();
        }
        else
        {
            if (!(base.gameObject == this.rightArrow))
                return;
            Settings_Arrow.count = Settings_Arrow.count + 1;
            if (Settings_Arrow.count == 4)
                Settings_Arrow.count = 1;
            this.QualityLabel();
        }
    }

    private void QualityLabel()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0.0f, 1f, -1);
        if (Settings_Arrow.count == 1)
            this.qualityLabel.GetComponent<TextMesh>().text = "Low";
        else if (Settings_Arrow.count == 2)
            this.qualityLabel.GetComponent<TextMesh>().text = "Normal";
        else if (Settings_Arrow.count == 3)
            this.qualityLabel.GetComponent<TextMesh>().text = "High";
    }
}
