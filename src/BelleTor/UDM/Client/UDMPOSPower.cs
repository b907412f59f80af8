/*
 * Adapts the POS for .NET PosPower contract to a remote device instance. Each property and method
 * checks that Open has connected an instance, sends a named call with its arguments through
 * udmDevice, and passes the answer to UDMCommon.checkForError. It then converts the typed return
 * value or return argument back to the .NET type. Open must run first: under creationLock it
 * creates the instance from a fresh factory, hooks onUDMEvent and sets connected, then asks the
 * server to open using the configured JavaPOS open name, and Close undoes these steps. Events from
 * the instance are re-raised as DirectIOEvent or StatusUpdateEvent, and anything thrown inside a
 * call block leaves through UDMCommon.asPosControlException.
 */
#region Using Directives

using log4net;
using Microsoft.PointOfService;
using System;
using System.Text;
using BelleTor.UDM.Client;
using BelleTor.UDM.Client.Contract;

#endregion Using Directives

namespace BelleTor.UDM.Client
{
  //------------------------------------------------------------------------------
  //                          class UDMPOSPower
  //------------------------------------------------------------------------------

  [ServiceObject(DeviceType.PosPower, "PosPowerUDMAdapter", "Generic adapter class for PosPower category for accessing JavaPOS POSPower device service via UDM", 1, 12)]
  public class UDMPOSPower : PosPower
  {
    /// <summary>
    /// Guards the creation phase of Open and the release phase of Close, so that hooking or
    /// unhooking the event, creating or releasing the instance and flipping connected happen as one
    /// step. Property and method calls do not take this lock; they read connected directly.
    /// </summary>
    private readonly object creationLock = new object();

    /// <summary>
    /// One static log4net logger is shared by all instances. Every logging helper below tests
    /// IsDebugEnabled first, so argument formatting costs nothing when debug output is off.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(UDMPOSPower));

    //------------------------------------------------------
    // logging and checks methods

    private void checkConnection()
    {
      // connected is tested before udmDevice is touched because udmDevice stays null until Open
      // first creates an instance. If the two checks were swapped, a never-opened object would
      // throw a NullReferenceException instead of a Closed error.
      if ( connected == false )
      {
        throw new PosControlException("service object not opened", ErrorCode.Closed);
      }
      // The object can be open locally while its instance has lost the server link. This throw
      // uses the same Closed code as the one above but sets the extended code to int.MaxValue,
      // which is what tells the two cases apart.
      if ( udmDevice.Disconnected )
      {
        throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, int.MaxValue);
      }
    }

    private void logGetProperty(string propertyName)
    {
      // Getter tracing is split into a call line and a return line, so a remote call that hangs
      // shows up in the log as a call with no matching return.
      if ( log.IsDebugEnabled ) log.DebugFormat("PosPower.{0} getter called", propertyName);
    }

