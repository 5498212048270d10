/*
 * Sets up in-app purchasing for four non-consumable products and acts as the store listener that
 * receives the results. Start calls InitializePurchasing. When the store replies, OnInitialized
 * keeps the controller, caches each product's localized metadata, computes the bundle discount and
 * raises OnProductsRecieved. Buying and restoring only log a failure until that has happened. Each
 * completed purchase goes to ProcessPurchase, which sets the stored no-ads flag, unlocks chapters
 * through the MenuController screens and ends the payment wait.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using FenleZo.Abandoned.UI;
using System.Collections.Generic;

namespace FenleZo.Abandoned.Model.Managers
{
    public class PurchaseManager : Singleton<PurchaseManager>, IStoreListener
    {
        /// <summary>
        /// Persisted flag under the key "noAds", read by IsNoAds and set by ProcessPurchase; it is
        /// created in Start, so it is null until Start has run.
        /// </summary>
        private StorageValueBool storageNoAds;
        public bool IsNoAds { get { return storageNoAds.value; } }

        private IStoreController controller;
        private IExtensionProvider extensions;

        /// <summary>
        /// Assigned only in OnInitialized; IsInitialized needs both to be non-null, and that gates
        /// buying and restoring.
        /// </summary>
        private IStoreController storeController;
        private IExtensionProvider storeExtensionProvider;

        public const string PRODUCT_CHAPTER_2 = "com.welrevel.throughabandoned.chapter2";
        public const string PRODUCT_CHAPTER_3 = "com.welrevel.throughabandoned.chapter3";
        public const string PRODUCT_CHAPTER_23 = "com.welrevel.throughabandoned.chapter23";
        public const string PRODUCT_NO_ADS = "com.welrevel.throughabandoned.noads";

        /// <summary>
        /// Store metadata keyed by product id, rebuilt on each OnInitialized and null before then;
        /// readers should wait for OnProductsRecieved.
        /// </summary>
        public Dictionary<string, ProductMetadata> localizedProducts;
        public UnityEngine.Events.UnityEvent OnProductsRecieved;

        /// <summary>
        /// Percent saved by buying the two-chapter bundle instead of both chapters plus no-ads
        /// separately; it stays 42 until OnInitialized recomputes it.
        /// </summary>
        public int discount = 42;

        void Start()
        {
            if (storeController == null)
            {
                InitializePurchasing();
            }

            storageNoAds = new StorageValueBool("noAds");
        }

        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            // The products are registered as non-consumable, so the store keeps track of
            // ownership. The reply arrives later in OnInitialized or OnInitializeFailed.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            builder.AddProduct(PRODUCT_CHAPTER_2, ProductType.NonConsumable);
            builder.AddProduct(PRODUCT_CHAPTER_3, ProductType.NonConsumable);
            builder.AddProduct(PRODUCT_CHAPTER_23, ProductType.NonConsumable);
            builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);

            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return storeController != null && storeExtensionProvider != null;
        }

        public void BuyRemoveAds()
        {
            BuyProduct(PRODUCT_NO_ADS);
        }

        /// <summary>
        /// Only ids 2, 3 and 23 map to a product; any other id does nothing.
        /// </summary>
        public void BuyChapter(int chapterId)
        {
            switch (chapterId)
            {
                case 2:
                    BuyProduct(PurchaseManager.PRODUCT_CHAPTER_2);
                    break;
                case 3:
                    BuyProduct(PurchaseManager.PRODUCT_CHAPTER_3);
                    break;
                case 23:
                    BuyProduct(PurchaseManager.PRODUCT_CHAPTER_23);
                    break;
            }
        }

        public void BuyProduct(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Singleton<MenuController>.Instance.StartPaymentWait();

                // WithID returns null for an id the store does not know, which the next check
                // handles.
                Product product = storeController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // The result is reported later to ProcessPurchase or OnPurchaseFailed.
                    storeController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restoring is started explicitly only on Apple players; restored products come back
            // through ProcessPurchase, so the callback here only logs.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var apple = storeExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions(new System.Action<bool>((bool result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore."); }));
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");

            this.storeController = controller;
            this.storeExtensionProvider = extensions;

            localizedProducts = new Dictionary<string, ProductMetadata>();

            foreach (var p in controller.products.all)
            {
                localizedProducts[p.definition.id] = p.metadata;
            }

            // All four ids must be in the dictionary: the indexer throws KeyNotFoundException for
            // a missing one, and then discount and OnProductsRecieved are skipped.
            var priceBomb = (float)localizedProducts[PRODUCT_CHAPTER_23].localizedPrice;
            var priceChapter2 = (float)localizedProducts[PRODUCT_CHAPTER_2].localizedPrice;
            var priceChapter3 = (float)localizedProducts[PRODUCT_CHAPTER_3].localizedPrice;
            var priceNoAds = (float)localizedProducts[PRODUCT_NO_ADS].localizedPrice;

            // Example: chapter 2 at 2.99, chapter 3 at 2.99 and no-ads at 1.99 sum to 7.97; a
            // bundle at 4.99 gives (1 - 4.99 / 7.97) * 100 ≈ 37.4, which the int cast truncates to
            // 37.
            discount = (int)((1f - priceBomb / (priceChapter2 + priceChapter3 + priceNoAds)) * 100);

            OnProductsRecieved.Invoke();
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Ids are compared ordinally. Each recognized product, the chapter products included, sets
        /// the no-ads flag, then unlocks its UI and stops the payment wait. The bundle unlocks both
        /// chapter 2 and chapter 3. Returning Complete tells Unity IAP that the purchase is
        /// finished.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, System.StringComparison.Ordinal))
            {
                storageNoAds.value = true;
                Singleton<MenuController>.Instance.shopScreen.RemoveAdsDone();
                Singleton<MenuController>.Instance.StopPaymentWait();
                return PurchaseProcessingResult.Complete;
            }

            if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_CHAPTER_2, System.StringComparison.Ordinal))
            {
                storageNoAds.value = true;
                Singleton<MenuController>.Instance.playScreen.chapterPlayController2.UnlockDone();
                Singleton<MenuController>.Instance.StopPaymentWait();
                return PurchaseProcessingResult.Complete;
            }

            if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_CHAPTER_3, System.StringComparison.Ordinal))
            {
                storageNoAds.value = true;
                Singleton<MenuController>.Instance.playScreen.chapterPlayController3.UnlockDone();
                Singleton<MenuController>.Instance.StopPaymentWait();
                return PurchaseProcessingResult.Complete;
            }

            if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_CHAPTER_23, System.StringComparison.Ordinal))
            {
                storageNoAds.value = true;
                Singleton<MenuController>.Instance.playScreen.chapterPlayController2.UnlockDone();
                Singleton<MenuController>.Instance.playScreen.chapterPlayController3.UnlockDone();
                Singleton<MenuController>.Instance.StopPaymentWait();
                return PurchaseProcessingResult.Complete;
            }

            // An unrecognized id still ends the payment wait and is marked complete.
            Singleton<MenuController>.Instance.StopPaymentWait();
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Ends the wait that BuyProduct started.
            Singleton<MenuController>.Instance.StopPaymentWait();
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
