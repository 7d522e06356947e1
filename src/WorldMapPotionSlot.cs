/*
 * Shows one potion slot on the world map UI through paired Reset and Initialize methods for the
 * count label, star row, jewel row, required-level text, category background and item icon. Reset
 * methods hide or blank their part. Initialize methods only switch things on or fill them in, so
 * the matching reset has to run first for a slot to show only its new values. Counts passed in are
 * clamped, so stars run from one to six and jewels from one to four.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class WorldMapPotionSlot : MonoBehaviour
{
    [Space(10)]


    [Header("SLOT VARIABLES")]

    [SerializeField]
    private Image itemCategorySprite;

    [SerializeField]
    private Image itemSprite;

    [SerializeField]
    private Image blackOverlaySprite;

    /// <summary>
    /// InitializeGrade can switch on up to six of these, so the list needs at least six images.
    /// </summary>
    [SerializeField]
    public List<Image> itemGradeSpriteList;

    [SerializeField]
    private Image jewelContainer;

    /// <summary>
    /// InitializeJewel can switch on up to four of these, so the list needs at least four images.
    /// </summary>
    [SerializeField]
    private List<Image> itemJewelSpriteList;

    [SerializeField]
    public Text requiredLevelLabel;

    [SerializeField]
    public Text upgradeLevelLabel;

    [SerializeField]
    public Text itemNameLabel;

    [SerializeField]
    private Text itemCountLabel;



    public void ResetItemCountLabel()
    {
        // Hides the label by making it transparent; its old text stays in place.
        itemCountLabel.color = Color.clear;
    }

    public void InitializeItemCountLabel(int itemCount)
    {
        // A count of zero or less leaves the label as it was. A count of 3 shows x3 in white.
        if (itemCount > 0)
        {
            itemCountLabel.color = Color.white;
            itemCountLabel.text = "x" + itemCount.ToString();
        }
    }

    public Text ItemCountLabel
    {
        get { return itemCountLabel; }
        set { itemCountLabel = value; }
    }

    public Image ItemCategorySprite
    {
        get { return itemCategorySprite; }
        set { itemCategorySprite = value; }
    }

    public Image ItemSprite
    {
        get { return itemSprite; }
        set { itemSprite = value; }
    }






    /*
     * --------------------------------------------------
     * GRADE CONTROL
     * --------------------------------------------------
     */

    /// <summary>
    /// 아이템 등급 초기화 함수.
    /// </summary>
    public void ResetGrade()
    {
        for (int i = 0; i < itemGradeSpriteList.Count; i++)
        {
            itemGradeSpriteList[i].gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// 아이템 등급 초기화 함수.
    /// </summary>
    public void InitializeGrade(int starCount)
    {
        // The clamp keeps the loop inside the star list: 0 shows one star and 9 shows six.
        starCount = Mathf.Clamp(starCount, 1, 6);

        for (int i = 0; i < starCount; i++)
        {
            itemGradeSpriteList[i].gameObject.SetActive(true);
        }
    }






    /*
     * --------------------------------------------------
     * JEWEL CONTROL
     * --------------------------------------------------
    */

    /// <summary>
    /// 아이템 소켓 레벨 초기화 함수.
    /// </summary>
    public void ResetJewel()
    {
        // Hiding the container along with each jewel clears the whole jewel row.
        jewelContainer.gameObject.SetActive(false);

        for (int i = 0; i < itemJewelSpriteList.Count; i++)
        {
            itemJewelSpriteList[i].gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// 아이템 소켓 레벨 초기화 함수.
    /// </summary>
    public void InitializeJewel(int jewelCount)
    {
        jewelContainer.gameObject.SetActive(true);

        // The container is already visible, so even a jewel count of 0 shows one jewel, and 7
        // shows four.
        jewelCount = Mathf.Clamp(jewelCount, 1, 4);

        for (int i = 0; i < jewelCount; i++)
        {
            itemJewelSpriteList[i].gameObject.SetActive(true);
        }
    }






    /*
     * --------------------------------------------------
     * TEXT CONTROL
     * --------------------------------------------------
    */

    /// <summary>
    /// 아이템 레벨 초기화 함수.
    /// </summary>
    public void ResetUpgradeLevelLabel()
    {
        upgradeLevelLabel.text = string.Empty;
    }






    /// <summary>
    /// 아이템 레벨 초기화 함수.
    /// </summary>
    public void ResetRequiredLevelLabel()
    {
        requiredLevelLabel.text = string.Empty;
    }



    /// <summary>
    /// 아이템 요구 레벨 초기화 함수.
    /// </summary>
    public void InitializeRequiredLevellabel(int requiredLevel)
    {
        // Joins the localized Lvl. text, a space and the number, so level 12 becomes that text
        // followed by 12.
        requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + requiredLevel.ToString();
    }






    /*
    * --------------------------------------------------
    * CATEGORY CONTROL
    * --------------------------------------------------
   */

    /// <summary>
    /// 아이템 무지개 등급 카테고리 초기화 함수.
    /// </summary>
    public void ResetCategorySprite()
    {
        itemCategorySprite.sprite = null;

        // A null sprite plus a clear tint makes the category background draw nothing.
        itemCategorySprite.color = Color.clear;
    }



    /*
     * --------------------------------------------------
     * DEFAULT SLOT CONTROL
     * --------------------------------------------------
    */

    /// <summary>
    /// 아이템 슬롯 아이콘 스프라이트 초기화 함수.
    /// </summary>
    public void ResetItemSprite()
    {
        itemSprite.sprite = null;

        // Like the category reset, this leaves an empty, fully transparent icon.
        itemSprite.color = Color.clear;
    }
}
