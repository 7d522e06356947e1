/*
 * Loads the game's static dictionary data (equipment, companions, skills, evolution, attendance
 * rewards, experience table and stage drops) from the server once and keeps it in a
 * scene-persistent singleton. LoadAllData picks one of two request coroutines, and both hand the
 * parsed JSON to gameData, which fills the public lists. gameData parses sections in a fixed order
 * because later sections look up entries built by earlier ones. A parse failure in most sections
 * calls Error, which stops loading, resets session flags and returns to the CharacterSelect scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using CustomDebug;
using Debug = CustomDebug.Debug;

public class GameDictionary : MonoBehaviour
{
	/// <summary>
	/// Set only by the Instance getter, when it adds this component to a new GameObject.
	/// </summary>
	private static GameDictionary instance;
	/// <summary>
	/// Appended to the user ID and character before hashing, so the server can check the request's
	/// codec field.
	/// </summary>
	const string loadCode = "@";
	/// <summary>
	/// Holds at most one entry per Companion_ID. gameData keeps only stat rows that have a matching
	/// collection entry, and later sections patch type, skill and navigation data into these
	/// entries.
	/// </summary>
	public List<DictionaryCompanionInfo> companionInfoList = new List<DictionaryCompanionInfo> ();
	public List<DictionaryCompanionSkillInfo> companionSkillInfoList = new List<DictionaryCompanionSkillInfo> ();
	public List<DictionaryCompanionEvolveInfo> companionEvolveInfoList = new List<DictionaryCompanionEvolveInfo> ();
	public List<DictionaryStageDropComp> stageDropCompInfoList = new List<DictionaryStageDropComp> ();
	public List<DictionaryEquipmentInfo> equipmentInfoList = new List<DictionaryEquipmentInfo> ();
	public List<DictionaryCollectioninfo> collectionInfoList = new List<DictionaryCollectioninfo> ();
	public List<DictionaryAttendanceComp> attendanceCompInfoList = new List<DictionaryAttendanceComp> ();
	
	public static GameDictionary Instance
	{
		// Creates a new GameObject carrying this component on first access. Awake then marks it
		// DontDestroyOnLoad, so the same instance lasts across scene loads.
		get
		{
			if( instance == null )
			{
				GameObject instanceObj = new GameObject();
				instanceObj.name = typeof(GameDictionary).ToString();
				instance = instanceObj.AddComponent<GameDictionary>();
			}
			return instance;			
		}
	}

	/// <summary>
	/// Becomes true only after a load coroutine has returned, which makes any later LoadAllData
	/// call return at once without reloading or adding duplicates to the lists.
	/// </summary>
	public bool IsLoadedAll { get; private set; }
	
	void Awake()
	{
		IsLoadedAll = false;
		DontDestroyOnLoad (gameObject);
	}
	
	/// <summary>
	/// Types 4 and 7 both map to the Support stone. Any type not listed, such as 0 or 8, returns an
	/// empty string.
	/// </summary>
	public string GetEvolutionStoneNameFromType( int type )
	{
		string returnValue = string.Empty;
		switch( type )
		{
			case 1:
				returnValue = "Assassin Evolution Stone";break;
			case 2:
				returnValue = "Tank Evolution Stone";break;
			case 3:
				returnValue = "Archer Evolution Stone";break;
			case 4: case 7:
				returnValue = "Support Evolution Stone";break;
			case 5:
				returnValue = "Fighter Evolution Stone";break;
			case 6:
				returnValue = "Mage Evolution Stone";break;
		}
		
		return returnValue;
	}

	public IEnumerator LoadAllData()
	{
		if( IsLoadedAll )
			yield break;

		// Only one loader runs, chosen by ReadOnlyValue.LocalServer. Both of them end by calling
		// gameData.
		if(ReadOnlyValue.LocalServer)
		{
			yield return StartCoroutine(renew_LoadnewALLData());
		}
		else
			yield return StartCoroutine (LoadnewALLData ());

		// Set after the chosen coroutine returns, whether or not gameData ran.
		IsLoadedAll = true;
	}

	IEnumerator LoadnewALLData()
	{
		string URL = "https://www.game-server.example/DatabasePhp/LoadPlayerData_SP/Game_StaticData/GetGameCompDictionary.php";
		// For example, a user ID followed by the character value and the load code is hashed as
		// one string and sent as codec, together with the two raw values.
		string Code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + loadCode);
		WWWForm form = new WWWForm ();
		form.AddField ("idnum", GameInformation.UserIDRandNumber);
		form.AddField ("chargen", GameInformation.CharacterPlayer);
		form.AddField ("codec", Code);
		WWW www = new WWW (URL, form);
		yield return www;

		// On a network error the error timer is started, with 10 as its argument, if it is not
		// already done. The coroutine then runs itself again and waits on that new run, so it
		// keeps retrying until a request succeeds.
		if (www.error != null)
		{
			if( !ErrorTimer.Get.IsDone )
			{
				ErrorTimer.Get.ErrorStart(10);
			}
			yield return StartCoroutine (LoadnewALLData());
			yield break;
		}
		else
		{
			// A successful response stops a timer that an earlier failed attempt left running.
			if( ErrorTimer.Get.IsDone )
			{
				ErrorTimer.Get.ErrorStop();
			}
		}
		// An empty body only starts the error timer. Parsing and gameData still run on that empty
		// text.
		if (string.IsNullOrEmpty (www.text))
			ErrorTimer.Get.ErrorStart(10);
		JSONNode JSON = JSONNode.Parse (www.text);
		gameData (JSON);
		yield break;
	}
	
	IEnumerator renew_LoadnewALLData()
	{
		// Identifies the user by UserUniqueID alone and gets back a wrapped response with a result
		// code.
		string URL = "https://www.game-server.example/DatabasePhp/LoadPlayerData_SP/Game_StaticData/renew_GetGameCompDictionary.php";
		WWWForm form = new WWWForm ();
		form.AddField ("uuid", GameInformation.UserUniqueID);
		WWWUtility www = new WWWUtility ();
		// The callback returns null on success and an Exception on failure, so it tells
		// WWWUtility.CreateWWW how the request went. Exceptions thrown while parsing are caught
		// and returned rather than thrown.
		yield return StartCoroutine (www.CreateWWW (URL, form, (EchoData) => {
			try
			{
				JSONNode echoJSON = JSON.Parse (EchoData);
				int RetCode = echoJSON["getGameCompDictionary"]["retCode"].AsInt;
				
				if (RetCode < 1)
					return new Exception (www.ErrorString (RetCode));

				gameData (echoJSON["getGameCompDictionary"]["gameData"]);
				return null;
			}
			catch (Exception e)
			{
				return e;
			}
		}, false, true));
	}

	/// <summary>
	/// Section order matters. Equipment and collection entries must exist before companion stats
	/// are filtered and named. Companions must exist before type, detail and navigation rows patch
	/// them. Detail sets Skill_ID before the skills section copies names and descriptions by
	/// Skill_ID. Lists are only appended to, never cleared.
	/// </summary>
	void gameData(JSONNode ALLDATA )
	{
		// Each equipment row has its own try, so a bad row is only logged and skipped. It never
		// triggers the scene reset that Error causes.
		if( ALLDATA ["EquipmentItem"].Count > 0 )
		{
			for (int i=0; i<ALLDATA ["EquipmentItem"].Count; i++) {
				try
				{
					DictionaryEquipmentInfo info = new DictionaryEquipmentInfo ();
					info.Equipment_ID = ALLDATA["EquipmentItem"][i]["Equipment_ID"].AsInt;
					// ToString on a JSON string node keeps its quotes, so they are stripped here
					// to get the bare name. The same is done for skill names and descriptions.
					info.Equipment_Name = ALLDATA["EquipmentItem"][i]["Equipment_Name"].ToString().Replace("\"", string.Empty);
					info.Inventory_Type_ID = ALLDATA["EquipmentItem"][i]["Inventory_Type_ID"].AsInt;
					info.Sell_Price = ALLDATA["EquipmentItem"][i]["Sell_Price"].AsInt;
					info.Character_ID = ALLDATA["EquipmentItem"][i]["Character_ID"].AsInt;
					info.Equipment_Type_ID = ALLDATA["EquipmentItem"][i]["Equipment_Type_ID"].AsInt;
					info.Required_Level = ALLDATA["EquipmentItem"][i]["Required_Level"].AsInt;
					equipmentInfoList.Add (info);
				}
				catch
				{
					Debug.LogError("Error");
				}
			}
		}
		try
		{
			if (ALLDATA ["Companion_Collection"].Count > 0) {
				for (int i=0; i<ALLDATA ["Companion_Collection"].Count; i++) {
					DictionaryCollectioninfo info = new DictionaryCollectioninfo ();
					// The collection's Equipment_CompanionID is stored as Equipment_ID, and
					// companion stat rows are matched against it.
					info.Equipment_ID = ALLDATA["Companion_Collection"] [i] ["Equipment_CompanionID"].AsInt;
					info.StarGrade_ID = ALLDATA["Companion_Collection"][i]["StarGrade_ID"].AsInt;
					collectionInfoList.Add (info);
				}
			}
		}
		catch (Exception e)
		{
			Error (string.Format ("Companion_Collection : {0}", e.Message));
		}
		// Stat rows without a collection entry for the same Companion_ID and grade are dropped.
		for( int i = 0; i < ALLDATA ["Comapnion_Stat"].Count; i++ )
		{
			try {
				DictionaryCompanionInfo info = new DictionaryCompanionInfo ();
				info.Companion_ID = ALLDATA ["Comapnion_Stat"][i]["Companion_ID"].AsInt;
				info.Companion_Grade_ID = ALLDATA ["Comapnion_Stat"][i]["Companion_Grade_ID"].AsInt;
				info.Attack_Min_Min = ALLDATA ["Comapnion_Stat"][i]["Attack_Min_Min"].AsInt;
				info.Attack_Min_Max = ALLDATA ["Comapnion_Stat"][i]["Attack_Min_Max"].AsInt;
				info.HP_Min = ALLDATA ["Comapnion_Stat"][i]["HP_Min"].AsInt;
				info.HP_Max = ALLDATA ["Comapnion_Stat"][i]["HP_Max"].AsInt;
				info.DEF_Min = ALLDATA ["Comapnion_Stat"][i]["DEF_Min"].AsInt;
				info.DEF_Max = ALLDATA ["Comapnion_Stat"][i]["DEF_Max"].AsInt;
				info.CRIT_Rate_Min = ALLDATA ["Comapnion_Stat"][i]["CRIT_Rate_Min"].AsFloat;
				info.CRIT_Rate_Max = ALLDATA ["Comapnion_Stat"][i]["CRIT_Rate_Max"].AsFloat;
				info.MaxStrengthen_UpgradeLevel = ALLDATA ["Comapnion_Stat"][i]["MaxStrengthen_UpgradeLevel"].AsInt;
				info.Companion_Type_ID = ALLDATA ["Comapnion_Stat"][i]["Companion_Type_ID"].AsInt;

				// The display name is taken from the equipment entry with the same ID. If there is
				// no such entry, Companion_Name is left unset.
				DictionaryEquipmentInfo equipment = equipmentInfoList.Find (x => x.Equipment_ID == info.Companion_ID);
				if( equipment != null )
				{
					info.Companion_Name = equipment.Equipment_Name;
				}

				DictionaryCollectioninfo collectionInfo = collectionInfoList.Find (x => x.Equipment_ID == info.Companion_ID && 
				                                                                   x.StarGrade_ID == info.Companion_Grade_ID);
				if( collectionInfo != null )
				{
					// When a companion appears at several grades, one entry is kept, replaced only
					// by a row with a strictly higher HP_Max. For example, grade 3 with HP_Max 500
					// and then grade 4 with HP_Max 700 leaves the grade 4 row, while a later grade
					// with HP_Max 700 or less leaves the entry as it is.
					int index = companionInfoList.FindIndex( x=> x.Companion_ID == info.Companion_ID );
					if( index != -1 )
					{
						if( info.HP_Max > companionInfoList[index].HP_Max || 
						   (info.HP_Max > companionInfoList[index].HP_Max && info.CRIT_Rate_Max > companionInfoList[index].CRIT_Rate_Max ) )
							companionInfoList[index] = info;
					}
					else
						companionInfoList.Add (info);
				}
			} catch(Exception e) {Error (string.Format ("Companion_Collection : {0}", e.Message));}
		}
		for( int i = 0; i < ALLDATA ["Companion_TypeData"].Count; i++ )
		{
			try
			{
				int tempCompanion_ID = ALLDATA["Companion_TypeData"][i]["Companion_EquipmentID"].AsInt;
				int tempType_ID = ALLDATA["Companion_TypeData"][i]["Companion_TypeID"].AsInt;
				int tempKind_ID = ALLDATA["Companion_TypeData"][i]["Companion_KindID"].AsInt;
				// Every companion entry with this ID gets the type and kind from this section.
				// This overwrites the Companion_Type_ID that was read from the stat row.
				List<DictionaryCompanionInfo> companion = companionInfoList.FindAll(x => x.Companion_ID == tempCompanion_ID);
				for( int j = 0; j < companion.Count; j++ )
				{
					companion[j].Companion_Type_ID = tempType_ID;
					companion[j].Companion_KindID = tempKind_ID;
				}
			} catch(Exception e) {
				Error (string.Format ("Companion_Collection : {0}", e.Message));
			}
		}
		for( int i = 0; i < ALLDATA ["Companion_Detail"].Count; i++ )
		{
			try
			{
				int tempCompanion_ID = ALLDATA["Companion_Detail"][i]["Companion_ID"].AsInt;
				int tempSkill_ID = ALLDATA["Companion_Detail"][i]["Companion_Skill_ID"].AsInt;
				// Only sets Skill_ID here. The skill name and description are filled in by the
				// Companion_Skills section that follows.
				List<DictionaryCompanionInfo> companion = companionInfoList.FindAll(x => x.Companion_ID == tempCompanion_ID);
				for( int j = 0; j < companion.Count; j++ )
				{
					companion[j].Skill_ID = tempSkill_ID;
				}
			} catch(Exception e) {
				Error (string.Format ("Companion_Collection : {0}", e.Message));
			}
		}
		for( int i = 0; i < ALLDATA ["Companion_Skills"].Count; i++ )
		{
			try
			{
				DictionaryCompanionSkillInfo info = new DictionaryCompanionSkillInfo ();
				info.Skill_ID = ALLDATA ["Companion_Skills"][i]["Skill_ID"].AsInt;
				info.Skill_Name = ALLDATA ["Companion_Skills"][i]["Skill_Name"].ToString().Replace("\"", string.Empty);
				info.Skill_Desc = ALLDATA ["Companion_Skills"][i]["Skill_Desc"].ToString().Replace("\"", string.Empty);
				companionSkillInfoList.Add (info);

				// Copies the skill's text into every companion whose Skill_ID was set by the
				// detail section.
				List<DictionaryCompanionInfo> companion = companionInfoList.FindAll(x => x.Skill_ID == info.Skill_ID);
				for( int j = 0; j < companion.Count; j++ )
				{
					companion[j].Skill_Name = info.Skill_Name;
					companion[j].Skill_Desc = info.Skill_Desc;
				}
			} catch(Exception e) {Error (string.Format ("Companion_Collection : {0}", e.Message));}
		}
		// Evolve rows are stored as they are, with no lookup against the companion list.
		for( int i = 0; i < ALLDATA ["Companion_EvolveHighGrade"].Count; i++ )
		{
			try {
				DictionaryCompanionEvolveInfo info = new DictionaryCompanionEvolveInfo ();
				int tempPet_Evolve_ID = ALLDATA ["Companion_EvolveHighGrade"][i]["Pet_Evolve_ID"].AsInt;
				int tempPet_Evolve_Grade = ALLDATA ["Companion_EvolveHighGrade"][i]["Pet_Evolve_Grade"].AsInt;
				int tempPet_Evolve_ReqPetID = ALLDATA ["Companion_EvolveHighGrade"][i]["Pet_Evolve_ReqPetID"].AsInt;
				int tempPet_Evolve_ReqPet_Grade = ALLDATA ["Companion_EvolveHighGrade"][i]["Pet_Evolve_ReqPet_Grade"].AsInt;
				info.Pet_Evolve_ID = tempPet_Evolve_ID;
				info.Pet_Evolve_Grade = tempPet_Evolve_Grade;
				info.Pet_Evolve_ReqPetID = tempPet_Evolve_ReqPetID;
				info.Pet_Evolve_ReqPet_Grade = tempPet_Evolve_ReqPet_Grade;
				companionEvolveInfoList.Add (info);
			} catch(Exception e) {Error (string.Format ("Companion_Collection : {0}", e.Message));}
		}
		for( int i = 0; i < ALLDATA ["Companion_NavigationData"].Count; i++ )
		{
			try{
				int tempCompanion_ID = ALLDATA["Companion_NavigationData"][i]["Companion_EquipmentID"].AsInt;
				int tempNavigation_ID = ALLDATA["Companion_NavigationData"][i]["Navigation_ID"].AsInt;
				List<DictionaryCompanionInfo> companion = companionInfoList.FindAll(x => x.Companion_ID == tempCompanion_ID);
				for( int j = 0; j < companion.Count; j++ )
				{
					companion[j].Navigation_ID = tempNavigation_ID;
				}
			} catch(Exception e) {
				Error (string.Format ("Companion_Collection : {0}", e.Message));
			}
		}
		for( int i = 0; i < ALLDATA ["AttendanceCompensation"].Count; i++ )
		{
			try {
				DictionaryAttendanceComp info = new DictionaryAttendanceComp ();
				info.Reward_Type = ALLDATA ["AttendanceCompensation"][i]["Reward_Type"].AsInt;
				info.Equipment_ID = ALLDATA ["AttendanceCompensation"][i]["Equipment_ID"].AsInt;
				info.StarGrade_ID = ALLDATA ["AttendanceCompensation"][i]["StarGrade_ID"].AsInt;
				info.Quantity = ALLDATA ["AttendanceCompensation"][i]["Quantity"].AsInt;
				attendanceCompInfoList.Add (info);
			} catch(Exception e) {Error (string.Format ("Companion_Collection : {0}", e.Message));}
		}
		// The exp each level needs (GameInformation.RequiredExp, read by the exp bars and the clear screens' level-up).
		for (int i = 0; i < ALLDATA["ExpTable"].Count && i < GameInformation.RequiredExp.Length; i++)
		{
			// Copies at most RequiredExp.Length values. Extra rows are ignored, and any slots
			// beyond a short table keep their earlier values. This loop has no try, so an
			// exception here would escape gameData.
			GameInformation.RequiredExp[i] = ALLDATA["ExpTable"][i].AsFloat;
		}
		for( int i = 0; i < ALLDATA ["Stage_Drop"].Count; i++ )
		{
			try {
				DictionaryStageDropComp info = new DictionaryStageDropComp ();
				info.Equipment_ID = ALLDATA ["Stage_Drop"][i]["Equipment_ID"].AsInt;
				info.Stage_Number = ALLDATA ["Stage_Drop"][i]["Stage_Number"].AsInt;
				info.StarGrade_ID = ALLDATA ["Stage_Drop"][i]["StarGrade_ID"].AsInt;
				stageDropCompInfoList.Add (info);
			} catch (Exception e) {Error (string.Format ("Companion_Collection : {0}", e.Message));}
		}
	}

	/// <summary>
	/// Stops every coroutine on this component, leaves the party if there is one, clears the
	/// first-load flags of the inventory, skill and pet handlers, resets image bundles and loads
	/// CharacterSelect. The message argument is not used in the body.
	/// </summary>
	void Error( string ErrorData )
	{
		StopAllCoroutines ();
		if (!string.IsNullOrEmpty (GameInformation.PartyID)) {
			PartyListener.Get.LeaveParty();
		}
		GameInformation.ToWorldMap = false;
		GameInformation.ToForest = false;
		PRODUCTION.ProductionBase.g_bStopProceeding = true;
		GameInformation.ChannelNumber = 0;
		InventoryDataHandler.Instance.FirstLoadArmor = false;
		InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
		InventoryDataHandler.Instance.FirstLoadWeapon = false;
		InventoryDataHandler.Instance.FirstLoadItem = false;
		InventoryDataHandler.Instance.FirstLoadMaterial = false;
		SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = false;
		PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
		GameInformation.setUp_CharacterSelect = true;
		GameInformation.isCharSelect = false;
		ImageBundleManager.Instance.Reset();
		Application.LoadLevel ("CharacterSelect");
	}
}
