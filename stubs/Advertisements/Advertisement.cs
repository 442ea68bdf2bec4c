// Stand-in for the Unity Ads video service: it can't be reached here, so a video is logged and
// answers Finished; a test may set another result.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static bool initialized;

		public static bool isSupported = true;
		public static bool allowPrecache;

		/// <summary>
		/// What the next video answers.
		/// </summary>
		public static ShowResult result = ShowResult.Finished;

		public static void Initialize (string appId, bool testMode)
		{
			initialized = true;
		}

		public static bool isReady ()
		{
			return initialized;
		}

		public static void Show (string zoneId, ShowOptions options)
		{
			Debug.Log("Video ad: " + result);
			options.resultCallback(result);
		}
	}
}
