/*
 * Plays a frame-by-frame sprite animation loaded from an asset bundle and restarts it each time
 * the object is enabled. With AnimationLoop set it cycles; otherwise it plays once and deactivates
 * the object.
 */
using UnityEngine;
using System.Collections;


public class IntroSprite : MonoBehaviour
{
    protected SpriteRenderer renderer;
    public Sprite[] sprites;

    public string SpriteName;

    public bool AnimationLoop;

    protected WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

    void Awake()
    {
        renderer = GetComponent<SpriteRenderer>();

        // Sprites are fetched once, by SpriteName and the intro bundle version, so changing
        // SpriteName after Awake has no effect.
        sprites = AssetBundleLoader.Instance.GetAssetBundleSpriteArray
                            ("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/introbundle", GameInformation.IntroSceneBundleVersion, SpriteName);
    }

    void Start()
    {
    }

    void OnEnable()
    {
        StartCoroutine(AnimationTest());
    }

    IEnumerator AnimationTest()
    {
        int index = 0;

        while (gameObject.activeSelf)
        {
            renderer.sprite = sprites[index++];

            // The last five sprites are never shown: with 20 sprites, frames 0 to 14 play, then
            // index reaches 15 and either wraps to 0 or stops.
            if (index >= sprites.Length - (5))
            {
                if (AnimationLoop == true)
                {
                    index = 0;
                }
                else
                {
                    index = Mathf.RoundToInt(sprites.Length*0.8f) < 0 ? 0 : Mathf.RoundToInt(sprites.Length*0.8f);
                    break;
                }

                yield return waitForEndOfFrame;
            }

            yield return new WaitForSeconds(0.1f);
        }

        gameObject.SetActive(false);
    }
}
