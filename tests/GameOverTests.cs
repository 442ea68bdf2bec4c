/*
 * Checks the game-over results in one- and two-player scenes: the title, scores, bests and waves
 * shown, what is saved to prefs and to TSCommons, what is reported to the leaderboard and
 * achievements, when an interstitial appears, and where the play-again, back and share buttons
 * lead. Each test begins with Started, which loads the scene with the given prefs and closes the
 * tutorial so wave 1 has begun. It then drives the game controller by method name through Call,
 * reaches the results with GiveUpClicked and reads labels through Text.
 */
using ChartboostSDK;
using TwinShooter;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using static Scene;

/// <summary>
/// The game-over results, what they report, and their buttons.
/// </summary>
public class GameOverTests
{
	[Fact]
	public void ResultsShowTheReasonKillsWavesBestsAndCountUpTheCoins ()
	{
		// 3 kills beat the saved best of 2, so the kill record becomes 3; 1 wave doesn't beat the
		// best of 5, so that record stays.
		TSGameController game = Started("TSMain", "TotalMoney 100", "Multiplier 2", "RecordKills 2", "RecordWaves 5");
		// Losing condition 2 picks the "ENEMY KILLED YOU" title.
		game.loosingCondition = 2;
		for (int i = 0; i < 3; ++i)
			Call("IncrementNumberOfKills");
		Call("GiveUpClicked");
		Assert.Equal("ENEMY KILLED YOU", Text("gameOverTitle"));
		Assert.Equal("3", Text("gameOverScore"));
		Assert.Equal("3", Text("gameOverBestScore"));
		Assert.Equal(3, PlayerPrefs.GetInt("RecordKills"));
		Assert.Equal("1", Text("gameOverWaves"));
		Assert.Equal("5", Text("gameOverBestWaves"));
		Assert.Equal(5, PlayerPrefs.GetInt("RecordWaves"));
		Assert.Equal("X2", Text("gameOverValueMultiplier"));
		// 3 kills times the x2 multiplier give 6 coins, added to the saved total at once (100 + 6
		// = 106), while the labels start at 0 and 100 and count up to 6 and 106 within half a
		// second.
		Assert.Equal(106, TSCommons.instance.RecoveryTotalMoney());
		Assert.Equal(3, TSCommons.instance.GetTotalKills());
		Assert.Equal("0", Text("gameOverValueCoins"));
		Assert.Equal("100", Text("gameOverValueTotal"));
		Run("wait 0.5");
		Assert.Equal("6", Text("gameOverValueCoins"));
		Assert.Equal("106", Text("gameOverValueTotal"));
	}

	[Fact]
	public void TwoPlayerResultsNameTheWinnerAndCountAVictory ()
	{
		TSGameController game = Started("TSTwoPlayers");
		// The argument is the player index: two kills for player 0, one for player 1.
		Call("IncrementNumberOfKills", "0");
		Call("IncrementNumberOfKills", "0");
		Call("IncrementNumberOfKills", "1");
		// Player 2 is named the winner although player 1 has more kills, so the title follows the
		// losing condition, not the scores.
		game.loosingCondition2Player = 1;
		Call("GiveUpClicked");
		Assert.Equal("PLAYER 2 WINS", Text("gameOver2PTitleP1"));
		Assert.Equal("2", Text("gameOver2PP1Score"));
		Assert.Equal("1", Text("gameOver2PP2Score"));
		Assert.Equal("1", Text("gameOver2PBestWaves"));
		// One victory is counted for one colour or the other, and the 3 kills add 3 coins to a
		// total that starts at 0 after Reset.
		Assert.Equal(1, TSCommons.instance.GetRedVictories() + TSCommons.instance.GetBlueVictories());
		Assert.Equal(3, TSCommons.instance.RecoveryTotalMoney());
		Run("wait 0.5");
		Assert.Equal("3", Text("gameOverValueTotal2P"));
	}

