/*
 * Provides a first-in, first-out task queue whose readers can wait up to a timeout for a task. The
 * instance is the lock for the queue and the disposed flag. Waiting readers are kept in a separate
 * queue of TryDequeueCall objects, each with its own event, and are served in the order they began
 * waiting. Enqueue adds the task, wakes the oldest waiter that has not timed out, and then raises
 * OnTaskArrived. A woken reader loops back and competes for the head again, so it may find the
 * queue empty and wait again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ApplicationSpace.Contract;

namespace ApplicationSpace.Core
{
    internal class AsyncQueue : IAsyncQueue
    {
        public event OnTaskArrivedDelegate OnTaskArrived;

        public void Enqueue(ITask task)
        {
            lock (this)
            {
                if (_disposed)
                {
                    throw new InvalidOperationException(
                        string.Format("Coordination structure {0} has already been disposed.", GetType().FullName));
                }

                _queue.Enqueue(task);
            }

            lock (_waitingTryDequeueCalls)
            {
                if (_waitingTryDequeueCalls.Count > 0)
                {
                    TryDequeueCall waitingTryDequeueCall;
                    do
                    {
                        // Waiters that have already given up are discarded until a live one is
                        // found. At most one waiter is woken for each task added.
                        waitingTryDequeueCall = _waitingTryDequeueCalls.Dequeue();
                    }
                    while (waitingTryDequeueCall.IsTimedOut && _waitingTryDequeueCalls.Count > 0);

                    if (!waitingTryDequeueCall.IsTimedOut)
                    {
                        waitingTryDequeueCall.Continue();
                    }
                }
            }

            if (OnTaskArrived != null)
            {
                // This event is raised after the locks are released. AppSpace's failure handler
                // dequeues from inside it.
                OnTaskArrived(this);
            }
        }

        public ITask Dequeue()
        {
            ITask taskFromHead;
            // A zero timeout means one non-blocking attempt, which gives null when the queue is
            // empty.
            if (!TryDequeue(out taskFromHead, 0))
            {
                return null;
            }
            return taskFromHead;
        }

        public bool TryDequeue(out ITask task, int timeout)
        {
            task = null;

            if (timeout == -1)
            {
                timeout = Int32.MaxValue;
            }

            while (true)
            {
                Monitor.Enter(this);
                if (_disposed)
                {
                    Monitor.Exit(this);
                    return false;
                }

                if (_queue.Count > 0)
                {                    
                    task = _queue.Dequeue();
                    Monitor.Exit(this);
                    return true;
                }
                if (timeout <= 0)
                {
                    Monitor.Exit(this);
                    return false;
                }

                TryDequeueCall waitingTryDequeueCall = new TryDequeueCall();
                lock (_waitingTryDequeueCalls)
                {
                    // The call is registered before the monitor is released, so a concurrent
                    // Enqueue cannot signal before this call is in the waiter queue.
                    _waitingTryDequeueCalls.Enqueue(waitingTryDequeueCall);
                    Monitor.Exit(this);
                }

                DateTime t = DateTime.Now;
                if (!waitingTryDequeueCall.Wait(timeout))
                {
                    lock (_waitingTryDequeueCalls)
                    {
                        // This is rechecked under the waiter lock because an Enqueue may have set
                        // the event between the timeout and this lock; in that case the loop goes
                        // on and takes the task, so the wake-up is not lost. Marking the call
                        // timed out under the same lock lets Enqueue skip it.
                        if (!waitingTryDequeueCall.Wait(0))
                        {
                            waitingTryDequeueCall.TimedOut();
                            return false;
                        }
                    }
                }
                // Only the time spent waiting is removed. For example, with a timeout of 1000, a
                // wake after 300 ms where another reader got the task first leaves 700 ms for the
                // next pass.
                timeout -= (int)DateTime.Now.Subtract(t).TotalMilliseconds;
            }
        }

        public int Count
        {
            get
            {
                lock (this)
                {
                    return _queue.Count;
                }
            }
        }

        public void Dispose()
        {
            lock(this)
            {
                _disposed = true;

                lock(_waitingTryDequeueCalls)
                {
                    while (_waitingTryDequeueCalls.Count > 0)
                    {
                        // Each waiter still waiting is signalled so it wakes, sees the disposed
                        // state and returns false.
                        TryDequeueCall waitingTryDequeueCall = _waitingTryDequeueCalls.Dequeue();
                        if (!waitingTryDequeueCall.IsTimedOut)
                        {
                            waitingTryDequeueCall.Continue();
                        }
                    }
                }
            }
        }

        private bool _disposed;

        private readonly Queue<ITask> _queue = new Queue<ITask>();

        private readonly Queue<TryDequeueCall> _waitingTryDequeueCalls = new Queue<TryDequeueCall>();

        private class TryDequeueCall
        {
            private readonly System.Threading.ManualResetEvent waitingSignal;
            /// <summary>
            /// This field is volatile because Enqueue and Dispose read it on other threads.
            /// </summary>
            private volatile bool isTimedOut;

            internal TryDequeueCall()
            {
                waitingSignal = new System.Threading.ManualResetEvent(false);
                isTimedOut = false;
            }

            internal bool IsTimedOut
            {
                get { return isTimedOut; }
            }

            internal void TimedOut()
            {
                isTimedOut = true;
                // The event is closed only after the call is marked timed out. Enqueue and Dispose
                // check that flag under the same lock, so they never set the closed event.
                waitingSignal.Close();
            }

            internal bool Wait(int timeout)
            {
                return waitingSignal.WaitOne(timeout, false);
            }

            internal void Continue()
            {
                waitingSignal.Set();
            }
        }
    }
}
