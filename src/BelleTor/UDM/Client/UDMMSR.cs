/*
 * Adapts the POS for .NET Msr service object to a magnetic stripe reader that is reached remotely
 * through an IUDMDeviceInstance. Open builds a ConfigurableUDMInstanceDeviceFactory, creates an
 * "MSR" instance, subscribes onUDMEvent and then sends "open" with the configured JavaPOS open
 * name. Close sends "close" and then unsubscribes and releases the instance. Between those two
 * calls, most properties and methods check the connection, send one named remote call with its
 * arguments, pass the answer to UDMCommon.checkForError, convert the result (usually from an int
 * or a string) to the .NET type, and rewrap failures through UDMCommon.asPosControlException.
 * Server events arrive on onUDMEvent, which routes each one to one of four event delegates by its
 * runtime type. The connected flag and udmDevice are shared state: connected is written under
 * creationLock in Open and Close, and it is read before remote calls.
 */
namespace BelleTor.UDM.Client {
    using Microsoft.PointOfService;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Text;
    using BelleTor.UDM.Client.Contract;
    
    
    /// <summary>
    /// JavaPOS for .NET magnetic stripe reader driver communicating with POSForDotNetService object via UDM server to provide functionalities
    /// defined by UnifiedPOS Retail Peripheral Architecture 1.12.0 specification.
    /// </summary>
    [ServiceObject(DeviceType.Msr, "MsrUDMAdapter", "Generic adapter class for Msr category for accessing JavaPOS MSR device service via UDM", 1, 12)]
    public class UDMMSR : Msr {
        
        /// <summary>
        /// Name of JavaPOS open name configuration property - in UDM config file we assume it will be a POSForDotNetService open name
        /// </summary>
        internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";
        
        /// <summary>
        /// The logger of the device service object.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(UDMMSR));
        
        /// <summary>
        /// Object used for synchronization UDM device's connection creation between threads
        /// </summary>
        private readonly object creationLock = new object();
        
        /// <summary>
        /// UDM device instance factory that creates back-end JavaPOS instance.
        /// </summary>
        private IUDMDeviceInstanceFactory udmDeviceInstanceFactory;
        
        /// <summary>
        /// Flag determining whether a connection to the UDM device service provider was successfully established
        /// It's very important that this field should be volatile as other threads may modify it at various times.
        /// </summary>
        private volatile bool connected;
        
        /// <summary>
        /// Native UDM device's instance used for calls being propagated to UDM device.
        /// </summary>
        private IUDMDeviceInstance udmDevice;
        
        /// <summary>
        /// Checks if a connection to the UDM device is present, if not - an exception is thrown
        /// </summary>
        private void checkConnection() {
            // The connected flag is tested first because udmDevice is unassigned until the first
            // successful Open, so reading Disconnected before then would throw
            // NullReferenceException.
            if ((this.connected == false)) {
                // Closed tells the caller that Open has not completed or that Close has already
                // run; no remote call is attempted.
                throw new PosControlException("service object not opened", ErrorCode.Closed);
            }
            // The flag can still be true while the instance itself reports that its link to the
            // server is gone, so the instance has to be asked separately.
            if (this.udmDevice.Disconnected) {
                // This uses the same Closed code as above, but int.MaxValue is passed as the
                // extended error code, so a caller can tell a lost server link apart from an
                // object that was never opened.
                throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, int.MaxValue);
            }
        }
        
        /// <summary>
        /// Logs entry to a property getter; the format string puts the "Msr." prefix in front of
        /// the name passed in.
        /// </summary>
        private void logGetProperty(string propertyName) {
            // Every log helper tests IsDebugEnabled first, so the formatting, and the
            // UDMCommon.ToString conversions in the helpers below, cost nothing when debug logging
            // is off.
            if (log.IsDebugEnabled) {
                log.DebugFormat("Msr.{0} getter called", propertyName);
            }
        }
        
