/*
 * Pool of damage-number UI objects. Create instantiates a fixed number of copies of the DamageText
 * UI prefab, hides them under a new group object and caches each copy's EnemyShowText in
 * m_arrTarget at the same index. NewItem shows the first hidden copy at a position, colors its
 * counter red, starts its animation and writes the number or text. A hidden copy is a free slot;
 * only ClearItem hides copies in this class. When all copies are shown, NewItem returns null.
 */
using UnityEngine;
using UnityEngine.UI;

public class MemoryPool_DamageText : MemoryPool<MemoryPool_DamageText, EnemyShowText>
{
    public GameObject[] m_arrDamageText;
    /// <summary>
    /// Runs alongside m_arrDamageText by index; Create fills it with null and RemoveItem sets
    /// hidden slots back to null, and nothing else here writes to it.
    /// </summary>
    public GameObject[] m_pCheckDamageText;

    void OnDestroy()
    {
        ClearItem();
    }
    /// <summary>
    /// Destroys only the copies and drops their array; m_arrTarget and m_pCheckDamageText keep
    /// their old references.
    /// </summary>
    public override void Dispose()
    {
        int nLength;

        if (m_arrDamageText == null)
            return;

        nLength = m_arrDamageText.Length;
        for (int i = 0; i < nLength; i++)
        {
            Destroy(m_arrDamageText[i]);
        }
        m_arrDamageText = null;
    }

    public void Create(int _nCount, string _strPoolName)
    {
        GameObject pMemoryPoolGroup;

        // Disposing first lets Create be called again to rebuild the pool; each call also makes a
        // new group object, e.g. "Hits" gives "Hits_Group".
        Dispose();

        m_arrDamageText = new GameObject[_nCount];
        m_arrTarget = new EnemyShowText[_nCount];
        m_pCheckDamageText = new GameObject[_nCount];

        pMemoryPoolGroup = new GameObject(_strPoolName + "_Group");
        for (int i = 0; i < _nCount; i++)
        {
            m_arrDamageText[i] = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab(AssetBundleLoader.uiPrefabBundleLink, GameInformation.uiPrefabBundleVersion, "DamageText"));
            m_arrTarget[i] = m_arrDamageText[i].GetComponent<EnemyShowText>();
            // Starting hidden matters because activeSelf false is what NewItem treats as free.
            m_arrDamageText[i].SetActive(false);
            m_arrDamageText[i].transform.SetParent(pMemoryPoolGroup.transform);
            m_pCheckDamageText[i] = null;
        }
    }
    /// <summary>
    /// First-fit search from index 0: with slots 0 and 1 shown and 2 hidden, slot 2 is used; a null
    /// return means every slot is busy.
    /// </summary>
    public GameObject NewItem(Vector3 v3Pos, int totalEnemyDamage)
    {
        int nLength;

        if (m_arrDamageText == null)
            return null;

        nLength = m_arrDamageText.Length;
        for (int i = 0; i < nLength; i++)
        {
            if (m_arrDamageText[i].activeSelf == false)
            {
                m_arrDamageText[i].SetActive(true);
                m_arrDamageText[i].transform.position = v3Pos;
                m_arrTarget[i].DamageCounter.color = Color.red;
                m_arrTarget[i].DamagePlayAnim(45, 0);
                m_arrTarget[i].DamageCounter.text = totalEnemyDamage.ToString();
                return m_arrDamageText[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Same steps as the int overload, but the string is written as given, for text that is not a
    /// number.
    /// </summary>
    public GameObject NewItem(Vector3 v3Pos, string dodgeEnemyDamage)
    {
        int nLength;

        if (m_arrDamageText == null)
            return null;

        nLength = m_arrDamageText.Length;
        for (int i = 0; i < nLength; i++)
        {
            if (m_arrDamageText[i].activeSelf == false)
            {
                m_arrDamageText[i].SetActive(true);
                m_arrDamageText[i].transform.position = v3Pos;
                m_arrTarget[i].DamageCounter.color = Color.red;
                m_arrTarget[i].DamagePlayAnim(45, 0);
                m_arrTarget[i].DamageCounter.text = dodgeEnemyDamage;
                return m_arrDamageText[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Only resets tracking entries for hidden copies; it hides nothing.
    /// </summary>
    public void RemoveItem()
    {
        int nLength;

        if (m_arrDamageText == null)
            return;

        nLength = m_arrDamageText.Length;
        for (int i = 0; i < nLength; i++)
        {
            if (m_arrDamageText[i].activeSelf == false)
            {
                m_pCheckDamageText[i] = null;
            }
        }
    }

    /// <summary>
    /// Hides every shown copy without destroying it so the pool can be reused; null entries,
    /// including destroyed objects under Unity's comparison, are skipped.
    /// </summary>
    public void ClearItem()
    {
        int nLength;

        if (m_arrDamageText == null)
            return;

        nLength = m_arrDamageText.Length;
        for (int i = 0; i < nLength; i++)
        {
            GameObject obj;

            obj = m_arrDamageText[i];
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
