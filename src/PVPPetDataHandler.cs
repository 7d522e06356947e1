/*
 * Holds PVP pet stats in one shared ScriptableObject, one list per attribute such as name, grade,
 * attack range, HP, defence, crit rate, level, type and skill values. The static Instance property
 * creates the object lazily, and the private constructor records whichever object was built as the
 * shared instance. Every list starts null until a caller assigns it, so a property must be set
 * before its contents are read.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPPetDataHandler : ScriptableObject
{
    /// <summary>
    /// The shared object, written by both the constructor and the Instance getter.
    /// </summary>
    private static PVPPetDataHandler instance;

    //Pet info
    private List<string> petName;
    /// <summary>
    /// The lists are independent; nothing here checks that their lengths match or that one index
    /// describes the same pet in each.
    /// </summary>
    private List<int> petGrade;
    private List<int> petAtkMin;
    private List<int> petAtkMax;
    private List<int> petHp;
    private List<int> petDef;
    private List<float> petCritRate;
    private List<int> petLevel;
    private List<string> petType;
    private List<float> petSkillTime;
    private List<float> petSkillDamageMultiplier;


    /// <summary>
    /// ScriptableObject.CreateInstance runs this constructor, so the static field points at the
    /// most recently built object.
    /// </summary>
    private PVPPetDataHandler()
    {
        instance = this;
    }

    public static PVPPetDataHandler Instance
    { 
        get
        {
            // Builds the object on first access only; later reads return the stored object.
            if(instance == null)
            {
                instance = CreateInstance(typeof(PVPPetDataHandler)) as PVPPetDataHandler; 
            }

            return instance;
        }
    }

    public List<string> PetName
    {
        get
        {
            return petName;
        }

        // The setter stores the caller's list reference, not a copy, so later changes to that list
        // show up here.
        set
        {
            petName = value;
        }
    }

    public List<int> PetGrade
    {
        get
        {
            return petGrade;
        }

        set
        {
            petGrade = value;
        }
    }

    public List<int> PetAtkMin
    {
        get
        {
            return petAtkMin;
        }

        set
        {
            petAtkMin = value;
        }
    }

    public List<int> PetAtkMax
    {
        get
        {
            return petAtkMax;
        }

        set
        {
            petAtkMax = value;
        }
    }

    public List<int> PetHp
    {
        get
        {
            return petHp;
        }

        set
        {
            petHp = value;
        }
    }


    public List<int> PetDef
    {
        get
        {
            return petDef;
        }

        set
        {
            petDef = value;
        }
    }

    public List<float> PetCritRate
    {
        get
        {
            return petCritRate;
        }

        set
        {
            petCritRate = value;
        }
    }

    public List<int> PetLevel
    {
        get
        {
            return petLevel;
        }

        set
        {
            petLevel = value;
        }
    }

    public List<string> PetType
    {
        get
        {
            return petType;
        }

        set
        {
            petType = value;
        }
    }

    public List<float> PetSkillTime
    {
        get
        {
            return petSkillTime;
        }

        set
        {
            petSkillTime = value;
        }
    }


    /// <summary>
    /// Same pattern as the other properties: it stays null until assigned.
    /// </summary>
    public List<float> PetSkillDamageMultiplier
    {
        get
        {
            return petSkillDamageMultiplier;
        }

        set
        {
            petSkillDamageMultiplier = value;
        }
    }
}
