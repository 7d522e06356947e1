/*
 * Empty MonoBehaviour with only a parameterless constructor; attaching it adds no behaviour.
 */
using UnityEngine;

public class AnimationConfigAi : MonoBehaviour {

    public AnimationConfigAi()
    {
    }
}
