/*
 * Factory that creates device instances by category and releases them.
 */
namespace BelleTor.UDM.Client.Contract
{
	public interface IUDMDeviceInstanceFactory
	{
		IUDMDeviceInstance createInstance(string uposCategory);
		void releaseInstance(IUDMDeviceInstance instance);
	}
}
