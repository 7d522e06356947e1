/*
 * Sizes a guild member list and fills it with slot objects when the screen wakes, then handles
 * leaving the screen. Awake fixes the member count and runs the setup: the slot container is
 * resized from the grid cell height, the second child is cloned until there are enough slots,
 * every child is cached in an array, and slots past the member count are hidden. Going back plays
 * a tap sound and re-shows the lobby HUD when that screen is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildManageScreen : ActiveScreen {

    [SerializeField]
    private GameObject info_members_slot_root;

    private GameObject[] info_members_slots;

    private int guild_members_num;

    void Awake()
    {
        guild_members_num = 100;
        Init();
    }

    private void Init()
    {
        InitGuildMemberSlots();
    }

    private void InitGuildMemberSlots()
    {
        // Child index 1 is the template for every added slot, so the root needs at least two
        // children.
        var copy_slot = info_members_slot_root.transform.GetChild(1);
        var grid_group = info_members_slot_root.GetComponent<GridLayoutGroup>();
        var slot_root_rt = info_members_slot_root.GetComponent<RectTransform>();
        // Integer division: with 100 members the extra height is 100 + 4 = 104, and a count of
        // zero would throw here.
        var add = 100 + 400 / guild_members_num;
        slot_root_rt.sizeDelta = new Vector2(slot_root_rt.rect.width, add + grid_group.cellSize.y * guild_members_num);
        slot_root_rt.localPosition = new Vector3(slot_root_rt.localPosition.x, -slot_root_rt.rect.height / 2f, slot_root_rt.localPosition.z);

        if (guild_members_num > info_members_slot_root.transform.childCount)
        {
            info_members_slots = new GameObject[guild_members_num];
            var restMembers = guild_members_num - info_members_slot_root.transform.childCount;
            for (var i = 0; i < restMembers; i++)
            {
                var copyObj = Instantiate(copy_slot.gameObject, info_members_slot_root.transform, false);
                copyObj.transform.SetAsLastSibling();
            }
        }
        else
        {
            info_members_slots = new GameObject[info_members_slot_root.transform.childCount];
        }
        // When children outnumber members, the array keeps every child, and SetActiveMemberSlots
        // hides the extras.
        for (var i = 0; i < info_members_slots.Length; i++)
        {
            info_members_slots[i] = info_members_slot_root.transform.GetChild(i).gameObject;
        }
        SetActiveMemberSlots();
    }
    
    private void SetActiveMemberSlots() {
        for (var i = 0; i < info_members_slots.Length; i++) {
            info_members_slots[i].SetActive(i < guild_members_num);
        }
    }

    public override void Show()
    {
        base.Show();
    }

    public override void OnBack()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        var lobbyScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (lobbyScreen != null)
        {
            lobbyScreen.HudContainer.gameObject.SetActive(true);
        }
        base.OnBack();
    }
}
