/*
 * Provides a developer tool for testing tutorial maps. Awake fills a Dropdown with the tutorial
 * states and wires ValueChange to it. ValueChange maps the chosen option to a state and stores it
 * in a static field. SetTutorialState, when called from elsewhere, turns that state into the
 * GameInformation tutorial-done flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TestForTutorial : MonoBehaviour
{
    /// <summary>
    /// Instance first looks for a component already in the scene, and only when none exists does it
    /// build a new GameObject named TestForTutorial; the result is cached here.
    /// </summary>
    private static TestForTutorial instance = null;
    private Dropdown down;
    private bool DevMod = false;
    /// <summary>
    /// Static, so the chosen state is shared by every instance and outlives this component.
    /// </summary>
    private static eTutorialState tutorialState = eTutorialState.None;

	public static TestForTutorial Instance{
		get{
			if(instance==null){
				instance = FindObjectOfType<TestForTutorial>();
				if(instance == null){
					GameObject tempObj = new GameObject("TestForTutorial");
					instance = tempObj.AddComponent<TestForTutorial>();
				}
			}
			return instance;
		}
	}
    public static eTutorialState TutorialState
    {
        get { return tutorialState; }
        set { tutorialState = value; }
    }

    //서버에 가서 사용자 튜토리얼 값을 강제로 변경함.
    public void SetTutorialState()
    {
        if (TutorialState == eTutorialState.None)
        {
            Debug.Log("튜토리얼 변경하지 않음");
            return;
        }
        // The enum's integer value is used as a count of finished steps, so it decides how many
        // flags become true.
        SetTutorialVar((int)TutorialState);
        Debug.Log(TutorialState.ToString() + "로 변경");
    }
    /// <summary>
    /// Marks the first doneTutorialCount of the eleven steps as done and the rest as not done. For
    /// example, 3 sets the lobby-first, forest and forest-reward flags true and the other eight
    /// false; 0 or less clears all of them, and 11 or more sets all of them.
    /// </summary>
    void SetTutorialVar(int doneTutorialCount)
    {
        GameInformation.IsTutorialDisconnect = false;
        bool[] Vars = new bool[11];
        for (int i = 0; i < Vars.Length; i++)
        {
            if (i < doneTutorialCount)
                Vars[i] = true;
            else
                Vars[i] = false;
        }

		GameInformation.IsLobbyFirstTutorialDone = Vars [0];
		GameInformation.IsForestTutorialDones = Vars [1];
		GameInformation.IsForestTutorialRewardsDone = Vars [2];
		GameInformation.IsLobbySecondTutorialDone = Vars [3];
		GameInformation.IsUpgradeEquipmentTutorialDone = Vars [4];
		GameInformation.IsInventoryTutorialDone = Vars [5];
		GameInformation.IsCompanionEquipTutorialDone = Vars [6];
		GameInformation.IsCompanionStrengthenTutorialDone = Vars [7];
		GameInformation.isCompanionEvolveTutorialDone = Vars [8];
		GameInformation.IsSkillTutorialDone = Vars [9];
		GameInformation.IsAccountTutorialDone = Vars [10];
    }

    public void Awake()//튜토리얼용 맵 테스트를 위해 강제로 값을 넣어주는 스크립트
    {
        // While DevMod is false, the object switches itself off and no Dropdown is built.
        if (!DevMod)
        {
            gameObject.SetActive(false);
            return;
        }
        down = GetComponent<Dropdown>();
        if (down == null)
            return;

        // Option 0 is NONE, followed by one option per enum value except -1, in the order
        // Enum.GetValues returns them.
        List<UnityEngine.UI.Dropdown.OptionData> list = new List<Dropdown.OptionData>();
        string str = string.Empty;
        list.Add(new Dropdown.OptionData("NONE"));
        foreach (int temp in System.Enum.GetValues(typeof(eTutorialState)))
        {
            if (temp == -1)
                continue;
            str = ((eTutorialState)temp).ToString();
            list.Add(new Dropdown.OptionData(str));
        }
        down.options = list;

        down.onValueChanged.AddListener((x) => { ValueChange(x); });

    }
    /// <summary>
    /// Turns a Dropdown index back into a state value. Index 0, the NONE option, gives -1, the
    /// value Awake left out of the list. Index 1 gives 0, index 2 gives 1, and indices 3 to 10 give
    /// the same number. Any other index leaves stateValue at 0.
    /// </summary>
    public void ValueChange(int value)
    {
        int stateValue = 0;
        switch (value)
        {
            case 1:
                stateValue = 0;
                break;
            case 2:
                stateValue = 1;
                break;
            case 3:
                stateValue = 3;
                break;
            case 4:
                stateValue = 4;
                break;
            case 5:
                stateValue = 5;
                break;
            case 6:
                stateValue = 6;
                break;
            case 7:
                stateValue = 7;
                break;
            case 8:
                stateValue = 8;
                break;
            case 9:
                stateValue = 9;
                break;
            case 10:
                stateValue = 10;
                break;
            case 0:
                stateValue = -1;
                break;
        }
        TutorialState = (eTutorialState)stateValue;

        Debug.Log("@int : " + stateValue);
        Debug.Log("현재 튜토리얼 상태 : " + TutorialState.ToString());

    }
}
