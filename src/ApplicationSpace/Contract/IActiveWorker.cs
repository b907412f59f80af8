/*
 * Disposable worker contract: runs with a host space and arguments, exposes its state and current
 * task, and stops.
 */
using System;


namespace ApplicationSpace.Contract
{
	public interface IActiveWorker : IDisposable
	{
		ITask CurrentTask { get; }
		ActiveWorkerState State { get; set; }
		void Run(IAppSpace host, params object[] args);
		void Stop();
	}
}
