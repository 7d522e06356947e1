using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*	Description:	This class is for premium companion features */
public class CollectionPremiumScreen : ActiveScreen {

	/*	These are for getting the original list of companions in the server. These lists won't be editted or changed*/
	string[] CompanionNameOrig;
	int[] totalCompanionStarOrig;
	string[] CompanionStageOrig;
	/*	These are for rearranging the original list being copied. These temporary lists rearranges the companions
	 * 	from highest star to lowest star and also from highest stage to lowest stage*/
	List<string> CompanionNameTemp;
	List<int> totalCompanionStarTemp;
	List<string> CompanionStageTemp;
	[SerializeField] public List<string> companionNameDescendingOrder = new List<string> ();
	List<int> companionStarDescendingOrder = new List<int>();
	List<int> companionOrderIndex = new List<int>();
	[SerializeField] List<string> companionStageDescendingOrder = new List<string>();
	/*	Checks if the player has the companion */
	List<bool> hasCompanion;
	/*	Checks if the companion is first on the list/container */
	List<bool> isCompanionFirst;
	/*	Checks if the companion is last on the list/container */
	List<bool> isCompanionLast;

	/*	Currencies */
	[SerializeField] Text goldValueLabel, gemValueLabel, staminaValueLabel;

	/*	Companion Name for 9 containers */
	[SerializeField] Text[] companionName;
	/*	Companion Grade for 9 containers */
	[SerializeField] GameObject[] companionGrade;	
	/*	Companion GameObject for 9 containers */
	[SerializeField] GameObject[] companionParent;
	/*	Companion Fragment Amount for 9 container */
	[SerializeField] Text[] companionAmountLabel;
	/*	Companion Fragment Amount for 9 container */
	[SerializeField] int[] companionAmount;
	/*	Companion Requirement from owned fragment */
	[SerializeField] GameObject[] companionRequirement;
	/*	Companion Star Requirement for selection */
	[SerializeField] GameObject[] companionStarRequirement;
	/*	Companion Selection Animation */
	[SerializeField] GameObject[] companionSelectAnim;
	/*	Premium Companion Skill Preview */
	[SerializeField] GameObject[] premiumSkillPreviewButton;
	/*	Navigation Label to determind how many companions were obtained */
	[SerializeField] GameObject totalCompObtained;
	[SerializeField] GameObject starFilterLabel;
	/*	Array of string containing required stages for the companions */
	string[] companionStageAvailable;
	/*	Container for the stages */
	[SerializeField] string[] xStages;
	/*	Companion Requirement Container */
	[SerializeField] GameObject companionReqArea;
	/*	Controls the value of container to display, which happens to be the index of
	 * 	the companions to display and it's preceding index to display */
	int companionCountToDisplay;
	/*	Parallel navigation for the first container value */
	int companionCountToDisplay2;
	/*	Count the total number of obtained companion */
	int totalCompanionObtainedCount;
	/*	Holds the index of the first element */
	[SerializeField] int firstElementIndex;
	/*	Holds the index of the last element */
	[SerializeField] int lastElementIndex = 8;
	/*	Used check whether to continue to the next element */
	bool stopScrollLeft, stopScrollRight;
	/*	Star filter index */
	int currentStarFilter = 6;
	/*	Stage required by the selected companion */
	[SerializeField] int stageAvail;

	public int StageAvail{ get{ return stageAvail; } set{ stageAvail = value; } }
	public int CompanionCountToDisplay { get{ return companionCountToDisplay; } set{ companionCountToDisplay = value; } }
	public int CompanionCountToDisplay2 { get{ return companionCountToDisplay2; } set{ companionCountToDisplay2 = value; } }
	public int FirstElementIndex { get{ return firstElementIndex; } set{ firstElementIndex = value; } }
	public int LastElementIndex { get{ return lastElementIndex; } set{ lastElementIndex = value; } }
	public bool StopScrollLeft { get{ return stopScrollLeft; } set{ stopScrollLeft = value; } }
	public bool StopScrollRight { get{ return stopScrollRight; } set{ stopScrollRight = value; } }
	public bool isPremiumContentOnly = false;

