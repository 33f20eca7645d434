/*
 * A list of products, handed to the request callbacks.
 */
using System.Collections.Generic;

namespace IAP
{
	public class ProductList : List<Product>
	{
	}
}
