/*
 * Drives a notice panel with three text fields. InitText blanks the introduction and time texts
 * and shows a fixed notice, and the close button quits the application. Get looks up the scene
 * instance once and caches it in a static field, which OnDestroy clears so that a later call finds
 * a new instance. If no instance exists, Get requests that the application quit and returns null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;

public class TitleInspection : MonoBehaviour
{
    public static TitleInspection instance;
    public GameObject ParentObject;
    [SerializeField] public Text IntroductionText;
    [SerializeField] public Text ContentText;
    [SerializeField] public Text TimeText;

    public string ContentString;
    public string CloseAMPM;
    public string OpenAMPM;

    public DateTime CloseTime;
    public DateTime OpenTime;

    public static TitleInspection Get
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TitleInspection>();
                if (instance == null)
                {
                    Application.Quit();
                }
            }
            return instance;
        }
    }

    public void InitText()
    {
        IntroductionText.text = string.Empty;
        TimeText.text = string.Empty;
        ContentText.text = "CBT 기간이 아닙니다.";
    }

    public void OnCloseButtonClick()
    {
        Application.Quit();
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
