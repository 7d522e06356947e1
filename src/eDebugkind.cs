/// <summary>
/// Log level for DebugLogHandler.
/// </summary>
public enum eDebugkind
{
	Log,
	Warning,
	Error
}
