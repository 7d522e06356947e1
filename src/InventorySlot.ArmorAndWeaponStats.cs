/*
 * Fetches the server-side stats for the armor or weapon in the inventory screen's current slot and
 * writes them into the matching entry of InventoryDataHandler. It then opens the item detail view
 * that fits whichever blacksmith or equipment screen is active. Each coroutine shows a loading
 * window, posts a form keyed by user, character, one-based slot number, grade and an MD5 code
 * built from timerLoadingScreen.key_val, and waits for the reply. A request error restarts the
 * same coroutine, and a reply of "2" ends in an error panel. Any other reply is split on commas
 * into fixed stat fields followed by name and value pairs whose count depends on the item grade,
 * after which DisplayNextStat runs and a detail-panel branch closes the loading window. Both
 * coroutines need the inventory screen to be active with CurrentSlot set, since they read it
 * directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;
public partial class InventorySlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Coroutine for an armor slot, so it must run through StartCoroutine. The stats it parses are
    /// written to InventoryDataHandler.Instance.ArmorInventorySlot at the current slot's index.
    /// This component's own armorItemData is read separately at the end for DisplayNextStat.
    /// </summary>
    public IEnumerator DisplayInventoryArmorStats()
    {
        // Shows the loading window only when it is not already active, so a retry run started
        // after a failed request reuses the window already on screen instead of opening another.
        if(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
        }
        // All five screen lookups happen once, before the request, so the panel chosen at the end
        // follows which screens were active when this run started. The upgrade slot states,
        // though, are read only at the end. Any screen that is not active comes out of the as-cast
        // as null.
        InventorySystemScreen inventoryScreen = (UIScreenManager.Instance.GetActiveScreen ("InventorySystemPanel") as InventorySystemScreen);
        EquipmentScreen equipmentScreen = (UIScreenManager.Instance.GetActiveScreen ("EquipmentPanel") as EquipmentScreen);
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = (UIScreenManager.Instance.GetActiveScreen ("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen);
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = (UIScreenManager.Instance.GetActiveScreen ("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen);
        BlacksmithSocketingScreen blackSmithSocketingScreen = (UIScreenManager.Instance.GetActiveScreen ("BlacksmithSocketingPanel") as BlacksmithSocketingScreen);

        // The request code is the MD5 of user id, character number and this passcode, concatenated
        // as strings in that order. Any change to the order or the parts yields a different hash.
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);

        string load_armor_stats_Url = "https://www.game-server.example/DatabasePhp/LoadPlayer_V2/PlayerArmor/LoadPlayer_Armor_Stats_PerTouch.php";

        WWWForm Armor_Stats_Form = new WWWForm ();
        Armor_Stats_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
        Armor_Stats_Form.AddField ("chargen", GameInformation.CharacterPlayer);
        // Slots go out one-based: slotIndex 0 is sent as slot 1, while the reply is stored back at
        // the zero-based slotIndex.
        Armor_Stats_Form.AddField ("slot", inventoryScreen.CurrentSlot.slotIndex + 1);
        // The grade is sent as the enum's name text produced by ToString.
        Armor_Stats_Form.AddField ("grade", inventoryScreen.CurrentSlot.ArmorItemData.itemGrade.ToString ());
        Armor_Stats_Form.AddField ("codec", code);

        WWW load_amor_stat_post = new WWW (load_armor_stats_Url, Armor_Stats_Form);
        yield return load_amor_stat_post.Get;
        // On any request error the coroutine starts a fresh copy of itself, waits for it to finish
        // and then stops. The whole flow, including the code hash and the screen lookups,
        // therefore repeats until a request comes back without an error, and nothing counts the
        // attempts.
        if(load_amor_stat_post.error != null){
            yield return StartCoroutine (DisplayInventoryArmorStats ());
            yield break;
        }else{
            // A reply of exactly "2" is handled as a rejected code. The loading window is closed
            // first, then the error panel is shown and given its message, and the coroutine stops
            // before the detail-panel step.
            if (load_amor_stat_post.text == "2") {
                LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
                if(screen != null)
                {
                    screen.OnBack();
                }
                UIScreenManager.Instance.Show ("DynamicErrorPanel");
                // The error panel is fetched by name right after Show, so this relies on Show
                // making it the active screen under that name.
                DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage ("Invalid Code");
                yield break;
            }else{
                // Armor replies carry seven fixed fields: defValue at 0, bonus one and two stats
                // at 1 and 2, currentExp at 3, expGiven at 4, requiredExp at 5 and
                // itemMaxUpgradeLevel at 6, with name and value pairs from index 7. An empty fixed
                // field leaves the stored value unchanged, and a reply shorter than the indexes
                // read makes the array access throw.
                string[] GetArmorStats = load_amor_stat_post.text.Split (',');

                // For example, the reply 150,,,40,5,200,10 sets defValue to 150 and leaves both
                // bonus stats unchanged because fields 1 and 2 are empty. It then sets currentExp
                // 40, expGiven 5, requiredExp 200 and itemMaxUpgradeLevel 10.
                if (GetArmorStats [0] != string.Empty) {
                    InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.defValue = int.Parse (GetArmorStats [0]);
                }
                if (GetArmorStats [1] != string.Empty) {
                    InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneStat = float.Parse (GetArmorStats [1]);
                }
                if (GetArmorStats [2] != string.Empty) {
                    InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusTwoStat = float.Parse (GetArmorStats [2]);
                }

                if (GetArmorStats [3] != string.Empty) {
                    InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.currentExp = int.Parse (GetArmorStats [3]);
                }
                if (GetArmorStats [4] != string.Empty) {
                    InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.expGiven = int.Parse (GetArmorStats [4]);
                }
                if (GetArmorStats [5] != string.Empty) {
                    InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.requiredExp = int.Parse (GetArmorStats [5]);
                }
                if (GetArmorStats [6] != string.Empty) {
                    InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.itemMaxUpgradeLevel = int.Parse (GetArmorStats [6]);                
                }

                // The grade decides how many bonus pairs are read: two-star reads 7 and 8,
                // three-star up to 10, four-star up to 12, five-star up to 14 and six-star up to
                // 16, so a six-star reply needs 17 fields. Bonus stats already set from fields 1
                // and 2 are overwritten here when a pair is read. Grades not listed read only the
                // fixed fields.
                if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR) {
                    // Unlike the higher grades, the two-star pair is written without checking
                    // field 7, so an empty name is stored as empty and field 8 must parse as a
                    // float.
                    InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneName = GetArmorStats [7];
                    InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneStat = float.Parse (GetArmorStats [8]);
                } else if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR) {
                    // For three stars and up, an empty field 7 skips every pair, leaving all bonus
                    // names, and the stats from fields 1 and 2, as they were. A non-empty field 7
                    // means every pair for the grade is read.
                    if (GetArmorStats [7] != string.Empty) {
                        // For example, a three-star reply ending in ,Crit,1.5,Dodge,2 sets
                        // bonusOneName to Crit with stat 1.5 and bonusTwoName to Dodge with stat
                        // 2.
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneName = GetArmorStats [7];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneStat = float.Parse (GetArmorStats [8]);
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusTwoName = GetArmorStats [9];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusTwoStat = float.Parse (GetArmorStats [10]);
                    }
                } else if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR) {
                    if (GetArmorStats [7] != string.Empty) {
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneName = GetArmorStats [7];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneStat = float.Parse (GetArmorStats [8]);
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusTwoName = GetArmorStats [9];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusTwoStat = float.Parse (GetArmorStats [10]);
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusThreeName = GetArmorStats [11];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusThreeStat = float.Parse (GetArmorStats [12]);
                    }
                } else if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR) {
                    if (GetArmorStats [7] != string.Empty) {
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneName = GetArmorStats [7];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneStat = float.Parse (GetArmorStats [8]);
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusTwoName = GetArmorStats [9];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusTwoStat = float.Parse (GetArmorStats [10]);
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusThreeName = GetArmorStats [11];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusThreeStat = float.Parse (GetArmorStats [12]);
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusFourName = GetArmorStats [13];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusFourStat = float.Parse (GetArmorStats [14]);
                    }
                } else if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR) {
                    if (GetArmorStats [7] != string.Empty) {
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneName = GetArmorStats [7];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusOneStat = float.Parse (GetArmorStats [8]);
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusTwoName = GetArmorStats [9];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusTwoStat = float.Parse (GetArmorStats [10]);
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusThreeName = GetArmorStats [11];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusThreeStat = float.Parse (GetArmorStats [12]);
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusFourName = GetArmorStats [13];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusFourStat = float.Parse (GetArmorStats [14]);
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusFiveName = GetArmorStats [15];
                        InventoryDataHandler.Instance.ArmorInventorySlot [inventoryScreen.CurrentSlot.slotIndex].ArmorItemData.bonusFiveStat = float.Parse (GetArmorStats [16]);
                    }
                }

                // Runs DisplayNextStat with defence, zero for both attack values, the upgrade
                // level and "Armor", all taken from this component's armorItemData. It waits for
                // that coroutine to finish before a panel is chosen.
                yield return StartCoroutine (DisplayNextStat (armorItemData.defValue, 0, 0, armorItemData.itemUpgradeLevel, "Armor"));
            }
        }
        // Chooses one detail panel by priority: the upgrade screen with an empty upgrade slot,
        // then the advance screen with an empty slot, then any socketing screen, then the
        // equipment screen when neither upgrade nor advance screen was found. For example, with
        // the upgrade screen active and its slot filled, no branch matches, since the last one
        // also needs the upgrade screen absent, and the loading window stays open.
        if (blacksmithUpgradeEquipmentScreen != null && blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.EMPTY) {
            UIScreenManager.Instance.Show ("BlacksmithUpgradeInventoryItemDetailPanel");
            LoadingWindowScreen screenDetails = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if (screenDetails != null) {
                screenDetails.OnBack ();
            }
        } else if (blacksmithAdvanceScreen != null && blacksmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.EMPTY) {
            UIScreenManager.Instance.Show ("BlacksmithAdvanceInventoryItemDetailPanel");
            LoadingWindowScreen screenDetails = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if (screenDetails != null) {
                screenDetails.OnBack ();
            }
        } else if (blackSmithSocketingScreen != null) {
            // The socketing panel is shown whenever that screen was active, with no slot-state
            // check, unlike the two branches above.
            UIScreenManager.Instance.Show ("BlacksmithSocketingInventoryItemDetailPanel");
            LoadingWindowScreen screenDetails = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if (screenDetails != null) {
                screenDetails.OnBack ();
            }
        } else if (equipmentScreen != null && blacksmithAdvanceScreen == null && blacksmithUpgradeEquipmentScreen == null) {
            // The equipment case opens the detail window through the inventory screen instead of
            // showing a named panel.
            inventoryScreen.ShowItemDetailWindow ();
            LoadingWindowScreen screenDetails = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if (screenDetails != null) {
                screenDetails.OnBack ();
            }
        }
    }
    /// <summary>
    /// Weapon counterpart of the armor coroutine, with the same request flow and panel choice. It
    /// reads the weapon slot's grade and writes to
    /// InventoryDataHandler.Instance.WeaponInventorySlot. Its replies carry one more fixed field,
    /// so every bonus pair index is one higher than on the armor path.
    /// </summary>
    public IEnumerator DisplayInventoryWeaponStats()
    {
        // Shows the loading window unless one is already active, so the retry below does not stack
        // a second window.
        if(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
        }
        // Screens are captured before the request, and the panel choice at the end uses these
        // references. The upgrade slot states are read only at that point.
        InventorySystemScreen inventoryScreen = (UIScreenManager.Instance.GetActiveScreen ("InventorySystemPanel") as InventorySystemScreen);
        EquipmentScreen equipmentScreen = (UIScreenManager.Instance.GetActiveScreen ("EquipmentPanel") as EquipmentScreen);
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = (UIScreenManager.Instance.GetActiveScreen ("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen);
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = (UIScreenManager.Instance.GetActiveScreen ("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen);
        BlacksmithSocketingScreen blackSmithSocketingScreen = (UIScreenManager.Instance.GetActiveScreen ("BlacksmithSocketingPanel") as BlacksmithSocketingScreen);

        // The codec is the MD5 of user id, character number and passcode joined in that order, and
        // it is computed anew on each retry run.
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);

        string load_weapon_stats_Url = "https://www.game-server.example/DatabasePhp/LoadPlayer_V2/PlayerWeapon/LoadPlayer_Weapon_Stats_PerTouch.php";

        WWWForm Weapon_Stats_Form = new WWWForm ();
        Weapon_Stats_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
        Weapon_Stats_Form.AddField ("chargen", GameInformation.CharacterPlayer);
        // The slot number goes out one-based, and the reply is written back at the zero-based
        // slotIndex.
        Weapon_Stats_Form.AddField ("slot", inventoryScreen.CurrentSlot.slotIndex + 1);
        Weapon_Stats_Form.AddField ("grade", inventoryScreen.CurrentSlot.WeaponItemData.itemGrade.ToString ());
        Weapon_Stats_Form.AddField ("codec", code);

        WWW load_weapon_stat_post = new WWW (load_weapon_stats_Url, Weapon_Stats_Form);
        yield return load_weapon_stat_post.Get;
        // A request error restarts this coroutine, waits for the new run and then stops. With no
        // attempt limit, this repeats until a request succeeds.
        if(load_weapon_stat_post.error != null){
            yield return StartCoroutine (DisplayInventoryWeaponStats ());
            yield break;
        }else{
            // Exactly "2" means a rejected code: the loading window is closed, the error panel is
            // shown with its message, and the panel choice is skipped.
            if (load_weapon_stat_post.text == "2") {
                LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
                if(screen != null)
                {
                    screen.OnBack();
                }
                UIScreenManager.Instance.Show ("DynamicErrorPanel");
                DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage ("Invalid Code");
                yield break;
            }else{
                // Weapon replies carry eight fixed fields: attackMinValue at 0, attackMaxValue at
                // 1, bonus one and two stats at 2 and 3, currentExp at 4, expGiven at 5,
                // requiredExp at 6 and itemMaxUpgradeLevel at 7. Empty fields keep the stored
                // values, while int.Parse and float.Parse throw on non-numeric text.
                string[] GetWeaponStats = load_weapon_stat_post.text.Split (',');

                // For example, 30,45,,,0,5,120,10 sets the attack range to 30 through 45 and keeps
                // both bonus stats. It then sets currentExp 0, expGiven 5, requiredExp 120 and
                // itemMaxUpgradeLevel 10.
                if (GetWeaponStats [0] != string.Empty) {
                    InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.attackMinValue = int.Parse (GetWeaponStats [0]);
                }
                if (GetWeaponStats [1] != string.Empty) {
                    InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.attackMaxValue = int.Parse (GetWeaponStats [1]);
                }
                if (GetWeaponStats [2] != string.Empty) {
                    InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneStat = float.Parse (GetWeaponStats [2]);
                }
                if (GetWeaponStats [3] != string.Empty) {
                    InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusTwoStat = float.Parse (GetWeaponStats [3]);
                }

                if (GetWeaponStats [4] != string.Empty) {
                    InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.currentExp = int.Parse (GetWeaponStats [4]);
                }
                if (GetWeaponStats [5] != string.Empty) {
                    InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.expGiven = int.Parse (GetWeaponStats [5]);
                }
                if (GetWeaponStats [6] != string.Empty) {
                    InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.requiredExp = int.Parse (GetWeaponStats [6]);
                }
                if (GetWeaponStats [7] != string.Empty) {
                    InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.itemMaxUpgradeLevel = int.Parse (GetWeaponStats [7]);                
                }

                // Bonus pairs start at index 8: two-star reads 8 and 9, three-star up to 11,
                // four-star up to 13, five-star up to 15 and six-star up to 17, so a six-star
                // weapon reply needs 18 fields. Other grades read no pairs.
                if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR) {
                    // The two-star pair is written whether or not field 8 is empty, while the
                    // higher grades skip every pair when field 8 is empty.
                    InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneName = GetWeaponStats [8];
                    InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneStat = float.Parse (GetWeaponStats [9]);
                } else if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR) {
                    // A non-empty name at 8 reads both pairs, and an empty one keeps the old names
                    // and the stats taken from fields 2 and 3.
                    if (GetWeaponStats [8] != string.Empty) {
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneName = GetWeaponStats [8];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneStat = float.Parse (GetWeaponStats [9]);
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusTwoName = GetWeaponStats [10];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusTwoStat = float.Parse (GetWeaponStats [11]);
                    }
                } else if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR) {
                    if (GetWeaponStats [8] != string.Empty) {
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneName = GetWeaponStats [8];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneStat = float.Parse (GetWeaponStats [9]);
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusTwoName = GetWeaponStats [10];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusTwoStat = float.Parse (GetWeaponStats [11]);
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusThreeName = GetWeaponStats [12];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusThreeStat = float.Parse (GetWeaponStats [13]);
                    }
                } else if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR) {
                    if (GetWeaponStats [8] != string.Empty) {
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneName = GetWeaponStats [8];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneStat = float.Parse (GetWeaponStats [9]);
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusTwoName = GetWeaponStats [10];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusTwoStat = float.Parse (GetWeaponStats [11]);
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusThreeName = GetWeaponStats [12];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusThreeStat = float.Parse (GetWeaponStats [13]);
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusFourName = GetWeaponStats [14];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusFourStat = float.Parse (GetWeaponStats [15]);
                    }
                } else if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR) {
                    if (GetWeaponStats [8] != string.Empty) {
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneName = GetWeaponStats [8];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusOneStat = float.Parse (GetWeaponStats [9]);
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusTwoName = GetWeaponStats [10];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusTwoStat = float.Parse (GetWeaponStats [11]);
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusThreeName = GetWeaponStats [12];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusThreeStat = float.Parse (GetWeaponStats [13]);
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusFourName = GetWeaponStats [14];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusFourStat = float.Parse (GetWeaponStats [15]);
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusFiveName = GetWeaponStats [16];
                        InventoryDataHandler.Instance.WeaponInventorySlot [inventoryScreen.CurrentSlot.slotIndex].WeaponItemData.bonusFiveStat = float.Parse (GetWeaponStats [17]);
                    }
                }

                // Passes zero defence with the attack min and max and the upgrade level from this
                // component's weaponItemData. The panel choice below waits until DisplayNextStat
                // finishes.
                yield return StartCoroutine (DisplayNextStat (0, weaponItemData.attackMinValue, weaponItemData.attackMaxValue, weaponItemData.itemUpgradeLevel, "Weapon"));
            }
        }
        // Uses the same priority as the armor path: upgrade screen with an empty slot, advance
        // screen with an empty slot, socketing screen, then the equipment screen alone. For
        // instance, an advance screen with a filled slot matches nothing and leaves the loading
        // window up.
        if (blacksmithUpgradeEquipmentScreen != null && blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.EMPTY) {
            UIScreenManager.Instance.Show ("BlacksmithUpgradeInventoryItemDetailPanel");
            LoadingWindowScreen screenDetails = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if (screenDetails != null) {
                screenDetails.OnBack ();
            }
        } else if (blacksmithAdvanceScreen != null && blacksmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.EMPTY) {
            UIScreenManager.Instance.Show ("BlacksmithAdvanceInventoryItemDetailPanel");
            LoadingWindowScreen screenDetails = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if (screenDetails != null) {
                screenDetails.OnBack ();
            }
        } else if (blackSmithSocketingScreen != null) {
            // As on the armor path, the socketing branch ignores any slot state and only needs
            // that screen to have been active.
            UIScreenManager.Instance.Show ("BlacksmithSocketingInventoryItemDetailPanel");
            LoadingWindowScreen screenDetails = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if (screenDetails != null) {
                screenDetails.OnBack ();
            }
        } else if (equipmentScreen != null && blacksmithAdvanceScreen == null && blacksmithUpgradeEquipmentScreen == null) {
            // The equipment-only case opens the detail window through the inventory screen.
            inventoryScreen.ShowItemDetailWindow ();
            LoadingWindowScreen screenDetails = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if (screenDetails != null) {
                screenDetails.OnBack ();
            }
        }
    }
}
