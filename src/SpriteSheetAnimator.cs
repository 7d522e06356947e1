/*
 * Plays a start sprite sequence once and, when an end sequence name is set, chains that sequence
 * after it. Both arrays are loaded by name in Start, so StartAnimation has to be called after
 * Start has run.
 */
using System.Collections;
using UnityEngine;



public class SpriteSheetAnimator : MonoBehaviour
{
    [Space(20)]
    [Header("SpriteSheetAnimator")]
    public string SpriteName;
    public string SpriteEndName;
    SpriteRenderer spriteRenderer;
    Sprite[] spritesStart;
    Sprite[] spritesEnd;
    WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

    private void Start()
    {
        spriteRenderer = transform.GetComponent<SpriteRenderer>();
        spritesStart = AssetBundleLoader.Instance.GetAssetBundleSpriteArray("https://assets.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/spritesheet",
            GameInformation.SpriteSheetBundleVersion, SpriteName);
        // An empty SpriteEndName leaves spritesEnd null, so playback stops on the last start
        // sprite.
        if (!string.IsNullOrEmpty(SpriteEndName))
        {
            spritesEnd = AssetBundleLoader.Instance.GetAssetBundleSpriteArray("https://assets.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/spritesheet",
            GameInformation.SpriteSheetBundleVersion, SpriteEndName);
        }
    }

    public void StartAnimation()
    {
        StartCoroutine(SpriteAnimationToFrame(spritesStart, false));
    }

    public IEnumerator SpriteAnimationToFrame(Sprite[] sprites, bool end)
    {
        int index = 0;
        while (gameObject.activeSelf)
        {
            spriteRenderer.sprite = sprites[index];
            // On the last start sprite the end sequence begins at once, so its first sprite
            // replaces the last start sprite within the same frame; a one-sprite array ends right
            // after showing it.
            if (index + 1 >= sprites.Length)
            {
                if (!end && spritesEnd != null)
                {
                    StartCoroutine(SpriteAnimationToFrame(spritesEnd, true));
                    yield break;
                }
                else
                {
                    yield break;
                }
            }
            yield return waitForEndOfFrame;
            // The index goes up after each wait, so the next frame is shown.
            index++;
        }
    }
}
