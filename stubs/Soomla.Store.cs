// Stand-in for the Soomla store (Soomla.Store): no billing here. The items keep what they are given;
// SoomlaStore.Initialize reads the catalogue through IStoreAssets and registers each item. It sells
// nothing.
using System.Linq;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class PurchaseWithMarket
	{
		public readonly string productId;
		public readonly double price;

		public PurchaseWithMarket(string productId, double price)
		{
			this.productId = productId;
			this.price = price;
		}

		public override string ToString() => productId + " at " + price;
	}

	public class VirtualItem
	{
		public readonly string name, description, itemId;

		public VirtualItem(string name, string description, string itemId)
		{
			this.name = name;
			this.description = description;
			this.itemId = itemId;
		}
	}

	public abstract class VirtualGood : VirtualItem
	{
		public readonly PurchaseWithMarket purchaseType;

		protected VirtualGood(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(name, description, itemId)
		{
			this.purchaseType = purchaseType;
		}

		public override string ToString() => itemId + " " + name + ", " + purchaseType;
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }

		public override string ToString() => itemId + " " + name;
	}

	public class VirtualCurrencyPack : VirtualItem
	{
		public readonly int currencyAmount;
		public readonly string currencyItemId;
		public readonly PurchaseWithMarket purchaseType;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId)
		{
			this.currencyAmount = currencyAmount;
			this.currencyItemId = currencyItemId;
			this.purchaseType = purchaseType;
		}

		public override string ToString() => itemId + " " + name + ": " + currencyAmount + " " + currencyItemId + ", " + purchaseType;
	}

	public class VirtualCategory { }

	public static class SoomlaStore
	{
		/// <summary>
		/// Writes one line per currency, then per good, then per currency pack; GetVersion and
		/// GetCategories are never called, unlike the real Soomla store, which reads the whole
		/// catalogue.
		/// </summary>
		public static void Initialize(IStoreAssets storeAssets)
		{
			foreach (VirtualItem item in storeAssets.GetCurrencies().Concat<VirtualItem>(storeAssets.GetGoods()).Concat(storeAssets.GetCurrencyPacks()))
			{
				UnityEngine.Engine.Show("Store registered " + item);
			}
		}
	}
}
