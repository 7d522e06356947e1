/// <summary>
/// One costume set name from the CostumeList JSON asset.
/// </summary>
[System.Serializable]
public struct tagCostumeList
{
	public string name;
}
