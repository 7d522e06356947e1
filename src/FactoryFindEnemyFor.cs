/*
 * Maps a pet type name to the enemy-finding strategy for that type and returns a new instance
 * bound to the given pet controller; a null or unrecognised name yields null.
 */
using System.Collections.Generic;
using UnityEngine;

public static class FactoryFindEnemyFor
{
    /// <summary>
    /// Built on the first call and reused afterwards; Archer and Mage share code 3, so both get the
    /// same finder.
    /// </summary>
    private static Dictionary<string, int> dicstrEnum;

    public static FindEnemyFor Creator(Pet_ControlEvent _pPet_ControlEvent, string _strPetTypeName)
    {
        if (_strPetTypeName == null)
        {
            return null;
        }

        if (dicstrEnum == null)
        {
            dicstrEnum = new Dictionary<string, int>(7)
            {
                { "Fighter", 0 },
                { "Assassin", 1 },
                { "Tanker", 2 },
                { "Archer", 3 },
                { "Mage", 3 },
                { "SupportBuff", 4 },
                { "SupportDeBuff", 5 },
            };
        }

        // An unknown name misses here and falls through to the final null, as would any code
        // without a case.
        if (dicstrEnum.TryGetValue(_strPetTypeName, out int EnumTestMaxValue))
        {
            switch (EnumTestMaxValue)
            {
                case 0:
                    return new FindEnemyForFighter(_pPet_ControlEvent);
                case 1:
                    return new FindEnemyForAssassin(_pPet_ControlEvent);
                case 2:
                    return new FindEnemyForTanker(_pPet_ControlEvent);
                case 3:
                    return new FindEnemyForArcherMage(_pPet_ControlEvent);
                case 4:
                    return new FindEnemyForSupportBuff(_pPet_ControlEvent);
                case 5:
                    return new FindEnemyForSupportDeBuff(_pPet_ControlEvent);
                default:
                    break;
            }
        }

        return null;
    }
}
