using System;


namespace ApplicationSpace.Contract
{
	/// <summary>
	///				Interface to Application Queue Manager.
	/// </summary>
	public interface IAsyncQueueManager : IDisposable
	{
		/// <summary>
		/// The name given here is the key used later by the indexer and by ReleaseQueue.
		/// </summary>
		IAsyncQueue CreateQueue(string name);
		IAsyncQueue this[string name] { get; }
		void ReleaseQueue(string name);
	}
}
