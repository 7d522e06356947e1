///OldInventory handler
using UnityEngine;
using System.Collections;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{

    public partial class OLDInventory : ServerFunction.Inventory_Instance
    {

        /// <summary>
        /// Coroutine that fetches the player's armor inventory from the server, parses the response
        /// into the armor slots and then attaches gemstone data to those items. It refreshes the
        /// equipment and player details screens if they are open. When it finishes normally, the
        /// loading panel is closed and FirstLoadArmor is set. A request error makes it start itself
        /// again and wait for that copy, so it keeps retrying until a request succeeds. Parse
        /// failures are not caught in this method.
        /// </summary>
        public override IEnumerator LoadArmorInventoryData()
        {
            // The hash sent as "codec" is Md5Sum over the user ID, the character value and this
            // key concatenated in that order. It is computed before the connectivity check, so it
            // is built even when the method returns early.
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            //Check whether the user has connected to the internet or mobile data connection
            if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
                yield break;

            // The loading panel is only shown when it is not already active. A retry started from
            // the error branch below reaches this line while the first copy's panel is still open,
            // so no second panel is opened.
            if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
                UIScreenManager.Instance.Show("LoadingWindowPanel2");

            //=============================Initialize Armor Inventory===========================//
            InventoryDataHandler.Instance.InitializeArmorTab();

            //=============================Load The Armor Inventory Data==============================//
            string loadArmorInvent_InitData_Url = "https://www.gamestudio.example/DatabasePhp/LoadPlayerData_SP/Player_Armor/Armor_Inventory.php";
            // The form carries three fields: the user ID, the character value and the hash built
            // above. The server's reply is a single '-' separated text that the rest of the method
            // reads by position.
            WWWForm Armor_Inventory_Form = new WWWForm();
            Armor_Inventory_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Armor_Inventory_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Armor_Inventory_Form.AddField("codec", code);
            WWW www_load_armorInvent_InitData_post = new WWW(loadArmorInvent_InitData_Url, Armor_Inventory_Form);
            // The coroutine yields on the request's Get, then polls isDone once per second below.
            // Every later step reads error and text only after isDone is true.
            yield return www_load_armorInvent_InitData_post.Get;

            // This polls once per second rather than every frame, so a reply that arrives just
            // after a check adds up to one second before parsing starts.
            while (!www_load_armorInvent_InitData_post.isDone)
            {
                yield return new WaitForSeconds(1f);
            }

            // Any non-null error restarts the whole load. The tab is initialized again and a new
            // request is built with a freshly computed hash.
            if (www_load_armorInvent_InitData_post.error != null)
            {
                // The retry runs as a nested coroutine and this copy waits for it, then ends. The
                // screen refresh and panel close at the bottom therefore run once, in the
                // innermost successful copy. There is no pause between attempts beyond the request
                // time.
                yield return CoroutineHandler.Instance.StartCoroutine(LoadArmorInventoryData());
                yield break;
            }

            #region === Armor Inventory Data ===

            // A reply of exactly "2" is shown as "Invalid Code" and ends the load. In that case
            // FirstLoadArmor is not set and the equipment screens are not refreshed.
            if (www_load_armorInvent_InitData_post.text.Equals("2"))
            {
                // The loading panel is closed before the error panel is shown, so the error
                // message is not left behind it.
                LoadingWindowScreen lwScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (lwScreen != null)
                    lwScreen.OnBack();

                UIScreenManager.Instance.Show("DynamicErrorPanel");
                // The error panel is fetched right after Show and used without a null check, so it
                // must be active at this point for the message call to succeed.
                DynamicErrorScreen dScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dScreen.InitializeMessage("Invalid Code");
                yield break;
            }
            else if (www_load_armorInvent_InitData_post.text.Equals("errno"))
            {
                // A reply of exactly "errno" follows the same path as "2" but shows "No Data". It
                // also leaves FirstLoadArmor unset.
                LoadingWindowScreen lwScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (lwScreen != null)
                    lwScreen.OnBack();

                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dScreen.InitializeMessage("No Data");
                yield break;
            }
            else
            {
                // Any other reply is treated as data. Field 0 holds two flags as "armor:weapon".
                // Fields 2 to 16 are comma lists with one entry per armor item, and field 17 holds
                // the gemstone block.
                string[] Armor_Inventory_info = www_load_armorInvent_InitData_post.text.Split(new char[] { '-' });

                // Both flags come from field 0. For example, "1:0" gives armorCounter 1 and
                // weaponCounter 0. A field 0 without ':' or with non-numeric parts throws here.
                int armorCounter = int.Parse(Armor_Inventory_info[0].Split(new char[] { ':' })[0]); //Get the values of the counter
                int weaponCounter = int.Parse(Armor_Inventory_info[0].Split(new char[] { ':' })[1]); //Get the values of the counter

                // Only the first Armor_UnlockInventory_Count slots are reset to EMPTY. Slots not
                // refilled by the loop below stay EMPTY, including every slot when armorCounter is
                // not 1.
                for (int i = 0; i < GameInformation.Armor_UnlockInventory_Count; i++)
                {
                    InventoryDataHandler.Instance.ArmorInventorySlot[i].InventorySlotState = InventorySlot.SlotState.EMPTY;
                }

                // Items and gemstones are parsed only when the armor flag is 1. Because the
                // gemstone block is nested inside this branch, a weapon flag of 1 has no effect
                // without it.
                if (armorCounter == 1)
                {
                    // All fifteen lists are read by the same index i. Each list must have at least
                    // as many entries as the name list minus one, or indexing below throws.
                    string[] inventory_itemname = Armor_Inventory_info[2].Split(new char[] { ',' });
                    string[] inventory_itemGrade = Armor_Inventory_info[3].Split(new char[] { ',' });
                    string[] inventory_itemStatus = Armor_Inventory_info[4].Split(new char[] { ',' });
                    string[] inventory_itemReqLvl = Armor_Inventory_info[5].Split(new char[] { ',' });
                    string[] inventory_currentUpgradeLvl = Armor_Inventory_info[6].Split(new char[] { ',' });
                    string[] inventory_maxUpgradeLvl = Armor_Inventory_info[7].Split(new char[] { ',' });
                    string[] itemAttrbStat = Armor_Inventory_info[8].Split(new char[] { ',' });
                    string[] item_currentExp = Armor_Inventory_info[9].Split(new char[] { ',' });
                    string[] item_requiredExp = Armor_Inventory_info[10].Split(new char[] { ',' });
                    string[] item_ExpGiven = Armor_Inventory_info[11].Split(new char[] { ',' });
                    string[] item_id = Armor_Inventory_info[12].Split(new char[] { ',' });
                    string[] itemType = Armor_Inventory_info[13].Split(new char[] { ',' });
                    string[] current_gemstoneSlot = Armor_Inventory_info[14].Split(new char[] { ',' });
                    string[] maxGemstone_slot = Armor_Inventory_info[15].Split(new char[] { ',' });
                    string[] item_gender = Armor_Inventory_info[16].Split(new char[] { ',' });

                    // The loop stops one short of the name count, so the entry after the last
                    // comma is skipped. For example, "A:10,B:20," splits into three parts and
                    // yields two items. The armor slots are filled directly, and this array is not
                    // filled.
                    ArmorItem[] Items = new ArmorItem[inventory_itemname.Length];
                    for (int i = 0; i < inventory_itemname.Length - 1; i++)
                    {

                        // Every item starts from this all-default instance. Any field whose text
                        // fails to parse or match below keeps the value given here.
                        ArmorItem item = new ArmorItem(ArmorItem.ItemType.EMPTY, ArmorItem.ItemStatus.EMPTY, ArmorItem.ItemGrade.EMPTY, ArmorItem.ItemIdentification.EMPTY, string.Empty, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, string.Empty, string.Empty, 0, string.Empty, string.Empty, 0, string.Empty, string.Empty, 0, string.Empty, string.Empty, 0, 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, 0, 0, 0);
                        // Slot i is marked FULL as soon as an entry exists for it. This happens
                        // before any field is parsed, so a later exception leaves the slot FULL
                        // with its old item data.
                        InventoryDataHandler.Instance.ArmorInventorySlot[i].InventorySlotState = InventorySlot.SlotState.FULL;

                        // Each name entry has the form "name:price". For example, "Helm:300" gives
                        // the name "Helm" and the price 300.
                        item.itemName = inventory_itemname[i].Split(new char[] { ':' })[0];

                        // The price uses int.Parse, not TryParse. An entry without ':' or with a
                        // non-numeric price throws, and since this method has no try block the
                        // load stops there.
                        item.itemPrice = int.Parse(inventory_itemname[i].Split(new char[] { ':' })[1]);

                        // Gender codes are "1" for MAN and "2" for WOMAN. Any other text,
                        // including an empty entry, becomes NONE.
                        switch (item_gender[i])
                        {
                            case "1":
                                item.genderType = ArmorItem.GenderType.MAN;
                                break;
                            case "2":
                                item.genderType = ArmorItem.GenderType.WOMAN;
                                break;
                            default:
                                item.genderType = ArmorItem.GenderType.NONE;
                                break;
                        }

                        #region === Item Grade conditions ===

                        // The grade text is compared with the enum member names. Text that matches
                        // no listed grade leaves the constructor's EMPTY grade in place.
                        if (inventory_itemGrade[i] == ArmorItem.ItemGrade.ONESTAR.ToString())
                        {
                            item.itemGrade = ArmorItem.ItemGrade.ONESTAR;
                        }
                        else if (inventory_itemGrade[i] == ArmorItem.ItemGrade.TWOSTAR.ToString())
                        {
                            item.itemGrade = ArmorItem.ItemGrade.TWOSTAR;
                        }
                        else if (inventory_itemGrade[i] == ArmorItem.ItemGrade.THREESTAR.ToString())
                        {
                            item.itemGrade = ArmorItem.ItemGrade.THREESTAR;
                        }
                        else if (inventory_itemGrade[i] == ArmorItem.ItemGrade.FOURSTAR.ToString())
                        {
                            item.itemGrade = ArmorItem.ItemGrade.FOURSTAR;
                        }
                        else if (inventory_itemGrade[i] == ArmorItem.ItemGrade.FIVESTAR.ToString())
                        {
                            item.itemGrade = ArmorItem.ItemGrade.FIVESTAR;
                        }
                        else if (inventory_itemGrade[i] == ArmorItem.ItemGrade.SIXSTAR.ToString())
                        {
                            item.itemGrade = ArmorItem.ItemGrade.SIXSTAR;
                        }

                        #endregion


                        #region === Item Status conditions ===

                        // Only the exact names EQUIPPED and UNEQUIPPED are recognized. Anything
                        // else keeps the EMPTY status given by the constructor.
                        if (inventory_itemStatus[i] == ArmorItem.ItemStatus.EQUIPPED.ToString())
                        {
                            item.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                        }
                        else if (inventory_itemStatus[i] == ArmorItem.ItemStatus.UNEQUIPPED.ToString())
                        {
                            item.itemStatus = ArmorItem.ItemStatus.UNEQUIPPED;
                        }

                        #endregion

                        #region === Item Type conditions ===

                        // The type text must equal one of the four enum names exactly. Other text
                        // leaves the item typed as EMPTY.
                        if (itemType[i] == ArmorItem.ItemType.GAUNTLET.ToString())
                        {
                            item.itemType = ArmorItem.ItemType.GAUNTLET;
                        }
                        else if (itemType[i] == ArmorItem.ItemType.PANTS.ToString())
                        {
                            item.itemType = ArmorItem.ItemType.PANTS;
                        }
                        else if (itemType[i] == ArmorItem.ItemType.SHIRT.ToString())
                        {
                            item.itemType = ArmorItem.ItemType.SHIRT;
                        }
                        else if (itemType[i] == ArmorItem.ItemType.SHOES.ToString())
                        {
                            item.itemType = ArmorItem.ItemType.SHOES;
                        }

                        #endregion

                        // Each numeric field below uses TryParse. A blank or malformed entry
                        // silently keeps the default value rather than throwing.
                        int _requiredLevel;
                        if (int.TryParse(inventory_itemReqLvl[i], out _requiredLevel))
                            item.requiredLevel = _requiredLevel;

                        int _currentUpgradeLvl;
                        if (int.TryParse(inventory_currentUpgradeLvl[i], out _currentUpgradeLvl))
                            item.itemUpgradeLevel = _currentUpgradeLvl;

                        int _maxUpgradeLvl;
                        if (int.TryParse(inventory_maxUpgradeLvl[i], out _maxUpgradeLvl))
                            item.itemMaxUpgradeLevel = _maxUpgradeLvl;

                        int _currentExp;
                        if (int.TryParse(item_currentExp[i], out _currentExp))
                            item.currentExp = _currentExp;

                        int _requiredExp;
                        if (int.TryParse(item_requiredExp[i], out _requiredExp))
                            item.requiredExp = _requiredExp;

                        int _expGiven;
                        if (int.TryParse(item_ExpGiven[i], out _expGiven))
                            item.expGiven = _expGiven;

                        // Required level is parsed before this block on purpose. ArmorUpgradeDef
                        // receives the parsed level together with the parsed defense, and
                        // nextDefValue is only recomputed when the defense text is a valid
                        // integer.
                        int _defenseVal;
                        if (int.TryParse(itemAttrbStat[i], out _defenseVal))
                        {
                            item.defValue = _defenseVal;
                            item.nextDefValue = GameFormulas.Instance.ArmorUpgradeDef(item.requiredLevel, item.defValue);
                        }

                        int _itemID;
                        if (int.TryParse(item_id[i], out _itemID))
                            item.itemID = _itemID;

                        // The maximum gemstone slot count is stored as sent and is not compared
                        // with the current count below.
                        int _maxGemstoneSLot;
                        if (int.TryParse(maxGemstone_slot[i], out _maxGemstoneSLot))
                            item.maxGemstoneSlot = _maxGemstoneSLot;

                        // The current count opens that many gemstone slots, counting from One. For
                        // example, 3 sets One, Two and Three to openSlot. Values outside 1 to 6,
                        // including 0, leave every status as the constructor set it.
                        int _currentGemstoneSlot;
                        if (int.TryParse(current_gemstoneSlot[i], out _currentGemstoneSlot))
                        {
                            item.currentGemstoneSlot = _currentGemstoneSlot;

                            if (_currentGemstoneSlot == 1)
                            {
                                item.gemstoneStatus_One = openSlot;
                            }
                            else if (_currentGemstoneSlot == 2)
                            {
                                item.gemstoneStatus_One = openSlot;
                                item.gemstoneStatus_Two = openSlot;
                            }
                            else if (_currentGemstoneSlot == 3)
                            {
                                item.gemstoneStatus_One = openSlot;
                                item.gemstoneStatus_Two = openSlot;
                                item.gemstoneStatus_Three = openSlot;
                            }
                            else if (_currentGemstoneSlot == 4)
                            {
                                item.gemstoneStatus_One = openSlot;
                                item.gemstoneStatus_Two = openSlot;
                                item.gemstoneStatus_Three = openSlot;
                                item.gemstoneStatus_Four = openSlot;
                            }
                            else if (_currentGemstoneSlot == 5)
                            {
                                item.gemstoneStatus_One = openSlot;
                                item.gemstoneStatus_Two = openSlot;
                                item.gemstoneStatus_Three = openSlot;
                                item.gemstoneStatus_Four = openSlot;
                                item.gemstoneStatus_Five = openSlot;
                            }
                            else if (_currentGemstoneSlot == 6)
                            {
                                item.gemstoneStatus_One = openSlot;
                                item.gemstoneStatus_Two = openSlot;
                                item.gemstoneStatus_Three = openSlot;
                                item.gemstoneStatus_Four = openSlot;
                                item.gemstoneStatus_Five = openSlot;
                                item.gemstoneStatus_Six = openSlot;
                            }
                        }

                        // The item is handed to slot i, and the next check reads it back through
                        // the slot's ArmorItemData rather than through the local variable.
                        InventoryDataHandler.Instance.ArmorInventorySlot[i].InitializeArmorItemData(item);

                        //Addition for avoiding confusion of using equipped items in user inventory
                        if (InventoryDataHandler.Instance.ArmorInventorySlot[i].ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
                        {
                            // After this reset, no armor item in the slots reports EQUIPPED,
                            // whatever the server sent.
                            InventoryDataHandler.Instance.ArmorInventorySlot[i].ArmorItemData.itemStatus = ArmorItem.ItemStatus.UNEQUIPPED;
                        }

                    }

                    #region === Weapon Inventory Data ===


                    // Gemstone data is applied after every armor item has been placed. The lookups
                    // below match on itemID, so the target armor items must already be in their
                    // slots.
                    if (weaponCounter == 1)
                    {
                        // Field 17 is split on '#' into seven comma lists by position. They are: 0
                        // names, 1 stat values, 2 slot number, 3 upgrade value, 4 attribute ID, 5
                        // owning armor item ID and 6 gemstone ID.
                        string[] weaponAttributes = Armor_Inventory_info[17].Split(new char[] { '#' });

                        string[] inventory_gemstone_itemName = weaponAttributes[0].Split(new char[] { ',' });
                        // Unlike the armor fields, these lists use float.Parse and int.Parse
                        // through ConvertAll. A single empty or malformed entry, such as one left
                        // by a trailing comma, throws and stops the load.
                        float[] inventory_gemstone_attrbStat = System.Array.ConvertAll
                            (
                             weaponAttributes[1].Split(new char[] { ',' }), float.Parse
                            );
                        int[] inventory_gemstone_isEquip = System.Array.ConvertAll
                            (
                             weaponAttributes[2].Split(new char[] { ',' }), int.Parse
                            );

                        // The attribute ID is read from part 4 and the upgrade value from part 3.
                        // The parts are not read in order, so the positions must stay as listed.
                        int[] inventory_gemstone_attrbID = System.Array.ConvertAll
                      (
                       weaponAttributes[4].Split(new char[] { ',' }), int.Parse
                      );

                        int[] inventory_gemstone_upgradeVal = System.Array.ConvertAll
                      (
                       weaponAttributes[3].Split(new char[] { ',' }), int.Parse
                      );

                        int[] inventory_gemstone_InventoryID = System.Array.ConvertAll
                         (
                          weaponAttributes[5].Split(new char[] { ',' }), int.Parse
                         );

                        int[] inventory_gemstone_id = System.Array.ConvertAll
                         (
                          weaponAttributes[6].Split(new char[] { ',' }), int.Parse
                         );

                        // The loop runs over the name list's length, so every other list must have
                        // at least that many entries.
                        for (int i = 0; i < inventory_gemstone_itemName.Length; i++)
                        {
                            // A gemstone with attribute ID 2 also copies its stat value into
                            // hitRate of the armor item whose itemID equals the gemstone's owning
                            // ID. This happens whatever slot number it carries.
                            if (inventory_gemstone_attrbID[i] == 2)
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.hitRate = inventory_gemstone_attrbStat[i];

                            // The slot number picks which gemstone slot on the owning armor item
                            // is filled. Values 1 to 6 map to One through Six. Each chosen slot is
                            // marked fullSlot and receives the gemstone's ID, name, attribute ID,
                            // stat and upgrade value. Any other number attaches nothing.
                            if (inventory_gemstone_isEquip[i] == 1)
                            {
                                // Each assignment runs its own Find for the armor slot whose item
                                // ID equals the owning ID. All six writes therefore target the
                                // same item as long as the slots do not change between them.
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneStatus_One = fullSlot;
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneID_One = inventory_gemstone_id[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneName_One = inventory_gemstone_itemName[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbID_One = inventory_gemstone_attrbID[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbStat_One = inventory_gemstone_attrbStat[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneUpgradeValue_One = inventory_gemstone_upgradeVal[i];
                            }
                            else if (inventory_gemstone_isEquip[i] == 2)
                            {
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneStatus_Two = fullSlot;
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneID_Two = inventory_gemstone_id[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneName_Two = inventory_gemstone_itemName[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbID_Two = inventory_gemstone_attrbID[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbStat_Two = inventory_gemstone_attrbStat[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneUpgradeValue_Two = inventory_gemstone_upgradeVal[i];
                            }
                            else if (inventory_gemstone_isEquip[i] == 3)
                            {
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneStatus_Three = fullSlot;
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneID_Three = inventory_gemstone_id[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneName_Three = inventory_gemstone_itemName[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbID_Three = inventory_gemstone_attrbID[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbStat_Three = inventory_gemstone_attrbStat[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneUpgradeValue_Three = inventory_gemstone_upgradeVal[i];
                            }
                            else if (inventory_gemstone_isEquip[i] == 4)
                            {
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneStatus_Four = fullSlot;
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneID_Four = inventory_gemstone_id[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneName_Four = inventory_gemstone_itemName[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbID_Four = inventory_gemstone_attrbID[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbStat_Four = inventory_gemstone_attrbStat[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneUpgradeValue_Four = inventory_gemstone_upgradeVal[i];
                            }
                            else if (inventory_gemstone_isEquip[i] == 5)
                            {
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneStatus_Five = fullSlot;
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneID_Five = inventory_gemstone_id[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneName_Five = inventory_gemstone_itemName[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbID_Five = inventory_gemstone_attrbID[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbStat_Five = inventory_gemstone_attrbStat[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneUpgradeValue_Five = inventory_gemstone_upgradeVal[i];
                            }
                            else if (inventory_gemstone_isEquip[i] == 6)
                            {
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneStatus_Six = fullSlot;
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneID_Six = inventory_gemstone_id[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneName_Six = inventory_gemstone_itemName[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbID_Six = inventory_gemstone_attrbID[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneAttrbStat_Six = inventory_gemstone_attrbStat[i];
                                InventoryDataHandler.Instance.ArmorInventorySlot.Find(o => o.ArmorItemData.itemID == inventory_gemstone_InventoryID[i]).ArmorItemData.gemstoneUpgradeValue_Six = inventory_gemstone_upgradeVal[i];
                            }
                        }
                    }
                    #endregion
                }
            }
            #endregion

            // This flag is set on every path that reaches here, including a reply with no armor
            // entries. Only the "2" and "errno" branches skip it.
            InventoryDataHandler.Instance.FirstLoadArmor = true;

            // Both screens are fetched now, but they are refreshed only if the equipment panel is
            // currently active.
            EquipmentScreen eqpScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
            PlayerDetailsScreen statScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;
            if (eqpScreen != null)
            {
                eqpScreen.SetEquipmentScreen(false);

                // The player details values are reinitialized only when the equipment screen was
                // also found, so an open details panel alone is not refreshed.
                if (statScreen != null)
                {
                    statScreen.InitializeValues();
                }
            }

            // The loading panel opened at the start is closed last, after all slots and screens
            // have been updated.
            if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
            {
                LoadingWindowScreen lwScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (lwScreen != null)
                    lwScreen.OnBack();
            }

        }

        /// <summary>
        /// Coroutine that clears every item slot, requests the item inventory and sets gold, gems
        /// and stamina from the reply. It then builds Item objects and adds them to the inventory
        /// in one call, and marks as EQUIPPED the inventory entries of potions equipped in the two
        /// potion slots. A request error restarts the coroutine. Parse errors are caught and
        /// logged, and in that case FirstLoadItem stays unset.
        /// </summary>
        public override IEnumerator LoadItemInventoryData()
        {
            #region === OLD WAY OF LOADING INVENTORY ====
            Debug.Log("Handler LoadItemInventoryData()");

            // The same hash as in the armor load is built from the user ID, the character value
            // and the loading screen key.
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            // The items tab is initialized before the connectivity check, so it is set up even
            // when the method returns early.
            InventoryDataHandler.Instance.InitializeItemsTab();

            //Check whether the user has connected to the internet or mobile data connection
            if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
                yield break;

            //Clear the data once more
            for (int counter = 0; counter < InventoryDataHandler.Instance.itemInventorySlot.Length; counter++)
            {
                // Every slot in the array, not just the used ones, gets a fresh EMPTY item. Slots
                // not refilled by AddItem therefore hold no leftover data from an earlier load.
                InventoryDataHandler.Instance.itemInventorySlot[counter].ItemData = new Item
                    (
                    Item.ItemStatus.EMPTY,
                    Item.ItemType.EMPTY,
                    Item.ItemGrade.EMPTY,
                    string.Empty,
                    string.Empty,
                    0,
                    9999,
                    0,
                    Item.EffectType.EMPTY,
                    0f,
                    0,
                    0f,
                    0,
                    0
                    );
            }

            string loadItemInvent_Info_Url = "https://www.gamestudio.example/DatabasePhp/LoadPlayerData_SP/Player_Items/Items_Inventory.php";

            // The form fields match those of the armor request, so both endpoints receive the same
            // identity and hash.
            WWWForm Item_Inventory_Form = new WWWForm();
            Item_Inventory_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Item_Inventory_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Item_Inventory_Form.AddField("codec", code);
            WWW load_itemInvent_info_post = new WWW(loadItemInvent_Info_Url, Item_Inventory_Form);

            // This method yields once on Get and then reads error and text directly, without the
            // isDone polling used by the armor load.
            yield return load_itemInvent_info_post.Get;

            // On error the coroutine restarts itself and waits for the new copy. The retry clears
            // the slots again and builds a new hash.
            if (load_itemInvent_info_post.error != null)
            {
                yield return CoroutineHandler.Instance.StartCoroutine(LoadItemInventoryData());
                yield break;
            }

            // Everything from here is inside one try block. A parse failure anywhere skips the
            // rest, including FirstLoadItem, but any values assigned before the failure stay set.
            try
            {

                // Field 0 is the item flag and field 1 is "gold@gem@stamina". Fields 2 to 11 are
                // comma lists with one entry per item.
                string[] Inventory_info = load_itemInvent_info_post.text.Split(new char[] { '-' });

                int itemCounter = int.Parse(Inventory_info[0]); //Get the values of the counter
                string itemCount = Inventory_info[1].Split(new char[] { '@' })[0];
                // An empty gold part becomes 0. The gem and stamina parts are parsed without that
                // check, so an empty one throws. For example, "500@20@80" sets gold 500, gems 20
                // and stamina 80.
                GameInformation.PlayerGold = (!string.IsNullOrEmpty(itemCount)) ? int.Parse(Inventory_info[1].Split(new char[] { '@' })[0]) : 0;
                GameInformation.PlayerGem = int.Parse(Inventory_info[1].Split(new char[] { '@' })[1]);
                GameInformation.PlayerStamina = int.Parse(Inventory_info[1].Split(new char[] { '@' })[2]);

                // Currency is set even when the item flag is not 1. In that case no items are
                // added, but FirstLoadItem is still set.
                if (itemCounter == 1)
                {
                    // All ten lists are indexed by the same i. They must each have at least as
                    // many entries as the item ID list minus one.
                    string[] inventory_itemname = Inventory_info[2].Split(new char[] { ',' });
                    string[] inventory_itemDescription = Inventory_info[3].Split(new char[] { ',' });
                    string[] inventory_itemStatus = Inventory_info[4].Split(new char[] { ',' });
                    string[] inventory_itemPrice = Inventory_info[5].Split(new char[] { ',' });
                    string[] inventory_itemCount = Inventory_info[6].Split(new char[] { ',' });
                    string[] inventory_itemType = Inventory_info[7].Split(new char[] { ',' });
                    string[] inventory_effectTypes = Inventory_info[8].Split(new char[] { ',' });
                    string[] inventory_effectRate = Inventory_info[9].Split(new char[] { ',' });
                    string[] inventory_itemMaxCooldown = Inventory_info[10].Split(new char[] { ',' });
                    string[] inventory_itemID = Inventory_info[11].Split(new char[] { ',' });

                    // The array size and the loop both use the ID count minus one, so the part
                    // after the last comma is dropped. For example, "3,7," gives two items with
                    // IDs 3 and 7.
                    Item[] Items = new Item[inventory_itemID.Length - 1];

                    for (int i = 0; i < inventory_itemID.Length - 1; i++)
                    {
                        // Each item starts from the same defaults as the cleared slots. Fields not
                        // set below keep those defaults.
                        Item item = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0f, 0, 0f, 0, 0);

                        item.itemName = inventory_itemname[i];
                        item.ItemDescription = inventory_itemDescription[i];
                        // Price, count, effect rate, cooldown and ID use Parse, not TryParse. Any
                        // blank or malformed entry throws and is caught by the outer try.
                        item.itemPrice = int.Parse(inventory_itemPrice[i]);
                        item.itemCount = int.Parse(inventory_itemCount[i]);
                        item.effectRate = float.Parse(inventory_effectRate[i]);
                        item.itemMaxCooldown = float.Parse(inventory_itemMaxCooldown[i]);
                        item.itemID = int.Parse(inventory_itemID[i]);

                        #region === Item Type conditions ===
                        // The type strings are compared literally with these exact spellings. Any
                        // other text sets the type to EMPTY.
                        if (inventory_itemType[i] == "CONSUMEABLE")
                        {
                            item.itemType = Item.ItemType.CONSUMEABLE;
                        }
                        else if (inventory_itemType[i] == "MISC")
                        {
                            item.itemType = Item.ItemType.MISC;
                        }
                        else if (inventory_itemType[i] == "USEABLE")
                        {
                            item.itemType = Item.ItemType.USEABLE;
                        }
                        else
                            item.itemType = Item.ItemType.EMPTY;
                        #endregion

                        #region === Item Effect Type conditions ====
                        // Effect text other than the three listed names leaves the item with
                        // effect type EMPTY.
                        if (inventory_effectTypes[i] == "HPREGEN")
                        {
                            item.effectType = Item.EffectType.HPREGEN;
                        }
                        else if (inventory_effectTypes[i] == "MPREGEN")
                        {
                            item.effectType = Item.EffectType.MPREGEN;
                        }
                        else if (inventory_effectTypes[i] == "SPECIAL")
                        {
                            item.effectType = Item.EffectType.SPECIAL;
                        }
                        else
                            item.effectType = Item.EffectType.EMPTY;
                        #endregion

                        #region === Item Status conditions ===
                        // Status text other than UNEQUIPPED or EQUIPPED is stored as EMPTY.
                        if (inventory_itemStatus[i] == "UNEQUIPPED")
                        {
                            item.itemStatus = Item.ItemStatus.UNEQUIPPED;
                        }
                        else if (inventory_itemStatus[i] == "EQUIPPED")
                        {
                            item.itemStatus = Item.ItemStatus.EQUIPPED;
                        }

                        else
                            item.itemStatus = Item.ItemStatus.EMPTY;
                        #endregion

                        // Every index from 0 to the array's end is filled, so AddItem receives no
                        // null entries from this loop.
                        Items[i] = item;
                    }

                    // All parsed items are passed in one call. How they are placed into slots is
                    // decided by AddItem.
                    InventoryDataHandler.Instance.AddItem(Items);

                    // The potion slots keep their own record of what is equipped. Potion slot
                    // One's item is looked up by itemID among the freshly loaded inventory slots
                    // so that its EQUIPPED status carries over into the inventory.
                    if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemStatus == Item.ItemStatus.EQUIPPED)
                    {
                        // Array.Find returns null when no slot has that item ID, which happens
                        // when the equipped potion was not in the reply.
                        InventorySlot itemInventorySlot = System.Array.Find(InventoryDataHandler.Instance.itemInventorySlot, x => x.ItemData.itemID.Equals(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemID));

                        // When no slot matched, the status write throws a NullReferenceException.
                        // It is logged as a warning here instead of reaching the outer catch, so
                        // FirstLoadItem is still set.
                        try
                        {
                            itemInventorySlot.ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
                        }
                        catch (System.Exception ex)
                        {
                            Debug.LogWarning(ex.Message);
                        }
                    }

                    // Potion slot Two is matched by itemID in the same way as slot One, including
                    // the warning when no inventory slot has that ID.
                    if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemStatus == Item.ItemStatus.EQUIPPED)
                    {
                        InventorySlot itemInventorySlot = System.Array.Find(InventoryDataHandler.Instance.itemInventorySlot, x => x.ItemData.itemID.Equals(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemID));

                        try
                        {
                            itemInventorySlot.ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
                        }
                        catch (System.Exception ex)
                        {
                            Debug.LogWarning(ex.Message);
                        }
                    }
                }

                // This is reached only when every parse in the block succeeded. Any exception
                // above leaves the flag unset.
                InventoryDataHandler.Instance.FirstLoadItem = true;

            }
            catch (System.Exception ex)
            {
                // Parse failures are logged with Debug.Log and only their message. The coroutine
                // then ends without retrying.
                Debug.Log(ex.Message);
            }

            #endregion
        }
    }
}
