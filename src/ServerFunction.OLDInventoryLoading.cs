/*
 * Loads a character's material, accessory and armor costume inventories from web endpoints as
 * coroutines, and chains them with the weapon, armor and item loaders in a fixed order. Each
 * loader posts the user ID, the character number and an MD5 code built from both plus the loading
 * screen's passcode. On a transport error it restarts itself. Otherwise it closes the loading
 * window and parses a delimited text reply into the slot arrays of InventoryDataHandler.Instance.
 * State is shared through singletons: one-shot mode flags and FirstLoad flags on
 * InventoryDataHandler, unlock counts and PlayerStardust on GameInformation, and the static
 * InventorySystemScreen.accessoryItems list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
    public partial class OLDInventory : ServerFunction.Inventory_Instance
    {
        /// <summary>
        /// The reply is split on '-' into sections. Section 0 is the row flag, section 1 is not
        /// read, and sections 2 to 11 are comma-separated columns that run in parallel, so index i
        /// in every column describes the same item. How slots are filled depends on which
        /// InventoryDataHandler mode flag is set when the reply is parsed.
        /// </summary>
        public override IEnumerator LoadMaterialInventoryData()
        {
            UnityEngine.Debug.Log("Handler LoadMaterialInventoryData()");
            string passcode = timerLoadingScreen.key_val;
            // The hash input is the user ID, then the character number as text, then the passcode,
            // joined with no separator. It is sent as the "codec" field, so any change to that
            // order or content changes the code the request carries.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            // When either stop flag is set, the coroutine ends before any slot is reset or any
            // request is made. The inventory keeps whatever it held before.
            if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
            {
                UnityEngine.Debug.Log("LoadMaterialInventoryData ERROR2");
                yield break;
            }
            // Gives every slot in the list, not just the unlocked ones, a blank MaterialItem
            // before loading. The fill loops below write equipmentSlot and bonus_ID only when
            // their column entry is non-empty, so without this reset a slot could keep a value
            // left over from an earlier load.
            for (int k = 0; k < InventoryDataHandler.Instance.MaterialInventorySlot.Count; k++)
            {
                InventoryDataHandler.Instance.MaterialInventorySlot[k].MaterialItemData = new MaterialItem(string.Empty, 0, string.Empty, 0, 0f, 0, 0, 0, 0, 0);
            }

            // The URL where to access to sql and php for Loading Material Inventory
            string loadMaterialInvent_InitData_Url = "https://www.belretor.com/DatabasePhp/LoadPlayerData_SP/Player_Material/Material_Inventory.php";
            WWWForm Material_Inventory_Form = new WWWForm();
            Material_Inventory_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Material_Inventory_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Material_Inventory_Form.AddField("codec", code);
            WWW load_materialInvent_info_post = new WWW(loadMaterialInvent_InitData_Url, Material_Inventory_Form);
            yield return load_materialInvent_info_post.Get;
            // On any request error, a fresh run of this coroutine starts and is awaited. That run
            // rebuilds the code and resets the slots again. There is no retry limit and no delay,
            // so the caller waits until some request succeeds.
            if (load_materialInvent_info_post.error != null)
            {
                yield return CoroutineHandler.Instance.StartCoroutine(this.LoadMaterialInventoryData());
                yield break;
            }
            // The loading window closes before parsing begins. Because of this, a parse failure
            // below shows only the error panel.
            if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
            {
                LoadingWindowScreen loadingWindowScreen = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen);
                if (loadingWindowScreen != null)
                {
                    loadingWindowScreen.OnBack();
                }
            }
            // Every parse step sits inside this try. Any bad index or bad number jumps to the
            // catch, leaves FirstLoadMaterial unchanged, and can leave slots partly filled.
            try
            {
                // Sections are found only by '-'. A hyphen inside any value, including a minus
                // sign on a number, would create an extra section and shift every later column by
                // one.
                string[] load_materialInvent_parse = load_materialInvent_info_post.text.Split(new char[]
                {
                    '-'
                });
                // Only a row flag of exactly 1 fills slots. Any other integer is treated as an
                // empty bag. A non-integer throws and is handled by the catch.
                int Row = int.Parse(load_materialInvent_parse[0]);

                // Marks the first Material_UnlockInventory_Count slots EMPTY, so the slot list
                // must hold at least that many entries. The branches below then set FULL only on
                // the slots they fill.
                for (var slotCounter = 0; slotCounter < GameInformation.Material_UnlockInventory_Count; slotCounter++)
                {
                    InventoryDataHandler.Instance.MaterialInventorySlot[slotCounter].InventorySlotState = InventorySlot.SlotState.EMPTY;
                }

                if (Row == 1)
                {
                    string[] materialInvent_name = load_materialInvent_parse[2].Split(new char[]
                    {
                        ','
                    });
                    string[] materialInvent_equipSlot = load_materialInvent_parse[3].Split(new char[]
                    {
                        ','
                    });
                    string[] materialInvent_description = load_materialInvent_parse[4].Split(new char[]
                    {
                        ','
                    });
                    string[] materialInvent_bonusID = load_materialInvent_parse[5].Split(new char[]
                    {
                        ','
                    });
                    string[] materialInvent_price = load_materialInvent_parse[6].Split(new char[]
                    {
                        ','
                    });
                    // Every price entry must parse as an int. An empty entry, such as one left by
                    // a trailing comma, throws a FormatException that is handled by the catch.
                    int[] Price = Array.ConvertAll<string, int>(
                        materialInvent_price,
                        new Converter<string, int>(int.Parse));
                    string[] materialInvent_count = load_materialInvent_parse[7].Split(new char[]
                    {
                        ','
                    });
                    int[] Count = Array.ConvertAll<string, int>(
                        materialInvent_count,
                        new Converter<string, int>(
                            int.Parse));
                    string[] materialInvent_id = load_materialInvent_parse[8].Split(new char[]
                    {
                        ','
                    });
                    int[] Id = Array.ConvertAll<string, int>(
                        materialInvent_id,
                        new Converter<string, int>(
                        int.Parse));
                    string[] materialInvent_bonusRate = load_materialInvent_parse[9].Split(new char[]
                    {
                        ','
                    });
                    // float.Parse uses the current culture. The bonus-rate text must therefore use
                    // that culture's decimal separator.
                    float[] bonusRate = Array.ConvertAll<string, float>(
                        materialInvent_bonusRate,
                        new Converter<string, float>(
                            float.Parse));
                    string[] materialInvent_type = load_materialInvent_parse[10].Split(new char[]
                    {
                        ','
                    });
                    int[] type = Array.ConvertAll<string, int>(
                        materialInvent_type,
                        new Converter<string, int>(
                            int.Parse));
                    string[] materialInvent_equipId = load_materialInvent_parse[11].Split(new char[]
                    {
                        ','
                    });
                    int[] equip_Id = Array.ConvertAll<string, int>(
                        materialInvent_equipId,
                        new Converter<string, int>(
                        int.Parse));
                    ErrorCheck.EchoErrorCheck("E_0009", load_materialInvent_parse[7].Split(new char[]
                    {
                        ','
                    }));
                    // Fusion mode runs once: the flag is cleared here, so the next load goes back
                    // to the default branch. The tab is reinitialized before the filtered items
                    // are written into it.
                    if (InventoryDataHandler.Instance.IsFusionActive)
                    {
                        InventoryDataHandler.Instance.IsFusionActive = false;
                        InventoryDataHandler.Instance.InitializeMaterialTab();
                        // fusionSlot packs the matching items into consecutive slots from 0 upward,
                        // while u walks the full server list. For example, if items 0, 3 and 4
                        // match, they land in slots 0, 1 and 2.
                        int fusionSlot = 0;
                        // The loop runs over Id.Length, so every other column must have at least
                        // as many entries as the id column. Unlike the default branch, this loop
                        // does not clip to Material_UnlockInventory_Count.
                        for (int u = 0; u < Id.Length; u++)
                        {
                            // Only items whose type ID is in this listed set are copied. Every
                            // other item is skipped, and any slot it would have used stays EMPTY
                            // from the earlier reset.
                            if (type[u] == 18 || type[u] == 22 || type[u] == 23 || type[u] == 24 || type[u] == 25 || type[u] == 26 || type[u] == 27)
                            {
                                InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].InventorySlotState = InventorySlot.SlotState.FULL;
                                InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.materialName = materialInvent_name[u];
                                InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.materialDescription = materialInvent_description[u];
                                InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.materialSellPrice = Price[u];
                                InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.materialCount = Count[u];
                                if (materialInvent_equipSlot[fusionSlot] != null && !string.IsNullOrEmpty(materialInvent_equipSlot[u]))
                                {
                                    InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.equipmentSlot = int.Parse(materialInvent_equipSlot[u]);
                                }
                                // bonus_ID is written only when the entry is non-empty. An empty
                                // entry leaves the slot item's existing bonus_ID untouched.
                                if (materialInvent_bonusID[u] != null && !string.IsNullOrEmpty(materialInvent_bonusID[u]))
                                {
                                    InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.bonus_ID = int.Parse(materialInvent_bonusID[u]);
                                }
                                InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.bonus_rate = bonusRate[u];
                                InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.itemID = Id[u];
                                InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.materialType_ID = type[u];
                                if (InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.materialType_ID == 21)
                                {
                                    InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.materialCount = 1;
                                }
                                InventoryDataHandler.Instance.MaterialInventorySlot[fusionSlot].MaterialItemData.material_EquipmentID = equip_Id[u];
                                fusionSlot++;
                            }
                        }
                    }
                    else if (InventoryDataHandler.Instance.IsAdvanceActive)
                    {
                        // Advance mode also runs once and clears its flag here. Fusion mode is
                        // checked first, so if both flags are set, only fusion runs and the
                        // advance flag stays set for a later load.
                        InventoryDataHandler.Instance.IsAdvanceActive = false;
                        InventoryDataHandler.Instance.InitializeMaterialTab();
                        // advanceSlot packs the matching items into consecutive slots, as fusionSlot
                        // does for fusion.
                        int advanceSlot = 0;
                        for (int v = 0; v < Id.Length; v++)
                        {
                            // Keeps only items whose type ID is 10, 18 or 20. These are packed
                            // into slots from 0 upward, just as in the fusion branch.
                            if (type[v] == 10 || type[v] == 18 || type[v] == 20)
                            {
                                InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].InventorySlotState = InventorySlot.SlotState.FULL;
                                InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.materialName = materialInvent_name[v];
                                InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.materialDescription = materialInvent_description[v];
                                InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.materialSellPrice = Price[v];
                                InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.materialCount = Count[v];
                                if (materialInvent_equipSlot[advanceSlot] != null && !string.IsNullOrEmpty(materialInvent_equipSlot[v]))
                                {
                                    InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.equipmentSlot = int.Parse(materialInvent_equipSlot[v]);
                                }
                                if (materialInvent_bonusID[v] != null && !string.IsNullOrEmpty(materialInvent_bonusID[v]))
                                {
                                    InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.bonus_ID = int.Parse(materialInvent_bonusID[v]);
                                }
                                InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.bonus_rate = bonusRate[v];
                                InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.itemID = Id[v];
                                InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.materialType_ID = type[v];
                                if (InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.materialType_ID == 21)
                                {
                                    InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.materialCount = 1;
                                }
                                InventoryDataHandler.Instance.MaterialInventorySlot[advanceSlot].MaterialItemData.material_EquipmentID = equip_Id[v];
                                advanceSlot++;
                            }
                        }
                    }
                    else
                    {
                        // The Stardust total is rebuilt only in this default branch, starting from
                        // zero. In fusion or advance mode, PlayerStardust keeps its previous
                        // value.
                        GameInformation.PlayerStardust = 0;

                        int length = Id.Length;

                        // Clips the number of items to the unlocked slot count. For example, 40
                        // items with 30 unlocked slots fill slots 0 to 29, and the last 10 items
                        // are not loaded.
                        if (length >= GameInformation.Material_UnlockInventory_Count)
                            length = GameInformation.Material_UnlockInventory_Count;
                        for (int w = 0; w < length; w++)
                        {
                            InventoryDataHandler.Instance.MaterialInventorySlot[w].InventorySlotState = InventorySlot.SlotState.FULL;
                            InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.materialName = materialInvent_name[w];
                            InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.materialDescription = materialInvent_description[w];
                            InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.materialSellPrice = Price[w];
                            InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.materialCount = Count[w];
                            if (materialInvent_equipSlot[w] != null && !string.IsNullOrEmpty(materialInvent_equipSlot[w]))
                            {
                                InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.equipmentSlot = int.Parse(materialInvent_equipSlot[w]);
                            }
                            if (materialInvent_bonusID[w] != null && !string.IsNullOrEmpty(materialInvent_bonusID[w]))
                            {
                                InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.bonus_ID = int.Parse(materialInvent_bonusID[w]);
                            }
                            InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.bonus_rate = bonusRate[w];
                            InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.itemID = Id[w];
                            InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.materialType_ID = type[w];
                            // Items with type ID 21 always show a count of 1, whatever the count
                            // column says. This override runs before the Stardust sum below, so
                            // the sum uses the overridden count.
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.materialType_ID == 21)
                            {
                                InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.materialCount = 1;
                            }
                            InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.material_EquipmentID = equip_Id[w];
                            // The name must equal "Stardust" exactly, with matching case. Every
                            // matching slot adds its count: for example, stacks of 50 and 30 give
                            // a PlayerStardust of 80.
                            if (InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.materialName.Equals("Stardust"))
                            {
                                GameInformation.PlayerStardust += InventoryDataHandler.Instance.MaterialInventorySlot[w].MaterialItemData.materialCount;
                            }
                        }
                    }
                }
                else
                {
                    // No rows: the bag is empty, and so is the Stardust total.
                    GameInformation.PlayerStardust = 0;
                }
                // Reached only when parsing finishes without throwing, whether or not any row was
                // present.
                InventoryDataHandler.Instance.FirstLoadMaterial = true;
            }
            catch (Exception ex)
            {
                // Closes the loading window if it is still open, then shows the error panel. The
                // panel text is the inner exception when there is one, and the exception itself
                // otherwise. The full exception and its type name are also logged.
                LoadingWindowScreen loadScreen = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen);
                if (loadScreen != null)
                {
                    loadScreen.OnBack();
                }
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen errorMessage = (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen);
                UnityEngine.Debug.Log(ex.ToString());
                UnityEngine.Debug.Log(ex.GetType().FullName);
                errorMessage.InitializeMessage((ex.InnerException ?? ex).ToString());
            }
            yield break;
        }

        /// <summary>
        /// Unlike the other two loaders, this one does not check the offline flags. The reply is a
        /// list of records separated by '_', and each record holds comma-separated fields. Record k
        /// is written to accessory slot k, and afterwards the whole set is sorted and copied back
        /// into freshly initialized slots.
        /// </summary>
        public override IEnumerator LoadAccessoryData()
        {
            UnityEngine.Debug.Log("Handler LoadAccessoryData()");
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string loadAccessoryInvent_InitData_Url = "https://www.belretor.com/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/GetAccessoryInventoryInfo.php";
            WWWForm Accessory_Inventory_Form = new WWWForm();
            Accessory_Inventory_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Accessory_Inventory_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Accessory_Inventory_Form.AddField("codec", code);
            WWW load_accessoryInvent_info_post = new WWW(loadAccessoryInvent_InitData_Url, Accessory_Inventory_Form);
            yield return load_accessoryInvent_info_post.Get;
            // On a request error, a fresh run of this coroutine is started and awaited, with no
            // limit and no delay, just as in the material loader.
            if (load_accessoryInvent_info_post.error != null)
            {
                yield return CoroutineHandler.Instance.StartCoroutine(this.LoadAccessoryData());
                yield break;
            }
            if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
            {
                LoadingWindowScreen loadingWindowScreen = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen);
                if (loadingWindowScreen != null)
                {
                    loadingWindowScreen.OnBack();
                }
            }
            // A reply of exactly "0" or "0:" counts as a failed load. The error panel is shown,
            // FirstLoadAccessory is cleared, and the accessory slots are left untouched.
            if (load_accessoryInvent_info_post.text == "0" || load_accessoryInvent_info_post.text == "0:")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen);
                dynamicErrorScreen.InitializeMessage("Accessory Data Load Failure");
                InventoryDataHandler.Instance.FirstLoadAccessory = false;
                yield break;
            }
            InventoryDataHandler.Instance.accessoryItemSlot = null;
            InventoryDataHandler.Instance.InitializeAccessoryTab();
            // Only the first Accessory_UnlockInventory_Count slots get a new, EMPTY AccessoryItem
            // before parsing begins.
            for (int j = 0; j < GameInformation.Accessory_UnlockInventory_Count; j++)
            {
                InventoryDataHandler.Instance.AccessoryItemsSlot[j] = new AccessoryItem();
                InventoryDataHandler.Instance.accessoryItemSlot[j].slotState = AccessoryItem.SlotState.EMPTY;
            }
            string[] records = load_accessoryInvent_info_post.text.Split(new char[]
            {
                '_'
            });
            // The last piece after the final '_' is skipped, so the reply is expected to end with
            // '_'. For example, "r1_r2_" splits into three pieces, and only r1 and r2 are loaded.
            for (int k = 0; k < records.Length - 1; k++)
            {
                // Each record has its own try with an empty catch. A bad record is skipped
                // silently, and its slot may keep whatever fields were set before the failure,
                // while the remaining records still load.
                try
                {
                    string[] fields = records[k].Split(new char[]
                    {
                        ','
                    });
                    // A record is filled only when the E_0001 check on its fields returns false.
                    if (!ErrorCheck.EchoErrorCheck("E_0001", fields))
                    {
                        // Field 20 holds the equip status. "EQUIPPED" marks the item equipped,
                        // "CEQUIPPED" skips the record entirely so its slot stays as reset, and
                        // any other value, or null, leaves the status EMPTY.
                        string equipStatus = fields[20];
                        if (equipStatus != null)
                        {
                            if (equipStatus == "EQUIPPED")
                            {
                                InventoryDataHandler.Instance.AccessoryItemsSlot[k].Status = AccessoryItem.ItemStatus.EQUIPPED;
                            }
                            else
                            {
                                if (equipStatus == "CEQUIPPED")
                                {
                                    continue;
                                }
                                InventoryDataHandler.Instance.AccessoryItemsSlot[k].Status = AccessoryItem.ItemStatus.EMPTY;
                            }
                        }
                        else
                        {
                            InventoryDataHandler.Instance.AccessoryItemsSlot[k].Status = AccessoryItem.ItemStatus.EMPTY;
                        }
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].slotState = AccessoryItem.SlotState.FULL;
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].ItemName = fields[0];
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].AccessoryType = int.Parse(fields[1]);
                        // The server grade is shifted by one before it is cast: for example, "0"
                        // becomes AccessoryGrade value 1. SetMaxLevel runs after Grade is set and
                        // before the upgrade level is written.
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].Grade = (AccessoryItem.AccessoryGrade)(int.Parse(fields[2]) + 1);
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].SetMaxLevel();
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].ItemUpgradeLevel = int.Parse(fields[3]);
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].ItemUpgradeExp = int.Parse(fields[4]);
                        // Any non-zero value in field 5 makes Deal true.
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].Deal = (int.Parse(fields[5]) != 0);
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].RequiredLevel = int.Parse(fields[6]);
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].UpgradeTryCount = int.Parse(fields[7]);
                        // The main option takes its ID from field 8 and its value from field 9.
                        // Both the main option and every sub-option also receive the accessory
                        // type from field 1, along with a flag that marks main (true) or sub
                        // (false).
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].MainOption = new AccessoryItem.AccessoryOption(int.Parse(fields[8]), float.Parse(fields[9]), int.Parse(fields[1]), true);
                        // Field 10 holds the sub-option count. Each sub-option is an ID and value
                        // pair, starting at field 11. For example, a count of 3 reads fields
                        // 11/12, 13/14 and 15/16. Because field 17 holds the item ID, the layout
                        // has room for at most three pairs.
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].SubOptions = new AccessoryItem.AccessoryOption[int.Parse(fields[10])];
                        int available = 11;
                        for (int r = 0; r < int.Parse(fields[10]); r++)
                        {
                            InventoryDataHandler.Instance.AccessoryItemsSlot[k].SubOptions[r] = new AccessoryItem.AccessoryOption(int.Parse(fields[available]), float.Parse(fields[available + 1]), int.Parse(fields[1]), false);
                            available += 2;
                        }
                        // The sprite is looked up in the item asset bundle by the item name from
                        // field 0, at the current itemItemBundleVersion.
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].Itemsprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, fields[0]);
                        // Fields 17, 18 and 19 hold the item ID, the inventory ID and the sell
                        // price.
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].ItemId = int.Parse(fields[17]);
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].InventoryID = int.Parse(fields[18]);
                        InventoryDataHandler.Instance.AccessoryItemsSlot[k].Sell_Price = int.Parse(fields[19]);
                    }
                }
                catch
                {
                }
            }
            // The display list is rebuilt from every slot, then null or unnamed entries are
            // removed. This drops empty slots, skipped records and records that failed before a
            // name was set.
            InventorySystemScreen.accessoryItems.Clear();
            InventorySystemScreen.accessoryItems.AddRange(InventoryDataHandler.Instance.AccessoryItemsSlot);
            InventorySystemScreen.accessoryItems.RemoveAll((AccessoryItem x) => x == null || string.IsNullOrEmpty(x.ItemName));
            // Only the sign of the comparison matters. An equipped item is placed before an
            // unequipped one, which pushes equipped items toward the front. Otherwise items are ordered by
            // ascending AccessoryType, and within one type higher grades come first. Type 0
            // ignores grade.
            InventorySystemScreen.accessoryItems.Sort((AccessoryItem A, AccessoryItem B) => ((A.Status == AccessoryItem.ItemStatus.EQUIPPED) != (B.Status == AccessoryItem.ItemStatus.EQUIPPED)) ? ((B.Status == AccessoryItem.ItemStatus.EQUIPPED) ? 1 : -1) : ((A.AccessoryType != B.AccessoryType) ? A.AccessoryType.CompareTo(B.AccessoryType) : ((A.AccessoryType == 0) ? 0 : ((int)B.Grade).CompareTo((int)A.Grade))));
            // The slots are initialized again, and the sorted list is copied in starting at index
            // 0, so the loaded items fill the front of the array in sorted order. CopyTo throws if
            // the list is longer than the array.
            InventoryDataHandler.Instance.accessoryItemSlot = null;
            InventoryDataHandler.Instance.InitializeAccessoryTab();
            InventorySystemScreen.accessoryItems.CopyTo(InventoryDataHandler.Instance.accessoryItemSlot);
            // Renumbers SlotIndex to match each item's position after the sort, because the sort
            // moves items away from the slot they were parsed into.
            for (int j = 0; j < InventoryDataHandler.Instance.accessoryItemSlot.Length; j++)
            {
                InventoryDataHandler.Instance.accessoryItemSlot[j].SlotIndex = j;
            }
            InventoryDataHandler.Instance.FirstLoadAccessory = true;
            // Waits one frame before the coroutine ends, with FirstLoadAccessory already set to
            // true.
            yield return null;
        }

        /// <summary>
        /// Loads the costume armor into ArmorCostumeInventorySlot. Two exact replies are error
        /// codes and are checked before any parsing. The parsing here is not wrapped in a try, so a
        /// malformed reply throws out of the coroutine.
        /// </summary>
        public override IEnumerator LoadArmorCostumeInventoryData()
        {
            UnityEngine.Debug.Log("HandlerLoadArmorCostumeInventoryData()");
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            // While offline, the coroutine ends before the loading window is shown or any request
            // is made.
            if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
            {
                yield break;
            }
            // Unlike the other loaders, this one opens the loading window itself, but only if it
            // is not already active.
            if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
            {
                UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
            }

            // The URL where to access to sql and php for Loading Costume Inventory.
            string loadArmorInvent_InitData_Url = "https://www.belretor.com/DatabasePhp/LoadPlayerData_SP/Player_Armor/Armor_Costume_Inventory.php";
            WWWForm Armor_Inventory_Form = new WWWForm();
            Armor_Inventory_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Armor_Inventory_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Armor_Inventory_Form.AddField("codec", code);
            WWW www_load_armorInvent_InitData_post = new WWW(loadArmorInvent_InitData_Url, Armor_Inventory_Form);
            yield return www_load_armorInvent_InitData_post.Get;
            // On a request error, a fresh run of this coroutine is started and awaited, with no
            // limit and no delay.
            if (www_load_armorInvent_InitData_post.error != null)
            {
                yield return CoroutineHandler.Instance.StartCoroutine(this.LoadArmorCostumeInventoryData());
                yield break;
            }
            // The reply "2" shows "Invalid Code" and "errno" shows "No Data". In both cases the
            // window closes and the costume slots are left untouched.
            if (www_load_armorInvent_InitData_post.text == "2")
            {
                LoadingWindowScreen loadingWindowScreen = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen);
                if (loadingWindowScreen != null)
                {
                    loadingWindowScreen.OnBack();
                }
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen);
                dynamicErrorScreen.InitializeMessage("Invalid Code");
            }
            else if (www_load_armorInvent_InitData_post.text == "errno")
            {
                LoadingWindowScreen loadingWindowScreen = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen);
                if (loadingWindowScreen != null)
                {
                    loadingWindowScreen.OnBack();
                }
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen);
                dynamicErrorScreen.InitializeMessage("No Data");
            }
            else
            {
                LoadingWindowScreen loadingWindowScreen = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen);
                if (loadingWindowScreen != null)
                {
                    loadingWindowScreen.OnBack();
                }
                string[] load_armorInvent_parse = www_load_armorInvent_InitData_post.text.Split(new char[]
                {
                    '-'
                });
                // Only a row flag of 1 fills slots. Any other integer leaves all the unlocked
                // costume slots EMPTY after the reset below.
                int Row = int.Parse(load_armorInvent_parse[0]);
                // The costume slots are reinitialized, then the first Costum_UnlockInventory_Count
                // of them are marked EMPTY before any item is written.
                InventoryDataHandler.Instance.InitializeArmorCostume();
                for (int i = 0; i < GameInformation.Costum_UnlockInventory_Count; i++)
                    InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i].InventorySlotState = InventorySlot.SlotState.EMPTY;

                if (Row == 1)
                {
                    // Sections 2 to 10 are parallel comma-separated columns. Each entry in the
                    // first column is "name:price", and the other columns are read at the same
                    // index i.
                    string[] item_date = load_armorInvent_parse[2].Split(new char[]
                    {
                        ','
                    });
                    string[] item_status = load_armorInvent_parse[3].Split(new char[]
                    {
                        ','
                    });
                    string[] item_def = load_armorInvent_parse[4].Split(new char[]
                    {
                        ','
                    });
                    string[] item_exp = load_armorInvent_parse[5].Split(new char[]
                    {
                        ','
                    });
                    string[] item_id = load_armorInvent_parse[6].Split(new char[]
                    {
                        ','
                    });
                    string[] item_type = load_armorInvent_parse[7].Split(new char[]
                    {
                        ','
                    });
                    string[] item_HPBonus = load_armorInvent_parse[8].Split(new char[]
                    {
                        ','
                    });
                    string[] item_MPBonus = load_armorInvent_parse[9].Split(new char[]
                    {
                        ','
                    });
                    string[] itemInventoryIndex = load_armorInvent_parse[10].Split(new char[]
                    {
                        ','
                    });
                    // Skips the last column entry, so each column is expected to end with a
                    // trailing comma. For example, "A:10,B:20," gives three entries, and only A
                    // and B are loaded. The loop writes to slot i directly and does not clip to
                    // the unlock count.
                    for (int i = 0; i < item_date.Length - 1; i++)
                    {
                        // Each item starts from a new default ArmorItem. Any field the reply does
                        // not provide, or that fails to parse below, keeps this default.
                        ArmorItem Item = new ArmorItem(ArmorItem.ItemType.EMPTY, ArmorItem.ItemStatus.EMPTY, ArmorItem.ItemGrade.EMPTY, ArmorItem.ItemIdentification.EMPTY, string.Empty, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0f, 0f, 0f, 0f, 0f, string.Empty, string.Empty, 0f, string.Empty, string.Empty, 0f, string.Empty, string.Empty, 0f, string.Empty, string.Empty, 0f, 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty, 0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, 0f, 0f, 0f);
                        InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i].InventorySlotState = InventorySlot.SlotState.FULL;
                        // The name is the text before the first ':'. The price is the second piece
                        // and must parse as an int; otherwise an exception leaves the coroutine.
                        Item.itemName = item_date[i].Split(new char[]
                        {
                            ':'
                        })[0];
                        Item.itemPrice = int.Parse(item_date[i].Split(new char[]
                        {
                            ':'
                        })[1]);
                        // The status is matched against the enum names. Any other text leaves the
                        // constructor's EMPTY status in place.
                        if (item_status[i] == ArmorItem.ItemStatus.EQUIPPED.ToString())
                        {
                            Item.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                        }
                        else if (item_status[i] == ArmorItem.ItemStatus.UNEQUIPPED.ToString())
                        {
                            Item.itemStatus = ArmorItem.ItemStatus.UNEQUIPPED;
                        }
                        // Only GAUNTLET, PANTS, SHIRT and SHOES are recognised. Any other type
                        // text leaves the item type at EMPTY.
                        if (item_type[i] == ArmorItem.ItemType.GAUNTLET.ToString())
                        {
                            Item.itemType = ArmorItem.ItemType.GAUNTLET;
                        }
                        else if (item_type[i] == ArmorItem.ItemType.PANTS.ToString())
                        {
                            Item.itemType = ArmorItem.ItemType.PANTS;
                        }
                        else if (item_type[i] == ArmorItem.ItemType.SHIRT.ToString())
                        {
                            Item.itemType = ArmorItem.ItemType.SHIRT;
                        }
                        else if (item_type[i] == ArmorItem.ItemType.SHOES.ToString())
                        {
                            Item.itemType = ArmorItem.ItemType.SHOES;
                        }
                        int expGiven;
                        // The exp, defense, ID and bonus columns use TryParse. An unparseable
                        // entry keeps the default value instead of throwing, unlike the price.
                        if (int.TryParse(item_exp[i], out expGiven))
                        {
                            Item.expGiven = expGiven;
                        }
                        int defValue;
                        if (int.TryParse(item_def[i], out defValue))
                        {
                            Item.defValue = defValue;
                            // nextDefValue is computed from requiredLevel, which this loop never
                            // reads from the reply. It therefore uses the value from the
                            // constructor's defaults, together with the parsed defense.
                            Item.nextDefValue = GameFormulas.Instance.ArmorUpgradeDef(Item.requiredLevel, Item.defValue);
                        }
                        int itemId;
                        if (int.TryParse(item_id[i], out itemId))
                        {
                            Item.itemID = itemId;
                        }
                        float hpBonus;
                        if (float.TryParse(item_HPBonus[i], out hpBonus))
                        {
                            Item.hPBonus = hpBonus;
                        }
                        float mpBonus;
                        if (float.TryParse(item_MPBonus[i], out mpBonus))
                        {
                            Item.mPBonus = mpBonus;
                        }
                        // The item is handed to its slot only after all of its fields are set, so
                        // the slot receives the finished values.
                        InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i].InitializeArmorItemData(Item);
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// Runs the six loaders one after another. Each waits for the previous one to finish,
        /// including all of its retries, so a loader that keeps retrying holds back the ones after
        /// it.
        /// </summary>
        public override IEnumerator LoadInventoryData(int iventoryType)
        {
            yield return ServerFunction.StartCoroutine(this.LoadWeaponInventoryData());
            yield return ServerFunction.StartCoroutine(this.LoadArmorInventoryData());
            yield return ServerFunction.StartCoroutine(this.LoadItemInventoryData());
            yield return ServerFunction.StartCoroutine(this.LoadMaterialInventoryData());
            yield return ServerFunction.StartCoroutine(this.LoadAccessoryData());
            yield return ServerFunction.StartCoroutine(this.LoadArmorCostumeInventoryData());
            yield break;
        }
    }
}
