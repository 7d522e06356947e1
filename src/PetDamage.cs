/*
 * Holds a serialized companion object reference, exposed through a read-write property.
 */
using UnityEngine;

public class PetDamage : MonoBehaviour
{
    [SerializeField] private GameObject parentCompanion;

    public GameObject ParentCompanion
    {
        get => parentCompanion;
        set => parentCompanion = value;
    }
}
