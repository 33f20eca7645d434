using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The store: adds this build's IAP system, asks it for the products of the config's IAP items,
/// keeps them, and runs the purchases.
/// </summary>
public class ShopIAP : MonoBehaviour
{
	private static ShopIAP _instance;
	public static ShopIAP instance { get { return _instance; } }

	public static Action<ShopIAPCacheState> onStateChanged;
	public static Action<IAP.Product> onPurchaseProductStarted;
	public static Action<IAP.Product, IAP.PurchaseResult> onPurchaseProductEnded;

	private IAPSystem _system;
	private IAP.ProductList _products;

	public IAPSystem system { get { return _system; } }

	public ShopIAPCacheState cacheState { get; private set; }

	public bool productsAvailable { get { return cacheState == ShopIAPCacheState.ProductsAvailable; } }

	void Awake()
	{
		_instance = this;
		if (AndroidUtils.isAmazonBuild)
		{
			_system = gameObject.AddComponent<AmaznIAP>();
		}
	}

	IEnumerator Start()
	{
		yield return StartCoroutine(Config.WaitUntilReady());
		_system.Init();
		SetState(ShopIAPCacheState.Requesting);
		string[] ids = Config.shop.iapItems.ConvertAll(item => item.product).ToArray();
		if (!_system.Request(ids, OnRequest))
		{
			SetState(ShopIAPCacheState.Failed);
		}
	}

	/// <summary>
	/// Products count as available only when the store found at least one.
	/// </summary>
	private void OnRequest(bool success, string s, IAP.ProductList products)
	{
		_products = products;
		SetState(success && products != null && products.Count > 0 ? ShopIAPCacheState.ProductsAvailable : ShopIAPCacheState.Failed);
	}

	private void SetState(ShopIAPCacheState state)
	{
		cacheState = state;
		if (onStateChanged != null)
		{
			onStateChanged(state);
		}
	}

	/// <summary>
	/// Null when the store did not return the product.
	/// </summary>
	public IAP.Product FindProduct(string productId)
	{
		return _products == null ? null : _products.Find(product => product.id == productId);
	}

	/// <summary>
	/// onDone runs before onPurchaseProductEnded, so listeners see the reward already applied.
	/// </summary>
	public void Purchase(IAP.Product product, Action<IAP.PurchaseResult, IAP.Transaction> onDone)
	{
		if (onPurchaseProductStarted != null)
		{
			onPurchaseProductStarted(product);
		}
		bool started = _system.Purchase(product, (result, s, transaction) =>
		{
			onDone(result, transaction);
			if (onPurchaseProductEnded != null)
			{
				onPurchaseProductEnded(product, result);
			}
		});
		if (!started)
		{
			onDone(IAP.PurchaseResult.Failed, null);
		}
	}
}
