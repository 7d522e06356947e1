/*
 * Holds inspector references to the stage clear panel and the player UI; it has no behavior of its
 * own.
 */
using UnityEngine;

public class RewardManager : MonoBehaviour
{
	[SerializeField]
	private StageClearScreen stageClearButtonPanel;
	[SerializeField]
	private GameObject playerUI;
}
