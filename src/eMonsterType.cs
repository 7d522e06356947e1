/// <summary>
/// Kind of a forest monster (EnemyControlEvent.ForestMonsterType).
/// </summary>
public enum eMonsterType
{
	None,
	Normal,
	Boss,
	Ignorance
}
