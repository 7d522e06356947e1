/*
 * Localizes and restyles every Text and TextMesh under this object's parent, including inactive
 * ones, once at Start. Each label's current text is used as the lookup key. Fonts come from a text
 * asset bundle chosen by the active language.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class CharacterTranslator : MonoBehaviour
{
    void Start()
    {
        foreach (Text text in this.transform.parent.gameObject.GetComponentsInChildren<Text>(true))
        {
            // Objects named PlayerName keep their text untranslated, but they still get the new
            // font and style.
            if (text.transform.name != "PlayerName")
            {
                text.text = Localization.Localize(text.text);
            }
            // Korean uses the CJK font entry of the bundle; every other language gets the ARIBLK
            // entry.
            if (Localization.instance.currentLanguage == "Korean")
            {
                text.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
            }
            else
            {
                text.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "ARIBLK");
            }
            text.fontStyle = FontStyle.Normal;
        }
        TextMesh[] textMeshes = this.transform.parent.gameObject.GetComponentsInChildren<TextMesh>(true);
        foreach (TextMesh textMesh in textMeshes)
        {
            if (textMesh.transform.name != "PlayerName")
            {
                textMesh.text = Localization.Localize(textMesh.text);
            }
            // TextMesh labels always get the CJK font, whatever the language. The MeshRenderer's
            // material must match the font's material so that the glyphs render from that font's
            // atlas.
            textMesh.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
            textMesh.GetComponent<MeshRenderer>().material = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black").material;
            textMesh.fontStyle = FontStyle.Normal;
            var ta = textMesh.GetComponent<MeshRenderer>();
            ta.material = textMesh.font.material;
        }
    }
}
