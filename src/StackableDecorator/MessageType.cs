namespace StackableDecorator
{
    /// <summary>
    /// Messages types
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// None means no message is shown.
        /// </summary>
        None,
        Info,
        Warning,
        Error,
    }
}