	public int counter = 0;
	
	/// <summary>
	/// Shows the loading panel before the request starts. Collection closes it once a non-error
	/// reply arrives.
	/// </summary>
	public override void Show ()
	{
		base.Show();
		UIScreenManager.Instance.Show ("LoadingWindowPanel2");
		StartCoroutine (Collection ());
	}

	/// <summary>
	/// Load Companion from database.
	/// 
	/// </summary>
	/// <returns>The collection.</returns>
	public IEnumerator Collection(){
		
		
		
		string load_Collectibles_Url = "https://www.gameserver.example/DatabasePhp/Collectibles/CompanionPremium.php";

		// The request carries a hash of user id, character and key so the server can match the
		// reply to this player.
		var code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + 
		                                  timerLoadingScreen.key_val);
		
		WWWForm CollectiblesData_Form = new WWWForm ();	
		CollectiblesData_Form.AddField ("idnum", GameInformation.UserIDRandNumber );
		CollectiblesData_Form.AddField ("chargen", GameInformation.CharacterPlayer );
		CollectiblesData_Form.AddField ("codec", code);

		WWW load_collectibles_post = new WWW (load_Collectibles_Url, CollectiblesData_Form);
		
		yield return load_collectibles_post;

		// A transport error restarts the whole request after a 3 s pause. This run ends once the
		// restarted run has finished.
		if (load_collectibles_post.error != null) {
			yield return new WaitForSeconds(3f);
			yield return StartCoroutine(Collection());
			yield break;
		}

		// A reply of exactly "err" shows an error panel and leaves every companion list untouched.
		if (load_collectibles_post.text == "err") {
			UIScreenManager.Instance.Show("DynamicErrorPanel",string.Empty,-1);
			DynamicErrorScreen _screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;	
			_screen.InitializeMessage("Error");
			yield break;
		}
		else{
			// The reply has three '+'-separated parts. The first holds comma-separated names and
			// the second comma-separated star counts, parsed with int.Parse, so any non-numeric
			// entry throws. The third holds per-companion stage lists separated by '.', with each
			// list comma-separated. For example, "A,B+5,3+2,7.4" gives A with 5 stars and stages
			// "2,7", and B with 3 stars and stage "4".
			LoadingWindowScreen _screen =  UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;	
			if (_screen != null) {
				_screen.OnBack ();
			}
		}

		/*Names of all existing companions splitted by commas*/
		CompanionNameOrig = new string[load_collectibles_post.text.Split ('+') [0].Length];
		/*Sum of total stars of all existing companions splitted by commas*/
		totalCompanionStarOrig = new int[load_collectibles_post.text.Split ('+') [1].Length];
		/*Stage of all existing companions splitted by commas*/
		CompanionStageOrig = new string[load_collectibles_post.text.Split ('+') [2].Length];
		/*Filling up the box to contain the names of all companions in the collectibles database*/
		CompanionNameOrig = load_collectibles_post.text.Split ('+') [0].Split (',');
		/*Filling up the box to contain the stars of all companions in the collectibles database*/
		totalCompanionStarOrig = System.Array.ConvertAll (load_collectibles_post.text.Split ('+') [1].Split (','), int.Parse);
		/*Filling up the box to contain the required stages of all companions in the collectibles database*/
		CompanionStageOrig = load_collectibles_post.text.Split ('+') [2].Split ('.');

		/*Copies the contents of CompanionNameOrig to CompanionNameTemp*/
		CompanionNameTemp = new List<string> (CompanionNameOrig.ToList ());
		/*Copies the contents of totalCompanionStarOrig to totalCompanionStarTemp*/
		totalCompanionStarTemp = new List<int> (totalCompanionStarOrig.ToList ());
		/*Copies the contents of CompanionStageOrig to CompanionStageTemp*/
		CompanionStageTemp = new List<string> (CompanionStageOrig.ToList ());

