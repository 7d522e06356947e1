/*
 * Refreshes the upgrade screen's ten material slots and gold cost every frame from the
 * AccessoryUpgrade component on the same object. In reinforce mode, each filled material slot
 * shows a companion marker and a "+N" or "Max" level label, and each filled slot adds 2000 gold to
 * the cost. Otherwise the base cost is a flat 30000. In both cases, production skill 104 lowers
 * the cost by 4% per level before it is shown in GoldText.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// References to the two labels inside one material slot: the companion marker and the upgrade
/// level text.
/// </summary>
public struct AccessorySlotComponent
{
    public Text CompanionText;
    public Text UpgradeLevelText;



    public AccessorySlotComponent(Text companion ,Text level)
    {
        CompanionText = companion;
        UpgradeLevelText = level;
    }
}

public class AccessorySlotView : MonoBehaviour {

    public List<AccessorySlotComponent> accessorySlotComponents = new List<AccessorySlotComponent>();

    [SerializeField]
    private GameObject[] ItemSlots;

    public Text GoldText;
    
    private AccessoryUpgrade accessoryUpgrade;
    /// <summary>
    /// Count of filled material slots found in the current frame, which drives the reinforce gold
    /// cost.
    /// </summary>
    int iOpenCount;



    /// <summary>
    /// Expects at least ten ItemSlots, each with the companion Text as child 0 and the level Text
    /// as child 1.
    /// </summary>
    void Start () {
        for (int i = 0; i < 10; i++)
        {
            accessorySlotComponents.Add(new AccessorySlotComponent(ItemSlots[i].transform.GetChild(0).GetComponent<Text>(), ItemSlots[i].transform.GetChild(1).GetComponent<Text>()));
        }

        accessoryUpgrade= GetComponent<AccessoryUpgrade>();
    }
	
	void Update () {
	    if(accessoryUpgrade != null)
        {
            if (accessoryUpgrade.reinforce)
            {
                iOpenCount = 0;

                for (int i = 0; i < accessoryUpgrade.MaterialAccessoryItems.Length; ++i) {
                    try
                    {
                        // Filled slots are those with a non-null item and a non-empty name. Empty
                        // ones reach throw null, which raises a NullReferenceException, so they
                        // share the catch branch that hides both labels.
                        if (accessoryUpgrade.MaterialAccessoryItems[i] != null && !string.IsNullOrEmpty(accessoryUpgrade.MaterialAccessoryItems[i].ItemName))
                        {
                            // Accessory types 3 and above are companion accessories and show the
                            // companion marker.
                            if (accessoryUpgrade.MaterialAccessoryItems[i].AccessoryType >= 3)
                            {
                                accessorySlotComponents[i].CompanionText.gameObject.SetActive(true);
                            }
                            else
                            {
                                accessorySlotComponents[i].CompanionText.gameObject.SetActive(false);
                            }

                            // "Max" is tested first, so an item at or above its cap never shows
                            // "+N". Level 0 hides the label.
                            if(accessoryUpgrade.MaterialAccessoryItems[i].ItemUpgradeLevel >= accessoryUpgrade.MaterialAccessoryItems[i].itemMaxUpgradeLevel)
                            {
                                accessorySlotComponents[i].UpgradeLevelText.gameObject.SetActive(true);
                                accessorySlotComponents[i].UpgradeLevelText.text = Localization.Localize("Max");
                            }
                            else if(accessoryUpgrade.MaterialAccessoryItems[i].ItemUpgradeLevel > 0)
                            {
                                accessorySlotComponents[i].UpgradeLevelText.gameObject.SetActive(true);
                                accessorySlotComponents[i].UpgradeLevelText.text = string.Format("+{0}", accessoryUpgrade.MaterialAccessoryItems[i].ItemUpgradeLevel);
                            }
                            else
                            {
                                accessorySlotComponents[i].UpgradeLevelText.gameObject.SetActive(false);
                                accessorySlotComponents[i].UpgradeLevelText.text =string.Empty;
                            }

                            ++iOpenCount;
                        }
                        else
                            throw null;
                    }
                    catch
                    {
                        accessorySlotComponents[i].CompanionText.gameObject.SetActive(false);
                        accessorySlotComponents[i].UpgradeLevelText.gameObject.SetActive(false);
                        accessorySlotComponents[i].UpgradeLevelText.text = string.Empty;
                    }
                }

                // For example, 3 filled slots with skill 104 at level 5 give a discount of 4 × 5 ×
                // 0.01 = 0.2, so 6000 - 1200 = 4800, shown as "4,800".
                int temp_PlusGold = (iOpenCount * 2000);
                int skillGoldUpLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.
                                             Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;

                float tempGoldPercent = 4.0f * skillGoldUpLevel * 0.01f;
                int GoldPlus = Mathf.RoundToInt(temp_PlusGold - (tempGoldPercent * temp_PlusGold));

                // The "###,###" format prints nothing for 0, so an empty material list shows blank
                // text instead of "0".
                GoldText.text = GoldPlus.ToString("###,###");
            }
            else
            {
                // With the same level-5 skill, 30000 becomes 24000.
                int temp_PlusGold = 30000;
                int skillGoldUpLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.
                                            Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;

                float tempGoldPercent = 4.0f * skillGoldUpLevel * 0.01f;
                int GoldPlus = Mathf.RoundToInt(temp_PlusGold - (tempGoldPercent * temp_PlusGold));

                GoldText.text = GoldPlus.ToString("###,###");
            }
            
        }
	}

    /// <summary>
    /// Clears the text of both labels in every slot but leaves their active state as it is.
    /// </summary>
    public void ItemReset()
    {
        for (int i = 0; i < accessorySlotComponents.Count; ++i)
        {
            accessorySlotComponents[i].UpgradeLevelText.text = string.Empty;
            accessorySlotComponents[i].CompanionText.text = string.Empty;
        }
    }
}
