/*
 * Reads messages from the UDM connection and sorts them. Lines starting with "#" are start-up
 * messages and are only logged. Lines starting with "e" are parsed into events and queued on the
 * event queue. Anything else is taken as the answer to the next request waiting in the
 * pending-answer queue and stored in the response bucket under that request's correlation id, so
 * answers are paired with requests by order. While the connection reports itself disconnected,
 * waiting requests get CLOSED errors instead, releasing callers blocked in receiveAnswerFor.
 */
using System;
using System.Net.Sockets;
using log4net;
using ApplicationSpace.Contract;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    internal sealed class UDMReceiveWorker : ActiveWorkerBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UDMReceiveWorker));


        /// <summary>
        /// Handler list behind the private Disconnected event: the constructor adds onDisconnect,
        /// the catch below invokes the list directly, and Run removes the handler when its loop
        /// ends.
        /// </summary>
        private volatile UDMConnectionExceptionHandler disconnected;
        private event UDMConnectionExceptionHandler Disconnected
        {
            add { disconnected += value; }
            remove { disconnected -= value; }
        }
        private readonly IUDMConnection udmConnection;
        private readonly string pendingAnswerRequestQueue;
        private readonly string pendingEventsQueueName;
        private readonly UDMConnectionExceptionHandler onDisconnect;

        internal UDMReceiveWorker(IUDMConnection udmConnection, string pendingAnswerRequestQueueName, string pendingEventsQueueName, UDMConnectionExceptionHandler onDisconnect)
        {
            this.udmConnection = udmConnection;
            this.pendingAnswerRequestQueue = pendingAnswerRequestQueueName;
            this.pendingEventsQueueName = pendingEventsQueueName;
            this.onDisconnect = onDisconnect;
            this.Disconnected += onDisconnect;
        }

        #region ActiveWorkerBase Members
        public override void Run(IAppSpace host, params object[] args)
        {
            // Loops only while the state is Running; each pass either drains pending requests or
            // waits up to LatencyTime for one message.
            while (this.State == ActiveWorkerState.Running)
                if (udmConnection.Disconnected)
                {
                    ITask pendingRequest;
                    // Zero timeout: empties what is queued now, then returns to recheck the state
                    // and the connection.
                    while (host.TaskQueues[pendingAnswerRequestQueue].TryDequeue(out pendingRequest, 0))
                    {
                        UDMRequest request = pendingRequest as UDMRequest;
                        host.ResponseBucket.Add(UDMAnswer.createClosedError(request.CorrelationId));
                        if (log.IsDebugEnabled)
					        if (request != null)
                                log.DebugFormat("UDM CLOSED error answer for request '{0}' enqueued", request.asUDMCmdLine());
                    }
                }
                else
                    try
                    {
                        string answer;
                        // A false result means nothing arrived within LatencyTime, and the loop
                        // goes round again.
                        if (udmConnection.receiveMessage(out answer, ConfigurationManager.Configuration.LatencyTime))
                        {
                            if (log.IsDebugEnabled)
                                log.DebugFormat("UDM background thread writing to queue {0} has received message '{1}'", pendingAnswerRequestQueue, answer);
                            if (answer.Length > 0)
                            {
                                if (answer.StartsWith("#"))
                                {
                                    if (log.IsDebugEnabled)
                                        log.DebugFormat("UDM background has received UDM connection start up message: {0}", answer);
                                }
                                else
                                    if (answer.StartsWith("e"))
                                    {
                                        if (log.IsDebugEnabled)
                                            log.DebugFormat("UDM background has received the UDM event {0}", answer);
                                        UDMEvent udmEvent = UDMEvent.analyzeUDMEvent(answer);
                                        host.TaskQueues[pendingEventsQueueName].Enqueue(udmEvent);
                                        if (log.IsDebugEnabled)
                                            log.DebugFormat("UDM background has enqueued an UPOS vent of type {0}", udmEvent.GetType().FullName);
                                    }
                                    else
                                    {
                                        ITask pendingRequest;
                                        // A reply that arrives with no pending request is logged
                                        // as an error and dropped.
                                        if (host.TaskQueues[pendingAnswerRequestQueue].TryDequeue(out pendingRequest, 0))
                                        {
                                            // The request's correlation id, not anything in the
                                            // reply, decides which waiting caller gets this
                                            // answer.
                                            UDMAnswer udmAnswer = UDMAnswer.analyzeUDMMessage(answer, pendingRequest.CorrelationId);
                                            if (udmAnswer != null)
                                            {
                                                host.ResponseBucket.Add(udmAnswer);
                                                if (log.IsDebugEnabled)
                                                {
                                                    UDMRequest request = pendingRequest as UDMRequest;
                                                    if ( request != null )
									                    log.DebugFormat("UDM answer for request '{0}' enqueued", request.asUDMCmdLine());
                                                }
                                            }
                                            else
                                            {
                                                log.ErrorFormat("no UDM answer could be figured out from received message '{0}'", answer);
                                            }
                                        }
                                        else
                                            log.ErrorFormat("programming error: no element in the queue {0}; where must be at least one entry inside", pendingAnswerRequestQueue);
                                    }
                            }
                            else
                                log.Error("answer received from UDM is empty");
                        }
                    }
                    catch (UDMConnectionException exception)
                    {
                        // Only an exception that comes with a disconnected connection is passed up
                        // to UDMClient's disconnect handler, which queues a reconnect; any other
                        // connection exception is rethrown and ends Run.
                        if (udmConnection.Disconnected)
                        {
                            log.Warn("Disconnected situation encountered - propagate it to top");
                            this.disconnected(this, exception);
                        }
                        else
                        {
                            log.Error("UDM connection exception caught, but UDM is not disconnected - throw it");
                            throw exception;
                        }
                    }
            // Removes the handler added in the constructor once the state has left Running.
            this.Disconnected -= onDisconnect;
        }
        #endregion
    }
}
