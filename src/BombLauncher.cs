/*
 * Cycles a pooled bomb through arm, launch and re-arm at a launch point, keeping the launcher's
 * animators in step through triggers. StartBehaviour clears this component's timers, resets the
 * animators and calls prepareBomb, which takes a bomb from the Pull if none is held, fires
 * "OnBombArmed" and marks the bomb armed 0.4 s later. OrderBombLaunching launches at once if the
 * bomb is armed; otherwise it records the order, and OnBombArmed launches as soon as arming ends.
 * Each launch releases the bomb and schedules the next prepareBomb after 0.4 s. StopBehaviour
 * clears the flags and timers and hides any held bomb 0.4 s later.
 */
using UnityEngine;

[RequireComponent(typeof(Pull))]
public class BombLauncher:MonoBehaviour {

	[SerializeField]
	private Transform launchPosition;

	[SerializeField]
	private Animator[] bombAnimations;

	private Pull bombsPull;
	private GameObject bomb;
	/// <summary>
	/// Set only from the end of arming until the next launch; an order that arrives in this window
	/// fires immediately.
	/// </summary>
	private bool bombArmed;
	/// <summary>
	/// Holds one pending order, so several orders during arming still produce a single launch.
	/// </summary>
	private bool bombLaunchingOrdered;

	private void Start () {
		bombsPull = GetComponent<Pull>();
	}

	private void OnDisable() {
		StopBehaviour();
	}

	public void OrderBombLaunching() {
		if ( bombArmed ) {
			launchBomb ();
			bombArmed = false;
		} else {
			bombLaunchingOrdered = true;		}
	}

	private void launchBomb () {
		if ( bomb == null )
			return;

		// Detaching from launchPosition lets the bomb move on its own instead of following the
		// launcher.
		bomb.transform.parent = null;
		triggerAnimation ("OnBombLaunched");
		// Clearing the reference makes prepareBomb fetch a fresh pooled bomb, and stops
		// disableBomb from hiding the bomb already in flight.
		bomb = null;
		AlleTro.Timer.TimerManager.Instance.AddTimer ( 0.4f, prepareBomb, this );
	}

	private void prepareBomb() {
		if ( bomb == null )
			setBombAtLaunchPosition ();

		triggerAnimation ("OnBombArmed");
		AlleTro.Timer.TimerManager.Instance.AddTimer ( 0.4f, OnBombArmed, this );
	}

	public void StartBehaviour() {
		// Removing old timers first keeps an arming or disable timer from a previous run from
		// firing into this one.
		AlleTro.Timer.TimerManager.Instance.RemoveAllTimersFrom (this);
		triggerAnimationOnLauncher ("Reset");
		resetAnimation ();
		prepareBomb ();
	}

	public void StopBehaviour() {
		bombArmed = false;
		bombLaunchingOrdered = false;
		triggerAnimationOnLauncher ("OnBombLaunched");
		AlleTro.Timer.TimerManager.Instance.RemoveAllTimersFrom (this);
		// The delay lets the launcher's "OnBombLaunched" animation play before the held bomb is
		// hidden; timers are removed first, so this disable is the only one left.
		AlleTro.Timer.TimerManager.Instance.AddTimer ( 0.4f, disableBomb, this );
	}

	private void OnBombArmed() {
		if ( bombLaunchingOrdered ) {
			launchBomb ();
			bombLaunchingOrdered = false;
		}else{
			bombArmed = true;
		}
	}

	private void disableBomb() {
		if ( bomb != null ) {
			bomb.SetActive ( false );
			bomb = null;
		}
	}

	private void setBombAtLaunchPosition() {
		bomb = bombsPull.GetAvailableObject ();
		Animator anim = bomb.GetComponentInChildren<Animator> ();
		if ( anim != null )
			anim.speed = 1;
		bomb.transform.position = launchPosition.position;
		bomb.transform.rotation = launchPosition.rotation;
		bomb.transform.parent = launchPosition;
		bomb.SetActive ( true );
	}

	private void triggerAnimation(string trigger) {
		Animator anim = bomb.GetComponentInChildren<Animator> ();
		if ( anim != null )
			if ( anim.isInitialized )
				anim.SetTrigger ( trigger );

		triggerAnimationOnLauncher ( trigger );
	}

	private void triggerAnimationOnLauncher(string trigger) {
		for (int i = 0; i < bombAnimations.Length; i++) {
			if ( bombAnimations[i] != null )
				if ( bombAnimations[i].isInitialized )
					bombAnimations [i].SetTrigger ( trigger );
		}
	}

	private void resetAnimation() {
		for (int i = 0; i < bombAnimations.Length; i++) {
			if ( bombAnimations[i] != null )
				if ( bombAnimations[i].isInitialized ) {
					// Clearing pending triggers keeps a trigger set before a restart from firing
					// once the new cycle begins.
					bombAnimations [i].ResetTrigger ( "OnBombLaunched" );
					bombAnimations [i].ResetTrigger ( "OnBombArmed" );
					bombAnimations [i].ResetTrigger ( "Reset" );
				}
		}
	}
}
