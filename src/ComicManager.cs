/*
 * Registers Comic components by name in one dictionary. Add keeps the first component given for a
 * name and returns the stored one. Find throws KeyNotFoundException for a name that was never
 * added.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComicManager : Singleton<ComicManager>
{
    public Dictionary<string, Comic> m_dicComic = new Dictionary<string, Comic>();
    
    public Comic Add(string _strName, Comic _pComic)
    {
        foreach (KeyValuePair<string, Comic> elem in m_dicComic)
        {
            if (elem.Key.Equals(_strName))
            {
                return m_dicComic[_strName];
            }
        }
        m_dicComic.Add(_strName, _pComic);
        return m_dicComic[_strName];
    }

    public Comic Find(string _strName)
    {
        return m_dicComic[_strName];
    }
}
