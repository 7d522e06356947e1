/*
 * Fills this object's sprite, Spine skeleton data or audio clip in Awake from remote asset
 * bundles, choosing the bundle through an enum set in the inspector. Only one kind is loaded per
 * object: a non-empty spriteName wins, then skeletonDataAssetName, then audioClipName. Sprites are
 * first looked up in ImageBundleManager's loaded list and are fetched through AssetBundleLoader
 * only when they are absent there. For a remote load, Awake writes the bundle address and version
 * into assetURL and assetVersion, then asks AssetBundleLoader for the named asset and applies it
 * to the matching component on the same object.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class ImageAssetArray : MonoBehaviour
{
	/// <summary>
	/// Picks the sprite bundle when spriteName is not found in ImageBundleManager. petskill1,
	/// petskill2, petskill4 and event1 have no branch in Awake, so for them the assetURL and
	/// assetVersion from the inspector are used unchanged.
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
		Bossmap
	}

	/// <summary>
	/// Defaults to arena, so an object that never sets it loads remote sprites from the arena
	/// bundle.
	/// </summary>
	public ImageBundle imageBundle = ImageBundle.arena;
	/// <summary>
	/// Name of the sprite to show. When non-empty it takes precedence over skeleton and audio
	/// loading. For the mine bundle, Awake rewrites it with a prefix.
	/// </summary>
	[SerializeField]
	private string spriteName;
	public string SpriteName
	{
		get
		{
			return spriteName;
		}
		set
		{
			spriteName = value;
		}
	}

	/// <summary>
	/// Bundle address passed to AssetBundleLoader. Awake overwrites it, together with assetVersion,
	/// for every enum value that has a branch, so inspector values matter only for values without
	/// one.
	/// </summary>
	public string assetURL;
	/// <summary>
	/// Bundle version paired with assetURL. It is read from the matching GameInformation field for
	/// each mapped enum value.
	/// </summary>
	public int assetVersion;
	/// <summary>
	/// Index into the sprite set loaded under spriteName on the bundle path: 0 takes the first
	/// sprite and 2 the third. It is not used when the sprite is found in ImageBundleManager.
	/// </summary>
	public int ArrayNumber = 0;

	/// <summary>
	/// Picks the skeleton data bundle. Every value here has a matching branch in Awake.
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
		GuildWar
	}

	public SkeletonDataAssetBundle skeletonDataAssetBundle = SkeletonDataAssetBundle.CharSel;
	/// <summary>
	/// Name of the SkeletonDataAsset to load. It is used only when spriteName is empty.
	/// </summary>
	[SerializeField]
	private string skeletonDataAssetName;
	public string SkeletondataAssetName
	{
		get
		{
			return skeletonDataAssetName;
		}
		set
		{
			skeletonDataAssetName = value;
		}
	}
	[SerializeField]
	private string animationPath;
	/// <summary>
	/// Animation set on the SkeletonAnimation after loading. When empty, the current animation is
	/// kept.
	/// </summary>
	[SerializeField]
	private string animationName;
	/// <summary>
	/// These three settings are copied into the SkeletonAnimation's loop and timeScale and the
	/// MeshRenderer's sortingOrder once the skeleton data is set up.
	/// </summary>
	[SerializeField]
	private bool animationLoop = false;
	[SerializeField]
	private float animationTimeScale = 1.0f;
	[SerializeField]
	private string uiAtlasName;
	[SerializeField]
	private int animationOrderInLayer = 1;

	/// <summary>
	/// Picks the audio bundle for audioClipName. It is used only when both spriteName and
	/// skeletonDataAssetName are empty.
	/// </summary>
	public enum AudioBundle
	{
		Bgm,
		Sfx
	}

	public AudioBundle audioBundle = AudioBundle.Bgm;
	/// <summary>
	/// Name of the clip loaded into this object's AudioSource.
	/// </summary>
	[SerializeField]
	private string audioClipName;
	
	
	/// <summary>
	/// Runs once when the object is created, before Start. It needs the AssetBundleLoader and
	/// ImageBundleManager instances to exist already. Every returned asset is used at once, so the
	/// named asset must be available when this runs.
	/// </summary>
	void Awake ()
	{
		// for sprite
		if (!string.IsNullOrEmpty(spriteName)){
			// Find returns the first loaded sprite whose name equals spriteName exactly (ordinal,
			// case-sensitive). A hit skips the bundle path entirely.
			if(ImageBundleManager.Instance.ImageAssets.Find(x => x.name.Equals(spriteName)) != null){
				// A UI Image is preferred over a SpriteRenderer, and with neither nothing is
				// assigned. Color is reset to white so the sprite shows untinted.
				if(GetComponent<UnityEngine.UI.Image>() != null){
					GetComponent<UnityEngine.UI.Image>().sprite = ImageBundleManager.Instance.ImageAssets.Find(x => x.name.Equals(spriteName));
					GetComponent<UnityEngine.UI.Image>().color = Color.white;
		}
				else if(GetComponent<SpriteRenderer>() != null){
					GetComponent<SpriteRenderer>().sprite = ImageBundleManager.Instance.ImageAssets.Find(x => x.name.Equals(spriteName));
					GetComponent<SpriteRenderer>().color = Color.white;
				}		
			}
			else{
				
			// Maps the enum to a bundle address and version. The chain stops at the first match.
			if (imageBundle == ImageBundle.arena) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/arenabundle";
				assetVersion = GameInformation.arenaBundleVersion;
			} else if (imageBundle == ImageBundle.background) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/backgroundbundle";
				assetVersion = GameInformation.backgroundBundleVersion;
			} else if (imageBundle == ImageBundle.bar) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/barbundle";
				assetVersion = GameInformation.barBundleVersion;
			} else if (imageBundle == ImageBundle.blacksmith) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/blacksmithbundle";
				assetVersion = GameInformation.blacksmithBundleVersion;
			} else if (imageBundle == ImageBundle.button) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle";
				assetVersion = GameInformation.buttonBundleVersion;
			} else if (imageBundle == ImageBundle.collection) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/collectionbundle";
				assetVersion = GameInformation.collectionBundleVersion;
			} else if (imageBundle == ImageBundle.companiondim) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/companiondimbundle";
				assetVersion = GameInformation.companiondimBundleVersion;
			} else if (imageBundle == ImageBundle.currency) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/currencybundle";
				assetVersion = GameInformation.currencyBundleVersion;
			} else if (imageBundle == ImageBundle.extras) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle";
				assetVersion = GameInformation.extrasBundleVersion;
			} else if (imageBundle == ImageBundle.forest) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/forestbundle";
				assetVersion = GameInformation.forestBundleVersion;
			} else if (imageBundle == ImageBundle.header) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/headerbundle";
				assetVersion = GameInformation.headerBundleVersion;
			} else if (imageBundle == ImageBundle.icon) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle";
				assetVersion = GameInformation.iconBundleVersion;
			} else if (imageBundle == ImageBundle.innerbackground) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle";
				assetVersion = GameInformation.innerBackgroundBundleVersion;
			} else if (imageBundle == ImageBundle.inventory) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/inventorybundle";
				assetVersion = GameInformation.inventoryBundleVersion;
			} else if (imageBundle == ImageBundle.itemmall) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle";
				assetVersion = GameInformation.itemMallBundleVersion;
			} else if (imageBundle == ImageBundle.loading) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/loadingbundle";
				assetVersion = GameInformation.loadingBundleVersion;
			} else if (imageBundle == ImageBundle.lobby) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle";
				assetVersion = GameInformation.lobbyBundleVersion;
			} else if (imageBundle == ImageBundle.peticon) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle";
				assetVersion = GameInformation.petIconBundleVersion;
			} else if (imageBundle == ImageBundle.pvp) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/pvpbundle";
				assetVersion = GameInformation.pvpBundleVersion;
			} else if (imageBundle == ImageBundle.skills) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle";
				assetVersion = GameInformation.skillsBundleVersion;
			} else if (imageBundle == ImageBundle.tutorial) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/tutorialbundle";
				assetVersion = GameInformation.tutorialBundleVersion;
			} else if (imageBundle == ImageBundle.worldmap) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle";
				assetVersion = GameInformation.worldmapBundleVersion;
			} else if (imageBundle == ImageBundle.petskill3) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/petskill1bundle";
				assetVersion = GameInformation.petSkill1BundleVersion;
			} else if (imageBundle == ImageBundle.material) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle";
				assetVersion = GameInformation.materialBundleVersion;
			} else if (imageBundle == ImageBundle.itemitem) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle";
				assetVersion = GameInformation.itemItemBundleVersion;
			} else if (imageBundle == ImageBundle.mine) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/mine";
				assetVersion = GameInformation.mineBundleVersion;
				// The sprite name gains a prefix chosen by ProductionManager.Jungle: "Rock"
				// becomes "Jungle Rock" when it is true and "Mine Rock" otherwise. The field
				// itself is changed, so the prefixed name is what the load below and any later
				// reader see.
				string var = string.Copy(spriteName);
				spriteName =  ProductionManager.Jungle ?  "Jungle " +  var : "Mine "+ var;
			} else if (imageBundle == ImageBundle.Bossmap) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/mapbossbundle";
				assetVersion = GameInformation.mapBossImageBundleVersion;
			}

			// Same component preference as above, but the sprite is the ArrayNumber-th entry of
			// the set loaded under spriteName.
			if(GetComponent<UnityEngine.UI.Image>() != null){
				GetComponent<UnityEngine.UI.Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSpriteArray(assetURL, assetVersion, spriteName)[ArrayNumber];
				GetComponent<UnityEngine.UI.Image>().color = Color.white;
			}
			else if(GetComponent<SpriteRenderer>() != null){
				GetComponent<SpriteRenderer>().sprite = AssetBundleLoader.Instance.GetAssetBundleSpriteArray(assetURL, assetVersion, spriteName)[ArrayNumber];
				GetComponent<SpriteRenderer>().color = Color.white;
			}

			}

		}
		// for skeletal animation
		else if(!string.IsNullOrEmpty(skeletonDataAssetName)) {
			// Maps the skeleton enum to a bundle address and version. The skeleton path needs a
			// SkeletonAnimation and a MeshRenderer on this object.
			if (skeletonDataAssetBundle == SkeletonDataAssetBundle.CharSel) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/charselskeletondataassetbundle";
				assetVersion = GameInformation.charSelSkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Lobby) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/lobbyskeletondataassetbundle";
				assetVersion = GameInformation.lobbySkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Forest) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle";
				assetVersion = GameInformation.forestSkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Companion1) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/companion1skeletondataassetbundle";
				assetVersion = GameInformation.companion1SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Monster1) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/monster1skeletondataassetbundle";
				assetVersion = GameInformation.monster1SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Monster2) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/monster2skeletondataassetbundle";
				assetVersion = GameInformation.monster2SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Monster3) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/monster3skeletondataassetbundle";
				assetVersion = GameInformation.monster3SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Monster4) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/monster4skeletondataassetbundle";
				assetVersion = GameInformation.monster4SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Monster5) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/monster5skeletondataassetbundle";
				assetVersion = GameInformation.monster5SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Monster6) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/monster6skeletondataassetbundle";
				assetVersion = GameInformation.monster6SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Monster7) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/monster7skeletondataassetbundle";
				assetVersion = GameInformation.monster7SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Monster8) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/monster8skeletondataassetbundle";
				assetVersion = GameInformation.monster8SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Bullet1) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/bullet1skeletondataassetbundle";
				assetVersion = GameInformation.bullet1SkeletonDataAssetnBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Extras) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/extrasskeletondataassetbundle";
				assetVersion = GameInformation.extrasSkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.CompanionHitEffect1) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/companionhiteffect1skeletondataassetbundle";
				assetVersion = GameInformation.companionHitEffect1SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.CompanionCutScene1) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/companioncutscene1skeletondataassetbundle";
				assetVersion = GameInformation.companionCutScene1SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.MapAnimation1To8) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/mapanimation1to8skeletondataassetbundle";
				assetVersion = GameInformation.mapAnimation1To8SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.Monster9) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/monster9skeletondataassetbundle";
				assetVersion = GameInformation.monster9SkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.MonsterBoss) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/monsterbossskeletondataassetbundle";
				assetVersion = GameInformation.monsterBossSkeletonDataAssetBundleVersion;
			} else if (skeletonDataAssetBundle == SkeletonDataAssetBundle.GuildWar)
            {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/guildwarsbundle";
				assetVersion = GameInformation.GuildWarBundleVersion;
			}
				
			/// characters cloned from prefab children are unable to share the same resource if it's instantiated
			/// but if not the resource will get corrupted when a character use special skills and another character uses normal attacks.
			/// the guaranteed way is to instantiate characters from collided playerprefabs before trying to modify its values.
			if(PhotonNetwork.connected){
				// Contains matches substrings, so any asset name holding one of these four gets a
				// private copy of the SkeletonDataAsset from Instantiate. All other names, and
				// every name when not connected, share the loaded asset.
				if (   skeletonDataAssetName.Contains ("LobbyMaleSwordsman") 
				    || skeletonDataAssetName.Contains ("LobbyFemaleSwordsman") 
				    || skeletonDataAssetName.Contains ("ForestMaleSwordsman") 
				    || skeletonDataAssetName.Contains ("ForestFemaleSwordsman")){
					GetComponent<SkeletonAnimation> ().skeletonDataAsset = Instantiate (AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset (assetURL, assetVersion, skeletonDataAssetName));
				}
				else{
					GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset (assetURL, assetVersion, skeletonDataAssetName);
				}
			}
			else{
				GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset (assetURL, assetVersion, skeletonDataAssetName);
			}

			// With more than one skin, the skin at index 1 (the one after the first) becomes the
			// initial skin. With a single skin, initialSkinName is left as it was.
			if(GetComponent<SkeletonAnimation>().Skeleton.data.Skins.Count > 1){
				GetComponent<SkeletonAnimation>().initialSkinName = GetComponent<SkeletonAnimation>().Skeleton.data.Skins.Items[1].Name;
			}
			// Called only after the data asset and the initial skin have been assigned above.
			GetComponent<SkeletonAnimation>().Initialize (false);

			// sharedMaterials are the material assets themselves, so setting the Spine/Skeleton
			// shader here changes it for every renderer that uses them. Null slots are skipped.
			// Shader.Find finds only shaders that are included in the build.
			foreach(Material materialCharacter in GetComponent<MeshRenderer>().sharedMaterials){
				if(materialCharacter != null){
					materialCharacter.shader = Shader.Find("Spine/Skeleton");
				}
			}

			// Inspector settings are applied after Initialize. loop defaults to false, timeScale
			// to 1.0 and sortingOrder to 1.
			GetComponent<SkeletonAnimation>().loop = animationLoop;
			GetComponent<SkeletonAnimation>().timeScale = animationTimeScale;
			GetComponent<MeshRenderer>().sortingOrder = animationOrderInLayer;

			// && binds tighter than ||, so each side checks the parent for null on its own.
			// Children of these two forest player clones stop here: they keep every setting above
			// but do not get animationName.
			if ( transform.parent != null && transform.parent.name.Equals("PlayerMaleForest(Clone)")
				|| transform.parent != null && transform.parent.name.Equals ("PlayerFemaleForest(Clone)")) {
				return;
			}
			
			if(!string.IsNullOrEmpty(animationName)){
				GetComponent<SkeletonAnimation>().AnimationName = animationName;
			}

		}
		// for audio
		else if(!string.IsNullOrEmpty(audioClipName)) {
			// Bgm and Sfx map to separate bundles. The clip is only assigned to this object's
			// AudioSource, not played.
			if (audioBundle == AudioBundle.Bgm) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/audiobgmbundle";
				assetVersion = GameInformation.audioBGMBundleVersion;
			} else if (audioBundle == AudioBundle.Sfx) {
				assetURL = "https://cdn.gameassets.example/DatabasePhp/AssetBundles/NewVer3/audiosfxbundle";
				assetVersion = GameInformation.audioSFXBundleVersion;
			}

			GetComponent<AudioSource>().clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip (assetURL, assetVersion, audioClipName);
		}
	}
}
