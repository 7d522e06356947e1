/*
 * Holds the player's option flags and story progress list as one serializable struct, stored in
 * PlayerPrefs under the key PlayerSaveData. Load reads it into the static playerSaveData, or on
 * first run resets it and saves the defaults. AutoPlay picks the male or female flag by character
 * and saves on every write.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public struct PlayerSaveData
{
    [SerializeField]
    public bool PartyNoApply;
    [SerializeField]
    public bool TradeNoApply;
    [SerializeField]
    public bool BossRaidNoApply;
    [SerializeField]
    public bool MinePopup;
    [SerializeField]
    public bool Character_Shadow;
    [SerializeField]
    public bool Female_AutoPlay;
    [SerializeField]
    public bool Male_AutoPlay;
    [SerializeField]
    public bool PushMessage;
    [SerializeField]
    public List<StoryPlaying> isStoryPlaying;

    /// <summary>
    /// The one shared copy. Because it is a static struct field, init and the property setter
    /// change it in place.
    /// </summary>
    public static PlayerSaveData playerSaveData;

    public static void Load() {
        if (PlayerPrefs.HasKey("PlayerSaveData")) {
            playerSaveData = CustomUtility.Load<PlayerSaveData>("PlayerSaveData");
        }
        else {
            playerSaveData.init();
            CustomUtility.Save("PlayerSaveData", playerSaveData);
        }
    }

    public void init() {
        PartyNoApply = false;
        TradeNoApply = false;
        BossRaidNoApply = false;
        MinePopup = false;
        Character_Shadow = false;
        Female_AutoPlay = false;
        Male_AutoPlay = false;
        isStoryPlaying = null;
    }

    public static bool AutoPlay {
        get {
            // Character 0 uses the male flag; any other value uses the female flag.
            if (GameInformation.CharacterPlayer == 0)
                return playerSaveData.Male_AutoPlay;
            else
                return playerSaveData.Female_AutoPlay;
        }
        set {
            if (GameInformation.CharacterPlayer == 0)
                playerSaveData.Male_AutoPlay = value;
            else
                playerSaveData.Female_AutoPlay = value;
            // Saves the whole struct, so other fields changed in memory are written too.
            CustomUtility.Save("PlayerSaveData", playerSaveData);
        }
    }
}
