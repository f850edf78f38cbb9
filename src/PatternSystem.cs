using UnityEngine;

public class PatternSystem : MonoBehaviour {

	public bool IsMakingComplexPattern;
	public bool ShouldInstantiateItems = true;

	private bool loadingComplete;

	public static PatternSystem instance;
	public static PatternSystem Instance { get { return instance; } }

	private void Awake() {
		instance = this;
	}

	private void Start() {
		loadingComplete = true;
	}

	public bool GetLoadingComplete() {
		return loadingComplete;
	}
}
