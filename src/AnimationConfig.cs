/*
 * Empty MonoBehaviour that declares no fields, methods or Unity callbacks.
 */
using UnityEngine;
using Spine.Unity;

public class AnimationConfig : MonoBehaviour
{
}
