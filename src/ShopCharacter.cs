using UnityEngine;

public class ShopCharacter : MonoBehaviour {

	public bool buying;

	public static ShopCharacter instance;
	public static ShopCharacter Instance { get { return instance; } }

	private void Awake() {
		instance = this;
	}

	public bool IsStarterPackUnlocked() {
		return PlayerPrefs.GetInt("StarterPackUnlocked") == 1;
	}
}
