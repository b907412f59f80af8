/*
 * Keeps named queues in an unlocked dictionary. A duplicate name in CreateQueue makes
 * Dictionary.Add throw, and an unknown name in the indexer throws. ReleaseQueue only drops the
 * entry without disposing the queue. Dispose disposes only the queues still registered.
 */
using System.Collections.Generic;
using ApplicationSpace.Contract;

namespace ApplicationSpace.Core
{
    internal class AsyncQueueManager : IAsyncQueueManager
    {
        public AsyncQueueManager()
        {
            _queues = new Dictionary<string, IAsyncQueue>();
        }

        public IAsyncQueue CreateQueue(string name)
        {
            IAsyncQueue result = new AsyncQueue();
            _queues.Add(name, result);
            return result;
        }

        public IAsyncQueue this[string name]
        {
            get
            {
                return _queues[name];
            }
        }

        public void ReleaseQueue(string name)
        {
            _queues.Remove(name);
        }

        public void Dispose()
        {
            foreach (IAsyncQueue queue in _queues.Values)
            {
                queue.Dispose();
            }
        }

        private readonly Dictionary<string, IAsyncQueue> _queues;
    }
}
