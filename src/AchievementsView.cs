/*
 * Builds a vertical list of achievement slots at startup by cloning the first child of ContentRT
 * QuestCount times and stacking the clones downward. Each clone's GameObject, AchievementsData and
 * Button go into three parallel arrays indexed by slot number. That same index is captured by the
 * click listener and passed to SetTextAndTexture, so the arrays must be allocated before the loop
 * runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchievementsView : MonoBehaviour
{
    public GameObject CaptainAnim;
    public RectTransform ContentRT;
    private GameObject questSlot;
    private GameObject[] QuestSlots;
    private AchievementsData[] QuestDatas;
    private Button[] QustButton;
    [SerializeField]
    private bool CaptainAnimOn;
    public int QuestCount = 4;

    public struct Reword
    {
        public int r_id;
        public int r_type;
        public int r_value;
        public int r_reqlevel;
        public string r_name;
        public int r_star;
    }

    void Start()
    {
        questSlot = ContentRT.transform.GetChild(0).gameObject;

        QuestSlots = new GameObject[QuestCount];
        QustButton = new Button[QuestCount];
        QuestDatas = new AchievementsData[QuestCount];

        if (QuestCount >= 3)
        {
            // Only counts of 3 or more enlarge the content, by 130 per slot past two: QuestCount 4
            // adds 130 * 2 = 260 to the height.
            ContentRT.sizeDelta = new Vector2(ContentRT.sizeDelta.x, ContentRT.sizeDelta.y + 130 * (QuestCount - 2)); 
        }

        for (int i = 0; i < QuestCount; i++)
        {
            GameObject slotObject = Instantiate(questSlot, questSlot.transform.position, Quaternion.identity, ContentRT);

            // Clone i sits i * 177 units below the template's local position, so slot 0 lands
            // exactly on the template.
            slotObject.GetComponent<RectTransform>().localPosition = new Vector3(questSlot.transform.localPosition.x, questSlot.transform.localPosition.y - i * 177, questSlot.transform.localPosition.z);

            QuestDatas[i] = slotObject.GetComponent<AchievementsData>();

            // The slot's button is stored in QustButton, next to its AchievementsData in QuestDatas.
            QuestSlots[i] = slotObject;
            QustButton[i] = QuestSlots[i].GetComponentInChildren<Button>();
            SetButtonClickEvent(i);
            StartCoroutine(SetTextAndTexture(i));
        }

    }

    IEnumerator SetTextAndTexture(int inum)
    {
        QuestDatas[inum].TitleText.text = inum +"테스트";
        
        yield return null;
    }

    private void SetButtonClickEvent(int inum)
    {
        // The lambda captures the parameter inum rather than the caller's loop variable, so each
        // button reports its own slot index.
        QustButton[inum].onClick.AddListener(() => { OnReceiveButtonClick(inum); });
    }

    public void OnReceiveButtonClick(int inum)
    {
    }
}
