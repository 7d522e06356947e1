/*
 * A lazily created singleton that holds lists of loaded assets by kind: JSON text, sprites,
 * textures, UI prefabs, Spine atlas and skeleton data, animation prefabs, other prefabs and fonts.
 * The lists are public fields that callers modify directly. Reset empties only the sprite, UI
 * prefab, Spine skeleton, animation prefab and general prefab lists. JsonAssets, TextureAssets,
 * AtlasAssets and Font keep their contents.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class ImageBundleManager {
    
    static ImageBundleManager instance;

    public GameObject stamina;
    
    //INIT
    public List<TextAsset> JsonAssets = new List<TextAsset>();
    public List<Sprite> ImageAssets = new List<Sprite>();
	public List<Texture> TextureAssets = new List<Texture>();
    public List<GameObject> UiPrefab = new List<GameObject>();
    
    
    //SPINE
    public List<AtlasAsset> AtlasAssets = new List<AtlasAsset>();
    public List<SkeletonDataAsset> AnimationAssets = new List<SkeletonDataAsset>();
    public List<GameObject> AnimationPrefab = new List<GameObject>();

    //POSSIBLE PREFAB
    public List<GameObject> PrefabAssets = new List<GameObject>();

    //FONT
    public List<Font> Font = new List<Font>();

    /// <summary>
    /// Because this constructor is public, calling new ImageBundleManager() creates a separate
    /// store that Instance never returns.
    /// </summary>
    public ImageBundleManager()
    {
    }

    public static ImageBundleManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ImageBundleManager();
            }
            return instance;
        }
    }

    public void Reset()
    {         
        // Entries are set to null before the field gets a new list. This way, any other code still
        // holding the old list object also loses those references.
        for (int index = 0; index < AnimationAssets.Count; ++index)
        {
            AnimationAssets[index] = null;
        }
        for (int index = 0; index < AnimationPrefab.Count; ++index)
        {
            AnimationPrefab[index] = null;
        }
        
        ImageAssets = new List<Sprite>();  
        UiPrefab = new List<GameObject>();
        
        AnimationAssets = new List<SkeletonDataAsset>();
        AnimationPrefab = new List<GameObject>();

        PrefabAssets = new List<GameObject>();

    }
}
