/*
 * Looks up assets inside Unity AssetBundles that are registered in dictAssetBundleRef under the
 * key "bundle URL + version number". Most getters first check a name-keyed cache list on
 * ImageBundleManager or SoundManager. On a miss they load the asset from the registered bundle and
 * add it to that list, so later calls with the same name skip the bundle. Failure handling differs
 * by method: some wrap the lookup in try/catch and return null, while others let a missing
 * dictionary key throw to the caller. A bundle must be in the dictionary under the matching URL
 * and version before any getter is called. LocalAssetBunldeLoad registers a bundle from a local
 * folder under version 0.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Spine;
using System;
using Spine.Unity;

using System.IO;

 
/// <summary>
/// A plain class rather than a MonoBehaviour, so the LocalAssetBunldeLoad iterator does nothing
/// until a MonoBehaviour runs it with StartCoroutine.
/// </summary>
public class AssetBundleLoader
{
	/// <summary>
	/// Created lazily by Instance on first access; there is no other constructor call in this
	/// class.
	/// </summary>
	private static AssetBundleLoader instance;
	/// <summary>
	/// Private, and within this class only StoryBundle builds paths from it; the constants below
	/// spell out their full paths instead.
	/// </summary>
	private const string SERVER_CDN = "https://cdn.example/DatabasePhp/AssetBundles/";
	/// <summary>
	/// Each URL is also the key prefix for dictAssetBundleRef, so a caller must pass the exact
	/// constant used when the bundle was registered, together with its version.
	/// </summary>
	public const string arenaBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/test/arenabundle";
	public const string backgroundBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/backgroundbundle";
	public const string barBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/barbundle";
	public const string blacksmithBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/blacksmithbundle";
	public const string buttonBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle";
	public const string collectionBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/collectionbundle";
	public const string companiondimBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/companiondimbundle";
	public const string currencyBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/currencybundle";
	public const string extrasBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle";
	public const string femaleArmorItemBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle";
	public const string forestBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/forestbundle";
	public const string headerBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/headerbundle";
	public const string iconBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iconbundle";
	public const string innerBackgroundBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle";
	public const string inventoryBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/inventorybundle";
	public const string itemItemBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle";
	public const string itemMallBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle";
	public const string loadingBundleUrl = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/loadingbundle";
	public const string lobbyBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle";
	public const string malearmoritemBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle";
	public const string petIconBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle";
	public const string petSkill1BundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/petskill1bundle";
	public const string pvpBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/pvpbundle";
	public const string skillsBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle";
	public const string tutorialBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/tutorialbundle";
	public const string uiPrefabBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle";
	public const string uiPrefabBundleURL2 = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2";
	public const string weaponBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle";
	public const string worldmapBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle";
	public const string materialBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/materialbundle";

    public const string animationPrefabBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle";
    public const string charSelSkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/charselskeletondataassetbundle";
    public const string lobbySkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbyskeletondataassetbundle";
    public const string forestSkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle";
    public const string companion1SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/companion1skeletondataassetbundle";
    public const string monster1SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/monster1skeletondataassetbundle";
    public const string monster2SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/monster2skeletondataassetbundle";
    public const string monster3SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/monster3skeletondataassetbundle";
    public const string monster4SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/monster4skeletondataassetbundle";
    public const string monster5SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/monster5skeletondataassetbundle";
    public const string monster6SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/monster6skeletondataassetbundle";
    public const string monster7SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/monster7skeletondataassetbundle";
    public const string monster8SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/monster8skeletondataassetbundle";
    public const string monster9SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/monster9skeletondataassetbundle";
    public const string monsterBossSkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/monsterbossskeletondataassetbundle";
    public const string bullet1SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/bullet1skeletondataassetbundle";
    public const string extrasSkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/extrasskeletondataassetbundle";
    public const string companionHitEffect1SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/companionhiteffect1skeletondataassetbundle";
    public const string companionCutScene1SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/companioncutscene1skeletondataassetbundle";
    public const string mapAnimation1To8SkeletonDataAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/mapanimation1to8skeletondataassetbundle";

    public const string audioBGMBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/audiobgmbundle";
    public const string audioSFXBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/audiosfxbundle";

    public const string femaleAtlasAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle";
    public const string maleAtlasAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle";
    public const string swordAtlasAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle";

	/// <summary>
	/// GetEventAsset pairs this URL with GameInformation.bundleVersion.Eventbundle to build its
	/// dictionary key.
	/// </summary>
	public const string eventImageBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/event";
	public const string mineBundleURL		= "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/mine";

    /// <summary>
    /// This sits in a different folder from worldmapBundleURL, so the two produce different
    /// dictionary keys even though their last path segment is the same.
    /// </summary>
    public const string mapBundle_WorldURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/MapResource/worldmapbundle";

	public const string GuildWarsBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/guildwarsbundle";
	public const string JsonBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/jsonbundle";
	public const string textBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/textbundle";
	public const string characterAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton";
	public const string bossAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/bossraid";
	public const string mapBossImageBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/mapbossbundle";
	public const string SpriteSheetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/spritesheet";
	public const string ChaosGateBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/chaosgatebundle";
	public const string FriendBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/friendbundle";
	public const string SpriteSheetPrefabBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/spritesheetprefab";

	public const string IAPAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle";
	public const string StoryAssetBundleURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/storybundle";
	public const string StageBossURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle";
	public const string IntroSceneURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/introbundle";
	public const string StageMapURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/stagemapbundle";
	public const string StageMonsterURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/stagemonsterbundle";
	public const string ComicURL = "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/comicbundle";

	// The same bundles under the names other callers use.
	public const string maleArmorItemBundleURL = malearmoritemBundleURL;
	public const string stageBossBundleLink = StageBossURL;
	public const string introBundleLink = IntroSceneURL;
	public const string audioSFXBundleLink = audioSFXBundleURL;
	public const string textBundleLink = textBundleURL;
	public const string uiPrefabBundleLink = uiPrefabBundleURL;
	public const string animationPrefabBundleLink = animationPrefabBundleURL;
	public const string MASTER_INNERBACKGROUND_URL = innerBackgroundBundleURL;
	public const string MASTER_WEAPON_URL = weaponBundleURL;
	public const string MASTER_ARMOR_ITEM_MALE_URL = malearmoritemBundleURL;
	public const string MASTER_ARMOR_ITEM_FEMALE_URL = femaleArmorItemBundleURL;
	public const string MASTER_MATERIAL_URL = materialBundleURL;
	/// <summary>
	/// The back end's page folder; page paths are appended to it.
	/// </summary>
	public const string MASTER_PHP = ServerURL.SERVER_URL;
	
	/// <summary>
	/// Builds a numbered story bundle path, for example i = 2 gives a path ending in
	/// NewVer3/story2bundle.
	/// </summary>
	public static string StoryBundle (int i)
	{
		return SERVER_CDN + "NewVer3/" + "story" + i + "bundle";
	}
	/// <summary>
	/// Keys are url + version concatenated as a string. For example, weaponBundleURL with version 5
	/// is stored as weaponBundleURL followed by "5". Comparison uses
	/// AssetBundleURLAddress.KeyComparer rather than the default string comparer.
	/// </summary>
	public Dictionary<string, AssetBundle> dictAssetBundleRef = new Dictionary<string, AssetBundle>(AssetBundleURLAddress.KeyComparer);

	/// <summary>
	/// Pet skill names are kept in alphabetical order, so inserting a name shifts the index of
	/// every name after it.
	/// </summary>
	public string[] petSkillName = new string[]
	{
		"Absorb", "Acid Web", "Aqua Cannon", "Archaic Strike", "Blaze Leaves", "Blazing Fists", "Cave Bash", "Crash",
		"Cutting Edge", "Dance of the Dead", "Drak Familiars", "Earth Pummel", "Earthquake", "Fire Burst", "Flaming Spores",
		"Force Strike", "Forgotten Wrath", "Fox Rage", "Giant's Slam", "Hard Jab", "Hell's Rage", "Infant's Rage",
		"Lightning Strike", "Mermaid's Rage", "Meteor Shower", "Nature's Force", "Oaken Rage", "Orc Combo", "Outrage",
		"Overthrow", "Pilfer Claws", "Poisoned Blade", "Power Dash", "Power Strike", "Prickly Punch", "Rain of Fire",
		"Raindrops", "Rapid Strikes", "Rock Slam", "Scatterfire", "Shove", "Slug Assault", "Smash", "Snap Drive",
		"Spectrum", "Spit", "Toxic Breath", "Warrior's Strike"
	};

	/// <summary>
	/// Lazy singleton: the first read creates the instance and later reads return the same one;
	/// there is no locking around the creation.
	/// </summary>
	public static AssetBundleLoader Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AssetBundleLoader();
			}
			return instance;
		}
	}

    /// <summary>
    /// Returns the named TextAsset as a JSONObject, using ImageBundleManager.JsonAssets as the
    /// cache, or null if it cannot be found.
    /// </summary>
    public JSONObject GetAssetBundleJsonAsset(string url, int version, string assetName)
    {
		// The cache is searched by asset name only, so on a hit url and version are ignored, and a
		// same-named asset from another bundle or version returns whatever was cached first.
		if(ImageBundleManager.Instance.JsonAssets.Find(x=>x.name.Equals(assetName))!=null)
		{
			// Only the TextAsset is cached; its text goes into a new JSONObject on every call, so
			// each caller gets its own object.
			return new JSONObject(ImageBundleManager.Instance.JsonAssets.Find(x=>x.name.Equals(assetName)).text);
		}
		AssetBundle ab;
        try
        {
            // An unregistered url/version pair throws KeyNotFoundException here, which the catch
            // below turns into null.
            ab = this.dictAssetBundleRef[url + version];
            TextAsset textAsset;
            
            textAsset = ((TextAsset)ab.LoadAsset(assetName, typeof(TextAsset)));
            if (textAsset == null)
            {
                return null;   
            }
			// Added to the cache only after the null check, so a missing asset is looked up in the
			// bundle again on the next call.
			ImageBundleManager.Instance.JsonAssets.Add(textAsset);
            return new JSONObject(textAsset.text);
        }          
        catch
        {
            return null;
        }
    }
	
    /// <summary>
    /// Same lookup and caching as GetAssetBundleJsonAsset, but returns a SimpleJSON node. It shares
    /// the same JsonAssets cache, so both methods see each other's TextAssets.
    /// </summary>
    public JSONNode GetAssetBundleSimpleJsonAsset(string url, int version, string assetName)
    {
		// A cache hit parses the cached text again on each call instead of reusing a stored node.
		if(ImageBundleManager.Instance.JsonAssets.Find(x=>x.name.Equals(assetName))!=null)
		{
			JSONNode BB = SimpleJSON.JSON.Parse(ImageBundleManager.Instance.JsonAssets.Find(x=>x.name.Equals(assetName)).text);
		    return BB;
		}
		AssetBundle ab;
        // Any exception thrown while reading the dictionary, loading the asset or parsing is
        // caught below and the method returns null.
        try
        {
			ab = this.dictAssetBundleRef [url + version];
            TextAsset textAsset;

			textAsset = ((TextAsset)ab.LoadAsset(assetName, typeof(TextAsset)));


            JSONNode BB = SimpleJSON.JSON.Parse(textAsset.text);
            if (textAsset == null)
            {
                return null;

            }
			ImageBundleManager.Instance.JsonAssets.Add(textAsset);
            
            return BB;
        }
        catch
        {
            return null;
        }
    }
   
    /// <summary>
    /// Returns the named Sprite through the ImageBundleManager.ImageAssets cache, or null on a
    /// missing asset or an unregistered bundle.
    /// </summary>
    public Sprite GetAssetBundleSprite(string url, int version, string assetName)
    {
		// As with the other caches, a hit is matched by name alone regardless of url and version.
		if(ImageBundleManager.Instance.ImageAssets.Find(x=>x.name.Equals(assetName))!=null)
		{
			return ImageBundleManager.Instance.ImageAssets.Find(x=>x.name.Equals(assetName));
		}
		AssetBundle ab;
        try
        {
			ab = this.dictAssetBundleRef [url + version];
            Sprite sprite;

			sprite = ((Sprite)ab.LoadAsset (assetName, typeof(Sprite)));
            
            if (sprite == null)
            {
                return null;

            }
			ImageBundleManager.Instance.ImageAssets.Add(sprite);
            return sprite;
        }
        catch
        {
            return null;
        }
    }
	/// <summary>
	/// Textures are cached in TextureAssets, a separate list from ImageAssets, so a Sprite and a
	/// Texture with the same name do not shadow each other.
	/// </summary>
	public Texture GetAssetBundleTexture(string url, int version, string assetName)
	{
		if(ImageBundleManager.Instance.TextureAssets.Find(x=>x.name.Equals(assetName))!=null)
		{
			return ImageBundleManager.Instance.TextureAssets.Find(x=>x.name.Equals(assetName));
		}
		try
		{
			AssetBundle ab = dictAssetBundleRef[url + version];
			Texture sprite;


			sprite = ((Texture)ab.LoadAsset(assetName, typeof(Texture)));
			if (sprite == null)
			{
				return null;

			}
			ImageBundleManager.Instance.TextureAssets.Add(sprite);
			return sprite;
		}
		catch
		{
			return null;
		}
	}
    /// <summary>
    /// Returns every Sprite in the bundle without caching, so each call loads the whole bundle's
    /// assets again. Any failure returns null.
    /// </summary>
    public Sprite[] GetAssetBundleALLSprite(string url, int version)
    {

        try
        {
			AssetBundle ab = dictAssetBundleRef[url + version];
            // Loads assets of every type. For example, a bundle holding 3 textures and 3 sprites
            // yields 6 objects here and 3 after the filter below.
            var res = ab.LoadAllAssets();
            if (res == null)
                return null;


            List<Sprite> tmp = new List<Sprite>();
            // The test compares exact runtime types, so only objects whose type is exactly Sprite
            // pass; subclasses of Sprite and textures are dropped.
            UnityEngine.Object[] spriteArray = Array.FindAll(res, x => x.GetType() == typeof(Sprite));
            tmp.AddRange(Array.ConvertAll(spriteArray, x => x as Sprite));
            return tmp.ToArray();
        }
        catch   
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the Sprite sub-assets stored under one asset name, such as the slices of a sprite
    /// sheet, without caching. It checks ContainsKey instead of catching, so an unregistered bundle
    /// returns null without an exception.
    /// </summary>
    public Sprite[] GetAssetBundleSpriteArray(string url, int version, string assetName)
    {
        if (dictAssetBundleRef.ContainsKey(url + version))
        {
			AssetBundle ab = dictAssetBundleRef[url + version];

            Sprite[] sprite = ab.LoadAssetWithSubAssets<Sprite>(assetName);
            if (sprite == null)
            {
                return null;
            }
            else
            {
                return sprite;
            }
        }
        else
        {
            return null;
        }   
    }

    /// <summary>
    /// Returns a UI prefab cached in ImageBundleManager.UiPrefab. With no try/catch, an
    /// unregistered url/version throws KeyNotFoundException to the caller, while a missing asset
    /// name returns null.
    /// </summary>
    public GameObject GetAssetBundleUiPrefab(string url, int version, string assetName)
    {

		if(ImageBundleManager.Instance.UiPrefab.Find(x=>x.name.Equals(assetName))!=null)
		{
			return ImageBundleManager.Instance.UiPrefab.Find(x=>x.name.Equals(assetName));
		}

        AssetBundle ab = dictAssetBundleRef[url + version];
        GameObject gameobj;
		gameobj = ((GameObject)ab.LoadAsset(assetName, typeof(GameObject)));
		if (gameobj == null)
		{
			return null;
		}
		ImageBundleManager.Instance.UiPrefab.Add(gameobj);
		return gameobj;
    }

    /// <summary>
    /// Returns the bundle's asset name at position index. There is no cache and no range check, so
    /// an index past the end of GetAllAssetNames throws IndexOutOfRangeException.
    /// </summary>
    public string GetAssetBundleString(string url, int version, int index)
    {
		AssetBundle ab = dictAssetBundleRef[url + version];

        string[] assetNames = ab.GetAllAssetNames();
        
        return assetNames[index];
    }

    /// <summary>
    /// Loads a Spine SkeletonDataAsset with no cache and no try/catch; an unregistered bundle
    /// throws, and a missing name returns null.
    /// </summary>
    public SkeletonDataAsset GetAssetBundleSkeletonDataAsset(string url, int version, string assetName)
    {
		AssetBundle ab = dictAssetBundleRef[url + version];
        SkeletonDataAsset asset;
        asset = ((SkeletonDataAsset)ab.LoadAsset(assetName, typeof(SkeletonDataAsset)));

        if (asset == null)
        {
            return null;

        }
         return asset;
    }
    
    /// <summary>
    /// Loads a Material without caching. Any exception, such as an unregistered url/version, is
    /// logged with the url, version and name, and the method returns null.
    /// </summary>
    public Material GetAssetBundleMaterial(string url, int version, string assetName)
    {
        try
        {
			AssetBundle ab = dictAssetBundleRef[url + version];

            Material asset;
            asset = ((Material)ab.LoadAsset(assetName, typeof(Material)));

            if (asset == null)
            {
                return null;
            }
            else
            {
                return asset;
            }
        }
        catch
        {
            Debug.Log("url : " + url);
            Debug.Log("version : " + version);
            Debug.Log("name : " + assetName);
            return null;
        }

    }
    

    /// <summary>
    /// Loads a Spine AtlasAsset without caching. On an exception it logs the message and the url,
    /// version and name as errors, then returns null.
    /// </summary>
    public AtlasAsset GetAssetBundleAtlasAsset(string url, int version, string assetName)
    {

        try
        {
			AssetBundle ab = dictAssetBundleRef[url + version];
            AtlasAsset asset;
            asset = ((AtlasAsset)ab.LoadAsset(assetName, typeof(AtlasAsset)));

            if (asset == null)
            {
                return null;
            }
            else
            {
                return asset;
            }
        }
        catch(System.Exception e)
        {
			Debug.LogError("Error :: " + e.Message);
			Debug.LogError("url : " + url);
			Debug.LogError("version : " + version);
			Debug.LogError("name : " + assetName);
            return null;
        }  
      
    }


    /// <summary>
    /// Same pattern as GetAssetBundleUiPrefab but cached in PrefabAssets. Because the lists are
    /// separate, one prefab name can sit in both caches, loaded from different bundles.
    /// </summary>
    public GameObject GetAssetBundlePrefab(string url, int version, string assetName)
    {
		if(ImageBundleManager.Instance.PrefabAssets.Find(x=>x.name.Equals(assetName))!=null)
		{
			return ImageBundleManager.Instance.PrefabAssets.Find(x=>x.name.Equals(assetName));
		}
		AssetBundle ab = dictAssetBundleRef[url + version];
        GameObject gameobj;
        gameobj = ((GameObject)ab.LoadAsset(assetName, typeof(GameObject)));
		if (gameobj == null)
		{
			return null;
		}
		ImageBundleManager.Instance.PrefabAssets.Add(gameobj);
		
		return gameobj;
        
    }
    /// <summary>
    /// Cached in the AnimationPrefab list; an unregistered bundle throws, and a missing name
    /// returns null without being cached.
    /// </summary>
    public GameObject GetAssetBundleAnimationPrefab(string url, int version, string assetName)
    {

		if(ImageBundleManager.Instance.AnimationPrefab.Find(x=>x.name.Equals(assetName))!=null)
		{
			return ImageBundleManager.Instance.AnimationPrefab.Find(x=>x.name.Equals(assetName));
		}
		AssetBundle ab = dictAssetBundleRef[url + version];
        GameObject gameobj;
        gameobj = ((GameObject)ab.LoadAsset(assetName, typeof(GameObject)));
		if (gameobj == null)
		{
			return null;
		}
		ImageBundleManager.Instance.AnimationPrefab.Add(gameobj);
        return gameobj;

    }


    /// <summary>
    /// Caches clips in SoundManager.AudioClipAssets by name, so a clip with the same name from
    /// another bundle is returned from the cache. An unregistered bundle throws.
    /// </summary>
    public AudioClip GetAssetBundleAudioClip(string url, int version, string audioClipName)
    {
		if(SoundManager.Instance.AudioClipAssets.Find(x=>x.name.Equals(audioClipName))!=null)
		{
			return SoundManager.Instance.AudioClipAssets.Find(x=>x.name.Equals(audioClipName));
		}
		AssetBundle ab = dictAssetBundleRef[url + version];
        AudioClip gameobj;
        gameobj = ((AudioClip)ab.LoadAsset(audioClipName, typeof(AudioClip)));
		if (gameobj == null)
		{
			return null;

		}
		SoundManager.Instance.AudioClipAssets.Add(gameobj);
        return gameobj;
    }
    /// <summary>
    /// Neither reads nor adds to SoundManager.AudioClipAssets, so every call loads from the bundle
    /// and a clip cached by GetAssetBundleAudioClip is not reused.
    /// </summary>
    public AudioClip GetAssetBundleAudioClip_NoCaching(string url, int version, string audioClipName)
    {
		AssetBundle ab = dictAssetBundleRef[url + version];
        AudioClip gameobj;
        gameobj = ((AudioClip)ab.LoadAsset(audioClipName, typeof(AudioClip)));
		if (gameobj == null)
		{
			return null;

		}
        return gameobj;
    }
	/// <summary>
	/// Caches fonts in ImageBundleManager.Font. A missing font is logged with the name, url and
	/// version before returning null; an unregistered bundle throws.
	/// </summary>
	public Font GetAssetBundleFont(string url, int version, string fontName)
	{
		if(ImageBundleManager.Instance.Font.Find(x=>x.name.Equals(fontName))!=null)
		{
			return ImageBundleManager.Instance.Font.Find(x=>x.name.Equals(fontName));
		}
		AssetBundle ab = dictAssetBundleRef[url + version];
		Font font;
		font = ((Font)ab.LoadAsset(fontName, typeof(Font)));
		if (font == null)
		{
			Debug.Log("No "+fontName+" in "+url + " version: " + version);
			return null;
		}
		ImageBundleManager.Instance.Font.Add(font);
		return font;
	}

	/// <summary>
	/// Reads directly from the event bundle at its current configured version, with no cache and no
	/// null check. A missing key throws KeyNotFoundException, and an absent asset comes back as
	/// null from LoadAsset.
	/// </summary>
	public T GetEventAsset<T>(string name) where T : UnityEngine.Object
	{
		AssetBundle ab = dictAssetBundleRef[eventImageBundleURL + GameInformation.bundleVersion.Eventbundle];
		return ab.LoadAsset<T>(name);
	}

    /// <summary>
    /// Coroutine that loads a bundle file from the project's TestBundle folder and registers it
    /// under version 0, so getters must then be called with bundleName as url and 0 as version.
    /// </summary>
    public IEnumerator LocalAssetBunldeLoad(string bundleName)
    {
        // The path is built from bundleName itself; the directory scan below only decides whether
        // this path gets loaded.
        string url = Application.dataPath + "/TestBundle/" + bundleName;
        DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/TestBundle/");

        // DirectoryInfo.GetFiles throws DirectoryNotFoundException if the TestBundle folder does
        // not exist.
        FileInfo[] info = dir.GetFiles("*.*");
        AssetBundle bundle = null;

		foreach (FileInfo f in info)
		{
			// A substring match on the file path that skips Unity's .meta and .manifest companion
			// files, so only the bundle file itself can trigger the load.
			if (f.ToString().Contains(bundleName)&&!f.ToString ().Contains("meta")
				&&!f.ToString ().Contains("manifest"))
			{
                bundle = AssetBundle.LoadFromFile(url);
            }
        }

        // Yields for one frame before registering, so the bundle is in the dictionary only after
        // the coroutine resumes.
        yield return null;

        // Unity's implicit bool conversion is false when the bundle is null, so no entry is added
        // if no file matched or the load failed.
        if(bundle)
        {
            // Dictionary.Add throws ArgumentException if the same bundleName has already been
            // registered, so calling this twice for one bundle fails at this step.
            dictAssetBundleRef.Add(bundleName + "0", bundle);
        }    
      
    }
}
