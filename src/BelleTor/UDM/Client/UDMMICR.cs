/*
 * Exposes a MICR device to POS for .NET applications by forwarding every property and method to a
 * remote device instance reached through UDM. Each member checks the local connection, sends a
 * named remote call such as "getAccountNumber" or "beginInsertion" with its arguments, checks the
 * answer for an error, and converts the returned value to the .NET type. Open creates the instance
 * through a factory under a lock, subscribes onUDMEvent, and then issues a remote open with the
 * configured open name; Close issues a remote close and then releases the instance. Events from
 * the instance are dispatched by argument type to the four handler fields registered through the
 * public events. The connected flag and udmDevice are the state all members share, so apart from
 * Open, the State getter and the event accessors, members fail with a Closed error until Open has
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

using Microsoft.PointOfService;

using log4net;

using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
	/// <summary>
	/// Class UDMMICR provides access to JavaPOS MICR service object through UDM.
	/// </summary>
	[ServiceObject(DeviceType.Micr, "MicrUDMAdapter", "Generic adapter class for Micr category for accessing JavaPOS MICR device service via UDM", 1, 12)]
	public class UDMMICR : Micr
	{
		#region internal constants

		/// <summary>
		/// The name of the configuration property that specifies
		/// the openName to be used when opening the JavaPOS service object.
		/// </summary>
		/// <seealso cref="Microsoft.PointOfService.DeviceService.GetConfigurationProperty"/>
		internal const string JAVA_OPENNAME_CONF_PROPERTY = "JavaPOSOpenName";

		#endregion

		#region instance variables

		/// <summary>
		/// Local object for synchronization.
		/// </summary>
		private readonly object creationLock = new object();

		/// <summary>
		/// Created anew by each Open and kept so that Close, or a failed remote open, can hand
		/// udmDevice back to the same factory through releaseInstance.
		/// </summary>
		private IUDMDeviceInstanceFactory udmDeviceInstanceFactory;

		/// <summary>
		/// True from the point Open has created and subscribed udmDevice until Close or a failed
		/// remote open releases it. It is written under creationLock but read without the lock by
		/// checkConnection and State, and volatile lets those unlocked reads see the latest write.
		/// </summary>
		private volatile bool connected = false;

		/// <summary>
		/// Contains a handle to the UDM device class.
		/// </summary>
		private IUDMDeviceInstance udmDevice;

		#endregion

		/// <summary>
		/// Creates an instance of a UDMMICR device.
		/// </summary>
		public UDMMICR()
			: base()
		{
			// no adapter specific initialization
		}

		#region private utility methods

		/// <summary>
		/// Guard run before each remote call. If Open has not succeeded, it throws
		/// ErrorCode.Closed. If the instance reports Disconnected, it also throws ErrorCode.Closed
		/// but with extended code int.MaxValue, so callers can tell the two cases apart. Callers
		/// invoke it before their try blocks, so this exception reaches them without passing
		/// through UDMCommon.asPosControlException.
		/// </summary>
		private void checkConnection()
		{
			if (!connected)
			{
				throw new PosControlException("service object not opened", ErrorCode.Closed);
			}

			// Reached only when connected is true, which Open sets only after assigning udmDevice,
			// so the instance can be dereferenced here.
			if (udmDevice.Disconnected)
			{
				throw new PosControlException("service object disconnected from UDM server", ErrorCode.Closed, int.MaxValue);
			}
		}

		/// <summary>
		/// Logging aid.
		/// </summary>
		/// <param name="propertyName"></param>
		private void logGetProperty(string propertyName)
		{
			// This IsDebugEnabled check, like the one in each logging helper below, skips all
			// formatting when debug logging is off; every property access and method call goes
			// through these helpers.
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Micr.{0} getter called", propertyName);
			}
		}

		/// <summary>
		/// Logging aid.
		/// </summary>
		/// <typeparam name="PropertyType"></typeparam>
		/// <param name="propertyName"></param>
		/// <param name="returnValue"></param>
		/// <returns>returnValue</returns>
		private PropertyType logGetPropertyReturn<PropertyType>(string propertyName, PropertyType returnValue)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Micr.{0} getter returns {1}", propertyName, UDMCommon.ToString(returnValue));
			}

			// Returns its argument unchanged, so each getter can log and return its final value in
			// a single expression.
			return returnValue;
		}

		/// <summary>
		/// Logging aid.
		/// </summary>
		/// <typeparam name="PropertyType"></typeparam>
		/// <param name="propertyName"></param>
		/// <param name="value"></param>
		private void logSetProperty<PropertyType>(string propertyName, PropertyType value)
		{
			// The value is rendered with UDMCommon.ToString, the same formatter the getters use;
			// the matching logSetPropertyReturn line is written only if the remote setter call
			// succeeds.
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Micr.{0} = {1} called", propertyName, UDMCommon.ToString(value));
			}
		}

		/// <summary>
		/// Logging aid.
		/// </summary>
		/// <param name="propertyName"></param>
		private void logSetPropertyReturn(string propertyName)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Micr.{0} setter returns", propertyName);
			}
		}

		/// <summary>
		/// Logging aid.
		/// </summary>
		/// <param name="methodName"></param>
		/// <param name="argumentList"></param>
		private void logMethodCall(string methodName, params object[] argumentList)
		{
			if (log.IsDebugEnabled)
			{
				StringBuilder s = new StringBuilder();
				// Each argument is formatted and followed by a comma, so arguments a and b first
				// build "a,b," and then become "a,b".
				foreach (object x in argumentList)
				{
					s.Append(string.Format("{0},", UDMCommon.ToString(x)));
				}
				// With no arguments nothing has been appended, and this length check keeps Remove
				// from being called with start index -1, which would throw.
				if (s.Length > 0)
				{
					// remove last comma
					s.Remove(s.Length - 1, 1);
				}
				log.DebugFormat("Micr.{0}({1}) called", methodName, s.ToString());
			}
		}

		/// <summary>
		/// Logging aid.
		/// </summary>
		/// <param name="methodName"></param>
		private void logMethodCallReturn(string methodName)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Micr.{0}() returns", methodName);
			}
		}

		/// <summary>
		/// Logging aid.
		/// </summary>
		/// <typeparam name="ReturnType"></typeparam>
		/// <param name="methodName"></param>
		/// <param name="returnValue"></param>
		/// <returns>returnValue</returns>
		private ReturnType logMethodCallReturnWithValue<ReturnType>(string methodName, ReturnType returnValue)
		{
			// Returns its argument, so methods such as CheckHealth, CompareFirmwareVersion and
			// DirectIO can log their result and return it in one expression.
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Micr.{0}() returns {1}", methodName, UDMCommon.ToString(returnValue));
			}

			return returnValue;
		}

		#endregion

		#region event handling

		/// <summary>
		/// Handler fields behind the four public events. They are changed only inside the
		/// synchronized add and remove accessors, and onUDMEvent reads them when forwarding events
		/// from the instance.
		/// </summary>
		private DataEventHandler dataEventHandler;

		private DirectIOEventHandler directIOEventHandler;

		private DeviceErrorEventHandler deviceErrorEventHandler;

		private StatusUpdateEventHandler statusUpdateEventHandler;

		/// <summary>
		/// Occurs when data has been read from the device.
		/// </summary>
		/// <serviceName>Micr</serviceName>
		/// <eventName>Data</eventName>
		/// <eventObjectName>DataEventArgs</eventObjectName>
		/// <escEquivalent>ESC V</escEquivalent>
		public override event DataEventHandler DataEvent
		{
			// Synchronized makes each accessor lock this instance, so subscriptions made
			// concurrently from different threads do not lose each other's delegate combination;
			// the other three events use the same locking.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				dataEventHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				dataEventHandler -= value;
			}
		}

		/// <summary>
		/// Occurs when a direct I/O event occurs.
		/// </summary>
		/// <serviceName>Micr</serviceName>
		/// <eventName>DirectIO</eventName>
		/// <eventObjectName>DirectIOEventArgs</eventObjectName>
		/// <remarks>
		/// The device sends direct I/O events for service
		/// types, either as a result of spontaneous hardware
		/// events or in response to directIO commands.
		/// </remarks>
		public override event DirectIOEventHandler DirectIOEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				directIOEventHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				directIOEventHandler -= value;
			}
		}

		/// <summary>
		/// Occurs when a device error has occurred.
		/// </summary>
		/// <serviceName>Micr</serviceName>
		/// <eventName>Error</eventName>
		/// <eventObjectName>DeviceErrorEventArgs</eventObjectName>
		/// <escEquivalent>ESC e</escEquivalent>
		public override event DeviceErrorEventHandler ErrorEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				deviceErrorEventHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				deviceErrorEventHandler -= value;
			}
		}

		/// <summary>
		/// Occurs when the device or service object status changes.
		/// </summary>
		/// <serviceName>Micr</serviceName>
		/// <eventName>StatusUpdate</eventName>
		/// <eventObjectName>StatusUpdateEventArgs</eventObjectName>
		public override event StatusUpdateEventHandler StatusUpdateEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				statusUpdateEventHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				statusUpdateEventHandler -= value;
			}
		}

		/// <summary>
		/// Processes UDM device events
		/// </summary>
		/// <param name="udmInstance"></param>
		/// <param name="posEventArgs"></param>
		private void onUDMEvent(IUDMDeviceInstance udmInstance, PosEventArgs posEventArgs)
		{
			// Subscribed to udmDevice.UDMEvent by Open and unsubscribed by Close or by a failed
			// remote open. The runtime type of the arguments selects one handler field. An event
			// whose handler field is null is dropped, and an argument type other than these four
			// is only written to the debug log.
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("UDM event {0} for Micr received", posEventArgs);
			}

			// retrieve the type of the pos event
			if (posEventArgs is DataEventArgs)
			{
				// notify data event handler
				if (dataEventHandler != null)
				{
					DataEventArgs dataEvent = (DataEventArgs)posEventArgs;
					dataEventHandler(this, dataEvent);
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("Data event with status {0} has been fired", dataEvent.Status);
					}
				}
			}
			else if (posEventArgs is DirectIOEventArgs)
			{
				// notify directio event handler
				if (directIOEventHandler != null)
				{
					DirectIOEventArgs directIOEvent = (DirectIOEventArgs)posEventArgs;
					directIOEventHandler(this, directIOEvent);
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("DirectIO event with event number {0} has been fired", directIOEvent.EventNumber);
					}
				}
			}
			else if (posEventArgs is DeviceErrorEventArgs)
			{
				// notify error event handler
				if (deviceErrorEventHandler != null)
				{
					DeviceErrorEventArgs deviceErrorEvent = (DeviceErrorEventArgs)posEventArgs;
					deviceErrorEventHandler(this, deviceErrorEvent);
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("error event with error {0}/{1} has been fired", deviceErrorEvent.ErrorCode, deviceErrorEvent.ErrorCodeExtended);
						log.DebugFormat("send back error event response {0}", deviceErrorEvent.ErrorResponse);
					}
					// The error handlers run first and may change ErrorResponse on the event
					// arguments; the value it holds afterwards is sent back to the instance. When
					// no ErrorEvent handler is registered, this branch sends no response at all.
					udmDevice.sendErrorEventResponse(deviceErrorEvent.ErrorResponse);
				}
			}
			else if (posEventArgs is StatusUpdateEventArgs)
			{
				// notify status update event handler
				if (statusUpdateEventHandler != null)
				{
					StatusUpdateEventArgs statusUpdateEvent = (StatusUpdateEventArgs)posEventArgs;
					statusUpdateEventHandler(this, statusUpdateEvent);
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("StatusUpdate event with status {0} has been fired", statusUpdateEvent.Status);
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

		#endregion

		#region methods\properties for JavaPOS MICR

		#region methods\properties for Capabilities

		public override bool CapCompareFirmwareVersion
		{
			get
			{
				logGetProperty("CapCompareFirmwareVersion");

				// checkConnection sits before the try, so its Closed error is thrown as it is.
				// Inside the try, any exception from the remote call, from checkForError or from
				// the cast to IUDMCallAnswer is converted by UDMCommon.asPosControlException. The
				// remote name is the property name with a get prefix.
				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapCompareFirmwareVersion"));

					UDMCommon.checkForError("CapCompareFirmwareVersion", answer);

					// Boolean properties read the returned value as bool; the enum-typed
					// properties below read an int and cast it.
					return logGetPropertyReturn("CapCompareFirmwareVersion", ((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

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

					// The int is cast to PowerReporting without a range check, so a number outside
					// the enum's members passes through as an undefined PowerReporting value
					// rather than failing; CheckType, CountryCode, PowerState, State and
					// PowerNotify behave the same way.
					return logGetPropertyReturn("CapPowerReporting", (PowerReporting)((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (System.Exception e)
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

					return logGetPropertyReturn("CapStatisticsReporting", ((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (System.Exception e)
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

					return logGetPropertyReturn("CapUpdateFirmware", ((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (System.Exception e)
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

					return logGetPropertyReturn("CapUpdateStatistics", ((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override bool CapValidationDevice
		{
			get
			{
				logGetProperty("CapValidationDevice");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getCapValidationDevice"));

					UDMCommon.checkForError("CapValidationDevice", answer);

					return logGetPropertyReturn("CapValidationDevice", ((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		#endregion

		#region methods\properties for S\W Parameters

		public override string AccountNumber
		{
			get
			{
				logGetProperty("AccountNumber");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getAccountNumber"));

					UDMCommon.checkForError("AccountNumber", answer);

					// String properties return the remote string unchanged; the check fields are
					// not parsed, trimmed or cached on this side, so each read is a fresh remote
					// call.
					return logGetPropertyReturn("AccountNumber", ((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override string Amount
		{
			get
			{
				logGetProperty("Amount");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getAmount"));

					UDMCommon.checkForError("Amount", answer);

					return logGetPropertyReturn("Amount", ((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override string BankNumber
		{
			get
			{
				logGetProperty("BankNumber");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getBankNumber"));

					UDMCommon.checkForError("BankNumber", answer);

					return logGetPropertyReturn("BankNumber", ((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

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
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override CheckType CheckType
		{
			get
			{
				logGetProperty("CheckType");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getCheckType"));

					UDMCommon.checkForError("CheckType", answer);

					return logGetPropertyReturn("CheckType", (CheckType)((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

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
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override CheckCountryCode CountryCode
		{
			get
			{
				logGetProperty("CountryCode");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getCountryCode"));

					UDMCommon.checkForError("CountryCode", answer);

					// The .NET enum is CheckCountryCode while the remote getter is getCountryCode;
					// only the int value crosses the connection.
					return logGetPropertyReturn("CountryCode", (CheckCountryCode)((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override int DataCount
		{
			get
			{
				logGetProperty("DataCount");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getDataCount"));

					UDMCommon.checkForError("DataCount", answer);

					return logGetPropertyReturn("DataCount", ((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override string ServiceObjectDescription
		{
			get
			{
				logGetProperty("ServiceObjectDescription");

				checkConnection();
				try
				{
					// Here the .NET name and the remote name differ: ServiceObjectDescription maps
					// to getDeviceServiceDescription, and ServiceObjectVersion below maps to
					// getDeviceServiceVersion.
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getDeviceServiceDescription"));

					UDMCommon.checkForError("ServiceObjectDescription", answer);

					return logGetPropertyReturn("ServiceObjectDescription", ((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (System.Exception e)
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

					int version = ((IUDMCallAnswer)answer).ReturnValue<int>();

					// The version arrives as one int packed as major*1000000 + minor*1000 + build.
					// For 1012000, 1012000 / 1000000 gives major 1, (1012000 % 1000000) / 1000
					// gives minor 12, and 1012000 % 1000 gives build 0, so the result is Version
					// 1.12.0.
					return logGetPropertyReturn("ServiceObjectVersion", new Version((version / 1000000), (version % 1000000) / 1000, (version % 1000)));
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}


		public override string Epc
		{
			get
			{
				logGetProperty("Epc");

				checkConnection();
				try
				{
					// The remote getter is spelled getEPC, although the property is Epc.
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getEPC"));

					UDMCommon.checkForError("Epc", answer);

					return logGetPropertyReturn("Epc", ((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (System.Exception e)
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
					// DeviceDescription and DeviceName map to the remote
					// getPhysicalDeviceDescription and getPhysicalDeviceName.
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getPhysicalDeviceDescription"));

					UDMCommon.checkForError("DeviceDescription", answer);

					return logGetPropertyReturn("DeviceDescription", ((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (System.Exception e)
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

					return logGetPropertyReturn("DeviceName", ((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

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

					return logGetPropertyReturn("PowerState", (PowerState)((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override string RawData
		{
			get
			{
				logGetProperty("RawData");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getRawData"));

					UDMCommon.checkForError("RawData", answer);

					return logGetPropertyReturn("RawData", ((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override string SerialNumber
		{
			get
			{
				logGetProperty("SerialNumber");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getSerialNumber"));

					UDMCommon.checkForError("SerialNumber", answer);

					return logGetPropertyReturn("SerialNumber", ((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (System.Exception e)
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

				// State answers without a remote call in two cases: Closed when Open has not
				// succeeded, and Idle when the instance reports Disconnected. In those cases State
				// returns a value instead of raising the errors that checkConnection would throw.
				if (!connected)
				{
					return ControlState.Closed;
				}
				if (udmDevice.Disconnected)
				{
					return ControlState.Idle;
				}

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getState"));

					UDMCommon.checkForError("State", answer);

					// Only a connected, live instance is asked for getState, and its int is cast
					// to ControlState.
					return logGetPropertyReturn("State", (ControlState)((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override string TransitNumber
		{
			get
			{
				logGetProperty("TransitNumber");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getTransitNumber"));

					UDMCommon.checkForError("TransitNumber", answer);

					return logGetPropertyReturn("TransitNumber", ((IUDMCallAnswer)answer).ReturnValue<string>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		#endregion

		#region methods\properties for Data

		/// <summary>
		/// Properties in this group have setters too. Getter and setter call separate remote
		/// methods, named get and set followed by the property name, and neither keeps a local copy
		/// of the value.
		/// </summary>
		public override bool AutoDisable
		{
			get
			{
				logGetProperty("AutoDisable");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getAutoDisable"));

					UDMCommon.checkForError("AutoDisable", answer);

					return logGetPropertyReturn("AutoDisable", ((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
			set
			{
				logSetProperty("AutoDisable", value);

				checkConnection();
				try
				{
					// The new value is the single argument of the remote setter, and nothing is
					// read back; any remote failure surfaces through checkForError and
					// asPosControlException.
					IUDMAnswer answer = udmDevice.call(udmDevice.method("setAutoDisable").withArgument(value));

					UDMCommon.checkForError("AutoDisable", answer);

					logSetPropertyReturn("AutoDisable");
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		public override bool DataEventEnabled
		{
			get
			{
				logGetProperty("DataEventEnabled");

				checkConnection();
				try
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getDataEventEnabled"));

					UDMCommon.checkForError("DataEventEnabled", answer);

					return logGetPropertyReturn("DataEventEnabled", ((IUDMCallAnswer)answer).ReturnValue<bool>());
				}
				catch (System.Exception e)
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
					IUDMAnswer answer = udmDevice.call(udmDevice.method("setDataEventEnabled").withArgument(value));

					UDMCommon.checkForError("DataEventEnabled", answer);

					logSetPropertyReturn("DataEventEnabled");
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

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
				catch (System.Exception e)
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

					logSetPropertyReturn("DeviceEnabled");
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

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
				catch (System.Exception e)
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

					logSetPropertyReturn("FreezeEvents");
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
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
					IUDMAnswer answer = udmDevice.call(udmDevice.method("getPowerNotify"));

					UDMCommon.checkForError("PowerNotify", answer);

					return logGetPropertyReturn("PowerNotify", (PowerNotification)((IUDMCallAnswer)answer).ReturnValue<int>());
				}
				catch (System.Exception e)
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
					// PowerNotification is sent as its int value, the same form the getter reads
					// back and casts.
					IUDMAnswer answer = udmDevice.call(udmDevice.method("setPowerNotify").withArgument((int)value));

					UDMCommon.checkForError("PowerNotify", answer);

					logSetPropertyReturn("PowerNotify");
				}
				catch (System.Exception e)
				{
					throw UDMCommon.asPosControlException(e);
				}
			}
		}

		#endregion

		#region methods

		public override void BeginInsertion(int timeout)
		{
			logMethodCall("BeginInsertion", timeout);
			// UDMCommon.checkParams runs before checkConnection, so any argument it rejects is
			// reported even when the device is closed; the methods below keep this order.
			UDMCommon.checkParams(timeout);

			checkConnection();
			try
			{
				// The timeout is forwarded unchanged, and its meaning is left to the remote
				// beginInsertion.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("beginInsertion").withArgument(timeout));

				UDMCommon.checkForError("BeginInsertion", answer);

				logMethodCallReturn("BeginInsertion");
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void BeginRemoval(int timeout)
		{
			logMethodCall("BeginRemoval", timeout);
			UDMCommon.checkParams(timeout);

			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(udmDevice.method("beginRemoval").withArgument(timeout));

				UDMCommon.checkForError("BeginRemoval", answer);

				logMethodCallReturn("BeginRemoval");
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override string CheckHealth(HealthCheckLevel level)
		{
			logMethodCall("CheckHealth");


			checkConnection();
			try
			{
				// The health level is sent as its int value.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("checkHealth").withArgument((int)level));

				UDMCommon.checkForError("CheckHealth", answer);

				// The result text is not taken from this answer. Reading the CheckHealthText
				// property makes a second remote call, getCheckHealthText, with its own connection
				// check and logging.
				return logMethodCallReturnWithValue("CheckHealth", CheckHealthText);
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void Claim(int timeout)
		{
			logMethodCall("Claim", timeout);
			UDMCommon.checkParams(timeout);

			checkConnection();
			try
			{
				// No local claim flag is kept; the Claimed property asks the remote side.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("claim").withArgument(timeout));

				UDMCommon.checkForError("Claim", answer);

				logMethodCallReturn("Claim");
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void ClearInput()
		{
			logMethodCall("ClearInput");
			UDMCommon.checkParams();

			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(udmDevice.method("clearInput"));

				UDMCommon.checkForError("ClearInput", answer);

				logMethodCallReturn("ClearInput");
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void ClearInputProperties()
		{
			logMethodCall("ClearInputProperties");
			UDMCommon.checkParams();

			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(udmDevice.method("clearInputProperties"));

				UDMCommon.checkForError("ClearInputProperties", answer);

				logMethodCallReturn("ClearInputProperties");
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void Close()
		{
			logMethodCall("Close");

			try
			{
				// This check is inside the try, so its exception passes through
				// asPosControlException, and the finally block then finds connected false and does
				// nothing.
				if (!connected)
				{
					throw new PosControlException("service object not opened", ErrorCode.Closed);
				}

				// A disconnected instance is not asked to close, but it is still unsubscribed and
				// released in the finally block.
				if (!udmDevice.Disconnected)
				{
					IUDMAnswer answer = udmDevice.call(udmDevice.method("close"));

					UDMCommon.checkForError("Close", answer);
				}

			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
			finally
			{
				// The finally block runs whether the remote close succeeded or threw, so local
				// resources are released in both cases. The lock keeps this release from
				// interleaving with the creation step of Open.
				lock (creationLock)
				{
					if (connected)
					{
						// Unsubscribing before releasing stops the released instance from calling
						// onUDMEvent on this object.
						udmDevice.UDMEvent -= onUDMEvent;
						udmDeviceInstanceFactory.releaseInstance(udmDevice);

						connected = false;
					}
				}
			}
			// Reached only when no exception escaped, so a failed Close logs no return line.
			logMethodCallReturn("Close");
		}

		public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
		{
			logMethodCall("CompareFirmwareVersion", firmwareFileName);
			UDMCommon.checkParams(firmwareFileName);

			checkConnection();
			try
			{
				// The one-element int array is the slot that the remote compareFirmwareVersion
				// fills with its result; it is sent with the value 0.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("compareFirmwareVersion").withArgument(firmwareFileName).withArgument(new int[] { 0 }));

				UDMCommon.checkForError("CompareFirmwareVersion", answer);

				IUDMCallAnswer callAnswer = (IUDMCallAnswer)answer;

				// At least one return argument must be present. The Failure exception thrown here
				// is raised inside the try, so it also passes through asPosControlException.
				if (callAnswer.ReturnArgumentsCount < 1)
				{
					string failMessage = "the answer received from UDM server has less than 1 return argument";
					log.Error("CompareFirmwareResult: " + failMessage);
					throw new PosControlException(failMessage, ErrorCode.Failure);
				}

				// The result is element 0 of the returned int array, cast to CompareFirmwareResult
				// without a range check.
				return logMethodCallReturnWithValue("CompareFirmwareVersion", ((CompareFirmwareResult)(callAnswer.ReturnValue<int[]>()[0])));
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override DirectIOData DirectIO(int command, int data, object obj)
		{
			logMethodCall("DirectIO", data, obj);

			int[] dataArray;
			object objArgument;

			// convertDirectIOArguments runs before the connection check and turns data and obj
			// into an int array and an object; the branches below accept that object only as a
			// string or a string array.
			UDMCommon.convertDirectIOArguments(data, obj, out dataArray, out objArgument);

			checkConnection();
			try
			{
				IUDMAnswer answer;

				// The runtime type of objArgument picks the withArgument overload. Any other type
				// ends in a Failure error.
				if (objArgument is string)
				{
					answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(dataArray).withArgument(objArgument as string));
				}
				else if (objArgument is string[])
				{
					answer = udmDevice.call(udmDevice.method("directIO").withArgument(command).withArgument(dataArray).withArgument(objArgument as string[]));
				}
				else
				{
					throw new PosControlException("DirectIO: FATAL: convertDirectIOArguments() method returns unsupported object parameter type", ErrorCode.Failure);
				}


				UDMCommon.checkForError("DirectIO", answer);

				IUDMCallAnswer callAnswer = (IUDMCallAnswer)answer;

				// Return argument positions start at 1 here. With two return arguments,
				// DirectIOData is built from the int array at position 1 and the string array at
				// position 2. With one, it is built from the int array alone. Any other count is a
				// Failure.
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
					string failMessage = "the answer received from UDM server has unexpected number of arguments; one or two arguments expected";
					log.Error("DirectIO: " + failMessage);
					throw new PosControlException(failMessage, ErrorCode.Failure);
				}
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void EndInsertion()
		{
			logMethodCall("EndInsertion");
			UDMCommon.checkParams();

			checkConnection();
			try
			{
				// endInsertion takes no arguments; checkParams() is still called first, keeping
				// the same step order as the methods with arguments.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("endInsertion"));

				UDMCommon.checkForError("EndInsertion", answer);

				logMethodCallReturn("EndInsertion");
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void EndRemoval()
		{
			logMethodCall("EndRemoval");
			UDMCommon.checkParams();

			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(udmDevice.method("endRemoval"));

				UDMCommon.checkForError("EndRemoval", answer);

				logMethodCallReturn("EndRemoval");
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void Open()
		{
			logMethodCall("Open");

			// device instantiation
			try
			{
				lock (creationLock)
				{
					// Open is refused only when an instance is both connected and live. If the
					// earlier instance reports Disconnected, Open goes on and creates a new
					// factory and instance.
					if (connected && !udmDevice.Disconnected)
					{
						throw new PosControlException("device already opened and connected to an UDM device", ErrorCode.Illegal);
					}

					udmDeviceInstanceFactory = new ConfigurableUDMInstanceDeviceFactory();

					// The instance is requested for the category name "MICR". A null result is
					// reported as ErrorCode.NoService before any event subscription is made.
					udmDevice = udmDeviceInstanceFactory.createInstance("MICR");

					if (udmDevice == null)
					{
						string failMessage = "UDM device instance for category 'Micr' could not be created";

						log.Error(failMessage);
						throw new PosControlException(failMessage, ErrorCode.NoService);
					}

					// Subscribing before the remote open lets events raised during the open reach
					// onUDMEvent.
					udmDevice.UDMEvent += onUDMEvent;

					connected = true;
				}
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}

			// try to connect with JavaPOS device
			try
			{
				// The open name is read from this service object's configuration under
				// JavaPOSOpenName and passed unchanged as the argument of the remote open.
				string openName = GetConfigurationProperty(JAVA_OPENNAME_CONF_PROPERTY);

				IUDMAnswer answer = udmDevice.call(udmDevice.method("open").withArgument(openName));

				UDMCommon.checkForError("Open", answer);
			}
			catch (System.Exception e)
			{
				// If the remote open fails, the instance created in the first phase is released
				// and connected is cleared, so a later Open starts fresh. The event subscription
				// is removed first, as in Close.
				if ((connected) && (udmDeviceInstanceFactory != null) && (udmDevice != null))
				{
					udmDevice.UDMEvent -= onUDMEvent;
					udmDeviceInstanceFactory.releaseInstance(udmDevice);
					connected = false;
				}
				throw UDMCommon.asPosControlException(e);
			}
			// Reached only after both the creation step and the remote open have succeeded.
			logMethodCallReturn("Open");
		}

		public override void Release()
		{
			logMethodCall("Release");
			UDMCommon.checkParams();

			checkConnection();
			try
			{
				// The remote release gets no arguments; as with Claim, no local state changes
				// here.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("release"));

				UDMCommon.checkForError("Release", answer);

				logMethodCallReturn("Release");
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void ResetStatistic(string statistic)
		{
			UDMCommon.checkParams(statistic);

			checkConnection();
			try
			{
				// A single statistic name is sent to resetStatistics, the same remote method that
				// the overloads below call with a comma-separated list or a category prefix. These
				// statistics methods write no debug log lines.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(statistic));

				UDMCommon.checkForError("ResetStatistic", answer);
			}
			catch (System.Exception e)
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
				// Names are joined with commas, so {"A","B"} is sent as the one string "A,B".
				IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(string.Join(",", statistics)));

				UDMCommon.checkForError("ResetStatistics", answer);
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void ResetStatistics(Microsoft.PointOfService.StatisticCategories statistics)
		{
			UDMCommon.checkParams(statistics);

			string argumentString;
			// The category becomes a filter string: All gives the empty string, Manufacturer "M_"
			// and Upos "U_". Any other value is rejected with Illegal before the connection is
			// checked.
			switch (statistics)
			{
				case Microsoft.PointOfService.StatisticCategories.All:
					argumentString = string.Empty;
					break;
				case Microsoft.PointOfService.StatisticCategories.Manufacturer:
					argumentString = "M_";
					break;
				case Microsoft.PointOfService.StatisticCategories.Upos:
					argumentString = "U_";
					break;
				default:
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}
			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(argumentString));

				UDMCommon.checkForError("ResetStatistics", answer);
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void ResetStatistics()
		{
			checkConnection();
			try
			{
				// Sends the empty string, the same argument used for StatisticCategories.All.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("resetStatistics").withArgument(string.Empty));

				UDMCommon.checkForError("ResetStatistics", answer);
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override string RetrieveStatistic(string statistic)
		{
			UDMCommon.checkParams(statistic);

			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(statistic));

				UDMCommon.checkForError("RetrieveStatistic", answer);
				// The remote string is returned as it is, without the debug logging that most
				// other members do.
				return ((IUDMCallAnswer)answer).ReturnValue<string>();
			}
			catch (System.Exception e)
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
				// Names are joined with commas, as in ResetStatistics(string[]), and the single
				// remote string holds the results for all of them.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(string.Join(",", statistics)));

				UDMCommon.checkForError("RetrieveStatistics", answer);
				return ((IUDMCallAnswer)answer).ReturnValue<string>();
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override string RetrieveStatistics(Microsoft.PointOfService.StatisticCategories statistics)
		{
			UDMCommon.checkParams(statistics);

			string argumentString;
			// Same mapping from category to filter string as in
			// ResetStatistics(StatisticCategories).
			switch (statistics)
			{
				case Microsoft.PointOfService.StatisticCategories.All:
					argumentString = string.Empty;
					break;
				case Microsoft.PointOfService.StatisticCategories.Manufacturer:
					argumentString = "M_";
					break;
				case Microsoft.PointOfService.StatisticCategories.Upos:
					argumentString = "U_";
					break;
				default:
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}

			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(argumentString));

				UDMCommon.checkForError("RetrieveStatistics", answer);
				return ((IUDMCallAnswer)answer).ReturnValue<string>();
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override string RetrieveStatistics()
		{
			checkConnection();
			try
			{
				// The empty string selects the same set as StatisticCategories.All.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("retrieveStatistics").withArgument(string.Empty));

				UDMCommon.checkForError("RetrieveStatistics", answer);
				return ((IUDMCallAnswer)answer).ReturnValue<string>();
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void UpdateFirmware(string firmwareFileName)
		{
			logMethodCall("UpdateFirmware", firmwareFileName);
			UDMCommon.checkParams(firmwareFileName);

			checkConnection();
			try
			{
				// The file name is passed as given; this side does not check it beyond
				// checkParams.
				IUDMAnswer answer = udmDevice.call(udmDevice.method("updateFirmware").withArgument(firmwareFileName));

				UDMCommon.checkForError("UpdateFirmware", answer);
				logMethodCallReturn("UpdateFirmware");
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void UpdateStatistic(string name, object value)
		{
			UDMCommon.checkParams(name, value);

			checkConnection();
			try
			{
				// Sent as name=value using value.ToString(), so name "X" with value 5 becomes
				// "X=5".
				IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(name + "=" + value.ToString()));

				UDMCommon.checkForError("UpdateStatistic", answer);
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void UpdateStatistics(StatisticCategories statistics, object value)
		{
			UDMCommon.checkParams(statistics, value);

			string argumentString;
			// The category gives the name part of a name=value pair: All gives "=" with an empty
			// name, Manufacturer "M_=" and Upos "U_=". With value 0 these become "=0", "M_=0" and
			// "U_=0".
			switch (statistics)
			{
				case StatisticCategories.All:
					argumentString = "=";
					break;
				case StatisticCategories.Manufacturer:
					argumentString = "M_=";
					break;
				case StatisticCategories.Upos:
					argumentString = "U_=";
					break;
				default:
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}
			// The null check follows the switch, so an invalid category is reported before a null
			// value; both are reported as Illegal.
			if (value == null)
			{
				throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}
			argumentString += value.ToString();

			checkConnection();
			try
			{
				IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(argumentString));

				UDMCommon.checkForError("UpdateStatistics", answer);
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		public override void UpdateStatistics(Statistic[] statistics)
		{
			UDMCommon.checkParams(statistics);

			// An empty array is rejected locally with Illegal, so the remote side never receives
			// an empty update.
			if (statistics.Length == 0)
			{
				throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
			}

			string[] stat = new string[statistics.Length];
			int s = 0;
			foreach (Statistic x in statistics)
			{
				// Every entry is validated before anything is sent, so a single null entry, name
				// or value rejects the whole update.
				if ((x == null) || (x.Name == null) || (x.Value == null))
				{
					throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
				}
				stat[s++] = x.Name + "=" + x.Value.ToString();
			}

			checkConnection();
			try
			{
				// The pairs are joined with commas, so entries A=1 and B=2 are sent as the one
				// string "A=1,B=2".
				IUDMAnswer answer = udmDevice.call(udmDevice.method("updateStatistics").withArgument(string.Join(",", stat)));

				UDMCommon.checkForError("UpdateStatistics", answer);
			}
			catch (System.Exception e)
			{
				throw UDMCommon.asPosControlException(e);
			}
		}

		#endregion

		#endregion

		#region INIT STATIC

		/// <summary>
		/// static logger
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(UDMMICR));

		#endregion
	}
}
