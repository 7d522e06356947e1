using UnityEngine;

public class ColliderCounter : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Counts trigger entries on the collection panel. Nothing is counted when that panel is not
    /// active.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        CollectionScreen tCollectionContainer = UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen;
        if (tCollectionContainer != null)
        {
            tCollectionContainer.counter++;
        }
    }
}
