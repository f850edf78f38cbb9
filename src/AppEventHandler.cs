using UnityEngine;

public class AppEventHandler : MonoBehaviour {

	public delegate void TransactionCompleteEventHandler(bool succeded);

	public event TransactionCompleteEventHandler OnTransactionFinished;

	private static AppEventHandler instance;
	public static AppEventHandler Instance { get { return instance; } }

	private void Awake() {
		instance = this;
	}

	// The store's answer to a purchase.
	public void TransactionFinished(bool succeded) {
		if ( OnTransactionFinished != null )
			OnTransactionFinished(succeded);
	}
}
