/*
 * Checks how a session starts and is steered: the HUD, ship and tutorial a scene opens with, the
 * play area the camera sees, closing the tutorial into wave 1, pausing by button, focus, app pause
 * and the back key, the game-over reload, gamepad sticks, camera shake and the per-wave fog
 * colour. Tests that need a screen or device setting change it between Reset and
 * Host.Program.Load, since Load's own Reset would undo it. Time.timeScale, which Reset puts back
 * to 1, is how pausing is measured throughout.
 */
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>
/// Starting a session, the tutorial, pause and its popups, GameOver's reload, gamepads and the camera.
/// </summary>
public class SessionTests
{
	[Fact]
	public void OnePlayerSessionStartsWithTheChosenShipHudAndTutorial ()
	{
		// Aircraft 3 is shown for both colours and ship 0 is hidden; a saved TutorialSkipped pref
		// keeps the tutorial panel closed.
		Load("TSMain", "SelectedAircraft 3");
		Assert.Equal("WAVE 1", Text("nWavesText"));
		Assert.Equal("0", Text("nKillsText"));
		Assert.True(Shown("redSpaceShips3") && Shown("blueSpaceShips3"));
		Assert.False(Shown("redSpaceShips0"));
		Assert.True(Shown("TutorialPanel"));
		Assert.Contains("Analytics screen: 1PlayerMode", Log);

		Load("TSMain", "TutorialSkipped 1");
		Assert.False(Shown("TutorialPanel"));
	}

	[Fact]
	public void PlayZoneFollowsTheScreenAspect ()
	{
		Reset();
		Screen.width = 1024;
		Screen.height = 768;
		Host.Program.Load("TSMain");
		// A 4:3 screen gets a 70 degree field of view, while Load's default 1920x1080 gets 60.
		Assert.Equal(70f, Game.gameCamera.fieldOfView);
		// The camera 15 above the plane sees 2 * 15 * tan(35°) of it from bottom to top.
		Assert.InRange(Game.gameHeight, 21.0f, 21.01f);
		// 2 * 15 * tan(35°) is about 21.006; the width is that times 4 / 3, about 28.01, matching
		// 1024x768.
		Assert.InRange(Game.gameWidth, Game.gameHeight * 4 / 3 - 0.01f, Game.gameHeight * 4 / 3 + 0.01f);

		Load();
		Assert.Equal(60f, Game.gameCamera.fieldOfView);
	}

	[Fact]
	public void TwoPlayerSessionStartsWithBothKillLabels ()
	{
		Load("TSTwoPlayers");
		Assert.Equal("0", Text("redKillsLbl"));
		Assert.Equal("0", Text("blueKillsLbl"));
		Assert.Contains("Analytics screen: 2PlayerMode", Log);
	}

	[Fact]
	public void ClosingTheTutorialShowsTheBannerThenStartsWaveOne ()
	{
		Load();
		// The banner is up 1.1 s after the close and the red ship starts shooting between 1.1 and
		// 4.6 s, when wave 1 begins at index 0; Started waits the same 4.6 s.
		Call("BtnCloseTutorialPopUpClicked");
		Assert.False(Shown("TutorialPanel"));
		Run("wait 1.1");
		Assert.Equal("DON'T SHOOT YOURSELF!", Banner);
		Assert.DoesNotContain("redShip shoots", Log);
		Run("wait 3.5");
		Assert.Contains("redShip shoots", Log);
		Assert.Equal("WAVE 1", Banner);
		Assert.Equal(0, TSGameController.currentWaveIndex);
	}

