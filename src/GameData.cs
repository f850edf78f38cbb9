using UnityEngine;

public static class GameData {

	public static bool IsFirstTimeUse() {
		return PlayerPrefs.GetInt("FirstTimeUse", 1) == 1;
	}

	public static bool LoadTutorial() {
		return PlayerPrefs.GetInt("LoadTutorial") == 1;
	}
}
