/*
 * Holds the player's equipment stats in one lazily created shared instance: defence and required
 * level for five armor slots, the weapon's attack range, required level and plus level, and HP and
 * MP multipliers. Each Equip method stores a slot's values and raises the equipped-armor count,
 * capped at 5. Each Unequip method zeroes its slot and lowers the count, never below 0. Armor
 * values have no public setters and change only through these methods, while weapon stats,
 * multipliers and the count can be set directly.
 */
using UnityEngine;

//장비 스텟 관리 스크립트
public class EquipmentDataHandler
{
    /// <summary>
    /// Assigned in both the private constructor and Instance, so the first access to Instance
    /// creates the one shared object and later accesses return it.
    /// </summary>
    private static EquipmentDataHandler instance;
    private int shirtDefValue = 0, gauntletDefValue = 0, shortsDefValue = 0, shoesDefValue = 0, helmDefValue = 0; //이 5가지 방어구들의 방어력 값
    private int shirtRequiredLevel = 0, gauntletRequiredLevel = 0, shortsRequiredLevel = 0, shoesRequiredLevel = 0, helmRequiredLevel = 0; //이 5가지 방어구들의 필요레벨
    //최소 0개, 최대 5개
    private int numberOfArmorEquipped = 0; //착용한 방어구의 개수
    private int weaponMinAttackValue = 0, weaponMaxAttackValue = 0, weaponRequiredLevel = 0, weaponPlusLevel = 0; //무기의 최소, 최대 공격력
    /// <summary>
    /// Stored as given through the setters; nothing in this class reads or derives them.
    /// </summary>
    private float totalHPMultiplier = 0, totalMPMultiplier = 0;

    /// <summary>
    /// Private, so objects are obtained only through Instance.
    /// </summary>
    private EquipmentDataHandler() { EquipmentDataHandler.instance = this; }
    public static EquipmentDataHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EquipmentDataHandler();
            }
            return instance;
        }
    }

    public float TotalHPMultiplier
    {
        get { return totalHPMultiplier; }
        set { totalHPMultiplier = value; }
    }

    public float TotalMPMultiplier
    {
        get { return totalMPMultiplier; }
        set { totalMPMultiplier = value; }
    }

    public int ShirtDefValue
    {
        get { return shirtDefValue; }
    }

    public int GauntletDefValue
    {
        get { return gauntletDefValue; }
    }

    public int ShortsDefValue
    {
        get { return shortsDefValue; }
    }

    public int ShoesDefValue
    {
        get { return shoesDefValue; }
    }

    public int HelmDefValue
    {
        get { return helmDefValue; }
    }


    public int ShirtRequiredLevel
    {
        get { return shirtRequiredLevel; }
    }

    public int GauntletRequiredLevel
    {
        get { return gauntletRequiredLevel; }
    }

    public int ShortsRequiredLevel
    {
        get { return shortsRequiredLevel; }
    }

    public int ShoesRequiredLevel
    {
        get { return shoesRequiredLevel; }
    }

    public int HelmRequiredLevel
    {
        get { return helmRequiredLevel; }
    }

    public int NumberOfArmorEquipped
    {
        get { return numberOfArmorEquipped; }
        // This setter skips the 0 to 5 bounds that the Equip and Unequip methods keep.
        set { numberOfArmorEquipped = value; }
    }


    public int WeaponMinAttackValue
    {
        get { return weaponMinAttackValue; }
        set { weaponMinAttackValue = value; }
    }
    public int WeaponMaxAttackValue
    {
        get { return weaponMaxAttackValue; }
        set { weaponMaxAttackValue = value; }
    }

    public int WeaponRequiredLevel
    {
        get { return weaponRequiredLevel; }
        set { weaponRequiredLevel = value; }
    }

    public int WeaponPlusLevel
    {
        get { return weaponPlusLevel; }
        set { weaponPlusLevel = value; }
    }

    //장비 메소드
    public void EquipShirtArmor(int requiredLevel, int defValue)
    {
        // Overwrites any earlier shirt values; the gauntlet, shorts, shoes and helm methods follow
        // the same steps for their own slot.
        this.shirtDefValue = defValue;
        this.shirtRequiredLevel = requiredLevel;

        // The count rises only from 0 through 4, so it tops out at 5: with 5 already counted it
        // stays 5, and a value outside 0 to 5 set through the setter is left unchanged.
        if (this.numberOfArmorEquipped >= 0 && this.numberOfArmorEquipped < 5)
            this.numberOfArmorEquipped++;
    }

    public void EquipGauntletArmor(int requiredLevel, int defValue)
    {
        this.gauntletDefValue = defValue;
        this.gauntletRequiredLevel = requiredLevel;

        if (this.numberOfArmorEquipped >= 0 && this.numberOfArmorEquipped < 5)
            this.numberOfArmorEquipped++;
    }

    public void EquipShortsArmor(int requiredLevel, int defValue)
    {
        this.shortsDefValue = defValue;
        this.shortsRequiredLevel = requiredLevel;

        if (this.numberOfArmorEquipped >= 0 && this.numberOfArmorEquipped < 5)
            this.numberOfArmorEquipped++;
    }

    public void EquipShoesArmor(int requiredLevel, int defValue)
    {
        this.shoesDefValue = defValue;
        this.shoesRequiredLevel = requiredLevel;

        if (this.numberOfArmorEquipped >= 0 && this.numberOfArmorEquipped < 5)
            this.numberOfArmorEquipped++;
    }

    public void EquipHelmArmor(int requiredLevel, int defValue)
    {
        this.helmDefValue = defValue;
        this.helmRequiredLevel = requiredLevel;

        if (this.numberOfArmorEquipped >= 0 && this.numberOfArmorEquipped < 5)
            this.numberOfArmorEquipped++;
    }


    public void UnequipShirtArmor(bool isEquipped)
    {
        // Zeroing both values makes the slot read as empty; the count then drops by one only if it
        // is above 0, so 0 stays 0.
        this.shirtDefValue = 0;
        this.shirtRequiredLevel = 0;

        if (this.numberOfArmorEquipped > 0)
        {
            this.numberOfArmorEquipped--;
        }

    }

    public void UnequipGauntletArmor(bool isEquipped)
    {
        this.gauntletDefValue = 0;
        this.gauntletRequiredLevel = 0;

        if (this.numberOfArmorEquipped > 0)
            this.numberOfArmorEquipped--;
    }

    public void UnequipShortArmor(bool isEquipped)
    {
        this.shortsDefValue = 0;
        this.shortsRequiredLevel = 0;

        if (this.numberOfArmorEquipped > 0)
            this.numberOfArmorEquipped--;
    }

    public void UnequipShoesArmor(bool isEquipped)
    {
        this.shoesDefValue = 0;
        this.shoesRequiredLevel = 0;

        if (this.numberOfArmorEquipped > 0)
            this.numberOfArmorEquipped--;
    }

    /// <summary>
    /// Same steps for the helm slot, but this Unequip method takes no argument.
    /// </summary>
    public void UnequipHelmArmor()
    {
        this.helmDefValue = 0;
        this.helmRequiredLevel = 0;

        if (this.numberOfArmorEquipped > 0)
            this.numberOfArmorEquipped--;
    }
}
