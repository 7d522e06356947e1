/*
 * Recycles the items of a horizontal strip. Anything entering the trigger is moved 418 units to
 * the right of the current last element and becomes the new last element and last sibling.
 * Anything that collides physically is destroyed.
 */
using UnityEngine;

public class ColliderScroll : MonoBehaviour
{
    [SerializeField]
    public GameObject firstElement;
    [SerializeField]
    public GameObject lastElement;
    [SerializeField]
    public GameObject parentElement;
    [SerializeField]
    public int counter;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision coll)
    {
        Destroy(coll.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        other.gameObject.transform.localPosition = new Vector3(lastElement.transform.localPosition.x + 418.0f,
                                                            lastElement.transform.localPosition.y,
                                                            lastElement.transform.localPosition.z);
        // Updating lastElement makes the next recycled item land after this one.
        lastElement = other.gameObject;
        other.gameObject.transform.SetAsLastSibling();
    }
}
