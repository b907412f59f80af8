/*
 * Holds an error answer from the UDM server, with its extended code and description, and converts
 * it into a POS for .NET PosControlException, choosing how the code is passed by its numeric
 * value.
 */
namespace BelleTor.UDM.Client
{
    internal class UDMErrorAnswer : UDMAnswer, Contract.IUDMErrorAnswer
    {
        private readonly int errorCodeExtended;
        private readonly string errorDescription;

        internal UDMErrorAnswer(string correlationId, int instanceNumber, int errorCode, int errorCodeExtended, string errorDescription)
            : base(correlationId, instanceNumber, errorCode, false)
        {
            this.errorCodeExtended = errorCodeExtended;
            this.errorDescription = errorDescription;
        }

        /// <summary>
        /// An Extended code keeps the extended code, and any other positive code maps directly to
        /// the enum. Zero or a negative code, such as -3, becomes Failure with -3 carried as the
        /// extended code.
        /// </summary>
        public Microsoft.PointOfService.PosControlException asPosControlException()
        {
            string uposExceptionMessage = "Error at UDM server: " + errorDescription;

            if (ErrorCode == (int)Microsoft.PointOfService.ErrorCode.Extended)
	            return new Microsoft.PointOfService.PosControlException(uposExceptionMessage, (Microsoft.PointOfService.ErrorCode)ErrorCode, errorCodeExtended);
            if (ErrorCode > 0)
	            return new Microsoft.PointOfService.PosControlException(uposExceptionMessage, (Microsoft.PointOfService.ErrorCode)ErrorCode);
            return new Microsoft.PointOfService.PosControlException(uposExceptionMessage, Microsoft.PointOfService.ErrorCode.Failure, ErrorCode);
        }

        public int ErrorCodeExtended { get { return errorCodeExtended; } }
        public string ErrorDescription { get { return errorDescription; } }
        public bool IsUDMError { get { return ErrorCode < 0; } }
    }

}
