using System;


namespace ApplicationSpace.Contract
{
	#region	Delegates

	/// <summary>
	///				Method signature of callback function called when a new entry has been added.
	/// </summary>
	/// <param name="dictionary">Dictionary where the entry got added</param>
	/// <param name="correlationId">Correlation id of the new entry</param>
	public delegate void OnNewEntryDelegate(IAsyncDictionary dictionary, string correlationId);

	#endregion	//	Delegates

	/// <summary>
	/// Entries are keyed by the task's correlation id, so two tasks sharing an id collide.
	/// </summary>
	public interface IAsyncDictionary : IDisposable
	{
		/// <summary>
		///	Occurs when a new entry has been added.
		/// </summary>
		event OnNewEntryDelegate OnNewEntry;
		
		void Add(ITask task);
		ITask this[string correlationId] { get; }
		ITask Take(string correlationId);
		/// <summary>
		/// TryGet leaves the entry in place, while TryTake also removes it; both give up after the
		/// timeout.
		/// </summary>
		bool TryGet(string correlationId, out ITask task, int timeout);
		bool TryTake(string correlationId, out ITask task, int timeout);
		void Remove(string correlationId);
		int Count { get; }
	}
}
