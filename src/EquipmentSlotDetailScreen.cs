using UnityEngine;

public class EquipmentSlotDetailScreen : ActiveScreen
{
}
