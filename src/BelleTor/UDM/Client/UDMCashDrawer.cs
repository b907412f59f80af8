/*
 * Adapts the POS for .NET CashDrawer contract to a remote device reached through a UDM device
 * instance, turning each property and method into a named call such as "getClaimed" or
 * "openDrawer" sent with udmDevice.call. Open creates the instance from a
 * ConfigurableUDMInstanceDeviceFactory under creationLock and hooks onUDMEvent. It then asks the
 * remote side to open the name stored in the JavaPOSOpenName configuration property. Close undoes
 * this and hands the instance back to the factory. Between the two, each member passes
 * checkConnection, sends its call, lets UDMCommon.checkForError inspect the answer and turns
 * exceptions into a PosControlException through UDMCommon.asPosControlException, while events from
 * the instance are dispatched by type to the DirectIOEvent or StatusUpdateEvent subscribers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

using Microsoft.PointOfService;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    /// <summary>
    /// Generic adapter class for <see cref="CashDrawer"/> device category. This class is used as UDM device adapter for accessing 
    /// JavaPOS CashDrawer device services via UDM.
    /// </summary>
    [Microsoft.PointOfService.ServiceObject(
         Microsoft.PointOfService.DeviceType.CashDrawer,
         "CashDrawerUDMAdapter",
         "Generic adapter class for CashDrawer category for accessing JavaPOS CashDrawer device service via UDM", 1, 12)]
    public class UDMCashDrawer : Microsoft.PointOfService.CashDrawer
    {
        /// <summary>
        /// The name of configuration property read from the appropriate ServiceInstanceContract. 
        /// This configruation property points to the instance of JavaPOS device service.
        /// WARNING: this property name has to be identical with key of ServiceInstanceContract dictionary. 
        /// </summary>
        internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";

        /// <summary>
        /// One logger is shared by all adapter instances. Each logging helper checks IsDebugEnabled
        /// before formatting anything, so argument rendering costs nothing when debug output is
        /// off.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(UDMCashDrawer));

        /// <summary>
        /// Lock object guarding creation and release of the UDM device instance.
        /// </summary>
        private readonly object creationLock = new object();

        // The following variables use reference counting. 
        // Therefore no problems should raise if a UDMCashDrawer instance is closed multiple times or no device has been opened yet.

        /// <summary>
        /// Instance of UDMDeviceInstanceFactory, that should be user to create the UDM device instance.
        /// Checking and creating is synchronized. 
        /// </summary>
        IUDMDeviceInstanceFactory udmDeviceInstanceFactory;
        /// <summary>
        /// opened/connected flag.
        /// Checking and creating is synchronized. 
        /// </summary>
        volatile bool connected = false;
        /// <summary> 
        /// Device object where the JavaPOS instance should be connected to 
        /// Checking and creating is synchronized. 
        /// </summary>
        IUDMDeviceInstance udmDevice = null;


        #region Helper Methods

        /// <summary>
        /// Runs before the remote calls. Callers keep it outside their try blocks, so its
        /// PosControlException reaches the application directly instead of passing through
        /// UDMCommon.asPosControlException. The order of the two checks matters: udmDevice is only
        /// dereferenced after connected has been confirmed, and it is null until the first Open.
        /// </summary>
        private void checkConnection()
        {
            if (!connected)
            {
                throw new PosControlException("service object not opened", ErrorCode.Closed);
            }

            // The instance can still exist locally after its link to the UDM server is lost. That
            // case also reports Closed, but with int.MaxValue as the extended error code, which
            // sets it apart from the not-opened case above.
            if (udmDevice.Disconnected)
            {
                throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, int.MaxValue);
            }
        }

        /// <summary>
        /// Logs only the property name on entry; the value is logged separately by
        /// logGetPropertyReturn once the remote call has succeeded.
        /// </summary>
        private void logGetProperty(string propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashDrawer.{0} getter called", propertyName);
            }
        }

        /// <summary>
        /// Returns its input unchanged, so a getter can wrap its result expression in this call and
        /// log the value on the way out without a temporary variable.
        /// </summary>
        private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashDrawer.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
            }

            return returnValue;
        }

        /// <summary>
        /// Setter entry log, written before the connection check. A rejected set therefore still
        /// appears in the log with the value the caller tried to assign.
        /// </summary>
        private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashDrawer.{0} = {1} called", propertyName, UDMCommon.ToString(value));
            }
        }

        /// <summary>
        /// Written only after a successful remote set. A missing "setter returns" line after a
        /// "called" line shows that the set failed.
        /// </summary>
        private void logSetPropertyReturn(string propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashDrawer.{0} setter returns", propertyName);
            }
        }

        /// <summary>
        /// Builds the argument text as each argument's UDMCommon.ToString form followed by a comma.
        /// With no arguments the builder stays empty and the log reads, for example,
        /// "CashDrawer.Close() called".
        /// </summary>
        private void logMethodCall(string methodName, params object[] argumentList)
        {
            if (log.IsDebugEnabled)
            {
                StringBuilder builder = new StringBuilder();
                foreach (object argument in argumentList)
                {
                    builder.Append(String.Format("{0},", UDMCommon.ToString(argument)));
                }
                // Removes only the trailing comma left by the last argument, so for two arguments
                // the text "a,b," becomes "a,b".
                if (builder.Length > 0)
                {
                    builder.Remove(builder.Length - 1, 1);
                }

                log.DebugFormat("CashDrawer.{0}({1}) called", methodName, builder.ToString());
            }
        }

        /// <summary>
        /// Used by void methods, and only after their remote call succeeded.
        /// </summary>
        private void logMethodCallReturn(string methodName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashDrawer.{0}() returns", methodName);
            }
        }

        /// <summary>
        /// Has the same pass-through shape as logGetPropertyReturn. Methods that return a value use
        /// it so the return statement can log and return in one expression.
        /// </summary>
        private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CashDrawer.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
            }

            return returnValue;
        }

        #endregion Helper Methods

        /// <summary>
        /// Event raised when UDM device object signals an event.
        /// </summary>
        public override event Microsoft.PointOfService.DirectIOEventHandler DirectIOEvent
        {
            // MethodImplOptions.Synchronized locks the adapter instance during add and remove.
            // Concurrent subscriptions therefore cannot lose each other's delegate while the
            // combined delegate in directIOEventHandler is replaced.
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
        /// Backing delegate for DirectIOEvent. It stays null until someone subscribes, and
        /// onUDMEvent treats null as having no listener.
        /// </summary>
        private Microsoft.PointOfService.DirectIOEventHandler directIOEventHandler;

        /// <summary>
        /// Event raised when the status of the device changes.
        /// </summary>
        public override event Microsoft.PointOfService.StatusUpdateEventHandler StatusUpdateEvent
        {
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
        /// <summary>
        /// Backing delegate for StatusUpdateEvent. It is read by onUDMEvent in the same way as
        /// directIOEventHandler.
        /// </summary>
        private Microsoft.PointOfService.StatusUpdateEventHandler statusUpdateEventHandler;


        #region "UDM Event Handlers"

        /// <summary>
        /// Event handler OnUDMEvent for the UDMEvent event. 
        /// Event is invoked by UDM server to notify this UDM service object about a new UDM event from the device.  
        /// This handler translatees it to the device appropriate PosEvents.
        /// </summary>
        /// <param name="udmInstance"> A UDM device instance reference, which has sent an event. </param>
        /// <param name="posEventArgs"> A posEventArgs object, which represents appropriate PosEvent. </param>
        void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
        {
            // The handler is attached to udmDevice.UDMEvent in Open and detached in Close or in a
            // failed Open, so it only receives events while the adapter holds an instance.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("UDM event {0} for CashDrawer received", posEventArgs);
            }

            // Dispatches on the runtime type of the arguments: DirectIOEventArgs go to
            // DirectIOEvent and StatusUpdateEventArgs go to StatusUpdateEvent. Anything else is
            // dropped after an optional debug log.
            if (posEventArgs is DirectIOEventArgs)
            {
                // An event that arrives with no subscriber is dropped; nothing is queued for
                // subscribers added later.
                if (this.directIOEventHandler != null)
                {
                    DirectIOEventArgs eventArgs = (DirectIOEventArgs)posEventArgs;
                    // The subscriber runs synchronously on the thread that raised the UDM event,
                    // with the adapter itself as sender.
                    this.directIOEventHandler(this, eventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("DirectIO event with event number {0} has been fired", eventArgs.EventNumber);
                    }
                }
            }
            else if (posEventArgs is StatusUpdateEventArgs)
            {
                if (this.statusUpdateEventHandler != null)
                {
                    StatusUpdateEventArgs eventArgs = (StatusUpdateEventArgs)posEventArgs;
                    this.statusUpdateEventHandler(this, eventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("StatusUpdate event with status {0} has been fired", eventArgs.Status);
                    }
                }
            }
            else if (log.IsDebugEnabled)
            {
                // Other event types are only logged, and only at debug level, so without debug
                // output they leave no trace.
                log.DebugFormat("Unknown event received: {0}", posEventArgs);
            }
        }
        #endregion

        #region "Device Common Properties"

        /// <summary>Returns whether the device can check whether the firmware version numbers stored on the device are newer than the ones in the file.</summary>
        public override bool CapCompareFirmwareVersion
        {
            // Most getters below follow this same sequence. They log the call and run
            // checkConnection, then send a parameterless call named after the JavaPOS getter.
            // UDMCommon.checkForError inspects the answer, which is then cast to IUDMCallAnswer to
            // read a typed return value.
            get
            {
                logGetProperty("CapCompareFirmwareVersion"); // logger
                // Placed before the try, so a not-opened or disconnected adapter throws its own
                // PosControlException unchanged.
                checkConnection();

                try
                {
                    // The call is sent, and its answer awaited, on the caller's thread. The method
                    // name string is the only link to the remote getter; nothing here checks it.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));
                    // Inspects the answer before the next line treats it as an IUDMCallAnswer.
                    UDMCommon.checkForError("CapCompareFirmwareVersion", answer);

                    return logGetPropertyReturn("CapCompareFirmwareVersion", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    // Any failure inside the try is converted by UDMCommon.asPosControlException
                    // before it leaves the property. This includes failures raised by
                    // checkForError, the cast or the typed read.
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>Returns the types of power reporting in JavaPOS.</summary>
        public override PowerReporting CapPowerReporting
        {
            get
            {
                logGetProperty("CapPowerReporting"); // logger
                checkConnection();

                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapPowerReporting"));
                    UDMCommon.checkForError("CapPowerReporting", answer);

                    // The power reporting type arrives as an int and is cast directly to the
                    // PowerReporting enum, so the numeric values on both sides have to agree.
                    return logGetPropertyReturn("CapPowerReporting", (PowerReporting)((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>Returns whether the device can provide the individual statistics that appear in the string returned by RetrieveStatistics.</summary>
        public override bool CapStatisticsReporting
        {
            get
            {
                logGetProperty("CapStatisticsReporting"); // logger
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

        /// <summary>Returns whether the drawer can report its open/closed status.</summary>
        public override bool CapStatus
        {
            get
            {
                logGetProperty("CapStatus"); // logger
                checkConnection();

                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapStatus"));
                    UDMCommon.checkForError("CapStatus", answer);

                    return logGetPropertyReturn("CapStatus", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>Returns whether the device can be tested for multiple drawers with a single cable.</summary>
        public override bool CapStatusMultiDrawerDetect
        {
            get
            {
                logGetProperty("CapStatusMultiDrawerDetect"); // logger
                checkConnection();

                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapStatusMultiDrawerDetect"));
                    UDMCommon.checkForError("CapStatusMultiDrawerDetect", answer);

                    return logGetPropertyReturn("CapStatusMultiDrawerDetect", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>Returns whether the device can upate its firmware under the control of the Control.</summary>
        public override bool CapUpdateFirmware
        {
            get
            {
                logGetProperty("CapUpdateFirmware"); // logger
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

        /// <summary>Returns whether the device can update its statistics.</summary>
        public override bool CapUpdateStatistics
        {
            get
            {
                logGetProperty("CapUpdateStatistics"); // logger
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

        /// <summary>Returns result of last requested health check.</summary>
        public override string CheckHealthText
        {
            get
            {
                logGetProperty("CheckHealthText"); // logger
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

        /// <summary>Returns whether the device has been claimed.</summary>
        public override bool Claimed
        {
            get
            {
                logGetProperty("Claimed"); // logger
                checkConnection();

                try
                {
                    // Claim status is not tracked locally; each read asks the remote service
                    // again.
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

        /// <summary>Returns textual string description of the JavaPOS service device.</summary>
        public override string ServiceObjectDescription
        {
            get
            {
                logGetProperty("ServiceObjectDescription"); // logger
                checkConnection();

                try
                {
                    // ServiceObjectDescription maps to the remote "getDeviceServiceDescription".
                    // The names differ between the two APIs, so the mapping has to be read here
                    // rather than derived from the property name.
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

        /// <summary>Returns version of the JavaPOS service device.</summary>
        public override Version ServiceObjectVersion
        {
            get
            {
                logGetProperty("ServiceObjectVersion"); // logger
                checkConnection();

                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceServiceVersion"));
                    UDMCommon.checkForError("ServiceObjectVersion", answer);

                    // The remote version arrives as a single int that packs major, minor and build
                    // into groups of three decimal digits.
                    int jposVersionMaskAsInt = ((IUDMCallAnswer)answer).ReturnValue<int>();
                    // Division and modulo split the packed value. For 1012003, major is 1012003 /
                    // 1000000 = 1, minor is (1012003 % 1000000) / 1000 = 12 and build is 1012003 %
                    // 1000 = 3, giving version 1.12.3.
                    return logGetPropertyReturn("ServiceObjectVersion",
                        new Version(jposVersionMaskAsInt / 1000000, (jposVersionMaskAsInt % 1000000) / 1000, jposVersionMaskAsInt % 1000));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>Returns whether the drawer is open.</summary>
        public override bool DrawerOpened
        {
            get
            {
                logGetProperty("DrawerOpened"); // logger
                checkConnection();

                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getDrawerOpened"));
                    UDMCommon.checkForError("DrawerOpened", answer);

                    return logGetPropertyReturn("DrawerOpened", ((IUDMCallAnswer)answer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>Returns a textual description of the physical device.</summary>
        public override string DeviceDescription
        {
            get
            {
                logGetProperty("DeviceDescription"); // logger
                checkConnection();

                try
                {
                    // DeviceDescription and DeviceName describe the physical device, through
                    // "getPhysicalDeviceDescription" and "getPhysicalDeviceName" respectively.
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

        /// <summary>Returns the device name.</summary>
        public override string DeviceName
        {
            get
            {
                logGetProperty("DeviceName"); // logger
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

        /// <summary>Returns the current power state of the device.</summary>
        public override PowerState PowerState
        {
            get
            {
                logGetProperty("PowerState"); // logger
                checkConnection();

                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerState"));
                    UDMCommon.checkForError("PowerState", answer);

                    // As with CapPowerReporting, the int from the server is cast straight to
                    // PowerState.
                    return logGetPropertyReturn("PowerState", (PowerState)((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>Returns the state of the device.</summary>
        public override ControlState State
        {
            get
            {
                logGetProperty("State"); // logger

                // Unlike the other getters, State does not throw when the adapter is unusable.
                // Without an opened instance it reports Closed without any remote call.
                if (!connected)
                {
                    return ControlState.Closed;
                }

                // A lost server link is reported as Idle from the local flag alone, again without
                // contacting the server.
                if (udmDevice.Disconnected)
                {
                    return ControlState.Idle;
                }

                // Both conditions this method tests were just checked above, so at this point it
                // only repeats them.
                checkConnection();

                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getState"));
                    UDMCommon.checkForError("State", answer);

                    // The early returns above skip the return logging; only the remote path logs
                    // its result.
                    return logGetPropertyReturn("State", (ControlState)((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>Flag whether device is enabled or disabled.</summary>
        public override bool DeviceEnabled
        {
            get
            {
                logGetProperty("DeviceEnabled"); // logger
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
                logSetProperty("DeviceEnabled", value); // logger
                checkConnection();

                try
                {
                    // Setters follow the getter pattern but send the new value with withArgument
                    // and read nothing back from a successful answer.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setDeviceEnabled").withArgument(value));
                    UDMCommon.checkForError("DeviceEnabled", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }

                logSetPropertyReturn("DeviceEnabled"); // logger
            }
        }

        /// <summary>Enables or disables the freezing of events.</summary>
        public override bool FreezeEvents
        {
            get
            {
                logGetProperty("FreezeEvents"); // logger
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
                logSetProperty("FreezeEvents", value); // logger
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

                logSetPropertyReturn("FreezeEvents"); // logger
            }
        }

        /// <summary>Returns and sets the type of power notification selection made by the application.</summary>
        public override PowerNotification PowerNotify
        {
            get
            {
                logGetProperty("PowerNotify"); // logger
                checkConnection();

                try
                {
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerNotify"));
                    UDMCommon.checkForError("PowerNotify", answer);

                    return logGetPropertyReturn("PowerNotify", (PowerNotification)((IUDMCallAnswer)answer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("PowerNotify", value); // logger
                checkConnection();

                try
                {
                    // The enum is sent as its int value, the reverse of the cast in the getter.
                    IUDMAnswer answer = udmDevice.call(udmDevice.method("setPowerNotify").withArgument((int)value));
                    UDMCommon.checkForError("PowerNotify", answer);
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }

                logSetPropertyReturn("PowerNotify"); // logger
            }
        }

        #endregion "Device Common Properties"

        #region "Device Common Methods"

        /// <summary>Performs a specific health check on the device.</summary>
        public override string CheckHealth(HealthCheckLevel level)
        {
            logMethodCall("CheckHealth"); // logger
            checkConnection();

            try
            {
                // The level enum is sent as an int. The answer is checked for errors, but its
                // return value is not used.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("checkHealth").withArgument((int)level));
                UDMCommon.checkForError("CheckHealth", answer);

                // The result comes from the CheckHealthText property, which makes a second remote
                // call with its own connection check and logging. CheckHealth therefore costs two
                // round trips, and a failure in the second one is converted again by the catch
                // below.
                return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>Claims the logical device for one device object instance.</summary>
        /// <param name="timeout">Specifies the amount of time, in milliseconds, to attempt to claim the device. The following values may be used:
        /// 0 - If the exclusive-use parameter is not available when the claimed method is called, return immediately. 
        /// -1 - Block until the exclusive-use parameter is available. </param>
        public override void Claim(int timeout)
        {
            logMethodCall("Claim", timeout); // logger
            // Arguments go through UDMCommon.checkParams before the connection check, so any error
            // it raises is reported ahead of a Closed error.
            UDMCommon.checkParams(timeout);
            checkConnection();

            try
            {
                // The timeout is forwarded unchanged, and the caller's thread waits in this call
                // until the remote claim answers.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("claim").withArgument(timeout));
                UDMCommon.checkForError("Claim", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }

            logMethodCallReturn("Claim"); // logger
        }

        /// <summary>Closes the device that was opened with the open method.</summary>
        public override void Close()
        {
            logMethodCall("Close"); // logger

            try
            {
                // Close splits into a remote part inside the try and local cleanup in the finally,
                // so the instance is released even when the remote close fails.
                if (connected)
                {
                    // With the server link lost there is nothing to close remotely, so the call is
                    // skipped and only the local cleanup follows.
                    if (!udmDevice.Disconnected)
                    {
                        IUDMAnswer answer = udmDevice.call(udmDevice.method("close"));
                        UDMCommon.checkForError("Close", answer);
                    }
                }
                else
                {
                    // Closing an adapter that is not open raises Closed. The finally block then
                    // finds connected false and does nothing, so a repeated Close only produces
                    // this exception.
                    throw new PosControlException("service object not opened", ErrorCode.Closed);
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            finally
            {
                // Cleanup takes creationLock, so it cannot interleave with the instance creation
                // in Open.
                lock (creationLock)
                {
                    // Rechecked under the lock, so two concurrent Close calls release the instance
                    // only once.
                    if (connected)
                    {
                        // Unhooking before release stops onUDMEvent from being called for an
                        // instance this adapter has handed back.
                        udmDevice.UDMEvent -= onUDMEvent;

                        // Returns the instance through the same factory that created it in Open.
                        udmDeviceInstanceFactory.releaseInstance(udmDevice);
                        // Cleared last, after the instance has been handed back. From here
                        // checkConnection and State treat the adapter as closed.
                        connected = false;
                    }
                }
            }

            logMethodCallReturn("Close"); // logger
        }

        /// <summary>Determines if the firmware version in the device is newer than the one in the designated file.</summary>
        /// <param name="firmwareFileName">The fully qualified path and name of the file containing the firmware to check against.</param>
        public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
        {
            logMethodCall("CompareFirmwareVersion", firmwareFileName); // logger
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();

            try
            {
                // The second argument is a one-element int array passed in the position of the
                // JavaPOS output parameter, in which the comparison result comes back.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new int[1]));
                UDMCommon.checkForError("CompareFirmwareVersion", answer);

                IUDMCallAnswer callAnswer = (IUDMCallAnswer)answer;
                // Guards the read below. An answer without return arguments becomes a Failure
                // error, which is logged before it is thrown.
                if (callAnswer.ReturnArgumentsCount < 1)
                {
                    string error = "the answer received from UDM server has less than 1 return argument";
                    log.Error("CompareFirmwareResult: " + error);
                    throw new PosControlException(error, ErrorCode.Failure);
                }

                // The first element of the returned int array is cast to CompareFirmwareResult, so
                // the enum's numeric values must match the remote result codes.
                return logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult)callAnswer.ReturnValue<int[]>()[0]);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>This method is used to directly control a device or device service.</summary>
        /// <param name="command">The command number.</param>
        /// <param name="data">A single integer  in/out parameter, dependant on the command.</param>
        /// <param name="obj">An object in/out parameter dependent on the command.
        /// Supported object types as input parameters are string and array of strings.
        /// Supported object types as return parameters are string and array of strings.</param>
        public override DirectIOData DirectIO(int command, int data, object obj)
        {
            logMethodCall("DirectIO", data, obj); // logger
            int[] udmData;
            object udmObject;
            // convertDirectIOArguments turns the .NET data and obj into an int array and an
            // object, and the branches below accept only a string or a string array as that
            // object. It runs before checkConnection, so argument problems are reported first.
            UDMCommon.convertDirectIOArguments(data, obj, out udmData, out udmObject);
            checkConnection();

            try
            {
                IUDMAnswer answer;
                // Each branch passes the object with its concrete type, after the command and the
                // data array.
                if (udmObject is string)
                {
                    answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(udmData).withArgument((string)udmObject));
                }
                else if (udmObject is string[])
                {
                    answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(udmData).withArgument((string[])udmObject));
                }
                else
                {
                    // Reached only if convertDirectIOArguments yields some other type. The
                    // exception is caught just below and goes through asPosControlException like
                    // any other failure.
                    throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);
                }

                UDMCommon.checkForError("DirectIO", answer);

                IUDMCallAnswer callAnswer = (IUDMCallAnswer)answer;
                // The number of return arguments selects the result shape. Two means the int array
                // at index 1 and a string array at index 2 both came back; one means only the int
                // array did.
                if (callAnswer.ReturnArgumentsCount == 2)
                {
                    return logMethodCallReturnWithValue("DirectIO",
                        UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1), callAnswer.ReturnArgument<string[]>(2)));
                }
                else if (callAnswer.ReturnArgumentsCount == 1)
                {
                    return logMethodCallReturnWithValue("DirectIO",
                        UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1)));
                }
                else
                {
                    // Any other count, including zero, is logged and raised as Failure.
                    string error = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
                    log.Error("DirectIO: " + error);
                    throw new PosControlException(error, ErrorCode.Failure);
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>This method enables an application to establish a connection to a Service Object specified logical name or device name.</summary>
        public override void Open()
        {
            logMethodCall("Open"); // logger

            try
            {
                // Only the local instance setup is locked. The remote open below runs outside
                // creationLock, so the lock is not held during that round trip.
                lock (creationLock)
                {
                    // An instance whose server link is lost does not block reopening; only a live
                    // connection is rejected with Illegal.
                    if (connected && !udmDevice.Disconnected)
                    {
                        // a device is already opened
                        throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
                    }

                    // A new factory is created on each Open and stored in
                    // udmDeviceInstanceFactory. Close and the failure path below release the
                    // instance through this stored factory.
                    udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    // The factory is asked for the "CashDrawer" category. A null result means it
                    // could not supply an instance, which is reported as NoService.
                    udmDevice = udmDeviceInstanceFactory.createInstance("CashDrawer");
                    if (udmDevice == null)
                    {
                        string error = "UDM device instance for category 'CashDrawer' could not be created";
                        log.Error(error);
                        throw new PosControlException(error, ErrorCode.NoService);
                    }

                    // The event handler is attached before connected is set, so events can be
                    // delivered as soon as the adapter counts as open.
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
                // Reads JAVA_OPENNAME_CONF_PROPERTY from this service object's configuration. The
                // value is the name the remote side is asked to open.
                string jposName = base.GetConfigurationProperty(UDMCashDrawer.JAVA_OPENNAME_CONF_PROPERTY);

                IUDMAnswer answer = udmDevice.call(udmDevice.method("open").withArgument(jposName));
                UDMCommon.checkForError("Open", answer);
            }
            catch (Exception e)
            {
                // If the remote open fails, the instance is unhooked and released and connected is
                // reset. The adapter is then closed again and a later Open starts from scratch.
                if (connected && udmDeviceInstanceFactory != null && udmDevice != null)
                {
                    udmDevice.UDMEvent -= onUDMEvent;
                    udmDeviceInstanceFactory.releaseInstance(udmDevice);
                    connected = false;
                }

                throw UDMCommon.asPosControlException(e);
            }

            logMethodCallReturn("Open"); // logger
        }

        /// <summary>Opens the cash drawer.</summary>
        public override void OpenDrawer()
        {
            logMethodCall("OpenDrawer"); // logger
            // There are no arguments to validate, but checkParams is still called before the
            // connection check, as in the other methods.
            UDMCommon.checkParams();
            checkConnection();

            try
            {
                // Only the open request is sent. Whether the drawer then reports open has to be
                // read separately through DrawerOpened.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("openDrawer"));
                UDMCommon.checkForError("OpenDrawer", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }

            logMethodCallReturn("OpenDrawer"); // logger
        }

        /// <summary>Releases the logical device for other logical device instances.</summary>
        public override void Release()
        {
            logMethodCall("Release"); // logger
            UDMCommon.checkParams();
            checkConnection();

            try
            {
                // Mirrors Claim, giving up exclusive use on the remote side.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("release"));
                UDMCommon.checkForError("Release", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }

            logMethodCallReturn("Release"); // logger
        }

        /// <summary>Resets the specified statistic to zero or whatever indicates reset for the device that is represented by the receiving object. </summary>
        public override void ResetStatistic(string statistic)
        {
            UDMCommon.checkParams(statistic);
            checkConnection();

            try
            {
                // The single-name reset uses the same remote "resetStatistics" call as the plural
                // forms, with the name as the whole argument string. The statistics methods write
                // no debug log.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic));
                UDMCommon.checkForError("ResetStatistic", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>Resets the specified retrievable statistic(s) to zero or whatever indicates reset for the device that is represented by the receiving object. </summary>
        public override void ResetStatistics(string[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();

            try
            {
                // Names are joined with commas into one argument, so {"A","B"} becomes "A,B".
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("ResetStatistics", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>Resets the specified category of the retrievable statistics to zero or whatever indicates reset for the device that is represented by the receiving object. </summary>
        public override void ResetStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            string statisticsCommand;
            // Categories map to name prefixes: All to the empty string, Manufacturer to "M_" and
            // Upos to "U_". Any other value is rejected with Illegal before the connection is
            // checked.
            switch (statistics)
            {
                case StatisticCategories.All:
                    statisticsCommand = String.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    statisticsCommand = "M_";
                    break;
                case StatisticCategories.Upos:
                    statisticsCommand = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            checkConnection();

            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(statisticsCommand));
                UDMCommon.checkForError("ResetStatistics", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }


        /// <summary>Resets all retrievable statistics to zero or whatever indicates reset for the device that is represented by the receiving object. </summary>
        public override void ResetStatistics()
        {
            checkConnection();

            try
            {
                // The empty string is the same request that
                // ResetStatistics(StatisticCategories.All) sends.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Empty));
                UDMCommon.checkForError("ResetStatistics", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>Retrieves the specified  statistic.</summary>
        public override string RetrieveStatistic(string statistic)
        {
            UDMCommon.checkParams(statistic);
            checkConnection();

            try
            {
                // Like the reset methods, each retrieval overload uses the one remote call
                // "retrieveStatistics". The result is returned as a string without parsing and
                // without return logging.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
                UDMCommon.checkForError("RetrieveStatistic", answer);

                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>Retrieves the specified statistic(s).</summary>
        public override string RetrieveStatistics(string[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();

            try
            {
                // Names are joined with commas, as in ResetStatistics(string[]).
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("RetrieveStatistics", answer);

                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>Retrieves the specified category of statistics.</summary>
        public override string RetrieveStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);
            string statisticsCommand;
            // Uses the same category-to-prefix mapping as ResetStatistics(StatisticCategories).
            switch (statistics)
            {
                case StatisticCategories.All:
                    statisticsCommand = String.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    statisticsCommand = "M_";
                    break;
                case StatisticCategories.Upos:
                    statisticsCommand = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            checkConnection();

            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statisticsCommand));
                UDMCommon.checkForError("RetrieveStatistics", answer);

                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>Retrieves the all statistics.</summary>
        public override string RetrieveStatistics()
        {
            checkConnection();

            try
            {
                // An empty selection, the same request as
                // RetrieveStatistics(StatisticCategories.All).
                IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Empty));
                UDMCommon.checkForError("RetrieveStatistics", answer);

                return ((IUDMCallAnswer)answer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>Updates the firmware in the device.</summary>
        /// <param name="firmwareFileName">The fully qualified path and name of the file containing the firmware to be updated to.</param>
        public override void UpdateFirmware(string firmwareFileName)
        {
            logMethodCall("UpdateFirmware", firmwareFileName); // logger
            UDMCommon.checkParams(firmwareFileName);
            checkConnection();

            try
            {
                // The file name is forwarded as is, and the answer is only checked for errors.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateFirmware").withArgument(firmwareFileName));
                UDMCommon.checkForError("UpdateFirmware", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }

            logMethodCallReturn("UpdateFirmware"); // logger
        }

        /// <summary>updates specified statistics.</summary>
        public override void UpdateStatistic(string name, object value)
        {
            UDMCommon.checkParams(name, value);
            checkConnection();

            try
            {
                // Sent as one "name=value" string built with value.ToString(), so name "X" with
                // value 5 gives the argument "X=5".
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics")
                    .withArgument(name + "=" + value.ToString()));
                UDMCommon.checkForError("UpdateStatistic", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>Updates the  statistic(s) that match the specified Category with the specified value.</summary>
        public override void UpdateStatistics(StatisticCategories statistics, object value)
        {
            UDMCommon.checkParams(statistics, value);
            string updateConstraints;
            // The category becomes a prefix ending in "=": "=" for All, "M_=" for Manufacturer and
            // "U_=" for Upos.
            switch (statistics)
            {
                case StatisticCategories.All:
                    updateConstraints = "=";
                    break;
                case StatisticCategories.Manufacturer:
                    updateConstraints = "M_=";
                    break;
                case StatisticCategories.Upos:
                    updateConstraints = "U_=";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            // A null value is rejected here, because ToString is called on it on the next line.
            if (value == null)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // Upos with value 0 gives "U_=0", and All with value 0 gives "=0".
            updateConstraints += value.ToString();
            checkConnection();

            try
            {
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics")
                    .withArgument(updateConstraints));
                UDMCommon.checkForError("UpdateStatistics", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }


        /// <summary>Updates the retrievable statistic(s) as specified in the array parameter   with the given values.</summary>
        public override void UpdateStatistics(Statistic[] statistics)
        {
            UDMCommon.checkParams(statistics);
            // An empty array is rejected before any string is built.
            if (statistics.Length == 0)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            string[] updateConstraints = new string[statistics.Length];
            int index = 0;

            foreach (Statistic statistic in statistics)
            {
                // Each entry needs a name and a value. One bad entry fails the whole call before
                // anything is sent.
                if ((statistic == null) || (statistic.Name == null) || (statistic.Value == null))
                {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }

                // Entries become "name=value" strings in array order.
                updateConstraints[index++] = statistic.Name + "=" + statistic.Value.ToString();
            }
            checkConnection();

            try
            {
                // The entries are joined with commas into one argument, so {A=1, B=2} goes out as
                // "A=1,B=2".
                IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics")
                    .withArgument(String.Join(",", updateConstraints)));
                UDMCommon.checkForError("UpdateStatistics", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }
        #endregion "Device Common Methods"

        #region "Cash Drawer Specific Methods"

        /// <summary>Waits for the drawer to become closed, with beeping.</summary>
        public override void WaitForDrawerClose(int beepTimeout, int beepFrequency, int beepDuration, int beepDelay)
        {
            logMethodCall("WaitForDrawerClose", beepTimeout, beepFrequency, beepDuration, beepDelay); // logger  
            // All four beep settings are validated together before the connection check.
            UDMCommon.checkParams(beepTimeout, beepFrequency, beepDuration, beepDelay);
            checkConnection();

            try
            {
                // Arguments are sent in the order timeout, frequency, duration, delay. The
                // caller's thread stays in this call until the remote answer arrives.
                IUDMAnswer answer = udmDevice.call(udmDevice.method("waitForDrawerClose")
                    .withArgument(beepTimeout)
                    .withArgument(beepFrequency)
                    .withArgument(beepDuration)
                    .withArgument(beepDelay));
                UDMCommon.checkForError("WaitForDrawerClose", answer);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }

            logMethodCallReturn("WaitForDrawerClose"); // logger
        }

        #endregion "Cash Drawer Specific Methods"
    }
}
