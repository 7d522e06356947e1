/*
 * Switches the game into the mine production scene. Init resets the chat and sets the status to
 * lobby. It saves the current sword atlas name and swaps in a tool atlas, then records the scene
 * and first stage and starts CorRun. CorRun waits for the inventory and skill loads and only then
 * runs the shared base loading.
 */
using System.Collections;
using UnityEngine;

public class LoadingFirst_Production : LoadingFirst
{
	public override void Init(timerLoadingScreen _pTimerLoadingScreen)
	{
		base.Init(_pTimerLoadingScreen);
		ChattingManager.Get.m_delActive();
		MacroString.status = MacroString.CharStatus.LOBBY;

        // Records the atlas name only when it is not already a scythe or pickaxe atlas, so the
        // sword kept for the loading screen is never replaced by a tool atlas from an earlier
        // visit.
        if (!GameInformation.SwordAtlas.name.Contains("scythe") &&
            !GameInformation.SwordAtlas.name.Contains("pickaxe"))
        {
			timerLoadingScreen.swordName = GameInformation.SwordAtlas.name;
		}
		// When Jungle is set the scythe atlas is used; otherwise the pickaxe atlas is used.
		if (ProductionManager.Jungle)
		{
			GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.swordAtlasAssetBundleVersion, "swordsman_Atlas_scythe");
		}
		else
		{
			GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.swordAtlasAssetBundleVersion, "swordsman_Atlas_pickaxe");
		}
		GameInformation.ToProduction = false;
		GameInformation.SceneName = (GameSceneName = "Mine");
		GameInformation.CurMap = timerLoadingScreen.Stage[0];
		ImageBundleManager.Instance.Reset();
		// The coroutine starts only after every piece of scene state above is set.
		StartCoroutine(CorRun());
	}

	public override IEnumerator CorRun()
	{
		// The inventory fully loads before the base load begins, then the skills with the production skills whose levels pick the
		// mine's tool (ProductionManager.SettingSword).
		yield return StartCoroutine(ServerFunction.Inventory.LoadItemInventoryData());
		// The per-slot callback is an empty delegate, so the slot numbers it reports are ignored.
		yield return StartCoroutine(ServerFunction.Skill.Load_Init_Player_Skills_Info(delegate(int slot) { }));
		yield return base.CorRun();
	}
}
