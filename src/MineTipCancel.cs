/*
 * Click handler that closes the mine tip window if it is open.
 */
using UnityEngine;

public class MineTipCancel : MonoBehaviour {

    public GameObject m_pMineTipWindow;

    public void OnClick()
    {
        if(m_pMineTipWindow.activeSelf == true)
        {
            m_pMineTipWindow.SetActive(false);
        }
    }
}
