/*
 * Static helpers for Unity objects: a reflection copy of a component's public fields onto another
 * object, a component search over an object and its children and parents, JSON storage in
 * PlayerPrefs, lookup of a Component type by class name, and a string-list join handed to the
 * single-string FileSave. Two nested classes add a per-object component cache, which needs
 * m_GameObject assigned before any lookup, and a lazily created MonoBehaviour singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

public struct CustomUtility
{
	/// <summary>
	/// Static, so one set is shared by every caller; a HashSet keeps each URL string only once.
	/// </summary>
	public static HashSet<string> g_setURL = new HashSet<string>();

	/// <summary>
	/// Copies a component from another object.
	/// </summary>
	public static T CopyComponent<T>(T original, GameObject destination) where T : Component
	{
		// Uses the runtime type of original, not T, so a derived component is copied as its own
		// type and its extra public fields come along.
		System.Type type = original.GetType();
		// An existing component of that type on destination is reused and overwritten; a new one
		// is added only when none exists.
		Component copy = destination.GetComponent(type);

		if (copy == null)
			copy = destination.AddComponent(type);

		// GetFields without binding flags returns public fields only, so private and
		// [SerializeField] fields and all properties keep the destination's values.
		System.Reflection.FieldInfo[] fields = type.GetFields();

		foreach (System.Reflection.FieldInfo field in fields)
			field.SetValue(copy, field.GetValue(original));

		return copy as T;
	}

    /// <summary>
    /// 같은 타입이 여러개일경우 처음을 찾아서 리턴 
    /// </summary>
    public static ComponentT GetComponent<ComponentT, Object>(Object destination) where ComponentT : Component
    {
        ComponentT componentPtr = null;
        // Each branch searches the object itself, then its children, then its parents, and the
        // first hit wins. A destination that is neither a GameObject nor a Component, including
        // null, falls through every branch and yields null.
        if (destination is GameObject)
        {
            GameObject tmp = destination as GameObject;
            componentPtr = tmp.GetComponent<ComponentT>();
            if (componentPtr == null) componentPtr = tmp.GetComponentInChildren<ComponentT>();
            if (componentPtr == null) componentPtr = tmp.GetComponentInParent<ComponentT>();
        }
        else if (destination is Transform)
        {
            Transform tmp = destination as Transform;
            componentPtr = tmp.GetComponent<ComponentT>();
            if (componentPtr == null) componentPtr = tmp.GetComponentInChildren<ComponentT>();
            if (componentPtr == null) componentPtr = tmp.GetComponentInParent<ComponentT>();
        }
        else if (destination is Component)
        {
            Component tmp = destination as Component;
            componentPtr = tmp.GetComponent<ComponentT>();
            if (componentPtr == null) componentPtr = tmp.GetComponentInChildren<ComponentT>();
            if (componentPtr == null) componentPtr = tmp.GetComponentInParent<ComponentT>();
        }
        else if (destination is MonoBehaviour)
        {
            MonoBehaviour tmp = destination as MonoBehaviour;
            componentPtr = tmp.GetComponent<ComponentT>();
            if (componentPtr == null) componentPtr = tmp.GetComponentInChildren<ComponentT>();
            if (componentPtr == null) componentPtr = tmp.GetComponentInParent<ComponentT>();
        }

        return componentPtr;
    }

	/// <summary>
	/// 데이터를 저장.
	/// </summary>
	public static bool Save(string key, object data)
	{
		try
		{
			string json = JsonUtility.ToJson(data);
			// An empty result is turned into an exception so it lands in the same catch and
			// returns false.
			if (string.IsNullOrEmpty(json)) throw new Exception();

			PlayerPrefs.SetString(key, json);
			return true;
		}
		catch
		{
			return false;
		}
	}

	public static LoadType Load<LoadType>(string key)
	{
		string json = PlayerPrefs.GetString(key);
		return (LoadType)JsonUtility.FromJson(json, typeof(LoadType));
	}

    public static string GetJsonSerializableString(object data)
    {
        return JsonUtility.ToJson(data);
    }

    /// <summary>
    /// 문자열 클래스 이름의 오브젝트 타입을 반환.
    /// </summary>
    public static System.Type GetType(string scriptName)
    {
        // 문자열의 길이가 0이나 null일 경우 null 반환
        if (string.IsNullOrEmpty(scriptName))
            return null;

        // 클래스(컴포넌트) 기준 타입.
        System.Type baseType = typeof(Component);
        // 현재 실행중인 프로세스의 인터페이스 형식이 Component일 경우
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            foreach (System.Type type in assembly.GetTypes())
            {
                // Matches the short Name, not the namespace-qualified name, so with two Component
                // classes of the same name the first one met while walking the loaded assemblies
                // is returned.
                if (baseType.IsAssignableFrom(type) && type.Name == scriptName)
                    return type;
            }
        }

        return null;
    }

    /// <summary>
    /// 파일 저장 
    /// </summary>
    /// <param name="data"> 데이터 </param>
    /// <param name="fileName"> 이름 </param>
    /// <param name="path"> 저장 경로 </param>
    public static void FileSave(string data, string fileName, string path = null)
    {
    }
    public static void FileSave(List<string> _datas, string _fileName, string _path = null)
    {
        string data = string.Empty;
        foreach (string item in _datas)
        {
            // Every item gets a trailing newline: the list a, b becomes "a\nb\n", and an empty
            // list yields an empty string.
            data = data + item + "\n";
        }

        FileSave(data, _fileName, _path);
    }

    /// <summary>
    ///  컴퍼넌트 타입을 캐싱하여 GetComponent를 호출하지 않고 접근 하도록 하는 클래스 
    /// </summary>
    public class ComponenetCaching : MonoBehaviour
    {
        // 캐싱할 타입이 있는 오브젝트 
        private GameObject target;
        /// <summary>
        /// Keys are caller-chosen names, not types, so a name first cached for one type gives null
        /// when later asked for as an unrelated type, because the as cast fails.
        /// </summary>
        private Dictionary<string, Component> data;

        /// <summary>
        /// Write-only; assigning a new target also discards every cached entry by replacing the
        /// dictionary.
        /// </summary>
        public GameObject m_GameObject
        {
            set
            {
                target = value;
                data = new Dictionary<string, Component>();
            }
        }

        /// <summary>
        /// 컴포넌트 타입을 반환한다 . 
        /// </summary>
        /// <typeparam name="ComponentType"> 컨포넌트 타입 </typeparam>
        /// <param name="ComponentName">이름은 컨포넌트의 이름으로 해야합니다.  사용이 아닌경우 GetComponent를 호출합니다.   </param>
        /// <returns> 컴포넌트 타입 </returns>
        public ComponentType GetComponentToCaching<ComponentType>(string ComponentName) where ComponentType : class
        {
            // Until m_GameObject has been assigned both fields are null, so every lookup returns
            // null.
            if (data == null || target == null)
                return null;

            if (data.ContainsKey(ComponentName))
            {
                return data[ComponentName] as ComponentType;
            }

            // A missing component is logged and not cached, so later calls search again.
            if (target.GetComponent(typeof(ComponentType)) == null)
            {
                CustomDebug.Debug.LogError(string.Format("{0} does not have {1}.", target.name, ComponentName));
                return null;
            }

            data.Add(ComponentName, target.GetComponent(typeof(ComponentType)));
            return data[ComponentName] as ComponentType;
        }
    }


    public class MonoSingleton<classT> : MonoBehaviour where classT : class
    {
        public static classT Instance
        {
            get
            {
                // An instance already in the scene is adopted first; otherwise a new GameObject
                // named after the type gets the component. The field is static per closed generic
                // type, so each classT has its own instance, shared with Get.
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(classT)) as classT;
                    if (instance == null)
                    {
                        GameObject singletonObject = new GameObject(typeof(classT).ToString());
                        instance = singletonObject.AddComponent(typeof(classT)) as classT;
                    }
                }
                return instance;
            }
        }

        public static classT Get
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(classT)) as classT;
                    if (instance == null)
                    {
                        GameObject singletonObject = new GameObject(typeof(classT).ToString());
                        instance = singletonObject.AddComponent(typeof(classT)) as classT;
                    }
                }
                return instance;
            }
        }

        private static classT instance;
    }
}
