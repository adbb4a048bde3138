namespace Garlavo.Wpf.NetCore.ViewModels
{
    /// <summary>
    ///     Represents the state of the application session.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Error, Busy and Ready are the three states a session can be in.
        /// </summary>
        Error,
        Busy,
        Ready
    }
}
