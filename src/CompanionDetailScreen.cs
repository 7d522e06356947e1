using UnityEngine;

public class CompanionDetailScreen : ActiveScreen
{
}
