using System;

namespace ApplicationSpace.Contract
{
    /// <summary>
    /// Basic implementation of a task class.
    /// </summary>
    public class TaskBase : ITask
    {
        /// <summary>
        /// A fresh GUID per instance gives each task a key that will not collide in the response
        /// dictionary.
        /// </summary>
        private readonly string _correlationId = Guid.NewGuid().ToString();
        /// <summary>
        /// Gets the CorrelationId of this ITask
        /// </summary>
        public string CorrelationId
        {
            get { return _correlationId; }
        }

    }
}
