/*
 * Shows the terms panel in Korean or English according to Localization.instance.currentLanguage,
 * lets the player step the text with up and down buttons, and closes only once the required toggle
 * is on. Start picks the visible text object, makes it the ScrollRect content and sets the two
 * scroll bounds that both button handlers read. The optional push toggle subscribes to or
 * unsubscribes from a Firebase Messaging topic.
 */
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;

public class Agreement : MonoBehaviour
{
	/// <summary>
	/// Lowest allowed content y; OnUpButtonClick refuses any step below it. Derived from layout for
	/// Korean, fixed for English.
	/// </summary>
	private float maxScrollUp;

	/// <summary>
	/// Highest allowed content y, hard-coded per language in Start.
	/// </summary>
	private float maxScrollDown;

	public GameObject Check;

	public GameObject Warning;

	public ScrollRect scrollView;

	public Scrollbar scrollBar;

	public GameObject koreanAgreement;

	public GameObject englishAgreement;

	[Header("Toggle")]
	public Toggle m_PushMsg_Toggle;
	public Toggle m_Login_Toggle;

	[Header("Label")]
	public Text AgreementLabel;
	public Text PushLabel;

	public void Start()
	{
		// Lets the color tags in the warning text render as color instead of showing as literal
		// text.
		Warning.GetComponent<Text>().supportRichText = true;

		if (Localization.instance.currentLanguage == "Korean")
        {
            koreanAgreement.gameObject.SetActive(true);
            englishAgreement.gameObject.SetActive(false);

            scrollView.content = koreanAgreement.GetComponent<RectTransform>();
            scrollBar.value = 1.0f;
            maxScrollDown = 4411.379f;

            AgreementLabel.text = "게임 이용약관에 동의<color=#FF0000FF>(필수)</color>";
            PushLabel.text = "푸시 메시지 수신 동의 <color=#FF0000FF>(선택)</color>";
            Warning.GetComponent<Text>().text = "게임 이용약관에 동의 하셔야 합니다.<color=#FF0000FF>(필수)</color>";

			var contentLabel				= koreanAgreement.GetComponent<Text>();
			var rectTransformLabel			= koreanAgreement.GetComponent<RectTransform>();

            // Fits the height to the text's preferred height so the whole text lies inside the
            // rect before the offset below is taken from it.
            rectTransformLabel.sizeDelta	= new Vector2(rectTransformLabel.sizeDelta.x, contentLabel.preferredHeight);
            rectTransformLabel.anchoredPosition = Vector2.zero;

            // Starting offset that puts the top of the Korean text at the top of the viewport:
            // minus half the fitted content height plus half the viewport height.
            maxScrollUp = -rectTransformLabel.rect.height / 2.0f + scrollView.gameObject.GetComponent<RectTransform>().rect.height / 2.0f;
            // Example: a fitted height of 9000 and a viewport of 1000 give -4500 + 500 = -4000, so
            // the content starts at y -4000.
            koreanAgreement.transform.localPosition = new Vector2(0.0f, maxScrollUp);

        }
        else
        {
            koreanAgreement.gameObject.SetActive(false);
            englishAgreement.gameObject.SetActive(true);
            scrollView.content = englishAgreement.GetComponent<RectTransform>();
            scrollBar.value = 1.0f;
            maxScrollUp = -1373.5f;
            maxScrollDown = 1373.5f;

			var contentLabel				= englishAgreement.GetComponent<Text>();
			var rectTransformLabel			= englishAgreement.GetComponent<RectTransform>();

            // Only the width is fitted here; height and position keep their scene values, and the
            // fixed bounds above ignore the fitted size.
            rectTransformLabel.sizeDelta	= new Vector2(contentLabel.preferredWidth, rectTransformLabel.sizeDelta.y);
        }
	}

	public void OnUpButtonClick()
	{
		Vector3 pos = scrollView.content.transform.localPosition;

		// Lowering y moves the content toward its start. A step that would pass the bound is
		// dropped whole: from -3980 with bound -4000 the content stays at -3980.
		pos.y -= 50.0f;

		if (pos.y < maxScrollUp)
		{
			return;
		}

		scrollView.content.transform.localPosition = pos;
	}

	public void OnDownButtonClick()
	{

		Vector3 pos = scrollView.content.transform.localPosition;

		// Raising y moves toward the end; a step past maxScrollDown is dropped whole, as in
		// OnUpButtonClick.
		pos.y += 50.0f;

		if (pos.y > maxScrollDown)
		{
			return;
		}
		scrollView.content.transform.localPosition = pos;
	}

	public void OnCheckBoxButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		// With the toggle off the warning is hidden; with it on only the sound plays.
		if (m_Login_Toggle.isOn)
		{
		}
		else
		{
			Warning.SetActive(false);
		}
	}

	public void OnAcceptButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		// The panel closes only with the required toggle on; otherwise the warning shows and the
		// panel stays open.
		if (m_Login_Toggle.isOn)
		{
			GameInformation.IsAgreementDone = true;
			Skip.SaveSkip();
			this.gameObject.SetActive(false);
		}
		else
		{
			Warning.SetActive(true);
		}
	}
	
	public void OnPushMessageToggleChange()
	{
		if (m_PushMsg_Toggle.isOn)
        {
			FirebaseMessaging.Subscribe("AstraPush");
		}
        else
        {
			FirebaseMessaging.Unsubscribe("AstraPush");
		}
	}

	/// <summary>
	/// Subscribes when the panel is enabled, if the push toggle is on.
	/// </summary>
	private void OnEnable()  
	{  
		// Unity calls OnEnable before Start, so this runs ahead of the language setup.
		if (m_PushMsg_Toggle.isOn)
			FirebaseMessaging.Subscribe("AstraPush");
    }  
}
