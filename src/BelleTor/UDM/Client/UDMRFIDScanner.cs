/*
 * Adapts the POS for .NET RFIDScanner control to a remote device service reached through a UDM
 * device instance, passing each property access and method call on as a named remote call and
 * turning the answers back into typed .NET values. Open builds the device instance through a
 * factory, subscribes onUDMEvent and then issues the remote open. Close issues the remote close
 * and then releases the instance. Between those two calls, most members first run checkConnection,
 * which tests the connected flag and the instance's Disconnected state, then make the remote call,
 * check the answer for errors and rethrow any failure as a PosControlException. Events pushed by
 * the remote side arrive in onUDMEvent and are routed to the matching .NET event according to the
 * type of their arguments.
 */
using System;
using System.Text;
using System.Collections.Generic;
using log4net;
using BelleTor.UDM.Client.Contract;
using Microsoft.PointOfService;
using System.Runtime.CompilerServices;

namespace BelleTor.UDM.Client
{
/// <summary>
/// Registers the class as a service object for the RFIDScanner device category under the given name
/// and description; the last two arguments declare the UPOS version as 1.12.
/// </summary>
[ServiceObject(DeviceType.RFIDScanner, "RFIDScannerUDMAdapter",
	"Generic adapter class for RFIDScanner category for accessing JavaPOS RFIDScanner device service via UDM",
	1, 12)]
public class UDMRFIDScanner : RFIDScanner
{
    /// <summary>
    /// One log4net logger shared by all instances. Every debug message in this class is guarded by
    /// IsDebugEnabled, so no formatting or argument conversion happens while debug logging is off.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(UDMRFIDScanner));
    /// <summary>
    /// Guards the creation and release of udmDevice together with the connected flag, so the setup
    /// in Open and the teardown in Close's finally block cannot interleave on two threads.
    /// </summary>
    private readonly Object creationLock = new Object();

    /// <summary>
    /// Name of the configuration property that Open reads through GetConfigurationProperty; its
    /// value becomes the single argument of the remote open call.
    /// </summary>
    internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";


    /// <summary>
    /// Replaced with a new factory each time Open passes its reopen check. The same factory is
    /// later asked to release the instance it created, either in Close or in Open's rollback.
    /// </summary>
    private IUDMDeviceInstanceFactory udmDeviceInstanceFactory;

    /// <summary>
    /// True from the moment Open holds a device instance until Close or Open's rollback releases
    /// it. It is volatile because checkConnection and the State getter read it without taking
    /// creationLock.
    /// </summary>
    private volatile bool connected = false;

    /// <summary>
    /// The remote device instance, meaningful only while connected is true. Its Disconnected
    /// property is checked separately because the instance can lose its server link while this
    /// object still counts as opened.
    /// </summary>
    private IUDMDeviceInstance udmDevice;




    #region Events

