/*
 * Dispatches NPC clicks: a clicked NPC stores its type in m_eNpcType, and OnPointerClick forwards
 * the click to the matching handler component created in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnClickNPCManager : Singleton<OnClickNPCManager>
{
    public enum ENpcType
    {
        BLACKSMITH,
        CAPTAIN,
        GUIDE,
        MERCHANT,
        END
    }

    public ENpcType m_eNpcType;

    public enum EGameType
    {
        TUTORIAL,
        NORMAL,
        END
    }

    public List<OnClickNPC> m_listOnClickNPC = new List<OnClickNPC>();

    void Awake()
    {
        // The add order fixes list indices 0 to 3, which the switch below relies on, so reordering
        // these lines sends clicks to the wrong handler.
        m_listOnClickNPC.Add(gameObject.AddComponent<BlacksmithClickNPC>());
        m_listOnClickNPC.Add(gameObject.AddComponent<CaptainClickNPC>());
        m_listOnClickNPC.Add(gameObject.AddComponent<GuideClickNPC>());
        m_listOnClickNPC.Add(gameObject.AddComponent<MerchantClickNPC>());
    }

    public void OnPointerClick()
    {
        // END or any other value does nothing.
        switch (m_eNpcType)
        {
            case ENpcType.BLACKSMITH:   m_listOnClickNPC[0].OnPointerClick(); break;
            case ENpcType.CAPTAIN:      m_listOnClickNPC[1].OnPointerClick(); break;
            case ENpcType.GUIDE:        m_listOnClickNPC[2].OnPointerClick(); break;
            case ENpcType.MERCHANT:     m_listOnClickNPC[3].OnPointerClick(); break;
        }
    }
}
