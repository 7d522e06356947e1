/*
 * Quits the app on Exit, or opens the store page in an external browser on Update.
 */
using UnityEngine;

public class UpdateVersionScreen : ActiveScreen
{

	override public void Show(){
		base.Show ();
	}

	override public void OnBack(){
        base.OnBack();
	}

	public void OnExitButtonClick(){
		Application.Quit ();
	}

	public void OnUpdateButtonClick(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.rpggame&ah=TRACKING_TOKEN_PLACEHOLDER");
	}
}
