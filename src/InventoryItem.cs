using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// This class holds the information about an item which will be shown in the
/// Inventory/Shop where players can buy or equip items.
/// </summary>
[RequireComponent (typeof (Image))]
public class InventoryItem : MonoBehaviour {
	/// <summary>
	/// The scriptable object data holding parameters about this item
	/// </summary>
	[SerializeField]
	private Item itemData;

	/// <summary>
	/// The scriptable object data holding parameters about this item
	/// </summary>
	public Item ItemData {
		get { return itemData; }
		// Replaces the serialized field directly, so it also overrides the value assigned in the
		// Inspector.
		set { itemData = value; }
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// This function initialized the data variables for the item.
	/// </summary>
	/// <param name="itemData">The item data</param>
	public void InitializeItemData (Item itemData) {
		// Same effect as setting ItemData. It can be called again later and will overwrite the
		// data; null is stored as given.
		this.itemData = itemData;
	}
}
