/*
 * Exposes a printer that lives behind a UDM server as a POS for .NET PosPrinter service object,
 * forwarding the printer's properties and methods to a remote device instance. Open builds that
 * instance through a configurable factory, subscribes to its events and sends the remote open with
 * a configured open name. Close sends the remote close and releases the instance. Between the two,
 * most members check the local connected flag and the instance's Disconnected state, call a remote
 * method named after the UPOS member, let UDMCommon check the answer, and convert the result into
 * ints, enums, strings, lists, points, rectangles or versions. Any failure is rethrown as a
 * PosControlException, and UDM events are dispatched by type to handlers registered on this
 * object.
 */
using Microsoft.PointOfService;
using log4net;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;
using System.Drawing;
using BelleTor.UDM.Client.Contract;
 
namespace BelleTor.UDM.Client
{
    /// <summary>
    /// Generic adapter class for PosPrinter category for accessing JavaPOS POSPrinter device service via UDM.
    /// </summary>
    [ServiceObject(DeviceType.PosPrinter, "PosPrinterUDMAdapter", "Generic adapter class for PosPrinter category for accessing JavaPOS POSPrinter device service via UDM", 1, 12)]
    public class UDMPOSPrinter : PosPrinter
    {
        #region Device instance variables

        /// <summary>
        /// Shared by all instances. Every debug message below is guarded by IsDebugEnabled, so
        /// formatting arguments through UDMCommon.ToString costs nothing when debug logging is off.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(UDMPOSPrinter));

        /// <summary>
        /// Key of the configuration property that Open reads with GetConfigurationProperty. Its
        /// value is sent as the only argument of the remote open call, after the local device
        /// instance has been created.
        /// </summary>
        internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";

        /// <summary>
        /// Factory that produced udmDevice. Open replaces it with a new
        /// ConfigurableUDMInstanceDeviceFactory on each call. Close, and Open's rollback path, hand
        /// the instance back to it through releaseInstance, so the factory that created an instance
        /// is the one that releases it.
        /// </summary>
        private IUDMDeviceInstanceFactory udmDeviceInstanceFactory;

        /// <summary>
        /// The device's current connection state.
        /// </summary>
        private volatile bool connected = false; 
        /// <summary>
        /// Serialises Open's creation step against Close's release step, so the connected flag, the
        /// event subscription and the factory release change together. The connected flag is
        /// volatile because checkConnection and the State getter read it without taking this lock.
        /// </summary>
        private readonly object creationLock = new object();

        /// <summary>
        /// The encapsulated UDM device instance.
        /// </summary>
        private IUDMDeviceInstance udmDevice;

        #endregion

        #region Convenience methods

        /// <summary>
        /// Guard run before remote calls. A false connected flag means Open has not succeeded or
        /// Close has run, and it throws Closed. A connected instance whose Disconnected flag is set
        /// has lost its server link and also throws Closed, with int.MaxValue as the extended code
        /// so callers can tell the cases apart. Testing connected first matters because udmDevice
        /// is still null before the first Open.
        /// </summary>
        private void checkConnection()
        {
            if (!connected)
            {
                throw new PosControlException("service object not opened", ErrorCode.Closed);
            }
            if (udmDevice.Disconnected)
            {
                throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, int.MaxValue);
            }
        }

