/*
 * Maps text keys to English strings; Get hands back the key itself when it is absent, so an
 * unknown key shows as its own name instead of failing. The share messages hold {0} and {1} to be
 * filled by string.Format.
 */
using System.Collections.Generic;

/// <summary>
/// The game's texts, in English.
/// </summary>
public static class Language
{
	private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
	{
		{ "LBLWAVE", "WAVE" },
		{ "WAVE", "WAVE" },
		{ "DIE_1", "YOU SHOT YOURSELF" },
		{ "DIE_2", "ENEMY REACHED LIMIT" },
		{ "DIE_3", "ENEMY KILLED YOU" },
		{ "GAME_OVER", "GAME OVER" },
		{ "PLAYER1", "PLAYER 1 WINS" },
		{ "PLAYER2", "PLAYER 2 WINS" },
		{ "VR_TITLE", "VIDEO REWARD" },
		{ "VR_SKIPPED", "The video was skipped, so there is no reward." },
		{ "VR_FAILED", "No video could be shown. Please try again later." },
		{ "BUY", "BUY" },
		{ "SHARE_MESSAGE", "I destroyed {0} enemies! Can you beat me? {1}" },
		{ "SHARE_MESSAGE_2P", "We reached wave {0} together! Can you beat us? {1}" }
	};

	/// <summary>
	/// An unknown key comes back as it is.
	/// </summary>
	public static string Get (string key)
	{
		// Keys are matched case-sensitively, and a null key throws from TryGetValue.
		return texts.TryGetValue(key, out string text) ? text : key;
	}
}
