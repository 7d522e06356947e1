/*
 * Drives one face-down card in the item mall's card reveal: a first tap plays the flip animation
 * and, after a short wait, shows the slot beneath it. Start layers the card art and its canvas,
 * sets fixed sizes and positions, and builds two frame images from an asset bundle. Each slot's
 * first tap adds to the static ItemMallConfirmPurchaseScreen.openCardCount. Any reveal that finds
 * that count at 10 or more switches the confirm screen's buttons.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ItemMallCardSlot : MonoBehaviour
{
    public SkeletonAnimation cardAnimation;
    public Text companionName;
    public Image companionIcon;
    public Image companionCategory;
    public GameObject companionGradeContainer;

    public string companionColor;
    private Image iconFrame;
    private Image nameFrame;
    private string[] spriteName = new string[] { "PeticonFrame", "PetNameHolder" };

    public GameObject petSlot;

    public bool isClicked = false;
    public float flipWaitTime = 0.45f;

    void Start()
    {
        // Child 0 must carry a MeshRenderer and child 1 a Canvas; the canvas sorts one above the
        // animation so the name, icon and frames draw over the card.
        this.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = (int)SceneSortingOrder.CompanionSlot;
        this.transform.GetChild(1).GetComponent<Canvas>().sortingOrder = (int)SceneSortingOrder.CompanionSlot + 1;

        ObjectTransformSetting();
        FrameSetting();
    }

    //Card Slot을 터치했을 경우, 애니메이션과 Companion Slot을 활성화시켜줌.
    public void OnCardSlotClick()
    {
        // Only the first tap counts: isClicked stays true afterwards, so later taps neither add to
        // the counter nor restart the animation.
        if (isClicked == false)
        {
            ItemMallConfirmPurchaseScreen.openCardCount++;
            SoundManager.Instance.PlaySFX("Card Spin");
            isClicked = true;
            StartCoroutine(CompleteAnimation());
        }
    }

    IEnumerator CompleteAnimation()
    {
        cardAnimation.loop = false;
        // companionColor is overwritten with CARD before use, so any value it held before is not
        // what plays.
        companionColor = "CARD";

        cardAnimation.AnimationName = companionColor;
        // petSlot appears only after flipWaitTime seconds (0.45 by default), letting the flip play
        // before the content shows.
        yield return new WaitForSeconds(flipWaitTime);
        petSlot.SetActive(true);

        // Compares the shared counter after the wait, so the reveal of the tenth tapped card, or
        // of any later one, switches the confirm screen's buttons.
        if (ItemMallConfirmPurchaseScreen.openCardCount >= 10)
        {
            ItemMallConfirmPurchaseScreen confirmScreen =
                    UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") as ItemMallConfirmPurchaseScreen;
            confirmScreen.ChangeAllButtonToConfireButton();
        }
    }

    //Card Slot의 오브젝트들을 Transform 설정해줌. 스켈레톤 애니메이션 오브젝트의 Transform값 변경을 위해.
    private void ObjectTransformSetting()
    {
        cardAnimation.gameObject.transform.localScale = new Vector3(177.411f, 181.443f, 1f);

        companionName.GetComponent<RectTransform>().sizeDelta = new Vector2(100.9f, 49.9f);
        companionName.GetComponent<RectTransform>().localPosition = new Vector2(-0.03f, -31.6f);

        companionIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(96.2f, 96.2f);
        companionIcon.GetComponent<RectTransform>().localPosition = new Vector2(0.9f, 38.3f);
        companionGradeContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(64.6f, 36.9f);
        companionGradeContainer.transform.localPosition = new Vector3(0, 101.4f, 0);
    }

    //Card Slot의 프레임을 코드로 만들고, 오브젝트 Transform 설정해줌.
    private void FrameSetting()
    {
        GameObject iconFrameObject = new GameObject("IconFrame");
        // Parents the frame under child 1 so it renders within the slot's canvas.
        iconFrameObject.transform.SetParent(this.transform.GetChild(1));
        iconFrame = iconFrameObject.AddComponent<Image>();
        iconFrame.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasskeletondataassetbundle", GameInformation.bundleVersion.Extrasskeletondataassetbundle, spriteName[0]);
        // Moving to first sibling draws the frame behind the icon and text already there; the name
        // frame below does the same and ends up first of all.
        iconFrame.transform.SetAsFirstSibling();
        iconFrame.GetComponent<RectTransform>().sizeDelta = new Vector2(109.7f, 104.7f);
        iconFrame.GetComponent<RectTransform>().localPosition = new Vector2(0.9f, 38.3f);
        // Reset after parenting, since SetParent keeps the world scale and would otherwise leave a
        // local scale that offsets the parent's.
        iconFrame.transform.localScale = Vector3.one;

        GameObject nameFrameObject = new GameObject("nameFrame");
        nameFrameObject.transform.SetParent(this.transform.GetChild(1));
        nameFrame = nameFrameObject.AddComponent<Image>();
        nameFrame.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasskeletondataassetbundle", GameInformation.bundleVersion.Extrasskeletondataassetbundle, spriteName[1]);
        nameFrame.transform.SetAsFirstSibling();
        nameFrame.GetComponent<RectTransform>().sizeDelta = new Vector2(116f, 31f);
        nameFrame.GetComponent<RectTransform>().localPosition = new Vector2(2.1f, -34f);
        nameFrame.transform.localScale = Vector3.one;
    }
}