        /// <summary>
        /// Writes the entry trace of a property getter. The paired logGetPropertyReturn records the
        /// result, so a getter that throws leaves only this entry line in the log.
        /// </summary>
        private void logGetProperty(string propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("PosPrinter.{0} getter called", propertyName);
            }
        }

        /// <summary>
        /// Logs the value a getter is about to return and hands it back unchanged, so getters can
        /// wrap their whole return expression in this call. Example: passing "JrnLineWidth" and 42
        /// logs "PosPrinter.JrnLineWidth getter returns" followed by UDMCommon's text for 42, then
        /// returns 42.
        /// </summary>
        private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("PosPrinter.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
            }

            return returnValue;
        }

        /// <summary>
        /// Called before the connection check, so the trace also records set attempts on a closed
        /// or disconnected object that fail immediately afterwards.
        /// </summary>
        private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("PosPrinter.{0} = {1} called", propertyName, UDMCommon.ToString(value));
            }
        }

        /// <summary>
        /// Setters call this only after their try block completes, so it runs only when the remote
        /// set succeeded. A "setter returns" line missing after a "called" line therefore marks a
        /// set that threw.
        /// </summary>
        private void logSetPropertyReturn(string propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("PosPrinter.{0} setter returns", propertyName);
            }
        }

        /// <summary>
        /// Builds a comma-separated argument list for the call trace. Example: arguments 5 and
        /// "abc" put "5,abc," into the buffer before the trailing comma is cut. With no arguments
        /// the log shows empty parentheses.
        /// </summary>
        private void logMethodCall(string methodName, params object[] argumentList)
        {
            if (log.IsDebugEnabled)
            {
                StringBuilder buffer = new StringBuilder();

                foreach (object arg in argumentList)
                {
                    buffer.Append(string.Format("{0},", UDMCommon.ToString(arg)));
                }

                // Cuts the comma appended after the last argument. With no arguments the buffer is
                // empty and this guard skips the removal, which would otherwise throw for a
                // negative start index.
                if (buffer.Length > 0)
                {
                    buffer.Remove(buffer.Length - 1, 1);
                }

                log.DebugFormat("PosPrinter.{0}({1}) called", methodName, buffer.ToString());
            }
        }

        /// <summary>
        /// Completion trace for void methods. Like the setter trace, it is reached only when
        /// neither the remote call nor the error check threw.
        /// </summary>
        private void logMethodCallReturn(string methodName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("PosPrinter.{0}() returns", methodName);
            }
        }

        /// <summary>
        /// Value-returning counterpart: it logs the result and passes it through, so CheckHealth,
        /// CompareFirmwareVersion and DirectIO can log and return in a single expression.
        /// </summary>
        private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("PosPrinter.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
            }
            
            return returnValue;
        }

        #endregion

        #region Additional event handlers

        /// <summary>
        /// Backing delegate for DirectIOEvent. onUDMEvent reads it to decide whether a DirectIO
        /// notification is delivered or dropped.
        /// </summary>
        private DirectIOEventHandler directIOEventHandler;
        /// <summary>
        /// The custom accessors keep the delegate in a private field so onUDMEvent can invoke it
        /// directly when a UDM notification arrives. MethodImplOptions.Synchronized locks this
        /// instance during add and remove, so concurrent subscriptions do not lose a delegate.
        /// </summary>
        public override event DirectIOEventHandler DirectIOEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.directIOEventHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.directIOEventHandler -= value;
            }
        }

        /// <summary>
        /// Backing delegate for ErrorEvent. When it is null, onUDMEvent neither raises the error
        /// event nor sends an error response back to the UDM device.
        /// </summary>
        private DeviceErrorEventHandler errorEventHandler;
        /// <summary>
        /// Same synchronized add and remove as DirectIOEvent. The lock taken is the printer object
        /// itself, so other code that locks this instance also holds off subscription changes.
        /// </summary>
        public override event DeviceErrorEventHandler ErrorEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.errorEventHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.errorEventHandler -= value;
            }
        }

        /// <summary>
        /// Backing delegate for OutputCompleteEvent. It is invoked with the OutputCompleteEventArgs
        /// exactly as the UDM instance delivered them.
        /// </summary>
        private OutputCompleteEventHandler outputCompleteEventHandler;
        /// <summary>
        /// Synchronized accessors. A handler added late does not receive earlier notifications,
        /// because onUDMEvent delivers each event only to the handlers present when it arrives.
        /// </summary>
        public override event OutputCompleteEventHandler OutputCompleteEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.outputCompleteEventHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.outputCompleteEventHandler -= value;
            }
        }

        /// <summary>
        /// Backing delegate for StatusUpdateEvent, read by onUDMEvent without taking the accessor
        /// lock.
        /// </summary>
        private StatusUpdateEventHandler statusUpdateEventHandler;
        /// <summary>
        /// Synchronized accessors matching the other three events. Like them, status updates are
        /// raised on the thread that calls onUDMEvent, so handlers must not assume a particular
        /// thread.
        /// </summary>
        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.statusUpdateEventHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.statusUpdateEventHandler -= value;
            }
        }

        /// <summary>
        /// Receives an UDM event.
        /// </summary>
        /// <param name="udmInstance">the UDM device the event was received from.</param>
        /// <param name="posEventArgs">the POS event that was received.</param>
        private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
        {
            // Subscribed to udmDevice.UDMEvent in Open and removed in Close and in Open's
            // rollback. It dispatches on the runtime type of the arguments, testing DirectIO,
            // device error, output complete and status update in that order. Any other type is
            // only logged.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("UDM event {0} for PosPrinter received", posEventArgs);
            }

            // A registered handler receives the same DirectIOEventArgs object the UDM instance
            // supplied, with this printer as sender. With no handler the notification is dropped
            // after the debug line above.
            if (posEventArgs is DirectIOEventArgs)
            {
                if (this.directIOEventHandler != null)
                {
                    DirectIOEventArgs directIOEventArgs = (DirectIOEventArgs)posEventArgs;
                    this.directIOEventHandler(this, directIOEventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("DirectIO event with event number {0} has been fired", directIOEventArgs.EventNumber);
                    }
                }
            }
            else if (posEventArgs is DeviceErrorEventArgs)
            {
                // Error events make a round trip. The local handler runs first, and the
                // ErrorResponse it leaves on the arguments is then sent back to the device.
                if (this.errorEventHandler != null)
                {
                    DeviceErrorEventArgs errEventArgs = (DeviceErrorEventArgs)posEventArgs;
                    this.errorEventHandler(this, errEventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("error event with error {0}/{1} has been fired", errEventArgs.ErrorCode, errEventArgs.ErrorCodeExtended);
                        log.DebugFormat("send back error event response {0}", errEventArgs.ErrorResponse);
                    }
                    // The response is read only after the handler returns, so a handler that sets
                    // ErrorResponse decides what the server receives. When no handler is
                    // registered this whole branch is skipped and no response is sent.
                    this.udmDevice.sendErrorEventResponse(errEventArgs.ErrorResponse);
                }
            }
            else if (posEventArgs is OutputCompleteEventArgs)
            {
                // Output-complete notifications pass straight through. Their OutputId lets callers
                // match them against values read from the OutputId property.
                if (this.outputCompleteEventHandler != null)
                {
                    OutputCompleteEventArgs outputCompleteEventArgs = (OutputCompleteEventArgs)posEventArgs;
                    this.outputCompleteEventHandler(this, outputCompleteEventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("OutputComplete event for output Id {0} has been fired", outputCompleteEventArgs.OutputId);
                    }
                }
            }
            else if (posEventArgs is StatusUpdateEventArgs)
            {
                // The status code is forwarded unchanged; nothing here maps it to a
                // printer-specific meaning.
                if (this.statusUpdateEventHandler != null)
                {
                    StatusUpdateEventArgs statusUpdateEventArgs = (StatusUpdateEventArgs)posEventArgs;
                    this.statusUpdateEventHandler(this, statusUpdateEventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("StatusUpdate event with status {0} has been fired", statusUpdateEventArgs.Status);
                    }
                }
            }
            else
            {
                // Unrecognised argument types are only logged at debug level, so with debug
                // logging off they disappear without any trace.
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Unknown event received: {0}", posEventArgs);
                }
            }
        }

        #endregion

        #region Device common properties

        /// <summary>
        /// Most getters in this region share one shape: log entry, run checkConnection, call the
        /// remote getter, let UDMCommon.checkForError raise on an error answer, then cast the
        /// answer to IUDMCallAnswer and read its typed value. checkConnection runs before the try,
        /// so its Closed exception reaches the caller directly. Exceptions inside the try go
        /// through asPosControlException. Here the int result is cast to CharacterSetCapability.
        /// </summary>
        public override CharacterSetCapability CapCharacterSet
        {
            get
            {
                logGetProperty("CapCharacterSet");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapCharacterSet"));
                    UDMCommon.checkForError("CapCharacterSet", answer);
                    // C# enum casts do not validate, so an int the server sends that is not a
                    // defined CharacterSetCapability member still comes back as that numeric
                    // value.
                    return logGetPropertyReturn("CapCharacterSet", (CharacterSetCapability)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean read through getCapCompareFirmwareVersion. Like the other capability getters it
        /// is fetched from the server on each access and never cached, so each read is a round
        /// trip.
        /// </summary>
        public override bool CapCompareFirmwareVersion
        {
            get
            {
                logGetProperty("CapCompareFirmwareVersion");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));
                    UDMCommon.checkForError("CapCompareFirmwareVersion", answer);
                    return logGetPropertyReturn("CapCompareFirmwareVersion", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Read live through getCapConcurrentJrnRec. If the answer is an error, checkForError
        /// throws before any value is read, and the debug "getter returns" line is never written.
        /// </summary>
        public override bool CapConcurrentJrnRec
        {
            get
            {
                logGetProperty("CapConcurrentJrnRec");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapConcurrentJrnRec"));
                    UDMCommon.checkForError("CapConcurrentJrnRec", answer);
                    return logGetPropertyReturn("CapConcurrentJrnRec", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Read through getCapConcurrentJrnSlp. The answer is cast to IUDMCallAnswer; an answer of
        /// another type throws InvalidCastException inside the try, which asPosControlException
        /// then converts.
        /// </summary>
        public override bool CapConcurrentJrnSlp
        {
            get
            {
                logGetProperty("CapConcurrentJrnSlp");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapConcurrentJrnSlp"));
                    UDMCommon.checkForError("CapConcurrentJrnSlp", answer);
                    return logGetPropertyReturn("CapConcurrentJrnSlp", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Read through getCapConcurrentPageMode. checkForError receives the .NET property name
        /// rather than the remote method name, and the debug lines use that name as well.
        /// </summary>
        public override bool CapConcurrentPageMode
        {
            get
            {
                logGetProperty("CapConcurrentPageMode");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapConcurrentPageMode"));
                    UDMCommon.checkForError("CapConcurrentPageMode", answer);
                    return logGetPropertyReturn("CapConcurrentPageMode", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Read through getCapConcurrentRecSlp. Each CapConcurrent flag is fetched independently,
        /// so checking all of them costs one server call apiece.
        /// </summary>
        public override bool CapConcurrentRecSlp
        {
            get
            {
                logGetProperty("CapConcurrentRecSlp");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapConcurrentRecSlp"));
                    UDMCommon.checkForError("CapConcurrentRecSlp", answer);
                    return logGetPropertyReturn("CapConcurrentRecSlp", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Read through getCapCoverSensor. The matching live state, CoverOpen, is fetched the same
        /// way through getCoverOpen.
        /// </summary>
        public override bool CapCoverSensor
        {
            get
            {
                logGetProperty("CapCoverSensor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapCoverSensor"));
                    UDMCommon.checkForError("CapCoverSensor", answer);
                    return logGetPropertyReturn("CapCoverSensor", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapJrn2Color. The journal colour capabilities, CapJrn2Color and
        /// CapJrnColor, come from two separate remote getters and are not cross-checked here.
        /// </summary>
        public override bool CapJrn2Color
        {
            get
            {
                logGetProperty("CapJrn2Color");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrn2Color"));
                    UDMCommon.checkForError("CapJrn2Color", answer);
                    return logGetPropertyReturn("CapJrn2Color", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapJrnBold, returned unchanged.
        /// </summary>
        public override bool CapJrnBold
        {
            get
            {
                logGetProperty("CapJrnBold");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnBold"));
                    UDMCommon.checkForError("CapJrnBold", answer);
                    return logGetPropertyReturn("CapJrnBold", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The server's int is cast straight to PrinterCartridgeSensors. Because C# enum casts keep
        /// every bit, a value combining several sensor bits comes back unchanged.
        /// </summary>
        public override PrinterCartridgeSensors CapJrnCartridgeSensor
        {
            get
            {
                logGetProperty("CapJrnCartridgeSensor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnCartridgeSensor"));
                    UDMCommon.checkForError("CapJrnCartridgeSensor", answer);
                    return logGetPropertyReturn("CapJrnCartridgeSensor", (PrinterCartridgeSensors)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getCapJrnColor is cast to PrinterColors without checking that it names a
        /// defined member or combination.
        /// </summary>
        public override PrinterColors CapJrnColor
        {
            get
            {
                logGetProperty("CapJrnColor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnColor"));
                    UDMCommon.checkForError("CapJrnColor", answer);
                    return logGetPropertyReturn("CapJrnColor", (PrinterColors)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The remote name is the literal getCapJrnDhigh, whose casing differs from the .NET
        /// property name. Only this literal decides which remote getter runs.
        /// </summary>
        public override bool CapJrnDHigh
        {
            get
            {
                logGetProperty("CapJrnDHigh");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnDhigh"));
                    UDMCommon.checkForError("CapJrnDHigh", answer);
                    return logGetPropertyReturn("CapJrnDHigh", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Remote name getCapJrnDwide, again with different casing from the property. It is kept in
        /// its own literal, separate from the name passed to checkForError.
        /// </summary>
        public override bool CapJrnDWide
        {
            get
            {
                logGetProperty("CapJrnDWide");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnDwide"));
                    UDMCommon.checkForError("CapJrnDWide", answer);
                    return logGetPropertyReturn("CapJrnDWide", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Remote name getCapJrnDwideDhigh: both halves use lower-case second letters, unlike the
        /// property name.
        /// </summary>
        public override bool CapJrnDWideDHigh
        {
            get
            {
                logGetProperty("CapJrnDWideDHigh");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnDwideDhigh"));
                    UDMCommon.checkForError("CapJrnDWideDHigh", answer);
                    return logGetPropertyReturn("CapJrnDWideDHigh", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapJrnEmptySensor. It is the capability counterpart of JrnEmpty, which
        /// reports the live state through getJrnEmpty.
        /// </summary>
        public override bool CapJrnEmptySensor
        {
            get
            {
                logGetProperty("CapJrnEmptySensor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnEmptySensor"));
                    UDMCommon.checkForError("CapJrnEmptySensor", answer);
                    return logGetPropertyReturn("CapJrnEmptySensor", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapJrnItalic, passed back unchanged.
        /// </summary>
        public override bool CapJrnItalic
        {
            get
            {
                logGetProperty("CapJrnItalic");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnItalic"));
                    UDMCommon.checkForError("CapJrnItalic", answer);
                    return logGetPropertyReturn("CapJrnItalic", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapJrnNearEndSensor. It is the capability counterpart of the live
        /// JrnNearEnd getter.
        /// </summary>
        public override bool CapJrnNearEndSensor
        {
            get
            {
                logGetProperty("CapJrnNearEndSensor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnNearEndSensor"));
                    UDMCommon.checkForError("CapJrnNearEndSensor", answer);
                    return logGetPropertyReturn("CapJrnNearEndSensor", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapJrnPresent. No other journal member consults it before calling the
        /// server.
        /// </summary>
        public override bool CapJrnPresent
        {
            get
            {
                logGetProperty("CapJrnPresent");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnPresent"));
                    UDMCommon.checkForError("CapJrnPresent", answer);
                    return logGetPropertyReturn("CapJrnPresent", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapJrnUnderline.
        /// </summary>
        public override bool CapJrnUnderline
        {
            get
            {
                logGetProperty("CapJrnUnderline");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapJrnUnderline"));
                    UDMCommon.checkForError("CapJrnUnderline", answer);
                    return logGetPropertyReturn("CapJrnUnderline", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapMapCharacterSet. It pairs with the read/write MapCharacterSet
        /// property, which is also forwarded without local checks.
        /// </summary>
        public override bool CapMapCharacterSet
        {
            get
            {
                logGetProperty("CapMapCharacterSet");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapMapCharacterSet"));
                    UDMCommon.checkForError("CapMapCharacterSet", answer);
                    return logGetPropertyReturn("CapMapCharacterSet", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getCapPowerReporting is cast to PowerReporting. PowerNotify and PowerState
        /// are separate remote reads and writes.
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
                    return logGetPropertyReturn("CapPowerReporting", (PowerReporting)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRec2Color, for the receipt station.
        /// </summary>
        public override bool CapRec2Color
        {
            get
            {
                logGetProperty("CapRec2Color");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRec2Color"));
                    UDMCommon.checkForError("CapRec2Color", answer);
                    return logGetPropertyReturn("CapRec2Color", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecBarCode. PrintBarCode does not consult it before sending its
        /// request.
        /// </summary>
        public override bool CapRecBarCode
        {
            get
            {
                logGetProperty("CapRecBarCode");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecBarCode"));
                    UDMCommon.checkForError("CapRecBarCode", answer);
                    return logGetPropertyReturn("CapRecBarCode", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecBitmap. PrintBitmap and SetBitmap forward their requests without
        /// checking it locally.
        /// </summary>
        public override bool CapRecBitmap
        {
            get
            {
                logGetProperty("CapRecBitmap");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecBitmap"));
                    UDMCommon.checkForError("CapRecBitmap", answer);
                    return logGetPropertyReturn("CapRecBitmap", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecBold.
        /// </summary>
        public override bool CapRecBold
        {
            get
            {
                logGetProperty("CapRecBold");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecBold"));
                    UDMCommon.checkForError("CapRecBold", answer);
                    return logGetPropertyReturn("CapRecBold", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getCapRecCartridgeSensor is cast to PrinterCartridgeSensors, bits preserved
        /// as for the journal variant.
        /// </summary>
        public override PrinterCartridgeSensors CapRecCartridgeSensor
        {
            get
            {
                logGetProperty("CapRecCartridgeSensor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecCartridgeSensor"));
                    UDMCommon.checkForError("CapRecCartridgeSensor", answer);
                    return logGetPropertyReturn("CapRecCartridgeSensor", (PrinterCartridgeSensors)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getCapRecColor is cast to PrinterColors. RecCurrentCartridge accepts any
        /// PrinterColors value without comparing it to this capability.
        /// </summary>
        public override PrinterColors CapRecColor
        {
            get
            {
                logGetProperty("CapRecColor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecColor"));
                    UDMCommon.checkForError("CapRecColor", answer);
                    return logGetPropertyReturn("CapRecColor", (PrinterColors)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Remote name getCapRecDhigh, with lower-case h unlike the property.
        /// </summary>
        public override bool CapRecDHigh
        {
            get
            {
                logGetProperty("CapRecDHigh");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecDhigh"));
                    UDMCommon.checkForError("CapRecDHigh", answer);
                    return logGetPropertyReturn("CapRecDHigh", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Remote name getCapRecDwide, with lower-case w unlike the property.
        /// </summary>
        public override bool CapRecDWide
        {
            get
            {
                logGetProperty("CapRecDWide");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecDwide"));
                    UDMCommon.checkForError("CapRecDWide", answer);
                    return logGetPropertyReturn("CapRecDWide", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Remote name getCapRecDwideDhigh, with the same casing difference as the journal and slip
        /// variants.
        /// </summary>
        public override bool CapRecDWideDHigh
        {
            get
            {
                logGetProperty("CapRecDWideDHigh");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecDwideDhigh"));
                    UDMCommon.checkForError("CapRecDWideDHigh", answer);
                    return logGetPropertyReturn("CapRecDWideDHigh", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecEmptySensor. The live state is RecEmpty.
        /// </summary>
        public override bool CapRecEmptySensor
        {
            get
            {
                logGetProperty("CapRecEmptySensor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecEmptySensor"));
                    UDMCommon.checkForError("CapRecEmptySensor", answer);
                    return logGetPropertyReturn("CapRecEmptySensor", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecItalic.
        /// </summary>
        public override bool CapRecItalic
        {
            get
            {
                logGetProperty("CapRecItalic");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecItalic"));
                    UDMCommon.checkForError("CapRecItalic", answer);
                    return logGetPropertyReturn("CapRecItalic", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecLeft90. RotatePrint sends any PrintRotation without comparing it
        /// to this flag.
        /// </summary>
        public override bool CapRecLeft90
        {
            get
            {
                logGetProperty("CapRecLeft90");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecLeft90"));
                    UDMCommon.checkForError("CapRecLeft90", answer);
                    return logGetPropertyReturn("CapRecLeft90", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getCapRecMarkFeed is cast to PrinterMarkFeeds. MarkFeed forwards its
        /// argument as an int in the opposite direction.
        /// </summary>
        public override PrinterMarkFeeds CapRecMarkFeed
        {
            get
            {
                logGetProperty("CapRecMarkFeed");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecMarkFeed"));
                    UDMCommon.checkForError("CapRecMarkFeed", answer);
                    return logGetPropertyReturn("CapRecMarkFeed", (PrinterMarkFeeds)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecNearEndSensor. The live state is RecNearEnd.
        /// </summary>
        public override bool CapRecNearEndSensor
        {
            get
            {
                logGetProperty("CapRecNearEndSensor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecNearEndSensor"));
                    UDMCommon.checkForError("CapRecNearEndSensor", answer);
                    return logGetPropertyReturn("CapRecNearEndSensor", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecPageMode. The page mode members further down forward their values
        /// without checking it.
        /// </summary>
        public override bool CapRecPageMode
        {
            get
            {
                logGetProperty("CapRecPageMode");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecPageMode"));
                    UDMCommon.checkForError("CapRecPageMode", answer);
                    return logGetPropertyReturn("CapRecPageMode", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The remote name is getCapRecPapercut, with lower-case c, while the property and the
        /// checkForError name use PaperCut.
        /// </summary>
        public override bool CapRecPaperCut
        {
            get
            {
                logGetProperty("CapRecPaperCut");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecPapercut"));
                    UDMCommon.checkForError("CapRecPaperCut", answer);
                    return logGetPropertyReturn("CapRecPaperCut", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecPresent.
        /// </summary>
        public override bool CapRecPresent
        {
            get
            {
                logGetProperty("CapRecPresent");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecPresent"));
                    UDMCommon.checkForError("CapRecPresent", answer);
                    return logGetPropertyReturn("CapRecPresent", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecRight90.
        /// </summary>
        public override bool CapRecRight90
        {
            get
            {
                logGetProperty("CapRecRight90");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecRight90"));
                    UDMCommon.checkForError("CapRecRight90", answer);
                    return logGetPropertyReturn("CapRecRight90", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecRotate180.
        /// </summary>
        public override bool CapRecRotate180
        {
            get
            {
                logGetProperty("CapRecRotate180");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecRotate180"));
                    UDMCommon.checkForError("CapRecRotate180", answer);
                    return logGetPropertyReturn("CapRecRotate180", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecStamp, returned unchanged.
        /// </summary>
        public override bool CapRecStamp
        {
            get
            {
                logGetProperty("CapRecStamp");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecStamp"));
                    UDMCommon.checkForError("CapRecStamp", answer);
                    return logGetPropertyReturn("CapRecStamp", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapRecUnderline.
        /// </summary>
        public override bool CapRecUnderline
        {
            get
            {
                logGetProperty("CapRecUnderline");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRecUnderline"));
                    UDMCommon.checkForError("CapRecUnderline", answer);
                    return logGetPropertyReturn("CapRecUnderline", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlp2Color, for the slip station.
        /// </summary>
        public override bool CapSlp2Color
        {
            get
            {
                logGetProperty("CapSlp2Color");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlp2Color"));
                    UDMCommon.checkForError("CapSlp2Color", answer);
                    return logGetPropertyReturn("CapSlp2Color", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpBarCode.
        /// </summary>
        public override bool CapSlpBarCode
        {
            get
            {
                logGetProperty("CapSlpBarCode");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpBarCode"));
                    UDMCommon.checkForError("CapSlpBarCode", answer);
                    return logGetPropertyReturn("CapSlpBarCode", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpBitmap.
        /// </summary>
        public override bool CapSlpBitmap
        {
            get
            {
                logGetProperty("CapSlpBitmap");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpBitmap"));
                    UDMCommon.checkForError("CapSlpBitmap", answer);
                    return logGetPropertyReturn("CapSlpBitmap", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpBold.
        /// </summary>
        public override bool CapSlpBold
        {
            get
            {
                logGetProperty("CapSlpBold");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpBold"));
                    UDMCommon.checkForError("CapSlpBold", answer);
                    return logGetPropertyReturn("CapSlpBold", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpBothSidesPrint. ChangePrintSide and SlpPrintSide are forwarded
        /// without consulting it.
        /// </summary>
        public override bool CapSlpBothSidesPrint
        {
            get
            {
                logGetProperty("CapSlpBothSidesPrint");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpBothSidesPrint"));
                    UDMCommon.checkForError("CapSlpBothSidesPrint", answer);
                    return logGetPropertyReturn("CapSlpBothSidesPrint", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getCapSlpCartridgeSensor is cast to PrinterCartridgeSensors, keeping all
        /// bits.
        /// </summary>
        public override PrinterCartridgeSensors CapSlpCartridgeSensor
        {
            get
            {
                logGetProperty("CapSlpCartridgeSensor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpCartridgeSensor"));
                    UDMCommon.checkForError("CapSlpCartridgeSensor", answer);
                    return logGetPropertyReturn("CapSlpCartridgeSensor", (PrinterCartridgeSensors)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getCapSlpColor is cast to PrinterColors.
        /// </summary>
        public override PrinterColors CapSlpColor
        {
            get
            {
                logGetProperty("CapSlpColor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpColor"));
                    UDMCommon.checkForError("CapSlpColor", answer);
                    return logGetPropertyReturn("CapSlpColor", (PrinterColors)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Remote name getCapSlpDhigh, with lower-case h.
        /// </summary>
        public override bool CapSlpDHigh
        {
            get
            {
                logGetProperty("CapSlpDHigh");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpDhigh"));
                    UDMCommon.checkForError("CapSlpDHigh", answer);
                    return logGetPropertyReturn("CapSlpDHigh", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Remote name getCapSlpDwide, with lower-case w.
        /// </summary>
        public override bool CapSlpDWide
        {
            get
            {
                logGetProperty("CapSlpDWide");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpDwide"));
                    UDMCommon.checkForError("CapSlpDWide", answer);
                    return logGetPropertyReturn("CapSlpDWide", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Remote name getCapSlpDwideDhigh.
        /// </summary>
        public override bool CapSlpDWideDHigh
        {
            get
            {
                logGetProperty("CapSlpDWideDHigh");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpDwideDhigh"));
                    UDMCommon.checkForError("CapSlpDWideDHigh", answer);
                    return logGetPropertyReturn("CapSlpDWideDHigh", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpEmptySensor. The live state is SlpEmpty.
        /// </summary>
        public override bool CapSlpEmptySensor
        {
            get
            {
                logGetProperty("CapSlpEmptySensor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpEmptySensor"));
                    UDMCommon.checkForError("CapSlpEmptySensor", answer);
                    return logGetPropertyReturn("CapSlpEmptySensor", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The remote name is getCapSlpFullslip, with lower-case s, unlike the FullSlip spelling of
        /// the property.
        /// </summary>
        public override bool CapSlpFullSlip
        {
            get
            {
                logGetProperty("CapSlpFullSlip");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpFullslip"));
                    UDMCommon.checkForError("CapSlpFullSlip", answer);
                    return logGetPropertyReturn("CapSlpFullSlip", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpItalic.
        /// </summary>
        public override bool CapSlpItalic
        {
            get
            {
                logGetProperty("CapSlpItalic");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpItalic"));
                    UDMCommon.checkForError("CapSlpItalic", answer);
                    return logGetPropertyReturn("CapSlpItalic", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpLeft90.
        /// </summary>
        public override bool CapSlpLeft90
        {
            get
            {
                logGetProperty("CapSlpLeft90");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpLeft90"));
                    UDMCommon.checkForError("CapSlpLeft90", answer);
                    return logGetPropertyReturn("CapSlpLeft90", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpNearEndSensor. The live state is SlpNearEnd.
        /// </summary>
        public override bool CapSlpNearEndSensor
        {
            get
            {
                logGetProperty("CapSlpNearEndSensor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpNearEndSensor"));
                    UDMCommon.checkForError("CapSlpNearEndSensor", answer);
                    return logGetPropertyReturn("CapSlpNearEndSensor", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpPageMode.
        /// </summary>
        public override bool CapSlpPageMode
        {
            get
            {
                logGetProperty("CapSlpPageMode");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpPageMode"));
                    UDMCommon.checkForError("CapSlpPageMode", answer);
                    return logGetPropertyReturn("CapSlpPageMode", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpPresent. The slip insertion and removal methods do not check it
        /// locally.
        /// </summary>
        public override bool CapSlpPresent
        {
            get
            {
                logGetProperty("CapSlpPresent");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpPresent"));
                    UDMCommon.checkForError("CapSlpPresent", answer);
                    return logGetPropertyReturn("CapSlpPresent", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpRight90.
        /// </summary>
        public override bool CapSlpRight90
        {
            get
            {
                logGetProperty("CapSlpRight90");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpRight90"));
                    UDMCommon.checkForError("CapSlpRight90", answer);
                    return logGetPropertyReturn("CapSlpRight90", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpRotate180.
        /// </summary>
        public override bool CapSlpRotate180
        {
            get
            {
                logGetProperty("CapSlpRotate180");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpRotate180"));
                    UDMCommon.checkForError("CapSlpRotate180", answer);
                    return logGetPropertyReturn("CapSlpRotate180", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapSlpUnderline.
        /// </summary>
        public override bool CapSlpUnderline
        {
            get
            {
                logGetProperty("CapSlpUnderline");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSlpUnderline"));
                    UDMCommon.checkForError("CapSlpUnderline", answer);
                    return logGetPropertyReturn("CapSlpUnderline", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapStatisticsReporting. The statistics methods below send their requests
        /// whether or not this reports support.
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
                    return logGetPropertyReturn("CapStatisticsReporting", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapTransaction. TransactionPrint forwards its control value without
        /// consulting it.
        /// </summary>
        public override bool CapTransaction
        {
            get
            {
                logGetProperty("CapTransaction");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapTransaction"));
                    UDMCommon.checkForError("CapTransaction", answer);
                    return logGetPropertyReturn("CapTransaction", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapUpdateFirmware. UpdateFirmware does not check it before calling the
        /// server.
        /// </summary>
        public override bool CapUpdateFirmware
        {
            get {
                logGetProperty("CapUpdateFirmware");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapUpdateFirmware"));
                    UDMCommon.checkForError("CapUpdateFirmware", answer);
                    return logGetPropertyReturn("CapUpdateFirmware", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCapUpdateStatistics.
        /// </summary>
        public override bool CapUpdateStatistics
        {
            get {
                logGetProperty("CapUpdateStatistics");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapUpdateStatistics"));
                    UDMCommon.checkForError("CapUpdateStatistics", answer);
                    return logGetPropertyReturn("CapUpdateStatistics", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The server answers with a single string, which UDMCommon.splitToInt turns into the int
        /// array returned here. The accepted text format is whatever splitToInt parses, and a parse
        /// failure is converted by asPosControlException.
        /// </summary>
        public override int[] CharacterSetList
        {
            get {
                logGetProperty("CharacterSetList");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCharacterSetList"));
                    UDMCommon.checkForError("CharacterSetList", answer);
                    return logGetPropertyReturn("CharacterSetList", UDMCommon.splitToInt(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// String from getCheckHealthText. CheckHealth also reads this property after its remote
        /// call, so each CheckHealth costs an extra round trip.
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
                    return logGetPropertyReturn("CheckHealthText", ((IUDMCallAnswer)answer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        
        /// <summary>
        /// Reports the server's claimed state through getClaimed. Claim and Release keep no local
        /// copy, so this getter is the only way to see the current state.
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
                    return logGetPropertyReturn("Claimed", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getCoverOpen, read fresh on each access.
        /// </summary>
        public override bool CoverOpen
        {
            get
            {
                logGetProperty("CoverOpen");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCoverOpen"));
                    UDMCommon.checkForError("CoverOpen", answer);
                    return logGetPropertyReturn("CoverOpen", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The remote getter is getDeviceServiceDescription, so the .NET service object description
        /// is the remote device service's text.
        /// </summary>
        public override string ServiceObjectDescription
        {
            get
            {
                logGetProperty("ServiceObjectDescription");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceServiceDescription"));
                    UDMCommon.checkForError("ServiceObjectDescription", answer);
                    return logGetPropertyReturn("ServiceObjectDescription", ((IUDMCallAnswer)answer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The server reports the version as one int, which is split into three decimal fields. No
        /// range check is made on the int.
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
                    int version = ((IUDMCallAnswer)answer).ReturnValue<int>();
                    // Example: 1012003 gives major 1012003 / 1000000 = 1, minor 1012003 % 1000000
                    // / 1000 = 12003 / 1000 = 12, and build 1012003 % 1000 = 3, so the result is
                    // 1.12.3. Minor and build are therefore limited to 0 to 999.
                    return logGetPropertyReturn("ServiceObjectVersion", new Version(version / 1000000, version % 1000000 / 1000, version % 1000));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getErrorLevel is cast to PrinterErrorLevel. Like ErrorStation and
        /// ErrorString it is a separate server call, so the three values are read at different
        /// moments.
        /// </summary>
        public override PrinterErrorLevel ErrorLevel
        {
            get
            {
                logGetProperty("ErrorLevel");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getErrorLevel"));
                    UDMCommon.checkForError("ErrorLevel", answer);
                    return logGetPropertyReturn("ErrorLevel", (PrinterErrorLevel)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getErrorStation is cast to PrinterStation without validation.
        /// </summary>
        public override PrinterStation ErrorStation
        {
            get
            {
                logGetProperty("ErrorStation");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getErrorStation"));
                    UDMCommon.checkForError("ErrorStation", answer);
                    return logGetPropertyReturn("ErrorStation", (PrinterStation)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// String from getErrorString, returned as the server supplied it.
        /// </summary>
        public override string ErrorString
        {
            get
            {
                logGetProperty("ErrorString");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getErrorString"));
                    UDMCommon.checkForError("ErrorString", answer);
                    return logGetPropertyReturn("ErrorString", ((IUDMCallAnswer)answer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The server's string is split on commas only, with no trimming. "A, B" yields "A" and "
        /// B". An empty string yields a single empty element rather than an empty array.
        /// </summary>
        public override string[] FontTypefaceList
        {
            get
            {
                logGetProperty("FontTypefaceList");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getFontTypefaceList"));
                    UDMCommon.checkForError("FontTypefaceList", answer);
                    // A null string from the server would make Split throw NullReferenceException
                    // inside the try, which asPosControlException then converts.
                    return logGetPropertyReturn("FontTypefaceList", ((IUDMCallAnswer)answer).ReturnValue<string>().Split(new char[]{','}));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getJrnCartridgeState is cast to PrinterCartridgeStates.
        /// </summary>
        public override PrinterCartridgeStates JrnCartridgeState
        {
            get
            {
                logGetProperty("JrnCartridgeState");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getJrnCartridgeState"));
                    UDMCommon.checkForError("JrnCartridgeState", answer);
                    return logGetPropertyReturn("JrnCartridgeState", (PrinterCartridgeStates)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Live journal paper state from getJrnEmpty.
        /// </summary>
        public override bool JrnEmpty
        {
            get {
                logGetProperty("JrnEmpty");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getJrnEmpty"));
                    UDMCommon.checkForError("JrnEmpty", answer);
                    return logGetPropertyReturn("JrnEmpty", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }


        /// <summary>
        /// The string answer is converted to int[] by UDMCommon.splitToInt, the same conversion
        /// used for the receipt, slip and character set lists.
        /// </summary>
        public override int[] JrnLineCharsList
        {
            get
            {
                logGetProperty("JrnLineCharsList");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getJrnLineCharsList"));
                    UDMCommon.checkForError("JrnLineCharsList", answer);
                    return logGetPropertyReturn("JrnLineCharsList", UDMCommon.splitToInt(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int from getJrnLineWidth, returned unchanged.
        /// </summary>
        public override int JrnLineWidth
        {
            get
            {
                logGetProperty("JrnLineWidth");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getJrnLineWidth"));
                    UDMCommon.checkForError("JrnLineWidth", answer);
                    return logGetPropertyReturn("JrnLineWidth", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getJrnNearEnd.
        /// </summary>
        public override bool JrnNearEnd
        {
            get
            {
                logGetProperty("JrnNearEnd");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getJrnNearEnd"));
                    UDMCommon.checkForError("JrnNearEnd", answer);
                    return logGetPropertyReturn("JrnNearEnd", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The remote getter is spelled getOutputID. The value can be matched against
        /// OutputCompleteEventArgs.OutputId from onUDMEvent.
        /// </summary>
        public override int OutputId
        {
            get
            {
                logGetProperty("OutputId");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getOutputID"));
                    UDMCommon.checkForError("OutputId", answer);
                    return logGetPropertyReturn("OutputId", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The server returns a string, which UDMCommon.convertToPoint turns into a
        /// System.Drawing.Point.
        /// </summary>
        public override Point PageModeArea
        {
            get
            {
                logGetProperty("PageModeArea");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPageModeArea"));
                    UDMCommon.checkForError("PageModeArea", answer);
                    return logGetPropertyReturn("PageModeArea", UDMCommon.convertToPoint(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getPageModeDescriptor is cast to PageModeDescriptors, keeping any combined
        /// bits.
        /// </summary>
        public override PageModeDescriptors PageModeDescriptor
        {
            get
            {
                logGetProperty("PageModeDescriptor");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPageModeDescriptor"));
                    UDMCommon.checkForError("PageModeDescriptor", answer);
                    return logGetPropertyReturn("PageModeDescriptor", (PageModeDescriptors)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Maps to the remote getPhysicalDeviceDescription. ServiceObjectDescription, by contrast,
        /// maps to the device service description.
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
                    return logGetPropertyReturn("DeviceDescription", ((IUDMCallAnswer)answer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Maps to the remote getPhysicalDeviceName.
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
                    return logGetPropertyReturn("DeviceName", ((IUDMCallAnswer)answer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getPowerState is cast to PowerState.
        /// </summary>
        public override PowerState PowerState
        {
            get {
                logGetProperty("PowerState");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerState"));
                    UDMCommon.checkForError("PowerState", answer);
                    return logGetPropertyReturn("PowerState", (PowerState)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The server's string is parsed into a Rotation array by
        /// UDMCommon.splitTo&lt;Rotation&gt;; the element format depends on that helper.
        /// </summary>
        public override Rotation[] RecBarCodeRotationList
        {
            get
            {
                logGetProperty("RecBarCodeRotationList");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecBarCodeRotationList"));
                    UDMCommon.checkForError("RecBarCodeRotationList", answer);
                    return logGetPropertyReturn("RecBarCodeRotationList", UDMCommon.splitTo<Rotation>(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Same splitTo&lt;Rotation&gt; conversion, applied to getRecBitmapRotationList.
        /// </summary>
        public override Rotation[] RecBitmapRotationList
        {
            get
            {
                logGetProperty("RecBitmapRotationList");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecBitmapRotationList"));
                    UDMCommon.checkForError("RecBitmapRotationList", answer);
                    return logGetPropertyReturn("RecBitmapRotationList", UDMCommon.splitTo<Rotation>(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getRecCartridgeState is cast to PrinterCartridgeStates.
        /// </summary>
        public override PrinterCartridgeStates RecCartridgeState
        {
            get
            {
                logGetProperty("RecCartridgeState");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecCartridgeState"));
                    UDMCommon.checkForError("RecCartridgeState", answer);
                    return logGetPropertyReturn("RecCartridgeState", (PrinterCartridgeStates)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
            
        /// <summary>
        /// Live receipt paper state from getRecEmpty.
        /// </summary>
        public override bool RecEmpty
        {
            get
            {
                logGetProperty("RecEmpty");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecEmpty"));
                    UDMCommon.checkForError("RecEmpty", answer);
                    return logGetPropertyReturn("RecEmpty", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// String answer converted to int[] by splitToInt.
        /// </summary>
        public override int[] RecLineCharsList
        {
            get
            {
                logGetProperty("RecLineCharsList");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecLineCharsList"));
                    UDMCommon.checkForError("RecLineCharsList", answer);
                    return logGetPropertyReturn("RecLineCharsList", UDMCommon.splitToInt(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int from getRecLineWidth.
        /// </summary>
        public override int RecLineWidth
        {
            get
            {
                logGetProperty("RecLineWidth");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecLineWidth"));
                    UDMCommon.checkForError("RecLineWidth", answer);
                    return logGetPropertyReturn("RecLineWidth", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int from getRecLinesToPaperCut, read fresh because it can change whenever RecLineChars
        /// or RecLineHeight is set remotely.
        /// </summary>
        public override int RecLinesToPaperCut
        {
            get
            {
                logGetProperty("RecLinesToPaperCut");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecLinesToPaperCut"));
                    UDMCommon.checkForError("RecLinesToPaperCut", answer);
                    return logGetPropertyReturn("RecLinesToPaperCut", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getRecNearEnd.
        /// </summary>
        public override bool RecNearEnd
        {
            get
            {
                logGetProperty("RecNearEnd");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecNearEnd"));
                    UDMCommon.checkForError("RecNearEnd", answer);
                    return logGetPropertyReturn("RecNearEnd", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int from getRecSidewaysMaxChars.
        /// </summary>
        public override int RecSidewaysMaxChars
        {
            get
            {
                logGetProperty("RecSidewaysMaxChars");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecSidewaysMaxChars"));
                    UDMCommon.checkForError("RecSidewaysMaxChars", answer);
                    return logGetPropertyReturn("RecSidewaysMaxChars", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int from getRecSidewaysMaxLines.
        /// </summary>
        public override int RecSidewaysMaxLines
        {
            get
            {
                logGetProperty("RecSidewaysMaxLines");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecSidewaysMaxLines"));
                    UDMCommon.checkForError("RecSidewaysMaxLines", answer);
                    return logGetPropertyReturn("RecSidewaysMaxLines", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Slip barcode rotations, parsed from a string by splitTo&lt;Rotation&gt;.
        /// </summary>
        public override Rotation[] SlpBarCodeRotationList
        {
            get
            {
                logGetProperty("SlpBarCodeRotationList");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpBarCodeRotationList"));
                    UDMCommon.checkForError("SlpBarCodeRotationList", answer);
                    return logGetPropertyReturn("SlpBarCodeRotationList", UDMCommon.splitTo<Rotation>(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Slip bitmap rotations, parsed from a string by splitTo&lt;Rotation&gt;.
        /// </summary>
        public override Rotation[] SlpBitmapRotationList
        {
            get
            {
                logGetProperty("SlpBitmapRotationList");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpBitmapRotationList"));
                    UDMCommon.checkForError("SlpBitmapRotationList", answer);
                    return logGetPropertyReturn("SlpBitmapRotationList", UDMCommon.splitTo<Rotation>(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getSlpCartridgeState is cast to PrinterCartridgeStates.
        /// </summary>
        public override PrinterCartridgeStates SlpCartridgeState
        {
            get
            {
                logGetProperty("SlpCartridgeState");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpCartridgeState"));
                    UDMCommon.checkForError("SlpCartridgeState", answer);
                    return logGetPropertyReturn("SlpCartridgeState", (PrinterCartridgeStates)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Live slip state from getSlpEmpty.
        /// </summary>
        public override bool SlpEmpty
        {
            get
            {
                logGetProperty("SlpEmpty");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpEmpty"));
                    UDMCommon.checkForError("SlpEmpty", answer);
                    return logGetPropertyReturn("SlpEmpty", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// String answer converted to int[] by splitToInt.
        /// </summary>
        public override int[] SlpLineCharsList
        {
            get
            {
                logGetProperty("SlpLineCharsList");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpLineCharsList"));
                    UDMCommon.checkForError("SlpLineCharsList", answer);
                    return logGetPropertyReturn("SlpLineCharsList", UDMCommon.splitToInt(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int from getSlpLineWidth.
        /// </summary>
        public override int SlpLineWidth
        {
            get
            {
                logGetProperty("SlpLineWidth");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpLineWidth"));
                    UDMCommon.checkForError("SlpLineWidth", answer);
                    return logGetPropertyReturn("SlpLineWidth", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int from getSlpLinesNearEndToEnd.
        /// </summary>
        public override int SlpLinesNearEndToEnd
        {
            get
            {
                logGetProperty("SlpLinesNearEndToEnd");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpLinesNearEndToEnd"));
                    UDMCommon.checkForError("SlpLinesNearEndToEnd", answer);
                    return logGetPropertyReturn("SlpLinesNearEndToEnd", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int from getSlpMaxLines.
        /// </summary>
        public override int SlpMaxLines
        {
            get
            {
                logGetProperty("SlpMaxLines");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpMaxLines"));
                    UDMCommon.checkForError("SlpMaxLines", answer);
                    return logGetPropertyReturn("SlpMaxLines", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Boolean from getSlpNearEnd.
        /// </summary>
        public override bool SlpNearEnd
        {
            get
            {
                logGetProperty("SlpNearEnd");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpNearEnd"));
                    UDMCommon.checkForError("SlpNearEnd", answer);
                    return logGetPropertyReturn("SlpNearEnd", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The int from getSlpPrintSide is cast to PrinterSide. ChangePrintSide sends the same enum
        /// as an int.
        /// </summary>
        public override PrinterSide SlpPrintSide
        {
            get
            {
                logGetProperty("SlpPrintSide");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpPrintSide"));
                    UDMCommon.checkForError("SlpPrintSide", answer);
                    return logGetPropertyReturn("SlpPrintSide", (PrinterSide)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int from getSlpSidewaysMaxChars.
        /// </summary>
        public override int SlpSidewaysMaxChars
        {
            get
            {
                logGetProperty("SlpSidewaysMaxChars");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpSidewaysMaxChars"));
                    UDMCommon.checkForError("SlpSidewaysMaxChars", answer);
                    return logGetPropertyReturn("SlpSidewaysMaxChars", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int from getSlpSidewaysMaxLines.
        /// </summary>
        public override int SlpSidewaysMaxLines
        {
            get
            {
                logGetProperty("SlpSidewaysMaxLines");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpSidewaysMaxLines"));
                    UDMCommon.checkForError("SlpSidewaysMaxLines", answer);
                    return logGetPropertyReturn("SlpSidewaysMaxLines", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Unlike the other getters, State answers without a server call when there is no usable
        /// link: Closed when Open has not succeeded or Close has run, and Idle when the instance
        /// reports Disconnected. The early returns skip logGetPropertyReturn, so only the entry
        /// line is logged for them.
        /// </summary>
        public override ControlState State
        {
            get {
                logGetProperty("State");

                if (!connected)
                {
                    return ControlState.Closed;
                }
                // A lost server link shows as Idle here, while members that call checkConnection
                // throw Closed in the same situation.
                if (udmDevice.Disconnected)
                {
                    return ControlState.Idle;
                }

                checkConnection();
                try
                {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("getState"));
                UDMCommon.checkForError("State", answer);
                    // Only a live connection reaches getState, and its int is cast to ControlState
                    // without a range check.
                    return logGetPropertyReturn("State", (ControlState)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Read/write properties pair the usual getter with a setter that logs the requested value,
        /// runs checkConnection, calls the remote setter with the value as its only argument,
        /// checks the answer, and logs success. Enum values are sent as ints; booleans and ints are
        /// sent as they are.
        /// </summary>
        public override bool AsyncMode
        {
            get {
                logGetProperty("AsyncMode");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getAsyncMode"));
                    UDMCommon.checkForError("AsyncMode", answer);
                    return logGetPropertyReturn("AsyncMode", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }

            // The new value is not read back or cached. A later get issues a fresh getAsyncMode
            // call and returns whatever the server holds.
            set {
                logSetProperty("AsyncMode", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setAsyncMode").withArgument(value));
                    UDMCommon.checkForError("AsyncMode", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("AsyncMode");
            }
        }

        /// <summary>
        /// The getter casts the server's int to PrinterCartridgeNotify, and the setter sends the
        /// enum back as an int.
        /// </summary>
        public override PrinterCartridgeNotify CartridgeNotify
        {
            get
            {
                logGetProperty("CartridgeNotify");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCartridgeNotify"));
                    UDMCommon.checkForError("CartridgeNotify", answer);
                    return logGetPropertyReturn("CartridgeNotify", (PrinterCartridgeNotify)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("CartridgeNotify", value);
                checkConnection();
                try
                {
                    // The enum is cast to int because the remote setter takes a plain int
                    // argument.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setCartridgeNotify").withArgument((int)value));
                    UDMCommon.checkForError("CartridgeNotify", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("CartridgeNotify");
            }
        }

        /// <summary>
        /// The int is passed in both directions unchanged. No local check against CharacterSetList
        /// is made before setCharacterSet is sent.
        /// </summary>
        public override int CharacterSet
        {
            get
            {
                logGetProperty("CharacterSet");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCharacterSet"));
                    UDMCommon.checkForError("CharacterSet", answer);
                    return logGetPropertyReturn("CharacterSet", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("CharacterSet", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setCharacterSet").withArgument(value));
                    UDMCommon.checkForError("CharacterSet", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("CharacterSet");
            }
        }

        /// <summary>
        /// Enabling or disabling goes straight to setDeviceEnabled. This class keeps no local
        /// enabled flag, so the getter always asks the server.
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
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setDeviceEnabled").withArgument(value));
                    UDMCommon.checkForError("DeviceEnabled", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("DeviceEnabled");
            }
        }

        /// <summary>
        /// Boolean read through getFlagWhenIdle and written through setFlagWhenIdle.
        /// </summary>
        public override bool FlagWhenIdle
        {
            get
            {
                logGetProperty("FlagWhenIdle");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getFlagWhenIdle"));
                    UDMCommon.checkForError("FlagWhenIdle", answer);
                    return logGetPropertyReturn("FlagWhenIdle", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("FlagWhenIdle", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setFlagWhenIdle").withArgument(value));
                    UDMCommon.checkForError("FlagWhenIdle", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("FlagWhenIdle");
            }
        }

        /// <summary>
        /// Only the server-side flag is changed. onUDMEvent itself does not consult FreezeEvents
        /// and dispatches whatever the UDM instance delivers.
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
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setFreezeEvents").withArgument(value));
                    UDMCommon.checkForError("FreezeEvents", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("FreezeEvents");
            }
        }

        /// <summary>
        /// The getter casts the server int to PrinterColors, and the setter sends the enum as an
        /// int through setJrnCurrentCartridge.
        /// </summary>
        public override PrinterColors JrnCurrentCartridge
        {
            get
            {
                logGetProperty("JrnCurrentCartridge");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getJrnCurrentCartridge"));
                    UDMCommon.checkForError("JrnCurrentCartridge", answer);
                    return logGetPropertyReturn("JrnCurrentCartridge", (PrinterColors)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("JrnCurrentCartridge", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setJrnCurrentCartridge").withArgument((int)value));
                    UDMCommon.checkForError("JrnCurrentCartridge", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("JrnCurrentCartridge");
            }
        }

        /// <summary>
        /// Boolean read and written through getJrnLetterQuality and setJrnLetterQuality.
        /// </summary>
        public override bool JrnLetterQuality
        {
            get {
                logGetProperty("JrnLetterQuality");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getJrnLetterQuality"));
                    UDMCommon.checkForError("JrnLetterQuality", answer);
                    return logGetPropertyReturn("JrnLetterQuality", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("JrnLetterQuality", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setJrnLetterQuality").withArgument(value));
                    UDMCommon.checkForError("JrnLetterQuality", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("JrnLetterQuality");
            }

        }

        /// <summary>
        /// The int goes to setJrnLineChars unchanged, with no local check against JrnLineCharsList.
        /// </summary>
        public override int JrnLineChars
        {
            get
            {
                logGetProperty("JrnLineChars");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getJrnLineChars"));
                    UDMCommon.checkForError("JrnLineChars", answer);
                    return logGetPropertyReturn("JrnLineChars", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("JrnLineChars", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setJrnLineChars").withArgument(value));
                    UDMCommon.checkForError("JrnLineChars", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("JrnLineChars");
            }
        }

        /// <summary>
        /// Int forwarded in both directions through getJrnLineHeight and setJrnLineHeight.
        /// </summary>
        public override int JrnLineHeight
        {
            get
            {
                logGetProperty("JrnLineHeight");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getJrnLineHeight"));
                    UDMCommon.checkForError("JrnLineHeight", answer);
                    return logGetPropertyReturn("JrnLineHeight", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("JrnLineHeight", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setJrnLineHeight").withArgument(value));
                    UDMCommon.checkForError("JrnLineHeight", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("JrnLineHeight");
            }
        }

        /// <summary>
        /// Int forwarded in both directions through getJrnLineSpacing and setJrnLineSpacing.
        /// </summary>
        public override int JrnLineSpacing
        {
            get
            {
                logGetProperty("JrnLineSpacing");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getJrnLineSpacing"));
                    UDMCommon.checkForError("JrnLineSpacing", answer);
                    return logGetPropertyReturn("JrnLineSpacing", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("JrnLineSpacing", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setJrnLineSpacing").withArgument(value));
                    UDMCommon.checkForError("JrnLineSpacing", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("JrnLineSpacing");
            }
        }

        /// <summary>
        /// Boolean forwarded through getMapCharacterSet and setMapCharacterSet, with no local check
        /// of CapMapCharacterSet.
        /// </summary>
        public override bool MapCharacterSet
        {
            get
            {
                logGetProperty("MapCharacterSet");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getMapCharacterSet"));
                    UDMCommon.checkForError("MapCharacterSet", answer);
                    return logGetPropertyReturn("MapCharacterSet", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("MapCharacterSet", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setMapCharacterSet").withArgument(value));
                    UDMCommon.checkForError("MapCharacterSet", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("MapCharacterSet");
            }
        }

        /// <summary>
        /// The getter casts the server int to MapMode, and the setter sends the enum's int value.
        /// </summary>
        public override MapMode MapMode
        {
            get
            {
                logGetProperty("MapMode");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getMapMode"));
                    UDMCommon.checkForError("MapMode", answer);
                    return logGetPropertyReturn("MapMode", (MapMode)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("MapMode", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setMapMode").withArgument((int)value));
                    UDMCommon.checkForError("MapMode", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("MapMode");
            }
        }

        /// <summary>
        /// The int position is forwarded unchanged in both directions.
        /// </summary>
        public override int PageModeHorizontalPosition
        {
            get
            {
                logGetProperty("PageModeHorizontalPosition");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPageModeHorizontalPosition"));
                    UDMCommon.checkForError("PageModeHorizontalPosition", answer);
                    return logGetPropertyReturn("PageModeHorizontalPosition", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("PageModeHorizontalPosition", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setPageModeHorizontalPosition").withArgument(value));
                    UDMCommon.checkForError("PageModeHorizontalPosition", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("PageModeHorizontalPosition");
            }
        }

        /// <summary>
        /// Both directions travel as text. The setter sends UDMCommon.convertFromRectangle's string
        /// form, and the getter parses the server's string with convertToRectangle, so a Rectangle
        /// round-trips through these two helpers.
        /// </summary>
        public override Rectangle PageModePrintArea
        {
            get
            {
                logGetProperty("PageModePrintArea");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPageModePrintArea"));
                    UDMCommon.checkForError("PageModePrintArea", answer);
                    return logGetPropertyReturn("PageModePrintArea", UDMCommon.convertToRectangle(((IUDMCallAnswer)answer).ReturnValue<string>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("PageModePrintArea", value);
                checkConnection();
                try
                {
                    // The Rectangle is converted before the remote call but inside the try, so a
                    // conversion failure is also rethrown through asPosControlException.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setPageModePrintArea").withArgument(UDMCommon.convertFromRectangle(value)));
                    UDMCommon.checkForError("PageModePrintArea", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("PageModePrintArea");
            }
        }

        /// <summary>
        /// The getter casts to PageModePrintDirection, and the setter sends the enum's int value.
        /// </summary>
        public override PageModePrintDirection PageModePrintDirection
        {
            get
            {
                logGetProperty("PageModePrintDirection");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPageModePrintDirection"));
                    UDMCommon.checkForError("PageModePrintDirection", answer);
                    return logGetPropertyReturn("PageModePrintDirection", (PageModePrintDirection)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("PageModePrintDirection", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setPageModePrintDirection").withArgument((int)value));
                    UDMCommon.checkForError("PageModePrintDirection", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("PageModePrintDirection");
            }
        }

        /// <summary>
        /// The getter casts the server int to PrinterStation, and the setter sends the station as
        /// an int.
        /// </summary>
        public override PrinterStation PageModeStation
        {
            get
            {
                logGetProperty("PageModeStation");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPageModeStation"));
                    UDMCommon.checkForError("PageModeStation", answer);
                    return logGetPropertyReturn("PageModeStation", (PrinterStation)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("PageModeStation", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setPageModeStation").withArgument((int)value));
                    UDMCommon.checkForError("PageModeStation", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("PageModeStation");
            }
        }

        /// <summary>
        /// The int position is forwarded unchanged in both directions.
        /// </summary>
        public override int PageModeVerticalPosition
        {
            get
            {
                logGetProperty("PageModeVerticalPosition");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPageModeVerticalPosition"));
                    UDMCommon.checkForError("PageModeVerticalPosition", answer);
                    return logGetPropertyReturn("PageModeVerticalPosition", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("PageModeVerticalPosition", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setPageModeVerticalPosition").withArgument(value));
                    UDMCommon.checkForError("PageModeVerticalPosition", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("PageModeVerticalPosition");
            }
        }

        /// <summary>
        /// The getter casts the server int to PowerNotification, and the setter sends the enum's
        /// int value.
        /// </summary>
        public override PowerNotification PowerNotify
        {
            get {
                logGetProperty("PowerNotify");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerNotify"));
                    UDMCommon.checkForError("PowerNotify", answer);
                    return logGetPropertyReturn("PowerNotify", (PowerNotification)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                logSetProperty("PowerNotify", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setPowerNotify").withArgument((int)value));
                    UDMCommon.checkForError("PowerNotify", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("PowerNotify");
            }
        }

        /// <summary>
        /// The getter casts the server int to PrinterColors, and the setter sends the colour as an
        /// int through setRecCurrentCartridge.
        /// </summary>
        public override PrinterColors RecCurrentCartridge
        {
            get
            {
                logGetProperty("RecCurrentCartridge");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecCurrentCartridge"));
                    UDMCommon.checkForError("RecCurrentCartridge", answer);
                    return logGetPropertyReturn("RecCurrentCartridge", (PrinterColors)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("RecCurrentCartridge", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setRecCurrentCartridge").withArgument((int)value));
                    UDMCommon.checkForError("RecCurrentCartridge", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("RecCurrentCartridge");
            }
        }

        /// <summary>
        /// Boolean forwarded through getRecLetterQuality and setRecLetterQuality.
        /// </summary>
        public override bool RecLetterQuality
        {
            get {
                logGetProperty("RecLetterQuality");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecLetterQuality"));
                    UDMCommon.checkForError("RecLetterQuality", answer);
                    return logGetPropertyReturn("RecLetterQuality", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("RecLetterQuality", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setRecLetterQuality").withArgument(value));
                    UDMCommon.checkForError("RecLetterQuality", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("RecLetterQuality");
            }

        }

        /// <summary>
        /// The int is sent to setRecLineChars with no local check against RecLineCharsList.
        /// </summary>
        public override int RecLineChars
        {
            get
            {
                logGetProperty("RecLineChars");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecLineChars"));
                    UDMCommon.checkForError("RecLineChars", answer);
                    return logGetPropertyReturn("RecLineChars", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("RecLineChars", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setRecLineChars").withArgument(value));
                    UDMCommon.checkForError("RecLineChars", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("RecLineChars");
            }
        }

        /// <summary>
        /// Int forwarded through getRecLineHeight and setRecLineHeight.
        /// </summary>
        public override int RecLineHeight
        {
            get
            {
                logGetProperty("RecLineHeight");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecLineHeight"));
                    UDMCommon.checkForError("RecLineHeight", answer);
                    return logGetPropertyReturn("RecLineHeight", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("RecLineHeight", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setRecLineHeight").withArgument(value));
                    UDMCommon.checkForError("RecLineHeight", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("RecLineHeight");
            }
        }

        /// <summary>
        /// Int forwarded through getRecLineSpacing and setRecLineSpacing.
        /// </summary>
        public override int RecLineSpacing
        {
            get
            {
                logGetProperty("RecLineSpacing");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRecLineSpacing"));
                    UDMCommon.checkForError("RecLineSpacing", answer);
                    return logGetPropertyReturn("RecLineSpacing", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("RecLineSpacing", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setRecLineSpacing").withArgument(value));
                    UDMCommon.checkForError("RecLineSpacing", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("RecLineSpacing");
            }
        }

        /// <summary>
        /// The getter casts the server int to Rotation, and the setter sends the enum's int value.
        /// </summary>
        public override Rotation RotateSpecial
        {
            get {
                logGetProperty("RotateSpecial");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getRotateSpecial"));
                    UDMCommon.checkForError("RotateSpecial", answer);
                    return logGetPropertyReturn("RotateSpecial", (Rotation)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                logSetProperty("RotateSpecial", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setRotateSpecial").withArgument((int)value));
                    UDMCommon.checkForError("RotateSpecial", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("RotateSpecial");
            }
        }

        /// <summary>
        /// The getter casts the server int to PrinterColors, and the setter sends the colour as an
        /// int through setSlpCurrentCartridge.
        /// </summary>
        public override PrinterColors SlpCurrentCartridge
        {
            get {
                logGetProperty("SlpCurrentCartridge");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpCurrentCartridge"));
                    UDMCommon.checkForError("SlpCurrentCartridge", answer);
                    return logGetPropertyReturn("SlpCurrentCartridge", (PrinterColors)(((IUDMCallAnswer)answer).ReturnValue<int>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set {
                logSetProperty("SlpCurrentCartridge", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setSlpCurrentCartridge").withArgument((int)value));
                    UDMCommon.checkForError("SlpCurrentCartridge", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("SlpCurrentCartridge");
            }
        }

        /// <summary>
        /// Boolean forwarded through getSlpLetterQuality and setSlpLetterQuality.
        /// </summary>
        public override bool SlpLetterQuality
        {
            get
            {
                logGetProperty("SlpLetterQuality");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpLetterQuality"));
                    UDMCommon.checkForError("SlpLetterQuality", answer);
                    return logGetPropertyReturn("SlpLetterQuality", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("SlpLetterQuality", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setSlpLetterQuality").withArgument(value));
                    UDMCommon.checkForError("SlpLetterQuality", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("SlpLetterQuality");
            }

        }

        /// <summary>
        /// The int is sent to setSlpLineChars with no local check against SlpLineCharsList.
        /// </summary>
        public override int SlpLineChars
        {
            get
            {
                logGetProperty("SlpLineChars");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpLineChars"));
                    UDMCommon.checkForError("SlpLineChars", answer);
                    return logGetPropertyReturn("SlpLineChars", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("SlpLineChars", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setSlpLineChars").withArgument(value));
                    UDMCommon.checkForError("SlpLineChars", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("SlpLineChars");
            }
        }

        /// <summary>
        /// Int forwarded through getSlpLineHeight and setSlpLineHeight.
        /// </summary>
        public override int SlpLineHeight
        {
            get
            {
                logGetProperty("SlpLineHeight");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpLineHeight"));
                    UDMCommon.checkForError("SlpLineHeight", answer);
                    return logGetPropertyReturn("SlpLineHeight", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("SlpLineHeight", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setSlpLineHeight").withArgument(value));
                    UDMCommon.checkForError("SlpLineHeight", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("SlpLineHeight");
            }
        }

        /// <summary>
        /// Int forwarded through getSlpLineSpacing and setSlpLineSpacing, the last of the
        /// read/write properties.
        /// </summary>
        public override int SlpLineSpacing
        {
            get
            {
                logGetProperty("SlpLineSpacing");
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getSlpLineSpacing"));
                    UDMCommon.checkForError("SlpLineSpacing", answer);
                    return logGetPropertyReturn("SlpLineSpacing", ((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("SlpLineSpacing", value);
                checkConnection();
                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setSlpLineSpacing").withArgument(value));
                    UDMCommon.checkForError("SlpLineSpacing", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("SlpLineSpacing");
            }
        }
        #endregion

        #region Device methods
        
        /// <summary>
        /// Device methods share one order: log the call, pass the arguments to
        /// UDMCommon.checkParams, run checkConnection, call the remote method with the arguments in
        /// UPOS order, check the answer, and log the return. checkParams and checkConnection run
        /// outside the try, so anything they throw reaches the caller without
        /// asPosControlException. The timeout is forwarded unchanged.
        /// </summary>
        public override void BeginInsertion(int timeout)
        {
            logMethodCall("BeginInsertion", timeout);
            UDMCommon.checkParams(timeout);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("beginInsertion").withArgument(timeout));
                UDMCommon.checkForError("BeginInsertion", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("BeginInsertion");
        }

        /// <summary>
        /// The timeout int is sent as the only argument of the remote beginRemoval.
        /// </summary>
        public override void BeginRemoval(int timeout)
        {
            logMethodCall("BeginRemoval", timeout);
            UDMCommon.checkParams(timeout);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("beginRemoval").withArgument(timeout));
                UDMCommon.checkForError("BeginRemoval", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("BeginRemoval");
        }

        /// <summary>
        /// The PrinterSide value is sent to changePrintSide as an int. The result is visible
        /// afterwards through SlpPrintSide.
        /// </summary>
        public override void ChangePrintSide(PrinterSide side)
        {
            logMethodCall("ChangePrintSide", side);
            UDMCommon.checkParams(side);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("changePrintSide").withArgument((int)side));
                UDMCommon.checkForError("ChangePrintSide", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ChangePrintSide");
        }

        /// <summary>
        /// Takes two round trips: the remote checkHealth with the level as an int, then a read of
        /// CheckHealthText. The level is not passed to checkParams, and the entry trace lists no
        /// arguments.
        /// </summary>
        public override string CheckHealth(HealthCheckLevel level)
        {
            logMethodCall("CheckHealth");
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("checkHealth").withArgument((int)level));
                UDMCommon.checkForError("CheckHealth", answer);
                // The returned text comes from the CheckHealthText getter, which runs its own
                // checkConnection and remote call. If that read fails, its PosControlException is
                // caught here and passed through asPosControlException again.
                return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// The timeout is forwarded to the remote claim. The claimed state stays on the server and
        /// is read back only through the Claimed property.
        /// </summary>
        public override void Claim(int timeout)
        {
            logMethodCall("Claim", timeout);
            UDMCommon.checkParams(timeout);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("claim").withArgument(timeout));
                UDMCommon.checkForError("Claim", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Claim");
        }

        /// <summary>
        /// checkParams is called with no arguments, keeping the same validation step as the methods
        /// that take parameters.
        /// </summary>
        public override void ClearOutput()
        {
            logMethodCall("ClearOutput");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("clearOutput"));
                UDMCommon.checkForError("ClearOutput", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ClearOutput");
        }

        /// <summary>
        /// Remote clearPrintArea with no arguments.
        /// </summary>
        public override void ClearPrintArea()
        {
            logMethodCall("ClearPrintArea");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("clearPrintArea"));
                UDMCommon.checkForError("ClearPrintArea", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ClearPrintArea");
        }

        /// <summary>
        /// Close works in two phases. It sends the remote close while the server link is up, then,
        /// in a finally block and under creationLock, removes the event subscription, releases the
        /// instance to its factory and clears connected. It does not call checkConnection, so a
        /// disconnected instance can still be closed.
        /// </summary>
        public override void Close()
        {
            logMethodCall("Close");

            try
            {
                // Closing an object that is not open throws Closed inside the try, so it also
                // passes through asPosControlException. The finally block then finds connected
                // false and releases nothing.
                if ((!connected))
                {
                    throw new PosControlException("service object not opened", ErrorCode.Closed);
                }
                else if (!this.udmDevice.Disconnected)
                {
                    // The remote close is sent only while the link is up. With a lost link the
                    // local release below still runs, so the object can be opened again.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("close"));
                    UDMCommon.checkForError("Close", answer);
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            finally
            {
                // The finally block runs whether the remote close succeeded or not. An error
                // answer is still reported to the caller after the subscription and instance are
                // released. The lock prevents this from interleaving with Open's creation step.
                lock (creationLock)
                {
                    if (connected)
                    {
                        udmDevice.UDMEvent -= new UDMEventHandler(onUDMEvent);
                        udmDeviceInstanceFactory.releaseInstance(udmDevice);
                        connected = false;
                    }
                }
            }

            logMethodCallReturn("Close");
        }

        /// <summary>
        /// Sends the file name plus a one-element int array, then reads the comparison result from
        /// the answer's int array return value.
        /// </summary>
        public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
        {
            logMethodCall("CompareFirmwareVersion", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();

            try
            {
                // The int[1] goes out as the second argument. Element 0 of the int array read back
                // from the answer is cast to CompareFirmwareResult without range checking.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new int[1]));
                UDMCommon.checkForError("CompareFirmwareVersion", answer);
                IUDMCallAnswer callAnswer = (IUDMCallAnswer) answer;

                // An answer with no return argument is logged at error level and raised as
                // Failure. Because the throw happens inside the try, it also passes through
                // asPosControlException.
                if (callAnswer.ReturnArgumentsCount < 1)
                {
                    string errorMessage = "the answer received from UDM server has less than 1 return argument";
                    log.Error("CompareFirmwareResult: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }

                return logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult)callAnswer.ReturnValue<int[]>()[0]);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void CutPaper(int percentage)
        {
            logMethodCall("CutPaper", percentage);
            UDMCommon.checkParams(percentage);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("cutPaper").withArgument(percentage));
                UDMCommon.checkForError("CutPaper", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("CutPaper");
        }

        /// <summary>
        /// UDMCommon.convertDirectIOArguments turns the int data and arbitrary obj into an int
        /// array and either a string or a string array. It runs before checkConnection and outside
        /// the try. The command is sent unchanged, but only data and obj appear in the entry trace.
        /// </summary>
        public override DirectIOData DirectIO(int command, int data, object obj)
        {
            logMethodCall("DirectIO", data, obj);
            int[] newData;
            object newObj;
            UDMCommon.convertDirectIOArguments(data, obj, out newData, out newObj);
            checkConnection();
            try
            {
                IUDMAnswer answer;
                // The runtime type of the converted object decides the third remote argument: a
                // string or a string array. Any other type stops the call with Failure before
                // anything is sent.
                if (newObj is string)
                {
                    answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(newData).withArgument((string)newObj));
                }
                else if (newObj is string[])
                {
                    answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(newData).withArgument((string[])newObj));
                }
                else
                {
                    throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);
                }
                UDMCommon.checkForError("DirectIO", answer);
                IUDMCallAnswer callAnswer = (IUDMCallAnswer)answer;
                // Two return arguments yield DirectIOData built from the int array at position 1
                // and the string array at position 2. One argument yields data only. Any other
                // count is logged and raised as Failure.
                if (callAnswer.ReturnArgumentsCount == 2)
                {
                    return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1), callAnswer.ReturnArgument<string[]>(2)));
                }
                else if (callAnswer.ReturnArgumentsCount == 1)
                {
                    return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1)));
                }
                else
                {
                    string errorMessage = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
                    log.Error("DirectIO: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Remote endInsertion with no arguments, completing the sequence started by
        /// BeginInsertion.
        /// </summary>
        public override void EndInsertion()
        {
            logMethodCall("EndInsertion");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("endInsertion"));
                UDMCommon.checkForError("EndInsertion", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("EndInsertion");
        }

        /// <summary>
        /// Remote endRemoval with no arguments, completing the sequence started by BeginRemoval.
        /// </summary>
        public override void EndRemoval()
        {
            logMethodCall("EndRemoval");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("endRemoval"));
                UDMCommon.checkForError("EndRemoval", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("EndRemoval");
        }

        /// <summary>
        /// The PrinterMarkFeeds value is checked by checkParams and then sent as an int.
        /// </summary>
        public override void MarkFeed(PrinterMarkFeeds type)
        {
            logMethodCall("MarkFeed", type);
            UDMCommon.checkParams(type);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("markFeed").withArgument((int)type));
                UDMCommon.checkForError("MarkFeed", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("MarkFeed");
        }

        /// <summary>
        /// Open works in two phases. Under creationLock it creates a fresh factory and device
        /// instance, subscribes onUDMEvent and sets connected. Outside the lock it sends the remote
        /// open with the configured open name. If the remote open fails, the first phase is undone.
        /// Open does not call checkConnection.
        /// </summary>
        public override void Open()
        {
            logMethodCall("Open");

            try
            {
                lock (creationLock)
                {
                    // A second Open on a live connection is Illegal. When connected is still set
                    // but the link was lost, Open goes on and replaces the factory and instance
                    // fields with new ones.
                    if (connected && !udmDevice.Disconnected)
                    {
                        throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
                    }

                    // A new factory is created on each Open. createInstance is asked for category
                    // "POSPrinter", and a null result is logged and raised as NoService before any
                    // state changes.
                    udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    udmDevice = udmDeviceInstanceFactory.createInstance("POSPrinter");
                    if (udmDevice == null)
                    {
                        string errMsg = "UDM device instance for category 'PosPrinter' could not be created";
                        log.Error(errMsg);
                        throw new PosControlException(errMsg, ErrorCode.NoService);
                    }
                    
                    // The handler is attached and connected is set before the remote open, so
                    // events raised while the device opens already reach onUDMEvent, and the
                    // remote open itself passes checks that read connected.
                    udmDevice.UDMEvent += new UDMEventHandler(this.onUDMEvent);
                    connected = true;
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }

            try
            {
                // The open name comes from the service object's configuration under
                // JavaPOSOpenName and is sent unchanged as the only argument of the remote open.
                string openName = this.GetConfigurationProperty(JAVA_OPENNAME_CONF_PROPERTY);
                IUDMAnswer answer = udmDevice.call(udmDevice.method("open").withArgument(openName));
                UDMCommon.checkForError("Open", answer);
            }
            catch (Exception e)
            {
                // Undoes the first phase: the subscription is removed, the instance is released
                // and connected is cleared, so a failed remote open leaves the object closed and a
                // later Open can start again.
                if (connected && udmDeviceInstanceFactory != null && udmDevice != null)
                {
                    udmDevice.UDMEvent -= new UDMEventHandler(onUDMEvent);
                    udmDeviceInstanceFactory.releaseInstance(udmDevice);
                    connected = false;
                }
                throw UDMCommon.asPosControlException(e);
            }
            
            logMethodCallReturn("Open");
        }

        /// <summary>
        /// The PageModePrintControl value is checked and then sent as an int to pageModePrint.
        /// </summary>
        public override void PageModePrint(PageModePrintControl control)
        {
            logMethodCall("PageModePrint", control);
            UDMCommon.checkParams(control);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("pageModePrint").withArgument((int)control));
                UDMCommon.checkForError("PageModePrint", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("PageModePrint");
        }

        /// <summary>
        /// Seven arguments go to printBarCode in the same order as the .NET signature. Station,
        /// symbology and text position are sent as ints, and data, height, width and alignment as
        /// given.
        /// </summary>
        public override void PrintBarCode(PrinterStation station, string data, BarCodeSymbology symbology, int height, int width, int alignment, BarCodeTextPosition textPosition)
        {
            logMethodCall("PrintBarCode", station, data, symbology, height, width, alignment, textPosition);
            UDMCommon.checkParams(station, data, symbology, height, width, alignment, textPosition);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("printBarCode").withArgument((int)station).withArgument(data).withArgument((int)symbology).withArgument(height).withArgument(width).withArgument(alignment).withArgument((int)textPosition));
                UDMCommon.checkForError("PrintBarCode", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("PrintBarCode");
        }

        /// <summary>
        /// The file name is sent to the server as text and the file is not opened here. Station is
        /// sent as an int; width and alignment are sent unchanged.
        /// </summary>
        public override void PrintBitmap(PrinterStation station, string fileName, int width, int alignment)
        {
            logMethodCall("PrintBitmap", station, fileName, width, alignment);
            UDMCommon.checkParams(station, fileName, width, alignment);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("printBitmap").withArgument((int)station).withArgument(fileName).withArgument(width).withArgument(alignment));
                UDMCommon.checkForError("PrintBitmap", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("PrintBitmap");
        }

        /// <summary>
        /// Station as an int plus the data string, forwarded to printImmediate.
        /// </summary>
        public override void PrintImmediate(PrinterStation station, string data)
        {
            logMethodCall("PrintImmediate", station, data);
            UDMCommon.checkParams(station, data);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("printImmediate").withArgument((int)station).withArgument(data));
                UDMCommon.checkForError("PrintImmediate", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("PrintImmediate");
        }

        /// <summary>
        /// Always throws Failure. It writes no trace, makes no connection check and sends nothing,
        /// so the Bitmap argument is never read.
        /// </summary>
        public override void PrintMemoryBitmap(PrinterStation station, Bitmap data, int width, int alignment)
        {
          throw new PosControlException("unsupported method", ErrorCode.Failure);
        }

        /// <summary>
        /// Station as an int plus the data string, forwarded to printNormal. The data string is
        /// sent unchanged, including any escape sequences it contains.
        /// </summary>
        public override void PrintNormal(PrinterStation station, string data)
        {
            logMethodCall("PrintNormal", station, data);
            UDMCommon.checkParams(station, data);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("printNormal").withArgument((int)station).withArgument(data));
                UDMCommon.checkForError("PrintNormal", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("PrintNormal");
        }

        /// <summary>
        /// The combined stations value is sent as a single int, followed by both data strings in
        /// order.
        /// </summary>
        public override void PrintTwoNormal(PrinterStation stations, string data1, string data2)
        {
            logMethodCall("PrintTwoNormal", stations, data1, data2);
            UDMCommon.checkParams(stations, data1, data2);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("printTwoNormal").withArgument((int)stations).withArgument(data1).withArgument(data2));
                UDMCommon.checkForError("PrintTwoNormal", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("PrintTwoNormal");
        }

        /// <summary>
        /// Remote release with no arguments. As with Claim, no local claimed state is updated.
        /// </summary>
        public override void Release()
        {
            logMethodCall("Release");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("release"));
                UDMCommon.checkForError("Release", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Release");
        }

        /// <summary>
        /// Sends the single statistic name to the same remote resetStatistics used by the other
        /// reset overloads. The statistics methods write no debug trace.
        /// </summary>
        public override void ResetStatistic(string statistic)
        {
            UDMCommon.checkParams(statistic);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic));
                UDMCommon.checkForError("ResetStatistic", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// The names are joined with commas into one request string: ["A", "B"] becomes "A,B". The
        /// join runs inside the try, so any failure is converted by asPosControlException.
        /// </summary>
        public override void ResetStatistics(string[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("ResetStatistics", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Maps the category to a request string before the connection check, so an undefined
        /// category is rejected as Illegal even on a closed object.
        /// </summary>
        public override void ResetStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            string requestStr;

            // All maps to an empty string, Manufacturer to "M_" and Upos to "U_". Any other value,
            // such as an int cast to the enum, is Illegal.
            switch (statistics)
            {
                case StatisticCategories.All:
                    requestStr = string.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    requestStr = "M_";
                    break;
                case StatisticCategories.Upos:
                    requestStr = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(requestStr));
                UDMCommon.checkForError("ResetStatistics", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Sends the same empty request string that the StatisticCategories.All overload sends.
        /// This overload calls neither checkParams nor the trace helpers.
        /// </summary>
        public override void ResetStatistics()
        {
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(string.Empty));
                UDMCommon.checkForError("ResetStatistics", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Sends the single name to retrieveStatistics and returns the server's string unchanged,
        /// without parsing it.
        /// </summary>
        public override string RetrieveStatistic(string statistic)
        {
            UDMCommon.checkParams(statistic);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
                UDMCommon.checkForError("RetrieveStatistic", answer);
                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Names are comma-joined as in ResetStatistics, and the server's string is returned as is.
        /// </summary>
        public override string RetrieveStatistics(string[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Uses the same category-to-prefix mapping as the ResetStatistics overload: an empty
        /// string, "M_" or "U_", with other values rejected as Illegal before connecting.
        /// </summary>
        public override string RetrieveStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            string requestStr;

            switch (statistics)
            {
                case StatisticCategories.All:
                    requestStr = string.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    requestStr = "M_";
                    break;
                case StatisticCategories.Upos:
                    requestStr = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(requestStr));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Sends the empty request string that the All category also produces, and returns the
        /// server's text unchanged.
        /// </summary>
        public override string RetrieveStatistics()
        {
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(string.Empty));
                UDMCommon.checkForError("RetrieveStatistics", answer);
                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Station and PrintRotation are both sent as ints to rotatePrint.
        /// </summary>
        public override void RotatePrint(PrinterStation station, PrintRotation rotation)
        {
            logMethodCall("RotatePrint", station, rotation);
            UDMCommon.checkParams(station, rotation);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("rotatePrint").withArgument((int)station).withArgument((int)rotation));
                UDMCommon.checkForError("RotatePrint", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("RotatePrint");
        }

        /// <summary>
        /// Five arguments in signature order. The bitmap number, width and alignment are sent
        /// unchanged, the station as an int, and the file name as text.
        /// </summary>
        public override void SetBitmap(int bitmapNumber, PrinterStation station, string fileName, int width, int alignment)
        {
            logMethodCall("SetBitmap", bitmapNumber, station, fileName, width, alignment);
            UDMCommon.checkParams(bitmapNumber, station, fileName, width, alignment);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("setBitmap").withArgument(bitmapNumber).withArgument((int)station).withArgument(fileName).withArgument(width).withArgument(alignment));
                UDMCommon.checkForError("SetBitmap", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("SetBitmap");
        }

        /// <summary>
        /// The logo location is sent as an int, followed by the data string.
        /// </summary>
        public override void SetLogo(PrinterLogoLocation location, string data)
        {
            logMethodCall("SetLogo", location, data);
            UDMCommon.checkParams(location, data);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("setLogo").withArgument((int)location).withArgument(data));
                UDMCommon.checkForError("SetLogo", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("SetLogo");
        }

        /// <summary>
        /// Station and transaction control are sent as ints to transactionPrint.
        /// </summary>
        public override void TransactionPrint(PrinterStation station, PrinterTransactionControl control)
        {
            logMethodCall("TransactionPrint", station, control);
            UDMCommon.checkParams(station, control);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("transactionPrint").withArgument((int)station).withArgument((int)control));
                UDMCommon.checkForError("TransactionPrint", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("TransactionPrint");
        }

        /// <summary>
        /// The firmware file name is sent to the server as text; the file is not read here.
        /// </summary>
        public override void UpdateFirmware(string firmwareFileName)
        {
            logMethodCall("UpdateFirmware", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateFirmware").withArgument(firmwareFileName));
                UDMCommon.checkForError("UpdateFirmware", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("UpdateFirmware");
        }

        /// <summary>
        /// Builds one name=value pair: "Cuts" and 3 give "Cuts=3". A null value makes ToString
        /// throw inside the try, which asPosControlException then converts.
        /// </summary>
        public override void UpdateStatistic(string name, object value)
        {
            UDMCommon.checkParams(name, value);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(name + '=' + value.ToString()));
                UDMCommon.checkForError("UpdateStatistic", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Builds a category prefix ending in "=" and appends the value's text. Example: Upos with
        /// 0 gives "U_=0", and All with 5 gives "=5".
        /// </summary>
        public override void UpdateStatistics(StatisticCategories statistics, object value)
        {
            UDMCommon.checkParams(statistics, value);
            string requestStr;

            switch (statistics)
            {
                case StatisticCategories.All:
                    requestStr = "=";
                    break;
                case StatisticCategories.Manufacturer:
                    requestStr = "M_=";
                    break;
                case StatisticCategories.Upos:
                    requestStr = "U_=";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            // A null value is rejected as Illegal locally, after the category check and before any
            // server contact.
            if (value == null)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            requestStr += value.ToString();

            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(requestStr));
                UDMCommon.checkForError("UpdateStatistics", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Requires a non-empty array whose entries each have a name and a value. The entries are
        /// turned into name=value pairs and joined with commas into a single updateStatistics
        /// request.
        /// </summary>
        public override void UpdateStatistics(Statistic[] statistics)
        {
            UDMCommon.checkParams(statistics);
            if ((statistics.Length == 0))
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            string[] requestStr = new string[statistics.Length];
            int ix = 0;
            foreach (Statistic arg in statistics)
            {
                // The first null entry, null Name or null Value stops the whole update as Illegal
                // before anything is sent, so no partial update reaches the server.
                if ((arg == null || null == arg.Name || null == arg.Value))
                {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }
                // Example: entries ("A", 1) and ("B", 2) become "A=1" and "B=2", and the later
                // join gives "A=1,B=2".
                requestStr[ix++] = arg.Name + '=' + arg.Value.ToString();
            }

            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(String.Join(",", requestStr)));
                UDMCommon.checkForError("UpdateStatistics", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Station as an int plus the data string, sent to validateData. An error answer from
        /// checkForError is how an invalid sequence is reported to the caller.
        /// </summary>
        public override void ValidateData(PrinterStation station, string data)
        {
            logMethodCall("ValidateData", station, data);
            UDMCommon.checkParams(station, data);
            checkConnection();
            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("validateData").withArgument((int)station).withArgument(data));
                UDMCommon.checkForError("ValidateData", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ValidateData");
        }
        #endregion
    }
}
