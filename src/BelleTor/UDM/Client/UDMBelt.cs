using System;
using System.Text;
using log4net;
using Microsoft.PointOfService;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
	/// <summary>
	/// Class UDMBelt implements a POS for .NET adapter to access a JavaPOS service for a Belt device.
	/// </summary>
	[ServiceObject(DeviceType.Belt, "BeltUDMAdapter", 
		"Generic adapter class for " + DeviceType.Belt + " category for accessing JavaPOS " +
		DeviceType.Belt + " device service via UDM", 1, 12)]
	public class UDMBelt : Belt
	{
		internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";
        
		/// <summary>
		/// A single logger is shared by all instances, so log lines from several open belts are
		/// told apart only by timing and context.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(UDMBelt));

		/// <summary>
		/// Guards the creation and release of the device instance so that Open and Close on
		/// different threads cannot both change udmDevice, the factory and the connected flag at
		/// the same time.
		/// </summary>
		private readonly object creationLock = new object();
        
		private IUDMDeviceInstanceFactory udmDeviceInstanceFactory;
		/// <summary>
		/// Volatile because State and checkConnection read it without taking creationLock. It is
		/// true only between a successful registration in Open and the release in Close or in
		/// Open's failure path.
		/// </summary>
		private volatile bool connected = false;

		private IUDMDeviceInstance udmDevice;

		/// <summary>
		/// Precondition for every remote call. It separates "never opened or already closed" from
		/// "opened, but the UDM server link has dropped". The second case carries Int32.MaxValue as
		/// the extended error code so callers can tell the two apart. Order matters: udmDevice may
		/// be null or stale until connected is true.
		/// </summary>
		private void checkConnection()
		{
			if (!connected)
			{
				throw new PosControlException("service object not opened", ErrorCode.Closed);
			}
			if (udmDevice.Disconnected)
			{
				throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed,
					Int32.MaxValue);
			}
		}

		#region Logging methods

		private void logGetProperty(string propertyName)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("{0}.{1} getter called", DeviceType.Belt, propertyName);
			}
		}

		/// <summary>
		/// Returns its argument unchanged, so a getter can log and return in one expression. The
		/// value is formatted only when debug logging is on.
		/// </summary>
		private PropertyType logGetPropertyReturn<PropertyType>(
			string propertyName, PropertyType returnValue)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("{0}.{1} getter returns {2}", DeviceType.Belt, propertyName, UDMCommon.ToString(returnValue));
			}
			return returnValue;
		}

		private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("{0}.{1} = {2} called", DeviceType.Belt, propertyName, UDMCommon.ToString(value));
			}
		}
		
		private void logSetPropertyReturn(string propertyName)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("{0}.{1} setter returns", DeviceType.Belt, propertyName);
			}
		}
		
		/// <summary>
		/// Builds a comma-separated argument list and then strips the trailing comma. For example,
		/// arguments Forward and 3 log as "AdjustItemCount(Forward,3)". With no arguments the
		/// builder stays empty, nothing is removed, and "()" is logged.
		/// </summary>
		private void logMethodCall(string methodName, params object[] argumentList)
		{
			if (log.IsDebugEnabled)
			{
				StringBuilder argumentBuilder = new StringBuilder();
				foreach (object argument in argumentList)
				{
					argumentBuilder.Append(String.Format("{0},", UDMCommon.ToString(argument)));
				}
				if (argumentBuilder.Length > 0)
				{
					argumentBuilder.Remove(argumentBuilder.Length - 1, 1);
				}
				log.DebugFormat("{0}.{1}({2}) called", DeviceType.Belt, methodName, argumentBuilder.ToString());
			}
		}

		private void logMethodCallReturn(string methodName)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("{0}.{1}() returns", DeviceType.Belt, methodName);
			}
		}

		private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("{0}.{1}() returns {2}", DeviceType.Belt, methodName, UDMCommon.ToString(returnValue));
			}
			return returnValue;
		}

		#endregion Logging methods

		#region POS for .NET DeviceBase interface specification

		/// <summary>
		/// Occurs when a Direct I/O event is received from the device.
		/// </summary>
		public override event DirectIOEventHandler DirectIOEvent;
		
		/// <summary>
		/// Occurs when a device’s status has been updated.
		/// </summary>
		public override event StatusUpdateEventHandler StatusUpdateEvent;
		
		/// <summary>
		/// Notify about incoming UDM events from UDM server
		/// </summary>
		/// <param name="udmInstance">UDM device instance</param>
		/// <param name="posEventArgs">UDM event containing POS Direct I/O, status update or device input and error event</param>
		private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("UDM event {0} for {1} received", posEventArgs, DeviceType.Belt);
			}
			
			if (posEventArgs is DirectIOEventArgs)
			{
				if (DirectIOEvent != null)
				{
					DirectIOEventArgs directIOEvent = (DirectIOEventArgs)posEventArgs;
					DirectIOEvent(this, directIOEvent);
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("DirectIO event with event number {0} has been fired",
							directIOEvent.EventNumber);
					}
				}
			}
			else if (posEventArgs is StatusUpdateEventArgs)
			{
				if (StatusUpdateEvent != null)
				{
					StatusUpdateEventArgs statusUpdateEventArgs = (StatusUpdateEventArgs)posEventArgs;
					StatusUpdateEvent(this, statusUpdateEventArgs);
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("StatusUpdate event with status {0} has been fired",
							statusUpdateEventArgs.Status);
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
		#endregion POS for .NET DeviceBase interface specification

		#region POS for .NET SummaryDevice interface specification

		/// <summary>
		/// Gets a value indicating whether auto stop for backward movement is supported.
		/// </summary>
		public override bool CapAutoStopBackward
		{
			get
			{
				logGetProperty("CapAutoStopBackward");
				checkConnection();
				try
				{
					// Every getter follows the same pattern. It checks the connection, calls the
					// Java getter by name, turns an error answer into an exception, and unwraps
					// the typed return value. Any failure, including a wrong answer type on the
					// cast, is rethrown as a PosControlException.
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapAutoStopBackward"));
					UDMCommon.checkForError("CapAutoStopBackward", answer);
					return logGetPropertyReturn("CapAutoStopBackward",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the physical device has the capability for tracking the number of items during backward movement.
		/// </summary>
		public override bool CapAutoStopBackwardItemCount
		{
			get
			{
				logGetProperty("CapAutoStopBackwardItemCount");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapAutoStopBackwardItemCount"));
					UDMCommon.checkForError("CapAutoStopBackwardItemCount", answer);
					return logGetPropertyReturn("CapAutoStopBackwardItemCount",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether auto stop for forward movement is supported.
		/// </summary>
		public override bool CapAutoStopForward
		{
			get
			{
				logGetProperty("CapAutoStopForward");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapAutoStopForward"));
					UDMCommon.checkForError("CapAutoStopForward", answer);
					return logGetPropertyReturn("CapAutoStopForward",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the physical device has the capability for tracking the number of items during forward movement.
		/// </summary>
		public override bool CapAutoStopForwardItemCount
		{
			get
			{
				logGetProperty("CapAutoStopForwardItemCount");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapAutoStopForwardItemCount"));
					UDMCommon.checkForError("CapAutoStopForwardItemCount", answer);
					return logGetPropertyReturn("CapAutoStopForwardItemCount",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the specified firmware version is compatible with the device’s current firmware version.
		/// </summary>
		public override bool CapCompareFirmwareVersion
		{
			get
			{
				logGetProperty("CapCompareFirmwareVersion");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapCompareFirmwareVersion"));
					UDMCommon.checkForError("CapCompareFirmwareVersion", answer);
					return logGetPropertyReturn("CapCompareFirmwareVersion",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the backward light barrier is supported.
		/// </summary>
		public override bool CapLightBarrierBackward
		{
			get
			{
				logGetProperty("CapLightBarrierBackward");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapLightBarrierBackward"));
					UDMCommon.checkForError("CapLightBarrierBackward", answer);
					return logGetPropertyReturn("CapLightBarrierBackward",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the forward light barrier is supported.
		/// </summary>
		public override bool CapLightBarrierForward
		{
			get
			{
				logGetProperty("CapLightBarrierForward");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapLightBarrierForward"));
					UDMCommon.checkForError("CapLightBarrierForward", answer);
					return logGetPropertyReturn("CapLightBarrierForward",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether backward movement is supported.
		/// </summary>
		public override bool CapMoveBackward
		{
			get
			{
				logGetProperty("CapMoveBackward");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapMoveBackward"));
					UDMCommon.checkForError("CapMoveBackward", answer);
					return logGetPropertyReturn("CapMoveBackward",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value that indicates whether power reporting
		/// is supported by the device.
		/// </summary>
		public override PowerReporting CapPowerReporting
		{
			get
			{
				logGetProperty("CapPowerReporting");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapPowerReporting"));
					UDMCommon.checkForError("CapPowerReporting", answer);
					// The remote side transfers enumerations as plain ints. The cast relies on the
					// POS for .NET enum values matching the JavaPOS constants.
					return logGetPropertyReturn("CapPowerReporting",
                        (PowerReporting)((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the backward security flap is supported.
		/// </summary>
		public override bool CapSecurityFlapBackward
		{
			get
			{
				logGetProperty("CapSecurityFlapBackward");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapSecurityFlapBackward"));
					UDMCommon.checkForError("CapSecurityFlapBackward", answer);
					return logGetPropertyReturn("CapSecurityFlapBackward",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the forward security flap is supported.
		/// </summary>
		public override bool CapSecurityFlapForward
		{
			get
			{
				logGetProperty("CapSecurityFlapForward");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapSecurityFlapForward"));
					UDMCommon.checkForError("CapSecurityFlapForward", answer);
					return logGetPropertyReturn("CapSecurityFlapForward",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets the maximum speed steps for backward movement.
		/// </summary>
		public override int CapSpeedStepsBackward
		{
			get
			{
				logGetProperty("CapSpeedStepsBackward");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapSpeedStepsBackward"));
					UDMCommon.checkForError("CapSpeedStepsBackward", answer);
					return logGetPropertyReturn("CapSpeedStepsBackward",
						((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets the maximum speed steps for forward movement.
		/// </summary>
		public override int CapSpeedStepsForward
		{
			get
			{
				logGetProperty("CapSpeedStepsForward");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapSpeedStepsForward"));
					UDMCommon.checkForError("CapSpeedStepsForward", answer);
					return logGetPropertyReturn("CapSpeedStepsForward",
						((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether statistics reporting is supported.
		/// </summary>
		public override bool CapStatisticsReporting
		{
			get
			{
				logGetProperty("CapStatisticsReporting");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapStatisticsReporting"));
					UDMCommon.checkForError("CapStatisticsReporting", answer);
					return logGetPropertyReturn("CapStatisticsReporting",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether a firmware update is supported.
		/// </summary>
		public override bool CapUpdateFirmware
		{
			get
			{
				logGetProperty("CapUpdateFirmware");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapUpdateFirmware"));
					UDMCommon.checkForError("CapUpdateFirmware", answer);
					return logGetPropertyReturn("CapUpdateFirmware",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether statistics updating is supported.
		/// </summary>
		public override bool CapUpdateStatistics
		{
			get
			{
				logGetProperty("CapUpdateStatistics");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCapUpdateStatistics"));
					UDMCommon.checkForError("CapUpdateStatistics", answer);
					return logGetPropertyReturn("CapUpdateStatistics",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		#endregion POS for .NET SummaryDevice interface specification

		#region POS for .NET Belt interface specification
		
		/// <summary>
		/// Gets the number of items after which auto stop for backward movement is done if auto stop for backward is enabled and an item has been detected at a time after the light barrier has been released.
		/// </summary>
		public override int AutoStopBackwardItemCount
		{
			get
			{
				logGetProperty("AutoStopBackwardItemCount");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getAutoStopBackwardItemCount"));
					UDMCommon.checkForError("AutoStopBackwardItemCount", answer);
					return logGetPropertyReturn("AutoStopBackwardItemCount",
						((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		/// <summary>
		/// Gets the number of items after which auto stop for forward movement is done if auto stop for forward is enabled and an item has been detected at a time after the light barrier has been released.
		/// </summary>
		public override int AutoStopForwardItemCount
		{
			get
			{
				logGetProperty("AutoStopForwardItemCount");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getAutoStopForwardItemCount"));
					UDMCommon.checkForError("AutoStopForwardItemCount", answer);
					return logGetPropertyReturn("AutoStopForwardItemCount",
						((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets checkHealthText.
		/// </summary>
		public override string CheckHealthText
		{
			get
			{
				logGetProperty("CheckHealthText");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getCheckHealthText"));
					UDMCommon.checkForError("CheckHealthText", answer);
					return logGetPropertyReturn("CheckHealthText",
						((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether claim is successful.
		/// </summary>
		public override bool Claimed
		{
			get
			{
				logGetProperty("Claimed");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getClaimed"));
					UDMCommon.checkForError("Claimed", answer);
					return logGetPropertyReturn("Claimed",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		/// <summary>
		/// Gets the description of the device service object.
		/// </summary>
		public override string ServiceObjectDescription
		{
			get
			{
				logGetProperty("ServiceObjectDescription");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getDeviceServiceDescription"));
					UDMCommon.checkForError("ServiceObjectDescription", answer);
					return logGetPropertyReturn("ServiceObjectDescription",
						((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		/// <summary>
		/// Gets the combined version of the installed Unified POS device service base (Unified POS Release Major.Minor) and the device service (Unified POS Device Service {Device title} {vendor} {model} Major.Minor.Release); for example, "1.0.0" where "1.0" is the installed Unified POS device service base and ".0" is the installed device service.
		/// 
		/// [for POS for .NET]
		/// Returns a System.Version object containing the version object of the device class.
		/// </summary>
		public override Version ServiceObjectVersion
		{
			get
			{
				logGetProperty("ServiceObjectVersion");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getDeviceServiceVersion"));
					UDMCommon.checkForError("ServiceObjectVersion", answer);
					// The service version is packed as major*1000000 + minor*1000 + build. For
					// example, 1014002 becomes 1.14.2. A negative value would make the Version
					// constructor throw, and that exception is rethrown as a PosControlException.
					int versionNumber = ((IUDMCallAnswer)answer).ReturnValue<int>();
					return logGetPropertyReturn("ServiceObjectVersion", new Version(
						versionNumber / 1000000, versionNumber % 1000000 / 1000, versionNumber % 1000));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the beginning of the backward movement is under way.
		/// </summary>
		public override bool LightBarrierBackwardInterrupted
		{
			get
			{
				logGetProperty("LightBarrierBackwardInterrupted");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getLightBarrierBackwardInterrupted"));
					UDMCommon.checkForError("LightBarrierBackwardInterrupted", answer);
					return logGetPropertyReturn("LightBarrierBackwardInterrupted",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the beginning of the forward movement is under way.
		/// </summary>
		public override bool LightBarrierForwardInterrupted
		{
			get
			{
				logGetProperty("LightBarrierForwardInterrupted");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getLightBarrierForwardInterrupted"));
					UDMCommon.checkForError("LightBarrierForwardInterrupted", answer);
					return logGetPropertyReturn("LightBarrierForwardInterrupted",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets the motion status.
		/// </summary>
		public override BeltMotionStatus MotionStatus
		{
			get
			{
				logGetProperty("MotionStatus");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getMotionStatus"));
					UDMCommon.checkForError("MotionStatus", answer);
					return logGetPropertyReturn("MotionStatus",
                        (BeltMotionStatus)((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		/// <summary>
		/// Gets the description of the physical device.
		/// </summary>
		public override string DeviceDescription
		{
			get
			{
				logGetProperty("DeviceDescription");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getPhysicalDeviceDescription"));
					UDMCommon.checkForError("DeviceDescription", answer);
					return logGetPropertyReturn("DeviceDescription",
						((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets the name of the physical device.
		/// </summary>
		public override string DeviceName
		{
			get
			{
				logGetProperty("DeviceName");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getPhysicalDeviceName"));
					UDMCommon.checkForError("DeviceName", answer);
					return logGetPropertyReturn("DeviceName",
						((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets the current power state of the physical device.
		/// </summary>
		public override PowerState PowerState
		{
			get
			{
				logGetProperty("PowerState");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getPowerState"));
					UDMCommon.checkForError("PowerState", answer);
					return logGetPropertyReturn("PowerState",
                        (PowerState)((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether backward security flap was opened by an object after it was released from the close limit light barrier.
		/// </summary>
		public override bool SecurityFlapBackwardOpened
		{
			get
			{
				logGetProperty("SecurityFlapBackwardOpened");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getSecurityFlapBackwardOpened"));
					UDMCommon.checkForError("SecurityFlapBackwardOpened", answer);
					return logGetPropertyReturn("SecurityFlapBackwardOpened",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether forward security flap was opened by an object after it was released from the close limit light barrier. 
		/// </summary>
		public override bool SecurityFlapForwardOpened
		{
			get
			{
				logGetProperty("SecurityFlapForwardOpened");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getSecurityFlapForwardOpened"));
					UDMCommon.checkForError("SecurityFlapForwardOpened", answer);
					return logGetPropertyReturn("SecurityFlapForwardOpened",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets the State of the device object.
		/// </summary>
		public override ControlState State
		{
			get
			{
				logGetProperty("State");
				// State is the one getter that never throws for a closed or broken link. Not
				// connected reports Closed, and a dropped server link reports Idle without a
				// remote call. This lets the application query state safely after a disconnect.
				if (!connected)
				{
					return ControlState.Closed;
				}
				if (udmDevice.Disconnected)
				{
					return ControlState.Idle;
				}

				// From here on both conditions are known to hold. The call is kept so the check is
				// repeated right before the remote call.
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getState"));
					UDMCommon.checkForError("State", answer);
					return logGetPropertyReturn("State", (ControlState)
						((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the device stops automatically after an item is recognized and a defined delay time after the item has released the backward light barrier. 
		/// </summary>
		public override bool AutoStopBackward
		{
			get
			{
				logGetProperty("AutoStopBackward");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getAutoStopBackward"));
					UDMCommon.checkForError("AutoStopBackward", answer);
					return logGetPropertyReturn("AutoStopBackward",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
			set
			{
				logSetProperty("AutoStopBackward", value);
				checkConnection();
				try
				{
					// Setters send the value as the single argument of the Java setter. The
					// setter-return log is written only after the remote side accepted the value.
					UDMCommon.checkForError("AutoStopBackward",
						udmDevice.call(udmDevice.method("setAutoStopBackward").withArgument(value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
				logSetPropertyReturn("AutoStopBackward");
			}
		}
		
		/// <summary>
		/// Gets or sets the delay time in milliseconds for auto stop in backward movement.
		/// </summary>
		public override int AutoStopBackwardDelayTime
		{
			get
			{
				logGetProperty("AutoStopBackwardDelayTime");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getAutoStopBackwardDelayTime"));
					UDMCommon.checkForError("AutoStopBackwardDelayTime", answer);
					return logGetPropertyReturn("AutoStopBackwardDelayTime",
						((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
			set
			{
				logSetProperty("AutoStopBackwardDelayTime", value);
				checkConnection();
				try
				{
					UDMCommon.checkForError("AutoStopBackwardDelayTime",
						udmDevice.call(udmDevice.method("setAutoStopBackwardDelayTime").withArgument(value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
				logSetPropertyReturn("AutoStopBackwardDelayTime");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the device stops automatically after an item is recognized and a defined delay time after the item has released the forward light barrier. 
		/// </summary>
		public override bool AutoStopForward
		{
			get
			{
				logGetProperty("AutoStopForward");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getAutoStopForward"));
					UDMCommon.checkForError("AutoStopForward", answer);
					return logGetPropertyReturn("AutoStopForward",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
			set
			{
				logSetProperty("AutoStopForward", value);
				checkConnection();
				try
				{
					UDMCommon.checkForError("AutoStopForward",
						udmDevice.call(udmDevice.method("setAutoStopForward").withArgument(value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
				logSetPropertyReturn("AutoStopForward");
			}
		}
		
		/// <summary>
		/// Gets or sets the delay time in milliseconds for auto stop in forward movement.
		/// </summary>
		public override int AutoStopForwardDelayTime
		{
			get
			{
				logGetProperty("AutoStopForwardDelayTime");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getAutoStopForwardDelayTime"));
					UDMCommon.checkForError("AutoStopForwardDelayTime", answer);
					return logGetPropertyReturn("AutoStopForwardDelayTime",
						((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
			set
			{
				logSetProperty("AutoStopForwardDelayTime", value);
				checkConnection();
				try
				{
					UDMCommon.checkForError("AutoStopForwardDelayTime",
						udmDevice.call(udmDevice.method("setAutoStopForwardDelayTime").withArgument(value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
				logSetPropertyReturn("AutoStopForwardDelayTime");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the device is enabled (TRUE) or disabled (FALSE).
		/// </summary>
		public override bool DeviceEnabled
		{
			get
			{
				logGetProperty("DeviceEnabled");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getDeviceEnabled"));
					UDMCommon.checkForError("DeviceEnabled", answer);
					return logGetPropertyReturn("DeviceEnabled",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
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
					UDMCommon.checkForError("DeviceEnabled",
						udmDevice.call(udmDevice.method("setDeviceEnabled").withArgument(value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
				logSetPropertyReturn("DeviceEnabled");
			}
		}
		
		/// <summary>
		/// Gets or sets whether the service object freezes events received from the device.
		/// 
		/// [for POS for .NET]
		/// Setting is not applicable for Unified POS. 
		/// This property serves as a dummy for POS for .NET applications only.
		/// </summary>
		public override bool FreezeEvents
		{
			get
			{
				logGetProperty("FreezeEvents");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getFreezeEvents"));
					UDMCommon.checkForError("FreezeEvents", answer);
					return logGetPropertyReturn("FreezeEvents",
						((IUDMCallAnswer)answer).ReturnValue<bool>());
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
					UDMCommon.checkForError("FreezeEvents",
						udmDevice.call(udmDevice.method("setFreezeEvents").withArgument(value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
				logSetPropertyReturn("FreezeEvents");
			}
		}
		
		/// <summary>
		/// Gets or sets a value that specifies the power reporting mode for the physical device.
		/// </summary>
		public override PowerNotification PowerNotify
		{
			get
			{
				logGetProperty("PowerNotify");
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method(
						"getPowerNotify"));
					UDMCommon.checkForError("PowerNotify", answer);
					return logGetPropertyReturn("PowerNotify",
                        (PowerNotification)((IUDMCallAnswer)answer).ReturnValue<int>());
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
					// Sent as an int because the remote interface carries enumerations as their
					// numeric value.
					UDMCommon.checkForError("PowerNotify",
						udmDevice.call(udmDevice.method("setPowerNotify").withArgument((int)value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
				logSetPropertyReturn("PowerNotify");
			}
		}

		/// <summary>
		/// Increments or decrements the item count by the parameter count.
		/// </summary>
		/// <param name="direction">
		/// Direction of the belt:
		/// 	Forward
		/// 	Backward
		/// </param>
		/// <param name="count">
		/// Quantity by which to increment (count > 0) or decrement (count &lt; 0) the item count.
		/// </param>
		public override void AdjustItemCount(BeltDirection direction, int count)
		{
			logMethodCall("AdjustItemCount", new object[] { direction, count });
			// Arguments are validated locally before the connection check, so a bad argument is
			// reported even when the device is closed.
			UDMCommon.checkParams(new object[] { direction, count });
			checkConnection();
			try
			{
				UDMCommon.checkForError("AdjustItemCount",
					udmDevice.call(udmDevice.method("adjustItemCount").withArgument((int)direction).withArgument(count)));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
			logMethodCallReturn("AdjustItemCount");
		}
		
		/// <summary>
		/// Tests the health of the device and communications with the device.
		/// </summary>
		/// <param name="level">
		/// Level of the check:
		/// 	Internal
		/// 	External
		/// 	EndToEnd
		/// 	Interactive
		/// 	OPOS extended levels
		/// </param>
		/// <returns>
		/// Value of the CheckHealthText property.
		/// </returns>
		public override string CheckHealth(HealthCheckLevel level)
		{
			logMethodCall("CheckHealth");
			checkConnection();
			try
			{
				UDMCommon.checkForError("CheckHealth",
					udmDevice.call(udmDevice.method("checkHealth").withArgument((int)level)));
				// The remote checkHealth does not return the text, so a second remote call reads
				// CheckHealthText. The result is that of the last health check on the device
				// service.
				return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		/// <summary>
		/// Requests an exclusive use of the physical device.
		/// </summary>
		/// <param name="timeout">
		/// Timeout value in milliseconds.
		/// The control should block further execution until exclusive access can be granted or the timeout has expired.
		/// </param>
		public override void Claim(int timeout)
		{
			logMethodCall("Claim", new object[] { timeout });
			UDMCommon.checkParams(new object[] { timeout });
			checkConnection();
			try
			{
				UDMCommon.checkForError("Claim",
					udmDevice.call(udmDevice.method("claim").withArgument(timeout)));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
			logMethodCallReturn("Claim");
		}

		/// <summary>
		/// Closes communication with the service object for the device.
		/// </summary>
		public override void Close()
		{
			// Close always tries to release the local device instance, even when the remote close
			// fails or the server link is already gone.
			logMethodCall("Close");
			
			try
			{
				if (!connected)
				{
					throw new PosControlException("service object not opened", ErrorCode.Closed);
				}
				
				// Sending close over a dropped link would only fail, so it is skipped and only the
				// local cleanup runs.
				if (!udmDevice.Disconnected)
				{
					UDMCommon.checkForError("Close", udmDevice.call(udmDevice.method("close")));
				}
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
			finally
			{
				// Runs also after the "not opened" exception above. In that case connected is
				// false and nothing is released. The lock keeps this release from interleaving
				// with a concurrent Open.
				lock (creationLock)
				{
					if (connected)
					{
						// The handler is detached before the instance is released, so no event
						// reaches this object after Close.
						udmDevice.UDMEvent -= onUDMEvent;
						udmDeviceInstanceFactory.releaseInstance(udmDevice);
						connected = false;
					}
				}
			}
			
			logMethodCallReturn("Close");
		}

		/// <summary>
		/// Compares the firmware version of the physical device to that in the specified firmware file.
		/// </summary>
		/// <param name="firmwareFileName">File name of the firmware file.</param>
		/// <returns>
		///	Result of the comparison:
		/// 	OK
		/// 	BadFirmware
		/// 	TooOld
		/// 	TooNew
		/// 	Different
		/// </returns>
		public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
		{
			logMethodCall("CompareFirmwareVersion", new object[] { firmwareFileName });
			UDMCommon.checkParams(new object[] { firmwareFileName });
			checkConnection();
			try
			{
				// The int[1] argument stands in for the JavaPOS out-parameter. The comparison
				// result comes back in element 0 of the returned array.
				IUDMAnswer answer = udmDevice.call(udmDevice.method(
					"compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new int[1]));
				UDMCommon.checkForError("CompareFirmwareVersion", answer);
				
				IUDMCallAnswer callAnswer = answer as IUDMCallAnswer;
				// Checked explicitly so that a malformed answer gives a clear Failure error
				// instead of an index or cast error.
				if (callAnswer.ReturnArgumentsCount < 1)
				{
					string error = "the answer received from UDM server has less than 1 return argument";
					log.Error("CompareFirmwareResult: " + error);
					throw new PosControlException(error, ErrorCode.Failure);
				}
				return logMethodCallReturnWithValue("CompareFirmwareVersion",
					(CompareFirmwareResult)callAnswer.ReturnValue<int[]>()[0]);
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		/// <summary>
		/// Executes direct I/O request from application to service object.
		/// </summary>
		/// <param name="data">Data to be passed.</param>
		/// <param name="obj">Object any application wants to pass through.</param>
		/// <returns>DirectIOData containing data and object to be passed.</returns>
		public override DirectIOData DirectIO(int command, int data, object obj)
		{
			logMethodCall("DirectIO", new object[] { data, obj });
			int[] inData;
			object inObject;
			// The application's data and object are reshaped into the int array and object form
			// the Java directIO expects. The command is passed through unchanged.
			UDMCommon.convertDirectIOArguments(data, obj, out inData, out inObject);
			
			checkConnection();
			try
			{
				IUDMAnswer answer;
				// Only string and string[] are forwarded. Any other type reaching this point means
				// the conversion produced something the remote call cannot carry.
				if (inObject is string)
				{
					answer = udmDevice.call(udmDevice.method(
					"directIO").withArgument(command).withArgument(inData).withArgument((string)inObject));
				}
				else if (inObject is string[])
				{
					answer = udmDevice.call(udmDevice.method(
						"directIO").withArgument(command).withArgument(inData).withArgument((string[])inObject));
				}
				else
				{
					throw new PosControlException(
						"DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type",
						ErrorCode.Failure);
				}
				UDMCommon.checkForError("DirectIO", answer);

				IUDMCallAnswer callAnswer = answer as IUDMCallAnswer;
				// The answer holds the updated int array and, when the object was a string array,
				// the updated strings as well. Return arguments are indexed from 1 here.
				if (callAnswer.ReturnArgumentsCount == 2)
				{
					return logMethodCallReturnWithValue("DirectIO",
						UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1),
							callAnswer.ReturnArgument<string[]>(2)));
				}
				if (callAnswer.ReturnArgumentsCount == 1)
				{
					return logMethodCallReturnWithValue("DirectIO",
						UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<int[]>(1)));
				}

				string error = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
				log.Error("DirectIO: " + error);
				throw new PosControlException(error, ErrorCode.Failure);
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		/// <summary>
		/// Performs backward movement.
		/// </summary>
		/// <param name="speed">Device specific speed value.</param>
		public override void MoveBackward(int speed)
		{
			logMethodCall("MoveBackward", new object[] { speed });
			UDMCommon.checkParams(new object[] { speed });
			checkConnection();
			try
			{
				UDMCommon.checkForError("MoveBackward",
					udmDevice.call(udmDevice.method("moveBackward").withArgument(speed)));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
			logMethodCallReturn("MoveBackward");
		}
		
		/// <summary>
		/// Performs forward movement.
		/// </summary>
		/// <param name="speed">Device specific speed value.</param>
		public override void MoveForward(int speed)
		{
			logMethodCall("MoveForward", new object[] { speed });
			UDMCommon.checkParams(new object[] { speed });
			checkConnection();
			try
			{
				UDMCommon.checkForError("MoveForward",
					udmDevice.call(udmDevice.method("moveForward").withArgument(speed)));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
			logMethodCallReturn("MoveForward");
		}

		/// <summary>
		/// Opens a device for exclusive or shared access.
		/// </summary>
		public override void Open()
		{
			// Open runs in two phases. Instance creation and event registration happen under
			// creationLock. The remote open runs outside the lock so that a slow server does not
			// block Close or State.
			logMethodCall("Open");
			
			try
			{
				lock (creationLock)
				{
					// Reopening is allowed when the earlier instance lost its server link. In that
					// case a new instance replaces it without the old one being released here.
					if (connected && !udmDevice.Disconnected)
					{
						throw new PosControlException("device already opened and connected to an UDM device",
							ErrorCode.Illegal);
					}

					// A fresh factory is created on every Open. Close and Open's failure path
					// release the instance through the same factory that created it.
					udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();

					udmDevice = udmDeviceInstanceFactory.createInstance(DeviceType.Belt);
					if (udmDevice == null)
					{
						string error = "UDM device instance for category '" + DeviceType.Belt + "' could not be created";
						log.Error(error);
						throw new PosControlException(error, ErrorCode.NoService);
					}
					// The handler is attached before the remote open, so events raised during
					// opening are not missed.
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
				// The name of the JavaPOS device entry is read from the POS for .NET configuration
				// under JAVA_OPENNAME_CONF_PROPERTY and passed to the remote open.
				string jposOpenNameValue = GetConfigurationProperty(UDMBelt.JAVA_OPENNAME_CONF_PROPERTY);
				
				IUDMAnswer answer = udmDevice.call(udmDevice.method("open").withArgument(jposOpenNameValue));
				UDMCommon.checkForError("Open", answer);
			}
			catch (Exception e)
			{
				// If the remote open fails, the instance is released and connected is reset, so a
				// later Open starts cleanly. The event handler is detached first, as in Close.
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

		/// <summary>
		/// Releases exclusive access of the PosCommon device.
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
		/// Resets the belt.
		/// </summary>
		public override void ResetBelt()
		{
			logMethodCall("ResetBelt");
			UDMCommon.checkParams();
			checkConnection();
			try
			{
				UDMCommon.checkForError("ResetBelt", udmDevice.call(udmDevice.method("resetBelt")));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}			
			logMethodCallReturn("ResetBelt");
		}
		
		/// <summary>
		/// Resets item count to 0.
		/// </summary>
		/// <param name="direction">
		/// Direction of the belt:
		/// 	Forward
		/// 	Backward
		/// </param>
		public override void ResetItemCount(BeltDirection direction)
		{
			logMethodCall("ResetItemCount", new object[] { direction });
			UDMCommon.checkParams (new object[] { direction });
			checkConnection();
			try
			{
				UDMCommon.checkForError("ResetItemCount", udmDevice.call(udmDevice.method("resetItemCount").withArgument((int)direction)));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}			
			logMethodCallReturn("ResetItemCount");
		}
		
		/// <summary>
		/// Resets the specified statistic.
		/// </summary>
		/// <param name="statistic">Statistic to reset.</param>
		public override void ResetStatistic(string statistic)
		{
			UDMCommon.checkParams(new object[] { statistic });
			checkConnection();
			try
			{
				// JavaPOS has no single-statistic reset, so the name is passed to resetStatistics
				// as a one-element list.
				UDMCommon.checkForError("ResetStatistic", udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic)));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		/// <summary>
		/// Resets the specified statistics.
		/// </summary>
		/// <param name="statistics">Statistics to be reseted.</param>
		public override void ResetStatistics(string[] statistics)
		{
			// The names are sent as one comma-separated string. For example, {"a","b"} becomes
			// "a,b".
			UDMCommon.checkParams(statistics);
			checkConnection();
			try
			{
				UDMCommon.checkForError("ResetStatistics",
					udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Join(",", statistics))));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		
		/// <summary>
		/// Resets the specified category of statistics.
		/// [for POS for .NET]
		/// </summary>
		/// <param name="statistics">StatisticCategories indicated statistics to be reset.</param>
		public override void ResetStatistics(StatisticCategories statistics)
		{
			UDMCommon.checkParams(new object[] { statistics });
			string statisticCategory;
			// Categories map to the string form JavaPOS uses. An empty string means all
			// statistics, and "M_" and "U_" select manufacturer and UPOS statistics.
			switch (statistics)
			{
				case StatisticCategories.All:
					statisticCategory = String.Empty;
					break;
				case StatisticCategories.Manufacturer:
					statisticCategory = "M_";
					break;
				case StatisticCategories.Upos:
					statisticCategory = "U_";
					break;
				default:
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}
			
			checkConnection();
			try
			{
				UDMCommon.checkForError("ResetStatistics",
					udmDevice.call(udmDevice.method("resetStatistics").withArgument(statisticCategory)));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		
		/// <summary>
		/// Resets all statistics.
		/// [for POS for .NET]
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
		/// Retrieves the specified statistic.
		/// </summary>
		/// <param name="statistic">Statistic to be retrieved.</param>
		/// <returns>String containing the substance of the statistic.</returns>
		public override string RetrieveStatistic(string statistic)
		{
			UDMCommon.checkParams(new object[] { statistic });
			checkConnection();
			try
			{
				// Mapped onto retrieveStatistics with a one-element list. The answer is an
				// XML-free string only in the sense that it is passed back exactly as received.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
				UDMCommon.checkForError("RetrieveStatistic", answer);
				return (answer as IUDMCallAnswer).ReturnValue<string>();
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		
		/// <summary>
		/// Retrieves the specified statistics.
		/// </summary>
		/// <param name="statistics">String containing list of statistics, separated by commas without white spaces, to be retrieved.</param>
		/// <returns>String containing the substance of the requested statistics.</returns>
		public override string RetrieveStatistics(string[] statistics)
		{
			UDMCommon.checkParams(statistics);
			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(
					udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
				UDMCommon.checkForError("RetrieveStatistics", answer);
				return (answer as IUDMCallAnswer).ReturnValue<string>();
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		
		/// <summary>
		/// Retrieves the specified category of statistics.
		/// [for POS for .NET]
		/// </summary>
		/// <param name="statistics">StatisticCategories indicated statistics to be retrieved.</param>
		/// <returns>String containing the substance of the requested statistics.</returns>
		public override string RetrieveStatistics(StatisticCategories statistics)
		{
			UDMCommon.checkParams(new object[] { statistics });
			string statisticCategory;
			switch (statistics)
			{
				case StatisticCategories.All:
					statisticCategory = String.Empty;
					break;
				case StatisticCategories.Manufacturer:
					statisticCategory = "M_";
					break;
				case StatisticCategories.Upos:
					statisticCategory = "U_";
					break;
				default:
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}
			
			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statisticCategory));
				UDMCommon.checkForError("RetrieveStatistics", answer);
				return (answer as IUDMCallAnswer).ReturnValue<string>();
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		
		/// <summary>
		/// Retrieves all statistics.
		/// [for POS for .NET]
		/// </summary>
		/// <returns>String containing the substance of the requested statistics.</returns>
		public override string RetrieveStatistics()
		{
			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Empty));
				UDMCommon.checkForError("RetrieveStatistics", answer);
				return (answer as IUDMCallAnswer).ReturnValue<string>();
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		
		/// <summary>
		/// Stops the belt.
		/// </summary>
		public override void StopBelt()
		{
			logMethodCall("StopBelt");
			UDMCommon.checkParams();
			checkConnection();
			try
			{
				UDMCommon.checkForError("StopBelt", udmDevice.call(udmDevice.method("stopBelt")));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}			
			logMethodCallReturn("StopBelt");
		}
		
		/// <summary>
		/// Updates the firmware of the physical device with the file specified in firmwareFileName.
		/// </summary>
		/// <param name="firmwareFileName">File name of the firmware file.</param>
		public override void UpdateFirmware(string firmwareFileName)
		{
			logMethodCall("UpdateFirmware", new object[] { firmwareFileName });
			UDMCommon.checkParams(new object[] { firmwareFileName });
			checkConnection();
			try
			{
				UDMCommon.checkForError("UpdateFirmware",
					udmDevice.call(udmDevice.method("updateFirmware").withArgument(firmwareFileName)));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}			
			logMethodCallReturn("UpdateFirmware");
		}

		/// <summary>
		/// Updates overall statistic.
		/// </summary>
		/// <param name="name">Name of the statistic.</param>
		/// <param name="value">Value as Int32, String or Boolean.</param>
		public override void UpdateStatistic(string name, object value)
		{
			UDMCommon.checkParams(new object[] { name, value });
			checkConnection();
			try
			{
				// Sent as "name=value". For example, name "Count" with value 0 becomes "Count=0".
				// A null value fails here with a NullReferenceException, which is rethrown as a
				// PosControlException, unless checkParams already rejected it.
				UDMCommon.checkForError("UpdateStatistic", udmDevice.call(udmDevice.method("updateStatistics").withArgument(name + "=" + value.ToString())));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		/// <summary>
		/// Updates particular category of statistics.
		/// [for POS for .NET]
		/// </summary>
		/// <param name="statistics">StatisticCategories indicated statistics to be updated.</param>
		/// <param name="value">The new statistics value.</param>
		public override void UpdateStatistics(StatisticCategories statistics, object value)
		{
			UDMCommon.checkParams(new object[] { statistics, value });
			string statisticCategory;
			// Built as category prefix, "=" and then the value. For example, Upos with 0 gives
			// "U_=0", and All with 0 gives "=0", meaning every statistic.
			switch (statistics)
			{
				case StatisticCategories.All:
					statisticCategory = "=";
					break;
				case StatisticCategories.Manufacturer:
					statisticCategory = "M_=";
					break;
				case StatisticCategories.Upos:
					statisticCategory = "U_=";
					break;
				default:
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}
			if (value == null)
			{
				throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}
			statisticCategory += value.ToString();
			
			checkConnection();
			try
			{
				UDMCommon.checkForError("UpdateStatistics",
					udmDevice.call(udmDevice.method("updateStatistics").withArgument(statisticCategory)));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		
		/// <summary>
		/// Updates listed statistics.
		/// [for POS for .NET]
		/// </summary>
		/// <param name="statistics">Array of Statistic instances.</param>
		public override void UpdateStatistics(Statistic[] statistics)
		{
			UDMCommon.checkParams(statistics);
			// An empty array is rejected, because joining it would send an empty string, which the
			// remote side reads as every statistic.
			if (statistics.Length == 0)
			{
				throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}
			string[] nameValueList = new string[statistics.Length];
			int listIndex = 0;
			foreach (Statistic statistic in statistics)
			{
				if (statistic == null || statistic.Name == null || statistic.Value == null)
				{
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
				}
				// Pairs are joined later with commas. For example, Name "a" with Value 1 and Name
				// "b" with Value 2 give "a=1,b=2". Any comma or "=" inside a name or value is sent
				// unescaped.
				nameValueList[listIndex++] = statistic.Name + "=" + statistic.Value.ToString();
			}
			checkConnection();
			try
			{
				UDMCommon.checkForError("UpdateStatistics",
					udmDevice.call(udmDevice.method("updateStatistics").withArgument(String.Join(",", nameValueList))));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		#endregion POS for .NET Belt interface specification
 }
}
