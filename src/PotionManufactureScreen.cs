/*
 * Drives a potion-crafting screen. On Awake it computes crafting odds from two production skill
 * levels, shows them with the gold cost, and loads the material icons from asset bundles. Each
 * Show starts a server coroutine for material counts. A manufacture tap passes inventory,
 * re-entry, material and gold checks before setting isManufacturing and starting the server
 * crafting coroutine. The sprite-name, current-count and required-count arrays are parallel,
 * indexed by material slot.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PotionManufactureScreen : ActiveScreen
{   
    [SerializeField]
    private UnityEngine.UI.Text probabilitiesInfoText;
    [SerializeField]
    private UnityEngine.UI.Text required_gold_Text;
    /// <summary>
    /// 각 제조 재료의 이미지를 담고 있는 배열
    /// </summary>
    [SerializeField]
    private Image[] manufacturing_mat_images;   
    /// <summary>
    /// 각 제조 재료의 개수를 표시하는 텍스트를 담고 있는 배열
    /// </summary>
    [SerializeField]
    private Text[] manufacturing_matNum_texts;
    [SerializeField]
    private GameObject result_success;
    [SerializeField]
    private GameObject result_fail;
    [SerializeField]
    private SkeletonAnimation play_anim;
    private string[] material_sprite_name = new string[] { "Borage",
                                                           "Thyme", 
                                                           "Large HP Potion", 
                                                           "Large MP Potion" };
    /// <summary>
    /// All zeros until something assigns counts, so the material check fails until then; order
    /// matches required_mat_countList and material_sprite_name.
    /// </summary>
    private int[] current_mat_countList = new int[4];
    public readonly int[] required_mat_countList = new int[] { 20, 5, 1, 1 };
    public readonly int required_gold = 20000;

    public readonly Color MatCountOn = new Color(57f / 255f, 210f / 255f, 77f / 255f);
    public readonly Color MatCountOff = new Color(210f / 255f, 57f / 255f, 57f / 255f);

    [SerializeField]
    private Image result_success_mat_image;
    [SerializeField]
    private Text result_success_text;
    
    private const string loadCode = "RenriRo";

    public GameObject Result_success
    {
        get { return result_success; }
    }
    public GameObject Result_fail
    {
        get { return result_fail; }
    }
    public SkeletonAnimation Play_anim
    {
        get { return play_anim; }
    }
    public Image Result_success_mat_image
    {
        get { return result_success_mat_image; }
    }
    public Text Result_success_text
    {
        get { return result_success_text; }
    }
    public int Required_gold
    {
        get { return required_gold; }
    }
    public Image[] Manufacturing_mat_images
    {
        get { return manufacturing_mat_images; }
        set { manufacturing_mat_images = value; }
    }
    public Text[] Manufacturing_matNum_texts
    {
        get { return manufacturing_matNum_texts; }
        set { manufacturing_matNum_texts = value; }
    }
    public int[] Current_mat_countList
    {
        get { return current_mat_countList; }
        set { current_mat_countList = value; }
    }

    void Awake()
    {
        Init();
    }
    
    void Init()
    {
        int _probabilities_functional = 100;

        // Skill 103 feeds the functional-potion chance and skill 102 the strengthen-potion chance;
        // Find must locate both slots for the chained access to succeed.
        int _skillLevel_functional = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 103).SkillItemData.skillLevel;
        int _skillLevel_enhance = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 102).SkillItemData.skillLevel;
          
        // Example: functional level 2 gives 3%, enhance level 3 gives 29 + 4*3 = 41%, so the fail
        // chance becomes 100 - 3 - 41 = 56%.
        _skillLevel_functional += 1;//+1% per levels
        _skillLevel_enhance = 29 + 4 * _skillLevel_enhance;//29+4% per levels
        
        _probabilities_functional -= _skillLevel_functional;
        _probabilities_functional -= _skillLevel_enhance;

        probabilitiesInfoText.text = Localization.Localize("Functional Potion") + _skillLevel_functional + "%" + Localization.Localize("Strengthen Potion") + _skillLevel_enhance + "%" + Localization.Localize("Fail") + _probabilities_functional + "%";
        required_gold_Text.text = (required_gold).ToString();

        {
            Sprite[] spriteList = AssetBundleLoader.Instance.GetAssetBundleALLSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",GameInformation.itemItemBundleVersion);
            // Indexes material_sprite_name by the image index, so the serialized image array must
            // hold at most four entries.
            for (int i = 0; i < manufacturing_mat_images.Length; i++)
            {
                Sprite _temp = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, material_sprite_name[i]);
                // Icons are looked up in the item bundle first and fall back to the material
                // bundle when the item bundle has no sprite of that name.
                if (_temp == null)
                {
                    _temp = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, material_sprite_name[i]);
                }

                manufacturing_mat_images[i].sprite = _temp;
            }
        }
    }

    public override void Show()
    {
        base.Show();        
        // Re-run on every Show so counts reflect materials gained or spent since the screen was
        // last opened.
        StartCoroutine(SetMatCount());
    }

    public override void OnBack()
    {        
        SoundManager.Instance.PlaySFX("ButtonTap");
        base.OnBack();
    }

    IEnumerator SetMatCount()
    {
        yield return StartCoroutine(ServerFunction.BlackSmith.GetMaterialCount());
    }

    public bool isManufacturing = false;

    public void OnClickManufacture()
    {
        // A full consumable inventory stops the attempt silently, before the tap sound or any
        // message.
        if (InventoryDataHandler.Instance.InventoryFullCheck(InventoryDataHandler.InventoryType.CONSUMABLE, 0)) return;

        // Blocks repeat taps while a craft is in flight or while a success or fail result is still
        // displayed.
        if (isManufacturing || result_fail.activeSelf || result_success.activeSelf) return;
        SoundManager.Instance.PlaySFX("ButtonTap");

        // 필요 재료 개수 확인
        if (!CheckMatCountForManufacturing())
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Not enough material");
            return;
        }

        // 필요 골드 확인
        if (!CheckGoldForManufacturing())
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Not enough gold");
            return;
        }

        // Set before the coroutine starts so the guard above rejects further taps; nothing in this
        // class clears it.
        isManufacturing = true;
        StartCoroutine(StartManufacturing()); 
    }

    bool CheckGoldForManufacturing()
    {
        // Strict comparison: holding exactly 20000 gold passes.
        if (GameInformation.PlayerGold < required_gold)
        {
            return false;
        }

        return true;
    }

    bool CheckMatCountForManufacturing()
    {
        for (int i = 0; i < current_mat_countList.Length; i++)
        {
            // Example: counts {20, 4, 1, 1} fail at the Thyme slot because 4 < 5; the first short
            // slot ends the loop.
            if (current_mat_countList[i] < required_mat_countList[i])
            {
                return false;
            }
        }
        return true;
    }

    bool CheckInvenCapacityForManuFacturing()
    {
        return false;
    }

    IEnumerator StartManufacturing()
    {
        Debug.Log("StartManufacturing()");
        yield return StartCoroutine(ServerFunction.BlackSmith.ManuFacturingPotion());
    }
}
