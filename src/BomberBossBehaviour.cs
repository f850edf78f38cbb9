/*
 * Runs a bomber boss encounter driven by EnemyPerception events. activateBoss places the boss
 * ahead of the player in the middle lane at half speed. Entering a band that runs 5 units past the
 * minimum distance switches to boss music, and reaching the minimum distance calls StartBehaviour.
 * That starts random lane changes, the bomb launcher, a repeating launch timer and a duration
 * timer, with the two timer lengths read from difficulty curves. When the duration expires, the
 * boss stops attacking, flees at double speed with particles, drops a coin reward 1.5 s later, and
 * raises the defeated event on reaching the maximum distance. behaviourFinished is the shared
 * teardown for every exit path.
 */
using UnityEngine;

[RequireComponent(typeof(MovementController))]
[RequireComponent(typeof(BombLauncher))]
[RequireComponent(typeof(EnemyPerception))]
public class BomberBossBehaviour : BossBehaviour {

	[SerializeField]
	private AnimationCurve bossDurationOverDifficultyLevel;

	[SerializeField]
	private AnimationCurve timeBetweenBombLaunchesOverDifficultyLevel;

	[SerializeField]
	private AnimationCurve rewardOverDifficultyLevel;

	[SerializeField]
	private float copyMovementDelay;

	[SerializeField]
	private GameObject rewardPrefab;

	[SerializeField]
	private GameObject[] fleeFromPlayerParticles;

	private RandomMovementBehaviour randomMovementBehaviour;
	private MovementController movementController;
	private EnemyPerception perception;
	private BombLauncher bombLauncher;
	private AlleTro.Timer.TimerManager timerManager;

	private Controller player;
	private bool shouldLaunchBomb;
	private bool bossDefeated;
	private bool bombArmed;

	private GameObject rewardInstance;
	private ParticleSystem[] rewardParticles;

	public override void OnStart () {
		randomMovementBehaviour = GetComponent<RandomMovementBehaviour>();
		movementController = GetComponent<MovementController>();
		timerManager = AlleTro.Timer.TimerManager.Instance;
		bombLauncher = GetComponent<BombLauncher> ();
		perception = GetComponent<EnemyPerception>();

		// The reward is created once here and reused for each defeat, staying inactive until
		// setReward.
		rewardInstance = GameObject.Instantiate (rewardPrefab);
		rewardParticles = rewardInstance.GetComponentsInChildren<ParticleSystem>();
		rewardInstance.SetActive(false);
	}

	private void OnDisable() {
		behaviourFinished ();
	}

	protected override void activateBoss() {
		player = GameController.Instance.GetPlayerController();
		if(player == null)
			return;

		// Tearing down first clears timers and handlers left from a previous appearance, so events
		// are not subscribed twice.
		behaviourFinished();
		perception.StopBehaviour ();
		bossDefeated = false;

		for ( int i = 0; i < fleeFromPlayerParticles.Length; i++ )
			if ( fleeFromPlayerParticles[i] != null )
				fleeFromPlayerParticles[i].SetActive ( false );

		// Example: with the player at z = 100 and initialDistanceToPlayer 30, the boss appears at
		// z = 130 in the middle lane at height 0.
		transform.position = new Vector3 (
			GameController.Instance.GetMiddleLaneX(),
			0,
			player.transform.position.z + initialDistanceToPlayer);
		initMovementController();
		initPerception();
	}

	protected override void updateAction(){
	}

	private void launchBomb() {
		if ( !bossDefeated ) {
			bombLauncher.OrderBombLaunching ();
			// Reschedules itself, so launches repeat at the curve-derived interval until
			// bossDefeated is set or the timers are removed. Example: a curve value of 3 orders a
			// bomb every 3 s.
			timerManager.AddTimer ( timeBetweenBombLaunchesOverDifficultyLevel.Evaluate ( difficulty ), launchBomb, this );
		}
	}

