/*
 * Represents the answer to a successful UDM call. It keeps the return arguments parsed from the
 * answer line in their order and exposes them through one-based, typed accessors.
 */
using System;

using log4net;

namespace BelleTor.UDM.Client
{
    internal class UDMCallAnswer : UDMAnswer, Contract.IUDMCallAnswer
    {
        #region logger

        private static readonly ILog log = LogManager.GetLogger(typeof(UDMAnswer));

        #endregion

        #region useful constructors

        /// <summary>
        /// The error code is fixed at 0 and the create-or-release flag at false.
        /// </summary>
        internal UDMCallAnswer(String correlationId,
            int instanceNumber, object[] returnArguments)
            : base(correlationId, instanceNumber, 0, false)
        {
            this.returnArguments = returnArguments;
        }

        #endregion

        #region class properties

        /// <summary>
        /// Needs at least one argument; on an empty array the indexer throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal string ReturnValueAsString
        {
            get
            {
                // return only the first return value
                return String.Format("{0}", returnArguments[0]);
            }
        }

        #endregion

        #region interface IUDMCallAnswer

        public bool HasReturnValue
        {
            get { return returnArguments.Length > 0; }
        }

        public UDMType ReturnValue<UDMType>()
        {
            return ReturnArgument<UDMType>(1);
        }

        /// <summary>
        /// argumentNumber runs from 1 to ReturnArgumentsCount. The cast unboxes, so the type must
        /// match exactly: for stored [78, 5L], ReturnArgument&lt;int&gt;(1) gives 78, while
        /// ReturnArgument&lt;long&gt;(1) throws InvalidCastException, rethrown with both type
        /// names.
        /// </summary>
        public UDMType ReturnArgument<UDMType>(int argumentNumber)
        {
            if (argumentNumber < 1 || argumentNumber > returnArguments.Length)
            {
                string msg = String.Format(
                    "argument number {0} is out of range; {1} arguments available in UDM answer",
                    argumentNumber, returnArguments.Length);
                log.Error(msg);
                throw new System.ArgumentOutOfRangeException(msg);
            }

            int argIndex = argumentNumber - 1;

            try
            {
                return (UDMType)returnArguments[argIndex];
            }
            catch (InvalidCastException ice)
            {
                string msg = String.Format(
                    "type '{0}' of UDM answer argument {1} is different from the requested type '{2}'",
                    returnArguments[argIndex].GetType().FullName, argumentNumber, typeof(UDMType));
                log.ErrorFormat(msg);

                throw new System.InvalidCastException(msg, ice);
            }
        }

        public int ReturnArgumentsCount
        {
            get { return returnArguments.Length; }
        }

        #endregion

        #region state objects

        /// <summary>
        /// Slots left null by a failed parse in parseReturnArguments stay null here.
        /// </summary>
        private readonly object[] returnArguments;

        #endregion
    }
}
