/*
 * Friend list screen: Start keeps a nested image's aspect ratio and passes the screen to its
 * manager's Init. OnBack plays a tap sound and moves the chat button to the friend-screen
 * position.
 */
using UnityEngine;

public class FriendListScreen : ActiveScreen
{
	#region Map
	public FriendListScreen_Manager m_pFriendListScreenManager = null;
	public GameObject[] m_arrMainButton = null;
	public GameObject[] m_arrMainWindow = null;
	#endregion

	private void Start()
	{
		gameObject.transform.GetChild(1).GetChild(2).GetComponent<UnityEngine.UI.Image>().preserveAspect = true;
		m_pFriendListScreenManager.Init(this);
	}

	public override void OnBack()
	{
		base.OnBack();

		SoundManager.Instance.PlaySFX("ButtonTap");

		ChattingManager.Get.SetPosChatButton(new ChatButtonPos_Friend());
	}
}