		/* Initialization of hasCompanion*/
		hasCompanion = new List<bool> ();
		companionNameDescendingOrder.Clear ();
		companionStarDescendingOrder.Clear ();
		companionStageDescendingOrder.Clear ();
		totalCompanionObtainedCount = 0;
		
		/*Fills up the contents of companionNameDescendingOrder. Reversed loop is done purposely to maintain the 
		 * Descending order in Star sorting*/
		for(int i = CompanionNameTemp.Count - 1; i >= 0; i--)
		{
			// Walking from the last index down means RemoveAt(i) never shifts the entries still to
			// be visited. It also keeps index i aligned with totalCompanionStarOrig.
			companionOrderIndex.Add (i);
			// Only FULL inventory slots count as owned. The first name match is enough to move the
			// companion to the front.
			for(int j = 0; j < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; j++)
			{
				if(PetInventoryDataHandler.Instance.PetInventorySlotList[j].PetSlotState == PetInventorySlot.SlotState.FULL)
				{
					if(PetInventoryDataHandler.Instance.PetInventorySlotList[j].PetItemData.petName.Equals(CompanionNameTemp[i]))
						{
						// Owned companions are appended first, so every index below
						// totalCompanionObtainedCount has hasCompanion true.
						companionNameDescendingOrder.Add (CompanionNameTemp[i]);
						companionStarDescendingOrder.Add (totalCompanionStarOrig[i]);
						companionStageDescendingOrder.Add (CompanionStageTemp[i]);

						CompanionNameTemp.RemoveAt (i);
						totalCompanionStarTemp.RemoveAt (i);
						CompanionStageTemp.RemoveAt (i);

						hasCompanion.Add (true);
						totalCompanionObtainedCount++;

						// Stops at one match so a companion held in several slots is listed once.
						break;
					}
				}
			}
		}

		/*Fills up the contents of companionNameDescendingOrder. Reversed loop is done purposely to maintain the 
		 * Descending order in Star sorting for companions that we don't have in our inventory*/
		for(int k = CompanionNameTemp.Count - 1; k >= 0; k--)
		{
			// Companions not owned follow the owned ones, also in reverse server order. The four
			// lists stay parallel by index.
			companionNameDescendingOrder.Add (CompanionNameTemp[k]);
			companionStarDescendingOrder.Add (totalCompanionStarTemp[k]);
			companionStageDescendingOrder.Add (CompanionStageTemp[k]);
			
			hasCompanion.Add (false);
		}

		/*	Initialization of companionAmoung */
		companionAmount = new int[companionNameDescendingOrder.Count];

		/*	Fills up the contents of companionAmount */
		for(int l = 0; l <= companionNameDescendingOrder.Count -1 ; l++){
			// Counts every FULL slot holding this companion, so duplicates raise the amount shown
			// as "X n".
			for(int j = 0; j <  PetInventoryDataHandler.Instance.PetInventorySlotList.Count; j++)
			{
				if(PetInventoryDataHandler.Instance.PetInventorySlotList[j].PetSlotState == PetInventorySlot.SlotState.FULL)
				{
					if(PetInventoryDataHandler.Instance.PetInventorySlotList[j].PetItemData.petName.Equals(companionNameDescendingOrder[l]))
					{
						companionAmount[l]++;
					}
				}
			}
		}

