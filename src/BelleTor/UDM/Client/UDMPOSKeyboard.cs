/*
 * Exposes a keyboard device to POS for .NET by forwarding each PosKeyboard property and method to
 * a remote device instance. Open builds a device instance through
 * ConfigurableUDMInstanceDeviceFactory, subscribes onUDMEvent, marks the object connected and then
 * sends a remote "open" carrying the configured JavaPOS open name. Every other member runs
 * checkConnection first. It then issues a named call such as "getDataCount" or "claim" on
 * udmDevice, passes the answer to UDMCommon.checkForError and reads the typed return value.
 * Failures are rethrown through UDMCommon.asPosControlException. Remote events come back through
 * onUDMEvent and are raised to the handlers added via the four event overrides, and Close tears
 * down the subscription and releases the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using log4net;
using Microsoft.PointOfService;

namespace BelleTor.UDM.Client
{
	/// <summary>
	/// The attribute lets POS for .NET discover this class as a PosKeyboard service object under
	/// the name given here.
	/// </summary>
	[ServiceObject(DeviceType.PosKeyboard, "PosKeyboardUDMAdapter", "Generic adapter class for PosKeyboard category for accessing JavaPOS POSKeyboard device service via UDM", 1, 12)]
	public class UDMPOSKeyboard : PosKeyboard
	{
		/// <summary>
		/// Key looked up with GetConfigurationProperty in Open; its value becomes the single
		/// argument of the remote "open" call.
		/// </summary>
		internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";

		/// <summary>
		/// Shared by all instances; every logging helper below checks IsDebugEnabled first, so
		/// formatting arguments costs nothing when debug logging is off.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(UDMPOSKeyboard));

		/// <summary>
		/// Replaced with a new factory on each Open; the same factory must be used to release
		/// udmDevice in Close or in the Open failure path.
		/// </summary>
		private Contract.IUDMDeviceInstanceFactory udmDeviceInstanceFactory;
		/// <summary>
		/// Serialises the setup in Open and the teardown in Close so connected, udmDevice and the
		/// event subscription change together.
		/// </summary>
		private readonly Object creationLock = new Object();

		/// <summary>
		/// Volatile because getters on other threads read it without taking creationLock; it
		/// becomes true only after the instance exists and onUDMEvent is subscribed, and false
		/// again after release.
		/// </summary>
		private volatile bool connected = false;

		/// <summary>
		/// Assigned in Open and not cleared by Close, so its value only means something while
		/// connected is true.
		/// </summary>
		private Contract.IUDMDeviceInstance udmDevice;

		/// <summary>
		/// Guard run before remote calls. Both failures use ErrorCode.Closed, and the disconnected
		/// case adds int.MaxValue as a third argument so it can be told apart from a service that
		/// was never opened.
		/// </summary>
		private void checkConnection()
		{
			// Checked before touching udmDevice, which is still null if Open has never succeeded.
			if (!connected)
				throw new PosControlException("service object not opened", ErrorCode.Closed);

			if (udmDevice.Disconnected)
				throw new PosControlException(
						"service object disconnected from UDM server",
						ErrorCode.Closed,
						int.MaxValue
					);
		}

		private void logGetProperty(string propertyName)
		{
			if (log.IsDebugEnabled)
				log.DebugFormat("PosKeyboard.{0} getter called", propertyName);
		}

		/// <summary>
		/// Hands the value straight back so a getter can log and return in one expression.
		/// </summary>
		private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue)
		{
			if (log.IsDebugEnabled)
				log.DebugFormat("PosKeyboard.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));

			return returnValue;
		}

		/// <summary>
		/// Logs the value a setter received before any remote call, so failed sets are still
		/// visible in the log.
		/// </summary>
		private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
		{
			if (log.IsDebugEnabled)
				log.DebugFormat("PosKeyboard.{0} = {1} called", propertyName, UDMCommon.ToString(value));
		}

		private void logSetPropertyReturn(string propertyName)
		{
			if (log.IsDebugEnabled)
				log.DebugFormat("PosKeyboard.{0} setter returns", propertyName);
		}

		/// <summary>
		/// Renders the arguments as a comma-separated list; for example logMethodCall("Claim",
		/// 1000) logs "PosKeyboard.Claim(1000) called", with each argument formatted by
		/// UDMCommon.ToString.
		/// </summary>
		private void logMethodCall(string methodName, params object[] argumentList)
		{
			if (log.IsDebugEnabled)
			{
				var message = new System.Text.StringBuilder();

				foreach (object obj in argumentList)
					message.Append(String.Format("{0},", UDMCommon.ToString(obj)));

				// Drops the trailing comma; with no arguments the builder is empty and the log
				// shows "()".
				if (message.Length > 0)
					message.Remove(message.Length - 1, 1);

				log.DebugFormat("PosKeyboard.{0}({1}) called", methodName, message.ToString());
			}
		}

		private void logMethodCallReturn(string methodName)
		{
			if (log.IsDebugEnabled)
				log.DebugFormat("PosKeyboard.{0}() returns", methodName);
		}

		/// <summary>
		/// Like logGetPropertyReturn, returns its input unchanged so methods can log the result
		/// inline.
		/// </summary>
		private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue)
		{
			if (log.IsDebugEnabled)
				log.DebugFormat("PosKeyboard.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));

			return returnValue;
		}

		#region PosKeyboard overrides

		#region Events

		/// <summary>
		/// Each event stores its handlers in a private delegate field so onUDMEvent can raise them
		/// itself; Synchronized locks the instance during add and remove so concurrent
		/// subscriptions are not lost.
		/// </summary>
		public override event DataEventHandler DataEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { DataInt += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { DataInt -= value; }
		}
		public override event DirectIOEventHandler DirectIOEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { DirectIOInt += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { DirectIOInt -= value; }
		}
		public override event DeviceErrorEventHandler ErrorEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { ErrorInt += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { ErrorInt -= value; }
		}
		public override event StatusUpdateEventHandler StatusUpdateEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { StatusUpdateInt += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { StatusUpdateInt -= value; }
		}

		/// <summary>
		/// Backing delegates read by onUDMEvent; a null field means nobody is subscribed and the
		/// matching event is dropped.
		/// </summary>
		private DataEventHandler DataInt;
		private DirectIOEventHandler DirectIOInt;
		private DeviceErrorEventHandler ErrorInt;
		private StatusUpdateEventHandler StatusUpdateInt;

		/// <summary>
		/// Subscribed to udmDevice.UDMEvent in Open. It picks the target event by the runtime type
		/// of the arguments and passes this object as the sender, so handlers see the service
		/// object rather than the remote instance.
		/// </summary>
		private void onUDMEvent(Contract.IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
		{
			if (log.IsDebugEnabled)
				log.DebugFormat("UDM event {0} for PosKeyboard received", posEventArgs);

			if (posEventArgs is DataEventArgs)
			{
				// The delegate is copied to a local first so a handler removed on another thread
				// between the null check and the call cannot leave a null invocation.
				var handler = DataInt;
				if (handler != null)
				{
					DataEventArgs data = (DataEventArgs)posEventArgs;
					handler(this, data);

					if (log.IsDebugEnabled)
						log.DebugFormat("Data event with status {0} has been fired", data.Status);
				}
			}
			else if (posEventArgs is DirectIOEventArgs)
			{
				var handler = DirectIOInt;
				if (handler != null)
				{
					DirectIOEventArgs directIO = (DirectIOEventArgs)posEventArgs;
					handler(this, directIO);

					if (log.IsDebugEnabled)
						log.DebugFormat("DirectIO event with event number {0} has been fired", directIO.EventNumber);
				}
			}
			else if (posEventArgs is DeviceErrorEventArgs)
			{
				var handler = ErrorInt;
				if (handler != null)
				{
					DeviceErrorEventArgs errorEvent = (DeviceErrorEventArgs)posEventArgs;
					// The handler runs before the response is sent, so any change a handler makes
					// to ErrorResponse is what goes back to the remote device.
					handler(this, errorEvent);

					if (log.IsDebugEnabled)
					{
						log.DebugFormat("error event with error {0}/{1} has been fired", errorEvent.ErrorCode, errorEvent.ErrorCodeExtended);
						log.DebugFormat("send back error event response {0}", errorEvent.ErrorResponse);
					}

					// Reached only when an error handler is subscribed.
					udmDevice.sendErrorEventResponse(errorEvent.ErrorResponse);
				}
			}
			else if (posEventArgs is StatusUpdateEventArgs)
			{
				var handler = StatusUpdateInt;
				if (handler != null)
				{
					StatusUpdateEventArgs statusUpdate = (StatusUpdateEventArgs)posEventArgs;
					handler(this, statusUpdate);

					if (log.IsDebugEnabled)
						log.DebugFormat("StatusUpdate event with status {0} has been fired", statusUpdate.Status);
				}
			}
			else if (log.IsDebugEnabled)
				log.DebugFormat("Unknown event received: {0}", posEventArgs);
		}

		#endregion

		#region Capabilities

		#region B.1.2.3. CapCompareFirmwareVersion

		/// <summary>
		/// Capability and status getters follow one pattern: log, checkConnection, call the remote
		/// "get" method of the same name and cast the answer to IUDMCallAnswer for its typed value
		/// once checkForError has seen it. Nothing is cached, so each read is a remote round trip.
		/// </summary>
		public override bool CapCompareFirmwareVersion
		{
			get
			{
				logGetProperty("CapCompareFirmwareVersion");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));
					UDMCommon.checkForError("CapCompareFirmwareVersion", answer);

					return logGetPropertyReturn("CapCompareFirmwareVersion", ((Contract.IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
				
		#endregion

		#region B.1.3.3. CapKeyUp
		public override bool CapKeyUp
		{
			get 
			{
				logGetProperty("CapKeyUp");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapKeyUp"));
					UDMCommon.checkForError("CapKeyUp", answer);

					return logGetPropertyReturn("CapKeyUp", ((Contract.IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion

		#region B.1.2.11. CapPowerReporting

		public override PowerReporting CapPowerReporting
		{
			get
			{
				logGetProperty("CapPowerReporting");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapPowerReporting"));
					UDMCommon.checkForError("CapPowerReporting", answer);

					// The remote side returns a plain int that is cast straight to PowerReporting
					// without range checking.
					return logGetPropertyReturn("CapPowerReporting", (PowerReporting)((Contract.IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion

		#region B.1.2.4. CapStatisticsReporting
		public override bool CapStatisticsReporting
		{
			get
			{
				logGetProperty("CapStatisticsReporting");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapStatisticsReporting"));
					UDMCommon.checkForError("CapStatisticsReporting", answer);

					return logGetPropertyReturn("CapStatisticsReporting", ((Contract.IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion

		#region B.1.2.5. CapUpdateFirmware
		public override bool CapUpdateFirmware
		{
			get
			{
				logGetProperty("CapUpdateFirmware");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapUpdateFirmware"));
					UDMCommon.checkForError("CapUpdateFirmware", answer);

					return logGetPropertyReturn("CapUpdateFirmware", ((Contract.IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}	
		#endregion

		#region B.1.2.6. CapUpdateStatistics
		public override bool CapUpdateStatistics
		{
			get
			{
				logGetProperty("CapUpdateStatistics");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapUpdateStatistics"));
					UDMCommon.checkForError("CapUpdateStatistics", answer);

					return logGetPropertyReturn("CapUpdateStatistics", ((Contract.IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}	
		#endregion

		#region B.1.2.12. CheckHealthText
		public override string CheckHealthText
		{
			get
			{
				logGetProperty("CheckHealthText");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getCheckHealthText"));
					UDMCommon.checkForError("CheckHealthText", answer);

					return logGetPropertyReturn("CheckHealthText", ((Contract.IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion

		#region B.1.3.2. Claimed
		public override bool Claimed
		{
			get
			{
				logGetProperty("Claimed");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getClaimed"));
					UDMCommon.checkForError("Claimed", answer);

					return logGetPropertyReturn("Claimed", ((Contract.IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion

		#region B.1.3.2. DataCount
		/// <summary>
		/// Counts whatever the remote service holds; reading it does not drain or change queued
		/// data.
		/// </summary>
		public override int DataCount
		{
			get
			{
				logGetProperty("DataCount");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getDataCount"));
					UDMCommon.checkForError("DataCount", answer);

					return logGetPropertyReturn("DataCount", ((Contract.IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion
      
		#region B.1.2.7. DeviceServiceDescription

		/// <summary>
		/// The .NET name ServiceObjectDescription maps to the remote getter
		/// getDeviceServiceDescription.
		/// </summary>
		public override string ServiceObjectDescription
		{
			get
			{
				logGetProperty("ServiceObjectDescription");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceServiceDescription"));
					UDMCommon.checkForError("ServiceObjectDescription", answer);

					return logGetPropertyReturn("ServiceObjectDescription", ((Contract.IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion B.1.2.7. DeviceServiceDescription

		#region B.1.2.8. DeviceServiceVersion

		public override Version ServiceObjectVersion
		{
			get
			{
				logGetProperty("ServiceObjectVersion");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceServiceVersion"));
					UDMCommon.checkForError("ServiceObjectVersion", answer);

					// The version arrives packed as one int of the form major*1000000 + minor*1000
					// + build.
					int value = ((Contract.IUDMCallAnswer)answer).ReturnValue<int>();
					// For example 1012000 gives 1012000 / 1000000 = 1, 1012000 % 1000000 / 1000 =
					// 12 and 1012000 % 1000 = 0, so Version 1.12.0.
					return logGetPropertyReturn("ServiceObjectVersion", new Version(value / 1000000, value % 1000000 / 1000, value % 1000));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion
      
		#region B.1.3.3. POSKeyData
		public override int PosKeyData
		{
			get 
			{
				logGetProperty("PosKeyData");

				checkConnection();

				try
				{
					// Note the remote getter uses the upper-case spelling getPOSKeyData.
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getPOSKeyData"));
					UDMCommon.checkForError("PosKeyData", answer);

					return logGetPropertyReturn("PosKeyData", ((Contract.IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion

		#region B.1.3.3. POSKeyEventType
		public override KeyEvent PosKeyEventType
		{
			get
			{
				logGetProperty("PosKeyEventType");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getPOSKeyEventType"));
					UDMCommon.checkForError("PosKeyEventType", answer);

					// Cast from int to KeyEvent as received, with no check that the value is a
					// defined member.
					return logGetPropertyReturn("PosKeyEventType", (KeyEvent)((Contract.IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion

		#region B.1.2.9. PhysicalDeviceDescription

		/// <summary>
		/// DeviceDescription and DeviceName map to the remote getPhysicalDeviceDescription and
		/// getPhysicalDeviceName.
		/// </summary>
		public override string DeviceDescription
		{
			get
			{
				logGetProperty("DeviceDescription");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getPhysicalDeviceDescription"));
					UDMCommon.checkForError("DeviceDescription", answer);

					return logGetPropertyReturn("DeviceDescription", ((Contract.IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion B.1.2.9. PhysicalDeviceDescription

		#region B.1.2.10. PhysicalDeviceName

		public override string DeviceName
		{
			get
			{
				logGetProperty("DeviceName");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getPhysicalDeviceName"));
					UDMCommon.checkForError("DeviceName", answer);

					return logGetPropertyReturn("DeviceName", ((Contract.IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion

		#region B.1.3.3. PowerState
		public override PowerState PowerState
		{
			get
			{
				logGetProperty("PowerState");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerState"));
					UDMCommon.checkForError("PowerState", answer);

					return logGetPropertyReturn("PowerState", (PowerState)((Contract.IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion

		#region B.1.3.3. State

		/// <summary>
		/// Unlike the other getters, this one answers without throwing when there is no usable
		/// connection.
		/// </summary>
		public override ControlState State
		{
			get 
			{
				logGetProperty("State");

				// Closed is returned locally when Open has not succeeded, so udmDevice is never
				// dereferenced while it may be null.
				if (!connected)
					return ControlState.Closed;

				// A dropped remote instance is reported as Idle rather than as an exception.
				if (udmDevice.Disconnected)
					return ControlState.Idle;

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getState"));
					UDMCommon.checkForError("State", answer);

					return logGetPropertyReturn("State", (ControlState)((Contract.IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}
		#endregion

		#endregion

		#region Device specific properties

		/// <summary>
		/// The POS Keyboard will disable the device when an event occurs.
		/// The POS Keyboard is locked and unavailable until reenabled.
		/// However, the hardware does not lock.
		/// </summary>
		public override bool AutoDisable
		{
			get
			{
				logGetProperty("AutoDisable");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getAutoDisable"));
					UDMCommon.checkForError("AutoDisable", answer);

					return logGetPropertyReturn("AutoDisable", ((Contract.IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
			// Setters follow the getter pattern but send the new value as the argument of the
			// remote "set" method; the return log is written only if the call succeeds.
			set
			{
				logSetProperty("AutoDisable", value);

				checkConnection();

				try
				{
					UDMCommon.checkForError("AutoDisable", udmDevice.call(udmDevice.method("setAutoDisable").withArgument(value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}

				logSetPropertyReturn("AutoDisable");
			}
		}

		#region B.1.3.3. DataEventEnabled
		public override bool DataEventEnabled
		{
			get 
			{
				logGetProperty("DataEventEnabled");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getDataEventEnabled"));
					UDMCommon.checkForError("DataEventEnabled", answer);

					return logGetPropertyReturn("DataEventEnabled", ((Contract.IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
			set
			{
				logSetProperty("DataEventEnabled", value);

				checkConnection();

				try
				{
					// Data events reach this object through onUDMEvent, so they only surface if a
					// DataEvent handler is subscribed.
					UDMCommon.checkForError("DataEventEnabled", udmDevice.call(udmDevice.method("setDataEventEnabled").withArgument(value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}

				logSetPropertyReturn("DataEventEnabled");
			}
		}
		#endregion

		#region B.1.3.3. DeviceEnabled
		public override bool DeviceEnabled
		{
			get
			{
				logGetProperty("DeviceEnabled");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceEnabled"));
					UDMCommon.checkForError("DeviceEnabled", answer);

					return logGetPropertyReturn("DeviceEnabled", ((Contract.IUDMCallAnswer)answer).ReturnValue<bool>());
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
		#endregion

		/// <summary>
		/// The POS Keyboard event type mask
		/// </summary>
		public override KeyboardEventType EventTypes
		{
			get
			{
				logGetProperty("EventTypes");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getEventTypes"));
					UDMCommon.checkForError("EventTypes", answer);

					return logGetPropertyReturn("EventTypes", (KeyboardEventType)((Contract.IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
			set
			{
				logSetProperty("EventTypes", value);

				checkConnection();

				try
				{
					// Flags are sent as their int value, since the remote call carries plain
					// integers.
					UDMCommon.checkForError("EventTypes", udmDevice.call(udmDevice.method("setEventTypes").withArgument((int)value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}

				logSetPropertyReturn("EventTypes");
			}
		}

		#region B.1.3.3. FreezeEvents
		public override bool FreezeEvents
		{
			get
			{
				logGetProperty("FreezeEvents");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getFreezeEvents"));
					UDMCommon.checkForError("FreezeEvents", answer);

					return logGetPropertyReturn("FreezeEvents", ((Contract.IUDMCallAnswer)answer).ReturnValue<bool>());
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
		#endregion

		#region B.1.3.4. PowerNotify
		public override PowerNotification PowerNotify
		{
			get
			{
				logGetProperty("PowerNotify");

				checkConnection();

				try
				{
					Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerNotify"));
					UDMCommon.checkForError("PowerNotify", answer);

					return logGetPropertyReturn("PowerNotify", (PowerNotification)((Contract.IUDMCallAnswer)answer).ReturnValue<int>());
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
					// Sent as an int, matching how the getter casts the answer back to
					// PowerNotification.
					UDMCommon.checkForError("PowerNotify", udmDevice.call(udmDevice.method("setPowerNotify").withArgument((int)value)));
				}
				catch (Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}

				logSetPropertyReturn("PowerNotify");
			}
		}
		#endregion

		#endregion

		#region Device methods

		#region B.1.9.2. CheckHealth
		/// <summary>
		/// Two remote calls: "checkHealth" with the level as an int, then the CheckHealthText
		/// getter, whose result becomes the return value. The getter writes its own debug lines
		/// between the two.
		/// </summary>
		public override string CheckHealth(HealthCheckLevel level)
		{
			logMethodCall("CheckHealth");

			checkConnection();

			try
			{
				UDMCommon.checkForError("CheckHealth", udmDevice.call(udmDevice.method("checkHealth").withArgument((int)level)));

				return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		#endregion

		#region B.1.9.3. Claim
		public override void Claim(int timeout)
		{
			logMethodCall("Claim", timeout);

			// Argument validation by UDMCommon.checkParams comes before the connection check, so a
			// bad argument is reported even on a closed object.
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
		#endregion

		#region B.1.9.4. ClearInput

		public override void ClearInput()
		{
			logMethodCall("ClearInput");

			// Called with no arguments, as in Release.
			UDMCommon.checkParams();

			checkConnection();

			try
			{
				UDMCommon.checkForError("ClearInput", udmDevice.call(udmDevice.method("clearInput")));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}

			logMethodCallReturn("ClearInput");
		}
		#endregion B.1.9.4. ClearInput

		#region B.1.9.5. Close

		/// <summary>
		/// The remote close may fail, but the local teardown in finally still runs, so the instance
		/// is released and connected cleared either way.
		/// </summary>
		public override void Close()
		{
			logMethodCall("Close");

			try
			{
				// Thrown inside the try so it passes through asPosControlException like any other
				// failure; finally then finds connected false and does nothing.
				if (!connected)
					throw new PosControlException("service object not opened", ErrorCode.Closed);

				// A disconnected instance cannot take the call, so only the local release is done.
				if (!udmDevice.Disconnected)
					UDMCommon.checkForError("Close", udmDevice.call(udmDevice.method("close")));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
			finally
			{
				// connected is checked again under the lock so two concurrent Close calls cannot
				// release the same instance twice.
				lock (creationLock)
				{
					if (connected)
					{
						// Unsubscribing before release stops late events from reaching this object
						// once the instance is handed back to the factory.
						udmDevice.UDMEvent -= onUDMEvent;
						udmDeviceInstanceFactory.releaseInstance(udmDevice);

						connected = false;
					}
				}
			}
			// Reached only when no exception was thrown.
			logMethodCallReturn("Close");
		}
		
		#endregion B.1.9.5. Close

		#region B.1.2.8. CompareFirmwareVersion

		public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
		{
			logMethodCall("CompareFirmwareVersion", firmwareFileName);

			UDMCommon.checkParams(firmwareFileName);

			checkConnection();

			try
			{
				// The one-element int array is the slot the remote method fills with its result.
				Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new Int32[] { 0 }));
				UDMCommon.checkForError("CompareFirmwareVersion", answer);

				Contract.IUDMCallAnswer callAnswer = (Contract.IUDMCallAnswer)answer;

				// Guards the read below: with no return argument the result array would not be
				// usable, so the call fails with ErrorCode.Failure.
				if (callAnswer.ReturnArgumentsCount < 1)
				{
					string msg = "the answer received from UDM server has less than 1 return argument";
					log.Error("CompareFirmwareResult: " + msg);
					throw new PosControlException(msg, ErrorCode.Failure);
				}

				// The first element of the returned int array is cast to CompareFirmwareResult.
				return logMethodCallReturnWithValue("CompareFirmwareVersion", (CompareFirmwareResult)callAnswer.ReturnValue<Int32[]>()[0]);
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		#endregion

		#region B.1.9.6. DirectIO

		public override DirectIOData DirectIO(int command, int data, object obj)
		{
			logMethodCall("DirectIO", data, obj);

			int[] _data;
			object _obj;

			// UDMCommon.convertDirectIOArguments turns the .NET data and object into an int array
			// plus either a string or a string array; those two object types are what the branch
			// below handles.
			UDMCommon.convertDirectIOArguments(data, obj, out _data, out _obj);

			checkConnection();

			try
			{
				Contract.IUDMAnswer answer;
				// The runtime type of the converted object decides which withArgument overload
				// builds the call.
				if (_obj is String)
					answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(_data).withArgument((String)_obj));
				else if (_obj is String[])
					answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(_data).withArgument((String[])_obj));
				else
					throw new PosControlException(
						"DirectIO: FATAL: " +
						"convertDirectIOArguments() method returns unsupported object parameter type",
						ErrorCode.Failure
					);

				UDMCommon.checkForError("DirectIO", answer);

				Contract.IUDMCallAnswer callAnswer = (Contract.IUDMCallAnswer)answer;

				// Return arguments are indexed from 1 here: with two, the int array is at 1 and
				// the string array at 2; with one, only the int array is converted into
				// DirectIOData.
				if (callAnswer.ReturnArgumentsCount == 2)
					return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<Int32[]>(1), callAnswer.ReturnArgument<String[]>(2)));
				else if (callAnswer.ReturnArgumentsCount == 1)
					return logMethodCallReturnWithValue("DirectIO", UDMCommon.convertToDirectIOData(callAnswer.ReturnArgument<Int32[]>(1)));
				else
				{
					string msg = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
					log.Error("DirectIO: " + msg);
					throw new PosControlException(msg, ErrorCode.Failure);
				}
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		
		#endregion B.1.9.6. DirectIO

		#region B.1.9.7. Open

		/// <summary>
		/// Works in two phases. Local setup happens under creationLock, and the remote "open" runs
		/// outside it. If the second phase fails, the first is undone so a later Open starts from
		/// scratch.
		/// </summary>
		public override void Open()
		{
			logMethodCall("Open");

			try
			{
				lock (creationLock)
				{
					// An object that is connected but whose instance reports Disconnected may be
					// opened again; a new instance then replaces the old one.
					if (connected && !udmDevice.Disconnected)
						throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);

					udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();

					// The category string passed to the factory is "POSKeyboard", spelled as the
					// factory expects.
					udmDevice = udmDeviceInstanceFactory.createInstance("POSKeyboard");

					// A null instance means no service is available and is reported as
					// ErrorCode.NoService.
					if (udmDevice == null)
					{
						string msg = "UDM device instance for category 'PosKeyboard' could not be created";
						log.Error(msg);

						throw new PosControlException(msg, ErrorCode.NoService);
					}

					// Subscribed before connected becomes true so events raised during the remote
					// open are not missed.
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
				// The configured open name is read only after the local setup succeeded.
				string javaOpenName = GetConfigurationProperty(UDMPOSKeyboard.JAVA_OPENNAME_CONF_PROPERTY);

				Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("open").withArgument(javaOpenName));
				UDMCommon.checkForError("Open", answer);
			}
			catch (Exception e)
			{
				// Rolls back the subscription and instance so the object returns to its unopened
				// state; the condition keeps the rollback from touching fields phase one never
				// set.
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
		#endregion B.1.9.7. Open

		#region B.1.9.8. Release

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
		#endregion B.1.9.8. Release

		#region B.1.9.11. ResetStatistic

		/// <summary>
		/// Despite the singular name, the remote method is "resetStatistics", given the single
		/// statistic name as its argument.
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
		#endregion

		#region B.1.9.10. ResetStatistics

		public override void ResetStatistics(String[] statistics)
		{
			UDMCommon.checkParams(statistics);

			checkConnection();

			try
			{
				// Names are joined with commas into one string; for example {"A","B"} is sent as
				// "A,B".
				UDMCommon.checkForError("ResetStatistics", udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Join(",", statistics))));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void ResetStatistics(StatisticCategories statistics)
		{
			UDMCommon.checkParams(statistics);

			String statisticsCode;

			// Maps the category to the string prefix sent to the remote side: All becomes the
			// empty string, Manufacturer "M_", Upos "U_". Any other value is rejected as
			// ErrorCode.Illegal before the connection check.
			switch (statistics)
			{
				case StatisticCategories.All:
					statisticsCode = String.Empty;
					break;
				case StatisticCategories.Manufacturer:
					statisticsCode = "M_";
					break;
				case StatisticCategories.Upos:
					statisticsCode = "U_";
					break;
				default:
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}

			checkConnection();

			try
			{
				UDMCommon.checkForError(
						"ResetStatistics",
						udmDevice.call(udmDevice.method("resetStatistics").withArgument(statisticsCode))
					);
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		/// <summary>
		/// Sends the empty string, the same argument the All category produces.
		/// </summary>
		public override void ResetStatistics()
		{
			checkConnection();

			try
			{
				UDMCommon.checkForError(
						"ResetStatistics",
						udmDevice.call(udmDevice.method("resetStatistics").withArgument(String.Empty))
					);
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		#endregion

		#region B.1.9.1. RetrieveStatistic

		/// <summary>
		/// Returns the remote answer string as is; the statistics methods do not use the debug
		/// logging helpers.
		/// </summary>
		public override String RetrieveStatistic(String statistic)
		{
			UDMCommon.checkParams(statistic);

			checkConnection();

			try
			{
				Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));
				UDMCommon.checkForError("RetrieveStatistic", answer);

				return ((Contract.IUDMCallAnswer)answer).ReturnValue<String>();
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		#endregion
		#region B.1.9.12. RetrieveStatistics

		public override String RetrieveStatistics(string[] statistics)
		{
			UDMCommon.checkParams(statistics);

			checkConnection();

			try
			{
				// Same comma joining as ResetStatistics, so names containing commas would be split
				// by the remote side.
				Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Join(",", statistics)));
				UDMCommon.checkForError("RetrieveStatistics", answer);

				return ((Contract.IUDMCallAnswer)answer).ReturnValue<String>();
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override String RetrieveStatistics(StatisticCategories statistics)
		{
			UDMCommon.checkParams(statistics);

			String statisticsCode;

			// Same category-to-prefix mapping as ResetStatistics.
			switch (statistics)
			{
				case StatisticCategories.All:
					statisticsCode = String.Empty;
					break;
				case StatisticCategories.Manufacturer:
					statisticsCode = "M_";
					break;
				case StatisticCategories.Upos:
					statisticsCode = "U_";
					break;
				default:
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}

			checkConnection();

			try
			{
				Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statisticsCode));
				UDMCommon.checkForError("RetrieveStatistics", answer);

				return ((Contract.IUDMCallAnswer)answer).ReturnValue<String>();
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		/// <summary>
		/// Equivalent to RetrieveStatistics(StatisticCategories.All).
		/// </summary>
		public override String RetrieveStatistics()
		{
			checkConnection();

			try
			{
				Contract.IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(String.Empty));
				UDMCommon.checkForError("RetrieveStatistics", answer);

				return ((Contract.IUDMCallAnswer)answer).ReturnValue<String>();
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		#endregion

		#region B.1.2.8. UpdateFirmware

		public override void UpdateFirmware(string firmwareFileName)
		{
			logMethodCall("UpdateFirmware", firmwareFileName);

			// The file name is passed as is; any file handling happens on the remote side.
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

		#endregion

		#region B.1.9.12. UpdateStatistic
		public override void UpdateStatistic(string name, object value)
		{
			UDMCommon.checkParams(name, value);

			checkConnection();

			try
			{
				// Encoded as "name=value" using value.ToString(); for example name "X" with value
				// 5 is sent as "X=5".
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

			String statisticsCode;

			// The prefix already ends in "=" so the value can be appended; for example
			// Manufacturer with value 0 becomes "M_=0" and All with 0 becomes "=0".
			switch (statistics)
			{
				case StatisticCategories.All:
					statisticsCode = "=";
					break;
				case StatisticCategories.Manufacturer:
					statisticsCode = "M_=";
					break;
				case StatisticCategories.Upos:
					statisticsCode = "U_=";
					break;
				default:
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}

			// Checked explicitly because value.ToString() follows.
			if (value == null)
				throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);

			statisticsCode += value.ToString();

			checkConnection();

			try
			{
				UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics").withArgument(statisticsCode)));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void UpdateStatistics(Statistic[] statistics)
		{
			UDMCommon.checkParams(statistics);

			// An empty array is rejected instead of sending an empty update.
			if (statistics.Length == 0)
				throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			
			String[] udmStatistics = new String[statistics.Length];
			
			Int32 i = 0;

			// Each entry is validated as it is encoded, so one bad entry throws before any remote
			// call is made.
			foreach (Statistic statistic in statistics)
				if (statistic == null || statistic.Name == null || statistic.Value == null)
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
					
				else
					udmStatistics[i++] = statistic.Name + "=" + statistic.Value.ToString();
			
			checkConnection();

			try
			{
				// Entries are joined with commas; for example A=1 and B=2 are sent as "A=1,B=2".
				UDMCommon.checkForError("UpdateStatistics", udmDevice.call(udmDevice.method("updateStatistics").withArgument(String.Join(",", udmStatistics))));
			}
			catch (Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}
		#endregion

		#endregion

		#endregion
	}
}
