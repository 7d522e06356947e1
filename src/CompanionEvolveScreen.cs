using UnityEngine;

public class CompanionEvolveScreen : ActiveScreen
{
}
