/*
 * Lifecycle states of an active worker, backed by long values.
 */
namespace ApplicationSpace.Contract
{
	public enum ActiveWorkerState : long
	{
		Idle = 0,
		Running = 1,
		Stopping = 2,
		Stopped = 3,
		Finished = 4,
		Aborted = 5
	}
}
