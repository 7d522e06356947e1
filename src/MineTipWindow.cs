/*
 * Data holder for the mine tip window's never-check flag and tip object.
 */
using UnityEngine;

public class MineTipWindow : MonoBehaviour
{
    public bool m_bNeverCheck = false;
    public GameObject m_pTip;
}
