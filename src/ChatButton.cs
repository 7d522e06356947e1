/*
 * Handles a tap on the chat button, switching the chat panel between its two sizes by flipping
 * static flags on ChatUI and keeping LobbyManager's other-window flag in step. During the forest
 * or equipment-upgrade tutorial, the tap is refused with a top notification that hides after five
 * seconds. Taps are silently ignored while the hand tutorial panel is on the screen stack, or
 * while ChatUI is neither shown nor hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatButton : MonoBehaviour
{
    public static ChatButton chatBtn = null;

    public void OnTouch_()
    {
        // The forest condition blocks only while the current map is the forest stage; the
        // unfinished equipment-upgrade tutorial blocks on any map.
        if ((!GameInformation.IsForestTutorialDones && 
			GameInformation.CurMap == timerLoadingScreen.Stage[(int)timerLoadingScreen.EAccountStatusStage.FOREST]) || 
			!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("Cannot chat during tutorial"));
            TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
            TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5.0f);
            return;
        }

        if (UIScreenManager.Instance.ScreenStacks.Contains("HandTutorialPanel") || (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI))
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        // Both branches close any open keyboard and reset to channel 1; this one also selects tab1
        // and sets hideChatUI.
        if (ChatUI.isToLarge == true)          // isToLarge is True only if CHAT_1 button is Active
        {
            if (ChatUI.chatUi.keyboard != null)
            {
                ChatUI.chatUi.keyboard.active = false;
            }
            if (ChatUI.chatUi.privkeyboaord != null)
            {
                ChatUI.chatUi.privkeyboaord.active = false;
            }
            ChatUI.isToLarge = false;
            ChatUI.chatUi.getActiveTab = ChatUI.chatUi.tab1;
            ChatUI.chatUi.tabChannel = 1;
            ChatUI.chatUi.hideChatUI = true;
            // The other-window flag is set only outside battle areas, yet the opposite branch
            // clears it unconditionally.
            if (!GameInformation.InBattleArea)
            {
                LobbyManager.Instance.IsOtherWindowOpen = true;
            }
        }
        else if (ChatUI.isToLarge == false)
        {
            if (ChatUI.chatUi.keyboard != null)
            {
                ChatUI.chatUi.keyboard.active = false;
            }
            if (ChatUI.chatUi.privkeyboaord != null)
            {
                ChatUI.chatUi.privkeyboaord.active = false;
            }
            ChatUI.isToLarge = true;                // It mean that chat panel is small when isToLarge is True.
            ChatUI.chatUi.tabChannel = 1;
            ChatUI.chatUi.hideChatUI = false;
            LobbyManager.Instance.IsOtherWindowOpen = false;
        }
    }
}
