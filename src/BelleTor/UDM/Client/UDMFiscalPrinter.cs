using Microsoft.PointOfService;
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    /// <summary>
    /// The Microsoft POS for .NET service object for <see cref="FiscalPrinter"/>
    /// </summary>
    [ServiceObject(DeviceType.FiscalPrinter, "FiscalPrinterUDMAdapter", "Generic adapter class for FiscalPrinter category for accessing JavaPOS FiscalPrinter device service via UDM", 
        1, 12)]
    public class UDMFiscalPrinter : FiscalPrinter
    {
        /// <summary>
        /// Name of the configuration property whose value is passed to the remote open call as the
        /// Java device name.
        /// </summary>
        internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(UDMFiscalPrinter));
        /// <summary>
        /// Guards instance creation in Open and release in Close.
        /// </summary>
        private readonly Object creationLock = new Object();   // for synchronizing instance creation

        private IUDMDeviceInstanceFactory udmDeviceInstanceFactory;

        /// <summary>
        /// Written only inside creationLock, and once without the lock when Open fails; volatile
        /// lets readers check it without locking.
        /// </summary>
        private volatile bool connected = false;

        private IUDMDeviceInstance udmDevice;

        /// <summary>
        /// Check connection to UDM device
        /// </summary>
        /// <exception cref="PosControlException" >not connected</exception>
        void checkConnection() {

            // connected is volatile and is written under creationLock in Open and Close, so this
            // read sees the latest open or closed state without taking the lock.
            if (!connected) {

                // Calls made before Open or after Close fail with ErrorCode.Closed, as the POS for
                // .NET contract for a closed device requires.
                throw new PosControlException("service object not opened", ErrorCode.Closed);
            
            } else if (udmDevice.Disconnected) {
                
                // A dropped UDM link is also reported as Closed, but with Int32.MaxValue as the
                // extended code, so callers can tell it apart from a plain closed device.
                throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, Int32.MaxValue);            
            }
        }

        private void logGetProperty(string propertyName){
            if (log.IsDebugEnabled) {
                log.DebugFormat("FiscalPrinter.{0} getter called", propertyName);
            }
        }

        /// <summary>
        /// Returns its argument unchanged, so a getter can log and return in one expression.
        /// </summary>
        private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue){
            if (log.IsDebugEnabled) {
                log.DebugFormat("FiscalPrinter.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
            }
            return returnValue;
        }

        private void logSetProperty<PropertyType>(string propertyName, PropertyType value) {
            if (log.IsDebugEnabled) {
                log.DebugFormat("FiscalPrinter.{0} = {1} called", propertyName, UDMCommon.ToString(value));
            }
        }

        private void logSetPropertyReturn(string propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("FiscalPrinter.{0} setter returns", propertyName);
            }
        }

        /// <summary>
        /// Builds a comma-separated argument list only when debug logging is on, so normal calls do
        /// not pay for string formatting.
        /// </summary>
        private void logMethodCall(string methodName, params object [] argumentList) {
            if (log.IsDebugEnabled) {
                StringBuilder arguments = new StringBuilder();

                foreach (Object argument in argumentList) {
                    arguments.Append(string.Format("{0},", UDMCommon.ToString(argument)));
                }
                
                // Drops the trailing comma left by the loop; with no arguments the builder stays
                // empty and the log shows "()".
                if (arguments.Length > 0) {
                    arguments.Remove(arguments.Length - 1, 1);
                }

                log.DebugFormat("FiscalPrinter.{0}({1}) called", methodName, arguments.ToString());
            }
        }

        private void logMethodCallReturn(string methodName) {
            if (log.IsDebugEnabled) {
                log.DebugFormat("FiscalPrinter.{0}() returns", methodName);
            }
        }

        /// <summary>
        /// Works like logGetPropertyReturn, but for method results.
        /// </summary>
        private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue) {
            if (log.IsDebugEnabled) {
                log.DebugFormat("FiscalPrinter.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
            }
            return returnValue;
        }	
	
        #region events
        /// <summary>
        /// Event <see cref="DirectIOEvent"/> was fired
        /// </summary>
        public override event DirectIOEventHandler DirectIOEvent
        {
            // Synchronized locks this instance, so concurrent subscribe and unsubscribe calls
            // cannot lose a delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                directIOEvent += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                directIOEvent -= value;
            }
        }
        private DirectIOEventHandler directIOEvent;

        /// <summary>
        /// Event <see cref="ErrorEvent"/> was fired
        /// </summary>
        public override event DeviceErrorEventHandler ErrorEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                deviceErrorEvent += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                deviceErrorEvent -= value;
            }
        }
        private DeviceErrorEventHandler deviceErrorEvent;

        /// <summary>
        /// Event <see cref="OutputCompleteEvent"/> was fired
        /// </summary>
        public override event OutputCompleteEventHandler OutputCompleteEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                outputCompleteEvent += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                outputCompleteEvent -= value;
            }
        }
        private OutputCompleteEventHandler outputCompleteEvent;

        /// <summary>
        /// Event <see cref="StatusUpdateEvent"/> was fired
        /// </summary>
        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                statusUpdateEvent += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                statusUpdateEvent -= value;
            }
        }
        private StatusUpdateEventHandler statusUpdateEvent;

        /// <summary>
        /// Called for every event the UDM instance raises; the event type decides which handler
        /// list receives it. Events with no subscriber are dropped, not queued.
        /// </summary>
        void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("UDM event {0} for FiscalPrinter received", posEventArgs);
            }

            if (posEventArgs is DirectIOEventArgs)
            {
                // The delegate field is read twice without the lock; the Synchronized add and
                // remove accessors protect only changes to the list.
                if (directIOEvent != null)
                {
                    DirectIOEventArgs eventArgs = (DirectIOEventArgs)posEventArgs;

                    directIOEvent(this, eventArgs);

                    if (log.IsDebugEnabled)
                    {     
                        log.DebugFormat("DirectIO event with event number {0} has been fired", eventArgs.EventNumber);
                    }
                }
            }
            else if (posEventArgs is DeviceErrorEventArgs)
            {
                if (deviceErrorEvent != null)
                {
                    DeviceErrorEventArgs eventArgs = (DeviceErrorEventArgs)posEventArgs;

                    deviceErrorEvent(this, eventArgs);

                    if (log.IsDebugEnabled)
                    { 
                        log.DebugFormat("error event with error {0}/{1} has been fired", eventArgs.ErrorCode, eventArgs.ErrorCodeExtended);
                        log.DebugFormat("send back error event response {0}", eventArgs.ErrorResponse);
                    }

                    // The error response is sent back only when a handler exists, so the
                    // application's handler can change ErrorResponse before the remote service
                    // receives it.
                    udmDevice.sendErrorEventResponse(eventArgs.ErrorResponse);
                }
            }
            else if (posEventArgs is OutputCompleteEventArgs)
            {
                if (outputCompleteEvent != null)
                {
                    OutputCompleteEventArgs eventArgs = (OutputCompleteEventArgs)posEventArgs;

                    outputCompleteEvent(this, eventArgs);

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("OutputComplete event for output Id {0} has been fired", eventArgs.OutputId);
                    }
                }
            }
            else if (posEventArgs is StatusUpdateEventArgs)
            {
                if (statusUpdateEvent != null)
                {
                    StatusUpdateEventArgs eventArgs = (StatusUpdateEventArgs)posEventArgs;

                    statusUpdateEvent(this, eventArgs);

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("StatusUpdate event with status {0} has been fired", eventArgs.Status);
                    }
                }
            }
            else
            {
                // Event types the POS for .NET interface has no handler for are logged and
                // ignored.
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Unknown event received: {0}", posEventArgs);
                }
            }
        }

        #endregion


