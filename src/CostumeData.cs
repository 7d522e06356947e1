/*
 * Holds the costume lists for one costume set, one list per costume type. Init must run first to
 * add one empty slot per type. A loader then fills the slots by index, and SetData moves each slot
 * into its named list and empties the slot list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostumeData
{
    public List<List<tagCostumeData>> m_listlistData = new List<List<tagCostumeData>>();

    public List<tagCostumeData> m_listShirts = new List<tagCostumeData>();
    public List<tagCostumeData> m_listGloves = new List<tagCostumeData>();
    public List<tagCostumeData> m_listPants = new List<tagCostumeData>();
    public List<tagCostumeData> m_listBoots = new List<tagCostumeData>();
    public List<tagCostumeData> m_listWeapon = new List<tagCostumeData>();
    public List<tagCostumeData> m_listHair = new List<tagCostumeData>();
    public List<tagCostumeData> m_listEtc = new List<tagCostumeData>();

    


    public void Init()
    {
        // Adds one empty list for each type from SHIRTS up to but not including END. Writing to a
        // slot before this runs throws an out-of-range error.
        for (JsonHelper_Costume.ECostumeType etype = JsonHelper_Costume.ECostumeType.SHIRTS; etype < JsonHelper_Costume.ECostumeType.END; etype++)
        {
            m_listlistData.Add(new List<tagCostumeData>());
        }
    }
    public void SetData()
    {
        // A slot whose index matches no case is dropped.
        for (int i=0;i< m_listlistData.Count && m_listlistData.Count >0;i++)
        {
            switch (i)
            {
                case (int)JsonHelper_Costume.ECostumeType.SHIRTS:
                    m_listShirts = m_listlistData[i];
                    break;
                case (int)JsonHelper_Costume.ECostumeType.GLOVES:
                    m_listGloves = m_listlistData[i];
                    break;
                case (int)JsonHelper_Costume.ECostumeType.PANTS:
                    m_listPants = m_listlistData[i];
                    break;
                case (int)JsonHelper_Costume.ECostumeType.BOOTS:
                    m_listBoots = m_listlistData[i];
                    break;
                case (int)JsonHelper_Costume.ECostumeType.WEAPON:
                    m_listWeapon = m_listlistData[i];
                    break;
                case (int)JsonHelper_Costume.ECostumeType.HAIR:
                    m_listHair = m_listlistData[i];
                    break;
                case (int)JsonHelper_Costume.ECostumeType.ETC:
                    m_listEtc = m_listlistData[i];
                    break;
            }
        }
        // Clear removes only the slot references, so the named lists keep their items. Init must
        // run again before the slots are reused.
        m_listlistData.Clear();
    }
}
