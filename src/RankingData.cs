/*
 * A plain holder for one ranking entry: name, rank, level, reputation, guild points and monsters
 * killed. Each value is a private field behind a public get/set property with no validation, and
 * RankingSlot keeps one of these as its data.
 */
using UnityEngine;

public class RankingData {

   private string playerName;
   private int playerRank;
   private int playerLevel;
   private int playerReputation;
   private int playerGuildPoints;
   private int monstersKilled;

   public string PlayerName
   {
      get { return playerName; }
      set { playerName = value; }
   }

   public int PlayerRank
   {
      get { return playerRank; }
      set { playerRank = value; }
   }

   public int PlayerLevel
   {
      get { return playerLevel; }
      set { playerLevel = value; }
   }

   public int PlayerReputation
   {
      get { return playerReputation; }
      set { playerReputation = value; }
   }

   public int PlayerGuildPoints
   {
      get { return playerGuildPoints; }
      set { playerGuildPoints = value; }
   }

   public int MonstersKilled
   {
      get { return monstersKilled; }
      set { monstersKilled = value; }
   }
}