        /// <summary>
        /// Returns its second argument unchanged, so a getter can log and return in one expression:
        /// logGetPropertyReturn("DataCount", 3) writes the debug line and yields 3.
        /// </summary>
        private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue) {
            if (log.IsDebugEnabled) {
                // The value is rendered by UDMCommon.ToString rather than by its own ToString, so
                // arrays and other values are printed however that helper formats them.
                log.DebugFormat("Msr.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
            }
            // The value is returned whether or not anything was logged; logging never changes the
            // result.
            return returnValue;
        }
        
        /// <summary>
        /// Setters call this with the original value before any enum-to-int cast, so the log shows
        /// what the caller passed, not what went over the wire.
        /// </summary>
        private void logSetProperty<PropertyType>(string propertyName, PropertyType value) {
            if (log.IsDebugEnabled) {
                log.DebugFormat("Msr.{0} = {1} called", propertyName, UDMCommon.ToString(value));
            }
        }
        
        /// <summary>
        /// Called only after the remote call and its error check succeed, so a "setter called" log
        /// line with no matching "setter returns" line marks a setter that threw.
        /// </summary>
        private void logSetPropertyReturn(string propertyName) {
            if (log.IsDebugEnabled) {
                log.DebugFormat("Msr.{0} setter returns", propertyName);
            }
        }
        
        /// <summary>
        /// Callers pass the method's arguments as params; calls with no extra arguments get an
        /// empty array and log as "Msr.Name()".
        /// </summary>
        private void logMethodCall(string methodName, params object[] argumentList) {
            if (log.IsDebugEnabled) {
                // The builder is created only when debug logging is on, so disabled logging
                // allocates nothing here.
                StringBuilder argumentString = new StringBuilder();
                // Each argument is appended followed by a comma, so for the arguments 5 and "x"
                // the builder ends with a trailing comma after the second rendered value.
                foreach (object argument in argumentList) {
                    argumentString.Append(string.Format("{0},", UDMCommon.ToString(argument)));
                }
                // The guard handles a call with no arguments: Remove with a start index of -1
                // would throw ArgumentOutOfRangeException.
                if ((argumentString.Length > 0)) {
                    // Removes only the final comma, which leaves a comma-separated list such as
                    // 5,x inside the parentheses.
                    argumentString.Remove((argumentString.Length - 1), 1);
                }
                log.DebugFormat("Msr.{0}({1}) called", methodName, argumentString.ToString());
            }
        }
        
        /// <summary>
        /// Written only on successful return; the method-call helpers pair up with logMethodCall
        /// the same way the setter helpers pair up.
        /// </summary>
        private void logMethodCallReturn(string methodName) {
            if (log.IsDebugEnabled) {
                log.DebugFormat("Msr.{0}() returns", methodName);
            }
        }
        
        /// <summary>
        /// Pass-through counterpart for methods that return a value, used by CheckHealth,
        /// CompareFirmwareVersion, DirectIO and RetrieveCardProperty.
        /// </summary>
        private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue) {
            if (log.IsDebugEnabled) {
                log.DebugFormat("Msr.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
            }
            // Returns the value unchanged, so a return statement can wrap its expression in this
            // call.
            return returnValue;
        }
        
        /// <summary>
        /// This property is triggered by the arrival of a UDMEvent from the UDM server.
        /// </summary>
        private DataEventHandler _dataEventHandler;
        
        /// <summary>
        /// This property is triggered by the arrival of a UDMEvent from the UDM server.
        /// </summary>
        public override event DataEventHandler DataEvent {
            // MethodImplOptions.Synchronized on an instance accessor makes the runtime lock on
            // this object, so concurrent add and remove calls cannot lose a subscription while the
            // delegate field is being rewritten.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // Delegate.Combine accepts a null first operand, so the first subscriber simply
                // becomes the whole invocation list.
                this._dataEventHandler = ((DataEventHandler)(System.Delegate.Combine(this._dataEventHandler, value)));
            }
            // Remove is synchronized on the same object as add, so the two are serialized against
            // each other.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                // Delegate.Remove returns the list unchanged if the handler was never added, and
                // null once the last one is removed; onUDMEvent treats null as having no
                // subscribers.
                this._dataEventHandler = ((DataEventHandler)(System.Delegate.Remove(this._dataEventHandler, value)));
            }
        }
        
        /// <summary>
        /// This property is triggered by the arrival of a UDMEvent from the UDM server.
        /// </summary>
        private DirectIOEventHandler _directIOEventHandler;
        
        /// <summary>
        /// This property is triggered by the arrival of a UDMEvent from the UDM server.
        /// </summary>
        public override event DirectIOEventHandler DirectIOEvent {
            // Same synchronized add and remove pattern as DataEvent, applied to the DirectIO
            // delegate field.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // Combine builds a new delegate and assigns it; existing invocation lists are
                // never changed in place.
                this._directIOEventHandler = ((DirectIOEventHandler)(System.Delegate.Combine(this._directIOEventHandler, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                // onUDMEvent reads this field without taking the lock; it only compares it with
                // null and invokes it.
                this._directIOEventHandler = ((DirectIOEventHandler)(System.Delegate.Remove(this._directIOEventHandler, value)));
            }
        }
        
        /// <summary>
        /// This property is triggered by the arrival of a UDMEvent from the UDM server.
        /// </summary>
        private DeviceErrorEventHandler _errorEventHandler;
        
        /// <summary>
        /// This property is triggered by the arrival of a UDMEvent from the UDM server.
        /// </summary>
        public override event DeviceErrorEventHandler ErrorEvent {
            // Whether this event has any subscribers also decides whether onUDMEvent sends an
            // error response back to the server.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // Adding the first handler here enables the error-response path in onUDMEvent.
                this._errorEventHandler = ((DeviceErrorEventHandler)(System.Delegate.Combine(this._errorEventHandler, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                // Removing the last handler sets the field to null, which turns the error-response
                // path off again.
                this._errorEventHandler = ((DeviceErrorEventHandler)(System.Delegate.Remove(this._errorEventHandler, value)));
            }
        }
        
        /// <summary>
        /// This property is triggered by the arrival of a UDMEvent from the UDM server.
        /// </summary>
        private StatusUpdateEventHandler _statusUpdateEventHandler;
        
        /// <summary>
        /// This property is triggered by the arrival of a UDMEvent from the UDM server.
        /// </summary>
        public override event StatusUpdateEventHandler StatusUpdateEvent {
            // StatusUpdateEvent uses the same synchronized accessor pattern as the other three
            // events.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // As with the other events, subscribers registered here only receive events that
                // arrive after they subscribed.
                this._statusUpdateEventHandler = ((StatusUpdateEventHandler)(System.Delegate.Combine(this._statusUpdateEventHandler, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                // Removing a handler during dispatch does not stop a delegate that onUDMEvent has
                // already started invoking.
                this._statusUpdateEventHandler = ((StatusUpdateEventHandler)(System.Delegate.Remove(this._statusUpdateEventHandler, value)));
            }
        }
        
        /// <summary>
        /// Received event processor.
        /// </summary>
        /// <param name="udmInstance">Device instance reporting event.</param>
        /// <param name="posEventArgs">Event arguments.</param>
        private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs) {
            // Logged before dispatch, so every incoming event shows up in the debug log even when
            // no handler consumes it.
            if (log.IsDebugEnabled) {
                log.DebugFormat("UDM event {0} for Msr received", posEventArgs);
            }
            // The chain tests the event's runtime type in a fixed order: data, DirectIO, error,
            // then status; each event reaches at most one delegate.
            if ((posEventArgs is DataEventArgs)) {
                // With no DataEvent subscriber the event is dropped silently; nothing is queued
                // for handlers that subscribe later.
                if ((this._dataEventHandler != null)) {
                    DataEventArgs dataEventArgs = ((DataEventArgs)(posEventArgs));
                    // Handlers run synchronously on whatever thread raised UDMEvent, with this
                    // adapter as the sender; the debug line below is written only if they return
                    // without throwing.
                    this._dataEventHandler(this, dataEventArgs);
                    if (log.IsDebugEnabled) {
                        log.DebugFormat("Data event with status {0} has been fired", dataEventArgs.Status);
                    }
                }
            }
            else {
                // A DirectIO event is dispatched only if the data test above failed.
                if ((posEventArgs is DirectIOEventArgs)) {
                    // As with data events, a DirectIO event with no subscriber is discarded.
                    if ((this._directIOEventHandler != null)) {
                        DirectIOEventArgs directIOEventArgs = ((DirectIOEventArgs)(posEventArgs));
                        // The event number is logged after the handlers run, from the same args
                        // object they received.
                        this._directIOEventHandler(this, directIOEventArgs);
                        if (log.IsDebugEnabled) {
                            log.DebugFormat("DirectIO event with event number {0} has been fired", directIOEventArgs.EventNumber);
                        }
                    }
                }
                else {
                    // Error events are the only kind that send anything back to the server.
                    if ((posEventArgs is DeviceErrorEventArgs)) {
                        // Without an ErrorEvent subscriber the code skips both the handler call
                        // and the response below, so no error response is sent at all.
                        if ((this._errorEventHandler != null)) {
                            DeviceErrorEventArgs errorEventArgs = ((DeviceErrorEventArgs)(posEventArgs));
                            // ErrorResponse is read only after the handlers return, so whatever
                            // value they leave on the args is the value that goes back.
                            this._errorEventHandler(this, errorEventArgs);
                            if (log.IsDebugEnabled) {
                                log.DebugFormat("error event with error {0}/{1} has been fired", errorEventArgs.ErrorCode, errorEventArgs.ErrorCodeExtended);
                                // This logs the response before it is sent, which shows the value
                                // the handlers settled on.
                                log.DebugFormat("send back error event response {0}", errorEventArgs.ErrorResponse);
                            }
                            // Sends the response through the same device instance that raised the
                            // event; an exception here propagates to the code that raised
                            // UDMEvent.
                            this.udmDevice.sendErrorEventResponse(errorEventArgs.ErrorResponse);
                        }
                    }
                    else {
                        // StatusUpdateEventArgs is the last recognised type.
                        if ((posEventArgs is StatusUpdateEventArgs)) {
                            if ((this._statusUpdateEventHandler != null)) {
                                StatusUpdateEventArgs statusUpdateEventArgs = ((StatusUpdateEventArgs)(posEventArgs));
                                // Status handlers get the args object exactly as it was received
                                // from the instance.
                                this._statusUpdateEventHandler(this, statusUpdateEventArgs);
                                if (log.IsDebugEnabled) {
                                    log.DebugFormat("StatusUpdate event with status {0} has been fired", statusUpdateEventArgs.Status);
                                }
                            }
                        }
                        else {
                            // Event types not matched above are only logged at debug level; no
                            // exception is thrown and no handler runs.
                            if (log.IsDebugEnabled) {
                                log.DebugFormat("Unknown event received: {0}", posEventArgs);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Type of authentication supported for CardAuthenticationData property.
        /// </summary>
        public override string CapCardAuthentication {
            // Typical read-only getter: log entry, check the connection, make one remote "get"
            // call with no arguments, check the answer, then cast and convert the result.
            get {
                this.logGetProperty("CapCardAuthentication");
                // checkConnection runs outside the try, so its PosControlException reaches the
                // caller as thrown, without passing through asPosControlException.
                this.checkConnection();
                try {
                    // method builds the request from the remote getter name and call sends it; the
                    // local property name and the remote name are separate strings.
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapCardAuthentication"));
                    // The answer goes to checkForError before it is cast below, so an error answer
                    // is dealt with first.
                    UDMCommon.checkForError("CapCardAuthentication", answer);
                    // The cast assumes the answer is an IUDMCallAnswer; any other kind raises
                    // InvalidCastException, which the catch converts like any other failure. The
                    // string is returned unchanged.
                    return this.logGetPropertyReturn("CapCardAuthentication", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    // Every failure inside the try, from the transport, the error check or the
                    // conversion, leaves as the exception that asPosControlException produces.
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Whether control can evaluate the correct firmware version.
        /// </summary>
        public override bool CapCompareFirmwareVersion {
            get {
                this.logGetProperty("CapCompareFirmwareVersion");
                this.checkConnection();
                try {
                    // The bool is read directly from the answer with no conversion.
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapCompareFirmwareVersion"));
                    UDMCommon.checkForError("CapCompareFirmwareVersion", answer);
                    return this.logGetPropertyReturn("CapCompareFirmwareVersion", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Type of data encryption method supported.
        /// </summary>
        public override EncryptionAlgorithm CapDataEncryption {
            get {
                this.logGetProperty("CapDataEncryption");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapDataEncryption"));
                    UDMCommon.checkForError("CapDataEncryption", answer);
                    // The algorithm travels as an int and is cast to EncryptionAlgorithm; C# enum
                    // casts never fail, so an int with no matching member is returned as it is.
                    return this.logGetPropertyReturn("CapDataEncryption", ((EncryptionAlgorithm)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Device authentication level supported by the device.
        /// </summary>
        public override DeviceAuthenticationLevel CapDeviceAuthentication {
            get {
                this.logGetProperty("CapDeviceAuthentication");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapDeviceAuthentication"));
                    UDMCommon.checkForError("CapDeviceAuthentication", answer);
                    // The same int-to-enum cast, this time to DeviceAuthenticationLevel.
                    return this.logGetPropertyReturn("CapDeviceAuthentication", ((DeviceAuthenticationLevel)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Determines if device reads ISO track file properly.
        /// </summary>
        public override bool CapIso {
            get {
                this.logGetProperty("CapIso");
                this.checkConnection();
                try {
                    // The remote name getCapISO differs in letter case from the property name
                    // CapIso; the remote spelling is what the server is sent.
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapISO"));
                    UDMCommon.checkForError("CapIso", answer);
                    return this.logGetPropertyReturn("CapIso", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Determines if device reads JIS track 1 file properly.
        /// </summary>
        public override bool CapJisOne {
            get {
                this.logGetProperty("CapJisOne");
                this.checkConnection();
                try {
                    // The remote name uses the upper-case spelling JISOne, unlike the property
                    // CapJisOne.
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapJISOne"));
                    UDMCommon.checkForError("CapJisOne", answer);
                    return this.logGetPropertyReturn("CapJisOne", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Determines if device reads JIS track 2 file properly.
        /// </summary>
        public override bool CapJisTwo {
            get {
                this.logGetProperty("CapJisTwo");
                this.checkConnection();
                try {
                    // The remote name uses the upper-case spelling JISTwo, unlike the property
                    // CapJisTwo.
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapJISTwo"));
                    UDMCommon.checkForError("CapJisTwo", answer);
                    return this.logGetPropertyReturn("CapJisTwo", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Types of device power reporting.
        /// </summary>
        public override PowerReporting CapPowerReporting {
            get {
                this.logGetProperty("CapPowerReporting");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapPowerReporting"));
                    UDMCommon.checkForError("CapPowerReporting", answer);
                    // The capability is received as an int and cast to PowerReporting without a
                    // range check.
                    return this.logGetPropertyReturn("CapPowerReporting", ((PowerReporting)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Determines if statistics reporting is supported.
        /// </summary>
        public override bool CapStatisticsReporting {
            get {
                this.logGetProperty("CapStatisticsReporting");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapStatisticsReporting"));
                    UDMCommon.checkForError("CapStatisticsReporting", answer);
                    // The statistics capability is a plain bool read straight from the answer.
                    return this.logGetPropertyReturn("CapStatisticsReporting", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Determine if track data masking is supported.
        /// </summary>
        public override bool CapTrackDataMasking {
            get {
                this.logGetProperty("CapTrackDataMasking");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapTrackDataMasking"));
                    UDMCommon.checkForError("CapTrackDataMasking", answer);
                    // This bool is read the same way as the other Cap flags.
                    return this.logGetPropertyReturn("CapTrackDataMasking", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Determines if the device returns the start and end sentinels.
        /// </summary>
        public override bool CapTransmitSentinels {
            get {
                this.logGetProperty("CapTransmitSentinels");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapTransmitSentinels"));
                    UDMCommon.checkForError("CapTransmitSentinels", answer);
                    // The sentinel capability is read-only here; the related writable setting is
                    // the TransmitSentinels property further down.
                    return this.logGetPropertyReturn("CapTransmitSentinels", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Determines if the device can update its own firmware.
        /// </summary>
        public override bool CapUpdateFirmware {
            get {
                this.logGetProperty("CapUpdateFirmware");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapUpdateFirmware"));
                    UDMCommon.checkForError("CapUpdateFirmware", answer);
                    // The firmware-update capability is read each time the property is accessed;
                    // no value is cached.
                    return this.logGetPropertyReturn("CapUpdateFirmware", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Determines if the device can update its own statistics.
        /// </summary>
        public override bool CapUpdateStatistics {
            get {
                this.logGetProperty("CapUpdateStatistics");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapUpdateStatistics"));
                    UDMCommon.checkForError("CapUpdateStatistics", answer);
                    // A boolean capability flag fetched from the remote getter of the same name.
                    return this.logGetPropertyReturn("CapUpdateStatistics", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Tracks supported for writing.
        /// </summary>
        public override MsrTracks CapWritableTracks {
            get {
                this.logGetProperty("CapWritableTracks");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCapWritableTracks"));
                    UDMCommon.checkForError("CapWritableTracks", answer);
                    // The tracks value is received as an int and cast to MsrTracks; bit
                    // combinations pass through unchanged because the cast does not validate them.
                    return this.logGetPropertyReturn("CapWritableTracks", ((MsrTracks)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Credit card account number.
        /// </summary>
        public override string AccountNumber {
            get {
                this.logGetProperty("AccountNumber");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getAccountNumber"));
                    UDMCommon.checkForError("AccountNumber", answer);
                    // The account number is returned as the server sends it, with no local
                    // parsing.
                    return this.logGetPropertyReturn("AccountNumber", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Additional security information.
        /// </summary>
        public override byte[] AdditionalSecurityInformation {
            get {
                this.logGetProperty("AdditionalSecurityInformation");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getAdditionalSecurityInformation"));
                    UDMCommon.checkForError("AdditionalSecurityInformation", answer);
                    // Byte-array properties travel as strings and are turned into bytes by
                    // UDMCommon.createByteArrayFromString; how the string maps to bytes is decided
                    // there.
                    return this.logGetPropertyReturn("AdditionalSecurityInformation", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Authentication data read from a card.
        /// </summary>
        public override byte[] CardAuthenticationData {
            get {
                this.logGetProperty("CardAuthenticationData");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCardAuthenticationData"));
                    UDMCommon.checkForError("CardAuthenticationData", answer);
                    // The authentication data uses the same string-to-bytes path as the track data
                    // properties.
                    return this.logGetPropertyReturn("CardAuthenticationData", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Card authentication data length.
        /// </summary>
        public override int CardAuthenticationDataLength {
            get {
                this.logGetProperty("CardAuthenticationDataLength");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCardAuthenticationDataLength"));
                    UDMCommon.checkForError("CardAuthenticationDataLength", answer);
                    // The length arrives as an int and is not compared with the byte array
                    // returned by CardAuthenticationData.
                    return this.logGetPropertyReturn("CardAuthenticationDataLength", ((IUDMCallAnswer)(answer)).ReturnValue<int>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Card properties supported by device.
        /// </summary>
        public override ReadOnlyCollection<string> CardPropertyList {
            get {
                this.logGetProperty("CardPropertyList");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCardPropertyList"));
                    UDMCommon.checkForError("CardPropertyList", answer);
                    // The list arrives as one comma-separated string: "A,B" becomes two items, and
                    // an empty string becomes a single empty item. The ReadOnlyCollection wraps
                    // the split array, so callers cannot add or remove entries.
                    return this.logGetPropertyReturn("CardPropertyList", new ReadOnlyCollection<string>(((IUDMCallAnswer)(answer)).ReturnValue<string>().Split(',')));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Type of card present.
        /// </summary>
        public override string CardType {
            get {
                this.logGetProperty("CardType");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCardType"));
                    UDMCommon.checkForError("CardType", answer);
                    // The current card type is a plain string fetched on every read.
                    return this.logGetPropertyReturn("CardType", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Card types supported by device.
        /// </summary>
        public override ReadOnlyCollection<string> CardTypeList {
            get {
                this.logGetProperty("CardTypeList");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCardTypeList"));
                    UDMCommon.checkForError("CardTypeList", answer);
                    // Split the same way as CardPropertyList, so a type name that contains a comma
                    // would be cut into two items.
                    return this.logGetPropertyReturn("CardTypeList", new ReadOnlyCollection<string>(((IUDMCallAnswer)(answer)).ReturnValue<string>().Split(',')));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Device health check result text.
        /// </summary>
        public override string CheckHealthText {
            get {
                this.logGetProperty("CheckHealthText");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getCheckHealthText"));
                    UDMCommon.checkForError("CheckHealthText", answer);
                    // CheckHealth reads this same getter after its remote call to produce its
                    // return value.
                    return this.logGetPropertyReturn("CheckHealthText", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Claim status flag.
        /// </summary>
        public override bool Claimed {
            get {
                this.logGetProperty("Claimed");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getClaimed"));
                    UDMCommon.checkForError("Claimed", answer);
                    // Claimed is asked of the server on every read and is not tracked locally by
                    // Claim or Release.
                    return this.logGetPropertyReturn("Claimed", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// The number of unread data objects.
        /// </summary>
        public override int DataCount {
            get {
                this.logGetProperty("DataCount");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getDataCount"));
                    UDMCommon.checkForError("DataCount", answer);
                    // The count is whatever the server reports; this adapter keeps no local queue
                    // of data events.
                    return this.logGetPropertyReturn("DataCount", ((IUDMCallAnswer)(answer)).ReturnValue<int>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Device authentication status.
        /// </summary>
        public override bool DeviceAuthenticated {
            get {
                this.logGetProperty("DeviceAuthenticated");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getDeviceAuthenticated"));
                    UDMCommon.checkForError("DeviceAuthenticated", answer);
                    // The authentication status is fetched remotely; AuthenticateDevice and
                    // DeauthenticateDevice do not cache it.
                    return this.logGetPropertyReturn("DeviceAuthenticated", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Type of authentication supported for authentication methods.
        /// </summary>
        public override DeviceAuthenticationProtocol DeviceAuthenticationProtocol {
            get {
                this.logGetProperty("DeviceAuthenticationProtocol");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getDeviceAuthenticationProtocol"));
                    UDMCommon.checkForError("DeviceAuthenticationProtocol", answer);
                    // The protocol is received as an int and cast to DeviceAuthenticationProtocol.
                    return this.logGetPropertyReturn("DeviceAuthenticationProtocol", ((DeviceAuthenticationProtocol)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// JavaPOS service description string.
        /// </summary>
        public override string ServiceObjectDescription {
            get {
                this.logGetProperty("ServiceObjectDescription");
                this.checkConnection();
                try {
                    // The .NET service description is taken from the remote
                    // getDeviceServiceDescription call.
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getDeviceServiceDescription"));
                    UDMCommon.checkForError("ServiceObjectDescription", answer);
                    return this.logGetPropertyReturn("ServiceObjectDescription", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// JavaPOS service version.
        /// </summary>
        public override Version ServiceObjectVersion {
            get {
                this.logGetProperty("ServiceObjectVersion");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getDeviceServiceVersion"));
                    UDMCommon.checkForError("ServiceObjectVersion", answer);
                    // The remote version is a single int with major, minor and build packed into
                    // decimal groups.
                    int serviceVersion = ((IUDMCallAnswer)(answer)).ReturnValue<int>();
                    // 0xF4240 is 1,000,000: for 1012003 the major is 1012003 / 1000000 = 1, the
                    // minor is 12003 / 1000 = 12 and the build is 1012003 % 1000 = 3, which gives
                    // Version 1.12.3.
                    return this.logGetPropertyReturn("ServiceObjectVersion", new Version((serviceVersion / 0xF4240), ((serviceVersion % 0xF4240) 
                                    / 1000), (serviceVersion % 1000)));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Maximum number of characters to be encoded including start and end sentinel characters.
        /// </summary>
        public override int EncodingMaxLength {
            get {
                this.logGetProperty("EncodingMaxLength");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getEncodingMaxLength"));
                    UDMCommon.checkForError("EncodingMaxLength", answer);
                    // The maximum length is a plain int passed through.
                    return this.logGetPropertyReturn("EncodingMaxLength", ((IUDMCallAnswer)(answer)).ReturnValue<int>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Expiration date read from the card.
        /// </summary>
        public override string ExpirationDate {
            get {
                this.logGetProperty("ExpirationDate");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getExpirationDate"));
                    UDMCommon.checkForError("ExpirationDate", answer);
                    // The expiration date stays a string; it is not parsed into a date here.
                    return this.logGetPropertyReturn("ExpirationDate", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// First name on the card.
        /// </summary>
        public override string FirstName {
            get {
                this.logGetProperty("FirstName");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getFirstName"));
                    UDMCommon.checkForError("FirstName", answer);
                    // Name fields such as this one come from separate remote getters, one call per
                    // field.
                    return this.logGetPropertyReturn("FirstName", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Middle initial in the name on the card.
        /// </summary>
        public override string MiddleInitial {
            get {
                this.logGetProperty("MiddleInitial");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getMiddleInitial"));
                    UDMCommon.checkForError("MiddleInitial", answer);
                    // The middle initial is returned as a string, not a char, so an empty or
                    // longer value passes through.
                    return this.logGetPropertyReturn("MiddleInitial", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// JavaPOS device description string.
        /// </summary>
        public override string DeviceDescription {
            get {
                this.logGetProperty("DeviceDescription");
                this.checkConnection();
                try {
                    // DeviceDescription maps to the remote getPhysicalDeviceDescription, not to a
                    // call of the same name.
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getPhysicalDeviceDescription"));
                    UDMCommon.checkForError("DeviceDescription", answer);
                    return this.logGetPropertyReturn("DeviceDescription", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// JavaPOS device name string.
        /// </summary>
        public override string DeviceName {
            get {
                this.logGetProperty("DeviceName");
                this.checkConnection();
                try {
                    // DeviceName maps to the remote getPhysicalDeviceName.
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getPhysicalDeviceName"));
                    UDMCommon.checkForError("DeviceName", answer);
                    return this.logGetPropertyReturn("DeviceName", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// State of power.
        /// </summary>
        public override PowerState PowerState {
            get {
                this.logGetProperty("PowerState");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getPowerState"));
                    UDMCommon.checkForError("PowerState", answer);
                    // The power state is received as an int and cast to PowerState.
                    return this.logGetPropertyReturn("PowerState", ((PowerState)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Service code read from the card.
        /// </summary>
        public override string ServiceCode {
            get {
                this.logGetProperty("ServiceCode");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getServiceCode"));
                    UDMCommon.checkForError("ServiceCode", answer);
                    // The service code is returned as the server's string.
                    return this.logGetPropertyReturn("ServiceCode", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// State control.
        /// </summary>
        public override ControlState State {
            // Unlike the other getters, State answers two cases locally instead of throwing.
            get {
                this.logGetProperty("State");
                // Before Open succeeds, or after Close, this returns Closed without an exception
                // or a remote call.
                if ((this.connected == false)) {
                    return ControlState.Closed;
                }
                // A lost server link reports Idle rather than an error, again without contacting
                // the server.
                if (this.udmDevice.Disconnected) {
                    return ControlState.Idle;
                }
                // Reached only after both checks above have passed, so this call finds nothing to
                // reject at this point.
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getState"));
                    UDMCommon.checkForError("State", answer);
                    // A live connection asks the server and casts its int answer to ControlState.
                    return this.logGetPropertyReturn("State", ((ControlState)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Suffix on the name on the card.
        /// </summary>
        public override string Suffix {
            get {
                this.logGetProperty("Suffix");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getSuffix"));
                    UDMCommon.checkForError("Suffix", answer);
                    // Suffix, Surname and Title each cost one separate remote round trip.
                    return this.logGetPropertyReturn("Suffix", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Surname on the card.
        /// </summary>
        public override string Surname {
            get {
                this.logGetProperty("Surname");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getSurname"));
                    UDMCommon.checkForError("Surname", answer);
                    // The surname is returned as sent, without trimming.
                    return this.logGetPropertyReturn("Surname", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Title of the name on the card.
        /// </summary>
        public override string Title {
            get {
                this.logGetProperty("Title");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTitle"));
                    UDMCommon.checkForError("Title", answer);
                    // The title string is passed through unchanged.
                    return this.logGetPropertyReturn("Title", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Track 1 data.
        /// </summary>
        public override byte[] Track1Data {
            get {
                this.logGetProperty("Track1Data");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack1Data"));
                    UDMCommon.checkForError("Track1Data", answer);
                    // Track data is fetched as a string and converted to bytes in the same way as
                    // the other byte-array properties.
                    return this.logGetPropertyReturn("Track1Data", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Track 1 discretionary data.
        /// </summary>
        public override byte[] Track1DiscretionaryData {
            get {
                this.logGetProperty("Track1DiscretionaryData");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack1DiscretionaryData"));
                    UDMCommon.checkForError("Track1DiscretionaryData", answer);
                    // Discretionary data for track 1 uses its own remote getter, separate from the
                    // full track data.
                    return this.logGetPropertyReturn("Track1DiscretionaryData", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Track 1 data encrypted with triple DES encryption algorithm.
        /// </summary>
        public override byte[] Track1EncryptedData {
            get {
                this.logGetProperty("Track1EncryptedData");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack1EncryptedData"));
                    UDMCommon.checkForError("Track1EncryptedData", answer);
                    // The encrypted track is converted from a string exactly like the plain track
                    // data; nothing is decrypted here.
                    return this.logGetPropertyReturn("Track1EncryptedData", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Length of encrypted data for Track 1.
        /// </summary>
        public override int Track1EncryptedDataLength {
            get {
                this.logGetProperty("Track1EncryptedDataLength");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack1EncryptedDataLength"));
                    UDMCommon.checkForError("Track1EncryptedDataLength", answer);
                    // This length is reported by the server separately from the byte array itself.
                    return this.logGetPropertyReturn("Track1EncryptedDataLength", ((IUDMCallAnswer)(answer)).ReturnValue<int>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Track 2 data.
        /// </summary>
        public override byte[] Track2Data {
            get {
                this.logGetProperty("Track2Data");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack2Data"));
                    UDMCommon.checkForError("Track2Data", answer);
                    // Track 2 follows the same string-to-bytes conversion as track 1.
                    return this.logGetPropertyReturn("Track2Data", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Track 2 discretionary data.
        /// </summary>
        public override byte[] Track2DiscretionaryData {
            get {
                this.logGetProperty("Track2DiscretionaryData");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack2DiscretionaryData"));
                    UDMCommon.checkForError("Track2DiscretionaryData", answer);
                    // Track 2 discretionary data is read with its own remote call.
                    return this.logGetPropertyReturn("Track2DiscretionaryData", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Track 2 data encrypted with triple DES encryption algorithm.
        /// </summary>
        public override byte[] Track2EncryptedData {
            get {
                this.logGetProperty("Track2EncryptedData");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack2EncryptedData"));
                    UDMCommon.checkForError("Track2EncryptedData", answer);
                    // The encrypted track 2 bytes come from createByteArrayFromString like every
                    // other byte-array property.
                    return this.logGetPropertyReturn("Track2EncryptedData", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Length of encrypted data for Track 2.
        /// </summary>
        public override int Track2EncryptedDataLength {
            get {
                this.logGetProperty("Track2EncryptedDataLength");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack2EncryptedDataLength"));
                    UDMCommon.checkForError("Track2EncryptedDataLength", answer);
                    // An int passed straight through, with no check against the encrypted data's
                    // length.
                    return this.logGetPropertyReturn("Track2EncryptedDataLength", ((IUDMCallAnswer)(answer)).ReturnValue<int>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Track 3 data.
        /// </summary>
        public override byte[] Track3Data {
            get {
                this.logGetProperty("Track3Data");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack3Data"));
                    UDMCommon.checkForError("Track3Data", answer);
                    // Track 3 exposes data and encrypted data but, unlike tracks 1 and 2, no
                    // discretionary property.
                    return this.logGetPropertyReturn("Track3Data", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Track 3 data encrypted with triple DES encryption algorithm.
        /// </summary>
        public override byte[] Track3EncryptedData {
            get {
                this.logGetProperty("Track3EncryptedData");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack3EncryptedData"));
                    UDMCommon.checkForError("Track3EncryptedData", answer);
                    // The same string-to-bytes conversion is applied to the encrypted track 3
                    // data.
                    return this.logGetPropertyReturn("Track3EncryptedData", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Length of encrypted data for Track 3.
        /// </summary>
        public override int Track3EncryptedDataLength {
            get {
                this.logGetProperty("Track3EncryptedDataLength");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack3EncryptedDataLength"));
                    UDMCommon.checkForError("Track3EncryptedDataLength", answer);
                    // Track 3's encrypted length is read with its own remote call.
                    return this.logGetPropertyReturn("Track3EncryptedDataLength", ((IUDMCallAnswer)(answer)).ReturnValue<int>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Track 4 data.
        /// </summary>
        public override byte[] Track4Data {
            get {
                this.logGetProperty("Track4Data");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack4Data"));
                    UDMCommon.checkForError("Track4Data", answer);
                    // Track 4 data uses the same conversion as the other tracks.
                    return this.logGetPropertyReturn("Track4Data", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Track 4 data encrypted with triple DES encryption algorithm.
        /// </summary>
        public override byte[] Track4EncryptedData {
            get {
                this.logGetProperty("Track4EncryptedData");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack4EncryptedData"));
                    UDMCommon.checkForError("Track4EncryptedData", answer);
                    // The encrypted track 4 bytes are converted from the answer string.
                    return this.logGetPropertyReturn("Track4EncryptedData", UDMCommon.createByteArrayFromString(((IUDMCallAnswer)(answer)).ReturnValue<string>()));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// Length of encrypted data for Track 4.
        /// </summary>
        public override int Track4EncryptedDataLength {
            get {
                this.logGetProperty("Track4EncryptedDataLength");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTrack4EncryptedDataLength"));
                    UDMCommon.checkForError("Track4EncryptedDataLength", answer);
                    // The last of the track length properties, again a plain int.
                    return this.logGetPropertyReturn("Track4EncryptedDataLength", ((IUDMCallAnswer)(answer)).ReturnValue<int>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        
        /// <summary>
        /// UDM Client Auto Disable property
        /// </summary>
        public override bool AutoDisable {
            get {
                this.logGetProperty("AutoDisable");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getAutoDisable"));
                    UDMCommon.checkForError("AutoDisable", answer);
                    // The getter of a read-write property follows the same pattern as the
                    // read-only getters.
                    return this.logGetPropertyReturn("AutoDisable", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Typical setter: log the value, check the connection, send the value as the single
            // argument of the remote "set" call, and read nothing back beyond the error check.
            set {
                this.logSetProperty("AutoDisable", value);
                this.checkConnection();
                try {
                    // The answer is passed straight to checkForError; no return value is expected
                    // from a setter.
                    UDMCommon.checkForError("AutoDisable", this.udmDevice.call(this.udmDevice.method("setAutoDisable").withArgument(value)));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                // Logged only when the remote set succeeded; an exception skips this line.
                this.logSetPropertyReturn("AutoDisable");
            }
        }
        
        /// <summary>
        /// Encryption algorithm used by device.
        /// </summary>
        public override EncryptionAlgorithm DataEncryptionAlgorithm {
            get {
                this.logGetProperty("DataEncryptionAlgorithm");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getDataEncryptionAlgorithm"));
                    UDMCommon.checkForError("DataEncryptionAlgorithm", answer);
                    // The algorithm is read as an int and cast, which mirrors the int sent by the
                    // setter below.
                    return this.logGetPropertyReturn("DataEncryptionAlgorithm", ((EncryptionAlgorithm)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("DataEncryptionAlgorithm", value);
                this.checkConnection();
                try {
                    // The enum is cast to int before it is sent, matching the int form used by the
                    // getter.
                    UDMCommon.checkForError("DataEncryptionAlgorithm", this.udmDevice.call(this.udmDevice.method("setDataEncryptionAlgorithm").withArgument(((int)(value)))));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("DataEncryptionAlgorithm");
            }
        }
        
        /// <summary>
        /// Determines when a Data event occurs.
        /// </summary>
        public override bool DataEventEnabled {
            get {
                this.logGetProperty("DataEventEnabled");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getDataEventEnabled"));
                    UDMCommon.checkForError("DataEventEnabled", answer);
                    // The current flag is read back from the server, not from any local copy of
                    // the last set.
                    return this.logGetPropertyReturn("DataEventEnabled", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("DataEventEnabled", value);
                this.checkConnection();
                try {
                    // The bool is sent as it is; this adapter does not turn event delivery on or
                    // off itself, it only forwards the setting.
                    UDMCommon.checkForError("DataEventEnabled", this.udmDevice.call(this.udmDevice.method("setDataEventEnabled").withArgument(value)));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("DataEventEnabled");
            }
        }
        
        /// <summary>
        /// Determines automatic decoding of track data.
        /// </summary>
        public override bool DecodeData {
            get {
                this.logGetProperty("DecodeData");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getDecodeData"));
                    UDMCommon.checkForError("DecodeData", answer);
                    return this.logGetPropertyReturn("DecodeData", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("DecodeData", value);
                this.checkConnection();
                try {
                    // DecodeData is forwarded to the server unchanged.
                    UDMCommon.checkForError("DecodeData", this.udmDevice.call(this.udmDevice.method("setDecodeData").withArgument(value)));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("DecodeData");
            }
        }
        
        /// <summary>
        /// Determines whether a device is connected and enabled.
        /// </summary>
        public override bool DeviceEnabled {
            get {
                this.logGetProperty("DeviceEnabled");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getDeviceEnabled"));
                    UDMCommon.checkForError("DeviceEnabled", answer);
                    // DeviceEnabled is read from the server every time.
                    return this.logGetPropertyReturn("DeviceEnabled", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("DeviceEnabled", value);
                this.checkConnection();
                try {
                    // The bool is sent directly; any refusal by the server arrives as an error
                    // answer and is raised by checkForError.
                    UDMCommon.checkForError("DeviceEnabled", this.udmDevice.call(this.udmDevice.method("setDeviceEnabled").withArgument(value)));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("DeviceEnabled");
            }
        }
        
        /// <summary>
        /// BadReadException reporting type.
        /// </summary>
        public override MsrErrorReporting ErrorReportingType {
            get {
                this.logGetProperty("ErrorReportingType");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getErrorReportingType"));
                    UDMCommon.checkForError("ErrorReportingType", answer);
                    // The reporting type is received as an int and cast to MsrErrorReporting.
                    return this.logGetPropertyReturn("ErrorReportingType", ((MsrErrorReporting)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("ErrorReportingType", value);
                this.checkConnection();
                try {
                    // The enum is converted to int for transport, like the other enum setters.
                    UDMCommon.checkForError("ErrorReportingType", this.udmDevice.call(this.udmDevice.method("setErrorReportingType").withArgument(((int)(value)))));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("ErrorReportingType");
            }
        }
        
        /// <summary>
        /// Flag determining if events are frozen.
        /// </summary>
        public override bool FreezeEvents {
            get {
                this.logGetProperty("FreezeEvents");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getFreezeEvents"));
                    UDMCommon.checkForError("FreezeEvents", answer);
                    // FreezeEvents is read remotely each time.
                    return this.logGetPropertyReturn("FreezeEvents", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("FreezeEvents", value);
                this.checkConnection();
                try {
                    // The freeze flag is forwarded unchanged.
                    UDMCommon.checkForError("FreezeEvents", this.udmDevice.call(this.udmDevice.method("setFreezeEvents").withArgument(value)));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("FreezeEvents");
            }
        }
        
        /// <summary>
        /// Parse status of the last card read.
        /// </summary>
        public override bool ParseDecodeData {
            get {
                this.logGetProperty("ParseDecodeData");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getParseDecodeData"));
                    UDMCommon.checkForError("ParseDecodeData", answer);
                    // ParseDecodeData is a plain bool read from the server.
                    return this.logGetPropertyReturn("ParseDecodeData", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("ParseDecodeData", value);
                this.checkConnection();
                try {
                    // The bool is sent as it is, with no local check against DecodeData.
                    UDMCommon.checkForError("ParseDecodeData", this.udmDevice.call(this.udmDevice.method("setParseDecodeData").withArgument(value)));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("ParseDecodeData");
            }
        }
        
        /// <summary>
        /// Power notify state.
        /// </summary>
        public override PowerNotification PowerNotify {
            get {
                this.logGetProperty("PowerNotify");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getPowerNotify"));
                    UDMCommon.checkForError("PowerNotify", answer);
                    // The notification mode is received as an int and cast to PowerNotification.
                    return this.logGetPropertyReturn("PowerNotify", ((PowerNotification)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("PowerNotify", value);
                this.checkConnection();
                try {
                    // PowerNotification is converted to int before it is sent.
                    UDMCommon.checkForError("PowerNotify", this.udmDevice.call(this.udmDevice.method("setPowerNotify").withArgument(((int)(value)))));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("PowerNotify");
            }
        }
        
        /// <summary>
        /// Tracks to read on DataEventArgs.
        /// </summary>
        public override MsrTracks TracksToRead {
            get {
                this.logGetProperty("TracksToRead");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTracksToRead"));
                    UDMCommon.checkForError("TracksToRead", answer);
                    // The tracks are read as an int and cast to MsrTracks.
                    return this.logGetPropertyReturn("TracksToRead", ((MsrTracks)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("TracksToRead", value);
                this.checkConnection();
                try {
                    // MsrTracks is sent as its int value, so combined track bits travel as one
                    // number.
                    UDMCommon.checkForError("TracksToRead", this.udmDevice.call(this.udmDevice.method("setTracksToRead").withArgument(((int)(value)))));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("TracksToRead");
            }
        }
        
        /// <summary>
        /// Target tracks to write.
        /// </summary>
        public override MsrTracks TracksToWrite {
            get {
                this.logGetProperty("TracksToWrite");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTracksToWrite"));
                    UDMCommon.checkForError("TracksToWrite", answer);
                    // The write target tracks are read the same way as TracksToRead.
                    return this.logGetPropertyReturn("TracksToWrite", ((MsrTracks)(((IUDMCallAnswer)(answer)).ReturnValue<int>())));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("TracksToWrite", value);
                this.checkConnection();
                try {
                    // The int form of MsrTracks is sent, as in TracksToRead.
                    UDMCommon.checkForError("TracksToWrite", this.udmDevice.call(this.udmDevice.method("setTracksToWrite").withArgument(((int)(value)))));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("TracksToWrite");
            }
        }
        
        /// <summary>
        /// Determines if start and end sentinels are returned in track data properties.
        /// </summary>
        public override bool TransmitSentinels {
            get {
                this.logGetProperty("TransmitSentinels");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getTransmitSentinels"));
                    UDMCommon.checkForError("TransmitSentinels", answer);
                    // The bool counterpart of CapTransmitSentinels, read remotely.
                    return this.logGetPropertyReturn("TransmitSentinels", ((IUDMCallAnswer)(answer)).ReturnValue<bool>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("TransmitSentinels", value);
                this.checkConnection();
                try {
                    // The setting is forwarded with no local check against CapTransmitSentinels.
                    UDMCommon.checkForError("TransmitSentinels", this.udmDevice.call(this.udmDevice.method("setTransmitSentinels").withArgument(value)));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("TransmitSentinels");
            }
        }
        
        /// <summary>
        /// Type of card to write.
        /// </summary>
        public override string WriteCardType {
            get {
                this.logGetProperty("WriteCardType");
                this.checkConnection();
                try {
                    IUDMAnswer answer = udmDevice.call(this.udmDevice.method("getWriteCardType"));
                    UDMCommon.checkForError("WriteCardType", answer);
                    // The write card type is a string read from the server.
                    return this.logGetPropertyReturn("WriteCardType", ((IUDMCallAnswer)(answer)).ReturnValue<string>());
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                this.logSetProperty("WriteCardType", value);
                this.checkConnection();
                try {
                    // The string is sent as it is; an empty or null string reaches withArgument
                    // unchanged.
                    UDMCommon.checkForError("WriteCardType", this.udmDevice.call(this.udmDevice.method("setWriteCardType").withArgument(value)));
                }
                catch (Exception e) {
                    throw UDMCommon.asPosControlException(e);
                }
                this.logSetPropertyReturn("WriteCardType");
            }
        }
        
        /// <summary>
        /// Authenticates device.
        /// </summary>
        /// <param name="response">Response data.</param>
        public override void AuthenticateDevice(byte[] response) {
            // The byte array reaches logMethodCall as a single params element, because byte[]
            // cannot convert to object[].
            this.logMethodCall("AuthenticateDevice", response);
            // checkParams runs before checkConnection, so whatever it rejects is reported even on
            // a closed object.
            UDMCommon.checkParams(response);
            this.checkConnection();
            try {
                // The response bytes are sent as the only argument of the remote
                // authenticateDevice call.
                UDMCommon.checkForError("AuthenticateDevice", this.udmDevice.call(this.udmDevice.method("authenticateDevice").withArgument(response)));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
            this.logMethodCallReturn("AuthenticateDevice");
        }
        
        /// <summary>
        /// Instructs a POS for .NET Service Object to test health of its device and update the CheckHealthText property.
        /// </summary>
        /// <param name="level">Level of health check.</param>
        /// <returns>String buffer where the result is gathered.</returns>
        public override string CheckHealth(HealthCheckLevel level) {
            // Only the method name is logged; the health check level is not included.
            this.logMethodCall("CheckHealth");
            this.checkConnection();
            try {
                // The level is sent as its int value; the answer's own return value is not used.
                UDMCommon.checkForError("CheckHealth", this.udmDevice.call(this.udmDevice.method("checkHealth").withArgument(((int)(level)))));
                // The result comes from the CheckHealthText getter, which makes a second remote
                // call; a failure there is also caught and rewrapped by the catch below.
                return this.logMethodCallReturnWithValue("CheckHealth", this.CheckHealthText);
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Instructs a POS for .NET Service Object to claim the device for exclusive use.
        /// </summary>
        /// <param name="timeout">Time limit in milliseconds.</param>
        public override void Claim(int timeout) {
            // The timeout is logged before validation, so even rejected values appear in the debug
            // log.
            this.logMethodCall("Claim", timeout);
            // The timeout is handed to checkParams; no range or sign check is made in this method
            // itself.
            UDMCommon.checkParams(timeout);
            this.checkConnection();
            try {
                // Claiming happens entirely on the server side; no local claimed state is
                // recorded.
                UDMCommon.checkForError("Claim", this.udmDevice.call(this.udmDevice.method("claim").withArgument(timeout)));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
            this.logMethodCallReturn("Claim");
        }
        
        /// <summary>
        /// This method clear all the buffered input of the Msr.
        /// </summary>
        public override void ClearInput() {
            // checkParams is called with no arguments, unlike the methods that validate inputs.
            this.logMethodCall("ClearInput");
            UDMCommon.checkParams();
            this.checkConnection();
            try {
                // clearInput takes no arguments and returns nothing to read.
                UDMCommon.checkForError("ClearInput", this.udmDevice.call(this.udmDevice.method("clearInput")));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
            this.logMethodCallReturn("ClearInput");
        }
        
        /// <summary>
        /// Clears input properties.
        /// </summary>
        public override void ClearInputProperties() {
            this.logMethodCall("ClearInputProperties");
            UDMCommon.checkParams();
            this.checkConnection();
            try {
                // clearInputProperties is forwarded without any local reset of cached values,
                // since none are kept.
                UDMCommon.checkForError("ClearInputProperties", this.udmDevice.call(this.udmDevice.method("clearInputProperties")));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
            this.logMethodCallReturn("ClearInputProperties");
        }
        
        /// <summary>
        /// Instructs the POS for .NET service object to close its device interface.
        /// </summary>
        public override void Close() {
            // Close skips checkConnection and applies its own rules for closed and disconnected
            // objects.
            this.logMethodCall("Close");
            try {
                // try to close UDM device only if device is connected
                if (this.connected) {
                    // If the instance reports a lost link, the remote close is skipped, but the
                    // local release in the finally block still runs.
                    if (!this.udmDevice.Disconnected) {
                        // An error answer from close is raised here, and the finally block below
                        // still releases the instance.
                        UDMCommon.checkForError("Close", this.udmDevice.call(this.udmDevice.method("close")));
                    }
                }
                else {
                    // This is thrown inside the try, so it also passes through
                    // asPosControlException, and the finally block finds connected false and does
                    // nothing.
                    throw new PosControlException("service object not opened", ErrorCode.Closed);
                }
            }
            catch (Exception e) {
                // Any failure is rewrapped; the finally block runs before the exception leaves the
                // method.
                throw UDMCommon.asPosControlException(e);
            }
            finally {
                // The lock is shared with Open, so release and re-creation cannot interleave; this
                // runs after both success and failure of the remote close.
                lock (this.creationLock) {
                    if (this.connected) {
                        // The new delegate compares equal to the one added in Open because it has
                        // the same target and method, so exactly that subscription is removed.
                        this.udmDevice.UDMEvent -= new UDMEventHandler(this.onUDMEvent);
                        // The factory that created the instance also takes it back.
                        this.udmDeviceInstanceFactory.releaseInstance(this.udmDevice);
                        // The flag is cleared last and inside the lock, so Open never sees
                        // connected true for an instance that has already been released.
                        this.connected = false;
                    }
                }
            }
            // This is not reached when the remote close failed, although the object is closed by
            // then.
            this.logMethodCallReturn("Close");
        }
        
        /// <summary>
        /// Compares two firmware versions - the one in a configuration file in C:\Program
        /// Files\Microsoft Point Of Service\Configs and the parameter firmwareFileName.
        /// </summary>
        /// <param name="firmwareFileName">The filename of firmware to be compared with the current firmware in the
        ///             configuration file.</param>
        /// <returns>Returns the following values: NoCompare, Lower, Equal, Higher or Unknown.</returns>
        public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName) {
            // Only the file name is logged; the result holder added below is not.
            this.logMethodCall("CompareFirmwareVersion", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            this.checkConnection();
            try {
                // A one-element int array is sent as a second argument to act as a result holder
                // for the remote call.
                IUDMAnswer answer = udmDevice.call(this.udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new int[1]));
                UDMCommon.checkForError("CompareFirmwareVersion", answer);
                IUDMCallAnswer callAnswer = ((IUDMCallAnswer)(answer));
                // The count check is made before indexing into the returned array.
                if ((callAnswer.ReturnArgumentsCount < 1)) {
                    // This message is both logged at error level and used as the exception text.
                    string errorString = "the answer received from UDM server has less than 1 return argument";
                    log.Error("CompareFirmwareResult: " + errorString);
                    throw new PosControlException(errorString, ErrorCode.Failure);
                }
                // Element 0 of the returned int array is cast to CompareFirmwareResult; for
                // example a returned {2} becomes (CompareFirmwareResult)2.
                return this.logMethodCallReturnWithValue("CompareFirmwareVersion", ((CompareFirmwareResult)(callAnswer.ReturnValue<int[]>()[0])));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Deauthenticates device.
        /// </summary>
        /// <param name="response">Response data.</param>
        public override void DeauthenticateDevice(byte[] response) {
            this.logMethodCall("DeauthenticateDevice", response);
            UDMCommon.checkParams(response);
            this.checkConnection();
            try {
                // Mirrors AuthenticateDevice, sending the response bytes to the remote
                // deauthenticateDevice call.
                UDMCommon.checkForError("DeauthenticateDevice", this.udmDevice.call(this.udmDevice.method("deauthenticateDevice").withArgument(response)));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
            this.logMethodCallReturn("DeauthenticateDevice");
        }
        
        /// <summary>
        /// DirectIO method that enables complete access to all the features or extension features of the MSR device.
        /// </summary>
        /// <param name="command">Command number.</param>
        /// <param name="data">Numeric data or zero.</param>
        /// <param name="obj">Object such as string or array.</param>
        /// <returns>Type of data received through called DirectIO method.</returns>
        public override DirectIOData DirectIO(int command, int data, object obj) {
            // Logs data and obj but not the command number.
            this.logMethodCall("DirectIO", data, obj);
            int[] convertedData;
            object convertedObj;
            // The conversion happens before the connection check and outside the try, so its
            // exceptions are not rewrapped; it yields an int array and either a string or a string
            // array.
            UDMCommon.convertDirectIOArguments(data, obj, out convertedData, out convertedObj);
            this.checkConnection();
            try {
                IUDMAnswer answer;
                // The cast selects the string overload of withArgument at compile time; a string[]
                // needs the separate branch below.
                if ((convertedObj is string)) {
                    answer = this.udmDevice.call(this.udmDevice.method("directIO").withArgument(command).withArgument(convertedData).withArgument(((string)(convertedObj))));
                }
                else {
                    if ((convertedObj is string[])) {
                        // The same call sequence is used, except that the third argument goes
                        // through the string[] overload.
                        answer = this.udmDevice.call(this.udmDevice.method("directIO").withArgument(command).withArgument(convertedData).withArgument(((string[])(convertedObj))));
                    }
                    else {
                        // Reached only if convertDirectIOArguments yields some other type; it is
                        // thrown inside the try, so it is rewrapped too.
                        throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);
                    }
                }
                // Errors are checked once, after whichever branch sent the request.
                UDMCommon.checkForError("DirectIO", answer);
                IUDMCallAnswer callAnswer = ((IUDMCallAnswer)(answer));
                // Return arguments are numbered from 1: argument 1 is the updated int array and
                // argument 2 is the string array.
                if ((callAnswer.ReturnArgumentsCount == 2)) {
                    // With two return arguments both parts are combined by convertToDirectIOData
                    // into one DirectIOData.
                    return this.logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1), callAnswer.ReturnArgument<string[]>(2)));
                }
                else {
                    if ((callAnswer.ReturnArgumentsCount == 1)) {
                        // With one return argument only the int array is converted, using the
                        // single-argument overload.
                        return this.logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1)));
                    }
                    else {
                        // Zero or more than two return arguments are treated as a protocol failure
                        // with ErrorCode.Failure.
                        string errorString = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
                        log.Error("DirectIO: " + errorString);
                        throw new PosControlException(errorString, ErrorCode.Failure);
                    }
                }
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Instructs a POS for .NET Service Object to open its device interface and location the device.
        /// </summary>
        public override void Open() {
            // Open runs in two phases: local creation under the lock, then the remote open outside
            // it.
            this.logMethodCall("Open");
            string javaOpenName;
            IUDMAnswer answer;
            try {
                // The lock is shared with the release in Close, so a device cannot be created and
                // released at the same time.
                lock (this.creationLock) {
                    // An instance that is open and live is an Illegal call; one that is flagged
                    // connected but reports a lost link falls through, and a new instance replaces
                    // it.
                    if ((this.connected && !this.udmDevice.Disconnected)) {
                        // Thrown inside the lock and rewrapped by the first catch; no state has
                        // changed yet.
                        throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
                    }
                    // create UDM device instance using device's UDM configuration for device's instance
                    this.udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    // A new factory is built on every Open, and it creates an instance for the
                    // "MSR" category; udmDevice is replaced before the null check below.
                    this.udmDevice = this.udmDeviceInstanceFactory.createInstance("MSR");
                    // A null instance leaves connected unchanged and fails with NoService.
                    if ((this.udmDevice == null)) {
                        string errorString = "UDM device instance for category \'Msr\' could not be created";
                        log.Error(errorString);
                        throw new PosControlException(errorString, ErrorCode.NoService);
                    }
                    // register OPOS UDM event listener
                    this.udmDevice.UDMEvent += new UDMEventHandler(this.onUDMEvent);
                    // The flag is set only after the subscription above, so checkConnection never
                    // passes without the event handler attached.
                    this.connected = true;
                }
            }
            catch (Exception e) {
                // Any failure in the first phase, including the Illegal and NoService exceptions
                // above, leaves through asPosControlException.
                throw UDMCommon.asPosControlException(e);
            }
            // The second phase runs outside the lock, and other threads already see connected true
            // while the remote open is in progress.
            try {
                // call JavaPOS 'open()' method using UDM
                javaOpenName = this.GetConfigurationProperty(UDMMSR.JAVA_OPENNAME_CONF_PROPERTY);
                // The configured JavaPOS open name is sent as the only argument of the remote
                // open.
                answer = this.udmDevice.call(this.udmDevice.method("open").withArgument(javaOpenName));
                // An error answer from open throws here and triggers the rollback below.
                UDMCommon.checkForError("Open", answer);
            }
            catch (Exception e) {
                // The rollback undoes the first phase by unsubscribing, releasing and clearing the
                // flag, so a failed Open leaves the object closed and a later Open can try again.
                if (this.connected && this.udmDeviceInstanceFactory != null && this.udmDevice != null) {
                    this.udmDevice.UDMEvent -= new UDMEventHandler(this.onUDMEvent);
                    this.udmDeviceInstanceFactory.releaseInstance(this.udmDevice);
                    this.connected = false;
                }
                // The original failure is rewrapped after cleanup, so the caller sees the open
                // error rather than a cleanup issue.
                throw UDMCommon.asPosControlException(e);
            }
            // Only a fully successful remote open reaches this log line.
            this.logMethodCallReturn("Open");
        }
        
        /// <summary>
        /// Instructs a POS for .NET Service Object to release the device from exclusive use.
        /// </summary>
        public override void Release() {
            // Release mirrors Claim, with no arguments and no local state change.
            this.logMethodCall("Release");
            UDMCommon.checkParams();
            this.checkConnection();
            try {
                // release is sent to the server; the connection stays open afterwards.
                UDMCommon.checkForError("Release", this.udmDevice.call(this.udmDevice.method("release")));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
            this.logMethodCallReturn("Release");
        }
        
        /// <summary>
        /// Deprecated; use ResetStatistics of specified category.
        /// </summary>
        /// <param name="statistic">Name of the statistic.</param>
        public override void ResetStatistic(string statistic) {
            // The singular form sends the one statistic name to the remote resetStatistics, the
            // same remote method the plural overloads use; none of the statistics methods write
            // debug log lines.
            UDMCommon.checkParams(statistic);
            this.checkConnection();
            try {
                // The name is sent as it is; no "=" or category prefix is added.
                UDMCommon.checkForError("ResetStatistic", this.udmDevice.call(this.udmDevice.method("resetStatistics").withArgument(statistic)));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Resets a specified device-dependent or device-independent statistic.
        /// </summary>
        /// <param name="statistics">List of statistics to be reset.</param>
        public override void ResetStatistics(string[] statistics) {
            // The array is validated before the connection is checked.
            UDMCommon.checkParams(statistics);
            this.checkConnection();
            try {
                // The names are joined with commas into one argument: {"A","B"} becomes "A,B".
                UDMCommon.checkForError("ResetStatistics", this.udmDevice.call(this.udmDevice.method("resetStatistics").withArgument(String.Join(",", statistics))));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Resets device or common statistics.
        /// </summary>
        /// <param name="statistics">StatisticCategories value.</param>
        public override void ResetStatistics(StatisticCategories statistics) {
            // Validation comes before the category mapping and the connection check.
            UDMCommon.checkParams(statistics);
            string categoryName;
            switch (statistics) {
                // All maps to an empty string, the same argument the parameterless ResetStatistics
                // sends.
                case StatisticCategories.All:
                    categoryName = string.Empty;
                    break;
                // Manufacturer maps to the prefix "M_".
                case StatisticCategories.Manufacturer:
                    categoryName = "M_";
                    break;
                // Upos maps to the prefix "U_".
                case StatisticCategories.Upos:
                    categoryName = "U_";
                    break;
                // Any other enum value is rejected as Illegal before the connection is checked, so
                // it fails even on a closed object.
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            this.checkConnection();
            try {
                // The chosen prefix is sent as the only argument.
                UDMCommon.checkForError("ResetStatistics", this.udmDevice.call(this.udmDevice.method("resetStatistics").withArgument(categoryName)));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Resets all device and common statistics.
        /// </summary>
        public override void ResetStatistics() {
            // Same effect as ResetStatistics(StatisticCategories.All): an empty string is sent,
            // and no checkParams call is made.
            this.checkConnection();
            try {
                UDMCommon.checkForError("ResetStatistics", this.udmDevice.call(this.udmDevice.method("resetStatistics").withArgument(string.Empty)));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Retrieves the requested property from the card.
        /// </summary>
        /// <param name="name">Name of property to retrieve.</param>
        /// <returns>Value of the requested card property.</returns>
        public override string RetrieveCardProperty(string name) {
            // The property name is logged, then validated.
            this.logMethodCall("RetrieveCardProperty", name);
            UDMCommon.checkParams(name);
            this.checkConnection();
            try {
                // UDMCommon.dummyStringArray is sent as a result holder for the value the server
                // returns.
                IUDMAnswer answer = udmDevice.call(this.udmDevice.method("retrieveCardProperty").withArgument(name).withArgument(UDMCommon.dummyStringArray));
                UDMCommon.checkForError("RetrieveCardProperty", answer);
                IUDMCallAnswer callAnswer = ((IUDMCallAnswer)(answer));
                // The count is checked before argument 1 is indexed.
                if ((callAnswer.ReturnArgumentsCount < 1)) {
                    string errorString = "the answer received from UDM server has less than 1 return argument";
                    log.Error("RetrieveCardProperty: " + errorString);
                    throw new PosControlException(errorString, ErrorCode.Failure);
                }
                // The property value is element 0 of return argument 1.
                return this.logMethodCallReturnWithValue("RetrieveCardProperty", callAnswer.ReturnArgument<string[]>(1)[0]);
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Retrieves additional external authentication data from the device.
        /// </summary>
        /// <returns>Returns byte array with the additional external authentication data from the device.</returns>
        /// <exception cref="T:System.NotSupportedException">RetrieveDeviceAuthenticationData method is not supported.</exception>
        public override byte[] RetrieveDeviceAuthenticationData() {
            // Thrown directly, with no connection check and no rewrapping, so callers get
            // NotSupportedException rather than a PosControlException.
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Retrieves the specified device or common statistic.
        /// </summary>
        /// <param name="statistic">Name of the statistic.</param>
        /// <returns>String buffer with statistical data retrieved.</returns>
        public override string RetrieveStatistic(string statistic) {
            // The retrieve overloads mirror the reset overloads but return the server's string.
            UDMCommon.checkParams(statistic);
            this.checkConnection();
            try {
                // A single name goes to the plural remote retrieveStatistics, as in
                // ResetStatistic.
                IUDMAnswer answer = udmDevice.call(this.udmDevice.method("retrieveStatistics").withArgument(statistic));
                UDMCommon.checkForError("RetrieveStatistic", answer);
                // The statistics string is returned unparsed and without debug logging.
                return ((IUDMCallAnswer)(answer)).ReturnValue<string>();
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Retrieves the specified device and common statistics.
        /// </summary>
        /// <param name="statistics">List of statistics.</param>
        /// <returns>String buffer with statistical data retrieved.</returns>
        public override string RetrieveStatistics(string[] statistics) {
            // The array is checked first, as in ResetStatistics(string[]).
            UDMCommon.checkParams(statistics);
            this.checkConnection();
            try {
                // The names are comma-joined into one argument, for example {"A","B"} as "A,B".
                IUDMAnswer answer = udmDevice.call(this.udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                // The single string answer covers all the requested statistics.
                return ((IUDMCallAnswer)(answer)).ReturnValue<string>();
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Retrieves device or common statistics.
        /// </summary>
        /// <param name="statistics">StatisticCategories value.</param>
        /// <returns>String buffer with statistical data retrieved.</returns>
        public override string RetrieveStatistics(StatisticCategories statistics) {
            // Validation and the mapping that follows match ResetStatistics(StatisticCategories).
            UDMCommon.checkParams(statistics);
            string categoryName;
            // All maps to "", Manufacturer to "M_" and Upos to "U_"; anything else is Illegal.
            switch (statistics) {
                case StatisticCategories.All:
                    categoryName = string.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    categoryName = "M_";
                    break;
                case StatisticCategories.Upos:
                    categoryName = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            this.checkConnection();
            try {
                // The prefix is the only argument sent.
                IUDMAnswer answer = udmDevice.call(this.udmDevice.method("retrieveStatistics").withArgument(categoryName));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return ((IUDMCallAnswer)(answer)).ReturnValue<string>();
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Retrieves all device and common statistics.
        /// </summary>
        /// <returns>String buffer with statistical data retrieved.</returns>
        public override string RetrieveStatistics() {
            // Sends an empty string, the same as the All category; no parameters are checked.
            this.checkConnection();
            try {
                // No logging and no checkParams call, unlike most methods.
                IUDMAnswer answer = udmDevice.call(this.udmDevice.method("retrieveStatistics").withArgument(string.Empty));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return ((IUDMCallAnswer)(answer)).ReturnValue<string>();
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Updates the firmware in the device with the firmware contained within a designated file.
        /// </summary>
        /// <param name="firmwareFileName">Firmware file name incl. valid path.</param>
        public override void UpdateFirmware(string firmwareFileName) {
            // The firmware path is logged, validated and then sent unchanged.
            this.logMethodCall("UpdateFirmware", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            this.checkConnection();
            try {
                // The file name is sent to the server, so the path is resolved on the remote side
                // rather than here.
                UDMCommon.checkForError("UpdateFirmware", this.udmDevice.call(this.udmDevice.method("updateFirmware").withArgument(firmwareFileName)));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
            this.logMethodCallReturn("UpdateFirmware");
        }
        
        /// <summary>
        /// Updates device's encryption key.
        /// </summary>
        /// <param name="key">Encryption key.</param>
        /// <param name="keyName">Unique character designator of the encryption key.</param>
        public override void UpdateKey(string key, string keyName) {
            // The key is replaced by "***" in the debug log, while keyName is logged as passed.
            this.logMethodCall("UpdateKey", "***", keyName);
            // Both the key and its name are validated before the connection check.
            UDMCommon.checkParams(key, keyName);
            this.checkConnection();
            try {
                // The key is sent first and the key name second, in the order the remote updateKey
                // receives them.
                UDMCommon.checkForError("UpdateKey", this.udmDevice.call(this.udmDevice.method("updateKey").withArgument(key).withArgument(keyName)));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
            this.logMethodCallReturn("UpdateKey");
        }
        
        /// <summary>
        /// Updates the specified device-dependent or device-independent statistic with a value.
        /// </summary>
        /// <param name="name">Name of the statistic.</param>
        /// <param name="value">Value of the statistic.</param>
        public override void UpdateStatistic(string name, object value) {
            // The name and value are validated, then formatted below.
            UDMCommon.checkParams(name, value);
            this.checkConnection();
            try {
                // The statistic is sent as "name=value": the name "A" with the value 7 becomes
                // "A=7". The string is built inside the try, so a failure from value.ToString() is
                // rewrapped as well.
                UDMCommon.checkForError("UpdateStatistic", this.udmDevice.call(this.udmDevice.method("updateStatistics").withArgument((name + "=" 
                                    + value.ToString()))));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Updates specified device and common statistics with a value.
        /// </summary>
        /// <param name="statistics">Type of statistics: device, common or both.</param>
        /// <param name="value">Object value to update statistic with.</param>
        public override void UpdateStatistics(StatisticCategories statistics, object value) {
            // The category is validated first, then mapped to a prefix that already ends with "=".
            UDMCommon.checkParams(statistics, value);
            string statisticsString;
            switch (statistics) {
                case StatisticCategories.All:
                    // All gives a bare "=", so a value of 0 produces "=0".
                    statisticsString = "=";
                    break;
                case StatisticCategories.Manufacturer:
                    // Manufacturer gives "M_=", so a value of 0 produces "M_=0".
                    statisticsString = "M_=";
                    break;
                case StatisticCategories.Upos:
                    // Upos gives "U_=", so a value of 0 produces "U_=0".
                    statisticsString = "U_=";
                    break;
                default:
                    // An unknown category is rejected before the null value check below.
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // An explicit null check, so a null value fails with Illegal rather than with an error
            // from ToString.
            if ((value == null)) {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // The value's ToString result is appended directly after the "=".
            statisticsString += value.ToString();
            this.checkConnection();
            try {
                // The single "prefix=value" string is the only argument sent.
                UDMCommon.checkForError("UpdateStatistics", this.udmDevice.call(this.udmDevice.method("updateStatistics").withArgument(statisticsString)));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Updates the specified device and common statistics with a value.
        /// </summary>
        /// <param name="statistics">Statistical value to be updated.</param>
        public override void UpdateStatistics(Statistic[] statistics) {
            // The array reference is validated first; empty arrays are rejected next.
            UDMCommon.checkParams(statistics);
            // An empty array is treated as an invalid parameter, not as a request to do nothing.
            if ((statistics.Length == 0)) {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // One output string per input statistic, filled in order by the running index.
            string[] nameValueStrings = new string[statistics.Length];
            int index = 0;
            // Validation and formatting happen in a single pass, so a bad entry in the middle
            // throws before anything is sent.
            foreach (Statistic statistic in statistics) {
                // Each entry needs a non-null Statistic, Name and Value; any null fails the whole
                // call with Illegal.
                if (((statistic == null) 
                            || ((statistic.Name == null) 
                            || (statistic.Value == null)))) {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }
                // Each entry becomes "Name=Value"; the trailing + "" adds nothing. Statistics A
                // with 1 and B with 2 give "A=1" and "B=2".
                nameValueStrings[index++] = (statistic.Name + ("=" 
                            + (statistic.Value.ToString() + "")));
            }
            // The connection is checked only after every entry has been validated.
            this.checkConnection();
            try {
                // The pairs are joined with commas into one argument: "A=1,B=2".
                UDMCommon.checkForError("UpdateStatistics", this.udmDevice.call(this.udmDevice.method("updateStatistics").withArgument(String.Join(",", nameValueStrings))));
            }
            catch (Exception e) {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        /// <summary>
        /// Writes track data to magnetic cards.
        /// </summary>
        /// <param name="track1Data">Track 1 data to write.</param>
        /// <param name="track2Data">Track 2 data to write.</param>
        /// <param name="track3Data">Track 3 data to write.</param>
        /// <param name="track4Data">Track 4 data to write.</param>
        /// <param name="timeout">Timeout in milliseconds.</param>
        /// <exception cref="T:System.NotSupportedException">WriteTracks method is not supported.</exception>
        public override void WriteTracks(byte[] track1Data, byte[] track2Data, byte[] track3Data, byte[] track4Data, int timeout) {
            // Thrown directly without a connection check or rewrapping, like
            // RetrieveDeviceAuthenticationData.
            throw new NotSupportedException();
        }
    }
}
