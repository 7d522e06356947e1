/*
 * Click handler that hides the never-check mark; the window's flag is left as it is.
 */
using UnityEngine;

public class MineTipNeverCheckOff : MonoBehaviour
{
    public GameObject m_pNeverCheck;

    public void OnClick()
    {
        if (m_pNeverCheck.activeSelf == true)
        {
            m_pNeverCheck.SetActive(false);
        }
    }
}
