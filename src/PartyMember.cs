/// <summary>
/// A party member's state as another member reports it: party, name, level, HP and MP.
/// </summary>
public class PartyMember
{
	public string m_partyID;
	public string m_name;
	public int m_level;
	public float m_curHP;
	public float m_maxHP;
	public float m_curMP;
	public float m_maxMP;
}