	[Fact]
	public void ResultsReportTheLeaderboardAndAchievementsUnderTheirIds ()
	{
		// 998 saved kills plus the 2 made here give 1000 in all; six forced waves from wave 1 put
		// the player on wave 7, the score the leaderboard receives.
		Started("TSMain", "TotalKills 998");
		for (int i = 0; i < 6; ++i)
			Call("ForceWaveGeneration");
		Call("IncrementNumberOfKills");
		Call("IncrementNumberOfKills");
		Call("GiveUpClicked");
		Assert.Equal(7, PlayGames.scores[GPGSIds.leaderboard_top_shooters]);
		Assert.Equal(100.0, PlayGames.achievements[GPGSIds.achievement_serenity]);
		Assert.Equal(100.0, PlayGames.achievements[GPGSIds.achievement_starcrash]);
		Assert.False(PlayGames.achievements.ContainsKey(GPGSIds.achievement_enterprise));
	}

	[Fact]
	public void AnInterstitialShowsEverySixthGameAndOnlyOnTheResults ()
	{
		Started("TSMain", "NumberOfPlays 4");
		// A direct request before the results shows nothing, and with 4 plays saved this game's
		// results show none either; with 5 saved, the next game's results show one at Game Over.
		Chartboost.showInterstitial(CBLocation.GameOver);
		Call("GiveUpClicked");
		Assert.DoesNotContain("interstitial shown", Log);

		Started("TSMain", "NumberOfPlays 5");
		Call("GiveUpClicked");
		Assert.Contains("Chartboost: interstitial shown at Game Over", Log);
	}

	[Fact]
	public void PlayAgainGoesThroughLoadingToTheHangarOrBackToTheGame ()
	{
		Started();
		Call("GiveUpClicked");
		// In one-player mode play again goes through the loading scene with the hangar queued
		// next, marks the store as seen and hides the results.
		Call("GameOverPlayAgainBtnClicked");
		Assert.Contains("LoadLevel TSLoading", Log);
		Assert.Equal("TSHangarV2", TSCommons.nextSceneToLoad);
		Assert.False(TSCommons.openStoreTwoPlayer);
		Assert.True(TSCommons.instance.AlreadySawStore());
		Assert.False(Shown("gameOverTitle"));

		// Two players with negative money and the store unseen: play again queues the two-player
		// scene itself and leaves the store unseen.
		Started("TSTwoPlayers", "TotalMoney -5");
		Call("GiveUpClicked");
		Call("GameOverPlayAgainBtnClicked");
		Assert.Equal("TSTwoPlayers", TSCommons.nextSceneToLoad);
		Assert.False(TSCommons.instance.AlreadySawStore());

		// Once the store has been seen, the same case queues the hangar and asks it to open the
		// two-player store.
		Started("TSTwoPlayers", "SawStore 1", "TotalMoney -5");
		Call("GiveUpClicked");
		Call("GameOverPlayAgainBtnClicked");
		Assert.Equal("TSHangarV2", TSCommons.nextSceneToLoad);
		Assert.True(TSCommons.openStoreTwoPlayer);
	}

	[Fact]
	public void BackLeavesForTheMenuAndShareSendsTheScoreWithTheStoreLink ()
	{
		Started();
		for (int i = 0; i < 3; ++i)
			Call("IncrementNumberOfKills");
		Call("GiveUpClicked");
		Call("GameOverShareBtnClicked");
		// The share isn't sent in the click itself but a frame later, with the kill count, the
		// store link and a picture at the 1920x1080 screen size Reset sets.
		Assert.DoesNotContain("Share on", Log);
		Run("wait 0.02");
		Assert.Contains("Share on FacebookService: I destroyed 3 enemies! Can you beat me? " + TSCommons.ONE_LINK + " [picture 1920x1080]", Log);
		Assert.EndsWith("id=" + GPGSIds.package_name, TSCommons.ONE_LINK);

		// Back loads the menu scene directly and hides the results.
		Call("GameOverBackBtnClicked");
		Assert.Contains("LoadLevel TSMenu", Log);
		Assert.False(Shown("gameOverTitle"));
	}
}
