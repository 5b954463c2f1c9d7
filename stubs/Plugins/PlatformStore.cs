// Stand-in for the platform's store plug-in on the level map's store object: it receives
// BuyProduct / RestoreTransactions as the native store would, and answers unpaid: nothing is bought,
// nothing restored.
using UnityEngine;

public class PlatformStore : MonoBehaviour {
	public void BuyProduct(string product) {
		Debug.Log("Store: purchase of " + product + " not completed (unpaid)");
	}
	public void RestoreTransactions() {
		Debug.Log("Store: no purchases to restore");
	}
}
