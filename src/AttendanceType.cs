/// <summary>
/// Guild attendance tier shown by AttendaceSlot.
/// </summary>
public enum AttendanceType
{
	Lv1,
	Lv2,
	Lv3,
	Lv4,
	Lv5,
	Lv6,
	Lv7
}
