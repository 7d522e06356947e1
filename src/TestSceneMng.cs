/*
 * Tears down references before a scene change and then loads the named scene. It runs in a fixed
 * order: first it clears the skeleton and data asset of every SkeletonAnimation, the sprite of
 * every Image and the main texture of every loaded Material. Then it unloads unused assets, forces
 * a garbage collection and loads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
public static class TestSceneMng
{
    public static void NextScene(string sceneName)
    {
        SkeletonAnimation[] anim = GameObject.FindObjectsOfType<SkeletonAnimation>();
        for (int anims = 0; anims < anim.Length; anims++)
        {
            anim[anims].skeleton = null;
            anim[anims].skeletonDataAsset = null;
        }
        Image[] img = GameObject.FindObjectsOfType<Image>();
        foreach (Image img2 in img)
        {
            img2.sprite = null;
        }
        Material[] mat = GameObject.FindObjectsOfType<Material>();
        for (int mats = 0; mats < mat.Length; mats++)
        {
            // Each material is handled inside an empty catch, so a failure on one material is
            // ignored and the loop goes on to the next.
            try
            {
                if (mat[mats].mainTexture != null)
                {
                    mat[mats].mainTexture = null;
                }
                mat[mats] = null;
            }
            catch { }
        }
        // This runs only after the references above are cleared, so that the sprites, textures and
        // skeleton data they pointed to can be unloaded before the next scene loads.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
