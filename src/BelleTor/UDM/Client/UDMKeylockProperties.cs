/*
 * Implements the Keylock control by forwarding each property and method to a remote UDM device
 * instance, calling it by its Java-style getter, setter or method name on the server. Open takes
 * an instance from a ConfigurableUDMInstanceDeviceFactory under creationLock, subscribes
 * onUDMEvent and sets connected. It then asks the server to open the device named by the
 * JavaPOSOpenName configuration property, and Close undoes these steps in its finally block. Most
 * other members first run checkConnection, so calls before Open or after Close fail with
 * ErrorCode.Closed, then check the answer with UDMCommon.checkForError and pass any exception
 * through UDMCommon.asPosControlException. Server events reach onUDMEvent and are raised again as
 * DirectIO or StatusUpdate events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using log4net;
using Microsoft.PointOfService;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    public partial class UDMKeylock
    {
        #region Private methods

        /// <summary>
        /// Check opened and connected state. 
        /// If asserted device isn't opened, or is opened but disconnected from the UDM server,
        /// then <see cref="PosControlException"/> with ErrorCode <see cref="ErrorCode.Closed"/>
        /// will be thrown.
        /// </summary>
        private void checkConnection()
        {
            // Checked first, so a call made before Open or after Close never touches udmDevice,
            // which is then null or already released to its factory.
            if (!this.connected)
                throw new PosControlException("service object not opened",
                    ErrorCode.Closed);

            // Connected but no longer reachable: the same Closed code is used, with int.MaxValue
            // as the extended error code, which keeps this case apart from a device that was never
            // opened.
            if (this.udmDevice.Disconnected)
                throw new PosControlException("service object disconnected from UDM server",
                    ErrorCode.Closed,int.MaxValue);
        }

        #endregion

        #region IUDMEvents interface implementation

        /// <summary>
        /// Set true by Open once an instance is obtained and subscribed, and false again by Close
        /// or by a failed server open; volatile because checkConnection and State read it without
        /// taking creationLock.
        /// </summary>
        private volatile bool connected = false;
        /// <summary>
        /// The remote device instance from the factory; it is usable only while connected is true
        /// and goes back to the same factory on Close.
        /// </summary>
        private IUDMDeviceInstance udmDevice = null;
        
        /// <summary>
        /// Factory that created udmDevice; Open builds a new one each time, and Close needs it to
        /// release the instance.
        /// </summary>
        private IUDMDeviceInstanceFactory udmDeviceInstanceFactory = null;
        
        /// <summary>
        /// Multicast delegate that onUDMEvent invokes for DirectIO events from the server; it is
        /// null while no handler is attached.
        /// </summary>
        private DirectIOEventHandler directIOEvent = null;

        /// <summary>
        /// The Synchronized accessors lock on this instance, so two threads that subscribe at once
        /// don't lose a handler when the delegate field is replaced.
        /// </summary>
        public override event DirectIOEventHandler DirectIOEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { directIOEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { directIOEvent -= value; }
        }

        /// <summary>
        /// Delegate for StatusUpdate events, invoked by onUDMEvent; it is null while nobody has
        /// subscribed.
        /// </summary>
        private StatusUpdateEventHandler statusUpdateEvent = null;

        /// <summary>
        /// Uses the same locking as DirectIOEvent.
        /// </summary>
        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { statusUpdateEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { statusUpdateEvent -= value; }
        }

        /// <summary>
        /// Open attaches this handler to udmDevice.UDMEvent. It picks the event by the runtime type
        /// of the arguments and raises it with this control as sender, so subscribers never see the
        /// UDM instance.
        /// </summary>
        private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
        {
            log.DebugFormat("UDM event {0} for Keylock received", posEventArgs);

            // Type tests decide which event is raised; arguments of any other type are only logged
            // and then dropped.
            if (posEventArgs is DirectIOEventArgs)
            {
                // With no subscriber the event is dropped, and no "fired" message is logged.
                if (directIOEvent != null)
                {
                    DirectIOEventArgs directIOEventArgs = (DirectIOEventArgs)posEventArgs;

                    // Handlers run synchronously on the thread that delivered the UDM event, and
                    // an exception from a handler propagates back to that caller.
                    directIOEvent(this, directIOEventArgs);

                    log.DebugFormat("DirectIO event with event number {0} has been fired",
                        directIOEventArgs.EventNumber);
                }
            }
            else if (posEventArgs is StatusUpdateEventArgs)
            {
                // Same rule as for DirectIO: nothing is raised or logged when no handler is
                // attached.
                if (statusUpdateEvent != null)
                {
                    StatusUpdateEventArgs statusUpdateEventArgs = (StatusUpdateEventArgs)posEventArgs;

                    statusUpdateEvent(this, statusUpdateEventArgs);

                    log.DebugFormat("StatusUpdate event with status {0} has been fired", 
                            statusUpdateEventArgs.Status);
                }
            }
            else
                log.DebugFormat("Unknown event received: {0}", posEventArgs);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Logs entry into a property getter; logGetPropertyReturn pairs with it at the end of the
        /// getter.
        /// </summary>
        private void logGetProperty(string propertyName)
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("Keylock.{0} getter called", propertyName);
        }
        
        /// <summary>
        /// Logs the value and hands it back unchanged, so a getter can wrap its return expression
        /// in this call; UDMCommon.ToString runs only when debug logging is on.
        /// </summary>
        private PropertyType logGetPropertyReturn<PropertyType>(
            string propertyName, PropertyType returnValue)
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("Keylock.{0} getter returns {1}",
                    propertyName, UDMCommon.ToString(returnValue));

            return returnValue;
        }

        /// <summary>
        /// Logs a setter call together with the value that is about to be sent to the server.
        /// </summary>
        private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("Keylock.{0} = {1} called", propertyName, 
                    UDMCommon.ToString(value));
        }

        /// <summary>
        /// Called only after the remote setter succeeded, because a failure throws before the
        /// setter reaches this call.
        /// </summary>
        private void logSetPropertyReturn(string propertyName)
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("Keylock.{0} setter returns", propertyName);
        }

        /// <summary>
        /// Builds a comma list of the arguments. With two arguments rendered as a and b, the
        /// builder holds "a,b," and the final comma is trimmed to "a,b". With no arguments the list
        /// stays empty and the log reads "Name() called".
        /// </summary>
        private void logMethodCall(string methodName, params object[] argumentList)
        {
            // Returns before any string work when debug logging is off.
            if (!log.IsDebugEnabled)
                return;

            StringBuilder args = new StringBuilder();
            foreach (object arg in argumentList)
            {
                args.Append(string.Format("{0},", UDMCommon.ToString(arg)));
            }
            // Guards against an empty builder, where removing one character at index -1 would
            // throw.
            if (args.Length>0)
                args.Remove(args.Length - 1, 1);

            log.DebugFormat("Keylock.{0}({1}) called", methodName,args.ToString());
        }

        private void logMethodCallReturn(string methodName)
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("Keylock.{0}() returns", methodName);
        }

        /// <summary>
        /// Works like logGetPropertyReturn but for method results; it returns the value so it can
        /// wrap a return expression.
        /// </summary>
        private ReturnType logMethodCallReturnWithValue<ReturnType>(
            string methodName, ReturnType returnValue)
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("Keylock.{0}() returns {1}", 
                    methodName, UDMCommon.ToString(returnValue));

            return returnValue;
        }
        #endregion

        #region Device specific properties

        /// <summary>
        /// Each remote getter follows the same steps: log the call, run checkConnection, call the
        /// server method named after the getter, run checkForError, then read the typed return
        /// value from the answer cast to IUDMCallAnswer and pass it through the logging helper.
        /// checkConnection runs before the try block and throws its PosControlException directly,
        /// while any exception from inside the try goes through UDMCommon.asPosControlException.
        /// </summary>
        public override bool CapCompareFirmwareVersion
        {
            get
            {
                this.logGetProperty("CapCompareFirmwareVersion");
                checkConnection();
                try
                {
                    // udmDevice.method names the server operation and call sends it; the answer is
                    // only read as an IUDMCallAnswer once checkForError has passed.
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getCapCompareFirmwareVersion"));
                    UDMCommon.checkForError("CapCompareFirmwareVersion", callAnswer);
                    return logGetPropertyReturn("CapCompareFirmwareVersion",
                        (callAnswer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// The server returns the keylock type as an int, which is cast directly to the KeylockType
        /// enum.
        /// </summary>
        public override KeylockType CapKeylockType
        {
            get
            {
                this.logGetProperty("CapKeylockType");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getCapKeylockType"));
                    UDMCommon.checkForError("CapKeylockType", callAnswer);
                    return logGetPropertyReturn("CapKeylockType",
                        (KeylockType)(callAnswer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// The power reporting capability arrives as an int and is cast to PowerReporting.
        /// </summary>
        public override PowerReporting CapPowerReporting
        {
            get
            {
                this.logGetProperty("CapPowerReporting");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getCapPowerReporting"));
                    UDMCommon.checkForError("CapPowerReporting", callAnswer);
                    return logGetPropertyReturn("CapPowerReporting",
                        (PowerReporting)(callAnswer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// Boolean capability read from the server on every access, with no local cache.
        /// </summary>
        public override bool CapStatisticsReporting
        {
            get
            {
                this.logGetProperty("CapStatisticsReporting");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getCapStatisticsReporting"));
                    UDMCommon.checkForError("CapStatisticsReporting", callAnswer);
                    return logGetPropertyReturn("CapStatisticsReporting",
                        (callAnswer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        public override bool CapUpdateFirmware
        {
            get
            {
                this.logGetProperty("CapUpdateFirmware");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getCapUpdateFirmware"));
                    UDMCommon.checkForError("CapUpdateFirmware", callAnswer);
                    return logGetPropertyReturn("CapUpdateFirmware",
                        (callAnswer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        public override bool CapUpdateStatistics
        {
            get
            {
                this.logGetProperty("CapUpdateStatistics");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getCapUpdateStatistics"));
                    UDMCommon.checkForError("CapUpdateStatistics", callAnswer);
                    return logGetPropertyReturn("CapUpdateStatistics",
                        (callAnswer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// Holds the result text of a health check; CheckHealth reads this property after it runs
        /// the check.
        /// </summary>
        public override string CheckHealthText
        {
            get
            {
                this.logGetProperty("CheckHealthText");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getCheckHealthText"));
                    UDMCommon.checkForError("CheckHealthText", callAnswer);
                    return logGetPropertyReturn("CheckHealthText",
                        (callAnswer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// The claim state is asked from the server each time rather than tracked locally.
        /// </summary>
        public override bool Claimed
        {
            get
            {
                this.logGetProperty("Claimed");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getClaimed"));
                    UDMCommon.checkForError("Claimed", callAnswer);
                    return logGetPropertyReturn("Claimed",
                        (callAnswer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// The two names differ: ServiceObjectDescription reads the server's
        /// getDeviceServiceDescription.
        /// </summary>
        public override string ServiceObjectDescription
        {
            get
            {
                this.logGetProperty("ServiceObjectDescription");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getDeviceServiceDescription"));
                    UDMCommon.checkForError("ServiceObjectDescription", callAnswer);
                    return logGetPropertyReturn("ServiceObjectDescription",
                        (callAnswer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// The server packs the version into one int, three decimal digits per part below the major
        /// number. For 1012003, 1012003 / 1000000 gives 1, (1012003 % 1000000) / 1000 gives 12 and
        /// 1012003 % 1000 gives 3, which yields Version 1.12.3.
        /// </summary>
        public override Version ServiceObjectVersion
        {
            get
            {
                this.logGetProperty("ServiceObjectVersion");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(udmDevice.method("getDeviceServiceVersion"));
                    UDMCommon.checkForError("ServiceObjectVersion", callAnswer);
                    int version = (callAnswer as IUDMCallAnswer).ReturnValue<int>();
                    return logGetPropertyReturn<Version>("ServiceObjectVersion", 
                        new Version(version / 1000000,
                            (version % 1000000) / 1000,
                            version % 1000));
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// The key value comes back as a string, and UDMCommon.createByteArrayFromString turns it
        /// into the byte array this property returns.
        /// </summary>
        public override byte[] ElectronicKeyValue
        {
            get
            {
                this.logGetProperty("ElectronicKeyValue");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getElectronicKeyValue"));
                    UDMCommon.checkForError("ElectronicKeyValue", callAnswer);
                    return logGetPropertyReturn("ElectronicKeyValue",
                        UDMCommon.createByteArrayFromString((callAnswer as IUDMCallAnswer).ReturnValue<string>()));
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// Current key position as the server reports it, returned as the raw int.
        /// </summary>
        public override int KeyPosition
        {
            get
            {
                this.logGetProperty("KeyPosition");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getKeyPosition"));
                    UDMCommon.checkForError("KeyPosition", callAnswer);
                    return logGetPropertyReturn("KeyPosition",
                        (callAnswer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// Maps to the server's getPhysicalDeviceDescription.
        /// </summary>
        public override string DeviceDescription
        {
            get
            {
                this.logGetProperty("DeviceDescription");
                checkConnection();
                {
                    try
                    {
                        IUDMAnswer callAnswer = udmDevice.call(udmDevice.method("getPhysicalDeviceDescription"));
                        UDMCommon.checkForError("DeviceDescription", callAnswer);
                        return logGetPropertyReturn("DeviceDescription",
                            (callAnswer as IUDMCallAnswer).ReturnValue<string>());
                    }
                    catch (Exception ex)
                    { throw UDMCommon.asPosControlException(ex); }
                }
            }
        }

        /// <summary>
        /// Reads the server's getPhysicalDeviceName.
        /// </summary>
        public override string DeviceName
        {
            get
            {
                this.logGetProperty("DeviceName");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(udmDevice.method("getPhysicalDeviceName"));
                    UDMCommon.checkForError("DeviceName", callAnswer);
                    return logGetPropertyReturn("DeviceName",
                        (callAnswer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// Number of key positions, taken unchanged from the server.
        /// </summary>
        public override int PositionCount
        {
            get
            {
                this.logGetProperty("PositionCount");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getPositionCount"));
                    UDMCommon.checkForError("PositionCount", callAnswer);
                    return logGetPropertyReturn("PositionCount",
                        (callAnswer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// The power state arrives as an int and is cast to the PowerState enum.
        /// </summary>
        public override PowerState PowerState
        {
            get
            {
                this.logGetProperty("PowerState");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getPowerState"));
                    UDMCommon.checkForError("PowerState", callAnswer);
                    return logGetPropertyReturn("PowerState",
                        (PowerState)(callAnswer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        /// <summary>
        /// Unlike the other getters, State doesn't throw when the connection is missing. It reports
        /// Closed before Open or after Close, and Idle when the instance has lost its server, with
        /// no remote call in either case.
        /// </summary>
        public override ControlState State
        {
            get
            {
                this.logGetProperty("State");
                if (!this.connected)
                    return ControlState.Closed;

                if(this.udmDevice.Disconnected)
                    return ControlState.Idle;

                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getState"));
                    UDMCommon.checkForError("State", callAnswer);
                    // The server's int state is cast to ControlState.
                    return logGetPropertyReturn("State",
                        (ControlState)(callAnswer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
        }

        #endregion
        #region ControlProperties

        /// <summary>
        /// The setter sends the bool to the server's setDeviceEnabled, and the getter reads the
        /// server value back rather than a local copy.
        /// </summary>
        public override bool DeviceEnabled
        {
            get
            {
                this.logGetProperty("DeviceEnabled");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getDeviceEnabled"));
                    UDMCommon.checkForError("DeviceEnabled", callAnswer);
                    return logGetPropertyReturn("DeviceEnabled",
                        (callAnswer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
            set
            {
                this.logSetProperty("DeviceEnabled",value);
                checkConnection();
                try
                {
                    // The answer is checked for an error and otherwise discarded, since a setter
                    // has no result.
                    UDMCommon.checkForError("DeviceEnabled", udmDevice.call(
                        udmDevice.method("setDeviceEnabled").withArgument(value)));
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
                logSetPropertyReturn("DeviceEnabled");
            }
        }

        /// <summary>
        /// Same shape as DeviceEnabled, using the server's getFreezeEvents and setFreezeEvents.
        /// </summary>
        public override bool FreezeEvents
        {
            get
            {
                this.logGetProperty("FreezeEvents");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getFreezeEvents"));
                    UDMCommon.checkForError("FreezeEvents", callAnswer);
                    return logGetPropertyReturn("FreezeEvents",
                        (callAnswer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
            set
            {
                this.logSetProperty("FreezeEvents", value);
                checkConnection();
                try
                {
                    UDMCommon.checkForError("FreezeEvents", udmDevice.call(
                        udmDevice.method("setFreezeEvents").withArgument(value)));
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
                logSetPropertyReturn("FreezeEvents");
            }
        }

        /// <summary>
        /// PowerNotification crosses to the server as an int in both directions.
        /// </summary>
        public override PowerNotification PowerNotify
        {
            get
            {
                this.logGetProperty("PowerNotify");
                checkConnection();
                try
                {
                    IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("getPowerNotify"));
                    UDMCommon.checkForError("PowerNotify", callAnswer);
                    return logGetPropertyReturn("PowerNotify",
                        (PowerNotification)(callAnswer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
            }
            set
            {
                this.logSetProperty("PowerNotify", value);
                checkConnection();
                try
                {
                    // The enum is cast to int before it is sent, matching the int that the getter
                    // casts back.
                    UDMCommon.checkForError("PowerNotify", udmDevice.call(
                        udmDevice.method("setPowerNotify").withArgument((int)value)));
                }
                catch (Exception ex)
                { throw UDMCommon.asPosControlException(ex); }
                logSetPropertyReturn("PowerNotify");
            }
        }

        #endregion
        #region ControlMethods

        /// <summary>
        /// Makes two remote calls: checkHealth runs the check with the level as an int, then the
        /// CheckHealthText getter fetches the result text with its own connection check and
        /// logging.
        /// </summary>
        public override string CheckHealth(HealthCheckLevel level)
        {
            this.logMethodCall("CheckHealth");
            checkConnection();
            try
            {
                UDMCommon.checkForError("CheckHealth", udmDevice.call(
                    udmDevice.method("checkHealth").withArgument((int)level)));
                return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
            }
            catch (Exception ex)
            { throw UDMCommon.asPosControlException(ex); }
        }

        /// <summary>
        /// UDMCommon.checkParams validates the timeout before the connection check, and the value
        /// then goes unchanged to the server's claim method.
        /// </summary>
        public override void Claim(int timeout)
        {
            this.logMethodCall("Claim", timeout);
            UDMCommon.checkParams(timeout);
            checkConnection();
            try
            {
                UDMCommon.checkForError("Claim", udmDevice.call(
                    udmDevice.method("claim").withArgument(timeout)));
            }
            catch (Exception ex)
            { throw UDMCommon.asPosControlException(ex); }
            logMethodCallReturn("Claim");
        }

        /// <summary>
        /// Close tears down even when the server call fails. The finally block unsubscribes
        /// onUDMEvent, returns the instance to its factory and clears connected under creationLock,
        /// so a later Open starts from a fresh instance.
        /// </summary>
        public override void Close()
        {
            this.logMethodCall("Close");
            try
            {
                // Closing a control that isn't open throws Closed; the finally block then finds
                // connected false and does nothing.
                if (connected)
                {
                    // When the instance has lost its server, the remote close is skipped, but the
                    // local release in the finally block still happens.
                    if (!udmDevice.Disconnected)
                        UDMCommon.checkForError("Close",
                            udmDevice.call(udmDevice.method("close")));
                }
                else
                    throw new PosControlException("service object not opened",
                        ErrorCode.Closed);
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            finally
            {
                // Holding creationLock keeps this release from interleaving with an Open running
                // on another thread, and connected is tested again inside the lock.
                lock (creationLock)
                {
                    if (connected)
                    {
                        // A new delegate built for the same method removes the earlier
                        // subscription, because delegates compare equal by target and method.
                        udmDevice.UDMEvent -= new UDMEventHandler(onUDMEvent);

                        udmDeviceInstanceFactory.releaseInstance(udmDevice);

                        connected = false;
                    }
                }
            }

            // Reached only when no exception was thrown.
            logMethodCallReturn("Close");
        }

        /// <summary>
        /// Sends the file name and a one-element int array. At least one return argument must come
        /// back, and element 0 of the returned int array is cast to CompareFirmwareResult.
        /// </summary>
        public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
        {
            this.logMethodCall("CompareFirmwareVersion", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();
            try
            {
                IUDMAnswer callAnswer = udmDevice.call(
                    udmDevice.method("compareFirmwareVersion").withArgument(
                                        firmwareFileName).withArgument(new int[1]));
                UDMCommon.checkForError("CompareFirmwareVersion", callAnswer);
                IUDMCallAnswer callAnswerWithExpectedParams = 
                    callAnswer as IUDMCallAnswer; 

                // Fewer than one return argument is treated as a protocol error: it is logged at
                // error level and reported as Failure.
                if (callAnswerWithExpectedParams.ReturnArgumentsCount<1)
                {
                    string errorDesc = "the answer received from UDM server has less than 1 return argument";
                    UDMKeylock.log.Error("CompareFirmwareResult: " + errorDesc);
                    throw new PosControlException(errorDesc, ErrorCode.Failure);
                }

                return logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult)callAnswerWithExpectedParams.ReturnValue<int[]>()[0]);
            }
            catch (Exception ex)
            { throw UDMCommon.asPosControlException(ex); }
        }

        /// <summary>
        /// convertDirectIOArguments turns data and obj into an int array and either a string or a
        /// string array, and the call is built for whichever of these two types came back; any
        /// other type fails with Failure.
        /// </summary>
        public override DirectIOData DirectIO(int command, int data, object obj)
        {
            this.logMethodCall("DirectIO", data, obj);
            int[] preparedData;
            object preparedObject;
            UDMCommon.convertDirectIOArguments(data, obj,out preparedData, out preparedObject);
            checkConnection();
            try
            {
                IUDMAnswer callAnswer;
                if (preparedObject is string)
                    callAnswer = udmDevice.call(
                        udmDevice.method("directIO").withArgument(
                            command).withArgument(preparedData).withArgument(
                                (string)preparedObject));
                else if (preparedObject is string[])
                    callAnswer = udmDevice.call(
                        udmDevice.method("directIO").withArgument(
                            command).withArgument(preparedData).withArgument(
                                (string[])preparedObject));
                else
                    throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() "
                        + "method returns unsupported object parameter type"
                        , ErrorCode.Failure);

                // checkForError runs before the return arguments are counted, so an error answer
                // never reaches the count checks below.
                UDMCommon.checkForError("DirectIO", callAnswer);

                IUDMCallAnswer callResults = callAnswer as IUDMCallAnswer;
                // Two return arguments carry data and object, and one carries only data; argument
                // indexes start at 1 here. Any other count is logged as an error and reported as
                // Failure.
                if (callResults.ReturnArgumentsCount == 2)
                    return logMethodCallReturnWithValue("DirectIO",
                        UDMCommon.convertToDirectIOData(
                            callResults.ReturnArgument<int[]>(1), //returnData
                            callResults.ReturnArgument<string[]>(2))); //returnObj
                else if (callResults.ReturnArgumentsCount == 1)
                    return logMethodCallReturnWithValue("DirectIO",
                        UDMCommon.convertToDirectIOData(
                         callResults.ReturnArgument<int[]>(1))); //returnData
                else
                {
                    string errorDesc = "the answer received from UDM server has unexpected number of arguments; "
                        + "one or two arguments expected";
                    UDMKeylock.log.Error("DirectIO: " + errorDesc);
                    throw new PosControlException(errorDesc, ErrorCode.Failure);
                }
            }
            catch (Exception ex)
            { throw UDMCommon.asPosControlException(ex); }
        }

        /// <summary>
        /// Opening runs in two phases. Under creationLock an instance is created, subscribed and
        /// marked connected; then, outside the lock, the server is asked to open the device. A
        /// failure in the first phase is only wrapped and rethrown, while a failure in the second
        /// phase undoes the first.
        /// </summary>
        public override void Open()
        {
            this.logMethodCall("Open");
            string errorDesc;
            try
            {
                lock (creationLock)
                {
                    // A second Open on a live connection is Illegal. A connection whose instance
                    // has lost its server doesn't block Open, and a new factory and instance
                    // replace the old fields.
                    if (connected && !udmDevice.Disconnected)
                        throw new PosControlException(
                            "device already opened and connected to an UDM device",
                            ErrorCode.Illegal);

                    //create instance of default UDM device factory and connect to the UDM device...
                    udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    // The factory is asked for the "Keylock" category; a null result means no
                    // instance could be provided and is reported as NoService.
                    udmDevice = udmDeviceInstanceFactory.createInstance("Keylock");

                    if (udmDevice == null)
                    {
                        errorDesc = "UDM device instance for category 'Keylock' could not be created";
                        log.Error(errorDesc);
                        throw new PosControlException(errorDesc, ErrorCode.NoService);
                    }

                    // The handler is attached before connected is set; Close and the failure path
                    // below detach this same handler again.
                    udmDevice.UDMEvent += new UDMEventHandler(onUDMEvent);
                    this.connected = true;
                }
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            try
            {
                // Reads the JavaPOSOpenName configuration property, whose value goes to the
                // server's open method as the device name.
                string openName = GetConfigurationProperty(UDMKeylock.JAVA_OPENNAME_CONF_PROPERTY);
                IUDMAnswer callAnswer = udmDevice.call(udmDevice.method("open")
                    .withArgument(openName));
                UDMCommon.checkForError("Open", callAnswer);
            }
            catch (Exception ex)
            {
                // Releases the instance when the server-side open fails, so Open can be called
                // again. The event handler attached above is detached first, as in Close.
                if (connected && udmDeviceInstanceFactory!=null 
                    && udmDevice!=null)
                {
                    udmDevice.UDMEvent -= new UDMEventHandler(onUDMEvent);
                    udmDeviceInstanceFactory.releaseInstance(udmDevice);
                    connected = false;
                }
                throw UDMCommon.asPosControlException(ex);
            }

            logMethodCallReturn("Open");
        }

        /// <summary>
        /// checkParams is called with no arguments before the connection check, and the server's
        /// release method is then called.
        /// </summary>
        public override void Release()
        {
            this.logMethodCall("Release");
            UDMCommon.checkParams();
            checkConnection();
            try
            {
                UDMCommon.checkForError("Release", udmDevice.call(udmDevice.method("release")));
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            logMethodCallReturn("Release");
        }

        #endregion
        #region StatisticsReporting

        /// <summary>
        /// A single name goes, as given, to the same resetStatistics server method that the list
        /// form uses.
        /// </summary>
        public override void ResetStatistic(string statistic)
        {
            UDMCommon.checkParams(statistic);
            checkConnection();
            try
            {
                UDMCommon.checkForError("ResetStatistic",
                    udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic)));
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// The names are joined with commas into one argument, so {"A", "B"} becomes "A,B".
        /// </summary>
        public override void ResetStatistics(string[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();
            try
            {
                UDMCommon.checkForError("ResetStatistics", udmDevice.call(
                    udmDevice.method("resetStatistics").withArgument(
                    String.Join(",", statistics))));
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        public override void ResetStatistics(StatisticCategories statistics)
        {
            // checkParams runs before the category switch, and a category other than All,
            // Manufacturer or Upos is Illegal.
            UDMCommon.checkParams(statistics);
            string preparedStatistics;
            switch (statistics)
            { 
                // An empty name selects all statistics. The "M_" and "U_" prefixes select the
                // manufacturer and UPOS groups.
                case StatisticCategories.All:
                    preparedStatistics = string.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    preparedStatistics = "M_";
                    break;
                case StatisticCategories.Upos:
                    preparedStatistics = "U_";
                    break;
                default:
                    throw new PosControlException(
                        "An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // The connection is checked only after the category is mapped, so an invalid category
            // is reported as Illegal before the connection state is looked at.
            checkConnection();
            try
            {
                UDMCommon.checkForError("ResetStatistics",
                    udmDevice.call(udmDevice.method("resetStatistics")
                        .withArgument(preparedStatistics)));
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// Sends an empty string, the same value the All category maps to.
        /// </summary>
        public override void ResetStatistics()
        {
            checkConnection();
            try
            {
                UDMCommon.checkForError("ResetStatistics",
                    udmDevice.call(udmDevice.method("resetStatistics")
                        .withArgument(string.Empty)));
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// Sends the name as given and returns the server's statistics text unchanged.
        /// </summary>
        public override string RetrieveStatistic(string statistic)
        {
            UDMCommon.checkParams(statistic);
            checkConnection();
            try
            {
                IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("retrieveStatistics").withArgument(
                            statistic));
                UDMCommon.checkForError("RetrieveStatistic", callAnswer);
                return (callAnswer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// Names are joined with commas the same way as in ResetStatistics.
        /// </summary>
        public override string RetrieveStatistics(string[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();
            try
            {
                IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("retrieveStatistics").withArgument(
                            String.Join(",",statistics)));
                UDMCommon.checkForError("RetrieveStatistics", callAnswer);
                return (callAnswer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// Uses the same category mapping as ResetStatistics, sent to retrieveStatistics instead.
        /// </summary>
        public override string RetrieveStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            string preparedStatistics;
            switch (statistics)
            {
                case StatisticCategories.All:
                    preparedStatistics = string.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    preparedStatistics = "M_";
                    break;
                case StatisticCategories.Upos:
                    preparedStatistics = "U_";
                    break;
                default:
                    throw new PosControlException(
                        "An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            checkConnection();
            try
            {
                IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("retrieveStatistics").withArgument(
                            preparedStatistics));
                UDMCommon.checkForError("RetrieveStatistics", callAnswer);
                return (callAnswer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// The empty string requests every statistic, like the All category.
        /// </summary>
        public override string RetrieveStatistics()
        {
            checkConnection();
            try
            {
                IUDMAnswer callAnswer = udmDevice.call(
                        udmDevice.method("retrieveStatistics").withArgument(
                            string.Empty));
                UDMCommon.checkForError("RetrieveStatistics", callAnswer);
                return (callAnswer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        #endregion

        #region Firmware Updating

        /// <summary>
        /// Passes the file name to the server's updateFirmware; the answer carries no value and is
        /// used only for the error check.
        /// </summary>
        public override void UpdateFirmware(string firmwareFileName)
        {
            this.logMethodCall("UpdateFirmware", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();
            try
            {
                UDMCommon.checkForError("UpdateFirmware", udmDevice.call(
                    udmDevice.method("updateFirmware").withArgument(
                        firmwareFileName)));
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            logMethodCallReturn("UpdateFirmware");
        }

        #endregion

        #region Statistics Update
        /// <summary>
        /// Sends a single "name=value" string built with value.ToString(), so name "Count" with
        /// value 3 gives "Count=3".
        /// </summary>
        public override void UpdateStatistic(string name, object value)
        {
            UDMCommon.checkParams(name, value);
            checkConnection();
            try
            {
                UDMCommon.checkForError("UpdateStatistic",
                    udmDevice.call(udmDevice.method("updateStatistics")
                        .withArgument(name + "=" + value.ToString())));
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        public override void UpdateStatistics(StatisticCategories statistics,
            object value)
        {
            UDMCommon.checkParams(statistics, value);
            string preparedStatistics;
            switch (statistics)
            {
                case StatisticCategories.All:
                    // The category prefix is followed by "=value", so Upos with value 5 sends
                    // "U_=5".
                    preparedStatistics = "=";
                    break;
                case StatisticCategories.Manufacturer:
                    preparedStatistics = "M_=";
                    break;
                case StatisticCategories.Upos:
                    preparedStatistics = "U_=";
                    break;
                default:
                    throw new PosControlException(
                        "An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            // Checked after the category switch, so an invalid category is reported before a null
            // value.
            if (value == null)
            {
                throw new PosControlException(
                    "An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            // The All case starts from "=", so value 7 gives "=7".
            preparedStatistics += value.ToString();

            checkConnection();
            try
            {
                UDMCommon.checkForError("UpdateStatistics",
                    udmDevice.call(udmDevice.method("updateStatistics")
                        .withArgument(preparedStatistics)));
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }

        /// <summary>
        /// Builds one "name=value" entry per statistic and joins them with commas, so A=1 and B=2
        /// give "A=1,B=2". An empty array, or any null element, name or value, is Illegal and is
        /// rejected before any remote call.
        /// </summary>
        public override void UpdateStatistics(Statistic[] statistics)
        {
            UDMCommon.checkParams(statistics);
            if (statistics.Length == 0)
            {
                throw new PosControlException(
                    "An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // statisticsIdx walks preparedStatistics in step with the foreach, so the entries keep
            // the input order.
            int statisticsIdx = 0;
            string[] preparedStatistics = new string[statistics.Length];
            foreach (Statistic statistic in statistics)
            {
                if (statistic==null
                    || statistic.Name==null
                    || statistic.Value==null)
                {
                    throw new PosControlException(
                    "An invalid parameter value was specified.", ErrorCode.Illegal);
                }
                preparedStatistics[statisticsIdx++] =
                    statistic.Name + "=" + statistic.Value.ToString();
            }
            checkConnection();
            try
            {
                UDMCommon.checkForError("UpdateStatistics",
                    udmDevice.call(udmDevice.method("updateStatistics")
                        .withArgument(string.Join(",", preparedStatistics))));
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
        }
        #endregion

        #region Keylock Specific Methods

        /// <summary>
        /// Forwards the position and timeout to the server's waitForKeylockChange and returns once
        /// the answer has passed the error check.
        /// </summary>
        public override void WaitForKeylockChange(int keyPosition, int timeout)
        {
            this.logMethodCall("WaitForKeylockChange", keyPosition, timeout);
            UDMCommon.checkParams(keyPosition, timeout);
            checkConnection();
            try
            {
                UDMCommon.checkForError("WaitForKeylockChange",
                    udmDevice.call(udmDevice.method("waitForKeylockChange")
                        .withArgument(keyPosition).withArgument(timeout)));
            }
            catch (Exception ex)
            {
                throw UDMCommon.asPosControlException(ex);
            }
            logMethodCallReturn("WaitForKeylockChange");

        }
        #endregion

        #region Keylock Specific Constants
        /// <summary>
        /// Name of the configuration property whose value Open passes to the server's open call.
        /// </summary>
        internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";
        #endregion
    }
}
