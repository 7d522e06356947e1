/*
 * Talks to the friend and block-list PHP endpoints with form posts, one coroutine per
 * Friend_Instance operation. Every request sends GameInformation.UserIDRandNumber and
 * CharacterPlayer, sometimes with extra fields. It also sends a codec field: the Md5Sum of some of
 * those values plus timerLoadingScreen.key_val, which is hashed but never sent itself. Replies are
 * plain text, either a status code such as "0" or '@'-separated segments whose items are split by
 * '+' or ','. On a transport error each method starts itself again with the same arguments.
 * Results reach the caller only through the passed callback, which is skipped when the reply is
 * empty or not a success code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction {
    public partial class OLDFriend : Friend_Instance {
        public OLDFriend() { }
        /// <summary>
        /// Fetches the blocked list and passes it to action as four parallel arrays under "name",
        /// "level", "id" and "gender", where index i of each describes one player. Example: the
        /// reply "Ann+Bob@12+30@5+9@0+1" gives name ["Ann","Bob"], level ["12","30"], id ["5","9"]
        /// and gender ["0","1"].
        /// </summary>
        public override IEnumerator FriendBlockList(Action<Dictionary<string, string[]>> action) {

            string m_strPasscode = timerLoadingScreen.key_val;
            // The hash input is id, character number and passcode joined as strings in that order,
            // while only id and character go into the form; changing the order or the inputs
            // changes the codec.
            string m_strCode = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
                                                        GameInformation.CharacterPlayer.ToString() + m_strPasscode);
            string m_strDataURL = "https://www.gamestudio.example/DatabasePhp/LoadPlayerData_SP/Blocked_List/BlockList_canUnblock.php";
            WWWForm m_pWWWForm = new WWWForm();

            m_pWWWForm.AddField("idnum", GameInformation.UserIDRandNumber);
            m_pWWWForm.AddField("chargen", GameInformation.CharacterPlayer);
            m_pWWWForm.AddField("codec", m_strCode);

            WWW m_pWWW = new WWW(m_strDataURL, m_pWWWForm);

            yield return m_pWWW.Get;

            if (m_pWWW.error != null) {
                // A transport error restarts the whole request with a freshly computed hash, and
                // this coroutine waits for that retry; the retry calls action itself, so the
                // original stops here.
                yield return StartCoroutine(FriendBlockList(action));
                yield break;
            }


            Dictionary<string, string[]> resData = null;
            string[] strBuffer = m_pWWW.text.Split('@');
            // This guard has to stay ahead of the indexing below, which reads segments 0 to 3. An
            // empty first segment is treated as nothing to report, and action is not called.
            if (strBuffer.Length < 4 || strBuffer[0].Equals(string.Empty)) { yield break; }


            resData = new Dictionary<string, string[]>();
            resData.Add("name", strBuffer[0].Split('+'));
            resData.Add("level", strBuffer[1].Split('+'));
            resData.Add("id", strBuffer[2].Split('+'));
            resData.Add("gender", strBuffer[3].Split('+'));

            action(resData);
        }

        /// <summary>
        /// Blocks the player shown on the LobbyPlayerPanel screen. The id, gender and view id all
        /// come from that screen, and friendName is used only in the DEL_FRIEND socket message. The
        /// lobby screen must be active when this runs, because its fields are read with no null
        /// check; the confirmation panel may be absent. A success reply removes the friendship over
        /// the socket and adds the id to blockedPlayersList. It then sends an RPC to the blocked
        /// player's owner, destroys that player's object locally and closes the confirmation panel.
        /// </summary>
        public override IEnumerator FriendBlockPlayer(string friendName) {
            DynamicYesNoConfirmationScreen tmpScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
            LobbyPlayerScreen _lobby = UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel") as LobbyPlayerScreen;

            string passcode = timerLoadingScreen.key_val;

            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string Block_Char_URL = "https://www.gamestudio.example/DatabasePhp/LoadPlayerData_SP/Blocked_List/Block_Character.php";

            WWWForm Block_Char_Form = new WWWForm();

            Block_Char_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Block_Char_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Block_Char_Form.AddField("codec", code);
            Block_Char_Form.AddField("iblockid", _lobby.PlayerID);
            Block_Char_Form.AddField("iblockgen", _lobby.PlayerGender);

            WWW Block_Char_post = new WWW(Block_Char_URL, Block_Char_Form);

            yield return Block_Char_post[0];
            Debug.Log(Block_Char_post.text);
            if (Block_Char_post.error != null) {
                // The retry looks both screens up again, so the lobby panel must still be active
                // when it runs.
                yield return StartCoroutine(FriendBlockPlayer(friendName));
                yield break;
            }

            // Both "0" and "1" count as success; any other text leaves the lists, the socket and
            // the scene untouched. The RPC target is found from _lobby.ViewID, so it is sent
            // before that view's object is destroyed below.
            if (Block_Char_post.text == "0" || Block_Char_post.text == "1") {
                Dictionary<string, string> sendData = new Dictionary<string, string>();
                sendData["name"] = GameInformation.FinalUsername;
                sendData["friend"] = friendName;
                ChatUI.chatUi.socket.Emit("DEL_FRIEND", new JSONObject(sendData));
                // 메모리 상으로 블록 리스트 저장
                GameInformation.blockedPlayersList.Add(_lobby.PlayerID.ToString());
                // 컨트롤 플레이어 캐싱
                PhotonView pView = PhotonView.Find(GameInformation.playerViewID).gameObject.GetComponent<PhotonView>();
                // 서버상에 블락 플레이어 제거
                pView.RPC("RemoveMyPlayer", PhotonPlayer.Find(_lobby.ViewID), GameInformation.playerViewID, _lobby.PlayerID);
                // 로컬상에 블락 플레이어 제거
                GameObject player2 = PhotonView.Find(_lobby.ViewID).gameObject;
                // Only the local copy is removed here; the other client is reached only through
                // the RPC sent just above.
                UnityEngine.Object.Destroy(player2);
                if (tmpScreen != null) {
                    tmpScreen.OnBack();
                }
            }
        }

        /// <summary>
        /// Unblocks the character called name, and action runs only when the reply is exactly "0".
        /// This hash adds FinalUsername after the character number but leaves name out, even though
        /// name is sent as getfriend.
        /// </summary>
        public override IEnumerator UnBlock(string name, global::System.Action action) {


            string m_strPasscode = timerLoadingScreen.key_val;
            string m_strCode = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
                                        GameInformation.CharacterPlayer.ToString() + GameInformation.FinalUsername + m_strPasscode);
            string m_strDataURL = "https://www.gamestudio.example/DatabasePhp/LoadPlayerData_SP/Blocked_List/Unblock_Character.php";
            WWWForm m_pWWWForm = new WWWForm();

            m_pWWWForm.AddField("idnum", GameInformation.UserIDRandNumber);
            m_pWWWForm.AddField("chargen", GameInformation.CharacterPlayer);
            m_pWWWForm.AddField("getname", GameInformation.FinalUsername);
            m_pWWWForm.AddField("getfriend", name);
            m_pWWWForm.AddField("codec", m_strCode);

            WWW m_pWWW = new WWW(m_strDataURL, m_pWWWForm);

            yield return m_pWWW.Get;

            if (m_pWWW.error != null) {
                // This retry is started without yield, so the outer coroutine ends at once while
                // the retry runs on its own and still calls action on success.
                StartCoroutine(UnBlock(name, action));
                yield break;
            }

            if (string.Equals(m_pWWW.text, "0")) {
                action();
            }

        }

        /// <summary>
        /// Removes name from the friend list. The hash covers id, character number, FinalUsername,
        /// name and passcode in that order. Any reply other than "0" ends the coroutine without
        /// calling action.
        /// </summary>
        public override IEnumerator RemoveFriend(string name, global::System.Action action) {
            string m_strPasscode = timerLoadingScreen.key_val;
            string m_strCode = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
                                        GameInformation.CharacterPlayer.ToString() + GameInformation.FinalUsername + name + m_strPasscode);
            string m_strDataURL = "https://www.gamestudio.example/DatabasePhp/Friends/DeclineFriend.php";
            WWWForm m_pWWWForm = new WWWForm();

            m_pWWWForm.AddField("idnum", GameInformation.UserIDRandNumber);
            m_pWWWForm.AddField("chargen", GameInformation.CharacterPlayer);
            m_pWWWForm.AddField("getname", GameInformation.FinalUsername);
            m_pWWWForm.AddField("getfriend", name);
            m_pWWWForm.AddField("codec", m_strCode);

            WWW m_pWWW = new WWW(m_strDataURL, m_pWWWForm);

            yield return m_pWWW.Get;

            if (m_pWWW.error != null) {
                yield return StartCoroutine(RemoveFriend(name, action));
                yield break;
            }

            if (string.Equals(m_pWWW.text, "0")) {
                action();
            }

        }

        /// <summary>
        /// Segment 0 of the reply only has to be non-empty, and the lists start at segment 1, split
        /// by ',' rather than '+'. Indices 1 to 7 hold name, level, id, gender, date, online and
        /// channel, so a reply carrying data has eight segments. An empty segment 0, or a single
        /// segment, means action is not called.
        /// </summary>
        public override IEnumerator RecommendedFriends(global::System.Action<Dictionary<string, string[]>> action) {

            string m_strPasscode = timerLoadingScreen.key_val;
            string m_strCode = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
                                        GameInformation.CharacterPlayer.ToString() + GameInformation.FinalUsername + m_strPasscode);
            string m_strDataURL = "https://www.gamestudio.example/DatabasePhp/Friends/RecommendedFriends.php";
            WWWForm m_pWWWForm = new WWWForm();

            m_pWWWForm.AddField("idnum", GameInformation.UserIDRandNumber);
            m_pWWWForm.AddField("chargen", GameInformation.CharacterPlayer);
            m_pWWWForm.AddField("getname", GameInformation.FinalUsername);
            m_pWWWForm.AddField("codec", m_strCode);


            WWW m_pWWW = new WWW(m_strDataURL, m_pWWWForm);

            yield return m_pWWW.Get;

            if (m_pWWW.error != null) {
                yield return StartCoroutine(RecommendedFriends(action));
                yield break;
            }


            Dictionary<string, string[]> resData = null;
            string[] strBuffer = m_pWWW.text.Split('@');
            if (strBuffer[0].Equals(string.Empty)) { yield break; }

            if (strBuffer.Length > 1) {
                resData = new Dictionary<string, string[]>();
                resData.Add("name", strBuffer[1].Split(','));
                resData.Add("level", strBuffer[2].Split(','));
                resData.Add("id", strBuffer[3].Split(','));
                resData.Add("gender", strBuffer[4].Split(','));
                resData.Add("date", strBuffer[5].Split(','));
                resData.Add("online", strBuffer[6].Split(','));
                resData.Add("channel", strBuffer[7].Split(','));
                action(resData);
            }
        }

        /// <summary>
        /// Looks up m_strName and passes a single player as plain strings, not arrays, under the
        /// same seven keys the list methods use, read from segments 1 to 7. An empty segment 0 ends
        /// the search with no callback at all.
        /// </summary>
        public override IEnumerator SearchPlayer(global::System.Action<Dictionary<string, string>> action, string m_strName) {

            string m_strPasscode = timerLoadingScreen.key_val;
            string m_strCode = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
                                        GameInformation.CharacterPlayer.ToString() + GameInformation.FinalUsername + m_strPasscode);
            string m_strDataURL = "https://www.gamestudio.example/DatabasePhp/Friends/SearchPlayer.php";
            WWWForm m_pWWWForm = new WWWForm();

            m_pWWWForm.AddField("idnum", GameInformation.UserIDRandNumber);
            m_pWWWForm.AddField("chargen", GameInformation.CharacterPlayer);
            m_pWWWForm.AddField("getname", GameInformation.FinalUsername);
            m_pWWWForm.AddField("friendname", m_strName);
            m_pWWWForm.AddField("codec", m_strCode);


            WWW m_pWWW = new WWW(m_strDataURL, m_pWWWForm);

            yield return m_pWWW.Get;

            if (m_pWWW.error != null) {
                yield return StartCoroutine(SearchPlayer(action, m_strName));
                yield break;
            }


            Dictionary<string, string> resData = null;
            string[] strBuffer = m_pWWW.text.Split('@');
            if (strBuffer[0].Equals(string.Empty)) { yield break; }


            resData = new Dictionary<string, string>();
            resData.Add("name", strBuffer[1]);
            resData.Add("level", strBuffer[2]);
            resData.Add("id", strBuffer[3]);
            resData.Add("gender", strBuffer[4]);
            resData.Add("date", strBuffer[5]);
            resData.Add("online", strBuffer[6]);
            resData.Add("channel", strBuffer[7]);
            action(resData);
        }

        /// <summary>
        /// Segment 0 must be an integer string, because int.Parse throws on anything else once the
        /// empty check has passed. The reply puts status and channel at 5 and 6 and the date last
        /// at 7. Example: "2@Ann,Bob@12,30@5,9@0,1@1,0@3,3@d1,d2" gives online ["1","0"], channel
        /// ["3","3"] and date ["d1","d2"].
        /// </summary>
        public override IEnumerator PlayerFriendsList(global::System.Action<Dictionary<string, string[]>> action) {

            string m_strPasscode = timerLoadingScreen.key_val;
            string m_strCode = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
                                        GameInformation.CharacterPlayer.ToString() + GameInformation.FinalUsername + m_strPasscode);
            string m_strDataURL = "https://www.gamestudio.example/DatabasePhp/Friends/PlayerFriendsList.php";
            WWWForm m_pWWWForm = new WWWForm();

            m_pWWWForm.AddField("idnum", GameInformation.UserIDRandNumber);
            m_pWWWForm.AddField("chargen", GameInformation.CharacterPlayer);
            m_pWWWForm.AddField("getname", GameInformation.FinalUsername);
            m_pWWWForm.AddField("codec", m_strCode);


            WWW m_pWWW = new WWW(m_strDataURL, m_pWWWForm);

            yield return m_pWWW.Get;

            if (m_pWWW.error != null) {
                yield return StartCoroutine(PlayerFriendsList(action));
                yield break;
            }


            Dictionary<string, string[]> resData = null;
            string[] strBuffer = m_pWWW.text.Split('@');
            if (strBuffer[0].Equals(string.Empty)) { yield break; }

            int total_data = int.Parse(strBuffer[0]);
            string[] strFriend_Name = strBuffer[1].Split(',');
            string[] strFriend_Level = strBuffer[2].Split(',');
            string[] strFriend_ID = strBuffer[3].Split(',');
            string[] strFriend_Gender = strBuffer[4].Split(',');
            string[] strPlayer_Status = strBuffer[5].Split(',');
            string[] strPlayer_Channel = strBuffer[6].Split(',');
            string[] strFriend_Date = strBuffer[7].Split(',');


            resData = new Dictionary<string, string[]>();

            resData.Add("name", strFriend_Name);
            resData.Add("level", strFriend_Level);
            resData.Add("id", strFriend_ID);
            resData.Add("gender", strFriend_Gender);
            resData.Add("date", strFriend_Date);
            resData.Add("online", strPlayer_Status);
            resData.Add("channel", strPlayer_Channel);

            action(resData);
        }

        /// <summary>
        /// m_arrData is read by position: index 0 is the friend's name, 2 their character number
        /// and 3 their id number. Index 1 is never read, but the array needs at least four entries.
        /// The hash appends 3, 2 and 0 after FinalUsername; type is sent but not hashed. A reply of
        /// "0" runs action, "4" calls Error.FriendCountOver instead, and any other reply does
        /// nothing.
        /// </summary>
        public override IEnumerator AcceptFriends(string[] m_arrData, int type, global::System.Action action) {

            string m_strPasscode = timerLoadingScreen.key_val;
            string m_strCode = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
                                    GameInformation.CharacterPlayer.ToString() + GameInformation.FinalUsername
                                    + m_arrData[3] + m_arrData[2] + m_arrData[0] + m_strPasscode);
            string m_strDataURL = "https://www.gamestudio.example/DatabasePhp/Friends/AcceptFriends.php";
            WWWForm m_pWWWForm = new WWWForm();

            m_pWWWForm.AddField("idnum", GameInformation.UserIDRandNumber);
            m_pWWWForm.AddField("chargen", GameInformation.CharacterPlayer);
            m_pWWWForm.AddField("getname", GameInformation.FinalUsername);
            m_pWWWForm.AddField("friend_idnum", m_arrData[3]);
            m_pWWWForm.AddField("friend_chargen", m_arrData[2]);
            m_pWWWForm.AddField("getfriend", m_arrData[0]);
            m_pWWWForm.AddField("type", type);
            m_pWWWForm.AddField("codec", m_strCode);

            WWW m_pWWW = new WWW(m_strDataURL, m_pWWWForm);

            yield return m_pWWW.Get;

            if (m_pWWW.error != null) {
                // Started without yield, like UnBlock's retry, so this coroutine finishes at once
                // and the retry's outcome is not awaited.
                StartCoroutine(AcceptFriends(m_arrData,type,action));
                yield break;
            }

            if (string.Equals(m_pWWW.text, "0")) {
                action();
            } else if (string.Equals(m_pWWW.text, "4")) {
                ServerFunction.Error.FriendCountOver();
            }

        }
    }
}