	public void OnBossMaximunTimeReached() {
		bossDefeated = true;
		stopBehaviour ();
		behaviourFinished ();
		SoundManager.Instance.ChangeMusicTo ("MainMusic");
		FleeFromPlayer ();
		// Subscribed only once fleeing starts, so reaching the maximum distance counts as a defeat
		// only in this phase.
		perception.OnEnemyReachedMaximunDistanceToPlayer += BossDefeated;
	}

	public void StartBehaviour() {
		startBehaviour ();
		randomMovementBehaviour.InitBehaviour();
		movementController.SpeedMultiplier = 1;
		// Unsubscribing keeps later minimum-distance events from restarting the behaviour and
		// stacking timers.
		perception.OnEnemyReachedMinimunDistanceToPlayer -= StartBehaviour;
		bombLauncher.StartBehaviour();
		timerManager.AddTimer(
			bossDurationOverDifficultyLevel.Evaluate ( difficulty ),
			OnBossMaximunTimeReached,
			this);
		timerManager.AddTimer ( timeBetweenBombLaunchesOverDifficultyLevel.Evaluate ( difficulty ), launchBomb, this );
	}

	public void BossDefeated() {
		perception.OnEnemyReachedMaximunDistanceToPlayer -= BossDefeated;
		perception.StopBehaviour ();
		RaiseBossDefeatedEvent ();
	}

	private void FleeFromPlayer() {
		for (int i = 0; i < fleeFromPlayerParticles.Length; i++)
			fleeFromPlayerParticles [i].SetActive (true);

		SoundManager.Instance.Play ( "FleeFromPlayer" );
		timerManager.AddTimer ( 1.5f, setReward, this );
		movementController.SpeedMultiplier = 2;
	}

	private void setReward() {
		// Example: a curve value of 57.8 gives a coin value of 57, because the cast truncates.
		rewardInstance.GetComponent<VerticalCoins>().Value = (int)rewardOverDifficultyLevel.Evaluate ( difficulty );
		rewardInstance.transform.position = transform.position;
		rewardInstance.SetActive ( true );

		for (int i = 0; i < rewardParticles.Length; i++) {
			rewardParticles[i].gameObject.SetActive(true);
			rewardParticles[i].Play();
		}
	}

	private void initMovementController() {
		movementController.IsRunning = true;
		movementController.SpeedMultiplier = 0.5f;
	}

	private void initPerception() {
		perception.OnEnemyReachedMinimunDistanceToPlayer += StartBehaviour;
		perception.StartBehaviour();
		// Sets a band from the minimum distance to 5 units past it; playBossEntrance runs once on
		// entry, since it unsubscribes itself.
		perception.setCustomRange ( perception.MinimunDistanceToPlayer, perception.MinimunDistanceToPlayer + 5 );
		perception.OnEnemyIsInCustomRange += playBossEntrance;
	}

	private void playBossEntrance() {
		SoundManager.Instance.ChangeMusicTo ( "BossMusic" );
		perception.removeCustomRange();
		perception.OnEnemyIsInCustomRange -= playBossEntrance;
	}

	/// <summary>
	/// Every handler is removed with -=, which does nothing when it is not subscribed, so this
	/// teardown can run from any state, including OnDisable.
	/// </summary>
	private void behaviourFinished() {
		AlleTro.Timer.TimerManager.Instance.RemoveAllTimersFrom ( this );
		perception.OnEnemyReachedMaximunDistanceToPlayer -= BossDefeated;
		perception.OnEnemyReachedMinimunDistanceToPlayer -= StartBehaviour;
		perception.OnEnemyIsInCustomRange -= playBossEntrance;
		randomMovementBehaviour.StopBehaviour();
		bombLauncher.StopBehaviour ();
	}

	protected override void OnPlayerDead() {
		behaviourFinished ();
		perception.StopBehaviour();
	}
	
	protected override void OnPlayerUsedSaveMe() {
		behaviourFinished ();
		perception.StopBehaviour();
	}

	protected override void abortBehaviour() {
		behaviourFinished ();
		perception.StopBehaviour ();
	}
}
