/*
 * Declares the two line-based send operations that Communication implements.
 */
namespace DALVELIA.iCart.Proxies
{
	public interface ICommunications
	{
		bool SendGUIData(string logData);
		bool SendEventData(string eventData);

	}
}
