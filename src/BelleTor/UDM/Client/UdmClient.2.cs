using System;
using System.Text;
using System.Threading;
using ApplicationSpace.Contract;
using log4net;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    internal class UDMRequest: TaskBase, IUDMMethodCall
    {
        private readonly bool answerExpected;
        public bool AnswerExpected { get { return answerExpected; } }

        /// <summary>
        /// Shared sentinel that the send worker recognises by reference. The private constructor
        /// ensures no other instance can match it.
        /// </summary>
        internal static readonly UDMRequest ReconnectRequest = new UDMRequest();
        private readonly StringBuilder udmMessage = new StringBuilder();

        /// <summary>
        /// Only builds the sentinel. The text is never sent; it is a readable label for the command
        /// line.
        /// </summary>
        private UDMRequest()
        {
            this.answerExpected = false;
            this.udmMessage.Append("internal reconnect request");
        }

        internal static UDMRequest createCreateInstanceRequest(string uposCategory)
        {
            return new UDMRequest(uposCategory);
        }

        private UDMRequest(string uposCategory)
        {
            this.answerExpected = true;
            // Produces e.g. createInstance "POSPrinter". The category is quoted as given, without
            // escaping.
            this.udmMessage.Append("createInstance ").Append('\"').Append(uposCategory).Append('\"');
        }

        internal static UDMRequest createReleaseInstanceRequest(int udmInstanceNumber)
        {
            return new UDMRequest(udmInstanceNumber);
        }

        private UDMRequest(int udmInstanceNumber)
        {
            this.answerExpected = true;
            // Produces e.g. "3 dispose".
            this.udmMessage.Append(udmInstanceNumber).Append(" dispose");
        }

        internal static UDMRequest createMethodCallRequest(int udmInstanceNumber, string uposMethodName)
        {
            return new UDMRequest(udmInstanceNumber, uposMethodName);
        }

        private UDMRequest(int udmInstanceNumber, string uposMethodName)
        {
            this.answerExpected = true;
            // Produces e.g. "3 printNormal". The withArgument overloads then append arguments,
            // each preceded by a space.
            this.udmMessage.Append(udmInstanceNumber).Append(" ").Append(uposMethodName);
        }

        internal static UDMRequest createErrorResponseRequest(int udmInstanceNumber, int errorEventResponse)
        {
            return new UDMRequest(udmInstanceNumber, errorEventResponse);
        }

        /// <summary>
        /// The server sends no answer to an error event response, so it is not recorded as awaiting
        /// one.
        /// </summary>
        private UDMRequest(int udmInstanceNumber, int errorEventResponse)
        {
            this.answerExpected = false;
            this.udmMessage.Append(udmInstanceNumber).Append(" errorEventResponse ").Append(errorEventResponse);
        }

        public IUDMMethodCall withArgument(string argument)
        {
            this.udmMessage.Append(" ");
            this.udmMessage.Append(UDMRequest.encodeUDMString(argument));

            return this;
        }

        public IUDMMethodCall withArgument(int argument)
        {
            this.udmMessage.Append(" ");
            this.udmMessage.Append(argument);

            return this;
        }

        public IUDMMethodCall withArgument(bool argument)
        {
            this.udmMessage.Append(" ");
            this.udmMessage.Append(asUDMBoolean(argument));

            return this;
        }

        public IUDMMethodCall withArgument(long argument)
        {
            this.udmMessage.Append(" ");
            this.udmMessage.Append(argument);
            // The L suffix marks a long. For example, 5 becomes " 5L".
            this.udmMessage.Append("L");

            return this;
        }

        /// <summary>
        /// Every element is followed by a comma, including the last, so {true,false} becomes "
        /// true,false,". An empty array appends only the space.
        /// </summary>
        public IUDMMethodCall withArgument(bool[] argument)
        {
            this.udmMessage.Append(" ");
            for (int i = 0; i < argument.Length; i++)
            {
                this.udmMessage.Append(asUDMBoolean(argument[i]));
                this.udmMessage.Append(",");
            }

            return this;
        }

        public IUDMMethodCall withArgument(long[] argument)
        {
            this.udmMessage.Append(" ");
            for (int i = 0; i < argument.Length; i++)
            {
                this.udmMessage.Append(argument[i]);
                this.udmMessage.Append("L,");
            }

            return this;
        }

        public IUDMMethodCall withArgument(string[] argument)
        {
            this.udmMessage.Append(" ");
            for (int i = 0; i < argument.Length; i++)
            {
                this.udmMessage.Append(encodeUDMString(argument[i]));
                this.udmMessage.Append(",");
            }

            return this;
        }

        public IUDMMethodCall withArgument(int[] argument)
        {
            this.udmMessage.Append(" ");
            for (int i = 0; i < argument.Length; i++)
            {
                this.udmMessage.Append(argument[i]);
                this.udmMessage.Append(",");
            }

            return this;
        }

        /// <summary>
        /// Each byte becomes one char from 0 to 255, which encodeUDMString then encodes as UTF-8. A
        /// byte of 0x41 becomes "A", while 0xFF becomes U+00FF and is sent as "%C3%BF".
        /// </summary>
        public IUDMMethodCall withArgument(byte[] argument)
        {
            this.udmMessage.Append(" ");
            this.udmMessage.Append(encodeUDMString(asUDMString(argument)));

            return this;
        }

        internal String asUDMCmdLine()
        {
            return this.udmMessage.ToString();
        }

        private String asUDMBoolean(bool argument)
        {
            if (false == argument)
                return "false";

            return "true";
        }

        /// <summary>
        /// Quotes the UTF-8 form of the string and percent-escapes every byte below '0' (0x30) or
        /// from '|' (0x7C) upward, as two uppercase hex digits. For example, "a b" becomes "a%20b"
        /// and "é" becomes "%C3%A9". Embedded quotes (0x22) are escaped too, so the closing quote
        /// is unambiguous.
        /// </summary>
        internal static string encodeUDMString(string argument)
        {
            byte[] utf8String = Encoding.UTF8.GetBytes(argument);
            StringBuilder sb = new StringBuilder();
            sb.Append("\"");
            for (int i = 0; i < utf8String.Length; i++)
            {
                int unsignedCharAsInt = utf8String[i] & 0xFF;
                if (unsignedCharAsInt < '0' || unsignedCharAsInt >= '|')
                {
                    sb.Append("%");
                    String hexValue = Convert.ToString(unsignedCharAsInt, 16).ToUpper();
                    // Pads to two digits, so 0x0A gives "%0A" and not "%A".
                    if (hexValue.Length < 2)
                    {
                        sb.Append('0');
                    }
                    sb.Append(hexValue);

                }
                else 
                {
                    sb.Append((char)(unsignedCharAsInt));
                }

            }
            sb.Append("\"");
            return sb.ToString();
        }

        private string asUDMString(byte[] byteArray)
        {
            StringBuilder sb = new StringBuilder(byteArray.Length);
            for (int i = 0; i < byteArray.Length; i++)
            {
                sb.Append((char)(byteArray[i] & 0xFF));
            }
            return sb.ToString();
        }
    }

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
        private readonly object lockObject = new object();
        private UDMConnectionExceptionHandler disconnectedHandlers;
        /// <summary>
        /// Handler lists are changed under lockObject because subscribers may be added from other
        /// threads.
        /// </summary>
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
                    // Dequeues with a timeout so the loop rechecks State regularly and can stop
                    // while the queue is idle.
                    if (!host.TaskQueues[requestQueue].TryDequeue(out task, ConfigurationManager.Configuration.LatencyTime))
                    {
                        continue;
                    }

                    UDMRequest udmRequest = task as UDMRequest;
                    if (udmRequest == UDMRequest.ReconnectRequest)
                    {
                        // Waits until every sent request has been answered or removed before
                        // reconnecting, so no answer from the old connection is matched against
                        // requests on the new one.
                        while (host.TaskQueues[pendingAnswerRequestQueue].Count > 0)
                        {
                            Thread.Sleep(0);
                        }

                        // Retries until the connection reports it is connected, or the worker is
                        // stopped. A failed attempt is logged and retried at once.
                        do
                        {
                            try
                            {
                                if (log.IsInfoEnabled)
                                    log.Info("trying to reconnect to UDM server...");
                                udmConnection.reconnect();
                                if (log.IsInfoEnabled)
                                    log.Info("successfully reconnected to UDM server");
                                // Listeners are told only after reconnect() returned without
                                // throwing.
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
                    // A lost connection is handed to the disconnect listeners and the loop
                    // continues. Any other connection error ends the worker.
                    if (udmConnection.Disconnected)
                    {
                        log.Warn("Disconnected situation encountered - propagate it to top");
                        disconnectedHandlers(this, ex);
                    } else {
                        log.Error("UDM connection exception caught, but UDM is not disconnected - throw it");
                        throw ex;
                    }
                }
            }

            // Detaches the handlers added in the constructor once the worker leaves the running
            // state.
            disconnected -= onDisconnect;
            reconnected -= onReconnect;
        }

    }

}
