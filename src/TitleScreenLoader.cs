/*
 * Runs the title screen loading UI. Awake stores this instance in the static TSLoader, hides every
 * panel element at once, fades the panel in over one second and shows the others immediately. Each
 * frame Update maps the externally set totalNumLoad percentage onto the slider and the percent
 * label. Both description setters write to the same text field, so whichever is called last is
 * shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleScreenLoader : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static TitleScreenLoader TSLoader;

	[SerializeField]
	private Image loadingPanel;

	[SerializeField]
	private List<Image> loadingImageList;

	[SerializeField]
	private Slider loadingBar;

	[SerializeField]
	private Image loadingBarBackground;

	[SerializeField]
	private Image loadingBarForeground;

	[SerializeField]
	private Text loadingText;

	[SerializeField]
	private Image loadingTips;

	[SerializeField]
	private Image loadingTipsBackground;

	[SerializeField]
	private Text loadingTipsMessage;

	[SerializeField]
	private Text downloadingDescription;

	private const string LOADING_TEXT_STRING = "Loading . . . ";

	public const string DOWNLOADING_DESCRIPTION_STRING = "Downloading . . . ";

	public const string GENERATING_DESCRIPTION_STRING = "Generating . . . ";

	private string downloadingInfo;

	/// <summary>
	/// A percentage from 0 to 100 written by other code; Update divides it by 100 for the slider.
	/// </summary>
	public float totalNumLoad;

	public int minRand = 20;

	public int maxRand = 42;

	public string DownloadingInfo
	{
		get
		{
			return downloadingInfo;
		}
		set
		{
			downloadingInfo = value;
		}
	}

	private void Awake()
	{
		TSLoader = this;
		// The description starts as the downloading prefix with no detail text.
		SetDownloadingDescription(string.Empty);
		downloadingDescription.gameObject.SetActive(true);
		// A zero duration applies the alpha at once, which gives a fully hidden starting point for
		// the fade-in below.
		loadingPanel.CrossFadeAlpha(0f, 0f, false);
		for (int i = 0; i < loadingImageList.Count; i++)
		{
			loadingImageList[i].CrossFadeAlpha(0f, 0f, false);
		}
		loadingBarBackground.GetComponent<Image>().CrossFadeAlpha(0f, 0f, false);
		loadingBarForeground.GetComponent<Image>().CrossFadeAlpha(0f, 0f, false);
		loadingText.CrossFadeAlpha(0f, 0f, false);
		loadingTips.CrossFadeAlpha(0f, 0f, false);
		loadingTipsBackground.CrossFadeAlpha(0f, 0f, false);
		loadingTipsMessage.CrossFadeAlpha(0f, 0f, false);
		// Only the panel fades over one second; the images, bar, texts and tips below return to
		// full alpha immediately.
		loadingPanel.CrossFadeAlpha(1f, 1f, false);
		for (int j = 0; j < loadingImageList.Count; j++)
		{
			loadingImageList[j].CrossFadeAlpha(1f, 0f, false);
		}
		loadingBarBackground.GetComponent<Image>().CrossFadeAlpha(1f, 0f, false);
		loadingBarForeground.GetComponent<Image>().CrossFadeAlpha(1f, 0f, false);
		loadingText.CrossFadeAlpha(1f, 0f, false);
		loadingTips.CrossFadeAlpha(1f, 0f, false);
		loadingTipsBackground.CrossFadeAlpha(1f, 0f, false);
		loadingTipsMessage.CrossFadeAlpha(1f, 0f, false);
	}

	private void Update()
	{
		loadingBar.value = totalNumLoad / 100f;
		// The label reads back the slider's value; for example, a totalNumLoad of 37.6 gives
		// 0.376, which rounds to "Loading . . . 38%".
		loadingText.text = "Loading . . . " + Mathf.RoundToInt(loadingBar.value * 100f).ToString() + "%";
	}

	public void SetDownloadingDescription(string message)
	{
		downloadingDescription.text = "Downloading . . . " + message;
	}

	public void SetGeneratingDescription(string message)
	{
		downloadingDescription.text = "Generating . . . " + message;
	}
}
