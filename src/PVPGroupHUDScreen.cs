/*
 * PvP HUD for group matches; it keeps the base screen's show and back behaviour unchanged.
 */
using UnityEngine;

public class PVPGroupHUDScreen : ActiveScreen {
	public override void Show() {
		base.Show();
	}
	
	public override void OnBack() {
		base.OnBack();
	}
}
