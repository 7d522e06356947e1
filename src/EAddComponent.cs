/// <summary>
/// Component that CUtil.Add/Create puts on a new object.
/// </summary>
public enum EAddComponent
{
	IMAGE,
	TEXT,
	END
}
