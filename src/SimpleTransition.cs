using UnityEngine;

/// <summary>
/// Marks the object a screen shows and hides as its modal transition.
/// </summary>
public class SimpleTransition : MonoBehaviour
{
}
