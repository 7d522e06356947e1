/*
 * Base state for a picture-and-caption sequence: the current group and line indices, the step
 * delay, the display targets, the sprites and the caption groups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Comic : MonoBehaviour {
    protected int m_nCurGroupIndex;
    protected int m_nCurTextIndex;
    protected float m_fGapTime;
    public Image m_pImage;
    public List<Sprite> m_listImage;
    public Text m_pText;

    public List<ComicText> m_listComicText = new List<ComicText>();
}
