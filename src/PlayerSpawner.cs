/*
 * Spawns the local player avatar once when the scene loads. Awake picks a prefab from an asset
 * bundle by character (0 male, otherwise female) and by scene, places it under the spawner's
 * parent, sets its scale and x position, dresses it, and snaps the main camera to it. Equipment is
 * applied through one MeshPartsChanger to the SkeletonAnimation on the prefab's first child. It
 * uses slot, attachment and region names from freshly created name tables and atlases held in
 * GameInformation.
 */
using UnityEngine;
using PRODUCTION;
using Spine.Unity;

public class PlayerSpawner : MonoBehaviour
{
    void Awake() {
        // These helpers are created once here and shared by every ChangeEquipment call below.
        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
        SlotNames slotNames = new SlotNames();
        AttachmentNames attachmentNames = new AttachmentNames();
        RegionNames regionNames = new RegionNames();

        if (GameInformation.CharacterPlayer == 0) {
            GameObject player = null;
            // Only Mine, Lobby and Forest select a prefab; in any other scene, player stays null.
            if (GameInformation.SceneName == "Mine") {
                // Instantiated at the spawner's world position with no rotation.
                player = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerMaleMine"), transform.position, Quaternion.identity);
            }
            else if (GameInformation.SceneName == "Lobby") {
                player = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerMaleLobby"), transform.position, Quaternion.identity);
            }
            else if (GameInformation.SceneName == "Forest") {
                player = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerMaleForest"), transform.position, Quaternion.identity);
            }
            // Reparenting keeps the world position, so the avatar shares the spawner's local space
            // and the x set next is in that space.
            player.transform.parent = transform.parent;
            // Coming from character select with the equipment tutorial done, the avatar starts at
            // the spawner's local x; otherwise it starts at local x 25.5. In both cases y and z
            // keep the prefab's values.
            if (timerLoadingScreen.FromCharSelToLobby && GameInformation.IsUpgradeEquipmentTutorialDone) {
                player.transform.localPosition = new Vector3(transform.localPosition.x, player.transform.localPosition.y, player.transform.localPosition.z);
                // The flag is cleared only on entering Forest, so Lobby and Mine spawns keep using
                // the spawner position until then.
                if (GameInformation.SceneName == "Forest")
                    timerLoadingScreen.FromCharSelToLobby = false;
            }
            else
                player.transform.localPosition = new Vector3(25.5f, player.transform.localPosition.y, player.transform.localPosition.z);
            player.transform.localScale = new Vector3(.9f, .86f, 1f);

            if (GameInformation.CharacterPlayer == 0) {
                // Each call swaps one male slot (shirt, shorts, gloves, boots, sword) to the atlas
                // stored in GameInformation, passing this component as the last argument.
                meshPartsChanger.ChangeEquipment(player.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
                meshPartsChanger.ChangeEquipment(player.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
                meshPartsChanger.ChangeEquipment(player.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
                meshPartsChanger.ChangeEquipment(player.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            }
            // Snaps only x and keeps the camera's height and depth, so the first frame is already
            // centred on the avatar.
            Camera.main.transform.position = new Vector3(player.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
        else {
            GameObject player = null;
            if (GameInformation.SceneName == "Mine") {
                player = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerFemaleMine"), transform.position, Quaternion.identity);
            }
            else if (GameInformation.SceneName == "Lobby") {
                player = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerFemaleLobby"), transform.position, Quaternion.identity);
            }
            else if (GameInformation.SceneName == "Forest") {
                player = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "PlayerFemaleForest"), transform.position, Quaternion.identity);
            }
            player.transform.parent = transform.parent;
            // The female branch dresses before scaling and positioning. It uses the female shirt,
            // shorts and boots slots and the shared gloves and sword slots.
            meshPartsChanger.ChangeEquipment(player.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
            meshPartsChanger.ChangeEquipment(player.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
            meshPartsChanger.ChangeEquipment(player.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(player.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
            meshPartsChanger.ChangeEquipment(player.transform.GetChild(0).GetComponent<SkeletonAnimation>(), slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            player.transform.localScale = new Vector3(.9f, .86f, 1f);
            // Same start-position rule as the male branch, including clearing the flag only in
            // Forest.
            if (timerLoadingScreen.FromCharSelToLobby && GameInformation.IsUpgradeEquipmentTutorialDone) {
                player.transform.localPosition = new Vector3(transform.localPosition.x, player.transform.localPosition.y, player.transform.localPosition.z);
                if (GameInformation.SceneName == "Forest")
                    timerLoadingScreen.FromCharSelToLobby = false;
            }
            else
                player.transform.localPosition = new Vector3(25.5f, player.transform.localPosition.y, player.transform.localPosition.z);
            Camera.main.transform.position = new Vector3(player.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
    }
}
