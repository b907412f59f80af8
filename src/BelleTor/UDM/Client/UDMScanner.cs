/*
 * Maps the POS for .NET Scanner API onto a remote UDM device instance. Each property access and
 * each method call becomes a named remote call such as getClaimed or setDeviceEnabled; the answer
 * is checked for errors, and its return value is cast or converted to the .NET type. Open gets the
 * remote instance from a factory under a lock, subscribes to its events and sends the remote open.
 * Close sends the remote close and then releases the instance in every case, even when that remote
 * close fails. Every other member calls checkConnection first, so Open must succeed before
 * anything else works. Remote events pass through onUDMEvent to the stored handlers, and
 * exceptions from remote calls are rethrown through UDMCommon.asPosControlException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.PointOfService;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    /// <summary>
    /// POS for .NET finds this class through the ServiceObject attribute and lists it as a Scanner
    /// service object under the name given here. The two trailing numbers are the UPOS major and
    /// minor version the attribute declares.
    /// </summary>
    [ServiceObject(DeviceType.Scanner, "ScannerUDMAdapter", "Generic adapter class for Scanner category for accessing JavaPOS Scanner device service via UDM", 1, 12)]
    public class UDMScanner : Scanner
    {
        #region constants

        /// <summary>
        /// This is the key of the service object configuration property whose value Open passes as
        /// the only argument of the remote open call.
        /// </summary>
        internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";

        #endregion constants

        #region locals

        /// <summary>
        /// lock object used for synchronizing creation and releasing of UDM instances
        /// </summary>
        private readonly System.Object creationLock = new System.Object();

        /// <summary>
        /// the log4net logging object unique for this class 
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(UDMScanner));

        /// <summary>
        /// UDM device instance factory used for creating the UDM instance for this POS device object
        /// </summary>
        private IUDMDeviceInstanceFactory udmDeviceInstanceFactory;

        /// <summary>
        /// flag indicates whether the device object is connected to a UDM device
        /// </summary>
        private volatile bool connected;

        /// <summary>
        /// the connected UDM instance device representing the projected device 
        /// </summary>
        private IUDMDeviceInstance udmDevice;

        #endregion locals

        #region utils

        /// <summary>
        /// checks connection of this POS object to an UDM device
        /// </summary>
        /// <exception cref="PosControlException">during the check an error was detected</exception>
        private void checkConnection()
        {
            // The flag is tested first because udmDevice is still null before the first successful
            // Open, and reading Disconnected on it would fail with a null reference instead of a
            // POS error.
            if (!connected)
            {
                throw new PosControlException("service object not opened", ErrorCode.Closed);
            }

            // An object that is open but whose remote instance reports Disconnected is also
            // rejected with ErrorCode.Closed. It carries Int32.MaxValue as the extended error
            // code, which lets callers tell it apart from the not-opened case above.
            if (udmDevice.Disconnected)
            {
                throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, Int32.MaxValue);
            }
        }

        /// <summary>
        /// logging support method for getting property values
        /// </summary>
        /// <param name="propertyName">property name</param>
        private void logGetProperty(string propertyName)
        {
            // The IsDebugEnabled guard keeps formatting and UDMCommon.ToString from running when
            // debug logging is off. Each logging helper in this region uses the same guard.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Scanner.{0} getter called", propertyName);
            }
        }

        /// <summary>
        /// logging support method for property values getters return
        /// </summary>
        /// <typeparam name="PropertyType">type of the property</typeparam>
        /// <param name="propertyName">property name</param>
        /// <param name="returnValue">return value</param>
        /// <returns>return value</returns>
        private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                // The value is rendered through UDMCommon.ToString rather than string formatting
                // alone, so arrays and other values are formatted the same way in every log line
                // of this class.
                log.DebugFormat("Scanner.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
            }

            // The argument is returned unchanged, so a getter can wrap its return expression in
            // this call and log the value without a separate local.
            return returnValue;
        }

        /// <summary>
        /// logging support method for property values setting
        /// </summary>
        /// <typeparam name="PropertyType">type of the property</typeparam>
        /// <param name="propertyName">property name</param>
        /// <param name="value">property value to see</param>
        private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
        {
            if (log.IsDebugEnabled)
            {
                // The value is logged before checkConnection and the remote call run, so this
                // entry also appears for set attempts that then fail.
                log.DebugFormat("Scanner.{0} = {1} called", propertyName, UDMCommon.ToString(value));
            }
        }

        /// <summary>
        /// logging support method for property values setters return
        /// </summary>
        /// <param name="propertyName">property name</param>
        private void logSetPropertyReturn(string propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Scanner.{0} setter returns", propertyName);
            }
        }

        /// <summary>
        /// logging support method for method calls
        /// </summary>
        /// <param name="methodName">method name</param>
        /// <param name="argumentList">method arguments</param>
        private void logMethodCall(string methodName, params object[] argumentList)
        {
            if (log.IsDebugEnabled)
            {
                // The argument text is built only inside the debug guard, so no StringBuilder is
                // allocated on normal calls.
                StringBuilder argumentStringBuilder = new StringBuilder();
                foreach (object argument in argumentList)
                {
                    // Each argument is appended followed by a comma. If the arguments render as 5
                    // and abc, the builder holds "5,abc," at the end of the loop.
                    argumentStringBuilder.Append(String.Format("{0},", UDMCommon.ToString(argument)));
                }
                // The trailing comma is cut off only when something was appended. With no
                // arguments the length is 0, and Remove would otherwise be called with start index
                // -1 and throw.
                if (argumentStringBuilder.Length > 0)
                {
                    argumentStringBuilder.Remove(argumentStringBuilder.Length - 1, 1);
                }
                log.DebugFormat("Scanner.{0}({1}) called", methodName, argumentStringBuilder.ToString());
            }
        }

        /// <summary>
        /// logging support method for method call without return value returning
        /// </summary>
        /// <param name="methodName">method name</param>
        private void logMethodCallReturn(string methodName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Scanner.{0}() returns", methodName);
            }
        }

        /// <summary>
        /// logging support method for method call with return value
        /// </summary>
        /// <typeparam name="ReturnType">type of the return value</typeparam>
        /// <param name="methodName">method name</param>
        /// <param name="returnValue">return value</param>
        /// <returns>return value</returns>
        private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Scanner.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
            }

            // The value is returned unchanged, so methods can log and return in one expression.
            return returnValue;
        }

        #endregion utils

        #region event proxying

        #region locals

        /// <summary>
        /// Data event handler to call into when UDM event is received
        /// </summary>
        private DataEventHandler dataEventHandler;

        /// <summary>
        /// DirectIO event handler to call into when UDM event is received
        /// </summary>
        private DirectIOEventHandler directIOEventHandler;

        /// <summary>
        /// Error event handler to call into when UDM event is received
        /// </summary>
        private DeviceErrorEventHandler errorEventHandler;

        /// <summary>
        /// StatusUpdate event handler to call into when UDM event is received
        /// </summary>
        private StatusUpdateEventHandler statusUpdateEventHandler;

        #endregion locals

        #region Events

        /// <summary>
        /// <see cref="Scanner.DataEvent"/>
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2002:DoNotLockOnObjectsWithWeakIdentity")]
        public override event DataEventHandler DataEvent
        {
            // Synchronized makes the accessor lock on this instance while it runs, so two threads
            // subscribing at once cannot lose a delegate during the read, combine and write that
            // += performs. The CA2002 suppression above concerns exactly that lock on the object
            // itself.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Handlers are stored in a private field instead of a base event, because
                // onUDMEvent invokes this field itself whenever the remote instance reports a data
                // event.
                dataEventHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Removing a delegate that was never added leaves the field unchanged, because
                // that is how delegate subtraction works.
                dataEventHandler -= value;
            }
        }

        /// <summary>
        /// <see cref="Scanner.DirectIOEvent"/>
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2002:DoNotLockOnObjectsWithWeakIdentity")]
        public override event DirectIOEventHandler DirectIOEvent
        {
            // Same locking scheme as DataEvent. The field is read by the DirectIO branch of
            // onUDMEvent.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                directIOEventHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                directIOEventHandler -= value;
            }
        }

        /// <summary>
        /// <see cref="Scanner.ErrorEvent"/>
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2002:DoNotLockOnObjectsWithWeakIdentity")]
        public override event DeviceErrorEventHandler ErrorEvent
        {
            // Same locking scheme as DataEvent. The ErrorEvent branch of onUDMEvent also depends
            // on this field, because it decides whether an error response is sent back at all.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                errorEventHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                errorEventHandler -= value;
            }
        }

        /// <summary>
        /// <see cref="Scanner.StatusUpdateEvent"/>
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2002:DoNotLockOnObjectsWithWeakIdentity")]
        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            // Same locking scheme as DataEvent. The field is read by the StatusUpdate branch of
            // onUDMEvent.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                statusUpdateEventHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                statusUpdateEventHandler -= value;
            }
        }

        #endregion Events

        #region Event proxying method

        /// <summary>
        /// This method is attached to udmDevice.UDMEvent in Open and detached in Close or in a
        /// failed Open. It picks the handler field by the runtime type of the event arguments,
        /// passes this adapter as sender instead of the remote instance, and only logs argument
        /// types it does not know.
        /// </summary>
        private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("UDM event {0} for Scanner received", posEventArgs);
            }

            if (posEventArgs is DataEventArgs)
            {
                // When no handler is registered the event is dropped. Nothing is queued, so a
                // subscriber added later never sees earlier data events.
                if (dataEventHandler != null)
                {
                    DataEventArgs eventArgs = (DataEventArgs)posEventArgs; 
                    this.dataEventHandler(this, eventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Data event with status {0} has been fired", eventArgs.Status);
                    }   
                }
            }
            else if (posEventArgs is DirectIOEventArgs)
            {
                // A DirectIO event without a subscriber is dropped the same way as a data event.
                if (directIOEventHandler != null)
                {
                    DirectIOEventArgs eventArgs = (DirectIOEventArgs)posEventArgs; 
                    this.directIOEventHandler(this, eventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("DirectIO event with event number {0} has been fired", eventArgs.EventNumber);
                    }   
                }
            }
            else if (posEventArgs is DeviceErrorEventArgs)
            {
                // The error branch is the only one that answers the device, and it does so only
                // when an error handler exists; without a subscriber no response is sent back.
                if (errorEventHandler != null)
                {
                    DeviceErrorEventArgs eventArgs = (DeviceErrorEventArgs)posEventArgs; 
                    this.errorEventHandler(this, eventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("error event with error {0}/{1} has been fired", eventArgs.ErrorCode, eventArgs.ErrorCodeExtended);
                        log.DebugFormat("send back error event response {0}", eventArgs.ErrorResponse);
                    }
                    // Handlers may change ErrorResponse on the shared event arguments. The value
                    // read after they return is what sendErrorEventResponse sends, through the
                    // field udmDevice rather than the udmInstance parameter.
                    udmDevice.sendErrorEventResponse(eventArgs.ErrorResponse);
                }
            }
            else if (posEventArgs is StatusUpdateEventArgs)
            {
                if (statusUpdateEventHandler != null)
                {
                    StatusUpdateEventArgs eventArgs = (StatusUpdateEventArgs)posEventArgs; 
                    this.statusUpdateEventHandler(this, eventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("StatusUpdate event with status {0} has been fired", eventArgs.Status);
                    }   
                }
            }
            else
            {
                // Argument types outside the four handled ones are only logged, and only at debug
                // level.
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Unknown event received: {0}", posEventArgs);
                }
            }
        }

        #endregion Event proxying method

        #endregion event proxying

        #region Public properties

        /// <summary>
		/// <see cref="Scanner.CapCompareFirmwareVersion"/>
		/// </summary>
		public override bool CapCompareFirmwareVersion
		{
			get 
            {
                // Every remote getter follows the same order: log the call, check the connection,
                // call the remote getter, check the answer for errors, cast it to IUDMCallAnswer
                // and read the typed value, then log and return it.
                logGetProperty("CapCompareFirmwareVersion");
                // checkConnection runs outside the try. Its PosControlException reaches the caller
                // as thrown, while failures inside the try are rethrown through
                // asPosControlException.
                checkConnection();
                try
                {
                    // method names the remote operation and call sends it and returns the answer.
                    // The remote name follows the Java getter form of the property.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));
                    // The error check runs before the cast to IUDMCallAnswer, so a reported remote
                    // error surfaces as an exception instead of a value read from a failed answer.
                    UDMCommon.checkForError("CapCompareFirmwareVersion", answer);
                    return logGetPropertyReturn("CapCompareFirmwareVersion", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    // Any exception from the call, the error check or the cast, including a failed
                    // cast, leaves through UDMCommon.asPosControlException.
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}
		
        /// <summary>
		/// <see cref="Scanner.CapPowerReporting"/>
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
                    // The remote side returns the capability as an int that is cast straight to
                    // PowerReporting, so the numeric values must line up on both sides.
                    return logGetPropertyReturn("CapPowerReporting", (PowerReporting)((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}
		
        /// <summary>
		/// <see cref="Scanner.CapStatisticsReporting"/>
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
                    // Same pattern as CapCompareFirmwareVersion, with the remote boolean read
                    // directly.
                    return logGetPropertyReturn("CapStatisticsReporting", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}
		
        /// <summary>
		/// <see cref="Scanner.CapUpdateFirmware"/>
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
                    // Same pattern as CapCompareFirmwareVersion, with the remote boolean read
                    // directly.
                    return logGetPropertyReturn("CapUpdateFirmware", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}
		
        /// <summary>
		/// <see cref="Scanner.CapUpdateStatistics"/>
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
                    // Same pattern as CapCompareFirmwareVersion, with the remote boolean read
                    // directly.
                    return logGetPropertyReturn("CapUpdateStatistics", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}

		/// <summary>
		/// <see cref="Scanner.CheckHealthText"/>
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
                    // The text is fetched remotely on every read; CheckHealth also reads this
                    // property to build its result.
                    return logGetPropertyReturn("CheckHealthText", ((IUDMCallAnswer)answer).ReturnValue<string>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
			}
		}

		/// <summary>
		/// <see cref="Scanner.Claimed"/>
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
                    // Whether the device is claimed is asked of the remote side on each read, not
                    // tracked locally by Claim or Release.
                    return logGetPropertyReturn("Claimed", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}

		/// <summary>
		/// <see cref="Scanner.DataCount"/>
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
                    // The count is read remotely on each access; no local queue of data events is
                    // kept here.
                    return logGetPropertyReturn("DataCount", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}

		/// <summary>
		/// <see cref="Scanner.ServiceObjectDescription"/>
		/// </summary>
		public override string ServiceObjectDescription
		{ 
			get
			{
                logGetProperty("ServiceObjectDescription");
                checkConnection();
                try
                {
                    // The .NET ServiceObjectDescription corresponds to the remote
                    // getDeviceServiceDescription; the names differ between the two APIs.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceServiceDescription"));
                    UDMCommon.checkForError("ServiceObjectDescription", answer);
                    return logGetPropertyReturn("ServiceObjectDescription", ((IUDMCallAnswer)answer).ReturnValue<string>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}

		/// <summary>
		/// <see cref="Scanner.ServiceObjectVersion"/>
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
                    // The remote version arrives as one integer that packs three parts in decimal
                    // groups of three digits.
                    int serviceObjectVersionInt = ((IUDMCallAnswer)answer).ReturnValue<int>();
                    // Millions give the major part, the next three digits the minor part and the
                    // last three the build. For example, 1012003 gives 1012003 / 1000000 = 1,
                    // 12003 / 1000 = 12 and 3, so the result is Version 1.12.3.
                    return logGetPropertyReturn("ServiceObjectVersion", 
                                                new Version(serviceObjectVersionInt / 1000000, serviceObjectVersionInt % 1000000 / 1000, serviceObjectVersionInt % 1000));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}
		
        
        /// <summary>
		/// <see cref="Scanner.DeviceDescription"/>
		/// </summary>
		public override string DeviceDescription
		{ 
			get
			{ 
                logGetProperty("DeviceDescription");
                checkConnection();
                try
                {
                    // DeviceDescription is served by the remote getPhysicalDeviceDescription, not
                    // by a call named after the .NET property.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPhysicalDeviceDescription"));
                    UDMCommon.checkForError("DeviceDescription", answer);
                    return logGetPropertyReturn("DeviceDescription", ((IUDMCallAnswer)answer).ReturnValue<string>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}

		/// <summary>
		/// <see cref="Scanner.DeviceName"/>
		/// </summary>
		public override string DeviceName
		{ 
			get 
			{
                logGetProperty("DeviceName");
                checkConnection();
                try
                {
                    // DeviceName is served by the remote getPhysicalDeviceName.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPhysicalDeviceName"));
                    UDMCommon.checkForError("DeviceName", answer);
                    return logGetPropertyReturn("DeviceName", ((IUDMCallAnswer)answer).ReturnValue<string>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}
		
        /// <summary>
		/// <see cref="Scanner.PowerState"/>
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
                    // The int from the remote side is cast directly to PowerState, with no range
                    // check on the value.
                    return logGetPropertyReturn("PowerState", (PowerState)((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}

		/// <summary>
		/// <see cref="Scanner.ScanData"/>
		/// </summary>
		public override byte[] ScanData 
		{
			get 
            {
                logGetProperty("ScanData");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getScanData"));
                    UDMCommon.checkForError("ScanData", answer);
                    // The scan data arrives as a string and is turned into bytes by
                    // UDMCommon.createByteArrayFromString; that method decides how characters map
                    // to bytes.
                    return logGetPropertyReturn("ScanData", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}

		/// <summary>
		/// <see cref="Scanner.ScanDataLabel"/>
		/// </summary>
		public override byte[] ScanDataLabel
		{ 
			get 
			{
                logGetProperty("ScanDataLabel");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getScanDataLabel"));
                    UDMCommon.checkForError("ScanDataLabel", answer);
                    // Converted from the remote string in the same way as ScanData.
                    return logGetPropertyReturn("ScanDataLabel", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}

		/// <summary>
		/// <see cref="Scanner.ScanDataType"/>
		/// </summary>
		public override BarCodeSymbology ScanDataType
		{ 
			get 
			{
                logGetProperty("ScanDataType");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getScanDataType"));
                    UDMCommon.checkForError("ScanDataType", answer);
                    // The symbology code is cast directly from the remote int to BarCodeSymbology,
                    // so an unlisted code becomes an unnamed enum value and does not throw.
                    return logGetPropertyReturn("ScanDataType", (BarCodeSymbology)((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}

		/// <summary>
		/// <see cref="Scanner.State"/>
		/// </summary>
		public override ControlState State 
		{
			get 
            {
                logGetProperty("State");
                // unlike other methods throwing POSException in case there is no connection, this method
                // must return a device state otherwise consumer might think there is an internal
                // error within POS for .NET or JavaPOS driver if an error is returned as state
                if (!connected)
                {
                    // A closed object reports ControlState.Closed here instead of throwing, as the
                    // comment above explains.
                    return ControlState.Closed;
                }

                // A lost remote connection is reported as Idle instead of raising the Closed error
                // that checkConnection would throw.
                if (udmDevice.Disconnected)
                {
                    return ControlState.Idle;
                }
 
                // Both failing conditions have just been handled, so this check passes unless the
                // connection changes between the tests above and this line.
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getState"));
                    UDMCommon.checkForError("State", answer);
                    // Only a connected, reachable object gets its state from the remote getState,
                    // cast from int to ControlState.
                    return logGetPropertyReturn("State", (ControlState)((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
		}		

        /// <summary>
		/// <see cref="Scanner.AutoDisable"/>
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
                    return logGetPropertyReturn("AutoDisable", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
			set 
            {
                // Setters follow the getter order: log, check the connection, send the set call
                // with the value as its argument, and check the answer.
                logSetProperty("AutoDisable", value);
                checkConnection();
                try
                {
                    // withArgument adds the new value to the request, and it can be chained to add
                    // more arguments in order.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setAutoDisable").withArgument(value));
                    UDMCommon.checkForError("AutoDisable", answer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                // The return is logged only after the remote call and the error check succeed; a
                // failure leaves through the catch before this line.
                logSetPropertyReturn("AutoDisable");
            }
		}
		
        /// <summary>
		/// <see cref="Scanner.DataEventEnabled"/>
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
                    return logGetPropertyReturn("DataEventEnabled", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
			set 
            {
                logSetProperty("DataEventEnabled", value);
                checkConnection();
                try
                {
                    // The remote side does the enabling; this adapter keeps no local copy of the
                    // flag.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setDataEventEnabled").withArgument(value));
                    UDMCommon.checkForError("DataEventEnabled", answer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                logSetPropertyReturn("DataEventEnabled");
            }
		}
		
        /// <summary>
		/// <see cref="Scanner.DecodeData"/>
		/// </summary>
		public override bool DecodeData
		{
			get 
            {
                logGetProperty("DecodeData");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDecodeData"));
                    UDMCommon.checkForError("DecodeData", answer);
                    return logGetPropertyReturn("DecodeData", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
			set 
            {
                logSetProperty("DecodeData", value);
                checkConnection();
                try
                {
                    // The value is forwarded unchanged to the remote setDecodeData.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setDecodeData").withArgument(value));
                    UDMCommon.checkForError("DecodeData", answer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                logSetPropertyReturn("DecodeData");
            }
		}

		/// <summary>
		/// <see cref="Scanner.DeviceEnabled"/>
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
                    return logGetPropertyReturn("DeviceEnabled", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
			set 
            {
                logSetProperty("DeviceEnabled", value);
                checkConnection();
                try
                {
                    // Enabling is forwarded like the other setters.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setDeviceEnabled").withArgument(value));
                    UDMCommon.checkForError("DeviceEnabled", answer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                logSetPropertyReturn("DeviceEnabled");
            }
		}
		
        /// <summary>
		/// <see cref="Scanner.FreezeEvents"/>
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
                    return logGetPropertyReturn("FreezeEvents", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
			set 
            {
                logSetProperty("FreezeEvents", value);
                checkConnection();
                try
                {
                    // The remote setFreezeEvents holds the frozen state; onUDMEvent passes on
                    // whatever arrives and does not look at this flag.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setFreezeEvents").withArgument(value));
                    UDMCommon.checkForError("FreezeEvents", answer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                logSetPropertyReturn("FreezeEvents");
            }
		}
		
        /// <summary>
		/// <see cref="Scanner.PowerNotify"/>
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
                    // The remote int is cast straight to PowerNotification.
                    return logGetPropertyReturn("PowerNotify", (PowerNotification)((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
            }
			set 
            {
                logSetProperty("PowerNotify", value);
                checkConnection();
                try
                {
                    // The enum is sent as its int value, because that is the form the remote
                    // getter returns and this adapter casts back.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setPowerNotify").withArgument((int)value));
                    UDMCommon.checkForError("PowerNotify", answer);
                }
                catch (Exception ex)
                {
                    throw UDMCommon.asPosControlException(ex);
                }
                logSetPropertyReturn("PowerNotify");
            }
		}

        #endregion Public properties
	
        #region Public methods

        /// <summary>
		/// <see cref="Scanner.CheckHealth"/>
		/// </summary>
		/// <param name="level">HealthCheckLevel</param>
		/// <returns><see cref="Scanner.CheckHealthText"/></returns>
		public override string CheckHealth(HealthCheckLevel level)
		{
			logMethodCall("CheckHealth");

            checkConnection();
            try
            {
                // The health level is sent as its int value.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("checkHealth").withArgument((int)level));
                UDMCommon.checkForError("CheckHealth", answer);
                // The result is not taken from the checkHealth answer. Reading CheckHealthText
                // starts a second remote call, getCheckHealthText, after the check has succeeded.
                return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }
		
        /// <summary>
		/// <see cref="Scanner.Claim"/>
		/// </summary>
		/// <param name="timeout">Timeout</param>
		public override void Claim(int timeout)
		{
			logMethodCall("Claim", timeout);
            // The argument check runs before the connection check, so the order of any errors is
            // parameters first, then connection.
            UDMCommon.checkParams(timeout);
            checkConnection();
            try
            {
                // The timeout is forwarded unchanged as the only argument of the remote claim.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("claim").withArgument(timeout));
                UDMCommon.checkForError("Claim", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            logMethodCallReturn("Claim");			
		} 
		
        /// <summary>
		/// <see cref="Scanner.ClearInput"/>
		/// </summary>
		public override void ClearInput()
		{
			logMethodCall("ClearInput");
            // checkParams is called with no arguments here, keeping the same check-then-connect
            // order as the methods that take parameters.
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                // The remote clearInput takes no arguments; the answer is only checked for errors.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("clearInput"));
                UDMCommon.checkForError("ClearInput", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            logMethodCallReturn("ClearInput");			
		} 
		
        /// <summary>
		/// <see cref="Scanner.ClearInputProperties"/>
		/// </summary>
		public override void ClearInputProperties()
		{
			logMethodCall("ClearInputProperties");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                // Same pattern as ClearInput, with the remote clearInputProperties.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("clearInputProperties"));
                UDMCommon.checkForError("ClearInputProperties", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            logMethodCallReturn("ClearInputProperties");			
		}

		/// <summary>
		/// <see cref="Scanner.Close"/>
		/// </summary>
		public override void Close()
		{
			logMethodCall("Close");

            try
            {
                // Closing an object that is not open raises Closed. The finally below then does
                // nothing, because connected is still false.
                if (!connected)
                {
                    throw new PosControlException("service object not opened", ErrorCode.Closed);
                }
                // When the remote instance is already disconnected, the remote close is skipped so
                // that Close does not fail. The finally below still releases the instance.
                if (udmDevice.Disconnected)
                {
                    // do nothing, don't want to get exception here 
                }
                else
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("close"));
                    UDMCommon.checkForError("Close", answer);
                }                
            }
            catch (Exception ex)
            {
                // A failed remote close is still rethrown to the caller, but only after the
                // finally has released the instance and cleared connected.
                throw UDMCommon.asPosControlException(ex);
            }
            finally
            {
                // The release runs under creationLock so it cannot interleave with Open creating a
                // new instance. It re-tests connected inside the lock, so a second Close or a race
                // with another Close releases the instance only once.
                lock (creationLock)
                {
                    if (connected)
                    {
                        // The event handler is detached before the instance goes back to the
                        // factory, so no remote event reaches onUDMEvent through an instance that
                        // was already released.
                        udmDevice.UDMEvent -= onUDMEvent;
                        udmDeviceInstanceFactory.releaseInstance(udmDevice);
                        // Clearing the flag last puts the object in the closed state. Later calls
                        // then fail in checkConnection, and State returns Closed.
                        connected = false;
                    }
                }
            }
            logMethodCallReturn("Close");				
		} 
		
        /// <summary>
		/// <see cref="Scanner.CompareFirmwareVersion"/>
		/// </summary>
		/// <param name="firmwareFileName">FirmwareFileName</param>
		/// <returns><see cref="CompareFirmwareResult"/></returns>
		public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
		{
			logMethodCall("CompareFirmwareVersion", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();
            try
            {
                // The one-element int array is a holder for the out value of the remote
                // compareFirmwareVersion; the result comes back in the answer as an int array.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new int[1]));
                UDMCommon.checkForError("CompareFirmwareVersion", answer);
                IUDMCallAnswer callAnswer = (IUDMCallAnswer)answer;
                // An answer with no return arguments is turned into a Failure error instead of
                // being indexed.
                if (callAnswer.ReturnArgumentsCount < 1)
                {
                    string errorMessage = "the answer received from UDM server has less than 1 return argument";
                    log.Error("CompareFirmwareResult: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }
                // The first element of the returned array is cast directly to
                // CompareFirmwareResult.
                return logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult)callAnswer.ReturnValue<int[]>()[0]);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

		/// <summary>
		/// <see cref="Scanner.DirectIO"/>
		/// </summary>
		/// <param name="command">Command</param>
		/// <param name="data">Data</param>
		/// <param name="obj">Object</param>
		/// <returns><see cref="DirectIOData"/></returns>
		public override DirectIOData DirectIO(int command, int data, object obj)
		{
			logMethodCall("DirectIO", data, obj);

            int[] numberData;
            object objectData;
            // UDMCommon.convertDirectIOArguments splits the .NET data and object arguments into
            // the int array and the string or string array form that the remote directIO accepts.
            // The conversion runs before the connection check.
            UDMCommon.convertDirectIOArguments(data, obj, out numberData, out objectData);
            checkConnection();
            try
            {
                IUDMAnswer answer;
                // Only the two object forms that the conversion can produce are sent; any other
                // type ends in the Failure exception below without a remote call.
                if (objectData is string)
                {
                    // The command, the number array and the object value are added in that order,
                    // as the remote directIO takes them.
                    answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(numberData).withArgument((string)objectData));
                }
                else if (objectData is string[])
                {
                    answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(numberData).withArgument((string[])objectData));
                }
                else
                {
                    throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);
                }

                UDMCommon.checkForError("DirectIO", answer);

                IUDMCallAnswer callAnswer = (IUDMCallAnswer)answer;
                // With two return arguments, argument 1 holds the numeric data and argument 2 the
                // string data, and both go into the DirectIOData.
                if (callAnswer.ReturnArgumentsCount == 2)
                {
                    return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1), 
                                                                                                    callAnswer.ReturnArgument<string[]>(2)));
                }
                else
                {
                    // With one return argument only the numeric data is returned, through the
                    // one-argument overload of convertToDirectIOData.
                    if (callAnswer.ReturnArgumentsCount == 1)
                    {
                        return logMethodCallReturnWithValue("DirectIO",  UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1)));
                    }
                    else 
                    {
                        // Any other count of return arguments, including zero, becomes a Failure
                        // error.
                        string errorMessage = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
                        log.Error("DirectIO: " + errorMessage);
                        throw new PosControlException(errorMessage, ErrorCode.Failure);
                    }
                }
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}
		
        /// <summary>
		/// <see cref="Scanner.Open"/>
		/// </summary>
		public override void Open()
		{
			logMethodCall("Open");

            string errorMessage;
            IUDMAnswer answer;
            try
            {
                // Creating the instance, subscribing and setting connected all happen under
                // creationLock, so a concurrent Close sees either the old state or the new one.
                lock (creationLock)
                {
                    // Opening again is refused only while the current instance is still reachable.
                    // If the remote side reports Disconnected, Open goes on and replaces the
                    // instance.
                    if (connected && !udmDevice.Disconnected)
                    {
                        throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
                    }

                    // A new factory is created on every Open, and the same factory is later used
                    // to release the instance it created.
                    udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    udmDevice = udmDeviceInstanceFactory.createInstance(DeviceType.Scanner);
                    // A null instance from the factory becomes a NoService error. connected stays
                    // false, so the object stays closed.
                    if (udmDevice == null)
                    {
                        errorMessage = "UDM device instance for category 'Scanner' could not be created";
                        log.Error(errorMessage);
                        throw new PosControlException(errorMessage, ErrorCode.NoService);
                    }
                    // The handler is attached and connected is set before the remote open. If that
                    // open fails, both must be undone, and the catch below does that.
                    udmDevice.UDMEvent += onUDMEvent;
                    connected = true;
                }
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }

            // The remote open runs outside the lock, so a slow open does not block a concurrent
            // Close from taking creationLock.
            try
            {
                // The open name is read from this service object's configuration property named by
                // JAVA_OPENNAME_CONF_PROPERTY and passed on unchanged.
                string javaOpenName = GetConfigurationProperty(JAVA_OPENNAME_CONF_PROPERTY);
                answer = udmDevice.call(udmDevice.method("open").withArgument(javaOpenName));
                UDMCommon.checkForError("Open", answer);
            }
            catch (Exception ex)
            {
                // On failure the event handler is detached, the instance is released and connected
                // is cleared. The object then returns to the closed state, and a later Open can
                // start from scratch.
                if (connected && udmDeviceInstanceFactory != null && udmDevice != null)
                {
                    udmDevice.UDMEvent -= onUDMEvent;
                    udmDeviceInstanceFactory.releaseInstance(udmDevice);
                    connected = false;
                }
                throw UDMCommon.asPosControlException(ex);
            }
            logMethodCallReturn("Open");			
		} 
		
        /// <summary>
		/// <see cref="Scanner.Release"/>
		/// </summary>
		public override void Release()
		{
			logMethodCall("Release");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                // The remote release takes no arguments; claim state is kept only on the remote
                // side.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("release"));
                UDMCommon.checkForError("Release", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            logMethodCallReturn("Release");				
		}

		/// <summary>
		/// <see cref="Scanner.ResetStatistic"/>
		/// </summary>
		/// <param name="statistic">Statistic</param>
		public override void ResetStatistic(string statistic)
		{
            UDMCommon.checkParams(statistic);
            checkConnection();
            try
            {
                // A single statistic name is sent to the same remote resetStatistics that the list
                // and category overloads use.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic));
                UDMCommon.checkForError("ResetStatistic", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}                                                                

		/// <summary>
		/// <see cref="Scanner.ResetStatistics(string[])"/>
		/// </summary>
		/// <param name="statistics">Array containing valid Statistic Names</param>
		public override void ResetStatistics(string[] statistics)
		{
            UDMCommon.checkParams(statistics);
            checkConnection();
            try
            {
                // The names are joined with commas into one string, so {"A", "B"} is sent as
                // "A,B".
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("ResetStatistics", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}                 
		
        /// <summary>
		/// <see cref="Scanner.ResetStatistics(StatisticCategories)"/>
		/// </summary>
		/// <param name="statistics">The statistic or group of statistics to reset.</param>
		public override void ResetStatistics(StatisticCategories statistics)
		{
            UDMCommon.checkParams(statistics);

            string udmStatistics;
            // The category is turned into the string form the remote side takes. All becomes an
            // empty string, the same value the parameterless overload sends, and the other two
            // become their prefixes.
            switch(statistics)
            {
                case StatisticCategories.All:        
                    udmStatistics = String.Empty; 
                    break;
                case StatisticCategories.Manufacturer:  
                    udmStatistics = "M_"; // manufacturer defined statistics category
                    break;
                case StatisticCategories.Upos:       
                    udmStatistics = "U_"; // UPOS-specific statistics category
                    break;
                default: 
                    // An unknown category is rejected with Illegal before the connection check, so
                    // no remote call is made.
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(udmStatistics));
                UDMCommon.checkForError("ResetStatistics", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}

		/// <summary>
		/// <see cref="Scanner.ResetStatistics()"/>
		/// </summary>
		public override void ResetStatistics()
		{
            checkConnection();
            try
            {
                // An empty string is sent, the same value the All category produces in the
                // overload above.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Empty));
                UDMCommon.checkForError("ResetStatistics", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}

		/// <summary>
		/// <see cref="Scanner.RetrieveStatistic"/>
		/// </summary>
		/// <param name="statistic">Statistic</param>
		/// <returns><see cref="Scanner.RetrieveStatistic"/></returns>
		public override string RetrieveStatistic(string statistic)
		{
            UDMCommon.checkParams(statistic);
            checkConnection();
            try
            {
                // A single name is sent to the remote retrieveStatistics, and the statistics come
                // back as one string.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
                UDMCommon.checkForError("RetrieveStatistic", answer);
                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}

		/// <summary>
		/// <see cref="Scanner.RetrieveStatistics(string[])"/>
		/// </summary>
		/// <param name="statistics">Array containing a list of Statistics to retrieve</param>
		/// <returns>Statistics Buffer</returns>
		public override string RetrieveStatistics(string[] statistics)
		{
            UDMCommon.checkParams(statistics);
            checkConnection();
            try
            {
                // The names are joined with commas, so {"A", "B"} is sent as "A,B", and the remote
                // string is returned as is.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}

		/// <summary>
		/// <see cref="Scanner.RetrieveStatistics(StatisticCategories)"/>
		/// </summary>
		/// <param name="statistics"><see cref="Scanner.RetrieveStatistics(StatisticCategories)"/></param>
		/// <returns><see cref="Scanner.RetrieveStatistics(StatisticCategories)"/></returns>
		public override string RetrieveStatistics(StatisticCategories statistics)
		{
            UDMCommon.checkParams(statistics);

            string udmStatistics;
            // The category is turned into a string as in ResetStatistics: All becomes empty, and
            // Manufacturer and Upos become their prefixes.
            switch(statistics)
            {
                case StatisticCategories.All:        
                    udmStatistics = String.Empty; 
                    break;
                case StatisticCategories.Manufacturer:  
                    udmStatistics = "M_"; // manufacturer defined statistics category
                    break;
                case StatisticCategories.Upos:       
                    udmStatistics = "U_"; // UPOS-specific statistics category
                    break;
                default: 
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(udmStatistics));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                // The answer string is returned directly, without the debug logging of the return
                // value that other methods use.
                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}

		/// <summary>
		/// <see cref="Scanner.RetrieveStatistics()"/>
		/// </summary>
		/// <returns><see cref="Scanner.RetrieveStatistics()"/></returns>
		public override string RetrieveStatistics()
		{
            checkConnection();
            try
            {
                // An empty string asks for the same result as the All category.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Empty));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}

		/// <summary>
		/// <see cref="Scanner.UpdateFirmware"/>
		/// </summary>
		/// <param name="firmwareFileName">FirmwareFileName</param>
		public override void UpdateFirmware(string firmwareFileName)
		{
			logMethodCall("UpdateFirmware", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();
            try
            {
                // The file name is passed on unchanged; the remote side reads the firmware file.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateFirmware").withArgument(firmwareFileName));
                UDMCommon.checkForError("UpdateFirmware", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            logMethodCallReturn("UpdateFirmware");
		}

		/// <summary>
		/// <see cref="Scanner.UpdateStatistic"/>
		/// </summary>
		/// <param name="name">The statistic name to update.</param>
		/// <param name="value">The value to update the statistic to.</param>
		public override void UpdateStatistic(string name, object value)
		{
            UDMCommon.checkParams(name, value);
            checkConnection();
            try
            {
                // The statistic is sent as one "name=value" string, with the value formatted by
                // its own ToString. Name "X" with value 3 gives "X=3", and a double value follows
                // the current culture's number format.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(name + "=" + value.ToString()));
                UDMCommon.checkForError("UpdateStatistic", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}

		/// <summary>
		/// <see cref="Scanner.UpdateStatistics(StatisticCategories,object)"/>
		/// </summary>
		/// <param name="statistics"><see cref="Scanner.UpdateStatistics(StatisticCategories,object)"/></param>
		/// <param name="value">The value to update the statistic(s) to.</param>
		public override void UpdateStatistics(StatisticCategories statistics, object value)
		{
            UDMCommon.checkParams(statistics, value);

            string udmStatistics;
            // Each category becomes a prefix ending in "=" that the value is appended to. All with
            // value 0 gives "=0", and Manufacturer with value 5 gives "M_=5".
            switch(statistics)
            {
                case StatisticCategories.All:        
                    udmStatistics = "="; 
                    break;
                case StatisticCategories.Manufacturer:  
                    udmStatistics = "M_="; // manufacturer defined statistics category
                    break;
                case StatisticCategories.Upos:       
                    udmStatistics = "U_="; // UPOS-specific statistics category
                    break;
                default: 
                    // An unknown category is rejected before the value is checked or the
                    // connection is tested.
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            // A null value is rejected with Illegal, because value.ToString below would otherwise
            // throw a NullReferenceException.
            if (value == null)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);                   
            }

            // The value text follows the category prefix directly, formatted by the value's own
            // ToString.
            udmStatistics += value.ToString();

            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(udmStatistics));
                UDMCommon.checkForError("UpdateStatistics", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}

		/// <summary>
		/// <see cref="Scanner.UpdateStatistics(Microsoft.PointOfService.Statistic[])"/>
		/// </summary>
		/// <param name="statistics">Array of Statistic structures containing all the statistics to update with their corresponding values.</param>
		public override void UpdateStatistics(Statistic[] statistics)
		{
            UDMCommon.checkParams(statistics);

            // An empty array is rejected with Illegal, so the remote call never receives an empty
            // update string.
            if (statistics.Length == 0)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            // The array has exactly one slot per input statistic, and the loop below fills the
            // slots in input order.
            string[] udmStatistics = new string[statistics.Length];
            int udmStatisticsIndex = 0;
            foreach (Statistic statistic in statistics)
            {
                // A null entry, or an entry with a null name or value, rejects the whole call
                // before anything is sent, so the update is never applied in part.
                if (statistic == null || statistic.Name == null || statistic.Value == null)
                {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }
                // Each entry becomes "name=value", so a statistic named A with value 1 gives
                // "A=1".
                udmStatistics[udmStatisticsIndex++] = statistic.Name + "=" + statistic.Value.ToString();
            }

            checkConnection();
            try
            {
                // The pairs are joined with commas into one request, so entries A=1 and B=2 are
                // sent as "A=1,B=2".
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(String.Join(",", udmStatistics)));
                UDMCommon.checkForError("UpdateStatistics", answer);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
		}

		#endregion Public methods
    }
}
