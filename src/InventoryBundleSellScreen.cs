using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bundle sell and dismantle view over the inventory (a child of the inventory and accessory
/// fabrication screens, switched on with SetActive). Each time an item's Sell or Dismantle button
/// opens it, that item is added to the selection; the inventory pages mark the selected items and
/// the ones this mode cannot take.
/// </summary>
public class InventoryBundleSellScreen : ActiveScreen
{
	public InventorySystemScreen m_InventorySystemScreen;

	/// <summary>
	/// Shown by the inventory only while its weapon, armor and accessory tabs are in use.
	/// </summary>
	public Button Tab_dismantle_button;

	[SerializeField]
	private Button tabSellButton;

	[SerializeField]
	private Text selectedCountLabel;

	[SerializeField]
	private Text totalPriceLabel;

	[SerializeField]
	private GameObject resultObject;

	private bool isSell = true;
	private bool isOpen;

	/// <summary>
	/// Keys of the selected items ("W" weapon, "A" armor, "C" accessory, "M" material plus the inventory id).
	/// </summary>
	private readonly List<string> selectedKeys = new List<string>();
	private int totalPrice;

	/// <summary>
	/// Opens or continues the selection in sell (isSell) or dismantle mode. Changing the mode
	/// starts a new selection.
	/// </summary>
	public void Init(bool isSell)
	{
		if (m_InventorySystemScreen == null)
		{
			m_InventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		}

		if (!isOpen || this.isSell != isSell)
		{
			ClearSelection();
		}
		isOpen = true;
		this.isSell = isSell;

		Tab_dismantle_button.interactable = isSell;
		tabSellButton.interactable = !isSell;
		resultObject.SetActive(false);

		if (m_InventorySystemScreen != null)
		{
			InventorySlot currentSlot = m_InventorySystemScreen.CurrentSlot;
			string key = GetKey(currentSlot);
			if (key != null && CanTake(currentSlot) && !selectedKeys.Contains(key))
			{
				selectedKeys.Add(key);
				totalPrice += GetPrice(currentSlot);
			}

			ChangeSlotColorForInitTab(m_InventorySystemScreen.InventorySlotList);
		}

		ShowSelection();
	}

	public void OnSellTabClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		Init(true);
	}

	public void OnDismantleTabClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		Init(false);
	}

	/// <summary>
	/// Marks the slots of the page just drawn: selected items, and items this mode cannot take
	/// (equipped ones, and anything but weapons and armor when dismantling), are dimmed.
	/// </summary>
	public void ChangeSlotColorForInitTab(List<InventorySlot> inventorySlotList)
	{
		for (int i = 0; i < inventorySlotList.Count; i++)
		{
			InventorySlot slot = inventorySlotList[i];
			string key = GetKey(slot);
			if (key == null)
			{
				continue;
			}

			bool isSelected = selectedKeys.Contains(key);
			slot.BlackOverlaySprite.gameObject.SetActive(isSelected || !CanTake(slot));
			slot.CancelLabel.gameObject.SetActive(isSelected);
			if (isSelected)
			{
				slot.CancelLabel.text = Localization.Localize("Selected");
			}
		}
	}

	/// <summary>
	/// Drops the selection and clears the marks it left on the current page.
	/// </summary>
	public void UnSelectSlots()
	{
		if (m_InventorySystemScreen != null)
		{
			List<InventorySlot> inventorySlotList = m_InventorySystemScreen.InventorySlotList;
			for (int i = 0; i < inventorySlotList.Count; i++)
			{
				if (GetKey(inventorySlotList[i]) != null)
				{
					inventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(false);
					inventorySlotList[i].CancelLabel.gameObject.SetActive(false);
				}
			}
		}

		ClearSelection();
		ShowSelection();
	}

	/// <summary>
	/// The view's action button: selling sends the selection at once and shows the result;
	/// dismantling asks first (DismantleConfirmationPanel, whose yes sends it through Dismantle).
	/// </summary>
	public void OnConfirmButtonClick()
	{
		if (selectedKeys.Count == 0)
		{
			return;
		}
		SoundManager.Instance.PlaySFX("ButtonTap");
		if (isSell)
		{
			StartCoroutine(Sell());
		}
		else
		{
			UIScreenManager.Instance.Show(ScreenID.DismantleConfirmationPanel);
		}
	}

	private IEnumerator Sell()
	{
		int sold = 0;
		int gold = GameInformation.PlayerGold;
		yield return StartCoroutine(Send("renew_Sell_Item.php", "sellItem", res =>
		{
			sold++;
			gold = res["Gold"].AsInt;
		}));
		GameInformation.PlayerGold = gold;
		totalPriceLabel.text = totalPrice.ToString();
		selectedCountLabel.text = sold.ToString();
		resultObject.SetActive(sold > 0);
		yield return StartCoroutine(Reload());
	}

	/// <summary>
	/// Dismantles the selection (DismantleConfirmationScreen's yes); done gets how many were dismantled.
	/// </summary>
	public IEnumerator Dismantle(Action<int> done)
	{
		int count = 0;
		yield return StartCoroutine(Send("renew_Dismantle_Item.php", "dismantleItem", res => count++));
		ClearSelection();
		ShowSelection();
		done(count);
	}

	/// <summary>
	/// One request a selected item (inventoryType 1 weapon, 2 armor, 3 accessory, 5 material (its
	/// stack), and its inventory id); each success is handed to onItem. The selection is dropped afterwards.
	/// </summary>
	private IEnumerator Send(string page, string root, Action<JSONNode> onItem)
	{
		UIScreenManager.Instance.Show("LoadingWindowPanel2");
		foreach (string key in selectedKeys.ToArray())
		{
			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			form.AddField("inventoryType", key[0] == 'W' ? 1 : key[0] == 'A' ? 2 : key[0] == 'M' ? 5 : 3);
			form.AddField("inventoryID", key.Substring(1));
			WWWUtility utility = new WWWUtility();
			yield return StartCoroutine(utility.CreateWWW("https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Player_Equipment/" + page, form, (EchoData) =>
			{
				try
				{
					JSONNode res = null;
					int retCode = JSON.Parse(EchoData, root, out res);
					if (retCode < 1)
					{
						return new Exception(utility.ErrorString(retCode));
					}
					onItem(res);
					return null;
				}
				catch (Exception e)
				{
					return e;
				}
			}, false, true));
		}
		LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (loading != null)
		{
			loading.OnBack();
		}
	}

	/// <summary>
	/// The open tab again, as the server now holds it, and the currency labels.
	/// </summary>
	private IEnumerator Reload()
	{
		UnSelectSlots();
		InventoryDataHandler.Instance.FirstLoadWeapon = false;
		InventoryDataHandler.Instance.FirstLoadArmor = false;
		InventoryDataHandler.Instance.FirstLoadAccessory = false;
		InventoryDataHandler.Instance.FirstLoadMaterial = false;
		if (m_InventorySystemScreen != null && m_InventorySystemScreen.IsWeaponTabOpen)
		{
			yield return StartCoroutine(m_InventorySystemScreen.InitializeWeaponTab(false));
		}
		else if (m_InventorySystemScreen != null && m_InventorySystemScreen.IsArmorTabOpen)
		{
			yield return StartCoroutine(m_InventorySystemScreen.InitializeArmorTab(false));
		}
		else if (m_InventorySystemScreen != null && m_InventorySystemScreen.IsAccessoryTabOpen)
		{
			yield return StartCoroutine(m_InventorySystemScreen.InitializeAccessoryTab());
		}
		else if (m_InventorySystemScreen != null && m_InventorySystemScreen.IsMaterialsTabOpen)
		{
			yield return StartCoroutine(m_InventorySystemScreen.InitializeMaterialsTab());
		}
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.InitializeHUDLabels();
		}
	}

	/// <summary>
	/// Hides the result panel; the view is closed after this.
	/// </summary>
	public void CloseResult()
	{
		resultObject.SetActive(false);
		isOpen = false;
	}

	/// <summary>
	/// The close button hands back to whichever screen opened this view.
	/// </summary>
	public void OnCloseButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		AccessoryFabrication accessoryFabrication = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel") as AccessoryFabrication;
		if (accessoryFabrication != null)
		{
			accessoryFabrication.CloseBundleSellScreen();
		}
		else if (m_InventorySystemScreen != null)
		{
			m_InventorySystemScreen.CloseBundleSellScreen();
		}
	}

	private void ClearSelection()
	{
		selectedKeys.Clear();
		totalPrice = 0;
	}

	private void ShowSelection()
	{
		selectedCountLabel.text = selectedKeys.Count.ToString();
		totalPriceLabel.text = isSell ? totalPrice.ToString() : string.Empty;
	}

	private bool CanTake(InventorySlot slot)
	{
		if (slot.WeaponItemData != null)
		{
			return slot.WeaponItemData.itemStatus != WeaponItem.ItemStatus.EQUIPPED;
		}
		if (slot.ArmorItemData != null)
		{
			return slot.ArmorItemData.itemStatus != ArmorItem.ItemStatus.EQUIPPED;
		}
		if (slot.AccessoryItemData != null)
		{
			return isSell && slot.AccessoryItemData.Status != AccessoryItem.ItemStatus.EQUIPPED;
		}
		if (slot.MaterialItemData != null)
		{
			return isSell;
		}
		return false;
	}

	private static string GetKey(InventorySlot slot)
	{
		if (slot == null)
		{
			return null;
		}
		if (slot.WeaponItemData != null && !string.IsNullOrEmpty(slot.WeaponItemData.itemName))
		{
			return "W" + slot.WeaponItemData.itemID;
		}
		if (slot.ArmorItemData != null && !string.IsNullOrEmpty(slot.ArmorItemData.itemName))
		{
			return "A" + slot.ArmorItemData.itemID;
		}
		if (slot.AccessoryItemData != null && !string.IsNullOrEmpty(slot.AccessoryItemData.ItemName))
		{
			return "C" + slot.AccessoryItemData.InventoryID;
		}
		if (slot.MaterialItemData != null && !string.IsNullOrEmpty(slot.MaterialItemData.materialName))
		{
			return "M" + slot.MaterialItemData.itemID;
		}
		return null;
	}

	private static int GetPrice(InventorySlot slot)
	{
		if (slot.WeaponItemData != null)
		{
			return slot.WeaponItemData.itemPrice;
		}
		if (slot.ArmorItemData != null)
		{
			return slot.ArmorItemData.itemPrice;
		}
		if (slot.MaterialItemData != null)
		{
			return slot.MaterialItemData.materialSellPrice * slot.MaterialItemData.materialCount;
		}
		return slot.AccessoryItemData.Sell_Price;
	}
}
