/*
 * Checks wave flow and the spawners of TSMain: the kills that clear a wave and the next wave's
 * banner, fog and enemies, per-ship kills in two-player mode, the boss wave and waves past the
 * last defined one, the anti-block timer, the weighted draw and spawn-depth helpers, survival
 * spawning, asteroid caps and difficulty, and power-up drops. Private fields and methods are
 * reached through Scene's reflection helpers Get, Set and Invoke, and live clones are counted by
 * their instantiated names. Difficulty and cap fields are set on the controller after Load and
 * before the calls that read them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>
/// Waves and the boss, survival mode, asteroids and power-up drops.
/// </summary>
public class WaveTests
{
	[Fact]
	public void ClearingAWaveStartsTheNextWithItsBannerAndFog ()
	{
		Started();
		// 5.5 s into wave 1 its 3 enemies are all out, so the third kill clears the wave.
		Run("wait 5.5");
		Assert.Equal(3, Count("Enemy(Clone)"));
		Color fog = Game.fogMaterial.GetColor("_EmisColor");
		Call("IncrementNumberOfKills");
		Call("IncrementNumberOfKills");
		Assert.Equal("WAVE 1", Banner);
		Call("IncrementNumberOfKills");
		Assert.Equal("WAVE 2", Banner);
		Assert.Equal("WAVE 2", Text("nWavesText"));
		// The kill label keeps the running total, 3, across waves.
		Assert.Equal("3", Text("nKillsText"));
		Assert.NotEqual(fog.ToString(), Game.fogMaterial.GetColor("_EmisColor").ToString());
		Run("wait 1.1");
		// 1.1 s after the banner wave 2 has 4 enemies of either kind.
		Assert.Equal(4, Count("Enemy(Clone)") + Count("Kamikaze(Clone)"));
	}

	[Fact]
	public void KillsInTwoPlayerModeCountForTheirShip ()
	{
		Started("TSTwoPlayers");
		// The index picks the ship: 0 counts for red, 1 for blue, and the total counts both.
		Call("IncrementNumberOfKills", "0");
		Call("IncrementNumberOfKills", "1");
		Call("IncrementNumberOfKills", "1");
		Assert.Equal("1", Text("redKillsLbl"));
		Assert.Equal("2", Text("blueKillsLbl"));
		Assert.Equal(3, TSGameController.nTotalKills);
	}

	[Fact]
	public void OneEnemyWaveBringsTheBossWhoseHitPointsGrowEverySixthWave ()
	{
		Started();
		// Five forced waves from wave 1 reach wave 6, the boss wave, whose boss has 100 hit
		// points.
		for (int i = 0; i < 5; ++i)
			Call("ForceWaveGeneration");
		Assert.Equal("WAVE 6 - BOSS", Banner);
		Run("wait 1.1");
		Assert.Equal(1, Count("BossFrigate(Clone)"));
		Assert.Contains("Boss frigate: 100 hit points", Log);

		// Past the last defined wave, the last one grows by half the waves completed each time.
		Call("ForceWaveGeneration");
		// The last defined wave's 1 enemy plus half of the 6 waves completed gives 4; the next
		// wave adds half of 7, rounded down to 3, giving 7.
		Assert.Equal(1 + 3, TSGameController.currentWave.nEnemies);
		Call("ForceWaveGeneration");
		Assert.Equal(4 + 3, TSGameController.currentWave.nEnemies);
		for (int i = 0; i < 4; ++i)
			Call("ForceWaveGeneration");
		// Wave 12 is the next sixth wave, and its boss has 150 hit points, 50 more than wave 6.
		Assert.Equal("WAVE 12", Banner);
		Run("wait 1.1");
		Assert.Contains("Boss frigate: 150 hit points", Log);
	}

	[Fact]
	public void AntiBlockTimerForcesTheNextWaveButNotOnTheBossOrTheFifthWave ()
	{
		Started();
		Run("wait 7");
		// At 7 s no wave has been forced yet, but by 17.5 s the timer has moved to wave 2.
		Assert.Equal("WAVE 1", Banner);
		Run("wait 10.5");
		Assert.Equal("WAVE 2", Banner);

		// After a reset the timer forces the next wave within 10.1 s, except at index 4, the fifth
		// wave.
		Call("ResetAntiBlockSystem");
		Run("wait 10.1");
		Assert.Equal("WAVE 3", Banner);

		Call("ForceWaveGeneration");
		Call("ForceWaveGeneration");
		Assert.Equal(4, TSGameController.currentWaveIndex);
		Call("ResetAntiBlockSystem");
		Run("wait 10.1");
		Assert.Equal(4, TSGameController.currentWaveIndex);

		// The boss wave never arms the timer by itself.
		Call("ForceWaveGeneration");
		Run("wait 12");
		Assert.Equal(5, TSGameController.currentWaveIndex);
	}

	[Fact]
	public void WeightedDrawPicksByWeightAndGivesMinusOneWhenNothingWeighs ()
	{
		TSGameController game = Load();
		int[] items = { 10, 11, 12 };
		// Weights 0, 100, 0 can only pick the middle item, 11; all-zero weights give -1.
		Assert.Equal(11, game.WeightedRandom(items, new[] { 0, 100, 0 }, 3));
		Assert.Equal(-1, game.WeightedRandom(items, new[] { 0, 0, 0 }, 3));
		// Only the first nItems weights take part.
		Assert.Equal(-1, game.WeightedRandom(items, new[] { 0, 0, 100 }, 2));
		// 50, 0, 50 gives 10 or 12, never the zero-weight 11.
		Assert.Contains(game.WeightedRandom(items, new[] { 50, 0, 50 }, 3), new[] { 10, 12 });
	}

	[Fact]
	public void EnemiesSpawnAtLeastTwoAndAHalfApartOrStepOn ()
	{
		TSGameController game = Load();
		for (int i = 0; i < 50; ++i)
		{
			// The next depth is more than 2.5 from the last, or else exactly last + 2.5, wrapping
			// to -5 when that passes 5; for a last of 3, 5.5 wraps to -5.
			float last = Random.Range(-7f, 7f);
			Set(game, "lastZPos", last);
			float z = (float)Invoke(game, "GetZPos", 0);
			Assert.True(Mathf.Abs(z - last) > 2.5f || z == (last + 2.5f > 5f ? -5f : last + 2.5f));
		}
		// Type 6 steps by 1 and wraps past 6.5.
		Set(game, "lastZPos", 2f);
		Assert.Equal(3f, (float)Invoke(game, "GetZPos", 6));
		// 6 + 1 = 7 passes 6.5, so it wraps to -6.5.
		Set(game, "lastZPos", 6f);
		Assert.Equal(-6.5f, (float)Invoke(game, "GetZPos", 6));
	}

	[Fact]
	public void SurvivalModeSpawnsAtRandomPlacesMoreAsDifficultyGrows ()
	{
		TSGameController game = Load();
		// survivalMode is set before the tutorial closes so the session runs in survival.
		game.survivalMode = true;
		Call("BtnCloseTutorialPopUpClicked");
		Run("wait 12");
		// 12 s after the close one enemy is out, placed within 4 of the centre on both axes.
		Assert.Equal(1, Count("Enemy(Clone)") + Count("Kamikaze(Clone)"));
		GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
		Assert.InRange(enemy.transform.position.x, -4f, 4f);
		Assert.InRange(enemy.transform.position.z, -4f, 4f);

		// At difficulty 2.3 a second enemy comes within 3.1 s, and after a kill a third; survival
		// kills leave nTotalKills at 0.
		game.difficultyMultiplier = 2.3f;
		Run("wait 3.1");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
		// A kill makes room for the next one.
		Call("IncrementNumberOfKills");
		Run("wait 3.1");
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.Equal(0, TSGameController.nTotalKills);
	}

	[Fact]
	public void AsteroidsSpawnUpToTheCapWithRandomSizePushAndMaterial ()
	{
		TSGameController game = Load();
		Call("InvokeAsteroids");
		Run("wait 3");
		// Three asteroids are out after 3 s and two more seconds add none, so the default cap is
		// 3; each has scale 0.5 to 1.5, a flat push within ±5 in x and one of the controller's
		// materials.
		Assert.Equal(3, Count("Asteroid(Clone)"));
		foreach (GameObject a in EngineLoop.Scene.Where(o => o.name == "Asteroid(Clone)"))
		{
			Assert.InRange(a.transform.localScale.x, 0.5f, 1.5f);
			Assert.InRange(a.rigidbody.velocity.x, -5f, 5f);
			Assert.Equal(0f, a.rigidbody.velocity.y);
			Assert.Contains(a.renderer.sharedMaterial, game.asteroidMaterials);
		}
		Run("wait 2");
		Assert.Equal(3, Count("Asteroid(Clone)"));
	}

	[Fact]
	public void DifficultyRisesEveryStepOfAsteroidsAndRaisesTheirCapAndHitPoints ()
	{
		TSGameController game = Load();
		// Difficulty starts at 1 and rises by 0.5 on every second call, so 3 calls give 1.5 and 4
		// give 2.
		game.difficultyIncreaseAsteroidCount = 2;
		game.maxAsteroids = 100;
		game.difficultyMultiplierIncrease = 0.5f;
		for (int i = 0; i < 3; ++i)
			Call("SpawnAsteroids");
		Assert.Equal(1.5f, game.difficultyMultiplier);
		Assert.False(game.spawnAsteroidsWhenEnemy);
		Call("SpawnAsteroids");
		Assert.Equal(2f, game.difficultyMultiplier);
		for (int i = 0; i < 4; ++i)
			Call("SpawnAsteroids");
		// The step that reaches 2.5 lets asteroids come beside enemies only at the next one.
		Assert.Equal(3f, game.difficultyMultiplier);
		Assert.True(game.spawnAsteroidsWhenEnemy);
		for (int i = 0; i < 2; ++i)
			Call("SpawnAsteroids");
		// Two more calls leave it at 3, so the rise stops there; the newest asteroid has 3 hit
		// points, equal to the difficulty here.
		Assert.Equal(3f, game.difficultyMultiplier);
		Run("wait 0.02");
		Assert.Equal(3f, EngineLoop.Scene.Last(o => o.name == "Asteroid(Clone)").GetComponent<TSAsteroid>().hitpoints);

		// The cap: 3 asteroids plus what the difficulty adds.
		game = Load();
		// At difficulty 2 six spawns leave 4 asteroids, the 3 of the base cap plus 1.
		game.difficultyMultiplier = 2f;
		for (int i = 0; i < 6; ++i)
			Run("call GameController SpawnAsteroids", "wait 0.02");
		Assert.Equal(4, Count("Asteroid(Clone)"));
	}

	[Fact]
	public void AsteroidFragmentsTakeTheSpawnersLook ()
	{
		TSGameController game = Load();
		game.difficultyMultiplier = 2f;
		Call("SpawnAsteroids");
		Run("wait 0.02");
		GameObject spawner = GameObject.Find("Asteroid(Clone)");
		// A fragment spawned from an existing asteroid copies its material, velocity, scale and
		// position, and at difficulty 2 gets 2 hit points; Last is the newest object in the scene.
		game.SpawnAsteroid(game.asteroids[0].gameObject, spawner);
		GameObject fragment = EngineLoop.Scene.Last();
		Assert.Same(spawner.renderer.sharedMaterial, fragment.renderer.sharedMaterial);
		Assert.Equal(spawner.rigidbody.velocity.ToString(), fragment.rigidbody.velocity.ToString());
		Assert.Equal(spawner.transform.localScale.ToString(), fragment.transform.localScale.ToString());
		Assert.Equal(spawner.transform.position.ToString(), fragment.transform.position.ToString());
		Assert.Equal(2f, fragment.GetComponent<TSAsteroid>().hitpoints);
	}

	[Fact]
	public void PowerUpsDropAmongTheUnlockedOnesAfterTheCooldown ()
	{
		TSGameController game = Load("TSMain", "Ship0PowerUp2 1");
		// Only ship 0's power-up 2 is unlocked; after the 5.1 s wait drops are retried until one
		// lands, which comes as type 2 at (1, 0, 2).
		Run("wait 5.1");
		for (int i = 0; i < 60 && Count("PowerUp(Clone)") == 0; ++i)
			Call("DropPowerUp", "1,0,2", null, "1");
		Assert.Equal(1, Count("PowerUp(Clone)"));
		Assert.Equal(2, GameObject.Find("PowerUp(Clone)").GetComponent<TSPickup>().type);
		Assert.Equal("(1.00, 0.00, 2.00)", GameObject.Find("PowerUp(Clone)").transform.position.ToString());

		for (int i = 0; i < 20; ++i)
			Call("DropPowerUp", "1,0,2", null, "1");
		Assert.Equal(1, Count("PowerUp(Clone)"));

		// Nothing unlocked: only the coin slot weighs, and it drops nothing.
		Load();
		Run("wait 5.1");
		for (int i = 0; i < 20; ++i)
			Call("DropPowerUp", "1,0,2", null, "1");
		Assert.Equal(0, Count("PowerUp(Clone)"));
	}

	[Fact]
	public void UnlockedPowerUpsAndTheCoinSlotShareTheWeight ()
	{
		TSGameController game = Load("TSMain", "SelectedAircraft 1", "Ship1PowerUp0 1", "Ship1PowerUp1 2", "Ship1PowerUp3 1");
		// Ship 1's unlocked power-ups 0, 1 and 3 and the fifth, coin slot each weigh 25, 4 × 25 =
		// 100, and the locked power-up 2 weighs 0.
		Assert.Equal(new[] { 25, 25, 0, 25, 25 }, Get<int[]>(game, "pwrupProb"));
	}
}
