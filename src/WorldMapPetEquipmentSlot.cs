/*
 * Shows one pet slot on the world map UI. A pet item is first stored on the slot. Separate
 * initializers then draw, from that item's data, the grade background, the icon with its upgrade
 * label, and the star row, and matching reset methods blank each part again. Every Initialize
 * method reads petItemData, so InitializePetItemData or the PetItemData setter must run before any
 * of them. The grade drives two visuals on its own: a named background sprite and a star count.
 * InitializeDefaultSlot runs every reset and sets the index to -1, which gives the slot its empty
 * look.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WorldMapPetEquipmentSlot : MonoBehaviour
{
    public enum SlotStatus
    {
        EMPTY,
        EQUIPPED,
        SIZE,
    }



    [Space(10)]


    [Header("PET SLOT STATE")]

    [SerializeField]
    private int slotIndex;






    [Space(10)]


    [Header("PET DATA")]

    [SerializeField]
    private Image petCategorySprite;

    [SerializeField]
    private Image petIconSprite;

    /// <summary>
    /// Star images in display order. InitializePetGrade switches on the first one to six of them,
    /// so a SIXSTAR pet needs at least six entries here.
    /// </summary>
    [SerializeField]
    private List<Image> petGradeSpriteList;

    [SerializeField]
    private Text petUpgradeLevel;

    /// <summary>
    /// The data source for every Initialize method below. It is null after ResetPetItemData.
    /// </summary>
    [SerializeField]
    private PetItem petItemData;






    /// <summary>
    /// Read and write with no checks. -1 is the value ResetSlotIndex uses for a slot with no index.
    /// </summary>
    public int SlotIndex
    {
        get { return slotIndex; }
        set { slotIndex = value; }
    }






    public Image PetCategorySprite
    {
        get { return petCategorySprite; }
    }

    public Image PetIconSprite
    {
        get { return petIconSprite; }
    }

    public List<Image> PetGradeSpriteList
    {
        get { return petGradeSpriteList; }
    }

    public Text PetUpgradeLevel
    {
        get { return petUpgradeLevel; }
    }

    public PetItem PetItemData
    {
        get { return petItemData; }
        set { petItemData = value; }
    }






    /*
     * --------------------------------------------------
     * STATE CONTROL
     * --------------------------------------------------
    */

    public void ResetSlotIndex()
    {
        // -1 lies outside any list index, so it marks the slot as having no position.
        slotIndex = -1;
    }
    






    /*
     * --------------------------------------------------
     * GRADE CATEGORY
     * --------------------------------------------------
    */


    public void ResetGradeSprite()
    {
        petCategorySprite.sprite = null;

        // Color.clear makes the Image fully transparent even if a sprite is assigned again.
        // InitializeGradeSprite sets the tint back to white after loading.
        petCategorySprite.color = Color.clear;
    }



    /// <summary>
    /// 아이템 무지개 등급 카테고리 초기화 함수.
    /// </summary>
    public void InitializeGradeSprite()
    {
        // This default also covers any grade that is not ONESTAR to SIXSTAR, so such grades fall
        // back to the NORMAL background. For example, FOURSTAR picks RARE and SIXSTAR picks
        // LEGENDARY.
        string petGradeRainbowCategory = "NORMAL";

        if (petItemData.petGrade == PetItem.PetGrade.ONESTAR)
        {
            petGradeRainbowCategory = "NORMAL";
        }
        else if (petItemData.petGrade == PetItem.PetGrade.TWOSTAR)
        {
            petGradeRainbowCategory = "ENHANCED";
        }
        else if (petItemData.petGrade == PetItem.PetGrade.THREESTAR)
        {
            petGradeRainbowCategory = "MAGICAL";
        }
        else if (petItemData.petGrade == PetItem.PetGrade.FOURSTAR)
        {
            petGradeRainbowCategory = "RARE";
        }
        else if (petItemData.petGrade == PetItem.PetGrade.FIVESTAR)
        {
            petGradeRainbowCategory = "EPIC";
        }
        else if (petItemData.petGrade == PetItem.PetGrade.SIXSTAR)
        {
            petGradeRainbowCategory = "LEGENDARY";
        }

        // The grade name chosen above is the asset name looked up in the inner background bundle
        // at the stored bundle version.
        petCategorySprite.sprite = AssetBundleLoader.Instance.
            GetAssetBundleSprite("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
            GameInformation.innerBackgroundBundleVersion,
            petGradeRainbowCategory);

        // A white tint shows the sprite as drawn and undoes the transparency set by
        // ResetGradeSprite.
        petCategorySprite.color = Color.white;
    }






    /*
     * --------------------------------------------------
     * ICON SPRITE CONTROL
     * --------------------------------------------------
    */


    public void ResetPetIconSprite()
    {
        petIconSprite.sprite = null;
        petIconSprite.color = Color.clear;

        petUpgradeLevel.text = null;
    }



    /// <summary>
    /// 펫 아이콘 스프라이트 초기화 함수.
    /// </summary>
    public void InitializePetIconSprite()
    {
        // The pet's name is also the asset name looked up in the pet icon bundle.
        petIconSprite.sprite = AssetBundleLoader.Instance.
            GetAssetBundleSprite("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle",
            GameInformation.petIconBundleVersion,
            petItemData.petName);

        petIconSprite.color = Color.white;
        


        /*
        * --------------------------------------------------
        * 강화수치 텍스트 초기화
        * 만렙 -> Max
        * --------------------------------------------------
        */
        if(petItemData.petStrengthenLevel == petItemData.petMaxStrengthenLevel)
        {
            // The cap is checked first, so a pet at its maximum shows the localized Max label
            // rather than a number. For example, level 10 of max 10 shows Max, 3 of 10 shows +3,
            // and 0 of 10 shows nothing.
            petUpgradeLevel.text =
                Localization.Localize("Max");
        }
        else
        {
            if(petItemData.petStrengthenLevel != 0)
            {
                petUpgradeLevel.text = "+" + petItemData.petStrengthenLevel.ToString();
            }
            else
            {
                petUpgradeLevel.text = string.Empty;
            }
        }
    }






    /*
     * --------------------------------------------------
     * STARS CONTROL
     * --------------------------------------------------
    */

    public void ResetPetGrade()
    {
        for(int index = 0; index < petGradeSpriteList.Count; index++)
        {
            // Stars are only hidden, not destroyed, so InitializePetGrade can switch them back on.
            petGradeSpriteList[index].gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// 펫 등급 별 갯수 스프라이트 초기화 함수.
    /// </summary>
    public void InitializePetGrade()
    {
        // Grades that match no branch below keep this single star.
        int petStarCount = 1;

        if (petItemData.petGrade == PetItem.PetGrade.ONESTAR)
        {
            petStarCount = 1;
        }
        else if (petItemData.petGrade == PetItem.PetGrade.TWOSTAR)
        {
            petStarCount = 2;
        }
        else if (petItemData.petGrade == PetItem.PetGrade.THREESTAR)
        {
            petStarCount = 3;
        }
        else if (petItemData.petGrade == PetItem.PetGrade.FOURSTAR)
        {
            petStarCount = 4;
        }
        else if (petItemData.petGrade == PetItem.PetGrade.FIVESTAR)
        {
            petStarCount = 5;
        }
        else if (petItemData.petGrade == PetItem.PetGrade.SIXSTAR)
        {
            petStarCount = 6;
        }

        // This loop only activates stars. Hiding the rest is left to ResetPetGrade, so resetting
        // first leaves exactly petStarCount stars visible.
        for (int index = 0; index < petStarCount; index++)
        {
            petGradeSpriteList[index].gameObject.SetActive(true);
        }
    }






    /*
     * --------------------------------------------------
     * PET ITEM DATA CONTROL
     * --------------------------------------------------
    */

    public void ResetPetItemData()
    {
        petItemData = null;
    }



    /// <summary>
    /// 아이템 정보 초기화 함수.
    /// </summary>
    public void InitializePetItemData(PetItem petItemData)
    {
        // Stores the reference that all the Initialize methods read.
        this.petItemData = petItemData;
    }






    /*
     * --------------------------------------------------
     * DEFAULT SLOT CONTROL
     * --------------------------------------------------
    */

    /// <summary>
    /// 기본 슬롯 초기화 함수.
    /// </summary>
    public void InitializeDefaultSlot()
    {
        // None of these resets reads petItemData, so their order does not matter. Afterwards the
        // slot is transparent, has no stars, has an empty label, holds no data and has index -1.
        ResetGradeSprite();
        ResetPetGrade();
        ResetPetIconSprite();
        ResetPetItemData();
        ResetSlotIndex();
    }
}
