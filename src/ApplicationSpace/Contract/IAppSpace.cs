using System;


namespace ApplicationSpace.Contract
{
	#region	Delegates

	/// <summary>
	///				Method signature of callback function called when worker aborts.
	/// </summary>
	/// <param name="worker">The worker</param>
	/// <param name="ex">Exception that caused worker to abort</param>
	public delegate void OnActiveWorkerFailureDelegate(IActiveWorker worker, Exception ex);
	
	#endregion	//	Delegates

	/// <summary>
	///				Interface to Application Space.
	/// </summary>
	public interface IAppSpace : IDisposable
	{
		/// <summary>
		///				Gets queue manager.
		/// </summary>
		IAsyncQueueManager TaskQueues
		{
			// Tasks are queued by name, so producers and workers must agree on queue names.
			get;
		}

		/// <summary>
		///				Gets the response bucket.
		/// </summary>
		IAsyncDictionary ResponseBucket
		{
			// Answers are stored here under their correlation id and later claimed by whoever sent
			// the matching task.
			get;
		}
	
		/// <summary>
		///				Launches execution of work on active worker.
		/// </summary>
		/// <param name="worker">Worker to launch.</param>
		/// <param name="args">Input arguments for worker.</param>
		void RunWorker(IActiveWorker worker, params object[] args);

		/// <summary>
		///				Occurs when worker aborts.
		/// </summary>
		event OnActiveWorkerFailureDelegate OnActiveWorkerFailure;
	}
}
