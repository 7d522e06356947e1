/*
 * Holds static dictionaries of ShopItem keyed by string, and every caller shares them. IDToFind
 * and NameToFind search only m_shopItemList, by key or by localized title, and return null when
 * nothing matches. Reset readies a dictionary for refilling.
 */
using UnityEngine;
using System.Collections.Generic;
using SHOP;


public struct IAPInformation
{
	/// <summary>
	/// Find The item by given ItemID
	/// </summary>
	/// <returns>The matching shop item, or null.</returns>
	/// <param name="ID">ID of the item</param>
	public static ShopItem IDToFind(string ID)
	{
		if (m_shopItemList.ContainsKey(ID))
		{
			return m_shopItemList[ID];
		}
		return null;
	}


	/// <summary>
	/// Return the gameshop information based on the given name.
	/// </summary>
	/// <returns>The matching shop item, or null.</returns>
	/// <param name="TitleName">Title name of the item</param>
	public static ShopItem NameToFind(string TitleName)
	{
		// This is a linear scan. Both titles pass through Localization.Localize before an ordinal
		// comparison, and the first match in enumeration order wins.
		foreach (KeyValuePair<string, ShopItem> pair in m_shopItemList)

			if (string.Equals(Localization.Localize(pair.Value.m_TitleName), Localization.Localize(TitleName)))

				return pair.Value;

		return null;
	}


	/// <summary>
	/// Reset Dictionary (Reconstruct)
	/// </summary>
	public static void Reset(ref Dictionary<string, ShopItem> pairs)
	{
		// The type test fails only for null. A null reference therefore gets a new dictionary,
		// while an existing one is cleared in place, so other references to it stay valid.
		if (pairs is Dictionary<string, ShopItem> == false)

			pairs = new Dictionary<string, ShopItem>();

		else pairs.Clear();
	}

	public static Dictionary<string, ShopItem> GemItemList = new Dictionary<string, ShopItem>();

	public static Dictionary<string, ShopItem> m_shopItemList = new Dictionary<string, ShopItem>();
	public static Dictionary<string, ShopItem> m_CostumList = new Dictionary<string, ShopItem>();
}
