using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BossRaidChat : MonoBehaviour
{
    [SerializeField]
    private GameObject OutputChat;     //채팅창의 내용을 출력할 곳(Text의 컨텐츠 영역을 사용한다)

    private List<string> strChatData = new List<string>();

    public void SendBossRaidMessage(string strMessage)
    {
        GameInformation.isChat_RepPoints_Ready = true;
        ChatUI.chatUi.SendMessageToBossRaid(strMessage, null);

        //----- 입력 내용을 리셋
        transform.GetComponent<InputField>().text = string.Empty;
    }

    /// <summary>
    /// Each new message rebuilds the whole text from the full log, and the log is never trimmed.
    /// </summary>
    public void PrintBossRaidMessage(string strMessage)
    {
        //입력된 값을 채팅 로그에 추가
        strChatData.Add(strMessage);

        //Text 내용을 초기화 하고 새로 추가된 채팅 로그를 출력
        OutputChat.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
        // The text height grows 37 units per message, so the scroll area fits the line count.
        OutputChat.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(500, 37 * strChatData.Count);
        for (int index = 0; index < strChatData.Count; index++)
        {
            OutputChat.transform.GetChild(0).GetComponent<Text>().text += strChatData[index] + "\n";
        }
    }
}
