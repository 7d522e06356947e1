/*
 * Acts as a watchdog: ErrorStart schedules TimeOut after a delay and ErrorStop cancels it. If
 * ErrorStop is never called, the player is disconnected and sent to the loading or
 * character-select scene.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class ErrorTimer : MonoBehaviour
{
    static ErrorTimer instance;

    /// <summary>
    /// Finds an existing ErrorTimer in the scene on first use, or creates a GameObject that carries
    /// one.
    /// </summary>
    public static ErrorTimer Get
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ErrorTimer)) as ErrorTimer;
                if (instance == null)
                {
                    GameObject obj = new GameObject("ErrorTimer");
                    instance = obj.AddComponent<ErrorTimer>();
                }
            }

            return instance;
        }
    }
	
    bool isDone;
    public bool IsDone { get { return isDone; } }

    float WaitTime = 10.0f;
   
    /// <summary>
    /// Example: ErrorStart(5) fires TimeOut 5 seconds later unless ErrorStop runs first. A second
    /// ErrorStart before then queues another call.
    /// </summary>
    public void ErrorStart(float waitTime = 10.0f)
    {
        isDone = true;
        WaitTime = waitTime;
        Invoke("TimeOut", WaitTime);
    }

    public void ErrorStop()
    {
        StopAllCoroutines();
        isDone = false;
        CancelInvoke("TimeOut");
    }

    public void TimeOut()
    {
        // Clears any other queued TimeOut calls so the disconnect runs once.
        CancelInvoke("TimeOut");
        // 서버와의 연결이 끊김
        ChatMessage message = new ChatMessage("Error", Localization.Localize("The connection to the server is unstable. please try again."), "", "", GameInformation.ChannelNumber.ToString());
        ChatContent.Get.AddChat(message);
            
        // Only ToLobby is left true as the destination.
        GameInformation.ToLobby = true;
        GameInformation.ToForest = false;
        GameInformation.ToWorldMap = false;
        GameInformation.ToBoss = false;
        
        PhotonNetwork.Disconnect();

        // If the player is already on LoadingScreen, they go to CharacterSelect instead of
        // reloading it.
        if (SceneManager.GetActiveScene().name.Equals("LoadingScreen"))
            SceneManager.LoadScene("CharacterSelect");
        else
            SceneManager.LoadScene("LoadingScreen");
    }
}
