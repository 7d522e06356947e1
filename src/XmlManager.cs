using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads XML tables shipped as text resources. A table holds one element per record under the root;
/// a record's child elements are its fields, and its first field is the key it is found by.
/// </summary>
public class XmlManager : Singleton<XmlManager>
{
	private Dictionary<string, XmlDocument> m_dicDocument = new Dictionary<string, XmlDocument>();

	/// <summary>
	/// Fills _pData with the first _nArrCount fields of the record whose key is _strKey. Returns null
	/// when the table or the record is missing.
	/// </summary>
	public T GetXmlData<T>(string _strFileName, string _strKey, int _nArrCount, T _pData) where T : XmlData
	{
		XmlDocument pDocument = GetDocument(_strFileName);
		if (pDocument == null || pDocument.DocumentElement == null)
		{
			return null;
		}

		foreach (XmlNode pRecord in pDocument.DocumentElement.ChildNodes)
		{
			XmlNodeList pFields = pRecord.SelectNodes("*");
			if (pFields.Count == 0 || pFields[0].InnerText.Trim() != _strKey)
			{
				continue;
			}

			_pData.m_nArrCount = _nArrCount;
			_pData.m_arrContents = new string[_nArrCount];
			for (int i = 0; i < _nArrCount; i++)
			{
				_pData.m_arrContents[i] = i < pFields.Count ? pFields[i].InnerText.Trim() : string.Empty;
			}
			return _pData;
		}
		return null;
	}

	private XmlDocument GetDocument(string _strFileName)
	{
		XmlDocument pDocument;
		if (m_dicDocument.TryGetValue(_strFileName, out pDocument))
		{
			return pDocument;
		}

		TextAsset pText = Resources.Load<TextAsset>(Path.GetFileNameWithoutExtension(_strFileName));
		if (pText != null)
		{
			pDocument = new XmlDocument();
			pDocument.LoadXml(pText.text);
		}
		m_dicDocument.Add(_strFileName, pDocument);
		return pDocument;
	}
}
