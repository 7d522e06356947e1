using UnityEngine;

public class BlacksmithAdvanceScreen : ActiveScreen
{
}
