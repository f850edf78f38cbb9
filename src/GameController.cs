using UnityEngine;

public class GameController : MonoBehaviour {

	[SerializeField]
	private Controller player;

	private bool playerIsRunning;

	public event System.Action OnPlay;
	public event System.Action OnGameFinished;
	public event System.Action OnPlayerUsedSaveMe;

	private static GameController instance;
	public static GameController Instance { get { return instance; } }

	private void Awake() {
		instance = this;
	}

	private void Start() {
		player.OnPlayerDead += onPlayerDead;
	}

	public Controller GetPlayerController() {
		return player;
	}

	public bool PlayerIsRunning() {
		return playerIsRunning;
	}

	public float GetMiddleLaneX() {
		return LanePosition.Lanes[LanePosition.Lanes.Length / 2].CentralLanePosition;
	}

	public void Play() {
		playerIsRunning = true;
		if ( OnPlay != null )
			OnPlay();
	}

	public void SaveMe() {
		playerIsRunning = true;
		if ( OnPlayerUsedSaveMe != null )
			OnPlayerUsedSaveMe();
	}

	public void EndGame() {
		playerIsRunning = false;
		if ( OnGameFinished != null )
			OnGameFinished();
	}

	private void onPlayerDead() {
		playerIsRunning = false;
	}
}
