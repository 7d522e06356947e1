/*
 * Empty component whose attributes add a menu entry and require a SphereCollider.
 */
using UnityEngine;

[AddComponentMenu("Prefabs/3.pet_spawn/Willow Spawner")]
[RequireComponent(typeof(SphereCollider))]
public class WillowSpawner : MonoBehaviour
{
}
