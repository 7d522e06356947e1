/*
 * Plain record linking an equipment id and star grade to a stage number.
 */
using UnityEngine;

public class DictionaryStageDropComp {
	public int Equipment_ID;
	public int Stage_Number;
	public int StarGrade_ID;

	public DictionaryStageDropComp() { }

}
