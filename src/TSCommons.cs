using UnityEngine;
using TwinShooter;

/// <summary>
/// The player's saved figures (kept in PlayerPrefs) and the values the game scenes share.
/// </summary>
public class TSCommons
{
	public static readonly TSCommons instance = new TSCommons();

	/// <summary>
	/// Seconds between two power-up drops.
	/// </summary>
	public const float PWRUP_COLDDOWN = 5f;

	/// <summary>
	/// Seconds after a wave's last spawn before the next wave is forced.
	/// </summary>
	public const float PROTECTION_TIME = 10f;

	public const int FRIGATE_BASE_HIT_POINTS = 100;

	public const string ONE_LINK = "https://play.google.com/store/apps/details?id=" + GPGSIds.package_name;

	private const int N_TIMES_TO_AD = 6;

	public static int nTimesTutorial;
	public static bool hangarFromMenu;
	public static string nextSceneToLoad;
	public static bool openStoreTwoPlayer;

	//----------------------------------------------
	private void Increment (string key, int amount)
	//----------------------------------------------
	{
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
		PlayerPrefs.Save();
	}

	public int GetSelectedAircraft () { return PlayerPrefs.GetInt("SelectedAircraft", 0); }

	/// <summary>
	/// The ship's four power-ups, each above 0 when it is unlocked.
	/// </summary>
	public int[] GetShipPowerUps (int ship)
	{
		int[] powerUps = new int[4];
		for (int i = 0; i < powerUps.Length; ++i)
			powerUps[i] = PlayerPrefs.GetInt("Ship" + ship + "PowerUp" + i, 0);
		return powerUps;
	}

	public int RecoveryTotalMoney () { return PlayerPrefs.GetInt("TotalMoney", 0); }
	public void UpdateTotalCoins (int delta) { Increment("TotalMoney", delta); }
	public int RecoveryMultiplier () { return PlayerPrefs.GetInt("Multiplier", 1); }

	public void IncrementTotalKills (int kills) { Increment("TotalKills", kills); }
	public int GetTotalKills () { return PlayerPrefs.GetInt("TotalKills"); }

	public void IncrementRedVictories () { Increment("RedVictories", 1); }
	public void IncrementBlueVictories () { Increment("BlueVictories", 1); }
	public int GetRedVictories () { return PlayerPrefs.GetInt("RedVictories"); }
	public int GetBlueVictories () { return PlayerPrefs.GetInt("BlueVictories"); }

	public int GetTimesBulletCancelled () { return PlayerPrefs.GetInt("TimesBulletCancelled"); }

	public bool AlreadySawStore () { return PlayerPrefs.GetInt("SawStore") == 1; }
	public void SetSawStore () { PlayerPrefs.SetInt("SawStore", 1); PlayerPrefs.Save(); }

	public void IncrementTheNumberOfPlays () { Increment("NumberOfPlays", 1); }

	/// <summary>
	/// Every sixth play shows an interstitial.
	/// </summary>
	public bool WeMustShowInterstitial () { return PlayerPrefs.GetInt("NumberOfPlays") % N_TIMES_TO_AD == 0; }
}
