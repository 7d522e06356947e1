/*
 * Keeps party state in static members shared across the whole app: the local player's role in the
 * party, the leader's ids and name, a member count, and a list of per-member stat records.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Partyinfomation
{
    public enum E_PARTYMASTER
    {
        E_NONE,
        E_MASTER,
        E_NORMAL
    }

    public static E_PARTYMASTER ePartyMaster = E_PARTYMASTER.E_NONE;

    public static int partyMasterID { get; set; }

    
    public static int partyMasterViewID { get; set; }

    
    public static string partyMasterName { get; set; }

    
    public static int nPartyCount { get; set; }

    

    public struct PartyMember
    {
        public string Name;                 // 멤버들
        public int ViewID;
        public int Level;
        public int Gender;
        public int MaxHp;
        public int MaxMP;
        public int CurHp;
        public int CurMp;
    }

    /// <summary>
    /// No list is created here, so this stays null until a list is assigned.
    /// </summary>
    public static List<PartyMember> partyMembers;

}
