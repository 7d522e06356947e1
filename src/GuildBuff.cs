/*
 * Colors the guild's buff icons at start: the first m_BuffID pairs turn white and the rest, up to
 * index 4, get ReadOnlyValue.Outcolor.
 */
using UnityEngine;

public class GuildBuff : MonoBehaviour
{
    public UnityEngine.UI.Image[] m_BuffBackgrounds;
    public UnityEngine.UI.Image[] m_BuffForgrounds;

    void Start()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        // With m_BuffID 3, indexes 0–2 turn white and 3–4 are dimmed. Both arrays need at least
        // five images.
        for(int i=0; i< guildScreen.m_DataScreen.m_BuffID; i++)
        {
            m_BuffBackgrounds[i].color = Color.white;
            m_BuffForgrounds[i].color = Color.white;
        }

        for(int i= guildScreen.m_DataScreen.m_BuffID; i< 5; i++)
        {
            m_BuffBackgrounds[i].color = ReadOnlyValue.Outcolor;
            m_BuffForgrounds[i].color = ReadOnlyValue.Outcolor;
        }
    }
}
