/*
 * Builds Spine skins for the player by combining attachments from several named skins in the
 * skeleton's data and then applying the result. The static CostumSword skin supplies weapon and
 * hair, CostumPart2 supplies the lower body, and CostumPart1 supplies shirts and gloves. The
 * SetSkin overloads choose attachments either through CostumeDataManager lists or by substrings of
 * attachment names, gather them into a new Skin, assign it, and reset the slots to the setup pose.
 * GetSkin is the shared name lookup, and the MergeSkin overloads copy filtered attachments from
 * one skin into another.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

using System;
using CustomDebug;
using Debug = CustomDebug.Debug;

public static class SkinMerge
{
    /// <summary>
    /// Default part names; SetSkin turns a "0" or empty CostumPart1/CostumPart2 back into "Armor1".
    /// </summary>
    public static string CostumPart1 = "Armor1";
    public static string CostumPart2 = "Armor1";
    public static string CostumSword = "Armor1";
    public static string[] CostumCharacterSelect = { "0", "0", "0", "0", "0", "0", "0", "0" };
    /// <summary>
    /// Compared against GameInformation.CharacterPlayer as an int, where 0 is Male and 1 is Female;
    /// inside this class the name hides System.Type.
    /// </summary>
    private enum Type { Male, Female }

    public static Skin GetSkin(SkeletonAnimation skeleton, string SkinName, bool costomSkin = false)
    {
        // A null skeleton, or a null or empty name, returns null without logging.
        if (skeleton != null && !string.IsNullOrEmpty(SkinName))
        {
            try
            {
                Skin returnSkin = new Skin("returnSkin");

                if (skeleton.state == null)
                {
                    return null;
                }

                // FindSkin gives null when the skeleton data has no skin with that name.
                returnSkin = skeleton.state.Data.SkeletonData.FindSkin(SkinName);

                // With costomSkin set, the result is always null, whether the skin was found or
                // not, and nothing is logged; SetSkin(skeleton, Skin, true) relies on this to fall
                // through to applying its own skin directly.
                if(costomSkin)
                {
                    return null;
                }

                if (returnSkin == null)
                {
                    // Caught just below, so a missing skin is logged and returned as null instead
                    // of reaching the caller.
                    throw new Exception("스킨을 찾을 수 없습니다.");
                }

                return returnSkin;
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);

                return null;
            }

        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Data-driven variant: the attachments taken are those listed in the CostumeDataManager entry
    /// named after each source skin, not chosen by substring. It reads the part names from the
    /// static fields and may rewrite them.
    /// </summary>
    public static bool SetSkin(SkeletonAnimation skeleton, bool bData, bool Sword = true, bool Select = false)
    {
        int CharacterIndex = GameInformation.CharacterPlayer;

        {
            // A female with a Party or Hanbok2 upper costume gets her lower body from the same
            // skin. Example: CostumPart1 "Party" and CostumPart2 "Armor1" leave both as "Party",
            // and the static field stays changed for later calls.
            if (CharacterIndex.Equals((int)SkinMerge.Type.Female))
            {
                if (CostumPart1.Equals("Party") || CostumPart1.Equals("Hanbok2"))
                    CostumPart2 = CostumPart1;
            }
        }

        // Init runs before the GetData calls below read costume entries.
        Singleton<CostumeDataManager>.Instance.Init();

        Type eType = (Type)(GameInformation.CharacterPlayer);
        if (Select) eType = Type.Female;

        // Normalising happens before the null-skeleton check, so the static fields are fixed up
        // even when nothing is drawn.
        if (CostumPart1 == "0" || CostumPart1 == string.Empty) CostumPart1 = "Armor1";
        if (CostumPart2 == "0" || CostumPart2 == string.Empty) CostumPart2 = "Armor1";

        // 스킨 셋팅
        if (skeleton == null) return false;

        // Runs before any GetSkin call, which returns null while skeleton.state is null. Any early
        // return of false below leaves the skeleton initialised but without the merged skin.
        skeleton.Initialize(true);
        Skin SkinGroup = new Skin("Skin");

        Skin SwordSkin = new Skin("SwordSkin");
        SwordSkin = GetSkin(skeleton, CostumSword);

        if (SwordSkin == null) return false;

        foreach (tagCostumeData data in Singleton<CostumeDataManager>.Instance.GetData(SwordSkin.name).m_listWeapon)
        {
            SkinGroup.AddAttachment(data.slotIndex, data.keyName, SwordSkin.GetAttachment(data.slotIndex, data.keyName));
        }
        foreach (tagCostumeData data in Singleton<CostumeDataManager>.Instance.GetData(SwordSkin.name).m_listHair)
        {
            SkinGroup.AddAttachment(data.slotIndex, data.keyName, SwordSkin.GetAttachment(data.slotIndex, data.keyName));
        }

        {
            Skin PlayerSkin = new Skin("BaseSkin");

            PlayerSkin = GetSkin(skeleton, CostumPart2);
            if (PlayerSkin == null) return false;

            foreach (tagCostumeData data in Singleton<CostumeDataManager>.Instance.GetData(PlayerSkin.name).m_listPants)
            {
                SkinGroup.AddAttachment(data.slotIndex, data.keyName, PlayerSkin.GetAttachment(data.slotIndex, data.keyName));
            }
            foreach (tagCostumeData data in Singleton<CostumeDataManager>.Instance.GetData(PlayerSkin.name).m_listBoots)
            {
                SkinGroup.AddAttachment(data.slotIndex, data.keyName, PlayerSkin.GetAttachment(data.slotIndex, data.keyName));
            }
            // Etc entries are listed under the lower-body skin's data but are taken from the sword
            // skin, and only when that skin has the attachment.
            foreach (tagCostumeData data in Singleton<CostumeDataManager>.Instance.GetData(PlayerSkin.name).m_listEtc)
            {
                if (SwordSkin.GetAttachment(data.slotIndex, data.keyName) != null)
                {
                    SkinGroup.AddAttachment(data.slotIndex, data.keyName, SwordSkin.GetAttachment(data.slotIndex, data.keyName));
                }
                else continue;
            }

            {
                Skin PlayerSkinUpperBody = new Skin("BaseSkin2");

                PlayerSkinUpperBody = GetSkin(skeleton, CostumPart1);
                if (PlayerSkinUpperBody == null) return false;

                foreach (tagCostumeData data in Singleton<CostumeDataManager>.Instance.GetData(PlayerSkinUpperBody.name).m_listShirts)
                {
                    SkinGroup.AddAttachment(data.slotIndex, data.keyName, PlayerSkinUpperBody.GetAttachment(data.slotIndex, data.keyName));
                }
                foreach (tagCostumeData data in Singleton<CostumeDataManager>.Instance.GetData(PlayerSkinUpperBody.name).m_listGloves)
                {
                    SkinGroup.AddAttachment(data.slotIndex, data.keyName, PlayerSkinUpperBody.GetAttachment(data.slotIndex, data.keyName));
                }

                // Assigned to the skin field directly, then SetSlotsToSetupPose runs so every slot
                // shows the merged skin's attachments.
                skeleton.skeleton.skin = SkinGroup;
                skeleton.Skeleton.SetSlotsToSetupPose();
            }

            return true;
        }
    }

    /// <param name="Sword">검 추가</param>
    /// <param name="Select">캐릭터 선택, 무조건 여자로 출력</param>
    public static bool SetSkin(SkeletonAnimation skeleton, bool Sword = true, bool Select = false)
    {
        int CharacterIndex = GameInformation.CharacterPlayer;

        {
            if (CharacterIndex.Equals((int)SkinMerge.Type.Female))
            {
                if (CostumPart1.Equals("Party") || CostumPart1.Equals("Hanbok2"))
                    CostumPart2 = CostumPart1;
            }
        }

        // Select forces the female rules; a CharacterPlayer value other than 0 also follows them,
        // because only Male is tested.
        Type eType = (Type)(GameInformation.CharacterPlayer);
        if (Select) eType = Type.Female;

        if (CostumPart1 == "0" || CostumPart1 == string.Empty) CostumPart1 = "Armor1";
        if (CostumPart2 == "0" || CostumPart2 == string.Empty) CostumPart2 = "Armor1";

        // 스킨 셋팅
        if (skeleton == null) return false;

        skeleton.Initialize(true);
        Skin SkinGroup = new Skin("Skin");

        Skin SwordSkin = new Skin("SwordSkin");
        SwordSkin = GetSkin(skeleton, CostumSword);
        Skin PlayerSkin = new Skin("BaseSkin");
        PlayerSkin = GetSkin(skeleton, CostumPart2);
        if (PlayerSkin == null) return false;
        if (SwordSkin == null) return false;

        // Matching is a case-sensitive substring search on the key name: "sword" attachments are
        // taken only when Sword is true, and "hair" attachments always.
        foreach (KeyValuePair<Skin.AttachmentKeyTuple, Attachment> pair in SwordSkin.Attachments)
        {
            if (pair.Key.name.Contains("sword"))
            {
                if(Sword) SkinGroup.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
            }        
            if (pair.Key.name.Contains("hair"))
            {
                SkinGroup.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
            }
        }

        // The lower body takes everything except weapon, hair, shirts and gloves; for Male, Skirt
        // and Tassel are also skipped here and taken from the upper-body skin below. Example: a
        // male with CostumPart2 "Armor1" and CostumPart1 "Party" gets Party's skirt.
        foreach (KeyValuePair<Skin.AttachmentKeyTuple, Attachment> pair in PlayerSkin.Attachments)
        {
            if (pair.Key.name.Contains("sword")) continue;
            if (pair.Key.name.Contains("hair")) continue;
            if (pair.Key.name.Contains("Shirt") || pair.Key.name.Contains("Gloves")) continue;
            if (eType.Equals(Type.Male))
            {
                if (pair.Key.name.Contains("Skirt") || pair.Key.name.Contains("Tassel")) continue;
            }

            SkinGroup.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
        }

        {
            Skin PlayerSkinUpperBody = new Skin("BaseSkin2");
            PlayerSkinUpperBody = GetSkin(skeleton, CostumPart1);
            if (PlayerSkinUpperBody == null) return false;

            foreach (KeyValuePair<Skin.AttachmentKeyTuple, Attachment> pair in PlayerSkinUpperBody.Attachments)
            {
                if (pair.Key.name.Contains("Shirt") || pair.Key.name.Contains("Gloves"))
                {
                    SkinGroup.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
                }
                if (eType.Equals(Type.Male))
                {
                    if (pair.Key.name.Contains("Skirt") || pair.Key.name.Contains("Tassel"))
                        SkinGroup.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
                }
            }
            skeleton.skeleton.skin = SkinGroup;
            skeleton.Skeleton.SetSlotsToSetupPose();

            return true;
        }

    }

    /// <summary>
    /// Same name-filtered merge as the overload above, but the upper and lower names come from the
    /// parameters, which hide the static fields; weapon and hair still come from the static
    /// CostumSword. This overload has no "0"/empty fallback and no Select override.
    /// </summary>
    public static bool SetSkin(SkeletonAnimation skeleton, string CostumPart1, string CostumPart2, bool Sword = true)
    {
        int CharacterIndex = GameInformation.CharacterPlayer;

        {
            if (CharacterIndex.Equals((int)SkinMerge.Type.Female))
            {
                // Reassigns only the parameter, so the static CostumPart2 is left untouched,
                // unlike in the other overloads.
                if (CostumPart1.Equals("Party") || CostumPart1.Equals("Hanbok2"))
                    CostumPart2 = CostumPart1;
            }
        }

        Type eType = (Type)(GameInformation.CharacterPlayer);

        // 스킨 셋팅
        if (skeleton == null) return false;

        skeleton.Initialize(true);
        Skin SkinGroup = new Skin("Skin");

        Skin SwordSkin = new Skin("SwordSkin");
        SwordSkin = GetSkin(skeleton, CostumSword);
        Skin PlayerSkin = new Skin("BaseSkin");
        PlayerSkin = GetSkin(skeleton, CostumPart2);
        if (PlayerSkin == null) return false;
        if (SwordSkin == null) return false;

        foreach (KeyValuePair<Skin.AttachmentKeyTuple, Attachment> pair in SwordSkin.Attachments)
        {
            if (pair.Key.name.Contains("sword"))
            {
                if (Sword) SkinGroup.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
            }
            if (pair.Key.name.Contains("hair"))
            {
                SkinGroup.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
            }
        }

        foreach (KeyValuePair<Skin.AttachmentKeyTuple, Attachment> pair in PlayerSkin.Attachments)
        {
            if (pair.Key.name.Contains("sword")) continue;
            if (pair.Key.name.Contains("hair")) continue;
            if (pair.Key.name.Contains("Shirt") || pair.Key.name.Contains("Gloves")) continue;
            if (eType.Equals(Type.Male))
            {
                if (pair.Key.name.Contains("Skirt") || pair.Key.name.Contains("Tassel")) continue;
            }

            SkinGroup.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
        }

        {
            Skin PlayerSkinUpperBody = new Skin("BaseSkin2");
            PlayerSkinUpperBody = GetSkin(skeleton, CostumPart1);
            if (PlayerSkinUpperBody == null) return false;

            foreach (KeyValuePair<Skin.AttachmentKeyTuple, Attachment> pair in PlayerSkinUpperBody.Attachments)
            {
                if (pair.Key.name.Contains("Shirt") || pair.Key.name.Contains("Gloves"))
                {
                    SkinGroup.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
                }
                if (eType.Equals(Type.Male))
                {
                    if (pair.Key.name.Contains("Skirt") || pair.Key.name.Contains("Tassel"))
                        SkinGroup.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
                }
            }
            skeleton.skeleton.skin = SkinGroup;
            skeleton.Skeleton.SetSlotsToSetupPose();

            return true;
        }

    }

    public static bool SetSkin(SkeletonAnimation skeleton, string SkinName)
    {
        // A null skeleton also ends here, because GetSkin returns null for it before Skeleton is
        // touched; a missing skin is logged twice, once by GetSkin and once below.
        Skin returnSkin = GetSkin(skeleton, SkinName);

        if (returnSkin == null)
        {
            Debug.LogError("스킨을 찾을 수 없습니다.");
            return false;
        }
        else
        {
            skeleton.Skeleton.SetSkin(returnSkin);
            skeleton.Skeleton.SetSlotsToSetupPose();

            return true;
        }
    }

    public static bool SetSkin(SkeletonAnimation skeleton, Skin skin, bool costomSkin = false)
    {
        if (skeleton == null || skin == null) { return false; }

        // Without costomSkin, the skin must exist by name in the skeleton data, and then the
        // passed object itself, not the looked-up one, is applied. With costomSkin, GetSkin always
        // returns null, so the skin is assigned directly with no lookup.
        Skin returnSkin = GetSkin(skeleton, skin.Name, costomSkin);

        if (returnSkin != null)
        {
            skeleton.Skeleton.SetSkin(skin);
            skeleton.Skeleton.SetSlotsToSetupPose();

            return true;
        }
        else
        {
            if (!costomSkin)
            {
                Debug.LogError("지정된 스킨을 찾을 수 없습니다.");
                return false;
            }
            skeleton.skeleton.skin = skin;
            skeleton.Skeleton.SetSlotsToSetupPose();
            return true;
        }
    }

    public static Skin MergeSkin(Skin baseSkin, Skin PlusSkin, int[] SlotIndexs)
    {
        if (baseSkin == null || PlusSkin == null) return null;

        // A null array throws in the List constructor; the null-skin check above runs first.
        Skin returnSkin = MergeSkin(baseSkin, PlusSkin, new List<int>(SlotIndexs));

        return returnSkin;
    }

    public static Skin MergeSkin(Skin baseSkin, Skin PlusSkin, List<int> SlotList)
    {
        if (baseSkin == null || PlusSkin == null) return null;

        Skin returnSkin = null;

        // This is not a copy: attachments are added to baseSkin itself, which is also returned, so
        // the caller's baseSkin changes. An added entry with the same slot and name as an existing
        // one replaces it.
        returnSkin = baseSkin;

        foreach (KeyValuePair<Skin.AttachmentKeyTuple, Attachment> pair in PlusSkin.Attachments)
        {
            // Only attachments whose slot index is in SlotList are copied; an empty list copies
            // nothing.
            if (SlotList.Contains(pair.Key.slotIndex) == true)
            {
                returnSkin.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
            }
        }

        return returnSkin;
    }

    public static Skin MergeSkin(Skin baseSkin, Skin PlusSkin, string[] AttachmentNames)
    {
        if (baseSkin == null || PlusSkin == null) return null;

        Skin returnSkin = MergeSkin(baseSkin, PlusSkin, new List<string>(AttachmentNames));

        return returnSkin;
    }

    public static Skin MergeSkin(Skin baseSkin, Skin PlusSkin, List<string> AttachmentNames)
    {
        if (baseSkin == null || PlusSkin == null) return null;

        Skin returnSkin = null;

        returnSkin = baseSkin;

        foreach (KeyValuePair<Skin.AttachmentKeyTuple, Attachment> pair in PlusSkin.Attachments)
        {
            // Matches on the attachment's own Name, not the key name used for slot lookups, so a
            // skin whose keys and attachment names differ needs the attachment names here.
            if (AttachmentNames.Contains(pair.Value.Name) == true)
            {
                returnSkin.AddAttachment(pair.Key.slotIndex, pair.Key.name, pair.Value);
            }
        }

        return returnSkin;
    }
}
