// Stand-in for the Play Games service that scores and achievements are reported to: it can't be
// reached here, so each report is kept, logged and answered as done.
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public static class PlayGames
	{
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		public static bool ReportScore (long score, string board)
		{
			scores[board] = score;
			Debug.Log("Play Games: score " + score + " on " + board);
			return true;
		}

		public static bool ReportProgress (string achievement, double progress)
		{
			achievements[achievement] = progress;
			Debug.Log("Play Games: " + achievement + " at " + progress + "%");
			return true;
		}
	}
}
