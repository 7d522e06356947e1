/*
 * Plain record pairing an equipment id with a star grade for a collection entry.
 */
using UnityEngine;

public class DictionaryCollectioninfo {
	public int Equipment_ID;
	public int StarGrade_ID;

	public DictionaryCollectioninfo() { }

}
