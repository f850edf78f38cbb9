/*
 * Base for bosses that BossManager activates. Activate stores the difficulty, subscribes once to
 * the player-death and save-me events, enables the object and hands off to the subclass's
 * activateBoss. Update forwards to updateAction only while the player is running, and subclasses
 * report a win through RaiseBossDefeatedEvent.
 */
using UnityEngine;

public abstract class BossBehaviour : MonoBehaviour  {

	public delegate void BossDefeatedEventHandler();

	[SerializeField]
	protected float initialDistanceToPlayer;
	
	[SerializeField]
	protected float initialHeight;

	public event BossDefeatedEventHandler OnBossDefeated;

	protected int difficulty;

	public abstract void OnStart();

	private void OnDisable() {
		GameController.Instance.GetPlayerController().OnPlayerDead -= OnPlayerDead;
		GameController.Instance.OnPlayerUsedSaveMe -= OnPlayerUsedSaveMe;
	}

	private void Update () {
		if ( GameController.Instance.PlayerIsRunning() )
			updateAction();
	}

	public void AbortBehaviour() {
		abortBehaviour();
	}

	protected void startBehaviour() {
		// Example: difficulty 2 on first use logs label "Level2_Boss" with action "Start_ftue".
		AlleTro.Bridge.logEventGoogleAnalytics ("Game", "Level" + difficulty + "_Boss", "Start" + ( GameData.IsFirstTimeUse () ? "_ftue" : string.Empty ), null );
	}
	
	protected void stopBehaviour() {
		AlleTro.Bridge.logEventGoogleAnalytics ("Game", "Level" + difficulty + "_Boss", "End" + ( GameData.IsFirstTimeUse () ? "_ftue" : string.Empty ), null );
	}
	
	protected abstract void activateBoss();

	protected abstract void updateAction();

	public void Activate(int difficultyLevel) {
		difficulty = difficultyLevel;
		// Removing before adding keeps repeated activations from registering the handlers more
		// than once.
		GameController.Instance.GetPlayerController().OnPlayerDead -= OnPlayerDead;
		GameController.Instance.OnPlayerUsedSaveMe -= OnPlayerUsedSaveMe;
		GameController.Instance.GetPlayerController().OnPlayerDead += OnPlayerDead;
		GameController.Instance.OnPlayerUsedSaveMe += OnPlayerUsedSaveMe;
		gameObject.SetActive(true);
		activateBoss();
	}

	protected abstract void OnPlayerDead ();

	protected abstract void OnPlayerUsedSaveMe ();
	
	protected abstract void abortBehaviour();

	protected void RaiseBossDefeatedEvent () {
		if ( OnBossDefeated != null )
			OnBossDefeated();
	}

	protected float colliderHeight() {
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		// Returns how far the top of the box sits above the pivot in scaled units. Example: size.y
		// 2, center.y 0.5 and scale.y 2 give 2 + 1 = 3.
		return ( boxCollider.size.y * transform.localScale.y * 0.5f ) + ( boxCollider.center.y * transform.localScale.y );
	}
}
