using System;


namespace ApplicationSpace.Contract
{
	#region	Delegates

	/// <summary>
	///				Method signature of callback function executed when a task has been enqueued 
	///				in an asynchronous queue.
	/// </summary>
	/// <param name="queue">Queue where the task got enqueued.</param>
	public delegate void OnTaskArrivedDelegate(IAsyncQueue queue);

	#endregion	//	Delegates

	/// <summary>
	///				Interface to Application Queue. Instances of this interface are referred to as 
	///				asynchronous queues.
	/// </summary>
	public interface IAsyncQueue : IDisposable
	{
		/// <summary>
		///				Occurs when a new task has been enqueued.
		/// </summary>
		event OnTaskArrivedDelegate OnTaskArrived;
		
		/// <summary>
		/// Adding a task here raises OnTaskArrived with this queue as the argument.
		/// </summary>
		void Enqueue(ITask task);
		ITask Dequeue();
		/// <summary>
		/// A false result means no task arrived before the timeout ran out.
		/// </summary>
		bool TryDequeue(out ITask task, int timeout);
		int Count { get; }
	}
}
