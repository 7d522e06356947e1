/// <summary>
/// Start phase of a ScriptManager callback: every Begin runs before any Init.
/// </summary>
public enum CallType
{
	Begin,
	Init
}