	[Fact]
	public void OnlyTheFourthTutorialCloseSavesTheSkip ()
	{
		Load();
		// nTimesTutorial is static, so it outlives the scene; with two closes already counted, the
		// third close saves nothing and the fourth saves the skip.
		TSCommons.nTimesTutorial = 2;
		Call("BtnCloseTutorialPopUpClicked");
		Assert.False(PlayerPrefs.HasKey("TutorialSkipped"));
		Call("BtnCloseTutorialPopUpClicked");
		Assert.True(PlayerPrefs.HasKey("TutorialSkipped"));
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestoresBulletTime ()
	{
		Started();
		Call("PauseButtonClicked");
		Assert.True(Shown("pauseLbl"));
		Assert.Equal(0f, Time.timeScale);
		Call("PauseButtonClicked");
		Assert.False(Shown("pauseLbl"));
		Assert.Equal(1f, Time.timeScale);

		// Pausing from a bullet-time scale of 0.2 and resuming gives 0.5, not the 0.2 it paused
		// from.
		Time.timeScale = 0.2f;
		Call("PauseButtonClicked");
		Call("PauseButtonClicked");
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Fact]
	public void PauseMenuLeadsToInstructionsAndTheMainMenu ()
	{
		Started();
		Call("PauseButtonClicked");
		Call("ShowInstructionsClicked");
		Assert.True(Shown("instructionTitle"));
		Assert.False(Shown("pauseLbl"));
		Call("DisableInstructionScreen");
		Assert.False(Shown("instructionTitle"));
		Assert.True(Shown("pauseLbl"));

		Call("BackToMainMenuClicked");
		Assert.True(Shown("confirmLbl"));
		// Cancel only closes the confirm box; confirming loads the menu with time back at 1 even
		// though the pause had stopped it.
		Call("CancelReturnToMainClicked");
		Assert.False(Shown("confirmLbl"));
		Call("BackToMainMenuClicked");
		Call("ConfirmReturnToMainMenu");
		Assert.Contains("LoadLevel TSMenu", Log);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheAppPausingShowsThePauseMenuAndLosingFocusStopsTime ()
	{
		Started();
		// Losing focus stops time without opening the pause menu, and regaining focus restores it.
		Call("OnApplicationFocus", "false");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Shown("pauseLbl"));
		Call("OnApplicationFocus", "true");
		Assert.Equal(1f, Time.timeScale);

		// An app pause stops time and does open the pause menu.
		Call("OnApplicationPause", "true");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("pauseLbl"));
		// Already paused: coming back leaves the menu up until the player resumes.
		Call("OnApplicationPause", "false");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void BackKeyClosesTheTopPopupFirst ()
	{
		Load();
		// Before play starts, Escape closes the tutorial.
		Run("key Escape", "wait 0.02");
		Assert.False(Shown("TutorialPanel"));

		Started();
		// During play the first press opens pause; each later press closes only the topmost popup,
		// so the confirm box closes back to pause and then pause itself closes.
		Run("key Escape", "wait 0.02");
		Assert.True(Shown("pauseLbl"));
		Call("ShowInstructionsClicked");
		Run("key Escape", "wait 0.02");
		Assert.False(Shown("instructionTitle"));
		Call("BackToMainMenuClicked");
		Run("key Escape", "wait 0.02");
		Assert.False(Shown("confirmLbl"));
		Assert.True(Shown("pauseLbl"));
		Run("key Escape", "wait 0.02");
		Assert.False(Shown("pauseLbl"));

		// From the pay-to-continue path, successive presses show the continue panel, then the
		// results, then leave for the menu.
		Call("BtnPayContinueWithMoney");
		Run("key Escape", "wait 0.02");
		Assert.True(Shown("continueLbl"));
		Run("key Escape", "wait 0.02");
		Assert.True(Shown("gameOverTitle"));
		Run("key Escape", "wait 0.02");
		Assert.Contains("LoadLevel TSMenu", Log);
	}

	[Fact]
	public void GameOverShowsTheReasonThenReloadsTheLevel ()
	{
		TSGameController first = Started();
		// Losing condition 0 gives "YOU SHOT YOURSELF"; the level reloads between 2.9 and 3.1 s
		// after GameOver.
		first.loosingCondition = 0;
		Call("GameOver");
		Assert.Equal("YOU SHOT YOURSELF", Banner);
		Run("wait 2.9");
		Assert.DoesNotContain("LoadLevel TSMain", Log);
		Run("wait 0.2");
		Assert.Contains("LoadLevel TSMain", Log);
		// Unity's == reports the destroyed old controller as null, and the reloaded scene has a
		// new one with the tutorial open again.
		Assert.True(first == null);
		Assert.NotSame(first, Game);
		Assert.True(Shown("TutorialPanel"));
	}

	[Fact]
	public void PadSticksMoveTheDragZonesAndTiltTheShips ()
	{
		Load();
		// With one player, pad 0 drives both ships: full up on the left stick and full down on the
		// right tilt each ship 45 degrees and move the red zone to z 3 and the blue to z -3.
		Run("pad 0 LeftStickY 1", "pad 0 RightStickY -1", "wait 0.1");
		Assert.Equal(Quaternion.AngleAxis(45, Vector3.forward).ToString(), Game.redShip.transform.localRotation.ToString());
		Assert.Equal(Quaternion.AngleAxis(45, Vector3.forward).ToString(), Game.blueShip.transform.localRotation.ToString());
		Assert.Equal(3f, Game.dragZoneRedShip.transform.position.z, 3);
		Assert.Equal(-3f, Game.dragZoneBlueShip.transform.position.z, 3);

		// Two players: one pad each, and the second pad's stick turns the blue ship the other way.
		Load("TSTwoPlayers");
		Run("pad 0 LeftStickY 1", "wait 0.02");
		Assert.Equal(Quaternion.AngleAxis(45, Vector3.forward).ToString(), Game.redShip.transform.localRotation.ToString());
		Assert.Equal(Quaternion.identity.ToString(), Game.blueShip.transform.localRotation.ToString());
		Run("pad 1 LeftStickY 1", "wait 0.02");
		Assert.Equal(Quaternion.AngleAxis(-45, Vector3.forward).ToString(), Game.blueShip.transform.localRotation.ToString());
	}

	[Fact]
	public void CameraShakeDiesAwayBackToItsRestPlace ()
	{
		Load();
		// A shake of 0.5 moves the camera off its rest at (0, 15, 0), and it is back there within
		// 0.6 s.
		Call("SetCameraShakePower", "0.5");
		Run("wait 0.1");
		Assert.NotEqual("(0.00, 15.00, 0.00)", Camera.main.transform.position.ToString());
		Run("wait 0.5");
		Assert.Equal("(0.00, 15.00, 0.00)", Camera.main.transform.position.ToString());
	}

	[Fact]
	public void EachWaveColoursTheFogAndADarkBackgroundOnHighEndDevicesOnly ()
	{
		Load();
		Color fog = Game.fogMaterial.GetColor("_EmisColor");
		// On the default 4096 MB device each call changes the fog colour with alpha 0.5 and
		// darkens the background until its brightest channel is 0.125.
		Call("ModifyWaveColour");
		Color next = Game.fogMaterial.GetColor("_EmisColor");
		Assert.NotEqual(fog.ToString(), next.ToString());
		Assert.Equal(0.5f, next.a);
		Color back = Camera.main.backgroundColor;
		Assert.Equal(0.125f, System.Math.Max(back.r, System.Math.Max(back.g, back.b)), 3);

		Reset();
		// With 512 MB the fog gets (0.2, 0.3, 0.6, 0.5) instead.
		SystemInfo.systemMemorySize = 512;
		Host.Program.Load("TSMain");
		Call("ModifyWaveColour");
		Assert.Equal(new Color(0.2f, 0.3f, 0.6f, 0.5f).ToString(), Game.fogMaterial.GetColor("_EmisColor").ToString());
	}
}
