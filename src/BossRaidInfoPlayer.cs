/*
 * Holds one raid info slot's name and level labels, its button and its player id.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossRaidInfoPlayer : MonoBehaviour
{
    public Text LevelText;
    public Text NameText;
    [HideInInspector]
    public int photonID;
    public Button ButtonText;

    public void OnInformationData()
    {

    }
}
