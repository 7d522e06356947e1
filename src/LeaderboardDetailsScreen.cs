/*
 * Shows two leaderboard values on a panel; InitializeData writes them into the labels, and back
 * and close both hide the panel by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardDetailsScreen : ActiveScreen
{

  [SerializeField] private Text phpText;
  [SerializeField] private Text pointsText;


  public override void Show()
  {
    base.Show();
  }

  public override void OnBack()
  {
    UIScreenManager.Instance.ForceHide("LeaderboardDetailsPanel");
  }

  public void InitializeData(string php, string points)
  {
    phpText.text = php;
    pointsText.text = points;
  }



  public void OnTapForInfoButtonClick()
  {
    Application.OpenURL("https://goo.gl/KXuFs6");
  }

  public void OnTapToCloseButtonClick()
  {
    OnBack();
  }

}
