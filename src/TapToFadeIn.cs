/*
 * Handles the title screen's tap-to-start button. Awake publishes this instance through the static
 * FadeIn field, resets the loading flags, and loads four lobby notification flags from
 * PlayerPrefs. OnClick plays a sound, raises ZoomCamera and hides the button. It then either opens
 * the loading window and requests a user ID when editor testing is on, or starts the account
 * login. ProceedToCharSelect moves the title audio and the event system to the scene root, opens
 * character select, and destroys the title object after a short yield.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TapToFadeIn : MonoBehaviour
{
    /// <summary>
    /// This static flag is reset to false in Awake and raised by OnClick, so the last value written
    /// is the one every reader sees.
    /// </summary>
    public static bool ZoomCamera;
    public static TapToFadeIn FadeIn;

    private float enaTapTimer;
    private string ErrorString = string.Empty;
    private const string LOADING_TEXT_STRING = "Loading . . . ";
    [SerializeField] private GameObject TitleScreenObj;
    public AudioSource TitleScreen;
    public GameObject eventSystem;

    private void Awake()
    {
        FadeIn = this;
        ZoomCamera = false;
        GameInformation.TapLoading = false;
        GameInformation.BattleLoading = false;
        GameInformation.CharLoading = false;

        // PlayerPrefs.GetInt returns 0 for a missing key, so each flag is true only when its key
        // was saved as exactly 1. For example, a stored 2 yields false.
        if (PlayerPrefs.GetInt("HasNewCraft") == 1)
        {
            LobbyNotificationData.Instance.HasNewCraft = true;
        }
        else
        {
            LobbyNotificationData.Instance.HasNewCraft = false;
        }

        if (PlayerPrefs.GetInt("HasNewItemInInventory") == 1)
        {
            LobbyNotificationData.Instance.HasNewItemInInventory = true;
        }
        else
        {
            LobbyNotificationData.Instance.HasNewItemInInventory = false;
        }

        if (PlayerPrefs.GetInt("HasNewItemInItemMall") == 1)
        {
            LobbyNotificationData.Instance.HasNewItemInItemMall = true;
        }
        else
        {
            LobbyNotificationData.Instance.HasNewItemInItemMall = false;
        }

        if (PlayerPrefs.GetInt("HasNewSkill") == 1)
        {
            LobbyNotificationData.Instance.HasNewSkill = true;
        }
        else
        {
            LobbyNotificationData.Instance.HasNewSkill = false;
        }
    }

    //Called when the TapToFadeIn button is clicked
    public void OnClick()
    {
        ErrorString = "Ŭ��";
        SoundManager.Instance.PlaySFX("StartButton", false, 0, 1f);
        ZoomCamera = true;
        GetComponent<Button>().interactable = false;
        // Deactivating the object blocks further taps. The rest of this method still runs to the
        // end.
        gameObject.SetActive(false);
        if (AssetManager.Instance.isEditorTesting)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel");
            var lws = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;

            if (lws == null)
                Debug.Log(UIScreenManager.Instance);

            // The sorting order of 3 lifts the loading window's mesh above renderers that use a
            // lower order on the same sorting layer.
            lws.GetComponentInChildren<MeshRenderer>().sortingOrder = 3;

            RandIdGenStat.GetId.UserID();
        }
        else
        {
            // ErrorString records the step being attempted, and the exception message replaces it
            // if InitializeLogin throws.
            ErrorString = " AccountLogin.Instance.InitializeLogin()";
            try
            {
                AccountLogin.Instance.InitializeLogin();
            }
            catch (System.Exception e)
            {
                ErrorString = e.Message;
            }
        }
    }

    public IEnumerator ProceedToCharSelect()
    {
        // Setting parent to null moves these objects to the scene root, so they no longer go away
        // with a former parent that is destroyed.
        TitleScreen.transform.parent = null;
        Character_FadeOut.charFadeOut.OpenCharSelect();
        eventSystem.transform.parent = null;
        // Even this tiny wait resumes no earlier than the next frame, so the destroy happens after
        // OpenCharSelect has had a frame to run.
        yield return new WaitForSeconds(0.0001f);
        Destroy(TitleScreenObj.gameObject);
    }
}
