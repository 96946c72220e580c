namespace WinFormsAux
{
    /// <summary>
    /// Task-side view: the running task polls CancelRequested and answers with CancelSucceeded.
    /// </summary>
    public interface ITaskActiveObject
    {
        /// <summary>
        /// True when cancel requested via MainActiveObject.CancelTask.
        /// </summary>
        bool CancelRequested { get; }

        /// <summary>
        /// Shold be called as a response to cancel request.
        /// </summary>
        void CancelSucceeded();
    }

    /// <summary>
    /// Task side of the message channel; AddMessage pairs with GetNextMessage on the main side.
    /// </summary>
    public interface ITaskActiveObject<TMessage> : ITaskActiveObject
    {
        /// <summary>
        /// Locked when accessed.
        /// </summary>
        void AddMessage(TMessage message);
    }
}
