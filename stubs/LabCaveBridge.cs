// Stand-in for the bridge to the native app store: prices come from the catalogue that the host fills,
// and every purchase is answered unpaid, a second later, through AppEventHandler.
using System.Collections.Generic;

namespace LabCave {
	public static class Bridge {
		public static Dictionary<string, string> Catalogue = new Dictionary<string, string>();

		public static string getProductLocalizedPrice(string id) {
			return Catalogue.ContainsKey(id) ? Catalogue[id] : "";
		}

		public static void buyProduct(string id) {
			UnityEngine.Debug.Log("Store: buy " + id);
			AlleTro.Timer.TimerManager.Instance.AddTimer(1f, () => AppEventHandler.Instance.TransactionFinished(false), Catalogue);
		}
	}
}
