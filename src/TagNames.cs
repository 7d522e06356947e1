/*
 * Gathers string constants, grouped by kind, so callers compare against one shared spelling
 * instead of repeated literals. Because these are const, each value is copied into the calling
 * code at compile time, so changing one means rebuilding every assembly that uses it.
 */
using UnityEngine;

public class TagNames
{
    public const string CHAR_HIGHLIGHT_SEL_STRING = "CharHighlightSel";
    public const string ENEMY_RESPAWN_STRING = "EnemyRespawn";

    public const string SWORD_STRING = "sword";
    /// <summary>
    /// Casing differs between entries: "Enemy" and "Gold" start with a capital letter while "sword"
    /// and "floor" do not. String comparison treats "enemy" and "Enemy" as different values.
    /// </summary>
    public const string ENEMY_STRING = "Enemy";
    public const string WILLOW_STRING = "Willow";
    public const string SKILL_STRING = "skill";
    public const string FIRE_BULLET_STRING = "fireBullet";
    public const string FLOOR_STRING = "floor";
    public const string TYPHOON_STRING = "typhoon";
    public const string SECOND_FLOOR_STRING = "secondFloor";
    public const string MIDDLE_TOP_STRING = "middleTop";
    public const string TOP_STRING = "top";
    public const string THIRD_FLOOR_STRING = "thirdFloor";
    public const string LOWER_MIDDLE_TOP_STRING = "lowerMiddleTop";
    public const string SHAKE_STRING = "shake";
    /// <summary>
    /// This value starts with a capital U, unlike "middleTop" and "lowerMiddleTop", so it must be
    /// matched exactly as written.
    /// </summary>
    public const string UPPER_MIDDLE_TOP_STRING = "UpperMiddleTop";
    public const string SWORD_SKILL_STRING = "swordskill";
    /// <summary>
    /// The fifteen mad entries differ only in their numeric suffix, from mad1 through mad15.
    /// </summary>
    public const string MAD1_STRING = "mad1";
    public const string MAD2_STRING = "mad2";
    public const string MAD3_STRING = "mad3";
    public const string MAD4_STRING = "mad4";
    public const string MAD5_STRING = "mad5";
    public const string MAD6_STRING = "mad6";
    public const string MAD7_STRING = "mad7";
    public const string MAD8_STRING = "mad8";
    public const string MAD9_STRING = "mad9";
    public const string MAD10_STRING = "mad10";
    public const string MAD11_STRING = "mad11";
    public const string MAD12_STRING = "mad12";
    public const string MAD13_STRING = "mad13";
    public const string MAD14_STRING = "mad14";
    public const string MAD15_STRING = "mad15";
    public const string INVENTORY_PLAYER_STRING = "inventoryPlayer";
    public const string GREMLIN_STRING = "Gremlin";
    public const string BABY_TROLL_STRING = "BabyTroll";
    public const string GOLD_STRING = "Gold";

    public const string PLAYER_STRING = "Player";
    public const string PLAYER1_STRING = "Player1";
    public const string PLAYER2_STRING = "Player2";

    public const string ATTACK_PET_STRING = "AttackPet";
    public const string CUT_IN_PET_STRING = "CutInPet";
    /// <summary>
    /// These two values contain spaces, unlike the other entries.
    /// </summary>
    public const string RIGHT_HAND_PET_STRING = "right hand pet";
    public const string LEFT_HAND_PET_STRING = "left hand pet";
    public const string PET_ENEMY_END_POINT_STRING = "PetEnemyEndPoint";

    public const string LOBBY_WORLD_STRING = "LobbyWorld";
    public const string PLAYER_UI_STRING = "PlayerUi";
    public const string FOREST_WORLD_STRING = "ForestWorld";

    public const string CONTROLLER_STRING = "Controller";
    public const string ANCHOR_BACK_STRING = "AnchorBack";
    public const string UICAMERA_STRING = "UiCamera";
    public const string DETECT_LAYER_STRING = "DetectLayer";
}
