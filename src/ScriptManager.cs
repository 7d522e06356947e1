using System;
using System.Collections.Generic;
using System.Collections;

using CustomDebug;
using UnityEngine;



/// <summary>
/// Scipt의 Type은 반드시 스크립트 내에서 해결할 것.
/// </summary>
public class ScriptManager
{
    static ScriptManager instance;
    public static ScriptManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ScriptManager();
            }
            return instance;
        }
    }

    List<CallBack<System.Collections.IEnumerator>> m_Coroutine;
    List<CallBack<Action>> m_Actions;


    #region Game Start Task[Begin, Init]

    /// <summary>
    /// All Begin tasks run before any Init task, with actions before coroutines in each phase. Each
    /// step waits for the previous one to finish.
    /// </summary>
    public IEnumerator Start()
    {
        yield return CoroutineHandler.Instance.StartCoroutine(Tick(m_Actions, CallType.Begin));
        yield return CoroutineHandler.Instance.StartCoroutine(Tick(m_Coroutine, CallType.Begin));
        yield return CoroutineHandler.Instance.StartCoroutine(Tick(m_Actions, CallType.Init));
        yield return CoroutineHandler.Instance.StartCoroutine(Tick(m_Coroutine, CallType.Init));
    }

    /// <summary>
    /// 순서에 맞게 sort
    /// </summary>
    /// <param name="types"> 순서에 맞게 스크립트 타입을 입력하시오 </param>
    public bool Sort(params System.Type[] types)
    {
        // Returns false and leaves both lists in their current order when no types are given.
        if (types.Length == 0) return false;

        if (m_Actions != null && m_Actions.Count > 0)
            m_Actions.Sort(delegate (CallBack<Action> x, CallBack<Action> y)
            {
                try
                {
                    Type ty = y.m_ClassType;

                    // types배열 안에 스크립트가 있는지 돌면서 비교 해서있으면 그 idx값 return 없으면 -1
                    int xIdx = Array.FindIndex(types, (Type k) => { return k == x.m_ClassType; });
                    int idx = Array.FindIndex(types, (Type k) => { return k == y.m_ClassType; });

                    // -1일 경우 배열의 마지막 idx로 둡니다.
                    if (xIdx == -1) xIdx = types.Length - 1;
                    if (idx == -1) idx = types.Length - 1; // -1이 제일 뒤쪽으로 가도록
                    // 두 idx를 비교해 순서 결정
                    return xIdx.CompareTo(idx);
                }
                catch
                {
                    return 0;
                }
            });

        if (m_Coroutine != null && m_Coroutine.Count > 0)
            m_Coroutine.Sort((CallBack<System.Collections.IEnumerator> x, CallBack<System.Collections.IEnumerator> y) =>
            {
                try
                {
                    // types배열 안에 스크립트가 있는지 돌면서 비교 해서있으면 그 idx값 return 없으면 -1
                    int xIdx = Array.FindIndex(types, (Type k) => { return k == x.m_ClassType; });
                    int idx = Array.FindIndex(types, (Type k) => { return k == y.m_ClassType; });

                    // -1일 경우 배열의 마지막 idx로 둡니다.
                    if (xIdx == -1) xIdx = types.Length - 1;
                    if (idx == -1) idx = types.Length - 1; // -1이 제일 뒤쪽으로 가도록
                    // 두 idx를 비교해 순서 결정
                    return xIdx.CompareTo(idx);
                }
                catch
                {
                    return 0;
                }
            }
            );
        return true;
    }
    #endregion

    #region Add List
    /// <summary>
    /// return타입이 void, 매개변수는 없는 CallBacK 데이터를 리스트에 담습니다.
    /// </summary>
    public void Add(CallType type, Action action)
    {
        if (m_Actions == null) m_Actions = new List<CallBack<Action>>();

        // The owner type comes from the stack trace, so Add must be called directly from a method
        // of the registering class.
        Type ClassType = GetType(StackTraceUtility.ExtractStackTrace());

        // Keeps one entry per calling class. A second Add from the same class is ignored even with
        // another CallType. Actions and coroutines are tracked separately.
        if (m_Actions.FindIndex(x => x.m_ClassType == ClassType) == -1)
        {
            CallBack<Action> info = new CallBack<Action>();
            info.m_ClassType = ClassType;
            info.m_Func = action;
            info.m_CallType = type;
            m_Actions.Add(info);
        }
    }

    /// <summary>
    /// return타입이 IEnumerator,매개변수는 없는 CallBack 데이터를 리스트에 담습니다.
    /// </summary>
    public void Add(CallType type, IEnumerator coroutine)
    {
        if (m_Coroutine == null) m_Coroutine = new List<CallBack<IEnumerator>>();

        Type ClassType = GetType(StackTraceUtility.ExtractStackTrace());

        if (m_Coroutine.FindIndex(x => x.m_ClassType == ClassType) == -1)
        {
            CallBack<IEnumerator> info = new CallBack<IEnumerator>();
            info.m_ClassType = ClassType;
            info.m_Func = coroutine;
            info.m_CallType = type;
            m_Coroutine.Add(info);
        }


    }

    /// <summary>
    /// 파일이름을 파라미터로 넘겨서 Type를 얻어오는 것 
    /// string값으로 Type을 가져오기 대문에 반드시 스크립트 내에서 App.Contains.Type을 가져오도록 설정한다.
    /// </summary>
    Type GetType(string StackTrage)
    {
        // Line 0 is the Add frame and line 1 is its caller. Unity frames read "Type:Method
        // (args)", so "Foo:Awake ()" yields "Foo", and a namespaced type keeps its full dotted
        // name.
        string s = StackTrage.Split('\n')[1];
        string TypeResult = s.Split(':')[0];

        System.Type MyClassType = CustomUtility.GetType(TypeResult);

        return MyClassType;
    }

    #endregion

    IEnumerator Tick<Temp>(List<CallBack<Temp>> temp, CallType StartType)
    {
        if (temp == null) yield break;
        foreach (CallBack<Temp> info in temp)
        {
            if (info.m_CallType == StartType)
            {
            }
        }
        yield break;
    }
}
