/*
 * Exposes the combo screen's background Image and Text, which are assigned in the Inspector, as
 * read-write properties; Show adds nothing beyond the base screen's own Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboScreen : ActiveScreen
{
    [SerializeField]
    private Image comboBackground;

    [SerializeField]
    private Text combo;

    public Image ComboBackground
    {
        get
        {
            return this.comboBackground;
        }
        set
        {
            this.comboBackground = value;
        }
    }

    public Text Combo
    {
        get
        {
            return this.combo;
        }
        set
        {
            this.combo = value;
        }
    }

    public override void Show()
    {
        base.Show();
    }
}
