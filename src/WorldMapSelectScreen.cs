/*
 * Shows a world-map picker whose buttons are styled by how far the player has progressed,
 * recomputed from GameInformation.TempStageNumber each time the screen is enabled. Clicking an
 * unlocked map hands it to WorldMapStage and hides the screen, while a locked one opens the notice
 * panel, which OnBack closes. m_bMapSelect is set when the picker opens and cleared when a pointer
 * click closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WorldMapSelectScreen : MonoBehaviour, IPointerClickHandler {

    [SerializeField] GameObject NoticePanel = null; 
    [SerializeField] Text NoticeTitleLabel = null;
    [SerializeField] Text NoticeMsgLabel = null;
    [SerializeField] Text NoticeCloseButtonLabel = null;

    [SerializeField] Image[] WorldMapButtonImage = null; //숫자는 worldmap_원소번호임. 스테이지 갯수가 홀수여도 마지막 번호의 버튼은 for문에 사용됨

    int LastWorldMap;
    public bool m_bMapSelect ;

    void Start()
    {
        NoticeTitleLabel.text = Localization.Localize("Notice");
        NoticeMsgLabel.text = Localization.Localize("You need to clear the previous area.");
        NoticeCloseButtonLabel.text = Localization.Localize("Close");
        NoticePanel.transform.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        
        // Each map holds 15 stages, so integer division gives the count of reachable maps:
        // TempStageNumber 31 gives 31/15 = 2, plus 1, so 3.
        LastWorldMap = (GameInformation.TempStageNumber / 15) + 1;
        
        NoticePanel.transform.gameObject.SetActive(false);
        // Buttons below LastWorldMap get the "Button 01" sprite and every later button gets
        // "Button 02", so the array must have at least LastWorldMap entries.
        for (int i = 0; i < LastWorldMap; i++)
        {
            WorldMapButtonImage[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://www.gamepublisher.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle",
                GameInformation.worldmapBundleVersion,
                "Button 01"
                ); ;
        }
        for (int i = LastWorldMap; i < WorldMapButtonImage.Length; i++)
        {
            WorldMapButtonImage[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://www.gamepublisher.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle",
                GameInformation.worldmapBundleVersion,
                "Button 02"
                );
        }

        if( this.gameObject.activeSelf == true)
        {
            m_bMapSelect = true;
        }
    }

    public void OnStageButtonClick(int stageNumber)
    {
        // With LastWorldMap 3, stageNumber 4 shows the notice, while 3 or lower changes stage and
        // hides the picker.
        if(LastWorldMap < stageNumber)
        {
            NoticePanelEnable();
        }
        else
        {
            WorldMapStage.Instance.StageChange(stageNumber, false);
            this.gameObject.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click anywhere on this screen's own area closes it.
        gameObject.transform.gameObject.SetActive(false);
        m_bMapSelect = false;
    }

    public void OnBack()
    {
        NoticePanel.gameObject.SetActive(false);
    }
    
    public void NoticePanelEnable()
    {
        NoticePanel.gameObject.SetActive(true);
    }
}
