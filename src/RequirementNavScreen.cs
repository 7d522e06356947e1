/*
 * Fills a panel that shows where a requirement item can be obtained: a companion, a gemstone
 * fragment, an enhancement material, or a pair of level-up and rank-up tokens. Each public
 * Initialize method first calls ResetSlots to hide every slot, star and hint. It then sets the
 * header name, sprite and description, and turns a dot-separated list of navigation type codes
 * into active ItemRequirementSlot entries in array order. Type code 1 means game stages, and each
 * extra stage spills into the following slot while the loop index and count are shifted to stay
 * aligned. A stage number becomes a label of area name plus "area-position", using a ceiling
 * division by 15 and GetStageNumberEquivalent. InitializeRequirementNavValuesMulti stores its two
 * token names in data1 and data2 so the Acquisition and Inventory tab handlers, and Show, can
 * rebuild either view later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// class that handles requirement navigation panel
public class RequirementNavScreen : ActiveScreen
{
    /// <summary>
    /// requirementSprite is the header icon. itemCategory is the header background, which is set
    /// only by the companion initializer, from its category string.
    /// </summary>
    public Image requirementSprite, itemCategory; // requirement item image
    /// <summary>
    /// The description label is emptied by ResetSlots, so an initializer that never sets it leaves
    /// the header with no description.
    /// </summary>
    public Text requirementNameLabel, requirementDescLabel; // requirement item name (ex. Bronze Evolution Stone, Gemstone A, Gemstone B, etc.)
    /// <summary>
    /// Slots are filled from index 0 upward. A stage-type source takes one slot per stage, so the
    /// array must hold every navigation type plus every extra stage. A larger index throws
    /// IndexOutOfRangeException.
    /// </summary>
    public ItemRequirementSlot[] itemRequirementSlots; // slots where navigation types will be assigned

    /// <summary>
    /// Holds the raw dot-split navigation codes of the matched material. The loops work on a
    /// separate List copy, because they insert into it.
    /// </summary>
    public string[] navigationTypes; // list of navigation types
    /// <summary>
    /// Stage strings of the current item. Material initializers split them on '.', companion
    /// initializers on ','. The aggregated companion path also removes duplicates.
    /// </summary>
    public string[] navigationStages; // list of corresponding stages for each navigation type

    /// <summary>
    /// Used only for grade 2 and 3 companions. It holds the de-duplicated stages parsed to int and
    /// sorted ascending, so the lowest stage lands in the first slot.
    /// </summary>
    public int[] navigationStagesSorted; // list of sorted navigation stages depending on availability
    /// <summary>
    /// Inventory tab entries. The token view uses indexes 0 to 5 (three level-up, then three
    /// rank-up), and the shield view uses index 0 and hides the rest.
    /// </summary>
    public List<InventoryRequirement> inventoryRequirements; // requirements

    public GameObject navigatationStar; // requirement item star level mark

    /// <summary>
    /// Individual star images. ResetSlots hides the first six and the initializers show the first N
    /// by grade, so the array needs at least six entries.
    /// </summary>
    public Image[] navigatationStarSingle;
    /// <summary>
    /// hintItem1 is shown for weapon requirements and hintItem2 for armor ones, both only by
    /// InitializeRequirementNavValues. Every other initializer leaves them hidden after ResetSlots.
    /// </summary>
    public GameObject hintItem1, hintItem2;

    /// <summary>
    /// Comma-separated stage values collected from every companion of the source grade. The
    /// companion path appends to it with +=, so it relies on ResetSlots clearing it first.
    /// </summary>
    public string tempStages;
    /// <summary>
    /// Navigation codes gathered alongside tempStages. Each appended entry may itself contain dots,
    /// so it is later split on both ',' and '.'.
    /// </summary>
    public string tempNavs;

    /// <summary>
    /// Shown only for grade 2 and 3 companions, which come from random evolution, and hidden for
    /// every other grade.
    /// </summary>
    public Image randomIconCollection;

    /// <summary>
    /// Order matters: these names fill inventoryRequirements 0 to 2 in the token view.
    /// </summary>
    private readonly string[] LevelUpTokens = new string[] { "Bronze Level Up Token", "Silver Level Up Token", "Gold Level Up Token" };
    /// <summary>
    /// These fill inventoryRequirements 3 to 5, at index minus LevelUpTokens.Length.
    /// </summary>
    private readonly string[] RankUpTokens = new string[] { "Bronze Rank Up Token", "Silver Rank Up Token", "Gold Rank Up Token" };
    /// <summary>
    /// The gold names are compared with data1 and data2 to choose between the Gold Token view and
    /// the Shield view, both for the header and for the inventory tab.
    /// </summary>
    private readonly string GOLD_LVL_UP_TOKEN_STRING = "Gold Level Up Token";
    private readonly string GOLD_RANK_UP_TOKEN_STRING = "Gold Rank Up Token";
    private string defaultRequirementIconNone = "collection requirement none";

    /// <summary>
    /// Tab images. The selected tab is tinted ReadOnlyValue.Outcolor and the other is set back to
    /// white.
    /// </summary>
    [SerializeField]
    private Image AcquisitionButton;
    [SerializeField]
    private Image InventoryButton;

    /// <summary>
    /// Level-up token name from the last InitializeRequirementNavValuesMulti call. The tab handlers
    /// and Show reuse it, and it is null until that method has run once.
    /// </summary>
    private string data1;
    /// <summary>
    /// Rank-up token name stored alongside data1 for the same tab rebuilds.
    /// </summary>
    private string data2;

    /// <summary>
    /// Only one of these panels is active at a time: the Multi initializer shows the acquisition
    /// panel and InitializeInventoryData shows the inventory panel.
    /// </summary>
    public GameObject AcquisitionScrollPanel, InventoryScrollPanel;

    // resets requirement slot values to default
    private void ResetSlots()
    {
        // requirement slots
        for (int i = 0; i < itemRequirementSlots.Length; i++)
        {
            // Every slot is hidden so that slots filled for a previous item do not linger.
            // Initializers re-activate only the slots they fill.
            itemRequirementSlots[i].gameObject.SetActive(false);
        }

        // requirement item stars
        for (int i = 0; i < 6; i++)
        {
            // Exactly six stars are hidden here. A shorter navigatationStarSingle array would
            // throw.
            this.navigatationStarSingle[i].gameObject.SetActive(false);
        }

        // single star hint
        this.hintItem1.gameObject.SetActive(false);
        // Both hints are hidden here. Only InitializeRequirementNavValues turns one of them back
        // on.
        this.hintItem2.gameObject.SetActive(false);

        // requirement item description
        this.requirementDescLabel.text = string.Empty;
        // The temp accumulators must start empty, because the companion path appends to them.
        // Without this, the previous call's stages and codes would be added in.
        this.tempNavs = string.Empty;
        this.tempStages = string.Empty;
    }

    // public method that initializes and displays requirement item data to UI depending on navigation availability (companions)
    public void InitializeCompanionRequirementNavValues(
        string requirementName, int itemGrade, string category, bool hasManyRequirements = false, bool isGachaOnlyCompanion = false)
    {
        // Grades 2 and 3 show the merged sources of every companion one grade lower, since those
        // companions evolve into this one. Every other grade looks up the named companion's own
        // source row. The panel is always reset first.
        this.ResetSlots();

        // All companion source data comes from the collection screen's parallel lists. If the
        // returned screen is not a CollectionScreen, the 'as' cast yields null and later member
        // access throws.
        CollectionScreen collectionScreen =
            UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen;

        this.requirementNameLabel.text = Localization.Localize(requirementName);

        // The header icon is loaded from the pet icon bundle by the requirement name. The colour
        // is then set to white so any earlier tint does not carry over.
        this.requirementSprite.sprite =
            AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.studio.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle",
                                                            GameInformation.petIconBundleVersion,
                                                            requirementName);
        this.requirementSprite.color = Color.white;

        // Only grades 2 and 3 get the random-evolution text, and they also override the caller's
        // category so the background matches the grade: 2 gives "ENHANCED" and 3 gives "MAGICAL".
        // Other grades clear the text and keep the passed category.
        if (itemGrade == 2 ||
            itemGrade == 3)
        {
            if (itemGrade == 2)
            {
                this.requirementDescLabel.text =
                    Localization.Localize("Can be randomly obtained by evolving any two of the same 1 Star companions.");
                category = "ENHANCED";
            }
            else
            {
                this.requirementDescLabel.text =
                    Localization.Localize("Can be randomly obtained by evolving any two of the same 2 Star companions.");
                category = "MAGICAL";
            }
        }
        else
        {
            this.requirementDescLabel.text = string.Empty;
        }

        // This runs after the grade text, so a gacha-only companion's note replaces any evolution
        // description.
        if (isGachaOnlyCompanion)
        {
            this.requirementDescLabel.text = Localization.Localize("Companion can only be obtained via companion draw.");
        }

        // The background sprite is looked up by the category, which may have been overridden
        // above.
        this.itemCategory.sprite =
            AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.studio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                                                            GameInformation.innerBackgroundBundleVersion,
                                                            category);
        this.itemCategory.color = Color.white;

        // Aggregated path, taken only for grade 2 or 3. It shows itemGrade stars before the grade
        // is reduced.
        if (itemGrade > 1 && itemGrade < 4)
        {
            this.randomIconCollection.gameObject.SetActive(true);

            for (int i = 0; i < itemGrade; i++)
            {
                this.navigatationStarSingle[i].gameObject.SetActive(true);
            }

            // After decrementing, the grade names the source companions. For example, a 3-star
            // becomes 2 and reads SortedTwoStarIndexes, and a 2-star becomes 1 and reads
            // SortedOneStarIndexes.
            itemGrade--;

            if (itemGrade == 1)
            {
                // SortedOneStarIndexes gives indexes into the collection screen's parallel
                // descending-order lists. Entries whose stage string is "-1" are skipped, so they
                // add neither stages nor codes. Each kept entry adds a trailing comma.
                for (int i = 0; i < collectionScreen.SortedOneStarIndexes.Count; i++)
                {
                    var currId = collectionScreen.SortedOneStarIndexes[i];
                    if (collectionScreen.companionStageDescendingOrder[currId] == "-1")
                    {
                        continue;
                    }
                    this.tempStages += collectionScreen.companionStageDescendingOrder[currId] + ",";
                    this.tempNavs += collectionScreen.CompanionNavigationDescendingOrder[currId] + ",";
                }
                // The header is renamed to the source grade, replacing the requested companion's
                // name set earlier.
                this.requirementNameLabel.text = Localization.Localize("One-Star Companion");
            }
            else if (itemGrade == 2)
            {
                // Same gathering as the one-star branch, but over the two-star index list.
                for (int i = 0; i < collectionScreen.SortedTwoStarIndexes.Count; i++)
                {
                    var currId = collectionScreen.SortedTwoStarIndexes[i];
                    if (collectionScreen.companionStageDescendingOrder[currId] == "-1")
                    {
                        continue;
                    }
                    this.tempStages += collectionScreen.companionStageDescendingOrder[currId] + ",";
                    this.tempNavs += collectionScreen.CompanionNavigationDescendingOrder[currId] + ",";
                }
                this.requirementNameLabel.text = Localization.Localize("Two-Star Companion");
            }
            // Drops the final trailing comma. If every entry was skipped the string is empty, and
            // Remove(-1) throws ArgumentOutOfRangeException.
            tempStages = tempStages.Remove(tempStages.Length - 1);
            tempNavs = tempNavs.Remove(tempNavs.Length - 1);
            // Duplicate stage strings are removed before parsing. For example, "3,3,17" becomes
            // ["3","17"].
            this.navigationStages = this.tempStages.Split(',').Distinct().ToArray();
            // Any non-numeric stage text makes int.Parse throw FormatException. Sorting makes the
            // stage slots ascend.
            this.navigationStagesSorted = Array.ConvertAll(this.navigationStages, int.Parse);
            Array.Sort(this.navigationStagesSorted);


            // Splitting on both separators and then Distinct merges every companion's codes into
            // one set. For example, "1.2,1.3" becomes ["1","2","3"], giving one slot per source
            // type.
            List<string> navTypes = this.tempNavs.Split(',', '.').Distinct().ToList();
            // navTypes_Count grows whenever extra stage slots are inserted, so the loop also
            // reaches the types that were shifted right.
            int navTypes_Count = navTypes.Count;
            int temptStageCount = 0;
            for (int i = 0; i < navTypes_Count; i++)
            {
                // Slot i is activated with its parsed code, and the stage is zeroed so a slot
                // reused from an earlier item does not keep an old stage.
                this.itemRequirementSlots[i].gameObject.SetActive(true);
                this.itemRequirementSlots[i].navigationType = int.Parse(navTypes[i].ToString());
                this.itemRequirementSlots[i].navigationStage = 0;

                // Type 1 lists stages. The first sorted stage goes into slot i and every further
                // stage into slot i+1, after which i advances, so the stages occupy consecutive
                // slots.
                if (this.itemRequirementSlots[i].navigationType == 1)
                {
                    for (int j = 0; j < navigationStagesSorted.Length; j++)
                    {
                        int stage = int.Parse(this.navigationStagesSorted[j].ToString());

                        if (j == 0)
                        {
                            // The area is the stage divided by 15, rounded up. For example, stage
                            // 17 gives 17/15 = 1.13, which rounds up to area 2 ("Mountain Path
                            // 2-"), and GetStageNumberEquivalent(17) gives "2", so the label reads
                            // "Mountain Path 2-2". Stage 15 gives area 1, position 15.
                            int location = (int)Math.Ceiling((double)stage / 15);

                            string stageString = string.Empty;
                            // free up first text slot
                            this.itemRequirementSlots[i].navigationLabel.text = string.Empty;
                            // Areas 1 to 8 map to fixed localized names, each followed by its area
                            // number and a dash.
                            if (location == 1)
                            {
                                stageString = Localization.Localize("Forbidden Forest") + " 1-";
                            }
                            else if (location == 2)
                            {
                                stageString = Localization.Localize("Mountain Path") + " 2-";
                            }
                            else if (location == 3)
                            {
                                stageString = Localization.Localize("Fiery Pit") + " 3-";
                            }
                            else if (location == 4)
                            {
                                stageString = Localization.Localize("Ruins") + " 4-";
                            }
                            else if (location == 5)
                            {
                                stageString = Localization.Localize("Crystal Cave") + " 5-";
                            }
                            else if (location == 6)
                            {
                                stageString = Localization.Localize("Enchanted Forest") + " 6-";
                            }
                            else if (location == 7)
                            {
                                stageString = Localization.Localize("Totem Island") + " 7-";
                            }
                            else if (location == 8)
                            {
                                stageString = Localization.Localize("Dark Forest") + " 8-";
                            }
                            else
                            {
                                // A stage at or below 0, or above 120, gives an area outside 1 to
                                // 8, so the label shows only the position number.
                                stageString = string.Empty;
                            }
                            // The label was emptied just before, so this += leaves exactly one
                            // entry.
                            this.itemRequirementSlots[i].navigationLabel.text += stageString + this.GetStageNumberEquivalent(stage);
                            // The raw stage is stored on the slot next to its label.
                            this.itemRequirementSlots[i].navigationStage = stage;
                        }
                        else
                        {
                            // check if there is still emtpy item navigation slots
                            if ((i + 1) >= 10)
                            {
                                // Ends the whole method once the next slot index would reach 10.
                                // Remaining stages and any navigation types not yet reached are
                                // left unfilled.
                                return;
                            }
                            // Each additional stage is written into the slot after the current
                            // one.
                            this.itemRequirementSlots[i + 1].navigationStage = stage;

                            int location = (int)Math.Ceiling((double)stage / 15);

                            string stageString = string.Empty;
                            // free up second text slot
                            this.itemRequirementSlots[i + 1].navigationLabel.text = string.Empty;
                            if (location == 1)
                            {
                                stageString = Localization.Localize("Forbidden Forest") + " 1-";
                            }
                            else if (location == 2)
                            {
                                stageString = Localization.Localize("Mountain Path") + " 2-";
                            }
                            else if (location == 3)
                            {
                                stageString = Localization.Localize("Fiery Pit") + " 3-";
                            }
                            else if (location == 4)
                            {
                                stageString = Localization.Localize("Ruins") + " 4-";
                            }
                            else if (location == 5)
                            {
                                stageString = Localization.Localize("Crystal Cave") + " 5-";
                            }
                            else if (location == 6)
                            {
                                stageString = Localization.Localize("Enchanted Forest") + " 6-";
                            }
                            else if (location == 7)
                            {
                                stageString = Localization.Localize("Totem Island") + " 7-";
                            }
                            else if (location == 8)
                            {
                                stageString = Localization.Localize("Dark Forest") + " 8-";
                            }
                            else
                            {
                                stageString = string.Empty;
                            }
                            this.itemRequirementSlots[i + 1].navigationLabel.text += stageString + this.GetStageNumberEquivalent(stage);

                            // The spill slot gets type 1 and is activated, since it may have been
                            // hidden by ResetSlots.
                            this.itemRequirementSlots[i + 1].navigationType = 1;
                            this.itemRequirementSlots[i + 1].gameObject.SetActive(true);
                            // Inserting "1" keeps navTypes lined up with slot indexes once i
                            // advances. For example, with navTypes ["1","2"] and stages [3,17],
                            // slot 0 gets 3 and slot 1 gets 17. The list becomes ["1","1","2"],
                            // the count becomes 3, and i=2 then labels Blacksmith.
                            navTypes.Insert(i + 1, "1");
                            i++;
                            temptStageCount++;
                        }
                    }

                    // update navigation slots count
                    navTypes_Count += temptStageCount;
                    // The counter is cleared so a later type-1 entry counts only its own extra
                    // stages.
                    temptStageCount = 0;
                }
                else if (this.itemRequirementSlots[i].navigationType == 2)
                {
                    // Codes 2 to 9 get fixed localized labels. Any other code leaves the slot
                    // active with whatever label text it already had.
                    this.itemRequirementSlots[i].navigationLabel.text = Localization.Localize("Blacksmith");
                }
                else if (this.itemRequirementSlots[i].navigationType == 3)
                {
                    this.itemRequirementSlots[i].navigationLabel.text = Localization.Localize("Merchant");
                }
                else if (this.itemRequirementSlots[i].navigationType == 4)
                {
                    this.itemRequirementSlots[i].navigationLabel.text = Localization.Localize("Item Mall");
                }
                else if (this.itemRequirementSlots[i].navigationType == 5)
                {
                    this.itemRequirementSlots[i].navigationLabel.text = Localization.Localize("Companion");
                }
                else if (this.itemRequirementSlots[i].navigationType == 6)
                {
                    this.itemRequirementSlots[i].navigationLabel.text = Localization.Localize("Inventory");
                }
                else if (this.itemRequirementSlots[i].navigationType == 7)
                {
                    this.itemRequirementSlots[i].navigationLabel.text = Localization.Localize("Skills");
                }
                else if (this.itemRequirementSlots[i].navigationType == 8)
                {
                    this.itemRequirementSlots[i].navigationLabel.text = Localization.Localize("Arena");
                }
                else if (this.itemRequirementSlots[i].navigationType == 9)
                {
                    this.itemRequirementSlots[i].navigationLabel.text = Localization.Localize("Friends");
                }
            }
        }
        else
        {
            // Taken for grade 1, above 3, or at or below 0. Each of these shows the companion's
            // own sources.
            this.randomIconCollection.gameObject.SetActive(false);

            int defaultGradeDisplay = 0;

            // A companion above 3 stars that is not gacha-only shows one star fewer. For example,
            // non-gacha grade 4 shows 3 stars, and gacha-only grade 4 shows 4.
            if (itemGrade > 3 && !isGachaOnlyCompanion)
            {
                defaultGradeDisplay = 1;
            }

            // display star level
            for (int i = 0; i < itemGrade - defaultGradeDisplay; i++)
            {
                this.navigatationStarSingle[i].gameObject.SetActive(true);
            }

            // Looks the companion up by exact name. The name, stage and navigation lists are
            // parallel by index. If no name matches, no slot is shown.
            for (int i = 0; i < collectionScreen.companionNameDescendingOrder.Count; i++)
            {
                if (collectionScreen.companionNameDescendingOrder[i].Equals(requirementName))
                {
                    // Stages are split on ',' and kept in data order, without sorting or removing
                    // duplicates, unlike the aggregated path.
                    this.navigationStages = collectionScreen.companionStageDescendingOrder[i].Split(',');

                    // This companion's own codes are separated by '.'.
                    List<string> navTypes = collectionScreen.CompanionNavigationDescendingOrder[i].Split('.').ToList();
                    int navTypes_Count = navTypes.Count;
                    int temptStageCount = 0;

                    for (int j = 0; j < navTypes_Count; j++)
                    {
                        // Same slot setup as the aggregated path, using j as the slot index.
                        this.itemRequirementSlots[j].gameObject.SetActive(true);
                        this.itemRequirementSlots[j].navigationType = int.Parse(navTypes[j].ToString());
                        this.itemRequirementSlots[j].navigationStage = 0;

                        // Stage handling matches the aggregated path, but reads navigationStages
                        // in their stored order.
                        if (this.itemRequirementSlots[j].navigationType == 1)
                        {
                            for (int k = 0; k < this.navigationStages.Length; k++)
                            {
                                // int.Parse throws on empty or non-numeric stage text.
                                int stage = int.Parse(this.navigationStages[k].ToString());

                                if (k == 0)
                                {
                                    int location = (int)Math.Ceiling((double)stage / 15);

                                    string stageString = string.Empty;
                                    // free up first text slot
                                    this.itemRequirementSlots[j].navigationLabel.text = string.Empty;
                                    if (location == 1)
                                    {
                                        stageString = Localization.Localize("Forbidden Forest") + " 1-";
                                    }
                                    else if (location == 2)
                                    {
                                        stageString = Localization.Localize("Mountain Path") + " 2-";
                                    }
                                    else if (location == 3)
                                    {
                                        stageString = Localization.Localize("Fiery Pit") + " 3-";
                                    }
                                    else if (location == 4)
                                    {
                                        stageString = Localization.Localize("Ruins") + " 4-";
                                    }
                                    else if (location == 5)
                                    {
                                        stageString = Localization.Localize("Crystal Cave") + " 5-";
                                    }
                                    else if (location == 6)
                                    {
                                        stageString = Localization.Localize("Enchanted Forest") + " 6-";
                                    }
                                    else if (location == 7)
                                    {
                                        stageString = Localization.Localize("Totem Island") + " 7-";
                                    }
                                    else if (location == 8)
                                    {
                                        stageString = Localization.Localize("Dark Forest") + " 8-";
                                    }
                                    else
                                    {
                                        stageString = string.Empty;
                                    }
                                    this.itemRequirementSlots[j].navigationLabel.text += stageString + this.GetStageNumberEquivalent(stage);
                                    this.itemRequirementSlots[j].navigationStage = stage;
                                }
                                else
                                {
                                    // Additional stages spill into slot j+1, as in the aggregated
                                    // path.
                                    this.itemRequirementSlots[j + 1].navigationStage = stage;

                                    int location = (int)Math.Ceiling((double)stage / 15);

                                    string stageString = string.Empty;
                                    // free up second text slot
                                    this.itemRequirementSlots[j + 1].navigationLabel.text = string.Empty;
                                    if (location == 1)
                                    {
                                        stageString = Localization.Localize("Forbidden Forest") + " 1-";
                                    }
                                    else if (location == 2)
                                    {
                                        stageString = Localization.Localize("Mountain Path") + " 2-";
                                    }
                                    else if (location == 3)
                                    {
                                        stageString = Localization.Localize("Fiery Pit") + " 3-";
                                    }
                                    else if (location == 4)
                                    {
                                        stageString = Localization.Localize("Ruins") + " 4-";
                                    }
                                    else if (location == 5)
                                    {
                                        stageString = Localization.Localize("Crystal Cave") + " 5-";
                                    }
                                    else if (location == 6)
                                    {
                                        stageString = Localization.Localize("Enchanted Forest") + " 6-";
                                    }
                                    else if (location == 7)
                                    {
                                        stageString = Localization.Localize("Totem Island") + " 7-";
                                    }
                                    else if (location == 8)
                                    {
                                        stageString = Localization.Localize("Dark Forest") + " 8-";
                                    }
                                    else
                                    {
                                        stageString = string.Empty;
                                    }
                                    this.itemRequirementSlots[j + 1].navigationLabel.text += stageString + this.GetStageNumberEquivalent(stage);

                                    this.itemRequirementSlots[j + 1].navigationType = 1;
                                    this.itemRequirementSlots[j + 1].gameObject.SetActive(true);
                                    // Keeps navTypes aligned with j, so the original following
                                    // code is reached one slot later.
                                    navTypes.Insert(j + 1, "1");
                                    j++;
                                    temptStageCount++;
                                }
                            }

                            // update navigation slots count
                            navTypes_Count += temptStageCount;
                            temptStageCount = 0;
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 2)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Blacksmith");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 3)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Merchant");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 4)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Item Mall");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 5)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Companion");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 6)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Inventory");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 7)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Skills");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 8)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Arena");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 9)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Friends");
                        }
                    }
                    // Only the first companion with the matching name is used.
                    break;
                }
            }
        }
    }

    // gemstone fragments
    public void InitializeGemStoneRequirementNavValues(string gemStoneName)
    {
        // Gemstone fragments set no stars, category or random icon, so those stay as ResetSlots or
        // earlier calls left them.
        this.ResetSlots();

        this.requirementNameLabel.text = Localization.Localize(gemStoneName);
        // retrieve sprite for requirement item
        this.requirementSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
            "https://www.studio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle",
            GameInformation.materialBundleVersion, gemStoneName);
        this.requirementSprite.color = Color.white;

        // The first space-separated word of the name is the match key. For example, a name "X
        // Fragment" gives "X".
        string gemStoneType = gemStoneName.Split(' ')[0];
        // Every gemstone entry containing that word sets the description, with no break, so the
        // last match wins. The " +" suffix is part of the localization key.
        for (int i = 0; i < InventoryDataHandler.Instance.AvailableGemStones.Length; i++)
        {
            if (InventoryDataHandler.Instance.AvailableGemStones[i].Contains(gemStoneType))
            {
                this.requirementDescLabel.text = Localization.Localize(InventoryDataHandler.Instance.AvailableGemstoneDesc[i] + " +");
            }
        }

        // find material in list of enhancement materials for enhancing
        for (int i = 0; i < InventoryDataHandler.Instance.AvailableGemStoneFragments.Length; i++)
        {
            // Fragments are matched by exact name, and i indexes the parallel fragment navigation
            // and stage-drop arrays.
            if (gemStoneName.Equals(InventoryDataHandler.Instance.AvailableGemStoneFragments[i]))
            {
                // get navigation types based on availability in the game, separate into array by dots
                this.navigationTypes = InventoryDataHandler.Instance.AvailableFragmentNavigationTypes[i].Split('.');
                // get navigation stage corresponding to navigation type, separate into array by dots. dots are user for segregation
                this.navigationStages = InventoryDataHandler.Instance.AvailableFragmentStageDrops[i].Split('.');

                // A separate List is built because extra stages insert placeholders into it, while
                // navigationTypes keeps the raw split.
                List<string> navTypes = InventoryDataHandler.Instance.AvailableFragmentNavigationTypes[i].Split('.').ToList();
                int navTypes_Count = navTypes.Count;
                int temptStageCount = 0;

                // assign navigation types to slots
                for (int j = 0; j < navTypes_Count; j++)
                {
                    // Slot j is shown, typed from its code, and has its stage zeroed.
                    this.itemRequirementSlots[j].gameObject.SetActive(true);
                    // convert to integer from array
                    this.itemRequirementSlots[j].navigationType = int.Parse(navTypes[j].ToString());
                    // init stage
                    this.itemRequirementSlots[j].navigationStage = 0;

                    // means navigation is a game stage. add all potential navigation stages of material to requirement slot
                    if (this.itemRequirementSlots[j].navigationType == 1)
                    {
                        for (int k = 0; k < this.navigationStages.Length; k++)
                        {
                            // An empty stage entry, such as from an empty drops string, hides the
                            // current slot and returns from the whole method. Any navigation types
                            // after it are not shown.
                            if (string.IsNullOrEmpty(navigationStages[k]))
                            {
                                itemRequirementSlots[j].gameObject.SetActive(false);
                                return;
                            }

                            // Stage text that is not empty but not numeric still makes int.Parse
                            // throw.
                            int stage = int.Parse(this.navigationStages[k].ToString());

                            if (k == 0)
                            {
                                // Same area and position mapping as above. For example, stage 31
                                // rounds up to area 3, giving "Fiery Pit 3-1".
                                int location = (int)Math.Ceiling((double)stage / 15);

                                string stageString = string.Empty;
                                // free up first text slot
                                this.itemRequirementSlots[j].navigationLabel.text = string.Empty;
                                if (location == 1)
                                {
                                    stageString = Localization.Localize("Forbidden Forest") + " 1-";
                                }
                                else if (location == 2)
                                {
                                    stageString = Localization.Localize("Mountain Path") + " 2-";
                                }
                                else if (location == 3)
                                {
                                    stageString = Localization.Localize("Fiery Pit") + " 3-";
                                }
                                else if (location == 4)
                                {
                                    stageString = Localization.Localize("Ruins") + " 4-";
                                }
                                else if (location == 5)
                                {
                                    stageString = Localization.Localize("Crystal Cave") + " 5-";
                                }
                                else if (location == 6)
                                {
                                    stageString = Localization.Localize("Enchanted Forest") + " 6-";
                                }
                                else if (location == 7)
                                {
                                    stageString = Localization.Localize("Totem Island") + " 7-";
                                }
                                else if (location == 8)
                                {
                                    stageString = Localization.Localize("Dark Forest") + " 8-";
                                }
                                else
                                {
                                    stageString = string.Empty;
                                }
                                this.itemRequirementSlots[j].navigationLabel.text += stageString + this.GetStageNumberEquivalent(stage);
                                this.itemRequirementSlots[j].navigationStage = stage;
                            }
                            else
                            {
                                // Extra fragment stages spill into slot j+1.
                                this.itemRequirementSlots[j + 1].navigationStage = stage;

                                int location = (int)Math.Ceiling((double)stage / 15);

                                string stageString = string.Empty;
                                // free up second text slot
                                this.itemRequirementSlots[j + 1].navigationLabel.text = string.Empty;
                                if (location == 1)
                                {
                                    stageString = Localization.Localize("Forbidden Forest") + " 1-";
                                }
                                else if (location == 2)
                                {
                                    stageString = Localization.Localize("Mountain Path") + " 2-";
                                }
                                else if (location == 3)
                                {
                                    stageString = Localization.Localize("Fiery Pit") + " 3-";
                                }
                                else if (location == 4)
                                {
                                    stageString = Localization.Localize("Ruins") + " 4-";
                                }
                                else if (location == 5)
                                {
                                    stageString = Localization.Localize("Crystal Cave") + " 5-";
                                }
                                else if (location == 6)
                                {
                                    stageString = Localization.Localize("Enchanted Forest") + " 6-";
                                }
                                else if (location == 7)
                                {
                                    stageString = Localization.Localize("Totem Island") + " 7-";
                                }
                                else if (location == 8)
                                {
                                    stageString = Localization.Localize("Dark Forest") + " 8-";
                                }
                                else
                                {
                                    stageString = string.Empty;
                                }
                                this.itemRequirementSlots[j + 1].navigationLabel.text += stageString + this.GetStageNumberEquivalent(stage);

                                this.itemRequirementSlots[j + 1].navigationType = 1;
                                this.itemRequirementSlots[j + 1].gameObject.SetActive(true);
                                // The placeholder keeps navTypes aligned with j for the types that
                                // follow.
                                navTypes.Insert(j + 1, "1");
                                j++;
                                temptStageCount++;
                            }
                        }

                        // update navigation slots count
                        navTypes_Count += temptStageCount;
                        temptStageCount = 0;
                    }
                    else if (this.itemRequirementSlots[j].navigationType == 2)
                    {
                        this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Blacksmith");
                    }
                    else if (this.itemRequirementSlots[j].navigationType == 3)
                    {
                        this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Merchant");
                    }
                    else if (this.itemRequirementSlots[j].navigationType == 4)
                    {
                        this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Item Mall");
                    }
                    else if (this.itemRequirementSlots[j].navigationType == 5)
                    {
                        this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Companion");
                    }
                    else if (this.itemRequirementSlots[j].navigationType == 6)
                    {
                        // For fragments, code 6 is labelled as dismantling weapons or armor rather
                        // than "Inventory".
                        this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Dismantling Weapon or Armor");
                    }
                    else if (this.itemRequirementSlots[j].navigationType == 7)
                    {
                        this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Skills");
                    }
                    else if (this.itemRequirementSlots[j].navigationType == 8)
                    {
                        this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Arena");
                    }
                    else if (this.itemRequirementSlots[j].navigationType == 9)
                    {
                        this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Friends");
                    }
                }
                // Only the first matching fragment is used.
                break;
            }
        }
    }

    // public method that initializes and displays requirement item data to UI depending on navigation availability (both)
    public void InitializeRequirementNavValuesMulti(string levelup, string rankup)
    {
        // The token names are kept so the tab buttons and Show can rebuild the views without the
        // caller passing them again.
        data1 = levelup;
        data2 = rankup;
        // Switches to the acquisition panel before filling it.
        AcquisitionScrollPanel.gameObject.SetActive(true);
        InventoryScrollPanel.gameObject.SetActive(false);

        this.ResetSlots();

        // Either token being gold selects the Gold Token header. Any other pair is shown under the
        // Shield header.
        if (data1 == GOLD_LVL_UP_TOKEN_STRING || data2 == GOLD_RANK_UP_TOKEN_STRING)
        {
            this.requirementNameLabel.text = Localization.Localize("Gold Token");
            this.requirementDescLabel.text = Localization.Localize("Coins used for fusion and rating rise.");
        }
        else
        {
            this.requirementNameLabel.text = Localization.Localize("Shield");
            this.requirementDescLabel.text = Localization.Localize("Material used in enhancement to prevent materials from breaking.");
        }

        // retrieve sprite for requirement item
        this.requirementSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
            "https://www.studio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle",
            GameInformation.materialBundleVersion, levelup);
        // The header sprite always comes from the level-up name, even when the header text reads
        // Shield.
        this.requirementSprite.color = Color.white;

        string[] materials =
            Array.FindAll(InventoryDataHandler.Instance.AvailableEnhancementMaterials, x => x.Equals(levelup) || x.Equals(rankup));

        // A running slot index shared by both materials, so the second material's sources follow
        // the first's instead of overwriting them.
        int materialsProcessed = 0;

        // find material in list of enhancement materials for enhancing
        for (int i = 0; i < InventoryDataHandler.Instance.AvailableEnhancementMaterials.Length; i++)
        {
            // Both the level-up and the rank-up rows are processed, in the order they appear in
            // AvailableEnhancementMaterials.
            if (InventoryDataHandler.Instance.AvailableEnhancementMaterials[i].Equals(levelup) ||
                InventoryDataHandler.Instance.AvailableEnhancementMaterials[i].Equals(rankup))
            {
                // get navigation types based on availability in the game, separate into array by dots
                this.navigationTypes = InventoryDataHandler.Instance.AvailableEnhancementNavigationTypes[i].Split('.');
                // get navigation stage corresponding to navigation type, separate into array by dots. dots are user for segregation
                this.navigationStages = InventoryDataHandler.Instance.AvailableEnhancementStageDrops[i].Split('.');


                List<string> navTypes = InventoryDataHandler.Instance.AvailableEnhancementNavigationTypes[i].Split('.').ToList();
                int navTypes_Count = navTypes.Count;
                int temptStageCount = 0;

                // assign navigation types to slots
                for (int j = 0; j < navTypes_Count; j++)
                {
                    if (j > 0)
                    {
                        materialsProcessed++;
                    }
                    // The type is set to 0 here, and the real code is written by TryParse below.
                    this.itemRequirementSlots[materialsProcessed].gameObject.SetActive(true);
                    // convert to integer from array
                    this.itemRequirementSlots[materialsProcessed].navigationType = 0;
                    // init stage
                    this.itemRequirementSlots[materialsProcessed].navigationStage = 0;

                    // The slot icon shows which of the two tokens this source belongs to.
                    if (InventoryDataHandler.Instance.AvailableEnhancementMaterials[i].Equals(levelup))
                    {
                        this.itemRequirementSlots[materialsProcessed].ItemIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                        "https://www.studio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, levelup);
                    }
                    else if (InventoryDataHandler.Instance.AvailableEnhancementMaterials[i].Equals(rankup))
                    {
                        this.itemRequirementSlots[materialsProcessed].ItemIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                        "https://www.studio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, rankup);
                    }

                    // White colour shows the icon untinted.
                    this.itemRequirementSlots[materialsProcessed].ItemIcon.color = Color.white;

                    // If the localized header contains the localized "Evolution Stone" text, every
                    // slot gets the create label and keeps type 0.
                    if (this.requirementNameLabel.text.Contains(Localization.Localize("Evolution Stone")))
                    {
                        this.itemRequirementSlots[materialsProcessed].navigationLabel.text = Localization.Localize("Create Evolution Stone");
                    }
                    else
                    {
                        // TryParse writes straight into the slot's navigationType and leaves 0 on
                        // failure. The slot then stays active with its previous label, and
                        // continue skips to the next type.
                        if (!int.TryParse(navTypes[j].ToString(),
                                          out this.itemRequirementSlots[materialsProcessed].navigationType))
                        {
                            continue;
                        }

                        // means navigation is a game stage. add all potential navigation stages of material to requirement slot
                        if (this.itemRequirementSlots[materialsProcessed].navigationType == 1)
                        {
                            for (int k = 0; k < this.navigationStages.Length; k++)
                            {
                                int stage = 0;
                                // Non-numeric stage entries are skipped. If the first entry is
                                // skipped, the current slot never receives the k == 0 label.
                                if (!int.TryParse(this.navigationStages[k].ToString(), out stage))
                                {
                                    continue;
                                }

                                // Only the first parsed stage lands in the current slot, with
                                // label and stage.
                                if (k == 0)
                                {
                                    int location = (int)Math.Ceiling((double)stage / 15);

                                    string stageString = string.Empty;
                                    // free up first text slot
                                    this.itemRequirementSlots[materialsProcessed].navigationLabel.text = string.Empty;
                                    if (location == 1)
                                    {
                                        stageString = Localization.Localize("Forbidden Forest") + " 1-";
                                    }
                                    else if (location == 2)
                                    {
                                        stageString = Localization.Localize("Mountain Path") + " 2-";
                                    }
                                    else if (location == 3)
                                    {
                                        stageString = Localization.Localize("Fiery Pit") + " 3-";
                                    }
                                    else if (location == 4)
                                    {
                                        stageString = Localization.Localize("Ruins") + " 4-";
                                    }
                                    else if (location == 5)
                                    {
                                        stageString = Localization.Localize("Crystal Cave") + " 5-";
                                    }
                                    else if (location == 6)
                                    {
                                        stageString = Localization.Localize("Enchanted Forest") + " 6-";
                                    }
                                    else if (location == 7)
                                    {
                                        stageString = Localization.Localize("Totem Island") + " 7-";
                                    }
                                    else if (location == 8)
                                    {
                                        stageString = Localization.Localize("Dark Forest") + " 8-";
                                    }
                                    else
                                    {
                                        stageString = string.Empty;
                                    }
                                    this.itemRequirementSlots[materialsProcessed].navigationLabel.text += stageString + this.GetStageNumberEquivalent(stage);
                                    this.itemRequirementSlots[materialsProcessed].navigationStage = stage;
                                }
                                else
                                {
                                    // Extra stages go into the next slot of the shared index.
                                    this.itemRequirementSlots[materialsProcessed + 1].navigationStage = stage;

                                    int location = (int)Math.Ceiling((double)stage / 15);

                                    string stageString = string.Empty;
                                    // free up second text slot
                                    this.itemRequirementSlots[materialsProcessed + 1].navigationLabel.text = string.Empty;
                                    if (location == 1)
                                    {
                                        stageString = Localization.Localize("Forbidden Forest") + " 1-";
                                    }
                                    else if (location == 2)
                                    {
                                        stageString = Localization.Localize("Mountain Path") + " 2-";
                                    }
                                    else if (location == 3)
                                    {
                                        stageString = Localization.Localize("Fiery Pit") + " 3-";
                                    }
                                    else if (location == 4)
                                    {
                                        stageString = Localization.Localize("Ruins") + " 4-";
                                    }
                                    else if (location == 5)
                                    {
                                        stageString = Localization.Localize("Crystal Cave") + " 5-";
                                    }
                                    else if (location == 6)
                                    {
                                        stageString = Localization.Localize("Enchanted Forest") + " 6-";
                                    }
                                    else if (location == 7)
                                    {
                                        stageString = Localization.Localize("Totem Island") + " 7-";
                                    }
                                    else if (location == 8)
                                    {
                                        stageString = Localization.Localize("Dark Forest") + " 8-";
                                    }
                                    else
                                    {
                                        stageString = string.Empty;
                                    }
                                    this.itemRequirementSlots[materialsProcessed + 1].navigationLabel.text += stageString + this.GetStageNumberEquivalent(stage);

                                    this.itemRequirementSlots[materialsProcessed + 1].navigationType = 1;
                                    this.itemRequirementSlots[materialsProcessed + 1].gameObject.SetActive(true);
                                    // The placeholder keeps navTypes lined up with j after an
                                    // extra stage takes the next slot.
                                    navTypes.Insert(j + 1, "1");
                                    // Moves the shared index to the spill slot, so later types of
                                    // this material start after it, together with the j increment
                                    // and the j > 0 step at the top of the loop.
                                    materialsProcessed++;
                                    j++;
                                    temptStageCount++;
                                }
                            }

                            // update navigation slots count
                            navTypes_Count += temptStageCount;
                            // Resets the spill counter for any later type-1 entry.
                            temptStageCount = 0;
                        }
                        else if (this.itemRequirementSlots[materialsProcessed].navigationType == 2)
                        {
                            this.itemRequirementSlots[materialsProcessed].navigationLabel.text = Localization.Localize("Blacksmith");
                        }
                        else if (this.itemRequirementSlots[materialsProcessed].navigationType == 3)
                        {
                            // In this view code 3 reads "Level Up Token" and code 4 reads "Rank Up
                            // Token", built from two localized words joined by a space.
                            this.itemRequirementSlots[materialsProcessed].navigationLabel.text = string.Format("{0} {1}", Localization.Localize("Level Up"), Localization.Localize("Token"));
                        }
                        else if (this.itemRequirementSlots[materialsProcessed].navigationType == 4)
                        {
                            this.itemRequirementSlots[materialsProcessed].navigationLabel.text = string.Format("{0} {1}", Localization.Localize("Rank Up"), Localization.Localize("Token"));
                        }
                        else if (this.itemRequirementSlots[materialsProcessed].navigationType == 5)
                        {
                            this.itemRequirementSlots[materialsProcessed].navigationLabel.text = Localization.Localize("Companion");
                        }
                        else if (this.itemRequirementSlots[materialsProcessed].navigationType == 6)
                        {
                            this.itemRequirementSlots[materialsProcessed].navigationLabel.text = Localization.Localize("Inventory");
                        }
                        else if (this.itemRequirementSlots[materialsProcessed].navigationType == 7)
                        {
                            this.itemRequirementSlots[materialsProcessed].navigationLabel.text = Localization.Localize("Skills");
                        }
                        else if (this.itemRequirementSlots[materialsProcessed].navigationType == 8)
                        {
                            this.itemRequirementSlots[materialsProcessed].navigationLabel.text = Localization.Localize("Arena");
                        }
                        else if (this.itemRequirementSlots[materialsProcessed].navigationType == 9)
                        {
                            this.itemRequirementSlots[materialsProcessed].navigationLabel.text = Localization.Localize("Friends");
                        }
                    }
                }
                // After each matching material, moves past its last used slot so the next material
                // starts on a fresh slot.
                materialsProcessed++;
            }
        }
    }

    // initializes inventory requirment slots
    public void InitializeInventoryData(bool shield = false)
    {
        // Switches to the inventory panel and hides the acquisition panel before filling.
        InventoryScrollPanel.gameObject.SetActive(true);
        AcquisitionScrollPanel.gameObject.SetActive(false);
        this.ResetSlots();

        // The default (non-shield) view shows the Gold Token header with the gold level-up token
        // sprite.
        if (!shield)
        {
            this.requirementDescLabel.text = Localization.Localize("Coins used for fusion and rating rise.");
            this.requirementNameLabel.text = Localization.Localize("Gold Token");
            // retrieve sprite for requirement item
            this.requirementSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://www.studio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle",
                GameInformation.materialBundleVersion, GOLD_LVL_UP_TOKEN_STRING);
            this.requirementSprite.color = Color.white;

            // Fills entries 0 to 2 with the owned level-up tokens, looked up by name (the same
            // Find runs twice, for the data and for the slot index). Any exception during the
            // lookup lands in the catch, which clears the item and hides that entry.
            for (int i = 0; i < LevelUpTokens.Length; i++)
            {
                try
                {
                    this.inventoryRequirements[i].materialItem =
                        InventoryDataHandler.Instance.MaterialInventorySlot
                            .Find(x => x.MaterialItemData.materialName == LevelUpTokens[i]).MaterialItemData;
                    this.inventoryRequirements[i].slotindex =
                        InventoryDataHandler.Instance.MaterialInventorySlot
                            .Find(x => x.MaterialItemData.materialName == LevelUpTokens[i]).SlotIndex;
                    this.inventoryRequirements[i].gameObject.SetActive(true);
                }
                catch
                {
                    this.inventoryRequirements[i].materialItem = null;
                    this.inventoryRequirements[i].gameObject.SetActive(false);
                }
                // The name and text are set whether the lookup succeeded or not, so hidden entries
                // still carry their token name.
                this.inventoryRequirements[i].MaterialName = LevelUpTokens[i];
                this.inventoryRequirements[i].InitText();
            }

            // i runs over 3 to 5 and reads RankUpTokens[i - 3]. For example, i=4 gives "Silver
            // Rank Up Token".
            for (int i = LevelUpTokens.Length; i < LevelUpTokens.Length + RankUpTokens.Length; i++)
            {
                try
                {
                    this.inventoryRequirements[i].materialItem =
                        InventoryDataHandler.Instance.MaterialInventorySlot
                            .Find(x => x.MaterialItemData.materialName == RankUpTokens[i - LevelUpTokens.Length]).MaterialItemData;
                    this.inventoryRequirements[i].slotindex =
                        InventoryDataHandler.Instance.MaterialInventorySlot
                            .Find(x => x.MaterialItemData.materialName == RankUpTokens[i - LevelUpTokens.Length]).SlotIndex;
                    this.inventoryRequirements[i].gameObject.SetActive(true);
                }
                catch
                {
                    this.inventoryRequirements[i].materialItem = null;
                    this.inventoryRequirements[i].gameObject.SetActive(false);
                }

                this.inventoryRequirements[i].MaterialName = RankUpTokens[i - LevelUpTokens.Length];
                this.inventoryRequirements[i].InitText();
            }
        }
        else
        {
            // The shield view uses a fixed Shield header, description and sprite.
            this.requirementDescLabel.text = Localization.Localize("Material used in enhancement to prevent materials from breaking.");
            this.requirementNameLabel.text = Localization.Localize("Shield");
            // retrieve sprite for requirement item
            this.requirementSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://www.studio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle",
                GameInformation.materialBundleVersion, "Shield");
            this.requirementSprite.color = Color.white;

            // The shield is matched by two numeric material IDs rather than by name.
            try
            {
                this.inventoryRequirements[0].materialItem =
                InventoryDataHandler.Instance.MaterialInventorySlot
                    .Find(x => x.MaterialItemData.materialType_ID == 18 && x.MaterialItemData.material_EquipmentID == 310).MaterialItemData;
                this.inventoryRequirements[0].slotindex =
                InventoryDataHandler.Instance.MaterialInventorySlot
                    .Find(x => x.MaterialItemData.materialType_ID == 18 && x.MaterialItemData.material_EquipmentID == 310).SlotIndex;
            }
            catch
            {
                // If the lookup fails, only the item is cleared. Unlike the token entries, entry 0
                // is still shown below.
                this.inventoryRequirements[0].materialItem = null;
            }

            this.inventoryRequirements[0].MaterialName = "Shield";
            this.inventoryRequirements[0].InitText();
            this.inventoryRequirements[0].gameObject.SetActive(true);

            // Every entry after the first is hidden, so the shield view shows a single entry.
            for (int i = 1; i < inventoryRequirements.Count; i++)
            {
                this.inventoryRequirements[i].gameObject.SetActive(false);
            }
        }
    }

    // public method that initializes and displays requirement item data to UI depending on navigation availability (weapons and armors)
    public void InitializeRequirementNavValues(string requirementName,
                                                bool isFromWeapon = false,
                                                bool isFromArmor = false)
    {
        // This initializer is for enhancement materials required by weapons or armor.
        this.ResetSlots();

        // A weapon requirement takes precedence if both flags are set, so only one hint is ever
        // shown.
        if (isFromWeapon)
        {
            this.hintItem1.gameObject.SetActive(true);
        }
        else if (isFromArmor)
        {
            this.hintItem2.gameObject.SetActive(true);
        }

        this.requirementNameLabel.text = Localization.Localize(requirementName);
        // retrieve sprite for requirement item
        this.requirementSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
            "https://www.studio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle",
            GameInformation.materialBundleVersion, requirementName);
        this.requirementSprite.color = Color.white;

        // find material in list of enhancement materials for enhancing
        for (int i = 0; i < InventoryDataHandler.Instance.AvailableEnhancementMaterials.Length; i++)
        {
            // Exact name match, with i indexing the parallel description, navigation-type and
            // stage-drop arrays.
            if (InventoryDataHandler.Instance.AvailableEnhancementMaterials[i].Equals(requirementName))
            {
                this.requirementDescLabel.text = Localization.Localize(InventoryDataHandler.Instance.AvailableEnhancementMaterialDesc[i]);

                // get navigation types based on availability in the game, separate into array by dots
                this.navigationTypes = InventoryDataHandler.Instance.AvailableEnhancementNavigationTypes[i].Split('.');
                // get navigation stage corresponding to navigation type, separate into array by dots. dots are user for segregation
                this.navigationStages = InventoryDataHandler.Instance.AvailableEnhancementStageDrops[i].Split('.');

                List<string> navTypes = InventoryDataHandler.Instance.AvailableEnhancementNavigationTypes[i].Split('.').ToList();
                int navTypes_Count = navTypes.Count;
                int temptStageCount = 0;

                // assign navigation types to slots
                for (int j = 0; j < navTypes_Count; j++)
                {
                    // Type starts at 0 and is replaced by TryParse in the non-evolution-stone
                    // branch.
                    this.itemRequirementSlots[j].gameObject.SetActive(true);
                    // convert to integer from array
                    this.itemRequirementSlots[j].navigationType = 0;
                    // init stage
                    this.itemRequirementSlots[j].navigationStage = 0;

                    // Evolution stones show only the create label, on every slot, and keep type 0.
                    if (this.requirementNameLabel.text.Contains(Localization.Localize("Evolution Stone")))
                    {
                        this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Create Evolution Stone");
                    }
                    else
                    {
                        // Codes that do not parse leave the slot active at type 0 with its
                        // previous label.
                        if (!int.TryParse(navTypes[j].ToString(), out this.itemRequirementSlots[j].navigationType))
                        {
                            continue;
                        }
                        // means navigation is a game stage. add all potential navigation stages of material to requirement slot
                        if (this.itemRequirementSlots[j].navigationType == 1)
                        {
                            for (int k = 0; k < this.navigationStages.Length; k++)
                            {
                                int stage = 0;
                                // Non-numeric stage entries are skipped rather than throwing.
                                if (!int.TryParse(this.navigationStages[k].ToString(), out stage))
                                {
                                    continue;
                                }

                                if (k == 0)
                                {
                                    int location = (int)Math.Ceiling((double)stage / 15);

                                    string stageString = string.Empty;
                                    // free up first text slot
                                    this.itemRequirementSlots[j].navigationLabel.text = string.Empty;
                                    if (location == 1)
                                    {
                                        stageString = Localization.Localize("Forbidden Forest") + " 1-";
                                    }
                                    else if (location == 2)
                                    {
                                        stageString = Localization.Localize("Mountain Path") + " 2-";
                                    }
                                    else if (location == 3)
                                    {
                                        stageString = Localization.Localize("Fiery Pit") + " 3-";
                                    }
                                    else if (location == 4)
                                    {
                                        stageString = Localization.Localize("Ruins") + " 4-";
                                    }
                                    else if (location == 5)
                                    {
                                        stageString = Localization.Localize("Crystal Cave") + " 5-";
                                    }
                                    else if (location == 6)
                                    {
                                        stageString = Localization.Localize("Enchanted Forest") + " 6-";
                                    }
                                    else if (location == 7)
                                    {
                                        stageString = Localization.Localize("Totem Island") + " 7-";
                                    }
                                    else if (location == 8)
                                    {
                                        stageString = Localization.Localize("Dark Forest") + " 8-";
                                    }
                                    else
                                    {
                                        stageString = string.Empty;
                                    }
                                    this.itemRequirementSlots[j].navigationLabel.text += stageString + this.GetStageNumberEquivalent(stage);
                                    this.itemRequirementSlots[j].navigationStage = stage;
                                }
                                else
                                {
                                    // As in the other paths, each extra stage takes the next slot
                                    // and is typed 1.
                                    this.itemRequirementSlots[j + 1].navigationStage = stage;

                                    int location = (int)Math.Ceiling((double)stage / 15);

                                    string stageString = string.Empty;
                                    // free up second text slot
                                    this.itemRequirementSlots[j + 1].navigationLabel.text = string.Empty;
                                    if (location == 1)
                                    {
                                        stageString = Localization.Localize("Forbidden Forest") + " 1-";
                                    }
                                    else if (location == 2)
                                    {
                                        stageString = Localization.Localize("Mountain Path") + " 2-";
                                    }
                                    else if (location == 3)
                                    {
                                        stageString = Localization.Localize("Fiery Pit") + " 3-";
                                    }
                                    else if (location == 4)
                                    {
                                        stageString = Localization.Localize("Ruins") + " 4-";
                                    }
                                    else if (location == 5)
                                    {
                                        stageString = Localization.Localize("Crystal Cave") + " 5-";
                                    }
                                    else if (location == 6)
                                    {
                                        stageString = Localization.Localize("Enchanted Forest") + " 6-";
                                    }
                                    else if (location == 7)
                                    {
                                        stageString = Localization.Localize("Totem Island") + " 7-";
                                    }
                                    else if (location == 8)
                                    {
                                        stageString = Localization.Localize("Dark Forest") + " 8-";
                                    }
                                    else
                                    {
                                        stageString = string.Empty;
                                    }
                                    this.itemRequirementSlots[j + 1].navigationLabel.text += stageString + this.GetStageNumberEquivalent(stage);

                                    this.itemRequirementSlots[j + 1].navigationType = 1;
                                    this.itemRequirementSlots[j + 1].gameObject.SetActive(true);
                                    // The placeholder keeps navTypes aligned with j after the
                                    // spill.
                                    navTypes.Insert(j + 1, "1");
                                    j++;
                                    temptStageCount++;
                                }
                            }

                            // update navigation slots count
                            navTypes_Count += temptStageCount;
                            temptStageCount = 0;
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 2)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Blacksmith");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 3)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Merchant");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 4)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Item Mall");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 5)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Companion");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 6)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Inventory");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 7)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Skills");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 8)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Arena");
                        }
                        else if (this.itemRequirementSlots[j].navigationType == 9)
                        {
                            this.itemRequirementSlots[j].navigationLabel.text = Localization.Localize("Friends");
                        }
                    }
                }
                // Only the first matching material is used.
                break;
            }
        }
    }

    // gets stage number within its location (1 to 15) from the overall stage value
    public string GetStageNumberEquivalent(int stageNum)
    {
        // Converts an overall stage number into its position within a 15-stage area. For example,
        // 17 % 15 gives 2, and 30 % 15 gives 0, which becomes 15. A negative input stays negative.
        stageNum = stageNum % 15;
        if (stageNum == 0)
        {
            stageNum = 15;
        }
        return stageNum.ToString();
    }

    // called when close btn is clicked. closes panel
    public void OnCloseButtonClick()
    {
        // Plays the tap sound. If the companion inventory panel comes back as that screen type,
        // its choice animation is shown again before the panel closes.
        SoundManager.Instance.PlaySFX("ButtonTap", false);
        CompanionInventoryScreen inventoryScreen =
            UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
        if (inventoryScreen != null)
        {
            inventoryScreen.ChoiceAnimationPrefab.gameObject.SetActive(true);
        }
        OnBack();

    }

    // restores the fusion screen state and hides the panel
    public override void OnBack()
    {
        // If the fusion screen is present, sorting is forced on its inventory slot canvas, and the
        // glow is shown again when it holds either token. The panel is then hidden by its
        // registered name.
        BlacksmithAdvanceScreen advanceScreen =
            UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

        BlacksmithFusionScreen fusionScreen =
            UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        if (fusionScreen!=null)
        {
            fusionScreen.InventorySlotItem.GetComponent<Canvas>().overrideSorting = true;
            if (fusionScreen.hasLevelUpToken||fusionScreen.hasRankUpToken)
            {
                fusionScreen.fusionGlowingEffect.gameObject.SetActive(true);
            }
        }
        UIScreenManager.Instance.ForceHide("RequirementNavPanel");
    }
    /// <summary>
    /// Highlights the acquisition tab and rebuilds from the stored token names, so
    /// InitializeRequirementNavValuesMulti must have run first to set them.
    /// </summary>
    public void OnAcquisitionButtonClick()
    {
        AcquisitionButton.color = ReadOnlyValue.Outcolor;
        InventoryButton.color = Color.white;
        this.InitializeRequirementNavValuesMulti(data1, data2);
    }
    /// <summary>
    /// Highlights the inventory tab. Gold token names select the token view, and anything else,
    /// including null, selects the shield view.
    /// </summary>
    public void OnInventoryButtonClick()
    {
        AcquisitionButton.color = Color.white;
        InventoryButton.color = ReadOnlyValue.Outcolor;
        if (data1 == GOLD_LVL_UP_TOKEN_STRING || data2 == GOLD_RANK_UP_TOKEN_STRING)
        {
            this.InitializeInventoryData(false);
        }
        else
        {
            this.InitializeInventoryData(true);
        }
    }

    /// <summary>
    /// Opening the panel always lands on the inventory tab, built from the last stored names.
    /// Before any Multi call both names are null, so the shield view is shown.
    /// </summary>
    public override void Show()
    {
        base.Show();
        OnInventoryButtonClick();
    }
}
