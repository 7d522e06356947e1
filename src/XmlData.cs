/// <summary>
/// One record read from an XML table: its fields in document order, field 0 being the record's key.
/// </summary>
public class XmlData
{
	public int m_nArrCount;
	public string[] m_arrContents;

	public XmlData()
	{
	}

	public XmlData(int _nArrCount)
	{
		m_nArrCount = _nArrCount;
		m_arrContents = new string[_nArrCount];
	}
}
