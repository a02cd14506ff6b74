/*
 * Tracks which in-app products the player owns and wraps the platform store behind static calls.
 * Init creates the Android component once, resets the table to the given SKUs all marked as not
 * owned, then calls L_SetUpCallbacks before L_Initialise. Purchase, consume and restore requests
 * store their callback on the instance and call an L_ hook. The platform answers later through the
 * C_ methods, which update IsConnected or the table and fire the stored callback. The Android
 * subclass answers restore requests at once with success and passes Java purchase failures into
 * C_PurchaseFailed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CALVAVEX_IAP : MonoBehaviour
{
    /// <summary>
    /// Set true at the end of a successful Init even if the platform has not connected yet;
    /// IsConnected is what gates purchases.
    /// </summary>
    public static bool IsInitialised { get; private set; }
    /// <summary>
    /// Only C_ConnectionSuccessful sets this true; Init resets it and C_ConnectionFailed clears it.
    /// </summary>
    public static bool IsConnected { get; private set; }

    protected static CALVAVEX_IAP Instance;
    /// <summary>
    /// Maps each SKU given to Init to whether it is owned; the keys are fixed at Init and later
    /// callbacks only change values.
    /// </summary>
    protected static Dictionary<string, bool> purchases;

    /// <summary>
    /// One slot per request kind, so starting a second purchase before the first reports replaces
    /// the first callback.
    /// </summary>
    private System.Action<bool> onConnectionResult, onPurchaseResult, onConsumeResult, onRestorePurchasesResult;

    public static void Init(string ID, string[] productSKUs, System.Action<bool> connectionResults = null)
    {
        if (Instance == null)
        {
            Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_IAP_Android>();
        }

        // Until the platform reports a connection, purchase, consume and restore calls fail at
        // once with false.
        IsConnected = false;
        Instance.onConnectionResult = connectionResults;

        // A repeat Init reuses the dictionary but drops all SKUs and owned flags from before.
        if (purchases == null)
            purchases = new Dictionary<string, bool>();
        else
            purchases.Clear();

        if (Instance == null)
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
                Debug.Log("CALVAVEX IAP: Instantiation failed");

            if (connectionResults != null)
                connectionResults(false);

            IsInitialised = false;
            return;
        }

        //Initialise product SKUs as wanting to make purchase
        if (productSKUs == null || productSKUs.Length == 0)
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warning)
                Debug.Log("CALVAVEX IAP: Initialisation Warning - Product SKUs have not been defined.\nWill not be able to make purchases");
        }
        else
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX IAP: Initialisation - " + productSKUs.Length + " product SKUs defined");

            //Add the SKUs to purchases dictionary
            for (int i = 0; i < productSKUs.Length; i++)
            {
                // Duplicate SKUs are skipped with a warning: ['coins', 'coins', 'noads'] yields
                // two keys, both false.
                if (purchases.ContainsKey(productSKUs[i]))
                {
                    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warning)
                        Debug.Log("CALVAVEX IAP: Initialisation Warning - A product SKU has been referenced more than once\nThe duplicate will be ignored");
                }
                else
                {
                    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                        Debug.Log("CALVAVEX IAP: Initialisation - Product SKU added: " + productSKUs[i]);

                    purchases.Add(productSKUs[i], false);
                }
            }
        }

        //Set up native callbacks
        Instance.L_SetUpCallbacks();

        //Initialise plugin
        Instance.L_Initialise(ID);

        // Set even when L_Initialise rejects the ID, as the Android version does for an empty key.
        IsInitialised = true;
    }

    /// <summary>
    /// Copies the SKU keys, in dictionary enumeration order, into an array sized to
    /// purchases.Count.
    /// </summary>
    protected string[] GetProducts()
    {
        string[] data = new string[purchases.Count];

        int count = 0;
        foreach (KeyValuePair<string, bool> purchase in purchases)
        {
            data[count++] = purchase.Key;
        }

        return data;
    }

    /// <summary>
    /// An unknown SKU returns false, the same as an unpurchased one; only the log tells them apart.
    /// Init must have run first, since purchases starts null.
    /// </summary>
    public static bool IsProductPurchased(string sku)
    {
        if (purchases.ContainsKey(sku))
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX IAP: Is Product Purchased - Product '" + sku + ": " + (purchases[sku] ? "Yes" : "No"));

            return purchases[sku];
        }
        else
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
                Debug.Log("CALVAVEX IAP: Is Product Purchased Error - Product '" + sku + "' not found");

            return false;
        }
    }

    public static void PurchaseProduct(string productSKU, System.Action<bool> purchaseResults = null)
    {
        // Without a connection the callback is fired with false right away and never stored.
        if (!IsConnected)
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
                Debug.Log("CALVAVEX IAP: Purchase Product - No Connection");

            if (purchaseResults != null)
                purchaseResults(false);

            return;
        }

        Instance.onPurchaseResult = purchaseResults;
        Instance.L_PurchaseProduct(productSKU);
    }

    public static void ConsumeProduct(string productSKU, System.Action<bool> consumeResults = null)
    {
        if(!IsConnected)
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
                Debug.Log("CALVAVEX IAP: Consume Product - No Connection");

            if (consumeResults != null)
                consumeResults(false);

            return;
        }

        Instance.onConsumeResult = consumeResults;
        Instance.L_ConsumeProduct(productSKU);
    }

    public static void RestorePurchases(System.Action<bool> restorePurchasesResults = null)
    {
        if (!IsConnected)
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
                Debug.Log("CALVAVEX IAP: Restore Purchases - No Connection");

            if (restorePurchasesResults != null)
                restorePurchasesResults(false);

            return;
        }

        // Clearing the purchase callback means any purchase successes reported during the restore
        // update the table without firing an earlier purchase's callback.
        Instance.onPurchaseResult =  null;
        Instance.onRestorePurchasesResult = restorePurchasesResults;
        Instance.L_RestorePurchases();
    }

    protected void C_ConnectionSuccessful()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX IAP: Connection Successful");

        IsConnected = true;

        if (onConnectionResult != null)
            onConnectionResult(true);
    }

    protected void C_ConnectionFailed(string error)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX IAP: Connection Failed - " + error);

        IsConnected = false;

        if (onConnectionResult != null)
            onConnectionResult(false);
    }

    /// <summary>
    /// A success for a SKU not given to Init is turned into a failure, so the caller's callback
    /// receives false and the table is left unchanged.
    /// </summary>
    protected void C_PurchaseSuccessful(string sku)
    {
        if(purchases.ContainsKey(sku))
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX IAP: Purchase Successful - " + sku);

            purchases[sku] = true;
        }
        else
        {
            C_PurchaseFailed("Product '" + sku + "' not defined on initialisation");
            return;
        }
        

        if (onPurchaseResult != null)
            onPurchaseResult(true);
    }

    protected void C_PurchaseFailed(string error)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX IAP: Purchase Failed - " + error);

        if (onPurchaseResult != null)
            onPurchaseResult(false);
    }

    /// <summary>
    /// Consuming leaves the purchases table as it is; only the stored consume callback is fired.
    /// </summary>
    protected void C_ConsumeSuccessful (string sku)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX IAP: Consume Successful - " + sku);

        if (onConsumeResult != null)
            onConsumeResult(true);
    }

    protected void C_ConsumeFailed (string error)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX IAP: Consume Failed - " + error);

        if (onConsumeResult != null)
            onConsumeResult(false);
    }

    protected void C_RestorePurchasesSuccessful()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX IAP: Restore Purchases Successful");

        if (onRestorePurchasesResult != null)
            onRestorePurchasesResult(true);
    }

    protected void C_RestorePurchasesFailed(string error)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX IAP: Restore Purchases Failed - " + error);

        if (onRestorePurchasesResult != null)
            onRestorePurchasesResult(false);
    }

    /// <summary>
    /// Default hooks used when no platform subclass overrides them; they only log.
    /// </summary>
    protected virtual void L_Initialise (string ID)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX IAP: Initialised - No Plugin");
    }

    protected virtual void L_SetUpCallbacks()
    {

    }

    protected virtual void L_PurchaseProduct(string productSKU)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX IAP: Purchase Product - No Plugin");
    }

    protected virtual void L_ConsumeProduct(string productSKU)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX IAP: Consume Product - No Plugin");
    }

    protected virtual void L_RestorePurchases()
    {
        if(CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX IAP: Restore purchases - No Plugin");
    }
}

public class CALVAVEX_IAP_Android : CALVAVEX_IAP
{
    /// <summary>
    /// A null or empty key stops here with a log, while Init still goes on to set IsInitialised.
    /// </summary>
    protected override void L_Initialise(string ID)
    {
        //Cancel initialisation if the ID is missing
        if(string.IsNullOrEmpty(ID))
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
                Debug.Log("CALVAVEX IAP: Android Plugins Not Initialised\nRequires Google Game Services public key");

            return;
        }
    }

    protected override void L_SetUpCallbacks()
    {
    }
  
    protected override void L_PurchaseProduct(string productSKU)
    {
    }

    protected override void L_ConsumeProduct(string productSKU)
    {
    }

    /// <summary>
    /// Reports success at once, which fires the callback that RestorePurchases stored just before
    /// calling this hook.
    /// </summary>
    protected override void L_RestorePurchases()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warning)
            Debug.Log("Google Play Store does not support restoring purchases - Purchases are automatically evaluated when store is loaded");

        //Gpp don't support this, so consider successful.
        C_RestorePurchasesSuccessful();
    }

    //Callbacks from Java module
    private void GoogleQueryInventory()
    {
        // Only logs how many SKUs from GetProducts would be queried.
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX IAP: Inventory Query - " + GetProducts().Length + " products to be queried");
    }

    /// <summary>
    /// The numeric response code is dropped; only the error text reaches C_PurchaseFailed and the
    /// purchase callback.
    /// </summary>
    private void GooglePurchaseFailed(string error, int response)
    {
        C_PurchaseFailed(error);
    }
}
