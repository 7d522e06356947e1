/*
 * Replaces the font on Unity UI Text and TextMesh components with one fetched by name from the
 * text asset bundle through AssetBundleLoader, at GameInformation.textBundleVersion. The array
 * overload fetches the font once, looks only at the first element to decide whether the whole
 * batch can be skipped, and then assigns the font element by element. The single-component
 * overload fetches the font again for each component type it finds, and it sets both if a
 * component has both a Text and a TextMesh.
 */
using UnityEngine;
using UnityEngine.UI;

public static class FontChanger
{
    public const string ARIALBLK_KEY = "ARIBLK";
    public const string NOTO_SAN_CJKKR_Black = "NotoSansCJKkr-Black";
    public const int FONT_SIZE_ADDER = 0;

    public static void ChangeFont<T>(T[] arrayOfTextType, string font) where T : Component
    {
        Font bundleFont = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, font);
        // The early exit samples only element 0. If that element is a TextMesh or UILabel whose
        // font already has this name, the entire array is left unchanged, even when later elements
        // use other fonts. A Text at element 0 never triggers the exit. An empty array skips both
        // the check and the loop, but the font is still fetched.
        if (arrayOfTextType.Length > 0)
        {
            if (arrayOfTextType[0].GetComponent<Text>() != null)
            {
            }
            else if (arrayOfTextType[0].GetComponent<TextMesh>() != null)
            {
                if(arrayOfTextType[0].GetComponent<TextMesh>().font.name == font)
                {
                    return;
                }
            }
            else if (arrayOfTextType[0].GetComponent<UILabel>() != null)
            {
                if (arrayOfTextType[0].GetComponent<UILabel>().font.name == font)
                {
                    return;
                }
            }
        }
       
        // UILabel components are never reassigned in this loop. A Text that has an EnemyShowText
        // on itself or on any ancestor keeps its current font.
        for (int index = 0; index < arrayOfTextType.Length; ++index)
        {
            if (arrayOfTextType[index].GetComponent<Text>() != null)
            {                
                if (arrayOfTextType[index].GetComponentInParent<EnemyShowText>() == null)
                {
                    arrayOfTextType[index].GetComponent<Text>().font = bundleFont;
                }               
            }
            else if (arrayOfTextType[index].GetComponent<TextMesh>() != null)
            {
                arrayOfTextType[index].GetComponent<TextMesh>().font = bundleFont;
            }
        }
    }

    /// <summary>
    /// Unlike the array overload, this one does not check whether the component already uses the
    /// font; it always assigns the fetched font.
    /// </summary>
    public static void ChangeFont<T>(T textType, string font) where T : Component
    {
        if (textType.GetComponent<Text>() != null)
        {           
            textType.GetComponent<Text>().font=AssetBundleLoader.Instance.GetAssetBundleFont("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, font);                         
        }
        if (textType.GetComponent<TextMesh>() != null)
        {           
            textType.GetComponent<TextMesh>().font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, font);               
        }   
    }   
}
