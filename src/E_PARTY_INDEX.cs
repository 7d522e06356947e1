/// <summary>
/// Party slot index sent in PartyData; members follow the master from 1.
/// </summary>
public enum E_PARTY_INDEX
{
	E_PARTYINDEX_MASTER = 0
}
