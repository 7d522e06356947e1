/*
 * Closes the confirmation notice when its No button is clicked. It clears the pending
 * character-select and exit flags and reopens the settings window.
 */
using UnityEngine;

public class Notice_No : MonoBehaviour
{
    public GameObject noticeNo;
    public GameObject noticeWindow;
    public GameObject settingWindow;

    public Notice_No()
    {
    }

    private void Start()
    {
    }

    private void OnClick()
    {
        if (!(base.gameObject == this.noticeNo))
            return;
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0.0f, 1f, -1);
        this.noticeWindow.gameObject.SetActive(false);
        GameInformation.isCharSelect = false;
        GameInformation.isExitSelect = false;
        this.settingWindow.gameObject.SetActive(true);
    }
}
