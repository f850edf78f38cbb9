using UnityEngine;

public class EnemyPerception : MonoBehaviour {

	[SerializeField]
	private float minimunDistanceToPlayer;

	[SerializeField]
	private float maximunDistanceToPlayer;

	public event System.Action OnEnemyReachedMinimunDistanceToPlayer;
	public event System.Action OnEnemyReachedMaximunDistanceToPlayer;
	public event System.Action OnEnemyIsInCustomRange;

	private bool perceiving;
	private bool hasCustomRange;
	private float customRangeMinimun;
	private float customRangeMaximun;

	public float MinimunDistanceToPlayer { get { return minimunDistanceToPlayer; } }

	public void StartBehaviour() {
		perceiving = true;
	}

	public void StopBehaviour() {
		perceiving = false;
	}

	public void setCustomRange(float minimun, float maximun) {
		customRangeMinimun = minimun;
		customRangeMaximun = maximun;
		hasCustomRange = true;
	}

	public void removeCustomRange() {
		hasCustomRange = false;
	}

	private void Update() {
		if ( !perceiving )
			return;

		float distance = transform.position.z - GameController.Instance.GetPlayerController().transform.position.z;
		if ( hasCustomRange && distance >= customRangeMinimun && distance <= customRangeMaximun && OnEnemyIsInCustomRange != null )
			OnEnemyIsInCustomRange();
		if ( distance <= minimunDistanceToPlayer && OnEnemyReachedMinimunDistanceToPlayer != null )
			OnEnemyReachedMinimunDistanceToPlayer();
		if ( distance >= maximunDistanceToPlayer && OnEnemyReachedMaximunDistanceToPlayer != null )
			OnEnemyReachedMaximunDistanceToPlayer();
	}
}
