/*
 * Declares a screen type that adds no members, so all of its behavior comes from ActiveScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherPlayerCompanionPVEEquipScreen : ActiveScreen
{
}
