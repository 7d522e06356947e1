/*
 * Claims rewards for the material or item box selected in the inventory screen, and equips the
 * selected equipment or accessory. The claim coroutines post the slot's material ID to a server
 * script. They parse the reply into up to three name-and-amount slots of an AchievementReward and
 * pass it to OpenObtainScreen for display. They then refresh the materials tab and close this
 * window. OpenClaimItemBox instead sends the returned item data to the inventory tabs that match
 * its type codes. StartEquipEquipment picks companion accessory saving, player accessory setup,
 * costume or normal equipment from the open screens and tabs, and SaveCompanionAccessory turns the
 * companion's three accessory slots into one string for the server.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using System;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public partial class ItemDetailWindowScreen : ActiveScreen
{
    /// <summary>
    /// Coroutine that claims a random fragment reward for the selected material through the JSON
    /// endpoint. InventorySystemPanel must be active with a current material slot, since both are
    /// used without a null check; the equipment panel is optional and only has its player hidden.
    /// </summary>
    IEnumerator renew_ClaimMaterial()
    {
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        if (equipmentScreen != null) equipmentScreen.HidePlayer();

        bool isBossBox = false;

        string Claim_Material_URL = "https://www.game-server.example/DatabasePhp/Achievement/Version3/renew_Character_Claim_RandomFragReward.php";
        // The inventory item ID of the selected material is the value the server receives as
        // matinventid.
        int materialID = inventorySystemScreen.CurrentSlot.MaterialItemData.itemID;
        /// <summary> 보물상자 데이터 서버 전송.</summary>
        WWWForm Claim_Material_Form = new WWWForm();
        Claim_Material_Form.AddField("uuid", GameInformation.UserUniqueID);
        Claim_Material_Form.AddField("matinventid", materialID);

        WWWUtility wWWUtility = new WWWUtility();
        // The callback returns null when the reply was handled and an Exception otherwise,
        // including any exception thrown while parsing, so every failure goes back to CreateWWW
        // rather than escaping the lambda.
        yield return StartCoroutine(wWWUtility.CreateWWW(Claim_Material_URL, Claim_Material_Form,
            (string EchoData) =>
            {
                try
                {
                    JSONNode root = JSON.Parse(EchoData);
                    // Return codes below 1 are failures: 0 or a negative code becomes an exception
                    // carrying WWWUtility's message for that code, while 1 or more goes on to the
                    // reward parsing.
                    int retCode = root["OpenRandomFragReward"]["retCode"].AsInt;
                    // Error 체크
                    if (retCode < 1)
                        return new Exception(wWWUtility.ErrorString(retCode));

                    Dictionary<string, string> resultData = new Dictionary<string, string>();
                    // The second loading panel is dismissed only after a success code; a failure
                    // code returns before reaching this point.
                    LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (loadingWindowScreen != null) loadingWindowScreen.OnBack();

                    AchievementReward reward = new AchievementReward();

                    // Each kind counts only when both its name key and its count key are present.
                    // Example: a reply with Frag and FragCount but no MoonCount yields a Frag
                    // entry and no Moon entry.
                    bool isFrag = root["OpenRandomFragReward"]["Frag"] != null && root["OpenRandomFragReward"]["FragCount"] != null;
                    bool isSun = root["OpenRandomFragReward"]["Sun"] != null && root["OpenRandomFragReward"]["SunCount"] != null;
                    bool isMoon = root["OpenRandomFragReward"]["Moon"] != null && root["OpenRandomFragReward"]["MoonCount"] != null;

                    // Entries are added in Frag, Sun, Moon order, and the reward slots below are
                    // filled from the dictionary's enumeration. If none of the three pairs is
                    // present the dictionary is empty, ElementAt(0) throws, and the catch returns
                    // that exception.
                    if (isFrag)
                        resultData.Add(root["OpenRandomFragReward"]["Frag"].ToString(), root["OpenRandomFragReward"]["FragCount"].ToString());
                    if (root["OpenRandomFragReward"]["Sun"] != null && root["OpenRandomFragReward"]["SunCount"] != null)
                        resultData.Add(root["OpenRandomFragReward"]["Sun"].ToString(), root["OpenRandomFragReward"]["SunCount"].ToString());
                    if (root["OpenRandomFragReward"]["Moon"] != null && root["OpenRandomFragReward"]["MoonCount"] != null)
                        resultData.Add(root["OpenRandomFragReward"]["Moon"].ToString(), root["OpenRandomFragReward"]["MoonCount"].ToString());

                    // A slot whose amount text is "0" is left unset, so a zero-count entry never
                    // reaches the obtain screen. Every filled slot is tagged FRAGMENT with star
                    // "1" and category NORMAL.
                    if (resultData.ElementAt(0).Value != "0")
                    {
                        reward.RewardName = resultData.ElementAt(0).Key;
                        reward.Amount = resultData.ElementAt(0).Value;
                        reward.RewardStar = "1";
                        reward.RewardCategory = "NORMAL";
                        reward.RewardTypeEnum = AchievementReward.RewardType.FRAGMENT;
                    }
                    // The second and third slots are filled only when that many kinds were
                    // present. For example, Frag and Moon present fills slots one and two and
                    // leaves slot three unset.
                    if (resultData.Count >= 2)
                    {
                        if (resultData.ElementAt(1).Value != "0")
                        {
                            reward.RewardName2 = resultData.ElementAt(1).Key;
                            reward.Amount2 = resultData.ElementAt(1).Value;
                            reward.RewardStar2 = "1";
                            reward.RewardCategory2 = "NORMAL";
                            reward.RewardTypeEnum2 = AchievementReward.RewardType2.FRAGMENT;
                        }
                    }
                    if (resultData.Count >= 3)
                    {
                        if (resultData.ElementAt(2).Value != "0")
                        {
                            reward.RewardName3 = resultData.ElementAt(2).Key;
                            reward.Amount3 = resultData.ElementAt(2).Value;
                            reward.RewardStar3 = "1";
                            reward.RewardCategory3 = "NORMAL";
                            reward.RewardTypeEnum3 = AchievementReward.RewardType3.FRAGMENT;
                        }
                    }
                
                    // OpenObtainScreen decides from which slot types are set how many rewards it
                    // shows.
                    OpenObtainScreen(reward);
                    return null;
                }
                catch (Exception ex) { return ex; }
            }, false, true));

        // The flag is cleared before the tab is re-initialized. The re-initialization runs on
        // CoroutineHandler's instance and is awaited, so OnBack closes this window only after it
        // finishes.
        InventoryDataHandler.Instance.FirstLoadMaterial = false;
        yield return CoroutineHandler.Instance.StartCoroutine(inventorySystemScreen.InitializeMaterialsTab(false, false));
        OnBack();
    }

    /// <summary>
    /// Coroutine for the same claim against the plain-text endpoints, with a separate endpoint and
    /// field set for the boss-raid box. The reply is a status followed by '+' or ',' separated
    /// fields rather than JSON. The result is likewise shown with OpenObtainScreen before the
    /// materials tab is refreshed.
    /// </summary>
    IEnumerator OLD_ClaimMaterial()
    {
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        if (equipmentScreen != null) equipmentScreen.HidePlayer();

        bool isBossBox = false;

        string Claim_Material_URL = "https://www.game-server.example/DatabasePhp/Achievement/Version3/Character_Claim_RandomFragReward.php";
        int materialID = inventorySystemScreen.CurrentSlot.MaterialItemData.itemID;
        WWWForm Claim_Material_Form = new WWWForm();
        // Two IDs are read from the slot: material_EquipmentID selects the endpoint, and itemID is
        // the inventory entry.
        int itemID = inventorySystemScreen.CurrentSlot.MaterialItemData.material_EquipmentID;
        // When material_EquipmentID is 577 the boss-raid script is used and isBossBox selects the
        // comma parser below. In this branch matinventid carries the equipment ID and the
        // inventory entry moves to inventoryid, the reverse of the other branch.
        if (itemID == 577)
        {
            Claim_Material_URL = "https://www.game-server.example/DatabasePhp/BossRaid/BossRaidRandomFragReward.php";
            Claim_Material_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Claim_Material_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Claim_Material_Form.AddField("codec", code);
            Claim_Material_Form.AddField("matinventid", itemID);
            Claim_Material_Form.AddField("inventoryid", materialID);
            isBossBox = true;
        }
        else
        {
            Claim_Material_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Claim_Material_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Claim_Material_Form.AddField("codec", code);
            Claim_Material_Form.AddField("matinventid", materialID);
        }
        // The request goes through SendLog's WWW alias, and yielding its Get waits for the reply.
        WWW Claim_Material_post = new WWW(Claim_Material_URL, Claim_Material_Form);
        yield return Claim_Material_post.Get;
     

        AchievementReward reward = new AchievementReward();
        // On a transport error no reply is parsed. The coroutine instead waits for ClaimMaterial
        // and then ends, so the reward screen and tab refresh below are skipped on this path.
        if (Claim_Material_post.error != null)
        {
           
            yield return StartCoroutine(ClaimMaterial());
            yield break;
        }
      

        if (!isBossBox)
        {
            string name = null;
            string amount = null;
            string name2 = null;
            string amount2 = null;
            string name3 = null;
            string amount3 = null;
            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null) loadingWindowScreen.OnBack();
            // The standard reply is seven '+' separated fields: status, then three name and amount
            // pairs. Example: "0+Red+5+Blue+0+Gold+2" gives Red 5 and Gold 2, and Blue's amount of
            // "0" keeps slot two unset below.
            if (Claim_Material_post.text.Split('+')[0] == "0")
            {
                name = Claim_Material_post.text.Split('+')[1];
                amount = Claim_Material_post.text.Split('+')[2];
                name2 = Claim_Material_post.text.Split('+')[3];
                amount2 = Claim_Material_post.text.Split('+')[4];
                name3 = Claim_Material_post.text.Split('+')[5];
                amount3 = Claim_Material_post.text.Split('+')[6];

            }
            else
            {
                // Any status other than "0" shows the claim-failed message in the dynamic error
                // panel.
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("Items can't be claimed.");

            }
            // Each slot is filled only when its amount is not "0", and is tagged FRAGMENT with
            // star "1" and category NORMAL.
            if (amount != "0")
            {
                reward.RewardName = name;
                reward.Amount = amount;
                reward.RewardStar = "1";
                reward.RewardCategory = "NORMAL";
                reward.RewardTypeEnum = AchievementReward.RewardType.FRAGMENT;
            }
            if (amount2 != "0")
            {
                reward.RewardName2 = name2;
                reward.Amount2 = amount2;
                reward.RewardStar2 = "1";
                reward.RewardCategory2 = "NORMAL";

                reward.RewardTypeEnum2 = AchievementReward.RewardType2.FRAGMENT;
            }
            if (amount3 != "0")
            {
                reward.RewardName3 = name3;
                reward.Amount3 = amount3;
                reward.RewardStar3 = "1";
                reward.RewardCategory3 = "NORMAL";
                reward.RewardTypeEnum3 = AchievementReward.RewardType3.FRAGMENT;
            }

        }
        else
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null) loadingWindowScreen.OnBack();
            // The boss-box reply is comma separated: the first field is the integer status and
            // each later field is a name+amount pair. Example: "0,Red+5,Blue+3" builds {Red: 5,
            // Blue: 3}, which fills slots one and two.
            string[] data = Claim_Material_post.text.Split(',');

            // int.Parse is used here, so the status must be a plain integer text; 0 means success.
            if (int.Parse(data[0]) == 0)
            {
                for (int i = 1; i < data.Length; i++)
                {
                    string[] temp = data[i].Split('+');
                    string rewardName = temp[0];
                    string rewardAmount = temp[1];
                    // Names are dictionary keys, so every reward name within one reply must be
                    // distinct for Add to succeed.
                    dictionary.Add(rewardName, rewardAmount);
                }
            }
            else
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("Items can't be claimed.");
            }

            // When the status is non-zero the dictionary is empty, so the first slot is left unset
            // after the error panel has been shown.
            KeyValuePair<string, string> valuePair = dictionary.FirstOrDefault();
            // FirstOrDefault on an empty dictionary yields a default pair, so it is the Count test
            // that keeps ElementAt(0) from being reached with no entries.
            if (dictionary.Count > 0 && valuePair.Value != "0")
            {
                reward.RewardName = dictionary.ElementAt(0).Key;
                reward.Amount = dictionary.ElementAt(0).Value;
                reward.RewardStar = "1";
                reward.RewardCategory = "NORMAL";
                reward.RewardTypeEnum = AchievementReward.RewardType.FRAGMENT;
            }
            // Later slots are guarded by Count alone, so a reply with two pairs fills at most
            // slots one and two.
            if (dictionary.Count >= 2)
            {
                KeyValuePair<string, string> valuePair2 = dictionary.ElementAt(1);
                if (valuePair2.Value != "0")
                {
                    reward.RewardName2 = dictionary.ElementAt(1).Key;
                    reward.Amount2 = dictionary.ElementAt(1).Value;
                    reward.RewardStar2 = "1";
                    reward.RewardCategory2 = "NORMAL";
                    reward.RewardTypeEnum2 = AchievementReward.RewardType2.FRAGMENT;
                }
            }
            if (dictionary.Count >= 3)
            {
                KeyValuePair<string, string> valuePair3 = dictionary.ElementAt(2);
                if (valuePair3.Value != "0")
                {
                    reward.RewardName3 = dictionary.ElementAt(2).Key;
                    reward.Amount3 = dictionary.ElementAt(2).Value;
                    reward.RewardStar3 = "1";
                    reward.RewardCategory3 = "NORMAL";
                    reward.RewardTypeEnum3 = AchievementReward.RewardType3.FRAGMENT;
                }
            }
        }

        // Both branches reach this call, including after a failure status, so the obtain screen
        // opens with whatever slots were set.
        OpenObtainScreen(reward);

        // This uses the same refresh-then-close order as the JSON claim, but runs on this screen's
        // own coroutine runner.
        InventoryDataHandler.Instance.FirstLoadMaterial = false;
        yield return StartCoroutine(inventorySystemScreen.InitializeMaterialsTab(false, false));
        OnBack();
    }

    /// <summary>
    /// Coroutine that opens the selected item box. It posts the user ID and material ID, then
    /// applies the returned items to each inventory category named in the reply.
    /// InventorySystemPanel must be active with a current material slot.
    /// </summary>
    IEnumerator OpenClaimItemBox()
    {
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        string url = "https://www.game-server.example/DatabasePhp/Generate_Items/ItemBox/";

        string fileName = "OpenItemBox.php";

        int materialID = inventorySystemScreen.CurrentSlot.MaterialItemData.itemID;

        WWWForm form = new WWWForm();
        form.AddField("uuid", GameInformation.UserUniqueID);
        form.AddField("materialId", materialID);

        WWWUtility www = new WWWUtility();
        yield return StartCoroutine(www.CreateWWW(url + fileName, form,
                    (EchoData) =>
                    {
                        try
                        {
                            JSONNode root = null;
                            // This JSON.Parse overload returns the code for the openItemBox
                            // section and passes back the root node through the out parameter.
                            // Codes below 1 become an exception built from ErrorString.
                            int retCode = JSON.Parse(EchoData, "openItemBox", out root);
                            if (retCode < 1)
                                return new Exception(www.ErrorString(retCode));

                            // InventoryType is an array with one code per category received, and
                            // every non-pet category reads the same root["ItemData"] node. Codes 3
                            // and 7 only clear the pet inventory's first-load flag, while 5 and
                            // unlisted codes change nothing. Example: [1, 4] applies weapon data
                            // and refreshes the weapon tab, then applies item data and refreshes
                            // the item tab.
                            for (int i = 0; i < root["InventoryType"].Count; i++)
                            {
                                switch (root["InventoryType"][i].AsInt)
                                {
                                    case 1:
                                        ServerFunction.Inventory.WeaponSetting(root["ItemData"]);
                                        inventorySystemScreen.InitializeWeaponTab(false, false);
                                        break;
                                    case 2:
                                        ServerFunction.Inventory.ArmorSetting(root["ItemData"]);
                                        inventorySystemScreen.InitializeArmorTab(false, false);
                                        break;
                                    case 3:
                                        PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
                                        break;
                                    case 4:
                                        ServerFunction.Inventory.ItemSetting(root["ItemData"]);
                                        inventorySystemScreen.InitializeItemTab();
                                        break;
                                    case 5:
                                        break;
                                    case 6:
                                        ServerFunction.Inventory.AccessorySetting(root["ItemData"]);
                                        inventorySystemScreen.InitializeAccessoryTab();
                                        break;
                                    case 7:
                                        PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
                                        break;
                                    case 8:
                                        ServerFunction.Inventory.CostumeSetting(root["ItemData"]);
                                        inventorySystemScreen.InitializeArmorCostume(false, false);
                                        break;
                                }
                            }
                            // Material data is updated once from the root node after all
                            // categories are handled, and then the confirmation message is shown.
                            ServerFunction.Inventory.MaterialSetting(root);
                            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty) as DynamicErrorScreen;
                            dynamicErrorScreen.InitializeMessage("아이템이 지급되었습니다.");
                            // The materials tab refresh is started but not awaited, so the item
                            // detail window closes while it is still running.
                            StartCoroutine(inventorySystemScreen.InitializeMaterialsTab(false, false));
                            // The window closed is whichever ItemDetailWindowScreen the manager
                            // reports as active; it is looked up rather than taken as this
                            // instance.
                            ItemDetailWindowScreen itemDetailWindowScreen = UIScreenManager.Instance.GetActiveScreen<ItemDetailWindowScreen>();
                            if (itemDetailWindowScreen != null)
                                itemDetailWindowScreen.OnBack();
                            return null;
                        }
                        catch (Exception ex) { return ex; }
                    }, false, true));

    }

    /// <summary>
    /// Shows the obtain panel for a reward with up to three slots. It copies each slot's type to
    /// the matching ObtainScreen enum, then fills messages and icons. A type outside the nine
    /// mapped values, including EMPTY, leaves the panel's current enum for that slot unchanged.
    /// </summary>
    public void OpenObtainScreen(AchievementReward reward)
    {
        SoundManager.Instance.PlaySFX("GoldPickup", false, 0.0f, 1f, -1);
        UIScreenManager.Instance.Show("ObtainPanel", string.Empty);
        ObtainScreen obtainScreen = UIScreenManager.Instance.GetActiveScreen("ObtainPanel") as ObtainScreen;

        if (reward.RewardTypeEnum == AchievementReward.RewardType.GOLD)
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.GOLD;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.GEM)
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.GEM;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.COMPANION)
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.COMPANION;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.CONSUMABLES)
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.CONSUMABLES;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.WEAPON)
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.WEAPON;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.ARMOR)
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.ARMOR;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.EXP)
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.EXP;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.FRAGMENT)
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.FRAGMENT;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.MATERIAL)
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.MATERIAL;

        if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.GOLD)
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.GOLD;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.GEM)
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.GEM;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.COMPANION)
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.COMPANION;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.CONSUMABLES)
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.CONSUMABLES;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.WEAPON)
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.WEAPON;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.ARMOR)
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.ARMOR;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.EXP)
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.EXP;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.FRAGMENT)
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.FRAGMENT;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.MATERIAL)
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.MATERIAL;

        if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.GOLD)
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.GOLD;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.GEM)
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.GEM;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.COMPANION)
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.COMPANION;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.CONSUMABLES)
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.CONSUMABLES;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.WEAPON)
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.WEAPON;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.ARMOR)
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.ARMOR;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.EXP)
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.EXP;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.FRAGMENT)
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.FRAGMENT;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.MATERIAL)
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.MATERIAL;

        // The number of slots shown depends on the types in order: three when all three are
        // non-EMPTY, two when the first two are, and otherwise only the first. Example: slots one
        // and three set with slot two EMPTY falls to the last branch and shows slot one only.
        if (reward.RewardTypeEnum != AchievementReward.RewardType.EMPTY &&
            reward.RewardTypeEnum2 != AchievementReward.RewardType2.EMPTY &&
            reward.RewardTypeEnum3 != AchievementReward.RewardType3.EMPTY)
        {
            obtainScreen.ResetMessages();
            obtainScreen.InitializeMessage(reward.Amount, reward.RewardName);
            obtainScreen.InitializeMessage2(reward.Amount2, reward.RewardName2);
            obtainScreen.InitializeMessage3(reward.Amount3, reward.RewardName3);

            obtainScreen.ResetIcons();
            obtainScreen.InitializeIcon(reward.RewardCategory, reward.RewardStar, reward.RewardReqLevel);
            obtainScreen.InitializeIcon2(reward.RewardCategory2, reward.RewardStar2, reward.RewardReqLevel2);
            obtainScreen.InitializeIcon3(reward.RewardCategory3, reward.RewardStar3, reward.RewardReqLevel3);
        }
        else if (reward.RewardTypeEnum != AchievementReward.RewardType.EMPTY &&
            reward.RewardTypeEnum2 != AchievementReward.RewardType2.EMPTY)
        {

            obtainScreen.ResetMessages();
            obtainScreen.InitializeMessage(reward.Amount, reward.RewardName);
            obtainScreen.InitializeMessage2(reward.Amount2, reward.RewardName2);
            obtainScreen.ResetIcons();
            obtainScreen.InitializeIcon(reward.RewardCategory, reward.RewardStar, reward.RewardReqLevel);
            obtainScreen.InitializeIcon2(reward.RewardCategory2, reward.RewardStar2, reward.RewardReqLevel2);

        }
        else
        {
            // The fallback clears both message and icon lists and then fills slot one only.
            obtainScreen.ResetMessages();
            obtainScreen.ResetIcons();
            obtainScreen.InitializeMessage(reward.Amount, reward.RewardName);
            obtainScreen.InitializeIcon(reward.RewardCategory, reward.RewardStar, reward.RewardReqLevel);

        }

    }

    /// <summary>
    /// Coroutine run by the equip action. It plays the tap sound and picks the equip path from the
    /// open screens. The inventory panel must be active, and on the non-accessory path the
    /// equipment panel too, because both are used without a null check. m_bAccessoryEquipping is
    /// set true on entry, and the companion ring path is the only one that clears it here.
    /// </summary>
    public IEnumerator StartEquipEquipment()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        EquipmentScreen EquipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;

        m_bAccessoryEquipping = true;
        if (inventorySystemScreen.IsAccessoryTabOpen)
        {
            // The companion path is taken only when the companion detail panel is open and its
            // accessory slot object is active; otherwise the accessory goes to the player.
            if (companionDetailScreen != null && companionDetailScreen.AcessorySlotObject.activeSelf)
            {
                switch (inventorySystemScreen.CurrentSlot.AccessoryItemData.AccessoryType)
                {
                    // Ring and necklace follow the same order: show loading, apply the slot to the
                    // companion, save all three companion accessory slots, re-initialize the
                    // accessory tab, then dismiss loading and close. The slot is applied before
                    // SaveCompanionAccessory runs because the save reads the companion slots and
                    // their change flags.
                    case AccessoryUIMaterialSlot.RING:
                        {
                            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
                            inventorySystemScreen.CurrentSlot.RingSet();
                            yield return StartCoroutine(SaveCompanionAccessory());
                            yield return inventorySystemScreen.StartCoroutine(inventorySystemScreen.InitializeAccessoryTab());
                            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                            if (loadingWindowScreen != null)
                                loadingWindowScreen.OnBack();
                            OnBack();
                            m_bAccessoryEquipping = false;
                        }
                        break;
                    case AccessoryUIMaterialSlot.NECKLACE:
                        {
                            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
                            inventorySystemScreen.CurrentSlot.AmuletSet();
                            yield return StartCoroutine(SaveCompanionAccessory());
                            yield return inventorySystemScreen.StartCoroutine(inventorySystemScreen.InitializeAccessoryTab());
                            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                            if (loadingWindowScreen != null)
                                loadingWindowScreen.OnBack();
                            OnBack();
                        }
                        break;
                    // Companions take only ring and necklace types. Any other accessory type shows
                    // an error message and closes the window.
                    default:
                        {
                            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            dynamicErrorScreen.InitializeMessage("Colleagues can only wear accessories for colleagues.");
                            OnBack();
                        }
                        break;
                }
            }
            else
            {
                // The player path is the reverse of the companion path: ring and necklace types
                // are refused with a message, and every other accessory type goes through
                // SetUpEquipmentAccessory.
                if (inventorySystemScreen.CurrentSlot.AccessoryItemData.AccessoryType != AccessoryUIMaterialSlot.RING &&
                    inventorySystemScreen.CurrentSlot.AccessoryItemData.AccessoryType != AccessoryUIMaterialSlot.NECKLACE)
                {
                    yield return StartCoroutine(SetUpEquipmentAccessory());
                }
                else
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("Fancy jewelry can not be worn.");
                }

            }
            AccessoryItem test = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[0].PetItemData.Ring1Data;
        }
        else
        {
            // Outside the accessory tab, the equipment panel's costume flag chooses between
            // costume setup and regular equipment setup.
            if (!EquipmentScreen.isCostume)
                yield return StartCoroutine(SetUpEquipment());
            else
                yield return StartCoroutine(SetUpEquipmentCostume());
        }
    }

    /// <summary>
    /// Coroutine that builds one string from the open companion's ID and its amulet, first ring and
    /// second ring slots, and sends it with ServerFunction.Save.SaveCompanionAccessory.
    /// CompanionDetailPanel must be active.
    /// </summary>
    public IEnumerator SaveCompanionAccessory()
    {
        CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;

        string CompanionData = string.Empty;

        string CompanionName = "Companion:";

        string AmuletName = "Amulet:";
        string AmuletStatus = "AmuletStatus:";

        string Ring1Name = "Ring1:";
        string Ring1Status = "Ring1Status:";

        string Ring2Name = "Ring2:";
        string Ring2Status = "Ring2Status:";

       
        CompanionData += CompanionName;
        // An item ID of 0 writes no ID, leaving "Companion:+".
        if (companionDetailScreen.PetDetailSlot.PetItemData.itemID != 0)
        {
            CompanionData += companionDetailScreen.PetDetailSlot.PetItemData.itemID.ToString();
        }
        CompanionData += "+";

        // Each slot's change flag is passed in as an argument first and cleared only after the
        // call. This way the save sees the flag, and the next save starts with it false.
        SetCompanionData(ref companionDetailScreen.PetAmuletMaterialSlots, ref CompanionData,
            companionDetailScreen.PetAmuletMaterialSlots.ChangeAmulet, AmuletName, AmuletStatus);
        if (companionDetailScreen.PetAmuletMaterialSlots.ChangeAmulet)
            companionDetailScreen.PetAmuletMaterialSlots.ChangeAmulet = false;

        SetCompanionData(ref companionDetailScreen.PetRing1MaterialSlots, ref CompanionData,
            companionDetailScreen.PetRing1MaterialSlots.ChangeRing1, Ring1Name, Ring1Status);
        if (companionDetailScreen.PetRing1MaterialSlots.ChangeRing1)
            companionDetailScreen.PetRing1MaterialSlots.ChangeRing1 = false;

        SetCompanionData(ref companionDetailScreen.PetRing2MaterialSlots, ref CompanionData,
            companionDetailScreen.PetRing2MaterialSlots.ChangeRing2, Ring2Name, Ring2Status);
        if (companionDetailScreen.PetRing2MaterialSlots.ChangeRing2)
            companionDetailScreen.PetRing2MaterialSlots.ChangeRing2 = false;

        // Drops the final character of the assembled string. The string is never empty at this
        // point, since it always starts with the companion label and '+'.
        CompanionData = CompanionData.Remove(CompanionData.Length - 1);

        // The send coroutine is awaited, and then one more frame passes before this coroutine
        // ends.
        yield return StartCoroutine(ServerFunction.Save.SaveCompanionAccessory(CompanionData));
        yield return null;
    }
}
