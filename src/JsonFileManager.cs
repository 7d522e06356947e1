/*
 * Saves lists of two record structs as pretty-printed JSON files in a JsonData subfolder of the
 * application's data path, creating the folder when it is missing, and parses JSON text back into
 * those lists. Saving and loading differ in what they take: the save methods take folder and file
 * names, while the load methods take the JSON text itself, so the caller must read the file first.
 * Both directions go through JsonData's "list" wrapper.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
 public struct tagJsonDataTest
{
    public int nValue;
    public float fValue;
    public string strValue;

    public tagJsonDataTest(int _nValue, float _fValue, string _strValue)
    {
        nValue = _nValue;
        fValue = _fValue;
        strValue = _strValue;
    }
}

[System.Serializable]
public struct tagJsonDataComic
{
    public List<string> listStr;

    public tagJsonDataComic(List<string> _listStr)
    {
        listStr = _listStr;
    }
}

public class JsonFileManager : Singleton<JsonFileManager> {

	public JsonFileManager()
    {
    }

    public void SaveComic(string _strFolder, string _strFile, List<tagJsonDataComic> _pList)
    {
        
        string path = Application.dataPath + "/JsonData/" + _strFolder;
        string file = string.Empty;

        if (!System.IO.Directory.Exists(path))
        {
            // CreateDirectory also creates any missing parent folders, including JsonData itself.
            System.IO.Directory.CreateDirectory(path);
        }

        // For example, folder "A" and file "b" give <dataPath>/JsonData/A/b.json, and an existing
        // file at that path is overwritten.
        file = path + "/" + _strFile + ".json";

        System.IO.File.WriteAllText(file, JsonData.ToJson<tagJsonDataComic>(_pList, true), System.Text.Encoding.UTF8);
    }

    public List<tagJsonDataComic> LoadComic(string _str)
    {
        return JsonData.FromJson<tagJsonDataComic>(_str);
    }

    public void SaveTest(string _strFolder, string _strFile, List<tagJsonDataTest> _pList)
    {
        string path = Application.dataPath + "/JsonData/" + _strFolder;
        string file = string.Empty;

        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }

        file = path + "/" + _strFile + ".json";

        // With no encoding argument, WriteAllText writes UTF-8 without a byte-order mark, while
        // SaveComic passes Encoding.UTF8, which writes one.
        System.IO.File.WriteAllText(file, JsonData.ToJson<tagJsonDataTest>(_pList, true));
    }

    public List<tagJsonDataTest> LoadTest(string _str)
    {
        return JsonData.FromJson<tagJsonDataTest>(_str);
    }
}
