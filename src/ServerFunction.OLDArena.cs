/*
 * Fetches arena data for the current character from the game server as coroutines and copies the
 * parsed replies into the static fields of ArenaStaticData. The three requests share one pattern:
 * a form carrying the character's id, its CharacterPlayer value and a codec, then a yield on the
 * request. A transport error or a reply of exactly "2" starts the same request again and waits for
 * it, counting attempts in iCount until an error panel stops the chain. Replies are plain text
 * split on '@' and ','. A parse failure sends the player to the lobby in the first two requests,
 * but is only logged in the ranking request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
    public partial class OLDArena : ServerFunction.Arena_Instance
    {
        /// <summary>
        /// Loads medal, rating, win and defeat counts for three arena kinds into ArenaStaticData
        /// and then waits 0.3 seconds before finishing.
        /// </summary>
        public override IEnumerator ArenaPlayerInfo()
        {
            string PHP_URL = "https://www.belretor.example/DatabasePhp/Arena/ArenaPlayerInfo.php";

            string getcode = timerLoadingScreen.key_val;
            int id = GameInformation.UserIDRandNumber;
            // The codec joins the numeric id, CharacterPlayer and the key from timerLoadingScreen,
            // in that order, and hashes them with GameInformation.Md5Sum; the other requests here
            // build it the same way.
            string codec = GameInformation.Md5Sum(id.ToString() + GameInformation.CharacterPlayer + getcode);

            WWWForm ArenaForm = new WWWForm();
            ArenaForm.AddField("idnum", GameInformation.UserIDRandNumber);
            ArenaForm.AddField("chargen", GameInformation.CharacterPlayer);
            ArenaForm.AddField("codec", codec);

            WWW ArenaInfo = new WWW(PHP_URL, ArenaForm);
            // The coroutine resumes only once the request has finished, so error and text are both
            // ready to be read below.
            yield return ArenaInfo.Get;

            if (!String.IsNullOrEmpty(ArenaInfo.error))
            {
                // iCount is the same field that the other requests in this class increment, so
                // failures from all of them count toward one limit of 100.
                iCount++;

                if (iCount >= 100)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    screen.InitializeMessage("Error! Please Try again");
                    yield break;
                }

                // Each retry runs as a nested coroutine that this one waits on, so a long run of
                // failures builds a chain of waiting coroutines, one per attempt.
                yield return CoroutineHandler.Instance.StartCoroutine(ArenaPlayerInfo());
                yield break;
            }
            else
            {
                // An empty reply parses nothing and leaves ArenaStaticData as it was, then falls
                // through to the final wait.
                if (!String.IsNullOrEmpty(ArenaInfo.text))
                {
                    // A body of exactly "2" is handled like a transport error and counts toward
                    // the same retry limit.
                    if (ArenaInfo.text.Equals("2"))
                    {
                        iCount++;

                        if (iCount >= 100)
                        {
                            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                            DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            screen.InitializeMessage("Error! Please Try again");
                            yield break;
                        }

                        yield return CoroutineHandler.Instance.StartCoroutine(ArenaPlayerInfo());
                        yield break;
                    }

                try
                {
                    // The reply needs at least ten comma-separated integers: the medal count, then
                    // rating, wins and defeats for arena 1, for 1c and for 3. For example,
                    // "5,1200,3,1,1100,0,2,1000,4,4" sets ArenaMedal to 5 and ArenaRating1c to
                    // 1100.
                    string[] ss = ArenaInfo.text.Split(',');

                    ArenaStaticData.ArenaMedal = int.Parse(ss[0]);

                    ArenaStaticData.ArenaRating1 = int.Parse(ss[1]);
                    ArenaStaticData.Arena1Win = int.Parse(ss[2]);
                    ArenaStaticData.Arena1Defeate = int.Parse(ss[3]);

                    ArenaStaticData.ArenaRating1c = int.Parse(ss[4]);
                    ArenaStaticData.Arena1cWin = int.Parse(ss[5]);
                    ArenaStaticData.Arena1cDefeate = int.Parse(ss[6]);

                    ArenaStaticData.ArenaRating3 = int.Parse(ss[7]);
                    ArenaStaticData.Arena3Win = int.Parse(ss[8]);
                    ArenaStaticData.Arena3Defeate = int.Parse(ss[9]);
                }
                catch (Exception ex)
                {
                    // Fields parsed before the failing one keep their new values, and the earlier
                    // fields are not rolled back before the player returns to the lobby.
                    Debug.Log(ex.Message);
                    ArenaHandler.ToLobby();
                }
                }
            }

            yield return new WaitForSeconds(0.3f);
        }

        /// <summary>
        /// Asks the server for random opponents and fills either the 3v3 enemy and ally arrays or
        /// the single-enemy fields. Properties must be empty or hold at least four values, used as
        /// id and CharacterPlayer pairs for teammates two and three.
        /// </summary>
        public override IEnumerator ArenaRandomAI(params int[] Properties)
        {
            string PHP_URL = "https://www.belretor.example/DatabasePhp/Arena/ArenaRandomAi.php";

            string getcode = timerLoadingScreen.key_val;
            int userID = GameInformation.UserIDRandNumber;
            string codec = GameInformation.Md5Sum(userID.ToString() + GameInformation.CharacterPlayer + getcode);
            List<PhotonPlayer> myTeam = new List<PhotonPlayer>();

            WWWForm AiForm = new WWWForm();
            // An arena type of 1 is sent to the server as 0, and a type of 2 is sent as 2 or 3
            // depending on the count of myTeam.
            int arenaType = ArenaHandler.GetArenaType();
            if (arenaType == 1)
            {
                arenaType = 0;
            }

            if (arenaType == 2)
            {
                arenaType = (myTeam.Count != 1 ? 2 : 3);
            }

            AiForm.AddField("idnum1", GameInformation.UserIDRandNumber);
            AiForm.AddField("chargen1", GameInformation.CharacterPlayer);

            // With no Properties, both teammate slots are sent as "0". Otherwise indices 0 to 3
            // are read directly, so passing one to three values throws before any request is made.
            if (Properties.Length <= 0)
            {
                AiForm.AddField("idnum2", "0");
                AiForm.AddField("chargen2", "0");

                AiForm.AddField("idnum3", "0");
                AiForm.AddField("chargen3", "0");
            }
            else
            {
                AiForm.AddField("idnum2", Properties[0]);
                AiForm.AddField("chargen2", Properties[1]);

                AiForm.AddField("idnum3", Properties[2]);
                AiForm.AddField("chargen3", Properties[3]);
            }

            AiForm.AddField("codec", codec);
            // The form sends the remapped arenaType, whereas ArenaRanking sends the raw value from
            // GetArenaType.
            AiForm.AddField("type", arenaType);

            WWW AiInfo = new WWW(PHP_URL, AiForm);
            yield return AiInfo.Get;

            if (!String.IsNullOrEmpty(AiInfo.error))
            {
                iCount++;

                if (iCount >= 100)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    screen.InitializeMessage("Error! Please Try again");
                    yield break;
                }

                // The retry passes the same Properties along, so the teammate fields are sent
                // again unchanged.
                yield return CoroutineHandler.Instance.StartCoroutine(ArenaRandomAI(Properties));
            }
            else
            {
                if (AiInfo.text.Equals("2"))
                {
                    iCount++;

                    if (iCount >= 100)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                        DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        screen.InitializeMessage("Error! Please Try again");
                        yield break;
                    }

                    yield return CoroutineHandler.Instance.StartCoroutine(ArenaRandomAI(Properties));
                    yield break;
                }

                try
                {
                    // A 3v3 reply has four '@' sections (ids, CharacterPlayer values, names,
                    // levels), and each section needs at least six comma-separated entries.
                    if (ArenaStaticData.is3VS3)
                    {
                        string[] characters = AiInfo.text.Split('@');
                        Debug.Log(characters);
                        for (int j = 0; j < 3; ++j)
                        {
                            // Entries 0 to 2 of each section are the three enemies. For example,
                            // ids "11,12,13,14,15,16" give enemy ids 11, 12 and 13.
                            ArenaStaticData.arenaEnemyTeamRandID[j] = int.Parse(characters[0].Split(',')[j]);
                            ArenaStaticData.arenaEnemyTeamChGen[j] = int.Parse(characters[1].Split(',')[j]);
                            ArenaStaticData.arenaEnemyTeamName[j] = characters[2].Split(',')[j];
                            ArenaStaticData.arenaEnemyTeamLevel[j] = int.Parse(characters[3].Split(',')[j]);
                        }

                        // Ally slots 1 and 2 take entries 4 and 5, so with the ids above they get
                        // 15 and 16. Entry 3 and ally slot 0 are not touched.
                        for (int j = 1; j < 3; ++j)
                        {
                            int k = j + 3;
                            ArenaStaticData.arenaAliasTeamRandID[j] = int.Parse(characters[0].Split(',')[k]);
                            ArenaStaticData.arenaAliasTeamChGen[j] = int.Parse(characters[1].Split(',')[k]);
                            ArenaStaticData.arenaAliasTeamName[j] = characters[2].Split(',')[k];
                            ArenaStaticData.arenaAliasTeamLevel[j] = int.Parse(characters[3].Split(',')[k]);
                        }
                    }
                    else
                    {
                        // For a single opponent, each of the four '@' sections holds one value,
                        // and the name is stored as raw text.
                        string[] characters = AiInfo.text.Split('@');

                        ArenaStaticData.arenaEnemyRandID = int.Parse(characters[0]);
                        ArenaStaticData.arenaEnemyChGen = int.Parse(characters[1]);
                        ArenaStaticData.arenaEnemyName = characters[2];
                        ArenaStaticData.arenaEnemyLevel = int.Parse(characters[3]);
                    }
                }
                catch (Exception ex)
                {
                    // The enemy arrays may already be partly overwritten when this runs, and the
                    // exception is logged in several parts before the player returns to the lobby.
                    Debug.LogError(ex.Message);
                    Debug.LogError(ex.Data);
                    Debug.LogError(ex.HelpLink);
                    Debug.LogError(ex.StackTrace);

                    ArenaHandler.ToLobby();
                }
            }
        }

        /// <summary>
        /// Requests the ranking slice from min to max, optionally limited to friends through
        /// isfriend, and fills the parallel ArenaRank arrays. ArenaRankUpdate is then raised to
        /// signal the new data.
        /// </summary>
        public override IEnumerator ArenaRanking(int min, int max, int isfriend = 0)
        {
            string PHP_URL = "https://www.belretor.example/DatabasePhp/Arena/ArenaRanking.php";

            string getcode = timerLoadingScreen.key_val;
            int id = GameInformation.UserIDRandNumber;
            string codec = GameInformation.Md5Sum(id.ToString() + GameInformation.CharacterPlayer + getcode);

            WWWForm ArenaForm = new WWWForm();
            ArenaForm.AddField("idnum", GameInformation.UserIDRandNumber);
            ArenaForm.AddField("chargen", GameInformation.CharacterPlayer);
            ArenaForm.AddField("codec", codec);
            // Unlike ArenaRandomAI, the type is sent exactly as GetArenaType returns it.
            ArenaForm.AddField("type", ArenaHandler.GetArenaType());
            ArenaForm.AddField("isfriend", isfriend);
            ArenaForm.AddField("min", min);
            ArenaForm.AddField("max", max);

            WWW ArenaTopRankInfo = new WWW(PHP_URL, ArenaForm);
            yield return ArenaTopRankInfo.Get;

            if (!String.IsNullOrEmpty(ArenaTopRankInfo.error))
            {
                iCount++;

                // iCount is converted to float for this comparison, so the limit matches the
                // integer check of 100 in the other requests.
                if (iCount >= 100f)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    screen.InitializeMessage("Error! Please Try again");
                    yield break;
                }

                yield return CoroutineHandler.Instance.StartCoroutine(ArenaRanking(min, max, isfriend));
                yield break;
            }
            else
            {
                if (ArenaTopRankInfo.text.Equals("2"))
                {
                    iCount++;

                    if (iCount >= 100f)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                        DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        screen.InitializeMessage("Error! Please Try again");
                        yield break;
                    }

                    yield return CoroutineHandler.Instance.StartCoroutine(ArenaRanking(min, max, isfriend));
                    yield break;
                }

                try
                {
                    int index = 0;

                    // The reply has five '@' sections in this order: ranks, ids, genders, names
                    // and points, each split on ','.
                    string[] dataCollections = ArenaTopRankInfo.text.Split('@');

                    string[] sArenaRank = dataCollections[0].Split(',');
                    // An empty first section means no entries. ArenaRank becomes a single 0 and
                    // the flag is raised right away, so the final one-second wait is skipped.
                    if (sArenaRank[0] == string.Empty)
                    {
                        ArenaStaticData.ArenaRank = new int[1];
                        ArenaStaticData.ArenaRank[0] = 0;
                        ArenaStaticData.ArenaRankUpdate = true;
                        yield break;
                    }

                    string[] sArenaRankID = dataCollections[1].Split(',');
                    string[] sArenaRankGender = dataCollections[2].Split(',');
                    string[] sArenaRankName = dataCollections[3].Split(',');
                    string[] sArenaRankPoint = dataCollections[4].Split(',');

                    // Names and points are sized from the rank count, like the rank array, so any
                    // section shorter than the rank list throws inside the loop.
                    ArenaStaticData.ArenaRank = new int[sArenaRank.Length];
                    ArenaStaticData.ArenaRankID = new int[sArenaRankID.Length];
                    ArenaStaticData.ArenaRankGender = new int[sArenaRankGender.Length];
                    ArenaStaticData.ArenaRankName = new string[sArenaRank.Length];
                    ArenaStaticData.ArenaRankPoint = new int[sArenaRank.Length];

                    // index always equals j, so entry j of every section lands at position j of
                    // every array.
                    for (int j = 0; j < sArenaRank.Length; j++)
                    {
                        ArenaStaticData.ArenaRank[index] = int.Parse(sArenaRank[j]);
                        ArenaStaticData.ArenaRankID[index] = int.Parse(sArenaRankID[j]);
                        ArenaStaticData.ArenaRankGender[index] = int.Parse(sArenaRankGender[j]);
                        ArenaStaticData.ArenaRankName[index] = sArenaRankName[j];
                        ArenaStaticData.ArenaRankPoint[index] = int.Parse(sArenaRankPoint[j]);

                        ++index;
                    }
                }
                catch (Exception ex)
                {
                    // The arrays stay partly filled after a parse failure, and because
                    // ArenaRankUpdate is still raised below, readers can see that partial data.
                    Debug.Log(ex.Message);
                }
            }
            // This is reached after a parse, whether or not it succeeded, but not when the retry
            // limit was hit and the method exited early.
            ArenaStaticData.ArenaRankUpdate = true;

            // The coroutine stays alive for one more second after raising the flag before it
            // finishes.
            yield return new WaitForSeconds(1f);
        }
    }
}
