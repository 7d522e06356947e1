/*
 * Claims, deletes and loads player mail, and keeps the MailScreen lists and labels in step with
 * the server. AllMailReceive claims every reward, updates gold, gems and the HUD, and moves the
 * claimed gold and item mails into the claim panel. DeleteMail removes one mail and then reloads
 * the list through Mail.LoadMail. LoadMail turns each server mail into one Mail entry that can
 * hold up to two extra rewards, and sorts these entries into message, gold and item lists. It then
 * splits them into chunks of 10 and fills the tab that is currently open.
 */
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class ServerFunction {
    public partial class renewMail : Mail_Instance{

        /// <summary>
        /// Claims all rewards for the current user. On success it writes the new Gold and Gem
        /// values to both the mail screen labels and GameInformation.
        /// </summary>
        public override IEnumerator AllMailReceive()
        {
            string Claim_Mail_URL = "https://www.belretor.com/DatabasePhp/Mail/renew_Claim_Get_AllReward.php";

            WWWForm Claim_Mail_Form = new WWWForm();

            Claim_Mail_Form.AddField("uuid", GameInformation.UserUniqueID);

            WWWUtility wWWUtility = new WWWUtility();
            yield return StartCoroutine(wWWUtility.CreateWWW(Claim_Mail_URL, Claim_Mail_Form, (string Echdata) =>
            {
                try {
                    var N = JSON.Parse(Echdata);
                    int retCode = N["getAllReward"]["retCode"].AsInt;

                    // On failure nothing on screen or in GameInformation changes, and ErrorString
                    // supplies the message.
                    if (retCode < 1) {
                        string dbErrorMessage = wWWUtility.ErrorString(retCode);
                        return new Exception(dbErrorMessage);
                    }
                    // This relies on MailPanel and LobbyHUDPanel being active. If either cast
                    // gives null, the exception that follows is caught and returned.
                    MailScreen mailScreen = UIScreenManager.Instance.GetActiveScreen("MailPanel") as MailScreen;
                    mailScreen.playerGoldValueLabel.text = N["getAllReward"]["Gold"].ToString();
                    mailScreen.playerGemValueLabel.text = N["getAllReward"]["Gem"].ToString();
                    GameInformation.PlayerGold = N["getAllReward"]["Gold"].AsInt;
                    GameInformation.PlayerGem = N["getAllReward"]["Gem"].AsInt;
                    LobbyHUDScreen HUDscreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    HUDscreen.InitializePlayerInfoHUD();
                    UIScreenManager.Instance.Show("MailClaimScrollPanel");
                    MailClaimScreen mailClaimScreen = UIScreenManager.Instance.GetActiveScreen("MailClaimScrollPanel") as MailClaimScreen;
                    // The claim panel's list is copied, gold mails first and then item mails,
                    // before ClearMail empties the screen.
                    List<Mail> tmpMailList = new List<Mail>();
                    tmpMailList.AddRange(mailScreen.mailGoldList);
                    tmpMailList.AddRange(mailScreen.mailItemList);
                    mailClaimScreen.RewardsScrollPanelInitialize(tmpMailList);
                    mailScreen.ClearMail();
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            },false,true));
        }
        /// <summary>
        /// Asks the server to remove one mail for the current user, then refreshes the mail list if
        /// the mail screen is open.
        /// </summary>
        public override IEnumerator DeleteMail(int mailID)
        {
            string Load_Mail_URL = "https://www.belretor.com/DatabasePhp/Mail/renew_Character_RemoveMail.php";
            WWWForm Load_Mail_Form = new WWWForm();
            Load_Mail_Form.AddField("uuid", GameInformation.UserUniqueID);
            Load_Mail_Form.AddField("mail_id", mailID);

            WWWUtility wWWUtility = new WWWUtility();
            yield return StartCoroutine(wWWUtility.CreateWWW(Load_Mail_URL, Load_Mail_Form, (string EchoData) =>
            {
                try {
                    JSONNode jsonNode = null;
                    // This Parse overload returns the status code directly and gives the parsed
                    // node through the out parameter.
                    int retCode = JSON.Parse(EchoData, string.Empty, out jsonNode);
                    if (retCode < 1) {
                        return new Exception(wWWUtility.ErrorString(retCode));
                    }

                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            },false,true));
            // The reload runs after the removal request has finished, and only while a MailPanel
            // screen is active.
            MailScreen mailScreen = UIScreenManager.Instance.GetActiveScreen("MailPanel") as MailScreen;
            if (mailScreen != null)
            {
                yield return StartCoroutine(Mail.LoadMail(mailScreen)); // 다시 메일을 띄워야함.
            }
        }

        /// <summary>
        /// Fetches the user's mail and rebuilds every mail list on mailScreen. Each Mail entry
        /// holds its first reward, with the second and third rewards attached as otherReward1 and
        /// otherReward2.
        /// </summary>
        public override IEnumerator LoadMail(MailScreen mailScreen)
        {
            string Load_Mail_URL = "https://www.belretor.com/DatabasePhp/Mail/renew_Mail_with_MartketItem.php";
            WWWForm Load_Mail_Form = new WWWForm();
            Load_Mail_Form.AddField("uuid", GameInformation.UserUniqueID);
            WWWUtility wWWUtility = new WWWUtility();
            // mailsGroup stays null unless the reply passes the retCode check. In that case the
            // array and paging steps below are skipped, but the current tab is still redrawn from
            // the existing lists.
            List<Mail> mailsGroup = null;
            yield return StartCoroutine(wWWUtility.CreateWWW(Load_Mail_URL, Load_Mail_Form, (string EchoData) =>
            {
                try {
                    JSONNode jsonNode = JSON.Parse(EchoData);
                    int retCode = jsonNode["withMarketItem"]["retCode"];
                    if (retCode < 1) {
                        string dbErrorMessage = wWWUtility.ErrorString(retCode);
                        return new Exception(dbErrorMessage);
                    }
                    // The notice is hidden and the old lists are cleared only after a successful
                    // reply.
                    mailScreen.noMailNotice.gameObject.SetActive(false);
                    mailsGroup = new List<Mail>();
                    mailScreen.ResetMail();
                    mailScreen.mailMessageList.Clear();
                    mailScreen.mailGoldList.Clear();
                    mailScreen.mailItemList.Clear();
                    for (int i = 0; i < jsonNode["withMarketItem"]["mailData"].Count; ++i) // 메일의 갯수만큼
                    {
                        JSONNode jsonNodeForMailData = jsonNode["withMarketItem"]["mailData"][i];
                        // Each mail has up to three reward slots, and their keys are built from
                        // the slot number, such as mail_reward2_Count for slot 2.
                        for (int e = 1; e < 4; ++e) //보상의 갯수만큼
                        {
                            string rewardType = string.Format("mail_reward{0}_Type", e);
                            string rewardItem = string.Format("mail_reward{0}_Item", e);
                            string rewardCount = string.Format("mail_reward{0}_Count", e);
                            string rewardItemGrade = string.Format("mail_reward{0}_ItemGrade", e);
                            string rewardItemReqLevel = string.Format("mail_reward{0}_ReqLevel", e);
                            // A reward slot produces an entry when its type field is present. Slot
                            // 1 of a message mail (type 1) always produces one, so messages
                            // without a reward still appear.
                            if (jsonNodeForMailData[rewardType] != null || (jsonNodeForMailData["mail_type"].AsInt == 1 && e == 1))
                            {
                                Mail mailA = new Mail(0, 0, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0) {
                                    mailInnerIndex= i,
                                    mailID = jsonNodeForMailData["mail_ID"].AsInt,
                                    mailTitle = jsonNodeForMailData["mail_subjectTitle"].ToString(),
                                    mailDescription = jsonNodeForMailData["mail_messageDescription"].ToString(),
                                    mailType = jsonNodeForMailData["mail_type"].AsInt,
                                    mailRewardType = jsonNodeForMailData[rewardType].ToString(),
                                    mailRewardName = jsonNodeForMailData[rewardItem].ToString(),
                                    mailState = jsonNodeForMailData["mail_isRead"].AsInt,
                                    mailRewardValue = jsonNodeForMailData[rewardCount].ToString(),
                                    mailEndDates = jsonNodeForMailData["mail_expiration"].ToString().Split(' ')[0],
                                    mailRewardStar = jsonNodeForMailData[rewardItemGrade].ToString(),
                                    mailRewardReqLevel = jsonNodeForMailData[rewardItemReqLevel].ToString()
                                };
                                var tmpMail = mailA;
                                
                                // Slot 1 creates the group entry and sorts it. Type 1 goes to
                                // messages, reward type 1 or 2 goes to gold, and everything else
                                // goes to items. A reward type that is not a number makes
                                // int.Parse throw, which the catch returns.
                                if (e==1)
                                {
                                    mailsGroup.Add(tmpMail);
                                    if (tmpMail.mailType == 1)
                                    {
                                        mailScreen.mailMessageList.Add(tmpMail);
                                    }
                                    else if (int.Parse( tmpMail.mailRewardType) ==1 || int.Parse(tmpMail.mailRewardType) == 2)
                                    {
                                        mailScreen.mailGoldList.Add(tmpMail);
                                    }
                                    else
                                    {
                                        mailScreen.mailItemList.Add(tmpMail);
                                    }
                                }
                                else if(e==2){
                                    // Later slots attach to the entry most recently added to
                                    // mailsGroup.
                                    mailsGroup[mailsGroup.Count - 1].otherReward1 = tmpMail;
                                }
                                else
                                {
                                    // The third reward is attached to the most recent mail too.
                                    mailsGroup[mailsGroup.Count - 1].otherReward2 = tmpMail;
                                }
                            }
                        }
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            },false,true));
            if (mailsGroup != null)
            {
                mailScreen.mailsArray = mailsGroup.ToArray();
                mailScreen.CheckForOpenedMail();

                // The mail sound plays only on the first load that finds at least one mail, and
                // isFirstOpen is then cleared.
                if (mailsGroup.Count >= 1 && mailScreen.isFirstOpen)
                {
                    SoundManager.Instance.StopSFX("Mail");
                    SoundManager.Instance.PlaySFX("Mail", false);
                    mailScreen.isFirstOpen = false;
                }
                // Splits the whole group into pages of 10 entries.
                mailScreen.mailMasterList = MailScreen.splitList(mailsGroup, 10);
            }
            // The open tab decides which list is shown. maxChunk uses integer division, so 25 item
            // mails give 25 / 10 = 2.
            if (mailScreen.bIsItemTabOpen)
            {
                mailScreen.maxChunk = mailScreen.mailItemList.Count / 10;
                mailScreen.SetMailInfoV2(mailScreen.mailTab, mailScreen.mailItemList);
            }
            else if (mailScreen.bIsGoldTabOpen)
            {
                mailScreen.maxChunk = mailScreen.mailGoldList.Count / 10;
                mailScreen.SetMailInfoV2(mailScreen.mailTab, mailScreen.mailGoldList);
            }
            else
            {
                mailScreen.maxChunk = mailScreen.mailMessageList.Count / 10;
                mailScreen.SetMailInfoV2(mailScreen.mailTab, mailScreen.mailMessageList);
            }
            // Moves the scroll content back to the fixed position (0, 160, 0) after every reload.
            mailScreen.mailScrollView.GetComponent<ScrollRect>().content.transform.localPosition=new Vector3(0,160,0);
        }
    }
}
