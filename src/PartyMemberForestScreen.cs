using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen with no behaviour of its own; everything comes from ActiveScreen.
/// </summary>
public class PartyMemberForestScreen : ActiveScreen
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
