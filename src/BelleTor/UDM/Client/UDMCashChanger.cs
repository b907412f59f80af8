using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

using log4net;

using BelleTor.UDM.Client.Contract;

using Microsoft.PointOfService;

namespace BelleTor.UDM.Client
{
    /// <summary>
    /// Generic adapter class for CashChanger category for accessing JavaPOS CashChanger device service via UDM.
    /// </summary>
    [ServiceObject(DeviceType.CashChanger, "CashChangerUDMAdapter", "Generic adapter class for CashChanger category for accessing JavaPOS CashChanger device service via UDM", 1, 12)]
    public class UDMCashChanger : CashChanger
    {
        #region Constants

        /// <summary>
        /// property name for the configuration property containing the value for the JavaPOS open call name
        /// </summary>
        internal const String JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";

        #endregion Constants

        #region Attributes

        /// <summary>
        /// The logger instance. 
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(UDMCashChanger));

        /// <summary>
        /// The UDM device instance factory. Each opened was created using this factory.
        /// </summary>
        private IUDMDeviceInstanceFactory udmDeviceInstanceFactory = null;

        /// <summary>
        /// flag if the device is connected to an UDM device. 
        /// </summary>
        private volatile bool connected = false;
        
        /// <summary>
        /// UDM device instance. 
        /// </summary>
        private IUDMDeviceInstance udmDevice = null;

        /// <summary>
        /// The creation lock
        /// </summary>
        private readonly object creationLock = new object();

        #endregion Attributes

        #region Helper methods

