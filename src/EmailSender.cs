/*
 * Builds bug-report emails and hands them to the platform's mail handler, and posts error details
 * to a server in the background. Each email path fills one body template with the device model,
 * the operating system and a message, escapes the subject and body, and opens a mailto URI with
 * Application.OpenURL. ErrorPush passes a stack trace and message to ErrorSend, which runs on
 * CoroutineHandler.Instance and posts them as form fields along with the player's email address.
 */
using UnityEngine;
using System;
using System.Collections;

public static class EmailSender
{
    static readonly string m_Email = "bugreport@gamestudio.example";
    static readonly string m_Title = "버그 리포트";
    /// <summary>
    /// The template has three string.Format slots: {0} device model, {1} operating system, {2} the
    /// message; any literal brace added to the text would have to be doubled.
    /// </summary>
    static readonly string m_Body_Format = "이 곳에 내용을 작성해주세요.\n상황 : \n\n버그 재현 방법 : \n\n\n\n\n________\n"
                                         + "Device Model : {0}\n" + "Device OS : {1}\n" + "ErrorMessage : {2}\n" + "________";

    /// <summary>
    /// 런타임 에러 발생시 이메일로 재현 방법을 넣어서 보냅니다.
    /// </summary>
    /// <param name="ex">에러 메세지</param>
    public static void ErrorEmail(Exception ex)
    {
        string email = m_Email;

        //for Android Bug fix
        string title = EscapeURL(m_Title);
        string body = EscapeURL(string.Format(m_Body_Format, SystemInfo.deviceModel, SystemInfo.operatingSystem, ex.Message));

        Application.OpenURL("mailto:" + email + "?subject=" + title + "&body=" + body);
    }

    /// <summary>
    /// 원하는 문자를 이메일로 보냅니다.
    /// </summary>
    /// <param name="Message">이메일로 보낼 문자.</param>
    public static void SendEmail(string Message)
    {
        string email = m_Email;
        string title = EscapeURL(m_Title);
        string body = EscapeURL(string.Format(m_Body_Format, SystemInfo.deviceModel, SystemInfo.operatingSystem, Message));
        
        Application.OpenURL("mailto:" + email + "?subject=" + title + "&body=" + body);
    }

    public static void SendEmail(object Message)
    {
        string email = m_Email;

        string title = EscapeURL(m_Title);
        // string.Format turns the object into text with its ToString, and a null Message leaves
        // the slot empty instead of throwing.
        string body = EscapeURL(string.Format(m_Body_Format, SystemInfo.deviceModel, SystemInfo.operatingSystem, Message));

        Application.OpenURL("mailto:" + email + "?subject=" + title + "&body=" + body);
    }

    public static void SendEmail(Exception ex)
    {
        string email = m_Email;

        string title = EscapeURL(m_Title);
        string body = EscapeURL(string.Format(m_Body_Format, SystemInfo.deviceModel, SystemInfo.operatingSystem, ex.Message));
        
        Application.OpenURL("mailto:" + email + "?subject=" + title + "&body=" + body);
    }

    static string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public static void ErrorPush(System.Exception ex)
    {
        string StackTrace = ex.StackTrace;
        string ErrorString = ex.Message;
        CoroutineHandler.Instance.StartCoroutine(ErrorSend(StackTrace, ErrorString));
    }

    public static void ErrorPush(string StackTrace, string ErrorString)
    {
        CoroutineHandler.Instance.StartCoroutine(ErrorSend(StackTrace, ErrorString));
    }

    private static IEnumerator ErrorSend(string StackTrace, string ErrorString)
    {
        // 에러 코드도 보내줘서 어디서 팅기는지 찾아낸다...
        string url = "https://www.gameserver.example/DatabasePhp/Error/GamePlayerErrorStatus.php";

        WWWForm ErrorSendForm = new WWWForm();
        // A null or empty GameInformation.EmailAdress is sent as "NoEmail", so the field is never
        // blank.
        ErrorSendForm.AddField("Email", !string.IsNullOrEmpty(GameInformation.EmailAdress) ? GameInformation.EmailAdress : "NoEmail");
        ErrorSendForm.AddField("StackTrace", StackTrace);
        ErrorSendForm.AddField("ErrorString", ErrorString);

        WWW ErrorWWW = new WWW(url, ErrorSendForm);

        // The coroutine only waits for the post to finish; neither the response text nor the error
        // is read.
        yield return ErrorWWW;
    }
}
