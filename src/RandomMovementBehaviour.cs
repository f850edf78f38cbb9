/*
 * Makes an entity change lanes at random intervals. InitBehaviour schedules changeLane after a
 * random delay in the min–max range, and changeLane always reschedules itself, so lane changes
 * continue until StopBehaviour or OnEnable clears this component's timers.
 */
using UnityEngine;

public class RandomMovementBehaviour : MonoBehaviour {

	[SerializeField]
	private float minimunTimeBetweenLaneChanges;

	[SerializeField]
	private float maximunTimeBetweenLaneChanges;

	[SerializeField]
	[Range(0, 1)]
	private float changeLaneProbabilityOnPlayersLane;

	private MovementController movementController;

	private void Start() {
		movementController = GetComponent<MovementController>();
	}

	private void OnEnable() {
		AlleTro.Timer.TimerManager.Instance.RemoveAllTimersFrom ( this );
	}

	public void InitBehaviour() {
		AlleTro.Timer.TimerManager.Instance.RemoveAllTimersFrom ( this );
		// The float overload of Random.Range can return either end, so a range of 1 to 3 gives any
		// delay from 1 s to 3 s.
		AlleTro.Timer.TimerManager.Instance.AddTimer( Random.Range ( minimunTimeBetweenLaneChanges, maximunTimeBetweenLaneChanges ), changeLane, this );
	}

	public void StopBehaviour() {
		AlleTro.Timer.TimerManager.Instance.RemoveAllTimersFrom ( this );
	}

	private void changeLane() {
		if ( canChangeLane() )
			movementController.MoveTo ( newTargetLane() );
		AlleTro.Timer.TimerManager.Instance.AddTimer( Random.Range ( minimunTimeBetweenLaneChanges, maximunTimeBetweenLaneChanges ), changeLane, this );
	}

	private LanePosition newTargetLane() {
		LanePosition newTargetLane;
		do {
			newTargetLane = LanePosition.Lanes[Random.Range ( 0, LanePosition.Lanes.Length ) ];
		}while( newTargetLane == movementController.CurrentLane );
		return newTargetLane;
	}
	
	private bool canChangeLane() {
		if ( !isOnPlayersLane() )
			return true;
		// Example: with a value of 0.25, the entity leaves the player's lane on about one attempt
		// in four; away from that lane it always moves.
		return Random.value <= changeLaneProbabilityOnPlayersLane;
	}

	private bool isOnPlayersLane() {
		// Being within 0.3 units of the player's x counts as sharing the player's lane.
		return Mathf.Abs(movementController.CurrentLane.CentralLanePosition - GameController.Instance.GetPlayerController().transform.position.x) < 0.3;
	}
}
