/*
 * Fetches and updates a character's achievements and the player's arena data from web endpoints,
 * as coroutines that write their results into shared static game state. OLDAchievement posts the
 * user id, the character and an MD5 of those plus the loading screen key, then parses a reply
 * delimited by '|' and ',' into Achievement objects, keeping either unfinished rows only or every
 * row. renewArena sends only the unique user id and hands each reply to WWWUtility.CreateWWW with
 * a callback that parses JSON into ArenaStaticData and returns an Exception on failure or null on
 * success. OLDArena sends the same MD5-coded form as OLDAchievement and parses plain-text replies
 * itself, retrying through nested coroutines and counting failures in iCount. Callers read
 * Achievements or ArenaStaticData after the coroutine they started finishes, and the ranking
 * methods raise ArenaRankUpdate once fresh arrays are in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
    public partial class OLDAchievement : ServerFunction.Achievement_Instance
    {
        /// <summary>
        /// Loads one category and replaces Achievements.Achievements with the parsed list, keeping
        /// the loading panel up until a reply arrives. isUnachievedTab chooses between two ways of
        /// building the list: keep only rows whose current progress is below target, or keep every
        /// row with progress clamped and finished rows promoted to state 1.
        /// </summary>
        public override IEnumerator GetAchievements(int category, bool isUnachievedTab)
        {
            // string.Concat over the object array turns each value into text and joins them with
            // no separator, so id 42, character 1 and key K hash the text "421K"; the same id and
            // character are then sent as plain fields beside the hash.
            string passcode = timerLoadingScreen.key_val;
            string MD5Code = GameInformation.Md5Sum(string.Concat(new object[]
            {
                 GameInformation.UserIDRandNumber,
                GameInformation.CharacterPlayer.ToString(),
                passcode
            }));
            string Load_Achievements_URL = "https://www.belretor.example/DatabasePhp/Achievement/Version3/Character_AchievementList.php";
            WWWForm Load_Achievements_URL_Form = new WWWForm();
            Load_Achievements_URL_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Load_Achievements_URL_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Load_Achievements_URL_Form.AddField("codec", MD5Code);
            Load_Achievements_URL_Form.AddField("cat", category);

            // The panel opened here is closed on both success paths below; on a transport error it
            // stays open while the retry runs.
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
            WWW Load_Achievements_post = new WWW(Load_Achievements_URL, Load_Achievements_URL_Form);
            // After this first frame the loop checks isDone once per frame, so the coroutine spans
            // at least two frames even for an instant reply.
            yield return null;

            while (!Load_Achievements_post.isDone)
            {
                yield return null;
            }

            // A transport error starts GetAchievements again through ServerFunction.Achievement
            // with the same arguments and waits for that run; this run then stops without clearing
            // or replacing the achievement list.
            if (Load_Achievements_post.error != null)
            {
                yield return ServerFunction.StartCoroutine(ServerFunction.Achievement.GetAchievements(category, isUnachievedTab));
                yield break;
            }

            // A reply of exactly "0" means no rows: the list is cleared and OldSetAchievementInfo
            // receives the emptied collection. This path leaves isAlreadyAchievement and the
            // obtain panel untouched.
            if (Load_Achievements_post.text == "0")
            {
                Achievements.ClearAchievements();
                Achievements.OldSetAchievementInfo(Achievements.Achievements);
                LoadingWindowScreen loadingWindowPanel2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loadingWindowPanel2 != null)
                {
                    loadingWindowPanel2.OnBack();
                }
            }
            else
            {
                Achievements.ClearAchievements();
                // Each '|' column is split on ',' into one entry per achievement, so row i is the
                // i-th entry of every column. A reply with fewer than 22 columns throws
                // IndexOutOfRangeException here, and a column shorter than the id column throws
                // once the loop reaches a missing row.
                string[] columnTexts = Load_Achievements_post.text.Split('|');
                List<string> achievementIds = new List<string>();
                List<string> achievementNames = new List<string>();
                List<string> achievementDescriptions = new List<string>();
                List<string> targetProgress = new List<string>();
                List<string> rewardTypes = new List<string>();
                List<string> rewardValues = new List<string>();
                List<string> rewardNames = new List<string>();
                List<string> rewardStars = new List<string>();
                List<string> rewardReqLevels = new List<string>();
                List<string> rewardValues2 = new List<string>();
                List<string> rewardNames2 = new List<string>();
                List<string> rewardTypes2 = new List<string>();
                List<string> rewardStars2 = new List<string>();
                List<string> rewardReqLevels2 = new List<string>();
                List<string> rewardTypes3 = new List<string>();
                List<string> rewardValues3 = new List<string>();
                List<string> rewardNames3 = new List<string>();
                List<string> rewardStars3 = new List<string>();
                List<string> rewardReqLevels3 = new List<string>();
                List<string> currentProgress = new List<string>();
                List<string> achievementStates = new List<string>();
                List<string> achievementTypes = new List<string>();
                // Columns are read by position, and several are not copied in column order. For
                // example, column 4 (column4) goes to currentProgress and column 5 (column5) goes
                // to targetProgress. Keep this mapping in step with the server's column order.
                string[] column1 = columnTexts[0].Split(',');
                string[] column2 = columnTexts[1].Split(',');
                string[] column3 = columnTexts[2].Split(',');
                string[] column4 = columnTexts[3].Split(',');
                string[] column5 = columnTexts[4].Split(',');
                string[] column6 = columnTexts[5].Split(',');
                string[] column7 = columnTexts[6].Split(',');
                string[] column8 = columnTexts[7].Split(',');
                string[] column9 = columnTexts[8].Split(',');
                string[] column10 = columnTexts[9].Split(',');
                string[] column11 = columnTexts[10].Split(',');
                string[] column12 = columnTexts[11].Split(',');
                string[] column13 = columnTexts[12].Split(',');
                string[] column14 = columnTexts[13].Split(',');
                string[] column15 = columnTexts[14].Split(',');
                string[] column16 = columnTexts[15].Split(',');
                string[] column17 = columnTexts[16].Split(',');
                string[] column18 = columnTexts[17].Split(',');
                string[] column19 = columnTexts[18].Split(',');
                string[] column20 = columnTexts[19].Split(',');
                string[] column21 = columnTexts[20].Split(',');
                string[] column22 = columnTexts[21].Split(',');
                // The id column alone sets the row count for both loops below; every other column
                // must have at least as many entries.
                achievementIds.AddRange(column1);
                achievementNames.AddRange(column2);
                achievementDescriptions.AddRange(column3);
                // targetProgress holds the target progress from column 5, and currentProgress holds
                // the current progress from column 4.
                targetProgress.AddRange(column5);
                achievementStates.AddRange(column6);
                currentProgress.AddRange(column4);
                achievementTypes.AddRange(column7);
                rewardTypes.AddRange(column8);
                rewardValues.AddRange(column10);
                rewardNames.AddRange(column9);
                rewardStars.AddRange(column11);
                rewardReqLevels.AddRange(column12);
                rewardValues2.AddRange(column15);
                rewardNames2.AddRange(column14);
                rewardTypes2.AddRange(column13);
                rewardStars2.AddRange(column16);
                rewardReqLevels2.AddRange(column17);
                rewardTypes3.AddRange(column18);
                rewardValues3.AddRange(column20);
                rewardNames3.AddRange(column19);
                rewardStars3.AddRange(column21);
                rewardReqLevels3.AddRange(column22);
                // The list is built fresh and assigned to Achievements.Achievements only after
                // every row parsed, so an exception part way leaves the cleared collection rather
                // than a half-built list.
                List<Achievement> achievementList = new List<Achievement>();
                int keptIndex;
                int rowIndex;
                int entryIndex;
                // With current/target rows 3/5, 5/5 and 1/2, rows 0 and 2 are kept as entries 0
                // and 1; progress equal to the target counts as done and is skipped.
                if (isUnachievedTab)
                {
                    keptIndex = 0;
                    achievementList.Clear();
                    for (rowIndex = 0; rowIndex < achievementIds.Count; ++rowIndex)
                    {
                        // Both values go through int.Parse, so a non-numeric entry throws
                        // FormatException and ends the coroutine before the list is assigned.
                        if (int.Parse(currentProgress[rowIndex]) < int.Parse(targetProgress[rowIndex]))
                        {
                            // keptIndex counts only the rows kept, so it lags behind rowIndex whenever
                            // a finished row is skipped. The new entry is always the one at
                            // keptIndex.
                            achievementList.Add(new Achievement(0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, 0, 0));
                            achievementList[keptIndex].achievementID = int.Parse(achievementIds[rowIndex]);
                            // Only the name and description pass through Localization.Localize;
                            // reward names, types and values are stored exactly as the server sent
                            // them.
                            achievementList[keptIndex].achievementName = Localization.Localize(achievementNames[rowIndex]);
                            achievementList[keptIndex].achievementDescription = Localization.Localize(achievementDescriptions[rowIndex]);
                            achievementList[keptIndex].achievementType = int.Parse(achievementTypes[rowIndex]);
                            achievementList[keptIndex].achievementRewardValue = rewardValues[rowIndex];
                            achievementList[keptIndex].achievementRewardType = rewardTypes[rowIndex];
                            achievementList[keptIndex].achievementRewardName = rewardNames[rowIndex];
                            // An empty star or level entry skips the assignment, so the field
                            // keeps what the constructor gave it; the same rule applies to each
                            // reward slot.
                            if (!string.IsNullOrEmpty(rewardStars[rowIndex]) && rewardStars[rowIndex] != string.Empty)
                            {
                                achievementList[keptIndex].achievementRewardStar = rewardStars[rowIndex];
                            }
                            if (!string.IsNullOrEmpty(rewardReqLevels[rowIndex]) && rewardReqLevels[rowIndex] != string.Empty)
                            {
                                achievementList[keptIndex].achievementRewardReqLevel = rewardReqLevels[rowIndex];
                            }

                            // When the second reward name equals this literal, all five
                            // second-reward fields keep their constructor values; the first and
                            // third rewards have no such check.
                            if (rewardNames2[rowIndex] != "Varmint")
                            {
                                achievementList[keptIndex].achievementRewardValue2 = rewardValues2[rowIndex];
                                achievementList[keptIndex].achievementRewardType2 = rewardTypes2[rowIndex];
                                achievementList[keptIndex].achievementRewardName2 = rewardNames2[rowIndex];
                                if (!string.IsNullOrEmpty(rewardStars2[rowIndex]) && rewardStars2[rowIndex] != string.Empty)
                                {
                                    achievementList[keptIndex].achievementRewardStar2 = rewardStars2[rowIndex];
                                }
                                if (!string.IsNullOrEmpty(rewardReqLevels2[rowIndex]) && rewardReqLevels2[rowIndex] != string.Empty)
                                {
                                    achievementList[keptIndex].achievementRewardReqLevel2 = rewardReqLevels2[rowIndex];
                                }
                            }
                            achievementList[keptIndex].achievementRewardValue3 = rewardValues3[rowIndex];
                            achievementList[keptIndex].achievementRewardType3 = rewardTypes3[rowIndex];
                            achievementList[keptIndex].achievementRewardName3 = rewardNames3[rowIndex];
                            if (!string.IsNullOrEmpty(rewardStars3[rowIndex]) && rewardStars3[rowIndex] != string.Empty)
                            {
                                achievementList[keptIndex].achievementRewardStar3 = rewardStars3[rowIndex];
                            }
                            if (!string.IsNullOrEmpty(rewardReqLevels3[rowIndex]) && rewardReqLevels3[rowIndex] != string.Empty)
                            {
                                achievementList[keptIndex].achievementRewardReqLevel3 = rewardReqLevels3[rowIndex];
                            }
                            // Total progress is read from the same current-progress column as
                            // current progress. In this branch current is below max by the filter
                            // above, so no clamp is applied and the server's state is stored
                            // unchanged.
                            achievementList[keptIndex].achievementCurProgress = int.Parse(currentProgress[rowIndex]);
                            achievementList[keptIndex].achievementTotalProgress = int.Parse(currentProgress[rowIndex]);
                            achievementList[keptIndex].achievementMaxProgress = int.Parse(targetProgress[rowIndex]);
                            achievementList[keptIndex].achievementState = int.Parse(achievementStates[rowIndex]);
                            // Advanced only after a kept row is fully written, so it always equals
                            // achievementList.Count.
                            ++keptIndex;
                        }
                    }
                }
                else
                {
                    // Every row is kept in server order, and entryIndex is both the row in the
                    // columns and the index in the list.
                    achievementList.Clear();
                    for (entryIndex = 0; entryIndex < achievementIds.Count; ++entryIndex)
                    {
                        achievementList.Add(new Achievement(0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, 0, 0));
                        achievementList[entryIndex].achievementID = int.Parse(achievementIds[entryIndex]);
                        achievementList[entryIndex].achievementName = Localization.Localize(achievementNames[entryIndex]);
                        achievementList[entryIndex].achievementDescription = Localization.Localize(achievementDescriptions[entryIndex]);
                        achievementList[entryIndex].achievementType = int.Parse(achievementTypes[entryIndex]);
                        achievementList[entryIndex].achievementRewardValue = rewardValues[entryIndex];
                        achievementList[entryIndex].achievementRewardType = rewardTypes[entryIndex];
                        achievementList[entryIndex].achievementRewardName = rewardNames[entryIndex];
                        if (!string.IsNullOrEmpty(rewardStars[entryIndex]) && rewardStars[entryIndex] != string.Empty)
                        {
                            achievementList[entryIndex].achievementRewardStar = rewardStars[entryIndex];
                        }
                        if (!string.IsNullOrEmpty(rewardReqLevels[entryIndex]) && rewardReqLevels[entryIndex] != string.Empty)
                        {
                            achievementList[entryIndex].achievementRewardReqLevel = rewardReqLevels[entryIndex];
                        }

                        if (rewardNames2[entryIndex] != "Varmint")
                        {
                            achievementList[entryIndex].achievementRewardValue2 = rewardValues2[entryIndex];
                            achievementList[entryIndex].achievementRewardType2 = rewardTypes2[entryIndex];
                            achievementList[entryIndex].achievementRewardName2 = rewardNames2[entryIndex];
                            if (!string.IsNullOrEmpty(rewardStars2[entryIndex]) && rewardStars2[entryIndex] != string.Empty)
                            {
                                achievementList[entryIndex].achievementRewardStar2 = rewardStars2[entryIndex];
                            }
                            if (!string.IsNullOrEmpty(rewardReqLevels2[entryIndex]) && rewardReqLevels2[entryIndex] != string.Empty)
                            {
                                achievementList[entryIndex].achievementRewardReqLevel2 = rewardReqLevels2[entryIndex];
                            }
                        }
                        achievementList[entryIndex].achievementRewardValue3 = rewardValues3[entryIndex];
                        achievementList[entryIndex].achievementRewardType3 = rewardTypes3[entryIndex];
                        achievementList[entryIndex].achievementRewardName3 = rewardNames3[entryIndex];
                        if (!string.IsNullOrEmpty(rewardStars3[entryIndex]) && rewardStars3[entryIndex] != string.Empty)
                        {
                            achievementList[entryIndex].achievementRewardStar3 = rewardStars3[entryIndex];
                        }
                        if (!string.IsNullOrEmpty(rewardReqLevels3[entryIndex]) && rewardReqLevels3[entryIndex] != string.Empty)
                        {
                            achievementList[entryIndex].achievementRewardReqLevel3 = rewardReqLevels3[entryIndex];
                        }
                        achievementList[entryIndex].achievementCurProgress = int.Parse(currentProgress[entryIndex]);
                        achievementList[entryIndex].achievementTotalProgress = int.Parse(currentProgress[entryIndex]);
                        achievementList[entryIndex].achievementMaxProgress = int.Parse(targetProgress[entryIndex]);
                        // Only current progress is clamped; total progress keeps the raw value.
                        // For current 7 and target 5, current becomes 5 and total stays 7.
                        if (achievementList[entryIndex].achievementCurProgress > achievementList[entryIndex].achievementMaxProgress)
                        {
                            achievementList[entryIndex].achievementCurProgress = achievementList[entryIndex].achievementMaxProgress;
                        }
                        achievementList[entryIndex].achievementState = int.Parse(achievementStates[entryIndex]);
                        // A row in state 0 whose clamped progress reached its target is promoted,
                        // so 5/5 with state 0 is stored as state 1; any other state is kept as
                        // sent.
                        if (achievementList[entryIndex].achievementState == 0 && achievementList[entryIndex].achievementCurProgress >= achievementList[entryIndex].achievementMaxProgress)
                        {
                            achievementList[entryIndex].achievementState = 1;
                        }
                    }
                }
                Achievements.Achievements = achievementList;
                LoadingWindowScreen loadingWindowPanel2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loadingWindowPanel2 != null)
                {
                    loadingWindowPanel2.OnBack();
                }
                // The obtain panel is closed only on this path, not when the reply was "0".
                ObtainScreen obtainScreen = UIScreenManager.Instance.GetActiveScreen("ObtainPanel") as ObtainScreen;
                if (obtainScreen != null)
                {
                    obtainScreen.OnBack();
                }
                // Set only after a non-empty reply was parsed; the "0" path and the error retry
                // leave it as it was.
                GameInformation.isAlreadyAchievement = true;
            }
        }

        /// <summary>
        /// Posts one achievement id with the same MD5 codec as GetAchievements and, on success,
        /// writes the reply into PlayerGold and refreshes the lobby HUD labels.
        /// </summary>
        public override IEnumerator UpdateAchievementState(AchievementReward reward)
        {
            string passcode = timerLoadingScreen.key_val;
            string MD5Code = GameInformation.Md5Sum(string.Concat(new object[]
            {
                 GameInformation.UserIDRandNumber,
                GameInformation.CharacterPlayer.ToString(),
                passcode
            }));
            string Update_Achievement_State_URL = "https://www.belretor.example/DatabasePhp/Achievement/Update_Character_Achievement/Update_Character_Achievement.php";
            WWWForm Update_Achievement_State_URL_Form = new WWWForm();
            Update_Achievement_State_URL_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Update_Achievement_State_URL_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Update_Achievement_State_URL_Form.AddField("codec", MD5Code);
            Update_Achievement_State_URL_Form.AddField("achievementid", reward.AchievementID);
            WWW Update_Achievement_State_post = new WWW(Update_Achievement_State_URL, Update_Achievement_State_URL_Form);
            yield return Update_Achievement_State_post.Get;

            if (Update_Achievement_State_post.error != null)
            {
                // A transport error runs this method again with the same reward and waits for it;
                // the loading panel stays open until a run gets a reply.
                yield return ServerFunction.StartCoroutine(UpdateAchievementState(reward));
            }
            else
            {
                LoadingWindowScreen loadingWindowPanel2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loadingWindowPanel2 != null)
                {
                    loadingWindowPanel2.OnBack();
                }
                // Any reply other than "err" is parsed as an integer and written over PlayerGold;
                // a non-numeric reply throws in int.Parse after the loading panel has already
                // closed.
                if (!(Update_Achievement_State_post.text == "err"))
                {
                    GameInformation.PlayerGold = int.Parse(Update_Achievement_State_post.text);
                    GameInformation.PlayerGold = int.Parse(Update_Achievement_State_post.text);
                    // The labels are refreshed only when the lobby HUD is the active screen.
                    LobbyHUDScreen lobbyHudPanel = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    if (lobbyHudPanel != null)
                    {
                        lobbyHudPanel.InitializeHUDLabels();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Arena requests keyed by UserUniqueID alone, without the MD5 codec. Each method fills a form,
    /// then yields on WWWUtility.CreateWWW with a callback that receives the reply text and returns
    /// null when it was applied or an Exception to report; exceptions thrown while parsing are
    /// caught and returned the same way.
    /// </summary>
    [Serializable]
    public class renewArena : ServerFunction.Arena_Instance
    {
        public renewArena()
        {
        }
        /// <summary>
        /// Reports an arena result: judg and the current arena type are sent, and the reply is
        /// checked only for arenaClear.retCode, where any value below 1 becomes an exception
        /// carrying WWWUtility.ErrorString for that code. Nothing in ArenaStaticData changes.
        /// </summary>
        public override IEnumerator ArenaClear(int judg)
        {
            string Arena_PHP_URL = "https://www.belretor.example/DatabasePhp/Arena/renew_ArenaPlayerClear.php";
            WWWForm ArenaForm = new WWWForm();
            int arenaType = ArenaHandler.GetArenaType();
            ArenaForm.AddField("uuid", GameInformation.UserUniqueID);
            ArenaForm.AddField("judg", judg);
            ArenaForm.AddField("type", arenaType);

            WWWUtility www = new WWWUtility();
            yield return ServerFunction.StartCoroutine(www.CreateWWW(
                Arena_PHP_URL, ArenaForm,
                EchoData =>
                {
                    try
                    {
                        var json = SimpleJSON.JSON.Parse(EchoData);

                        int retCode = json["arenaClear"]["retCode"].AsInt;
                        if (retCode < 1)
                            return new Exception(www.ErrorString(retCode));

                        return null;
                    }
                    catch (Exception e)
                    {
                        return e;
                    }
                },
                                false,
                                true
                                ));
        }

        /// <summary>
        /// Loads the ranking list for the current arena type into the five ArenaRank arrays and
        /// sets ArenaMyRank from the row whose name matches FinalUsername.
        /// </summary>
        public override IEnumerator ArenaMyRanking()
        {
            string Arena_PHP_URL = "https://www.belretor.example/DatabasePhp/Arena/renew_ArenaMyRanking.php";
            WWWForm ArenaForm = new WWWForm();
            ArenaForm.AddField("uuid", GameInformation.UserUniqueID);
            ArenaForm.AddField("type", ArenaHandler.GetArenaType());

            WWWUtility www = new WWWUtility();
            yield return ServerFunction.StartCoroutine(www.CreateWWW(
                Arena_PHP_URL, ArenaForm,
                EchoData =>
                {
                    try
                    {
                        SimpleJSON.JSONNode ranks = null;

                        // iCount is zeroed each time a reply reaches this callback, before the
                        // reply is checked.
                        iCount = 0;

                        // This Parse overload fills ranks through its out parameter and returns a
                        // code; below 1 the code becomes an error and the ArenaRank arrays are
                        // left as they were.
                        int result = SimpleJSON.JSON.Parse(EchoData, "myRank", out ranks);
                        if (result < 1)
                            return new Exception(www.ErrorString(result));

                        // All five arrays are replaced with new ones sized to the list, so index i
                        // in each refers to the same row; an empty list leaves five empty arrays.
                        ArenaStaticData.ArenaRank = new int[ranks["MyRankingList"].Count];
                        ArenaStaticData.ArenaRankID = new int[ranks["MyRankingList"].Count];
                        ArenaStaticData.ArenaRankGender = new int[ranks["MyRankingList"].Count];
                        ArenaStaticData.ArenaRankName = new string[ranks["MyRankingList"].Count];
                        ArenaStaticData.ArenaRankPoint = new int[ranks["MyRankingList"].Count];

                        for (int i = 0; i < ranks["MyRankingList"].Count; i++)
                        {
                            SimpleJSON.JSONNode rank = ranks["MyRankingList"][i];
                            // If no row matches, ArenaMyRank keeps whatever value it had before
                            // this call.
                            if (GameInformation.FinalUsername == rank["Player_Name"].ToString())
                            {
                                ArenaStaticData.ArenaMyRank = rank["Arena_Rank"].AsInt;
                            }

                            ArenaStaticData.ArenaRank[i] = rank["Arena_Rank"].AsInt;
                            ArenaStaticData.ArenaRankID[i] = rank["Player_CharID"].AsInt;
                            ArenaStaticData.ArenaRankGender[i] = rank["Player_CharGen"].AsInt;
                            ArenaStaticData.ArenaRankName[i] = rank["Player_Name"].ToString();
                            ArenaStaticData.ArenaRankPoint[i] = rank["Score"].AsInt;
                        }

                        // Raised only after every array is filled, since any failure returns
                        // earlier; this method does not lower the flag first.
                        ArenaStaticData.ArenaRankUpdate = true;

                        return null;
                    }
                    catch (Exception e)
                    {
                        return e;
                    }
                },
                false,
                true
                ));
        }

        /// <summary>
        /// Loads the player's arena standing: the medal count and a score, win and defeat count for
        /// each of three battle kinds. Only uuid is sent, so the arena type plays no part in this
        /// request.
        /// </summary>
        public override IEnumerator ArenaPlayerInfo()
        {
            string Arena_PHP_URL = "https://www.belretor.example/DatabasePhp/Arena/renew_ArenaPlayerInfo.php";
            WWWForm ArenaForm = new WWWForm();
            ArenaForm.AddField("uuid", GameInformation.UserUniqueID);

            WWWUtility www = new WWWUtility();
            yield return ServerFunction.StartCoroutine(www.CreateWWW(
                Arena_PHP_URL, ArenaForm,
                EchoData =>
                {
                    try
                    {
                        SimpleJSON.JSONNode playerInfo = null;

                        int result = SimpleJSON.JSON.Parse(EchoData, "arena_playerInfo", out playerInfo);
                        if (result < 1)
                            return new Exception(www.ErrorString(result));

                        ArenaStaticData.ArenaMedal = playerInfo["Glory"].AsInt;

                        // The Rating1 and Arena1 fields take the person battle values, Rating1c
                        // and Arena1c the companion values, and Rating3 and Arena3 the other
                        // battle values.
                        ArenaStaticData.ArenaRating1 = playerInfo["PersonBattle_Score"].AsInt;
                        ArenaStaticData.Arena1Win = playerInfo["PersonBattle_Victory"].AsInt;
                        ArenaStaticData.Arena1Defeate = playerInfo["PersonBattle_Defeat"].AsInt;

                        ArenaStaticData.ArenaRating1c = playerInfo["CompanionBattle_Score"].AsInt;
                        ArenaStaticData.Arena1cWin = playerInfo["CompanionBattle_Victory"].AsInt;
                        ArenaStaticData.Arena1cDefeate = playerInfo["CompanionBattle_Defeat"].AsInt;

                        ArenaStaticData.ArenaRating3 = playerInfo["OtherBattle_Score"].AsInt;
                        ArenaStaticData.Arena3Win = playerInfo["OtherBattle_Victory"].AsInt;
                        ArenaStaticData.Arena3Defeate = playerInfo["OtherBattle_Defeat"].AsInt;

                        return null;
                    }
                    catch (Exception e)
                    {
                        return e;
                    }
                },
                false,
                true
                ));
        }

        /// <summary>
        /// Asks the server for random opponents and, in 3v3, random teammates; Properties carries
        /// two extra id and gender pairs. Which fields the reply fills depends on
        /// ArenaStaticData.is3VS3, not on the type sent.
        /// </summary>
        public override IEnumerator ArenaRandomAI(params int[] Properties)
        {
            List<PhotonPlayer> myTeam = new List<PhotonPlayer>();

            int arenaType = ArenaHandler.GetArenaType();
            // Type 1 is sent as 0. myTeam is created empty just above, so its Count is 0 and type
            // 2 is sent as 2; other types are sent unchanged.
            if (arenaType == 1)
                arenaType = 0;
            if (arenaType == 2)
                arenaType = myTeam.Count != 1 ? 2 : 3;

            string Arena_PHP_URL = "https://www.belretor.example/DatabasePhp/Arena/renew_ArenaRandomAi.php";
            WWWForm ArenaForm = new WWWForm();
            ArenaForm.AddField("uuid", GameInformation.UserUniqueID);
            ArenaForm.AddField("type", arenaType);

            // An empty Properties sends zeros for both extra pairs; a non-empty call reads the
            // first four values, so it must pass at least four or the indexing throws before any
            // request is made.
            if (Properties.Length <= 0)
            {
                ArenaForm.AddField("idnum2", 0);
                ArenaForm.AddField("chargen2", 0);
                ArenaForm.AddField("idnum3", 0);
                ArenaForm.AddField("chargen3", 0);
            }
            else
            {
                ArenaForm.AddField("idnum2", Properties[0]);
                ArenaForm.AddField("chargen2", Properties[1]);
                ArenaForm.AddField("idnum3", Properties[2]);
                ArenaForm.AddField("chargen3", Properties[3]);
            }

            WWWUtility www = new WWWUtility();
            // Unlike the other arena requests in this class, the final CreateWWW argument here is
            // false.
            yield return ServerFunction.StartCoroutine(www.CreateWWW(
                Arena_PHP_URL, ArenaForm,
                EchoData =>
                {
                    try
                    {
                        SimpleJSON.JSONNode randomPlayers = null;

                        iCount = 0;

                        int result = SimpleJSON.JSON.Parse(EchoData, "arena_random_ai", out randomPlayers);
                        if (result < 1)
                            return new Exception(www.ErrorString(result));

                        if (ArenaStaticData.is3VS3)
                        {
                            // The first three entries fill enemy slots 0 to 2. Later entries go to
                            // alias slot i - 2, so entry 3 lands in slot 1 and entry 4 in slot 2.
                            // These fixed arrays are written in place, so they must already exist
                            // with room for those indices.
                            for (int i = 0; i < randomPlayers["random_ai"].Count; i++)
                            {
                                SimpleJSON.JSONNode randomPlayer = randomPlayers["random_ai"][i];
                                if (i < 3)
                                {
                                    ArenaStaticData.arenaEnemyTeamRandID[i] = randomPlayer["Player_ID"].AsInt;
                                    ArenaStaticData.arenaEnemyTeamChGen[i] = randomPlayer["Player_Chargen"].AsInt;
                                    ArenaStaticData.arenaEnemyTeamName[i] = randomPlayer["Player_Name"].ToString();
                                    ArenaStaticData.arenaEnemyTeamLevel[i] = randomPlayer["PlayerLevel"].AsInt;
                                }
                                else
                                {
                                    ArenaStaticData.arenaAliasTeamRandID[i - 2] = randomPlayer["Player_ID"].AsInt;
                                    ArenaStaticData.arenaAliasTeamChGen[i - 2] = randomPlayer["Player_Chargen"].AsInt;
                                    ArenaStaticData.arenaAliasTeamName[i - 2] = randomPlayer["Player_Name"].ToString();
                                    ArenaStaticData.arenaAliasTeamLevel[i - 2] = randomPlayer["PlayerLevel"].AsInt;
                                }
                            }
                        }
                        else
                        {
                            // Outside 3v3 only the first entry is used and any further entries are
                            // ignored.
                            SimpleJSON.JSONNode randomPlayer = randomPlayers["random_ai"][0];
                            ArenaStaticData.arenaEnemyRandID = randomPlayer["Player_ID"].AsInt;
                            ArenaStaticData.arenaEnemyChGen = randomPlayer["Player_Chargen"].AsInt;
                            ArenaStaticData.arenaEnemyName = randomPlayer["Player_Name"].ToString();
                            ArenaStaticData.arenaEnemyLevel = randomPlayer["PlayerLevel"].AsInt;
                        }

                        return null;
                    }
                    catch (Exception e)
                    {
                        return e;
                    }
                },
                false,
                false
                ));

        }

        /// <summary>
        /// Fetches a slice of the ranking table; min, max and isfriend are sent as form fields
        /// unchanged. It fills the same five ArenaRank arrays as ArenaMyRank, so whichever request
        /// finishes last decides their contents, and it never sets ArenaMyRank.
        /// </summary>
        public override IEnumerator ArenaRanking(int min, int max, int isfriend)
        {
            string Arena_PHP_URL = "https://www.belretor.example/DatabasePhp/Arena/renew_ArenaRanking.php";

            WWWForm ArenaForm = new WWWForm();
            ArenaForm.AddField("uuid", GameInformation.UserUniqueID);
            ArenaForm.AddField("type", ArenaHandler.GetArenaType());
            ArenaForm.AddField("isfriend", isfriend);
            ArenaForm.AddField("min", min);
            ArenaForm.AddField("max", max);

            WWWUtility www = new WWWUtility();
            yield return ServerFunction.StartCoroutine(www.CreateWWW(
                Arena_PHP_URL, ArenaForm,
                EchoData =>
                {
                    try
                    {
                        SimpleJSON.JSONNode ranks = null;

                        int result = SimpleJSON.JSON.Parse(EchoData, "arena_ranking", out ranks);
                        if (result < 1)
                            return new Exception(www.ErrorString(result));

                        ArenaStaticData.ArenaRank = new int[ranks["rankingList"].Count];
                        ArenaStaticData.ArenaRankID = new int[ranks["rankingList"].Count];
                        ArenaStaticData.ArenaRankGender = new int[ranks["rankingList"].Count];
                        ArenaStaticData.ArenaRankName = new string[ranks["rankingList"].Count];
                        ArenaStaticData.ArenaRankPoint = new int[ranks["rankingList"].Count];

                        for (int i = 0; i < ranks["rankingList"].Count; i++)
                        {
                            SimpleJSON.JSONNode rank = ranks["rankingList"][i];

                            ArenaStaticData.ArenaRank[i] = rank["Arena_Rank"].AsInt;
                            ArenaStaticData.ArenaRankID[i] = rank["Player_CharID"].AsInt;
                            ArenaStaticData.ArenaRankGender[i] = rank["Player_CharGen"].AsInt;
                            ArenaStaticData.ArenaRankName[i] = rank["Player_Name"].ToString();
                            ArenaStaticData.ArenaRankPoint[i] = rank["Score"].AsInt;
                        }

                        ArenaStaticData.ArenaRankUpdate = true;

                        return null;
                    }
                    catch (Exception e)
                    {
                        return e;
                    }
                },
                false,
                true
                ));
        }
    }

    [Serializable]
    public partial class OLDArena : ServerFunction.Arena_Instance
    {
        public OLDArena()
        {
        }

        /// <summary>
        /// OLDArena talks to plain-text endpoints with the MD5 codec form and handles retries
        /// itself. ArenaClear sends judg and the arena type; a transport error or a reply of "2"
        /// counts as a failure and starts a nested ArenaClear on CoroutineHandler that this run
        /// waits on, and any other reply ends with a one-second wait.
        /// </summary>
        public override IEnumerator ArenaClear(int judg)
        {
            string Arena_PHP_URL = "https://www.belretor.example/DatabasePhp/Arena/ArenaPlayerClear.php";
            string passcode = timerLoadingScreen.key_val;
            int userID = GameInformation.UserIDRandNumber;
            // The id is turned into text with ToString and joined with +, which gives the same
            // text as the string.Concat used for achievements.
            string MD5Code = GameInformation.Md5Sum(userID.ToString() + GameInformation.CharacterPlayer.ToString() + passcode);
            WWWForm ArenaForm = new WWWForm();
            int arenaType = ArenaHandler.GetArenaType();
            ArenaForm.AddField("idnum", GameInformation.UserIDRandNumber);
            ArenaForm.AddField("chargen", GameInformation.CharacterPlayer);
            ArenaForm.AddField("codec", MD5Code);
            ArenaForm.AddField("judg", judg);
            ArenaForm.AddField("type", arenaType);
            WWW ArenaResult = new WWW(Arena_PHP_URL, ArenaForm);
            yield return ArenaResult.Get;
            if (!string.IsNullOrEmpty(ArenaResult.error))
            {
                // iCount grows by one per failed attempt across the nested retries; once it
                // reaches 100 the error panel is shown and no further attempt starts, and each
                // waiting run then finishes in turn.
                ++iCount;
                if (iCount >= 100)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    error.InitializeMessage("Error! Please Try again");
                }
                else
                {
                    Debug.Log(ArenaResult.error);
                    yield return CoroutineHandler.Instance.StartCoroutine(ArenaClear(judg));
                }
            }
            else if (ArenaResult.text.Equals("2"))
            {
                ++iCount;
                if (iCount >= 100)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("Error! Please Try again");
                    // After the panel is shown this branch sets the counter back to 0, so a later
                    // call starts a fresh count of 100.
                    iCount = 0;
                }
                else
                    yield return CoroutineHandler.Instance.StartCoroutine(ArenaClear(judg));
            }
            else
            {
                // A good reply resets the count, so the next run of failures is counted from zero.
                iCount = 0;
                try
                {
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message);
                    ArenaHandler.ToLobby();
                }
                // A caller that yields on this coroutine resumes one second after a good reply.
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Loads the player's ranking list from a reply delimited by '@' and ','. ArenaRankUpdate
        /// is lowered first and raised again only on the branch that parses a reply, so a reader
        /// polling the flag waits until the arrays are rebuilt and sees it stay false while retries
        /// run.
        /// </summary>
        public override IEnumerator ArenaMyRanking()
        {
            ArenaStaticData.ArenaRankUpdate = false;
            string Arena_PHP_URL = "https://www.belretor.example/DatabasePhp/Arena/ArenaMyRanking.php";
            string getcode = timerLoadingScreen.key_val;
            int userID = GameInformation.UserIDRandNumber;
            string MD5Code = GameInformation.Md5Sum(userID.ToString() + GameInformation.CharacterPlayer.ToString() + getcode);
            WWWForm ArenaForm = new WWWForm();
            ArenaForm.AddField("idnum", GameInformation.UserIDRandNumber);
            ArenaForm.AddField("chargen", GameInformation.CharacterPlayer);
            ArenaForm.AddField("codec", MD5Code);
            ArenaForm.AddField("type", ArenaHandler.GetArenaType());
            WWW ArenaRankInfo = new WWW(Arena_PHP_URL, ArenaForm);
            yield return ArenaRankInfo.Get;
            // Failures follow the same pattern as ArenaClear: each retry is a nested
            // ArenaMyRanking on CoroutineHandler, and the panel appears once iCount reaches 100.
            if (!string.IsNullOrEmpty(ArenaRankInfo.error))
            {
                ++iCount;
                if (iCount >= 100)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    error.InitializeMessage("Error! Please Try again");
                }
                else
                    yield return CoroutineHandler.Instance.StartCoroutine(ArenaMyRanking());
            }
            else if (ArenaRankInfo.text.Equals("2"))
            {
                ++iCount;
                if (iCount >= 100)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("Error! Please Try again");
                }
                else
                    yield return CoroutineHandler.Instance.StartCoroutine(ArenaMyRanking());
            }
            else
            {
                try
                {
                    int rankIndex = 0;
                    iCount = 0;
                    // Five '@' columns hold rank, character id, gender, name and points, each a
                    // comma list with one entry per row. For "1,2@10,11@0,1@A,B@500,480" the
                    // arrays become [1,2], [10,11], [0,1], [A,B] and [500,480].
                    string[] columnTexts = ArenaRankInfo.text.Split('@');
                    string[] ranks = columnTexts[0].Split(',');
                    string[] characterIds = columnTexts[1].Split(',');
                    string[] genders = columnTexts[2].Split(',');
                    string[] names = columnTexts[3].Split(',');
                    string[] points = columnTexts[4].Split(',');
                    // Each array is sized from its own column, but the loop runs over
                    // ranks.Length, so a later column with fewer entries throws inside the try.
                    ArenaStaticData.ArenaRank = new int[ranks.Length];
                    ArenaStaticData.ArenaRankID = new int[characterIds.Length];
                    ArenaStaticData.ArenaRankGender = new int[genders.Length];
                    ArenaStaticData.ArenaRankName = new string[names.Length];
                    ArenaStaticData.ArenaRankPoint = new int[points.Length];
                    // rankIndex starts at 0 and grows with i, so both index the same row.
                    for (int i = 0; i < ranks.Length; ++i)
                    {
                        if (GameInformation.FinalUsername == names[i])
                        {
                            ArenaStaticData.ArenaMyRank = int.Parse(ranks[i]);
                        }
                        ArenaStaticData.ArenaRank[rankIndex] = int.Parse(ranks[i]);
                        ArenaStaticData.ArenaRankID[rankIndex] = int.Parse(characterIds[i]);
                        ArenaStaticData.ArenaRankGender[rankIndex] = int.Parse(genders[i]);
                        ArenaStaticData.ArenaRankName[rankIndex] = names[i];
                        ArenaStaticData.ArenaRankPoint[rankIndex] = int.Parse(points[i]);
                        ++rankIndex;
                    }
                }
                catch (Exception ex)
                {
                    // A parse error is only logged; depending on where it happened, the arrays
                    // hold the old data or a partly filled new set, and ArenaRankUpdate is still
                    // raised below.
                    Debug.Log(ex.Message);
                }
                ArenaStaticData.ArenaRankUpdate = true;
                // The coroutine ends 0.3 seconds after the flag is raised, so a caller yielding on
                // it resumes after that delay.
                yield return new WaitForSeconds(0.3f);
            }
        }
    }
}
