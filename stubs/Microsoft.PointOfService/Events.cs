// Stand-in for POS for .NET: the event arguments and handlers that the UDM adapter raises.
using System;

namespace Microsoft.PointOfService
{
    public delegate void DataEventHandler(object sender, DataEventArgs e);
    public delegate void DirectIOEventHandler(object sender, DirectIOEventArgs e);
    public delegate void DeviceErrorEventHandler(object sender, DeviceErrorEventArgs e);
    public delegate void OutputCompleteEventHandler(object sender, OutputCompleteEventArgs e);
    public delegate void StatusUpdateEventHandler(object sender, StatusUpdateEventArgs e);

    /// <summary>
    /// This stub's PosEventArgs carries no members, while the library's PosEventArgs also gives
    /// each event an EventId and a TimeStamp.
    /// </summary>
    public class PosEventArgs : EventArgs
    {
    }

    public class DataEventArgs : PosEventArgs
    {
        public DataEventArgs(int status) { Status = status; }
        public int Status { get; private set; }
    }

    public class StatusUpdateEventArgs : PosEventArgs
    {
        public StatusUpdateEventArgs(int status) { Status = status; }
        public int Status { get; private set; }
    }

    public class OutputCompleteEventArgs : PosEventArgs
    {
        public OutputCompleteEventArgs(int outputId) { OutputId = outputId; }
        public int OutputId { get; private set; }
    }

    public class DirectIOEventArgs : PosEventArgs
    {
        public DirectIOEventArgs(int eventNumber, int data, object obj)
        {
            EventNumber = eventNumber;
            Data = data;
            Object = obj;
        }

        public int EventNumber { get; private set; }
        public int Data { get; set; }
        public object Object { get; set; }
    }

    public class DeviceErrorEventArgs : PosEventArgs
    {
        public DeviceErrorEventArgs(ErrorCode errorCode, int errorCodeExtended, ErrorLocus errorLocus, ErrorResponse errorResponse)
        {
            ErrorCode = errorCode;
            ErrorCodeExtended = errorCodeExtended;
            ErrorLocus = errorLocus;
            ErrorResponse = errorResponse;
        }

        public ErrorCode ErrorCode { get; private set; }
        public int ErrorCodeExtended { get; private set; }
        public ErrorLocus ErrorLocus { get; private set; }
        /// <summary>
        /// The application sets the response that the service object sends back.
        /// </summary>
        public ErrorResponse ErrorResponse { get; set; }
    }
}
