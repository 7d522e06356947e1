/// <summary>
/// Message index of the loading screen shown while a request runs.
/// </summary>
public enum eLoadingMessage
{
	BasicLoading
}
