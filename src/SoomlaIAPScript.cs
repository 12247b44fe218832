/*
 * Supplies the store catalogue: one lifetime good bought with real money, one coin currency and a
 * ten-coin pack. Start passes this object to SoomlaStore.Initialize, which reads the items through
 * the getters below.
 */
using UnityEngine;
using Soomla.Store;
public class SoomlaIAPScript : MonoBehaviour, IStoreAssets {
  
	#region PurchasableType1
	public static string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads";
	/// <summary>
	/// A lifetime good is bought once and kept; its product id ties it to the market item given in
	/// its purchase type.
	/// </summary>
	public static VirtualGood NO_ADS_LTVG = new LifetimeVG (
	"Unlock All",
	"Lets unlock everything and have more fun with this game!",
	NO_ADS_LIFETIME_PRODUCT_ID,
	new PurchaseWithMarket("com.samplemakers.flying.car.extreme.gt.stunts.unlockall", 2.99)
	);

	public static string COINS_ID = "coins_id";
	public static VirtualCurrency COINS = new VirtualCurrency ("Coins", "My Coins", COINS_ID);
	public static string COINS_PACK10_ID = "coins10_ID";
	/// <summary>
	/// The pack grants 10 units of the currency named by COINS_ID, so that id must match the one
	/// given to COINS.
	/// </summary>
	public static VirtualCurrencyPack COINS10 = new VirtualCurrencyPack("10 Pack", "10 coins", COINS_PACK10_ID, 10, COINS_ID, new PurchaseWithMarket("com.game.pack10",0.99));

	#endregion

	// Hands this catalogue to the store, which registers each item.
	void Start () {
		SoomlaStore.Initialize(this);
	}

	public int GetVersion() {
		return 0;
	}

	/** Virtual Currencies **/
	public VirtualCurrency[] GetCurrencies(){
		return new VirtualCurrency[] {COINS};
	}
	
  /** Virtual Goods **/
  public VirtualGood[] GetGoods() {
    return new VirtualGood[] {NO_ADS_LTVG};
  }

	/** Virtual Currency Packs **/
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {COINS10};
	}

	/** Virtual Categories **/
	public VirtualCategory[] GetCategories() {
		// Returns an empty array, so the catalogue has no categories.
		return new VirtualCategory[]{};
	}

}
