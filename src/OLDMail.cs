/*
 * Talks to the server's mail scripts through form posts with plain-text answers, and applies the
 * results to the mail panel, the player's currencies and the HUD. Every request carries idnum,
 * chargen and an MD5 codec built the same way. DeleteMail, LoadMail, MailReceive and OpenMail
 * start themselves again with the same arguments on a transport error and wait for that run.
 * LoadMail does most of the work: it rebuilds MailScreen's mail lists, sorts them into message,
 * gold and item tabs, and loads any inventory the item mails may need. DeleteMail, and a claim
 * made from the message tab, both end by reloading through it.
 */
using SimpleJSON;
using System;
using System.Collections;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
    public class OLDMail : Mail_Instance
    {
        public override IEnumerator AllMailReceive()
        {
            // codec is the MD5 of the user id, the character number and timerLoadingScreen.key_val
            // joined as text. CharacterPlayer is turned into a string, so the plus signs
            // concatenate: user 123 with character 2 hashes "1232" followed by key_val.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);

            string Claim_Mail_URL = "https://www.gameserver.example/DatabasePhp/Mail/Claim_Get_AllReward.php";
            WWWForm Claim_Mail_Form = new WWWForm();
            Claim_Mail_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Claim_Mail_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Claim_Mail_Form.AddField("codec", code);

            WWW Claim_Mail_post = new WWW(Claim_Mail_URL, Claim_Mail_Form);
            yield return Claim_Mail_post.Get;
            // The answer is comma-separated with a numeric code first, for example "0,500,3".
            // int.Parse throws on a non-numeric first field, which ends the coroutine with nothing
            // applied.
            int echoData = int.Parse(Claim_Mail_post.text.Split(',')[0]);

            MailScreen mailScreen = UIScreenManager.Instance.GetActiveScreen("MailPanel") as MailScreen;
            // Code 0 hands the second and third fields to allMail, so "0,500,3" calls allMail(500,
            // 3). Any code other than 0 or 2 leaves the panel unchanged.
            if (echoData == 0)
            {
                string[] reward = Claim_Mail_post.text.Split(',');
                mailScreen.allMail(int.Parse(reward[1]), int.Parse(reward[2]));
            }
            else if (echoData == 2)
            {
                string[] reward = Claim_Mail_post.text.Split(',');
                mailScreen.allMail(int.Parse(reward[1]), int.Parse(reward[2]));
                // Code 2 does the same and then opens the first entry of mailRewards, so
                // mailRewards must hold at least one entry at this point.
                StartCoroutine(mailScreen.OpenMail(mailScreen.mailRewards[0]));
            }
        }

        /// <summary>
        /// Removes one mail by id on the server and, once the request went through, reloads the
        /// list through the panel's own LoadMail.
        /// </summary>
        public override IEnumerator DeleteMail(int mailID)
        {
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);

            string Load_Mail_URL = "https://www.gameserver.example/DatabasePhp/Mail/Character_RemoveMail.php";
            WWWForm Load_Mail_Form = new WWWForm();
            Load_Mail_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Load_Mail_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Load_Mail_Form.AddField("codec", code);
            Load_Mail_Form.AddField("mail_id", mailID);

            WWW Load_Mail_post = new WWW(Load_Mail_URL, Load_Mail_Form);
            yield return Load_Mail_post[0];

            // Writes the raw answer to the Unity log. Only the transport error is checked below,
            // not the content.
            Debug.Log(Load_Mail_post.text);

            if (Load_Mail_post.error != null)
            {
                // The retry is awaited and then this run stops, so the reload below happens once,
                // from the attempt that succeeded.
                yield return ServerFunction.StartCoroutine(DeleteMail(mailID));
                yield break;
            }

            MailScreen mailScreen = UIScreenManager.Instance.GetActiveScreen("MailPanel") as MailScreen;
            // The reload only runs while MailPanel is an active screen.
            if (mailScreen != null)
                yield return ServerFunction.StartCoroutine(mailScreen.LoadMail());
        }

        /// <summary>
        /// Fetches every mail of the character and rebuilds MailScreen's data from it: the flat
        /// mails list and array, the three tab lists, the paged master list and the tab on display.
        /// </summary>
        public override IEnumerator LoadMail(MailScreen mailScreen)
        {
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);

            string Load_Mail_URL = "https://www.gameserver.example/DatabasePhp/Mail/Mail_with_MartketItem.php";
            WWWForm Load_Mail_Form = new WWWForm();
            Load_Mail_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Load_Mail_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Load_Mail_Form.AddField("codec", code);

            // The loading window opened here is force-hidden after a full parse. On the other
            // paths it is closed through OnBack at the end.
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            WWW Load_Mail_post = new WWW(Load_Mail_URL, Load_Mail_Form);
            yield return Load_Mail_post.Get;

            if (Load_Mail_post.error != null)
            {
                // On a transport error a nested run makes the same request again and closes the
                // loading window itself; this run then stops without touching the panel.
                yield return ServerFunction.StartCoroutine(LoadMail(mailScreen));
                yield break;
            }

            else
            {
                // "0" means the character has no mail, so only the notice is shown and the lists
                // keep their old contents. "2" leaves everything as it is.
                if (Load_Mail_post.text == "0")
                {
                    mailScreen.noMailNotice.gameObject.SetActive(true);
                }
                else if (Load_Mail_post.text == "2")
                {
                }
                else
                {
                    // An empty body clears only the paged master list. mails and the tab lists
                    // keep what the last load put there.
                    if (string.IsNullOrEmpty(Load_Mail_post.text))
                    {
                        mailScreen.mailMasterList.Clear();
                    }
                    else
                    {
                        mailScreen.noMailNotice.gameObject.SetActive(false);

                        Debug.Log("Load_Mail_post.text : " + Load_Mail_post.text);

                        // A full answer has eleven '@'-separated sections, one per mail field,
                        // each a comma-separated column in which position i belongs to the i-th
                        // mail. "5,7@A,B@..." therefore describes two mails with ids 5 and 7,
                        // titled A and B.
                        string[] GetMailData = Load_Mail_post.text.Split('@');

                        // Ids, types and states are parsed as integers. A non-numeric entry makes
                        // int.Parse throw, which ends the coroutine before the old mails are
                        // replaced.
                        int[] MAIL_ID = new int[GetMailData[0].Split(',').Length];
                        MAIL_ID = Array.ConvertAll<string, int>(GetMailData[0].Split(','), delegate (string s) { return int.Parse(s); }); ;

                        // Text columns are split on commas as well, so each title and description
                        // must itself be free of commas and '@' to keep the columns aligned.
                        string[] MAIL_SUBJECT_TITLE = GetMailData[1].Split(',');
                        string[] MAIL_MESSAGE_DESCRIPTION = GetMailData[2].Split(',');

                        int[] MAIL_TYPE = new int[GetMailData[3].Split(',').Length];
                        MAIL_TYPE = Array.ConvertAll<string, int>(GetMailData[3].Split(','), delegate (string s) { return int.Parse(s); });

                        string[] MAIL_REWARD_TYPE = GetMailData[4].Split(',');
                        string[] MAIL_REWARD_ITEM = GetMailData[5].Split(',');
                        string[] MAIL_REWARD_STAR = GetMailData[6].Split(',');
                        string[] MAIL_REWARD_QUANTITY = GetMailData[7].Split(',');
                        // Only the part of each expiration entry before its first space is kept,
                        // as mailEndDates.
                        string[] MAIL_EXPIRATION = GetMailData[8].Split(',');
                        string[] MAIL_REWARD_REQ_LEVEL = GetMailData[9].Split(',');

                        int[] MAIL_STATE = new int[GetMailData[10].Split(',').Length];
                        MAIL_STATE = Array.ConvertAll<string, int>(GetMailData[10].Split(','), delegate (string s) { return int.Parse(s); });

                        // reset mail
                        mailScreen.mails = new System.Collections.Generic.List<Mail>();
                        // mails is replaced and the counter reset, so both describe only this
                        // answer. The counter ends equal to the number of ids.
                        mailScreen.totalMailCount = 0;

                        // The loop runs once per id, so every other column needs at least as many
                        // entries as the id column.
                        for (int i = 0; i < MAIL_ID.Length; i++)
                        {
                            // The constructor gets neutral placeholders, and the object
                            // initializer then sets every field read from the answer.
                            // mailInnerIndex records the mail's position in this load.
                            mailScreen.mails.Add(new Mail(0, 0, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0)
                            {
                                mailInnerIndex = i,
                                mailID = MAIL_ID[i],
                                mailTitle = MAIL_SUBJECT_TITLE[i],
                                mailDescription = MAIL_MESSAGE_DESCRIPTION[i],
                                mailType = MAIL_TYPE[i],
                                mailRewardType = MAIL_REWARD_TYPE[i],
                                mailRewardName = MAIL_REWARD_ITEM[i],
                                mailState = MAIL_STATE[i],
                                mailRewardValue = MAIL_REWARD_QUANTITY[i],
                                mailEndDates = MAIL_EXPIRATION[i].Split(' ')[0],
                                mailRewardStar = MAIL_REWARD_STAR[i],
                                mailRewardReqLevel = MAIL_REWARD_REQ_LEVEL[i]
                            });

                            mailScreen.totalMailCount++;
                        }

                        // mailsArray is taken after the loop, so it holds the same mails in the
                        // same order as the list.
                        mailScreen.mailsArray = mailScreen.mails.ToArray();

                        // Runs only after mails and mailsArray are rebuilt, so it sees this load's
                        // mails.
                        mailScreen.CheckForOpenedMail();

                        // The mail sound plays only when there is mail and only while isFirstOpen
                        // is set; clearing the flag keeps later loads silent.
                        if (mailScreen.mails.Count >= 1 && mailScreen.isFirstOpen == true)
                        {
                            SoundManager.Instance.StopSFX("Mail");
                            SoundManager.Instance.PlaySFX("Mail");

                            mailScreen.isFirstOpen = false;
                        }

                        // Each flag ends up true only when some item mail names that category in
                        // its reward type and the matching inventory was already loaded. A
                        // category that no item mail names keeps false and is therefore loaded
                        // below.
                        bool companion = false;
                        bool item = false;
                        bool weapon = false;
                        bool armor = false;
                        bool material = false;
                        bool accessory = false;

                        for (int i = 0; i < mailScreen.mails.Count; i++)
                        {
                            // A mail whose first reward-type part is not an integer throws in the
                            // gold test and, through the empty catch, lands in no tab list. The
                            // loop goes on with the next mail.
                            try
                            {
                                // mailType 1 puts a mail on the message tab whatever its rewards.
                                // Otherwise the first '+' part of mailRewardType decides: 1 or 2
                                // go to the gold tab, so "2+5" is gold, and everything else goes
                                // to the item tab.
                                if (mailScreen.mails[i].mailType == 1)
                                {
                                    mailScreen.mailMessageList.Add(mailScreen.mails[i]);
                                }
                                else if (int.Parse(mailScreen.mails[i].mailRewardType.Split('+')[0]) == 1 || int.Parse(mailScreen.mails[i].mailRewardType.Split('+')[0]) == 2)
                                {
                                    mailScreen.mailGoldList.Add(mailScreen.mails[i]);
                                }
                                else
                                {
                                    // For item mails every '+' part is looked at, so "4+5" checks
                                    // both the item and the weapon inventories. TryParse skips
                                    // non-numeric parts, and numbers without a case match nothing.
                                    string[] msgType = mailScreen.mails[i].mailRewardType.Split('+');
                                    foreach (string str in msgType)
                                    {
                                        bool result = false;
                                        int res = 0;

                                        result = int.TryParse(str, out res);

                                        if (result)
                                        {
                                            switch (res)
                                            {
                                                case 3:
                                                    companion = PetInventoryDataHandler.Instance.IsFirstLoadPetInventory;
                                                    break;

                                                // 11 and 4 share the item inventory flag.
                                                case 11:
                                                case 4://Items
                                                    item = InventoryDataHandler.Instance.FirstLoadItem;
                                                    break;

                                                case 5: //Weapon
                                                    weapon = InventoryDataHandler.Instance.FirstLoadWeapon;
                                                    break;

                                                case 6:
                                                    armor = InventoryDataHandler.Instance.FirstLoadArmor;
                                                    break;

                                                case 7:
                                                    material = InventoryDataHandler.Instance.FirstLoadMaterial;
                                                    break;

                                                case 8:
                                                    accessory = InventoryDataHandler.Instance.FirstLoadAccessory;
                                                    break;

                                            }
                                        }
                                    }
                                    mailScreen.mailItemList.Add(mailScreen.mails[i]);
                                }
                            }
                            catch
                            {

                            }
                        }

                        // Each inventory still marked false is loaded in turn, one finishing
                        // before the next starts. Its handler flag is set afterwards to record the
                        // load.
                        if (!companion)
                        {
                            yield return ServerFunction.StartCoroutine(ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(), GameInformation.CharacterPlayer.ToString(), false));
                            PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = true;
                        }

                        if (!item)
                        {
                            yield return ServerFunction.StartCoroutine(ServerFunction.Inventory.LoadItemInventoryData());
                            InventoryDataHandler.Instance.FirstLoadItem = true;
                        }

                        if (!weapon)
                        {
                            yield return ServerFunction.StartCoroutine(ServerFunction.Inventory.LoadWeaponInventoryData());
                            InventoryDataHandler.Instance.FirstLoadWeapon = true;
                        }

                        if (!armor)
                        {
                            yield return ServerFunction.StartCoroutine(ServerFunction.Inventory.LoadArmorInventoryData());
                            InventoryDataHandler.Instance.FirstLoadArmor = true;
                        }

                        if (!material)
                        {
                            yield return ServerFunction.StartCoroutine(ServerFunction.Inventory.LoadMaterialInventoryData());
                            InventoryDataHandler.Instance.FirstLoadMaterial = true;
                        }

                        if (!accessory)
                        {
                            yield return ServerFunction.StartCoroutine(ServerFunction.Inventory.LoadAccessoryData());
                            InventoryDataHandler.Instance.FirstLoadAccessory = true;
                        }

                        // The master list is built from all mails through MailScreen.splitList
                        // with a size of 10, whichever tab is open.
                        mailScreen.mailMasterList = MailScreen.splitList(mailScreen.mails, 10);

                        // Only the open tab is drawn. maxChunk is the list size divided by 10 in
                        // integer arithmetic: 25 item mails give 2, and 9 give 0.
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

                        // The scroll content is moved back to a fixed local position for the
                        // redrawn list.
                        mailScreen.mailScrollView.GetComponent<UnityEngine.UI.ScrollRect>().content.transform.localPosition = new Vector3(0, 160, 0);


                        // ForceHide closes the loading window on the full-parse path; the check
                        // below handles the other paths.
                        UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
                    }
                }
            }

            // Reached after every branch except the retry. If the loading window is still active
            // it is closed through OnBack, which covers the "0", "2" and empty answers.
            LoadingWindowScreen loadingWindowScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }
        }

        /// <summary>
        /// Claims the reward of one mail and applies the currency values the server sends back. The
        /// claim panel then shows the reward, unless the message tab is open, in which case the
        /// list is reloaded instead.
        /// </summary>
        public override IEnumerator MailReceive(int mail_id, int mailType, MailReward reward)
        {
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);

            string Claim_Mail_URL = "https://www.gameserver.example/DatabasePhp/Mail/Claim_Mail_Reward.php";
            WWWForm Claim_Mail_Form = new WWWForm();
            Claim_Mail_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Claim_Mail_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Claim_Mail_Form.AddField("codec", code);
            Claim_Mail_Form.AddField("mailid", mail_id);
            Claim_Mail_Form.AddField("mailtype", mailType);

            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            WWW Claim_Mail_post = new WWW(Claim_Mail_URL, Claim_Mail_Form);
            yield return Claim_Mail_post.Get;

            if (Claim_Mail_post.error != null)
            {
                // A transport error repeats the claim in a nested run with the same reward. This
                // run does nothing more.
                yield return ServerFunction.StartCoroutine(MailReceive(mail_id, mailType, reward));
            }
            else
            {
                // The loading window is closed before the answer is examined, so the error popups
                // below appear without it.
                LoadingWindowScreen loadingWindowScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");
                if (loadingWindowScreen != null)
                {
                    loadingWindowScreen.OnBack();
                }
                // "err" and "error" are plain-text failures shown as the Invalid Code and Data
                // Error popups. Nothing else changes.
                if (Claim_Mail_post.text == "err")
                {

                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen noticeAlert = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    noticeAlert.InitializeMessage("Invalid Code");
                }
                else if (Claim_Mail_post.text == "error")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen noticeAlert = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    noticeAlert.InitializeMessage("Data Error");
                }
                else
                {
                    // Any other answer is '+'-separated: a result code, then gold, gem and
                    // stamina. For "0+1500+0+30", gold becomes 1500, gems stay as they are and
                    // stamina becomes 30; a zero field leaves its value unchanged.
                    int ret = int.Parse(Claim_Mail_post.text.Split('+')[0]);

                    // Result 1 shows the companion-slots-full popup and stops before any currency
                    // or panel update.
                    if (ret == 1)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen noticeAlert = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        noticeAlert.InitializeMessage("Companion slots are full.");
                        yield break;
                    }
                    if (int.Parse(Claim_Mail_post.text.Split('+')[1]) != 0)
                    {
                        GameInformation.PlayerGold = int.Parse(Claim_Mail_post.text.Split('+')[1]);
                    }
                    if (int.Parse(Claim_Mail_post.text.Split('+')[2]) != 0)
                    {
                        GameInformation.PlayerGem = int.Parse(Claim_Mail_post.text.Split('+')[2]);
                    }
                    if (int.Parse(Claim_Mail_post.text.Split('+')[3]) != 0)
                    {
                        GameInformation.PlayerStamina = int.Parse(Claim_Mail_post.text.Split('+')[3]);
                    }

                    // Only the Lobby or Mine HUD is refreshed to show the new values. Other scenes
                    // get no HUD update here.
                    if (GameInformation.SceneName == "Lobby")
                    {
                        LobbyHUDScreen lobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                        lobbyHUD.InitializePlayerInfoHUD();
                    }
                    else if (GameInformation.SceneName == "Mine")
                    {
                        MineHUDPanel mineHUD = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
                        mineHUD.InitializePlayerInfoHUD();
                    }

                    MailScreen mailScreen = (MailScreen)UIScreenManager.Instance.GetActiveScreen("MailPanel");
                    // Outside the message tab the claim panel is filled from the reward passed in
                    // by the caller, not from the answer.
                    if (!mailScreen.bisMessageTabOpen)
                    {
                        UIScreenManager.Instance.Show("MailClaimPanel");

                        MailClaimScreen mailClaimScreen = UIScreenManager.Instance.GetActiveScreen("MailClaimPanel") as MailClaimScreen;
                        mailClaimScreen.InitializeData(reward);
                    }
                    else
                    {
                        // Yielding the panel's LoadMail enumerator runs it as a nested coroutine,
                        // so this claim finishes only after the list is rebuilt.
                        yield return mailScreen.LoadMail();
                    }
                }
            }
        }
        /// <summary>
        /// Marks one mail as opened on the server. The answer is not read; only a transport error
        /// leads to anything, a nested retry.
        /// </summary>
        public override IEnumerator OpenMail(int char_mailID, int mail_type)
        {
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);

            string Load_Mail_URL = "https://www.gameserver.example/DatabasePhp/Mail/Character_OpenMail.php";
            WWWForm Load_Mail_Form = new WWWForm();
            Load_Mail_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Load_Mail_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Load_Mail_Form.AddField("codec", code);
            Load_Mail_Form.AddField("mail_id", char_mailID);
            Load_Mail_Form.AddField("mail_type", mail_type);

            WWW Load_Mail_post = new WWW(Load_Mail_URL, Load_Mail_Form);
            yield return Load_Mail_post.Get;

            if (Load_Mail_post.error != null)
            {
                yield return ServerFunction.StartCoroutine(OpenMail(char_mailID, mail_type));
            }
        }
    }
}
