/*
 * One script is shared by every button of the credits-purchase window, and OnClick compares its
 * own GameObject with the assigned references to tell which one was pressed. The plus buttons open
 * the window on the gold or gem page, the off buttons switch pages, the three gem buttons trade
 * gems for gold, and close hides the window. Everything is reached by child index under the
 * window's first child: 7 and 8 show the gold and gem balances, 9 and 10 are the gold and gem
 * pages. In each page row, child 2 is the amount label and child 3 is the price label.
 * LobbyManager.IsOtherWindowOpen is the shared flag that stops windows from stacking.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseCredits_Button : MonoBehaviour {

   public GameObject goldPlus;
   public GameObject gemPlus;
   public GameObject closeBtn;
   public GameObject goldOffBtn;
   public GameObject gemOffBtn;
   public GameObject gemBtn1;
   public GameObject gemBtn2;
   public GameObject gemBtn3;
   public GameObject purchaseCredWindow;
   public GameObject controllerWindow;

   void OnClick(){
      // GameObject.Find returns only active objects, so itemMall is null whenever the ItemMall is
      // absent or hidden.
      GameObject itemMall = GameObject.Find("ItemMall");

      if (this.gameObject == goldPlus) {
         // Opening is refused only when another window holds the flag and no active ItemMall was
         // found. From an open ItemMall, the window opens even though the flag is set.
         if (LobbyManager.Instance.IsOtherWindowOpen && (itemMall == null || !itemMall.activeSelf))
            return;
         LobbyManager.Instance.IsOtherWindowOpen = true;
         
         SoundManager.Instance.PlaySFX ("ButtonTap");
         // The window opens on the gold page: page 9 is shown and page 10 hidden. The gold
         // off-button is hidden while the gem off-button is shown, so the player can switch to
         // gems. The controller window stays hidden until close restores it.
         purchaseCredWindow.SetActive (true);
            purchaseCredWindow.transform.GetChild (0).GetChild (9).gameObject.SetActive (true);
            purchaseCredWindow.transform.GetChild (0).GetChild (10).gameObject.SetActive (false);
            goldOffBtn.SetActive (false);
            gemOffBtn.SetActive (true);
            GoldValue ();
            controllerWindow.SetActive (false);
      } 
      else if (this.gameObject == gemPlus) {
         if (LobbyManager.Instance.IsOtherWindowOpen && (itemMall == null || !itemMall.activeSelf))
            return;
         LobbyManager.Instance.IsOtherWindowOpen = true;
         
         SoundManager.Instance.PlaySFX ("ButtonTap");
         purchaseCredWindow.SetActive (true);
            purchaseCredWindow.transform.GetChild (0).GetChild (10).gameObject.SetActive (true);
            purchaseCredWindow.transform.GetChild (0).GetChild (9).gameObject.SetActive (false);
            gemOffBtn.SetActive (false);
            goldOffBtn.SetActive (true);
            GemValue ();
            controllerWindow.SetActive (false);
      }
      else if (this.gameObject == goldOffBtn) {
         SoundManager.Instance.PlaySFX ("ButtonTap");
         goldOffBtn.SetActive (false);
         gemOffBtn.SetActive (true);
         // Switching pages does not touch IsOtherWindowOpen, since the window is already open.
         purchaseCredWindow.transform.GetChild (0).GetChild (9).gameObject.SetActive (true);
         purchaseCredWindow.transform.GetChild (0).GetChild (10).gameObject.SetActive (false);
         GoldValue ();
      }

      else if (this.gameObject == gemOffBtn) {
         SoundManager.Instance.PlaySFX ("ButtonTap");
         purchaseCredWindow.transform.GetChild (0).GetChild (10).gameObject.SetActive (true);
         purchaseCredWindow.transform.GetChild (0).GetChild (9).gameObject.SetActive (false);
         gemOffBtn.SetActive (false);
         goldOffBtn.SetActive (true);
         GemValue ();
      }

      else if (this.gameObject == gemBtn1) {
         // The gem cost is parsed from row 0's price label with thousands separators allowed, so
         // "1,200" becomes 1200. Non-numeric text makes Int32.Parse throw a FormatException.
         if (GameInformation.PlayerGem >= System.Int32.Parse (purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (0).GetChild (3).GetComponent<Text> ().text, System.Globalization.NumberStyles.AllowThousands)) {
            SoundManager.Instance.PlaySFX ("BuySell");
            GameInformation.PlayerGem -= System.Int32.Parse (purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (0).GetChild (3).GetComponent<Text> ().text, System.Globalization.NumberStyles.AllowThousands);
            // Gems are deducted, saved through UpdatePlayerInformation and shown before gold is
            // added, so the two values are saved by separate coroutines.
            StartCoroutine (PlayerUpdateData.UpdatePlayerInformation (GameInformation.PlayerGem, "PlayerGem"));
            purchaseCredWindow.transform.GetChild (0).GetChild (8).GetComponent<Text> ().text = string.Format ("{0:N0}", GameInformation.PlayerGem);
            // The gold amount is row 0's label with its last five characters removed. This drops
            // the " Gold" suffix that GoldValue appended the number to, so "12,000 Gold" becomes
            // "12,000" and parses as 12000.
            GameInformation.PlayerGold += System.Int32.Parse (purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (0).GetChild (2).GetComponent<Text> ().text.Substring (0, purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (0).GetChild (2).GetComponent<Text> ().text.Length - 5), System.Globalization.NumberStyles.AllowThousands);
            StartCoroutine (PlayerUpdateData.UpdatePlayerInformation (GameInformation.PlayerGold, "PlayerGold"));
            purchaseCredWindow.transform.GetChild (0).GetChild (7).GetComponent<Text> ().text = string.Format ("{0:N0}", GameInformation.PlayerGold);
         } else {
            // If there are too few gems, balances are left unchanged, and a notice is shown and
            // then hidden through HideTopNotification(5).
            SoundManager.Instance.PlaySFX ("Restrict");

            // Show insufficient gems message.
            TopNotificationManager.Instance.TopNotificationPanel.Initialize ("Insufficient gems.");
            TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification ();
            TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification (5);
         }
      } else if (this.gameObject == gemBtn2) {
         // The same trade as gemBtn1, reading row 1 of page 9.
         if (GameInformation.PlayerGem >= System.Int32.Parse (purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (1).GetChild (3).GetComponent<Text> ().text, System.Globalization.NumberStyles.AllowThousands)) {
            SoundManager.Instance.PlaySFX ("BuySell");
            GameInformation.PlayerGem -= System.Int32.Parse (purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (1).GetChild (3).GetComponent<Text> ().text, System.Globalization.NumberStyles.AllowThousands);
            StartCoroutine (PlayerUpdateData.UpdatePlayerInformation (GameInformation.PlayerGem, "PlayerGem"));
            purchaseCredWindow.transform.GetChild (0).GetChild (8).GetComponent<Text> ().text = string.Format ("{0:N0}", GameInformation.PlayerGem);
            GameInformation.PlayerGold += System.Int32.Parse (purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (1).GetChild (2).GetComponent<Text> ().text.Substring (0, purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (1).GetChild (2).GetComponent<Text> ().text.Length - 5), System.Globalization.NumberStyles.AllowThousands);
            StartCoroutine (PlayerUpdateData.UpdatePlayerInformation (GameInformation.PlayerGold, "PlayerGold"));
            purchaseCredWindow.transform.GetChild (0).GetChild (7).GetComponent<Text> ().text = string.Format ("{0:N0}", GameInformation.PlayerGold);
         } else {
            SoundManager.Instance.PlaySFX ("Restrict");

            // Show insufficient gems message.
            TopNotificationManager.Instance.TopNotificationPanel.Initialize ("Insufficient gems.");
            TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification ();
            TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification (5);
         }
      } else if (this.gameObject == gemBtn3) {
         // The same trade as gemBtn1, reading row 2 of page 9.
         if (GameInformation.PlayerGem >= System.Int32.Parse (purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (2).GetChild (3).GetComponent<Text> ().text, System.Globalization.NumberStyles.AllowThousands)) {
            SoundManager.Instance.PlaySFX ("BuySell");
            GameInformation.PlayerGem -= System.Int32.Parse (purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (2).GetChild (3).GetComponent<Text> ().text, System.Globalization.NumberStyles.AllowThousands);
            StartCoroutine (PlayerUpdateData.UpdatePlayerInformation (GameInformation.PlayerGem, "PlayerGem"));
            purchaseCredWindow.transform.GetChild (0).GetChild (8).GetComponent<Text> ().text = string.Format ("{0:N0}", GameInformation.PlayerGem);
            GameInformation.PlayerGold += System.Int32.Parse (purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (2).GetChild (2).GetComponent<Text> ().text.Substring (0, purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (2).GetChild (2).GetComponent<Text> ().text.Length - 5), System.Globalization.NumberStyles.AllowThousands);
            StartCoroutine (PlayerUpdateData.UpdatePlayerInformation (GameInformation.PlayerGold, "PlayerGold"));
            purchaseCredWindow.transform.GetChild (0).GetChild (7).GetComponent<Text> ().text = string.Format ("{0:N0}", GameInformation.PlayerGold);
         } else {
            SoundManager.Instance.PlaySFX ("Restrict");

            // Show insufficient gems message.
            TopNotificationManager.Instance.TopNotificationPanel.Initialize ("Insufficient gems.");
            TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification ();
            TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification (5);
         }
      } else if (this.gameObject == closeBtn) {
         // The flag is released only when no active ItemMall is found, so it stays set while the
         // mall is open behind this window.
         if (itemMall == null)
            LobbyManager.Instance.IsOtherWindowOpen = false;
         
         SoundManager.Instance.PlaySFX ("ButtonTap");
         purchaseCredWindow.SetActive (false);
         controllerWindow.SetActive (true);
      }

   }

   /// <summary>
   /// Fills the gold page only while row 0's label still reads exactly " Gold". After the first
   /// fill, the number prefix makes the check fail, so amounts are never prepended twice. The loop
   /// runs PurchaseGoldPrice.Length times, so page 9 needs at least that many rows.
   /// </summary>
   void GoldValue(){
      if (purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (0).GetChild (2).GetComponent<Text> ().text.Equals (" Gold")) {
         purchaseCredWindow.transform.GetChild (0).GetChild(7).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.PlayerGold);
         purchaseCredWindow.transform.GetChild (0).GetChild(8).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.PlayerGem);
         purchaseCredWindow.transform.GetChild (0).GetChild (9).gameObject.SetActive (true);
         purchaseCredWindow.transform.GetChild (0).GetChild (10).gameObject.SetActive (false);
         for (int i=0; i<GameInformation.PurchaseGoldPrice.Length; i++) {
            // The formatted total goes in front of the existing suffix, so " Gold" with a total of
            // 12000 becomes "12,000 Gold".
            purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (i).GetChild (2).GetComponent<Text> ().text = string.Format ("{0:N0}", GameInformation.PurchaseGoldTotal [i]) 
               + purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (i).GetChild (2).GetComponent<Text> ().text;
            purchaseCredWindow.transform.GetChild (0).GetChild (9).GetChild (i).GetChild (3).GetComponent<Text> ().text = string.Format ("{0:N0}", GameInformation.PurchaseGoldPrice [i]);
         }
      }
   }

   /// <summary>
   /// Fills the gem page only while row 2's label still reads exactly " Diamond", giving the same
   /// once-only guard as GoldValue. The loop count comes from PurchaseGoldPrice.Length, and it
   /// indexes PurchaseGemTotal and PurchaseGemPrice.
   /// </summary>
   void GemValue(){
      if (purchaseCredWindow.transform.GetChild (0).GetChild (10).GetChild (2).GetChild (2).GetComponent<Text> ().text.Equals (" Diamond")) {
         purchaseCredWindow.transform.GetChild (0).GetChild(7).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.PlayerGold);
         purchaseCredWindow.transform.GetChild (0).GetChild(8).GetComponent<Text>().text = string.Format("{0:N0}", GameInformation.PlayerGem);
         purchaseCredWindow.transform.GetChild (0).GetChild (10).gameObject.SetActive (true);
         purchaseCredWindow.transform.GetChild (0).GetChild (9).gameObject.SetActive (false);
         for (int i=0; i<GameInformation.PurchaseGoldPrice.Length; i++) {
            // Each row's child 1 has its Collider turned off.
            purchaseCredWindow.transform.GetChild (0).GetChild (10).GetChild (i).GetChild (1).GetComponent<Collider> ().enabled = false;
            purchaseCredWindow.transform.GetChild (0).GetChild (10).GetChild (i).GetChild (2).GetComponent<Text> ().text = string.Format ("{0:N0}", GameInformation.PurchaseGemTotal [i]) 
               + purchaseCredWindow.transform.GetChild (0).GetChild (10).GetChild (i).GetChild (2).GetComponent<Text> ().text;
            // {0:C} formats the price as currency in the current culture, after a leading space.
            purchaseCredWindow.transform.GetChild (0).GetChild (10).GetChild (i).GetChild (3).GetComponent<Text> ().text = string.Format (" {0:C}", GameInformation.PurchaseGemPrice [i]);
         }
      }
   }
}
