/*
 * Holds the Text used to show the mine tip.
 */
using UnityEngine.UI;
using UnityEngine;

public class MineTipText : MonoBehaviour
{
    public Text m_pText;
}
