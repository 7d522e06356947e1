using UnityEngine;

public class CompanionPVPEquipScreen : ActiveScreen
{
}
