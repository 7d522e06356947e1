/*
 * Equipped potion button: a press on an HP or MP potion that is off cooldown, in stock and useful
 * drinks one and starts a 3-second cooldown, shown by the fill of the cooldown image. It then
 * writes the changed item back to the inventory and equipment slots, and Update counts the
 * cooldown down.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PotionSlot : MonoBehaviour, IPointerDownHandler
{
	void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
	{
		// Only equipped slots holding an item react; the HUD refresh at the end runs even when no
		// potion was used.
		if (this.potionSlotStatus == PotionSlot.SlotStatus.EQUIPPED && this.itemData != null)
		{
			// The cooldown gate reads fillAmount, which Update drives to 0, and a full HP bar
			// blocks use.
			if (this.itemData.effectType == Item.EffectType.HPREGEN && this.potionCooldownSprite.fillAmount <= 0f && this.itemData.itemCount > 0)
			{
				if (GameInformation.CurHp < GameInformation.MaxHp)
				{
					this.itemData.itemCount--;
					if (this.itemData.itemCount <= 0)
					{
						this.itemData.itemCount = 0;
					}
					this.cdTimer = MAX_TIMER;
					this.isOnCooldown = true;
					this.potionCooldownSprite.fillAmount = 1f;
					// Heals by effectRate of current HP, rounded up and clamped to MaxHp: CurHp
					// 40, effectRate 0.5 and MaxHp 100 give 60.
					GameInformation.CurHp = Mathf.Clamp(Mathf.Ceil(GameInformation.CurHp + GameInformation.CurHp * this.itemData.effectRate), 0f, GameInformation.MaxHp);
					// The same Item is stored in the inventory slot at slotIndex and in whichever
					// equipped potion slot matches by name and slot index.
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
			else if (this.itemData.effectType == Item.EffectType.MPREGEN && this.potionCooldownSprite.fillAmount <= 0f && this.itemData.itemCount > 0)
			{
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
					// MP works like HP: CurMp 30, effectRate 0.2 and MaxMp 50 give ceil(36) = 36.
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
			LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
			if (lobbyHUDScreen != null)
			{
				lobbyHUDScreen.InitializePlayerInfoHUD();
			}
		}
	}

	private void Update()
	{
		if (this.isOnCooldown)
		{
			// Counts down by frame time and stops at 0; the fill is the fraction left, so 1.5 s
			// remaining of 3 shows 0.5.
			this.cdTimer -= Time.deltaTime;
			if (this.cdTimer <= 0f)
			{
				this.cdTimer = 0f;
				this.isOnCooldown = false;
			}
			this.potionCooldownSprite.fillAmount = this.cdTimer / MAX_TIMER;
		}
	}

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

	public Image PotionIconSprite
	{
		get
		{
			return this.potionIconSprite;
		}
	}

	public Image PotionCooldownSprite
	{
		get
		{
			return this.potionCooldownSprite;
		}
	}

	public Text PotionAmountLabel
	{
		get
		{
			return this.potionAmountLabel;
		}
	}

	/// <summary>
	/// Cooldown length in seconds, also the divisor for the fill amount.
	/// </summary>
	private const float MAX_TIMER = 3f;

	[Space(10f)]
	[Header("DATA")]
	[SerializeField]
	private int slotIndex;

	[SerializeField]
	private PotionSlot.SlotStatus potionSlotStatus;

	[SerializeField]
	private Item itemData;

	[Space(10f)]
	[Header("POTION ICONS, AMOUNT")]
	[SerializeField]
	private Image potionIconSprite;

	[SerializeField]
	private Image potionCooldownSprite;

	[SerializeField]
	private Text potionAmountLabel;

	/// <summary>
	/// Seconds of cooldown remaining; set to MAX_TIMER when a potion is used.
	/// </summary>
	[SerializeField]
	private float cdTimer;

	private bool isOnCooldown;

	public enum SlotStatus
	{
		EMPTY,
		EQUIPPED,
		SIZE
	}
}
