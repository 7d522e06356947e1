/// <summary>
/// A companion's entry in CompanionInfo.xml: name, type, characteristic, skill character and
/// preferred position.
/// </summary>
public class XmlCompanionInfoIllustrated : XmlData
{
	public XmlCompanionInfoIllustrated()
	{
	}

	public XmlCompanionInfoIllustrated(int _nArrCount)
		: base(_nArrCount)
	{
	}
}
