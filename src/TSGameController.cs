/*
 * Runs one play session of a ship shooter in Unity. It sets up the play zone and ships, plays an
 * opening tutorial line, spawns wave or survival enemies and asteroids on repeating timers, and
 * counts kills. It then moves through the continue, in-game store and game-over screens before
 * loading another scene. Control runs from Start and the tutorial popup to InitTutorial and
 * ProcessTutorial, which call InvokeEnemies; repeating SpawnEnemy calls feed kills back through
 * IncrementNumberOfKills, which advances waves. Update acts as a per-frame state machine whose
 * early returns let one phase run per frame. Overlay flags shared across all paths are read by
 * GameInPause to halt spawning, so callers must set or clear them in the order shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;
using UnityEngine.UI;
using TS.InAppPurchase;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using ChartboostSDK;

/// <summary>
/// Awake stores the first instance in s_Instance, and IncrementNumberOfKills reaches its own pause
/// check through that static, so an enabled instance must have run Awake before kills are counted.
/// </summary>
public class TSGameController : MonoBehaviour
{
	/// <summary>
	/// IncreaseDifficulty raises difficultyMultiplier whenever totalAsteroidsCounter is a positive
	/// multiple of this value; 0 or less turns the increase off.
	/// </summary>
	[Header("[Configuration ------------------]")]
	/// <summary>
	/// The number of asteroids spawned to increase difficulty. Usually a multiple of 100.
	/// </summary>
	public int difficultyIncreaseAsteroidCount;
	
	/// <summary>
	/// Prefabs picked at random by SpawnAsteroids; the array must not be empty when that method
	/// runs.
	/// </summary>
	public TSAsteroid[] asteroids;
	
	/// <summary>
	/// Optional; when non-empty, one material is picked per spawned asteroid and copied to its
	/// child renderers.
	/// </summary>
	public Material[] asteroidMaterials;

	/// <summary>
	/// Lets asteroids keep spawning while enemyCounter is above zero; IncreaseDifficulty switches
	/// it on once difficultyMultiplier has reached spawnAsteroidsWhenEnemyDifficultyOveride.
	/// </summary>
	public bool spawnAsteroidsWhenEnemy;

	/// <summary>
	/// Chooses between the endless survival spawner and the wave system; SpawnEnemy, InvokeEnemies
	/// and IncrementNumberOfKills each branch on it.
	/// </summary>
	public bool survivalMode;

	private int N_TIMES_TO_AD = 6 ;
	/// <summary>
	/// limit the number of continues per game session
	/// </summary>
	private int MAX_CONTINUES = 3;
	/// <summary>
	/// Price of the next continue, indexed by nContinues: the first costs 250, the second 750, the
	/// third 2500. WeHaveAnotherTry allows a continue while nContinues is below MAX_CONTINUES.
	/// </summary>
	private int[] continuePrices = new int[]{250, 750, 2500}; //limitted to 3 uses max giving 0 and 3
	/// <summary>
	/// EnableInGameStorePanel compares the coin shortfall with the first entry to decide which pack
	/// to offer, and the chosen entry is shown as the reward.
	/// </summary>
	private int[] packRewards = new int[] {500, 5000}; //coin rewards for differents packs
	
	/// <summary>
	/// Scales asteroid and fragment hit points and the asteroid and survival-enemy caps; it starts
	/// at 1 and grows by difficultyMultiplierIncrease while still below maxDifficulty, so it can
	/// end at or just past that value.
	/// </summary>
	public float difficultyMultiplier = 1f;
	public float difficultyMultiplierIncrease = 0.1f;
	public float maxDifficulty = 3f;
	public float asteroidMinVelocity = 1f; // Not implemented!
	public float asteroidMaxVelocity = 2f; // Not implemented!
	/// <summary>
	/// Used by InvokeAsteroids both as the delay before the first SpawnAsteroids call and as the
	/// interval between later calls.
	/// </summary>
	public float asteroidSpawnDelay = 0.5f;
	/// <summary>
	/// Base live-asteroid cap; SpawnAsteroids spawns while asteroidCounter is below maxAsteroids +
	/// (difficultyMultiplier - 1), e.g. 3 + 0.5 = 3.5 at multiplier 1.5, allowing up to 4 live
	/// asteroids.
	/// </summary>
	public int maxAsteroids = 3;
	/// <summary>
	/// Session limit on spawned asteroids; any negative value means no limit.
	/// </summary>
	public int spawnAsteroidAmount = -1;
	public float asteroidAlignToPlaneSpeed = 1f;
	public float spawnAsteroidsWhenEnemyDifficultyOveride = 2.5f;
	public bool countFragments = true;

	public TSWave[] waves;

	/// <summary>
	/// Survival cap before scaling: SpawnEnemySurvivalMode spawns while enemyCounter is below
	/// maxEnemy times the floored difficulty multiplier.
	/// </summary>
	public int maxEnemy = 1;
	/// <summary>
	/// Survival-mode session limit on spawned enemies; any negative value means unlimited.
	/// </summary>
	public int spawnEnemyAmount = -1;
	/// <summary>
	/// Survival timing: InvokeEnemies waits this many seconds for the first SpawnEnemy call and
	/// three times as long between later calls.
	/// </summary>
	public float spawnEnemyEverySecond = 1f;
	/// <summary>
	/// Per-cycle survival spawn chance compared with Random.value, so 1 spawns on every cycle the
	/// caps allow and 0 stops InvokeEnemies from scheduling survival spawns at all.
	/// </summary>
	public float spawnEnemyChance = 1f;
	// two player mode
	//--------------------------------------
	public bool isTwoPlayerMode = false;
	/// <summary>
	/// Factor applied to every AddPoints call before the points reach toPoints.
	/// </summary>
	[HideInInspector]
	public int scoreMultiplier = 1;
	/// <summary>
	/// Single-player loss reason read by GameOver and SetGameOverScreen: 0 shot yourself, 1 enemy
	/// reached the limit, 2 killed by an enemy; any other value gives the generic game-over text.
	/// </summary>
	[HideInInspector]
	public int loosingCondition = -1;
	/// <summary>
	/// Two-player result read by SetGameOverScreen2Player: 0 and 1 pick the title and which
	/// colour's victory is counted; any other value shows the generic title and counts no victory.
	/// </summary>
	[HideInInspector]
	public int loosingCondition2Player = -1;
	//--------------------------------------
	
	[HideInInspector]
	public static int currentWaveIndex;
	/// <summary>
	/// These wave counters are static, so they survive a scene reload; Start resets nTotalKills and
	/// currentWaveIndex, and InvokeEnemies resets the wave counters when a waves-mode run begins.
	/// wavesCompleted counts wave advances and, past the defined waves, sets how many extra enemies
	/// the reused last wave gets.
	/// </summary>
	[HideInInspector]
	public static int wavesCompleted;
	[HideInInspector]
	public static int enemiesInWaveGenerated = 0;
	[HideInInspector]
	public static int enemiesInWaveDestroyed = 0;
	/// <summary>
	/// Enemies of the current wave still to spawn; SpawnEnemyWavesMode counts it down, and
	/// IncrementNumberOfKills ends the wave only when it is 0 and enemiesInWaveDestroyed equals
	/// currentWave.nEnemies.
	/// </summary>
	[HideInInspector]
	public static int remainigEnemies;
	/// <summary>
	/// Session kill total shown in the HUD and used for records, coins, achievements and the share
	/// message.
	/// </summary>
	[HideInInspector]
	public static int nTotalKills;
	
	/// <summary>
	/// Wave definition in play; a wave with nEnemies equal to 1 is treated as a boss wave for
	/// titles, enemy clearing and the anti-stall timer.
	/// </summary>
	[HideInInspector]
	public static TSWave currentWave;
	
	/// <summary>
	/// Number of entries in waves, set by InvokeEnemies; wave indexes at or past it reuse the last
	/// entry.
	/// </summary>
	[HideInInspector]
	public static int definedWaves = 0;

	/// <summary>
	/// Camera whose field of view AdaptPlayZone widens on narrower screens.
	/// </summary>
	public UnityEngine.Camera gameCamera;

	/// <summary>
	/// Score Texts for single player mode
	/// </summary>
	public Text nKillsText, nWavesText;
	
	/// <summary>
	/// Score Texts for two player mode
	/// </summary>
	public Text redKillsLbl, blueKillsLbl;
	
	/// <summary>
	/// Vaariables to save two players score. 
	/// Variables necessary because in some methods (e.g. in RestartGame()) do not know which player has scored.
	/// </summary>
	public int redKills, blueKills;
	
	/// <summary>
	/// Defines the red ship with his base
	/// </summary>
	public GameObject redShip;
	/// <summary>
	/// GetTSPlayerReferences replaces this with the high- or low-detail base variant, so the
	/// inspector value is not kept.
	/// </summary>
	public GameObject redShipBase;
	public GameObject redShipBaseLow, redShipBaseHigh;
	
	/// <summary>
	/// Defines the blue ship with his base
	/// </summary>
	public GameObject blueShip;
	public GameObject blueShipBase;
	public GameObject blueShipBaseLow, blueShipBaseHigh;
	
	/// <summary>
	/// Both continue paths re-activate these frigates before play resumes.
	/// </summary>
	public GameObject blueFragate, redFragate;
	/// <summary>
	/// Spawned by DropPowerUp, which reads a TSPickup component from the new instance.
	/// </summary>
	public GameObject powerUpPrefab;
	/// <summary>
	/// Boss prefab spawned when the weighted enemy pick in SpawnEnemyWavesMode returns -1.
	/// </summary>
	public TSFrigate enemyBoss;	
	/// <summary>
	/// Found on the ship object or a parent; the tutorial end and both continue paths call it
	/// directly to reset ships, invulnerability and shooting.
	/// </summary>
	private TSPlayer playerRedShip;
	private TSPlayer playerBlueShip;
	
	/// <summary>
	/// For Screen shake effects
	/// </summary>
	private TSCameraShake cameraShake;
	
	//-----------------------------------
	
	public int[] enemiesIndex;
	/// <summary>
	/// Enemy prefabs indexed by the values in enemiesIndex; WeightedRandom pairs
	/// currentWave.enemyProb with enemiesIndex, so both must cover the wave's enemyProb length.
	/// </summary>
	public TSEnemy[] enemies;
	
	/// <summary>
	/// Power-up ids paired with pwrupProb in DropPowerUp; id 4 is the extra final slot, which drops
	/// nothing.
	/// </summary>
	private int[] pwrupIndexes = new int[]{0, 1, 2, 3, 4};
	
	/// <summary>
	/// Play area size on the y = 0 plane, measured by CalcBounds from the camera's corner rays; the
	/// half values are kept alongside it.
	/// </summary>
	public float gameWidth;
	public float gameHeight;
	public float gameWidthHalf;
	public float gameHeightHalf;
	
	/// <summary>
	/// Hits of rays through the four viewport corners, each moved to y = 0 by CalcBounds.
	/// </summary>
	private RaycastHit bottomLeft;
	private RaycastHit bottomRight;
	private RaycastHit topRight;
	private RaycastHit topLeft;
	
	private int spawnEnemyCounter = 0;
	/// <summary>
	/// Asteroids spawned this session; it drives difficulty steps and the spawnAsteroidAmount
	/// limit.
	/// </summary>
	private int totalAsteroidsCounter = 0;
	/// <summary>
	/// Survival enemies spawned this session, checked against spawnEnemyAmount.
	/// </summary>
	private int totalEnemyCounter = 0;	
	
	/// <summary>
	/// Z of the last wave enemy spawned; GetZPos places the next spawn relative to it.
	/// </summary>
	private float lastZPos = 0;
	
	public Material fogMaterial;
	
	/// <summary>
	/// Accumulated score from AddPoints, already multiplied by scoreMultiplier.
	/// </summary>
	[HideInInspector]
	public int toPoints = 0;
	/// <summary>
	/// Live-asteroid count read by SpawnAsteroids; nothing in this class writes it.
	/// </summary>
	[HideInInspector]
	public int asteroidCounter = 0;
	/// <summary>
	/// Survival-mode enemy count checked against the spawn cap; this class only decrements it, in
	/// IncrementNumberOfKills.
	/// </summary>
	[HideInInspector]
	public int enemyCounter = 0;
	
	/// <summary>
	/// Set once the player has lost. It keeps GameOver and the delayed result screen from running
	/// twice, stops spawning through GameInPause, and makes Update run only the result count-up.
	/// </summary>
	[HideInInspector]
	public bool showingGameOver;
	
	// control if user already watched the reward video
	[HideInInspector]
	public bool videoConsumed;
	/// <summary>
	/// Set by the pause button and by application pause; one of the flags GameInPause reads.
	/// </summary>
	[HideInInspector]
	public bool gamePaused;
	/// <summary>
	/// True from ShowContinuePopUp until the player resumes or gives up; Update then runs its
	/// ten-second countdown, and both game-over menus refuse to open.
	/// </summary>
	[HideInInspector]
	public bool showingContinuePopUp;
	/// <summary>
	/// Marks a wave that advanced while an overlay was open; Update starts its counters and
	/// spawning when the engage countdown finishes.
	/// </summary>
	[HideInInspector]
	public bool launchNewWave = false;

	// for time acceleration on continue menu
	[HideInInspector]
	private float tContinue;

	/// <summary>
	/// Animated text shared by tutorial lines, wave titles, game-over reasons and the 3-2-1-GO
	/// countdown; Awake hides it.
	/// </summary>
	public EffectManager m_effect_sync;

	private bool showingPause;

	[SerializeField]
	internal Text pauseLbl;
	
	[SerializeField]
	internal Image pauseBck;
	
	[SerializeField]
	internal GameObject[] pauseBtns;

	[SerializeField]
	internal Image pauseBckBlue;

	[SerializeField]
	internal Image darkBackground;

	[SerializeField]
	internal Text continueLbl;
	
	[SerializeField]
	internal Text continueNumbers;
	
	[SerializeField]
	internal Image continueContainer;
	
	/// <summary>
	/// Needs at least four entries: ShowOrHideContinueComponents toggles entries 0, 1 and 3 by
	/// whether the reward video was used.
	/// </summary>
	[SerializeField]
	internal GameObject[] continueBtns;
	
	[SerializeField]
	internal Text continueLblCoins;

	[SerializeField]
	internal Text continueLblSavings;
	
	private bool showingInstructions;
	
	[SerializeField]
	internal Text instructionTitle;
	
    [SerializeField]
	internal Text instructionLbl1;
	
	[SerializeField]
	internal Text instructionLbl2;
	
	[SerializeField]
	internal Text instructionLbl3;

	[SerializeField]
	internal Text instructionLbl4;
	
	[SerializeField]
	internal Image instructionImg;
	
	[SerializeField]
	internal GameObject[] instructionBtns;
	
	/// <summary>
	/// While true, PauseButtonClicked and ShowInstructionsClicked do nothing.
	/// </summary>
	private bool showingConfirmExit;
	
	[SerializeField]
	internal Text confirmLbl;
	
	[SerializeField]
	internal Image confirmBck;
	
	[SerializeField]
	internal GameObject[] confirmBtns;

	[SerializeField]
	internal Image gameOverFrame;

	[SerializeField]
	internal Text gameOverTitle;

	[SerializeField]
	internal Text gameOverScoreLbl;

	[SerializeField]
	internal Text gameOverScore;

	[SerializeField]
	internal Text gameOverBestLbl1;

	[SerializeField]
	internal Text gameOverBestScore;

	[SerializeField]
	internal Text gameOverWavesLbl;

	[SerializeField]
	internal Text gameOverWaves;

	[SerializeField]
	internal Text gameOverBestLbl2;

	[SerializeField]
	internal Text gameOverBestWaves;

	[SerializeField]
	internal GameObject [] gameOverBtns;

	[SerializeField]
	internal Text gameOverLblEnemies;

	[SerializeField]
	internal Text gameOverLblBoss;

	[SerializeField]
	internal Text gameOverLblMultiplier;

	[SerializeField]
	internal Text gameOverLblCoins;

	[SerializeField]
	internal Text gameOverLblTotal;

	[SerializeField]
	internal Text gameOverValueEnemies;

	[SerializeField]
	internal Text gameOverValueBoss;
	
	[SerializeField]
	internal Text gameOverValueMultiplier;

	[SerializeField]
	internal Text gameOverValueCoins;

	[SerializeField]
	internal Text gameOverValueTotal;

	[SerializeField]
	internal Image gameOver2PFrame;

	[SerializeField]
	internal Text gameOver2PTitleP1;

	[SerializeField]
	internal Text gameOver2PTitleP2;

	[SerializeField]
	internal Text gameOver2PP1Lbl;

	[SerializeField]
	internal Text gameOver2PP2Lbl;

	[SerializeField]
	internal Text gameOver2PP1ScoreLbl;

	[SerializeField]
	internal Text gameOver2PP2ScoreLbl;
	
	[SerializeField]
	internal Text gameOver2PP1Score;
	
	[SerializeField]
	internal Text gameOver2PP2Score;

	[SerializeField]
	internal Text gameOver2PWavesLbl;
	
	[SerializeField]
	internal Text gameOver2PWaves;
	
	[SerializeField]
	internal Text gameOver2PBestLbl2;
	
	[SerializeField]
	internal Text gameOver2PBestWaves;
	
	[SerializeField]
	internal Text gameOverValueEnemies2P;
	
	[SerializeField]
	internal Text gameOverValueBoss2P;
	
	[SerializeField]
	internal Text gameOverValueMultiplier2P;
	
	[SerializeField]
	internal Text gameOverValueCoins2P;
	
	[SerializeField]
	internal Text gameOverValueTotal2P;
	
	[SerializeField]
	internal GameObject[] gameOver2PBtns;

	/// <summary>
	/// Steps of the game-over count-up in ProcessNumbersAnimation; the method moves from each step
	/// to the next in order.
	/// </summary>
	public enum ResultAnimState
	{
		AnimState1, //enemies
		AnimState2, //bonus
		AnimState3, //multiplier
		AnimState4, //total
		AnimState5  //savings
	}
	/// <summary>
	/// Count-up step; it starts at AnimState4, so counting begins with earned coins and then moves
	/// to the running total.
	/// </summary>
	private ResultAnimState numberAnim = ResultAnimState.AnimState4;
	
	/// <summary>
	/// Continues used this session; it indexes continuePrices and is capped through
	/// WeHaveAnotherTry.
	/// </summary>
	private int nContinues = 0;
	//---------------------------------------------------
	//	IN-GAME STORE PANEL VARIABLES and OBJECTS
	//---------------------------------------------------
	private int packId = 0;
	[SerializeField]
	internal GameObject inGameStorePanel;
	
	[SerializeField]
	internal Text btnBuyLblPrice;
	
	[SerializeField]
	internal Text btnBuyLblCurrency;
	
	[SerializeField]
	internal Text lblRewardCoins;
	
	[SerializeField]
	internal GameObject disablePanel;

	[SerializeField]
	internal GameObject [] productImages;

	/// <summary>
	/// True while the coin store opened from the continue screen is visible; GameInPause counts it.
	/// </summary>
	[HideInInspector]
	public bool showingInGameStore;

	/// <summary>
	/// Ship models by aircraft index; Start activates only the selected one and reads 20 entries
	/// from each array.
	/// </summary>
	[SerializeField]
	internal GameObject[] blueSpaceShips;
	
	[SerializeField]
	internal GameObject[] redSpaceShips;

	//---------------------------------------------------

	private bool showingInGameTutorial = true;
	
	/// <summary>
	/// True during the 3-2-1-GO countdown after a continue; SpawnEnemy skips spawning while Update
	/// steps the phrases.
	/// </summary>
	public  bool showingCountdownToEngage;
	
	/// <summary>
	/// Static flag set while a reward video plays; it halts the continue countdown in Update.
	/// </summary>
	private static bool viewingVideo;
	
	/// <summary>
	/// Seconds since the current countdown phrase was shown.
	/// </summary>
	private float tCountDown;
	
	/// <summary>
	/// Countdown step: 0 shows 3, 1 shows 2, 2 shows 1 and 3 shows GO!; the step after 3 resumes
	/// play.
	/// </summary>
	private int phraseId;

	/// <summary>
	/// Stored records loaded by RecoveryBestRecords and replaced on game over when beaten.
	/// </summary>
	private int bestKills;

	private int bestWaves;

	private int bossBonus;

	/// <summary>
	/// Coins earned this game, set by the game-over screen and counted up by
	/// ProcessNumbersAnimation.
	/// </summary>
	private int coinsEarned;
	
	private static int nPlays = 0;
	
	/// <summary>
	/// True from InitTutorial until ProcessTutorial finishes; meanwhile Update handles only pad
	/// input and the back button.
	/// </summary>
	private bool showingTutorial;
	
	private float tFirstStepTutorial;

	/// <summary>
	/// Seconds each countdown phrase stays before the next.
	/// </summary>
	private float tPerPhrase = 0.75f;
	
	/// <summary>
	/// Seconds the opening tutorial line stays before enemies start.
	/// </summary>
	private float tTutorialStep1 = 3.5f;

	/// <summary>
	/// Reset in InitTutorial and advanced by scaled frame time in Update, then reported as play
	/// time on game over.
	/// </summary>
	private float tGameSession;

	// Para GAnalytics
	private GoogleAnalyticsV3 tracker;
	
	// Background Sounds
	public  AudioClip inGameMusic;

	// FX Sounds
	public  AudioClip fxBtn;
	 
	public bool bossFrigateGenerated = false;
	public bool bossFrigateDestroyed = false;

	//Instance ok singleton class
	internal static TSGameController s_Instance;
	/// <summary>
	/// Set when a non-boss wave has spawned all its enemies; together with tLastWave it drives the
	/// anti-stall wave advance in Update.
	/// </summary>
	private bool allEnemiesGenerated;
	/// <summary>
	/// Seconds of unpaused play since that point; past TSCommons.PROTECTION_TIME a new wave is
	/// forced.
	/// </summary>
	private float tLastWave;
	/// <summary>
	/// Boss found during a continue on a wave whose index modulo 6 is 5, kept so its firing can
	/// restart after the countdown.
	/// </summary>
	private TSFrigate aFinalBoss;

	// Reference to the PadManager
	public PadController padC;

	/// <summary>
	/// Pad input moves these objects along z in the MoveSpaceShips methods.
	/// </summary>
	public GameObject dragZoneRedShip;
	public GameObject dragZoneBlueShip;
	
	/// <summary>
	/// Records that time ran below normal speed when the pause menu opened, so unpausing restores
	/// 0.5 instead of 1.
	/// </summary>
	private bool inBulletTime;

	/// <summary>
	/// Time of the last real power-up drop; DropPowerUp waits TSCommons.PWRUP_COLDDOWN after it.
	/// </summary>
	private float tPicked;

	public GameObject TutorialPanel;
	public GameObject redshipTutorialThings;
	public GameObject blueshipTutorialThings;
	public GameObject blackPanel;

	/// <summary>
	/// Effect on the PerspectiveUICamera object, enabled behind menus on high-end devices only.
	/// </summary>
	private GlitchEffect glitchEffect;
	
	/// <summary>
	/// Only the first instance hides the text effect, starts ads and becomes s_Instance; a later
	/// instance keeps running but leaves s_Instance on the first.
	/// </summary>
	void Awake ()
	{
        if (s_Instance==null)
        {
			m_effect_sync.gameObject.SetActive (false);
			InitAdvertisment ();
            s_Instance = this;
        }
    }

	/// <summary>
	/// Paired with OnDisable so the Chartboost callbacks are removed when this object is disabled.
	/// </summary>
	void OnEnable()
	{
		//Subscribe to all the delegate methods that you want to receive callbacks for.
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
	}

	void didClickInterstitial(CBLocation location){
	}
	
	/// <summary>
	/// Chartboost asks this before showing an interstitial; display is allowed only while the
	/// game-over state is set.
	/// </summary>
	bool shouldDisplayInterstitial(CBLocation location) {
		if(showingGameOver){
			return true;
		}else{
			return false;
		}
	}

	void didClickBanner(){
	}
	void OnDisable()
	{
		//Unsubscribe to all the delegate methods.
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
	}
	
	public int GetCurrentWave()
	{
		return currentWaveIndex;
	}


	/// <summary>
	/// Turns on ad precaching and initializes Unity Ads when the platform supports them; otherwise
	/// it only logs.
	/// </summary>
	void InitAdvertisment ()
	{
		if (Advertisement.isSupported) {
			// Initialize Unity Ads:
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID",false);
		} else {
			Debug.Log("Platform not supported");
		}
	}

	
	/// <summary>
	/// Order matters here: the play zone and player references are set before the HUD and bounds,
	/// and the tutorial popup may be closed at the end, which schedules InitTutorial right away.
	/// </summary>
	void Start ()
	{				
        // Avoids Gameplay to be locked at 30fps
        Application.targetFrameRate = 60;

		AdaptPlayZone();

		glitchEffect = GameObject.Find("PerspectiveUICamera").GetComponent<GlitchEffect>();

		if(glitchEffect != null){
			glitchEffect.enabled = false;
		}

		Chartboost.cacheInterstitial (CBLocation.GameOver);
		HideAllInGameMenus();
		GetTSPlayerReferences();
		RecoveryBestRecords();
		
		nTotalKills = 0;
		currentWaveIndex = 0;
        redKills = 0;
        blueKills = 0;
		nContinues = 0;
		
		// Time.timeScale is global and carries across scene loads, so it is reset in case a
		// previous scene left it at 0.
		Time.timeScale = 1;
		
        gamePaused = false;
       
        // Shows the selected aircraft model for both players and hides the other 19.
        for (int i = 0; i < 20; ++i)
        {
            
            int selectedAircraft = TSCommons.instance.GetSelectedAircraft();
			Debug.Log("SELECTED SPACESHIP : "+selectedAircraft);
            if (i == selectedAircraft)
            {
                blueSpaceShips[i].SetActive(true);
                redSpaceShips[i].SetActive(true);
                
            }
            else
            {
                blueSpaceShips[i].SetActive(false);
                redSpaceShips[i].SetActive(false);
                
            }
        }
		
		// Analytics are optional: tracker stays null without an object tagged Analytics, and the
		// log calls check it first.
		GameObject go = GameObject.FindGameObjectWithTag("Analytics");
        if (go != null)
        {
            tracker = go.GetComponent<GoogleAnalyticsV3>();
        }
		
		if (!isTwoPlayerMode)
		{
        	nWavesText.text = Language.Get("LBLWAVE") + " " + (currentWaveIndex + 1);
        	nKillsText.text = nTotalKills + "";
		}
		else
		{
			redKillsLbl.text = "0";
			blueKillsLbl.text = "0";
		}
		
		// Gives the first wave its random fog colour and measures the play area after
		// AdaptPlayZone has set the field of view.
		ModifyWaveColour();
		CalcBounds();
		
		allEnemiesGenerated = false;
		
		// Builds the power-up weights from the selected ship before any enemy can drop one.
		PreparePWRUPSProb();

		//analytics single-two player mode
		
		if(isTwoPlayerMode){
			// Log screen(optional)
			if(tracker != null){
				tracker.LogScreen("2PlayerMode");
			}
		}
		else{
			// Log screen(optional)
			if(tracker != null){
				tracker.LogScreen("1PlayerMode");
			}
		}
		
		showingInGameTutorial = true;
		
		// A stored skip flag closes the tutorial popup immediately, which also starts the music
		// and the tutorial line.
		if (PlayerPrefs.HasKey("TutorialSkipped"))
		{
			BtnCloseTutorialPopUpClicked();
		}
	}
	
	
	
	#region tutorial pwrup Calcs
	
	/// <summary>
	/// Drop weights matching pwrupIndexes position for position, built once per session by
	/// PreparePWRUPSProb.
	/// </summary>
	private int[] pwrupProb;
	
	//----------------------------------------------
	private void PreparePWRUPSProb ()
	//----------------------------------------------
	{
		// Gives every unlocked power-up (value above 0) and one extra final slot the same weight,
		// and locked ones 0. Example: four entries with two unlocked give weight 100 / 3 = 33 and
		// pwrupProb [33, 0, 33, 0, 33]; the final slot maps to id 4, which DropPowerUp treats as
		// no drop.
		int[] powerUpSelected = TSCommons.instance.GetShipPowerUps(TSCommons.instance.GetSelectedAircraft());
		
		int nDesbloqued = 0;
		
		for (int i = 0; i < powerUpSelected.Length; ++i)
			if (powerUpSelected[i] > 0)
				nDesbloqued++;
			
		// Integer division, so the weights need not add up to 100; with nothing unlocked the final
		// slot alone gets 100.
		int weightPow = 100 / (nDesbloqued + 1);
		
		pwrupProb = new int[powerUpSelected.Length + 1];
		
		for (int i = 0; i < pwrupProb.Length; ++i)
		{
			if (i < powerUpSelected.Length)
			{
				if (powerUpSelected[i] > 0)
				{
					pwrupProb[i] = weightPow;
				}
				else
				{
					pwrupProb[i] = 0;
				}
			}
			else //para coins
			{
				pwrupProb[i] = weightPow;
			}
		}
	}
	
	#endregion
	
	#region unity screen responsive
	
	public void ShakeGrid (Vector3 shakeVortex, bool implosion)
	{
		return;
	}
	
	//----------------------------------------------
	private void AdaptPlayZone ()
	//----------------------------------------------
	{
        // Reads the main camera's aspect but changes gameCamera: 1.7 and above (e.g. 1.78) and 1.6
        // up to 1.7 keep the scene field of view; 1.5 up to 1.6 sets 65; anything narrower, e.g.
        // 1.33, sets 70.
        if (Camera.main.aspect >= 1.7) // 16:9
        {
            Debug.Log("16:9");
        }
        else if (Camera.main.aspect >= 1.6) // 16:10
        {
            Debug.Log("16:10");
        }
        else if (Camera.main.aspect >= 1.5) // 3:2
        {
            Debug.Log("3:2");
            gameCamera.fieldOfView = 65f;
        }
        else // 4:3
        {
            Debug.Log("4:3");
            gameCamera.fieldOfView = 70f;
        }
	}

	private void InvokeInitTutorial ()
	{
		// Restarts the music when both the clip and the sound controller exist, then schedules
		// InitTutorial one second later; cancelling first keeps a repeated close from queuing it
		// twice.
		if (inGameMusic != null && TSSoundController.instance != null)
		{
			TSSoundController.instance.StopMusic(true);
			TSSoundController.instance.PlayMusic(inGameMusic, 0.55f, 1f, true);
		}
						
		CancelInvoke("InitTutorial");
		Invoke("InitTutorial", 1.0f);
	}

	private void AssignInitialText()
	{
		// Picks the opening warning by system language and mode; languages without a line here
		// fall through to the English text.
		if (Application.systemLanguage == SystemLanguage.Spanish)
		{
			if (isTwoPlayerMode)
				m_effect_sync.SetText("CUIDAD EL UNO DEL OTRO", false);
			else
				m_effect_sync.SetText("No te dispares a ti mismo", false);
		}
		else if (Application.systemLanguage == SystemLanguage.French)
		{
			if (isTwoPlayerMode)
				m_effect_sync.SetText("SOYEZ GENTIL L'UN ENVERS L'AUTRE", false);
			else
				m_effect_sync.SetText("Ne vous tirez pas dessus !", false);
		}
		else if (Application.systemLanguage == SystemLanguage.German)
		{
			if (isTwoPlayerMode)
				m_effect_sync.SetText("SEID NETT ZUEINANDER", false);
			else
				m_effect_sync.SetText("Schiess dich nicht selbst ab!", false);
		}
		else if (Application.systemLanguage == SystemLanguage.Italian)
		{
			if (isTwoPlayerMode)
				m_effect_sync.SetText("SIATE GENTILI FRA DI VOI", false);
			else
				m_effect_sync.SetText("Non ti sparare da solo!", false);
		}
		else if (Application.systemLanguage == SystemLanguage.Portuguese)
		{
			if (isTwoPlayerMode)
				m_effect_sync.SetText("SEJAM GENTIS UM COM O OUTRO", false);
			else
				m_effect_sync.SetText("Nao atire em si mesmo!", false);
		}
		else if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			if (isTwoPlayerMode)
				m_effect_sync.SetText("BE NICE TO EACH OTHER", false);
			else
				m_effect_sync.SetText("DON'T SHOOT YOURSELF!", false);
		}
		else if (Application.systemLanguage == SystemLanguage.Russian)
		{
			if (isTwoPlayerMode)
				m_effect_sync.SetText("BE NICE TO EACH OTHER", false);
			else
				m_effect_sync.SetText("DON'T SHOOT YOURSELF!", false);
		}
		else if (Application.systemLanguage == SystemLanguage.Chinese)
		{
			if (isTwoPlayerMode)
				m_effect_sync.SetText("BE NICE TO EACH OTHER", false);
			else
				m_effect_sync.SetText("DON'T SHOOT YOURSELF!", false);
		}
		else if (Application.systemLanguage == SystemLanguage.Korean)
		{
			if (isTwoPlayerMode)
				m_effect_sync.SetText("BE NICE TO EACH OTHER", false);
			else
				m_effect_sync.SetText("DON'T SHOOT YOURSELF!", false);
		}
		// default - english
		else if (isTwoPlayerMode)
			m_effect_sync.SetText("BE NICE TO EACH OTHER", false);
		else
			m_effect_sync.SetText("DON'T SHOOT YOURSELF!", false);

		return;
	}

	/// <summary>
	/// Starts the session clock and shows the opening line at small size; ProcessTutorial ends it
	/// after tTutorialStep1 seconds.
	/// </summary>
	private void InitTutorial ()
	{
		tGameSession = 0;
		m_effect_sync.gameObject.SetActive(true);
		
		// size
		m_effect_sync.m_character_size = 0.4f;
		m_effect_sync.m_animation_speed_factor = 1f;
		m_effect_sync.ResetAnimation();

		AssignInitialText();
		m_effect_sync.PlayAnimation(0f);
		
		tFirstStepTutorial = 0;
		showingTutorial = true;
	}
	
	#endregion tutorial pwrup Calcs
	
	
	#region getReferences
	
	//----------------------------------------------
	private void RecoveryBestRecords ()
	//----------------------------------------------
	{
		// Missing keys give 0, so the first finished game always sets a wave record of at least 1.
		if (PlayerPrefs.HasKey("RecordKills"))
			bestKills = PlayerPrefs.GetInt("RecordKills");
		else 
			bestKills = 0;
		
		
		if (PlayerPrefs.HasKey("RecordWaves"))
			bestWaves = PlayerPrefs.GetInt("RecordWaves");
		else
			bestWaves = 0;
	}
	
	//----------------------------------------------
	private void GetTSPlayerReferences ()
	//----------------------------------------------
	{
		// TSPlayer may sit on the ship object itself or on one of its parents.
		if (redShip != null)
		{
			playerRedShip = redShip.GetComponentInParent<TSPlayer>();
		}

		if (blueShip != null)
		{
			playerBlueShip = blueShip.GetComponentInParent<TSPlayer>();
		}

		// High-end devices get the detailed bases and others the low ones; the active variant
		// becomes redShipBase and blueShipBase.
		if (TSUtils.IsHighEndDevice() == true)
		{
			redShipBaseLow.SetActive(false);
			blueShipBaseLow.SetActive(false);

			redShipBaseHigh.SetActive(true);
			blueShipBaseHigh.SetActive(true);
			
			redShipBase = redShipBaseHigh;
			blueShipBase = blueShipBaseHigh;
		}
		else
		{
			redShipBaseLow.SetActive(true);
			blueShipBaseLow.SetActive(true);

			redShipBaseHigh.SetActive(false);
			blueShipBaseHigh.SetActive(false);
			
			redShipBase = redShipBaseLow;
			blueShipBase = blueShipBaseLow;
		}
		
		// SetCameraShakePower does nothing when the main camera has no shake component.
		cameraShake = Camera.main.GetComponent<TSCameraShake>();		
	}
	
	//----------------------------------------------
	public void SetCameraShakePower (float newAmount)
	//----------------------------------------------
	{
		if (cameraShake != null)
			cameraShake.shake = newAmount;
	}
	//----------------------------------------------
	public bool GameInPause ()
	//----------------------------------------------
	{
		// Any open overlay counts as paused, including the tutorial popup, which is up from the
		// start until closed. The engage countdown is not one of these flags; SpawnEnemy checks it
		// separately.
		if (gamePaused || showingContinuePopUp || showingGameOver || showingInGameStore || showingInstructions || showingPause || showingInGameTutorial)
			return true;
		
		return false;
	}

	#endregion getReferences

	//----------------------------------------------
	#region ingame menus
	
	private void HideAllInGameMenus ()
	//----------------------------------------------
	{
		// The forced hide skips the pause menu's overlay checks; only the game-over menu of the
		// current mode is hidden.
		ShowOrHidePauseComponents(false, true);
		ShowOrHideConfirmComponents(false);
		ShowOrHideContinueComponents(false);
		ShowOrHideInstructionComponents(false);
		
		if(isTwoPlayerMode){
			ShowOrHideGameOver2PMenu(false);
		}else{
			ShowOrHideGameOverMenu(false);
		}
	}
		
	//----------------------------------------------
	public void GameOver ()
	//----------------------------------------------
	{
		// Guarded by showingGameOver so a second loss runs nothing; it shows the reason text and
		// reloads the current mode's scene after three seconds instead of opening the result
		// screen.
		if (showingGameOver == false)
		{
			showingGameOver = true;
			string gameOverTxtReason = string.Empty;
			
			switch (loosingCondition)
			{
			case 0:	gameOverTxtReason = "YOU SHOT YOURSELF";
				break;
			case 1:	gameOverTxtReason = "ENEMY REACHED LIMIT";				
				break;
			case 2:	gameOverTxtReason = "ENEMY KILLED YOU";
				break;
				default:
					gameOverTxtReason = "GAME OVER";
					break;
			}

			m_effect_sync.gameObject.SetActive(true);
			m_effect_sync.SetText (gameOverTxtReason, false);
			m_effect_sync.PlayAnimation(0f);
            StartCoroutine(ReloadLevel());
        }
	}
	
	//----------------------------------------------
	public void DropPowerUp (Vector3 aPosition, Quaternion aRotation, int flyingDir)
	//----------------------------------------------
	{
		// A drop needs the cooldown since the last real drop to have passed. A pick of id 4 spawns
		// nothing and leaves tPicked as it was, so the next kill can try again at once.
		if ((Time.time - tPicked) > TSCommons.PWRUP_COLDDOWN && powerUpPrefab != null)
		{		
			int type = WeightedRandom(pwrupIndexes, pwrupProb, 5);
			
			if (type != 4)
			{				
				tPicked = Time.time;
				
				GameObject blink = Instantiate(powerUpPrefab, aPosition, aRotation) as GameObject;				
				// The pickup is set up with the drawn type, an amount of 1 and the given flying
				// direction.
				blink.GetComponent<TSPickup>().InitPowerUpContent(type, 1, flyingDir);
			}
		}
	}

	//----------------------------------------------
	private IEnumerator ReloadLevel ()
	//----------------------------------------------
	{
		// WaitForSeconds uses scaled time, so the reload waits three game seconds.
		yield return new WaitForSeconds(3f);

		m_effect_sync.gameObject.SetActive(false);

		if(isTwoPlayerMode){
			Application.LoadLevel ("TSTwoPlayers");
		}else{
			Application.LoadLevel ("TSMain");
		}		
	}

	//----------------------------------------------
	private void ShowOrHidePauseComponents (bool visible, bool force = false)
	//----------------------------------------------
	{        
        // With force set, the overlay checks and the text-effect handling are skipped, and the
        // flag and widgets follow visible directly.
        if (force == true)
        {
            showingPause = visible;

            	pauseLbl.gameObject.SetActive(visible);
				pauseBck.gameObject.SetActive(visible);
				pauseBckBlue.gameObject.SetActive(visible);
				darkBackground.gameObject.SetActive(visible);

				for (int k= 0; k < pauseBtns.Length; k++)
				{
					pauseBtns[k].SetActive(visible);
				}
            return;
        }

        // Unforced calls do nothing while game over, continue, store or instructions are up, so
        // the pause menu cannot cover them.
        if (showingGameOver || showingContinuePopUp || showingInGameStore || showingInstructions)
        {
            return;
        }

        // Showing the pause menu jumps any animating text to its end and hides it so it does not
        // play behind the menu.
        if (visible == true)
        {
            if (m_effect_sync.Playing == true)
            {
                m_effect_sync.SetEndState();
                m_effect_sync.gameObject.SetActive(false);
            }
        }

        showingPause = visible;
        {
            pauseLbl.gameObject.SetActive(visible);
            pauseBck.gameObject.SetActive(visible);
            pauseBckBlue.gameObject.SetActive(visible);
            darkBackground.gameObject.SetActive(visible);

            for (int k = 0; k < pauseBtns.Length; k++)
            {
                pauseBtns[k].SetActive(visible);
            }
        }
	}
    
	//----------------------------------------------
	private void ShowOrHideContinueComponents (bool visible)
	//----------------------------------------------
	{
		// Avoids being able to pause or show over Tutorial text
        if (visible == true)
        {
            // This method does not change showingContinuePopUp; callers set or clear it
            // themselves.
            if (m_effect_sync.Playing == true)
            {
                m_effect_sync.SetEndState();
                m_effect_sync.gameObject.SetActive(false);
            }
        }

		// The glitch effect follows the popup on high-end devices only.
		if(glitchEffect != null && TSUtils.IsHighEndDevice())
		glitchEffect.enabled = visible;

		continueLbl.gameObject.SetActive(visible);
		continueNumbers.gameObject.SetActive(visible);
		continueContainer.gameObject.SetActive(visible);
		
		pauseBckBlue.gameObject.SetActive(visible);
		darkBackground.gameObject.SetActive(visible);

		for (int k= 0; k < continueBtns.Length; k++)
			continueBtns[k].SetActive(visible);
		
		// The price label shows the cost of the next continue for the current nContinues, and the
		// savings label shows the current coin balance.
		if (visible)
		{
			continueLblCoins.text = continuePrices[nContinues].ToString();
			continueLblSavings.text = TSCommons.instance.RecoveryTotalMoney().ToString();

			// After the reward video has been used, entry 0 hides and entries 1 and 3 show; before
			// that, the reverse. Entry 2 keeps the state set by the loop above.
			if(videoConsumed){
				continueBtns[0].SetActive(false);
				continueBtns[1].SetActive(true);
				continueBtns[3].SetActive(true);
			}else{
				continueBtns[0].SetActive(true);
				continueBtns[1].SetActive(false);
				continueBtns[3].SetActive(false);
			}
		}
	}
	
    private void ShowOrHideInstructionComponents (bool visible)
	{
		showingInstructions = visible;
		
		pauseBckBlue.gameObject.SetActive(visible);
		darkBackground.gameObject.SetActive(visible);

		instructionTitle.gameObject.SetActive(visible);
		instructionLbl1.gameObject.SetActive(visible);
		instructionLbl2.gameObject.SetActive(visible);
		instructionLbl3.gameObject.SetActive(visible);
		instructionImg.gameObject.SetActive(visible);

		for (int k= 0; k < instructionBtns.Length; k++)
			instructionBtns[k].SetActive(visible);

		if(glitchEffect != null && TSUtils.IsHighEndDevice())
		glitchEffect.enabled = visible;
	}
    
    private void ShowOrHideConfirmComponents (bool visible)
	{
		showingConfirmExit = visible;
		
		confirmLbl.gameObject.SetActive(visible);
		confirmBck.gameObject.SetActive(visible);

		for (int k= 0; k < confirmBtns.Length; k++)
			confirmBtns[k].SetActive(visible);

		if(glitchEffect != null && TSUtils.IsHighEndDevice())
		glitchEffect.enabled = visible;
	}
    
	private void ShowOrHideGameOverMenu (bool visible)
	{
		// Refuses while the engage countdown or continue popup runs, so callers clear
		// showingContinuePopUp before showing results, as GiveUpClicked does.
		if (showingCountdownToEngage || showingContinuePopUp)
			return;
		
		// Avoids being able to pause or show over Tutorial text
		if (visible == true)
		{
			if (m_effect_sync.Playing == true)
			{
				m_effect_sync.SetEndState();
				m_effect_sync.gameObject.SetActive(false);
			}
		}

		if(glitchEffect != null && TSUtils.IsHighEndDevice())
		glitchEffect.enabled = visible;
		
		darkBackground.gameObject.SetActive(visible);
		pauseBckBlue.gameObject.SetActive(visible);
		
		gameOverFrame.gameObject.SetActive(visible);
		gameOverTitle.gameObject.SetActive(visible);
		gameOverWavesLbl.gameObject.SetActive(visible);
		gameOverWaves.gameObject.SetActive(visible);
		gameOverBestLbl2.gameObject.SetActive(visible);
		gameOverBestWaves.gameObject.SetActive(visible);

		for (int k= 0; k < gameOverBtns.Length; k++)
		{
			gameOverBtns[k].SetActive(visible);
		}
		
		gameOverLblCoins.gameObject.SetActive(visible);
		gameOverLblTotal.gameObject.SetActive(visible);
		
		gameOverValueCoins.gameObject.SetActive(visible);
		gameOverValueTotal.gameObject.SetActive(visible);
		
		// Results are filled in only when the menu opens for a real game over, not when it is
		// hidden at start.
		if (showingGameOver)
		{
			SetGameOverScreen();
		}
	}
	
	private void ShowOrHideGameOver2PMenu (bool visible)
	{
		if (showingCountdownToEngage || showingContinuePopUp)
			return;
		
		// Avoids being able to pause or show over Tutorial text
		if (visible == true)
		{
			if (m_effect_sync.Playing == true)
			{
				m_effect_sync.SetEndState();
				m_effect_sync.gameObject.SetActive(false);
			}
		}

		if(glitchEffect != null && TSUtils.IsHighEndDevice())
		glitchEffect.enabled = visible;
		
		darkBackground.gameObject.SetActive(visible);
		pauseBckBlue.gameObject.SetActive(visible);
		
		gameOver2PFrame.gameObject.SetActive(visible);
		gameOver2PTitleP1.gameObject.SetActive(visible);
		gameOver2PTitleP2.gameObject.SetActive(visible);
		gameOver2PP1Lbl.gameObject.SetActive(visible);
		gameOver2PP2Lbl.gameObject.SetActive(visible);
		gameOver2PP1Score.gameObject.SetActive(visible);
		gameOver2PP2Score.gameObject.SetActive(visible);
		gameOver2PWavesLbl.gameObject.SetActive(visible);
		gameOver2PWaves.gameObject.SetActive(visible);
		gameOver2PBestLbl2.gameObject.SetActive(visible);
		gameOver2PBestWaves.gameObject.SetActive(visible);
		
		for (int k= 0; k < gameOver2PBtns.Length; k++)
		{
			gameOver2PBtns[k].SetActive(visible);
		}
		
		if (showingGameOver)
		{
			SetGameOverScreen2Player();
		}
	}
	
	private void SetGameOverScreen2Player ()
	{
		// Counts the play and possibly shows an interstitial, then fills titles, scores, records
		// and coins.
		CheckIfWeMustShowInterstitial();
		
		switch (loosingCondition2Player)
		{
		// Case 0 titles Player 1 in red and adds a blue victory; case 1 titles Player 2 in a
		// custom colour and adds a red victory.
		case 0:
			gameOver2PTitleP1.text = Language.Get("PLAYER1");
			gameOver2PTitleP1.color = Color.red;
					TSCommons.instance.IncrementBlueVictories();
				break;
		case 1:
			gameOver2PTitleP1.text = Language.Get("PLAYER2");
			gameOver2PTitleP1.color =  new Color(0.07450981f, 0.61960787f, 0.7882353f, 1f);
					TSCommons.instance.IncrementRedVictories();				
				break;
			default:
				gameOver2PTitleP1.text = Language.Get("GAME_OVER");
				break;
		}
		
		gameOver2PP2Score.text = blueKills + "";
		gameOver2PP1Score.text = redKills + "";
		// The lifetime kill total receives both players' kills before UpdateAchievements reads it.
		TSCommons.instance.IncrementTotalKills(blueKills + redKills);
		
		gameOver2PWaves.text = (currentWaveIndex + 1) + "";

		// The wave record uses the same RecordWaves key as single-player mode.
		if (currentWaveIndex + 1 > bestWaves)
		{
			bestWaves = currentWaveIndex + 1;
			gameOver2PBestWaves.text = (currentWaveIndex + 1) + "";
			
			PlayerPrefs.SetInt("RecordWaves", (currentWaveIndex + 1));
			PlayerPrefs.Save();
		}
		else
		{
			gameOver2PBestWaves.text = bestWaves + "";
		}

		gameOverValueEnemies2P.text = nTotalKills + "";
		 
		if (currentWaveIndex + 1 >= 7)
		{
			bossBonus = 0;
			gameOverValueBoss2P.text = bossBonus + "";
		}
		else
		{
			bossBonus = 0;
		}

		gameOverValueMultiplier2P.text = "X" + TSCommons.instance.RecoveryMultiplier();
		// Example: 40 kills, bonus 0 and multiplier 2 give 80 coins.
		coinsEarned = (nTotalKills + bossBonus) * TSCommons.instance.RecoveryMultiplier();
 
		// The earned label starts at 0 and the total at the old balance; ProcessNumbersAnimation
		// counts both up.
		gameOverValueCoins2P.text = "0";

		TSCommons.instance.UpdateTotalCoins(coinsEarned);			//---> the new coins are added here
		gameOverValueTotal2P.text = (TSCommons.instance.RecoveryTotalMoney() - coinsEarned) + "";  //---> so, we need to recover old value
	
		UpdateLeaderBoards();
		UpdateAchievements();
	}	
	
	private void ModifyGameOverTotalCoinsLbl (int value)
	{
		// These setters write to the one- or two-player label so the shared count-up code needs no
		// mode checks.
		if(isTwoPlayerMode){
			gameOverValueTotal2P.text = value + "";
		}else
		{
			gameOverValueTotal.text = value + "";
		}
	}
	
	private void ModifyGameOverEarnedCoinsLbl (int value)
	{
		if(isTwoPlayerMode)
			gameOverValueCoins2P.text = value + "";
		else
			gameOverValueCoins.text = value + "";
	}
	
	private void ModifyGameOverMultiplierLbl (int value)
	{
		if(isTwoPlayerMode)
			gameOverValueMultiplier2P.text = "X" + value;
		else
			gameOverValueMultiplier.text = "X" + value;
	}
	
	private void ModifyGameOverBossBonusLbl (int value)
	{
		if(isTwoPlayerMode)
			gameOverValueBoss2P.text = value + "";
		else
			gameOverValueBoss.text = value + "";
	}
	
	private void ModifyGameOverEnemiesLbl (int value)
	{
		if(isTwoPlayerMode)
			gameOverValueEnemies2P.text = value + "";
		else
			gameOverValueEnemies.text = value + "";
	}
	
	private void CheckIfWeMustShowInterstitial ()
	{
		// The play is counted before TSCommons is asked whether an interstitial is due.
		TSCommons.instance.IncrementTheNumberOfPlays();
		
		if (TSCommons.instance.WeMustShowInterstitial() == true)
			Chartboost.showInterstitial(CBLocation.GameOver);
	}

	//-------------------------------------------------------
	private void SetGameOverScreen ()
	//-------------------------------------------------------
	{
		CheckIfWeMustShowInterstitial();
		
		// Each loss reason sets a localized title and logs a matching analytics event.
		switch (loosingCondition)
		{
		case 0:	gameOverTitle.text = Language.Get("DIE_1");
			if(tracker != null){
                tracker.LogEvent("GameOverReason", "YOU_SHOT_YOURSELF", string.Empty, 0);
            }
				break;
		case 1:	gameOverTitle.text = Language.Get("DIE_2");
			if(tracker != null){
                tracker.LogEvent("GameOverReason", "ENEMY_HAS_REACHED_FRIGATE", string.Empty, 0);
            }
				break;
		case 2:	gameOverTitle.text = Language.Get("DIE_3");
			if(tracker != null){
                tracker.LogEvent("GameOverReason", "ENEMY_KILLED_YOU", string.Empty, 0);
            }
				break;
			default:
				gameOverTitle.text = Language.Get("GAME_OVER");
				if(tracker != null){
                	tracker.LogEvent("GameOverReason", "UNDEFINED", string.Empty, 0);
            	}
				break;
		}
		
		gameOverScore.text = nTotalKills + "";
		
			gameOverWaves.text = (currentWaveIndex + 1) + "";

		// A new kill record updates the label, the cached best and the stored RecordKills
		// together.
		if (nTotalKills > bestKills)
		{
			gameOverBestScore.text = nTotalKills + "";
			bestKills = nTotalKills;

			PlayerPrefs.SetInt("RecordKills", nTotalKills);
			PlayerPrefs.Save();
		}
		else
		{
			gameOverBestScore.text = bestKills + "";
		}
		
		if (currentWaveIndex + 1 > bestWaves)
		{
			bestWaves = currentWaveIndex + 1;
			gameOverBestWaves.text = (currentWaveIndex + 1) + "";
			if(tracker != null){
                tracker.LogEvent("GameSession", "MaxWaveReached", "MAXWAVE_" + (currentWaveIndex + 1), 0);
            }
			PlayerPrefs.SetInt("RecordWaves", (currentWaveIndex + 1));
			PlayerPrefs.Save();
		}
		else
		{
			gameOverBestWaves.text = bestWaves + "";
		}
		
		gameOverValueEnemies.text = nTotalKills + "";
//-----------------------------------------------------
		if (currentWaveIndex + 1 >= 7)
		{
			bossBonus = 0;
			gameOverValueBoss.text = bossBonus + "";
		}
		else
		{
			bossBonus = 0;
		}
//-----------------------------------------------------


		TSCommons.instance.IncrementTotalKills(nTotalKills);
		
		gameOverValueMultiplier.text = "X" + TSCommons.instance.RecoveryMultiplier();
		// Example: 15 kills with multiplier 3 give 45 coins.
		coinsEarned = (nTotalKills + bossBonus) * TSCommons.instance.RecoveryMultiplier();
 
 		gameOverValueCoins.text = "0";

		TSCommons.instance.UpdateTotalCoins(coinsEarned);			//---> the new coins are added here
		gameOverValueTotal.text = (TSCommons.instance.RecoveryTotalMoney() - coinsEarned) + "";  //---> so, we need to recover old value
	
		// Statistics are sent after the bests are updated, so they report the new records.
		SendGameStadistics();
		UpdateLeaderBoards();
		UpdateAchievements();
	}
	
	
	private void SendGameStadistics()
	{
		if (tracker != null)
		{
            tracker.LogScreen("GAME OVER");
            tracker.LogEvent("GameSession", "GameOver", "Total Kills", nTotalKills);
            tracker.LogEvent("GameSession", "GameOver", "Wave Reached", (currentWaveIndex + 1));
            tracker.LogEvent("GameSession", "GameOver", "Best Kills", bestKills);
            tracker.LogEvent("GameSession", "GameOver", "Best Wave", bestWaves);
            // Play time is truncated to whole seconds and logged both as a value and inside an
            // event label.
            tracker.LogEvent("GameSession", "GameOver", "Play Time", ((long)tGameSession));
            tracker.LogEvent("GameSession", "GameOver", "PlayTimeString_" + ((long)tGameSession), 0);
            // The continue flags logged depend only on the reward video, so paid continues are
            // logged the same as none.
            if (videoConsumed == true)
            {
                tracker.LogEvent("GameSession", "GameOver", "Continue", 1);
                tracker.LogEvent("GameSession", "GameOver", "WithVideoContinue", 0);
            }
            else
            {
                tracker.LogEvent("GameSession", "GameOver", "Continue", 0);
                tracker.LogEvent("GameSession", "GameOver", "WithoutVideoContinue", 0);
            }
		}
	}
	
	//----------------------------------------------
	public void UpdateLeaderBoards ()
	//----------------------------------------------
	{
		// Reports the wave reached (index + 1) when a social manager exists.
		if (SocialManager.Instance != null)
		{
			SocialManager.Instance.ReportScore("TopShooters", currentWaveIndex + 1);
		}
	}
	//----------------------------------------------
	public void UpdateAchievements ()
	//----------------------------------------------
	{
		if (SocialManager.Instance != null)
		{
			// The three wave milestones complete once the wave reached is above 6, 12 and 18, i.e.
			// wave index 6, 12 and 18 or more.
			SocialManager.Instance.ReportProgress("Serenity", (currentWaveIndex + 1 > 6));
			SocialManager.Instance.ReportProgress("Enterprise", (currentWaveIndex + 1 > 12));
			SocialManager.Instance.ReportProgress("Nostromo", (currentWaveIndex + 1 > 18));

			// Passing wave 18 without having used the reward video completes one more achievement.
			if (currentWaveIndex + 1 > 18 && videoConsumed == false)
			{
				SocialManager.Instance.ReportProgress("Starkiller", true);
			}
			
			SocialManager.Instance.ReportProgress("Starcrash", (TSCommons.instance.GetTotalKills() >= 1000));

			// Aircraft 0 past wave 18, and 200 or more cancelled bullets, each complete their own
			// achievement.
			if (TSCommons.instance.GetSelectedAircraft() == 0 && currentWaveIndex + 1 > 18)
			{
				SocialManager.Instance.ReportProgress("OldSchool", true);
			}
			
			if (TSCommons.instance.GetTimesBulletCancelled() >= 200)
			{
				SocialManager.Instance.ReportProgress("CrossingStreams", true);
			}
			
			// Two-player achievements: 100 kills by one player, or 10 stored victories for one
			// colour.
			if (isTwoPlayerMode)
			{
				SocialManager.Instance.ReportProgress("BlueFive", (blueKills >= 100));
				SocialManager.Instance.ReportProgress("RedFive", (redKills >= 100));
				SocialManager.Instance.ReportProgress("RedRookie", (TSCommons.instance.GetRedVictories() >= 10));
				SocialManager.Instance.ReportProgress("BlueRookie", (TSCommons.instance.GetBlueVictories() >= 10));			
			}
		}
	}

	//-------------------------------
	private void CalcBounds ()
	//-------------------------------
	{
		// Casts rays through viewport corners (0,0), (1,0), (1,1) and (0,1) and moves each hit to
		// y = 0; width runs bottom-left to bottom-right, height bottom-left to top-left. A
		// collider is needed under all four corners of the view.
		Vector3 aux;
		// Get game dimensions from display
		if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0, 0, 0)), out bottomLeft))
		{
			aux = bottomLeft.point;
			aux.y = 0;
			bottomLeft.point = aux;
		}
		if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(1, 0, 0)), out bottomRight))
		{
			aux = bottomRight.point;
			aux.y = 0;
			bottomRight.point = aux;
		}

		if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(1, 1, 0)), out topRight))
		{
			aux = topRight.point;
			aux.y = 0;
			topRight.point = aux;
		}
		if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0, 1, 0)), out topLeft))
		{
			aux = topLeft.point;
			aux.y = 0;
			topLeft.point = aux;
		}
		
		gameWidth = Vector3.Distance(bottomLeft.point, bottomRight.point);
		gameHeight = Vector3.Distance(bottomLeft.point, topLeft.point);
		
		gameWidthHalf = gameWidth * 0.5f;
		gameHeightHalf = gameHeight * 0.5f;
	}
	
	//----------------------------------------
	private void IncreaseDifficulty ()
	//----------------------------------------
	{
		// Example with difficultyIncreaseAsteroidCount 100: the 100th, 200th and later asteroids
		// each add difficultyMultiplierIncrease (1.0, 1.1, 1.2) while the multiplier is below
		// maxDifficulty. The enemy override is compared with the value before the increase.
		if (totalAsteroidsCounter > 0 && difficultyIncreaseAsteroidCount > 0 && difficultyMultiplier < maxDifficulty && (totalAsteroidsCounter % difficultyIncreaseAsteroidCount) == 0)
		{			
			if (difficultyMultiplier >= spawnAsteroidsWhenEnemyDifficultyOveride)
			{
				spawnAsteroidsWhenEnemy = true;
			}
			
			difficultyMultiplier += difficultyMultiplierIncrease;
		}
	}
	
	//----------------------------------------
	public void AddPoints (int points)
	//----------------------------------------
	{
    	// Example: 10 points at scoreMultiplier 2 add 20.
    	toPoints += points * scoreMultiplier;  
    }
	
	//----------------------------------------
	public void ForceWaveGeneration ()
	//----------------------------------------
	{
		Debug.Log("--------------------- ForceWaveGeneration -----------------------");
		// Advances to the next wave even if enemies remain, with the same steps as the wave end in
		// IncrementNumberOfKills but without its pause check.
		CancelInvoke("SpawnEnemy");
		
		++currentWaveIndex;
		if (!isTwoPlayerMode)
			nWavesText.text = Language.Get("LBLWAVE") + " " + (currentWaveIndex + 1);
		
		++wavesCompleted;

		// Past the defined waves the last definition is reused and its nEnemies grows by
		// wavesCompleted >> 1, e.g. 12 completed waves add 6. At least one wave must be defined.
		if (currentWaveIndex < definedWaves)
		{
			currentWave = waves[currentWaveIndex];			
		}
		else
		{
			currentWave = waves[definedWaves - 1];
			currentWave.nEnemies += (wavesCompleted >> 1);		
		}	
		
		m_effect_sync.gameObject.SetActive(true);
        m_effect_sync.ResetAnimation();
		// A single-enemy wave is titled as a boss wave.
		if (currentWave.nEnemies == 1)
			m_effect_sync.SetText(Language.Get("WAVE") + " " + (currentWaveIndex + 1) + " - BOSS", false);
		else
			m_effect_sync.SetText(Language.Get("WAVE") + " " + (currentWaveIndex + 1), false);
		m_effect_sync.PlayAnimation(0f);

		enemiesInWaveGenerated = 0;
		enemiesInWaveDestroyed = 0;
		remainigEnemies = currentWave.nEnemies;

		allEnemiesGenerated = false;
		ModifyWaveColour();
		
		if (tracker != null)
		{
            tracker.LogEvent("WaveReached", "Wave_" + (currentWaveIndex + 1), string.Empty, 0);
		}
			
		// The spawn interval is drawn once per wave between the wave's min and max rate and kept
		// for every repeat.
		InvokeRepeating("SpawnEnemy", currentWave.timeToWaitFirstSpawn, Random.Range(currentWave.spawnEnemyRateMin, currentWave.spawnEnemyRateMax));
	}
	
	//--------------------------------------
	public void IncrementNumberOfKills (int killerId = -1)
	//--------------------------------------
	{
        // killerId 0 counts a red kill and 1 a blue kill; any other value raises only the shared
        // totals.
        if (survivalMode)
        {
            enemyCounter--;
        }
        else
        {
            enemiesInWaveDestroyed++;
            nTotalKills++;
			
			if (isTwoPlayerMode)
			{
				switch (killerId)
				{
				case 0: //RED
					redKills++;
					redKillsLbl.text = redKills + "";
					break;
				case 1: //BLUE
					blueKills++;
					blueKillsLbl.text = blueKills + "";
					break;
				}
			}
			else
			{
				nKillsText.text = nTotalKills + "";
			}
				
			// The wave ends once every enemy has spawned and as many kills as the wave's nEnemies
			// have been counted.
			if (remainigEnemies == 0 && enemiesInWaveDestroyed == currentWave.nEnemies)
			{
				CancelInvoke("SpawnEnemy");
				
				++currentWaveIndex;
				if (!isTwoPlayerMode)
					nWavesText.text = Language.Get("LBLWAVE") + " " + (currentWaveIndex + 1);
				
				++wavesCompleted;
			
				if (currentWaveIndex < definedWaves)
				{
					currentWave = waves[currentWaveIndex];			
				}
				else
				{
					currentWave = waves[definedWaves - 1];
					currentWave.nEnemies += (wavesCompleted >> 1);		
				}			
                		
				// With an overlay open, the wave index and definition have already advanced but
				// counters and spawning wait; launchNewWave makes Update start them after the
				// engage countdown.
				if (s_Instance.GameInPause() == false)
				{
					m_effect_sync.gameObject.SetActive(true);
					m_effect_sync.ResetAnimation();
					if (currentWave.nEnemies == 1)
						m_effect_sync.SetText(Language.Get("WAVE") + " " + (currentWaveIndex + 1) + " - BOSS", false);
					else
						m_effect_sync.SetText(Language.Get("WAVE") + " " + (currentWaveIndex + 1), false);
					m_effect_sync.PlayAnimation(0f);
				}
				else
				{
					this.launchNewWave = true;
					return;
				}

				enemiesInWaveGenerated = 0;
				enemiesInWaveDestroyed = 0;
				remainigEnemies = currentWave.nEnemies;

				allEnemiesGenerated = false;
				ModifyWaveColour();
				
				if (tracker != null)
				{
                    tracker.LogEvent("WaveReached", "Wave_" + (currentWaveIndex + 1), string.Empty, 0);
                }
				
				InvokeRepeating("SpawnEnemy", currentWave.timeToWaitFirstSpawn, Random.Range(currentWave.spawnEnemyRateMin, currentWave.spawnEnemyRateMax));
			}
		}
	}
	
	//-----------------------------------
	public void ModifyWaveColour ()
	//-----------------------------------
	{
		// High-end only. Gives the fog a random emissive colour with its old alpha, and sets the
		// camera background to the same hue and saturation at brightness 0.125.
		if (TSUtils.IsHighEndDevice() == false)
		return;
			
			if (fogMaterial != null)
			{
				Color tmpCol = fogMaterial.GetColor("_EmisColor");
				
				float emissionA = tmpCol.a;
				
				Color tmpBGColor = new Color(Random.value, Random.value, Random.value);
				tmpBGColor.a = emissionA;
				fogMaterial.SetColor("_EmisColor", tmpBGColor);
				
				HSBColor tmpPlanetBGC = new HSBColor(tmpBGColor);
				tmpPlanetBGC.b = 0.125f;
				Camera.main.backgroundColor = tmpPlanetBGC.ToColor();
			}
	}
	
	//----------------------------------------
	public void InvokeEnemies ()
	//----------------------------------------
	{
        // Any running spawn timer is cancelled first so repeated calls do not stack timers.
        CancelInvoke("SpawnEnemy");
        if (survivalMode)
        {
            if (spawnEnemyChance > 0)
            {
                // Example: spawnEnemyEverySecond 1 gives the first spawn after 1 s and then one
                // every 3 s.
                InvokeRepeating("SpawnEnemy", spawnEnemyEverySecond, spawnEnemyEverySecond * 3);
            }
        }
        else
        {
	        // Resets the static wave counters and starts wave 0; with no waves defined nothing is
	        // scheduled.
	        if (waves != null)
    	    	definedWaves = waves.Length;
    
       	 	if (definedWaves > 0)
        	{	
        		currentWaveIndex = 0;
				wavesCompleted = 0;
				
                enemiesInWaveGenerated = 0;
                enemiesInWaveDestroyed = 0;
        		currentWave = waves[currentWaveIndex];
        		remainigEnemies = currentWave.nEnemies;

        		m_effect_sync.gameObject.SetActive(true);
        		m_effect_sync.SetText(Language.Get("WAVE") + " " + (currentWaveIndex + 1), false);
                m_effect_sync.PlayAnimation(0f);
                
        		if(!isTwoPlayerMode)
        			nWavesText.text = Language.Get("LBLWAVE") + " " + (currentWaveIndex + 1);
        		
        		if (tracker != null)
    			{
                    tracker.LogEvent("WaveReached", "Wave_" + (currentWaveIndex + 1), string.Empty, 0);
                }
        		
				InvokeRepeating("SpawnEnemy", currentWave.timeToWaitFirstSpawn, Random.Range(currentWave.spawnEnemyRateMin, currentWave.spawnEnemyRateMax));
			}
		}
	}
	
	//----------------------------------------
	private void SpawnEnemySurvivalMode ()
	//----------------------------------------
	{
        // Caps scale with the floored multiplier: at 2.3 and maxEnemy 1, up to 2 enemies may be
        // alive. Enemies appear at a random point between -4 and 4 on x and z.
        if (spawnEnemyChance >= Random.value)
        {
            if (totalEnemyCounter < spawnEnemyAmount || spawnEnemyAmount < 0)
            {
                int aux = 1; // How many enemies to spawn per cycle
                if (difficultyMultiplier > 1.0f)
                {
                    aux = (int)Mathf.Floor(difficultyMultiplier);
                }

                if (enemyCounter < maxEnemy * aux)
                {
                    Instantiate(enemies[Random.Range(0, enemies.Length)], new Vector3(Random.Range(-4f, 4f), 0.0f, Random.Range(-4f, 4f)), Quaternion.identity);
                    totalEnemyCounter++;
                }
            }
        }
	}
	
	//-----------------------------------
	private float GetZPos (int enemyType = 0)
	//-----------------------------------
	{		
		float newZPos;
		
		// Enemy type 6 steps along the lane by 1, wrapping from above 6.5 to -6.5: last 6 gives 7,
		// which becomes -6.5.
		if (enemyType == 6) // Special case
		{
			newZPos = lastZPos + 1f;			
			if (newZPos > 6.5f)
			{
				newZPos = -6.5f;
				
			}			
			return newZPos;
		}
		
		// Other types take a random z in [-7, 7] if it lies more than 2.5 from the last spawn;
		// otherwise last + 2.5, wrapping above 5 to -5. Example: last 3, draw 4, gap 1, so 5.5,
		// which becomes -5.
		newZPos = Random.Range(-7f, 7f);
		if (Mathf.Abs(newZPos - lastZPos) > 2.5f)
		{
			return newZPos;								
		}
		
		newZPos = lastZPos + 2.5f;
		if (newZPos > 5f)
		{
			newZPos = -5f;	
		}
		return newZPos;
	}
	//------------------------------------
	private void SpawnEnemyWavesMode ()
	//------------------------------------
	{
		// Any wave title still animating is jumped to its end when spawning starts.
		if (m_effect_sync.Playing == true)
		{
			m_effect_sync.SetEndState();
		}

		if (remainigEnemies > 0)
		{
			// A pick of -1 means no weight bound exceeded the draw, e.g. a wave whose enemyProb
			// are all 0, and spawns the boss frigate instead.
			int tmpEnemyID = WeightedRandom(enemiesIndex, currentWave.enemyProb, currentWave.enemyProb.Length);			
			float generationZ = GetZPos(tmpEnemyID);
			
			if (tmpEnemyID != -1)
			{
				Instantiate(enemies[tmpEnemyID], new Vector3(0, 0, generationZ), Quaternion.identity);
			}
			else
			{
				TSFrigate enemyBoss = Instantiate(this.enemyBoss, new Vector3(0, 0, 0), Quaternion.identity) as TSFrigate;		
				bossFrigateGenerated = true;
				// Integer division adds 50 hit points per six waves: wave index 5 gives (6 / 6 -
				// 1) * 50 = 0 extra, index 11 gives 50.
				enemyBoss.SetFrigateHitPoints(TSCommons.FRIGATE_BASE_HIT_POINTS + (((currentWaveIndex + 1) / 6 - 1) * 50));
			}
			
			enemiesInWaveGenerated++;
			remainigEnemies--;
			
			lastZPos = generationZ;
		}
		else
		{
			// A boss wave (nEnemies 1) does not set allEnemiesGenerated here, so the anti-stall
			// timer does not start from this path.
			if (allEnemiesGenerated == false && currentWave.nEnemies != 1)
			{
				allEnemiesGenerated = true;
				tLastWave = 0;
			}

			CancelInvoke("SpawnEnemy");
		}
	}
	
	//----------------------------------------
	public void ResetAntiBlockSystem()
	{
		// Starts the anti-stall timer from zero as if every enemy had spawned; Update then forces
		// the next wave after TSCommons.PROTECTION_TIME.
		allEnemiesGenerated = true;
		tLastWave = 0;
	}
	//----------------------------------------
	private void SpawnEnemy ()
	//----------------------------------------
	{
		// Target of the repeating spawn timers; ticks during menus or the engage countdown are
		// skipped, not queued.
		if (GameInPause() == false && this.showingCountdownToEngage == false)
		{
            if (survivalMode)
            {
            	SpawnEnemySurvivalMode();
            }
            else
            {
                SpawnEnemyWavesMode();
            }
        }
	}
	
	//-----------------------------------
	public int WeightedRandom (int[] items, int[] items_weight, int nItems)
	//-----------------------------------
	{		
		// Get the total weight of all the items
		float totalWeight = 0;
		// Sums the first nItems weights, draws a value in [0, total] and returns the item whose
		// running sum first exceeds it. Example weights [33, 0, 33, 0, 33], total 99: a draw of 50
		// passes 33 and 33, then 66 > 50 returns items[2]. Zero-weight items are never returned;
		// if no running sum exceeds the draw (all weights 0, or a draw equal to the total), the
		// result is -1.
		int i; 
		
		for(i = 0; i < nItems; i++) 
		{ 
			totalWeight += items_weight[i]; 
		}

		// Now choose a random item
		float randomWeight = Random.Range(0f, 1f) * totalWeight;

	  	// Find where random weight belongs
 		int currentItem = 0;
		for(i = 0; i < nItems; i++) 
		{ 
			currentItem += items_weight[i]; 
			if (randomWeight < currentItem) 
			{ 
				return items[i]; 
			} 
		}
		
		return -1;
	}

	//------------------------------
	public void InvokeAsteroids ()
	//------------------------------
	{
		// Cancelling first keeps repeated calls from stacking asteroid timers.
		CancelInvoke("SpawnAsteroids");
		InvokeRepeating("SpawnAsteroids", asteroidSpawnDelay, asteroidSpawnDelay); 
	}

	//---------------------------------
	public void SpawnAsteroids ()
	//---------------------------------
	{
            // Three gates in turn: the session limit, no live enemies unless
            // spawnAsteroidsWhenEnemy is set, and the live cap. Reaching the cap cancels the
            // timer, so spawning stays off until InvokeAsteroids runs again.
            if ((spawnAsteroidAmount < 0 || totalAsteroidsCounter < spawnAsteroidAmount) == true)
            {
                if (enemyCounter <= 0 || spawnAsteroidsWhenEnemy == true)
                {
                    if (asteroidCounter < maxAsteroids + (difficultyMultiplier - 1))
                    {
						GameObject tmpAsteroid = (GameObject) (Instantiate(asteroids[Random.Range(0, asteroids.Length)].gameObject, new Vector3(0, 0, 0), Quaternion.identity));
						TSAsteroid tmpTSA = tmpAsteroid.GetComponent<TSAsteroid>();

						// The prefab is scaled by a random factor between the asteroid's two size
						// fields.
						tmpAsteroid.transform.localScale *= Random.Range(tmpTSA.maxAsteroidSize, tmpTSA.minAsteroidSize);

						// A random push in x and z between -5 and 5 sets the initial drift.
						tmpAsteroid.rigidbody.AddForce(Random.Range(-5.0f, 5.0f), 0, Random.Range(-5.0f, 5.0f));
						// Hit points scale with the current difficulty, e.g. 10 become 15 at
						// multiplier 1.5.
						tmpTSA.hitpoints *= difficultyMultiplier;

						// The chosen material is copied to every child renderer, inactive ones
						// included, so fragments and pieces match.
						if (asteroidMaterials.Length > 0)
						{
							tmpAsteroid.gameObject.renderer.sharedMaterial = asteroidMaterials[Random.Range(0, asteroidMaterials.Length)];
							
							Renderer[] aRends = tmpAsteroid.GetComponentsInChildren<Renderer>(true);
							
							for (int i  = 0; i < aRends.Length; ++i)
								aRends[i].renderer.sharedMaterial = tmpAsteroid.gameObject.renderer.sharedMaterial;
						}
			
                        totalAsteroidsCounter++;

                        // Difficulty is checked after the count rises, so exactly the 100th
                        // asteroid triggers the step when the interval is 100.
                        IncreaseDifficulty();
                    }
                    else
                    {
                        CancelInvoke("SpawnAsteroids");
                    }
                }
            }
	}
	
	//----------------------------------------
	public void SpawnAsteroid (GameObject go, GameObject spawner)
	//----------------------------------------
	{
		// Creates fragments at the spawner's pose; each TSAsteroid inside, inactive ones included,
		// copies the spawner's material, velocity and scale and scales its hit points by
		// difficulty.
		GameObject tmpNewAsteroidFrag = (GameObject) (Instantiate(go, spawner.transform.position, spawner.transform.rotation));
		
		TSAsteroid[] asteroids = tmpNewAsteroidFrag.GetComponentsInChildren<TSAsteroid>(true);
			
		for (int i = 0; i < asteroids.Length; ++i)
		{
			asteroids[i].renderer.sharedMaterial = spawner.renderer.sharedMaterial;
			asteroids[i].rigidbody.velocity = spawner.rigidbody.velocity;
			asteroids[i].transform.localScale = spawner.transform.localScale;
			asteroids[i].hitpoints *= difficultyMultiplier;
		}
	}
	
	//--------------------------------------	
	private string FormatCountDownTime (int remainigTime)
	//---------------------------------------
	{
		// Pads to two digits: 7 gives 07, 12 gives 12.
		if (remainigTime >= 10)
		{
			return remainigTime.ToString();
		}
		
		return "0" + remainigTime.ToString();
	}
	
	
    //--------------------------------------	
	private void ProcessTutorial ()
	//---------------------------------------
	{
        // After tTutorialStep1 seconds it ends the line, sets the larger size used for wave
        // titles, starts enemies and lets both ships shoot; until then Update returns right after
        // this call.
        tFirstStepTutorial += Time.deltaTime;
        if (tFirstStepTutorial >= tTutorialStep1)
        {
			showingTutorial = false;
			m_effect_sync.SetEndState();
			m_effect_sync.m_character_size = 0.75f;
			m_effect_sync.m_animation_speed_factor = 1f;
			InvokeEnemies();

			playerRedShip.InitShootingSystem();
			playerBlueShip.InitShootingSystem();
		}
	}

	//Android Back button
	private void ProcessBackButtonAndroid()
	{
		
		// Escape closes the topmost overlay in this order: tutorial popup, game over (to the menu
		// scene), exit confirm, continue (give up), store, instructions; otherwise it toggles
		// pause.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if(showingInGameTutorial == true){
				BtnCloseTutorialPopUpClicked();
			}else {
				if(showingGameOver){
					GameOverBackBtnClicked();
				}else if(showingConfirmExit){
					CancelReturnToMainClicked();
				}else if(showingContinuePopUp){
					GiveUpClicked();
				}else if(showingInGameStore){
					BtnExitBuyMoreCoinsPopUpClicked();
				}else if(showingInstructions){
					DisableInstructionScreen();
				}else if(showingPause){
					PauseButtonClicked();
				}else {
					PauseButtonClicked();
				}
			}
		}
	}
	
	private void MoveSpaceShipsAccordingPadMFI()
	{
		float moveValue;
		// Moves the drag zones by stick Y times 0.5 each frame, not scaled by frame time, and
		// tilts the ships by up to 45 degrees. With two players and two devices, each device's
		// left stick drives one ship; with one device only red moves. Single player uses the
		// active device's left stick for red and right stick for blue.
		int numOfDevices = InControl.InputManager.Devices.Count;
		
		if(isTwoPlayerMode)
		{
		if(numOfDevices>1)
		{
			
			moveValue = InControl.InputManager.Devices[0].LeftStickY *0.5f;
            	dragZoneRedShip.transform.position += new Vector3(0f, 0f, moveValue);
            	
            	redShip.transform.localRotation = Quaternion.AngleAxis(InControl.InputManager.Devices[0].LeftStickY * 45f, Vector3.forward);
            	
            	moveValue = InControl.InputManager.Devices[1].LeftStickY * 0.5f;
            	
            	
             	dragZoneBlueShip.transform.position += new Vector3(0f, 0f, moveValue);
            
            	blueShip.transform.localRotation = Quaternion.AngleAxis(InControl.InputManager.Devices[1].LeftStickY * -45f, Vector3.forward);
            	
		}else if(numOfDevices>0)
		{
			moveValue = InControl.InputManager.Devices[0].LeftStickY * 0.5f;
            	dragZoneRedShip.transform.position += new Vector3(0f, 0f, moveValue);
            
            redShip.transform.localRotation = Quaternion.AngleAxis(InControl.InputManager.Devices[0].LeftStickY * 45f, Vector3.forward);
		}
        }else {
        	if(numOfDevices>0)
		{
			moveValue = InControl.InputManager.ActiveDevice.LeftStickY * 0.5f;
            	dragZoneRedShip.transform.position += new Vector3(0f, 0f, moveValue);
            	
            	redShip.transform.localRotation = Quaternion.AngleAxis(InControl.InputManager.ActiveDevice.LeftStickY * 45f, Vector3.forward);
            	
            	moveValue = InControl.InputManager.ActiveDevice.RightStickY * 0.5f;
            	dragZoneBlueShip.transform.position += new Vector3(0f, 0f, moveValue);
            
            	blueShip.transform.localRotation = Quaternion.AngleAxis(InControl.InputManager.ActiveDevice.RightStickY * -45f, Vector3.forward);
		}
        }
	}

	private void MoveSpaceShipsAccordingPad()
	{
		float moveValue;
		// Same scheme through PadController with the movement sign and tilt reversed; it needs at
		// least one pad that PadController reports as known.
		int numOfDevices = padC.PadCount();
		
		bool knownPad = false;
		for(int i= 0; i<numOfDevices; ++i){
			knownPad |= padC.KnownPad(i);
		}
		
		if(isTwoPlayerMode)
		{
		if(numOfDevices>1 && knownPad)
		{
			moveValue = padC.getAnalog(0, ControllerAnalogs.LEFTY) *0.5f;
            	dragZoneRedShip.transform.position += new Vector3(0f, 0f, -moveValue);
            	
            	redShip.transform.localRotation = Quaternion.AngleAxis(padC.getAnalog(0, ControllerAnalogs.LEFTY) * -45f, Vector3.forward);
            	
            	moveValue = padC.getAnalog(1, ControllerAnalogs.LEFTY) * 0.5f;
            	
            	
             	dragZoneBlueShip.transform.position += new Vector3(0f, 0f, -moveValue);
            
            	blueShip.transform.localRotation = Quaternion.AngleAxis(padC.getAnalog(1, ControllerAnalogs.LEFTY) * 45f, Vector3.forward);
            	
		}else if(numOfDevices>0 && knownPad)
		{
			moveValue = padC.getAnalog(ControllerAnalogs.LEFTY) * 0.5f;
            	dragZoneRedShip.transform.position += new Vector3(0f, 0f, -moveValue);
            
            redShip.transform.localRotation = Quaternion.AngleAxis(padC.getAnalog(ControllerAnalogs.LEFTY) * -45f, Vector3.forward);
		}
        }else {
        	if(numOfDevices>0 && knownPad)
		{
			moveValue = padC.getAnalog(ControllerAnalogs.LEFTY) * 0.5f;
            	dragZoneRedShip.transform.position += new Vector3(0f, 0f, -moveValue);
            	
            	redShip.transform.localRotation = Quaternion.AngleAxis(padC.getAnalog(ControllerAnalogs.LEFTY) * -45f, Vector3.forward);
            	
            	moveValue = padC.getAnalog(ControllerAnalogs.RIGHTY) * 0.5f;
            	dragZoneBlueShip.transform.position += new Vector3(0f, 0f, -moveValue);
            
            	blueShip.transform.localRotation = Quaternion.AngleAxis(padC.getAnalog(ControllerAnalogs.RIGHTY) * 45f, Vector3.forward);
		}
        }
	}

	#endregion ingame menus

	#region update
	
	void Update ()
	{
		// Counts scaled time, so the session clock stops while timeScale is 0.
		tGameSession += Time.deltaTime;
		
		//Movment of spaceships
        if (InControl.InputManager.Devices.Count > 0)
        {
			MoveSpaceShipsAccordingPadMFI();
		}
		
		// The back button is handled before the phase checks, so it works in every phase.
		ProcessBackButtonAndroid();
		if (showingTutorial == true)
		{
			ProcessTutorial();
			return;
		}
		
		// Continue countdown: shows 10 minus elapsed whole seconds (0.3 s shows 09) and gives up
		// at 10 s; a playing reward video halts it.
		if (showingContinuePopUp == true && viewingVideo == false)
		{
			tContinue += Time.deltaTime;
			if (tContinue < 10)
			{
				continueNumbers.text = FormatCountDownTime((int)(10.0f - (tContinue)));
			}
			else
			{
				GiveUpClicked();
			}
			return;
		}

		// Update Numbers Animation
		if (showingGameOver == true)
		{
			ProcessNumbersAnimation();
			return;
		}
		
		// Engage countdown: every tPerPhrase seconds the text steps from 3 to 2, 1 and GO!, and
		// one step after GO! clears the overlay flags and resumes play.
		if (showingCountdownToEngage == true)
		{
			tCountDown += Time.deltaTime;
			if (tCountDown > tPerPhrase)
			{
				if (phraseId < 3)
				{
					tCountDown = 0;
					phraseId++;
					m_effect_sync.ResetAnimation();
					
					if (phraseId == 3)
					{
						m_effect_sync.SetText("GO!", false);
					}
					else
					{
						m_effect_sync.SetText("" + (3 - phraseId), false);
					}
					
		            m_effect_sync.PlayAnimation(0f);
		        }
		        else
		        {
					m_effect_sync.gameObject.SetActive(false);
					showingContinuePopUp = false;
					showingCountdownToEngage = false;
					gamePaused = false;
					showingGameOver = false;
					showingInGameStore = false;

					// A boss wave restarts the boss's firing, which was stopped during the
					// continue.
					if (currentWave.nEnemies == 1)
					{
						if (aFinalBoss != null)
							aFinalBoss.StartShooting();
					}
					
					// A wave that advanced during a pause starts here with fresh counters and its
					// own spawn timer.
					if(launchNewWave == true)
					{
						launchNewWave = false;
						enemiesInWaveGenerated = 0;
						enemiesInWaveDestroyed = 0;
						remainigEnemies = currentWave.nEnemies;

						allEnemiesGenerated = false;
						ModifyWaveColour();
						if (tracker != null)
						{
                            tracker.LogEvent("WaveReached", "Wave_" + (currentWaveIndex + 1), string.Empty, 0);
                        }
						
						InvokeRepeating("SpawnEnemy", currentWave.timeToWaitFirstSpawn, Random.Range(currentWave.spawnEnemyRateMin, currentWave.spawnEnemyRateMax));
					}
					else
					{
						Debug.Log("CONTINUE WAVE");
					}
				}
			}
		}
		else
		{
			// Anti-stall: once a wave has spawned everything, PROTECTION_TIME seconds of unpaused
			// play force the next wave, unless the wave index modulo 6 is 4.
			if (allEnemiesGenerated == true && showingCountdownToEngage == false && GameInPause() == false)
			{
				tLastWave += Time.deltaTime;
				if (tLastWave > TSCommons.PROTECTION_TIME && currentWaveIndex % 6 != 4)
				{
					ForceWaveGeneration();
				}
			}
		}
	}
	#endregion update
	
	#region updates caused by external events
	
	//-----------------------------------
	void OnApplicationPause (bool pauseStatus)
	//-----------------------------------
	{
        Debug.Log("OnApplicationPause");    
	
		// Ignored when any overlay is open. Since gamePaused is itself one of those flags, the
		// resume event after a pause returns here, and the pause menu stays until the player
		// closes it.
		if ( GameInPause() == true )
        {
            Debug.Log("OnApplicationPause - alreadyShowingPause");
            return;
        }
        
        gamePaused = pauseStatus;

		// Pausing freezes time and shows the pause menu through the unforced path.
		if (gamePaused)
        {
            Debug.Log("OnApplicationPause - gamePaused (TRUE)");
            Time.timeScale = 0;
        }
        else
        {
            Debug.Log("OnApplicationPause - gamePaused (FALSE)");
            Time.timeScale = 1;
        }
        
        if (gamePaused == false)
        {
            ShowOrHidePauseComponents(false, true);
        }
        else
        {
            ShowOrHidePauseComponents(gamePaused, false);
        }
    }
	//-----------------------------------
	void OnApplicationFocus (bool focusStatus)
	//-----------------------------------
	{
        Debug.Log("OnApplicationFocus");    
	
		// Also ignored under any overlay. Focus changes set timeScale but not gamePaused, and both
		// branches hide the pause menu.
		if (GameInPause() == true)
        {
            Debug.Log("OnApplicationFocus - alreadyShowingPause");
            return;
        }
        
        
        if (focusStatus == true)
        {
            Debug.Log("OnApplicationFocus - (TRUE)");
            Time.timeScale = 1;
        }
        else
        {
            Debug.Log("OnApplicationFocus - (FALSE)");
            Time.timeScale = 0;
        }
        
        
        if (focusStatus == false)
        {
            ShowOrHidePauseComponents(false, true);
        }
        else
        {
            ShowOrHidePauseComponents((focusStatus == false), false);
        }
    }
	#endregion updates caused by external events
		
	#region UI button actions
	
	//-------------------------------------------------------
	public 	void PauseButtonClicked ()
	//-------------------------------------------------------
    {
    	if (tracker != null)
		{			
			tracker.LogEvent (new EventHitBuilder ()
			                  .SetEventCategory ("BtnClicked")
			                  .SetEventAction ("PauseButton"));
		}

        if (fxBtn != null)
        {
			TSSoundController.instance.Play(fxBtn,0.75f);
        }
        
		// Presses are ignored while the exit confirm is open.
		if (showingConfirmExit == false)
		{
	        if (showingPause == true)
	        {
	            ShowOrHidePauseComponents(false, true);
	            
					// Restores bullet time (0.5) if it was active when pausing, otherwise normal
					// speed.
					if (inBulletTime == true)
						Time.timeScale = 0.5f;
					else
						Time.timeScale = 1f;
					
					inBulletTime = false;
	            
	            gamePaused = false;
				if(glitchEffect != null && TSUtils.IsHighEndDevice())
				glitchEffect.enabled = false;
	        }
	        else
        	{
				// Any timeScale below 1 at pause time is remembered as bullet time.
				if (Time.timeScale < 1)
					inBulletTime = true;
				else
					inBulletTime = false;
						
	            ShowOrHidePauseComponents(true, false);
	            Time.timeScale = 0;
	            gamePaused = true;
 				if(glitchEffect != null && TSUtils.IsHighEndDevice())
				glitchEffect.enabled = true;
          	}
		}
    } // PauseButtonClicked
        
    //-------------------------------------------------------
    public void BtnAccTimeClicked ()
    //-------------------------------------------------------
    {    
		// Adds a second only while under 9 s, so the timer can reach just under 10 but this button
		// alone never ends the countdown.
		if (tContinue < 9)
		{
			tContinue++;
		}
    } // BtnAccTimeClicked
    
    //-------------------------------------------------------
    public void BackToMainMenuClicked ()
    //-------------------------------------------------------
    {
        if (fxBtn != null)
        {
			TSSoundController.instance.Play(fxBtn, 0.75f);
        }
		
		if (showingConfirmExit == false)
		{
        	ShowOrHideConfirmComponents(true);
		}
    } // BackToMainMenuClicked
    
    //-------------------------------------------------------
    public void ShowInstructionsClicked ()
    //-------------------------------------------------------
    {
    	if (tracker != null)
		{			
			tracker.LogEvent (new EventHitBuilder ()
			                  .SetEventCategory ("BtnClicked")
			                  .SetEventAction ("InstructionsButton"));
		}
    	
        if (fxBtn != null)
        {
			TSSoundController.instance.Play(fxBtn, 0.75f);
        }
        
		if (showingConfirmExit == false)
		{
       	 	// Hides the pause menu and shows the instructions; DisableInstructionScreen reverses
       	 	// this with a forced show.
       	 	ShowOrHidePauseComponents(false, false);        
       	 	ShowOrHideInstructionComponents(true);
		}
    } // ShowInstructionsClicked
    
    //-------------------------------------------------------
    public void DisableInstructionScreen ()
    //-------------------------------------------------------
    {
        if (fxBtn != null)
        {
			TSSoundController.instance.Play(fxBtn, 0.75f);
        }
        
        ShowOrHideInstructionComponents(false);
        ShowOrHidePauseComponents(true, true);
    } // DisableInstructionScreen
    
    //-------------------------------------------------------
    public void ConfirmReturnToMainMenu ()
    //-------------------------------------------------------
    {
    	if (tracker != null)
		{			
			tracker.LogEvent (new EventHitBuilder ()
			                  .SetEventCategory ("BtnClicked")
			                  .SetEventAction ("ConfirmReturnToMainMenuButton"));
		}
    	
        if (fxBtn != null)
        {
			TSSoundController.instance.Play(fxBtn, 0.75f);
        }
        
		// The confirm flag is cleared first because PauseButtonClicked ignores presses while it is
		// set. That call closes the pause menu, then time is forced to normal before the menu
		// loads, since timeScale carries into the next scene.
		ShowOrHideConfirmComponents(false);       

        PauseButtonClicked();
        
        Time.timeScale = 1;
		gamePaused = false;

        Application.LoadLevel ("TSMenu");
	} // ConfirmReturnToMainMenu
    
    //-------------------------------------------------------
    public void CancelReturnToMainClicked ()
    //-------------------------------------------------------
    {
    	if (tracker != null)
		{			
			tracker.LogEvent (new EventHitBuilder ()
			                  .SetEventCategory ("BtnClicked")
			                  .SetEventAction ("CancelReturnToMainClicked"));
		}
    	
        if (fxBtn != null)
        {
			TSSoundController.instance.Play(fxBtn, 0.75f);
        }
        
		ShowOrHideConfirmComponents(false);       
	} // CancelReturnToMainClicked
    
    //------------------------------
    public void ShowContinuePopUp ()
    //------------------------------
    {
		// The flag is set at once, which stops spawning; the widgets appear 0.1 s later through
		// ContinueMenu.
		if (showingContinuePopUp == false)
		{
			showingContinuePopUp = true;	
        	Invoke("ContinueMenu", 0.1f);
		}
    }
    
    //------------------------------
    public bool WeHaveAnotherTry ()
    //------------------------------
    {
    	if (nContinues < MAX_CONTINUES)
    		return true;
    	
    	return false;
    }
    
    //--------------------------------------------------
    private void ContinueMenu ()
    //--------------------------------------------------
    {
		// Restarts the ten-second countdown before showing the popup.
		tContinue = 0;
        ShowOrHideContinueComponents(showingContinuePopUp); 
    }
    
    //--------------------------------------------------
    public void ViewVideoRewards ()
    //--------------------------------------------------
    {
    	if(tracker)	{
			tracker.LogEvent("VideoReward", "Game", "Clicked", 0);
			tracker.LogEvent("ContinuePopUp", "CONTINUE_" + nContinues, "Video", 0);
		}

		//-------------------------
		// FOR STATIC AD
		//-------------------------
		if (Advertisement.isReady() && PlayerPrefs.GetInt("VideoConsumed", 0) == 0)
		{
			// Plays only when an ad is ready and the stored VideoConsumed preference is 0;
			// viewingVideo halts the continue timer meanwhile.
			viewingVideo = true;
			ShowOptions options = new ShowOptions();
			options.pause = true;
			
			// Finished grants the continue through WatchVideoAdsClicked; any other result shows a
			// message whose closing gives up through OnMessageCloseVR.
			options.resultCallback = delegate (ShowResult result) 
			{
				string AdResult = result.ToString();
				
				if (AdResult == "Finished")
				{
					if (tracker)
					{
						tracker.LogEvent("VideoReward", "Game", "Completed", 0);
					}
					WatchVideoAdsClicked();
				}else if (AdResult == "Skipped"){
					ShowMessageVideoReward(Language.Get("VR_TITLE"), Language.Get("VR_SKIPPED"));
					Debug.Log("SKIPPED");
				}else if (AdResult == "Failed"){
					//No internet or something went wrong
					ShowMessageVideoReward(Language.Get("VR_TITLE"), Language.Get("VR_FAILED"));
					Debug.Log("FAILED");
				}else {
					ShowMessageVideoReward(Language.Get("VR_TITLE"), Language.Get("VR_FAILED"));
					Debug.Log("OTHER");
				}
			};
			
			Advertisement.Show(null, options);
		}
		else
		{
			// no ads de video avaliable.			
			ShowMessageVideoReward(Language.Get("VR_TITLE"), Language.Get("VR_FAILED"));
		}
    }
    
    //------------------------------
    public void WatchVideoAdsClicked ()
    //------------------------------
    {	
		// if already used, do nothing!
		if (videoConsumed == true)
		{
			return;
		}
		// One video continue per session: videoConsumed stops later calls. It counts a continue,
		// clears overlays, restores normal time and starts the 3-2-1-GO countdown.
		Debug.Log("WatchVideoAdsClicked - ENTER");
    	++nContinues;
    	
        viewingVideo = false;
		showingContinuePopUp = false;
		videoConsumed = true;

        ShowOrHidePauseComponents(false, true);
        ShowOrHideContinueComponents(false);

		gamePaused = false;
        
        Time.timeScale = 1;
                
      	tLastWave =0;
      	
        showingCountdownToEngage = true;
        phraseId = 0;
        tCountDown = 0;

		// Outside boss waves (index modulo 6 equal to 5) enemies and pickups are cleared; in a
		// boss wave they stay and the boss found below stops firing until GO.
		if (currentWaveIndex % 6 != 5)
		{
			DestroyAllEnemies();
			DestroyAllPowerUps();
		}
		
        playerRedShip.ResetShip();
        playerBlueShip.ResetShip();
        
        // Both ships are reset and made invulnerable before shooting restarts.
        playerRedShip.SetInvunerable(true);
		playerBlueShip.SetInvunerable(true);
		playerRedShip.InitShootingSystem();
		playerBlueShip.InitShootingSystem();
		
	    blueFragate.SetActive(true);
		redFragate.SetActive(true);

		if (currentWaveIndex % 6 == 5)
		{
			// Takes the TSFrigate from the first tagged enemy that has one.
			aFinalBoss = null;
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
				if (aFinalBoss == null)
					aFinalBoss = enemy.GetComponent<TSFrigate>();
			if (aFinalBoss != null)
				aFinalBoss.StopShooting();
		}
        
        m_effect_sync.gameObject.SetActive(true);
		m_effect_sync.ResetAnimation();
        m_effect_sync.SetText("3", false);            
        m_effect_sync.PlayAnimation(0f);
    }
    
    
    private void PayToContinue ()
	{
		// Same resume sequence as the video continue, but videoConsumed is left unchanged.
		Debug.Log("PayToContinue");
		++nContinues;

		viewingVideo = false;
		showingContinuePopUp = false;
		
		ShowOrHidePauseComponents(false, true);
		ShowOrHideContinueComponents(false);

		gamePaused = false;

		Time.timeScale = 1;

		tLastWave =0;
		
		showingCountdownToEngage = true;
		phraseId = 0;
		tCountDown = 0;

		if (currentWaveIndex % 6 != 5)
		{
			DestroyAllEnemies();
			DestroyAllPowerUps();
		}
		
		playerRedShip.ResetShip();
		playerBlueShip.ResetShip();
		
		playerRedShip.SetInvunerable(true);
		playerBlueShip.SetInvunerable(true);
		playerRedShip.InitShootingSystem();
		playerBlueShip.InitShootingSystem();
		
		blueFragate.SetActive(true);
		redFragate.SetActive(true);

		if (currentWaveIndex % 6 == 5)
		{
			aFinalBoss = null;
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
				if (aFinalBoss == null)
					aFinalBoss = enemy.GetComponent<TSFrigate>();
			if (aFinalBoss != null)
				aFinalBoss.StopShooting();
		}
		
		m_effect_sync.gameObject.SetActive(true);
		m_effect_sync.ResetAnimation();
		m_effect_sync.SetText("3", false);            
		m_effect_sync.PlayAnimation(0f);
	}


	
	//--------------------------------------
	private IEnumerator InitSequence ()
    //--------------------------------------    
	{
		// small sec before start.
		Debug.Log("READY");
		// Waits one second before starting the engage countdown.
		yield return new WaitForSeconds(1f);
		showingCountdownToEngage = true;
	}

	//--------------------------------------
	public void DestroyAllEnemies ()
    //--------------------------------------  
    {    	
		// Does nothing in a single-enemy wave; every object tagged Enemy must carry a TSEnemy.
		if (currentWave.nEnemies != 1)
		{
			GameObject[] trash = GameObject.FindGameObjectsWithTag("Enemy");		
			if(trash != null)
			{
				foreach(GameObject g in trash)
					g.GetComponent<TSEnemy>().ForceDestroyEnemy();
			}
		}
	}

	public void DestroyFrigateBullets ()
     {
     	// Only objects tagged Bullet that carry a TSTurretBullet are destroyed.
     	GameObject[] trash = GameObject.FindGameObjectsWithTag("Bullet");		
		if(trash != null)
		{
			foreach(GameObject g in trash)
			{
				TSTurretBullet t = g.GetComponent<TSTurretBullet>();

				if (t != null)
				{
					t.ForceDestruction();
				}
			}
		}
     }
	//------------------------------------			
	public void DestroyAllPowerUps ()
	{
        // Every object tagged Pickup must carry a TSPickup.
        GameObject[] pwrups = GameObject.FindGameObjectsWithTag("Pickup");
        if (pwrups != null)
        {
        	foreach (GameObject pw in pwrups)
			{
				pw.GetComponent<TSPickup>().ForceDestroyPowerUp();
			}
			
		}
	}
	
	//------------------------------------
	public void GiveUpClicked ()
	//------------------------------------
	{
		// Order matters: the continue flag is cleared before the result menu is shown, since that
		// menu refuses to open while it is set, and showingGameOver is set first so the menu fills
		// in results.
		Debug.Log("GiveUpClicked!!!!!!!!!!");
		if (tracker != null)
		{			
			tracker.LogEvent (new EventHitBuilder ()
			                  .SetEventCategory ("BtnClicked")
			                  .SetEventAction ("GiveUpClicked"));

			tracker.LogEvent ("ContinuePopUp", "CONTINUE_" + nContinues,"GiveUp", 0);
		}
		
		
		
        if (fxBtn != null)
        {
			TSSoundController.instance.Play(fxBtn, 0.75f);
        }

        viewingVideo = false;
		showingContinuePopUp = false;
	
        ShowOrHideContinueComponents(false);

        // Show game over.
		showingGameOver = true;
		
		if(isTwoPlayerMode){
			ShowOrHideGameOver2PMenu(showingGameOver);
		}else{
			ShowOrHideGameOverMenu(showingGameOver);
		}
	}
	
	//------------------------------------
	public void ShowGameOverScreen ()
	//------------------------------------
	{	
		// Waits one second before the results; a call while results already show is ignored.
		if (showingGameOver == false)
		{
			StartCoroutine(ShowingGameOverWithDelay());
		}
	}
	
	//------------------------------------
	private IEnumerator ShowingGameOverWithDelay ()
	//------------------------------------
	{
		yield return new WaitForSeconds(1f);

		showingGameOver = true;
		
		if(isTwoPlayerMode){
			ShowOrHideGameOver2PMenu(showingGameOver);
		}else{
			ShowOrHideGameOverMenu(showingGameOver);
		}
	}

	/// <summary>
	/// Values currently shown by the count-up, raised by one per frame.
	/// </summary>
	private int auxEnemies = 0, auxBossBonus = 0, auxMultiplier = 0, auxCoins = 0, auxTotal = 0;

	/// <summary>
	/// Raises the current step's value by 1 per frame and moves to the next step once it reaches
	/// its target. Example: 80 earned coins take 80 frames, then the total starts at balance minus
	/// 80 and counts up to the balance.
	/// </summary>
	void ProcessNumbersAnimation ()
	{
		switch (this.numberAnim)
		{
			case ResultAnimState.AnimState1:
				if (auxEnemies < nTotalKills)
				{
					auxEnemies++;
				}
				else
				{
					numberAnim = ResultAnimState.AnimState2;
				}
				ModifyGameOverEnemiesLbl(auxEnemies);
				break;
				
			case ResultAnimState.AnimState2:
				if (auxBossBonus < bossBonus)
				{
					auxBossBonus++;
				}
				else
				{
					numberAnim = ResultAnimState.AnimState3;
				}
				ModifyGameOverBossBonusLbl(auxBossBonus);	
				break;
				
			case ResultAnimState.AnimState3:
				if (auxMultiplier < TSCommons.instance.RecoveryMultiplier())
				{
					auxMultiplier++;
				}
				else
				{
					numberAnim = ResultAnimState.AnimState4;
				}
				ModifyGameOverMultiplierLbl(auxMultiplier);	
				break;
				
			case ResultAnimState.AnimState4:
				if (auxCoins < coinsEarned)
				{
					auxCoins++;
				}
				else
				{
					auxTotal = TSCommons.instance.RecoveryTotalMoney() - coinsEarned;
					numberAnim = ResultAnimState.AnimState5;
				}
				ModifyGameOverEarnedCoinsLbl(auxCoins);
				break;
				
			case ResultAnimState.AnimState5:
				{
					if (auxTotal < TSCommons.instance.RecoveryTotalMoney())
					{
						auxTotal++;
					}
					
					ModifyGameOverTotalCoinsLbl(auxTotal);
				}
				break;	
		}
	}

    //------------------------------
    public void GameOverBackBtnClicked ()
    //------------------------------
    {
    	if (tracker != null)
		{			
			tracker.LogEvent (new EventHitBuilder ()
			                  .SetEventCategory ("BtnClicked")
			                  .SetEventAction ("GameOverBackBtnClicked"));
		}
    	
        if (fxBtn != null)
        {
			TSSoundController.instance.Play(fxBtn, 0.75f);
        }
        
  		OnApplicationPause(false);        
        
        // The result menu is hidden before the menu scene loads.
        showingGameOver = false;
        
		if(isTwoPlayerMode){
			ShowOrHideGameOver2PMenu(showingGameOver);
		}else{
			ShowOrHideGameOverMenu(showingGameOver);
		}
        
        
        Application.LoadLevel ("TSMenu");
    }
    
    //------------------------------
    public void GameOverShareBtnClicked ()
    //------------------------------
    {
    	if (tracker != null)
		{			
			tracker.LogEvent (new EventHitBuilder ()
			                  .SetEventCategory ("BtnClicked")
			                  .SetEventAction ("ShareBtnClicked"));
		}
    	
        if (fxBtn != null)
        {
			TSSoundController.instance.Play(fxBtn, 0.75f);
        }

		// The capture waits for the frame to finish, so it runs as a coroutine.
		StartCoroutine (DoPublishOnSocialNetworks ());
    } // GameOverShareBtnClicked
    
    //------------------------------
    public void GameOverPlayAgainBtnClicked ()
    //------------------------------
    {
    	if (tracker != null)
		{			
			tracker.LogEvent (new EventHitBuilder ()
			                  .SetEventCategory ("BtnClicked")
			                  .SetEventAction ("PlayAgainBtnClicked"));
		}
    	
        if (fxBtn != null)
        {
			TSSoundController.instance.Play(fxBtn, 0.75f);
        }
        
  		OnApplicationPause(false);        
        
        showingGameOver = false;
        
		// Both hangar branches go through the loading scene with nextSceneToLoad set and
		// openStoreTwoPlayer recording the mode. On a first visit the store is marked seen when
		// the coin balance is at least zero; a negative balance loads the mode's play scene
		// instead.
		if (TSCommons.instance.AlreadySawStore() == true)
		{
			TSCommons.hangarFromMenu = false;
			if(isTwoPlayerMode){
				ShowOrHideGameOver2PMenu(showingGameOver);
				
				TSCommons.nextSceneToLoad = "TSHangarV2";
				TSCommons.openStoreTwoPlayer = true;
				Application.LoadLevel ("TSLoading");
			}else{
				ShowOrHideGameOverMenu(showingGameOver);
				TSCommons.nextSceneToLoad = "TSHangarV2";
				TSCommons.openStoreTwoPlayer = false;
				Application.LoadLevel ("TSLoading");
        	}
        }
        else
        {
        	if (TSCommons.instance.RecoveryTotalMoney() >= 0)
        	{
        		TSCommons.instance.SetSawStore();
				TSCommons.hangarFromMenu = false;
        		if(isTwoPlayerMode){
					ShowOrHideGameOver2PMenu(showingGameOver);
					
					TSCommons.nextSceneToLoad = "TSHangarV2";
					TSCommons.openStoreTwoPlayer = true;
					Application.LoadLevel ("TSLoading");
				}else{
					ShowOrHideGameOverMenu(showingGameOver);
					TSCommons.nextSceneToLoad = "TSHangarV2";
					TSCommons.openStoreTwoPlayer = false;
					Application.LoadLevel ("TSLoading");
	        	}
	        }
	        else
	        {
	        	if(isTwoPlayerMode){
					ShowOrHideGameOver2PMenu(showingGameOver);
					TSCommons.nextSceneToLoad = "TSTwoPlayers";
					Application.LoadLevel ("TSLoading");
	        	}else{
					ShowOrHideGameOverMenu(showingGameOver);
					TSCommons.nextSceneToLoad = "TSMain";
					Application.LoadLevel ("TSLoading");
	        	}
	        }
        }
    } // GameOverPlayAgainBtnClicked

	private IEnumerator DoPublishOnSocialNetworks ()
	{
		// Reads the screen after the frame finishes rendering so the capture holds the full result
		// screen.
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
    	int height = Screen.height;
    	
    	Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
    	
    	tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
    	tex.Apply();

		string message;
		if(isTwoPlayerMode){
			// Two-player shares the wave reached, single player the kill count, each with
			// TSCommons.ONE_LINK.
			message = string.Format(Language.Get("SHARE_MESSAGE_2P"), currentWaveIndex + 1, TSCommons.ONE_LINK);					
		}else{
			message = string.Format(Language.Get("SHARE_MESSAGE"), nTotalKills, TSCommons.ONE_LINK);					
		}
		
		Core.Native.PresentSocialComposeView(Core.ServiceType.FacebookService, message, tex);
	}
	
		
	//-------------------------------------
	public void ShowMessageVideoReward (string messageTitle, string messageToShow)
	//-------------------------------------
	{
		// Closing this native message gives up the continue through OnMessageCloseVR.
		AndroidMessage ms = AndroidMessage.Create(messageTitle, messageToShow);
		ms.OnComplete += OnMessageCloseVR;
	}
	
	//-------------------------------------
	public void OnMessageCloseVR ()
	//-------------------------------------
	{
		Debug.Log ("Message was just closed");
		GiveUpClicked();
	}
	//-------------------------------------
	public void ShowWarningMessage (string messageTitle, string messageToShow)
	//-------------------------------------
	{
		AndroidMessage ms = AndroidMessage.Create(messageTitle, messageToShow);
		ms.OnComplete += OnWarningMessageClose;
	}
	
	//-------------------------------------
	public void OnWarningMessageClose ()
	//-------------------------------------
	{
		Debug.Log ("Message was just closed");
	}
	
	//-------------------------------------
	
	public void BtnPayContinueWithMoney ()
	{
		if (tracker != null){
			tracker.LogEvent (new EventHitBuilder ()
			                  .SetEventCategory ("BtnClicked")
			                  .SetEventAction ("BtnPayContinueWithMoney"));
		}

		int totalMoney = TSCommons.instance.RecoveryTotalMoney();

		// Example: the second continue costs 750; with 1000 coins, 750 are deducted and play
		// resumes; with 600 the continue popup closes and the store opens instead.
		if(totalMoney >= continuePrices[nContinues])
		{
			if (tracker != null){
				tracker.LogEvent ("PayContinueWithMoney", "UserHasEnoughCoins", "CONTINUE_" + nContinues ,0);
				tracker.LogEvent ("ContinuePopUp", "CONTINUE_" + nContinues,"COINS_" + continuePrices[nContinues], 0);
				tracker.LogEvent ("COINSEXPENDED", "CONTINUE", "COINS_" + continuePrices[nContinues] , continuePrices[nContinues]);
			}

			TSCommons.instance.UpdateTotalCoins(-continuePrices[nContinues]);
					
			PayToContinue();
		}
		else
		{
			showingContinuePopUp = false;
            ShowOrHideContinueComponents(false);
			
			EnableInGameStorePanel();
		}
	}

	//-------------------------------------

	public void EnableDisableScreen()
	{
		// Covers the screen while a purchase is in progress.
		disablePanel.SetActive(true);
	}
	
	public void RemoveDisableScreen()
	{
		disablePanel.SetActive(false);
	}

	public void UserHasPaidForAContinue()
	{
		// Closes the store, deducts the current continue price and resumes through PayToContinue.
		DisableInGameStorePanel();
		TSCommons.instance.UpdateTotalCoins(-continuePrices[nContinues]);
		if (tracker != null){
			tracker.LogEvent ("PayContinueWithMoney", "TheUserHasMadeAPurchase", string.Empty, 0);
			tracker.LogEvent ("COINSEXPENDED", "CONTINUE", "COINS_" + continuePrices[nContinues] , continuePrices[nContinues]);
		}

		ShowOrHidePauseComponents(false, true);
		Time.timeScale = 1;	//-----> Force the game resume 
		PayToContinue();
	}

	public void EnableInGameStorePanel()
	{	
		int totalMoney = TSCommons.instance.RecoveryTotalMoney();

		// Offers the small pack when the shortfall is at most its 500 coins, otherwise the large
		// one: a 750 price with 400 coins is 350 short (pack 0), with 100 coins 650 short (pack
		// 1).
		if (continuePrices[nContinues] - totalMoney <= packRewards[0])
		{
			packId = 0;
		}
		else
		{
			packId = 1;
		}

		FillInfoInGameStorePopUp();

		pauseBckBlue.gameObject.SetActive(true);
		darkBackground.gameObject.SetActive(true);
		
		inGameStorePanel.SetActive(true);
		showingInGameStore = true;

		if (tracker != null){
			tracker.LogEvent ("PayContinueWithMoney", "ShowingInGameStore", string.Empty ,0);
		}
	}

	void DisableInGameStorePanel()
	{
		pauseBckBlue.gameObject.SetActive(false);
		darkBackground.gameObject.SetActive(false);
		
		inGameStorePanel.SetActive(false);
		showingInGameStore = false;
	}


	void FillInfoInGameStorePopUp()
	{
		FillPrices();

		switch(packId)
		{
			case 0:
			{
				lblRewardCoins.text = packRewards[0].ToString();

				productImages[0].SetActive(true);
				productImages[1].SetActive(false);	
			}
			break;

			case 1:
			{
				lblRewardCoins.text = packRewards[1].ToString();

				productImages[0].SetActive(false);
				productImages[1].SetActive(true);	
			}
			break;
		}
	}

	void FillPrices()
	{
		// With no currency known, the button shows a localized BUY label; otherwise the purchase
		// manager's price string for the chosen pack.
		if(PurchaseManager.Instance.CURRENCY == string.Empty)
		{
			btnBuyLblPrice.text = Language.Get("BUY");
			btnBuyLblCurrency.text = string.Empty;
		}
		else
		{
			btnBuyLblCurrency.text = PurchaseManager.Instance.CURRENCY;

			switch(packId)
			{
				case 0:
				btnBuyLblPrice.text = PurchaseManager.Instance.COINS_PACK_01_PRICE;
				break;
			
				case 1:
				btnBuyLblPrice.text = PurchaseManager.Instance.COINS_PACK_02_PRICE;
				break;
			}
		}
	}

	public void BtnExitBuyMoreCoinsPopUpClicked()
	{
		if (tracker != null){
			tracker.LogEvent (new EventHitBuilder ()
			                  .SetEventCategory ("BtnClicked")
			                  .SetEventAction ("BtnExitBuyMoreCoinsPopUpClicked"));
		}

		// Returns to the continue popup with a fresh ten-second countdown.
		DisableInGameStorePanel();

		tContinue = 0;
		showingContinuePopUp = true;
		ShowOrHideContinueComponents(showingContinuePopUp); 
	}

	public void BtnBuyPackagePressed()
	{
		switch(packId)
		{
			case 0: 
				if (tracker != null){
					tracker.LogEvent (new EventHitBuilder ()
				                  .SetEventCategory ("BtnClicked")
				                  .SetEventAction ("BtnBuyPackagePressed_COINS_PACK_01"));
				}

				// Blocks input and marks the purchase as coming from the continue flow before
				// requesting the pack.
				EnableDisableScreen();
				PurchaseManager.Instance.fromContinue = true;
				PurchaseManager.Instance.BuyItem("001");
				break;
				
			case 1: 
				if (tracker != null){
					tracker.LogEvent (new EventHitBuilder ()
				                  .SetEventCategory ("BtnClicked")
				                  .SetEventAction ("BtnBuyPackagePressed_COINS_PACK_02"));
				}

				EnableDisableScreen();
				PurchaseManager.Instance.fromContinue = true;
				PurchaseManager.Instance.BuyItem("002");
				break;
		}
	}  

	
	
	public void BtnCloseTutorialPopUpClicked()
	{
		// While the static nTimesTutorial is below 3 it is raised; a close with it at 3 stores
		// TutorialSkipped, after which Start closes the popup automatically. Either way the music
		// and tutorial line start.
		showingInGameTutorial = false;

        TutorialPanel.SetActive(false);
        blackPanel.SetActive(false);
		
		redshipTutorialThings.SetActive(false);
		blueshipTutorialThings.SetActive(false);

		if(TSCommons.nTimesTutorial < 3)
		{
			TSCommons.nTimesTutorial ++;
		}else{
			if(! PlayerPrefs.HasKey("TutorialSkipped"))
			{
			    PlayerPrefs.SetInt("TutorialSkipped", 1);
				PlayerPrefs.Save();
			}
		}
		InvokeInitTutorial();
	}

	#endregion UI button actions
	
}
