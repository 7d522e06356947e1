/*
 * A ranking row that holds Text references and one RankingData. ResetData only drops the data
 * reference and leaves the displayed texts and the GameObject as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingSlot : MonoBehaviour {

   public Text playerNameText;
   public Text playerRankText;
   public Text playerLevelText;
   public Text playerReputationText;

   private RankingData rankData;

   public RankingData RankData
   {
      get { return rankData; }
      set { rankData = value; }
   }

   // Do not delete this slot yet because we want to maintain the UI but just update the data
   public void ResetData()
   {
      rankData = null;
   }
}
