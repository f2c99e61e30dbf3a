// Stand-in for the Facebook SDK's FB: Init calls back at once; no one is ever logged in, as sign-in is refused on this phone.
public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isGameShown);

public static class FB
{
	public static bool IsLoggedIn
	{
		get { return false; }
	}

	public static void Init(InitDelegate onInitComplete, string appId, bool cookie, bool logging, bool status, bool xfbml, bool frictionlessRequests, HideUnityDelegate onHideUnity)
	{
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}
}
