using System;

namespace ApplicationSpace.Contract
{
    /// <summary>
    /// Represents a message containing a result of a requested operation
    /// </summary>
    [Serializable]
    public class Response<TPayload> : ITask
    {
        /// <summary>
        /// Supplied by the caller so the response carries the same identifier as the task it
        /// answers, which is the key a waiter uses in the response bucket.
        /// </summary>
        private readonly string _correlationId;

        private readonly TPayload _payload;

        /// <summary>
        /// The payload is stored as given; null is accepted and passed through unchanged.
        /// </summary>
        public Response(string correlationId, TPayload payload)
        {
            _correlationId = correlationId;
            _payload = payload;
        }

        /// <summary>
        /// Gets the result of an operation
        /// </summary>
        public TPayload Payload
        {
            get { return _payload; }
        }

        /// <summary>
        /// Gets the identifier of this message
        /// </summary>
        public string CorrelationId
        {
            get { return _correlationId; }
        }
    }
}
