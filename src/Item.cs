/*
 * Holds a general inventory item with a stack count and cooldowns, and provides DeepCopy to
 * produce a separate Item object. Construction clamps the effect rate to the range 0 to 1 and the
 * count to zero or more. All other values are stored as given.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class Item
{

	public enum ItemStatus	{ EMPTY = 0, UNEQUIPPED, EQUIPPED, SIZE };
	public enum ItemType	{ EMPTY = 0, CONSUMEABLE, MISC, USEABLE, SIZE };
	public enum ItemGrade	{ EMPTY = 0, ONESTAR, TWOSTAR, THREESTAR, FOURSTAR, FIVESTAR, SIXSTAR, SIZE };
	public enum EffectType	{ EMPTY = 0, HPREGEN, MPREGEN, REVIVEREGEN, SPECIAL, SIZE };

	public string	itemName;
	public string	itemDescription;
	public int		itemID;
	public int		itemPrice;
	public ItemStatus	itemStatus;
	public ItemType		itemType;
	public ItemGrade	itemGrade;
	public EffectType	effectType;
	public float effectRate;
	public int	 itemCount;
	public int	 tempItemCount;

	public float itemCooldown;
	public float itemMaxCooldown;

	public Item ( ItemStatus		itemStatus=ItemStatus.EMPTY, 
				  ItemType			itemType=ItemType.EMPTY, 
				  ItemGrade			itemGrade=ItemGrade.EMPTY,
				  string			itemName="", 
				  string			itemDescription="", 
				  int				itemPrice=0, 
				  int				itemRange=9999, 
				  int				itemID=0,  
				  EffectType		effectType=EffectType.EMPTY,
				  float				effectRate=0f,
				  int				itemCount=0,
				  float				itemCooldown=0f,
				  float				itemMaxCooldown=0f,
				  int				tempItemCount=0)
	{
		this.itemName		= itemName;
		// Assigns through the ItemDescription property, whose setter stores into itemDescription.
		this.ItemDescription= itemDescription;
		this.itemID			= itemID;
		this.itemPrice		= itemPrice;
		this.itemStatus		= itemStatus;
		this.itemType		= itemType;
		this.itemGrade		= itemGrade;
		this.effectType		= effectType;
		// Clamping keeps the rate a fraction: 1.5 becomes 1, and -0.2 becomes 0.
		this.effectRate		= Mathf.Clamp ( effectRate, 0f, 1f );
		// Only the lower bound can take effect for an int, so a negative count such as -3 is
		// stored as 0.
		this.itemCount		= Mathf.Clamp ( itemCount, 0, int.MaxValue );

		this.itemCooldown	= itemCooldown;
		this.itemMaxCooldown	= itemMaxCooldown;

		this.tempItemCount	= tempItemCount;
	}

	public string	ItemDescription
	{
		get { return itemDescription; }
		set { itemDescription = value; }
	}
		
	/// <summary>
	/// MemberwiseClone copies every field. The name is then replaced with a new string instance,
	/// and the count is rebuilt from its text form, which yields the same number. string.Copy
	/// throws ArgumentNullException if itemName is null.
	/// </summary>
	public Item DeepCopy()
	{
		Item mClonedItem = (Item)this.MemberwiseClone();

		mClonedItem.itemName		= string.Copy ( itemName );
		mClonedItem.itemCount		= Int32.Parse ( string.Copy ( itemCount.ToString () ) );

		return mClonedItem;
	}
}
