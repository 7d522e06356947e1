/*
 * Routes a blacksmith click through OnClickNPCManager, then on each call picks a tutorial or
 * normal handler and runs it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlacksmithClickNPC : OnClickNPC
{
    public BlacksmithClickNPC_Base m_pBlacksmithClickNPC_Base;

    /// <summary>
    /// A scene click records the NPC type and lets the manager dispatch to its own blacksmith
    /// component, which need not be this instance.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        OnClickNPCManager.Instance.m_eNpcType = OnClickNPCManager.ENpcType.BLACKSMITH;

        OnClickNPCManager.Instance.OnPointerClick();
    }

    public override void OnPointerClick()
    {
        if (GameManager.Instance.IsTutorial())
        {
            // A fresh handler is built on every click, so no handler keeps state between clicks.
            m_pBlacksmithClickNPC_Base = new BlacksmithClickNPC_Tutorial();
        }
        else
        {
            m_pBlacksmithClickNPC_Base = new BlacksmithClickNPC_Normal();
        }

        m_pBlacksmithClickNPC_Base.OnPointerClick();
    }
}
