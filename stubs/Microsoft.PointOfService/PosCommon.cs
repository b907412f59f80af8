// Stand-in for POS for .NET: the common base of the category classes, the service object
// attribute and the device type names.
using System;
using System.Collections.Generic;

namespace Microsoft.PointOfService
{
    public abstract partial class PosCommon
    {
        private readonly Dictionary<string, string> configurationProperties = new Dictionary<string, string>();

        /// <summary>
        /// What the host set for the name, or null.
        /// </summary>
        public string GetConfigurationProperty(string propertyName)
        {
            string value;
            return configurationProperties.TryGetValue(propertyName, out value) ? value : null;
        }

        /// <summary>
        /// The host's part: gives the service object its configuration.
        /// </summary>
        public void SetConfigurationProperty(string propertyName, string value)
        {
            configurationProperties[propertyName] = value;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ServiceObjectAttribute : Attribute
    {
        public ServiceObjectAttribute(string deviceType, string name, string description, int majorVersion, int minorVersion)
        {
            DeviceType = deviceType;
            Name = name;
            Description = description;
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
        }

        public string DeviceType { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public int MajorVersion { get; private set; }
        public int MinorVersion { get; private set; }
    }

    /// <summary>
    /// The library's DeviceType holds more category names than these fifteen, for example PinPad
    /// and SignatureCapture, so a device type missing here can still exist in POS for .NET.
    /// </summary>
    public static class DeviceType
    {
        public const string Belt = "Belt";
        public const string CashChanger = "CashChanger";
        public const string CashDrawer = "CashDrawer";
        public const string FiscalPrinter = "FiscalPrinter";
        public const string Keylock = "Keylock";
        public const string LineDisplay = "LineDisplay";
        public const string Micr = "Micr";
        public const string Msr = "Msr";
        public const string PosKeyboard = "PosKeyboard";
        public const string PosPower = "PosPower";
        public const string PosPrinter = "PosPrinter";
        public const string RFIDScanner = "RFIDScanner";
        public const string Scale = "Scale";
        public const string Scanner = "Scanner";
        public const string ToneIndicator = "ToneIndicator";
    }

    public class PosControlException : Exception
    {
        public PosControlException(string message, ErrorCode errorCode)
            : this(message, errorCode, 0, null)
        {
        }

        public PosControlException(string message, ErrorCode errorCode, int errorCodeExtended)
            : this(message, errorCode, errorCodeExtended, null)
        {
        }

        public PosControlException(string message, ErrorCode errorCode, Exception innerException)
            : this(message, errorCode, 0, innerException)
        {
        }

        private PosControlException(string message, ErrorCode errorCode, int errorCodeExtended, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
            ErrorCodeExtended = errorCodeExtended;
        }

        public ErrorCode ErrorCode { get; private set; }
        public int ErrorCodeExtended { get; private set; }
    }
}
