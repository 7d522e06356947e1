/*
 * Runs the blacksmith's material processing screen. The player picks one of three material kinds
 * and sees how many of that material they own against the amount needed for the chosen production
 * count. After a confirmation, the code posts a request to a server and plays Spine success
 * effects. OnProductiondifficulty is the central refresh: it looks up the inventory slot, fills
 * the count text and sets the two insufficiency flags that OnMakingButtonClick checks. The
 * production count lives in the static ProductionCountPopup.iCount, which the count popup changes.
 * making_ing is set when a request starts and cleared at the end of SuccessFailedDelay; while it
 * is set, every button handler returns early.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Spine.Unity;
using Spine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;


public class MaterialProcessing : ActiveScreen 
{
	public Image ItemImage;
	public Text ItemCountText, NewItemCountText;
	public Image[] ButtonImage;
	public Text ProcessingText;
	public Image NextItemImage;
	[HideInInspector]
	public int iMaterialKinds;
	private int iProductionCount = 0;
	/// <summary>
	/// Inventory slot of the selected material, or null when the player has none. Only
	/// OnProductiondifficulty sets it, and the request coroutines read its ID and count.
	/// </summary>
	InventorySlot slot;
	public GameObject NoticeScreen;
	public Text NoticeText;
	public Image newItemSprite;
	public Text newItemCount;
	public Text ExplanationText;
	[SerializeField] private SkeletonAnimation successFailed;
	[SerializeField] private SkeletonAnimation skeletonAnimation;
	/// <summary>
	/// Makes sure SuccessFailedDelay starts only once per processing, whichever of the background
	/// tap or AnimationProcessing's timeout comes first.
	/// </summary>
	bool isAlreadyPressAnimationBackground = false;
	/// <summary>
	/// Set by OnProductiondifficulty: No_Material means no slot was found, and
	/// Maaterial_Insufficient_Number means the owned count is below max times the production count,
	/// which is also true when there is no slot.
	/// </summary>
	private bool Maaterial_Insufficient_Number = false, No_Material = false;
	/// <summary>
	/// Material ID matched against material_EquipmentID when the slot is looked up.
	/// </summary>
	private int id;
	/// <summary>
	/// Busy flag for a running processing request, checked at the top of every handler.
	/// </summary>
	private bool making_ing;
	//	대장간 제조 관련 변수들
	private int Iron_Max = 100, Mithril_Max = 100, Orichalcone_Max = 100;
	
	/// <summary>
	/// Chooses which branch SuccessFailedDelay plays; only "Success" and "Failed" are handled, and
	/// any other value skips the animation change.
	/// </summary>
	[SerializeField]
	private string successFailedName = "Success";
	/// <summary>
	/// Units needed per production for the selected kind, copied from the per-kind maxima. The
	/// requirement shown and checked is max times ProductionCountPopup.iCount, so 100 × 3 = 300.
	/// </summary>
	private int max = 1;
	
	void Start() 
	{
		NoticeScreen.SetActive (false);
		// Places the panel at a fixed local position and lets SettingLocation position the back
		// button, which is the second child.
		GetComponent<RectTransform>().localPosition = new Vector3(-316, -36, -200);
		SettingLocation.BackButtonlocation(transform.GetChild(1).GetComponent<RectTransform>());
		ItemImage.color = Color.clear;
		// Selects the first kind, so the slot, counts and flags are filled before any button can
		// be pressed.
		OnProductiondifficulty (1);
		making_ing = false;
		string temp = Localization.Localize("You can process materials to obtain higher quality materials.");
		// Wraps a phrase of the localized explanation in a green rich-text color tag.
		temp = temp.Replace("상위 등급", "<color=#00FF00FF>상위등급</color>");
		ExplanationText.text = temp;
		ProcessingText.text = string.Format("{0} {1}",ProductionCountPopup.iCount.ToString(), Localization.Localize("Count"));
	}//	초기화

	/// <summary>
	/// Refreshes only the count texts after the popup changes iCount. The red/green color and the
	/// insufficiency flags stay as last set until OnProductiondifficulty runs again. The catch
	/// covers a null slot by showing 0 owned.
	/// </summary>
	public void CountTextUpdate( ) {
		try {
			ProcessingText.text = string.Format("{0} {1}", ProductionCountPopup.iCount.ToString(),Localization.Localize("Count"));
			ItemCountText.text = string.Format("{0} / {1}", slot.MaterialItemData.materialCount, max * ProductionCountPopup.iCount);
			NewItemCountText.text = ProductionCountPopup.iCount.ToString();
		}catch {
			ProcessingText.text = string.Format("{0} {1}", ProductionCountPopup.iCount.ToString(),Localization.Localize("Count"));
			ItemCountText.text = string.Format("{0} / {1}", 0, max * ProductionCountPopup.iCount);
			NewItemCountText.text = ProductionCountPopup.iCount.ToString();
		}
	}

	/// <summary>
	/// Closes this screen and re-shows the lobby, blacksmith, inventory and back panels, then
	/// reopens the blacksmith's accessory menu.
	/// </summary>
	public override void OnBack()
	{
		InventorySystemScreen.m_bMessagePopupWindow = false;
		InventorySystemScreen currentScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		// Hides the first child image of the inventory panel, as the request coroutines also do.
		currentScreen.transform.GetChild(0).GetComponent<Image>().enabled = false;
		base.OnBack();
		
		gameObject.transform.gameObject.SetActive(false);
		
		UIScreenManager.Instance.Show("LobbyHUDPanel", string.Empty, -1);
		UIScreenManager.Instance.Show("BlacksmithPanel", string.Empty, -1);
		UIScreenManager.Instance.Show("InventorySystemPanel", string.Empty, -1);
		UIScreenManager.Instance.Show("BackPanel", string.Empty, -1);
		
		BlacksmithScreen blackScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;
		blackScreen.OnClickAccessoryMenu();
	}//종료

	/// <summary>
	/// Selects a material kind and rebuilds the display and flags from the inventory. A value
	/// outside 1 to 3 leaves id and max as they were for the previous selection.
	/// </summary>
	public void OnProductiondifficulty(int value)
	{
		
		if(making_ing == true)
			return;//중복 실행 시 리턴
		
		// Brightens the button at index value - 1 and dims the others; for example, value 2 lights
		// index 1.
		for(int i = 0; i < 3; i++)
		{
			if(value - 1 == i)
				ButtonImage[i].color = new Color(1, 1, 1, 1);//버튼 이미지 밝게 주기
			else
				ButtonImage[i].color = new Color(0.5f, 0.5f, 0.5f, 1);//버튼 이미지 어둡게 주기
			ButtonImage[i].transform.GetChild(0).GetComponent<Text>().fontSize = Localization.GetFontSize ();
		}
		ItemImage.sprite = null;
		iMaterialKinds = value;
		//선택한 버튼에 따라 재료별 데이터 로우로 바꿔주기
		switch (iMaterialKinds) {
		case 1:
			id = 357;
			max = Iron_Max;
			// NextItemImage shows the higher-grade product of the selected kind.
			NextItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Unique Iron Ore");
			break;
		case 2:
			id = 358;
			max = Mithril_Max;
			NextItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Unique Mithril");
			break;
		case 3:
			id = 359;
			max = Orichalcone_Max;
			NextItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Unique orihalcon");
			break;
		default:
			break;
		}
		try{
			slot = null;
			
			// List.Find returns null when no slot matches, so the next line throws and control
			// moves to the catch block.
			slot = InventoryDataHandler.Instance.MaterialInventorySlot.Find(x=>x.MaterialItemData.material_EquipmentID == id);
			//확인할 슬롯
			
			
			ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, slot.MaterialItemData.materialName);
			//재료에 대한 이미지 ,이름 ,knd
			ItemImage.color = Color.white;
			ItemCountText.text = string.Format("{0} / {1}",slot.MaterialItemData.materialCount, max * ProductionCountPopup.iCount);
			NewItemCountText.text = ProductionCountPopup.iCount.ToString();
			
			//현재 필요 재료수보다 가지고 있는 재료가 부족할 때
			if(slot.MaterialItemData.materialCount < (max * ProductionCountPopup.iCount))
			{
				//그림자 씌우기
				ItemImage.color = ReadOnlyValue.Outcolor;
				ItemCountText.text = string.Format("{0} / {1}",slot.MaterialItemData.materialCount, max * ProductionCountPopup.iCount);
				ItemCountText.color = Color.red;
				
				// For example, max 100 and iCount 3 need 300; owning 250 shows "250 / 300" in red,
				// dims the image and makes OnMakingButtonClick show the error instead of the
				// confirmation.
				Maaterial_Insufficient_Number = true;
				No_Material = false;
				
			}
			else
			{
				Maaterial_Insufficient_Number = false;
				No_Material = false;
				
				ItemImage.color = Color.white;
				ItemCountText.text = string.Format("{0} / {1}",slot.MaterialItemData.materialCount, max * ProductionCountPopup.iCount	);
				ItemCountText.color = Color.green;
			}
		}
		catch 
		{
			// No slot, or a failed lookup: shows the base material sprite with 0 owned and sets
			// both flags, so processing is refused.
			switch (iMaterialKinds) {
			case 1:
				id = 357;
				ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Iron Ore");
				break;
			case 2:
				id = 358;
				ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Mithril");
				break;
			case 3:
				id = 359;
				ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "orihalcon");
				break;
			default:
				break;
			}
			ItemImage.color = ReadOnlyValue.Outcolor;
			ItemCountText.text = string.Format("{0} / {1}", 0, max * ProductionCountPopup.iCount);
			ItemCountText.color = Color.red;
			Maaterial_Insufficient_Number = true;
			No_Material = true;
		}
	}//재료 버튼 클릭시 재료별 이미지,이름,카운트 바꿔주기

	/// <summary>
	/// Opens the count popup limited to 1 to 10; its Yes button calls back into
	/// OnProductiondifficulty.
	/// </summary>
	public void OnMultyCountButtonClick()
	{
		if(making_ing == true)
			return;//중복 실행 시 리턴
		UIScreenManager.Instance.Show("MultyProductionCountPopup", string.Empty, -1);
		ProductionCountPopup Bscreen = UIScreenManager.Instance.GetActiveScreen("MultyProductionCountPopup") as ProductionCountPopup;
		Bscreen.InitTitleMessage("Set Production Count");
		Bscreen.SetMinMax(1, 10);
	}//멀티 생산량 수 버튼 클릭 시

	/// <summary>
	/// Does not start processing itself. After the checks pass, it only opens the yes/no panel with
	/// IsMaterialProcessing set.
	/// </summary>
	public void OnMakingButtonClick()
	{
		if(making_ing == true)
			return;//중복 실행 시 리턴
		if(No_Material == true || Maaterial_Insufficient_Number == true)
		{
			// The flags come from the last OnProductiondifficulty call and are not recomputed
			// here.
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen errorscreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			errorscreen.InitializeMessage("Insufficient material.");//메시지 출력
		}
		else if(!InventoryDataHandler.Instance.InventoryFullCheck(InventoryDataHandler.InventoryType.MATERIAL, 0)) 
		{
			//재료의 이름이 없으면 예외처리
			if(slot.MaterialItemData.materialName == null)
				return;
			
			//최대값이 없으면 리턴
			if(max == 0)
				return;
			
			//현재 필요 재료수보다 가지고 있는 재료가 부족할 때
			if(slot.MaterialItemData.materialCount < (max * ProductionCountPopup.iCount))
				return;
			
			// Kind name substituted into the confirmation message.
			string MaterialName = string.Empty;
			switch(iMaterialKinds)
			{
			case 1:
				MaterialName = "Iron Ore";
				break;
			case 2:
				MaterialName = "Mithril";
				break;
			case 3:
				MaterialName = "Orichalcone";
				break;
			}
			UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
			DynamicYesNoConfirmationScreen yesnoScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
			yesnoScreen.IsMaterialProcessing = true;
			
			// Edits the localized text in place: the count token is wrapped in a green tag, the
			// word Material is replaced by the kind name, and the count is substituted. The label
			// therefore needs rich text enabled.
			string strText = Localization.Localize("Do you want to create 0 times?");
			strText = strText.Replace("0회", "<color=#00FF00FF>0회</color>");
			strText = strText.Replace("Material", MaterialName);
			strText = strText.Replace("0회", ProductionCountPopup.iCount.ToString()+"회");
			yesnoScreen.MessageLabel.supportRichText = true;
			yesnoScreen.MessageLabel.text = strText;
		}
	}//제조 버튼 클릭 시

	/// <summary>
	/// Hides the result notice shown by SuccessFailedDelay.
	/// </summary>
	public void OnCloseNoice()
	{
		NoticeScreen.SetActive (false);
	}

	//	최신버전 업데이트 지연 대비 
	public IEnumerator MakingMaterial()
	{
		// Entry point for a processing request. ReadOnlyValue.LocalServer picks the request
		// variant, and this coroutine finishes only after that variant and its animation wait
		// finish.
		if (ReadOnlyValue.LocalServer) {
			yield return StartCoroutine (renew_MakingMaterial ());
		} else {
			yield return StartCoroutine (OLD_MakingMaterial ());
		}
	}

	/// <summary>
	/// Sends uuid, count and the material's ID and owned count. The callback builds the result
	/// display from the selected kind and iCount. making_ing stays true until SuccessFailedDelay
	/// clears it.
	/// </summary>
	IEnumerator renew_MakingMaterial() {
		if (making_ing == true)
			yield break;
		making_ing = true;
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string Potions_Url = "https://www.belretor.com/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/renew_GetMakingMaterial.php";
		WWWForm Material_From = new WWWForm();
		Material_From.AddField("uuid", GameInformation.UserUniqueID);
		Material_From.AddField("count", ProductionCountPopup.iCount);
		Material_From.AddField("materialid", slot.MaterialItemData.material_EquipmentID);
		Material_From.AddField("materialcount", slot.MaterialItemData.materialCount);
		WWWUtility mutility = new WWWUtility ();
		// The callback returns null when the display setup succeeded, or the caught exception
		// otherwise, and hands it back to CreateWWW.
		yield return StartCoroutine (mutility.CreateWWW (Potions_Url, Material_From, (string EchoData) => {
			try {
				switch (iMaterialKinds) {
				case 1: 
					newItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Unique Iron Ore");
					break;
				case 2: 
					newItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Unique Mithril");
					break;
				case 3: 
					newItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Unique orihalcon");
					break;
				default: 
					break;
				}
				InventorySystemScreen currentScreen = UIScreenManager.Instance.GetActiveScreen ("InventorySystemPanel") as InventorySystemScreen;
				currentScreen.transform.GetChild (0).GetComponent<Image> ().enabled = false;
				// Cleared before SuccessFailedDelay re-initializes the inventory materials tab.
				InventoryDataHandler.Instance.FirstLoadMaterial = false;

				newItemCount.text = ProductionCountPopup.iCount.ToString ();
				// The parent is activated as well, because a child object stays hidden under an
				// inactive parent.
				successFailed.transform.parent.gameObject.SetActive (true);
				successFailed.gameObject.SetActive (true);
				successFailed.timeScale = 1;
				SoundManager.Instance.PlaySFX ("StoneCraftSuccess", false, 0f, 1f, -1f);
				successFailed.AnimationName = "Enhancement light effects";
				return null;
			} catch (System.Exception e) {
				return e;
			}
		}, false, true));
		yield return StartCoroutine (AnimationProcessing ());
	}
	/// <summary>
	/// Older request variant: sends idnum, chargen, a codec made by an MD5 of the user number, the
	/// character and the loading screen key, and the same count and material fields.
	/// </summary>
	IEnumerator OLD_MakingMaterial()
	{
		if(making_ing == true)
			yield break;//중복 실행 시 리턴
		///	중복 클릭 방지 값
		making_ing = true;
		///	codec 은 idnum과 chargen 을 합쳐서 암호화 한 결과 값입니다.
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		//1: iron
		//2: mirsil
		//3: Orichalc
		
		string Potions_Url = "https://www.belretor.com/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/GetMakingMaterial.php";;
		WWWForm Material_From = new WWWForm();
		Material_From.AddField("idnum", GameInformation.UserIDRandNumber);
		Material_From.AddField("chargen", GameInformation.CharacterPlayer);
		Material_From.AddField("codec", code);
		Material_From.AddField("count", ProductionCountPopup.iCount);
		Material_From.AddField("materialid", slot.MaterialItemData.material_EquipmentID);
		Material_From.AddField("materialcount", slot.MaterialItemData.materialCount);
		WWW wwwMaterial = new WWW(Potions_Url, Material_From);
		
		yield return null;
		
		// Polls each frame until the request completes.
		while(!wwwMaterial.isDone)
			yield return wwwMaterial.Get;
		if(wwwMaterial.error!=null)
		{
			yield return StartCoroutine(MakingMaterial());
			making_ing = false;
			yield break;
		}//서버 통신 오류 시 예외처리(다시 버튼클릭으로 돌아감.)
		Debug.Log(wwwMaterial.text);
		
		switch(iMaterialKinds)
		{
		case 1: 
			newItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Unique Iron Ore");
			break;
		case 2: 
			newItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Unique Mithril");
			break;
		case 3: 
			newItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, "Unique orihalcon");
			break;
		default: 
			break;
		}

		InventorySystemScreen currentScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		currentScreen.transform.GetChild(0).GetComponent<Image>().enabled = false;
		
		InventoryDataHandler.Instance.FirstLoadMaterial = false;

		newItemCount.text = ProductionCountPopup.iCount.ToString();
		successFailed.transform.parent.gameObject.SetActive(true);
		successFailed.gameObject.SetActive(true);
		successFailed.timeScale = 1;
		// Waits one frame between activating the effect and starting its animation.
		yield return null;
		
		SoundManager.Instance.PlaySFX("StoneCraftSuccess", false, 0f, 1f, -1f);
		successFailed.AnimationName = "Enhancement light effects";
		
		yield return StartCoroutine(AnimationProcessing());
		making_ing = false;
		
	}//재료 조합 시 보내는 값.

	/// <summary>
	/// Waits for the length of the effect animation, read from the skeleton data, then goes on to
	/// the result unless the player already tapped the background to skip.
	/// </summary>
	IEnumerator AnimationProcessing() {
		yield return new WaitForSeconds(successFailed.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);
		if(!isAlreadyPressAnimationBackground) {
			OnAnimationBackgroundButtonClick();
		}
	}
	
	/// <summary>
	/// Shows the result: plays either the success glow and success animation or the failed one,
	/// then shows the notice and waits 0.5 s. It then reloads the inventory materials tab, hides
	/// the effect objects, clears making_ing and re-runs OnProductiondifficulty so the counts
	/// reflect the consumed material.
	/// </summary>
	IEnumerator SuccessFailedDelay()
	{
		if (successFailedName.Equals("Success")){
			skeletonAnimation.gameObject.SetActive(true);
			skeletonAnimation.AnimationName = null;
			skeletonAnimation.timeScale = 1f;
			yield return null;
			
			skeletonAnimation.AnimationName = "success glow";
			
			// Speeds the effect up fourfold before it switches to the success animation.
			successFailed.timeScale = 4f;
			yield return null;
			
			successFailed.AnimationName = "success";
		}
		else if (successFailedName.Equals("Failed")){
			successFailed.timeScale = 2f;
			yield return null;
			
			successFailed.AnimationName = "failed";
		}
		isAlreadyPressAnimationBackground = false;
		NoticeScreen.SetActive(true);
		NoticeText.supportRichText = true;
		NoticeText.text = Localization.Localize("Material processing succeeded.").Replace("성공", "<color=#00FF00FF>성공</color>");
		yield return new WaitForSeconds(0.5f);
		//딜레이 주기 ( 애니메이션 길이 만큼 )
		InventorySystemScreen currentScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		InventoryDataHandler.Instance.FirstLoadMaterial = false;
		// GetActiveScreen combined with the as cast yields null when the inventory panel is not
		// active, so the reload is then skipped.
		if(currentScreen != null)
			yield return StartCoroutine(currentScreen.InitializeMaterialsTab(false,false));
		//씬 로딩 처리
		
		successFailed.AnimationName = null;
		// Hides the parent's first child, the effect and the parent, undoing the activation done
		// when the request finished.
		successFailed.transform.parent.GetChild(0).gameObject.SetActive(false);
		successFailed.gameObject.SetActive(false);
		successFailed.transform.parent.gameObject.SetActive(false);
		making_ing = false;
		
		// Recomputes the counts and flags for the same kind after the inventory has changed.
		OnProductiondifficulty(iMaterialKinds);
	}

	/// <summary>
	/// Background tap handler. The flag lets only the first of this tap and AnimationProcessing's
	/// call start SuccessFailedDelay.
	/// </summary>
	public void OnAnimationBackgroundButtonClick() {
		if(!isAlreadyPressAnimationBackground) {
			isAlreadyPressAnimationBackground = true;
		}else {
			return;
		}
		StartCoroutine(SuccessFailedDelay());
	}
	
	/// <summary>
	/// The back-button path runs the base handling and then the same teardown as OnBack.
	/// </summary>
	public override void OnBackButtonRun()
	{
		base.OnBackButtonRun();
		OnBack();
	}
}
