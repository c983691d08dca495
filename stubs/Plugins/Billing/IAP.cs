// Stand-in for the app-store billing plugin (Prime31's IAP and GoogleIAB). There is no store here:
// every purchase answers unpaid, and no product is bought. Only a test's own call to
// PayNextPurchaseForTest makes the next purchase succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class IAPProduct
    {
        public string productId;
        public string title;
        public string price;

        public override string ToString()
        {
            return string.Format("<IAPProduct> id: {0}, title: {1}, price: {2}", productId, title, price);
        }
    }

    public static class IAP
    {
        private static bool payNext;

        /// <summary>Not of the plugin: a test's own call, so the next purchase is paid.</summary>
        public static void PayNextPurchaseForTest()
        {
            payNext = true;
        }

        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            Debug.Log("[Billing] Product data requested; no store is reachable.");
            Player.Post(() => completionHandler(new List<IAPProduct>()));
        }

        public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            var paid = payNext;
            payNext = false;
            Debug.Log(string.Format("[Billing] Purchase of [{0}]: {1}", productId, paid ? "paid" : "not paid"));
            Player.Post(() => completionHandler(paid, paid ? null : "Purchase was not paid."));
        }
    }

    public static class GoogleIAB
    {
        public static void init(string publicKey)
        {
            Debug.Log("[Billing] Google billing initialised.");
        }
    }
}
