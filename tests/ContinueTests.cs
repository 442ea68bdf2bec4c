using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Scene;

/// <summary>
/// The continue popup: its countdown, a continue by video or by coins, and the coin store.
/// </summary>
public class ContinueTests
{
	private static void OpenPopUp ()
	{
		Call("ShowContinuePopUp");
		// Twelve frames for the popup to come up before its texts are read.
		Run("wait 0.2");
	}

	[Fact]
	public void PopUpShowsPriceAndSavingsAndCountsDownToTheResults ()
	{
		Started("TSMain", "TotalMoney 120");
		OpenPopUp();
		Assert.Equal("250", Text("continueLblCoins"));
		// Savings shows the coins held, 120. The first continue costs 250.
		Assert.Equal("120", Text("continueLblSavings"));
		Assert.Equal("09", Text("continueNumbers"));
		// Each click takes one second off, so 09 becomes 07.
		Call("BtnAccTimeClicked");
		Call("BtnAccTimeClicked");
		Run("wait 0.02");
		Assert.Equal("07", Text("continueNumbers"));
		// Eight more seconds run the countdown out, and the results show.
		Run("wait 8");
		Assert.True(Shown("gameOverTitle"));
		Assert.False(Shown("continueLbl"));
	}

	[Fact]
	public void SpeedingUpStopsShortOfTheEnd ()
	{
		Started();
		OpenPopUp();
		// Twenty clicks would pass zero, but the count stops at 00 and the popup stays up until
		// the player gives up.
		for (int i = 0; i < 20; ++i)
			Call("BtnAccTimeClicked");
		Run("wait 0.02");
		Assert.Equal("00", Text("continueNumbers"));
		Assert.True(Shown("continueLbl"));
		Call("GiveUpClicked");
		Assert.True(Shown("gameOverTitle"));
	}

	[Fact]
	public void AFinishedVideoContinuesOnlyOnceASession ()
	{
		Started();
		OpenPopUp();
		Assert.True(Shown("continueBtns0"));
		Assert.False(Shown("continueBtns1"));
		Call("ViewVideoRewards");
		Assert.Contains("Video ad: Finished", Log);
		Assert.False(Shown("continueLbl"));
		// The countdown steps every 0.8 seconds: 3 at once, 2 at 0.8, and GO! at 2.4.
		Assert.Equal("3", Banner);
		Run("wait 0.8");
		Assert.Equal("2", Banner);
		Run("wait 1.6");
		Assert.Equal("GO!", Banner);
		Run("wait 0.8");
		Assert.False(Game.showingCountdownToEngage);

		OpenPopUp();
		// After a video continue, the coin buttons take its place and the price rises to 750.
		Assert.False(Shown("continueBtns0"));
		Assert.True(Shown("continueBtns1") && Shown("continueBtns3"));
		Assert.Equal("750", Text("continueLblCoins"));
		Call("WatchVideoAdsClicked");
		Assert.True(Shown("continueLbl"));
	}

	[Fact]
	public void ASkippedFailedOrMissingVideoShowsAMessageWhoseOkGivesUp ()
	{
		Started();
		Advertisement.result = ShowResult.Skipped;
		OpenPopUp();
		Call("ViewVideoRewards");
		Assert.Contains("Message box: VIDEO REWARD - The video was skipped, so there is no reward.", Log);
		// The countdown waits while the message is up.
		Run("wait 11");
		Assert.True(Shown("continueLbl"));
		Run("dismiss");
		Assert.True(Shown("gameOverTitle"));

		Started();
		Advertisement.result = ShowResult.Failed;
		OpenPopUp();
		Call("ViewVideoRewards");
		Assert.Contains("Message box: VIDEO REWARD - No video could be shown.", Log);
		Run("dismiss");
		Assert.True(Shown("gameOverTitle"));

		// With this pref set, no ad is tried at all.
		Started("TSMain", "VideoConsumed 1");
		OpenPopUp();
		Call("ViewVideoRewards");
		Assert.DoesNotContain("Video ad:", Log);
		Assert.Contains("Message box: VIDEO REWARD - No video could be shown.", Log);
	}

