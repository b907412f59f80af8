/*
 * Parses one event line from the UDM server into a UDMEvent carrying the instance number and the
 * matching POS for .NET event arguments, so the event can travel through the task queues and the
 * response bucket like any task. Each event gets its own GUID correlation id, which keeps it apart
 * from the request ids that answers are stored under.
 */
using System;
using System.Text.RegularExpressions;
using log4net;
using Microsoft.PointOfService;
using ApplicationSpace.Contract;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    internal class UDMEvent : EventArgs, ITask, Contract.IUDMEvent
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UDMEvent));
        /// <summary>
        /// Expects "e", then a one-letter kind (s status update, d data, o output complete, D
        /// direct I/O, e error), then decimal fields. For example, "e s 2 7" is a status update
        /// with status 7 for instance 2, and "e D 1 5 0 null" is a direct I/O event number 5 with
        /// data 0 and a null string. The pattern is not anchored, so it matches the first such
        /// sequence anywhere in the message.
        /// </summary>
        private static Regex eventRegEx = new Regex(
            @"e\s+((?<StatusUpdateEvent>s\s+(?<instanceNumber>[0-9]+)\s+(?<status>[0-9]+))|" +
            @"(?<DataEvent>d\s+(?<instanceNumber>[0-9]+)\s+(?<status>[0-9]+))|" +
            @"(?<OutputCompleteEvent>o\s+(?<instanceNumber>[0-9]+)\s+(?<outputId>[0-9]+))|" +
            // note: quoted string can be empty, therefore replacing "+" by "*" is needed
            @"(?<DirectIOEvent>D\s+(?<instanceNumber>[0-9]+)\s+(?<eventNumber>[0-9]+)\s+(?<data>[0-9]+)\s+((\x22(?<string>[^\x22]*)\x22)|(?<null>null)))|" +
            @"(?<ErrorEvent>e\s+(?<instanceNumber>[0-9]+)\s+(?<error>[0-9]+)\s+(?<extended>[0-9]+)\s+(?<locus>[0-9]+)\s+(?<response>[0-9]+)))", 
            RegexOptions.Compiled);

        private readonly PosEventArgs posEventArguments;
        private readonly int instanceNumber;
        private readonly string correlationId = Guid.NewGuid().ToString();

        #region  UDMEvent Analyzer
        /// <summary>
        /// Throws ArgumentException when nothing matches, logging before each rethrow. A digit
        /// field too large for an int makes int.Parse throw OverflowException, which neither catch
        /// clause intercepts.
        /// </summary>
        internal static UDMEvent analyzeUDMEvent(string message)
        {
            try
            {
                Match match = eventRegEx.Match(message);
                string exceptionMessage;
                if (!match.Success)
                {
                    exceptionMessage = string.Format("message '{0}' is invalid and could not be parsed", message);
                    log.Error(exceptionMessage + " - abort analyzeUDMEvent()");
                    throw new ArgumentException(exceptionMessage);
                }
                // instanceNumber is named in every alternative, so it holds the number from
                // whichever kind matched; status likewise serves both the s and d kinds.
                int instanceNumber = int.Parse(match.Groups["instanceNumber"].Value);
                int status;
                if (match.Groups["DataEvent"].Success)
                {
                    status = int.Parse(match.Groups["status"].Value);
                    return new UDMEvent(instanceNumber, new DataEventArgs(status));
                }
                int onStatusUpdateStatus;
                if (match.Groups["StatusUpdateEvent"].Success)
                {
                    onStatusUpdateStatus = int.Parse(match.Groups["status"].Value);
                    return new UDMEvent(instanceNumber, new StatusUpdateEventArgs(onStatusUpdateStatus)); 
                }
                int outputId;
                if (match.Groups["OutputCompleteEvent"].Success)
                {
                    outputId = int.Parse(match.Groups["outputId"].Value);
                    return new UDMEvent(instanceNumber, new OutputCompleteEventArgs(outputId));
                }
                int error;
                int extendedError;
                int locus;
                int response;
                if (match.Groups["ErrorEvent"].Success)
                {
                    error = int.Parse(match.Groups["error"].Value);
                    extendedError = int.Parse(match.Groups["extended"].Value);
                    locus = int.Parse(match.Groups["locus"].Value);
                    response = int.Parse(match.Groups["response"].Value);
                    // The numeric fields are cast straight to the POS for .NET enums without any
                    // range check.
                    return new UDMEvent(instanceNumber, new DeviceErrorEventArgs((ErrorCode)error, extendedError, (ErrorLocus)locus, (ErrorResponse)response));
                }
                int eventNumber;
                int data;
                string eventString;
                if (match.Groups["DirectIOEvent"].Success)
                {
                    eventNumber = int.Parse(match.Groups["eventNumber"].Value);
                    data = int.Parse(match.Groups["data"].Value);
                    // The bare word null yields a null string; otherwise the text between the
                    // quotes, which may be empty, goes through UDMAnswer.decodeUDMString.
                    if (match.Groups["null"].Success)
			            eventString = null;
		            else
			            eventString = UDMAnswer.decodeUDMString(match.Groups["string"].Value);
                    return new UDMEvent(instanceNumber, new DirectIOEventArgs(eventNumber, data, eventString));
                }
                log.ErrorFormat("wrong event message '{0}'; could not be parsed", message);
                return null;
            }
            catch (FormatException exception)
            {
                log.Error("format exception detected analyzing message " + message, exception);
                throw exception;
            }
            catch (ArgumentException exception)
            {
                log.Error("exception detected analyzing message " + message, exception);
                throw exception;
            }
        }
        #endregion

        private UDMEvent(int instanceNumber, PosEventArgs posEventArgs)
        {
            this.instanceNumber = instanceNumber;
            this.posEventArguments = posEventArgs;
        }

        internal int InstanceNumber { get { return instanceNumber; } }

        public PosEventArgs PosEventArguments { get { return posEventArguments; } }

        public string CorrelationId { get { return correlationId; } }
    }
}
