/*
 * Handles the server calls for the forest stage loop and for the block list. Each coroutine builds
 * a form from the player's identity fields, posts it with WWW and reads back a plain delimited
 * reply or a JSON one. In OLDForest, DropZone fetches the loot, then waits on StageClear to post
 * the run statistics before it parses the drops, shows the drop panel and passes the list to its
 * caller. MonsterSpawn, PlayerLevelUP and Revive each make one request and write the reply into
 * GameInformation or other shared singletons; most transport errors restart the same coroutine
 * with the same arguments. renewFriend sends its three calls through WWWUtility.CreateWWW, whose
 * callback parses the JSON, acts on success and returns either an exception or null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;

public static partial class ServerFunction {

    #region OLDFOREST
    public partial class OLDForest : Forest_Instance
    {
        /// <summary>
        /// The loot reply must hold two '-' separated sections. The first is a comma list: a drop
        /// count, then up to six groups of four fields each (name, asset type, grade, required
        /// level). The second holds four free-slot counts. The stage-clear report runs in the
        /// middle of this method, after the loot arrives and before it is parsed.
        /// </summary>
        public override IEnumerator DropZone(int curStage, int soloPlay, int Pet3StarCount, int doesAttack, int doesUsedSkill, int stageRank, int runTime, Action<List<DropItem>> action)
        {
            string passcode = timerLoadingScreen.key_val;
            // The hash input is the user id, then the character value as text, then
            // timerLoadingScreen.key_val, joined in that order. Every OLDForest request builds it
            // the same way and sends it as the "codec" field.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string getDropStage_Url = "https://www.gameserver.example/DatabasePhp/Generate_Items/DropSystem/DropZone.php";
            WWWForm DropForm = new WWWForm();
            DropForm.AddField("idnum", GameInformation.UserIDRandNumber);
            DropForm.AddField("chargen", GameInformation.CharacterPlayer);
            DropForm.AddField("stage", curStage);
            DropForm.AddField("codec", code);
            WWW getDrop_post = new WWW(getDropStage_Url, DropForm);
            // Yielding the WWW object suspends the coroutine until the request finishes, whether
            // it succeeded or failed.
            yield return getDrop_post;
            if (getDrop_post.error != null)
            {
                // On a transport error a fresh DropZone starts with the same arguments and this
                // one ends. The new coroutine is started but not yielded on, so a caller that
                // waits on this DropZone resumes at once, and action is then called from the retry
                // instead.
                ServerFunction.StartCoroutine(DropZone(curStage, soloPlay, Pet3StarCount, doesAttack,
                                                        doesUsedSkill, stageRank, runTime, action));
                yield break;
            }
            // Closes the loading window if one is showing. LoadingWindowPanel2 is also opened by
            // StageClear and PlayerLevelUP.
            if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
            {
                LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loadingWindowScreen != null)
                {
                    loadingWindowScreen.OnBack();
                }
            }
            // Flags a finish below ten percent health, using the rounded percentage. With CurHp 45
            // of 500 the ratio 0.09 gives 9, so the flag is 1. With 48 of 500, 9.6 rounds to 10
            // and the flag stays 0.
            int isHpLess10Perc = 0;
            if (Mathf.RoundToInt(GameInformation.CurHp / GameInformation.MaxHp * 100f) < 10)
                isHpLess10Perc = 1;

            int stageClearHPremaining = 0;
            // The same rounded percentage, sent to StageClear as curHPperc. 45 of 500 gives 9.
            stageClearHPremaining = Mathf.RoundToInt((GameInformation.CurHp / GameInformation.MaxHp) * 100f);
            // The loot is parsed only after this coroutine finishes. StageClear posts the
            // achievement data and may update level, experience and gold. If that post fails, it
            // hands off to ReConAchievements and returns, and the parsing below still runs.
            yield return CoroutineHandler.Instance.StartCoroutine(StageClear(curStage, soloPlay, isHpLess10Perc, Pet3StarCount, doesAttack, doesUsedSkill, stageClearHPremaining, stageRank, runTime));
            try
            {
                List<DropItem> Drops = new List<DropItem>();
                // This flag is cleared on every call, even when the reply holds no drops.
                SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = false;
                // A reply with no '-' leaves SplitArray with one element, so reading SplitArray[1]
                // throws. The catch block then shows the error panel, and action is never called.
                string[] SplitArray = getDrop_post.text.Split(new char[] { '-' });

                string[] LootData = SplitArray[0].Split(new char[] { ',' });
                string[] ArmorSlotLeft = SplitArray[1].Split(new char[] { ',' });
                int DropCount;
                int i;
                // If the count is not numeric, the loop is skipped, but the drop panel is still
                // shown and action still gets an empty list.
                if (int.TryParse(LootData[0], out DropCount))
                {
                    if (DropCount > 0)
                    {
                        // Each pass adds a placeholder and, for i from 0 to 5, fills it from
                        // LootData fields 4*i+1 to 4*i+4. For example, i = 2 reads fields 9 to 12.
                        for (i = 0; i < DropCount; i++)
                        {

							// New entries start with an empty name and grade EMPTY. Any field the
							// branches below do not set keeps these values.
							DropItem drop = new DropItem("", DropItem.Grade.EMPTY, 0, 1);
                            Drops.Add(drop);
                            if (i == 0)
                            {
                                // A name field of "0" marks the end of the list. The placeholder
                                // just added is removed and the loop stops, so Drops holds fewer
                                // entries than DropCount.
                                if (LootData[1] == "0")
                                {
                                    Drops.RemoveAt(i);
                                    break;
                                }
                                Drops[i].dropName = LootData[1];
                                // int.Parse throws on text that is not an integer. The whole drop
                                // list is then lost: the catch shows the error panel instead of
                                // calling action.
                                Drops[i].assetType = (int.Parse(LootData[2]));
                                // Grade text "1" to "6" maps to ONESTAR through SIXSTAR. Any other
                                // text leaves the placeholder's EMPTY grade in place.
                                if (LootData[3] == "1")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.ONESTAR;
                                }
                                else if (LootData[3] == "2")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.TWOSTAR;
                                }
                                else if (LootData[3] == "3")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.THREESTAR;
                                }
                                else if (LootData[3] == "4")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FOURSTAR;
                                }
                                else if (LootData[3] == "5")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FIVESTAR;
                                }
                                else if (LootData[3] == "6")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.SIXSTAR;
                                }
                                Drops[i].requiredLevel = (int.Parse(LootData[4]));

                                // isGold receives the name and required level of each parsed drop.
                                // Nothing here reads a result from it.
                                isGold(Drops[i].dropName, Drops[i].requiredLevel);
                            }
                            if (i == 1)
                            {
                                // Second drop: fields 5 to 8, with the same layout and the same
                                // "0" stop rule as the first.
                                if (LootData[5] == "0")
                                {
                                    Drops.RemoveAt(i);
                                    break;
                                }
                                Drops[i].dropName = LootData[5];
                                Drops[i].assetType = (int.Parse(LootData[6]));
                                if (LootData[7] == "1")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.ONESTAR;
                                }
                                else if (LootData[7] == "2")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.TWOSTAR;
                                }
                                else if (LootData[7] == "3")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.THREESTAR;
                                }
                                else if (LootData[7] == "4")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FOURSTAR;
                                }
                                else if (LootData[7] == "5")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FIVESTAR;
                                }
                                else if (LootData[7] == "6")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.SIXSTAR;
                                }
                                Drops[i].requiredLevel = (int.Parse(LootData[8]));
                                isGold(Drops[i].dropName, Drops[i].requiredLevel);
                            }
                            if (i == 2)
                            {
                                // Third drop: fields 9 to 12.
                                if (LootData[9] == "0")
                                {
                                    Drops.RemoveAt(i);
                                    break;
                                }
                                Drops[i].dropName = LootData[9];
                                Drops[i].assetType = (int.Parse(LootData[10]));
                                if (LootData[11] == "1")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.ONESTAR;
                                }
                                else if (LootData[11] == "2")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.TWOSTAR;
                                }
                                else if (LootData[11] == "3")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.THREESTAR;
                                }
                                else if (LootData[11] == "4")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FOURSTAR;
                                }
                                else if (LootData[11] == "5")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FIVESTAR;
                                }
                                else if (LootData[11] == "6")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.SIXSTAR;
                                }
                                Drops[i].requiredLevel = (int.Parse(LootData[12]));
                                isGold(Drops[i].dropName, Drops[i].requiredLevel);
                            }
                            if (i == 3)
                            {
                                // Fourth drop: fields 13 to 16.
                                if (LootData[13] == "0")
                                {
                                    Drops.RemoveAt(i);
                                    break;
                                }
                                Drops[i].dropName = LootData[13];
                                Drops[i].assetType = (int.Parse(LootData[14]));
                                if (LootData[15] == "1")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.ONESTAR;
                                }
                                else if (LootData[15] == "2")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.TWOSTAR;
                                }
                                else if (LootData[15] == "3")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.THREESTAR;
                                }
                                else if (LootData[15] == "4")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FOURSTAR;
                                }
                                else if (LootData[15] == "5")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FIVESTAR;
                                }
                                else if (LootData[15] == "6")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.SIXSTAR;
                                }
                                Drops[i].requiredLevel = (int.Parse(LootData[16]));
                                isGold(Drops[i].dropName, Drops[i].requiredLevel);
                            }
                            if (i == 4)
                            {
                                // Fifth drop: fields 17 to 20.
                                if (LootData[17] == "0")
                                {
                                    Drops.RemoveAt(i);
                                    break;
                                }
                                Drops[i].dropName = LootData[17];
                                Drops[i].assetType = (int.Parse(LootData[18]));
                                if (LootData[19] == "1")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.ONESTAR;
                                }
                                else if (LootData[19] == "2")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.TWOSTAR;
                                }
                                else if (LootData[19] == "3")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.THREESTAR;
                                }
                                else if (LootData[19] == "4")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FOURSTAR;
                                }
                                else if (LootData[19] == "5")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FIVESTAR;
                                }
                                else if (LootData[19] == "6")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.SIXSTAR;
                                }
                                Drops[i].requiredLevel = (int.Parse(LootData[20]));
                                isGold(Drops[i].dropName, Drops[i].requiredLevel);
                            }
                            if (i == 5)
                            {
                                // Sixth drop: fields 21 to 24, the last group this loop reads.
                                if (LootData[21] == "0")
                                {
                                    Drops.RemoveAt(i);
                                    break;
                                }
                                Drops[i].dropName = LootData[21];
                                Drops[i].assetType = (int.Parse(LootData[22]));
                                if (LootData[23] == "1")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.ONESTAR;
                                }
                                else if (LootData[23] == "2")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.TWOSTAR;
                                }
                                else if (LootData[23] == "3")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.THREESTAR;
                                }
                                else if (LootData[23] == "4")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FOURSTAR;
                                }
                                else if (LootData[23] == "5")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.FIVESTAR;
                                }
                                else if (LootData[23] == "6")
                                {
                                    Drops[i].dropGrade = DropItem.Grade.SIXSTAR;
                                }

                                Drops[i].requiredLevel = (int.Parse(LootData[24]));
                                isGold(Drops[i].dropName, Drops[i].requiredLevel);
                            }
                        }

                    }
                }

                // The panel is shown first so that GetActiveScreen can return it on the next line.
                // The cast result is then used without a null check.
                UIScreenManager.Instance.Show("DropSystemPanel", "", -1);
                DropSystemScreen dropSystem = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
                // ArmorSlotLeft comes from the second '-' section. Its four entries map, in order,
                // to armor, weapon, companion and item free slots. If any entry is missing or not
                // numeric, the call throws into the catch.
                dropSystem.armorInventorySlotLeft = int.Parse(ArmorSlotLeft[0]);
                dropSystem.weaponInventorySlotLeft = int.Parse(ArmorSlotLeft[1]);
                dropSystem.companionInventorySlotLeft = int.Parse(ArmorSlotLeft[2]);
                dropSystem.itemInventorySlotLeft = int.Parse(ArmorSlotLeft[3]);
                dropSystem.InitializeDrop();
                // The tutorial-done notification fires only on the first drop screen, when
                // IsForestTutorialDones is still false. The flag is set before the notification
                // starts.
                if (!GameInformation.IsForestTutorialDones)
                {
                    GameInformation.IsForestTutorialDones = true;
                    AchievementNotification.achievementNotification.StartDoneTutorial(2, false);
                }
                // The caller gets the list only after the panel is initialized. Any exception
                // earlier in the try skips this call.
                action(Drops);
            }
            catch (Exception e)
            {
                // Parse failures show the exception's stack trace in the error panel.
                UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);
                DynamicErrorScreen dymErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dymErrorScreen.InitializeMessage(e.StackTrace);
            }
        }

        /// <summary>
        /// Fetches the monster spawn data for a stage and passes it on as '@'-separated pieces.
        /// Unlike DropZone, a failed request is retried inside this coroutine, so a caller that
        /// yields on it waits until some attempt succeeds.
        /// </summary>
        public override IEnumerator MonsterSpawn(int stage, Action<string[]> action)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            // The path under the base address is chosen by ForestGenerator.SelectMonsterURL from
            // the same stage value.
            string Load_Spawn_Data_Url = "https://www.gameserver.example/DatabasePhp/" + ForestGenerator.SelectMonsterURL(stage);
            WWWForm Spawn_Monsters_Data_Form = new WWWForm();
            Spawn_Monsters_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Spawn_Monsters_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            // The server gets one more than the value given to SelectMonsterURL. A stage of 0
            // sends 1.
            Spawn_Monsters_Data_Form.AddField("stage", stage + 1);
            Spawn_Monsters_Data_Form.AddField("codec", code);

            WWW Load_Spawn_Data_post = new WWW(Load_Spawn_Data_Url, Spawn_Monsters_Data_Form);
            yield return Load_Spawn_Data_post;
            if (Load_Spawn_Data_post.error != null)
            {
                // A network error retries after a pause, so the spawn data still comes.
                yield return new WaitForSeconds(3f);
                // The retry is yielded on, so action runs once, from whichever attempt succeeds
                // first.
                yield return ServerFunction.StartCoroutine(MonsterSpawn(stage, action));
                yield break;
            }
            // String.Split gives one array entry per '@' piece. An empty reply gives a one-element
            // array holding an empty string.
            action(Load_Spawn_Data_post.text.Split(new char[] { '@' }));
        }

        /// <summary>
        /// Reports a level-up and loads the new base stats and skill points. charLevelholder is the
        /// level before the level-up and is forwarded to chat as "beforelevel".
        /// </summary>
        public override IEnumerator PlayerLevelUP(int charLevelholder)
        {
            // When either connection-stop flag is set, the method returns before showing the
            // loading window or sending anything.
            if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
                yield break;

            UIScreenManager.Instance.Show("LoadingWindowPanel2", "", -1);
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string PlayerLevelUP_Url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Player_BasicInfo/Player_Levelup.php";
            WWWForm PlayerLevelUP_Form = new WWWForm();
            PlayerLevelUP_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            PlayerLevelUP_Form.AddField("chargen", GameInformation.CharacterPlayer);
            PlayerLevelUP_Form.AddField("codec", code);
            PlayerLevelUP_Form.AddField("curlevel", GameInformation.PlayerLevel);
            PlayerLevelUP_Form.AddField("playername", GameInformation.FinalUsername);
            // The stage name is added only in the Forest scene. Other scenes post the form without
            // stagenum.
            if (GameInformation.SceneName == "Forest")
            {
                PlayerLevelUP_Form.AddField("stagenum", GeneratorParent.forestGenerator.StageName);
            }
            PlayerLevelUP_Form.AddField("cursp", SkillsDataHandler.Instance.PlayerAvailableSP);
            WWW PlayerLevelUP_post = new WWW(PlayerLevelUP_Url, PlayerLevelUP_Form);
            yield return PlayerLevelUP_post;
            if (PlayerLevelUP_post.error != null)
            {
                // A transport error reruns the whole method and waits on it. The rerun checks the
                // connection flags again and shows the loading window again.
                yield return ServerFunction.StartCoroutine(PlayerLevelUP(charLevelholder));
                yield break;
            }
            try
            {
                // Replies "3" and "1" close the loading window and show a fixed error message. No
                // stats change.
                if (PlayerLevelUP_post.text == "3")
                {
                    LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (loadingWindowScreen != null)
                    {
                        loadingWindowScreen.OnBack();
                    }
                    UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);
                    DynamicErrorScreen dymErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dymErrorScreen.InitializeMessage("Data Error");
                }
                else if (PlayerLevelUP_post.text == "1")
                {
                    LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (loadingWindowScreen != null)
                    {
                        loadingWindowScreen.OnBack();
                    }
                    UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);
                    DynamicErrorScreen dymErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dymErrorScreen.InitializeMessage("Input Error");
                }
                else
                {
                    // Any other reply is used only when its first comma field is "0". Other
                    // replies leave the loading window and all stats unchanged.
                    if (PlayerLevelUP_post.text.Split(new char[] { ',' })[0] == "0")
                    {
                        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
                        {
                            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                            if (loadingWindowScreen != null)
                            {
                                loadingWindowScreen.OnBack();
                            }
                        }
                        // Layout after the leading "0": fields 1 to 4 are integer base stats, 5
                        // and 6 are floats (agility and critical damage), 7 is available SP, and 8
                        // is a marker. For example, "0,12,10,11,9,1.5,2,3," sets SP to 3 and
                        // leaves isNewSkill alone, because field 8 is empty.
                        string[] data = PlayerLevelUP_post.text.Split(new char[] { ',' });
                        GameInformation.BaseStrength = int.Parse(data[1]);
                        GameInformation.BaseIntelligence = int.Parse(data[2]);
                        GameInformation.BaseVitality = int.Parse(data[3]);
                        GameInformation.BaseDexterity = int.Parse(data[4]);
                        GameInformation.BaseAgility = float.Parse(data[5]);
                        GameInformation.BaseCriticalDamage = float.Parse(data[6]);
                        SkillsDataHandler.Instance.PlayerAvailableSP = int.Parse(data[7]);
                        // Any non-empty field 8 sets isNewSkill. A reply with fewer than nine
                        // fields throws here, after the stats are already written, and the catch
                        // shows its message.
                        if (!string.IsNullOrEmpty(data[8]))
                        {
                            GeneratorParent.forestGenerator.isNewSkill = true;
                        }

                    // Runs only after every base stat and SP value above has been written.
                    GameStatsInfo newGameStaInfo = new GameStatsInfo();
						newGameStaInfo.UpdateStatsInfo(true);

                        // afterlevel is read from GameInformation.PlayerLevel, which this method
                        // never changes, so it must already hold the new level when the coroutine
                        // starts.
                        Dictionary<string, string> dictionary = new Dictionary<string, string>();
                        dictionary["beforelevel"] = charLevelholder.ToString();
                        dictionary["afterlevel"] = GameInformation.PlayerLevel.ToString();
                        dictionary["charname"] = GameInformation.FinalUsername;
                        dictionary["reputation"] = GameInformation.PlayerReputationPoints;
                        dictionary["class"] = GameInformation.PlayerClassRank;

                        // Broadcasts the level-up on the chat socket as a LEVELUP event carrying
                        // the dictionary above.
                        ChatUI.chatUi.socket.Emit("LEVELUP", new JSONObject(dictionary));
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception in parsing closes the loading window and shows the exception
                // message.
                LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loadingWindowScreen != null)
                {
                    loadingWindowScreen.OnBack();
                }
                UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);
                DynamicErrorScreen dymErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dymErrorScreen.InitializeMessage(e.Message);
            }
        }

        /// <summary>
        /// Asks the server for a revive. A numeric reply becomes the new gem total. Failed requests
        /// are retried and awaited.
        /// </summary>
        public override IEnumerator Revive()
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Rev_Url = "https://www.gameserver.example/DatabasePhp/Revive/Revive.php";
            WWWForm Rev_Form = new WWWForm();
            Rev_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Rev_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Rev_Form.AddField("codec", code);
            WWW Rev_post = new WWW(Rev_Url, Rev_Form);
            yield return Rev_post;
            if (Rev_post.error != null)
            {
                yield return ServerFunction.StartCoroutine(Revive());
                yield break;
            }
            // "ce" and "rb" both leave all state unchanged. Only "rb" ends the coroutine
            // explicitly, but with "ce" nothing runs after the if chain either.
            if (Rev_post.text == "ce")
            {
            }
            else if (Rev_post.text == "-1")
            {
                //not enough gem
                UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);
                DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage(Localization.Localize("You will be move to lobby because you dont have enough Diamond to perform a revive in 3 seconds"));
                // The three-second pause lets the message stay visible. ToLobby is set before
                // LoadingScreen loads, so the flag is already in place when that scene starts.
                yield return new WaitForSeconds(3f);
                GameInformation.ToLobby = true;
                Application.LoadLevel("LoadingScreen");
            }
            else if (Rev_post.text == "rb")
            {
                yield break;
            }
            else
            {
                // Any reply other than the three markers is taken as the gem count and parsed as
                // an integer.
                GameInformation.PlayerGem = int.Parse(Rev_post.text);
            }
        }

        /// <summary>
        /// Posts the run statistics to the achievement endpoint and, on a "0" reply, updates level,
        /// experience and gold. curStage is 1-based: StageStarCtr is read at curStage - 1, so stage
        /// 1 reads element 0, and stage 0 would read index -1 and throw.
        /// </summary>
        public override IEnumerator StageClear(int curStage, int soloPlay, int isHpLess10, int Pet3StarCount, int doesAttack, int doesUsedSkill, int stageClearHPremaining, int stageRank, int runTime)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string update_stageData_Url = "https://www.gameserver.example/DatabasePhp/Achievement/Part2/StageClear_Achievements.php";
            WWWForm stageData_Form = new WWWForm();
            stageData_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            stageData_Form.AddField("chargen", GameInformation.CharacterPlayer);
            stageData_Form.AddField("codec", code);
            stageData_Form.AddField("pxp", GameInformation.Expirience);
            stageData_Form.AddField("stagenum", curStage);
            stageData_Form.AddField("stageStar", GameInformation.StageStarCtr[curStage - 1]);
            stageData_Form.AddField("stageAvail", GameInformation.ChangeStageAvail);
            stageData_Form.AddField("pgold", GameInformation.PlayerGold);
            stageData_Form.AddField("soloPlay", soloPlay);

            stageData_Form.AddField("pot1ID", GeneratorParent.forestGenerator.Pot1_ID);
            stageData_Form.AddField("pot2ID", GeneratorParent.forestGenerator.Pot2_ID);
            stageData_Form.AddField("pot1count", EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount);
            stageData_Form.AddField("pot2count", EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount);

            stageData_Form.AddField("mpUsed", GeneratorParent.forestGenerator.Mp_UsedCount);
            stageData_Form.AddField("hpUsed", GeneratorParent.forestGenerator.Hp_UsedCount);
            stageData_Form.AddField("isless10", isHpLess10);
            stageData_Form.AddField("isnodmg", GeneratorParent.forestGenerator.isNoTakenDamage);
            stageData_Form.AddField("pet3star", Pet3StarCount);
            stageData_Form.AddField("combo", GeneratorParent.forestGenerator.MaxCombo);
            stageData_Form.AddField("critx5", GeneratorParent.forestGenerator.isCritX5Counter);
            stageData_Form.AddField("missx5", GeneratorParent.forestGenerator.isMissX5Counter);
            stageData_Form.AddField("attack", doesAttack);
            stageData_Form.AddField("skill", doesUsedSkill);
            stageData_Form.AddField("noAPcount", AchievementNotification.achievementNotification.countNotUseAutoPlay);
            stageData_Form.AddField("curHPperc", stageClearHPremaining);
            stageData_Form.AddField("ispetnodmg", GeneratorParent.forestGenerator.isPetNoTakenDamage);
            stageData_Form.AddField("stagerank", stageRank);
            stageData_Form.AddField("monsKillUnder10hp", GeneratorParent.forestGenerator.countMonsterDiedUnder10HPplayer);
            stageData_Form.AddField("dungeonRunTime", runTime);
            stageData_Form.AddField("monsDiedwithSkills", GeneratorParent.forestGenerator.passMonsDiedwithSkills);
            stageData_Form.AddField("20combocount", GeneratorParent.forestGenerator.combo20Counter);
            stageData_Form.AddField("bashKillCount", GeneratorParent.forestGenerator.bashKillCount);
            stageData_Form.AddField("sword_impactKillCount", GeneratorParent.forestGenerator.sword_impactKillCount);
            stageData_Form.AddField("raging_forceKillCount", GeneratorParent.forestGenerator.raging_forceKillCount);
            stageData_Form.AddField("chargeKillCount", GeneratorParent.forestGenerator.chargeKillCount);
            stageData_Form.AddField("unlimited_bladesKillCount", GeneratorParent.forestGenerator.unlimited_bladesKillCount);
            stageData_Form.AddField("sword_cannonKillCount", GeneratorParent.forestGenerator.sword_cannonKillCount);
            stageData_Form.AddField("tornado_slashKillCount", GeneratorParent.forestGenerator.tornado_slashKillCount);
            stageData_Form.AddField("blade_rainKillCount", GeneratorParent.forestGenerator.blade_rainKillCount);
            stageData_Form.AddField("fatal_slashKillCount", GeneratorParent.forestGenerator.fatal_slashKillCount);
			stageData_Form.AddField("madnessKillCount", GeneratorParent.forestGenerator.madnessKillCount);
            stageData_Form.AddField("petSkillMultiKill", GeneratorParent.forestGenerator.passPetSkillKill);
            // The counter goes up by one on every call, before it is sent. A repeated call for the
            // same stage therefore sends a higher partyCount.
            GameInformation.PartyTotalPlayerAfterFinishStage++;
            stageData_Form.AddField("partyCount", GameInformation.PartyTotalPlayerAfterFinishStage);

            stageData_Form.AddField("clearTime", runTime);
            stageData_Form.AddField("CurrentHP", (int)GameInformation.CurHp);
            stageData_Form.AddField("maxHP", (int)GameInformation.MaxHp);
            WWW stageData_post = new WWW(update_stageData_Url, stageData_Form);
            // Polls once per second while the request runs. LoadingTimer is a shared counter that
            // this method increments but never resets. The window is shown when the counter equals
            // exactly 3, which is three seconds into the wait when the counter starts from zero.
            while (!stageData_post.isDone)
            {
                yield return new WaitForSeconds(1f);
                LoadingTimer++;
                if (LoadingTimer == 3)
                {
                    if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
                    {
                        UIScreenManager.Instance.Show("LoadingWindowPanel2", "", -1);
                    }
                }
            }
            // The request is already finished here, so yielding on it just resumes on a later
            // frame.
            yield return stageData_post;
            if (stageData_post.error != null)
            {
                // On a transport error the same arguments go to ReConAchievements and this
                // coroutine ends. The gold and achievement resets below are skipped.
                AchievementNotification.achievementNotification.ReConAchievements(curStage, soloPlay, isHpLess10, Pet3StarCount,
                                                                                    doesAttack, doesUsedSkill, stageClearHPremaining, stageRank, runTime);
                yield break;
            }
            // These resets run on every reply that reaches here, including the "2" and "3" error
            // replies.
            GeneratorParent.forestGenerator.tempGold = 0;
            GameInformation.isAlreadyAchievement = false;

            if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
            {
                LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loadingWindowScreen != null)
                {
                    loadingWindowScreen.OnBack();
                }
            }
            // "2" and "3" show distinct achievement error messages and leave level, experience and
            // gold unchanged.
            if (stageData_post.text == "2")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);
                DynamicErrorScreen dymErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dymErrorScreen.InitializeMessage("Achievements Error");
            }
            else if (stageData_post.text == "3")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);
                DynamicErrorScreen dymErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dymErrorScreen.InitializeMessage("Achievements DB Error");
            }
            else if (stageData_post.text.Split(new char[] { ',' })[0] == "0")
            {
                // The old level is saved before it is overwritten, so CheckLeveUP can compare it
                // with the new one. At level 7, a reply of "0,8,..." passes 7 while PlayerLevel
                // becomes 8.
                int pastLevel = GameInformation.PlayerLevel;
                string[] data = stageData_post.text.Split(new char[] { ',' });
                // Field 1 is level, field 2 experience and field 4 gold. Field 3 is not read.
                GameInformation.PlayerLevel = int.Parse(data[1]);
                GameInformation.Expirience = int.Parse(data[2]);
                GameInformation.PlayerGold = int.Parse(data[4]);
                // StageClearPanel must already be active. The cast result is used without a null
                // check, and this coroutine waits for CheckLeveUP to finish.
                StageClearScreen stageClearScreen = UIScreenManager.Instance.GetActiveScreen("StageClearPanel") as StageClearScreen;
                yield return CoroutineHandler.Instance.StartCoroutine(stageClearScreen.CheckLeveUP(pastLevel));
            }
        }

    }
    #endregion

    #region FRIEND

    public partial class renewFriend : Friend_Instance
    {
        /// <summary>
        /// Loads the players this user has blocked and can unblock. They are returned as four
        /// parallel arrays under "name", "level", "id" and "gender", so the same index in each
        /// array describes one player.
        /// </summary>
        public override IEnumerator FriendBlockList(System.Action<Dictionary<string, string[]>> action)
        {
            string url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Blocked_List/renew_BlockList_canUnblock.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            WWWUtility utility = new WWWUtility();

            // CreateWWW runs the request and gives the reply text to this delegate. The delegate
            // returns an Exception on failure or null on success.
            yield return ServerFunction.StartCoroutine(utility.CreateWWW(url, form, delegate (string EchoData)
            {
                try
                {
                    JSONNode getData = null;
                    // JSON.Parse reads the reply under the key "blockListCanUnblock" and returns a
                    // code. Any code below 1 is turned into an exception through
                    // utility.ErrorString, and action is not called.
                    int errcode = JSON.Parse(EchoData, "blockListCanUnblock", out getData);
                    if (errcode < 1)
                    {
                        return new Exception(utility.ErrorString(errcode));
                    }

                    // An empty blockInfo, or one that is not an array, calls action with null
                    // rather than an empty dictionary, so callers must handle null.
                    if (getData["blockInfo"].IsArray && getData["blockInfo"].Count > 0)
                    {
                        Dictionary<string, string[]> listData = new Dictionary<string, string[]>();
                        string[] name = new string[getData["blockInfo"].Count];
                        string[] level = new string[getData["blockInfo"].Count];
                        string[] id = new string[getData["blockInfo"].Count];
                        string[] gender = new string[getData["blockInfo"].Count];
                        // Entry i of each array is filled from the same blockInfo element, which
                        // keeps the four arrays aligned.
                        for (int i = 0; i < getData["blockInfo"].Count; i++)
                        {
                            JSONNode info = getData["blockInfo"][i];
                            name[i] = info["Player_Name"].ToString();
                            level[i] = info["Player_Level"].ToString();
                            id[i] = info["Blocked_ID"].ToString();
                            gender[i] = info["Blocked_CharGen"].ToString();
                        }
                        listData.Add("name", name);
                        listData.Add("level", level);
                        listData.Add("id", id);
                        listData.Add("gender", gender);
                        action(listData);
                    }
                    else
                    {
                        action(null);
                    }

                    return null;
                }
                catch (Exception error)
                {
                    return error;
                }

            }, false, true));
        }

        /// <summary>
        /// Blocks the player shown in LobbyPlayerPanel. Their id, gender and view id are read from
        /// that screen, which must be active, because lobbyPlayerScreen is used without a null
        /// check when the form is built.
        /// </summary>
        public override IEnumerator FriendBlockPlayer(string friendName)
        {
            // Both screens are looked up before the request is sent. The success callback then
            // uses these references, not the screens active when the reply arrives.
            DynamicYesNoConfirmationScreen dynamicYesNoConfirmation = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
            LobbyPlayerScreen lobbyPlayerScreen = UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel") as LobbyPlayerScreen;
            string url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Blocked_List/renew_Block_Character.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("iblockid", lobbyPlayerScreen.PlayerID);
            form.AddField("iblockgen", lobbyPlayerScreen.PlayerGender);

            WWWUtility utility = new WWWUtility();

            yield return ServerFunction.StartCoroutine(utility.CreateWWW(url, form, delegate (string EchoData)
                                       {
                                           try
                                           {
                                               JSONNode blockCharacter = null;
                                               int errcode = JSON.Parse(EchoData, "blockCharacter", out blockCharacter);

                                               // A failed parse returns the error before any local
                                               // state changes, so a failed block leaves the friend
                                               // list, the blocked list and the scene untouched.
                                               if (errcode < 1)
                                               {
                                                   return new Exception(utility.ErrorString(errcode));
                                               }

                                               Dictionary<string, string> dictionary = new Dictionary<string, string>();
                                               dictionary["name"] = GameInformation.FinalUsername;
                                               dictionary["friend"] = friendName;

                                               // Tells the chat server to drop the friendship
                                               // between this user and friendName.
                                               ChatUI.chatUi.socket.Emit("DEL_FRIEND", new JSONObject(dictionary));

                                               // The blocked id is stored as a string in the shared
                                               // blockedPlayersList.
                                               GameInformation.blockedPlayersList.Add(lobbyPlayerScreen.PlayerID.ToString());

                                               PhotonView photonView = PhotonView.Find(GameInformation.playerViewID).gameObject.GetComponent<PhotonView>();
                                               // The RPC goes to the owner of the blocked player's
                                               // view and carries this player's view id and the
                                               // blocked id. It must run before the Destroy below,
                                               // because it looks up that same view to find the
                                               // owner.
                                               photonView.RPC("RemoveMyPlayer", PhotonView.Find(lobbyPlayerScreen.ViewID).owner, GameInformation.playerViewID, lobbyPlayerScreen.PlayerID);

                                               GameObject blockedPlayer = PhotonView.Find(lobbyPlayerScreen.ViewID).gameObject;
                                               // Removes the blocked player's object from this
                                               // client's scene.
                                               UnityEngine.Object.Destroy(blockedPlayer);
                                               
                                               // The confirmation screen is closed only when it was
                                               // active at the start of the call.
                                               if(dynamicYesNoConfirmation != null)
                                               {
                                                   dynamicYesNoConfirmation.OnBack();
                                               }

                                               return null;
                                           }
                                           catch (Exception error)
                                           {
                                               return error;
                                           }

                                       }
                                   , false, true));
        }

        /// <summary>
        /// Asks the server to unblock a character. name is sent as getfriend only when it is not
        /// null or empty. action takes no data and runs only after a successful parse.
        /// </summary>
        public override IEnumerator UnBlock(string name, System.Action action)
        {
            string url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Blocked_List/renew_Unblock_Character.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("chargen", GameInformation.CharacterPlayer);
            form.AddField("getname", GameInformation.FinalUsername);
            if (!string.IsNullOrEmpty(name)) form.AddField("getfriend", name);

            WWWUtility utility = new WWWUtility();
            yield return ServerFunction.StartCoroutine(utility.CreateWWW(url, form, delegate (string EchoData)
            {
                try
                {
                    JSONNode getData = null;
                    // A code below 1 returns an exception built from ErrorString, and action is
                    // not called.
                    int errcode = JSON.Parse(EchoData, "unblockCharacter", out getData);
                    if (errcode < 1)
                    {
                        return new Exception(utility.ErrorString(errcode));
                    }

                    action();

                    return null;
                }
                catch (Exception error)
                {
                    return error;
                }

            }, false, true));
        }
    }

    #endregion
}
