/*
 * Lets the player type a coupon code and forces it to upper case as it is entered. On click it
 * posts the code with the user's unique id to the server and shows a message popup for the result
 * codes it knows.
 */
using encode;
using SimpleJSON;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CouponLobbyOptionScreen : MonoBehaviour
{
	private const int FONT_SIZE = 20;

	public GameObject m_pObjInputField;

	public GameObject m_pObjInputButton;

	public InputField m_pInputField;

	public Button m_pInputButton;

	private readonly string[] EXAMPLE_COUPON_NUMBER = new string[]
    {
        "ax12s1D1",
        "kL10213"
    };

    private string[] couponMessage = new string[]
    {
        "메일함을 확인해주세요"
        , "유효 기간이 지나 사용할 수 없는 쿠폰입니다."
        , "동일한 종류의 쿠폰은 한번만 사용할 수 있습니다."
        , "잘못된 쿠폰 번호입니다.\n쿠폰 번호를 확인해주세요"
        , "이미 사용한 쿠폰입니다.\n 쿠폰번호를 확인해주세요"
    };

    public void Init()
	{
		// Must be called before typing for the upper-case conversion to apply.
		m_pInputField.onValueChanged.AddListener(Upper);
	}

	private void Upper(string str)
	{
		m_pInputField.text = str.ToUpper();
	}

	public void OnClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		StartCoroutine(CorLoadCoupon());
	}

	public IEnumerator CorLoadCoupon()
	{
		string url = "https://www.game-server.example/DatabasePhp/Mail/renew_Input_CouponNumber.php";
		encode.CEncryption cEncryption = new encode.CEncryption();
		WWWForm form = new WWWForm();

		form.AddField("uuid", GameInformation.UserUniqueID);
		form.AddField("couponNO", m_pInputField.text);

		WWWUtility wwwUtility = new WWWUtility();
		yield return StartCoroutine(wwwUtility.CreateWWW(url, form, (EchoData) =>
		{
			try
			{
				JSONNode node;
				int message = JSON.Parse(EchoData, "coupon", out node);
				if (message == 1)
				{
					DynamicErrorScreen pop = UIScreenManager.Instance.Show("DynamicErrorPanel") as DynamicErrorScreen;
					pop.InitializeMessage(couponMessage[0]);
				}
				else if (message <= -139 && message >= -141)
				{
					DynamicErrorScreen pop = UIScreenManager.Instance.Show("DynamicErrorPanel") as DynamicErrorScreen;
					// Maps the code to a message index: -139 gives 4, -140 gives 3 and -141 gives
					// 2.
					pop.InitializeMessage(couponMessage[message + 143]);
				}
				else
				{
					// Other codes are returned as an exception carrying the text from ErrorString,
					// while a null return means the result was handled.
					return new Exception(wwwUtility.ErrorString(message));
				}
				return null;
			}
			catch (Exception _e)
			{
				// A parse failure is returned to WWWUtility instead of being thrown.
				return _e;
			}
		}, false, true));
	}

}
