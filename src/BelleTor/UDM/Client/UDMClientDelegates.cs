/*
 * Internal callback signatures for client disconnection and for client events.
 */
using ApplicationSpace.Contract;

using Microsoft.PointOfService;

using BelleTor.UDM.Client.Contract;


namespace BelleTor.UDM.Client
{
	internal delegate void UDMClientDisconnectHandler(UDMClient udmClient);
	internal delegate void UDMClientEventHandler(UDMClient udmClient, UDMEvent udmEvent);
}
