/*
 * Stores tasks by correlation id and lets callers wait, up to a timeout, for a given id to appear,
 * then either read it or remove it. The instance itself is the lock for the map and the disposed
 * flag, and a separate lock guards the events of waiting callers. Add stores the task and then
 * sets every waiting event. Each woken waiter re-checks only its own key, so a waiter for another
 * id waits again. Dispose marks the map disposed and wakes all waiters, so they return false.
 */
using System;
using System.Collections.Generic;
using ApplicationSpace.Contract;

namespace ApplicationSpace.Core
{
    internal class AsyncDictionary : IAsyncDictionary
    {
        public event OnNewEntryDelegate OnNewEntry;

        public void Add(ITask task)
        {
            lock (this)
            {
                if (_disposed)
                {
                    throw new InvalidOperationException(
                        string.Format("Coordination structure {0} has already been disposed.", GetType().FullName));
                }

                // Dictionary.Add throws on a duplicate correlation id, so a second task with the
                // same id is rejected and the first one stays.
                _dict.Add(task.CorrelationId, task);
            }

            lock (_waitingSignals)
            {
                if (_waitingSignals.Count > 0)
                {
                    // Every waiter is woken, not only the one for this id, because the events are
                    // not keyed by correlation id.
                    foreach (System.Threading.AutoResetEvent waitingSignal in _waitingSignals.Values)
                    {
                        waitingSignal.Set();
                    }
                }
            }

            // The event is raised only after both locks have been released.
            if (OnNewEntry != null)
            {
                OnNewEntry(this, task.CorrelationId);
            }
        }

        public ITask this[string correlationId]
        {
            get
            {
                ITask task;
                // A zero timeout makes this a single non-blocking look-up, and a missing id gives
                // null.
                if (!TryGet(correlationId, out task, 0))
                {
                    return null;
                }
                return task;
            }
        }

        public ITask Take(string correlationId)
        {
            ITask task;
            // Reading and removing happen under one monitor hold, so two callers taking the same
            // id cannot both receive it.
            if (!TryTake(correlationId, out task, 0))
            {
                return null;
            }
            return task;
        }

        public bool TryGet(string correlationId, out ITask task, int timeout)
        {
            return TryGet(correlationId, out task, timeout, false);
        }

        public bool TryTake(string correlationId, out ITask task, int timeout)
        {
            return TryGet(correlationId, out task, timeout, true);
        }

        private bool TryGet(string correlationId, out ITask task, int timeout, bool removeAfterGet)
        {
            task = null;

            // A timeout of -1 means waiting without limit and becomes Int32.MaxValue milliseconds.
            if (timeout == -1)
            {
                timeout = Int32.MaxValue;
            }

            while (true)
            {
                // Monitor.Enter and Exit are used instead of lock because this monitor has to be
                // released inside the _waitingSignals lock below, after the waiter is registered.
                System.Threading.Monitor.Enter(this);
                if (_disposed)
                {
                    System.Threading.Monitor.Exit(this);
                    return false;
                }

                if (_dict.ContainsKey(correlationId))
                {
                    task = _dict[correlationId];
                    if (removeAfterGet)
                    {
                        _dict.Remove(correlationId);
                    }
                    System.Threading.Monitor.Exit(this);
                    return true;
                }
                if (timeout <= 0)
                {
                    break;
                }

                // The event is registered while this monitor is still held, so an Add that arrives
                // after the key check cannot reach its signalling step before this event is in the
                // set.
                System.Threading.AutoResetEvent waitingSignal = new System.Threading.AutoResetEvent(false);
                lock (_waitingSignals)
                {
                    _waitingSignals.Add(waitingSignal, waitingSignal);
                    System.Threading.Monitor.Exit(this);
                }

                try
                {
                    DateTime t = DateTime.Now;
                    // Only the time spent waiting is subtracted. For example, with a timeout of
                    // 500, a wake after 120 ms by an Add for another id leaves 380 ms for the next
                    // wait.
                    if (waitingSignal.WaitOne(timeout, false))
                    {
                        timeout -= (int)DateTime.Now.Subtract(t).TotalMilliseconds;
                    }
                    else
                    {
                        // Returning here still runs the finally block, which removes and closes
                        // the event.
                        return false;
                    }
                }
                finally
                {
                    lock (_waitingSignals)
                    {
                        _waitingSignals.Remove(waitingSignal);
                    }
                    waitingSignal.Close();
                }
            }

            // This line is reached only through the timeout <= 0 break, which leaves the monitor
            // held.
            System.Threading.Monitor.Exit(this);
            return false;
        }

        public void Remove(string correlationId)
        {
            lock (this)
            {
                _dict.Remove(correlationId);
            }
        }

        public int Count
        {
            get
            {
                lock (this)
                {
                    return _dict.Count;
                }
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                _disposed = true;

                // The locks are taken in the order this, then _waitingSignals, which is the same
                // order TryGet uses when it registers a waiter.
                lock (_waitingSignals)
                {
                    if (_waitingSignals.Count > 0)
                    {
                        foreach (System.Threading.AutoResetEvent waitingSignal in _waitingSignals.Values)
                        {
                            waitingSignal.Set();
                        }

                        _waitingSignals.Clear();
                    }
                }
            }
        }

        private volatile bool _disposed;

        private readonly Dictionary<string, ITask> _dict = new Dictionary<string, ITask>();

        private readonly Dictionary<System.Threading.AutoResetEvent, System.Threading.AutoResetEvent> _waitingSignals =
            new Dictionary<System.Threading.AutoResetEvent, System.Threading.AutoResetEvent>();
    }
}
