/*
 * Error answer contract exposing an extended code, a description, an error flag and conversion to
 * PosControlException.
 */
using ApplicationSpace.Contract;

using Microsoft.PointOfService;


namespace BelleTor.UDM.Client.Contract
{
	public interface IUDMErrorAnswer : IUDMAnswer, ITask
	{
		PosControlException asPosControlException();
		int ErrorCodeExtended { get; }
		string ErrorDescription { get; }
		bool IsUDMError { get; }
	}
}
