/*
 * Checks the level-pack store on the level map through the IAPStore component. It covers texts
 * restored from PlayerPrefs, what purchases do to the visible packs and to maxLevel, and a combo
 * purchase read back from prefs. One test swaps PlatformStore for StoreCoupler so purchases
 * complete. Store finds the component again on every access.
 */
using UnityEngine;
using Xunit;

public class StoreTests : GameTest {

	static IAPStore Store { get { return Find<IAPStore>(); } }

	[Fact]
	public void SavedTextsAreRestored() {
		PlayerPrefs.SetString("iap_price_level_pack1", "1,99");
		PlayerPrefs.SetString("iap_button_level_combo_pack", "now");
		OpenLevelMap();
		Assert.Equal("1,99", Store.pack1Price.text);
		// The saved button text is shown after the word Buy.
		Assert.Equal("Buy now", Store.comboPackButton.text);
	}

	[Fact]
	public void ABuyClickReachesTheStoreAndStaysUnpaid() {
		OpenLevelMap();
		Program.Click("Pack2Button");
		// Through PlatformStore the purchase is logged as unpaid. Nothing is saved, the pack stays
		// offered and maxLevel keeps its default.
		Assert.Contains("Store: purchase of level_pack2 not completed (unpaid)", log);
		Assert.Equal(0, PlayerPrefs.GetInt("iap_level_pack2"));
		Assert.True(Store.pack2.active);
		Assert.Equal(IAPStore.MAXLEVEL_DEFAULT, Store.maxLevel);
	}

	[Fact]
	public void BoughtPacksHideAndRaiseTheMaxLevel() {
		OpenLevelMap();
		// After PlatformStore is replaced by StoreCoupler and one frame has run, pack 1 shows the
		// price 0.99.
		Object.Destroy(Store.GetComponent<PlatformStore>());
		StoreCoupler coupler = Store.gameObject.AddComponent<StoreCoupler>();
		Host.Frame();
		Assert.Equal("0.99", Store.pack1Price.text);

		Program.Click("Pack1Button");
		// Buying pack 1 hides that pack and the combo pack, while pack 2 stays on offer.
		Assert.False(Store.pack1.active);
		Assert.False(Store.comboPack.active);
		Assert.True(Store.pack2.active);
		Assert.Equal(IAPStore.MAXLEVEL_PACK1, Store.maxLevel);

		Program.Click("Pack2Button");
		// With both packs bought, maxLevel rises to MAXLEVEL_PACK2. The store and its restore
		// button are hidden.
		Assert.Equal(IAPStore.MAXLEVEL_PACK2, Store.maxLevel);
		Assert.False(Store.storeVisible);
		Assert.False(Store.restoreButton.active);
	}

	[Fact]
	public void ABoughtComboIsRememberedAndTheLiteGateStays() {
		PlayerPrefs.SetInt("iap_level_combo_pack", 1);
		OpenLevelMap();
		Assert.Equal(IAPStore.MAXLEVEL_COMBO, Store.maxLevel);
		Assert.False(Store.pack1.active);
		// Even the combo purchase leaves 6_3 unavailable.
		Assert.False(GameObject.Find("level_6_3").GetComponent<LevelPoint>().IsAvailable());
	}
}