		// Draws the first page only after all parallel lists and amounts are filled.
		StartCoroutine (InitializeCompanion ());
	}
	
	#region Main Methods

	public override void OnBack ()
	{		
		base.OnBack ();
	}

	/// <summary>
	/// Fill in the currency details.
	/// 
	/// Currently based on the Local Game Information
	/// </summary>
	public void InitializeCurrencies(){
		goldValueLabel.text = GameInformation.PlayerGold.ToString ();
		gemValueLabel.text = GameInformation.PlayerGem.ToString ();
		staminaValueLabel.text = "0";
	}

	/// <summary>
	/// This method loads the companion
	/// </summary>
	public IEnumerator InitializeCompanion()
	{
		/*	Destroy already loaded companions when scrolling */
		DestroyCompanion();
		/*	Reset already loaded companions when scrolling */
		ResetGrade();/*	Reset companion grade */
		ResetName();/*Reset companion name */
		ResetActiveSelection ();/*Resets Active Animation Selection */
		ResetPremiumButtons();

		ResetStarGradeReq ();

		// Draws three consecutive companions starting at companionCountToDisplay, one per
		// container.
		for(int a = 0; a < 3; a++){
			// Near the end of the list fewer than three remain, and those containers stay cleared
			// by the resets above.
			if(companionNameDescendingOrder.Count > companionCountToDisplay + a){
				// Owned companions get an animated prefab. Others get a dimmed sprite on the
				// container's Image.
				if(hasCompanion[companionCountToDisplay + a]){
					GameObject abAnimObj = Instantiate(AssetBundleLoader.Instance
					                                   .GetAssetBundleAnimationPrefab
					                                   ("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", 
					                                    GameInformation.animationPrefabBundleVersion, 
					                                    companionNameDescendingOrder[companionCountToDisplay + a] +"Collection"));
					abAnimObj.GetComponent<Transform> ().SetParent (companionParent[a].transform, false);
				}else{
					companionParent[a].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/companiondimbundle",
					                                                                                              GameInformation.companiondimBundleVersion,
					                                                                                              companionNameDescendingOrder[companionCountToDisplay + a]+ "Dim");
					companionParent[a].GetComponent<Image>().enabled = true;
				}

				companionName[a].text = companionNameDescendingOrder [companionCountToDisplay + a];
				
				// Turns on the first N star children. The grade object needs at least as many
				// children as the star count, and ResetGrade assumes six.
				for(int o = 0; o < companionStarDescendingOrder[companionCountToDisplay + a]; o++){
					companionGrade[a].transform.GetChild (o).gameObject.SetActive(true);
				}

				// The info component sits on the container's parent and is what the click handlers
				// read back.
				CompanionPremiumInfo companionInfo = companionParent[a].transform.parent.gameObject.transform.GetComponent<CompanionPremiumInfo>();
				companionInfo.CompanionIndex = a;
				// Stores one below the chosen stage. OnGoButtonClick treats a negative value as
				// "no stage" and compares the rest with ChangeStageAvail.
				companionInfo.StageAvail = (GetStageForCompanion(companionStageDescendingOrder[companionCountToDisplay + a].ToString())) - 1;
				companionInfo.ContainerIndex = a;
				companionInfo.CompanionName = companionNameDescendingOrder[companionCountToDisplay + a].ToString();
				companionInfo.CompanionStar = companionStarDescendingOrder[companionCountToDisplay + a];

				// Skill preview is offered only for companions with five or more stars.
				if(companionStarDescendingOrder[companionCountToDisplay + a]>=5){
					premiumSkillPreviewButton[a].SetActive(true);
				}else{
					premiumSkillPreviewButton[a].SetActive(false);
				}

				companionAmountLabel[a].text = "X "+ companionAmount[companionCountToDisplay + a].ToString();

				if(a == 0){
					firstElementIndex = companionCountToDisplay + a;
					companionInfo.IsCompanionFirst = true;
				}else if(a == 8){
					lastElementIndex = companionCountToDisplay + a;
					companionInfo.IsCompanionLast = true;
				}
				
			}
		}

		// The obtained count comes from Collection, which counts it afresh on each load.
		totalCompObtained.GetComponent<Text>().text = "Obtained: "+ totalCompanionObtainedCount.ToString();
		yield return 0;
	}
	
	/// <summary>
	/// Clears every container's sprite and its first child so a redraw never stacks two companion
	/// images.
	/// </summary>
	public void DestroyCompanion()
	{
		for( int i = 0; i < companionParent.Length; i++)
		{
			companionParent[i].GetComponent<Image>().sprite = null;
			companionParent[i].GetComponent<Image>().enabled = false;
			if(companionParent[i].transform.childCount > 0)
			{
				// Destroys immediately, so childCount is already zero when the next prefab is
				// parented in the same frame.
				DestroyImmediate(companionParent[i].transform.GetChild(0).gameObject);
			}
		}
	}
	
	public void ResetGrade()
	{
		for( int i = 0; i < companionGrade.Length; i++ )
		{
			for( int ii = 0; ii < 6; ii++)
			{
				companionGrade[i].transform.GetChild( ii ).gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Shows the requirement area and highlights only the chosen container. An index outside the
	/// range leaves all of them off.
	/// </summary>
	public void SetActiveSelection( int selectionAnimObjIndex ){
		companionReqArea.SetActive ( true );
		for(int i = 0; i <= companionSelectAnim.Length - 1; i++){
			companionSelectAnim[i].SetActive( false );
			if(i == selectionAnimObjIndex ){
				companionSelectAnim [i].SetActive (true);
			}
		}
	}

	public void ResetActiveSelection (){
		companionReqArea.SetActive ( false );
		for(int i = 0; i <= companionSelectAnim.Length - 1; i++){
			companionSelectAnim[i].SetActive( false );
		}
	}

	public void ResetName(){
		for (int i = 0; i < companionName.Length; i++) {
			companionName[i].text = null;
		}
	}

	public void ResetPremiumButtons(){
		for(int i = 0; i <= premiumSkillPreviewButton.Length - 1; i++){
			premiumSkillPreviewButton[i].SetActive( false );
		}
	}

	public void OnPremiumCompanionSkillPreview( GameObject compObject ){
		OnBack ();
		UIScreenManager.Instance.Show ("CompanionSkillPreviewPanel");
		
		CompanionPremiumInfo compInfo = compObject.transform.GetComponent<CompanionPremiumInfo>();
		CollectionCompanionSkillPreview _screen = UIScreenManager.Instance.GetActiveScreen("CompanionSkillPreviewPanel") as CollectionCompanionSkillPreview;
		_screen.SetCompanion(compInfo.CompanionName);
		_screen.IsFromPremium = true;
	}

	/// <summary>
	/// Sets the companion requirement
	/// </summary>
	/// <param name="companionStarReq">Companion star req.</param>
	public void SetCompanionRequirement( int companionStarReq ){
		// Each requirement object needs at least companionStarReq children. ResetStarGradeReq
		// clears six.
		for(int i = 0; i <= companionStarRequirement.Length - 1; i++){
			for(int j = 0; j < companionStarReq; j++){
				companionStarRequirement[i].transform.GetChild( j ).gameObject.SetActive( true );
			}
		}
	}

	/// <summary>
	/// Gets the stage for the Companion.
	/// </summary>
	/// <returns>The stage for the Companion.</returns>
	/// <param name="stages">Stages.</param>
	public int GetStageForCompanion(string stages)
	{
		// Picks the last listed stage not above ChangeStageAvail, or the smallest listed stage if
		// none qualifies. With "3,8,15": a ChangeStageAvail of 10 gives 8, and 2 gives 3.
		int stageSelected = GameInformation.ChangeStageAvail;
		string[] stagesToDivide = stages.Split(',');

		// int.Parse throws on an empty or non-numeric entry, for example a stage list with a
		// trailing comma.
		int[] stagesRequired = Array.ConvertAll( stagesToDivide , int.Parse );
		int stageMax = 0;

		for(int i = 0; i <= stagesRequired.Length - 1; i++){
			if(stagesRequired[i] <= stageSelected){
				stageMax = stagesRequired[i];
			}	
		}

		// A listed stage of 0 also leaves stageMax at 0, so the minimum is used in that case too.
		if(stageMax == 0){
			stageMax = stagesRequired.Min();
		}

		return stageMax;
	}

	/// <summary>
	/// Loads the next companion
	/// </summary>
	/// <param name="gameobj">Gameobject.
	/// Parent of the needed elements such as companion image
	/// , color of the the stars and name.</param>
	public void LoadNextElement(GameObject gameobj)
	{		
		/*Get the Child of the gameObject. This is the companion image*/
		DestroyTransferredElement(gameobj.transform.GetChild(0).gameObject);		
		/*Resets the stars of the element*/
		ResetStarTransferredElement(gameobj.transform.GetChild(1).gameObject);		
		
		/*Peek to the next element through the container's index*/
		CompanionPremiumInfo cpParent = gameobj.transform.GetComponent<CompanionPremiumInfo>();
		// The container keeps its index; the display offset moves one step forward and the
		// container draws the companion at its place in the moved view.
		int IndexofElement = cpParent.CompanionIndex;
		cpParent.CompanionIndex = IndexofElement;
		
		if(companionCountToDisplay + IndexofElement >= 0)
		{
			companionCountToDisplay++;
			/*Set the companionImageParent to it's next element counter part*/
			if (hasCompanion[companionCountToDisplay + IndexofElement]) {
				GameObject abAnimObj = Instantiate(AssetBundleLoader.Instance
				                                   .GetAssetBundleAnimationPrefab
				                                   ("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", 
				                                    GameInformation.animationPrefabBundleVersion, 
				                                    companionNameDescendingOrder[companionCountToDisplay + IndexofElement] +"Collection"));
				abAnimObj.GetComponent<Transform> ().SetParent (
					gameobj.transform.GetChild(0).gameObject
					.transform, false);
			}else{
				gameobj.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/companiondimbundle",
				                                                       GameInformation.companiondimBundleVersion,
				                                                       companionNameDescendingOrder[companionCountToDisplay + IndexofElement]+ "Dim");
				gameobj.transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;
			}
			
			/*Loads the color of the stars depending on the index of the companion*/
			for( int j = 0; j < companionStarDescendingOrder[companionCountToDisplay  + IndexofElement] ; j++)
			{
				gameobj.transform.GetChild(1).gameObject.transform.GetChild(j).gameObject.SetActive( true );
			}
			
			/*	Sets the companion name	*/
			gameobj.transform.GetChild(2).gameObject.GetComponent<Text>().text = companionNameDescendingOrder[companionCountToDisplay + IndexofElement];
		}else{
			stopScrollLeft = true;
		}
	}
	
	/// <summary>
	/// Loads the previous companion. Same with LoadNextElement just reversed logic implemetns
	/// </summary>
	/// <param name="gameobj">Gameobject.</param>
	public void LoadPreviousElement(GameObject gameobj)
	{		
		DestroyTransferredElement(gameobj.transform.GetChild(0).gameObject);
		ResetStarTransferredElement(gameobj.transform.GetChild(1).gameObject);

		CompanionPremiumInfo cpParent = gameobj.transform.GetComponent<CompanionPremiumInfo>();
		int IndexofElement = cpParent.CompanionIndex;
		cpParent.CompanionIndex = IndexofElement;
		
		if(companionCountToDisplay + IndexofElement > 0)
		{	
			companionCountToDisplay--;
			if (hasCompanion[companionCountToDisplay + IndexofElement]) {
				GameObject abAnimObj = Instantiate(AssetBundleLoader.Instance
				                                   .GetAssetBundleAnimationPrefab
				                                   ("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", 
				                                    GameInformation.animationPrefabBundleVersion, 
				                                    companionNameDescendingOrder[companionCountToDisplay + IndexofElement] +"Collection"));
				abAnimObj.GetComponent<Transform> ().SetParent (
					gameobj.transform.GetChild(0).gameObject
					       .transform, false);
			}else{
				gameobj.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/companiondimbundle",
				                                                                                                                        GameInformation.companiondimBundleVersion,
				                                                                                                                        companionNameDescendingOrder[companionCountToDisplay + IndexofElement]+ "Dim");
				gameobj.transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;
			}
			for( int j = 0; j < companionStarDescendingOrder[companionCountToDisplay  + IndexofElement] ; j++)
			{
				gameobj.transform.GetChild(1).gameObject.transform.GetChild(j).gameObject.SetActive( true );
			}
			
			gameobj.transform.GetChild(2).gameObject.GetComponent<Text>().text = companionNameDescendingOrder[companionCountToDisplay + IndexofElement];
		}else{
			stopScrollLeft = true;
		}
	}

	void OnTriggerEnter()
	{
		// Leaving for the world map needs an equipped weapon.
		if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY) {
			return;
		}

		// Location flags change only outside battle areas. The loading scene loads in either case.
		if (!GameInformation.InBattleArea) {
			GameInformation.Character_Location = "World Map";
			ChatUI.chatUi.OpenChatBox = false;
			GameInformation.ToWorldMap = true;
		}

		Application.LoadLevel ("LoadingScreen");
	}
	
	/// <summary>
	/// Destroies the transferred element
	/// </summary>
	/// <param name="obj">Object</param>
	public void DestroyTransferredElement(GameObject obj)		//	Destroy the element to remove clones of the companions
	{
		// Clears both the sprite and the animated child, because a slot may hold either one.
		obj.GetComponent<Image>().sprite = null;
		obj.GetComponent<Image>().enabled = false;
		if(obj.transform.childCount > 0)
		{
			DestroyImmediate(obj.transform.GetChild(0).gameObject);
		}
	}
	
	/// <summary>
	/// Raises the go button click event.
	/// </summary>
	public void OnGoButtonClick ()
	{
		if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY) {
			return;
		}

		if (GameInformation.InBattleArea) {
			return;
		}

		// A negative StageAvail jumps the view to the first four-star companion instead of
		// travelling.
		if (StageAvail < 0) {
			for( int i = 0; i < companionStarDescendingOrder.Count; i++){
				if(companionStarDescendingOrder[i] == 4){
					companionCountToDisplay = i;
					StartCoroutine(InitializeCompanion());
					break;
				}
			}
			return;
		}else if (StageAvail <= GameInformation.ChangeStageAvail) {
			GameInformation.Character_Location = "World Map";		
			ChatUI.chatUi.OpenChatBox = false;
			GameInformation.ToWorldMap = true;
			// Travel passes the stored value as the stage number and loads through the loading
			// scene.
			GameInformation.TempStageNumber = StageAvail;
			Application.LoadLevel ("LoadingScreen");
		} else {
			UIScreenManager.Instance.Show("DynamicErrorPanel",string.Empty,-1);
			DynamicErrorScreen _screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;	
			_screen.InitializeMessage("Your level is insufficient for the stage required");
		}
	}

	public void OnCollectionButtonClick(){
		OnBack();
		UIScreenManager.Instance.Show("CollectionPanel");
		// Resets after OnBack so the next opening starts from the first companion.
		companionCountToDisplay = 0;
	}

	public void OnPremiumButtonClick(){
		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
		// Starts a fresh request from the first companion. Collection reloads all three source
		// arrays.
		companionCountToDisplay = 0;
		StartCoroutine (Collection ());
	}

	public void OnPlayerSkillDemoClick(){
		OnBack ();
		UIScreenManager.Instance.Show("PlayerSkillPreviewPanel", string.Empty, -1);
	}
	/// <summary>
	/// Resets the name transferred element.
	/// </summary>
	/// <param name="obj">Object.
	/// Name Label</param>
	public void ResetNameTransferredElement(GameObject obj)
	{
		obj.GetComponent<Text>().text = null;
	}
	
	/// <summary>
	/// Resets the star transferred element
	/// </summary>
	/// <param name="obj">Object.
	/// Color of the stars</param>
	public void ResetStarTransferredElement(GameObject obj)
	{
		// The star container is expected to have exactly six children, the highest grade.
		for( int i = 0; i < 6; i++)
		{
			obj.transform.GetChild( i ).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Resets the star grade requirement panel of the selected companion
	/// </summary>
	public void ResetStarGradeReq(){
		for(int i = 0; i <= companionStarRequirement.Length - 1; i++){
			for(int j = 0; j < 6; j++){
				companionStarRequirement[i].transform.GetChild( j ).gameObject.SetActive( false );
			}
		}
	}

	public void ResetTotalCompObtained(){
		totalCompanionObtainedCount = 0;
	}

	public void OnLeftButtonClick(){
		// Scrolls by one companion and redraws all three containers.
		if(companionCountToDisplay > 0){
			companionCountToDisplay--;
			StartCoroutine (InitializeCompanion ());
		}
	}
	
	public void OnRightButtonClick(){
		// Stops when the last three companions are shown so the page never starts past Count - 3.
		if(companionCountToDisplay < companionNameDescendingOrder.Count - 3){
			companionCountToDisplay ++;
			StartCoroutine (InitializeCompanion ());
		}
	}

	public void OnStarLeftButtonClick(){
		// The filter starts at 6 and is clamped to the range 1 to 6.
		currentStarFilter --;

		if (currentStarFilter <= 0) {
			currentStarFilter = 1;
		}

		starFilterLabel.GetComponent<Text>().text = currentStarFilter.ToString();
		// Jumps to the first companion with exactly this many stars. Owned companions come first,
		// so an owned match wins. If none matches, the view does not move, but the label still
		// changes.
		for( int i = 0; i < companionStarDescendingOrder.Count; i++){
			if(companionStarDescendingOrder[i] == currentStarFilter){
				companionCountToDisplay = i;
				StartCoroutine(InitializeCompanion());
				break;
			}
		}
	}

	public void OnStarRightButtonClick(){
		currentStarFilter ++;

		if (currentStarFilter > 6) {
			currentStarFilter = 6;
		}

		starFilterLabel.GetComponent<Text>().text = currentStarFilter.ToString();
		for( int i = 0; i < companionStarDescendingOrder.Count; i++){
			if(companionStarDescendingOrder[i] == currentStarFilter){
				companionCountToDisplay = i;
				StartCoroutine(InitializeCompanion());
				break;
			}
		}
	}

	/// <summary>
	/// The fixed star buttons jump the same way. With no match, nothing changes.
	/// </summary>
	public void OnStarOneButtonClick(){
		for( int i = 0; i < companionStarDescendingOrder.Count; i++){
			if(companionStarDescendingOrder[i] == 1){
				companionCountToDisplay = i;
				StartCoroutine(InitializeCompanion());
				break;
			}
		}
	}

	public void OnStarTwoButtonClick(){
		for( int i = 0; i < companionStarDescendingOrder.Count; i++){
			if(companionStarDescendingOrder[i] == 2){
				companionCountToDisplay = i;
				StartCoroutine(InitializeCompanion());
				break;
			}
		}
	}

	public void OnStarThreeButtonClick(){
		for( int i = 0; i < companionStarDescendingOrder.Count; i++){
			if(companionStarDescendingOrder[i] == 3){
				companionCountToDisplay = i;
				StartCoroutine(InitializeCompanion());
				break;
			}
		}
	}

	public void OnStarFourButtonClick(){
		for( int i = 0; i < companionStarDescendingOrder.Count; i++){
			if(companionStarDescendingOrder[i] == 4){
				companionCountToDisplay = i;
				StartCoroutine(InitializeCompanion());
				break;
			}
		}
	}

	public void OnStarFiveButtonClick(){
		for( int i = 0; i < companionStarDescendingOrder.Count; i++){
			if(companionStarDescendingOrder[i] == 5){
				companionCountToDisplay = i;
				StartCoroutine(InitializeCompanion());
				break;
			}
		}
	}

	public void OnStarSixButtonClick(){
		for( int i = 0; i < companionStarDescendingOrder.Count; i++){
			if(companionStarDescendingOrder[i] == 6){
				companionCountToDisplay = i;
				StartCoroutine(InitializeCompanion());
				break;
			}
		}
	}
	#endregion
}
