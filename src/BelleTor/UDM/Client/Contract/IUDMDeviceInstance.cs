/*
 * Device instance contract: builds named method calls, sends them for an answer, raises
 * point-of-service events and reports disconnection.
 */
using Microsoft.PointOfService;


namespace BelleTor.UDM.Client.Contract
{
	public delegate void UDMEventHandler(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs);
	
	public interface IUDMDeviceInstance
	{
		event UDMEventHandler UDMEvent;
		
		IUDMMethodCall method(string uposMethodName);
		
		void sendErrorEventResponse(ErrorResponse errorEventResponse);
		
		IUDMAnswer call(IUDMMethodCall methodCall);
		bool Disconnected { get; }
	}
}
