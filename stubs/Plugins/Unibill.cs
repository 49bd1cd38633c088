// Stand-in for the Unibill in-app billing plug-in (PurchasableItem, and namespace Unibill).
// The products come from a catalogue file shipped beside the game (UnibillCatalogue.txt), one line
// per product: id|name|description|price text. It answers unpaid: a purchase fails and a restore
// completes with nothing restored. Only a test that sets Unibiller.TestPays gets purchases completed.
using System;
using System.Collections.Generic;
using System.IO;

// The scripts name PurchasableItem without the namespace.
public class PurchasableItem
{
    public PurchasableItem(string name, string description, string localizedPriceString)
    {
        this.name = name;
        this.description = description;
        this.localizedPriceString = localizedPriceString;
    }

    public string name { get; private set; }
    public string description { get; private set; }
    public string localizedPriceString { get; private set; }
}

namespace Unibill
{
    public enum UnibillState
    {
        SUCCESS,
        CRITICAL_ERROR,
    }

    public class PurchaseEvent
    {
        public PurchaseEvent(PurchasableItem item)
        {
            PurchasedItem = item;
        }

        public PurchasableItem PurchasedItem { get; private set; }
    }

    public class PurchaseFailedEvent
    {
        public PurchaseFailedEvent(PurchasableItem item)
        {
            PurchasedItem = item;
        }

        public PurchasableItem PurchasedItem { get; private set; }
    }

    public static class Unibiller
    {
        public const string CatalogueFileName = "UnibillCatalogue.txt";

        private static PurchasableItem[] s_items = new PurchasableItem[0];

        public static event Action<UnibillState> onBillerReady;
        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
        public static event Action<PurchasableItem> onPurchaseDeferred;
        public static event Action<PurchaseFailedEvent> onPurchaseFailed;
        public static event Action<PurchasableItem> onPurchaseRefunded;
        public static event Action<bool> onTransactionsRestored;

        // Set only by tests: while true, purchases complete instead of failing.
        public static bool TestPays { get; set; }

        public static PurchasableItem[] AllPurchasableItems
        {
            get { return s_items; }
        }

        // cataloguePath null reads the catalogue shipped beside the game's assemblies.
        public static void Initialise(string cataloguePath)
        {
            string path = cataloguePath ?? Path.Combine(AppContext.BaseDirectory, CatalogueFileName);
            List<PurchasableItem> items = new List<PurchasableItem>();
            UnibillState state = UnibillState.SUCCESS;

            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string trimmed = line.Trim();
                    if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                    {
                        continue;
                    }

                    string[] fields = trimmed.Split('|');
                    items.Add(new PurchasableItem(fields[1].Trim(), fields[2].Trim(), fields[3].Trim()));
                }
            }
            else
            {
                UnityEngine.Debug.Log("Unibiller: no catalogue at " + path);
                state = UnibillState.CRITICAL_ERROR;
            }

            s_items = items.ToArray();

            if (onBillerReady != null)
            {
                onBillerReady(state);
            }
        }

        public static void initiatePurchase(PurchasableItem item, string developerPayload)
        {
            if (TestPays)
            {
                if (onPurchaseCompleteEvent != null)
                {
                    onPurchaseCompleteEvent(new PurchaseEvent(item));
                }
            }
            else if (onPurchaseFailed != null)
            {
                onPurchaseFailed(new PurchaseFailedEvent(item));
            }
        }

        public static void restoreTransactions()
        {
            if (onTransactionsRestored != null)
            {
                onTransactionsRestored(true);
            }
        }
    }
}
