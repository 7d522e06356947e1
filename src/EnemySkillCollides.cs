/*
 * Declares an empty MonoBehaviour with no fields or Unity messages.
 */
using UnityEngine;

public class EnemySkillCollides : MonoBehaviour {
}