#region properties

        /// <summary>
        /// property getter <see cref="CapAdditionalHeader"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapAdditionalHeader
        {
            get
            {
                logGetProperty("CapAdditionalHeader");
                checkConnection();

                // Every getter follows the same pattern: call the remote getter, turn an error
                // answer into an exception, and cast the return value. Any failure, including a
                // wrong return type, is rethrown as a PosControlException.
                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapAdditionalHeader"));
                    UDMCommon.checkForError("CapAdditionalHeader", udmAnswer);

                    return logGetPropertyReturn("CapAdditionalHeader", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapAdditionalLines"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapAdditionalLines
        {
            get
            {
                logGetProperty("CapAdditionalLines");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapAdditionalLines"));
                    UDMCommon.checkForError("CapAdditionalLines", udmAnswer);

                    return logGetPropertyReturn("CapAdditionalLines", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapAdditionalTrailer"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapAdditionalTrailer
        {
            get
            {
                logGetProperty("CapAdditionalTrailer");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapAdditionalTrailer"));
                    UDMCommon.checkForError("CapAdditionalTrailer", udmAnswer);

                    return logGetPropertyReturn("CapAdditionalTrailer", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapAmountAdjustment"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapAmountAdjustment
        {
            get
            {
                logGetProperty("CapAmountAdjustment");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapAmountAdjustment"));
                    UDMCommon.checkForError("CapAmountAdjustment", udmAnswer);

                    return logGetPropertyReturn("CapAmountAdjustment", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapChangeDue"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapChangeDue
        {
            get
            {
                logGetProperty("CapChangeDue");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapChangeDue"));
                    UDMCommon.checkForError("CapChangeDue", udmAnswer);

                    return logGetPropertyReturn("CapChangeDue", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapCheckTotal"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapCheckTotal
        {
            get
            {
                logGetProperty("CapCheckTotal");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapCheckTotal"));
                    UDMCommon.checkForError("CapCheckTotal", udmAnswer);

                    return logGetPropertyReturn("CapCheckTotal", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapCompareFirmwareVersion"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapCompareFirmwareVersion
        {
            get
            {
                logGetProperty("CapCompareFirmwareVersion");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));
                    UDMCommon.checkForError("CapCompareFirmwareVersion", udmAnswer);

                    return logGetPropertyReturn("CapCompareFirmwareVersion", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapCoverSensor"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapCoverSensor
        {
            get
            {
                logGetProperty("CapCoverSensor");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapCoverSensor"));
                    UDMCommon.checkForError("CapCoverSensor", udmAnswer);

                    return logGetPropertyReturn("CapCoverSensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapDoubleWidth"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapDoubleWidth
        {
            get
            {
                logGetProperty("CapDoubleWidth");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapDoubleWidth"));
                    UDMCommon.checkForError("CapDoubleWidth", udmAnswer);

                    return logGetPropertyReturn("CapDoubleWidth", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapDuplicateReceipt"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapDuplicateReceipt
        {
            get
            {
                logGetProperty("CapDuplicateReceipt");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapDuplicateReceipt"));
                    UDMCommon.checkForError("CapDuplicateReceipt", udmAnswer);

                    return logGetPropertyReturn("CapDuplicateReceipt", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapEmptyReceiptIsVoidable"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapEmptyReceiptIsVoidable
        {
            get
            {
                logGetProperty("CapEmptyReceiptIsVoidable");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapEmptyReceiptIsVoidable"));
                    UDMCommon.checkForError("CapEmptyReceiptIsVoidable", udmAnswer);

                    return logGetPropertyReturn("CapEmptyReceiptIsVoidable", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapFiscalReceiptStation"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapFiscalReceiptStation
        {
            get
            {
                logGetProperty("CapFiscalReceiptStation");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapFiscalReceiptStation"));
                    UDMCommon.checkForError("CapFiscalReceiptStation", udmAnswer);

                    return logGetPropertyReturn("CapFiscalReceiptStation", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapFiscalReceiptType"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapFiscalReceiptType
        {
            get
            {
                logGetProperty("CapFiscalReceiptType");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapFiscalReceiptType"));
                    UDMCommon.checkForError("CapFiscalReceiptType", udmAnswer);

                    return logGetPropertyReturn("CapFiscalReceiptType", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapFixedOutput"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapFixedOutput
        {
            get
            {
                logGetProperty("CapFixedOutput");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapFixedOutput"));
                    UDMCommon.checkForError("CapFixedOutput", udmAnswer);

                    return logGetPropertyReturn("CapFixedOutput", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapHasVatTable"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapHasVatTable
        {
            get
            {
                logGetProperty("CapHasVatTable");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapHasVatTable"));
                    UDMCommon.checkForError("CapHasVatTable", udmAnswer);

                    return logGetPropertyReturn("CapHasVatTable", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapIndependentHeader"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapIndependentHeader
        {
            get
            {
                logGetProperty("CapIndependentHeader");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapIndependentHeader"));
                    UDMCommon.checkForError("CapIndependentHeader", udmAnswer);

                    return logGetPropertyReturn("CapIndependentHeader", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapItemList"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapItemList
        {
            get
            {
                logGetProperty("CapItemList");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapItemList"));
                    UDMCommon.checkForError("CapItemList", udmAnswer);

                    return logGetPropertyReturn("CapItemList", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapJrnEmptySensor"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapJrnEmptySensor
        {
            get
            {
                logGetProperty("CapJrnEmptySensor");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapJrnEmptySensor"));
                    UDMCommon.checkForError("CapJrnEmptySensor", udmAnswer);

                    return logGetPropertyReturn("CapJrnEmptySensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapJrnNearEndSensor"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapJrnNearEndSensor
        {
            get
            {
                logGetProperty("CapJrnNearEndSensor");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapJrnNearEndSensor"));
                    UDMCommon.checkForError("CapJrnNearEndSensor", udmAnswer);

                    return logGetPropertyReturn("CapJrnNearEndSensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapJrnPresent"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapJrnPresent
        {
            get
            {
                logGetProperty("CapJrnPresent");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapJrnPresent"));
                    UDMCommon.checkForError("CapJrnPresent", udmAnswer);

                    return logGetPropertyReturn("CapJrnPresent", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapMultiContractor"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapMultiContractor
        {
            get
            {
                logGetProperty("CapMultiContractor");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapMultiContractor"));
                    UDMCommon.checkForError("CapMultiContractor", udmAnswer);

                    return logGetPropertyReturn("CapMultiContractor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapNonFiscalMode"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapNonFiscalMode
        {
            get
            {
                logGetProperty("CapNonFiscalMode");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapNonFiscalMode"));
                    UDMCommon.checkForError("CapNonFiscalMode", udmAnswer);

                    return logGetPropertyReturn("CapNonFiscalMode", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapOnlyVoidLastItem"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapOnlyVoidLastItem
        {
            get
            {
                logGetProperty("CapOnlyVoidLastItem");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapOnlyVoidLastItem"));
                    UDMCommon.checkForError("CapOnlyVoidLastItem", udmAnswer);

                    return logGetPropertyReturn("CapOnlyVoidLastItem", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapOrderAdjustmentFirst"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapOrderAdjustmentFirst
        {
            get
            {
                logGetProperty("CapOrderAdjustmentFirst");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapOrderAdjustmentFirst"));
                    UDMCommon.checkForError("CapOrderAdjustmentFirst", udmAnswer);

                    return logGetPropertyReturn("CapOrderAdjustmentFirst", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapPackageAdjustment"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapPackageAdjustment
        {
            get
            {
                logGetProperty("CapPackageAdjustment");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapPackageAdjustment"));
                    UDMCommon.checkForError("CapPackageAdjustment", udmAnswer);

                    return logGetPropertyReturn("CapPackageAdjustment", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapPercentAdjustment"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapPercentAdjustment
        {
            get
            {
                logGetProperty("CapPercentAdjustment");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapPercentAdjustment"));
                    UDMCommon.checkForError("CapPercentAdjustment", udmAnswer);

                    return logGetPropertyReturn("CapPercentAdjustment", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapPositiveAdjustment"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapPositiveAdjustment
        {
            get
            {
                logGetProperty("CapPositiveAdjustment");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapPositiveAdjustment"));
                    UDMCommon.checkForError("CapPositiveAdjustment", udmAnswer);

                    return logGetPropertyReturn("CapPositiveAdjustment", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapPositiveSubtotalAdjustment"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapPositiveSubtotalAdjustment
        {
            get
            {
                logGetProperty("CapPositiveSubtotalAdjustment");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapPositiveSubtotalAdjustment"));
                    UDMCommon.checkForError("CapPositiveSubtotalAdjustment", udmAnswer);

                    return logGetPropertyReturn("CapPositiveSubtotalAdjustment", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapPostPreLine"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapPostPreLine
        {
            get
            {
                logGetProperty("CapPostPreLine");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapPostPreLine"));
                    UDMCommon.checkForError("CapPostPreLine", udmAnswer);

                    return logGetPropertyReturn("CapPostPreLine", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapPowerLossReport"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapPowerLossReport
        {
            get
            {
                logGetProperty("CapPowerLossReport");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapPowerLossReport"));
                    UDMCommon.checkForError("CapPowerLossReport", udmAnswer);

                    return logGetPropertyReturn("CapPowerLossReport", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapPowerReporting"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override PowerReporting CapPowerReporting
        {
            get
            {
                logGetProperty("CapPowerReporting");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapPowerReporting"));
                    UDMCommon.checkForError("CapPowerReporting", udmAnswer);

                    // Enum-valued properties travel as Int32 and are cast back here, so the
                    // numeric values must match on both sides.
                    return logGetPropertyReturn("CapPowerReporting", (PowerReporting)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapPredefinedPaymentLines"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapPredefinedPaymentLines
        {
            get
            {
                logGetProperty("CapPredefinedPaymentLines");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapPredefinedPaymentLines"));
                    UDMCommon.checkForError("CapPredefinedPaymentLines", udmAnswer);

                    return logGetPropertyReturn("CapPredefinedPaymentLines", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapRecEmptySensor"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapRecEmptySensor
        {
            get
            {
                logGetProperty("CapRecEmptySensor");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapRecEmptySensor"));
                    UDMCommon.checkForError("CapRecEmptySensor", udmAnswer);

                    return logGetPropertyReturn("CapRecEmptySensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapRecNearEndSensor"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapRecNearEndSensor
        {
            get
            {
                logGetProperty("CapRecNearEndSensor");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapRecNearEndSensor"));
                    UDMCommon.checkForError("CapRecNearEndSensor", udmAnswer);

                    return logGetPropertyReturn("CapRecNearEndSensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapRecPresent"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapRecPresent
        {
            get
            {
                logGetProperty("CapRecPresent");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapRecPresent"));
                    UDMCommon.checkForError("CapRecPresent", udmAnswer);

                    return logGetPropertyReturn("CapRecPresent", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapReceiptNotPaid"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapReceiptNotPaid
        {
            get
            {
                logGetProperty("CapReceiptNotPaid");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapReceiptNotPaid"));
                    UDMCommon.checkForError("CapReceiptNotPaid", udmAnswer);

                    return logGetPropertyReturn("CapReceiptNotPaid", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapRemainingFiscalMemory"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapRemainingFiscalMemory
        {
            get
            {
                logGetProperty("CapRemainingFiscalMemory");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapRemainingFiscalMemory"));
                    UDMCommon.checkForError("CapRemainingFiscalMemory", udmAnswer);

                    return logGetPropertyReturn("CapRemainingFiscalMemory", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapReservedWord"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapReservedWord
        {
            get
            {
                logGetProperty("CapReservedWord");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapReservedWord"));
                    UDMCommon.checkForError("CapReservedWord", udmAnswer);

                    return logGetPropertyReturn("CapReservedWord", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSetCurrency"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSetCurrency
        {
            get
            {
                logGetProperty("CapSetCurrency");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSetCurrency"));
                    UDMCommon.checkForError("CapSetCurrency", udmAnswer);

                    return logGetPropertyReturn("CapSetCurrency", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSetHeader"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSetHeader
        {
            get
            {
                logGetProperty("CapSetHeader");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSetHeader"));
                    UDMCommon.checkForError("CapSetHeader", udmAnswer);

                    return logGetPropertyReturn("CapSetHeader", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSetPosId"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSetPosId
        {
            get
            {
                logGetProperty("CapSetPosId");
                checkConnection();

                try {
                    // The remote getter uses the Java spelling POSID, which differs from the .NET
                    // property name; the log and error text use the .NET name.
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSetPOSID"));
                    UDMCommon.checkForError("CapSetPosId", udmAnswer);

                    return logGetPropertyReturn("CapSetPosId", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSetStoreFiscalId"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSetStoreFiscalId
        {
            get
            {
                logGetProperty("CapSetStoreFiscalId");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSetStoreFiscalID"));
                    UDMCommon.checkForError("CapSetStoreFiscalId", udmAnswer);

                    return logGetPropertyReturn("CapSetStoreFiscalId", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSetTrailer"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSetTrailer
        {
            get
            {
                logGetProperty("CapSetTrailer");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSetTrailer"));
                    UDMCommon.checkForError("CapSetTrailer", udmAnswer);

                    return logGetPropertyReturn("CapSetTrailer", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSetVatTable"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSetVatTable
        {
            get
            {
                logGetProperty("CapSetVatTable");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSetVatTable"));
                    UDMCommon.checkForError("CapSetVatTable", udmAnswer);

                    return logGetPropertyReturn("CapSetVatTable", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSlpEmptySensor"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSlpEmptySensor
        {
            get
            {
                logGetProperty("CapSlpEmptySensor");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSlpEmptySensor"));
                    UDMCommon.checkForError("CapSlpEmptySensor", udmAnswer);

                    return logGetPropertyReturn("CapSlpEmptySensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSlpFiscalDocument"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSlpFiscalDocument
        {
            get
            {
                logGetProperty("CapSlpFiscalDocument");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSlpFiscalDocument"));
                    UDMCommon.checkForError("CapSlpFiscalDocument", udmAnswer);

                    return logGetPropertyReturn("CapSlpFiscalDocument", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSlpFullSlip"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSlpFullSlip
        {
            get
            {
                logGetProperty("CapSlpFullSlip");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSlpFullSlip"));
                    UDMCommon.checkForError("CapSlpFullSlip", udmAnswer);

                    return logGetPropertyReturn("CapSlpFullSlip", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSlpNearEndSensor"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSlpNearEndSensor
        {
            get
            {
                logGetProperty("CapSlpNearEndSensor");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSlpNearEndSensor"));
                    UDMCommon.checkForError("CapSlpNearEndSensor", udmAnswer);

                    return logGetPropertyReturn("CapSlpNearEndSensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSlpPresent"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSlpPresent
        {
            get
            {
                logGetProperty("CapSlpPresent");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSlpPresent"));
                    UDMCommon.checkForError("CapSlpPresent", udmAnswer);

                    return logGetPropertyReturn("CapSlpPresent", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSlpValidation"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSlpValidation
        {
            get
            {
                logGetProperty("CapSlpValidation");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSlpValidation"));
                    UDMCommon.checkForError("CapSlpValidation", udmAnswer);

                    return logGetPropertyReturn("CapSlpValidation", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapStatisticsReporting"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapStatisticsReporting
        {
            get
            {
                logGetProperty("CapStatisticsReporting");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapStatisticsReporting"));
                    UDMCommon.checkForError("CapStatisticsReporting", udmAnswer);

                    return logGetPropertyReturn("CapStatisticsReporting", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSubAmountAdjustment"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSubAmountAdjustment
        {
            get
            {
                logGetProperty("CapSubAmountAdjustment");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSubAmountAdjustment"));
                    UDMCommon.checkForError("CapSubAmountAdjustment", udmAnswer);

                    return logGetPropertyReturn("CapSubAmountAdjustment", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSubPercentAdjustment"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSubPercentAdjustment
        {
            get
            {
                logGetProperty("CapSubPercentAdjustment");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSubPercentAdjustment"));
                    UDMCommon.checkForError("CapSubPercentAdjustment", udmAnswer);

                    return logGetPropertyReturn("CapSubPercentAdjustment", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapSubtotal"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapSubtotal
        {
            get
            {
                logGetProperty("CapSubtotal");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapSubtotal"));
                    UDMCommon.checkForError("CapSubtotal", udmAnswer);

                    return logGetPropertyReturn("CapSubtotal", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapTotalizerType"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapTotalizerType
        {
            get
            {
                logGetProperty("CapTotalizerType");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapTotalizerType"));
                    UDMCommon.checkForError("CapTotalizerType", udmAnswer);

                    return logGetPropertyReturn("CapTotalizerType", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapTrainingMode"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapTrainingMode
        {
            get
            {
                logGetProperty("CapTrainingMode");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapTrainingMode"));
                    UDMCommon.checkForError("CapTrainingMode", udmAnswer);

                    return logGetPropertyReturn("CapTrainingMode", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapUpdateFirmware"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapUpdateFirmware
        {
            get
            {
                logGetProperty("CapUpdateFirmware");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapUpdateFirmware"));
                    UDMCommon.checkForError("CapUpdateFirmware", udmAnswer);

                    return logGetPropertyReturn("CapUpdateFirmware", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapUpdateStatistics"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapUpdateStatistics
        {
            get
            {
                logGetProperty("CapUpdateStatistics");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapUpdateStatistics"));
                    UDMCommon.checkForError("CapUpdateStatistics", udmAnswer);

                    return logGetPropertyReturn("CapUpdateStatistics", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapValidateJournal"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapValidateJournal
        {
            get
            {
                logGetProperty("CapValidateJournal");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapValidateJournal"));
                    UDMCommon.checkForError("CapValidateJournal", udmAnswer);

                    return logGetPropertyReturn("CapValidateJournal", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CapXReport"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CapXReport
        {
            get
            {
                logGetProperty("CapXReport");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapXReport"));
                    UDMCommon.checkForError("CapXReport", udmAnswer);

                    return logGetPropertyReturn("CapXReport", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="ActualCurrency"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override FiscalCurrency ActualCurrency
        {
            get
            {
                logGetProperty("ActualCurrency");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getActualCurrency"));
                    UDMCommon.checkForError("ActualCurrency", udmAnswer);

                    return logGetPropertyReturn("ActualCurrency", (FiscalCurrency)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="AmountDecimalPlaces"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int AmountDecimalPlaces
        {
            get
            {
                logGetProperty("AmountDecimalPlaces");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getAmountDecimalPlaces"));
                    UDMCommon.checkForError("AmountDecimalPlaces", udmAnswer);

                    return logGetPropertyReturn("AmountDecimalPlaces", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CheckHealthText"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override string CheckHealthText
        {
            get
            {
                logGetProperty("CheckHealthText");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCheckHealthText"));
                    UDMCommon.checkForError("CheckHealthText", udmAnswer);

                    return logGetPropertyReturn("CheckHealthText", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="Claimed"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool Claimed
        {
            get
            {
                logGetProperty("Claimed");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getClaimed"));
                    UDMCommon.checkForError("Claimed", udmAnswer);

                    return logGetPropertyReturn("Claimed", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CountryCode"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override FiscalCountryCodes CountryCode
        {
            get
            {
                logGetProperty("CountryCode");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCountryCode"));
                    UDMCommon.checkForError("CountryCode", udmAnswer);

                    return logGetPropertyReturn("CountryCode", (FiscalCountryCodes)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="CoverOpen"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool CoverOpen
        {
            get
            {
                logGetProperty("CoverOpen");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCoverOpen"));
                    UDMCommon.checkForError("CoverOpen", udmAnswer);

                    return logGetPropertyReturn("CoverOpen", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="DayOpened"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool DayOpened
        {
            get
            {
                logGetProperty("DayOpened");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDayOpened"));
                    UDMCommon.checkForError("DayOpened", udmAnswer);

                    return logGetPropertyReturn("DayOpened", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="DescriptionLength"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int DescriptionLength
        {
            get
            {
                logGetProperty("DescriptionLength");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDescriptionLength"));
                    UDMCommon.checkForError("DescriptionLength", udmAnswer);

                    return logGetPropertyReturn("DescriptionLength", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="ServiceObjectDescription"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override string ServiceObjectDescription
        {
            get
            {
                logGetProperty("ServiceObjectDescription");
                checkConnection();

                try {
                    // ServiceObjectDescription maps to the remote device service description, and
                    // DeviceDescription and DeviceName map to the physical device properties.
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceServiceDescription"));
                    UDMCommon.checkForError("ServiceObjectDescription", udmAnswer);

                    return logGetPropertyReturn("ServiceObjectDescription", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="ServiceObjectVersion"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override Version ServiceObjectVersion
        {
            get
            {
                logGetProperty("ServiceObjectVersion");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceServiceVersion"));
                    UDMCommon.checkForError("ServiceObjectVersion", udmAnswer);

                    int version = ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>();

                    return logGetPropertyReturn("ServiceObjectVersion",
                        new Version(version / 1000000, (version % 1000000) / 1000, version % 1000));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="ErrorLevel"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override FiscalErrorLevel ErrorLevel
        {
            get
            {
                logGetProperty("ErrorLevel");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getErrorLevel"));
                    UDMCommon.checkForError("ErrorLevel", udmAnswer);

                    return logGetPropertyReturn("ErrorLevel", (FiscalErrorLevel)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="ErrorOutId"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int ErrorOutId
        {
            get
            {
                logGetProperty("ErrorOutId");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getErrorOutID"));
                    UDMCommon.checkForError("ErrorOutId", udmAnswer);

                    return logGetPropertyReturn("ErrorOutId", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="ErrorState"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override FiscalPrinterState ErrorState
        {
            get
            {
                logGetProperty("ErrorState");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getErrorState"));
                    UDMCommon.checkForError("ErrorState", udmAnswer);

                    return logGetPropertyReturn("ErrorState", (FiscalPrinterState)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="ErrorStation"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override FiscalPrinterStations ErrorStation
        {
            get
            {
                logGetProperty("ErrorStation");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getErrorStation"));
                    UDMCommon.checkForError("ErrorStation", udmAnswer);

                    return logGetPropertyReturn("ErrorStation", (FiscalPrinterStations)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="ErrorString"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override string ErrorString
        {
            get
            {
                logGetProperty("ErrorString");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getErrorString"));
                    UDMCommon.checkForError("ErrorString", udmAnswer);

                    return logGetPropertyReturn("ErrorString", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="JrnEmpty"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool JrnEmpty
        {
            get
            {
                logGetProperty("JrnEmpty");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getJrnEmpty"));
                    UDMCommon.checkForError("JrnEmpty", udmAnswer);

                    return logGetPropertyReturn("JrnEmpty", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="JrnNearEnd"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool JrnNearEnd
        {
            get
            {
                logGetProperty("JrnNearEnd");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getJrnNearEnd"));
                    UDMCommon.checkForError("JrnNearEnd", udmAnswer);

                    return logGetPropertyReturn("JrnNearEnd", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="MessageLength"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int MessageLength
        {
            get
            {
                logGetProperty("MessageLength");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getMessageLength"));
                    UDMCommon.checkForError("MessageLength", udmAnswer);

                    return logGetPropertyReturn("MessageLength", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="NumHeaderLines"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int NumHeaderLines
        {
            get
            {
                logGetProperty("NumHeaderLines");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getNumHeaderLines"));
                    UDMCommon.checkForError("NumHeaderLines", udmAnswer);

                    return logGetPropertyReturn("NumHeaderLines", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="NumTrailerLines"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int NumTrailerLines
        {
            get
            {
                logGetProperty("NumTrailerLines");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getNumTrailerLines"));
                    UDMCommon.checkForError("NumTrailerLines", udmAnswer);

                    return logGetPropertyReturn("NumTrailerLines", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="NumVatRates"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int NumVatRates
        {
            get
            {
                logGetProperty("NumVatRates");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getNumVatRates"));
                    UDMCommon.checkForError("NumVatRates", udmAnswer);

                    return logGetPropertyReturn("NumVatRates", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="OutputId"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int OutputId
        {
            get
            {
                logGetProperty("OutputId");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getOutputID"));
                    UDMCommon.checkForError("OutputId", udmAnswer);

                    return logGetPropertyReturn("OutputId", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="DeviceDescription"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override string DeviceDescription
        {
            get
            {
                logGetProperty("DeviceDescription");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPhysicalDeviceDescription"));
                    UDMCommon.checkForError("DeviceDescription", udmAnswer);

                    return logGetPropertyReturn("DeviceDescription", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="DeviceName"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override string DeviceName
        {
            get
            {
                logGetProperty("DeviceName");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPhysicalDeviceName"));
                    UDMCommon.checkForError("DeviceName", udmAnswer);

                    return logGetPropertyReturn("DeviceName", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="PowerState"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override PowerState PowerState
        {
            get
            {
                logGetProperty("PowerState");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPowerState"));
                    UDMCommon.checkForError("PowerState", udmAnswer);

                    return logGetPropertyReturn("PowerState", (PowerState)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="PredefinedPaymentLines"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override string[] PredefinedPaymentLines
        {
            get
            {
                logGetProperty("PredefinedPaymentLines");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPredefinedPaymentLines"));
                    UDMCommon.checkForError("PredefinedPaymentLines", udmAnswer);

                    // The remote side returns the lines as one comma-joined string. A line that
                    // contains a comma splits into two entries, and an empty string gives an array
                    // with one empty element.
                    string commaSeparatedLines = ((IUDMCallAnswer)udmAnswer).ReturnValue<String>();

                    return logGetPropertyReturn("PredefinedPaymentLines", commaSeparatedLines.Split(','));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="PrinterState"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override FiscalPrinterState PrinterState
        {
            get
            {
                logGetProperty("PrinterState");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPrinterState"));
                    UDMCommon.checkForError("PrinterState", udmAnswer);

                    return logGetPropertyReturn("PrinterState", (FiscalPrinterState)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="QuantityDecimalPlaces"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int QuantityDecimalPlaces
        {
            get
            {
                logGetProperty("QuantityDecimalPlaces");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getQuantityDecimalPlaces"));
                    UDMCommon.checkForError("QuantityDecimalPlaces", udmAnswer);

                    return logGetPropertyReturn("QuantityDecimalPlaces", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="QuantityLength"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int QuantityLength
        {
            get
            {
                logGetProperty("QuantityLength");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getQuantityLength"));
                    UDMCommon.checkForError("QuantityLength", udmAnswer);

                    return logGetPropertyReturn("QuantityLength", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="RecEmpty"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool RecEmpty
        {
            get
            {
                logGetProperty("RecEmpty");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getRecEmpty"));
                    UDMCommon.checkForError("RecEmpty", udmAnswer);

                    return logGetPropertyReturn("RecEmpty", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="RecNearEnd"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool RecNearEnd
        {
            get
            {
                logGetProperty("RecNearEnd");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getRecNearEnd"));
                    UDMCommon.checkForError("RecNearEnd", udmAnswer);

                    return logGetPropertyReturn("RecNearEnd", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="RemainingFiscalMemory"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override int RemainingFiscalMemory
        {
            get
            {
                logGetProperty("RemainingFiscalMemory");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getRemainingFiscalMemory"));
                    UDMCommon.checkForError("RemainingFiscalMemory", udmAnswer);

                    return logGetPropertyReturn("RemainingFiscalMemory", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="ReservedWord"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override string ReservedWord
        {
            get
            {
                logGetProperty("ReservedWord");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getReservedWord"));
                    UDMCommon.checkForError("ReservedWord", udmAnswer);

                    return logGetPropertyReturn("ReservedWord", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="SlpEmpty"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool SlpEmpty
        {
            get
            {
                logGetProperty("SlpEmpty");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getSlpEmpty"));
                    UDMCommon.checkForError("SlpEmpty", udmAnswer);

                    return logGetPropertyReturn("SlpEmpty", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="SlpNearEnd"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool SlpNearEnd
        {
            get
            {
                logGetProperty("SlpNearEnd");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getSlpNearEnd"));
                    UDMCommon.checkForError("SlpNearEnd", udmAnswer);

                    return logGetPropertyReturn("SlpNearEnd", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="State"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override ControlState State
        {
            get
            {
                logGetProperty("State");

                // State is the only getter that answers without throwing when the object is not
                // open: Closed before Open and after Close, so callers can poll it at any time.
                if (!connected) {
                    return ControlState.Closed;
                } else if (udmDevice.Disconnected) {
                    return ControlState.Idle;
                }
                // Both early returns above cover the failure cases, so this check passes here; it
                // keeps the same shape as the other getters.
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getState"));
                    UDMCommon.checkForError("State", udmAnswer);

                    return logGetPropertyReturn("State", (ControlState)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter <see cref="TrainingModeActive"/> for forwarding the property getter 
        /// call to the attached UDM device 
        /// </summary>
        public override bool TrainingModeActive
        {
            get
            {
                logGetProperty("TrainingModeActive");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getTrainingModeActive"));
                    UDMCommon.checkForError("TrainingModeActive", udmAnswer);

                    return logGetPropertyReturn("TrainingModeActive", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
        }

        /// <summary>
        /// property getter and setter <see cref="AdditionalHeader"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override string AdditionalHeader
        {
            get
            {
                logGetProperty("AdditionalHeader");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getAdditionalHeader"));
                    UDMCommon.checkForError("AdditionalHeader", udmAnswer);

                    return logGetPropertyReturn("AdditionalHeader", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                // Setters log the incoming value before the connection check, so calls made while
                // closed still show up in the log.
                logSetProperty<string>("AdditionalHeader", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("AdditionalHeader", udmDevice.call(udmDevice.method("setAdditionalHeader").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("AdditionalHeader");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="AdditionalTrailer"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override string AdditionalTrailer
        {
            get
            {
                logGetProperty("AdditionalTrailer");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getAdditionalTrailer"));
                    UDMCommon.checkForError("AdditionalTrailer", udmAnswer);

                    return logGetPropertyReturn("AdditionalTrailer", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<string>("AdditionalTrailer", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("AdditionalTrailer", udmDevice.call(udmDevice.method("setAdditionalTrailer").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("AdditionalTrailer");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="AsyncMode"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override bool AsyncMode
        {
            get
            {
                logGetProperty("AsyncMode");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getAsyncMode"));
                    UDMCommon.checkForError("AsyncMode", udmAnswer);

                    return logGetPropertyReturn("AsyncMode", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<bool>("AsyncMode", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("AsyncMode", udmDevice.call(udmDevice.method("setAsyncMode").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("AsyncMode");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="ChangeDue"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override string ChangeDue
        {
            get
            {
                logGetProperty("ChangeDue");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getChangeDue"));
                    UDMCommon.checkForError("ChangeDue", udmAnswer);

                    return logGetPropertyReturn("ChangeDue", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<string>("ChangeDue", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("ChangeDue", udmDevice.call(udmDevice.method("setChangeDue").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("ChangeDue");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="CheckTotal"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override bool CheckTotal
        {
            get
            {
                logGetProperty("CheckTotal");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCheckTotal"));
                    UDMCommon.checkForError("CheckTotal", udmAnswer);

                    return logGetPropertyReturn("CheckTotal", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<bool>("CheckTotal", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("CheckTotal", udmDevice.call(udmDevice.method("setCheckTotal").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("CheckTotal");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="ContractorId"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override FiscalContractorId ContractorId
        {
            get
            {
                logGetProperty("ContractorId");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getContractorId"));
                    UDMCommon.checkForError("ContractorId", udmAnswer);

                    return logGetPropertyReturn("ContractorId", (FiscalContractorId)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<FiscalContractorId>("ContractorId", value);
                checkConnection();

                try {
                    // Enum values are sent as their Int32 value.
                    UDMCommon.checkForError("ContractorId", udmDevice.call(udmDevice.method("setContractorId").withArgument((Int32)value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("ContractorId");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="DateType"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override FiscalDateType DateType
        {
            get
            {
                logGetProperty("DateType");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDateType"));
                    UDMCommon.checkForError("DateType", udmAnswer);

                    return logGetPropertyReturn("DateType", (FiscalDateType)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<FiscalDateType>("DateType", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("DateType", udmDevice.call(udmDevice.method("setDateType").withArgument((Int32)value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("DateType");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="DeviceEnabled"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override bool DeviceEnabled
        {
            get
            {
                logGetProperty("DeviceEnabled");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceEnabled"));
                    UDMCommon.checkForError("DeviceEnabled", udmAnswer);

                    return logGetPropertyReturn("DeviceEnabled", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<bool>("DeviceEnabled", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("DeviceEnabled", udmDevice.call(udmDevice.method("setDeviceEnabled").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("DeviceEnabled");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="DuplicateReceipt"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override bool DuplicateReceipt
        {
            get
            {
                logGetProperty("DuplicateReceipt");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDuplicateReceipt"));
                    UDMCommon.checkForError("DuplicateReceipt", udmAnswer);

                    return logGetPropertyReturn("DuplicateReceipt", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<bool>("DuplicateReceipt", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("DuplicateReceipt", udmDevice.call(udmDevice.method("setDuplicateReceipt").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("DuplicateReceipt");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="FiscalReceiptStation"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override FiscalReceiptStation FiscalReceiptStation
        {
            get
            {
                logGetProperty("FiscalReceiptStation");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getFiscalReceiptStation"));
                    UDMCommon.checkForError("FiscalReceiptStation", udmAnswer);

                    return logGetPropertyReturn("FiscalReceiptStation", (FiscalReceiptStation)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<FiscalReceiptStation>("FiscalReceiptStation", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("FiscalReceiptStation", udmDevice.call(udmDevice.method("setFiscalReceiptStation").withArgument((Int32)value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("FiscalReceiptStation");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="FiscalReceiptType"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override FiscalReceiptType FiscalReceiptType
        {
            get
            {
                logGetProperty("FiscalReceiptType");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getFiscalReceiptType"));
                    UDMCommon.checkForError("FiscalReceiptType", udmAnswer);

                    return logGetPropertyReturn("FiscalReceiptType", (FiscalReceiptType)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<FiscalReceiptType>("FiscalReceiptType", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("FiscalReceiptType", udmDevice.call(udmDevice.method("setFiscalReceiptType").withArgument((Int32)value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("FiscalReceiptType");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="FlagWhenIdle"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override bool FlagWhenIdle
        {
            get
            {
                logGetProperty("FlagWhenIdle");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getFlagWhenIdle"));
                    UDMCommon.checkForError("FlagWhenIdle", udmAnswer);

                    return logGetPropertyReturn("FlagWhenIdle", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<bool>("FlagWhenIdle", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("FlagWhenIdle", udmDevice.call(udmDevice.method("setFlagWhenIdle").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("FlagWhenIdle");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="FreezeEvents"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override bool FreezeEvents
        {
            get
            {
                logGetProperty("FreezeEvents");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getFreezeEvents"));
                    UDMCommon.checkForError("FreezeEvents", udmAnswer);

                    return logGetPropertyReturn("FreezeEvents", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<bool>("FreezeEvents", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("FreezeEvents", udmDevice.call(udmDevice.method("setFreezeEvents").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("FreezeEvents");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="MessageType"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override FiscalMessageType MessageType
        {
            get
            {
                logGetProperty("MessageType");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getMessageType"));
                    UDMCommon.checkForError("MessageType", udmAnswer);

                    return logGetPropertyReturn("MessageType", (FiscalMessageType)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<FiscalMessageType>("MessageType", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("MessageType", udmDevice.call(udmDevice.method("setMessageType").withArgument((Int32)value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("MessageType");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="PostLine"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override string PostLine
        {
            get
            {
                logGetProperty("PostLine");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPostLine"));
                    UDMCommon.checkForError("PostLine", udmAnswer);

                    return logGetPropertyReturn("PostLine", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<string>("PostLine", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("PostLine", udmDevice.call(udmDevice.method("setPostLine").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("PostLine");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="PowerNotify"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override PowerNotification PowerNotify
        {
            get
            {
                logGetProperty("PowerNotify");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPowerNotify"));
                    UDMCommon.checkForError("PowerNotify", udmAnswer);

                    return logGetPropertyReturn("PowerNotify", (PowerNotification)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<PowerNotification>("PowerNotify", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("PowerNotify", udmDevice.call(udmDevice.method("setPowerNotify").withArgument((Int32)value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("PowerNotify");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="PreLine"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override string PreLine
        {
            get
            {
                logGetProperty("PreLine");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPreLine"));
                    UDMCommon.checkForError("PreLine", udmAnswer);

                    return logGetPropertyReturn("PreLine", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<string>("PreLine", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("PreLine", udmDevice.call(udmDevice.method("setPreLine").withArgument(value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("PreLine");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="SlipSelection"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override FiscalSlipSelection SlipSelection
        {
            get
            {
                logGetProperty("SlipSelection");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getSlipSelection"));
                    UDMCommon.checkForError("SlipSelection", udmAnswer);

                    return logGetPropertyReturn("SlipSelection", (FiscalSlipSelection)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<FiscalSlipSelection>("SlipSelection", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("SlipSelection", udmDevice.call(udmDevice.method("setSlipSelection").withArgument((Int32)value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("SlipSelection");                
            }
        }

        /// <summary>
        /// property getter and setter <see cref="TotalizerType"/> for forwarding the property 
        /// getter and setter calls to the attached UDM device 
        /// </summary>
        public override FiscalTotalizerType TotalizerType
        {
            get
            {
                logGetProperty("TotalizerType");
                checkConnection();

                try {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getTotalizerType"));
                    UDMCommon.checkForError("TotalizerType", udmAnswer);

                    return logGetPropertyReturn("TotalizerType", (FiscalTotalizerType)(((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }                    
            }
            set
            {
                logSetProperty<FiscalTotalizerType>("TotalizerType", value);
                checkConnection();

                try {
                    UDMCommon.checkForError("TotalizerType", udmDevice.call(udmDevice.method("setTotalizerType").withArgument((Int32)value)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }    

                logSetPropertyReturn("TotalizerType");                
            }
        }

#endregion properties

#region methods

        /// <summary>
        /// method <see cref="BeginFiscalDocument"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="documentAmount"></param>
        public override void BeginFiscalDocument(int documentAmount)
        {
            logMethodCall("BeginFiscalDocument", documentAmount);

            // checkParams runs before the connection check, so invalid arguments are reported even
            // when the object is closed.
            UDMCommon.checkParams(documentAmount);
            checkConnection();

            try {
                UDMCommon.checkForError("BeginFiscalDocument", udmDevice.call(udmDevice.method("beginFiscalDocument").withArgument(documentAmount)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("BeginFiscalDocument");
        }

        /// <summary>
        /// method <see cref="BeginFiscalReceipt"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="printHeader"></param>
        public override void BeginFiscalReceipt(bool printHeader)
        {
            logMethodCall("BeginFiscalReceipt", printHeader);

            UDMCommon.checkParams(printHeader);
            checkConnection();

            try {
                UDMCommon.checkForError("BeginFiscalReceipt", udmDevice.call(udmDevice.method("beginFiscalReceipt").withArgument(printHeader)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("BeginFiscalReceipt");
        }

        /// <summary>
        /// method <see cref="BeginFixedOutput"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="station"></param>
        /// <param name="documentType"></param>
        public override void BeginFixedOutput(FiscalReceiptStation station, int documentType)
        {
            logMethodCall("BeginFixedOutput", station, documentType);

            UDMCommon.checkParams(station, documentType);
            checkConnection();

            try {
                UDMCommon.checkForError("BeginFixedOutput", udmDevice.call(udmDevice.method("beginFixedOutput")
                    .withArgument((Int32)station).withArgument(documentType)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("BeginFixedOutput");
        }

        /// <summary>
        /// method <see cref="BeginInsertion"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="timeout"></param>
        public override void BeginInsertion(int timeout)
        {
            logMethodCall("BeginInsertion", timeout);

            UDMCommon.checkParams(timeout);
            checkConnection();

            try {
                UDMCommon.checkForError("BeginInsertion", udmDevice.call(udmDevice.method("beginInsertion").withArgument(timeout)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("BeginInsertion");
        }

        /// <summary>
        /// method <see cref="BeginItemList"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="vatID"></param>
        public override void BeginItemList(int vatID)
        {
            logMethodCall("BeginItemList", vatID);

            UDMCommon.checkParams(vatID);
            checkConnection();

            try {
                UDMCommon.checkForError("BeginItemList", udmDevice.call(udmDevice.method("beginItemList").withArgument(vatID)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("BeginItemList");
        }

        /// <summary>
        /// method <see cref="BeginNonFiscal"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void BeginNonFiscal()
        {
            logMethodCall("BeginNonFiscal");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("BeginNonFiscal", udmDevice.call(udmDevice.method("beginNonFiscal")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("BeginNonFiscal");
        }

        /// <summary>
        /// method <see cref="BeginRemoval"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="timeout"></param>
        public override void BeginRemoval(int timeout)
        {
            logMethodCall("BeginRemoval", timeout);

            UDMCommon.checkParams(timeout);
            checkConnection();

            try {
                UDMCommon.checkForError("BeginRemoval", udmDevice.call(udmDevice.method("beginRemoval").withArgument(timeout)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("BeginRemoval");
        }

        /// <summary>
        /// method <see cref="BeginTraining"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void BeginTraining()
        {
            logMethodCall("BeginTraining");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("BeginTraining", udmDevice.call(udmDevice.method("beginTraining")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("BeginTraining");
        }

        /// <summary>
        /// method <see cref="CheckHealth"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="level"></param>
        /// <returns><see cref="CheckHealthText"/></returns>
        public override string CheckHealth(HealthCheckLevel level)
        {
            // Only the method name is logged here; the level is still forwarded to the remote
            // checkHealth.
            logMethodCall("CheckHealth");
            checkConnection();

            try {
                UDMCommon.checkForError("CheckHealth", udmDevice.call(udmDevice.method("checkHealth").withArgument((Int32)level)));

                // The result is read through the CheckHealthText getter, which makes a second
                // remote call and runs its own connection check.
                return logMethodCallReturnWithValue<string>("CheckHealth", CheckHealthText);
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="Claim"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="timeout"></param>
        public override void Claim(int timeout)
        {
            logMethodCall("Claim", timeout);

            UDMCommon.checkParams(timeout);
            checkConnection();

            try {
                UDMCommon.checkForError("Claim", udmDevice.call(udmDevice.method("claim").withArgument(timeout)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("Claim");
        }

        /// <summary>
        /// method <see cref="ClearError"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void ClearError()
        {
            logMethodCall("ClearError");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("ClearError", udmDevice.call(udmDevice.method("clearError")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("ClearError");
        }

        /// <summary>
        /// method <see cref="ClearOutput"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void ClearOutput()
        {
            logMethodCall("ClearOutput");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("ClearOutput", udmDevice.call(udmDevice.method("clearOutput")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("ClearOutput");
        }

        /// <summary>
        /// method <see cref="Close"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void Close()
        {
            logMethodCall("Close");

            // Close is sent to the remote service only while the link is up; on a dropped link the
            // remote call is skipped, but local cleanup still runs in finally.
            try {
                if (connected) {
                    if (!udmDevice.Disconnected) {
                        UDMCommon.checkForError("Close", udmDevice.call(udmDevice.method("close")));
                    }
                } else {
                    // Closing an object that was never opened is reported as Closed. The finally
                    // block still runs, but it does nothing because connected is false.
                    throw new PosControlException("service object not opened", ErrorCode.Closed);
                }
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            } finally {
                // This cleanup runs even when the remote close throws, so the event handler is
                // detached and the instance released no matter how the remote call ended.
                lock(creationLock) {
                    if (connected) {
                       // The handler is detached before the instance is released, so no UDM event
                       // reaches this object after it counts as closed.
                       udmDevice.UDMEvent -= onUDMEvent;
                       udmDeviceInstanceFactory.releaseInstance(udmDevice);

                       // connected is reset last, still inside the lock, so a concurrent Open
                       // cannot see connected as false while the old instance is still attached.
                       connected = false;
                   }
                }
            }

            logMethodCallReturn("Close");
        }

        /// <summary>
        /// method <see cref="CompareFirmwareVersion"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="firmwareFileName"></param>
        /// <returns></returns>
        public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
        {
            logMethodCall("CompareFirmwareVersion", firmwareFileName);

            UDMCommon.checkParams(firmwareFileName);
            checkConnection();

            try {
                // The one-element int array is the Java-style out-parameter; the service writes
                // the comparison result into element 0.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new int[1]));
                UDMCommon.checkForError("CompareFirmwareVersion", udmAnswer);

                IUDMCallAnswer udmCallAnswer = (IUDMCallAnswer)udmAnswer;
                // A reply with no return arguments is treated as a failure and logged before the
                // exception is thrown.
                if (udmCallAnswer.ReturnArgumentsCount < 1) {
                    string errorMessage = "the answer received from UDM server has less than 1 return argument";

                    log.Error("CompareFirmwareResult: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }

                // ReturnValue reads the out array from the reply, and element 0 is cast to
                // CompareFirmwareResult.
                return logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult)(udmCallAnswer.ReturnValue<int []>()[0]));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="DirectIO"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="command"></param>
        /// <param name="data"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override DirectIOData DirectIO(int command, int data, object obj)
        {
            // The command number is not passed to the log here; the remote call below still
            // receives it.
            logMethodCall("DirectIO", data, obj);

            int[] dataOut;
            object objOut;
            // Converts the .NET data and object pair into the int array and string or string array
            // that the Java directIO signature takes.
            UDMCommon.convertDirectIOArguments(data, obj, out dataOut, out objOut);
            checkConnection();

            try {
                IUDMAnswer udmAnswer;

                // Only string and string array objects can be sent; any other result from the
                // converter is reported as Failure.
                if (objOut is String) {
                    udmAnswer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(dataOut).withArgument((String)objOut));
                } else if (objOut is String []) {
                    udmAnswer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(dataOut).withArgument((String [])objOut));
                } else {
                    throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type"
                        , ErrorCode.Failure);
                }

                UDMCommon.checkForError("DirectIO", udmAnswer);

                IUDMCallAnswer udmCallAnswer = (IUDMCallAnswer)udmAnswer;
                // Two return arguments carry the updated data array and the updated string array;
                // with one, only the data array came back.
                if (udmCallAnswer.ReturnArgumentsCount == 2) {
                    return logMethodCallReturnWithValue("DirectIO"
                        , UDMCommon.convertToDirectIOData(udmCallAnswer.ReturnArgument<int []>(1), udmCallAnswer.ReturnArgument<string []>(2)));
                } else if (udmCallAnswer.ReturnArgumentsCount == 1) {
                    return logMethodCallReturnWithValue("DirectIO"
                        , UDMCommon.convertToDirectIOData(udmCallAnswer.ReturnArgument<int []>(1)));
                } else {
                    string errorMessage = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";

                    log.Error("DirectIO: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="EndFiscalDocument"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void EndFiscalDocument()
        {
            logMethodCall("EndFiscalDocument");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("EndFiscalDocument", udmDevice.call(udmDevice.method("endFiscalDocument")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("EndFiscalDocument");
        }

        /// <summary>
        /// method <see cref="EndFiscalReceipt"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="printHeader"></param>
        public override void EndFiscalReceipt(bool printHeader)
        {
            logMethodCall("EndFiscalReceipt", printHeader);

            UDMCommon.checkParams(printHeader);
            checkConnection();

            try {
                UDMCommon.checkForError("EndFiscalReceipt", udmDevice.call(udmDevice.method("endFiscalReceipt").withArgument(printHeader)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("EndFiscalReceipt");
        }

        /// <summary>
        /// method <see cref="EndFixedOutput"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void EndFixedOutput()
        {
            logMethodCall("EndFixedOutput");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("EndFixedOutput", udmDevice.call(udmDevice.method("endFixedOutput")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("EndFixedOutput");
        }

        /// <summary>
        /// method <see cref="EndInsertion"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void EndInsertion()
        {
            logMethodCall("EndInsertion");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("EndInsertion", udmDevice.call(udmDevice.method("endInsertion")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("EndInsertion");
        }

        /// <summary>
        /// method <see cref="EndItemList"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void EndItemList()
        {
            logMethodCall("EndItemList");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("EndItemList", udmDevice.call(udmDevice.method("endItemList")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("EndItemList");
        }

        /// <summary>
        /// method <see cref="EndNonFiscal"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void EndNonFiscal()
        {
            logMethodCall("EndNonFiscal");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("EndNonFiscal", udmDevice.call(udmDevice.method("endNonFiscal")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("EndNonFiscal");
        }

        /// <summary>
        /// method <see cref="EndRemoval"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void EndRemoval()
        {
            logMethodCall("EndRemoval");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("EndRemoval", udmDevice.call(udmDevice.method("endRemoval")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("EndRemoval");
        }

        /// <summary>
        /// method <see cref="EndTraining"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void EndTraining()
        {
            logMethodCall("EndTraining");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("EndTraining", udmDevice.call(udmDevice.method("endTraining")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("EndTraining");
        }

        /// <summary>
        /// method <see cref="GetData"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="optArgs"></param>
        /// <returns></returns>
        public override FiscalDataItem GetData(FiscalData dataItem, int optArgs)
        {
            logMethodCall("GetData", dataItem, optArgs);
            checkConnection();

            try {
                // optArgs is wrapped in a one-element array as the Java signature expects; the
                // dummy string array is the out-parameter for the result.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getData").withArgument((Int32)dataItem)
                    .withArgument(new Int32[1] { optArgs }).withArgument(UDMCommon.dummyStringArray));
                UDMCommon.checkForError("GetData", udmAnswer);

                return logMethodCallReturnWithValue("GetData",
                    UDMCommon.convertToFiscalDataItem((IUDMCallAnswer) udmAnswer));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="GetDate"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <returns></returns>
        public override DateTime GetDate()
        {
            logMethodCall("GetDate");
            checkConnection();

            try {
                // The dummy string array receives the date string that the converter turns into a
                // DateTime.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDate").withArgument(UDMCommon.dummyStringArray));
                UDMCommon.checkForError("GetDate", udmAnswer);

                return logMethodCallReturnWithValue("GetDate"
                    , UDMCommon.convertToDateTime((IUDMCallAnswer) udmAnswer));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="GetTotalizer"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="vatId"></param>
        /// <param name="totalizer"></param>
        /// <returns></returns>
        public override String GetTotalizer(int vatId, FiscalTotalizer totalizer)
        {
            logMethodCall("GetTotalizer", vatId, totalizer);
            checkConnection();

            try {
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getTotalizer")
                    .withArgument(vatId).withArgument((Int32)totalizer).withArgument(UDMCommon.dummyStringArray));
                UDMCommon.checkForError("GetTotalizer", udmAnswer);

                IUDMCallAnswer udmCallAnswer = (IUDMCallAnswer) udmAnswer;
                if (udmCallAnswer.ReturnArgumentsCount < 1) {
                    string errorMessage = "the answer received from UDM server has less than 1 return argument";

                    log.Error("GetTotalizer: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }

                // Return argument 1 is the totalizer string out-array, and its first element holds
                // the value.
                return logMethodCallReturnWithValue("GetTotalizer", udmCallAnswer.ReturnArgument<string []>(1)[0]);
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="GetVatEntry"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="vatID"></param>
        /// <param name="optArgs"></param>
        /// <returns></returns>
        public override Int32 GetVatEntry(int vatID, int optArgs)
        {
            logMethodCall("GetVatEntry", vatID, optArgs);

            UDMCommon.checkParams(vatID, optArgs);
            checkConnection();

            try {
                // The dummy int array is the out-parameter that receives the VAT rate.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getVatEntry").withArgument(vatID).withArgument(optArgs).withArgument(UDMCommon.dummyIntArray));
                UDMCommon.checkForError("GetVatEntry", udmAnswer);

                IUDMCallAnswer udmCallAnswer = (IUDMCallAnswer) udmAnswer;
                if (udmCallAnswer.ReturnArgumentsCount < 1) {
                    string errorMessage = "the answer received from UDM server has less than 1 return argument";

                    log.Error("GetVatEntry: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }

                // Element 0 of the returned int array holds the VAT entry.
                return logMethodCallReturnWithValue("GetVatEntry", udmCallAnswer.ReturnArgument<Int32 []>(1)[0]);
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="Open"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void Open()
        {
            logMethodCall("Open");

            try {
                // Open and the cleanup in Close both take creationLock, so creating the device
                // instance and releasing it cannot interleave, and connected changes together with
                // udmDevice.
                lock(creationLock) {
                    // A second Open is refused only while the previous instance is still
                    // connected; after the UDM server drops, Open may run again and replaces
                    // udmDevice with a new instance.
                    if (connected && !udmDevice.Disconnected) {
                        throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
                    }
                    // A new factory is built on every Open, and Close releases the instance
                    // through the factory stored here, so both calls use the same factory.
                    udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    udmDevice = udmDeviceInstanceFactory.createInstance("FiscalPrinter");
      
                    // The factory signals failure with null rather than an exception, and that
                    // case is reported as NoService.
                    if (udmDevice == null) {
                        string errorMessage = "UDM device instance for category 'FiscalPrinter' could not be created";

                        log.Error(errorMessage);
                        throw new PosControlException(errorMessage, ErrorCode.NoService); 
                    }

                    // establish event handling
                    udmDevice.UDMEvent += onUDMEvent;
                    // connected becomes true only after the event handler is attached, so
                    // checkConnection never lets a call through to an instance whose events are
                    // not wired.
                    connected = true;
                }
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }

            // The remote open runs outside the lock, so a slow server does not block other threads
            // waiting on creationLock; by this point connected is already true.
            try {
                // The logical device name that the Java service opens comes from the POS for .NET
                // configuration property named by JAVA_OPENNAME_CONF_PROPERTY.
                string javaPOSOpenName = base.GetConfigurationProperty(JAVA_OPENNAME_CONF_PROPERTY);
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("open").withArgument(javaPOSOpenName));
                UDMCommon.checkForError("Open", udmAnswer);
            } catch (Exception e) {
                // If the remote open fails, the instance is handed back to the factory and
                // connected is reset, so the next Open starts from a clean state.
                if (connected && udmDeviceInstanceFactory != null && udmDevice != null) {
                    udmDevice.UDMEvent -= onUDMEvent;
                    udmDeviceInstanceFactory.releaseInstance(udmDevice);
                    connected = false;
                }

                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("Open");
        }

        /// <summary>
        /// method <see cref="PrintDuplicateReceipt"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void PrintDuplicateReceipt()
        {
            logMethodCall("PrintDuplicateReceipt");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("PrintDuplicateReceipt", udmDevice.call(udmDevice.method("printDuplicateReceipt")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintDuplicateReceipt");
        }

        /// <summary>
        /// method <see cref="PrintFiscalDocumentLine"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="documentLine"></param>
        public override void PrintFiscalDocumentLine(string documentLine)
        {
            logMethodCall("PrintFiscalDocumentLine", documentLine);

            UDMCommon.checkParams(documentLine);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintFiscalDocumentLine", udmDevice.call(udmDevice.method("printFiscalDocumentLine").withArgument(documentLine)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintFiscalDocumentLine");
        }

        /// <summary>
        /// method <see cref="PrintFixedOutput"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="lineNumber"></param>
        /// <param name="data"></param>
        public override void PrintFixedOutput(int documentType, int lineNumber, string data)
        {
            logMethodCall("PrintFixedOutput", documentType, lineNumber, data);

            UDMCommon.checkParams(documentType, lineNumber, data);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintFixedOutput", udmDevice.call(udmDevice.method("printFixedOutput").withArgument(documentType)
                    .withArgument(lineNumber).withArgument(data)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintFixedOutput");
        }

        /// <summary>
        /// method <see cref="PrintNormal"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="station"></param>
        /// <param name="data"></param>
        public override void PrintNormal(FiscalPrinterStations station, string data)
        {
            logMethodCall("PrintNormal", station, data);

            UDMCommon.checkParams(station, data);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintNormal", udmDevice.call(udmDevice.method("printNormal").withArgument((Int32)station).withArgument(data)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintNormal");
        }

        /// <summary>
        /// method <see cref="PrintPeriodicTotalsReport"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="date1"></param>
        /// <param name="date2"></param>
        public override void PrintPeriodicTotalsReport(DateTime date1, DateTime date2)
        {
            logMethodCall("PrintPeriodicTotalsReport", date1, date2);

            UDMCommon.checkParams(date1, date2);
            checkConnection();

            try {
                // Dates are sent as strings in the UPOS date format, not as DateTime values.
                UDMCommon.checkForError("PrintPeriodicTotalsReport", udmDevice.call(udmDevice.method("printPeriodicTotalsReport")
                    .withArgument(UDMCommon.convertDateTimeToUPOSString(date1)).withArgument(UDMCommon.convertDateTimeToUPOSString(date2))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintPeriodicTotalsReport");
        }

        /// <summary>
        /// method <see cref="PrintPowerLossReport"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void PrintPowerLossReport()
        {
            logMethodCall("PrintPowerLossReport");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("PrintPowerLossReport", udmDevice.call(udmDevice.method("printPowerLossReport")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintPowerLossReport");
        }

        /// <summary>
        /// method <see cref="PrintRecCash"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="amount"></param>
        public override void PrintRecCash(decimal amount)
        {
            logMethodCall("PrintRecCash", amount);

            UDMCommon.checkParams(amount);
            checkConnection();

            try {
                // Decimal amounts are converted to the UPOS currency representation before
                // sending; every price, amount and tax argument below goes through the same
                // conversion.
                UDMCommon.checkForError("PrintRecCash", udmDevice.call(udmDevice.method("printRecCash").withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecCash");
        }

        /// <summary>
        /// method <see cref="PrintRecItem"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="description"></param>
        /// <param name="price"></param>
        /// <param name="quantity"></param>
        /// <param name="vatInfo"></param>
        /// <param name="unitPrice"></param>
        /// <param name="unitName"></param>
        public override void PrintRecItem(string description, decimal price, int quantity, int vatInfo, decimal unitPrice, string unitName)
        {
            logMethodCall("PrintRecItem", description, price, quantity, vatInfo, unitPrice, unitName);

            UDMCommon.checkParams(description, price, quantity, vatInfo, unitPrice, unitName);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecItem", udmDevice.call(udmDevice.method("printRecItem").withArgument(description)
                    .withArgument(UDMCommon.convertDecimalToUPOSCurrency(price)).withArgument(quantity).withArgument(vatInfo)
                    .withArgument(UDMCommon.convertDecimalToUPOSCurrency(unitPrice)).withArgument(unitName)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecItem");
        }

        /// <summary>
        /// method <see cref="PrintRecItemAdjustment"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="adjustmentType"></param>
        /// <param name="description"></param>
        /// <param name="amount"></param>
        /// <param name="vatInfo"></param>
        public override void PrintRecItemAdjustment(FiscalAdjustment adjustmentType, string description, decimal amount, int vatInfo)
        {
            logMethodCall("PrintRecItemAdjustment", adjustmentType, description, amount, vatInfo);

            UDMCommon.checkParams(adjustmentType, description, amount, vatInfo);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecItemAdjustment", udmDevice.call(udmDevice.method("printRecItemAdjustment")
                    .withArgument((Int32)adjustmentType).withArgument(description).withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount)).withArgument(vatInfo)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecItemAdjustment");
        }

        /// <summary>
        /// method <see cref="PrintRecItemAdjustmentVoid"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="adjustmentType"></param>
        /// <param name="description"></param>
        /// <param name="amount"></param>
        /// <param name="vatInfo"></param>
        public override void PrintRecItemAdjustmentVoid(FiscalAdjustment adjustmentType, string description, decimal amount, int vatInfo)
        {
            logMethodCall("PrintRecItemAdjustmentVoid", adjustmentType, description, amount, vatInfo);

            UDMCommon.checkParams(adjustmentType, description, amount, vatInfo);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecItemAdjustmentVoid", udmDevice.call(udmDevice.method("printRecItemAdjustmentVoid")
                    .withArgument((Int32)adjustmentType).withArgument(description).withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount)).withArgument(vatInfo)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecItemAdjustmentVoid");
        }

        /// <summary>
        /// method <see cref="PrintRecItemFuel"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="description"></param>
        /// <param name="price"></param>
        /// <param name="quantity"></param>
        /// <param name="vatInfo"></param>
        /// <param name="unitPrice"></param>
        /// <param name="unitName"></param>
        /// <param name="specialTax"></param>
        /// <param name="specialTaxName"></param>
        public override void PrintRecItemFuel(string description, decimal price, int quantity, int vatInfo, decimal unitPrice, string unitName, decimal specialTax, string specialTaxName)
        {
            logMethodCall("PrintRecItemFuel", description, price, quantity, vatInfo, unitPrice, unitName, specialTax, specialTaxName);

            UDMCommon.checkParams(description, price, quantity, vatInfo, unitPrice, unitName, specialTax, specialTaxName);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecItemFuel", udmDevice.call(udmDevice.method("printRecItemFuel")
                    .withArgument(description).withArgument(UDMCommon.convertDecimalToUPOSCurrency(price)).withArgument(quantity).withArgument(vatInfo)
                    .withArgument(UDMCommon.convertDecimalToUPOSCurrency(unitPrice)).withArgument(unitName)
                    .withArgument(UDMCommon.convertDecimalToUPOSCurrency(specialTax)).withArgument(specialTaxName)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecItemFuel");
        }

        /// <summary>
        /// method <see cref="PrintRecItemFuelVoid"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="description"></param>
        /// <param name="price"></param>
        /// <param name="vatInfo"></param>
        /// <param name="specialTax"></param>
        public override void PrintRecItemFuelVoid(string description, decimal price, int vatInfo, decimal specialTax)
        {
            logMethodCall("PrintRecItemFuelVoid", description, price, vatInfo, specialTax);

            UDMCommon.checkParams(description, price, vatInfo, specialTax);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecItemFuelVoid", udmDevice.call(udmDevice.method("printRecItemFuelVoid")
                    .withArgument(description).withArgument(UDMCommon.convertDecimalToUPOSCurrency(price)).withArgument(vatInfo)
                    .withArgument(UDMCommon.convertDecimalToUPOSCurrency(specialTax))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecItemFuelVoid");
        }

        /// <summary>
        /// method <see cref="PrintRecItemRefund"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="description"></param>
        /// <param name="amount"></param>
        /// <param name="quantity"></param>
        /// <param name="vatInfo"></param>
        /// <param name="unitAmount"></param>
        /// <param name="unitName"></param>
        public override void PrintRecItemRefund(string description, decimal amount, int quantity, int vatInfo, decimal unitAmount, string unitName)
        {
            logMethodCall("PrintRecItemRefund", description, amount, quantity, vatInfo, unitAmount, unitName);

            UDMCommon.checkParams(description, amount, quantity, vatInfo, unitAmount, unitName);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecItemRefund", udmDevice.call(udmDevice.method("printRecItemRefund")
                    .withArgument(description).withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount)).withArgument(quantity).withArgument(vatInfo)
                    .withArgument(UDMCommon.convertDecimalToUPOSCurrency(unitAmount)).withArgument(unitName)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecItemRefund");
        }

        /// <summary>
        /// method <see cref="PrintRecItemRefundVoid"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="description"></param>
        /// <param name="amount"></param>
        /// <param name="quantity"></param>
        /// <param name="vatInfo"></param>
        /// <param name="unitAmount"></param>
        /// <param name="unitName"></param>
        public override void PrintRecItemRefundVoid(string description, decimal amount, int quantity, int vatInfo, decimal unitAmount, string unitName)
        {
            logMethodCall("PrintRecItemRefundVoid", description, amount, quantity, vatInfo, unitAmount, unitName);

            UDMCommon.checkParams(description, amount, quantity, vatInfo, unitAmount, unitName);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecItemRefundVoid", udmDevice.call(udmDevice.method("printRecItemRefundVoid")
                    .withArgument(description).withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount)).withArgument(quantity).withArgument(vatInfo)
                    .withArgument(UDMCommon.convertDecimalToUPOSCurrency(unitAmount)).withArgument(unitName)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecItemRefundVoid");
        }

        /// <summary>
        /// method <see cref="PrintRecItemVoid"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="description"></param>
        /// <param name="price"></param>
        /// <param name="quantity"></param>
        /// <param name="vatInfo"></param>
        /// <param name="unitPrice"></param>
        /// <param name="unitName"></param>
        public override void PrintRecItemVoid(string description, decimal price, int quantity, int vatInfo, decimal unitPrice, string unitName)
        {
            logMethodCall("PrintRecItemVoid", description, price, quantity, vatInfo, unitPrice, unitName);

            UDMCommon.checkParams(description, price, quantity, vatInfo, unitPrice, unitName);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecItemVoid", udmDevice.call(udmDevice.method("printRecItemVoid").withArgument(description)
                    .withArgument(UDMCommon.convertDecimalToUPOSCurrency(price)).withArgument(quantity).withArgument(vatInfo)
                    .withArgument(UDMCommon.convertDecimalToUPOSCurrency(unitPrice)).withArgument(unitName)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecItemVoid");
        }

        /// <summary>
        /// method <see cref="PrintRecMessage"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="message"></param>
        public override void PrintRecMessage(string message)
        {
            logMethodCall("PrintRecMessage", message);

            UDMCommon.checkParams(message);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecMessage", udmDevice.call(udmDevice.method("printRecMessage").withArgument(message)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecMessage");
        }

        /// <summary>
        /// method <see cref="PrintRecNotPaid"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="description"></param>
        /// <param name="amount"></param>
        public override void PrintRecNotPaid(string description, decimal amount)
        {
            logMethodCall("PrintRecNotPaid", description, amount);

            UDMCommon.checkParams(description, amount);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecNotPaid", udmDevice.call(udmDevice.method("printRecNotPaid")
                    .withArgument(description).withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecNotPaid");
        }

        /// <summary>
        /// method <see cref="PrintRecPackageAdjustVoid"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="adjustmentType"></param>
        /// <param name="vatAdjustment"></param>
        public override void PrintRecPackageAdjustVoid(FiscalAdjustmentType adjustmentType, IEnumerable<VatInfo> vatAdjustment)
        {
            logMethodCall("PrintRecPackageAdjustVoid", adjustmentType, vatAdjustment);

            UDMCommon.checkParams(adjustmentType, vatAdjustment);
            checkConnection();

            try {
                // The VatInfo list is converted into the single value the Java method takes.
                UDMCommon.checkForError("PrintRecPackageAdjustVoid", udmDevice.call(udmDevice.method("printRecPackageAdjustVoid")
                    .withArgument((Int32)adjustmentType).withArgument(UDMCommon.convertVatInfoList(vatAdjustment))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecPackageAdjustVoid");
        }

        /// <summary>
        /// method <see cref="PrintRecPackageAdjustment"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="adjustmentType"></param>
        /// <param name="description"></param>
        /// <param name="vatAdjustment"></param>
        public override void PrintRecPackageAdjustment(FiscalAdjustmentType adjustmentType, string description, IEnumerable<VatInfo> vatAdjustment)
        {
            logMethodCall("PrintRecPackageAdjustment", adjustmentType, description, vatAdjustment);

            UDMCommon.checkParams(adjustmentType, description, vatAdjustment);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecPackageAdjustment", udmDevice.call(udmDevice.method("printRecPackageAdjustment")
                    .withArgument((Int32)adjustmentType).withArgument(description).withArgument(UDMCommon.convertVatInfoList(vatAdjustment))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecPackageAdjustment");
        }

        /// <summary>
        /// method <see cref="PrintRecRefund"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="description"></param>
        /// <param name="amount"></param>
        /// <param name="vatInfo"></param>
        public override void PrintRecRefund(string description, decimal amount, int vatInfo)
        {
            logMethodCall("PrintRecRefund", description, amount, vatInfo);

            UDMCommon.checkParams(description, amount, vatInfo);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecRefund", udmDevice.call(udmDevice.method("printRecRefund")
                    .withArgument(description).withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount)).withArgument(vatInfo)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecRefund");
        }

        /// <summary>
        /// method <see cref="PrintRecRefundVoid"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="description"></param>
        /// <param name="amount"></param>
        /// <param name="vatInfo"></param>
        public override void PrintRecRefundVoid(string description, decimal amount, int vatInfo)
        {
            logMethodCall("PrintRecRefundVoid", description, amount, vatInfo);

            UDMCommon.checkParams(description, amount, vatInfo);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecRefundVoid", udmDevice.call(udmDevice.method("printRecRefundVoid")
                    .withArgument(description).withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount)).withArgument(vatInfo)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecRefundVoid");
        }

        /// <summary>
        /// method <see cref="PrintRecSubtotal"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="amount"></param>
        public override void PrintRecSubtotal(decimal amount)
        {
            logMethodCall("PrintRecSubtotal", amount);

            UDMCommon.checkParams(amount);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecSubtotal", udmDevice.call(udmDevice.method("printRecSubtotal").withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecSubtotal");
        }

        /// <summary>
        /// method <see cref="PrintRecSubtotalAdjustVoid"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="adjustmentType"></param>
        /// <param name="amount"></param>
        public override void PrintRecSubtotalAdjustVoid(FiscalAdjustment adjustmentType, decimal amount)
        {
            logMethodCall("PrintRecSubtotalAdjustVoid", adjustmentType, amount);

            UDMCommon.checkParams(adjustmentType, amount);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecSubtotalAdjustVoid", udmDevice.call(udmDevice.method("printRecSubtotalAdjustVoid")
                    .withArgument((Int32)adjustmentType).withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecSubtotalAdjustVoid");
        }

        /// <summary>
        /// method <see cref="PrintRecSubtotalAdjustment"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="adjustmentType"></param>
        /// <param name="description"></param>
        /// <param name="amount"></param>
        public override void PrintRecSubtotalAdjustment(FiscalAdjustment adjustmentType, string description, decimal amount)
        {
            logMethodCall("PrintRecSubtotalAdjustment", adjustmentType, description, amount);

            UDMCommon.checkParams(adjustmentType, description, amount);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecSubtotalAdjustment", udmDevice.call(udmDevice.method("printRecSubtotalAdjustment")
                    .withArgument((Int32)adjustmentType).withArgument(description).withArgument(UDMCommon.convertDecimalToUPOSCurrency(amount))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecSubtotalAdjustment");
        }

        /// <summary>
        /// method <see cref="PrintRecTaxId"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="taxID"></param>
        public override void PrintRecTaxId(string taxID)
        {
            logMethodCall("PrintRecTaxId", taxID);

            UDMCommon.checkParams(taxID);
            checkConnection();

            try {
                // The remote name uses Java casing, printRecTaxID.
                UDMCommon.checkForError("PrintRecTaxId", udmDevice.call(udmDevice.method("printRecTaxID").withArgument(taxID)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecTaxId");
        }

        /// <summary>
        /// method <see cref="PrintRecTotal"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="total"></param>
        /// <param name="payment"></param>
        /// <param name="description"></param>
        public override void PrintRecTotal(decimal total, decimal payment, string description)
        {
            logMethodCall("PrintRecTotal", total, payment, description);

            UDMCommon.checkParams(total, payment, description);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecTotal", udmDevice.call(udmDevice.method("printRecTotal")
                    .withArgument(UDMCommon.convertDecimalToUPOSCurrency(total)).withArgument(UDMCommon.convertDecimalToUPOSCurrency(payment))
                    .withArgument(description)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecTotal");
        }

        /// <summary>
        /// method <see cref="PrintRecVoid"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="description"></param>
        public override void PrintRecVoid(string description)
        {
            logMethodCall("PrintRecVoid", description);

            UDMCommon.checkParams(description);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintRecVoid", udmDevice.call(udmDevice.method("printRecVoid").withArgument(description)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintRecVoid");
        }

        /// <summary>
        /// method <see cref="PrintReport"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="reportType"></param>
        /// <param name="startNum"></param>
        /// <param name="endNum"></param>
        public override void PrintReport(ReportType reportType, string startNum, string endNum)
        {
            logMethodCall("PrintReport", reportType, startNum, endNum);

            UDMCommon.checkParams(reportType, startNum, endNum);
            checkConnection();

            try {
                UDMCommon.checkForError("PrintReport", udmDevice.call(udmDevice.method("printReport")
                    .withArgument((Int32)reportType).withArgument(startNum).withArgument(endNum)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintReport");
        }

        /// <summary>
        /// method <see cref="PrintXReport"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void PrintXReport()
        {
            logMethodCall("PrintXReport");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("PrintXReport", udmDevice.call(udmDevice.method("printXReport")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintXReport");
        }

        /// <summary>
        /// method <see cref="PrintZReport"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void PrintZReport()
        {
            logMethodCall("PrintZReport");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("PrintZReport", udmDevice.call(udmDevice.method("printZReport")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("PrintZReport");
        }

        /// <summary>
        /// method <see cref="Release"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void Release()
        {
            logMethodCall("Release");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("Release", udmDevice.call(udmDevice.method("release")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("Release");
        }

        /// <summary>
        /// method <see cref="ResetPrinter"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void ResetPrinter()
        {
            logMethodCall("ResetPrinter");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("ResetPrinter", udmDevice.call(udmDevice.method("resetPrinter")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("ResetPrinter");
        }

        /// <summary>
        /// method <see cref="ResetStatistic"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="statistic"></param>
        public override void ResetStatistic(string statistic)
        {
            // Statistics methods log nothing, unlike the other methods.
            UDMCommon.checkParams(statistic);
            checkConnection();

            try {
                // A single statistic name goes to the same remote resetStatistics as a list; the
                // remote side accepts a comma-separated string.
                UDMCommon.checkForError("ResetStatistic", udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="ResetStatistics"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="statistics"></param>
        public override void ResetStatistics(string[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();

            try {
                // Several names are joined with commas into one argument, so {"a","b"} becomes
                // "a,b".
                UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Join(",", statistics))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="ResetStatistics"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="statistics"></param>
        public override void ResetStatistics(StatisticCategories statistics)
        {

            UDMCommon.checkParams(statistics);
            string prefix;
            // Categories map to name prefixes: All is the empty string (every statistic),
            // Manufacturer is "M_", Upos is "U_". Any other value is rejected before the
            // connection is checked.
            switch (statistics) {
                case StatisticCategories.All:
                    prefix = String.Empty;
                    break;
                    
                case StatisticCategories.Manufacturer:
                    prefix = "M_";
                    break;
                    
                case StatisticCategories.Upos:
                    prefix = "U_";
                    break;

                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            checkConnection();

            try {
                UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(prefix)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// method <see cref="ResetStatistics"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void ResetStatistics()
        {
            checkConnection();

            try {
                // An empty string selects all statistics, the same as StatisticCategories.All.
                UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Empty)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="RetrieveStatistic"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="statistic"></param>
        /// <returns></returns>
        public override String RetrieveStatistic(string statistic)
        {
            UDMCommon.checkParams(statistic);
            checkConnection();

            try {
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
                UDMCommon.checkForError("RetrieveStatistic", udmAnswer);

                // The remote service returns the statistics as one string, passed through
                // unchanged.
                return ((IUDMCallAnswer)udmAnswer).ReturnValue<String>();
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="RetrieveStatistics"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="statistics"></param>
        /// <returns></returns>
        public override String RetrieveStatistics(string [] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();

            try {
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("RetrieveStatistics", udmAnswer);

                return ((IUDMCallAnswer)udmAnswer).ReturnValue<String>();
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="RetrieveStatistics"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="statistics"></param>
        /// <returns></returns>
        public override String RetrieveStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            string prefix;
            switch (statistics) {
                case StatisticCategories.All:
                    prefix = String.Empty;
                    break;

                case StatisticCategories.Manufacturer:
                    prefix = "M_";
                    break;

                case StatisticCategories.Upos:
                    prefix = "U_";
                    break;

                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            checkConnection();

            try {
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(prefix));
                UDMCommon.checkForError("RetrieveStatistics", udmAnswer);

                return ((IUDMCallAnswer)udmAnswer).ReturnValue<String>();
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="RetrieveStatistics"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <returns></returns>
        public override String RetrieveStatistics()
        {
            checkConnection();

            try {
                // An empty string retrieves every statistic.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Empty));
                UDMCommon.checkForError("RetrieveStatistics", udmAnswer);

                return ((IUDMCallAnswer)udmAnswer).ReturnValue<String>();
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="SetCurrency"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="newCurrency"></param>
        public override void SetCurrency(FiscalCurrency newCurrency)
        {
            logMethodCall("SetCurrency", newCurrency);

            UDMCommon.checkParams(newCurrency);
            checkConnection();

            try {
                UDMCommon.checkForError("SetCurrency", udmDevice.call(udmDevice.method("setCurrency").withArgument((Int32)newCurrency)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("SetCurrency");
        }

        /// <summary>
        /// method <see cref="SetDate"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="date"></param>
        public override void SetDate(DateTime date)
        {
            logMethodCall("SetDate", date);

            UDMCommon.checkParams(date);
            checkConnection();

            try {
                UDMCommon.checkForError("SetDate", udmDevice.call(udmDevice.method("setDate").withArgument(UDMCommon.convertDateTimeToUPOSString(date))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("SetDate");
        }

        /// <summary>
        /// method <see cref="SetHeaderLine"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="lineNumber"></param>
        /// <param name="text"></param>
        /// <param name="doubleWidth"></param>
        public override void SetHeaderLine(int lineNumber, string text, bool doubleWidth)
        {
            logMethodCall("SetHeaderLine", lineNumber, text, doubleWidth);

            UDMCommon.checkParams(lineNumber, text, doubleWidth);
            checkConnection();

            try {
                UDMCommon.checkForError("SetHeaderLine", udmDevice.call(udmDevice.method("setHeaderLine").withArgument(lineNumber).withArgument(text).withArgument(doubleWidth)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("SetHeaderLine");
        }

        /// <summary>
        /// method <see cref="SetPosId"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="pOSID"></param>
        /// <param name="cashierID"></param>
        public override void SetPosId(string pOSID, string cashierID)
        {
            logMethodCall("SetPosId", pOSID, cashierID);

            UDMCommon.checkParams(pOSID, cashierID);
            checkConnection();

            try {
                UDMCommon.checkForError("SetPosId", udmDevice.call(udmDevice.method("setPOSID").withArgument(pOSID).withArgument(cashierID)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("SetPosId");
        }

        /// <summary>
        /// method <see cref="SetStoreFiscalId"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="iD"></param>
        public override void SetStoreFiscalId(string iD)
        {
            logMethodCall("SetStoreFiscalId", iD);

            UDMCommon.checkParams(iD);
            checkConnection();

            try {
                UDMCommon.checkForError("SetStoreFiscalId", udmDevice.call(udmDevice.method("setStoreFiscalID").withArgument(iD)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("SetStoreFiscalId");
        }

        /// <summary>
        /// method <see cref="SetTrailerLine"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="lineNumber"></param>
        /// <param name="text"></param>
        /// <param name="doubleWidth"></param>
        public override void SetTrailerLine(int lineNumber, string text, bool doubleWidth)
        {
            logMethodCall("SetTrailerLine", lineNumber, text, doubleWidth);

            UDMCommon.checkParams(lineNumber, text, doubleWidth);
            checkConnection();

            try {
                UDMCommon.checkForError("SetTrailerLine", udmDevice.call(udmDevice.method("setTrailerLine").withArgument(lineNumber).withArgument(text).withArgument(doubleWidth)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("SetTrailerLine");
        }

        /// <summary>
        /// method <see cref="SetVatTable"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        public override void SetVatTable()
        {
            logMethodCall("SetVatTable");

            UDMCommon.checkParams();
            checkConnection();

            try {
                UDMCommon.checkForError("SetVatTable", udmDevice.call(udmDevice.method("setVatTable")));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("SetVatTable");
        }

        /// <summary>
        /// method <see cref="SetVatValue"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="vatID"></param>
        /// <param name="vatValue"></param>
        public override void SetVatValue(int vatID, string vatValue)
        {
            logMethodCall("SetVatValue", vatID, vatValue);

            UDMCommon.checkParams(vatID, vatValue);
            checkConnection();

            try {
                UDMCommon.checkForError("SetVatValue", udmDevice.call(udmDevice.method("setVatValue").withArgument(vatID).withArgument(vatValue)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("SetVatValue");
        }

        /// <summary>
        /// method <see cref="UpdateFirmware"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="firmwareFileName"></param>
        public override void UpdateFirmware(string firmwareFileName)
        {
            logMethodCall("UpdateFirmware", firmwareFileName);

            UDMCommon.checkParams(firmwareFileName);
            checkConnection();

            try {
                UDMCommon.checkForError("UpdateFirmware", udmDevice.call(udmDevice.method("updateFirmware")
                    .withArgument(firmwareFileName)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("UpdateFirmware");
        }

        /// <summary>
        /// method <see cref="UpdateStatistic"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public override void UpdateStatistic(string name, object value)
        {
            UDMCommon.checkParams(name, value);
            checkConnection();

            try {
                // Sent as one "name=value" string built from value.ToString().
                UDMCommon.checkForError("UpdateStatistic", udmDevice.call(udmDevice.method("updateStatistics").withArgument(name + "=" + value.ToString())));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="UpdateStatistics"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="statistics"></param>
        /// <param name="value"></param>
        public override void UpdateStatistics(StatisticCategories statistics, object value)
        {
            UDMCommon.checkParams(statistics, value);
            string command;

            // The category prefix is followed by "=" and the value, so Upos with 5 gives "U_=5"
            // and All with 5 gives "=5".
            switch (statistics) {
                case StatisticCategories.All:
                    command = "=";
                    break;

                case StatisticCategories.Manufacturer:
                    command = "M_=";
                    break;

                case StatisticCategories.Upos:
                    command = "U_=";
                    break;
                
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            // A null value is rejected here because value.ToString() below would otherwise throw.
            if (value == null) {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            command = command + value.ToString();

            checkConnection();

            try {
                UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics").withArgument(command)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="UpdateStatistics"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="statistics"></param>
        public override void UpdateStatistics(Statistic[] statistics)
        {
            UDMCommon.checkParams(statistics);

            // An empty array is rejected as Illegal instead of sending an empty update.
            if (statistics.Length == 0) {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            string [] nameValuePairStringArray = new string[statistics.Length];
            int index = 0;
            foreach (Statistic statistic in statistics) {
                // Any null entry, name or value rejects the whole call before anything is sent, so
                // no partial update reaches the device.
                if ((statistic == null) || (statistic.Name == null) || (statistic.Value == null)) {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }

                nameValuePairStringArray[index++] = statistic.Name + "=" + statistic.Value.ToString();
            }

            checkConnection();

            try {
                // The pairs are sent comma-joined, so {a=1, b=2} becomes "a=1,b=2".
                UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics")
                    .withArgument(String.Join(",", nameValuePairStringArray))));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    
        }

        /// <summary>
        /// method <see cref="VerifyItem"/> for forwarding the method call 
        /// to the attached UDM device 
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="vatID"></param>
        public override void VerifyItem(string itemName, int vatID)
        {
            logMethodCall("VerifyItem", itemName, vatID);

            UDMCommon.checkParams(itemName, vatID);
            checkConnection();

            try {
                UDMCommon.checkForError("VerifyItem", udmDevice.call(udmDevice.method("verifyItem").withArgument(itemName).withArgument(vatID)));
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }                    

            logMethodCallReturn("VerifyItem");
        }

#endregion methods

    }
}
