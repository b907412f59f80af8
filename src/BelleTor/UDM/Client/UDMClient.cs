/*
 * Ties a UDM server connection to a set of named task queues and background workers, and turns
 * synchronous calls into queued requests whose answers are picked up by correlation id. Callers
 * put requests on the request queue, and the send worker is given both the request and
 * pending-answer queue names. The receive worker matches incoming server messages to pending
 * requests or parses them as events, and the event worker forwards those events into the shared
 * response bucket. Answers are taken from that bucket by correlation id, while events landing
 * there are raised through udmEventHandler. A shared disconnected flag, guarded by a lock on the
 * request queue name, makes new sends fail fast with a CLOSED error until the reconnect handler
 * clears it.
 */
using System;
using ApplicationSpace.Contract;
using log4net;
using System.Threading;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    internal sealed class UDMClient : IDisposable
    {
        #region static members
        /// <summary>
        /// Appended to each client's queue names and incremented per construction, so the first
        /// client gets "UDMRequestQueue0", "UDMRequestQueuePendingForAnswer0" and "UDMEventQueue0",
        /// and the second the same names ending in 1.
        /// </summary>
        private static int udmClientInstanceCounter = 0;
        /// <summary>
        /// Handed to TcpClientUDMConnection by the (server, port) constructor.
        /// </summary>
        private static int InputBufferSize = 2024;
        private static readonly ILog log = LogManager.GetLogger(typeof(UDMClient));
        #endregion

        #region private members
        private readonly IAppSpace appSpace;
		private volatile bool disposed;
        /// <summary>
        /// Set by OnDisconnectSituation and cleared by the reconnect handler given to the send
        /// worker; volatile so the polling loop in createInstanceFor and the check in send see
        /// changes made on worker threads.
        /// </summary>
        private volatile bool disconnected;
        private readonly IUDMConnection udmConnection;
        private readonly string requestQueue;
        private readonly string requestPendingAnswerQueue;
        private readonly string pendingEventsQueue;
        private readonly IActiveWorker sendWorker;
        private readonly IActiveWorker receiveWorker;
        private readonly IActiveWorker eventWorker;
        #endregion

        #region internal events
        internal event UDMClientEventHandler udmEventHandler;
        /// <summary>
        /// Runs for every new response-bucket entry and peeks with a zero timeout, so answers,
        /// which are not UDMEvents, stay in the bucket for the TryTake calls waiting on them. An
        /// event is removed and raised only when someone has subscribed; with no subscriber it
        /// stays in the bucket.
        /// </summary>
        private void newEntryEventHandler(IAsyncDictionary dictionary, string correlationId)
        {
            ITask task;
            if ( ( dictionary.TryGet(correlationId, out task, 0) ) && ( task as UDMEvent != null ) )
            {
                if (this.udmEventHandler != null)
                {
                    UDMEvent udmEvent = dictionary.Take(correlationId) as UDMEvent;
                    this.udmEventHandler(this, udmEvent);
                    if (     log.IsDebugEnabled )
                        log.DebugFormat("udmClient has raised event for device {0}", udmEvent.InstanceNumber);
                }
            }
        }
        #endregion

        #region Disconnect handling
        internal event UDMClientDisconnectHandler fireUDMDisconnectEvent;
        private void OnReconnectEventHandler(IActiveWorker worker)
        {
            this.disconnected = false;
        }
        /// <summary>
        /// Called by the send or receive worker on connection loss. Subscribers, such as each
        /// UDMDeviceInstance, are told first. The flag is then set and a reconnect request queued
        /// under the same lock that send() holds, so a concurrent send either gets in ahead of the
        /// reconnect request or sees the flag and answers with a CLOSED error.
        /// </summary>
        private void OnDisconnectSituation(IActiveWorker worker, UDMConnectionException ex)
        {
            log.Warn("UDM client encountered  disconnect situation and will try to reconnect");

            if ( this.fireUDMDisconnectEvent != null )
                this.fireUDMDisconnectEvent(this);
                        
            lock ( this.requestQueue )
            {
                this.disconnected = true;
                this.appSpace.TaskQueues[requestQueue].Enqueue(UDMRequest.ReconnectRequest);
            }
        }
        /// <summary>
        /// Only logs; nothing here restarts the worker.
        /// </summary>
        private void OnActiveWorkerFailureHandler(IActiveWorker worker, Exception ex)
        {
            log.Fatal("exception has been thrown at the UDM background worker thread", ex);
            log.Fatal("Abort execution, restart needed");
        }
        #endregion

        #region private constructors
        /// <summary>
        /// Derives the per-instance queue names, creates the three queues and hooks the response
        /// bucket before the chained constructor starts any worker, so no entry added by the
        /// workers goes unseen by newEntryEventHandler.
        /// </summary>
        private UDMClient(IAppSpace appSpace)
        {
            this.requestQueue = "UDMRequestQueue" + UDMClient.udmClientInstanceCounter;
            this.requestPendingAnswerQueue = "UDMRequestQueuePendingForAnswer" + UDMClient.udmClientInstanceCounter;
            this.pendingEventsQueue = "UDMEventQueue" + UDMClient.udmClientInstanceCounter;
            UDMClient.udmClientInstanceCounter++;
            this.appSpace = appSpace;
            this.appSpace.TaskQueues.CreateQueue(requestQueue);
            this.appSpace.TaskQueues.CreateQueue(requestPendingAnswerQueue);
            this.appSpace.TaskQueues.CreateQueue(pendingEventsQueue);
            this.appSpace.ResponseBucket.OnNewEntry += newEntryEventHandler;
        }
        #endregion

        #region internal constructors
        /// <summary>
        /// Starts the send, receive and event workers on the app space, all wired to this client's
        /// queues and disconnect handlers.
        /// </summary>
        internal UDMClient(IAppSpace appSpace, IUDMConnection udmConnection)
			: this(appSpace)
		{
			this.udmConnection = udmConnection;
            this.sendWorker = new UDMSendWorker(this.udmConnection, this.requestQueue, this.requestPendingAnswerQueue, OnDisconnectSituation, OnReconnectEventHandler);
            this.receiveWorker = new UDMReceiveWorker(this.udmConnection, this.requestPendingAnswerQueue, this.pendingEventsQueue, OnDisconnectSituation);
            this.eventWorker = new UDMEventWorker(this.pendingEventsQueue);
            this.appSpace.RunWorker(this.sendWorker);
            this.appSpace.RunWorker(this.receiveWorker);
            this.appSpace.RunWorker(this.eventWorker);
            this.appSpace.OnActiveWorkerFailure += OnActiveWorkerFailureHandler;
        }
        internal UDMClient(string server, int port)
            : this(new ApplicationSpace.AppSpace(), new TcpClientUDMConnection(server, port, UDMClient.InputBufferSize))
        {
        }
        /// <summary>
        /// Builds the queues without a connection or workers and hands back the request and
        /// pending-answer queue names, so the caller can feed and drain those queues itself;
        /// udmConnection stays null here, which Dispose allows for.
        /// </summary>
        internal UDMClient(out string requestQueueName, out string requestPendingAnswerQueueName)
            : this(new ApplicationSpace.AppSpace())
        {
            requestQueueName = this.requestQueue;
            requestPendingAnswerQueueName = this.requestPendingAnswerQueue;
        }
        #endregion

        #region internal properties
        internal IAppSpace AppSpace { get { return this.appSpace; } }
        internal bool Disconnected { get { return this.disconnected; } }
        #endregion

        #region internal methodes
        /// <summary>
        /// Returns a device instance for the category. It returns null when the client is still
        /// disconnected after waiting or when no answer arrives within LatencyTime. It throws
        /// PosControlException for an error answer or for any other kind of answer.
        /// </summary>
        internal UDMDeviceInstance createInstanceFor(string uposCategory)
        {
            // first to avoid a deadlock if there is still a reconnect request enqueued, we must first wait for the reconnect procedure
            int timeOut = ConfigurationManager.Configuration.ReconnectTimeout / 100;
            // Polls every 100 ms up to ReconnectTimeout/100 times, treating ReconnectTimeout as
            // milliseconds: 5000 gives 50 polls, about five seconds, and a value under 100 gives
            // no wait at all.
            while ( this.disconnected && timeOut > 0 ) 
            {
                timeOut--;
                Thread.Sleep(100);
            }
            // if we are still in a disconnect situation, simply return without trying to enqueue the createInstance request; there is nothing that we can do
            if (this.disconnected)
            {
                if (log.IsDebugEnabled)
                    log.DebugFormat("createInstanceFor returns null due to a disconnect situation");
                return null;
            }

            IUDMMethodCall createInstanceRequest = UDMRequest.createCreateInstanceRequest(uposCategory);
            // Enqueued directly rather than through send(), so this path does not take the
            // request-queue lock used there.
            this.appSpace.TaskQueues[requestQueue].Enqueue(createInstanceRequest);
            if (log.IsDebugEnabled)
                log.DebugFormat("create instance request has been enqueued for UPOS category {1}", createInstanceRequest.ToString(), uposCategory);
            ITask receivedTask;
            // Waits at most LatencyTime for the entry keyed by this request's correlation id; if
            // no UDMAnswer is taken, the method logs and returns null below.
            this.appSpace.ResponseBucket.TryTake(createInstanceRequest.CorrelationId, out receivedTask, ConfigurationManager.Configuration.LatencyTime);
            UDMAnswer udmAnswer = receivedTask as UDMAnswer;
            if (udmAnswer != null )
                if (udmAnswer.IsCreateOrReleaseInstanceAnswer)
                {
                    if (log.IsDebugEnabled)
                        log.DebugFormat("instance for category {0} created, instance number is {1}", uposCategory, udmAnswer.InstanceNumber);
                    // The new instance subscribes to this client's events and disconnect notice.
                    return new UDMDeviceInstance(udmAnswer.InstanceNumber, this);
                }
                else if (udmAnswer is UDMErrorAnswer)
                {
                    UDMErrorAnswer udmErrorAnswer = udmAnswer as UDMErrorAnswer;
                    log.ErrorFormat("createInstance: UDM error answer received with error code {0}: {1}", udmErrorAnswer.ErrorCode, udmErrorAnswer.ErrorDescription);
                    Microsoft.PointOfService.PosControlException uposException = udmErrorAnswer.asPosControlException();
                    log.Error("createInstance will throw the following exception:", uposException);
                    throw uposException;
                }
                else
                {
                    Microsoft.PointOfService.PosControlException uposException = new Microsoft.PointOfService.PosControlException("unexpected answer received from UDM server", Microsoft.PointOfService.ErrorCode.NoService);
                    log.Error("createInstance: unexpected answer received, will throw the following exception:", uposException);
                    throw uposException;
                }
            else
            {
                log.FatalFormat("no answer received on creating instance for category {0}", uposCategory);
                return null;
            }
        }
        /// <summary>
        /// Best effort: the method is skipped entirely while disconnected, and an error answer, an
        /// unexpected answer or no answer within LatencyTime is only logged.
        /// </summary>
        internal void releaseInstance(UDMDeviceInstance deviceInstance)
        {
            if (this.disconnected)
            {
                if (log.IsDebugEnabled)
                    log.DebugFormat("release instance request not queued due to disconnect situation");
                return;
            }

            IUDMMethodCall releaseInstanceRequest = UDMRequest.createReleaseInstanceRequest(deviceInstance.InstanceNumber);
            this.appSpace.TaskQueues[this.requestQueue].Enqueue(releaseInstanceRequest);
            if (log.IsDebugEnabled)
                log.DebugFormat("release instance request '{0}' has been enqueued for instance {1}", releaseInstanceRequest.ToString(), deviceInstance.InstanceNumber);
            ITask receivedTask;
            this.appSpace.ResponseBucket.TryTake(releaseInstanceRequest.CorrelationId, out receivedTask, ConfigurationManager.Configuration.LatencyTime);
            UDMAnswer udmAnswer = receivedTask as UDMAnswer;
            if (udmAnswer != null)
                if (udmAnswer.IsCreateOrReleaseInstanceAnswer)
                {
                    if (log.IsDebugEnabled)
                        log.DebugFormat("instance {0} released; answer from UDM is {1}", deviceInstance.InstanceNumber, udmAnswer.ErrorCode);
                }
                else
                {
                    if (udmAnswer is UDMErrorAnswer)
                    {
                        UDMErrorAnswer udmErrorAnswer = udmAnswer as UDMErrorAnswer;
                        log.ErrorFormat("releaseInstance: UDM error answer received with error code {0}: {1}", udmErrorAnswer.ErrorCode, udmErrorAnswer.ErrorDescription);
                    } else
                        log.Error("releaseInstance: unexpected answer received");
                }
            else
                log.ErrorFormat("no answer received for releasing instance {0}", deviceInstance.InstanceNumber);
        }
        /// <summary>
        /// Either queues the request for the send worker or, while disconnected, puts a CLOSED
        /// error under its correlation id straight into the response bucket. In the second case a
        /// later receiveAnswerFor returns at once instead of waiting on a connection that is down.
        /// </summary>
        internal void send(UDMRequest request)
        {
            if (request == null)
            {
                ArgumentNullException exception = new ArgumentNullException("request", "null argument passed");
                log.Error("null argument passed", exception);
                throw exception;
            }

            // Same lock object as OnDisconnectSituation, so the flag check and the enqueue happen
            // as one step with respect to a disconnect.
            lock ( this.requestQueue )
            {
	            if ( this.disconnected )
	            {
		            this.appSpace.ResponseBucket.Add(UDMAnswer.createClosedError(request.CorrelationId));
		            if (log.IsDebugEnabled)
			            log.DebugFormat("UDM CLOSED error has been enqueued for request '{0}' due to disconnect situation", request.asUDMCmdLine());
		            return;
	            }
	            this.appSpace.TaskQueues[this.requestQueue].Enqueue(request);
	            if (log.IsDebugEnabled)
		            log.DebugFormat("UDM request '{0}' has been enqueued", request.asUDMCmdLine());
            }
        }
        /// <summary>
        /// Blocks with no timeout until an entry with the request's correlation id is in the
        /// response bucket. It relies on send() or the receive worker to put one there, either a
        /// real answer or a CLOSED error. It throws ApplicationException if what is taken is not an
        /// IUDMAnswer.
        /// </summary>
        internal IUDMAnswer receiveAnswerFor(UDMRequest methodCall)
        {
            if (methodCall == null)
            {
                ArgumentNullException exception = new ArgumentNullException("methodCall", "null argument passed");
                log.Error("null argument passed", exception);
                throw exception;
            }
            
            // a timeout of -1 means to wait indefinitely
            ITask receivedTask;
            this.appSpace.ResponseBucket.TryTake(methodCall.CorrelationId, out receivedTask, -1);
            IUDMAnswer udmAnswer = receivedTask as IUDMAnswer;
            if (udmAnswer != null)
            {
                if (log.IsDebugEnabled)
                    if (udmAnswer is UDMCallAnswer)
                    {
                        UDMCallAnswer callAnswer = udmAnswer as UDMCallAnswer;
                        log.DebugFormat("answer received for request '{0}'", methodCall.asUDMCmdLine());
                        // With more than one return argument only the count is logged; otherwise
                        // the single return value, if there is one, is logged.
                        if (callAnswer.ReturnArgumentsCount > 1)
                            log.DebugFormat("  answer has {0} return arguments", callAnswer.ReturnArgumentsCount);
                        else if (callAnswer.HasReturnValue)
                            log.DebugFormat("  answer return value is '{0}'", callAnswer.ReturnValueAsString);
                    } else
                        if (udmAnswer is UDMErrorAnswer)
                        {
                            UDMErrorAnswer udmErrorAnswer = udmAnswer as UDMErrorAnswer;
                            log.DebugFormat("error answer ({0},{1},'{2}') received for request '{3}'", udmAnswer.ErrorCode, udmErrorAnswer.ErrorCodeExtended, udmErrorAnswer.ErrorDescription, methodCall.asUDMCmdLine());
                        }
                return udmAnswer;
            }
            
            ApplicationException applicationException = new ApplicationException("no UDM answer received");
            log.Error("no UDM answer received", applicationException);
            throw applicationException;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Made idempotent by the disposed flag. It unhooks the bucket handler before disposing the
        /// app space, then disposes the connection when one was given.
        /// </summary>
        public void Dispose()
        {
            if ( !this.disposed )
			{
				lock ( this )
				{
					this.appSpace.ResponseBucket.OnNewEntry -= newEntryEventHandler;
					this.appSpace.Dispose();
					if ( this.udmConnection != null )
						this.udmConnection.Dispose();
					this.disposed = true;
                }
			}
        }

        #endregion
    }
}
