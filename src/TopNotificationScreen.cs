/*
 * Drives a notification banner. Initialize or InitializeMessage2 sets its text,
 * ShowTopNotification turns it on, and HideTopNotification or TopNotificationStop turn it off
 * after a delay or at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopNotificationScreen : MonoBehaviour
{
    [SerializeField] Text message;
    /// <summary>
    /// This is the delay in seconds that HideTimer reads, and each HideTopNotification call
    /// overwrites it.
    /// </summary>
    float m_time = 2f;

    void Start()
    {
        // The first child starts hidden, and only Initialize with a non-empty message turns it
        // back on.
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void Initialize(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }

        if (this.message != null)
        {
            this.message.text = message;
        }
    }

    public void InitializeMessage2(string playername, string message)
    {
        if (this.message != null)
        {
            // Unlike Initialize, this does not toggle the first child.
            this.message.text = playername + " " + Localization.Localize(message);
        }
    }

    public void ShowTopNotification()
    {
        gameObject.SetActive(true);
    }

    public void HideTopNotification(float time = 5f)
    {
        m_time = time;
        // Stopping first restarts the countdown. Calling with 5 and then with 1 hides the banner 1
        // second after the second call.
        StopCoroutine("HideTimer");

        StartCoroutine("HideTimer");
    }

    IEnumerator HideTimer()
    {
        yield return new WaitForSeconds(m_time);
        gameObject.SetActive(false);
    }

    public void TopNotificationStop()
    {
        StopCoroutine("HideTimer");
        gameObject.SetActive(false);
    }
}
