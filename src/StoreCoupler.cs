using UnityEngine;

/**
 * Test interface for IAPStore: every requested product is bought at once.
 */
public class StoreCoupler : MonoBehaviour {
	
	public IAPStore store;
	
	// Use this for initialization
	void Start () {
		store = gameObject.GetComponent<IAPStore>();
		// These prices go through SetPriceText, so they are also saved to PlayerPrefs.
		store.SetPriceText(IAPStore.PRODUCT_PACK1, "0.99");
		store.SetPriceText(IAPStore.PRODUCT_PACK2, "0.99");
		store.SetPriceText(IAPStore.PRODUCT_COMBO, "0.99");
	}
	
	public void BuyProduct(string product) {
		// Completes the purchase at once, with no payment step.
		ProductBought(product);
	}
	
	public void ProductBought(string product) {
		store.ProductBought(product);
	}
	
	public void RestoreTransactions() {
	}
	
}
