using UnityEngine;

public class Controller : MonoBehaviour {

	[SerializeField]
	private float speed;

	public event System.Action OnPlayerDead;

	public float Speed {
		get { return GameController.Instance.PlayerIsRunning() ? speed : 0; }
	}

	private void Update() {
		transform.position += new Vector3(0, 0, Speed * Time.deltaTime);
	}

	public LanePosition GetPositionStand() {
		return LanePosition.Nearest(transform.position.x);
	}

	public void Crash() {
		if ( OnPlayerDead != null )
			OnPlayerDead();
	}
}
