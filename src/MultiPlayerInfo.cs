/*
 * Fills in a missing Spine SkeletonAnimation reference on the assigned player's controller when
 * the scene starts. It picks the controller component to patch from the current scene name.
 */
using UnityEngine;

public class MultiPlayerInfo : MonoBehaviour {

    public GameObject player;

    // Use this for initialization
    void Start ()
    {
        // Without an assigned player object there is nothing to wire.
        if (player == null)
            return;

        // ForestBoss patches PlayerControllerBoss, Guild Wars2 patches PlayerControlWars, and
        // every other scene patches PlayerController. A reference that is already set, or a
        // missing component, is left alone.
        if (GameInformation.SceneName == "ForestBoss")
        {
            PlayerControllerBoss _Pl = player.GetComponent<PlayerControllerBoss>();
            if (_Pl != null)
            {
                if (_Pl.player == null)
                    _Pl.player = player.GetComponent<Spine.Unity.SkeletonAnimation>();
            }
        }
        else if (GameInformation.SceneName == "Guild Wars2")
        {
            PlayerControlWars _Wa = player.GetComponent<PlayerControlWars>();
            if (_Wa != null)
            {
                if (_Wa.player == null)
                    _Wa.player = player.GetComponent<Spine.Unity.SkeletonAnimation>();
            }
        }
        else
        {
            PlayerController _Cu = player.GetComponent<PlayerController>();
            if (_Cu != null)
            {
                if (_Cu.player == null)
                    _Cu.player = player.GetComponent<Spine.Unity.SkeletonAnimation>();
            }
        }        
	}
}
