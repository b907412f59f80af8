/*
 * Wraps a failed worker and the exception it threw as a task so it can travel through an
 * IAsyncQueue; AppSpace enqueues one on its failure queue, and its correlation id is a new GUID
 * per instance from TaskBase.
 */
using System;
using ApplicationSpace.Contract;

namespace ApplicationSpace.Core
{
    internal class ActiveWorkerFailureTask : TaskBase
    {
        private IActiveWorker worker;

        private Exception exception;

        internal ActiveWorkerFailureTask(IActiveWorker worker,
                                       Exception exception)
        {
            this.worker = worker;
            this.exception = exception;
        }

        public IActiveWorker Worker
        {
            get { return this.worker; }
            set { this.worker = value; }
        }

        public Exception Exception
        {
            get { return this.exception; }
            set { this.exception = value; }
        }
    }
}