    /// <summary>
    /// Backing delegate for DataEvent. onUDMEvent copies it into a local variable before invoking
    /// it, so a concurrent remove cannot set it to null between the null check and the call.
    /// </summary>
    private DataEventHandler _DataEvent;
    public override event DataEventHandler DataEvent
    {
        // Synchronized makes each add and remove lock on this instance, so two threads subscribing
        // at once cannot lose one of the handlers while the delegates are combined.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            _DataEvent += value;
        }
        // Removing a handler that was never added leaves the delegate unchanged; removing the last
        // handler sets the field to null, which onUDMEvent treats as no listeners.
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _DataEvent -= value;
        }
    }
    

    /// <summary>
    /// Backing delegate for DirectIOEvent. onUDMEvent reads it once per event, like the other
    /// backing fields.
    /// </summary>
    private DirectIOEventHandler _DirectIOEvent;
    public override event DirectIOEventHandler DirectIOEvent
    {
        // Same instance lock as the other event accessors, so all subscription changes on this
        // object are serialized.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            _DirectIOEvent += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _DirectIOEvent -= value;
        }
    }
    

    /// <summary>
    /// Backing delegate for ErrorEvent. Its handlers can set ErrorResponse on the arguments, and
    /// onUDMEvent sends that value back to the remote side after they return.
    /// </summary>
    private DeviceErrorEventHandler _ErrorEvent;
    public override event DeviceErrorEventHandler ErrorEvent
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            _ErrorEvent += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _ErrorEvent -= value;
        }
    }
    

    /// <summary>
    /// Backing delegate for OutputCompleteEvent, invoked from onUDMEvent when the remote side
    /// reports that an asynchronous output has finished.
    /// </summary>
    private OutputCompleteEventHandler _OutputCompleteEvent;
    public override event OutputCompleteEventHandler OutputCompleteEvent
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            _OutputCompleteEvent += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _OutputCompleteEvent -= value;
        }
    }
    

    /// <summary>
    /// Backing delegate for StatusUpdateEvent, invoked from onUDMEvent with the status arguments
    /// exactly as the device instance delivers them.
    /// </summary>
    private StatusUpdateEventHandler _StatusUpdateEvent;
    public override event StatusUpdateEventHandler StatusUpdateEvent
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            _StatusUpdateEvent += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _StatusUpdateEvent -= value;
        }
    }
   

    /// <summary>
    /// UDM Event Handling Method.
    /// </summary>
    /// <param name="posEventArgs">Event data</param>
    private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
    {
        // Receives each event the device instance pushes while Open's subscription is active and
        // routes it by the runtime type of the arguments. The first matching type wins, and an
        // unmatched type is only logged. An event whose matching .NET event has no listener is
        // dropped without any trace beyond the opening debug line.
        if (log.IsDebugEnabled)
        {
            log.DebugFormat("UDM event {0} for RFIDScanner received", posEventArgs);
        }
        // The type tests run in a fixed order: data, DirectIO, error, output complete, status
        // update, then the fallback for unknown types.
        if (posEventArgs is DataEventArgs)
        {
            // this is an data event

            DataEventHandler localDataEvent = _DataEvent;

            // A null local means no handler is subscribed, so the data event is discarded here
            // rather than queued for later listeners.
            if (localDataEvent != null)
            {
                // there are event listeners registered
                DataEventArgs DataEventArgs = (DataEventArgs)posEventArgs;

                // Handlers run synchronously on the thread that delivers the UDM event. A handler
                // that throws skips the debug line that follows.
                localDataEvent(this, DataEventArgs);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Data event with status {0} has been fired", DataEventArgs.Status);
                }
            }
        }
        else
        if (posEventArgs is DirectIOEventArgs)
        {
            // this is an directio event

            DirectIOEventHandler localDirectIOEvent = _DirectIOEvent;

            // With no DirectIO listener, the event is dropped; nothing is returned to the remote
            // side for it.
            if (localDirectIOEvent != null)
            {
                // there are event listeners registered
                DirectIOEventArgs DirectIOEventArgs = (DirectIOEventArgs)posEventArgs;

                // DirectIO handlers receive the argument object exactly as the device instance
                // delivered it, with no conversion of its data or object fields.
                localDirectIOEvent(this, DirectIOEventArgs);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("DirectIO event with event number {0} has been fired", DirectIOEventArgs.EventNumber);
                }
            }
        }
        else
        if (posEventArgs is DeviceErrorEventArgs)
        {
            // this is an error event

            DeviceErrorEventHandler localErrorEvent = _ErrorEvent;

            // Only a registered error listener triggers the response round trip below.
            if (localErrorEvent != null)
            {
                // there are event listeners registered
                DeviceErrorEventArgs DeviceErrorEventArgs = (DeviceErrorEventArgs)posEventArgs;

                // Listeners may change ErrorResponse on these arguments during this call; the
                // value read after they return is the one sent back.
                localErrorEvent(this, DeviceErrorEventArgs);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("error event with error {0}/{1} has been fired", DeviceErrorEventArgs.ErrorCode, DeviceErrorEventArgs.ErrorCodeExtended);
                }
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("send back error event response {0}", DeviceErrorEventArgs.ErrorResponse);
                }
                // The response goes back only when at least one listener was registered. For an
                // error event with no listener, nothing is sent from here.
                udmDevice.sendErrorEventResponse(DeviceErrorEventArgs.ErrorResponse);
            }
        }
        else
        if (posEventArgs is OutputCompleteEventArgs)
        {
            // this is an OutputComplete event

            OutputCompleteEventHandler localOutputCompleteEvent = _OutputCompleteEvent;

            // With no OutputComplete listener, the completion notice is dropped.
            if (localOutputCompleteEvent != null)
            {
                // there are event listeners registered
                OutputCompleteEventArgs OutputCompleteEventArgs = (OutputCompleteEventArgs)posEventArgs;

                // The OutputId in these arguments can be matched against the value the OutputId
                // property returned when the asynchronous request was started.
                localOutputCompleteEvent(this, OutputCompleteEventArgs);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("OutputComplete event for output Id {0} has been fired", OutputCompleteEventArgs.OutputId);
                }
            }
        }
        else
        if (posEventArgs is StatusUpdateEventArgs)
        {
            // this is an StatusUpdate event

            StatusUpdateEventHandler localStatusUpdateEvent = _StatusUpdateEvent;

            // With no StatusUpdate listener, the status change is dropped.
            if (localStatusUpdateEvent != null)
            {
                // there are event listeners registered
                StatusUpdateEventArgs StatusUpdateEventArgs = (StatusUpdateEventArgs)posEventArgs;

                // Status update handlers receive the arguments unchanged from the device instance.
                localStatusUpdateEvent(this, StatusUpdateEventArgs);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("StatusUpdate event with status {0} has been fired", StatusUpdateEventArgs.Status);
                }
            }
        }
        else
        {
            // this is an unknown event message --> log this
            if (log.IsDebugEnabled)
            {
                // Argument types outside the five above are dropped after this debug line, and no
                // response is sent.
                log.DebugFormat("Unknown event received: {0}", posEventArgs);
            }
        }
    }
    #endregion Events
    
    /// <summary>
    /// Guard run at the start of most members. It throws Closed when Open has not succeeded, and
    /// throws Closed again with Int32.MaxValue as the extended code when the instance reports a
    /// lost server link, so the two cases can be told apart. Callers invoke it outside their try
    /// blocks, so its exception reaches the caller without passing through asPosControlException.
    /// </summary>
    private void checkConnection()
    {
        if (!connected)
        {
            throw new PosControlException("service object not opened", ErrorCode.Closed);
        }
        
        // This line is reached only when connected is true, which means Open has assigned
        // udmDevice.
        if (udmDevice.Disconnected)
        {
            throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, Int32.MaxValue);
        }
    }
    #region Logging

    /// <summary>
    /// The logging helpers below format values through UDMCommon.ToString and do nothing at all
    /// when debug logging is disabled.
    /// </summary>
    private void logGetProperty(string propertyName)
    {
        if (log.IsDebugEnabled)
        {
            log.DebugFormat("RFIDScanner.{0} getter called", propertyName);
        }
    }

    /// <summary>
    /// Returns its argument unchanged, so a getter can log and return the converted value in one
    /// expression.
    /// </summary>
    private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue)
    {
        if (log.IsDebugEnabled)
        {
            log.DebugFormat("RFIDScanner.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
        }
        return returnValue;
    }

    /// <summary>
    /// Called before the remote setter runs. The matching logSetPropertyReturn is reached only when
    /// the remote call succeeds, so a log with a set entry but no return entry marks a failed set.
    /// </summary>
    private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
    {
        if (log.IsDebugEnabled)
        {
            log.DebugFormat("RFIDScanner.{0} = {1} called", propertyName, UDMCommon.ToString(value));
        }
    }

    private void logSetPropertyReturn(string propertyName)
    {
        if (log.IsDebugEnabled)
        {
            log.DebugFormat("RFIDScanner.{0} setter returns", propertyName);
        }
    }



    /// <summary>
    /// Writes "name(args) called" with the arguments separated by commas. The method names passed
    /// in are plain strings, so they must be kept in step by hand if a member is renamed.
    /// </summary>
    private void logMethodCall(string methodName, params object[] argumentList)
    {
        if (log.IsDebugEnabled)
        {
            //produce a comma separated argument list
            StringBuilder argumentListString = new StringBuilder();
            foreach (Object argument in argumentList)
            {
                // Each argument gets a trailing comma. For example, the arguments 5 and "x" build
                // "5,x," and the last comma is cut below, giving "Claim(5,x)".
                argumentListString.Append(String.Format("{0},", UDMCommon.ToString(argument)));
            }
            // With no arguments the builder is empty, and removing at index -1 would throw, so the
            // removal is skipped.
            if (argumentListString.Length > 0)
            {
                //remove the last comma
                argumentListString.Remove(argumentListString.Length - 1, 1);
            }
            log.DebugFormat("RFIDScanner.{0}({1}) called", methodName, argumentListString.ToString());
        }
    }

    /// <summary>
    /// Used by void methods after the remote call succeeds. Exceptions bypass it, so it marks
    /// successful completion only.
    /// </summary>
    private void logMethodCallReturn(string methodName)
    {
        if (log.IsDebugEnabled)
        {
            log.DebugFormat("RFIDScanner.{0}() returns", methodName);
        }
    }

    /// <summary>
    /// Counterpart of logGetPropertyReturn for methods: it logs the result and hands it back
    /// unchanged to the return statement.
    /// </summary>
    private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue)
    {
        if (log.IsDebugEnabled)
        {
            log.DebugFormat("RFIDScanner.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
        }
        return returnValue;
    }
    #endregion Logging


    // RFIDScanner Methods

    #region RFIDScanner Members

    #region Public properties

    /// <summary>See JavaPOS documentation.</summary> 
    public override bool CapCompareFirmwareVersion
    {
		// Read-only getter pattern shared by the properties below: log, check the connection, call
		// the remote method named "get" plus the property name, let checkForError turn an error
		// answer into an exception, then read the typed return value. Any exception inside the try
		// leaves as a PosControlException built by asPosControlException.
		get {
            logGetProperty("CapCompareFirmwareVersion");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));
                    UDMCommon.checkForError("CapCompareFirmwareVersion", answer);
                    // Once checkForError has accepted the answer, it is read as a call answer
                    // carrying a boolean return value.
                    return logGetPropertyReturn<bool>("CapCompareFirmwareVersion", (answer as IUDMCallAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override bool CapContinuousRead
    {
		get {
            logGetProperty("CapContinuousRead");
                    checkConnection();
                try {
                    // Same pattern; whether continuous reading is supported is decided by the
                    // remote service on each access, with no caching on this side.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapContinuousRead"));
                    UDMCommon.checkForError("CapContinuousRead", answer);
                    return logGetPropertyReturn<bool>("CapContinuousRead", (answer as IUDMCallAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override bool CapDisableTag
    {
		get {
            logGetProperty("CapDisableTag");
                    checkConnection();
                try {
                    // Each Cap property access is a full remote round trip, so callers that test
                    // capabilities repeatedly pay for a call every time.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapDisableTag"));
                    UDMCommon.checkForError("CapDisableTag", answer);
                    return logGetPropertyReturn<bool>("CapDisableTag", (answer as IUDMCallAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override bool CapLockTag
    {
		get {
            logGetProperty("CapLockTag");
                    checkConnection();
                try {
                    // Reads the lock-tag capability through the same get-call-check-convert
                    // sequence.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapLockTag"));
                    UDMCommon.checkForError("CapLockTag", answer);
                    return logGetPropertyReturn<bool>("CapLockTag", (answer as IUDMCallAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override RFIDProtocols CapMultipleProtocols
    {
		get {
            logGetProperty("CapMultipleProtocols");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapMultipleProtocols"));
                    UDMCommon.checkForError("CapMultipleProtocols", answer);
                    // Enum-typed values travel as int and are cast back. A C# enum cast does not
                    // validate, so a number without a named RFIDProtocols member still comes
                    // through as is.
                    return logGetPropertyReturn<RFIDProtocols>("CapMultipleProtocols", (RFIDProtocols)(answer as IUDMCallAnswer).ReturnValue<int>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override PowerReporting CapPowerReporting
    {
		get {
            logGetProperty("CapPowerReporting");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapPowerReporting"));
                    UDMCommon.checkForError("CapPowerReporting", answer);
                    // Same int-to-enum conversion, here into PowerReporting.
                    return logGetPropertyReturn<PowerReporting>("CapPowerReporting", (PowerReporting)(answer as IUDMCallAnswer).ReturnValue<int>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override bool CapReadTimer
    {
		get {
            logGetProperty("CapReadTimer");
                    checkConnection();
                try {
                    // Read-timer capability, fetched remotely with the boolean pattern.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapReadTimer"));
                    UDMCommon.checkForError("CapReadTimer", answer);
                    return logGetPropertyReturn<bool>("CapReadTimer", (answer as IUDMCallAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override bool CapStatisticsReporting
    {
		get {
            logGetProperty("CapStatisticsReporting");
                    checkConnection();
                try {
                    // Statistics-reporting capability, fetched remotely with the boolean pattern.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapStatisticsReporting"));
                    UDMCommon.checkForError("CapStatisticsReporting", answer);
                    return logGetPropertyReturn<bool>("CapStatisticsReporting", (answer as IUDMCallAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override bool CapUpdateFirmware
    {
		get {
            logGetProperty("CapUpdateFirmware");
                    checkConnection();
                try {
                    // Firmware-update capability, fetched remotely with the boolean pattern.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapUpdateFirmware"));
                    UDMCommon.checkForError("CapUpdateFirmware", answer);
                    return logGetPropertyReturn<bool>("CapUpdateFirmware", (answer as IUDMCallAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override bool CapUpdateStatistics
    {
		get {
            logGetProperty("CapUpdateStatistics");
                    checkConnection();
                try {
                    // Statistics-update capability, fetched remotely with the boolean pattern.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapUpdateStatistics"));
                    UDMCommon.checkForError("CapUpdateStatistics", answer);
                    return logGetPropertyReturn<bool>("CapUpdateStatistics", (answer as IUDMCallAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override WriteTagSections CapWriteTag
    {
		get {
            logGetProperty("CapWriteTag");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapWriteTag"));
                    UDMCommon.checkForError("CapWriteTag", answer);
                    // The writable tag sections arrive as one int and are cast to the
                    // WriteTagSections enum.
                    return logGetPropertyReturn<WriteTagSections>("CapWriteTag", (WriteTagSections)(answer as IUDMCallAnswer).ReturnValue<int>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override String CheckHealthText
    {
		get {
            logGetProperty("CheckHealthText");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCheckHealthText"));
                    UDMCommon.checkForError("CheckHealthText", answer);
                    // Also read by CheckHealth after the remote health check, so this text
                    // reflects the latest check the remote side ran.
                    return logGetPropertyReturn<String>("CheckHealthText", (answer as IUDMCallAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override bool Claimed
    {
		get {
            logGetProperty("Claimed");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getClaimed"));
                    UDMCommon.checkForError("Claimed", answer);
                    // The claim state lives on the remote side; this object keeps no local copy of
                    // it.
                    return logGetPropertyReturn<bool>("Claimed", (answer as IUDMCallAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override bool ContinuousReadMode
    {
		get {
            logGetProperty("ContinuousReadMode");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getContinuousReadMode"));
                    UDMCommon.checkForError("ContinuousReadMode", answer);
                    // Reports the remote continuous-read mode, which changes through StartReadTags
                    // and StopReadTags.
                    return logGetPropertyReturn<bool>("ContinuousReadMode", (answer as IUDMCallAnswer).ReturnValue<bool>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override byte[] CurrentTagId
    {
		get {
            logGetProperty("CurrentTagId");
                    checkConnection();
                try {
                    // The remote getter spells "ID" in capitals, while the .NET property spells
                    // "Id"; the strings must stay as they are to match the remote side.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCurrentTagID"));
                    UDMCommon.checkForError("CurrentTagId", answer);
                    // The tag ID arrives as a string and is turned into bytes by
                    // UDMCommon.createByteArrayFromString before it is logged and returned.
                    return logGetPropertyReturn<byte[]>("CurrentTagId", UDMCommon.createByteArrayFromString((answer as IUDMCallAnswer).ReturnValue<String>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override RFIDProtocols CurrentTagProtocol
    {
		get {
            logGetProperty("CurrentTagProtocol");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCurrentTagProtocol"));
                    UDMCommon.checkForError("CurrentTagProtocol", answer);
                    // Protocol of the current tag, sent as int and cast to RFIDProtocols.
                    return logGetPropertyReturn<RFIDProtocols>("CurrentTagProtocol", (RFIDProtocols)(answer as IUDMCallAnswer).ReturnValue<int>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override byte[] CurrentTagUserData
    {
		get {
            logGetProperty("CurrentTagUserData");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCurrentTagUserData"));
                    UDMCommon.checkForError("CurrentTagUserData", answer);
                    // User data uses the same string-to-byte conversion as CurrentTagId.
                    return logGetPropertyReturn<byte[]>("CurrentTagUserData", UDMCommon.createByteArrayFromString((answer as IUDMCallAnswer).ReturnValue<String>()));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override int DataCount
    {
		get {
            logGetProperty("DataCount");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDataCount"));
                    UDMCommon.checkForError("DataCount", answer);
                    // Count of data events the remote side has queued, read on each access.
                    return logGetPropertyReturn<int>("DataCount", (answer as IUDMCallAnswer).ReturnValue<int>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override String ServiceObjectDescription
    {
		get {
            logGetProperty("ServiceObjectDescription");
                    checkConnection();
                try {
                    // This property maps to the remote device service description, not to a local
                    // description.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceServiceDescription"));
                    UDMCommon.checkForError("ServiceObjectDescription", answer);
                    return logGetPropertyReturn<String>("ServiceObjectDescription", (answer as IUDMCallAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }

    /// <summary>See JavaPOS documentation.</summary> 
    public override Version ServiceObjectVersion
    {
		get {
            logGetProperty("ServiceObjectVersion");
                    checkConnection();
                try {
                    // The remote version comes back as one integer, which is split into its parts
                    // below.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceServiceVersion"));
                    UDMCommon.checkForError("ServiceObjectVersion", answer);
                    Int32 ServiceObjectVersion = (answer as IUDMCallAnswer).ReturnValue<int>();
                    // The integer is read as major*1000000 + minor*1000 + build. For example,
                    // 1012003 gives 1012003/1000000 = 1, (1012003 % 1000000)/1000 = 12 and 1012003
                    // % 1000 = 3, so the result is 1.12.3.
                    return logGetPropertyReturn<Version>("ServiceObjectVersion", new Version(ServiceObjectVersion / 1000000, (ServiceObjectVersion % 1000000) / 1000, (ServiceObjectVersion % 1000)));
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override int OutputId
    {
		get {
            logGetProperty("OutputId");
                    checkConnection();
                try {
                    // The remote getter is spelled "getOutputID", while the .NET property spells
                    // "OutputId".
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getOutputID"));
                    UDMCommon.checkForError("OutputId", answer);
                    return logGetPropertyReturn<int>("OutputId", (answer as IUDMCallAnswer).ReturnValue<int>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override String DeviceDescription
    {
		get {
            logGetProperty("DeviceDescription");
                    checkConnection();
                try {
                    // DeviceDescription maps to the remote physical device description.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPhysicalDeviceDescription"));
                    UDMCommon.checkForError("DeviceDescription", answer);
                    return logGetPropertyReturn<String>("DeviceDescription", (answer as IUDMCallAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override String DeviceName
    {
		get {
            logGetProperty("DeviceName");
                    checkConnection();
                try {
                    // DeviceName maps to the remote physical device name.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPhysicalDeviceName"));
                    UDMCommon.checkForError("DeviceName", answer);
                    return logGetPropertyReturn<String>("DeviceName", (answer as IUDMCallAnswer).ReturnValue<String>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override PowerState PowerState
    {
		get {
            logGetProperty("PowerState");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerState"));
                    UDMCommon.checkForError("PowerState", answer);
                    // Power state is sent as int and cast to PowerState.
                    return logGetPropertyReturn<PowerState>("PowerState", (PowerState)(answer as IUDMCallAnswer).ReturnValue<int>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override ControlState State
    {
		get {
            logGetProperty("State");
            // Unlike the other getters, State answers without throwing when the control is
            // unusable: Closed when Open has not succeeded.
            if (!connected)
            {
                return ControlState.Closed;
            }
            // When the server link is lost, State reports Idle locally instead of asking the
            // remote side.
            if (udmDevice.Disconnected)
            {
                return ControlState.Idle;
            }
                    // This check can fail here only if the link drops between the tests above and
                    // this line.
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getState"));
                    UDMCommon.checkForError("State", answer);
                    // Only a live connection gets the remote state, sent as int and cast to
                    // ControlState.
                    return logGetPropertyReturn<ControlState>("State", (ControlState)(answer as IUDMCallAnswer).ReturnValue<int>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
    /// <summary>See JavaPOS documentation.</summary> 
    public override int TagCount
    {
		get {
            logGetProperty("TagCount");
                    checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getTagCount"));
                    UDMCommon.checkForError("TagCount", answer);
                    // Number of tags found by the last read, fetched remotely.
                    return logGetPropertyReturn<int>("TagCount", (answer as IUDMCallAnswer).ReturnValue<int>());
                } catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
        }
    }
	/// <summary>See JavaPOS documentation.</summary> 
		public override bool AutoDisable {
			// The read/write properties use the same getter sequence as the read-only ones.
			get {
				logGetProperty("AutoDisable");
				checkConnection();
				try {
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getAutoDisable"));
					UDMCommon.checkForError ("AutoDisable", answer);
					return logGetPropertyReturn<bool> ("AutoDisable", (answer as IUDMCallAnswer).ReturnValue<bool>());
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
			}
			// Setter pattern: log the requested value, check the connection, then call "set" plus
			// the property name with the value as its single argument. The return log is written
			// only after the remote call succeeds.
			set {
				logSetProperty("AutoDisable", value);	
				checkConnection();
				try {
					// The set call returns no value, so checkForError is the only test of its
					// answer.
					UDMCommon.checkForError ("AutoDisable", udmDevice.call(udmDevice.method("setAutoDisable").withArgument(value)));
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
				logSetPropertyReturn("AutoDisable");
			}
    	}
	/// <summary>See JavaPOS documentation.</summary> 
		public override bool DataEventEnabled {
			get {
				logGetProperty("DataEventEnabled");
				checkConnection();
				try {
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getDataEventEnabled"));
					UDMCommon.checkForError ("DataEventEnabled", answer);
					return logGetPropertyReturn<bool> ("DataEventEnabled", (answer as IUDMCallAnswer).ReturnValue<bool>());
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
			}
			set {
				logSetProperty("DataEventEnabled", value);	
				checkConnection();
				try {
					// Data event delivery is switched on the remote side. The events then arrive
					// through onUDMEvent.
					UDMCommon.checkForError ("DataEventEnabled", udmDevice.call(udmDevice.method("setDataEventEnabled").withArgument(value)));
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
				logSetPropertyReturn("DataEventEnabled");
			}
    	}
	/// <summary>See JavaPOS documentation.</summary> 
		public override bool DeviceEnabled {
			get {
				logGetProperty("DeviceEnabled");
				checkConnection();
				try {
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceEnabled"));
					UDMCommon.checkForError ("DeviceEnabled", answer);
					return logGetPropertyReturn<bool> ("DeviceEnabled", (answer as IUDMCallAnswer).ReturnValue<bool>());
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
			}
			set {
				logSetProperty("DeviceEnabled", value);	
				checkConnection();
				try {
					// Enabling or disabling is done remotely; this object keeps no enabled flag of
					// its own.
					UDMCommon.checkForError ("DeviceEnabled", udmDevice.call(udmDevice.method("setDeviceEnabled").withArgument(value)));
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
				logSetPropertyReturn("DeviceEnabled");
			}
    	}
	/// <summary>See JavaPOS documentation.</summary> 
		public override bool FreezeEvents {
			get {
				logGetProperty("FreezeEvents");
				checkConnection();
				try {
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getFreezeEvents"));
					UDMCommon.checkForError ("FreezeEvents", answer);
					return logGetPropertyReturn<bool> ("FreezeEvents", (answer as IUDMCallAnswer).ReturnValue<bool>());
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
			}
			set {
				logSetProperty("FreezeEvents", value);	
				checkConnection();
				try {
					// Freezing is applied remotely. Events the remote side holds back do not reach
					// onUDMEvent until they are released.
					UDMCommon.checkForError ("FreezeEvents", udmDevice.call(udmDevice.method("setFreezeEvents").withArgument(value)));
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
				logSetPropertyReturn("FreezeEvents");
			}
    	}
	/// <summary>See JavaPOS documentation.</summary> 
		public override PowerNotification PowerNotify {
			get {
				logGetProperty("PowerNotify");
				checkConnection();
				try {
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerNotify"));
					UDMCommon.checkForError ("PowerNotify", answer);
					return logGetPropertyReturn<PowerNotification> ("PowerNotify", (PowerNotification)(answer as IUDMCallAnswer).ReturnValue<int>());
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
			}
			set {
				logSetProperty("PowerNotify", value);	
				checkConnection();
				try {
					// Enum values are sent as int because the remote call takes a plain number.
					UDMCommon.checkForError ("PowerNotify", udmDevice.call(udmDevice.method("setPowerNotify").withArgument((int)value)));
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
				logSetPropertyReturn("PowerNotify");
			}
    	}
	/// <summary>See JavaPOS documentation.</summary> 
		public override RFIDProtocols ProtocolMask {
			get {
				logGetProperty("ProtocolMask");
				checkConnection();
				try {
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getProtocolMask"));
					UDMCommon.checkForError ("ProtocolMask", answer);
					return logGetPropertyReturn<RFIDProtocols> ("ProtocolMask", (RFIDProtocols)(answer as IUDMCallAnswer).ReturnValue<int>());
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
			}
			set {
				logSetProperty("ProtocolMask", value);	
				checkConnection();
				try {
					// The protocol mask is sent as the int value of the RFIDProtocols flags.
					UDMCommon.checkForError ("ProtocolMask", udmDevice.call(udmDevice.method("setProtocolMask").withArgument((int)value)));
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
				logSetPropertyReturn("ProtocolMask");
			}
    	}
	/// <summary>See JavaPOS documentation.</summary> 
		public override int ReadTimerInterval {
			get {
				logGetProperty("ReadTimerInterval");
				checkConnection();
				try {
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getReadTimerInterval"));
					UDMCommon.checkForError ("ReadTimerInterval", answer);
					return logGetPropertyReturn<int> ("ReadTimerInterval", (answer as IUDMCallAnswer).ReturnValue<int>());
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
			}
			set {
				logSetProperty("ReadTimerInterval", value);	
				checkConnection();
				try {
					// The interval is passed through unchanged; any range check is left to the
					// remote side.
					UDMCommon.checkForError ("ReadTimerInterval", udmDevice.call(udmDevice.method("setReadTimerInterval").withArgument(value)));
				} catch (Exception e) {
					throw UDMCommon.asPosControlException (e);
				}
				logSetPropertyReturn("ReadTimerInterval");
			}
    	}

    #endregion Public properties
    #region Public methods
    /// <summary>See JavaPOS documentation.</summary> 
public override String CheckHealth(HealthCheckLevel level)
        {
            // The remote checkHealth call's own answer is only checked for errors. The text
            // returned to the caller comes from a second round trip through the CheckHealthText
            // getter.
            logMethodCall("CheckHealth");
            checkConnection();
            
            
            
            try {
                
                // The health check level is sent as its int value.
                UDMCommon.checkForError("CheckHealth", udmDevice.call(udmDevice.method("checkHealth").withArgument((int)level)));
                
                // If the CheckHealthText read fails, its PosControlException passes through the
                // catch below and is handed to asPosControlException again.
                return logMethodCallReturnWithValue<String>("CheckHealth", CheckHealthText);
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void Claim(Int32 timeout)
        {
            // Method pattern: log the call, validate the arguments with UDMCommon.checkParams
            // before checkConnection, make the remote call, and log the return only on success.
            logMethodCall("Claim", new Object[] { timeout });
            UDMCommon.checkParams(timeout);
            checkConnection();
            
            
            try {
                // The timeout goes to the remote claim unchanged, so any waiting for the claim
                // happens on the remote side.
                UDMCommon.checkForError("Claim", udmDevice.call(udmDevice.method("claim").withArgument(timeout)));
                
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Claim");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void ClearInput()
        {
            logMethodCall("ClearInput");
            // checkParams is called with no arguments here, matching the parameterless method.
            UDMCommon.checkParams();
            checkConnection();
            
            try {
                // Clears queued input on the remote side; any events already delivered through
                // onUDMEvent are unaffected.
                UDMCommon.checkForError("ClearInput", udmDevice.call(udmDevice.method("clearInput")));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ClearInput");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void ClearInputProperties()
        {
            logMethodCall("ClearInputProperties");
            UDMCommon.checkParams();
            checkConnection();
            
            try {
                // Resets the remote input properties, such as the current tag data.
                UDMCommon.checkForError("ClearInputProperties", udmDevice.call(udmDevice.method("clearInputProperties")));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ClearInputProperties");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void ClearOutput()
        {
            logMethodCall("ClearOutput");
            UDMCommon.checkParams();
            checkConnection();
            
            try {
                // Clears pending output on the remote side.
                UDMCommon.checkForError("ClearOutput", udmDevice.call(udmDevice.method("clearOutput")));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ClearOutput");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void Close()
        {
            // Close sends the remote close only while opened and still linked. After a lost link
            // it skips the call but still cleans up locally. When the object was never opened, it
            // throws Closed.
            logMethodCall("Close");
            
            try {
                
                
                if (connected) {
                    if (!udmDevice.Disconnected) {
                        // Needs a live link, so a disconnected instance is released below without
                        // a close message.
                        UDMCommon.checkForError("Close", udmDevice.call(udmDevice.method("close")));
                    }
                }
                else {
                    // This exception is raised inside the try, so it passes through
                    // asPosControlException. The finally block then sees connected false and does
                    // nothing.
                    throw new PosControlException("service object not opened", ErrorCode.Closed);
                }
            } catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            } finally {
                // Runs on success and on failure alike, so a failing remote close still
                // unsubscribes and releases the instance under the same lock Open uses.
                lock (creationLock) {
                    if (connected) {
                        // Unsubscribing before the release stops events from reaching this object
                        // once it counts as closed.
                        udmDevice.UDMEvent -= onUDMEvent;
                        udmDeviceInstanceFactory.releaseInstance(udmDevice);
                        // Cleared last, so checkConnection and State report the closed state only
                        // after the instance has been handed back.
                        connected = false;
                    }
                }
            }
            logMethodCallReturn("Close");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override CompareFirmwareResult CompareFirmwareVersion(String firmwareFileName)
        {
            // Only the firmware file name is logged and validated; the file itself is handled on
            // the remote side.
            logMethodCall("CompareFirmwareVersion", new Object[] { firmwareFileName });
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();
            
            
            try {
                // The one-element int array fills the remote method's output-parameter slot. The
                // result comes back in the returned array's first element.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new Int32[1]));
                UDMCommon.checkForError("CompareFirmwareVersion", answer);
                IUDMCallAnswer callAnswer = (IUDMCallAnswer)answer;
                // Protects the indexing below from an answer that carries no return arguments,
                // reporting Failure instead.
                if (callAnswer.ReturnArgumentsCount < 1)
                {
                    String errorMessage = "the answer received from UDM server has less than 1 return argument";
                    log.Error("CompareFirmwareResult: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }
                // The first element of the returned int array is cast to CompareFirmwareResult.
                return logMethodCallReturnWithValue<CompareFirmwareResult>("CompareFirmwareVersion", (CompareFirmwareResult)callAnswer.ReturnValue<Int32[]>()[0]);
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override DirectIOData DirectIO(Int32 command, Int32 data, Object obj)
        {
            logMethodCall("DirectIO", new Object[] { data, obj });
            Int32[] dataArray;
            Object objectData;
            // Turns data and obj into the int array and the string or string array the remote call
            // expects. This runs before checkConnection, so conversion errors appear even on a
            // closed control.
            UDMCommon.convertDirectIOArguments(data, obj, out dataArray, out objectData);
            checkConnection();
            
            try {
                IUDMAnswer answer;
                // The argument overload follows the runtime type, so the remote side receives
                // either a single string or a string array.
                if (objectData is String)
                {
                    answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(dataArray).withArgument(objectData as String));
                }
                else
                    if (objectData is String[])
                    {
                        answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(dataArray).withArgument(objectData as String[]));
                    }
                    else
                    {
                        // Any other object type from the conversion ends here with Failure.
                        throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);
                    }
                UDMCommon.checkForError("DirectIO", answer);
                IUDMCallAnswer callAnswer = (IUDMCallAnswer)answer;
                // Two return arguments carry the updated int array and string array. A single one
                // carries only the int array. Any other count is reported as Failure below.
                if (callAnswer.ReturnArgumentsCount == 2)
                {
                    return logMethodCallReturnWithValue<DirectIOData>("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<Int32[]>(1), callAnswer.ReturnArgument<String[]>(2)));
                }
                if (callAnswer.ReturnArgumentsCount == 1)
                {
                    return logMethodCallReturnWithValue<DirectIOData>("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<Int32[]>(1)));
                }
                String errorMessage = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
                log.Error("DirectIO: " + errorMessage);
                throw new PosControlException(errorMessage, ErrorCode.Failure);
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void DisableTag(Byte[] tagID, Int32 timeout, Byte[] password)
        {
            // The password is logged as "***" so the secret never reaches the log, while the tag
            // ID and timeout appear as given.
            logMethodCall("DisableTag", new Object[] { tagID, timeout, "***" });
            UDMCommon.checkParams(tagID, timeout, password);
            checkConnection();
            
            try {
                // Tag ID, timeout and password are sent in the order the remote disableTag
                // expects.
                UDMCommon.checkForError("DisableTag", udmDevice.call(udmDevice.method("disableTag").withArgument(tagID).withArgument(timeout).withArgument(password)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("DisableTag");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void FirstTag()
        {
            logMethodCall("FirstTag");
            UDMCommon.checkParams();
            checkConnection();
            
            try {
                // Moves the remote cursor to the first tag of the last read. The Current
                // properties then show that tag.
                UDMCommon.checkForError("FirstTag", udmDevice.call(udmDevice.method("firstTag")));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("FirstTag");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void LockTag(Byte[] tagID, Int32 timeout, Byte[] password)
        {
            // Same masking and argument order as DisableTag.
            logMethodCall("LockTag", new Object[] { tagID, timeout, "***" });
            UDMCommon.checkParams(tagID, timeout, password);
            checkConnection();
            
            try {
                UDMCommon.checkForError("LockTag", udmDevice.call(udmDevice.method("lockTag").withArgument(tagID).withArgument(timeout).withArgument(password)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("LockTag");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void NextTag()
        {
            logMethodCall("NextTag");
            UDMCommon.checkParams();
            checkConnection();
            
            try {
                // Advances the remote tag cursor. The Current properties read the new position
                // with fresh remote calls.
                UDMCommon.checkForError("NextTag", udmDevice.call(udmDevice.method("nextTag")));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("NextTag");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void Open()
        {
            // Open works in two phases: it creates and subscribes the instance under creationLock,
            // then sends the remote open outside the lock and rolls back if that fails.
            logMethodCall("Open");
            
            try {
                
                lock (creationLock)
                {
                    // Only a live connection blocks reopening. An instance that is connected but
                    // has lost its link is replaced by a new one from a fresh factory.
                    if (connected && ! udmDevice.Disconnected)
                    {
                        throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
                    }
                    udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    udmDevice = udmDeviceInstanceFactory.createInstance("RFIDScanner");
                    // A null instance from the factory means no device of this category could be
                    // created, which is reported as NoService.
                    if (udmDevice == null)
                    {
                        
                        String errorMessage = "UDM device instance for category 'RFIDScanner' could not be created";
                        log.Error(errorMessage);
                        throw new PosControlException(errorMessage, ErrorCode.NoService);
                    }
                    // Subscribed before the remote open, so events the remote side sends while
                    // opening already reach onUDMEvent.
                    udmDevice.UDMEvent += onUDMEvent;
                    // Set inside the lock before the remote open, so the rollback below can tell
                    // that an instance has to be released.
                    connected = true;
                }
        } catch (Exception e) {
            throw UDMCommon.asPosControlException(e);
        }
            
            
            try {
                // The configured open name picks the device on the remote side; its value is not
                // checked here.
                String javaPOSOpenName = GetConfigurationProperty(JAVA_OPENNAME_CONF_PROPERTY);
                

                IUDMAnswer answer = udmDevice.call(udmDevice.method("open").withArgument(javaPOSOpenName));
                UDMCommon.checkForError("Open", answer);
            }
            catch (Exception e)
            {
                // Rollback for a failed remote open: it unsubscribes, releases the instance and
                // clears connected. This step runs without creationLock.
                if (connected)
                {
                    if (udmDeviceInstanceFactory != null)
                    {
                        if (udmDevice != null)
                        {
                            // "rollback"
                            udmDevice.UDMEvent -= onUDMEvent;
                            udmDeviceInstanceFactory.releaseInstance(udmDevice);
                            connected = false;
                        }
                    }
                }
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Open");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void PreviousTag()
        {
            logMethodCall("PreviousTag");
            UDMCommon.checkParams();
            checkConnection();
            
            try {
                // Moves the remote tag cursor back one position.
                UDMCommon.checkForError("PreviousTag", udmDevice.call(udmDevice.method("previousTag")));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("PreviousTag");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void ReadTags(RFIDReadOptions cmd, Byte[] filterID, Byte[] filtermask, Int32 start, Int32 length, Int32 timeout, Byte[] password)
        {
            // Timeout and filters are logged as given, and the password is masked.
            logMethodCall("ReadTags", new Object[] { cmd, filterID, filtermask, start, length, timeout, "***" });
            UDMCommon.checkParams(cmd, filterID, filtermask, start, length, timeout, password);
            checkConnection();
            
            try {
                // The read option enum is sent as Int32, followed by filter ID, filter mask,
                // start, length, timeout and password in that order.
                UDMCommon.checkForError("ReadTags", udmDevice.call(udmDevice.method("readTags").withArgument((Int32)cmd).withArgument(filterID).withArgument(filtermask).withArgument(start).withArgument(length).withArgument(timeout).withArgument(password)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ReadTags");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void Release()
        {
            logMethodCall("Release");
            UDMCommon.checkParams();
            checkConnection();
            
            try {
                // Releases the claim on the remote side.
                UDMCommon.checkForError("Release", udmDevice.call(udmDevice.method("release")));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Release");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void ResetStatistic(String statistic)
        {
            // The statistics methods do not call the logging helpers. They still check parameters
            // before checkConnection.
            UDMCommon.checkParams(statistic);
            checkConnection();
            
            try {
                // A single statistic name is passed to the same remote resetStatistics method that
                // the overloads use.
                UDMCommon.checkForError("ResetStatistic", udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void ResetStatistics(String[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();
            
            try {
                // Names are joined with commas into one argument; for example, ["A","B"] becomes
                // "A,B".
                UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Join(",", statistics))));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void ResetStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            String statisticsPrefix;
            // Maps the category to a name prefix sent as the argument. All becomes the empty
            // string, which is the same argument the parameterless overload sends.
            switch (statistics)
            {
                
                case StatisticCategories.All:
                {
                    statisticsPrefix = "";
                    break;
                }
                
                case StatisticCategories.Manufacturer:
                {
                    statisticsPrefix = "M_";
                    break;
                }
                
                case StatisticCategories.Upos:
                {
                    statisticsPrefix = "U_";
                    break;
                }
                
                default:
                    {
                        // A value outside the three handled categories is rejected as Illegal
                        // before the connection is checked.
                        throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                    }
                }
                
            checkConnection();
            
            try {
                UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(statisticsPrefix)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void ResetStatistics()
        {
            checkConnection();
            
            try {
                // The empty string selects all statistics, as the All category does.
                UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument("")));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override String RetrieveStatistic(String statistic)
        {
            UDMCommon.checkParams(statistic);
            checkConnection();
            
            try {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
                UDMCommon.checkForError("RetrieveStatistic", answer);
                // The remote answer string is returned unchanged and is not logged.
                return (answer as IUDMCallAnswer).ReturnValue<String>();
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override String RetrieveStatistics(String[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();
            
            try {
                // Names are joined with commas as in ResetStatistics, so "A" and "B" are sent as
                // "A,B".
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return (answer as IUDMCallAnswer).ReturnValue<String>();
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override String RetrieveStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            String statisticsPrefix;
            // Uses the same prefix mapping as ResetStatistics(StatisticCategories): "" for All,
            // "M_" for Manufacturer and "U_" for Upos.
            switch (statistics)
            {
                
                case StatisticCategories.All:
                {
                    statisticsPrefix = "";
                    break;
                }
                
                case StatisticCategories.Manufacturer:
                {
                    statisticsPrefix = "M_";
                    break;
                }
                
                case StatisticCategories.Upos:
                {
                    statisticsPrefix = "U_";
                    break;
                }
                
                default:
                    {
                        throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                    }
                }
                
            checkConnection();
            
            try {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statisticsPrefix));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return (answer as IUDMCallAnswer).ReturnValue<String>();
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override String RetrieveStatistics()
        {
            checkConnection();
            
            try {
                // The empty string requests all statistics.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(""));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return (answer as IUDMCallAnswer).ReturnValue<String>();
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void StartReadTags(RFIDReadOptions cmd, Byte[] filterID, Byte[] filtermask, Int32 start, Int32 length, Byte[] password)
        {
            // Unlike ReadTags, there is no timeout, since reading continues until StopReadTags.
            logMethodCall("StartReadTags", new Object[] { cmd, filterID, filtermask, start, length, "***" });
            UDMCommon.checkParams(cmd, filterID, filtermask, start, length, password);
            checkConnection();
            
            try {
                // Arguments are sent in the order the remote startReadTags expects, with the read
                // option as Int32.
                UDMCommon.checkForError("StartReadTags", udmDevice.call(udmDevice.method("startReadTags").withArgument((Int32)cmd).withArgument(filterID).withArgument(filtermask).withArgument(start).withArgument(length).withArgument(password)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("StartReadTags");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void StopReadTags(Byte[] password)
        {
            logMethodCall("StopReadTags", new Object[] { "***" });
            UDMCommon.checkParams(password);
            checkConnection();
            
            try {
                // Only the password is sent; it is masked in the log line above.
                UDMCommon.checkForError("StopReadTags", udmDevice.call(udmDevice.method("stopReadTags").withArgument(password)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("StopReadTags");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void UpdateFirmware(String firmwareFileName)
        {
            logMethodCall("UpdateFirmware", new Object[] { firmwareFileName });
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();
            
            try {
                // The file name is passed through unchanged; progress and completion come from the
                // remote side.
                UDMCommon.checkForError("UpdateFirmware", udmDevice.call(udmDevice.method("updateFirmware").withArgument(firmwareFileName)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("UpdateFirmware");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void UpdateStatistic(String name, Object value)
        {
            UDMCommon.checkParams(name, value);
            checkConnection();
            
            try {
                // Sends "name=value" built with value.ToString(); for example, the name Count with
                // the value 3 becomes "Count=3".
                UDMCommon.checkForError("UpdateStatistic", udmDevice.call(udmDevice.method("updateStatistics").withArgument(name + "=" + value.ToString())));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void UpdateStatistics(StatisticCategories statistics, Object value)
        {
            UDMCommon.checkParams(statistics, value);
            String statisticsString;
            // The category becomes a prefix followed by "=", and the value is appended below.
            switch (statistics)
            {
                
                case StatisticCategories.All:
                {
                    // For All, the string starts with a bare "=".
                    statisticsString = "=";
                    break;
                }
                
                case StatisticCategories.Manufacturer:
                {
                    statisticsString = "M_=";
                    break;
                }
                
                case StatisticCategories.Upos:
                {
                    statisticsString = "U_=";
                    break;
                }
                
                default:
                    {
                        throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                    }
                }
                
            // A null value is rejected as Illegal before anything is sent.
            if (value == null)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // For example, Manufacturer with the value 7 gives "M_=7".
            statisticsString += value.ToString();
            checkConnection();
            
            try {
                UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics").withArgument(statisticsString)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void UpdateStatistics(Statistic[] statistics)
        {
            UDMCommon.checkParams(statistics);
            // An empty array is rejected as Illegal before any connection check.
            if (statistics.Length == 0)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            String[] statisticsArray = new String[statistics.Length];
            int i = 0;
            foreach (Statistic statistic in statistics)
            {
                // A null entry, name or value makes the whole call fail before anything is sent,
                // so no partial update reaches the remote side.
                if (statistic == null || statistic.Name == null || statistic.Value == null)
                {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }
                // Each entry becomes "name=value" in the same position as in the input.
                statisticsArray[i++] = statistic.Name + "=" + statistic.Value.ToString();
            }
            checkConnection();
            
            try {
                // Entries are joined with commas, so ("A",1) and ("B",2) become "A=1,B=2".
                UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics").withArgument(String.Join(",", statisticsArray))));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void WriteTagData(Byte[] tagID, Byte[] userdata, Int32 start, Int32 timeout, Byte[] password)
        {
            // The user data bytes are logged as given and the password is masked.
            logMethodCall("WriteTagData", new Object[] { tagID, userdata, start, timeout, "***" });
            UDMCommon.checkParams(tagID, userdata, start, timeout, password);
            checkConnection();
            
            try {
                // Tag ID, user data, start offset, timeout and password are sent in that order.
                UDMCommon.checkForError("WriteTagData", udmDevice.call(udmDevice.method("writeTagData").withArgument(tagID).withArgument(userdata).withArgument(start).withArgument(timeout).withArgument(password)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("WriteTagData");
        }
    /// <summary>See JavaPOS documentation.</summary> 
public override void WriteTagId(Byte[] sourceID, Byte[] destID, Int32 timeout, Byte[] password)
        {
            // The source and destination IDs are logged as given and the password is masked.
            logMethodCall("WriteTagId", new Object[] { sourceID, destID, timeout, "***" });
            UDMCommon.checkParams(sourceID, destID, timeout, password);
            checkConnection();
            
            try {
                // The remote method is spelled "writeTagID", while the .NET method spells
                // "WriteTagId".
                UDMCommon.checkForError("WriteTagId", udmDevice.call(udmDevice.method("writeTagID").withArgument(sourceID).withArgument(destID).withArgument(timeout).withArgument(password)));
                
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("WriteTagId");
        }

    #endregion Public methods


    #endregion RFIDScanner Members
}
}
