/*
 * Moves parsed events from one client's event queue into the shared response bucket, where the
 * client's entry handler raises them. It polls with a LatencyTime timeout, so after each timeout
 * or dequeue the loop rechecks the worker state and stops once that state is Stopping. Dequeued
 * tasks that are not UDMEvents are dropped.
 */
using ApplicationSpace.Contract;
using log4net;
using BelleTor.UDM.Client;

namespace BelleTor.UDM.Client
{
    internal sealed class UDMEventWorker : ActiveWorkerBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UDMEventWorker));
        private readonly string pendingEventsQueueName;

        internal UDMEventWorker(string pendingEventsQueueName)
        {
            this.pendingEventsQueueName = pendingEventsQueueName;
        }

        #region ActiveWorkerBase Members
        public override void Run(IAppSpace host, params object[] args)
        {
            while (this.State != ActiveWorkerState.Stopping)
            {
                ITask task;
                if (host.TaskQueues[pendingEventsQueueName].TryDequeue(out task, ConfigurationManager.Configuration.LatencyTime))
                {
                    UDMEvent udmEvent = task as UDMEvent;
                    if (udmEvent != null)
                    {
                        if (log.IsDebugEnabled)
                            log.DebugFormat("UDM event will be enqueued by event worker listening on event queue '{0}'", pendingEventsQueueName);
                        host.ResponseBucket.Add(udmEvent);
                    }
                }
            }
        }
        #endregion
    }
}
