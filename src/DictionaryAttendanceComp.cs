/*
 * Plain record for one attendance reward: reward type, equipment, star grade and quantity.
 */
using UnityEngine;

public class DictionaryAttendanceComp {
	public int Reward_Type;
	public int Equipment_ID;
	public int StarGrade_ID;
	public int Quantity;

	public DictionaryAttendanceComp() { }

}
