using UnityEngine;

public class PlayerDetailsScreen : ActiveScreen
{
}
