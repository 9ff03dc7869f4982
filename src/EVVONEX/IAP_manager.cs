/*
 * Registers the game's store products with Unity IAP, starts purchases on request, and turns each
 * purchase whose receipt passes validation into an in-game grant through ItemManager.ItemUse. The
 * store controller and extension provider are static. OnInitialized fills them in, and the static
 * BuyProductID methods, GetLocalPrice and RestorePurchases then read them, so callers can buy
 * without a reference to the component. Control runs Start, then InitializePurchasing, then the
 * asynchronous OnInitialized. After a purchase the store calls ProcessPurchase, which checks the
 * receipt and maps the product ID to an item ID. Until OnInitialized has run, buy and restore
 * calls do nothing and prices come back empty.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace EVVONEX
{
	/// <summary>
	/// Implements IStoreListener, so Unity IAP reports initialization, purchases and failures to
	/// the instance passed to UnityPurchasing.Initialize.
	/// </summary>
	public class IAP_manager : MonoBehaviour, IStoreListener
	{
        /// <summary>
        /// Internal product IDs: InitializePurchasing registers them, callers pass them to
        /// BuyProductID and GetLocalPrice, and ProcessPurchase compares against them with exact,
        /// case-sensitive matching.
        /// </summary>
        public static string kProductIDNonConsumable = "nonconsumable";
        
        public static string kProductIDConsumable = "consumable";
        public static string kProductIDConsumable_01 = "consumable1";
        public static string kProductIDConsumable_02 = "consumable2";
        public static string kProductIDConsumable_03 = "consumable3";
        public static string kProductIDConsumable_04 = "consumable4";
        public static string kProductIDConsumable_05 = "consumable5";
        public static string kProductIDConsumable_06 = "consumable6";
        public static string kProductIDConsumable_07 = "consumable7";
        public static string kProductIDConsumable_08 = "consumable8";
        public static string kProductIDConsumable_09 = "consumable9";
        public static string kProductIDConsumable_10 = "consumable10";
        public static string kProductIDConsumable_11 = "consumable11";
        public static string kProductIDConsumable_12 = "consumable12";
        public static string kProductIDConsumable_13 = "consumable13";
        public static string kProductIDConsumable_14 = "consumable14";
        public static string kProductIDConsumable_15 = "consumable15";
        public static string kProductIDConsumable_16 = "consumable16";

        /// <summary>
        /// Google Play store IDs, paired with the internal ID of the same number in
        /// InitializePurchasing; the product set up on Google Play has to use exactly this string
        /// for it to resolve.
        /// </summary>
        static private string kProductNameGooglePlayConsumable_01 = "oneline_level_2_unlock";
        static private string kProductNameGooglePlayConsumable_02 = "oneline_level_3_unlock";
        static private string kProductNameGooglePlayConsumable_03 = "oneline_level_4_unlock";
        static private string kProductNameGooglePlayConsumable_04 = "oneline_level_5_unlock";
        static private string kProductNameGooglePlayConsumable_05 = "oneline_level_6_unlock";
        static private string kProductNameGooglePlayConsumable_06 = "oneline_level_7_unlock";
        static private string kProductNameGooglePlayConsumable_07 = "oneline_level_8_unlock";
        static private string kProductNameGooglePlayConsumable_08 = "oneline_level_9_unlock";
        static private string kProductNameGooglePlayConsumable_09 = "oneline_level_10_unlock";
        static private string kProductNameGooglePlayConsumable_10 = "oneline_level_11_unlock";

        static private string kProductNameGooglePlayConsumable_11 = "oneline_remove_ads";
        static private string kProductNameGooglePlayConsumable_12 = "oneline_hint_5";
        static private string kProductNameGooglePlayConsumable_13 = "oneline_hint_15";
        static private string kProductNameGooglePlayConsumable_14 = "oneline_hint_30";
        static private string kProductNameGooglePlayConsumable_15 = "oneline_hint_50";
        static private string kProductNameGooglePlayConsumable_16 = "oneline_hint_120";

        /// <summary>
        /// Static, so every instance and the static methods share one store; both fields stay null
        /// until OnInitialized runs.
        /// </summary>
        static IStoreController m_StoreController;          // The Unity Purchasing system.
        static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        public delegate void Callback(bool value);
        /// <summary>
        /// BuyProductID2 raises this with false right after its purchase attempt; the actual
        /// outcome arrives later through ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        public static event Callback onPurchased;

        static Action<bool> px;

		// Use this for initialization
		void Start()
		{
			// Checking the shared static controller lets a later instance reuse an already
			// initialized store instead of building the catalog again.
			if (m_StoreController == null)
			{
				this.InitializePurchasing();
			}
		}

		void InitializePurchasing()
		{
			if (IsInitialized())
			{
				return;
			}

			// StandardPurchasingModule picks the store for the current platform; the products
			// added to this builder form the catalog that WithID later searches.
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Registered with only its internal ID, so that same string serves as the store ID on
            // every store.
            builder.AddProduct(kProductIDConsumable, ProductType.Consumable);

            // Each consumable gets a per-store ID table: the first entry applies on the Apple App
            // Store and the second on Google Play, while the first argument stays the ID the game
            // uses everywhere else.
            builder.AddProduct(kProductIDConsumable_01, ProductType.Consumable, 
                new IDs() { { kProductIDConsumable, AppleAppStore.Name },{ kProductNameGooglePlayConsumable_01, GooglePlay.Name }});
            builder.AddProduct(kProductIDConsumable_02, ProductType.Consumable,
                new IDs() { { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_02, GooglePlay.Name } });
            builder.AddProduct(kProductIDConsumable_03, ProductType.Consumable,
                new IDs() { { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_03, GooglePlay.Name } });
            builder.AddProduct(kProductIDConsumable_04, ProductType.Consumable,
                new IDs() { { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_04, GooglePlay.Name } });
            builder.AddProduct(kProductIDConsumable_05, ProductType.Consumable,
                new IDs() { { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_05, GooglePlay.Name } });
            builder.AddProduct(kProductIDConsumable_06, ProductType.Consumable,
                new IDs() { { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_06, GooglePlay.Name } });
            builder.AddProduct(kProductIDConsumable_07, ProductType.Consumable,
                new IDs() { { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_07, GooglePlay.Name } });
            builder.AddProduct(kProductIDConsumable_08, ProductType.Consumable,
                new IDs() { { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_08, GooglePlay.Name } });
            builder.AddProduct(kProductIDConsumable_09, ProductType.Consumable,
                new IDs() { { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_09, GooglePlay.Name } });

            // Id 10 is never registered, so WithID returns null for it and buying it does nothing;
            // ProcessPurchase has no branch for it either.
            builder.AddProduct(kProductIDConsumable_11, ProductType.Consumable, new IDs() {
                { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_11, GooglePlay.Name }});
            builder.AddProduct(kProductIDConsumable_12, ProductType.Consumable, new IDs() {
                { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_12, GooglePlay.Name }});
            builder.AddProduct(kProductIDConsumable_13, ProductType.Consumable, new IDs() {
                { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_13, GooglePlay.Name }});
            builder.AddProduct(kProductIDConsumable_14, ProductType.Consumable, new IDs() {
                { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_14, GooglePlay.Name }});
            builder.AddProduct(kProductIDConsumable_15, ProductType.Consumable, new IDs() {
                { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_15, GooglePlay.Name }});
            builder.AddProduct(kProductIDConsumable_16, ProductType.Consumable, new IDs() {
                { kProductIDConsumable, AppleAppStore.Name }, { kProductNameGooglePlayConsumable_16, GooglePlay.Name }});

			// Non-consumable, so the store keeps it owned after purchase and can return it on a
			// restore, unlike the consumables above.
			builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);

            UnityPurchasing.Initialize(this, builder);
		}

		/// <summary>
		/// True only once OnInitialized has stored both the controller and the extension provider.
		/// </summary>
		static bool IsInitialized()
		{
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}

        public static void BuyProductID2(string productId, Callback a)
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // WithID gives null for an ID missing from the catalog, and availableToPurchase is
                // false when the store did not confirm the product; in either case no purchase
                // starts.
                if (product != null && product.availableToPurchase)
                {
                    // This only opens the store's purchase flow; any grant happens later in
                    // ProcessPurchase.
                    m_StoreController.InitiatePurchase(product);
                }
            }
            onPurchased(false);
        }
        /// <summary>
        /// Returns without a purchase or message when the store is not initialized, the ID is
        /// unknown or the product is unavailable.
        /// </summary>
        public static void BuyProductID(string productId)
		{
			if (IsInitialized())
			{
				Product product = m_StoreController.products.WithID(productId);
               
				if (product != null && product.availableToPurchase)
                {
                    m_StoreController.InitiatePurchase(product);
                }
				else
				{               
				}
			}
			else
			{
			}
		}
      
		/// <summary>
		/// Does nothing before initialization or on platforms other than iPhone and macOS players.
		/// On those two, Apple's restore replays past transactions, which come back through
		/// ProcessPurchase like new purchases. The result callback ignores the outcome.
		/// </summary>
		public void RestorePurchases()
		{
			if (!IsInitialized())
			{
				return;
			}
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXPlayer)
			{
				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			    apple.RestoreTransactions((result) => {});
			}
			else
			{
			}
		}

		/// <summary>
		/// Unity IAP calls this after a successful Initialize; storing both references here makes
		/// IsInitialized true and enables every static buy, price and restore call.
		/// </summary>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			m_StoreController = controller;
			m_StoreExtensionProvider = extensions;
		}

        /// <summary>
        /// Returns the store-formatted price string for a catalog ID, or an empty string before
        /// initialization. The ID should be one registered in InitializePurchasing, because the
        /// product that WithID returns is read without a null check.
        /// </summary>
        public static string GetLocalPrice(string id)
        {
            string str;
            if (m_StoreController != null)
            {

                str = m_StoreController.products.WithID(id).metadata.localizedPriceString;
            }
            else
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Leaves the static fields null, so buy calls stay no-ops and the next instance's Start
        /// will try to initialize again.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
		{
		}

        /// <summary>
        /// Validates the receipt, grants the matching item, and always returns Complete, which
        /// tells the store the transaction is finished so it is not delivered again. For example, a
        /// validated purchase of consumable5 calls ItemManager.ItemUse(16). Consumables 1 to 9 map
        /// to item IDs 12 to 20, consumable 11 to 401, and consumables 12 to 16 to 302 to 306.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var validPurchase = true;

            // Built from the Google Play and Apple key data and the app's bundle identifier;
            // Validate checks each receipt against these.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                AppleTangle.Data(), Application.identifier);

            try
            {
                // On Google Play, result will have a single product enumerated.
                // On Apple stores, receipts contain multiple products.
                IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);

                foreach (IPurchaseReceipt productReceipt in result)
                {
                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;

                    if (google != null)
                    { }
                
                }
            }
            catch (IAPSecurityException)
            {
                // A receipt that fails validation skips every grant, but the method still returns
                // Complete below, so the store does not offer it again.
                validPurchase = false;
            }
            if (validPurchase == true)
            {
                // Ordinal comparison: the product ID must match exactly, including case.
                if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
                {
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
                { }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_01, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(12);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_02, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(13);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_03, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(14);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_04, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(15);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_05, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(16);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_06, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(17);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_07, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(18);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_08, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(19);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_09, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(20);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_11, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(401);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_12, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(302);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_13, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(303);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_14, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(304);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_15, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(305);
                }
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_16, StringComparison.Ordinal))
                {
                    ItemManager.ItemUse(306);
                }
                else
                {

                }
            }
            return PurchaseProcessingResult.Complete;
        }

		/// <summary>
		/// A cancelled or failed purchase ends here with no grant and no call to onPurchased.
		/// </summary>
		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
		}
	}
}
