/*
 * A scene singleton that fronts the nuts and spanners balances kept in PersistentData.currency.
 * Every write through the two properties raises onBalanceChanged with the currency type and the
 * old and new values. IncreaseBy and DecreaseBy both go through those setters.
 */
using UnityEngine;
using System;

public class Currency : MonoBehaviour
{
	private static Currency _instance;
	/// <summary>
	/// This is null until this component's Awake runs, and a later Awake replaces it.
	/// </summary>
	public static Currency instance { get { return _instance; } }

	public static Action<CurrencyType, int, int> onBalanceChanged;

	private void Awake()
	{
		_instance = this;
	}

	public int nuts {
		get { return PersistentData.currency.nuts; }
		set {
			int previous = PersistentData.currency.nuts;
			int current = PersistentData.currency.nuts = value;
			if (onBalanceChanged != null) {
				onBalanceChanged(CurrencyType.Nuts, previous, current);
			}
		}
	}

	public int spanners {
		get { return PersistentData.currency.spanners; }
		set {
			int previous = PersistentData.currency.spanners;
			int current = PersistentData.currency.spanners = value;
			if (onBalanceChanged != null) {
				onBalanceChanged(CurrencyType.Spanners, previous, current);
			}
		}
	}

	public void IncreaseBy(CurrencyType type, int amount)
	{
		if (type == CurrencyType.Nuts) {
			int newQuantity = nuts + amount;
			nuts = newQuantity;
		}

		else if (type == CurrencyType.Spanners) {
			int newQuantity = spanners + amount;
			spanners = newQuantity;
		}
	}

	/// <summary>
	/// Clamps at zero: with 5 nuts, DecreaseBy(Nuts, 8) stores 0 and reports (Nuts, 5, 0). Currency
	/// types other than nuts and spanners are ignored.
	/// </summary>
	public void DecreaseBy(CurrencyType type, int amount)
	{
		if (type == CurrencyType.Nuts) {
			int newQuantity = nuts - amount;
			if (newQuantity < 0) newQuantity = 0;
			nuts = newQuantity;
		}

		else if (type == CurrencyType.Spanners) {
			int newQuantity = spanners - amount;
			if (newQuantity < 0) newQuantity = 0;
			spanners = newQuantity;
		}
	}
}
