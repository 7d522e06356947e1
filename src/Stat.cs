/*
 * Abstract base for stat holders where every bonus and update hook is an empty virtual method, so
 * a subclass overrides only the hooks it needs and the rest do nothing.
 */
using UnityEngine;

public abstract class Stat
{
    protected Stat() { }

    public virtual void AdditionalBonuses(string nameBonus, float valueBonus) { }
    public virtual void ReductionBonuses(string nameBonus, float valueBonus) { }
    public virtual void AccessoryBonuses(AccessoryItem.ItemOptions options ,float valueBonus, bool plus = true) { }
    public virtual void AddGemstoneBonus(int bonusTypeID, float bonusValue) { }
    public virtual void SubtractGemstoneBonus(int bonusTypeID, float bonusValue) { }
    public virtual void UpdateStatsInfo(bool isLevelUp = false) { }
}
