/*
 * Plain record for one equipment entry: ids, name, sell price and required level.
 */
using UnityEngine;

public class DictionaryEquipmentInfo {
	public int Equipment_ID;
	public string Equipment_Name;
	public int Inventory_Type_ID;
	public int Sell_Price;
	public int Character_ID;
	public int Equipment_Type_ID;
	public int Required_Level;

	public DictionaryEquipmentInfo() { }

}
