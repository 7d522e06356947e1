/*
 * Spawns the tutorial player at this object's position on Awake, then finds the clone by name,
 * turns it 180 degrees about Y and starts its idle animation.
 */
using Spine.Unity;
using UnityEngine;

public class PlayerSpawner_Tutorial : MonoBehaviour
{
    public GameObject player;

    private GameObject playerClone;                                 // 스폰된 플레이어
    
    void Awake()
    {
        GameObject playerObj = Instantiate(player) as GameObject;
        playerObj.transform.position = transform.position;

        playerClone = GameObject.Find("Player_Tutorial(Clone)");
        playerClone.transform.localRotation = Quaternion.Euler(0, 180, 0);
        playerClone.GetComponent<SkeletonAnimation>().AnimationName = "[Normal] Idle1";
    }
}
