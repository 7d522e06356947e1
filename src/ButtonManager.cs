/*
 * Runs the story screen's skip and touch buttons and the skip confirmation popup, and drives
 * StoryManager's shared StoryFrame and flags. A touch first completes the line being typed, and a
 * second touch moves to the next line and stops the sound effect of the line just left. Skip opens
 * the popup, and confirming it sets StoryManager's flags. In the scene named Forest both buttons
 * act whether or not End is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using StoryUtility;

public class ButtonManager : MonoBehaviour
{
	public Button SkipButton;

	public Button TouchButton;

	public GameObject m_PopupScreen;
	#region Language

	public Text PopupString;
	
	#endregion
	
	private void Awake()
	{
		SkipButton.onClick.AddListener(() => { OnSkipButtonClick(); });
		TouchButton.onClick.AddListener(() => { OnTouchButtonClick(); });
		
		OnPopupShow(false);
		
		foreach (Text lb in m_PopupScreen.transform.GetComponentsInChildren<Text>()) {
			lb.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestbundle",
				GameInformation.bundleVersion.Textbundle, "NotoSansCJKkr-Black");
			lb.text = Localization.Localize(lb.text);
		}
	}

	public void OnSkipButtonClick()
	{
		if(SceneManager.GetActiveScene().name == "Forest")  
		{
			OnPopupShow(true); 
			return;
		}
		if(!StoryManager.Instance.End)
		{
			OnPopupShow(true); 
			PlaySound();
		} 
	}

	public void OnTouchButtonClick()
	{
		if(SceneManager.GetActiveScene().name == "Forest")
		{
			// The clip name is read before Next is called, because Next advances the frame's line
			// index and SFXSound reads the clip of the current line.
			string SoundName = StoryManager.Instance.m_StoryFrame.SFXSound.SoundClipName;
			if(StoryManager.Instance.m_StoryFrame.Next()) 
			{
				SoundManager.Instance.StopSFX(SoundName);
				StoryManager.Instance.FirstSound = false;
				StoryManager.Instance.ResetBool();
			}
			PlaySound();
			return;
		}

		if(!StoryManager.Instance.End)
		{
			string SoundName = StoryManager.Instance.m_StoryFrame.SFXSound.SoundClipName;
			if(StoryManager.Instance.m_StoryFrame.Next()) 
			{
				SoundManager.Instance.StopSFX(SoundName);
				StoryManager.Instance.FirstSound = false;
				StoryManager.Instance.ResetBool();
			}
			PlaySound();
		}
	}

	private void PlaySound()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false);
	}

	public void OnButtonClick(bool Yes)
	{
		if (Yes == true)
		{
			StoryManager.obj.GetComponent<Canvas>().sortingOrder = 5;
			OnPopupShow(false);

			if(SceneManager.GetActiveScene().name == "Forest")  
			{
				StoryManager.Instance.Skip = true;
			}
			else
			{
				StoryManager.Instance.End = true;
			}
	      StoryManager.Instance.Skip = true;
	      StoryManager.Instance.End = true;
		}
		else
		{
			OnPopupShow(false);
	    }
	}

	public void OnPopupShow(bool enable)
	{
		m_PopupScreen.SetActive(enable);
		// The message is set only when the popup is shown. It is Korean when the system language
		// is Korean and English for any other language.
		if(enable)
		{
			bool korLanguage = Application.systemLanguage == SystemLanguage.Korean;
			if (korLanguage)
			{
				PopupString.text = "해당 캐릭터로 영상을 다시 볼 수 없습니다";
			}
			else
			{
				PopupString.text = "I can not see the video again with that character";
			}
		}
	}


}
