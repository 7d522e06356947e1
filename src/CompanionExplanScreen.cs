/*
 * Fills the companion explanation panel from the companion chosen in the skill preview: the header
 * name, the star icons and four text fields taken from CompanionInfo.xml.
 */
using UnityEngine;
using UnityEngine.UI;
public class CompanionExplanScreen : MonoBehaviour {
    string m_strCompanionName;
    int m_nCompanionStar;
    public GameObject m_pPerGradeContainer;
    public GameObject m_pHeader;
    public Text m_pTypeContents;
    public Text m_pCharacteristicContents;
    public Text m_pSkillCharacterContents;
    public Text m_pPreferredPositionContents;
    // Use this for initialization
    void Start ()
    {
        // Assumes the preview panel is the active screen under that name; it supplies both the
        // name and the star count.
        CollectionCompanionSkillPreview tModal = UIScreenManager.Instance.GetActiveScreen("CompanionSkillPreviewPanel") as CollectionCompanionSkillPreview;
        m_strCompanionName = tModal.m_strCompanionName;
        m_nCompanionStar = tModal.m_nCompanionStar;
        m_pHeader.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize(m_strCompanionName);

        // Turns on the first m_nCompanionStar children. With 3 stars, children 0 to 2 are shown
        // and the loop stops at index 3.
        for (int i = 0; i < m_pPerGradeContainer.transform.childCount; ++i)
        {
            if (i == m_nCompanionStar)
                break;
            m_pPerGradeContainer.transform.GetChild(i).gameObject.SetActive(true);
        }

        // This temporary instance only supplies the field count passed to the lookup.
        XmlData lT_XmlCompanionInfoIllustratedTemp = new XmlCompanionInfoIllustrated(5);
        
        lT_XmlCompanionInfoIllustratedTemp = Singleton<XmlManager>.Instance.GetXmlData<XmlCompanionInfoIllustrated>("CompanionInfo.xml", m_strCompanionName, lT_XmlCompanionInfoIllustratedTemp.m_nArrCount, new XmlCompanionInfoIllustrated());
        
        // Index 0 is not used here; indices 1 to 4 fill the four text fields, and a missing row
        // leaves them empty.
        m_pTypeContents.text = lT_XmlCompanionInfoIllustratedTemp != null ? lT_XmlCompanionInfoIllustratedTemp.m_arrContents[1] : string.Empty;
        m_pCharacteristicContents.text = lT_XmlCompanionInfoIllustratedTemp != null ? lT_XmlCompanionInfoIllustratedTemp.m_arrContents[2] : string.Empty;
        m_pSkillCharacterContents.text = lT_XmlCompanionInfoIllustratedTemp != null ? lT_XmlCompanionInfoIllustratedTemp.m_arrContents[3] : string.Empty;
        m_pPreferredPositionContents.text = lT_XmlCompanionInfoIllustratedTemp != null ? lT_XmlCompanionInfoIllustratedTemp.m_arrContents[4] : string.Empty;
    }
}
