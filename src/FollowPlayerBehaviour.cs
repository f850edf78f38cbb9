/*
 * Moves the entity into the player's lane. Whenever its lane centre is more than 0.25 units from
 * the player's x, it asks MovementController to move to the player's standing position, either at
 * once or after copyMovementDelay.
 */
using UnityEngine;

public class FollowPlayerBehaviour : MonoBehaviour {
	[SerializeField]
	private float copyMovementDelay;

	private MovementController movementController;
	private AlleTro.Timer.TimerManager timerManager;
	private Controller player;

	public void OnStart() {
		movementController = GetComponent<MovementController>();
		timerManager = AlleTro.Timer.TimerManager.Instance;
		player = GameController.Instance.GetPlayerController();
	}

	private void OnDisable() {
		timerManager.RemoveAllTimersFrom(this);
	}

	private void Update() {
		if ( shouldChangeToPlayersLane() )
			startFollowinPlayer();
	}

	private void startFollowinPlayer() {
		if ( copyMovementDelay > 0 )
			timerManager.AddTimer(copyMovementDelay, FollowPlayer, this);
		else
			FollowPlayer();
	}

	private void FollowPlayer() {
		// Checking the gap again lets a delayed move be dropped if the player has already come
		// back into this lane.
		if ( shouldChangeToPlayersLane() )
			movementController.MoveTo(player.GetPositionStand());
	}

	private bool shouldChangeToPlayersLane () {
		return Mathf.Abs(movementController.CurrentLane.CentralLanePosition - player.transform.position.x) > 0.25f;
	}
}
