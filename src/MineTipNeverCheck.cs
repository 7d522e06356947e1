/*
 * Click handler that sets the mine tip window's never-check flag and toggles the check mark. The
 * flag is set to true on every click, even when the mark turns off; errors are logged and ignored.
 */
using UnityEngine;

public class MineTipNeverCheck : MonoBehaviour {

    public GameObject m_pMineTipWindow;
    public GameObject m_pNeverCheck;

    public void OnClick()
    {
        try
        {
            m_pMineTipWindow.GetComponent<MineTipWindow>().m_bNeverCheck = true;

            if (m_pNeverCheck.activeSelf == true)
            {
                m_pNeverCheck.SetActive(false);
            }
            else
            {
                m_pNeverCheck.SetActive(true);
            }
        }
        catch(System.Exception e)
        {
            Debug.Log(e.Message);
        }
        
    }
}
