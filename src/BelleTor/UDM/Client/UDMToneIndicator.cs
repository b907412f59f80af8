/*
 * Forwards a POS for .NET ToneIndicator service object to a remote device reached through UDM.
 * Property reads and writes and method calls are each sent as a named remote call built with
 * udmDevice.method(...).withArgument(...) and sent with udmDevice.call, and the answer goes to
 * UDMCommon.checkForError. Failures inside the call are rethrown through
 * UDMCommon.asPosControlException. Open must succeed first: it creates the device instance from a
 * new factory, subscribes onUDMEvent, sets the shared connected flag, and then sends the remote
 * open with the configured JavaPOS open name. Apart from Open, Close and State, the remote-backed
 * members call checkConnection before sending, so they fail with ErrorCode.Closed until Open
 * succeeds and again after Close. Remote events come back through onUDMEvent, which chooses the
 * handler by argument type; handlers are registered through the overridden event accessors.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using log4net;
using Microsoft.PointOfService;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    /// <summary>
    /// Registers the class with POS for .NET as a ToneIndicator service object named
    /// ToneIndicatorUDMAdapter, which is the name applications use to find and create it; the last
    /// two numbers are the version values the attribute carries.
    /// </summary>
    [ServiceObject(DeviceType.ToneIndicator, "ToneIndicatorUDMAdapter", 
        "Generic adapter class for ToneIndicator category for accessing JavaPOS ToneIndicator device service via UDM", 1, 12)]
    public class UDMToneIndicator : ToneIndicator
    {
        /// <summary>
        /// One logger is shared by all instances. Every logging helper below checks IsDebugEnabled
        /// before formatting anything, so the values are not converted to text when debug output is
        /// off.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(UDMToneIndicator));

        /// <summary>
        /// Makes Open's creation of the device instance and Close's release of it run one at a
        /// time. This keeps connected, udmDevice and udmDeviceInstanceFactory changing together
        /// even when Open and Close are called from different threads.
        /// </summary>
        private readonly object creationLock = new object();
        /// <summary>
        /// Key of the configuration property that Open reads with GetConfigurationProperty; its
        /// value becomes the only argument of the remote open call.
        /// </summary>
        internal const String JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";
        /// <summary>
        /// A new ConfigurableUDMInstanceDeviceFactory is created on each Open. Close and the
        /// failure path of Open return the instance through this same factory, so the field must
        /// not be replaced between creating an instance and releasing it.
        /// </summary>
        private IUDMDeviceInstanceFactory udmDeviceInstanceFactory = null;
        /// <summary>
        /// Set true in Open only after a non-null instance exists and is subscribed, and set false
        /// when the instance is released. Writes happen under creationLock, but checkConnection,
        /// State, Open and Close read it without the lock, so volatile makes each read see the
        /// latest write.
        /// </summary>
        private volatile bool connected = false;
        /// <summary>
        /// Null until the first Open. Close does not clear it, so after Close it still refers to
        /// the released instance; code must test connected before relying on it.
        /// </summary>
        private IUDMDeviceInstance udmDevice = null;

        /// <summary>
        /// Runs before each remote call and throws when the call cannot be made. If nothing is open
        /// it throws ErrorCode.Closed. If the instance has lost its UDM server link it also throws
        /// ErrorCode.Closed, but with Int32.MaxValue as the extended code, so callers can tell the
        /// two cases apart. The connected test must come first because udmDevice is null before the
        /// first Open.
        /// </summary>
        private void checkConnection()
        {
            if (!connected)
            {
                throw new PosControlException("service object not opened",
                                              ErrorCode.Closed);
            }
            else if (udmDevice.Disconnected)
            {
                throw new PosControlException("service object disconnected from UDM server",
                                              ErrorCode.Closed, Int32.MaxValue);
            }
        }

        /// <summary>
        /// Logs entry to a property getter. It is paired with logGetPropertyReturn on success; when
        /// the getter throws, only this entry line is logged.
        /// </summary>
        private void logGetProperty(String propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("ToneIndicator.{0} getter called", propertyName);
            }
        }

        /// <summary>
        /// Logs the value and then returns it unchanged. Because of this, getters can wrap their
        /// return expression in the call and need no temporary variable.
        /// </summary>
        private PropertyType logGetPropertyReturn<PropertyType>(String propertyName, PropertyType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("ToneIndicator.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
            }

            return returnValue;
        }

        /// <summary>
        /// Runs before the connection check, so an attempt to set a property is logged even when it
        /// then fails because the object is closed.
        /// </summary>
        private void logSetProperty<PropertyType>(String propertyName, PropertyType value)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("ToneIndicator.{0} = {1} called", propertyName, UDMCommon.ToString(value));
            }
        }

        /// <summary>
        /// Reached only after the remote setter succeeded; a thrown exception skips this line, so a
        /// missing return line in the log marks a failed set.
        /// </summary>
        private void logSetPropertyReturn(String propertyName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("ToneIndicator.{0} setter returns", propertyName);
            }
        }

        /// <summary>
        /// Builds the argument text for the debug line. Each argument is formatted by
        /// UDMCommon.ToString and followed by a comma, and the final comma is then trimmed.
        /// </summary>
        private void logMethodCall(String methodName, params Object[] argumentList)
        {
            if (log.IsDebugEnabled)
            {
                StringBuilder argumentListStr = new StringBuilder();
                foreach (Object argument in argumentList)
                {
                    argumentListStr.Append(String.Format("{0},", UDMCommon.ToString(argument)));
                }
                // Trims the trailing comma. For Sound(3, 500) the builder holds "3,500," and
                // becomes "3,500", giving the line Sound(3,500) called. With no arguments the
                // builder is empty and nothing is removed.
                if (argumentListStr.Length > 0)
                {
                    argumentListStr.Remove(argumentListStr.Length - 1, 1);
                }

                log.DebugFormat("ToneIndicator.{0}({1}) called", methodName, argumentListStr.ToString());
            }
        }

        /// <summary>
        /// Return log for methods that give no value; like the setter variant, it is only reached
        /// when the remote call succeeded.
        /// </summary>
        private void logMethodCallReturn(String methodName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("ToneIndicator.{0}() returns", methodName);
            }
        }

        /// <summary>
        /// Returns its argument after logging it, so value-returning methods can wrap their return
        /// expression in one call.
        /// </summary>
        private ReturnType logMethodCallReturnWithValue<ReturnType>(String methodName, ReturnType returnValue)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("ToneIndicator.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
            }

            return returnValue;
        }

        /// <summary>
        /// Capabilities are not cached. Each read checks the connection and asks the remote
        /// getCapCompareFirmwareVersion again, so reading any capability on a closed or
        /// disconnected object throws instead of returning an old value.
        /// </summary>
        public override bool CapCompareFirmwareVersion
        {
            get
            {
                logGetProperty("CapCompareFirmwareVersion");

                checkConnection();
                try
                {
                    // The sequence every getter repeats: build a call to the remote getter by
                    // name, send it, let checkForError raise an error on a failed answer, then
                    // read the typed return value from the answer cast to IUDMCallAnswer.
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));
                    UDMCommon.checkForError("CapCompareFirmwareVersion", method_answer);
                    return logGetPropertyReturn("CapCompareFirmwareVersion", (method_answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    // Exceptions raised inside the try, including those from checkForError, are
                    // converted by UDMCommon.asPosControlException before being rethrown.
                    // checkConnection runs outside the try, so its exception reaches the caller
                    // directly.
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Fetched from the remote getCapPitch on every read, in the same way as the other
        /// capabilities.
        /// </summary>
        public override bool CapPitch
        {
            get
            {
                logGetProperty("CapPitch");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getCapPitch"));
                    UDMCommon.checkForError("CapPitch", method_answer);
                    return logGetPropertyReturn("CapPitch", (method_answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The remote side sends PowerReporting as an int, and the cast to the enum does no range
        /// check; an undefined number gives an enum value with no name rather than an error.
        /// </summary>
        public override PowerReporting CapPowerReporting
        {
            get
            {
                logGetProperty("CapPowerReporting");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getCapPowerReporting"));
                    UDMCommon.checkForError("CapPowerReporting", method_answer);
                    return logGetPropertyReturn("CapPowerReporting", (PowerReporting) (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Fetched from the remote getCapStatisticsReporting on every access; the statistics
        /// methods further down do not consult this property before sending their calls.
        /// </summary>
        public override bool CapStatisticsReporting
        {
            get
            {
                logGetProperty("CapStatisticsReporting");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getCapStatisticsReporting"));
                    UDMCommon.checkForError("CapStatisticsReporting", method_answer);
                    return logGetPropertyReturn("CapStatisticsReporting", (method_answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Fetched from the remote getCapUpdateFirmware; UpdateFirmware does not read it before
        /// calling the remote updateFirmware.
        /// </summary>
        public override bool CapUpdateFirmware
        {
            get
            {
                logGetProperty("CapUpdateFirmware");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getCapUpdateFirmware"));
                    UDMCommon.checkForError("CapUpdateFirmware", method_answer);
                    return logGetPropertyReturn("CapUpdateFirmware", (method_answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Fetched from the remote getCapUpdateStatistics; the UpdateStatistic overloads do not
        /// read it before sending their calls.
        /// </summary>
        public override bool CapUpdateStatistics
        {
            get
            {
                logGetProperty("CapUpdateStatistics");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getCapUpdateStatistics"));
                    UDMCommon.checkForError("CapUpdateStatistics", method_answer);
                    return logGetPropertyReturn("CapUpdateStatistics", (method_answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Fetched from the remote getCapVolume; the Tone1Volume and Tone2Volume setters do not
        /// read it before forwarding a value.
        /// </summary>
        public override bool CapVolume
        {
            get
            {
                logGetProperty("CapVolume");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getCapVolume"));
                    UDMCommon.checkForError("CapVolume", method_answer);
                    return logGetPropertyReturn("CapVolume", (method_answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Text of the latest health check as held by the remote device. CheckHealth reads this
        /// property after its remote checkHealth call to build its own result.
        /// </summary>
        public override string CheckHealthText
        {
            get
            {
                logGetProperty("CheckHealthText");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getCheckHealthText"));
                    UDMCommon.checkForError("CheckHealthText", method_answer);
                    return logGetPropertyReturn("CheckHealthText", (method_answer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reports the claim state held by the remote device; Claim and Release change that state
        /// only through their remote calls, and nothing here tracks it locally.
        /// </summary>
        public override bool Claimed
        {
            get
            {
                logGetProperty("Claimed");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getClaimed"));
                    UDMCommon.checkForError("Claimed", method_answer);
                    return logGetPropertyReturn("Claimed", (method_answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Maps to the remote getDeviceServiceDescription, so the text comes from the remote device
        /// service, not from the description in this class's ServiceObject attribute.
        /// </summary>
        public override string ServiceObjectDescription
        {
            get
            {
                logGetProperty("ServiceObjectDescription");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getDeviceServiceDescription"));
                    UDMCommon.checkForError("ServiceObjectDescription", method_answer);
                    return logGetPropertyReturn("ServiceObjectDescription", (method_answer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// The remote side packs the version into one integer as major*1000000 + minor*1000 +
        /// build. It is unpacked with integer division and remainder, so minor and build each have
        /// three decimal digits.
        /// </summary>
        public override Version ServiceObjectVersion
        {
            get
            {
                logGetProperty("ServiceObjectVersion");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getDeviceServiceVersion"));
                    UDMCommon.checkForError("ServiceObjectVersion", method_answer);
                    int version_code = (method_answer as IUDMCallAnswer).ReturnValue<int>();
                    // Worked example for 1014002: 1014002 / 1000000 = 1; (1014002 % 1000000) /
                    // 1000 = 14002 / 1000 = 14; 1014002 % 1000 = 2. The result is Version 1.14.2.
                    return logGetPropertyReturn("ServiceObjectVersion", new Version(version_code / 1000000,
                                                                                   (version_code % 1000000) / 1000,
                                                                                   version_code % 1000));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Maps to the remote getOutputID. The int is returned exactly as the remote side reports
        /// it, with no local tracking of outputs.
        /// </summary>
        public override int OutputId
        {
            get
            {
                logGetProperty("OutputId");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getOutputID"));
                    UDMCommon.checkForError("OutputId", method_answer);
                    return logGetPropertyReturn("OutputId", (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Maps to the remote getPhysicalDeviceDescription; the text describes the device behind
        /// the UDM server.
        /// </summary>
        public override string DeviceDescription
        {
            get
            {
                logGetProperty("DeviceDescription");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getPhysicalDeviceDescription"));
                    UDMCommon.checkForError("DeviceDescription", method_answer);
                    return logGetPropertyReturn("DeviceDescription", (method_answer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Maps to the remote getPhysicalDeviceName; like the other getters it throws rather than
        /// returning a default when the object is closed.
        /// </summary>
        public override string DeviceName
        {
            get
            {
                logGetProperty("DeviceName");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getPhysicalDeviceName"));
                    UDMCommon.checkForError("DeviceName", method_answer);
                    return logGetPropertyReturn("DeviceName", (method_answer as IUDMCallAnswer).ReturnValue<string>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Sent as an int and cast to PowerState without validation, in the same way as
        /// CapPowerReporting.
        /// </summary>
        public override PowerState PowerState
        {
            get
            {
                logGetProperty("PowerState");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getPowerState"));
                    UDMCommon.checkForError("PowerState", method_answer);
                    return logGetPropertyReturn("PowerState", (PowerState) (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Unlike the other getters, State does not throw when there is no connection or the
        /// connection is lost. It returns Closed when nothing is open and Idle when the instance
        /// has lost its UDM server link, and asks the remote getState only when both checks pass.
        /// </summary>
        public override ControlState State
        {
            get
            {
                logGetProperty("State");

                if (!connected)
                    return ControlState.Closed;
                else if (udmDevice.Disconnected)
                    return ControlState.Idle;

                // Both early returns have already passed, so this check sees the same state and
                // does not throw unless connected or the link changed in between.
                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getState"));
                    UDMCommon.checkForError("State", method_answer);
                    return logGetPropertyReturn("State", (ControlState) (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
        }

        /// <summary>
        /// Reads and writes both go to the remote device. The setter sends the bool as the only
        /// argument of setAsyncMode, and this class keeps no local copy.
        /// </summary>
        public override bool AsyncMode
        {
            get
            {
                logGetProperty("AsyncMode");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getAsyncMode"));
                    UDMCommon.checkForError("AsyncMode", method_answer);
                    return logGetPropertyReturn("AsyncMode", (method_answer as IUDMCallAnswer).ReturnValue<bool>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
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
                // Logged only when checkForError accepted the answer from setAsyncMode.
                logSetPropertyReturn("AsyncMode");
            }
        }

        /// <summary>
        /// Enabling and disabling happen on the remote device. Reading the value afterwards makes
        /// another remote call instead of returning the value last set.
        /// </summary>
        public override bool DeviceEnabled
        {
            get
            {
                logGetProperty("DeviceEnabled");
                
                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getDeviceEnabled"));
                    UDMCommon.checkForError("DeviceEnabled", method_answer);
                    return logGetPropertyReturn("DeviceEnabled", (method_answer as IUDMCallAnswer).ReturnValue<bool>());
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
                    // The new bool goes to the remote setDeviceEnabled; a failed answer is raised
                    // by checkForError and converted in the catch below.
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
        /// Event freezing is handled by the remote side; onUDMEvent passes on every event that
        /// arrives and does not check this flag.
        /// </summary>
        public override bool FreezeEvents
        {
            get
            {
                logGetProperty("FreezeEvents");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getFreezeEvents"));
                    UDMCommon.checkForError("FreezeEvents", method_answer);
                    return logGetPropertyReturn("FreezeEvents", (method_answer as IUDMCallAnswer).ReturnValue<bool>());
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
        /// The wait value is forwarded as an int with no range check here, for both reading and
        /// writing.
        /// </summary>
        public override int InterToneWait
        {
            get
            {
                logGetProperty("InterToneWait");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getInterToneWait"));
                    UDMCommon.checkForError("InterToneWait", method_answer);
                    return logGetPropertyReturn("InterToneWait", (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("InterToneWait", value);

                checkConnection();
                try
                {
                    UDMCommon.checkForError("InterToneWait", udmDevice.call(udmDevice.method("setInterToneWait").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("InterToneWait");
            }
        }

        /// <summary>
        /// The getter casts the remote int to PowerNotification, and the setter sends the value
        /// back as its underlying int.
        /// </summary>
        public override PowerNotification PowerNotify
        {
            get
            {
                logGetProperty("PowerNotify");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getPowerNotify"));
                    UDMCommon.checkForError("PowerNotify", method_answer);
                    return logGetPropertyReturn("PowerNotify", (PowerNotification) (method_answer as IUDMCallAnswer).ReturnValue<int>());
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
                    // Sent as the enum's int value, which is the form the getter casts back from.
                    UDMCommon.checkForError("PowerNotify", udmDevice.call(udmDevice.method("setPowerNotify").withArgument((int) value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("PowerNotify");
            }
        }

        /// <summary>
        /// Duration of the first tone, read from getTone1Duration and written with
        /// setTone1Duration. Values pass through unchanged, with no local limits or caching.
        /// </summary>
        public override int Tone1Duration
        {
            get
            {
                logGetProperty("Tone1Duration");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getTone1Duration"));
                    UDMCommon.checkForError("Tone1Duration", method_answer);
                    return logGetPropertyReturn("Tone1Duration", (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("Tone1Duration", value);

                checkConnection();
                try
                {
                    UDMCommon.checkForError("Tone1Duration", udmDevice.call(udmDevice.method("setTone1Duration").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("Tone1Duration");
            }
        }

        /// <summary>
        /// Pitch of the first tone, forwarded unchanged to getTone1Pitch and setTone1Pitch. The
        /// setter sends the value even when the remote CapPitch is false; whether it is accepted is
        /// decided remotely.
        /// </summary>
        public override int Tone1Pitch
        {
            get
            {
                logGetProperty("Tone1Pitch");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getTone1Pitch"));
                    UDMCommon.checkForError("Tone1Pitch", method_answer);
                    return logGetPropertyReturn("Tone1Pitch", (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("Tone1Pitch", value);

                checkConnection();
                try
                {
                    UDMCommon.checkForError("Tone1Pitch", udmDevice.call(udmDevice.method("setTone1Pitch").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("Tone1Pitch");
            }
        }

        /// <summary>
        /// Volume of the first tone, forwarded unchanged to getTone1Volume and setTone1Volume; as
        /// with pitch, CapVolume is not checked first.
        /// </summary>
        public override int Tone1Volume
        {
            get
            {
                logGetProperty("Tone1Volume");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getTone1Volume"));
                    UDMCommon.checkForError("Tone1Volume", method_answer);
                    return logGetPropertyReturn("Tone1Volume", (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("Tone1Volume", value);

                checkConnection();
                try
                {
                    UDMCommon.checkForError("Tone1Volume", udmDevice.call(udmDevice.method("setTone1Volume").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("Tone1Volume");
            }
        }

        /// <summary>
        /// Duration of the second tone, read and written through getTone2Duration and
        /// setTone2Duration with no local checks.
        /// </summary>
        public override int Tone2Duration
        {
            get
            {
                logGetProperty("Tone2Duration");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getTone2Duration"));
                    UDMCommon.checkForError("Tone2Duration", method_answer);
                    return logGetPropertyReturn("Tone2Duration", (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("Tone2Duration", value);

                checkConnection();
                try
                {
                    UDMCommon.checkForError("Tone2Duration", udmDevice.call(udmDevice.method("setTone2Duration").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("Tone2Duration");
            }
        }

        /// <summary>
        /// Pitch of the second tone, forwarded unchanged to getTone2Pitch and setTone2Pitch.
        /// </summary>
        public override int Tone2Pitch
        {
            get
            {
                logGetProperty("Tone2Pitch");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getTone2Pitch"));
                    UDMCommon.checkForError("Tone2Pitch", method_answer);
                    return logGetPropertyReturn("Tone2Pitch", (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("Tone2Pitch", value);

                checkConnection();
                try
                {
                    UDMCommon.checkForError("Tone2Pitch", udmDevice.call(udmDevice.method("setTone2Pitch").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("Tone2Pitch");
            }
        }

        /// <summary>
        /// Volume of the second tone, forwarded unchanged to getTone2Volume and setTone2Volume.
        /// </summary>
        public override int Tone2Volume
        {
            get
            {
                logGetProperty("Tone2Volume");

                checkConnection();
                try
                {
                    IUDMAnswer method_answer = udmDevice.call(udmDevice.method("getTone2Volume"));
                    UDMCommon.checkForError("Tone2Volume", method_answer);
                    return logGetPropertyReturn("Tone2Volume", (method_answer as IUDMCallAnswer).ReturnValue<int>());
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
            }
            set
            {
                logSetProperty("Tone2Volume", value);

                checkConnection();
                try
                {
                    UDMCommon.checkForError("Tone2Volume", udmDevice.call(udmDevice.method("setTone2Volume").withArgument(value)));
                }
                catch (Exception e)
                {
                    throw UDMCommon.asPosControlException(e);
                }
                logSetPropertyReturn("Tone2Volume");
            }
        }

        /// <summary>
        /// Makes two remote round trips. First checkHealth runs the test, with the level sent as
        /// its int value. Then the result text is fetched through the CheckHealthText property,
        /// which does its own connection check and getCheckHealthText call.
        /// </summary>
        public override string CheckHealth(HealthCheckLevel level)
        {
            logMethodCall("CheckHealth");

            checkConnection();
            try
            {
                UDMCommon.checkForError("CheckHealth", udmDevice.call(udmDevice.method("checkHealth").withArgument((int) level)));
                // If the text fetch fails after the health check itself succeeded, the exception
                // from CheckHealthText also passes through this method's catch and
                // asPosControlException.
                return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// The timeout goes to the remote claim unchanged. UDMCommon.checkParams runs before
        /// checkConnection and outside the try, so anything it throws is not passed through
        /// asPosControlException.
        /// </summary>
        public override void Claim(int timeout)
        {
            logMethodCall("Claim", timeout);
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
        /// Forwards clearOutput with no arguments; the check with no parameters happens before the
        /// connection is tested.
        /// </summary>
        public override void ClearOutput()
        {
            logMethodCall("ClearOutput");
            UDMCommon.checkParams();

            checkConnection();
            try
            {
                UDMCommon.checkForError("ClearOutput", udmDevice.call(udmDevice.method("clearOutput")));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("ClearOutput");
        }

        /// <summary>
        /// Requires connected to be true but, unlike checkConnection, accepts a lost UDM link. The
        /// remote close is skipped when the instance is disconnected, while the local cleanup still
        /// runs. Calling Close when not opened gives ErrorCode.Closed.
        /// </summary>
        public override void Close()
        {
            logMethodCall("Close");

            try
            {
                if (!connected)
                {
                    throw new PosControlException("service object not opened",
                                                  ErrorCode.Closed);
                }
                if (!udmDevice.Disconnected)
                {
                    UDMCommon.checkForError("Close", udmDevice.call(udmDevice.method("close")));
                }
            }
            catch(Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            finally
            {
                // Runs whether or not the remote close failed, so once Close is entered while
                // connected, the subscription and the instance are given up. Testing connected
                // again under the lock means that a second Close running at the same time finds
                // nothing left to release.
                lock (creationLock)
                {
                    if (connected)
                    {
                        // Detaching onUDMEvent before the release means the released instance no
                        // longer calls into this object's handlers.
                        udmDevice.UDMEvent -= onUDMEvent;
                        udmDeviceInstanceFactory.releaseInstance(udmDevice);
                        connected = false;
                    }
                }
            }

            // Reached only when the remote close succeeded or was skipped; a failure is rethrown
            // after the cleanup in finally, so this line is not logged.
            logMethodCallReturn("Close");
        }

        /// <summary>
        /// The remote call takes the file name plus a one-element int array that holds the result.
        /// The answer's return value is read as an int array, and its first element becomes the
        /// CompareFirmwareResult.
        /// </summary>
        public override CompareFirmwareResult CompareFirmwareVersion(String firmwareFileName)
        {
            logMethodCall("CompareFirmwareVersion", firmwareFileName);
            UDMCommon.checkParams(firmwareFileName);

            checkConnection();
            try
            {
                IUDMAnswer method_answer = udmDevice.call(udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new int[1]));
                UDMCommon.checkForError("CompareFirmwareVersion", method_answer);

                IUDMCallAnswer method_call_answer = method_answer as IUDMCallAnswer;
                // An answer with no return arguments is logged as an error and reported as
                // ErrorCode.Failure instead of being read.
                if (method_call_answer.ReturnArgumentsCount < 1)
                {
                    String errorText = "the answer received from UDM server has less than 1 return argument";
                    log.Error("CompareFirmwareResult: " + errorText);
                    throw new PosControlException(errorText, ErrorCode.Failure);
                }
                else
                {
                    // The first element of the returned int array is cast to the enum without
                    // range checking; a returned array {1} gives the CompareFirmwareResult whose
                    // numeric value is 1.
                    return logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult) method_call_answer.ReturnValue<int[]>()[0]);
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// UDMCommon.convertDirectIOArguments turns data and obj into an int array and an object
        /// that can be sent. The answer holds one return argument (an int array) or two (an int
        /// array and a String array), and UDMCommon.convertToDirectIOData turns either form back
        /// into DirectIOData.
        /// </summary>
        public override DirectIOData DirectIO(int command, int data, Object obj)
        {
            logMethodCall("DirectIO", data, obj);
            int[] rawData;
            Object rawObj;
            // The conversion runs before checkConnection and outside the try, so anything it
            // throws reaches the caller without passing through asPosControlException.
            UDMCommon.convertDirectIOArguments(data, obj, out rawData, out rawObj);

            checkConnection();
            try
            {
                IUDMAnswer method_answer;
                // The two branches differ only in the static type given to withArgument, String or
                // String[]. Any other converted type ends the call with ErrorCode.Failure before
                // anything is sent.
                if (rawObj is String)
                {
                    method_answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(rawData).withArgument(rawObj as String));
                }
                else if (rawObj is String[])
                {
                    method_answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(rawData).withArgument(rawObj as String[]));
                }
                else
                {
                    throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);
                }
                UDMCommon.checkForError("DirectIO", method_answer);

                IUDMCallAnswer method_call_answer = method_answer as IUDMCallAnswer;
                // Return arguments are numbered from 1 here: position 1 holds the int array and
                // position 2 the String array.
                if (method_call_answer.ReturnArgumentsCount == 2)
                {
                    return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(method_call_answer.ReturnArgument<int[]>(1),
                                                                                                    method_call_answer.ReturnArgument<String[]>(2)));
                }
                else if (method_call_answer.ReturnArgumentsCount == 1)
                {
                    return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(method_call_answer.ReturnArgument<int[]>(1)));
                }
                else
                {
                    // Any count other than one or two is logged and reported as ErrorCode.Failure.
                    String errorText = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
                    log.Error("DirectIO: " + errorText);
                    throw new PosControlException(errorText, ErrorCode.Failure);
                }
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Opens in two phases. Under creationLock the instance is created and subscribed and
        /// connected is set. Outside the lock the remote open is sent with the configured open
        /// name. If the remote open fails, the first phase is undone, so the object is closed again
        /// before the error is rethrown.
        /// </summary>
        public override void Open()
        {
            logMethodCall("Open");
            
            try
            {
                lock (creationLock)
                {
                    // A second Open is rejected with ErrorCode.Illegal only while the existing
                    // instance still has its UDM server link. After the link is lost, Open
                    // continues and replaces the factory and instance fields.
                    if (connected && !udmDevice.Disconnected)
                    {
                        throw new PosControlException("device already opened and connected to an UDM device",
                                                      ErrorCode.Illegal);
                    }

                    // Each Open gets its own factory; the instance it creates must later be
                    // released through this same factory object.
                    udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
                    udmDevice = udmDeviceInstanceFactory.createInstance("ToneIndicator");
                    // A null instance means the factory supplied no device for the ToneIndicator
                    // category. It is reported as ErrorCode.NoService, and connected stays false
                    // because it is set only after this test.
                    if (udmDevice == null)
                    {
                        String errorText = "UDM device instance for category 'ToneIndicator' could not be created";
                        log.Error(errorText);
                        throw new PosControlException(errorText, ErrorCode.NoService);
                    }
                    // The handler is attached before connected is set and before the remote open,
                    // so events from the new instance can reach onUDMEvent while Open is still
                    // running.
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
                // Reads this service object's configuration entry under the JavaPOSOpenName key
                // and passes the value unchanged as the only argument of the remote open.
                String javaposOpenName = GetConfigurationProperty(JAVA_OPENNAME_CONF_PROPERTY);
                IUDMAnswer method_answer = udmDevice.call(udmDevice.method("open").withArgument(javaposOpenName));
                UDMCommon.checkForError("Open", method_answer);
            }
            catch (Exception e)
            {
                // Cleans up only when the first phase left a live instance. It mirrors Close's
                // cleanup but does not take creationLock.
                if (connected &&
                    udmDeviceInstanceFactory != null &&
                    udmDevice != null)
                {
                    // The event handler is detached first, as in Close.
                    udmDevice.UDMEvent -= onUDMEvent;
                    udmDeviceInstanceFactory.releaseInstance(udmDevice);
                    connected = false;
                }
                throw UDMCommon.asPosControlException(e);
            }

            logMethodCallReturn("Open");
        }

        /// <summary>
        /// Forwards release with no arguments; this class keeps no claim state, so the result shows
        /// up only on the remote device.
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
        /// A single name is sent as-is to the same remote resetStatistics that every reset overload
        /// uses; that remote call always takes one string.
        /// </summary>
        public override void ResetStatistic(String statistic)
        {
            UDMCommon.checkParams(statistic);

            checkConnection();
            try
            {
                UDMCommon.checkForError("ResetStatistic", udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Names are joined with commas, so {"A", "B"} becomes "A,B". If checkParams lets an empty
        /// array through, String.Join gives an empty string, which is the same argument the All
        /// category and the overload with no parameters send.
        /// </summary>
        public override void ResetStatistics(String[] statistics)
        {
            UDMCommon.checkParams(statistics);
            
            checkConnection();
            try
            {
                UDMCommon.checkForError("ResetStatistics",
                                        udmDevice.call(udmDevice.method("resetStatistics")
                                                             .withArgument(String.Join(",", statistics))));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void ResetStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);

            string statisticsArg;
            // Maps the category to one string: All becomes an empty string, Manufacturer the
            // prefix M_, and Upos the prefix U_. Any other enum value is rejected with
            // ErrorCode.Illegal before the connection is checked.
            switch (statistics)
            {
                case StatisticCategories.All:
                    statisticsArg = String.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    statisticsArg = "M_";
                    break;
                case StatisticCategories.Upos:
                    statisticsArg = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            checkConnection();
            try
            {
                UDMCommon.checkForError("ResetStatistics",
                                        udmDevice.call(udmDevice.method("resetStatistics").withArgument(statisticsArg)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Sends an empty string, the same argument as the All category.
        /// </summary>
        public override void ResetStatistics()
        {
            checkConnection();
            try
            {
                UDMCommon.checkForError("ResetStatistics",
                                        udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Empty)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// The remote retrieveStatistics answers with one string, which is returned unchanged. The
        /// retrieve and reset methods do not call the debug logging helpers.
        /// </summary>
        public override string RetrieveStatistic(string statistic)
        {
            UDMCommon.checkParams(statistic);

            checkConnection();
            try
            {
                IUDMAnswer method_answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
                UDMCommon.checkForError("RetrieveStatistic", method_answer);
                return (method_answer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Names are joined with commas, as in ResetStatistics, and the single string answer is
        /// returned unchanged.
        /// </summary>
        public override string RetrieveStatistics(String[] statistics)
        {
            UDMCommon.checkParams(statistics);
            checkConnection();

            try
            {
                IUDMAnswer method_answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
                UDMCommon.checkForError("RetrieveStatistics", method_answer);
                return (method_answer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override string RetrieveStatistics(StatisticCategories statistics)
        {
            UDMCommon.checkParams(statistics);

            string statisticsArg;
            // Uses the same category mapping as ResetStatistics: empty string for All, M_ for
            // Manufacturer, U_ for Upos, and ErrorCode.Illegal for anything else.
            switch (statistics)
            {
                case StatisticCategories.All:
                    statisticsArg = String.Empty;
                    break;
                case StatisticCategories.Manufacturer:
                    statisticsArg = "M_";
                    break;
                case StatisticCategories.Upos:
                    statisticsArg = "U_";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            checkConnection();
            try
            {
                IUDMAnswer method_answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statisticsArg));
                UDMCommon.checkForError("RetrieveStatistics", method_answer);
                return (method_answer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Sends an empty string, the same argument as the All category.
        /// </summary>
        public override string RetrieveStatistics()
        {
            checkConnection();
            try
            {
                IUDMAnswer method_answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Empty));
                UDMCommon.checkForError("RetrieveStatistics", method_answer);
                return (method_answer as IUDMCallAnswer).ReturnValue<string>();
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Both values are sent in order as two int arguments to the remote sound; no range checks
        /// are made here.
        /// </summary>
        public override void Sound(int numberOfCycles, int interSoundWait)
        {
            logMethodCall("Sound", numberOfCycles, interSoundWait);
            UDMCommon.checkParams(numberOfCycles, interSoundWait);
            
            checkConnection();
            try
            {
                UDMCommon.checkForError("Sound", udmDevice.call(udmDevice.method("sound").withArgument(numberOfCycles).withArgument(interSoundWait)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("Sound");
        }

        /// <summary>
        /// Forwards soundImmediate with no arguments; the tone settings used are those already held
        /// by the remote device from the property setters.
        /// </summary>
        public override void SoundImmediate()
        {
            logMethodCall("SoundImmediate");
            UDMCommon.checkParams();

            checkConnection();
            try
            {
                UDMCommon.checkForError("SoundImmediate", udmDevice.call(udmDevice.method("soundImmediate")));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
            logMethodCallReturn("SoundImmediate");
        }

        /// <summary>
        /// Only the file name is sent; whether the file exists is not checked here.
        /// </summary>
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
        /// Encodes the pair as name=value using value.ToString(); name HoldCount with value 5 gives
        /// "HoldCount=5". A ToString failure happens inside the try and is converted like a remote
        /// error.
        /// </summary>
        public override void UpdateStatistic(string name, Object value)
        {
            UDMCommon.checkParams(name, value);

            checkConnection();
            try
            {
                UDMCommon.checkForError("UpdateStatistic",
                                        udmDevice.call(udmDevice.method("updateStatistics").withArgument(name + "=" + value.ToString())));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        public override void UpdateStatistics(StatisticCategories statistics, Object value)
        {
            UDMCommon.checkParams(statistics, value);

            String argument;
            switch (statistics)
            {
                // All sends "=" followed by the value with no name, Manufacturer sends "M_=" and
                // Upos sends "U_="; for Upos and value 0 the argument is "U_=0".
                case StatisticCategories.All:
                    argument = "=";
                    break;
                case StatisticCategories.Manufacturer:
                    argument = "M_=";
                    break;
                case StatisticCategories.Upos:
                    argument = "U_=";
                    break;
                default:
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            // A null value is rejected with ErrorCode.Illegal before ToString could be called on
            // it.
            if (value == null)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }
            argument += value.ToString();

            checkConnection();
            try
            {
                UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics").withArgument(argument)));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        /// <summary>
        /// Each entry becomes name=value, and the entries are joined with commas, so entries A=1
        /// and B=2 give "A=1,B=2". An empty array, a null entry, or an entry with a null name or
        /// value is rejected with ErrorCode.Illegal before the connection is checked or anything is
        /// sent.
        /// </summary>
        public override void UpdateStatistics(Statistic[] statistics)
        {
            UDMCommon.checkParams(statistics);
            if (statistics.Length == 0)
            {
                throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
            }

            String[] arguments = new String[statistics.Length];
            int curIndex = 0;
            foreach (Statistic statistic in statistics)
            {
                if (statistic == null || statistic.Name == null || statistic.Value == null)
                {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }
                arguments[curIndex++] = statistic.Name + "=" + statistic.Value.ToString();
            }

            checkConnection();
            try
            {
                UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics").withArgument(String.Join(",", arguments))));
            }
            catch (Exception e)
            {
                throw UDMCommon.asPosControlException(e);
            }
        }

        #region Events
        /// <summary>
        /// Backing delegate for DirectIOEvent. The add and remove accessors are marked
        /// MethodImplOptions.Synchronized, which locks on this instance, so adding or removing
        /// handlers from several threads keeps the delegate consistent.
        /// </summary>
        DirectIOEventHandler directIOEventHandler;
        public override event DirectIOEventHandler DirectIOEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { directIOEventHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { directIOEventHandler -= value; }
        }

        /// <summary>
        /// Backing delegate for ErrorEvent. onUDMEvent sends an error response to the remote side
        /// only when this delegate is non-null.
        /// </summary>
        DeviceErrorEventHandler errorEventHandler;
        public override event DeviceErrorEventHandler ErrorEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { errorEventHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { errorEventHandler -= value; }
        }

        /// <summary>
        /// Backing delegate for OutputCompleteEvent, changed only inside the synchronized
        /// accessors.
        /// </summary>
        OutputCompleteEventHandler outputCompleteEventHandler;
        public override event OutputCompleteEventHandler OutputCompleteEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { outputCompleteEventHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { outputCompleteEventHandler -= value; }
        }

        /// <summary>
        /// Backing delegate for StatusUpdateEvent, changed only inside the synchronized accessors.
        /// </summary>
        StatusUpdateEventHandler statusUpdateEventHandler;
        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { statusUpdateEventHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { statusUpdateEventHandler -= value; }
        }

        /// <summary>
        /// Called by the device instance for each remote event while Open's subscription is in
        /// place. The runtime type of the arguments decides which handler fires, with this object
        /// as sender. An event of a known type with no handler registered is dropped, and an
        /// unknown type is only logged.
        /// </summary>
        private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
        {
            
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("UDM event {0} for ToneIndicator received", posEventArgs);
            }

            if (posEventArgs is DirectIOEventArgs)
            {
                if (directIOEventHandler != null)
                {
                    DirectIOEventArgs directIOEventArgs = (DirectIOEventArgs) posEventArgs;
                    directIOEventHandler(this, directIOEventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("DirectIO event with event number {0} has been fired", directIOEventArgs.EventNumber);
                    }
                }
            }
            else if (posEventArgs is DeviceErrorEventArgs)
            {
                if (errorEventHandler != null)
                {
                    DeviceErrorEventArgs errorEventArgs = (DeviceErrorEventArgs) posEventArgs;
                    errorEventHandler(this, errorEventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("error event with error {0}/{1} has been fired", errorEventArgs.ErrorCode, errorEventArgs.ErrorCodeExtended);
                        log.DebugFormat("send back error event response {0}", errorEventArgs.ErrorResponse);
                    }
                    // The error handler may change ErrorResponse on the arguments, and the value
                    // it holds after the handler returns is sent back to the remote device. No
                    // response is sent when no error handler is registered.
                    udmDevice.sendErrorEventResponse(errorEventArgs.ErrorResponse);
                }
            }
            else if (posEventArgs is OutputCompleteEventArgs)
            {
                if (outputCompleteEventHandler != null)
                {
                    OutputCompleteEventArgs outputCompleteEventArgs = (OutputCompleteEventArgs) posEventArgs;
                    outputCompleteEventHandler(this, outputCompleteEventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("OutputComplete event for output Id {0} has been fired", outputCompleteEventArgs.OutputId);
                    }
                }
            }
            else if (posEventArgs is StatusUpdateEventArgs)
            {
                if (statusUpdateEventHandler != null)
                {
                    StatusUpdateEventArgs statusUpdateEventArgs = (StatusUpdateEventArgs) posEventArgs;
                    statusUpdateEventHandler(this, statusUpdateEventArgs);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("StatusUpdate event with status {0} has been fired", statusUpdateEventArgs.Status);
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

        #endregion Events

    }
}