    /// <summary>
    /// Returns its second argument unchanged, so a getter can wrap its return expression in it and
    /// log the converted value on the way out. The value is formatted with UDMCommon.ToString, not
    /// with its own ToString.
    /// </summary>
    private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue)
    {
      if ( log.IsDebugEnabled ) log.DebugFormat("PosPower.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
      return returnValue;
    }

    /// <summary>
    /// Setters call this before the connection check, so a setter that then fails with Closed still
    /// leaves the attempted value in the log.
    /// </summary>
    private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
    {
      if ( log.IsDebugEnabled ) log.DebugFormat("PosPower.{0} = {1} called", propertyName, UDMCommon.ToString(value));
    }

    /// <summary>
    /// Logged only after checkForError has passed, so a setter that shows a call line but no return
    /// line failed or threw.
    /// </summary>
    private void logSetPropertyReturn(string propertyName)
    {
      if ( log.IsDebugEnabled ) log.DebugFormat("PosPower.{0} setter returns", propertyName);
    }

    /// <summary>
    /// Builds a comma-separated argument list for the log. For Claim(500) the argument gets a
    /// trailing comma, giving "500,"; the last comma is then removed, giving "Claim(500) called".
    /// With no arguments the builder stays empty and nothing is removed.
    /// </summary>
    private void logMethodCall(string methodName, params object[] argumentList)
    {
      if ( log.IsDebugEnabled )
      {
        StringBuilder sb = new StringBuilder();
        foreach ( object argument in argumentList )
        {
          sb.Append(string.Format("{0},", UDMCommon.ToString(argument)));
        }
        if ( sb.Length > 0 ) sb.Remove(sb.Length - 1, 1);
        log.DebugFormat("PosPower.{0}({1}) called", methodName, sb.ToString());
      }
    }

    /// <summary>
    /// The counterpart of logMethodCall for void methods; each caller reaches it only when no
    /// exception escaped.
    /// </summary>
    private void logMethodCallReturn(string methodName)
    {
      if ( log.IsDebugEnabled ) log.DebugFormat("PosPower.{0}() returns", methodName);
    }

    /// <summary>
    /// Uses the same pass-through pattern as logGetPropertyReturn, for methods that return a value.
    /// </summary>
    private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue)
    {
      if ( log.IsDebugEnabled ) log.DebugFormat("PosPower.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
      return returnValue;
    }

    //--------------------------------------------------------
    // events, event handling methods

    internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";


    /// <summary>
    /// Raised from onUDMEvent with this adapter as the sender; subscribers attach here, not to the
    /// remote instance.
    /// </summary>
    public override event DirectIOEventHandler DirectIOEvent;
    public override event StatusUpdateEventHandler StatusUpdateEvent;

    /// <summary>
    /// Registered on udmDevice.UDMEvent in Open and removed in Close or when the remote open fails.
    /// It passes the received arguments on as they are, choosing the .NET event by the runtime type
    /// of posEventArgs.
    /// </summary>
    void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
    {
      if ( log.IsDebugEnabled ) log.DebugFormat("UDM event {0} for PosPower received", posEventArgs);

      if ( posEventArgs is DirectIOEventArgs )
      {
        // With no subscriber the event is dropped without a log line; only the unknown-type branch
        // logs when nothing is fired.
        if ( DirectIOEvent != null )
        {
          DirectIOEventArgs e = (DirectIOEventArgs)posEventArgs;
          DirectIOEvent(this, e);
          if ( log.IsDebugEnabled ) log.DebugFormat("DirectIO event with event number {0} has been fired", e.EventNumber);
        }
      }
      else if ( posEventArgs is StatusUpdateEventArgs )
      {
        if ( StatusUpdateEvent != null )
        {
          StatusUpdateEventArgs e = (StatusUpdateEventArgs)posEventArgs;
          StatusUpdateEvent(this, e);
          if ( log.IsDebugEnabled ) log.DebugFormat("StatusUpdate event with status {0} has been fired", e.Status);
        }
      }
      else
      {
        // Event types other than DirectIO and StatusUpdate never reach callers; they are only
        // written to the debug log.
        if ( log.IsDebugEnabled ) log.DebugFormat("Unknown event received: {0}", posEventArgs);
      }
    }

    //--------------------------------------------------------
    // properties

    private IUDMDeviceInstanceFactory udmDeviceInstanceFactory;

    /// <summary>
    /// Set true only after Open has created the instance and hooked the event, and set false only
    /// when that instance is released. It is volatile because checkConnection and State read it
    /// without taking creationLock.
    /// </summary>
    private volatile bool connected;

    /// <summary>
    /// Holds the instance the factory created in Open. Close does not clear it, so connected, not a
    /// null test, decides whether it may be used.
    /// </summary>
    private IUDMDeviceInstance udmDevice;

    /// <summary>
    /// Every getter follows this pattern. It logs the call, requires an open and linked instance,
    /// invokes the remote getter named by the string, and lets checkForError inspect the answer. It
    /// then reads the return value as the expected type. Anything thrown inside the try, including
    /// from the cast or the typed read, leaves through asPosControlException.
    /// </summary>
    public override bool CapBatteryCapacityRemaining
    {
      get
      {
        logGetProperty("CapBatteryCapacityRemaining");
        // checkConnection sits outside the try, so its Closed exceptions reach the caller directly
        // and are not passed through asPosControlException.
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapBatteryCapacityRemaining"));
          UDMCommon.checkForError("CapBatteryCapacityRemaining", answer);
          return logGetPropertyReturn("CapBatteryCapacityRemaining", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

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
          return logGetPropertyReturn("CapCompareFirmwareVersion", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    public override bool CapFanAlarm
    {
      get
      {
        logGetProperty("CapFanAlarm");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapFanAlarm"));
          UDMCommon.checkForError("CapFanAlarm", answer);
          return logGetPropertyReturn("CapFanAlarm", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    public override bool CapHeatAlarm
    {
      get
      {
        logGetProperty("CapHeatAlarm");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapHeatAlarm"));
          UDMCommon.checkForError("CapHeatAlarm", answer);
          return logGetPropertyReturn("CapHeatAlarm", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    /// <summary>
    /// The server returns this capability as an int, which is cast straight to PowerReporting; the
    /// cast does not check that the number is a defined enum member.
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
          return logGetPropertyReturn("CapPowerReporting", (PowerReporting)(answer as IUDMCallAnswer).ReturnValue<int>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    public override bool CapQuickCharge
    {
      get
      {
        logGetProperty("CapQuickCharge");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapQuickCharge"));
          UDMCommon.checkForError("CapQuickCharge", answer);
          return logGetPropertyReturn("CapQuickCharge", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    public override bool CapRestartPos
    {
      get
      {
        logGetProperty("CapRestartPos");
        checkConnection();
        try
        {
          // Remote getter names do not always follow the .NET property casing; here POS is in
          // capitals. The string must match the server's method name exactly.
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapRestartPOS"));
          UDMCommon.checkForError("CapRestartPos", answer);
          return logGetPropertyReturn("CapRestartPos", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    public override bool CapShutdownPos
    {
      get
      {
        logGetProperty("CapShutdownPos");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapShutdownPOS"));
          UDMCommon.checkForError("CapShutdownPos", answer);
          return logGetPropertyReturn("CapShutdownPos", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    public override bool CapStandbyPos
    {
      get
      {
        logGetProperty("CapStandbyPos");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapStandbyPOS"));
          UDMCommon.checkForError("CapStandbyPos", answer);
          return logGetPropertyReturn("CapStandbyPos", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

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

    public override bool CapSuspendPos
    {
      get
      {
        logGetProperty("CapSuspendPos");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapSuspendPOS"));
          UDMCommon.checkForError("CapSuspendPos", answer);
          return logGetPropertyReturn("CapSuspendPos", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    /// <summary>
    /// Uses the same int-to-enum conversion as CapPowerReporting, this time into UpsChargeStates.
    /// </summary>
    public override UpsChargeStates CapUpsChargeState
    {
      get
      {
        logGetProperty("CapUpsChargeState");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapUPSChargeState"));
          UDMCommon.checkForError("CapUpsChargeState", answer);
          return logGetPropertyReturn("CapUpsChargeState", (UpsChargeStates)(answer as IUDMCallAnswer).ReturnValue<int>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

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

    public override bool CapVariableBatteryCriticallyLowThreshold
    {
      get
      {
        logGetProperty("CapVariableBatteryCriticallyLowThreshold");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapVariableBatteryCriticallyLowThreshold"));
          UDMCommon.checkForError("CapVariableBatteryCriticallyLowThreshold", answer);
          return logGetPropertyReturn("CapVariableBatteryCriticallyLowThreshold", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    public override bool CapVariableBatteryLowThreshold
    {
      get
      {
        logGetProperty("CapVariableBatteryLowThreshold");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapVariableBatteryLowThreshold"));
          UDMCommon.checkForError("CapVariableBatteryLowThreshold", answer);
          return logGetPropertyReturn("CapVariableBatteryLowThreshold", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    /// <summary>
    /// Returns the raw int from the server, with no range adjustment on this side.
    /// </summary>
    public override int BatteryCapacityRemaining
    {
      get
      {
        logGetProperty("BatteryCapacityRemaining");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getBatteryCapacityRemaining"));
          UDMCommon.checkForError("BatteryCapacityRemaining", answer);
          return logGetPropertyReturn("BatteryCapacityRemaining", (answer as IUDMCallAnswer).ReturnValue<int>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    /// <summary>
    /// CheckHealth also reads this property after its remote call, so the text returned there comes
    /// through this getter.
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
    /// Claimed is asked of the server each time; the adapter keeps no local claim flag, and Claim
    /// and Release below do not change any field.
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
    /// The .NET service object description comes from the remote device service description.
    /// DeviceDescription and DeviceName below read the physical device getters instead.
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
          return logGetPropertyReturn("ServiceObjectDescription", (answer as IUDMCallAnswer).ReturnValue<string>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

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
          // The version arrives packed into one int, with three decimal digits each for the minor
          // and build parts. For 1012003: 1012003 / 1000000 = 1, 1012003 % 1000000 / 1000 = 12,
          // and 1012003 % 1000 = 3, giving Version 1.12.3.
          int version = (answer as IUDMCallAnswer).ReturnValue<int>();
          return logGetPropertyReturn("ServiceObjectVersion", new Version(version / 1000000, version % 1000000 / 1000, version % 1000));
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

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

    public override int PowerFailDelayTime
    {
      get
      {
        logGetProperty("PowerFailDelayTime");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerFailDelayTime"));
          UDMCommon.checkForError("PowerFailDelayTime", answer);
          return logGetPropertyReturn("PowerFailDelayTime", (answer as IUDMCallAnswer).ReturnValue<int>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    /// <summary>
    /// The int from the server is cast to PowerSource, with the same unchecked cast as the other
    /// enum getters.
    /// </summary>
    public override PowerSource PowerSource
    {
      get
      {
        logGetProperty("PowerSource");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerSource"));
          UDMCommon.checkForError("PowerSource", answer);
          return logGetPropertyReturn("PowerSource", (PowerSource)(answer as IUDMCallAnswer).ReturnValue<int>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    /// <summary>
    /// The int from the server is cast to PowerState; the value is not cached, so each read makes a
    /// fresh remote call.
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

    public override bool QuickChargeMode
    {
      get
      {
        logGetProperty("QuickChargeMode");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getQuickChargeMode"));
          UDMCommon.checkForError("QuickChargeMode", answer);
          return logGetPropertyReturn("QuickChargeMode", (answer as IUDMCallAnswer).ReturnValue<bool>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    public override int QuickChargeTime
    {
      get
      {
        logGetProperty("QuickChargeTime");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getQuickChargeTime"));
          UDMCommon.checkForError("QuickChargeTime", answer);
          return logGetPropertyReturn("QuickChargeTime", (answer as IUDMCallAnswer).ReturnValue<int>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    /// <summary>
    /// Unlike the other getters, State answers locally when there is nothing to ask. It returns
    /// Closed when Open has not connected an instance and Idle when the instance has lost its
    /// server link, so it throws in neither case.
    /// </summary>
    public override ControlState State
    {
      get
      {
        logGetProperty("State");
        if ( connected == false )
          return ControlState.Closed;
        if ( udmDevice.Disconnected )
          return ControlState.Idle;
        // Both conditions that checkConnection tests have just been passed, so the call does not
        // throw for them here.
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
    /// Reads the current charge state, where CapUpsChargeState above reads the supported states;
    /// both go through the same int-to-enum cast.
    /// </summary>
    public override UpsChargeStates UpsChargeState
    {
      get
      {
        logGetProperty("UpsChargeState");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getUPSChargeState"));
          UDMCommon.checkForError("UpsChargeState", answer);
          return logGetPropertyReturn("UpsChargeState", (UpsChargeStates)(answer as IUDMCallAnswer).ReturnValue<int>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
    }

    public override int BatteryCriticallyLowThreshold
    {
      get
      {
        logGetProperty("BatteryCriticallyLowThreshold");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getBatteryCriticallyLowThreshold"));
          UDMCommon.checkForError("BatteryCriticallyLowThreshold", answer);
          return logGetPropertyReturn("BatteryCriticallyLowThreshold", (answer as IUDMCallAnswer).ReturnValue<int>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
      // Every setter follows this pattern. It logs the value, requires a connection, sends the
      // remote setter with the value as its only argument, and passes the answer to checkForError.
      // The return log line is reached only when nothing was thrown.
      set
      {
        logSetProperty("BatteryCriticallyLowThreshold", value);
        checkConnection();
        try
        {
          UDMCommon.checkForError("BatteryCriticallyLowThreshold", udmDevice.call(udmDevice.method("setBatteryCriticallyLowThreshold").withArgument(value)));
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
        logSetPropertyReturn("BatteryCriticallyLowThreshold");
      }
    }

    /// <summary>
    /// Same getter and setter pattern as BatteryCriticallyLowThreshold. The int is sent and read
    /// back unchanged, and any range check is left to the server's answer.
    /// </summary>
    public override int BatteryLowThreshold
    {
      get
      {
        logGetProperty("BatteryLowThreshold");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getBatteryLowThreshold"));
          UDMCommon.checkForError("BatteryLowThreshold", answer);
          return logGetPropertyReturn("BatteryLowThreshold", (answer as IUDMCallAnswer).ReturnValue<int>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
      set
      {
        logSetProperty("BatteryLowThreshold", value);
        checkConnection();
        try
        {
          UDMCommon.checkForError("BatteryLowThreshold", udmDevice.call(udmDevice.method("setBatteryLowThreshold").withArgument(value)));
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
        logSetPropertyReturn("BatteryLowThreshold");
      }
    }

    /// <summary>
    /// The enabled flag is read from and written to the server each time. The adapter keeps no
    /// local copy, so a getter called after a failed setter reports the server's value.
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
    /// A plain int property held on the server; the setter sends the value as given, with no local
    /// check.
    /// </summary>
    public override int EnforcedShutdownDelayTime
    {
      get
      {
        logGetProperty("EnforcedShutdownDelayTime");
        checkConnection();
        try
        {
          IUDMAnswer answer = udmDevice.call(udmDevice.method("getEnforcedShutdownDelayTime"));
          UDMCommon.checkForError("EnforcedShutdownDelayTime", answer);
          return logGetPropertyReturn("EnforcedShutdownDelayTime", (answer as IUDMCallAnswer).ReturnValue<int>());
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
      }
      set
      {
        logSetProperty("EnforcedShutdownDelayTime", value);
        checkConnection();
        try
        {
          UDMCommon.checkForError("EnforcedShutdownDelayTime", udmDevice.call(udmDevice.method("setEnforcedShutdownDelayTime").withArgument(value)));
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
        logSetPropertyReturn("EnforcedShutdownDelayTime");
      }
    }

    /// <summary>
    /// FreezeEvents is held on the server. Events that the server still delivers go through
    /// onUDMEvent whatever this value is on the .NET side.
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
    /// The getter casts the server's int to PowerNotification without checking that it is a defined
    /// member.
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
          // The enum is sent as its int value, the same form the getter casts back from.
          UDMCommon.checkForError("PowerNotify", udmDevice.call(udmDevice.method("setPowerNotify").withArgument((int)value)));
        }
        catch (Exception e)
        {
          throw UDMCommon.asPosControlException(e);
        }
        logSetPropertyReturn("PowerNotify");
      }
    }

    //--------------------------------------------------------
    // methods

    public override string CheckHealth(HealthCheckLevel level)
    {
      logMethodCall("CheckHealth");
      checkConnection();
      try
      {
        // The health text is not taken from the checkHealth answer. It is read afterwards through
        // the CheckHealthText property, which makes a second remote call with its own connection
        // check and logging.
        UDMCommon.checkForError("CheckHealth", udmDevice.call(udmDevice.method("checkHealth").withArgument((int)level)));
        return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e);
      }
    }

    public override void Claim(int timeout)
    {
      logMethodCall("Claim", timeout);
      // Argument checking comes before the connection check, so its outcome does not depend on
      // whether the object is open.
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

    public override void Close()
    {
      logMethodCall("Close");
      try
      {
        // This is thrown inside the try, so it is converted by asPosControlException. The finally
        // block still runs, but finds connected false and releases nothing.
        if ( connected == false )
          throw new PosControlException("service object not opened", ErrorCode.Closed);
        // When the server link is already lost, the remote close is skipped and only the local
        // cleanup in finally runs.
        if ( !udmDevice.Disconnected )
          UDMCommon.checkForError("Close", udmDevice.call(udmDevice.method("close")));
      }
      catch ( Exception e )
      {
        throw UDMCommon.asPosControlException(e);
      }
      finally
      {
        // Runs whether the remote close succeeded or threw, so an opened adapter always gives its
        // instance back and ends with connected false. The handler is detached before the instance
        // goes back to the factory.
        lock (creationLock)
        {
          if ( connected == true )
          {
            udmDevice.UDMEvent -= new UDMEventHandler(onUDMEvent);
            udmDeviceInstanceFactory.releaseInstance(udmDevice);
            connected = false;
          }
        }
      }
      // Reached only when no exception escaped, but even a failing Close leaves the adapter
      // closed.
      logMethodCallReturn("Close");
    }

    public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
    {
      logMethodCall("CompareFirmwareVersion", firmwareFileName);
      UDMCommon.checkParams(firmwareFileName);
      checkConnection();
      try
      {
        // A one-element int[] is passed as the second argument to carry the result back. The
        // answer's return value is read as an int[], and its first element is cast to
        // CompareFirmwareResult.
        IUDMAnswer answer = udmDevice.call(udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new int[1]));
        UDMCommon.checkForError("CompareFirmwareVersion", answer);
        IUDMCallAnswer callAnswer = answer as IUDMCallAnswer;
        // An answer with no return arguments is treated as a failure and logged at error level,
        // whatever the debug setting.
        if ( callAnswer.ReturnArgumentsCount < 1 )
        {
          string m = "the answer received from UDM server has less than 1 return argument";
          log.Error("CompareFirmwareResult: " + m);
          throw new PosControlException(m, ErrorCode.Failure);
        }
        return logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult)callAnswer.ReturnValue<int[]>()[0]);
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e);
      }
    }

    public override DirectIOData DirectIO(int command, int data, Object obj)
    {
      logMethodCall("DirectIO", data, obj);

      // convert arguments
      int[] dataInOutArg;
      object objInOutArg;
      // Converts the .NET data and object into their remote in/out forms: data becomes an int[],
      // and obj becomes either a string or a string[]. That type decides which call branch below
      // is taken.
      UDMCommon.convertDirectIOArguments(data, obj, out dataInOutArg, out objInOutArg);
      checkConnection();
      try
      {
        // call DirectIO UDM Device Service with corresponding method overload
        IUDMAnswer answer;
        // The cast through as gives withArgument the matching static type in each branch. Any
        // other object type ends in a Failure exception, which is itself passed through
        // asPosControlException.
        if ( objInOutArg is string )
          answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(dataInOutArg).withArgument(objInOutArg as string));
        else if ( objInOutArg is string[] )
          answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(dataInOutArg).withArgument(objInOutArg as string[]));
        else
          throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);

        // check return arguments count and set out/inout params
        UDMCommon.checkForError("DirectIO", answer);
        IUDMCallAnswer callAnswer = answer as IUDMCallAnswer;
        // Two return arguments carry the updated int[] data and string[] object; one carries only
        // the data. Any other count is logged at error level and thrown as Failure.
        if ( callAnswer.ReturnArgumentsCount == 2 )
          return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1), callAnswer.ReturnArgument<string[]>(2)));
        else if ( callAnswer.ReturnArgumentsCount == 1 )
          return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1)));
        else
        {
          string m = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
          log.Error("DirectIO: " + m);
          throw new PosControlException(m, ErrorCode.Failure);
        }
      }
      catch ( Exception e )
      {
        throw UDMCommon.asPosControlException(e);
      }
    }

    public override void Open()
    {
      logMethodCall("Open");

      // create UDM device instance
      try
      {
        lock (creationLock)
        {
          // A second Open is refused only while the existing instance is still linked to the
          // server. If it has lost the link, creation goes ahead with a new factory and a new
          // instance.
          if ( connected == true && !udmDevice.Disconnected )
            throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
          // A new factory is made on every Open and stored in the field. Close and the failure
          // path below release the instance through whatever factory the field holds at that
          // point.
          udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();
          // "POSPower" is the category name given to the factory. A null result means no instance
          // could be made, and is reported as NoService with an error-level log line.
          udmDevice = udmDeviceInstanceFactory.createInstance("POSPower");
          if ( udmDevice == null )
          {
            string message = "UDM device instance for category 'PosPower' could not be created";
            log.Error(message);
            throw new PosControlException(message, ErrorCode.NoService);
          }
          // The handler is hooked before connected becomes true, so events from the instance can
          // already reach onUDMEvent during the remote open below.
          udmDevice.UDMEvent += new UDMEventHandler(onUDMEvent);
          // connected becomes true before the remote open succeeds, so checkConnection passes
          // during the second phase; the catch below undoes this if the open fails.
          connected = true;
        }
      }
      catch ( Exception e )
      {
        throw UDMCommon.asPosControlException(e);
      }

      // open UDM device
      try
      {
        // The open name sent to the server comes from the configuration property named by
        // JAVA_OPENNAME_CONF_PROPERTY, not from the .NET logical device name.
        string javaOpenName = this.GetConfigurationProperty(JAVA_OPENNAME_CONF_PROPERTY);
        // The remote open runs outside creationLock, so a slow server open does not hold the lock
        // that Close needs.
        IUDMAnswer answer = udmDevice.call(udmDevice.method("open").withArgument(javaOpenName));
        UDMCommon.checkForError("Open", answer);
      }
      catch ( Exception e )
      {
        // Releases the instance only if the first block got as far as setting connected; if the
        // failure was in creation, nothing is held and connected is already false. The event
        // handler added at registration is removed first, as in Close.
        if ( connected == true && udmDeviceInstanceFactory != null && udmDevice != null )
        {
          udmDevice.UDMEvent -= new UDMEventHandler(onUDMEvent);
          udmDeviceInstanceFactory.releaseInstance(udmDevice);
          connected = false;
        }
        throw UDMCommon.asPosControlException(e);
      }
      logMethodCallReturn("Open");
    }

    public override void Release()
    {
      logMethodCall("Release");
      // checkParams is called with no arguments, as in RestartPos and ShutdownPos.
      UDMCommon.checkParams();
      checkConnection();
      try
      {
        // Only the remote release is sent. The local instance and the connected flag are left as
        // they are, so Close is still needed to give the instance back.
        UDMCommon.checkForError("Release", udmDevice.call(udmDevice.method("release")));
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e);
      }
      logMethodCallReturn("Release");
    }

    public override void ResetStatistic(string statistic)
    {
      UDMCommon.checkParams(statistic);
      checkConnection();
      try
      {
        // A single statistic name goes, unchanged, to the same remote resetStatistics call used by
        // the list and category forms.
        UDMCommon.checkForError("ResetStatistic", udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic)));
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e);
      }
    }

    public override void ResetStatistics(string[] statistics)
    {
      UDMCommon.checkParams(statistics);
      checkConnection();
      try
      {
        // The names are joined with commas into one string, so {"A","B"} becomes "A,B".
        UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(string.Join(",", statistics))));
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e);
      }
    }

    public override void ResetStatistics(StatisticCategories statistics)
    {
      UDMCommon.checkParams(statistics);
      string statisticsString;
      // All maps to an empty string, Manufacturer to "M_" and Upos to "U_". Any other value throws
      // Illegal before the connection check, so an invalid category is reported even on a closed
      // object.
      switch (statistics)
      {
        case StatisticCategories.All:
          statisticsString = string.Empty;
          break;
        case StatisticCategories.Manufacturer:
          statisticsString = "M_";
          break;
        case StatisticCategories.Upos:
          statisticsString = "U_";
          break;
        default:
          throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
      }
      checkConnection();
      try
      {
        UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(statisticsString)));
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
        // Sends the empty string, the same value the All category produces above.
        UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(string.Empty)));
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e);
      }
    }

    public override void RestartPos()
    {
      logMethodCall("RestartPos");
      UDMCommon.checkParams();
      checkConnection();
      try
      {
        // Sends restartPOS with no arguments and returns once the server answers; no local state
        // changes.
        UDMCommon.checkForError("RestartPos", udmDevice.call(udmDevice.method("restartPOS")));
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e);
      }
      logMethodCallReturn("RestartPos");
    }

    public override string RetrieveStatistic(string statistic)
    {
      UDMCommon.checkParams(statistic);
      checkConnection();
      try
      {
        IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
        UDMCommon.checkForError("RetrieveStatistic", answer);
        // The server's string answer is returned as it is, with no return log line.
        return (answer as IUDMCallAnswer).ReturnValue<string>();
      }
      catch (Exception e)
      { 
        throw UDMCommon.asPosControlException(e); 
      }
    }

    public override string RetrieveStatistics(string[] statistics)
    {
      UDMCommon.checkParams(statistics);
      checkConnection();
      try
      {
        // Uses the same comma join as ResetStatistics; the server's single string result is
        // returned whole.
        IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(string.Join(",", statistics)));
        UDMCommon.checkForError("RetrieveStatistics", answer);
        return (answer as IUDMCallAnswer).ReturnValue<string>();
      }
      catch (Exception e)
      { 
        throw UDMCommon.asPosControlException(e); 
      }
    }

    public override string RetrieveStatistics(StatisticCategories statistics)
    {
      UDMCommon.checkParams(statistics);
      string statisticsString;
      // Uses the same mapping as ResetStatistics(StatisticCategories): All becomes an empty
      // string, Manufacturer "M_" and Upos "U_".
      switch (statistics)
      {
        case StatisticCategories.All:
          statisticsString = string.Empty;
          break;
        case StatisticCategories.Manufacturer:
          statisticsString = "M_";
          break;
        case StatisticCategories.Upos:
          statisticsString = "U_";
          break;
        default:
          throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
      }
      checkConnection();
      try
      {
        IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statisticsString));
        UDMCommon.checkForError("RetrieveStatistics", answer);
        return (answer as IUDMCallAnswer).ReturnValue<string>();
      }
      catch (Exception e)
      { 
        throw UDMCommon.asPosControlException(e); 
      }
    }

    public override string RetrieveStatistics()
    {
      checkConnection();
      try
      {
        // The empty string asks for the same set as the All category.
        IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(string.Empty));
        UDMCommon.checkForError("RetrieveStatistics", answer);
        return (answer as IUDMCallAnswer).ReturnValue<string>();
      }
      catch (Exception e)
      { 
        throw UDMCommon.asPosControlException(e); 
      }
    }

    public override void ShutdownPos()
    {
      logMethodCall("ShutdownPos");
      UDMCommon.checkParams();
      checkConnection();
      try
      {
        // Sends shutdownPOS with no arguments, following the same pattern as RestartPos.
        UDMCommon.checkForError("ShutdownPos", udmDevice.call(udmDevice.method("shutdownPOS")));
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e);
      }
      logMethodCallReturn("ShutdownPos");
    }

    public override void StandbyPos(SystemStateChangeReason reason)
    {
      logMethodCall("StandbyPos", reason);
      UDMCommon.checkParams(reason);
      checkConnection();
      try
      {
        // The reason is sent as its int value.
        UDMCommon.checkForError("StandbyPos", udmDevice.call(udmDevice.method("standbyPOS").withArgument((int)reason)));
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e);
      }
      logMethodCallReturn("StandbyPos");
    }

    public override void SuspendPos(SystemStateChangeReason reason)
    {
      logMethodCall("SuspendPos", reason);
      UDMCommon.checkParams(reason);
      checkConnection();
      try
      {        
        // Same as StandbyPos except that the remote method is suspendPOS.
        UDMCommon.checkForError("SuspendPos", udmDevice.call(udmDevice.method("suspendPOS").withArgument((int)reason)));
      }
      catch (Exception e)
      { 
        throw UDMCommon.asPosControlException(e); 
      }
      logMethodCallReturn("SuspendPos");
    }

    public override void UpdateFirmware(string firmwareFileName)
    {
      logMethodCall("UpdateFirmware", firmwareFileName);
      UDMCommon.checkParams(firmwareFileName);
      checkConnection();
      try
      {
        // The file name is passed to the remote updateFirmware exactly as given.
        UDMCommon.checkForError("UpdateFirmware", udmDevice.call(udmDevice.method("updateFirmware").withArgument(firmwareFileName)));
      }
      catch (Exception e)
      { 
        throw UDMCommon.asPosControlException(e); 
      }
      logMethodCallReturn("UpdateFirmware");
    }

    public override void UpdateStatistic(string name, object value)
    {
      UDMCommon.checkParams(name, value);
      checkConnection();
      try
      {
        // Sends one "name=value" string built with the value's ToString, so name "X" and value 5
        // become "X=5".
        UDMCommon.checkForError("UpdateStatistic", udmDevice.call(udmDevice.method("updateStatistics").withArgument(name + "=" + value.ToString())));
      }
      catch (Exception e)
      { 
        throw UDMCommon.asPosControlException(e);
      }
      
    }

    public override void UpdateStatistics(StatisticCategories statistics, object value)
    {
      UDMCommon.checkParams(statistics, value);
      string statisticsString;
      // The category prefix already ends in "=", so Manufacturer with value 0 gives "M_=0" and All
      // with value 5 gives "=5".
      switch (statistics)
      {
        case StatisticCategories.All:
          statisticsString = "=";
          break;
        case StatisticCategories.Manufacturer:
          statisticsString = "M_=";
          break;
        case StatisticCategories.Upos:
          statisticsString = "U_=";
          break;
        default:
          throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
      }
      // The null check comes after the category switch, so an invalid category is reported before
      // a null value.
      if (value == null)
      {
        throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
      }
      statisticsString += value.ToString();
      checkConnection();
      try
      {
        UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics").withArgument(statisticsString)));
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e); 
      }
    }

    public override void UpdateStatistics(Statistic[] statistics)
    {
      UDMCommon.checkParams(statistics);
      // An empty array is rejected with Illegal before any formatting or connection check.
      if (statistics.Length == 0)
      {
        throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
      }
      string[] statisticsParameters = new string[statistics.Length];
      int i = 0;
      foreach (Statistic statistic in statistics)
      {
        if (statistic == null || statistic.Name == null || statistic.Value == null)
        {
          throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
        }
        // Each entry becomes "name=value", and the entries are later joined with commas, so
        // entries A=1 and B=2 give "A=1,B=2". A null entry, name or value throws Illegal partway
        // through the loop.
        statisticsParameters[i++] = statistic.Name + "=" + statistic.Value.ToString();
      }
      // The connection is checked only after every entry has been validated and formatted, so one
      // bad entry means nothing is sent.
      checkConnection();
      try
      {
        UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics").withArgument(string.Join(",", statisticsParameters))));
      }
      catch (Exception e)
      {
        throw UDMCommon.asPosControlException(e);
      }
    }
  }
}
