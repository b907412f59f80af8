using System.Threading;

namespace ApplicationSpace.Contract
{
    /// <summary>
    /// A base implementation of an <see href="IActiveWorker"/>.
    /// </summary>
    public abstract class ActiveWorkerBase : IActiveWorker
    {
        private long _state = (long)ActiveWorkerState.Idle; // no need to access Exchange/Read since value is not used at construction time
        
        /// <summary>
        /// Get the last task being processed.
        /// </summary>
        public ITask CurrentTask
        {
            get { return _currentTask; }
        }

        protected ITask _currentTask;
        
        /// <summary>
        /// Thread safe get/set of the _state member variable.
        /// </summary>
        public ActiveWorkerState State
        {
            // The enum is stored as a long so Interlocked can read and swap it atomically from the
            // worker thread and the thread that stops it.
            get { return ((ActiveWorkerState) Interlocked.Read(ref _state)); }
            set { Interlocked.Exchange(ref _state, (long)value); }
        }
        /// <summary>
        /// The main thread execution method.class should override.
        /// This is the class' main functionality.
        /// </summary>
        public abstract void Run(IAppSpace host, params object[] args);

        /// <summary>
        /// Default code to stop the thread.
        /// Set the state of the task to Stopping.
        /// Inheriting class can implement additional code.
        /// </summary>
        public virtual void Stop()
        {
            // Only requests a stop; Run is expected to poll State and return on its own.
            // AppSpace.Dispose aborts the thread if that takes longer than its join timeout.
            State = ActiveWorkerState.Stopping;
        }

        /// <summary>
        /// Implementing the IDisposable interface.
        /// Calling the Stop method to stop the ActiveTask thread.
        /// </summary>
        public void Dispose()
        {
            // Dispose does no more than Stop, so a disposed worker may still be running until Run
            // returns.
            Stop();
        }
    }
}
