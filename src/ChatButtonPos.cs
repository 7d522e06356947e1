/*
 * Moves the chat button in the friend view: each Run call alternates the button's anchored
 * position between ChattingManager's stored origin and that origin raised by 50 units.
 */
using UnityEngine;

public abstract class ChatButtonPos
{
    public abstract void Run(GameObject _pObj);
    /// <summary>
    /// Static and shared by every subclass, so the most recently constructed subclass sets the
    /// offset all of them use.
    /// </summary>
    protected static Vector2 m_v2Pos = Vector2.one;

}

public class ChatButtonPos_Friend : ChatButtonPos
{
    public readonly float BUTTON_POSY = 50.0f;
    public ChatButtonPos_Friend()
    {
        m_v2Pos = new Vector2(0.0f, BUTTON_POSY);
    }

    public override void Run(GameObject _pObj)
    {
        if (g_bOn)
        {
            _pObj.GetComponent<RectTransform>().anchoredPosition = ChattingManager.Get.m_v2ChatButtonPosOrigin + m_v2Pos;
        }
        else
        {
            _pObj.GetComponent<RectTransform>().anchoredPosition = ChattingManager.Get.m_v2ChatButtonPosOrigin;
        }

        g_bOn = !g_bOn;
    }
    /// <summary>
    /// Static, so the toggle is shared by all instances; it starts true, so the first Run applies
    /// the offset.
    /// </summary>
    public static bool g_bOn = true;
}
