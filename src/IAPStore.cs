using UnityEngine;

/**
 * This defines the properties of an in-app purchase (and its button)
 * Set text on Awake according to (internationalized) PlayerPrefs
 */
public class IAPStore : MonoBehaviour {

	// product names, must always match real ones
	public const string PRODUCT_PACK1 = "level_pack1";
	public const string PRODUCT_PACK2 = "level_pack2";
	public const string PRODUCT_COMBO = "level_combo_pack";
	
	/// <summary>
	/// Level cap for each ownership state. The combo and pack 2 both unlock up to 99, so their
	/// effect on maxLevel is the same.
	/// </summary>
	public const int MAXLEVEL_DEFAULT = 13;
	public const int MAXLEVEL_PACK1 = 39;
	public const int MAXLEVEL_PACK2 = 99;
	public const int MAXLEVEL_COMBO = 99;
	
	// the current maxLevel we can access
	public int maxLevel;

	// gameobjects that hold each product (crate that can be pushed down)
	public GameObject pack1;
	public GameObject pack2;
	public GameObject comboPack;
	// labels of each product
	public UILabel pack1Price;
	public UILabel pack2Price;
	public UILabel comboPackPrice;
	// buttons of each product
	public UILabel pack1Button;
	public UILabel pack2Button;
	public UILabel comboPackButton;
	// descriptions of each product
	public UILabel pack1Description;
	public UILabel pack2Description;
	public UILabel comboPackDescription;
	// transform to store-location offsetted, target position
	public Transform storeLocationTarget;
	// button for restoring transactions , hide
	public GameObject restoreButton;
		
	//store should be visible at start unless maxlevel
	public bool storeVisible = true;

	void Awake() {
		ShowAndHideStore();
		RestoreTexts();
	}
	
	/**
	 * Restore product texts
	 */
	private void RestoreTexts() {
		string[] products = new string[] {PRODUCT_PACK1, PRODUCT_PACK2, PRODUCT_COMBO};
		for (int i = 0; i < products.Length; i++) {
			// PlayerPrefs.GetString returns an empty string for a missing key, so a product whose
			// text was never stored keeps the label set in the scene.
			string price = PlayerPrefs.GetString("iap_price_" + products[i]);
			string descr = PlayerPrefs.GetString("iap_description_" + products[i]);
			string butt = PlayerPrefs.GetString("iap_button_" + products[i]);
			if (price != string.Empty) {
				// SetPriceText writes the same value back to PlayerPrefs, so restoring a value
				// also re-saves it.
				SetPriceText(products[i], price);
			}
			if (descr != string.Empty) {
				SetDescriptionText(products[i], descr);
			}
			if (butt != string.Empty) {
				SetButtonText(products[i], butt);
			}
		}
	}
	
	// gets called when we enter the store
	public void SetStoreAndLevelEndLocation(GameObject go) {
		// Only x follows the given object; y and z are pinned to 0.
		Vector3 storeLocation = new Vector3(go.transform.position.x, 0, 0);
		storeLocationTarget.position = storeLocation;
	}
	
	/* show or hide the store depending on what was bought
	 */
	void ShowAndHideStore() {
		maxLevel = MAXLEVEL_DEFAULT;
		
		//check for bought combo
		int bought = PlayerPrefs.GetInt("iap_"+PRODUCT_COMBO);
		
		// Owning the combo hides every crate and the store, and skips the per-pack checks.
		if(bought > 0)
		{
			pack1.SetActiveRecursively(false);
			pack2.SetActiveRecursively(false);
			comboPack.SetActiveRecursively(false);
			maxLevel = MAXLEVEL_COMBO;
			storeVisible = false;
		}
		else
		{
			// check for bought pack 1
			bought = PlayerPrefs.GetInt("iap_"+PRODUCT_PACK1);
			if(bought > 0){
				pack1.SetActiveRecursively(false);
				comboPack.SetActiveRecursively(false);
				maxLevel = MAXLEVEL_PACK1;
			}
			
			// check for bought pack 2
			bought = PlayerPrefs.GetInt("iap_"+PRODUCT_PACK2);
			// Pack 2 is checked after pack 1, so owning both ends at maxLevel 99 with the store
			// hidden.
			if(bought > 0){
				pack1.SetActiveRecursively(false);
				pack2.SetActiveRecursively(false);
				comboPack.SetActiveRecursively(false);
				maxLevel = MAXLEVEL_PACK2;
				storeVisible = false;
			}
		}
		
		// slight offset for store when buying pack 1
		if(maxLevel == MAXLEVEL_PACK1 && storeVisible == true)
		{
			transform.localPosition = new Vector3(0f,250f,0f);	
		}
		
		// This method never reactivates anything. Calling it again after a purchase can only hide
		// more.
		if(!storeVisible){
			restoreButton.SetActiveRecursively(false);	
		}
	
		Debug.Log("MaxLevel is "+maxLevel);
	}
		
	private void Pack1ButtonClicked() {
		// Clicks are ignored while the level map is being dragged. SendMessage reaches BuyProduct
		// on any component of this GameObject.
		if (!LevelMapScroller.movingByUser) {
			Analytics.ProductButtonClick(PRODUCT_PACK1);
			SendMessage("BuyProduct", PRODUCT_PACK1);
		}
	}
	
	private void Pack2ButtonClicked() {
		if (!LevelMapScroller.movingByUser) {
			Analytics.ProductButtonClick(PRODUCT_PACK2);
			SendMessage("BuyProduct", PRODUCT_PACK2);
		}
	}
	
	private void ComboPackButtonClicked() {
		if (!LevelMapScroller.movingByUser) {
			Analytics.ProductButtonClick(PRODUCT_COMBO);
			SendMessage("BuyProduct", PRODUCT_COMBO);
		}
	}
	
	private void RestoreClicked() {
		if (!LevelMapScroller.movingByUser) {
			SendMessage("RestoreTransactions");
		}
	}
	
	public void SetPriceText(string product, string text) {
		switch(product) {
			case PRODUCT_PACK1: pack1Price.text = text; break;
			case PRODUCT_PACK2: pack2Price.text = text; break;
			case PRODUCT_COMBO: comboPackPrice.text = text; break;
		}
		// Text is persisted even for an unknown product, so RestoreTexts can reapply it on the
		// next Awake.
		PlayerPrefs.SetString("iap_price_"+product, text);
	}
	
	public void SetButtonText(string product, string text) {

		switch(product) {
			// The stored value has no "Buy " prefix, so restoring it does not double the prefix.
			case PRODUCT_PACK1: pack1Button.text = "Buy " + text; break;
			case PRODUCT_PACK2: pack2Button.text = "Buy " + text; break;
			case PRODUCT_COMBO: comboPackButton.text = "Buy " + text; break;
		}
		PlayerPrefs.SetString("iap_button_"+product, text);
	}
	
	public void SetDescriptionText(string product, string text) {
		
		switch(product) {
			case PRODUCT_PACK1: pack1Description.text = text; break;
			case PRODUCT_PACK2: pack2Description.text = text; break;
			case PRODUCT_COMBO: comboPackDescription.text = text; break;
		}
		PlayerPrefs.SetString("iap_description_"+product, text);
	}
	
	public void ProductBought(string product) {
		Analytics.ProductBought(product);
		// The flag is written as 1, but ShowAndHideStore treats any value above 0 as owned.
		PlayerPrefs.SetInt("iap_"+product, 1);
		ShowAndHideStore();
	}
}
