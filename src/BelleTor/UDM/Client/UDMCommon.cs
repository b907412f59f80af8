using System;
using System.Collections.Generic;
using System.Text;
using log4net;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.PointOfService;
using System.Drawing;

using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    /// <summary>
    /// helper class to bring A8 UDM services and JavaPOS API together
    /// </summary>
    internal class UDMCommon
    {
        internal const string dataTag = "Data:";
        private static readonly ILog log = LogManager.GetLogger(typeof(UDMCommon));

        /// <summary>
        /// empty default string[] value
        /// </summary>
        internal static readonly string[] dummyStringArray = new string[] { "" };
        /// <summary>
        /// empty default bool[] value
        /// </summary>
        internal static readonly bool[] dummyBoolArray = new bool[] { true };
        /// <summary>
        /// empty default int[] value
        /// </summary>
        internal static readonly int[] dummyIntArray = new int[1];

        /// <summary>
        /// returns the exception if it is a PosControlException; otherwise throws a PosControlException that wraps it
        /// </summary>
        /// <param name="e">Exception that has to be converted into a PosControlException</param>
        /// <returns>the exception as PosControlException</returns>
        internal static PosControlException asPosControlException(System.Exception e)
        {
            string errorText = "Error at UDM client";

            // An exception that is already a PosControlException is returned so the caller can
            // throw it; any other exception is wrapped and thrown here, so in that case this
            // method never returns.
            if (e is PosControlException) 
            {
                log.Warn(errorText, e);
                return e as PosControlException;
            }
            else
            {
                log.Fatal(errorText, e);
                throw new PosControlException(errorText + ": " + e.Message, ErrorCode.Failure, e);
            }
        }

        /// <summary>
        /// checks whether a parameter is null; if yes throws a PIE "invalid parameter"
        /// </summary>
        /// <param name="arguments">the parameters to check</param>
        /// <exception cref="PosControlException">ErrorCode.Illegal in case one of the parameters is null</exception>
        internal static void checkParams(params object[] arguments)
        {
            // A null params array itself (not an element) fails in foreach with
            // NullReferenceException, not with ErrorCode.Illegal.
            foreach (var item in arguments)
            {
                if (item == null)
                {
                    throw new PosControlException("An invalid parameter value was specified.", ErrorCode.Illegal);
                }
            }
        }

        /// <summary>
        /// checks if the answer indicates an error (and throws the corresponding PosControlException)
        /// </summary>
        /// <param name="methodName">the method name to use for logging</param>
        /// <param name="answer">the answer to check</param>
        internal static void checkForError(string methodName, IUDMAnswer answer)
        {
            // Any answer that is not an IUDMErrorAnswer passes without checks; UDM server errors
            // are logged as errors, device UPOS errors only as info, but both are thrown.
            if (answer is IUDMErrorAnswer)
            {
                IUDMErrorAnswer errorAnswer = answer as IUDMErrorAnswer;
                if (errorAnswer.IsUDMError)
                {
                    log.ErrorFormat("UDM error happened during '{0}': error code {1}, error message '{2}'", methodName, errorAnswer.ErrorCode, errorAnswer.ErrorDescription);
                }
                else
                {
                    log.InfoFormat("UPOS error received from UDM device during '{0}': error code {1}, extended {2}, message '{3}'", methodName,
                        errorAnswer.ErrorCode, errorAnswer.ErrorCodeExtended, errorAnswer.ErrorDescription);
                }
                throw errorAnswer.asPosControlException();
            }
        }

        /// <summary>
        /// splits a string into an int[] which contains all numbers included in the string
        /// </summary>
        /// <param name="commaSeparatedList">comma separated list of separate numbers</param>
        /// <returns>an int[] of all numbers in the value</returns>
        internal static int[] splitToInt(string commaSeparatedList)
        {
            // A null list throws NullReferenceException here; an empty list yields an empty array.
            if (commaSeparatedList.Length == 0)
            {
                return new int[0];
            }
            string[] InputData;
            int[] OutputData;
            if (commaSeparatedList.Contains(","))
            {
                InputData = commaSeparatedList.Split(',');
                OutputData = new int[InputData.Length];
            }
            else
            {
                InputData = new string[] {commaSeparatedList};
                OutputData = new int[1];
            }
            for (int i = 0; i < InputData.Length; i++)
            {
                // Elements that fail to parse, including empty elements from doubled commas,
                // become 0, so the array length always equals the number of comma-separated parts.
                // Example: "1,,x,4" gives {1,0,0,4}.
                if (!int.TryParse(InputData[i], out OutputData[i]))
                {
                    log.ErrorFormat("element '{0}' is not a number as expected, used zero instead", InputData[i]);
                    OutputData[i] = 0;
                }
            }
            return OutputData;
        }

        /// <summary>
        /// splits a string into an enum[] which contains all enum values included in the string
        /// </summary>
        /// <typeparam name="T">enum type to use</typeparam>
        /// <param name="commaSeparatedList">comma separated list of enumeration values</param>
        /// <returns>an array of all enumeration values in the value</returns>
        internal static T[] splitTo<T>(string commaSeparatedList) where T : IConvertible
        {
            if (commaSeparatedList.Length == 0)
            {
                return new T[0];
            }
            Type enumType = typeof(T);
            // The IConvertible constraint allows non-enum types, so the enum check is done at
            // runtime.
            if (!enumType.IsEnum)
            {
                log.ErrorFormat("type '{0}' is not an enumeration type as expected", enumType.FullName);
                throw new PosControlException("Internal UDM error", ErrorCode.Failure);
            }
            string[] InputData;
            if (commaSeparatedList.Contains(","))
            {
                InputData = commaSeparatedList.Split(',');
            }
            else
            {
                InputData = new string[] { commaSeparatedList };
            }
            T[] OutputData = new T[InputData.Length];
            for (int i = 0; i < InputData.Length; i++)
            {
                try
                {
                    // Enum.Parse accepts both names and numeric strings and is case-sensitive; an
                    // unknown name gives default(T), the value 0.
                    OutputData[i] = (T) Enum.Parse(enumType, InputData[i]);
                }
                catch (ArgumentException ae)
                {
                    log.ErrorFormat("element '{0}' seems not to be an enumeration value, used enumeration default instead", InputData[i]);
                    log.Error("exception caught", ae);
                    OutputData[i] = default(T);
                }
            }
            return OutputData;
        }

        /// <summary>
        /// convert the input data of DirectIO for usage in UDM
        /// </summary>
        /// <param name="data">the data argument of DirectIO</param>
        /// <param name="obj">the object argument of DirectIO</param>
        /// <param name="dataArray">the returned inputDataArray for UDM.callXxxMethod()</param>
        /// <param name="objStrOrStrArray">the returned inputDataStringOrArray for UDM.callXxxMethod()</param>
        internal static void convertDirectIOArguments(int data, object obj, out int[] dataArray, out object objStrOrStrArray)
        {
            dataArray = new int[] { data };
            if (obj is string[])
            {
                objStrOrStrArray = string.Empty;
                string[] OutputData;
                string[] InputData = obj as string[];
                if (InputData.Length > 0)
                {
                    int offs = 0;
                    // A leading "Data:" element carries the whole int list and replaces the single
                    // data value; it is dropped from the strings passed on. Example: {"Data:1,2",
                    // "abc"} gives dataArray {1,2} and objStrOrStrArray {"abc"}.
                    if (InputData[0].StartsWith(dataTag))
                    {
                        offs = 1;
                        if (InputData[0].Length > dataTag.Length)
                        {
                            dataArray = splitToInt(InputData[0].Substring(dataTag.Length));
                        }
                        else
                        {
                            // "Data:" with nothing after it yields an empty int array, not the
                            // DirectIO data value.
                            dataArray = new int[0];
                        }
                    }
                    int len = InputData.Length - offs;
                    // With no strings left after the tag (or an empty input array),
                    // objStrOrStrArray stays the empty string rather than an empty array.
                    if (len >= 1)
                    {
                        OutputData = new string[len];
                        for (int i = offs; i < InputData.Length; i++)
                        {
                            OutputData[i - offs] = InputData[i];
                        }
                        objStrOrStrArray = OutputData;
                    }
                }
            }
            else if (obj is string)
            {
                objStrOrStrArray = obj;
            }
            else 
            {
                // Any other object type, including null, is replaced by an empty string and
                // logged, not rejected.
                objStrOrStrArray = string.Empty;
                log.ErrorFormat("DirectIO(): the third parameter '{0}' must be a string or a string[] for UDM usage; empty string is used instead", obj);
            }
        }

        /// <summary>
        /// converts DirectIO output data from UDM to the well known javaPOS result format
        /// </summary>
        /// <param name="returnData">data output parameter from UDM</param>
        /// <param name="stringObj">object output parameter from UDM</param>
        /// <returns>the DirectIOData built from the UDM output</returns>
        internal static DirectIOData convertToDirectIOData(int[] returnData, string[] stringObj)
        {
            // Only a multi-value int array is packed into a leading "Data:" string, mirroring
            // convertDirectIOArguments; a single value travels just as the Data field. Example:
            // {5,7,9} gives Data=5 and Object[0]="Data:5,7,9", followed by the strings of
            // stringObj. An empty returnData reaches returnData[0] in the else branch and throws
            // IndexOutOfRangeException.
            if (returnData.Length > 1)
            {
                StringBuilder resultData = new StringBuilder(dataTag);
                resultData.Append(returnData[0]);
                for (int i = 1; i < returnData.Length; i++)
                {
                    resultData.Append(",").Append(returnData[i]);
                }
                // The result is one element longer than stringObj, so the "Data:" element can sit
                // at index 0 and stringObj is shifted up by one.
                string[] resultObj = new string[stringObj.Length + 1];
                resultObj[0] = resultData.ToString();
                // extended copy
                // Array.Copy: element[1] := element[0], element[2] := element[1], ..., element[n+1] := element[n], where n==stringObj.Length
                // the copy directions are important here to get a correct result!
                Array.Copy(stringObj, 0, resultObj, 1, stringObj.Length);
                return new DirectIOData(returnData[0], resultObj);
            }
            else
            {
                return new DirectIOData(returnData[0], stringObj);
            }
        }

        /// <summary>
        /// converts DirectIO output data from UDM to the well known javaPOS result format
        /// </summary>
        /// <param name="returnData">data output parameter from UDM</param>
        /// <returns>the DirectIOData built from the UDM output</returns>
        internal static DirectIOData convertToDirectIOData(int[] returnData)
        {
            // Same packing as the overload above, without extra strings: {5,7} gives Data=5 and
            // Object="Data:5,7"; a single value {5} gives Data=5 and an empty Object string.
            if (returnData.Length > 1)
            {
                StringBuilder resultData = new StringBuilder(dataTag);
                resultData.Append(returnData[0]);
                for (int i = 1; i < returnData.Length; i++)
                {
                    resultData.Append(",").Append(returnData[i]);
                }
                return new DirectIOData(returnData[0], resultData.ToString());
            }
            else
            {
                return new DirectIOData(returnData[0], string.Empty);
            }
        }

        /// <summary>
        /// converts a javaPOS comma separated int list to a System.Drawing.Point
        /// </summary>
        /// <param name="javaposPropertyValue">javaPOS comma separated int list</param>
        /// <returns>a System.Drawing.Point with the values of the javaPOS value</returns>
        internal static Point convertToPoint(string javaposPropertyValue)
        {
            int[] convertedValues = splitToInt(javaposPropertyValue);
            // Extra elements beyond X and Y are ignored; unparsable elements count as 0 rather
            // than failing.
            if (convertedValues.Length < 2)
            {
                throw new PosControlException("not enough elements in the comma separated list to build a System.Drawing.Point", ErrorCode.Failure);
            }
            //X,Y
            return new Point(convertedValues[0], convertedValues[1]);
        }

        /// <summary>
        /// converts a javaPOS comma separated int list to a System.Drawing.Rectangle
        /// </summary>
        /// <param name="javaposPropertyValue">javaPOS comma separated int list</param>
        /// <returns>a System.Drawing.Rectangle with the values of the javaPOS value</returns>
        internal static Rectangle convertToRectangle(string javaposPropertyValue)
        {
            int[] convertedValues = splitToInt(javaposPropertyValue);
            if (convertedValues.Length < 4)
            {
                throw new PosControlException("not enough elements in the comma separated list to build a System.Drawing.Rectangle", ErrorCode.Failure);
            }
            //X,Y,Width,Height
            return new Rectangle(convertedValues[0], convertedValues[1], convertedValues[2], convertedValues[3]);
        }

        /// <summary>
        /// converts a System.Drawing.Rectangle to its corresponding UPOS value
        /// </summary>
        /// <param name="rectangle">the Rectangle to convert</param>
        /// <returns>a string that represents the Rectangle corresponding to UPOS</returns>
        internal static string convertFromRectangle(Rectangle rectangle)
        {
            return string.Format("{0},{1},{2},{3}", rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }
 
        /// <summary>
        /// converts the answer of requestCashCountMethod()
        /// </summary>
        /// <param name="callAnswer">the answer of requestCashCountMethod()</param>
        /// <returns>the CashCounts object to return on requestCashCount()</returns>
        internal static CashCounts convertToCashCounts(IUDMCallAnswer callAnswer)
        {
            // Argument 1 holds the counts string and argument 2 the discrepancy flag; only element
            // 0 of each is used.
            CashCount[] result = convertToCashCountArray(callAnswer.ReturnArgument<string[]>(1)[0]);
            return new CashCounts(result, callAnswer.ReturnArgument<bool[]>(2)[0]);
        }

        /// <summary>
        /// regular expression to extract UPOS CashCount values from an UPOS string (see convertToCashCounts())
        /// </summary>
        private static Regex cashCountRegEx = new Regex(@"(?<NominalValue>\d+):(?<Count>\d+)", RegexOptions.Compiled);

        /// <summary>
        /// extracts the CashCount values from the javaPOS format, i.e. two comma separated lists of colon separated value:count pairs,
        /// based on the requestCashCount() information
        /// </summary>
        /// <param name="javaPOSCashCountsString">the javaPOS CashCounts string to extract the count values from</param>
        /// <returns>array list of CashCount out of the CashCounts string</returns>
        internal static CashCount[] convertToCashCountArray(String javaPOSCashCountsString)
        {
            // separate the description of coins and notes
            string strCashCoins = javaPOSCashCountsString;
            string strCashNotes = string.Empty;
            // Coins come before ';' and notes after it; without ';' the whole string is read as
            // coins. Only the first two parts are used, so text after a second ';' is ignored.
            if (javaPOSCashCountsString.Contains(";"))
            {
                string[] countsByType = javaPOSCashCountsString.Split(';');
                strCashCoins = countsByType[0];
                strCashNotes = countsByType[1];
            }

            // split the list of pairs: pairs are separated by comma, the devider ':' is used inside of pairs
            // nominal value is always first, number of counts is second
            MatchCollection cashCountsOfNotes = cashCountRegEx.Matches(strCashNotes);
            MatchCollection cashCountsOfCoins = cashCountRegEx.Matches(strCashCoins);
            CashCount[] result = new CashCount[cashCountsOfNotes.Count + cashCountsOfCoins.Count];
            int ExtendedCCIndex = 0;
            // the notes first
            foreach (Match pair in cashCountsOfNotes)
            {
                // int.Parse can still throw OverflowException when a matched digit run exceeds
                // Int32.
                result[ExtendedCCIndex] = new CashCount(CashCountType.Bill, int.Parse(pair.Groups["NominalValue"].Value), int.Parse(pair.Groups["Count"].Value));
                ExtendedCCIndex++;
            }
            // the coins afterwards
            foreach (Match pair in cashCountsOfCoins)
            {
                result[ExtendedCCIndex] = new CashCount(CashCountType.Coin, int.Parse(pair.Groups["NominalValue"].Value), int.Parse(pair.Groups["Count"].Value));
                ExtendedCCIndex++;
            }
            return result;
        }

        /// <summary>
        /// generates performCashCount() parameter from CashCount objects
        /// </summary>
        /// <param name="cashCounts">array of CashCount objects to convert</param>
        /// <returns>performCashCount() PropertyValue compatible string</returns>
        internal static string convertFromCashCounts(IEnumerable<CashCount> cashCounts)
        {
            // The output always holds one ';', even with no counts at all. Example: coin 50:10
            // and bills 500:2 give "50:10;500:2"; with no coins it begins with ";".
            StringBuilder javaPOSCashCounts = new StringBuilder();
            foreach(CashCount container in cashCounts)
            {
                if (container.Type == CashCountType.Coin)
                {
                    javaPOSCashCounts.Append(container.NominalValue).Append(":").Append(container.Count).Append(",");
                }
            }
            // Drops the trailing comma of the coin list; with no coins the builder is empty and
            // nothing is removed.
            if (javaPOSCashCounts.Length > 0)
            {
                javaPOSCashCounts.Remove(javaPOSCashCounts.Length - 1, 1);
            }
            javaPOSCashCounts.Append(";");
            // cashCounts is enumerated twice, so it must be re-enumerable and yield the same items
            // both times.
            foreach (CashCount container in cashCounts)
            {
                if (container.Type == CashCountType.Bill)
                {
                    javaPOSCashCounts.Append(container.NominalValue).Append(":").Append(container.Count).Append(",");
                }
            }
            // Only a trailing comma is removed here, since with no bills the last character is the
            // ';' that must stay.
            if (javaPOSCashCounts.Length > 0 && javaPOSCashCounts[javaPOSCashCounts.Length - 1] == ',')
            {
                javaPOSCashCounts.Remove(javaPOSCashCounts.Length - 1, 1);
            }
            return javaPOSCashCounts.ToString();
        }

        /// <summary>
        /// extracts the CashUnits values from the javaPOS format, i.e. two comma separated lists of number of dispenseable hoppers/dispensers,
        /// based on the requestCashUnit() information
        /// </summary>
        /// <param name="javaPOSCashUnitsString">the javaPOS CashUnits string to extract the values from</param>
        /// <returns>CashUnits out of the CashUnits string</returns>
        internal static CashUnits convertToCashUnits(String javaPOSCashUnitsString)
        {
            int[] cashHoppers;
            int[] cashDispensers;
            // Hoppers come before ';' and dispensers after; without ';' all values are hoppers and
            // the dispenser list is empty.
            if (javaPOSCashUnitsString.Contains(";"))
            {
                string[] infoByType = javaPOSCashUnitsString.Split(';');
                cashHoppers = splitToInt(infoByType[0]);
                cashDispensers = splitToInt(infoByType[1]);
            }
            else
            {
                cashHoppers = splitToInt(javaPOSCashUnitsString);
                cashDispensers = new int[0];
            }
            return new CashUnits(cashHoppers, cashDispensers);
        }

        /// <summary>
        /// converts ServiceIndex field inside of IUDMStaticParamData.InfoByte[0] into a corresponding ServiceIndex
        /// </summary>
        /// <param name="javaPOSPropertyValue">the value of IUDMStaticParamData.InfoByte[0] to convert</param>
        /// <returns>the converted ServiceIndex</returns>
        internal static ServiceIndex convertToServiceIndex(int javaPOSPropertyValue)
        {
            // Each of the four bytes becomes one ServiceIndex part, lowest byte first.
            // Example: 0x03030201 gives 1, 2, 3, 3.
            return new ServiceIndex(javaPOSPropertyValue & 0xFF, (javaPOSPropertyValue>>8) & 0xFF, (javaPOSPropertyValue>>16) & 0xFF, (javaPOSPropertyValue>>24)&0xFF);
        }

        /// <summary>
        /// converts the answer of getFiscalData() to the corresponding data object
        /// </summary>
        /// <param name="callAnswer">the answer to convert</param>
        /// <returns>the corresponding data object</returns>
        internal static FiscalDataItem convertToFiscalDataItem(IUDMCallAnswer callAnswer)
        {
            // Return arguments 1 and 2 are both read below, so fewer than two are rejected before
            // any access.
            if (callAnswer.ReturnArgumentsCount < 2)
            {
                string msg = "the answer received from UDM server has less than 2 return arguments";
                log.Error("GetData: " + msg);
                throw new PosControlException(msg, ErrorCode.Failure);
            }
            
            // Argument 2 (string) and argument 1 (int) are passed in that order to the
            // FiscalDataItem constructor.
            return new FiscalDataItem(callAnswer.ReturnArgument<string[]>(2)[0], callAnswer.ReturnArgument<int[]>(1)[0]);
        }

        /// <summary>
        /// regular expression to extract UPOS date time values (see convertUPOSDateTime())
        /// </summary>
        private static Regex uposDateTimeRegEx = new Regex(@"(?<day>\d{2})(?<month>\d{2})(?<year>\d{4})(?<hour>\d{2})(?<minute>\d{2})", RegexOptions.Compiled);

        /// <summary>
        /// converts UPOS DateTime string to .NET DateTime
        /// </summary>
        /// <param name="uposDateTime">UPOS DateTime string to convert to .NET DateTime</param>
        /// <returns>converted DateTime instance</returns>
        internal static DateTime convertUPOSDateTime(String uposDateTime)
        {
            // The match result is not checked; input without 12 consecutive digits leaves the
            // groups empty and int.Parse throws FormatException. Example: "311220231545" gives 31
            // Dec 2023 15:45:00.
            Match match = uposDateTimeRegEx.Match(uposDateTime);
            return new DateTime(int.Parse(match.Groups["year"].Value), int.Parse(match.Groups["month"].Value), int.Parse(match.Groups["day"].Value),
                int.Parse(match.Groups["hour"].Value), int.Parse(match.Groups["minute"].Value), 0);
        }

        /// <summary>
        /// converts DateTime values from UPOS conform string to .NET DateTime instance
        /// </summary>
        /// <param name="callAnswer">UPOS result that contains the DateTime values inside of a string</param>
        /// <returns>the .NET DateTime instance parsed from the UPOS string</returns>
        internal static DateTime convertToDateTime(IUDMCallAnswer callAnswer)
        {
            if (callAnswer.ReturnArgumentsCount < 1)
            {
                string msg = "the answer received from UDM server has less than 1 return argument";
                log.Error("GetDate: " + msg);
                throw new PosControlException(msg, ErrorCode.Failure);
            }
            return convertUPOSDateTime(callAnswer.ReturnArgument<string[]>(1)[0]);
        }

        /// <summary>
        /// creates a byte array by simple character conversion of input parameter
        /// </summary>
        /// <param name="byteArrayAsString">input string that contains a simple byte array</param>
        /// <returns>the built byte array</returns>
        internal static byte[] createByteArrayFromString(String byteArrayAsString)
        {
            // Every char must be at most 255, or Convert.ToByte throws OverflowException.
            byte[] bytes = new byte[byteArrayAsString.Length];
            int index = 0;
            foreach (char ch in byteArrayAsString)
            {
                bytes[index++] = Convert.ToByte(ch);
            }
            return bytes;
        }

        /// <summary>
        /// creates a display string of the given value
        /// </summary>
        /// <param name="value">the value to convert to a string</param>
        /// <returns>returns a string that contains the category specific data</returns>
        internal static string ToString(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is string[])
            {
                string[] strings = value as string[];
                StringBuilder builder = new StringBuilder();
                builder.Append("string[");
                foreach (string str in strings)
                {
                    builder.Append(string.Format("'{0}',", str));
                }
                if (strings.Length > 0)
                {
                    builder.Remove(builder.Length - 1, 1);
                }
                builder.Append("]");
                return builder.ToString();
            }
            else if (value is int[])
            {
                int[] ints = value as int[];
                StringBuilder builder = new StringBuilder();
                builder.Append("int[");
                foreach (int integ in ints)
                {
                    builder.Append(string.Format("{0},", integ));
                }
                if (ints.Length > 0)
                {
                    builder.Remove(builder.Length - 1, 1);
                }
                builder.Append("]");
                return builder.ToString();
            }
            else if (value is long[])
            {
                long[] longs = value as long[];
                StringBuilder builder = new StringBuilder();
                builder.Append("long[");
                foreach (long lang in longs)
                {
                    builder.Append(string.Format("{0},", lang));
                }
                if (longs.Length > 0)
                {
                    builder.Remove(builder.Length - 1, 1);
                }
                builder.Append("]");
                return builder.ToString();
            }
            else if (value is bool[])
            {
                bool[] bools = value as bool[];
                StringBuilder builder = new StringBuilder();
                builder.Append("bool[");
                foreach (bool boolean in bools)
                {
                    builder.Append(string.Format("{0},", boolean));
                }
                if (bools.Length > 0)
                {
                    builder.Remove(builder.Length - 1, 1);
                }
                builder.Append("]");
                return builder.ToString();
            }
            else if (value is Array)
            {
                // Must come after the typed array cases, since those are also of type Array.
                return MapCategorySpecificArrayToString(value as Array);
            }
            else if (isCategorySpecificType(value))
            {
                return MapCategorySpecificTypeToString(value);
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// verifies if the value is an instance of an UPOS category specific type
        /// </summary>
        /// <param name="value">value to check</param>
        /// <returns>true: is an instance of an UPOS category specific type; false: is not an instance of an UPOS category specific type</returns>
        private static bool isCategorySpecificType(object value)
        {
            if (
                value is DirectIOData ||
                value is CashCount ||
                value is CashUnits ||
                value is FiscalDataItem ||
                value is VatInfo ||
                value is EVRWResult ||
                value is PointCardReadWriteStates ||
                value is PointCardReceiveLengths ||
                value is TotalsFileInfo ||
                value is VideoMode ||
                value is CashCounts
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// converts an UPOS category specific type to its corresponding string format
        /// </summary>
        /// <param name="value">the instance to convert</param>
        /// <returns>the string representation of the instance</returns>
        private static string MapCategorySpecificTypeToString(object value)
        {
            if (value is DirectIOData)
            {
                var cat = (DirectIOData)value;
                // cat.Object must not be null, or GetType throws NullReferenceException.
                return string.Format("DirectIOData[Data={0},Object={1}[{2}]]", cat.Data, cat.Object.GetType(), ToString(cat.Object));
            }
            else if (value is CashCount)
            {
                var cat = (CashCount)value;
                return string.Format("CashCount[Type={0},NominalValue={1},Count={2}]",
                    cat.Type, cat.NominalValue, cat.Count);
            }
            else if (value is CashCounts)
            {
                var cat = (CashCounts)value;
                return string.Format("CashCount[Discrepancy={0},Counts={1}]", cat.Discrepancy, MapCategorySpecificArrayToString(cat.Counts));
            }
            return string.Format("unknown type {0}", value.GetType());
        }

        /// <summary>
        /// converts an UPOS category specific array to its corresponding string format
        /// </summary>
        /// <param name="array">the instance to convert</param>
        /// <returns>the string representation of the instance</returns>
        private static string MapCategorySpecificArrayToString(Array array)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(array.GetType()).Append("[");
            foreach (object item in array)
            {
                builder.Append(string.Format("{0},", item));
            }
            if (array.Length > 0)
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("]");
            return builder.ToString();
        }

        internal static string convertDateTimeToUPOSString(DateTime date)
        {
            // The inverse of convertUPOSDateTime: ddMMyyyyHHmm, with seconds dropped.
            return date.ToString("ddMMyyyyHHmm");
        }

        internal static string convertVatInfoList(IEnumerable<VatInfo> vatAdjustment)
        {
            StringBuilder builder = new StringBuilder();
            foreach (VatInfo vat in vatAdjustment)
            {
                // Each VAT entry is written as id,amount; with a trailing ';' after every entry,
                // including the last. Example: id 1 with 19.5 gives "1,195000;".
                builder.Append(vat.Id).Append(",").
                    Append(convertDecimalToUPOSCurrency(vat.Amount)).
                    Append(";");
            }
            return builder.ToString();
        }

        /// <summary>
        /// converts decimal values of the javaPOS application to UPOS currency format
        /// </summary>
        /// <param name="value">the decimal value to convert</param>
        /// <returns>the UPOS currency value equivalent to the input value</returns>
        internal static long convertDecimalToUPOSCurrency(decimal value)
        {
            // UPOS currency is a fixed-point integer with four decimal places. Example: 12.34
            // gives 123400. decimal.ToInt64 truncates extra places toward zero and throws
            // OverflowException outside the long range.
            return decimal.ToInt64(value * 10000);
        }

        /// <summary>
        /// converts UPOS currency values to decimal values
        /// </summary>
        /// <param name="uposCurrency">value in UPOS currency representation</param>
        /// <returns>decimal value of the UPOS currency value</returns>
        internal static decimal convertUPOSCurrencyToDecimal(long uposCurrency)
        {
            // Divides through double, so values beyond about 15 significant digits can lose
            // precision. Example: 123400 gives 12.34.
            return (decimal)(uposCurrency / 10000.0);
        }

        /// <summary>
        /// converts UPOS character range values to CashRegister RangeOfValues instances
        /// </summary>
        /// <param name="uposRangeOfCharacters">UPOS value of CustomGlyphList</param>
        /// <returns>converted CashRegister RangeOfValues instances</returns>
        internal static RangeOfCharacters[] convertToRangeOfCharacters(string uposRangeOfCharacters)
        {
            string[] ranges = uposRangeOfCharacters.Split(',');
            RangeOfCharacters[] ret = new RangeOfCharacters[ranges.Length];
            int index = 0;
            foreach(string range in ranges)
            {
                // Exactly one hex match per range is required; input with other characters that
                // split into several matches is rejected.
                MatchCollection matches = customGlyphListRegEx.Matches(range);
                if (matches.Count != 1)
                {
                    throw new PosControlException(string.Format("range '{0}' in CustomGlyphList property value '{1}' is not UPOS conform", range, uposRangeOfCharacters), 
                        ErrorCode.Failure);
                }
                Match match = matches[0];
                int fromValue;
                // The regex already ensures hex digits, so a failure here means a value too large
                // for int.
                if (!int.TryParse(match.Groups["from"].Value, NumberStyles.HexNumber, englishNumberFormatInfo, out fromValue))
                {
                    throw new PosControlException(string.Format("lower range value '{0}' in range '{1}' at CustomGlyphList property value '{2}' is not a hex number",
                        match.Groups["from"], range, uposRangeOfCharacters), ErrorCode.Failure);
                }
                int toValue;
                if (match.Groups["to"].Success)
                {
                    if (!int.TryParse(match.Groups["to"].Value, NumberStyles.HexNumber, englishNumberFormatInfo, out toValue))
                    {
                        throw new PosControlException(string.Format("upper range value '{0}' in range '{1}' at CustomGlyphList property value '{2}' is not a hex number",
                            match.Groups["to"], range, uposRangeOfCharacters), ErrorCode.Failure);
                    }
                }
                else
                {
                    toValue = fromValue;
                }
                char fromChar = (char)fromValue;
                char toChar = (char)toValue;
                ret[index] = new RangeOfCharacters(fromChar, toChar);
                index++;
            }
            return ret;
        }

        /// <summary>
        /// regular expression to extract a UPOS hex character range (from-to) of the CustomGlyphList (see convertToRangeOfCharacters())
        /// </summary>
        private static Regex customGlyphListRegEx = new Regex(@"(?<from>[0-9a-fA-F]+)(-(?<to>[0-9a-fA-F]+))?", RegexOptions.Compiled);

        /// <summary>
        /// regular expression to extract UPOS format (rowsxcolumns) of a screen mode (see convertToDisplayScreenModes())
        /// </summary>
        private static Regex screenModeRegEx = new Regex(@"(?<rows>[0-9]+)x(?<columns>[0-9]+)", RegexOptions.Compiled);

        /// <summary>
        /// the number format info to extract UPOS screen mode values
        /// </summary>
        private static NumberFormatInfo englishNumberFormatInfo = new CultureInfo("en-US").NumberFormat;

        /// <summary>
        /// converts UPOS conform DisplayScreenMode values to CashRegister DisplayScreenMode instances
        /// </summary>
        /// <param name="uposDisplayScreenModes">UPOS value of ScreenModeList</param>
        /// <returns>converted DisplayScreenMode instances</returns>
        internal static DisplayScreenMode[] convertToDisplayScreenModes(string uposDisplayScreenModes)
        {
            string[] modes = uposDisplayScreenModes.Split(',');
            DisplayScreenMode[] ret = new DisplayScreenMode[modes.Length];
            int index = 0;
            foreach (string mode in modes)
            {
                // Each comma-separated mode must yield exactly one rowsxcolumns match. Example:
                // "2x20,4x40" gives two modes.
                MatchCollection matches = screenModeRegEx.Matches(mode);
                if (matches.Count != 1)
                {
                    throw new PosControlException(string.Format("screen mode '{0}' in ScreenModeList property value '{1}' is not UPOS conform", mode, uposDisplayScreenModes),
                        ErrorCode.Failure);
                }
                Match match = matches[0];
                int rows;
                // NumberStyles.None accepts only digits; a failure here means the value overflows
                // int.
                if (!int.TryParse(match.Groups["rows"].Value, NumberStyles.None, englishNumberFormatInfo, out rows))
                {
                    throw new PosControlException(string.Format("column value '{0}' in screen mode '{1}' at ScreenModeList property value '{2}' is not an number",
                        match.Groups["rows"], mode, uposDisplayScreenModes), ErrorCode.Failure);
                }
                int columns;
                if (!int.TryParse(match.Groups["columns"].Value, NumberStyles.None, englishNumberFormatInfo, out columns))
                {
                    throw new PosControlException(string.Format("rows value '{0}' in screen mode '{1}' at ScreenModeList property value '{2}' is not an number",
                        match.Groups["columns"], mode, uposDisplayScreenModes), ErrorCode.Failure);
                }
                ret[index] = new DisplayScreenMode(rows, columns);
                index++;
            }
            return ret;
        }

        /// <summary>
        /// converts UPOS MaximumX and MaximumY property values to CashRegister Weight instances
        /// </summary>
        /// <param name="uposWeight">UPOS MaximumX and MaximumY property (in 1/1000 kg)</param>
        /// <returns>CashRegister Weight</returns>
        internal static decimal convertUPOSWeightToDecimal(int uposWeight)
        {
            // UPOS weight is in 1/1000 kg. Example: 1500 gives 1.5.
            return (decimal)(uposWeight / 1000.0);
        }

        internal static int convertDecimalToUPOSWeight(decimal value)
        {
            // The inverse of convertUPOSWeightToDecimal; decimal.ToInt32 truncates toward zero, so
            // 1.2345 gives 1234, and it throws OverflowException outside the int range.
            return decimal.ToInt32(value * 1000);
        }

    }
}
