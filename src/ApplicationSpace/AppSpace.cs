using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using ApplicationSpace.Contract;
using ApplicationSpace.Core;

namespace ApplicationSpace
{
    /// <summary>
    /// Provides implementation of IApplicationSpace interface. Always will be created as thread-safe singleton.   
    /// </summary>
    public class AppSpace :IAppSpace
    {
        /// <summary>
        /// The timeout used to wait for an ActiveWorker to shutdown before aborting
        /// </summary>
        private const int DEFAULT_ACTIVE_WORKER_TIMEOUT_MSEC = 1000;

        /// <summary>
        /// The single instance of the AppSpace
        /// </summary>
        private static readonly AppSpace __instance = new AppSpace();

        //Required for list management
        private readonly List<ManagedActiveWorker> _runningWorkers;

        private readonly IAsyncQueueManager _queueManager;

        private readonly IAsyncDictionary _responseBucket;
        /// <summary>
        /// Returns the single instance of the AppSpace.
        /// </summary>
        public static IAppSpace Local => __instance;

        public event OnActiveWorkerFailureDelegate OnActiveWorkerFailure;

        public AppSpace()
        {
            _runningWorkers = new List<ManagedActiveWorker>();
            _queueManager   = new AsyncQueueManager();
            // The failure queue is created in the constructor so a worker thread can always post
            // its exception to it.
            _queueManager.CreateQueue(FAILURE_QUEUE_NAME).OnTaskArrived += OnActiveWorkerFailureHandler;
            _responseBucket = new AsyncDictionary();
        }

        /// <summary>
        /// Create and execute a new ActiveTask.
        /// The AppSpace object is always passed to the task's <see href="IActiveWorker.Run"/> method.
        /// All other objects specified by the <see href="params"/> are appended after and passed to the task.
        /// </summary>
        public void RunWorker(IActiveWorker worker, params object[] args)
        {
            //Create the thread to run the "task" in
            Thread workerThread = new Thread(()=> {
                // Runs on the new thread: State becomes Running just before Run, and any exception
                // other than a thread abort is posted to the failure queue instead of ending the
                // process.
                try
                {
                    worker.State = ActiveWorkerState.Running;
                    worker.Run(this, args);
                }
                catch (ThreadAbortException)
                {
                    //Do nothing - if called in response to a ThreadAbortException must let that propagate out
                    //to abort the thread otherwise underlying code WILL NOT work.
                    return;
                }
                catch (Exception ex)
                {
                    // Posting the failure raises OnTaskArrived, so the failure event runs on the
                    // failing worker's thread.
                    _queueManager[FAILURE_QUEUE_NAME].Enqueue(new ActiveWorkerFailureTask(worker, ex));
                }
            });
            
            workerThread.Name = worker.GetType().FullName;
            // Background threads do not keep the process alive when it ends.
            workerThread.IsBackground = true;

            //Start the thread.
            workerThread.Start();

            //Keep track of the thread running the worker.
            _runningWorkers.Add(new ManagedActiveWorker(workerThread, worker));
        }

        /// <summary>
        /// With no subscriber the failure task is left in the queue; it is dequeued only when the
        /// event has a handler.
        /// </summary>
        void OnActiveWorkerFailureHandler(IAsyncQueue queue)
        {
            if(OnActiveWorkerFailure!=null)
            {
                ActiveWorkerFailureTask failure = (ActiveWorkerFailureTask) queue.Dequeue();
                OnActiveWorkerFailure(failure.Worker, failure.Exception);
            }
        }
        
        public IAsyncQueueManager TaskQueues { get { return _queueManager; } }

        public IAsyncDictionary ResponseBucket { get { return _responseBucket; } }
            
        /// <summary>
        /// Iterate over the <see href="_runningWorkers"/> list and stop each ActiveTask.
        /// </summary>
        public void Dispose()
        {
            foreach (ManagedActiveWorker managedThread in _runningWorkers)
            {
                managedThread.Worker.Stop();

                //Join - wait for the thread to exit.
                if (!managedThread.Thread.Join(DEFAULT_ACTIVE_WORKER_TIMEOUT_MSEC))
                {
                    //Timed out, abort the thread.
                    managedThread.Thread.Abort();
                    // The second Join waits without a limit for the abort to finish before the
                    // state is set.
                    managedThread.Thread.Join();
                    managedThread.Worker.State = ActiveWorkerState.Aborted;
                }
                else
                {
                    managedThread.Worker.State = ActiveWorkerState.Stopped;
                }
            }

            // Queues and the response bucket are disposed only after the workers have ended, so
            // no worker posts to a disposed queue.
            _queueManager.Dispose();
            _responseBucket.Dispose();
        }

        /// <summary>
        /// A new GUID per instance, so user code cannot create a queue with the same name by
        /// accident.
        /// </summary>
        private readonly string FAILURE_QUEUE_NAME = Guid.NewGuid().ToString();

        #region ManageActiveWorkers Class: Simple class to store in List
        /// <summary>
        /// Simple class to store a thread and ActiveWorker in a List
        /// </summary>
        private class ManagedActiveWorker
        {
            private Thread thread;
            private IActiveWorker worker;

            internal ManagedActiveWorker(Thread thread, IActiveWorker worker)
            {
                this.thread = thread;
                this.worker = worker;
            }

            public Thread Thread
            {
                get
                {
                    return this.thread;
                }
                set
                {
                    this.thread = value;
                }
            }

            public IActiveWorker Worker
            {
                get
                {
                    return this.worker;
                }
                set
                {
                    this.worker = value;
                }
            }
        }
        #endregion
    }
}
