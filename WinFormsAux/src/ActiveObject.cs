/*
 * Runs a delegate on a new background thread and reports its progress through volatile flags,
 * which both sides read and set without locking. Only the start and finish transitions and the
 * message queue go through syncRoot. PerformTask accepts a task only while none is running, and it
 * resets every flag and the completion event before the thread starts. Cancellation is
 * cooperative: the task must check CancelRequested and acknowledge it with CancelSucceeded.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace WinFormsAux
{
    /// <summary>
    /// Runs one task at a time on a background thread; the main side polls its state and reads the
    /// messages the task adds, first in first out.
    /// </summary>
    public class ActiveObject<TMessage> : IMainActiveObject<TMessage>, ITaskActiveObject<TMessage>
    {
        private readonly object syncRoot = new object();
        private readonly Queue<TMessage> messages = new Queue<TMessage>();
        /// <summary>
        /// The event starts signalled, so WaitCompletion returns at once when no task has ever been
        /// started.
        /// </summary>
        private readonly ManualResetEvent completedEvent = new ManualResetEvent(true);

        private TaskDelegate task;
        private volatile bool running;
        private volatile bool completed;
        private volatile bool cancelRequested;
        private volatile bool cancelSucceeded;
        private volatile Exception error;

        public bool PerformTask(TaskDelegate Task)
        {
            lock (syncRoot)
            {
                if (running)
                    return false;
                running = true;
                completed = false;
                cancelRequested = false;
                cancelSucceeded = false;
                error = null;
                completedEvent.Reset();
            }
            // task is assigned outside the lock, but running is already true, so a second
            // PerformTask cannot overwrite it before Run reads it.
            task = Task;
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
            return true;
        }

        private void Run()
        {
            try
            {
                task();
            }
            catch (Exception ex)
            {
                // The exception is kept instead of rethrown, and the main side learns of it
                // through CompletedWithError and Error.
                error = ex;
            }
            lock (syncRoot)
            {
                running = false;
                completed = true;
                completedEvent.Set();
            }
        }

        public bool Completed
        {
            get { return completed; }
        }

        public void CancelTask()
        {
            cancelRequested = true;
        }

        public bool CancelRequested
        {
            get { return cancelRequested; }
        }

        public void CancelSucceeded()
        {
            cancelSucceeded = true;
        }

        public bool CompletedWithCancel
        {
            // This is true only if the task itself called CancelSucceeded; a cancel request alone
            // does not count.
            get { return completed && cancelSucceeded; }
        }

        public bool CompletedWithError
        {
            get { return completed && error != null; }
        }

        public void WaitCompletion()
        {
            completedEvent.WaitOne();
        }

        public Exception Error
        {
            get { return error; }
        }

        public void AddMessage(TMessage message)
        {
            lock (syncRoot)
            {
                messages.Enqueue(message);
            }
        }

        public TMessage GetNextMessage()
        {
            lock (syncRoot)
            {
                // An empty queue gives default(TMessage), which is null for reference types, so
                // HasMessages tells an empty queue apart from a default message.
                return messages.Count > 0 ? messages.Dequeue() : default(TMessage);
            }
        }

        public bool HasMessages
        {
            get
            {
                lock (syncRoot)
                {
                    return messages.Count > 0;
                }
            }
        }
    }
}
