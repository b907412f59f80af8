/*
 * Base answer contract: a correlated task carrying an integer error code.
 */
using ApplicationSpace.Contract;


namespace BelleTor.UDM.Client.Contract
{
	public interface IUDMAnswer : ITask
	{
		int ErrorCode { get; }
	}
}
