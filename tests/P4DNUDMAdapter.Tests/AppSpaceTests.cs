/*
 * Checks the application space that hosts worker threads. A worker started with RunWorker takes
 * tasks from a named queue and posts answers into the response bucket under each task's
 * correlation id. An exception that ends a worker is reported through OnActiveWorkerFailure with
 * that worker and the exception. Disposing the space ends a queue wait that has no timeout.
 */
using System;
using System.Threading;
using ApplicationSpace;
using ApplicationSpace.Contract;
using Xunit;

namespace P4DNUDMAdapter.Tests
{
    public class AppSpaceTests
    {
        private class Job : TaskBase
        {
            public readonly int Value;
            public Job(int value) { Value = value; }
        }

        /// <summary>
        /// Takes one task from its queue and answers it in the response bucket, as the UDM
        /// client's workers do; a negative value makes it throw.
        /// </summary>
        private class Doubler : ActiveWorkerBase
        {
            /// <summary>
            /// The 50 ms dequeue timeout makes the loop check State again between polls, so the
            /// worker can leave once it is no longer running; a poll that times out just loops.
            /// </summary>
            public override void Run(IAppSpace host, params object[] args)
            {
                ITask task;
                while (State == ActiveWorkerState.Running)
                {
                    if (!host.TaskQueues[(string)args[0]].TryDequeue(out task, 50))
                        continue;
                    Job job = (Job)task;
                    if (job.Value < 0)
                        throw new InvalidOperationException("negative");
                    // The answer is filed under the job's own CorrelationId, the key the test's
                    // TryTake waits on, so 21 comes back as 42.
                    host.ResponseBucket.Add(new Response<int>(job.CorrelationId, job.Value * 2));
                }
            }
        }

        [Fact]
        public void WorkerAnswersThroughBucketAndFailureIsReported()
        {
            using (AppSpace space = new AppSpace())
            {
                IActiveWorker failed = null;
                Exception failure = null;
                ManualResetEvent reported = new ManualResetEvent(false);
                space.OnActiveWorkerFailure += (worker, ex) => { failed = worker; failure = ex; reported.Set(); };
                space.TaskQueues.CreateQueue("jobs");
                Doubler doubler = new Doubler();
                space.RunWorker(doubler, "jobs");

                Job job = new Job(21);
                space.TaskQueues["jobs"].Enqueue(job);
                ITask answer;
                Assert.True(space.ResponseBucket.TryTake(job.CorrelationId, out answer, 5000));
                Assert.Equal(42, ((Response<int>)answer).Payload);
                // TryTake removes the answer it returns, so the bucket is empty again.
                Assert.Equal(0, space.ResponseBucket.Count);

                space.TaskQueues["jobs"].Enqueue(new Job(-1));
                Assert.True(reported.WaitOne(5000));
                Assert.Same(doubler, failed);
                Assert.IsType<InvalidOperationException>(failure);
            }
        }

        [Fact]
        public void DisposeEndsAWaitWithoutTimeout()
        {
            AppSpace space = new AppSpace();
            space.TaskQueues.CreateQueue("jobs");
            bool taken = true;
            ITask task;
            // A timeout of -1 waits without limit; taken starts as true, so the later assertion
            // proves the wait returned false.
            Thread waiter = new Thread(() => taken = space.TaskQueues["jobs"].TryDequeue(out task, -1));
            waiter.IsBackground = true;
            waiter.Start();
            // Gives the waiter time to block inside TryDequeue before the space is disposed.
            Thread.Sleep(200);
            space.Dispose();
            Assert.True(waiter.Join(5000));
            Assert.False(taken);
        }
    }
}
