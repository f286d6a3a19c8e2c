// Stand-in for Unity IAP (UnityEngine.Purchasing): Initialize hands the listener a store
// controller, and InitiatePurchase answers OnPurchaseFailed, as an unpaid store does. Only a test
// may set `paid`, and then the purchase comes back through ProcessPurchase with a receipt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public string receipt;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The modules are ignored in this stub; in Unity IAP they decide which stores the builder
        /// sets up.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's answer: unpaid unless a test sets it.</summary>
        public static bool paid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The listener gets OnInitialized before Initialize returns, with no product fetch,
            // whereas Unity IAP answers later, once the store has been reached.
            listener.OnInitialized(new StoreController(listener, builder.products), new Extensions());
        }

        class Extensions : IExtensionProvider { }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;
            readonly List<ProductDefinition> products;

            public StoreController(IStoreListener listener, List<ProductDefinition> products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(string productId)
            {
                Product product = new Product { definition = products.FirstOrDefault(p => p.id == productId) ?? new ProductDefinition { id = productId } };
                Engine.RunOnMainThread(() =>
                {
                    if (!paid)
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    // A receipt as the store gives it: the transaction, with the payload in base 64.
                    string transaction = Guid.NewGuid().ToString();
                    StringBuilder payload = new StringBuilder();
                    while (payload.Length < 1800) payload.Append("product_id=" + productId + ";transaction_id=" + transaction + ";");
                    product.receipt = "{\"Store\":\"AppleAppStore\",\"TransactionID\":\"" + transaction + "\",\"Payload\":\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload.ToString())) + "\",\"ProductId\":\"" + productId + "\"}";
                    // The Pending or Complete result is ignored, so nothing stays pending for
                    // ConfirmPendingPurchase, unlike Unity IAP.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security { }
