/*
 * Base component that requires each subclass to supply parameterless Init and Run methods.
 */
using UnityEngine;

public abstract class Abstract_Base : MonoBehaviour
{
    public abstract void Init();
    public abstract void Run();
}
