namespace ApplicationSpace.Contract
{
	/// <summary>
	///				Interface to a Task.
	/// </summary>
	public interface ITask
	{
		/// <summary>
		/// This id pairs a request with its answer in the response bucket.
		/// </summary>
		string CorrelationId { get; }
	}
}
