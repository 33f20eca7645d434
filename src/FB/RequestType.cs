/*
 * The request methods a call can use: get, post or put.
 */
namespace FB
{
	public enum RequestType
	{
		Get,
		Post,
		Put,
	}
}
