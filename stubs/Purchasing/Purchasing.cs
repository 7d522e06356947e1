// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that initialises with the products asked for and answers every purchase unpaid (purchase failed); only a test may make it pay (UnityPurchasing.TestHookPayPurchases).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum AppStore
	{
		NotSpecified,
		GooglePlay,
		SamsungApps,
		CloudMoolah
	}

	public enum ProductType
	{
		Consumable
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
		DuplicateTransaction
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum InitializationFailureReason
	{
	}

	public enum RestoreTransactionIDState
	{
		NotKnown,
		RestoreFailed
	}

	public class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	// A product's id in each store.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> m_Ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				m_Ids[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_Ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_Ids.GetEnumerator(); }
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			storeSpecificId = id;
			this.type = type;
		}

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}

		public ProductDefinition definition { get; private set; }
		/// <summary>
		/// Always true in this stub; Unity IAP reports whether the store offers the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		// Set only once the product is paid.
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		readonly List<Product> m_Products;

		internal ProductCollection(List<Product> products)
		{
			m_Products = products;
		}

		public Product WithID(string id)
		{
			return m_Products.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IGooglePlayStoreExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface ISamsungAppsExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IMicrosoftExtensions
	{
		void RestoreTransactions();
	}

	public interface IMoolahExtension
	{
		void RestoreTransactionID(Action<RestoreTransactionIDState> result);
	}

	public interface IUnityChannelExtensions
	{
	}

	public interface ITransactionHistoryExtensions
	{
	}

	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return s_Instance; }

		// No real store is behind this module.
		public AppStore appStore { get { return AppStore.NotSpecified; } }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule first)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The store ids are ignored here, so storeSpecificId is always the plain id, whereas
			// Unity IAP maps each store to its own id.
			Products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Off by default: every purchase fails unpaid. Only a test sets it, to have purchases paid (with a test receipt).
		public static bool TestHookPayPurchases;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = builder.Products.ConvertAll(d => new Product(d));
			StandIn store = new StandIn(listener, new ProductCollection(products));
			// The listener is told of success at once, inside Initialize. Unity IAP initialises
			// asynchronously and can call OnInitializeFailed instead.
			listener.OnInitialized(store, store);
		}

		class StandIn : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions, ISamsungAppsExtensions,
			IMicrosoftExtensions, IMoolahExtension, IUnityChannelExtensions, ITransactionHistoryExtensions
		{
			readonly IStoreListener m_Listener;

			internal StandIn(IStoreListener listener, ProductCollection products)
			{
				m_Listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(Product product)
			{
				if (!TestHookPayPurchases)
				{
					m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.receipt = "{\"Store\":\"TestHook\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
				// The listener's returned result is not used here, and ConfirmPendingPurchase does
				// nothing. In Unity IAP a Pending result keeps the purchase open until
				// ConfirmPendingPurchase is called.
				m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			public void ConfirmPendingPurchase(Product product)
			{
			}

			public T GetExtension<T>()
			{
				return this is T ? (T)(object)this : default(T);
			}

			// Nothing was ever bought here, so nothing is restored.
			public void RestoreTransactions(Action<bool> callback) { callback(false); }
			public void RestoreTransactions() { }
			public void RestoreTransactionID(Action<RestoreTransactionIDState> result) { result(RestoreTransactionIDState.RestoreFailed); }

			// No purchase is ever deferred.
			public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
		}
	}
}
