/*
 * Loads every costume set once from a JSON asset bundle and keeps each one as a CostumeData keyed
 * by set name. Init reads the CostumeList asset, then for each entry reads one asset per costume
 * type, runs SetData and stores the result.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class CostumeDataManager : Singleton<CostumeDataManager>
{
    public bool m_bInit = false;
    public Dictionary<string, CostumeData> m_dicCostumeData = new Dictionary<string, CostumeData>();

    private void AddData(string _strKey, CostumeData _pValue)
    {
        // Dictionary.Add throws if two sets share a name.
        m_dicCostumeData.Add(_strKey, _pValue);
    }
    public void Init()
    {
        if (m_bInit == true)
        {
            return;
        }
        // The flag is set before loading, so if loading throws, later calls return without
        // retrying.
        m_bInit = true;
        string[] ECostumeTypeName = { "_Shirts", "_Gloves", "_Pants", "_Boots", "_Weapon", "_Hair", "_Etc" };

        JSONNode jsonHero = AssetBundleLoader.Instance.GetAssetBundleSimpleJsonAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/jsonbundle", GameInformation.bundleVersion.Jsonassetbundle, "CostumeList");
        List<tagCostumeList> listtempData = JsonHelper_Costume.FromJson<tagCostumeList>(jsonHero.ToString_NoReplce());

        foreach (var item in listtempData)
        {
            CostumeData pData = new CostumeData();
            pData.Init();
            // For a set named A, the assets read are A_Shirts, A_Gloves and so on. The suffix
            // order must match the slot order built by CostumeData.Init.
            for(int j =0;j< ECostumeTypeName.Length;j++)
            {
                JSONNode jsonHeroData = AssetBundleLoader.Instance.GetAssetBundleSimpleJsonAsset("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/jsonbundle", GameInformation.bundleVersion.Jsonassetbundle, item.name+ ECostumeTypeName[j]);
                List<tagCostumeData> listtempDatadata = JsonHelper_Costume.FromJson<tagCostumeData>(jsonHeroData.ToString_NoReplce());
                pData.m_listlistData[j] = listtempDatadata;
            }
            pData.SetData();
            
            AddData(item.name, pData);
        }
    }
    public CostumeData GetData(string _strKey)
    {
        // Throws KeyNotFoundException for a name that was not loaded.
        return m_dicCostumeData[_strKey];
    }
}
