/*
 * Fills a companion dictionary page from a DictionaryCompanionInfo record: grade icons, localized
 * name and skill, stat ranges, a fresh copy of the companion's inventory animation under the
 * spawner, and text describing how to obtain it. ShowInfo stores the record in a field first,
 * because SetDropDescription reads that field rather than taking a parameter. The obtain text
 * combines stage drop entries, the evolution table and a store line, and is then trimmed of
 * trailing separators.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DictionaryCompanionScreen : MonoBehaviour
{
    [SerializeField] private GameObject petSpawner;
    [Space(10)]
    [Header("PET INFO")]
    [SerializeField] private Text petNameLabel;
    [SerializeField] private List<Image> petGradeIconList;
    [SerializeField] private Text hpValueLabel;
    [SerializeField] private Text defValuveLabel;
    [SerializeField] private Text critRateValueLabel;
    [SerializeField] private Text critDamageMultiplierValueLabel;
    [SerializeField] private Text AccuracyValueLabel;
    [SerializeField] private Text abstentionValueLabel;
    [SerializeField] private Text SkillDamagePlusValueLabel;
    [SerializeField] private Text DamageReflectionValueLabel;
    [SerializeField] private Image skillIconSprite;
    [SerializeField] private Text skillNameLabel;
    [SerializeField] private Text skillDescriptionLabel;
    [SerializeField] private Text damageValueLabel;
    [SerializeField] private Text dropDescriptionLabel;
    [SerializeField] private DictionaryCompanionInfo companionInfo;
    public GameObject PetSpawner { get => petSpawner; set => petSpawner = value; }
    public void ShowInfo(DictionaryCompanionInfo companionInfo)
    {
        this.companionInfo = companionInfo;
        // All grade icons are hidden first, so a low grade shown after a high one keeps no extra
        // icons lit; then the first Companion_Grade_ID icons are shown, which requires the list to
        // hold at least that many.
        ResetGrade();
        for (int i = 0; i < companionInfo.Companion_Grade_ID; i++)
        {
            petGradeIconList[i].gameObject.SetActive(true);
        }
        petNameLabel.text = Localization.Localize(companionInfo.Companion_Name);
        skillNameLabel.text = Localization.Localize(companionInfo.Skill_Name);
        // The skill icon is looked up by skill name, with a fixed skill icon as the fallback when
        // that sprite is missing.
        Sprite petSprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.petSkill1BundleURL, GameInformation.petSkill1BundleVersion, companionInfo.Skill_Name);
        if (petSprite == null)
        {
            petSprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.petSkill1BundleURL, GameInformation.petSkill1BundleVersion, "Razor Claw");
        }
        skillIconSprite.sprite = petSprite;
        skillIconSprite.color = Color.white;
        hpValueLabel.text = companionInfo.HP_Min + " - " + companionInfo.HP_Max;
        defValuveLabel.text = companionInfo.DEF_Min + " - " + companionInfo.DEF_Max;
        critRateValueLabel.text = companionInfo.CRIT_Rate_Min + "% - " + companionInfo.CRIT_Rate_Max + "%";
        critDamageMultiplierValueLabel.text = "0%";
        skillNameLabel.text = Localization.Localize(companionInfo.Skill_Name);
        skillDescriptionLabel.text = Localization.Localize(companionInfo.Skill_Desc);
        // The lower damage bound is Attack_Min_Min scaled by 0.8 and truncated: 57 becomes 45.
        damageValueLabel.text = (int)(companionInfo.Attack_Min_Min * 0.8f) + " - " + companionInfo.Attack_Min_Max;
        SetActivePetObject(companionInfo);
        petSpawner.SetActive(true);
        SetDropDescription();
    }
    void ResetGrade()
    {
        for (int i = 0; i < petGradeIconList.Count; i++)
        {
            petGradeIconList[i].gameObject.SetActive(false);
        }
    }
    void SetActivePetObject(DictionaryCompanionInfo companionInfo)
    {
        // DestroyImmediate removes each child at once, so childCount drops on every pass; a
        // deferred Destroy would leave the count unchanged and this loop would not end.
        while (petSpawner.transform.childCount > 0)
        {
            DestroyImmediate(petSpawner.transform.GetChild(0).gameObject);
        }

        // The prefab key is the companion name plus an Inventory suffix; passing false to
        // SetParent keeps the prefab's local transform values relative to the spawner.
        GameObject animPrefab = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab( AssetBundleURLAddress.animationPrefabBundleURL, GameInformation.animationPrefabBundleVersion,  companionInfo.Companion_Name + "Inventory"));
        animPrefab.GetComponent<Transform>().SetParent(petSpawner.transform, false);
        animPrefab.GetComponent<MeshRenderer>().sortingOrder = 3;
    }
    void SetDropDescription()
    {
        string dropedStages = string.Empty;
        // Stage drop entries are matched by comparing their Equipment_ID with the companion's ID.
        List<DictionaryStageDropComp> stageDropCompList = GameDictionary.Instance.stageDropCompInfoList.FindAll(
                  delegate (DictionaryStageDropComp x)
                  {
                      return x.Equipment_ID == companionInfo.Companion_ID;
                  }
                );

        if (stageDropCompList.Count > 0)
        {
            dropedStages = dropedStages + " - " + Localization.Localize("Obtain stage") + " : ";
        }
        for (int i = 0; i < stageDropCompList.Count; i++)
        {
            // Stage numbers run continuously at 15 per chapter: stage 17 becomes chapter 2, stage
            // 2, shown as 2-2; stage 15 is shown as 1-15.
            int chapterNumber = 1 + ((stageDropCompList[i].Stage_Number - 1) / 15);
            int stageInChapter = 1 + ((stageDropCompList[i].Stage_Number - 1) % 15);
            dropedStages = dropedStages + chapterNumber + "-" + stageInChapter;
            if (i < stageDropCompList.Count - 1)
            {
                dropedStages = dropedStages + ", ";
            }
        }

        if (!dropedStages.Equals(string.Empty))
        {
            dropedStages = dropedStages.TrimEnd(' ', ',');
        }

        if (stageDropCompList.Count > 0)
        {
            dropedStages += "\n";
        }

        // If an evolution entry produces this companion, a materials line is added: two
        // max-strengthened copies of the required companion, plus ten type-specific evolution
        // stones when the grade is above 4.
        int evoListIndex = GameDictionary.Instance.companionEvolveInfoList.FindIndex(
                    delegate (DictionaryCompanionEvolveInfo x)
                    {
                        return x.Pet_Evolve_ID == companionInfo.Companion_ID;
                    }
                  );
        if (evoListIndex != -1)
        {
            int requireCompID = GameDictionary.Instance.companionEvolveInfoList[evoListIndex].Pet_Evolve_ReqPetID;
            DictionaryCompanionInfo requireCompInfo = GameDictionary.Instance.companionInfoList.Find(
                       delegate (DictionaryCompanionInfo x)
                       {
                           return x.Companion_ID == requireCompID;
                       }
                     );

            dropedStages = dropedStages + " - " + Localization.Localize("Material for evolution") + " : "
                + Localization.Localize("Max strengthen") + " " + Localization.Localize(requireCompInfo.Companion_Name) + "(2)";

            if (companionInfo.Companion_Grade_ID > 4)
            {
                string stoneName = GameDictionary.Instance.GetEvolutionStoneNameFromType(companionInfo.Companion_Type_ID);
                dropedStages = dropedStages + ", " + Localization.Localize(stoneName) + "(10)";
            }
            dropedStages += "\n";
        }

        if (!dropedStages.Equals(string.Empty))
        {
            dropedStages = dropedStages + "<color=yellow> - " + Localization.Localize("Can be obtained through a companion purchase at the store") + "</color>\n";
        }
        else
        {
            dropedStages = dropedStages + "<color=yellow> - " + Localization.Localize("Can be obtained through a companion purchase at the store.") + "</color>\n";
        }

        // Trailing spaces, commas and newlines are stripped, so the label does not end on a blank
        // line.
        if (!dropedStages.Equals(string.Empty))
        {
            dropedStages = dropedStages.TrimEnd(' ', ',', '\n');
        }
        dropDescriptionLabel.text = dropedStages;
    }
}
