// Stands in for the in-app store service behind PluginManager: prices for the asked products; purchases answer unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Microtransactions
{
    public class BuyProductResult
    {
        public bool success;
        public string error;
    }

    public class ProductDataResult
    {
        public bool success;
        public List<ProductData> result;
    }

    /// <summary>Only a test sets this: purchases then answer paid.</summary>
    public static bool answerPaid;

    public string price = "6 元";

    public void RequestProductData(string[] productIds, Action<ProductDataResult> callback)
    {
        List<ProductData> products = new List<ProductData>();
        foreach (string id in productIds)
        {
            products.Add(new ProductData { FormattedPrice = price });
        }
        callback(new ProductDataResult { success = true, result = products });
    }

    public void BuyProduct(string productId, bool consumable, Action<BuyProductResult> callback)
    {
        Debug.Log("[Microtransactions] BuyProduct " + productId + (answerPaid ? ": paid" : ": unpaid"));
        callback(new BuyProductResult { success = answerPaid, error = answerPaid ? null : "unpaid" });
    }
}
