/*
 * Shows the party's members in a fixed list of PartySlot children, along with the gold and
 * experience bonus for the party size. DataUpdate rebuilds every slot from the parallel
 * GameInformation member lists. PartySlotUpdate refreshes one slot's bars from a PartyMember's
 * live values. A button toggles the member group and moves and flips that button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartyView : MonoBehaviour
{
    public GameObject PartyViewButton;
    public GameObject PartyViewGroup;
    public List<PartySlot> partySlots;
    private bool OpenLeftPartyView = true;
    /// <summary>
    /// Indexed by member count minus one, so these tables cover one to four members. One member
    /// gives 15% gold and 5% exp, and four give 70% and 20%.
    /// </summary>
    private readonly int[] BonusGold = { 15, 30, 50, 70 };
    private readonly int[] BonusExp = { 5, 10, 15, 20 };
    private readonly Vector3 OpenPos = new Vector3(-357.4f, 109f, 0f);
    private readonly Vector3 ClosePos = new Vector3(-601f, 109f, 0f);
    private Quaternion quaternion = new Quaternion();
    [SerializeField] private Text ExpBonusLabel;
    [SerializeField] private Text GoldBonusLabel;

    void Start()
    {
        OpenLeftPartyView = true;
        // A 180° z rotation marks the open state; Quaternion.identity marks the closed one.
        quaternion.eulerAngles = new Vector3(0f, 0f, 180f);
        PartyViewButton.transform.rotation = quaternion;
        // Every child BoxCollider2D starts disabled.
        foreach (BoxCollider2D collider in GetComponentsInChildren<BoxCollider2D>())
        {
			collider.enabled = false;
        }
    }

    public void DataUpdate()
    {
        // All slots are hidden first, so slots beyond the current member count stay hidden after a
        // member leaves.
        partySlots.ForEach(x => x.gameObject.SetActive(false));

        // Slot i shows member i; partySlots needs at least as many entries as there are members.
        for (int i = 0; i < GameInformation.partyMembersName.Count; i++)
        {
            partySlots[i].gameObject.SetActive(true);
            partySlots[i].PlayerName = GameInformation.partyMembersName[i];
            // The member lists hold strings, and int.Parse throws if an entry isn't numeric.
            partySlots[i].PlayerLevel = int.Parse(GameInformation.partyMembersLevel[i]);
            partySlots[i].PlayerMaxHp = int.Parse(GameInformation.partyMembersHP[i]);
            partySlots[i].PlayerMaxMp = int.Parse(GameInformation.partyMembersMP[i]);
            partySlots[i].InitText();
        }

        GoldBonusLabel.text = $"{BonusGold[GameInformation.partyMembersName.Count - 1]}%";
        ExpBonusLabel.text = $"{BonusExp[GameInformation.partyMembersName.Count - 1]}%";
    }

    public void PartySlotUpdate(int _index, PartyMember _partyMember)
    {
        // Fill is current over max, so 50 of 200 HP gives a 0.25 bar.
        float hp_amount = _partyMember.m_curHP / _partyMember.m_maxHP;
        float mp_amount = _partyMember.m_curMP / _partyMember.m_maxMP;

        partySlots[_index].PlayerLevel = int.Parse(GameInformation.partyMembersLevel[_index]);
        partySlots[_index].PlayerMaxHp = (int)_partyMember.m_maxHP;
        partySlots[_index].PlayerMaxMp = (int)_partyMember.m_maxMP;
        partySlots[_index].HpFillAmount(hp_amount);
        partySlots[_index].MpFillAmount(mp_amount);
    }

    public void OnPartyLeftViewButtonClick()
    {
        // Because Start sets the view open, the first click closes it.
        OpenLeftPartyView = !OpenLeftPartyView;

        if (OpenLeftPartyView)
        {
            PartyViewButton.transform.localPosition = OpenPos;
            PartyViewButton.transform.rotation = quaternion;
            PartyViewGroup.gameObject.SetActive(true);
        }
        else
        {
            PartyViewButton.transform.localPosition = ClosePos;
            PartyViewButton.transform.rotation = Quaternion.identity;
            PartyViewGroup.gameObject.SetActive(false);
        }
    }

    public void OnPartyScreenOpen()
    {
        UIScreenManager.Instance.Show("Partymanagement");
    }
}
