/*
 * Fills the component it sits on with content during Awake, using names set in the Inspector: a
 * sprite or texture for an Image, SpriteRenderer or RawImage, a Spine skeleton for a
 * SkeletonAnimation, or a clip for an AudioSource. A sprite is first looked up in
 * ImageBundleManager's preloaded list and otherwise fetched through AssetBundleLoader. Skeletons
 * and audio are fetched through AssetBundleLoader. Each remote fetch passes a bundle URL and a
 * version number together, and an enum field picks that pair through GetImageURL with
 * GetImageVersion or through SkeletonURLGet with SkeletonVersionGet. Only one kind of content is
 * loaded per object: the first non-empty name field decides which.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ImageAsset : MonoBehaviour
{
    /// <summary>
    /// Names the image bundle a sprite comes from when it is not in the preloaded list. GetImageURL
    /// and GetImageVersion both switch on it, so a new value needs a case in each. Without one it
    /// falls to their defaults of null and 0. The ten map values all resolve to the world map
    /// bundle.
    /// </summary>
    public enum ImageBundle
    {
        arena,
        background,
        bar,
        blacksmith,
        button,
        collection,
        companiondim,
        currency,
        extras,
        forest,
        header,
        icon,
        innerbackground,
        inventory,
        itemmall,
        lobby,
        peticon,
        pvp,
        skills,
        tutorial,
        worldmap,
        petskill1,
        petskill2,
        petskill3,
        petskill4,
        material,
        loading,
        event1,
        itemitem,
        mine,
        Bossmap,
        map0,
        map1,
        map2,
        map3,
        map4,
        map5,
        map6,
        map7,
        map8,
        map9,
        chaosgate,
        IAP,
        StageBoss,
        Intro
    }

    /// <summary>
    /// Read only on the remote path, after the preloaded lookup by spriteName finds nothing.
    /// </summary>
    public ImageBundle imageBundle;

    /// <summary>
    /// A non-empty value sends Awake down the image branch and makes it ignore the skeleton and
    /// audio fields. For the mine bundle, GetImageURL rewrites this field with a prefix before it
    /// is requested.
    /// </summary>
    [SerializeField]
    private string spriteName;

    /// <summary>
    /// This class reads the name only inside Awake and GetImageURL, so setting it later does not
    /// reload the image here.
    /// </summary>
    public string SpriteName { get => spriteName; set => spriteName = value; }

    /// <summary>
    /// Chooses the skeleton bundle. SkeletonURLGet and SkeletonVersionGet both switch on it, so a
    /// new value needs a case in each.
    /// </summary>
    public enum SkeletonDataAssetBundle
    {
        CharSel,
        Lobby,
        Forest,
        Companion1,
        Monster1,
        Monster2,
        Monster3,
        Monster4,
        Monster5,
        Monster6,
        Monster7,
        Monster8,
        Bullet1,
        Extras,
        CompanionHitEffect1,
        CompanionCutScene1,
        MapAnimation1To8,
        Monster9,
        MonsterBoss,
        Guild,
        character,
        ChaosGate,
        StageBoss,
        IntroScene,
    }

    public SkeletonDataAssetBundle skeletonDataAssetBundle;
    
    /// <summary>
    /// Name of the SkeletonDataAsset to load, used only when spriteName is empty. Awake may replace
    /// it with another name before the load, as the renames there show.
    /// </summary>
    [SerializeField]
    private string skeletonDataAssetName;
    public string SkeletondataAssetName { get => skeletonDataAssetName; set => skeletonDataAssetName = value; }

    /// <summary>
    /// Playback speed multiplier, written to the SkeletonAnimation as the last step of the skeleton
    /// branch. 1 keeps normal speed and 0.5 halves it.
    /// </summary>
    [SerializeField]
    private float animationTimeScale = 1f;

    /// <summary>
    /// Written to the MeshRenderer's sortingOrder before the skeleton is loaded. With the default
    /// of 1, the animation draws above renderers of order 0 in the same sorting layer.
    /// </summary>
    [SerializeField]
    private int animationOrderInLayer = 1;

    [SerializeField]
    private string animationPath;

    /// <summary>
    /// Starting animation. Left empty, the component's AnimationName is not touched. Awake rewrites
    /// three bare idle names to their numbered forms.
    /// </summary>
    [SerializeField]
    private string animationName;

    /// <summary>
    /// Copied to SkeletonAnimation.loop before the animation name is assigned.
    /// </summary>
    [SerializeField]
    private bool animationLoop;

    [SerializeField]
    private string uiAtlasName;

    /// <summary>
    /// Picks between the two audio bundles. It is consulted only when spriteName and
    /// skeletonDataAssetName are both empty.
    /// </summary>
    public enum AudioBundle
    {
        Bgm,
        Sfx
    }

    /// <summary>
    /// Read only on the audio branch. Bgm and Sfx each lead to their own bundle URL and version
    /// field.
    /// </summary>
    public AudioBundle audioBundle;

    /// <summary>
    /// Third and last choice in Awake, used when neither an image name nor a skeleton name is set.
    /// </summary>
    [SerializeField]
    private string audioClipName;

    /// <summary>
    /// Runs once per component. It tests spriteName, then skeletonDataAssetName, then
    /// audioClipName, and loads only for the first non-empty one. If all three are empty, nothing
    /// changes. Every loader call returns its result straight into the component, all within this
    /// method.
    /// </summary>
    private void Awake()
    {
        if (!string.IsNullOrEmpty(spriteName))
        {
            // Preloaded sprites take priority over remote ones. Find returns the first entry whose
            // name equals spriteName exactly (ordinal, case-sensitive). A miss sends control to
            // the remote branch below.
            if (ImageBundleManager.Instance.ImageAssets.Find(x => x.name.Equals(spriteName)) != null)
            {
                // Only the first of Image, SpriteRenderer or RawImage found on the object is
                // filled. Colour is forced to white so that any tint set in the scene is cleared
                // and the sprite shows its own colours.
                if (GetComponent<Image>() != null)
                {
                    // The list is searched again here with the same name instead of reusing the
                    // result of the check above.
                    GetComponent<Image>().sprite = ImageBundleManager.Instance.ImageAssets.Find(x => x.name.Equals(spriteName));
                    GetComponent<Image>().color = Color.white;
                }
                else if (GetComponent<SpriteRenderer>() != null)
                {
                    GetComponent<SpriteRenderer>().sprite = ImageBundleManager.Instance.ImageAssets.Find(x => x.name.Equals(spriteName));
                    GetComponent<SpriteRenderer>().color = Color.white;
                }
                else if (GetComponent<RawImage>() != null)
                {
                    // A RawImage takes a Texture, so this reads the TextureAssets list by the same
                    // name. The check that led here searched ImageAssets.
                    GetComponent<RawImage>().texture = ImageBundleManager.Instance.TextureAssets.Find(x => x.name.Equals(spriteName));
                    GetComponent<RawImage>().color = Color.white;
                }
            }
            else
            {
                // Not preloaded, so the sprite is fetched from the bundle chosen by imageBundle.
                // Arguments are evaluated left to right, so GetImageURL runs before spriteName is
                // read. For the mine bundle, that means the prefixed name is the one requested.
                if (GetComponent<Image>() != null)
                {
                    GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GetImageURL(), GetImageVersion(), spriteName);
                    GetComponent<Image>().color = Color.white;
                }
                else if (GetComponent<SpriteRenderer>() != null)
                {
                    GetComponent<SpriteRenderer>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GetImageURL(), GetImageVersion(), spriteName);
                    GetComponent<SpriteRenderer>().color = Color.white;
                }
                else if (GetComponent<RawImage>() != null)
                {
                    // Same bundle and version as the sprite cases, but the loader is asked for a
                    // texture.
                    GetComponent<RawImage>().texture = AssetBundleLoader.Instance.GetAssetBundleTexture(GetImageURL(), GetImageVersion(), spriteName);
                    GetComponent<RawImage>().color = Color.white;
                }
            }
        }
        else if (!string.IsNullOrEmpty(skeletonDataAssetName))
        {
            // Rewrites three idle names to their numbered forms: for example, '[Battle] Idle'
            // becomes '[Battle] Idle1'. Any other name, including an empty one, passes through
            // unchanged.
            switch(animationName)
            {
                case "[Battle] Idle":
                    animationName = "[Battle] Idle1";
                    break;
                case "[Normal] Idle":
                    animationName = "[Normal] Idle1";
                    break;
                case "[Character Select] Idle":
                    animationName = "[Character Select] Idle1";
                    break;
            }
            
            // Contains is case-sensitive, so 'FemaleBattleSkeleton', with its lower-case m, fails
            // this first test and reaches the Female test. Any name holding 'MaleBattleSkeleton'
            // with a capital M becomes PVP_Male.
            if (skeletonDataAssetName.Contains("MaleBattleSkeleton"))
                skeletonDataAssetName = "PVP_Male";
            else if (skeletonDataAssetName.Contains("FemaleBattleSkeleton"))
                skeletonDataAssetName = "PVP_Female";
            // This exact-match rename runs after the PVP renames, so a name already changed to
            // PVP_Male or PVP_Female cannot match it.
            if (skeletonDataAssetName.Equals("GachaSummoningCards"))
                skeletonDataAssetName = "SummoningCards";
            // These GetComponent results are used without null checks. An object with a skeleton
            // name therefore needs both a MeshRenderer and a SkeletonAnimation.
            GetComponent<MeshRenderer>().sortingOrder = animationOrderInLayer;
            SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
            // The URL and version come from skeletonDataAssetBundle. The name sent is the one left
            // after the renames above.
            SkeletonDataAsset asset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(SkeletonURLGet(), SkeletonVersionGet(), skeletonDataAssetName);

            // Instantiate gives this object its own copy of the loaded asset. Changes made through
            // this component's data asset therefore stay off the asset the loader returned.
            skeletonAnimation.skeletonDataAsset = Instantiate(asset);
            skeletonAnimation.loop = animationLoop;
            // With an empty animationName, whatever AnimationName the component already has is
            // kept.
            if (!string.IsNullOrEmpty(animationName))
            {
                skeletonAnimation.AnimationName = animationName;
            }
            // When the skeleton data holds two or more skins, the second one (index 1) becomes the
            // initial skin. For example, skins [A, B] select B. With one skin, or no skeleton yet,
            // initialSkinName is left as it was.
            if (skeletonAnimation.Skeleton != null && skeletonAnimation.Skeleton.data.Skins.Count > 1)
            {
                skeletonAnimation.initialSkinName = skeletonAnimation.Skeleton.data.Skins.Items[1].Name;
            }
            // Passing true rebuilds the skeleton so the skin chosen above is applied.
            skeletonAnimation.Initialize(true);
            // Shader.Find looks the shader up by name at runtime, and every non-null material gets
            // it. sharedMaterials are the material assets themselves, so the change also appears
            // on any other renderer using those materials.
            Shader shader = Shader.Find("Spine/Skeleton");
            foreach (Material material in GetComponent<MeshRenderer>().sharedMaterials)
            {
                if (material != null)
                {
                    material.shader = shader;
                }
            }
            // animationTimeScale defaults to 1, so normal speed is kept unless the Inspector sets
            // another value.
            skeletonAnimation.timeScale = animationTimeScale;
        }
        else if (!string.IsNullOrEmpty(audioClipName))
        {
            // The two audio branches differ only in the bundle URL and the GameInformation version
            // field they pass.
            if (audioBundle == AudioBundle.Bgm)
            {
                GetComponent<AudioSource>().clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip("https://assets.example/DatabasePhp/AssetBundles/NewVer3/audiobgmbundle", GameInformation.audioBGMBundleVersion, audioClipName);
            }
            else if (audioBundle == AudioBundle.Sfx)
            {
                GetComponent<AudioSource>().clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip("https://assets.example/DatabasePhp/AssetBundles/NewVer3/audiosfxbundle", GameInformation.audioSFXBundleVersion, audioClipName);
            }
        }
    }

    /// <summary>
    /// Maps imageBundle to the remote bundle URL. The mine case also rewrites spriteName with a
    /// 'Jungle ' or 'Mine ' prefix, chosen by ProductionManager.Jungle: for example, 'Gold' becomes
    /// 'Jungle Gold' when Jungle is true. Each call adds one more prefix, so a load must call this
    /// once. Values with no case, such as event1, return null.
    /// </summary>
    private string GetImageURL()
    {
        switch (imageBundle)
        {
            case ImageBundle.chaosgate:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/chaosgatebundle");
            case ImageBundle.arena:
                return ("https://assets.example/DatabasePhp/AssetBundles/test/arenabundle");
            case ImageBundle.background:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/backgroundbundle");
            case ImageBundle.bar:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/barbundle");
            case ImageBundle.blacksmith:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/blacksmithbundle");
            case ImageBundle.button:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle");
            case ImageBundle.collection:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/collectionbundle");
            case ImageBundle.companiondim:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/companiondimbundle");
            case ImageBundle.currency:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/currencybundle");
            case ImageBundle.extras:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle");
            case ImageBundle.forest:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestbundle");
            case ImageBundle.header:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/headerbundle");
            case ImageBundle.innerbackground:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle");
            case ImageBundle.inventory:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/inventorybundle");
            case ImageBundle.itemmall:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle");
            case ImageBundle.loading:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/loadingbundle");
            case ImageBundle.lobby:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle");
            case ImageBundle.peticon:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle");
            case ImageBundle.icon:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle");
            case ImageBundle.pvp:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/pvpbundle");
            case ImageBundle.skills:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle");
            case ImageBundle.tutorial:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/tutorialbundle");
            case ImageBundle.worldmap:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle");
            case ImageBundle.petskill3:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/petskill1bundle");
            case ImageBundle.material:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle");
            case ImageBundle.itemitem:
                return "https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle";
            case ImageBundle.mine:
                string tempSpriteName = string.Copy(spriteName);
                spriteName = ProductionManager.Jungle ? "Jungle " + tempSpriteName : "Mine " + tempSpriteName;
                return "https://assets.example/DatabasePhp/AssetBundles/NewVer3/mine";
            case ImageBundle.Bossmap:
                return "https://assets.example/DatabasePhp/AssetBundles/NewVer3/mapbossbundle";
            case ImageBundle.IAP:
                return "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle";
            case ImageBundle.StageBoss:
                return "https://assets.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle";
            case ImageBundle.Intro:
                return "https://assets.example/DatabasePhp/AssetBundles/NewVer3/introbundle";
            // All ten map values share the world map bundle, and GetImageVersion gives them the
            // world map version to match.
            case ImageBundle.map0:
            case ImageBundle.map1:
            case ImageBundle.map2:
            case ImageBundle.map3:
            case ImageBundle.map4:
            case ImageBundle.map5:
            case ImageBundle.map6:
            case ImageBundle.map7:
            case ImageBundle.map8:
            case ImageBundle.map9:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle");
            // Unlisted values land here, and Awake passes the null URL straight to the loader.
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the version that goes with GetImageURL's result. Its cases mirror that method so
    /// that the URL and version Awake passes together refer to the same bundle. A value added to
    /// one switch needs the other too. Unlisted values return 0.
    /// </summary>
    private int GetImageVersion()
    {
        switch (imageBundle)
        {
            case ImageBundle.chaosgate:
                return (GameInformation.ChaosGateBundleVersion);
            case ImageBundle.arena:
                return (GameInformation.arenaBundleVersion);
            case ImageBundle.background:
                return (GameInformation.backgroundBundleVersion);
            case ImageBundle.bar:
                return (GameInformation.barBundleVersion);
            case ImageBundle.blacksmith:
                return (GameInformation.blacksmithBundleVersion);
            case ImageBundle.button:
                return (GameInformation.buttonBundleVersion);
            case ImageBundle.collection:
                return (GameInformation.collectionBundleVersion);
            case ImageBundle.companiondim:
                return (GameInformation.companiondimBundleVersion);
            case ImageBundle.currency:
                return (GameInformation.currencyBundleVersion);
            case ImageBundle.extras:
                return (GameInformation.extrasBundleVersion);
            case ImageBundle.forest:
                return (GameInformation.forestBundleVersion);
            case ImageBundle.header:
                return (GameInformation.headerBundleVersion);
            case ImageBundle.innerbackground:
                return (GameInformation.innerBackgroundBundleVersion);
            case ImageBundle.inventory:
                return (GameInformation.inventoryBundleVersion);
            case ImageBundle.itemmall:
                return (GameInformation.itemMallBundleVersion);
            case ImageBundle.loading:
                return (GameInformation.loadingBundleVersion);
            case ImageBundle.lobby:
                return (GameInformation.lobbyBundleVersion);
            case ImageBundle.peticon:
                return (GameInformation.petIconBundleVersion);
            case ImageBundle.pvp:
                return (GameInformation.pvpBundleVersion);
            case ImageBundle.skills:
                return (GameInformation.skillsBundleVersion);
            case ImageBundle.tutorial:
                return (GameInformation.tutorialBundleVersion);
            case ImageBundle.worldmap:
                return (GameInformation.worldmapBundleVersion);
            case ImageBundle.petskill3:
                return (GameInformation.petSkill1BundleVersion);
            case ImageBundle.material:
                return (GameInformation.materialBundleVersion);
            case ImageBundle.itemitem:
                return (GameInformation.itemItemBundleVersion);
            // Unlike GetImageURL, this case leaves spriteName as it is.
            case ImageBundle.mine:
                return (GameInformation.mineBundleVersion);
            case ImageBundle.Bossmap:
                return (GameInformation.mapBossImageBundleVersion);
            case ImageBundle.icon:
                return (GameInformation.iconBundleVersion);
            case ImageBundle.IAP:
                return (GameInformation.IAPAssetBundleVersion);
            case ImageBundle.StageBoss:
                return (GameInformation.StageBossBundleVersion);
            case ImageBundle.Intro:
                return (GameInformation.IntroSceneBundleVersion);
            case ImageBundle.map0:
            case ImageBundle.map1:
            case ImageBundle.map2:
            case ImageBundle.map3:
            case ImageBundle.map4:
            case ImageBundle.map5:
            case ImageBundle.map6:
            case ImageBundle.map7:
            case ImageBundle.map8:
            case ImageBundle.map9:
                return GameInformation.worldmapBundleVersion;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Skeleton counterpart of GetImageURL, without side effects, that maps skeletonDataAssetBundle
    /// to a bundle URL. Unlisted values return null. ChaosGate, StageBoss and IntroScene return the
    /// same URL as the image bundles of the same names.
    /// </summary>
    private string SkeletonURLGet()
    {
        switch (skeletonDataAssetBundle)
        {
            case SkeletonDataAssetBundle.ChaosGate:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/chaosgatebundle");
            case SkeletonDataAssetBundle.CharSel:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/charselskeletondataassetbundle");
            case SkeletonDataAssetBundle.character:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton");
            case SkeletonDataAssetBundle.Lobby:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbyskeletondataassetbundle");
            case SkeletonDataAssetBundle.Forest:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle");
            case SkeletonDataAssetBundle.Companion1:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/companion1skeletondataassetbundle");
            case SkeletonDataAssetBundle.Monster1:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/monster1skeletondataassetbundle");
            case SkeletonDataAssetBundle.Monster2:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/monster2skeletondataassetbundle");
            case SkeletonDataAssetBundle.Monster3:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/monster3skeletondataassetbundle");
            case SkeletonDataAssetBundle.Monster4:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/monster4skeletondataassetbundle");
            case SkeletonDataAssetBundle.Monster5:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/monster5skeletondataassetbundle");
            case SkeletonDataAssetBundle.Monster6:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/monster6skeletondataassetbundle");
            case SkeletonDataAssetBundle.Monster7:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/monster7skeletondataassetbundle");
            case SkeletonDataAssetBundle.Monster8:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/monster8skeletondataassetbundle");
            case SkeletonDataAssetBundle.Bullet1:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/bullet1skeletondataassetbundle");
            case SkeletonDataAssetBundle.Extras:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasskeletondataassetbundle");
            case SkeletonDataAssetBundle.CompanionHitEffect1:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/companionhiteffect1skeletondataassetbundle");
            case SkeletonDataAssetBundle.CompanionCutScene1:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/companioncutscene1skeletondataassetbundle");
            case SkeletonDataAssetBundle.MapAnimation1To8:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/mapanimation1to8skeletondataassetbundle");
            case SkeletonDataAssetBundle.Monster9:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/monster9skeletondataassetbundle");
            case SkeletonDataAssetBundle.MonsterBoss:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/monsterbossskeletondataassetbundle");
            case SkeletonDataAssetBundle.Guild:
                return ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/guildwarsbundle");
            case SkeletonDataAssetBundle.StageBoss:
                return "https://assets.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle";
            case SkeletonDataAssetBundle.IntroScene:
                return "https://assets.example/DatabasePhp/AssetBundles/NewVer3/introbundle";
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the version that goes with SkeletonURLGet's result. ChaosGate, StageBoss and
    /// IntroScene read the same GameInformation fields as their image counterparts, so a shared
    /// bundle is requested with the same version whether a sprite or a skeleton is loaded. Unlisted
    /// values return 0.
    /// </summary>
    private int SkeletonVersionGet()
    {
        switch (skeletonDataAssetBundle)
        {
            case SkeletonDataAssetBundle.ChaosGate:
                return (GameInformation.ChaosGateBundleVersion);
            case SkeletonDataAssetBundle.CharSel:
                return (GameInformation.charSelSkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.character:
                return (GameInformation.characterBundleVersion);
            case SkeletonDataAssetBundle.Lobby:
                return (GameInformation.lobbySkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Forest:
                return (GameInformation.forestSkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Companion1:
                return (GameInformation.companion1SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Monster1:
                return (GameInformation.monster1SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Monster2:
                return (GameInformation.monster2SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Monster3:
                return (GameInformation.monster3SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Monster4:
                return (GameInformation.monster4SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Monster5:
                return (GameInformation.monster5SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Monster6:
                return (GameInformation.monster6SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Monster7:
                return (GameInformation.monster7SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Monster8:
                return (GameInformation.monster8SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Bullet1:
                return (GameInformation.bullet1SkeletonDataAssetnBundleVersion);
            case SkeletonDataAssetBundle.Extras:
                return (GameInformation.extrasSkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.CompanionHitEffect1:
                return (GameInformation.companionHitEffect1SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.CompanionCutScene1:
                return (GameInformation.companionCutScene1SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.MapAnimation1To8:
                return (GameInformation.mapAnimation1To8SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Monster9:
                return (GameInformation.monster9SkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.MonsterBoss:
                return (GameInformation.monsterBossSkeletonDataAssetBundleVersion);
            case SkeletonDataAssetBundle.Guild:
                return (GameInformation.GuildWarBundleVersion);
            case SkeletonDataAssetBundle.StageBoss:
                return (GameInformation.StageBossBundleVersion);
            case SkeletonDataAssetBundle.IntroScene:
                return (GameInformation.IntroSceneBundleVersion);
            default:
                return 0;
        }
    }
}
