/*
 * Adapts the POS for .NET LineDisplay contract to a remote device service reached through UDM.
 * Each property accessor and most methods forward a named call, such as getColumns or displayText,
 * through the IUDMDeviceInstance obtained in Open. The answer goes through UDMCommon.checkForError
 * and its return value is converted to the .NET type. Open must run first: it creates the instance
 * from a ConfigurableUDMInstanceDeviceFactory, subscribes onUDMEvent and sets the connected flag
 * that checkConnection tests before later calls. Close unsubscribes, releases the instance and
 * clears the flag. Events from the instance are re-raised as DirectIOEvent or StatusUpdateEvent
 * with this adapter as sender.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.PointOfService;
using log4net;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    /// <summary>
    /// Registers the class with POS for .NET as a LineDisplay service object under the name
    /// LineDisplayUDMAdapter; the trailing 1 and 12 are the UPOS major and minor version numbers
    /// the attribute declares.
    /// </summary>
    [ServiceObject(DeviceType.LineDisplay, "LineDisplayUDMAdapter", "Generic adapter class for LineDisplay category for accessing JavaPOS LineDisplay device service via UDM", 1, 12)]
    public class UDMLineDisplay : LineDisplay
    {
        //commonly used constants
        internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";
        
        //member variables
        private IUDMDeviceInstanceFactory udmDeviceInstanceFactory;
        /// <summary>
        /// True from the moment Open has created and subscribed an instance until Close or Open's
        /// rollback releases it. It is volatile because checkConnection and the State getter read
        /// it without taking creationLock, so they must see changes made by Open or Close on
        /// another thread. It says nothing about the server link itself; that is reported by
        /// udmDevice.Disconnected.
        /// </summary>
        private volatile bool connected;
        /// <summary>
        /// Handle to the remote device, only meaningful while connected is true, which is why every
        /// reader tests connected before touching it. Close does not reset it, so after Close it
        /// still refers to the released instance.
        /// </summary>
        private IUDMDeviceInstance udmDevice;
        /// <summary>
        /// Taken by Open and Close so that creating or releasing the instance, attaching or
        /// detaching onUDMEvent and flipping connected happen as one step relative to each other.
        /// </summary>
        private readonly Object creationLock = new Object();

        #region internal utility methods
        /// <summary>
        /// Guard run before each remote call. connected is tested first because udmDevice is null
        /// until the first Open. A lost server link raises the same Closed error code but with
        /// extended code Int32.MaxValue, so callers can tell it apart from an object that was never
        /// opened. Callers invoke it outside their try blocks, so these exceptions reach the
        /// application as thrown here rather than through asPosControlException.
        /// </summary>
        private void checkConnection()
        {
            if (!connected)
            {
                throw new PosControlException("service object not opened", ErrorCode.Closed);
            }
            else if (udmDevice.Disconnected)
            {
                throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, Int32.MaxValue);
            }
        }

        /// <summary>
        /// Entry trace for property getters; the IsDebugEnabled test skips all string formatting
        /// when debug logging is off, which matters because these helpers run on every property
        /// access.
        /// </summary>
        private void logGetProperty(string propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LineDisplay.{0} getter called", propertyName);
            }
        }

        /// <summary>
        /// Hands its argument back unchanged so it can wrap the value in a getter's return
        /// statement; the value is rendered with UDMCommon.ToString, so arrays such as
        /// CharacterSetList are logged in whatever form that helper produces.
        /// </summary>
        private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LineDisplay.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
            }
            return returnValue;
        }

        /// <summary>
        /// Writes the requested value before checkConnection runs, so an assignment on a closed
        /// object still leaves a trace of what was attempted.
        /// </summary>
        private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LineDisplay.{0} = {1} called", propertyName, UDMCommon.ToString(value));
            }
        }

        /// <summary>
        /// Setters call this only after the remote call and checkForError succeeded, so a failed
        /// assignment leaves an entry line from logSetProperty with no matching return line.
        /// </summary>
        private void logSetPropertyReturn(string propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LineDisplay.{0} setter returns", propertyName);
            }
        }

        /// <summary>
        /// Renders each argument with UDMCommon.ToString followed by a comma and then strips the
        /// last comma, so three arguments a, b and c appear as "a,b,c" inside the parentheses; with
        /// no arguments the log shows empty parentheses.
        /// </summary>
        private void logMethodCall(string methodName, params object[] argumentList)
        {
            if (log.IsDebugEnabled)
            {
                StringBuilder argumentListBuilder = new StringBuilder();
                foreach (object argument in argumentList)
                {
                    argumentListBuilder.Append(String.Format("{0},", UDMCommon.ToString(argument)));
                }
                // Without this length check an empty builder would reach Remove with a start index
                // of -1, which throws ArgumentOutOfRangeException.
                if (argumentListBuilder.Length > 0)
                {
                    argumentListBuilder.Remove(argumentListBuilder.Length - 1, 1);
                }
                log.DebugFormat("LineDisplay.{0}({1}) called", methodName, argumentListBuilder.ToString());
            }
        }

        /// <summary>
        /// Pairs with logMethodCall for void methods; callers place it after their try/catch, so it
        /// is written only when the remote call did not throw.
        /// </summary>
        private void logMethodCallReturn(string methodName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LineDisplay.{0}() returns", methodName);
            }
        }

        /// <summary>
        /// Counterpart of logMethodCallReturn for methods that produce a value; like
        /// logGetPropertyReturn it returns the value so it can sit inside the return expression.
        /// </summary>
        private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LineDisplay.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
            }
            return returnValue;
        }
        #endregion

        #region service object specific custom eventing
        //event object create
        private DirectIOEventHandler delegateDirectIOEvent;
        /// <summary>
        /// Backing delegates for the two overridden events; they are changed only inside the
        /// synchronized accessors below and read by onUDMEvent when the UDM instance reports an
        /// event.
        /// </summary>
        private StatusUpdateEventHandler delegateStatusUpdateEvent;

        // create event handler delegate methods
        public override event DirectIOEventHandler DirectIOEvent
        {
            // MethodImplOptions.Synchronized locks on this instance for the whole accessor, so two
            // threads subscribing at once cannot lose each other's handler in the
            // read-combine-write of the delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                delegateDirectIOEvent += value;
            }
            // Removal uses the same lock as add, so a handler being removed cannot be reinstated
            // by a concurrent add working on a stale copy of the field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                delegateDirectIOEvent -= value;
            }
        }

        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            // Same locking scheme as DirectIOEvent, applied to the status update handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                delegateStatusUpdateEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                delegateStatusUpdateEvent -= value;
            }
        }

        // global eventing  
        private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
        {
            // Attached to udmDevice.UDMEvent in Open and detached in Close. It routes by the
            // runtime type of the event arguments and re-raises DirectIO and StatusUpdate
            // arguments unchanged with this adapter as sender, so application handlers never
            // receive the UDM instance. Any other argument type is only logged at debug level and
            // then dropped.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("UDM event {0} for LineDisplay received", posEventArgs);
            }
            if (posEventArgs is DirectIOEventArgs)
            {
                // Events that arrive while nobody is subscribed are dropped; the null test avoids
                // invoking an empty delegate, which would throw NullReferenceException.
                if (delegateDirectIOEvent != null)
                {
                    DirectIOEventArgs directIOEventArgs = (DirectIOEventArgs)posEventArgs;

                    // Handlers run synchronously on whichever thread delivered the UDM event, and
                    // the following log line appears only after every handler has returned; an
                    // exception thrown by a handler propagates out of onUDMEvent to that thread's
                    // caller.
                    delegateDirectIOEvent(this, directIOEventArgs);

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("DirectIO event with event number {0} has been fired", directIOEventArgs.EventNumber);
                    }
                }
            }
            else if (posEventArgs is StatusUpdateEventArgs)
            {
                // As for DirectIO, status events with no subscriber are discarded without logging.
                if (delegateStatusUpdateEvent != null)
                {
                    StatusUpdateEventArgs statusUpdateEventArgs = (StatusUpdateEventArgs)posEventArgs;

                    // The Status value is passed on exactly as the UDM instance supplied it; no
                    // translation of status codes happens here.
                    delegateStatusUpdateEvent(this, statusUpdateEventArgs);

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("StatusUpdate event with status {0} has been fired", statusUpdateEventArgs.Status);
                    }
                }
            }
            else if (log.IsDebugEnabled)
            {
                log.DebugFormat("Unknown event received: {0}", posEventArgs);
            }
        }
        #endregion

        #region service object constructor
        /// <summary>
        /// Performs no connection work; until Open succeeds every device property or method fails
        /// in checkConnection and State reports Closed.
        /// </summary>
        public UDMLineDisplay() : base()
        {
        }
        #endregion

        #region Service Object Build-in Device Properties
        #region getter for service object device properties
        /// <summary>
        /// Template for all remote getters: log entry, checkConnection, call the server getter
        /// named getCapBitmap, let UDMCommon.checkForError inspect the answer, then cast it to
        /// IUDMCallAnswer and read a typed return value. Any exception in these steps, including an
        /// invalid cast, is rethrown through UDMCommon.asPosControlException. Nothing is cached, so
        /// every read is a new round trip.
        /// </summary>
        public override Boolean CapBitmap
        {
            get
            {
                logGetProperty("CapBitmap");
                checkConnection();

                try
                {
                    // udmDevice.method names the server operation and udmDevice.call returns the
                    // answer object for it; getters send no arguments.
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapBitmap"));
                    UDMCommon.checkForError("CapBitmap", udmAnswer);
                    // The Boolean result is returned and logged in one expression through
                    // logGetPropertyReturn.
                    return logGetPropertyReturn("CapBitmap", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The server answers with an Int32 that is cast straight to DisplayBlink; C# enum casts do
        /// not range-check, so an unexpected number comes back as an undefined DisplayBlink value
        /// rather than an error.
        /// </summary>
        public override DisplayBlink CapBlink
        {
            get
            {
                logGetProperty("CapBlink");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapBlink"));
                    UDMCommon.checkForError("CapBlink", udmAnswer);
                    return logGetPropertyReturn("CapBlink", (DisplayBlink)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapBlinkRate and returns the Boolean unchanged.
        /// </summary>
        public override Boolean CapBlinkRate
        {
            get
            {
                logGetProperty("CapBlinkRate");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapBlinkRate"));
                    UDMCommon.checkForError("CapBlinkRate", udmAnswer);
                    return logGetPropertyReturn("CapBlinkRate", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapBrightness; the Boolean answer is passed through as is.
        /// </summary>
        public override Boolean CapBrightness
        {
            get
            {
                logGetProperty("CapBrightness");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapBrightness"));
                    UDMCommon.checkForError("CapBrightness", udmAnswer);
                    return logGetPropertyReturn("CapBrightness", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int32 answer from getCapCharacterSet cast to CharacterSetCapability, with the same
        /// unchecked enum conversion as CapBlink.
        /// </summary>
        public override CharacterSetCapability CapCharacterSet
        {
            get
            {
                logGetProperty("CapCharacterSet");
                checkConnection();
                
                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapCharacterSet"));
                    UDMCommon.checkForError("CapCharacterSet", udmAnswer);
                    return logGetPropertyReturn("CapCharacterSet", (CharacterSetCapability)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapCompareFirmwareVersion; CompareFirmwareVersion further down does not consult
        /// this value before making its own remote call.
        /// </summary>
        public override Boolean CapCompareFirmwareVersion
        {
            get
            {
                logGetProperty("CapCompareFirmwareVersion");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));
                    UDMCommon.checkForError("CapCompareFirmwareVersion", udmAnswer);
                    return logGetPropertyReturn("CapCompareFirmwareVersion", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// getCapCursorType returns an Int32 that is cast to DisplayCursors; the CursorType setter
        /// sends the same enum back as an Int32.
        /// </summary>
        public override DisplayCursors CapCursorType
        {
            get
            {
                logGetProperty("CapCursorType");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapCursorType"));
                    UDMCommon.checkForError("CapCursorType", udmAnswer);
                    return logGetPropertyReturn("CapCursorType", (DisplayCursors)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapCustomGlyph; DefineGlyph and CustomGlyphList do not check it locally.
        /// </summary>
        public override Boolean CapCustomGlyph
        {
            get
            {
                logGetProperty("CapCustomGlyph");
                checkConnection();
                
                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapCustomGlyph"));
                    UDMCommon.checkForError("CapCustomGlyph", udmAnswer);
                    return logGetPropertyReturn("CapCustomGlyph", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapDescriptors as a Boolean.
        /// </summary>
        public override Boolean CapDescriptors
        {
            get
            {
                logGetProperty("CapDescriptors");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapDescriptors"));
                    UDMCommon.checkForError("CapDescriptors", udmAnswer);
                    return logGetPropertyReturn("CapDescriptors", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapHMarquee as a Boolean.
        /// </summary>
        public override Boolean CapHMarquee
        {
            get
            {
                logGetProperty("CapHMarquee");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapHMarquee"));
                    UDMCommon.checkForError("CapHMarquee", udmAnswer);
                    return logGetPropertyReturn("CapHMarquee", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapICharWait as a Boolean.
        /// </summary>
        public override Boolean CapICharWait
        {
            get
            {
                logGetProperty("CapICharWait");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapICharWait"));
                    UDMCommon.checkForError("CapICharWait", udmAnswer);
                    return logGetPropertyReturn("CapICharWait", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapMapCharacterSet; the MapCharacterSet setter forwards its value without
        /// checking this capability here.
        /// </summary>
        public override Boolean CapMapCharacterSet
        {
            get
            {
                logGetProperty("CapMapCharacterSet");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapMapCharacterSet"));
                    UDMCommon.checkForError("CapMapCharacterSet", udmAnswer);
                    return logGetPropertyReturn("CapMapCharacterSet", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int32 from getCapPowerReporting cast to PowerReporting without range checking.
        /// </summary>
        public override PowerReporting CapPowerReporting
        {
            get
            {
                logGetProperty("CapPowerReporting");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapPowerReporting"));
                    UDMCommon.checkForError("CapPowerReporting", udmAnswer);
                    return logGetPropertyReturn("CapPowerReporting", (PowerReporting)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int32 from getCapReadBack cast to DisplayReadBack; ReadCharacterAtCursor does not test
        /// it before calling the server.
        /// </summary>
        public override DisplayReadBack CapReadBack
        {
            get
            {
                logGetProperty("CapReadBack");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapReadBack"));
                    UDMCommon.checkForError("CapReadBack", udmAnswer);
                    return logGetPropertyReturn("CapReadBack", (DisplayReadBack)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int32 from getCapReverse cast to DisplayReverse.
        /// </summary>
        public override DisplayReverse CapReverse
        {
            get
            {
                logGetProperty("CapReverse");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapReverse"));
                    UDMCommon.checkForError("CapReverse", udmAnswer);
                    return logGetPropertyReturn("CapReverse", (DisplayReverse)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapScreenMode; ScreenMode and ScreenModeList make their own remote calls
        /// regardless of it.
        /// </summary>
        public override Boolean CapScreenMode
        {
            get
            {
                logGetProperty("CapScreenMode");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapScreenMode"));
                    UDMCommon.checkForError("CapScreenMode", udmAnswer);
                    return logGetPropertyReturn("CapScreenMode", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapStatisticsReporting; the statistics methods below do not consult it.
        /// </summary>
        public override Boolean CapStatisticsReporting
        {
            get
            {
                logGetProperty("CapStatisticsReporting");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapStatisticsReporting"));
                    UDMCommon.checkForError("CapStatisticsReporting", udmAnswer);
                    return logGetPropertyReturn("CapStatisticsReporting", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapUpdateFirmware as a Boolean.
        /// </summary>
        public override Boolean CapUpdateFirmware
        {
            get
            {
                logGetProperty("CapUpdateFirmware");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapUpdateFirmware"));
                    UDMCommon.checkForError("CapUpdateFirmware", udmAnswer);
                    return logGetPropertyReturn("CapUpdateFirmware", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapUpdateStatistics as a Boolean.
        /// </summary>
        public override Boolean CapUpdateStatistics
        {
            get
            {
                logGetProperty("CapUpdateStatistics");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapUpdateStatistics"));
                    UDMCommon.checkForError("CapUpdateStatistics", udmAnswer);
                    return logGetPropertyReturn("CapUpdateStatistics", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getCapVMarquee as a Boolean.
        /// </summary>
        public override Boolean CapVMarquee
        {
            get
            {
                logGetProperty("CapVMarquee");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCapVMarquee"));
                    UDMCommon.checkForError("CapVMarquee", udmAnswer);
                    return logGetPropertyReturn("CapVMarquee", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The server delivers the list as one String, and UDMCommon.splitToInt turns it into the
        /// Int32 array the contract requires; the accepted string format is whatever splitToInt
        /// parses.
        /// </summary>
        public override Int32[] CharacterSetList
        {
            get
            {
                logGetProperty("CharacterSetList");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCharacterSetList"));
                    UDMCommon.checkForError("CharacterSetList", udmAnswer);
                    return logGetPropertyReturn("CharacterSetList", UDMCommon.splitToInt(((IUDMCallAnswer)udmAnswer).ReturnValue<String>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Returns the text left by the most recent health check on the server; CheckHealth reads
        /// this property to produce its own result.
        /// </summary>
        public override String CheckHealthText
        {
            get
            {
                logGetProperty("CheckHealthText");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCheckHealthText"));
                    UDMCommon.checkForError("CheckHealthText", udmAnswer);
                    return logGetPropertyReturn("CheckHealthText", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Claim ownership is read from the server on each access rather than tracked after Claim
        /// or Release here.
        /// </summary>
        public override Boolean Claimed
        {
            get
            {
                logGetProperty("Claimed");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getClaimed"));
                    UDMCommon.checkForError("Claimed", udmAnswer);
                    return logGetPropertyReturn("Claimed", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getColumns; the value comes from the server each time, so it follows CurrentWindow
        /// changes made remotely.
        /// </summary>
        public override Int32 Columns
        {
            get
            {
                logGetProperty("Columns");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getColumns"));
                    UDMCommon.checkForError("Columns", udmAnswer);
                    return logGetPropertyReturn("Columns", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The glyph ranges arrive as a String and are converted by
        /// UDMCommon.convertToRangeOfCharacters into RangeOfCharacters entries.
        /// </summary>
        public override RangeOfCharacters[] CustomGlyphList
        {
            get
            {
                logGetProperty("CustomGlyphList");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCustomGlyphList"));
                    UDMCommon.checkForError("CustomGlyphList", udmAnswer);
                    return logGetPropertyReturn("CustomGlyphList", UDMCommon.convertToRangeOfCharacters(((IUDMCallAnswer)udmAnswer).ReturnValue<String>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getDeviceColumns as an Int32.
        /// </summary>
        public override Int32 DeviceColumns
        {
            get
            {
                logGetProperty("DeviceColumns");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceColumns"));
                    UDMCommon.checkForError("DeviceColumns", udmAnswer);
                    return logGetPropertyReturn("DeviceColumns", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getDeviceDescriptors as an Int32.
        /// </summary>
        public override Int32 DeviceDescriptors
        {
            get
            {
                logGetProperty("DeviceDescriptors");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceDescriptors"));
                    UDMCommon.checkForError("DeviceDescriptors", udmAnswer);
                    return logGetPropertyReturn("DeviceDescriptors", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getDeviceRows as an Int32.
        /// </summary>
        public override Int32 DeviceRows
        {
            get
            {
                logGetProperty("DeviceRows");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceRows"));
                    UDMCommon.checkForError("DeviceRows", udmAnswer);
                    return logGetPropertyReturn("DeviceRows", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Returns the description of the UDM LineDisplay UDM device service object.
        /// </summary>
        public override String ServiceObjectDescription
        {
            get
            {
                logGetProperty("ServiceObjectDescription");
                checkConnection();

                try
                {
                    // The .NET property maps to the server operation getDeviceServiceDescription,
                    // so the text describes the remote device service rather than this adapter
                    // class.
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceServiceDescription"));
                    UDMCommon.checkForError("ServiceObjectDescription", udmAnswer);
                    return logGetPropertyReturn("ServiceObjectDescription", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Returns the version of the UDM LineDisplay UDM device service object.
        /// </summary>
        public override Version ServiceObjectVersion
        {
            get
            {
                logGetProperty("ServiceObjectVersion");
                checkConnection();

                try
                {
                    // The .NET property maps to getDeviceServiceVersion, which answers with a
                    // single Int32.
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceServiceVersion"));
                    UDMCommon.checkForError("ServiceObjectVersion", udmAnswer);
                    Int32 version = ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>();
                    // The Int32 packs three decimal groups of three digits: for 1014002, version /
                    // 1000000 gives 1, version % 1000000 / 1000 gives 14 and version % 1000 gives
                    // 2, producing Version 1.14.2. A negative value makes the Version constructor
                    // throw, which the catch turns into a PosControlException.
                    return logGetPropertyReturn("ServiceObjectVersion", new Version(version / 1000000, version % 1000000 / 1000, version % 1000));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getDeviceWindows as an Int32.
        /// </summary>
        public override Int32 DeviceWindows
        {
            get
            {
                logGetProperty("DeviceWindows");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceWindows"));
                    UDMCommon.checkForError("DeviceWindows", udmAnswer);
                    return logGetPropertyReturn("DeviceWindows", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getGlyphHeight as an Int32.
        /// </summary>
        public override Int32 GlyphHeight
        {
            get
            {
                logGetProperty("GlyphHeight");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getGlyphHeight"));
                    UDMCommon.checkForError("GlyphHeight", udmAnswer);
                    return logGetPropertyReturn("GlyphHeight", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getGlyphWidth as an Int32.
        /// </summary>
        public override Int32 GlyphWidth
        {
            get
            {
                logGetProperty("GlyphWidth");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getGlyphWidth"));
                    UDMCommon.checkForError("GlyphWidth", udmAnswer);
                    return logGetPropertyReturn("GlyphWidth", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getMaximumX as an Int32.
        /// </summary>
        public override Int32 MaximumX
        {
            get
            {
                logGetProperty("MaximumX");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getMaximumX"));
                    UDMCommon.checkForError("MaximumX", udmAnswer);
                    return logGetPropertyReturn("MaximumX", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getMaximumY as an Int32.
        /// </summary>
        public override Int32 MaximumY
        {
            get
            {
                logGetProperty("MaximumY");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getMaximumY"));
                    UDMCommon.checkForError("MaximumY", udmAnswer);
                    return logGetPropertyReturn("MaximumY", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        public override String DeviceDescription
        {
            get
            {
                logGetProperty("DeviceDescription");
                checkConnection();

                try
                {
                    // DeviceDescription maps to the server's getPhysicalDeviceDescription, not to
                    // getDeviceServiceDescription, which backs ServiceObjectDescription.
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPhysicalDeviceDescription"));
                    UDMCommon.checkForError("DeviceDescription", udmAnswer);
                    return logGetPropertyReturn("DeviceDescription", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        public override String DeviceName
        {
            get
            {
                logGetProperty("DeviceName");
                checkConnection();

                try
                {
                    // DeviceName likewise maps to getPhysicalDeviceName on the server.
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPhysicalDeviceName"));
                    UDMCommon.checkForError("DeviceName", udmAnswer);
                    return logGetPropertyReturn("DeviceName", ((IUDMCallAnswer)udmAnswer).ReturnValue<String>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Int32 from getPowerState cast to PowerState without range checking.
        /// </summary>
        public override PowerState PowerState
        {
            get
            {
                logGetProperty("PowerState");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPowerState"));
                    UDMCommon.checkForError("PowerState", udmAnswer);
                    return logGetPropertyReturn("PowerState", (PowerState)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads getRows as an Int32.
        /// </summary>
        public override Int32 Rows
        {
            get
            {
                logGetProperty("Rows");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getRows"));
                    UDMCommon.checkForError("Rows", udmAnswer);
                    return logGetPropertyReturn("Rows", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The screen modes arrive as a String and UDMCommon.convertToDisplayScreenModes builds the
        /// DisplayScreenMode array from it.
        /// </summary>
        public override DisplayScreenMode[] ScreenModeList
        {
            get
            {
                logGetProperty("ScreenModeList");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getScreenModeList"));
                    UDMCommon.checkForError("ScreenModeList", udmAnswer);
                    return logGetPropertyReturn("ScreenModeList", UDMCommon.convertToDisplayScreenModes(((IUDMCallAnswer)udmAnswer).ReturnValue<String>()));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        public override ControlState State
        {
            get
            {
                logGetProperty("State");
                // Unlike the other getters, State does not throw for a closed or disconnected
                // object. It answers Closed when Open has not succeeded and Idle when the server
                // link is lost, both without a remote call, so it can be polled without catching
                // exceptions.
                if (!connected)
                {
                    return ControlState.Closed;
                }
                else if (udmDevice.Disconnected)
                {
                    // A lost link reports Idle, not Closed, because connected remains true until
                    // Close clears it.
                    return ControlState.Idle;
                }
                // Both conditions were just tested, so this only throws if another thread closes
                // the object or the link drops in between.
                checkConnection();
                
                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getState"));
                    UDMCommon.checkForError("State", udmAnswer);
                    // Once connected, the state comes from the server's getState as an Int32 cast
                    // to ControlState.
                    return logGetPropertyReturn("State", (ControlState)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }
        #endregion

        #region setter or getter+setter for service object device properties
        public override Int32 BlinkRate
        {
            get
            {
                logGetProperty("BlinkRate");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getBlinkRate"));
                    UDMCommon.checkForError("BlinkRate", udmAnswer);
                    return logGetPropertyReturn("BlinkRate", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Template for all remote setters: log the requested value, check the connection, send
            // setBlinkRate with the value as its single argument, and log the return only when
            // checkForError did not throw. No local copy is kept, so the next get asks the server
            // again.
            set
            {
                logSetProperty("BlinkRate", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setBlinkRate").withArgument(value));
                    UDMCommon.checkForError("BlinkRate", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("BlinkRate");
            }
        }

        public override Int32 CharacterSet
        {
            get
            {
                logGetProperty("CharacterSet");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCharacterSet"));
                    UDMCommon.checkForError("CharacterSet", udmAnswer);
                    return logGetPropertyReturn("CharacterSet", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setCharacterSet with the Int32 unchanged; no check against CharacterSetList
            // happens here.
            set
            {
                logSetProperty("CharacterSet", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setCharacterSet").withArgument(value));
                    UDMCommon.checkForError("CharacterSet", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("CharacterSet");
            }
        }

        public override Int32 CurrentWindow
        {
            get
            {
                logGetProperty("CurrentWindow");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCurrentWindow"));
                    UDMCommon.checkForError("CurrentWindow", udmAnswer);
                    return logGetPropertyReturn("CurrentWindow", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setCurrentWindow; later Rows, Columns and cursor reads are whatever the server
            // reports after the switch.
            set
            {
                logSetProperty("CurrentWindow", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setCurrentWindow").withArgument(value));
                    UDMCommon.checkForError("CurrentWindow", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("CurrentWindow");
            }
        }

        public override Int32 CursorColumn
        {
            get
            {
                logGetProperty("CursorColumn");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCursorColumn"));
                    UDMCommon.checkForError("CursorColumn", udmAnswer);
                    return logGetPropertyReturn("CursorColumn", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setCursorColumn with the value unchanged; range checking is left to the
            // server.
            set
            {
                logSetProperty("CursorColumn", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setCursorColumn").withArgument(value));
                    UDMCommon.checkForError("CursorColumn", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("CursorColumn");
            }
        }

        public override Int32 CursorRow
        {
            get
            {
                logGetProperty("CursorRow");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCursorRow"));
                    UDMCommon.checkForError("CursorRow", udmAnswer);
                    return logGetPropertyReturn("CursorRow", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setCursorRow with the value unchanged; range checking is left to the server.
            set
            {
                logSetProperty("CursorRow", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setCursorRow").withArgument(value));
                    UDMCommon.checkForError("CursorRow", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("CursorRow");
            }
        }

        public override DisplayCursors CursorType
        {
            get
            {
                logGetProperty("CursorType");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCursorType"));
                    UDMCommon.checkForError("CursorType", udmAnswer);
                    return logGetPropertyReturn("CursorType", (DisplayCursors)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // DisplayCursors goes over the wire as its Int32 value, mirroring the Int32-to-enum
            // cast in the getter.
            set
            {
                logSetProperty("CursorType", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setCursorType").withArgument((Int32)value));
                    UDMCommon.checkForError("CursorType", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("CursorType");
            }
        }

        public override Boolean CursorUpdate
        {
            get
            {
                logGetProperty("CursorUpdate");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getCursorUpdate"));
                    UDMCommon.checkForError("CursorUpdate", udmAnswer);
                    return logGetPropertyReturn("CursorUpdate", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setCursorUpdate with the Boolean unchanged.
            set
            {
                logSetProperty("CursorUpdate", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setCursorUpdate").withArgument(value));
                    UDMCommon.checkForError("CursorUpdate", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("CursorUpdate");
            }
        }

        public override Int32 DeviceBrightness
        {
            get
            {
                logGetProperty("DeviceBrightness");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceBrightness"));
                    UDMCommon.checkForError("DeviceBrightness", udmAnswer);
                    return logGetPropertyReturn("DeviceBrightness", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setDeviceBrightness with the Int32 unchanged.
            set
            {
                logSetProperty("DeviceBrightness", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setDeviceBrightness").withArgument(value));
                    UDMCommon.checkForError("DeviceBrightness", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("DeviceBrightness");
            }
        }

        public override Boolean DeviceEnabled
        {
            get
            {
                logGetProperty("DeviceEnabled");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getDeviceEnabled"));
                    UDMCommon.checkForError("DeviceEnabled", udmAnswer);
                    return logGetPropertyReturn("DeviceEnabled", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Enabling or disabling is done entirely by the server; this adapter keeps no enabled
            // flag and its event dispatch in onUDMEvent does not look at it.
            set
            {
                logSetProperty("DeviceEnabled", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setDeviceEnabled").withArgument(value));
                    UDMCommon.checkForError("DeviceEnabled", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("DeviceEnabled");
            }
        }

        public override Boolean FreezeEvents
        {
            get
            {
                logGetProperty("FreezeEvents");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getFreezeEvents"));
                    UDMCommon.checkForError("FreezeEvents", udmAnswer);
                    return logGetPropertyReturn("FreezeEvents", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Forwarded to the server only; onUDMEvent does not consult this value, so events that
            // reach the adapter are not held back by it here.
            set
            {
                logSetProperty("FreezeEvents", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setFreezeEvents").withArgument(value));
                    UDMCommon.checkForError("FreezeEvents", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("FreezeEvents");
            }
        }

        public override Int32 InterCharacterWait
        {
            get
            {
                logGetProperty("InterCharacterWait");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getInterCharacterWait"));
                    UDMCommon.checkForError("InterCharacterWait", udmAnswer);
                    return logGetPropertyReturn("InterCharacterWait", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setInterCharacterWait with the Int32 unchanged.
            set
            {
                logSetProperty("InterCharacterWait", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setInterCharacterWait").withArgument(value));
                    UDMCommon.checkForError("InterCharacterWait", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("InterCharacterWait");
            }
        }

        public override Boolean MapCharacterSet
        {
            get
            {
                logGetProperty("MapCharacterSet");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getMapCharacterSet"));
                    UDMCommon.checkForError("MapCharacterSet", udmAnswer);
                    return logGetPropertyReturn("MapCharacterSet", ((IUDMCallAnswer)udmAnswer).ReturnValue<Boolean>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setMapCharacterSet with the Boolean unchanged.
            set
            {
                logSetProperty("MapCharacterSet", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setMapCharacterSet").withArgument(value));
                    UDMCommon.checkForError("MapCharacterSet", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("MapCharacterSet");
            }
        }

        public override DisplayMarqueeFormat MarqueeFormat
        {
            get
            {
                logGetProperty("MarqueeFormat");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getMarqueeFormat"));
                    UDMCommon.checkForError("MarqueeFormat", udmAnswer);
                    return logGetPropertyReturn("MarqueeFormat", (DisplayMarqueeFormat)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // DisplayMarqueeFormat is sent as its Int32 value.
            set
            {
                logSetProperty("MarqueeFormat", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setMarqueeFormat").withArgument((Int32)value));
                    UDMCommon.checkForError("MarqueeFormat", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("MarqueeFormat");
            }
        }

        public override Int32 MarqueeRepeatWait
        {
            get
            {
                logGetProperty("MarqueeRepeatWait");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getMarqueeRepeatWait"));
                    UDMCommon.checkForError("MarqueeRepeatWait", udmAnswer);
                    return logGetPropertyReturn("MarqueeRepeatWait", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setMarqueeRepeatWait with the Int32 unchanged.
            set
            {
                logSetProperty("MarqueeRepeatWait", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setMarqueeRepeatWait").withArgument(value));
                    UDMCommon.checkForError("MarqueeRepeatWait", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("MarqueeRepeatWait");
            }
        }

        public override DisplayMarqueeType MarqueeType
        {
            get
            {
                logGetProperty("MarqueeType");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getMarqueeType"));
                    UDMCommon.checkForError("MarqueeType", udmAnswer);
                    return logGetPropertyReturn("MarqueeType", (DisplayMarqueeType)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // DisplayMarqueeType is sent as its Int32 value, the inverse of the cast in the
            // getter.
            set
            {
                logSetProperty("MarqueeType", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setMarqueeType").withArgument((Int32)value));
                    UDMCommon.checkForError("MarqueeType", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("MarqueeType");
            }
        }

        public override Int32 MarqueeUnitWait
        {
            get
            {
                logGetProperty("MarqueeUnitWait");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getMarqueeUnitWait"));
                    UDMCommon.checkForError("MarqueeUnitWait", udmAnswer);
                    return logGetPropertyReturn("MarqueeUnitWait", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setMarqueeUnitWait with the Int32 unchanged.
            set
            {
                logSetProperty("MarqueeUnitWait", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setMarqueeUnitWait").withArgument(value));
                    UDMCommon.checkForError("MarqueeUnitWait", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("MarqueeUnitWait");
            }
        }

        public override PowerNotification PowerNotify
        {
            get
            {
                logGetProperty("PowerNotify");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getPowerNotify"));
                    UDMCommon.checkForError("PowerNotify", udmAnswer);
                    return logGetPropertyReturn("PowerNotify", (PowerNotification)((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // PowerNotification is sent as its Int32 value.
            set
            {
                logSetProperty("PowerNotify", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setPowerNotify").withArgument((Int32)value));
                    UDMCommon.checkForError("PowerNotify", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("PowerNotify");
            }
        }

        public override Int32 ScreenMode
        {
            get
            {
                logGetProperty("ScreenMode");
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("getScreenMode"));
                    UDMCommon.checkForError("ScreenMode", udmAnswer);
                    return logGetPropertyReturn("ScreenMode", ((IUDMCallAnswer)udmAnswer).ReturnValue<Int32>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            // Sends setScreenMode with the Int32 unchanged; valid mode numbers come from
            // ScreenModeList.
            set
            {
                logSetProperty("ScreenMode", value);
                checkConnection();

                try
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setScreenMode").withArgument(value));
                    UDMCommon.checkForError("ScreenMode", udmAnswer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("ScreenMode");
            }
        }
        #endregion
        #endregion

        #region Service Object Methods
        public override String CheckHealth(HealthCheckLevel level)
        {
            // The level is not included in the entry log line.
            logMethodCall("CheckHealth");
            checkConnection();

            try
            {
                // The level is sent as its Int32 value; the remote checkHealth itself returns no
                // text.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("checkHealth").withArgument((Int32)level));
                UDMCommon.checkForError("CheckHealth", udmAnswer);
                // The result text is obtained by reading CheckHealthText, a second round trip with
                // its own connection check and logging. If that read fails, the
                // PosControlException it throws passes through asPosControlException a second
                // time.
                return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void Claim(Int32 timeout)
        {
            logMethodCall("Claim", timeout);
            // UDMCommon.checkParams runs before checkConnection here and in the other methods, so
            // whatever it rejects is reported before the connection state is examined.
            UDMCommon.checkParams(timeout);
            checkConnection();

            try
            {
                // The timeout is sent to the server unchanged; any waiting for the claim happens
                // inside the remote call.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("claim").withArgument(timeout));
                UDMCommon.checkForError("Claim", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Claim");
        }

        public override void ClearDescriptors()
        {
            logMethodCall("ClearDescriptors");
            UDMCommon.checkParams();
            checkConnection();

            try
            {
                // Parameterless remote call; the answer carries nothing that is read back.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("clearDescriptors"));
                UDMCommon.checkForError("ClearDescriptors", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ClearDescriptors");
        }

        public override void ClearText()
        {
            logMethodCall("ClearText");
            UDMCommon.checkParams();
            checkConnection();

            try
            {
                // Parameterless remote call that clears text on the server side; nothing is cached
                // locally that would need resetting.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("clearText"));
                UDMCommon.checkForError("ClearText", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ClearText");
        }

        public override void Close()
        {
            logMethodCall("Close");
            try
            {
                // Closing an object that was never opened throws Closed, but the finally block
                // still runs; it finds connected false and releases nothing.
                if (!connected)
                {
                    throw new PosControlException("service object not opened", ErrorCode.Closed);
                }
                // With the server link lost, the remote close is skipped and only the local
                // teardown in finally runs, so Close then completes without error unless releasing
                // the instance fails.
                if (!udmDevice.Disconnected)
                {
                    IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("close"));
                    UDMCommon.checkForError("Close", udmAnswer);
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            finally
            {
                // The teardown runs whether or not the remote close failed, so a failing close
                // still leaves this object closed with its instance released, and the error is
                // rethrown afterwards. The lock keeps it from interleaving with Open, and the
                // connected test prevents a second release when Close is called twice.
                lock (creationLock)
                {
                    if (connected)
                    {
                        // Detaching the handler before releasing the instance means no events from
                        // it reach this adapter once it is handed back to the factory.
                        udmDevice.UDMEvent -= onUDMEvent;
                        udmDeviceInstanceFactory.releaseInstance(udmDevice);
                        connected = false;
                    }
                }
            }
            logMethodCallReturn("Close");
        }

        public override CompareFirmwareResult CompareFirmwareVersion(String firmwareFileName)
        {
            logMethodCall("CompareFirmwareVersion", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();

            try
            {
                // The one-element Int32 array is passed as an output holder for the remote call;
                // the comparison result is then read back from the returned Int32 array.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new Int32[1]));
                UDMCommon.checkForError("CompareFirmwareVersion", udmAnswer);
                IUDMCallAnswer udmCallAnswer = (IUDMCallAnswer)udmAnswer;
                // An answer with no return arguments is reported as ErrorCode.Failure with a
                // logged message, rather than relying on whatever exception reading the array
                // would raise.
                if (udmCallAnswer.ReturnArgumentsCount <= 0)
                {
                    String errorMessage = "the answer received from UDM server has less than 1 return argument";
                    log.Error("CompareFirmwareResult: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }
                // Element 0 of the returned Int32 array is cast to CompareFirmwareResult, with the
                // same unchecked enum conversion as the getters.
                return logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult)(udmCallAnswer.ReturnValue<Int32[]>())[0]);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void CreateWindow(Int32 viewportRow, Int32 viewportColumn, Int32 viewportHeight, Int32 viewportWidth, Int32 windowHeight, Int32 windowWidth)
        {
            logMethodCall("CreateWindow", viewportRow, viewportColumn, viewportHeight, viewportWidth, windowHeight, windowWidth);
            UDMCommon.checkParams(viewportRow, viewportColumn, viewportHeight, viewportWidth, windowHeight, windowWidth);
            checkConnection();

            try
            {
                // Arguments are positional, so the withArgument chain must keep the order of the
                // method signature: viewport row, column, height, width, then window height and
                // width.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("createWindow")
                    .withArgument(viewportRow)
                    .withArgument(viewportColumn)
                    .withArgument(viewportHeight)
                    .withArgument(viewportWidth)
                    .withArgument(windowHeight)
                    .withArgument(windowWidth));
                UDMCommon.checkForError("CreateWindow", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("CreateWindow");
        }

        public override void DefineGlyph(Int32 glyphCode, Byte[] glyph)
        {
            logMethodCall("DefineGlyph", glyphCode, glyph);
            UDMCommon.checkParams(glyphCode, glyph);
            checkConnection();

            try
            {
                // The glyph bytes are sent as a Byte[] argument exactly as supplied; no size check
                // against GlyphHeight or GlyphWidth happens here.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("defineGlyph").withArgument(glyphCode).withArgument(glyph));
                UDMCommon.checkForError("DefineGlyph", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("DefineGlyph");
        }

        public override void DestroyWindow()
        {
            logMethodCall("DestroyWindow");
            UDMCommon.checkParams();
            checkConnection();

            try
            {
                // Parameterless remote call; which window is destroyed is decided on the server.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("destroyWindow"));
                UDMCommon.checkForError("DestroyWindow", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("DestroyWindow");
        }

        public override DirectIOData DirectIO(Int32 command, Int32 data, Object obj)
        {
            // Only data and obj are written to the entry log; command is not part of the trace.
            logMethodCall("DirectIO", data, obj);
            Int32[] integerValues;
            Object convertedObject;
            // convertDirectIOArguments runs outside the try block and before checkConnection, so
            // its exceptions reach the caller as thrown. It produces the integer array and an
            // object that the branches below require to be either a String or a String array.
            UDMCommon.convertDirectIOArguments(data, obj, out integerValues, out convertedObject);
            checkConnection();

            try
            {
                IUDMAnswer udmAnswer;
                if (convertedObject is String)
                {
                    udmAnswer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(integerValues).withArgument((String)convertedObject));
                }
                else if (convertedObject is String[])
                {
                    udmAnswer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(integerValues).withArgument((String[])convertedObject));
                }
                else
                {
                    // Any other converted type is reported as a Failure; because the throw sits
                    // inside the try, it passes through asPosControlException like server errors.
                    throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);
                }
                UDMCommon.checkForError("DirectIO", udmAnswer);

                IUDMCallAnswer udmCallAnswer = (IUDMCallAnswer)udmAnswer;
                // The server answers with one return argument, the integer array, or two, the
                // integers plus a String array. Return arguments are addressed from 1, and the
                // count chooses which convertToDirectIOData overload builds the DirectIOData.
                if (udmCallAnswer.ReturnArgumentsCount == 2)
                {
                    return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(udmCallAnswer.ReturnArgument<Int32[]>(1), udmCallAnswer.ReturnArgument<String[]>(2)));
                }
                else if (udmCallAnswer.ReturnArgumentsCount == 1)
                {
                    return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(udmCallAnswer.ReturnArgument<Int32[]>(1)));
                }
                else
                {
                    // Any other count, for example 0 or 3, is logged and reported as
                    // ErrorCode.Failure.
                    String errorMessage = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
                    log.Error("DirectIO: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void DisplayBitmap(String fileName, Int32 width, Int32 alignmentX, Int32 alignmentY)
        {
            logMethodCall("DisplayBitmap", fileName, width, alignmentX, alignmentY);
            UDMCommon.checkParams(fileName, width, alignmentX, alignmentY);
            checkConnection();

            try
            {
                // File name, width and both alignments are sent positionally in this order; the
                // bitmap file name is passed as text and no file is read here.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("displayBitmap")
                    .withArgument(fileName)
                    .withArgument(width)
                    .withArgument(alignmentX)
                    .withArgument(alignmentY));
                UDMCommon.checkForError("DisplayBitmap", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("DisplayBitmap");
        }

        public override void DisplayBitmap(String fileName, Int32 alignmentX, Int32 alignmentY)
        {
            // Delegates to the width overload with the fixed width -11, so logging, parameter
            // checks and the remote call happen once, in that overload.
            DisplayBitmap(fileName, -11, alignmentX, alignmentY);
        }

        public override void DisplayText(String data, DisplayTextMode attribute)
        {
            logMethodCall("DisplayText", data, attribute);
            UDMCommon.checkParams(data, attribute);
            checkConnection();

            try
            {
                // The text is sent unchanged and the DisplayTextMode attribute as its Int32 value.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("displayText").withArgument(data).withArgument((Int32)attribute));
                UDMCommon.checkForError("DisplayText", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("DisplayText");
        }

        public override void DisplayText(String data)
        {
            // Uses DisplayTextMode.Normal; all logging and validation happen in the two-argument
            // overload.
            DisplayText(data, DisplayTextMode.Normal);
        }

        public override void DisplayTextAt(Int32 row, Int32 column, String data, DisplayTextMode attribute)
        {
            logMethodCall("DisplayTextAt", row, column, data, attribute);
            UDMCommon.checkParams(row, column, data, attribute);
            checkConnection();

            try
            {
                // Row and column come before the text and attribute, matching the order of the
                // signature; the attribute is sent as an Int32.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("displayTextAt")
                    .withArgument(row)
                    .withArgument(column)
                    .withArgument(data)
                    .withArgument((Int32)attribute));
                UDMCommon.checkForError("DisplayTextAt", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("DisplayTextAt");
        }

        public override void DisplayTextAt(Int32 row, Int32 column, String data)
        {
            // Uses DisplayTextMode.Normal and leaves logging and checks to the four-argument
            // overload.
            DisplayTextAt(row, column, data, DisplayTextMode.Normal);
        }

        public override void Open()
        {
            logMethodCall("Open");
            try
            {
                // Creating the instance and attaching the handler happen under creationLock, but
                // the remote open below runs after the lock has been released.
                lock (creationLock)
                {
                    // A second Open while the link is alive is rejected with Illegal. If connected
                    // is still true but the link has dropped, Open proceeds and replaces the
                    // factory and udmDevice with new ones.
                    if (connected && !udmDevice.Disconnected)
                    {
                        throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
                    }
                    // A new factory is built on every Open and asked for an instance of the
                    // category LineDisplay.
                    udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    udmDevice = udmDeviceInstanceFactory.createInstance("LineDisplay");
                    // A null instance is logged and reported as NoService; the handler is not
                    // attached and connected is not changed on this path.
                    if (udmDevice == null)
                    {
                        const String errorMessage = "UDM device instance for category 'LineDisplay' could not be created";
                        log.Error(errorMessage);
                        throw new PosControlException(errorMessage, ErrorCode.NoService);
                    }
                    // The handler is attached before connected is set, inside the lock, so
                    // whenever Close sees connected true there is a subscribed handler for it to
                    // remove.
                    udmDevice.UDMEvent += onUDMEvent;
                    connected = true;
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            try
            {
                // The open name comes from this service object's configuration through the POS for
                // .NET GetConfigurationProperty call and is the only argument of the remote open.
                String cfgJavaPOSOpenName = GetConfigurationProperty(JAVA_OPENNAME_CONF_PROPERTY);
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("open").withArgument(cfgJavaPOSOpenName));
                UDMCommon.checkForError("Open", udmAnswer);
            }
            catch (Exception e)
            {
                // If reading the configuration or the remote open fails, the instance created
                // above is detached and released and connected is cleared, so a failed Open leaves
                // the object closed and Open can be tried again.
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

        public override Int32 ReadCharacterAtCursor()
        {
            logMethodCall("ReadCharacterAtCursor");
            checkConnection();

            try
            {
                // UDMCommon.dummyIntArray fills the output parameter position of the remote call;
                // the character code itself comes back in the answer.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("readCharacterAtCursor").withArgument(UDMCommon.dummyIntArray));
                UDMCommon.checkForError("ReadCharacterAtCursor", udmAnswer);
                IUDMCallAnswer udmCallAnswer = (IUDMCallAnswer)udmAnswer;
                // As in CompareFirmwareVersion, an answer without return arguments is logged and
                // turned into ErrorCode.Failure.
                if (udmCallAnswer.ReturnArgumentsCount <= 0)
                {
                    String errorMessage = "the answer received from UDM server has less than 1 return argument";
                    log.Error("ReadCharacterAtCursor: " + errorMessage);
                    throw new PosControlException(errorMessage, ErrorCode.Failure);
                }
                // The character is element 0 of return argument 1, which holds an Int32 array.
                return logMethodCallReturnWithValue("ReadCharacterAtCursor", udmCallAnswer.ReturnArgument<Int32[]>(1)[0]);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void RefreshWindow(Int32 window)
        {
            logMethodCall("RefreshWindow", window);
            UDMCommon.checkParams(window);
            checkConnection();

            try
            {
                // The window number is sent unchanged; no check against DeviceWindows happens
                // here.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("refreshWindow").withArgument(window));
                UDMCommon.checkForError("RefreshWindow", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("RefreshWindow");
        }

        public override void Release()
        {
            logMethodCall("Release");
            UDMCommon.checkParams();
            checkConnection();

            try
            {
                // Parameterless remote call; claim state is not tracked locally, so Claimed keeps
                // reflecting the server after this.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("release"));
                UDMCommon.checkForError("Release", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Release");
        }

        public override void ResetStatistic(String statistic)
        {
            // Unlike the device methods above, the statistics methods write no debug trace. A
            // single name is sent to the same server operation, resetStatistics, that every reset
            // overload uses.
            UDMCommon.checkParams(statistic);
            checkConnection();

            try
            {
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic));
                UDMCommon.checkForError("ResetStatistic", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void ResetStatistics(String[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();

            try
            {
                // Names are joined with commas into one string: the array {"A", "B"} is sent as
                // "A,B". An empty array joins to an empty string, the same argument the category
                // All and the parameterless overload send.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("ResetStatistics", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void ResetStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            String udmStatistics;
            // The category becomes the string sent to the server: All becomes an empty string,
            // Manufacturer becomes "M_" and Upos becomes "U_". Any other value, such as an integer
            // cast to StatisticCategories, is rejected with Illegal before the connection is
            // checked.
            switch (statistics)
            {
                case StatisticCategories.All:
                    udmStatistics = String.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    udmStatistics = "M_";
                    break;
                case StatisticCategories.Upos:
                    udmStatistics = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // The connection is checked only after the category has been mapped, so an invalid
            // category on a closed object is still reported as Illegal.
            checkConnection();

            try
            {
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(udmStatistics));
                UDMCommon.checkForError("ResetStatistics", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void ResetStatistics()
        {
            checkConnection();
            try
            {
                // Sends an empty string, the same argument as
                // ResetStatistics(StatisticCategories.All).
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Empty));
                UDMCommon.checkForError("ResetStatistics", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override String RetrieveStatistic(String statistic)
        {
            UDMCommon.checkParams(statistic);
            checkConnection();

            try
            {
                // Returns the server's String answer directly, with no parsing of its content.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
                UDMCommon.checkForError("RetrieveStatistic", udmAnswer);
                return ((IUDMCallAnswer)udmAnswer).ReturnValue<String>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override String RetrieveStatistics(String[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();

            try
            {
                // Comma-joins the names as ResetStatistics(String[]) does, so {"A", "B"} requests
                // "A,B".
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("RetrieveStatistics", udmAnswer);
                return ((IUDMCallAnswer)udmAnswer).ReturnValue<String>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override String RetrieveStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            String udmStatistics;
            // Same category-to-string mapping as the matching ResetStatistics overload: All to
            // empty, Manufacturer to "M_", Upos to "U_", anything else Illegal.
            switch (statistics)
            {
                case StatisticCategories.All:
                    udmStatistics = String.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    udmStatistics = "M_";
                    break;
                case StatisticCategories.Upos:
                    udmStatistics = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            checkConnection();

            try
            {
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(udmStatistics));
                UDMCommon.checkForError("RetrieveStatistics", udmAnswer);
                return ((IUDMCallAnswer)udmAnswer).ReturnValue<String>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override String RetrieveStatistics()
        {
            checkConnection();
            try
            {
                // An empty string requests every statistic, the same argument as
                // RetrieveStatistics(StatisticCategories.All).
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Empty));
                UDMCommon.checkForError("RetrieveStatistics", udmAnswer);
                return ((IUDMCallAnswer)udmAnswer).ReturnValue<String>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void ScrollText(DisplayScrollText direction, Int32 units)
        {
            logMethodCall("ScrollText", direction, units);
            UDMCommon.checkParams(direction, units);
            checkConnection();

            try
            {
                // The DisplayScrollText direction is sent as its Int32 value, followed by the
                // number of units.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("scrollText").withArgument((Int32)direction).withArgument(units));
                UDMCommon.checkForError("ScrollText", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ScrollText");
        }

        public override void SetBitmap(Int32 bitmapNumber, String fileName, Int32 width, Int32 alignmentX, Int32 alignmentY)
        {
            logMethodCall("SetBitmap", bitmapNumber, fileName, width, alignmentX, alignmentY);
            UDMCommon.checkParams(bitmapNumber, fileName, width, alignmentX, alignmentY);
            checkConnection();

            try
            {
                // Bitmap number first, then file name, width and the two alignments, in signature
                // order.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setBitmap")
                    .withArgument(bitmapNumber)
                    .withArgument(fileName)
                    .withArgument(width)
                    .withArgument(alignmentX)
                    .withArgument(alignmentY));
                UDMCommon.checkForError("SetBitmap", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("SetBitmap");
        }

        public override void SetBitmap(Int32 bitmapNumber, String fileName, Int32 alignmentX, Int32 alignmentY)
        {
            // Delegates with the fixed width -11 to the five-parameter overload, where logging,
            // validation and the remote call happen.
            SetBitmap(bitmapNumber, fileName, -11, alignmentX, alignmentY);
        }

        public override void SetDescriptor(Int32 descriptor, DisplaySetDescriptor attribute)
        {
            logMethodCall("SetDescriptor", descriptor, attribute);
            UDMCommon.checkParams(descriptor, attribute);
            checkConnection();

            try
            {
                // The descriptor number and the DisplaySetDescriptor attribute, as an Int32, are
                // sent in that order.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("setDescriptor").withArgument(descriptor).withArgument((Int32)attribute));
                UDMCommon.checkForError("SetDescriptor", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("SetDescriptor");
        }

        public override void UpdateFirmware(String firmwareFileName)
        {
            logMethodCall("UpdateFirmware", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();

            try
            {
                // Only the file name is sent to the server; no firmware file is read here.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("updateFirmware").withArgument(firmwareFileName));
                UDMCommon.checkForError("UpdateFirmware", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("UpdateFirmware");
        }

        public override void UpdateStatistic(String name, Object value)
        {
            UDMCommon.checkParams(name, value);
            checkConnection();
            try
            {
                // Builds one name=value pair from value.ToString(): name "X" with value 5 is sent
                // as "X=5" to the updateStatistics operation.
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(name + "=" + value.ToString()));
                UDMCommon.checkForError("UpdateStatistic", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void UpdateStatistics(StatisticCategories statistics, Object value)
        {
            UDMCommon.checkParams(statistics, value);
            String udmStatistics;
            // The category becomes a prefix ending in "=": All gives "=", Manufacturer "M_=" and
            // Upos "U_="; other values are rejected with Illegal.
            switch (statistics)
            {
                case StatisticCategories.All:
                    udmStatistics = "=";
                    break;
                case StatisticCategories.Manufacturer:
                    udmStatistics = "M_=";
                    break;
                case StatisticCategories.Upos:
                    udmStatistics = "U_=";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // A null value is rejected with Illegal before ToString is used; otherwise the value
            // text is appended, so Manufacturer with value 0 is sent as "M_=0" and All with 0 as
            // "=0".
            if (value == null)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            else
            {
                udmStatistics += value.ToString();
            }
            checkConnection();
            try
            {
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(udmStatistics));
                UDMCommon.checkForError("UpdateStatistics", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        
        public override void UpdateStatistics(Statistic[] statistics)
        {
            UDMCommon.checkParams(statistics);
            // An empty array is refused with Illegal rather than sending an empty update.
            if (statistics.Length == 0)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            String[] udmStatistics = new String[statistics.Length];
            Int32 i = 0;
            // Every entry is validated before anything is sent, so one null entry, name or value
            // aborts the whole update without a remote call.
            foreach (Statistic statistic in statistics)
            {
                if (statistic == null || statistic.Name == null || statistic.Value == null)
                {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }
                // Each entry becomes "Name=Value"; the index i advances once per entry and fills
                // udmStatistics in input order.
                udmStatistics[i++] = statistic.Name + "=" + statistic.Value.ToString();
            }
            checkConnection();

            try
            {
                // The pairs are comma-joined into one argument, so entries X with 1 and Y with 2
                // are sent as "X=1,Y=2".
                IUDMAnswer udmAnswer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(String.Join(",", udmStatistics)));
                UDMCommon.checkForError("UpdateStatistics", udmAnswer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        #endregion

        #region internal static logger field
        /// <summary>
        /// Shared by all instances and created once for the type; every logging helper tests
        /// IsDebugEnabled on it before formatting anything.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(UDMLineDisplay));
        #endregion
    }
}
