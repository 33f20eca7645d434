/*
 * Two outcome names, Close and Click, in the CB namespace.
 */
namespace CB
{
	public enum FinishType
	{
		Close,
		Click,
	}
}
