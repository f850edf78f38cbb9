using UnityEngine;

public class ShadowActivate : MonoBehaviour {

	public GameObject bomb;

	MeshRenderer meshRenderer;

	// Use this for initialization
	void Start () {
		meshRenderer = GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if ( BossManager.Instance.BossIsOnScene ) {
			if ( bomb.transform.position.y <= 0.3 && !meshRenderer.enabled ) {
				meshRenderer.enabled = true;
			} else if ( bomb.transform.position.y > 0.3 && meshRenderer.enabled ) {
				meshRenderer.enabled = false;
			}
		}
	}
}
