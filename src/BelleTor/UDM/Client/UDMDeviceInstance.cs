/*
 * Wraps one server-side instance number. It builds method-call requests, sends them through the
 * owning UDMClient and waits for their answers, and filters the client's event stream down to
 * events for its own number. Once the client reports a disconnect, the instance answers calls with
 * a CLOSED error locally and drops error responses; no code here resets that flag.
 */
using Microsoft.PointOfService;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    /// <summary>
    /// One server-side instance; it subscribes to all client events and raises those that carry
    /// its instance number.
    /// </summary>
    internal sealed class UDMDeviceInstance : IUDMDeviceInstance
    {
        private int instanceNumber;
        private UDMClient udmClient;
        private volatile bool disconnected;

        #region internal constructor
        internal UDMDeviceInstance(int instanceNumber, UDMClient udmClient)
        {
            this.instanceNumber = instanceNumber;
            this.udmClient = udmClient;
            this.udmClient.udmEventHandler += OnUDMEvent;
            this.udmClient.fireUDMDisconnectEvent += OnUDMDisconnectEvent;
        }
        #endregion

        #region internal members
        private void OnUDMEvent(UDMClient udmClient, UDMEvent udmEvent)
        {
            if (udmEvent.InstanceNumber == instanceNumber)
                raiseUDMEvent(udmEvent.PosEventArguments);
        }
        private void OnUDMDisconnectEvent(UDMClient udmClient)
        {
            this.disconnected = true;
        }
        internal int InstanceNumber { get { return instanceNumber; } }
        #endregion

        #region IUDMDeviceInstance Members

        /// <summary>
        /// Only builds the request for this instance; nothing is sent until call().
        /// </summary>
        IUDMMethodCall IUDMDeviceInstance.method(string uposMethodName)
        {
            return UDMRequest.createMethodCallRequest(instanceNumber, uposMethodName);
        }

        void IUDMDeviceInstance.sendErrorEventResponse( ErrorResponse errorEventResponse)
        {
            if (this.disconnected)
                return;
            udmClient.send(UDMRequest.createErrorResponseRequest(instanceNumber, (int)errorEventResponse));
        }
        /// <summary>
        /// send and receiveAnswerFor use the request's correlation id. If the client itself is
        /// disconnected, send stores a CLOSED error under that id, so the wait in receiveAnswerFor
        /// still ends.
        /// </summary>
        IUDMAnswer IUDMDeviceInstance.call(IUDMMethodCall methodCall)
        {
            if (this.disconnected)
            {
                return UDMAnswer.createClosedError(methodCall.CorrelationId);
            }
            udmClient.send(methodCall as UDMRequest);
            return udmClient.receiveAnswerFor(methodCall as UDMRequest);
        }
        #endregion

        public event UDMEventHandler UDMEvent;
        internal void raiseUDMEvent(PosEventArgs eventArgs)
        {
            if (this.UDMEvent != null)
                this.UDMEvent(this, eventArgs);
        }

        public bool Disconnected { get { return this.disconnected; } }
    }
}
