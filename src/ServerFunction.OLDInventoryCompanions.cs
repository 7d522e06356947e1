/*
 * Fetches the player's companion inventory from the game server and loads it into the shared pet
 * inventory slots. The single coroutine signs the request with an MD5 hash, waits for the reply,
 * and retries itself on a network error until a shared failure counter reaches its limit. On
 * success it clears the slots, then unpacks the reply into per-pet stat columns and accessory rows
 * and writes them into PetInventoryDataHandler slots. It then syncs equip state with
 * PetPVEEquipmentDataHandler, refreshes the inventory panel if it is open, and sorts the slots, so
 * both handler singletons must already exist before it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{


    public partial class OLDInventory : Inventory_Instance
    {
        // Coroutine for parsing and loading companion inventory data from server
        public override IEnumerator LoadCompanionInventoryData(string idnum, string gender, bool isEquippedFromEvolving = false, string pCode = null)
        {
            // Logs entry to the handler each time the coroutine starts, including each retry,
            // because a failed request calls this same method again.
            Debug.Log("Handler LoadCompanionInventoryData");

            // Generate request hash using game info parameters and timer key
            var key_val = timerLoadingScreen.key_val;
            // Builds the default request code as the MD5 of the user's random id, the character
            // player value and the key held by the loading-screen timer, concatenated in that
            // order; the server receives it in the "codec" field.
            string encrypted_text_val = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + key_val);

            // Check for internet or server connection issues
            if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
            {
                // Ends the coroutine before any request is sent when either connection flag is
                // raised, so the slots keep whatever they held and no retry is counted.
                yield break;
            }

            // Use the given code for the request hash when one is passed
            if (!string.IsNullOrEmpty(pCode))
            {
                // A non-empty pCode replaces the default code with the MD5 of idnum, gender and
                // pCode, so the hash then depends only on the arguments and not on the global user
                // id or timer key; a null or empty pCode keeps the default.
                encrypted_text_val = GameInformation.Md5Sum(idnum + gender + pCode);
            }

            // Send server request for companion inventory data
            string url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Companion/Companion_Inventory.php";
            // The form carries three fields: the companion owner's id, the gender under the name
            // "chargen", and the hash under "codec".
            WWWForm form = new WWWForm();
            form.AddField("idnum", idnum);
            form.AddField("chargen", gender);
            form.AddField("codec", encrypted_text_val);
            // The request object is built here and only sent when its Get is yielded below.
            WWW w = new WWW(url, form);
            // Suspends the coroutine until the request completes, so everything after this line
            // sees either an error or the full response text.
            yield return w.Get;

            // Handle server response
            if (w.error != null)
            {
                // Each failed request adds one to a counter held in GameInformation, so failures
                // seen by other loaders that use the same counter also count toward the limit.
                GameInformation.DC_Counter += 1;
                // Only an exact match with NetworkErrorDuration stops the retries; with a limit of
                // 3 and a counter starting at 0, the first two failures retry and the third closes
                // the loading screen and reports a server error.
                if (GameInformation.DC_Counter == GameInformation.NetworkErrorDuration)
                {
                    // Closes the loading panel only when it is the active screen; a null result
                    // from the cast means no such panel is showing, and the error report still
                    // runs.
                    var loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (loadingWindow != null)
                    {
                        loadingWindow.OnBack();
                    }
                    // Hands the failure to the network checker and then stops, so no inventory
                    // data is changed after the final failed attempt.
                    NetworkChecker.Instance.ErrorOnServer();
                    yield break;
                }
                else
                {
                    // Retries immediately with the same arguments, including
                    // isEquippedFromEvolving and pCode, and waits for the nested run to finish, so
                    // this outer run ends only after the retry has loaded or failed.
                    yield return CoroutineHandler.Instance.StartCoroutine(LoadCompanionInventoryData(idnum, gender, isEquippedFromEvolving, pCode));
                }
            }
            else
            {
                // Parse retrieved data for companion inventory
                var compInvRow = w.text;

                // A reply of exactly "2" is left unhandled: the slots are not cleared, equip state
                // is not synced and no sort runs.
                if (compInvRow == "2")
                {
                }
                else
                {
                    // Process retrieved data and update pet inventory
                    var dataRow = compInvRow.Split('-');
                    // Field 0 is the success flag and must be an integer, or Int32.Parse throws
                    // and the coroutine stops; field 1 is not read, and pet data starts at field
                    // 2.
                    var successChecker = Int32.Parse(dataRow[0]);
                    // The slot list is rebuilt before any data is written, and this happens
                    // whether or not the success flag is 1.
                    PetInventoryDataHandler.Instance.InitializePetInventorySlot();
                    // Marks the first Companion_UnlockInventory_Count slots EMPTY, so the slot
                    // list must hold at least that many entries; slots filled below become FULL,
                    // and the rest stay EMPTY.
                    for (int i = 0; i < GameInformation.Companion_UnlockInventory_Count; i++)
                    {
                        PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetSlotState = PetInventorySlot.SlotState.EMPTY;
                    }
                    // Only a success flag of 1 fills the slots; any other value leaves them
                    // cleared but still runs the equip sync, panel refresh and sort below.
                    if (successChecker == 1)
                    {

                        // Split retrieved data into arrays for each pet in the inventory
                        var names = dataRow[2].Split(',');
                        var rarity = dataRow[3].Split(',');
                        var addState = dataRow[4].Split(',');
                        var mainState = dataRow[5].Split(',');
                        var upgradeLevel = dataRow[6].Split(',');
                        var exp = dataRow[7].Split(',');
                        var levels = dataRow[8].Split(',');
                        var requiredExps = dataRow[9].Split(',');
                        var curExps = dataRow[10].Split(',');
                        var itemIDs = dataRow[11].Split(',');
                        var attackMins = dataRow[12].Split(',');
                        var attackMaxs = dataRow[13].Split(',');
                        var maxHPs = dataRow[14].Split(',');
                        var defs = dataRow[15].Split(',');
                        var crits = dataRow[16].Split(',');
                        var loyalty = dataRow[17].Split(',');
                        var strengthenCurExps = dataRow[18].Split(',');
                        var strengthenRequiredExps = dataRow[19].Split(',');
                        var EXPGivens = dataRow[20].Split(',');
                        var types = dataRow[21].Split(',');
                        var movementSpeeds = dataRow[22].Split(',');
                        var skillInfos = dataRow[23].Split(',');
                        var skillTimes = dataRow[24].Split(',');
                        var skillCores = dataRow[25].Split(',');
                        var position = dataRow[26].Split(',');
                        // The position column is parsed to ints only to tell premium companions
                        // apart later: 0 means not premium, and any other value means premium.
                        var petIntPos = Array.ConvertAll(position, int.Parse);
                        // Each ConvertAll parses every entry of its column, not just those the
                        // loop reads, so every entry must be a valid number; float.Parse follows
                        // the current culture's decimal separator.
                        var attack1Distances = Array.ConvertAll(dataRow[27].Split(','), float.Parse);
                        var attack2Distances = Array.ConvertAll(dataRow[28].Split(','), float.Parse);
                        var skillDistances = Array.ConvertAll(dataRow[29].Split(','), float.Parse);
                        var movementTimeScales = Array.ConvertAll(dataRow[30].Split(','), float.Parse);
                        var attackTimeScales = Array.ConvertAll(dataRow[31].Split(','), float.Parse);
                        var addHpToPlayer = Array.ConvertAll(dataRow[32].Split(','), float.Parse);
                        var addHpRegenToPlayer = Array.ConvertAll(dataRow[33].Split(','), float.Parse);
                        var hpRequiredToPlayer = Array.ConvertAll(dataRow[34].Split(','), float.Parse);
                        var hpRegenRequiredToPlayer = Array.ConvertAll(dataRow[35].Split(','), float.Parse);
                        var addMpToPlayer = Array.ConvertAll(dataRow[36].Split(','), float.Parse);
                        var addMpRegenToPlayer = Array.ConvertAll(dataRow[37].Split(','), float.Parse);
                        var mpRequiredToPlayer = Array.ConvertAll(dataRow[38].Split(','), float.Parse);
                        var mpRegenRequiredToPlayer = Array.ConvertAll(dataRow[39].Split(','), float.Parse);
                        var addAttackDamageToPlayer = Array.ConvertAll(dataRow[40].Split(','), float.Parse);
                        var addAttackSpeedToPlayer = Array.ConvertAll(dataRow[41].Split(','), float.Parse);
                        var addCritDamageToPlayer = Array.ConvertAll(dataRow[42].Split(','), float.Parse);
                        var addCritRateToPlayer = Array.ConvertAll(dataRow[43].Split(','), float.Parse);
                        var addSkillBonusDamageToPlayer = Array.ConvertAll(dataRow[44].Split(','), float.Parse);
                        var addHitRateToPlayer = Array.ConvertAll(dataRow[45].Split(','), float.Parse);
                        var addDefToPlayer = Array.ConvertAll(dataRow[46].Split(','), float.Parse);
                        var addDodgeRateToPlayer = Array.ConvertAll(dataRow[47].Split(','), float.Parse);
                        var addArmorPointsToPlayer = Array.ConvertAll(dataRow[48].Split(','), float.Parse);
                        var addReturnDamageToPlayer = Array.ConvertAll(dataRow[49].Split(','), float.Parse);
                        var addPoisonToPlayer = Array.ConvertAll(dataRow[50].Split(','), float.Parse);
                        var addStunToPlayer = Array.ConvertAll(dataRow[51].Split(','), float.Parse);
                        var addFreezeToPlayer = Array.ConvertAll(dataRow[52].Split(','), float.Parse);
                        var subDefToEnemy = Array.ConvertAll(dataRow[53].Split(','), float.Parse);
                        var subCritRateToEnemy = Array.ConvertAll(dataRow[54].Split(','), float.Parse);
                        var subCritDamageToEnemy = Array.ConvertAll(dataRow[55].Split(','), float.Parse);
                        var subMovementSpeedToEnemy = Array.ConvertAll(dataRow[56].Split(','), float.Parse);
                        var subAttackSpeedToEnemy = Array.ConvertAll(dataRow[57].Split(','), float.Parse);
                        var addHpToCompanion = Array.ConvertAll(dataRow[58].Split(','), float.Parse);
                        var addDefToCompanion = Array.ConvertAll(dataRow[59].Split(','), float.Parse);
                        var addCritRateToCompanion = Array.ConvertAll(dataRow[60].Split(','), float.Parse);
                        var addCritDamageToCompanion = Array.ConvertAll(dataRow[61].Split(','), float.Parse);
                        var addMovementSpeedToCompanion = Array.ConvertAll(dataRow[62].Split(','), float.Parse);
                        var addAttackSpeedToCompanion = Array.ConvertAll(dataRow[63].Split(','), float.Parse);
                        var addHpRegenToPlayerDurations = Array.ConvertAll(dataRow[64].Split(','), float.Parse);
                        var addMpRegenToPlayerDurations = Array.ConvertAll(dataRow[65].Split(','), float.Parse);
                        var addAttackDamageToPlayerDurations = Array.ConvertAll(dataRow[66].Split(','), float.Parse);
                        var addAttackSpeedToPlayerDurations = Array.ConvertAll(dataRow[67].Split(','), float.Parse);
                        var addCritDamageToPlayerDurations = Array.ConvertAll(dataRow[68].Split(','), float.Parse);
                        var addCritRateToPlayerDurations = Array.ConvertAll(dataRow[69].Split(','), float.Parse);
                        var addSkillBonusDamageToPlayerDurations = Array.ConvertAll(dataRow[70].Split(','), float.Parse);
                        var addHitRateToPlayerDurations = Array.ConvertAll(dataRow[71].Split(','), float.Parse);
                        var addDefToPlayerDurations = Array.ConvertAll(dataRow[72].Split(','), float.Parse);
                        var addDodgeRateToPlayerDurations = Array.ConvertAll(dataRow[73].Split(','), float.Parse);
                        var addArmorPointsToPlayerDurations = Array.ConvertAll(dataRow[74].Split(','), float.Parse);
                        var addReturnDamageToPlayerDurations = Array.ConvertAll(dataRow[75].Split(','), float.Parse);
                        var addPoisonToPlayerDurations = Array.ConvertAll(dataRow[76].Split(','), float.Parse);
                        var addStunToPlayerDurations = Array.ConvertAll(dataRow[77].Split(','), float.Parse);
                        var addFreezeToPlayerDurations = Array.ConvertAll(dataRow[78].Split(','), float.Parse);
                        var subDefToEnemyDurations = Array.ConvertAll(dataRow[79].Split(','), float.Parse);
                        var subCritRateToEnemyDurations = Array.ConvertAll(dataRow[80].Split(','), float.Parse);
                        var subCritDamageToEnemyDurations = Array.ConvertAll(dataRow[81].Split(','), float.Parse);
                        var subMovementSpeedToEnemyDurations = Array.ConvertAll(dataRow[82].Split(','), float.Parse);
                        var subAttackSpeedToEnemyDurations = Array.ConvertAll(dataRow[83].Split(','), float.Parse);
                        var addDefToCompanionDurations = Array.ConvertAll(dataRow[84].Split(','), float.Parse);
                        var addCritRateToCompanionDurations = Array.ConvertAll(dataRow[85].Split(','), float.Parse);
                        var addCritDamageToCompanionDurations = Array.ConvertAll(dataRow[86].Split(','), float.Parse);
                        var addMovementSpeedToCompanionDurations = Array.ConvertAll(dataRow[87].Split(','), float.Parse);
                        var addAttackSpeedToCompanionDurations = Array.ConvertAll(dataRow[88].Split(','), float.Parse);
                        // These three columns, along with the debuff, bullet-follow and AOE
                        // columns, hold 1 or 0 flags sent as numbers; only an exact 1.0 turns the
                        // matching skill flag on below.
                        var buffIncludeItself = Array.ConvertAll(dataRow[89].Split(','), float.Parse);
                        var buffIncludeCompanion = Array.ConvertAll(dataRow[90].Split(','), float.Parse);
                        var buffIncludePlayer = Array.ConvertAll(dataRow[91].Split(','), float.Parse);
                        var skillDebuffs = Array.ConvertAll(dataRow[92].Split(','), float.Parse);
                        var bulletFollowPositions = Array.ConvertAll(dataRow[93].Split(','), float.Parse);
                        var skillAOEOnAndOff = Array.ConvertAll(dataRow[94].Split(','), float.Parse);
                        var addAttackToCompanion = Array.ConvertAll(dataRow[95].Split(','), float.Parse);
                        var addReturnDamageToCompanion = Array.ConvertAll(dataRow[96].Split(','), float.Parse);
                        var subAttackToEnemy = Array.ConvertAll(dataRow[97].Split(','), float.Parse);
                        var addAttackToCompanionDurations = Array.ConvertAll(dataRow[98].Split(','), float.Parse);
                        var addReturnDamageToCompanionDurations = Array.ConvertAll(dataRow[99].Split(','), float.Parse);
                        var subAttackToEnemyDurations = Array.ConvertAll(dataRow[100].Split(','), float.Parse);
                        var addAbsorbDamageToPlayer = Array.ConvertAll(dataRow[101].Split(','), float.Parse);
                        var addAbsorbDamageToPlayerDurations = Array.ConvertAll(dataRow[102].Split(','), float.Parse);
                        // Lobby movement speed and lobby time scale are separate columns from the
                        // combat movement speed and time scale parsed earlier.
                        var movementSpeedsLobby = Array.ConvertAll(dataRow[103].Split(','), float.Parse);
                        var movementTimeScalesLobby = Array.ConvertAll(dataRow[104].Split(','), float.Parse);
                        // Position indexes keep the order in which the user added pets, as the
                        // comment below notes, and are parsed as ints, unlike the surrounding
                        // float columns.
                        var positionIndexes = Array.ConvertAll(dataRow[105].Split(','), int.Parse);

                        // Field 106 holds accessory data, with one row per companion separated by
                        // '_'; it is parsed after all pet slots are filled because each row finds
                        // its pet by itemID.
                        var accessoryRows = dataRow[106].Split('_');

                        // Loop through arrays to update pet inventory slots
                        for (var i = 0; i < names.Length - 1; i++)
                        {
                            // Get each array value of PetItemData
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petName = names[i].Split(':')[0];
                            // The loop runs names.Length - 1 times, so for names
                            // "Wolf:100,Cat:50," the split gives three entries and slots 0 and 1
                            // are filled; each names entry is "name:price", with the price parsed
                            // from the part after ':'.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.itemID = int.Parse(itemIDs[i]);
                            // The price must be an integer after the ':', or int.Parse throws and
                            // the rest of the load is abandoned.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petPrice = int.Parse(names[i].Split(':')[1]);
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petSkillName = skillInfos[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petSkillTime = float.Parse(skillTimes[i]);
                            // The skill-core column is stored as the skill damage multiplier.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petSkillDamageMultiplier = float.Parse(skillCores[i]);

                            //For active pet slot widget
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetSlotState = PetInventorySlot.SlotState.FULL;

                            // A rarity string that matches none of the six grades leaves petGrade
                            // at whatever value the slot already had.
                            if (rarity[i] == "ONESTAR")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.ONESTAR;
                            }
                            else if (rarity[i] == "TWOSTAR")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.TWOSTAR;
                            }
                            else if (rarity[i] == "THREESTAR")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.THREESTAR;
                            }
                            else if (rarity[i] == "FOURSTAR")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.FOURSTAR;
                            }
                            else if (rarity[i] == "FIVESTAR")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.FIVESTAR;
                            }
                            else if (rarity[i] == "SIXSTAR")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.SIXSTAR;
                            }

                            // Both an empty string and "EMPTY" map to the PVE EMPTY state.
                            if (addState[i] == string.Empty || addState[i] == "EMPTY")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EMPTY;

                            }
                            else if (addState[i] == "UNEQUIPPED")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.UNEQUIPPED;

                            }
                            else if (addState[i] == "EQUIPPED")
                            {
                                // A PVE "EQUIPPED" from the server is first stored as UNEQUIPPED
                                // and becomes EQUIPPED only if an equipment slot already holds the
                                // same itemID; this works because itemID was written at the top of
                                // the loop.
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.UNEQUIPPED;

                                for (int j = 0; j < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; j++)
                                {
                                    if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[j].PetItemData.itemID == PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.itemID)
                                    {
                                        PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EQUIPPED;
                                        break;
                                    }
                                }

                            }

                            // PVP state maps directly from the string with no cross-check against
                            // any equipment list, unlike the PVE state above.
                            if (mainState[i] == string.Empty || mainState[i] == "EMPTY")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVP = PetItem.PetEquipStatusPVP.EMPTY;

                            }
                            else if (mainState[i] == "UNEQUIPPED")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVP = PetItem.PetEquipStatusPVP.UNEQUIPPED;

                            }
                            else if (mainState[i] == "EQUIPPED")
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVP = PetItem.PetEquipStatusPVP.EQUIPPED;

                            }

                            // Empty entries for upgrade level, the exp column, level, required exp
                            // and current exp skip the write, so the slot keeps its previous value
                            // for that field.
                            if (upgradeLevel[i] != string.Empty)
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petStrengthenLevel = int.Parse(upgradeLevel[i]);
                            }
                            if (exp[i] != string.Empty)
                            {
                                // The column read into exp is stored as petMaxStrengthenLevel.
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petMaxStrengthenLevel = int.Parse(exp[i]);
                            }
                            if (levels[i] != string.Empty)
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petLevel = int.Parse(levels[i]);
                            }
                            if (requiredExps[i] != string.Empty)
                            {
                                // The server's required-exp entry only decides whether to write
                                // this field; the value itself comes from
                                // GameInformation.RequiredExp, indexed by the petLevel just
                                // parsed. For a level of 5 it reads RequiredExp[5], so the table
                                // must be longer than the highest level.
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.pveRequiredEXP = GameInformation.RequiredExp[PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petLevel];
                            }
                            if (curExps[i] != string.Empty)
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.pveCurrentEXP = int.Parse(curExps[i]);
                            }

                            // Writes the same itemID that was set at the top of the loop.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.itemID = int.Parse(itemIDs[i]);
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petAttackMin = int.Parse(attackMins[i]);
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petAttackMax = int.Parse(attackMaxs[i]);
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petMaxHP = int.Parse(maxHPs[i]);
                            // Current HP starts at the max HP parsed from the same column, so each
                            // load shows the pet at full health.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petCurHP = int.Parse(maxHPs[i]);
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petDefense = int.Parse(defs[i]);
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petCritRate = float.Parse(crits[i]);
                            // Loyalty and the three strengthen values must be integer strings;
                            // unlike level or exp, an empty entry here throws instead of being
                            // skipped.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petLoyalty = int.Parse(loyalty[i]);
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.strengthenCurrentEXP = int.Parse(strengthenCurExps[i]);
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.strengthenRequiredEXP = int.Parse(strengthenRequiredExps[i]);
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.strengthenEXPGiven = int.Parse(EXPGivens[i]);
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petType = types[i];
                            // An empty movement speed keeps the slot's previous speed instead of
                            // failing.
                            if (!string.IsNullOrEmpty(movementSpeeds[i]))
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petMovementSpeed = float.Parse(movementSpeeds[i]);
                            }

                            // Position 0 marks a non-premium companion, and any other integer
                            // marks a premium one.
                            if (petIntPos[i] == 0)
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.premiumCompanion = false;
                            }
                            else
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.premiumCompanion = true;
                            }

                            // The remaining stats were parsed to floats above, so they are copied
                            // straight across with no per-entry parsing left that could fail.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petAttack1Distance = attack1Distances[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petAttack2Distance = attack2Distances[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petSkillDistance = skillDistances[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petMovementSpeedTimeScale = movementTimeScales[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petAttackSpeedTimeScale = attackTimeScales[i];

                            // Bonuses the companion gives the player: extra HP and HP regen, plus
                            // the HP and HP-regen requirements attached to them.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHpToPlayer = addHpToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHpRegenToPlayer = addHpRegenToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetHpRequiredToPlayer = hpRequiredToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetHpRegenRequiredToPlayer = hpRegenRequiredToPlayer[i];

                            // The same four values as above, for MP.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalMpToPlayer = addMpToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalMpRegenToPlayer = addMpRegenToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetMpRequiredToPlayer = mpRequiredToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetMpRegenRequiredToPlayer = mpRegenRequiredToPlayer[i];

                            // Further player bonuses and effects, followed by the reductions
                            // applied to enemies; each has a matching duration written further
                            // down.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackDamageToPlayer = addAttackDamageToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackSpeedToPlayer = addAttackSpeedToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritDamageToPlayer = addCritDamageToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritRateToPlayer = addCritRateToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalSkillBonusDamageToPlayer = addSkillBonusDamageToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHitRateToPlayer = addHitRateToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDefToPlayer = addDefToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDodgeRateToPlayer = addDodgeRateToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalArmorPointsToPlayer = addArmorPointsToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalReturnDamageToPlayer = addReturnDamageToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalPoisonToPlayer = addPoisonToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalStunToPlayer = addStunToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalFreezeToPlayer = addFreezeToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractDefToEnemy = subDefToEnemy[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractCritRateToEnemy = subCritRateToEnemy[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractCritDamageToEnemy = subCritDamageToEnemy[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractMovementSpeedToEnemy = subMovementSpeedToEnemy[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractAttackSpeedToEnemy = subAttackSpeedToEnemy[i];

                            // Bonuses the companion grants to companions; only some of these, not
                            // the HP bonus, have a duration column.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHpToCompanion = addHpToCompanion[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDefToCompanion = addDefToCompanion[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritRateToCompanion = addCritRateToCompanion[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritDamageToCompanion = addCritDamageToCompanion[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalMovementSpeedToCompanion = addMovementSpeedToCompanion[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackSpeedToCompanion = addAttackSpeedToCompanion[i];


                            // Durations for the effects above, taken from the same index i so they
                            // line up with their effect values.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHpRegenToPlayerDuration = addHpRegenToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalMpRegenToPlayerDuration = addMpRegenToPlayerDurations[i];

                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackDamageToPlayerDuration = addAttackDamageToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackSpeedToPlayerDuration = addAttackSpeedToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritDamageToPlayerDuration = addCritDamageToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritRateToPlayerDuration = addCritRateToPlayerDurations[i];

                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalSkillBonusDamageToPlayerDuration = addSkillBonusDamageToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHitRateToPlayerDuration = addHitRateToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDefToPlayerDuration = addDefToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDodgeRateToPlayerDuration = addDodgeRateToPlayerDurations[i];

                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalArmorPointsToPlayerDuration = addArmorPointsToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalReturnDamageToPlayerDuration = addReturnDamageToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalPoisonToPlayerDuration = addPoisonToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalStunToPlayerDuration = addStunToPlayerDurations[i];

                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalFreezeToPlayerDuration = addFreezeToPlayerDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractDefToEnemyDuration = subDefToEnemyDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractCritRateToEnemyDuration = subCritRateToEnemyDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractCritDamageToEnemyDuration = subCritDamageToEnemyDurations[i];

                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractMovementSpeedToEnemyDuration = subMovementSpeedToEnemyDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractAttackSpeedToEnemyDuration = subAttackSpeedToEnemyDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDefToCompanionDuration = addDefToCompanionDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritRateToCompanionDuration = addCritRateToCompanionDurations[i];

                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritDamageToCompanionDuration = addCritDamageToCompanionDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalMovementSpeedToCompanionDuration = addMovementSpeedToCompanionDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackSpeedToCompanionDuration = addAttackSpeedToCompanionDurations[i];

                            // Each skill flag is only ever set to true here; an entry other than
                            // 1.0 leaves the flag as it already was on the slot's data.
                            if (buffIncludeItself[i] == 1.0f)
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.skillBuffIncludeItself = true;
                            }
                            if (buffIncludeCompanion[i] == 1.0f)
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.skillBuffIncludeCompanion = true;
                            }
                            if (buffIncludePlayer[i] == 1.0f)
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.skillBuffIncludePlayer = true;
                            }
                            if (skillDebuffs[i] == 1.0f)
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.skillDebuff = true;
                            }
                            if (bulletFollowPositions[i] == 1.0f)
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.isBulletSkillFollowPosition = true;
                            }
                            if (skillAOEOnAndOff[i] == 1.0f)
                            {
                                PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.isSkillAOEOnAndOff = true;
                            }
                            // Attack and return-damage bonuses to companions and the enemy attack
                            // reduction come from later columns, 95 to 100, with their durations.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackToCompanion = addAttackToCompanion[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalReturnDamageToCompanion = addReturnDamageToCompanion[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractAttackToEnemy = subAttackToEnemy[i];

                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackToCompanionDuration = addAttackToCompanionDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalReturnDamageToCompanionDuration = addReturnDamageToCompanionDurations[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractAttackToEnemyDuration = subAttackToEnemyDurations[i];

                            // Absorb-damage bonus and its duration come from columns 101 and 102.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAbsorbDamageToPlayer = addAbsorbDamageToPlayer[i];
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAbsorbDamageToPlayerDuration = addAbsorbDamageToPlayerDurations[i];

                            //petMovementSpeedLobby and petMovementSpeedTimeScaleLobby
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetMovementSpeedLobby = movementSpeedsLobby[i];
                            // Lobby speed values are kept apart from the combat speed values set
                            // earlier.
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetMovementSpeedTimescaleLobby = movementTimeScalesLobby[i];

                            //position or order of pets added by user
                            PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petPositionIndex = positionIndexes[i];
                        }

                        // Each accessory row belongs to one companion and holds '@'-separated
                        // fields; inside each field, comma-separated entries line up, one per
                        // accessory worn by that companion.
                        for (var j = 0; j < accessoryRows.Length; j++)
                        {
                            // Skips empty rows, such as the empty piece left when the field ends
                            // with '_'.
                            if (string.IsNullOrEmpty(accessoryRows[j])) { continue; }

                            // Fields are read in a fixed order of 21 by advancing this index, so
                            // the server must send them in exactly this order and count.
                            var fieldIndex = 0;
                            var accessoryFields = accessoryRows[j].Split('@');

                            // The first field is the companion's itemID, used to find its
                            // inventory slot and its equipment slot.
                            var CompanionInventoryID = accessoryFields[fieldIndex++];
                            var AccessoryIDS = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryInventoryIDs = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryItemIDs = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryItemNames = accessoryFields[fieldIndex++].Split(',');
                            var AccessorySellPrices = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryTypes = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryUpgradeLevels = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryUpgradeExperience = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryReqLvl = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryBaseStat = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryBaseValue = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryOptionCounts = accessoryFields[fieldIndex++].Split(',');
                            var AccessorySubStat1 = accessoryFields[fieldIndex++].Split(',');
                            var AccessorySubValue1 = accessoryFields[fieldIndex++].Split(',');
                            var AccessorySubStat2 = accessoryFields[fieldIndex++].Split(',');
                            var AccessorySubValue2 = accessoryFields[fieldIndex++].Split(',');
                            var AccessorySubStat3 = accessoryFields[fieldIndex++].Split(',');
                            var AccessorySubValue3 = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryMaxGrade = accessoryFields[fieldIndex++].Split(',');
                            var AccessoryTryCount = accessoryFields[fieldIndex++].Split(',');

                            //Store companion inventory data to slotdata, child data
                            PetInventorySlot petToCheck = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData.itemID == Int32.Parse(CompanionInventoryID));

                            // Holds the accessory being built for the current k; each id case
                            // below replaces it with a fresh object.
                            AccessoryItem accItem = null;

                            for (int k = 0; k < AccessoryIDS.Length; k++)
                            {
                                // Accessory id "1" is the amulet, "2" is ring 1 and "3" is ring 2;
                                // each case creates a new item on the pet data and points the
                                // slot's matching field at that same item.
                                switch (AccessoryIDS[k])
                                {
                                    case "1":
                                        petToCheck.PetItemData.AmuletData = new AccessoryItem();
                                        accItem = petToCheck.PetItemData.AmuletData;

                                        petToCheck.AmuletData = accItem;

                                        break;
                                    case "2":
                                        petToCheck.PetItemData.Ring1Data = new AccessoryItem();
                                        accItem = petToCheck.PetItemData.Ring1Data;

                                        petToCheck.Ring1Data = accItem;

                                        break;
                                    case "3":
                                        petToCheck.PetItemData.Ring2Data = new AccessoryItem();
                                        accItem = petToCheck.PetItemData.Ring2Data;

                                        petToCheck.Ring2Data = accItem;

                                        break;
                                }

                                // Basic accessory fields are parsed from the k-th entry of each
                                // column; every one must be an integer except the name.
                                accItem.AccessoryType = Int32.Parse(AccessoryTypes[k]);
                                accItem.InventoryID = Int32.Parse(AccessoryInventoryIDs[k]);
                                accItem.ItemId = Int32.Parse(AccessoryItemIDs[k]);
                                accItem.ItemName = AccessoryItemNames[k];
                                accItem.Sell_Price = Int32.Parse(AccessorySellPrices[k]);

                                accItem.ItemUpgradeLevel = Int32.Parse(AccessoryUpgradeLevels[k]);
                                // The grade is the sent max grade plus one, cast to the enum, so a
                                // sent "0" becomes AccessoryGrade value 1.
                                accItem.SetGrade((AccessoryItem.AccessoryGrade)(int.Parse(AccessoryMaxGrade[k]) + 1));
                                accItem.ItemUpgradeExp = Int32.Parse(AccessoryUpgradeExperience[k]);
                                accItem.RequiredLevel = Int32.Parse(AccessoryReqLvl[k]);

                                // The try count is the last field and may be absent or
                                // non-numeric; any exception here, including a missing index, sets
                                // the count to 0 instead of stopping the load.
                                try
                                {
                                    accItem.UpgradeTryCount = Int32.Parse(AccessoryTryCount[k]);
                                }
                                catch
                                {
                                    accItem.UpgradeTryCount = 0;
                                }

                                // The main option uses the base stat id and value, tagged with the
                                // accessory type, and its final argument is true; sub options pass
                                // false.
                                accItem.MainOption = new AccessoryItem.AccessoryOption((int.Parse(AccessoryBaseStat[k])), float.Parse(AccessoryBaseValue[k]), int.Parse(AccessoryTypes[k]), true);

                                // The sub option array is sized from the sent count, and the
                                // switch below fills the stat lists only for counts 1 to 3.
                                accItem.SubOptions = new AccessoryItem.AccessoryOption[Int32.Parse(AccessoryOptionCounts[k])];
                                int[] stats = null;
                                float[] statValue = null;

                                // Sub stats are picked by count: a count of 2 reads stat and value
                                // columns 1 and 2 and ignores column 3.
                                switch (accItem.SubOptions.Length)
                                {
                                    case 1:
                                        stats = new[] { int.Parse(AccessorySubStat1[k]) };
                                        statValue = new[] { float.Parse(AccessorySubValue1[k]) };
                                        break;
                                    case 2:
                                        stats = new[] { int.Parse(AccessorySubStat1[k]), int.Parse(AccessorySubStat2[k]) };
                                        statValue = new[] { float.Parse(AccessorySubValue1[k]), float.Parse(AccessorySubValue2[k]) };
                                        break;
                                    case 3:
                                        stats = new[] { int.Parse(AccessorySubStat1[k]), int.Parse(AccessorySubStat2[k]), int.Parse(AccessorySubStat3[k]) };
                                        statValue = new[] { float.Parse(AccessorySubValue1[k]), float.Parse(AccessorySubValue2[k]), float.Parse(AccessorySubValue3[k]) };
                                        break;
                                }
                                // Builds one sub option per counted stat, pairing stats[l] with
                                // statValue[l] and the accessory type.
                                for (int l = 0; l < Int32.Parse(AccessoryOptionCounts[k]); l++)
                                {
                                    accItem.SubOptions[l] = new AccessoryItem.AccessoryOption(stats[l], statValue[l], int.Parse(AccessoryTypes[k]), false);

                                }

                                // Points the slot's field for this accessory id at the finished
                                // item.
                                switch (AccessoryIDS[k])
                                {
                                    case "1":
                                        petToCheck.AmuletData = accItem;

                                        break;
                                    case "2":
                                        petToCheck.Ring1Data = accItem;

                                        break;
                                    case "3":
                                        petToCheck.Ring2Data = accItem;

                                        break;
                                }

                            }

                            // Finds the PVE equipment slot holding the same companion, if any; -1
                            // means the companion is not equipped.
                            int petCounter = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.FindIndex(x => x.PetItemData.itemID == Int32.Parse(CompanionInventoryID));

                            if (petCounter != -1)
                            {
                                // The equipment slot takes the inventory slot's pet data, so the
                                // equipped view reflects the accessories just loaded.
                                PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[petCounter].PetItemData = petToCheck.PetItemData;
                            }
                        }
                    }

                    // Runs on both success and failure flags: each equipment slot marked EQUIPPED
                    // for PVE sets the inventory pet with the same itemID to EQUIPPED, covering
                    // pets the per-pet check above did not match.
                    for (int petEquipCounter = 0; petEquipCounter < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; petEquipCounter++)
                    {
                        if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[petEquipCounter].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED)
                        {
                            // Find must return a slot for each equipped itemID, since the status
                            // is written straight onto the result.
                            PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData.itemID.Equals(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[petEquipCounter].PetItemData.itemID)).PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EQUIPPED;
                        }
                    }


                    // Marks that the pet inventory has been loaded at least once, and stays set
                    // for later code that checks it.
                    PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = true;

                    // The inventory view is rebuilt only when its panel is the active screen;
                    // otherwise the data is updated without touching the UI.
                    if (UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") != null)
                    {
                        PetInventoryDataHandler.Instance.InitializePetInventory(false, false);
                    }

                    // Sorting comes last so it sees the final slot states and equip flags set
                    // above.
                    PetInventoryDataHandler.Instance.SortPetDataHandler();

                }
            }
        }

    }
}
