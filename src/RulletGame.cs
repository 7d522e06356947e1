/*
 * Drives a roulette-style light chase over twelve slot children. Start gives each slot a gem icon,
 * a white tint, its own sorting canvas and a highlight at scale 180, and wires a nested button to
 * RulletStart. Each run disables every button in buttonGroup, lights the slots one after another
 * for six laps with shrinking delays, and then re-enables the buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RulletGame : MonoBehaviour
{
    [SerializeField]
    private GameObject RulletSlotList;
    
    [SerializeField]
    private Button[] buttonGroup;
   
    private void Start()
    {

        for (int i = 0; i < RulletSlotList.transform.childCount; i++)
        {
            RulletSlotList.transform.GetChild(i).GetChild(1).GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(Net.DBURL + "AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, "Gem");
            RulletSlotList.transform.GetChild(i).GetChild(1).GetChild(0).GetComponent<Image>().color = Color.white;
            RulletSlotList.transform.GetChild(i).GetChild(1).GetComponent<Canvas>().overrideSorting = true;
            RulletSlotList.transform.GetChild(i).GetChild(0).transform.localScale = new Vector2(180, 180);
        }
      
        // The start button is found by the fixed child path 0/1/2 under this object, so the
        // hierarchy must keep that shape.
        this.gameObject.transform.GetChild(0).GetChild(1).GetChild(2).GetComponent<Button>().onClick.AddListener(RulletStart);
    }

    void RulletStart()
    {
        StartCoroutine(RulletSpeedAcceleration());
    }

    IEnumerator RulletSpeedAcceleration()
    {
        buttonSetup(false);
        float fTime = 1;

        // The 72 steps make six laps of 12. The delay starts at 1 s and is multiplied by 0.9 each
        // step while above 0.05: 0.9, 0.81, and so on, until step 28 sets it to about 0.047 s,
        // where it stays.
        for (int i = 0; i < 12 * 6; i++)
        {
            if (fTime > 0.05f)
            {
                fTime *= 0.9f;
            }
                      
            // Slot i % 12 needs at least twelve children under RulletSlotList. Each slot's first
            // child is the highlight, on during the wait and off afterwards.
            RulletSlotList.transform.GetChild(i % 12).GetChild(0).gameObject.SetActive(true);
            yield return new WaitForSeconds(fTime);
            RulletSlotList.transform.GetChild(i % 12).GetChild(0).gameObject.SetActive(false);
        }

        buttonSetup(true);
    }

    void buttonSetup(bool bButton)
    {
        for (int i=0;i< buttonGroup.Length;i++)
        {
            // Disabling the Button component makes clicks on these buttons do nothing while the
            // chase runs.
            buttonGroup[i].enabled = bButton;
        }
    }
  
}
