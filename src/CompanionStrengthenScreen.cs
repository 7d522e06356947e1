using UnityEngine;

public class CompanionStrengthenScreen : ActiveScreen
{
}
