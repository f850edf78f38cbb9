using UnityEngine;

public class MovementController : MonoBehaviour {

	[SerializeField]
	private float lateralSpeed;

	public bool IsRunning;
	public float SpeedMultiplier;

	private LanePosition targetLane;

	public LanePosition CurrentLane {
		get { return targetLane ?? LanePosition.Nearest(transform.position.x); }
	}

	public void MoveTo(LanePosition lane) {
		targetLane = lane;
	}

	private void Update() {
		Vector3 position = transform.position;
		if ( IsRunning )
			position.z += GameController.Instance.GetPlayerController().Speed * SpeedMultiplier * Time.deltaTime;
		if ( targetLane != null ) {
			float offset = targetLane.CentralLanePosition - position.x;
			float step = lateralSpeed * Time.deltaTime;
			position.x = System.Math.Abs(offset) <= step ? targetLane.CentralLanePosition : position.x + System.Math.Sign(offset) * step;
			if ( position.x == targetLane.CentralLanePosition )
				targetLane = null;
		}
		transform.position = position;
	}
}
