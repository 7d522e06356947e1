/*
 * Shows the result of an accessory upgrade. Callers fill the static fields and then show the
 * panel. Show reads them to pick the success or failure animation and sound, colour the message,
 * and draw the item icon, level and grade frame. A click closes the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Spine.Unity;

public class AccessoryUpgradeSuccess : ActiveScreen, IPointerClickHandler
{
    /// <summary>
    /// Static result data set before the panel is shown; an empty ItemName hides the item picture,
    /// level and frame.
    /// </summary>
    public static string ItemName = string.Empty;
    public static AccessoryItem.AccessoryGrade Rank = AccessoryItem.AccessoryGrade.Legendary;
    public static string UpgradeNumberText;

    public static string m_Contents;

    public Image ItemImage;
    public Text ItemUpgradeNumberText;
    public Image ItemBackgrounImage;

    public Text Contents;

    public SkeletonAnimation SkeletonAnim;

    public static bool SUCCESS;
    private void Awake()
    {
    }
    public override void Show()
    {
        if (SkeletonAnim == null)
        {
            // Falls back to the third child's SkeletonAnimation when none is assigned.
            this.SkeletonAnim = transform.GetChild(2).GetComponent<SkeletonAnimation>();
        }
        base.Show();
        if (SUCCESS)
        {
            this.SkeletonAnim.AnimationName = "success";
            SoundManager.Instance.PlaySFX("SuccessTing");
        }
        else
        {
            this.SkeletonAnim.AnimationName = "failed";
            SoundManager.Instance.PlaySFX("FailTing");
        }


        // If the message contains the first marker word, that word is wrapped in a green colour
        // tag; otherwise the second marker word is wrapped in red. Rich text is enabled so that
        // the tags render.
        if (m_Contents.Contains("성공")) m_Contents = m_Contents.Replace("성공", "<color=#00FF00FF> 성공 </color>");
        else if (m_Contents.Contains("실패")) m_Contents = m_Contents.Replace("실패", "<color=#FF0000FF> 실패 </color>");

        Contents.supportRichText = true;
        Contents.text = string.Format("{0}", m_Contents);

        // Without an item name, the icon, frame and level are hidden and the method returns.
        if (string.IsNullOrEmpty(ItemName))
        {
            ItemImage.color = Color.clear;
            ItemBackgrounImage.color = Color.clear;
            ItemUpgradeNumberText.color = Color.clear;
            return;
        }

        ItemImage.sprite =
        AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
            GameInformation.itemItemBundleVersion, ItemName);

        ItemImage.color = Color.white;
        ItemBackgrounImage.color = Color.white;
        ItemUpgradeNumberText.color = Color.white;

        if (string.IsNullOrEmpty(UpgradeNumberText))
        {
            ItemUpgradeNumberText.text = string.Empty;
            
        }
        else
        {
            ItemUpgradeNumberText.text = string.Format("+ {0}", UpgradeNumberText);
        }

        string IConString = string.Empty;

        // The grade picks the frame sprite name; an unknown grade yields an empty name.
        switch (Rank)
        {
            case AccessoryItem.AccessoryGrade.Normal:
                IConString = "Normal";
                break;
            case AccessoryItem.AccessoryGrade.Rare:
                IConString = "Rare";
                break;
            case AccessoryItem.AccessoryGrade.Unique:
                IConString = "Unique";
                break;
            case AccessoryItem.AccessoryGrade.Legendary:
                IConString = "Legendary";
                break;
            default:
                IConString = string.Empty;
                break;
        }


        ItemBackgrounImage.sprite =
            AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle",
                GameInformation.iconBundleVersion, IConString);

    }

    /// <summary>
    /// A click anywhere closes the panel and makes the item image transparent.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        OnBack();
        ItemImage.color = new Color(0, 0, 0, 0);
    }
}
