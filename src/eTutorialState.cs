/// <summary>
/// Tutorial step picked in TestForTutorial; None (-1) means no tutorial.
/// </summary>
public enum eTutorialState
{
	None = -1
}
