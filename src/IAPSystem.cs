/*
 * The protected _BEGIN helpers store an operation's callback, and the _END helpers invoke it when
 * one is stored. A subclass reports a store answer by calling the _END helper for that operation.
 * Each operation has one slot, so a second start before the first answer replaces the callback,
 * and that first answer then reaches the newer callback.
 */
using System;
using UnityEngine;

/// <summary>
/// Base for the store back ends. Every call returns false ("not started") unless a platform
/// overrides it; each operation keeps the latest callback.
/// </summary>
public abstract class IAPSystem : MonoBehaviour
{
	private Action<bool, string, IAP.ProductList> _requestAction;
	private Action<IAP.PurchaseResult, string, IAP.Transaction> _purchaseAction;
	private Action<bool, string, IAP.TransactionList> _restoreAction;

	protected virtual void Awake()
	{
	}

	public virtual void Init(string key = null)
	{
	}

	public virtual bool Request(string[] ids, Action<bool, string, IAP.ProductList> action = null)
	{
		return false;
	}

	public virtual bool Purchase(IAP.Product product, Action<IAP.PurchaseResult, string, IAP.Transaction> action = null)
	{
		return false;
	}

	/// <summary>
	/// A false return means nothing started; IAPHelper.RestoreAndShowPopup then runs its cancel
	/// action instead of waiting for an answer.
	/// </summary>
	public virtual bool Restore(Action<bool, string, IAP.TransactionList> action = null)
	{
		return false;
	}

	protected void INIT(string key)
	{
	}

	protected void REQUEST_BEGIN(string[] ids, Action<bool, string, IAP.ProductList> action)
	{
		_requestAction = action;
	}

	/// <summary>
	/// The stored callback is not cleared, so calling this again invokes the same callback a second
	/// time.
	/// </summary>
	protected void REQUEST_END(bool success, string s, IAP.ProductList products)
	{
		if (_requestAction != null)
		{
			_requestAction(success, s, products);
		}
	}

	protected void PURCHASE_BEGIN(IAP.Product product, Action<IAP.PurchaseResult, string, IAP.Transaction> action)
	{
		_purchaseAction = action;
	}

	protected void PURCHASE_END(IAP.PurchaseResult result, string s, IAP.Transaction transaction)
	{
		if (_purchaseAction != null)
		{
			_purchaseAction(result, s, transaction);
		}
	}

	protected void RESTORE_BEGIN(Action<bool, string, IAP.TransactionList> action)
	{
		_restoreAction = action;
	}

	protected void RESTORE_END(bool success, string s, IAP.TransactionList transactions)
	{
		if (_restoreAction != null)
		{
			_restoreAction(success, s, transactions);
		}
	}
}
