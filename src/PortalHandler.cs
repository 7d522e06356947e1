/*
 * At Start, adds one portal behaviour: a Portal_Tutorial while GameManager reports tutorial mode,
 * otherwise a Portal_Normal, kept in m_pPortal.
 */
using UnityEngine;

public class PortalHandler : MonoBehaviour
{
    public enum EPortalType
    {
        TUTORIAL = 0,
        NORMAL,

        END
    }

    public Portal_Base          m_pPortal;
    public Portal_Base[]        m_arrPortal = new Portal_Base[2];

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        if(Singleton<GameManager>.Instance.IsTutorial())
        {
            m_pPortal   = gameObject.AddComponent<Portal_Tutorial>();
        }

        else
        {
            m_pPortal   = gameObject.AddComponent<Portal_Normal>();
        }
    }
}
