using UnityEngine;

/// <summary>
/// Logs the name of each collider entering this trigger.
/// </summary>
public class ColliderTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // This uses 3D physics only, so 2D colliders never reach this method.
        Debug.Log(other.name + " on trigger");
    }
}
