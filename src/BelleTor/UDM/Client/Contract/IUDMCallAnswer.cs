using ApplicationSpace.Contract;


namespace BelleTor.UDM.Client.Contract
{
	public interface IUDMCallAnswer : IUDMAnswer, ITask
	{
		/// <summary>
		///		Gets a value indicating the existence of a return value.
		///		</summary>
		bool HasReturnValue { get; }
		
		/// <summary>
		///		Return value of the Json RPC method call.
		///		</summary>
		/// <typeparam name="UDMType">The expected type of the return value</typeparam>
		UDMType ReturnValue<UDMType>();
		
		/// <summary>
		///		Gets the number of return arguments.
		///		</summary>
		int ReturnArgumentsCount { get; }
		
		/// <summary>
		///		Return argument of the Json RPC method call.
		///		</summary>
		/// <typeparam name="UDMType">The expected type of the return value</typeparam>
		/// <param name="argumentNumber">The number of the argument</param>
		UDMType ReturnArgument<UDMType>(int argumentNumber);
	}
}
