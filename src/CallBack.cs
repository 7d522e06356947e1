using System;

/// <summary>
/// A callback ScriptManager runs at start: the registering class, its start phase and the function.
/// </summary>
public class CallBack<T>
{
	public Type m_ClassType;
	public CallType m_CallType;
	public T m_Func;
}
