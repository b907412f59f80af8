/*
 * Builds the one-line text command for a UDM request. A static create method calls a private
 * constructor that writes the command head. Chained withArgument calls then append space-separated
 * arguments to the same StringBuilder, and asUDMCmdLine returns the finished line. Strings and
 * byte arrays go through encodeUDMString, which wraps them in quotes and percent-escapes every
 * byte outside '0' to '{'. Each instance records whether an answer is expected, which is false
 * only for the reconnect and error-response forms.
 */
using System;
using System.Text;
using System.Threading;
using ApplicationSpace.Contract;
using log4net;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    internal class UDMRequest: TaskBase, IUDMMethodCall
    {
        private readonly bool answerExpected;
        public bool AnswerExpected { get { return answerExpected; } }

        /// <summary>
        /// A single instance shared by all callers, built by the parameterless constructor. It
        /// carries fixed text and no instance number.
        /// </summary>
        internal static readonly UDMRequest ReconnectRequest = new UDMRequest();
        private readonly StringBuilder udmMessage = new StringBuilder();

        private UDMRequest()
        {
            this.answerExpected = false;
            this.udmMessage.Append("internal reconnect request");
        }

        internal static UDMRequest createCreateInstanceRequest(string uposCategory)
        {
            return new UDMRequest(uposCategory);
        }

        private UDMRequest(string uposCategory)
        {
            this.answerExpected = true;
            // The category is placed between quotes as given, without the escaping that
            // withArgument(string) applies: "POSPrinter" gives createInstance "POSPrinter".
            this.udmMessage.Append("createInstance ").Append('\"').Append(uposCategory).Append('\"');
        }

        internal static UDMRequest createReleaseInstanceRequest(int udmInstanceNumber)
        {
            return new UDMRequest(udmInstanceNumber);
        }

        private UDMRequest(int udmInstanceNumber)
        {
            this.answerExpected = true;
            // The instance number comes first, so 3 gives "3 dispose".
            this.udmMessage.Append(udmInstanceNumber).Append(" dispose");
        }

        internal static UDMRequest createMethodCallRequest(int udmInstanceNumber, string uposMethodName)
        {
            return new UDMRequest(udmInstanceNumber, uposMethodName);
        }

        private UDMRequest(int udmInstanceNumber, string uposMethodName)
        {
            this.answerExpected = true;
            // Instance 3 with a method name gives "3 " plus the name, and any arguments follow.
            this.udmMessage.Append(udmInstanceNumber).Append(" ").Append(uposMethodName);
        }

        internal static UDMRequest createErrorResponseRequest(int udmInstanceNumber, int errorEventResponse)
        {
            return new UDMRequest(udmInstanceNumber, errorEventResponse);
        }

        private UDMRequest(int udmInstanceNumber, int errorEventResponse)
        {
            this.answerExpected = false;
            // Instance 3 with response 12 gives "3 errorEventResponse 12".
            this.udmMessage.Append(udmInstanceNumber).Append(" errorEventResponse ").Append(errorEventResponse);
        }

        /// <summary>
        /// Each overload prefixes one space and returns this, so calls chain on one request. A null
        /// string makes Encoding.UTF8.GetBytes throw.
        /// </summary>
        public IUDMMethodCall withArgument(string argument)
        {
            this.udmMessage.Append(" ");
            this.udmMessage.Append(UDMRequest.encodeUDMString(argument));

            return this;
        }

        public IUDMMethodCall withArgument(int argument)
        {
            this.udmMessage.Append(" ");
            this.udmMessage.Append(argument);

            return this;
        }

        public IUDMMethodCall withArgument(bool argument)
        {
            this.udmMessage.Append(" ");
            this.udmMessage.Append(asUDMBoolean(argument));

            return this;
        }

        public IUDMMethodCall withArgument(long argument)
        {
            this.udmMessage.Append(" ");
            this.udmMessage.Append(argument);
            // The L suffix marks a long, so 5 is written as "5L".
            this.udmMessage.Append("L");

            return this;
        }

        public IUDMMethodCall withArgument(bool[] argument)
        {
            this.udmMessage.Append(" ");
            // Every element, the last included, is followed by a comma, so {true,false} appends "
            // true,false,". An empty array appends only the space, and a null array throws on
            // Length.
            for (int i = 0; i < argument.Length; i++)
            {
                this.udmMessage.Append(asUDMBoolean(argument[i]));
                this.udmMessage.Append(",");
            }

            return this;
        }

        public IUDMMethodCall withArgument(long[] argument)
        {
            this.udmMessage.Append(" ");
            for (int i = 0; i < argument.Length; i++)
            {
                this.udmMessage.Append(argument[i]);
                // {1,2} appends " 1L,2L,".
                this.udmMessage.Append("L,");
            }

            return this;
        }

        public IUDMMethodCall withArgument(string[] argument)
        {
            this.udmMessage.Append(" ");
            for (int i = 0; i < argument.Length; i++)
            {
                // Each element is quoted and escaped on its own, so {"a","b"} appends " "a","b",".
                this.udmMessage.Append(encodeUDMString(argument[i]));
                this.udmMessage.Append(",");
            }

            return this;
        }

        public IUDMMethodCall withArgument(int[] argument)
        {
            this.udmMessage.Append(" ");
            for (int i = 0; i < argument.Length; i++)
            {
                this.udmMessage.Append(argument[i]);
                this.udmMessage.Append(",");
            }

            return this;
        }

        public IUDMMethodCall withArgument(byte[] argument)
        {
            this.udmMessage.Append(" ");
            // Each byte is first widened to a char from 0 to 255 and then UTF-8 encoded. A byte of
            // 0xE9 becomes U+00E9, which is two UTF-8 bytes and is written as %C3%A9.
            this.udmMessage.Append(encodeUDMString(asUDMString(argument)));

            return this;
        }

        internal String asUDMCmdLine()
        {
            return this.udmMessage.ToString();
        }

        private String asUDMBoolean(bool argument)
        {
            if (false == argument)
                return "false";

            return "true";
        }

        internal static string encodeUDMString(string argument)
        {
            byte[] utf8String = Encoding.UTF8.GetBytes(argument);
            StringBuilder sb = new StringBuilder();
            sb.Append("\"");
            for (int i = 0; i < utf8String.Length; i++)
            {
                int unsignedCharAsInt = utf8String[i] & 0xFF;
                // Bytes below '0' (0x30) or from '|' (0x7C) up are escaped. This covers space, the
                // double quote and every byte of a multi-byte UTF-8 character, so a space becomes
                // %20 and a quote %22, and no raw quote can appear inside the value.
                if (unsignedCharAsInt < '0' || unsignedCharAsInt >= '|')
                {
                    sb.Append("%");
                    String hexValue = Convert.ToString(unsignedCharAsInt, 16).ToUpper();
                    // Values below 0x10 give a single hex digit, so a leading zero keeps the width
                    // at two: 0x0A becomes %0A.
                    if (hexValue.Length < 2)
                    {
                        sb.Append('0');
                    }
                    sb.Append(hexValue);

                }
                else 
                {
                    // Digits, letters and the symbols between '0' and '{' pass through unchanged.
                    sb.Append((char)(unsignedCharAsInt));
                }

            }
            sb.Append("\"");
            return sb.ToString();
        }

        private string asUDMString(byte[] byteArray)
        {
            StringBuilder sb = new StringBuilder(byteArray.Length);
            for (int i = 0; i < byteArray.Length; i++)
            {
                sb.Append((char)(byteArray[i] & 0xFF));
            }
            return sb.ToString();
        }
    }
}
