/*
 * Fires single bombs: each LaunchBomb call takes an object from the Pull, places it at
 * launchPosition with no parent and activates it.
 */
using UnityEngine;

[RequireComponent(typeof(Pull))]
public class BombThrower : MonoBehaviour {

	[SerializeField]
	private Transform launchPosition;

	private Pull bombsPull;
	
	// Use this for initialization
	private void Start () {
		bombsPull = GetComponent<Pull>();
	}
	
	public void LaunchBomb () {
		GameObject bomb = bombsPull.GetAvailableObject ();
		bomb.transform.position = launchPosition.position;
		bomb.transform.parent = null;
		bomb.SetActive ( true );
	}
}
