/*
 * Sets up Firebase Cloud Messaging on Awake and keeps the object alive across scene loads.
 * Initialization checks Firebase dependencies. If they are missing, it asks Firebase to fix them
 * and, in the async continuation, checks again before registering the token and message handlers;
 * otherwise it registers them at once. ErrorString2 and ErrorString3 collect progress text,
 * received tokens and messages as a running trace, and OnDestroy removes both handlers.
 */
using Firebase;
using Firebase.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class FireBasePush : Singleton<FireBasePush>
{
    DependencyStatus m_DependencyStatus;
    static object lockOBJ = null;
    
    private string ErrorString2;
    private string ErrorString3;

    private void Awake()
    {
        FireBaseinit();
        // Keeps this object, and so its event subscriptions, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    public void FireBaseinit()
    {
        ErrorString2 = "FireBasePush FireBaseinit";
        lockOBJ = new object();
        try
        {
            ErrorString2 = "FireBasePush Check";
            m_DependencyStatus = FirebaseApp.CheckDependencies();
            if (m_DependencyStatus != Firebase.DependencyStatus.Available)
            {
                // FireBaseinit does not wait for this continuation; the END marker below is
                // appended without waiting for the dependency fix.
                FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    m_DependencyStatus = FirebaseApp.CheckDependencies();
                    if (m_DependencyStatus == Firebase.DependencyStatus.Available)
                    {
                        AddCallBack();
                        ErrorString2 += "\nFirebase Init Success";
                    }
                    else
                    {
                        ErrorString2 = string.Format("Firebase Init Failure : DependencyStatus = {0}", m_DependencyStatus);
                    }
                });
            }
            else
            {
                AddCallBack();
            }
        }
        catch (Exception e)
        {
            Debug.Log("Error1 : " + e.Message);
            Debug.Log("Error2 : " + e.StackTrace);
            ErrorString2 = "Error : " + e.Message;

        }
        ErrorString2 += "\nFireBaseinit END";
    }

    void AddCallBack()
    {
        // Resets the trace text, so earlier init messages are discarded once the handlers are
        // registered.
        ErrorString2 = "AddCallBack";
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        ErrorString2 += "\nSuccess";
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        string fb_token = token.Token;
        ErrorString3 += string.Format("\n Token : {0}", fb_token);
    }

    public void OnDestroy()
    {
        // Removing a handler that was never added has no effect, so this also runs when
        // initialization failed.
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs args)
    {
        FirebaseMessage message = new FirebaseMessage();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", args.Message.Notification.Title);
        data.Add("body", args.Message.Notification.Body);
        data.Add("icon", "App-icon4");
        string eMessageFrom = args.Message.From;
        string from = args.Message.Notification.Title;
        string body = args.Message.Notification.Body;
        // Replaces the message's data with a title, body and icon dictionary built from the
        // notification.
        args.Message.Data = data;
        ErrorString3 += string.Format("\n From : {0} Title {1} Body {2}", eMessageFrom, from, body);
    }
}
