/*
 * Wraps delegate calls in try/catch. Each Try overload invokes a delegate with zero to three
 * arguments, with or without a return value; on any exception it passes the exception to
 * EditorDebug and throws it again, so callers still see the failure. Return values pass straight
 * through.
 */
using UnityEngine;
using System;


public class TryCatch : Singleton<TryCatch>
{
    /// <summary>
    /// Void delegates for zero to three arguments. The DelegateTryCatchT forms below put the return
    /// type U first.
    /// </summary>
    public delegate void DelegateTryCatch();
    public delegate void DelegateTryCatch<T>(T t);
    public delegate void DelegateTryCatch<T, T2>(T t, T2 t2);
    public delegate void DelegateTryCatch<T, T2, T3>(T t, T2 t2, T3 t3);

    public delegate U DelegateTryCatchT<U>();
    public delegate U DelegateTryCatchT<U, T>(T t);
    public delegate U DelegateTryCatchT<U, T, T2>(T t, T2 t2);
    public delegate U DelegateTryCatchT<U, T, T2, T3>(T t, T2 t2, T3 t3);

    /// <summary>
    /// Receives each exception caught by the Try overloads before it is rethrown. Its body is
    /// empty, so catching adds no side effect.
    /// </summary>
    public void EditorDebug(Exception ex)
    {
    }

    public void Try(DelegateTryCatch _delegateFunc)
    {
        try { _delegateFunc(); }
        catch (Exception ex) { EditorDebug(ex); throw ex; }
    }

    public void Try<T>(DelegateTryCatch<T> _delegateFunc, T t)
    {
        try { _delegateFunc(t); }
        catch (Exception ex) { EditorDebug(ex); throw ex; }
    }

    public void Try<T, T2>(DelegateTryCatch<T, T2> _delegateFunc, T t, T2 t2)
    {
        try { _delegateFunc(t, t2); }
        catch (Exception ex) { EditorDebug(ex); throw ex; }
    }

    public void Try<T, T2, T3>(DelegateTryCatch<T, T2, T3> _delegateFunc, T t, T2 t2, T3 t3)
    {
        try { _delegateFunc(t, t2, t3); }
        catch (Exception ex) { EditorDebug(ex); throw ex; }
    }

    public U Try<U>(DelegateTryCatchT<U> _delegateFunc)
    {
        try { return _delegateFunc(); }
        catch (Exception ex) { EditorDebug(ex); throw ex; }
    }

    public U Try<U, T>(DelegateTryCatchT<U, T> _delegateFunc, T t)
    {
        try { return _delegateFunc(t); }
        catch (Exception ex) { EditorDebug(ex); throw ex; }
    }

    public U Try<U, T, T2>(DelegateTryCatchT<U, T, T2> _delegateFunc, T t, T2 t2)
    {
        try { return _delegateFunc(t, t2); }
        catch (Exception ex) { EditorDebug(ex); throw ex; }
    }

    public U Try<U, T, T2, T3>(DelegateTryCatchT<U, T, T2, T3> _delegateFunc, T t, T2 t2, T3 t3)
    {
        try { return _delegateFunc(t, t2, t3); }
        catch (Exception ex) { EditorDebug(ex); throw ex; }
    }

}
