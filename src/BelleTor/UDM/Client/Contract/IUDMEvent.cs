/*
 * Event wrapper exposing the point-of-service event arguments it carries.
 */
using Microsoft.PointOfService;


namespace BelleTor.UDM.Client.Contract
{
	public interface IUDMEvent
	{
		PosEventArgs PosEventArguments { get; }
	}
}
