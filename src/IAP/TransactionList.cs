/*
 * A list of transactions, handed to the restore callbacks.
 */
using System.Collections.Generic;

namespace IAP
{
	public class TransactionList : List<Transaction>
	{
	}
}
