/*
 * Stores a top and a bottom Color, serialized for the Inspector, and exposes them as Color32
 * properties. The conversion to and from Color32 rounds each channel to a byte from 0 to 255, so a
 * value read back can differ slightly from the stored float color.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : MonoBehaviour
{
    [SerializeField]
    private Color topColor = Color.white;
    [SerializeField]
    private Color bottomColor = Color.black;
     
    private bool isHide;
      

    public Color32 TopColor
    {
        get
        {
            return (Color32)topColor;
        }
        set
        {
            this.topColor = (Color)value;
        }
    }

    public Color32 BottomColor
    {
        get
        {
            return (Color32)bottomColor;
        }
        set
        {
            this.bottomColor = (Color)value;
        }
    }
}
