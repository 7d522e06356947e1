/*
 * Runs the in-game shop window: Show hides or freezes the screens underneath, fills the currency
 * labels, opens a loading window and starts a coroutine that asks the server for the item
 * catalogue. The server reply goes to one of two parsers, a pipe-and-at-sign text format or a JSON
 * format chosen by ReadOnlyValue.LocalServer. Each parser sorts the rows by type ID into
 * per-category ItemMallData arrays plus a recommended array, closes the loading windows, opens a
 * starting tab and sets isInitData. Tab buttons hide every pooled child of ScrollPanel, then fill
 * and re-enable as many as the chosen data needs. OnBack and OnBackButtonClick undo the changes
 * Show made to other screens, the controller, the joystick and the sword.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;
using SHOP;

public class ItemMallScreen : ActiveScreen
{
    #region Variables

    /// <summary>
    /// Set in Show to the Md5Sum of the user random number, the character value and the passcode,
    /// joined with no separators.
    /// </summary>
    private string code;
    /// <summary>
    /// Copied from timerLoadingScreen.key_val each time Show runs, just before code is derived from
    /// it.
    /// </summary>
    private string passcode;
    /// <summary>
    /// The scene object named ControllerPanel that Show hides when no lobby HUD is active; OnBack
    /// turns it back on unless a purchase confirmation panel is still open.
    /// </summary>
    private GameObject controller;

    //Filepath used for getting asset bundle
    public const string FLAG_FILE_PATH_STRING = "EventFlags/";
    public const string FLAG_EVENT_STRING = "FlagEvent";
    public const string FLAG_HOT_STRING = "FlagHot";
    public const string FLAG_NEW_STRING = "FlagNew";

    // Header string
    public Text slotHeaderText;

    // set the player currency text
    [SerializeField]
    private Text playerGoldValueLabel;
    /// <summary>
    /// Gold, gem and stamina labels are written only by InitializePlayerCurrency, so they show the
    /// values from the moment the shop was last shown.
    /// </summary>
    [SerializeField]
    private Text playerGemValueLabel;
    [SerializeField]
    private Text playerStaminValueLabel;

    // Reference the scroll panel
    [SerializeField]
    private GameObject ScrollPanel;

    // UI
    public GameObject resourcesTabContainer;
    /// <summary>
    /// Switched against resourcesTabContainer by the two tab-group buttons, so after either button
    /// exactly one of the two containers is active.
    /// </summary>
    public GameObject miscellaneousTabContainer;
    /// <summary>
    /// Only the parsers set this, at the very end after the arrays are built and a tab is opened;
    /// ShieldITab waits on it before it opens the consumables tab.
    /// </summary>
    public bool isInitData { get; private set; }
    /// <summary>
    /// When true, the parser opens the resource tab picked by resourcesOrderBy instead of the
    /// recommended tab once the catalogue is loaded.
    /// </summary>
    public bool isResourcesClick = false;
    /// <summary>
    /// Read and cleared only by the pipe-format parser, which then opens the companions tab on top
    /// of the starting tab.
    /// </summary>
    public bool isFromAchievementGacha = false;

    // Data
    public string currentSlotTypeName;
    /// <summary>
    /// With isResourcesClick set, 0 opens stamina, 1 opens gold and 2 opens diamonds; any other
    /// value opens no tab after loading.
    /// </summary>
    public int resourcesOrderBy;

    // Topology
    public int nItemCount = 1;

    // Resource insert data for slot
    private ItemMallData[] staminaData;
    /// <summary>
    /// The parsers replace these category arrays on every load, each one sized by a counting pass
    /// so that it holds exactly the rows of its type ID.
    /// </summary>
    private ItemMallData[] goldData;
    private ItemMallData[] diamondData;
    /// <summary>
    /// Holds a second copy of every best-value row from all categories, in the order the server
    /// listed them, for the recommended tab.
    /// </summary>
    private ItemMallData[] recommendedData;
    private ItemMallData[] costumesData;
    private ItemMallData[] companionsData;
    private ItemMallData[] gemstonesData;
    private ItemMallData[] consumablesData;
    private ItemMallData[] tokensData;
    private ItemMallData[] packageData;

    #endregion Variables

    #region Player Currency
    /// <summary>
    /// Initialize Player Currency
    /// </summary>
    public void InitializePlayerCurrency()
    {
        // Reads the shared GameInformation values straight into the labels with no formatting, so
        // 12500 gold shows as "12500".
        playerGoldValueLabel.text = GameInformation.PlayerGold.ToString();
        playerGemValueLabel.text = GameInformation.PlayerGem.ToString();
        // Stamina is shown as current over maximum, for example 35 and 120 give "35/120".
        playerStaminValueLabel.text = GameInformation.PlayerStamina.ToString() + "/" + GameInformation.PlayerMaxStamina.ToString();
    }

    /// <summary>
    /// Reset the whole panel childrens
    /// </summary>
    public void ResetSlot()
    {
        // Slots are only deactivated and never destroyed, so the fill methods can reuse them; a
        // tab with fewer items than the last one leaves the extra slots hidden.
        for (int i = 0; i < ScrollPanel.transform.childCount; i++)
        {
            ScrollPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    #endregion

    #region Initialize Item Mall

    /// <summary>
    /// Builds two parser closures that write straight into this screen's fields, then hands one of
    /// them to the server shop call and waits for that call to finish.
    /// </summary>
    IEnumerator InitializeItemMallData()
    {
        // Expects nine columns split by '|', each column a list split by '@', with the same
        // position in every column describing the same row; a column with fewer entries than the
        // slot IDs throws IndexOutOfRangeException later, and a non-numeric entry makes int.Parse
        // or float.Parse throw FormatException.
        Action<string> OLD_Action = (string value) =>
        {
            //Parse string value into proper string array
            string[] csv = value.Split('|');

            //Parse the string array and feed it to game information array.
            int[] slotId = Array.ConvertAll(csv[0].Split('@'), int.Parse);
            // The type ID picks the category: 1 stamina, 2 gold, 3 skipped, 4 costumes, 5
            // companions, 6 gemstones, 7 consumables, 8 tokens.
            int[] typeId = Array.ConvertAll(csv[1].Split('@'), int.Parse);
            string[] title = csv[2].Split('@');
            string[] clientIcon = csv[3].Split('@');
            int[] currencyId = Array.ConvertAll(csv[4].Split('@'), int.Parse);
            // float.Parse uses the current culture, so the decimal separator the server sends must
            // match the device culture.
            float[] amount = Array.ConvertAll(csv[5].Split('@'), float.Parse);
            // The counting pass counts a row as recommended only when this is 1, while the filling
            // pass treats any non-zero value as best value, so rows are expected to carry only 0
            // or 1.
            int[] bestVal = Array.ConvertAll(csv[6].Split('@'), int.Parse);
            // Each title is later split on '#', so every entry needs at least one '#' or reading
            // the second part throws.
            string[] description = csv[7].Split('@');
            // Background sprite names, loaded later from the item mall bundle in
            // InitializeStaminaData.
            string[] iconBg = csv[8].Split('@');

            #region Example

            //StaminaData count
            int staminaCount = 0;
            //GoldData count
            int goldCount = 0;
            //DiamondData count
            int diamondCount = 0;
            //RecommendedData count
            int recommendedCount = 0;
            //CostumesData count
            int costumesCount = 0;
            //CompanionsData count
            int companionsCount = 0;
            //GemstonesData count
            int gemstoneCount = 0;
            //ConsumablesData count
            int consumablesCount = 0;
            //TokensData count
            int tokenCount = 0;
            //PackagesData count
            int packageCount = 0;



            //Count expected number of items per subCategories
            for (int counter = 0; counter < slotId.Length; counter++)
            {
                //If its stamina
                if (typeId[counter] == 1)
                {
                    //Increment stamina
                    staminaCount++;
                }
                //If its gold
                else if (typeId[counter] == 2)
                {
                    //Increment gold
                    goldCount++;
                }
                else
                {
                    //If its costume
                    if (typeId[counter] == 4)
                    {
                        //Increment costume
                        costumesCount++;
                    }
                    //If its companion
                    else if (typeId[counter] == 5)
                    {
                        //Increment companion
                        companionsCount++;
                    }
                    //If its gemstone
                    else if (typeId[counter] == 6)
                    {
                        //Increment gemstone
                        gemstoneCount++;
                    }
                    //If its consumable
                    else if (typeId[counter] == 7)
                    {
                        //Increment consumable
                        consumablesCount++;
                    }
                    //If its token
                    else if (typeId[counter] == 8)
                    {
                        //Increment token
                        tokenCount++;
                    }
                }
                //If its recommended
                if (bestVal[counter] == 1)
                {
                    //Increment recommended
                    recommendedCount++;
                }
            }

            //Make a new array list thats exactly the size of the expected amount per category
            staminaData = new ItemMallData[staminaCount];
            // Two passes keep the arrays exact: the counting loop above tests the same type IDs as
            // the filling loop below, so each per-category index ends equal to its array length.
            // Rows of type 3 or of an ID outside 1 to 8 are counted in no category.
            goldData = new ItemMallData[goldCount];
            // For example, types [1, 2, 2, 7] with best values [0, 1, 0, 1] give one stamina slot,
            // two gold slots, one consumable slot and two recommended slots.
            recommendedData = new ItemMallData[recommendedCount];
            costumesData = new ItemMallData[costumesCount];
            companionsData = new ItemMallData[companionsCount];
            gemstonesData = new ItemMallData[gemstoneCount];
            consumablesData = new ItemMallData[consumablesCount];
            tokensData = new ItemMallData[tokenCount];
            packageData = new ItemMallData[packageCount];

            #endregion Example

            //Iterate through all the string array provided by server
            int staminaIndex = 0;
            // Each index points at the next free slot of its array and moves on only after a row
            // of that category is stored.
            int goldIndex = 0;
            int diamondIndex = 0;
            int recommendedIndex = 0;
            int costumesIndex = 0;
            int companionsIndex = 0;
            int gemstoneIndex = 0;
            int consumablesIndex = 0;
            int tokensIndex = 0;
            int packageIndex = 0;

            //Initialize Currency Label
            string currencyLabel = null;

            // The filling pass walks the rows in server order, so every category and the
            // recommended list keep that order.
            for (int counter = 0; counter < slotId.Length; counter++)
            {
                // The literal placeholder "Description" becomes empty, which makes
                // InitializeStaminaData hide the description box for that slot.
                if (description[counter] == "Description")
                {
                    description[counter] = string.Empty;
                }

                #region Currency id translation

                //Currency ID = 1, "Gold"
                if (currencyId[counter] == 1)
                {
                    // The label set here is what InitializeStaminaData compares: "Dollar" gets the
                    // real-money price box, "Gold" and "Diamond" get a currency icon, and "Friend
                    // Points" and "None" fall to the plain text price box.
                    currencyLabel = "Gold";

                }
                //Currency ID = 2, "Diamond"
                else if (currencyId[counter] == 2)
                {
                    currencyLabel = "Diamond";
                }
                //Currency ID = 3, "Friend Points"
                else if (currencyId[counter] == 3)
                {
                    currencyLabel = "Friend Points";

                }
                //Currency ID = 4, "Dollar"
                else if (currencyId[counter] == 4)
                {
                    currencyLabel = "Dollar";
                }
                //Currency ID = 5, "No PRICING"
                else if (currencyId[counter] == 5)
                {
                    // A price of "None" shows the label text alone, with no currency icon.
                    currencyLabel = "None";
                }

                #endregion Currency id translation

                #region Category

                //Item Type ID = 1
                if (typeId[counter] == 1)
                {

                    // A stamina slot is built in place; the index moves on only at the end of this
                    // branch, after the best-value copy has been made.
                    staminaData[staminaIndex] = new ItemMallData();
                    staminaData[staminaIndex].itemType = typeId[counter];
                    // The title splits on '#': for "x5#Stamina Potion" the first part "x5" is
                    // shown as is and the second part is the key that gets localized.
                    staminaData[staminaIndex].SlotTitle1 = title[counter].Split('#')[0];
                    staminaData[staminaIndex].SlotTitle2 = title[counter].Split('#')[1];
                    staminaData[staminaIndex].SlotIconName = clientIcon[counter];
                    staminaData[staminaIndex].SlotIconBackgroundName = iconBg[counter];
                    staminaData[staminaIndex].SlotCurrencyIcon = currencyLabel;

                    // Only stamina rows turn a price of zero or less into the localized "Free";
                    // the other categories print the number, so a free gold row shows "0".
                    if (amount[counter] > 0)
                    {
                        staminaData[staminaIndex].SlotCurrencyLabel = amount[counter].ToString();
                    }
                    else
                    {
                        staminaData[staminaIndex].SlotCurrencyLabel = Localization.Localize("Free");
                    }

                    // A value of 0 clears the best-value badge; any other value sets it and also
                    // adds a copy to the recommended list.
                    if (bestVal[counter] == 0)
                    {
                        staminaData[staminaIndex].IsBestValue = false;
                    }
                    else
                    {
                        staminaData[staminaIndex].IsBestValue = true;

                        //Insert best value to recommended tab
                        recommendedData[recommendedIndex] = new ItemMallData();
                        recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                        recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                        recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                        recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                        recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                        // The recommended copy always takes the raw amount, so a free stamina row
                        // shows "0" on the recommended tab and "Free" on the stamina tab.
                        recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                        recommendedData[recommendedIndex].SlotDescription = description[counter];
                        recommendedData[recommendedIndex].IsBestValue = true;
                        recommendedData[recommendedIndex].SlotId = slotId[counter];
                        // recommendedIndex is shared by every category branch, so the recommended
                        // list mixes all types in server row order.
                        recommendedIndex++;
                    }

                    //Insert additional data
                    staminaData[staminaIndex].SlotDescription = description[counter];
                    // SlotId travels to ItemMallSlot.SlotID during display and identifies the row
                    // when a purchase is made.
                    staminaData[staminaIndex].SlotId = slotId[counter];
                    staminaIndex++;
                }
                //Item Type ID = 2
                else if (typeId[counter] == 2)
                {

                    // Gold rows follow the stamina pattern except that the price label is always
                    // the raw amount.
                    goldData[goldIndex] = new ItemMallData();
                    goldData[goldIndex].itemType = typeId[counter];
                    goldData[goldIndex].SlotTitle1 = title[counter].Split('#')[0];
                    goldData[goldIndex].SlotTitle2 = title[counter].Split('#')[1];
                    goldData[goldIndex].SlotIconName = clientIcon[counter];
                    goldData[goldIndex].SlotIconBackgroundName = iconBg[counter];
                    goldData[goldIndex].SlotCurrencyIcon = currencyLabel;
                    // float.ToString prints 500 as "500" and 0.5 as "0.5" in the current culture.
                    goldData[goldIndex].SlotCurrencyLabel = amount[counter].ToString();

                    if (bestVal[counter] == 0)
                    {
                        goldData[goldIndex].IsBestValue = false;
                    }
                    else
                    {
                        goldData[goldIndex].IsBestValue = true;

                        //Insert best value to recommended tab
                        recommendedData[recommendedIndex] = new ItemMallData();
                        recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                        recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                        recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                        recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                        recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                        recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                        recommendedData[recommendedIndex].SlotDescription = description[counter];
                        recommendedData[recommendedIndex].IsBestValue = true;
                        recommendedData[recommendedIndex].SlotId = slotId[counter];
                        recommendedIndex++;
                    }

                    goldData[goldIndex].SlotDescription = description[counter];
                    goldData[goldIndex].SlotId = slotId[counter];
                    goldIndex++;
                }
                //Item Type ID = 3
                else if (typeId[counter] == 3)
                {
                    // A type 3 row is dropped here; if it is also marked best value, its
                    // recommended slot was counted but is left null, and OnRecommendedButtonClick
                    // removes those nulls.
                    continue;
                }
                else
                {
                    //Item Type ID = 4
                    if (typeId[counter] == 4)
                    {

                        // Costume rows are parsed like the others, but the costume tab button
                        // opens its own prefab and does not read this array.
                        costumesData[costumesIndex] = new ItemMallData();
                        costumesData[costumesIndex].itemType = typeId[counter];
                        costumesData[costumesIndex].SlotTitle1 = title[counter].Split('#')[0];
                        costumesData[costumesIndex].SlotTitle2 = title[counter].Split('#')[1];
                        costumesData[costumesIndex].SlotIconName = clientIcon[counter];
                        costumesData[costumesIndex].SlotIconBackgroundName = iconBg[counter];
                        costumesData[costumesIndex].SlotCurrencyIcon = currencyLabel;
                        costumesData[costumesIndex].SlotCurrencyLabel = amount[counter].ToString();

                        if (bestVal[counter] == 0)
                        {
                            costumesData[costumesIndex].IsBestValue = false;
                        }
                        else
                        {
                            costumesData[costumesIndex].IsBestValue = true;

                            //Insert best value to recommended tab
                            recommendedData[recommendedIndex] = new ItemMallData();
                            recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                            recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                            recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                            recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                            recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                            recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                            recommendedData[recommendedIndex].SlotDescription = description[counter];
                            recommendedData[recommendedIndex].IsBestValue = true;
                            recommendedData[recommendedIndex].SlotId = slotId[counter];
                            recommendedIndex++;
                        }

                        costumesData[costumesIndex].SlotDescription = description[counter];
                        costumesData[costumesIndex].SlotId = slotId[counter];
                        costumesIndex++;
                    }
                    //Item Type ID = 5
                    else if (typeId[counter] == 5)
                    {

                        // Companion rows fill the array shown by the companions tab, which the
                        // pipe parser also opens when isFromAchievementGacha is set.
                        companionsData[companionsIndex] = new ItemMallData();
                        companionsData[companionsIndex].itemType = typeId[counter];
                        companionsData[companionsIndex].SlotTitle1 = title[counter].Split('#')[0];
                        companionsData[companionsIndex].SlotTitle2 = title[counter].Split('#')[1];
                        companionsData[companionsIndex].SlotIconName = clientIcon[counter];
                        companionsData[companionsIndex].SlotIconBackgroundName = iconBg[counter];
                        companionsData[companionsIndex].SlotCurrencyIcon = currencyLabel;
                        companionsData[companionsIndex].SlotCurrencyLabel = amount[counter].ToString();

                        if (bestVal[counter] == 0)
                        {
                            companionsData[companionsIndex].IsBestValue = false;
                        }
                        else
                        {
                            companionsData[companionsIndex].IsBestValue = true;

                            //Insert best value to recommended tab
                            recommendedData[recommendedIndex] = new ItemMallData();
                            recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                            recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                            recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                            recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                            recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                            recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                            recommendedData[recommendedIndex].SlotDescription = description[counter];
                            recommendedData[recommendedIndex].IsBestValue = true;
                            recommendedData[recommendedIndex].SlotId = slotId[counter];
                            recommendedIndex++;
                        }

                        //Additional data insert
                        companionsData[companionsIndex].SlotDescription = description[counter];
                        companionsData[companionsIndex].SlotId = slotId[counter];
                        companionsIndex++;
                    }
                    //Item Type ID = 6
                    else if (typeId[counter] == 6)
                    {

                        // Gemstone rows feed the tab whose header is localized from "Fragments".
                        gemstonesData[gemstoneIndex] = new ItemMallData();
                        gemstonesData[gemstoneIndex].itemType = typeId[counter];
                        gemstonesData[gemstoneIndex].SlotTitle1 = title[counter].Split('#')[0];
                        gemstonesData[gemstoneIndex].SlotTitle2 = title[counter].Split('#')[1];
                        gemstonesData[gemstoneIndex].SlotIconName = clientIcon[counter];
                        gemstonesData[gemstoneIndex].SlotIconBackgroundName = iconBg[counter];
                        gemstonesData[gemstoneIndex].SlotCurrencyIcon = currencyLabel;
                        gemstonesData[gemstoneIndex].SlotCurrencyLabel = amount[counter].ToString();

                        if (bestVal[counter] == 0)
                        {
                            gemstonesData[gemstoneIndex].IsBestValue = false;
                        }
                        else
                        {
                            gemstonesData[gemstoneIndex].IsBestValue = true;

                            //Insert best value to recommended tab
                            recommendedData[recommendedIndex] = new ItemMallData();
                            recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                            recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                            recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                            recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                            recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                            recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                            recommendedData[recommendedIndex].SlotDescription = description[counter];
                            recommendedData[recommendedIndex].IsBestValue = true;
                            recommendedData[recommendedIndex].SlotId = slotId[counter];
                            recommendedIndex++;
                        }

                        //Additional data insert
                        gemstonesData[gemstoneIndex].SlotDescription = description[counter];
                        gemstonesData[gemstoneIndex].SlotId = slotId[counter];
                        gemstoneIndex++;
                    }
                    //Item Type ID = 7
                    else if (typeId[counter] == 7)
                    {

                        // Consumable rows feed the tab that ShieldITab opens once loading
                        // finishes.
                        consumablesData[consumablesIndex] = new ItemMallData();
                        consumablesData[consumablesIndex].itemType = typeId[counter];
                        consumablesData[consumablesIndex].SlotTitle1 = title[counter].Split('#')[0];
                        consumablesData[consumablesIndex].SlotTitle2 = title[counter].Split('#')[1];
                        consumablesData[consumablesIndex].SlotIconName = clientIcon[counter];
                        consumablesData[consumablesIndex].SlotIconBackgroundName = iconBg[counter];
                        consumablesData[consumablesIndex].SlotCurrencyIcon = currencyLabel;


                        // The check compares the raw second title part, before localization, so
                        // the server must send exactly "Inventory Expansion".
                        if (title[counter].Split('#')[1] == "Inventory Expansion")
                        {
                            // The range label joins the amount and a fixed 200, so an amount of 50
                            // shows as "50 ~ 200"; the recommended copy below still gets only
                            // "50".
                            consumablesData[consumablesIndex].SlotCurrencyLabel = string.Format("{0} ~ {1}", amount[counter], 200);
                        }
                        else
                        {
                            consumablesData[consumablesIndex].SlotCurrencyLabel = amount[counter].ToString();
                        }

                        if (bestVal[counter] == 0)
                        {
                            consumablesData[consumablesIndex].IsBestValue = false;
                        }
                        else
                        {
                            consumablesData[consumablesIndex].IsBestValue = true;

                            //Insert best value to recommended tab
                            recommendedData[recommendedIndex] = new ItemMallData();
                            recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                            recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                            recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                            recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                            recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                            recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                            recommendedData[recommendedIndex].SlotDescription = description[counter];
                            recommendedData[recommendedIndex].IsBestValue = true;
                            recommendedData[recommendedIndex].SlotId = slotId[counter];
                            recommendedIndex++;
                        }

                        consumablesData[consumablesIndex].SlotDescription = description[counter];
                        consumablesData[consumablesIndex].SlotId = slotId[counter];
                        consumablesIndex++;
                    }
                    //Item Type ID = 8
                    else if (typeId[counter] == 8)
                    {

                        // Token rows also change the icon settings of the pooled scroll slots
                        // while they are parsed.
                        tokensData[tokensIndex] = new ItemMallData();
                        tokensData[tokensIndex].itemType = typeId[counter];
                        tokensData[tokensIndex].SlotTitle1 = title[counter].Split('#')[0];
                        tokensData[tokensIndex].SlotTitle2 = title[counter].Split('#')[1];
                        tokensData[tokensIndex].SlotIconName = clientIcon[counter];
                        tokensData[tokensIndex].SlotIconBackgroundName = iconBg[counter];
                        tokensData[tokensIndex].SlotCurrencyIcon = currencyLabel;

                        //Modify 'preserveAspect' Of Icon to True
                        //Reason: Control/Remote can be stretched
                        for (int count = 0; count < 6; count++)
                        {
                            // Turns on preserveAspect for the icon, the child at index 1, of the
                            // first six scroll slots; this repeats once per token row, needs at
                            // least six slots with an Image on that child, and stays set on those
                            // pooled slots for every later tab.
                            Transform items = ScrollPanel.transform.GetChild(count);
                            items.GetChild(1).GetComponent<Image>().preserveAspect = true;
                        }

                        // The price label is written after the icon loop, unlike the other
                        // categories, but holds the same raw amount.
                        tokensData[tokensIndex].SlotCurrencyLabel = amount[counter].ToString();

                        if (bestVal[counter] == 0)
                        {
                            tokensData[tokensIndex].IsBestValue = false;
                        }
                        else
                        {
                            tokensData[tokensIndex].IsBestValue = true;

                            //Insert best value to recommended tab
                            recommendedData[recommendedIndex] = new ItemMallData();
                            recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                            recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                            recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                            recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                            recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                            recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                            recommendedData[recommendedIndex].SlotDescription = description[counter];
                            recommendedData[recommendedIndex].IsBestValue = true;
                            recommendedData[recommendedIndex].SlotId = slotId[counter];
                            recommendedIndex++;
                        }

                        tokensData[tokensIndex].SlotDescription = description[counter];
                        tokensData[tokensIndex].SlotId = slotId[counter];
                        tokensIndex++;
                    }
                }

                #endregion Category
            }

            // Both loading windows are closed if active, including LoadingWindowPanel2 that Show
            // opened; the null checks skip a window that is not on screen.
            LoadingWindowScreen screenLoading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (screenLoading != null)
                screenLoading.OnBack();
            LoadingWindowScreen screenLoading1 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
            if (screenLoading1 != null)
                screenLoading1.OnBack();


            // The starting tab is chosen only after every array is built, because the tab handlers
            // read the arrays at once.
            if (isResourcesClick)
            {
                if (resourcesOrderBy == 0)
                {
                    OnStaminaButtonClick();
                }
                else if (resourcesOrderBy == 1)
                {
                    OnGoldButtonClick();
                }
                else if (resourcesOrderBy == 2)
                {
                    OnDiamondButtonClick();
                }
            }
            else
            {
                OnRecommendedButtonClick();
            }

            // Opening companions after the starting tab replaces its slots, so companions end up
            // on screen; the flag is cleared so a later load opens the normal tab.
            if (isFromAchievementGacha)
            {
                isFromAchievementGacha = false;
                OnCompanionButtonClick();
            }

            // ShieldITab polls this flag. Both parsers set it once the data is ready.
            isInitData = true;
        };

        #region New Action Method

        // Reads the same fields from JSON and copies them into the same parallel arrays as the
        // pipe parser, so the sorting and filling that follow work the same way.
        Action<string> renewAction = (string value) =>
        {
            // SimpleJSON parses the whole reply; rows are read from the dataList array under the
            // itemMallDateList key.
            JSONNode jsonData = JSON.Parse(value);

            // The row count taken here sizes every column array, so the loop below never reads
            // past the data list.
            int itemCount = jsonData["itemMallDateList"]["dataList"].Count;

            int[] slotId = new int[itemCount];
            int[] typeId = new int[itemCount];
            string[] title = new string[itemCount];
            string[] clientIcon = new string[itemCount];
            int[] currencyId = new int[itemCount];
            float[] amount = new float[itemCount];
            int[] bestVal = new int[itemCount];
            string[] description = new string[itemCount];
            string[] iconBg = new string[itemCount];

            for (int counter = 0; counter < itemCount; counter++)
            {
                JSONNode item = jsonData["itemMallDateList"]["dataList"][counter];
                // AsInt and AsFloat turn the JSON values into numbers, so this path needs no
                // int.Parse or float.Parse calls.
                slotId[counter] = item["ItemMall_ID"].AsInt;
                typeId[counter] = item["ItemMall_TypeID"].AsInt;
                // Titles still need a '#' in them, because the filling pass reads the second part
                // of the split the same way the pipe parser does.
                title[counter] = item["Title"].ToString();
                clientIcon[counter] = item["Client_Icon"].ToString();
                currencyId[counter] = item["Currency_ID"].AsInt;
                amount[counter] = item["Amount"].AsFloat;
                // As in the pipe parser, 1 is counted as recommended and any non-zero value is
                // filled as best value.
                bestVal[counter] = item["isBestValue"].AsInt;
                description[counter] = item["Description"].ToString();
                iconBg[counter] = item["Icon_BG"].ToString();
            }

            //StaminaData count
            int staminaCount = 0;
            //GoldData count
            int goldCount = 0;
            //DiamondData count
            int diamondCount = 0;
            //RecommendedData count
            int recommendedCount = 0;
            //CostumesData count
            int costumesCount = 0;
            //CompanionsData count
            int companionsCount = 0;
            //GemstonesData count
            int gemstoneCount = 0;
            //ConsumablesData count
            int consumablesCount = 0;
            //TokensData count
            int tokenCount = 0;
            //PackagesData count
            int packageCount = 0;

            //Count expected number of items per subCategories
            for (int counter = 0; counter < slotId.Length; counter++)
            {
                //If its stamina
                if (typeId[counter] == 1)
                {
                    //Increment stamina
                    staminaCount++;
                }
                //If its gold
                else if (typeId[counter] == 2)
                {
                    //Increment gold
                    goldCount++;
                }
                else
                {
                    //If its costume
                    if (typeId[counter] == 4)
                    {
                        //Increment costume
                        costumesCount++;
                    }
                    //If its companion
                    else if (typeId[counter] == 5)
                    {
                        //Increment companion
                        companionsCount++;
                    }
                    //If its gemstone
                    else if (typeId[counter] == 6)
                    {
                        //Increment gemstone
                        gemstoneCount++;
                    }
                    //If its consumable
                    else if (typeId[counter] == 7)
                    {
                        //Increment consumable
                        consumablesCount++;
                    }
                    //If its token
                    else if (typeId[counter] == 8)
                    {
                        //Increment token
                        tokenCount++;
                    }
                }

                //If its recommended
                if (bestVal[counter] == 1)
                {
                    //Increment recommended
                    recommendedCount++;
                }
            }

            //Make a new array list thats exactly the size of the expected amount per category
            staminaData = new ItemMallData[staminaCount];
            // The arrays are sized by the counts above so the filling loop's indexes end exactly
            // at each array's length.
            goldData = new ItemMallData[goldCount];
            recommendedData = new ItemMallData[recommendedCount];
            costumesData = new ItemMallData[costumesCount];
            companionsData = new ItemMallData[companionsCount];
            gemstonesData = new ItemMallData[gemstoneCount];
            consumablesData = new ItemMallData[consumablesCount];
            tokensData = new ItemMallData[tokenCount];
            packageData = new ItemMallData[packageCount];

            //Count
            int staminaIndex = 0;
            // Per-category write positions, each moved forward only after its category stores a
            // row.
            int goldIndex = 0;
            int diamondIndex = 0;
            int recommendedIndex = 0;
            int costumesIndex = 0;
            int companionsIndex = 0;
            int gemstoneIndex = 0;
            int consumablesIndex = 0;
            int tokensIndex = 0;
            int packageIndex = 0;

            //Initialize Currency Label
            string currencyLabel = null;

            //Iterate Data Pass On
            for (int counter = 0; counter < slotId.Length; counter++)
            {
                // The "Description" placeholder is emptied so the slot's description box is
                // hidden.
                if (description[counter] == "Description")
                {
                    description[counter] = string.Empty;
                }

                #region Currency id translation

                //Currency ID = 1, "Gold"
                if (currencyId[counter] == 1)
                {
                    // The same currency ID mapping as the pipe parser; the label is compared by
                    // text in InitializeStaminaData.
                    currencyLabel = "Gold";

                }
                //Currency ID = 2, "Diamond"
                else if (currencyId[counter] == 2)
                {
                    currencyLabel = "Diamond";
                }
                //Currency ID = 3, "Friend Points"
                else if (currencyId[counter] == 3)
                {
                    currencyLabel = "Friend Points";

                }
                //Currency ID = 4, "Dollar"
                else if (currencyId[counter] == 4)
                {
                    currencyLabel = "Dollar";
                }
                //Currency ID = 5, "No PRICING"
                else if (currencyId[counter] == 5)
                {
                    currencyLabel = "None";
                }

                #endregion Currency id translation

                #region Category

                //Item Type ID = 1
                if (typeId[counter] == 1)
                {

                    // The stamina branch alone maps a price of zero or less to the localized
                    // "Free".
                    staminaData[staminaIndex] = new ItemMallData();
                    staminaData[staminaIndex].itemType = typeId[counter];
                    staminaData[staminaIndex].SlotTitle1 = title[counter].Split('#')[0];
                    staminaData[staminaIndex].SlotTitle2 = title[counter].Split('#')[1];
                    staminaData[staminaIndex].SlotIconName = clientIcon[counter];
                    staminaData[staminaIndex].SlotIconBackgroundName = iconBg[counter];
                    staminaData[staminaIndex].SlotCurrencyIcon = currencyLabel;
                    if (amount[counter] > 0)
                    {
                        staminaData[staminaIndex].SlotCurrencyLabel = amount[counter].ToString();
                    }
                    else
                    {
                        staminaData[staminaIndex].SlotCurrencyLabel = Localization.Localize("Free");
                    }

                    if (bestVal[counter] == 0)
                    {
                        staminaData[staminaIndex].IsBestValue = false;
                    }
                    else
                    {
                        staminaData[staminaIndex].IsBestValue = true;

                        //Insert best value to recommended tab
                        recommendedData[recommendedIndex] = new ItemMallData();
                        recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                        recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                        recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                        recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                        recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                        recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                        recommendedData[recommendedIndex].SlotDescription = description[counter];
                        recommendedData[recommendedIndex].IsBestValue = true;
                        recommendedData[recommendedIndex].SlotId = slotId[counter];
                        recommendedIndex++;
                    }

                    staminaData[staminaIndex].SlotDescription = description[counter];
                    staminaData[staminaIndex].SlotId = slotId[counter];
                    staminaIndex++;
                }
                //Item Type ID = 2
                else if (typeId[counter] == 2)
                {

                    // Gold rows are stored with their raw amount as the price label.
                    goldData[goldIndex] = new ItemMallData();
                    goldData[goldIndex].itemType = typeId[counter];
                    goldData[goldIndex].SlotTitle1 = title[counter].Split('#')[0];
                    goldData[goldIndex].SlotTitle2 = title[counter].Split('#')[1];
                    goldData[goldIndex].SlotIconName = clientIcon[counter];
                    goldData[goldIndex].SlotIconBackgroundName = iconBg[counter];
                    goldData[goldIndex].SlotCurrencyIcon = currencyLabel;
                    goldData[goldIndex].SlotCurrencyLabel = amount[counter].ToString();

                    if (bestVal[counter] == 0)
                    {
                        goldData[goldIndex].IsBestValue = false;
                    }
                    else
                    {
                        goldData[goldIndex].IsBestValue = true;

                        //Insert best value to recommended tab
                        recommendedData[recommendedIndex] = new ItemMallData();
                        recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                        recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                        recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                        recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                        recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                        recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                        recommendedData[recommendedIndex].SlotDescription = description[counter];
                        recommendedData[recommendedIndex].IsBestValue = true;
                        recommendedData[recommendedIndex].SlotId = slotId[counter];
                        recommendedIndex++;
                    }

                    goldData[goldIndex].SlotDescription = description[counter];
                    goldData[goldIndex].SlotId = slotId[counter];
                    goldIndex++;
                }
                //Item Type ID = 3
                else if (typeId[counter] == 3)
                {
                    // Type 3 rows are skipped; a best-value type 3 row leaves a null in
                    // recommendedData that the recommended tab filters out.
                    continue;
                }
                else
                {
                    //Item Type ID = 4
                    if (typeId[counter] == 4)
                    {

                        // Costume rows are kept here even though the costume tab loads its own
                        // prefab.
                        costumesData[costumesIndex] = new ItemMallData();
                        costumesData[costumesIndex].itemType = typeId[counter];
                        costumesData[costumesIndex].SlotTitle1 = title[counter].Split('#')[0];
                        costumesData[costumesIndex].SlotTitle2 = title[counter].Split('#')[1];
                        costumesData[costumesIndex].SlotIconName = clientIcon[counter];
                        costumesData[costumesIndex].SlotIconBackgroundName = iconBg[counter];
                        costumesData[costumesIndex].SlotCurrencyIcon = currencyLabel;
                        costumesData[costumesIndex].SlotCurrencyLabel = amount[counter].ToString();

                        if (bestVal[counter] == 0)
                        {
                            costumesData[costumesIndex].IsBestValue = false;
                        }
                        else
                        {
                            costumesData[costumesIndex].IsBestValue = true;

                            //Insert best value to recommended tab
                            recommendedData[recommendedIndex] = new ItemMallData();
                            recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                            recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                            recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                            recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                            recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                            recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                            recommendedData[recommendedIndex].SlotDescription = description[counter];
                            recommendedData[recommendedIndex].IsBestValue = true;
                            recommendedData[recommendedIndex].SlotId = slotId[counter];
                            recommendedIndex++;
                        }

                        costumesData[costumesIndex].SlotDescription = description[counter];
                        costumesData[costumesIndex].SlotId = slotId[counter];
                        costumesIndex++;
                    }
                    //Item Type ID = 5
                    else if (typeId[counter] == 5)
                    {

                        // Companion rows fill companionsData for the companions tab.
                        companionsData[companionsIndex] = new ItemMallData();
                        companionsData[companionsIndex].itemType = typeId[counter];
                        companionsData[companionsIndex].SlotTitle1 = title[counter].Split('#')[0];
                        companionsData[companionsIndex].SlotTitle2 = title[counter].Split('#')[1];
                        companionsData[companionsIndex].SlotIconName = clientIcon[counter];
                        companionsData[companionsIndex].SlotIconBackgroundName = iconBg[counter];
                        companionsData[companionsIndex].SlotCurrencyIcon = currencyLabel;
                        companionsData[companionsIndex].SlotCurrencyLabel = amount[counter].ToString();

                        if (bestVal[counter] == 0)
                        {
                            companionsData[companionsIndex].IsBestValue = false;
                        }
                        else
                        {
                            companionsData[companionsIndex].IsBestValue = true;

                            //Insert best value to recommended tab
                            recommendedData[recommendedIndex] = new ItemMallData();
                            recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                            recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                            recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                            recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                            recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                            recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                            recommendedData[recommendedIndex].SlotDescription = description[counter];
                            recommendedData[recommendedIndex].IsBestValue = true;
                            recommendedData[recommendedIndex].SlotId = slotId[counter];
                            recommendedIndex++;
                        }

                        companionsData[companionsIndex].SlotDescription = description[counter];
                        companionsData[companionsIndex].SlotId = slotId[counter];
                        companionsIndex++;
                    }
                    //Item Type ID = 6
                    else if (typeId[counter] == 6)
                    {

                        // Gemstone rows fill the array that the "Fragments" tab shows.
                        gemstonesData[gemstoneIndex] = new ItemMallData();
                        gemstonesData[gemstoneIndex].itemType = typeId[counter];
                        gemstonesData[gemstoneIndex].SlotTitle1 = title[counter].Split('#')[0];
                        gemstonesData[gemstoneIndex].SlotTitle2 = title[counter].Split('#')[1];
                        gemstonesData[gemstoneIndex].SlotIconName = clientIcon[counter];
                        gemstonesData[gemstoneIndex].SlotIconBackgroundName = iconBg[counter];
                        gemstonesData[gemstoneIndex].SlotCurrencyIcon = currencyLabel;
                        gemstonesData[gemstoneIndex].SlotCurrencyLabel = amount[counter].ToString();

                        if (bestVal[counter] == 0)
                        {
                            gemstonesData[gemstoneIndex].IsBestValue = false;
                        }
                        else
                        {
                            gemstonesData[gemstoneIndex].IsBestValue = true;

                            //Insert best value to recommended tab
                            recommendedData[recommendedIndex] = new ItemMallData();
                            recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                            recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                            recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                            recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                            recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                            recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                            recommendedData[recommendedIndex].SlotDescription = description[counter];
                            recommendedData[recommendedIndex].IsBestValue = true;
                            recommendedData[recommendedIndex].SlotId = slotId[counter];
                            recommendedIndex++;
                        }

                        gemstonesData[gemstoneIndex].SlotDescription = description[counter];
                        gemstonesData[gemstoneIndex].SlotId = slotId[counter];
                        gemstoneIndex++;
                    }
                    //Item Type ID = 7
                    else if (typeId[counter] == 7)
                    {

                        consumablesData[consumablesIndex] = new ItemMallData();
                        consumablesData[consumablesIndex].itemType = typeId[counter];
                        consumablesData[consumablesIndex].SlotTitle1 = title[counter].Split('#')[0];
                        consumablesData[consumablesIndex].SlotTitle2 = title[counter].Split('#')[1];
                        consumablesData[consumablesIndex].SlotIconName = clientIcon[counter];
                        consumablesData[consumablesIndex].SlotIconBackgroundName = iconBg[counter];
                        consumablesData[consumablesIndex].SlotCurrencyIcon = currencyLabel;


                        // The same raw-title check as the pipe parser; a matching row shows its
                        // amount joined with 200, for example "50 ~ 200".
                        if (title[counter].Split('#')[1] == "Inventory Expansion")
                        {
                            consumablesData[consumablesIndex].SlotCurrencyLabel = string.Format("{0} ~ {1}", amount[counter], 200);
                        }
                        else
                        {
                            consumablesData[consumablesIndex].SlotCurrencyLabel = amount[counter].ToString();
                        }

                        if (bestVal[counter] == 0)
                        {
                            consumablesData[consumablesIndex].IsBestValue = false;
                        }
                        else
                        {
                            consumablesData[consumablesIndex].IsBestValue = true;

                            //Insert best value to recommended tab
                            recommendedData[recommendedIndex] = new ItemMallData();
                            recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                            recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                            recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                            recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                            recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                            recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                            recommendedData[recommendedIndex].SlotDescription = description[counter];
                            recommendedData[recommendedIndex].IsBestValue = true;
                            recommendedData[recommendedIndex].SlotId = slotId[counter];
                            recommendedIndex++;
                        }

                        consumablesData[consumablesIndex].SlotDescription = description[counter];
                        consumablesData[consumablesIndex].SlotId = slotId[counter];
                        consumablesIndex++;
                    }
                    //Item Type ID = 8
                    else if (typeId[counter] == 8)
                    {

                        // Token rows again set preserveAspect on the first six slots' icons, once
                        // per token row.
                        tokensData[tokensIndex] = new ItemMallData();
                        tokensData[tokensIndex].itemType = typeId[counter];
                        tokensData[tokensIndex].SlotTitle1 = title[counter].Split('#')[0];
                        tokensData[tokensIndex].SlotTitle2 = title[counter].Split('#')[1];
                        tokensData[tokensIndex].SlotIconName = clientIcon[counter];
                        tokensData[tokensIndex].SlotIconBackgroundName = iconBg[counter];
                        tokensData[tokensIndex].SlotCurrencyIcon = currencyLabel;

                        //Modify 'preserveAspect' Of Icon to True
                        //Reason: Control/Remote can be stretched
                        for (int count = 0; count < 6; count++)
                        {
                            Transform items = ScrollPanel.transform.GetChild(count);
                            items.GetChild(1).GetComponent<Image>().preserveAspect = true;
                        }

                        tokensData[tokensIndex].SlotCurrencyLabel = amount[counter].ToString();

                        if (bestVal[counter] == 0)
                        {
                            tokensData[tokensIndex].IsBestValue = false;
                        }
                        else
                        {
                            tokensData[tokensIndex].IsBestValue = true;

                            //Insert best value to recommended tab
                            recommendedData[recommendedIndex] = new ItemMallData();
                            recommendedData[recommendedIndex].SlotTitle1 = title[counter].Split('#')[0];
                            recommendedData[recommendedIndex].SlotTitle2 = title[counter].Split('#')[1];
                            recommendedData[recommendedIndex].SlotIconName = clientIcon[counter];
                            recommendedData[recommendedIndex].SlotIconBackgroundName = iconBg[counter];
                            recommendedData[recommendedIndex].SlotCurrencyIcon = currencyLabel;
                            recommendedData[recommendedIndex].SlotCurrencyLabel = amount[counter].ToString();
                            recommendedData[recommendedIndex].SlotDescription = description[counter];
                            recommendedData[recommendedIndex].IsBestValue = true;
                            recommendedData[recommendedIndex].SlotId = slotId[counter];
                            recommendedIndex++;
                        }

                        tokensData[tokensIndex].SlotDescription = description[counter];
                        tokensData[tokensIndex].SlotId = slotId[counter];
                        tokensIndex++;
                    }
                }

                #endregion Category
            }

            // Closes whichever loading windows are active before the starting tab opens.
            LoadingWindowScreen screenLoading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (screenLoading != null)
                screenLoading.OnBack();
            LoadingWindowScreen screenLoading1 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
            if (screenLoading1 != null)
                screenLoading1.OnBack();

            //Treat the data tab button
            if (isResourcesClick)
            {
                if (resourcesOrderBy == 0)
                {
                    OnStaminaButtonClick();
                }
                else if (resourcesOrderBy == 1)
                {
                    OnGoldButtonClick();
                }
                else if (resourcesOrderBy == 2)
                {
                    OnDiamondButtonClick();
                }
            }
            else
            {
                OnRecommendedButtonClick();
            }

            // Set last, so ShieldITab only goes on after the arrays are built and a tab is on
            // screen.
            isInitData = true;
        };

        #endregion New Action Method




        // The server shop coroutine gets the JSON parser when ReadOnlyValue.LocalServer is true
        // and the pipe parser otherwise; yield return keeps this coroutine waiting until that
        // server call finishes.
        yield return StartCoroutine(ServerFunction.Shop.InitializeItemMallData(ReadOnlyValue.LocalServer ? renewAction : OLD_Action));
    }

    #endregion Initialize Item Mall

    /// <summary>
    /// Opens the consumables tab once the catalogue is loaded. It shows the loading window only if
    /// data is still pending, then polls once per frame until a parser sets isInitData.
    /// </summary>
    public IEnumerator ShieldITab()
    {
        // If the data is already loaded the window is never shown, the wait loop exits at once,
        // and the null check below skips closing it.
        if (!isInitData)
            UIScreenManager.Instance.Show("LoadingWindowPanel2", "", -1);

        while (!isInitData) yield return null;
        // A parser may already have closed this window, in which case the lookup returns null and
        // nothing is closed.
        LoadingWindowScreen screenLoading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if (screenLoading != null)
            screenLoading.OnBack();

        // Plays the tap sound and fills the slots from consumablesData, which the parser has built
        // by now.
        OnConsumablesButtonClick();
    }

    #region Show/Back
    public override void Show()
    {
        // Moving to the parent's origin puts the panel on screen before the base class shows it.
        transform.localPosition = Vector3.zero;
        base.Show();

        //Reset scene if in "Equipment" scene to restore the previous state
        var panel = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        // Each lookup returns null for a panel that is not active, and the null checks below act
        // only on the panels that are open.
        var equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        var companionPVEEquipScreen = UIScreenManager.Instance.GetActiveScreen("CompanionPVEEquipPanel") as CompanionPVEEquipScreen;
        var companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
        var companionStrengthenScreen = UIScreenManager.Instance.GetActiveScreen("CompanionStrengthenPanel") as CompanionStrengthenScreen;
        var companionEvolveScreen = UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel") as CompanionEvolveScreen;

        // The controller is searched for and hidden only when no lobby HUD is active, so outside
        // the lobby the on-screen controls are off while the shop is open.
        if (panel == null)
        {
            controller = GameObject.Find("ControllerPanel");
            if (controller != null)
            {
                controller.gameObject.SetActive(false);
            }
        }


        if (equipmentScreen != null)
        {
            // The equipment preview player is hidden; OnBack shows it again unless a blacksmith
            // screen is open.
            equipmentScreen.HidePlayer();

        }

        if (companionStrengthenScreen != null)
        {
            // The whole strengthen screen is deactivated along with its pet spawner; OnBack
            // reactivates it and calls its back button handler.
            companionStrengthenScreen.PetSpawner.SetActive(false);
            companionStrengthenScreen.gameObject.SetActive(false);
        }

        if (companionDetailScreen != null)
        {
            // Only the pet spawner of the detail screen is hidden; OnBack turns it back on.
            companionDetailScreen.PetSpawner.SetActive(false);
        }

        if(companionPVEEquipScreen != null)
        {
            // Hides the selected pet of the PVE equip screen; OnBack calls ForceShowSelectedPet to
            // bring it back.
            companionPVEEquipScreen.ForceHideSelectedPet(false);
        }
        if(companionEvolveScreen != null)
        {
            // Closes the evolve animation; OnBack reopens it with OpenCompanionAnimation.
            companionEvolveScreen.CloseCompanionAnimation();
        }

        //Make UI Canvas on Top of 3d Object
        if (GameInformation.SceneName.Equals("Forest"))
        {
            // In the Forest scene the canvas sorting order drops to 1 while the shop is open, and
            // OnBack sets it to 5.
            transform.parent.gameObject.GetComponent<Canvas>().sortingOrder = 1;
        }

        //Players currency
        InitializePlayerCurrency();

        //Initialize all itemMall Information
        UIScreenManager.Instance.Show("LoadingWindowPanel2", "", -1);

        //Initialize passcode
        passcode = timerLoadingScreen.key_val;
        // The hash input is the three values joined with no separator; passcode must be set first
        // because it is part of that input.
        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        // Starts the catalogue load last, after the currency labels and loading window are in
        // place.
        StartCoroutine(Init());

    }

    public IEnumerator Init()
    {
        // Waits for the whole server request and parser to finish before this coroutine ends.
        yield return StartCoroutine(InitializeItemMallData());
    }

    public override void OnBack()
    {
        // Puts the Forest canvas sorting order back to 5, pairing with the 1 set in Show.
        if (GameInformation.SceneName.Equals("Forest"))
        {
            transform.parent.gameObject.GetComponent<Canvas>().sortingOrder = 5;
        }

        var itemMallConfirmPurchase = UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") as ItemMallConfirmPurchaseScreen;
        // The controller stays hidden while the purchase confirmation panel is open, and does
        // nothing if Show never found one.
        if (itemMallConfirmPurchase == null && controller != null)
        {
            controller.gameObject.SetActive(true);
        }


        var lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (lobbyHUDScreen != null)
        {
            // Chat is unhidden only when exactly two screens are stacked and the lobby chat toggle
            // is off.
            if (UIScreenManager.Instance.ScreenStacks.Count == 2)
            {
                if (!lobbyHUDScreen.ChatToggleButton.isOn)
                {
                    ChatUI.chatUi.hideChatUI = false;
                }
            }
        }
        var equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        var advanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        var blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        // The equipment preview player comes back only when neither blacksmith screen is open.
        if (equipmentScreen != null && advanceScreen == null && blacksmithUpgradeEquipmentScreen == null)
        {
            equipmentScreen.ShowPlayer();
        }

        //Enable button merchant
        MailScreen mail = UIScreenManager.Instance.GetActiveScreen("MailPanel") as MailScreen;
        if (mail != null)
        {
            // Shows the mail screen's merchant again if the mail panel is open.
            mail.ShowMerchant();
        }

        AchievementsScreen achivement = UIScreenManager.Instance.GetActiveScreen("AchievementsPanel") as AchievementsScreen;
        if (achivement != null)
        {
            // Shows the achievements screen's captain again if that panel is open.
            achivement.ShowCaptain();
        }

        CompanionPVEEquipScreen companionPVEEquipScreen = UIScreenManager.Instance.GetActiveScreen("CompanionPVEEquipPanel") as CompanionPVEEquipScreen;
        CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
        CompanionStrengthenScreen companionStrengthenScreen = UIScreenManager.Instance.GetActiveScreen("CompanionStrengthenPanel") as CompanionStrengthenScreen;
        CompanionEvolveScreen companionEvolveScreen = UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel") as CompanionEvolveScreen;
        CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;

        // The else-if chain restores at most one companion screen, in the order strengthen,
        // evolve, detail, then PVE equip, even if several were changed in Show.
        if (companionStrengthenScreen != null)
        {
            companionStrengthenScreen.gameObject.SetActive(true);
            companionStrengthenScreen.OnBackButtonClick();
            // Needs CompanionInventoryPanel to be active as well, since its result is used without
            // a null check.
            companionInventoryScreen.InitializePetInventory(false, false);
        }
        else if(companionEvolveScreen != null)
        {
            companionEvolveScreen.OpenCompanionAnimation();
        }
        else if (companionDetailScreen != null)
        {
            companionDetailScreen.PetSpawner.SetActive(true);
        }
        else if (companionPVEEquipScreen != null)
        {
            companionPVEEquipScreen.ForceShowSelectedPet();
        }


        // The base class closes this screen only after the other screens have been restored.
        base.OnBack();
    }

    #endregion Show/Back

    #region UI Button OnClick

    /// <summary>
    /// Each category tab follows the same steps: play the tap sound, set the header, hide every
    /// slot, then fill from one array; the parser must have run first because the fill reads the
    /// array's Length.
    /// </summary>
    public void OnStaminaButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        // The header text also serves as the current-tab marker that ResetView and
        // OnBackButtonClick compare against.
        slotHeaderText.text = Localization.Localize("Stamina");
        ResetSlot();

        //Display Stamina
        InitializeStaminaData(staminaData);
    }

    public void OnGoldButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Gold slots use the same fill method as stamina; only the array differs.
        slotHeaderText.text = Localization.Localize("Gold");
        ResetSlot();

        //Display Gold
        InitializeStaminaData(goldData);
    }

    /// <summary>
    /// Shows the diamond packages
    /// </summary>
    public void OnDiamondButtonClick()
    {
        // Runs as a coroutine because the diamond list needs a fresh IAP refresh first.
        StartCoroutine(Diamond());
    }

    private IEnumerator Diamond()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Waits on the IAP refresh so GemItemList holds current data before the slots are filled.
        yield return ServerFunction.IAP[false];

        slotHeaderText.text = Localization.Localize("Diamonds");
        ResetSlot();

        // Diamond packages fill through the package filler, with a real-money price and no
        // best-value badge.
        InitPackageData(IAPInformation.GemItemList);
    }

    /// <summary>
    /// Shows the recommended items
    /// </summary>
    public void OnRecommendedButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        slotHeaderText.text = Localization.Localize("Recommended");
        ResetSlot();

        //Terminate null instances
        int indexNull = Array.FindIndex(recommendedData, (x) => { return x == null; });

        if (indexNull != -1)
        {
            // The filtered array replaces the field, so later visits find no nulls and skip the
            // rebuild.
            recommendedData = recommendedData.Where(a => a != null).ToArray();
        }

        //Display Recommended
        InitializeStaminaData(recommendedData);
    }

    public void OnCostumesButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        // The literal "Costume" is not localized because OnBackButtonClick and ResetView compare
        // the header against this exact text.
        slotHeaderText.text = "Costume";

        // The costume store is a separate prefab loaded from the item mall asset bundle and built
        // fresh on each click.
        GameObject itemMallPrefab = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundlePrefab(URLPath.itemmallbundle, GameInformation.itemMallBundleVersion ,"CostumPanel"));

        if (GameInformation.SceneName.Equals("Lobby"))
        {
            // In the lobby, the parent's third child is taken as the HUD; its children 6 and 8 and
            // the currency container are hidden, and OnBackButtonClick turns them back on.
            var hud = transform.parent.GetChild(2);
            hud.GetChild(6).gameObject.SetActive(false);
            hud.GetChild(8).gameObject.SetActive(false);
            hud.GetComponent<LobbyHUDScreen>().PlayerCurrencyContainer.gameObject.SetActive(false);
        }

        Transform itemMallTransform = itemMallPrefab.GetComponent<Transform>();
        // Setting parent keeps the world position, so local position and scale are reset
        // afterwards to place the store over the hidden MainWindow.
        itemMallTransform.parent = transform;
        transform.Find("MainWindow").gameObject.SetActive(false);
        itemMallTransform.localPosition = Vector3.zero;
        itemMallTransform.localScale = Vector3.one;
    }

    public void OnCompanionButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Companions can also be opened by the pipe parser when loading was started from the
        // achievement gacha.
        slotHeaderText.text = Localization.Localize("Companions");
        ResetSlot();

        //Display Companions
        InitializeStaminaData(companionsData);
    }

    public void OnGemstonesButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        // The gemstone tab's header is localized from "Fragments".
        slotHeaderText.text = Localization.Localize("Fragments");
        ResetSlot();

        //Display Gemstone Data
        InitializeStaminaData(gemstonesData);
    }

    public void OnConsumablesButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        slotHeaderText.text = Localization.Localize("Consumables");
        ResetSlot();

        //Display Consumables
        InitializeStaminaData(consumablesData);
    }

    public void OnTokenButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        slotHeaderText.text = Localization.Localize("Tokens");
        ResetSlot();

        // This tab skips the fill when the token array has not been built, leaving an empty page.
        if (tokensData != null)
        {
            //Display Tokens
            InitializeStaminaData(tokensData);
        }
    }

    /// <summary>
    /// Container reference the miscellaneous panel
    /// </summary>
    public void OnMiscellaneousButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Hides the resource tab buttons and shows the miscellaneous ones; the slots on screen are
        // not changed.
        resourcesTabContainer.SetActive(false);
        miscellaneousTabContainer.SetActive(true);
    }

    public void OnResourcesButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        // The reverse switch, back to the resource tab buttons.
        miscellaneousTabContainer.SetActive(false);
        resourcesTabContainer.SetActive(true);
    }

    public void OnBackButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        // On the costume store, back returns to the recommended tab and leaves the shop open.
        if (slotHeaderText.text == "Costume")
        {
            if (GameInformation.SceneName.Equals("Lobby"))
            {
                var parent = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                parent.transform.GetChild(6).gameObject.SetActive(true);
                parent.transform.GetChild(8).gameObject.SetActive(true);
                parent.PlayerCurrencyContainer.gameObject.SetActive(true);
                transform.Find("MainWindow").gameObject.SetActive(true);
                // Instantiate names the copy "CostumPanel(Clone)", so this lookup finds the store
                // made in OnCostumesButtonClick and destroys it.
                Destroy(transform.Find("CostumPanel(Clone)").gameObject);
                OnRecommendedButtonClick();
                return;
            }

            Transform itemMallTransform = GetComponent<Transform>();
            itemMallTransform.Find("MainWindow").gameObject.SetActive(true);
            // Outside the lobby the costume store object is deactivated, and a CostumStore
            // component on this screen itself, if there is one, is destroyed.
            itemMallTransform.GetComponentInChildren<CostumStore>().gameObject.SetActive(false);
            Destroy(itemMallTransform.GetComponent<CostumStore>());
            
            OnRecommendedButtonClick();
            return;
        }

        var m_GuildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
        if(m_GuildScreen != null)
        {
            // If the guild event object at index 1 is showing, its slot animation is turned back
            // on.
            if(m_GuildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf)
            {
                m_GuildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(true);
            }
        }

        var m_DropSystem = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
        if (m_DropSystem != null)
        {
            // Restarts the drop system's sparkle effect if that panel is open.
            m_DropSystem.OnSparkle();
        }

        var m_GachaScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (m_GachaScreen != null)
        {
            // Brings back the lobby HUD container.
            m_GachaScreen.HudContainer.gameObject.SetActive(true);
        }

        var m_ShopWelcome = UIScreenManager.Instance.GetActiveScreen("ShopWelcomePanel") as ShopWelcomeScreen;
        if(m_ShopWelcome != null)
        {
            var m_ShopPrefab = m_ShopWelcome.transform.GetChild(0);
            // The meshes under children 2 and 3 of the shop welcome prefab get sorting order 3.
            m_ShopPrefab.GetChild(2).GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 3;
            m_ShopPrefab.GetChild(3).GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 3;
        }

        // In the Mine scene the sword look is rebuilt from the current production skill before
        // leaving.
        if (SceneManager.GetActiveScene().name == "Mine")
        {
            if(PhotonNetwork.connected)
            {
                // When connected, the network player name is set again before the sword property
                // is published.
                PhotonNetwork.playerName = GameInformation.FinalUsername;

                //Change Pickaxe or Scythe
                string temp = (!ProductionManager.Jungle) ? "swordsman_Atlas_pickaxe" : "swordsman_Atlas_scythe";

                // The production skill list must contain skill 107, since Find's result is used
                // without a null check.
                if(SkillsDataHandler.Instance.ProductionSkillsSlotList.Find((x) => { return x.SkillItemData.skillID == 107; }).SkillItemData.skillLevel == 0)
                {
                    temp += "1";
                }
                else
                {
                    temp += SkillsDataHandler.Instance.ProductionSkillsSlotList.Find((x) => { return x.SkillItemData.skillID == 107; }).SkillItemData.skillLevel.ToString();
                }

                //Change attachment
                if (ProductionManager.Jungle)
                {
                    // The name already holds pickaxe or scythe, so both branches make the same
                    // atlas call with it.
                    GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(URLPath.swordatlasassetbundle, GameInformation.swordAtlasAssetBundleVersion, temp);
                }
                else
                {
                    GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(URLPath.swordatlasassetbundle, GameInformation.swordAtlasAssetBundleVersion, temp);
                }

                // The atlas name is stored under PlayerSword in playerProps through SetProperties.
                GameInfoProperties.SetProperties(delegate ()
                {
                    GameInfoProperties.playerProps["PlayerSword"] = GameInformation.SwordAtlas.name;
                });
            }

            //Change weapon
            MeshPartsChanger equipmentAction = new MeshPartsChanger();
            SlotNames slot = new SlotNames();
            AttachmentNames attachment = new AttachmentNames();
            RegionNames region = new RegionNames();
            // Swaps the sword attachment on the SkeletonAnimation of the local player's first
            // child, found by playerViewID; this runs whether or not the network is connected and
            // uses the atlas from the current or an earlier visit.
            equipmentAction.ChangeEquipment(PhotonView.Find(GameInformation.playerViewID).transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>(), slot.SWORD, attachment.SWORD, GameInformation.SwordAtlas, region.SWORD, this);
        }

        // Outside the lobby the joystick comes back if this shop is open and no drop system panel
        // is.
        if (!GameInformation.SceneName.Equals("Lobby")) 
        {
            var itemMallPanel = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
            var DropScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
            if (DropScreen == null && itemMallPanel != null)
            {
                if (UGUIjoystick.Get.gameObject.GetActive() == false)
                {
                    UGUIjoystick.Get.gameObject.SetActive(true);
                }
            }
        }
        // OnBack runs last, after the other screens and the sword have been restored.
        OnBack();
    }

    public void OnPackageButtonClick()
    {
        //Sound Effects when player touch the button
        SoundManager.Instance.PlaySFX("ButtonTap");

        slotHeaderText.text = Localization.Localize("Package");
        ResetSlot();

        // The package list is fetched anew each time, after the slots have already been hidden.
        StartCoroutine(PackageData());
    }

    public void ResetView()
    {
        // Reloads whichever tab the header marks, using live data; other tabs are left as they
        // are.
        if (string.Equals(Localization.Localize("Package"), slotHeaderText.text))
        {
            OnPackageButtonClick();
        }
        else if (string.Equals("Costume", slotHeaderText.text))
        {
            // Runs the costume store's refresh on the shared CoroutineHandler rather than on this
            // screen.
            CoroutineHandler.Instance.StartCoroutine(GetComponentInChildren<CostumStore>().CostumPHP());
        }
        else if (string.Equals(Localization.Localize("Diamonds"), slotHeaderText.text))
        {
            OnDiamondButtonClick();
        }
    }

    /// <summary>
    /// Refresh the data and display live data
    /// </summary>
    /// <returns></returns>
    private IEnumerator PackageData()
    {
        // Waits for the IAP refresh so m_shopItemList holds current packages.
        yield return ServerFunction.IAP[false];
        InitPackageData(IAPInformation.m_shopItemList);
    }

    /// <summary>
    /// Fills one pooled slot per dictionary entry, in dictionary order, and adds slots by cloning
    /// the first child when the pool runs short.
    /// </summary>
    private void InitPackageData(Dictionary<string, ShopItem> pairs)
    {
        //Count Index
        int count = 0;
        //Iterate through the list
        foreach (var item in pairs)
        {
            //Initialize ItemSlot required components
            if (ScrollPanel.transform.childCount <= count)
            {
                //Instantiate new gameObject as child of Scroll Panel
                Transform child = Instantiate(ScrollPanel.transform.GetChild(0), ScrollPanel.transform);

                //Rename slot
                child.name = "Button" + count;
            }

            // Each slot needs an ItemMallSlot component, which it gets because every slot is
            // cloned from the first child.
            ItemMallSlot itemSlot = ScrollPanel.transform.GetChild(count).GetComponent<ItemMallSlot>();

            //Modify title
            itemSlot.slotLabelText.supportRichText = true;
            string strTitle = string.Empty;
            strTitle = item.Value.m_TitleName;

            // The package title is localized as a whole key, with no '#' split as in the catalogue
            // tabs.
            itemSlot.slotLabelText.text = Localization.Localize(strTitle);

            //Modify Icon
            string itemIconName = item.Value.m_SpriteName;
            // The three gem sprite names come from the item mall bundle and all other package
            // sprites from the IAP bundle.
            switch (itemIconName)
            {
                case "Gem 02a":
                case "Gem 02b":
                case "Gem 02c":
                    itemSlot.slotIconImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URLPath.itemmallbundle, GameInformation.bundleVersion.Itemmallbundle, item.Value.m_SpriteName);
                    break;
                default:
                    itemSlot.slotIconImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URLPath.iapassetbundle, GameInformation.bundleVersion.IAPassetBundle, item.Value.m_SpriteName);
                    break;
            }

            //Register packageID
            itemSlot.IAP_ID = item.Value.m_ItemID;
            // Packages never show the best-value badge, and white clears any tint left on a reused
            // slot.
            itemSlot.bestValue.SetActive(false);
            itemSlot.slotIconImage.color = Color.white;

            //Apply slot background
            ScrollPanel.transform.GetChild(count).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URLPath.itemmallbundle, GameInformation.bundleVersion.Itemmallbundle, "Item slot red");
            // Every package slot gets the same "Item slot red" background from the item mall
            // bundle.
            ScrollPanel.transform.GetChild(count).GetComponent<Image>().color = Color.white;

            //Modify currency logo
            itemSlot.slotCurrencyImage.color = Color.clear;

            //Display PG2 currency
            itemSlot.slotPriceText2.transform.parent.gameObject.SetActive(true);
            itemSlot.slotPriceText2.supportRichText = true;
            #region PG2 Inclusion

            //Displaying Label Price for package
            itemSlot.slotPriceText2.text = string.Format("{0} <color=#FFFF6FFF>￦</color>", item.Value.m_Price);

            #endregion PG2 Inclusion

            //Disable 'Price With Currency Icon' and 'Price Icon' Label
            itemSlot.slotPriceText1.transform.parent.gameObject.SetActive(false);
            // Packages show neither the icon price box nor a description.
            itemSlot.slotDescriptionText.transform.parent.gameObject.SetActive(false);

            //Re-enable the child
            ScrollPanel.transform.GetChild(count).gameObject.SetActive(true);

            //Increment
            count++;
        }
    }

    /// <summary>
    /// Fills pooled slots from an ItemMallData array for every catalogue tab; it reads
    /// itemData.Length, so a null array throws, and ScrollPanel needs at least one child to clone.
    /// </summary>
    private void InitializeStaminaData(ItemMallData[] itemData)
    {
        for (int counter = 0; counter < itemData.Length; counter++)
        {
            //Initialize the pool of gameobjects
            if (ScrollPanel.transform.childCount <= counter)
            {
                //Instantiate new gameObject as child of Scroll Panel
                Transform child = Instantiate(ScrollPanel.transform.GetChild(0), ScrollPanel.transform);

                //Rename slot
                child.name = "Button" + counter;
            }

            // Slots are filled by index, so slot n always shows itemData[n].
            ItemMallSlot itemSlot = ScrollPanel.transform.GetChild(counter).GetComponent<ItemMallSlot>();


            //Modify text
            if (!string.IsNullOrEmpty(itemData[counter].SlotTitle1))
            {
                // With a prefix the label is the raw prefix plus the localized key, so "x5" and
                // "Stamina Potion" show as "x5 " followed by the localized name.
                itemSlot.slotLabelText.text = itemData[counter].SlotTitle1 + " " + Localization.Localize(itemData[counter].SlotTitle2);
            }
            else
            {
                itemSlot.slotLabelText.text = Localization.Localize(itemData[counter].SlotTitle2);
            }

            // These three icon names load from the material bundle; every other name tries the
            // item mall bundle and then the IAP bundle when the first lookup returns null.
            if (itemData[counter].SlotIconName == "ReinforeCharm" || itemData[counter].SlotIconName == "AmuletOptionScroll" || itemData[counter].SlotIconName == "RingOptionScroll")
            {
                itemSlot.slotIconImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URLPath.materialbundle, GameInformation.materialBundleVersion, itemData[counter].SlotIconName);
            }
            else
            {
                itemSlot.slotIconImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URLPath.itemmallbundle, GameInformation.itemMallBundleVersion, itemData[counter].SlotIconName);

                if(itemSlot.slotIconImage.sprite == null)
                {
                    itemSlot.slotIconImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URLPath.iapassetbundle, GameInformation.IAPAssetBundleVersion, itemData[counter].SlotIconName);
                }
            }

            itemSlot.slotIconImage.color = Color.white;
            // The slot background sprite comes from the row's background name in the item mall
            // bundle.
            ScrollPanel.transform.GetChild(counter).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URLPath.itemmallbundle, GameInformation.itemMallBundleVersion, itemData[counter].SlotIconBackgroundName);
            ScrollPanel.transform.GetChild(counter).GetComponent<Image>().color = Color.white;

            // Real-money rows use the second price box and hide the icon price box.
            if (itemData[counter].SlotCurrencyIcon.Equals("Dollar"))
            {
                itemSlot.slotPriceText1.transform.parent.gameObject.SetActive(false);

                itemSlot.slotPriceText2.transform.parent.gameObject.SetActive(true);

                if (Localization.instance.currentLanguage == "Korean")
                {
                    // The Korean format needs an integer label: "33000" becomes "￦ 33,000원",
                    // "#,###" prints 0 as nothing, and a label such as "0.99" or "50 ~ 200" makes
                    // int.Parse throw.
                    itemSlot.slotPriceText2.text = string.Format("￦ {0:#,###}원", int.Parse(itemData[counter].SlotCurrencyLabel));
                }
                else
                {
                    // Other languages add a peso sign and ".00", so "99" shows as "₱ 99.00".
                    itemSlot.slotPriceText2.text = "₱ " + itemData[counter].SlotCurrencyLabel + ".00";
                }
            }
            else if (itemData[counter].SlotCurrencyIcon.Equals("Gold"))
            {
                //Replace Background
                itemSlot.slotCurrencyImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URLPath.currencybundle, GameInformation.currencyBundleVersion, "gold 04");
                // A white tint makes the gold icon visible again after a package tab has cleared
                // it.
                itemSlot.slotCurrencyImage.color = Color.white;

                itemSlot.slotPriceText1.transform.parent.gameObject.SetActive(true);
                itemSlot.slotPriceText2.transform.parent.gameObject.SetActive(false);

                if (Localization.instance.currentLanguage == "Korean")
                {
                    itemSlot.slotPriceText1.text = itemData[counter].SlotCurrencyLabel + "골드";
                    // In Korean the price text and icon are moved so the text with its suffix fits
                    // next to the icon.
                    itemSlot.slotPriceText1.transform.localPosition = new Vector2(20, -7.5f);
                    itemSlot.slotCurrencyImage.transform.localPosition = new Vector2(-65, -7.5f);
                }
                else
                {
                    itemSlot.slotPriceText1.text = itemData[counter].SlotCurrencyLabel;
                }
            }
            else if (itemData[counter].SlotCurrencyIcon.Equals("Diamond"))
            {
                //Replace Background
                itemSlot.slotCurrencyImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(URLPath.currencybundle, GameInformation.currencyBundleVersion, "Gem");
                // A white tint shows the gem icon the same way as gold.
                itemSlot.slotCurrencyImage.color = Color.white;

                itemSlot.slotPriceText1.transform.parent.gameObject.SetActive(true);
                itemSlot.slotPriceText2.transform.parent.gameObject.SetActive(false);

                if (Localization.instance.currentLanguage == "Korean")
                {
                    itemSlot.slotPriceText1.text = itemData[counter].SlotCurrencyLabel + " 다이아";
                    itemSlot.slotPriceText1.transform.localPosition = new Vector2(20, -7.5f);
                    itemSlot.slotCurrencyImage.transform.localPosition = new Vector2(-65, -7.5f);
                }
                else
                {
                    itemSlot.slotPriceText1.text = itemData[counter].SlotCurrencyLabel;
                }
            }
            else
            {
                // Friend Points, "None" and any other label show as plain text in the second price
                // box.
                itemSlot.slotPriceText1.transform.parent.gameObject.SetActive(false);

                itemSlot.slotPriceText2.transform.parent.gameObject.SetActive(true);
                itemSlot.slotPriceText2.text =itemData[counter].SlotCurrencyLabel;
            }

            //Apply best pricing background
            if (itemData[counter].IsBestValue == true)
            {
                // The badge is set either way, so a reused slot never keeps a badge from an
                // earlier tab.
                itemSlot.bestValue.SetActive(true);
            }
            else
            {
                itemSlot.bestValue.SetActive(false);
            }

            //Apply description label
            if (!string.IsNullOrEmpty(itemData[counter].SlotDescription))
            {
                // A non-empty description is localized and its box shown; an empty one, including
                // the emptied "Description" placeholder, hides the box.
                itemSlot.slotDescriptionText.text = Localization.Localize(itemData[counter].SlotDescription);
                itemSlot.slotDescriptionText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                itemSlot.slotDescriptionText.transform.parent.gameObject.SetActive(false);
            }

            //Replace the reference ID of the item
            itemSlot.SlotID = itemData[counter].SlotId;

            //Re-enable the child
            ScrollPanel.transform.GetChild(counter).gameObject.SetActive(true);

            //Mainly for stamina potion something
            if (itemData[counter].itemType.Equals(3))
            {
                itemSlot.slotPriceText2.text = itemData[counter].SlotCurrencyLabel + "#";
            }
        }
    }

    public void InitializeSlotObject(int index, ItemMallSlot itemMallSlot)
    {

    }

    #endregion UI Button OnClick

    #region BuyItem
    public void BuyProducts(int slotID, string prodID = "", string transactionID = "")
    {

        // Starts the purchase on this screen's coroutine runner; the product and transaction IDs
        // default to empty strings.
        StartCoroutine(Buy(slotID,prodID,transactionID));
    }

    private IEnumerator Buy(int slotID, string prodID = "", string transactionID = "")
    {
        // The quantity sent to the server is nItemCount, which starts at 1.
        yield return StartCoroutine(ServerFunction.Shop.Buy(slotID, prodID, transactionID, nItemCount));
    }
    #endregion BuyItem
}
