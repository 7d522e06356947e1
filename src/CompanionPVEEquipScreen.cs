using UnityEngine;

public class CompanionPVEEquipScreen : ActiveScreen
{
}
