/*
 * Parses one text answer line from the UDM server into an answer object and carries the fields
 * common to all answers. analyzeUDMMessage picks the kind from the line's head: a leading minus
 * gives an error answer, an instance number plus a code gives a call answer or a request error
 * answer, and a bare instance number gives a create-or-release answer. Return arguments after the
 * code are split by static compiled regular expressions into ints, longs, booleans, strings and
 * arrays of these. Strings are percent-decoded as UTF-8. Static create methods build the subclass
 * objects, whose fields are readonly.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

using ApplicationSpace.Contract;

using log4net;

namespace BelleTor.UDM.Client
{
    internal class UDMAnswer : Contract.IUDMAnswer, ITask
    {
        #region setup

        #region logger

        private static readonly ILog log = LogManager.GetLogger(typeof(UDMAnswer));

        #endregion

        /// <summary>
        /// Shared empty result for answers whose head has no arguments after it.
        /// </summary>
        private static readonly object[] NoArguments = new object[0];

        #region pattern to match the message head

        // examples: 
        // 3
        // 3 101
        private static Regex callAnswerRegEx =
            new Regex(
              "(?<instanceNumber>\\d+)" +
              "(\\s(?<errorCode>\\d+))?",
              RegexOptions.Compiled);

        #endregion

        #region pattern to match error answer

        // examples: 
        // -36
        // -36 "com.belletor.uposcommon.PosControlException: not initialized"
        private static Regex errorAnswerRegEx =
            new Regex(
              "(?<errorCode>-\\d+)" +
              "(\\s\\x22(?<errorMsg>[^\\x22]*)\\x22)?",
              RegexOptions.Compiled);

        #endregion

        #region pattern to match single return arguments

        // examples: 
        // 78
        // false
        // true
        // "OPOSPrinter.Jpos.PrinterService.JposDevicePrinter"
        // SO:Offline
        // IA:19,10,9,8,20,21,118,114,120,116,2121,20004,20005,20017,20020,20028,20032
        // LA:9,10,8,20
        // BA:true,false,true,true
        private static Regex returnArgsRegEx =
            new Regex(
              "\\s" +  // the number/boolean/string/array is prefixed with a space
              "(" +
              "((?<integer>\\d+)(?<long>L)?)" +
              "|(?<bool>((true)|(false)))" +
              "|(\\x22(?<string>[^\\x22]*)\\x22)" +
              "|(IA:(?<intList>(\\d|,)+))" +
              "|(LA:(?<longList>(\\d|L|,)+))" +
              "|(BA:(?<boolList>[truefals,]+))" +
              "|(SO:(?<strList>[^ ]+))" + // strings are encoded " " -> "%20"   
              ")",
              RegexOptions.Compiled);


        #endregion

        #region number array pattern; trailing commas are expected

        // example:
        // IA:19,10,9,8,20,21,118,114,120,116,2121,20004,20005,20017,20020,20028,20032,
        // LA:9,10,8,20,
        // BA:true,false,true,true,
        private static Regex intListRegEx = new Regex(
            "(?<integer>\\d*)(?<long>L)?,", RegexOptions.Compiled);

        #endregion

        #region boolean array pattern; trailing commas are expected

        // example:
        // IA:19,10,9,8,20,21,118,114,120,116,2121,20004,20005,20017,20020,20028,20032,
        // LA:9,10,8,20,
        // BA:true,false,true,true,
        private static Regex boolListRegEx = new Regex(
            "(?<bool>((true)|(false)))?,", RegexOptions.Compiled);

        #endregion

        #region string array pattern; trailing commas are expected

        // example:
        // SO:JavaPOS / S_/ / CF_1.11,NCR / XP_ScannerModule@4.3.0.1 / L2004.02.12 / R031.00 / PSSC
        //    0          1                2        3                             4            5
        private static Regex stringListRegEx = new Regex(
            "(\\x22(?<string>[^\\x22]*)\\x22)?,", RegexOptions.Compiled);

        #endregion

        /// <summary>
        /// Matches one percent escape of two hex digits in either case, e.g. '%20' or '%c3'. A '%'
        /// not followed by two hex digits is left unchanged.
        /// </summary>
        private static Regex percentageRegEx = new Regex(
            "%(?<code>[0-9a-fA-F][0-9a-fA-F])", RegexOptions.Compiled);

        #endregion

        /// <summary>
        /// Flag value passed to the base constructor for answers to instance creation or release.
        /// </summary>
        internal const bool CreateOrReleaseInstanceAnswer = true;

        #region conversion functions from message syntax to objects

        /// <summary>
        /// The message must be non-empty, since its first character is read. A line that fits no
        /// pattern throws ArgumentException, and a number too large for int throws
        /// OverflowException from int.Parse. correlationId is passed into the answer unchanged.
        /// </summary>
        internal static UDMAnswer analyzeUDMMessage(String message, string correlationId)
        {
            if (message[0] == '-')
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("message starts with minus - going to analyze UDM error");
                }

                // Example: '-36' gives error code -36 and no message, so it becomes a dispose
                // error answer. '-36 "not%20initialized"' gives -36 with the decoded message 'not
                // initialized'. Exactly one match is required, so a second '-digits' outside the
                // quoted part makes the line invalid.
                MatchCollection errorMatches = errorAnswerRegEx.Matches(message);
                if (errorMatches.Count != 1)
                {
                    throw new ArgumentException("message '" + message + "' is invalid and could not be parsed");
                }
                GroupCollection errorParts = errorMatches[0].Groups;

                int errorCode = int.Parse(errorParts["errorCode"].Value);

                if (errorParts["errorMsg"].Success)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("UDM error answer detected");
                    }
                    return createUDMErrorAnswer(correlationId, errorCode,
                        decodeUDMString(errorParts["errorMsg"].Value));
                }
                if (log.IsDebugEnabled)
                {
                    log.Debug("UDM dispose error answer detected");
                }

                return createUDMDisposeErrorAnswer(correlationId, errorCode);
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("going to analyze common UDM answer");
            }

            if (!callAnswerRegEx.IsMatch(message))
            {
                string msg = String.Format(
                    "message '{0}' is invalid and could not be parsed", message);
                log.Error(msg + " - abort analyzeUDMMessage()");
                throw new ArgumentException(msg);
            }

            // Match takes the first run of digits in the line, optionally followed by a space and
            // a second run; the first run is the instance number.
            Match matchedAnswer = callAnswerRegEx.Match(message);
            GroupCollection callResult = matchedAnswer.Groups;
            int instanceNumber = int.Parse(callResult["instanceNumber"].Value);
            if (callResult["errorCode"].Success)
            {
                int errorCode = int.Parse(callResult["errorCode"].Value);
                object[] returnArgs = NoArguments;
                // Everything after the error code is the argument tail, with each argument led by
                // whitespace. Example: '3 0 78 true' gives instance 3, code 0 and arguments [78,
                // true].
                int endOfErrorCode = callResult["errorCode"].Index +
                                                    callResult["errorCode"].Length;
                if (endOfErrorCode < message.Length)
                {
                    returnArgs = parseReturnArguments(
                        message.Substring(endOfErrorCode));
                }
                // Code 0 means success and yields a call answer holding the parsed arguments,
                // possibly none.
                if (errorCode == 0)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat(
                            "UDM success answer detected with instance number {0} and {1} return arguments",
                            instanceNumber, returnArgs.Length);
                    }
                    return createUDMRequestAnswer(correlationId,
                        instanceNumber, returnArgs);
                }
                else
                {
                    // A nonzero code expects the extended code and a description as the first two
                    // arguments. For example, '3 101 5 "no%20paper"' gives code 101, extended code
                    // 5 and 'no paper'. With fewer arguments, both default to 0 and an empty
                    // description.
                    if (returnArgs == null || returnArgs.Length < 2)
                    {
                        log.ErrorFormat(
                            "unexpected format in UDM error message '{0}', extended error code or error description is missing",
                            message);
                        return createUDMRequestErrorAnswer(correlationId, instanceNumber,
                            errorCode, 0, "");
                    }

                    int errorCodeExtended;
                    try
                    {
                        // The unboxing cast succeeds only for a boxed int, so an argument parsed
                        // as long (such as '5L') or of any other type falls back to 0.
                        errorCodeExtended = (int)returnArgs[0];
                    }
                    catch (InvalidCastException)
                    {
                        log.ErrorFormat(
                            "unexpected format in UDM error message '{0}', extended error code is not an integer",
                            message);

                        errorCodeExtended = 0;
                    }

                    string errorDescription = returnArgs[1] as string;
                    if (errorDescription == null)
                    {
                        log.ErrorFormat(
                            "unexpected format in UDM error message '{0}', error description argument is not a string",
                            message);
                        errorDescription = "";
                    }

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat(
                            "UDM error answer detected with instance number {0}, error code {1}, error code extended {2}, error description '{3}'",
                            instanceNumber, errorCode, errorCodeExtended,
                            errorDescription);
                    }

                    return createUDMRequestErrorAnswer(correlationId, instanceNumber,
                        errorCode, errorCodeExtended, errorDescription);
                }
            }

            // A head of only an instance number, e.g. '3', gives an answer whose instance number
            // and error code are both 3.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat(
                    "UDM instance creation or disposing answer detected with instance number or disposing error {0} respectively",
                    instanceNumber);
            }
            return createUDMCreateOrReleaseInstanceAnswer(correlationId, instanceNumber);
        }

        /// <summary>
        /// Returns one slot per matched argument, in order of appearance, or an empty array when
        /// nothing matches. A value that fails to parse is logged and its slot stays null. Because
        /// the index is taken before the right-hand side runs, later arguments keep their
        /// positions. Text that no pattern matches is skipped.
        /// </summary>
        private static object[] parseReturnArguments(String arguments)
        {
            MatchCollection matchedArguments = returnArgsRegEx.Matches(arguments);
            if (matchedArguments.Count < 1)
            {
                log.ErrorFormat(
                    "unexpected format for return arguments '{0}' in UDM message",
                    arguments);

                return new object[0];
            }

            object[] argumentValues = new object[matchedArguments.Count];

            if (log.IsDebugEnabled)
            {
                log.DebugFormat(
                    "{0} arguments found in answer tail '{1}'",
                    argumentValues.Length, arguments);
            }

            int argCount = 0;
            foreach (Match argMatch in matchedArguments)
            {
                GroupCollection argument = argMatch.Groups;
                try
                {
                    // Groups are tested in this order. An integer with an 'L' suffix becomes a
                    // long, otherwise an int, e.g. ' 78' gives int 78 and ' 78L' gives long 78.
                    if (argument["bool"].Success)
                    {
                        argumentValues[argCount++] =
                            bool.Parse(argument["bool"].Value);
                    }
                    else if (argument["integer"].Success)
                    {
                        if (argument["long"].Success)
                        {
                            argumentValues[argCount++] =
                                long.Parse(argument["integer"].Value);
                        }
                        else
                        {
                            argumentValues[argCount++] =
                                int.Parse(argument["integer"].Value);
                        }
                    }
                    else if (argument["string"].Success)
                    {
                        argumentValues[argCount++] =
                            decodeUDMString(argument["string"].Value);
                    }
                    else if (argument["intList"].Success)
                    {
                        argumentValues[argCount++] =
                            parseIntArray(argument["intList"].Value);
                    }
                    else if (argument["longList"].Success)
                    {
                        argumentValues[argCount++] =
                            parseLongArray(argument["longList"].Value);
                    }
                    else if (argument["boolList"].Success)
                    {
                        argumentValues[argCount++] =
                            parseBoolArray(argument["boolList"].Value);
                    }
                    else if (argument["strList"].Success)
                    {
                        argumentValues[argCount++] =
                            parseStrArray(argument["strList"].Value);
                    }
                }
                catch (OverflowException ofe)
                {
                    log.Error("overflow exception happened on analyzing return arguments", ofe);
                    log.ErrorFormat("argument message part is '{0}", arguments);
                }
                catch (FormatException fe)
                {
                    log.Error("wrong format detected on analyzing return arguments", fe);
                    log.ErrorFormat("argument message part is '{0}", arguments);
                }
            }

            if (log.IsWarnEnabled)
            {
                // Only text after the last match is reported; text skipped between two matches is
                // not.
                Match lastMatch = matchedArguments[matchedArguments.Count - 1];
                int endOfLastMatch = lastMatch.Index + lastMatch.Length;
                if (endOfLastMatch < arguments.Length)
                {
                    log.WarnFormat(
                      "part '{0}' of the answer does match any return argument pattern",
                      arguments.Substring(endOfLastMatch));
                }
            }

            return argumentValues;
        }

        /// <summary>
        /// Each element must end with a comma, so '9,10,8,20,' gives [9, 10, 8, 20] while '9,10'
        /// gives only [9]. An empty element, as in '1,,2,', makes int.Parse throw a FormatException
        /// that is logged, and that element stays 0. An overflowing element also stays 0.
        /// </summary>
        private static int[] parseIntArray(String numberList)
        {
            MatchCollection matchedNumbers = intListRegEx.Matches(numberList);
            int[] numbers = new int[matchedNumbers.Count];
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("{0} elements found in array argument '{1}'",
                                                numbers.Length, numberList);
            }
            int count = 0;
            foreach (Match number in matchedNumbers)
            {
                GroupCollection element = number.Groups;
                try
                {
                    if (element["integer"].Success)
                    {
                        numbers[count++] = int.Parse(element["integer"].Value);
                    }
                    else
                    {
                        log.ErrorFormat(
                            "no number value found in array element part {0} - assign 0 instead",
                            number.Value);
                        numbers[count++] = 0;
                    }
                }
                catch (OverflowException ofe)
                {
                    log.Error("overflow exception happened on analyzing number array return argument", ofe);
                    log.ErrorFormat("array argument message part is '{0}'", numberList);
                }
                catch (FormatException fe)
                {
                    log.Error("wrong format detected on analyzing number array return argument", fe);
                    log.ErrorFormat("array argument message part is '{0}'", numberList);
                }
            }

            return numbers;
        }

        /// <summary>
        /// Uses the same pattern and element rule as parseIntArray; the optional 'L' suffix of each
        /// element is dropped, e.g. '9L,10L,' gives [9, 10].
        /// </summary>
        private static long[] parseLongArray(String numberList)
        {
            MatchCollection matchedNumbers = intListRegEx.Matches(numberList);
            long[] numbers = new long[matchedNumbers.Count];
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("{0} elements found in array argument '{1}'",
                                                numbers.Length, numberList);
            }
            int count = 0;
            foreach (Match number in matchedNumbers)
            {
                GroupCollection element = number.Groups;
                try
                {
                    if (!element["integer"].Success)
                    {
                        log.WarnFormat(
                            "no 'L' suffix found at long array element {0}", number.Value);
                    }

                    if (element["integer"].Success)
                    {
                        numbers[count++] = long.Parse(element["integer"].Value);
                    }
                    else
                    {
                        log.ErrorFormat(
                            "no number value found in array element part {0} - assign 0 instead",
                            number.Value);
                        numbers[count++] = 0;
                    }
                }
                catch (OverflowException ofe)
                {
                    log.Error("overflow exception happened on analyzing number array return argument", ofe);
                    log.ErrorFormat("array argument message part is '{0}'", numberList);
                }
                catch (FormatException fe)
                {
                    log.Error("wrong format detected on analyzing number array return argument", fe);
                    log.ErrorFormat("array argument message part is '{0}'", numberList);
                }
            }

            return numbers;
        }

        /// <summary>
        /// Each element is 'true', 'false' or empty and ends with a comma. An empty element becomes
        /// false, e.g. 'true,,false,' gives [true, false, false].
        /// </summary>
        private static object parseBoolArray(String boolList)
        {
            MatchCollection matchedBools = boolListRegEx.Matches(boolList);
            bool[] bools = new bool[matchedBools.Count];
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("{0} elements found in array argument '{1}'",
                                                bools.Length, boolList);
            }

            int count = 0;
            foreach (Match boolMatch in matchedBools)
            {
                GroupCollection boolParts = boolMatch.Groups;
                try
                {
                    if (boolParts["bool"].Success)
                    {
                        bools[count++] = bool.Parse(boolParts["bool"].Value);
                    }
                    else
                    {
                        log.ErrorFormat(
                           "no boolean value found in array element part '{0}' - assign false instead",
                           boolMatch.Value);
                        bools[count++] = false;
                    }
                }
                catch (OverflowException ofe)
                {
                    log.Error("overflow exception happened on analyzing boolean array return argument", ofe);
                    log.ErrorFormat("argument message part is '{0}'", boolList);
                }
                catch (FormatException fe)
                {
                    log.Error("wrong format detected on analyzing boolean array return argument", fe);
                    log.ErrorFormat("array argument message part is '{0}'", boolList);
                }
            }

            return bools;
        }

        /// <summary>
        /// Each element is a quoted, percent-encoded string followed by a comma. An element without
        /// quotes contributes only its comma, which gives an empty string, e.g. '"a%20b",,' gives
        /// ['a b', ''].
        /// </summary>
        private static String[] parseStrArray(String strList)
        {
            MatchCollection matchedStrings = stringListRegEx.Matches(strList);
            String[] strings = new String[matchedStrings.Count];
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("{0} elements found in array argument '{1}'",
                                                strings.Length, strList);
            }
            int count = 0;
            foreach (Match stringMatch in matchedStrings)
            {
                GroupCollection element = stringMatch.Groups;
                // A failed group has an empty Value, so the decode returns an empty string rather
                // than null.
                strings[count++] = decodeUDMString(element["string"].Value);
            }

            return strings;
        }

        /// <summary>
        /// Reverses percent encoding: each "%xx" (either case of hex) becomes that byte, then the
        /// bytes are read as UTF-8. E.g. "a%20b" gives "a b", "%c3%a4" gives the two bytes C3 A4
        /// and so one character.
        /// </summary>
        internal static String decodeUDMString(String udmString)
        {
            String decodedStr = percentageRegEx.Replace(udmString,
                       delegate(Match match)
                       {
                           // Two hex digits give a code from 0 to 255, held as one char per byte
                           // until the UTF-8 step below.
                           int charCode = int.Parse(match.Groups["code"].Value,
                                     System.Globalization.NumberStyles.AllowHexSpecifier);
                           return Convert.ToChar(charCode).ToString();
                       });

            byte[] bytes = new byte[decodedStr.Length];
            for (int i = 0; i < decodedStr.Length; i++)
            {
                // Masking keeps the low byte of each character, so text outside the escapes is
                // taken as single-byte characters.
                bytes[i] = (byte)(decodedStr[i] & 0xff);
            }
            return Encoding.UTF8.GetString(bytes);
        }

        #endregion

        #region additional factory methods for different answer types

        /// <summary>
        /// The instance number also serves as the error code, so one field holds either the created
        /// instance number or the release result.
        /// </summary>
        internal static UDMAnswer createUDMCreateOrReleaseInstanceAnswer(
            String correlationId, int instanceNumber)
        {
            return new UDMAnswer(correlationId, instanceNumber, instanceNumber, CreateOrReleaseInstanceAnswer);
        }

        internal static UDMAnswer createUDMRequestErrorAnswer(String correlationId,
          int instanceNumber, int errorCode, int errorCodeExtended, String errorDescription)
        {
            return new UDMErrorAnswer(correlationId, instanceNumber,
                errorCode, errorCodeExtended, errorDescription);
        }

        internal static UDMAnswer createUDMRequestAnswer(String correlationId,
            int instanceNumber, object[] returnArguments)
        {
            return new UDMCallAnswer(correlationId, instanceNumber, returnArguments);
        }

        internal static UDMAnswer createUDMErrorAnswer(String correlationId,
            int errorCode, String errorDescription)
        {
            // int.MinValue is the instance number used for answers that carry none.
            return new UDMErrorAnswer(correlationId, int.MinValue,
                errorCode, 0, errorDescription);
        }

        internal static UDMAnswer createUDMDisposeErrorAnswer(String correlationId,
                   int errorCode)
        {
            return new UDMErrorAnswer(correlationId, int.MinValue,
                errorCode, 0, "dispose request failed");
        }

        internal static UDMAnswer createClosedError(String correlationId)
        {
            // Built locally rather than parsed, with the POS Closed error code and int.MaxValue as
            // the extended code.
            return createUDMRequestErrorAnswer(correlationId, int.MinValue,
                (int)Microsoft.PointOfService.ErrorCode.Closed, int.MaxValue, "error due to UDM disconnect situation");
        }

        #endregion

        #region constructors (internal to be used with all subclasses as well)

        /// <summary>
        /// isCreateInstanceAnswer marks create-or-release answers; UDMCallAnswer passes false.
        /// </summary>
        internal UDMAnswer(String correlationId, int instanceNumber, int errorCode,
            bool isCreateInstanceAnswer)
        {
            this.correlationId = correlationId;
            this.instanceNumber = instanceNumber;
            this.errorCode = errorCode;
            this.isCreateOrReleaseInstanceAnswer = isCreateInstanceAnswer;
        }

        #endregion

        #region class properties

        internal int InstanceNumber
        {
            get { return instanceNumber; }
        }

        internal bool IsCreateOrReleaseInstanceAnswer
        {
            get { return isCreateOrReleaseInstanceAnswer; }
        }

        #endregion

        #region interface IUDMAnswer objects

        public String CorrelationId
        {
            get { return correlationId; }
        }

        public int ErrorCode
        {
            get { return errorCode; }
        }

        #endregion

        #region state objects

        private readonly String correlationId;
        private readonly int instanceNumber;
        private readonly int errorCode;
        private readonly bool isCreateOrReleaseInstanceAnswer;

        #endregion
    }
}
