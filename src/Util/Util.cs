/*
 * Finds a descendant by exact name, destroys a list of objects, fills int arrays from strings, and
 * creates or extends objects with an Image or Text. The child search exists twice with the same
 * body, in the static UtilEVTAFEN and in CUtil.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Util
{
    public static class UtilEVTAFEN
    {
        public static GameObject FindGetChildObject(GameObject _obj , string _str)
        {
            // The array includes the object itself and only active children; the first Transform
            // with an exactly equal name wins, otherwise the miss is logged and null returned.
            Transform[] comArr =  _obj.GetComponentsInChildren<Transform>();

            foreach (var item in comArr)
            {
                if (item.name.Equals(_str))
                {
                    return item.gameObject;
                }
            }
            Debug.Log(_str + " is Get Null");
            return null;
        }
    }

    public class CUtil : Singleton<CUtil>
    {
        public static GameObject FindGetChildObject(GameObject _obj, string _str)
        {
            Transform[] comArr = _obj.GetComponentsInChildren<Transform>();

            foreach (var item in comArr)
            {
                if (item.name.Equals(_str))
                {
                    return item.gameObject;
                }
            }
            Debug.Log(_str + " is Get Null");
            return null;
        }

        public static void ReleaseList_GameObject(List<GameObject> _listObj)
        {
            for (int i = 0; i < _listObj.Count; i++)
            {
                // Unity performs Destroy later in the frame, so the entries are still valid
                // objects when the list is cleared below.
                MonoBehaviour.Destroy(_listObj[i]);
            }

            _listObj.Clear();
        }

        public void SetListInt_IntArrayFromStringArr(int[] _arr, string[] _arrStr, List<int> _listInt)
        {
            int n = 0;

            for (int i = 0; i < _arr.Length; i++)
            {
                // The loop runs over _arr, so _arrStr must be at least as long; unparsable entries
                // become 0, so "3", "x" gives 3, 0, and these are then appended to _listInt.
                _arr[i] = (int.TryParse(_arrStr[i], out n) ? n : 0);
            }

            _listInt.AddRange(_arr);
        }

        public GameObject Add(GameObject _pObj, EAddComponent _eComponent = EAddComponent.END)
        {
            switch (_eComponent)
            {
                case EAddComponent.IMAGE:
                    _pObj.AddComponent<Image>();
                    break;
                case EAddComponent.TEXT:
                    _pObj.AddComponent<Text>();
                    break;
                case EAddComponent.END:
                    break;
            }

            return _pObj;
        }

        public GameObject Create(GameObject _pParent, EAddComponent _eComponent = EAddComponent.END)
        {
            // SetParent below keeps world position by default, so the new object stays at the
            // world origin rather than the parent's local origin; END adds no component.
            GameObject go = new GameObject();

            switch (_eComponent)
            {
                case EAddComponent.IMAGE:
                    go.AddComponent<Image>();
                    break;
                case EAddComponent.TEXT:
                    go.AddComponent<Text>();
                    break;
                case EAddComponent.END:
                    break;
            }

            go.transform.SetParent(_pParent.transform);
            return go;
        }
    }

}
