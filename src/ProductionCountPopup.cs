/*
 * Popup for choosing how many times to process materials. The choice is kept in the static iCount,
 * which MaterialProcessing reads directly; the arrow clicks step it within the SetMinMax limits
 * and refresh the processing screen's count text.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class ProductionCountPopup : ActiveScreen{
	[HideInInspector]
	public static int iCount = 1;//제조 수량
	[SerializeField]
	private Text TitleMsg;//타이틀 멘트
	[SerializeField]
	private Text Counttext;//제조 수량 텍스트

	int MinCount = 1, MaxCount = 10;

	/// <summary>
	/// Also centers the popup and sets its background sprite; it does not clamp the current iCount
	/// to the new limits.
	/// </summary>
	public void SetMinMax(int min, int max) {
		MinCount = min;
		MaxCount = max;

		RectTransform rect = transform.GetComponent<RectTransform> ();
		rect.pivot = new Vector2 (0, 0);
		rect.anchorMin = new Vector2(0.5f, 0.5f);
		rect.anchorMax = new Vector2(0.5f, 0.5f);
		rect.anchoredPosition = new Vector2(0,0);

		transform.GetChild (0).GetChild (0).GetComponent<Image> ().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/backgroundbundle", GameInformation.backgroundBundleVersion, "background 3");
	}

	public void InitTitleMessage(string msg){
		if (msg != null) {
			TitleMsg.text = Localization.Localize (msg);
		}
	}
	
	void Start() {
		Counttext.text = iCount.ToString ();
	}//초기화

	public void OnYesButton()
	{
		// Re-runs OnProductiondifficulty so the insufficiency flags match the new count before the
		// popup closes.
		MaterialProcessing screen = UIScreenManager.Instance.GetActiveScreen("BlacksmithMateriaProcessing") as MaterialProcessing;
		if(screen != null) {
			screen.OnProductiondifficulty(screen.iMaterialKinds);
		}
		OnBack();
		
	}//생산 버튼 클릭시

	public void OnUpArrowClick()
	{//제조 수량 증가
		// Stops at MaxCount; at 10 with a maximum of 10, the count stays 10.
		iCount = (iCount >= MaxCount)?iCount:iCount + 1;//최대 생산량일 때는 리턴
		
		Counttext.text = iCount.ToString();
		MaterialProcessing screen = UIScreenManager.Instance.GetActiveScreen("BlacksmithMateriaProcessing") as MaterialProcessing;
		if(screen != null) {
			screen.CountTextUpdate();
		}
	}
	
	public void OnDownArrowClick()
	{//제조 수량 감소
		iCount = (iCount <= MinCount)?iCount:iCount - 1;//최소 수량일 때 리턴
		
		Counttext.text = iCount.ToString();
		
		MaterialProcessing screen = UIScreenManager.Instance.GetActiveScreen("BlacksmithMateriaProcessing") as MaterialProcessing;
		if(screen != null) {
			screen.CountTextUpdate();
		}
	}
}
