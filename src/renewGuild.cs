/*
 * Posts the player's answer to another guild's alliance request and turns the JSON retCode from
 * the reply into values passed to the caller's action. The request runs through
 * WWWUtility.CreateWWW, started on ServerFunction.M.
 */
using SimpleJSON;
using System;
using System.Collections;
using UnityEngine;

public static partial class ServerFunction
{
    public partial class renewGuild : Guild_Instance
    {
        public override IEnumerator Guild_Alliance(int eventType, string GuildName, Action<int> action)
        {
            string url = "https://www.gameserver.example/DatabasePhp/Guild/Alliance_Condition/renew_Accept_Guild_Alliance.php";
            WWWUtility util = new WWWUtility();

            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GameInformation.GuildNames);
            form.AddField("other_guild_Name", GuildName);
            // eventType is posted as the alliance status and is also used below to choose the
            // success value.
            form.AddField("guild_Alliance_Status", eventType);

            yield return ServerFunction.M.StartCoroutine(util.CreateWWW(url, form, (string EchoData) =>
            {
                try
                {
                    JSONNode node = JSON.Parse(EchoData);
                    int retCode = node["acceptGuildAlliance"]["retCode"].AsInt;

                    // Any positive retCode counts as success: eventType 1 gives action(0), and any
                    // other eventType gives action(3).
                    if (retCode >= 1)
                    {
                        // 1 = 수락  2 = 거절  
                        action(eventType == 1 ? 0 : 3);
                    }
                    else if (retCode == -97)
                    {
                        // 그냥 선택  3 = 원래 -96 이던 것을 -97로하고 4번 강제 수락 했을 시 -88을 반환 하도록한다. 
                        action(3);
                        // For -97, action is called twice: first with 3, then with -97 itself.
                        action(retCode);
                    }
                    else if (retCode == -88)
                    {
                        action(4);
                        // For -88, action is called twice: first with 4, then with -88.
                        action(retCode);
                    }
                    else
                    {
                        // Any other code is returned as an Exception built from ErrorString, and
                        // action is not called.
                        return new Exception(util.ErrorString(retCode));
                    }

                    return null;
                }
                catch (Exception exception)
                {
                    return exception;
                }
            }, false, true));
        }
    }
}
