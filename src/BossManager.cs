/*
 * Decides when a boss appears and keeps the level numbering. While the player runs outside the
 * tutorial with no boss present, Update adds up elapsed time and, once the first-boss or
 * between-boss minimum has passed, rolls the appearance chance every frame. A hit starts a
 * coroutine that waits for PatternSystem to finish any complex pattern, stops item spawning and
 * activates a random pre-made boss, passing the increased appearance count as its difficulty.
 * Defeat, game end, replay and save-me all pass through resetSelectedBoss, which parks the boss
 * below the scene, restarts the timer and turns item spawning back on.
 */
using UnityEngine;
using System.Collections;

public class BossManager : MonoBehaviour {
	
	[SerializeField]
	private float minimunTimeUntilFirstTimeBossAppears;

	[SerializeField]
	private float minimunTimeBetweenBossAppearances;

	[SerializeField]
	[Range(0, 100)]
	private float bossAppearanceProbability;

	[SerializeField]
	private BossBehaviour[] bossPrefabs;

	private bool hasFirstBossAppeared;
	/// <summary>
	/// Set while the coroutine waits, so BossIsOnScene is already true before selectedBoss exists
	/// and Update starts no second coroutine.
	/// </summary>
	private bool showingBoss;
	private float timeSinceLastBossAppearance;
	private BossBehaviour selectedBoss;
	private BossBehaviour[] bossInstances;
	private int bossAppearances;
	private string levelReachedLastGame;

	private GameController gameController;

	private static BossManager instance;
	public static BossManager Instance { get { return instance; } }

	private void Awake() {
		instance = this;
	}

	private void Start () {
		timeSinceLastBossAppearance = 0f;
		bossAppearances = 0;
		hasFirstBossAppeared = false;
		showingBoss = false;
		levelReachedLastGame = string.Empty;

		gameController = GameController.Instance;
		gameController.OnPlayerUsedSaveMe += OnPlayerUsedSaveMe;
		gameController.OnGameFinished += OnGameFinished;
		gameController.OnPlay += OnPlay;

		selectedBoss = null;

		initBosses();
	}

	private void Update () {
		if ( gameController.PlayerIsRunning() && !GameData.LoadTutorial() && !BossIsOnScene ) {
			timeSinceLastBossAppearance += Time.deltaTime;
			// Example: with a probability of 5, every frame past the minimum time has a 5% chance
			// of starting a boss.
			if ( bossShouldAppear() )
				StartCoroutine ( showRandomBossWhenPatternSystemIsReady() );
		}
	}

	public bool BossIsOnScene {
		get {
			return selectedBoss != null || showingBoss;
		}
	}

	public bool BossHasAppeared {
		get {
			return selectedBoss != null;
		}
	}

	public void OnGameFinished() {
		// Keeps the first level recorded this game if OnGameFinished fires again before OnPlay
		// clears it.
		if ( levelReachedLastGame == string.Empty )
			levelReachedLastGame = gameLavelAsString;
		ResetAll();
	}

	public void OnPlay() {
		levelReachedLastGame = string.Empty;
		ResetAll();
	}

	public void ResetAll() {
		AlleTro.Timer.TimerManager.Instance.RemoveAllTimersFrom ( this );
		bossAppearances = 0;
		SoundManager.Instance.ChangeMusicTo ( "MainMusic" );
		resetSelectedBoss();
		timeSinceLastBossAppearance = 0f;
	}

	private IEnumerator showRandomBossWhenPatternSystemIsReady() {
		showingBoss = true;
		while ( PatternSystem.instance.IsMakingComplexPattern )
			yield return 0;

		if ( !GameData.LoadTutorial() ) {
			PatternSystem.instance.ShouldInstantiateItems = false;
			showRandomBoss();

			AlleTro.Bridge.logEventGoogleAnalytics (
				"Game",
				"Level" + bossAppearances,
				"End" + ( GameData.IsFirstTimeUse() ? "_ftue" : string.Empty ),
				null );
		}
		else
			showingBoss = false;
	}

	private void initBosses() {
		bossInstances = new BossBehaviour[bossPrefabs.Length];
		for ( int i = 0; i < bossPrefabs.Length; i++ ) {
			bossInstances[i] = GameObject.Instantiate ( bossPrefabs[i].gameObject ).GetComponent<BossBehaviour>();
			// Instances are parked at y = -10, out of view, and reused rather than recreated.
			bossInstances[i].transform.position = new Vector3(0, -10, 0);
			bossInstances[i].OnStart();
		}
	}

	private void showRandomBoss() {
		selectedBoss = bossInstances[ Random.Range ( 0, bossPrefabs.Length ) ];
		selectedBoss.OnBossDefeated += onBossDefeated;
		// The increment comes first, so the first boss gets difficulty 1 and the second gets 2.
		selectedBoss.Activate ( ++bossAppearances );
		if ( !hasFirstBossAppeared )
			hasFirstBossAppeared = true;
	}

	private void onBossDefeated() {
		AlleTro.Bridge.logEventGoogleAnalytics (
			"Game",
			"Level" + ( bossAppearances + 1 ),
			"Start" + ( GameData.IsFirstTimeUse() ? "_ftue" : string.Empty ),
			null );
		resetSelectedBoss ();
	}

	private bool bossShouldAppear() {
		return hasPassedEnoughTimeToBossAppearance() && Random.Range ( 0f, 100f ) < bossAppearanceProbability;
	}

	private bool hasPassedEnoughTimeToBossAppearance() {
		// Example: with minimums of 60 and 30, the first boss needs 60 s of running and each later
		// one needs 30 s, counted from the last reset.
		return timeSinceLastBossAppearance >= ( hasFirstBossAppeared ? minimunTimeBetweenBossAppearances : minimunTimeUntilFirstTimeBossAppears );
	}

	private void resetSelectedBoss () {
		if ( selectedBoss != null ) {
			disableBoss( selectedBoss );
			timeSinceLastBossAppearance = 0f;
		}
		PatternSystem.instance.ShouldInstantiateItems = true;
	}

	private void disableBoss( BossBehaviour boss ) {
		boss.transform.position = new Vector3(0, -10, 0);
		selectedBoss.OnBossDefeated -= onBossDefeated;
		selectedBoss = null;
		showingBoss = false;
	}

	public int GameLevel {
		get {
			// Example: during the second boss the level is 2; after it is defeated, the level is 3
			// until the next boss appears.
			return BossIsOnScene ? bossAppearances : bossAppearances + 1;
		}
	}

	private string gameLavelAsString {
		get {
			return ( BossIsOnScene ? "Boss" : "Level" ) + GameLevel.ToString();
		}
	}

	public string LevelReachedLastGame {
		get {
			return levelReachedLastGame;
		}
	}

	public void OnPlayerUsedSaveMe() {
		if ( BossIsOnScene ) {
			if ( SoundManager.Instance != null )
				SoundManager.Instance.ChangeMusicTo ( "MainMusic" );
			if ( selectedBoss != null )
				selectedBoss.AbortBehaviour();
			resetSelectedBoss();
			// Rolling back the count lets the boss shown again after 3 s keep the same difficulty,
			// because showRandomBoss increments it again.
			bossAppearances--;
			if ( PatternSystem.Instance != null )
				PatternSystem.Instance.ShouldInstantiateItems = false;
			if ( AlleTro.Timer.TimerManager.Instance != null )
				AlleTro.Timer.TimerManager.Instance.AddTimer ( 3, showRandomBoss, this );
		}
	}

	public float BossAppearanceProbability {
		set {
			bossAppearanceProbability = value;
		}
	}
}
