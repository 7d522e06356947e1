/// <summary>
/// Opens the game's community page on the Naver Cafe (Glink). The community SDK is not part of
/// this build, so opening only records that the page was offered.
/// </summary>
public class NaverManager
{
	private static NaverManager instance;

	public static NaverManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new NaverManager();
			}
			return instance;
		}
	}

	/// <param name="_bLogin">true opens the page with the sign-in prompt.</param>
	public void OnClickGlinkButton(bool _bLogin)
	{
		GameInformation.isAlreadyOpenCafe = true;
	}
}
