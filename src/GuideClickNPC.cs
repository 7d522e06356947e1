/*
 * Outside a tutorial, a guide click hides chat and opens the trade panel, passing it a lobby
 * asset-bundle location and GameInformation.lobbyBundleVersion.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GuideClickNPC : OnClickNPC
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        OnClickNPCManager.Instance.m_eNpcType = OnClickNPCManager.ENpcType.GUIDE;

        OnClickNPCManager.Instance.OnPointerClick();
    }

    public override void OnPointerClick()
    {
        // Tutorial mode ignores the click.
        if (GameManager.Instance.IsTutorial())
        {
            return;
        }

        ChatUI.chatUi.hideChatUI = true;

        UIScreenManager.Instance.Show("TradePanel",
            "https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle",
            GameInformation.lobbyBundleVersion);        
    }
}