        /// <summary>
        /// checks if a connection with an UDM device exists.
        /// If this is not the case a pos service exception is thrown
        /// </summary>
        private void checkConnection()
        {
            if (!this.connected)
            {
                throw new PosControlException("service object not opened", ErrorCode.Closed);
            }
            // This check depends on the order: udmDevice is only read once connected is true, and
            // Open sets connected only after udmDevice is non-null.
            if (this.udmDevice.Disconnected)
            {
                // The extended code int.MaxValue tells a dropped server connection apart from a
                // service object that was never opened, since both carry ErrorCode.Closed.
                throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, int.MaxValue);
            }
        }

        /// <summary>
        /// logs a getter access of a property
        /// </summary>
        /// <param name="propertyName">the name of the accessed property</param>
        private void logGetProperty(String propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashChanger.{0} getter called", propertyName);
            }
        }

        /// <summary>
        /// logs a return value of a getter
        /// </summary>
        /// <typeparam name="PropertyType">type of the property</typeparam>
        /// <param name="propertyName">name of the property</param>
        /// <param name="returnValue">the return value</param>
        /// <returns>the return value</returns>
        private PropertyType logGetPropertyReturn<PropertyType>(String propertyName, PropertyType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashChanger.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
            }
            return returnValue;
        }

        /// <summary>
        /// logs a setter access of a property
        /// </summary>
        /// <typeparam name="PropertyType">type of the property</typeparam>
        /// <param name="propertyName">name of the property</param>
        /// <param name="value">the value with which the property should be set</param>
        private void logSetProperty<PropertyType>(String propertyName, PropertyType value)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashChanger.{0} = {1} called", propertyName, UDMCommon.ToString(value));
            }
        }

        /// <summary>
        /// logs the return of a setter
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        private void logSetPropertyReturn(String propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashChanger.{0} setter returns", propertyName);
            }
        }

        /// <summary>
        /// logs a method call
        /// </summary>
        /// <param name="methodName">name of the called method</param>
        /// <param name="argumentList">list of arguments per method call</param>
        private void logMethodCall(String methodName, params Object[] argumentList)
        {
            if (log.IsDebugEnabled)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Object argument in argumentList)
                {
                    // Each argument is followed by a comma, and the trailing comma is removed
                    // below, so a call with no arguments logs empty parentheses.
                    sb.Append(String.Format("{0},", UDMCommon.ToString(argument)));
                }
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                log.DebugFormat("CashChanger.{0}({1}) called", methodName, sb.ToString());

            }
        }

        /// <summary>
        /// logs the method call return
        /// </summary>
        /// <param name="methodName">name of the method</param>
        private void logMethodCallReturn(String methodName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashChanger.{0}() returns", methodName);
            }
        }

        /// <summary>
        /// logs a return value of a method call 
        /// </summary>
        /// <typeparam name="ReturnType">type of the return value</typeparam>
        /// <param name="methodName">name of the method</param>
        /// <param name="returnValue">return value</param>
        /// <returns>returns the return value (same as the argument 'returnValue')</returns>
        private ReturnType logMethodCallReturnWithValue<ReturnType>(String methodName, ReturnType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashChanger.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));

            }
            return returnValue;
        }


        #endregion Helper methods

        #region Event handling

        /// <summary>
        /// internal event holding the event handler registrastions 
        /// for data events
        /// </summary>
        private DataEventHandler dataHandler;

        /// <summary>
        /// event holding the event handler registrastions 
        /// for data events
        /// </summary>
        public override event DataEventHandler DataEvent
        {
            // The add and remove accessors are synchronized on this instance, so subscribing from
            // several threads cannot lose a registration while events are raised from the server
            // callback.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.dataHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.dataHandler -= value;
            }
        }

        /// <summary>
        /// internal event holding the event handler registrastions 
        /// for direct io events
        /// </summary>
        private DirectIOEventHandler diHandler;

        /// <summary>
        /// event holding the event handler registrastions 
        /// for direct io events
        /// </summary>
        public override event DirectIOEventHandler DirectIOEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.diHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.diHandler -= value;
            }
        }

        /// <summary>
        /// internal event holding the event handler registrastions 
        /// for status update events
        /// </summary>
        private StatusUpdateEventHandler statusHandler;

        /// <summary>
        /// event holding the event handler registrastions 
        /// for status update events
        /// </summary>
        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.statusHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.statusHandler -= value;
            }
        }

        /// <summary>
        /// Callback method which receives events from UDM server.
        /// </summary>
        /// <param name="udmInstance">The UDM device instance</param>
        /// <param name="posEventArgs">The pos event args</param>
        private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("UDM event {0} for CashChanger received", posEventArgs);
            }
            if (posEventArgs is DataEventArgs)
            {
                // The handler field is read twice, once for the null check and once for the call,
                // so an unsubscription between the two on another thread can leave it null at the
                // call.
                if (this.dataHandler != null)
                {
                    DataEventArgs evt = (DataEventArgs)posEventArgs;
                    this.dataHandler(this, evt);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Data event with status {0} has been fired", evt.Status);
                    }
                }
            }
            else if (posEventArgs is DirectIOEventArgs)
            {
                if (this.diHandler != null)
                {
                    DirectIOEventArgs evt = (DirectIOEventArgs)posEventArgs;
                    this.diHandler(this, evt);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("DirectIO event with event number {0} has been fired", evt.EventNumber);
                    }
                }
            }
            else if (posEventArgs is StatusUpdateEventArgs)
            {
                if (this.statusHandler != null)
                {
                    StatusUpdateEventArgs evt = (StatusUpdateEventArgs)posEventArgs;
                    this.statusHandler(this, evt);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("StatusUpdate event with status {0} has been fired", evt.Status);
                    }
                }
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Unknown event received: {0}", posEventArgs);
                }
            }
        }
        #endregion Event handling


        #region Generic pos service get properties

        /// <summary>
        /// This property indicates whether the capability for obtaining firmware version numbers from the device, and comparing them with numbers indicating later versions is supported 
        /// </summary>
        public override bool CapCompareFirmwareVersion
        {
            get
            {
                this.logGetProperty("CapCompareFirmwareVersion");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));
                    UDMCommon.checkForError("CapCompareFirmwareVersion", udmAnswer);
                    return this.logGetPropertyReturn("CapCompareFirmwareVersion", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device supports cash deposits
        /// </summary>
        public override bool CapDeposit
        {
            get
            {
                this.logGetProperty("CapDeposit");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapDeposit"));
                    UDMCommon.checkForError("CapDeposit", udmAnswer);
                    return this.logGetPropertyReturn("CapDeposit", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device fires data events while cash is deposited
        /// </summary>
        public override bool CapDepositDataEvent
        {
            get
            {
                this.logGetProperty("CapDepositDataEvent");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapDepositDataEvent"));
                    UDMCommon.checkForError("CapDepositDataEvent", udmAnswer);
                    return this.logGetPropertyReturn("CapDepositDataEvent", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device can report discrepancies in the cash counts
        /// </summary>
        public override bool CapDiscrepancy
        {
            get
            {
                this.logGetProperty("CapDiscrepancy");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapDiscrepancy"));
                    UDMCommon.checkForError("CapDiscrepancy", udmAnswer);
                    return this.logGetPropertyReturn("CapDiscrepancy", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device has an empty sensor
        /// </summary>
        public override bool CapEmptySensor
        {
            get
            {
                this.logGetProperty("CapEmptySensor");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapEmptySensor"));
                    UDMCommon.checkForError("CapEmptySensor", udmAnswer);
                    return this.logGetPropertyReturn("CapEmptySensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device has a full sensor
        /// </summary>
        public override bool CapFullSensor
        {
            get
            {
                this.logGetProperty("CapFullSensor");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapFullSensor"));
                    UDMCommon.checkForError("CapFullSensor", udmAnswer);
                    return this.logGetPropertyReturn("CapFullSensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device has a jam sensor
        /// </summary>
        public override bool CapJamSensor
        {
            get
            {
                this.logGetProperty("CapJamSensor");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapJamSensor"));
                    UDMCommon.checkForError("CapJamSensor", udmAnswer);
                    return this.logGetPropertyReturn("CapJamSensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device has a near empty sensor
        /// </summary>
        public override bool CapNearEmptySensor
        {
            get
            {
                this.logGetProperty("CapNearEmptySensor");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapNearEmptySensor"));
                    UDMCommon.checkForError("CapNearEmptySensor", udmAnswer);
                    return this.logGetPropertyReturn("CapNearEmptySensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device has a near full sensor
        /// </summary>
        public override bool CapNearFullSensor
        {
            get
            {
                this.logGetProperty("CapNearFullSensor");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapNearFullSensor"));
                    UDMCommon.checkForError("CapNearFullSensor", udmAnswer);
                    return this.logGetPropertyReturn("CapNearFullSensor", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device can pause a deposit
        /// </summary>
        public override bool CapPauseDeposit
        {
            get
            {
                this.logGetProperty("CapPauseDeposit");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapPauseDeposit"));
                    UDMCommon.checkForError("CapPauseDeposit", udmAnswer);
                    return this.logGetPropertyReturn("CapPauseDeposit", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates the power reporting capabilities of the device
        /// </summary>
        public override PowerReporting CapPowerReporting
        {
            get
            {
                this.logGetProperty("CapPowerReporting");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapPowerReporting"));
                    UDMCommon.checkForError("CapPowerReporting", udmAnswer);
                    // Enum values are sent as plain ints, so the server's numbers must line up
                    // with the PowerReporting values.
                    return this.logGetPropertyReturn("CapPowerReporting", (PowerReporting)((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device supports real time data
        /// </summary>
        public override bool CapRealTimeData
        {
            get
            {
                this.logGetProperty("CapRealTimeData");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapRealTimeData"));
                    UDMCommon.checkForError("CapRealTimeData", udmAnswer);
                    return this.logGetPropertyReturn("CapRealTimeData", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device can repay a deposit
        /// </summary>
        public override bool CapRepayDeposit
        {
            get
            {
                this.logGetProperty("CapRepayDeposit");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapRepayDeposit"));
                    UDMCommon.checkForError("CapRepayDeposit", udmAnswer);
                    return this.logGetPropertyReturn("CapRepayDeposit", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device supports statistics reporting
        /// </summary>
        public override bool CapStatisticsReporting
        {
            get
            {
                this.logGetProperty("CapStatisticsReporting");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapStatisticsReporting"));
                    UDMCommon.checkForError("CapStatisticsReporting", udmAnswer);
                    return this.logGetPropertyReturn("CapStatisticsReporting", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device firmware can be updated
        /// </summary>
        public override bool CapUpdateFirmware
        {
            get
            {
                this.logGetProperty("CapUpdateFirmware");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapUpdateFirmware"));
                    UDMCommon.checkForError("CapUpdateFirmware", udmAnswer);
                    return this.logGetPropertyReturn("CapUpdateFirmware", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device statistics can be updated
        /// </summary>
        public override bool CapUpdateStatistics
        {
            get
            {
                this.logGetProperty("CapUpdateStatistics");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCapUpdateStatistics"));
                    UDMCommon.checkForError("CapUpdateStatistics", udmAnswer);
                    return this.logGetPropertyReturn("CapUpdateStatistics", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the result code of the last asynchronous operation
        /// </summary>
        public override int AsyncResultCode
        {
            get
            {
                this.logGetProperty("AsyncResultCode");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getAsyncResultCode"));
                    UDMCommon.checkForError("AsyncResultCode", udmAnswer);
                    return this.logGetPropertyReturn("AsyncResultCode", ((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the extended result code of the last asynchronous operation
        /// </summary>
        public override int AsyncResultCodeExtended
        {
            get
            {
                this.logGetProperty("AsyncResultCodeExtended");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getAsyncResultCodeExtended"));
                    UDMCommon.checkForError("AsyncResultCodeExtended", udmAnswer);
                    return this.logGetPropertyReturn("AsyncResultCodeExtended", ((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the result text of the last health check
        /// </summary>
        public override string CheckHealthText
        {
            get
            {
                this.logGetProperty("CheckHealthText");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCheckHealthText"));
                    UDMCommon.checkForError("CheckHealthText", udmAnswer);
                    return this.logGetPropertyReturn("CheckHealthText", ((IUDMCallAnswer)udmAnswer).ReturnValue<string>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property indicates whether the device is claimed for exclusive access
        /// </summary>
        public override bool Claimed
        {
            get
            {
                this.logGetProperty("Claimed");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getClaimed"));
                    UDMCommon.checkForError("Claimed", udmAnswer);
                    return this.logGetPropertyReturn("Claimed", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the cash units supported for the current currency
        /// </summary>
        public override CashUnits CurrencyCashList
        {
            get
            {
                this.logGetProperty("CurrencyCashList");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCurrencyCashList"));
                    UDMCommon.checkForError("CurrencyCashList", udmAnswer);
                    // The cash list comes as a single string from the server and is turned into
                    // CashUnits by the shared conversion helper.
                    return this.logGetPropertyReturn("CurrencyCashList", UDMCommon.convertToCashUnits(((IUDMCallAnswer)udmAnswer).ReturnValue<string>()));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the currency codes supported by the device
        /// </summary>
        public override string[] CurrencyCodeList
        {
            get
            {
                this.logGetProperty("CurrencyCodeList");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCurrencyCodeList"));
                    UDMCommon.checkForError("CurrencyCodeList", udmAnswer);
                    // The server returns the codes as one comma-separated string; an empty string
                    // still gives a one-element array holding an empty string, not an empty array.
                    return this.logGetPropertyReturn("CurrencyCodeList", ((IUDMCallAnswer)udmAnswer).ReturnValue<string>().Split(new char[] { ',' }));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the number of queued data events
        /// </summary>
        public override int DataCount
        {
            get
            {
                this.logGetProperty("DataCount");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDataCount"));
                    UDMCommon.checkForError("DataCount", udmAnswer);
                    return this.logGetPropertyReturn("DataCount", ((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the amount deposited so far
        /// </summary>
        public override int DepositAmount
        {
            get
            {
                this.logGetProperty("DepositAmount");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDepositAmount"));
                    UDMCommon.checkForError("DepositAmount", udmAnswer);
                    return this.logGetPropertyReturn("DepositAmount", ((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the cash units which can be deposited
        /// </summary>
        public override CashUnits DepositCashList
        {
            get
            {
                this.logGetProperty("DepositCashList");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDepositCashList"));
                    UDMCommon.checkForError("DepositCashList", udmAnswer);
                    return this.logGetPropertyReturn("DepositCashList", UDMCommon.convertToCashUnits(((IUDMCallAnswer)udmAnswer).ReturnValue<string>()));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the currency codes which can be deposited
        /// </summary>
        public override string[] DepositCodeList
        {
            get
            {
                this.logGetProperty("DepositCodeList");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDepositCodeList"));
                    UDMCommon.checkForError("DepositCodeList", udmAnswer);
                    // Same comma-separated format as CurrencyCodeList; an empty answer yields a
                    // single empty entry.
                    return this.logGetPropertyReturn("DepositCodeList", ((IUDMCallAnswer)udmAnswer).ReturnValue<string>().Split(new char[] { ',' }));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the cash counts of the current deposit
        /// </summary>
        public override CashCount[] DepositCounts
        {
            get
            {
                this.logGetProperty("DepositCounts");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDepositCounts"));
                    UDMCommon.checkForError("DepositCounts", udmAnswer);
                    // The counts come as a single string and are parsed into a CashCount array by
                    // the shared helper.
                    return this.logGetPropertyReturn("DepositCounts", UDMCommon.convertToCashCountArray(((IUDMCallAnswer)udmAnswer).ReturnValue<string>()));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the status of the current deposit
        /// </summary>
        public override CashDepositStatus DepositStatus
        {
            get
            {
                this.logGetProperty("DepositStatus");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDepositStatus"));
                    UDMCommon.checkForError("DepositStatus", udmAnswer);
                    return this.logGetPropertyReturn("DepositStatus", (CashDepositStatus)((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the number of exits of the device
        /// </summary>
        public override int DeviceExits
        {
            get
            {
                this.logGetProperty("DeviceExits");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDeviceExits"));
                    UDMCommon.checkForError("DeviceExits", udmAnswer);
                    return this.logGetPropertyReturn("DeviceExits", ((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the description of the device service
        /// </summary>
        public override string ServiceObjectDescription
        {
            get
            {
                this.logGetProperty("ServiceObjectDescription");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDeviceServiceDescription"));
                    UDMCommon.checkForError("ServiceObjectDescription", udmAnswer);
                    return this.logGetPropertyReturn("ServiceObjectDescription", ((IUDMCallAnswer)udmAnswer).ReturnValue<string>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the version of the device service, converted from its encoded integer form
        /// </summary>
        public override Version ServiceObjectVersion
        {
            get
            {
                this.logGetProperty("ServiceObjectVersion");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDeviceServiceVersion"));
                    UDMCommon.checkForError("ServiceObjectVersion", udmAnswer);
                    int version = ((IUDMCallAnswer)udmAnswer).ReturnValue<int>();
                    // The server reports the version as one integer with three decimal digits per
                    // part, major times 1000000 plus minor times 1000 plus build; for example
                    // 1014002 becomes version 1.14.2.
                    return this.logGetPropertyReturn("ServiceObjectVersion", new Version(version / 1000000, version % 1000000 / 1000, version % 1000));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the status of the device
        /// </summary>
        public override CashChangerStatus DeviceStatus
        {
            get
            {
                this.logGetProperty("DeviceStatus");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDeviceStatus"));
                    UDMCommon.checkForError("DeviceStatus", udmAnswer);
                    return this.logGetPropertyReturn("DeviceStatus", (CashChangerStatus)((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the cash units which can be dispensed at the current exit
        /// </summary>
        public override CashUnits ExitCashList
        {
            get
            {
                this.logGetProperty("ExitCashList");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getExitCashList"));
                    UDMCommon.checkForError("ExitCashList", udmAnswer);
                    return this.logGetPropertyReturn("ExitCashList", UDMCommon.convertToCashUnits(((IUDMCallAnswer)udmAnswer).ReturnValue<string>()));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the full status of the device
        /// </summary>
        public override CashChangerFullStatus FullStatus
        {
            get
            {
                this.logGetProperty("FullStatus");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getFullStatus"));
                    UDMCommon.checkForError("FullStatus", udmAnswer);
                    return this.logGetPropertyReturn("FullStatus", (CashChangerFullStatus)((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the description of the physical device
        /// </summary>
        public override string DeviceDescription
        {
            get
            {
                this.logGetProperty("DeviceDescription");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getPhysicalDeviceDescription"));
                    UDMCommon.checkForError("DeviceDescription", udmAnswer);
                    return this.logGetPropertyReturn("DeviceDescription", ((IUDMCallAnswer)udmAnswer).ReturnValue<string>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the name of the physical device
        /// </summary>
        public override string DeviceName
        {
            get
            {
                this.logGetProperty("DeviceName");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getPhysicalDeviceName"));
                    UDMCommon.checkForError("DeviceName", udmAnswer);
                    return this.logGetPropertyReturn("DeviceName", ((IUDMCallAnswer)udmAnswer).ReturnValue<string>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the power state of the device
        /// </summary>
        public override PowerState PowerState
        {
            get
            {
                this.logGetProperty("PowerState");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getPowerState"));
                    UDMCommon.checkForError("PowerState", udmAnswer);
                    return this.logGetPropertyReturn("PowerState", (PowerState)((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the number of services of the device
        /// </summary>
        public override int ServiceCount
        {
            get
            {
                this.logGetProperty("ServiceCount");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getServiceCount"));
                    UDMCommon.checkForError("ServiceCount", udmAnswer);
                    return this.logGetPropertyReturn("ServiceCount", ((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the service index of the device
        /// </summary>
        public override ServiceIndex ServiceIndex
        {
            get
            {
                this.logGetProperty("ServiceIndex");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getServiceIndex"));
                    UDMCommon.checkForError("ServiceIndex", udmAnswer);
                    // The server sends the service index as an int, which the helper unpacks into
                    // a ServiceIndex.
                    return this.logGetPropertyReturn("ServiceIndex", UDMCommon.convertToServiceIndex(((IUDMCallAnswer)udmAnswer).ReturnValue<int>()));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }

        /// <summary>
        /// This property holds the state of the device. A service object which is not opened is reported as closed,
        /// one disconnected from the UDM server as idle.
        /// </summary>
        public override ControlState State
        {
            get
            {
                this.logGetProperty("State");
                // Not opened is answered locally as Closed, so State can be read at any time
                // without an exception, unlike the other properties.
                if (!this.connected)
                {
                    return ControlState.Closed;
                }
                // A lost server connection is reported as Idle instead of throwing, so the
                // application can still read a state and decide to close and reopen.
                if (this.udmDevice.Disconnected)
                {
                    return ControlState.Idle;
                }
                // Both cases checkConnection rejects have already returned above, so it only
                // guards the remote call that follows.
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getState"));
                    UDMCommon.checkForError("State", udmAnswer);
                    return this.logGetPropertyReturn("State", (ControlState)((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
        }
        #endregion Generic pos service get properties

        #region Generic pos service get/set properties

        /// <summary>
        /// This property indicates whether operations of the device are executed asynchronously.
        /// </summary>
        public override bool AsyncMode
        {
            get
            {
                this.logGetProperty("AsyncMode");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getAsyncMode"));
                    UDMCommon.checkForError("AsyncMode", udmAnswer);
                    return this.logGetPropertyReturn("AsyncMode", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
            set
            {
                this.logSetProperty("AsyncMode", value);
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("setAsyncMode").withArgument(value));
                    UDMCommon.checkForError("AsyncMode", udmAnswer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                this.logSetPropertyReturn("AsyncMode");
            }
        }

        /// <summary>
        /// This property returns and sets the Currency Code currently used for making deposits and dispensing cash units
        /// </summary>
        public override string CurrencyCode
        {
            get
            {
                this.logGetProperty("CurrencyCode");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCurrencyCode"));
                    UDMCommon.checkForError("CurrencyCode", udmAnswer);
                    return this.logGetPropertyReturn("CurrencyCode", ((IUDMCallAnswer)udmAnswer).ReturnValue<string>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
            set
            {
                this.logSetProperty("CurrencyCode", value);
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("setCurrencyCode").withArgument(value));
                    UDMCommon.checkForError("CurrencyCode", udmAnswer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                this.logSetPropertyReturn("CurrencyCode");
            }
        }

        /// <summary>
        /// This property returns and sets the Exit currently being configured by the application
        /// </summary>
        public override int CurrentExit
        {
            get
            {
                this.logGetProperty("CurrentExit");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCurrentExit"));
                    UDMCommon.checkForError("CurrentExit", udmAnswer);
                    return this.logGetPropertyReturn("CurrentExit", ((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
            set
            {
                this.logSetProperty("CurrentExit", value);
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("setCurrentExit").withArgument(value));
                    UDMCommon.checkForError("CurrentExit", udmAnswer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                this.logSetPropertyReturn("CurrentExit");
            }
        }

        /// <summary>
        /// This particular service that is currently selected.
        /// </summary>
        public override int CurrentService
        {
            get
            {
                this.logGetProperty("CurrentService");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getCurrentService"));
                    UDMCommon.checkForError("CurrentService", udmAnswer);
                    return this.logGetPropertyReturn("CurrentService", ((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
            set
            {
                this.logSetProperty("CurrentService", value);
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("setCurrentService").withArgument(value));
                    UDMCommon.checkForError("CurrentService", udmAnswer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                this.logSetPropertyReturn("CurrentService");
            }
        }
        
        /// <summary>
        /// The DataEventEnabled property allows for enabling and disabling event delivery to the client application on a per device basis. 
        /// <para>
        /// The Claim method must be used to acquire exclusive access to a device before data events can be enabled.
        /// </para>
        /// </summary>
        public override bool DataEventEnabled
        {
            get
            {
                this.logGetProperty("DataEventEnabled");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDataEventEnabled"));
                    UDMCommon.checkForError("DataEventEnabled", udmAnswer);
                    return this.logGetPropertyReturn("DataEventEnabled", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
            set
            {
                this.logSetProperty("DataEventEnabled", value);
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("setDataEventEnabled").withArgument(value));
                    UDMCommon.checkForError("DataEventEnabled", udmAnswer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                this.logSetPropertyReturn("DataEventEnabled");
            }
        }

        /// <summary>
        /// Indicates whether the device is enabled. 
        /// </summary>
        public override bool DeviceEnabled
        {
            get
            {
                this.logGetProperty("DeviceEnabled");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getDeviceEnabled"));
                    UDMCommon.checkForError("DeviceEnabled", udmAnswer);
                    return this.logGetPropertyReturn("DeviceEnabled", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
            set
            {
                this.logSetProperty("DeviceEnabled", value);
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("setDeviceEnabled").withArgument(value));
                    UDMCommon.checkForError("DeviceEnabled", udmAnswer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                this.logSetPropertyReturn("DeviceEnabled");
            }
        }

        /// <summary>
        /// Reports if events in the event queue are frozen. 
        /// <para>
        /// Events will be held in the event queue until FreezeEvents is reset to false. 
        /// </para>
        /// When FreezeEvents is changed from true to false, the event queue is immediately processed by the service object 
        /// and currently enabled events are delivered.
        /// </summary>
        public override bool FreezeEvents
        {
            get
            {
                this.logGetProperty("FreezeEvents");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getFreezeEvents"));
                    UDMCommon.checkForError("FreezeEvents", udmAnswer);
                    return this.logGetPropertyReturn("FreezeEvents", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
            set
            {
                this.logSetProperty("FreezeEvents", value);
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("setFreezeEvents").withArgument(value));
                    UDMCommon.checkForError("FreezeEvents", udmAnswer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                this.logSetPropertyReturn("FreezeEvents");
            }
        }

        /// <summary>
        /// This property specifies whether the device notifies the host when power has been lost or restored.
        /// </summary>
        public override PowerNotification PowerNotify
        {
            get
            {
                this.logGetProperty("PowerNotify");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getPowerNotify"));
                    UDMCommon.checkForError("PowerNotify", udmAnswer);
                    return this.logGetPropertyReturn("PowerNotify", (PowerNotification)((IUDMCallAnswer)udmAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
            set
            {
                this.logSetProperty("PowerNotify", value);
                this.checkConnection();
                try
                {
                    // The enum is sent to the server as its int value, matching how the getter
                    // casts it back.
                    IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("setPowerNotify").withArgument((int)value));
                    UDMCommon.checkForError("PowerNotify", udmAnswer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                this.logSetPropertyReturn("PowerNotify");
            }
        }

        /// <summary>
        /// If the value of this property is set to true, it enables the real time data feature on the device. 
        /// </summary>
        public override bool RealTimeDataEnabled
        {
            get
            {
                this.logGetProperty("RealTimeDataEnabled");
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(udmDevice.method("getRealTimeDataEnabled"));
                    UDMCommon.checkForError("RealTimeDataEnabled", udmAnswer);
                    return this.logGetPropertyReturn("RealTimeDataEnabled", ((IUDMCallAnswer)udmAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
            set
            {
                this.logSetProperty("RealTimeDataEnabled", value);
                this.checkConnection();
                try
                {
                    IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("setRealTimeDataEnabled").withArgument(value));
                    UDMCommon.checkForError("RealTimeDataEnabled", udmAnswer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                this.logSetPropertyReturn("RealTimeDataEnabled");
            }
        }

        #endregion Generic pos service get/set properties

        #region Generic pos service methods

        /// <summary>
        /// This method adjusts the cash counts held by the device.
        /// </summary>
        /// <param name="cashCounts">the cash counts to set</param>
        public override void AdjustCashCounts(IEnumerable<CashCount> cashCounts)
        {
            // The cast to Object passes the collection as a single argument, not as the params
            // array itself.
            this.logMethodCall("AdjustCashCounts", (Object)cashCounts);
            UDMCommon.checkParams((Object)cashCounts);
            this.checkConnection();
            try
            {
                // The counts are turned into the single string form the server expects before the
                // call.
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("adjustCashCounts").withArgument(UDMCommon.convertFromCashCounts(cashCounts)));
                UDMCommon.checkForError("AdjustCashCounts", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("AdjustCashCounts");
        }

        /// <summary>
        /// This method starts a cash deposit transaction.
        /// </summary>
        public override void BeginDeposit()
        {
            this.logMethodCall("BeginDeposit");
            UDMCommon.checkParams();
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("beginDeposit"));
                UDMCommon.checkForError("BeginDeposit", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("BeginDeposit");
        }

        /// <summary>
        /// This method tests the state of the device and updates the status properties of the device. If an error is detected the text is returned
        /// </summary>
        /// <param name="level">Specifies the level of checking that should be performed. </param>
        /// <returns>The contents of the CheckHealthText property. The format of this text is defined by the service object developer</returns>
        public override String CheckHealth(HealthCheckLevel level)
        {
            // The health check level is not written to the debug log.
            this.logMethodCall("CheckHealth");
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("checkHealth").withArgument((int)level));
                UDMCommon.checkForError("CheckHealth", udmAnswer);
                // The returned text is read through the CheckHealthText property, which costs a
                // second server call after checkHealth.
                return this.logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// Claims exclusive-use of a device. 
        /// </summary>
        /// <param name="timeout">The timeout in milliseconds</param>
        public override void Claim(Int32 timeout)
        {
            this.logMethodCall("Claim", timeout);
            UDMCommon.checkParams(timeout);
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("claim").withArgument(timeout));
                UDMCommon.checkForError("Claim", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("Claim");
        }

        /// <summary>
        /// Clears the input of the device. 
        /// </summary>
        public override void ClearInput()
        {
            this.logMethodCall("ClearInput");
            UDMCommon.checkParams();
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("clearInput"));
                UDMCommon.checkForError("ClearInput", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("ClearInput");
        }

        /// <summary>
        /// Closes the UDM device adapter.
        /// </summary>
        public override void Close()
        {
            this.logMethodCall("Close");
            try
            {
                if (this.connected)
                {
                    // No remote close is sent over a dropped connection; only the local release in
                    // finally takes place.
                    if (!this.udmDevice.Disconnected)
                    {
                        UDMCommon.checkForError("Close", this.udmDevice.call(this.udmDevice.method("close")));
                    }
                }
                else
                {
                    // Closing an adapter that was never opened fails with ErrorCode.Closed, and
                    // the finally block then has nothing to release.
                    throw new PosControlException("service object not opened", ErrorCode.Closed);
                }
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            finally
            {
                // Cleanup runs in finally, so the local instance is released and the adapter
                // marked closed even when the remote close fails or the server is already
                // disconnected.
                lock (this.creationLock)
                {
                    // Testing connected again under the lock keeps a concurrent Open or Close from
                    // releasing the same instance twice.
                    if (this.connected)
                    {
                        // The handler is detached before the instance is released, so no event
                        // reaches this adapter after Close.
                        this.udmDevice.UDMEvent -= new UDMEventHandler(this.onUDMEvent);
                        this.udmDeviceInstanceFactory.releaseInstance(this.udmDevice);
                        this.connected = false;
                    }
                }
            }
            this.logMethodCallReturn("Close");
        }
        
        /// <summary>
        /// This method compares the version of the given firmware with the currently installed firmware version.
        /// </summary>
        /// <param name="firmwareFileName">The filename of the firmware.</param>
        /// <returns>The result of the comparison.</returns>
        public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
        {
            this.logMethodCall("CompareFirmwareVersion", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            this.checkConnection();
            try
            {
                // The one-element int array stands for the JavaPOS out parameter that receives the
                // comparison result; its value in the answer is read back below.
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new int[] { 0 }));
                UDMCommon.checkForError("CompareFirmwareVersion", udmAnswer);
                IUDMCallAnswer callAnswer = (IUDMCallAnswer)udmAnswer;
                // At least one returned argument is needed, because the result is taken from the
                // first element of the returned int array.
                if (callAnswer.ReturnArgumentsCount < 1)
                {
                    String msg = "the answer received from UDM server has less than 1 return argument";
                    log.Error("CompareFirmwareResult: " + msg); 
                    throw new PosControlException(msg, ErrorCode.Failure);
                }
                // The int from the server is cast straight to CompareFirmwareResult, so the
                // server's numbering must match the enum values.
                return this.logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult)callAnswer.ReturnValue<int[]>()[0]);

            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This method invokes an extended I/O operation.
        /// </summary>
        /// <param name="command">The command to execute</param>
        /// <param name="data">Numeric parameter specific to the command being executed.</param>
        /// <param name="obj">Parameter specific to the command being executed.</param>
        /// <returns>Returns the supplied data and object parameters.</returns>
        public override DirectIOData DirectIO(int command, int data, object obj)
        {
            // The command number is not written to the debug log; only data and obj are.
            this.logMethodCall("DirectIO", data, obj);
            // Parameter conversion is done this way, because the UPOS spec is broken and doesn't
            // allow to use other parameter and return values than integers and strings for DirectIO:
            int[] udmData;
            object udmObject;
            // The arguments are converted before checkConnection, so a conversion error is
            // reported even when the adapter is not opened.
            UDMCommon.convertDirectIOArguments(data, obj, out udmData, out udmObject);
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer;
                // Only a String or a String array can be sent as the object argument; any other
                // type produced by the conversion ends the call with ErrorCode.Failure.
                if (udmObject is String)
                {
                    udmAnswer = this.udmDevice.call(this.udmDevice.method("directIO").withArgument(command).withArgument(udmData).withArgument((String)udmObject));
                }
                else if (udmObject is String[])
                {
                    udmAnswer = this.udmDevice.call(this.udmDevice.method("directIO").withArgument(command).withArgument(udmData).withArgument((String[])udmObject));
                }
                else
                {
                    throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);
                }
                UDMCommon.checkForError("DirectIO", udmAnswer);
                IUDMCallAnswer callAnswer = (IUDMCallAnswer) udmAnswer;
                // Two returned arguments mean the server sent back both the data array and a
                // string array; one means only the data array came back, and the string part is
                // left to the conversion helper.
                if (callAnswer.ReturnArgumentsCount == 2)
                {
                    // Returned arguments are indexed from 1 here, with the int array at index 1
                    // and the string array at index 2.
                    return this.logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1), callAnswer.ReturnArgument<string[]>(2)));
                }
                else if (callAnswer.ReturnArgumentsCount == 1)
                {
                    return this.logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1)));
                }
                else
                {
                    String msg = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
                    log.Error("DirectIO: " + msg);
                    throw new PosControlException(msg, ErrorCode.Failure);
                }

            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This method dispenses the specified amount of a particular currency.
        /// </summary>
        /// <param name="cashCounts">the cash counts to dispense</param>
        public override void DispenseCash(CashCount[] cashCounts)
        {
            this.logMethodCall("DispenseCash", (Object)cashCounts);
            UDMCommon.checkParams((Object)cashCounts);
            this.checkConnection();
            try
            {
                // The array is cast to Object above for the same reason; here it is converted to
                // the server's string form.
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("dispenseCash").withArgument(UDMCommon.convertFromCashCounts(cashCounts)));
                UDMCommon.checkForError("DispenseCash", udmAnswer);

            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("DispenseCash");
        }

        /// <summary>
        /// This method dispenses the specified amount of money. 
        /// </summary>
        /// <param name="amount">Ingoing amount to be dispensed</param>
        public override void DispenseChange(int amount)
        {
            this.logMethodCall("DispenseChange", amount);
            UDMCommon.checkParams(amount);
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("dispenseChange").withArgument(amount));
                UDMCommon.checkForError("DispenseChange", udmAnswer);

            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("DispenseChange");
        }

        /// <summary>
        /// This method ends a deposit transaction.
        /// </summary>
        /// <param name="success">Specifies the action to perform on the deposited funds.</param>
        public override void EndDeposit(CashDepositAction success)
        {
            this.logMethodCall("EndDeposit", success);
            UDMCommon.checkParams(success);
            this.checkConnection();
            try
            {
                // The deposit action is sent as its int value, so the server's numbering must
                // match CashDepositAction.
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("endDeposit").withArgument((int)success));
                UDMCommon.checkForError("EndDeposit", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("EndDeposit");
        }

        /// <summary>
        /// This method fixes the amount deposited and begins the counting process for individual denominations and currencies. 
        /// </summary>
        public override void FixDeposit()
        {
            this.logMethodCall("FixDeposit");
            UDMCommon.checkParams();
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("fixDeposit"));
                UDMCommon.checkForError("FixDeposit", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("FixDeposit");
        }

        /// <summary>
        /// Open a device (any type).
        /// </summary>
        public override void Open()
        {
            this.logMethodCall("Open");
            try
            {
                lock (this.creationLock)
                {
                    // A second Open is refused only while the old instance is still connected; a
                    // disconnected instance is replaced by a new factory and device, so a lost
                    // server connection can be recovered by calling Open again.
                    if (connected && !udmDevice.Disconnected)
                    {
                        throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
                    }
                    // A new factory is created on every Open, so Close always releases the
                    // instance to the factory that created it.
                    udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    udmDevice = udmDeviceInstanceFactory.createInstance("CashChanger");
                    if (udmDevice == null)
                    {
                        String msg = "UDM device instance for category 'CashChanger' could not be created";
                        log.Error(msg);
                        throw new PosControlException(msg, ErrorCode.NoService);
                    }
                    // The event handler is attached before connected is set, so no event can
                    // arrive for an instance that the adapter does not yet count as opened.
                    udmDevice.UDMEvent += new UDMEventHandler(onUDMEvent);
                    connected = true;
                }
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            // The remote open runs outside creationLock, so a slow server call does not block
            // Close or another Open waiting on the lock.
            try
            {

                // open call to Java CashChanger
                String javaName = GetConfigurationProperty(JAVA_OPENNAME_CONF_PROPERTY);
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("open").withArgument(javaName));
                UDMCommon.checkForError("Open", udmAnswer);
            }
            catch (Exception ex)
            {
                // If the remote open fails, the instance is given back to the factory and the
                // adapter returns to not opened, so the failed Open leaves nothing for Close to
                // clean up.
                if (this.connected && udmDeviceInstanceFactory != null && udmDevice != null)
                {
                    this.udmDevice.UDMEvent -= new UDMEventHandler(this.onUDMEvent);
                    udmDeviceInstanceFactory.releaseInstance(udmDevice);
                    connected = false;
                }
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("Open");
        }

        /// <summary>
        /// This method pauses or resumes a cash deposit transcation. 
        /// </summary>
        /// <param name="control">
        /// <para>Specifies the pause state for cash deposit transcation.</para>
        /// </param>
        public override void PauseDeposit(CashDepositPause control)
        {
            this.logMethodCall("PauseDeposit", control);
            UDMCommon.checkParams(control);
            this.checkConnection();
            try
            {
                // The pause control is sent as its int value, so the server's numbering must match
                // CashDepositPause.
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("pauseDeposit").withArgument((int)control));
                UDMCommon.checkForError("PauseDeposit", udmAnswer);
               
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("PauseDeposit");
        }

        /// <summary>
        /// This method is used to meet an end of day requirement where actual notes dispensed are verified.
        /// The method return cash counts corresponding to stock in the device
        /// </summary>
        /// <returns>Contains CashCount[]. CashCount is a structure containig Denomination and Count fields</returns>
        public override CashCounts ReadCashCounts()
        {
            // This method writes no debug log entries, unlike most other methods.
            this.checkConnection();
            try
            {
                // pass dummmy ref arguments due to problem in UDM server:
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("readCashCounts").withArgument(UDMCommon.dummyStringArray).withArgument(UDMCommon.dummyBoolArray));
                UDMCommon.checkForError("ReadCashCounts", udmAnswer);
                IUDMCallAnswer callAnswer = (IUDMCallAnswer)udmAnswer;
                // Both returned arguments are required, because the conversion reads the counts
                // and the discrepancy flag from the answer.
                if (callAnswer.ReturnArgumentsCount < 2)
                {
                    String msg = "the answer received from UDM server has less than 2 return arguments";
                    log.Error("ReadCashCounts: " + msg);
                    throw new PosControlException(msg, ErrorCode.Failure);
                }
                return UDMCommon.convertToCashCounts(callAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }
        
        /// <summary>
        /// Instructs the device to release exclusive-use of the device.
        /// </summary>
        public override void Release()
        {
            this.logMethodCall("Release");
            UDMCommon.checkParams();
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("release"));
                UDMCommon.checkForError("Release", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("Release");
        }

        /// <summary>
        /// This methods resets the statistics of the device.
        /// </summary>
        /// <param name="statistic">Name of the statistic.</param>
        public override void ResetStatistic(String statistic)
        {
            UDMCommon.checkParams(statistic);
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("resetStatistics").withArgument(statistic));
                UDMCommon.checkForError("ResetStatistic", udmAnswer);

            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This methods resets a list of statistics items.
        /// </summary>
        /// <param name="statistics">the names of the statistics items</param>
        public override void ResetStatistics(String[] statistics)
        {
            UDMCommon.checkParams(statistics);
            this.checkConnection();
            try
            {
                // Several names are sent as one comma-separated string, so a name that contains a
                // comma would be split into two on the server side.
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("resetStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("ResetStatistics", udmAnswer);

            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This methods resets all statistics items from a given category.
        /// </summary>
        /// <param name="statistics">the statistics category</param>
        public override void ResetStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            String statisticsCategory;
            switch (statistics)
            {
                case StatisticCategories.All:
                    // An empty category string selects every statistic; the prefixes M_ and U_
                    // select manufacturer and UPOS statistics.
                    statisticsCategory = String.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    statisticsCategory = "M_";
                    break;
                case StatisticCategories.Upos:
                    statisticsCategory = "U_";
                    break;
                default:
                    // Category values outside All, Manufacturer and Upos are rejected before any
                    // server call.
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("resetStatistics").withArgument(statisticsCategory));
                UDMCommon.checkForError("ResetStatistics", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This methods resets all statistics items supported by the command and pertaining of all catgeories.
        /// </summary>
        public override void ResetStatistics()
        {
            this.checkConnection();
            try
            {
                // The empty string selects all statistics, the same as passing
                // StatisticCategories.All.
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("resetStatistics").withArgument(String.Empty));
                UDMCommon.checkForError("ResetStatistics", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This method returns the specified statistic.
        /// </summary>
        /// <param name="statistic">the name of the statistic</param>
        /// <returns>A string in XML format containing the requested statistics. The format of the XML content is as described in the JavaPOS Statistics specification.</returns>
        public override string RetrieveStatistic(string statistic)
        {
            UDMCommon.checkParams(statistic);
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("retrieveStatistics").withArgument(statistic));
                UDMCommon.checkForError("RetrieveStatistic", udmAnswer);
                return ((IUDMCallAnswer)udmAnswer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This method returns a number of specified statistics.
        /// </summary>
        /// <param name="statistics">the names of the statistics</param>
        public override string RetrieveStatistics(string[] statistics)
        {
            UDMCommon.checkParams(statistics);
            this.checkConnection();
            try
            {
                // The names are joined with commas into the one string argument the server
                // expects.
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("RetrieveStatistics", udmAnswer);
                return ((IUDMCallAnswer)udmAnswer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This methods retrieves all statistics items from a given category.
        /// </summary>
        /// <param name="statistics">the statistics category</param>
        public override string RetrieveStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            String statisticsCategory;
            switch (statistics)
            {
                case StatisticCategories.All:
                    statisticsCategory = String.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    statisticsCategory = "M_";
                    break;
                case StatisticCategories.Upos:
                    statisticsCategory = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("retrieveStatistics").withArgument(statisticsCategory));
                UDMCommon.checkForError("RetrieveStatistics", udmAnswer);
                return ((IUDMCallAnswer)udmAnswer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This methods retrieves all statistics items supported by the command and pertaining of all catgeories.
        /// </summary>
        public override string RetrieveStatistics()
        {
            this.checkConnection();
            try
            {
                // The empty string selects all statistics, the same as StatisticCategories.All.
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("retrieveStatistics").withArgument(String.Empty));
                UDMCommon.checkForError("RetrieveStatistics", udmAnswer);
                return ((IUDMCallAnswer)udmAnswer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This method updates the firmware on the device. 
        /// </summary>
        /// <param name="firmwareFileName">File path or device URI to where the firmware to be downloaded is stored.</param>
        public override void UpdateFirmware(string firmwareFileName)
        {
            this.logMethodCall("UpdateFirmware", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("updateFirmware").withArgument(firmwareFileName));
                UDMCommon.checkForError("UpdateFirmware", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            this.logMethodCallReturn("UpdateFirmware");
        }

        /// <summary>
        /// This method updates a specific statistic.
        /// </summary>
        public override void UpdateStatistic(string name, object value)
        {
            UDMCommon.checkParams(name, value);
            this.checkConnection();
            try
            {
                // Name and value are sent as one "name=value" string; value.ToString decides how
                // the value appears.
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("updateStatistics").withArgument(name + "=" + value.ToString()));
                UDMCommon.checkForError("UpdateStatistic", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This methods updates all statistics items from a given category.
        /// </summary>
        /// <param name="statistics">the statistics category</param>
        /// <param name="value">the value to set</param>
        public override void UpdateStatistics(StatisticCategories statistics, object value)
        {
            UDMCommon.checkParams(statistics, value);
            String statisticsCategory;
            switch (statistics)
            {
                case StatisticCategories.All:
                    // The category prefix ends in "=" so that appending the value gives a
                    // "prefix=value" entry; with All the prefix is empty, for example "=5".
                    statisticsCategory = "=";
                    break;
                case StatisticCategories.Manufacturer:
                    statisticsCategory = "M_=";
                    break;
                case StatisticCategories.Upos:
                    statisticsCategory = "U_=";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // A null value is rejected here as ErrorCode.Illegal before it is appended to the
            // string.
            if (value == null)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            statisticsCategory += value;

            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("updateStatistics").withArgument(statisticsCategory));
                UDMCommon.checkForError("UpdateStatistics", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// This methods updates a list of statistic name/value pairs.
        /// </summary>
        /// <param name="statistics">the statistics to update</param>
        public override void UpdateStatistics(Statistic[] statistics)
        {
            UDMCommon.checkParams(statistics);
            // An empty array is rejected, so the server never receives an empty update list.
            if (statistics.Length == 0)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            String[] updateStatistics = new String[statistics.Length];
            int i = 0;
            foreach (Statistic statistic in statistics)
            {
                // Every entry needs a name and a value; one bad entry rejects the whole call
                // before anything is sent.
                if (statistic == null || statistic.Name == null || statistic.Value == null)
                {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }
                // Entries are built as "name=value" and joined with commas, for example "A=1,B=2".
                updateStatistics[i++] = statistic.Name + "=" + statistic.Value;
            }
            this.checkConnection();
            try
            {
                IUDMAnswer udmAnswer = this.udmDevice.call(this.udmDevice.method("updateStatistics").withArgument(String.Join(",", updateStatistics)));
                UDMCommon.checkForError("UpdateStatistics", udmAnswer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        #endregion Methods
    }
}
