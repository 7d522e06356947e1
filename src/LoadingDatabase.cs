/*
 * Holds a single flag, isLoadingDone, which DatabaseLoading clears and DatabaseDoneLoading sets;
 * the flag starts as false. Instance returns the cached component if there is one, otherwise one
 * found in the scene, otherwise one on a newly created GameObject. Awake overwrites the cache, so
 * the instance that woke most recently is the one returned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingDatabase : MonoBehaviour
{
    public bool isLoadingDone;

    private static LoadingDatabase instance;

    public static LoadingDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LoadingDatabase>();
                if (instance == null)
                {
                    instance = new GameObject("LoadingDatabase").AddComponent<LoadingDatabase>();
                }
            }

            return instance;
        }
    }
    
    void Awake()
    {
        instance = this;
    }
	  
    // Use this for initialization
    void Start()
    {		        
    }

    // Update is called once per frame
    void Update()
    {		
    }

    public void DatabaseLoading()
    {
        isLoadingDone = false;
    }

    public void DatabaseDoneLoading()
    {
        isLoadingDone = true;              
    }
}
