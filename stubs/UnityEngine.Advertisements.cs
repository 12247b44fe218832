// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here. It records the game id,
// is ready once initialised, and writes a line where an ad would show.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static string gameId;

		public static void Initialize(string appId, bool testMode) => gameId = appId;

		public static bool IsReady() => gameId != null;

		public static void Show() => Engine.Show("Ad shown");
	}
}
