/*
 * Sets up a ladder-riding panel: Start fills two localized text labels, collects the child Buttons
 * under Select_Tab_Group and wires each one's click, and collects one reward Image per
 * Reword_Tab_Group child and gives it the Gem sprite. SetColLine separately fills arLadder at
 * random and spawns a rung prefab under Col_Parent for every true cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LadderRidingView : MonoBehaviour {

  public Text DescriptionText;
  public Text CautionText;

  [SerializeField] private GameObject Select_Tab_Group;
  [SerializeField] private GameObject Reword_Tab_Group;

  private List<Button> Selectbuttons = new List<Button>();
  private List<Image> RwordImage = new List<Image>();

  /// <summary>
  /// Local position of grid cell [0,0]; columns step right by 16.5 and rows step down by 20 from
  /// here.
  /// </summary>
  private float fStartPosX = -33.64f;
  private float fStartPosY = 43.5f;

  private const int nAxisX = 5;
  private const int nAxisY = 5;

  /// <summary>
  /// Indexed [column, row]; true marks a rung at that cell.
  /// </summary>
  private bool[,] arLadder = new bool[nAxisX,nAxisY];

  [SerializeField] private GameObject Col_Parent;
  [SerializeField] private GameObject Col_Object;

	// Use this for initialization
	void Start () {
    DescriptionText.text = string.Format("{0} : {1}", Localization.Localize("Description"), Localization.Localize("A completed mission can be selected to ride the ladder."));
    CautionText.text = string.Format("{0}! : {1}", Localization.Localize("Caution"), Localization.Localize("You cannot select unless the mission is completed."));

    for (int i = 0; i < Select_Tab_Group.transform.childCount; i++) {
      Selectbuttons.Add(Select_Tab_Group.transform.GetChild(i).GetComponent<Button>());
      SetButton(i);
    }

    for (int i = 0; i < Reword_Tab_Group.transform.childCount; i++) {
      // The Image sits on the first child of each reward entry, not on the entry itself.
      RwordImage.Add(Reword_Tab_Group.transform.GetChild(i).GetChild(0).GetComponent<Image>());
      RwordImage[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, "Gem");
    }
  }

  public void SetColLine () {
    for (int i = 0; i < nAxisY; i++) {
      // The int overload of Random.Range excludes its upper bound, so this yields 0 or 1, which
      // converts to false or true.
      bool bLadder = System.Convert.ToBoolean(Random.Range(0, 2));
      arLadder[0, i] = bLadder;


      // A rung forces the next cell in the same row to stay empty, so no two rungs are adjacent; a
      // row may read true, false, true, false, false.
      for (int j = 1; j < nAxisX; j++) {
        if (arLadder[j-1, i])
          arLadder[j, i] = false;
        else {
          bool bLadder2 = System.Convert.ToBoolean(Random.Range(0, 2));
          arLadder[j, i] = bLadder2;
        }
      }
    }

    for (int i = 0; i < nAxisY; i++) {
      for (int j = 0; j < nAxisX; j++) {
        if (arLadder[j, i]) {
          GameObject Col = Instantiate(Resources.Load("Prefab/UI/Col_Line")) as GameObject;
          Col.transform.SetParent(Col_Parent.transform);

          Col.transform.localScale = new Vector2(1f, 1f);
          // For example, j = 2 and i = 1 give x = -33.64 + 33 = -0.64 and y = 43.5 - 20 = 23.5.
          Col.transform.localPosition = new Vector2(fStartPosX + (j * 16.5f), fStartPosY-(i*20));
        }
      }
    }

  }

  private void SetButton(int iCnt) {
    // The lambda captures this call's own iCnt, so each button passes its own index.
    Selectbuttons[iCnt].onClick.AddListener(() => {
      ClearConfirmation(iCnt);
    });
    Debug.Log(iCnt);
  }

  private bool ClearConfirmation(int inum) {
    return true;
  }

  public void OnLadderRiding () {

  }

}
