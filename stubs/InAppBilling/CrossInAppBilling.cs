// Stands in for Plugin.InAppBilling (NuGet Plugin.InAppBilling, not served). No store is reachable
// from the host and nothing is bought: the products are listed, a purchase fails, and the list of
// purchases is empty, so every extension stays unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling.Abstractions
{
    /// <summary>
    /// Unlike a real store, this stub lists every requested id as a product whose name and
    /// description are the id and whose price is "-", never fails to connect, and reports no
    /// purchases.
    /// </summary>
    public enum ItemType { InAppPurchase, Subscription }

    public class InAppBillingProduct
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ProductId { get; set; }
        public string LocalizedPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync();
        Task DisconnectAsync();
        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload, object verifyPurchase);
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
    }
}

namespace Plugin.InAppBilling
{
    using Plugin.InAppBilling.Abstractions;

    public static class CrossInAppBilling
    {
        class NoStore : IInAppBilling
        {
            public Task<bool> ConnectAsync() => Task.FromResult(true);
            public Task DisconnectAsync() => Task.CompletedTask;

            public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
                Task.FromResult(productIds.Select(id => new InAppBillingProduct { ProductId = id, Name = id, Description = id, LocalizedPrice = "-" }));

            /// <summary>
            /// This throws at the call itself, before any task exists, and no purchase is ever
            /// made. Code that awaits it inside a try still catches the exception.
            /// </summary>
            public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload, object verifyPurchase) =>
                throw new InvalidOperationException("No store is available");

            public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
                Task.FromResult(Enumerable.Empty<InAppBillingPurchase>());
        }

        public static IInAppBilling Current { get; } = new NoStore();
    }
}