	[Fact]
	public void PayingWithCoinsClearsTheZoneResetsTheShipsAndCountsDown ()
	{
		Started("TSMain", "TotalMoney 1000");
		Run("wait 3");
		Assert.NotEqual(0, Count("Enemy(Clone)"));
		// Moved off its start so that the reset to x = -8 can be seen.
		Game.redShip.transform.position = new Vector3(0, 0, 5);
		OpenPopUp();
		Call("BtnPayContinueWithMoney");
		// 1000 - 250 = 750.
		Assert.Equal(750, TSCommons.instance.RecoveryTotalMoney());
		Assert.Equal("3", Banner);
		Run("wait 0.02");
		Assert.Equal(0, Count("Enemy(Clone)"));
		Assert.Equal("(-8.00, 0.00, 0.00)", Game.redShip.transform.position.ToString());
		Assert.True(Game.redShip.GetComponent<TSPlayer>().invulnerable);
		Run("wait 3.1");
		Assert.False(Game.showingCountdownToEngage);
		Assert.Contains("CONTINUE WAVE", Log);

		// Each continue costs more: 250, 750, then 2500.
		OpenPopUp();
		Assert.Equal("750", Text("continueLblCoins"));
		Call("BtnPayContinueWithMoney");
		Assert.Equal(0, TSCommons.instance.RecoveryTotalMoney());
		Run("wait 3.1");
		OpenPopUp();
		Assert.Equal("2500", Text("continueLblCoins"));
	}

	[Fact]
	public void InTheBossWaveAContinueKeepsTheFrigateAndHoldsItsFireUntilGo ()
	{
		Started("TSMain", "TotalMoney 1000");
		for (int i = 0; i < 5; ++i)
			Call("ForceWaveGeneration");
		// The boss wave's first spawn waits one second.
		Run("wait 1.1");
		OpenPopUp();
		Call("BtnPayContinueWithMoney");
		Run("wait 0.02");
		Assert.Equal(1, Count("BossFrigate(Clone)"));
		Assert.Contains("Boss frigate stops shooting", Log);
		Assert.DoesNotContain("Boss frigate starts shooting", Log);
		Run("wait 3.1");
		Assert.Contains("Boss frigate starts shooting", Log);
	}

	[Fact]
	public void AWaveClearedDuringThePopUpStartsAfterGo ()
	{
		Started("TSMain", "TotalMoney 1000");
		Run("wait 5.5");
		OpenPopUp();
		// Wave 1 has three enemies, so three kills clear it. The banner still shows wave 1 until
		// the popup closes.
		for (int i = 0; i < 3; ++i)
			Call("IncrementNumberOfKills");
		Assert.Equal("WAVE 2", Text("nWavesText"));
		Assert.Equal("WAVE 1", Banner);
		Call("BtnPayContinueWithMoney");
		Run("wait 3.1");
		Assert.DoesNotContain("CONTINUE WAVE", Log);
		Assert.Contains("Analytics event: WaveReached / Wave_2", Log);
		Run("wait 1.1");
		// Wave 2 holds four enemies: one has spawned a second after GO, and three are left.
		Assert.Equal(1, Count("Enemy(Clone)") + Count("Kamikaze(Clone)"));
		Assert.Equal(3, TSGameController.remainigEnemies);
	}

	[Fact]
	public void WithoutEnoughCoinsTheStoreOffersThePackThatCoversTheShortfall ()
	{
		Started("TSMain", "TotalMoney 100");
		OpenPopUp();
		Call("BtnPayContinueWithMoney");
		Assert.True(Shown("inGameStorePanel"));
		Assert.False(Shown("continueLbl"));
		// The shortfall is 250 - 100 = 150, which the 500 pack covers.
		Assert.Equal("500", Text("lblRewardCoins"));
		Assert.True(Shown("productImages0"));
		Assert.False(Shown("productImages1"));
		Assert.Equal("BUY", Text("btnBuyLblPrice"));

		Call("BtnBuyPackagePressed");
		Assert.Contains("Billing: 001 not paid", Log);
		Assert.False(Shown("disablePanel"));
		Assert.True(Shown("inGameStorePanel"));
		Assert.Equal(100, TSCommons.instance.RecoveryTotalMoney());

		Call("BtnExitBuyMoreCoinsPopUpClicked");
		Assert.False(Shown("inGameStorePanel"));
		Assert.True(Shown("continueLbl"));

		// The second price, 750, is 650 short: more than the small pack holds.
		Set(Game, "nContinues", 1);
		Call("BtnPayContinueWithMoney");
		Assert.Equal("5000", Text("lblRewardCoins"));
		Assert.True(Shown("productImages1"));
	}

	[Fact]
	public void APaidPackAddsItsCoinsAndPaysForTheContinue ()
	{
		Started("TSMain", "TotalMoney 100");
		OpenPopUp();
		Call("BtnPayContinueWithMoney");
		// A static flag, so the next purchase is paid.
		InAppBilling.Paid = true;
		Call("BtnBuyPackagePressed");
		Assert.Equal(100 + 500 - 250, TSCommons.instance.RecoveryTotalMoney());
		Assert.False(Shown("inGameStorePanel"));
		Assert.False(Shown("disablePanel"));
		Assert.Equal("3", Banner);
		Run("wait 3.1");
		Assert.False(Game.showingCountdownToEngage);
	}
}
