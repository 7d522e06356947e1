using UnityEngine;

namespace VERSION
{
	public class ClientVersion
	{
#if UNITY_ANDROID
		public static readonly string OPEN_URL = "https://play.google.com/store/apps/details?id=com.renrito.LegendOfAstra&hl=ko&ah=Izf0tlUuBvFU42Es8M-73DxG3c0";
#elif UNITY_IOS
		public static readonly string OPEN_URL = "https://itunes.apple.com/us/app/the-legend-of-astra/id1407093136?l=ko&ls=1&mt=8";
#endif
		private static string versions;

		public static string CLIENT_VERSION
		{
			get { return ClientVersion.versions; }
		}

		public ClientVersion()
		{

		}

		public static void SetVERSION(int point1, int point2, int point3)
		{
		}
	}
}
