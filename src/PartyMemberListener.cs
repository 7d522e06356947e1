using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;

public class PartyMemberListener : UnityEngine.MonoBehaviour
{

    public bool canLoad = true;

    [SerializeField]
    private GameObject partyMemberPopUp;

    // Use this for initialization
    void Start()
    {
        // On scene start, turns the global canLoadParty flag off; the canLoad field here is
        // separate.
        GameInformation.canLoadParty = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
