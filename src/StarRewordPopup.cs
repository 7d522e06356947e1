/*
 * Shows a popup for a fixed reward of 1,000 gold. Start loads the gold icon and the third child's
 * sprite from asset bundles and writes the Korean message; OnBack defers to ActiveScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarRewordPopup : ActiveScreen
{
    [SerializeField]
    private Image ItemImage;

    [SerializeField]
    private Text ContentsText;

    private void Start()
    {
        ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, "Gold");

        // The #,### format groups thousands, so 1000 becomes "1,000" inside the quotes.
        string reward = string.Format("'{0:#,###} 골드'", 1000);

        ContentsText.text = reward + "를(을) 획득 하셨습니다.";

        transform.GetChild(2).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "gold ranking");
    }

    #region SERVER
    /// <summary>
    /// When the back key is pressed.
    /// </summary>

    public override void OnBack()
    {
        base.OnBack();
    }
    #endregion
}
