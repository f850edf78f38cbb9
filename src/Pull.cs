using System.Collections.Generic;
using UnityEngine;

public class Pull : MonoBehaviour {

	[SerializeField]
	private GameObject prefab;

	private List<GameObject> pooledObjects = new List<GameObject>();

	public GameObject GetAvailableObject() {
		GameObject available = pooledObjects.Find(pooled => !pooled.activeSelf);
		if ( available == null ) {
			available = Instantiate(prefab);
			available.SetActive(false);
			pooledObjects.Add(available);
		}
		return available;
	}
}
