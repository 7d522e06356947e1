/*
 * Keeps mining state shared across the production scene and handles potion use there. MinePacket
 * bundles a view number, a position, a fill amount and a sprite name. PhotonMine is a singleton
 * that is found or created on first access. It holds the local MiningProduction, a list of
 * registered productions and a list of other player names, and adds to both lists without
 * duplicates. Potion use goes to the server through one of two request coroutines chosen by
 * ReadOnlyValue.LocalServer, and OnPotionClick either equips a potion from the inventory into an
 * empty slot or passes a potion amount to ProductionManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

namespace PRODUCTION
{
    [Serializable]
    public struct MinePacket
    {
        [SerializeField]
        public uint sViewon;
        [SerializeField]
        public Vector3 vPos;
        [SerializeField]
        public float fillamount;
        [SerializeField]
        public string SpriteName;

        /// <summary>
        /// The argument's value is not read; the result is a zeroed packet whose sprite name is
        /// pickax.
        /// </summary>
        public MinePacket(bool Initial_value)
        {
            sViewon = 0;
            vPos = Vector3.zero;
            fillamount = 0;
            SpriteName = "pickax";
        }

        /// <summary>
        /// The ushort view number widens to the uint field without loss.
        /// </summary>
        public MinePacket(ushort on, Vector3 pos , float amount , string name)
        {
            sViewon = on;
            vPos = pos;
            fillamount = amount;
            SpriteName = name;

        }
    }
}

public class PhotonMine : MonoBehaviour
{

    private static PhotonMine Instance;
    /// <summary>
    /// Returns the cached instance, else the first PhotonMine in the scene, else a new GameObject
    /// named PhotonMine with the component added, so callers get an instance even when none is
    /// placed in the scene.
    /// </summary>
    public static PhotonMine Get
    {
        get
        {
            if (Instance == null)
            {
                Instance = FindObjectOfType(typeof(PhotonMine)) as PhotonMine;

                if (Instance == null)
                {
                    GameObject go = new GameObject();
                    go.name = "PhotonMine";
                    Instance = go.AddComponent(typeof(PhotonMine)) as PhotonMine;
                }
            }
            return Instance;
        }
    }

    /// <summary>
    /// Clearing the static reference makes the next Get search or create again instead of handing
    /// out a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
    }

    public PRODUCTION.MinePacket sendPacket;
    public List<PRODUCTION.MinePacket> recvPacket = new List<PRODUCTION.MinePacket>();
    public PRODUCTION.MiningProduction MyProducion;
    public List<PRODUCTION.MiningProduction> MineProduction = new List<PRODUCTION.MiningProduction>();

    public List<string> OtherPlayerName = new List<string>();
    public RectTransform Root;



    /// <summary>
    /// A name already in the list is ignored, so each name appears at most once.
    /// </summary>
    public void Add(string name)
    {
        if (!OtherPlayerName.Contains(name))
        {
            OtherPlayerName.Add(name);
        }
    }

    /// <summary>
    /// Picks the newer request when ReadOnlyValue.LocalServer is true and the older one otherwise,
    /// passes all three arguments through and waits for the chosen coroutine.
    /// </summary>
    public IEnumerator Use_Player_Potions(int inventSlot, int potcount, int potionID)
    {
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_Use_Player_Potions(inventSlot, potcount, potionID));
        }
        else
        {
            yield return StartCoroutine(OLD_Use_Player_Potions(inventSlot, potcount, potionID));
        }
    }

    public IEnumerator OLD_Use_Player_Potions(int inventSlot, int potcount, int potionID)
    {
        string passcode = timerLoadingScreen.key_val;
        // The request code is the MD5 of the user ID number, the character and the key from
        // timerLoadingScreen, joined in that order.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer + passcode);


        string use_potion_Url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Player_UsePotions/Use_Potions.php";

        WWWForm Use_Potion_From = new WWWForm();
        Use_Potion_From.AddField("idnum", GameInformation.UserIDRandNumber);
        Use_Potion_From.AddField("chargen", GameInformation.CharacterPlayer);
        Use_Potion_From.AddField("codec", code);
        // The slot goes out one-based, so inventory slot 0 is sent as 1.
        Use_Potion_From.AddField("inventoryslot", inventSlot + 1);
        Use_Potion_From.AddField("id", potionID);


        WWW use_potion_post = new WWW(use_potion_Url, Use_Potion_From);

        yield return use_potion_post.Get;

        // On a request error it waits one second, increments DC_Counter and tries again. When the
        // counter equals NetworkErrorDuration it reports a server error and stops instead.
        if (use_potion_post.error != null)
        {
            yield return new WaitForSeconds(1.0f);

            GameInformation.DC_Counter++;
            if (GameInformation.DC_Counter == GameInformation.NetworkErrorDuration)
            {
                NetworkChecker.Instance.ErrorOnServer();
                yield break;
            }
            // The retry is started rather than yielded, so this coroutine ends at once and a
            // caller waiting on it resumes before the retry finishes.
            StartCoroutine(Use_Player_Potions(inventSlot, potcount, potionID));

        }
        else
        {
            try
            {
                // The reply is matched as plain text. Only "0" has an effect here, while "2" and a
                // dash-separated reply starting with "3" lead to no action.
                if (use_potion_post.text == "2")
                {
                }
                else if (use_potion_post.text == "0")
                {
                    // 어디선가 포션을 먹으면 로딩창이 나타나는 곳이 있다. 그곳에서 먹으면 로딩창이 안없어 지는 문제 발생. //
                    // 로딩창이 나타나 있으면서 포션을 먹으면 실행. 나타나 있지 않으면 실행 안함. //
                    if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
                    {
                        var loadingwindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                        if (loadingwindow != null)
                        {
                            loadingwindow.OnBack();
                        }
                    }

                    yield break;
                }
                else
                {
                    if (use_potion_post.text.Split('-')[0] == "3")
                    {
                    }
                }
                yield break;
            }
            catch (Exception e)
            {
                // An exception thrown while handling the reply, for example by Split or the screen
                // lookup, is shown in the error panel with its message.
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                var yesnopanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                yesnopanel.InitializeMessage(e.Message);
            }
        }
    }

    /// <summary>
    /// Sends only the unique user ID; the slot, count and potion ID are not put in the form. The
    /// callback parses the JSON reply and returns an exception when parsing fails or
    /// UsePotion.retCode is below 1, and null otherwise. What CreateWWW does with that result and
    /// with the two bool flags is decided there.
    /// </summary>
    public IEnumerator renew_Use_Player_Potions(int inventSlot, int potcount, int potionID)
    {
        string use_potion_Url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Player_UsePotions/renew_Use_Potions.php";
        WWWForm Use_Potion_From = new WWWForm();
        Use_Potion_From.AddField("uuid", GameInformation.UserUniqueID);
        WWWUtility wWWUtility = new WWWUtility();
        yield return StartCoroutine(wWWUtility.CreateWWW(use_potion_Url, Use_Potion_From, (EchoData) =>
        {
            try
            {
                JSONNode root = JSON.Parse(EchoData);

                int retCode = root["UsePotion"]["retCode"].AsInt;

                // For example, a retCode of 0 or -1 gives an exception carrying ErrorString's
                // text, and 1 counts as success.
                if (retCode < 1)
                    return new Exception(wWWUtility.ErrorString(retCode));
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        },false, true));
    }

    /// <summary>
    /// Adds a production once; further calls with the same object leave the list unchanged.
    /// </summary>
    public void PlayerProduction(PRODUCTION.MiningProduction value)
    {
        if (!MineProduction.Contains(value))
        {
            MineProduction.Add(value);
        }
    }

    /// <summary>
    /// Forwards to the local production's button handler, so MyProducion must be assigned first.
    /// </summary>
    public void Mining()
    {
        MyProducion.OnNoButtonClick();
    }






    /// <summary>
    /// Slot 0 is the HP slot and slot 1 the MP slot; other numbers do nothing. An empty slot is
    /// filled from the inventory instead of drinking. Otherwise the equipped item's name selects
    /// the amount sent to ProductionManager, and an unrecognised name plays the NoPotion sound and
    /// returns.
    /// </summary>
    public void OnPotionClick(int islotnumber)
    {
        PhotonView photonview = Get.MyProducion.photonView;

        if (islotnumber == 0)
        {
            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus == PotionSlot.SlotStatus.EMPTY)
            {

                SetHPPotion();
            }
            else
            {
                // With auto HP on, CurHp / MaxHp is compared against AutoHPPotionValue × 0.9, so a
                // setting of 0.5 gives a limit of 0.45.
                if (GameInformation.AutoHPPotionIsOn && GameInformation.AutoHPPotionValue * 0.9f >= GameInformation.CurHp / GameInformation.MaxHp)
                {
                    string strName = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName;

                    switch (strName)
                    {
                        case "Large HP Potion":
                            ProductionManager.Get.HpPotionChecker(1, 250, true);
                            break;
                        case "Medium HP Potion":
                            ProductionManager.Get.HpPotionChecker(1, 100, true);
                            break;
                        case "Small HP Potion":
                            ProductionManager.Get.HpPotionChecker(1, 50, true);
                            break;
                        case "Artisans Potion(HP)":
                            // Artisans potions restore 20% of the maximum, so MaxHp 1000 gives
                            // 200.
                            ProductionManager.Get.HpPotionChecker(1, GameInformation.MaxHp * 0.2f, true);
                            break;
                        default:
                            {
                                SoundManager.Instance.PlaySFX("NoPotion");
                                return;
                            }
                    }

                }
                else if (!GameInformation.AutoHPPotionIsOn && GameInformation.MaxHp * 0.9f >= GameInformation.CurHp / GameInformation.MaxHp)
                {
                    string strName = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName;

                    switch (strName)
                    {
                        case "Large HP Potion":
                            ProductionManager.Get.HpPotionChecker(1, 250, true);
                            break;
                        case "Medium HP Potion":
                            ProductionManager.Get.HpPotionChecker(1, 100, true);
                            break;
                        case "Small HP Potion":
                            ProductionManager.Get.HpPotionChecker(1, 50, true);
                            break;
                        case "Artisans Potion(HP)":
                            ProductionManager.Get.HpPotionChecker(1, GameInformation.MaxHp * 0.2f, true);
                            break;
                        default:
                            {
                                SoundManager.Instance.PlaySFX("NoPotion");
                                return;
                            }
                    }

                }


            }
        }
        else if (islotnumber == 1)
        {
            if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus == PotionSlot.SlotStatus.EMPTY)
            {
                SetMPPotion();
            }
            //MP 포션에는 오토가 없음
            else if (GameInformation.MaxMp * 0.9f >= GameInformation.CurMp / GameInformation.MaxMp)
            {
                string strName = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName;

                switch (strName)
                {
                    case "Large MP Potion":
                        // MP amounts are 120, 55 and 25 for large, medium and small, with 2 passed
                        // as the first argument where HP calls pass 1.
                        ProductionManager.Get.MpPotionChecker(2, 120, true);
                        break;
                    case "Medium MP Potion":
                        ProductionManager.Get.MpPotionChecker(2, 55, true);
                        break;
                    case "Small MP Potion":
                        ProductionManager.Get.MpPotionChecker(2, 25, true);
                        break;
                    case "Artisans Potion(MP)":
                        ProductionManager.Get.MpPotionChecker(2, GameInformation.MaxMp * 0.2f, true);
                        break;
                    default:
                        {
                            SoundManager.Instance.PlaySFX("NoPotion");
                            return;
                        }
                }
            }
            else if (!GameInformation.AutoMPPotionIsOn && GameInformation.MaxMp * 0.9f >= GameInformation.CurMp / GameInformation.MaxMp)
            {
                string strName = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName;

                switch (strName)
                {
                    case "Large HP Potion":
                        ProductionManager.Get.HpPotionChecker(1, 250, true);
                        break;
                    case "Medium HP Potion":
                        ProductionManager.Get.HpPotionChecker(1, 100, true);
                        break;
                    case "Small HP Potion":
                        ProductionManager.Get.HpPotionChecker(1, 50, true);
                        break;
                    case "Artisans Potion(HP)":
                        ProductionManager.Get.HpPotionChecker(1, GameInformation.MaxMp * 0.2f, true);
                        break;
                    default:
                        {
                            SoundManager.Instance.PlaySFX("NoPotion");
                            return;
                        }
                }

            }
        }
    }



    /// <summary>
    /// Scans the inventory in order and equips the first HP-regen item with a count above zero into
    /// potion slot one. It marks both the slot and the item as equipped, then refreshes the slot
    /// through the ProductionManager on this same GameObject. If no such item is found, nothing
    /// changes.
    /// </summary>
    private void SetHPPotion()
    {
        for (int i = 0; i < InventoryDataHandler.Instance.ItemInventorySlot.Count; i++)
        {
            if (InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.effectType == Item.EffectType.HPREGEN && InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemCount > 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.SlotIndex = InventoryDataHandler.Instance.ItemInventorySlot[i].SlotIndex;
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus = PotionSlot.SlotStatus.EQUIPPED;
                InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData = InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData;
                SoundManager.Instance.PlaySFX("EquipPotion");
                gameObject.GetComponent<ProductionManager>().SetHPPotionSlot();
                break;
            }
        }
    }

    /// <summary>
    /// Does the same scan as SetHPPotion, for MP-regen items into potion slot two.
    /// </summary>
    private void SetMPPotion()
    {
        for (int i = 0; i < InventoryDataHandler.Instance.ItemInventorySlot.Count; i++)
        {
            if (InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.effectType == Item.EffectType.MPREGEN && InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemCount > 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.SlotIndex = InventoryDataHandler.Instance.ItemInventorySlot[i].SlotIndex;
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus = PotionSlot.SlotStatus.EQUIPPED;
                InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData = InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData;
                SoundManager.Instance.PlaySFX("EquipPotion");
                gameObject.GetComponent<ProductionManager>().SetMPPotionSlot();
                break;
            }
        }
    }
}
