using System;

namespace WinFormsAux
{
    /// <summary>
    /// Main-thread side of a task contract: starts a task, requests cancel, waits, and reads the
    /// outcome.
    /// </summary>
    public interface IMainActiveObject
    {
        /// <summary>
        /// Cannot be performed while task already performed.
        /// </summary>
        bool PerformTask(TaskDelegate Task);

        /// <summary>
        /// True when either task successfully completed, completed with error, or task canceled.
        /// </summary>
        bool Completed { get; }

        /// <summary>
        /// Request task cancellation but does not wait until task terminates.
        /// </summary>
        void CancelTask();

        /// <summary>
        /// When completed with cancel indicated no error occured.
        /// </summary>
        bool CompletedWithCancel { get; }

        /// <summary>
        /// When completed with error indicates whether error occured.
        /// </summary>
        bool CompletedWithError { get; }        
       
        /// <summary>
        /// Blocks user interface thread.
        /// </summary>
        void WaitCompletion();

        /// <summary>
        /// If error occured caught here, otherwise null reference.
        /// </summary>
        Exception Error { get; }
    }

    /// <summary>
    /// Adds a message channel read on the interface side; each call takes the lock, so check
    /// HasMessages before GetNextMessage.
    /// </summary>
    public interface IMainActiveObject<TMessage> : IMainActiveObject
    {
        /// <summary>
        /// Locked when accessed.
        /// </summary>
        TMessage GetNextMessage();

        /// <summary>
        /// Locked when accessed.
        /// </summary>
        bool HasMessages { get; }
    }
}
