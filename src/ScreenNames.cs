/*
 * Holds the fixed names of the game's UI panels as string constants grouped by feature, plus a
 * small serializable helper that drives a pair of horizontally filled bar images. ScreenNames has
 * no logic. Apart from one writable static field, every member is a const, and its value is copied
 * into each place that uses it at compile time. BarImage stands apart: its two Image references
 * are assigned first, then SetFillAmount pushes one fill fraction into both bars with opposite
 * fill origins. The two types share no data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Members are consts and one static field, so nothing needs an instance; they are read through the
/// type name, as in ScreenNames.PAUSE_SCREEN_STRING. The values are plain strings with no link to
/// any object here, so renaming a panel means editing the matching value by hand, and case, spacing
/// and spelling all count in an ordinary string comparison.
/// </summary>
public class ScreenNames
{
    //LobbyHUD
    public const string LOBBY_HUD_SCREEN_STRING = "LobbyHUDPanel";
    public const string BACK_SCREEN_STRING = "BackPanel";
    
    //Inventory Items Screens
	public const string INVENTORY_SYSTEM_SCREEN_STRING = "InventorySystemPanel"; 
	public const string ITEM_DETAIL_WINDOW_SCREEN_STRING = "ItemDetailWindowPanel"; // The Item detail screen that is inside the Inventory screen

	public const string EQUIPMENT_SCREEN_STRING = "EquipmentPanel";
	public const string PLAYER_DETAIL_SCREEN_STRING = "PlayerDetailsPanel";
	public const string EQUIPMENT_SLOT_DETAIL_SCREEN_STRING = "EquipmentSlotDetailPanel"; //Equiped Items screen
	public const string MISC_ITEM_CONFIRM_SCREEN_STRING = "MiscItemConfirmPanel";

	public const string INVENTORY_EQUIPMENT_SELL_SCREEN_STRING = "InventoryEquipmentSellPanel";
	public const string INVENTORY_MULTIPLE_SELL_SCREEN_STRING = "InventoryMultipleSellPanel";
	
    //Upgrade Item Screens
	public const string UPGRADE_EQUIPMENT_SCREEN_STRING = "UpgradeEquipmentPanel";

    //Blocking Panel screen
	public const string USEABLE_BLOCKER_SCREEN_STRING = "UseableBlockerPanel";
	/// <summary>
	/// The three loading values differ only by suffix: LoadingWindowPanel, LoadingWindowPanel2,
	/// LoadingWindowPanel3. The first carries no "1", so a name built from an index plus this base
	/// would not match it.
	/// </summary>
	public const string LOADING_WINDOW_SCREEN_STRING = "LoadingWindowPanel";
	public const string LOADING_WINDOW_SCREEN2_STRING = "LoadingWindowPanel2";
	public const string LOADING_WINDOW_SCREEN3_STRING = "LoadingWindowPanel3";

    //PVP
	public const string ARENA_SCREEN_STRING = "ArenaPanel";
    public const string AI_VERSUS_AI_SCREEN_STRING = "AiVsAiPanel";
    public const string AI_VERSUS_AI_CONFIRMATION_SCREEN_STRING = "AiVsAiConfirmPanel";
    public const string PVP_END_SCREEN_STRING = "PVPEndPanel";
    public const string PVP_HUD_SCREEN_STRING = "PVPHUDPanel";
    public const string PVP_PET_HUD_SCREEN_STRING = "PVPPetHUDPanel";
    /// <summary>
    /// Names in this group mix upper and mixed case (PVP_Group_HUD_SCREEN_STRING). C# identifiers
    /// are case-sensitive, so every reference must use this exact spelling.
    /// </summary>
    public const string PVP_Group_HUD_SCREEN_STRING = "PVPGroupHUDPanel";
    public const string BACK_PVP_COMPANION_SCREEN_STRING = "BackPVPCompanionPanel";
    public const string COMPANION_BRAWL_SCREEN_STRING = "CompanionBrawlPanel";
    public const string COMPANION_BRAWL_CONFIRM_SCREEN_STRING = "CompanionBrawlConfirmPanel";

    //Forge Ball
    public const string COMPANION_INVENTORY_SCREEN_STRING = "CompanionInventoryPanel";
    public const string COMPANION_DETAIL_SCREEN_STRING = "CompanionDetailPanel";
    public const string COMPANION_PVP_EQUIP_SCREEN_STRING = "CompanionPVPEquipPanel";
    public const string COMPANION_PVE_EQUIP_SCREEN_STRING = "CompanionPVEEquipPanel";
    public const string COMPANION_STRENGTHEN_SCREEN_STRING = "CompanionStrengthenPanel";
    public const string COMPANION_EVOLVE_SCREEN_STRING = "CompanionEvolvePanel";
    public const string COMPANION_STRENGTHEN_CONFIRM_SCREEN_STRING = "";
    public const string COMPANION_EVOLVE_CONFIRM_SCREEN_STRING = "CompanionEvolveConfirmPanel";

	//ItemCreation Screens
	public const string INVENTORY_EQUIPMENT_GEMSTONE_CREATE_SELECT_SCREEN_STRING = "GemStoneCreateSelectPanel";
	public const string INVENTORY_EQUIPMENT_GEMSTONE_CREATTION_SCREEN_STRING = "GemStoneCreationPanel";
	public const string INVENTORY_EQUIPMENT_UNLOCK_GEMSTONE_SLOT_SCREEN_STRING = "UnlockConfirmationPanel";
	public const string INVENTORY_EQUIPMENT_SAND_SELECTION_SCREEN_STRING = "SandSelectionPanel";
	public const string INVENTORY_EQUIPMENT_REMOVE_GEMSTONE_SCREEN_STRING = "GemStoneRemovalConfirmationPanel";
	public const string INVENTORY_EQUIPMENT_DISMANTLE_EQUIPMENT_CONFIRMATION_SCREEN_STRING = "DismantleConfirmationPanel";
	public const string INVENTORY_EQUIPMENT_DISMANTLE_EQUIPMENT_OBTAIN_SCREEN_STRING = "DismantleObtainPanel";
	public const string INVENTORY_EQUIPMENT_REQUIREMENT_NAV_SCREEN_STRING = "RequirementNavPanel";
	public const string INVENTORY_EQUIPMENT_GEMSTONE_UPGRADE_CONFIRMATION_SCREEN_STRING = "UpgradeGemstoneConfirmationPanel";
	public const string INVENTORY_EQUIPMENT_ADD_GEMSTONE_CONFIRMATION_SCREEN_STRING = "AddGemStoneConfirmationPanel";
	public const string INVENTORY_EQUIPMENT_ADD_GEMSTONE_SCREEN_STRING = "AddGemStonePanel";
	public const string INVENTORY_EQUIPMENT_UPGRADE_SUCCESS_SCREEN_STRING = "UpgradeSucessPanel";
	public const string INVENTORY_EQUIPMENT_UPGRADE_FUSION_SUCCESS_SCREEN_STRING = "UpgradeSucessFusionPanel";
	/// <summary>
	/// Same value as BLACKSMITH_FUSION_CONFIRM_SYSTEM_SCREEN_STRING further down. The two
	/// identifiers carry one panel string, so comparing by value cannot tell which constant was
	/// used, and editing one leaves the other unchanged.
	/// </summary>
	public const string INVENTORY_EQUIPMENT_FUSION_CONFIRM_SCREEN_STRING = "BlacksmithFusionConfirmPanel";

	//Crafting
	public const string CRAFTING_SCREEN_STRING = "CraftingPanel";

    //Generic yes/no popup
	public const string DYNAMIC_YES_NO_CONFIRMATION_SCREEN = "DynamicYesNoConfirmationPanel";

    //Reward Selection screen
	public const string REWARD_SELECT_SCREEN_STRING = "RewardSelectPanel";

	//Trading
	public const string TRADE_SCREEN = "TradePanel";
    public const string TRADE_TO_SCREEN = "TradeToPanel";
	public const string TRADE_CONFIRMATION_SCREEN = "TradeConfirmationPanel";
	public const string TRADE_REGISTER_SUCCESS_SCREEN = "TradeRegisterSuccessPanel";
	public const string TRADE_CONFIRMATION_PURCHASE_SCREEN = "TradeConfirmPurchasePanel";	
	public const string TRADE_PURCHASE_SUCCESS_SCREEN = "TradePurchaseSuccessPanel";
	public const string TRADE_ITEM_INFO_SCREEN = "TradeItemInfoPanel";
	public const string TRADE_REGISTER_SELECTION_SCREEN = "TradeRegisterSelectionPanel";
    public const string TRADE_COMPANION_INFO_SCREEN = "TradeCompanionInfoPanel";
    public const string TRADE_PRICE_CHANGE_SCREEN = "TradePriceChangePanel";

	//Lobby
	public const string LOBBY_PLAYER_SCREEN = "LobbyPlayerPanel";
	public const string LOBBY_OTHER_EQUIPMENT_SCREEN = "OtherEquipmentPanel";
	public const string LOBBY_OTHER_PLAYER_DETAILS_SCREEN = "OtherPlayerDetailsPanel";
    public const string LOBBY_OTHER_PLAYER_COMPANION_PVE_SCREEN = "OtherPlayerCompanionPVEEquipPanel";
    public const string LOBBY_OTHER_PLAYER_LEADERBOARD_SCREEN = "OtherPlayerLeaderboardPanel";
	public const string LOBBY_OTHER_PLAYER_TRADING_SCREEN = "OtherPlayerTradePanel";
	public const string LOBBY_OTHER_PLAYER_EDIT_TRADING_SCREEN = "OtherPlayerTradeEditPanel";
	public const string LOBBY_MY_PLAYER_TRADING_SCREEN = "MyPlayerTradePanel";
	public const string LOBBY_OTHER_PLAYER_TRADING_RECEIVER_SCREEN = "OtherPlayerTradeReceieverPanel";
	public const string LOBBY_TRADE_CHAT_SCREEN = "TradeChatPanel";
	public const string LOBBY_TRADE_PLAYER_RESPONSE_SCREEN = "TradePlayerResponsePanel";
	public const string LOBBY_TRADE_QUANTITY_SCREEN = "TradeQuantityPanel";
	public const string CHANNEL_SELECT_SCREEN = "ChannelSelectPanel";


	//Collection
	public const string COLLECTION_SCREEN_STRING = "CollectionPanel";

    //TeamBattle
    public const string TEAM_BATTLE_SCREEN_STRING = "TeamBattlePanel";
    public const string TEAM_BATTLE_CONFIRM_SCREEN_STRING = "TeamBattleConfirmPanel";

    //For General Settings
    public const string SETTINGS_SCREEN_STIRNG = "SettingsPanel";

    //WorldMap
    public const string WORLDMAP_HUD_SCREEN_STRING = "WorldMapHUDPanel";
    public const string WORLDMAP_START_SCREEN_STRING = "WorldMapStartPanel";
    public const string WORLDMAP_Notice_SCREEN_STRING = "WorldMapNoticePanel";
    public const string WORLDMAP_INVENTORY_SCREEN_STRING = "WorldMapInventoryPanel";
    public const string STAGE_INFO_SCREEN_STRING = "StageInfoPanel";
    public const string STAGE_CLEAR_SCREEN_STRING = "StageClearPanel";
    public const string SKILLS_SCREEN_STRING = "SkillsPanel";
    public const string SKILLS_DISCARD_SCREEN_STRING = "SkillsDiscardPanel";
    public const string SKILL_NOTICE_SCREEN_STRING = "SkillNoticePanel";

    //Blacksmith
	public const string BLACKSMITH_SCREEN_STRING = "BlacksmithPanel";
	public const string BLACKSMITH_UPGRADE_EQUIPMENT_SCREEN_STRING = "BlacksmithUpgradeEquipmentPanel";
	public const string BLACKSMITH_UPGRADE_INVENTORY_ITEM_DETAIL_SCREEN_STRING = "BlacksmithUpgradeInventoryItemDetailPanel";
	public const string BLACKSMITH_UPGRADE_CONFIRM_SCREEN_STRING = "BlacksmithUpgradeConfirmPanel";
	public const string BLACKSMITH_ADVANCE_SCREEN_STRING = "BlacksmithAdvancePanel";
	public const string BLACKSMITH_ADVANCE_INVENTORY_ITEM_DETAIL_SCREEN_STRING = "BlacksmithAdvanceInventoryItemDetailPanel";
	public const string BLACKSMITH_ADVANCE_CONFIRM_SCREEN_STRING = "BlacksmithAdvanceConfirmPanel";
	public const string BLACKSMITH_SOCKETING_SCREEN_STRING = "BlacksmithSocketingPanel";
	public const string BLACKSMITH_SOCKETING_INVENTORY_ITEM_DETAIL_SCREEN_STRING = "BlacksmithSocketingInventoryItemDetailPanel";
	public const string BLACKSMITH_SOCKETING_CONFIRM_SCREEN_STRING = "BlacksmithSocketingConfirmPanel";
	public const string BLACKSMITH_FUSION_SYSTEM_SCREEN_STRING = "BlacksmithFusionSystemPanel";
    public const string BLACKSMITH_FUSION_CONFIRM_SYSTEM_SCREEN_STRING = "BlacksmithFusionConfirmPanel";
    /// <summary>
    /// Unlike its neighbours this is a static field, not a const. It starts as string.Empty, any
    /// code can reassign it at run time, and readers get the current value rather than a
    /// compile-time copy.
    /// </summary>
    public static string DYNAMIC_PVP_HUD_SCREEN_STRING = string.Empty;

    //Item Mall
    public const string ITEM_MALL_SCREEN_STRING = "ItemMallPanel";
	public const string ITEM_MALL_CONFIRM_PURCHASE_SCREEN_STRING = "ItemMallConfirmPurchasePanel";
	public const string SHOP_WELCOME_SCREEN_STRING = "ShopWelcomePanel";
	public const string INVENTORY_EXPANSION_SCREEN_STRING = "InventoryExpansionPanel";

    //Merchant
    public const string MERCHANT_SCREEN_STRING = "MerchantPanel";
    public const string MERCHANT_PURCHASE_SCREEN_STRING = "MerchantPurchasePanel";

    //Leaderboard
    public const string LEADERBOARD_SCREEN_STRING = "LeaderboardPanel";
    public const string LEADERBOARD_DETAILS_SCREEN_STRING = "LeaderboardDetailsPanel";

    //FriendlistPanel
    public const string FRIENDLIST_SCREEN_STRING = "FriendListPanel";
    public const string FRIEND_NOTICE_SCREEN_STRING = "FriendNoticePanel";

    //DailyReward
    public const string DAILY_REWARD_SCREEN_STRING = "DailyRewardsPanel";

    //Mail
    public const string MAIL_SCREEN_STRING = "MailPanel";
    public const string OPEN_MAIL_SCREEN_STRING = "OpenMailPanel";
    public const string CLAIM_MAIL_SCREEN_STRING = "MailClaimPanel";
    public const string CLAIM_ALL_MAIL_SCREEN_STRING = "MailClaimAllPanel";

    //Achievements
    public const string ACHIEVEMENTS_SCREEN_STRING = "AchievementsPanel";
    /// <summary>
    /// Drops the _SCREEN_STRING suffix. Its value "AchievementsStartPanel" is distinct from
    /// ACHIEVEMENTS_SCREEN_STRING's "AchievementsPanel", so the two are not interchangeable.
    /// </summary>
    public const string ACHIEVEMENTS_PANEL = "AchievementsStartPanel";

	//Obtain
	public const string OBTAIN_SCREEN_STRING = "ObtainPanel";
	public const string DROP_SYSTEM_SCREEN_STRING = "DropSystemPanel";

    //Error Message
    public const string DYNAMIC_ERROR_SCREEN_STRING = "DynamicErrorPanel";

    //Dynamic Obtain
    public const string DYNAMIC_OBTAIN_SCREEN_STRING = "DynamicObtainPanel";

    //Forest
    public const string FOREST_START_SCREEN_STRING = "ForestStartPanel";
    public const string FOREST_HUD_SCREEN_STRING = "ForestHUDPanel";
    public const string GAME_OVER_SCREEN_STRING = "GameOverPanel";
    public const string PAUSE_SCREEN_STRING = "PausePanel";
    public const string START_ANIMATION_SCREEN_STRING = "StartAnimationPanel";
    public const string CONTROLLER_SCREEN_STRING = "ControllerPanel";
    public const string COMBO_SCREEN_STRING = "ComboPanel";

    //Tutorial
    public const string TUTORIAL_SCREEN_STRING = "TutorialPanel";
    public const string ARROW_TUTORIAL_SCREEN_STRING = "ArrowTutorialPanel";
    public const string HAND_TUTORIAL_SCREEN_STRING = "HandTutorialPanel";
    public const string TUTORIAL_REWARD_SCREEN_STRING = "TutorialRewardPanel";

    //Event
    public const string EVENT_SCREEN_STRING = "EventPanel";

    //Update Version Alert
    public const string UPDATE_VERSION_SCREEN_STRING = "UpdateVersionPanel";

    // UI 수정에 따른 추가
    public const string PLAYER_INFO_SCREEN_STRING = "PlayerInfoScreenPanel";
    public const string GUILD_MANAGE_SCREEN_STRING = "GuildManageScreenPanel";

    //boss Ready
    public const string BOSS_BATTLE_READY_SCREEN = "BossBattleReadyPanel";

    //Alchemy
    public const string POTION_MANUFACTURE_SCREEN = "PotionManufacturePanel";

    //Production
    public const string PRODUCTION_PORTAL_SCREEN = "PortalPanel";
    public const string PRODUCTION_RUNING_PANEL = "ProductionRuningPanel";
    public const string PRODUCTION_MINE_PANEL = "MinePanel";

    //Accessory
    public const string BLACKSMITH_ACCESSORY_PRODUCTION = "BlacksmithAccessoryFabricationPanel";
    /// <summary>
    /// Several values in this group lack the "Panel" ending seen elsewhere (e.g.
    /// "BlacksmithAccessoryUpgrade", "BlacksmithAccessoryEvolution"), so a value cannot be inferred
    /// from the constant's name or from the pattern of the other groups.
    /// </summary>
    public const string BLACKSMITH_ACCESSORY_UPGRADE = "BlacksmithAccessoryUpgrade";
    /// <summary>
    /// Listed under the accessory heading, but its value names a stage popup image rather than a
    /// panel.
    /// </summary>
    public const string STAGE_STAR_REWORD_POPUP = "StagePopUpBackGroundImage";
    public const string BLACKSMITH_ACCESSORY_OPTIONS = "BlacksmithAccessoryGivingOptions";
    public const string BLACKSMITH_MATERIAL_PROCESSING = "BlacksmithMateriaProcessing";
    public const string BLACKSMITH_ACCESSORY_UPGRADE_SUCCESS = "BlacksmithUpgradeSuccessPanel";
    public const string MULTY_PRODUCTION_POPUP = "MultyProductionCountPopup";
    public const string BLACKSMTIH_ACCESSORY_EVOLUTION = "BlacksmithAccessoryEvolution";
    /// <summary>
    /// Not the same as COMPANION_DETAIL_SCREEN_STRING above, which is "CompanionDetailPanel". The
    /// two identifiers differ only by the _STRING suffix, so picking the wrong one compiles cleanly
    /// but yields a different panel name.
    /// </summary>
    public const string COMPANION_DETAIL_SCREEN = "CompanionAccessoryItemDetailPanel";

    // Chating
    public const string MACRO_CHATING_PANEL = "MacroSettingPanel";

    //Guild
    public const string GUILD_HUD_SCREEN = "GuildHUDPanel";
    public const string GUILD_SCREEN = "GuildPanel";
    public const string GUILD_NO_SCREEN = "NoGuildPanel";
    public const string GUILD_SYSTEM_GUIDE = "GuildGuide";
    public const string GUILD_BUFF_GUIDE = "BuffGuide";
    /// <summary>
    /// The only value here that contains a space ("Attendance Guide"). A lookup that trims or
    /// strips spaces from its input would no longer match it.
    /// </summary>
    public const string GUILD_ATTENDANCE_GUIDE = "Attendance Guide";
    public const string GUILD_FUND_DONATE = "GuildFundDonate";
    public const string GUILD_FUND_DISTRIBUTION = "GuildFundDistribution";
    /// <summary>
    /// Lacks the Guild prefix the rest of this group carries, and is distinct from
    /// REWARD_SELECT_SCREEN_STRING's "RewardSelectPanel".
    /// </summary>
    public const string GUILD_REWARD = "RewardPanel";

    //BOSS RAID
    public const string BOSS_RAID_INFO_SCREEN_STRING = "BossRaidInfoPanel";
    public const string BOSS_RAID_MATCHING_SCREEN_STRING = "BossRaidMatchingPanel";
    public const string BOSS_INVITE_SCREEN_STRING = "BossInvitePanel";
    public const string BOSS_CLEAR_SCREEN_STRING = "BossClearPanel";
    public const string BOSS_FAILED_SCREEN_STRING = "BossFailedPanel";
    public const string BOSS_RAID_TEAMVIEW = "BossRaidTeamView";
    public const string BOSS_RAID_CREATE_TEAM = "BossRaidCreateTeam";
    // DIRECTION
    public const string CUSTOMIZING_SCREEN = "CustomizingPanel";
    //ETC
    public const string SHOP_NOTICE_SCREEN = "ShopNoticePanel";
}
/// <summary>
/// Serializable lets Unity show and save the public fields in the Inspector when the struct is a
/// field of a serialized component. As a struct it is copied on assignment, but each copy holds
/// references to the same two Image objects, so SetFillAmount on any copy changes the same bars.
/// </summary>
[System.Serializable]
public struct BarImage
{
    /// <summary>
    /// Both images must be assigned before SetFillAmount is called. An unassigned one makes the
    /// first property access in that method throw.
    /// </summary>
    public Image LeftBar;
    public Image RightBar;

    /// <summary>
    /// amount is a fraction of the full bar, and Unity's Image clamps fillAmount to 0..1, so 1.5
    /// shows a full bar and -0.2 an empty one. For example, 0.25 shows the leftmost quarter of
    /// LeftBar and the rightmost quarter of RightBar.
    /// </summary>
    public void SetFillAmount(float amount)
    {
        // Type, method and origin are reapplied on every call, so LeftBar fills horizontally from
        // the left even if its Inspector settings were something else.
        LeftBar.type = Image.Type.Filled;
        LeftBar.fillMethod = Image.FillMethod.Horizontal;
        // fillOrigin is an int property, so the OriginHorizontal enum value is cast. Left makes
        // the filled part grow from the bar's left edge.
        LeftBar.fillOrigin = (int)Image.OriginHorizontal.Left;
        // Only the origin is set for RightBar; its image type and fill method are left as they
        // are. The fill therefore grows from the right edge only if RightBar is already a Filled
        // image with a Horizontal fill method, for example as set in the Inspector.
        RightBar.fillOrigin = (int)Image.OriginHorizontal.Right;
        
        // Both bars receive the same value, so they always show the same fraction, mirrored by
        // their opposite origins: 0.5 fills the left half of LeftBar and the right half of
        // RightBar.
        LeftBar.fillAmount = amount;
        RightBar.fillAmount = amount;
    }
}
