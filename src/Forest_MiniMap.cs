/*
 * Keeps a minimap marker lined up with one enemy: each frame it copies the enemy's x position onto
 * the marker and mirrors the marker to face the local player. Start takes the marker sprite from
 * the forest asset bundle. The boss icon is used only when the master client tracks an enemy named
 * "GdIndicator"; every other case gets the plain monster icon. Ordinary enemies also refresh their
 * entry in the shared MiniMap.Get.MiniMonster list, and the marker is removed once the enemy's
 * tempEnemyHp drops to zero. The "GdIndicator" path only follows the enemy and turns.
 */
using UnityEngine;

public class Forest_MiniMap : MonoBehaviour
{
    private PhotonView view;
    private int Axisint;

    public GameObject enemy;

    // Use this for initialization
    void Start()
    {
        if (PhotonNetwork.isMasterClient == true)
        {
            if (enemy.name == "GdIndicator")
            {
                this.GetComponent<SpriteRenderer>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestbundle", GameInformation.forestBundleVersion, "boss monster icon");
            }
            else
            {
                this.GetComponent<SpriteRenderer>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestbundle", GameInformation.forestBundleVersion, "monster icon");
            }

            // view is cached from the local player's parent only on the master client and stays
            // null on every other client.
            view = PlayerController.playerController.transform.parent.GetComponent<PhotonView>();
        }
        else
        {
            this.GetComponent<SpriteRenderer>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestbundle", GameInformation.forestBundleVersion, "monster icon");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // In a party only the master client moves markers; with an empty party list the check
        // passes whether or not this client is master.
        if (GameInformation.partyMembersName.Count > 0 && PhotonNetwork.isMasterClient == false)
        {
            return;
        }

        // A null enemy falls into the else branch, where its own null check makes the frame do
        // nothing.
        if (enemy != null && !enemy.name.Equals("GdIndicator"))
        {
            if (enemy != null)
            {
                this.transform.position = new Vector3(enemy.transform.position.x, this.transform.position.y, this.transform.position.z);

                PositionUpdate();

                // Facing compares the player with the enemy's parent, not the enemy itself. Player
                // x 10 against parent x 4 gives a 180 degree flip and Axisint 1. Equal x leaves
                // both rotation and Axisint as they were.
                if (PlayerController.playerController.transform.position.x > enemy.transform.parent.position.x)
                {
                    transform.localRotation = Quaternion.Euler(0, 180, 0);
                    Axisint = 1;
                }
                else if (PlayerController.playerController.transform.position.x < enemy.transform.parent.position.x)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Axisint = 2;
                }


                // Needs an EnemyInfo on the enemy; at 0 hp or below the marker destroys itself,
                // which also ends these updates.
                if (enemy.GetComponent<EnemyInfo>().tempEnemyHp <= 0)
                {
                    Destroy(this.gameObject);
                }
            }
        }
        else
        {
            if (enemy != null)
            {
                this.transform.position = new Vector3(enemy.transform.position.x, this.transform.position.y, this.transform.position.z);

                if (PlayerController.playerController.transform.position.x > enemy.transform.parent.position.x)
                {
                    transform.localRotation = Quaternion.Euler(0, 180, 0);
                    Axisint = 1;
                }
                else if (PlayerController.playerController.transform.position.x < enemy.transform.parent.position.x)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Axisint = 2;
                }
            }
        }
    }

    /// <summary>
    /// Looks itself up in the shared MiniMonster list and, if present, reapplies its position and
    /// the rotation chosen by Axisint. Axisint 0, its value before any facing check has run, leaves
    /// rotation alone. The loop stops at the first match.
    /// </summary>
    void PositionUpdate()
    {
        //미니맵 리스트에 내가 있으면
        if (MiniMap.Get.MiniMonster.Contains(this.gameObject))
        {
            foreach (GameObject obj in MiniMap.Get.MiniMonster)
            {
                //저요
                if (obj == this.gameObject)
                {
                    obj.transform.position = this.transform.position;
                    switch (Axisint)
                    {
                        case 1:
                            obj.transform.localRotation = Quaternion.Euler(0, 180, 0);
                            break;
                        case 2:
                            obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                            break;
                    }

                    break;
                }
            }
        }
    }
}
