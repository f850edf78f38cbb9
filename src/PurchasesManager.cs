using UnityEngine;

namespace Purchases {
	[System.Serializable]
	public class Pack {
		public string Id;
		public int ImpulsesAmount;
		public int ShieldsAmount;
		public int MultipliersAmount;
		public int BucksAmount;
		public int CoinsAmount;
	}

	public class PurchasesManager : MonoBehaviour {

		[SerializeField]
		private Pack[] packs;

		private static PurchasesManager instance;
		public static PurchasesManager Instance { get { return instance; } }

		private void Awake() {
			instance = this;
		}

		public Pack GetPackWithId(string id) {
			return System.Array.Find(packs, pack => pack.Id == id);
		}
	}
}
