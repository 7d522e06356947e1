/*
 * Runs one player's timed gathering cycle under a networked character: a radial gauge fills, a
 * server request picks the item found, the item icon is shown and faded, and the cycle repeats
 * while mana lasts. OnNoButtonClick charges mana and starts the Proceeding coroutine. Each round
 * of Proceeding launches RandomMining alongside the gauge fill, waits for RendomSuccess, calls
 * Reward, fades the icon, bumps the open inventory slot, resets the icon and charges mana for the
 * next round. item_id, Levelup and RendomSuccess are written by the request coroutines and read by
 * Proceeding, Reward and GetSteelBlock. On copies not owned locally, LateUpdate only mirrors
 * progress: it eases the gauge toward fAmount and uses m_bPhotonView to show or hide the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

namespace PRODUCTION
{
    public class ProductionBase : Photon.MonoBehaviour
    {
        /// <summary>
        /// Static flag shared by every instance; it starts true and is set together with
        /// bStopProceeding when mining starts in OnNoButtonClick and when it stops in
        /// StopProceeding.
        /// </summary>
        public static bool g_bStopProceeding = true;

        [Header("BackGroundImage")]
        public Image BackGroundImage;

        [Header("ItemImage")]
        public Image m_ItemImage;

        [SerializeField]
        public readonly string Acquisition_failed = "You did not find anything.";
        [SerializeField]
        public readonly string Acquisition_successful = "You have acquired {0}.";
        /// <summary>
        /// Controls Proceeding's outer loop, which keeps running rounds while this is false;
        /// Proceeding sets it back to true when it exits or runs out of mana.
        /// </summary>
        public bool bStopProceeding;

        private bool CheckComplete;
        /// <summary>
        /// Script path chosen by the request coroutines from ProductionManager.Jungle, which
        /// selects gathering or mining.
        /// </summary>
        protected string DropphpFileName = string.Empty;
        public bool isPlaying;
        public bool m_bPhotonView;
        /// <summary>
        /// Becomes true once Reward has shown a result and is cleared again by ResetItem.
        /// </summary>
        public bool Reword;
        /// <summary>
        /// Handshake between Proceeding and the request coroutines: Proceeding clears it before
        /// each request and waits after the gauge fills until a request sets it.
        /// </summary>
        protected bool RendomSuccess;

        public string SpriteName = string.Empty;
        private string PlayerName;
        private float pickaxfloat = 40f;
        public float PickaxSpeed = 5f;
        /// <summary>
        /// Taken from the grandparent object in Start; StopProceeding, OnNoButtonClick and
        /// LateUpdate dereference it, so they depend on Start having run.
        /// </summary>
        private PhotonView photonView;
        /// <summary>
        /// Assigned by SetAnim during Start.
        /// </summary>
        protected Animation animation;
        /// <summary>
        /// Item identifier returned by the server; 0 means nothing was found, and 357 to 362 map to
        /// material names and images.
        /// </summary>
        public int item_id;

        /// <summary>
        /// Set when the local inventory slot update throws, which makes Proceeding reload the
        /// materials tab instead.
        /// </summary>
        private bool error;

        /// <summary>
        /// Cached from m_ItemImage in Start; ResetItem and Reward move and rotate it without
        /// checking it again.
        /// </summary>
        private RectTransform Itemtransform;
        /// <summary>
        /// Set by the request coroutines when the skill count reaches its threshold; Reward and
        /// OnNoButtonClick consume it and clear it.
        /// </summary>
        private bool Levelup;

        [Header("Speed")]
        public float AlphaSpeed = 5f;

        protected string LevelphpFileName = string.Empty;

        /// <summary>
        /// Target fill for non-owned copies, stored by AmountLerp and approached in LateUpdate.
        /// </summary>
        private float fAmount;

        private void Start()
        {
            // The null fallback runs first, so the color assignments below always have a gauge image.
            if (BackGroundImage == null)
                BackGroundImage = transform.Find("foregroundGauge").GetComponent<Image>();
            // The sibling at index 0 gets a black backdrop at about a quarter opacity, and the
            // gauge is drawn over it.
            BackGroundImage.transform.parent.GetChild(0).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.254901986f); // 뒷바탕.
            BackGroundImage.color = new Color(1f, 0.423529416f, 0f, 1f); // 바.
            // The bundle sprite is loaded only when no sprite was assigned in the inspector.
            BackGroundImage.sprite = BackGroundImage.sprite == null
                ? AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iconbundle",
                    GameInformation.iconBundleVersion, "MiningBack")
                : BackGroundImage.sprite;
            // The first image under the panel borrows the gauge sprite when it has none.
            var image = transform.GetChild(0).GetChild(0).GetComponent<Image>();
            image.sprite = image.sprite == null ? BackGroundImage.sprite : image.sprite;
            // With a radial 360 fill from the top and a starting amount of 0, Proceeding's 0 to 1
            // progress sweeps one full circle from twelve o'clock.
            BackGroundImage.type = Image.Type.Filled;
            BackGroundImage.fillMethod = Image.FillMethod.Radial360;
            BackGroundImage.fillOrigin = (int) Image.Origin360.Top;
            BackGroundImage.fillAmount = 0;
            gameObject.SetActive(true);
            // The PhotonView lives two levels up on the networked player root, and this component
            // sits beneath it.
            photonView = transform.parent.parent.GetComponent<PhotonView>();
            PhotonNetwork.networkingPeer.M_SendStream.ResetWriteStream();
            // The owner starts with the panel (child 0) hidden until OnNoButtonClick opens it;
            // non-owned copies are shown or hidden by LateUpdate.
            if (photonView.isMine)
                transform.GetChild(0).gameObject.SetActive(false);
            PlayerName = transform.parent.parent.GetComponent<PhotonNetworkMovement>().playerName;
            if (m_ItemImage != null)
                Itemtransform = m_ItemImage.GetComponent<RectTransform>();


            // SetAnim is virtual, so a derived class can bind its own Animation before the sprites
            // are set.
            SetAnim();
            // The same foreground sprite goes to the first three panel images, replacing whatever
            // the fallback above gave the first one.
            transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite =
                AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iconbundle",
                    GameInformation.iconBundleVersion,
                    "MiningFore");
            transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite =
                AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iconbundle",
                    GameInformation.iconBundleVersion,
                    "MiningFore");
            transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite =
                AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iconbundle",
                    GameInformation.iconBundleVersion,
                    "MiningFore");


        }

        /// <summary>
        /// By default this binds the Animation on the panel's fourth child (index 3).
        /// </summary>
        protected virtual void SetAnim() { animation = transform.GetChild(0).GetChild(3).GetComponent<Animation>(); }


        /// <summary>
        /// No-op hooks: Proceeding calls Play at the start of each round, and Stop when the gauge
        /// passes 90% or while mining is paused.
        /// </summary>
        public virtual void OnAnimationPlay() { }
        public virtual void OnAnimationStop() { }

        /// <summary>
        /// No-op hook that GetSteelBlock calls with "Meteorite" or "Thyme" for ids 360 and 362.
        /// </summary>
        protected virtual void CompensationNotification(string itemname) { }


        private void ResetItem()
        {
            // Undoes what Reward and the delay loop changed: the icon goes back to the pickax
            // sprite, zero position and rotation, and full opacity.
            Reword = false;
            if (m_ItemImage == null && Itemtransform == null) Debug.LogError("Error!!!!! / ProductionBase");
            m_ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                GameInformation.itemItemBundleVersion, GetPickax());
            Itemtransform.localPosition = new Vector3(0f, 0f, 0f);
            // A zero sizeDelta makes the rect exactly the area between its anchors.
            Itemtransform.sizeDelta = new Vector2(0f, 0f);
            Itemtransform.localRotation = Quaternion.identity;
            m_ItemImage.color = new Color(1f, 1f, 1f, 1f);
        }


        //채굴 진행 여부 코루틴
        public IEnumerator Proceeding()
        {
            //지속 시간
            var fTime = 0f;

            // Elapsed time of the post-reward phase, in which the icon fades and rises.
            var fDel = 0f;

            // Captured once before the loop; the drift keeps x and z from this position while y
            // rises from the current position each frame.
            var pos = m_ItemImage.transform.position;
            //True일 경우 정지
            while (!bStopProceeding)
            {
                // Cleared before the request starts, so a true value left from the previous round
                // cannot skip the wait below.
                RendomSuccess = false;
                // The request runs alongside the gauge fill, and its result is collected only
                // after the fill ends.
                StartCoroutine(RandomMining());
                OnAnimationPlay();
                //지속적인 채굴을 위해 반복문 초기화
                fTime = 0f;

                fDel = 0f;

                //Sprite 초기 설정
                m_ItemImage.sprite =
                    AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                        GameInformation.itemItemBundleVersion, GetPickax());

                //게이지 초기화
                BackGroundImage.fillAmount = 0f;

                //채집인지 채광인지에 따른 설정이 달라짐
                var AnimNames = transform.parent.parent.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName;
                var NowNames = !ProductionManager.Jungle ?
                                    AnimationNames.PRODUCTION_TYPE+" mining" :
                                    AnimationNames.PRODUCTION_TYPE+" farming";
                // Fill phase. With ProductionTime 5, the gauge is half full at 2.5 s, and at 4.5 s
                // fValue reaches 0.9 and OnAnimationStop fires.
                while (fTime < ProductionManager.Get.ProductionTime)
                {
                    // While isMining is false, progress restarts from zero each frame rather than
                    // pausing.
                    if (!GameInformation.isMining)
                    {
                        OnAnimationStop();
                        BackGroundImage.fillAmount = 0;
                        fTime = 0;
                        yield return null;
                    }
                    // Set on every frame of the fill and cleared only when the loop exits or mana
                    // runs out.
                    ProductionManager.m_bProducing = true;

                    yield return null;

                    // fValue is computed before the frame delta is added, so the last frame shows
                    // slightly under 1; Reward then sets the fill to exactly 1.
                    var fValue = fTime / ProductionManager.Get.ProductionTime;

                    //게이지바 UI
                    if (BackGroundImage != null) BackGroundImage.fillAmount = fValue;
                    if (fValue >= 0.9f) OnAnimationStop();

                    fTime += Time.deltaTime;
                }


                // Polls every 3 s and opens the loading panel on each check that finds no result.
                // If the request finishes 4 s after the fill, the 3 s check shows loading and the
                // 6 s check breaks out.
                while (!RendomSuccess)
                {
                    yield return new WaitForSeconds(3);
                    if (!RendomSuccess)
                    {
                        UIScreenManager.Instance.Show("LoadingWindowPanel", string.Empty);
                        yield return null;

                    }
                    else
                    {
                        break;
                    }
                }

                // Closes the loading panel only if the wait above opened it.
                var loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
                if (loadingWindow != null)
                    loadingWindow.OnBack();
                // Reward reads the item_id and Levelup just set by the request.
                Reward();


                //딜레이 시간 반복문
                while (fDel < ProductionManager.Get.DelayTime)
                {
                    yield return null;
                    var fValue = fDel / ProductionManager.Get.DelayTime;
                    if (m_ItemImage != null && m_ItemImage.sprite != null)
                    {
                        m_ItemImage.color = new Color(1f, 1f, 1f, Mathf.Abs(1f - fValue));
                        m_ItemImage.transform.position = new Vector3(pos.x,
                            m_ItemImage.transform.position.y + Time.deltaTime, pos.z);
                    }
                    fDel += Time.deltaTime;
                }

                // The local slot count is updated only while the inventory screen is open;
                // otherwise FirstLoadItem is simply cleared.
                var inventorySystemScreen =
                    UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as
                        InventorySystemScreen;

                if (inventorySystemScreen != null)
                {
                    var MaterialName = string.Empty;
                    // Same ids as GetSteelBlock. Any other id, including 0 for nothing found,
                    // gives "No" and skips the update.
                    switch (item_id)
                    {
                        case 357:
                            MaterialName = "iron Ore";
                            break;
                        case 358:
                            MaterialName = "Mithril";
                            break;
                        case 359:
                            MaterialName = "Orihalcon";
                            break;
                        case 360:
                            MaterialName = "Meteorite";
                            break;
                        case 361:
                            MaterialName = "Borage";
                            break;
                        case 362:
                            MaterialName = "Thyme";
                            break;
                        default:
                            MaterialName = "No";
                            break;
                    }
                    if (MaterialName != "No")
                    {
                        error = false;
                        InventoryDataHandler.Instance.FirstLoadItem = false;
                        try
                        {
                            // If finding the slot or updating its count throws, error is set and
                            // the materials tab reload below is used instead.
                            var uiitem =
                                inventorySystemScreen.InventorySlotList.Find(
                                    x => x.MaterialItemData.material_EquipmentID.Equals(item_id));
                            uiitem.MaterialItemData.materialCount++;
                            Debug.Log(uiitem.MaterialItemData.materialCount);
                            uiitem.InitializeItemCountLabel(uiitem.MaterialItemData.materialCount);
                        }
                        catch
                        {
                            error = true;
                        }

                        if (error)
                        {
                            // The reload runs only when the materials tab is open, with a second
                            // loading panel shown for as long as it takes.
                            if (inventorySystemScreen.IsMaterialsTabOpen)
                            {
                                UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
                                yield return
                                    StartCoroutine(inventorySystemScreen.InitializeMaterialsTab(false, false));
                                var loadingWindowScreen =
                                    UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as
                                        LoadingWindowScreen;
                                if (loadingWindowScreen != null)
                                    loadingWindowScreen.OnBack();
                            }
                        }
                        else
                        {
                            yield return null;
                        }
                    }
                }
                else
                {
                    InventoryDataHandler.Instance.FirstLoadItem = false;
                }
                // Puts the pickax icon back between rounds.
                ResetItem();


                //게이지 초기화
                if (BackGroundImage != null)
                    BackGroundImage.fillAmount = 0f;

                //조건에 따라 반복문이 멈추거나 재가동 한다
                if (!bStopProceeding)
                {
                    //채굴에 필요한 마나가 부족하다면 취소
                    if (!MpConsumption())
                        if (GameInformation.CurMp<ProductionManager.Get.MpConsumption)
                        {
                            // Mana could not cover the next round: the joystick is restored,
                            // mining stops, the notification is shown and the coroutine ends. If
                            // MpConsumption returns false while CurMp still covers the cost, the
                            // loop continues.
                            UGUIjoystick.Get.m_bDisble = false;
                            UGUIjoystick.Enable();
                            GameInformation.isMining = false;
                            MpNotEnough();
                            bStopProceeding = true;
                            ProductionManager.m_bProducing = false;
                            yield break;
                        }
                    // Refreshes the mana slider after the next round's cost has been charged.
                    ProductionManager.Get.MpSliderChange();
                }
            }
            // Reached when bStopProceeding is true at the top of the loop; both flags are reset
            // here.
            bStopProceeding = true;
            ProductionManager.m_bProducing = false;
        }


        //마나 사용량 체크
        private bool MpConsumption()
        {
            // Returns false without charging anything when mana is below one round's cost.
            if (GameInformation.CurMp < ProductionManager.Get.MpConsumption)
            {
                return false;
            }
            // The cost is deducted before the potion check, so the auto-potion sees the mana left
            // after this round.
            GameInformation.CurMp -= ProductionManager.Get.MpConsumption;
            // The auto-potion fires when the current MP fraction is at or below 90% of
            // AutoMPPotionValue, and the potion in slot two sets the amount.
            if (GameInformation.AutoMPPotionIsOn)
                if (GameInformation.AutoMPPotionValue * 0.9f >= GameInformation.CurMp / GameInformation.MaxMp)
                {
                    string slotName = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName;
                    switch (slotName)
                    {
                        case "Large MP Potion":
                            // The amounts are 120, 55 and 25 for the sized potions, and 20% of
                            // MaxMp for the artisan potion.
                            ProductionManager.Get.MpPotionChecker(2, 120, false);
                            break;
                        case "Medium MP Potion":
                            ProductionManager.Get.MpPotionChecker(2, 55, false);
                            break;
                        case "Small MP Potion":
                            ProductionManager.Get.MpPotionChecker(2, 25, false);
                            break;
                        case "Artisans Potion(MP)":
                            ProductionManager.Get.MpPotionChecker(2, GameInformation.MaxMp*0.2f, false);
                            break;
                        default:
                            // An unrecognised potion name returns false after the cost has already
                            // been taken, and skips the slider update.
                            return false;
                    }
                }
            ProductionManager.Get.MpSliderChange();
            // Clamps at zero and reports false. With CurMp 10 and a cost of 10, mana becomes 0 and
            // the call returns false even though the charge went through.
            if (GameInformation.CurMp <= 0)
            {
                GameInformation.CurMp = 0;
                return false;
            }
            return true;
        }




        public virtual IEnumerator RandomMining()
        {
            // The LocalServer flag picks the uuid-based request; otherwise the older request is
            // used. Both set item_id, ProductionCount, Levelup and RendomSuccess.
            if (ReadOnlyValue.LocalServer)
            {
                yield return StartCoroutine(renew_RandomMining());
            }
            else
            {
                yield return StartCoroutine(OLD_RandomMining());
            }
            yield break;
        }

        public IEnumerator renew_RandomMining()
        {
            // Jungle selects both the gathering script and the matching JSON root key.
            DropphpFileName = !ProductionManager.Jungle
                                ? "ItemData/renew_GetMiningResourceData.php"
                                : "ItemData/renew_GetGatheringResourceData.php";
            var JsonKey = !ProductionManager.Jungle
                                ? "GetMiningResource"
                                : "GetGatheringResource";
            var url = "https://www.gameserver.example/DatabasePhp/" + DropphpFileName;

            var random = new WWWForm();

            // Only the user's uuid is posted.
            random.AddField("uuid", GameInformation.UserUniqueID);

            var utility = new WWWUtility();
            yield return StartCoroutine
                (
                    utility.CreateWWW
                    (
                        url,
                        random,
                        (string EchoData) =>
                        {
                            try
                            {
                                var Node = SimpleJSON.JSON.Parse(EchoData);
                                // A retCode below 1 is reported with the utility's error text, and
                                // RendomSuccess stays false, so Proceeding keeps waiting.
                                var retCode = Node[JsonKey]["retCode"].AsInt;
                                if(retCode < 1)
                                {
                                    return new System.Exception(utility.ErrorString(retCode));
                                }

                                // Data is the item id and Mine_Cnt is the cumulative gathering
                                // count.
                                this.item_id = Node[JsonKey]["Data"].AsInt;
                                ProductionManager.ProductionCount = Node[JsonKey]["Mine_Cnt"].AsInt;
                                // Nothing was found, so the wait is released without any level-up
                                // check.
                                if (item_id == 0)
                                {
                                    RendomSuccess = true;
                                    return null;
                                }
                                bool levelup = false;
                                // Skill 107 holds the gathering progress. If the slot is missing,
                                // the inner catch logs it and still ends the wait.
                                var product_skills = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 107);

                                try
                                {
                                    // Level-ups need an exact count: 300 at level 1, 500 at 2,
                                    // 1000 at 3 and 2000 at 4. At level 2 with Mine_Cnt 500,
                                    // levelup becomes true; any other level never levels up here.
                                    switch (product_skills.SkillItemData.skillLevel)
                                    {
                                        case 1:
                                            levelup = ProductionManager.ProductionCount == 300;
                                            break;
                                        case 2:
                                            levelup = ProductionManager.ProductionCount == 500;
                                            break;
                                        case 3:
                                            levelup = ProductionManager.ProductionCount == 1000;
                                            break;
                                        case 4:
                                            levelup = ProductionManager.ProductionCount == 2000;
                                            break;
                                    }

                                    if(levelup)
                                    {
                                        Levelup = true;
                                        // The skill level is capped at skillMaxLevel, but Levelup
                                        // is set anyway, so Reward still plays the level-up.
                                        if (product_skills.SkillItemData.skillLevel < product_skills.SkillItemData.skillMaxLevel)
                                        {
                                            product_skills.SkillItemData.skillLevel++;
                                        }
                                    }

                                    // Keeps the skill slot's displayed count in step with the
                                    // server count.
                                    product_skills.SkillItemData.nowProductionSkillCount = ProductionManager.ProductionCount;
                                    RendomSuccess = true;
                                }
                                catch (System.Exception e)
                                {
                                    Debug.Log(e.Message);
                                    RendomSuccess = true;
                                }




								return null;
							}
                            catch (System.Exception e)
                            {
                                // Parse errors and other exceptions are returned to CreateWWW
                                // instead of being thrown.
                                return e;
                            }
						}
                    )
                );

            
        }

        public IEnumerator OLD_RandomMining()
        {
            DropphpFileName = !ProductionManager.Jungle
                            ? "ItemData/GetMiningResourceData.php"
                            : "ItemData/GetGatheringResourceData.php";
            // The legacy request is authenticated by an MD5 of the user id, the character and the
            // key held by timerLoadingScreen.
            var passcode = timerLoadingScreen.key_val;
            var code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
                                              GameInformation.CharacterPlayer.ToString() + passcode);
            var url =  "https://www.gameserver.example/DatabasePhp/" + DropphpFileName;
            var random = new WWWForm();
            random.AddField("idnum", GameInformation.UserIDRandNumber);
            random.AddField("chargen", GameInformation.CharacterPlayer);
            random.AddField("codec", code);
            var wwwRandom = new WWW(url, random);
            // Polls each frame until the request finishes.
            while (!wwwRandom.isDone)
                yield return wwwRandom.Get;
            // On a transport error, RandomMining runs again from the start, and it rechecks
            // LocalServer before retrying.
            if (wwwRandom.error != null)
            {
                yield return StartCoroutine(RandomMining());
                yield break;
            }
            // The reply is comma-separated: field 0 is the item id and field 1 is the count. If
            // field 0 is empty, item_id keeps its previous value.
            var data = wwwRandom.text.Split(new[] {','});
            if (!string.IsNullOrEmpty(data[0]))
                item_id = int.Parse(data[0]);
            if (item_id == 0)
            {
                RendomSuccess = true;
                yield break;
            }

            if (!string.IsNullOrEmpty(data[1])) ProductionManager.ProductionCount = int.Parse(data[1]);
            // Contains matches substrings, so at level 1 a count of 1300 also meets the 300 test.
            if (data[1].Contains("300") && SkillsDataHandler.Instance.ProductionSkillsSlotList
                                               .Find(x => x.SkillItemData.skillID == 107).SkillItemData.skillLevel == 1 ||
                data[1].Contains("500") && SkillsDataHandler.Instance.ProductionSkillsSlotList
                                               .Find(x => x.SkillItemData.skillID == 107).SkillItemData.skillLevel == 2 ||
                data[1].Contains("1000") && SkillsDataHandler.Instance.ProductionSkillsSlotList
                                                .Find(x => x.SkillItemData.skillID == 107).SkillItemData.skillLevel == 3 ||
                data[1].Contains("2000") && SkillsDataHandler.Instance.ProductionSkillsSlotList
                                                .Find(x => x.SkillItemData.skillID == 107).SkillItemData.skillLevel == 4)
            {
                Levelup = true;
                if (SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 107)
                                    .SkillItemData.skillLevel <
                    SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 107)
                                    .SkillItemData.skillMaxLevel)
                    SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 107)
                                    .SkillItemData.skillLevel++;
            }
            //자동이동중 채광 채집 실시 시 스킬 갱신 오류 수정
            SkillsDataHandler.Instance.ProductionSkillsSlotList
                .Find(x => x.SkillItemData.skillID == 107).SkillItemData.nowProductionSkillCount =
                ProductionManager.ProductionCount;
            RendomSuccess = true;

            yield return null;
        }

        /// <summary>
        /// Sprite name of the idle tool icon shown during the fill phase and after ResetItem.
        /// </summary>
        public string GetPickax() { return ProductionManager.MiningSpriteName; }


        //아이템 아이디 값에 맞는 아이템 스프라이트 네임 반환
        public string GetSteelBlock()
        {
            //채광
            var idx = 0;
            // Maps item ids to indexes in ProductionManager's MaterialImage, from 357 at index 0
            // to 362 at index 5. Unknown ids, including 0, return null, which Reward shows as an
            // empty icon.
            switch (item_id)
            {
                case 357:
                    idx = 0;
                    break;
                case 358:
                    idx = 1;
                    break;
                case 359:
                    idx = 2;
                    break;
                case 360:
                    idx = 3;
                    CompensationNotification("Meteorite");
                    break;
                case 361:
                    idx = 4;
                    break;
                case 362:
                    idx = 5;
                    CompensationNotification("Thyme");
                    break;
                default:
                    return null;
            }
            return ProductionManager.Get.MaterialImage[idx];
        }


        //아이템 이미지 변환
        public virtual void Reward()
        {
            // GetSteelBlock runs first, and it may fire CompensationNotification.
            var block = GetSteelBlock();
            Itemtransform.localRotation = Quaternion.identity;
            // The pickup sound plays only when something was found.
            if (!string.IsNullOrEmpty(block)) SoundManager.Instance.PlaySFX("GetSound", false);
            if (Levelup)
            {
                // Applies the sword setting to the local skeleton and asks every client, by this
                // player's viewID, to play the level-up animation.
                StartCoroutine(ProductionManager.Get.SettingSword(transform.parent.parent.GetChild(0)
                                                                      .GetComponent<
                                                                          Spine.Unity.SkeletonAnimation>()));
                transform.parent.parent.GetComponent<PhotonView>()
                         .RPC
                         (
                             "MineLevelUpAnimation",
                             PhotonTargets.All,
                             transform.parent.parent.GetComponent<PhotonNetworkMovement>().photonView.viewID
                         );
                // Cleared here so the level-up is not replayed in the next round or on stop.
                Levelup = false;

            }
            Reword = true;
            if(m_ItemImage != null)
            {
                // A null block hides the icon by giving it full transparency and no sprite.
                if (block != null)
                {
                    m_ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/materialbundle",
                    GameInformation.materialBundleVersion, block);
                    m_ItemImage.color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    m_ItemImage.sprite = null;
                    m_ItemImage.color = new Color(0f, 0f, 0f, 0f);
                }
            }
            else
            {
                Debug.LogError("m_ItemImage is missing / ProductionBase");
            }
            // Shows a full gauge for the result, covering the fill loop ending just under 1.
            if (BackGroundImage != null)
                BackGroundImage.fillAmount = 1;
            InventoryDataHandler.Instance.FirstLoadMaterial = false;

        }

        //채굴 정지
        public void StopProceeding()
        {
            // Only the owner can stop; StopCoroutine with a string halts the Proceeding started by
            // name in OnNoButtonClick.
            if (photonView.isMine)
            {
                bStopProceeding = true;
                g_bStopProceeding = true;
                StopCoroutine("Proceeding");
                BackGroundImage.fillAmount = 0;
                ResetItem();
            }
        }


        //마나 부족 시 호출
        public void MpNotEnough()
        {
            // Restarts the fade, so repeated calls start again from full opacity.
            StopCoroutine("MpWindow");
            StartCoroutine("MpWindow");
            StopProceeding();
            activePanel();
            m_bPhotonView = false;
        }


        //마나 부족 코루틴
        public IEnumerator MpWindow()
        {
            // Fades the image and text from alpha 1 to 0 over 3 s (0.5 at 1.5 s), then restores
            // alpha 1 before hiding, so the next show starts opaque. The text takes the image's
            // color, RGB included.
            var fTime = 3f;
            ProductionManager.Get.MpNotificationWindow.SetActive(true);
            var nowTime = 0f;
            var color = ProductionManager.Get.MpNotificationImage.color;
            color.a = 1;
            ProductionManager.Get.MpNotificationImage.color = color;
            ProductionManager.Get.MpNotificationText.color = color;
            while (nowTime <= fTime)
            {
                nowTime += Time.deltaTime;
                color.a = Mathf.Abs(1 - nowTime / fTime);
                ProductionManager.Get.MpNotificationImage.color = color;
                ProductionManager.Get.MpNotificationText.color = color;
                yield return null;
            }
            color.a = 1f;
            ProductionManager.Get.MpNotificationImage.color = color;
            ProductionManager.Get.MpNotificationText.color = color;
            ProductionManager.Get.MpNotificationWindow.SetActive(false);
        }


        //수락버튼
        public void OnNoButtonClick()
        {
            // Works as a toggle for the owner: a hidden panel starts mining and a visible one
            // stops it.
            if (photonView.isMine)
            {
                if (!transform.GetChild(0).gameObject.activeSelf)
                {
                    // The first round's mana is checked and charged here; Proceeding charges later
                    // rounds at the end of each.
                    if (GameInformation.CurMp < ProductionManager.Get.MpConsumption)
                    {
                        MpNotEnough();
                        return;
                    }
                    GameInformation.isMining = true;
                    MpConsumption();
                    ProductionManager.Get.MpSliderChange();
                    bStopProceeding = false;
                    g_bStopProceeding = false;
                    transform.GetChild(0).gameObject.SetActive(true);
                    UGUIjoystick.Get.m_bDisble = true;
                    UGUIjoystick.Disable();
                    // Started by name so StopProceeding's StopCoroutine("Proceeding") can find it.
                    StartCoroutine("Proceeding");
                    // LateUpdate on non-owned copies reads this flag to decide whether the panel
                    // is visible.
                    m_bPhotonView = true;
                    
                }
                else
                {
                    //레벨업 
                    if (Levelup)
                    {
                        // A level-up still pending from the last round is applied locally without
                        // an RPC.
                        StartCoroutine(ProductionManager.Get.SettingSword(transform.parent.parent.GetChild(0)
                                                                                .GetComponent<
                                                                                    Spine.Unity.SkeletonAnimation>()));
                        Levelup = false;
                    }
                    UGUIjoystick.Get.m_bDisble = false;
                    UGUIjoystick.Enable();
                    OnAnimationStop();
                    StopProceeding();
                    activePanel();
                    m_bPhotonView = false;
                }
            }
        }

        /// <summary>
        /// Hides the panel (child 0) despite the name.
        /// </summary>
        public void activePanel() { transform.GetChild(0).gameObject.SetActive(false); }

        public void AmountLerp(float fvalue)
        {
            // Stores only the target; LateUpdate eases the gauge toward it each frame.
            fAmount = fvalue;
        }
        
        //Bar 값 현재 진행 값으로 초기화
        private void LateUpdate()
        {
            // Non-owned copies follow m_bPhotonView for visibility and fAmount for the fill.
            if (!photonView.isMine)
            {
                if (!m_bPhotonView)
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                }
                else
                {
                    if (!transform.GetChild(0).gameObject.activeSelf)
                    {
                        transform.GetChild(0).gameObject.SetActive(true);
                    }
                    // A falling target, such as a new round, or a full one snaps at once. Rising
                    // values ease: fill 0.2, target 0.6 and a frame of 0.02 s give 0.2 + 0.4 × 0.2
                    // = 0.28.
                    if (BackGroundImage.fillAmount > fAmount || fAmount >= 1)
                    {
                        BackGroundImage.fillAmount = fAmount;
                    }
                    else
                    {
                        BackGroundImage.fillAmount = Mathf.Lerp(BackGroundImage.fillAmount, fAmount, Time.deltaTime * 10);
                    }
                }
            }
            else
            {
                // For the owner, the 0 key reloads the sword atlas (the scythe atlas in Jungle,
                // the pickaxe atlas otherwise) and swaps the sword attachment on the player's
                // skeleton.
                if (Input.GetKeyDown(KeyCode.Alpha0))
                {
                    if (ProductionManager.Jungle)
                    {
                        GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle",
                        GameInformation.swordAtlasAssetBundleVersion, "swordsman_Atlas_scythe");
                    }
                    else
                    {
                        GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/mine",
                            GameInformation.mineBundleVersion, "swordsman_Atlas_pickaxeTest");
                    }
                    var _equipmentChange = new MeshPartsChanger();
                    var _slotname = new SlotNames();
                    var _attachmentname = new AttachmentNames();
                    var _regionName = new RegionNames();

                    _equipmentChange.ChangeEquipment(transform.parent.parent
                                                       .GetComponent<Spine.Unity.SkeletonAnimation>(),
                                                     _slotname.SWORD, _attachmentname.SWORD,
                                                     GameInformation.SwordAtlas, _regionName.SWORD,
                                                     this);
                }
            }
        }
    }
}
