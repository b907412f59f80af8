/*
 * Method call contract: a correlated task whose arguments are appended through typed overloads.
 */
using ApplicationSpace.Contract;


namespace BelleTor.UDM.Client.Contract
{
	public interface IUDMMethodCall : ITask
	{
		/// <summary>
		/// Every overload returns an IUDMMethodCall, so arguments can be chained after
		/// IUDMDeviceInstance.method.
		/// </summary>
		IUDMMethodCall withArgument(string argument);
		IUDMMethodCall withArgument(int argument);
		IUDMMethodCall withArgument(bool argument);
		IUDMMethodCall withArgument(long argument);
		IUDMMethodCall withArgument(bool[] argument);
		IUDMMethodCall withArgument(long[] argument);
		IUDMMethodCall withArgument(string[] argument);
		IUDMMethodCall withArgument(int[] argument);
		IUDMMethodCall withArgument(byte[] argument);
	}
}
