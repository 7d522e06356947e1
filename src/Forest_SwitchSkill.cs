/*
 * Flips the four skill buttons between two pages of equipped skills. Each click hides all four
 * cooldown overlays and blanks every normal and pressed sprite. It then fills the buttons from
 * slots 4 to 7 or slots 0 to 3 of SkillsDataHandler.Instance.EquippedSkillsSlotList, alternating
 * on isFirstSet.
 */
using UnityEngine;

public class Forest_SwitchSkill : MonoBehaviour
{
    #region variable
    [SerializeField] private GameObject cooldownSkill1;
    [SerializeField] private GameObject cooldownSkill2;
    [SerializeField] private GameObject cooldownSkill3;
    [SerializeField] private GameObject cooldownSkill4;

    /// <summary>
    /// false means the first page is showing, so the first click moves to slots 4 to 7.
    /// </summary>
    private bool isFirstSet = false;
    private int numberEquipSkill = 0;
    [SerializeField]
    private UISprite[] normalImage = new UISprite[4]; 
    [SerializeField]
    private UISprite[] pressImage = new UISprite[4];

    #endregion



    #region button
    public void OnClickSwitchSkill()
    {
        //스킬 리셋 해주기
        cooldownSkill1.gameObject.SetActive(false);
        cooldownSkill2.gameObject.SetActive(false);
        cooldownSkill3.gameObject.SetActive(false);
        cooldownSkill4.gameObject.SetActive(false);


        // Blanking first means a slot that is not EQUIPPED shows "blank big" instead of a skill
        // name left over from the other page.
        for (int i = 0; i < 4; i++)
        {
            normalImage[i].spriteName = "blank big";
            pressImage[i].spriteName = "blank big";
        }

        //스킬바 페이지를 넘겨주는 문
        //false : 원래 스킬 바
        //true : 넘넘어가는 스킬 바
        if (isFirstSet == true)
        {
            // j walks list indices while i picks the button; on this page, buttons 0 to 3 read
            // slots 0 to 3.
            int j = 0;
            for (int i = 0; i < 4; i++)
            {
                //현재 슬롯 방어
                if (SkillsDataHandler.Instance.EquippedSkillsSlotList[j].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
                {
                    normalImage[i].spriteName = SkillsDataHandler.Instance.EquippedSkillsSlotList[j].SkillItemData.skillName;
                    pressImage[i].spriteName = SkillsDataHandler.Instance.EquippedSkillsSlotList[j].SkillItemData.skillName;
                }
                j = j + 1;
            }
            isFirstSet = false;
        }
        else
        {
            // Starting j at 4 maps button 0 to slot 4 and button 3 to slot 7, so the list needs at
            // least eight entries.
            int j = 4;
            for (int i = 0; i < 4; i++)
            {
                //추가 슬롯 확인
                if (SkillsDataHandler.Instance.EquippedSkillsSlotList[j].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
                {
                    normalImage[i].spriteName = SkillsDataHandler.Instance.EquippedSkillsSlotList[j].SkillItemData.skillName;
                    pressImage[i].spriteName = SkillsDataHandler.Instance.EquippedSkillsSlotList[j].SkillItemData.skillName;
                }
                j = j + 1;
            }
            isFirstSet = true;
        }
    }
    #endregion
}
