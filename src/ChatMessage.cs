/*
 * Serializable record of one chat line: sender, text, time string, whisper receiver and channel,
 * all set once by the constructor in argument order.
 */
using System;

[Serializable]
public class ChatMessage
{
    public string Sender;
    public string Message;
    public string TimeofMessage;
    public string PmReceiver;
    public string Channel;

    public ChatMessage(string PlayerName, string msg, string time, string ForPm, string channel)
    {
        Sender = PlayerName;
        Message = msg;
        TimeofMessage = time;
        PmReceiver = ForPm;
        Channel = channel;
    }
}
