/*
 * Pool of Spine hit effects built from the HitEffects2 animation prefab. Create fills three arrays
 * indexed alike (objects, their SkeletonAnimation in m_arrTarget, their HitEffectsTimer) and
 * parents the objects under pMemoryPoolGroup. NewItem shows the first hidden object, places it
 * relative to a character, plays "Hit Effects 1" with optional horizontal flip and schedules
 * RemoveItem two seconds later. RemoveItem and ClearItem both hide every shown effect, not just
 * one.
 */
using UnityEngine;
using Spine.Unity;

public class MemoryPool_HitEffects : MemoryPool<MemoryPool_HitEffects, SkeletonAnimation>
{
    public GameObject[] m_arrHitEffects;
    public HitEffectsTimer[] m_arrHitEffectsTimer;
    public GameObject pMemoryPoolGroup;

    /// <summary>
    /// Hides the effects and drops the array references; unlike Dispose it does not destroy the
    /// instances.
    /// </summary>
    void OnDestroy()
    {
        ClearItem();
        m_arrHitEffects = null;
        m_arrHitEffectsTimer = null;
    }
    public override void Dispose()
    {
        int nLength;

        if (m_arrHitEffects == null)
            return;

        nLength = m_arrHitEffects.Length;
        for (int i = 0; i < nLength; i++)
        {
            Destroy(m_arrHitEffects[i]);
        }
        m_arrHitEffects = null;
    }

    public void Create(int _nCount, string _strPoolName)
    {
        Dispose();

        m_arrHitEffects = new GameObject[_nCount];
        m_arrTarget = new SkeletonAnimation[_nCount];
        m_arrHitEffectsTimer = new HitEffectsTimer[_nCount];
        pMemoryPoolGroup = new GameObject(_strPoolName + "_Group");

        for (int i = 0; i < _nCount; i++)
        {
            m_arrHitEffects[i] = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(AssetBundleLoader.animationPrefabBundleLink, GameInformation.animationPrefabBundleVersion, "HitEffects2"));
            // Hidden before its components are read; GetComponent still finds components on
            // inactive objects.
            m_arrHitEffects[i].SetActive(false);
            m_arrTarget[i] = m_arrHitEffects[i].GetComponent<SkeletonAnimation>();
            m_arrHitEffectsTimer[i] = m_arrHitEffects[i].GetComponent<HitEffectsTimer>();
            m_arrHitEffects[i].transform.parent = pMemoryPoolGroup.transform;
        }
    }

    public GameObject NewItem(GameObject character, Vector3 position, bool flipX)
    {
        int nLength;

        if (m_arrHitEffects == null)
            return null;

        nLength = m_arrHitEffects.Length;
        for (int i = 0; i < nLength; i++)
        {
            if (m_arrHitEffects[i].activeSelf == false)
            {
                m_arrHitEffects[i].SetActive(true);
                // The character is a parent only long enough to apply localPosition in its space;
                // the Transform.parent setter keeps world position, so after re-parenting to the
                // group the effect stays put but no longer follows the character.
                m_arrHitEffects[i].transform.parent = character.transform;
                m_arrHitEffects[i].transform.localPosition = position;
                m_arrTarget[i].AnimationName = "Hit Effects 1";
                m_arrTarget[i].skeleton.FlipX = flipX;
                m_arrHitEffectsTimer[i].fromHitEffect2 = true;
                m_arrHitEffectsTimer[i].HitEffect2Anim("Hit Effects 1");
                m_arrHitEffects[i].transform.parent = pMemoryPoolGroup.transform;
                // Invoke by method name: two seconds later RemoveItem hides every active effect,
                // including newer ones, e.g. effects spawned at 0 s and 1.5 s both vanish at 2.0
                // s.
                Invoke("RemoveItem", 2.0f);
                return m_arrHitEffects[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Hides all shown effects at once; this is the method the delayed Invoke calls.
    /// </summary>
    public void RemoveItem()
    {
        int nLength;

        if (m_arrHitEffects == null)
            return;

        nLength = m_arrHitEffects.Length;
        for (int i = 0; i < nLength; i++)
        {
            if (m_arrHitEffects[i].activeSelf == true)
            {
                m_arrHitEffects[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same result as RemoveItem but also skips null entries.
    /// </summary>
    public void ClearItem()
    {
        int nLength;

        if (m_arrHitEffects == null)
            return;

        nLength = m_arrHitEffects.Length;
        for (int i = 0; i < nLength; i++)
        {
            GameObject obj;

            obj = m_arrHitEffects[i];
            if (obj != null)
            {
                if (obj.activeSelf == true)
                {
                    obj.SetActive(false);
                }
            }
        }
    }

}
