/*
 * Connects the Amazon in-app purchase plugin from Prime31 (AmazonIAP and AmazonIAPManager) to the
 * IAPSystem flow. Each public operation first calls a base BEGIN helper, then subscribes private
 * handlers to the manager's static events, then starts the Amazon call. The handler that receives
 * the result unsubscribes the pair and reports through the matching END helper. Request also
 * starts a restore with the statically stored completion handler, so purchase updates are awaited
 * alongside product data. Restore only calls RESTORE_BEGIN and subscribes, and its results arrive
 * through the purchase-update events.
 */
using System;
using Prime31;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AmaznIAP : AndroidIAP
{
    public AmaznIAP()
    {
    }


    protected override void Awake()
    {
        base.Awake();
    }


    /// <summary>
    /// Runs the base INIT with the key, then listens for the SDK-available event; OnSDKAvailable
    /// only detaches that listener again, so the subscription lasts until the first such event.
    /// </summary>
    public override void Init(string key = null)
    {
        INIT(key);
        AddSdkAvailableHandlers();
    }

    /// <summary>
    /// Static, so the handler set through SetRestoreTransactionsCompletionHandler serves every
    /// instance; Request passes it to Restore on each call, and it stays null until set.
    /// </summary>
    static Action<bool, string, IAP.TransactionList> restoreTransactionsCompletionHandler = null;
    private bool restoreCompleted;

    public static void SetRestoreTransactionsCompletionHandler(Action<bool, string, IAP.TransactionList> completionhandler)
    {
        restoreTransactionsCompletionHandler = completionhandler;
    }

    static Func<bool> readyToRestoreAction = null;

    public static void SetReadyToRestoreAction(Func<bool> completionhandler)
    {
        readyToRestoreAction = completionhandler;
    }
    /// <summary>
    /// The restore is begun before the product query, so its RESTORE_BEGIN and purchase-update
    /// subscription come first. REQUEST_BEGIN then stores the caller's action, the request handlers
    /// are attached, and the Amazon item-data request is sent. It returns true without waiting; the
    /// outcome arrives later through OnItemDataRequestFinished or OnItemDataRequestFailed.
    /// </summary>
    public override bool Request(string[] ids, Action<bool, string, IAP.ProductList> action = null)
    {
        this.Restore(AmaznIAP.restoreTransactionsCompletionHandler);
        REQUEST_BEGIN(ids, action);
        AddRequestHandlers();
        AmazonIAP.initiateItemDataRequest(ids);
        return true;
    }


    IEnumerator RestoreCR()
    {
        yield return new WaitForSeconds(30f);
        while (restoreCompleted == false)
        {
            if (AmaznIAP.readyToRestoreAction())
            {
                if (AmaznIAP.restoreTransactionsCompletionHandler != null)
                    this.Restore(AmaznIAP.restoreTransactionsCompletionHandler);
                restoreCompleted = true;
            }
            yield return null;
        }
    }


    /// <summary>
    /// Same begin, subscribe, start order as Request: handlers are attached before
    /// initiatePurchaseRequest, so an event raised by that call still finds them; the SKU sent is
    /// product.id.
    /// </summary>
    public override bool Purchase(IAP.Product product, Action<IAP.PurchaseResult, string, IAP.Transaction> action = null)
    {
        PURCHASE_BEGIN(product, action);
        AddPurchaseHandlers();
        AmazonIAP.initiatePurchaseRequest(product.id);
        return true;
    }


    /// <summary>
    /// Returns true at once; the result depends on the manager raising a purchase-updates success
    /// or failure event.
    /// </summary>
    public override bool Restore(Action<bool, string, IAP.TransactionList> action = null)
    {
        RESTORE_BEGIN(action);
        AddPurchaseUpdateHandlers();
        return true;
    }


    /// <summary>
    /// Detaches the request handlers first, so the next Request adds a fresh pair instead of
    /// stacking them. Each returned Amazon item becomes an IAP.Product keyed by its sku, and
    /// unavailableskus is not reported. An empty skus list still ends as success with an empty
    /// list.
    /// </summary>
    private void OnItemDataRequestFinished(List<string> unavailableskus, List<AmazonItem> skus)
    {
        RemoveRequestHandlers();

        var productList = new IAP.ProductList();

        foreach (var product in skus)
        {
            IAP.Product p = new IAP.Product();
            p.id = product.sku;
            p.currencySymbol = product.price;
            
            p.currencyCode = product.price;
            p.description = product.description;
            p.price = product.price;
            p.title = product.title;
            p.formattedPrice = product.price;

            productList.Add(p);
        }
        REQUEST_END(true, string.Empty, productList);
    }


    /// <summary>
    /// Reports failure with an empty message and no product list.
    /// </summary>
    private void OnItemDataRequestFailed()
    {
        RemoveRequestHandlers();
        REQUEST_END(false, string.Empty, null);
    }


    /// <summary>
    /// Only receipts whose type is exactly "ENTITLED" become transactions, each carrying just the
    /// productId, and revoked SKUs are ignored. For example, an ENTITLED receipt for sku a and a
    /// receipt of any other type for b give a one-item list holding a.
    /// </summary>
    private void OnPurchaseUpdateSuccess(List<string> revokedskus, List<AmazonReceipt> receipts)
    {
        RemovePurchaseUpdateHandlers();

        var productList = new IAP.TransactionList();

        foreach (AmazonReceipt item in receipts)
        {
            if (item.type == "ENTITLED")
            {
                IAP.Transaction p = new IAP.Transaction();
                p.productId = item.sku;
                productList.Add(p);
            }
        }

        RESTORE_END(true, string.Empty, productList);
    }


    /// <summary>
    /// Ends the restore with failure, the fixed message "error" and no list.
    /// </summary>
    private void OnPurchaseUpdateFailed()
    {
        RemovePurchaseUpdateHandlers();
        RESTORE_END(false, "error", null);
    }


    /// <summary>
    /// The receipt token fills both transactionId and receipt, and quantity is set to 1.
    /// </summary>
    private void OnPurchaseSucceeded(AmazonReceipt item)
    {
        RemovePurchaseHandlers();

        IAP.Transaction purchaseTransaction = new IAP.Transaction();
        purchaseTransaction.productId = item.sku;
        purchaseTransaction.transactionId = item.token;
        purchaseTransaction.quantity = 1;
        purchaseTransaction.receipt = item.token;

        PURCHASE_END(IAP.PurchaseResult.Succeeded, string.Empty, purchaseTransaction);
    }


    /// <summary>
    /// This variant has only the item id, so transactionId and receipt are empty strings.
    /// </summary>
    private void OnPurchaseSucceeded(string itemId, string developerPayload)
    {
        RemovePurchaseHandlers();

        IAP.Transaction purchaseTransaction = new IAP.Transaction();
        purchaseTransaction.productId = itemId;
        purchaseTransaction.transactionId = string.Empty;
        purchaseTransaction.quantity = 1;
        purchaseTransaction.receipt = string.Empty;

        PURCHASE_END(IAP.PurchaseResult.Succeeded, string.Empty, purchaseTransaction);
    }


    private void OnPurchaseCancelled(string itemId, string developerPayload)
    {
        RemovePurchaseHandlers();
        PURCHASE_END(IAP.PurchaseResult.Cancelled, string.Empty, null);
    }


    /// <summary>
    /// The plugin's error string is passed unchanged to the caller as the failure message.
    /// </summary>
    private void OnPurchaseFailed(string error)
    {
        RemovePurchaseHandlers();
        PURCHASE_END(IAP.PurchaseResult.Failed, error, null);
    }


    private void OnSDKAvailable(bool param)
    {
        RemoveSdkAvailableHandlers();
    }


    /// <summary>
    /// Each Add call here is paired with a Remove call in every handler that ends the operation, so
    /// a finished request leaves no subscription behind.
    /// </summary>
    private void AddRequestHandlers()
    {
        AmazonIAPManager.itemDataRequestFinishedEvent += OnItemDataRequestFinished;
        AmazonIAPManager.itemDataRequestFailedEvent += OnItemDataRequestFailed;
    }


    private void RemoveRequestHandlers()
    {
        AmazonIAPManager.itemDataRequestFinishedEvent -= OnItemDataRequestFinished;
        AmazonIAPManager.itemDataRequestFailedEvent -= OnItemDataRequestFailed;
    }


    private void AddPurchaseUpdateHandlers()
    {
        AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += OnPurchaseUpdateSuccess;
        AmazonIAPManager.purchaseUpdatesRequestFailedEvent += OnPurchaseUpdateFailed;
    }


    private void RemovePurchaseUpdateHandlers()
    {
        AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= OnPurchaseUpdateSuccess;
        AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= OnPurchaseUpdateFailed;
    }


    private void AddPurchaseHandlers()
    {
        AmazonIAPManager.purchaseSuccessfulEvent += OnPurchaseSucceeded;
        AmazonIAPManager.purchaseFailedEvent += OnPurchaseFailed;
    }


    private void RemovePurchaseHandlers()
    {
        AmazonIAPManager.purchaseSuccessfulEvent -= OnPurchaseSucceeded;
        AmazonIAPManager.purchaseFailedEvent -= OnPurchaseFailed;
    }


    private void AddSdkAvailableHandlers()
    {
        AmazonIAPManager.onSdkAvailableEvent += OnSDKAvailable;
    }

    private void RemoveSdkAvailableHandlers()
    {
        AmazonIAPManager.onSdkAvailableEvent -= OnSDKAvailable;
    }
}
