using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Token: 0x020004D4 RID: 1236
public class PotionSlot : MonoBehaviour, IPointerDownHandler
{
	// Token: 0x06001AA1 RID: 6817 RVA: 0x00047784 File Offset: 0x00045B84
	void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
	{
		// Only an equipped slot holding an item reacts to a press; an empty slot does nothing, not
		// even a HUD refresh.
		if (this.potionSlotStatus == PotionSlot.SlotStatus.EQUIPPED && this.itemData != null)
		{
			// A potion is usable only when the cooldown fill has drained to zero and at least one
			// is left; fillAmount is the cooldown gate here, not isOnCooldown.
			if (this.itemData.effectType == Item.EffectType.HPREGEN && this.potionCooldownSprite.fillAmount <= 0f && this.itemData.itemCount > 0)
			{
				// At full HP the press is ignored, so no potion is spent and no cooldown starts.
				if (GameInformation.CurHp < GameInformation.MaxHp)
				{
					this.itemData.itemCount--;
					if (this.itemData.itemCount <= 0)
					{
						this.itemData.itemCount = 0;
					}
					// Starts the fixed 3-second cooldown that Update drains; MAX_TIMER holds the
					// same value.
					this.cdTimer = MAX_TIMER;
					this.isOnCooldown = true;
					this.potionCooldownSprite.fillAmount = 1f;
					// Heals by a fraction of current HP, not max HP, rounded up and capped at max.
					// Example: CurHp 40, effectRate 0.25, MaxHp 100 gives ceil(50) = 50. At CurHp
					// 0 nothing is healed.
					GameInformation.CurHp = Mathf.Clamp(Mathf.Ceil(GameInformation.CurHp + GameInformation.CurHp * this.itemData.effectRate), 0f, GameInformation.MaxHp);
					// Writes the reduced count back to the inventory slot at the same index, so
					// slotIndex must be a valid inventory index.
					InventoryDataHandler.Instance.ItemInventorySlot[this.slotIndex].ItemData = this.itemData;
					// The equipment record is updated only when both the item name and the slot
					// index match; a potion that matches neither keeps its old count there.
					if (this.itemData.itemName == EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName && this.slotIndex == EquipmentDataHandlerVer2.Instance.PotionSlotOne.SlotIndex)
					{
						EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData = this.itemData;
					}
					else if (this.itemData.itemName == EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName && this.slotIndex == EquipmentDataHandlerVer2.Instance.PotionSlotTwo.SlotIndex)
					{
						EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData = this.itemData;
					}
				}
			}
			else if (this.itemData.effectType == Item.EffectType.MPREGEN && this.potionCooldownSprite.fillAmount <= 0f && this.itemData.itemCount > 0)
			{
				// Mirrors the HP branch: at full MP the press is ignored and nothing is spent.
				if (GameInformation.CurMp < GameInformation.MaxMp)
				{
					this.itemData.itemCount--;
					if (this.itemData.itemCount <= 0)
					{
						this.itemData.itemCount = 0;
					}
					this.cdTimer = MAX_TIMER;
					this.isOnCooldown = true;
					this.potionCooldownSprite.fillAmount = 1f;
					// Restores by a fraction of current MP, rounded up and capped at max. Example:
					// CurMp 30, effectRate 0.5, MaxMp 50 gives 45.
					GameInformation.CurMp = Mathf.Clamp(Mathf.Ceil(GameInformation.CurMp + GameInformation.CurMp * this.itemData.effectRate), 0f, GameInformation.MaxMp);
					InventoryDataHandler.Instance.ItemInventorySlot[this.slotIndex].ItemData = this.itemData;
					if (this.itemData.itemName == EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName && this.slotIndex == EquipmentDataHandlerVer2.Instance.PotionSlotOne.SlotIndex)
					{
						EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData = this.itemData;
					}
					else if (this.itemData.itemName == EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName && this.slotIndex == EquipmentDataHandlerVer2.Instance.PotionSlotTwo.SlotIndex)
					{
						EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData = this.itemData;
					}
				}
			}
			// Refreshes the lobby HUD after every press on an equipped slot, even when nothing was
			// used; it is skipped when the lobby HUD is not the active screen.
			LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
			if (lobbyHUDScreen != null)
			{
				lobbyHUDScreen.InitializePlayerInfoHUD();
			}
		}
	}

