/*
 * Holds an item name, three integer amounts and an icon image for one slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateItemSlot : MonoBehaviour
{
	public string ItemName;

	public int gold;

	public int skinCount;

	public int honeCount;

	public Image itemIconImage;
}
