using log4net;
using Microsoft.PointOfService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using BelleTor.UDM.Client.Contract;
namespace BelleTor.UDM.Client
{
    /// <summary>
    /// UDM adapter class for accessing "Scale" class.<br/>
    /// This class implements the Scale class according to JavaPOS 1.14 (or compatible) and 
    /// the OPOS specification, version 1.14<br/>
    /// The class allows to use any JavaPOS device by using the UDM device services.
    /// </summary>
    [
        ServiceObject(DeviceType.Scale, "ScaleUDMAdapter", "Generic adapter class for Scale category for accessing JavaPOS Scale device service via UDM", 1, 12)
    ]
    public class UDMScale : Scale
    {
        
        /// <summary>
        /// Lifecycle object synchronization during open/close/release.
        /// </summary>
        private readonly Object creationLock = new Object();
        
        /// <summary>
        /// The name of the configuration property holding the JavaPOS device name for the <code>Open()</code> call.
        /// </summary>
        internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";
        

        /// <summary>
        /// Creates a new adapter instance.
        /// </summary>
        public UDMScale() : base()
        {
        }

        #region Fields private

        /// <summary>
        /// Factory for the UDM device instances.
        /// </summary>
        private IUDMDeviceInstanceFactory udmDeviceInstanceFactory = null;

        /// <summary>
        /// Defines whether this adapter instance is ready handling requests or is still closed, i.e. it wasn't opened yet.
        /// </summary>
        private volatile bool connected = false; // connected indicates whether the udmDevice instance has to be returned 
                                              // to the factory's pool

        /// <summary>
        /// The UDM adapter object which represents the UDM device used by this adapter.
        /// </summary>
        private IUDMDeviceInstance udmDevice = null;

        /// <summary>
        /// Registered handlers for data events.
        /// </summary>
        private DataEventHandler dataEvent;

        /// <summary>
        /// Registered handlers for DirectIO events.
        /// </summary>
        private DirectIOEventHandler directIOEvent;

        /// <summary>
        /// Registered handlers for error events.
        /// </summary>
        private DeviceErrorEventHandler errorEvent;

        /// <summary>
        /// Registered handlers for status update events.
        /// </summary>
        private StatusUpdateEventHandler statusUpdateEvent;

        #endregion

