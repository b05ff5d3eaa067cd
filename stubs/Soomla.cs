// Stand-in for the Soomla store: no billing here, so it answers unpaid. No purchase completes and
// nothing is restored, and each call says so.
using UnityEngine;

namespace Soomla
{
    public static class SoomlaCore
    {
        // The store's goods in order; the first is the remove-ads good.
        public static Store.VirtualGood[] goods = { new Store.VirtualGood { ItemId = "remove_ads" } };
    }
}

namespace Soomla.Store
{
    public class VirtualGood
    {
        public string ItemId;
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            Debug.Log("Store: buying " + itemId + " is not paid; no purchase completes");
        }
    }

    public static class SoomlaStore
    {
        public static void RestoreTransactions()
        {
            Debug.Log("Store: no purchases to restore");
        }
    }
}
