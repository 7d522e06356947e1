/*
 * Implements the same Friend_Instance operations against JSON endpoints, identifying the player by
 * GameInformation.UserUniqueID and FinalUsername and sending no codec hash. Each method builds a
 * form and passes it, with a callback, to a new WWWUtility's CreateWWW, then waits for that
 * coroutine. The callback parses the echoed text with JSON.Parse under an operation key and treats
 * a returned code below 1 as failure. It hands CreateWWW an Exception on failure or null on
 * success, never throwing. List replies become seven parallel string arrays under name, level, id,
 * gender, date, online and channel, the same keys the form-based variant fills, and an empty list
 * is passed on as null.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static partial class ServerFunction
{
    public partial class renewFriend : Friend_Instance
    {
        /// <summary>
        /// Removes name as a friend. action takes no data and runs only when JSON.Parse returns 1
        /// or more.
        /// </summary>
        public override IEnumerator RemoveFriend(string name, Action action)
        {
            string url = "https://www.gamestudio.example/DatabasePhp/Friends/renew_DeclineFriend.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("getname", GameInformation.FinalUsername);
            form.AddField("getfriend", name);

            WWWUtility req = new WWWUtility();
            // The lambda receives the echoed text, and its return value, an Exception or null,
            // goes back to CreateWWW; every method in this class passes the same false and true
            // flags after it.
            yield return StartCoroutine(req.CreateWWW(url, form, EchoData =>
            {
                // The try also covers action, so an exception thrown inside the caller's callback
                // comes back to CreateWWW as this lambda's result instead of escaping.
                try
                {
                    JSONNode res;
                    int errorCode = JSON.Parse(EchoData, "declineFriend", out res);

                    if (errorCode < 1)
                    {
                        // A code below 1 becomes an Exception holding req.ErrorString's text,
                        // returned rather than thrown, and action is skipped.
                        return new Exception(req.ErrorString(errorCode));
                    }

                    action();

                    return null;
                }
                catch (Exception ex)
                {
                    return ex;
                }
            }, false, true));
        }


        /// <summary>
        /// Turns the recommendedFriendList array into parallel arrays, where row i of the reply
        /// fills index i of all seven, so the arrays always have equal length. Example: two rows
        /// give seven arrays of length 2, with the first row's Player_Chargen in gender[0]. A
        /// non-array or empty list calls action(null), so unlike the form variant the callback
        /// always runs and must handle null.
        /// </summary>
        public override IEnumerator RecommendedFriends(Action<Dictionary<string, string[]>> action)
        {
            string url = "https://www.gamestudio.example/DatabasePhp/Friends/renew_RecommendedFriends.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("getname", GameInformation.FinalUsername);

            WWWUtility req = new WWWUtility();
            yield return StartCoroutine(req.CreateWWW(url, form, EchoData =>
            {
                try
                {
                    JSONNode res;
                    int errorCode = JSON.Parse(EchoData, "recommendedFriend", out res);

                    if (errorCode < 1)
                    {
                        return new Exception(req.ErrorString(errorCode));
                    }

                    if (res["recommendedFriendList"].IsArray && res["recommendedFriendList"].Count > 0)
                    {
                        Dictionary<string, string[]> resData = new Dictionary<string, string[]>();

                        string[] arrFriend_Name = new string[res["recommendedFriendList"].Count];
                        string[] arrFriend_Level = new string[res["recommendedFriendList"].Count];
                        string[] arrFriend_ID = new string[res["recommendedFriendList"].Count];
                        string[] arrFriend_Char = new string[res["recommendedFriendList"].Count];
                        string[] arrFriend_Date = new string[res["recommendedFriendList"].Count];
                        string[] arrPlayer_Status = new string[res["recommendedFriendList"].Count];
                        string[] arrPlayer_Channel = new string[res["recommendedFriendList"].Count];


                        for (int i = 0; i < res["recommendedFriendList"].Count; i++)
                        {
                            JSONNode row = res["recommendedFriendList"][i];

                            // The output keys follow the shared layout rather than the JSON names:
                            // Player_Chargen goes under "gender", PlayerStatus under "online" and
                            // Player_Active_Date under "date".
                            arrFriend_Name[i] = row["Player_Name"].ToString();
                            arrFriend_Level[i] = row["Player_Level"].ToString();
                            arrFriend_ID[i] = row["Player_ID"].ToString();
                            arrFriend_Char[i] = row["Player_Chargen"].ToString();
                            arrFriend_Date[i] = row["Player_Active_Date"].ToString();
                            arrPlayer_Status[i] = row["PlayerStatus"].ToString();
                            arrPlayer_Channel[i] = row["Channel"].ToString();
                        }

                        resData.Add("name", arrFriend_Name);
                        resData.Add("level", arrFriend_Level);
                        resData.Add("id", arrFriend_ID);
                        resData.Add("gender", arrFriend_Char);
                        resData.Add("date", arrFriend_Date);
                        resData.Add("online", arrPlayer_Status);
                        resData.Add("channel", arrPlayer_Channel);

                        action(resData);
                    }
                    else
                    {
                        // An empty result still reaches the caller, as null rather than an empty
                        // dictionary.
                        action(null);
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    return ex;
                }
            }, false, true));
        }


        /// <summary>
        /// friendList is read as a single object, not an array, and its fields become single
        /// strings under the seven shared keys. When it has no members, action gets an empty
        /// dictionary rather than null. A null action is skipped while parsing still runs.
        /// </summary>
        public override IEnumerator SearchPlayer(Action<Dictionary<string, string>> action, string m_strName)
        {
            string url = "https://www.gamestudio.example/DatabasePhp/Friends/renew_SearchPlayer.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("getname", GameInformation.FinalUsername);
            form.AddField("friendname", m_strName);

            WWWUtility req = new WWWUtility();
            yield return StartCoroutine(req.CreateWWW(url, form, EchoData =>
            {
                JSONNode res;
                int errorCode;

                try
                {
                    errorCode = JSON.Parse(EchoData, "searchFriend", out res);

                    if (errorCode < 1)
                    {
                        return new Exception(req.ErrorString(errorCode));
                    }

                    JSONNode data = res["friendList"];

                    Dictionary<string, string> resData = new Dictionary<string, string>();
                    // All seven keys are added together or not at all, so a caller can test Count
                    // or any one key to tell whether a player was found.
                    if (data.Count > 0)
                    {
                        resData.Add("name", data["Player_Name"].ToString());
                        resData.Add("level", data["Player_Level"].ToString());
                        resData.Add("id", data["Player_ID"].ToString());
                        resData.Add("gender", data["Player_Chargen"].ToString());
                        resData.Add("date", data["Player_Active_Date"].ToString());
                        resData.Add("online", data["PlayerStatus"].ToString());
                        resData.Add("channel", data["Channel"].ToString());
                    }
                    if (action != null)
                    {
                        action(resData);
                    }

                    return null;
                }
                catch (Exception exc)
                {
                    return exc;
                }
            }, false, true));
        }


        /// <summary>
        /// Parses under "friendList" and reads rows from the array of the same name. Row layout,
        /// key names and the null-on-empty rule match RecommendedFriends.
        /// </summary>
        public override IEnumerator PlayerFriendsList(Action<Dictionary<string, string[]>> action)
        {
            string url = "https://www.gamestudio.example/DatabasePhp/Friends/renew_PlayerFriendsList.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("getname", GameInformation.FinalUsername);

            WWWUtility req = new WWWUtility();
            yield return StartCoroutine(req.CreateWWW(url, form, EchoData =>
            {
                try
                {
                    JSONNode res;
                    int errorCode = JSON.Parse(EchoData, "friendList", out res);

                    if (errorCode < 1)
                    {
                        return new Exception(req.ErrorString(errorCode));
                    }

                    if (res["friendList"].IsArray && res["friendList"].Count > 0)
                    {
                        Dictionary<string, string[]> resData = new Dictionary<string, string[]>();

                        string[] arrFriend_Name = new string[res["friendList"].Count];
                        string[] arrFriend_Level = new string[res["friendList"].Count];
                        string[] arrFriend_ID = new string[res["friendList"].Count];
                        string[] arrFriend_Char = new string[res["friendList"].Count];
                        string[] arrFriend_Date = new string[res["friendList"].Count];
                        string[] arrPlayer_Status = new string[res["friendList"].Count];
                        string[] arrPlayer_Channel = new string[res["friendList"].Count];


                        for (int i = 0; i < res["friendList"].Count; i++)
                        {
                            JSONNode row = res["friendList"][i];

                            arrFriend_Name[i] = row["Player_Name"].ToString();
                            arrFriend_Level[i] = row["Player_Level"].ToString();
                            arrFriend_ID[i] = row["Player_ID"].ToString();
                            arrFriend_Char[i] = row["Player_Chargen"].ToString();
                            arrFriend_Date[i] = row["Player_Active_Date"].ToString();
                            arrPlayer_Status[i] = row["PlayerStatus"].ToString();
                            arrPlayer_Channel[i] = row["Channel"].ToString();
                        }

                        resData.Add("name", arrFriend_Name);
                        resData.Add("level", arrFriend_Level);
                        resData.Add("id", arrFriend_ID);
                        resData.Add("gender", arrFriend_Char);
                        resData.Add("date", arrFriend_Date);
                        resData.Add("online", arrPlayer_Status);
                        resData.Add("channel", arrPlayer_Channel);

                        action(resData);
                    }
                    else
                    {
                        action(null);
                    }

                    return null;
                }
                catch (Exception exc)
                {
                    return exc;
                }
            }, false, true));
        }


        /// <summary>
        /// m_arrData uses the same positions as the form variant: 0 is the name, 2 the character
        /// number and 3 the id number, so it needs at least four entries; type is sent unchanged.
        /// Codes -84, -85 and -86 go to Error.AlreadyFriend, FriendCountOver and
        /// TargetFriendCountOver, and the lambda then returns null. CreateWWW therefore sees
        /// success while action is not called. Any other code below 1 becomes a returned Exception.
        /// </summary>
        public override IEnumerator AcceptFriends(string[] m_arrData, int type, Action action)
        {
            string url = "https://www.gamestudio.example/DatabasePhp/Friends/renew_AcceptFriends.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("getname", GameInformation.FinalUsername);
            form.AddField("friend_idnum", m_arrData[3]);
            form.AddField("friend_chargen", m_arrData[2]);
            form.AddField("getfriend", m_arrData[0]);
            form.AddField("type", type);

            WWWUtility req = new WWWUtility();
            yield return StartCoroutine(req.CreateWWW(url, form, EchoData =>
            {
                try
                {
                    JSONNode res;
                    int errorCode = JSON.Parse(EchoData, "acceptFriend", out res);

                    if (errorCode < 1)
                    {
                        if (errorCode == -84)
                        {
                            Error.AlreadyFriend();
                        }
                        else if (errorCode == -85)
                        {
                            Error.FriendCountOver();
                        }
                        else if (errorCode == -86)
                        {
                            Error.TargetFriendCountOver();
                        }
                        else
                        {
                            return new Exception(req.ErrorString(errorCode));
                        }
                    }
                    else
                    {
                        action();
                    }

                    // Reached both after a success and after one of the three handled codes, so in
                    // both cases CreateWWW is told no error occurred.
                    return null;
                }
                catch (Exception ex)
                {
                    return ex;
                }
            }, false, true));
        }

        /// <summary>
        /// Lists pending requests from the requestFriendList array, parsed under "friendRequest".
        /// Output layout and the action(null) case for an empty list are the same as in
        /// RecommendedFriends.
        /// </summary>
        public override IEnumerator FriendRequest(Action<Dictionary<string, string[]>> action)
        {
            string url = "https://www.gamestudio.example/DatabasePhp/Friends/renew_Players_Players_FriendRequest.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("getname", GameInformation.FinalUsername);

            WWWUtility req = new WWWUtility();
            yield return StartCoroutine(req.CreateWWW(url, form, EchoData =>
            {
                try
                {
                    JSONNode res;
                    int errorCode = JSON.Parse(EchoData, "friendRequest", out res);

                    if (errorCode < 1)
                    {
                        return new Exception(req.ErrorString(errorCode));
                    }

                    if (res["requestFriendList"].IsArray && res["requestFriendList"].Count > 0)
                    {
                        Dictionary<string, string[]> resData = new Dictionary<string, string[]>();

                        string[] arrFriend_Name = new string[res["requestFriendList"].Count];
                        string[] arrFriend_Level = new string[res["requestFriendList"].Count];
                        string[] arrFriend_ID = new string[res["requestFriendList"].Count];
                        string[] arrFriend_Char = new string[res["requestFriendList"].Count];
                        string[] arrFriend_Date = new string[res["requestFriendList"].Count];
                        string[] arrPlayer_Status = new string[res["requestFriendList"].Count];
                        string[] arrPlayer_Channel = new string[res["requestFriendList"].Count];

                        for (int i = 0; i < res["requestFriendList"].Count; i++)
                        {
                            JSONNode row = res["requestFriendList"][i];

                            arrFriend_Name[i] = row["Player_Name"].ToString();
                            arrFriend_Level[i] = row["Player_Level"].ToString();
                            arrFriend_ID[i] = row["Player_ID"].ToString();
                            arrFriend_Char[i] = row["Player_Chargen"].ToString();
                            arrFriend_Date[i] = row["Player_Active_Date"].ToString();
                            arrPlayer_Status[i] = row["PlayerStatus"].ToString();
                            arrPlayer_Channel[i] = row["Channel"].ToString();
                        }

                        resData.Add("name", arrFriend_Name);
                        resData.Add("level", arrFriend_Level);
                        resData.Add("id", arrFriend_ID);
                        resData.Add("gender", arrFriend_Char);
                        resData.Add("date", arrFriend_Date);
                        resData.Add("online", arrPlayer_Status);
                        resData.Add("channel", arrPlayer_Channel);

                        action(resData);
                    }
                    else
                    {
                        action(null);
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    return ex;
                }
            }, false, true));
        }

        /// <summary>
        /// The key passed to JSON.Parse, "addFriendList", differs from the array actually read,
        /// res["friendList"]. The result layout matches the other list methods.
        /// </summary>
        public override IEnumerator FriendAddList(Action<Dictionary<string, string[]>> action)
        {
            string url = "https://www.gamestudio.example/DatabasePhp/Friends/renew_Players_FriendAddList.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("getname", GameInformation.FinalUsername);

            WWWUtility req = new WWWUtility();
            yield return StartCoroutine(req.CreateWWW(url, form, EchoData =>
            {
                try
                {
                    JSONNode res;
                    int errorCode = JSON.Parse(EchoData, "addFriendList", out res);

                    if (errorCode < 1)
                    {
                        return new Exception(req.ErrorString(errorCode));
                    }

                    if (res["friendList"].IsArray && res["friendList"].Count > 0)
                    {
                        Dictionary<string, string[]> resData = new Dictionary<string, string[]>();

                        string[] arrFriend_Name = new string[res["friendList"].Count];
                        string[] arrFriend_Level = new string[res["friendList"].Count];
                        string[] arrFriend_ID = new string[res["friendList"].Count];
                        string[] arrFriend_Char = new string[res["friendList"].Count];
                        string[] arrFriend_Date = new string[res["friendList"].Count];
                        string[] arrPlayer_Status = new string[res["friendList"].Count];
                        string[] arrPlayer_Channel = new string[res["friendList"].Count];

                        for (int i = 0; i < res["friendList"].Count; i++)
                        {
                            JSONNode row = res["friendList"][i];

                            arrFriend_Name[i] = row["Player_Name"].ToString();
                            arrFriend_Level[i] = row["Player_Level"].ToString();
                            arrFriend_ID[i] = row["Player_ID"].ToString();
                            arrFriend_Char[i] = row["Player_Chargen"].ToString();
                            arrFriend_Date[i] = row["Player_Active_Date"].ToString();
                            arrPlayer_Status[i] = row["PlayerStatus"].ToString();
                            arrPlayer_Channel[i] = row["Channel"].ToString();
                        }

                        resData.Add("name", arrFriend_Name);
                        resData.Add("level", arrFriend_Level);
                        resData.Add("id", arrFriend_ID);
                        resData.Add("gender", arrFriend_Char);
                        resData.Add("date", arrFriend_Date);
                        resData.Add("online", arrPlayer_Status);
                        resData.Add("channel", arrPlayer_Channel);

                        action(resData);
                    }
                    else
                    {
                        action(null);
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    return ex;
                }
            }, false, true));
        }

        /// <summary>
        /// Sends a friend request using positions 0, 2 and 3 of m_arrData as in AcceptFriends, but
        /// posts the name as friendname rather than getfriend and sends no type. Codes -81 to -86
        /// each go to a matching Error method, then break out of the switch to return null.
        /// Example: -83 calls Error.AlreadyRequested, skips action and returns no exception.
        /// </summary>
        public override IEnumerator AddFriends(string[] m_arrData, Action action)
        {
            string url = "https://www.gamestudio.example/DatabasePhp/Friends/renew_AddFriends.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("getname", GameInformation.FinalUsername);
            form.AddField("friend_idnum", m_arrData[3]);
            form.AddField("friend_chargen", m_arrData[2]);
            form.AddField("friendname", m_arrData[0]);

            WWWUtility req = new WWWUtility();
            yield return StartCoroutine(req.CreateWWW(url, form, EchoData =>
            {
                try
                {
                    JSONNode res;
                    int errorCode = JSON.Parse(EchoData, "addFriend", out res);

                    if (errorCode < 1)
                    {
                        switch (errorCode)
                        {
                            case -81:
                                Error.RequestExceeded();
                                break;
                            case -82:
                                Error.TargetRequestExceeded();
                                break;
                            case -83:
                                Error.AlreadyRequested();
                                break;
                            case -84:
                                Error.AlreadyFriend();
                                break;
                            case -85:
                                Error.FriendCountOver();
                                break;
                            case -86:
                                Error.TargetFriendCountOver();
                                break;
                            default:
                                // Returning from inside the switch bypasses the return null below;
                                // this is the only failure path here that reaches CreateWWW.
                                return new Exception(req.ErrorString(errorCode));
                        }
                    }
                    else
                    {
                        // Runs only for codes of 1 or more; an exception thrown inside it is
                        // caught below and returned like a parse failure.
                        action();
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    return ex;
                }
            }, false, true));
        }
    }
}
