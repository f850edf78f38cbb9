// Stand-in for the bridge to the native analytics SDK: writes each event to the console.
namespace AlleTro {
	public static class Bridge {
		public static void logEventGoogleAnalytics(string category, string action, string label, string value) {
			UnityEngine.Debug.Log("Analytics: " + category + " / " + action + " / " + label);
		}
	}
}
