/*
 * One caption group: its index plus its own copy of the given lines.
 */
using System.Collections.Generic;

public class ComicText
{
    public int m_nIndex;
    public List<string> m_listStr = new List<string>();

    public ComicText(int _nIndex, List<string> _listStr)
    {
        m_nIndex = _nIndex;
        m_listStr = new List<string>(_listStr);
    }
}