	// Token: 0x06001AA2 RID: 6818 RVA: 0x00047ABC File Offset: 0x00045EBC
	private void Update()
	{
		if (this.isOnCooldown)
		{
			this.cdTimer -= Time.deltaTime;
			if (this.cdTimer <= 0f)
			{
				this.cdTimer = 0f;
				this.isOnCooldown = false;
			}
			// Shrinks the fill linearly from 1 to 0 over 3 seconds. Example: 1.5 s left gives 0.5.
			// The final tick writes 0, which unlocks the next use.
			this.potionCooldownSprite.fillAmount = this.cdTimer / MAX_TIMER;
		}
	}

	// Token: 0x170005EE RID: 1518
	// (get) Token: 0x06001AA3 RID: 6819 RVA: 0x00047B12 File Offset: 0x00045F12
	// (set) Token: 0x06001AA4 RID: 6820 RVA: 0x00047B1A File Offset: 0x00045F1A
	public int SlotIndex
	{
		get
		{
			return this.slotIndex;
		}
		set
		{
			this.slotIndex = value;
		}
	}

	// Token: 0x170005EF RID: 1519
	// (get) Token: 0x06001AA5 RID: 6821 RVA: 0x00047B23 File Offset: 0x00045F23
	// (set) Token: 0x06001AA6 RID: 6822 RVA: 0x00047B2B File Offset: 0x00045F2B
	public PotionSlot.SlotStatus PotionSlotStatus
	{
		get
		{
			return this.potionSlotStatus;
		}
		set
		{
			this.potionSlotStatus = value;
		}
	}

	// Token: 0x170005F0 RID: 1520
	// (get) Token: 0x06001AA7 RID: 6823 RVA: 0x00047B34 File Offset: 0x00045F34
	// (set) Token: 0x06001AA8 RID: 6824 RVA: 0x00047B3C File Offset: 0x00045F3C
	public Item ItemData
	{
		get
		{
			return this.itemData;
		}
		set
		{
			this.itemData = value;
		}
	}

	// Token: 0x170005F1 RID: 1521
	// (get) Token: 0x06001AA9 RID: 6825 RVA: 0x00047B45 File Offset: 0x00045F45
	public Image PotionIconSprite
	{
		get
		{
			return this.potionIconSprite;
		}
	}

	// Token: 0x170005F2 RID: 1522
	// (get) Token: 0x06001AAA RID: 6826 RVA: 0x00047B4D File Offset: 0x00045F4D
	public Image PotionCooldownSprite
	{
		get
		{
			return this.potionCooldownSprite;
		}
	}

	// Token: 0x170005F3 RID: 1523
	// (get) Token: 0x06001AAB RID: 6827 RVA: 0x00047B55 File Offset: 0x00045F55
	public Text PotionAmountLabel
	{
		get
		{
			return this.potionAmountLabel;
		}
	}

	// Token: 0x04001630 RID: 5680
	private const float MAX_TIMER = 3f;

	// Token: 0x04001631 RID: 5681
	[Space(10f)]
	[Header("DATA")]
	[SerializeField]
	private int slotIndex;

	// Token: 0x04001632 RID: 5682
	[SerializeField]
	private PotionSlot.SlotStatus potionSlotStatus;

	// Token: 0x04001633 RID: 5683
	[SerializeField]
	private Item itemData;

	// Token: 0x04001634 RID: 5684
	[Space(10f)]
	[Header("POTION ICONS, AMOUNT")]
	[SerializeField]
	private Image potionIconSprite;

	// Token: 0x04001635 RID: 5685
	[SerializeField]
	private Image potionCooldownSprite;

	// Token: 0x04001636 RID: 5686
	[SerializeField]
	private Text potionAmountLabel;

	// Token: 0x04001637 RID: 5687
	[SerializeField]
	private float cdTimer;

	// Token: 0x04001638 RID: 5688
	private bool isOnCooldown;

	// Token: 0x020004D5 RID: 1237
	public enum SlotStatus
	{
		// Token: 0x0400163A RID: 5690
		EMPTY,
		// Token: 0x0400163B RID: 5691
		EQUIPPED,
		// Token: 0x0400163C RID: 5692
		SIZE
	}
}
