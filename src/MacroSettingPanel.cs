/*
 * Screen for editing the four chat macros of the current group, lobby or battle. Start binds the
 * four label Texts, localizes the group tabs, tints them by MacroString.status and hides the chat
 * UI, which OnBack shows again. Tapping a macro opens the touch keyboard with the macro's current
 * text. Update polls that keyboard each frame; once it is done with non-empty text of 50
 * characters or fewer, it writes the slot, saves through MacroString.Save and refreshes both the
 * HUD and this panel.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class MacroSettingPanel : ActiveScreen
{

    public GameObject ChatButtonGroup;
    public GameObject MacroErrorPopUp;

    private TouchScreenKeyboard keyboard;
    private int SelectNumber;
    private List<Text> macroCantents = new List<Text>();
    private int macroCount = 4;

    /// <summary>
    /// Text longer than 50 characters shows the error popup, and the keyboard input is discarded.
    /// </summary>
    private readonly int ChatMaxLength = 50;
    #region Color
    private Image[] images = new Image[2];
    /// <summary>
    /// outcolor is mid grey (127/255 per channel) and incolor is white; the tab of the active group
    /// gets the grey.
    /// </summary>
    private Color outcolor = new Color(127.0f/255.0f, 127.0f/255.0f, 127.0f / 255.0f, 255.0f/255.0f);
    private Color incolor = new Color(255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
    #endregion


    private void Start()
    {
        MacroErrorPopUp.SetActive(false);
        for (int i = 0; i < macroCount; i++)
        {
            // For each macro i, the second child of child i holds its label, so ChatButtonGroup
            // needs at least four children in macro order.
            macroCantents.Add(ChatButtonGroup.transform.GetChild(i).GetChild(1).GetComponent<Text>());
        }
        // UpdateText fills the labels from ChatHUDPanel.MacroChatText, not from MacroString
        // directly.
        UpdateText();

        Transform MacroGroup = transform.GetChild(0).GetChild(0);
        MacroGroup.GetChild(0).GetChild(0).GetComponent<Text>().text = Localization.Localize("Lobby.");
        MacroGroup.GetChild(1).GetChild(0).GetComponent<Text>().text = Localization.Localize("Battle.");
        #region Color
        images[0] = MacroGroup.GetChild(0).GetComponent<Image>();
        images[1] = MacroGroup.GetChild(1).GetComponent<Image>();

        if (MacroString.status == MacroString.CharStatus.LOBBY)
        {
            images[0].color = outcolor;
            images[1].color = incolor;
        }
        else
        {
            images[0].color = incolor;
            images[1].color = outcolor;
        }
        #endregion
    
        #region 채팅 잠시 지움
        ChatUI.chatUi.hideChatUI = true;
        #endregion
        if (GameInformation.SceneName == "Lobby")
        {
        }
    }

    private void Update()
    {
        // Waits until a keyboard opened by OnMacroButtonClick has finished with some text; an open
        // keyboard or one with empty text is checked again next frame.
        if (!(keyboard != null && keyboard.done && keyboard.text != string.Empty))
        {
            return;
        }

        // Escape held in the frame the keyboard finishes cancels the edit and drops the keyboard.
        if (Input.GetKey(KeyCode.Escape))
        {
            keyboard.text = string.Empty;
            keyboard = null;
            return;
        }


        // With text of 51 characters the popup shows and the text is dropped; 50 characters are
        // accepted.
        if (keyboard.text.Length > ChatMaxLength)
        {
            MacroErrorPopUp.SetActive(true);
            keyboard = null;
            return;
        }
        // On a bad SelectNumber the keyboard is kept, so this check runs again on the next frame.
        if (macroCantents == null ||
            macroCantents.Count <= SelectNumber ||
            macroCantents[SelectNumber] == null)
        {
            Debug.LogError("macroCantents Error");
            return;
        }
        if (MacroString.status == MacroString.CharStatus.LOBBY)
        {
            MacroString.ChatingMacro.LobbyMacro[SelectNumber] = keyboard.text;
        }
        else if(MacroString.status == MacroString.CharStatus.BATTLE)
        {
            MacroString.ChatingMacro.BattleMacro[SelectNumber] = keyboard.text;
        }

        // MacroString.Save stores the whole group; UpdateMacroText runs before UpdateText, which
        // copies ChatHUDPanel.MacroChatText into the labels.
        MacroString.Save();
        ChatHUDPanel.Get.UpdateMacroText();
        UpdateText();

        keyboard = null;
    }

    public override void OnBack()
    {
        ChatUI.chatUi.hideChatUI = false;
        base.OnBack();
        // 텍스트 애니메이션 다시 진행
        ChatHUDPanel.Get.TextAnimationStart();
        SoundManager.Instance.PlaySFX("ButtonTap");

    }

    // 기존 마크로 클릭 시 해당 마크로로 텍스트 변환
    public void OnMacroButtonClick(int iCnt)
    {
        string tempString = string.Empty;

        if (MacroString.status == MacroString.CharStatus.LOBBY)
        {
            tempString = MacroString.ChatingMacro.LobbyMacro[iCnt];
        }
        else if (MacroString.status == MacroString.CharStatus.BATTLE)
        {
            tempString = MacroString.ChatingMacro.BattleMacro[iCnt];
        }

        // SelectNumber is set after the keyboard opens; Update reads it only once the keyboard
        // reports done.
        keyboard = TouchScreenKeyboard.Open(tempString, TouchScreenKeyboardType.Default);

        SelectNumber = iCnt;
    }

    public void OnOffErrorPopup()
    {
        MacroErrorPopUp.SetActive(false);
    }

    public void OnChangeMacroGroup(bool bLobby)
    {
        if (bLobby)
        {
            images[0].color = outcolor;
            images[1].color = incolor;
        }
        else
        {
            images[0].color = incolor;
            images[1].color = outcolor;
        }

        // status is static, so the HUD and later edits both follow the group chosen here.
        MacroString.status = (bLobby) ? MacroString.CharStatus.LOBBY : MacroString.CharStatus.BATTLE;

        ChatHUDPanel.Get.UpdateMacroText();
        SoundManager.Instance.PlaySFX("ButtonTap");
        UpdateText();
    }

    private void UpdateText()
    {
        for (int i = 0; i < macroCantents.Count; i++)
        {
            macroCantents[i].text = ChatHUDPanel.MacroChatText[i];
        }
    }
}
