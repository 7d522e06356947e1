/*
 * Wraps a List<T> in a serializable object under the key "list", because JsonUtility cannot read
 * or write a bare list at the top level.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonData : MonoBehaviour
{
    [System.Serializable]
    private class Wrapper<T>
    {
        public List<T> list;
    }

    public static List<T> FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);

        return wrapper.list;
    }

    public static string ToJson<T>(List<T> array, bool prettyPrint)
    {

        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.list = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }
}
