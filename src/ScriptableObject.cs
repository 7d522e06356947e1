/*
 * Project base ScriptableObject that adds an empty, overridable ReleaseData hook for memory
 * cleanup.
 */
using UnityEngine;

public class ScriptableObject : UnityEngine.ScriptableObject
{
    public virtual void ReleaseData() { }
}
