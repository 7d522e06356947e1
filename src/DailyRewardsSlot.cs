/*
 * Holds the serialized UI references for one attendance reward slot: a swappable icon and name
 * label, plus check object, check image and spine object exposed read-only for DailyRewardsScreen
 * to toggle.
 */
using UnityEngine;
using UnityEngine.UI;
public class DailyRewardsSlot : MonoBehaviour
{
    //IconSprite/Text/Rarirty
    [SerializeField] private Image itemImage;
    [SerializeField] private Text itemName;
    [SerializeField] private GameObject checkObject;
    [SerializeField] private GameObject checkImage;
    [SerializeField] private GameObject spineObject;
    public Image ItemImage { get { return itemImage; } set { itemImage = value; } }
    public Text ItemName { get { return itemName; } set { itemName = value; } }
    public GameObject CheckObject { get { return checkObject; } }
    public GameObject CheckImage { get { return checkImage; } }
    public GameObject SpineObject { get { return spineObject; } }
}
