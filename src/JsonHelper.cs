using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Array and list wrappers share one class, so each written JSON also carries the unused other
/// field, and FromJson reads "Items", falling back to "listItems" when "Items" is empty.
/// </summary>
public class JsonHelper
{
    #region jsonHelper
    /// <summary>
    /// Expects the JSON to have a top-level "Items" or "listItems" array; missing keys give null or
    /// an empty array, not an exception.
    /// </summary>
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
        if ((wrapper.Items == null || wrapper.Items.Length == 0) && wrapper.listItems != null && wrapper.listItems.Count > 0)
            return wrapper.listItems.ToArray();
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return UnityEngine.JsonUtility.ToJson(wrapper, prettyPrint);
    }

    /// <summary>
    /// Writes under "listItems", which FromJson reads when "Items" is empty, so output from this
    /// overload can be read back by it.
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
