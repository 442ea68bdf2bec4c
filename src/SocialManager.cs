/*
 * Turns short names into leaderboard and achievement ids and reports them through PlayGames; other
 * scripts reach it through the static Instance, set in Awake. Achievements go out only as
 * complete, at 100 percent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using TwinShooter;

/// <summary>
/// Reports the leaderboard and the achievements to Play Games under their ids.
/// </summary>
public class SocialManager : MonoBehaviour
{
	public static SocialManager Instance;

	private static readonly Dictionary<string, string> ids = new Dictionary<string, string>
	{
		{ "TopShooters", GPGSIds.leaderboard_top_shooters },
		{ "Serenity", GPGSIds.achievement_serenity },
		{ "Enterprise", GPGSIds.achievement_enterprise },
		{ "Nostromo", GPGSIds.achievement_nostromo },
		{ "Starkiller", GPGSIds.achievement_starkiller },
		{ "Starcrash", GPGSIds.achievement_starcrash },
		{ "OldSchool", GPGSIds.achievement_old_school_style },
		{ "CrossingStreams", GPGSIds.achievement_crossing_streams },
		{ "BlueFive", GPGSIds.achievement_blue_five },
		{ "RedFive", GPGSIds.achievement_red_five },
		{ "RedRookie", GPGSIds.achievement_red_rookie },
		{ "BlueRookie", GPGSIds.achievement_blue_rookie }
	};

	void Awake ()
	{
		Instance = this;
	}

	public void ReportScore (string name, long score)
	{
		// An unknown name throws KeyNotFoundException from the dictionary lookup.
		PlayGames.ReportScore(score, ids[name]);
	}

	/// <summary>
	/// The achievement is unlocked once done is true.
	/// </summary>
	public void ReportProgress (string name, bool done)
	{
		// With done false nothing is sent, so partial progress never reaches the service.
		if (done)
			PlayGames.ReportProgress(ids[name], 100.0);
	}
}
