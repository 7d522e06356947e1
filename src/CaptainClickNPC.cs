/*
 * Opens the achievements panel when the captain is clicked, with a tap sound and hidden chat,
 * unless a tutorial is running.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CaptainClickNPC : OnClickNPC
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        OnClickNPCManager.Instance.m_eNpcType = OnClickNPCManager.ENpcType.CAPTAIN;

        OnClickNPCManager.Instance.OnPointerClick();
    }

    public override void OnPointerClick()
    {
        // During a tutorial the click is ignored entirely.
        if (GameManager.Instance.IsTutorial())
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        ChatUI.chatUi.hideChatUI = true;

        UIScreenManager.Instance.Show("AchievementsPanel"); // 캡틴(업적)
    }
}