        #region Logging
        /// <summary>
        /// Check connection state and device state before usage.
        /// </summary>
        private void checkConnection()
        {
            // The open flag is tested first because before the first Open the device reference is
            // still null, so asking it whether it is disconnected would fail.
            if (!connected)
            {
                // The same message and code that Close uses when nothing was opened, so callers
                // see one consistent error for an unopened adapter.
                throw new PosControlException("service object not opened", ErrorCode.Closed);
            }
            // Reached only when the adapter has been opened. The volatile flag is read here
            // without taking the creation lock, so a concurrent Close can still release the
            // instance after this check has passed.
            if (udmDevice.Disconnected)
            {
                // Still reported as Closed, but int.MaxValue is passed as the extended code so
                // callers can tell a lost server link apart from an adapter that was never opened.
                throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, int.MaxValue);
            }
        }
        /// <summary>
        /// Log entry for the getter for <paramref name="propertyName"/> Javapos property.
        /// </summary>
        /// <param name="propertyName">Name of the Javapos property.</param>
        private void logGetProperty(string propertyName)
        {
            // Checking the level first avoids converting the value to text when debug output is
            // off. The same pattern is used by every logging helper below.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Scale.{0} getter called", propertyName);
            }
        }
        /// <summary>
        /// Log exit for the getter for <paramref name="propertyName"/> Javapos property.
        /// </summary>
        /// <typeparam name="PropertyType">The type of the return value.</typeparam>
        /// <param name="propertyName">Name of the Javapos property.</param>
        /// <param name="returnValue">The return value of the Javapos property.</param>
        /// <returns>The return value of the Javapos property.</returns>
        private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue)
        {
            // The value is handed back unchanged, so a getter can wrap its return expression in
            // this call without changing its result.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Scale.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
            }
            return returnValue;
        }
        /// <summary>
        /// Log entry for the setter for <paramref name="propertyName"/> Javapos property.
        /// </summary>
        /// <typeparam name="PropertyType">The type of the value.</typeparam>
        /// <param name="propertyName">Name of the Javapos property.</param>
        /// <param name="value">The value.</param>
        private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Scale.{0} = {1} called", propertyName, UDMCommon.ToString(value));
            }
        }
        /// <summary>
        /// Log exit for the setter for <paramref name="propertyName"/> Javapos property.
        /// </summary>
        /// <param name="propertyName">Name of the Javapos property.</param>
        private void logSetPropertyReturn(string propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Scale.{0} setter returns", propertyName);
            }
        }
        /// <summary>
        /// Log entry for the <paramref name="methodName"/> Javapos method.
        /// </summary>
        /// <param name="methodName">Name of the Javapos method.</param>
        /// <param name="argumentList">The current parameter values.</param>
        private void logMethodCall(string methodName, params object[] argumentList)
        {
            if (log.IsDebugEnabled)
            {
                // The arguments are formatted only when debug logging is on, because the
                // formatting loop and the string building cost something on every call.
                StringBuilder formattedArgumentList = new StringBuilder();
                foreach (object argument in argumentList)
                {
                    // Each argument is followed by a comma. For the arguments 5 and "x" the
                    // builder holds "5,x," before the last comma is trimmed.
                    formattedArgumentList.Append(String.Format("{0},", UDMCommon.ToString(argument)));
                }
                // This drops the trailing comma; with no arguments the builder is empty and is
                // left as it is, giving "Name()".
                if (formattedArgumentList.Length > 0) formattedArgumentList.Remove(formattedArgumentList.Length - 1, 1);
                log.DebugFormat("Scale.{0}({1}) called", methodName, formattedArgumentList.ToString());
            }
        }
        /// <summary>
        /// Log exit for the <paramref name="methodName"/> Javapos <c>void</c> method.
        /// </summary>
        /// <param name="methodName">Name of the Javapos method.</param>
        private void logMethodCallReturn(string methodName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Scale.{0}() returns", methodName);
            }
        }
        /// <summary>
        /// Log exit for the <paramref name="methodName"/> Javapos method.
        /// </summary>
        /// <typeparam name="ReturnType">The type of the return value.</typeparam>
        /// <param name="methodName">Name of the Javapos method.</param>
        /// <param name="returnValue">The return value of the Javapos method.</param>
        /// <returns>The return value of the Javapos <paramref name="methodName"/> method.</returns>
        private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue)
        {
            // Returns its argument so a method can log and return in one expression.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Scale.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
            }
            return returnValue;
        }
        #endregion
        #region Events
        /// <summary>
        /// Fires when data is available from the input queue.<br/> 
        /// </summary>
        public override event DataEventHandler DataEvent
        {
            // Synchronized accessors lock on this instance, so adding and removing handlers cannot
            // lose a concurrent change to the delegate field. The same applies to the three event
            // accessors below.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                dataEvent += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                dataEvent -= value;
            }
        }
        
        /// <summary>
        /// Fires when a <b>DirectIO</b> event occurs.<br/> 
        /// </summary>
        public override event DirectIOEventHandler DirectIOEvent
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                directIOEvent += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                directIOEvent -= value;
            }
        }
        
        /// <summary>
        /// Fires when an error condition is detected.<br/> 
        /// </summary>
        public override event DeviceErrorEventHandler ErrorEvent
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                errorEvent += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                errorEvent -= value;
            }
        }
        
        /// <summary>
        /// Fires when the device reports a status change.<br/> 
        /// </summary>
        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                statusUpdateEvent += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                statusUpdateEvent -= value;
            }
        }
        
        #region publisher

        /// <summary>
        /// Dispatches received UDM events to the registered event handlers.
        /// </summary>
        /// <param name="udmInstance">The UDM adapter object, which sends the notifications, i.e. <c>udmDevice</c>.
        /// This is the source of the UDM event.</param>
        /// <param name="posEventArgs">UDM event which has been received.</param>
        private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
        {
            // Runs on whatever thread raises the device event. Each event type is passed only to
            // its own handler field, and an event with no registered handler is dropped after
            // being logged.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("UDM event {0} for Scale received", posEventArgs);
            }
            // The type tests are ordered. An argument object matches the first branch whose type
            // it is.
            if (posEventArgs is DataEventArgs)
            {
                // With no data handler registered, the data event is dropped and is not queued for
                // later delivery.
                if (dataEvent != null)
                {
                    DataEventArgs dataEventArgs = (DataEventArgs)posEventArgs;
                    // The handler runs synchronously on the event thread, so a slow handler delays
                    // all device events delivered after it.
                    dataEvent(this, dataEventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Data event with status {0} has been fired", dataEventArgs.Status);
                    }
                }
            }
            else
            {
                if (posEventArgs is DirectIOEventArgs)
                {
                    if (directIOEvent != null)
                    {
                        DirectIOEventArgs directIOEventArgs = (DirectIOEventArgs)posEventArgs;
                        directIOEvent(this, directIOEventArgs);
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("DirectIO event with event number {0} has been fired", directIOEventArgs.EventNumber);
                        }
                    }
                }
                else
                {
                    // Error events are the only events that need an answer sent back to the device
                    // service.
                    if (posEventArgs is DeviceErrorEventArgs)
                    {
                        // The error response is sent back only when an error handler is
                        // registered. With no handler, this adapter sends no response at all.
                        if (errorEvent != null)
                        {
                            DeviceErrorEventArgs errorEventArgs = (DeviceErrorEventArgs)posEventArgs;
                            errorEvent(this, errorEventArgs);
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("error event with error {0}/{1} has been fired", errorEventArgs.ErrorCode, errorEventArgs.ErrorCodeExtended);
                                log.DebugFormat("send back error event response {0}", errorEventArgs.ErrorResponse);
                            }
                            // This is sent after the handlers have run, so any ErrorResponse a
                            // handler sets on the event arguments is the value the device service
                            // receives. Moving this line above the handler call would always send
                            // the original value.
                            udmDevice.sendErrorEventResponse(errorEventArgs.ErrorResponse);
                        }
                    }
                    else
                    {
                        if (posEventArgs is StatusUpdateEventArgs)
                        {
                            if (statusUpdateEvent != null)
                            {
                                StatusUpdateEventArgs statusUpdateEventArgs = (StatusUpdateEventArgs)posEventArgs;
                                statusUpdateEvent(this, statusUpdateEventArgs);
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("StatusUpdate event with status {0} has been fired", statusUpdateEventArgs.Status);
                                }
                            }
                        }
                        else
                        {
                            // An event of any other type is only logged and is never passed on to
                            // the application.
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Unknown event received: {0}", posEventArgs);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
        #region Properties
        /// <summary>
        /// Specifies whether <see cref="CompareFirmwareVersion"/> is supported.<br/>
        /// (Specified in OPOS as CapCompareFirmwareVersion)
        /// </summary>
        public override bool CapCompareFirmwareVersion
        {
            // Like every remote getter below, this logs entry, checks the connection, calls the
            // matching JavaPOS getter and checks the answer for errors. Any failure is rethrown as
            // a PosControlException.
            get
            {
                logGetProperty("CapCompareFirmwareVersion");
                // The connection check sits outside the try block, but its PosControlException
                // reaches the caller the same way.
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));
                    UDMCommon.checkForError("CapCompareFirmwareVersion", answer);
                    // The "as" cast yields null for an answer that is not a call answer. In that
                    // case the ReturnValue access throws, and the catch block wraps that
                    // exception.
                    return logGetPropertyReturn("CapCompareFirmwareVersion", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies whether the scale has an integrated display.<br/>
        /// (Specified in OPOS as CapDisplay)
        /// </summary>
        public override bool CapDisplay
        {
            get
            {
                logGetProperty("CapDisplay");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapDisplay"));
                    UDMCommon.checkForError("CapDisplay", answer);
                    return logGetPropertyReturn("CapDisplay", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies whether the scale has the capability of displaying text external to POS.
        /// After claim this adapter property contains the hardware capabilities assessed.<br/>
        /// (Specified in OPOS as CapDisplayText)
        /// </summary>
        public override bool CapDisplayText
        {
            get
            {
                logGetProperty("CapDisplayText");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapDisplayText"));
                    UDMCommon.checkForError("CapDisplayText", answer);
                    return logGetPropertyReturn("CapDisplayText", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies hardware/driver support for power status reporting.<br/>
        /// (Specified in OPOS as CapPowerReporting)
        /// </summary>
        public override PowerReporting CapPowerReporting
        {
            get
            {
                logGetProperty("CapPowerReporting");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapPowerReporting"));
                    UDMCommon.checkForError("CapPowerReporting", answer);
                    // The integer from the device service is cast straight to the enum. A value
                    // that has no named member passes through unchecked.
                    return logGetPropertyReturn("CapPowerReporting", (PowerReporting)(answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies whether the scale has the capability to scale an item for which a
        /// unit price has been supplied.<br/>
        /// (Specified in OPOS as CapPriceCalculating)
        /// </summary>
        public override bool CapPriceCalculating
        {
            get
            {
                logGetProperty("CapPriceCalculating");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapPriceCalculating"));
                    UDMCommon.checkForError("CapPriceCalculating", answer);
                    return logGetPropertyReturn("CapPriceCalculating", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Indicates the statistical reporting capability of the device.<br/>
        /// (Specified in OPOS as CapStatisticsReporting)
        /// </summary>
        public override bool CapStatisticsReporting
        {
            get
            {
                logGetProperty("CapStatisticsReporting");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapStatisticsReporting"));
                    UDMCommon.checkForError("CapStatisticsReporting", answer);
                    return logGetPropertyReturn("CapStatisticsReporting", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies whether the scale has the capability to report the <see cref="StatusUpdateEvent"/>.<br/>
        /// (Specified in OPOS as CapStatusUpdate)
        /// </summary>
        public override bool CapStatusUpdate
        {
            get
            {
                logGetProperty("CapStatusUpdate");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapStatusUpdate"));
                    UDMCommon.checkForError("CapStatusUpdate", answer);
                    return logGetPropertyReturn("CapStatusUpdate", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies whether the scale has the capability to determine net weight by subtracting the
        /// tare weight.<br/>
        /// (Specified in OPOS as CapTareWeight)
        /// </summary>
        public override bool CapTareWeight
        {
            get
            {
                logGetProperty("CapTareWeight");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapTareWeight"));
                    UDMCommon.checkForError("CapTareWeight", answer);
                    return logGetPropertyReturn("CapTareWeight", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies whether <see cref="UpdateFirmware"/> is supported.<br/>
        /// (Specified in OPOS as CapUpdateFirmware)
        /// </summary>
        public override bool CapUpdateFirmware
        {
            get
            {
                logGetProperty("CapUpdateFirmware");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapUpdateFirmware"));
                    UDMCommon.checkForError("CapUpdateFirmware", answer);
                    return logGetPropertyReturn("CapUpdateFirmware", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies whether <see cref="UpdateStatistic(string,object)"/> and <see cref="UpdateStatistics(Statistic[])"/> are supported.<br/>
        /// (Specified in OPOS as CapUpdateStatistics)
        /// </summary>
        public override bool CapUpdateStatistics
        {
            get
            {
                logGetProperty("CapUpdateStatistics");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapUpdateStatistics"));
                    UDMCommon.checkForError("CapUpdateStatistics", answer);
                    return logGetPropertyReturn("CapUpdateStatistics", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies whether <see cref="ZeroScale"/> is supported.<br/>
        /// (Specified in OPOS as CapZeroScale)
        /// </summary>
        public override bool CapZeroScale
        {
            get
            {
                logGetProperty("CapZeroScale");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapZeroScale"));
                    UDMCommon.checkForError("CapZeroScale", answer);
                    return logGetPropertyReturn("CapZeroScale", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Indicates the result from the most recent call to <see cref="CheckHealth"/>.<br/>
        /// (Specified in OPOS as CheckHealthText)
        /// </summary>
        public override string CheckHealthText
        {
            get
            {
                logGetProperty("CheckHealthText");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCheckHealthText"));
                    UDMCommon.checkForError("CheckHealthText", answer);
                    return logGetPropertyReturn("CheckHealthText", (answer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Indicates whether the service has exclusive access to the device.<br/>
        /// (Specified in OPOS as Claimed)
        /// </summary>
        public override bool Claimed
        {
            get
            {
                logGetProperty("Claimed");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getClaimed"));
                    UDMCommon.checkForError("Claimed", answer);
                    return logGetPropertyReturn("Claimed", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Number of events remaining in the input queue. <br/>
        /// </summary>
        public override int DataCount
        {
            get
            {
                logGetProperty("DataCount");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDataCount"));
                    UDMCommon.checkForError("DataCount", answer);
                    return logGetPropertyReturn("DataCount", (answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Specifies the description of this Service Object. <br/>
        /// (Specified in OPOS as <b>ServiceObjectDescription</b>)
        /// </summary>
        public override string ServiceObjectDescription
        {
            get
            {
                logGetProperty("ServiceObjectDescription");
                checkConnection();
                try
                {
                    // The .NET property name differs from the JavaPOS getter name, so the remote
                    // name here must not be derived from the property name.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceServiceDescription"));
                    UDMCommon.checkForError("ServiceObjectDescription", answer);
                    return logGetPropertyReturn("ServiceObjectDescription", (answer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies the version number of this Service Object. <br/>
        /// (Specified in OPOS as <b>ServiceObjectVersion</b>)
        /// </summary>
        public override Version ServiceObjectVersion
        {
            get
            {
                logGetProperty("ServiceObjectVersion");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceServiceVersion"));
                    UDMCommon.checkForError("ServiceObjectVersion", answer);
                    // The device service packs the version as major*1000000 + minor*1000 + build.
                    // For example, 1014003 becomes version 1.14.3, and each part below 1000 is
                    // read back exactly.
                    int serviceObjectVersion = (answer as IUDMCallAnswer).ReturnValue<int>();
                    return logGetPropertyReturn("ServiceObjectVersion", new Version(
                        (serviceObjectVersion / 1000000), (serviceObjectVersion % 1000000) / 1000, serviceObjectVersion % 1000));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// A limit on the number of characters that can be displayed
        /// simultaneously on the customer display, if <see cref="CapDisplayText"/> is <c>true</c>.<br/>
        /// (Specified in OPOS as MaxDisplayTextChars)
        /// </summary>
        public override int MaxDisplayTextChars
        {
            get
            {
                logGetProperty("MaxDisplayTextChars");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getMaxDisplayTextChars"));
                    UDMCommon.checkForError("MaxDisplayTextChars", answer);
                    return logGetPropertyReturn("MaxDisplayTextChars", (answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// The weight capacity of the device. <br/>
        /// (Specified in OPOS as MaximumWeight)
        /// </summary>
        public override decimal MaximumWeight
        {
            get
            {
                logGetProperty("MaximumWeight");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getMaximumWeight"));
                    UDMCommon.checkForError("MaximumWeight", answer);
                    // Weights arrive as the integer form used by the device service and are
                    // converted to decimal by the shared helper. The same conversion is used for
                    // live weight, tare weight and the result of ReadWeight.
                    return logGetPropertyReturn("MaximumWeight", UDMCommon.convertUPOSWeightToDecimal((answer as IUDMCallAnswer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies a description of the device. <br/>
        /// (Specified in OPOS as PhysicalDeviceDescription)
        /// </summary>
        public override string DeviceDescription
        {
            get
            {
                logGetProperty("DeviceDescription");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPhysicalDeviceDescription"));
                    UDMCommon.checkForError("DeviceDescription", answer);
                    return logGetPropertyReturn("DeviceDescription", (answer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies the name of the device. <br/>
        /// (Specified in OPOS as PhysicalDeviceName)
        /// </summary>
        public override string DeviceName
        {
            get
            {
                logGetProperty("DeviceName");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPhysicalDeviceName"));
                    UDMCommon.checkForError("DeviceName", answer);
                    return logGetPropertyReturn("DeviceName", (answer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies the current power state of the scale.<br/>
        /// (Specified in OPOS as PowerState)
        /// </summary>
        public override PowerState PowerState
        {
            get
            {
                logGetProperty("PowerState");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerState"));
                    UDMCommon.checkForError("PowerState", answer);
                    return logGetPropertyReturn("PowerState", (PowerState)(answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// The computed sales price resulting from weighing an item with a unit price in the 
        /// device <see cref="WeightUnit"/>. <br/>
        /// (Specified in OPOS as SalesPrice)
        /// </summary>
        public override decimal SalesPrice
        {
            get
            {
                logGetProperty("SalesPrice");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSalesPrice"));
                    UDMCommon.checkForError("SalesPrice", answer);
                    // Currency values arrive as a long, unlike weights, which arrive as an int,
                    // and they go through the currency conversion rather than the weight
                    // conversion.
                    return logGetPropertyReturn("SalesPrice", UDMCommon.convertUPOSCurrencyToDecimal((answer as IUDMCallAnswer).ReturnValue<long>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// The total weight on the scale's platform, including any tare weight the scale knows of.
        /// The property is read-only.<br/>
        /// (Specified in OPOS as ScaleLiveWeight)
        /// </summary>
        public override decimal ScaleLiveWeight
        {
            get
            {
                logGetProperty("ScaleLiveWeight");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getScaleLiveWeight"));
                    UDMCommon.checkForError("ScaleLiveWeight", answer);
                    return logGetPropertyReturn("ScaleLiveWeight", UDMCommon.convertUPOSWeightToDecimal((answer as IUDMCallAnswer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// State indications.<br/>
        /// (Specified in OPOS as State)
        /// </summary>
        public override ControlState State
        {
            // This is the only remote getter that answers without throwing when the adapter is
            // closed or disconnected, so that callers can query the state at any time.
            get
            {
                logGetProperty("State");
                // Reports Closed locally without a remote call when Open has not yet succeeded or
                // Close has run.
                if (!connected)
                {
                    return ControlState.Closed;
                }
                // A lost server link is reported as Idle rather than as an error, although every
                // other member throws Closed in this situation.
                if (udmDevice.Disconnected)
                {
                    return ControlState.Idle;
                }
                // The two checks above have already covered both failure conditions, so this call
                // only throws if the connection drops between those checks and this line.
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getState"));
                    UDMCommon.checkForError("State", answer);
                    return logGetPropertyReturn("State", (ControlState)(answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Specifies the device's currently configured weight unit. <br/>
        /// (Specified in OPOS as WeightUnit)
        /// </summary>
        public override WeightUnit WeightUnit
        {
            get
            {
                logGetProperty("WeightUnit");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getWeightUnit"));
                    UDMCommon.checkForError("WeightUnit", answer);
                    return logGetPropertyReturn("WeightUnit", (WeightUnit)(answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        /// <summary>
        /// Indicates whether method calls should return immediately or wait until the method has
        /// finished.
        /// The default is <c>false</c>.
        /// If <c>AsyncMode</c> is <c>true</c>, all <c>timeout</c> parameters are ignored.<br/>
        /// (Specified in OPOS as AsyncMode)
        /// </summary>
        public override bool AsyncMode
        {
            get
            {
                logGetProperty("AsyncMode");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getAsyncMode"));
                    UDMCommon.checkForError("AsyncMode", answer);
                    return logGetPropertyReturn("AsyncMode", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Like every setter below, this forwards the value to the matching JavaPOS setter. The
            // exit log line is written only when the remote call succeeds, because an exception
            // leaves before it.
            set
            {
                logSetProperty("AsyncMode", value);
                checkConnection();
                try
                {
                    UDMCommon.checkForError("AsyncMode", udmDevice.call(udmDevice.method("setAsyncMode").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("AsyncMode");
            }
        }
        /// <summary>
        /// Specifies whether the <b>State</b> should be automatically set to S_CLOSED when a
        /// disabling <b>StatusUpdateEvent</b> is received, or whether the application will explicitly
        /// set <b>DeviceEnabled</b> to <c>false</c> to close the device.
        /// It is the application's responsibility to set <b>DeviceEnabled</b> to <c>false</c> when this
        /// <c>StatusUpdateEvent</c> is received.<br/>
        /// (Specified in OPOS as AutoDisable)
        /// </summary>
        public override bool AutoDisable
        {
            get
            {
                logGetProperty("AutoDisable");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getAutoDisable"));
                    UDMCommon.checkForError("AutoDisable", answer);
                    return logGetPropertyReturn("AutoDisable", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("AutoDisable", value);
                checkConnection();
                try
                {
                    UDMCommon.checkForError("AutoDisable", udmDevice.call(udmDevice.method("setAutoDisable").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("AutoDisable");
            }
        }
        /// <summary>
        /// Indicates whether input data events will be enqueued and presented.<br/>
        /// (Specified in OPOS as DataEventEnabled)
        /// </summary>
        public override bool DataEventEnabled
        {
            get
            {
                logGetProperty("DataEventEnabled");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDataEventEnabled"));
                    UDMCommon.checkForError("DataEventEnabled", answer);
                    return logGetPropertyReturn("DataEventEnabled", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("DataEventEnabled", value);
                checkConnection();
                try
                {
                    UDMCommon.checkForError("DataEventEnabled", udmDevice.call(udmDevice.method("setDataEventEnabled").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("DataEventEnabled");
            }
        }
        /// <summary>
        /// Specifies whether the device is enabled or disabled.<br/>
        /// (Specified in OPOS as DeviceEnabled)
        /// </summary>
        public override bool DeviceEnabled
        {
            get
            {
                logGetProperty("DeviceEnabled");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceEnabled"));
                    UDMCommon.checkForError("DeviceEnabled", answer);
                    return logGetPropertyReturn("DeviceEnabled", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("DeviceEnabled", value);
                checkConnection();
                try
                {
                    UDMCommon.checkForError("DeviceEnabled", udmDevice.call(udmDevice.method("setDeviceEnabled").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("DeviceEnabled");
            }
        }
        /// <summary>
        /// Whether events are frozen. <br/>
        /// When set to <c>true</c>, maintain all events (and the associated event
        /// parameters) in the input queue for which there are no intermediate changes in 
        /// device status or that do not represent an error condition or data event.
        /// If the value is from false to true, disable processing all events, otherwise
        /// enable the processing of events.<br/>
        /// (Specified in OPOS as FreezeEvents)
        /// </summary>
        public override bool FreezeEvents
        {
            get
            {
                logGetProperty("FreezeEvents");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getFreezeEvents"));
                    UDMCommon.checkForError("FreezeEvents", answer);
                    return logGetPropertyReturn("FreezeEvents", (answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("FreezeEvents", value);
                checkConnection();
                try
                {
                    UDMCommon.checkForError("FreezeEvents", udmDevice.call(udmDevice.method("setFreezeEvents").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("FreezeEvents");
            }
        }
        /// <summary>
        /// Whether Power Status Reporting is enabled. <br/>
        /// (Specified in OPOS as PowerNotify)
        /// </summary>
        public override PowerNotification PowerNotify
        {
            get
            {
                logGetProperty("PowerNotify");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerNotify"));
                    UDMCommon.checkForError("PowerNotify", answer);
                    return logGetPropertyReturn("PowerNotify", (PowerNotification)(answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("PowerNotify", value);
                checkConnection();
                try
                {
                    // The enum is sent as its integer value, because the device service works with
                    // integer constants.
                    UDMCommon.checkForError("PowerNotify", udmDevice.call(udmDevice.method("setPowerNotify").withArgument((int)value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("PowerNotify");
            }
        }
        /// <summary>
        /// Specifies how <see cref="StatusUpdateEvent"/>s will be delivered.<br/>
        /// (Specified in OPOS as StatusNotify)
        /// </summary>
        public override StatusNotify StatusNotify
        {
            get
            {
                logGetProperty("StatusNotify");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getStatusNotify"));
                    UDMCommon.checkForError("StatusNotify", answer);
                    return logGetPropertyReturn("StatusNotify", (StatusNotify)(answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("StatusNotify", value);
                checkConnection();
                try
                {
                    UDMCommon.checkForError("StatusNotify", udmDevice.call(udmDevice.method("setStatusNotify").withArgument((int)value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("StatusNotify");
            }
        }
        /// <summary>
        /// Specifies the current packaging tare weight, used to calculate net weight from total live
        /// weight; 0 if none. <br/>
        /// (Specified in OPOS as TareWeight)
        /// </summary>
        public override decimal TareWeight
        {
            get
            {
                logGetProperty("TareWeight");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getTareWeight"));
                    UDMCommon.checkForError("TareWeight", answer);
                    return logGetPropertyReturn("TareWeight", UDMCommon.convertUPOSWeightToDecimal((answer as IUDMCallAnswer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("TareWeight", value);
                checkConnection();
                try
                {
                    // The decimal tare is converted to the device service's integer weight form
                    // before sending. This is the reverse of the conversion used in the getter, so
                    // precision beyond that form is governed by the helper.
                    UDMCommon.checkForError("TareWeight", udmDevice.call(udmDevice.method("setTareWeight")
                        .withArgument(UDMCommon.convertDecimalToUPOSWeight(value))));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("TareWeight");
            }
        }
        /// <summary>
        /// The selling price per weight unit for scales that have <see cref="CapPriceCalculating"/>. <br/>
        /// (Specified in OPOS as UnitPrice)
        /// </summary>
        public override decimal UnitPrice
        {
            get
            {
                logGetProperty("UnitPrice");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getUnitPrice"));
                    UDMCommon.checkForError("UnitPrice", answer);
                    return logGetPropertyReturn("UnitPrice", UDMCommon.convertUPOSCurrencyToDecimal((answer as IUDMCallAnswer).ReturnValue<long>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("UnitPrice", value);
                checkConnection();
                try
                {
                    // The price is converted to the device service's currency integer, which is
                    // the reverse of the getter's long conversion.
                    UDMCommon.checkForError("UnitPrice", udmDevice.call(udmDevice.method("setUnitPrice")
                        .withArgument(UDMCommon.convertDecimalToUPOSCurrency(value))));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("UnitPrice");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Causes the UDM device adapter <c>udmDevice</c> to perform a self-test and return device health and status
        /// information. This method does not apply to all UDM devices.
        /// </summary>
        /// <param name="level">The level of thoroughness of the check.</param>
        /// <returns>The result of the <paramref name="level"/> level self-test.</returns>
        public override string CheckHealth(HealthCheckLevel level)
        {
            // The level is not logged here, although other methods pass their arguments to the
            // log.
            logMethodCall("CheckHealth");
            checkConnection();
            try
            {
                // The health check and the result text are two separate remote calls, and the
                // answer of the first is checked for errors only.
                UDMCommon.checkForError("CheckHealth", udmDevice.call(udmDevice.method("checkHealth").withArgument((int)level)));
                // The result comes from a second round trip through the CheckHealthText property.
                // A concurrent health check could therefore change the text between the two calls.
                return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Locks the UDM adapter into exclusive mode, preventing other access until the instance
        /// is released by calling the method <c>release</c> or the connection to the UDM server
        /// is ended or disconnected.
        /// </summary>
        /// <param name="timeout">The time, in milliseconds, to wait to gain exclusive access.</param>
        public override void Claim(int timeout)
        {
            logMethodCall("Claim", timeout);
            // Parameters are validated before the connection check, so a bad argument is reported
            // even while the adapter is closed.
            UDMCommon.checkParams(timeout);
            checkConnection();
            try
            {
                UDMCommon.checkForError("Claim", udmDevice.call(udmDevice.method("claim").withArgument(timeout)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Claim");
        }
        /// <summary>
        /// Clears any asynchronous, background <b>ReadWeight</b>.
        /// </summary>
        public override void ClearInput()
        {
            logMethodCall("ClearInput");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                UDMCommon.checkForError("ClearInput", udmDevice.call(udmDevice.method("clearInput")));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ClearInput");
        }
        
        /// <summary>
        /// Closes the UDM adapter <c>udmDevice</c> and configuration so that it is released for use by other applications or this adapter instance.
        /// </summary>
        public override void Close()
        {
            // Close always ends with the pooled instance returned to the factory, even when the
            // remote close fails or the link is already gone.
            logMethodCall("Close");
            try
            {
                if (connected)
                {
                    // With a lost server link the remote close is skipped, because the call could
                    // not reach the device service. The local release in the finally block still
                    // runs.
                    if (!udmDevice.Disconnected)
                    {
                        UDMCommon.checkForError("Close", udmDevice.call(udmDevice.method("close")));
                    }
                }
                else
                {
                    // This exception also passes through the finally block, but that block does
                    // nothing because the adapter is not connected.
                    throw new PosControlException("service object not opened", ErrorCode.Closed);
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            finally
            {
                // The lock keeps the release from interleaving with a concurrent Open that is
                // replacing the instance and the factory.
                lock (creationLock)
                {
                    // The flag is tested again under the lock so that two concurrent Close calls
                    // release the instance only once.
                    if (connected)
                    {
                        // Unsubscribing before the release stops later device events from reaching
                        // this adapter after its instance has gone back to the pool.
                        udmDevice.UDMEvent -= onUDMEvent;
                        udmDeviceInstanceFactory.releaseInstance(udmDevice);
                        // The flag is cleared last. Any later call then fails in checkConnection
                        // with Closed instead of using the released instance.
                        connected = false;
                    }
                }
            }
            logMethodCallReturn("Close");
        }
        /// <summary>
        /// Compares the version of the firmware with the available one and report what should be done.<br/>
        /// (Specified in OPOS as CompareFirmwareVersion)<br/>
        /// </summary>
        /// <param name="firmwareFileName">A path to firmware file.</param>
        /// <returns>The comparison result.</returns>
        public override CompareFirmwareResult CompareFirmwareVersion(String firmwareFileName)
        {
            logMethodCall("CompareFirmwareVersion", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();
            try
            {
                // The integer array stands in for the JavaPOS output parameter, and the device
                // service returns the comparison result in it.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("compareFirmwareVersion")
                    .withArgument(firmwareFileName).withArgument(UDMCommon.dummyIntArray));
                UDMCommon.checkForError("CompareFirmwareVersion", answer);
                IUDMCallAnswer callAnswer = answer as IUDMCallAnswer;
                // A missing output argument is turned into a Failure error, so the array is not
                // indexed when nothing came back.
                if (callAnswer.ReturnArgumentsCount < 1)
                {
                    string errorMessage = "the answer received from UDM server has less than 1 return argument";
                    log.Error("CompareFirmwareResult: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }
                int[] returnArg = callAnswer.ReturnValue<int[]>();
                // Only element 0 of the returned array is used. It is cast to the enum without
                // checking its range.
                return logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult)returnArg[0]);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Transmits an instruction to the UDM device instance <c>udmDevice</c>.
        /// <see cref="DirectIOEvent"/> is initiated by this method.
        /// </summary>
        /// <param name="command">A device specific command.</param>
        /// <param name="data">A device specific integer value.</param>
        /// <param name="obj">A device specific object.</param>
        /// <returns>a device specific <see cref="DirectIOData"/> object.</returns>
        public override DirectIOData DirectIO(int command, int data, object obj)
        {
            // The command number is not logged; only the data argument and the object argument
            // are.
            logMethodCall("DirectIO", data, obj);
            int[] integerArguments;
            object stringArguments;
            // The data argument and the object argument are split into an integer array and a
            // string form before the connection check. Conversion errors are therefore raised
            // directly and are not wrapped by the catch block below.
            UDMCommon.convertDirectIOArguments(data, obj, out integerArguments, out stringArguments);
            checkConnection();
            try
            {
                IUDMAnswer answer;
                // The device service has separate overloads for a single string and for a string
                // array, so the runtime type chooses which argument form is sent.
                if (stringArguments is string)
                {
                    answer = udmDevice.call(udmDevice.method("directIO")
                        .withArgument(command).withArgument(integerArguments).withArgument(stringArguments as string));
                }
                else if (stringArguments is string[])
                {
                    answer = udmDevice.call(udmDevice.method("directIO")
                        .withArgument(command).withArgument(integerArguments).withArgument(stringArguments as string[]));
                }
                else
                {
                    // should never happen because convertDirectIOArguments guarantees that the answer is not null
                    throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);
                }
                UDMCommon.checkForError("DirectIO", answer);
                IUDMCallAnswer callAnswer = answer as IUDMCallAnswer;
                // Return arguments are numbered from 1. Two arguments carry the integer and string
                // outputs; one argument carries the integer output alone.
                if (callAnswer.ReturnArgumentsCount == 2)
                {
                    return logMethodCallReturnWithValue("DirectIO",
                        UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1), callAnswer.ReturnArgument<string[]>(2)));
                }
                else
                {
                    if (callAnswer.ReturnArgumentsCount == 1)
                    {
                        return logMethodCallReturnWithValue("DirectIO",
                            UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1)));
                    }
                    else
                    {
                        // Any other count, including zero, is treated as a protocol error rather
                        // than returning empty data.
                        string errorMessage = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
                        log.Error("DirectIO: " + errorMessage);
                        throw new PosControlException(errorMessage, ErrorCode.Failure);
                    }
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Display the text specified in the first argument on the scale (may be blank padded to blank
        /// fill the first line of display). <br/>
        /// (Specified in OPOS as DisplayText)
        /// </summary>
        /// <param name="data">The text to be displayed.</param>
        public override void DisplayText(string data)
        {
            logMethodCall("DisplayText", data);
            UDMCommon.checkParams(data);
            checkConnection();
            try
            {
                UDMCommon.checkForError("DisplayText", udmDevice.call(udmDevice.method("displayText").withArgument(data)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("DisplayText");
        }
        /// <summary>
        /// Prepares the device for use by the application; this may load device-specific data (such as
        /// scale limits for COS services).
        /// The device is not claimed and enabled.
        /// In JavaPOS, if the call to this method was successful, <see cref="State"/> is <c>IDLE</c>.
        /// </summary>
        public override void Open()
        {
            // Open runs in two phases. The first, under the lock, acquires the instance and
            // subscribes to its events. The second, outside the lock, performs the remote open.
            logMethodCall("Open");
            try
            {
                lock (creationLock)
                {
                    // Opening again while still connected is illegal. An adapter whose server link
                    // was lost is allowed to reopen and obtain a new instance.
                    if (connected && !udmDevice.Disconnected)
                    {
                        throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
                    }

                    // A new factory is created on every Open, and the same factory is later asked
                    // to release the instance.
                    udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    udmDevice = udmDeviceInstanceFactory.createInstance("Scale");
                    if (udmDevice == null)
                    {
                        string errorMessage = "UDM device instance for category 'Scale' could not be created";
                        log.Error(errorMessage);
                        throw new PosControlException(errorMessage, ErrorCode.NoService);
                    }
                    // Events are subscribed before the remote open, so events the device service
                    // raises during open already reach the handlers.
                    udmDevice.UDMEvent += onUDMEvent;
                    // The flag is set before the remote open. From here on, Close and the failure
                    // path below treat the instance as owned and return it to the pool.
                    connected = true;
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            try
            {
                // The JavaPOS device name comes from this service object's configuration property.
                // It is read after the instance exists, so a missing property fails inside the
                // second try block and triggers the release there.
                string javaposOpenName = GetConfigurationProperty(JAVA_OPENNAME_CONF_PROPERTY);
                IUDMAnswer answer = udmDevice.call(udmDevice.method("open").withArgument(javaposOpenName));
                UDMCommon.checkForError("Open", answer);
            }
            catch (Exception e)
            {
                // On a failed remote open, the instance is handed back to the pool and the adapter
                // returns to closed. Any later call then fails with Closed.
                if (connected && udmDeviceInstanceFactory != null && udmDevice != null)
                {
                    udmDevice.UDMEvent -= onUDMEvent;
                    udmDeviceInstanceFactory.releaseInstance(udmDevice);
                    connected = false;
                }
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Open");
        }
        /// <summary>
        /// Read the weight which is on the scale. <br/>
        /// (Specified in OPOS as ReadWeight)
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        public override decimal ReadWeight(int timeout)
        {
            logMethodCall("ReadWeight", timeout);
            // Parameters are validated before the connection check, as in Claim.
            UDMCommon.checkParams(timeout);
            checkConnection();
            try
            {
                // The integer array stands in for the JavaPOS weight output parameter, which comes
                // back as return argument 1.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("readWeight").withArgument(UDMCommon.dummyIntArray).withArgument(timeout));
                UDMCommon.checkForError("ReadWeight", answer);
                IUDMCallAnswer callAnswer = answer as IUDMCallAnswer;
                // A missing output argument is reported as Failure instead of an index error.
                if (callAnswer.ReturnArgumentsCount < 1)
                {
                    string errorMessage = "the answer received from UDM server has less than 1 return argument";
                    log.Error("ReadWeight: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }
                int[] returnArg = callAnswer.ReturnArgument<int[]>(1);
                // Only the first element carries the weight. It goes through the same
                // integer-to-decimal conversion as the weight properties.
                return logMethodCallReturnWithValue("ReadWeight", UDMCommon.convertUPOSWeightToDecimal(returnArg[0]));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Releases exclusive access to the UDM device. <br/>
        /// In JavaPOS, if <c>Claimed</c> is already <c>false</c> this method does nothing.
        /// </summary>
        public override void Release()
        {
            logMethodCall("Release");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                UDMCommon.checkForError("Release", udmDevice.call(udmDevice.method("release")));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Release");
        }
        /// <summary>
        /// Resets the value of the individual statistic defined by <paramref name="statistic"/> parameter.<br/>
        /// (Specified in OPOS as ResetStatistic)
        /// </summary>
        /// <param name="statistic">The individual statistic to reset.</param>
        public override void ResetStatistic(string statistic)
        {
            // The statistics methods skip entry and exit logging, unlike the other methods.
            UDMCommon.checkParams(statistic);
            checkConnection();
            try
            {
                // The single-name reset uses the same remote method as the list reset. A single
                // name is simply a list of one.
                UDMCommon.checkForError("ResetStatistic", udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Resets the value of the statistics defined by <paramref name="statistics"/> parameter, 
        /// or if none specified, resets all of the statistics supported by the device.
        /// This method may be used to reset as many as the device supports at one
        /// time. If the device supports some statistics that are independent of others, this method may be
        /// used to reset all statistics as a set in one call.<br/>
        /// (Specified in OPOS as ResetStatistics)
        /// </summary>
        /// <param name="statistics">The statistics to reset.</param>
        public override void ResetStatistics(string[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();
            try
            {
                // Names are sent as one comma-separated string. For example, {"a","b"} is sent as
                // "a,b". This form assumes that no name contains a comma.
                UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics")
                    .withArgument(string.Join(",", statistics))));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Resets the values of the group of statistics specified in <paramref name="statistics"/> parameter to zero.<br/>
        /// (Specified in OPOS as ResetStatistics)
        /// </summary>
        /// <param name="statistics">The statistics to reset.</param>
        public override void ResetStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            string statisticBackendName;
            // Categories map to name prefixes understood by the device service. An empty string
            // selects all statistics, "M_" selects manufacturer statistics and "U_" selects UPOS
            // statistics.
            switch (statistics)
            {
                case StatisticCategories.All:
                    statisticBackendName = "";
                    break;
                case StatisticCategories.Manufacturer:
                    statisticBackendName = "M_";
                    break;
                case StatisticCategories.Upos:
                    statisticBackendName = "U_";
                    break;
                default:
                    // An unlisted category value is rejected before any connection check or remote
                    // call.
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            checkConnection();
            try
            {
                UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(statisticBackendName)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Resets the values of <c>all</c> of the statistics supported by the device.<br/>
        /// (Specified in OPOS as ResetStatistics)
        /// </summary>
        public override void ResetStatistics()
        {
            checkConnection();
            try
            {
                // An empty string stands for all statistics, the same value that the All category
                // maps to.
                UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(string.Empty)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Retrieves the device statistics specified in the <paramref name="statistic"/> parameter.<br/>
        /// (Specified in OPOS as RetrieveStatistics)
        /// </summary>
        /// <param name="statistic">The name of individual statistic to retrieve.</param>
        /// <returns>The retrieved statistic.</returns>
        public override string RetrieveStatistic(string statistic)
        {
            UDMCommon.checkParams(statistic);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
                UDMCommon.checkForError("RetrieveStatistic", answer);
                return (answer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Retrieves the values of the statistics specified in the <paramref name="statistics"/> parameter.<br/>
        /// (Specified in OPOS as RetrieveStatistics)
        /// </summary>
        /// <param name="statistics">The names of individual statistics to retrieve.</param>
        /// <returns>The retrieved statistics as comma separated list in the form 'name=value'.</returns>
        public override string RetrieveStatistics(string[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();
            try
            {
                // Sent as one comma-separated string, so the result covers every listed name in a
                // single call.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(string.Join(",", statistics)));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return (answer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Retrieves statistics of the device specified in the <paramref name="statistics"/> parameter.<br/>
        /// (Specified in OPOS as RetrieveStatistics)
        /// </summary>
        /// <param name="statistics">The category of statistics to retrieve.</param>
        /// <returns>The retrieved statistics as comma separated list in the form 'name=value' for the specified <paramref name="statistics"/> category.</returns>
        public override string RetrieveStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            string statisticBackendName;
            switch (statistics)
            {
                case StatisticCategories.All:
                    statisticBackendName = "";
                    break;
                case StatisticCategories.Manufacturer:
                    statisticBackendName = "M_";
                    break;
                case StatisticCategories.Upos:
                    statisticBackendName = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statisticBackendName));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return (answer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Retrieves all of the statistics returned by the underlying UDM device.<br/>
        /// (Specified in OPOS as RetrieveStatistics)
        /// </summary>
        /// <returns>All of the statistics as returned by the UDM device; in the form of comma separated list 'name=value'.</returns>
        public override string RetrieveStatistics()
        {
            checkConnection();
            try
            {
                // An empty selector asks the device service for every statistic it supports.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(string.Empty));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return (answer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// If this method is supported, causes the device firmware to be updated (typically
        /// from a file), e.g. downloads new firmware into the device BIOS. Some devices may not be able
        /// to handle a sequence of UpdateFirmware requests without a power cycle in between.<br/>
        /// (Specified in OPOS as UpdateFirmware)
        /// </summary>
        /// <param name="firmwareFileName">Path and name of the file containing the device specific firmware.</param>
        public override void UpdateFirmware(String firmwareFileName)
        {
            logMethodCall("UpdateFirmware", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();
            try
            {
                UDMCommon.checkForError("UpdateFirmware", udmDevice.call(udmDevice.method("updateFirmware").withArgument(firmwareFileName)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("UpdateFirmware");
        }
        /// <summary>
        /// Updates the individual statistic defined by the <paramref name="name"/> parameter 
        /// with the supplied <paramref name="value"/> value.<br/>
        /// (Specified in OPOS as UpdateStatistic)
        /// </summary>
        /// <param name="name">The name of individual statistic to update.</param>
        /// <param name="value">The value to update <paramref name="name"/> statistic with.</param>
        public override void UpdateStatistic(string name, object value)
        {
            UDMCommon.checkParams(name, value);
            checkConnection();
            try
            {
                // The pair is sent as "name=value" in a single string. For example, the name "x"
                // with the value 5 gives "x=5".
                UDMCommon.checkForError("UpdateStatistic", udmDevice.call(udmDevice.method("updateStatistics")
                    .withArgument(name + "=" + value.ToString())));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Updates the values of the group of statistics to the value specified in <paramref name="value"/> parameter.<br/>
        /// (Specified in OPOS as UpdateStatistics)
        /// </summary>
        /// <param name="statistics">The category of statistics to update.</param>
        /// <param name="value">The value to update the statistic with.</param>
        public override void UpdateStatistics(StatisticCategories statistics, object value)
        {
            UDMCommon.checkParams(statistics, value);
            string statisticBackendName;
            // The category prefix already carries the "=", and the value is appended below. For
            // example, Upos with the value 0 gives "U_=0", and All with the value 0 gives "=0".
            switch (statistics)
            {
                case StatisticCategories.All:
                    statisticBackendName = "=";
                    break;
                case StatisticCategories.Manufacturer:
                    statisticBackendName = "M_=";
                    break;
                case StatisticCategories.Upos:
                    statisticBackendName = "U_=";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // A null value is rejected here, before ToString is called, with the same Illegal
            // error used for a bad category.
            if (value == null)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            statisticBackendName += value.ToString();
            checkConnection();
            try
            {
                UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics").withArgument(statisticBackendName)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Updates the values of the statistics named in the array <paramref name="statistics"/> with the values given.<br/>
        /// (Specified in OPOS as UpdateStatistics)
        /// </summary>
        /// <param name="statistics">The statistics to update.</param>
        public override void UpdateStatistics(Statistic[] statistics)
        {
            UDMCommon.checkParams(statistics);
            // An empty array is rejected rather than sent as an empty update.
            if (statistics.Length == 0)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            string[] statisticsArray = new string[statistics.Length];
            int i = 0;
            foreach (Statistic statistic in statistics)
            {
                // A single null entry, name or value rejects the whole batch before anything is
                // sent, so no partial update takes place.
                if (statistic == null || statistic.Name == null || statistic.Value == null)
                {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }
                // Entries become "name=value" pairs in array order and are joined with commas. For
                // example, a=1 and b=2 are sent as "a=1,b=2".
                statisticsArray[i++] = statistic.Name + "=" + statistic.Value.ToString();
            }
            checkConnection();
            try
            {
                UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics")
                    .withArgument(string.Join(",", statisticsArray))));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        /// <summary>
        /// Zero the scale; used in calibrating the scale when the platform is at rest and there are no
        /// objects on it. <br/>
        /// (Specified in OPOS as ZeroScale)
        /// </summary>
        public override void ZeroScale()
        {
            logMethodCall("ZeroScale");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                UDMCommon.checkForError("ZeroScale", udmDevice.call(udmDevice.method("zeroScale")));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ZeroScale");
        }
        #endregion
        #region Logging
        /// <summary>
        /// Log4Net Logger for all UDMScale instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(UDMScale));
        #endregion
    }
}
