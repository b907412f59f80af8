/*
 * Takes requests one at a time from a named host task queue and writes each one to the connection
 * as a UDM command line. Before a request that expects an answer is sent, it is added to the
 * pending-answer queue; apart from that, this class only polls that queue's count. On the
 * reconnect sentinel the loop waits until that queue is empty, then retries the reconnect until
 * the connection is up or the worker stops. A connection error while disconnected is passed to the
 * disconnected handlers and the loop goes on; any other connection error leaves Run.
 */
using System.Threading;
using ApplicationSpace.Contract;
using log4net;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    /// <summary>
    /// Single consumer of the request queue. It records each request that expects an answer in the
    /// pending-answer queue before sending, and handles the reconnect sentinel.
    /// </summary>
    internal sealed class UDMSendWorker: ActiveWorkerBase
    {
        private ReconnectedEventHandler reconnectedHandlers;
        private readonly IUDMConnection udmConnection;
        private readonly string requestQueue;
        private readonly string pendingAnswerRequestQueue;
        private readonly UDMConnectionExceptionHandler onDisconnect;
        private readonly ReconnectedEventHandler onReconnect;

        private static readonly ILog log = LogManager.GetLogger(typeof(UDMSendWorker));
        /// <summary>
        /// Guards only adding and removing handlers on the two private events; the handler fields
        /// are invoked without taking it.
        /// </summary>
        private readonly object lockObject = new object();
        private UDMConnectionExceptionHandler disconnectedHandlers;
        private event UDMConnectionExceptionHandler disconnected { add { lock (lockObject) disconnectedHandlers += value; } remove { lock (lockObject) disconnectedHandlers -= value; } }
        private event ReconnectedEventHandler reconnected { add { lock (lockObject) reconnectedHandlers += value; } remove { lock (lockObject) reconnectedHandlers -= value; } }

        internal UDMSendWorker(IUDMConnection udmConnection, string requestQueueName, string pendingAnswerRequestQueueName, UDMConnectionExceptionHandler onDisconnect, ReconnectedEventHandler onReconnect)
        {
            this.udmConnection = udmConnection;
            this.requestQueue = requestQueueName;
            this.pendingAnswerRequestQueue = pendingAnswerRequestQueueName;
            this.onDisconnect = onDisconnect;
            this.onReconnect = onReconnect;
            this.disconnected += onDisconnect;
            this.reconnected += onReconnect;
        }

        public override void Run(IAppSpace host, params object[] args)
        {
            while(State == ActiveWorkerState.Running)
            {
                try
                {
                    ITask task;
                    // The timed wait hands control back regularly, so the loop's State check runs
                    // even when no request arrives.
                    if (!host.TaskQueues[requestQueue].TryDequeue(out task, ConfigurationManager.Configuration.LatencyTime))
                    {
                        continue;
                    }

                    // The sentinel is recognized by reference to the shared
                    // UDMRequest.ReconnectRequest instance, not by its content.
                    UDMRequest udmRequest = task as UDMRequest;
                    if (udmRequest == UDMRequest.ReconnectRequest)
                    {
                        // Spins, yielding with Sleep(0), until every request recorded as awaiting
                        // an answer has left that queue; this thread sends nothing meanwhile.
                        while (host.TaskQueues[pendingAnswerRequestQueue].Count > 0)
                        {
                            Thread.Sleep(0);
                        }

                        // A failed attempt is logged and retried with no pause; the loop ends once
                        // the connection no longer reports Disconnected or the worker leaves
                        // Running.
                        do
                        {
                            try
                            {
                                if (log.IsInfoEnabled)
                                    log.Info("trying to reconnect to UDM server...");
                                udmConnection.reconnect();
                                if (log.IsInfoEnabled)
                                    log.Info("successfully reconnected to UDM server");
                                reconnectedHandlers(this);
                            }
                            catch (UDMConnectionException ex)
                            {
                                log.Error("error on UDM server reconnect: ", ex);
                            }

                            if (udmConnection.Disconnected == false)
                            {
                                break;
                            }
                        }
                        while (State == ActiveWorkerState.Running);
                    } else {
                        // A request that expects an answer is recorded before sending, so it is
                        // already pending by the time the server can answer it.
                        if (udmRequest.AnswerExpected)
                            host.TaskQueues[pendingAnswerRequestQueue].Enqueue(udmRequest);
                        udmConnection.sendMessage(udmRequest.asUDMCmdLine());
                        if (log.IsDebugEnabled)
                            log.DebugFormat("request '{0}' has been sent by UDM send thread", udmRequest.asUDMCmdLine());
                    }
                }
                catch (UDMConnectionException ex) 
                {
                    // The handlers are told and the loop goes on with the next request; the
                    // dequeued request that failed is not queued again, though it may already be
                    // recorded as pending.
                    if (udmConnection.Disconnected)
                    {
                        log.Warn("Disconnected situation encountered - propagate it to top");
                        disconnectedHandlers(this, ex);
                    } else {
                        log.Error("UDM connection exception caught, but UDM is not disconnected - throw it");
                        // Leaves Run at once, so the handlers are not unsubscribed below.
                        throw ex;
                    }
                }
            }

            // Reached once State is no longer Running; removes the same delegates that the
            // constructor added.
            disconnected -= onDisconnect;
            reconnected -= onReconnect;
        }

    }

}
