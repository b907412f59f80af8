/*
 * Callback signature reporting a connection exception together with its worker.
 */
using ApplicationSpace.Contract;


namespace BelleTor.UDM.Client
{
	using BelleTor.UDM.Client.Contract;

	internal delegate void UDMConnectionExceptionHandler(IActiveWorker worker, UDMConnectionException ex);
}
