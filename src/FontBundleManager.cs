/*
 * A lazily created singleton that holds a dictionary mapping font names to Font objects.
 * FontAssetDict exposes the live dictionary, so entries added through it are exactly what GetFont
 * sees. GetFont returns null for a name that has no entry.
 */
using UnityEngine;
using System.Collections.Generic;
public class FontBundleManager {

    static FontBundleManager instance;
    
    Dictionary<string, Font> fontAssetDict = new Dictionary<string, Font>();

    FontBundleManager()
    {
        instance = this;
    }


    public static FontBundleManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FontBundleManager();
            }
            return instance;
        }
    }  
    
    public Dictionary<string, Font> FontAssetDict
    {
        get { return fontAssetDict; }
    }

    public Font GetFont(string fontName)
    {
        if(fontAssetDict.ContainsKey(fontName))
        {
            return fontAssetDict[fontName];
        }
        else
        {
            return null;
        }
    }
}
