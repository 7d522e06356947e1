using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComicStart : Comic {
    public bool m_bGameStart;
    public GameObject m_pLoadingBar;
    public GameObject m_objLeftButton;
    public Button m_pLeftButton;
    public GameObject m_objRightButton;
    public Button m_pRightButton;
    public delegate void DelVoidVoid();
    public DelVoidVoid m_delSetComic;
    public TextAsset jsonData;
    public List<tagJsonDataComic> m_listData;
    public bool m_bFontChange = false;

    public readonly float TEXT_DELAYTIME = 10.0f;  
    public readonly int TEXT_FONTSIZE = 32;
    public readonly int TEXT_CHANGE_FONTSIZE = 27;
    /// <summary>
    /// Only this group index uses the smaller caption font.
    /// </summary>
    public readonly int FONT_CHANGE_GROUP = 2;
    public float m_fChangeDelayTime = 5.0f;

    // Use this for initialization
    void Awake () {

        m_listData = Singleton<JsonFileManager>.Instance.LoadComic(jsonData.text);

        ComicText pComicText = null;
        // Each loaded entry becomes one ComicText group, numbered by its position, so m_listImage
        // needs a sprite for every group index.
        for (int i = 0; i < m_listData.Count; ++i)
        {
            List<string> listText = new List<string>();
            for (int j = 0; j < m_listData[i].listStr.Count; ++j)
            {
                listText.Add(m_listData[i].listStr[j]);
            }
            pComicText = new ComicText(i, listText);
            m_listComicText.Add(pComicText);
        }

        // Both indices are still 0 here, so the first sprite and the first line of group 0 appear
        // before the first delay.
        m_pImage.sprite = m_listImage[m_nCurGroupIndex];
        m_pText.text = m_listComicText[m_nCurGroupIndex].m_listStr[m_nCurTextIndex];

        m_fGapTime = TEXT_DELAYTIME;

        InitTextMoveButton();
        m_delSetComic = SetImage;
        m_delSetComic += SetText;
        m_delSetComic += SetFontSize;
        base.StartCoroutine(CorRun());
    }
    
    IEnumerator CorRun()
    {
        while (true)
        {
            yield return new WaitForSeconds(m_fGapTime);


            if (m_nCurTextIndex < m_listComicText[m_nCurGroupIndex].m_listStr.Count - 1)
            {
                m_pText.text = m_listComicText[m_nCurGroupIndex].m_listStr[++m_nCurTextIndex];
            }
            else if (m_nCurGroupIndex < m_listComicText.Count - 1)
            {
                 m_nCurTextIndex = 0;
                m_pImage.sprite = m_listImage[++m_nCurGroupIndex];
                m_pText.text = m_listComicText[m_nCurGroupIndex].m_listStr[m_nCurTextIndex];
                // The flag is updated before SetFontSize so that the new group's size applies.
                CheckFontChangeGroup();
                SetFontSize();
            }
            else
            {
                yield return new WaitForSeconds(m_fChangeDelayTime);
                m_bGameStart = true;
                yield break;
            }
        }
    }

    #region Unused
    void InitButton()
    {
        m_pLeftButton.onClick.AddListener(() =>
        {
            m_nCurGroupIndex = (m_nCurGroupIndex <= 0) ? m_nCurGroupIndex : --m_nCurGroupIndex;
            m_nCurTextIndex = 0;

            m_delSetComic();
        });
        m_pRightButton.onClick.AddListener(() =>
        {
            m_nCurGroupIndex = (m_nCurGroupIndex >= m_listComicText.Count - 1) ? 0 : ++m_nCurGroupIndex;
            m_nCurTextIndex = 0;

            m_delSetComic();
        });
    }
    #endregion

    void InitTextMoveButton()
    {
        m_pLeftButton.onClick.AddListener(() =>
        {
            m_nCurTextIndex = (m_nCurTextIndex <= 0) ? MinusImageIndex() : --m_nCurTextIndex;
            CheckFontChangeGroup();
            // When the group changed, MinusImageIndex or PlusImageIndex already refreshed with the
            // old font flag; this second refresh applies the flag just updated.
            m_delSetComic();
        });
        m_pRightButton.onClick.AddListener(() =>
        {
            m_nCurTextIndex = (m_nCurTextIndex >= m_listComicText[m_nCurGroupIndex].m_listStr.Count - 1) ? PlusImageIndex() : ++m_nCurTextIndex;
            CheckFontChangeGroup();
            m_delSetComic();
        });
    }

    void SetText()
    {
        m_pText.text = m_listComicText[m_nCurGroupIndex].m_listStr[m_nCurTextIndex];
    }

    void SetImage()
    {
        m_pImage.sprite = m_listImage[m_nCurGroupIndex];
    }

    void SetFontSize()
    {
        System.Action _FontSizeAct = (m_bFontChange == false) ? (() =>
         {
             m_pText.GetComponent<Text>().fontSize = TEXT_FONTSIZE;
         }) : (System.Action)(() =>
         {
             m_pText.GetComponent<Text>().fontSize = TEXT_CHANGE_FONTSIZE;
         });

        _FontSizeAct();
    }


    int PlusImageIndex()
    {
        m_nCurGroupIndex = (m_nCurGroupIndex >= m_listComicText.Count - 1) ? 0 : ++m_nCurGroupIndex;
        m_nCurTextIndex = 0;
        m_delSetComic();
        return m_nCurTextIndex;
    }

    int MinusImageIndex()
    {
        m_nCurGroupIndex = (m_nCurGroupIndex <= 0) ? m_nCurGroupIndex : --m_nCurGroupIndex;
        m_nCurTextIndex = 0;
        m_delSetComic();
        return m_nCurTextIndex;
    }

    void CheckFontChangeGroup()
    {
        m_bFontChange = m_nCurGroupIndex == FONT_CHANGE_GROUP ? true : false;
    }
}
