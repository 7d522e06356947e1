using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Array and list wrappers share one class, so each written JSON also carries the unused other
/// field, and FromJson reads only "Items".
/// </summary>
public class JsonHelper
{
    #region jsonHelper
    /// <summary>
    /// Expects the JSON to have a top-level "Items" array; a missing key gives null or an empty
    /// array, not an exception.
    /// </summary>
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return UnityEngine.JsonUtility.ToJson(wrapper, prettyPrint);
    }

    /// <summary>
    /// Writes under "listItems", which FromJson does not read, so output from this overload cannot
    /// be read back by it.
    /// </summary>
    public static string ToJson<T>(List<T> array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.listItems = array;
        return UnityEngine.JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
        public List<T> listItems;
    }
    #endregion
}
#region Cotume_JsonHelper
/// <summary>
/// One costume entry linking a slot index to an item key name.
/// </summary>
[System.Serializable]
public struct tagCostumeData
{
    public int slotIndex;
    public string keyName;
    public tagCostumeData(int _slotIndex, string _keyName)
    {
        slotIndex = _slotIndex;
        keyName = _keyName;
    }
}
/// <summary>
/// Uses the same top-level "list" key as JsonData, so files written by either helper can be read by
/// the other.
/// </summary>
public class JsonHelper_Costume
{
    public enum ECostumeType
    {
        SHIRTS = 0,
        GLOVES,
        PANTS,
        BOOTS,
        WEAPON,
        HAIR,
        ETC,
        END
    }
    public static List<T> FromJson<T>(string json)
    {
        Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.list;
    }

    /// <summary>
    /// The costume type parameter does not change the output; every type writes the same wrapper.
    /// </summary>
    public static string ToJson<T>(List<T> array, bool prettyPrint, ECostumeType _eCostumeType)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.list = array;
        return UnityEngine.JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public List<T> list;
    }
}
#endregion
